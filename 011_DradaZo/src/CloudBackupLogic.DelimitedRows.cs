/*
 * Produces the two halves of a row statement for a DataTable. BuildDelimitedLine lists the column
 * names, and FormatRowValues(DataRow, bool) lists one row's values as literals. Both skip the same
 * columns in the same order, so the nth name lines up with the nth value. Both add a trailing part
 * unless noSuffix is true, so callers should pass the same flag to each. FindMatchingColumnValue
 * builds a list of column names with a mode filter shaped like the one that the other
 * FormatRowValues overload applies to values.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using Newtonsoft.Json;
using DradaZo;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data.SqlClient;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 云端备份逻辑
    /// </summary>
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Build a delimited line of the table's column names
        /// </summary>
        /// <param name="dt">DataTable whose columns are listed</param>
        /// <param name="noSuffix">If omit the trailing part or not</param>
        /// <returns>Delimited line</returns>
        private string BuildDelimitedLine(DataTable dt, bool noSuffix = false)
        {
            StringBuilder line = new StringBuilder();
            for (Int32 i = 0; i < dt.Columns.Count; ++i)
            {
                // Skip marker, auto-increment and tagged columns
                if (dt.Columns[i].ColumnName == GetStringResource(123676))
                    continue;
                if (dt.Columns[i].AutoIncrement)
                    continue;
                if (dt.Columns[i].Caption.IndexOf(GetStringResource(123694)) >= 0)
                    continue;
                if (dt.Columns[i].Caption.IndexOf(GetStringResource(123700)) != -1)
                    continue;

                // The separator resource string goes before every name except the first.
                if (line.Length != 0)
                    line.Append(GetStringResource(55544) + dt.Columns[i].ColumnName);
                else
                    line.Append(dt.Columns[i].ColumnName);
            }
            // The suffix is added even when no column qualifies, which gives a line that holds
            // only the suffix.
            if (!noSuffix)
                line.Append(GetStringResource(123706));

            return line.ToString();
        }

        /// <summary>
        /// Collect the names of the table's columns that match the given mode
        /// </summary>
        /// <param name="dt">DataTable whose columns are checked</param>
        /// <param name="mode">Mode deciding which columns are excluded</param>
        /// <param name="option">Option deciding whether the mode is applied</param>
        /// <returns>Delimited column names</returns>
        private string FindMatchingColumnValue(DataTable dt, string mode, string option = "")
        {
            string columns = "";
            for (Int32 i = 0; i < dt.Columns.Count; ++i)
            {
                string name = dt.Columns[i].ColumnName;
                // Names longer than ten characters are always left out, whatever the mode.
                if (name.Length > 10)
                    continue;

                // checkMode is false for any option other than empty or the one value tested here.
                // Under that value it is also false for index 0, so those columns skip the mode
                // filter.
                bool checkMode = option == "" || (option == GetStringResource(125934) && i > 0);
                if (checkMode)
                {
                    if (mode == GetStringResource(266210))
                    {
                        // Here a name that contains the marker is dropped only when it also ends
                        // with this branch's resource suffix. Other marked names are kept.
                        if (name.IndexOf(GetStringResource(125890)) > -1 && name.EndsWith(GetStringResource(125972)))
                            continue;
                        if (name == GetStringResource(125916))
                            continue;
                    }
                    else if (GetStringResource(125990).Contains(mode))
                    {
                        if (name.IndexOf(GetStringResource(125890)) > -1 && name.EndsWith(GetStringResource(126108)))
                            continue;
                        if (name == GetStringResource(125916))
                            continue;
                    }
                    else if (GetStringResource(126126).Equals(dt.TableName))
                    {
                        if (name.IndexOf(GetStringResource(125890)) > -1 && name.EndsWith(GetStringResource(126158)))
                            continue;
                        if (name == GetStringResource(125916))
                            continue;
                        if (dt.Columns[i].Caption.IndexOf(GetStringResource(123694)) != -1)
                            continue;
                    }
                    else
                    {
                        if (name.IndexOf(GetStringResource(125890)) > -1)
                            continue;
                        if (name == GetStringResource(125916))
                            continue;
                    }
                }

                if (dt.Columns[i].Caption.IndexOf(GetStringResource(123694)) >= 0)
                    continue;

                // Names are joined with the separator resource string. If no column qualifies, the
                // result is an empty string.
                if (columns != "")
                    columns = columns + GetStringResource(55544) + name;
                else
                    columns = name;
            }

            return columns;
        }

        /// <summary>
        /// Format the values of a DataRow as a delimited line, using the column types.
        /// </summary>
        /// <param name="fields">DataRow to be formatted</param>
        /// <param name="noSuffix">If omit the trailing user part or not</param>
        /// <returns>Formatted line</returns>
        private string FormatRowValues(DataRow fields, bool noSuffix = false)
        {
            StringBuilder sqon = new StringBuilder();
            DataTable dt = fields.Table;
            for (Int32 i = 0; i < dt.Columns.Count; ++i)
            {
                // Skip marker, auto-increment and tagged columns
                if (dt.Columns[i].ColumnName == GetStringResource(123676))
                    continue;
                if (dt.Columns[i].AutoIncrement)
                    continue;
                if (dt.Columns[i].Caption.IndexOf(GetStringResource(123694)) >= 0)
                    continue;
                if (dt.Columns[i].Caption.IndexOf(GetStringResource(123700)) != -1)
                    continue;

                // The separator goes before each value except the first. Because the skip tests
                // above match those in BuildDelimitedLine, the values stay in step with its names.
                if (sqon.Length > 0)
                    sqon.Append(GetStringResource(55544));

                Type type = dt.Columns[i].DataType;
                if (type == typeof(string))
                {
                    // Strings pass through DataSecurity.AntiSQLInject and then EscapeQuotes, and
                    // are wrapped in the delimiter resource string.
                    sqon.Append(GetStringResource(1654) + EscapeQuotes(DataSecurity.AntiSQLInject(fields[i].ToString())) + GetStringResource(1654));
                }
                else if (type == typeof(int) || type == typeof(long) || type == typeof(decimal))
                {
                    // In this case, no SQL Inject issues
                    if (fields[i].ToString() == "")
                        sqon.Append(GetStringResource(29904));
                    else
                        sqon.Append(fields[i].ToString());
                }
                else if (type == typeof(DateTime))
                {
                    // Empty values and dates of 1899 are written as null
                    if (DataSecurity.AntiSQLInject(fields[i].ToString()) == "" ||
                        DataSecurity.AntiSQLInject(fields[i].ToString()) == GetStringResource(123792))
                    {
                        sqon.Append(GetStringResource(123834));
                        continue;
                    }
                    // The sanitised text must parse as a date, otherwise Convert.ToDateTime
                    // throws. The value written is parsed again from the raw field and formatted
                    // with the resource format string.
                    DateTime d = Convert.ToDateTime(DataSecurity.AntiSQLInject(fields[i].ToString()));
                    if (d.Year == 1899)
                    {
                        sqon.Append(GetStringResource(123834));
                        continue;
                    }
                    sqon.Append(GetStringResource(1654) + Convert.ToDateTime(fields[i].ToString()).ToString(GetStringResource(45708)) + GetStringResource(1654));
                }
                else if (type == typeof(bool))
                {
                    // In this case, no SQL Inject issues
                    if (fields[i].ToString() == "")
                        sqon.Append(GetStringResource(123834));
                    else
                        sqon.Append(Convert.ToBoolean(fields[i]) ? "1" : "0");
                }
                else
                {
                    // Empty text gives the null resource string. Guid values are quoted, and any
                    // other type is written with ToString and no quotes.
                    if (fields[i].ToString() == "")
                        sqon.Append(GetStringResource(123834));
                    else if (type == typeof(Guid))
                        sqon.Append(GetStringResource(1654) + fields[i].ToString() + GetStringResource(1654));
                    else
                        sqon.Append(fields[i].ToString());
                }
            }
            // With the suffix, the row text ends with OSSParam.UserID placed between two resource
            // strings.
            if (!noSuffix)
                sqon.Append(GetStringResource(230096) + OSSParam.UserID + GetStringResource(1654));

            return sqon.ToString();
        }

    }
}
