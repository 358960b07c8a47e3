using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 证明单证采集 数据查询与存取 (over EvmeBex.DataOperate, local database or server as the suite is set up).
    /// </summary>
    public partial class CertificationCollectingQuery
    {
        private readonly DataOperate dataOperate = new DataOperate();

        /// <summary>
        /// 检查启动参数 (the same check as every program of the suite: SystemInfo.CheckGlobleParamWpf)
        /// </summary>
        public bool CheckGlobleParam(string[] strs)
        {
            // No argument fails the check at once and leaves the global parameters untouched.
            if (strs == null || strs.Length == 0)
                return false;

            GlobalSystemParam.SetGlobalParams(strs);

            return new SystemInfo().CheckGlobleParamWpf(strs);
        }

        /// <summary>
        /// 按SQL (or a table name) 查询实体集合
        /// </summary>
        public List<T> QueryData<T>(string sql)
        {
            string text = sql.Trim();
            if (text.StartsWith("select", StringComparison.OrdinalIgnoreCase))
                return dataOperate.QueryData<T>(text).ToList();
            // the returned-goods dialogs hand a condition on the code table of T (" where hgcode!=''", "total < 300")
            if (text.StartsWith("where ", StringComparison.OrdinalIgnoreCase))
                return dataOperate.QueryData<T>("select * from " + typeof(T).Name + " " + text).ToList();
            if (text.IndexOfAny(new[] { ' ', '<', '>', '=' }) >= 0)
                return dataOperate.QueryData<T>("select * from " + typeof(T).Name + " where " + text).ToList();
            // the edit dialogs hand a code table's name (bi_currency, bi_trademode): all its rows
            return dataOperate.Query<T>(text).ToList();
        }

        /// <summary>
        /// 通过列值查询实体集合
        /// </summary>
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            return dataOperate.Query<T>(tableName, new[] { Tuple.Create(column, QueryCondition.等于, (object)colValue) });
        }

        /// <summary>
        /// 取表的列名
        /// </summary>
        public List<string> GetTableColNames(string tableName)
        {
            return dataOperate.GetTableColNames(tableName);
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        public int InsertData(Dictionary<string, object> dicData, string tableName)
        {
            return dataOperate.Insert(tableName, dicData);
        }

        /// <summary>
        /// 分页查询 (条件, 分组, 排序字段)
        /// </summary>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, ref int recordOut, string orderby)
        {
            return dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, string.IsNullOrEmpty(orderby) ? null : new[] { orderby }, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// 读取审核外贸企业反馈信息 (TalviFen.BizLogic)
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<T> ReadWMAuditingFeedbackDataList<T>()
        {
            return new TalviFen.BizLogic().ReadWMAuditingFeedbackDataList<T>();
        }

        /// <summary>
        /// 按主键删除数据 (作废删除: one record of the table, by its key)
        /// </summary>
        public int DeleteData(string tableName, string keyName, string keyValue)
        {
            return dataOperate.Delete(tableName, Tuple.Create(keyName, QueryCondition.等于, (object)keyValue));
        }

        /// <summary>
        /// 按主键更新数据
        /// </summary>
        public bool UpdateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            return dataOperate.Update(dicData, tableName, keyName);
        }

        /// <summary>
        /// 取所属期某币种的汇率 (ls_sl: biaoshi_1 币种代码, fl 汇率), 列名 usd_hl (the name its caller, the 委托出口 dialog, reads)
        /// </summary>
        public DataTable GetHlBySbymAndBicode(string sb_ym, string bicode)
        {
            DataSet ds = dataOperate.Query("ls_sl", new[]
            {
                Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym),
                Tuple.Create("biaoshi_1", QueryCondition.等于, (object)bicode)
            });
            DataTable dt = ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            if (dt.Columns.Contains("fl") && !dt.Columns.Contains("usd_hl"))
                dt.Columns["fl"].ColumnName = "usd_hl";
            return dt;
        }

        /// <summary>
        /// 以事务执行SQL语句列表 (statements with values, such as Get_Rec_Url_FileName's, run with them as parameters: 008 UserDefineExecute)
        /// </summary>
        public bool Get_Sql_Query(List<string> strlist)
        {
            return dataOperate.UserDefineExecute(strlist);
        }

        /// <summary>
        /// 查询表记录数
        /// </summary>
        public int Sel_TabCount(string tabName, string args = "")
        {
            return string.IsNullOrEmpty(args) ? dataOperate.GetDataAmount(tabName) : dataOperate.GetDataAmount(tabName, args);
        }

        /// <summary>
        /// 取认定信息(yd_rdxx)某列的值
        /// </summary>
        public void GetRdxxValue(string colName, ref string colValue)
        {
            DataSet ds = dataOperate.QueryData("select * from yd_rdxx");
            if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0 && ds.Tables[0].Columns.Contains(colName))
            {
                colValue = ds.Tables[0].Rows[0][colName].ToString();
            }
        }

        /// <summary>
        /// 按表名查询(可按列模糊过滤)
        /// </summary>
        public DataTable SelectFromTableName(string tableName, string column = "", string value = "")
        {
            DataSet ds = string.IsNullOrWhiteSpace(column)
                ? dataOperate.QueryData("select * from " + tableName)
                : dataOperate.Query(tableName, new[] { Tuple.Create(column, QueryCondition.Like, (object)value) });
            return ds.Tables[0];
        }

        /// <summary>
        /// 按SQL查询DataTable
        /// </summary>
        public DataTable SelectFromSQLContent(string sql)
        {
            return dataOperate.QueryData(sql).Tables[0];
        }
        /// <summary>
        /// 取待导入的报关单数据: a query, or the name of the table to read whole
        /// </summary>
        public List<T> GetCkbgdImportData<T>(string sqlOrTableName)
        {
            string sql = sqlOrTableName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                ? sqlOrTableName : "select * from " + sqlOrTableName;
            return dataOperate.QueryData<T>(sql).ToList();
        }

        /// <summary>
        /// 取表中所属期的最大申报序号; the customs-declaration import hands its series instead, "EX" (the XH edition) for
        /// SbCkbgd_Product and "EM" for SbCkbgd, the tables it writes in each
        /// </summary>
        public string GetMaxSbNoImp(string tableName, string sb_ym)
        {
            tableName = tableName == "EX" ? "SbCkbgd_Product" : tableName == "EM" ? "SbCkbgd" : tableName;
            DataSet ds = dataOperate.Query(tableName, new[] { Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym) });
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r["sb_no"])).DefaultIfEmpty("").Max();
        }

        /// <summary>读取审核反馈信息 (the SC feedback list, as TalviFen.BizLogic reads it)</summary>
        public System.Collections.ObjectModel.ObservableCollection<T> ReadAuditingFeedbackDataList<T>()
        {
            return new TalviFen.BizLogic().ReadSCAuditingFeedbackDataList<T>();
        }

        /// <summary>保存查询模块: the rows of the table stored in the table it names</summary>
        public bool ExecuteProcedureSaveQueryModule(DataTable dt, string key)
        {
            if (dt == null || string.IsNullOrEmpty(dt.TableName))
                return false;
            foreach (DataRow row in dt.Rows)
            {
                Dictionary<string, object> data = dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]);
                dataOperate.Insert(dt.TableName, data);
            }
            return true;
        }

        /// <summary>
        /// 查询模块的后续过程: the procedure the saved module hands on to is named by hidden strings (the entity list
        /// guarding the call is one); none is known, so there is no follow-up.
        /// </summary>
        public string GetSQL(bool isSave, string keys)
        {
            return string.Empty;
        }

        /// <summary>打印二维码: the stored code of the print kind (as ETRIMP_BusinessLogic.ReportParameterEwmHelper keeps them)</summary>
        public string GetEwmcode(string printFlag)
        {
            using (DataSet ds = new ReportParameterEwmHelper().GetEwmcode(printFlag))
            {
                return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString() : string.Empty;
            }
        }

        /// <summary>新二维码</summary>
        public string ReturnEwmcode(string source)
        {
            return new ReportParameterEwmHelper().ReturnEwmcode(source);
        }

        /// <summary>保存二维码</summary>
        public void UpdEwmcode(string printFlag, string ewmcode)
        {
            new ReportParameterEwmHelper().UpdEwmcode(printFlag, ewmcode);
        }

        /// <summary>表结构: one row per column of the table (column "name")</summary>
        public DataTable SelectTableStruct(string tableName)
        {
            DataTable dt = new DataTable(tableName);
            dt.Columns.Add("name", typeof(string));
            foreach (string col in GetTableColNames(tableName))
                dt.Rows.Add(col);
            return dt;
        }

        /// <summary>
        /// 批量修改的 Update 语句 (without WHERE: AppendUpdateWhere adds it): values as parameters, expressions as given.
        /// The batch-edit caller collects the statements as text, so the values travel beside the returned string
        /// (DataOperationFunctions.WithValues) to UpdateDataFromTableNameList.
        /// </summary>
        public string GetUpdateSql(string tableName, Dictionary<string, string> values, Dictionary<string, string> expressions)
        {
            List<string> sets = new List<string>();
            List<object> parameters = new List<object>();
            foreach (KeyValuePair<string, string> v in values ?? new Dictionary<string, string>())
                if (!string.IsNullOrEmpty(v.Key))
                {
                    sets.Add(v.Key + " = ?");
                    parameters.Add(v.Value ?? string.Empty);
                }
            foreach (KeyValuePair<string, string> e in expressions ?? new Dictionary<string, string>())
                if (!string.IsNullOrEmpty(e.Key)) sets.Add(e.Key + " = " + e.Value);
            return sets.Count == 0 ? string.Empty : DataOperationFunctions.WithValues("update " + tableName + " set " + string.Join(", ", sets), parameters.ToArray());
        }

        /// <summary>the record's WHERE on its key, the key a parameter after the statement's own values</summary>
        public string AppendUpdateWhere(string sql, string keyName, string keyValue)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            object[] values = DataOperationFunctions.ValuesOf(sql) ?? new object[0];
            return DataOperationFunctions.WithValues(sql + " where " + keyName + " = ?", values.Concat(new object[] { keyValue ?? string.Empty }).ToArray());
        }

        /// <summary>批量执行 (one transaction, as DataOperationFunctions runs statement lists); empty statements skipped</summary>
        public bool UpdateDataFromTableNameList(List<string> sqlList)
        {
            return new DataOperationFunctions().ExecuteSqlListBool(sqlList.Where(s => !string.IsNullOrEmpty(s)).ToList());
        }

        /// <summary>实体对应的表名 (003 SimplifyMergeTax.GetTableNameFromEntity)</summary>
        public string GetTableNameByEntityName(string entityName)
        {
            return SimplifyMergeTax.GetTableNameFromEntity(entityName);
        }

        /// <summary>批量删除: the rows whose column holds one of the values</summary>
        public int BatchDeleteExecute(string tableName, string column, List<string> values)
        {
            int deleted = 0;
            foreach (string value in values.Distinct())
                deleted += dataOperate.Delete(tableName, Tuple.Create(column, QueryCondition.等于, (object)value));
            return deleted;
        }

        /// <summary>批量插入: the import's rows of the entity (one per entry, column -> value) into the entity's table; a
        /// column without a value is left out of its row (its table's default applies)</summary>
        public int InsertData(Dictionary<string, Dictionary<string, object>> rows, string entityName)
        {
            Dictionary<string, Dictionary<string, object>> values = rows.ToDictionary(r => r.Key,
                r => r.Value.Where(c => c.Value != null && c.Value != DBNull.Value).ToDictionary(c => c.Key, c => c.Value));
            return dataOperate.Insert(values, GetTableNameByEntityName(entityName));
        }

        /// <summary>表中的行数</summary>
        public int FindByCount(string tableName)
        {
            return dataOperate.GetDataAmount(tableName);
        }

        /// <summary>导入错误信息 (NoteExcelImportErrorInfo): the rows of the last import cleared</summary>
        public bool DeleteErrorInfoByKEY()
        {
            return new DataOperationFunctions().ExecuteSqlListBool(new List<string> { "delete from NoteExcelImportErrorInfo" });
        }

        /// <summary>
        /// 导入错误信息的插入语句 (the sheet row, its code, name, error and time). The import collects these statements as
        /// text for one batch (DataOperationFunctions.ExecuteSqlListBool), so the values travel beside the returned string.
        /// </summary>
        public string InsertImportErrorInfo(int rowNum, string code, string name, string dataError, string time)
        {
            return DataOperationFunctions.WithValues("insert into NoteExcelImportErrorInfo (ROWNUM, CODE, NAME, DATAERROR, C_CODE) values (?, ?, ?, ?, ?)",
                rowNum, code ?? string.Empty, name ?? string.Empty, dataError ?? string.Empty, time ?? string.Empty);
        }

        /// <summary>导入错误信息</summary>
        public DataSet GetNoteExcelImportErrorInfo()
        {
            return dataOperate.QueryData("select * from NoteExcelImportErrorInfo order by ROWNUM");
        }
    }
}
