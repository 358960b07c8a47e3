// Written for the build: what the e-invoice (数电) download info screen's pieces call and none declares: its obfuscated
// fields and handlers, the command handlers its commands name, the message texts and constants, the log and string
// helpers. The download site and the SD card are outside programs: the constants point at this machine (127.0.0.1),
// and the card calls in SeldaLix (InvoiceDataLogic.SdDownload.cs) report no card.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel
    {
        /// <summary>the mark the newest log line carries (taken off the line before it when a new one comes)</summary>
        private string newestLogMark = " ←";

        private string SdInfoItemId { get { return newestLogMark; } }

        /// <summary>the card password (cached or entered)</summary>
        private string CardPassword { get { return _cardPwd; } set { _cardPwd = value; } }

        /// <summary>the download command in progress (CMD_KEY, TABLENAME, dates)</summary>
        private Dictionary<string, string> downloadCommand = new Dictionary<string, string>();

        /// <summary>what the card page returned (RESULT, BOX_NO, TOTAL, PWD)</summary>
        private Dictionary<string, string> cardPageResult = new Dictionary<string, string>();

        /// <summary>the login page's hidden fields (execution, lt, verification code) and the card's answers posted with the login</summary>
        private string loginExecution = string.Empty;
        private string loginLt = string.Empty;
        private string loginVerificationCode = string.Empty;
        private string loginParam1 = string.Empty;
        private string cardPagePassword = string.Empty;
        private string loginParam3 = string.Empty;

        /// <summary>when the download started (the log file's date)</summary>
        private DateTime downloadStartTime = DateTime.Now;

        /// <summary>the result text names the repeats first (both branches of CloseForm write the same text)</summary>
        private bool JWbHBPjIrZ = true;

        /// <summary>the file server address the invoice files are read from (UUID appended)</summary>
        private string fileServerUrlPrefix = InvoiceConstant.INV_REQUEST_URL_PREFIX;

        private int login_loopcount;

        /// <summary>the site's service address, parameters and ticket after login</summary>
        private Dictionary<string, string> commonParameter = new Dictionary<string, string>();

        private string safeGuardSessionId = string.Empty;
        private string safeGuardEncryptKey = string.Empty;
        private string isRefreshMenu = string.Empty;

        /// <summary>an invoice already saved is checked against the declaration upload too</summary>
        private bool QueryViaUploadBGDStatus = false;

        private void AddToLogList(SdDownloadInfo info)
        {
            SingleTonLogList(info);
        }

        private void CallInitSearchStatus()
        {
            InitSearchStatus();
        }

        /// <summary>the download thread: runs the queued commands of the screen handed to it</summary>
        private static void DownloadThreadProc(object state)
        {
            ((DownloadInfoViewModel)state).doCmd();
        }

        private static DateTime GetMonthFirstDay()
        {
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        /// <summary>《1》: starts the download with the card password already given</summary>
        private void EFormCommand(Window window)
        {
            StartDownLoad(_cardPwd);
        }

        private void ContinueDowload()
        {
            ResetSdStatus();
        }

        private void SDownLoadCommand(PasswordBox passwordBox)
        {
            StartDownLoadWithPassword(passwordBox);
        }

        private static void WriteLog(Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }
    }

    /// <summary>the download site's commands, form fields and addresses (the site is another program: this machine)</summary>
    internal static class InvoiceConstant
    {
        internal const string CMD_KEY = "CMD";
        internal const string CMD_DOWN_SD_CNINVOINFO = "1";
        internal const string CMD_DOWN_REALTIME_INFO = "2";
        internal const string CMD_PARAM_SDATE = "FLIGHT_DATE";
        internal const string CMD_PARAM_EDATE = "NEW_FLIGHT_DATE";
        internal const string CMD_PARAM_TRUE = "true";
        internal const string DATE_FORMAT = "yyyyMMdd";
        internal const string SD_TABLENAME = "sd_invoice";
        internal const string INV_URL_MARK = "?";
        internal const string INV_URL_QUOTE = "\"";
        internal const string INV_MSG_SUFFIX = "";
        internal const string INV_BLANK_URL = "about:blank";
        internal const string INV_REQUEST_URL_PREFIX = "http://127.0.0.1/";
        internal const string INV_REQUEST_URL_READ = "http://127.0.0.1/login";
        internal const string INV_REQUEST_URL_NEXT = "http://127.0.0.1/next";
        internal const string INV_LOGIN_FIELD_EXECUTION = "execution";
        internal const string INV_LOGIN_FIELD_LT = "lt";
        internal const string INV_LOGIN_FIELD_YZM = "yzm";
        internal const string INV_LOGIN_FILE_USERNAME = "username";
        internal const string INV_LOGIN_FILE_PASSWORD = "password";
        internal const string INV_LOGIN_FILE_KEYPASS = "keypass";
        internal const string INV_LOGIN_FILE_PARAM1 = "param1";
        internal const string INV_LOGIN_FILE_PARAM2 = "param2";
        internal const string INV_LOGIN_FILE_PARAM3 = "param3";
        internal const string INV_LOGIN_FILE_Submit_key = "submit";
        internal const string INV_LOGIN_FILE_Submit_value = "submit";
        internal static readonly Encoding m_DefEncoding = Encoding.UTF8;
    }

    /// <summary>the download screen's message texts</summary>
    internal static class ERROR_Msg
    {
        internal const string Logon_No = "请输入证书密码！";
        internal const string Bgd_Error = "请输入报关单号！";
        internal const string Date_Error = "开始日期不能大于结束日期！";
        internal const string Login_Succeed = ":登录成功";
        internal const string VerificationCode_Error = ":验证码错误";
        internal const string SendToGKText = ":发送查询请求\r\n";
    }

    /// <summary>the download's event log, into the program's exception log</summary>
    internal static class EventLogHelper
    {
        internal const string ErrorSave = "保存失败";

        internal static void Error(string text)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(text), "SdDownload");
        }

        internal static void Debug(string text)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(text), "SdDownload");
        }
    }

    /// <summary>the open download info window (its log list scrolls to the newest line)</summary>
    internal static class WindowManager
    {
        internal static WPF_DownloadInfo MainWindow
        {
            get { return System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<WPF_DownloadInfo>(Application.Current.Windows)); }
        }
    }

    internal static class CommonHelper
    {
        /// <summary>the mail settings the notice mails are sent with (开票通知书)</summary>
        internal static ETRIMP_Common.CommonEnum.EmailType Temp { get { return ETRIMP_Common.CommonEnum.EmailType.PRO_KPTZS; } }

        internal static bool IsNotEmpty(string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }
    }

    internal static class DateTimeHelper
    {
        /// <summary>milliseconds since 1970-01-01 UTC</summary>
        internal static long ConvertToTimeStamp(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }

    internal static class MessageView
    {
        internal static void DisplayExceptionMessageBackground(Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }
    }

    internal static class DownloadInfoExtensions
    {
        internal static string GetResponseString(this HttpWebResponse response, Encoding encoding)
        {
            return HttpHelper.GetResponseString(response, encoding);
        }

        internal static void WriteExceptionLog(this Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }

        internal static string[] Split(this string text, string separator)
        {
            return text.Split(new[] { separator }, StringSplitOptions.None);
        }
    }
}
