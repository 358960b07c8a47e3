/*
 * Builds count and list queries against the dt_sys_jlba filing table and escapes quoted values by
 * doubling single quotes. The constructor creates the data-access helpers and the empty field
 * collections that the other BizLogic parts use. Check_jlba_bicodeId counts rows from a
 * caller-supplied source that have an fjm and match a filing row for one sbym, one fjm and one
 * extra column condition. Get_jhfpl_ds lists the fjm values filed for one period, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using EvmeBex;
using Entities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// Each instance gets its own DataOperate and PageQuery, and every query method in the
        /// partial class goes through them.
        /// </summary>
        public BizLogic()
        {
            dataOperate = new DataOperate();
            pageQuery = new PageQuery();

            // The jh and hz groups each start as one empty list and two empty dictionaries.
            jhOldField = new List<string>();
            jhSbFieldDic = new Dictionary<string, string>();
            jhFkFieldDic = new Dictionary<string, string>();


            hzOldField = new List<string>();
            hzSbFieldDic = new Dictionary<string, string>();
            hzFkFieldDic = new Dictionary<string, string>();
        }



        /// <summary>
        /// 检查料件号是否在料件表中存在
        /// </summary>
        /// <param name="tabName">表名称</param>
        /// <param name="sbym">备案号</param>
        /// <param name="bicode">料件号</param>
        /// <param name="colName">列名</param>
        /// <param name="colValue">列值</param>
        /// <returns></returns>
        public int Check_jlba_bicodeId(string tabName, string sbym, string bicode, string colName, string colValue)
        {
            StringBuilder sb = new StringBuilder("");
            sb.Append("select count(*) from ");
            sb.Append("(select fjm,ah,id ");
            sb.Append("from (");
            // tabName goes between the parentheses exactly as written, so whatever it supplies
            // must expose fjm, ah and id columns.
            sb.Append(tabName + ") ");
            sb.Append("where fjm is not null) t ");
            // The where clause tests b columns, which drops rows with no filing match, so only
            // matched rows are counted.
            sb.Append("left join dt_sys_jlba b ");
            sb.Append("on t.ah=b.ah and t.fjm=b.fjm  ");
            sb.Append("where ");
            sb.Append("b.sbym='" + EscapeSqlValue(sbym) + "'");
            sb.Append(" and ");
            sb.Append("b.fjm='" + EscapeSqlValue(bicode) + "'");
            sb.Append(" and ");
            // colName is placed as given and must name a column that is visible in the joined
            // query; only colValue is quoted.
            sb.Append(colName + "='" + EscapeSqlValue(colValue) + "'");
            // The scalar is turned into text before CommonFunctions.ToInt converts it.
            return CommonFunctions.ToInt(dataOperate.ExecuteScalar(sb.ToString()).ToString());
        }


        /// <summary>
        /// 获取料件号列表
        /// </summary>
        /// <param name="sb_ym">备案年月</param>
        /// <returns></returns>
        public DataSet Get_jhfpl_ds(string sb_ym)
        {
            string sql = "select fjm from dt_sys_jlba where sbym='" + EscapeSqlValue(sb_ym) + "' order by fjm";
            return (DataSet)dataOperate.Query(sql);
        }

        private static string EscapeSqlValue(string value)
        {
            // For example, a'b becomes a''b. A null value stays null, and when it is concatenated
            // it adds no text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
