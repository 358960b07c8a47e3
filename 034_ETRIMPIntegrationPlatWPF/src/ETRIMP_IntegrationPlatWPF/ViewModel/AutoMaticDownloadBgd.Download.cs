using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AutoMaticDownloadBgd : ObservableObject
    {
        /// <summary>
        /// The timed download of all declarations (the main window's download timer calls it):
        /// the download this class runs. Declared nowhere in the first commit.
        /// </summary>
        public void DownloadAllBgd()
        {
            StartDownL();
        }
    }
}
