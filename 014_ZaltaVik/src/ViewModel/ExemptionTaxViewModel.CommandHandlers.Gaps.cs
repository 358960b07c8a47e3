// Members ExemptionTaxViewModel.CommandHandlers (declaration return, print, receipts, confirmation) calls but that stand
// nowhere in the repository, written from their uses: the bodies the dispatcher runs (busy indicator on/off,
// the outcome notices of .ResultMessages, the list re-read), the two closure classes, the selection check, and the
// WinForms browser the print navigates (.ResultMessages NavigateWebPage).
using System;
using System.Collections.Generic;
using System.Windows;
using ElraDor.WPFWindow;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        // The commands of .CommandHandlers's handlers that nothing called: the window's buttons (海关单证上传 is its
        // Certificate button).
        public System.Windows.Input.ICommand ExecuteCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_Execute); }
        }

        public System.Windows.Input.ICommand XiaodanReceiptLookCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_XiaodanReceiptLook); }
        }

        public System.Windows.Input.ICommand GDQueryhzdsendCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_GDQueryhzdsend); }
        }

        public System.Windows.Input.ICommand GDQueryhzdCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_GDQueryhzd); }
        }

        public System.Windows.Input.ICommand StartTaskCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_StartTask); }
        }

        public System.Windows.Input.ICommand GDSeafiledUploadCommand
        {
            get { return new ElraDor.Helper.RelayCommand(Cmd_GDSeafiledUpload); }
        }

        // 申单小图标单击查询
        private void BeginIconQueryWait() { WaitImg = true; }
        private void ShowIconQuerySucceeded() { ShowTip("查询成功！", false); }
        private void ShowIconQueryFailed() { ShowTip("查询失败！", true); }
        private void EndIconQueryWait() { WaitImg = false; }
        private void EndIconQueryWaitOnError() { WaitImg = false; }
        private void RequeryAfterIconQueryError() { MDTQuery(); }

        // 海关申报返回
        private void BeginDeclarationReturnWait() { WaitImg = true; }
        private void ShowDeclarationReturnFailed()
        {
            WaitImg = false;
            ShowErrorMessage("海关申报返回失败。");
        }
        private void EndDeclarationReturnWait() { WaitImg = false; }
        private void RequeryAfterDeclarationReturn() { MDTQuery(); }

        // 申报截图打印: busy while the page loads; 20 s after it has loaded it is printed.
        private void BeginScreenshotPrintWait() { WaitImg = true; }
        private void PrintScreenshot()
        {
            webBrowser1.Print();
            WaitImg = false;
        }

        /// <summary>执行: reads the list from the tax office again.</summary>
        private void RunOnlineQuery() { MDTOnlineQuery(); }

        /// <summary>申报确认 without the tax API: the row goes to formal declaration.</summary>
        private void DeclareWithoutTaxApi() { DeclareExemptionTax(); }

        /// <summary>a row to work on: the selection, else the row worked on before</summary>
        private bool EnsureCurrentRecord()
        {
            if (SelectedDataItem != null)
                currentRecord = SelectedDataItem;
            if (currentRecord == null)
            {
                ShowTip("请选择一条数据！", true);
                return false;
            }
            return true;
        }

        /// <summary>小图标回执单查</summary>
        private void RunXiaodanLook() { Cmd_XiaodanLook(); }

        /// <summary>发送海关回执单查请求</summary>
        private void RunGDQuery() { Cmd_GDQuery(); }

        /// <summary>启动任务: the chosen row is pushed (united agent).</summary>
        private void RunUnitedAgentExemptionTax() { UnitedAgentExemptionTax(); }

        private static void ShowTip(string text, bool isError)
        {
            ETRIMP_MessageBoxWPF.Show(null, text, ETRIMP_MessageBoxCaption.SystemTip,
                isError ? ETRIMP_MessageBoxIcon.Error : ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>海关申报返回的结果 (Cmd_GDQuery)</summary>
        private sealed class DeclareResultClosure
        {
            public ExemptionTaxViewModel Owner;
            public Dictionary<string, object> Result;

            public void EndWaitAndShowResult()
            {
                Owner.WaitImg = false;
                Owner.ShowDeclareResult(true);
            }
        }

        /// <summary>截图打印地址 (GetGDUrlPrint)</summary>
        private sealed class PrintUrlClosure
        {
            public ExemptionTaxViewModel Owner;
            public string Url;

            public void Navigate()
            {
                // the browser field (ExemptionTaxViewModel.cs) is made here, on the UI thread, on first use
                if (Owner.webBrowser1 == null)
                    Owner.webBrowser1 = new System.Windows.Forms.WebBrowser();
                Owner.NavigateWebPage(Url);
            }
        }
    }
}
