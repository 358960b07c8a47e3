/*
 * Turns declared goods into SQL UPDATE statements for electronic invoice lines (InvoiceDetail), so
 * that invoice usage stays in step with a declaration batch or a single declaration. Declared rows
 * (deds) and invoice lines (dfs) are loaded by one of several query pairs, chosen by the flags and
 * ids given. They are joined on goods name (ts against ptname) and currency. In the declared path
 * (isYsb), each group's quantity and amount are spread over its invoice lines: added up to each
 * line's limit, or taken back down to zero. The first line flagged "003" may be set to "005". In
 * the other path only that flag change is made. The caller gets the statements to run; nothing is
 * written here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using Entities.MatchingDocuments;
using EvmeBex;
using DetailEntities.WM;
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 电子平台金额数量更新添加备案料号
        /// </summary>
        /// <param name="isYsb"></param>
        /// <param name="isAdd"></param>
        /// <param name="tssb"></param>
        /// <param name="tsjh"></param>
        /// <param name="sbymsbpc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetDzfpUpdateAddForJH(bool isYsb, bool isAdd, string tssb, string tsjh, string sbymsbpc, bool isUpdatePpFlag , string tsjhID="", string ldlpsbymsbpc = "")
        {
            // With the electronic matching feature off, the method returns null, not an empty
            // list. Callers must handle null, which is also what they get when no data is found or
            // an error occurs.
            if (!GlobalSystemParam.IsHaveDZPDFunction) 
            {
                return null;
            }
            // Declared before the try so the finally block can clear both lists on every path out,
            // including the early returns.
            IList<PurchaseDetailDeclarationEntity> deds = null;//更新电子备案料件订单信息
            IList<Invoice> dfs = null;//更新发票信息
            try
            {
                var ds = new List<string>();

                //需要更新的商品
                if (isYsb)
                {
                    // Without a tsjhID the queries select by batch (sbymsbpc). With one, they
                    // select by that id, and the batch is not used.
                    if (string.IsNullOrEmpty(tsjhID))
                    {
                        deds = commonDataOperate.QueryData<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.CommonSql_DzpdUpdateDzfpForJhDqYsb, tsjh, tssb, sbymsbpc));
                        dfs = commonDataOperate.QueryData<Invoice>(string.Format(CommonSqls.CommonSql_DzfpDataForJhDqYsb, tsjh, sbymsbpc));
                    }
                    else
                    {
                        deds = commonDataOperate.QueryData<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.CommonSql_DzpdUpdateDzfpForJhIdYsb, tsjh, tssb, tsjhID));
                        dfs = commonDataOperate.QueryData<Invoice>(string.Format(CommonSqls.CommonSql_DzfpDataForJhIdYsb, tsjh, tsjhID));
                    }

                    // If either list is empty, no statements are built and control falls through
                    // to the final return null.
                    if (deds.Any() && dfs.Any())
                    {
                        // Groups declared rows by goods name, summing declared quantity (ysqnt)
                        // and amount. Currency is taken from the first row of each group, so a
                        // group is matched to invoices in that one currency only.
                        var gs = deds.GroupBy(cs => cs.ts).Select(cs => new { ts = cs.Key, qnt = cs.Sum(qt => qt.ysqnt), amt = cs.Sum(ma => ma.amt), curr = cs.First().curr, ppflag = cs.First().Platform_Flag });

                        // Maps an invoice line's fpcode_ID to the comma-joined SET clause for that
                        // line. Each key becomes one UPDATE statement at the end.
                        var xfps = new Dictionary<string, string>();

                        // isAdd raises the used quantity and amount (yz_qnt, yzjs_amt) toward each
                        // line's total (qnt, je). The other branch lowers them toward zero.
                        if (isAdd)
                        {
                            foreach (var ig in gs)
                            {
                                var gfs = dfs.Where(cs => cs.ptname == ig.ts && cs.currency == ig.curr);
                                if (gfs.Any())
                                {
                                    // qt and at hold what is still left to place for this group.
                                    // id records that the flag step is done, or was not requested.
                                    var qt = ig.qnt; var at = ig.amt; var id = false;
                                    foreach (var item in gfs)
                                    {
                                        // Lines already full in both quantity and amount are
                                        // skipped, so the remainder moves on to the next line.
                                        if (item.yz_qnt != item.qnt || item.yzjs_amt != item.je)
                                        {
                                            string qs = ""; string js = ""; string s = "";
                                            // Quantity fill, for example with qt=10: line A has
                                            // qnt=6 and yz_qnt=2, and 12 > 6, so A becomes 6 and
                                            // qt becomes 10-4=6. Line B has qnt=20 and yz_qnt=0,
                                            // so B becomes 6 and qt becomes 0.
                                            if (item.yz_qnt < item.qnt && qt > 0)
                                            {
                                                if ((item.yz_qnt + qt) <= item.qnt)
                                                {
                                                    qs = "yz_qnt=" + (item.yz_qnt + qt);
                                                    qt = 0;
                                                }
                                                else
                                                {
                                                    qt = qt - (item.qnt - item.yz_qnt);
                                                    qs = "yz_qnt=" + item.qnt;
                                                }
                                            }
                                            // The amount is spread the same way as the quantity,
                                            // but separately, so one line may take only quantity,
                                            // only amount, or both.
                                            if (item.yzjs_amt < item.je && at > 0)
                                            {
                                                if ((item.yzjs_amt + at) <= item.je)
                                                {
                                                    js = "yzjs_amt=" + (item.yzjs_amt + at);
                                                    at = 0;
                                                }
                                                else
                                                {
                                                    at = at - (item.je - item.yzjs_amt);
                                                    js = "yzjs_amt=" + item.je;
                                                }
                                            }

                                            // Only the first line flagged "003" in the group is
                                            // changed to "005", because id blocks any later line.
                                            if (isUpdatePpFlag && !id && item.pp_flag == "003")
                                            {
                                                s = "pp_flag='005'"; id = true;
                                            }

                                            // The quantity and amount parts are joined into one
                                            // SET clause. A line with neither part gets no entry
                                            // unless the flag step adds one below.
                                            if (qs.Length > 0 && js.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, qs + "," + js);
                                            }
                                            else if (qs.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, qs);
                                            }
                                            else if (js.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, js);
                                            }

                                            // When a flag change is made, it is appended to the
                                            // line's existing clause or added as a new entry. When
                                            // no flag change is requested, id is set at once, so
                                            // the loop may stop as soon as everything has been
                                            // placed.
                                            if (isUpdatePpFlag)
                                            {
                                                if (s.Length > 0)
                                                {
                                                    if (xfps.ContainsKey(item.fpcode_ID))
                                                    {
                                                        xfps[item.fpcode_ID] = xfps[item.fpcode_ID] + "," + s;
                                                    }
                                                    else
                                                    {
                                                        xfps.Add(item.fpcode_ID, s);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                id = true;
                                            }

                                            // The group stops only when both remainders are zero
                                            // and the flag step is done. With a flag requested but
                                            // no "003" line seen yet, the walk goes on, and the
                                            // later lines can only receive the flag.
                                            if ((at + qt) == 0)
                                            {
                                                if (id) break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The reverse of the add branch: the declared quantity and amount are
                            // taken back off lines that have usage recorded.
                            foreach (var ig in gs)
                            {
                                var gfs = dfs.Where(cs => cs.ptname == ig.ts && cs.currency == ig.curr);
                                if (gfs.Any())
                                {
                                    var qt = ig.qnt; var at = ig.amt; var id = false;
                                    foreach (var item in gfs)
                                    {
                                        // Lines where yz_qnt and yzjs_amt sum to zero have nothing
                                        // to take back and are skipped.
                                        if (item.yz_qnt + item.yzjs_amt != 0)
                                        {
                                            string qs = ""; string js = ""; string s = "";
                                            // Quantity release, for example with qt=5: line A has
                                            // yz_qnt=3, which is not enough, so A becomes 0 and qt
                                            // becomes 2. Line B has yz_qnt=4, so B becomes 2 and
                                            // qt becomes 0.
                                            if (item.yz_qnt > 0 && qt > 0)
                                            {
                                                if ((item.yz_qnt - qt) >= 0)
                                                {
                                                    qs = "yz_qnt=" + (item.yz_qnt - qt);
                                                    qt = 0;
                                                }
                                                else
                                                {
                                                    qt = qt - item.yz_qnt;
                                                    qs = "yz_qnt=0";
                                                }
                                            }

                                            if (item.yzjs_amt > 0 && at > 0)
                                            {
                                                if ((item.yzjs_amt - at) >= 0)
                                                {
                                                    js = "yzjs_amt=" + (item.yzjs_amt - at);
                                                    at = 0;
                                                }
                                                else
                                                {
                                                    at = at - item.yzjs_amt;
                                                    js = "yzjs_amt=0";
                                                }

                                            }

                                            if (isUpdatePpFlag && !id && item.pp_flag == "003")
                                            {
                                                s = "pp_flag='005'"; id = true;
                                            }

                                            if (qs.Length > 0 && js.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, qs + "," + js);
                                            }
                                            else if (qs.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, qs);
                                            }
                                            else if (js.Length > 0)
                                            {
                                                xfps.Add(item.fpcode_ID, js);
                                            }

                                            if (isUpdatePpFlag)
                                            {
                                                if (s.Length > 0)
                                                {
                                                    if (xfps.ContainsKey(item.fpcode_ID))
                                                    {
                                                        xfps[item.fpcode_ID] = xfps[item.fpcode_ID] + "," + s;
                                                    }
                                                    else
                                                    {
                                                        xfps.Add(item.fpcode_ID, s);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                id = true;
                                            }

                                            // The same stop rule as in the add branch applies:
                                            // both remainders must be used up and the flag step
                                            // settled.
                                            if ((at + qt) == 0)
                                            {
                                                if (id) break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // One UPDATE is emitted per invoice line, with the clause built above and
                        // the line's fpcode_ID quoted in the WHERE.
                        ds.AddRange(xfps.Select(iz => "Update InvoiceDetail set " + iz.Value + " where fpcode_ID = '" + iz.Key + "'"));

                        return ds;
                    }
                }
                else
                {
                    // Query sources are tried in order of priority: the single tsjhID first, then
                    // ldlpsbymsbpc, then the batch sbymsbpc.
                    if (!string.IsNullOrEmpty(tsjhID))
                    {
                        deds = commonDataOperate.QueryData<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.CommonSql_DzpdUpdateDzfpForJhIdWsb, tsjhID));
                        dfs = commonDataOperate.QueryData<Invoice>(string.Format(CommonSqls.CommonSql_DzfpDataForJhIdWsb, tsjhID));
                    }
                    else if (!string.IsNullOrEmpty(ldlpsbymsbpc))
                    {
                        deds = commonDataOperate.QueryData<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.CommonSql_DzpdUpdateDzfpForJhLdlpDqWsb, ldlpsbymsbpc));
                        dfs = commonDataOperate.QueryData<Invoice>(string.Format(CommonSqls.CommonSql_DzfpDataForJhLdlpDqWsb, ldlpsbymsbpc));
                    }
                    else
                    {
                        deds = commonDataOperate.QueryData<PurchaseDetailDeclarationEntity>(string.Format(CommonSqls.CommonSql_DzpdUpdateDzfpForJhDqWsb, sbymsbpc));
                        dfs = commonDataOperate.QueryData<Invoice>(string.Format(CommonSqls.CommonSql_DzfpDataForJhDqWsb, sbymsbpc));
                    }


                    if (deds.Any() && dfs.Any())
                    {
                        // No quantity or amount sums are needed here, because only the flag is
                        // changed.
                        var gs = deds.GroupBy(cs => cs.ts).Select(cs => new { ts = cs.Key, curr = cs.First().curr, ppflag = cs.First().Platform_Flag });

                        var xfps = new Dictionary<string, string>();

                        foreach (var ig in gs)
                        {
                            var gfs = dfs.Where(cs => cs.ptname == ig.ts && cs.currency == ig.curr);
                            if (gfs.Any())
                            {
                                foreach (var item in gfs)
                                {
                                    // At most one line per group, the first one flagged "003", is
                                    // added to the update set.
                                    if (item.pp_flag != "" && item.pp_flag == "003")
                                    {
                                        xfps.Add(item.fpcode_ID, "pp_flag='005'");
                                        break;
                                    }
                                }
                            }
                        }

                        // Builds a list of quoted ids, each with a leading comma. The first comma
                        // is removed when the statement is formatted.
                        var ids = new StringBuilder();
                        xfps.Keys.ToList().ForEach(k => ids.Append(",'" + k + "'"));
                        if (ids.Length > 0)
                        {
                            // Every entry holds the same assignment, pp_flag='005', so the first
                            // value stands for all of them. A single UPDATE with IN covers every
                            // chosen line.
                            ds.Add(string.Format("Update InvoiceDetail set {0} where fpcode_ID in ({1})", xfps.First().Value.TrimEnd(','), ids.Remove(0, 1)));
                        }

                        return ds;
                    }
                }

              
            }
            catch (Exception e)
            {
                // Errors are logged together with the isAdd value. The method then falls through
                // to return null.
                CommonFunctions.WriteExceptionLog(e, "平台金额数量更新添加备案料号标志 isAdd=" + isAdd);
            }
            finally
            {
                // The finally block runs on every exit, including the returns inside the try, so
                // both loaded lists are always cleared.
                if (deds != null) deds.Clear();
                if (dfs != null) dfs.Clear();
            }

            return null;
        }
    }
}
