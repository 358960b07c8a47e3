// String extension calls the IntelligentReportDataCheckLogic piece `IntelligentReportDataCheckLogic.BaseTables.cs`
// makes (`where.IsNullOrWhiteSpace()`, `"...{0}...".FormatString(bgdNo)`) and that stand nowhere: written from those calls.
namespace DradaZo
{
    internal static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>the date the value reads as (IntelligentBussinessInformationCheckScore.LoadEntities calls it on its query text with the value read)</summary>
        public static System.DateTime ToDate(this string text, string value)
        {
            return System.Convert.ToDateTime(value);
        }
    }
}
