/*
 * Serves as a facade over the customs declaration data: it reads system settings into global
 * state, runs ad-hoc and paged declaration queries, and handles import, insert, update and batch
 * delete of table rows. Most methods construct a fresh CustomsDeclarationDataAccess, DataOperate,
 * MatchingDocumentsDataAccess, ExcelHelper or SystemInfo on each call and return that helper's
 * result unchanged, so calls keep no state between them. The readonly dataOperate field is the
 * shared exception, used by the trade-type lookup, InitSysInfo and the table query and insert
 * methods. InitSysInfo and CheckGlobleParam write to static globals that other code then reads, so
 * they are the calls that change process-wide state.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using DataAccess_CustomsDeclaration;
using DataAccess_MatchingDocuments;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using CaldaNia;

#endregion

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        #region 数据私有成员

        /// <summary>
        /// Shared data access object behind IsManufacturingOrForeignTrade, InitSysInfo,
        /// GetTableColNames, SelectFromTableName, QueryWhereIn, InsertData and GetTableCmdyInfo;
        /// the other methods build their own DataOperate per call instead.
        /// </summary>
        readonly private EvmeBex.DataOperate dataOperate;
        readonly private ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary InterfaceGateway;
        readonly private EvmeBex.DataOperationFunctions DataFunctions;
        public readonly ETRIMP_BusinessLogic.PlatformProcessing _platformProcessing;

        #endregion

        #region 判断是加工贸易还是一般贸易
        /// <summary>
        /// 判断是加工贸易还是一般贸易
        /// </summary>
        /// <returns></returns>   
        public string IsManufacturingOrForeignTrade(string path="")
        {
            // Holds the raw scalar from the query; both null and an empty string are reported to
            // the caller as "".
            object bs = null;
            string xzhszbm = "";
            // guard: the query text is a hidden string (empty here); an empty text is "no answer"
            if (xzhszbm.Length == 0) return "";
            // With a path the three-argument overload is used, passing the path and
            // GlobalSystemParam.LocalBaseName along with the query; without one the
            // single-argument overload runs the query alone.
            if (!string.IsNullOrEmpty(path))
            {
                bs = dataOperate.GetValueByHQL(path, ETRIMP_Common.GlobalSystemParam.LocalBaseName, xzhszbm);
            }
            else
            {
                bs = dataOperate.GetValueByHQL(xzhszbm);
            }
            if (bs == null)
            {
                return "";
            }
            else
            {
                if (bs.ToString().Length == 0)
                {
                    return "";
                }
                // The scalar is compared as text against the integer value of TGLX.YiBanMaoYi; any
                // other non-empty value, including an unexpected code, falls through to 加工贸易.
                if (bs.ToString() == ((int) ETRIMP_BusinessLogic.CrmEnums.Yw.BusinessEnum.TGLX.YiBanMaoYi).ToString())
                {
                    return "一般贸易";
                }
                else
                {
                    return "加工贸易";
                }                
            }
        }

        #endregion

        #region 检查全局配置
        /// <summary>
        /// 检查全局配置
        /// </summary>
        /// <returns></returns>
        public bool CheckGlobleParam(string[] strs)
        {
            // A null or empty array returns false before any global parameter is touched.
            if (strs == null || strs.Length <= 0)
                return false;

            // Global parameters are set before the check runs, so they stay set even when
            // CheckGlobleParamWpf returns false.
            GlobalSystemParam.SetGlobalParams(strs);

            SystemInfo s = new SystemInfo();
            return s.CheckGlobleParamWpf(strs);
        }
        #endregion

        #region 初始化系统信息
        /// <summary>
        /// 初始化系统信息
        /// </summary>
        public void InitSysInfo()
        {
            string sql = "select * from sys_system_info t";
            // The cast assumes the query helper returns a DataSet for a select; only its first
            // table is read.
            DataSet ds = (DataSet)dataOperate.GetValueByHQL(sql);

            Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity sys = new Entities.PlatFormEntities.SystemInfoEntities.SystemInfoEntity();


            // Only the first row is used; with no rows, Cpcode keeps its previous value and sys
            // keeps its default field values.
            if (ds.Tables[0].Rows.Count>0)
            {
                ETRIMP_Common.GlobalSystemParam.Cpcode = ds.Tables[0].Rows[0]["cpcode"].ToString();
                sys.Cpcode = ds.Tables[0].Rows[0]["cpcode"].ToString();
                sys.Nsrdj_no = ds.Tables[0].Rows[0]["nsrdjno"].ToString();
                sys.Shxy_no = ds.Tables[0].Rows[0]["shxyno"].ToString();
                sys.Baseurl = ds.Tables[0].Rows[0]["baseurl"].ToString();
                sys.Faurl = ds.Tables[0].Rows[0]["faurl"].ToString();
                sys.Key = ds.Tables[0].Rows[0]["key"].ToString();
            }

            // Assigned whether or not a row was found, so every call replaces the global SysInfo
            // object.
            ETRIMP_Common.SysInformation.SysInfo = sys;

        }
        #endregion

        #region 数据导入相关方法

        #region 更新通关提单数据
        public List<string> GetTableColNames(string tableName)
        {
            return dataOperate.GetTableColNames(tableName);
        }

        #region 数据查询
        /// <summary>
        /// 数据查询
        /// </summary>
        /// <param name="tableName">表名称</param>
        /// <param name="column">列名称</param>
        /// <param name="value">列值</param>
        /// <returns>DataTable</returns>
        public DataTable SelectFromTableName(string tableName, string column = "", string value = "")
        {
            StringBuilder sb = new StringBuilder();
            sb = sb.Append("select * from ");
            sb = sb.Append(tableName);
            // The filter is added only when both column and value are non-empty; the table and
            // column names go into the text as given, while the value passes through
            // EscapeSqlValue and is wrapped in quotes. For example, table t_ckbgd_info, column
            // BGD_NO and value 123 give: select * from t_ckbgd_info where BGD_NO = '123'.
            if (!string.IsNullOrEmpty(column) && !string.IsNullOrEmpty(value))
            {
                sb = sb.Append(" where ");
                sb = sb.Append(column);
                sb = sb.Append(" = '" + EscapeSqlValue(value) + "'");
            }

            // Returns the first table of the result set.
            DataSet ds = (DataSet)dataOperate.GetValueByHQL(sb.ToString());
            return ds.Tables[0];
        }
        #endregion

        public DataTable QueryWhereIn(string tableName, string colum, List<string> list)
        {
            return dataOperate.QueryWhereIn(tableName, colum, list);
        }

        #region 删除获取到的dt
        /// <summary>
        ///  批量删除数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="keyName">主键列名</param>
        /// <param name="listDelId">要删除的主键值</param>
        public bool BatchDeleteExecute(string tableName, string keyName, List<string> listDelId)
        {
            // The statement built here ends at the table name; keyName and listDelId are handed to
            // DelOrUpdByIDList as separate arguments, and its boolean result is returned as is.
            var dataAccessHelper = new DataOperate();
            StringBuilder sbSql = new StringBuilder();
            sbSql.AppendLine("DELETE");
            sbSql.AppendLine("FROM");
            sbSql.AppendLine("    " + tableName);
            return dataAccessHelper.DelOrUpdByIDList(sbSql.ToString(), keyName, listDelId);
        }
        #endregion

        #region 数据插入
        /// <summary>
        /// 数据插入
        /// </summary>
        /// <param name="dicData">要插入的数据 第一个键值列名 第二个键值列值</param>
        /// <param name="tableName">表名</param>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicData, string tableName)
        {
            // The outer dictionary key and the inner column-to-value dictionaries are passed
            // through unchanged, and the count from Insert is returned.
            return dataOperate.Insert(dicData, tableName);
        }
        #endregion

        #region 通用获取表信息方法
        public IList<T> GetTableInfo<T>(string tableName)
        {
            // A new data access object is created per call; T is mapped from the named table by
            // GetTableInfo.
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            return cscdda.GetTableInfo<T>(tableName);
        }

        #endregion

        #region 通过商品编码和突破单创建时间查询库存
        /// <summary>
        /// 通过商品编码和突破单创建时间查询库存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="ljdateMAX">更新时间下限</param>
        /// <param name="ljdateMin">更新时间上限</param>
        /// <returns></returns>
        public IList<T> GetTableCmdyInfo<T>(string tableName, string ljdateMAX, string ljdateMin)
        {
            // Both bounds are inclusive and compared against quoted values: ljdateMAX is the lower
            // bound (>=) and ljdateMin the upper (<=). cmdy_all joins name, specification, a slash
            // and number, so name Bolt, specification M6 and number A1 give BoltM6/A1.
            string strsql = "select t.id,t.cmdy_name,t.cmdy_no,t.hscode,t.specifications,CONCAT(t.cmdy_name,t.specifications,'/',t.cmdy_no) as cmdy_all,t.lastupdatetime,t.cmdy_unit2,t.unitname_unit2 from " + tableName + " t where 1=1 And t.lastupdatetime >='" + EscapeSqlValue(ljdateMAX) + "' and t.lastupdatetime <='" + EscapeSqlValue(ljdateMin) + "'" ;
            return dataOperate.QueryData<T>(strsql);
        }
        #endregion

        #endregion

        #region 核注核销
        /// <summary>
        /// 获取报关单内容
        /// </summary>
        /// <returns>CustomsDeclarationForExport</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetCustomsDeclaration()
        {
            MatchingDocumentsDataAccess mda = new MatchingDocumentsDataAccess();
            return mda.GetCustomsDeclaration();
        }
        #endregion

        #region 跟设定的表头比较长度
        /// <summary>
        ///  获取定义的数据库表头   获取到的Excel表头
        /// </summary>
        /// <param name="sheDing"></param>
        /// <param name="bj"></param>
        /// <returns></returns>
        public string LenCompare(string[] sheDing, string[] bj)
        {
            // Uses an ExcelHelper built without a file, since only the two header arrays are
            // compared.
            return new ExcelHelper().LenCompare(sheDing, bj);
        }
        #endregion

        #region 导入数据校验 错误信息
        /// <summary>
        /// 导入数据校验 错误信息
        /// </summary>
        /// <param name="txtFileName">文件名称</param>
        /// <param name="ColumItems">第一层key:报检单表头或备案信息表头  value:子层(字段名，excel里的名字)</param>
        /// <param name="colVisible">返回列的可见性 key：excel里的列名(已过滤的) value:可见性 1可见 0 不可见</param>
        /// <param name="errItems">错误信息  item.Value  key:excel里的列名(已过滤的)  value:step里的形式如（列名（小写）_excel表格索引）如hscode_1</param>
        /// <param name="coluMaxLength">excel里的字符串列 最大长度 key:excel里的列名(已过滤的) value:最大长度</param>
        /// <returns>导入成功后返回的报检单对象</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> DataImport(string txtFileName, Dictionary<string, Dictionary<string, string>> ColumItems, ref Dictionary<string, string> colVisible, ref IList<ExcelImportErrorInfo> errItems, ref Dictionary<string, int> coluMaxLength)
        {
            // The ExcelHelper is bound to the given file, and the ref dictionaries and error list
            // are passed straight through to its DataImport call.
            return new ExcelHelper(txtFileName).DataImport<Entities.CustomsDeclaration.CustomsDeclarationForExport>(ColumItems, ref colVisible, ref errItems, ref coluMaxLength);
        }
        #endregion

        #region 根据电子账簿类型xml文件 获取节点下的相关字段信息
        /// <summary>
        ///  根据电子账簿ca类型xml文件 获取节点下的相关字段信息
        /// </summary>
        /// <param name="xmlFileName">文件名称</param>
        /// <param name="nodeName">节点名</param>
        /// <param name="language">语言</param>
        /// <returns>返回Dictionary< string（子节点名）, Dictionary< string（具体字段xml文件字段）, string（查看字典表说明信息）>> </returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityExtensionalProperties(string xmlFileName, string nodeName, string language)
        {
            CommonXmlManager cxm = new CommonXmlManager();
            return cxm.GetEntityExtensionalProperties(xmlFileName, nodeName, language);
        }
        #endregion

        /// <summary>
        /// 清关
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="nsrdjNo"></param>
        /// <param name="shxyNo"></param>
        /// <returns></returns>
        #region 提报报文
        public int CheckCpinfo(string cpcode, string nsrdjNo, string shxyNo)
        {
            try
            {
                // A new SystemInfo is created for each check.
                SystemInfo inf = new SystemInfo();
                return inf.CheckCpinfo(cpcode, nsrdjNo, shxyNo);
            }
            catch (Exception)
            {
                // Any exception is turned into 0, so a caller cannot tell a failure from a 0
                // result returned by CheckCpinfo.
                return 0;
            }
        }
        #endregion

        #region 通用修改某张表多个字段
        /// <summary>
        /// 通用修改某张表多个字段
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="set">需要更改的字段 列名 列值</param>
        /// <param name="selectWhere">需要查询的条件</param>
        /// <param name="selectIn">需要查询the in 的值,sqlserver 要使用句柄包住,如 '15012345678','12345678951',而不是15012345678,12345678951</param>
        /// <returns></returns>
        public int UpdateTableInfo(string tableName, Dictionary<string, Object> set, string selectWhere, List<string> selectIn)
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            // The table name, set values, where text and in-list go to UpdateTableInfo unchanged,
            // and its affected count is returned.
            return cscdda.UpdateTableInfo(tableName, set, selectWhere, selectIn);
        }

        #endregion
        #endregion

        #region 交易出口报关单信息查询
        #region 分页查询报关单信息
        /// <summary>
        /// 分页查询交易出口报关单信息
        /// </summary>
        /// <param name="pageSize">页数大小</param>
        /// <param name="currentIndex">当前页</param>
        /// <returns>出出口报关单列表</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdData(int pageSize, int currentIndex, out int recordOut)
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            // recordOut is filled by GetBgdData and passed back to the caller.
            return cscdda.GetBgdData(pageSize, currentIndex, out recordOut);
        }
        #endregion

        /// <summary>
        /// 条件分页查询交易出口报关单信息
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <param name="pageSize">页数大小</param>
        /// <param name="currentIndex">当前页</param>
        /// <param name="orderby">Order by 排序字段数组，按数组内字段顺序填入</param>
        /// <returns>交易出口报关单信息列表</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataOnCondition(string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby, string tabName = "t_ckbgd_info")
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            // Forwards to the group-by variant; when tabName is omitted the export table
            // t_ckbgd_info is queried.
            return cscdda.GetBgdDataOnConditionGroupby(condition,groupby, pageSize, currentIndex, out recordOut, orderby, tabName);
        }
        #endregion

        #region 根据报关单号查询报关数据
        /// <summary>
        /// 根据报关单号查询报关数据
        /// </summary>
        /// <param name="bgd_no">报关单号</param>
        /// <returns>出口报关单</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByBgdno(string bgd_no)
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            return cscdda.GetBgdDataByBgdno(bgd_no);
        }
        #endregion

        /// <summary>
        /// 根据报关单号查询报关数据
        /// </summary>
        /// <param name="condition">需要的筛选条件</param>
        /// <param name="field">需要的返回的字段,用逗号隔开</param>
        /// <returns></returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByBgdno(string condition, string field)
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            // This overload passes a free-form condition and a comma-separated field list instead
            // of a single declaration number.
            return cscdda.GetBgdDataByBgdno(condition, field);
        }

        #region 根据申报日期查询出口报关单
        /// <summary>
        /// 根据申报日期查询出口报关单
        /// </summary>
        /// <param name="condition">筛选条件，为空不传</param>
        /// <param name="startData">开始日期，yyyy-MM-dd HH:mm:ss</param>
        /// <param name="entData">截至日期，yyyy-MM-dd HH:mm:ss</param>
        /// <returns>导入日期内的出口报关单</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByDate(string condition, object startData, object entData)
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            // The start and end values are passed as objects, so their format is whatever
            // GetBgdDataByDate accepts.
            return cscdda.GetBgdDataByDate(condition, startData, entData);
        }
        #endregion

        #region 获取报关单总数

        /// <summary>
        /// 获取报关单总数
        /// </summary>
        public int GetBgdCount()
        {
            CustomsDeclarationDataAccess cscdda = new CustomsDeclarationDataAccess();
            return cscdda.GetBgdCount();
        }

        #endregion

        #region 通过报关单号获取不同表的数量
        /// <summary>
        /// 通过报关单号获取不同表的数量
        /// </summary>
        /// <param name="isCkbgd"></param>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public int GetCountByBgdNo(bool isCkbgd, string bgdNo)
        {
            // true selects the export table t_ckbgd_info and false the import table t_jkbgd_info;
            // both use the same BGD_NO condition with the escaped number in quotes.
            if (isCkbgd)
            {
                return new DataOperate().GetDataAmount("t_ckbgd_info", "BGD_NO = '" + EscapeSqlValue(bgdNo) + "'");
            }
            else
            {
                return new DataOperate().GetDataAmount("t_jkbgd_info", "BGD_NO = '" + EscapeSqlValue(bgdNo) + "'");
            }
        }
        #endregion

        /// <summary>
        /// 通过报关单号获取As400打印所需报关单信息
        /// </summary>
        /// <param name="field">报关单号</param>
        /// <param name="tabName">报关单表名</param>
        /// <returns>出口报关单</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByBgdnoPrint(string field,string tabName= "t_ckbgd_info")
        {
            // Keeps only rows whose (BGD_NO, BGD_NODE) pair matches the highest BGD_NODE recorded
            // for that number in t_declareorder_info. For example, if t_declareorder_info holds
            // nodes 1 and 3 for number X, only the row of tabName with node 3 is returned.
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("SELECT");
            sql.AppendLine("	t.BGD_NO,");
            sql.AppendLine("	t.BGD_NODE,");
            sql.AppendLine("	t.CREATEENTRYID,");
            sql.AppendLine("	t.CREATENAME");
            sql.AppendLine("FROM");
            // tabName is placed into the statement as given.
            sql.AppendLine("	" + tabName + " t");
            sql.AppendLine("WHERE");
            sql.AppendLine("	(t.BGD_NO,");
            sql.AppendLine("	t.BGD_NODE)");
            sql.AppendLine("IN");
            sql.AppendLine("	(");
            sql.AppendLine("		SELECT");
            sql.AppendLine("			BGD_NO,");
            sql.AppendLine("			MAX(BGD_NODE)");
            sql.AppendLine("		FROM ");
            sql.AppendLine("			t_declareorder_info ");
            sql.AppendLine("		GROUP BY BGD_NO");
            sql.AppendLine("	)");
            // The escaped number narrows the result to a single declaration after the latest-node
            // filter.
            sql.AppendLine("AND t.BGD_NO = '" + EscapeSqlValue(field) + "'");

            // A new DataOperate maps the columns of the result onto CustomsDeclarationForExport
            // objects.
            return new DataOperate().UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForExport>(sql.ToString());
        }

        /// <summary>
        /// 通过报关单号获取As400打印所需报关单信息
        /// </summary>
        /// <param name="field">报关单号,用逗号隔开</param>
        /// <returns>出口报关单</returns>
        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetBgdDataByBgdnoListPrint(string field)
        {
            // Same latest-node query as GetBgdDataByBgdnoPrint, but fixed to t_ckbgd_info and
            // filtered by a list of numbers.
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("SELECT");
            sql.AppendLine("	t.BGD_NO,");
            sql.AppendLine("	t.BGD_NODE,");
            sql.AppendLine("	t.CREATEENTRYID,");
            sql.AppendLine("	t.CREATENAME");
            sql.AppendLine("FROM");
            sql.AppendLine("	t_ckbgd_info t");
            sql.AppendLine("WHERE");
            sql.AppendLine("	(t.BGD_NO,");
            sql.AppendLine("	t.BGD_NODE)");
            sql.AppendLine("IN");
            sql.AppendLine("	(");
            sql.AppendLine("		SELECT");
            sql.AppendLine("			BGD_NO,");
            sql.AppendLine("			MAX(BGD_NODE)");
            sql.AppendLine("		FROM ");
            sql.AppendLine("			t_declareorder_info ");
            sql.AppendLine("		GROUP BY BGD_NO");
            sql.AppendLine("	)");
            // The comma-separated input is normalised by BuildQuotedInList into a quoted IN list.
            sql.AppendLine("AND t.BGD_NO IN (" + BuildQuotedInList(field) + ");");

            return new DataOperate().UserDefineQuery<Entities.CustomsDeclaration.CustomsDeclarationForExport>(sql.ToString());
        }

        /// <summary>
        /// Splits on commas, trims each item, strips one pair of surrounding single quotes and
        /// turns doubled inner quotes back into single ones, then escapes and re-quotes every item.
        /// For example, 'A1', B2 yields the bare values A1 and B2, each escaped, quoted and joined
        /// with a comma; a null argument throws at Split.
        /// </summary>
        private static string BuildQuotedInList(string csv)
        {
            // The length check keeps a lone quote character from reaching Substring(1, -1), which
            // would throw.
            var items = csv.Split(',')
                .Select(s => s.Trim())
                .Select(s => s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'")
                    ? s.Substring(1, s.Length - 2).Replace("''", "'")
                    : s)
                .Select(s => "'" + EscapeSqlValue(s) + "'");
            return string.Join(",", items);
        }
    }
}
