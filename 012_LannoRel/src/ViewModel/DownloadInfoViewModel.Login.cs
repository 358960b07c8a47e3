/*
 * Runs a card-password login and a download for invoice data. StartDownLoad checks the password
 * and the query settings, fills m_cmds, and hands work to doCmd on a background thread. cmd_login
 * fetches the login page, reads three hidden input values into fields and then calls readCard.
 * doLoginPost posts those values with CardPassword and follows three links scraped from the
 * replies. The methods share CardPassword, the login fields and the SdDownInfoItems log, where
 * only the newest entry carries newestLogMark.
 */
using LannoRel.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using ElraDor.Helper;
using LannoRel.View;
using SeldaLix;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Forms;
using System.Net;
using ETRIMP_Common;
using HtmlAgilityPack;
using System.Linq;
using System.Threading;
using System.Runtime.CompilerServices;
using Entities;
namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel:ObservableObject
    {
        #region 单发
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void StartDownLoad(string cdPwd)
        {
            FailItems.Clear();
            RepeatItems.Clear();
            SdDownInfoItems.Clear();
            string key = new InvoiceDataLogic().GetCacheKey();
            CardPassword = new InvoiceDataLogic().SDGetInvoiceCacheMapKeyValue(key);
            downCount = 0;
            downSdCount = 0;
            // Resets the status to Wait and clears the step so SetCheckSdStatusIco shows an empty
            // state, then moves to the condition step.
            CheckSdStatus = CheckSdStatus.Wait;
            DSdItem = DownSdItem.空;
            SetCheckSdStatusIco();
            DSdItem = DownSdItem.设置条件;
            CheckSdStatus = CheckSdStatus.Proceed;

            // With no cached password and none typed in, the password input is shown so the user
            // can enter one.
            if (string.IsNullOrWhiteSpace(CardPassword) && string.IsNullOrWhiteSpace(cdPwd))
            {
                ErrorMessage = ERROR_Msg.Logon_No;
                IsShowCardPwd = Visibility.Visible;
                return;
            }
            // A typed password is checked with SDGetLoginStatu only when it differs from the
            // cached one after trimming. For example, a cached "abc" and a typed " abc " match, so
            // no check is made. A result of zero or less keeps the old CardPassword.
            if (!string.IsNullOrWhiteSpace(cdPwd) &&
                (string.IsNullOrWhiteSpace(CardPassword) || CardPassword.Trim() != cdPwd.Trim()))
            {
                int i = new InvoiceDataLogic().SDGetLoginStatu(cdPwd);
                if (i <= 0)
                {
                    ErrorMessage = ERROR_Msg.Logon_No;
                    return;
                }
                CardPassword = cdPwd;
            }

            if (IsSd)
            {
                // The table name must be non-empty and equal SD_TABLENAME exactly.
                if (Bgd.Length == 0 || Bgd != InvoiceConstant.SD_TABLENAME)
                {
                    ErrorMessage = ERROR_Msg.Bgd_Error;
                    return;
                }
                downloadCommand[InvoiceConstant.CMD_KEY] = InvoiceConstant.CMD_DOWN_SD_CNINVOINFO;
                downloadCommand["TABLENAME"] = Bgd;
            }
            else
            {
                // Only the date parts are compared, so a start and end on the same day pass
                // whatever their times.
                if (SDate.Date > EDate.Date)
                {
                    ErrorMessage = ERROR_Msg.Date_Error;
                    return;
                }
                downloadCommand[InvoiceConstant.CMD_KEY] = InvoiceConstant.CMD_DOWN_REALTIME_INFO;
                downloadCommand[InvoiceConstant.CMD_PARAM_SDATE] = SDate.ToString(InvoiceConstant.DATE_FORMAT);
                downloadCommand[InvoiceConstant.CMD_PARAM_EDATE] = EDate.ToString(InvoiceConstant.DATE_FORMAT);
            }

            m_cmds.Clear();
            // Value 1 queues one parameter set with the test flag and the table name. Value 2 lets
            // datePreDeal build the commands from the date range. Any other value leaves m_cmds
            // empty.
            switch (Convert.ToInt32(downloadCommand[InvoiceConstant.CMD_KEY]))
            {
                case 1:
                    Dictionary<string, string> m_CompeletParameter = new Dictionary<string, string>();
                    m_CompeletParameter["testmode"] = InvoiceConstant.CMD_PARAM_TRUE;
                    m_CompeletParameter["TABLENAME"] = downloadCommand["TABLENAME"];
                    m_cmds.Add(m_CompeletParameter);
                    break;
                case 2:
                    datePreDeal(downloadCommand);
                    break;
            }

            downloadStartTime = DateTime.Now;
            IsFlyRealtimeInformation = true;
            CheckSdStatus = CheckSdStatus.Succeed;
            DSdItem = DownSdItem.执行下载;
            CheckSdStatus = CheckSdStatus.Proceed;
            // As a background thread it does not keep the process alive on exit. It runs in a
            // single-threaded apartment.
            tdo = new Thread(doCmd);
            tdo.IsBackground = true;
            tdo.SetApartmentState(ApartmentState.STA);
            tdo.Start();
        }
        #endregion

        #region 任意时间进入下载页面
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void cmd_login()
        {
            // Removes the mark from the first log entry so that only the entry added below carries
            // it. First throws if the list is empty.
            SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(newestLogMark, "");

            SdDownloadInfo downinfo = new SdDownloadInfo();
            downinfo.Message = DateTime.Now.ToLongTimeString() + ERROR_Msg.VerificationCode_Error + newestLogMark;
            downinfo.ErrorTime = "";
            AddToLogList(downinfo);

            string url = InvoiceConstant.INV_REQUEST_URL_READ;
            HttpWebResponse wresponse = HttpHelper.CreateGetHttpResponse(url, null, null, null);

            string res;
            using (wresponse)
            {
                res = wresponse.GetResponseString(InvoiceConstant.m_DefEncoding);
            }

            // The HTML is written into a blank WebBrowser document so its input elements can be
            // found by tag. When several inputs share an id, the last one wins.
            WebBrowser Web = new WebBrowser();
            Web.ScriptErrorsSuppressed = true;
            Web.Navigate(InvoiceConstant.INV_BLANK_URL);
            Web.Document.Write(res);

            foreach (HtmlElement tagname in Web.Document.GetElementsByTagName("input"))
            {
                if (tagname.Id == InvoiceConstant.INV_LOGIN_FIELD_EXECUTION)
                {
                    loginExecution = tagname.GetAttribute("value");
                }
                if (tagname.Id == InvoiceConstant.INV_LOGIN_FIELD_LT)
                {
                    loginLt = tagname.GetAttribute("value");
                }
                if (tagname.Id == InvoiceConstant.INV_LOGIN_FIELD_YZM)
                {
                    loginVerificationCode = tagname.GetAttribute("value");
                }
            }
            Web.Dispose();

            // Calls readCard through the delegate on the same thread, after the three login fields
            // are set.
            WBReadCard m_NavigateToServiceCompleted = readCard;
            m_NavigateToServiceCompleted();
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool doLoginPost()
        {
            string submit_url = InvoiceConstant.INV_REQUEST_URL_READ;

            // Add throws if two of these constants share a value. The username and password
            // entries are sent empty, and the card password goes under INV_LOGIN_FILE_KEYPASS.
            Dictionary<string, string> m_Postparameter = new Dictionary<string, string>();
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_PARAM1, loginParam1);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_USERNAME, "");
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_PARAM2, cardPagePassword);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FIELD_YZM, loginVerificationCode);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_PARAM3, loginParam3);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FIELD_LT, loginLt);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FIELD_EXECUTION, loginExecution);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_PASSWORD, "");
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_KEYPASS, CardPassword);
            m_Postparameter.Add(InvoiceConstant.INV_LOGIN_FILE_Submit_key, InvoiceConstant.INV_LOGIN_FILE_Submit_value);

            string res = "";
            HttpWebResponse wresponse = HttpHelper.CreatePostHttpResponse(submit_url, m_Postparameter, null, null, null, InvoiceConstant.m_DefEncoding);
            using (wresponse)
            {
                res = wresponse.GetResponseString(InvoiceConstant.m_DefEncoding);
            }

            WebBrowser web = new WebBrowser();
            web.ScriptErrorsSuppressed = true;

            int count = 0;
            // Passes 0 and 2 take the first quoted text in the reply and append it to
            // INV_REQUEST_URL_PREFIX. Pass 1 looks for the first quote after INV_URL_MARK and
            // appends to INV_REQUEST_URL_NEXT. Each reply feeds the next pass.
            while (count < 3)
            {
                int start;
                if (count == 1)
                {
                    int tmp = res.IndexOf(InvoiceConstant.INV_URL_MARK);
                    if (tmp < 0)
                    {
                        return false;
                    }
                    start = res.IndexOf(InvoiceConstant.INV_URL_QUOTE, tmp);
                    submit_url = InvoiceConstant.INV_REQUEST_URL_NEXT;
                }
                else
                {
                    start = res.IndexOf(InvoiceConstant.INV_URL_QUOTE);
                    if (start < 0)
                    {
                        return false;
                    }
                    submit_url = InvoiceConstant.INV_REQUEST_URL_PREFIX;
                }
                if (res.Length < start + 1)
                {
                    return false;
                }
                int end = res.IndexOf(InvoiceConstant.INV_URL_QUOTE, start + 1);
                if (end < 0)
                {
                    return false;
                }
                // Takes the text between the two quotes. With start 10 and end 25, Substring(11,
                // 14) gives characters 11 to 24.
                submit_url = submit_url + res.Substring(start + 1, end - start - 1);

                wresponse = HttpHelper.CreateGetHttpResponse(submit_url, null, null, null);
                using (wresponse)
                {
                    res = wresponse.GetResponseString(InvoiceConstant.m_DefEncoding);
                }
                count = count + 1;
            }
            web.Dispose();

            // Appends the timestamped send text to Message, then moves the newest-entry mark to
            // the success entry.
            Message = Message + DateTime.Now.ToLongTimeString() + ERROR_Msg.SendToGKText;
            SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(newestLogMark, "");

            SdDownloadInfo downinfo = new SdDownloadInfo();
            downinfo.Message = DateTime.Now.ToLongTimeString() + ERROR_Msg.Login_Succeed + newestLogMark + InvoiceConstant.INV_MSG_SUFFIX;
            downinfo.ErrorTime = "";
            AddToLogList(downinfo);

            return true;
        }
        #endregion
        #region
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string random_str()
        {
            // Builds a string of at least 16 characters. It starts from NextDouble's text and pads
            // it with digits from 0 to 8, since Next(9) never returns 9. For example, "0.5" (3
            // characters) gets 13 digits added.
            var buffer = new Random();


            #region
            string max = buffer.NextDouble().ToString();
            while (max.Length < 16)
            {
                max += buffer.Next(9).ToString();
            }

            #endregion
            return max;
        }
        #endregion

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static string ConvertDateTimeToInt(System.DateTime time)
        {

            // The epoch is 1970-01-01 passed through the local time-zone conversion.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds. A time one second after
            // that epoch gives 10,000,000 / 10000 = 1000. Times before it give a negative value.
            long t = (time.Ticks - startTime.Ticks) / 10000;            //除10000调整为13位
            return t.ToString();
        }
    }
}
