/*
 * Runs the year-end settlement checks as a tree on a background task, moves a progress bar toward
 * the share of top-level items started, and opens detail previews for check results.
 * CheckYearEndSettlement marks the items as checking and starts RunCheckTask. RunCheckTask shows
 * the bar on the UI thread, walks CheckModels depth-first through CheckAssemblyThread, waits until
 * ProgressValue reaches 95, then calls FinishRun. CheckAssemblyThread, SumProgress, _Timer_Tick
 * and StopProgress share the fields startedItemCount, progressTarget, progressStep and
 * lastProgressValue. BgdOnViewDetailCommand picks a viewer by the runtime type name of the model
 * it receives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using Entities;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 年末申报
    /// </summary>
    public partial class YearEndSettlementViewModel : ViewModelBase
    {
        /// <summary>
        /// 检查年末申报
        /// </summary>
        private void CheckYearEndSettlement()
        {
            // Each run gets a new source. Its token goes to StartNew and, through RunCheckTask, to
            // CheckAssemblyThread, where cancelling it ends the run.
            runTokenSource = new CancellationTokenSource();
            foreach (var item in CheckModels)
            {
                // This is a direct cast, so a top-level item of any other type throws
                // InvalidCastException here, before the task is started.
                CheckYearEndSettlementExpanderModel expander = (CheckYearEndSettlementExpanderModel)item;
                expander.CheckState = ItemState.Checking;
                expander.IsOpen = false;
            }
            // The task is started and this method returns without waiting for the checks.
            Task.Factory.StartNew(new Action(RunCheckTask), runTokenSource.Token);
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        private void SumProgress()
        {
            // The bar aims at the share of top-level items already started. With Amount = 4 and
            // startedItemCount = 1, the target is 25.
            Amount = topLevelItems.Count();
            // The current position is kept so the new step is measured from where the bar stands
            // now, not from zero.
            lastProgressValue = ProgressValue;
            // Casting Amount to double keeps the division fractional. With integer division, 1 of
            // 4 would give 0 instead of 25.
            progressTarget = ((startedItemCount / (double)Amount) * 100);
            // The step spreads the remaining distance over progressTicks timer ticks. With the bar at
            // 10, a target of 25 and progressTicks = 30, each tick adds 0.5.
            progressStep = (progressTarget - lastProgressValue) / progressTicks;
            // The step is NaN when Amount and startedItemCount are both zero. It is not positive when
            // the bar is already at or past the target. In both cases a small fixed step keeps the
            // bar creeping instead of stalling or moving backwards.
            if (double.IsNaN(progressStep) || progressStep <= 0)
            {
                progressStep = 0.005;
            }
            // Above 90 the bar holds still until every top-level item has started and the target
            // reaches 100, so it never looks finished early.
            if (ProgressValue > 90 && progressTarget < 100)
            {
                progressStep = 0;
            }
            // SumProgress switches T4twCYSBVR on if it is off, and StopProgress switches it off
            // again.
            if (!T4twCYSBVR.IsEnabled)
            {
                T4twCYSBVR.IsEnabled = true;
            }
        }

        /// <summary>
        /// 递归执行检查项目
        /// </summary>
        /// <param name="bounded">检查项目</param>
        /// <param name="Param2">上级检查项目</param>
        /// <param name="cancellationToken">流式传递取消信号</param>
        private void CheckAssemblyThread(IEnumerable<CheckYearEndSettlementModelBase> bounded, List<CheckYearEndSettlementModelBase> Param2, CancellationToken cancellationToken)
        {
            // The outermost call passes null, and an empty ancestor list is what marks an item as
            // top-level.
            if (Param2 == null)
            {
                Param2 = new List<CheckYearEndSettlementModelBase>();
            }
            foreach (var item in bounded)
            {

                // Invoke is synchronous, so the checking state is set on the UI thread before the
                // item's check runs.
                Application.Current.Dispatcher.Invoke(new Action(() => item.CheckState = ItemState.Checking));
                // Only items in the outermost call count toward progress. Nested children do not
                // raise startedItemCount.
                if (Param2.Count == 0)
                {
                    startedItemCount++;
                    SumProgress();
                }
                // The ancestor list is copied so siblings don't share it, and it ends with the
                // item itself. A child C under header H receives [H, C].
                List<CheckYearEndSettlementModelBase> _List = new List<CheckYearEndSettlementModelBase>(Param2);
                _List.Add(item);

                // Children are checked before the header's own method runs, so a header's state is
                // written only after all its descendants finish.
                if (item is CheckYearEndSettlementHeaderModel)
                {
                    CheckAssemblyThread(((CheckYearEndSettlementHeaderModel)item).Children, _List, cancellationToken);
                }

                // A header with no CheckMethod also ends as Abort, after its children have
                // finished.
                ItemState state = ItemState.Abort;//如果检查方法没有此选项 那么默认为跳过

                //查看此项是否有检查方法。
                if (item.CheckMethod != null)
                    state = item.CheckMethod(item, _List);
                // A non-empty Lu7wjvKtuK after a check stops the whole run. StopOnMessage runs on the
                // UI thread, the shared source is cancelled, and the throw unwinds every level of
                // the recursion. It also ends RunCheckTask before its wait loop, so the item that
                // set the value keeps its checking state.
                if (!String.IsNullOrEmpty(Lu7wjvKtuK))
                {
                    Application.Current.Dispatcher.Invoke(new Action(StopOnMessage));
                    runTokenSource.Cancel();
                    cancellationToken.ThrowIfCancellationRequested();
                    break;
                }
                else
                {
                    // The result of the check replaces the checking state on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(() => item.CheckState = state));
                }
            }

        }

        /// <summary>
        /// 每次计数的递增时间
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">自定义事件参数</param>
        private void _Timer_Tick(object sender, EventArgs e)
        {
            // One step is added per tick while the bar is below 100. The last step can carry it
            // slightly past 100.
            if (ProgressValue < 100)
            {
                ProgressValue += progressStep;
            }
            // Passing the target recomputes the step from the current value. If no new top-level
            // item has started, the difference is negative, so the bar creeps by 0.005. Example:
            // at 25.3 with a target of 25, the step becomes 0.005.
            if (ProgressValue > progressTarget)
            {
                SumProgress();
            }
            // This repeats the hold rule on every tick, because SumProgress runs only when the
            // target is passed. With a target of 95 (19 of 20 started), reaching 90.5 stops the
            // bar.
            if (ProgressValue > 90 && progressTarget < 100)
            {
                progressStep = 0;
            }
            // Reaching 100 stops the progress and clears the shared counters.
            if (ProgressValue >= 100)
            {
                StopProgress();
            }
        }

        /// <summary>
        /// 重置界面内存值
        /// </summary>
        public void Reset()
        {
            // Stopping first clears the target and step, and then the bar goes back to zero.
            // ShowProgress calls this at the start of every run.
            StopProgress();
            ProgressValue = 0;
        }

        /// <summary>
        /// 停止计时并清空进度数据
        /// </summary>
        private void StopProgress()
        {
            T4twCYSBVR.IsEnabled = false;
            lastProgressValue = 0;
            progressTarget = 0;
            progressStep = 0;
            // Clearing startedItemCount means the next run counts its top-level items from zero.
            startedItemCount = 0;
        }

        /// <summary>
        /// 获取显示外置数据下载命令。
        /// </summary>
        public ICommand OutsideDataDownLoadCommand
        {
            get
            {
                // Each read creates a new command. Executing it shows the window passed as the
                // parameter as a modal dialog. A null parameter does nothing.
                return new RelayCommand<Window>(
                                       w =>
                                       {
                                           if (w != null)
                                           {
                                               w.ShowDialog();
                                           }
                                       });
            }
        }

        /// <summary>
        /// 获取检查命令。
        /// </summary>
        public RelayCommand CheckingCommand
        {
            get
            {
                // Each read returns a new command that runs StartNewCheck.
                return new RelayCommand(
                                          StartNewCheck
                                          );
            }
        }

        /// <summary>
        /// 查看检查项明细
        /// </summary>
        public void BgdOnViewDetailCommand(CheckYearEndSettlementSubModel model, object data)
        {
            // The branches compare the model's runtime type name as a string, so a model of any
            // other type falls through to the final return and nothing happens. Any exception is
            // caught and shown as a message box.
            try
            {
                if (model.GetType().Name == "CheckDataIntegrityRangeModel")
                {
                    //数据充分性直接预览PDF
                    if ("OperationsAuditPDF" == "OperationsAuditPDF")
                    {
                        OperationsAuditPDFViewModel obj = new OperationsAuditPDFViewModel();
                        obj.operationsAuditPath = new Dictionary<string, string>();
                        // data must be a List<WuxxInforQueryResultEntity>. Any other type throws
                        // here and is caught below, while null leads to the "no material" message.
                        List<WuxxInforQueryResultEntity> source = (List<WuxxInforQueryResultEntity>)data;
                        if (source != null && source.Count > 0)
                        {
                            // One modal window opens per record. Each window blocks until it is
                            // closed, and then the next record is handled.
                            source.ForEach(s =>
                            {
                                // The file is named after the record's SEOXULNBH with .pdf in the
                                // audit folder. Whether the file exists is not checked here.
                                string filePath = System.IO.Path.Combine(CylaVio.Lib.MyHelper.TargetAuditPath, s.SEOXULNBH + ".pdf");
                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                // SEOFLYQDM codes 1, 2000, 3000, 4000, 5000, 6000, 8000 and 9000
                                // share the first title. 5010 and 5009 each have their own title.
                                // Any other code leaves dic empty, and the window still opens.
                                if (s.SEOFLYQDM == "1" || s.SEOFLYQDM == "2000"
                                || s.SEOFLYQDM == "3000" || s.SEOFLYQDM == "4000"
                                || s.SEOFLYQDM == "5000" || s.SEOFLYQDM == "6000"
                                || s.SEOFLYQDM == "8000" || s.SEOFLYQDM == "9000")
                                {
                                    dic.Add("条例2.3.1个税手续费及其他税费优惠审批", filePath);
                                }
                                else if (s.SEOFLYQDM == "5010")
                                {
                                    dic.Add("条例2.30.2高新技术企业资格审定", filePath);
                                }
                                else if (s.SEOFLYQDM == "5009")
                                {
                                    dic.Add("条例2.3.3资源综合利用认定审批", filePath);
                                }
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    OperationsAuditPDFWindow winWUXXViewDetails = new OperationsAuditPDFWindow();
                                    // The main window is set as owner, so the dialog stays above
                                    // it.
                                    winWUXXViewDetails.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.Equals(Application.Current.MainWindow));
                                    obj.operationsAuditPath = dic;
                                    ((OperationsAuditPDFViewModel)winWUXXViewDetails.DataContext).OperationsAuditPaths = new ObservableCollection<Dictionary<string, string>>() { dic };
                                    winWUXXViewDetails.ShowDialog();
                                }));
                            });
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show("当前没有对应的审核资料！");
                            }));
                        }
                    }
                    // This block runs after the audit block on the same data, so each record opens
                    // a second window here.
                    if ("WUXXPDF" == "WUXXPDF")
                    {
                        WUXXViewModel viewModel = new WUXXViewModel();
                        viewModel.wuxxFilePath = new Dictionary<string, string>();
                        List<WuxxInforQueryResultEntity> source = (List<WuxxInforQueryResultEntity>)data;
                        if (source != null && source.Count > 0)
                        {
                            source.ForEach(s =>
                            {
                                // Here the PDF is named after CTFQSXXBQK in the WUXX folder, not
                                // after SEOXULNBH.
                                string filePath = System.IO.Path.Combine(CylaVio.Lib.MyHelper.TargetWuxxPath, s.CTFQSXXBQK + ".pdf");
                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                // SEXMBSLX selects which information collection form title the
                                // file is shown under.
                                if (s.SEXMBSLX == "1")
                                {
                                    dic.Add("单位信息采集表（分单位业务信息采集表）", filePath);
                                }
                                else if (s.SEXMBSLX == "2")
                                {
                                    dic.Add("单位信息采集表（单户纳税人基本身份信息表）", filePath);
                                }
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    OperationsAuditPDFWindow winWUXXViewDetails = new OperationsAuditPDFWindow();
                                    winWUXXViewDetails.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.Equals(Application.Current.MainWindow));
                                    // The paths shown so far are collected in viewModel across all
                                    // records (a later record of the same form takes its place). The
                                    // window, the audit file viewer, is given only the current
                                    // record's entry.
                                    viewModel.wuxxFilePath[dic.Keys.FirstOrDefault()] = dic.Values.FirstOrDefault();
                                    ((OperationsAuditPDFViewModel)winWUXXViewDetails.DataContext).OperationsAuditPaths = new ObservableCollection<Dictionary<string, string>>() { dic };
                                    winWUXXViewDetails.ShowDialog();
                                }));
                            });

                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show("当前没有对应的审核资料！");
                            }));
                        }

                    }
                    // Returning here keeps the later type-name checks from running for this model.
                    return;
                }
                // Models of this type open no preview.
                if (model.GetType().Name == "CheckDecDataIntegrityRelationModel")
                {
                    //完整性逻辑关系检查预览PDF
                    return;
                }
                if (model.GetType().Name == "CheckMessageEntranceModel")
                {
                    //入口信息  预览 txt
                    if ("ReportCardTxt" == "ReportCardTxt")
                    {
                        Dictionary<string, string> reportCardTxtPath = new Dictionary<string, string>();
                        ReportCardTxtViewModel viewModel = new ReportCardTxtViewModel();
                        viewModel.reportCardTxtPath = new Dictionary<string, string>();
                        List<WuxxInforQueryResultEntity> source = (List<WuxxInforQueryResultEntity>)data;
                        if (source != null && source.Count > 0)
                        {
                            source.ForEach(s =>
                            {
                                // The report-card text file is named after SEOXULNBH with .txt in
                                // the report-card folder. Each record opens its own
                                // ReportCardTxtWindow.
                                string filePath = System.IO.Path.Combine(CylaVio.Lib.MyHelper.TargetReportCardPath, s.SEOXULNBH + ".txt");
                                Dictionary<string, string> dic = new Dictionary<string, string>();
                                dic.Add("入口信息（报告卡TXT）文件", filePath);
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    ReportCardTxtWindow reportCardTxtWindow = new ReportCardTxtWindow();
                                    reportCardTxtWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.Equals(Application.Current.MainWindow));
                                    // As in the WUXX branch, a later record under the same title
                                    // replaces the earlier path in viewModel, and the window gets
                                    // only the current entry.
                                    viewModel.reportCardTxtPath[dic.Keys.FirstOrDefault()] = dic.Values.FirstOrDefault();
                                    ((ReportCardTxtViewModel)reportCardTxtWindow.DataContext).Infos = new ObservableCollection<Dictionary<string, string>>() { dic };
                                    reportCardTxtWindow.ShowDialog();
                                }));

                            });
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show("当前没有对应的审核资料！");
                            }));
                        }
                    }
                    return;
                }
                if (model.GetType().Name == "CheckDecInformationModel")
                {
                    //完整性申报资料报表审核标准检验预览 pdf
                    CheckYearEndSettlementModelBase newModel = (CheckYearEndSettlementModelBase)model;
                    if ("DeclareData" == "DeclareData")
                    {
                        if (newModel.Check_ID == "")
                        {
                            // An empty Check_ID is replaced with "031001" through reflection
                            // before the path is built. The change stays on the model after this
                            // call.
                            newModel.GetType().GetProperty("Check_ID").SetValue(newModel, "031001", null);
                        }
                        // A null or empty declareDataModels list skips the file lookup and goes
                        // straight to the message below.
                        List<IxveTroModel.YearEndModel.DeclareDataModel> models = ((CheckDecInformationModel)newModel).declareDataModels;
                        if (models != null && models.Count > 0)
                        {
                            // The file name part of the path returned by DuplicateFile becomes a
                            // folder under TargetDeclareDataPath, and the fixed report name is
                            // appended inside that folder.
                            string filePath = System.IO.Path.Combine(
                                System.IO.Path.Combine(CylaVio.Lib.MyHelper.TargetDeclareDataPath,
                                System.IO.Path.GetFileName(CylaVio.Lib.MyHelper.DuplicateFile(static_getPdfDeclareDataFilePath(GlobalUtility.GlobalInstance.NsrInfo.NSRSBH, newModel.Check_ID)))), "完整性申报资料报表审核标准检验预览.pdf");
                            if (System.IO.File.Exists(filePath))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The current user's USERNAME is passed for both user
                                    // arguments.
                                    DeclareDataViewWindow.ShowReportViewWindow(filePath, GlobalUtility.GlobalInstance.CurrentUserInfo.USERNAME, GlobalUtility.GlobalInstance.CurrentUserInfo.USERNAME, "完整性申报资料报表审核标准检验预览.pdf");

                                }));
                            }
                            else
                            {
                                // Check_ID "30" gets the "no report to generate yet" message, and
                                // every other ID gets "no matching preview".
                                if (newModel.Check_ID == "30")
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        MessageBox.Show("完整性申报资料报表审核标准检验预览暂时没有需要生成的报表！");
                                    }));
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        MessageBox.Show("没有对应的完整性申报资料报表审核标准检验预览！");
                                    }));
                                }

                            }
                        }
                        else
                        {
                            if (newModel.Check_ID == "30")
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("完整性申报资料报表审核标准检验预览暂时没有需要生成的报表！");
                                }));
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("没有对应的完整性申报资料报表审核标准检验预览！");
                                }));
                            }

                        }
                    }
                    return;
                }
                // This branch follows the same flow as the one above, using this model type's
                // declareDataModels and the rule-check PDF name.
                if (model.GetType().Name == "CheckDecFilesReportRuleModel")
                {
                    //秒报文件属性检查规则  预览pdf
                    CheckYearEndSettlementModelBase newModel = (CheckYearEndSettlementModelBase)model;
                    if ("DeclareData" == "DeclareData")
                    {
                        if (newModel.Check_ID == "")
                        {
                            newModel.GetType().GetProperty("Check_ID").SetValue(newModel, "031001", null);
                        }
                        List<IxveTroModel.YearEndModel.DeclareDataModel> models = ((CheckDecFilesReportRuleModel)newModel).declareDataModels;
                        if (models != null && models.Count > 0)
                        {
                            string filePath = System.IO.Path.Combine(
                                System.IO.Path.Combine(CylaVio.Lib.MyHelper.TargetDeclareDataPath,
                                System.IO.Path.GetFileName(CylaVio.Lib.MyHelper.DuplicateFile(static_getPdfDeclareDataFilePath(GlobalUtility.GlobalInstance.NsrInfo.NSRSBH, newModel.Check_ID)))), "秒报文件属性检查规则.pdf");
                            if (System.IO.File.Exists(filePath))
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    DeclareDataViewWindow.ShowReportViewWindow(filePath, GlobalUtility.GlobalInstance.CurrentUserInfo.USERNAME, GlobalUtility.GlobalInstance.CurrentUserInfo.USERNAME, "秒报文件属性检查规则.pdf");
                                }));
                            }
                            else
                            {
                                if (newModel.Check_ID == "30")
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        MessageBox.Show("秒报文件属性检查规则暂时没有需要生成的报表！");
                                    }));
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        MessageBox.Show("没有对应的秒报文件属性检查规则！");
                                    }));
                                }

                            }
                        }
                        else
                        {
                            if (newModel.Check_ID == "30")
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("秒报文件属性检查规则暂时没有需要生成的报表！");
                                }));
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show("没有对应的秒报文件属性检查规则！");
                                }));
                            }

                        }
                    }
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                // The message is shown through the dispatcher of the thread that caught the
                // exception.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message);
                }));
            }
        }

        /// <summary>
        /// 获取导出报告命令。
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get
            {
                // Each read returns a new command that runs zHnwrggwgv.
                return new RelayCommand(
                                          zHnwrggwgv
                                          );
            }
        }

        /// <summary>
        /// Blocks the calling thread for half a second and reports Complete, whatever the
        /// arguments.
        /// </summary>
        private static ItemState Testa(object Param, IEnumerable<CheckYearEndSettlementModelBase> bounded)
        {
            Thread.Sleep(500);

            return ItemState.Complete;
        }
        /// <summary>
        /// Same as Testa: a half-second sleep, then Complete.
        /// </summary>
        private static ItemState Testab(object Param, IEnumerable<CheckYearEndSettlementModelBase> bounded)
        {
            Thread.Sleep(500);

            return ItemState.Complete;
        }

        /// <summary>
        /// 后台执行全部检查
        /// </summary>
        private void RunCheckTask()
        {
            // Invoke waits, so the bar is shown and the counters are reset before the first check
            // can call SumProgress.
            Application.Current.Dispatcher.Invoke(new Action(ShowProgress), new object[0]);
            // Passing null as the ancestor list marks CheckModels as the top level.
            CheckAssemblyThread(CheckModels, null, runTokenSource.Token);
            // The worker polls every 200 ms until the bar reaches 95, so FinishRun comes after the
            // animation has nearly caught up.
            while (ProgressValue < 95)
            {
                Thread.Sleep(200);
            }
            // FinishRun runs synchronously on the UI thread once the wait ends.
            Application.Current.Dispatcher.Invoke(new Action(FinishRun), new object[0]);
        }

        /// <summary>
        /// 显示进度条并重置状态
        /// </summary>
        private void ShowProgress()
        {
            // ProgressBarTag is reset on the shared IntegrationPlatViewModel instance, not on this
            // view model.
            IntegrationPlatViewModel.instance.ProgressBarTag = 0;
            // IsEnabled stays false while the checks run, and it is set here on the UI thread
            // before checking starts.
            IsEnabled = false;
            Reset();
            ProgressVisibility = Visibility.Visible;
        }

    }
}
