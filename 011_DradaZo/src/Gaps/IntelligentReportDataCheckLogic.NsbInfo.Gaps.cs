// Readers/writers of the VAT return (nsb_info) that IntelligentReportDataCheckLogic.NsbInfo calls but that stand in no piece.
// Written from their uses: InsertNsbInfo writes the amounts in the column order of the nsb_info table (002
// Entities.WM.RiskControlEntities.nsb_info: rmb_amt, rmb_amt_lj, bmzdkse, bmzdkse_lj, xxse, jxse, sqldse, jxsezc,
// ytse, cbse, ydkse, sdkse, ynse, qmldse, sb_flag), and GetNsbData works out ydkse, sdkse, ynse and qmldse as
// 034 VatViewModel does (ydkse = jxse + sqldse - jxsezc - ytse + cbse; sdkse = min(xxse, ydkse); ynse = xxse - sdkse;
// qmldse = ydkse - sdkse).
using DetailEntities.SC;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private static string GetSbYm(nsb_info nsb) { return nsb.sb_ym; }
        private static decimal GetBm(nsb_info nsb) { return nsb.rmb_amt; }
        private static decimal GetGe(nsb_info nsb) { return nsb.rmb_amt_lj; }
        private static decimal GetCz(nsb_info nsb) { return nsb.bmzdkse; }
        private static decimal GetKf(nsb_info nsb) { return nsb.bmzdkse_lj; }
        private static decimal GetSbTotal(nsb_info nsb) { return nsb.xxse; }
        private static decimal GetGt(nsb_info nsb) { return nsb.jxse; }
        private static decimal GetGr(nsb_info nsb) { return nsb.sqldse; }
        private static decimal GetMf(nsb_info nsb) { return nsb.jxsezc; }
        private static decimal GetQg(nsb_info nsb) { return nsb.ytse; }
        private static decimal GetQn(nsb_info nsb) { return nsb.cbse; }
        private static decimal GetSbNd(nsb_info nsb) { return nsb.ydkse; }
        private static decimal GetSbYd(nsb_info nsb) { return nsb.sdkse; }
        private static decimal GetKm(nsb_info nsb) { return nsb.ynse; }
        private static decimal GetOther(nsb_info nsb) { return nsb.qmldse; }
        private static string GetDr(nsb_info nsb) { return nsb.sb_flag; }

        /// <summary>The earlier period's cumulative declared amount.</summary>
        private static void SetPreviousTotal(nsb_info nsb, string value) { nsb.rmb_amt_lj = ConvertAmount(value); }
        /// <summary>The earlier period's cumulative deduction.</summary>
        private static void SetCollectTotalPeople(nsb_info nsb, string value) { nsb.bmzdkse_lj = ConvertAmount(value); }
        /// <summary>The carry-over of the earlier period.</summary>
        private static void SetInfoTotal(nsb_info nsb, string value) { nsb.sqldse = ConvertAmount(value); }
        private static void SetGtBalance(nsb_info nsb, decimal value) { nsb.ydkse = value; }
        private static void SetSbTotalRate(nsb_info nsb, decimal value) { nsb.sdkse = value; }
        private static void SetSbTotalBalance(nsb_info nsb, decimal value) { nsb.ynse = value; }
        private static void SetPeopleCountOn(nsb_info nsb, decimal value) { nsb.qmldse = value; }

        private static decimal AddAmount(decimal left, decimal right) { return left + right; }

        /// <summary>The deduction actually taken: the smaller of the output tax and the deductible amount.</summary>
        private static decimal CalculateRate(decimal outputTax, decimal deductible) { return System.Math.Min(outputTax, deductible); }
    }
}
