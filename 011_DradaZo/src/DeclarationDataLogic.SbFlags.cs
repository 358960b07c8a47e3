/*
 * Builds the SQL text for reading declaration data, runs flag updates after a declaration is
 * saved, builds single-column UPDATE statements, and maps form controls to fields. Get_ds_sb
 * doubles quotes in its inputs and takes a base SELECT from query.CreateSql. It adds month or
 * period filters chosen by business category, then picks the final text by declaration name and
 * table name. Set_Flag_Fp_amt sends a table to the flag setters, which all run through ExecuteSql
 * on the shared dataOperate. Get_Control_By_Name turns the rows from Get_Control_ds into a control
 * map and a grey-field list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CryptoUtilities;

namespace DradaZo
{
	public partial class DeclarationDataLogic
	{
        /// <summary>
        /// 获取Data数据通用方法；处理了 申报日期：申报月份，业务类别，以及表之间的关系；
        /// </summary>
        public string Get_ds_sb(string dbfName,string tabName, string sb_ym,string sb_pc,string nsrlb,string YSB_DZYSB, ref DataSet ds)
        {
            // Single quotes are doubled so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b.
            if (sb_ym != null)
            {
                sb_ym = sb_ym.Replace("'", "''");
            }
            if (sb_pc != null)
            {
                sb_pc = sb_pc.Replace("'", "''");
            }
            // ds is passed by ref to CreateSql, and every branch below builds on this base SELECT.
            string sql = query.CreateSql("", (string)GetTableName(tabName, 2), ref ds, "");
            string sql1 = string.Empty;
            // The prefix depends on whether the base SQL already contains "where", so the month
            // condition joins the existing clause instead of opening a second one.
            string ymFilter = FindStringIndex(sql, "where") > -1
                ? CryptoHelpers.DecryptString(31326) + sb_ym + "'"
                : CryptoHelpers.DecryptString(27168) + sb_ym + "'";

            // sql1 is only returned for the declaration names that use it, or from the fallback at
            // the end.
            if (YSB_DZYSB == "新建" || YSB_DZYSB == CryptoHelpers.DecryptString(30144) || YSB_DZYSB == CryptoHelpers.DecryptString(30128))
            {
                sql1 = sql + (FindStringIndex(sql, "where") > -1 ? " and " : " where ") + CryptoHelpers.DecryptString(31206) + sb_ym + "'";
            }
            else if (YSB_DZYSB == CryptoHelpers.DecryptString(31172))
            {
                sql1 = sql + (FindStringIndex(sql, "where") > -1
                    ? CryptoHelpers.DecryptString(31298) + sb_ym + "'"
                    : CryptoHelpers.DecryptString(31266) + sb_ym + "'");
            }
            else if (YSB_DZYSB == CryptoHelpers.DecryptString(29686))
            {
                // Adds the period condition on sb_pc after the month filter.
                sql1 = sql + ymFilter + CryptoHelpers.DecryptString(31354) + sb_pc + "'";
            }
            else if (YSB_DZYSB == CryptoHelpers.DecryptString(29624))
            {
                // This category adds no filter at all.
                sql1 = sql;
            }
            else
            {
                // Any other category, including null, gets only the month filter.
                sql1 = sql + ymFilter;
            }

            // dbfName decides first, and every case that returns skips the tabName checks below.
            // Only "零申报申请-破产重组" and names not listed here fall through.
            switch (dbfName)
            {
                case "按月申报":
                case "按季申报":
                    // Monthly and quarterly declarations get the unfiltered base SQL, whatever
                    // YSB_DZYSB says.
                    return sql;
                case "按年申报":
                    // The whole query is replaced by fixed text around sb_ym, so sql and sql1 are
                    // not used here.
                    return CryptoHelpers.DecryptString(31534) + sb_ym + CryptoHelpers.DecryptString(26024);
                case "流域企业申报":
                    return CryptoHelpers.DecryptString(32760) + sb_ym + CryptoHelpers.DecryptString(26024);
                case "工业企业申报":
                case "跨省企业申报":
                case "外出经营申报明细":
                case "减免审批申报":
                case "开票窗口月报":
                case "自然人代开申报":
                case "延期申报":
                case "解除非正常":
                    return sql1;
                case "注销/恢复申报":
                    return CryptoHelpers.DecryptString(33846) + sb_ym + CryptoHelpers.DecryptString(734);
                case "批量导入":
                    // For batch import, the extra clause is added only for one nsrlb value.
                    // Otherwise sql1 is returned unchanged.
                    if (nsrlb == CryptoHelpers.DecryptString(28600))
                    {
                        sql1 = sql1 + CryptoHelpers.DecryptString(35230);
                    }
                    return sql1;
                case "调整税额":
                    return CryptoHelpers.DecryptString(35260) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-失信减半":
                    return CryptoHelpers.DecryptString(36548) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-非正常户":
                    return CryptoHelpers.DecryptString(37428) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-注销户":
                    return CryptoHelpers.DecryptString(38636) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-非居民企业或预缴企业":
                    return CryptoHelpers.DecryptString(39564) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-按期申报":
                    return CryptoHelpers.DecryptString(40790) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-按期申报一般纳税人申报表":
                    return CryptoHelpers.DecryptString(41736) + sb_ym + CryptoHelpers.DecryptString(734);
                case "零申报申请-破产重组":
                    // This case uses break instead of return, so the tabName checks below still
                    // apply. sql1 is returned only if none of them match.
                    sql1 = sql + ymFilter + CryptoHelpers.DecryptString(31354) + sb_pc + "'";
                    break;
            }

            // These checks are reached only when dbfName is not one of the names returned above.
            if (tabName == "按月申报")
            {
                return sql;
            }
            if (tabName == "外出经营申报明细")
            {
                // Uses the same "where" test as above to pick the right joining text.
                return sql + (FindStringIndex(sql, "where") > -1 ? CryptoHelpers.DecryptString(43264) : CryptoHelpers.DecryptString(43206));
            }
            if (tabName == "回退申报")
            {
                return sql + (FindStringIndex(sql, "where") > -1 ? " and " : " where ") + CryptoHelpers.DecryptString(43318);
            }
            if (tabName == CryptoHelpers.DecryptString(43058) || tabName == CryptoHelpers.DecryptString(43084)
                || tabName == CryptoHelpers.DecryptString(43110) || tabName == CryptoHelpers.DecryptString(43136)
                || tabName == CryptoHelpers.DecryptString(43180))
            {
                return sql + (FindStringIndex(sql, "where") > -1 ? " and " : " where ") + CryptoHelpers.DecryptString(43350);
            }

            // Holds the category-filtered SQL built earlier.
            return sql1;
        }

        /// <summary>
        /// 根据申报表名称与业务类别设置申报标志
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sb_ym"></param>
        /// <param name="YSB_DZYSB"></param>
        public void Set_Flag_Fp_amt(DataTable dt, string sb_ym,string YSB_DZYSB ="HZ")
        {
            // These checks are independent, so a new declaration on one of the tables below can
            // trigger more than one update.
            if (YSB_DZYSB == "新建" && !Equals(GetDataTableName(dt), "按月申报"))
            {
                set_dzsb_sb_flag((string)GetDataTableName(dt), sb_ym);
            }
            if (Equals(GetDataTableName(dt), "外出经营申报明细"))
            {
                set_hwckbb_sb_flag();
            }
            if (Equals(GetDataTableName(dt), "回退申报"))
            {
                // The flag is set before the date update runs.
                set_htba_flag();
                set_htba_date();
            }
        }

        public void set_dzsb_sb_flag(string tabname,string ss_ym)
        {
            var cmdText = string.Empty;
            // The month is the only part whose quotes are doubled. tabname is inserted as given.
            string[] sql = new string[5];
            sql[0] = "UPDATE ";
            sql[1] = tabname;
            sql[2] = " WHERE sb_ym = '";
            sql[3] = ss_ym == null ? null : ss_ym.Replace("'", "''");
            sql[4] = "'";
            cmdText = string.Concat(sql);
            ExecuteSql(dataOperate, cmdText);
        }
        public int set_hwckbb_sb_flag()
        {
            // Uses @formroot_xh three times. It finds the dll_id row in yjb_sbzb (a null dll_id
            // becomes 0) and reads the month and taxpayer from swskhcs_wchjyfspmxb. It then flags
            // normal declarations of that form code whose sbrq matches a successful declaration
            // with tspzh > 0.
            var cmdText = "UPDATE yjb_sbb SET sys_next_sbb = '1' WHERE sys_sbbdm = 'TD29915190' AND sbsx = '正常申报' AND sbrq = (SELECT TOP 1 sbrq from yjb_sbb WHERE ccysbzt = '1' and sbzt = '1' and sb_ym = (SELECT 申报月份 from swskhcs_wchjyfspmxb where id = (SELECT CONVERT(int,IsNull(dll_id,0)) from yjb_sbzb WHERE xh = @formroot_xh)) AND nsrsbh = (SELECT 纳税人识别号 from swskhcs_wchjyfspmxb where id = (SELECT CONVERT(int,IsNull(dll_id,0)) from yjb_sbzb WHERE xh = @formroot_xh)) AND tspzh > 0) AND nsrsbh = (SELECT 纳税人识别号 from swskhcs_wchjyfspmxb where id = (SELECT CONVERT(int,IsNull(dll_id,0)) from yjb_sbzb WHERE xh = @formroot_xh))";
            return ExecuteSql(dataOperate, cmdText);
        }

        public int set_htba_flag()
        {
            // The inner query takes the taxpayer's latest 12 successful GDSDS declarations, newest
            // first. The outer query reorders them ascending, so TOP 1 gives the oldest date among
            // those 12. Rows on that date with tspzh > 0 are flagged.
            var cmdText = "update yjb_sbb a set a.sys_next_sbb = '1' where nsrsbh = (SELECT nsrsbh from yjb_sbb WHERE xh = @formroot_xh) and a.sbrq = ( SELECT top 1 sbrq from (select top 12 * from yjb_sbb where nsrsbh =( SELECT nsrsbh from yjb_sbb WHERE xh = @formroot_xh) and ccysbzt = '1' and sbzt = '1' and 报表类型编码 like 'GDSDS%' order by sbrq desc  ) b order by sbrq ) and tspzh > 0 and 报表类型编码 like 'GDSDS%' ";
            return ExecuteSql(dataOperate, cmdText);
        }

        public int set_htba_date()
        {
            var cmdText = "";
            return ExecuteSql(dataOperate, cmdText);
        }
        /// <summary>
        /// 生成更新表字段的SQL语句
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public string Upd_tab_zgrd(string tabName, string colName, string colValue, string args = "")
        {
            var cmdText = string.Empty;
            string[] sql = new string[7];
            sql[0] = "UPDATE ";
            sql[1] = tabName;
            sql[2] = " SET ";
            sql[3] = colName;
            sql[4] = " = '";
            // Only colValue has its quotes doubled. tabName and colName go in as given.
            sql[5] = colValue == null ? null : colValue.Replace("'", "''");
            sql[6] = "'";
            cmdText = string.Concat(sql);
            // args must begin with a connector such as "and". For example ("t","c","O'K","and
            // id=1") gives UPDATE t SET c = 'O''K' where 1 = 1 and id=1. An empty args adds no
            // where clause.
            if (args != "")
            {
                cmdText = string.Concat(cmdText, " where 1 = 1 ", args);
            }
            return cmdText;
        }

        /// <summary>
        /// 根据表名  方法 获取 控件与字段的绑定关系；
        /// </summary>
        /// <param name="listCol"></param>
        /// <param name="tabName"></param>
        /// <param name="type"></param>
        /// <param name="zcbType"></param>
        /// <returns></returns>
        public Dictionary<string, object> Get_Control_By_Name(List<string> listCol, string tabName, string type = "new", string zcbType = "")
        {
            var pairs = new Dictionary<string, object>();

            var sql = new Dictionary<string, string>();

            var whiteList = new List<string>();//置灰白名单字段；

            // Each row is read for its colName, groupName and Grey columns.
            DataSet ds = Get_Control_ds(tabName, type, zcbType);
            if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows where both colName and groupName are blank are skipped.
                    if (!(dr["colName"].ToString() == "") || !(dr["groupName"].ToString() == ""))
                    {
                        // When one of the two names is blank, it is copied from the other, and the
                        // change is written back into the DataRow.
                        if (dr["colName"].ToString() == "" && dr["groupName"].ToString() != "")
                        {
                            dr["colName"] = dr["groupName"].ToString();
                        }
                        if (dr["groupName"].ToString() == "" && dr["colName"].ToString() != "")
                        {
                            dr["groupName"] = dr["colName"].ToString();
                        }
                        if (dr["colName"].ToString() != "")
                        {
                            // The first row for a colName wins, and later duplicates are ignored.
                            if (!sql.ContainsKey(dr["colName"].ToString()))
                            {
                                sql.Add(dr["colName"].ToString(), dr["groupName"].ToString());
                            }
                        }
                        else
                        {
                            if (!sql.ContainsKey(dr["groupName"].ToString()))
                            {
                                sql.Add(dr["groupName"].ToString(), dr["groupName"].ToString());
                            }
                        }
                        // The cast throws if Grey does not hold a boolean. Grey names are not
                        // de-duplicated.
                        if ((bool)dr["Grey"])
                        {

                            whiteList.Add(dr["groupName"].ToString());
                        }
                    }
                }
            }

            // The caller's list is cleared and stays empty. The grey names reach the caller only
            // through the "WhiteList" entry.
            listCol.Clear();
            listCol = whiteList;
            // "Controls" maps each column name to its group name.
            pairs.Add("Controls", sql);
            pairs.Add("WhiteList", listCol);
            return pairs;
        }
    }
}
