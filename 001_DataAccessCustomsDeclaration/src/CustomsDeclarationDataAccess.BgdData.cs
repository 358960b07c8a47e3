/*
 * Wraps one DataOperate, built on a named connection, with operations on the declaration tables.
 * It covers bulk inserts and updates from nested dictionaries, paged and grouped queries whose
 * WHERE text is built from filter entries, IN-list queries, counts, and reading and writing a
 * password setting. Most methods hand their input straight to a DataOperate call and return its
 * result, summing the per-row results where they loop. Several lookups quote-double single values
 * with EscapeSqlText before splicing them into WHERE text. IN lists and BETWEEN ranges are built
 * from FormatSqlValue, which returns each value's ToString. Every method goes through the single
 * dataOperate field, so all calls on one instance share that object.
 */
using System;
using System.Text;
using EvmeBex;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Entities.CustomsDeclaration;


namespace DataAccess_CustomsDeclaration
{
    /// <summary>
    /// 海关报关数据库查询方法
    /// </summary>
    public partial class CustomsDeclarationDataAccess
    {

        #region 变量定义

        /// <summary>
        /// Created once per CustomsDeclarationDataAccess instance from the
        /// Constant.CustomsAuditDataBaseConnName connection name, and used by every method in this
        /// part. The ImportBillPrint methods build their own DataOperate objects instead.
        /// </summary>
        private readonly DataOperate dataOperate = new DataOperate(Constant.CustomsAuditDataBaseConnName);

        #endregion

        #region 海关报关单数据的数据库处理方法
        /// <summary>
        /// 插入数据报关数据到数据库
        /// </summary>
        /// <param name="dicBgdSQL"></param>
        /// <returns></returns>
        public int InsertCKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            // Running total of the per-row Insert results. With an empty outer dictionary the loop
            // never runs and 0 is returned.
            int result = 0;
            // Only the inner dictionaries are used; the outer keys play no part. Each inner
            // dictionary is one row of column name to value.
            foreach (Dictionary<string, object> dic in dicBgdSQL.Values)
            {
                string tableName = CommonConstants.sCkbgdSxCKTS;
                // An exception from Insert leaves the loop at once, after the rows before it have
                // already been passed to Insert.
                result += this.dataOperate.Insert(tableName, dic);
            }
            return result;
        }
        /// <summary>
        /// 更新数据到报关数据库
        /// </summary>
        public int UpdateCKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            // Sum of the per-row Update results.
            int result = 0;
            // One condition list serves every row. It is cleared before each row and copied with
            // ToArray for the call, so each Update sees only its own condition.
            List<Tuple<string, QueryCondition, object>> conditions = new List<Tuple<string, QueryCondition, object>>();
            foreach (Dictionary<string, object> dic in dicBgdSQL.Values)
            {
                // Updates go to t_ckbgd_info by name, while the InsertCKTS overloads write to
                // CommonConstants.sCkbgdSxCKTS.
                string tableName = "t_ckbgd_info";
                // Removes bgd_xh from the caller's own dictionary, so the key is gone after the
                // call and the column is not among the values written.
                dic.Remove("bgd_xh");
                conditions.Clear();
                // The row is matched on dzjgbm equal to bgd_no followed by spxh: bgd_no "123" and
                // spxh "4" give "1234". Each row must carry both keys or the indexer throws
                // KeyNotFoundException, and a null value throws on ToString. Both keys stay in dic
                // and are passed as values too.
                conditions.Add(new Tuple<string, QueryCondition, object>("dzjgbm", QueryCondition.EqualTo, dic["bgd_no"].ToString() + dic["spxh"].ToString()));
                result += this.dataOperate.Update(tableName, dic, conditions.ToArray());
            }
            return result;
        }



        /// <summary>
        /// 插入数据报关数据到数据库
        /// </summary>
        /// <param name="dicBgdSQL"></param>
        /// <returns></returns>
        public int InsertCKTS(Dictionary<string, object> dicBgdSQL)
        {
            // Single-row form of InsertCKTS; it returns the Insert result for that one row.
            string tableName = CommonConstants.sCkbgdSxCKTS;
            return this.dataOperate.Insert(tableName, dicBgdSQL);
        }
        /// <summary>
        /// 更新数据到报关数据库
        /// </summary>
        public int UpdateCKTS(Dictionary<string, object> dicBgdSQL)
        {
            // Single-row form of UpdateCKTS with the same rules. bgd_xh is removed from the passed
            // dictionary, and the row is found by dzjgbm equal to bgd_no followed by spxh.
            List<Tuple<string, QueryCondition, object>> conditions = new List<Tuple<string, QueryCondition, object>>();
            string tableName = "t_ckbgd_info";
            dicBgdSQL.Remove("bgd_xh");
            conditions.Add(new Tuple<string, QueryCondition, object>("dzjgbm", QueryCondition.EqualTo, dicBgdSQL["bgd_no"].ToString() + dicBgdSQL["spxh"].ToString()));
            return this.dataOperate.Update(tableName, dicBgdSQL, conditions.ToArray());
        }
        /// <summary>
        /// 查询报关单合
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="currentIndex"></param>
        /// <param name="recordOut"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdData(int pageSize, int currentIndex, out int recordOut)
        {
            // The where text "1=1" holds for every row, so this pages through the whole of
            // t_ckbgd_info. pageSize and currentIndex are passed on unchanged.
            IList<CustomsDeclarationForExport> iListResult =
                dataOperate.QueryAndPaging<CustomsDeclarationForExport>("t_ckbgd_info", "1=1", null, pageSize, currentIndex, out recordOut);
            return iListResult;
        }


        /// <summary>
        /// 查询报关单合带条件分组
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="currentIndex"></param>
        /// <param name="recordOut"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdDataOnConditionGroupby(
            Dictionary<string, string> Condition,string groupby,int pageSize, int currentIndex, out int recordOut,string [] orderby)
        {
            // Starts as the current year's digits. The this-month and N-months kjrq branches
            // append a two-digit month to it. Dictionary keys are unique, so the kjrq entry, and
            // with it this append, occurs at most once per call.
            string year = DateTime.Now.Year.ToString();
            // Collects the WHERE text. Each branch adds " AND " only when something is already
            // present, so the first clause has no leading AND, and an empty Condition gives an
            // empty string.
            StringBuilder stringBuilder = new StringBuilder();          
            foreach (var item in Condition)
            {
                // kjrq is matched as text by its leading characters: the first four for a whole
                // year, the first six for a year plus a month.
                if (item.Key.Equals("kjrq"))
                {
                    // 本年 selects the current year: the clause compares SUBSTRING(kjrq,1,4) with
                    // the year text.
                    if (item.Value == "本年")
                    {
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append(" AND ");
                        }
                        stringBuilder.Append(" SUBSTRING(kjrq,1,4) = '" + year + "' ");
                    }
                    else if (item.Value == "本月")
                    {
                        // Months 1 to 9 get a leading zero so the appended part is always two
                        // digits. Month 3 adds "03", month 11 adds "11".
                        if (System.DateTime.Now.Month < 10 )
                        {
                            year = year + "0" + System.DateTime.Now.Month ;
                        }
                        else
                        {
                            year = year + System.DateTime.Now.Month;
                        }
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append(" AND ");
                        }
                        stringBuilder.Append(" SUBSTRING(kjrq,1,6) = '" + year + "' ");


                    }
                    else
                    {

                        // Any other kjrq value must be a number followed by 个月之内. The suffix is
                        // stripped and the number is parsed, so "3个月之内" gives 3, and the clause
                        // compares the first six characters of kjrq with the year followed by
                        // "03". A remainder that is not a number makes Convert.ToInt32 throw
                        // FormatException.
                        if (Convert.ToInt32(item.Value.Replace("个月之内", "")) < 10)
                        {
                            year = year + "0" + item.Value.Replace("个月之内", "");
                        }
                        else
                        {
                            year = year + item.Value.Replace("个月之内", "");
                        }
                        if (stringBuilder.Length > 0)
                        {
                            stringBuilder.Append(" AND ");
                        }
                        stringBuilder.Append(" SUBSTRING(kjrq,1,6) = '" + year + "' ");
                    }
                }
                else if(item.Key.Equals("strtype") && item.Value =="直属企业用工")
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append(" AND ");
                    }
                    stringBuilder.Append(" (strtype = '加工贸易用工'or strtype = '料件内销用工') ");

                }
                else
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append(" AND ");
                    }
                    // General case: the key is written unchanged as a column name, and the value
                    // is quote-doubled inside single quotes. Key bgd_no with value A'1 gives
                    // bgd_no = 'A''1'.
                    stringBuilder.Append(" " + item.Key + " = '" + EscapeSqlText(item.Value) + "' ");
                }
            }
            // The assembled text becomes the where clause. groupby and orderby are passed as
            // given, and the table is fixed to t_ckbgd_info.
            IList<CustomsDeclarationForExport> iListResult =
                dataOperate.QueryAndPagingGroupBy<CustomsDeclarationForExport>("t_ckbgd_info", stringBuilder.ToString(),groupby, orderby,pageSize, currentIndex, out recordOut);
            return iListResult;
        }


        /// <summary>
        /// 查询报关单合带条件分组
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="currentIndex"></param>
        /// <param name="recordOut"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdDataOnConditionGroupby(string Condition
            , string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby,
            string tabName = "t_ckbgd_info")
        {
            // Variant that takes a finished where clause and passes it unchanged. tabName defaults
            // to t_ckbgd_info.
            IList<CustomsDeclarationForExport> iListResult =
                dataOperate.QueryAndPagingGroupBy<CustomsDeclarationForExport>(tabName, Condition, groupby, orderby, pageSize, currentIndex, out recordOut);
            return iListResult;
        }
        #region

        public IList<T> GetTableInfo<T>(string tableName)
        {
            // Reads all of tableName with no condition and maps the rows to T.
            IList<T> iListResult = dataOperate.Query<T>(tableName);
            return iListResult;
        }

        #endregion
        /// <summary>
        /// 根据报关单号查询报关单
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdDataByBgdno(string bgd_no)
        {
            // bgd_no is quote-doubled before it goes inside the quoted literal. A null bgd_no
            // stays null, and string.Format writes null as empty text, giving bgd_no =''.
            IList<CustomsDeclarationForExport> iListResult = this.dataOperate.Query<CustomsDeclarationForExport>(CommonConstants.sCkbgdSxCKBGD, string.Format(@"bgd_no ='{0}'", EscapeSqlText(bgd_no)));
            return iListResult;
        }

        /// <summary>
        /// 根据报关单号查询报关单
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdDataByBgdno(string condition, string field)
        {
            // Both arguments are SQL fragments placed as given, each in parentheses and joined by
            // and: condition "a=1" with field "b=2" gives "(a=1) and (b=2) ". Neither is
            // quote-doubled, so the caller supplies finished SQL.
            IList<CustomsDeclarationForExport> iListResult = this.dataOperate.Query<CustomsDeclarationForExport>(CommonConstants.sCkbgdSxCKBGD, string.Format(@"({0}) and ({1}) ", condition, field));
            return iListResult;
        }

        /// <summary>
        /// 根据时间段查询数据
        /// </summary>
        /// <param name="field"></param>
        /// <param name="betweenStart"></param>
        /// <param name="betweenEnd"></param>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetBgdDataByDate(string field,  Object betweenStart, Object betweenEnd)
        {
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            // The BETWEEN operand is a single text "start and end" built from each bound's
            // ToString, so 20 and 30 give "20 and 30". No quotes are added around either bound. A
            // null bound throws in FormatSqlValue when it calls GetType.
            string strbetweenvalue = string.Format(@"{0} and {1}", FormatSqlValue(betweenStart), FormatSqlValue(betweenEnd));
            queryCondition.Add(new Tuple<string, QueryCondition, object>(field, QueryCondition.Between, strbetweenvalue));
            IList<CustomsDeclarationForExport> iListResult = this.dataOperate.Query<CustomsDeclarationForExport>(CommonConstants.sCkbgdSxCKBGD,queryCondition.ToArray());
            return iListResult;
        }
        /// <summary>
        /// 查询报关单数量
        /// </summary>
        /// <returns></returns>
        public int GetBgdCount()
        {
            // Passes the text Count('ID') as the second argument to GetDataAmount and returns that
            // result directly.
            return this.dataOperate.GetDataAmount(CommonConstants.sCkbgdSxCKBGD, "Count('ID')");
        }

        /// <summary>
        /// 更新指定字段名
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="value"></param>
        /// <param name="strInSQL"></param>
        /// <returns></returns>
        public int updateSelectColumn(string columns, string value,Dictionary<string,List<string>> strInSQL)
        {
            // Hands the column, the value and the column-to-values map to the matching DataOperate
            // Update overload. Nothing is checked here.
            return this.dataOperate.Update(CommonConstants.sCkbgdSxCKBGD, columns, value, strInSQL);
        }
        //in查询的时候根据不同类型转换成string
        private string FormatSqlValue(object o)
        {
            // Every branch, the default included, assigns o.ToString(), so the result is
            // o.ToString() whatever the type. A null o throws NullReferenceException at GetType.
            string value = null;
            switch (o.GetType().ToString())
            {
                case "int":
                    value = o.ToString();
                    break;
                case "string":
                    value = o.ToString();
                    break;
                case "datetime":
                    value = o.ToString();
                    break;
                case "System.Int32":
                    value = o.ToString();
                    break;
                default:
                    value = o.ToString();
                    break;
            }
            return value;
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles every single quote so the value stays inside a quoted SQL literal: it's
            // becomes it''s. null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 指定上传
        /// </summary>
        /// <param name="dicInsertSQL"></param>
        /// <returns></returns>
        public int DeleteAllInsertData(Dictionary<string, Dictionary<string, object>> dicInsertSQL)
        {
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            //生成条件1=1
            queryCondition.Add(new Tuple<string, QueryCondition, object>("1",QueryCondition.EqualTo,"1"));
            //清空表
            dataOperate.Delete(CommonConstants.sCkbgdSxCKBGD, queryCondition.ToArray());
            // Only Insert results are summed; the value returned by Delete is discarded. With an
            // empty dicInsertSQL the table is still emptied and 0 is returned.
            int result = 0;
            foreach (Dictionary<string, object> dic in dicInsertSQL.Values)
            {
                result += this.dataOperate.Insert(CommonConstants.sCkbgdSxCKBGD, dic);
            }
            return result;
        }

        /// <summary>
        /// 指定上传
        /// </summary>
        /// <param name="dicInsertSQL"></param>
        /// <returns></returns>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicInsertSQL)
        {
            // Same loop as DeleteAllInsertData but without the delete, so existing rows are kept.
            int result = 0;
            foreach (Dictionary<string, object> dic in dicInsertSQL.Values)
            {
                result += this.dataOperate.Insert(CommonConstants.sCkbgdSxCKBGD, dic);
            }
            return result;
        }
        /// <summary>
        /// 更新指定表
        /// </summary>
        /// <param name="dicInsertSQL"></param>
        /// <returns></returns>
        public int Update(Dictionary<string, Dictionary<string, object>> dicInsertSQL,Dictionary<string, Dictionary<string, string>> condition)
        {
            // Sum of the per-key Update results.
            int result = 0;
            // Each key of dicInsertSQL names one row: dicInsertSQL[key] holds the values to set,
            // and condition[key] holds the column-value pairs that select the row. A key absent
            // from condition throws KeyNotFoundException. Extra keys in condition are never read.
            foreach (string item in dicInsertSQL.Keys)
            {
                // A new list per key, so the conditions of one row never carry over into the next.
                List<Tuple<string, QueryCondition, object>> conditions = new List<Tuple<string, QueryCondition, object>>();
                foreach (var con in condition[item])
                {
                    // Every pair becomes an EqualTo test of that column against the given string.
                    conditions.Add(new Tuple<string, QueryCondition, object>(con.Key,QueryCondition.EqualTo,con.Value));
                }
                result += this.dataOperate.Update(CommonConstants.sCkbgdSxCKBGD, dicInsertSQL[item],conditions.ToArray());
            }
            return result;
        }
        /// <summary>
        /// 查询获取到的数据
        /// </summary>
        /// <returns></returns>
        public IList<CustomsDeclarationForExport> GetDataByMultiCondition(Dictionary<string, string> multiCondition)
        {
            // Each entry becomes an EqualTo test of column against value. An empty dictionary
            // gives an empty condition array.
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            foreach (var item in multiCondition)
            {
                queryCondition.Add(new Tuple<string, QueryCondition, object>(item.Key, QueryCondition.EqualTo, item.Value));
            }
            IList<CustomsDeclarationForExport> iListResult
                = this.dataOperate.Query<CustomsDeclarationForExport>(CommonConstants.sCkbgdSxCKBGD, queryCondition.ToArray());
            return iListResult;
        }

        /// <summary>
        /// 根据条件返回表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IList<T> GetTable<T>(string tableName, Dictionary<string, List<string>> condition)
        {
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            // For each key the values are joined with commas into a new StringBuilder, and the
            // StringBuilder object itself, not a string, is stored as the In operand.
            StringBuilder stringBuilder = null;
            foreach (var item in condition)
            {
                stringBuilder = new StringBuilder();
                foreach (string s in item.Value)
                {
                    // Each value goes in as its ToString with no quotes, so values A and B give
                    // "A,B".
                    stringBuilder.Append(FormatSqlValue(s) + ",");
                }
                // The trailing comma is dropped only when something was appended. An empty value
                // list therefore leaves an empty builder instead of making Remove throw.
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }
                queryCondition.Add(new Tuple<string, QueryCondition, object>(item.Key, QueryCondition.In, stringBuilder));
            }
            IList<T> iListResult
                = this.dataOperate.Query<T>(tableName, queryCondition.ToArray());
            return iListResult;
        }

        /// <summary>
        /// 根据条件返回表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IList<T> GetTableAsDetails<T>(string sql, string tableName,Dictionary<string, List<string>> condition)
        {
            // Builds the In conditions exactly as GetTable<T> does, then passes the extra sql text
            // along with them to QueryAsDetails.
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            StringBuilder stringBuilder = null;
            foreach (var item in condition)
            {
                stringBuilder = new StringBuilder();
                foreach (string s in item.Value)
                {
                    stringBuilder.Append(FormatSqlValue(s) + ",");
                }
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }
                queryCondition.Add(new Tuple<string, QueryCondition, object>(item.Key, QueryCondition.In, stringBuilder));
            }
            IList<T> iListResult
                = this.dataOperate.QueryAsDetails<T>(sql, tableName, queryCondition.ToArray());
            return iListResult;
        }

        /// <summary>
        /// 根据条件修改从表
        /// </summary>
        /// <returns></returns>
        public int UpdateTableInfo(string tableName, Dictionary<string, object> set,string selectWhere, List<string> selectIn)
        {
            List<Tuple<string, QueryCondition, object>> queryCondition = new List<Tuple<string, QueryCondition, object>>();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var s in selectIn)
            {
                stringBuilder.Append(FormatSqlValue(s) + ",");
            }
            // The trailing comma is dropped without a length check. An empty selectIn makes
            // Remove(-1, 1) throw ArgumentOutOfRangeException, so at least one value is required.
            stringBuilder = stringBuilder.Remove(stringBuilder.Length - 1, 1);
            // selectWhere is the column tested with In against the joined list; values 5 and 7
            // give "5,7". As in GetTable<T>, the builder object is the operand.
            queryCondition.Add(new Tuple<string, QueryCondition, object>(selectWhere, QueryCondition.In, stringBuilder));
            return this.dataOperate.Update(tableName, set, queryCondition.ToArray());
        }

        /// <summary>
        /// 用户自定义sql语句集合执行
        /// </summary>
        /// <returns></returns>
        public bool UserDefineExecute(List<string> sqlStatements)
        {
            // Passes the statement list straight through and returns the DataOperate result.
            return this.dataOperate.UserDefineExecute(sqlStatements);
        }

        /// <summary>
        /// 查询whrein条件
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="colum"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable QueryWhereIn(string tableName, string colum, List<string> list)
        {
            // Passes table, column and values straight through and returns the DataTable.
            return dataOperate.QueryWhereIn(tableName, colum, list);
        }

        /// <summary>
        /// 返回查询对应的表
        /// </summary>
        /// <returns></returns>
        public DataSet GetTable(string sqlString)
        {
            // The object from QueryData is cast to DataSet. Any other runtime type makes the cast
            // throw InvalidCastException.
            return (DataSet) this.dataOperate.QueryData(sqlString);
        }
        /// <summary>
        /// 返回存取的证书文件
        /// </summary>
        /// <returns></returns>
        public string GetCaPassword()
        {
            // The declare-system type picks which password column of the settings table is read.
            // The table and the third argument, CommonConstants.sSettingID_168, are the same in
            // both branches. UpdatePassword makes the same choice, so a value it writes is read
            // back from the same column.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.KjPax)
            {
                // A null scalar throws NullReferenceException on ToString. A DBNull scalar gives
                // an empty string.
                return this.dataOperate.GetDataScalar(CommonConstants.sQuartzSettings,
                    CommonConstants.sKjPaxPassword_QuartzSettings, CommonConstants.sSettingID_168).ToString();
            }
            else
            {
                return this.dataOperate.GetDataScalar(CommonConstants.sQuartzSettings,
                    CommonConstants.sFgLawPassword_QuartzSettings, CommonConstants.sSettingID_168).ToString();
            }
        }
        /// <summary>
        /// 更新选择开件编码后更新密码
        /// </summary>
        /// <param name="cdPwd"></param>
        public int UpdatePassword(string cdPwd)
        {
            // Column choice mirrors GetCaPassword. The update passes only the single
            // column-to-value pair and no condition.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.KjPax)
            {
                return this.dataOperate.Update(CommonConstants.sQuartzSettings,
                    new Dictionary<string, object>() { { CommonConstants.sKjPaxPassword_QuartzSettings, cdPwd } });
            }
            else
            {
                return this.dataOperate.Update(CommonConstants.sQuartzSettings,
                     new Dictionary<string, object>() { { CommonConstants.sFgLawPassword_QuartzSettings, cdPwd } });
            }
        }

        /// <summary>
        /// 根据bgdno查询是否存在当前单据 按单据查询
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <returns></returns>
        public int GetImportBgdNoInt(string bgd_no)
        {
            // Counts rows whose ID column equals the quote-doubled bgd_no. The comparison is on
            // ID, not on a bgd_no column.
            return this.dataOperate.GetDataAmount(CommonConstants.sCkbgdSxCKBGD, "ID" + @" = '" + EscapeSqlText(bgd_no) + "'");
        }

        /// <summary>
        /// Same count as GetImportBgdNoInt with an extra spxh equality test. Both values are
        /// quote-doubled, and the result of GetDataAmount passes through Convert.ToInt32.
        /// </summary>
        public int GetImportBgdCountByBgdnoAndSpxh(string bgd_no, string spxh)
        {
            return Convert.ToInt32(this.dataOperate.GetDataAmount(CommonConstants.sCkbgdSxCKBGD, "ID" + @" = '" + EscapeSqlText(bgd_no) + "'" + @" and spxh = '" + EscapeSqlText(spxh) + "'"));
        }

        #region 运抵回执上传到报关数据库表
        /// <summary>
        /// 插入数据报关数据到数据库
        /// </summary>
        /// <param name="dicBgdSQL"></param>
        /// <returns></returns>
        public int InsertJKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            // Same loop as InsertCKTS, writing each inner dictionary to
            // CommonConstants.sCkbgdSxJKTS and summing the results.
            int result = 0;
            foreach (Dictionary<string, object> dic in dicBgdSQL.Values)
            {
                string tableName = CommonConstants.sCkbgdSxJKTS;
                result += this.dataOperate.Insert(tableName, dic);
            }
            return result;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="dicBgdSQL"></param>
        /// <returns></returns>
        public int InsertJKTS(Dictionary<string, object> dicBgdSQL)
        {
            // Single-row form of InsertJKTS; it returns the Insert result for that one row.
            string tableName = CommonConstants.sCkbgdSxJKTS;
            return this.dataOperate.Insert(tableName, dicBgdSQL);
        }
        #endregion

        #endregion
    }
}
