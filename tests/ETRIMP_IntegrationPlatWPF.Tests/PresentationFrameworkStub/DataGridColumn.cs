// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.DataGridColumn, the item type
// of the risk-control list view models' column collection (RCBaseViewModel._gridColumnsCollection) and of the
// company list's (KhdaManageVM.GridColumnsCollection), so that those view models load under Mono; with the column
// kinds and members the matching program's detail-search view models name when they build their grid columns
// (DetailsSearchWZFViewModel.CreateGridColumns / AddSelectColumn, DetailsSearchViewModel.GenerateColumnCommon).
namespace System.Windows.Controls
{
    public class DataGridColumn
    {
        public object Header { get; set; }

        public bool IsReadOnly { get; set; }

        public System.Windows.Data.BindingBase ClipboardContentBinding { get; set; }
    }

    public abstract class DataGridBoundColumn : DataGridColumn
    {
        public System.Windows.Data.BindingBase Binding { get; set; }
    }

    public class DataGridTextColumn : DataGridBoundColumn
    {
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
    }
}
