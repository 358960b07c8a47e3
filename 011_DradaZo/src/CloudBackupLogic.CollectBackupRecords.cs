/*
 * Turns the rows of one backup table into a list of SQL statements and runs them as one batch,
 * setting result from that run. The kind of statement depends on the table type wwlx. Each row
 * always adds one main statement, and for two types with rtSql set it also adds a second,
 * multi-part statement. After the loop, some types get table-level statements, some only when a
 * given column is absent. The caller must pass the same isFirst variable on every call, so that
 * the FormatBackupCount line leads only the first batch.
 */
using System.Collections.Generic;
using System.Data;

namespace DradaZo
{
    /// <summary>
    /// 云备份逻辑处理类
    /// </summary>
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// 收集备份记录并执行
        /// </summary>
        /// <param name="dtFileData"></param>
        /// <param name="wwlx"></param>
        /// <param name="result"></param>
        /// <param name="isFirst"></param>
        /// <param name="rtSql"></param>
        private void CollectBackupRecords(DataTable dtFileData, string wwlx, ref bool result, ref bool isFirst, bool rtSql = false)
        {
            // Statements are added in the order they must run: the count line first, then each
            // row's statements, then the table-level extras.
            List<string> strList = new List<string>();
            // isFirst is passed by ref and cleared here. Later calls that pass the same variable
            // skip the count line.
            if (isFirst)
            {
                isFirst = false;
                strList.Add(FormatBackupCount());
            }
            // The column list is built once and reused by every row in the else branch below. The
            // type handled at 306 rebuilds its own copy for each row instead.
            string headerLine = BuildDelimitedLine(dtFileData, false);

            // The count is read again on every pass. With zero rows no per-row statement is built,
            // but the table-level statements and ExecuteBatch after the loop still run.
            for (int i = 0; i < GetCollectionCount(GetTableRows(dtFileData)); i++)
            {
                // Reset for each row, so text built for an earlier row never leads the next row's
                // statement.
                string sql = string.Empty;
                DataRow dr = (DataRow)GetRowAt(GetTableRows(dtFileData), i);
                // Runs before any value of the row is read, so every later read sees the prepared
                // row.
                PrepareRow(dr);

                // Applies only when the restore type matches and either the database-list flag is
                // set or wwlx is one particular type. A null list leaves only the wwlx test.
                if (TextEquals(OSSParam.RestoreType, GetStringResource(266970))
                    && ((OSSParam.RestoreDataBaseList != null && OSSParam.RestoreDataBaseList[GetStringResource(267008)])
                        || StringEquals(GetStringResource(275160), wwlx)))
                {
                    string firstColumn = (string)CleanText(GetColumnAt(GetTableColumns(dtFileData), 0).ToString());
                    // Single quotes are doubled for use inside a SQL literal. For example, O'Neil
                    // becomes O''Neil.
                    string firstValue = ((string)CleanText(GetRowItem(dr, 0).ToString())).Replace("'", "''");
                    // If the first column's name or the row's first value is empty, nothing is
                    // built here and sql stays empty.
                    if (StringNotEquals(firstColumn, string.Empty) && StringNotEquals(firstValue, string.Empty))
                    {
                        sql = (string)ConcatArray(new string[]
                        {
                            GetStringResource(123496),
                            wwlx,
                            GetStringResource(30636),
                            firstColumn,
                            GetStringResource(44396),
                            firstValue,
                            GetStringResource(26024)
                        });
                    }
                }

                // For this type, sql is replaced, not extended, so anything the block above built
                // is dropped.
                if (StringEquals(GetStringResource(259800), wwlx))
                {
                    string values = "";
                    // Up to five columns are joined with no separator, and a null column is
                    // skipped. For example, "A", null, "B" gives "AB".
                    if (GetColumnValue(dr, GetStringResource(290)) != null)
                    {
                        values = (string)ConcatStrings(values, GetColumnValue(dr, GetStringResource(290)).ToString());
                    }
                    if (GetColumnValue(dr, GetStringResource(166590)) != null)
                    {
                        values = (string)ConcatStrings(values, GetColumnValue(dr, GetStringResource(166590)).ToString());
                    }
                    if (GetColumnValue(dr, GetStringResource(277218)) != null)
                    {
                        values = (string)ConcatStrings(values, GetColumnValue(dr, GetStringResource(277218)).ToString());
                    }
                    if (GetColumnValue(dr, GetStringResource(277232)) != null)
                    {
                        values = (string)ConcatStrings(values, GetColumnValue(dr, GetStringResource(277232)).ToString());
                    }
                    if (GetColumnValue(dr, GetStringResource(277254)) != null)
                    {
                        values = (string)ConcatStrings(values, GetColumnValue(dr, GetStringResource(277254)).ToString());
                    }
                    sql = (string)ConcatArray(new string[]
                    {
                        GetStringResource(276856),
                        wwlx,
                        GetStringResource(277276),
                        values,
                        GetStringResource(26024)
                    });
                }

                // This type also replaces sql, so the text from both blocks above is lost. Its
                // column list is rebuilt for each row and passed through PrepareText and a replace
                // before use.
                if (StringEquals(GetStringResource(277384), wwlx))
                {
                    sql = (string)ConcatThreeStrings(GetStringResource(277410), ((string)CleanText(GetRowItem(dr, 0).ToString())).Replace("'", "''"), GetStringResource(26024));
                    sql = (string)ConcatArray(new string[]
                    {
                        sql,
                        GetStringResource(277496),
                        (string)ReplaceText(PrepareText(BuildDelimitedLine(dtFileData, false)), GetStringResource(277548), GetStringResource(277566)),
                        GetStringResource(123338),
                        FormatRowValues(dr, false),
                        GetStringResource(59186)
                    });
                }
                else
                {
                    // Unlike the branch above, this one keeps whatever sql already holds as a
                    // prefix. A statement built at 252 or 273 therefore travels in the same entry
                    // as the row's insert.
                    sql = (string)ConcatArray(new string[]
                    {
                        sql,
                        GetStringResource(123304),
                        wwlx,
                        GetStringResource(123332),
                        headerLine,
                        GetStringResource(123338),
                        FormatRowValues(dr, false),
                        GetStringResource(59186)
                    });
                }
                // Each row adds exactly one entry here, even when the leading parts were empty.
                strList.Add(sql);

                // Runs only when the caller asks for rtSql and wwlx is one of two types. All five
                // parts are keyed on the row's first column and its quote-doubled first value.
                if ((StringEquals(GetStringResource(43058), wwlx) || StringEquals(GetStringResource(148158), wwlx)) && rtSql)
                {
                    string columnName = (string)CleanText(GetColumnAt(GetTableColumns(dtFileData), 0).ToString());
                    string columnValue = ((string)CleanText(GetRowItem(dr, 0).ToString())).Replace("'", "''");
                    string detailSql = string.Empty;
                    // detailSql starts empty, so the first part begins with the 67402 piece and
                    // each later part begins with the 43384 piece.
                    detailSql = (string)ConcatArray(new string[]
                    {
                        detailSql,
                        GetStringResource(67402),
                        wwlx,
                        GetStringResource(277584),
                        columnName,
                        GetStringResource(146290),
                        columnValue,
                        GetStringResource(278600)
                    });
                    detailSql = (string)ConcatArray(new string[]
                    {
                        detailSql,
                        GetStringResource(43384),
                        wwlx,
                        GetStringResource(278610),
                        columnName,
                        GetStringResource(146290),
                        columnValue,
                        GetStringResource(280386)
                    });
                    detailSql = (string)ConcatArray(new string[]
                    {
                        detailSql,
                        GetStringResource(43384),
                        wwlx,
                        GetStringResource(280400),
                        columnName,
                        GetStringResource(146290),
                        columnValue,
                        GetStringResource(278600)
                    });
                    detailSql = (string)ConcatArray(new string[]
                    {
                        detailSql,
                        GetStringResource(43384),
                        wwlx,
                        GetStringResource(280596),
                        columnName,
                        GetStringResource(146290),
                        columnValue,
                        GetStringResource(280386)
                    });
                    detailSql = (string)ConcatArray(new string[]
                    {
                        detailSql,
                        GetStringResource(43384),
                        wwlx,
                        GetStringResource(282370),
                        columnName,
                        GetStringResource(146290),
                        columnValue,
                        GetStringResource(278600)
                    });
                    // The five parts go in as one entry, placed right after the row's main
                    // statement.
                    strList.Add(detailSql);
                }
            }

            // Table-level extras are added once per call, after all rows, and only when the table
            // lacks the given column. A table that already has the column gets none.
            if ((StringEquals(GetStringResource(59606), wwlx) || StringEquals(GetStringResource(148002), wwlx))
                && !ColumnsContain(GetTableColumns(dtFileData), GetStringResource(125144)))
            {
                string tmpSql = string.Empty;
                // Six fragments are joined into one entry, so they run together as one batch item.
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(67402), wwlx, GetStringResource(282566));
                tmpSql = (string)ConcatStrings(tmpSql, GetStringResource(282710));
                tmpSql = (string)ConcatStrings(tmpSql, GetStringResource(282850));
                tmpSql = (string)ConcatStrings(tmpSql, GetStringResource(283120));
                tmpSql = (string)ConcatStrings(tmpSql, GetStringResource(283304));
                tmpSql = (string)ConcatStrings(tmpSql, GetStringResource(283436));
                strList.Add(tmpSql);
            }

            if ((StringEquals(GetStringResource(50858), wwlx) || StringEquals(GetStringResource(283582), wwlx))
                && !ColumnsContain(GetTableColumns(dtFileData), GetStringResource(68590)))
            {
                string tmpSql = string.Empty;
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(67402), wwlx, GetStringResource(283604));
                strList.Add(tmpSql);
            }

            if ((StringEquals(GetStringResource(166362), wwlx) || StringEquals(GetStringResource(148422), wwlx))
                && !ColumnsContain(GetTableColumns(dtFileData), GetStringResource(166798)))
            {
                string tmpSql = string.Empty;
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(67402), wwlx, GetStringResource(283674));
                strList.Add(tmpSql);
            }

            if ((StringEquals(GetStringResource(45050), wwlx) || StringEquals(GetStringResource(148136), wwlx))
                && !ColumnsContain(GetTableColumns(dtFileData), GetStringResource(268020)))
            {
                string tmpSql = string.Empty;
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(67402), wwlx, GetStringResource(283748));
                // Three parts, each led by the 43384 piece, are joined into a single entry.
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(43384), wwlx, GetStringResource(284210));
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(43384), wwlx, GetStringResource(285824));
                strList.Add(tmpSql);
            }

            // For these two types the fixed text is added no matter which columns the table has or
            // how many rows it holds.
            if (StringEquals(GetStringResource(261276), wwlx))
            {
                strList.Add(GetStringResource(285928));
            }

            if (StringEquals(GetStringResource(24824), wwlx))
            {
                strList.Add(GetStringResource(289466));
            }

            // Five types share one test of the same missing column and one appended statement.
            if ((StringEquals(GetStringResource(266418), wwlx)
                    || StringEquals(GetStringResource(68162), wwlx)
                    || StringEquals(GetStringResource(135114), wwlx)
                    || StringEquals(GetStringResource(266370), wwlx)
                    || StringEquals(GetStringResource(266392), wwlx))
                && !ColumnsContain(GetTableColumns(dtFileData), GetStringResource(300156)))
            {
                string tmpSql = string.Empty;
                tmpSql = (string)ConcatFourStrings(tmpSql, GetStringResource(67402), wwlx, GetStringResource(300176));
                strList.Add(tmpSql);
            }

            // result is overwritten by the batch outcome and its value on entry is not used. The
            // batch holds every entry in insertion order.
            result = ExecuteBatch(dataOperate, ToBatch(strList), wwlx);
        }
    }
}
