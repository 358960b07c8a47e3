// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Data.Binding, which the matching program's
// detail-search view models give their grid columns (see DataGridColumn.cs) and the detail-collection view models give
// their columns and the elements they build (not applied), so that those view models load under Mono.
namespace System.Windows.Data
{
    public class BindingExpressionBase
    {
    }

    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public class Binding : BindingBase
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public BindingMode Mode { get; set; }

        public UpdateSourceTrigger UpdateSourceTrigger { get; set; }

        public bool NotifyOnSourceUpdated { get; set; }

        public object Source { get; set; }
    }

    public enum BindingMode { TwoWay, OneWay, OneTime, OneWayToSource, Default }

    public enum UpdateSourceTrigger { Default, PropertyChanged, LostFocus, Explicit }

    public static class BindingOperations
    {
        public static BindingExpressionBase SetBinding(DependencyObject target, DependencyProperty property, BindingBase binding)
        {
            return new BindingExpressionBase();
        }

        public static void ClearBinding(DependencyObject target, DependencyProperty property)
        {
        }
    }
}
