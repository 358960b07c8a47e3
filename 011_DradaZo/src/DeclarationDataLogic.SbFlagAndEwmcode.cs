/*
 * Reads and writes declaration summary rows in sb_hz, the QR code text in bgdSysInfo and the
 * keyList setting behind it, and builds SQL text and an empty detail table for the declaration
 * workflow. Every statement is assembled as a string and run through the shared dataOperate
 * helper, with caller values passed through EscapeSqlLiteral except in Get_Count_YsbMx.
 * UpdSysinfEwmcode relies on GetEncryptEwmcode to place a "#" marker before saving. SC_TssbInfoNew
 * wraps Get_SB_DS and turns any failure into a logged error and a null result.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 录入申报数据逻辑；
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 更新汇总表声明标记为“0”；
        /// </summary>
        /// <param name="sb_ym"></param>
        public void Upd_hz_sbflag(string sb_ym)
        {
            // The statements are separated by semicolons and sent together in a single DbUpdate
            // call. Each one sets sbflag to '0' on rows with ywlcId 0004 or 0005 whose sbsj starts
            // with sb_ym.
            StringBuilder sql = new StringBuilder();
            sql.Append("update sb_hz set sbflag='0' where (ywlcId='0004' or ywlcId='0005') and sbsj like '" + EscapeSqlLiteral(sb_ym) + "%';");
            sql.Append("update sb_hz set sbflag='0' where (ywlcId='0004' or ywlcId='0005') and sbsj like '" + EscapeSqlLiteral(sb_ym) + "%';");
            sql.Append("update sb_hz set sbflag='0' where (ywlcId='0004' or ywlcId='0005') and sbsj like '" + EscapeSqlLiteral(sb_ym) + "%';");
            sql.Append("update sb_hz set sbflag='0' where (ywlcId='0004' or ywlcId='0005') and sbsj like '" + EscapeSqlLiteral(sb_ym) + "%';");
            sql.Append("update sb_hz set sbflag='0' where (ywlcId='0004' or ywlcId='0005') and sbsj like '" + EscapeSqlLiteral(sb_ym) + "%';");
            dataOperate.DbUpdate(sql.ToString());

        }

        /// <summary>
        /// Builds an empty ten-column table named "申报明细" for declaration details. The table is
        /// added to a new DataSet before it is returned, so its DataSet property is set. Only the
        /// count column is an int; all the others are strings.
        /// </summary>
        public DataTable Creat_sb_ds()
        {
            DataSet dsc = new DataSet();
            DataTable dtp = new DataTable("申报明细");
            dtp.Columns.Add("leixing", typeof(string));
            dtp.Columns.Add("tabName", typeof(string));
            dtp.Columns.Add("dbfName", typeof(string));
            dtp.Columns.Add("ColumnName", typeof(string));
            dtp.Columns.Add("count", typeof(int));
            dtp.Columns.Add("sbzt", typeof(string));
            dtp.Columns.Add("sbxh", typeof(string));
            dtp.Columns.Add("sbsj", typeof(string));
            dtp.Columns.Add("sbfkxx", typeof(string));
            dtp.Columns.Add("checkCcontent", typeof(string));
            dsc.Tables.Add(dtp);
            return dtp;
        }

        /// <summary>
        /// 获取申报明细记录集；
        /// </summary>
        /// <param name="tabMean"></param>
        /// <param name="dbfName"></param>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string Get_Count_YsbMx(string tabMean, string dbfName, string tabName, string sb_ym)
        {
            // Returns SQL text, not a number; the caller must run it to get the count. For
            // example, with tabMean "T", dbfName "D", tabName "X" and sb_ym "Y", the text is
            // "select count(*) from T  where not exists ( select * from sb_mx where
            // D.Xid=sb_mx.Y_id) ".
            string count = string.Empty;
            string[] strs = new string[9];
            strs[0] = "select count(*) from ";
            strs[1] = tabMean;
            strs[2] = "  where not exists ( select * from sb_mx where ";
            strs[3] = dbfName;
            strs[4] = ".";
            strs[5] = tabName;
            strs[6] = "id=sb_mx.";
            strs[7] = sb_ym;
            strs[8] = "_id and isCKFlag='1') ";
            string[] strs1 = new string[9];
            strs1[0] = "select count(*) from ";
            strs1[1] = tabMean;
            strs1[2] = "  where not exists ( select * from sb_mx where ";
            strs1[3] = dbfName;
            strs1[4] = ".";
            strs1[5] = tabName;
            strs1[6] = "id=sb_mx.";
            strs1[7] = sb_ym;
            strs1[8] = "_id) ";
            // The check is case-sensitive. Only a tabName containing "SYSINFO" gets the extra
            // isCKFlag='1' condition, so it counts rows with no sb_mx match flagged '1'.
            if (tabName.Contains("SYSINFO"))
                count = string.Concat(strs);
            else
                count = string.Concat(strs1);
            return count;
        }

        /// <summary>
        /// 更新汇总表相应的声明状态等；
        /// </summary>
        /// <param name="sbzt">声明状态</param>
        /// <param name="tabName">表名</param>
        /// <param name="sbflag">更改标识</param>
        /// <param name="columnName">字段名</param>
        /// <param name="sbYm">年月</param>
        public void UpdateDeclarationStatus(string sbzt, string tabName, string sbflag, string columnName, string sbYm)
        {
            // LIKE with a trailing % matches every row whose sbsj begins with sbYm, so a shorter
            // sbYm value matches more rows.
            string updstr = "update sb_hz set  sbzt='" + EscapeSqlLiteral(sbzt) + "',sbflag='" + EscapeSqlLiteral(sbflag) + "',ColumnName='" + EscapeSqlLiteral(columnName) + "' where tabname='" + EscapeSqlLiteral(tabName) + "' and sbsj like '" + EscapeSqlLiteral(sbYm) + "%'";
            this.dataOperate.DbUpdate(updstr);
        }

        /// <summary>
        /// 保存二维码生成码；
        /// </summary>
        /// <param name="ywlc"></param>
        /// <param name="ewmcode"></param>
        public void UpdEwmcode(string ywlc, string ewmcode)
        {
            string sqlWebsite;
            string[] strs = new string[5];
            strs[0] = "update sb_hz set ewmcode='";
            strs[1] = EscapeSqlLiteral(ewmcode);
            strs[2] = "' where ywlcid='";
            strs[3] = EscapeSqlLiteral(ywlc);
            strs[4] = "'";
            // Without a date filter, every sb_hz row with this ywlcid receives the same ewmcode.
            sqlWebsite = string.Concat(strs);
            this.dataOperate.DbUpdate(sqlWebsite);
        }
        /// <summary>
        /// 读取申报二维码生成码；
        /// </summary>
        /// <param name="ywlc"></param>
        /// <returns></returns>
        public string GetEwmcode(string ywlc)
        {
            string sqlWebsite;
            string[] strs = new string[3];
            strs[0] = "select ewmcode from sb_hz where ywlcid='";
            strs[1] = EscapeSqlLiteral(ywlc);
            strs[2] = "'";
            sqlWebsite = String.Concat(strs);
            object obj = this.dataOperate.DbLookup(sqlWebsite);
            if (obj == null)
            {
                // When the lookup returns null, the caller gets an empty string, so it does not
                // need a null check.
                return "";
            }
            return obj.ToString();
        }
        /// <summary>
        /// 保存二维码生成码；
        /// </summary>
        /// <param name="ewm"></param>
        public void UpdSysinfEwmcode(string ewm)
        {
            string sql = string.Empty;
            // An empty or null code is saved without the "#" marker.
            if (!string.IsNullOrEmpty(ewm))
            {
                ewm = GetEncryptEwmcode(ewm);
            }
            string[] strs = new string[3];
            // The statement has no WHERE clause, so MsgOut is overwritten on every bgdSysInfo row.
            strs[0] = "update bgdSysInfo set MsgOut='";
            strs[1] = EscapeSqlLiteral(ewm);
            strs[2] = "'";
            sql = String.Concat(strs);
            this.dataOperate.DbUpdate(sql);
        }
        public string GetEncryptEwmcode(string ewm)
        {
            string result = string.Empty;
            string js = string.Empty;
            int num = 0;
            string keyValue = string.Empty;
            string defaultValue = string.Empty;
            string sql = "select keyValue, defaultValue from keyList where keyMc='erCode' and keyTypeFlag='01'";
            // Only the first row of the keyList query is read. If the query returns no data, both
            // values stay empty and no marker position is found.
            DataSet ds = (DataSet)this.dataOperate.DbLookupDataSet(sql);
            try
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    keyValue = ds.Tables[0].Rows[0]["keyValue"].ToString();
                    defaultValue = ds.Tables[0].Rows[0]["defaultValue"].ToString();
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
            // keyValue takes priority, and defaultValue is used only when keyValue is empty. In
            // both cases the text "erCode" is removed before the position is read.
            if (string.IsNullOrEmpty(keyValue))
            {
                js = defaultValue.Replace("erCode", "");
            }
            else
            {
                js = keyValue.Replace("erCode", "");
            }
            if (!string.IsNullOrEmpty(js))
            {
                // Only the last character is used as the position. For example, "3" gives num 3.
                // If that character is not a digit, Convert.ToInt32 throws a FormatException.
                num = Convert.ToInt32(js.Substring((js.Length - 1), 1));
            }
            // If the code is shorter than the position, "#" is appended at the end instead of
            // inserted. For example, with num 3, "ABCDEF" becomes "ABC#DEF", while "AB" becomes
            // "AB#". With num 0, the result is "#ABCDEF".
            if (ewm.Length < num)
            {
                result = ewm + "#";
            }
            else
            {
                result = ewm.Insert(num, "#");
            }
            return result;
        }
        /// <summary>
        /// 取得报关单申报名单，返回数据集；
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="listDec">被选中的申报名单，无则进入全部，有则进入本界面勾选的内容</param>
        /// <returns></returns>
        public DataSet SC_TssbInfoNew(string sb_ym, string sb_pc, List<Declare> listDec,string YSB_DZYSB , params string[] pArg)
        {
            // Any exception from Get_SB_DS is logged with the print-failure message and turned
            // into a null return value, so callers must check for null before using the DataSet.
            try
            {
                DataSet dst = Get_SB_DS(sb_ym, sb_pc, listDec, YSB_DZYSB, pArg);
                return dst;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, MessageConst.PrintFail + "获取上报申报数据");
                return null;
            }

        }

    }
}
