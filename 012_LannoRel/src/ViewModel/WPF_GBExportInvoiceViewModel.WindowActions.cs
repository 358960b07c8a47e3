/*
 * Drives the invoice export dialog's actions: starting the export, cancelling it and preparing the
 * dialog when it opens. BeginExport needs a non-empty ExportFolder, creates it if missing, stores
 * the dialog window and then starts the background worker. CancelExport asks a busy worker to
 * cancel and closes the dialog with a false result. Initial resets the messages, checks the
 * selected rows and system settings, and fills in the export path.
 */
using ETRIMP_Common;
using SeldaLix;
using System;
using System.Linq;
using System.Windows;
using System.IO;
using LannoRel.Model;
using ElraDor.Helper;
using Entities.InvoiceEntities;


namespace LannoRel.ViewModel
{
    public partial class WPF_GBExportInvoiceViewModel : ObservableObject
    {
        private void BeginExport(Window window)
        {
            try
            {
                // An empty folder ends the method quietly, with no message and no worker started.
                if (string.IsNullOrEmpty(ExportFolder))
                    return;
                if (!Directory.Exists(ExportFolder))
                {
                    CallCreateDir(new DirectoryInfo(ExportFolder));
                }
                DialogWindow = window;
                CallInitBackgroundWorker();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, StringResourceHelper.Get(25708));
            }
        }

        private void CancelExport(Window window)
        {
            // Cancellation is requested only for an existing, busy worker, but the dialog closes
            // with false either way.
            if (Worker != null && IsWorkerBusy(Worker))
            {
                Worker.CancelAsync();
            }
            if (window != null)
            {
                window.DialogResult = false;
            }
        }

        #region 初始化窗体
        private void Initial(Window window)
        {
            ShowErrorText = "";
            ExportCountText = "";
            // These checks run only when selected rows are required, and any row whose flag reads
            // "A" blocks the export.
            if (CheckSelectedRows)
            {
                if (ExportRows == null || !ExportRows.Any())
                {
                    ShowErrorText = StringResourceHelper.Get(25732);
                    return;
                }
                if (ExportRows.Count(db => AreEqual(CheckFlagShowOf(db), "A")) > 0)
                {
                    ShowErrorText = StringResourceHelper.Get(25764);
                    return;
                }
                DkfpExportViewModel.instance.ZdkpSysinf = DataLogic.QueryData<zdkpsysinf_info>("sel_zdkpsysinf", "");
                // The export is refused only when the first system record has xml_flag off and
                // also gives no path.
                if (!DkfpExportViewModel.instance.ZdkpSysinf.First().xml_flag
                    && string.IsNullOrEmpty((string)FpdcPathOf(DkfpExportViewModel.instance.ZdkpSysinf.First())))
                {
                    ShowErrorText = "添加功能被禁用！";
                    return;
                }
            }
            // The saved path is tried first; if ExportFolder is still empty, the default from
            // GetDataExportPath is used.
            this.ExportPath = (string)SavedExportPathOf(DataLogic);
            if (string.IsNullOrEmpty(ExportFolder))
            {
                this.ExportPath = GetDataExportPath();
            }
            // This is reached only when no check above has set an error.
            this.IsOpenPath = true;
        }
        #endregion
    }
}
