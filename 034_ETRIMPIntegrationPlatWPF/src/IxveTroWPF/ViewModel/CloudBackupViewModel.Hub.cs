// The cloud-backup view model as the hub's M .2 names it (new CloudBackupViewModel() for the
// CloudBackup window). Its own class body (CloudBackupWindow.xaml.cs) is not yet compiling; when it
// comes in, this part adds nothing.
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    partial class CloudBackupViewModel : ElraDor.Helper.ObservableObject
    {
    }
}
