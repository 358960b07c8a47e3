/*
 * Fills in missing name and unit columns of a DataTable from the lookup table that GetCmInfoTable
 * returns, and checks for item updates through uhuddlyWoD. CmInfo_Cl matches rows by code in three
 * passes: first on code plus a type column, then on code plus an area column, and finally on code
 * alone. Each pass calls dt.Select(filter) again. When the filter is non-empty, rows that an
 * earlier pass filled drop out of later passes. UpdateXxbqCheck reads two counts from the first
 * result row and posts a notice when the second count is positive.
 */
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ElraDor.Helper;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel:ObservableObject
    {
        /// <summary>
        /// 加载情报项目
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cmName"></param>
        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            // The lookup rows are read by cmcode, cmname, cmunit and whichever type or area column
            // is matched. Field<string> throws if any of these columns is missing from the lookup
            // table.
            DataTable cmInfoTable = GetCmInfoTable();
            string filter = string.Empty;
            // With the default cmName, the filter picks rows still lacking a name or unit. With no
            // cmname column the filter stays empty, and Select("") returns every row, so all rows
            // get overwritten.
            if (cmName == "cmcode")
            {
                if (dt.Columns.Contains("cmname") && dt.Columns.Contains("cmunit"))
                {
                    filter = "cmname is null or cmunit is null";
                }
                else if (dt.Columns.Contains("cmname"))
                {
                    filter = "cmname is null";
                }
            }
            else if (dt.Columns.Contains("cmname1"))
            {
                // cmName is put into the filter expression as a column name, so it must name a
                // column of dt.
                filter = "cmname1 is null and " + cmName + " is not null";
            }

            // Only the first present column in this order is used. If none is present, the
            // type-specific pass is skipped.
            string keyColumn = string.Empty;
            if (dt.Columns.Contains("taskdatetype"))
            {
                keyColumn = "taskdatetype";
            }
            else if (dt.Columns.Contains("datatype"))
            {
                keyColumn = "datatype";
            }
            else if (dt.Columns.Contains("reporttype"))
            {
                keyColumn = "reporttype";
            }

            if (keyColumn != "")
            {
                // A row matches only when both its code and its type value equal those of a lookup
                // row. For example, a row (code "A", datatype "1") gets the name from lookup (A,
                // 1) rather than from (A, 2).
                var keyRows = from source in dt.Select(filter).AsEnumerable()
                              join cmInfo in cmInfoTable.AsEnumerable()
                                  on source.Field<string>(cmName) equals cmInfo.Field<string>("cmcode")
                              where source.Field<string>(keyColumn) == cmInfo.Field<string>(keyColumn)
                              select new
                              {
                                  source,
                                  cmname = cmInfo.Field<string>("cmname"),
                                  cmunit = cmInfo.Field<string>("cmunit")
                              };
                // If several lookup rows match one source row, each is written in turn, so the
                // last match wins. A null lookup name leaves the row null, and the next pass
                // retries it.
                foreach (var r in keyRows)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                        {
                            r.source.SetField("cmname", r.cmname);
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            r.source.SetField("cmunit", r.cmunit);
                        }
                    }
                    else if (dt.Columns.Contains("cmname1"))
                    {
                        r.source.SetField("cmname1", r.cmname);
                    }
                }
            }

            // The area pass uses the same priority rule: xzqid is used before areacode.
            string secondColumn = string.Empty;
            if (dt.Columns.Contains("xzqid"))
            {
                secondColumn = "xzqid";
            }
            else if (dt.Columns.Contains("areacode"))
            {
                secondColumn = "areacode";
            }

            if (secondColumn != "")
            {
                // Selecting again with the same filter means that, for a non-empty filter, only
                // rows the type pass left empty are matched here by code and area.
                var secondRows = from source in dt.Select(filter).AsEnumerable()
                                 join cmInfo in cmInfoTable.AsEnumerable()
                                     on source.Field<string>(cmName) equals cmInfo.Field<string>("cmcode")
                                 where source.Field<string>(secondColumn) == cmInfo.Field<string>(secondColumn)
                                 select new
                                 {
                                     source,
                                     cmname = cmInfo.Field<string>("cmname"),
                                     cmunit = cmInfo.Field<string>("cmunit")
                                 };
                foreach (var r in secondRows)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                        {
                            r.source.SetField("cmname", r.cmname);
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            r.source.SetField("cmunit", r.cmunit);
                        }
                    }
                    else if (dt.Columns.Contains("cmname1"))
                    {
                        r.source.SetField("cmname1", r.cmname);
                    }
                }
            }

            // 获取情报指标全名及单位
            var codeRows = from source in dt.Select(filter).AsEnumerable()
                           join cmInfo in cmInfoTable.AsEnumerable().GroupBy(n => n.Field<string>("cmcode"))
                               on source.Field<string>(cmName) equals cmInfo.Key
                           select new
                           {
                               // Lookup rows are grouped by code, and the first row of each group
                               // supplies the name and unit. A code with no lookup row leaves its
                               // source row unchanged.
                               source,
                               cmname = cmInfo.First().Field<string>("cmname"),
                               cmunit = cmInfo.First().Field<string>("cmunit")
                           };
            // This fallback ignores type and area. It fills whatever the earlier passes missed, or
            // every row again when the filter is empty.
            foreach (var r in codeRows)
            {
                if (cmName == "cmcode")
                {
                    if (dt.Columns.Contains("cmname"))
                    {
                        r.source.SetField("cmname", r.cmname);
                    }
                    if (dt.Columns.Contains("cmunit"))
                    {
                        r.source.SetField("cmunit", r.cmunit);
                    }
                }
                else if (dt.Columns.Contains("cmname1"))
                {
                    r.source.SetField("cmname1", r.cmname);
                }
            }
        }

        #region 更新情报项目

        /// <summary>
        /// 情报更新操作
        /// </summary>
        public void UpdateXxbqCheck()
        {
            // Both counts default to zero, so a null or empty result leaves them at zero.
            int value = 0;
            int value1 = 0;
            Dictionary<string, int> result = new Dictionary<string, int>();
            result.Add("i_num", value);
            result.Add("xg_num", value1);

            // The using block disposes the DataSet once the counts are read.
            using (DataSet ds = uhuddlyWoD.UpdateXxbqCheck())
            {
                if (ds != null && ds.Tables.Count != 0)
                {
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        // int.Parse throws if the field is DBNull or not an integer, because
                        // DBNull.ToString() returns an empty string.
                        result["i_num"] = int.Parse(ds.Tables[0].Rows[0]["i_num"].ToString());
                        result["xg_num"] = int.Parse(ds.Tables[0].Rows[0]["xg_num"].ToString());
                    }
                }
            }
            value = result["i_num"];
            value1 = result["xg_num"];

            int value2 = value + value1;

            // The notice is shown only when xg_num is positive and either the sum is positive or
            // FaSdHecSpK is empty.
            if (value2 > 0 || this.FaSdHecSpK == "")
            {
                if (value1 > 0)
                    uhuddlyWoD.MessageUpdate("notice", "本次追加了指标，请查看模型中所有可能涉及的指标");
            }
        }

        #endregion
    }
}
