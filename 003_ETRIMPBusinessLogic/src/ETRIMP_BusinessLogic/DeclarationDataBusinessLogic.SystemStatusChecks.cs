/*
 * Reads the latest system status row, then counts or updates declaration tables with SQL built
 * from table, column and filter arguments, run through declarationDataOperate. CpinfoFlag stores
 * the largest BGD_BH in maxBgdBh, and insert_sb_ysb later passes it to the 2007 rk summary
 * function. For that path the status read must come first. Arguments named args or filt are pasted
 * in as raw SQL, while period and status values go through EscapeSqlValue.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        #region 查询系统状态信息字段
        /// <summary>
        /// 查询系统信息状态
        /// </summary>
        /// <returns></returns>
        public string CpinfoFlag()
        {
            string flag;      // 数据库表里面最新记录的状态
            // The result must contain at least one table, since Tables[0] is read directly. A null
            // DataSet or zero rows gives an empty string.
            DataSet ds = declarationDataOperate.GetDataSet(ConstSQL.Get_EQoutSql);

            if (null != ds && ds.Tables[0].Rows.Count > 0)
            {
                string mFlag;
                // The first column wins over FLAG when it is non-blank and does not start with 1.
                // A first column of 2A gives 2A, while 1A or blank gives the FLAG value. A
                // non-string first column reads as null through as and counts as blank.
                if (string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0][0] as string))
                {
                    mFlag = string.Empty;
                }
                else
                {
                    mFlag = ds.Tables[0].Rows[0][0] as string;
                }
                // This also records the largest declaration form number in maxBgdBh for
                // insert_sb_ysb.
                maxBgdBh = ds.Tables[0].Rows[0]["BGD_BH"].ToString();//最大报关单编号
                flag = ds.Tables[0].Rows[0]["FLAG"].ToString();
                if (mFlag.Length > 0 && mFlag.Substring(0, 1) != "1")
                {
                    flag = mFlag;
                }
            }
            else
            {
                return "";
            }
            return flag;
        }

        #endregion

        #region 申报类

        /// <summary>
        /// 生成申报条数
        /// </summary>
        /// <param name="tssbTab">库存主表(比如data_main_xy;data_main_rk)</param>
        /// <param name="tsjhTab">库存统计表(比如data_sum_xy)</param>
        /// <param name="tssbQualf">特殊申报标志字段(比如BGD_BH)</param>
        /// <param name="tssbQuals">特殊条件(比如 ILIKE manual%)</param>
        /// <param name="ldlp_no">料件号约束</param>
        /// <returns>1 有申报条数; 0 没有申报条数</returns>
        /// <remarks>与Check_sb_count相比少了料件号的约束条件</remarks>
        public bool get_sb_qual_bool(string tssbTab, string tsjhTab, string tssbQualf, string tssbQuals,
        params string[] ldlp_no)
        {
            int qty = 0;
            // ZTC_XY is counted by distinct ldh with sb_ym unset. Other tables are counted by
            // Check_sb_count with the given column and pattern.
            if (tssbTab == global::DeclarationBasicInfo.TableName.ZTC_XY)
            {
                qty += cjdl_clde_zssb(tssbTab, "");//需要按台数查
            }
            else
            {
                qty += Check_sb_count(tssbTab, tssbQualf, tssbQuals);
            }
            if (tssbTab == global::DeclarationBasicInfo.TableName.RK)
                qty += Check_sb_count(tsjhTab, DeclarationBasicInfo.FiledName.BGD_BH, "manual%");

            // ilike ignores case, so manual% and MANUAL% match the same rows. Only qty != 0
            // matters, so that overlap cannot change the result.
            if (tsjhTab != DeclarationBasicInfo.TableName.JH_CP && tsjhTab != DeclarationBasicInfo.TableName.LH_CP)
                qty += Check_sb_count(tsjhTab, DeclarationBasicInfo.FiledName.BGD_BH, "MANUAL%");
            if (qty == 0) return false; else return true;
        }

        /// <summary>
        /// 检查是否有需要申报的条数
        /// </summary>
        /// <param name="tabname">表名</param>
        /// <param name="colname">字段名</param>
        /// <param name="colvalue">筛选条件为LIKE时, length要等于2,第一个值传字段名的值,第二个值为关键字</param>
        /// <returns></returns>
        public int Check_sb_count(string tabname, string colname, params string[] colvalue)
        {
            string strSql = "";
            strSql = "select count(*) from " + tabname;
            // Only colvalue[0] is used. With no value, all rows are counted.
            if (colvalue != null && colvalue.Length >= 1)
            {
                // If the character after the last underscore of tabname is z, a % is appended for
                // a prefix match. data_zy with value AB gives ilike 'AB%', while data_sum gives
                // ilike 'AB'. With no underscore the first character is tested, and an empty
                // tabname throws.
                strSql = strSql + " where " + colname + " ilike " + "'" + EscapeSqlValue(colvalue[0])
                    + (tabname[tabname.LastIndexOf('_') + 1] == 'z' ? "%'" : "'");
            }
            return Convert.ToInt32(declarationDataOperate.ExecuteScalar(strSql));
        }

        /// <summary>
        /// 申报按照台数计算
        /// </summary>
        public int cjdl_clde_zssb(string tabname, string filt = "")
        {
            string strSql = "";
            // filt is appended right after the isnull test, so it must begin with a connector such
            // as and.
            strSql = "select count(distinct ldh) from " + tabname + " where sb_ym isnull ";
            strSql += filt;
            return Convert.ToInt32(declarationDataOperate.ExecuteScalar(strSql));
        }

        /// <summary>
        /// 检查表中的数据条数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args">筛选条件</param>
        /// <returns></returns>
        public int Get_tab_count(string tabName, string args = "")
        {
            string strSql;
            if (args == "")
            {
                strSql = "select count(*) from " + tabName;
                return Convert.ToInt32(declarationDataOperate.ExecuteScalar(strSql));
            }
            else
            {
                strSql = "select count(*) from " + tabName;
                strSql += " where " + args;
                return Convert.ToInt32(declarationDataOperate.ExecuteScalar(strSql));
            }
        }

        /// <summary>
        /// 更新sysinfo_ysb表
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="args">筛选条件</param>
        public void Upd_sysInf_ysb(string sb_ym, string args = "")
        {
            string strSql;
            // Without args, every row of sysinfo_ysb gets the new sb_ym.
            strSql = "update sysinfo_ysb set sb_ym='" + EscapeSqlValue(sb_ym) + "'";
            if (args == "")
            {
                declarationDataOperate.ExecuteScalar(strSql);
            }
            else
            {
                strSql += " where " + args;
                declarationDataOperate.ExecuteScalar(strSql);
            }
        }

        /// <summary>
        /// 由申报表更新摘要表
        /// </summary>
        /// <param name="tabSB"></param>
        /// <param name="tabYSB"></param>
        /// <param name="sb_pc"></param>
        public void insert_sb_ysb(string tabSB, string tabYSB, string sb_pc)
        {
            StringBuilder strSql;
            strSql = new StringBuilder();
            string strYtab;
            string sbPcValue = EscapeSqlValue(sb_pc);
            // All statements are collected into one string and sent in a single ExecuteScalar
            // call.
            strSql.Append(ConstSQL.slctgdzt + tabYSB + " where sb_pc='" + sbPcValue + ")');");
            if (tabYSB == DeclarationBasicInfo.TableName.YSB_XY)
            {
                strSql.Append("Select fun_in_ysb('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                declarationDataOperate.ExecuteScalar(strSql.ToString());
            }
            else
            {
                // The prefix before the first underscore of tabYSB selects the summary function. A
                // name without an underscore makes Substring throw. A prefix that matches none of
                // the constants still runs the leading statement alone.
                strYtab = tabYSB.Substring(0, tabYSB.IndexOf('_'));//IndexOf方法返回字符串中某个字符或子串出现的位置
                if (strYtab == ConstSQL.Sbt)
                    strSql.Append("Select fun_in_ysb_sbzb_jh('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Hct)
                    strSql.Append("Select fun_in_ysb_hzblc('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Cpt)
                    strSql.Append("Select fun_in_ysb_zcp('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Lht)
                    strSql.Append("Select fun_in_ysb_zck('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Brt)
                    strSql.Append("Select fun_in_ysb_zbrjzc('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Zyspbr)
                    strSql.Append("Select fun_in_ysb_6sbzb('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Rk)
                {
                    // sb_pc must have at least four characters. A 2007 prefix picks
                    // fun_in_ysb_7rk, which also gets maxBgdBh from the last CpinfoFlag call.
                    if (sb_pc.Substring(0, 4) != "2007")
                        strSql.Append("Select fun_in_ysb_rk('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                    else
                        strSql.Append("Select fun_in_ysb_7rk('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "','" + EscapeSqlValue(maxBgdBh) + "'); ");
                }
                if (strYtab == ConstSQL.Ckt)
                    strSql.Append("Select fun_in_ysb_xmcgnck('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                if (strYtab == ConstSQL.Cntrt)
                    strSql.Append("Select fun_in_ysb_cntr('" + tabSB + "','" + tabYSB + "','" + sbPcValue + "'); ");
                declarationDataOperate.ExecuteScalar(strSql.ToString());
            }
        }

        /// <summary>
        /// 更新申报年月
        /// </summary>
        /// <param name="sb_ym">申报年份</param>
        /// <param name="sb_pc">申报批次</param>
        public void Upd_sb_ym_pc_mt(string sb_ym, string sb_pc)
        {
            StringBuilder strSql;
            strSql = new StringBuilder();
            // The four UpdateSQL templates are filled with the same escaped values and sent
            // together in one call.
            strSql.Append(string.Format(UpdateSQL.KcsbybNYCp, EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc)));
            strSql.Append(string.Format(UpdateSQL.KcsbybNYJh, EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc)));
            strSql.Append(string.Format(UpdateSQL.KcsbybNYLh, EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc)));
            strSql.Append(string.Format(UpdateSQL.UpdateSBZBNY, EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc)));
            declarationDataOperate.ExecuteScalar(strSql.ToString());
        }

        /// <summary>
        /// 过渡期申报单状态
        /// </summary>
        /// <param name="sbzt">申报状态</param>
        /// <param name="tabName">表名</param>
        /// <param name="sbflag">申报流程标志</param>
        public void UpdBgdSbztWM(string sbzt, string tabName, string sbflag, string sbYm, string sbPc = "")
        {
            string strSql;
            strSql = "update " + tabName + " set sbzt=";
            strSql = strSql + "'" + EscapeSqlValue(sbzt) + "',sbflag=" + "'" + EscapeSqlValue(sbflag) + "'";
            // A blank sbYm or sbPc leaves that column untouched. There is no where clause, so
            // every row of tabName is updated.
            if (!string.IsNullOrWhiteSpace(sbYm))
            {
                strSql = strSql + ",sb_ym='" + EscapeSqlValue(sbYm) + "'";
            }
            if (!string.IsNullOrWhiteSpace(sbPc))
            {
                strSql = strSql + ",sb_pc='" + EscapeSqlValue(sbPc) + "'";
            }

            declarationDataOperate.ExecuteScalar(strSql);
        }

        #endregion
    }
}
