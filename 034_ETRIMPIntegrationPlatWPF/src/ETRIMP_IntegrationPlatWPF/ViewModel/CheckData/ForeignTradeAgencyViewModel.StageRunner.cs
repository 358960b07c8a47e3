/*
 * Runs the agency import/export declaration check as a chain of stages. A nested runner drives
 * each stage in the same way: it replaces the shared WaitTaskingList with the next stage's task,
 * raises the shared progress bar, and calls the outer view model's check method with M2mq337whHv.
 * The ledger stage first waits for pending tasks. It then reverses earlier WZF results according
 * to dataBeforeDeclarationStatus, and on failure it turns the first ball red, cancels the shared
 * token and resets the progress bar. Small helper classes hold a yes/no answer, the export
 * declaration and invoice lists, and a ledger grouped with its documents, which is used to test
 * MatchingTemp rows.
 */
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    //------------------------------------------------------------
    //  
    //  代理进出口申报单证检核
    //  
    //------------------------------------------------------------
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        #region 开始检核

        private sealed partial class B7KkwfvBL8tafA3D8gH
        {
            /// <summary>
            /// First stage of the run; it must finish its reversal step before LedgerCheck reads
            /// the data.
            /// </summary>
            public void RunLedgerCheck()
            {
                // Marks ball 1 as running before any waiting, so the screen shows the stage
                // started even while earlier tasks are still busy.
                tW5q3IOrA5R.ChangeBallActionAndColor(tW5q3IOrA5R.BallEntity1, ActionEnum.Go, BallColorEnum.Green);
                IntegrationPlatViewModel.instance.ProgressBarTag = 15.0;
                try
                {
                    if (tW5q3IOrA5R.WaitTaskingList.Count > 0)
                    {
                        // Any exception from the earlier tasks is swallowed here; only the
                        // cancellation check below decides whether this stage goes on.
                        Task.WaitAll(tW5q3IOrA5R.WaitTaskingList.ToArray());
                    }
                }
                catch (Exception)
                {
                }
                // This checks the shared static token on CheckDataBase, which is a different token
                // from M2mq337whHv, checked further down.
                if (CheckDataBase.CancellationToken.IsCancellationRequested)
                {
                    return;
                }
                // Clearing the list and adding HnH6oy21Iq3 means the next wait covers only this
                // stage's task and not tasks that already finished.
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.HnH6oy21Iq3);
                try
                {
                    // Only the YsbDeclare and SbDeclare statuses trigger a reversal; any other
                    // status goes straight to LedgerCheck.
                    if (tW5q3IOrA5R.dataBeforeDeclarationStatus == DataBeforeDeclarationStatus.YsbDeclare)
                    {
                        // Cancellation is checked both before and after the reversal call, so a
                        // request made while it runs stops the stage before any ball or progress
                        // change.
                        if (M2mq337whHv.IsCancellationRequested)
                        {
                            return;
                        }
                        int num = tW5q3IOrA5R.reportCheckLogic.YsbCancel_WZF(tW5q3IOrA5R.DateOfIssue, tW5q3IOrA5R.Batch);
                        if (M2mq337whHv.IsCancellationRequested)
                        {
                            return;
                        }
                        // A count of zero or less counts as failure; for example, a return of 0
                        // leads to a red ball, cancellation and a logged exception, while 3 goes
                        // on quietly.
                        if (num <= 0)
                        {
                            tW5q3IOrA5R._ballColorEnum = tW5q3IOrA5R.SetBallColor(tW5q3IOrA5R.BallEntity1, BallColorEnum.Red);
                            ObservableCollection<BallInformationDataBase> observableCollection = new ObservableCollection<BallInformationDataBase>();
                            observableCollection.Add(tW5q3IOrA5R.GjW6OZiBk3O(tW5q3IOrA5R.CatchErrorMsg, "", BallColorEnum.Red, null));
                            // Cancelling the shared token makes any later check of
                            // CheckDataBase.CancellationToken, such as the one at the start of
                            // this method, treat the run as stopped.
                            CheckDataBase.CancellationToken.Cancel();
                            IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
                            IntegrationPlatViewModel.instance.CancelOrDeclare = "#184532";
                            CommonFunctions.WriteExceptionLog(new Exception("#187228"), "#187278");
                        }
                    }
                    else if (tW5q3IOrA5R.dataBeforeDeclarationStatus == DataBeforeDeclarationStatus.SbDeclare)
                    {
                        if (M2mq337whHv.IsCancellationRequested)
                        {
                            return;
                        }
                        // Unlike the Ysb branch, the return value is ignored here; only an
                        // exception counts as failure.
                        tW5q3IOrA5R.reportCheckLogic.SbCancel_WZF(tW5q3IOrA5R.DateOfIssue, tW5q3IOrA5R.Batch);
                        if (M2mq337whHv.IsCancellationRequested)
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If cancellation was already requested, the exception is dropped without a
                    // red ball or a log entry.
                    if (M2mq337whHv.IsCancellationRequested)
                    {
                        return;
                    }
                    tW5q3IOrA5R._ballColorEnum = tW5q3IOrA5R.SetBallColor(tW5q3IOrA5R.BallEntity1, BallColorEnum.Red);
                    ObservableCollection<BallInformationDataBase> observableCollection = new ObservableCollection<BallInformationDataBase>();
                    observableCollection.Add(tW5q3IOrA5R.GjW6OZiBk3O(tW5q3IOrA5R.CatchErrorMsg, "", BallColorEnum.Red, null));
                    CheckDataBase.CancellationToken.Cancel();
                    IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
                    IntegrationPlatViewModel.instance.CancelOrDeclare = "#184532";
                    CommonFunctions.WriteExceptionLog(ex, "#187278");
                }
                // Reached whenever no early return fired, with the same token the reversal step
                // checked.
                tW5q3IOrA5R.LedgerCheck(M2mq337whHv);
            }

            /// <summary>
            /// Each later stage follows the same pattern, raising the bar step by step to 20, 30,
            /// 45, 75, 90 and 100.
            /// </summary>
            public void RunCustomsDeclarationCheck(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.Eg86onPeg3M);
                IntegrationPlatViewModel.instance.ProgressBarTag = 20.0;
                tW5q3IOrA5R.CustomsDeclarationCheck_new(M2mq337whHv);
            }

            public void RunPurchaseInvoiceCheck(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.WTx6oWRB7oQ);
                IntegrationPlatViewModel.instance.ProgressBarTag = 30.0;
                tW5q3IOrA5R.PurchaseInvoiceCheck(M2mq337whHv);
            }

            public void RunLedgerMatch(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.T7r6oxHTaa3);
                IntegrationPlatViewModel.instance.ProgressBarTag = 45.0;
                tW5q3IOrA5R.LedgerMatch(M2mq337whHv);
            }

            public void RunDataCheck(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.DZW6oHkiENk);
                IntegrationPlatViewModel.instance.ProgressBarTag = 75.0;
                tW5q3IOrA5R.DataCheck(M2mq337whHv);
            }

            public void RunTsqtCheck(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.Ocj6oC1hkLa);
                IntegrationPlatViewModel.instance.ProgressBarTag = 90.0;
                tW5q3IOrA5R.Tsqt(M2mq337whHv);
                // The bar is reset to zero once Tsqt returns, so the 90 value shows only while
                // that check runs.
                IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
            }

            public void RunFxfkCheck(Task task)
            {
                tW5q3IOrA5R.WaitTaskingList.Clear();
                tW5q3IOrA5R.WaitTaskingList.Add(tW5q3IOrA5R.Edg6ow4BVfo);
                // As with Tsqt, the bar shows 100 only while Fxfk runs and returns to zero after
                // it.
                IntegrationPlatViewModel.instance.ProgressBarTag = 100.0;
                tW5q3IOrA5R.Fxfk(M2mq337whHv);
                IntegrationPlatViewModel.instance.ProgressBarTag = 0.0;
            }
        }

        #endregion

        private sealed class ConfirmationPrompt
        {
            /// <summary>
            /// Stays false unless the user gives an answer.
            /// </summary>
            public bool Confirmed;

            public void Ask()
            {
                // The dialog is shown with no owner window.
                bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "#267376", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                // A null result, such as a dialog closed without choosing, leaves Confirmed
                // unchanged, so it stays false by default.
                if (result.HasValue)
                {
                    Confirmed = result.Value;
                }
            }
        }

        private sealed class ExportDocumentLists
        {
            public IList<CustomsDeclarationForExport> Declarations;
            public IList<Invoice> Invoices;

            public IEnumerable<CustomsDeclarationForExport> GetDeclarations(MatchingTemp temp)
            {
                // The MatchingTemp argument is not used; the whole declaration list is returned
                // for every row.
                return Declarations.AsEnumerable();
            }

            public IEnumerable<Invoice> GetInvoices(MatchingTemp temp)
            {
                return Invoices.AsEnumerable();
            }
        }

        /// <summary>
        /// A ledger grouped with its export declarations and invoices; G0Hq3J0VRwJ gives the ledger
        /// (the group key).
        /// </summary>
        private sealed class GyGUT4bHK5YupggAi3B<TKey, TDeclaration, TInvoice>
        {
            public TKey Key;
            public IList<TDeclaration> Declarations;
            public IList<TInvoice> Invoices;

            public TKey G0Hq3J0VRwJ()
            {
                return Key;
            }
        }

        /// <summary>
        /// The declaration number of a ledger.
        /// </summary>
        private static object DUbbOZAimD8B8vlQgV2l(Ledger ledger)
        {
            return ledger.bgd_no;
        }

        private sealed partial class NO7cnMfK1PQKFsiqZoR
        {
            public ExportDocumentLists documentLists;
            public GyGUT4bHK5YupggAi3B<Ledger, CustomsDeclarationForExport, Invoice> ledgerGroup;

            /// <summary>
            /// Both conditions must hold; a row with the same yw_no as the ledger but a null or
            /// empty ldlp_no does not match.
            /// </summary>
            public bool MatchesLedger(MatchingTemp temp)
            {
                return temp.yw_no == ledgerGroup.G0Hq3J0VRwJ().yw_no && !string.IsNullOrEmpty(temp.ldlp_no);
            }

            public bool MatchesDeclaration(MatchingTemp temp)
            {
                // Matches on the ledger's bgd_no alone, using string equality after the cast.
                return temp.bgd_no == (string)DUbbOZAimD8B8vlQgV2l(ledgerGroup.G0Hq3J0VRwJ());
            }
        }
    }
}
