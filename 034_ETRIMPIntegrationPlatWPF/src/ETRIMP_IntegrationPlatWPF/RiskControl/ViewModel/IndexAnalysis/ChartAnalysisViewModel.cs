/*
 * Lets the user pick an indicator and a chart type, runs the indicator's stored query, and turns
 * the resulting table into LiveCharts series that the view binds to. LoadedCommand (or a
 * successful add dialog) calls InitColors, which sets the label formatter and palette and then
 * loads the year and indicator lists on a worker thread. SelectionChangedCommand enables chart
 * types from the indicator's ShowType, fills dataTable on a worker thread, and then calls
 * UpdateChart. UpdateChart maps DisCol to DisName and dispatches on SelectedChartType to a
 * builder. Because the builders run off the UI thread, every series creation and bound-property
 * assignment goes through the application dispatcher.
 */
using DradaZo;
using System.Windows;
using System.Windows.Media;
using ElraDor.Helper;
using ElraDor.Model.LiveChartsModel;
using System.Collections.ObjectModel;
using LiveCharts;
using LiveCharts.Defaults;
using System;
using LiveCharts.Wpf;
using ElraDor.WPFWindow;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis
{
    public class ChartAnalysisViewModel : RCBaseViewModel
    {
        private double fontSize;
        /// <summary>
        /// Read by LoadedCommand's can-execute predicate, which turns false once this is set on the
        /// first load.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Written by FillData on a worker thread and read by UpdateChart and RefreshUI. It keeps
        /// the last table until a later query returns one.
        /// </summary>
        private DataTable dataTable;
        private Entities.zbtxfx_info selectedZB;
        /// <summary>
        /// Holds the rows from the sys_dict query in InitYearCollection. ZBColection is built from
        /// this list.
        /// </summary>
        private List<Entities.zbtxfx_info> zbInfoList;
        private ObservableCollection<Entities.zbtxfx_info> zbLists;
        private string selectedYear;
        private ObservableCollection<string> yearCollection;
        private ColorsCollection colors1;
        private ChartStyle selectedChartType;
        private bool isYearSelectionVisible;
        private bool isLineChatEnabled;
        private SeriesCollection lineCollection1;
        private ObservableCollection<string> lineLabels;
        private bool isPieEnabled;
        private SeriesCollection pieCollection1;
        private ObservableCollection<LegendModel> legendModels1;
        private bool isStackedColumnEnabled;
        private SeriesCollection stackedColumnCollection;
        private ObservableCollection<string> stackedColumnLabels;
        /// <summary>
        /// Copied into each series when GetDefaultLineSeriesCollection builds it, so it must be set
        /// before any chart is built. InitColors sets it first for that reason.
        /// </summary>
        private Func<ChartPoint, string> pointLabel;

        public Entities.zbtxfx_info SelectedZB
        {
            get
            {
                return selectedZB;
            }
            set
            {
                selectedZB = value;
                RaisePropertyChanged("SelectedZB");
            }
        }

        public ObservableCollection<Entities.zbtxfx_info> ZBColection
        {
            get
            {
                return zbLists;
            }
            set
            {
                zbLists = value;
                base.RaisePropertyChanged("ZBColection");
            }
        }

        public string SelectedYear
        {
            get
            {
                return selectedYear;
            }
            set
            {
                selectedYear = value;
                RaisePropertyChanged("SelectedYear");
            }
        }

        public ObservableCollection<string> YearCollection
        {
            get
            {
                return yearCollection;
            }
            set
            {
                yearCollection = value;
                base.RaisePropertyChanged("YearCollection");
            }
        }

        public ColorsCollection Colors1
        {
            get
            {
                return colors1;
            }
            set
            {
                colors1 = value;
                RaisePropertyChanged("Colors1");
            }
        }

        public ChartStyle SelectedChartType
        {
            get { return selectedChartType; }
            set
            {
                selectedChartType = value;
                RaisePropertyChanged("SelectedChartType");
            }
        }

        public bool IsYearSelectionVisible
        {
            get
            {
                return isYearSelectionVisible;
            }
            set
            {
                isYearSelectionVisible = value;
                RaisePropertyChanged("IsYearSelectionVisible");
            }
        }

        public bool IsLineChatEnabled
        {
            get
            {
                return isLineChatEnabled;
            }
            set
            {
                isLineChatEnabled = value;
                RaisePropertyChanged("IsLineChatEnabled");
            }
        }

        public SeriesCollection LineCollection1
        {
            get
            {
                return lineCollection1;
            }
            set
            {
                lineCollection1 = value;
                RaisePropertyChanged("LineCollection1");
            }
        }

        public ObservableCollection<string> LineLabels
        {
            get
            {
                return lineLabels;
            }
            set
            {
                lineLabels = value;
                base.RaisePropertyChanged("LineLabels");
            }
        }

        public bool IsPieEnabled
        {
            get
            {
                return isPieEnabled;
            }
            set
            {
                isPieEnabled = value;
                RaisePropertyChanged("IsPieEnabled");
            }
        }

        public SeriesCollection PieCollection1
        {
            get
            {
                return pieCollection1;
            }
            set
            {
                pieCollection1 = value;
                RaisePropertyChanged("PieCollection1");
            }
        }

        public ObservableCollection<LegendModel> LegendModels1
        {
            get
            {
                return legendModels1;
            }
            set
            {
                legendModels1 = value;
                base.RaisePropertyChanged("LegendModels1");
            }
        }

        public bool IsStackedColumnEnabled
        {
            get
            {
                return isStackedColumnEnabled;
            }
            set
            {
                isStackedColumnEnabled = value;
                RaisePropertyChanged("IsStackedColumnEnabled");
            }
        }

        public SeriesCollection StackedColumnCollection
        {
            get
            {
                return stackedColumnCollection;
            }
            set
            {
                stackedColumnCollection = value;
                RaisePropertyChanged("StackedColumnCollection");
            }
        }

        public ObservableCollection<string> StackedColumnLabels
        {
            get
            {
                return stackedColumnLabels;
            }
            set
            {
                stackedColumnLabels = value;
                base.RaisePropertyChanged("StackedColumnLabels");
            }
        }

        public Func<ChartPoint, string> PointLabel
        {
            get
            {
                return pointLabel;
            }
            set
            {
                pointLabel = value;
                base.RaisePropertyChanged("PointLabel");
            }
        }

        /// <summary>
        /// A new command object is created on each get, but the isLoaded flag lives on the view
        /// model, so the predicate turns false after the first run.
        /// </summary>
        public ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter> LoadedCommand
        {
            get
            {
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(
                    (p) =>
                    {
                        isLoaded = true;
                        InitColors();
                    },
                    (p) =>
                    {
                        return !isLoaded;
                    });
            }
        }

        public ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter> SelectionChartTypeCommand
        {
            get
            {
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>(
                        (p) =>
                        {
                            UpdateChart();
                        }
                    );
            }
        }

        /// <summary>
        /// Opens the indicator-selection dialog with the command parameter as its owner window.
        /// ShowDialog blocks until the dialog closes.
        /// </summary>
        public ElraDor.Helper.RelayCommand<object> BtnAddZBCommand
        {
            get
            {
                return new RelayCommand<object>((p) =>
                {
                    WinWebBrowser win = new WinWebBrowser();
                    AddZBViewModel vm = new AddZBViewModel();
                    vm.thisWin = win;
                    win.Title = "指标选择";
                    win.Width = 620;
                    win.Height = 500;
                    win.Owner = p as Window;
                    win.DataContext = vm;
                    vm.Init(2);
                    win.ShowDialog();

                    // When the dialog reports isDownLoad, InitColors reloads the indicator list,
                    // which resets SelectedZB to the first entry.
                    if (vm.isDownLoad)
                    {
                        InitColors();
                    }
                });
            }
        }

        public ElraDor.Helper.RelayCommand<object> SelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>((p) =>
                {
                    try
                    {
                        // An empty ShowType enables all three chart types. A null SelectedZB or a
                        // null ShowType throws here, and the catch below logs it.
                        if (SelectedZB.ShowType.Contains(SHOW_TYPE.STACKED_COLUMN_ABLE) || SelectedZB.ShowType == "")
                        {
                            IsStackedColumnEnabled = true;
                        }
                        if (SelectedZB.ShowType.Contains(SHOW_TYPE.LINE_ABLE) || SelectedZB.ShowType == "")
                        {
                            IsLineChatEnabled = true;
                        }
                        if (SelectedZB.ShowType.Contains(SHOW_TYPE.PIE_ABLE) || SelectedZB.ShowType == "")
                        {
                            IsPieEnabled = true;
                        }

                        // FillData runs on the thread pool. The continuation below has no
                        // scheduler argument, so UpdateChart also runs off the UI thread, which is
                        // why the builders marshal through the dispatcher.
                        Task<bool> task = Task.Factory.StartNew<bool>(FillData);

                        task.ContinueWith((r) =>
                        {
                            // A false result means no indicator was selected, so no chart is
                            // drawn.
                            if ((r.IsCompleted) && r.Result)
                            {
                                UpdateChart();
                            }
                        });

                    }
                    catch (Exception ex)
                    {

                        CommonFunctions.WriteExceptionLog(ex, ">>>ChartAnalysisViewModel.SelectionChangedCommand");
                    }
                });
            }
        }

        /// <summary>
        /// point.Instance is the ObservableValue behind the point, read through dynamic. For
        /// example, a Value of 12.5 yields the label "12.5". Any failure gives an empty label.
        /// </summary>
        private string indicatorValueFormatter(ChartPoint point)
        {
            try
            {
                return (string)((dynamic)point.Instance).Value.ToString();
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-running this also replaces the palette and PointLabel. Series that already exist keep
        /// the formatter they were built with.
        /// </summary>
        private void InitColors()
        {
            this.PointLabel = indicatorValueFormatter;
            ColorsCollection colors = new ColorsCollection();
            colors.Add((Color)ColorConverter.ConvertFromString("#22acc5"));
            colors.Add((Color)ColorConverter.ConvertFromString("#39598a"));
            colors.Add((Color)ColorConverter.ConvertFromString("#004f97"));
            colors.Add((Color)ColorConverter.ConvertFromString("#25252d"));
            Colors1 = colors;
            // Started without awaiting, so this method returns before the lists are filled.
            Task.Factory.StartNew(InitYearCollection);
        }

        /// <summary>
        /// Rebuilds from the cached dataTable without running the query again.
        /// </summary>
        public override void RefreshUI()
        {
            this.UpdateChart();
        }

        /// <summary>
        /// Returns false only when no indicator is selected. A null DataSet or a null Tables
        /// collection still returns true and leaves the previous table in place, so the chart is
        /// redrawn from older data.
        /// </summary>
        private bool FillData()
        {
            if (SelectedZB == null)
            {
                return false;
            }
            string sql = SelectedZB.Query;
            DataSet ds = _bizLogic.QueryTable(sql);
            if (ds == null)
            {
                return true;
            }
            if (ds.Tables == null)
            {
                return true;
            }
            dataTable = ds.Tables[0];
            return true;
        }

        /// <summary>
        /// Builds one series of any LiveCharts type with a parameterless constructor. FontSize is
        /// applied only when fontSize is positive; otherwise the series default stays.
        /// </summary>
        private T GetDefaultLineSeriesCollection<T>(string zbName, IChartValues values, bool labels = true) where T : Series, new()
        {
            T series = new T();
            series.Title = zbName;
            series.Values = values;
            series.DataLabels = labels;
            series.LabelPoint = PointLabel;
            if (fontSize > 0)
            {
                series.FontSize = fontSize;
            }
            series.FontWeight = FontWeights.Normal;
            return series;
        }

        /// <summary>
        /// For each map entry, reads column item.Key from every row, converts it through its string
        /// form to double, and titles the series item.Value. For example, with DisCol "a,b" and 3
        /// rows, you get two column series of 3 values each plus 3 axis labels.
        /// </summary>
        private void InitColumnChatds(DataTable dt, Dictionary<string, string> chatData)
        {
            SeriesCollection series = new SeriesCollection();

            foreach (KeyValuePair<string, string> item in chatData)
            {
                IChartValues obV = new ChartValues<ObservableValue>(
                    from p in dt.AsEnumerable()
                    select new ObservableValue()
                    {
                        Value = CommonFunctions.ToDouble(p[item.Key].ToString())
                    });
                // The series object is created inside the dispatcher call, so it is made on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    series.Add(GetDefaultLineSeriesCollection<ColumnSeries>(item.Value, obV));
                }
                ));
            }
            // The first column of each row gives the X-axis labels, in row order, one per value.
            var datalabels = (from p in dt.AsEnumerable() select p[0].ToString()).ToList();
            // Labels and collection are assigned together on the UI thread, after every series has
            // been added.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                StackedColumnLabels = new ObservableCollection<string>(datalabels);
                StackedColumnCollection = series;
            }
            ));
        }

        private void InitBarChart(DataTable dt, Dictionary<string, string> chatData)
        {
        }

        /// <summary>
        /// Serves ChartStyle.Line. It builds the same column series as InitColumnChatds but
        /// publishes them to LineLabels and LineCollection1.
        /// </summary>
        private void InitBar(DataTable dt, Dictionary<string, string> chatData)
        {
            SeriesCollection series = new SeriesCollection();

            foreach (KeyValuePair<string, string> item in chatData)
            {
                IChartValues obV = new ChartValues<ObservableValue>(
                    from p in dt.AsEnumerable()
                    select new ObservableValue()
                    {
                        Value = CommonFunctions.ToDouble(p[item.Key].ToString())
                    });
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    series.Add(GetDefaultLineSeriesCollection<ColumnSeries>(item.Value, obV));
                }
                ));
            }

            var datalabels = (from p in dt.AsEnumerable() select p[0].ToString()).ToList();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                LineLabels = new ObservableCollection<string>(datalabels);
                LineCollection1 = series;
            }
            ));
        }

        private void UpdateChart()
        {
            // The field is copied once so that a FillData running at the same time cannot swap the
            // table halfway through a build. If no load has finished yet, dt is null and no chart
            // is built.
            DataTable dt = dataTable;
            // Copied for the same reason as dt, so a selection change during the build cannot mix
            // two indicators.
            Entities.zbtxfx_info selectedZB = this.SelectedZB;
            if (selectedZB != null && dt != null)
            {
                // Pairs by position. For example, DisCol "a,b" with DisName "A,B" gives {a: A, b:
                // B}. A repeated column name makes Add throw, and a DisName with fewer entries
                // throws an index error.
                string[] zbColumns = selectedZB.DisCol.Split(',');
                string[] zbHeaderColumns = selectedZB.DisName.Split(',');
                Dictionary<string, string> chatData = new Dictionary<string, string>(zbColumns.Count());
                for (int i = 0; i < zbColumns.Count(); i++)
                {
                    chatData.Add(zbColumns[i], zbHeaderColumns[i]);
                }
                {
                    // A ChartStyle value without a case here leaves every chart unchanged.
                    switch (SelectedChartType)
                    {
                        case ChartStyle.StackedColumn:
                            {
                                InitColumnChatds(dt, chatData);
                                break;
                            }
                        case ChartStyle.Line:
                            {
                                InitBar(dt, chatData);
                                break;
                            }
                        case ChartStyle.Pie:
                            {
                                InitBarChart(dt, chatData);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Runs synchronously, so the calling worker thread blocks until the action finishes on the
        /// UI thread.
        /// </summary>
        public void DispatcherInvoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        private void InitYearCollection()
        {
            try
            {
                // Wait blocks the worker until WaitImg is set on the UI thread. The 80 ms sleep
                // then pauses before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                })).Wait();
                Thread.Sleep(80);

                List<string> years = new List<string>();
                // Produces the fixed range 2010 through 2019, ten strings in ascending order, so
                // SelectedYear starts at "2010".
                for (int i = 0; i < 10; i++)
                {
                    years.Add((2010 + i).ToString());
                }

                // Maps sys_dict rows of type DataFilter_Year onto the indicator entity, ordered by
                // b descending.
                zbInfoList = _bizLogic.QueryData<Entities.zbtxfx_info>("select distinct(b) as 'ID',YearName from sys_dict where type='DataFilter_Year' order by b desc").ToList();

                // Replaces all the bound lists in one UI-thread call. SelectedZB becomes null when
                // the query returns no rows.
                DispatcherInvoke(new Action(() =>
                {
                    YearCollection = new ObservableCollection<string>(years);
                    SelectedYear = YearCollection.FirstOrDefault();
                    ZBColection = new ObservableCollection<Entities.zbtxfx_info>(zbInfoList);
                    SelectedZB = ZBColection.FirstOrDefault();
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                // Clears the wait indicator on failure so it does not stay visible, then logs the
                // exception.
                DispatcherInvoke(new Action(() =>
                {
                    WaitImg = false;
                }));
                CommonFunctions.WriteExceptionLog(ex, ">>>ChartAnalysisViewModel.InitYearCollection");
            }
        }
    }
}
