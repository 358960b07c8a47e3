/*
 * Counts rows, reads single scalar values, and builds and runs UPDATE and INSERT statements for
 * DataOperate. Every read first checks the global isNotServers flag. When the flag is false, the
 * query goes to the remote database service through dbOprService, inside an OperationContextScope
 * that carries a CodeSecurity message header holding the login name. When the flag is true, the
 * query runs on the local SQLite connection _conn. The write methods only assemble SQL text from
 * column/value dictionaries, passing each value through FormatFieldContent, and then hand the
 * statements to ExecuteSql, ExcuteSql or UserDefineExecute. Table names, fields and conditions are
 * joined in as raw text, so callers must supply them already in finished SQL form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SqliteDataAccess;

namespace EvmeBex
{
    public partial class DataOperate : IDataOperate
    {
        public int GetDataAmount(string tableName, string condition)
        {
            // condition is appended with no separator, so it must bring its own leading space and
            // keyword. For example, " where flag=1" gives "select count(*) from t where flag=1",
            // and an empty condition counts every row of the table.
            string query = "select count(*) from " + tableName + condition;
            object result;
            int num = -1, imageAcountValue;
            if (!ETRIMP_Common.GlobalSystemParam.isNotServers)
            {
                // Returns -1 at once, the same value the catch below produces, so a caller cannot
                // tell an unopened channel from a failed query by the result alone.
                if (!TryOpenChannel())
                    return -1;
                try
                {
                    // Headers added to OperationContext.Current apply only to calls made on this
                    // channel while the scope is open, so the header must be added inside it and
                    // before ExecuteScalar.
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))//用于分割上下文  
                    {
                        MessageHeader<string> head = new MessageHeader<string>();
                        username = ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;
                        MessageHeader someHeader;
                        // A login name that IsIsoCharset rejects is replaced by a fixed marker
                        // string. This also overwrites the shared username field, which other
                        // methods of the class assign as well.
                        if (IsIsoCharset(username))
                        {
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }
                        else
                        {
                            username = "CharMustUTF-8";
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }//通过这个消息头，就可以通过中间件访问服务器 
                        OperationContext.Current.OutgoingMessageHeaders.Add(someHeader);//写入消息头
                        result = dbOprService.ExecuteScalar(ETRIMP_Common.GlobalSystemParam.SeverBaseName, query, CommandType.Text);
                        // A null result gives 0. "12" gives 12. A non-null result that does not
                        // parse as int, such as "abc", also leaves 0, because TryParse sets its
                        // out value to 0 on failure.
                        if (result != null)
                            int.TryParse(result.ToString(), out imageAcountValue);
                        else
                            imageAcountValue = 0;
                        num = imageAcountValue;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from building the header or from the remote call ends here;
                    // the message is kept globally and -1 is returned.
                    ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "查询数据库非法或查找不到对应数据，请确保为有效的数据库后重新执行";
                    num = -1;
                }
            }
            else
            {
                //本地数据库
                result = SqliteHelper.ExecuteScalarWithType(_conn, query, CommandType.Text);
                if (result != null)
                    int.TryParse(result.ToString(), out imageAcountValue);
                else
                    imageAcountValue = 0;
                num = imageAcountValue;
            }
            return num;
        }

        #region 功能变更时获取满足条件记录条数
        /// <summary>
        /// 功能变更时获取满足条件记录条数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int GetDataAmountOnCondition(string tableName, string condition)
        {
            // Builds and runs the same count query as GetDataAmount, with the same -1 and 0 rules,
            // so the two methods give the same result for the same input.
            string query = "select count(*) from " + tableName + condition;
            
            object result;
            int num = -1, imageAcountValue;

            //执行中心数据库查询
            if (!ETRIMP_Common.GlobalSystemParam.isNotServers)
            {
                if (!TryOpenChannel())
                    return -1;
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))//用于分割上下文  
                    {
                        MessageHeader<string> head = new MessageHeader<string>();
                        username = ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;
                        MessageHeader someHeader;
                        if (IsIsoCharset(username))
                        {
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }
                        else
                        {
                            username = "CharMustUTF-8";
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }//通过这个消息头，就可以通过中间件访问服务器 
                        OperationContext.Current.OutgoingMessageHeaders.Add(someHeader);//写入消息头
                        result = dbOprService.ExecuteScalar(ETRIMP_Common.GlobalSystemParam.SeverBaseName, query, CommandType.Text);
                        if (result != null)
                            int.TryParse(result.ToString(), out imageAcountValue);
                        else
                            imageAcountValue = 0;
                        num = imageAcountValue;
                    }
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "查询数据库非法或查找不到对应数据，请确保为有效的数据库后重新执行";
                    num = -1;
                }
            }
            else
            {
                //执行本地数据库查询
                result = SqliteHelper.ExecuteScalarWithType(_conn, query, CommandType.Text);
                if (result != null)
                    int.TryParse(result.ToString(), out imageAcountValue);
                else
                    imageAcountValue = 0;
                num = imageAcountValue;
            }
            return num;
        }
        #endregion

        public object GetDataScalar(string tableName, string field, string condition)
        {
            // field is pasted in raw, so it can be an expression such as max(id); condition
            // follows the same leading-space rule as the count queries.
            string query = "select "+ field +" from " + tableName + condition;
            object result = null;
            if (!ETRIMP_Common.GlobalSystemParam.isNotServers)
            {
                if (!TryOpenChannel())
                    return DBNull.Value;
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))//用于分割上下文  
                    {
                        MessageHeader<string> head = new MessageHeader<string>();
                        username = ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;
                        MessageHeader someHeader;
                        if (IsIsoCharset(username))
                        {
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }
                        else
                        {
                            username = "CharMustUTF-8";
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }//通过这个消息头，就可以通过中间件访问服务器 
                        OperationContext.Current.OutgoingMessageHeaders.Add(someHeader);//写入消息头
                        result = dbOprService.ExecuteScalar(ETRIMP_Common.GlobalSystemParam.SeverBaseName, query, CommandType.Text);
                    }
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "查询数据库非法或查找不到对应数据，请确保为有效的数据库后重新执行";
                    result = DBNull.Value;
                }
            }
            else//本地数据库
                result = SqliteHelper.ExecuteScalarWithType(_conn, query, CommandType.Text);

            return result;
        }

        /// <summary>
        /// 可应付复杂动态SQL语句select 非唯一，多取第一行
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public object GetDataScalar(string query)
        {
            object result = null;
            // Same remote and local split as the overload above, but the caller passes the whole
            // statement, so no table or condition text is added.
            if (!ETRIMP_Common.GlobalSystemParam.isNotServers)
            {
                if (!TryOpenChannel())
                    return DBNull.Value;
                try
                {
                    using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))//用于分割上下文  
                    {
                        MessageHeader<string> head = new MessageHeader<string>();
                        username = ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;
                        MessageHeader someHeader;
                        if (IsIsoCharset(username))
                        {
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }
                        else
                        {
                            username = "CharMustUTF-8";
                            head = new MessageHeader<string>(username);
                            someHeader = head.GetUntypedHeader("CodeSecurity", "http://sep/");
                        }//通过这个消息头，就可以通过中间件访问服务器 
                        OperationContext.Current.OutgoingMessageHeaders.Add(someHeader);//写入消息头
                        result = dbOprService.ExecuteScalar(ETRIMP_Common.GlobalSystemParam.SeverBaseName, query, CommandType.Text);
                    }
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.GlobalSystemParam.ErrServersMessage = "查询数据库非法或查找不到对应数据，请确保为有效的数据库后重新执行";
                    result = DBNull.Value;
                }
            }
            else//本地数据库
                result = SqliteHelper.ExecuteScalarWithType(_conn, query, CommandType.Text);

            return result;
        }

        /// <summary>
        /// 更新不带条件的单条记录
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="data">要更新的数据{{列名1，列值1}，{列名2，列值2}，...，{列名n，列值n}}</param>
        /// <returns></returns>
        public int Update(string tableName, Dictionary<string, object> data)
        {
            //检查数据的正确性
            if (data == null || data.Count == 0)
            {
                // Returning early also keeps sbFields.Remove(0, 1) below from running on an empty
                // builder, which would throw ArgumentOutOfRangeException.
                return 0;
            }
            StringBuilder sbFields = new StringBuilder();//定义变量用于构造字符串
            foreach (KeyValuePair<string, object> pair in data)//一条记录的所有数据逐次读取
            {
                // Unlike the other overloads, this passes the value's ToString() text to
                // FormatFieldContent rather than the object itself.
                sbFields.Append(string.Format(",{0}={1}", pair.Key, FormatFieldContent(pair.Value.ToString())));//构造字段的语句?如 “，zzmc = '008'"
            }

            // Each pair starts with a comma, so Remove(0, 1) drops the first one: {a:1, b:2}
            // builds ",a=X,b=Y" and becomes "a=X,b=Y". With no WHERE clause, the statement applies
            // to every row of the table.
            string strSql = string.Format("UPDATE {0} SET {1}", tableName, sbFields.Remove(0, 1));//构造更新语句
            return ExecuteSql(strSql);//调用通用执行接口，在数据库中执行构造好的SQL语句
        }

        /// <summary>
        /// 更新带条件的单条记录 同更新不带条件的单条记录，但增加条件
        /// </summary>
        /// <param name="tableName">表名称.</param>
        /// <param name="data">要更新的数据{{列名1，列值1}，{列名2，列值2}，...，{列名n，列值n}}</param>
        /// <param name="condition">查询更新条件{{列名1，'查询类型'，列值1}，{列名2，'查询类型'，列值2}，...，{列名n，'查询类型'，列值n}}</param>
        /// <returns></returns>
        public int Update(string tableName, Dictionary<string, object> data, params Tuple<string, QueryCondition, object>[] condition)
        {
            //检查数据的正确性
            if (data == null || data.Count == 0)
            {
                return 0;
            }
            StringBuilder sbFields = new StringBuilder();//定义变量用于构造字符串
            foreach (KeyValuePair<string, object> pair in data)//一条记录的所有数据逐次读取
            {
                sbFields.Append(string.Format(",{0}={1}", pair.Key, FormatFieldContent(pair.Value)));//构造字段的语句:..."，T_JCZ_K010002 = '345654'"
            }

            // The WHERE text is whatever CombCondition builds from the condition tuples; the SET
            // list is trimmed the same way as in the overload without a condition.
            string strSql = string.Format("UPDATE {0} SET {1} WHERE {2}", tableName, sbFields.Remove(0, 1), CombCondition(condition));//更新表语句
            return ExecuteSql(strSql);//调用通用执行接口，在数据库中执行构造好的SQL语句
        }

        /// <summary>
        /// 根据传入的条件更新指定表格中的信息
        /// </summary>
        /// <param name="dicInsertSQL"></param>
        /// <param name="condition"></param>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public int Update(Dictionary<string, Dictionary<string, object>> dicInsertSQL, Dictionary<string, Tuple<string, QueryCondition, object>[]> condition, string tabName)
        {
            List<string> strList = new List<string>();
            StringBuilder sbFields = new StringBuilder();//定义变量用于构造字符串
            // Builds one UPDATE per outer key: dicInsertSQL[key] gives the SET pairs and
            // condition[key] the WHERE tuples. Every key must therefore also exist in condition,
            // or the indexer throws KeyNotFoundException, and each inner dictionary must be
            // non-empty for the Remove below.
            foreach (string key in dicInsertSQL.Keys)
            {
                // One builder is reused for every key, so it is cleared before each statement is
                // built.
                sbFields.Clear();
                foreach (KeyValuePair<string, object> pair in dicInsertSQL[key])//一条记录的所有数据逐次读取
                {
                    sbFields.Append(string.Format(",{0}={1}", pair.Key, FormatFieldContent(pair.Value)));//构造字段的语句:..."，T_JCZ_K010002 = '345654'"
                }
                string strSql = string.Format("UPDATE {0} SET {1} WHERE {2}", tabName, sbFields.Remove(0, 1), CombCondition(condition[key]));//更新表语句
                strList.Add(strSql);
            }

            // All statements go to ExcuteSql together as one list, and its return value is passed
            // back unchanged.
            return ExcuteSql(strList);
        }

        /// <summary>
        /// 根据传入的条件更新指定表格中的信息
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columns"></param>
        /// <param name="value"></param>
        /// <param name="strInSQL"></param>
        /// <returns></returns>
        public int Update(string tableName, string columns, string value, Dictionary<string, List<string>> strInSQL)
        {
            // The early return matters because on an empty map the trailing trim below would call
            // Remove with a negative start and throw.
            if (0 == strInSQL.Count) return 0;
            StringBuilder sbFields = new StringBuilder();
            StringBuilder valueData;
            foreach (KeyValuePair<string, List<string>> pair in strInSQL)//一条记录的所有数据逐次读取
            {
                valueData = new StringBuilder();
                // The items of each list are formatted and joined with commas; for example, two
                // items give "X,Y" once the leading comma is removed.
                foreach (string str in pair.Value)
                {
                    valueData.Append(string.Format(",{0}", FormatFieldContent(str)));//构造字段的语句:..."，T_JCZ_K010002 = '345654'"
                }
                sbFields.Append(string.Format("WHEN ({0}) THEN {1} ",
                   pair.Key, valueData.Remove(0, 1)));
                // Every pair is followed by one more "WHEN " so that the next pair can attach,
                // which leaves a spare one after the last pair.
                sbFields.Append("WHEN ");
            }
            sbFields.Remove(sbFields.Length - 5, 5);//删除末尾多余的“WHEN ”5个字符
            string strSql = string.Format("UPDATE {0} SET {1} = Case {2} ELSE {3} END", tableName, columns, value, sbFields);//更新表语句
            return ExecuteSql(strSql);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="dicUpdateData"></param>
        /// <param name="tabName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public bool Update(Dictionary<string, Dictionary<string, object>> dicUpdateData, string tabName, string keyName)
        {
            List<string> strArray = new List<string>();
            StringBuilder strSql;
            // Each outer key is the key column's value for one row, and its inner dictionary holds
            // the columns to set, giving one statement per row.
            foreach (KeyValuePair<string, Dictionary<string, object>> pair in dicUpdateData)
            {
                strSql = new StringBuilder("Update ");
                strSql.AppendFormat(" {0} Set ", tabName);
                foreach (KeyValuePair<string, object> childPair in pair.Value)
                {
                    strSql.AppendFormat(" {0}={1}, ", childPair.Key, FormatFieldContent(childPair.Value));
                }
                // Every assignment ends with ", ", and this cut removes the last one, so " a=X,
                // b=Y, " ends at "b=Y" before the where clause is added.
                strSql.Remove(strSql.Length - 2, 2);
                strSql.AppendFormat(" where {0}={1} ", keyName, FormatFieldContent(pair.Key));
                strArray.Add(strSql.ToString());
            }

            // UserDefineExecute receives every row's statement in one list, and its bool result is
            // returned.
            return UserDefineExecute(strArray);
        }

        /// <summary>
        /// 更新表
        /// </summary>
        /// <param name="dicUpdateData"></param>
        /// <param name="tabName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public bool Update(Dictionary<string, object> dicUpdateData, string tabName, string keyName)
        {
            List<string> strArray = new List<string>();
            // Puts the single statement in a list so it goes through the same UserDefineExecute
            // path as the batch overload.
            strArray.Add(GetUpdSql(dicUpdateData, tabName, keyName));
            return UserDefineExecute(strArray);
        }

        /// <summary>
        /// 获取更新语句
        /// </summary>
        /// <param name="dicUpdateData"></param>
        /// <param name="tabName"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public string GetUpdSql(Dictionary<string, object> dicUpdateData, string tabName, string keyName)
        {
            StringBuilder strSql = new StringBuilder("Update ");
            strSql.AppendFormat(" {0} Set ", tabName);
            foreach (KeyValuePair<string, object> pair in dicUpdateData)
            {
                strSql.AppendFormat(" {0}={1}, ", pair.Key, FormatFieldContent(pair.Value));
            }
            strSql.Remove(strSql.Length - 2, 2);
            // The key value is read from the same dictionary, so keyName must be one of its keys,
            // or the indexer throws KeyNotFoundException. The key column is therefore also written
            // in the SET list with its own value.
            strSql.AppendFormat(" where {0}={1} ", keyName, FormatFieldContent(dicUpdateData[keyName]));
            return strSql.ToString();
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="data">要插入的数据</param>
        /// <returns></returns>
        public int Insert(string tableName, Dictionary<string, object> data)
        {
            //检查数据的正确性
            if (data == null || data.Count == 0)
            {
                // This guard also protects GetInsSql, whose Remove calls need at least one pair.
                return 0;
            }
            return ExecuteSql(GetInsSql(tableName, data));
        }
        
        /// <summary>
        /// 插入语句
        /// </summary>
        /// <returns></returns>
        public string GetInsSql(string tableName, Dictionary<string, object> data)
        {
            StringBuilder sbKeys = new StringBuilder();
            StringBuilder sbValues = new StringBuilder();
            //处理传入的字典
            foreach (KeyValuePair<string, object> pair in data)
            {
                // Column names and values are collected in the same dictionary order, so each
                // value lines up with its column: {a:1, b:2} gives INSERT INTO t(a,b) VALUES(X,Y).
                sbKeys.Append(string.Format(",{0}", pair.Key));
                sbValues.Append(string.Format(",{0}", FormatFieldContent(pair.Value)));
            }

            //格式化sql语句
            string strSql = string.Format("INSERT INTO {0}({1}) VALUES({2})",
                 tableName, sbKeys.Remove(0, 1), sbValues.Remove(0, 1));//插入到表语句

            return strSql;
        }
    }
}
