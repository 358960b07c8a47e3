/*
 * Builds and runs the status and quantity updates for the monthly reporting tables, through
 * DataControl.ExecSQL or as SQL text the caller runs. Period values pass through EscapeSqlLiteral,
 * while table and column names go in as given. Upd_sh_flag and Upd_lj_tshz_fbfk only return
 * statements; the other Upd methods execute at once. Upd_sbMdts_ym copies flags into
 * t_month_apply, which Upd_mdts_ym_hw then reads, so that order matters. The two query methods
 * return DataSets.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using EvmeBex;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using System.Text;

namespace TalviFen
{
    public partial class BizLogic
    {
        #region 其它处理
        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns>更新语句，不需处理的表返回空</returns>
        public string Upd_sh_flag(string tabName, string sb_ym)
        {
            string updSQL = "";

            // Wrapping both sides in commas makes this an exact name match. t_month_apply is
            // skipped, but a table named t_month is not.
            if (",t_month_apply,t_hpms_month_gfhz,".Contains("," + tabName + ","))
            {
                return "";
            }

            updSQL = " update " + tabName + " set apply_flag='Y' where sb_ym='" + EscapeSqlLiteral(sb_ym) + "' ";

            if (tabName == "t_scddj")
            {
                // t_scddj keeps its period in St_year, so the where clause is rebuilt for that
                // table.
                updSQL = " update " + tabName + " set apply_flag='Y' where St_year='" + EscapeSqlLiteral(sb_ym) + "' ";
            }

            return updSQL;
        }

        /// <summary>
        /// 统计起报
        /// </summary>
        /// <param name="sb_ym">填报月份</param>
        /// <param name="sbtab"></param>
        public void Upd_sbMdts_ym(string sb_ym,string sbtab)
        {

            string updSQL = "";
            // The subquery takes apply_flag from the sbtab row whose apply_ID equals the period.
            // No match sets the flag to NULL, and more than one match makes the statement fail.
            updSQL += "update t_month_apply set apply_flag=(select p1.apply_flag from " + sbtab
                + " p1 where p1.apply_ID=t_month_apply.sb_ym) where sb_ym='" + EscapeSqlLiteral(sb_ym) + "'";
            DataControl.ExecSQL(updSQL);
        }

        /// <summary>
        /// 月报灌河往往全市起报，直接改成合成报表的状态
        /// </summary>
        /// <param name="sb_ym"></param>
        public void Upd_mdts_ym_hw(string sb_ym)
        {

            string updSQL = "";
            // This has no period filter. Every t_hpms_month_gfhz row with a matching t_month_apply
            // row is updated, and rows without a match keep their shzt.
            updSQL = "update t_hpms_month_gfhz set shzt=p1.shzt";
            updSQL += " from t_month_apply p1 where p1.apply_ID=t_hpms_month_gfhz.sb_ym";
            DataControl.ExecSQL(updSQL);
        }

        /// <summary>
        /// 企退口岸直接从生成存单的数量汇总录入
        /// </summary>
        public void Upd_scdj_by_hxfk()
        {
            StringBuilder DataBuilder = new StringBuilder();
            DataBuilder.Append(" update dbo.t_scddj set hxfkhk_cdsl=A.isp  ");
            DataBuilder.Append(" from ");
            DataBuilder.Append(" ( select sb_ym,cpddjh,count(*) isp  from t_hxfk where hxfrq is not null ");
            // GETDATE()-180 means 180 days back. Only confirmations in that window are counted,
            // grouped per period and order.
            DataBuilder.Append(" and hxfrq>=GETDATE()-180 ");
            DataBuilder.Append(" group by sb_ym,cpddjh ) A ");
            // Orders with no recent t_hxfk rows keep their old hxfkhk_cdsl.
            DataBuilder.Append(" where A.sb_ym=t_scddj.St_year and A.cpddjh=t_scddj.DDH ");
            DataControl.ExecSQL(DataBuilder.ToString());
        }


        /// <summary>
        /// 回写核查处理信息表
        /// </summary>
        public void Upd_hzInfo_Old(string tabName, string sb_ym = "")
        {
            string updatesql;
            string sb_ym_where = "";
            // An empty sb_ym leaves out the where clause, so every row in tabName is updated.
            if (sb_ym != "")
            {
                sb_ym_where = " where sb_ym='" + EscapeSqlLiteral(sb_ym) + "'";
            }
            // The old hzht_cdsl is part of the sum, so each run adds to it. For example, 100 + 20
            // - 30 + 5 - 10 = 85. A NULL in cpddsl, ysshl or sh_sl makes the result NULL.
            updatesql = " update " + tabName + " set hzht_cdsl = cpddsl+isnull(hzht_cdsl,0)-ysshl+isnull(blbfhz_sl,0)-sh_sl    ";
            updatesql += sb_ym_where;
            DataControl.ExecSQL(updatesql);
        }

        /// <summary>
        /// 回写通检局返回数信息表
        /// </summary>
        public string Upd_lj_tshz_fbfk(string sb_ym,string ss_year,string keyValue, string keyName="tshzfb_fk_ID", string tabName = "t_tshz_fbfk")
        {
            string updateSQL = "";
            // This is a year-to-date sum for one row. sb_ym 201405 covers 201401 through 201405 of
            // the same year and ss_year, which works as a text comparison on fixed-width yyyyMM
            // values.
            updateSQL = " update " + tabName + " set hzhtsl=isnull((select sum(isnull(blbfhz_sl,0)+isnull(pzchj_hy,0)+isnull(cqsj_hy,0)+isnull(cjsj_hy,0)+isnull(zqccsj_hy,0)) from " + tabName
                + " where sb_ym<='" + EscapeSqlLiteral(sb_ym) + "' and left(sb_ym,4)=left('" + EscapeSqlLiteral(sb_ym) + "',4) and ss_year='" + EscapeSqlLiteral(ss_year) + "'"
                + "),0) from " + tabName
                + " where sb_ym<='" + EscapeSqlLiteral(sb_ym) + "' and left(sb_ym,4)=left('" + EscapeSqlLiteral(sb_ym) + "',4) and ss_year='" + EscapeSqlLiteral(ss_year) + "'"
                + " and " + keyName + "='" + EscapeSqlLiteral(keyValue) + "'";
            // Only the statement is returned; the caller runs it.
            return updateSQL;
        }

        /// <summary>
        /// 生成合成报表
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sbtab"></param>
        /// <param name="sqtab"></param>
        public void Upd_dz_no(string sb_ym, string sbtab, string sqtab)
        {
            string updSQL = "";
            // Each of the three statements sums one sqtab column for the period into sbtab. It
            // runs only if sqtab has at least one non-null value of that column, so an all-null
            // source leaves the target unchanged.
            updSQL = " update " + sbtab + " set yjgc=isnull((select sum(isnull(p1.yjgc_sl,0)) from " + sqtab
                + " p1 where p1.sb_ym=" + sbtab + ".sb_ym),0) from " + sbtab + " where sb_ym='" + EscapeSqlLiteral(sb_ym) + "'"
                + " and " + sbtab + ".sb_ym=" + sbtab + ".sb_ym and exists(select 1 from " + sqtab
                + " where yjgc_sl is not null and sb_ym='" + EscapeSqlLiteral(sb_ym) + "')";
            updSQL += " update " + sbtab + " set lxgc=isnull((select sum(isnull(p1.lxgc_sl,0)) from " + sqtab
                + " p1 where p1.sb_ym=" + sbtab + ".sb_ym),0) from " + sbtab + " where sb_ym='" + EscapeSqlLiteral(sb_ym) + "'"
                + " and " + sbtab + ".sb_ym=" + sbtab + ".sb_ym and exists(select 1 from " + sqtab
                + " where lxgc_sl is not null and sb_ym='" + EscapeSqlLiteral(sb_ym) + "')";
            updSQL += " update " + sbtab + " set sggew_chl=isnull((select sum(isnull(p1.shgew_sl,0)) from " + sqtab
                + " p1 where p1.sb_ym=" + sbtab + ".sb_ym),0) from " + sbtab + " where sb_ym='" + EscapeSqlLiteral(sb_ym) + "'"
                + " and " + sbtab + ".sb_ym=" + sbtab + ".sb_ym and exists(select 1 from " + sqtab
                + " where shgew_sl is not null and sb_ym='" + EscapeSqlLiteral(sb_ym) + "')";
            // All three updates go to the server as one batch.
            DataControl.ExecSQL(updSQL);
        }


        /// <summary>
        /// 检查汉王存盒数是否小于查获数量
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Check_hwcksb_qqsq(string sb_ym,string sbtab,string sqtab)
        {
            string strSQL = "";

            strSQL = " Select * from " + sqtab + " p1 Where (Case When ";
            // When either subquery returns NULL, the comparison is unknown and the CASE yields
            // '1', so that row is not returned.
            strSQL += "((Select chzs from " + sbtab + " Where sb_ym = p1.sb_ym) < (Select zzcyzjrshl From t_yysqsj Where id = p1.qq_id))";
            strSQL += "Then '0' Else '1' End) = '0'";
            strSQL += " and p1.sb_ym='" + EscapeSqlLiteral(sb_ym) + "'";

            DataSet GetMaxDs = DataControl.ExecQuery(strSQL);
            return GetMaxDs;
        }



        /// <summary>
        /// 生成待核查年度的考核查验和未查验数量
        /// </summary>
        public DataSet Sel_Rest_Num(string sb_ym)
        {
            string sqlstr = "";
            sqlstr = " SELECT A.puro_qyfl_name,A.puro_qyfl_id,A.puro_type_name,A.puro_type_id,A.qyfl,A.puro_type,A.sl,A.dqsl    ";
            sqlstr += " FROM ( select q_1.id qyfl,q_2.id puro_type,fl_ID,q_ID,SUM(cdsl) sl, sum(isnull(region_sl,0)) dqsl  ";
            // Only tOrganization rows with id above 2 and 分类代码 = 1 take part, in both the month
            // and the year plan.
            sqlstr += " FROM t_yspp_month_Plan e_1 join (select QYJC,id from tOrganization where id>2 and 分类代码=1  ) q_1  ";
            sqlstr += " on e_1.fl_ID=q_1.QYJC join t_purport q_2 on e_1.q_ID=q_2.puro_name  where sb_ym= '" + EscapeSqlLiteral(sb_ym) + "'";
            sqlstr += " GROUP BY fl_ID,q_ID ,q_1.id,q_2.id ) A Inner JOIN ( select q_1.id qyfl,q_2.id puro_type,fl_ID,q_ID,state ";
            sqlstr += " ,SUM(cdsl) sl , sum(isnull(region_sl,0)) dqsl  FROM t_yspp_year_Plan e_1 join   ";
            sqlstr += " (select QYJC,id from tOrganization where id>2 and 分类代码=1) q_1  on e_1.fl_ID=q_1.QYJC ";
            sqlstr += " join t_purport q_2 on e_1.q_ID=q_2.puro_name ";
            // The year plan counts only rows with state 0, and the two aggregates are matched on
            // the organisation and purport ids.
            sqlstr += " where sb_ym= '" + EscapeSqlLiteral(sb_ym) + "' and state=0 GROUP BY fl_ID,q_ID ,q_1.id,q_2.id,state )B ";
            sqlstr += " ON (A.puro_qyfl_id=B.qyfl and A.puro_type_id=B.puro_type) order by A.qyfl,A.puro_type ";
            return DataControl.ExecQuery(sqlstr);
        }

        #endregion

    }
}
