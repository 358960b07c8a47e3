// The openers of the risk-control module and the foreign-trade comprehensive service, which no built
// piece holds (the obfuscated openers whose call helpers stand in .StaticHelpers — IsOptionNodeNotExist,
// GetGlyyCount, SetWindowState, ActivateWindow, FtcsMethodNew — are missing; .OpenWebPages's openzxt/openFtsc
// belong to another main window). Written from those helpers and .RiskControlAndReminders's OpenRiskControlWindow: an open
// window is brought back to the front, otherwise it is created.
using System;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using FTCSViewModel = ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.FTCSViewModel;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel
    {
        /// <summary>
        /// 风控: the risk-control window; on its first opening (no rclj is_load option yet) the
        /// administrators' yearly counts are read first, so that OpenRiskControlWindow can offer the year-start setup.
        /// </summary>
        private void OpenRiskControl()
        {
            if (rcWin != null && rcWin.IsLoaded)
            {
                rcWin.Show(); // the window hides on close (RiskControl.OnClosing): show it again
                SetWindowState(rcWin, WindowState.Normal);
                ActivateWindow(rcWin);
                return;
            }
            OptionXmlCommon option = new OptionXmlCommon();
            // the is_load flag is read as .RiskControlAndReminders writes it (CreateNode: an rclj element keyed is_load in the option file)
            bool firstOpening = option.IsNextMonthShow("rclj", "is_load");
            // the counts are read off the UI thread (as the module's own count command does); the window opens on it afterwards
            Task.Factory.StartNew(() =>
            {
                if (firstOpening)
                {
                    GetGlyyCount(RiskControlViewModel.Instence);
                }
            }).ContinueWith(t => Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                OpenRiskControlWindow(option, firstOpening);
                // a failed count read shows its notice, then the daily window opens as without counts
                if (firstOpening && RiskControlViewModel.Instence.IsWebInfGetGlyyCountNormal == false)
                {
                    OpenRiskControlWindow(option, false);
                }
            })));
        }

        /// <summary>外贸综合服务: the foreign-trade comprehensive service window over a fresh FTCSViewModel.</summary>
        private void OpenFtcs()
        {
            if (ftcsView != null && ftcsView.IsLoaded)
            {
                SetWindowState(ftcsView, WindowState.Normal);
                ActivateWindow(ftcsView);
                return;
            }
            FtcsMethodNew();
            ftcsView = new FTCSView();
            ftcsView.DataContext = FTCSViewModel.Instance;
            ftcsView.Show();
        }
    }
}
