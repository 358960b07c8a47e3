/*
 * Runs a risk-feedback check over the declaration rows of one issue date and batch, and reports
 * the outcome on status ball 12. Fxfk loads the rows, keys them by supplier tax number (or by
 * cmcode when that is blank), and fetches risk records for those keys. It then applies four amount
 * rules (1, 3, 2 and 5, in that order), each adding matching rows of the current date and batch to
 * one shared result list tagged with the rule. A non-empty list turns the ball orange and wires a
 * details button; an exception turns it red. The finally block publishes the outcome and the
 * overall check result unless cancellation was requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data;

using ETRIMP_IntegrationPlatWPF.Model;
using DetailEntities.WM;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities.SC.RiskControlEnttities;
using System.Globalization;
using System.Threading;
using DradaZo;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// NoInlining keeps this method as its own frame in stack traces and profiling instead of
        /// letting the JIT fold it into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Fxfk(CancellationTokenSource CancellationTokenNew)
        {
            // Messages gathered here are only attached to the ball in the finally block, so the
            // user sees them once the check has finished.
            ObservableCollection<BallInformationDataBase> ballInformation = new ObservableCollection<BallInformationDataBase>();
            //保存存在风险的数据集(入口)
            List<PurchaseDetailDeclarationEntity> notSimplifiedTaxList = new List<PurchaseDetailDeclarationEntity>();

            // Any exception from the queries or conversions below, including a bad key lookup or a
            // non-numeric field, ends in the catch block and turns the ball red.
            try
            {
                ChangeBallActionAndColor(BallEntity12, ActionEnum.Go, BallColorEnum.Green);
                // Gives the running animation a visible moment before the queries start.
                Thread.Sleep(1000);
                _ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Green);

                //取消
                if (CancellationTokenNew.IsCancellationRequested)
                {
                    // The finally block still runs after this return, but it skips all UI updates
                    // because the token is cancelled.
                    return;
                }

                //简化申报数据
                DataSet dsdimplifyProcessData = intelligentReportDataCheckLogic.QueryDataBase(string.Format(CommonSqls.GetDbtsRiskCmcode, "createdate='" + EscapeSql(DateOfIssue) + "' and batch='" + EscapeSql(Batch) + "'"));
                // Maps each grouping key to every eport_no seen for it; for example, rows (A, E1),
                // (A, E2) and (B, E3) give A→[E1, E2] and B→[E3].
                Dictionary<string, List<string>> simplifyProcessDate = new Dictionary<string, List<string>>();
                // Holds each key once, in first-seen order, and is the list passed to the risk
                // lookup.
                List<string> getRiskCmcodes = new List<string>();
                if (dsdimplifyProcessData != null && dsdimplifyProcessData.Tables.Count > 0 && dsdimplifyProcessData.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dsdimplifyProcessData.Tables[0].Rows)
                    {
                        // A non-empty supplier tax number takes priority as the key; only rows
                        // without one fall back to cmcode.
                        if (row["ghfns_no"] != null && row["ghfns_no"].ToString() != "")
                        {
                            if (simplifyProcessDate.Keys.Contains(row["ghfns_no"].ToString()))
                            {
                                simplifyProcessDate[row["ghfns_no"].ToString()].Add(row["eport_no"].ToString());
                                continue;
                            }
                            getRiskCmcodes.Add(row["ghfns_no"].ToString());

                            simplifyProcessDate.Add(row["ghfns_no"].ToString(), new List<string>() { row["eport_no"].ToString() });
                        }
                        else
                        {
                            if (simplifyProcessDate.Keys.Contains(row["cmcode"].ToString()))
                            {
                                simplifyProcessDate[row["cmcode"].ToString()].Add(row["eport_no"].ToString());
                                continue;
                            }
                            getRiskCmcodes.Add(row["cmcode"].ToString());

                            simplifyProcessDate.Add(row["cmcode"].ToString(), new List<string>() { row["eport_no"].ToString() });
                        }
                    }

                    //查询risk_fxxx表 
                    if (getRiskCmcodes.Count > 0)
                    {
                        List<risk_fxxx> riskDataList = SimplifyMergeTax.GetRiskInfo(getRiskCmcodes);

                        if (riskDataList != null && riskDataList.Count > 0) 
                        {
                            // Only risk records whose weighted_index lies between 0 and 50
                            // inclusive take part in the rules; Convert.ToInt32 throws if a value
                            // is not numeric.
                            riskDataList = riskDataList.Where(t => Convert.ToInt32(t.weighted_index) >= 0 && Convert.ToInt32(t.weighted_index) <= 50).ToList();
                        }
                        if (riskDataList != null && riskDataList.Count > 0)
                        {
                            #region 规则1
                            //查询
                            string dateIssueTime = "";
                            // If DateOfIssue is not an eight-digit yyyyMMdd date, TryParseExact
                            // leaves DateTime.MinValue, and AddMonths(-5) on that throws, which
                            // lands in the catch block.
                            DateTime.TryParseExact(DateOfIssue, "yyyyMMdd", Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out DateTime dateIssueNo6);
                            // The window starts five months before the issue date; for example,
                            // 20240315 gives 20231015, and because both ends are yyyyMMdd strings,
                            // the SQL string comparisons order them the same way as the dates.
                            DateTime addNo6 = dateIssueNo6.AddMonths(-5);
                            dateIssueTime = addNo6.ToString("yyyyMMdd");
                            // Rule 1 uses only the stronger risk records, weighted_index 3 to 50;
                            // this is a lazy query, so it is evaluated again by Count() and by the
                            // foreach.
                            var getRiskCmcodes2 = riskDataList.Where(t => Convert.ToInt32(t.weighted_index) >= 3);
                            if (getRiskCmcodes2 != null && getRiskCmcodes2.Count() > 0)
                            {
                                StringBuilder sbIn = new StringBuilder();
                                foreach (var item in getRiskCmcodes2)
                                {
                                    // Each cmcode is quoted and followed by a comma; the trailing
                                    // comma is removed with Remove before the list is placed into
                                    // the SQL.
                                    sbIn.Append(string.Format("'{0}',", EscapeSql(item.cmcode)));
                                }

                                //截止申报日期50万以上
                                List<PurchaseDetailDeclarationEntity> getSumFieldDataList = new List<PurchaseDetailDeclarationEntity>(intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetDbtsSumFieldData,
                                    "ts_date<='" + EscapeSql(DateOfIssue) + "' and ts_date>='" + dateIssueTime + "' and createdate<='" + EscapeSql(DateOfIssue) + "' and ts_date>='" + dateIssueTime + "'",
                                    sbIn.Remove(sbIn.Length - 1, 1).ToString())));

                                //把大于50万对象改为风险对象
                                if (getSumFieldDataList != null && getSumFieldDataList.Count > 0 && getSumFieldDataList.Sum(t => t.ts_amt) >= 500000)
                                {
                                    // The 500000 threshold applies to the whole window's total,
                                    // but only rows created on the issue date in the current batch
                                    // are flagged.
                                    foreach (var item in getSumFieldDataList.Where(t => t.createdate == DateOfIssue && t.batch == Batch).ToList())
                                    {
                                        item.riskRefunedTax = "规则1取数逻辑校验";
                                        notSimplifiedTaxList.Add(item);
                                    }
                                }
                            }
                            #endregion

                            #region 规则3
                            // Rule 3 uses every filtered risk record, not only those with
                            // weighted_index of 3 or more.
                            StringBuilder sbInAll = new StringBuilder();
                            StringBuilder sbInEportNo = new StringBuilder();
                            foreach (var item in riskDataList)
                            {
                                sbInAll.Append(string.Format("'{0}',", EscapeSql(item.cmcode)));
                                // The lookup expects each returned cmcode to be one of the keys
                                // collected above; a code that is not a key throws
                                // KeyNotFoundException.
                                foreach (var eportNo in simplifyProcessDate[item.cmcode])
                                {
                                    sbInEportNo.Append(string.Format("'{0}',", EscapeSql(eportNo)));
                                }
                            }
                            // Finds the supplier tax numbers behind the current batch's eport_nos;
                            // every key has at least one eport_no, so the builder is never empty
                            // when its comma is trimmed.
                            List<PurchaseDetailDeclarationEntity> sumPriceNsrjNoData = new List<PurchaseDetailDeclarationEntity>
                                (intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetDbtsGhsNsrj_no,
                                "a.createdate='" + EscapeSql(DateOfIssue) + "' and batch='" + EscapeSql(Batch) + "'", sbInEportNo.Remove(sbInEportNo.Length - 1, 1).ToString(), dateIssueTime)));

                            if (sumPriceNsrjNoData != null && sumPriceNsrjNoData.Count > 0)
                            {
                                StringBuilder sbIn = new StringBuilder();
                                foreach (var sumPriceNsrjNoItem in sumPriceNsrjNoData)
                                {
                                    sbIn.Append(string.Format("'{0}',", EscapeSql(sumPriceNsrjNoItem.ghfns_no)));
                                }
                                List<PurchaseDetailDeclarationEntity> sumGhsNsrj_noTs_amtList = new List<PurchaseDetailDeclarationEntity>
                                    (intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetDbtsSumGhsNsrj_noTs_amt,
                                    "ghfns_no in (" + sbIn.Remove(sbIn.Length - 1, 1).ToString() + ")", "ts_date<='" + EscapeSql(DateOfIssue) + "' and ts_date>='" + dateIssueTime + "'", sbInAll.Remove(sbInAll.Length - 1, 1).ToString())));
                                if (sumGhsNsrj_noTs_amtList != null && sumGhsNsrj_noTs_amtList.Count > 0)
                                {
                                    List<string> riskGhfnsNos = new List<string>();
                                    // Totals ts_amt per supplier tax number over the five-month
                                    // window; for example, rows of 300000 and 250000 for one
                                    // supplier give 550000, which reaches the threshold.
                                    var sumGhfnsNoList = sumGhsNsrj_noTs_amtList.GroupBy(t => t.ghfns_no).Select(g => new { ghfns_no = g.Key, ts_amt = g.Sum(t => t.ts_amt) });
                                    foreach (var item1 in sumGhfnsNoList)
                                    {
                                        if (item1.ts_amt >= 500000)
                                        {
                                            riskGhfnsNos.Add(item1.ghfns_no);
                                        }
                                    }
                                    if (riskGhfnsNos.Count > 0)
                                    {
                                        // Keeps every row of the suppliers that reached the
                                        // threshold, then narrows to the issue date and current
                                        // batch before tagging.
                                        List<PurchaseDetailDeclarationEntity> listEntity = sumGhsNsrj_noTs_amtList.Where(t => riskGhfnsNos.Contains(t.ghfns_no)).ToList();
                                        foreach (var item2 in listEntity.Where(t => t.createdate == DateOfIssue && t.batch == Batch).ToList())
                                        {
                                            item2.riskRefunedTax = "规则3取数逻辑校验";
                                            notSimplifiedTaxList.Add(item2);
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region 规则2
                            StringBuilder sbIn2 = new StringBuilder();
                            foreach (var item in riskDataList)
                            {
                                sbIn2.Append(string.Format("'{0}',", EscapeSql(item.cmcode)));
                            }
                            // Sums all batches created on the issue date for the filtered risk
                            // cmcodes; only a total of at least 500000 continues the rule.
                            List<PurchaseDetailDeclarationEntity> getGhsCmcodeTsAmtList = new List<PurchaseDetailDeclarationEntity>(intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>
                                (string.Format(CommonSqls.GetDbtsSumFieldData, "createdate='" + EscapeSql(DateOfIssue) + "'", sbIn2.Remove(sbIn2.Length - 1, 1).ToString())));

                            if (getGhsCmcodeTsAmtList != null && getGhsCmcodeTsAmtList.Count > 0 && getGhsCmcodeTsAmtList.Sum(t => t.ts_amt) >= 500000)
                            {
                                // Stays empty when the history query or the second risk lookup
                                // returns nothing, which sends control to the else branch below.
                                List<PurchaseDetailDeclarationEntity> getGhsCmcodeEquationTsAmtList = new List<PurchaseDetailDeclarationEntity>();
                                DataSet riskCmcodeEquationData = intelligentReportDataCheckLogic.QueryDataBase(string.Format(CommonSqls.GetDbtsRiskCmcodeYsb, "createdate<='" + EscapeSql(DateOfIssue) + "'"));
                                List<string> getRiskCmcodeEquation = new List<string>();
                                if (riskCmcodeEquationData != null && riskCmcodeEquationData.Tables.Count > 0 && riskCmcodeEquationData.Tables[0].Rows.Count > 0)
                                {
                                    foreach (DataRow row in riskCmcodeEquationData.Tables[0].Rows)
                                    {
                                        // Supplier tax numbers are deduplicated here, but cmcode
                                        // fallbacks are appended even when repeated.
                                        if (row["ghfns_no"] != null && row["ghfns_no"].ToString() != "")
                                        {
                                            if (getRiskCmcodeEquation.Contains(row["ghfns_no"].ToString()))
                                            {
                                                continue;
                                            }
                                            getRiskCmcodeEquation.Add(row["ghfns_no"].ToString());
                                            continue;
                                        }
                                        getRiskCmcodeEquation.Add(row["cmcode"].ToString());
                                    }

                                    // The full key list is checked against the risk records again,
                                    // this time over all rows created up to the issue date.
                                    List<risk_fxxx> getRiskCmcodesYSBList = SimplifyMergeTax.GetRiskInfo(getRiskCmcodeEquation);

                                    if (getRiskCmcodesYSBList != null && getRiskCmcodesYSBList.Count > 0)
                                    {
                                        StringBuilder sbIn3 = new StringBuilder();
                                        foreach (var item in getRiskCmcodesYSBList)
                                        {
                                            sbIn3.Append(string.Format("'{0}',", EscapeSql(item.cmcode)));
                                        }
                                        getGhsCmcodeEquationTsAmtList = new List<PurchaseDetailDeclarationEntity>
                                            (intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetDbtsSumFieldData,
                                            "createdate<='" + EscapeSql(DateOfIssue) + "'", sbIn3.Remove(sbIn3.Length - 1, 1).ToString())));
                                    }
                                }

                                if (getGhsCmcodeEquationTsAmtList != null && getGhsCmcodeEquationTsAmtList.Count > 0)
                                {
                                    // Flags only when the issue-date total is at least twice the
                                    // historical total; for example, 600000 against 250000 flags,
                                    // but 600000 against 400000 does not.
                                    if (getGhsCmcodeTsAmtList.Sum(t => t.ts_amt) >= getGhsCmcodeEquationTsAmtList.Sum(t => t.ts_amt) * 2)
                                    {
                                        foreach (var item in getGhsCmcodeTsAmtList.Where(t => t.createdate == DateOfIssue && t.batch == Batch).ToList())
                                        {
                                            item.riskRefunedTax = "规则2取数逻辑校验";
                                            notSimplifiedTaxList.Add(item);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no historical amounts to compare against, the
                                    // issue-date rows are flagged outright, provided they passed
                                    // the 500000 check.
                                    foreach (var item in getGhsCmcodeTsAmtList.Where(t => t.createdate == DateOfIssue && t.batch == Batch).ToList())
                                    {
                                        item.riskRefunedTax = "规则2取数逻辑校验";
                                        notSimplifiedTaxList.Add(item);
                                    }
                                }
                            }
                            #endregion

                            #region  规则5
                            // Rule 5 runs only when this call returns 0.
                            if (BusinessLogic.GetDt_pcdevice_cert() == 0)
                            {
                                DataSet getDtpcdeviceByGlbDS = intelligentReportDataCheckLogic.QueryDataBase(string.Format(CommonSqls.GetDbtsGhsCmcodeKdl, "createdate='" + EscapeSql(DateOfIssue) + "' and batch='" + EscapeSql(Batch) + "'"));
                                if (getDtpcdeviceByGlbDS != null && getDtpcdeviceByGlbDS.Tables.Count > 0 && getDtpcdeviceByGlbDS.Tables[0].Rows.Count > 0)
                                {
                                    StringBuilder sbInGlb = new StringBuilder();
                                    foreach (DataRow row in getDtpcdeviceByGlbDS.Tables[0].Rows)
                                    {
                                        // Rows whose cpyj is 1 or less are skipped; cpyj must
                                        // parse as an integer or the check fails into the catch
                                        // block.
                                        if (Convert.ToInt32(row["cpyj"].ToString()) <= 1) continue;
                                        sbInGlb.Append(string.Format("'{0}',", EscapeSql(row["eport_no"].ToString())));
                                    }
                                    if (sbInGlb.Length > 0)
                                    {
                                        List<PurchaseDetailDeclarationEntity> getDtpcdeviceByGlbList = new List<PurchaseDetailDeclarationEntity>(intelligentReportDataCheckLogic.QueryFieldTable<PurchaseDetailDeclarationEntity>
                                            ("*", "ajbh", "createdate='" + EscapeSql(DateOfIssue) + "' and batch='" + EscapeSql(Batch) + "' and eport_no in (" + sbInGlb.Remove(sbInGlb.Length - 1, 1).ToString() + ")"));

                                        // Every row returned by this query is tagged, with no
                                        // further date or batch filter in code, since the query's
                                        // own condition already restricts both.
                                        foreach (var item in getDtpcdeviceByGlbList)
                                        {
                                            item.riskRefunedTax = "规则5";
                                            notSimplifiedTaxList.Add(item);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }

                //若存在风险数据集
                if (notSimplifiedTaxList.Count > 0)
                {
                    // The same record can reach the list through several rules as separate objects
                    // with different labels; any entry at all makes the ball orange.
                    _ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Orange);
                    ballInformation.Add(GetBallInformation("存在计划单缺少税号或税款简化征收已到到限额", "", BallColorEnum.Orange, null));
                    BallEntity12.ButtonVisibility = Visibility.Visible;
                    BallEntity12.ButtonContent = "查看详情";
                    BallEntity12.ButtonCommand = new RelayCommand(() =>
                    {
                        // Built when the button is clicked, from the list captured by the lambda;
                        // Distinct collapses duplicate ajbh values that several rules produced.
                        string bookingNo = string.Join(",", notSimplifiedTaxList.Select(item => item.ajbh).Distinct());
                        // The joined ajbh values are passed as both EportNo and BookingNo in the
                        // route.
                        var view = $"Main/CustomsDeclarationWindow/DataCheckWindows?taskType=checkResult&EportNo={bookingNo}&DataCheckType=SIMPLIFIED_TAX&BookingNo={bookingNo}";
                        ViewPageSwitch(view, notSimplifiedTaxList);
                    });
                }
            }
            catch (Exception ex)
            {
                // The shared color field is what the finally block uses to finish the ball, so
                // setting it red here decides the final state.
                _ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Red);
                LogHelper.WriteLog(ex, "外贸代理风险校验异常");
                // Clearing drops any message added before the failure, so only the error text is
                // shown.
                ballInformation.Clear();
                ballInformation.Add(GetBallInformation(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                if (!CancellationTokenNew.IsCancellationRequested)
                {
                    // Both success and failure results are published here; after a cancellation
                    // nothing is shown.
                    BallEntity12.ItemsSource = ballInformation;
                    ChangeBallActionAndColor(BallEntity12, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);

                    // BallColor is held as a string, so it is compared with the enum's name.
                    if (BallEntity12.BallColor == BallColorEnum.Red.ToString())
                    {
                        // A red ball cancels the shared CheckDataBase token and resets the
                        // progress bar to 0.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressValue = 0;
                        IntegrationPlatViewModel.instance.CheckResult = "校验未通过";
                    }
                    else if (IsCheckClosed())
                    {
                        // An orange ball does not fail the overall check; it falls through to the
                        // closed or passed result.
                        IntegrationPlatViewModel.instance.CheckResult = "校验关闭";
                    }
                    else IntegrationPlatViewModel.instance.CheckResult = "校验通过";
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null input stays null, and concatenating null into the SQL text adds nothing.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
