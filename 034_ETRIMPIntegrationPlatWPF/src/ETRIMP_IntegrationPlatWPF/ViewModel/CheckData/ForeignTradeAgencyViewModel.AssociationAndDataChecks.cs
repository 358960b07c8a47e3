/*
 * Three check steps of the foreign trade agency check view model, each driving one status ball
 * (BallEntity6, 7 and 8). Each step marks its ball as running green, waits a second, queries
 * through reportCheckLogic for the current DateOfIssue and Batch, and collects result rows in a
 * local collection. In finally, unless the caller's token was cancelled, the step publishes those
 * rows and finishes the ball in the colour held in the shared _ballColorEnum field. A step that
 * finishes red cancels the shared CheckDataBase.CancellationToken, resets the progress bar to 0
 * and shows the failure text, so later steps that watch that token stop.
 */
using System.Data.SqlClient;
using DetailEntities.WM;
using Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using static System.Collections.Specialized.BitVector32;
using System.Collections;
using static DradaZo.IntelligentReportDataCheckLogic;
using System.Threading;
using System.Windows.Shell;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Timers;
using System.Windows.Media.Effects;
using System.Linq.Expressions;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        #region 发票与ERP清单金额关联性检查(仅WMZB)企检
        /// <summary>
        /// Always ends green unless something throws. It runs PurchaseInvoiceCheck_Part2 only while
        /// _purchaseInvoiceCheckFailed is false, calls Select_Version, and then adds one fixed
        /// green row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QuantitativeAssociationCheck(System.Threading.CancellationTokenSource CancellationTokenNew)
        {
            //窗口对象
            ObservableCollection<BallInformationDataBase> CheckInformation = new ObservableCollection<BallInformationDataBase>();
            // Any exception from the prerequisite check or the version query lands in the catch
            // and turns this ball red.
            try
            {
                //如果不是新库处理
                if (_purchaseInvoiceCheckFailed == false)
                {
                    PurchaseInvoiceCheck_Part2();
                }
                //设置球形状
                ChangeBallActionAndColor(BallEntity6, ActionEnum.Go, BallColorEnum.Green);
                // _ballColorEnum is a field shared by every check, so each step overwrites it
                // here. The finally block reads it back as this ball's final colour, unless the
                // catch replaces it with red.
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Green);
                DelayMethod(1000);
                // Returning inside try still runs finally, but finally does nothing when
                // cancelled. The ball then stays in its Go state with no rows attached.
                if (CancellationTokenNew.IsCancellationRequested) return;
                //查询
                reportCheckLogic.Select_Version(DateOfIssue, Batch);
                ///本次申报—进口备案清单【归类后商品税号是否匹配】
                CheckInformation.Add(GetCheckInformation(General + "–" + Print_importFilingList + "【" + GoodsMatch + "】" + Print_end, "", BallColorEnum.Green));
            }
            catch (Exception ex)
            {
                // The catch only sets red. The finally block then finishes the ball and stops the
                // whole run.
                _ballColorEnum = SetBallColor(BallEntity6, BallColorEnum.Red);
                HelperErrorLog.ErrorExceptionWrite(ex, CommonName.CheckFailedOperation);
                // ExceptionWindows receives the collection before the error row is added, so it
                // sees only the rows gathered before the failure.
                ExceptionWindows(CheckInformation);
                CheckInformation.Add(GetCheckInformation(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // Checks the caller's token rather than the shared
                // CheckDataBase.CancellationToken, so a cancelled run leaves the ball untouched.
                if (CancellationTokenNew.IsCancellationRequested == false)
                {
                    // Replaces the ball's rows with this run's collection; rows from an earlier
                    // run are not merged.
                    BallEntity6.ItemsSource = CheckInformation;
                    ChangeBallActionAndColor(BallEntity6, ActionEnum.Finish, _ballColorEnum);
                    //底层横线提示
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    //End整个检查
                    if (BallEntity6.Ball.ToString() == BallColorEnum.Red.ToString())
                    {
                        // Reached only when the finished ball reports red, either from the catch
                        // or from a red result. Cancelling here stops the steps that are still
                        // queued.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.progressBarValue = 0;
                        IntegrationPlatViewModel.instance.CheckText = button_check_fail;
                    }
                }
            }
        }
        #endregion

        #region 各类费用的外汇金额持平性检查（仅WMZB）企检
        /// <summary>
        /// Reads the detail declaration rows. If there are none, it adds one prompt row. Otherwise
        /// it compares the counts of two DataRow arrays and reports both counts and both
        /// differences. The ball turns red only through the catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CostsInTermsOfForeignExchangeCheck(System.Threading.CancellationTokenSource CancellationTokenNew)
        {
            //窗口对象
            ObservableCollection<BallInformationDataBase> CheckInformation = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //设置球形状
                ChangeBallActionAndColor(BallEntity7, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Green);
                DelayMethod(1000);
                if (CancellationTokenNew.IsCancellationRequested) return;

                // A null or empty result skips both array queries and goes to the prompt row in
                // the else branch.
                IList<ExportDetailDeclarationEntity> listKZLXData = reportCheckLogic.GetQksmTableData<ExportDetailDeclarationEntity>(DateOfIssue, Batch);
                if (listKZLXData != null && listKZLXData.Count != 0)
                {
                    //导出报关单表头数据
                    DataRow[] expressDeclarationHeadStructure = reportCheckLogic.ExpressHeadHasChecktHeadAsync(DateOfIssue, Batch);
                    DataRow[] expressCommodityInfo = reportCheckLogic.ExpressCommodityInfoAsync(DateOfIssue, Batch);
                    // Cancellation is checked again after the two queries, so no rows are built
                    // for a run cancelled while they ran.
                    if (CancellationTokenNew.IsCancellationRequested) return;
                    //"WM税金科目及金额"有未归类的商品
                    CheckInformation.Add(GetCheckInformation((General + "-" + WMSinSjKmZZl + matchWMTableData(EorQ) + "为：" + expressDeclarationHeadStructure.Length), ""));
                    //商品序号单和备货单文件有未归类的商品
                    CheckInformation.Add(GetCheckInformation((General + "-" + out_SpInfoXhd + matchOutTableData(EorQ) + "为：" + expressCommodityInfo.Length), ""));

                    //商品序号单和备货单文件有未归类的商品
                    CheckInformation.Add(GetCheckInformation((General + "-" + GoodsSerialId_And_ReceiptForm + matchOutTableData(EorQ) + "为："), (expressCommodityInfo.Length - expressDeclarationHeadStructure.Length).ToString() + matchWMTableData(EorQ) + "无法匹配," + "需检查" + NoMatchOrSih + "值"));
                    //WM清单文件有未归类的商品
                    CheckInformation.Add(GetCheckInformation((General + "-" + matchWMTableData(EorQ) + "为："), (expressDeclarationHeadStructure.Length - expressCommodityInfo.Length).ToString() + GoodsSerialId_And_ReceiptForm + "无法匹配," + "需检查" + NoMatchOrSih + "值"));

                    // This method only ever makes the details area visible and never collapses it.
                    // Whatever hides it is outside this method.
                    if (expressCommodityInfo.Length != expressDeclarationHeadStructure.Length)
                    {
                        HhcbReadDetailsVisibility = Visibility.Visible;
                    }

                }
                else
                {
                    ///清单函证表没有数据！
                    CheckInformation.Add(GetCheckInformation(DeclarationFormPrompt, ""));
                }

            }
            catch (Exception ex)
            {
                // Same failure path as the other checks: red ball, logged exception, error row.
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                HelperErrorLog.ErrorExceptionWrite(ex, CommonName.CheckFailedOperation);
                ExceptionWindows(CheckInformation);
                CheckInformation.Add(GetCheckInformation(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // The rows and colour are published only when the caller's token is still live.
                if (CancellationTokenNew.IsCancellationRequested == false)
                {
                    BallEntity7.ItemsSource = CheckInformation;
                    ChangeBallActionAndColor(BallEntity7, ActionEnum.Finish, _ballColorEnum);
                    //底层横线提示
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    //End整个检查
                    if (BallEntity7.Ball.ToString() == BallColorEnum.Red.ToString())
                    {
                        // A red finish here cancels the shared token, just as in the other two
                        // checks.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.progressBarValue = 0;
                        IntegrationPlatViewModel.instance.CheckText = button_check_fail;
                    }
                }
            }
        }
        #endregion 



        #region 数据校验(仅WMZB)
        /// <summary>
        /// Unlike the first check, this one calls Select_Version before setting its ball to Go. It
        /// then has CheckMultikzlx_WmWZF fill listMultikzlx and turns entries whose F10 does not
        /// start with "WZF" into numbered rows. Any such row means red. Entries that all start with
        /// "WZF" mean orange. No entries means green.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DataCheck(System.Threading.CancellationTokenSource CancellationTokenNew)
        {
            //窗口对象
            ObservableCollection<BallInformationDataBase> CheckInformation = new ObservableCollection<BallInformationDataBase>();
            try
            {
                //如果不是新库处理
                if (_purchaseInvoiceCheckFailed == false)
                {
                    PurchaseInvoiceCheck_Part2();
                }
                //查询
                reportCheckLogic.Select_Version(DateOfIssue, Batch);
                // listMultikzlx is passed to the reportCheckLogic call below and read afterwards,
                // so that call is what adds the entries. list holds only the rows built from them.
                List<ColumnTemp> listMultikzlx = new List<ColumnTemp>();
                List<ColumnTemp> list = new List<ColumnTemp>();
                // num is pre-incremented for each kept entry, so the F1 numbers start at 1 and
                // have no gaps.
                int num = 0;
                //设置球形状
                ChangeBallActionAndColor(BallEntity8, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Green);
                DelayMethod(1000);
                if (CancellationTokenNew.IsCancellationRequested) return;

                // An exception from this query, including one thrown by a null F10 in the loop
                // below, ends in the catch with a red ball.
                reportCheckLogic.CheckMultikzlx_WmWZF(listMultikzlx, DateOfIssue, Batch);
                if (listMultikzlx.Count > 0)
                {
                    foreach (var item in listMultikzlx)
                    {
                        // Example: entries with F10 "WZF1", "N2" and "X3" give two rows, numbered
                        // 1 and 2, whose F3 is each entry's RowID.
                        if (!item.F10.StartsWith("WZF"))
                        {
                            // F4 picks the first message only when F10 starts with "N" and
                            // ErPdata.F10 starts with one of the two listed prefixes. Every other
                            // kept entry gets the second message.
                            list.Add(new()
                            {
                                F1 = (++num).ToString(),
                                F2 = CommonModelDataDef.Check_010_p,
                                F3 = item.RowID,
                                F4 = item.F10.StartsWith("N") && (item.ErPdata.F10.StartsWith("8510230100") || item.ErPdata.F10.StartsWith("8514301000")) ? matchWMTableData(EorQ) + item.RowID.ToString() + "行业务种类，非WZF规则与格式不符" : matchWMTableData(EorQ) + item.RowID.ToString() + "行业务种类与清单形式不符"
                            });
                        }
                    }
                }

                //报关单与出口清单函证匹配性检查
                if (CancellationTokenNew.IsCancellationRequested) return;
                // Cancellation was checked just above, so the colour is never decided for a
                // cancelled run.
                if (list.Any())
                {
                    // Red means that at least one entry failed the "WZF" prefix test, and the
                    // finally block will then stop the whole run.
                    _ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Red);
                    ///本次申报【报关单“备案号/许可证件编号”与出口商品备案清单函证表不匹配】行业务种类存在问题
                    CheckInformation.Add(GetCheckInformation(General + "–" + WMExportClearanceForm + matchWMTableData(EorQ) + RowTypeIssue + Print_end, "", BallColorEnum.Red));
                    BallEntity8.ReadDetailsVisibility = Visibility.Visible;
                    // The button name and command differ between the red and orange branches. The
                    // error branch is wired to ShowDataCheckErrorDetails.
                    BallEntity8.ReadDetailsButtonName = "wmzbVer_zyjlCheckMoldTwo";
                    BallEntity8.ReadDetailsCommand = new ElraDor.Helper.RelayCommand(ShowDataCheckErrorDetails);

                }
                else
                {
                    if (listMultikzlx.Any())
                    {
                        // Orange is reached only when entries exist but every one starts with
                        // "WZF". It is a warning and does not cancel the run.
                        _ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Orange);
                        ///本次申报存在【报关单“备案号/许可证件编号”与出口商品备案清单函证表不匹配】行业务种类存在问题
                        CheckInformation.Add(GetCheckInformation(FilePfxLine + "–" + WMExportClearanceForm + matchWMTableData(EorQ) + RowTypeIssue + Print_end, "", BallColorEnum.Orange));
                        BallEntity8.ReadDetailsVisibility = Visibility.Visible;
                        BallEntity8.ReadDetailsButtonName = "isbgReadDetailsBtn";
                        BallEntity8.ReadDetailsCommand = new ElraDor.Helper.RelayCommand(ShowDataCheckWarningDetails);
                    }
                    else
                    {
                        ///【报关单“备案号/许可证件编号”与出口商品备案清单函证表的匹配】行业务种类
                        CheckInformation.Add(GetCheckInformation(General + "–" + WMExportClearanceForm + matchWMTableData(EorQ) + RowType + Print_end, ""));
                    }
                }
            }
            catch (Exception ex)
            {
                // A red ball from the catch stops the run in finally, just as a red result does.
                _ballColorEnum = SetBallColor(BallEntity8, BallColorEnum.Red);
                HelperErrorLog.ErrorExceptionWrite(ex, CommonName.CheckFailedOperation);
                ExceptionWindows(CheckInformation);
                CheckInformation.Add(GetCheckInformation(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                if (CancellationTokenNew.IsCancellationRequested == false)
                {
                    // The ball gets only the summary rows. list itself is not attached to the ball
                    // here.
                    BallEntity8.ItemsSource = CheckInformation;
                    ChangeBallActionAndColor(BallEntity8, ActionEnum.Finish, _ballColorEnum);
                    //底层横线提示
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    //End整个检查
                    if (BallEntity8.Ball.ToString() == BallColorEnum.Red.ToString())
                    {
                        // Only a red outcome cancels the shared token. An orange or green finish
                        // lets the following steps continue.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.progressBarValue = 0;
                        IntegrationPlatViewModel.instance.CheckText = button_check_fail;
                    }
                }
            }
        }
        #endregion

    }
}
