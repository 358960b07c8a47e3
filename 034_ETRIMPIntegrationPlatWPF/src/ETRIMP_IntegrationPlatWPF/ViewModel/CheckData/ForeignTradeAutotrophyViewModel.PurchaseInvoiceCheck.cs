/*
 * Part of the view model that runs the purchase-invoice self-consistency step on the fourth status
 * ball (BallEntity4) and shows its outcome there. PurchaseInvoiceCheck queries the unmatched
 * purchase-invoice ledgers. It turns the ball red with a count and a view button when any exist,
 * or green otherwise, and records the result in hasPurchaseInvoices. PurchaseInvoiceCheck_Part2
 * instead lists two counts for the current DateOfIssue and Batch. Both methods keep the chosen
 * colour in the shared _ballColorEnum field. In their finally blocks they publish the items,
 * finish the ball and update the caption unless cancellation was signalled; a red ball also resets
 * progress and text on IntegrationPlatViewModel.instance.
 */
using System;
using System.Windows;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Collections.ObjectModel;
using System.Threading;
using System.Linq;
using Entities.MatchingDocuments;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        #region 方法

        #region 采购发票自洽性
        /// <summary>
        ///     采购发票自洽性
        /// </summary>
        /// <param name="CancellationTokenNew">取消监控参数</param>
        public void PurchaseInvoiceCheck(CancellationTokenSource CancellationTokenNew)
        {
            // The ball's entries are gathered here first and assigned to BallEntity4.ItemsSource
            // only in the finally block.
            var itemsSource = new ObservableCollection<BallInformationDataBase>();

            #region ---变量定义---

            ObservableCollection<Ledger> PurchaseInvoiceLedgerCollection = null;

            #endregion

            try
            {
                ChangeBallActionAndColor(BallEntity4, ActionEnum.Go, BallColorEnum.Green);
                // _ballColorEnum starts green here and is switched to red on a mismatch or an
                // exception; finally reports whatever value it ends with.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                // Returning here still runs finally, where the same cancellation check keeps the
                // ball from being finished or its items from being published.
                if (this.CancellationComplete(CancellationTokenNew)) return;

                PurchaseInvoiceLedgerCollection = new ObservableCollection<Ledger>(this.reportCheckLogic.QueryPurchaseInvoiceList<Ledger>());

                // For example, three unmatched ledgers turn the ball red, show "未匹配数量：3" and set
                // hasPurchaseInvoices for code elsewhere in the class.
                if (PurchaseInvoiceLedgerCollection.Count() > 0)
                {
                    hasPurchaseInvoices = true;
                    _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                    itemsSource.Add(this.GetMyCheckBall(string.Format("未匹配数量：{0}", PurchaseInvoiceLedgerCollection.Count()), "", BallColorEnum.Red));
                    this.ShowMyBallBackButton(BallEntity4);
                    this.ChangeMyBallBackButtonContent(BallEntity4, "查看");
                    // The command captures the ledger collection, so clicking "查看" later lists
                    // every ledger's DataErrorInfo joined with semicolons in a Yes/No box.
                    this.ChangeMyBallBackButtonCommand(BallEntity4, new RelayCommand(() =>
                    {
                        var messageBoxResult = MessageBox.Show(string.Format("未匹配数据" + Environment.NewLine + "差异说明：{0}" + Environment.NewLine, string.Join(";", PurchaseInvoiceLedgerCollection.Select(d => d.DataErrorInfo).ToList())) + Environment.NewLine + "是否需要查看自洽性差异数据！", "提示", MessageBoxButton.YesNo);
                    }));
                }
                else
                {
                    hasPurchaseInvoices = false;
                    if (PurchaseInvoiceLedgerCollection != null)
                    {
                        // With no unmatched ledgers, the queried collection is handed to
                        // ClearQueryLedgers and dropped.
                        this.ClearQueryLedgers(PurchaseInvoiceLedgerCollection);
                        PurchaseInvoiceLedgerCollection = null;
                    }
                    itemsSource.Add(this.GetMyCheckBall("数据匹配", "", BallColorEnum.Green));
                }

                if (this.CancellationComplete(CancellationTokenNew)) return;
            }
            catch (Exception ex)
            {
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                this.ExceptionLogError(ex, CatchErrorMsg);
                // Entries added before the failure are cleared, so the ball shows only the error
                // entry.
                this.ClearMyBallControl(itemsSource);
                itemsSource.Add(GetMyCheckBall(CatchErrorMsg, "", BallColorEnum.Red));

                if (PurchaseInvoiceLedgerCollection != null)
                {
                    this.ClearQueryLedgers(PurchaseInvoiceLedgerCollection);
                    PurchaseInvoiceLedgerCollection = null;
                }
            }
            finally
            {
                if (!this.CancellationComplete(CancellationTokenNew))
                {
                    BallEntity4.ItemsSource = itemsSource;
                    ChangeBallActionAndColor(BallEntity4, ActionEnum.Finish, _ballColorEnum);
                    this.Captions = this.SetCaption($"{_ballColorEnum}", 0);
                    // The colour is read back from the ball control as a string and compared with
                    // the enum name, not taken from _ballColorEnum.
                    if (MyBallControlColor(BallEntity4).Equals(BallColorEnum.Red.ToString()))
                    {
                        this.CancellationEnable(CancellationToken);
                        this.CheckUnitInfoProgress(IntegrationPlatViewModel.instance, 0);
                        this.SetCheckTextTrim(IntegrationPlatViewModel.instance, "智能分析异常");
                    }
                }
            }
        }
        #endregion

        /// <summary>
        ///     采购发票自洽性
        /// </summary>
        public void PurchaseInvoiceCheck_Part2()
        {
            var itemsSource = new ObservableCollection<BallInformationDataBase>();

            try
            {
                // Both counts are shown green; an exception logs, turns the ball red and leaves
                // only the error entry on it.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Green);


                // Both counts are queried for the view model's current DateOfIssue and Batch.
                int PurchaseInvoiceListCountList = this.reportCheckLogic.GetPurchaseInvoiceListCount(DateOfIssue, Batch);
                int PrintActualQuantityCount = this.reportCheckLogic.GetPrintActualQuantityCount(DateOfIssue, Batch);

                // Cancellation is checked only after both queries, so a cancel during them still
                // waits for both to return.
                if (this.CancellationComplete(CancellationToken)) return;

                itemsSource.Add(GetMyCheckBall("企业发票数量", $"{PurchaseInvoiceListCountList}", BallColorEnum.Green));
                itemsSource.Add(GetMyCheckBall("实际印花数量", $"{PrintActualQuantityCount}", BallColorEnum.Green));
            }
            catch (Exception ex)
            {
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                this.ExceptionLogError(ex, CatchErrorMsg);
                this.ClearMyBallControl(itemsSource);
                itemsSource.Add(GetMyCheckBall(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // This method checks the CancellationToken member rather than a token passed in by
                // the caller.
                if (!this.CancellationComplete(CancellationToken))
                {
                    BallEntity4.ItemsSource = itemsSource;
                    ChangeBallActionAndColor(BallEntity4, ActionEnum.Finish, _ballColorEnum);
                    this.Captions = this.SetCaption($"{_ballColorEnum}", 0);
                    if (MyBallControlColor(BallEntity4).Equals(BallColorEnum.Red.ToString()))
                    {
                        this.CancellationEnable(CancellationToken);
                        this.CheckUnitInfoProgress(IntegrationPlatViewModel.instance, 0);
                        this.SetCheckTextTrim(IntegrationPlatViewModel.instance, "智能分析异常");
                    }
                }
            }
        }

        #endregion
    }
}
