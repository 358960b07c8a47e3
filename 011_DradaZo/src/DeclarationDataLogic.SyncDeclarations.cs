/*
 * For each row of a declaration's first data table, the code ensures the goods number has a
 * tab_scdj_bf row, then builds update statements and runs them at the end. Rows with certain
 * consignee codes add their goods number to a quoted list for BuildDeclarationFilter. One code
 * switches on a pass that matches SKU codes against CommodityCode names. All database work goes
 * through dataOperate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.CompilerServices;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 根据报关单表头修改报关单单第三方代理表及商品归并表数据
        /// </summary>
        /// <param name="item">报关单数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SyncDeclarations(Declare item)
        {
            // Updates are queued here and run only after all rows are processed; the tab_scdj_bf
            // insert is not queued and runs inside the loop.
            List<string> sqlList = new List<string>();

            bool isExists = false;
            string Outgoing_sku_code = string.Empty;

            foreach (DataRow dr in item.itemData.dataTable[0].Rows)
            {
                // Once a goods number is inserted, a later row with the same GoodsNo counts 1 and
                // is not inserted again.
                if (this.CountDeclarationsByNo(dr["GoodsNo"].ToString()) == 0)
                    this.Insert_scdj_bf(dr["GoodsNo"].ToString(), "tab_scdj_bf", "");

                // For goods numbers A and B this builds 'A','B', with a trailing comma that is
                // trimmed later.
                if (dr["Outgoing_consigneet_code"].ToString() == "0360310015"
                    || dr["Outgoing_consigneet_code"].ToString() == "4400XB0086")
                    Outgoing_sku_code = Outgoing_sku_code + "'" + EscapeSqlValue(dr["GoodsNo"].ToString()) + "',";

                // A single matching row is enough to enable the CommodityCode pass.
                if (dr["Outgoing_consigneet_code"].ToString() == "16208503")
                    isExists = true;
                sqlList.Add(this.UpdateDeclarationField(dr["GoodsNo"].ToString(), dr["Outgoing_consigneet_code"].ToString(), dr["Outgoing_SKUCode"].ToString()));
            }

            if (isExists)
            {
                IList<CommodityCode> Outgoing_consignee_codes = dataOperate.Query<CommodityCode>("Select cmname From CommodityCode");

                var enumrable1 = from x in item.itemData.dataTable[0].AsEnumerable()
                                 where x.Field<string>("Outgoing_SKUCode") != string.Empty
                                 select x;
                // The join and the where compare the same values, so every name-row pairing yields
                // an entry; a name listed twice in CommodityCode gives two entries for one goods
                // number.
                var enumrable2 = from x in Outgoing_consignee_codes.AsEnumerable()
                                 join y in enumrable1 on x.cmname equals y.Field<string>("Outgoing_SKUCode")
                                 where x.cmname == y.Field<string>("Outgoing_SKUCode")
                                 select new { hgdjc_no = y.Field<string>("GoodsNo"), cmname = x.cmname };

                // The query runs once for this count and again when the loop enumerates it.
                if (enumrable2.ToList().Count > 0)
                {
                    foreach (var g in enumrable2)
                    {
                        sqlList.Add(UpdateDeclarationField(g.hgdjc_no, "tab_goodscode", g.cmname));
                    }
                }
            }

            if (Outgoing_sku_code != "")
            {
                // 'A','B', becomes 'A','B'.
                Outgoing_sku_code = Outgoing_sku_code.Substring(0, Outgoing_sku_code.Length - 1);
                sqlList.Add(this.BuildDeclarationFilter(Outgoing_sku_code));
            }

            if (sqlList.Count() != 0)
            {
                foreach (string sql in sqlList)
                {
                    // Statements run in the order they were queued: per-row updates, then
                    // CommodityCode updates, then the filter.
                    dataOperate.ExecuteSql(sql);
                }
            }
        }

        /// <summary>
        /// 检查表tab_scdj_bf中是否存在有相同的业务单编号
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CountDeclarationsByNo(string hgdjc_no)
        {
            // Counts tab_scdj_bf rows whose hgdjc_no equals the value, with quotes doubled.
            return dataOperate.GetDataAmount("tab_scdj_bf", " hgdjc_no = " + "'" + EscapeSqlValue(hgdjc_no) + "'");
        }

        /// <summary>
        /// 向表tab_scdj_bf 插入报关单主数据
        /// </summary>
        /// <param name="hgdjc_no">业务单号</param>
        /// <param name="tabName1">表tab_scdj_bf名称</param>
        /// <param name="tabName2">报关单第三方代理企业表名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Insert_scdj_bf(string hgdjc_no, string tabName1, string tabName2)
        {
            // Both table names are appended as they are and only hgdjc_no is escaped;
            // SyncDeclarations ignores the returned count.
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert Into ");
            sb.Append(tabName1);
            sb.Append(" Select ");
            sb.Append(", nh_flag, workate, report_no");
            sb.Append(tabName2);
            sb.Append(" From ");
            sb.Append(" hgdjc_no = " + "'" + EscapeSqlValue(hgdjc_no) + "'");

            return dataOperate.ExecuteSql(sb.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UpdateDeclarationField(string hgdjc_no, string colName, string colValue)
        {
            // The comparison is case-sensitive, so only the exact name Outgoing_skucode is
            // redirected.
            if (colName == "Outgoing_skucode" && colValue == "")
                colName = "tab_goodscode";
            string[] sql = new string[7];
            sql[0] = "Update ";
            // The column name is bracketed with ] doubled, so a]b becomes [a]]b].
            sql[1] = "[" + colName.Replace("]", "]]") + "]";
            sql[2] = " Set ";
            sql[3] = "'" + EscapeSqlValue(colValue) + "'";
            sql[4] = " Where";
            sql[5] = "'" + EscapeSqlValue(hgdjc_no) + "'";
            sql[6] = "; ";
            string sReturn = string.Concat(sql);
            return sReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string BuildDeclarationFilter(string hgdjc_no)
        {
            // The argument goes into IN (...) unchanged, so it must already be a quoted list with
            // escaped values.
            string sReturn = " UPDATE tabD_comingods SET IsOk=1, JJhFPLDATE = GETDATE() WHERE GoodsNo IN (" + hgdjc_no + ");";
            return sReturn;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
        /// a'b becomes a''b. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
