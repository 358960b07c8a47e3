// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.DataGridColumn, the item type
// of the risk-control list view models' column collection (RCBaseViewModel._gridColumnsCollection), of the
// company list's (KhdaManageVM.GridColumnsCollection) and of the invoice hub's column collections, so that those view
// models load under Mono; with the column kinds and members the matching program's detail-search view models name
// when they build their grid columns (DetailsSearchWZFViewModel.CreateGridColumns / AddSelectColumn,
// DetailsSearchViewModel.GenerateColumnCommon) and the detail-collection view models' (DetailCollectingViewModel.
// BuildGridColumns, the header kept as a dependency property; DataGridLength, the widths they keep:
// DetailCollectingViewModel.BtnDataMergeWidth, DBTSViewModel.blankColumn; the column width and its unit, which 016's
// PIMVerificationViewModel.OnShowAll sets on the verification grid's first column, and the header and cell styles its
// LoadFixColumns gives that tick column).
namespace System.Windows.Controls
{
    public class DataGridColumn : DependencyObject
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(DataGridColumn));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate { get; set; }

        public string SortMemberPath { get; set; }

        public bool IsReadOnly { get; set; }

        public System.Windows.Data.BindingBase ClipboardContentBinding { get; set; }

        public DataGridLength Width { get; set; }

        public Style HeaderStyle { get; set; }

        public Style CellStyle { get; set; }
    }

    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public System.Windows.Data.BindingBase Binding { get; set; }
    }

    public class DataGridCheckBoxColumn : DataGridBoundColumn
    {
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public DataTemplate CellTemplate { get; set; }
    }

    public struct DataGridLength
    {
        public DataGridLength(double value)
        {
            Value = value;
        }

        public DataGridLength(double value, DataGridLengthUnitType type)
        {
            Value = value;
        }

        public double Value { get; private set; }

        public static implicit operator DataGridLength(double value) { return new DataGridLength(value); }

        public static bool operator ==(DataGridLength a, DataGridLength b) { return a.Value == b.Value; }

        public static bool operator !=(DataGridLength a, DataGridLength b) { return a.Value != b.Value; }

        public override bool Equals(object obj) { return obj is DataGridLength && ((DataGridLength)obj).Value == Value; }

        public override int GetHashCode() { return Value.GetHashCode(); }
    }

    public enum DataGridLengthUnitType
    {
        Auto,
        Pixel,
        SizeToCells,
        SizeToHeader,
        Star
    }
}
