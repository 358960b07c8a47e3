/*
 * Provides extension methods used by the customer and document pages: statistics, named and ad hoc
 * queries, blacklist copy statements, flag resets, and conversions between ghs and GhsRecord
 * lists. Most queries go through the private Query, which logs a failure and returns a DataSet
 * holding one empty table, so callers can read Tables[0] without checks. Lookups that take values
 * from records go through EvmeBex.DataOperate with ? placeholders and a value array. Ghs lists are
 * copied into GhsRecord lists for the business-layer calls, and records in results are copied back
 * into ghs objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 客户档案页（CustomerViewModel）调用的业务层方法：风控业务层中没有这些形式，按调用处的名称与用法写成扩展方法
    /// </summary>
    public static class CustomerPageLogic
    {
        /// <summary>
        /// The log title is the SQL text itself. The empty fallback has one table and no rows, so
        /// row-count checks see 0.
        /// </summary>
        private static DataSet Query(RiskControlBizLogic logic, string sql)
        {
            try
            {
                return logic.QueryTable(sql);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, sql);
                DataSet empty = new DataSet();
                empty.Tables.Add(new DataTable());
                return empty;
            }
        }

        /// <summary>自定义语句：语句中的 @参数名 以给出的值替换，返回语句文本</summary>
        public static object UserDefineExecute(this RiskControlBizLogic logic, string sql, string parameterName, string parameterValue)
        {
            // Every occurrence of @name is replaced as plain text and nothing runs. Example:
            // "where id=@id" with id and 5 becomes "where id=5". A null statement gives an empty
            // string.
            return (sql ?? string.Empty).Replace("@" + parameterName, parameterValue);
        }

        /// <summary>委托代办统计：普通/高配/冲突客户数与总数（wtdb_info 按 lc_type 分组）</summary>
        public static DataSet GetWzfWtdbSumCount(this RiskControlBizLogic logic)
        {
            // The result is one row. Each sum counts rows with lc_type 0, 1 or 2. Over an empty
            // table, SQL gives NULL for the sums and 0 for the count.
            return Query(logic, "select sum(case when lc_type='0' then 1 else 0 end) as PorCusCount,"
                + " sum(case when lc_type='1' then 1 else 0 end) as HplCusCount,"
                + " sum(case when lc_type='2' then 1 else 0 end) as CftCusCount,"
                + " count(*) as TotalCusCount from wtdb_info");
        }

        /// <summary>按名称执行的统计：GetWzfGhsSum = 客户总数、未处理、已处理、已拒绝、已撤销（ghs 的审批标志）</summary>
        public static object Execute(this RiskControlBizLogic logic, string name)
        {
            // Only GetWzfGhsSum has a built-in statement: a blank, NULL or '0' sp_flag counts as
            // unprocessed. Any other name is resolved through ExecuteDataSet.
            if (name == "GetWzfGhsSum")
            {
                return Query(logic, "select count(*) as shu,"
                    + " sum(case when sp_flag is null or sp_flag='' or sp_flag='0' then 1 else 0 end) as wcl,"
                    + " sum(case when sp_flag='1' then 1 else 0 end) as ycl,"
                    + " sum(case when sp_flag='2' then 1 else 0 end) as yjj,"
                    + " sum(case when qxsp_flag='1' then 1 else 0 end) as yck from ghs");
            }
            return ExecuteDataSet(logic, name);
        }

        /// <summary>按条件（and ... 形式，a 为 ghs）统计的客户数</summary>
        public static int ExecuteQuery(this RiskControlBizLogic logic, string whereCondition)
        {
            // The condition is appended straight after "where 1=1", so it must start with " and ".
            // Example: " and a.flag='1'" gives "where 1=1 and a.flag='1'". A failed query yields 0
            // through Query's empty table.
            DataSet ds = Query(logic, "select count(*) from ghs a where 1=1" + whereCondition);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        public static object SelectOperation(this RiskControlBizLogic logic, string sql)
        {
            return Query(logic, sql);
        }

        /// <summary>按语句名执行：程序目录 Sql 文件夹中的同名语句文件（同 UserDefineSql），没有该文件时为空结果</summary>
        public static object ExecuteDataSet(this RiskControlBizLogic logic, string sqlName)
        {
            // An empty or missing statement returns one empty table without touching the database.
            string sql = logic.UserDefineSql(sqlName, string.Empty, string.Empty);
            if (string.IsNullOrEmpty(sql))
            {
                DataSet empty = new DataSet();
                empty.Tables.Add(new DataTable());
                return empty;
            }
            return Query(logic, sql);
        }

        /// <summary>把一条记录复制进该表的黑名单表（表名_hmd）的语句；黑名单表的列少于原表（如 ghs_hmd），复制两表共有的列</summary>
        public static object GetValueByCondition(this RiskControlBizLogic logic, string tableName, ParentClass entity)
        {
            string columns = "*";
            try
            {
                DataSet ds = new EvmeBex.DataOperate().SqlQuery("select h.name from pragma_table_info(?) h join pragma_table_info(?) s on s.name = h.name order by h.cid", new[] { tableName + "_hmd", tableName });
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    columns = string.Join(",", ds.Tables[0].Rows.Cast<DataRow>().Select(r => "[" + r[0].ToString().Replace("]", "]]") + "]"));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, tableName + "_hmd");
            }
            // the record's rows are found by its key as a parameter; the statement names them by their row numbers
            string rowids = "0";
            // A null key is searched as an empty string, and each rowid is rendered through
            // Convert.ToInt64 as an integer. When no row matches, the list stays 0.
            DataSet rows = new EvmeBex.DataOperate().SqlQuery(string.Format("select rowid from {0} where {1}=?", tableName, entity.GetPrimaryKeyName()), new[] { entity.GetKey() ?? string.Empty });
            if (rows.Tables.Count > 0 && rows.Tables[0].Rows.Count > 0)
                rowids = string.Join(",", rows.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0]).ToString()));
            // The statement is returned and not executed. Example: insert into ghs_hmd ([a],[c])
            // select [a],[c] from ghs where rowid in (3,7). When the column lookup failed or found
            // nothing, it falls back to select * with no column list.
            return string.Format("insert into {0}_hmd{1} select {2} from {0} where rowid in ({3})", tableName,
                columns == "*" ? "" : " (" + columns + ")", columns, rowids);
        }

        /// <summary>执行给出的申报数据重置语句，返回影响行数</summary>
        public static int ResetSbsjDeclaretList(this RiskControlBizLogic logic, string sql)
        {
            return logic.ExecuteNonQuery(sql);
        }

        /// <summary>被删除记录所属客户的申报标志复位（keys 为加引号、逗号分隔的 ghs_id）</summary>
        public static int ResetGhsDeclaretList(this RiskControlBizLogic logic, string keys)
        {
            // Each key is trimmed and its outer quotes removed, then doubled quotes are collapsed
            // back to single ones. Example: 'a','b''c' gives a and b'c, which are bound as two ?
            // parameters. No keys means no update and a result of 0.
            string[] values = keys.Split(',').Select(k => k.Trim()).Where(k => k.Length > 0)
                .Select(k => (k.Length > 1 && k[0] == '\'' && k[k.Length - 1] == '\'' ? k.Substring(1, k.Length - 2) : k).Replace("''", "'")).ToArray();
            if (values.Length == 0)
                return 0;
            return new EvmeBex.DataOperate().SqlExecuteNonQuery("update ghs set flag='0' where ghs_id in (" + string.Join(",", values.Select(v => "?")) + ")", values);
        }

        private static List<GhsRecord> ToRecords(List<ghs> list)
        {
            // Only ghs_id, nsrdj_no, nsrmc and shxy_no are copied; other ghs fields are not passed
            // on.
            return list.Select(g => new GhsRecord { ghs_id = g.ghs_id, nsrdj_no = g.nsrdj_no, nsrmc = g.nsrmc, shxy_no = g.shxy_no }).ToList();
        }

        /// <summary>通知上游企业变更（客户记录 ghs 转为接口记录）</summary>
        public static Dictionary<string, object> NoticeWebQyChange(this RiskControlBizLogic logic, List<ghs> list, CommonEnum.GhsOperateFlag flag)
        {
            return logic.NoticeWebQyChange(ToRecords(list), flag);
        }

        public static bool UpdateGhsInfo(this RiskControlBizLogic logic, List<ghs> list, CommonEnum.GhsType type, out string errMsg)
        {
            return logic.UpdateGhsInfo(ToRecords(list), type, out errMsg);
        }

        /// <summary>
        /// 查询上游企业风险信息（客户记录 ghs 转为接口记录）；结果中的接口记录表转回客户记录表，调用方按客户记录取用
        /// </summary>
        public static Dictionary<string, object> QueryWebRiskQyInfo(this RiskControlBizLogic logic, List<ghs> list, CommonEnum.GhsType type)
        {
            Dictionary<string, object> result = logic.QueryWebRiskQyInfo(ToRecords(list), type);
            // Keys are copied to a list first, so result entries can be replaced while looping.
            // Values that are not GhsRecord dictionaries are left unchanged, and converted records
            // carry eight fields back.
            foreach (string key in result.Keys.ToList())
            {
                Dictionary<string, GhsRecord> records = result[key] as Dictionary<string, GhsRecord>;
                if (records != null)
                {
                    result[key] = records.ToDictionary(r => r.Key, r => new ghs
                    {
                        ghs_id = r.Value.ghs_id,
                        nsrdj_no = r.Value.nsrdj_no,
                        nsrmc = r.Value.nsrmc,
                        shxy_no = r.Value.shxy_no,
                        zcdz = r.Value.zcdz,
                        scjydz = r.Value.scjydz,
                        fddbrxm = r.Value.fddbrxm,
                        nsrxydj = r.Value.nsrxydj
                    });
                }
            }
            return result;
        }

        /// <summary>检测评分指标树（表 IndexTree；唯一的调用者不给上级代码）；没有该表时为空结果</summary>
        public static DataSet GetLoadIndexTree(this IntelligentBussinessInformationCheckScore logic, string parentCode, string level)
        {
            // The whole IndexTree table is read through a new RiskControlBizLogic. The guard adds
            // an empty table if the result has none.
            DataSet ds = Query(new RiskControlBizLogic(), "select * from IndexTree");
            if (ds.Tables.Count == 0)
                ds.Tables.Add(new DataTable());
            return ds;
        }

        /// <summary>按类型取 DataContext</summary>
        public static T As<T>(this object value) where T : class
        {
            // The result is null when the value is null or is not a T, so callers must check it.
            return value as T;
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>企业商品对应的检验检疫商品编号</summary>
    public class EntGoodsInfo
    {
        public string CIQ_GOODS_NO { get; set; }
    }

    /// <summary>
    /// 单证资料页（RecordDocumentViewModel）调用的业务层方法
    /// </summary>
    public static class RecordDocumentLogic
    {
        /// <summary>执行单证删除语句，返回影响行数</summary>
        public static int ExecuteOperation(this DradaZo.RiskControlBizLogic logic, string sql)
        {
            return logic.ExecuteNonQuery(sql);
        }

        /// <summary>企业商品编号 -> 检验检疫商品编号（表 ent_goods）；查不到时保留原编号</summary>
        public static EntGoodsInfo GetEntGoodsByDeclarationsKey(this DradaZo.RiskControlBizLogic logic, string entGoodsNo)
        {
            // The result starts as the given number, so an empty input, a missing row, a NULL
            // column or a failed query all return it unchanged.
            EntGoodsInfo info = new EntGoodsInfo { CIQ_GOODS_NO = entGoodsNo };
            if (string.IsNullOrEmpty(entGoodsNo))
                return info;
            try
            {
                System.Data.DataSet ds = new EvmeBex.DataOperate().SqlQuery("select CIQ_GOODS_NO from ent_goods where ENT_GOODS_NO = ?", new[] { entGoodsNo });
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0] != System.DBNull.Value)
                    info.CIQ_GOODS_NO = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "ent_goods");
            }
            return info;
        }
    }
}
