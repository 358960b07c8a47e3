/*
 * Builds and runs SQL Server UPDATE statements that set review flags and derived columns on report
 * tables for one declaration month (SB_YM). The Upd_sh_flag methods only return the UPDATE text,
 * and the caller runs it. The other methods send their batch straight to the shared dataOperate
 * object. Month and key values placed inside quotes always pass through EscapeSqlLiteral first,
 * but table and column names go in as given, so callers must pass plain identifiers. Where a
 * method sends several UPDATE statements in one batch, they run in the order they are
 * concatenated, and some results depend on that order.
 */
using System;
using System.Linq;
using System.Text;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each single quote keeps the value inside its quoted SQL literal, so O'Brien
            // becomes O''Brien. A null stays null, and string.Concat then adds it as empty text,
            // which gives SB_YM=''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 修改审核表的审核状态(地址审核)
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        public string Upd_sh_flag_dz(string tabName, string sb_ym)
        {
            string strSQl;
            // For tabName t_a and sb_ym 202403, the pieces join to UPDATE [t_a] SET
            // [de_bdgsdj_zdyxsh_state] =1, [de_bdgsdj_zdyxsh_date]=getdate()  WHERE
            // SB_YM='202403', which also stamps the review time.
            string[] strArrsins =
            {
                "UPDATE [",
                tabName,
                "] SET [de_bdgsdj_zdyxsh_state] =1, [de_bdgsdj_zdyxsh_date]=getdate()  WHERE SB_YM='",
                EscapeSqlLiteral(sb_ym), "'"
            };

            // The statement is only returned, so the caller decides when and on which connection
            // it runs.
            strSQl = string.Concat(strArrsins);
            return strSQl;
        }

        /// <summary>
        /// 修改审核表的审核状态(职工人数审核)
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="fkName"></param>
        /// <param name="sb_ym"></param>
        public string Upd_sh_flag_zgrd(string tabName, string fkName, string sb_ym)
        {
            string strSQl;
            // fkName names the flag column to set to 1, so this one builder serves any review flag
            // on any table that has an SB_YM column.
            string[] strArrsins =
            {
                "UPDATE [",
                tabName,
                "] SET [",
                fkName,
                "]=1 WHERE SB_YM='",
                EscapeSqlLiteral(sb_ym), "'"
            };

            strSQl = string.Concat(strArrsins);
            return strSQl;
        }

        /// <summary>
        /// 修改审核表的审核状态(各类基础信息)
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        public string Upd_sh_flag(string tabName, string sb_ym)
        {
            string strSQl;
            // Wrapping both the list and the name in commas makes this an exact-name match, so a
            // name such as tshz_SC_ZT_x does not hit. For this table the method returns an empty
            // string, which the caller must treat as nothing to run.
            if (",tshz_SC_ZT,".Contains("," + tabName + ","))
            {//市场主体
                return "";
            }
            else if (tabName == "t_tshz_dwjtxx")
            {
                // t_tshz_dwjtxx keeps its review flag in tshz_xg_time_flag, not in sh_flag.
                string[] strArrsins =
                {
                    "UPDATE [",
                    tabName,
                    "] SET [",
                    "tshz_xg_time_flag",
                    "]=1 WHERE SB_YM='",
                    EscapeSqlLiteral(sb_ym), "'"
                };

                strSQl = string.Concat(strArrsins);
            }
            else
            {
                // Every other table is expected to carry an sh_flag column, and the statement
                // fails when it runs if that column is absent.
                string[] strArrsins =
                {
                    "UPDATE [",
                    tabName,
                    "] SET [",
                    "sh_flag",
                    "]=1 WHERE SB_YM='",
                    EscapeSqlLiteral(sb_ym), "'"
                };
                strSQl = string.Concat(strArrsins);
            }


            return strSQl;
        }

        public void Upd_sbMdts_ym(string sb_ym, string sbtab)
        {
            string strMdtsYMTemp = String.Empty;
            string strMdtsYM = strMdtsYMTemp;
            // For sb_ym 202403, this recomputes tsyspc_n from the year 2024 through
            // dbo.getTsyspcBynd and tsyspc_y from the full month through dbo.getTsyspcByyd. It
            // only touches rows where de_jbze_sh is non-zero, or where it is zero and tsyspc_n is
            // still 0, so zero-amount rows that already hold a value keep it.
            string[] strArrsins =
            {
                strMdtsYM,
                "UPDATE ",
                sbtab,
                " SET [tsyspc_n]=dbo.getTsyspcBynd(substring([sb_ym],1,4)),[tsyspc_y]=dbo.getTsyspcByyd([sb_ym]) WHERE [sb_ym]='",
                EscapeSqlLiteral(sb_ym),
                "' and (de_jbze_sh <> 0 or (de_jbze_sh = 0 and [tsyspc_n] = 0))"
            };

            strMdtsYMTemp = string.Concat(strArrsins);
            //执行
            dataOperate.ExecuteNonQuery(strMdtsYMTemp);
        }

        public void Upd_mdts_ym_hw(string sb_ym)
        {
            string strMdtsYMTemp = string.Empty;
            // The batch declares its variables and sets @tsyspc_n to 0 first, so the later select
            // can overwrite it; T-SQL variables live only for this one batch.
            strMdtsYMTemp = "DECLARE @tsyspc_n int declare @count int declare @year varchar(4)  set @tsyspc_n =0 ";
            // When any row of v_tb_jkhypzjl has sd_jkhy_zje above 180, @tsyspc_n takes the largest
            // tsyspc among the rows that hold the maximum sd_jkhy_zje, and isnull falls back to 0.
            strMdtsYMTemp = strMdtsYMTemp + "if exists(select 1 from v_tb_jkhypzjl where sd_jkhy_zje>180) begin  select @tsyspc_n=isnull(max(tsyspc),0) from v_tb_jkhypzjl where sd_jkhy_zje=(select max(sd_jkhy_zje) from v_tb_jkhypzjl) end ";
            dataOperate.ExecuteNonQuery(strMdtsYMTemp);
        }

        /// <summary>
        /// 根据企业所属的关系户，修改是否是重点企业的标志
        /// </summary>
        public void Upd_scdj_by_hxfk()
        {
            StringBuilder strLXXXArray = new StringBuilder();
            // The first statement sets scdj_hxqy_sh to 1 on md_sc_dj_sh_scdj rows whose ShDate is
            // on or after that of the md_sc_dj_sh_base row with the same sb_dw_id. The rows must
            // also match on SHQXDM with SHQYDM null, or on SHQXDM and SHQYDM with SHJDDM null.
            strLXXXArray.Append(
                "update md_sc_dj_sh_scdj set md_sc_dj_sh_scdj.scdj_hxqy_sh=1,scdj_gxh_date=getdate() from md_sc_dj_sh_scdj,md_sc_dj_sh_base where md_sc_dj_sh_scdj.ShDate >= md_sc_dj_sh_base.ShDate and md_sc_dj_sh_scdj.sb_dw_id = md_sc_dj_sh_base.sb_dw_id and ((md_sc_dj_sh_scdj.SHQXDM = md_sc_dj_sh_base.SHQXDM and md_sc_dj_sh_scdj.SHQYDM is null) or (md_sc_dj_sh_scdj.SHQXDM = md_sc_dj_sh_base.SHQXDM and md_sc_dj_sh_scdj.SHQYDM = md_sc_dj_sh_base.SHQYDM and md_sc_dj_sh_scdj.SHJDDM is null)) ");
            // The second statement uses the same join but a strictly earlier ShDate and sets 0, so
            // the two statements split matched rows by date and stamp each one with the current
            // time. Rows with no base match are untouched.
            strLXXXArray.Append(
                " update md_sc_dj_sh_scdj set md_sc_dj_sh_scdj.scdj_hxqy_sh=0,scdj_gxh_date=getdate() from md_sc_dj_sh_scdj,md_sc_dj_sh_base where md_sc_dj_sh_scdj.ShDate < md_sc_dj_sh_base.ShDate and md_sc_dj_sh_scdj.sb_dw_id = md_sc_dj_sh_base.sb_dw_id and ((md_sc_dj_sh_scdj.SHQXDM = md_sc_dj_sh_base.SHQXDM and md_sc_dj_sh_scdj.SHQYDM is null) or (md_sc_dj_sh_scdj.SHQXDM = md_sc_dj_sh_base.SHQXDM and md_sc_dj_sh_scdj.SHQYDM = md_sc_dj_sh_base.SHQYDM and md_sc_dj_sh_scdj.SHJDDM is null)) ");
            dataOperate.ExecuteNonQuery(strLXXXArray.ToString());

        }


        /// <summary>
        /// 修改个表的负责信息以前
        /// </summary>
        /// <param name="tabName">要修改的表名</param>
        /// <param name="sb_ym">申报年月</param>
        public void Upd_hzInfo_Old(string tabName, string sb_ym = "")
        {
            string strSQl;
            string sb_ym_sb = string.Empty;
            string[] strUpdate;
            // With the default empty sb_ym the WHERE clause is left out, so the UPDATE clears
            // hz_fkrq_flag and hz_sh_flag on every row of the table.
            if (sb_ym != "")
            {
                sb_ym_sb = " where SB_YM='" + EscapeSqlLiteral(sb_ym) + "'";
            }

            // Both flags are written as the string '0', and tabName is inserted without brackets.
            strUpdate = new string[]
            {
                "UPDATE ", tabName, " set ",
                "hz_fkrq_flag ='0',hz_sh_flag='0'", sb_ym_sb, " ;"
            };

            strSQl = string.Concat(strUpdate);
            dataOperate.ExecuteNonQuery(strSQl);
        }

        /// <summary>
        /// 添加探删企业负责人信息到互联网+之后的联合表
        /// </summary>
        /// <param name="keyname"></param>
        /// <param name="keyValue"></param>
        public void Upd_tshz_lj(string keyname, string keyValue)
        {
            // addTshzByLj builds the statement from keyname and keyValue, and the statement runs
            // at once through dataOperate.
            dataOperate.ExecuteNonQuery(addTshzByLj(keyname, keyValue));
        }


        public string Upd_lj_tshz_fbfk(string sb_ym, string ss_year, string keyValue, string keyName = "tshzfb_fk_ID",
            string tabName = "t_tshz_fbfk")
        {
            // sb_ym must start with four digits, because Convert.ToInt32 on its first four
            // characters throws on shorter or non-numeric input. For 202403 it yields the year
            // text 2024, which is compared with left(b.Sb_Ym,4).
            string strSQL = "";
            // Sets wencnr on each row to the number of rows in the same table that share its
            // forumName and ss_year, have Sb_Ym up to sb_ym within that year, and have is_huifu
            // equal to 1. The unaliased tabName.forumName ties the subquery back to the outer row.
            // Only rows whose keyName value equals keyValue (null counts as empty) and that have
            // at least one such peer are updated.
            strSQL = string.Concat(new string[]{
                "update ",
                tabName,
                " set wencnr=(select count(1) from ",
                tabName,
                " b where b.ss_year='",
                EscapeSqlLiteral(ss_year),
                "' and b.forumName=",
                tabName,
                ".forumName and b.Sb_Ym<='",
                EscapeSqlLiteral(sb_ym),
                "' and left(b.Sb_Ym,4)='",
                Convert.ToInt32(sb_ym.Substring(0, 4)).ToString(),
                "' and isnull(b.is_huifu,0)=1) where exists(select 1 from ",
                tabName,
                " b where b.ss_year='",
                EscapeSqlLiteral(ss_year),
                "' and b.forumName=",
                tabName,
                ".forumName and b.Sb_Ym<='",
                EscapeSqlLiteral(sb_ym),
                "' and left(b.Sb_Ym,4)='",
                Convert.ToInt32(sb_ym.Substring(0, 4)).ToString(),
                "') and isnull(",
                keyName,
                ",'')='",
                EscapeSqlLiteral(keyValue),
                "'"});
            return strSQL;
        }

        public void Upd_dz_no(string sb_ym, string sbtab, string sqtab)
        {
            string strSQL = "";
            // The first UPDATE sets de_ZDSHXXJZDY_no to 1 on sbtab rows joined to sqtab by
            // sb_dw_id when the first, second and last characters of de_qydmfh_no add up to a
            // multiple of 10. For 127 that is 1+2+7=10, so the flag becomes 1, while 123 sums to
            // 6.
            strSQL = string.Concat(new string[]{
                "update ",
                sbtab,
                " set de_ZDSHXXJZDY_no=1 from ",
                sqtab,
                ",",
                sbtab,
                " where ",
                sbtab,
                ".SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' and ",
                sbtab,
                ".sb_dw_id is not null and ",
                sbtab,
                ".sb_dw_id=",
                sqtab,
                ".sb_dw_id and (convert(int, left(de_qydmfh_no,1))+convert(int,right(left(de_qydmfh_no,2),1))+right(de_qydmfh_no,1))%10=0 and SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' "});
            // The second UPDATE sets 0 where that sum is not a multiple of 10. A null de_qydmfh_no
            // makes the sum null, so neither of the first two statements matches it.
            strSQL = string.Concat(new string[]{
                strSQL,
                "update ",
                sbtab,
                " set de_ZDSHXXJZDY_no=0 from ",
                sqtab,
                ",",
                sbtab,
                " where ",
                sbtab,
                ".SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' and ",
                sbtab,
                ".sb_dw_id is not null and ",
                sbtab,
                ".sb_dw_id=",
                sqtab,
                ".sb_dw_id and (convert(int, left(de_qydmfh_no,1))+convert(int,right(left(de_qydmfh_no,2),1))+right(de_qydmfh_no,1))%10<>0 and SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' "});
            // Running last, this sets 0 for null or empty codes. It must come after the first
            // statement, because convert(int,'') yields 0 in SQL Server, so an empty code sums to
            // 0 and is first set to 1.
            strSQL = string.Concat(new string[]{
                strSQL,
                "update ",
                sbtab,
                " set de_ZDSHXXJZDY_no=0 from ",
                sqtab,
                ",",
                sbtab,
                " where ",
                sbtab,
                ".SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' and ",
                sbtab,
                ".sb_dw_id is not null and ",
                sbtab,
                ".sb_dw_id=",
                sqtab,
                ".sb_dw_id and isnull(de_qydmfh_no,'')='' and SB_YM='",
                EscapeSqlLiteral(sb_ym),
                "' "});
            // All three statements go to the server as one batch, so they run in the order they
            // were built.
            dataOperate.ExecuteNonQuery(strSQL);
        }
    }
}
