/*
 * Backs an exchange-rate window with four parts: a date-range rate table, a comparison of rates on
 * two dates, a one-day rate list whose rows can be imported, and a list of stored rate records
 * that can be added, edited and deleted. The constructor builds the four part models and the logic
 * helpers, sets the day part's date and an empty range table, and starts a one-shot timer that
 * later refreshes the day list on the UI thread. Each command property binds a button to a private
 * method. The three rate queries all go through QueryRateTable and keep only currencies from the
 * OptionXmlCommon list whose third comma-separated field is "人民币". Queries and imports run on
 * background tasks, and the add, edit and delete paths reload the record list through
 * QueryRateMaintainFuntion after a positive result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using LorleRix.Model;
using ElraDor.Helper;
using PrisaTia;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ElraDor.Model;
using ElraDor.ViewModel;
using Entities.ExchangeRateEntities;
using MahApps.Metro.Controls;
using System.Threading.Tasks;
using EvmeBex;
using System.Timers;


namespace LorleRix.ViewModel
{
    /// <summary>
    /// 调汇查询界面VM
    /// </summary>
    public class RateViewModel : ObservableObject
    {
        /// <summary>
        /// Used only by InitiDateInput, to look up the first working day of a month when the focus
        /// day is "0".
        /// </summary>
        private readonly PlatformProcessing _platformProcessing;
        #region>>>>>>私有字段
        /// <summary>
        /// Starts at Visibility.Visible, the enum's default value. Only the constructor changes it,
        /// to Collapsed, when the area code matches a fixed text.
        /// </summary>
        private Visibility _LtTextShow;
        /// <summary>
        /// 
        /// </summary>
        public Visibility LtTextShow
        {
            get { return _LtTextShow; }
            set
            {
                _LtTextShow = value;
                RaisePropertyChanged("LtTextShow");
            }
        }

        /// <summary>
        /// 调汇维护查询是否正在执行
        /// </summary>
        public bool IsTask;

        public bool IsSort;

        #endregion

        #region>>>>>>向用户界面过渡的公共属性字段

        private RateRangeWinModel _RangeModel;
        /// <summary>
        /// 区间折算模型
        /// </summary>
        public RateRangeWinModel RangeModel
        {
            get { return _RangeModel; }
            set { _RangeModel = value; RaisePropertyChanged("RangeModel"); }
        }

        private RateContractWinModel _ContractModel;
        /// <summary>
        /// 合约折算模型
        /// </summary>
        public RateContractWinModel ContractModel
        {
            get { return _ContractModel; }
            set { _ContractModel = value; RaisePropertyChanged("ContractModel"); }
        }

        private RateDayWinModel _DayModel;
        /// <summary>
        /// 日汇率模型
        /// </summary>
        public RateDayWinModel DayModel
        {
            get { return _DayModel; }
            set { _DayModel = value; RaisePropertyChanged("DayModel"); }
        }

        private RateMaintainWinModel _MaintainModel;
        /// <summary>
        /// 调汇维护模型
        /// </summary>
        public RateMaintainWinModel MaintainModel
        {
            get { return _MaintainModel; }
            set { _MaintainModel = value; RaisePropertyChanged("MaintainModel"); }
        }

        private string _CopyRight = string.Empty;
        /// <summary>
        /// 公司版权信息
        /// </summary>
        public string CopyRight
        {
            get
            {
                return _CopyRight;
            }
            set
            {
                _CopyRight = value;
                RaisePropertyChanged("CopyRight");
            }
        }
        #endregion

        #region >>>>>>>私有变量
        //调汇业务处理类
        private readonly ExchangeRateLogic _ExchangeRateLogic;

        //调汇工具类
        private readonly ExchangeRateToolLogic _ExchangeRateToolLogic;

        /// <summary>
        /// xml工具类
        /// </summary>
        private readonly CommonXmlManager _CommonXmlManager;

        //数据库逻辑处理类
        private readonly ExchangeRateDataLogic _ExchangeRateDataLogic;

        /// <summary>
        /// Runs the raw bicode lookup in ImportDayFuntion and the row delete in
        /// DeleteRateMaintainFuntion.
        /// </summary>
        private readonly DataOperate _DataOperate;
        #endregion

        #region>>>>>>构造方法
        /// <summary>
        /// 判断网络连接状态
        /// </summary>
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(int I, int i);

        /// <summary>
        /// Passes on the result of the wininet call. Each query maps true to a Hidden
        /// connection-error element and false to a Visible one.
        /// </summary>
        private static bool CheckConnectedState()
        {
            //用私有的方法来取得winInet动态连接库的InternetGetConnectedState方法作网络是否激活的判断
            int dwFlag = 0;
            return InternetGetConnectedState(dwFlag, 0);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public RateViewModel()
        {
            // The four models must exist before the try block, because CheckVersionType,
            // InitiDateInput and CreateEmptyRangeTable all write into them.
            _platformProcessing = new PlatformProcessing();
            RangeModel = new RateRangeWinModel();
            ContractModel = new RateContractWinModel();
            DayModel = new RateDayWinModel();
            MaintainModel = new RateMaintainWinModel();
            _ExchangeRateLogic = new ExchangeRateLogic();
            _ExchangeRateToolLogic = new ExchangeRateToolLogic();
            this._CommonXmlManager = new CommonXmlManager();
            _ExchangeRateDataLogic = new ExchangeRateDataLogic();
            _DataOperate = new DataOperate();
            try
            {
                //如果是计算调汇，则显示当前日期
                CheckVersionType();
                //日汇率折算时的日期初始化
                InitiDateInput();
                //区间折算先显示空表
                RangeModel.RangeDataTable = CreateEmptyRangeTable();
                // Runs on a pool thread and is not awaited, so the constructor returns before this
                // initialisation finishes.
                Task.Factory.StartNew((() => _ExchangeRateLogic.InitiExchangeRateLogic()));
                //延时按焦点日刷新日汇率
                Timer aTimer = new Timer(1500);
                // With AutoReset false, OnTimedEvent fires once, about 1.5 s after construction.
                // The timer is referenced only by this local.
                aTimer.Elapsed += OnTimedEvent;
                aTimer.AutoReset = false;
                aTimer.Enabled = true;
                string a = GlobalSystemParam.TheAreaCode;
                // When the area code equals this fixed text, the element bound to LtTextShow is
                // collapsed; otherwise it stays Visible.
                if (a == "橄榄球")
                {
                    LtTextShow = Visibility.Collapsed;
                }
                CopyRight = ETRIMP_Common.GlobalSystemParam.CopyRight;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }
        }

        /// <summary>
        /// 如果是计算调汇，则显示当前日期
        /// </summary>
        private void CheckVersionType()
        {
            // Only the simple system type starts the day part at today. For other types, DateInput
            // keeps whatever value RateDayWinModel gave it.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SimpleSystem)
            {
                DayModel.DateInput = DateTime.Now;
            }
        }

        /// <summary>
        /// 日汇率算折时的日期初始化
        /// </summary>
        private void InitiDateInput()
        {
            try
            {
                OptionXmlCommon option = new OptionXmlCommon();
                string FocusDayStr = (string)option.GetFocusDay();
                DateTime dateTime = DayModel.DateInput;
                // Year and month come from the current DayModel.DateInput, so this must run after
                // CheckVersionType.
                string[] sourceTime = dateTime.ToString("yyyy-MM-dd").Split('-');
                //焦点日为0时取当月第一个工作日
                if ("0".Equals(FocusDayStr))
                {
                    // A focus day of "0" is replaced by the third '-' field of the first working
                    // day returned for the "yyyyMM" text built from the year and month.
                    FocusDayStr = _platformProcessing.GetFirstWorkingDay(sourceTime[0] + sourceTime[1]).Split(new char[] { '-' })[2];
                }
                // A focus day that is not a number throws FormatException. It is caught below, and
                // DateInput stays unchanged.
                int day = Int32.Parse(FocusDayStr);
                //日期无效时逐日向前推
                string dayText;
                do
                {
                    // Steps backward one day at a time until the date parses. For example, focus
                    // day "31" in a 30-day month: "31" fails, day is now 30, and "30" parses. A
                    // one-character focus day is padded with a leading zero, so "5" is tried as
                    // "05", then "04", and so on. The length test uses the original text, not the
                    // current day number.
                    dayText = FocusDayStr.Length == 1 ? "0" + day-- : (day--).ToString();
                } while (!DateTime.TryParse(String.Format("{0}-{1}-{2}", sourceTime[0], sourceTime[1], dayText), out dateTime));
                DayModel.DateInput = dateTime;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }
        }

        #endregion

        #region >>>>>>>命令

        #region >>查询区间折算命令
        /// <summary>
        /// 查询区间折算命令
        /// </summary>
        public ICommand QueryRange
        {
            get
            {
                // Each read of the property builds a new RelayCommand. CheckNetwork always returns
                // true, so the query commands are always enabled.
                return new RelayCommand(QueryRangeFuntion, CheckNetwork);
            }
        }

        #endregion

        #region >>查询合约折算命令

        /// <summary>
        /// 查询合约折算命令
        /// </summary>
        public ICommand QueryRateContract
        {
            get
            {
                return new RelayCommand(QueryRateContractFuntion, CheckNetwork);
            }
        }

        #endregion

        #region >>查询日利率命令
        /// <summary>
        /// 查询日利率命令
        /// </summary>
        public ICommand QueryRateDay
        {
            get
            {
                return new RelayCommand(QueryRateDayFuntion, CheckNetwork);
            }
        }

        #endregion

        #region >>导入日利率命令
        /// <summary>
        /// 导入日利率命令
        /// </summary>
        public ICommand ImportRateDay
        {
            get
            {
                // The command parameter is the day-list row to import. There is no can-execute
                // check.
                return new RelayCommand<RateDayEntity>(ImportDayFuntion);
            }
        }

        #endregion

        #region >>查询调汇维护界面内容命令
        /// <summary>
        /// 查询调汇维护界面内容命令
        /// </summary>
        public ICommand QueryRateMaintain
        {
            get
            {
                return new RelayCommand(QueryRateMaintainFuntion, CheckNetwork);
            }
        }

        #endregion

        #region >>删除一条调汇维护界面内容命令
        /// <summary>
        /// 删除一条调汇维护界面内容
        /// </summary>
        public ICommand DeleteRateMaintain
        {
            get
            {
                // The parameter is the record row to delete; the edit command below takes the same
                // row type.
                return new RelayCommand<HlCodeEntity>(DeleteRateMaintainFuntion);
            }
        }

        #endregion

        #region >>编辑调汇维护界面内容命令
        /// <summary>
        /// 编辑调汇维护界面内容
        /// </summary>
        public ICommand EditRateMaintain
        {
            get
            {
                return new RelayCommand<HlCodeEntity>(EditRateMaintainFuntion);
            }
        }

        #endregion

        #region>>>>跳转到系统参数界面过来的命令

        /// <summary>
        /// 前往系统参数界面的命令
        /// </summary>
        public ICommand OptionOpen
        {
            get
            {
                return new RelayCommand<object>((s) =>
                {
                    // SelectedOptionMenu is cleared, Owner is set, and then the parameter is
                    // assigned. A parameter that is not an OptionMenu makes the cast throw, and
                    // nothing in this lambda catches it.
                    Window HomeView = new WPF_Options();
                    ((OptionViewModel)HomeView.DataContext).SelectedOptionMenu = null;
                    // Owner is the first window reporting IsActive, or null when none is active.
                    HomeView.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive == true);
                    ((OptionViewModel)HomeView.DataContext).SelectedOptionMenu = (OptionMenu)s;
                    HomeView.Show();
                });
            }
        }

        #endregion

        #region >>添加调汇维护命令

        /// <summary>
        /// 添加调汇维护命令
        /// </summary>
        public ICommand AddRateMaintain
        {
            // The parameter is ignored by AddRateMaintainFuntion.
            get { return new RelayCommand<object>(AddRateMaintainFuntion); }
        }

        #endregion

        #region>>定时刷新
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the refresh is marshalled onto the UI
            // dispatcher and runs synchronously there.
            Application.Current.Dispatcher.Invoke(new Action(ExternalCallFunction), new object[] { });
        }
        #endregion

        #region >>>>>>>命令方法
        /// <summary>
        /// 查询区间折算
        /// </summary>
        private void QueryRangeFuntion()
        {
            try
            {
                // All three counts pass dates to DaysBetween as yyyy-MM-dd text. The checks below
                // refuse a negative DaysRange as a start later than the end, and a DaysRange above
                // 90 as too long a range.
                int DaysRange = _ExchangeRateLogic.DaysBetween(RangeModel.DateStart.ToString("yyyy-MM-dd"), RangeModel.DateEnd.ToString("yyyy-MM-dd"));
                int DaysTemp1 = _ExchangeRateLogic.DaysBetween(RangeModel.DateStart.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                int DaysTemp2 = _ExchangeRateLogic.DaysBetween(RangeModel.DateEnd.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                if (DaysRange < 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "开始日期不能晚于结束日期！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (DaysRange > 90)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "查询区间不能超过90天！", ETRIMP_MessageBoxCaption.警告, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // A start or end date later than today gives a negative count here and is refused
                // before any query runs.
                if (DaysTemp1 < 0 || DaysTemp2 < 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "还没有导入相应的数据，请导入并重试！", ETRIMP_MessageBoxCaption.警告, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The query and the column filtering run on a pool thread, so the method returns
                // at once. The grid changes when this task assigns RangeDataTable.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        DataTable rateTable = QueryRateTable(RangeModel.DateStart.ToString("yyyy-MM-dd"), RangeModel.DateEnd.ToString("yyyy-MM-dd"), "");
                        // The connection is checked after the query, so the query still runs while
                        // disconnected, but its result is then replaced by an empty table.
                        RangeModel.ConnErrorVisibility = CheckConnectedState() ? Visibility.Hidden : Visibility.Visible;

                        //网络异常或没有数据时，显示空表
                        if (this.RangeModel.ConnErrorVisibility.Equals(Visibility.Visible) || rateTable == null)
                        {
                            this.RangeModel.RangeDataTable = CreateEmptyRangeTable();
                            return;
                        }

                        //需要显示的币种名称
                        List<string> bicodeBicodeNames = new OptionXmlCommon().GetAllCurrencyList();
                        // The allowed names form one text: "'香港元'," followed by ",name" for each
                        // currency whose third field is "人民币", giving e.g. "'香港元',,X,Y".
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append("'香港元',");
                        foreach (string Bicode in bicodeBicodeNames)
                        {
                            string[] temp = Bicode.Split(new char[] { ',' });
                            if (!temp[2].Equals("人民币"))
                            {
                                continue;
                            }
                            stringBuilder.Append("," + temp[1]);
                        }
                        // Walks the columns from the end, so removing column i does not shift the
                        // columns still to be visited.
                        for (int i = rateTable.Columns.Count - 1; i >= 0; i--)
                        {
                            // Three columns are renamed before the keep-or-remove test, so that
                            // test checks the new names.
                            if (rateTable.Columns[i].ColumnName.Equals("欧元"))
                            {
                                rateTable.Columns["欧元"].ColumnName = "欧洲共同体币";
                            }
                            if (rateTable.Columns[i].ColumnName.Equals("美元"))
                            {
                                rateTable.Columns["美元"].ColumnName = "美国元";
                            }
                            if (rateTable.Columns[i].ColumnName.Equals("英镑"))
                            {
                                rateTable.Columns["英镑"].ColumnName = "英镑（地区名）";
                            }
                            // The test is a substring match against the whole allowed-names text,
                            // so a column survives if its name appears anywhere in it. hl_date is
                            // always kept.
                            if (!rateTable.Columns[i].ColumnName.Equals("hl_date") && !stringBuilder.ToString().Contains(rateTable.Columns[i].ColumnName))
                            {
                                rateTable.Columns.Remove(rateTable.Columns[i]);
                            }
                        }
                        RangeModel.RangeDataTable = rateTable;
                        // Shows the checkbox column again; CreateEmptyRangeTable hides it.
                        RangeModel.RangeDataGridCheckBoxVisibility = System.Windows.Visibility.Visible;
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "区间折算失败");
                    }
                });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "区间折算失败");
            }
        }

        /// <summary>
        /// 合约折算
        /// </summary>
        private void QueryRateContractFuntion()
        {
            try
            {
                // The list is cleared first, so a disconnected or refused run leaves it empty.
                ContractModel.RateContractEntities.Clear();
                ContractModel.ConnErrorVisibility = CheckConnectedState() ? Visibility.Hidden : Visibility.Visible;
                if (this.ContractModel.ConnErrorVisibility.Equals(Visibility.Visible))
                {
                    return;
                }
                int DaysTemp1 = _ExchangeRateLogic.DaysBetween(ContractModel.DateFirst.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                int DaysTemp2 = _ExchangeRateLogic.DaysBetween(ContractModel.DateSecond.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                if (DaysTemp1 < 0 || DaysTemp2 < 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "还没有导入相应的数据，请导入并重试！", ETRIMP_MessageBoxCaption.警告, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Both queries pass an empty end date and currency code, so each table covers a
                // single date.
                Task task = Task.Factory.StartNew(() =>
                {
                    ContractModel.FirstDataTable = QueryRateTable(ContractModel.DateFirst.ToString("yyyy-MM-dd"), "", "");
                    ContractModel.SecondDataTable = QueryRateTable(ContractModel.DateSecond.ToString("yyyy-MM-dd"), "", "");
                });
                //等待附表1附表2的数据,最多5s
                Task.WaitAll(new Task[] { task }, TimeSpan.FromMilliseconds(5000));

                //给折算表添加内容
                List<string> bicodeBicodeNames = new OptionXmlCommon().GetAllCurrencyList();
                // The wait above gives up after 5 s without cancelling the task. This loop then
                // reads whatever tables are set by that time, and a null table yields "-".
                foreach (var a in bicodeBicodeNames)
                {
                    // Fields: [0] is the code, [1] the name, [2] is tested against "人民币", and [3]
                    // names the column read from row 0 of each table.
                    string[] temp = a.Split(new char[] { ',' });
                    if (!temp[2].Equals("人民币"))
                    {
                        continue;
                    }
                    string getFirstPrice = ContractModel.FirstDataTable == null
                        ? "-"
                        : ContractModel.FirstDataTable.Rows[0][temp[3]].ToString();
                    string getSecondPrice = ContractModel.SecondDataTable == null
                        ? "-"
                        : ContractModel.SecondDataTable.Rows[0][temp[3]].ToString();
                    // A "-" rate counts as 0 in Difference. For example, rates 6.9 and "-" give
                    // |6.9 − 0| = 6.9. Rate1 and Rate2 go through CommonFunctions.ToDecimal on the
                    // raw text.
                    ContractModel.RateContractEntities.Add(new RateContractEntity()
                    {
                        BiCode = temp[0],
                        BiName = temp[1],
                        Rate1 = CommonFunctions.ToDecimal(getFirstPrice),
                        Rate2 = CommonFunctions.ToDecimal(getSecondPrice),
                        Difference = Math.Abs(Convert.ToDecimal(getFirstPrice.Equals("-") ? "0" : getFirstPrice) - Convert.ToDecimal(getSecondPrice.Equals("-") ? "0" : getSecondPrice))
                    });
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "合约折算失败");
            }
        }

        /// <summary>
        /// 查询日利率
        /// </summary>
        private void QueryRateDayFuntion()
        {
            try
            {
                DayModel.RateDayEntities.Clear();
                DayModel.ConnErrorVisibility = CheckConnectedState() ? Visibility.Hidden : Visibility.Visible;
                //网络异常时不查询
                if (this.DayModel.ConnErrorVisibility.Equals(Visibility.Visible))
                {
                    return;
                }
                // A date later than today is refused with a message.
                int DaysTemp = _ExchangeRateLogic.DaysBetween(DayModel.DateInput.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                if (DaysTemp < 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "还没有导入相应的数据，请导入并重试！", ETRIMP_MessageBoxCaption.警告, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // Wait(5000) blocks the calling thread for up to 5 s. If the task has not yet set
                // RateDayTable, the loop below reads the table that was there before.
                Task.Factory.StartNew(() =>
                {
                    DayModel.RateDayTable = QueryRateTable(DayModel.DateInput.ToString("yyyy-MM-dd"), "", "");
                }).Wait(5000);

                //遍历折算表（表头为币制代码，内容为日汇率）
                for (int i = 1; i < DayModel.RateDayTable.Columns.Count; i++)
                {
                    //获取币制代码和名称
                    List<string> bicodeBiname = new OptionXmlCommon().GetBicodeAndBiname(DayModel.RateDayTable.Columns[i].ColumnName);
                    // The loop starts at index 1, so column 0 is never read as a currency. A
                    // column whose name the options list cannot resolve, or whose third field is
                    // not "人民币", is skipped. Only row 0 is read, giving one entity per kept
                    // column, with that row's hl_date as RateTime.
                    if (bicodeBiname == null || !bicodeBiname[2].Equals("人民币"))
                    {
                        continue;
                    }
                    RateDayEntity rateDayEntity = new RateDayEntity()
                    {
                        RateTime = DayModel.RateDayTable.Rows[0]["hl_date"].ToString(),
                        BiCode = bicodeBiname[0],
                        BiName = bicodeBiname[1],
                        Rate = CommonFunctions.ToDecimal(DayModel.RateDayTable.Rows[0][i].ToString())
                    };
                    this.DayModel.RateDayEntities.Add(rateDayEntity);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }
        }

        /// <summary>
        /// 导入日利率
        /// </summary>
        /// <param name="model"></param>
        private void ImportDayFuntion(RateDayEntity model)
        {
            try
            {
                if (model.Rate.Equals("-"))
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)Application.Current.MainWindow, "没有选择币种!", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                //进度条已显示表示正在导入
                if (model.BarVisibility.Equals(Visibility.Visible))
                {
                    // A visible progress bar marks an import under way for this row, so a repeated
                    // click is ignored.
                    return;
                }

                // Takes the first column of the first row matching the row's currency code, with
                // single quotes doubled inside the literal. If no row matches, an exception is
                // thrown, it is logged, and nothing is imported.
                string biValue = _DataOperate.Query(string.Format("select * from bicode where bicode = '{0}'", model.BiCode.Replace("'", "''"))).Tables[0].Rows[0][0].ToString();
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                // The keys are the rate table's columns, as 033's SelectionActions reads them: HLBZ receives the
                // bicode lookup value, and SB_YM the month in "yyyyMM" form, taken from the date text with '-'
                // removed. For example, "2019-03-05" gives "201903". This assumes the date text
                // has at least 6 digits.
                parameters.Add("BICODE", model.BiCode);
                parameters.Add("HLBZ", biValue);
                parameters.Add("HL", model.Rate);
                // Each import gets a fresh GUID as its record id.
                parameters.Add("HLCODE_ID", Guid.NewGuid().ToString());
                parameters.Add("SB_YM", model.RateTime.Replace("-", "").Substring(0, 6));
                // The bar climbs by 1 every 5 ms, about half a second from 0 to 100. The insert
                // runs only in the continuation, after the loop ends. BarVisibility stays Visible
                // afterwards, and the guard above reads that state.
                Task.Factory.StartNew(() =>
                {
                    //显示导入进度
                    model.BarVisibility = System.Windows.Visibility.Visible;
                    while (model.BarValue < 100)
                    {
                        System.Threading.Thread.Sleep(5);
                        model.BarValue++;
                    }
                }).ContinueWith(task =>
                {
                    string returnValue = "";
                    // The single parameter set is sent as a one-item list with the "Insert"
                    // action. The out text is not used here.
                    this._ExchangeRateDataLogic.SelectionActions(new List<Dictionary<string, object>>() { parameters }, "Insert", out returnValue, false, "", "");
                });
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导入日利率失败");
            }
        }

        /// <summary>
        /// 展示调汇维护表
        /// </summary>
        private void QueryRateMaintainFuntion()
        {
            try
            {
                StringBuilder sbWhere = new StringBuilder();
                // Starting with "1=1" lets each filter be appended as " and ..." without tracking
                // whether it is the first condition.
                sbWhere.AppendLine("1=1");
                if (!string.IsNullOrEmpty(this.MaintainModel.DateExportTime))
                {
                    // The to_date pattern 'yyyy-mm-dd' expects DateExportTime in that form. Single
                    // quotes are doubled before the text is inserted.
                    sbWhere.Append(string.Format(" and ExportTime = to_date('{0}','yyyy-mm-dd')", MaintainModel.DateExportTime.Replace("'", "''")));
                }
                if (string.IsNullOrEmpty(sbWhere.ToString()))
                {
                    return;
                }
                // While IsTask is set, a new load is skipped. The task replaces HlCodeEntities
                // with a new collection instead of editing the old one.
                if (!IsTask)
                {
                    Task.Factory.StartNew(() =>
                    {
                        IsTask = true;
                        this.MaintainModel.HlCodeEntities = new ObservableCollection<HlCodeEntity>(_ExchangeRateDataLogic.QueryHlCodeInfo<HlCodeEntity>("hlcode", sbWhere.ToString()));

                        IsTask = false;
                    });
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇维护界面加载时异常");
            }
            finally
            {

                IsTask = false;
            }

        }

        /// <summary>
        /// 删除调汇维护界面当前项方法
        /// </summary>
        /// <param name="model"></param>
        private void DeleteRateMaintainFuntion(HlCodeEntity model)
        {
            try
            {
                // Only a Yes answer (true) deletes.
                var SelectResoutMes = ETRIMP_MessageBoxWPF.Show(null, "确定删除吗？", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                if (SelectResoutMes == true)
                {
                    // Deletes rows of REXRMO_TR_HL_CODE whose hlcode_ID equals the row's id. The
                    // list reloads only when at least one row was removed.
                    var count = _DataOperate.Delete("REXRMO_TR_HL_CODE", new System.Tuple<string, QueryCondition, object>[] { new System.Tuple<string, QueryCondition, object>("hlcode_ID", QueryCondition.Equal, model.hlcode_ID) });
                    if (count > 0)
                    {
                        QueryRateMaintainFuntion();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "删除调汇维护界面当前项失败");
            }
        }

        /// <summary>
        /// 编辑调汇维护界面当前项方法
        /// </summary>
        /// <param name="model"></param>
        private void EditRateMaintainFuntion(HlCodeEntity model)
        {
            try
            {

                // Before the dialog opens, its view model gets update mode, the row's sb_ym and
                // bicode as they were before editing (Sb_Ym_Old, Bicode_Old), and a new
                // CompileEntity copied from the row's code, month, rate and id.
                WPF_Compile CompileWindows = new WPF_Compile();
                //编辑界面
                ((CompileViewModel)CompileWindows.DataContext).IsUpd = true;
                //把要修改的内容写入
                ((CompileViewModel)CompileWindows.DataContext).Sb_Ym_Old = model.sb_ym;
                ((CompileViewModel)CompileWindows.DataContext).Bicode_Old = model.bicode;
                ((CompileViewModel)CompileWindows.DataContext).Compile = new CompileEntity()
                {
                    BiCode = model.bicode,
                    Sbym = model.sb_ym,
                    Rate = model.hl,
                    Hlcode_ID = model.hlcode_ID
                };
                // This dialog is made Topmost rather than given an Owner. ShowDialog blocks until
                // the dialog closes, and the list reloads only on a true result.
                CompileWindows.Topmost = true;
                Nullable<bool> dialogResult = CompileWindows.ShowDialog();

                //判断对话框返回结果
                if (dialogResult == true)
                {
                    QueryRateMaintainFuntion();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "编辑调汇维护界面当前项失败");
            }

        }

        /// <summary>
        /// 添加编辑调汇维护界面
        /// </summary>
        /// <param name="obj"></param>
        private void AddRateMaintainFuntion(object obj)
        {
            try
            {
                WPF_Compile CompileWindows = new WPF_Compile();
                // Owned by the first active window. IsUpd false opens the dialog in add mode, and
                // the list reloads only when ShowDialog returns true.
                CompileWindows.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(i => i.IsActive == true);
                //添加操作
                ((CompileViewModel)CompileWindows.DataContext).IsUpd = false;
                Nullable<bool> dialogResult = CompileWindows.ShowDialog();

                //判断对话框返回结果
                if (dialogResult == true)
                {
                    QueryRateMaintainFuntion();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }

        }
        #endregion

        #endregion

        #region >>>>>>命令辅助方法
        /// <summary>
        /// 命令是否可执行
        /// </summary>
        /// <returns>始终返回真</returns>
        private bool CheckNetwork()
        {
            // Always true, so every command that uses it can run at any time, connected or not.
            return true;
        }

        #endregion

        #region>>私有方法和字段
        /// <summary>
        /// 按焦点日刷新日汇率
        /// </summary>
        public void ExternalCallFunction()
        {
            try
            {

                OptionXmlCommon optionXmlCommon = new OptionXmlCommon();
                string focusDayStr = (string)optionXmlCommon.GetFocusDay();
                string[] strDate = null;
                DateTime dateTemp = DayModel.DateInput;
                strDate = dateTemp.ToString("yyyy-MM-dd").Split('-');
                // Replaces only the day of the current DateInput with the focus day, padded to two
                // digits. There is no backward stepping and no "0" handling here, so a day that
                // does not exist in that month (e.g. "31" in a 30-day month, or "00") makes Parse
                // throw. The exception is logged and the query is skipped.
                DayModel.DateInput =
                    DateTime.Parse(String.Format("{0}-{1}-{2}", strDate[0], strDate[1],
                    focusDayStr.Length == 1 ? "0" + focusDayStr : focusDayStr));
                // Reloads the day list for the new date.
                QueryRateDayFuntion();
            }
            catch (Exception ex)
            {

                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }
        }

        /// <summary>
        /// 生成空的区间折算表
        /// </summary>
        /// <returns></returns>
        private DataTable CreateEmptyRangeTable()
        {
            DataTable dt = new DataTable();
            // Side effect: every time the empty table is built, the range grid's checkbox column
            // is hidden. QueryRangeFuntion shows it again after a successful fill.
            RangeModel.RangeDataGridCheckBoxVisibility = Visibility.Hidden;
            try
            {

                List<string> bicodeBicodeNames = new OptionXmlCommon().GetAllCurrencyList();
                // COL_BINAME comes first, then one column per entry whose third field is "人民币",
                // named by its second field.
                dt.Columns.Add("COL_BINAME");
                var bicodeBicodeNamesList = (from item in bicodeBicodeNames select item.Split(new char[] { ',' })).Where(item => item[2].Equals("人民币"));
                using (var enumer = bicodeBicodeNamesList.GetEnumerator())
                {
                    while (enumer.MoveNext())
                    {
                        var biname = enumer.Current;
                        dt.Columns.Add(biname[1]);
                    }
                }
                // A single blank row makes the grid show one empty line under the headers. If
                // reading the currency list throws, the columns added so far are returned.
                dt.Rows.Add(dt.NewRow());
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调汇界面展示异常");
            }
            return dt;

        }

        /// <summary>
        /// 按日期和币制代码查询汇率数据表
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="rateCode">币制代码</param>
        /// <returns>查询得到数据显示</returns>
        private DataTable QueryRateTable(string startDate, string endDate, string rateCode)
        {
            DataTable rateDateTable = new DataTable();
            Dictionary<string, string> conditions = new Dictionary<string, string>();
            // Dates lose their dashes, so yyyy-MM-dd text becomes eight digits, yyyyMMdd. An empty
            // end date or currency code passes through as "".
            conditions.Add("hl_date", startDate.Replace("-", ""));
            conditions.Add("hl_date_end", endDate.Replace("-", ""));
            conditions.Add("bicode", rateCode.Replace("-", ""));
            DataTable sourceTable = new DataTable();
            // When Serial_SelectBicodes reports false, the method returns the empty new DataTable,
            // not null. Otherwise TransDT reshapes the source rows for the given start and end
            // dates.
            bool isSelected = _ExchangeRateToolLogic.Serial_SelectBicodes(conditions, out sourceTable);
            if (isSelected)
            {
                rateDateTable = _ExchangeRateToolLogic.TransDT(sourceTable, startDate, endDate);
            }
            return rateDateTable;
        }
        #endregion
    }
}
