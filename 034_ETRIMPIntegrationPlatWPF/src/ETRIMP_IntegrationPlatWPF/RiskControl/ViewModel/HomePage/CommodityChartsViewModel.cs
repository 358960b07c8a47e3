/*
 * Builds the data for a dashboard of commodity risk charts: two pie charts, a six-month line
 * chart, a gauge with its legend and two stacked column charts, all exposed as change-notifying
 * properties for binding. After construction, InitStaticData must be called: it sets colours,
 * month labels and label formatters, creates the empty series collections, then starts five
 * background tasks. Each task runs one query through the shared RiskControlBizLogic and passes the
 * rows, through the application dispatcher, to a Show method that fills the already-created
 * collections on the UI thread. Risk-level names come from GlobalSystemParam.FxdjDic, and legend
 * colours are matched to series by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ElraDor.Helper;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ETRIMP_Common;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using LiveCharts.Definitions.Series;
using Entities;
using ETRIMP_BusinessLogic;
using ElraDor.Model.LiveChartsModel;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.HomePage
{
    public partial class CommodityChartsViewModel : ObservableObject
    {
        /// <summary>
        /// Created once in the constructor and used by all five loader tasks that InitStaticData
        /// starts, which may run at the same time.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;

        // Level keys of GlobalSystemParam.FxdjDic in its order (one per je_A..je_E column) and their names as legends.
        private const string FxdjKeyA = "01", FxdjKeyB = "02", FxdjKeyC = "03", FxdjKeyD = "04", FxdjKeyE = "91";
        /// <summary>
        /// Read when the type is first used, so FxdjDic must already hold all five keys; a missing
        /// key throws while the type initializes and the class cannot be used.
        /// </summary>
        private static readonly string WareHouseCountLegend1 = GlobalSystemParam.FxdjDic[FxdjKeyA], WareHouseCountLegend2 = GlobalSystemParam.FxdjDic[FxdjKeyB],
            WareHouseCountLegend3 = GlobalSystemParam.FxdjDic[FxdjKeyC], WareHouseCountLegend4 = GlobalSystemParam.FxdjDic[FxdjKeyD], WareHouseCountLegend5 = GlobalSystemParam.FxdjDic[FxdjKeyE];
        /// <summary>
        /// Colors1 feeds the legends of the five-slice risk pie and of the gauge, which index it by
        /// position, so it needs at least five entries.
        /// </summary>
        private const string Colors1Code1 = "#FF5B9BD5", Colors1Code2 = "#FFED7D31", Colors1Code3 = "#FFA5A5A5", Colors1Code4 = "#FFFFC000", Colors1Code5 = "#FF4472C4", Colors1Code6 = "#FF70AD47";
        private const string Colors2Code1 = "#FF5B9BD5", Colors2Code2 = "#FFED7D31", Colors2Code3 = "#FFA5A5A5", Colors2Code4 = "#FFFFC000", Colors2Code5 = "#FF4472C4",
            Colors2Code6 = "#FF70AD47", Colors2Code7 = "#FF255E91", Colors2Code8 = "#FF9E480E", Colors2Code9 = "#FF636363", Colors2Code10 = "#FF997300";
        /// <summary>
        /// The quote prefix and suffix wrap each "yyyy-MM" month before the list is formatted into
        /// the half-year query text.
        /// </summary>
        private const string MonthNumer = "月", OtherPieTitle = "其他", DateQuotePrefix = "'", DateQuoteSuffix = "',";
        private const string LegendTitlePrefix = "", LegendTitleSuffix = "", LegendUnit = "万元";

        /// <summary>
        /// Font size given to every series built by CreateSeries and to the line series.
        /// </summary>
        private double _fontSize = 14;

        /// <summary>
        /// Gains one name for each commodity slice, plus the "other" title, as ShowCpxxPie adds
        /// slices; the four lists below hold the five level names in key order.
        /// </summary>
        private List<string> pieLabels1;
        private List<string> pieLabels2;
        private List<string> pieLabels3;
        private List<string> pieLabels4;
        private List<string> pieLabels5;
        /// <summary>
        /// Backing field of RiskModifySumCount, which holds the sum of the five per-level gauge
        /// counts.
        /// </summary>
        private double riskModifySumCount;

        public LiveCharts.Wpf.ColorsCollection Colors1
        {
            get { return _colors1; }
            set
            {
                _colors1 = value;
                RaisePropertyChanged("Colors1");
            }
        }

        public LiveCharts.Wpf.ColorsCollection Colors2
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
            get { return _pointLabel; }
            set
            {
                _pointLabel = value;
                RaisePropertyChanged("PointLabel");
            }
        }

        public ObservableCollection<FxCpxxEntity> GhsCpxxDataCollection
        {
            get { return _ghsCpxxDataCollection; }
            set
            {
                _ghsCpxxDataCollection = value;
                RaisePropertyChanged("GhsCpxxDataCollection");
            }
        }

        public SeriesCollection PieCollection1
        {
            get { return _pieCollection1; }
            set
            {
                _pieCollection1 = value;
                RaisePropertyChanged("PieCollection1");
            }
        }

        public SeriesCollection PieCollection2
        {
            get { return _pieCollection2; }
            set
            {
                _pieCollection2 = value;
                RaisePropertyChanged("PieCollection2");
            }
        }

        public ObservableCollection<LegendModel> LegendModels2
        {
            get { return _legendModels2; }
            set
            {
                _legendModels2 = value;
                RaisePropertyChanged("LegendModels2");
            }
        }

        /// <summary>
        /// Holds the per-level commodity counts that CountRiskLevel accumulates on a background
        /// thread and that ShowGhsCpxxPie reads afterwards; the counts are never reset.
        /// </summary>
        public FxCpxxCountShowEntity FxInfoCalEntity
        {
            get { return _fxInfoCalEntity; }
            set
            {
                _fxInfoCalEntity = value;
                RaisePropertyChanged("FxInfoCalEntity");
            }
        }

        public SeriesCollection LineCollection1
        {
            get { return _lineCollection1; }
            set
            {
                _lineCollection1 = value;
                RaisePropertyChanged("LineCollection1");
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

        /// <summary>
        /// Percentage from 0 to 100, already rounded to whole numbers by ShowRiskGauge.
        /// </summary>
        public double GaugeValue
        {
            get { return _gaugeValue; }
            set
            {
                _gaugeValue = value;
                RaisePropertyChanged("GaugeValue");
            }
        }

        public ObservableCollection<LegendModel> LegendModels3
        {
            get { return _legendModels3; }
            set
            {
                _legendModels3 = value;
                RaisePropertyChanged("LegendModels3");
            }
        }

        public Func<double, string> GaugeFormatter
        {
            get { return _gaugeFormatter; }
            set
            {
                _gaugeFormatter = value;
                RaisePropertyChanged("GaugeFormatter");
            }
        }

        public double RiskModifySumCount
        {
            get { return riskModifySumCount; }
            set
            {
                riskModifySumCount = value;
                RaisePropertyChanged("RiskModifySumCount");
            }
        }

        public SeriesCollection ColumnCollection1
        {
            get { return _columnCollection1; }
            set
            {
                _columnCollection1 = value;
                RaisePropertyChanged("ColumnCollection1");
            }
        }

        public ObservableCollection<string> ColumnLabelCollection1
        {
            get { return _columnLabelCollection1; }
            set
            {
                _columnLabelCollection1 = value;
                RaisePropertyChanged("ColumnLabelCollection1");
            }
        }

        public SeriesCollection ColumnCollection2
        {
            get { return _columnCollection2; }
            set
            {
                _columnCollection2 = value;
                RaisePropertyChanged("ColumnCollection2");
            }
        }

        public ObservableCollection<string> ColumnLabelCollection2
        {
            get { return _columnLabelCollection2; }
            set
            {
                _columnLabelCollection2 = value;
                RaisePropertyChanged("ColumnLabelCollection2");
            }
        }

        #region   构造函数

        /// <summary>
        /// Only creates the business-logic object, the label lists, the legend collections and
        /// zeroed counters; charts stay empty until InitStaticData runs.
        /// </summary>
        public CommodityChartsViewModel()
        {
            _bizLogic = new RiskControlBizLogic();

            pieLabels1 = new List<string>();
            pieLabels2 = new List<string>()
            {WareHouseCountLegend1, WareHouseCountLegend2, WareHouseCountLegend3, WareHouseCountLegend4, WareHouseCountLegend5};
            pieLabels3 = new List<string>()
            {WareHouseCountLegend1, WareHouseCountLegend2, WareHouseCountLegend3, WareHouseCountLegend4, WareHouseCountLegend5};
            pieLabels4 = new List<string>()
            {WareHouseCountLegend1, WareHouseCountLegend2, WareHouseCountLegend3, WareHouseCountLegend4, WareHouseCountLegend5};
            pieLabels5 = new List<string>()
            {WareHouseCountLegend1, WareHouseCountLegend2, WareHouseCountLegend3, WareHouseCountLegend4, WareHouseCountLegend5};

            //图例
            LegendModels2 = new ObservableCollection<LegendModel>();

            // The counters start at zero because CountRiskLevel only increments them.
            FxInfoCalEntity = new FxCpxxCountShowEntity() {highFxCpxxCount = 0, lowFxCpxxyCount = 0, mediumFxCpxxCount = 0};

            LegendModels3 = new ObservableCollection<LegendModel>();
        }

        #endregion

        /// <summary>
        /// Must run on the UI thread before any loader, because the loaders add into the
        /// collections created here and CreateSeries reads PointLabel.
        /// </summary>
        public void InitStaticData()
        {
            Colors1 = new LiveCharts.Wpf.ColorsCollection
            {
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code1),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code2),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code3),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code4),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code5),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors1Code6)
            };

            Colors2 = new LiveCharts.Wpf.ColorsCollection
            {
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code1),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code2),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code3),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code4),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code5),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code6),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code7),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code8),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code9),
                (Color) System.Windows.Media.ColorConverter.ConvertFromString(Colors2Code10)
            };

            #region 折线图定义

            LineLabels = new ObservableCollection<string>();

            DateTime date = DateTime.Now;
            // Yields the six months before the current one, oldest first, wrapping values of 0 or
            // below by adding 12; in March, months -3 to 2 become the labels 9, 10, 11, 12, 1, 2
            // with the month suffix.
            for (int month = date.Month - 6; month < DateTime.Now.Month; month++)
            {
                if (month > 0)
                {
                    LineLabels.Add(month.ToString() + MonthNumer);
                }
                else
                {
                    LineLabels.Add((month + 12).ToString() + MonthNumer);
                }
            }

            #endregion

            // Set before the tasks start, because every series built by CreateSeries copies
            // PointLabel at creation.
            PointLabel = FormatPointLabel;
            GaugeFormatter = FormatGaugeValue;

            GhsCpxxDataCollection = new ObservableCollection<FxCpxxEntity>();

            // Each collection is created here, before its task starts, so the Show method can add
            // to it; the property setter is what tells the view about a new collection.
            PieCollection2 = new SeriesCollection();
            Task.Factory.StartNew(new Action(LoadGhsCpxxData));

            PieCollection1 = new SeriesCollection();
            Task.Factory.StartNew(new Action(LoadCpxxPieData));

            LineCollection1 = new SeriesCollection();
            Task.Factory.StartNew(new Action(LoadHalfYearTrendData));

            // A fresh collection, because ShowRiskGauge only appends legend rows and never clears
            // them.
            LegendModels3 = new ObservableCollection<LegendModel>();
            Task.Factory.StartNew(new Action(LoadRiskGaugeData));

            ColumnCollection1 = new SeriesCollection();
            ColumnCollection2 = new SeriesCollection();
            Task.Factory.StartNew(new Action(LoadColumnData));
        }

        #region 公共函数

        /// <summary>
        /// Builds in code a template for a TextBlock that shows the bound "Values" text, rotated 90
        /// degrees about its centre.
        /// </summary>
        public System.Windows.DataTemplate GetLabelDataTemplate()
        {
            var template = new System.Windows.DataTemplate();

            var factory = new System.Windows.FrameworkElementFactory(typeof (System.Windows.Controls.TextBlock));

            factory.SetValue(System.Windows.UIElement.RenderTransformOriginProperty, new Point(0.5, 0.5));
            factory.SetBinding(System.Windows.Controls.TextBlock.TextProperty,
                new System.Windows.Data.Binding("Values"));
            factory.SetValue(System.Windows.UIElement.RenderTransformProperty,
                new RotateTransform() {Angle = 90});

            template.VisualTree = factory;

            return template;
        }

        /// <summary>
        /// Rebuilds the legend from the series list, taking the fill from colors1 at the same index
        /// as the series; items that are not Series are skipped but still use up an index, so
        /// colours stay aligned by position.
        /// </summary>
        private void FillLegend(IList seriesList, ObservableCollection<LegendModel> legendModels, ColorsCollection colors1)
        {
            legendModels.Clear();

            for (var i = 0; i < seriesList.Count; i++)
            {
                var legendSeries = seriesList[i] as Series;

                if (legendSeries != null)
                {
                    var newLegendFunc = new LegendModel()
                    {
                        Fill = new SolidColorBrush(colors1[i]),
                        Stroke = legendSeries.Stroke,
                        Title = legendSeries.Title,
                        Values = legendSeries.Values
                    };
                    legendModels.Add(newLegendFunc);
                }
            }
        }

        #endregion 公共函数

        /// <summary>
        /// Applies the shared title, values, label formatter and font settings to a new series of
        /// any LiveCharts type; dataLabels is turned off for the stacked columns.
        /// </summary>
        private TSeries CreateSeries<TSeries>(string title, IChartValues values, bool dataLabels = true) where TSeries : Series, new()
        {
            TSeries series = new TSeries();
            series.Title = title;
            series.Values = values;
            series.DataLabels = dataLabels;
            series.LabelPoint = PointLabel;
            series.FontSize = _fontSize;
            series.FontWeight = FontWeights.Normal;
            return series;
        }

        /// <summary>
        /// Shows the point's share of its chart as LiveCharts' raw Participation fraction, such as
        /// 0.25, not as a percentage.
        /// </summary>
        private static string FormatPointLabel(ChartPoint chartpoint)
        {
            return string.Format("{0}", chartpoint.Participation);
        }

        private System.Func<ChartPoint, string> _pointLabel;

        #region 属性

        private ColorsCollection _colors1;
        private ColorsCollection _colors2;
        private ObservableCollection<FxCpxxEntity> _ghsCpxxDataCollection;
        private SeriesCollection _pieCollection1;
        private SeriesCollection _pieCollection2;
        private ObservableCollection<LegendModel> _legendModels2;
        private FxCpxxCountShowEntity _fxInfoCalEntity;
        private SeriesCollection _lineCollection1;
        private ObservableCollection<string> _lineLabels;
        private double _gaugeValue;
        private ObservableCollection<LegendModel> _legendModels3;
        private Func<double, string> _gaugeFormatter;
        private SeriesCollection _columnCollection1;
        private ObservableCollection<string> _columnLabelCollection1;
        private SeriesCollection _columnCollection2;
        private ObservableCollection<string> _columnLabelCollection2;

        #endregion

        /// <summary>
        /// Appends a percent sign to the gauge value, so 31 shows as "31%".
        /// </summary>
        private static string FormatGaugeValue(double b)
        {
            return string.Format("{0}%", b);
        }

        /// <summary>
        /// Runs on a worker thread and counts risk levels here, before switching to the UI thread,
        /// so ShowGhsCpxxPie sees the final totals.
        /// </summary>
        private void LoadGhsCpxxData()
        {
            try
            {
                var ghsCpxxCalcData = new ObservableCollection<FxCpxxEntity>(_bizLogic.QueryData<FxCpxxEntity>(CommonSqls.GetGhsCpxxCalc));

                List<FxCpxxEntity> rows = ghsCpxxCalcData.ToList();

                // Also divides each row's amount by 10000 in place, so the grid shows the scaled
                // figures.
                rows.ForEach(b => CountRiskLevel(b));

                // Dispatcher.Invoke blocks until the UI work is done and passes any exception from
                // it back into this try block, so that exception is logged as well.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowGhsCpxxPie(ghsCpxxCalcData);
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommodityChartsViewModel.GetGhsCpxxInfo");
            }
        }

        /// <summary>
        /// Copies the rows into the bound grid collection, then adds one slice per risk level in
        /// key order, using the counts that CountRiskLevel left in FxInfoCalEntity.
        /// </summary>
        private void ShowGhsCpxxPie(ObservableCollection<FxCpxxEntity> ghsCpxxCalcData)
        {
            DataGridQuickUpdate.CopyCollection(GhsCpxxDataCollection, ghsCpxxCalcData);

            var highSeries = CreateSeries<PieSeries>(pieLabels2[0], new ChartValues<ObservableValue> {new ObservableValue(FxInfoCalEntity.highFxCpxxCount)});
            var mediumHighSeries = CreateSeries<PieSeries>(pieLabels2[1], new ChartValues<ObservableValue> {new ObservableValue(FxInfoCalEntity.mediumHighFxCpxxCount)});
            var mediumSeries = CreateSeries<PieSeries>(pieLabels2[2], new ChartValues<ObservableValue> {new ObservableValue(FxInfoCalEntity.mediumFxCpxxCount)});
            var mediumLowSeries = CreateSeries<PieSeries>(pieLabels2[3], new ChartValues<ObservableValue> {new ObservableValue(FxInfoCalEntity.mediumLowFxCpxxCount)});
            var lowSeries = CreateSeries<PieSeries>(pieLabels2[4], new ChartValues<ObservableValue> {new ObservableValue(FxInfoCalEntity.lowFxCpxxyCount)});

            PieCollection2.Add(highSeries);
            PieCollection2.Add(mediumHighSeries);
            PieCollection2.Add(mediumSeries);
            PieCollection2.Add(mediumLowSeries);
            PieCollection2.Add(lowSeries);

            // The legend is filled from the five real slices before the all-zero check, so it
            // keeps five entries with zero values even when the pie is replaced.
            FillLegend(PieCollection2, LegendModels2, Colors1);

            // A pie with only zero slices draws nothing, so a single untitled slice of value 1
            // takes the place of the whole collection.
            if (FxInfoCalEntity.highFxCpxxCount == 0 && FxInfoCalEntity.mediumHighFxCpxxCount == 0 && FxInfoCalEntity.mediumFxCpxxCount == 0 && FxInfoCalEntity.mediumLowFxCpxxCount == 0 && FxInfoCalEntity.lowFxCpxxyCount == 0)
            {
                PieCollection2 = new SeriesCollection
                {
                    CreateSeries<PieSeries>("", new ChartValues<ObservableValue> {new ObservableValue(1)})
                };
            }
        }

        /// <summary>
        /// Loads amounts per commodity and builds the commodity pie on the UI thread.
        /// </summary>
        private void LoadCpxxPieData()
        {
            try
            {
                List<FxCpxxEntity> rows = _bizLogic.QueryData<FxCpxxEntity>(CommonSqls.GetGheByCpxx).ToList();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowCpxxPie(rows);
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommodityChartsViewModel.GetGhsCpxxInfo");
            }
        }

        /// <summary>
        /// Makes one slice per commodity, with amounts divided by 10000 and rounded to two
        /// decimals; after the ninth row the rest go into one "other" slice.
        /// </summary>
        private void ShowCpxxPie(List<FxCpxxEntity> rows)
        {
            if (rows.Count == 0)
            {
                // With no rows, an untitled slice of value 1 replaces the collection so that the
                // pie still draws.
                PieCollection1 = new SeriesCollection
                {
                    CreateSeries<PieSeries>("", new LiveCharts.ChartValues<ObservableValue> {new ObservableValue(1)})
                };
                return;
            }

            if (rows.Count <= 9)
            {
                rows.ForEach(AddCpxxPieSlice);
                return;
            }

            // With 12 rows, rows 0 to 8 each get a slice and the amounts of rows 9, 10 and 11 are
            // summed, scaled by 10000 and shown as the "other" slice.
            var sum = new decimal(0);
            for (int i = 0; i < rows.Count; i++)
            {
                if (i < 9)
                {
                    AddCpxxPieSlice(rows[i]);
                }
                else
                {
                    sum = sum + rows[i].je;
                }
            }

            pieLabels1.Add(OtherPieTitle);
            var otherSeries = CreateSeries<PieSeries>(OtherPieTitle, new LiveCharts.ChartValues<ObservableValue> {new ObservableValue(Convert.ToDouble(Math.Round(sum / 10000, 2)))});
            otherSeries.LabelPosition = PieLabelPosition.InsideSlice;
            otherSeries.Foreground = Brushes.Black;
            PieCollection1.Add(otherSeries);
        }

        /// <summary>
        /// Records the commodity name in pieLabels1 and adds a slice, labelled inside and drawn in
        /// black, for its amount divided by 10000.
        /// </summary>
        private void AddCpxxPieSlice(FxCpxxEntity entity)
        {
            pieLabels1.Add(entity.cmname);
            var series3 = CreateSeries<PieSeries>(entity.cmname, new LiveCharts.ChartValues<ObservableValue> {new ObservableValue(Convert.ToDouble(Math.Round(entity.je / 10000, 2)))});
            series3.LabelPosition = PieLabelPosition.InsideSlice;
            series3.Foreground = Brushes.Black;
            PieCollection1.Add(series3);
        }

        private void LoadHalfYearTrendData()
        {
            try
            {
                // Collects the quoted month list for the query; a run in April 2024 gives
                // "'2024-03','2024-02',...,'2023-10'" once Trim removes the final comma.
                string empty = "";
                DateTime date = DateTime.Now;

                List<string> DateList = new List<string>();

                // Listed newest first; ShowHalfYearTrend reads the list backwards to match the
                // oldest-first LineLabels.
                DateList.Add(date.AddMonths(-1).ToString("yyyy-MM"));
                DateList.Add(date.AddMonths(-2).ToString("yyyy-MM"));
                DateList.Add(date.AddMonths(-3).ToString("yyyy-MM"));
                DateList.Add(date.AddMonths(-4).ToString("yyyy-MM"));
                DateList.Add(date.AddMonths(-5).ToString("yyyy-MM"));
                DateList.Add(date.AddMonths(-6).ToString("yyyy-MM"));

                DateList.ForEach(b => empty = empty + DateQuotePrefix + b + DateQuoteSuffix);

                List<GheEntity> wareGheDataCalc = _bizLogic.QueryData<GheEntity>(string.Format(CommonSqls.GetGhsCpxxHalfYearGhe, empty.Trim(','))).ToList();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowHalfYearTrend(DateList, wareGheDataCalc);
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommodityChartsViewModel.GetGhsCpxxInfo");
            }
        }

        /// <summary>
        /// Adds one line per risk level with six points, oldest month first; a month with no
        /// matching row is plotted as 0.
        /// </summary>
        private void ShowHalfYearTrend(List<string> dateList, List<GheEntity> wareGheDataCalc)
        {
            foreach (string riskLevel in pieLabels3)
            {
                // Finds the level key from its display name by searching the dictionary's values;
                // if two keys share a name, the first is used.
                string fxdj = GlobalSystemParam.FxdjDic.FirstOrDefault(b => b.Value == riskLevel).Key;

                LineSeries lineSeries = new LineSeries();
                lineSeries.Title = riskLevel;

                ChartValues<double> values = new ChartValues<double>();
                for (int i = 0; i < 6; i++)
                {
                    // i = 0 reads the last entry, the month six back, so point i lines up with
                    // LineLabels[i].
                    string month = dateList[dateList.Count - 1 - i];
                    GheEntity ghe = wareGheDataCalc.Where(b => b.fxdj.Equals(fxdj) && b.ss_ym.Equals(month)).FirstOrDefault();
                    if (ghe == null)
                    {
                        values.Add(0);
                    }
                    else
                    {
                        // The amount is divided by 10000 and rounded to two decimals, the same
                        // scale used by the pies and columns.
                        values.Add(Math.Round(Convert.ToDouble(ghe.je) / 10000, 2));
                    }
                }

                lineSeries.Values = values;
                lineSeries.DataLabels = false;
                lineSeries.FontSize = _fontSize;
                lineSeries.StrokeThickness = 1;
                lineSeries.LineSmoothness = 0;
                LineCollection1.Add(lineSeries);
            }
        }

        /// <summary>
        /// Loads the count rows for the gauge and its legend and shows them on the UI thread.
        /// </summary>
        private void LoadRiskGaugeData()
        {
            try
            {
                List<ColumnTemp> ghsCpxxCalcData = _bizLogic.QueryData<ColumnTemp>(CommonSqls.GetGhsCpxxCountByFxBg).ToList();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowRiskGauge(ghsCpxxCalcData);
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommodityChartsViewModel.GetGhsCpxxInfo");
            }
        }

        /// <summary>
        /// Expects exactly seven rows in a fixed order: total, risk count, then one count for each
        /// of the five levels in key order; any other count leaves the gauge and legend untouched.
        /// </summary>
        private void ShowRiskGauge(List<ColumnTemp> ghsCpxxCalcData)
        {
            if (ghsCpxxCalcData.Count != 7)
            {
                return;
            }

            string total = ghsCpxxCalcData[0].ColumnInt;
            string riskCount = ghsCpxxCalcData[1].ColumnInt;

            if (CommonFunctions.ToInt(total) <= 0)
            {
                GaugeValue = 0;
            }
            else
            {
                // The ratio is rounded before it is scaled, so the gauge shows whole percents: 37
                // of 120 gives 0.3083, rounded to 0.31, shown as 31.
                GaugeValue = Math.Round(CommonFunctions.ToDouble(riskCount) / CommonFunctions.ToDouble(total), 2) * 100;
            }

            // Reset before summing, so the total counts only the five level rows, 2 to 6.
            RiskModifySumCount = 0;
            for (int i = 0; i < pieLabels3.Count; i++)
            {
                var values = new ChartValues<ObservableValue>();
                double count = CommonFunctions.ToDouble(ghsCpxxCalcData[i + 2].ColumnInt);
                RiskModifySumCount = RiskModifySumCount + count;
                values.Add(new ObservableValue(count));

                // Legend colours reuse Colors1 by position, matching the order of the risk pie's
                // slices.
                LegendModels3.Add(new LegendModel
                {
                    Fill = new SolidColorBrush(Colors1[i]),
                    Title = LegendTitlePrefix + pieLabels3[i] + LegendTitleSuffix,
                    Values = values,
                    Unit = LegendUnit
                });
            }
        }

        /// <summary>
        /// Sorts the per-commodity amounts twice: by total amount, and by the first level's amount
        /// with each later level as a tie-breaker, then the total.
        /// </summary>
        private void LoadColumnData()
        {
            try
            {
                List<FxCpxxEntity> wareGheDataCalc = _bizLogic.QueryData<FxCpxxEntity>(CommonSqls.GetGhsCpxxByGhe).ToList();

                wareGheDataCalc = wareGheDataCalc.OrderByDescending(je => je.je).ToList();

                // Both lists hold the same rows, only reordered, so ShowColumns can index them
                // with one loop counter.
                List<FxCpxxEntity> GhsGheFxDataCalc = wareGheDataCalc.OrderByDescending(je => je.je_A).ThenByDescending(je => je.je_B).ThenByDescending(je => je.je_C).ThenByDescending(je => je.je_D).ThenByDescending(je => je.je_E).ThenByDescending(je => je.je).ToList();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowColumns(wareGheDataCalc, GhsGheFxDataCalc);
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommodityChartsViewModel.GetGhsCpxxInfo");
            }
        }

        /// <summary>
        /// For each risk level, builds one stacked series from the matching je_A to je_E column in
        /// each of the two orders; series j stacks the j-th level, and column i is the i-th
        /// commodity of that order.
        /// </summary>
        private void ShowColumns(List<FxCpxxEntity> wareGheDataCalc, List<FxCpxxEntity> GhsGheFxDataCalc)
        {
            foreach (string riskLevel in pieLabels4)
            {
                string fxdj = GlobalSystemParam.FxdjDic.FirstOrDefault(b => b.Value == riskLevel).Key;

                var amountValues = new ChartValues<ObservableValue>();
                var sortedValues = new ChartValues<ObservableValue>();

                for (int i = 0; i < wareGheDataCalc.Count; i++)
                {
                    // Each level name maps back to exactly one je column through its key; a name
                    // whose key matches none of the five adds no values for that level.
                    if (FxdjKeyA.Equals(fxdj))
                    {
                        amountValues.Add(ToTenThousandValue(wareGheDataCalc[i].je_A));
                        sortedValues.Add(ToTenThousandValue(GhsGheFxDataCalc[i].je_A));
                    }
                    else if (FxdjKeyB.Equals(fxdj))
                    {
                        amountValues.Add(ToTenThousandValue(wareGheDataCalc[i].je_B));
                        sortedValues.Add(ToTenThousandValue(GhsGheFxDataCalc[i].je_B));
                    }
                    else if (FxdjKeyC.Equals(fxdj))
                    {
                        amountValues.Add(ToTenThousandValue(wareGheDataCalc[i].je_C));
                        sortedValues.Add(ToTenThousandValue(GhsGheFxDataCalc[i].je_C));
                    }
                    else if (FxdjKeyD.Equals(fxdj))
                    {
                        amountValues.Add(ToTenThousandValue(wareGheDataCalc[i].je_D));
                        sortedValues.Add(ToTenThousandValue(GhsGheFxDataCalc[i].je_D));
                    }
                    else if (FxdjKeyE.Equals(fxdj))
                    {
                        amountValues.Add(ToTenThousandValue(wareGheDataCalc[i].je_E));
                        sortedValues.Add(ToTenThousandValue(GhsGheFxDataCalc[i].je_E));
                    }
                }

                ColumnCollection1.Add(CreateSeries<StackedColumnSeries>(riskLevel, amountValues, false));
                ColumnCollection2.Add(CreateSeries<StackedColumnSeries>(riskLevel, sortedValues, false));
            }

            // Labels are set from the same two lists in the same order, so each column's label is
            // the name of the commodity whose amounts it stacks.
            ColumnLabelCollection1 = new ObservableCollection<string>();
            wareGheDataCalc.ForEach(b => ColumnLabelCollection1.Add(b.cmname));

            ColumnLabelCollection2 = new ObservableCollection<string>();
            GhsGheFxDataCalc.ForEach(b => ColumnLabelCollection2.Add(b.cmname));
        }

        /// <summary>
        /// Turns an amount into units of 10000, rounded to two decimals: 1,234,567 becomes 123.46.
        /// </summary>
        private static ObservableValue ToTenThousandValue(decimal amount)
        {
            return new ObservableValue(Math.Round(Convert.ToDouble(amount) / 10000d, 2));
        }

        /// <summary>
        ///     统计数据
        /// </summary>
        /// <param name="ghsCpxx"></param>
        private void CountRiskLevel(FxCpxxEntity ghsCpxx)
        {
            // Scales the amount by 10000 in place; the same row objects then fill the grid in
            // ShowGhsCpxxPie.
            ghsCpxx.je = Math.Round(ghsCpxx.je / 10000, 2);

            if (ghsCpxx.high_fxqy_count > 0)
            {
                ghsCpxx.is_high_fx = "1";
            }
            else
            {
                ghsCpxx.is_high_fx = "0";
            }

            // This flag is set from the medium-high count.
            if (ghsCpxx.medium_high_fxqy_count > 0)
            {
                ghsCpxx.is_medium_fx = "1";
            }
            else
            {
                ghsCpxx.is_medium_fx = "0";
            }

            // Each row is counted once, at the highest level with a non-zero count: a row with
            // high 0, medium-high 2 and medium 5 adds only to the medium-high counter, and a row
            // with every count at zero is counted as low.
            if (ghsCpxx.high_fxqy_count > 0)
            {
                FxInfoCalEntity.highFxCpxxCount = FxInfoCalEntity.highFxCpxxCount + 1;
            }
            else if (ghsCpxx.medium_high_fxqy_count > 0)
            {
                FxInfoCalEntity.mediumHighFxCpxxCount = FxInfoCalEntity.mediumHighFxCpxxCount + 1;
            }
            else if (ghsCpxx.medium_fxqy_count > 0)
            {
                FxInfoCalEntity.mediumFxCpxxCount = FxInfoCalEntity.mediumFxCpxxCount + 1;
            }
            else if (ghsCpxx.medium_low_fxqy_count > 0)
            {
                FxInfoCalEntity.mediumLowFxCpxxCount = FxInfoCalEntity.mediumLowFxCpxxCount + 1;
            }
            else
            {
                FxInfoCalEntity.lowFxCpxxyCount = FxInfoCalEntity.lowFxCpxxyCount + 1;
            }
        }
    }
}
