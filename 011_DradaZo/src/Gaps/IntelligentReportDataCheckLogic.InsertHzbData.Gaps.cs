// Helpers IntelligentReportDataCheckLogic.InsertHzbData (InsertHzbData, the summary table of the refund calculation) calls but that
// stand in no piece; written from their uses. The readers of the refund calculation (GlobalSystemParam.CommonTshzCalEntiy)
// take its fields in the roles .CalculateTshzb/.TshzFbData give them: the cumulative output-tax adjustment (zzsxselj), the cumulative
// deduction (zzsbddklj), the ending carry-over (qmldse) and the period text (sq_ym).
using System;
using ETRIMP_Common;
using Entities.SC;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>Number of rows of the table that meet the condition.</summary>
        private static int GetConditionalDataAmount(DataOperate operate, string tableName, string condition)
        {
            return operate.GetDataAmount(tableName, condition);
        }

        private static string ConcatValues(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        private static decimal AddDecimal(decimal left, decimal right)
        {
            return left + right;
        }

        private static decimal GetTshzAdjustValue(TshzCalEntity entity) { return entity.zzsxselj; }
        private static decimal GetNoYbnsrZxgmValue(TshzCalEntity entity) { return entity.zzsbddklj; }
        private static decimal GetTshzExtraValue(TshzCalEntity entity) { return entity.qmldse; }
        private static string GetTshzCalText(TshzCalEntity entity) { return entity.sq_ym; }
    }

    /// <summary>Error log of the declaration steps (written from its one use: the exception and a message).</summary>
    internal static class YCSBConsole
    {
        internal static void WriteErrorLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
