// The scheduled download the main window runs (IntegrationPlatViewModel.3 DownloadAllBgd). Its
// first-commit body (AutoMaticDownloadBgd.cs StartDownL) asks the CA password and downloads from
// the customs backend; the class is not yet compiling, and no backend is configured in this build,
// so the download is logged as "cannot connect" (as StartDownL logs it) and nothing is fetched.
using System;
using ElraDor.Helper;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AutoMaticDownloadBgd : ObservableObject
    {
        public void DownloadAllBgd()
        {
            CommonFunctions.WriterLog(DateTime.Now + "|无法连接国地后台", AppDomain.CurrentDomain.BaseDirectory + "Log");
        }
    }
}
