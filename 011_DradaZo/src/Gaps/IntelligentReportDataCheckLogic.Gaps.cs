// Helpers the IntelligentReportDataCheckLogic pieces call but that stand in none of them (declared
// here, typed and written as their call sites need).
using System;
using System.Data;
using ETRIMP_Common;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {

        private static decimal SubtractDecimal(decimal minuend, decimal subtrahend)
        {
            return minuend - subtrahend;
        }

        private static Guid CreateGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>Number of rows of the table that meet the condition (a where clause without "where").</summary>
        private static int GetTableCountWhere(DataOperate operate, string tableName, string where)
        {
            return operate.GetDataAmount(tableName, " where " + where);
        }

        /// <summary>The count a select count(*) statement returns.</summary>
        private static int GetCountInSql(DataOperate operate, string sql)
        {
            return Convert.ToInt32(operate.ExecuteScalar(sql));
        }

        /// <summary>Checks the database (server, or local when not on a server) through DataOperate.</summary>
        private static bool Schema_View(DataOperate operate, string dbPath)
        {
            return operate.DataOperateSchema_Viewsc(dbPath);
        }

        /// <summary>Checks the local database file through DataOperate.</summary>
        private static bool SchemaLocal_View(DataOperate operate, string dbPath)
        {
            return operate.DataOperateSchemaLocal_Viewsc(dbPath);
        }

        /// <summary>Runs one statement; the number of rows it changed.</summary>
        private static int ExecuteSqlCommand(DataOperate operate, string sql)
        {
            return operate.ExecuteSql(sql);
        }

        /// <summary>Number of rows of the table that meet the condition.</summary>
        private static int GetFilteredDataAmount(DataOperate operate, string tableName, string condition)
        {
            return operate.GetDataAmount(tableName, condition);
        }

        private static void sLog(string message)
        {
            CommonFunctions.WriteLog(message);
        }

        private static string ConcatTwo(object first, object second)
        {
            return string.Concat(first, second);
        }

        private static string ConcatThree(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        private static string ConcatArray(object[] parts)
        {
            return string.Concat(parts);
        }

        private static string CombineText(object first, object second)
        {
            return string.Concat(first, second);
        }

        private static string FormatText(object format, object arg)
        {
            return string.Format(Convert.ToString(format), arg);
        }

        private static string ToText(object value)
        {
            return Convert.ToString(value);
        }

        private static bool AreEqual(object left, object right)
        {
            return string.Equals(Convert.ToString(left), Convert.ToString(right));
        }

        private static bool TextEquals(string left, string right)
        {
            return string.Equals(left, right);
        }

        private static bool ContainsText(string text, string value)
        {
            return text != null && text.Contains(value);
        }

        private static DateTime ConvertToDateTime(object value)
        {
            return Convert.ToDateTime(value);
        }

        /// <summary>An amount cell as a decimal; empty or DBNull counts as 0.</summary>
        private static decimal ConvertAmount(object value)
        {
            string text = Convert.ToString(value);
            return string.IsNullOrEmpty(text) ? 0m : Convert.ToDecimal(text);
        }

        private static decimal RoundDecimal(decimal value)
        {
            return CommonFunctions.RoundDecimal(value);
        }

        /// <summary>Runs a query; the DataSet it returns.</summary>
        private static object QueryTable2(DataOperate operate, string sql)
        {
            return operate.Query(sql);
        }

        /// <summary>Runs a count query; its single value as a number (0 when empty).</summary>
        private static int GetDataAmount2(DataOperate operate, string sql)
        {
            object value = operate.ExecuteScalar(sql);
            return value == null || value == DBNull.Value || Convert.ToString(value) == "" ? 0 : Convert.ToInt32(value);
        }

        /// <summary>Row predicate: the row's column text equals the expected value.</summary>
        private sealed class RowFilter
        {
            public string ColumnName;
            public string ExpectedValue;

            public bool MatchesRow(DataRow row)
            {
                return Convert.ToString(row[ColumnName]) == ExpectedValue;
            }
        }
    }
}
