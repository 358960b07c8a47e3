/*
 * Runs data checks that each drive one status ball (BallEntity3, 4 or 5) from running to finished,
 * holding its colour in the shared _ballColorEnum field. Each method queries reportCheckLogic,
 * some by DateOfIssue and Batch, builds rows that become the ball's ItemsSource, and picks green,
 * orange or red from the counts found. Exceptions are logged through AddErrorMsg and turn the ball
 * red. In finally, three of the methods act only when no cancellation was requested; all four then
 * finish the ball, set Captions and, when IntegrationPlatViewModel.instance.Description is not the
 * name of BallColorEnum.Red, cancel the shared CancellationToken, reset progress to 0 and show the
 * stopped message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using DradaZo;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 报关与清单核对ViewModel
    /// </summary>
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// 一般贸易数据检测:导出统计报关单核对清单报表（清单与报关单核对）
        /// </summary>
        public void ExportInvoiceCheck_new(CancellationTokenSource CancellationTokenNew)
        {
            // Rows gathered here are assigned to BallEntity3.ItemsSource only in finally, so both
            // success and error rows reach the ball in one assignment.
            ObservableCollection<BallInformationDataBase> v_BallData = new ObservableCollection<BallInformationDataBase>();

            try
            {
                ChangeBallActionAndColor(BallEntity3, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
                // Blocks the calling thread for one second after the ball is set running and
                // before any query.
                Thread.Sleep(1000);

                // A return here still runs finally, but finally skips every UI update because the
                // same token is checked there.
                if (CancellationTokenNew.IsCancellationRequested) //终止检测，这里应该表示——检查是否有取消令牌，如果发现取消令牌状态是：为已取消，那么就终止检测了。因此程序会去finally部分
                {
                    return;
                }

                int v_CkdAndQdOfExportCount = this.reportCheckLogic.CkdAndQdOfExportCount_CKFPH(DateOfIssue, Batch);
                // ckfphEmptyList is a field, so the rows found empty stay available after this
                // method returns.
                ckfphEmptyList = this.reportCheckLogic.CntCkfphEmpty(DateOfIssue, Batch);

                v_BallData.Add(GetBallInformationData("核对数量", v_CkdAndQdOfExportCount + "条", BallColorEnum.Green));

                // Any empty row makes the result orange, not red. For example, 3 rows gives an
                // orange row reading "3条" and shows the details link; 0 rows keeps the ball green
                // with "0条".
                if (ckfphEmptyList.Count() > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Orange);
                    v_BallData.Add(GetBallInformationData("未核对数量(提示)", ckfphEmptyList.Count() + "条", BallColorEnum.Orange));

                    BallEntity3.LinkVisibility = Visibility.Visible;

                    BallEntity3.LinkText = "点击查看详情";
                }
                else
                {
                    _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Green);
             
                    v_BallData.Add(GetBallInformationData("未核对数量(提示)", ckfphEmptyList.Count() + "条", BallColorEnum.Green));
                }
            }

            catch (Exception ex)
            {
                _ballColorEnum = SetBallColor(BallEntity3, BallColorEnum.Red);
                AddErrorMsg(ex, nameof(ExportInvoiceCheck_new));
                // BalldadShow receives the rows collected before the failure; the error row is
                // appended only afterwards.
                BalldadShow(v_BallData);
                v_BallData.Add(GetBallInformationData(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // This checks the parameter token, while the Cancel call below acts on the
                // CancellationToken field, which can be a different source.
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity3.ItemsSource = v_BallData;
                    ChangeBallActionAndColor(BallEntity3, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The comparison uses the enum name as a string, so the cancel, progress reset
                    // and stopped message happen whenever Description holds any other text.
                    if (IntegrationPlatViewModel.instance.Description != BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.Description = "检测已停止！";
                    }
                    
                }
            }
        }

        /// <summary>
        /// 一般贸易数据检测:审单备案表数据差额检查（发票与审单）
        /// </summary>
        public void PurchaseInvoiceCheck(CancellationTokenSource CancellationTokenNew)
        {

            // Same start, cancellation and finish sequence as ExportInvoiceCheck_new, but on
            // BallEntity4.
            ObservableCollection<BallInformationDataBase> v_BallData = new ObservableCollection<BallInformationDataBase>();

            try
            {
                ChangeBallActionAndColor(BallEntity4, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Green);

                Thread.Sleep(1000);

                if (CancellationTokenNew.IsCancellationRequested) //终止检测，这里应该表示——检查是否有取消令牌，如果发现取消令牌状态是：为已取消，那么就终止检测了。因此程序会去finally部分
                {
                    return;
                }

                // _useUpgradedDocuments selects which query fills Cx16o2sBY1g; both produce Ledger
                // rows and the rest of the method treats them the same.
                if (_useUpgradedDocuments == true)
                {
                    Cx16o2sBY1g = new ObservableCollection<Ledger>(
                            this.reportCheckLogic.QueryPurchaseInvoiceList<Ledger>());
                       
                }
                else
                {
                    Cx16o2sBY1g = new ObservableCollection<Ledger>(
                            this.reportCheckLogic.QueryPurchaseInvoiceListg4<Ledger>());
                        
                }

                // Any returned row fails the check: the ball turns red,
                // _purchaseInvoiceCheckFailed is set and a print link bound to PrintLackingInvoice
                // is shown. With 5 rows the message reports 5 and the ball stays red through
                // finally.
                if (Cx16o2sBY1g.Count() > 0)
                {
                    //实施检查背景灯展示
                    _purchaseInvoiceCheckFailed = true;
                    _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                    v_BallData.Add(GetBallInformationData("检测不通过，请检查数据。（提示：发票转报关单号缺失的数据共有 " + Cx16o2sBY1g.Count() + " 条）", "", BallColorEnum.Red));
                    BallEntity4.LinkVisibility =  Visibility.Visible;
                    BallEntity4.LinkText = "点击打印";
                    BallEntity4.LinkCommand = new RelayCommand(PrintLackingInvoice);

                }
                else
                {
                    // The flag is reset on a pass, so a failed earlier run does not carry over
                    // into this one.
                    _purchaseInvoiceCheckFailed = false;
                    v_BallData.Add(GetBallInformationData("检测通过，继续检测！", "", BallColorEnum.Green));
                }

                // A cancellation after the query still leaves the ball without rows, because
                // finally skips the ItemsSource assignment.
                if (CancellationTokenNew.IsCancellationRequested) //终止检测，这里应该表示——检查是否有取消令牌，如果发现取消令牌状态是：为已取消，那么就终止检测了。因此程序会去finally部分
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                AddErrorMsg(ex, nameof(PurchaseInvoiceCheck));
                BalldadShow(v_BallData);
                v_BallData.Add(GetBallInformationData(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    BallEntity4.ItemsSource = v_BallData;
                    ChangeBallActionAndColor(BallEntity4, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (IntegrationPlatViewModel.instance.Description != BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.Description = "检测已停止！";
                    }
                }
            }
        }

        /// <summary>
        /// 一般贸易数据检测:审单备案表数据差额检查- 参考单项提示的审单全表信息检查2
        /// </summary>
        public void PurchaseInvoiceCheck_Part2()
        {

            // Continues on BallEntity4 without setting it running or waiting, and uses the
            // CancellationToken field instead of a parameter.
            ObservableCollection<BallInformationDataBase> v_BallData = new ObservableCollection<BallInformationDataBase>();

            try
            {
                // Resets the shared colour to green, so a red result from PurchaseInvoiceCheck is
                // not carried into this step's finish.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Green);

                int v_ExportLedgerOfFullCount = this.reportCheckLogic.ExportLedgerOfFullCount(DateOfIssue, Batch);
                int v_PurchaseLedgerOfFullCount = this.reportCheckLogic.PurchaseLedgerOfFullCount(DateOfIssue, Batch);

                // The cancellation check comes after both counts are queried, so a cancel stops
                // only the UI update, not the queries.
                if (CancellationToken.IsCancellationRequested) //终止检测，这里应该表示——检查是否有取消令牌，如果发现取消令牌状态是：为已取消，那么就终止检测了。因此程序会去finally部分
                {
                    return;
                }

                // Both counts are shown green; no count value changes the colour here.
                v_BallData.Add(GetBallInformationData("销售价格", v_ExportLedgerOfFullCount + "条", BallColorEnum.Green));
                v_BallData.Add(GetBallInformationData("采购价格", v_PurchaseLedgerOfFullCount + "条", BallColorEnum.Green));
            }
            catch (Exception ex)
            {
                // A failure here is logged, turns the ball red and adds the error row.
                _ballColorEnum = SetBallColor(BallEntity4, BallColorEnum.Red);
                // Unlike the two methods above, BalldadShow is not called before the error row is
                // added.
                AddErrorMsg(ex, nameof(PurchaseInvoiceCheck_Part2));
                v_BallData.Add(GetBallInformationData(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {

                if (!CancellationToken.IsCancellationRequested)
                {
                    // On completion this replaces any ItemsSource that PurchaseInvoiceCheck put on
                    // BallEntity4.
                    BallEntity4.ItemsSource = v_BallData;
                    ChangeBallActionAndColor(BallEntity4, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (IntegrationPlatViewModel.instance.Description != BallColorEnum.Red.ToString())
                    {
                        CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.Description = "检测已停止！";
                    }
                }

            }
        }


        /// <summary>
        /// 一般贸易数据检测:分解表与账册成品出库数量一致性检测（分解表和料件与出库一致性检测）
        /// </summary>
        public void LedgerMatch_new()
        {
            try
            {
                // Declared inside try, so on an exception no rows are assigned and BallEntity5
                // keeps whatever ItemsSource it had.
                ObservableCollection<BallInformationDataBase> v_BallData = new ObservableCollection<BallInformationDataBase>();

                ChangeBallActionAndColor(BallEntity5, ActionEnum.Go, BallColorEnum.Green);
                Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Green);

                if (CancellationToken.IsCancellationRequested) //终止检测，这里应该表示——检查是否有取消令牌，如果发现取消令牌状态是：为已取消，那么就终止检测了。因此程序会去finally部分
                {
                    return;
                }

                IList<ExportDetailDeclarationEntity> v_Tssbs = this.reportCheckLogic.SelectTssb<ExportDetailDeclarationEntity>();
                IList<PurchaseDetailDeclarationEntity> v_Tsjhs = this.reportCheckLogic.SelectTsjh<PurchaseDetailDeclarationEntity>();

                // Keeps rows whose WL_CODE is null, empty, or does not start with "9"; for example
                // "9A" is dropped while "" and "12" are kept.
                IEnumerable<ExportDetailDeclarationEntity> v_ExportFenjiebiao = v_Tssbs.Where(x => string.IsNullOrEmpty(x.WL_CODE) || x.WL_CODE.StartsWith("9") == false);
                // Keeps only purchase rows whose GUNO equals one of the four listed codes exactly;
                // other values, including null, are dropped.
                IEnumerable<PurchaseDetailDeclarationEntity> v_PurchaseLiaojian = v_Tsjhs.Where(x => x.GUNO == "1115" || x.GUNO == "1111" || x.GUNO == "1119" || x.GUNO == "1313");

                // Stored in fields so the counts outlive this method.
                _exportFenjiebiaoCount = v_ExportFenjiebiao.Count();
                _purchaseLiaojianCount = v_PurchaseLiaojian.Count();

                v_BallData.Add(GetBallInformationData("分解表数量", _exportFenjiebiaoCount + "条", BallColorEnum.Green));
                v_BallData.Add(GetBallInformationData("料件数量", _purchaseLiaojianCount + "条", BallColorEnum.Green));

                BallEntity5.ItemsSource = v_BallData;

            }
            catch (Exception ex)
            {
                // Uses the string overload of AddErrorMsg, so no method name is passed with the
                // message, and no error row is added to the ball.
                AddErrorMsg(ex.ToString());
                _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
            }
            finally
            {
                // Unlike the other three methods, finally has no cancellation check, so after an
                // early return the ball is still finished with the green colour set before the
                // check.
                ChangeBallActionAndColor(BallEntity5, ActionEnum.Finish, _ballColorEnum);
                Captions = SetCaption(_ballColorEnum.ToString(), 0);
                if (IntegrationPlatViewModel.instance.Description != BallColorEnum.Red.ToString())
                {
                    CancellationToken.Cancel();
                    IntegrationPlatViewModel.instance.ProgressValue = 0;
                    IntegrationPlatViewModel.instance.Description = "检测已停止！";
                }
            }
        }
    }



}
