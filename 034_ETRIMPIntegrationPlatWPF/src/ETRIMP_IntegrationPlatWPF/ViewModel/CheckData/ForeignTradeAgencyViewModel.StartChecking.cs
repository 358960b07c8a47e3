/*
 * Runs a two-stage check of declaration data for the current issue date and batch and shows each
 * stage's result on a status ball. StartChecking copies the date and batch from
 * IntegrationPlatViewModel.instance, runs the CheckSbTssb gate except in rapid-declaration mode,
 * then chains LedgerCheck and CustomsDeclarationCheck_new on a worker task. Both stages share one
 * CancellationTokenSource. Each stage fills a list of result lines, binds it to its ball and
 * colours the ball in a finally block. A red ball calls ConfigurationManager.StopCheckProcess and
 * resets the progress display.
 */
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// 标题栏
        /// </summary>
        public string Captions
        {
            get { return _captions; }
            set
            {
                this._captions = value;
                OnPropertyChanged("Captions");
            }
        }

        /// <summary>
        /// 允许临电录账查询时带出的往年单证的年数
        /// </summary>
        public int IsLdlpNoOfYear
        {
            get { return _isLdlpNoOfYear; }
            // Unlike the other properties here, this setter raises no change notification, so
            // bound views do not refresh when it changes.
            set
            {
                _isLdlpNoOfYear = value;
            }
        }

        /// <summary>
        /// 能否读取报关单
        /// </summary>
        public Visibility HhcbReadDetailsVisibility
        {
            get { return _hhcbReadDetailsVisibility; }
            set
            {
                _hhcbReadDetailsVisibility = value;
                OnPropertyChanged("HhcbReadDetailsVisibility");
            }
        }

        /// <summary>
        /// 是否有FX 和 XX商品
        /// </summary>
        public Visibility IsHaveFxxxVisibility
        {
            get { return _isHaveFxxxVisibility; }
            set
            {
                _isHaveFxxxVisibility = value;
                OnPropertyChanged("IsHaveFxxxVisibility");
            }
        }


        /// <summary>
        /// Raises a change notification on every set, even when the value does not change.
        /// </summary>
        public bool IsHaveZeroTaxRate
        {
            get { return isHaveZeroTaxRate; }
            set
            {
                isHaveZeroTaxRate = value;
                OnPropertyChanged("IsHaveZeroTaxRate");
            }
        }
        #region 微观审核逻辑
        /// <summary>
        /// 获取审核状态
        /// </summary>
        public void StartChecking()
        {
            // Clears the previous run's ball colours and hides the read-details control before the
            // new run starts.
            ResetBallColor();
            HhcbReadDetailsVisibility = Visibility.Collapsed;
            // CheckSbTssb and both stages read DateOfIssue and Batch, so these must match the main
            // view model before any of them runs.
            if (DateOfIssue != IntegrationPlatViewModel.instance.DateOfIssue)
            {
                DateOfIssue = IntegrationPlatViewModel.instance.DateOfIssue;
            }
            if (Batch != IntegrationPlatViewModel.instance.Sbpc)
            {
                Batch = IntegrationPlatViewModel.instance.Sbpc;
            }
            IntegrationPlatViewModel.instance.ProgressMessage = "";
            dataBeforeDeclarationStatus = DataBeforeDeclarationStatus.Wsb;
            try
            {
                // A new source is created for each run and also stored in the shared
                // CancellationToken property. The stages receive this local instance, so a later
                // run swapping the property does not affect a run already in progress.
                CancellationTokenSource cancellationToken = new CancellationTokenSource();
                CancellationToken = cancellationToken;
                // Rapid-declaration mode skips the CheckSbTssb gate and goes straight to the
                // loading bar.
                if (IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueWM == true)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ShowLoadingProcessBar();
                    }), new object[0]);
                }
                else
                {
                    //显示进度条等
                    bool falg = CheckSbTssb();
                    // A false result ends the run before the loading bar is shown or any task
                    // starts.
                    if (falg == false)
                    {
                        return;
                    }
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ShowLoadingProcessBar();
                    }), new object[0]);
                }

                // Stage one runs on a pool thread. The continuation below is added without
                // options, so it starts however LedgerCheck ends, unless the token is already
                // cancelled.
                HnH6oy21Iq3 = Task.Factory.StartNew(delegate
                {
                    LedgerCheck(cancellationToken);
                }, CancellationToken.Token);
                Eg86onPeg3M = HnH6oy21Iq3.ContinueWith(delegate (Task tsk)
                {
                    CustomsDeclarationCheck_new(cancellationToken);
                }, CancellationToken.Token);

                // Runs after stage two finishes and stores this run's source in the shared
                // property again.
                Edg6ow4BVfo = Eg86onPeg3M.ContinueWith(delegate (Task tsk)
                {
                    CancellationToken = cancellationToken;
                }, CancellationToken.Token);
            }
            catch (Exception a)
            {
                ShowErrorMessage(a, "发生异常");
            }

        }
        #region 审批单查询文件、 批量数据、 需改单信息
        public bool CheckSbTssb()
        {
            // A positive count shows the read-details control and stops the run.
            int sbCount = reportCheckLogic.CheckSBType(DateOfIssue, Batch);
            if (sbCount > 0)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    instance.HhcbReadDetailsVisibility = Visibility.Visible;
                }));
                return false;
            }
            int i = reportCheckLogic.CheckTSType(DateOfIssue, Batch);
            // With no matching records, NeedIssueSearch runs and checking may go ahead without
            // asking the user.
            if (i <= 0)
            {
                reportCheckLogic.NeedIssueSearch(DateOfIssue, Batch);
                return true;
            }
            bool flag = false;
            // The dialog must be opened on the UI thread. flag is true only if the user confirms
            // the dialog of unused records. Closing or cancelling it stops the run.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                WinSBNoUse winSBNoUse = new WinSBNoUse();
                winSBNoUse.dataSet = DataBaseStatic.Instance.QuerySinglesNotUsed(DateOfIssue, Batch).Tables[0];
                flag = winSBNoUse.ShowDialog() == true;
            }));
            if (!flag)
            {
                IntegrationPlatViewModel.instance.ProgressMessage = "正在预申报校验……";
                return false;
            }
            // Even after the user confirms, a count of zero or less from CheckAFR reports an error
            // and stops the run.
            int b = reportCheckLogic.CheckAFR(DateOfIssue, Batch);
            if (b <= 0)
            {
                ShowErrorMessage(new Exception("数据内容已发生该指令的变化需重新预检"), "");
                return false;
            }
            return true;
        }
        #endregion
        #region 核某些单审核通道一
        /// <summary>
        /// 核某些单审核通道一
        /// </summary>
        public void LedgerCheck(CancellationTokenSource CancellationTokenNew)
        {
            ObservableCollection<BallInformationDataBase> ds = new ObservableCollection<BallInformationDataBase>();
            // A source that is already cancelled returns before the ball changes colour. A null
            // source passes this test.
            if (CancellationTokenNew is CancellationTokenSource token && token.IsCancellationRequested)
                return;

            //标记审核颜色绿色
            _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Green);
            try
            {
                // Pauses the worker thread for one second before writing ledger data.
                System.Threading.Thread.Sleep(1000);
                reportCheckLogic.AddLedgerInformation(DateOfIssue, Batch);
                // A cancel requested during AddLedgerInformation discards the success line. The
                // finally block then skips the UI update.
                if (CancellationTokenNew is CancellationTokenSource token1 && token1.IsCancellationRequested)
                    return;

                ds.Add(AddBallInformation("绑定成功！", ""));
            }
            catch (Exception exception)
            {
                ShowErrorMessage(exception, "发生异常");
                _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Red);
                // Any partial results are dropped, so the ball shows only the error line.
                ds.Clear();
                ds.Add(AddBallInformation(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // A cancelled run leaves the ball and caption unchanged.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity1.ItemsSource = ds;
                    ChangeBallActionAndColor(BallEntity1, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // A red ball ends the whole process: the timer and progress message are reset,
                    // and stage two will find the source cancelled if the stop call cancels it.
                    if (BallEntity1.BallColor == BallColorEnum.Red.ToString())
                    {
                        ConfigurationManager.StopCheckProcess(CancellationToken);
                        IntegrationPlatViewModel.instance.Rtime = 0;
                        IntegrationPlatViewModel.instance.ProgressMessage = "正在预申报校验……";
                    }
                }
            }
        }
        #endregion

        #region 审批单信息审核通道二
        /// <summary>
        /// 审批单信息审核通道二
        /// </summary>
        public void CustomsDeclarationCheck_new(CancellationTokenSource CancellationTokenNew)
        {
            ObservableCollection<BallInformationDataBase> ds = new ObservableCollection<BallInformationDataBase>();

            try
            {
                // Reset so that an earlier run's count is not shown when the query below returns
                // fewer than two rows.
                _auditedCustomsCount = 0;
                ChangeBallActionAndColor(BallEntity2, ActionEnum.Go, BallColorEnum.Green);

                //标记审核颜色绿色
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                if (CancellationTokenNew is CancellationTokenSource token1 && token1.IsCancellationRequested)
                    return;

                #region 升级单证重复申报
                // When _useUpgradedDocuments is set, any ledger returned by QueryLedgerNo(1) is
                // treated as a duplicate entry and fails this stage.
                if (_useUpgradedDocuments == true)
                {
                    Cx16o2sBY1g = new ObservableCollection<Ledger>(reportCheckLogic.QueryLedgerNo<Ledger>(1));
                    int sbIsDclcheck = Cx16o2sBY1g.Count;
                    if (sbIsDclcheck > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
                        // With, for example, 3 duplicate records, the message reports 3 entries,
                        // the ball turns red and the "重复录入" button appears.
                        ds.Add(AddBallInformation($"存在{ sbIsDclcheck }条审批单信息重复，该时间段不允许重复录入申报，请及时检查！", "", BallColorEnum.Red, null));
                        BallEntity2.ButtonVisibility = Visibility.Visible;
                        BallEntity2.ButtonContent = "重复录入";
                        BallEntity2.ButtonCommand = new RelayCommand(delegate
                        {
                        });
                        // Leaving here still runs the outer finally block, which binds the message
                        // and finishes the ball in red.
                        return;
                    }
                    else if (CancellationTokenNew is CancellationTokenSource token2 && token2.IsCancellationRequested)
                    {
                        return;
                    }
                }
                #endregion
                int sbCounts = 0;
                DataSet sbData = reportCheckLogic.QuerySbData();
                try
                {
                    if (sbData != null && sbData.Tables.Count > 0)
                    {
                        // Expects at least two rows. Column 0 of the first row is the audited
                        // count and column 0 of the second row is the planned count. For example,
                        // rows "12" and "5" are shown as "12条" and "5条". With fewer rows, both
                        // counts stay 0.
                        if (sbData.Tables[0].Rows.Count > 1)
                        {
                            // A value that is not an integer throws a FormatException. The outer
                            // catch handles it and turns the ball red.
                            _auditedCustomsCount = int.Parse(sbData.Tables[0].Rows[0][0].ToString());
                            sbCounts = int.Parse(sbData.Tables[0].Rows[1][0].ToString());
                        }
                    }
                }
                finally
                {
                    // The DataSet is disposed even if parsing throws.
                    if (sbData != null)
                    {
                        sbData.Dispose();
                    }
                }

                if (CancellationTokenNew is CancellationTokenSource token3 && token3.IsCancellationRequested)
                    return;
                ds.Add(AddBallInformation("已审申报地海关：", _auditedCustomsCount + "条"));
                ds.Add(AddBallInformation("拟申报地海关：", sbCounts + "条"));
            }
            catch (Exception exception)
            {
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
                ShowErrorMessage(exception, "发生异常");
                // Partial result lines are replaced by the single error line.
                ds.Clear();
                ds.Add(AddBallInformation(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // As in stage one, a cancelled run leaves the ball untouched. A red result stops
                // the process and resets the progress display.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity2.ItemsSource = ds;
                    ChangeBallActionAndColor(BallEntity2, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (BallEntity2.BallColor == BallColorEnum.Red.ToString())
                    {
                        //停止检查流程
                        ConfigurationManager.StopCheckProcess(CancellationToken);
                        IntegrationPlatViewModel.instance.Rtime = 0;
                        IntegrationPlatViewModel.instance.ProgressMessage = "正在预申报校验……";
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
