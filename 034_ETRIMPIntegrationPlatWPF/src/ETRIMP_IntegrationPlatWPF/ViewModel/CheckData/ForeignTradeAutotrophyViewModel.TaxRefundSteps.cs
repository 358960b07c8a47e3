/*
 * Runs three diagnostic steps, each driving one status ball (BallEntity9, BallEntity10,
 * BallEntity11) through the same sequence. Each step marks its ball running and green, pauses one
 * second, and queries or updates data through reportCheckLogic (or bNkqahlHmkg). It gathers
 * label/value rows into a local collection, then in finally publishes the rows, finishes the ball
 * with the shared _ballColorEnum and refreshes Captions. IsExitTask is polled between stages;
 * finally repeats that check, so a cancelled step never publishes. A red result cancels the shared
 * CancellationToken and resets the platform progress with a problem message. The steps share class
 * fields such as yN8qagKdb0b, DateOfIssue, Batch and infoCollections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ETRIMP_IntegrationPlatWPF.Model;
using DradaZo;
using EvmeBex;
using System.Collections.ObjectModel;
using System.Windows;
using ElraDor.Helper;
using System.Threading;
using ETRIMP_Common;
using Entities;
using DetailEntities.WM;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 进出口智能化诊断(自养型)
    /// </summary>
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 【智能诊断10：验证核对报关单表体的商品归并关系】出口报关单
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void Tsqt(CancellationTokenSource CancellationTokenNew)
        {
            // Rows shown by BallEntity9; they only reach the ball in finally, and the catch block
            // replaces them wholesale.
            ObservableCollection<BallInformationDataBase> ballInfomationCollection = new ObservableCollection<BallInformationDataBase>();
            try
            {
                // _ballColorEnum is a field shared by every step, so it is reset to green here;
                // later checks only ever raise it to red.
                ChangeBallActionAndColor(BallEntity9, ActionEnum.Go, BallColorEnum.Green);
                _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Green);
                Thread.Sleep(1000);
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                // Set only when the balance procedure runs, and later gates the storage-quantity
                // mismatch row in the green summary.
                bool isBalanceProcessed = false;

                // Stored in a field because it picks the branch at the check below, is passed to
                // both output procedures, and is read again by Tshz through DisDataIndex.
                yN8qagKdb0b = AndAdditionalConditions(reportCheckLogic);
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                SetSerialNumberCollections(infoCollections);
                List<cmdy_info> cmdyList = reportCheckLogic.QueryCmdyListWM<cmdy_info>().ToList();

                // The batch number is left-padded with zeros to four characters, so "7" becomes
                // "0007"; a longer value is kept unchanged.
                string strBatchNumber = reportCheckLogic.GetBatchNumber("8530", string.Format("{0}{1}", DateOfIssue, Batch)).PadLeft(4, '0');

                List<string> exportInformationSqlString = new List<string>();
                // One SQL string per commodity row, built from the concatenated issue date and
                // batch, the code "8530" and the padded batch number.
                cmdyList.ForEach(item => exportInformationSqlString.Add(item.ToBz_Add_One_ck_mx_tib(DateOfIssue + Batch, "8530", strBatchNumber)));

                // Skips the database call when the commodity list is empty.
                if (exportInformationSqlString.Count > 0)
                {
                    reportCheckLogic.ExcuteSql(exportInformationSqlString);
                }

                reportCheckLogic.ProcedureWm_output_gdzc(DateOfIssue, Batch, yN8qagKdb0b);
                reportCheckLogic.ProcedureWm_output_gdzc_fb(DateOfIssue, Batch, yN8qagKdb0b);

                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;

                // When the flag is set, each row from IsExistCksh_WmInfo is written with type "3";
                // otherwise WriteInWmData handles the issue date instead.
                if (yN8qagKdb0b)
                {
                    List<ExportDetailDeclarationEntity> exportDetailDeclarationDataList = reportCheckLogic.IsExistCksh_WmInfo(DateOfIssue, Batch).ToList();
                    exportDetailDeclarationDataList.ForEach(item => reportCheckLogic.ToBz_Add_One_cksh_wm_tib(item, "3"));
                }
                else
                {
                    reportCheckLogic.WriteInWmData(DateOfIssue);
                }
                // Any infoCollections entry with IsSpinner set turns the ball red and adds a row
                // with that count in N0 format, e.g. 1234 shows as "1,234". The color is only set
                // when it is not already red.
                if (infoCollections.Count(s => s.IsSpinner.Equals(true)) > 0)
                {
                    if (_ballColorEnum != BallColorEnum.Red)_ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                    ballInfomationCollection.Add(ToEntity("集团单一税号", infoCollections.Count(s => s.IsSpinner.Equals(true)).ToString("N0"), BallColorEnum.Red, "贸易出库比较分析"));
                }

                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                bool isHasBalance = false;
                // With a balance present, the two row sets are compared by size. If ckmx has more
                // rows (e.g. 12 against 9), the ball turns red, the ckmx rows missing from outBadz
                // under ExportDetailEquality are written with type "1", and the shown count is the
                // size difference, 3. Otherwise the balance procedure runs and is flagged.
                if (IntelligentReportDataCheckLogic.IsExistBalance(reportCheckLogic))
                {
                    isHasBalance = true;
                    List<ExportDetailDeclarationEntity> outBadzDataRows = reportCheckLogic.SelectOutBadzDataRowsInfo(DateOfIssue, Batch) as List<ExportDetailDeclarationEntity>;
                    List<ExportDetailDeclarationEntity> ckmxDataRows = reportCheckLogic.SelectCkmxDataRowsInfo(DateOfIssue, Batch) as List<ExportDetailDeclarationEntity>;
                    if (ckmxDataRows.Count > outBadzDataRows.Count)
                    {
                        if (_ballColorEnum != BallColorEnum.Red) _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                        int count = ckmxDataRows.Count - outBadzDataRows.Count;
                        ckmxDataRows.Except(outBadzDataRows, new ExportDetailEquality()).ToList().ForEach(item => reportCheckLogic.ToBz_Add_One_cksh_wm_tib(item, "1"));
                        ballInfomationCollection.Add(ToEntity("集团出下库", count.ToString("N0"), BallColorEnum.Red, "商品入库比较分析"));
                    }
                    else
                    {
                        reportCheckLogic.ProcedureBalanceGyzc(DateOfIssue, Batch);
                        isBalanceProcessed = true;
                    }
                }


                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;

                // When G9ZqaRuAxaF is positive, rows from SelectNotInCmdyCmcode_WM are written
                // with type "2". Then the IsSpinner count is taken again for the
                // commodity-attention row.
                if (G9ZqaRuAxaF > 0)
                {
                    reportCheckLogic.SelectNotInCmdyCmcode_WM(DateOfIssue, Batch).ForEach(item => reportCheckLogic.ToBz_Add_One_cksh_wm_tib(item, "2"));
                    if (infoCollections.Count(s => s.IsSpinner.Equals(true)) > 0)
                    {
                        if (_ballColorEnum != BallColorEnum.Red) _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                        ballInfomationCollection.Add(ToEntity("商品关注表", infoCollections.Count(s => s.IsSpinner.Equals(true)).ToString("N0"), BallColorEnum.Red, "商品关注比较分析"));
                    }
                }


                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;

                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                // Builds one summary label from three counts: entries whose original and live
                // values match, entries where they differ, and entries of type "料号". Both of the
                // first two nonzero gives the first label; only matches gives the second; any
                // other case, including an empty collection, falls back to CatchErrorMsg. Example:
                // 2 matching, 0 differing and 1 "料号" entry gives "集团单一税号无异常、【料号开票】异常". The ball
                // turns red in every case.
                if (!IsOut909(isHasBalance))
                {
                    int Problem_word0 = infoCollections.Count(s => s.OriginalDataValues.Equals(s.LiveDataValues));
                    int Problem_word1 = infoCollections.Count(s => !s.OriginalDataValues.Equals(s.LiveDataValues));
                    int Problem_word3 = infoCollections.Count(s => s.Type.Equals("料号"));
                    string str = string.Empty;
                    if (Problem_word0 > 0 && Problem_word1 > 0)
                    {
                        str = "集团单一税号核对";
                    }
                    else if (Problem_word0 > 0 && Problem_word1 < 1)
                    {
                        str = "集团单一税号无异常";
                    }
                    else
                    {
                        str = this.CatchErrorMsg;
                    }
                    if (Problem_word3 > 0)
                    {
                        if (str.Equals(this.CatchErrorMsg)) str = "【料号开票】异常";
                        else str += "、【料号开票】异常";
                    }
                    ballInfomationCollection.Add(ToEntity(str, "", BallColorEnum.Red, null));
                    if (_ballColorEnum != BallColorEnum.Red) _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                }
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                // Any collected row means a finding, so the ball shows a spinner. Its click
                // command reads the infoCollections field at click time, not when the command is
                // built.
                if (ballInfomationCollection.Count > 0)
                {
                    BallEntity9.ShowSpinner = Visibility.Visible;
                    BallEntity9.ToolTip = "智能分析提醒";
                    BallEntity9.ClickCommand = new RelayCommand(() => IntelligentDiagnosticAnalysisConversion.SetItemsSource_Guzhu(infoCollections));
                }
                else
                {
                    // With no findings, four green statistic rows are shown; the two "over 200"
                    // counts are queried with false. The mismatch row is added only after
                    // ProcedureBalanceGyzc ran above.
                    if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                    int Total_number_of_transaction_documents = GetTotalnumberoftransactiondocuments(reportCheckLogic, DateOfIssue, Batch);
                    int Header_data_statistics_amount = GetHeaderdatastatisticsamount(reportCheckLogic, DateOfIssue, Batch);
                    int Total_number_of_transactions_out_200 = GetTotalnumberoftransactionsXX(reportCheckLogic, DateOfIssue, Batch, false);
                    int Header_data_count_exceeds = GetHeaderdatacountexceeds200(reportCheckLogic, DateOfIssue, Batch, false);
                    ballInfomationCollection.Add(ToEntity("报关单总票数", Total_number_of_transaction_documents.ToString("N0"), BallColorEnum.Green, null));
                    ballInfomationCollection.Add(ToEntity("表体数据总笔数", Header_data_statistics_amount.ToString("N0"), BallColorEnum.Green, null));
                    ballInfomationCollection.Add(ToEntity("表头超200条数", Total_number_of_transactions_out_200.ToString("N0"), BallColorEnum.Green, null));
                    ballInfomationCollection.Add(ToEntity("表体超200条数", Header_data_count_exceeds.ToString("N0"), BallColorEnum.Green, null));
                    if (isBalanceProcessed)
                    {
                        int Mismatchcountofstoragequantity = GetMismatchcountofstoragequantity(reportCheckLogic, DateOfIssue);
                        ballInfomationCollection.Add(ToEntity("入库数量不匹配条数", Mismatchcountofstoragequantity.ToString("N0"), BallColorEnum.Green, null));
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the ball turns red, the error is logged under this method's
                // name, and all collected rows are replaced by the single CatchErrorMsg row.
                _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                LogHelper.WriteError(ex, MethodInfo.GetCurrentMethod().ToString());
                ballInfomationCollection.Clear();
                ballInfomationCollection.Add(ToEntity(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // Runs even after an early return; a cancelled step leaves the ball's items and
                // state as they were.
                if (!IsExitTask(CancellationTokenNew as CancellationTokenSource))
                {
                    BallEntity9.ItemsSource = ballInfomationCollection;
                    ChangeBallActionAndColor(BallEntity9, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // BallColor is held as a string, so it is compared against the enum name. Red
                    // cancels the shared token, zeroes float64_0 and sets the problem message.
                    if (BallEntity9.BallColor.Equals(BallColorEnum.Red.ToString()))
                    {
                        CancellationTokenCancel(CancellationToken);
                        IntegrationPlatViewModel.instance.float64_0 = 0.0;
                        IntegrationPlatViewModel.instance.message_0 = "数据核对存在问题！";
                    }
                }
            }
        }

        /// <summary>
        /// 汇总料件、成品货物金额
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void Tshz(CancellationTokenSource CancellationTokenNew)
        {
            ObservableCollection<BallInformationDataBase> ballInfomationCollection = new ObservableCollection<BallInformationDataBase>();
            try
            {
                // Summarises material and finished-goods amounts onto BallEntity10; the color is
                // reset only after the first cancellation check.
                ChangeBallActionAndColor(BallEntity10, ActionEnum.Go, BallColorEnum.Green);
                Thread.Sleep(1000);
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                _ballColorEnum = SetBallColor(BallEntity10, BallColorEnum.Green);
                // Uses yN8qagKdb0b as last set by Tsqt, so this step relies on Tsqt having run
                // earlier for the same date and batch.
                reportCheckLogic.DisDataIndex(yN8qagKdb0b, DateOfIssue, Batch);
                decimal Total_amount_Hz = 0, Total_amount_Zp = 0, Total_amount_peration_balance = 0;
                bool panduanZp = true;

                // The three totals start at zero and are filled through ref by
                // GenerateSummaryData.
                reportCheckLogic.GenerateSummaryData(DateOfIssue, Batch, ref Total_amount_Hz,
                    ref Total_amount_Zp, ref Total_amount_peration_balance, ref panduanZp);
                // Dispatcher.Invoke runs the read-add-write of float_0 on the UI thread and waits
                // for it, advancing the progress value by 5.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() => IntegrationPlatViewModel.instance.float_0 = IntegrationPlatViewModel.instance.float_0 + 5)
                    );
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                // Amounts use plain decimal ToString, so they keep their decimal digits without
                // grouping. Total_amount_Hz feeds the first row, Total_amount_peration_balance the
                // second and Total_amount_Zp the third.
                ballInfomationCollection.Add(ToEntity("料件货物", Total_amount_Hz.ToString(), BallColorEnum.Green, null));
                ballInfomationCollection.Add(ToEntity("成品货物", Total_amount_peration_balance.ToString(), BallColorEnum.Green, null));
                ballInfomationCollection.Add(ToEntity("单损耗金额", Total_amount_Zp.ToString(), BallColorEnum.Green, null));
            }
            catch (Exception ex)
            {
                _ballColorEnum = SetBallColor(BallEntity10, BallColorEnum.Red);
                LogHelper.WriteError(ex, MethodInfo.GetCurrentMethod().ToString());
                ballInfomationCollection.Clear();
                ballInfomationCollection.Add(ToEntity(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                if (!IsExitTask(CancellationTokenNew as CancellationTokenSource))
                {
                    BallEntity10.ItemsSource = ballInfomationCollection;
                    ChangeBallActionAndColor(BallEntity10, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (BallEntity10.BallColor.Equals(BallColorEnum.Red.ToString()))
                    {
                        CancellationTokenCancel(CancellationToken);
                        IntegrationPlatViewModel.instance.float64_0 = 0.0;
                        IntegrationPlatViewModel.instance.message_0 = "数据核对存在问题！";
                    }
                    else if (_ballColorEnum == BallColorEnum.Yellow)
                    {
                        if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) IntegrationPlatViewModel.instance.message_0 = "下载成品、料件数据与报关单数据有误差！";
                        else IntegrationPlatViewModel.instance.message_0 = "报关单商数据与料件数据有误差！";
                    }
                }
            }
        }

        /// <summary>
        /// 零关税检验
        /// </summary>
        /// <param name="CancellationTokenNew"></param>
        public void ZeroTaxRateSb(CancellationTokenSource CancellationTokenNew)
        {
            ObservableCollection<BallInformationDataBase> ballInfomationCollection = new ObservableCollection<BallInformationDataBase>();
            try
            {
                // Checks the two counts returned for "b11" and "b16" on BallEntity11; they are
                // stored in fields rather than locals.
                ChangeBallActionAndColor(BallEntity11, ActionEnum.Go, BallColorEnum.Green);
                Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Green);
                if (IsExitTask(CancellationTokenNew as CancellationTokenSource)) return;
                HiaqaVCcuer = bNkqahlHmkg.QueryResidue("b11", DateOfIssue, Batch);
                aN5qaYi4OIM = bNkqahlHmkg.QueryResidue("b16", DateOfIssue, Batch);
                // Exactly one positive count is an error. With 0 and 5 the first red row is added;
                // with 3 and 0 the second. Values below 1 count as absent. The return still passes
                // through finally, which publishes the red row and cancels the token.
                if (HiaqaVCcuer < 1 && aN5qaYi4OIM > 0)
                {
                    _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                    ballInfomationCollection.Add(ToEntity("零关贸易数据平台录入检验异常", "", BallColorEnum.Red, null));
                    return;
                }
                else if (HiaqaVCcuer > 0 && aN5qaYi4OIM < 1)
                {
                    _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                    ballInfomationCollection.Add(ToEntity("零关余料贸易数据平台录入检验异常", "", BallColorEnum.Red, null));
                    return;
                }
                else
                {
                    // Both counts zero or both positive pass, e.g. 3 and 4 give green rows "3" and
                    // "4" in N0 format.
                    ballInfomationCollection.Add(ToEntity("零关贸易数据平台（出口）录入核对", HiaqaVCcuer.ToString("N0"), BallColorEnum.Green, null));
                    ballInfomationCollection.Add(ToEntity("零关余料贸易数据平台（进口）录入核对", aN5qaYi4OIM.ToString("N0"), BallColorEnum.Green, null));
                }
            }
            catch (Exception ex)
            {
                // As in the other steps, a failure discards any rows and reports only
                // CatchErrorMsg in red.
                _ballColorEnum = SetBallColor(BallEntity11, BallColorEnum.Red);
                LogHelper.WriteError(ex, MethodInfo.GetCurrentMethod().ToString());
                ballInfomationCollection.Clear();
                ballInfomationCollection.Add(ToEntity(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // The same publish-and-cancel sequence as the other steps, applied to
                // BallEntity11.
                if (!IsExitTask(CancellationTokenNew as CancellationTokenSource))
                {
                    BallEntity11.ItemsSource = ballInfomationCollection;
                    ChangeBallActionAndColor(BallEntity11, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    if (BallEntity11.BallColor.Equals(BallColorEnum.Red.ToString()))
                    {
                        CancellationTokenCancel(CancellationToken);
                        IntegrationPlatViewModel.instance.float64_0 = 0.0;
                        IntegrationPlatViewModel.instance.message_0 = "数据核对存在问题！";
                    }
                }
            }
        }
    }
}
