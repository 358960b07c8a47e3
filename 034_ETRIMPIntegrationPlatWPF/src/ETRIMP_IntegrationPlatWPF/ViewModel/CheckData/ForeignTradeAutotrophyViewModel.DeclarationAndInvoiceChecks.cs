/*
 * Runs the data-check steps behind three status balls (BallEntity1, 2 and 3). Each method switches
 * its ball to Go and pauses one second. It then queries reportCheckLogic, builds message rows, and
 * in its finally block marks the ball Finish with the colour held in the shared _ballColorEnum
 * field. A red ball ends the whole run: CaseClose gets CheckDataBase.CancellationToken, the main
 * view model's progress drops to 0, and a failure message is stored. The _new variants poll a
 * cancellation source passed in by the caller and skip every UI update in finally once it is
 * cancelled. CustomsDeclarationCheck_new also leaves declaredNotReturnedCount behind, and
 * ExportInvoiceCheck later displays it.
 */
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ElraDor.Helper;
using System;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows; 
using ETRIMP_Common;


namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel: CheckDataBase
    {
        /*台账自动化核对*/
        public void LedgerCheck_new()
        {
            // A return inside this try still runs the finally block, so a cancelled run still
            // marks the ball Finish with whatever colour _ballColorEnum holds at that moment.
            try
            {
                // Rows are gathered locally and assigned to ItemsSource only after all four are
                // built, so a failed query leaves the ball's previous rows in place.
                ObservableCollection<BallInformationDataBase> ballEntityArray = new ObservableCollection<BallInformationDataBase>();
                ChangeBallActionAndColor(BallEntity1, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                // Green is set before any query runs; only the catch block can turn this check
                // red, so the four counts below never fail it.
                _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Green);
                var LedgerList = reportCheckLogic.SelLedgerNotMatch<Entities.MatchingDocuments.Ledger>();
                // Distinct here keeps null as a value of its own, e.g. gkxcdhdbh values X, X, null
                // count as 2, while the two lines below drop nulls first.
                var LedgerGKXCDHDB = LedgerList.Select(x => x.gkxcdhdbh).Distinct();
                var LedgerJG = LedgerList.Where(x => x.jgzbh != null).Select(x => x.jgzbh).Distinct();
                var LedgerWXBM = LedgerList.Where(x => x.sqwxwmbm != null).Select(x => x.sqwxwmbm).Distinct();
                // The Distinct sequences are lazy; each is evaluated when its Count is taken here,
                // and LedgerList is enumerated again each time.
                int LedgerCount = LedgerList.Count();
                int LedgerGKXCDHDBCount = LedgerGKXCDHDB.Count();
                int LedgerJGCount = LedgerJG.Count();
                int LedgerWXBMCount = LedgerWXBM.Count();
                if (CheckDataBase.CancellationToken.IsCancellationRequested) return;

                // Every row is green whatever its count; the counts are for display only.
                ballEntityArray.Add(AddMessage("报关单未启动保税核查申请发送",
                                               LedgerCount + "票",
                                               BallColorEnum.Green, null));

                ballEntityArray.Add(AddMessage("报关单未查封直接进境函已回执状态",
                                               LedgerGKXCDHDBCount + "票",
                                               BallColorEnum.Green, null));

                ballEntityArray.Add(AddMessage("报关单进境指令编号不为空状态",
                                               LedgerJGCount + "票",
                                               BallColorEnum.Green, null));

                ballEntityArray.Add(AddMessage("报关单进境通知书未确认状态",
                                               LedgerWXBMCount + "票",
                                               BallColorEnum.Green, null));

                BallEntity1.ItemsSource = ballEntityArray;
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and the red colour set next leads the finally
                // block to close the case.
                LogHelper.LogError(ex.ToString());
                _ballColorEnum = SetBallColor(BallEntity1, BallColorEnum.Red);
            }
            finally
            {
                ChangeBallActionAndColor(BallEntity1, ActionEnum.Finish, _ballColorEnum);
                Captions = SetCaption(_ballColorEnum.ToString());
                // BallColor is held as a string, so it is compared with the enum name rather than
                // the enum value.
                if (BallEntity1.BallColor == BallColorEnum.Red.ToString())
                {
                    // CaseClose gets the shared token that these methods poll; progress is reset
                    // and the failure text stored on the main view model singleton.
                    CaseClose(CheckDataBase.CancellationToken);
                    IntegrationPlatViewModel.instance.ProgressValue = 0;
                    IntegrationPlatViewModel.instance.errorMessage = "客服审单处理核查未通过";
                }
            }
        }
        /*申报核查路线*/
        public void CustomsDeclarationCheck()
        {
            try
            {
                ObservableCollection<BallInformationDataBase> ballEntityArray = new ObservableCollection<BallInformationDataBase>();
                ChangeBallActionAndColor(BallEntity2, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                // This is checked before the query, so a cancelled run finishes the ball with the
                // colour left by an earlier step.
                if (CheckDataBase.CancellationToken.IsCancellationRequested) return;
                // Any ledger returned for query type 1 makes this check red; types 2 and 4 are
                // queried again below only to fill the row counts.
                if (reportCheckLogic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(1).Count() > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
                }
                else
                {
                    _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Green);
                }
                // A return at this point keeps the colour just chosen, and finally still applies
                // it.
                if (CheckDataBase.CancellationToken.IsCancellationRequested) return;

                // The first row always shows a count of 0.
                ballEntityArray.Add(AddMessage("清单是否已申报且未物理退单",
                                               0 + "票",
                                               BallColorEnum.Green, null));

                // These rows are red whatever their counts; a row's colour does not change the
                // ball's colour.
                ballEntityArray.Add(AddMessage("清单是否已收核注清单回执",
                                               reportCheckLogic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(2).Count() + "票",
                                               BallColorEnum.Red, null));

                ballEntityArray.Add(AddMessage("清单是否已收担保补缴税款通知书",
                                               reportCheckLogic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(4).Count() + "票",
                                               BallColorEnum.Red, null));
                BallEntity2.ItemsSource = ballEntityArray;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.ToString());
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
            }
            finally
            {
                ChangeBallActionAndColor(BallEntity2, ActionEnum.Finish, _ballColorEnum);
                Captions = SetCaption(_ballColorEnum.ToString());
                if (BallEntity2.BallColor == BallColorEnum.Red.ToString())
                {
                    CaseClose(CheckDataBase.CancellationToken);
                    IntegrationPlatViewModel.instance.ProgressValue = 0;
                    IntegrationPlatViewModel.instance.errorMessage = "客服审单处理核查未通过";
                }
            }
        }
        //申报核查路线
        public void CustomsDeclarationCheck_new(CancellationTokenSource CancellationTokenNew)
        {
            // Both are declared outside the try so that the catch block can clear them.
            ObservableCollection<BallInformationDataBase> ballEntityArray = new ObservableCollection<BallInformationDataBase>();
            ObservableCollection<Entities.MatchingDocuments.Ledger> ledger = null;
            try
            {
                // Reset first so a failed or short result leaves 0 for ExportInvoiceCheck to
                // display.
                declaredNotReturnedCount = 0;
                ChangeBallActionAndColor(BallEntity2, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                if (CancellationTokenNew.IsCancellationRequested) return;
                // The type 1 result is copied into an ObservableCollection so that it can be
                // cleared later.
                ledger = new ObservableCollection<Entities.MatchingDocuments.Ledger>(reportCheckLogic.QueryLedgerNo<Entities.MatchingDocuments.Ledger>(1));
                int ledgerCount = ledger.Count();
                // For example, 3 matching ledgers turn the ball red, add one row whose text ends
                // in "3票", and show a button that runs customsDeclarationDetailData.
                if (ledgerCount > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);
                    ballEntityArray.Add(AddMessage("清单已申报且未物理退单" + ledgerCount + "票",
                                               "",
                                               BallColorEnum.Red, null));
                    BallEntity2.ButtonVisibility = Visibility.Visible;
                    BallEntity2.ButtonContent= "申报核查路线转测临沂单证查询来源数据标识：临沂单证";
                    BallEntity2.ButtonCommand = new RelayCommand(customsDeclarationDetailData);
                }
                else
                {
                    if (CancellationTokenNew.IsCancellationRequested) return;
                    // On this branch the type 1 result is empty; it is released before the DataSet
                    // query runs.
                    if (ledger != null)
                    {
                        ledger.Clear();
                        ledger = null;
                    }

                    int YcWxsCount = 0;
                    // The DataSet is disposed when the using block ends, after both counts are
                    // read.
                    using (DataSet dt = (DataSet)reportCheckLogic.QueryLedgerNo3_YC())
                    {
                        // At least two rows are needed: row 0, column 0 holds the
                        // declared-not-returned count and row 1, column 0 the receipt count. For
                        // example, "5" and "2" give 5 and 2. With one row both stay 0, and
                        // non-numeric text makes Convert throw into the catch.
                        if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 1)
                        {
                            declaredNotReturnedCount = Convert.ToInt32(dt.Tables[0].Rows[0][0].ToString());
                            YcWxsCount = Convert.ToInt32(dt.Tables[0].Rows[1][0].ToString());
                        }
                    }

                    if (CancellationTokenNew.IsCancellationRequested) return;

                    // Both rows are green, and on this branch the ball stays green whatever the
                    // counts are.
                    ballEntityArray.Add(AddMessage("清单已申报且未物理退单",
                                                   declaredNotReturnedCount + "票",
                                                   BallColorEnum.Green, null));
                    ballEntityArray.Add(AddMessage("清单已收到核注清单回执：",
                                                   YcWxsCount + "票",
                                                   BallColorEnum.Green, null));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a database or service error, turns the ball red. The
                // rows built so far are replaced by a single CatchErrorMsg row.
                _ballColorEnum = SetBallColor(BallEntity2, BallColorEnum.Red);

                LogHelper.LogError(ex, "申报核查路线转测功能报错---可能服务没有启动或者数据库没有对应表");
                BallEntityListClear(ballEntityArray);
                ballEntityArray.Add(AddMessage(CatchErrorMsg,
                                                "",
                                                BallColorEnum.Red, null));
                if (ledger != null)
                {
                    ledger.Clear();
                    ledger = null;
                }
            }
            finally
            {
                // When the caller's source is cancelled nothing is assigned, so the ball keeps its
                // Go state and its previous rows. The red closure below still uses
                // CheckDataBase.CancellationToken, not the source passed in.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity2.ItemsSource = ballEntityArray;
                    ChangeBallActionAndColor(BallEntity2, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString());
                    if (BallEntity2.BallColor == BallColorEnum.Red.ToString())
                    {
                        CaseClose(CheckDataBase.CancellationToken);
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.errorMessage = "客服审单处理核查未通过";
                    }
                }
            }
        }
        /*出口发票核查*/
        public void ExportInvoiceCheck()
        {
            try
            {
                // Unlike the _new variant, this one does not check cancellation before the query.
                ObservableCollection<BallInformationDataBase> ballEntityArray = new ObservableCollection<BallInformationDataBase>();
                ChangeBallActionAndColor(BallEntity3, ActionEnum.Go, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                // The count is queried with invoiceDeclarationNos converted to a string.
                int checkdata = reportCheckLogic.QuerExportInvoiceList<Entities.CustomsDeclaration.CustomsDeclarationForExport>(invoiceDeclarationNos.ToString());
                if (CheckDataBase.CancellationToken.IsCancellationRequested) return;
                // A positive count gives orange, not red, so this outcome does not close the case;
                // only an exception does.
                if (checkdata > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Orange);
                }
                else
                {
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
                }
                if (CheckDataBase.CancellationToken.IsCancellationRequested) return;

                // This shows declaredNotReturnedCount as it was left by the last declaration check. It is 0 if
                // that check did not read a value.
                ballEntityArray.Add(AddMessage("清单是否已申报且未物理退单",
                                               declaredNotReturnedCount + "票",
                                               BallColorEnum.Green, null));

                // This row is orange even when checkdata is 0.
                ballEntityArray.Add(AddMessage("清单已收到核注清单回执",
                                               checkdata + "票",
                                               BallColorEnum.Orange, null));
                // It is assigned only when both rows were built; an exception leaves the earlier
                // rows.
                BallEntity3.ItemsSource = ballEntityArray;
            }
            catch (Exception ex)
            {

                LogHelper.LogError(ex.ToString());
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
            }
            finally
            {
                // The ball is finished even when the method returned on cancellation.
                ChangeBallActionAndColor(BallEntity3, ActionEnum.Finish, _ballColorEnum);
                Captions = SetCaption(_ballColorEnum.ToString());
                if (BallEntity3.BallColor == BallColorEnum.Red.ToString())
                {
                    CaseClose(CheckDataBase.CancellationToken);
                    IntegrationPlatViewModel.instance.ProgressValue = 0;
                    IntegrationPlatViewModel.instance.errorMessage = "客服审单处理核查未通过";
                }
            }
        }
        /*出口发票核查*/
        public void ExportInvoiceCheck_new(CancellationTokenSource CancellationTokenNew)
        {
            // Declared outside the try so that the catch block can clear it and replace its rows.
            ObservableCollection<BallInformationDataBase> ballEntityArray = new ObservableCollection<BallInformationDataBase>();
            try
            {
                ChangeBallActionAndColor(BallEntity3, ActionEnum.Go, BallColorEnum.Green);
                // Green is the default, and the branch below may change it to orange.
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
                System.Threading.Thread.Sleep(1000);
                if (CancellationTokenNew.IsCancellationRequested) return;

                // Both queries are filtered by DateOfIssue and Batch. ckfphEmptyList is a field
                // rather than a local, so its contents outlive this call.
                int checkdata = reportCheckLogic.QueryCntCkfph(DateOfIssue, Batch);
                ckfphEmptyList = reportCheckLogic.CntCkfphEmpty(DateOfIssue, Batch);
                ballEntityArray.Add(AddMessage("清单已收到核注清单回执", 
                                               checkdata + "票",
                                               BallColorEnum.Green, null));

                // For example, 4 entries turn the ball orange, add a row with "4票", and show a
                // button that runs ShowExportInvoiceDetails. Orange does not trigger the red
                // closure.
                if (ckfphEmptyList.Count() > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Orange);
                    ballEntityArray.Add(AddMessage("已生成发票个数",
                                                  ckfphEmptyList.Count() + "票",
                                                  BallColorEnum.Orange, null));
                    BallEntity3.ButtonVisibility = System.Windows.Visibility.Visible;
                    BallEntity3.ButtonContent = "查看发票详细清单";
                    BallEntity3.ButtonCommand = new RelayCommand(ShowExportInvoiceDetails);
                }
                else
                {
                    // With no entries the ball stays green and the row shows 0.
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
                    ballEntityArray.Add(AddMessage("已生成发票个数",
                                                    ckfphEmptyList.Count() + "票",
                                                    BallColorEnum.Green, null));
                }
            }
            catch (Exception ex)
            {
                // Only an exception gives red here, which leads finally to close the case unless
                // the source was cancelled.
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                LogHelper.LogError(ex, "申报核查路线转测功能报错---可能服务没有启动或者数据库没有对应表");
                BallEntityListClear(ballEntityArray);
                ballEntityArray.Add(AddMessage(CatchErrorMsg,
                                                "",
                                                BallColorEnum.Red, null));
                // The field is cleared and set to null on failure, so anything reading
                // ckfphEmptyList afterwards finds null.
                if (ckfphEmptyList != null)
                {
                    ckfphEmptyList.Clear();
                    ckfphEmptyList = null;
                }
            }
            finally
            {
                // Cancellation skips the ItemsSource assignment, the Finish state, the caption and
                // the red closure alike.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity3.ItemsSource = ballEntityArray;
                    ChangeBallActionAndColor(BallEntity3, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString());
                    // As in the other checks, BallColor is compared as the enum's name string.
                    if (BallEntity3.BallColor == BallColorEnum.Red.ToString())
                    {
                        CaseClose(CheckDataBase.CancellationToken);
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.errorMessage = "客服审单处理核查未通过";
                    }
                }
            }
        }
    }
}
