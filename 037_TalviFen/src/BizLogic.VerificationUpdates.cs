/*
 * Builds SQL text for this part of BizLogic and runs it through dataOperate: queries over fkxq and
 * related tables, bulk flag resets, and a reconcile flow over a filing table and a detail table
 * whose names the caller supplies. Get_hxBysbym joins per-filing detail sums to the filing rows of
 * one period, Upd_sbWithhx writes changed values back with change flags, and Del_hx removes detail
 * rows for a period. Values placed inside quotes pass through SqlLiteral; table and column names
 * are inserted as given. Upd_msck_fk_no only returns its statement for the caller to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Data;
using System.Data.SqlClient;
using Entities;
using Newtonsoft.Json;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// The left join keeps every filing row of the period, so a filing with no matching detail
        /// rows comes back with BBJE as DBNull. The subquery sums H_BBJE only over detail rows
        /// whose H_BJE is above zero.
        /// </summary>
        public DataSet Get_hxBysbym(string sb_ym, string sbtab, string hxtab)
        {
            // 分类合计算护息也修改为护息表信息
            string sql = string.Format("SELECT a.KCZSL as KCZSL, t.H_BBJE as BBJE from {0} a " +
                    "left join (select H_CKSBBH,H_SBYM,sum(H_BBJE) as H_BBJE from {1} where H_SBYM = '{2}' and H_BJE>0 group by H_CKSBBH) t " +
                    "on a.SB_NO = t.H_CKSBBH where a.SB_YM = '{2}' ",
                    sbtab, hxtab, SqlLiteral(sb_ym));

            return dataOperate.Query(sql);
        }

        /// <summary>
        /// dt must carry KCZSL, KCZSLHX, BBJE, DNJKCE, DQJEJS, SB_NO and SB_YM columns.
        /// xgmsb_modify is a running count from the caller; the result is that count plus the
        /// number of rows that produced an UPDATE.
        /// </summary>
        public int Upd_sbWithhx(System.Data.DataTable dt, int xgmsb_modify, string sbtab)
        {
            List<string> sqlist = new List<string>();

            // Placeholders {1} and {2} take quoted values that may carry an extra ", XFlag='1'"
            // assignment, so one template serves both flagged and unflagged rows.
            string sql = "Update {0} Set KCZSLHX ={1},BBJE ={2},QNKCE=QNKCE,BQYBFE=DQJEJS,DNQNJKCE =DNJKCE where SB_NO = '{3}' and SB_YM = '{4}'";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string dt_sql = sql;
                bool isUpdate = false;
                //更新算护息
                string KCZSLHX = "'" + SqlLiteral(dt.Rows[i]["KCZSLHX"].ToString()) + "'";
                string BBJE = "'" + SqlLiteral(dt.Rows[i]["BBJE"].ToString()) + "'";
                // The comparison is on string forms, so 1 and 1.00 count as different. Example:
                // KCZSL 5 and KCZSLHX 4 give KCZSLHX = '4' ,KCZSLHXFlag='1'.
                if (dt.Rows[i]["KCZSL"].ToString() != dt.Rows[i]["KCZSLHX"].ToString())
                {
                    KCZSLHX += " ,KCZSLHXFlag='1'";
                    isUpdate = true;
                }

                if (dt.Rows[i]["DNJKCE"].ToString()  != dt.Rows[i]["DQJEJS"].ToString())//待护息金额
                {
                    BBJE += " ,BBJEFlag='1'";

                    isUpdate = true;
                }

                //更新相关算税算护息数据
                dt_sql = string.Format(dt_sql, sbtab, KCZSLHX, BBJE,
                    SqlLiteral(dt.Rows[i]["SB_NO"].ToString()),
                    SqlLiteral(dt.Rows[i]["SB_YM"].ToString()));
                // A row is written only if at least one pair differs; otherwise its KCZSLHX and
                // BBJE are not saved at all.
                if (isUpdate)
                {
                    sqlist.Add(dt_sql);
                    xgmsb_modify++;
                }
            }
            // All collected statements go to Update in one call after the loop, even when the list
            // is empty.
            dataOperate.Update(sqlist.ToArray());
            return xgmsb_modify;
        }

        public int Del_hx(string sb_ym, string sbtab, string hxtab)
        {
            // Detail rows are matched by SB_NO of the period's filing rows, not by the detail
            // row's own period.
            string sql = string.Format("delete {0} where SB_NO in (select SB_NO from {1} where SB_YM ='{2}')", hxtab, sbtab, SqlLiteral(sb_ym));

            return dataOperate.Delete(sql);
        }

        public void Upd_flag_fk()
        {
            // The cache-size prefix shares the batch with the update so it applies to that same
            // run.
            string sql = Pragma_cache_size() + "update fkxq set flag='0'";
            dataOperate.Update(sql);
        }

        public void Upd_xxcx_xx_flag()
        {
            string sql = "update dj_swrxz set flagxxcx='0'";
            dataOperate.Update(sql);
        }

        public void Upd_wuxx_err_flag()
        {
            string sql = "update dj_swrxz set LNTZJE_flag='0'";
            dataOperate.Update(sql);
        }

        //获取所有税局申报年月
        public DataSet Get_distSbym()
        {
            string sql = "select distinct sb_ym from fkxq";
            return dataOperate.Query(sql);
        }

        public DataSet Sel_msck_fk_ymno()
        {
            string sql = "select distinct tableID from msck_fk_ymno where tableId in (select mc from t_sbtab where tltype in (1,3))";
            return dataOperate.Query(sql);
        }

        public DataSet Get_all_ds_by_ym(Dictionary<string, string> dic) 
        {
            string sql = "select qx_swjg_dm,sb_ym,yhtzpzh,mc,shrq,pdrxjsl,pdrxsds,ds,appViewID,YSCPDZH from fkxq";

            // Only the keys of dic are used. Keys 202301 and 202302 give where ( sb_ym = '202301'
            // or sb_ym = '202302' ) order by too; a null or empty dic returns every row.
            if (dic != null && dic.Count != 0)
            {
                sql += " where (";
                foreach (string key in dic.Keys)
                {
                    sql = sql + " sb_ym = '" + SqlLiteral(key) + "' or ";
                }
                // Cuts the trailing " or " left by the loop and closes the bracket.
                sql = sql.Substring(0, sql.LastIndexOf(" or ")) + ") ";
            }
            sql += " order by too";

            return dataOperate.Query(sql);
        }

        public string Upd_msck_fk_no(string sb_no, string tabID)
        {
            string sql = string.Format("update msck_fk_ymno set SB_NO = '{0}' where tableID = '{1}'", SqlLiteral(sb_no), SqlLiteral(tabID));

            return sql;
        }

        public string Pragma_cache_size()
        {
            // A value of zero or below yields an empty prefix.
            if (GetPragmaCacheSize() > 0)
            {
                return " PRAGMA cache_size = " + GetPragmaCacheSize() + ";";
            }
            return "";
        }

        public void RdbgFkUpdInfo()
        {
            string sql = "";

            dataOperate.Update(sql);
        }

        public void fpl_cfg_cl()
        {
            string sql = "delete from fpl_cfg;";
            dataOperate.Update(sql);
        }

       /// <summary>
        /// 兼容字段cs='0'的数据,增量
       /// </summary>
        public void jlfk_cl(string m_sb_ym ,string fklx="")
        {
            string sql;
            // When SB_MC gives 4 or 6, rows are matched on sbzq, otherwise on sb_ym; flag_out_demo
            // is reset too only when fklx is empty.
            if ((MetaData.MakeupData.SB_MC(m_sb_ym) == 4) || (MetaData.MakeupData.SB_MC(m_sb_ym) == 6))
            {
                sql = "update fkxq set flag_out ='0',cs='0' where sbzq ='" + SqlLiteral(m_sb_ym) + "' ;";

                if (fklx=="")
                {
                    sql = sql + "update fkxq set flag_out_demo ='0',cs='0' where sbzq ='" + SqlLiteral(m_sb_ym) + "' ;";
                }
            }
            else
            {
                sql = "update fkxq set flag_out ='0',cs='0' where sb_ym ='" + SqlLiteral(m_sb_ym) + "' ;";
                if (fklx == "")
                {
                    sql = sql + "update fkxq set flag_out_demo ='0',cs='0' where sb_ym ='" + SqlLiteral(m_sb_ym) + "' ;";
                }
            }
            dataOperate.Update(sql);
        }

        /// <summary>
        /// 兼容字段flag_xaj='0'的数据,增量
        /// </summary>
        public void jlhx_cl(string m_sb_ym)
        {
            string sql;
            sql = "update fkxq set flag_out ='0',flag_xaj='0' where sb_ym ='" + SqlLiteral(m_sb_ym) + "' ;";
            sql = sql + "update fkxq set flag_out_demo ='0' where sb_ym ='" + SqlLiteral(m_sb_ym) + "' ;";
            dataOperate.Update(sql);
        }

        public int TsCount(string sql)
        {
            // The scalar is converted through its string form, so text that is not an integer
            // throws.
            return Convert.ToInt32(dataOperate.GetSingle(sql).ToString());
        }

        public string Get_SBYM_HWCKMax()
        {
            string sql = "select max(SBYM_HWCK) as SBYM_HWCK from SBHWCKCS";
            return dataOperate.GetSingle(sql).ToString();
        }

        /// <summary>
        /// fkNAME is placed unquoted as a column name in the select list.
        /// </summary>
        public string GetSsqFeildData(string fkNAME, string sb_ym)
        {
            string sql = "select " + fkNAME + " from fkxq where sb_ym = '" + SqlLiteral(sb_ym) +"'";
            return dataOperate.GetSingle(sql).ToString();
        }

        /// <summary>
        /// 资源下载赋码成功后，需更新模块资源页面的配置表TABLENAME字段，
        /// </summary>
        public void UpdateUsd_hlData(string TabNmae)
        {
            //修改文件表数据
            string sql = "UPDATE USD_HL_DATA set TABLENAME='" + SqlLiteral(TabNmae) +"',TYPENMAE='资源'";
            // With no where clause, every row of USD_HL_DATA gets the same TABLENAME and TYPENMAE.
            dataOperate.Update(sql);        
        }

        private static string SqlLiteral(string value)
        {
            // Null stays null; each single quote is doubled, so a'b becomes a''b inside a quoted
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
