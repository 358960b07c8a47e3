/*
 * Supports cloud backup of local data: it reads coded entries from the XML configuration returned
 * by LoadConfigXml, and uses a local record file to decide whether the current company has already
 * backed up today. When a backup is due, it runs ExecuteBackup and then starts StartSilentThread
 * if the shared result slot still reads zero. It also caches a decrypted cloud password in the
 * global settings, checks a first-time password against length and character rules, compares the
 * first qualifying application row of two databases, and lists the visible configuration entries.
 * Methods that report both a flag and a message return a two-element object array holding the bool
 * in [0] and the message in [1].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows;
using System.Xml;
using System.Text.RegularExpressions; 



namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region 打开和读取OSS参数文件
        #region 根据参数名称查找标识
        /// <summary>
        /// 根据参数名称查找标识
        /// </summary>
        /// <param name="strParam">参数名称</param>
        /// <returns>标识</returns>
        private string FindXmlAttributeValue(string strParam)
        {
            // The configuration is loaded again on every call, so each lookup parses the document
            // anew.
            XmlDocument doc = LoadConfigXml();
            //循环遍历<OSSParam>所有子节点
            foreach (XmlNode xnOSS in doc.DocumentElement[OSSParam.nodeName].ChildNodes)
            {
                //排除注释节点
                Regex reg = new Regex("<!--[^>]*-->");
                // Comment nodes have no attributes (XmlNode.Attributes is null for them), so they
                // are skipped before the Code attribute is read.
                if (reg.IsMatch(xnOSS.OuterXml))
                {
                    continue;
                }
                // The first child whose Code equals strParam wins, using a case-sensitive ordinal
                // string comparison.
                if (xnOSS.Attributes["Code"].Value.Equals(strParam))
                {
                    return xnOSS.Attributes["Name"].Value;   //返回查找的标识的值
                }             
            }
            // An empty string means the code was not found; GetCloudPwd treats it as no URL
            // configured.
            return "";  //查到最后也没有查到要查的参数名，返回""
        }
        #endregion
        #endregion


        #region 自动备份云数据库
        /// <summary>
        /// 自动备份云数据，不提示任何信息
        /// </summary>
        public void SilentBackUp()
        {
            // Only login states other than a successful login or an offline login continue past
            // these two checks.
            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.登录成功)
                return;
            #region 因用户选择离线状态后，没有此功能，故在此隐藏。
            if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.用户离线登陆状态)
                return;
            #endregion
            // A backup runs only when the record file shows no backup today for the current
            // company.
            if (IsLicenseValid())
            {
                // The single-element array serves as a result slot that starts at 0; the value
                // read back after ExecuteBackup decides whether the silent thread is started.
                object[] os = new object[1];
                os[0] = 0;
                ExecuteBackup(os);
                if (Convert.ToInt32(os[0]) == 0)
                {
                    StartSilentThread();
                }
            }
        }

        /// <summary>
        /// 是否需要进行当天的备份
        /// </summary>
        /// <returns></returns>
        private bool IsLicenseValid()
        {
            bool bReturn = false;
            // The result is simply the negation of HasBackedUpToday.
            if (!HasBackedUpToday())
            {
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// 检查本地备份记录中当天是否已经备份
        /// </summary>
        /// <returns></returns>
        private bool HasBackedUpToday()
        {
            DataTable dt = LoadLicenseTable();
            // A missing file, a read error or an empty table all count as not backed up, so the
            // backup proceeds.
            if (dt == null || dt.Rows.Count <= 0)
                return false;
            foreach (DataRow dr in dt.Rows)
            {
                // Rows belonging to other company codes are ignored.
                if (!SysInformation.SysInfo.Cpcode.Equals(dr["JIN_CK_DW_CODE"]))
                    continue;
                DateTime dtNow = DateTime.Now;
                // BACK_DATE must hold today's date as eight digits in yyyyMMdd form; a record from
                // any other day does not match.
                if (!dtNow.ToString("yyyyMMdd").Equals(dr["BACK_DATE"]))
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 读取本地备份记录
        /// </summary>
        /// <returns></returns>
        private DataTable LoadLicenseTable()
        {
            try
            {
                // The record file is looked up in the application's base directory.
                string strFile = AppDomain.CurrentDomain.BaseDirectory + "CloudBackRecord.xml";
                DataTable dt = null;
                if (!File.Exists(strFile))
                    return dt;
                // If the file exists but has no BackRecord table, this empty two-column table is
                // returned, and it is later read as "no backup today".
                dt = new DataTable();
                dt.Columns.Add("JIN_CK_DW_CODE");
                dt.Columns.Add("BACK_DATE");
                DataSet ds = new DataSet();
                ds.ReadXml(strFile);
                // ReadXml infers the schema from the file, and the BackRecord table then replaces
                // the prepared empty table.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables.Contains("BackRecord"))
                {
                    dt = ds.Tables["BackRecord"];
                }
                return dt;
            }
            catch (Exception e)
            {
                // Failures are logged and reported as null rather than rethrown.
                CaldaNia.InterfaceBusinessLogic.BusinessLogicModuleBase.SetSystemLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 自动备份云数据
        /// </summary>
        public void SbAutoCloudBackData()
        {
            // Runs the same backup sequence as SilentBackUp without the login-state and
            // daily-record checks, and logs any exception instead of propagating it.
            try
            {
                object[] os = new object[1];
                os[0] = 0;
                ExecuteBackup(os);
                if (Convert.ToInt32(os[0]) == 0)
                {
                    StartSilentThread();
                }
            }
            catch (Exception e)
            {
                CaldaNia.InterfaceBusinessLogic.BusinessLogicModuleBase.SetSystemLog(e.ToString());
            }
        }
        #endregion

        #region 获取云端MySql密码
        /// <summary>
        /// 获取云端密码
        /// </summary>
        public void GetCloudPwd()
        {
            // BackCloudDataTimes caches the decrypted password, so the cloud is queried only while
            // it is still empty.
            if (CommonFun.IsNullOrEmpty(GlobalSystemParam.SysCfgInfo.BackCloudDataTimes))
            {
                try
                {
                    // The query endpoint comes from the configuration entry whose Code is
                    // MySqlccUrl.
                    string strURL = FindXmlAttributeValue("MySqlccUrl");
                    if (!CommonFun.IsNullOrEmpty(strURL))
                    {
                        string strCondition = "";
                        // The condition is empty, so no row filter is passed to the query.
                        DataSet ds = QueryDataSet(strURL, OSSParam.TabelAuthority, strCondition, "", new object[0]);

                        // Only the first returned row's DECRYPTED_PASSWORD is used.
                        if (ds != null && ds.Tables != null && ds.Tables[0].Rows.Count > 0)
                        {
                            GlobalSystemParam.SysCfgInfo.BackCloudDataTimes = ds.Tables[0].Rows[0]["DECRYPTED_PASSWORD"].ToString();
                        }
                    }
                }
                catch (Exception e)
                {
                    CaldaNia.InterfaceBusinessLogic.BusinessLogicModuleBase.SetSystemLog(e.ToString());
                }
                
            }
        }
        #endregion
        
        #region 检验初次输入密碼是否符合重置規則
        /// <summary>
        /// 檢查密碼格式
        /// </summary>
        /// <param name="strFirstPwd">第一次輸入的密碼</param>
        /// <returns>密碼規則的描述</returns>
        public object[] CheckFirstPwd(string strFirstPwd, string strMsg)
        {
            object[] objReutrn = new object[2];
            bool bReturn = false;
            //檢查標準：6~16 位元，只允許數字、英文字元及下劃線，不允許歐洲文字和特殊字符
            Regex numRegex = new Regex("(^[_0-9a-zA-Z]*$)");
            // The checks run in order (empty, then length, then characters), and only the first
            // failure's message is reported.
            if (String.IsNullOrEmpty(strFirstPwd))
            {
                strMsg = "密碼不能為空！";
            }
            else if (CommonFun.CheckStringLength(strFirstPwd) < 6 || CommonFun.CheckStringLength(strFirstPwd) > 16)
            {
                // Length is measured by CommonFun.CheckStringLength, and lengths of 6 and 16 are
                // both accepted.
                strMsg = "長度不能小于6或大于16！";
            }
            else if (numRegex.IsMatch(strFirstPwd))
            {
                // The pattern allows only underscores, ASCII digits and ASCII letters: for
                // example, "abc_123" passes, while "abc-123" fails with the character message.
                strMsg = "";
                bReturn = true;
            }
            else
            {
                strMsg = "不能含有歐洲文字和特殊字符！";
            }
            objReutrn[0] = bReturn;
            objReutrn[1] = strMsg;
            return objReutrn;
        }
        #endregion 檢驗初次輸入密碼是否符合重置規則

        #region sql自动备份到云数据库，然后执行本地sql的还原
         public bool IsXtDb(string path,string dbName)
        {
            // bSales is true only for the sales system version.
            bool bSales = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.销售 ? true : false); 
            
            // The backup itself is delegated to PlatformProcessing.YunXTSqlBackup.
            return new ETRIMP_BusinessLogic.PlatformProcessing().YunXTSqlBackup(bSales, path,dbName);
            
        }
         /// <summary>
         /// 检查平台数据与本地数据是否一致
         /// </summary>
         /// <param name="path"></param>
         /// <param name="dbName"></param>
         /// <returns></returns>
        public object[] IsCheckCpInfo(string path, string dbName,string msg)
        {
            object[] objReturn = new object[2];
            bool bReturn = false;
            string strShuiWUSBH="", strShuiWUSBH1="" ,strZJHM="",strZJHM1="",strUserID="", strUserID1="";
            try
            {
                msg = "";
                // The same query, covering applications with SHEN_BAO_RZT 5 or 9 and SQ_BGLX 1 or
                // 4, runs against the default connection and against the database given by path
                // and dbName.
                string strSql = "select * from  DP_Application_Info where  SHEN_BAO_RZT in ('5','9') and SQ_BGLX in('1','4') ";
                using (DataSet ds = (DataSet)dataOperate.RefreshDSData(strSql))
                {
                    DataSet ds1 = null;
                    // In the offline login state, the overload without the trailing object array
                    // is used.
                    if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.用户离线登陆状态)
                    {
                        ds1 = (DataSet)dataOperate.RefreshDSData(path, dbName, strSql, "");
                    }
                    else
                    {
                        ds1 = (DataSet)dataOperate.RefreshDSData(path, dbName, strSql, "", new object[0]);
                    }
                    using (ds1)
                    {
                        // Only the first row of each result is compared; if either table has no
                        // rows, the Rows[0] access throws and the catch block returns [false, ""].
                        if (ds != null && ds.Tables.Count > 0 && ds1 != null && ds1.Tables.Count > 0)
                        {
                            strShuiWUSBH = CommonFun.CheckNullString(ds.Tables[0].Rows[0]["JIN_CK_DW_CODE"].ToString()).Trim();
                            strZJHM = CommonFun.CheckNullString(ds.Tables[0].Rows[0]["ZHU_TI_FLAG"].ToString()).Trim();
                            strUserID = CommonFun.CheckNullString(ds.Tables[0].Rows[0]["HZHU_TI_FLAG"].ToString()).Trim();
                            strShuiWUSBH1 = CommonFun.CheckNullString(ds1.Tables[0].Rows[0]["JIN_CK_DW_CODE"].ToString()).Trim();
                            strZJHM1 = CommonFun.CheckNullString(ds1.Tables[0].Rows[0]["ZHU_TI_FLAG"].ToString()).Trim();
                            strUserID1 = CommonFun.CheckNullString(ds1.Tables[0].Rows[0]["HZHU_TI_FLAG"].ToString()).Trim();

                            //三项均不一致时视为不同主体，不提示
                            bool bAllDiff = strShuiWUSBH != strShuiWUSBH1 && strZJHM != strZJHM1 && strUserID != strUserID1;
                            // When all three values differ, the data is treated as belonging to a
                            // different entity, so the result is [false, ""]. For example, if only
                            // the tax code differs, the result is [false, mismatch message]
                            // instead.
                            if (!bAllDiff)
                            {
                                // User IDs are compared through IsPathMatch rather than plain
                                // equality, unlike the other two fields.
                                if (strShuiWUSBH != strShuiWUSBH1 || !IsPathMatch(strUserID, strUserID1) || strZJHM != strZJHM1)
                                {
                                    msg = "平台数据和本地数据不一致，请更新！";
                                }
                                else
                                {
                                    bReturn = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and produces [false, ""].
                CaldaNia.InterfaceBusinessLogic.BusinessLogicModuleBase.SetSystemLog(e.ToString());
                msg = "";
                bReturn = false;
            }
            objReturn[0] = bReturn;
            objReturn[1] = msg;
            return objReturn;
        }
        #endregion

        #region  单一窗口xml文件获取
        public Dictionary<string, string> GetLocalHYList()
        {
            Dictionary<string, string> sReturnList = new Dictionary<string, string>();
            // The configuration is parsed again here, and entries are read from the
            // OSSParam.nodeNameGJLBM section.
            XmlDocument doc = LoadConfigXml();
            //循环遍历<OSSParam>所有子节点
            foreach (XmlNode xnOSS in doc.DocumentElement[OSSParam.nodeNameGJLBM].ChildNodes)
            {
                //排除注释节点
                Regex reg = new Regex("<!--[^>]*-->");
                // Comment nodes are skipped, and only entries whose ShowFlag is exactly "Y" are
                // added.
                if (!reg.IsMatch(xnOSS.OuterXml) && xnOSS.Attributes["ShowFlag"].Value == "Y")
                {
                    // Dictionary.Add throws if two visible entries share the same Code.
                    sReturnList.Add(xnOSS.Attributes["Code"].Value,xnOSS.Attributes["Name"].Value);
                }
            }
            return sReturnList;
        }
        #endregion
    }
}
