/*
 * Builds the list of printable reports and their row counts. For each table in _printSqlList it
 * composes a count query, using either the foreign rule or the chapter rule, runs it, and stores
 * the result as a PrintCollectionEntity in _printList. Two keys instead take their count from the
 * query of the ETRIMP_CTG_DDBG entry built earlier, so they depend on the iteration order of
 * _printSqlList. The first non-empty report is marked as waiting, and PrintList puts reports with
 * rows ahead of empty ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ReportPrintViewModel : ObservableObject
    {
        #region 打印并获取数据列表

    public void GetPrintDataListInfo()
        {

            bool IsShowWait = true;
            // Cleared first because later keys look up entries added earlier in this same pass,
            // and stale entries would otherwise be matched.
            _printList.Clear();
            foreach (KeyValuePair<string, string> item in _printSqlList)
            {

                int resultCount = 0;

                string sql = string.Empty;
                // Foreign mode filters with tipCheckDyForeign; the chapter and GetKuaFenSql
                // filters apply only in the other branch.
                if (IsForeign)
                {
                    if (item.Key == "ETRIMP_BWPSBB")
                    {
                        sql = (string)DataBase.QueryTableCount_WM("ETRIMP_TSBB", RelationTable(item.Key), "");

                        // The filter is spliced in just before the marker text, and only when the
                        // generated SQL contains it; otherwise the query runs unfiltered.
                        if (sql.Contains("现场资料"))
                        {
                            sql = sql.Substring(0, sql.IndexOf("现场资料"))
                                + " and " + tipCheckDyForeign(item.Key)
                                + sql.Substring(sql.IndexOf("现场资料"));
                        }
                    }
                    else
                    {
                        sql = (string)DataBase.QueryTableCount_WM("", RelationTable(item.Key), " and " + tipCheckDyForeign(item.Key));
                    }

                }
                else
                {
                    if (item.Key == "ETRIMP_CX_BATCH")
                    {

                        // Reuses the query of the ETRIMP_CTG_DDBG entry, which must already have
                        // been added in this loop; First throws if it is absent.
                        var query = from e in _printList
                                    where e.PrintTableName == "ETRIMP_CTG_DDBG"
                                    select e;
                        DataSet batchDs = DataBase.QueryTableDs(query.First().PrintSql);
                        try
                        {
                            if (batchDs != null && batchDs.Tables.Count > 0)
                            {
                                // Counts only rows whose memo length, as measured by GetStringLen,
                                // exceeds 20, so memos of lengths 10, 25 and 30 give 2.
                                var memoRows = batchDs.Tables[0].AsEnumerable().Where(e => CommonFunctions.GetStringLen(e.Field<string>("memo")) > 20);
                                if (memoRows == null || memoRows.ToList().Count() <= 0)
                                {
                                    // continue adds no entry for this key, so the report is left
                                    // out rather than shown with zero; the finally block still
                                    // disposes the DataSet.
                                    continue;
                                }
                                resultCount = memoRows.ToList().Count();
                            }
                            else
                            {
                                continue;
                            }
                        }
                        finally
                        {
                            if (batchDs != null)
                            {
                                batchDs.Dispose();
                            }
                        }
                    }
                    else if (item.Key == "ETRIMP_QUERY_PRINT_SFJS")
                    {
                        var query = from e in _printList
                                    where e.PrintTableName == "ETRIMP_CTG_DDBG"
                                    select e;
                        DataSet sfjsDs = DataBase.QueryTableDs(query.First().PrintSql);
                        try
                        {
                            if (sfjsDs != null && sfjsDs.Tables.Count > 0)
                            {
                                resultCount = sfjsDs.Tables[0].Rows.Count;
                            }
                            // The total is the CTG_DDBG row count plus these rows, e.g. 4 + 3 = 7.
                            DataSet irgcDs = DataBase.Gethwck_qqsq_rep2("ETRIMP_WELDING_TEST_LIST_NO_TASK", QueryChapterSql);
                            try
                            {
                                if (irgcDs != null && irgcDs.Tables.Count > 0)
                                {
                                    resultCount += irgcDs.Tables[0].Rows.Count;
                                }
                            }
                            finally
                            {
                                if (irgcDs != null)
                                {
                                    irgcDs.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            if (sfjsDs != null)
                            {
                                sfjsDs.Dispose();
                            }
                        }
                    }

                    // Still runs for the two keys above, so their PrintSql is the
                    // QueryTableCount_SC text even though their count came from the DataSets.
                    string relationTable = RelationTable(item.Key);
                    if (item.Key == "ETRIMP_WELDING_TEST_LIST")
                    {
                        sql = (string)DataBase.QueryTableCount_SC(relationTable, "", "");

                        // QueryChapterSql is wrapped in parentheses and inserted before the marker
                        // text instead of being passed as an argument.
                        if (sql.Contains("现场资料"))
                        {
                            sql = sql.Substring(0, sql.IndexOf("现场资料"))
                                + "(" + QueryChapterSql + ")"
                                + sql.Substring(sql.IndexOf("现场资料"));
                        }
                    }
                    else
                    {
                        sql = (string)DataBase.QueryTableCount_SC(relationTable, QueryChapterSql, GetKuaFenSql(relationTable));
                    }
                }

                // The two special keys already have their counts, so their SQL is not executed
                // here.
                if (item.Key != "ETRIMP_CX_BATCH" && item.Key != "ETRIMP_QUERY_PRINT_SFJS")
                {
                    resultCount = DataBase.QueryTableCount(sql);
                }


                PrintCollectionEntity model = new PrintCollectionEntity();
                model.PrintTableName = item.Key;
                model.PrintTableText = item.Value;
                model.PrintDataRowsCount = resultCount;
                model.PrintSql = sql;
                //如果数据行数大于0则优先展现
                if (IsShowWait && resultCount > 0)
                {
                    // Only the first report with rows, in _printSqlList order, gets Wait; every
                    // later one gets Null.
                    model.PrintShowCurrentProgress = ShowCurrentProgress.Wait;
                    IsShowWait = false;
                }
                else
                {
                    model.PrintShowCurrentProgress = ShowCurrentProgress.Null;
                }


                // Visibility is set only for non-empty reports when BuildPreviewReportImage is
                // off; otherwise it keeps the entity's default.
                if (!BuildPreviewReportImage && resultCount > 0)
                {
                    model.PrintIsPreview = Visibility.Visible;
                }

                _printList.Add(model);
            }

            // OrderBy on a bool puts false first and is stable, so counts 0, 5, 0, 3 become 5, 3,
            // 0, 0 with ties kept in their original order.
            PrintList = new ObservableCollection<PrintCollectionEntity>(_printList.OrderBy(e => e.PrintDataRowsCount == 0).ToList());


        }

        #endregion
    }
}
