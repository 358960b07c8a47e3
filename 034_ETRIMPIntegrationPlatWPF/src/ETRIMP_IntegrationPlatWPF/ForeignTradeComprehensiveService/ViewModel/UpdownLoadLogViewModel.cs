/*
 * Feeds a WPF log view from a single shared view model that keeps success, fail and in-progress
 * record collections and a history collection. ListBoxStateItemIndex points FjLogCollection at one
 * of the first three, while TabSelectIndex and ListBoxStateItemIndexDate start history queries.
 * Each query runs on a background task: it builds a date filter string through InputCollection,
 * queries the logic object, and hands the result back on the dispatcher. A version counter makes
 * sure only the newest query replaces HistoryLogCollection and clears the wait spinner.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using Entities.WM.WZFEntities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;


namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class UpdownLoadLogViewModel : ObservableObject
    {
        /// <summary>
        /// Set once by the static constructor, so the object exists before any code first touches
        /// the class.
        /// </summary>
        public static UpdownLoadLogViewModel instance;

        /// <summary>
        /// All five collections exist before InitialDate runs, so none of them is null when it
        /// starts and bindings never see null.
        /// </summary>
        public UpdownLoadLogViewModel()
        {
            _bizLogic = new IntelligentReportDataCheckLogic();
            _FjLogCollection = new ObservableCollection<khxx_info>();
            _HistoryLogCollection = new ObservableCollection<khxx_info>();
            _SuccessLogCollection = new ObservableCollection<khxx_info>();
            _FailLogCollection = new ObservableCollection<khxx_info>();
            _StrtingLogCollection = new ObservableCollection<khxx_info>();
            InitialDate();
        }

        static UpdownLoadLogViewModel()
        {
            instance = new UpdownLoadLogViewModel();
        }

        #region 字段

        /// <summary>
        /// 逻辑处理
        /// </summary>
        protected readonly IntelligentReportDataCheckLogic _bizLogic;
        /// <summary>
        /// Bound to the list; ListBoxStateItemIndex makes it the same object as one of the three
        /// state collections, not a copy.
        /// </summary>
        private ObservableCollection<khxx_info> _FjLogCollection;
        public ObservableCollection<khxx_info> FjLogCollection
        {
            get { return _FjLogCollection; }
            set
            {
                _FjLogCollection = value;
                RaisePropertyChanged("FjLogCollection");
            }
        }

        private ObservableCollection<khxx_info> _HistoryLogCollection;
        public ObservableCollection<khxx_info> HistoryLogCollection
        {
            get { return _HistoryLogCollection; }
            set
            {
                _HistoryLogCollection = value;
                RaisePropertyChanged("HistoryLogCollection");
            }
        }

        private ObservableCollection<khxx_info> _SuccessLogCollection;
        public ObservableCollection<khxx_info> SuccessLogCollection
        {
            get { return _SuccessLogCollection; }
            set
            {
                _SuccessLogCollection = value;
                RaisePropertyChanged("SuccessLogCollection");
            }
        }


        private ObservableCollection<khxx_info> _FailLogCollection;
        public ObservableCollection<khxx_info> FailLogCollection
        {
            get { return _FailLogCollection; }
            set
            {
                _FailLogCollection = value;
                RaisePropertyChanged("FailLogCollection");
            }
        }


        private ObservableCollection<khxx_info> _StrtingLogCollection;
        public ObservableCollection<khxx_info> StrtingLogCollection
        {
            get { return _StrtingLogCollection; }
            set
            {
                _StrtingLogCollection = value;
                RaisePropertyChanged("StrtingLogCollection");
            }
        }

        private int _ListBoxStateItemIndex;
        public int ListBoxStateItemIndex
        {
            get { return _ListBoxStateItemIndex; }
            // Any value other than 0, 1 or 2 still stores the index and raises the change, but
            // leaves FjLogCollection pointing at its old collection.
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

        /// <summary>
        /// Every set starts a new query, even when the value does not change.
        /// </summary>
        public int ListBoxStateItemIndexDate
        {
            get { return _ListBoxStateItemIndexDate; }
            set
            {
                _ListBoxStateItemIndexDate = value;
                InitialLoadHistoryLog(value);
                RaisePropertyChanged("ListBoxStateItemIndexDate");
            }
        }


        private int _TabSelectIndex;
        public int TabSelectIndex
        {
            get { return _TabSelectIndex; }
            set
            {
                _TabSelectIndex = value;
                // Choosing tab 1 loads today's history and then sets the period index to 0, which
                // starts a second identical load; the version check applies only the later one.
                if (_TabSelectIndex == 1)
                {
                    InitialLoadHistoryLog(0);
                    ListBoxStateItemIndexDate = 0;
                }
                RaisePropertyChanged("TabSelectIndex");
            }
        }


        private bool _WaitImg = false;   //等待图标
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

       

        /// <summary>
        /// The three counters are plain notifying properties; nothing in this class sets them.
        /// </summary>
        private int _CountOk;
        /// <summary>
        /// 成功上传
        /// </summary>
        public int CountOk
        {
            get { return _CountOk; }
            set { _CountOk = value; RaisePropertyChanged("CountOk"); }
        }

        private int _CountUnder;
        /// <summary>
        /// 正在上传
        /// </summary>
        public int CountUnder
        {
            get { return _CountUnder; }
            set { _CountUnder = value; RaisePropertyChanged("CountUnder"); }
        }

        private int _CountTotal;
        /// <summary>
        /// 上传总数
        /// </summary>
        public int CountTotal
        {
            get { return _CountTotal; }
            set { _CountTotal = value; RaisePropertyChanged("CountTotal"); }
        }
        #endregion

        /// <summary>
        /// Raised once per load request; a finished load compares its captured value to this to
        /// tell whether a newer request has replaced it.
        /// </summary>
        private int _loadVersion;

        /// <summary>
        /// 加载历史日志
        /// </summary>
        private void InitialLoadHistoryLog(int val)
        {
            // Interlocked keeps the increment atomic, so two near-simultaneous requests cannot get
            // the same version number.
            int version = System.Threading.Interlocked.Increment(ref _loadVersion);
            Action LoadLogHistory = () =>
            {
                try
                {

                    // Waiting on the dispatcher operation makes the spinner visible before the
                    // query starts blocking this worker thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();

                    System.Threading.Thread.Sleep(80);

                    // The filter is built on the worker thread, so the period is worked out at
                    // query time.
                    var result = new ObservableCollection<khxx_info>(_bizLogic.QueryDetailsTable<khxx_info>("T_YCSB_AUTOLOAD_WZF", InputCollection(val)));


                    // An UpdateTime that Convert.ToDateTime cannot parse throws here and goes to
                    // the catch, so that load's result is dropped.
                    foreach (khxx_info items in result)
                    {
                        if (!string.IsNullOrEmpty(items.UpdateTime))
                        {
                            items.sendTime = Convert.ToDateTime(items.UpdateTime);
                        }
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // An older load that ends after a newer one has started changes nothing,
                        // which leaves the spinner to the newest load.
                        if (version == _loadVersion)
                        {
                            HistoryLogCollection = result;
                            WaitImg = false;
                        }
                    }));
                }
                catch (Exception ex)
                {
                    // The spinner is cleared only if no newer load is running, and the error is
                    // logged after that.
                    Application.Current.Dispatcher.Invoke(new Action(() => { if (version == _loadVersion) { WaitImg = false; } }));
                    CommonFunctions.WriteExceptionLog(ex, "快件日志加载错误");
                }
            };

            // Runs the query off the UI thread. Each call starts its own task, so quick period
            // changes can finish out of order; only the latest call's result is applied.
            Task.Factory.StartNew(LoadLogHistory);

        }

        /// <summary>
        /// Returns the start of the chosen period wrapped as "[d…d]": 0 gives today, 1 gives this
        /// week's Monday, 2 gives the first of this month. For 3 or any other index it returns an
        /// empty string.
        /// </summary>
        public string InputCollection(int index)
        {

            StringBuilder strBul = new StringBuilder();
            //今天
            if (index == 0)
            {
               strBul.Append("[d" + DateTime.Today.ToString("yyyy-MM-dd") + "d]");

            }
            //本周
            else if (index == 1)
            {
                DateTime dtimeToday = DateTime.Now;
                // DayOfWeek counts Sunday as 0, so it is remapped to 7 to keep weeks starting on
                // Monday. For Sunday, 1 - 7 = -6 steps back to Monday; for Wednesday (3), 1 - 3 =
                // -2 does the same.
                int dayOfWeek = (int)dtimeToday.DayOfWeek;
                if (dayOfWeek == 0)
                {
                    dayOfWeek = 7;
                }
                DateTime dtimeWeek = dtimeToday.AddDays(1 - dayOfWeek);
                // Now includes a time of day, but the "yyyy-MM-dd" format leaves only the date.
                strBul.Append("[d" + dtimeWeek.ToString("yyyy-MM-dd") + "d]");

            }
            //本月
            else if (index == 2)
            {
                DateTime dtimeToday = DateTime.Now;
                // Stepping back Day - 1 days lands on day 1. For the 15th, 1 - 15 = -14 gives the
                // 1st, and the constructor then builds that same date with no time part.
                DateTime dtime = dtimeToday.AddDays(1 - dtimeToday.Day);
                DateTime dTimeMonth = new DateTime(dtime.Year,dtimeToday.AddDays(1 - dtimeToday.Day).Month, 1);
                strBul.Append("[d" + dTimeMonth.ToString("yyyy-MM-dd") + "d]");
            }
            //全部
            else if (index == 3)
            {
            }
           // Index 3 adds nothing, so the query receives an empty filter.
           return strBul.ToString();
        }
    }
}
