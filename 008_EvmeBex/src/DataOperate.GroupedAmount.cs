/*
 * Extends DataOperate with grouped paging, plain paging and row counting. QueryAndPagingGroupBy
 * picks a select list for a grouped page query from the table name, using a static map from
 * resource-looked-up table names to positions, and then passes everything to
 * QueryDataAndPagingGroupBy. QueryAndPaging sends the call to one of several paging overloads,
 * depending on whether fields and conditions are empty. GetDataAmount counts rows either on the
 * local SQLite connection or through the remote dbOprService channel, chosen by
 * GlobalSystemParam.isNotServers, and reports failure as -1.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Data;
using Entities;
using ETRIMP_Common;
using System.Text;
using System.Runtime.CompilerServices;
using SqliteDataAccess;

namespace EvmeBex
{
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        /// 分组查询时各表名对应的查询字段序号
        /// </summary>
        private static Dictionary<string, int> groupByTableIndexes;

        #region 对数据库的增删改的操作
        /// <summary>
        /// 分组分页查询(按表名生成查询字段)
        /// </summary>
        /// <paramname="tableName">数据表的名</param>
        /// <paramname="condition">查询条件</param>
        /// <paramname="groupby">分组字段</param>
        /// <paramname="orderFields">对数据结果进行排序的字段列表</param>
        /// <paramname="pageSize">每页(可以分的页的数量) </param>
        /// <paramname="currentIndex">当前页面的索引</param>
        ///<paramname="recordOut">查询出来数据的总条数</param>
        /// <returns>返回的数据类型</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPagingGroupBy<T>(string tableName, string condition, string groupby, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // The base select text comes from resource 29250. Most cases append to it, while cases
            // 14, 29 and 77 clear it and replace it completely. A null or unknown table name
            // leaves only the base text.
            StringBuilder selectSql = new StringBuilder(ResourceLookup.ResourceLookup.GetString(29250));

            if (tableName != null)
            {
                // The field is assigned only after every name has been added, so this thread never
                // reads a partly filled map from it.
                if (groupByTableIndexes == null)
                {
                    // An id's position in this array becomes its case label below. For example,
                    // the thirteenth entry, 4666, maps to index 12 and takes case 12. Inserting or
                    // moving an entry shifts every later label, while appending at the end keeps
                    // the existing labels.
                    int[] tableNameIds = new int[]
                    {
                        4772, 4798, 4820, 4844, 4866, 4890, 4914, 4940, 4962, 4986,
                        5010, 5032, 4666, 4694, 5112, 5056, 5086, 5138, 5164, 5192,
                        5218, 5246, 5276, 5302, 5328, 5356, 5384, 5410, 5436, 29338,
                        5466, 5492, 5518, 5542, 5564, 5594, 5614, 5642, 5664, 5690,
                        5712, 5736, 5762, 5784, 5808, 5830, 5856, 5882, 5908, 5934,
                        5956, 5978, 6008, 6038, 6060, 6090, 6110, 6130, 6196, 6152,
                        6174, 6244, 6266, 6288, 6322, 6390, 6448, 29368, 6416, 6622,
                        6652, 6688, 6718, 6744, 6770, 6796, 6822, 6846, 6940
                    };
                    var indexes = new Dictionary<string, int>(tableNameIds.Length);
                    for (int i = 0; i < tableNameIds.Length; i++)
                    {
                        // Dictionary.Add throws ArgumentException if two ids give the same string.
                        // The field then stays null, so the next call tries to build the map
                        // again.
                        indexes.Add(ResourceLookup.ResourceLookup.GetString(tableNameIds[i]), i);
                    }
                    groupByTableIndexes = indexes;
                }

                int tableIndex;
                // The default string comparer matches names exactly and is case-sensitive. A name
                // that is not found adds nothing to the base text.
                if (groupByTableIndexes.TryGetValue(tableName, out tableIndex))
                {
                    // Several indexes share one fragment. For example, 0 to 5 all append 29392,
                    // and 6 to 11 together with 24 append 29430.
                    switch (tableIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(29392));
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 24:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(29430));
                            break;
                        case 12:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(29498));
                            break;
                        case 13:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(29828));
                            break;
                        case 14:
                            // Index 14 discards the base text, so the final select comes only from
                            // 29906.
                            selectSql.Clear();
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(29906));
                            break;
                        case 15:
                        case 16:
                        case 44:
                        case 45:
                        case 46:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30194));
                            break;
                        case 17:
                        case 18:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30232));
                            break;
                        case 19:
                        case 20:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30334));
                            break;
                        case 21:
                        case 22:
                        case 78:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30412));
                            break;
                        case 23:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30484));
                            break;
                        case 25:
                            // This choice reads GlobalSystemParam.CurrentSBVersionType on every
                            // call, so changing that setting changes the select list without
                            // rebuilding the map.
                            if (CommonEnum.DeclareSystemType.Default.Equals(GlobalSystemParam.CurrentSBVersionType))
                            {
                                selectSql.Append(ResourceLookup.ResourceLookup.GetString(30522));
                            }
                            else
                            {
                                selectSql.Append(ResourceLookup.ResourceLookup.GetString(30590));
                            }
                            break;
                        case 26:
                        case 27:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30648));
                            break;
                        case 28:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30678));
                            break;
                        case 29:
                            selectSql.Clear();
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(30698));
                            break;
                        case 30:
                        case 31:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(31748));
                            break;
                        case 32:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(31820));
                            break;
                        case 33:
                        case 34:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(31884));
                            break;
                        case 35:
                        case 36:
                        case 38:
                        case 39:
                        case 40:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32124));
                            break;
                        case 37:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32158));
                            break;
                        case 41:
                        case 42:
                        case 43:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32582));
                            break;
                        case 47:
                        case 49:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32616));
                            break;
                        case 48:
                        case 50:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32720));
                            break;
                        case 51:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32784));
                            break;
                        case 52:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(32938));
                            break;
                        case 53:
                        case 54:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33050));
                            break;
                        case 55:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33190));
                            break;
                        case 56:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33284));
                            break;
                        case 57:
                        case 61:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33314));
                            break;
                        case 58:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33356));
                            break;
                        case 59:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33392));
                            break;
                        case 60:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33454));
                            break;
                        case 62:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33494));
                            break;
                        // Indexes 63 and 64 append nothing and keep only the base text, which has
                        // the same effect as an unknown name.
                        case 63:
                        case 64:
                            break;
                        case 65:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(33614));
                            break;
                        case 66:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(34134));
                            break;
                        case 67:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(34410));
                            break;
                        case 68:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(34648));
                            break;
                        case 69:
                        case 70:
                        case 71:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35084));
                            break;
                        case 72:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35112));
                            break;
                        case 73:
                            // The fragment depends on GlobalSystemParam.IsAnyCompanyLogin at the
                            // time of the call.
                            if (GlobalSystemParam.IsAnyCompanyLogin)
                            {
                                selectSql.Append(ResourceLookup.ResourceLookup.GetString(35144));
                            }
                            else
                            {
                                selectSql.Append(ResourceLookup.ResourceLookup.GetString(35176));
                            }
                            break;
                        case 74:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35202));
                            break;
                        case 75:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35344));
                            break;
                        case 76:
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35370));
                            break;
                        case 77:
                            selectSql.Clear();
                            selectSql.Append(ResourceLookup.ResourceLookup.GetString(35860));
                            break;
                    }
                }
            }

            // Only orderFields is turned into a clause, by BuildOrderClause. condition and groupby
            // pass through unchanged, and recordOut is set by QueryDataAndPagingGroupBy.
            return QueryDataAndPagingGroupBy<T>(tableName, selectSql.ToString(), condition, groupby, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 分页查询(自动生成Sql语句)
        /// </summary>
        /// <paramname="tableName">数据表的名</param>
        /// <paramname="fields">需要查询的字段列表</param>
        /// <paramname="condition">查询条件列表(字段名称、比较方式、字段对应的值)</param>
        /// <paramname="orderFields">对数据结果进行排序的字段列表</param>
        /// <paramname="pageSize">每页(可以分的页的数量) </param>
        /// <paramname="currentIndex">当前页面的索引</param>
        ///<paramname="recordOut">查询出来数据的总条数</param>
        /// <returns>返回的数据类型</returns>
        public IList<T> QueryAndPaging<T>(string tableName, string[] fields, Tuple<string, QueryCondition, object>[] condition, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // Empty arrays pick the overload. With both empty, only the table and order are used.
            // With no fields, the condition array goes to its own overload. With no conditions,
            // the fields are joined and the condition is empty. Otherwise CombCondition builds the
            // condition text. A null array throws NullReferenceException when Length is read.
            if (fields.Length == 0 && condition.Length == 0)
            {
                return QueryAndPaging<T>(tableName, orderFields, pageSize, currentIndex, out recordOut);
            }
            else if (fields.Length == 0)
            {
                return QueryAndPaging<T>(tableName, condition, orderFields, pageSize, currentIndex, out recordOut);
            }
            else if (condition.Length == 0)
            {
                return QueryDataAndPaging<T>(tableName, JoinStrings(fields), string.Empty, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
            }
            else
            {
                return QueryDataAndPaging<T>(tableName, JoinStrings(fields), CombCondition(condition), BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
            }
        }

        /// <summary>
        /// 查询某张表所有的数据量
        /// </summary>
        /// <paramname="tableName">表名</param>
        /// <returns>返回数据的数量</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataAmount(string tableName)
        {
            // tableName is formatted directly into the count statement.
            string strSql = string.Format("select count(*) from {0}", tableName);
            // The value -1 stays when no branch runs, for example when the channel cannot be
            // opened, or when the remote call throws. It becomes 0 once a query has run and its
            // result is null or cannot be parsed. A scalar of 42 gives 42.
            var recordOut = -1;
            object objRe;

            // When isNotServers is set, the count runs locally on _conn through SqliteHelper and
            // never touches the remote service.
            if (GlobalSystemParam.isNotServers)
            {
                recordOut = 0;
                objRe = SqliteHelper.ExecuteScalarWithType(_conn, strSql, CommandType.Text);
                if (objRe != null)
                {
                    // A failed TryParse sets recordOut to 0.
                    int.TryParse(objRe.ToString(), out recordOut);
                }
            }
            else if (TryOpenChannel())
            {
                // If TryOpenChannel returns false, the count is skipped and -1 is returned.
                try
                {
                    // The scope makes the channel's operation context current, so the header added
                    // below goes only with calls made inside this using block.
                    using (OperationContextScope scopes = new OperationContextScope(dbOprService as IContextChannel))
                    {
                        // The shared username field is overwritten on each call. An empty name is
                        // replaced by a placeholder so the header always carries text. A null
                        // LoginUser throws here, which the catch turns into -1.
                        username = GlobalSystemParam.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                        {
                            username = "unknow user!";
                        }
                        //消息头部创建
                        MessageHeader<string> header = new MessageHeader<string>(username);
                        var body = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(body);

                        // The count runs against the database named by
                        // GlobalSystemParam.SeverBaseName.
                        objRe = dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, strSql, CommandType.Text);
                        // recordOut leaves -1 only after the remote call has returned, so an
                        // exception during the call keeps the failure value.
                        recordOut = 0;
                        if (objRe != null)
                        {
                            int.TryParse(objRe.ToString(), out recordOut);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception is caught here. A message is left in
                    // GlobalSystemParam.ErrServersMessage for callers to check, and -1 is returned
                    // instead of the exception being rethrown.
                    GlobalSystemParam.ErrServersMessage = "ERROR when GetDataAmount";
                    recordOut = -1;
                }
            }

            return recordOut;
        }
        #endregion
    }
}
