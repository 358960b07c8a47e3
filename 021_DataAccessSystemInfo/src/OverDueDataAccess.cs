/*
 * Reads and writes WuXXInfo rows and a few lookup tables by building SQL text and passing it to
 * one shared DataOperate instance. Queries return typed entity lists, DataSets, DataTables or
 * scalar counts. Edits become one UPDATE per selected row, and the updates run as a batch. Values
 * placed inside quoted literals first go through EscapeSql, while table names, column names and
 * args filters are inserted as given. UpdAndAddWuXXInfo runs its delete before its insert so the
 * old row is removed before the new one is written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using EvmeBex;
using Entities.PlatFormEntities;


namespace DataAccess_SystemInfo
{
   public  class OverDueDataAccess
    {
        /// <summary>
        /// Every method in the class sends its SQL through this one instance.
        /// </summary>
        readonly DataOperate dataOper = new DataOperate();

        /// <summary>
        /// 根据条件查询WuXXInfoEntity
        /// </summary>
        /// <param name="Condition">查询条件</param>
        /// <returns></returns>
        public IList<WuXXInfoEntity> GetWuXXInfoOnConditionGroupby(string Condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // Paging, grouping and ordering are handled entirely by QueryAndPagingGroupBy, which
            // also fills recordOut.
            return dataOper.QueryAndPagingGroupBy<WuXXInfoEntity>("WuXXInfo", Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }

        public IList<WuXXInfoEntity> GetWuXXInfoGroupBySbymAndSbpc()
        {
            StringBuilder sbsql = new StringBuilder();
            // The first stage counts rows for each sbpc, sbym and flyd combination and stores the
            // counts in temp table #r.
            sbsql.AppendLine("select sbpc, sbym, flyd, count(*) as nums into #r from WuXXInfo");
            sbsql.AppendLine(" where yhspsj >= '' and yhspsj <= '' group by sbpc, sbym, flyd");
            // The second stage pivots flyd into three columns: each SUM adds nums only when flyd
            // matches its label. For example, a sbpc/sbym pair with 3 首次检查 rows and 1 复查 row
            // yields 3, 1 and 0.
            sbsql.AppendLine(" select SBPC, SBYM, sum(case when FLYD = '首次检查' then nums else 0 end) as [首次通知] , sum(case when FLYD = '复查' then nums else 0 end) as [复查制止]  ");
            sbsql.AppendLine(" , sum(case when FLYD = '处罚' then nums else 0 end) as [实施处罚] ");
            sbsql.AppendLine("   into #rr from #r group by SBPC, SBYM  ");
            // #r is dropped once #rr holds the pivot, and #rr is read and then dropped in the same
            // batch, so neither temp table stays behind.
            sbsql.AppendLine(" drop table #r ");
            sbsql.AppendLine(" select * from #rr ");
            sbsql.AppendLine(" drop table #rr ");

            // The whole script is sent as one command so that the temp tables stay visible from
            // one statement to the next.
            return dataOper.QueryData<WuXXInfoEntity>(sbsql.ToString());
        }




        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool DeleteWuXXInfo(List<string> list)
        {
            // The caller supplies complete statements, and the flag from UserDefineExecute is
            // returned unchanged.
            bool flag = dataOper.UserDefineExecute(list);
            return flag;
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="_dicEntity">columnheader当前列 和实体</param>
        /// <param name="SelectedCollection">只选中的列</param>
        /// <param name="column">当前列字段</param>
        /// <param name="changetotext">例如2007</param>
        /// <param name="erroMessg"></param>
        /// <returns></returns>
        public bool EditData(Dictionary<string, Dictionary<string, string>> _dicEntity, ObservableCollection<WuXXInfoEntity> SelectedCollection, string column, string changetotext, out string erroMessg)
        {
            try
            {
                // First() throws on an empty selection; the general catch below turns that into
                // false with an empty message.
                WuXXInfoEntity wxxentity = SelectedCollection.First<WuXXInfoEntity>();
                
                //判断是否为日期格式化时间
                if (_dicEntity[column]["datatype"].ToUpper().Contains("DATETIME") && changetotext.Trim().Length > 0)
                {
                    DateTime outtime;

                    // Text that cannot be parsed is kept as typed and written unchanged.
                    bool result = DateTime.TryParse(changetotext, out outtime);
                    if (result)
                    {
                        // For example, "2007-3-5" parses and is rewritten in the
                        // DataConvertOperate.FormatDate layout.
                        changetotext = outtime.ToString(DataConvertOperate.FormatDate);
                    }
                }
                else if (_dicEntity[column]["datatype"].ToUpper().Contains("DATETIME") && changetotext.Trim().Length < 1)
                {
                    // Blank input for a date column is stored as 1900-01-01 instead of an empty
                    // string.
                    changetotext = Convert.ToDateTime("1900-01-01").ToString(DataConvertOperate.FormatDate);
                }

                //格式化编辑语句
                string Sql = string.Format(@"update WuXXInfo set {0}='{1}'", column, EscapeSql(changetotext));
                if (string.IsNullOrEmpty(Sql))
                {
                    erroMessg = string.Empty;
                    return false;
                }

                List<string> lsitstr = new List<string>();

                foreach (var temp in SelectedCollection)
                {
                    // One UPDATE is built per selected row, keyed by that row's wuxx_ID, so every
                    // selected row receives the same new value.
                    lsitstr.Add(string.Format(@"{0}  where Id='{1}' ", Sql, EscapeSql(temp.wuxx_ID)));
                }

                if (lsitstr.Count > 0)
                {
                    // The batch result is ignored, so returning true only means no exception was
                    // thrown.
                    dataOper.ExcuteSql(lsitstr);
                }


                erroMessg = string.Empty;
                return true;

            }
            catch (NotImplementedException EX)
            {
                // Only a NotImplementedException passes its message back to the caller; any other
                // failure returns false with an empty message.
                erroMessg = EX.Message;
                return false;
            }
            catch (Exception)
            {
                erroMessg = string.Empty;
                return false;

            }
        }


        #region
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddWuXXInfo(Dictionary<string, object> data)
        {
            // data maps column names to values, and the int from Insert is returned as is.
            int insertResult = dataOper.Insert("WuXXInfo", data);
            return insertResult;
        }

              /// <summary>
        /// 修改违章信息台账信息并添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int UpdAndAddWuXXInfo(Dictionary<string, object> data)
        {

            //删除原来的数据，更新新的数据
            string deletesql = "delete   from  WuXXInfo where  Id='" + EscapeSql(data["Id"]) + "'  and (ISNULL(dzxx_no,'')='" + EscapeSql(data["dzxx_no"]) + "')";
            // The delete matches on Id and on dzxx_no, with NULL compared as empty. If the stored
            // dzxx_no differs, nothing is deleted and the insert still runs. Both keys must be
            // present in data, or the indexer throws.
            dataOper.ExecuteSql(deletesql);
            int insertResult = dataOper.Insert("WuXXInfo", data);
            return insertResult;
        }

        public DataSet GetDzxxType()
        {
          // Returns type names and codes from dzxxlx, leaving out typeid 01 and 02.
          string cmdText = @"select typename,type from dzxxlx  where  1=1  and  (typeid!='01' and typeid!='02')  ";

            return (DataSet)dataOper.QueryData(cmdText);
        }

        /// <summary>
        /// 判断电子协议号是否重复
        /// </summary>
        /// <returns></returns>
        public bool IsExitDzxxno(string dzxx_no, string id)
        {

            // Counts rows matching either the agreement number or the id, so a match on either one
            // is reported as a repeat.
            int count = dataOper.GetDataAmount("WuXXInfo", "dzxx_no=" +
              "'" + EscapeSql(dzxx_no) + "' or id=" +
               "'" + EscapeSql(id) + "'");

            // A count of zero or less means neither value is in use.
            if (count <= 0)
            {
                return false;
            }
            return true;
        }

        private static string EscapeSql(object value)
        {
            // Null becomes an empty string; otherwise each single quote is doubled, for example
            // a'b becomes a''b, so the value can sit inside a quoted SQL literal.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }


        #region 添加字典表查询相关列
        /// <summary>
        /// 获取表的字段名称
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetTableColNames(string tableName)
        {
            return dataOper.GetTableColNames(tableName);
        }

        /// <summary>
        /// 查询表数量
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public int Sel_TabCount(string tabName, string args = "")
        {
            // tabName and args are inserted as given, and args is a WHERE body without the
            // keyword.
            string sql = "select count(1) from " + tabName;

            if (args != "")
            {
                sql = sql + " where   " + args;
            }

            // The scalar is converted through its string form, so a null result throws here.
            return int.Parse(dataOper.UserDefineExecuteScalar(sql).ToString());
        }

        /// <summary>
        /// 获取字典表设置内容
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string Get_colValue(string colName, string tabName, string args = "")
        {
            string sql = " select " + colName + " from " + tabName;

            // An empty args leaves the query without a filter.
            if (args.Length > 0)
            {
                sql = sql + " where   " + args;
            }

            // Only the single scalar value comes back, as text.
            return dataOper.ExecuteScalar(sql).ToString();
        }

        /// <summary>
        /// 全部查询 datagridview
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet Query(string sql)
        {
            // The cast requires Query to return a DataSet.
            return (DataSet)dataOper.Query(sql);
        }
        /// <summary>
        /// 判断协议号是否重复
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="dzxx_no"></param>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        /// <returns></returns>
        public int GetDz_noCount(string tabName, string dzxx_no, string colName, string colValue)
        {
            string commandText = string.Empty;
            // The five pieces form, for example, "select count(1) from WuXXInfo where dzxx_no={0}
            // and Id={1}". The placeholders are then filled with FormatFieldContent output, so a
            // brace in tabName or colName breaks string.Format.
            string[] commandTextline = new string[5];
            commandTextline[0] = "select count(1) from ";
            commandTextline[1] = tabName;
            commandTextline[2] = " where dzxx_no={0} and ";
            commandTextline[3] = colName;
            commandTextline[4] = "={1}";
            commandText = string.Concat(commandTextline);
            commandText = string.Format(commandText, dataOper.FormatFieldContent(dzxx_no), dataOper.FormatFieldContent(colValue));
             
          return int.Parse(dataOper.UserDefineExecuteScalar(commandText).ToString());
         
        }

        /// <summary>
        /// 批量执行sql语句
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int ExecuteNonQueryDataList(List<string> list)
        {
            // Returns the integer result of ExcuteSql for the whole list.
            return dataOper.ExcuteSql(list);
        }



        /// <summary>
        /// 通用查询数据存储到datatable
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colum"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable QueryWhereIn(string tableName, string colum, List<string> list)
        {
          // Returns the rows of tableName whose colum value appears in list.
          return  dataOper.QueryWhereIn(tableName, colum, list);
        }
        #endregion

        #endregion
    }
}
