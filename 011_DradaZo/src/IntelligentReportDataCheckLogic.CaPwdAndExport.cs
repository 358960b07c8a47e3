/*
 * Groups helpers for declaration-month arithmetic, entity column metadata, query-user and CA
 * password checks, and record counts and exports over the SB_ tables. Most methods build one SQL
 * string, escape text values with EscapeSqlValue and run it through the shared dataOperate. They
 * return a count, a scalar converted to int or string, or a DataSet, while CheckCaPwd only
 * forwards to declarationDataLogic. Sb_ymAddMonth is static and works only on a six-character
 * yyyyMM string. GetEntityColums supplies the nested column dictionary that GetColumnsMinLength
 * reads.
 */
using System;
using System.Data;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities;
using System.Collections.Generic;
using DetailEntities;
using System.Text;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 计算申报月份
        /// </summary>
        public static string Sb_ymAddMonth(string sb_ym, int num)
        {
            string v_jssj = string.Empty;
            int v_ym = 0;
            int v_nd = 0;
            int v_yf = 0;
            string v_sbsj = "";
            int v_ymnd = 0;
            int v_ymyf = 0;

            // Input that is not exactly six characters, or whose year or month part is not
            // numeric, is returned unchanged rather than rejected; the month part is not
            // range-checked.
            if (sb_ym.Length != 6)
            {
                return sb_ym;
            }

            string year = string.Empty;

            v_jssj = string.Empty;
            v_ym = 0;

            try
            {
                year = sb_ym.Substring(0, 4);

                int value = 0;
                if (!int.TryParse(year, out value))
                {
                    v_sbsj = sb_ym;
                    return v_sbsj;
                }

                v_jssj = sb_ym.Substring(4, 2);

                if (!int.TryParse(v_jssj, out value))
                {
                    v_sbsj = sb_ym;
                    return v_sbsj;
                }

                // v_ym is the shifted month and may fall outside 1 to 12, e.g. month 11 plus 2
                // gives 13.
                v_ym = Convert.ToInt32(v_jssj) + num;

                v_nd = 0;
                v_yf = 0;
                if (v_ym >= 0)
                {
                    // A remainder of 0 means December of the year before. Month 11 plus 1 gives
                    // v_ym 12, so the month is 12 and the year is unchanged; plus 2 gives 13, so
                    // the month is 01 and the year goes up by one.
                    v_yf = v_ym % 12;
                    v_nd = v_ym / 12;
                    if (v_yf == 0)
                    {
                        v_yf += 12;
                        v_nd--;
                    }
                    v_ymyf = Convert.ToInt32(year) + v_nd;
                    year = TextUtility.CompleteStringLeft(v_ymyf.ToString(), 4, '0');
                }
                else
                {
                    // C# % and / truncate toward zero, so for negative values the month is
                    // remainder+12 and the year drops one extra. Month 01 minus 2 gives v_ym -1,
                    // so month 11 and year -1; v_ym -12 gives month 12 and year -2.
                    v_yf = v_ym % 12 + 12;
                    v_nd = v_ym / 12 - 1;
                    v_ymnd = Convert.ToInt32(year) + v_nd;
                    year = TextUtility.CompleteStringLeft(v_ymnd.ToString(), 4, '0');
                }
                // The result is rebuilt from a four-character year and a two-character month
                // through TextUtility.CompleteStringLeft.
                v_jssj = TextUtility.CompleteStringLeft(v_yf.ToString(), 2, '0');
                sb_ym = year + v_jssj;
                v_sbsj = sb_ym;
                return v_sbsj;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取申报表表头版本号
        /// </summary>
        public string GetSbVersion()
        {
            // SbbCodeConstant.int_sbb is concatenated without quotes, and a null scalar throws
            // NullReferenceException at ToString.
            string sql = "select sbbbh from SB_SBB where sb_dm =" + SbbCodeConstant.int_sbb;
            object result = (object)dataOperate.GetSingleData(sql);
            return result.ToString();
        }

        /// <summary>
        /// 获取表实体属性里面的表列
        /// </summary>
        /// <returns>Dictionary<表名，Dictionary<字段名，Dictionary<属性类型，属性名>>></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            Dictionary<string, Dictionary<string, string>> columItems = null;
            // Every attribute of the entity is tried, and the last one that casts to the nested
            // column dictionary wins. null is returned when none does, and an unknown entityName
            // throws KeyNotFoundException.
            foreach (string attributeName in entityAttribute[entityName].Keys)
            {
                Dictionary<string, Dictionary<string, string>> item = entityAttribute[entityName][attributeName] as Dictionary<string, Dictionary<string, string>>;
                if (item != null)
                {
                    columItems = item;
                }
            }
            return columItems;
        }

        /// <summary>
        /// 获取表字段的长度
        /// </summary>
        public int GetColumnsMinLength(Dictionary<string, Dictionary<string, string>> columItems, string columnName)
        {
            int len = 0;
            // The Length entry is either "precision,scale", where the part before the comma is
            // used (18,2 gives 18), the string_minus_one marker, which gives 0, or a plain number.
            // A missing column throws.
            string lenStr = columItems[columnName][XmlNodeUtility.Length];
            if (lenStr.Contains(","))
            {
                len = Convert.ToInt32(lenStr.Split(',')[0]);
            }
            else if (lenStr.Equals(BasicTypeConstant.string_minus_one))
            {
                len = 0;
            }
            else
            {
                len = Convert.ToInt32(lenStr);
            }
            return len;
        }

        public bool QueryUserCheck(string userName, string password = "")
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select QUERY_USER_NAME from SYS_QUERY_USER where QUERY_USER_NAME='");
            // An empty user name fails before any query. Without a password only the name must
            // exist; with one, name and password must match the same row.
            if (System.String.IsNullOrEmpty(userName))
            {
                return false;
            }
            if (System.String.IsNullOrEmpty(password))
            {
                sql.AppendFormat("{0}'", EscapeSqlValue(userName));
            }
            else
            {
                sql.AppendFormat("{0}' and QUERY_PASSWORD='{1}'", EscapeSqlValue(userName), EscapeSqlValue(password));
            }
            System.Data.DataSet ds = dataOperate.SearchDataSet(sql.ToString());
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 验证CA密码
        /// </summary>
        public bool CheckCaPwd(bool IsWzhqy, string ca_pwd, out string errMsg)
        {
            // Only forwards the call; errMsg and the result come from declarationDataLogic.
            return declarationDataLogic.CheckCaPwd(IsWzhqy, ca_pwd, out errMsg);
        }

        /// <summary>
        /// 更新CA密码
        /// </summary>
        public int UpdateCaPwd(string cwp)
        {
            // Single quotes are doubled and null becomes empty text before the value is appended
            // as a quoted literal to the constant update text.
            int result = dataOperate.UpdateTableData(PubSqlConstant.update_ca_pwd_value + "'" + (cwp ?? string.Empty).Replace("'", "''") + "'");
            return result;
        }

        /// <summary>
        /// 检测是否设置ycsb服务器IP
        /// </summary>
        public bool CheckYcsbIp()
        {
            string sql = "select d_ycsbAddress from SYS_DRIVER_TAB ";
            object result = (object)dataOperate.GetSingleData(sql);
            // Both a null scalar and empty text mean no address is set.
            if (result == null)
                return false;
            if (string.IsNullOrEmpty(result.ToString()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检测申报表申报数据
        /// </summary>
        public int checkSbInfoCount(string tabName, string sb_ym, bool isSH, string sb_pc = "")
        {
            StringBuilder sbSb_dm = new StringBuilder();

            // Builds " 1=1 and [youeffect = 1 and ] SB_YM='month'" plus an optional SB_PC filter.
            // The quote opened here is closed in either branch below, and the condition is counted
            // against tabName.
            sbSb_dm.Append(" 1=1 ");
            if (isSH)
            {
                sbSb_dm.Append(" and youeffect = 1 and SB_YM='");
            }
            else
            {
                sbSb_dm.Append(" and SB_YM='");
            }

            string sql = sbSb_dm.ToString() + EscapeSqlValue(sb_ym);

            if (!string.IsNullOrEmpty(sb_pc))
            {
                sql = sql + "' and SB_PC = '" + EscapeSqlValue(sb_pc) + "'";
            }
            else
            {
                sql = sql + "'";
            }
            return dataOperate.GetTableCount(tabName, sql);
        }

        public int checkWuxxCQInfo(string sb_ym, string sb_pc = "")
        {
            StringBuilder sbSb_dm = new StringBuilder();

            // Same month and optional SB_PC filter as checkSbInfoCount, fixed to
            // SB_TBL_WUXXCQ_INFO and without the youeffect option.
            sbSb_dm.Append(" 1=1 ");
            sbSb_dm.Append(" and ");
            sbSb_dm.Append("SB_YM='");

            string sql = sbSb_dm.ToString() + EscapeSqlValue(sb_ym);

            if (!string.IsNullOrEmpty(sb_pc))
            {
                sql = sql + "' and SB_PC = '" + EscapeSqlValue(sb_pc) + "'";
            }
            else
            {
                sql = sql + "'";
            }
            return dataOperate.GetTableCount("SB_TBL_WUXXCQ_INFO", sql);
        }

        /// <summary>
        /// 获取延期说明原因
        /// </summary>
        public int GetStatusReasonCode(string m_sb_ym)
        {
            // Reads yqsbNote from rows with uploadState above -1. No row gives 0, and a value that
            // is not integer text throws in Convert.ToInt32.
            string sql = "select yqsbNote from SB_TBL_YQSB_INFO where sb_ym='" + EscapeSqlValue(m_sb_ym) + "' and uploadState>-1";
            object result = (object)dataOperate.GetSingleData(sql);
            if (result == null)
                return 0;
            else
                return Convert.ToInt32(result.ToString());
        }

        /// <summary>
        /// 获取审核不通过原因（添加预审）
        /// </summary>
        public int Get_yqsb_note(string m_sb_ym)
        {
            // Same lookup as GetStatusReasonCode, reading auditNote instead.
            string sql = "select auditNote from SB_TBL_YQSB_INFO where sb_ym='" + EscapeSqlValue(m_sb_ym) + "' and uploadState>-1";
            object result = (object)dataOperate.GetSingleData(sql);
            if (result == null)
                return 0;
            else
                return Convert.ToInt32(result.ToString());
        }

        /// <summary>
        /// 检测申报表申报数据
        /// </summary>
        public int checkSjpdInfo(string tabName, string sb_ym)
        {
            // Reads F_IS_OPEN for the row whose F_SBYF equals the month, as an int; no row gives
            // 0.
            string sql = "select F_IS_OPEN from " + tabName + " where F_SBYF = '" + EscapeSqlValue(sb_ym) + "'";

            object result = (object)dataOperate.GetSingleData(sql);
            if (result == null)
                return 0;
            else
                return Convert.ToInt32(result.ToString());
        }

        /// <summary>
        /// 获取统计生产数据文件数据
        /// </summary>
        public IList<T> GetTszlDataBySbym<T>(string sb_ym)
        {
            string sql = "select  " + sb_ym + "TJ_XM,TL_XM,KS_XM,DIVISION_OF_TIME_XM,ZCTJ_XM,CKP_XM,DIVISION_OF_AREA_XM from SB_TBL_TSZL_INFO";
            return dataOperate.QueryData<T>(sql);
        }

        public DataSet MoreDataExportDataSet(string tabName, string where)
        {
            // where is a bare predicate joined with AND after 1=1, so an empty where exports the
            // whole table.
            string sql = "select * from " + tabName + " where 1=1 ";

            if (!string.IsNullOrEmpty(where))
            {
                sql = sql + " and " + where;
            }
            // For these two tables the statement is rebuilt from scratch, adding REG_ADD_AREA_CODE
            // from SYS_QY_REGIST matched on QYXXBS, so where has to be appended again.
            switch (tabName)
            {
                case "SB_TBL_NYQYSB_INFO":
                    sql = "select *,(select REG_ADD_AREA_CODE from SYS_QY_REGIST a where a.QYXXBS=SB_TBL_NYQYSB_INFO.QYXXBS) REG_ADD_AREA_CODE from " +
                        tabName
                        + " where 1=1 ";
                    if (!string.IsNullOrEmpty(where))
                    {
                        sql = sql + " and " + where;
                    }
                    break;
                case "SB_TBL_HYPGPUTSR_INFO":
                    sql = "select *,(select REG_ADD_AREA_CODE from SYS_QY_REGIST a where a.QYXXBS=SB_TBL_HYPGPUTSR_INFO.QYXXBS) REG_ADD_AREA_CODE from " +
                        tabName
                        + " where 1=1 ";
                    if (!string.IsNullOrEmpty(where))
                    {
                        sql = sql + " and " + where;
                    }
                    break;
            }

            DataSet dataSet = dataOperate.SearchDataSet(sql);
            return dataSet;
        }

        public DataSet MoreDataExportDataSetNoAll(string tabName, string where)
        {
            // Same query as MoreDataExportDataSet, but no table gets the extra REG_ADD_AREA_CODE
            // column.
            string sql = "select * from " + tabName + " where 1=1 ";

            if (!string.IsNullOrEmpty(where))
            {
                sql = sql + " and " + where;
            }

            DataSet dataSet = dataOperate.SearchDataSet(sql);
            return dataSet;
        }

        public int GetTableCount(string tabName, string where)
        {
            // where is passed on as given; unlike GetTableCountWhere, a blank condition is not
            // replaced with 1=1.
            return dataOperate.GetTableCount(tabName, where);
        }

    }
}
