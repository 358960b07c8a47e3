/*
 * Static helpers for LINQ queries that match export customs declaration confirmations against
 * exchange rates, commodity codes, adjustment codes and declaration records. The predicates cast
 * each confirmation to CustomsDeclarationForExport and compare one of its fields with the paired
 * record. The selectors group amounts and build text messages. The one piece of shared state is a
 * lazily created sum delegate in falseLogic2Selector, which ReturnGroupDataLogic fills on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.CustomsDeclaration;
using DetailEntities.SC;
using DetailEntities.WM;
using Entities;
using ExchangeRateEntities;
using Entities.MatchingDocuments;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Keeps only the text after the last dot of the key, so "a.b.amt" gives "amt". A key with
        /// no dot gets LastIndexOf -1, which gives a start index of 0 and returns the whole key; a
        /// null key throws.
        /// </summary>
        private static string ConvertObjectToDbFieldString(KeyValuePair<string, string> uk) { return uk.Key.Substring(uk.Key.LastIndexOf('.') + 1); }

        private static string GetKeyLogic(KeyValuePair<string, string> ue) { return ue.Key; }

        private static string GetValueLogic(KeyValuePair<string, string> jh) { return jh.Value; }

        /// <summary>
        /// True only when cc has at least one element; it guards the First() calls that
        /// MatchingReasonLogic makes on the same shape of value.
        /// </summary>
        private static bool SendPlatformDeclLogic(bc<ExportDetailDeclarationEntity, IEnumerable<CustomsDeclarationForExportDataConfirms>> cm) { return cm.cc.Any(); }

        /// <summary>
        /// Builds a message with Chinese labels from the first element of cc: its rmb_amt, its
        /// usd_amt after a cast to CustomsDeclarationForExport, and c.tssb_ID in the third slot. It
        /// throws if cc is empty or if the first element is not a CustomsDeclarationForExport.
        /// </summary>
        private static string MatchingReasonLogic(bc<ExportDetailDeclarationEntity, IEnumerable<CustomsDeclarationForExportDataConfirms>> bf) { return string.Format("单证人民币统计金额:{0},单证美元统计金额:{1};商品美元金额:{2}", bf.cc.First().rmb_amt, ((CustomsDeclarationForExport)(bf.cc.First())).usd_amt, bf.c.tssb_ID); }

        private static bd<IGrouping<string, dbts_info>> ConvertLogic(IGrouping<string, dbts_info> dy)
        {
            return new bd<IGrouping<string, dbts_info>>(dy);
        }

        /// <summary>
        /// Checks that cc is not empty, which GetMatchNumber needs because it calls First() on it
        /// eight times.
        /// </summary>
        private static bool ObjectIsTrue(bc<hwcksb_info, IEnumerable<CustomsDeclarationForExportDataConfirms>> bc)
        {
            return bc.cc.Any();
        }

        /// <summary>
        /// Fills placeholders {0} to {7} of the resource format string from the first element of cc
        /// and from c.hwcksb_ID. Three of the values, usd_amt, yb_amt and ztsce's neighbours, come
        /// after a cast to CustomsDeclarationForExport. An empty cc makes First() throw
        /// InvalidOperationException.
        /// </summary>
        private static string GetMatchNumber(bc<hwcksb_info, IEnumerable<CustomsDeclarationForExportDataConfirms>> gm)
        {
            return string.Format(Properties.Resources.SMatchingDocumentsProcessingBLLReason,
                gm.cc.First().rmb_amt, ((CustomsDeclarationForExport)(gm.cc.First())).usd_amt,
                ((CustomsDeclarationForExport)(gm.cc.First())).yb_amt,
                gm.cc.First().ztsce, gm.cc.First().ts_amt,
                gm.cc.First().zssl, gm.cc.First().tsl, gm.c.hwcksb_ID);

        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateOriginalCurrencyRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// Matches a rate row when the month of lj_date, formatted as "yyyy-MM", equals sb_ym and
        /// the original currency code yb_bz equals bicode. No format provider is passed, so the
        /// current culture's calendar is used, and a row stored under another calendar's year would
        /// not match.
        /// </summary>
        private static bool IsOriginalCurrencyRateMatch(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return ((CustomsDeclarationForExport)pair.t1).lj_date.ToString("yyyy-MM") == pair.t2.sb_ym && ((CustomsDeclarationForExport)pair.t1).yb_bz == pair.t2.bicode;
        }

        /// <summary>
        /// Returns a new pair that holds the same t1 and t2 references; nothing is copied or
        /// changed.
        /// </summary>
        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectOriginalCurrencyRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateFixedCurrencyRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// This file has no match predicate for fixed-currency pairs, so any filter on them is
        /// applied by whoever builds the query.
        /// </summary>
        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectFixedCurrencyRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateFreightRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// Same month test as IsOriginalCurrencyRateMatch, but keyed on the freight currency field
        /// yf_bz.
        /// </summary>
        private static bool IsFreightRateMatch(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return ((CustomsDeclarationForExport)pair.t1).lj_date.ToString("yyyy-MM") == pair.t2.sb_ym && ((CustomsDeclarationForExport)pair.t1).yf_bz == pair.t2.bicode;
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectFreightRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateInsuranceRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// Same month test, keyed on the insurance currency field bf_bz.
        /// </summary>
        private static bool IsInsuranceRateMatch(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return ((CustomsDeclarationForExport)pair.t1).lj_date.ToString("yyyy-MM") == pair.t2.sb_ym && ((CustomsDeclarationForExport)pair.t1).bf_bz == pair.t2.bicode;
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectInsuranceRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateMiscFeeRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// Same month test, keyed on the miscellaneous fee currency field zf_bz.
        /// </summary>
        private static bool IsMiscFeeRateMatch(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return ((CustomsDeclarationForExport)pair.t1).lj_date.ToString("yyyy-MM") == pair.t2.sb_ym && ((CustomsDeclarationForExport)pair.t1).zf_bz == pair.t2.bicode;
        }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectMiscFeeRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }

        /// <summary>
        /// Turns one group into its key, the sum of rmb_amt over the group, and the group's element
        /// count. For example, three confirmations of 100, 250 and 50 under one key give a sum of
        /// 400 and a count of 3. The group is enumerated twice, once for Sum and once for Count.
        /// </summary>
        private static bf<string, decimal, int> ReturnGroupDataLogic(IGrouping<string, CustomsDeclarationForExportDataConfirms> ek)
        {
            string key = ek.Key;
            IGrouping<string, CustomsDeclarationForExportDataConfirms> group = ek;
            // Creates the delegate only on the first call and stores it in a static field, so
            // later calls reuse the same instance.
            if (falseLogic2Selector == null)
            {
                falseLogic2Selector = new Func<CustomsDeclarationForExportDataConfirms, decimal>(FalseLogic2);
            }
            return new bf<string, decimal, int>(key, group.Sum(falseLogic2Selector), ek.Count());
        }

        /// <summary>
        /// The parameter is typed object, so it is cast back; any other type throws
        /// InvalidCastException.
        /// </summary>
        private static decimal FalseLogic2(object ek) { return ((CustomsDeclarationForExportDataConfirms)ek).rmb_amt; }

        private static bg<string, IGrouping<string, CustomsDeclarationForExportDataConfirms>> GroupByKeyLogic(IGrouping<string, CustomsDeclarationForExportDataConfirms> lg)
        {
            return new bg<string, IGrouping<string, CustomsDeclarationForExportDataConfirms>>(lg.Key, lg);
        }

        private static bh<IGrouping<string, CustomsDeclarationForExportDataConfirms>> GroupListFalse(IGrouping<string, CustomsDeclarationForExportDataConfirms> ha) { return new bh<IGrouping<string, CustomsDeclarationForExportDataConfirms>>(ha); }

        private static bi<CustomsDeclarationForExportDataConfirms, AdjustmentCommodityCode> CreateAdjustmentCommodityPair(CustomsDeclarationForExportDataConfirms confirm, AdjustmentCommodityCode adjustment)
        {
            return new bi<CustomsDeclarationForExportDataConfirms, AdjustmentCommodityCode>(confirm, adjustment);
        }

        /// <summary>
        /// Replaces the adjustment record with just its tz_cmcode and tz_cmname, next to the
        /// original confirmation.
        /// </summary>
        private static bj<CustomsDeclarationForExportDataConfirms, string, string> ObjectToListLogic(bi<CustomsDeclarationForExportDataConfirms, AdjustmentCommodityCode> gk) { return new bj<CustomsDeclarationForExportDataConfirms, string, string>(gk.dt1, gk.dt2.tz_cmcode, gk.dt2.tz_cmname); }

        private static bi<CustomsDeclarationForExportDataConfirms, CommodityCode> CreateCommodityCodePair(CustomsDeclarationForExportDataConfirms confirm, CommodityCode commodity)
        {
            return new bi<CustomsDeclarationForExportDataConfirms, CommodityCode>(confirm, commodity);
        }

        /// <summary>
        /// Both bounds are inclusive, so an lj_date equal to st_date or to end_date is inside the
        /// period. The comparison uses the full DateTime, so a time part after midnight on end_date
        /// falls outside the period.
        /// </summary>
        private static bool IsInCommodityCodePeriod(bi<CustomsDeclarationForExportDataConfirms, CommodityCode> pair)
        {
            return ((CustomsDeclarationForExport)pair.dt1).lj_date >= pair.dt2.st_date && ((CustomsDeclarationForExport)pair.dt1).lj_date <= pair.dt2.end_date;
        }

        /// <summary>
        /// Cuts zssl_set to its first two characters when it is longer: "13%" becomes "13", while
        /// "9" or "13" stay as they are. The value of cmtsl passes through unchanged; a null
        /// zssl_set throws.
        /// </summary>
        private static bk<CustomsDeclarationForExportDataConfirms, string, decimal> SelectCommodityRebateRate(bi<CustomsDeclarationForExportDataConfirms, CommodityCode> pair)
        {
            return new bk<CustomsDeclarationForExportDataConfirms, string, decimal>(pair.dt1, pair.dt2.zssl_set.Length > 2 ? pair.dt2.zssl_set.Substring(0, 2) : pair.dt2.zssl_set, pair.dt2.cmtsl);
        }

        private static bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport> RatifyNumberDesc(CustomsDeclarationForExportDataConfirms confirm, CustomsDeclarationForExport declaration) { return new bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport>(confirm, declaration); }

        /// <summary>
        /// Compares the confirmation's bgd_no with the declaration's bgd_no turned into a string,
        /// using ordinal and case-sensitive string equality, so leading zeros or whitespace on
        /// either side prevent a match.
        /// </summary>
        private static bool GetNumberDescTrue(bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport> jh) { return ((CustomsDeclarationForExport)jh.t3).bgd_no == jh.t4.bgd_no.ToString(); }

        /// <summary>
        /// Rebuilds the pair from its own t3 and t4, which keeps the same references.
        /// </summary>
        private static bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport> RatifyRefresh(bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport> bg) { return new bl<CustomsDeclarationForExportDataConfirms, CustomsDeclarationForExport>(bg.t3, bg.t4); }

        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> CreateDeclarationRatePair(CustomsDeclarationForExportDataConfirms confirm, HlCodeEntity rate)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(confirm, rate);
        }

        /// <summary>
        /// Like the fixed-currency pairs, declaration rate pairs have no month or currency
        /// predicate in this file; this only re-wraps t1 and t2.
        /// </summary>
        private static be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> SelectDeclarationRatePair(be<CustomsDeclarationForExportDataConfirms, HlCodeEntity> pair)
        {
            return new be<CustomsDeclarationForExportDataConfirms, HlCodeEntity>(pair.t1, pair.t2);
        }
    }
}
