// The agency check run as the hub starts it, and the fields and helpers its step pieces (.StartChecking ...) use and no piece
// declares (written from their uses).
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        // Backing fields of piece .StartChecking's properties: Captions, IsLdlpNoOfYear, HhcbReadDetailsVisibility, IsHaveFxxxVisibility.
        private string _captions;
        private int _isLdlpNoOfYear;
        private Visibility _hhcbReadDetailsVisibility = Visibility.Collapsed;
        private Visibility _isHaveFxxxVisibility = Visibility.Collapsed;

        // The check's stage tasks, in the order they are chained (HnH6oy21Iq3 first, Edg6ow4BVfo last; piece .StageRunner names
        // T7r6oxHTaa3, DZW6oHkiENk, Ocj6oC1hkLa between them for the stages still out).
        private Task HnH6oy21Iq3;
        private Task Eg86onPeg3M;
        private Task WTx6oWRB7oQ;
        private Task Edg6ow4BVfo;

        /// <summary>已审申报地海关 count of the declaration-form ball (ball 2)</summary>
        private int _auditedCustomsCount;

        /// <summary>
        /// 升级单证: the duplicate-entry check of ball 2 runs and ball 4 reads the upgraded purchase-invoice list when set;
        /// nothing sets it, so it stays off.
        /// </summary>
        private bool _useUpgradedDocuments;

        /// <summary>
        /// The hub's check start (IntegrationPlatViewModel.QuickDeclarationAndPorts/.Commands/.RapidDeclareAndPrint: LoadData, Reload, Redetect): the base's state and data,
        /// then the page's own check (StartChecking) on the hub's period and batch (Sbym/Sbpc), which StartChecking reads.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            HnH6oy21Iq3 = null;
            Eg86onPeg3M = null;
            StartChecking();
            ContinueChecking(CancellationToken);
        }

        /// <summary>
        /// The stages after StartChecking's first two (ledger ball 1, declaration-form ball 2), chained in the order and
        /// with the progress values the page's stage runner (piece .StageRunner: 30 purchase invoices, 45 ledger matching,
        /// 75 data check, 90 refund data, 100 risk) gives them; each waits for the one before, and each ends at once
        /// when the shared token is cancelled. The ledger-matching, data-check and refund-data steps (pieces .LedgerMatch, MilaVik
        /// .cs, .TaxRefundSteps) are not built yet, so the chain goes from the purchase invoices (ball 4) to the risk check (ball 12).
        /// Nothing is chained when StartChecking stopped before its stages (a pre-check refused).
        /// </summary>
        private void ContinueChecking(CancellationTokenSource token)
        {
            if (Eg86onPeg3M == null || token == null) return;
            WTx6oWRB7oQ = Eg86onPeg3M.ContinueWith(delegate (Task t)
            {
                WaitTaskingList.Clear();
                WaitTaskingList.Add(WTx6oWRB7oQ);
                IntegrationPlatViewModel.instance.ProgressBarTag = 30.0;
                PurchaseInvoiceCheck(token);
            }, token.Token);
            Edg6ow4BVfo = WTx6oWRB7oQ.ContinueWith(delegate (Task t)
            {
                WaitTaskingList.Clear();
                WaitTaskingList.Add(Edg6ow4BVfo);
                IntegrationPlatViewModel.instance.ProgressBarTag = 100.0;
                Fxfk(token);
                IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
            }, token.Token);
            // Whether the chain ran through or was stopped, the page is no longer busy.
            Edg6ow4BVfo.ContinueWith(delegate (Task t) { IsBusy = false; });
        }

        /// <summary>One line of a ball's result list (caption, text, colour; green by default).</summary>
        private BallInformationDataBase AddBallInformation(string caption, string content, BallColorEnum color = BallColorEnum.Green, object command = null)
        {
            return new BallInformationDataBase(caption, content, color, command);
        }

        /// <summary>Logs the fault and tells the user, on the UI thread (the steps run on worker threads).</summary>
        private void ShowErrorMessage(Exception ex, string message)
        {
            LogHelper.WriteLog(ex, message);
            string text = string.IsNullOrEmpty(message) ? ex.Message : message + "：" + ex.Message;
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(text);
            }));
        }

        /// <summary>显示进度条: the page is busy and the hub's progress starts from zero.</summary>
        private void ShowLoadingProcessBar()
        {
            IsBusy = true;
            IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
            IntegrationPlatViewModel.instance.ProgressValue = 0.0;
        }

        /// <summary>检测不通过 of ball 4 (rows lacking their declaration number were found)</summary>
        private bool _purchaseInvoiceCheckFailed;

        /// <summary>分解表数量 / 料件数量 of ball 5 (LedgerMatch_new)</summary>
        private int _exportFenjiebiaoCount;
        private int _purchaseLiaojianCount;

        /// <summary>One line of a ball's result list (piece .InvoiceChecks's name for AddBallInformation).</summary>
        private BallInformationDataBase GetBallInformationData(string caption, string content, BallColorEnum color)
        {
            return AddBallInformation(caption, content, color, null);
        }

        /// <summary>A step's fault goes to the exception log under the step's name.</summary>
        private void AddErrorMsg(Exception ex, string source)
        {
            LogHelper.WriteLog(ex, source);
        }

        private void AddErrorMsg(string text)
        {
            LogHelper.LogError(text);
        }

        private ObservableCollection<BallInformationDataBase> _failedBallItems;
        /// <summary>The result lines of the step that failed last (BalldadShow hands them over before its error line is added).</summary>
        public ObservableCollection<BallInformationDataBase> FailedBallItems
        {
            get { return _failedBallItems; }
            set { _failedBallItems = value; RaisePropertyChanged("FailedBallItems"); }
        }

        private void BalldadShow(ObservableCollection<BallInformationDataBase> items)
        {
            FailedBallItems = items;
        }

        /// <summary>点击打印 of ball 4: the ledger rows lacking their declaration number in the invoice-explain list (piece .Dialogs), whose export prints them.</summary>
        private void PrintLackingInvoice()
        {
            Application.Current.Dispatcher.Invoke(new Action(OpenWinInvoiceExplainDialog));
        }

        /// <summary>The check's stop (停止检查流程), as the steps call it.</summary>
        private static class ConfigurationManager
        {
            public static System.Collections.Specialized.NameValueCollection AppSettings
            {
                get { return System.Configuration.ConfigurationManager.AppSettings; }
            }

            /// <summary>Cancels the shared token, so every later stage ends; the page is no longer busy.</summary>
            public static void StopCheckProcess(CancellationTokenSource token)
            {
                if (token != null && !token.IsCancellationRequested) token.Cancel();
                instance.IsBusy = false;
            }
        }
    }
}
