/*
 * Helpers for the customs declaration query: one method flags declarations in the local tables,
 * the others build strings and SQL. UpdateBgdFlag reads two result sets, keeps the BgdId values of
 * the passed declarations that have no matching row in each set, and updates them in batches of up
 * to 5000 ids. It runs every statement in one call at the end. AddLink and AddValueLink are a
 * pair: the first gives comma-led column names, the second gives comma-led values from one row,
 * and both skip the table's last column. The rest forward paging, read commodity codes, or build
 * an update statement keyed on one column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using ETRIMP_Common;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// 报关单标识赋值
        /// </summary>
        /// <param name="_dicDataIns">报关单数据表集合</param>
        public void UpdateBgdFlag(Dictionary<string, Dictionary<string, object>> _dicDataIns)
        {
            try
            {
                // One data-access object both reads the two id sets and runs the collected
                // statements at the end.
                DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess _dataAccessObj =
                    new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess();
                // True only when the current declare system type is WsbDeclare; both lookups and
                // the second set's SET clause depend on it.
                bool blIsEditCbb = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WsbDeclare;
                DataSet dsWsb = _dataAccessObj.GetWsbCkmxBgdId(blIsEditCbb);
                DataSet dsYsb = _dataAccessObj.GetYsbCkmxBgdId(blIsEditCbb);
                // Statements from both passes collect here, so nothing is written until both sets
                // have been scanned.
                List<string> sqlList = new List<string>();
                StringBuilder sb = new StringBuilder();
                string format1 = "update T_SBOPT_INVT_H set {0} where reg_id in({1}) ";
                string format2 = "update T_SBOPT_INVT_{0} set {1} where reg_id in({2}) ";
                string bgdConditon = "[Bgd标记]=1 ";
                int count = 0;
                using (dsWsb)
                {
                    if (dsWsb != null && dsWsb.Tables.Count > 0)
                    {
                        // Anti-join via left outer join plus tj == null: keeps each declaration
                        // whose BgdId has no row with an equal 申报单证编号. For example, BgdIds A, B
                        // and C against a table holding only A yield B and C.
                        var q = from a in _dicDataIns.Values
                                join b in dsWsb.Tables[0].AsEnumerable() on Convert.ToString(a["BgdId"]) equals Convert.ToString(b["申报单证编号"]) into TgJ
                                from tj in TgJ.DefaultIfEmpty()
                                where tj == null
                                select new { ckbgdID = Convert.ToString(a["BgdId"]) };

                        if (q.Any())
                        {
                            foreach (var item in q)
                            {
                                count++;
                                // Each id is quoted, with embedded single quotes doubled, and led
                                // by a comma.
                                sb.Append(string.Format(",'{0}'", item.ckbgdID.Replace("'", "''")));
                                // Flushes every 5000 ids so no IN list grows without bound; 12000
                                // ids give statements of 5000, 5000 and 2000 ids.
                                if (count % 5000 == 0)
                                {
                                    // Remove(0, 1) drops the leading comma before the list is
                                    // placed inside in(...).
                                    sqlList.Add(string.Format(format1, bgdConditon, sb.Remove(0, 1).ToString()));
                                    sb.Clear();
                                }
                            }
                            // Emits the remainder that did not fill a 5000 batch; an empty builder
                            // adds nothing.
                            if (sb.Length > 0)
                                sqlList.Add(string.Format(format1, bgdConditon, sb.Remove(0, 1).ToString()));
                        }
                        dsWsb.Clear();
                        dsWsb = null;
                    }
                }
                using (dsYsb)
                {
                    if (dsYsb != null && dsYsb.Tables.Count > 0)
                    {
                        // Resets the counter and the builder so the second pass batches
                        // independently of the first.
                        count = 0;
                        sb.Clear();
                        var q = from a in _dicDataIns.Values
                                join b in dsYsb.Tables[0].AsEnumerable() on Convert.ToString(a["BgdId"]) equals Convert.ToString(b["申报单证编号"]) into TgJ
                                from tj in TgJ.DefaultIfEmpty()
                                where tj == null
                                select new { ckbgdID = Convert.ToString(a["BgdId"]) };

                        if (q.Any())
                        {
                            foreach (var item in q)
                            {
                                count++;
                                sb.Append(string.Format(",'{0}'", item.ckbgdID.Replace("'", "''")));
                                if (count % 5000 == 0)
                                {
                                    // Same batching as the first pass, but the statement text also
                                    // depends on blIsEditCbb.
                                    sqlList.Add(string.Format(format1, blIsEditCbb ? format2 : format2 + "," + bgdConditon, sb.Remove(0, 1).ToString()));
                                    sb.Clear();
                                }
                            }
                            if (sb.Length > 0)
                                sqlList.Add(string.Format(format1, blIsEditCbb ? format2 : format2 + "," + bgdConditon, sb.Remove(0, 1).ToString()));
                        }
                        dsYsb.Clear();
                        dsYsb = null;
                    }
                }

                // If no declaration was missing from either set, no database call is made.
                if (sqlList.Count > 0)
                {
                    _dataAccessObj.UserDefineExecute(sqlList);
                }

            }
            catch (Exception err)
            {
                // Errors are logged and swallowed, so the caller gets no signal. If the failure
                // happens before the final execute, no statement has been run.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(err, "更新报关单标识");
            }
        }

        /// <summary>
        /// 分页
        /// </summary>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, params string[] orderby)
        {
            // Passes straight through to dataOperate, moving the orderby array ahead of the paging
            // arguments; recordOut is whatever dataOperate sets.
            return dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 生成link的字段: the column names AddValueLink writes values for (every column but the
        /// last), each led by a comma as AddValueLink leads its values.
        /// </summary>
        public string AddLink(DataTable dt)
        {
            System.Text.StringBuilder links = new System.Text.StringBuilder();
            // Stops one short of the last column, matching AddValueLink. A table with no columns
            // or one column returns an empty string.
            for (int i = 0; i < dt.Columns.Count - 1; i++)
            {
                links.Append("," + dt.Columns[i].ColumnName);
            }
            return links.ToString();
        }

        /// <summary>
        /// 生成link的值
        /// </summary>
        /// <param name="dr">行数据</param>
        /// <returns>生成的link字符串</returns>
        public string AddValueLink(DataRow dr)
        {
            DataTable p = dr.Table;
            System.Text.StringBuilder links = new System.Text.StringBuilder();
            for (int i = 0; i < p.Columns.Count; i++)
            {
                // Skips the last column so the output lines up with AddLink's names.
                if (i >= p.Columns.Count - 1)
                    continue;
                switch (p.Columns[i].DataType.ToString())
                {
                    case "System.String":
                        // Empty strings add nothing at all, not even a comma.
                        if (dr[i].ToString() == "")
                        {
                            continue;
                        }
                        // Double and single quotes are swapped for fixed marker text before the
                        // value is wrapped in double quotes.
                        links.Append(",\"" + dr[i].ToString().Replace("\"", "%#22").Replace("'", "#27") + "\"");
                        break;
                    case "System.DateTime":
                        if (dr[i].ToString() == "")
                        {
                            links.Append(",\"\"");
                            break;
                        }
                        DateTime temp = Convert.ToDateTime(dr[i].ToString());
                        // A year of 1899 is written as an empty quoted value, as for an empty
                        // cell; any other date keeps its ToString text.
                        if (temp.Year != 1899)
                            links.Append(",\"" + dr[i].ToString() + "\"");
                        else
                            links.Append(",\"\"");
                        break;
                    case "System.Boolean":
                        if (dr[i].ToString() == "")
                        {
                            continue;
                        }
                        // "True" becomes an unquoted 1; any other non-empty text becomes an empty
                        // quoted value. Empty cells are skipped like strings.
                        string value = dr[i].ToString() == "True" ? "1" : "\"\"";
                        links.Append("," + value);
                        break;
                    case "System.Decimal":
                        if (dr[i].ToString() == "")
                        {
                            links.Append(",\"\"");
                            break;
                        }
                        // "#0.######" keeps at most six decimals and drops trailing zeros: 12.5000
                        // becomes "12.5" and 0.0000001 becomes "0".
                        links.Append(",\"" + Convert.ToDecimal(dr[i].ToString()).ToString("#0.######") + "\"");
                        break;
                    case "System.Int32":
                        if (dr[i].ToString() == "")
                        {
                            links.Append(",\"\"");
                            break;
                        }
                        links.Append(",\"" + Convert.ToInt32(dr[i].ToString()).ToString() + "\"");
                        break;
                    default:
                        // Other column types are written as their ToString text in double quotes,
                        // with no escaping.
                        links.Append(",\"" + dr[i].ToString() + "\"");
                        break;
                }

            }
            return links.ToString();
        }
        /// <summary>
        /// Bool型转化（主界面-报关单管理）
        /// </summary>
        /// <param name="str">数据</param>
        public string BoolToStr(string str)
        {
            // Same mapping as AddValueLink's Boolean case; a null str throws.
            return str.Equals("True") ? "1" : "\"\"";
        }

        /// <summary>
        /// 替换特殊字符（引号）
        /// </summary>
        /// <param name="SqlStr">输入字符串</param>
        /// <returns>替换后的字符串</returns>
        public string Replace(string SqlStr)
        {
            // Puts a fixed prefix before each single quote and leaves other characters unchanged.
            return SqlStr.Replace("'", "&#92;'");
        }

        /// <summary>
        /// 查询商品编码
        /// </summary>
        public DataSet Get_Cmcode_Data()
        {
            // Returns every commodity code row, ordered by 商品编码.
            string SQL_cmcode_PageList = @"select * From t_Sys_cmcode_detail order by 商品编码";
            return dataOperate.GetDataSet(SQL_cmcode_PageList);
        }

        /// <summary>
        /// 根据键更新
        /// </summary>
        /// <param name="dicUpdateData">更新的数据</param>
        /// <param name="tabName">更新的表名</param>
        /// <param name="keyName">键名</param>
        public string UpdateSql(Dictionary<string, string> dicUpdateData, string tabName, string keyName)
        {
            StringBuilder _updatedate = new StringBuilder(@"update ");
            _updatedate.AppendFormat(@"{0} set ", tabName);
            foreach (KeyValuePair<string, string> item in dicUpdateData)
            {
                // Each pair becomes "column = value," with the value formatted by dataOperate. The
                // key column itself is also included in the SET list.
                _updatedate.AppendFormat(@"{0} = {1},", item.Key, dataOperate.FormatFieldContent(item.Value));
            }
            // Removes the trailing comma of the last pair.
            _updatedate.Remove(_updatedate.Length - 1, 1);
            // The WHERE value comes from the same dictionary, with quotes doubled, so keyName must
            // be one of its keys or the indexer throws. For example, {id: 7, name: a} keyed on id
            // gives "update T set id = …, name = … where id = '7'".
            _updatedate.AppendFormat(@" where {0} = '{1}'", keyName, (dicUpdateData[keyName] ?? string.Empty).Replace("'", "''"));

            return _updatedate.ToString();
        }
    }
}
