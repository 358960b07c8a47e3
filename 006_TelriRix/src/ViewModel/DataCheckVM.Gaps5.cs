/*
 * Supplies key selectors, pair builders, filters and result types for joining confirmed export
 * lines with adjustment rows and with commodity code rows. Adjustment rows pair on cmcode and are
 * kept only for the line's own bgd_no, giving AdjustmentCodes with the replacement tz_cmcode and
 * tz_cmname. Commodity rows pair once on cmcode, keeping lines that carry a code, and once on
 * cmname. Both passes give CommodityValues, which expose the commodity's name, unit, zssl and tsl.
 * AdjustmentCodes copies the two strings when built, while CommodityValues reads the line and
 * commodity each time a member is called.
 */
using System.Collections.Generic;
using Entities;
using Entities.MatchingDocuments;
using TelriRix.Model;
using DeclarationPairs;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // The commodity passes of RunDataChecks (declared nowhere): the confirmed lines join the
        // adjustment list and the commodity code table on the commodity code (the exact pass) and on
        // the commodity name (the fallback pass).

        private static string GetConfirmAdjustKey(CustomsDeclarationForExportDataConfirm e) { return e.cmcode; }
        private static string GetAdjustmentKey(AdjustmentCommodityCode a) { return a.cmcode; }

        private static DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, AdjustmentCommodityCode> JoinConfirmAdjustment(CustomsDeclarationForExportDataConfirm e, AdjustmentCommodityCode a)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, AdjustmentCommodityCode>(e, a);
        }

        /// <summary>an adjustment applies to the lines of its own customs number</summary>
        private static bool IsAdjustmentMatch(DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, AdjustmentCommodityCode> e)
        {
            // A line paired on cmcode with an adjustment from another declaration is dropped here;
            // for example, the same cmcode with bgd_no A against B gives false.
            return e.GetFirst().bgd_no == e.GetSecond().bgd_no;
        }

        private static AdjustmentCodes SelectAdjustmentCodes(DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, AdjustmentCommodityCode> e)
        {
            // Only the replacement code and name are taken from the adjustment. The line object
            // itself is kept, so later changes to it show through GetFirst.
            return new AdjustmentCodes(e.GetFirst(), e.GetSecond().tz_cmcode, e.GetSecond().tz_cmname);
        }

        /// <summary>
        /// There are two key pairs, cmcode for the exact pass and cmname for the fallback pass.
        /// </summary>
        private static string GetConfirmCommodityKey(CustomsDeclarationForExportDataConfirm e) { return e.cmcode; }
        private static string GetCommodityKey(CommodityCode c) { return c.cmcode; }
        private static string GetConfirmCommodityTextKey(CustomsDeclarationForExportDataConfirm e) { return e.cmname; }
        private static string GetCommodityTextKey(CommodityCode c) { return c.cmname; }

        private static DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode> JoinConfirmCommodity(CustomsDeclarationForExportDataConfirm e, CommodityCode c)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode>(e, c);
        }

        /// <summary>
        /// This builds the same pair as JoinConfirmCommodity. The name pass's result differs only
        /// in which keys brought the two sides together.
        /// </summary>
        private static DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode> JoinConfirmCommodityText(CustomsDeclarationForExportDataConfirm e, CommodityCode c)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode>(e, c);
        }

        /// <summary>the exact pass takes the lines that carry a commodity code</summary>
        private static bool IsCommodityMatch(DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode> e)
        {
            // Only the line's code is tested, so a line with a null or empty cmcode is left out
            // even if a commodity row also has an empty code.
            return !string.IsNullOrEmpty(e.GetFirst().cmcode);
        }

        private static CommodityValues SelectCommodityValues(DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode> e)
        {
            return new CommodityValues(e.GetFirst(), e.GetSecond());
        }

        private static CommodityValues SelectCommodityTextValues(DeclarationCommodityJoin<CustomsDeclarationForExportDataConfirm, CommodityCode> e)
        {
            // This gives the same result as SelectCommodityValues.
            return new CommodityValues(e.GetFirst(), e.GetSecond());
        }

        private sealed class AdjustmentCodes
        {
            /// <summary>
            /// GetSecond and GetThird return the strings captured at construction, the adjustment's
            /// tz_cmcode and tz_cmname.
            /// </summary>
            private readonly CustomsDeclarationForExportDataConfirm line;
            private readonly string code;
            private readonly string name;

            public AdjustmentCodes(CustomsDeclarationForExportDataConfirm line, string code, string name)
            {
                this.line = line;
                this.code = code;
                this.name = name;
            }

            public CustomsDeclarationForExportDataConfirm GetFirst() => line;
            public string GetSecond() => code;
            public string GetThird() => name;
        }

        /// <summary>a confirmed line with its commodity's name, unit, tax rate (zssl) and refund rate (tsl)</summary>
        private sealed class CommodityValues
        {
            /// <summary>
            /// Both fields hold references, so every member reads the line or commodity at call
            /// time, and a null commodity throws on the first read of its members.
            /// </summary>
            private readonly CustomsDeclarationForExportDataConfirm line;
            private readonly CommodityCode commodity;

            public CommodityValues(CustomsDeclarationForExportDataConfirm line, CommodityCode commodity)
            {
                this.line = line;
                this.commodity = commodity;
            }

            public string id => line.ckbgd_ID;
            public string cmname => commodity.cmname;
            public string cmunit => commodity.cmunit;
            public CustomsDeclarationForExportDataConfirm GetFirst() => line;
            public CustomsDeclarationForExportDataConfirm GetKey() => line;
            /// <summary>
            /// GetFifth and GetValue both return zssl as a string, and GetSixth and GetTag both
            /// return tsl as a decimal, so each pair is one value under two names.
            /// </summary>
            public string GetFifth() => commodity.zssl;
            public string GetValue() => commodity.zssl;
            public decimal GetSixth() => commodity.tsl;
            public decimal GetTag() => commodity.tsl;
        }
    }
}
