using System;
using System.Data;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the members of the ledger (e-invoice) download (底账下载) that its pieces use and none
    /// declares. The obfuscated fields are bound to the named ones they stand for: SsiBizLogic = ssiBizLogic (the tax-service
    /// calls), SsiDataLogic = ssiDataBll, PlatformServiceNoLogin = platformServiceNoLogin (the CA check, kept in force), StatusTimer =
    /// statusTimer (result poll), QueryTimer = queryTimer (status poll), DownCount = downCount (poll seconds),
    /// CompanyCode = the company code (GlobalSystemParam.Cpcode), StartDate / StartDateTyped / EndDate = the dates typed
    /// (SDateText / EDateText); the handlers to the pieces' methods: OnDTimerElapsed = DTimer_Elapsed, OnDzInfoDetect = DzInfoDetect,
    /// CallReadDownloadResult = ReadDownloadResult, CallUpdateSpotInvoiceInfo = UpdateSpotInvoiceInfo (the package read in), CallCheckQueryDate =
    /// CheckQueryDate, CallDzdzUp = DZDZ_UP (the request), CallGetInvoiceInformationTip = GetInvoiceInformationTip, CallShowAuthenticating /
    /// CallShowAuthenticatingAgain = ShowAuthenticating, CallSetDZDownLoadTip = SetDZDownLoadTip, the commands to Return / DetectTimerClose /
    /// UnFindCheckedBtnPK.
    /// </summary>
    public partial class InvoiceDZDownloadViewModel
    {
        private InvoiceBizLogic SsiBizLogic { get { return ssiBizLogic; } }
        private InvoiceDataLogic SsiDataLogic { get { return ssiDataBll; } }
        private PlatformProcessing PlatformServiceNoLogin { get { return platformServiceNoLogin; } }
        private System.Timers.Timer StatusTimer { get { return statusTimer; } set { statusTimer = value; } }
        private System.Timers.Timer QueryTimer { get { return queryTimer; } set { queryTimer = value; } }
        private int DownCount { get { return downCount; } }
        private string CompanyCode { get { return GlobalSystemParam.Cpcode; } }
        private string StartDate { get { return SDateText; } }
        private string StartDateTyped { get { return SDateText; } }
        private string EndDate { get { return EDateText; } }

        /// <summary>the tax service's request id of the running download</summary>
        private string serviceRequestId = string.Empty;
        /// <summary>the download record's id</summary>
        private string downloadRecordId = string.Empty;
        /// <summary>the tax service's answer text and state</summary>
        private string serviceAnswerText = string.Empty;
        private string serviceAnswerState = string.Empty;
        /// <summary>invoices stored by this run / by an earlier part of it / already stored</summary>
        private int storedThisRun;
        private int storedEarlier;
        private int alreadyStored;

        private int _invalidCount;
        private int _repeatCount;
        /// <summary>invoices already stored get their state updated (else only counted)</summary>
        private bool _isUpdateRepeat = true;
        private int _executeResult;
        private System.Collections.ObjectModel.ObservableCollection<VatInvoice> _fpRepeatCollection { get { return FpRepeatCollection; } }

        string _progressBarBackString;
        public string ProgressBarBackString { get { return _progressBarBackString; } set { _progressBarBackString = value; RaisePropertyChanged("ProgressBarBackString"); } }

        string _downInfoNum;
        public string DownInfoNum { get { return _downInfoNum; } set { _downInfoNum = value; RaisePropertyChanged("DownInfoNum"); } }

        private void OnDTimerElapsed(object sender, ElapsedEventArgs e) { DTimer_Elapsed(sender, e); }
        private void OnDzInfoDetect(object sender, ElapsedEventArgs e) { DzInfoDetect(sender, e); }
        private void CallReadDownloadResult() { ReadDownloadResult(); }
        private void CallUpdateSpotInvoiceInfo(ref string path) { UpdateSpotInvoiceInfo(ref path); }
        private bool CallCheckQueryDate() { return CheckQueryDate(); }
        private void CallDzdzUp() { DZDZ_UP(); }
        private void CallGetInvoiceInformationTip() { GetInvoiceInformationTip(); }
        private void CallShowAuthenticating() { ShowAuthenticating(); }
        private void CallShowAuthenticatingAgain() { ShowAuthenticating(); }
        private void CallSetDZDownLoadTip() { SetDZDownLoadTip(); }
        private void RefreshCheckStatus() { SetCheckStatusIco(); }
        private void LoadData() { InitQueryCondition(); }

        private void QueryAllCommand(Window window) { Return(window); }

        private void CloseCommandHandle(Window window)
        {
            DetectTimerClose();
            if (window != null)
            {
                window.Close();
            }
        }

        private void OpenDetailCommandHandle(Window window) { UnFindCheckedBtnPK(window); }

        /// <summary>closes the detail window</summary>
        private static void CloseDetailWindow(Window window) { window.Close(); }

        /// <summary>the request covers whole months: from the first day of the start's month ...</summary>
        private static DateTime MonthStart(DateTime start) { return new DateTime(start.Year, start.Month, 1); }

        /// <summary>... to the last day of the end's month</summary>
        private static DateTime MonthEnd(DateTime end) { return new DateTime(end.Year, end.Month, 1).AddMonths(1).AddDays(-1); }

        /// <summary>the request for the months typed (its id kept for the polls)</summary>
        private void CallXfsfpUp(InvoiceBizLogic biz, string companyCode, string start, string end)
        {
            biz.XFSFP_UP(companyCode, start, end, out serviceRequestId);
        }

        /// <summary>the package came back: the download step is done, reading in starts</summary>
        private void ShowDownloadDone()
        {
            CheckStatus = LannoRel.Model.CheckStatus.Succeed;
            DownItem = LannoRel.Model.DownItem.执行下载;
            FkxxText = "下载完成，正在入库";
        }

        /// <summary>the statement that stores a downloaded invoice</summary>
        private string GetInsertInvoiceSql(VatInvoice invoice)
        {
            return SsiDataLogic.GetInsertInvoiceSql(invoice);
        }

        private static void ReadInvoiceXml(DataSet ds, Stream stream)
        {
            ds.ReadXml(stream);
        }

        private static void DcWrite(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>the downloaded invoices joined into a quoted code+number list (the decompiled closure of DownLoad)</summary>
    internal sealed class QuotedInvoiceKeyList
    {
        public string zyfpList;

        public void mp(VatInvoice invoice)
        {
            zyfpList += "'" + ((invoice.fp_dm ?? string.Empty) + (invoice.fp_no ?? string.Empty)).Replace("'", "''") + "',";
        }
    }

    internal static class DispatcherHelper
    {
        internal static Dispatcher GetDispatcher() { return Application.Current.Dispatcher; }
    }

    internal static class WarnBox
    {
        internal static void Show(string message) { ETRIMP_MessageBoxWPF.Show(null, message); }
    }

    internal static class Logger
    {
        internal static void WriterInfoLog(Exception ex, string message) { CommonFunctions.WriteExceptionLog(ex, message); }
    }

    /// <summary>the ledger download's names for an invoice's columns (C# 14 extension properties over VatInvoice's own)</summary>
    public static class VatInvoiceLedgerNames
    {
        extension(VatInvoice invoice)
        {
            public string ID { get { return invoice.fpcode_ID; } set { invoice.fpcode_ID = value; } }
            public string Fpdm { get { return invoice.fp_dm; } set { invoice.fp_dm = value; } }
            public string Fphm { get { return invoice.fp_no; } set { invoice.fp_no = value; } }
            public string Xfsbh { get { return invoice.xhfsbh; } set { invoice.xhfsbh = value; } }
            public string Xfmc { get { return invoice.xhfmc; } set { invoice.xhfmc = value; } }
            public DateTime Kprq { get { return invoice.kprq; } set { invoice.kprq = value; } }
            public decimal Je { get { return invoice.je; } set { invoice.je = value; } }
            public decimal Se { get { return invoice.se; } set { invoice.se = value; } }
            public decimal Sl { get { return invoice.sl; } set { invoice.sl = value; } }
            public DateTime Drrq { get { return invoice.xzrq; } set { invoice.xzrq = value; } }
            public string Sfyx { get { return invoice.yxbz; } set { invoice.yxbz = value; } }
            public string Zfbz { get { return invoice.zfbz; } set { invoice.zfbz = value; } }
            public string Fpzt { get { return invoice.fpzt.ToString(); } set { int n; invoice.fpzt = int.TryParse(value, out n) ? n : 0; } }
        }
    }
}
