/*
 * Loads the commodity code table on a background thread, runs an hourly timer that rereads an XML
 * option file and starts a full base-data download when the configured hour, weekday or month day
 * matches, starts a background scoring task, compares the application version with a database
 * minimum version, and shows an expiry reminder window that closes itself after five seconds. The
 * download settings live in _autoMaticDownloadSetting: LoadAutoMaticDownloadOption writes them,
 * while AutoMaticDownloadBgd and the timer handler read them. The timer exists only if
 * StartAutoMaticDownload is called and the switch is on at that moment.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.Windows;
using System.Windows.Threading;
using System.Data;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using WelveLio;
using ETRIMP_ControlLibrary;
using Entities;
using EvmeBex;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using Microsoft.Reporting.WinForms;
using System.Timers;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 视图层调用
    /// </summary>
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// 加载字段表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CacheCodeTable()
        {
            // The query and caching run on their own thread so the caller is not blocked. Until
            // that thread finishes, the "cmCode" cache and GlobalSystemParam.CollectionCmcodeInfo
            // may still be empty or hold older data.
            new Thread(() =>
            {
                switch (GlobalSystemParam.CurrentSBVersionType)
                {
                    // Qdlz and TfsFormsOn share one branch that reads the edi_cms_* columns and
                    // calls GetCollectionYwlx before building the cache.
                    case ETRIMP_Common.CommonEnum.DeclareSystemType.Qdlz:
                    case ETRIMP_Common.CommonEnum.DeclareSystemType.TfsFormsOn:
                        // The three strings go together to CommodityCodeDisplayForGoodsdesc: a
                        // subquery aliased t and two column lists. Every name in the lists must
                        // match an alias inside the subquery.
                        string[] arry = new string[3];
                        arry[0] = "(select s1.edi_cms_cod code,s1.edi_cms_nam name,s1.edi_cms_uni unit1,s1.edi_cms_pri unitprice,s1.cms_uni unit2,s1.cms_qut factor2,s1.cms_exp_tax exprebaterate,s1.item_nam from edi_cmscod  s1) t";
                        arry[1] = "code,name,unit1,unit2";
                        arry[2] = "name,code,unit1,unit2,unitprice,factor2,exprebaterate,item_nam";
                        PlatformProcessing dbProcessing = new PlatformProcessing();
                        dbProcessing.GetCollectionYwlx();
                        DataHelper.CacheData("cmCode", _codeTableLogic.CommodityCodeDisplayForGoodsdesc(arry, ""));
                        // Reads back the table just stored under the same "cmCode" key and maps it
                        // to CommodityCode objects. The key here must match the one used in
                        // CacheData.
                        GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>(_codeTableLogic.DataTableToList<CommodityCode>(CacheHelper.GetFromCache<DataTable>("cmCode")));
                        break;
                    default:
                            arry = new string[3];
                            // Constants ('' for factor2, 0 for unitprice and fixedcredit) keep the
                            // aliased columns in line with the column lists below.
                            arry[0] = "(select cms_cod code,cms_nam name,cms_uni unit1,'' factor2,cms_uni2 unit2,0 unitprice,cms_exp_tax exprebaterate,0 fixedcredit from edi_cmscod) t";
                            arry[1] = "code,name,unit1,unit2";
                            arry[2] = "name,code,unit1,unit2,unitprice,factor2,exprebaterate,fixedcredit";
                            
                            DataHelper.CacheData("cmCode", _codeTableLogic.CommodityCodeDisplayForGoodsdesc(arry, ""));
                            GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>(_codeTableLogic.DataTableToList<CommodityCode>(CacheHelper.GetFromCache<DataTable>("cmCode")));
                            break;
                }
            }).Start();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LoadEventExcute(string s)
        {
            // Ignores its argument and returns an empty string.
            return "";
        }

        /// <summary>
        /// 启动基础资料自动下载
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartAutoMaticDownload()
        {
            AutoMaticDownloadBgd();
        }

        /// <summary>
        /// 静默下载基础资料 每小时检查一次
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoMaticDownloadBgd()
        {
            // The interval is 60 * 60 * 1000 = 3,600,000 ms, or one hour. With AutoReset the
            // handler fires every hour, counted from when this method ran.
            System.Timers.Timer timer = null;
            try
            {
                LoadAutoMaticDownloadOption();
                if (_autoMaticDownloadSetting.AutoMaticSwitch)
                {
                    timer = new System.Timers.Timer(60 * 60 * 1000);
                    timer.Elapsed += new ElapsedEventHandler(AutoMaticDownloadBgdData);
                    timer.AutoReset = true;
                    timer.Enabled = true;
                }
            }
            catch (Exception e)
            {
                // A missing option file, bad XML or a missing element lands here. It is logged,
                // and no timer is started.
                e.GetType().FullName.Log(e);
            }
        }

        /// <summary>
        /// 读取自动下载配置和toast配置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadAutoMaticDownloadOption()
        {
            bool isToast;
            bool isAutomaticDownload;
            XmlDocument xmlDocument = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            string xmlFile = string.Format(@"{0}\AutoMaticDownloadBgd.xml", SystemDataPath.GetCustomsOptionPath());
            XmlReader reader = XmlReader.Create(xmlFile, settings);
            try
            {
                xmlDocument.Load(reader);
                if (xmlDocument.DocumentElement != null)
                {
                    // Only root children named CustomsOption are read. If there are several, each
                    // later one overwrites the settings from the one before.
                    foreach (XmlElement element in xmlDocument.DocumentElement.ChildNodes)
                    {
                        if (!element.Name.Equals("CustomsOption"))
                        {
                            continue;
                        }

                        isToast = false;
                        // TryParse leaves false when the text is not a boolean. If the ToastSwitch
                        // element itself is absent, the indexer returns null and the InnerText
                        // access throws.
                        bool.TryParse(element["ToastSwitch"].InnerText, out isToast);
                        _autoMaticDownloadSetting.ToastSwitch = isToast;

                        isAutomaticDownload = false;
                        bool.TryParse(element["AutomaticDownload"].Attributes["AutoMaticSwitch"].Value, out isAutomaticDownload);
                        _autoMaticDownloadSetting.AutoMaticSwitch = isAutomaticDownload;
                        // When downloads are switched off, the time type, day, week and hour keep
                        // whatever values they had before.
                        if (!isAutomaticDownload)
                        {
                            continue;
                        }

                        _autoMaticDownloadSetting.AutomaticStatus = true;
                        _autoMaticDownloadSetting.IsMonthlyDownload = false;
                        _autoMaticDownloadSetting.IsWeeklyDownload = false;
                        // The timer handler treats 1 as daily (hour only), 2 as weekly and 3 as
                        // monthly. Any other value never triggers a download.
                        _autoMaticDownloadSetting.AutomaticDownloadTimeType = element["AutomaticDownloadTimeType"].Attributes["Value"].Value.ToInt();

                        //定时启动配置时间 每月
                        if (_autoMaticDownloadSetting.AutomaticDownloadTimeType == 3)
                        {
                            _autoMaticDownloadSetting.AutomaticDownloadDay = element["AutomaticDownload"]["AutomaticDownloadTime"].Attributes["Day"].Value.ToInt();
                            _autoMaticDownloadSetting.IsMonthlyDownload = true;
                        }
                        //定时启动配置时间 每周
                        else if (_autoMaticDownloadSetting.AutomaticDownloadTimeType == 2)
                        {
                            _autoMaticDownloadSetting.AutomaticDownloadWeek = element["AutomaticDownload"]["AutomaticDownloadTime"].Attributes["Week"].Value.ToInt();
                            _autoMaticDownloadSetting.IsWeeklyDownload = true;
                        }

                        // The Hour attribute is read for every time type, because every case in
                        // the timer handler compares the hour.
                        _autoMaticDownloadSetting.AutomaticDownloadTimeTimeOfDay = element["AutomaticDownload"]["AutomaticDownloadTime"].Attributes["Hour"].Value.ToInt();
                    }
                }
            }
            finally
            {
                // The reader is closed even when Load throws. The exception itself still reaches
                // the caller.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// 定时下载 对比当前时间是否满足定时下载时间
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AutoMaticDownloadBgdData(object source, System.Timers.ElapsedEventArgs e)
        {
            // The file is reread on every tick, so edits to the hour, day or week take effect
            // without restarting the timer.
            LoadAutoMaticDownloadOption();
            int autoMaticDownload = _autoMaticDownloadSetting.AutomaticDownloadTimeType;
            switch (autoMaticDownload)
            {
                case 1:
                    // Each tick checks only the current hour, so a download starts on the one
                    // hourly tick that falls inside that hour. For example, with Hour 9 and a
                    // timer started at 8:30, the 9:30 tick matches.
                    if (_autoMaticDownloadSetting.AutomaticDownloadTimeTimeOfDay == DateTime.Now.Hour)
                        _autoMaticDownloadBgd.DownloadAllBgd();
                    break;
                case 2:
                    // ToWeekInt turns the English DayOfWeek name into a number to compare with the
                    // Week attribute from the file.
                    if (_autoMaticDownloadSetting.AutomaticDownloadWeek == DateTime.Now.DayOfWeek.ToString().ToWeekInt()
                        && _autoMaticDownloadSetting.AutomaticDownloadTimeTimeOfDay == DateTime.Now.Hour)
                        _autoMaticDownloadBgd.DownloadAllBgd();
                    break;
                case 3:
                    // The day of the month is compared directly, so a Day of 31 matches only in
                    // months that have 31 days.
                    if (_autoMaticDownloadSetting.AutomaticDownloadDay == DateTime.Now.Day
                        && _autoMaticDownloadSetting.AutomaticDownloadTimeTimeOfDay == DateTime.Now.Hour)
                        _autoMaticDownloadBgd.DownloadAllBgd();
                    break;
            }
        }

        /// <summary>
        /// 开始打分
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartCheckingBussinessScore()
        {
            // Sets the scoring state and clears the previous output before the task starts.
            IsMarkScore = true;
            MarkContent = string.Empty;
            var builder = new StringBuilder();
            try
            {
                // A non-null source is replaced with a fresh one, so the new task does not start
                // with a token that was already cancelled.
                if (CancellationToken != null)
                    CancellationToken = new CancellationTokenSource();

                // ETLScript runs on a pool thread and writes into builder. The catch below sees
                // only errors raised while scheduling the task, not errors thrown inside
                // ETLScript.
                Task.Factory.StartNew(() => ETLScript(builder), CancellationToken.Token);
            }
            catch(Exception ex)
            {
                MarkScore = 0;
                ex.GetType().FullName.Log(ex);
            }
        }

        /// <summary>
        /// 加载退税系数数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadMonthly()
        {
            // Each call replaces the bound source with a new MonthlyOverviewViewModel.
            EvenMoreItemsSourece = new MonthlyOverviewViewModel();
        }

        #region 版本比较
        /// <summary>
        /// Returns true when the application version is at least the database minimum version, and
        /// false when SysInformation is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDbMinimumVersionCompare()
        {
            string dbVersionStr;
            Version dbVersion;
            string appVersionStr;
            Version appVersion;
            if (GlobalSystemParam.SysInformation != null)
            {
                appVersionStr = GlobalSystemParam.SysInformation.SysInfo;
                // A four-character string gets ".0" appended, so "3.05" becomes "3.05.0", which
                // Version parses as 3.5.0.
                if (appVersionStr.Length == 4)
                {
                    appVersionStr = appVersionStr + ".0";
                    if (appVersionStr.Split('.').Length == 5)
                    {
                        appVersionStr = appVersionStr.Substring(0, appVersionStr.LastIndexOf("."));
                    }
                }

                // The Version constructor throws on a malformed string, and this method does not
                // catch it.
                appVersion = new Version(appVersionStr);
            }
            else
            {
                return false;
            }

            // The cached "MinimumVersion" value is cast to string and normalised the same way as
            // the application version.
            dbVersionStr = (string)PlatformProcessing.GetCacheCodeTable("MinimumVersion");
            if (dbVersionStr.Length == 4)
            {
                dbVersionStr = dbVersionStr + ".0";
                if (dbVersionStr.Split('.').Length == 5)
                {
                    dbVersionStr = dbVersionStr.Substring(0, dbVersionStr.LastIndexOf("."));
                }
            }
            dbVersion = new Version(dbVersionStr);

            if (appVersion == null || dbVersion == null)
                return false;

            // Version compares component by component. For example, an application version of
            // 3.5.0 against a minimum of 3.10 gives false, because minor 5 is less than minor 10.
            return appVersion >= dbVersion;
        }
        #endregion

        /// <summary>
        /// 到期提示信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExpirationReminder()
        {
            string hint = "";
            LowerRightMsgRemindViewModel VM1;
            WinLowerRightMsgRemind Win1;
            System.Timers.Timer pollingTime; //到期提示轮询时间
            // Shows a window only when ChkExpirationReminderDays reports a reminder; its message
            // comes back through hint.
            if (CommonFunctions.ChkExpirationReminderDays(out hint))
            {
                VM1 = new LowerRightMsgRemindViewModel();
                // The view model starts Collapsed and is switched to Visible only after Show, so
                // the text appears once the window exists.
                VM1.VisibilityFlag = Visibility.Collapsed;
                VM1.HintText = hint;
                Win1 = new WinLowerRightMsgRemind();
                Win1.DataContext = VM1;
                Win1.Show();
                VM1.VisibilityFlag = Visibility.Visible;
                pollingTime = new System.Timers.Timer();
                // Interval of 5000 ms, so the reminder stays on screen for five seconds.
                pollingTime.Interval = 5000; //2-5秒 不影响系统启动 也考虑到软件退出时情况
                pollingTime.Elapsed += delegate (object sender, System.Timers.ElapsedEventArgs e)
                {
                    if (Win1 != null)
                        Win1.Dispatcher.Invoke(new Action(() => Win1.Close()));
                    if (pollingTime != null)
                        pollingTime.Stop();
                };
                // Setting Enabled already starts the timer, so the Start call that follows has no
                // further effect.
                pollingTime.Enabled = true; //是否执行System.Timers.Timer.Elapsed事件 
                pollingTime.Start(); //开启系统事件
            }
        }
    }
}
