/*
 * Holds the bindable options of the customs-declaration download view model and starts a download
 * run. The constructor picks the initial start date, sets the crypt key for the card API and puts
 * the status step into its starting state. StartDownLNew clears the results of any earlier run,
 * settles the card password, checks the date range or the declaration number, and fills formData
 * and Commands. It also loads the existing item lists through downloader, then hands the work to
 * doCmd on a background thread. Each property setter raises a change notification under its own
 * property name so bound controls refresh.
 */
using ETRIMP_Common;
using MiroMex;
using TelriRix.Helper;
using TelriRix.Model;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 是否显示输入密码框
        /// </summary>
        public Visibility IsShowCardPwd
        {
            get { return cardPwdVisibility; }
            set
            {
                cardPwdVisibility = value;
                RaisePropertyChanged("IsShowCardPwd");
            }
        }

        /// <summary>
        /// 卡慧通编码
        /// </summary>
        public string KaCode
        {
            get { return kaCodeValue; }
            set
            {
                kaCodeValue = value;
                RaisePropertyChanged("KaCode");
            }
        }

        /// <summary>
        /// 是否,标准模式的下载
        /// </summary>
        public bool IsNormalDownload
        {
            get { return isNormalDownload; }
            set
            {
                isNormalDownload = value;
                RaisePropertyChanged("IsNormalDownload");
            }
        }

        public Dictionary<string, string> HgCpcodeDic
        {
            get { return bgdParams; }
            set
            {
                bgdParams = value;
                RaisePropertyChanged("HgCpcodeDic");
            }
        }

        public string HgCpcodeSelected
        {
            get { return selectedBgdNumber; }
            set
            {
                selectedBgdNumber = value;
                RaisePropertyChanged("HgCpcodeSelected");
            }
        }

        /// <summary>
        /// The index is kept in pageCounter; writes through this property raise the notification,
        /// while direct writes to the field do not.
        /// </summary>
        public int HgCpcodeSelectedIndex
        {
            get { return pageCounter; }
            set
            {
                pageCounter = value;
                RaisePropertyChanged("HgCpcodeSelectedIndex");
            }
        }

        /// <summary>
        /// 是否显示选择条码。
        /// </summary>
        public Visibility IsChoiceVisble
        {
            get { return choiceVisibility; }
            set
            {
                choiceVisibility = value;
                RaisePropertyChanged("IsChoiceVisble");
            }
        }

        public  CustomsDeclarationDLVM()
        {
            // If the date from GetMaxLjDateTime formats to text containing the LookupText(4406)
            // string, the start falls back to the first day of the current month, so the 17th of a
            // month becomes the 1st.
            SDate = GetMaxLjDateTime(downloader);
            if (SDate.ToString().Contains((string)LookupText(4406)))
            {
                SDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            }
            IsChoiceVisble = Visibility.Collapsed;

            ///卡慧通API使用的加密解密KEY
            GlobalSystemParam.Three_DES_Crypt_Key = AppSettingsConfigure.Three_DES_Crypt_Key;

            SetCheckBgdStatusIco();
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            // UseAltInfoFormat is the inverse of ShouldDownloadCover for a newly created
            // OptionXmlCommon.
            UseAltInfoFormat = !ShouldDownloadCover(new ElraDor.Model.OptionXmlCommon());
        }

        public void StartDownLNew(string cdPwd)
        {
            // All result collections, processedKeys and both counters are reset so a repeated
            // start does not mix entries from the previous run.
            FailItems.Clear();
            RepeatItems.Clear();
            GdDownInfoItems.Clear();
            processedKeys.Clear();
            bgdSpxhDrList.Clear();
            bgdSpxhInfoList.Clear();
            listBgdSpxh = new List<string>();
            listBgdSpxhWelvizo = new List<string>();
            // The stored password is read before the checks below, which compare it with cdPwd.
            cardPassword = (string)ReadCaPassword(downloader);
            downCount = 0;
            downBgdCount = 0;
            // The status goes to Wait with an empty step and the icons refresh, then the step
            // returns to 设置条件 in Proceed, the same state the constructor leaves.
            CheckBgdStatus = CheckBgdStatus.Wait;
            DBgdItem = DownBgdItem.空;
            SetCheckBgdStatusIco();
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;

            if (!IsLogSuppressed((string)LookupText(4470), 80))
            {
                string logText = string.Concat(DateTime.Now, LookupText(4514));
                WriteLog(logText, string.Concat(AppDomain.CurrentDomain.BaseDirectory, LookupText(4238)));
            }

            // With neither a stored nor a typed password, the password box is shown and the run
            // stops. With no stored password, cdPwd is saved. With both, cdPwd replaces the stored
            // one only when they differ after trimming, so a stored "abc " and a typed "abc" cause
            // no update. An empty typed value keeps the stored password, and a save result of zero
            // or less stops the run.
            if (string.IsNullOrEmpty(cardPassword) && string.IsNullOrEmpty(cdPwd))
            {
                ErrorMessage = (string)LookupText(4590);
                IsShowCardPwd = Visibility.Visible;
                return;
            }

            if (string.IsNullOrEmpty(cardPassword))
            {
                if (UpdateCaPassword(downloader, cdPwd) <= 0)
                {
                    ErrorMessage = (string)LookupText(4614);
                    return;
                }
                cardPassword = cdPwd;
            }
            else if (!string.IsNullOrEmpty(cdPwd) && cardPassword.Trim() != cdPwd.Trim())
            {
                if (UpdateCaPassword(downloader, cdPwd) <= 0)
                {
                    ErrorMessage = (string)LookupText(4614);
                    return;
                }
                cardPassword = cdPwd;
            }

            // Keys and values in formData come from LookupText; the mode entry set here is
            // overwritten in both branches below.
            string timeStamp = DateTime.Now.ToString((string)LookupText(4638));
            formData[(string)LookupText(4704)] = timeStamp;
            formData[(string)LookupText(4716)] = (string)LookupText(2890);

            // Only the date parts are compared, so equal start and end days pass.
            if (SDate.Date > EDate.Date)
            {
                ErrorMessage = (string)LookupText(4728);
                return;
            }

            if (IsBgd)
            {
                if (Bgd.Length == 0)
                {
                    ErrorMessage = "请输入报关单号!";
                    return;
                }
                // Only ASCII letters and digits pass: 0101A2 is accepted, while 0101-2 is rejected
                // with the same message as an empty value.
                if (!Regex.IsMatch(Bgd, @"^[0-9a-zA-Z]+$"))
                {
                    ErrorMessage = "请输入报关单号!";
                    return;
                }
                formData[(string)LookupText(4716)] = (string)LookupText(4812);
                formData[(string)LookupText(4818)] = Bgd;
                // Both lists are loaded for the same Bgd under different LookupText keys; the else
                // branch loads the same two lists by the formatted date range instead.
                bgdSpxhDrList = downloader.GetBgdSpxhByBgdno((string)LookupText(26630), Bgd);
                bgdSpxhInfoList = downloader.GetBgdSpxhByBgdno((string)LookupText(26682), Bgd);
            }
            else
            {
                formData[(string)LookupText(4716)] = (string)LookupText(2890);
                string dateFormat = (string)LookupText(4850);
                formData[(string)LookupText(4834)] = SDate.ToString(dateFormat);
                formData[(string)LookupText(4870)] = EDate.ToString(dateFormat);
                bgdSpxhDrList = downloader.GetBgdSpxhByLjDate((string)LookupText(26630), SDate.ToString(dateFormat), EDate.ToString(dateFormat));
                bgdSpxhInfoList = downloader.GetBgdSpxhByLjDate((string)LookupText(26682), SDate.ToString(dateFormat), EDate.ToString(dateFormat));
            }

            // Commands is rebuilt on each run: mode 1 leaves the filling to datePreDeal with
            // formData, mode 4 adds one command carrying the declaration number, and any other
            // value leaves Commands empty.
            Commands.Clear();
            int mode = ParseInt(formData[(string)LookupText(4716)]);
            if (mode == 1)
            {
                datePreDeal(formData);
            }
            else if (mode == 4)
            {
                Dictionary<string, string> command = new Dictionary<string, string>();
                command[(string)LookupText(4992)] = (string)LookupText(2890);
                command[(string)LookupText(4818)] = formData[(string)LookupText(4818)];
                Commands.Add(command);
            }

            // The step moves to 执行下载 only after every check has passed; each early return above
            // leaves the step at 设置条件.
            LogDate = DateTime.Now;
            IsFlyRealtimeInformation = true;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.执行下载;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            alertText = "";
            IsConnected = true;

            // As a background thread it does not keep the process alive when the application
            // closes, and it runs in a single-threaded apartment. All fields set above are
            // assigned before Start is called.
            DownloadThread = new Thread(doCmd);
            DownloadThread.IsBackground = true;
            DownloadThread.SetApartmentState(ApartmentState.STA);
            DownloadThread.Start();
        }
    }
}
