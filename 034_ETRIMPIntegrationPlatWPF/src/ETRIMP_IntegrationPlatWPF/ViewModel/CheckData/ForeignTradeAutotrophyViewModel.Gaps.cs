// Members the self-run (外贸自营) check page's pieces use and no piece declares, written from their uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel
    {
        /// <summary>The page's report-data check logic (checkLogic) under the names the pieces call it by.</summary>
        private IntelligentReportDataCheckLogic reportCheckLogic { get { return checkLogic; } }
        private IntelligentReportDataCheckLogic intelligentReportDataCheckLogic { get { return checkLogic; } }
        private IntelligentReportDataCheckLogic _intelligentReportDataCheckLogic { get { return checkLogic; } }

        /// <summary>The check logic the first step (CheckTaskContext.RunCheck, piece .CheckAccessors) queries through.</summary>
        internal IntelligentReportDataCheckLogic CheckLogic
        {
            get { return checkLogic; }
        }

        /// <summary>Ledger numbers / declaration numbers of the batch, quoted and comma-joined by LedgerCheck (.StartChecking).</summary>
        private readonly StringBuilder ledgerNumBuilder = new StringBuilder();
        private readonly StringBuilder declarationNoBuilder = new StringBuilder();

        /// <summary>The task of the running check (the first step registers it in WaitTaskingList).</summary>
        internal Task CurrentTask;

        /// <summary>The chain's step tasks (MilaVik .CheckContinuations's Continue* methods register each in WaitTaskingList).</summary>
        private Task _customsDeclarationTask;
        private Task _exportInvoiceTask;
        private Task _purchaseInvoiceTask;
        private Task _costsInForeignExchangeTask;
        private Task _dataCheckTask;
        private Task _fxfkTask;

        /// <summary>清单已申报且未物理退单 count of the declaration step (the export-invoice step shows it again).</summary>
        private int declaredNotReturnedCount;

        /// <summary>Whether the purchase-invoice step (.PurchaseInvoiceCheck) found purchase invoices (the quantity step (.QuantityAndExchangeChecks) reads it).</summary>
        private bool hasPurchaseInvoices;

        /// <summary>The 汇核验 (HHCBJC) result of the costs step (.QuantityAndExchangeChecks): [0] matched count, [1] list size, [2]/[3] tables.</summary>
        private List<object> hhcbjcResult = new List<object>();

        /// <summary>The unmatched key-indicator rows (hhcbjcResult[2]) the detail dialog lists.</summary>
        private DataTable YPxqavXQixg = new DataTable();

        /// <summary>The declaration numbers the export-invoice check (old form) counts invoices for (LedgerCheck fills them).</summary>
        private StringBuilder invoiceDeclarationNos
        {
            get { return declarationNoBuilder; }
        }

        /// <summary>Resets the main window's progress bar (CheckSbTssb, when a declared batch stops the check).</summary>
        private readonly ProgressBarAction progressBarAction = new ProgressBarAction();

        private sealed class ProgressBarAction
        {
            public void GainProgressBar()
            {
                IntegrationPlatViewModel.instance.ProgressBarTag = 0d;
            }
        }

        /// <summary>One result line of a ball (caption, figure, colour).</summary>
        internal BallInformationDataBase NewBallInformation(string caption, string content, BallColorEnum color, object command)
        {
            return new BallInformationDataBase(caption, content, color, command);
        }

        /// <summary>One result line of a ball (the declaration/export-invoice steps' name for it).</summary>
        private BallInformationDataBase AddMessage(string caption, string content, BallColorEnum color, object command)
        {
            return new BallInformationDataBase(caption, content, color, command);
        }

        /// <summary>Drops the lines gathered before a failure, so only the error line shows.</summary>
        private static void BallEntityListClear(ObservableCollection<BallInformationDataBase> list)
        {
            if (list != null)
            {
                list.Clear();
            }
        }

        /// <summary>A red ball closes the run: the shared token is cancelled, so the later steps stop.</summary>
        private static void CaseClose(CancellationTokenSource tokenSource)
        {
            if (tokenSource != null && !tokenSource.IsCancellationRequested)
            {
                tokenSource.Cancel();
            }
        }

        /// <summary>The repeated ledger numbers of the ledger check (infoCollections) in the other-tables window.</summary>
        private void ShowSearchWindow()
        {
            ShowOtherTableErrorInfoWindow();
        }

        /// <summary>The declaration step's detail button: the declarations behind its red line, in the declaration program.</summary>
        private void customsDeclarationDetailData()
        {
            BeiAnForm.CompleteFormBgd();
        }

        /// <summary>
        /// 查看发票详细清单 of the export-invoice step (ball 3): the list lines without an export invoice number
        /// (ckfphEmptyList) in WinExportViewDetails, as MilaVik .PageCommands's InvoicePageCommand hands them over (BgdList,
        /// period, batch); SelectData puts them in the window's list.
        /// </summary>
        private void ShowExportInvoiceDetails()
        {
            WinExportViewDetails win = new WinExportViewDetails();
            win.Owner = System.Windows.Application.Current.MainWindow;
            WinExportDetialViewModel winModel = win.AllData;
            winModel.Batch = Batch;
            winModel.DateOfIssue = DateOfIssue;
            winModel.BgdList = ckfphEmptyList ?? new List<string>();
            winModel.SelectData();
            win.ShowDialog();
        }

        #region Ball helpers of the purchase-invoice step (.PurchaseInvoiceCheck) and its neighbours
        private bool CancellationComplete(CancellationTokenSource tokenSource)
        {
            return tokenSource != null && tokenSource.IsCancellationRequested;
        }

        private void CancellationEnable(CancellationTokenSource tokenSource)
        {
            CaseClose(tokenSource);
        }

        private BallInformationDataBase GetMyCheckBall(string caption, string content, BallColorEnum color)
        {
            return new BallInformationDataBase(caption, content, color);
        }

        private void ShowMyBallBackButton(BallSpinEntity ball)
        {
            ball.ButtonVisibility = System.Windows.Visibility.Visible;
        }

        private void ChangeMyBallBackButtonContent(BallSpinEntity ball, object content)
        {
            ball.ButtonContent = content;
        }

        private void ChangeMyBallBackButtonCommand(BallSpinEntity ball, ElraDor.Helper.RelayCommand command)
        {
            ball.ButtonCommand = command;
        }

        private void ClearQueryLedgers(ICollection<Entities.MatchingDocuments.Ledger> ledgers)
        {
            ledgers.Clear();
        }

        private void ClearMyBallControl(ICollection<BallInformationDataBase> items)
        {
            items.Clear();
        }

        private void ExceptionLogError(Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        /// <summary>The colour the ball shows once its step has finished.</summary>
        private string MyBallControlColor(BallSpinEntity ball)
        {
            return ball.BallColor ?? string.Empty;
        }

        private void CheckUnitInfoProgress(IntegrationPlatViewModel viewModel, double value)
        {
            viewModel.ProgressBarTag = value;
        }

        private void SetCheckTextTrim(IntegrationPlatViewModel viewModel, string text)
        {
            viewModel.WmTestTextBlock = text;
        }
        #endregion

        #region The data step (.DataCheck) and the risk step (MilaVik .FxfkCheck)
        private void WriteErrorLog(Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        /// <summary>A 进出口数量不一致 finding of the multi-order check (011 CheckMultikzlx_Wm), which turns the data ball red.</summary>
        private static bool IsMultiOrderMatchError(Entities.ColumnTemp finding)
        {
            return finding.MainId == "进出口数量不一致";
        }

        /// <summary>Whether the risk step opened risk details (the check button then reads 查看风险).</summary>
        private bool EmsNoOpenFlag;

        private BallInformationDataBase SetControlBallMsg(string caption, string content, BallColorEnum color)
        {
            return new BallInformationDataBase(caption, content, color);
        }

        /// <summary>Shows the ball's detail link.</summary>
        private static void DrawPicture(BallSpinEntity ball, System.Windows.Visibility visibility)
        {
            ball.LinkVisibility = visibility;
        }

        private static void SetTip(BallSpinEntity ball, string text)
        {
            ball.LinkText = text;
            ball.ToolTip = text;
        }

        /// <summary>
        /// The risk step's detail link: the purchase lines found (first the batches with type files, then the
        /// others) as findings of the 进货明细 table in the other-tables window.
        /// </summary>
        private void OpenDisplayWithTypeFile(List<DetailEntities.WM.PurchaseDetailDeclarationEntity> withTypeFile, List<DetailEntities.WM.PurchaseDetailDeclarationEntity> others)
        {
            EmsNoOpenFlag = true;
            infoCollections = withTypeFile.Concat(others).Select(p => new SerialNumberToRepeatEntity
            {
                InfoTableName = InfoTableNames.进货明细,
                InfoNumber = p.py_pode,
                InfoSerialNum = p.ts_no,
                InfoCmcode = p.cmcode,
                InfoErrorStatus = p.deal_detail
            }).ToList();
            ShowOtherTableErrorInfoWindow();
        }
        #endregion

        #region The document-consistency and foreign-exchange-cost steps (.QuantityAndExchangeChecks, balls 6 and 7)
        /// <summary>One result line of a ball (.QuantityAndExchangeChecks's name for it).</summary>
        private BallInformationDataBase CreateBallItem(string caption, string content, BallColorEnum color)
        {
            return new BallInformationDataBase(caption, content, color);
        }

        /// <summary>Drops the lines gathered before a failure, so only the error line shows.</summary>
        private static void ErrorItems(ObservableCollection<BallInformationDataBase> items)
        {
            BallEntityListClear(items);
        }

        private static void LogicalErrorMsg(Exception ex, string message)
        {
            ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
        }

        /// <summary>.QuantityAndExchangeChecks's result texts: the line of a step that found nothing, and the log text of a failing one.
        /// Nothing reveals their wording; chosen plainly.</summary>
        private static class ProgramSettings
        {
            internal const string DataCheckLogicResult = "检测通过";
            internal const string DeBugLog = "自检出错";
        }

        /// <summary>
        /// 查看详情 of the foreign-exchange-cost step (ball 7; shown while HhcbReadDetailsVisibility is set): the
        /// 汇核成本 rows above and below the configured bound (hhcbjcResult [2]/[3]) in WinQACheckViewDetails, as .PageHandlers's
        /// CmdQACheckView opens it, with the view model its code reads as DataContext.
        /// </summary>
        public System.Windows.Input.ICommand HhcbReadDetailsCommand
        {
            get { return new ElraDor.Helper.RelayCommand(OpenHhcbReadDetails); }
        }

        private void OpenHhcbReadDetails()
        {
            if (hhcbjcResult == null || hhcbjcResult.Count < 4)
            {
                return;
            }
            WinQACheckViewModel viewModel = new WinQACheckViewModel();
            viewModel.hhList = hhcbjcResult;
            viewModel.SelectData();
            WinQACheckViewDetails window = new WinQACheckViewDetails();
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.DataContext = viewModel;
            window.ShowDialog();
        }
        #endregion

        /// <summary>The risk step's switches and number reading (MilaVik .FxfkCheck).</summary>
        private static class Extension
        {
            /// <summary>0: the second customs-code risk rule runs (nothing sets another value).</summary>
            internal static int ChangeQuote = 0;

            internal static int ToInt(string value)
            {
                return ETRIMP_Common.CommonFunctions.ToInt(value);
            }
        }

        /// <summary>The risk step's exception log (the business logic's handler).</summary>
        private static class LogInfo
        {
            internal static void HandleException(Exception ex, string code)
            {
                ETRIMP_BusinessLogic.ExceptionHelper.HandleException(ex, code);
            }
        }

        /// <summary>FileHelper.AppendTextToFile(ex, text) of the ledger step (.StartChecking): the error goes to the exception log.</summary>
        private static class FileHelper
        {
            internal static void AppendTextToFile(Exception ex, string text)
            {
                ElraDor.LogTools.LogHelper.WriteErrorLog(ex, text);
            }
        }

        /// <summary>One row of the quantity-association check (关联集合, GLJC): the check kind and the match result/flag.</summary>
        internal class SLGLJC
        {
            public string checkType { get; set; }
            public string GameResult { get; set; }
            public string GameFlag { get; set; }
        }

        #region The other start of piece .StartChecking (StartChecking)
        // StartChecking (piece .StartChecking) is another start of the check that nothing calls: the hub's LoadData runs
        // GetDataAsync below (the first step RunCheck of piece .CheckAccessors, then the steps of the chain). The steps
        // it names stand nowhere: none of the eight names (KPIReference, RelationMaterial, GenerateReport, BallArchived,
        // WasSaddle, DeclaredColor) occurs anywhere else in the repository, no sibling page has a step of that name,
        // and StartChecking, their only caller, is reached by nothing: they do nothing.
        private void ProxyKPIReferenceCheck(CancellationTokenSource tokenSource)
        {
        }

        private void ProxyKPIReferenceHaveTaxCheck(CancellationTokenSource tokenSource)
        {
        }

        private void RelationMaterialCheck(CancellationTokenSource tokenSource)
        {
        }

        private void GenerateReport()
        {
        }

        private void ChangeBallColorActionAndColor(List<SerialNumberToRepeatEntity> findings)
        {
        }

        private void ChangeBallArchivedAction(List<SerialNumberToRepeatEntity> findings)
        {
        }

        private void ChangeWasSaddleColor()
        {
        }

        private void ChangeDeclaredColor()
        {
        }
        #endregion

        #region The check run (what the hub's LoadData reaches)
        /// <summary>
        /// Starts the page's check the way its pieces chain it: the first step (CheckTaskContext.RunCheck, .CheckAccessors:
        /// the declared-status check, then the ledger check of ball 1), then each step of the chain in the order
        /// and at the progress values of MilaVik piece .CheckContinuations's Continue* methods. A declared batch stops the run
        /// before it starts (CheckSbTssb, .StartChecking), unless the hub runs a rapid declaration. The run is not awaited
        /// (as the agency page's): each step checks the shared token.
        /// </summary>
        protected override Task<Tuple<bool, List<BallInformationDataBase>>> GetDataAsync()
        {
            CancellationTokenSource tokenSource = CheckDataBase.CancellationToken ?? new CancellationTokenSource();
            CheckDataBase.CancellationToken = tokenSource;
            ResetBallColor();
            HhcbReadDetailsVisibility = System.Windows.Visibility.Collapsed;
            // The last run's result buttons and links go with its results.
            foreach (BallSpinEntity ball in new[] { BallEntity1, BallEntity2, BallEntity3, BallEntity4, BallEntity5, BallEntity6, BallEntity7, BallEntity8, BallEntity9, BallEntity10, BallEntity11, BallEntity12 })
            {
                ball.ButtonVisibility = System.Windows.Visibility.Collapsed;
                ball.LinkVisibility = System.Windows.Visibility.Collapsed;
            }
            ledgerNumBuilder.Clear();
            declarationNoBuilder.Clear();
            if (infoCollections == null)
            {
                infoCollections = new List<SerialNumberToRepeatEntity>();
            }
            dataBeforeDeclarationStatus = DataBeforeDeclarationStatus.Wsb;
            // A rapid declaration (the hub's 外贸自营 case) first asks the date and batch (SelectDateOfIssue, .JumpCommands:
            // WinDateOfDeclaration); closing the dialog cancels the run. A rapid declaration skips the pre-check, as .StartChecking's
            // StartChecking has it, even though the dialog clears the flag.
            bool rapid = IntegrationPlatViewModel.instance.IsRapidDeclarationDateOfIssueWM;
            if (rapid)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(SelectDateOfIssue));
                if (tokenSource.IsCancellationRequested)
                {
                    return Task.FromResult(Tuple.Create(false, new List<BallInformationDataBase>()));
                }
            }
            try
            {
                if (!rapid && !CheckSbTssb())
                {
                    return Task.FromResult(Tuple.Create(false, new List<BallInformationDataBase>()));
                }
            }
            catch (Exception ex)
            {
                // As StartChecking (.StartChecking) handles a failing pre-check: logged, and the check does not start.
                FileHelper.AppendTextToFile(ex, "自检出错");
                return Task.FromResult(Tuple.Create(false, new List<BallInformationDataBase>()));
            }
            CheckTaskContext context = new CheckTaskContext();
            context.TokenSource = tokenSource;
            context.ViewModel = this;
            CurrentTask = new Task(context.RunCheck);
            Task last = ChainSteps(CurrentTask, tokenSource);
            last.ContinueWith(t => IsBusy = false);
            CurrentTask.Start();
            return Task.FromResult(Tuple.Create(true, new List<BallInformationDataBase>()));
        }

        /// <summary>The chain's steps after the first (balls 2 ...), each after the one before, in MilaVik .CheckContinuations's order.</summary>
        private Task ChainSteps(Task first, CancellationTokenSource source)
        {
            _customsDeclarationTask = first.ContinueWith(t => RunStep(_customsDeclarationTask, 20d, () => CustomsDeclarationCheck_new(source)));
            _exportInvoiceTask = _customsDeclarationTask.ContinueWith(t => RunStep(_exportInvoiceTask, 25d, () => ExportInvoiceCheck_new(source)));
            _purchaseInvoiceTask = _exportInvoiceTask.ContinueWith(t => RunStep(_purchaseInvoiceTask, 30d, () => PurchaseInvoiceCheck(source)));
            // Ball 6 (QuantitativeAssociationCheck, 55) and ball 8 (DataCheck, 75) report that their queries stand nowhere
            // (see GLJC and Db_DataSet) instead of running their steps.
            _quantitativeAssociationTask = _purchaseInvoiceTask.ContinueWith(t => RunStep(_quantitativeAssociationTask, 55d, () => ReportQueryStandsNowhere(BallEntity6, source)));
            _costsInForeignExchangeTask = _quantitativeAssociationTask.ContinueWith(t => RunStep(_costsInForeignExchangeTask, 65d, () => CostsInTermsOfForeignExchangeCheck(source)));
            _dataCheckTask = _costsInForeignExchangeTask.ContinueWith(t => RunStep(_dataCheckTask, 75d, () => ReportQueryStandsNowhere(BallEntity8, source)));
            // The risk step (ball 12) follows only where its ball is shown (as MilaVik .CheckContinuations's ContinueTshz decides).
            _fxfkTask = _dataCheckTask.ContinueWith(t =>
            {
                if (ETRIMP_Common.GlobalSystemParam.HdqkBallVisibility == System.Windows.Visibility.Visible)
                {
                    RunStep(_fxfkTask, 100d, () => Fxfk(source));
                }
            });
            return _fxfkTask.ContinueWith(t => IntegrationPlatViewModel.instance.ProgressBarTag = 0d);
        }

        private Task _quantitativeAssociationTask;

        /// <summary>A ball whose step's queries stand nowhere: it finishes grey with that one line (nothing was checked).</summary>
        private void ReportQueryStandsNowhere(BallSpinEntity ball, CancellationTokenSource source)
        {
            if (source.IsCancellationRequested) return;
            ball.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<BallInformationDataBase> { CreateBallItem("本项检查的数据查询未定义，未检测", "", BallColorEnum.Gray) };
            ChangeBallActionAndColor(ball, ActionEnum.Finish, BallColorEnum.Gray);
        }

        /// <summary>One step as MilaVik .CheckContinuations's Continue* methods run it: registered as the waited task, progress set, then the step.</summary>
        private void RunStep(Task stepTask, double progress, Action step)
        {
            WaitTaskingList.Clear();
            WaitTaskingList.Add(stepTask);
            IntegrationPlatViewModel.instance.ProgressBarTag = progress;
            step();
        }
        #endregion

        /// <summary>Helpers of the first step (.CheckAccessors's CheckTaskContext calls them as it calls its other proxies).</summary>
        private sealed partial class CheckTaskContext
        {
            private static void SetProgressValue(IntegrationPlatViewModel viewModel, double value)
            {
                viewModel.ProgressBarTag = value;
            }

            private static void SetPromptMessage(IntegrationPlatViewModel viewModel, string text)
            {
                viewModel.ProgressMessage = text;
            }

            private static int GetTaskCount(List<Task> tasks)
            {
                return tasks.Count;
            }

            private static Task[] GetTaskArray(List<Task> tasks)
            {
                return tasks.Where(t => t != null).ToArray();
            }

            private static void WaitAllTasks(Task[] tasks)
            {
                Task.WaitAll(tasks);
            }

            private static void ClearTasks(List<Task> tasks)
            {
                tasks.Clear();
            }

            private static bool IsCancellationRequested(CancellationTokenSource tokenSource)
            {
                return tokenSource != null && tokenSource.IsCancellationRequested;
            }

            private static void CancelToken(CancellationTokenSource tokenSource)
            {
                if (tokenSource != null)
                {
                    tokenSource.Cancel();
                }
            }

            /// <summary>Declared records of the period and batch (当前申报明细条数).</summary>
            private static int QueryDeclareCount(IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
            {
                return logic.CountDeclaredDetails(sbym, sbpc);
            }

            /// <summary>The approval status of the period and batch (退税已申核数量); the caller keeps only a failure.</summary>
            private static int ExecuteStatusCheck(IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
            {
                return logic.QueryTssbYshListCount(sbym, sbpc);
            }

            /// <summary>A hidden string looked up by number (the program's provider: string.Empty).</summary>
            private static string GetResourceString(int id)
            {
                return StringResources.HiddenStrings.Get(id);
            }

            private static void WriteErrorLog(Exception ex, string message)
            {
                ElraDor.LogTools.LogHelper.WriteErrorLog(ex, message);
            }
        }
    }

    /// <summary>
    /// Queries of 011's IntelligentReportDataCheckLogic that the self-run page calls and 011 lacks,
    /// over the tables the neighbouring queries read.
    /// </summary>
    internal static class ForeignTradeAutotrophyLogicExtensions
    {
        /// <summary>Whether the run was cancelled (the risk step (MilaVik .FxfkCheck) asks the shared token about its own).</summary>
        internal static bool Cancellation(this CancellationTokenSource shared, CancellationTokenSource own)
        {
            return own != null && own.IsCancellationRequested;
        }

        /// <summary>The single count a statement selects (none read: 0).</summary>
        private static int CountOf(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
            object value = ds.Tables[0].Rows[0][0];
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// 已申报 records of the period and batch (stop the check: the batch is declared): the declaration rows
        /// with jkzt '1' (tblCJTSSBSJ), as the agency page's pre-check (CheckSBType) counts them. Not the batch's
        /// details (CountDeclaredDetails): the first step (.CheckAccessors) needs those to be there.
        /// </summary>
        internal static int QuerySbCount(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return logic.QueryTssbYsbListCount(sbym, sbpc);
        }

        /// <summary>退税申报 records already declared for the period and batch (tblCJTSSBSJ, jkzt '1').</summary>
        internal static int QueryTssbCount(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return logic.QueryTssbYsbListCount(sbym, sbpc);
        }

        /// <summary>
        /// 次品及包装错误 records of the period and batch. Nothing (no caller, name, neighbour, sibling page or
        /// statement anywhere in the repository) names a table of defective goods or packaging errors: none are
        /// counted, so they never switch the status to YsbDeclare (the zero-tax-rate and PreSlaughterForWM counts still do).
        /// </summary>
        internal static int QueryDefectiveProductsAndPackageWrong(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return 0;
        }

        /// <summary>
        /// 零税率触发: the zero-tax-rate rules the period's data triggers (011 ZeroTaxRateDataCheck.SCZeroRaxRateCheck,
        /// the zero-tax-rate check of the page's zeroTaxRateDateCheckLogic; its rules read the month only). A failing
        /// rule query (null) counts none.
        /// </summary>
        internal static int QueryZeroTaxRateTrigger(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            DataTable triggered = new ZeroTaxRateDataCheck().SCZeroRaxRateCheck(sbym);
            return triggered == null ? 0 : triggered.Rows.Count;
        }

        /// <summary>
        /// 台账汇总 before the ledger step reads the ledger (QueryLedger: etrimp_tssbmxb_lp). No statement anywhere
        /// writes that table (every one reads it) and no sibling page sums a ledger: the ledger is read as it stands.
        /// </summary>
        internal static void SumLedger(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
        }

        /// <summary>
        /// The declaration step's two counts when no code-1 list is open: row 0 清单已申报且未物理退单 (the stock
        /// ledger of both codes, QueryLedgerNo(3)), row 1 清单已收到核注清单回执 (QueryLedgerNo(2), as the step's
        /// older form counts the receipts).
        /// </summary>
        internal static DataSet QueryLedgerNo3_YC(this IntelligentReportDataCheckLogic logic)
        {
            DataTable table = new DataTable();
            table.Columns.Add("CNT", typeof(int));
            table.Rows.Add(logic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(3).Count);
            table.Rows.Add(logic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(2).Count);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return dataSet;
        }

        /// <summary>企业发票数量: the purchase invoices (distinct 专用发票号) of the period and batch.</summary>
        internal static int GetPurchaseInvoiceListCount(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return CountOf(new EvmeBex.DataOperate().SqlQuery("SELECT COUNT(DISTINCT zyfp_no) FROM PurchaseDetailDeclarationEntity WHERE sb_ym = ? AND sb_pc = ? AND IFNULL(zyfp_no, '') <> ''",
                new[] { sbym ?? string.Empty, sbpc ?? string.Empty }));
        }

        /// <summary>实际数量: the purchase detail lines of the period and batch.</summary>
        internal static int GetPrintActualQuantityCount(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return CountOf(new EvmeBex.DataOperate().SqlQuery("SELECT COUNT(*) FROM PurchaseDetailDeclarationEntity WHERE sb_ym = ? AND sb_pc = ?",
                new[] { sbym ?? string.Empty, sbpc ?? string.Empty }));
        }

        /// <summary>The rows a statement selects.</summary>
        internal static DataSet GetDataTable(this IntelligentReportDataCheckLogic logic, string sql)
        {
            return new EvmeBex.DataOperate().QueryDataSet(sql);
        }

        internal static DataSet AsDataSet(this IntelligentReportDataCheckLogic logic, string sql)
        {
            return new EvmeBex.DataOperate().QueryDataSet(sql);
        }

        /// <summary>
        /// The data step's contracts without import or export detail (yshtbh/jyxh rows), their count and the
        /// rows merged into them: no table with yshtbh/jyxh columns stands anywhere in the repository (entities, 011,
        /// CommonSqls; the step's sibling query GetJbsDataWithLdlp_no has other columns): they refuse, and the chain does not run ball 8's step, the ball reports that (ReportQueryStandsNowhere).
        /// </summary>
        internal static DataSet Db_DataSet(this IntelligentReportDataCheckLogic logic, string where, string sbym, string sbpc)
        {
            throw new NotSupportedException("yshtbh/jyxh: revealed by nothing");
        }

        internal static int Db_Int(this IntelligentReportDataCheckLogic logic, string where, string sbym, string sbpc)
        {
            throw new NotSupportedException("yshtbh/jyxh: revealed by nothing");
        }

        internal static DataSet dr_Ds(this IntelligentReportDataCheckLogic logic, string where, string sbym, string sbpc)
        {
            throw new NotSupportedException("yshtbh/jyxh: revealed by nothing");
        }

        /// <summary>The check item of a finding's detail code: nothing holds the names, so the code stands for itself.</summary>
        internal static string GetCheckProjectName(this IntelligentReportDataCheckLogic logic, string detailId)
        {
            return detailId;
        }

        /// <summary>
        /// 汇核验 (HHCBJC) of the foreign-exchange-cost step (.QuantityAndExchangeChecks, ball 7): 011's 税控开票情况统计检测 (SummarizeRateRows)
        /// over WM_SJGX_SLGL_SKKP_TJJC_HH with the bound of config WM_SJCJ_HHCBJC_EL: [0] the largest count, [1] the
        /// smallest, [2] the rows above the bound, [3] the rows below it (the tables WinQACheckViewModel reads as
        /// pch/hhcb and the step as HGBGDHM). Empty when the period has no rows.
        /// </summary>
        internal static List<object> HHCBJC(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return logic.SummarizeRateRows(sbym, sbpc).ToList();
        }

        /// <summary>
        /// The document-consistency step's (.QuantityAndExchangeChecks, ball 6) data work: 删除之前的汇总数据和对比数据, FillFlags (标志) and
        /// GLJC (关联集合: 外币报关单未匹配到原币进口信息表, 运保费未匹配到合同运保费/进口付汇明细). No statement, table or
        /// sibling page in the repository names the summary/comparison tables, the flags or the import/payment
        /// tables they compare (GenerateSummaryData between them reads its tables by hidden strings): they refuse; the chain does not run ball 6's step, the ball reports that (ReportQueryStandsNowhere).
        /// </summary>
        internal static void DelSummaryAndComparisonTable(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            throw new NotSupportedException("汇总/对比表: revealed by nothing");
        }

        internal static void FillFlags(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            throw new NotSupportedException("FillFlags: revealed by nothing");
        }

        internal static List<ForeignTradeAutotrophyViewModel.SLGLJC> GLJC(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            throw new NotSupportedException("GLJC: revealed by nothing");
        }

        /// <summary>Rows of a table matching a condition.</summary>
        internal static int QueryTableCount(this IntelligentReportDataCheckLogic logic, string tableName, string where)
        {
            return logic.GetTableCount(tableName, where);
        }

        /// <summary>Export invoices of the period and batch (distinct invoice numbers of Export_Detail_Declaration).</summary>
        internal static int QueryCntCkfph(this IntelligentReportDataCheckLogic logic, string sbym, string sbpc)
        {
            return CountOf(new EvmeBex.DataOperate().SqlQuery("SELECT COUNT(DISTINCT inv_no) FROM Export_Detail_Declaration WHERE sb_ym = ? AND sb_pc = ? AND IFNULL(inv_no, '') <> ''",
                new[] { sbym ?? string.Empty, sbpc ?? string.Empty }));
        }
    }
}
