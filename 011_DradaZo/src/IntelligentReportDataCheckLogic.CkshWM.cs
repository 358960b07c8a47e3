/*
 * Decides whether the finished-goods inventory filing is inside an open review window, then reads,
 * reviews and checks settlement rows in djcc_cpkcbbb_jsb against the detail table djcc_cpkcbbb.
 * Settlement rows are matched to detail rows by one key string made by concatenating 21 columns in
 * both tables. Methods without the _WZF suffix take a single month compared with "=", or a quoted
 * IN list built by ToSqlInList. The _WZF variants pass a comma-separated month list, with a
 * trailing comma added, to FORMAT_TO_MONTH_TABLE, and most of them skip rows whose jcxx mentions
 * 保税. Review marks rows by resetting SHZT to 0 and, when approved, copying the batch and month
 * into cspc and csny.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EvmeBex;
using ETRIMP_Common;
using System.IO.Compression;
using System.Collections;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using ElraDor;
using ThoughtWorks.QRCode.Codec;
using ThoughtWorks.QRCode.Codec.Data;
using ThoughtWorks.QRCode.Codec.Util;
using DetailEntities.WM;

namespace DradaZo
{
    /// <summary>
    /// 底账成品库存报告数据检查业务处理类
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        #region 检查在制成品数据风险量
        /// <summary>
        /// 检查底账备案表是否审核及是否有数据
        /// </summary>
        /// <returns></returns>
        public bool isCksh_Wm()
        {
            try
            {
                // Today is kept as yyyyMMdd text; since the width is fixed, string comparison
                // below follows date order.
                DateTime date1 = Convert.ToDateTime(DateTime.Now);
                string str1 = date1.ToString("yyyyMMdd");
                DateTime today = DateTime.Now;
                // The month key is the year, 年, and the month without a leading zero, for example
                // the year followed by 年9 for September.
                string ym = today.ToString("yyyy年M");

                string sb_start_time = string.Empty;
                string sb_end_time = string.Empty;
                // Reads the active SYSYWKZ row for this month whose ID is the highest SYSKZID
                // recorded in T_GJBA_WM for the same KJNF.
                DataSet ds = dataOperate.QueryDataSet("select SB_ISDJ, KZZD1, KZZD2 from SYSYWKZ k WHERE K.ZT='1'  and K.KZLX='" + ym + "' and K.ID = (SELECT max(SYSKZID) from T_GJBA_WM where KJNF = '" + ym + "') ");
                try
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        // The window is used only when SB_ISDJ reads TRUE in any letter case; both
                        // ends, KZZD1 and KZZD2, are inclusive.
                        if (dr["SB_ISDJ"].ToString().ToUpper().Equals("TRUE"))
                        {
                            sb_start_time = Convert.ToDateTime(dr["KZZD1"]).ToString("yyyyMMdd");
                            sb_end_time = Convert.ToDateTime(dr["KZZD2"]).ToString("yyyyMMdd");
                            if (str1.CompareTo(sb_start_time) >= 0 && str1.CompareTo(sb_end_time) <= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                finally
                {
                    if (ds != null)
                    {
                        ds.Dispose();
                    }
                }
                
                string flag = string.Empty;
                string st_date = string.Empty;
                string end_date = string.Empty;
                // GetSysKz with this type builds the same month filter, so this second check reads
                // the same setting row and applies it the same way.
                this.GetSysKz("成品库存底账备案", ref flag, ref st_date, ref end_date);
                // Convert.ToBoolean accepts only true or false in any case, and GetSysKz supplies
                // "false" when no row exists; the dates are parsed only when the flag is true.
                bool falg = Convert.ToBoolean(flag);
                if (falg)
                {
                    string next_begin_time = Convert.ToDateTime(st_date).ToString("yyyyMMdd");
                    string next_end_time = Convert.ToDateTime(end_date).ToString("yyyyMMdd");
                    if (str1.CompareTo(next_begin_time) >= 0 && str1.CompareTo(next_end_time) <= 0)
                    {
                        return true;
                    }
                }
            }
            catch { throw; }
            // Reached when neither check finds today inside an enabled window.
            return false;
        }
        /// <summary>
        /// 获取是否是开始审核时间
        /// </summary>
        /// <param name="kzlx">参数类型</param>
        /// <param name="flag">是否开启</param>
        /// <param name="st_date">开始时间</param>
        /// <param name="end_date">结束时间</param>
        public void GetSysKz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            string strSql = string.Empty;
            // By default the setting type is matched directly after doubling quotes; the two named
            // filing types below replace that filter.
            strSql = " and K.KZLX = '" + EscapeSqlText(kzlx) + "'";
            if (kzlx.Equals("在制成品底账备案"))
            {
                // For in-process filing the rows are ordered by ID descending, so the first row
                // read is the newest one.
                strSql = " and K.KZLX = '在制成品底账备案' order by K.ID desc";
            }

            if (kzlx.Equals("成品库存底账备案"))
            {
                DateTime dateTime = DateTime.Now;
                string ym = dateTime.ToString("yyyy年M");
                // For finished-goods filing the filter uses the current month and the latest
                // T_GJBA_WM id, the same as isCksh_Wm.
                strSql = " and K.KZLX='" + ym + "' and K.ID = (SELECT max(SYSKZID) from T_GJBA_WM where KJNF = '" + ym + "') ";
            }

            DataSet ds = dataOperate.QueryDataSet("select SB_ISDJ as flag, KZZD1, KZZD2 from SYSYWKZ k WHERE K.ZT='1' " + strSql);
            try
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read; values are returned as raw text through the ref
                    // parameters.
                    flag = ds.Tables[0].Rows[0]["flag"].ToString();
                    st_date = ds.Tables[0].Rows[0]["KZZD1"].ToString();
                    end_date = ds.Tables[0].Rows[0]["KZZD2"].ToString();
                }
                else
                {
                    // With no row, the caller gets a disabled flag and empty dates.
                    flag = "false";
                    st_date = "";
                    end_date = "";
                }

            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }
        /// <summary>
        /// 查询结算表申报月份，批次号是否有数据
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>查询结果集</returns>
        public IList<ExportDetailDeclarationEntity> IsExistCksh_WmInfo(string sb_ym, string sb_pc)
        {
            // The month text may be a bracketed or plain comma list; ToSqlInList turns it into a
            // quoted IN list.
            string sbYmList = ToSqlInList(sb_ym);
            // Keeps 粘胶成品 settlement rows for the months and batch whose 21-column key also appears
            // among detail rows for the same months and batch.
            string sql = @"select * from djcc_cpkcbbb_jsb where SBNY IN  "+ sbYmList + @"  and SBPC=  '" + EscapeSqlText(sb_pc) + @"' and BBLX = '粘胶成品' 
                         and DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG in (
                         select DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG  from djcc_cpkcbbb where SBNY IN  "+ sbYmList + @"  and SBPC=  '" + EscapeSqlText(sb_pc) + @"')";
            return dataOperate.QueryData<ExportDetailDeclarationEntity>(sql);
        }
        /// <summary>
        /// 查询结算表申报月份，批次号是否有数据
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>查询结果集</returns>
        public IList<ExportDetailDeclarationEntity> IsExistCksh_WmInfo_WZF(string sb_ym, string sb_pc)
        {
            // FORMAT_TO_MONTH_TABLE receives the list with a trailing comma; rows whose jcxx
            // contains 保税 are left out, and no detail-table match is required.
            string strSql = @"select * from djcc_cpkcbbb_jsb  where  SBNY IN (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) 
                        and BBLX = '粘胶成品' and SBPC= '{1}'  and jcxx not like '%保税%' ";
            return dataOperate.QueryData<ExportDetailDeclarationEntity>(string.Format(strSql, EscapeSqlText(sb_ym), EscapeSqlText(sb_pc)));
        }
        /// <summary>
        /// 查询结算表数据的申报月份，批次号
        /// </summary>
        /// <returns>查询结果集</returns>
        public IList<T> QueryCmdyListWM<T>()
        {
            // The month list is generated as twelve rows, one per level from 1 to 12. The query
            // returns each distinct month and batch pair for unreviewed 合并 rows whose key also
            // appears in the detail table. Ordering is by month text, so 10月 to 12月 sort before
            // 2月.
            string strSql = @"with g1 as(select * from djcc_cpkcbbb_jsb cj where SBNY IN  (select '2022年'||to_char(level)||'月' sbny from dual connect by level <=12)   and BBLX = '粘胶成品' and SBPC= '合并' and cj.SHZT = 0
                            and DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG  in (
                          select DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG  from djcc_cpkcbbb where SBNY IN  (select '2022年'||to_char(level)||'月' sbny from dual connect by level <=12)  and SBPC=  '合并')) select sbny,sbpc from g1 where sbny is not null  group by g1.sbpc, g1.sbny order by g1.sbny ";
            return dataOperate.QueryData<T>(strSql);
        }

        /// <summary>
        /// 查询结算表数据的申报月份，批次号
        /// </summary>
        /// <returns>查询结果集</returns>
        public IList<T> QueryCmdyListWM_WZF<T>(string sbym, string sbpc)
        {
            // Returns the distinct month and batch pairs of unreviewed, non-保税 粘胶成品 rows for the
            // given months and batch.
            string strSql = @"select sbny,sbpc from djcc_cpkcbbb_jsb cj where  SBNY IN (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) and BBLX = '粘胶成品' and SBPC= '{1}' and jcxx not like '%保税%' and cj.SHZT = 0
                    group by cj.sbpc,cj.sbny order by cj.sbny";
            return dataOperate.QueryData<T>(string.Format(strSql, EscapeSqlText(sbym), EscapeSqlText(sbpc)));
        }
        /// <summary>
        /// 更新结算表的合并数据，申报月份和批次号
        /// 是否审核通过
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>成功记录数</returns>
        public int UpdateDataInHwckWM(string sb_ym, string sb_pc, bool isCkSh)
        {
            StringBuilder sql = new StringBuilder();
            // SHZT is always reset to 0; approval adds copying pch into cspc and sbny into csny in
            // the same statement.
            sql.Append(@"update djcc_cpkcbbb_jsb set  SHZT = 0");
            //判断是否审核
            if (isCkSh)
            {
                sql.Append(@", cspc = pch");
                sql.Append(@", csny = sbny");
            }
            // Matches one exact month and batch.
            sql.AppendFormat(@" where  SBNY = '{0}' and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            return dataOperate.UpdateDataBySql(sql.ToString());
        }
        /// <summary>
        /// 更新结算表的合并数据，申报月份和批次号
        /// 是否审核通过
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>成功记录数</returns>
        public int UpdateDataInHwckWM_WZF(string sb_ym, string sb_pc, bool isCkSh)
        {
            StringBuilder sql = new StringBuilder();
            // The status reset and the approval copy run as two statements separated by a
            // semicolon, each with the same month-list and batch filter.
            sql.Append(@"update djcc_cpkcbbb_jsb set SHZT = 0 ");
            sql.AppendFormat(@"where  SBNY IN (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) 
                     and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            //判断是否审核
            if (isCkSh)
            {
                sql.Append(@"; update djcc_cpkcbbb_jsb set cspc = pch");
                sql.Append(@",csny = sbny ");
                // This format uses only {0}; the batch is added by the next line through {1}.
                sql.AppendFormat(@"where  SBNY IN (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) ", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
                sql.AppendFormat(@" and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            }
            return dataOperate.UpdateDataBySql(sql.ToString());
        }
        /// <summary>
        /// 防止重复点击按钮，更新审核状态为0
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public void UpdateAtTheMomentCkba(string sb_ym, string sb_pc)
        {
            StringBuilder sql = new StringBuilder();
            // Resets the review status for one month and batch and discards the affected-row
            // count.
            sql.AppendFormat(@" update djcc_cpkcbbb_jsb set  SHZT = 0 where  SBNY = '{0}' and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            dataOperate.UpdateDataBySql(sql.ToString());
        }
        /// <summary>
        /// 更新结算表的非合并数据，申报月份和批次号
        /// 是否通过
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>成功记录数</returns>
        public int UpdateDataNotInHwckWM(string sb_ym, string sb_pc, bool isCkSh)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(@"update djcc_cpkcbbb_jsb set  SHZT = 0");
            //判断是否审核
            if (isCkSh)
            {
                // Unlike the merged update, which copies pch, this one copies sbpc into cspc.
                sql.Append(@", cspc = sbpc");
                sql.Append(@",csny = sbny");
            }
            sql.AppendFormat(@" where  SBNY = '{0}' and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            return dataOperate.UpdateDataBySql(sql.ToString());
        }
        /// <summary>
        /// 更新结算表的非合并数据，申报月份和批次号
        /// 是否通过
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次号</param>
        /// <returns>成功记录数</returns>
        public int UpdateDataNotInHwckWM_WZF(string sb_ym, string sb_pc, bool isCkSh)
        {
            StringBuilder sql = new StringBuilder();
            // Resets SHZT over the month list and batch; approval appends a second statement that
            // copies sbpc and sbny.
            sql.AppendFormat(@"update djcc_cpkcbbb_jsb set  SHZT = 0 
                where SBNY in (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) 
                  and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            //判断是否审核
            if (isCkSh)
            {
                sql.Append(@"; update djcc_cpkcbbb_jsb set cspc = sbpc,csny = sbny");
                sql.AppendFormat(@" 
                where SBNY in (SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) 
                  and SBPC = '{1}'", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));
            }
            return dataOperate.UpdateDataBySql(sql.ToString());
        }
        /// <summary>
        /// 查询在制成品库里异常的数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int SelectBadzDataRows(string sb_ym)
        {
            // Counts settlement rows for the month whose jcxx mentions 保税. COUNT always returns
            // exactly one row, so the first cell is read directly.
            string sql = @"SELECT  COUNT(*) FROM 
                           djcc_cpkcbbb_jsb WHERE sbny ='" + EscapeSqlText(sb_ym) + @"' AND jcxx LIKE '%保税%'";
            return Convert.ToInt32(dataOperate.QueryDataSet(sql).Tables[0].Rows[0][0].ToString());
        }
        /// <summary>
        /// 查询中间表异常数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public int SelectOutBadzDataRows(string sb_ym, string sb_pc)
        {
            StringBuilder sql = new StringBuilder();
            // Counts distinct XH, PCH, CJXX, GD_BANCI, LIAO_HAO and ZZ_DATE combinations among 合并
            // detail rows for the months and batch. It keeps only combinations whose SEED_DATE is
            // null, empty, or one of the listed placeholder values.
            sql.AppendFormat(@"SELECT COUNT(*) FROM (SELECT distinct XH,PCH,CJXX,GD_BANCI,LIAO_HAO,ZZ_DATE FROM DJCC_CPKCBBB 
                                WHERE SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE)))
                                 AND DCBBH='合并' AND SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) AND SBPC='{1}'
                                 AND DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG IN (SELECT DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG FROM DJCC_CPKCBBB WHERE SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) AND SBPC='{1}')
                                 AND (SEED_DATE IS NULL OR SEED_DATE='' OR SEED_DATE IN ('1899-12-30','1900-01-00','1900-01-01 00:00:00','--')))", EscapeSqlText(sb_ym), EscapeSqlText(sb_pc));

            return Convert.ToInt32(dataOperate.QueryDataSet(sql.ToString()).Tables[0].Rows[0][0].ToString());
        }
        /// <summary>
        /// 查询中间表异常数据详细信息
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <returns></returns>
        public IList<ExportDetailDeclarationEntity> SelectOutBadzDataRowsInfo(string sb_ym, string sb_pc)
        {
            // Returns the same distinct rows that SelectOutBadzDataRows counts, using the same
            // filter.
            string strSql = @"SELECT distinct XH,PCH,CJXX,GD_BANCI,LIAO_HAO,ZZ_DATE FROM DJCC_CPKCBBB 
                            WHERE SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE)))
                                 AND DCBBH='合并' AND SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) AND SBPC='{1}'
                                 AND DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG IN (SELECT DCBBH||XH||CJXX||ZT||ZJBCINF||GD_BANCI||LIAO_HAO ||ZZ_DATE||GY_CODE||SONKU_STATE||ZPHCODE||WEIGHT||XRHS||XRHS_DZ||SCRWID||SCRWID_DZ||SD_TIME||SD_BANCI||SD_ZH||SD_FLAG||XR_FLAG FROM DJCC_CPKCBBB WHERE SBNY IN(SELECT DISTINCT TO_CHAR(C1) FROM TABLE(CAST(FORMAT_TO_MONTH_TABLE('{0},') AS FORMAT_TO_MONTH_TABLE))) AND SBPC='{1}')
                             AND (SEED_DATE IS NULL OR SEED_DATE='' OR SEED_DATE IN ('1899-12-30','1900-01-00','1900-01-01 00:00:00','--'))";
            return dataOperate.QueryData<ExportDetailDeclarationEntity>(string.Format(strSql, EscapeSqlText(sb_ym), EscapeSqlText(sb_pc)));
        }
        /// <summary>
        /// 查询结算表在制成品库里异常的数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int SelectSCBadzDataRows(string sb_ym)
        {
            // Runs the same 保税 count as SelectBadzDataRows.
            string sql = @"SELECT  COUNT(*) FROM 
                           djcc_cpkcbbb_jsb WHERE sbny ='" + EscapeSqlText(sb_ym) + @"' AND jcxx LIKE '%保税%'";
            return Convert.ToInt32(dataOperate.QueryDataSet(sql).Tables[0].Rows[0][0].ToString());
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil; null stays null, and string
            // concatenation then writes it as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将申报月份列表重新组成带引号的IN列表
        /// </summary>
        /// <param name="value">申报月份列表</param>
        /// <returns>IN列表</returns>
        private static string ToSqlInList(string value)
        {
            // Null becomes empty, and one outer pair of brackets is removed.
            string list = (value ?? string.Empty).Trim();
            if (list.StartsWith("(") && list.EndsWith(")"))
            {
                list = list.Substring(1, list.Length - 2);
            }
            // Each item is trimmed of spaces and outer single quotes, escaped, then quoted again;
            // "(A, 'B')" becomes "('A','B')", and empty input gives "('')".
            return "(" + string.Join(",", list.Split(',').Select(s => "'" + EscapeSqlText(s.Trim().Trim('\'')) + "'").ToArray()) + ")";
        }
    }
}
