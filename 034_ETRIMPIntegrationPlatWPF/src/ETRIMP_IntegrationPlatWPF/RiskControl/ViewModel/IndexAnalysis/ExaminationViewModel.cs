/*
 * Loads indicator records with one database query, splits them by sub-group into three observable
 * collections, and runs each enabled indicator's check query on a background task. Items move
 * through Waiting, Checking and a success or error state, and progress is updated on the UI
 * thread. LoadedCommand starts the first background load. StartChecking either starts a run or
 * cancels the current one through the shared cancellation source. BtnStartAllCommand re-enables
 * every loaded record. _zbInfoList is the single source that the collections and section
 * visibilities are rebuilt from, and a dispatcher timer drives the spinner angles while a run is
 * active.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Entities;
using ElraDor.WPFWindow;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.IndexAnalysis
{
    /// <summary>
    /// 以下为数据校验
    /// 数据自动校验功能
    /// </summary>
    public class ExaminationViewModel : RCBaseViewModel
    {
        #region 属性

        /// <summary>
        /// True from the start of a run until its continuation finishes on the UI thread; while
        /// true, StartChecking treats a press as a stop and BtnStartAllCommand cannot execute.
        /// </summary>
        private bool _IsChecking;

        public bool IsChecking
        {
            get { return _IsChecking; }
            set { _IsChecking = value; RaisePropertyChanged("IsChecking"); }
        }

        /// <summary>
        /// Each collection holds one ExaminationModel per loaded record of one sub-group;
        /// RefreshCollections replaces an instance when its group is present, so views follow
        /// through the setter's change notification.
        /// </summary>
        private ObservableCollection<ExaminationModel> _ExaminationBaseColection;
        private ObservableCollection<ExaminationModel> _DataAnalysisColection;
        private ObservableCollection<ExaminationModel> _YwAnalysisColection;
  

        public ObservableCollection<ExaminationModel> ExaminationBaseColection
        {
            get { return _ExaminationBaseColection; }
            set { _ExaminationBaseColection = value; RaisePropertyChanged("ExaminationBaseColection"); }
        }

        public ObservableCollection<ExaminationModel> DataAnalysisColection
        {
            get { return _DataAnalysisColection; }
            set { _DataAnalysisColection = value; RaisePropertyChanged("DataAnalysisColection"); }
        }

        public ObservableCollection<ExaminationModel> YwAnalysisColection
        {
            get { return _YwAnalysisColection; }
            set { _YwAnalysisColection = value; RaisePropertyChanged("YwAnalysisColection"); }
        }


        /// <summary>
        /// Number of all loaded records, disabled ones included.
        /// </summary>
        private int _ZbTotalCount;

        public int ZbTotalCount
        {
            get { return _ZbTotalCount; }
            set { _ZbTotalCount = value; RaisePropertyChanged("ZbTotalCount"); }
        }

        /// <summary>
        /// Set only after a run that completes normally, to the number of items that ended in
        /// ErrorItem.
        /// </summary>
        private int _AbnormalCount;

        public int AbnormalCount
        {
            get { return _AbnormalCount; }
            set { _AbnormalCount = value; RaisePropertyChanged("AbnormalCount"); }
        }

        private string _BtnCheckContent;

        public string BtnCheckContent
        {
            get { return _BtnCheckContent; }
            set { _BtnCheckContent = value; RaisePropertyChanged("BtnCheckContent"); }
        }

        /// <summary>
        /// Status text bound to the view: a waiting message during a run, the summary afterwards,
        /// or empty after a stopped run.
        /// </summary>
        private string _TJResultMsg;

        public string TJResultMsg
        {
            get { return _TJResultMsg; }
            set { _TJResultMsg = value; RaisePropertyChanged("TJResultMsg"); }
        }

        /// <summary>
        /// Arc end in degrees, changed 3 at a time by OnAnimationTick and reset to 0 when a run
        /// starts.
        /// </summary>
        private double _EndAngle;

        public double EndAngle
        {
            get { return _EndAngle; }
            set { _EndAngle = value; RaisePropertyChanged("EndAngle"); }
        }

        private double _StartAngle;

        public double StartAngle
        {
            get { return _StartAngle; }
            set { _StartAngle = value; RaisePropertyChanged("StartAngle"); }
        }

        private bool _IsAnimationVisible;

        public bool IsAnimationVisible
        {
            get { return _IsAnimationVisible; }
            set { _IsAnimationVisible = value; RaisePropertyChanged("IsAnimationVisible"); }
        }

        /// <summary>
        /// Colour name as a string: Transparent when a run starts or ends with errors, Green when
        /// all pass, empty after a stopped run.
        /// </summary>
        private string _BrushString;

        public string BrushString
        {
            get { return _BrushString; }
            set { _BrushString = value; RaisePropertyChanged("BrushString"); }
        }

        /// <summary>
        /// Percentage from 0 to 100 of enabled items already checked in the current run.
        /// </summary>
        private double _ProgressValue;

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; RaisePropertyChanged("ProgressValue"); }
        }

        private Visibility _ExaminationBaseVisibility;

        public Visibility ExaminationBaseVisibility
        {
            get { return _ExaminationBaseVisibility; }
            set { _ExaminationBaseVisibility = value; RaisePropertyChanged("ExaminationBaseVisibility"); }
        }

        private Visibility _DataAnalysisVisibility;

        public Visibility DataAnalysisVisibility
        {
            get { return _DataAnalysisVisibility; }
            set { _DataAnalysisVisibility = value; RaisePropertyChanged("DataAnalysisVisibility"); }
        }

        private Visibility _YwAnalysisVisibility;

        public Visibility YwAnalysisVisibility
        {
            get { return _YwAnalysisVisibility; }
            set { _YwAnalysisVisibility = value; RaisePropertyChanged("YwAnalysisVisibility"); }
        }

        /// <summary>
        /// Visible when any loaded record has IsStart false, Hidden otherwise; ResetCheckRecords
        /// collapses it after a successful reset.
        /// </summary>
        private Visibility _BtnStartAllVisibility;

        public Visibility BtnStartAllVisibility
        {
            get { return _BtnStartAllVisibility; }
            set { _BtnStartAllVisibility = value; RaisePropertyChanged("BtnStartAllVisibility"); }
        }

        #endregion

        #region Command
        /// <summary>
        /// Can execute only until _isLoaded is set, so this command loads records once; later
        /// reloads come from the add-indicator window.
        /// </summary>
        public RelayCommand<ExCommandParameter> LoadedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((b) =>
                {
                    _isLoaded = true;
                    UpdateCheckRecords();
                }, (b1) =>
                {
                    return !_isLoaded;
                });
            }
        }

        /// <summary>
        /// Set when a stop is requested so StartChecking cannot execute again until the cancelled
        /// run's continuation clears it.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// A new source is created for each run; the stop branch cancels the one belonging to the
        /// run in progress.
        /// </summary>
        private CancellationTokenSource cts;
        private DispatcherTimer _timer;
        private bool _isLoaded;

        /// <summary>
        /// Spinner state: _isReverse picks which arc end moves every tick, and _stepCount counts
        /// ticks from 1 to 5 for the slower end.
        /// </summary>
        private bool _isReverse;

        private int _stepCount;

        /// <summary>
        /// Records from the last load; RefreshCollections, RefreshVisibility and ResetCheckRecords
        /// all read or change this list.
        /// </summary>
        private List<ckzbxf_info> _zbInfoList;
        #region 开始校验
        /// <summary>
        /// A press while idle starts a run over all enabled items; a press while checking requests
        /// cancellation and returns at once, leaving cleanup to the run's continuation.
        /// </summary>
        public RelayCommand<ExCommandParameter> StartChecking
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((b) =>
                {
                    if (IsChecking)
                    {
                        // Cancellation is seen only between indicators: the item being checked
                        // finishes first, and the exception it raises ends the task as Canceled,
                        // so the continuation sees a cancelled task.
                        cts.Cancel();
                        _isRunning = true;
                        return;
                    }
                    // These UI changes run on the UI thread before the background task exists, so
                    // the spinner and the Stop caption show immediately.
                    TJResultMsg = "正在校验，请稍候";
                    IsChecking = true;
                    StartAnimation();
                    BtnCheckContent = "停止";
                    cts = new CancellationTokenSource();

                    // ee is a lazy query: every enumeration re-reads the three collections and
                    // re-applies the IsEnabled filter, so the reset to Waiting, the count, the
                    // loop and the summary each enumerate it again.
                    IEnumerable<ExaminationModel> ee = ExaminationBaseColection.Concat(DataAnalysisColection).Concat(YwAnalysisColection);
                    ee = ee.Where((a) => { return a.IsEnabled; });
                    ee.ToList().ForEach((a) => { a.ItemState = ItemState.Waiting; });

                    // j is the number of enabled items and i the number already started; for
                    // example, with 4 enabled items the progress values are 25, 50, 75 and 100.
                    double j = ee.Count(), i = 0;
                    double progress = 0;

                    // Because the token is also passed to StartNew, a cancellation before the task
                    // begins leaves it Canceled without running the loop.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            foreach (var b1 in ee)
                            {
                                // The exception thrown here is rethrown by the catch below, so a
                                // stopped run ends the task as Canceled rather than being logged
                                // as a check error.
                                if (cts.IsCancellationRequested) { cts.Token.ThrowIfCancellationRequested(); }

                                // i is incremented before dividing, so the last item reports
                                // exactly 100; with no enabled items the loop body never runs and
                                // nothing is divided by zero.
                                progress = ++i / j * 100;
                                // Runs the check on this background thread, while state changes
                                // are made through blocking dispatcher calls, so items are checked
                                // one at a time.
                                UpdateItemState(b1, progress, CheckItem);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception e1)
                        {
                            // Any other exception is logged and swallowed, so the task still
                            // completes normally and the summary counts only items that had
                            // already finished.
                            CommonFunctions.WriteExceptionLog(e1, "数据校验出错!");
                        }
                    }, cts.Token).ContinueWith((task) => 
                    {
                        // Both values stay empty for a stopped or failed run, which clears the
                        // previous summary text and brush on the UI.
                        string resultMsg = string.Empty;
                        string brushString = string.Empty;
                        // The summary and the saved statistics are produced only for a task that
                        // completed normally. A stopped run ends as Canceled and skips this
                        // branch.
                        if (!task.IsFaulted && !task.IsCanceled && task.IsCompleted)
                        {
                            // Items left in Waiting or Checking by a check error count as neither
                            // success nor failure, so the total can be smaller than the number of
                            // enabled items.
                            int successCount = ee.Where((a) => { return a.ItemState == ItemState.SuccessItem; }).Count();
                            AbnormalCount = ee.Where((a) => { return a.ItemState == ItemState.ErrorItem; }).Count();
                            // For example, 5 successes and 2 errors give a total of 7 followed by
                            // the error count of 2 and a prompt to view details.
                            resultMsg = string.Format("共校验指标{0}项，", successCount + AbnormalCount);
                            if (AbnormalCount > 0)
                            {
                                resultMsg = string.Concat(resultMsg, "错误数", AbnormalCount, "，请查看详细数据");
                                brushString = "Transparent";
                            }
                            else
                            {
                                resultMsg = resultMsg + "全部校验通过";
                                brushString = "Green";
                            }
                            // The statistics are saved from the continuation thread before the UI
                            // is updated; the SQL comes from _bizLogic with the total and error
                            // counts.
                            _bizLogic.ExecuteSql(_bizLogic.GetSaveTjfsSql(successCount + AbnormalCount, AbnormalCount, ""));
                        }
                        // All bound properties are changed on the UI thread, and IsChecking is
                        // cleared last so the commands see the run as finished.
                        DispatcherInvoke(() =>
                        {
                            TJResultMsg = resultMsg;
                            BrushString = brushString;
                            BtnCheckContent = "重新开始全部数据校验";
                            // Only a stopped run set this flag, so only then is StartChecking's
                            // can-execute state re-evaluated.
                            if (_isRunning)
                            {
                                _isRunning = false;
                                StartChecking.RaiseCanExecuteChanged();
                            }
                            StopAnimation();
                            IsChecking = false;
                            BtnStartAllCommand.RaiseCanExecuteChanged();
                        });
                    });
                }, (b) =>
                {
                    // Disabled between a stop request and the end of the cancelled run.
                    return !_isRunning;
                });
            }
        }
        #region 进度条显示
        /// <summary>
        /// Uses synchronous Invoke, so a background caller waits until the action has run on the UI
        /// thread; a call from the UI thread runs the action directly.
        /// </summary>
        public void DispatcherInvoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        
        #endregion
        #region 打开窗口显示
        /// <summary>
        /// Opens a modal window owned by the window passed as the command parameter and reloads the
        /// records only if its view model reports isDownLoad after closing.
        /// </summary>
        public RelayCommand<object> BtnAddZBCommand
        {
            get
            {
                return new RelayCommand<object>((b) =>
                {
                    WinWebBrowser thisWin = new WinWebBrowser();
                    thisWin.Owner = b as Window;
                    thisWin.Title = "买断溯源指标修改";
                    thisWin.Width = 620;
                    thisWin.Height = 500;
                    AddZBViewModel AGD = new AddZBViewModel();
                    thisWin.DataContext = AGD;
                    AGD.thisWin = thisWin;
                    AGD.Init(1);
                    // ShowDialog blocks until the window closes, so the reload check sees the
                    // final isDownLoad value.
                    thisWin.ShowDialog();
                    if(AGD.isDownLoad)
                     UpdateCheckRecords();
                });
            }
        }
        #endregion

        /// <summary>
        /// Executable only while idle and when at least one item in the three collections is
        /// disabled.
        /// </summary>
        public RelayCommand BtnStartAllCommand
        {
            get{ return new RelayCommand(()=> { ResetCheckRecords(); },
                ()=> { return !IsChecking && (ExaminationBaseColection.Concat(DataAnalysisColection).Concat(YwAnalysisColection).FirstOrDefault(a => a.IsEnabled == false) != null); });}
        }

        #endregion

        #endregion
        #region Functions
        public override void RefreshUI()
        {
        }

        #region 更新信息
        /// <summary>
        /// Starts the load without awaiting it; LoadCheckRecords handles its own exceptions.
        /// </summary>
        private void UpdateCheckRecords()
        {
            Task.Factory.StartNew(LoadCheckRecords);
        }

        private void RefreshCommands()
        {
            BtnStartAllCommand.RaiseCanExecuteChanged();
            StartChecking.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Runs on the UI thread as the BtnStartAllCommand action; nothing changes locally unless
        /// the update affects at least one row.
        /// </summary>
        private void ResetCheckRecords()
        {
            try
            {
                // Clears errorDs for every indicator row of type zb in the table.
                string sql = "update ckzbxf_info set errorDs=null where queryType='zb'";
                int conut = _bizLogic.ExecuteSql(sql);
                if (conut > 0)
                {
                    // Local records are marked started to match, and the collections are rebuilt
                    // from them without a new database query.
                    _zbInfoList.ForEach((b) => { b.IsStart = true; });
                    RefreshCollections();
                    BtnStartAllVisibility = Visibility.Collapsed;
                }
            }
            catch (Exception e1)
            {
                CommonFunctions.WriteExceptionLog(e1, "数据质量检核窗口：重新启用指标出错!");
            }
        }

        //这个函数把获取到的更新信息刷新到主界面
        private void LoadCheckRecords()
        {
            try
            {
                // Wait on the returned operation blocks until the wait indicator is set on the UI
                // thread, before the query begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);
                // Only rows of query type zb for one result table are loaded, ordered by code then
                // sub-group; that order carries into each collection.
                _zbInfoList = _bizLogic.QueryData<ckzbxf_info>(@"select a.queryType, a.query,  a.subGroup,  b.caption,  b.tID, b.code, b.exp,  d.text qeText,  a.forEachProName,  f.dlName forEachProCaption,  a.uiCode,  a.testValue,  b.disName,  b.disCol,  b.fix,  e.levCode, a.varValue,  c.tableName tableName,  b.colDec colDec,  b.subGroup subGrou from zbkm_info a inner join zbqeb_info b on a.queryType = b.tType and a.query = b.qeb left join ywb_info c   on a.area = c.busiArea and a.faceCode = c.busiFace  left join qeb_info d  on a.queryType = d.qeType and b.qeb=d.qeb left join zblevdn_info e on a.varName = e.levVal left join forpro_info f on a.forEachProName=f.dlPro left join zbsxdn_info g on a.code = g.code where b.disName is not null and a.queryType = 'zb' and c.tableName='fr_jrjgtjh_zby' order by a.code, a.subGroup").ToList();
                // The collections and visibilities are built in one UI call, and commands are
                // refreshed and the wait indicator hidden in a second; if the first call throws,
                // the catch block still hides the indicator.
                DispatcherInvoke(() =>
                {
                    ZbTotalCount = _zbInfoList.Count;
                    RefreshCollections();
                    RefreshVisibility();
                });
                DispatcherInvoke(() =>
                {
                    RefreshCommands();
                    WaitImg = false;
                });
            }
            catch (Exception e1)
            {
                DispatcherInvoke(() =>
                {
                    RefreshCommands();
                    WaitImg = false;
                });
                CommonFunctions.WriteExceptionLog(e1, "数据质量检核窗口：获取主界面指标出错!");
            }
        }

        /// <summary>
        /// Each section is shown only while its collection has items.
        /// </summary>
        private void RefreshVisibility()
        {
            if (ExaminationBaseColection.Count() > 0)
            {
                ExaminationBaseVisibility = Visibility.Visible;
              
            }
            else
            {
                ExaminationBaseVisibility = Visibility.Collapsed;
            }
            if (DataAnalysisColection.Count() > 0)
            {
                DataAnalysisVisibility = Visibility.Visible;
               
            }
            else
            {
                DataAnalysisVisibility = Visibility.Collapsed;
            }
            if (YwAnalysisColection.Count() > 0)
            {
                YwAnalysisVisibility = Visibility.Visible;
               
            }
            else
            {
                YwAnalysisVisibility = Visibility.Collapsed;
            }
            // Records with IsStart false are the disabled ones that the start-all button can
            // re-enable.
            var kk = _zbInfoList.Where((a1)=> { return !a1.IsStart; });

            if (kk.Count() > 0)
            {
                BtnStartAllVisibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the button's layout space, whereas ResetCheckRecords uses
                // Collapsed.
                BtnStartAllVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Must run on the UI thread because it clears and replaces bound collections; it copies
        /// IsStart into each item's IsEnabled.
        /// </summary>
        private void RefreshCollections()
        {
            // Clearing first leaves a section empty, not stale, when its sub-group is absent from
            // the new data.
            ExaminationBaseColection.Clear();
            DataAnalysisColection.Clear();
            YwAnalysisColection.Clear();
            var gs = _zbInfoList.GroupBy((a) =>
            {
                return (a).SubGroup;
            });
            // GroupBy yields each sub-group once, so each collection is replaced at most once;
            // keys matching none of the three table types are ignored.
            foreach (IGrouping<string, ckzbxf_info> g in gs)
            {
                switch (g.Key)
                {
                    case TableType.Zb:
                        {
                            // Re-filtering the full list gives the same records as the group g, in
                            // the same order.
                            var zb_infos = _zbInfoList.Where(a1 => { return a1.SubGroup == g.Key; });
                            ExaminationBaseColection = new ObservableCollection<ExaminationModel>(zb_infos.Select((b) => { return new ExaminationModel() { Zb_info = b, Title = b.Caption, IsEnabled = b.IsStart }; }));
                            break;
                        }
                    case TableType.DataAnalysis:
                        {
                            var zb_infos = _zbInfoList.Where(a1 => { return a1.SubGroup == g.Key; });
                            DataAnalysisColection = new ObservableCollection<ExaminationModel>(zb_infos.Select((b) => { return new ExaminationModel() { Zb_info = b, Title = b.Caption, IsEnabled = b.IsStart }; }));
                            break;
                        }
                    case TableType.YwAnalysis:
                        {
                            var zb_infos = _zbInfoList.Where(a1 => { return a1.SubGroup == g.Key; });
                            YwAnalysisColection = new ObservableCollection<ExaminationModel>(zb_infos.Select((b) => { return new ExaminationModel() { Zb_info = b, Title = b.Caption, IsEnabled = b.IsStart }; }));
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        #endregion

        #region 动态进度
        /// <summary>
        /// 更新动态输出
        /// </summary>
        /// <param name="b"></param>
        /// <param name="progress"></param>
        /// <param name="b1"></param>
        private void UpdateItemState(ExaminationModel b, double progress, Func<ExaminationModel, bool> b1)
        {
            // Marks the item Checking before the check starts and waits until that change is
            // applied on the UI thread.
            DispatcherInvoke(() =>
            {
                b.ItemState = ItemState.Checking;
            });

            // With no check function the result stays false and the item is marked ErrorItem.
            bool bRe = false;
            if (b1!=null) { bRe = b1(b); }
            // The item's result and the overall progress are applied together in one UI call after
            // the check returns.
            DispatcherInvoke(() =>
            {
                if (bRe) { b.ItemState = ItemState.SuccessItem; } else { b.ItemState = ItemState.ErrorItem; }
                ProgressValue = progress;
            });
        }

        /// <summary>
        /// Returns true only when the first result table has no rows. A null result or a result
        /// with no tables returns false, and so does a table with rows, which is also stored on the
        /// item with readable captions.
        /// </summary>
        private bool CheckItem(ExaminationModel item)
        {
            // Adds two seconds per item, so a run over 10 enabled items takes at least 20 seconds.
            Thread.Sleep(2000);
            DataSet ds = new DataSet();
            // Items with tID rdbg use a dedicated data call; all other items run their own Query
            // text.
            if (item.Zb_info.tID == "rdbg")
            {
                ds = _bizLogic.Zbtj_Rdbg();
            }
            else
            {
                ds = _bizLogic.QueryTable(item.Zb_info.Query);
            }
            if (ds == null) { return false; }
            if (ds.Tables.Count == 0) { return false; }
            if (ds.Tables[0].Rows.Count <= 0) { return true; }
            // An empty DisName counts as an error without storing the rows on the item.
            if (item.Zb_info.DisName == "") { return false; }

            // Column names and captions are paired by index, so DisCol "a,b" with DisName "x,y"
            // captions column a as x; listed columns missing from the table are skipped, and
            // DisName needs at least as many entries as DisCol.
            string[] disCols = item.Zb_info.DisCol.Split(new char[] { ',' });
            string[] disNames = item.Zb_info.DisName.Split(new char[] { ',' });
            for (int o = 0; o < disCols.Length; o++)
            {
                if (ds.Tables[0].Columns.Contains(disCols[o]))
                {
                    ds.Tables[0].Columns[disCols[o]].Caption = disNames[o];
                }
            }
            // The captioned rows are kept on the item for the detailed error view.
            item.ErrorDs = ds;
            return false;
        }
        #endregion
        /// <summary>
        /// Creates the timer on first use, then starts it and resets the angles, progress and brush
        /// for a new run; _stepCount and _isReverse carry over from the previous run.
        /// </summary>
        void StartAnimation()
        {
            if (_timer == null)
            {
                CreateTimer();
            }
            _timer.Start();
            StartAngle = 0;
            EndAngle = 0;
            ProgressValue = 0;
            BrushString = "Transparent";
            IsAnimationVisible = true;
        }

        void CreateTimer()
        {
            _timer = new DispatcherTimer();
            // A 10 ms interval gives about 100 ticks a second; OnTimerTick is attached but has an
            // empty body.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            _timer.Tick += new EventHandler(OnAnimationTick);
            _timer.Tick += new EventHandler(OnTimerTick);
        }

        /// <summary>
        /// Stops the timer but keeps the current angles until the next StartAnimation.
        /// </summary>
        void StopAnimation()
        {
            if (_timer != null)
            {
                _timer.Stop();
            }
            IsAnimationVisible = false;
        }

        void OnTimerTick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Advances the spinner arc. Going forward, the end moves 3 degrees per tick and the start
        /// 3 degrees on every fifth tick, so the gap grows by 12 degrees every 5 ticks. When the
        /// two ends meet, the direction flips and the start becomes the fast end.
        /// </summary>
        void OnAnimationTick(object sender1, EventArgs e1)
        {
            ++_stepCount;

            double tempStartAngle = StartAngle;
            double tempEndAngle = EndAngle;

            // An angle above 360 has 360 subtracted on the next tick, so stored values stay
            // between 0 and 363.
            if (tempStartAngle > 360)
            {
                tempStartAngle -= 360;
            }
            if (tempEndAngle > 360)
            {
                tempEndAngle -= 360;
            }

            // Every change is a multiple of 3, so the exact equality tests below can be reached.
            if (_isReverse)
            {
                tempStartAngle += 3;
                if (_stepCount == 5)
                {
                    tempEndAngle += 3;
                }
            }
            else
            {
                if (_stepCount == 5)
                {
                    tempStartAngle += 3;
                }
                tempEndAngle += 3;
            }

            // When the ends meet, the direction flips and the new fast end moves 3 degrees at once
            // so the ends do not match again on the next tick.
            if (_isReverse && tempStartAngle - tempEndAngle == 0)
            {
                _isReverse = !_isReverse;
                tempEndAngle += 3;
            }
            else if (!_isReverse && tempEndAngle - tempStartAngle == 0)
            {
                _isReverse = !_isReverse;
                tempStartAngle += 3;
            }

            if (_stepCount == 5)
            {
                _stepCount = 0;
            }
            // Setters run only on a real change, so no notification is raised for an unchanged
            // angle.
            if (StartAngle != tempStartAngle)
            {
                StartAngle = tempStartAngle;
            }
            if (EndAngle != tempEndAngle)
            {
                EndAngle = tempEndAngle;
            }
        }
        #endregion
    }
}
