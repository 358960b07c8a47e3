// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Data.Binding, which the matching program's
// detail-search view models give their grid columns (see DataGridColumn.cs), so that those view models load under Mono.
namespace System.Windows.Data
{
    public abstract class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public class Binding : BindingBase
    {
        public Binding(string path)
        {
        }
    }
}
