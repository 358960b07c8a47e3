/*
 * Reconciles a batch of VAT invoices against import-detail rows that four SQL templates return,
 * and reports each invoice whose `yz_qnt`/`yzjs_amt` totals were filled or which ended up flagged
 * as matched. Invoices with positive `qnt` and `je` go into one SQL list of (code, qnt, je)
 * tuples, and every other invoice goes into a plain list of codes. Each list drives a "Ysb" query
 * and a "Wsb" query. Result rows are grouped by `fpcode_ID`. "Ysb" groups feed `yz_qnt`/`yzjs_amt`
 * and "Wsb" groups feed `sl`/`se` on invoices in `listVat` with the same code. A final pass over
 * the input then sets `pp_flag` and builds one text line per affected invoice.
 */
using ETRIMP_Common;
using EvmeBex;
using Entities.MatchingDocuments;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETRIMP_BusinessLogic
{
   public partial class PlatformProcessing
    {
        /// <summary>
        /// 更新发票池关联的可申报对应发票的预计金额及归类申报金额
        /// </summary>
        public List<string> GetDzfpDownLoadUpdate(List<Entities.InvoiceEntities.VatInvoice> invoiceDz)
        {
            // Null is returned when the feature switch is off or the input is null or empty, and
            // also on any exception. An empty list means the run finished but nothing was
            // reported.
            if (ETRIMP_Common.GlobalSystemParam.IsHaveDZPDFunction == false) return null;
            if (invoiceDz == null) return null;
            if (invoiceDz.Count < 1) return null;
            // The "excu" lists come from the tuple list and the "querySbje" lists from the
            // code-only list. Each stays null when its source list is empty, which is how the four
            // blocks below decide to skip.
            IList<Entities.MatchingDocuments.ImportDetails> excuYsbHaveDzfp = null, querySbjeYsbHaveDzfp = null, excuWsbHaveDzfp = null, querySbjeWsbHaveDzfp = null;
            List<string> returnList = new List<string>();
            StringBuilder zyfps = new StringBuilder();
            StringBuilder dzfps = new StringBuilder();
            // All four reconciliation blocks look up invoices in this list by `fpcode_ID`, not in
            // `invoiceDz`.
            List<Entities.InvoiceEntities.VatInvoice> listVat = new List<Entities.InvoiceEntities.VatInvoice>();
            // Set as soon as any grouped row finds an invoice in `listVat` with its code. Only
            // then does the marking and reporting pass over `invoiceDz` run.
            bool flag = false;
            try
            {
                invoiceDz.ForEach(delegate(Entities.InvoiceEntities.VatInvoice item)
                {
                    // Doubling single quotes keeps each code inside the SQL string literal that
                    // the templates are formatted with.
                    string fpcode = (item.fpcode_ID ?? string.Empty).Replace("'", "''");
                    // An invoice goes to the tuple list only when both quantity and amount are
                    // positive. Zero, negative or unparsable values send its code to the plain
                    // list instead.
                    if (CommonFunctions.ToDecimal(item.qnt) > 0 && item.je > 0)
                    {
                        // Every entry is prefixed with a comma, giving e.g.
                        // ",('A1',5,100.00),('B2',2,40)", and the leading comma is stripped before
                        // use.
                        dzfps.Append("," + string.Format("('{0}',{1},{2})", fpcode, item.qnt, item.je));
                    }
                    else
                    {
                        zyfps.Append("," + "'" + fpcode + "'");
                    }
                });
                if (zyfps.Length > 0)
                {
                    zyfps.Remove(0, 1);
                    // Each template receives the comma-separated list as its `{0}` argument.
                    querySbjeYsbHaveDzfp = commonDataOperate.QueryData<Entities.MatchingDocuments.ImportDetails>(string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhYsbNoDzfp, zyfps));
                    querySbjeWsbHaveDzfp = commonDataOperate.QueryData<Entities.MatchingDocuments.ImportDetails>(string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhWsbNoDzfp, zyfps));
                }
                if (dzfps.Length > 0)
                {
                    dzfps.Remove(0, 1);
                    excuYsbHaveDzfp = commonDataOperate.QueryData<Entities.MatchingDocuments.ImportDetails>(string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhYsbHaveDzfp, dzfps));
                    excuWsbHaveDzfp = commonDataOperate.QueryData<Entities.MatchingDocuments.ImportDetails>(string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhWsbHaveDzfp, dzfps));
                }


                // Rows are summed per invoice code. Each sum replaces, rather than adds to, the
                // invoice's `yz_qnt` and `yzjs_amt`, capped at the invoice's own quantity and
                // amount.
                if (excuYsbHaveDzfp != null)
                {
                    var temp = from b in excuYsbHaveDzfp
                               group b by b.fpcode_ID into g
                               select new { g, qnt = g.Sum(q => q.qnt), amt = g.Sum(q => q.amt) };

                    foreach (var item in temp)
                    {

                        var newInvoices = from i in listVat where i.fpcode_ID == item.g.Key select i;

                        if (newInvoices.Any())
                        {
                            flag = true;
                            // For example, a summed qnt of 12 against an invoice qnt of "10" sets
                            // `yz_qnt` to 10, while a sum of 7 sets it to 7. Only the first
                            // invoice with the code is updated.
                            newInvoices.First().yz_qnt = item.qnt > ETRIMP_Common.CommonFunctions.ToDecimal(newInvoices.First().qnt) ? ETRIMP_Common.CommonFunctions.ToDecimal(newInvoices.First().qnt) : item.qnt;
                            newInvoices.First().yzjs_amt = item.amt > newInvoices.First().je ? newInvoices.First().je : item.amt;
                        }
                    }
                }
                // This is the "Wsb" counterpart of the block above. It adds to `sl` and `se`
                // instead of overwriting, and each group's contribution is capped at the invoice's
                // full `qnt` and `je`.
                if (excuWsbHaveDzfp != null)
                {
                    var temp = from b in excuWsbHaveDzfp
                               group b by b.fpcode_ID into g
                               select new { g, qnt = g.Sum(q => q.qnt), amt = g.Sum(q => q.amt) };

                    foreach (var item in temp)
                    {

                        var newInvoices = from i in listVat where i.fpcode_ID == item.g.Key select i;

                        if (newInvoices.Any())
                        {
                            flag = true;
                            newInvoices.First().sl += item.qnt > ETRIMP_Common.CommonFunctions.ToDecimal(newInvoices.First().qnt) ? ETRIMP_Common.CommonFunctions.ToDecimal(newInvoices.First().qnt) : item.qnt;
                            newInvoices.First().se += item.amt > newInvoices.First().je ? newInvoices.First().je : item.amt;
                        }
                    }
                }
                // These groups come from invoices that had no positive quantity or amount. They
                // add to `yz_qnt`/`yzjs_amt`, and when several `listVat` invoices share the code,
                // the totals are spread across them in list order.
                if (querySbjeYsbHaveDzfp != null)
                {
                    var temp = from b in querySbjeYsbHaveDzfp
                               group b by b.fpcode_ID into g
                               select new { g, qnt = g.Sum(q => q.qnt), amt = g.Sum(q => q.amt) };
                    foreach (var item in temp)
                    {
                        var newInvoices = from i in listVat where i.fpcode_ID == item.g.Key select i;
                        if (newInvoices.Any())
                        {
                            flag = true;
                            // With one invoice, both totals are added first and then checked. When
                            // the quantity is over its cap, it is clamped and flagged and the
                            // amount is not checked in that step.
                            if (newInvoices.Count() == 1)
                            {
                                var normalinvoice = newInvoices.First();
                                normalinvoice.yz_qnt += item.qnt;
                                normalinvoice.yzjs_amt += item.amt;
                                if (normalinvoice.yz_qnt > ETRIMP_Common.CommonFunctions.ToDecimal(normalinvoice.qnt))
                                {
                                    normalinvoice.yz_qnt = ETRIMP_Common.CommonFunctions.ToDecimal(normalinvoice.qnt);
                                    normalinvoice.pp_flag = "单证已匹配";
                                }
                                else if (normalinvoice.yzjs_amt > normalinvoice.je)
                                {
                                    normalinvoice.yzjs_amt = normalinvoice.je;
                                    normalinvoice.pp_flag = "单证已匹配";
                                }
                            }
                            else if (newInvoices.Count() > 1)
                            {
                                // `tempQnt`/`tempAmt` hold what is left to hand out. For example,
                                // two invoices with qnt 10 each, `yz_qnt` 4 and 0, and a group qnt
                                // of 8: the first takes 6 (tempQnt 2, `yz_qnt` 10, flagged) and
                                // the second gets `yz_qnt` 2, leaving tempQnt 0.
                                decimal tempQnt = item.qnt, tempAmt = item.amt;

                                foreach (var tempi in newInvoices)
                                {
                                    // The loop stops only once the remaining quantity and amount
                                    // add up to zero, so an invoice may still receive amount after
                                    // the quantity has run out.
                                    if (tempQnt + tempAmt == 0)
                                        break;
                                    if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) <= tempi.yz_qnt)
                                    {
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) <= tempi.yz_qnt + tempQnt)
                                    {
                                        tempQnt -= ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) - tempi.yz_qnt;
                                        tempi.yz_qnt = ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt);
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) > tempi.yz_qnt + tempQnt)
                                    {
                                        tempi.yz_qnt += tempQnt;
                                        tempQnt = 0;
                                    }

                                    // Amount is handed out in the same iteration as quantity and
                                    // by the same three cases: already full (flag only), fills up
                                    // (flag and reduce the remainder), or absorbs the whole
                                    // remainder.
                                    if (tempi.je <= tempi.yzjs_amt)
                                    {
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (tempi.je <= tempi.yzjs_amt + tempAmt)
                                    {
                                        tempAmt -= tempi.je - tempi.yzjs_amt;
                                        tempi.yzjs_amt = tempi.je;
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (tempi.je > tempi.yzjs_amt + tempAmt)
                                    {
                                        tempi.yzjs_amt += tempAmt;
                                        tempAmt = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                // This is the "Wsb" counterpart of the distribution above. It fills `sl`/`se`, and
                // the cap counts what `yz_qnt`/`yzjs_amt` already hold, so the two sources
                // together never exceed the invoice's `qnt`/`je`.
                if (querySbjeWsbHaveDzfp != null)
                {
                    var temp = from b in querySbjeWsbHaveDzfp
                               group b by b.fpcode_ID into g
                               select new { g, qnt = g.Sum(q => q.qnt), amt = g.Sum(q => q.amt) };
                    foreach (var item in temp)
                    {
                        var newInvoices = from i in listVat where i.fpcode_ID == item.g.Key select i;
                        if (newInvoices.Any())
                        {
                            flag = true;
                            if (newInvoices.Count() == 1)
                            {
                                var normalinvoice = newInvoices.First();
                                normalinvoice.sl += item.qnt;
                                normalinvoice.se += item.amt;
                            }
                            else if (newInvoices.Count() > 1)
                            {  
                                decimal tempQnt = item.qnt, tempAmt = item.amt;
                                foreach (var tempi in newInvoices)
                                {
                                    if (tempQnt + tempAmt == 0)
                                        break;
                                    if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) <= tempi.sl + tempi.yz_qnt)
                                    {
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) <= tempi.yz_qnt + tempi.sl + tempQnt)
                                    {
                                        // For example, qnt "10", `yz_qnt` 3, `sl` 2 and tempQnt 8:
                                        // the invoice needs 5, so tempQnt becomes 3 and `sl`
                                        // becomes 7, bringing the combined total to exactly 10.
                                        tempQnt -= ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) - tempi.yz_qnt - tempi.sl;
                                        tempi.sl = tempi.sl + (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) - tempi.yz_qnt - tempi.sl);
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (ETRIMP_Common.CommonFunctions.ToDecimal(tempi.qnt) > tempi.yz_qnt + tempi.sl + tempQnt)
                                    {
                                        tempi.sl += tempQnt;
                                        tempQnt = 0;
                                    }

                                    if (tempi.je <= tempi.yzjs_amt + tempi.se)
                                    {
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (tempi.je <= tempi.yzjs_amt + tempi.se + tempAmt)
                                    {
                                        tempAmt -= tempi.je - tempi.yzjs_amt - tempi.se;
                                        tempi.se = tempi.se + (tempi.je - tempi.yzjs_amt - tempi.se);
                                        tempi.pp_flag = "单证已匹配";
                                    }
                                    else if (tempi.je > tempi.yzjs_amt + tempi.se + tempAmt)
                                    {
                                        tempi.se += tempAmt;
                                        tempAmt = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                // This pass walks the caller's `invoiceDz` and judges each invoice on the combined
                // values from both sources.
                if (flag)
                {
                    foreach (Entities.InvoiceEntities.VatInvoice item in invoiceDz)
                    {
                        // Quantity decides first. For example, `yz_qnt` 3 plus `sl` 2 against qnt
                        // "5" is matched. Otherwise the amount rule needs a positive combined
                        // amount, so a zero `je` with nothing assigned stays unflagged.
                        if (item.yz_qnt + item.sl >= ETRIMP_Common.CommonFunctions.ToDecimal(item.qnt))
                        {
                            item.pp_flag = "单证已匹配";
                        }
                        else if (item.yzjs_amt + item.se > 0 && item.yzjs_amt + item.se >= item.je)
                        {
                            item.pp_flag = "单证已匹配";
                        }

                        // Only invoices that are flagged, or that have a non-zero `yz_qnt` or
                        // `yzjs_amt`, produce a report line.
                        if (!string.IsNullOrEmpty(item.pp_flag) || item.yz_qnt != 0 || item.yzjs_amt != 0)
                        {
                            // Argument {3}, the invoice code, fills both labelled slots. The
                            // optional parts appear only when the quantity or amount is positive
                            // or the flag is non-empty.
                            returnList.Add(string.Format("发票号：{3}{0}{1}{2}  发票代码：{3}",
                                                item.yz_qnt > 0 ? "  预计数量：" + item.yz_qnt : "",
                                                item.yzjs_amt > 0 ? "  归类申报金额：" + item.yzjs_amt : "",
                                                item.pp_flag.Length > 0 ? "  已匹配" : "",
                                                item.fpcode_ID));
                        }
                    }
                }

                // When `flag` stayed false, this is the empty list created above.
                return returnList;
            }
            catch (Exception ex)
            {
                // The exception is logged and null is returned, the same result as the early-exit
                // guards.
                CommonFunctions.WriteExceptionLog(ex, "更新发票池关联的可申报对应发票的预计金额及归类申报金额更新失败");
                return null;
            }
            finally
            {
                // The query result lists are cleared on every exit path. `returnList` holds only
                // formatted strings, so clearing them does not change what is returned.
                if (querySbjeYsbHaveDzfp != null) querySbjeYsbHaveDzfp.Clear();
                if (excuYsbHaveDzfp != null) excuYsbHaveDzfp.Clear();
                if (querySbjeWsbHaveDzfp != null) querySbjeWsbHaveDzfp.Clear();
                if (excuWsbHaveDzfp != null) excuWsbHaveDzfp.Clear();
            }
        }



    }
}
