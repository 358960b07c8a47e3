using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using ETRIMP_Common;

namespace TorvoNix
{
    /// <summary>
    /// 明细采集数据业务逻辑: table reads and writes of the detail-collection screens over
    /// DataOperate (values go through DataOperate's own condition and insert/update builders).
    /// </summary>
    public class DataBizLogic
    {
        #region 字段

        /// <summary>
        /// 数据访问类
        /// </summary>
        private readonly DataOperate dataOperate;

        #endregion

        #region 构造函数

        public DataBizLogic()
        {
            dataOperate = new DataOperate();
        }

        public DataBizLogic(DataOperate operate)
        {
            dataOperate = operate;
        }

        #endregion

        #region 查询

        /// <summary>
        /// 按列值查询表数据
        /// </summary>
        public DataTable SelectFromTableName(string tableName, string columnName, string value)
        {
            // no column (the dialogs' code lists hand "", ""): every row, as MiroMex's SelectFromTableName does
            DataSet ds = dataOperate.Query(tableName, string.IsNullOrEmpty(columnName) ? new Tuple<string, QueryCondition, object>[0] : new[] { Tuple.Create(columnName, QueryCondition.等于, (object)value) });
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable(tableName);
        }

        /// <summary>
        /// 按多列值查询表数据: the rows whose columns hold all the given values
        /// </summary>
        public DataTable SelectFromTableName(string tableName, Dictionary<string, object> columnValues)
        {
            DataSet ds = dataOperate.Query(tableName, columnValues.Select(p => Tuple.Create(p.Key, QueryCondition.等于, p.Value)).ToArray());
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable(tableName);
        }

        /// <summary>
        /// 报关单号重复: the number of rows of the table with the same bgd_no in the same declaration month
        /// </summary>
        public int Chk_bgd_no_rep(string tableName, string bgdNo, string sbYm)
        {
            return SelectFromTableName(tableName, new Dictionary<string, object> { { "bgd_no", bgdNo ?? string.Empty }, { "sb_ym", sbYm ?? string.Empty } }).Rows.Count;
        }

        /// <summary>
        /// 按列值查询实体
        /// </summary>
        public IList<T> QueryEntityByColum<T>(string tableName, string columnName, string value)
        {
            return dataOperate.Query<T>(tableName, new[] { Tuple.Create(columnName, QueryCondition.等于, (object)value) });
        }

        /// <summary>
        /// 出口备案(不达标)数据 SC: the hwck_ba rows of a declaration month
        /// </summary>
        public IList<T> GetSChwckbaData<T>(string sbYm)
        {
            return dataOperate.Query<T>("hwck_ba", new[] { Tuple.Create("sb_ym", QueryCondition.等于, (object)sbYm) });
        }

        /// <summary>
        /// 出口备案(不达标)数据 WM: the ckba_info rows of a declaration month (the entity holds no
        /// batch column, so the batch handed does not narrow them)
        /// </summary>
        public IList<T> GetWMhwckbaData<T>(string sbYm, string sbPc)
        {
            return dataOperate.Query<T>("ckba_info", new[] { Tuple.Create("sb_ym", QueryCondition.等于, (object)sbYm) });
        }

        /// <summary>
        /// 按编号集合查询并按指定列去重
        /// </summary>
        public DataTable SelectGroupTableByNoList(string tableName, List<string> noList, string noColumn, string[] groupColumns)
        {
            DataTable table = dataOperate.QueryWhereIn(tableName, noColumn, noList ?? new List<string>());
            return table.DefaultView.ToTable(true, groupColumns);
        }

        public IList<T> DataTableToList<T>(DataTable table)
        {
            return dataOperate.DataTableToList<T>(table);
        }

        public List<string> GetTableColNames(string tableName)
        {
            return dataOperate.GetTableColNames(tableName);
        }

        /// <summary>
        /// 满足条件的记录数: the callers hand the bare condition (as DradaZo's Get_tab_count takes it); a
        /// non-empty one is joined with " where "
        /// </summary>
        public int Get_tab_count(string tableName, string condition)
        {
            // a condition holding ? marks (the number search's) takes their values as the paged query does
            if (condition != null && condition.Contains("?") && ConditionParameters != null)
                return Convert.ToInt32(dataOperate.SqlQuery("select count(*) from " + tableName + " where " + condition, ConditionParameters).Tables[0].Rows[0][0]);
            return dataOperate.GetDataAmount(tableName, string.IsNullOrWhiteSpace(condition) ? string.Empty : " where " + condition);
        }

        /// <summary>
        /// 记录数: rows of the table meeting the condition
        /// </summary>
        public int GetCountBySqlStr(string tableName, string condition)
        {
            return Get_tab_count(tableName, condition);
        }

        public IList<T> QueryData<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }

        public DataSet QueryTableDs(string sql)
        {
            return dataOperate.QueryData(sql);
        }

        public DataSet QueryTable(string sql)
        {
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 查询表(条件、排序可空)
        /// </summary>
        public DataSet QueryTableDataSet(string tableName, string condition, string orderBy, params string[] values)
        {
            string sql = "select * from " + tableName
                + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition)
                + (string.IsNullOrEmpty(orderBy) ? string.Empty : " order by " + orderBy);
            // the condition's ? marks take the values given, in their order
            return values != null && values.Length > 0 ? dataOperate.SqlQuery(sql, values) : dataOperate.QueryData(sql);
        }

        public DataSet Sel_DataSet(string tableName, string condition)
        {
            return QueryTableDataSet(tableName, condition, string.Empty);
        }

        /// <summary>
        /// 单值计数查询
        /// </summary>
        public int QueryTableCount(string sql)
        {
            object value = dataOperate.ExecuteScalar(sql);
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        public int GetTableCount(string sql)
        {
            return QueryTableCount(sql);
        }

        /// <summary>
        /// 报关单号重复数: rows of the table with the same bgd_no in the same declaration month,
        /// the record being edited (keyValue in keyFiled) not counted.
        /// </summary>
        public int CheckBgdnoCount(string tableName, string bgdNo, string sbYm, string keyValue, string keyFiled)
        {
            DataSet ds = dataOperate.Query(tableName, new[]
            {
                Tuple.Create("bgd_no", QueryCondition.等于, (object)(bgdNo ?? string.Empty)),
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty))
            });
            if (ds == null || ds.Tables.Count == 0)
                return 0;
            return ds.Tables[0].Rows.Cast<DataRow>().Count(row => !string.Equals(row[keyFiled].ToString(), keyValue ?? string.Empty));
        }

        /// <summary>
        /// 是否检查申报商品码(报关单对应的备案): the sfz_y flag of bgbm_info, as
        /// IntelligentReportDataCheckLogic.SelectSbCmcode reads it; false when unset.
        /// </summary>
        public bool GetSBcmcodeFlag()
        {
            bool res = false;
            object sfz_y = dataOperate.GetResultSingleRow(@" SELECT sfz_y FROM bgbm_info ");
            if (sfz_y != null)
            {
                bool.TryParse(sfz_y.ToString(), out res);
            }
            return res;
        }

        /// <summary>
        /// 转为指定表: the records as rows of a table with the columns of the given table, each
        /// column filled from the record's property of the same name (DBNull where it has none).
        /// </summary>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            DataTable table = designateTable.Clone();
            foreach (T item in list)
            {
                DataRow row = table.NewRow();
                foreach (DataColumn column in table.Columns)
                {
                    System.Reflection.PropertyInfo property = item.GetType().GetProperty(column.ColumnName);
                    object value = property == null ? null : property.GetValue(item, null);
                    row[column] = value ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// 分页分组查询: one page (pages count from 1) of the rows of a table or view meeting the
        /// condition (as the caller built it; empty for all), grouped by the given columns and
        /// ordered as asked; displayCount is the number of rows (groups) over all pages.
        /// </summary>
        public IList<T> QueryAndPagingGroupBy<T>(string tableName, string condition, string orderByString, int pageSize, int currentPageIndex, out int displayCount, params string[] columnNames)
        {
            string[] groupColumns = (columnNames ?? new string[0]).Where(c => !string.IsNullOrEmpty(c)).ToArray();
            string sql = "select * from " + tableName
                + (string.IsNullOrWhiteSpace(condition) ? string.Empty : " where " + condition)
                + (groupColumns.Length == 0 ? string.Empty : " group by " + string.Join(",", groupColumns));
            // a condition holding ? marks takes their values (ConditionParameters) as parameters of the statement
            string[] parameters = condition != null && condition.Contains("?") ? ConditionParameters : null;
            displayCount = parameters == null ? QueryTableCount("select count(*) from (" + sql + ") t")
                : Convert.ToInt32(dataOperate.SqlQuery("select count(*) from (" + sql + ") t", parameters).Tables[0].Rows[0][0]);
            if (!string.IsNullOrWhiteSpace(orderByString))
                sql += " order by " + orderByString;
            if (pageSize > 0)
                sql += string.Format(" limit {0} offset {1}", pageSize, (Math.Max(currentPageIndex, 1) - 1) * pageSize);
            return parameters == null ? dataOperate.QueryData<T>(sql) : DataTableToList<T>(dataOperate.SqlQuery(sql, parameters).Tables[0]);
        }

        /// <summary>
        /// the values of the ? marks of the paged query's condition, in their order; null: the condition holds no mark.
        /// Who sets it: the detail screen's condition (010 DetailCollectingViewModel.InputCollectionAndBadData InputCollection) hands
        /// the values of its marks here (the periods', the number search's) on the screen's own DataBizLogic each time it
        /// is built; the taxable tab its period's on its own. The screen's 小计 (.WindowOpeners ShowSubtotal) hands it on with the
        /// filter to the subtotal's own DataBizLogic, whose sums (GetSum) take it likewise; the row count likewise.
        /// </summary>
        public string[] ConditionParameters { get; set; }

        /// <summary>
        /// 按任意条件查询表(条件、排序可空)
        /// </summary>
        public DataSet GetTableInfoByAnyWhere(string tableName, string where, string orderBy, params string[] values)
        {
            return QueryTableDataSet(tableName, where, orderBy, values);
        }

        /// <summary>
        /// 下一个序号: the number after the given one, as wide as it (zeros in front): "0009" -> "0010".
        /// </summary>
        public string GetNextSerialNo(string serialNo)
        {
            long number;
            long.TryParse(serialNo, out number);
            return (number + 1).ToString().PadLeft((serialNo ?? string.Empty).Length, '0');
        }

        /// <summary>
        /// 写申报序号(sb_no)的语句: the row whose keyColumn holds keyValue gets the serial; for the
        /// batch run through ExcuteSql.
        /// </summary>
        public string GetSqlStatementForDeclaration(string tableName, string serialNo, string keyColumn, string keyValue)
        {
            return DataOperationFunctions.WithValues(string.Format("update {0} set sb_no=? where {1}=?", tableName, keyColumn), serialNo, keyValue);
        }

        /// <summary>
        /// 计数器写回语句: every row of the (one-row counter) table gets the value in the column; for the batch run
        /// through ExcuteSql.
        /// </summary>
        public string GetCounterUpdateSql(string tableName, string columnName, string value)
        {
            return DataOperationFunctions.WithValues(string.Format("update {0} set {1}=?", tableName, columnName), value);
        }

        /// <summary>
        /// 删除语句: the rows of the table whose column holds the value, for the delete batch
        /// (DeleteDataListEntityName) the callers gather them into.
        /// </summary>
        public string GetValue(string tableName, string columnName, string value)
        {
            return DataOperationFunctions.WithValues(string.Format("delete from {0} where {1}=?", tableName, columnName), value);
        }

        /// <summary>
        /// 申报期的申报状态: the declaration_state of the period's rows in Export_Detail_Declaration
        /// ("" when the period has none).
        /// </summary>
        public string GetDeclareStatus(string sbYm, string sbPc)
        {
            DataSet ds = dataOperate.Query("Export_Detail_Declaration", new[]
            {
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty)),
                Tuple.Create("sb_pc", QueryCondition.等于, (object)(sbPc ?? string.Empty))
            });
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return string.Empty;
            return ds.Tables[0].Rows[0]["declaration_state"].ToString();
        }

        /// <summary>
        /// 生产企业的申报期列表: the declaration months of cmdy_info, declared (sb_flag '1') or not yet.
        /// </summary>
        public IList<T> GetDeclare_SC<T>(bool isDec)
        {
            return dataOperate.QueryData<T>("select distinct sb_ym as ColumnDate from cmdy_info where "
                + (isDec ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'") + " order by sb_ym");
        }

        /// <summary>
        /// 外贸企业的申报期列表: the declaration months and batches of cmdy_info, declared (sb_flag
        /// '1') or not yet.
        /// </summary>
        public IList<T> GetDeclare_WM<T>(bool isDec)
        {
            return dataOperate.QueryData<T>("select distinct sb_ym as ColumnDate, sb_pc as ColumnInt from cmdy_info where "
                + (isDec ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'") + " order by sb_ym, sb_pc");
        }

        /// <summary>
        /// 统计表申报(DBTS)的申报期列表: the declaration months and batches of dbts_info, declared
        /// (sb_flag '1') or not yet.
        /// </summary>
        public IList<T> GetDBTSDeclare_WM<T>(bool isDec)
        {
            return dataOperate.QueryData<T>("select distinct sb_ym as ColumnDate, sb_pc as ColumnInt from dbts_info where "
                + (isDec ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'") + " order by sb_ym, sb_pc");
        }

        /// <summary>
        /// 外贸企业应税服务的申报期列表: the declaration months and batches of the taxable-services
        /// tables (lsjh_info, lsck_info), declared (sb_flag '1') or not yet.
        /// </summary>
        public IList<T> GetLsDeclare_WM<T>(bool isDec)
        {
            string flag = isDec ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'";
            return dataOperate.QueryData<T>("select sb_ym as ColumnDate, sb_pc as ColumnInt from lsjh_info where " + flag
                + " union select sb_ym, sb_pc from lsck_info where " + flag + " order by 1, 2");
        }

        /// <summary>
        /// 生产企业应税服务的申报期列表: the declaration months of the taxable-services tables,
        /// declared (sb_flag '1') or not yet.
        /// </summary>
        public IList<T> GetLSDeclare_SC<T>(bool isDec)
        {
            string flag = isDec ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'";
            string[] tables = { "kyqd_info", "gjys_sb", "htsk_info", "htys_info", "hkys_info", "yfsj_sb", "tlhy_info", "syyk_sb" };
            return dataOperate.QueryData<T>(string.Join(" union ", tables.Select(t => "select sb_ym as ColumnDate from " + t + " where " + flag)) + " order by 1");
        }

        /// <summary>
        /// 申报号生成的取数: the caller's select list (without its from) run over the table, in
        /// the order asked (empty: as stored).
        /// </summary>
        public DataSet ExecuteDataSetPaging(string tableName, string selectSql, string orderBy = "")
        {
            return QueryTable(selectSql + " from " + tableName + (string.IsNullOrWhiteSpace(orderBy) ? string.Empty : " order by " + orderBy));
        }

        /// <summary>
        /// 下一个排序值: the number after the last one in the text (a text without one starts at 1).
        /// </summary>
        public string GetNextSortValue(string value)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(value ?? string.Empty, @"(\d+)$");
            return m.Success ? value.Substring(0, m.Index) + GetNextSerialNo(m.Value) : (value ?? string.Empty) + "1";
        }

        /// <summary>
        /// 排序写回语句: the row whose keyColumn holds keyValue gets the set part the caller built; for
        /// the batch run through ExcuteSql.
        /// </summary>
        public string GetSortUpdateSql(string tableName, string setPart, string keyColumn, string keyValue)
        {
            return DataOperationFunctions.WithValues(string.Format("update {0} set {1} where {2}=?", tableName, (setPart ?? string.Empty).TrimStart(',', ' '), keyColumn), keyValue);
        }

        /// <summary>
        /// 是否有零税率申报: a zero-tax-rate application stands in RT_Sb_Onlinesbd_S (the count
        /// DradaZo ZeroTaxRateDataCheck.IsHaveZeroRaxRate reads)
        /// </summary>
        public bool IsHaveZeroTaxRate()
        {
            return QueryTableCount("select count(1) from RT_Sb_Onlinesbd_S where sshjly = '00' and dlcode not in ('I','E') and CZLX !='22' and CZLX !='23'") > 0;
        }

        #endregion

        #region 收汇/不能收汇 dialogs (WM cksh_info / bnsh_info)

        /// <summary>
        /// 币制新汇率: the currency row of the bicode table (CurrencyType) whose column `name` holds
        /// `value` gets new_hl; values go in as parameters.
        /// </summary>
        public bool Set_bicode_new_hl(string value, string newHl, string name)
        {
            return UpdateData(new Dictionary<string, object> { { name, value ?? string.Empty }, { "new_hl", BizFunction.ToDecimal(newHl) } }, "bicode", name);
        }

        /// <summary>
        /// 报关单: the export declaration rows (Export_Detail_Declaration) of the customs declaration
        /// number, whose inv_no the dialogs fill in. The table holds no declare flag, so the rows are
        /// the same in either mode (isDeclare).
        /// </summary>
        public DataSet Sel_ds_shhx_data_bgd(string bgdNo, bool isDeclare)
        {
            return dataOperate.Query("Export_Detail_Declaration", new[] { Tuple.Create("bgd_no", QueryCondition.等于, (object)(bgdNo ?? string.Empty)) });
        }

        /// <summary>
        /// DBTS 关封单: the dbts_info rows of the declaration number; in declare mode (isDeclare) only
        /// the rows already declared (sb_flag '1'), as the screen marks them.
        /// </summary>
        public DataSet Sel_ds_shhx_data_bgdDbts(string bgdNo, bool isDeclare)
        {
            List<Tuple<string, QueryCondition, object>> conditions = new List<Tuple<string, QueryCondition, object>>
            {
                Tuple.Create("bgd_no", QueryCondition.等于, (object)(bgdNo ?? string.Empty))
            };
            if (isDeclare)
                conditions.Add(Tuple.Create("sb_flag", QueryCondition.等于, (object)"1"));
            return dataOperate.Query("dbts_info", conditions.ToArray());
        }

        #endregion

        #region 海关明细拉取(XTAi): the reset statements for a detail row taken back, for the batch run through ExcuteSql

        /// <summary>
        /// 报关单申报状态: the declaration (bgd_info, declare_no) back to being entered, or marked as
        /// sent to customs, as the other bgd_info statements name these states
        /// </summary>
        public string SetBgd_sbztBybgdListStr(string bgdNo, bool isDeclared)
        {
            return DataOperationFunctions.WithValues("update bgd_info set declare_state=? where declare_no=?",
                isDeclared ? "已经报送海关" : "报关单录入中", bgdNo);
        }

        /// <summary>
        /// 报关单使用标志: the declaration's rows in bgd_info no longer taken by a detail row
        /// </summary>
        public string SetBgd_flagBybgdListStr(string bgdNo)
        {
            return DataOperationFunctions.WithValues("update bgd_info set declare_flag='N' where bgd_no=?", bgdNo);
        }

        /// <summary>
        /// 商品的申报标志(按报关单): cmdy_info rows of the declaration in the month back to not declared
        /// </summary>
        public string SetCmdy_flagBybgdListStr(string bgdNo, string sbYm)
        {
            return DataOperationFunctions.WithValues("update cmdy_info set sb_flag='0' where bgd_no=? and sb_ym=?", bgdNo, sbYm);
        }

        /// <summary>
        /// 代理证明使用标志: the agency certificate (dlzm, dlzm_no) no longer taken by a detail row
        /// </summary>
        public string SetDlzmFlagByDlzmListStr(string dlzmNo)
        {
            return DataOperationFunctions.WithValues("update dlzm set sb_flag='0' where dlzm_no=?", dlzmNo);
        }

        /// <summary>
        /// 商品的申报标志(按代理证明): cmdy_info rows of the certificate in the month back to not declared
        /// </summary>
        public string SetCmdy_flagdlzmListStr(string dlzmNo, string sbYm)
        {
            return DataOperationFunctions.WithValues("update cmdy_info set sb_flag='0' where dlzm_no=? and sb_ym=?", dlzmNo, sbYm);
        }

        #endregion

        #region 冲减(SC Deduct dialog)

        /// <summary>
        /// 出口明细: the hwcksb_info rows of the given keys (a quoted, comma-separated list as the
        /// dialog builds it)
        /// </summary>
        public DataTable SelectHwcksbData(string quotedIdList)
        {
            return dataOperate.QueryData(string.Format("select * from hwcksb_info where hwcksb_ID in ({0})", quotedIdList)).Tables[0];
        }

        /// <summary>
        /// 采集单1/2的代理证明和报关单: the rows of the collection tables (cjd1_dlzm / cjd2_dlzm,
        /// cjd1_bgd / cjd2_bgd, as the XTAi query names 采集单1_dlzm) with the given table suffix
        /// </summary>
        public DataSet Get_cjdlzm1(string table)
        {
            return dataOperate.QueryData("select * from cjd1_dlzm" + table);
        }

        public DataSet Get_cjdlzm2(string table)
        {
            return dataOperate.QueryData("select * from cjd2_dlzm" + table);
        }

        public DataSet Get_cjbgd1(string table)
        {
            return dataOperate.QueryData("select * from cjd1_bgd" + table);
        }

        public DataSet Get_cjbgd2(string table)
        {
            return dataOperate.QueryData("select * from cjd2_bgd" + table);
        }

        /// <summary>
        /// 保存冲减记录: each row of the table (new records) into the named table, as one batch;
        /// success tells whether the batch ran
        /// </summary>
        public void Update_vfp(DataTable table, string tableName, ref bool success)
        {
            List<string> sqlList = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                    data[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
                sqlList.Add(InsertSql(tableName, data));
            }
            success = sqlList.Count > 0 && ExcuteSql(sqlList) > 0;
        }

        /// <summary>
        /// 冲减采集: the hwcksb_info rows whose column (fh / bbh) holds one of the comma-separated values
        /// </summary>
        public IList<T> SelectSCDeductData<T>(string values, string columnName)
        {
            List<string> list = (values ?? string.Empty).Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            if (list.Count == 0)
                return new List<T>();
            return DataTableToList<T>(dataOperate.QueryWhereIn("hwcksb_info", columnName, list));
        }

        /// <summary>
        /// 生产企业收汇核销数据: the export receipt (SC cksh_info) of the declaration in the month, its
        /// declare flag (sb_flag) read as its verification state hx_status
        /// </summary>
        public DataSet Sel_ds_shhx_dataSC(string bgdNo, string sbYm)
        {
            DataSet ds = dataOperate.Query("cksh_info", new[]
            {
                Tuple.Create("bgd_no", QueryCondition.等于, (object)(bgdNo ?? string.Empty)),
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty))
            });
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Columns.Contains("sb_flag") && !ds.Tables[0].Columns.Contains("hx_status"))
            {
                DataTable table = ds.Tables[0];
                table.Columns.Add("hx_status", typeof(string));
                foreach (DataRow row in table.Rows)
                    row["hx_status"] = row["sb_flag"].ToString();
            }
            return ds;
        }

        /// <summary>
        /// 报关单在签报上报中: the number of active, not cancelled rows of tb_wuxx of the declaration
        /// in the month (the table and flags DradaZo OverDueLogic reads)
        /// </summary>
        public int Chk_bgd_no_in_qqsq(string bgdNo, string sbYm)
        {
            DataSet ds = dataOperate.Query("tb_wuxx", new[]
            {
                Tuple.Create("bgd_no", QueryCondition.等于, (object)(bgdNo ?? string.Empty)),
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty)),
                Tuple.Create("isactive", QueryCondition.等于, (object)"1"),
                Tuple.Create("wxbz", QueryCondition.等于, (object)"0")
            });
            return ds == null || ds.Tables.Count == 0 ? 0 : ds.Tables[0].Rows.Count;
        }

        #endregion

        #region 情况说明(qksm_info)

        /// <summary>
        /// 情况说明单号: the qksm_info rows of the list number in the month and batch (callers read
        /// their sb_flag, the registration state)
        /// </summary>
        public DataTable QueryAll_ldlp_noByYmAndPc(string sbYm, string sbPc, string ldlpNo)
        {
            DataSet ds = dataOperate.Query("qksm_info", new[]
            {
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty)),
                Tuple.Create("sb_pc", QueryCondition.等于, (object)(sbPc ?? string.Empty)),
                Tuple.Create("ldlp_no", QueryCondition.等于, (object)(ldlpNo ?? string.Empty))
            });
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable("qksm_info");
        }

        /// <summary>
        /// 已申报的情况说明: the number of qksm_info rows of the month and batch already declared
        /// (sb_flag '1')
        /// </summary>
        public int CheckShflagVM(string sbYm, string sbPc)
        {
            DataSet ds = dataOperate.Query("qksm_info", new[]
            {
                Tuple.Create("sb_ym", QueryCondition.等于, (object)(sbYm ?? string.Empty)),
                Tuple.Create("sb_pc", QueryCondition.等于, (object)(sbPc ?? string.Empty)),
                Tuple.Create("sb_flag", QueryCondition.等于, (object)"1")
            });
            return ds == null || ds.Tables.Count == 0 ? 0 : ds.Tables[0].Rows.Count;
        }

        #endregion

        #region 出口冲减(cjsb_info)

        /// <summary>
        /// 料单号已存在: true when another cjsb_info row (not the one of keyValue) holds the list
        /// number y_ldlp_no; the value goes in as a query parameter.
        /// </summary>
        public bool SelectCjsbLdlpno(string ldlpNo, string keyValue)
        {
            DataSet ds = dataOperate.Query("cjsb_info", new[] { Tuple.Create("y_ldlp_no", QueryCondition.等于, (object)(ldlpNo ?? string.Empty)) });
            if (ds == null || ds.Tables.Count == 0)
                return false;
            return ds.Tables[0].Rows.Cast<DataRow>().Any(row => !string.Equals(row["cjsb_ID"].ToString(), keyValue ?? string.Empty));
        }

        /// <summary>
        /// 新增出口冲减: the row into cjsb_info, each column of the table taking the entity's value
        /// of the same name (null strings as empty strings)
        /// </summary>
        public int InsertIntoCjsbData(DetailEntities.WM.cjsb_info cjsbInfo)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            foreach (string column in GetTableColNames("cjsb_info"))
            {
                System.Reflection.PropertyInfo property = typeof(DetailEntities.WM.cjsb_info).GetProperty(column);
                if (property == null)
                    continue;
                object value = property.GetValue(cjsbInfo, null);
                if (value == null && property.PropertyType == typeof(string))
                    value = string.Empty;
                if (value != null)
                    data[column] = value;
            }
            return InsertData(data, "cjsb_info");
        }

        #endregion

        #region 增改

        public int InsertData(Dictionary<string, object> data, string tableName)
        {
            return dataOperate.Insert(tableName, data);
        }

        public bool UpdateData(Dictionary<string, object> data, string tableName, string keyName)
        {
            return dataOperate.Update(data, tableName, keyName);
        }

        /// <summary>
        /// 插入语句(批量执行用)
        /// </summary>
        public string InsertSql(string tableName, Dictionary<string, object> data)
        {
            return dataOperate.GetInsSql(tableName, data);
        }

        public int ExcuteSql(List<string> sqlList)
        {
            return dataOperate.ExcuteSql(sqlList);
        }

        #endregion

        #region 删除

        /// <summary>
        /// 删除语句: the row of a detail table by its key, the key column being the table's name
        /// with "_info" replaced by "_ID" (hwcksb_info -> hwcksb_ID), as the detail entities name
        /// them. For the batch callers run through ExcuteSql / DeleteDataListEntityName.
        /// </summary>
        public string DeleteListFromTableEntityName(string tableName, string keyValue)
        {
            string keyName = tableName.EndsWith("_info", StringComparison.OrdinalIgnoreCase)
                ? tableName.Substring(0, tableName.Length - "_info".Length) + "_ID"
                : tableName + "_ID";
            return DataOperationFunctions.WithValues(string.Format("delete from {0} where {1}=?", tableName, keyName), keyValue);
        }

        /// <summary>
        /// 批量删除: runs the gathered delete statements as one batch (all or none); the number of
        /// statements run, 0 when the batch failed.
        /// </summary>
        public int DeleteDataListEntityName(List<string> deleteSqlList)
        {
            return dataOperate.ExcuteSql(deleteSqlList);
        }

        #endregion

        #region 导入 (010 ImportViewModel, ImportDBTSViewModel)

        // Called only in the branches of another product's sheet kinds (010 ImportViewModel's HYRS/CYRS constants, the
        // DBTS form), which no entity of this product is: the tables, type columns and procedures they name stand nowhere,
        // so each reports that.
        public string GetDeleteSql(bool isElectronic, string tableName, string condition) { throw NotShown("GetDeleteSql"); }

        public int ImportDataDeleteFlag(bool isMigration, string typeValues) { throw NotShown("ImportDataDeleteFlag"); }

        public string GetImportDeleteSql(bool isMigration, string tableName, string typeValues) { throw NotShown("GetImportDeleteSql"); }

        public void ExecDeclearSP() { throw NotShown("ExecDeclearSP"); }

        public void ExecHyrsRecoverInfo() { throw NotShown("ExecHyrsRecoverInfo"); }

        public int SelectLSYShflagCount(bool isElectronic, string condition) { throw NotShown("SelectLSYShflagCount"); }

        private static NotSupportedException NotShown(string statement)
        {
            return new NotSupportedException(statement + ": another product's statement, whose tables stand nowhere");
        }

        #endregion

        #region 小计

        /// <summary>
        /// 小计(生产企业): the sums of the fields over the table's rows of the month (every month when
        /// none), declared (sb_flag '1') or not yet as isSB asks, within the screen's filter
        /// </summary>
        public DataTable GetSumSC(string tableName, List<string> fields, string sbYm, bool isSB, string filter)
        {
            return GetSum(tableName, fields, sbYm, null, isSB, filter);
        }

        /// <summary>
        /// 小计(外贸企业): as GetSumSC for the month and batch; the DBTS tab's tables (isDBTS) are
        /// summed the same way, its table named by tableName
        /// </summary>
        public DataTable GetSumWM(string tableName, List<string> fields, string sbYm, string sbPc, bool isSB, bool isDBTS, string filter)
        {
            return GetSum(tableName, fields, sbYm, sbPc, isSB, filter);
        }

        private DataTable GetSum(string tableName, List<string> fields, string sbYm, string sbPc, bool isSB, string filter)
        {
            List<string> values = new List<string>();
            string sql = "select " + string.Join(",", fields.Select(f => "sum(" + f + ") as " + f)) + " from " + tableName
                + " where " + (isSB ? "sb_flag='1'" : "ifnull(sb_flag,'')<>'1'");
            if (!string.IsNullOrEmpty(sbYm))
            {
                sql += " and sb_ym=?";
                values.Add(sbYm);
            }
            if (!string.IsNullOrEmpty(sbPc))
            {
                sql += " and sb_pc=?";
                values.Add(sbPc);
            }
            if (!string.IsNullOrWhiteSpace(filter))
            {
                sql += " and (" + filter + ")";
                // the filter's ? marks (the number search's "bgd_no like ?") take their values as the paged query does
                if (filter.Contains("?") && ConditionParameters != null)
                    values.AddRange(ConditionParameters);
            }
            DataSet ds = dataOperate.SqlQuery(sql, values.ToArray());
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable(tableName);
        }

        #endregion

        #region 配置

        /// <summary>
        /// 实体字段属性配置
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            return new CommonXmlManager().LoadEntitiesDictionary(entityName, languageName);
        }

        /// <summary>
        /// 判断生产企业("0")还是外贸企业("1"); "" when the service code tells neither.
        /// </summary>
        public string IsManufacturingOrForeignTrade(string path)
        {
            object serviceCode = dataOperate.GetDataScalar("select SERVICECODE from SYSTEM_SERVICE");
            string code = serviceCode == null ? string.Empty : serviceCode.ToString();
            if (code.Contains("_SC"))
                return "0";
            if (code.Contains("_WM"))
                return "1";
            return string.Empty;
        }

        #endregion
    }

    /// <summary>
    /// 数值转换
    /// </summary>
    public static class BizFunction
    {
        /// <summary>
        /// 文本转数值; 0 when empty or not a number.
        /// </summary>
        public static decimal ToDecimal(object value)
        {
            decimal result;
            return value != null && decimal.TryParse(value.ToString(), out result) ? result : 0m;
        }

        public static int ToInt(object value)
        {
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }
    }

    /// <summary>
    /// 导入异常
    /// </summary>
    public class JSException : Exception
    {
        public JSException(string message) : base(message)
        {
        }
    }
}
