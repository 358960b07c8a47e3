/*
 * Handles the invoice import window's commands: it toggles flyout and visibility flags, starts or
 * cancels the background check worker, closes dialogs through DialogResult, and may upload
 * purchase invoices. StartImport resets the check status and icon before it runs the worker, and
 * CancelImport stops that worker unless an import is under way.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using LannoRel.Model;
using Newtonsoft.Json;
using HtmlAgilityPack;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        #region 发票下载管理方法
        private void RefreshCheckStatusIco()
        {
            SetCheckStatusIco();
        }

        private void CloseImportDataError()
        {
            IsOpenFlyImportDataErrow = false;
        }

        /// <summary>
        /// Nothing happens when the argument is not a Window. Setting DialogResult on a window
        /// opened with ShowDialog closes it.
        /// </summary>
        private static void OnButtonYes(object obj)
        {
            var dlg = obj as Window;
            if (dlg != null)
                dlg.DialogResult = true;
        }

        private void OpenImportDataError()
        {
            IsOpenFlyImportDataErrow = true;
        }

        /// <summary>
        /// While ImportIsHaving is true, this returns at once, so the worker keeps running and the
        /// window stays open. CancelAsync only requests cancellation, so the worker's own loop must
        /// notice it.
        /// </summary>
        private void CancelImport(Window obj)
        {
            if (this.ImportIsHaving)
            {
                return;
            }
            if (Worker != null && Worker.IsBusy)
            {
                this.Worker.CancelAsync();
            }
            if (obj != null)
            {
                obj.DialogResult = false;
            }
        }

        private void StartImport(Window obj)
        {
            // RunWorkerAsync on a busy BackgroundWorker throws InvalidOperationException, so a
            // second start is ignored.
            if (Worker != null && Worker.IsBusy)
            {
                return;
            }
            // When _isSpreadsheet is false, CallBrowseDataImportPath runs instead and no check starts.
            if (!_isSpreadsheet)
            {
                CallBrowseDataImportPath();
                return;
            }
            // The status is reset to Wait and DownItem to 空 before SetCheckStatusIco, so the icons
            // show the cleared state. Only then is the state moved to 设置条件 and Proceed for the
            // run.
            CheckStatus = CheckStatus.Wait;
            DownItem = DownItem.空;
            SetCheckStatusIco();
            DownItem = DownItem.设置条件;
            CheckStatus = CheckStatus.Proceed;
            Worker.RunWorkerAsync();
        }
        #endregion

        private void ShowDetectDetail(Window obj)
        {
            IsFlyDetail = true;
        }

        private void ShowBorderThickness()
        {
            this.BorderThicknessVisibility = Visibility.Visible;
        }

        private static void UploadPurchaseInvoiceIfWindowOpen()
        {
            // The upload runs only when an open window's ToString matches the compared string and
            // the auto-upload option is on.
            if (Application.Current.Windows.Cast<Window>().Count(b => b.ToString() == "") <= 0)
            {
                return;
            }
            if (new OptionXmlCommon().IsAutoUploadPurchaseInvoice())
            {
                new PlatformProcessing().UploadPurchaseInvoice(false);
            }
        }

        private void OpenInvoiceUrl()
        {
            // The lowercased tail of ImportFilePath decides which path is saved: the unzip folder
            // joined with the file name, or _workingFilePath.
            string extension = ImportFilePath.Substring(ImportFilePath.IndexOf("", StringComparison.Ordinal)).ToLower();
            if (extension == "")
            {
                // A blank or whitespace-only unzipped file name saves nothing.
                if (_unzipFileName.Trim() != "")
                {
                    saveUrl(string.Concat(_unzipFolder, "", _unzipFileName));
                }
            }
            else if (extension == "")
            {
                saveUrl(_workingFilePath);
            }
        }

    }
}
