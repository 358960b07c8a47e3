/*
 * Fills a WPF home-page dashboard of LiveCharts pie, stacked-row and line series, legends and
 * gauges from several database queries made through _bizLogic. InitStaticData sets colours, month
 * labels and formatters, creates the empty bound collections, and starts one background Task per
 * query. Each task hands its rows to the UI thread with Dispatcher.Invoke, where they fill a bound
 * collection or set properties that raise change notifications. FxInfoCalEntity is shared state:
 * SetFxTotal writes the per-level counts into it, and GetHalfYearGhsTotals reads two counts from
 * it for the gauge ratio. Separately, NameCommand opens a browser window for one ghs row, loads
 * its risk URL on a background task, and falls back to a corner message that closes the window.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.HomePage
{
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.Model.LiveChartsModel;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using DradaZo;
    using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
    using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common;
    using Entities;
    using Entities.WM.RiskControlEntities;
    using LiveCharts;
    using LiveCharts.Defaults;
    using LiveCharts.Wpf;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// 政企概况的ViewModel
    /// </summary>
    public class SupplierChartsViewModel : ObservableObject
    {
        /// <summary>
        /// 企业的数据访问
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;

        List<string> MonthsData = new List<string> { "上月", "当月", "下月", "未偿" };
        /// <summary>
        /// Seeds StackedColumnLabels in InitStaticData.
        /// </summary>
        List<string> StackedColumnMonthsData = new List<string> { "上月", "当月", "下月", "未偿", "进口" };
        /// <summary>
        /// Holds five labels. The pie slices, the stacked-row and line series, and the
        /// LegendModels3 rows each iterate this list, so adding a label adds a series and raises
        /// the row count GetHalfYearFxTotals expects.
        /// </summary>
        List<string> FourMonthsData = new List<string> { "上月", "当月", "下月", "未偿", "进口" };
        List<string> SixMonthsData = new List<string> { "上月", "当月", "下月", "未偿", "进口", "B复" };

        /// <summary>
        /// Applied as the label font size of every pie, stacked-row and line series built in this
        /// class.
        /// </summary>
        private double _fontSize = 14;

        private ColorsCollection _colors1;
        private ColorsCollection _colors2;
        private Func<ChartPoint, string> _labelPoint;
        private ProvinceInfoCollection provinceInfoCollection;
        private SeriesCollection _pieCollect1;
        private ObservableCollection<LegendModel> _legendModels1;
        private SeriesCollection _pieCollect2;
        private SeriesCollection lineCollect;
        private double _value;
        private double _gaugeValue;
        private Func<double, string> _gaugeFormatter;
        private double riskModifySumCount;
        private ObservableCollection<LegendModel> _legendModels3;
        private ObservableCollection<ghs> _ghsDataCollection;
        private ObservableCollection<string> _labelCollection;
        private SeriesCollection _stackedColumnCollection;
        private ObservableCollection<string> _stackedColumnLabels;
        private ObservableCollection<string> _lineLabels;
        /// <summary>
        /// SetFxTotal and GetHalfYearGhsTotals write query counts into the shown entity on the UI
        /// thread; in this class the Bg entity is only given its zero defaults in the constructor.
        /// </summary>
        private FxInfoShowEntity fxInfoCalEntity;
        private FxInfoShowEntity bgFxInfoCalEntity;

        public ColorsCollection Colors1
        {
            get { return _colors1; }
            set
            {
                _colors1 = value;
                RaisePropertyChanged("Colors1");
            }
        }

        public ColorsCollection Colors2
        {
            get { return _colors2; }
            set
            {
                _colors2 = value;
                RaisePropertyChanged("Colors2");
            }
        }

        public Func<ChartPoint, string> PointLabel
        {
            get { return _labelPoint; }
            set
            {
                _labelPoint = value;
                RaisePropertyChanged("PointLabel");
            }
        }

        public ProvinceInfoCollection ProvinceInfoCollection
        {
            get
            {
                return provinceInfoCollection;
            }
            set
            {
                provinceInfoCollection = value;
                RaisePropertyChanged("ProvinceInfoCollection");
            }
        }

        public SeriesCollection PieCollection1
        {
            get
            {
                return _pieCollect1;
            }
            set
            {
                _pieCollect1 = value;
                RaisePropertyChanged("PieCollection1");
            }
        }

        public ObservableCollection<LegendModel> LegendModels1
        {
            get
            {
                return _legendModels1;
            }
            set
            {
                _legendModels1 = value;
                RaisePropertyChanged("LegendModels1");
            }
        }

        public SeriesCollection PieCollection2
        {
            get
            {
                return _pieCollect2;
            }
            set
            {
                _pieCollect2 = value;
                RaisePropertyChanged("PieCollection2");
            }
        }

        public SeriesCollection LineCollection
        {
            get
            {
                return lineCollect;
            }
            set
            {
                lineCollect = value;
                RaisePropertyChanged("LineCollection");
            }
        }

        /// <summary>
        /// A percentage set by GetHalfYearGhsTotals; it keeps its previous value when the total
        /// count is missing or not positive.
        /// </summary>
        public double AngularGaugeValue
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged("AngularGaugeValue");
            }
        }

        /// <summary>
        /// A percentage set by GetHalfYearFxTotals from its first two rows, or 0 when the total is
        /// not positive.
        /// </summary>
        public double GaugeValue
        {
            get { return _gaugeValue; }
            set { _gaugeValue = value; RaisePropertyChanged("GaugeValue"); }
        }

        public Func<double, string> GaugeFormatter
        {
            get { return _gaugeFormatter; }
            set { _gaugeFormatter = value; RaisePropertyChanged("GaugeFormatter"); }
        }

        /// <summary>
        /// 政企联动风险修改总个数
        /// </summary>
        public double RiskModifySumCount
        {
            // Reset to 0 and then summed over the five per-label rows in GetHalfYearFxTotals.
            get { return riskModifySumCount; }
            set { riskModifySumCount = value; RaisePropertyChanged("RiskModifySumCount"); }
        }

        public ObservableCollection<LegendModel> LegendModels3
        {
            get
            {
                return _legendModels3;
            }
            set
            {
                _legendModels3 = value;
                RaisePropertyChanged("LegendModels3");
            }
        }

        public ObservableCollection<ghs> GhsDataCollection
        {
            get { return _ghsDataCollection; }
            set
            {
                _ghsDataCollection = value;
                RaisePropertyChanged("GhsDataCollection");
            }
        }

        public ObservableCollection<string> LabelCollection
        {
            get { return _labelCollection; }
            set
            {
                _labelCollection = value;
                RaisePropertyChanged("LabelCollection");
            }
        }

        public SeriesCollection StackedColumnCollection
        {
            get { return _stackedColumnCollection; }
            set
            {
                _stackedColumnCollection = value;
                RaisePropertyChanged("StackedColumnCollection");
            }
        }

        public ObservableCollection<string> StackedColumnLabels
        {
            get { return _stackedColumnLabels; }
            set
            {
                _stackedColumnLabels = value;
                RaisePropertyChanged("StackedColumnLabels");
            }
        }

        public ObservableCollection<string> LineLabels
        {
            get { return _lineLabels; }
            set
            {
                _lineLabels = value;
                RaisePropertyChanged("LineLabels");
            }
        }

        public FxInfoShowEntity FxInfoCalEntity
        {
            get { return fxInfoCalEntity; }
            set { fxInfoCalEntity = value; RaisePropertyChanged("FxInfoCalEntity"); }
        }

        public FxInfoShowEntity BgFxInfoCalEntity
        {
            get { return bgFxInfoCalEntity; }
            set { bgFxInfoCalEntity = value; RaisePropertyChanged("BgFxInfoCalEntity"); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SupplierChartsViewModel" /> class.
        /// </summary>
        public SupplierChartsViewModel()
        {
            // The count fields start as the text "0" so bound views show zeros until the
            // background queries finish; chart collections are not created until InitStaticData
            // runs.
            _bizLogic = new RiskControlBizLogic();
            LegendModels1 = new ObservableCollection<LegendModel>();
            LegendModels3 = new ObservableCollection<LegendModel>();
            FxInfoCalEntity = new FxInfoShowEntity()
            {
                fmQyCount = "0",
                ghsTotalCount = "0",
                highFxQyCount = "0",
                lowFxQyCount = "0",
                mediumFxQyCount = "0"

            };
            BgFxInfoCalEntity = new FxInfoShowEntity()
            {
                fmQyCount = "0",
                ghsTotalCount = "0",
                highFxQyCount = "0",
                lowFxQyCount = "0",
                mediumFxQyCount = "0"
            };
        }

        #region 交互事件

        public ICommand NameCommand
        {
            // Each read of the property builds a new RelayCommand; the command parameter is passed
            // unchanged to Name.
            get { return new RelayCommand<object>((param) => Name(param)); }
        }

        #endregion

        #region 初始化静态数据

        /// <summary>
        /// 初始化静态数据
        /// </summary>
        public void InitStaticData()
        {
            #region ColumnCollect

            // Six colours, picked by series position in RefreshLegendModel and
            // GetHalfYearFxTotals, so those legends can colour at most six entries before the
            // index runs out.
            Colors1 = new ColorsCollection()
            {
                (Color)ColorConverter.ConvertFromString("#4D884D"),
                (Color)ColorConverter.ConvertFromString("#7BAB7B"),
                (Color)ColorConverter.ConvertFromString("#93C793"),
                (Color)ColorConverter.ConvertFromString("#C0E7C0"),
                (Color)ColorConverter.ConvertFromString("#40BCC9"),
                (Color)ColorConverter.ConvertFromString("#6DC3CC")
            };

            Colors2 = new ColorsCollection()
            {
                (Color)ColorConverter.ConvertFromString("#E080B0"),
                (Color)ColorConverter.ConvertFromString("#E8B1CF"),
                (Color)ColorConverter.ConvertFromString("#E169B3"),
                (Color)ColorConverter.ConvertFromString("#F3A1CD")
            };

            LabelCollection = new ObservableCollection<string>();

            // Builds six labels for the months before the current one, oldest first, wrapping
            // below 1 by adding 12. With Month = 3, i runs from -3 to 2, giving 9月, 10月, 11月, 12月,
            // 1月, 2月.
            for (var i = DateTime.Now.Month - 6; i < DateTime.Now.Month ; i++)
            {
                if (i > 0)
                {
                    LabelCollection.Add(i.ToString() + "月");
                }
                else
                {
                    LabelCollection.Add((i + 12).ToString() + "月");
                }
            }
            #endregion cOLUMN

            #region PieCollection5
            // Shared by the pie slices and the stacked-row series to format each point from its
            // Participation share.
            PointLabel = chartPoint => string.Format("{0:P} %", chartPoint.Participation);
            #endregion

            // Formats the gauge value as the raw number followed by the fixed unit text.
            GaugeFormatter = value => string.Format("{0}亿元", value);

            #region 风险预警业务数据
            GhsDataCollection = new ObservableCollection<ghs>();

            // Each Task runs one query off the UI thread, and the results come back through
            // Dispatcher.Invoke, so the bound collections are only changed on the UI thread.
            Task task5 = new Task(GetThisMonthGhsIn2Day);
            task5.Start();

            ProvinceInfoCollection = new ProvinceInfoCollection();

            Task task3 = new Task(GetThisMonthBgFxTotals);
            task3.Start();

            PieCollection1 = new SeriesCollection();

            Task task4 = new Task(GetThisMonthFxTotalIn2Day);
            task4.Start();

            Task task = new Task(GetHalfYearGhsTotals);
            task.Start();

            PieCollection2 = new SeriesCollection();

            #region 风险修改的Data
            // A fresh collection here means GetHalfYearFxTotals appends its five rows to an empty
            // list for this load.
            LegendModels3 = new ObservableCollection<LegendModel>();
            #endregion

            Task task2 = new Task(GetHalfYearFxTotals);
            task2.Start();

            // Only the axis labels are set here; GetHalfYearGheData later adds one series per
            // FourMonthsData label to these empty collections.
            StackedColumnLabels = new ObservableCollection<string>(StackedColumnMonthsData);
            StackedColumnCollection = new SeriesCollection();

            LineLabels = new ObservableCollection<string>(FourMonthsData);
            LineCollection = new SeriesCollection();

            Task task20 = new Task(GetHalfYearGheData);
            task20.Start(); 

            #endregion
        }
        #endregion

        #region 方法

        /// <summary>
        /// 刷新legend模块
        /// </summary>
        private void RefreshLegendModel(IList seriesCollect, ObservableCollection<LegendModel> legendModels)
        {
            // Rebuilds the legend from scratch, so calling it again does not duplicate entries.
            legendModels.Clear();
            for (int i = 0; i < seriesCollect.Count; i++)
            {
                // Items that are not a LiveCharts Series are skipped, but i still advances, so the
                // colour index matches the item's position in the whole collection.
                var series = seriesCollect[i] as Series;
                if (series != null)
                {
                    LegendModel model = new LegendModel();
                    // Colors1 must already be set by InitStaticData and hold at least as many
                    // colours as seriesCollect has items.
                    model.Fill = new SolidColorBrush(Colors1[i]);
                    model.Stroke = series.Stroke;
                    model.Title = series.Title;
                    // The legend keeps the series' own Values object, so later changes to those
                    // values show in the legend too.
                    model.Values = series.Values;
                    legendModels.Add(model);
                }
            }
        }

        private void Name(object param)
        {
            // A null parameter does nothing; any other value must be a ghs, or the cast throws.
            if (param == null)
            {
                return;
            }
            //设置弹出窗的相关信息
            ghs ghs = (ghs)param;
            var winWebBrowser = new WinWebBrowser();

            winWebBrowser.Width = 1200;

            // Owner is the currently active window, or null when no window is active.
            winWebBrowser.Owner = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(win => win.IsActive);

            // The window is shown empty at once; LoadRiskInfo fills or closes it once the query
            // returns.
            winWebBrowser.Show();

            // The query runs on a thread-pool task so the UI stays responsive, which is why
            // LoadRiskInfo marshals every window change back to the dispatcher.
            Task.Factory.StartNew(() => LoadRiskInfo(ghs, winWebBrowser));
        }

        /// <summary>
        /// 查询供货商的风险信息页面并显示
        /// </summary>
        private void LoadRiskInfo(ghs ghs, WinWebBrowser winWebBrowser)
        {
            try
            {
                var ghsList = new List<ghs>();
                // The lookup key is shxy_no, falling back to nsrdj_no when shxy_no is null or
                // empty; it must match the key used in UrlDic.
                string code = string.IsNullOrEmpty(ghs.shxy_no) ? ghs.nsrdj_no : ghs.shxy_no;
                ghsList.Add(ghs);
                // The row is sent as a one-item list; the result dictionary is read either for the
                // matched special key below or for "UrlDic".
                Dictionary<string, object> result = _bizLogic.QueryWebRiskInfoShowUrl(ghsList, CommonEnum.GhsType.Gn);

                // When this key is present its value is shown as the message and the browser
                // window is closed; UrlDic is not read.
                if (result.ContainsKey("预警los风险企业（0-15天）"))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ShowRiskMessage(winWebBrowser, result["预警los风险企业（0-15天）"].ToString())), new object[0]);
                    return;
                }

                // Cast directly, so a result without "UrlDic", or one of another type, throws and
                // is only logged below.
                var urlDic = (Dictionary<string, string>)result["UrlDic"];
                // A missing code and an empty URL both end in the same "no risk information"
                // message and close the window.
                if (!urlDic.ContainsKey(code))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ShowRiskMessage(winWebBrowser, "暂无风险信息")), new object[0]);
                }
                else if (!string.IsNullOrEmpty(urlDic[code]))
                {
                    // Only a non-empty URL keeps the window open and loads it.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => winWebBrowser.HTMLSource = urlDic[code]), new object[0]);
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ShowRiskMessage(winWebBrowser, "暂无风险信息")), new object[0]);
                }
            }
            catch (Exception ex)
            {
                // On any exception the window is left as it is and nothing is shown to the user.
                CommonFunctions.WriteExceptionLog(ex, "SupplierChartsViewModel.LoadRiskInfo()");
            }
        }

        /// <summary>
        /// 右下角提示并关闭浏览窗口
        /// </summary>
        private static void ShowRiskMessage(WinWebBrowser winWebBrowser, string explainText)
        {
            // Creates WPF windows, so it must run on the UI thread; both callers reach it through
            // Dispatcher.Invoke.
            var winLowerRightMsg = new WinLowerRightMsg(true);
            var msgViewModel = new LowerRightMsgViewModel();
            msgViewModel.Text = "风险信息";
            msgViewModel.Title = "提示";
            msgViewModel.ExplainText = explainText;
            msgViewModel.ShowState = ShowState.Warning;
            msgViewModel.IsEnableClick = false;
            winLowerRightMsg.DataContext = msgViewModel;
            winLowerRightMsg.Show();
            // The browser window is closed only after the notice is shown.
            winWebBrowser.Close();
        }

        private void GetThisMonthGhsIn2Day()
        {
            try
            {
                var ghsDataCollection = new ObservableCollection<ghs>();

                // The query result is copied into a new local collection, so the bound
                // GhsDataCollection is not touched off the UI thread.
                ghsDataCollection = new ObservableCollection<ghs>(_bizLogic.QueryData<ghs>(CommonSqls.GetGnGhs));

                List<ghs> list = ghsDataCollection.ToList<ghs>();
                // The list holds the same ghs objects, so rounding here changes the rows copied
                // below: a je of 123456 becomes 12.35.
                list.ForEach(x => x.je = Math.Round(x.je / 10000, 2));

                // Copies the rows into the existing bound collection instead of replacing it, so
                // the binding keeps the same instance.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => DataGridQuickUpdate.CopyCollection(GhsDataCollection, ghsDataCollection)), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }
        }

        private void GetThisMonthBgFxTotals()
        {
            try
            {
                var ColumnTempList = new ObservableCollection<ProvinceModel>();

                // Rows are copied into the existing ProvinceInfoCollection on the UI thread by the
                // next call.
                ColumnTempList = new ObservableCollection<ProvinceModel>(_bizLogic.QueryData<ProvinceModel>(CommonSqls.GetGnGhsCountByArea));

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => DataGridQuickUpdate.CopyCollection<ProvinceModel>(ProvinceInfoCollection, ColumnTempList)), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }
        }

        private void GetThisMonthFxTotalIn2Day()
        {
            try
            {
                var columnTempFxdjList = new List<ColumnTemp>();

                columnTempFxdjList = _bizLogic.QueryData<ColumnTemp>(CommonSqls.GetGnGhsCountByFxdj).ToList<ColumnTemp>();

                // The series-building overload runs on the UI thread because it creates PieSeries
                // and changes bound collections.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => GetThisMonthFxTotal(columnTempFxdjList)), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }
        }

        private void GetHalfYearGhsTotals()
        {
            try
            {
                var columnTempList = new List<ColumnTemp>();

                // The rows are passed to the overload, which picks out the two ColumnT texts it
                // knows.
                columnTempList = _bizLogic.QueryData<ColumnTemp>(CommonSqls.GetGnGhsCountByFmXX).ToList<ColumnTemp>();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => GetHalfYearGhsTotals(columnTempList)), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }
        }

        private void GetHalfYearFxTotals()
        {
            try
            {
                var columnTempList = new List<ColumnTemp>();

                // The overload requires exactly seven rows in a fixed order.
                columnTempList = _bizLogic.QueryData<ColumnTemp>(CommonSqls.GetGnGhsCountByBg).ToList<ColumnTemp>();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => GetHalfYearFxTotals(columnTempList)), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }

        }
        
        private void GetHalfYearGheData()
        {
            try
            {
                var months = "";
                var today = DateTime.Now;
                var  ColumnTempList = new List<GheEntity>();
                List<string> mothSList = new List<string>();
                // Holds the six months before today, newest first, formatted like the ss_ym values
                // returned by the query.
                mothSList.Add(today.AddMonths(-1).ToString("yyyy年-M月"));
                mothSList.Add(today.AddMonths(-2).ToString("yyyy年-M月"));
                mothSList.Add(today.AddMonths(-3).ToString("yyyy年-M月"));
                mothSList.Add(today.AddMonths(-4).ToString("yyyy年-M月"));
                mothSList.Add(today.AddMonths(-5).ToString("yyyy年-M月"));
                mothSList.Add(today.AddMonths(-6).ToString("yyyy年-M月"));
                // Produces a quoted, comma-separated list; for entries a to f it yields
                // 'a','b',...,'f', after the trailing comma is trimmed below.
                mothSList.ForEach(x => months = months + "'" + x + "',");

                ColumnTempList = _bizLogic.QueryData<GheEntity>(string.Format(CommonSqls.GetHalfYearGhe, months.Trim(','))).ToList<GheEntity>();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var label in FourMonthsData)
                    {
                        // Reverse lookup: the key whose value equals the label. When no value
                        // matches, fxdj is the default key and no row is expected to match.
                        var fxdj = GlobalSystemParam.FxdjDic.FirstOrDefault(x => x.Value == label).Key;

                        LiveCharts.Wpf.StackedRowSeries chartbylabel = new LiveCharts.Wpf.StackedRowSeries();
                        var rowValues = new ChartValues<ObservableValue>();
                        chartbylabel.Title = label;
                        for (var i = 0; i < 6; i++)
                        {
                            // Index Count-1-i walks mothSList from the oldest month, so point 0 is
                            // six months ago, matching the oldest-first LabelCollection.
                            var ghstotal = ColumnTempList.Where(x => x.fxdj.Equals(fxdj) && x.ss_ym.Equals(mothSList[mothSList.Count - 1 - i])).FirstOrDefault();
                            if (ghstotal != null)
                            {
                                // je is shown in units of 10000, rounded to two decimals; a month
                                // with no row contributes 0, so every series has exactly six
                                // points.
                                rowValues.Add(new ObservableValue(Math.Round(Convert.ToDouble(ghstotal.je) / 10000, 2)));
                            }
                            else
                            {
                                rowValues.Add(new ObservableValue(0));
                            }
                        }
                        chartbylabel.LabelPoint = PointLabel;
                        chartbylabel.Values = rowValues;
                        chartbylabel.DataLabels = true;
                        chartbylabel.FontWeight = System.Windows.FontWeights.Normal;
                        chartbylabel.FontSize = _fontSize;
                        StackedColumnCollection.Add(chartbylabel);

                        // The line series repeats the same lookup and scaling as the stacked row,
                        // so both charts plot the same six numbers per label.
                        LiveCharts.Wpf.LineSeries lineSeries = new LiveCharts.Wpf.LineSeries();
                        lineSeries.Title = label;
                        var lineValues = new ChartValues<double>();
                        for (var j = 0; j < 6; j++)
                        {
                            var ghstotal = ColumnTempList.Where(x => x.fxdj.Equals(fxdj) && x.ss_ym.Equals(mothSList[mothSList.Count - 1 - j])).FirstOrDefault();
                            if (ghstotal != null)
                            {
                                lineValues.Add(Math.Round(Convert.ToDouble(ghstotal.je) / 10000, 2));
                            }
                            else
                            {
                                lineValues.Add(0);
                            }
                        }
                        lineSeries.Values = lineValues;
                        lineSeries.DataLabels = false;
                        lineSeries.FontSize = _fontSize;
                        lineSeries.StrokeThickness = 1.0;
                        LineCollection.Add(lineSeries);
                    }
                }), new object[0]);
                
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "MainWindowChartsViewModel.GetdEfaultData()");
            }
        }
      

        private void GetThisMonthFxTotal(List<ColumnTemp> whGheFxTotalList)
        {
            // Every label gets a slice with a zero placeholder first, so labels with no row still
            // appear in the pie and its legend.
            foreach (var title in FourMonthsData)
            {
                var series = new PieSeries();
                series.Title = title;
                series.Values = new ChartValues<ObservableValue> { new ObservableValue(0) };
                series.DataLabels = true;
                series.LabelPoint = PointLabel;
                series.FontSize = _fontSize;
                series.FontWeight = System.Windows.FontWeights.Normal;
                PieCollection1.Add(series);
            }

            // Fills in the real values and the FxInfoCalEntity counts; rows with an unknown
            // ColumnT are ignored.
            whGheFxTotalList.ForEach(x => SetFxTotal(x));

            //refresh the legend
            RefreshLegendModel(PieCollection1, LegendModels1);

            // The legend is built before this check from the five labelled series, so it stays
            // even if the pie is replaced below. Any non-zero count keeps the real slices.
            if (CommonFunctions.ToDouble(FxInfoCalEntity.highFxQyCount) != 0
                || CommonFunctions.ToDouble(FxInfoCalEntity.mediumHighFxQyCount) != 0
                || CommonFunctions.ToDouble(FxInfoCalEntity.mediumFxQyCount) != 0
                || CommonFunctions.ToDouble(FxInfoCalEntity.mediumLowFxQyCount) != 0
                || CommonFunctions.ToDouble(FxInfoCalEntity.lowFxQyCount) != 0)
            {
                return;
            }

            // With all counts zero the pie would have nothing to draw, so one untitled slice of
            // value 1 fills the circle instead.
            PieCollection1 = new SeriesCollection
            {
                new PieSeries
                {
                    Title = "",
                    Values = new ChartValues<ObservableValue> { new ObservableValue(1) }
                }
            };
        }

        /// <summary>
        /// 按风险等级更新饼图和风险企业个数
        /// </summary>
        private void SetFxTotal(ColumnTemp columnTemp)
        {
            // Rows whose ColumnT is not a FxdjDic key change neither a slice nor a count.
            if (!GlobalSystemParam.FxdjDic.ContainsKey(columnTemp.ColumnT))
            {
                return;
            }

            // Matches the slice whose title equals the FxdjDic value for this row; if no slice has
            // that title, only the count below is updated.
            var pieSeries = PieCollection1.FirstOrDefault(x => x.Title == GlobalSystemParam.FxdjDic[columnTemp.ColumnT]) as PieSeries;
            if (pieSeries != null)
            {
                // Replaces the whole Values object rather than editing the zero placeholder.
                pieSeries.Values = new ChartValues<ObservableValue> { new ObservableValue(CommonFunctions.ToDouble(columnTemp.ColumnInt)) };
            }

            // Only the five exact ColumnT texts below set a count; any other key in FxdjDic
            // updates the slice alone.
            if (String.Equals("预警ける风险企业（90天以外）", columnTemp.ColumnT))
            {
                FxInfoCalEntity.highFxQyCount = columnTemp.ColumnInt;
            }
            else if (String.Equals("预警da风险企业（31-90天）", columnTemp.ColumnT))
            {
                FxInfoCalEntity.mediumHighFxQyCount = columnTemp.ColumnInt;
            }
            else if (String.Equals("预警业风险企业（16-30天）", columnTemp.ColumnT))
            {
                FxInfoCalEntity.mediumFxQyCount = columnTemp.ColumnInt;
            }
            else if (String.Equals("预警中低风险企业", columnTemp.ColumnT))
            {
                FxInfoCalEntity.mediumLowFxQyCount = columnTemp.ColumnInt;
            }
            else if (String.Equals("预警los风险企业（0-15天）", columnTemp.ColumnT))
            {
                FxInfoCalEntity.lowFxQyCount = columnTemp.ColumnInt;
            }
        }

        private void GetHalfYearGhsTotals(List<ColumnTemp> columnTempList)
        {
            // Rows whose ColumnT is neither of the two texts are ignored; a repeated text keeps
            // the last row's value.
            columnTempList.ForEach(x =>
            {
                if (String.Equals("供货商总数", x.ColumnT))
                {
                    FxInfoCalEntity.ghsTotalCount = x.ColumnInt;
                }
                else if (String.Equals("负面企业数", x.ColumnT))
                {
                    FxInfoCalEntity.fmQyCount = x.ColumnInt;
                }
            });

            // Stops before dividing when the total is missing or not positive, leaving
            // AngularGaugeValue unchanged.
            if (string.IsNullOrEmpty(FxInfoCalEntity.ghsTotalCount)) return;
            if (CommonFunctions.ToInt(FxInfoCalEntity.ghsTotalCount) <= 0) return;

            // The ratio is rounded to two decimals before scaling: fmQyCount 1 and ghsTotalCount 3
            // give 0.33, shown as about 33.
            AngularGaugeValue = Math.Round(CommonFunctions.ToDouble(FxInfoCalEntity.fmQyCount) / CommonFunctions.ToDouble(FxInfoCalEntity.ghsTotalCount), 2) * 100;
        }

        private void GetHalfYearFxTotals(List<ColumnTemp> columnTempList)
        {
            // Expects row 0 as the total, row 1 as the modified count, and rows 2 to 6 for the
            // five FourMonthsData labels; any other count leaves the gauge and legend untouched.
            if (columnTempList.Count != 7) return;

            string totalCount = columnTempList[0].ColumnInt;
            string modifyCount = columnTempList[1].ColumnInt;
            if (CommonFunctions.ToInt(totalCount) > 0)
            {
                // For example, total 50 and modified 12 give 0.24, so GaugeValue is 24.
                GaugeValue = Math.Round(CommonFunctions.ToDouble(modifyCount) / CommonFunctions.ToDouble(totalCount), 2) * 100;
            }
            else
            {
                GaugeValue = 0;
            }

            RiskModifySumCount = 0;
            // Row i + 2 belongs to FourMonthsData[i], so the row order from the query must follow
            // the label order.
            for (int i = 0; i < FourMonthsData.Count; i++)
            {
                var values = new ChartValues<ObservableValue>();
                double value = CommonFunctions.ToDouble(columnTempList[i + 2].ColumnInt);
                RiskModifySumCount += value;
                values.Add(new ObservableValue(value));
                // Appended without clearing, so each call adds five more rows unless
                // InitStaticData has just replaced LegendModels3.
                LegendModels3.Add(new LegendModel
                {
                    Fill = new SolidColorBrush(Colors1[i]),
                    Title = "风险" + FourMonthsData[i] + "修改",
                    Values = values,
                    Unit = "家"
                });
            }
        }

        #endregion
    }
}
