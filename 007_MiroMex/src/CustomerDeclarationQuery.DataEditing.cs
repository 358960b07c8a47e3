/*
 * Holds conversion and write helpers for matching-document data; most forward to
 * CustomsDeclarationDataAccess or dataOperate. ToDesignateTable_Jkbgd turns objects into an
 * all-string DataTable whose captions come from t_BA_property descriptions. AdditionalData,
 * CoverageData and DeleteData reshape imported table rows into column-value dictionaries keyed by
 * row number: they drop a fixed set of columns and null i_EdocGoodsNo, then insert,
 * update-or-insert, or hand the rows to DeleteAllInsertData. GetSqlList only assembles query text
 * over v_bparamCommon and never runs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using DataAccess_CustomsDeclaration;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities.CustomsDeclaration;
using DataAccess_MatchingDocuments;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// Only properties whose names match an allowed description entry become columns, and every
        /// cell is a string.
        /// </summary>
        public DataTable ToDesignateTable_Jkbgd<T>(IList<T> list)
        {
            var arrList = CreateJkbgdHeader();
            var dt = new DataTable();

            // Properties come from the first element's runtime type, so properties of a derived
            // type are included; an empty list falls back to T. Later items must share that type,
            // or GetValue fails.
            var temp = list.Count > 0 ? list[0].GetType() : typeof(T);
            //利用泛型和反射来创建一个Datatable，需传入一个类型参数
             PropertyInfo[] properties = temp.GetProperties();
            Dictionary<string, Dictionary<string, string>> dic = new BatchModifying().LoadEntitiesDictionary("t_BA_property", "description");
            Dictionary<string, Dictionary<string, string>> dicTble = new Dictionary<string, Dictionary<string, string>>();
            foreach (var item in dic)
            {
                // An entry is kept only when its description appears in the header list from
                // CreateJkbgdHeader.
                if (arrList.Contains(item.Value["description"]))
                {
                    // The entry described as 行号 is stored under i_EdocGoodsNo whatever its own key
                    // is, so that property gets this caption; a second such entry would make Add
                    // throw.
                    if (item.Value["description"] == "行号"){
                        dicTble.Add("i_EdocGoodsNo", item.Value);
                        continue;
                    }
                    // BoolFlag is never turned into a column, even when its description is in the
                    // header list.
                    if (item.Key == "BoolFlag")
                        continue;
                    dicTble.Add(item.Key, item.Value);
                }
            }
            foreach (PropertyInfo u in properties)
            {
                if(dicTble.ContainsKey(u.Name))
                {
                dt.Columns.Add(u.Name, typeof(string));//把所有列的RuntimeType全部设置为string
                // The caption carries the description text, while the column name stays the
                // property name used to fill the rows.
                dt.Columns[u.Name].Caption = dicTble[u.Name]["description"];//设置Caption（Caption并不是列名）
                }
            }
            foreach (var item in list)
            {
            
                var row = dt.NewRow();
                foreach (PropertyInfo info in properties)
                {
                    // Properties without a column are skipped, so the table only ever holds the
                    // mapped fields.
                    if (!dt.Columns.Contains(info.Name)) continue;
                    var obj = info.GetValue(item, null);
                    if (info.PropertyType.Equals(typeof(DateTime)))
                    {
                        // DateTime values keep only the date part in yyyy-MM-dd form; a DateTime?
                        // property does not match typeof(DateTime) and goes through ToString
                        // below.
                        row[info.Name] = obj == null ? "" : ((DateTime)(obj)).ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        // Null values become empty strings, so no cell holds DBNull.
                        row[info.Name] = obj == null ? "" : obj.ToString();
                    }
                
                }
                dt.Rows.Add(row);          
            }
            return dt;
        }


            /// <summary>
        /// 根据报关转自编码号查询结果修改自编号等项
        /// </summary>
        /// <param name="drData">根据报关转自编码号查询的结果</param>
        /// <param name="value">自编号、EMS编号、单位等值</param>
        /// <returns>布尔值</returns>
        public bool BatchEditMethod(Dictionary<string, List<string>> drData, string columns, string value)
        {
            var num = new CustomsDeclarationDataAccess().updateSelectColumn(columns, value, drData);
            // Only -1 from updateSelectColumn counts as failure; any other count, including 0,
            // returns true.
            return num != -1 ? true : false;
        }

        /// <summary>
        /// 导入第一个库的数据
        /// </summary>
        /// <param name="dicUpdateData">根据匹配单证手册号，</param>
        /// <param name="tabName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public bool Update(Dictionary<string, Dictionary<string, object>> dicUpdateData, string tabName, string keyName)
        {
            return dataOperate.Update(dicUpdateData, tabName, keyName);
        }

        /// <summary>
        /// 匹配单证备案料件表的i_CopGoodsNo（自编号）=匹配单证关系表2的i_EdocGoodsNo（自动生成的自编号）
        /// </summary>
        /// <param name="dtt">电子表格的数据</param>
        /// <returns>受影响的数据</returns>
        public int AdditionalData(DataTable dtt)
        {
            // aa collects one dictionary per row, keyed by the row index as a string.
            var aa = new Dictionary<string, Dictionary<string, object>>();
            var dic = new Dictionary<string, object>();
            var num = string.Empty;
            var ia = 0;
            try
            {
                // The using block disposes the passed table when the loop ends, so the caller
                // should not rely on it afterwards.
                using (var dr = dtt)
                {
                    foreach (DataRow drr in dr.Rows)
                    {
                        dic = new Dictionary<string, object>();
                        foreach (DataColumn da in dr.Columns)
                        {
                            switch (da.ColumnName)
                            {
                                // These seven columns are left out of the insert: continue moves
                                // on to the next column.
                                case "primengineno":
                                case "createDate":
                                case "i_EdocCopNo":
                                case "i_CopMaterialGoodsNo":
                                case "i_ChkSurveyNo":
                                case "ie_Cus":
                                case "i_CopCusGoodsNo":
                                    continue;
                                case "i_EdocGoodsNo":
                                    {
                                        // i_EdocGoodsNo is always sent as DBNull, whatever the
                                        // sheet holds.
                                        dic.Add(da.ColumnName, DBNull.Value);
                                        continue;
                                    }
                                default:
                                    {
                                        // Every other column is copied as is, including DBNull
                                        // cells.
                                        dic.Add(da.ColumnName, drr[da]);
                                        break;
                                    }
                            }
                        }
                        // Keys run "0", "1", "2"… in row order, so the third row is stored under
                        // "2".
                        num = ia.ToString();
                        ia++;
                        aa.Add(num, dic);
            }
                }
                // Returns whatever count InsertData reports for all collected rows.
                return new CustomsDeclarationDataAccess().InsertData(aa);
           

            }
            catch (Exception ex)
            {
                // The original exception appears only in the message text; it is not set as the
                // InnerException.
                throw new Exception("GWGL匹配单证导入时报错：" + ex);
            }
            finally
            {
                aa = null;
                dic = null;
            }
          
        }
        public int CoverageData(DataTable dtt) 
        {
            var aa = new Dictionary<string, Dictionary<string, object>>();
            // updDic and delCondDic receive the same numeric keys, so each update lines up with
            // its match condition.
            Dictionary<string, Dictionary<string, object>> updDic = new Dictionary<string, Dictionary<string, object>>();
            Dictionary<string, Dictionary<string, string>> delCondDic = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, object> dic;
            var num = 0;
            try
            {
                using (var dr = dtt)
                {
                    foreach (DataRow drr in dr.Rows)
                    {
                        dic = new Dictionary<string, object>();
                        foreach (DataColumn da in dr.Columns)
                        {
                            switch (da.ColumnName)
                            {
                                case "primengineno":
                                case "createDate":
                                case "i_EdocCopNo":
                                case "i_CopMaterialGoodsNo":
                                case "i_ChkSurveyNo":
                                case "ie_Cus":
                                case "i_CopCusGoodsNo":
                                    {
                                        // break leaves only the switch, so these columns are
                                        // skipped just as in AdditionalData.
                                        break;
                                    }
                                case "i_EdocGoodsNo":
                                    {
                                        dic.Add(da.ColumnName, DBNull.Value);
                                        break;
                                    }
                                default:
                                    {
                                        dic.Add(da.ColumnName, drr[da]);
                                        break;
                                    }
                            }
                        }
                        Dictionary<string, string> condDic = new Dictionary<string, string>();
                        // The table must have i_CopEdocCode and i_CopManualNo columns; a DBNull
                        // cell turns into an empty string.
                        condDic.Add("i_CopEdocCode", drr["i_CopEdocCode"].ToString());
                        condDic.Add("i_CopManualNo", drr["i_CopManualNo"].ToString());
                        // One lookup runs per row to decide between update and insert.
                        var sourceData = new CustomsDeclarationDataAccess().GetDataByMultiCondition(condDic);

                        if (sourceData.Count > 0)
                        {
                            // Matched rows drop i_EdocGoodsNo, so the update keeps the stored
                            // number instead of nulling it.
                            dic.Remove("i_EdocGoodsNo");
                            updDic.Add(num.ToString(), dic);
                            delCondDic.Add(num.ToString(), condDic);
                        }
                        else
                        {
                            // Rows with no match are inserted with i_EdocGoodsNo set to DBNull.
                            aa.Add(num.ToString(), dic);
                        }


                        // The counter advances for every row, so update and insert keys
                        // interleave: if rows 0 and 2 match and row 1 does not, updDic holds "0"
                        // and "2" while aa holds "1".
                        num++;
                    }
                }
                // Updates run before inserts, and the two returned counts are added together.
                var counts = new CustomsDeclarationDataAccess().Update(updDic, delCondDic);
                counts = counts + new CustomsDeclarationDataAccess().InsertData(aa);
                return counts;

            }
            catch (Exception)
            {
                // The caught exception is dropped, so the message carries no detail of the cause.
                throw new Exception("GWGL匹配单证导入时报错：");
            }
            finally
            {
                aa = null;
                dic = null;
                updDic = null;
                delCondDic = null;
            }
         
        }

        /// <summary>
        /// 删除excel的数据
        /// </summary>
        /// <param name="dtt">需删除的数据</param>
        /// <returns>受影响的行数</returns>
        public int DeleteData(DataTable dtt)
        {
            var aa = new Dictionary<string, Dictionary<string, object>>();
            var dic = new Dictionary<string, object>();
            var num = string.Empty;
            var ia = 0;
            try
            {
                using (var dr = dtt)
                {
                    foreach (DataRow drr in dr.Rows)
                    {
                        dic = new Dictionary<string, object>();
                        foreach (DataColumn da in dr.Columns)
                        {
                            // The same seven columns are skipped as in the import methods, here
                            // with an if chain instead of a switch.
                            if (da.ColumnName == "primengineno" || da.ColumnName == "createDate" || da.ColumnName == "i_EdocCopNo" || da.ColumnName == "i_CopMaterialGoodsNo" || da.ColumnName == "i_ChkSurveyNo" || da.ColumnName == "ie_Cus" || da.ColumnName == "i_CopCusGoodsNo")
                            {
                                continue;
                            }
                            if (da.ColumnName == "i_EdocGoodsNo")
                            {
                                dic.Add(da.ColumnName, DBNull.Value);
                                continue;
                            }
                            dic.Add(da.ColumnName, drr[da]);
                        }
                        num = ia.ToString();
                        ia++;
                        aa.Add(num, dic);
                    }
                }
                // All rows go to DeleteAllInsertData in one call, and its count is returned.
                return new CustomsDeclarationDataAccess().DeleteAllInsertData(aa);
            }
            catch (Exception ex)
            {
                throw new Exception("GWGL匹配单证导入时报错：" + ex);
            }
            finally
            {
                aa = null;
                dic = null;
            }

        }

        /// <summary>
        /// 查询数据，返回对象泛型集合
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>对象泛型集合</returns>
        public IList<T> GetTable<T>(string tableName, Dictionary<string, List<string>> condition)
        {
            // A new data-access object is created on every call; nothing is cached between calls.
            return new CustomsDeclarationDataAccess().GetTable<T>(tableName, condition);


        }

        public IList<T> GetTableAsDetails<T>(string sql, string tableName, Dictionary<string, List<string>> condition)
        {
            return new CustomsDeclarationDataAccess().GetTableAsDetails<T>(sql, tableName, condition);
        }

        /// <summary>
        /// 批量执行sql语句
        /// </summary>
        /// <param name="sqlStatements"></param>
        /// <returns></returns>
        public bool UserDefineExecute(List<string> sqlStatements)
        {
            return new CustomsDeclarationDataAccess().UserDefineExecute(sqlStatements);
        }

        public DataSet GetTableInfo(string sql)
        {
            return new CustomsDeclarationDataAccess().GetTable(sql);
        }

        /// <summary>
        /// 通用查询方法，就查询不写对象了，就这样用吧。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sqlStr">查询语句，是一个完整的sql语句</param>
        /// <returns>数据对象集合</returns>
        public IList<T> QueryData<T>(string sqlStr)
        {
            return dataOperate.QueryData<T>(sqlStr);
        }

        /// <summary>
        /// 通用查询总数
        /// </summary>
        /// <param name="tabName">表名。</param>
        /// <param name="where">查询条件，样式如" 1=1 AND name='abc'"。</param>
        /// <returns>数值</returns>
        public int GetDataAmount(string tabName, string where = " 1=1 ")
        {
            // With no where argument, the filter " 1=1 " counts every row of the table.
            return dataOperate.GetDataAmount(tabName, where);
        }

        #region 通信录编辑统计报表模块
        /// <summary>
        /// 通信录编辑统计报表模块查询方法
        /// </summary>
        /// <param name="cmcode">代码</param>
        /// <param name="cmname">名称</param>
        /// <param name="whereFile">查询条件字段</param>
        /// <param name="whereValue">查询条件值</param>
        /// <returns>拼接好的语句</returns>
         public StringBuilder GetSqlList(string cmcode, string cmname, string whereFile, string whereValue)
         {
             // The text is built but not executed; the caller runs the returned builder.
             var sqlList = new StringBuilder();
             sqlList.Append(" SELECT * FROM v_bparamCommon ");
             // Rows whose ModifyMarkID is 'D' are always left out.
             sqlList.Append(" WHERE ModifyMarkID <> 'D' ");
             sqlList.Append(" AND UPPER(code) LIKE ");
             // Single quotes in cmcode are doubled, so o'k becomes UPPER('o''k'); a null cmcode
             // concatenates as empty and matches every code.
             sqlList.Append("'%' + UPPER('" + (cmcode == null ? null : cmcode.Replace("'", "''")) + "'");
             // cmname has no null check, so null throws NullReferenceException; both sides are
             // upper-cased, so the match ignores case.
             sqlList.Append(") + '%' AND (UPPER(Properties_CN) LIKE '%' + UPPER('" + cmname.Replace("'", "''") + "'");
             sqlList.Append(") + '%')");
             sqlList.Append(" AND ");
             // The column name goes inside square brackets with any ] doubled; a null name gives
             // empty brackets.
             sqlList.Append("[" + (whereFile == null ? null : whereFile.Replace("]", "]]")) + "]");
             sqlList.Append("='" + (whereValue == null ? null : whereValue.Replace("'", "''")) + "'");
             sqlList.Append(" ");
             return sqlList;
         }
        #endregion
    }
}
