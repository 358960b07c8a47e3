/*
 * Backs a WPF view of upload log records. One displayed list is switched between three status
 * collections by index. A history list is reloaded from the database whenever the date-range
 * choice or the second tab changes. Each reload runs on a pool thread, builds its filter with
 * InputCollection, parses each record's UpdateTime into sendTime, and hands the new list back to
 * the UI thread. A version counter makes sure only the most recently started reload is applied.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Threading.Tasks;
using System.Threading;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public class UpdownLoadLogViewModel : ObservableObject
    {
        /// <summary>
        /// Shared instance, created once by the static constructor.
        /// </summary>
        public static UpdownLoadLogViewModel instance;
        protected readonly IntelligentReportDataCheckLogic _bizLogic;

        /// <summary>
        /// After a status index is chosen, this holds a reference to one of the three status
        /// collections rather than a copy, so edits to that collection show in the displayed list.
        /// </summary>
        private ObservableCollection<ghs> _filelog;
        public ObservableCollection<ghs> FjLogCollection
        {
            get { return _filelog; }
            set { _filelog = value; RaisePropertyChanged("FjLogCollection"); }
        }

        private ObservableCollection<ghs> _historylog;
        public ObservableCollection<ghs> HistoryLogCollection
        {
            get { return _historylog; }
            set { _historylog = value; RaisePropertyChanged("HistoryLogCollection"); }
        }
        private ObservableCollection<ghs> _successlog;
        public ObservableCollection<ghs> SuccessLogCollection
        {
            get { return _successlog; }
            set { _successlog = value; RaisePropertyChanged("SuccessLogCollection"); }
        }
        private ObservableCollection<ghs> _faillog;
        public ObservableCollection<ghs> FailLogCollection
        {
            get { return _faillog; }
            set { _faillog = value; RaisePropertyChanged("FailLogCollection"); }
        }
        private ObservableCollection<ghs> _StrtingLogCollection;
        public ObservableCollection<ghs> StrtingLogCollection
        {
            get { return _StrtingLogCollection; }
            set { _StrtingLogCollection = value; RaisePropertyChanged("StrtingLogCollection"); }
        }
        /// <summary>
        /// 0 shows the success list, 1 the failure list and 2 the third list. Any other value
        /// stores the index and raises the change, but leaves FjLogCollection as it was.
        /// </summary>
        private int _ListBoxStateItemIndex;
        public int ListBoxStateItemIndex
        {
            get { return _ListBoxStateItemIndex; }
            set
            {
                _ListBoxStateItemIndex = value;

                if (_ListBoxStateItemIndex == 0)
                {
                    FjLogCollection = SuccessLogCollection;
                }
                else if (_ListBoxStateItemIndex == 1)
                {
                    FjLogCollection = FailLogCollection;
                }
                else if (_ListBoxStateItemIndex == 2)
                {
                    FjLogCollection = StrtingLogCollection;
                }

                RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }
        private int _ListBoxStateItemIndexDate;
        public int ListBoxStateItemIndexDate
        {
            get { return _ListBoxStateItemIndexDate; }
            // Every assignment starts a reload, even when the value is unchanged. Values 0 to 3
            // map to the ranges built by InputCollection.
            set { _ListBoxStateItemIndexDate = value; ShowHistoryUploadLog(value); RaisePropertyChanged("ListBoxStateItemIndexDate"); }
        }
        private int _TabSelectIndex;
        public int TabSelectIndex
        {
            get { return _TabSelectIndex; }
            set
            {
                _TabSelectIndex = value;
                // Selecting tab 1 starts a reload for today. The next line then sets the date
                // index to 0, which starts a second reload and bumps the version, so only the
                // second result is applied.
                if (_TabSelectIndex == 1)
                {
                    ShowHistoryUploadLog(0);
                    ListBoxStateItemIndexDate = 0;
                }
                RaisePropertyChanged("TabSelectIndex");
            }
        }
        /// <summary>
        /// Raised to true before each query. It is cleared only by the reload that is still the
        /// latest.
        /// </summary>
        private bool _WaitImg;
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        private int _CountOk;
        public int CountOk
        {
            get { return _CountOk; }
            set { _CountOk = value; RaisePropertyChanged("CountOk"); }
        }
        private int _CountUnder;
        public int CountUnder
        {
            get { return _CountUnder; }
            set { _CountUnder = value; RaisePropertyChanged("CountUnder"); }
        }
        private int _CountTotal;
        public int CountTotal
        {
            get { return _CountTotal; }
            set { _CountTotal = value; RaisePropertyChanged("CountTotal"); }
        }

        public UpdownLoadLogViewModel()

        {
            _bizLogic = new IntelligentReportDataCheckLogic();
            _filelog = new ObservableCollection<ghs>();
            _historylog = new ObservableCollection<ghs>();
            _successlog = new ObservableCollection<ghs>();
            _faillog = new ObservableCollection<ghs>();
            _StrtingLogCollection = new ObservableCollection<ghs>();
        }

        /// <summary>
        /// Incremented on every reload request. A finished reload applies its result only if no
        /// later request has been made since it began.
        /// </summary>
        private int _loadVersion;

        /// <summary>
        /// The query and date parsing run on a pool thread; only the indicator changes and the
        /// result list go through the application Dispatcher.
        /// </summary>
        private void ShowHistoryUploadLog(int index)
        {
            // Interlocked gives each request a distinct number even when requests overlap.
            int version = Interlocked.Increment(ref _loadVersion);
            Task.Factory.StartNew(() =>
            {
                Dispatcher result;
                try
                {
                    result = Application.Current.Dispatcher;
                    result.BeginInvoke(new Action(delegate
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    // The result replaces the whole collection instead of filling the old one, so
                    // bindings see one property change; only the latest call's result is applied.
                    var historyLog = new ObservableCollection<ghs>(_bizLogic.QueryDetailsTable<ghs>(@"
            select zt3a.yt.yt1a,zt3a.yt.yt1b,zt3a.yt.yt3a,zt3a.yt.yt2a,zt3a.yt.yt35,zt3a.yt.yt36 
            from  zt3a.yt
            where   ",

                             InputCollection(index)));

                    foreach (ghs obj in historyLog)
                    {
                        // Empty times leave sendTime untouched. Convert.ToDateTime uses the
                        // current culture, and an unparseable value throws into the catch below,
                        // so the old history list stays in place.
                        if (!string.IsNullOrEmpty(obj.UpdateTime))
                        {
                            obj.sendTime = Convert.ToDateTime(obj.UpdateTime);
                        }

                    }
                    result = Application.Current.Dispatcher;
                    // Invoke is synchronous. The version check runs on the UI thread, which is
                    // where the property setters also start new requests.
                    result.Invoke(new Action(delegate
                    {
                        if (version == _loadVersion)
                        {
                            HistoryLogCollection = historyLog;
                            WaitImg = false;
                        }
                    }));
                }
                catch (Exception err)
                {
                    result = Application.Current.Dispatcher;
                    result.Invoke(new Action(delegate
                    {
                        // A stale failed load leaves the indicator alone, because a newer load
                        // still owns it.
                        if (version == _loadVersion) { WaitImg = false; }
                    }));
                    // Logging happens on the pool thread, after the indicator has been handled.
                    CommonFunctions.WriteExceptionLog(err, @"查询文件上报记录功能异常");
                }


            });
        }

        /// <summary>
        /// Returns the SQL filter that follows "where" in the history query. It is 0 for today, 1
        /// for this week from Monday, 2 for this month and 3 for every row. Any other index gives
        /// an empty string.
        /// </summary>
        public string InputCollection(int index)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = DateTime.Today.ToString("yyyy-MM-dd");
            // DayOfWeek formatted with "d" gives its number, Sunday 0 to Saturday 6, so this steps
            // back to Monday, with Sunday counted as the last day; on a Wednesday (3) it adds -2 days.
            DateTime d = DateTime.Now.AddDays(-((Convert.ToInt32(DateTime.Now.DayOfWeek.ToString("d")) + 6) % 7));
            // Drops the time of day, so the filter starts at midnight Monday.
            DateTime a = new DateTime(d.Year, d.Month, d.Day);
            // AddDays(1 - Day) lands on the first of the current month. For example, on the 15th
            // it adds -14. Only that month is then used, with day 1.
            DateTime t = new DateTime(DateTime.Now.Year, DateTime.Now.AddDays(1.0 - DateTime.Now.Day).Month, 1);
            string text3 = a.ToString("yyyy-MM-dd");
            string text5 = t.ToString("yyyy-MM-dd");
            if (index == 0)
            {
                stringBuilder.Append("zt3a.yt.yt1a>='" + text + "'");
                return stringBuilder.ToString();
            }
            if (index == 1)
            {
                stringBuilder.Append("zt3a.yt.yt1a>='" + text3 + "'");
                return stringBuilder.ToString();
            }
            if (index == 2)
            {
                stringBuilder.Append("zt3a.yt.yt1a>='" + text5 + "'");
                return stringBuilder.ToString();
            }
            if (index == 3)
            {
                // An always-true condition, so no date limit is applied.
                stringBuilder.Append("1=1");
                return stringBuilder.ToString();
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Runs once, before the first use of the type, so instance is set before anyone reads it.
        /// </summary>
        static UpdownLoadLogViewModel()
        {
            instance = new UpdownLoadLogViewModel();
        }
    }
}
