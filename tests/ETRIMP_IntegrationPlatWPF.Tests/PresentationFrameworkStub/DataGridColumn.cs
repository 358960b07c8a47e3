// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.DataGridColumn, the item type
// of the risk-control list view models' column collection (RCBaseViewModel._gridColumnsCollection) and of the
// company list's (KhdaManageVM.GridColumnsCollection), so that those view models load under Mono.
namespace System.Windows.Controls
{
    public class DataGridColumn
    {
    }
}
