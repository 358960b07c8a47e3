// Test-run stand-in (see Window.cs): System.Windows.Controls.DataGridColumn, the item type of the
// company-list view model's column collection (KhdaManageVM.GridColumnsCollection), so that the tests
// can load that class under Mono.
namespace System.Windows.Controls
{
    public abstract class DataGridColumn
    {
    }
}
