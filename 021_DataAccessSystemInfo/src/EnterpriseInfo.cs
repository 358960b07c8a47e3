/*
 * Reads enterprise, system and user data through DataOperate, counts existing accounts and filing
 * records, and pages tax refund rates. It also returns a fixed in-memory exchange rate table and
 * upserts rate records into record_base. Methods that build SQL from caller text pass each value
 * through EscapeSqlValue before formatting it into a quoted literal. Each method creates its own
 * DataOperate, so the methods share no state and can be called in any order. SelectionActions
 * calls QueryUserIdFromUserInfoByName first to resolve the operator id that it writes into every
 * row.
 */
using EvmeBex;
using Entities.PlatFormEntities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DataAccess_SystemInfo
{
    public class EnterpriseInfo
    {
        /// <summary>
        /// 获取企业信息
        /// </summary>
        public IList<EnterpriceEntity> GetEnterpriceInfo()
        {
            DataOperate o = new DataOperate();
            var o_N0 = o.Query<EnterpriceEntity>("select * from enterprice_info");
            return o_N0;
        }

        /// <summary>
        /// 获取系统信息
        /// </summary>
        public SystemInfoEntity GetDeclarationInfo()
        {
            string sql = @"select * from systeminfo";
            DataOperate o = new DataOperate();
            var systeminfos = o.Query<SystemInfoEntity>(sql).ToList();

            // Only the first row is returned; on an empty table the List indexer throws
            // ArgumentOutOfRangeException.
            return systeminfos[0];    
        }

               /// <summary>
        /// 是否存在账号
        /// </summary>
        public string TssbLogin(string userName)
        {
            string sql = string.Format(" where loginname='{0}'", EscapeSqlValue(userName));
            DataOperate o = new DataOperate();
            // Returns the match count as text, for example "0" when no row has this login name.
            return o.GetDataScalar("enterprice_info", "count(*)",sql).ToString();
        }
        /// <summary>
        /// 查看备案信息设置
        /// </summary>
        public int CheckCpinfo(string cpcode, string nsrdjNo, string shxyNo)
        {
            string sql = "select cpcode,nsrdjNo,shxyNo from cpinfo where cpcode='{0}' or nsrdjNo='{1}' or  shxyNo='{2}'";
            // A row counts as a match when any one of the three values matches, not only when all
            // of them do.
            sql = string.Format(sql + "", EscapeSqlValue(cpcode), EscapeSqlValue(nsrdjNo), EscapeSqlValue(shxyNo));
            int n = new DataOperate().GetDataAmount("cpinfo", sql);
            return n;
        }

        public IList<TaxRefundRateEntity> QueryTaxReFundRate(string tableName, string where, int pageSize, int currentIndex, out int recordOut)
        {
            // A typed null is passed for the ordering argument; recordOut is filled by the call.
            var taxRefundRateList = new DataOperate().QueryAndPaging<TaxRefundRateEntity>(tableName, where, (string[])null, pageSize, currentIndex, out recordOut);
            return taxRefundRateList;
        }

        /// <summary>
        /// Builds the table in memory without reading the database, so the result is always the
        /// same two identical rows.
        /// </summary>
        public System.Data.DataTable QueryExchangeRate()
        {
            DataTable dt = new DataTable();
            // Only effectiveDate gets an explicit type; the other columns keep DataColumn's
            // default string type.
            dt.Columns.Add(new DataColumn() { ColumnName = "effectiveDate", DataType = typeof(DateTime) });
            dt.Columns.Add(new DataColumn() { ColumnName = "currency" });
            dt.Columns.Add(new DataColumn() { ColumnName = "sellingRate" });
            dt.Columns.Add(new DataColumn() { ColumnName = "buyRate" });
            dt.Columns.Add(new DataColumn() { ColumnName = "factorRate" });
            // exportRate is never assigned below, so it stays DBNull in both rows.
            dt.Columns.Add(new DataColumn() { ColumnName = "exportRate" });
            dt.Columns.Add(new DataColumn() { ColumnName = "column7" });
            dt.Columns.Add(new DataColumn() { ColumnName = "column8" });
            dt.Columns.Add(new DataColumn() { ColumnName = "column9" });
            dt.Columns.Add(new DataColumn() { ColumnName = "column10" });
            dt.Columns.Add(new DataColumn() { ColumnName = "column11" });

            DataRow row = dt.NewRow();
            row["effectiveDate"] = DateTime.Parse("2014-12-22");
            row["currency"] = "港币";
            row["sellingRate"] = "0.893";
            row["buyRate"] = "0.893";
            row["factorRate"] = "0.893";
            row["column7"] = "0.893";
            row["column8"] = "0.893";
            row["column9"] = "0.893";
            row["column10"] = "0.893";
            row["column11"] = "0.893";
            dt.Rows.Add(row);

            row = dt.NewRow();
            row["effectiveDate"] = DateTime.Parse("2014-12-22");
            row["currency"] = "港币";
            row["sellingRate"] = "0.893";
            row["buyRate"] = "0.893";
            row["factorRate"] = "0.893";
            row["column7"] = "0.893";
            row["column8"] = "0.893";
            row["column9"] = "0.893";
            row["column10"] = "0.893";
            row["column11"] = "0.893";
            dt.Rows.Add(row);

            return dt;
        }

        /// <summary>
        /// 选择发送（如果已经存在，则更新，不存则新增）
        /// </summary>
        public int SelectionActions(List<Dictionary<string, object>> rateList, string logUserName)
        {
            int lx = 0;
            string sql = "record_base";
            DataOperate xd = new DataOperate();
            string userId = this.QueryUserIdFromUserInfoByName(logUserName);
            foreach (var item in rateList)
            {
                // Existence is keyed on the pair of currency and effectiveDate, and the same pair
                // is the filter in the Update below.
                int result = xd.GetDataAmount(sql, string.Format("SELECT * from record_base WHERE currency = '{0}' and effectiveDate='{1}'", EscapeSqlValue(item["currency"]), EscapeSqlValue(item["effectiveDate"])));
                item.Add("operatorId", userId);
                if (result > 0)
                {
                    // Dropping id keeps the update from writing the key column; Remove does
                    // nothing when id is absent.
                    item.Remove("id");
                    item.Add("optTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                    lx += xd.Update(sql,item,new[] {new Tuple<string, QueryCondition, object>("currency", QueryCondition.Equal, item["currency"]),new Tuple<string, QueryCondition, object>("effectiveDate", QueryCondition.Equal, item["effectiveDate"])});
                }
                else { item.Add("createTime", userId); lx += xd.Insert(sql, item); }
            }
            return lx;
        }


        /// <summary>
        /// 从用户表中获取用户id
        /// </summary>
        public string QueryUserIdFromUserInfoByName(string userLogName)
        {
           // Looks up the id by login name; the scalar result is turned into text before it is
           // returned.
           return new DataOperate().GetDataScalar("tb_userinfo", "id", "userlogname" + "='" + EscapeSqlValue(userLogName) + "'").ToString();
        } 

        private static string EscapeSqlValue(object value)
        {
            // Doubles each single quote, so O'Brien becomes O''Brien inside a quoted literal; null
            // stays null.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

    }
}
