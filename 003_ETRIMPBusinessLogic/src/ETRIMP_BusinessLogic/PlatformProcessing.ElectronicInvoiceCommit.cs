/*
 * For a batch of import detail rows, works out which invoice lines this batch finishes, measured
 * by remaining quantity or amount. Rows that carry an invoice number (macno) drive three queries:
 * declaration details, earlier put-away records and the latest invoice lines. Rows that carry only
 * a ciqbillno drive one query for change-form declaration details. Earlier put-aways and declared
 * quantities are added into each invoice line's transferred totals in memory. The batch is then
 * grouped and compared with what is still open, and each finished line's key is returned, or null
 * when the feature is off or a step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETRIMP_BusinessLogic
{
    ///<summary>
    ///电子平台接口层
    ///</summary>
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 数据库操作对象
        /// </summary>
        private static readonly EvmeBex.DataOperate dataOperate = new EvmeBex.DataOperate();

        /// <summary>
        /// Stops the JIT from inlining this method, so it keeps its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetDzfpUpdateAddForJHPdCommit(List<Entities.MatchingDocuments.ImportDetails> importList)
        {
            // When the feature is off, the result is null, the same as on failure, not an empty
            // dictionary.
            if (!ETRIMP_Common.GlobalSystemParam.IsHaveDZPDFunction)
            {
                return null;
            }

            // Declared outside the try so the finally block can reach them whichever path the try
            // takes.
            System.Collections.Generic.IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> purchaseDetaillist = null;
            System.Collections.Generic.IList<Entities.MatchingDocuments.Invoice> invoiceLastestlist = null;
            System.Collections.Generic.IList<DetailEntities.WM.PurchaseDetailDeclarationEntity> bgdpurchaseDetailList = null;
            System.Collections.Generic.IList<Entities.MatchingDocuments.ImportDetails> cargoPutAwayLogLastestList = null;

            try
            {
                // Each builder gathers a comma-led list of quoted SQL literals, with quotes
                // doubled. For example, macno values 12 and O'K give ,'12','O''K'.
                var zyfps = new StringBuilder();
                var bgdNo = new StringBuilder();

                Dictionary<string, string> dicDzfpUpdateAdd = new Dictionary<string, string>();


                importList.ForEach(item =>
                {
                    // A macno of "0" (after trimming) counts as no invoice. Such a row falls
                    // through to the ciqbillno branch, so each row feeds at most one list.
                    if (!string.IsNullOrEmpty(item.macno) && !item.macno.Trim().Equals("0"))
                    {
                        //--在同一批入库单进行组装电子平台接口发票信息时，
                        //--从工单中读取数据生成发票数据信息，需防御同一张发票分拆成多条工单数据的入库录入审核，避免发票数据翻两次。
                        zyfps.AppendFormat(",'{0}'", item.macno.Replace("'", "''"));
                    }
                    else if (!string.IsNullOrEmpty(item.ciqbillno))
                    {
                        //变更单的取 面板账册编号（DetailEntities.WM.PurchaseDetailDeclarationEntity的ciqbillno），关联到账册备案清单表头的账册编号（DetailEntities.WM.ChangeHeadEntity的hapId）
                        bgdNo.AppendFormat(",'{0}'", item.ciqbillno.Replace("'", "''"));
                    }

                });


                if (zyfps.Length > 0)
                {
                    // Drops the leading comma so the list reads 'A','B' when put into {0} of each
                    // SQL template.
                    zyfps.Remove(0, 1);
                    purchaseDetaillist = dataOperate.QueryData<DetailEntities.WM.PurchaseDetailDeclarationEntity>(
                        string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhZyfpNoWsb, zyfps));
                    cargoPutAwayLogLastestList = dataOperate.QueryData<Entities.MatchingDocuments.ImportDetails>(
                        string.Format(ETRIMP_Common.CommonSqls.CommonSql_CargoPutAwayLogLastestForJhZyfpNo, zyfps));
                    invoiceLastestlist = dataOperate.QueryData<Entities.MatchingDocuments.Invoice>(
                        string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzfpDataForJhZyfpNoWsb, zyfps));
                }
                if (bgdNo.Length > 0)
                {
                    bgdNo.Remove(0, 1);
                    bgdpurchaseDetailList = dataOperate.QueryData<DetailEntities.WM.PurchaseDetailDeclarationEntity>(
                            string.Format(ETRIMP_Common.CommonSqls.CommonSql_DzpdUpdateDzfpForJhBgdNoWsb, bgdNo));
                }

                // The transferred totals are only raised when both declaration details and invoice
                // lines came back.
                if (purchaseDetaillist != null && purchaseDetaillist.Any() && invoiceLastestlist != null
                    && invoiceLastestlist.Any())
                {
                    //修改已有发票信息中的已转出数量已转出金额
                    if (cargoPutAwayLogLastestList.Any())
                    {
                        foreach (var entity in cargoPutAwayLogLastestList)
                        {
                            // item_num is held as text on the invoice, so the put-away number is
                            // turned into a string. Only the first matching line takes the
                            // quantity and amount.
                            var vinvoice = invoiceLastestlist.Where(f => f.fp_dm == entity.fp_dm && f.fp_no == entity.fp_no && f.item_num == entity.item_num.ToString()).ToList();
                            if (vinvoice.Any())
                            {
                                vinvoice.First().yz_qnt += entity.qnt;
                                vinvoice.First().yzjs_amt += entity.amt;
                            }
                        }
                    }

                    // Declaration rows are summed per invoice number, commodity code and cmno. The
                    // lookup below matches only on fp_no and spxh, so several groups can add onto
                    // the same invoice line.
                    var groupByItem = purchaseDetaillist.GroupBy(g => g.zyfp_no + ";" + g.comm_code + ";" + g.cmno).Select(s => new
                    {
                        item = s,
                        qnt = s.Sum(m => m.qnt),
                        amt = s.Sum(m => m.amt),
                        zyfp_no = s.First().zyfp_no,
                        comm_code = s.First().comm_code
                    });

                    foreach (var ts in groupByItem)
                    {
                        //--修改已有发票信息中的已转出数量已转出金额
                        var vinvoice = invoiceLastestlist.Where(f => f.fp_no == ts.zyfp_no && f.spxh == ts.comm_code).ToList();
                        if (vinvoice.Any())
                        {
                            vinvoice.First().yz_qnt += ts.qnt;
                            vinvoice.First().yzjs_amt += ts.amt;
                        }
                    }
                }

                if (bgdpurchaseDetailList != null && bgdpurchaseDetailList.Any())
                {
                    foreach (var item in importList)
                    {
                        // Writes cmname onto the caller's own ImportDetails objects, matched by
                        // ciqbillno and item order. The change stays visible to the caller after
                        // return.
                        var versitemes = bgdpurchaseDetailList.Where(s => s.cmno == item.ciqbillno && s.cmitemno == item.ciqbillno_order).ToList();
                        if (versitemes.Any())
                        {
                            item.cmname = versitemes.First().cmname;
                        }
                    }
                }


                // The batch itself is summed per macno, commodity code and ciqbillno before being
                // checked against each line's open balance.
                var groupByItem2 = importList.GroupBy(g => g.macno + ";" + g.comm_code + ";" + g.ciqbillno).Select(s => new
                {
                    item = s,
                    qnt = s.Sum(m => m.qnt),
                    amt = s.Sum(m => m.amt),
                    zyfp_no = s.First().macno,
                    comm_code = s.First().comm_code
                });

                foreach (var ts in groupByItem2)
                {
                    var vinvoice = invoiceLastestlist.Where(f => f.fp_no == ts.zyfp_no && f.spxh == ts.comm_code).ToList();
                    if (vinvoice.Any())
                    {
                        // Example: invoice qnt 100 with yz_qnt 60 after the additions above. A
                        // group with qnt 40 meets 40 >= 100 - 60 and finishes the line. With qnt
                        // 30 but amt 500, against je 1000 and yzjs_amt 500, the amount branch
                        // finishes it instead.
                        if (ts.qnt >= (vinvoice.First().qnt - vinvoice.First().yz_qnt))
                        {
                            //--单笔入库单，转出数量不小于发票未转出数量，修改发票状态为已完成
                            if (!dicDzfpUpdateAdd.ContainsKey(vinvoice.First().fp_dm + vinvoice.First().fp_no + vinvoice.First().spxh))
                            {
                                // The key is fp_dm, fp_no and spxh joined with no separator, and
                                // the value is fp_dm plus fp_no. The ContainsKey check lets
                                // several groups reach the same line without Add throwing.
                                dicDzfpUpdateAdd.Add(vinvoice.First().fp_dm + vinvoice.First().fp_no + vinvoice.First().spxh, vinvoice.First().fp_dm + vinvoice.First().fp_no);
                            }
                        }
                        else if (ts.amt >= (vinvoice.First().je - vinvoice.First().yzjs_amt))
                        {
                            //--单笔入库单，不满足上一条，转出金额不小于发票未转出金额，修改发票状态为已完成
                            if (!dicDzfpUpdateAdd.ContainsKey(vinvoice.First().fp_dm + vinvoice.First().fp_no + vinvoice.First().spxh))
                            {
                                dicDzfpUpdateAdd.Add(vinvoice.First().fp_dm + vinvoice.First().fp_no + vinvoice.First().spxh, vinvoice.First().fp_dm + vinvoice.First().fp_no);
                            }
                        }
                    }

                }

                return dicDzfpUpdateAdd;
            }
            catch (Exception ex)
            {
                // Logs the exception with a fixed description and the method name, then returns
                // null as in the disabled case.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "电子平台：境外低值电商保税出；业务类型:手工录入;根据境外入库单号获取发票结转数据。"
                    + "GetDzfpUpdateAddForJHPdCommit");

                return null;
            }
            finally
            {
                // Only the two query results held here are cleared. The put-away and change-form
                // lists are left as they are.
                if (purchaseDetaillist != null)
                {
                    purchaseDetaillist.Clear();
                }
                if (invoiceLastestlist != null)
                {
                    invoiceLastestlist.Clear();
                }
            }
        }

    }
}
