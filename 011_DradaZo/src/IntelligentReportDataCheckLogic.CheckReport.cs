/*
 * Computes the figures of one check report for a declaration year-month and writes them in a
 * single SQL command. Three count DataSets from Get_tabNum, Get_tabCount and Get_tabPageCalculate
 * are read in turn, some record counts are turned into page counts, and a cumulative figure from
 * Get_ss_ytse_lj is added. A DataSet is read only when it has at least one table whose first table
 * has at least one row, and only that first row is used. Each DataSet is disposed in a finally
 * block even if reading it throws. Any value whose source is missing stays at its initial 0.
 */
namespace DradaZo
{
    using ETRIMP_BusinessLogic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using static DradaZo.DeclarationDataLogic;

    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// NoInlining keeps this method as its own frame, so it always appears in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildCheckReport(string sb_ym)
        {
            string tableName = GetResourceString(272);
            // Most page counts below use this page size of 20; the CalculatePageCount calls for
            // value14, value34, value12 and value16 pass 5 or 0 instead.
            int pageSize = 20;

            int value02 = 0;
            int value04 = 0;
            int value06 = 0;
            int value08 = 0;
            int value10 = 0;
            int value24 = 0;
            int value30 = 0;
            int value32 = 0;
            int value26 = 0;
            int value28 = 0;
            int value11 = 0;
            int value01 = 0;
            int value03 = 0;
            int value05 = 0;
            int value07 = 0;
            int value09 = 0;
            int value23 = 0;
            int value29 = 0;
            int value31 = 0;
            int value25 = 0;
            int value27 = 0;
            int value12 = 0;
            int value14 = 0;
            int value15 = 0;
            int value16 = 0;
            int value34 = 0;
            int value20 = 0;
            int value22 = 0;
            int value35 = 0;
            decimal value37 = new decimal(0);
            decimal value13 = new decimal(0);
            decimal value33 = new decimal(0);

            // Each CalculatePageCount call gets a page size, the table name from resource 272, a
            // column-name resource string and numberSet, and the result is stored in the matching
            // value field.
            DataSet numberSet = Get_tabNum(sb_ym);
            try
            {
                if (numberSet != null && GetCollectionCount(GetTables(numberSet)) > 0)
                {
                    if (GetCollectionCount(GetRows(GetTableAt(GetTables(numberSet), 0))) > 0)
                    {
                        value01 = CalculatePageCount(pageSize, tableName, GetResourceString(24370), numberSet);
                        value03 = CalculatePageCount(pageSize, tableName, GetResourceString(46764), numberSet);
                        value05 = CalculatePageCount(pageSize, tableName, GetResourceString(24470), numberSet);
                        value07 = CalculatePageCount(pageSize, tableName, GetResourceString(24712), numberSet);
                        value09 = CalculatePageCount(pageSize, tableName, GetResourceString(24762), numberSet);
                        value23 = CalculatePageCount(pageSize, tableName, GetResourceString(410242), numberSet);
                        value31 = CalculatePageCount(pageSize, tableName, GetResourceString(136032), numberSet);
                        CalculatePageCount(5, tableName, GetResourceString(126942), numberSet);
                        // value14 is the sum of two separate page counts, both with page size 5.
                        value14 = CalculatePageCount(5, tableName, GetResourceString(126942), numberSet) + CalculatePageCount(5, tableName, GetResourceString(410268), numberSet);
                        value34 = CalculatePageCount(5, tableName, GetResourceString(410290), numberSet);
                        value12 = CalculatePageCount(0, tableName, GetResourceString(410312), numberSet);
                        value16 = CalculatePageCount(0, tableName, GetResourceString(410328), numberSet);
                    }
                }
            }
            finally
            {
                if (numberSet != null)
                {
                    DisposeObject(numberSet);
                }
            }

            // countSet supplies raw counts from its first row; each field goes through ToString
            // and ParseInt.
            DataSet countSet = Get_tabCount(sb_ym);
            try
            {
                if (countSet != null && GetCollectionCount(GetTables(countSet)) > 0)
                {
                    if (GetCollectionCount(GetRows(GetTableAt(GetTables(countSet), 0))) > 0)
                    {
                        var row = GetRowAt(GetRows(GetTableAt(GetTables(countSet), 0)), 0);
                        value02 = ParseInt(GetRowField(row, GetResourceString(410344)).ToString());
                        value04 = ParseInt(GetRowField(row, GetResourceString(410368)).ToString());
                        value06 = ParseInt(GetRowField(row, GetResourceString(410392)).ToString());
                        value08 = ParseInt(GetRowField(row, GetResourceString(410416)).ToString());
                        value10 = ParseInt(GetRowField(row, GetResourceString(410440)).ToString());
                        value24 = ParseInt(GetRowField(row, GetResourceString(410464)).ToString());
                        value30 = 0;
                        value32 = ParseInt(GetRowField(row, GetResourceString(410488)).ToString());
                        value26 = ParseInt(GetRowField(row, GetResourceString(410512)).ToString());
                        value28 = ParseInt(GetRowField(row, GetResourceString(410536)).ToString());
                        value11 = ParseInt(GetRowField(row, GetResourceString(410560)).ToString());
                    }
                }
            }
            finally
            {
                if (countSet != null)
                {
                    DisposeObject(countSet);
                }
            }

            // This is a ceiling division. value26=45 gives 45/20=2 plus 1 for the remainder of 5,
            // so value25=3, while exactly 40 gives 2.
            value25 = value26 / pageSize + (value26 % pageSize > 0 ? 1 : 0);
            int pages;
            // One extra record is added before paging, and 0 stays 0. value28=19 gives 20/20=1
            // with no remainder, so 1 page, while value28=20 gives 21/20=1 plus 1 for the
            // remainder, so 2 pages.
            if (value28 > 0)
            {
                pages = (value28 + 1) / pageSize + ((value28 + 1) % pageSize > 0 ? 1 : 0);
            }
            else
            {
                pages = 0;
            }
            value27 = pages;

            DataSet pageSet = Get_tabPageCalculate(sb_ym);
            try
            {
                if (pageSet != null && GetCollectionCount(GetTables(pageSet)) > 0)
                {
                    if (GetCollectionCount(GetRows(GetTableAt(GetTables(pageSet), 0))) > 0)
                    {
                        var row = GetRowAt(GetRows(GetTableAt(GetTables(pageSet), 0)), 0);
                        // value12 and value16 are added onto the page counts taken from numberSet,
                        // so after this block each holds the total of both sources.
                        value12 += ParseInt(GetRowField(row, GetResourceString(410584)).ToString());
                        value15 = ParseInt(GetRowField(row, GetResourceString(410608)).ToString()) + ParseInt(GetRowField(row, GetResourceString(410634)).ToString());
                        value16 += ParseInt(GetRowField(row, GetResourceString(410660)).ToString());
                        // decimal.Parse throws a FormatException if the field is empty, which
                        // happens when the column is DBNull, or if it is not numeric.
                        value13 = decimal.Parse(GetRowField(row, GetResourceString(410684)).ToString());
                        value35 = ParseInt(GetRowField(row, GetResourceString(410712)).ToString());
                        value33 = decimal.Parse(GetRowField(row, GetResourceString(410736)).ToString());
                        value20 = ParseInt(GetRowField(row, GetResourceString(410764)).ToString());
                        value22 = ParseInt(GetRowField(row, GetResourceString(410792)).ToString());
                    }
                }
            }
            finally
            {
                if (pageSet != null)
                {
                    DisposeObject(pageSet);
                }
            }

            object maxTableName = GetResourceString(290);
            object maxColumnName = GetResourceString(24994);
            // The five condition pieces place the escaped sb_ym and the integer from its first
            // four characters between resource fragments. sb_ym must therefore have at least four
            // characters, or Substring throws.
            string[] conditionParts = new string[5];
            conditionParts[0] = GetResourceString(394390);
            conditionParts[1] = EscapeSqlValue(sb_ym);
            conditionParts[2] = GetResourceString(145970);
            conditionParts[3] = ParseInt(sb_ym.Substring(0, 4)).ToString();
            conditionParts[4] = GetResourceString(394410);
            // maxValue is the largest value of the resource-named column under this condition, and
            // it selects the row that Get_ss_ytse_lj reads.
            string maxValue = Get_MaxColumnValue((string)maxTableName, (string)maxColumnName, (string)ConcatArray(conditionParts));

            DataSet taxSet = Get_ss_ytse_lj(maxValue);
            try
            {
                if (taxSet != null && GetCollectionCount(GetTables(taxSet)) > 0)
                {
                    if (GetCollectionCount(GetRows(GetTableAt(GetTables(taxSet), 0))) > 0)
                    {
                        value37 = decimal.Parse(GetRowField(GetRowAt(GetRows(GetTableAt(GetTables(taxSet), 0)), 0), GetResourceString(410820)).ToString());
                    }
                }
            }
            finally
            {
                if (taxSet != null)
                {
                    DisposeObject(taxSet);
                }
            }

            // value36 is added to value37 and is also written as its own field. It is 0 here, so
            // value37 keeps the figure read from taxSet.
            decimal value36 = new decimal(0);
            value37 = value37 + value36;
            int value17 = 0;
            int value18 = 0;
            int value19 = 0;
            int value21 = 0;

            // Position alone ties each value to its slot in the command. Any reordering of the
            // Append calls shifts every later value into a different slot.
            StringBuilder builder = new StringBuilder();
            builder.Append(GetResourceString(410848));
            builder.Append(GetResourceString(410878));
            builder.Append(GetResourceString(94996));
            builder.Append(ConcatThree(GetResourceString(59790), EscapeSqlValue(sb_ym), GetResourceString(26024)));
            builder.Append(GetResourceString(95206));
            builder.Append(GetResourceString(410878));
            builder.Append(GetResourceString(410904));
            builder.Append(GetResourceString(95498));
            // A new Guid is generated on every call, so each run writes a new identifier,
            // formatted with the format string from resource 28594.
            builder.Append(ConcatThree(GetResourceString(1654), CreateGuid().ToString(GetResourceString(28594)), GetResourceString(30472)));
            builder.Append(ConcatThree(GetResourceString(1654), EscapeSqlValue(sb_ym), GetResourceString(30472)));
            // value01 to value37 are appended in numeric order, each followed by the same
            // separator fragment from resource 55544.
            builder.Append(ConcatTwo(value01, GetResourceString(55544)));
            builder.Append(ConcatTwo(value02, GetResourceString(55544)));
            builder.Append(ConcatTwo(value03, GetResourceString(55544)));
            builder.Append(ConcatTwo(value04, GetResourceString(55544)));
            builder.Append(ConcatTwo(value05, GetResourceString(55544)));
            builder.Append(ConcatTwo(value06, GetResourceString(55544)));
            builder.Append(ConcatTwo(value07, GetResourceString(55544)));
            builder.Append(ConcatTwo(value08, GetResourceString(55544)));
            builder.Append(ConcatTwo(value09, GetResourceString(55544)));
            builder.Append(ConcatTwo(value10, GetResourceString(55544)));
            builder.Append(ConcatTwo(value11, GetResourceString(55544)));
            builder.Append(ConcatTwo(value12, GetResourceString(55544)));
            builder.Append(ConcatTwo(value13, GetResourceString(55544)));
            builder.Append(ConcatTwo(value14, GetResourceString(55544)));
            builder.Append(ConcatTwo(value15, GetResourceString(55544)));
            builder.Append(ConcatTwo(value16, GetResourceString(55544)));
            builder.Append(ConcatTwo(value17, GetResourceString(55544)));
            builder.Append(ConcatTwo(value18, GetResourceString(55544)));
            builder.Append(ConcatTwo(value19, GetResourceString(55544)));
            builder.Append(ConcatTwo(value20, GetResourceString(55544)));
            builder.Append(ConcatTwo(value21, GetResourceString(55544)));
            builder.Append(ConcatTwo(value22, GetResourceString(55544)));
            builder.Append(ConcatTwo(value23, GetResourceString(55544)));
            builder.Append(ConcatTwo(value24, GetResourceString(55544)));
            builder.Append(ConcatTwo(value25, GetResourceString(55544)));
            builder.Append(ConcatTwo(value26, GetResourceString(55544)));
            builder.Append(ConcatTwo(value27, GetResourceString(55544)));
            builder.Append(ConcatTwo(value28, GetResourceString(55544)));
            builder.Append(ConcatTwo(value29, GetResourceString(55544)));
            builder.Append(ConcatTwo(value30, GetResourceString(55544)));
            builder.Append(ConcatTwo(value31, GetResourceString(55544)));
            builder.Append(ConcatTwo(value32, GetResourceString(55544)));
            builder.Append(ConcatTwo(value33, GetResourceString(55544)));
            builder.Append(ConcatTwo(value34, GetResourceString(55544)));
            builder.Append(ConcatTwo(value35, GetResourceString(55544)));
            builder.Append(ConcatTwo(value36, GetResourceString(55544)));
            builder.Append(ConcatTwo(value37, GetResourceString(55544)));
            builder.Append(GetResourceString(393048));
            builder.Append(GetResourceString(411652));
            // The whole statement is executed in one call through the same dataOperate used by the
            // queries above.
            ExecuteSqlCommand(dataOperate, builder.ToString());
        }
    }
}
