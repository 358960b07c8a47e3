// Helpers the DeclarationDataLogic pieces call but that stand in none of them (declared here,
// typed and written as their call sites need).
using System;
using EvmeBex;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        private static int ParseToInt(string text)
        {
            int value;
            return int.TryParse((text ?? string.Empty).Trim(), out value) ? value : 0;
        }

        private static bool ParseStringToBool(string text)
        {
            bool value;
            if (bool.TryParse(text, out value)) return value;
            return ParseToInt(text) != 0;
        }

        private static int FindStringIndex(string text, string value)
        {
            return text == null ? -1 : text.IndexOf(value, StringComparison.Ordinal);
        }

        private static bool StringContains(string value, string text)
        {
            return text != null && text.Contains(value);
        }

        private static object FormatTwoArgs(object format, object first, object second)
        {
            return string.Format(Convert.ToString(format), first, second);
        }

        private static string FormatString(object format, object arg)
        {
            return string.Format(Convert.ToString(format), arg);
        }

        /// <summary>Runs a query; the DataSet it returns.</summary>
        private static object QueryDataSet(DataOperate operate, object sql)
        {
            return operate.Query(Convert.ToString(sql));
        }

        /// <summary>Runs a query; its first value ("" when there is none).</summary>
        private static object ExecuteScalarQuery(DataOperate operate, string sql)
        {
            return operate.ExecuteScalar(sql) ?? string.Empty;
        }

        /// <summary>Runs a count query; its value as a number (0 when empty).</summary>
        private static int GetDataCount(DataOperate operate, string sql)
        {
            return ParseToInt(Convert.ToString(operate.ExecuteScalar(sql)));
        }
    }
}
