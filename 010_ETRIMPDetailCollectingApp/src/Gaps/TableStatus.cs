// The DBTS screen's table state (DBTSViewModel.TableStatus), which stands nowhere in the
// repository; nothing reads a member of it.
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class TableStatus
    {
    }
}
