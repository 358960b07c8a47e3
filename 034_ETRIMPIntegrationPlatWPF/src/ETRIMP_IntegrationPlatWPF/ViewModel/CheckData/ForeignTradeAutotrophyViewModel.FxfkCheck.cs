/*
 * Runs the risk check shown on ball 12. It collects commodity codes for the current issue date and
 * batch, fetches risk records for them, and applies several amount rules. Each rule adds the
 * declaration lines it flags to listIns and tags them with a deal_detail code. The flagged lines
 * are then split by a per-document count into two lists, which the ball's link command opens
 * later. The ball ends orange when anything is flagged, red on any exception and green otherwise,
 * and results are written only when the shared cancellation token has not been cancelled.
 */
using DetailEntities.WM;
using Entities.SC.RiskControlEnttities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 外贸自养比列
    /// </summary>
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Runs synchronously and blocks the calling thread, including a one-second pause.
        /// CancellationTokenNew is checked once after the pause and again in the finally block, and
        /// is never checked during the queries.
        /// </summary>
        public void Fxfk(CancellationTokenSource CancellationTokenNew)
        {
            // Holds the messages shown on the ball. It stays empty when nothing is flagged.
            ObservableCollection<BallInformationDataBase> listBall = new ObservableCollection<BallInformationDataBase>();
            // Every rule below adds to listIns. listInsNew and listInsOther are filled only by the
            // final split, and both stay empty when listIns is empty.
            List<PurchaseDetailDeclarationEntity> listIns = new List<PurchaseDetailDeclarationEntity>();                                                           //风险分块Entity
            List<PurchaseDetailDeclarationEntity> listInsNew = new List<PurchaseDetailDeclarationEntity>();
            List<PurchaseDetailDeclarationEntity> listInsOther = new List<PurchaseDetailDeclarationEntity>();
            try
            {
                ChangeBallActionAndColor(BallEntity12, ActionEnum.Go, BallColorEnum.Green);
                // Sleeps for one second after the ball is set to its Go state.
                Thread.Sleep(1 * 1000);

                this._ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Green);

                // Returning here still runs the finally block, and that block skips all UI updates
                // once cancellation is seen.
                if (CancellationToken.Cancellation(CancellationTokenNew))
                {
                    return;
                }

                // The escaped copies are used only in SQL text. The unescaped DateOfIssue is still
                // the value parsed as a date further down.
                string dateOfIssue = EscapeSqlText(DateOfIssue);
                string batch = EscapeSqlText(Batch);

                // Fetches the commodity code rows with ios_ccs = 1 for this issue date and batch.
                DataSet customsCmcodeds = (DataSet)_intelligentReportDataCheckLogic.GetDataTable(
                    CommonSqls.GetTssbRiskCmcode + " and ds.DATE_OF_ISSUE = '" + dateOfIssue + "' and ds.[DECLARATION_NO] = '" + batch + "' and ios_ccs = 1 ");
                // Maps each key (py_pode, or batch_no when py_pode is empty) to the cmcodes seen
                // under it. For example, rows (P1, c1), (P1, c2) and (empty py_pode, batch B1, c3)
                // give {P1: [c1, c2], B1: [c3]} and an emsNoList of [P1, B1].
                Dictionary<string, List<string>> cmcodeDic = new Dictionary<string, List<string>>();// 风险查询用字典
                List<string> emsNoList = new List<string>();
                if (customsCmcodeds != null && customsCmcodeds.Tables.Count > 0 && customsCmcodeds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in customsCmcodeds.Tables[0].Rows)
                    {
                        // Rows without a py_pode are keyed by batch_no instead. emsNoList holds
                        // each key once, in the order it was first seen.
                        if (row["py_pode"] != null && row["py_pode"].ToString() != "")
                        {
                            if (cmcodeDic.Keys.Contains(row["py_pode"].ToString()))
                            {
                                cmcodeDic[row["py_pode"].ToString()].Add(row["cmcode"].ToString());
                            }
                            else
                            {
                                emsNoList.Add(row["py_pode"].ToString());
                                cmcodeDic.Add(row["py_pode"].ToString(), new List<string> { row["cmcode"].ToString() });
                            }
                        }
                        else
                        {
                            if (cmcodeDic.Keys.Contains(row["batch_no"].ToString()))
                            {
                                cmcodeDic[row["batch_no"].ToString()].Add(row["cmcode"].ToString());
                            }
                            else
                            {
                                emsNoList.Add(row["batch_no"].ToString());
                                cmcodeDic.Add(row["batch_no"].ToString(), new List<string> { row["cmcode"].ToString() });
                            }
                        }
                    }

                    if (emsNoList.Count > 0)
                    {
                        // Risk records are looked up by these keys. Their ios_cm values are later
                        // used as keys into cmcodeDic.
                        List<risk_fxxx> riskList = SimplifyMergeTax.GetRiskInfo(emsNoList);

                        if (riskList != null && riskList.Count > 0)
                        {
                            // Only risk records with ieflag "I" take part in any of the rules
                            // below.
                            riskList = riskList.Where(t => t.ieflag == "I").ToList();
                        }

                        if (riskList != null && riskList.Count > 0)
                        {
                            DateTime seDateTime;
                            // If the issue date does not parse, seDateTime stays
                            // DateTime.MinValue. AddMonths(-5) then throws
                            // ArgumentOutOfRangeException, which the catch block turns into a red
                            // result.
                            DateTime.TryParseExact(DateOfIssue, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.None, out seDateTime);

                            // The window runs from five months before the issue date up to and
                            // including it, so it touches six calendar months. For example,
                            // 2024-06-15 gives a start of 2024-01-15.
                            var startTime = seDateTime.AddMonths(-5);

                            // The start date is an inclusive lower bound in every windowed query
                            // below, and the issue date is an inclusive upper bound.
                            string startTimeStr = startTime.ToString("yyyy-MM-dd");

                            // The first rule uses only records with rsflag "1". The later rules
                            // use every import record.
                            var riskGroup = riskList.Where(t => t.rsflag == "1");

                            // riskGroup is a deferred query, so Count() and the foreach below each
                            // evaluate the filter again.
                            if (riskGroup != null && riskGroup.Count() > 0)
                            {
                                var riskEmsNoStr = new StringBuilder();
                                foreach (var temp in riskGroup)
                                {
                                    // Codes are joined with "^" into one argument for the SQL
                                    // text.
                                    riskEmsNoStr.AppendFormat("{0}^", temp.ios_cm);
                                }

                                // The first rule sums ios_ccs = 0 lines inside the window for the
                                // rsflag "1" codes. Because riskGroup is not empty, the builder
                                // holds at least one "code^" entry, so removing its last character
                                // is safe and drops only the trailing "^".
                                var emsNoSumField = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetSumFieldData,
                                    " and ds.[DATE_OF_ISSUE] <= '" + dateOfIssue + "' and DATE_OF_ISSUE >= '" + startTimeStr + "' and ios_ccs = 0 ",
                                    EscapeSqlText(riskEmsNoStr.Remove(riskEmsNoStr.Length - 1, 1).ToString()))));

                                if (emsNoSumField != null && emsNoSumField.Count > 0)
                                {
                                    // The 500,000 test applies at two levels. The whole window's
                                    // total must reach it first, and then only single lines that
                                    // reach it on their own are flagged. For example, lines of
                                    // 300,000 and 250,000 sum to 550,000, but neither line is
                                    // flagged.
                                    if (emsNoSumField.Sum(t => t.ts_amt) >= 500000)
                                    {
                                        var emsNoSumFieldList = emsNoSumField.Where(t => t.ts_amt >= 500000).ToList();
                                        foreach (var temp in emsNoSumFieldList)
                                        {
                                            listIns.Add(temp);
                                            temp.deal_detail = "TSXYM12_1";//POL批次,进料维度>50万
                                        }
                                    }
                                }
                            }

                            // For the second rule, cmcodeRemsNoStr collects the risk codes and
                            // emsRlemsNoStr collects every cmcode mapped to them. Every list in
                            // cmcodeDic was created with one entry, so both builders end up
                            // non-empty.
                            var cmcodeRemsNoStr = new StringBuilder();
                            var emsRlemsNoStr = new StringBuilder();
                            foreach (var temp in riskList)
                            {
                                cmcodeRemsNoStr.AppendFormat("{0}^", temp.ios_cm);
                                // The indexer throws KeyNotFoundException for any ios_cm that is
                                // not a key in cmcodeDic. The catch block then reports the whole
                                // check as red.
                                foreach (var data in cmcodeDic[temp.ios_cm])
                                {
                                    emsRlemsNoStr.AppendFormat("{0}^", data);
                                }
                            }

                            // Looks up the records related to the mapped cmcodes from the start
                            // date onwards. Their ssbg_no values become the DeclareBorderCode
                            // filter below.
                            var gn7HeadRisk = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetGhsNsrj_no,
                                EscapeSqlText(emsRlemsNoStr.Remove(emsRlemsNoStr.Length - 1, 1).ToString()), startTimeStr)));

                            // gn7HeadRisk supplies the DeclareBorderCode values that restrict the
                            // second sum to related declarations.
                            if (gn7HeadRisk != null && gn7HeadRisk.Count > 0)
                            {
                                var emsRlemsNoStrPrivate = new StringBuilder();
                                foreach (var temp in gn7HeadRisk)
                                {
                                    emsRlemsNoStrPrivate.AppendFormat("{0}^", temp.ssbg_no);
                                }

                                // Sums ios_ccs = 1 lines inside the window whose DeclareBorderCode
                                // is one of the collected ssbg_no values and whose code is one of
                                // the risk codes. The values are joined into a "{a^b}" array
                                // literal for any().
                                var emsNoSumField = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetSumGhsNsrj_noTs_amt,
                                    " and ds.DeclareBorderCode=any('{" + EscapeSqlText(emsRlemsNoStrPrivate.Remove(emsRlemsNoStrPrivate.Length - 1, 1).ToString()) + "}')",
                                    " and DATE_OF_ISSUE <= '" + dateOfIssue + "' and DATE_OF_ISSUE >= '" + startTimeStr + "' and ios_ccs = 1 ",
                                    EscapeSqlText(cmcodeRemsNoStr.Remove(cmcodeRemsNoStr.Length - 1, 1).ToString()))));

                                if (emsNoSumField != null && emsNoSumField.Count > 0)
                                {
                                    var batchNoOfImportList = new List<string>();

                                    // Amounts are totalled per ghfns_no. A group qualifies when
                                    // its total reaches 500,000, but only its individual lines of
                                    // 500,000 or more are added to listIns.
                                    var emsNoSumFieldGroup = emsNoSumField.GroupBy(t => t.ghfns_no).Select(g => new
                                    {
                                        ghfns_no = g.Key,
                                        ts_amt = g.Sum(t => t.ts_amt)
                                    });

                                    // For example, a group with lines of 600,000 and 100,000
                                    // totals 700,000 and qualifies, but only the 600,000 line is
                                    // added.
                                    foreach (var temp in emsNoSumFieldGroup)
                                    {
                                        if (temp.ts_amt >= 500000)
                                        {
                                            batchNoOfImportList.Add(temp.ghfns_no);
                                        }
                                    }

                                    if (batchNoOfImportList.Count > 0)
                                    {
                                        var emsNoSumFieldSelect = emsNoSumField.Where(t => batchNoOfImportList.Contains(t.ghfns_no)).ToList();

                                        foreach (var temp in emsNoSumFieldSelect.Where(t => t.ts_amt >= 500000).ToList())
                                        {
                                            listIns.Add(temp);
                                            temp.deal_detail = "TSXYM12_2"; //进料批次,进料维度>50万,其中一条报关单有风险报关单
                                        }
                                    }
                                }
                            }

                            //征税方式名称不包含“进料”，报关单海关编码存在风险特征

                            var riskCmStr = new StringBuilder();
                            // The risk codes are collected again in a fresh builder, because the
                            // earlier builder already had its last character removed.
                            foreach (var temp in riskList)
                            {
                                riskCmStr.AppendFormat("{0}^", temp.ios_cm);
                            }

                            // The third rule uses ios_ccs = 0 lines dated exactly on the issue
                            // date, with no window.
                            var declareSumField = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetSumFieldData,
                                " and ds.DATE_OF_ISSUE = '" + dateOfIssue + "' and ios_ccs=0 ",
                                EscapeSqlText(riskCmStr.Remove(riskCmStr.Length - 1, 1).ToString()))));

                            if (declareSumField != null && declareSumField.Count > 0)
                            {
                                // The comparison with the processing-trade total is reached only
                                // when this day's total reaches 500,000.
                                if (declareSumField.Sum(t => t.ts_amt) >= 500000)
                                {
                                    var emsNoSumFieldNew = new List<PurchaseDetailDeclarationEntity>();

                                    //进料征税类型
                                    DataSet customszsdsTableJlYsb = (DataSet)_intelligentReportDataCheckLogic.GetDataTable(CommonSqls.GetTssbRiskCmcodeYsb + " and ds.DATE_OF_ISSUE <= '" + dateOfIssue + "' and ds.TRANSPORTATION_METHOD_NAME like '%进料%' ");

                                    var riskNewList = new List<string>();

                                    if (customszsdsTableJlYsb != null && customszsdsTableJlYsb.Tables.Count > 0 && customszsdsTableJlYsb.Tables[0].Rows.Count > 0)
                                    {
                                        foreach (DataRow row in customszsdsTableJlYsb.Tables[0].Rows)
                                        {
                                            if (row["py_pode"] != null && row["py_pode"].ToString() != "")
                                            {
                                                if (!riskNewList.Contains(row["py_pode"].ToString()))
                                                {
                                                    riskNewList.Add(row["py_pode"].ToString());
                                                }
                                            }
                                            else
                                            {
                                                // Rows without a py_pode fall back to batch_no, and
                                                // no duplicate check is made on this branch.
                                                riskNewList.Add(row["batch_no"].ToString());
                                            }
                                        }

                                        // These risk records are not filtered by ieflag or rsflag.
                                        var emsNoListRisk = SimplifyMergeTax.GetRiskInfo(riskNewList);

                                        if (emsNoListRisk != null && emsNoListRisk.Count > 0)
                                        {
                                            var rlemsNoStrPrivate = new StringBuilder();
                                            foreach (var temp in emsNoListRisk)
                                            {
                                                rlemsNoStrPrivate.AppendFormat("{0}^", temp.ios_cm);
                                            }

                                            // Sums ios_ccs = 0 lines up to the issue date whose
                                            // EJdealWithMode is "进料", for the codes of those risk
                                            // records.
                                            emsNoSumFieldNew = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTableSql<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.GetSumFieldData,
                                                " and ds.DATE_OF_ISSUE <= '" + dateOfIssue + "' and ios_ccs=0 and EJdealWithMode = '进料' ",
                                                EscapeSqlText(rlemsNoStrPrivate.Remove(rlemsNoStrPrivate.Length - 1, 1).ToString()))));
                                        }
                                    }

                                    // When no comparison total can be built, the else branch flags
                                    // every line of 500,000 or more without the twice-as-large
                                    // test.
                                    if (emsNoSumFieldNew != null && emsNoSumFieldNew.Count > 0)
                                    {
                                        // Lines are flagged only when the non-processing total is
                                        // at least twice the processing-trade total. For example,
                                        // 1,200,000 against 500,000 passes, because 1,200,000 is
                                        // at least 1,000,000.
                                        if (declareSumField.Sum(t => t.ts_amt) >= emsNoSumFieldNew.Sum(t => t.ts_amt) * 2)
                                        {
                                            foreach (var temp in declareSumField.Where(t => t.ts_amt >= 500000).ToList())
                                            {
                                                listIns.Add(temp);
                                                temp.deal_detail = "TSXYM12_3";//征税方式名称不包含“进料”，报关单海关编码存在风险特征
                                            }
                                        }
                                    }
                                    else
                                    {
                                        foreach (var temp in declareSumField.Where(t => t.ts_amt >= 500000).ToList())
                                        {
                                            listIns.Add(temp);
                                            temp.deal_detail = "TSXYM12_3";//征税方式名称不包含“进料”，报关单海关编码存在风险特征
                                        }
                                    }
                                }
                            }

                            // The extra declaration-level rule runs only when ChangeQuote is 0.
                            if ((Extension.ChangeQuote == 0))
                            {
                                // This second query uses GetGhsCmcodeKdl for the same issue date,
                                // batch and ios_ccs = 1. Each row carries a
                                // DeclareBorderCode_count.
                                DataSet customsCmcodedsSecond = (DataSet)_intelligentReportDataCheckLogic.GetDataTable(
                                    CommonSqls.GetGhsCmcodeKdl + " and ds.DATE_OF_ISSUE = '" + dateOfIssue + "' and ds.[DECLARATION_NO] = '" + batch + "' and ios_ccs = 1 ");

                                if (customsCmcodedsSecond != null && customsCmcodedsSecond.Tables.Count > 0 && customsCmcodedsSecond.Tables[0].Rows.Count > 0)
                                {
                                    var riskEmsNoStr = new StringBuilder();

                                    foreach (DataRow row in customsCmcodedsSecond.Tables[0].Rows)
                                    {
                                        // Only codes that appear under more than one
                                        // DeclareBorderCode take part in this rule.
                                        if (Extension.ToInt(row["DeclareBorderCode_count"].ToString()) <= 1)
                                        {
                                            continue;
                                        }
                                        riskEmsNoStr.AppendFormat("{0}^", row["cmcode"].ToString());
                                    }

                                    // Checking the length keeps the Remove call below from running
                                    // on an empty builder.
                                    if (riskEmsNoStr.Length > 0)
                                    {
                                        // Every line matched here is flagged, with no amount
                                        // threshold.
                                        var emsNoSumField = new List<PurchaseDetailDeclarationEntity>(_intelligentReportDataCheckLogic.QueryFieldTable<PurchaseDetailDeclarationEntity>("*",
                                            "dbo.TR_Purchase_Detail_Declaration_Single",
                                            " ethnic = '非' and ds.[DATE_OF_ISSUE] = '" + dateOfIssue + "' and ds.[DECLARATION_NO] = '" + batch + "' and ios_ccs = 0 and [cmcode] = any('{" +
                                            EscapeSqlText(riskEmsNoStr.Remove(riskEmsNoStr.Length - 1, 1).ToString()) + "}')"));

                                        // Lines from this query are new objects, so a line that an
                                        // earlier rule also flagged appears in listIns once more
                                        // under "TSXYM12_3".
                                        foreach (var temp in emsNoSumField)
                                        {
                                            listIns.Add(temp);
                                            temp.deal_detail = "TSXYM12_3";//征税方式名称不包含“进料”，报关单海关编码存在风险特征
                                        }
                                    }
                                }
                            }

                            var declarationNoStr = new StringBuilder();
                            // Each py_pode is appended once, so the count query gets one entry per
                            // document.
                            foreach (var temp in listIns)
                            {
                                if (declarationNoStr.ToString().Contains(temp.py_pode))
                                {
                                    continue;
                                }
                                // Each entry starts with "^", and Remove(0, 1) below drops the
                                // leading separator before the list goes into the count query.
                                declarationNoStr.AppendFormat("^{0}", temp.py_pode);
                            }

                            if (listIns.Count > 0)
                            {
                                // The escaped "^" list is appended directly to the end of the
                                // GetCountFromTsjh text. Each result row has a py_pode and an
                                // ldlp_count.
                                DataSet idCount = (DataSet)_intelligentReportDataCheckLogic.GetDataTable(CommonSqls.GetCountFromTsjh + EscapeSqlText(declarationNoStr.Remove(0, 1).ToString()));

                                //单证关系单据表通过进口申报单表体序号分组 统计申报单表体序号对应的单证关系单据表ldlp_no主表去重

                                var idCountGroup = listIns.GroupBy(temp => new
                                {
                                    temp.ts_no,
                                    temp.py_pode
                                }).ToList().Select(temp => temp.Key).GroupBy(data => data.py_pode).Select(temp => new
                                {
                                    ldlp_no = temp.Key,
                                    ldlp_count = temp.Count()
                                });

                                // For example, if document P1 has flagged lines with ts_no 1, 1
                                // and 2, its distinct count is 2. A database count of 3 puts P1
                                // here, and a count of 2 leaves it out.
                                var ldlpNoWithTypeFile = new List<string>();

                                foreach (DataRow row in idCount.Tables[0].Rows)
                                {
                                    foreach (var temp in idCountGroup)
                                    {
                                        if (temp.ldlp_no != row["py_pode"].ToString())
                                        {
                                            continue;
                                        }

                                        // A document goes to listInsNew only when the database
                                        // count for it exceeds the number of distinct ts_no values
                                        // among its flagged lines. Otherwise its lines stay in
                                        // listInsOther.
                                        if (Extension.ToInt(row["ldlp_count"].ToString()) <= temp.ldlp_count)
                                        {
                                            break;
                                        }

                                        ldlpNoWithTypeFile.Add(temp.ldlp_no);
                                        break;
                                    }
                                }

                                // These two lists split listIns with no overlap: lines of a
                                // document found here go to listInsNew, and every other line goes
                                // to listInsOther.
                                listInsNew = listIns.Where(t => ldlpNoWithTypeFile.Contains(t.py_pode)).ToList();
                                listInsOther = listIns.Where(t => !ldlpNoWithTypeFile.Contains(t.py_pode)).ToList();
                            }
                        }
                    }
                }

                // An empty listIns leaves the ball green, as it was set at the start.
                if (listIns.Count > 0)
                {
                    // The ball only turns orange after every rule has run, so one message covers
                    // all the rules.
                    _ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Orange);
                    listBall.Add(SetControlBallMsg("存在外贸自养型，请人工甄别", "", BallColorEnum.Orange));

                    DrawPicture(BallEntity12, Visibility.Visible);
                    SetTip(BallEntity12, "查看风险明细"); // 添加文字提示

                    // The command captures listInsNew and listInsOther as they stand at the end of
                    // this run.
                    BallEntity12.LinkCommand = new RelayCommand(() => OpenDisplayWithTypeFile(listInsNew, listInsOther));
                }
            }
            catch (Exception ex)
            {
                this._ballColorEnum = SetBallColor(BallEntity12, BallColorEnum.Red);
                LogInfo.HandleException(ex, "报检比列检查");
                // Messages gathered before the failure are discarded, so only the error message is
                // shown.
                listBall.Clear();
                listBall.Add(SetControlBallMsg(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                // When the run was cancelled, the ball, caption and button are left untouched, so
                // a cancelled check leaves no partial result.
                if (!CancellationToken.Cancellation(CancellationTokenNew))
                {
                    // On green the empty listBall replaces any earlier messages on the ball.
                    BallEntity12.ItemsSource = listBall;
                    ChangeBallActionAndColor(BallEntity12, ActionEnum.Finish, this._ballColorEnum);
                    // The caption follows the final colour: green, orange or red.
                    this.Captions = SetCaption(this._ballColorEnum.ToString(), 0);

                    //添加判断检测结果的类型，如果是中断，执行最终检查
                    if (BallEntity12.BallColor.Equals(BallColorEnum.Red.ToString()))
                    {
                        // A red result cancels the shared token. That stops the remaining checks
                        // and resets the progress bar and button for a new run.
                        CheckDataBase.CancellationToken.Cancel();
                        IntegrationPlatViewModel.instance.ProgressBarTag = 0.0d;
                        IntegrationPlatViewModel.instance.BtnIntegrationPlatContent = "重新检验";
                    }
                    else if (EmsNoOpenFlag)
                    {
                        // The button label for a non-red result depends on EmsNoOpenFlag.
                        IntegrationPlatViewModel.instance.BtnIntegrationPlatContent = "查看风险";
                    }
                    else
                    {
                        IntegrationPlatViewModel.instance.BtnIntegrationPlatContent = "开始检验";
                    }
                }
            }
        }

        /// <summary>
        /// Single quotes are doubled so the value can sit inside a quoted SQL literal. A null value
        /// is returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // For example, a'b becomes a''b.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
