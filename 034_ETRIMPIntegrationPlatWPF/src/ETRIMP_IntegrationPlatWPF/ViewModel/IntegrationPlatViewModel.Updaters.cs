// The caller the update and service openers of MilaVik IntegrationPlatViewModel.ShowWindows (UpdateAllPackage ... OpenAppendixUpdater,
// each an installer / updater program beside the platform or a web page) lack: one command taking the opener's name,
// as the buttons that name them pass it (the main window's update buttons). The version checks stay where they are: the code updater's button shows only while UpdateCmcodeVersion
// finds the local code table older, and each updater program checks its own versions.
using System.Windows.Input;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>runs the update / service opener named by the parameter</summary>
        public ICommand UpdaterCommand
        {
            get
            {
                return new RelayCommand<string>(name =>
                {
                    switch (name)
                    {
                        case "UpdateAllPackage": UpdateAllPackage(); break;
                        case "OpenOnlineUpdate": OpenOnlineUpdate(); break;
                        case "UpdateInspectionService": UpdateInspectionService(); break;
                        case "UpdateCommodityCode": UpdateCommodityCode(); break;
                        case "UpdateServerPackage": UpdateServerPackage(); break;
                        case "OpenServicePortal": OpenServicePortal(); break;
                        case "OpenHomePage": OpenHomePage(); break;
                        case "UpdateCodeUpdater": UpdateCodeUpdater(); break;
                        case "OpenSubsidyDownloader": OpenSubsidyDownloader(); break;
                        case "OpenAppendixUpdater": OpenAppendixUpdater(); break;
                    }
                });
            }
        }
    }
}
