/*
 * Applies a batch of declaration rows to the scdj tables and checks a CA certificate password
 * through a COM crypto control. Scbg_cl backs up existing scdj rows into scdj_bf at once, then
 * gathers update statements built by Upd_scdj_by_bg and Upd_jhfpl and runs them in order. The SQL
 * builders escape values and bracket column names before concatenating. CheckCaPwd wraps
 * Crypt_CheckKey, which shares one control instance in SimplifyMergeTax.cryptCtl and compares the
 * certificate's name with names stored in csqy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities;
using System.Xml.XPath;
using Cryp_Ctl;

namespace TalviFen
{
    /// <summary>
    /// 申请表数据处理逻辑
    /// </summary>
    public partial class DeclarationDataLogic
    {
        #region 校验申请单信息

        /// <summary>
        /// 校验申请单信息
        /// </summary>
        /// <param name="item"></param>
        public void Scbg_cl(ETRIMP_BusinessLogic.Declare item)
        {
            // Updates are only collected here and run after the loop, but the backup inserts
            // inside the loop run immediately, so scdj_bf receives each copy before any scdj row
            // is changed.
            List<string> sqlList = new List<string>();
            bool chk = false;
            string log = string.Empty;
            foreach (DataRow drItem in item.OriginalData_dbout.Tables[0].Rows)
            {
                // Chk_scdj_bf_hgdjc_no returns a row count, so non-zero means the scdj row already
                // exists and its current state is copied to scdj_bf first.
                if (Chk_scdj_bf_hgdjc_no(drItem["hgdjc_no"].ToString()) != 0)
                {
                    Insert_scdj_bf(drItem["hgdjc_no"].ToString(), "scdj", "scdj_relate_xzdj");
                }
                if (drItem["ywlx"].ToString() == "INSERT" || drItem["ywlx"].ToString() == "COPY")
                {
                    // Builds a quoted, comma-separated list for an SQL IN clause. Rows N1 (INSERT)
                    // and N2 (COPY) give "'N1','N2',", and the trailing comma is trimmed later.
                    log = log + "'" + EscapeSqlValue(drItem["hgdjc_no"].ToString()) + "',";
                }
                if (drItem["ywlx"].ToString() == "APPROVED")
                {
                    chk = true;
                }
                // The ywlx value is used as the column name and ywzt as its value. A row with ywlx
                // "APPROVED" and ywzt "1" yields: update scdj set [APPROVED]='1' where
                // hgdjc_no='...'.
                sqlList.Add(Upd_scdj_by_bg(drItem["hgdjc_no"].ToString(), drItem["ywlx"].ToString(), drItem["ywzt"].ToString()));
            }
            if (chk)
            {
                // The name pass runs only if at least one row had ywlx APPROVED. It loads every
                // scdj_spxx row.
                IList<Entities.CommodityCode> actual_amount_origin = _dataOperate.Query<Entities.CommodityCode>("select hgdj_spbm,cmname,actual_amount,amount_unit from scdj_spxx");
                // Input rows with a non-null hgdj_spbm and a null yznfl that match an scdj_spxx
                // code each yield a pair. A code that appears twice in scdj_spxx yields the pair
                // twice, which only repeats the same update.
                var scdj_spxxnoCount = from n in actual_amount_origin.AsEnumerable()
                                 join n1 in item.OriginalData_dbout.Tables[0].AsEnumerable().Where(r => r.Field<string>("hgdj_spbm") != null) on n.hgdj_spbm equals n1.Field<string>("hgdj_spbm")
                                 where n1.Field<string>("yznfl") == null
                                  select new
                                  {
                                      hgdjc_no = n1.Field<string>("hgdjc_no"),
                                      cmname = n1.Field<string>("hgdj_spmc")
                                  };
                if (scdj_spxxnoCount.ToList().Count > 0)
                {
                    foreach (var dr in scdj_spxxnoCount)
                    {
                        // hgdjc_no here holds the row's registration number, so the WHERE clause of
                        // the update matches scdj.hgdjc_no against it.
                        sqlList.Add(Upd_scdj_by_bg(dr.hgdjc_no, "hgdj_spmc", dr.cmname));
                    }
                }
            }
            if (log != "")
            {
                // Drops the final comma, so "'N1','N2'," becomes "'N1','N2'".
                log = log.Substring(0, log.Length - 1);
                sqlList.Add(Upd_jhfpl(log));
            }

            // An empty list means no INSERT, COPY or APPROVED work produced statements, so nothing
            // is executed. The backups made in the loop have already run.
            if (sqlList.Count() == 0)
            {
                return;
            }
            // Statements run one by one in list order: per-row updates, then name updates, then
            // the jk_jhfpl update. A failure stops the rest.
            foreach (string strsql in sqlList)
            {
                _dataOperate.ExcuteBySql(strsql);
            }
        }

        /// <summary>
        /// 判断源单档是否存在
        /// </summary>
        /// <param name="hgdjc_no">海关登记编码</param>
        /// <returns>0 不存在</returns>
        public int Chk_scdj_bf_hgdjc_no(string hgdjc_no)
        {
            // The value is escaped before it is placed in the WHERE text passed to Get_Count.
            return _dataOperate.Get_Count("scdj", string.Concat("hgdjc_no='", EscapeSqlValue(hgdjc_no), "'"));
        }

        /// <summary>
        /// 插入到申请单备份表 默认父表scdj，子表scdj_relate_xzdj
        /// </summary>
        /// <param name="hgdjc_no">海关登记编码</param>
        /// <param name="tabName1">主表</param>
        /// <param name="tabName2">子表</param>
        /// <returns></returns>
        public int Insert_scdj_bf(string hgdjc_no, string tabName1, string tabName2)
        {
            // The table names are appended as given. Only the hgdjc_no value is escaped.
            StringBuilder m_sb = new System.Text.StringBuilder();
            m_sb.Append("insert into scdj_bf select a.* from ");
            m_sb.Append(tabName1);
            m_sb.Append(" a");
            m_sb.Append(",");
            m_sb.Append(tabName2);
            // The join on hgdjc_no copies the parent row once for each matching child row. If
            // there is no child row, nothing is copied.
            m_sb.Append(" b where a.hgdjc_no=b.hgdjc_no and a.");
            m_sb.Append(string.Concat("hgdjc_no='", EscapeSqlValue(hgdjc_no), "'"));
            return _dataOperate.ExcuteBySql(m_sb.ToString());
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes, so O'Neil becomes O''Neil. Null stays null, and string.Concat
            // then treats it as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string QuoteSqlIdentifier(string name)
        {
            // Wraps the name in brackets and doubles any closing bracket, so a]b becomes [a]]b].
            // Null becomes [].
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
        #endregion

        #region 校验签名信息
        /// <summary>
        /// 校验完申请单更新申请单档
        /// </summary>
        /// <param name="hgdjc_no">海关登记编码</param>
        /// <param name="colName">列</param>
        /// <param name="colValue">值</param>
        /// <returns>更新语句</returns>
        public string Upd_scdj_by_bg(string hgdjc_no, string colName, string colValue)
        {
            string sqlstr;
            string[] strArr = new string[7];
            // An empty mpjgckjg value is redirected to the mpjgckzt column. ("N1","mpjgckjg","")
            // gives: update scdj set [mpjgckzt]='' where hgdjc_no='N1'.
            if (colName == "mpjgckjg" && colValue == "")
            {
                colName = "mpjgckzt";
            }
            strArr[0] = "update scdj set ";
            strArr[1] = QuoteSqlIdentifier(colName);
            strArr[2] = "='";
            strArr[3] = EscapeSqlValue(colValue);
            strArr[4] = "' where hgdjc_no='";
            strArr[5] = EscapeSqlValue(hgdjc_no);
            strArr[6] = "'";
            sqlstr = string.Concat(strArr);
            return sqlstr;
        }
        /// <summary>
        /// 校验完申请单更新进货预警统计
        /// </summary>
        /// <param name="hgdjc_no">海关登记编码列表</param>
        /// <returns>更新语句</returns>
        public string Upd_jhfpl(string hgdjc_no)
        {
             // The list is inserted without escaping, so callers must pass values that are already
             // quoted and escaped, as Scbg_cl does. Only rows in the given status and type are
             // moved to the final status.
             string sqlstr = string.Concat("update jk_jhfpl set fpzt='終審' where  report_no in (", hgdjc_no, ") and fpzt='未處理' and jklx='送審'");

             return sqlstr;
        }
        #endregion

        #region cacheckpwdcheckbox
        /// <summary>
        /// CA登陆密码 判断 IsWzhqy true为外综合企业 
        /// </summary>
        /// <param name="IsWzhqy"></param>
        /// <param name="ca_pwd"></param>
        /// <param name="errMsg"></param>
        /// <returns>验证通过返回true，验证未通过返回false</returns>
        public bool CheckCaPwd(bool IsWzhqy, string ca_pwd, out string errMsg)
        {
            bool flag = true;
            errMsg = "";
            // When the flag is false, no certificate check happens and the result is true with an
            // empty errMsg.
            if (IsWzhqy == false)
            {
                return true;
            }
            try
            {
                if (string.IsNullOrEmpty(ca_pwd))
                {
                    errMsg = "请录入CA登录密码";
                    flag = false;
                }
                else if (Crypt_CheckKey(ca_pwd, out errMsg) != 0)
                {
                    // errMsg keeps the message produced by Crypt_CheckKey.
                    flag = false;
                }
            }
            catch
            {
                // If an exception is thrown, errMsg keeps whatever text was set before it.
                flag = false;
            }
            if (flag == false)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 校验数字证书
        /// </summary>
        /// <param name="ca_pwd"></param>
        /// <param name="errMsg"></param>
        /// <returns>0 成功 -1 失败</returns>
        public int Crypt_CheckKey(string ca_pwd, out string errMsg)
        {
            int iRet = 0;
            string lastCaQymc = string.Empty;
            string hgdjc_qymc = string.Empty;
            string ca_qymc = string.Empty;
            errMsg = "";
            // Only the row with hgdjc_id 1 is read. The names compared later come from its ca_qymc
            // and sq_qymc columns. If there is no row, both stay empty.
            string sqlstr = @"select hgdjc_qymc,ca_qymc,sq_qymc from csqy where hgdjc_id=1";
            DataSet ds = _dataOperate.Query(sqlstr);
            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        hgdjc_qymc = ds.Tables[0].Rows[0]["ca_qymc"].ToString();
                        ca_qymc = ds.Tables[0].Rows[0]["sq_qymc"].ToString();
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
            try
            {
                // The control is created once and kept in a static field, so later calls reuse the
                // same instance.
                if (SimplifyMergeTax.cryptCtl == null)
                {
                    SimplifyMergeTax.cryptCtl = (CryptCtl)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{B1AEF25E-8996-4CC5-8D40-82211214FF03}")));
                }
                SimplifyMergeTax.cryptCtl.GetVerInfo();
                // Each control call reports its status through LastError and ErrMsg, which are
                // copied right after the call. The next step runs only when the status is 0.
                iRet = SimplifyMergeTax.cryptCtl.LastError;
                errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                if (iRet == 0)
                {
                    // The CA password opens the device. A wrong password shows up as a non-zero
                    // LastError.
                    SimplifyMergeTax.cryptCtl.OpenDevice("", "", 1, ca_pwd);
                    iRet = SimplifyMergeTax.cryptCtl.LastError;
                    errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    if (iRet == 0)
                    {
                        SimplifyMergeTax.cryptCtl.GetCertData(71, "");
                        lastCaQymc = SimplifyMergeTax.cryptCtl.strResult;
                        iRet = SimplifyMergeTax.cryptCtl.LastError;
                        errMsg = SimplifyMergeTax.cryptCtl.ErrMsg;
                    }
                    // A name mismatch counts only if the certificate returned a non-empty name
                    // that equals neither stored name. In that case -1 marks it as a mismatch
                    // rather than a device error.
                    if ((iRet == 0) && (!string.IsNullOrEmpty(lastCaQymc)) && !(lastCaQymc.Equals(hgdjc_qymc)) && !(lastCaQymc.Equals(ca_qymc)))
                    {
                        iRet = -1;
                        if (lastCaQymc.Length > 15)
                        {
                            errMsg = qysGAWstp + "：采集导入企业名称与国检中心CA系统上传的企业名称不匹配：" + lastCaQymc;
                        }
                        else
                        {
                            errMsg = qysGAWstp + "：当前用户与国检中心CA系统上传的用户不匹配：" + lastCaQymc;
                        }
                    }
                    // The device is closed on every path past a successful GetVerInfo, unless an
                    // exception is thrown first.
                    SimplifyMergeTax.cryptCtl.CloseDevice();
                }
                if (iRet != 0)
                {
                    // Error texts are rewritten in three ways. An empty message becomes the
                    // generic prompt. A code in the listed range keeps its message with the code
                    // added. Any other code except -1 becomes the generic prompt, so the mismatch
                    // message set above is kept.
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = "数字证书验证失败。错误信息：\r\n请插入您的" + qysGAWstp + "数字证书或打开数字证书管理器！";
                    }
                    else
                    {
                        if ((iRet >= 0x381063C1) && (iRet <= 0x381063CF))
                        {
                            errMsg = "证书内部错误。" + errMsg + iRet;
                        }
                        else
                        {
                            if (iRet != -1)
                            {
                                errMsg = "数字证书验证失败。错误信息：\r\n请插入您的" + qysGAWstp + "数字证书或打开数字证书管理器！";
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                WriteLog(ex, "签名检测：");
                errMsg = "数字证书验证失败。错误信息：\r\n请插入您的" + qysGAWstp + "数字证书或打开数字证书管理器！";
                iRet = -1;
            }
            catch (Exception ex)
            {
                WriteLog(ex, "签名检测：");
                errMsg = "数字证书验证失败。错误信息：\r\n请插入您的" + qysGAWstp + "数字证书或打开数字证书管理器！";
                iRet = -1;
            }
            return iRet;
        }
        #endregion

    }
}
