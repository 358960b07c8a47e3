/*
 * Opens modal dialogs for agent-proof download, agent-proof printing, list download, list upload
 * and data sync, each owned by whichever application window is active at that moment. The instance
 * methods update this view model after the dialog closes: download and print refresh the broker
 * certification data through ExportBrokerViewModel, and the list download calls f_Refresh only
 * when the dialog was not cancelled. The print path checks the current selection before opening
 * and passes the selected records to the confirm dialog's view model. The two static methods use
 * no view model state and log any exception instead of rethrowing it.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Entities.CustomsDeclaration;
using MiroMex;
using ElraDor.WPFControl;
using System.Data;
using System.Dynamic;
using System.Data.SqlClient;
using MahApps.Metro;
using MahApps.Metro.Controls;
using ETRIMP_ControlLibrary;
using EvmeBex;
using DetailEntities;
using WelveLio;
using System.Xml.Serialization;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 出口备案表业务处理视图模型
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// 委托书下载信息新建
        /// </summary>
        private void OpenAgentProveDownload()
        {
            // The IsETaxDeclareEnabled result decides which of the two download dialogs is shown;
            // both branches then reach the same refresh below.
            if (IsETaxDeclareEnabled())
            {
                WPF_DlzmDownloadInfo dlzmDownloadInfo = new WPF_DlzmDownloadInfo();
                // FirstOrDefault yields null when no window is active, in which case the dialog
                // opens without an owner.
                dlzmDownloadInfo.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
                dlzmDownloadInfo.ShowDialog();
            }
            else
            {
                ExportAgentProveDownload exportAgentProveDownload = new ExportAgentProveDownload();
                exportAgentProveDownload.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
                exportAgentProveDownload.ShowDialog();
            }

            //刷新显示
            RefreshExportBrokerCertification(ExportBrokerViewModel);
        }

        /// <summary>
        /// 委托书打印新建
        /// </summary>
        private void OpenAgentProveConfirm()
        {
            // SelectedDC is tested for null first, so the short-circuit keeps a null selection
            // from reaching GetKjdlInfoCount; a count of zero gets the same error.
            if (ExportBrokerViewModel.SelectedDC == null || GetKjdlInfoCount(ExportBrokerViewModel.SelectedDC) == 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.Err_SelectDC, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.Ok);
                return;
            }

            // A single selected record whose flag equals "客户已导入" is enough to block printing for
            // the whole selection, since the check is Count > 0.
            if (ExportBrokerViewModel.SelectedDC.Values.Count(e => (string)GetKjdlInfoFlag(e) == "客户已导入") > 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, Properties.Resources.Err_NoIm, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.Ok);
                return;
            }

            // Likewise, one record whose GetKjdlInfoSbzt value is "N" blocks printing with the
            // duplicate-print message.
            if (ExportBrokerViewModel.SelectedDC.Values.Count(e => (string)GetKjdlInfoSbzt(e) == "N") > 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "已有报关单或委托书下载，不允许重复打印！", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.Ok);
                return;
            }

            // The selected values are put into a new list on the dialog's view model before
            // InitializeExportAgentProveConfirm runs, so initialization sees the selection.
            ExportAgentProveConfirm confirm = new ExportAgentProveConfirm();
            ((ExportAgentProveConfirmVM)confirm.DataContext)._customsDeclarationCopy = ExportBrokerViewModel.SelectedDC.Values.ToList();
            confirm.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
            InitializeExportAgentProveConfirm((ExportAgentProveConfirmVM)confirm.DataContext);
            confirm.ShowDialog();

            //刷新显示
            RefreshExportBrokerCertification(ExportBrokerViewModel);
        }

        /// <summary>
        /// 清单下载新建
        /// </summary>
        private void OpenInvoiceDownload()
        {
            XTAiDeclarationDownload aICustomsAndInvoiceDownload = new XTAiDeclarationDownload();
            aICustomsAndInvoiceDownload.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);
            aICustomsAndInvoiceDownload.ShowDialog();

            //发票下载返回的参数，为一个对象
            if (((AICustomsAndInvoiceDownloadVM)aICustomsAndInvoiceDownload.DataContext).IsClickCancel)
            {
                return;
            }

            // Reached only when IsClickCancel is false after ShowDialog returns; a cancelled
            // download skips the refresh.
            f_Refresh();
        }

        /// <summary>
        /// 清单上传新建
        /// </summary>
        private static void OpenXtaiUpload()
        {
            try
            {
                WPF_XTAiUpload wPF_XTAiUpload = new WPF_XTAiUpload();
                wPF_XTAiUpload.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);

                // RunInitLoad must run before ShowDialog, because ShowDialog blocks until the
                // window is closed.
                RunInitLoad((XtaiUploadBgdInfoViewModel)wPF_XTAiUpload.DataContext);

                wPF_XTAiUpload.ShowDialog();
            }
            catch (Exception e)
            {
                // Failures while creating, loading or showing the upload dialog are written to the
                // exception log with the upload warning text and are not rethrown.
                CommonFunctions.WriteExceptionLog(e, Properties.Resources.UploadExceptionWarning);
            }
        }

        /// <summary>
        /// 数据同步新建
        /// </summary>
        private static void OpenDataImport()
        {
            try
            {
                WPF_DataImport wPF_DataImport = new WPF_DataImport();
                wPF_DataImport.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive);

                wPF_DataImport.ShowDialog();
            }
            catch (Exception e)
            {
                // Errors from the data sync dialog are logged with their own resource message, so
                // the caller continues normally.
                CommonFunctions.WriteExceptionLog(e, Properties.Resources.DataSynchronizationException);
            }
        }
    }
}
