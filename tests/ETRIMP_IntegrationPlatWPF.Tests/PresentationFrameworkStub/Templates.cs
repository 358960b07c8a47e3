// Test-run stand-in (PresentationFramework, see Window.cs): the templates and element factories the detail-collection
// view models build their grid columns' cells and tick headers with (DetailCollectingViewModel.BuildGridColumns,
// DBTSViewModel), the property metadata ElraDor's DefinedDataGridCheckBoxColumn (their tick column) registers its
// header with and ElraDor's entry-dialog window (WinModification) its properties, and the design-mode query those view
// models ask (DesignerProperties.GetIsInDesignMode), and the style a resource lookup finds; nothing is drawn.
namespace System.Windows
{
    public class FrameworkTemplate
    {
        public FrameworkElementFactory VisualTree { get; set; }

        public void Seal()
        {
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }

    public class Style
    {
    }

    public class FrameworkElementFactory
    {
        public FrameworkElementFactory(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public void SetBinding(DependencyProperty property, Data.BindingBase binding)
        {
        }

        public void SetValue(DependencyProperty property, object value)
        {
        }
    }

    public class FrameworkPropertyMetadata : PropertyMetadata
    {
        public FrameworkPropertyMetadata(object defaultValue)
            : base(defaultValue)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback changed, CoerceValueCallback coerce)
            : base(defaultValue, changed, coerce)
        {
        }

        /// <summary>the entry-dialog window's properties (WinModification); the options are not applied</summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags)
            : base(defaultValue)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags, PropertyChangedCallback changed)
            : base(defaultValue, changed)
        {
        }
    }

    [Flags]
    public enum FrameworkPropertyMetadataOptions
    {
        None = 0,
        BindsTwoWayByDefault = 0x100
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool GetIsInDesignMode(Windows.DependencyObject element)
        {
            return false;
        }
    }
}
