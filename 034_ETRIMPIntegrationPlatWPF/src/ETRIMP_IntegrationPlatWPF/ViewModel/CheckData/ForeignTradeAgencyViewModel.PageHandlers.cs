/*
 * Handlers behind the foreign trade agency page that open external applications or report pages,
 * each with an optional callback that runs when opening fails. The report addresses are built from
 * the ReportServerHost app setting, falling back to the loopback address. The detail and invoice
 * page handlers do nothing while the platform's Sbym value is "sRiskAssessment2", and they log any
 * exception instead of passing it on.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 外贸代理区
    /// </summary>
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        /// <summary>
        /// List handed to the detail window's view model before that model loads its data.
        /// </summary>
        private IList<object> hhList;

        private static void DataBaseCheckReportCommand()
        {
            // Reads the host from configuration on every call, so a changed setting takes effect
            // the next time this runs; on failure a message dialog is shown over the main window.
            IntegrationPlatViewModel.instance.OpenApplication("http://" + (System.Configuration.ConfigurationManager.AppSettings["ReportServerHost"] ?? "127.0.0.1") + ":8080/ReportServer/Pages/ReportViewer.aspx?%2fCustoms%2fReport1&rs:Command=Render", () =>
            {
                DialogManager.ShowMessageAsync((MetroWindow)Application.Current.MainWindow, "<unreadable>", "<unreadable>");
            });
        }

        private void OpenBallApplicationCommand(object parameter)
        {
            // Stays null when the parameter is null or no matching entry is found, so
            // OpenApplication gets no failure callback.
            Action onFailed = null;
            if (parameter != null)
            {
                if (parameter.ToString() == "<unreadable>")
                {
                    // FirstOrDefault returns null when no entry in BallEntity9 matches, which
                    // leaves onFailed unset.
                    BallInformationDataBase ball = BallEntity9.ItemsSource.Where(x => x.BallName == "<unreadable>").FirstOrDefault();
                    if (ball != null)
                    {
                        // The lambda captures the found entry, so the failure handler works on
                        // that exact item.
                        onFailed = () => BallApplicationFailed(ball);
                    }
                }
                else
                {
                    // Every other non-null parameter falls back to a plain message dialog on
                    // failure.
                    onFailed = () =>
                    {
                        DialogManager.ShowMessageAsync((MetroWindow)Application.Current.MainWindow, "<unreadable>", "<unreadable>");
                    };
                }
            }
            IntegrationPlatViewModel.instance.OpenApplication("<unreadable>", onFailed);
        }

        private static void SysJoinColumnHelpCommand()
        {
            IntegrationPlatViewModel.instance.OpenApplication("http://" + (System.Configuration.ConfigurationManager.AppSettings["ReportServerHost"] ?? "127.0.0.1") + ":8080/RP/ReportServiceFE.svc/GetRPRegistration?action=ROLE_3", () =>
            {
                DialogManager.ShowMessageAsync((MetroWindow)Application.Current.MainWindow, "<unreadable>", "<unreadable>");
            });
        }

        private static void OpenDefaultApplicationCommand()
        {
            IntegrationPlatViewModel.instance.OpenApplication("<unreadable>", null);
        }

        private void HhcbCkxqPage()
        {
            try
            {
                // Sbym is compared with "sRiskAssessment2"; when they are equal the page is not
                // opened.
                if (IntegrationPlatViewModel.instance.Sbym != "sRiskAssessment2")
                {
                    HhcbCkxqPageCommand();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "【外贸风险评估差错详情出错】");
            }
        }

        private void HhcbCkxqPageCommand(System.Windows.Window window)
        {
            try
            {
                if (IntegrationPlatViewModel.instance.Sbym != "sRiskAssessment2")
                {
                    WinQACheckViewDetails win;
                    win = new WinQACheckViewDetails();
                    // Owning the window by the main window keeps the detail dialog above it.
                    win.Owner = Application.Current.MainWindow;
                    ((WinQACheckViewModel)win.DataContext).hhList = hhList;
                    ((WinQACheckViewModel)win.DataContext).LoadData();
                    // ShowDialog blocks until the user closes the detail window.
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "【外贸风险评估差错详情出错】");
            }
        }


        private void InvoicePage()
        {
            try
            {
                // Same guard and logging as the detail page handler, so both behave alike on that
                // page.
                if (IntegrationPlatViewModel.instance.Sbym != "sRiskAssessment2")
                {
                    InvoicePageCommand();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "【外贸风险评估差错详情出错】");
            }
        }
    }
}
