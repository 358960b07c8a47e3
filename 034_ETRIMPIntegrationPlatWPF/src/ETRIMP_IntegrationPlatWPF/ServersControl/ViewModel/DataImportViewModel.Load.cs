using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class DataImportViewModel : DataImportBaseVM
    {
        /// <summary>
        /// First load, when the import window opens: the users and company records the imported
        /// rows are checked against (called by the constructor, declared nowhere in the first commit).
        /// </summary>
        private void InitialFirstLoadData()
        {
            StartLoadData();
        }
    }
}
