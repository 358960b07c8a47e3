using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the members of the invoice download (发票下载) that its pieces use and none declares.
    /// The obfuscated fields are bound to the named ones they stand for: BizLogic = _BizLogic (the tax-service
    /// calls), NYUeYGfgFP = _platProcessor (the CA check, kept in force), DataLogic = _DataLogic, BookingTimer =
    /// _timer (the booking poll), CompanyCode = the company code (GlobalSystemParam.Cpcode), StartDate / EndDate =
    /// the start/end dates typed (SDateText / EDateText); the handlers to the pieces' methods: CallInitializeInvoiceTypeDatasource =
    /// InitializeInvoiceTypeDatasource (the download), OcyeLiAZqt = CheckCaAndStartPolling, CallCheckData = CheckData,
    /// CallBookingFp = Booking_FP (one poll), PollcpySend = _timerHelper_Elapsed, CallGetReadIn = GetReadIn (the downloaded
    /// package read in).
    /// </summary>
    public partial class InvoiceDownloadViewModel
    {
        private InvoiceBizLogic BizLogic { get { return _BizLogic; } }
        private PlatformProcessing NYUeYGfgFP { get { return _platProcessor; } }
        private InvoiceDataLogic DataLogic { get { return _DataLogic; } }
        private System.Timers.Timer BookingTimer { get { return _timer; } set { _timer = value; } }
        private string CompanyCode { get { return GlobalSystemParam.Cpcode; } }
        private string StartDate { get { return SDateText; } }
        private string EndDate { get { return EDateText; } }

        /// <summary>the tax service's request id of the running download</summary>
        private string serviceRequestId = string.Empty;
        /// <summary>the download record's id (t_fpcz_record.RECORDID)</summary>
        private string downloadRecordId = string.Empty;
        /// <summary>invoices stored by this run / by an earlier part of it / in all</summary>
        private int storedThisRun;
        private int storedEarlier;
        private int storedInAll;
        /// <summary>seconds between two polls of the booking</summary>
        private int pollSeconds = 5;
        /// <summary>the tax service's answer text and state of a download</summary>
        private string serviceAnswerText = string.Empty;
        private string serviceAnswerState = string.Empty;

        private string resultType = string.Empty;
        private string exceptionText = string.Empty;
        private string workFolderPath = string.Empty;
        private string unzipFileName = string.Empty;
        private string logText = string.Empty;
        /// <summary>invoices already stored are checked for their state (else only counted)</summary>
        private bool checkRepeatStatus = true;
        private int repeatCount;
        private int statusChangeCount;
        /// <summary>invoices whose certification/void state keeps them from use</summary>
        public ObservableCollection<VatInvoice> ExceptionList = new ObservableCollection<VatInvoice>();
        private ObservableCollection<VatInvoice> fpRepeatCollection { get { return FpRepeatCollection; } }

        private void CallInitializeInvoiceTypeDatasource() { InitializeInvoiceTypeDatasource(); }
        private void OcyeLiAZqt() { CheckCaAndStartPolling(); }
        private bool CallCheckData() { return CheckData(); }
        private void CallBookingFp() { Booking_FP(); }
        private void PollcpySend(object sender, ElapsedEventArgs e) { _timerHelper_Elapsed(sender, e); }
        private void CallGetReadIn(ref string zipPath) { GetReadIn(ref zipPath); }

        /// <summary>the package came back: the download step is done, reading in starts</summary>
        private void ShowDownloadDone()
        {
            CheckStatus = LannoRel.Model.CheckStatus.Succeed;
            DownItem = LannoRel.Model.DownItem.执行下载;
            FkxxText = "下载完成，正在入库";
        }

        /// <summary>a downloaded invoice item as a seller-invoice row (table xfsfp_dz holds the item's columns)</summary>
        private static xfsfp_dz XfsfpDzOf(Entities.MatchingDocuments.InvoiceItem item)
        {
            var row = new xfsfp_dz();
            foreach (var p in typeof(Entities.MatchingDocuments.InvoiceItem).GetProperties().Where(p => p.DeclaringType == typeof(Entities.MatchingDocuments.InvoiceItem) && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                p.SetValue(row, p.GetValue(item, null), null);
            }
            return row;
        }

        /// <summary>the SQL that stores one downloaded seller-invoice row (its columns, quoted)</summary>
        private string GetInsertXfsfpDzSql(xfsfp_dz row)
        {
            var names = new List<string>();
            var values = new List<string>();
            foreach (var p in typeof(Entities.MatchingDocuments.InvoiceItem).GetProperties().Where(p => p.DeclaringType == typeof(Entities.MatchingDocuments.InvoiceItem) && p.CanRead && p.GetIndexParameters().Length == 0))
            {
                names.Add(p.Name);
                values.Add("'" + Convert.ToString(p.GetValue(row, null)).Replace("'", "''") + "'");
            }
            return names.Count == 0 ? string.Empty : "insert into xfsfp_dz (" + string.Join(",", names) + ") values (" + string.Join(",", values) + ")";
        }

        /// <summary>a code named in the system parameter list (comma separated)</summary>
        private static bool CheckSystemParam(string code, string parameters)
        {
            return (parameters ?? string.Empty).Split(',').Any(p => p.Trim() == code);
        }

        private void UpdateCheckStatusIco() { SetCheckStatusIco(); }

        private void LoadData() { LoadDownloadSettings(); }

        private void ShowFpInfoDetect()
        {
            IsFlyDetail = false;
            IsFlyInfoDetect = true;
        }

        /// <summary>查询: the dates checked, then the download condition set and the download started</summary>
        private void Btn_QueryClick(Window window)
        {
            SetDownloadCondition(window);
        }

        private void btnCloseClick(Window window)
        {
            TimerCheck();
            if (window != null)
            {
                window.Close();
            }
        }

        private void btnOpenDetail(Window window)
        {
            FpxxckGfmx(window);
        }

        /// <summary>no booked download yet: the user is told one is booked now</summary>
        private void PrepareBooking()
        {
            FkxxText = "预约下载";
        }

        private bool ConfirmBooking()
        {
            bool? answer = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                answer = ETRIMP_MessageBoxWPF.Show(null, "是否预约下载？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OkCancel);
            }));
            return answer == true;
        }

        /// <summary>after booking: the booking is polled again</summary>
        private void Search()
        {
            if (BookingTimer != null)
            {
                BookingTimer.Enabled = true;
            }
        }

        /// <summary>the booking is ready: its answer shown and the download started</summary>
        private void ShowBookingResult(Dictionary<string, string> result)
        {
            ZtText = result.First().Value;
            StartDownload();
        }
    }

    /// <summary>the rows of a download joined into a quoted invoice-number list (the decompiled closure of InitializeInvoiceTypeDatasource)</summary>
    internal sealed class QuotedInvoiceNoList
    {
        public string zyfpList;

        public void akt(xfsfp_dz row)
        {
            zyfpList += "'" + (row.inv_no ?? string.Empty).Replace("'", "''") + "',";
        }
    }

    /// <summary>the invoice download's logging of a failed step</summary>
    internal static class EquipGridDataMsgShow
    {
        internal static void SetDataMsg(Exception ex, string step)
        {
            CommonFunctions.WriteExceptionLog(ex, step);
        }
    }

    /// <summary>the invoice download's invoice text for its log and the voucher number form</summary>
    internal static class CommonMethod
    {
        internal static string GetInvoiceInfo(InvoiceDataLogic dataLogic, VatInvoice invoice)
        {
            return "发票代码:" + invoice.fpdm + " 发票号码:" + invoice.fph + " 销方:" + invoice.xfmc + " 认证:" + invoice.sjkts + "\r\n";
        }

        internal static string MainTransferNum(string voucherNo)
        {
            return (voucherNo ?? string.Empty).Trim();
        }
    }
}
