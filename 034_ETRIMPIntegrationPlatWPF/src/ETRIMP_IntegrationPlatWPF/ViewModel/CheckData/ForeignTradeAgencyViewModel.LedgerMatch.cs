/*
 * Builds the export and purchase detail records for the current DateOfIssue and Batch by matching
 * ledger rows with customs declarations and invoices, then reports the outcome on BallEntity5.
 * When IsSendSms is set and SelectTssb returns rows, ledger rows are joined to declarations and
 * invoices into MatchingTemp rows. Those rows are then enriched with names, invoice fields,
 * adjusted commodity codes, tax rates and supervision rates, grouped into export and purchase
 * detail entities, and inserted. After a successful insert, the matched declarations, declaration
 * items and invoices go to the data layer in chunks of up to 1000 quoted ids, and the values
 * returned drive UpdateLedgerStatus. Otherwise only the dbts_info rows are checked. The
 * _ballColorEnum field carries the chosen colour into the finally block, and a red result also
 * cancels the shared task token.
 */
using DetailEntities;
using DetailEntities.WM;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ElraDor;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// 报关管理-流水账
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LedgerMatch(CancellationTokenSource CancellationTokenNew)
        {
            // Messages are collected here throughout the run and reach the UI only in the finally
            // block, so an early return still shows whatever was added before it.
            ObservableCollection<BallInformationDataBase> DataItems = new ObservableCollection<BallInformationDataBase>();

            try
            {
                // The ball is animated, held for one second, and set to green; _ballColorEnum
                // stays green unless a later check or the catch block turns it red, and the
                // finally block uses it to finish the animation.
                ChangeBallActionAndColor(BallEntity5, ActionEnum.Go, BallColorEnum.Green); Thread.Sleep(1000); _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Green);

                // Returning here still runs the finally block, which skips every UI update once
                // the token is cancelled.
                if (IsTokenCancellation(CancellationTokenNew)) return;

                //唯一标识规则
                SetUniqueRule(_wmInstance, DateOfIssue);
                //放行通知规则
                SetReleaseNoticeBillRule(_wmInstance, DateOfIssue, Batch);

                if (IsTokenCancellation(CancellationTokenNew)) return;

                int count = 0;
                // When IsSendSms is not set, count stays 0 and the method takes the dbts_info
                // check branch below instead of matching.
                if (IsSendSms)
                {
                    count = SelectTssb(_wmInstance).Count();
                }

                if (IsTokenCancellation(CancellationTokenNew)) return;

                // The matching path runs only when SelectTssb found rows; with zero rows the else
                // branch only validates the dbts_info data.
                if (count > 0)
                {
                    // All source lists are loaded once before any matching, and every later join
                    // runs in memory over these lists.
                    var ledgerList = new List<Ledger>(_wmInstance.QueryLedgerMatching<Ledger>());

                    List<MatchingTemp> matchingList = new List<MatchingTemp>();
                    var customsList = _wmInstance.GetCustomsDeclaration();
                    var invoicesList = _wmInstance.GetInvoice();//放行通知单提过来的 用来找发票的
                    var jbscmcodeList = _wmInstance.QueryJbsCmcode<JbsCmcode>(); //监管类别对应的简称
                    // The result is kept in _checkGoodPrice because it later decides whether
                    // SBCMCODE and SBCMNAME are copied into export details, and it is also passed
                    // to the insert call.
                    _checkGoodPrice = Checkgoodprice(_wmInstance);

                    if (IsTokenCancellation(CancellationTokenNew)) return;

                    #region 报关单匹配  (报关单 流水账 ，发票)
                    if (IsTokenCancellation(CancellationTokenNew)) return;

                    // The group join followed by "from" works as an inner join: each ledger row is
                    // paired with every declaration whose GUID equals its MCK_ID and every invoice
                    // with the same MCK_ID. A ledger row with 2 such declarations and 3 invoices
                    // yields 6 pairs, and a row lacking either side yields none.
                    var itemLedgersMCKRelease = from i in ledgerList.AsEnumerable()
                                                join it in customsList.AsEnumerable() on i.MCK_ID equals it.GUID into releases
                                                from rel in releases
                                                join t in invoicesList.AsEnumerable() on i.MCK_ID equals t.MCK_ID into charges
                                                from charge in charges
                                                select new { i, rel, charge };//流水账 报关单 发票

                    foreach (var b in itemLedgersMCKRelease)
                    {
                        if (b.rel == null) continue;
                        if (b.charge == null) continue;

                        MatchingTemp matchingItem = new MatchingTemp();
                        matchingItem.GUID = b.i.GUID;

                        // The query is deferred, so it is evaluated against matchingList at the
                        // time of the Any call below, before the current item is added; only items
                        // from earlier pairs can supply an LdlpNo.
                        var sameDeclares = from a in matchingList.AsEnumerable()
                                           where a.DjcNo == b.i.DJC_NO
                                           select new { ldlp_no = a.LdlpNo };
                        string ldlpNo = string.Empty;
                        // A number already given to an earlier item with the same declaration
                        // number (BGD_NO) is the fallback, used only when no earlier item shares
                        // the ledger's DJC_NO. If neither exists, LdlpNo is left unset.
                        var sameEntries = matchingList.Where(a => a.BGD_NO == b.rel.CusDXYDBH);
                        if (sameEntries.Any())
                        {
                            ldlpNo = sameEntries.First().LdlpNo;
                        }
                        if (sameDeclares.Any())
                        {
                            //用一个现有的 替换掉原来的
                            matchingItem.LdlpNo = sameDeclares.First().ldlp_no.ToString();
                        }
                        else if (!string.IsNullOrEmpty(ldlpNo))
                        {
                            matchingItem.LdlpNo = ldlpNo;
                        }

                        matchingItem.DjcNo = b.i.DJC_NO;
                        // The declaration supplies the commodity code to both CMCODE and SBCMCODE;
                        // the code's ledger-side adjustment goes later into HGCMCODE, not here.
                        matchingItem.CMCODE = b.rel.CommodityCode;//商品编码
                        matchingItem.SBCMCODE = b.rel.CommodityCode;
                        matchingItem.CMNAME = b.rel.CommodityName;//商品名称
                        matchingItem.BGD_NO = b.rel.CusDXYDBH;
                        matchingItem.LjDate = b.i.LJ_DATE;
                        matchingItem.CMUNIT = b.rel.CommodityUnit;//计税单位
                        matchingItem.QNT = b.rel.CommodityQuantity;
                        matchingItem.USD_AMT = b.rel.CommodityTotalPrice;
                        // INV_NO is the plain concatenation of FP_DM and FP_NO, so code "12" and
                        // number "345" give "12345"; the purchase details later use this as
                        // FPCODE.
                        matchingItem.INV_NO = b.charge.FP_DM + b.charge.FP_NO;
                        matchingItem.YWLX = b.i.YWLX;//业务类型
                        matchingItem.DPCODE = b.rel.DestinationCode;//目的地代码
                        // SB_YM and SB_PC below are stamped with the current DateOfIssue and
                        // Batch, and the same pair later filters the reloaded details to count
                        // this run's results.
                        matchingItem.USD_HL = Convert.ToDecimal(b.i.USD_HL);
                        matchingItem.SB_YM = DateOfIssue;
                        matchingItem.SB_PC = Batch;
                        matchingItem.YB_BZ = b.rel.CurrencyCode;
                        matchingItem.FP_DM = b.charge.FP_DM;
                        matchingItem.FP_NO = b.charge.FP_NO;
                        matchingItem.KPDATE = b.charge.KPDATE;
                        matchingItem.GHFNS_NO = b.rel.GHFNS_NO;
                        matchingList.Add(matchingItem);
                    }
                    #endregion

                    // cm and cs collect the export and purchase detail entities built from
                    // matchingList; cm is also reused after the insert to find which declarations
                    // were matched.
                    List<ExportDetailDeclarationEntity> cm = new List<ExportDetailDeclarationEntity>();
                    List<PurchaseDetailDeclarationEntity> cs = new List<PurchaseDetailDeclarationEntity>();

                    #region 报关单补充商品信息
                    // Only items whose CMNAME is still empty are filled from another declaration
                    // with the same CusDXYDBH. Because the query streams, the emptiness filter is
                    // re-checked after each assignment, so the first declaration that supplies a
                    // non-empty name wins.
                    var customsMatches = from a in matchingList.AsEnumerable()
                                         from c in customsList.Where(x => x.CusDXYDBH == a.BGD_NO)
                                         where string.IsNullOrEmpty(a.CMNAME)
                                         select new { a, c };
                    foreach (var item in customsMatches)
                    {
                        item.a.CMNAME = item.c.CommodityName;
                        item.a.SBCMCODE = item.a.CMCODE;
                        item.a.CMUNIT = item.c.CommodityUnit;
                    }
                    #endregion

                    #region 发票补充信息
                    // Invoices are matched here by BUILD_NO against DjcNo, not by MCK_ID as in the
                    // first join. While FPCODE_ID is still empty, each matching invoice overwrites
                    // the fields. Once an invoice sets a non-empty FPCODE_ID, later invoices for
                    // that item are filtered out.
                    var invoiceMatches = from a in matchingList.AsEnumerable()
                                         from inv in invoicesList.Where(x => x.BUILD_NO == a.DjcNo)
                                         where string.IsNullOrEmpty(a.FPCODE_ID)
                                         select new { a, inv };
                    foreach (var item in invoiceMatches)
                    {
                        item.a.KPDATE = item.inv.KPDATE;
                        item.a.FP_DM = item.inv.FP_DM;
                        item.a.FP_NO = item.inv.FP_NO;
                        item.a.FPCODE_ID = item.inv.FPCODE_ID;
                        item.a.ZYFP_NO = item.inv.ZYFP_NO;
                        item.a.AMT = item.inv.AMT;
                    }
                    #endregion

                    if (IsTokenCancellation(CancellationTokenNew)) return;

                    // If matchingList is empty, for example when no ledger row had both a
                    // declaration and an invoice, today's date is used instead. The earliest
                    // ledger date selects which commodity code table is loaded.
                    DateTime minDate = matchingList.Select(a => a.LjDate).DefaultIfEmpty(DateTime.Today).Min();
                    // The rate table is loaded for the date part of the earliest ledger date, and
                    // the loop below applies its rows only where the invoice date falls inside
                    // each row's validity range.
                    var commodityCodeList = _wmInstance.GetCommodityCode(minDate.Date);
                    // HGCMCODE starts as the declared code so every item has a code to look up
                    // rates with, even when no adjustment applies.
                    foreach (var item in matchingList)
                    {
                        item.HGCMCODE = item.CMCODE;
                    }

                    var adjustmentList = _wmInstance.GetAdjustmentCommodityCode();
                    // Only adjustment rows whose tz_cmcode differs from the declared code are
                    // joined. When several apply to one code, each overwrites HGCMCODE in turn, so
                    // the last non-empty one wins.
                    var adjustments = from a in matchingList.AsEnumerable()
                                      join adj in adjustmentList.AsEnumerable() on a.CMCODE equals adj.cmcode
                                      where adj.tz_cmcode != a.CMCODE
                                      select new { a, tz_cmcode = adj.tz_cmcode };
                    foreach (var item in adjustments)
                    {
                        // An empty replacement code is ignored, so the item keeps its declared
                        // code rather than losing it.
                        if (string.IsNullOrEmpty(item.tz_cmcode)) continue;
                        item.a.HGCMCODE = item.tz_cmcode;
                    }

                    if (IsTokenCancellation(CancellationTokenNew)) return;

                    try
                    {
                        #region 商品编码税率
                        // Rates are joined on the adjusted code HGCMCODE, so an adjustment changes
                        // which rate row is used. Items without a row in commodityCodeList keep
                        // their existing rate fields.
                        var rateMatches = from a in matchingList.AsEnumerable()
                                          join cc in commodityCodeList.AsEnumerable() on a.HGCMCODE equals cc.CMCODE into codes
                                          from cc in codes
                                          select new { a, cc };
                        foreach (var item in rateMatches)
                        {
                            // Only rate rows whose START_DATE to END_DATE range, both ends
                            // inclusive, contains the invoice date KPDATE are applied. When
                            // several rows overlap that date, the last one processed wins.
                            if (!(item.a.KPDATE >= item.cc.START_DATE)) continue;
                            if (!(item.a.KPDATE <= item.cc.END_DATE)) continue;

                            item.a.TSL = item.cc.TSL;
                            item.a.ZSL = item.cc.ZSL;
                            item.a.HG_TSL = item.cc.TSL;
                            item.a.JS_AMT = item.cc.JS_AMT;
                            // A zero invoice amount is replaced by the table PRICE. The next check
                            // then forces JS_AMT to equal AMT, so AMT 0 with PRICE 12.5 leaves
                            // both AMT and JS_AMT at 12.5.
                            if (item.a.AMT == 0)
                            {
                                item.a.AMT = Convert.ToDecimal(item.cc.PRICE);
                            }
                            if (item.a.AMT != item.a.JS_AMT)
                            {
                                item.a.JS_AMT = item.a.AMT;
                            }
                            // Both rates are SE as a percentage of the amount, rounded to 2 places
                            // with halves away from zero: SE 13 over AMT 100 gives 13.00. If AMT
                            // is still 0, the decimal division throws, and the outer catch turns
                            // the ball red.
                            item.a.SL = Math.Round(item.a.SE / item.a.AMT * 100, 2, MidpointRounding.AwayFromZero);
                            item.a.JS_SL = Math.Round(item.a.SE / item.a.JS_AMT * 100, 2, MidpointRounding.AwayFromZero);
                            // With no TS_AMT, any NOTE is cleared so the purchase detail carries
                            // none.
                            if (item.a.TS_AMT == 0)
                            {
                                item.a.NOTE = string.Empty;
                            }
                        }
                        #endregion

                        #region 监管类别
                        // A positive rate from the supervision table replaces JS_AMT and
                        // recomputes JS_SL. With RATE 50 and SE 6.5, JS_SL becomes 13.00.
                        var supervisionMatches = from a in matchingList.AsEnumerable()
                                                 join j in jbscmcodeList on a.YWLX equals j.ABBR
                                                 where j.RATE > 0
                                                 select new { a, rate = j.RATE };
                        foreach (var item in supervisionMatches)
                        {
                            item.a.JS_AMT = Convert.ToDecimal(item.rate);
                            item.a.JS_SL = Math.Round(item.a.SE / item.a.JS_AMT * 100, 2, MidpointRounding.AwayFromZero);
                        }

                        // The match on YWLXCODE runs after the match on YWLX, so when both match a
                        // row, the code-based rate is the one that remains.
                        var supervisionCodeMatches = from a in matchingList.AsEnumerable()
                                                     join j in jbscmcodeList on a.YWLXCODE equals j.CODE
                                                     where j.RATE > 0
                                                     select new { a, rate = j.RATE };
                        foreach (var item in supervisionCodeMatches)
                        {
                            item.a.JS_AMT = Convert.ToDecimal(item.rate);
                            item.a.JS_SL = Math.Round(item.a.SE / item.a.JS_AMT * 100, 2, MidpointRounding.AwayFromZero);
                        }
                        #endregion

                        if (IsTokenCancellation(CancellationTokenNew)) return;

                        #region 出口明细
                        // One export detail is produced per DjcNo and LdlpNo pair. Every field,
                        // including USD_AMT and QNT, is taken from the group's first row and not
                        // summed.
                        var exportGroups = from a in matchingList.AsEnumerable()
                                           group a by new { a.DjcNo, a.LdlpNo } into g
                                           select new
                                           {
                                               hgcmname = g.Select(x => x.HGCMNAME),
                                               hgdjc_no = g.Select(x => x.DjcNo),
                                               ywlxcode = g.Select(x => x.YWLXCODE),
                                               sbcmname = g.Select(x => x.SBCMNAME),
                                               lj_date = g.Select(x => x.LjDate),
                                               dpcode = g.Select(x => x.DPCODE),
                                               yb_bz = g.Select(x => x.YB_BZ),
                                               cmname = g.Select(x => x.CMNAME),
                                               ldlp_no = g.Select(x => x.LdlpNo),
                                               inv_no = g.Select(x => x.INV_NO),
                                               sbcmcode = g.Select(x => x.SBCMCODE),
                                               sb_pc = g.Select(x => x.SB_PC),
                                               ywlx = g.Select(x => x.YWLX),
                                               cmcode = g.Select(x => x.CMCODE),
                                               qnt = g.Select(x => x.QNT),
                                               usd_amt = g.Select(x => x.USD_AMT),
                                               usd_hl = g.Select(x => x.USD_HL),
                                               cmunit = g.Select(x => x.CMUNIT),
                                               bgd_no = g.Select(x => x.BGD_NO),
                                               sb_ym = g.Select(x => x.SB_YM),
                                               hgcmcode = g.Select(x => x.HGCMCODE)
                                           };
                        // billNo starts empty, and each GetSerialNo call receives the number
                        // returned by the previous call; this gives each export detail its own
                        // DJ_NO.
                        string billNo = string.Empty;
                        foreach (var item in exportGroups)
                        {
                            billNo = _wmInstance.GetSerialNo(billNo);
                            ExportDetailDeclarationEntity detailEntity = new ExportDetailDeclarationEntity();
                            detailEntity.SCRQ = DateTime.Now.ToString("yyyyMMdd");
                            detailEntity.LDLP_NO = item.ldlp_no.FirstOrDefault();
                            detailEntity.DJ_NO = billNo;
                            detailEntity.DPCODE = item.dpcode.FirstOrDefault();//目的地代码
                            detailEntity.SB_YM = item.sb_ym.FirstOrDefault();
                            detailEntity.HGCMCODE = item.hgcmcode.FirstOrDefault();
                            detailEntity.SB_PC = item.sb_pc.FirstOrDefault();
                            detailEntity.INV_NO = item.inv_no.FirstOrDefault();
                            detailEntity.LJ_DATE = item.lj_date.FirstOrDefault();
                            detailEntity.BGD_NO = item.bgd_no.FirstOrDefault();//报关单的来的当明细表的 报关统一编号
                            detailEntity.USD_AMT = item.usd_amt.FirstOrDefault();//总价
                            detailEntity.USD_HL = item.usd_hl.FirstOrDefault();
                            detailEntity.CMCODE = item.cmcode.FirstOrDefault();//商品编码
                            detailEntity.CMNAME = item.cmname.FirstOrDefault();//商品名称
                            detailEntity.HGCMNAME = item.hgcmname.FirstOrDefault();
                            // The second code and name are copied only when _checkGoodPrice was
                            // set earlier; otherwise they stay unset.
                            if (_checkGoodPrice)
                            {
                                detailEntity.SBCMCODE = item.sbcmcode.FirstOrDefault();
                                detailEntity.SBCMNAME = item.sbcmname.FirstOrDefault();
                            }
                            detailEntity.CMUNIT = item.cmunit.FirstOrDefault();//计税单位
                            detailEntity.QNT = item.qnt.FirstOrDefault();
                            // An empty currency code marks the detail with "D" in YWLXCODE, YWLX
                            // and NOTE instead of the grouped business type values.
                            if (item.yb_bz.FirstOrDefault().ToString() == "")
                            {
                                detailEntity.YWLXCODE = "D";
                                detailEntity.YWLX = "D";
                                detailEntity.NOTE = "D";
                            }
                            else
                            {
                                detailEntity.YWLXCODE = item.ywlxcode.FirstOrDefault();//业务类型
                                detailEntity.YWLX = item.ywlx.FirstOrDefault();//业务类型
                            }
                            // DJ is USD_AMT divided by QNT, times 100, rounded to 2 places:
                            // USD_AMT 250 and QNT 100 give 250.00. A zero QNT makes the decimal
                            // division throw, which ends in the outer catch.
                            detailEntity.DJ = Math.Round(Convert.ToDecimal(detailEntity.USD_AMT) / Convert.ToDecimal(detailEntity.QNT) * 100, 2, MidpointRounding.AwayFromZero);//单价
                            detailEntity.BAODZ_NO = item.hgdjc_no.FirstOrDefault();
                            cm.Add(detailEntity);
                        }
                        #endregion

                        if (IsTokenCancellation(CancellationTokenNew)) return;

                        #region 进货明细
                        var purchaseGroups = from a in matchingList.AsEnumerable()
                                             group a by new { a.DjcNo, a.LdlpNo, a.FP_DM, a.FP_NO } into g
                                             select new
                                             {
                                                 // Purchase details are grouped more finely, by
                                                 // DjcNo, LdlpNo, FP_DM and FP_NO, so one declaration
                                                 // split across two invoices yields two records. AMT,
                                                 // TS_AMT, QNT and SE are summed (rows of 100 and 50
                                                 // give AMT 150), while the other fields come from
                                                 // the first row.
                                                 cmunit = g.Select(x => x.CMUNIT),
                                                 sb_ym = g.Select(x => x.SB_YM),
                                                 fpcode = g.Select(x => x.INV_NO),
                                                 fp_dm = g.Select(x => x.FP_DM),
                                                 cmcode = g.Select(x => x.CMCODE),
                                                 note = g.Select(x => x.NOTE),
                                                 yb_bz = g.Select(x => x.YB_BZ),
                                                 ywlx = g.Select(x => x.YWLX),
                                                 kpdate = g.Select(x => x.KPDATE),
                                                 ywlxcode = g.Select(x => x.YWLXCODE),
                                                 sz = g.Select(x => x.SZ),
                                                 dpcode = g.Select(x => x.DPCODE),
                                                 sl = g.Select(x => x.SL),
                                                 ghfns_no = g.Select(x => x.GHFNS_NO),
                                                 ldlp_no = g.Select(x => x.LdlpNo),
                                                 sb_pc = g.Select(x => x.SB_PC),
                                                 tsl = g.Select(x => x.TSL),
                                                 amt = g.Sum(x => x.AMT),
                                                 ts_amt = g.Sum(x => x.TS_AMT),
                                                 qnt = g.Sum(x => x.QNT),
                                                 se = g.Sum(x => x.SE),
                                                 fpcode_ID = g.Select(x => x.FPCODE_ID),
                                                 cmname = g.Select(x => x.CMNAME),
                                                 zyfp_no = g.Select(x => x.ZYFP_NO)
                                             };
                        string purchaseNo = string.Empty;
                        foreach (var item in purchaseGroups)
                        {
                            // Purchase numbers form their own sequence, starting again from an
                            // empty value independent of the export numbers above.
                            purchaseNo = _wmInstance.GetSerialNo(purchaseNo);
                            PurchaseDetailDeclarationEntity entity = new PurchaseDetailDeclarationEntity();
                            entity.SCRQ = DateTime.Now.ToString("yyyyMMdd");
                            entity.LDLP_NO = item.ldlp_no.FirstOrDefault();
                            entity.FPCODE = item.fpcode.FirstOrDefault();
                            entity.DJ_NO = purchaseNo;
                            entity.SZ = item.sz.FirstOrDefault();//租赁标志
                            entity.DPCODE = item.dpcode.FirstOrDefault();
                            entity.SB_YM = item.sb_ym.FirstOrDefault();
                            entity.SB_PC = item.sb_pc.FirstOrDefault();
                            entity.FPCODE_ID = item.fpcode_ID.FirstOrDefault();
                            entity.FP_DM = item.fp_dm.FirstOrDefault();
                            entity.ZYFP_NO = item.zyfp_no.FirstOrDefault();
                            entity.GHFNS_NO = item.ghfns_no.FirstOrDefault();
                            entity.KPDATE = item.kpdate.FirstOrDefault();
                            entity.CMCODE = item.cmcode.FirstOrDefault();
                            entity.CMNAME = item.cmname.FirstOrDefault();
                            entity.CMUNIT = item.cmunit.FirstOrDefault();
                            entity.QNT = item.qnt;
                            entity.AMT = item.amt;
                            entity.SL = item.sl.FirstOrDefault();
                            entity.SE = item.se;
                            entity.TS_AMT = item.ts_amt;
                            entity.NOTE = item.note.FirstOrDefault();
                            // This applies the same "D" rule as the export details. It overrides
                            // the NOTE copied just above when the currency code is empty.
                            if (item.yb_bz.FirstOrDefault().ToString() == "")
                            {
                                entity.YWLXCODE = "D";
                                entity.YWLX = "D";
                                entity.NOTE = "D";
                            }
                            else
                            {
                                entity.YWLXCODE = item.ywlxcode.FirstOrDefault();
                                entity.YWLX = item.ywlx.FirstOrDefault();
                            }
                            entity.TSL = item.tsl.FirstOrDefault();
                            cs.Add(entity);
                        }
                        #endregion

                        if (IsTokenCancellation(CancellationTokenNew)) return;

                        // The same ldids list is passed to both insert calls and then to
                        // ExcuteSql. The status updates below run only when that call reports a
                        // positive count.
                        List<string> ldids = new List<string>();

                        _wmInstance.InsertExportDetailDeclaration(cm, _checkGoodPrice, ldids);
                        _wmInstance.InsertPurchaseDetailDeclaration(cs, ldids);
                        bool flag = _wmInstance.ExcuteSql(ldids) > 0;
                        if (IsTokenCancellation(CancellationTokenNew)) return;
                        if (flag)
                        {
                            List<string> ldlpNos = new List<string>();
                            StringBuilder customsSb = new StringBuilder();
                            List<string> customsIds = new List<string>();

                            StringBuilder customsItemSb = new StringBuilder();
                            List<string> customsItemIds = new List<string>();

                            StringBuilder invoiceSb = new StringBuilder();
                            List<string> invoiceIds = new List<string>();

                            StringBuilder dZInvoiceSb = new StringBuilder();
                            List<string> dZInvoiceIds = new List<string>();

                            int imax = 0;
                            // Declarations are linked to export details by declaration number. A
                            // declaration is listed once per export detail carrying its number, so
                            // its id can appear more than once.
                            var matchedCustoms = from c in customsList
                                                 join d in cm on new { c.CusDXYDBH } equals new { CusDXYDBH = d.BGD_NO }
                                                 select c;

                            foreach (var b in matchedCustoms)
                            {
                                imax++;
                                // Each id becomes one " SELECT 'id' AS COL1 UNION ALL" fragment,
                                // with quotes doubled by EscapeSql; the fragments of a chunk are
                                // concatenated in one builder.
                                customsSb.Append(string.Format(" SELECT '{0}' AS COL1 UNION ALL", EscapeSql(b.GUID)));
                                // The item key is the declaration number followed by its list
                                // number left-padded with zeros to 3 characters, so list number
                                // "7" becomes "007".
                                customsItemSb.Append(string.Format(" SELECT '{0}' AS COL1 UNION ALL", EscapeSql(b.CusDXYDBH + b.Commoditylistnumbers.PadLeft(3, '0'))));
                                // Every 1000th declaration flushes both builders into their lists.
                                // Remove(0, 1) drops only the leading space, so 2500 declarations
                                // produce chunks of 1000, 1000 and 500 ids.
                                if (imax % 1000 != 0) continue;
                                customsIds.Add(customsSb.Remove(0, 1).ToString());
                                customsSb.Clear();
                                customsItemIds.Add(customsItemSb.Remove(0, 1).ToString());
                                customsItemSb.Clear();
                            }
                            // The remainder below 1000 is flushed here; without it, the last
                            // partial chunk would never be sent.
                            if (customsSb.Length > 0)
                            {
                                customsIds.Add(customsSb.Remove(0, 1).ToString());
                            }
                            if (customsItemSb.Length > 0)
                            {
                                customsItemIds.Add(customsItemSb.Remove(0, 1).ToString());
                            }
                            foreach (string ids in customsIds)
                            {
                                ldlpNos.Add(_wmInstance.Getcustum(ids));
                            }

                            //发票
                            var invoiceGroups = from a in matchingList.AsEnumerable()
                                                group a by new { a.FP_DM, a.FP_NO } into g
                                                from c in g
                                                select new { fp_dm = g.Key.FP_DM, fp_no = g.Key.FP_NO, amt = g.Sum(x => x.AMT) };
                            // invoiceGroups pairs each invoice key with the AMT summed over all
                            // matched rows for it, and emits that pair once per row, so an invoice
                            // matched by three rows is processed three times. z and m count
                            // fragments separately so each list is chunked at 1000 on its own.
                            int z = 0;
                            int m = 0;
                            foreach (var b in invoiceGroups)
                            {
                                // Invoices absent from the loaded list are skipped and appear in
                                // neither list.
                                var invoices = invoicesList.Where(a => a.FP_DM == b.fp_dm && a.FP_NO == b.fp_no);
                                if (!invoices.Any()) continue;
                                // An invoice goes to the first list when its amount minus the
                                // matched total is at most DIFF_AMT: an invoice of 1000 with 995
                                // matched and DIFF_AMT 10 gives 5 ≤ 10. A matched total above the
                                // invoice amount gives a negative difference and also lands here;
                                // larger gaps go to the dZ list.
                                if (invoices.First().AMT - b.amt <= invoices.First().DIFF_AMT)
                                {
                                    z++;
                                    invoiceSb.Append(string.Format(" SELECT '{0}' AS COL1 UNION ALL", EscapeSql(b.fp_dm + b.fp_no)));
                                    if (z % 1000 == 0)
                                    {
                                        invoiceIds.Add(invoiceSb.Remove(0, 1).ToString());
                                        invoiceSb.Clear();
                                    }
                                }
                                else
                                {
                                    m++;
                                    dZInvoiceSb.Append(string.Format(" SELECT '{0}' AS COL1 UNION ALL", EscapeSql(b.fp_dm + b.fp_no)));
                                    if (m % 1000 == 0)
                                    {
                                        dZInvoiceIds.Add(dZInvoiceSb.Remove(0, 1).ToString());
                                        dZInvoiceSb.Clear();
                                    }
                                }
                            }
                            // Both invoice builders are flushed after the loop, for the same
                            // reason as the declaration builders above.
                            if (invoiceSb.Length > 0)
                            {
                                invoiceIds.Add(invoiceSb.Remove(0, 1).ToString());
                            }
                            if (dZInvoiceSb.Length > 0)
                            {
                                dZInvoiceIds.Add(dZInvoiceSb.Remove(0, 1).ToString());
                            }

                            // Within-tolerance chunks go to GetInvoice as the first argument and
                            // the others as the second, each call with an empty string in the
                            // other position.
                            foreach (string ids in invoiceIds)
                            {
                                ldlpNos.Add(_wmInstance.GetInvoice(ids, ""));
                            }

                            foreach (string ids in dZInvoiceIds)
                            {
                                ldlpNos.Add(_wmInstance.GetInvoice("", ids));
                            }
                            // Every value returned by Getcustum, GetInvoice and GetLousytally is
                            // collected into ldlpNos and passed as one list to UpdateLedgerStatus.
                            foreach (string ids in customsItemIds)
                            {
                                ldlpNos.Add(_wmInstance.GetLousytally(ids));
                            }

                            if (ldlpNos.Count() > 0)
                            {
                                _wmInstance.UpdateLedgerStatus(ldlpNos);
                            }
                            // All lists and builders are emptied and released once the status
                            // update is done; none of them is used after this block.
                            EmptyGcList(ldlpNos);
                            ldlpNos = null;
                            customsSb.Clear();
                            customsSb = null;
                            EmptyGcList(customsIds);
                            customsIds = null;
                            customsItemSb.Clear();
                            customsItemSb = null;
                            EmptyGcList(customsItemIds);
                            customsItemIds = null;
                            invoiceSb.Clear();
                            invoiceSb = null;
                            EmptyGcList(invoiceIds);
                            invoiceIds = null;
                            dZInvoiceSb.Clear();
                            dZInvoiceSb = null;
                            EmptyGcList(dZInvoiceIds);
                            dZInvoiceIds = null;
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions from the rate, grouping, insert and status steps are rethrown
                        // unchanged and handled by the outer catch, which logs them and turns the
                        // ball red.
                        throw;
                    }

                    // The two checks below behave the same; returning here skips the result
                    // counts.
                    if (IsTokenCancellation(CancellationTokenNew)) return;
                    if (IsTokenCancellation(CancellationTokenNew)) return;

                    // The details are read back from storage rather than taken from cm and cs, so
                    // the counts cover every stored row for this DateOfIssue and Batch, including
                    // earlier runs.
                    var exportDetails = _wmInstance.SelectTssb<ExportDetailDeclarationEntity>();
                    var purchaseDetails = _wmInstance.SelectTsjh<PurchaseDetailDeclarationEntity>();
                    var currentExports = exportDetails.Where(a => a.SB_YM == DateOfIssue && a.SB_PC == Batch);
                    var currentPurchases = purchaseDetails.Where(a => a.SB_YM == DateOfIssue && a.SB_PC == Batch);
                    _exportDetailCount = currentExports.Count();
                    _purchaseDetailCount = currentPurchases.Count();

                    // Any stored export detail without a commodity code stops the run red. The
                    // message added here and the one for a missing LDLP_NO below are identical.
                    int noCodeCount = currentExports.Count(a => string.IsNullOrEmpty(a.CMCODE));
                    if (noCodeCount > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("流水账查询库中未读取的报关单数据(报关单表dbts_info)", "", BallColorEnum.Red, null));
                        return;
                    }
                    // A stored export detail without an LDLP_NO likewise ends the run red, before
                    // any green count is added.
                    int noLdlpCount = currentExports.Count(a => string.IsNullOrEmpty(a.LDLP_NO));
                    if (noLdlpCount > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("流水账查询库中未读取的报关单数据(报关单表dbts_info)", "", BallColorEnum.Red, null));
                        return;
                    }
                    // The green counts come from the fields set above and are shown only when both
                    // checks pass.
                    DataItems.Add(CreateData("出口明细：", _exportDetailCount + "条数据", BallColorEnum.Green, null));
                    DataItems.Add(CreateData("进货明细：", _purchaseDetailCount + "条数据", BallColorEnum.Green, null));
                }
                else
                {
                    if (IsTokenCancellation(CancellationTokenNew)) return;
                    // Only dbts_info rows with no rkrq value are counted here, and that count is
                    // stored in _exportDetailCount.
                    var dbts_infoList = _wmInstance.SelectDbts<dbts_info>();
                    var itemdbts_info = from i in dbts_infoList where i.rkrq == null select i;
                    _exportDetailCount = itemdbts_info.Count();
                    // Zero rows is reported with one message when IsSendSms is set and with a
                    // different message otherwise; the check below catches the second case.
                    if (_exportDetailCount == 0 && IsSendSms)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("程序中当前库中未发现未读取的报关单数据，请先进行报关单回执获取数据！", "", BallColorEnum.Red, null));
                        return;
                    }
                    if (_exportDetailCount < 1)//如果没有流水账才提示
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("程序中当前库中未发现未读取的流水账数据，请先进行保金台账获取数据！", "", BallColorEnum.Red, null));
                        return;
                    }

                    // Among the counted rows, any with no cjrq value stops the run red.
                    int dbts_infocount = itemdbts_info.Count(i => i.cjrq == null); //这是查库中的报关单未过数据
                    if (dbts_infocount > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("流水账查询库中未读取的报关单数据(报关单表dbts_info)", "", BallColorEnum.Red, null));
                        return;
                    }
                    // Rows with an empty ldlp_no reuse the same red message as the cjrq check.
                    int itemdBTSInfoCount = itemdbts_info.Count(i => string.IsNullOrEmpty(i.ldlp_no));
                    if (itemdBTSInfoCount > 0)
                    {
                        _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red);
                        DataItems.Add(CreateData("流水账查询库中未读取的报关单数据(报关单表dbts_info)", "", BallColorEnum.Red, null));
                        return;
                    }
                    // The green result shows the number of dbts_info rows counted above.
                    DataItems.Add(CreateData("数据比对完成；", _exportDetailCount + "条数据", BallColorEnum.Green, null));
                }

            }
            catch (Exception exp)
            {
                // Messages gathered before the failure are cleared, so the ball shows only
                // CatchErrorMsg.
                _ballColorEnum = SetBallColor(BallEntity5, BallColorEnum.Red); Log4Net.WriteError(exp, "流水账处理");
                DataItems.Clear();
                DataItems.Add(CreateData(CatchErrorMsg, "", BallColorEnum.Red, null));
            }
            finally
            {
                // After cancellation, the ball, caption and global state are all left untouched,
                // including any messages gathered so far.
                if (IsTokenCancellation(CancellationTokenNew) == false)
                {
                    BallEntity5.ItemsSource = DataItems;
                    ChangeBallActionAndColor(BallEntity5, ActionEnum.Finish, _ballColorEnum);
                    Captions = SetCaption(_ballColorEnum.ToString(), 0);
                    // The colour is read back from the ball rather than taken from _ballColorEnum.
                    // A red result cancels the shared CheckDataBase token and puts the global
                    // state control into its error state.
                    if (BallEntity5.GetString() == BallColorEnum.Red.ToString())
                    {
                        CancellationTokenSource_CooperateWithTask.Cancel(CheckDataBase.CancellationToken); IntegrationPlatViewModel.instance.GlobalStateUCInstance.Value = 0; IntegrationPlatViewModel.instance.GlobalStateUCInstance.ErrorState("自动导入失败，请检查");
                    }
                }
            }


        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: ab'c
        /// becomes ab''c. A null value goes through Convert.ToString, which gives an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
