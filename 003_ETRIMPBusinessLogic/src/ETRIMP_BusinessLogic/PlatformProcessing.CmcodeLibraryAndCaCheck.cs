/*
 * Groups several services of the platform processing class: a remote detail-comparison call, the
 * commodity code library refresh, and the CA certificate password check. The code library refresh
 * runs in order. CmcodeVersionCheck reads a version XML from OSS and stores the newest version,
 * the archive's server path and its file name in GlobalSystemParam. UP_SysCmcode then extracts a
 * downloaded rar archive, turns its DBF tables into delete and insert statements through
 * GetCodeini and Build_Sql_Cmcode, runs them, rebuilds SLPZ(Temp) and refreshes the in-memory code
 * cache. The CA check reads a switch and the stored password from the database, then opens the
 * signing device through a COM object and compares its certificate number with system info. Most
 * shared state lives in GlobalSystemParam and SysInformation, while the COM object is cached in a
 * field and reused across checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Threading;
using Entities.YCSBEntities;
using System.Xml;
using ETRIMP_Common;
using EvmeBex;
using Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Cryp_Ctl;


namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 平台对接处理类
    /// </summary>
    public partial class PlatformProcessing
    {
        #region 海关资料对比下载明细记录信息（海关下载明细数据到本地）

        /// <summary>
        /// 商检资料对比下载明细记录信息（海关下载明细数据到本地）
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> XtaiDownLoadMXToJaldaza(string sbYm, string sbPc, string ywId)
        {
            //初始化海关返回数据
            Dictionary<string, object> htransReturn = new Dictionary<string, object>();
            try
            {
                // The request carries the company and user ids from the XTTSAI settings plus the
                // caller's period, batch and business id; xxly "2" and ywType "ZJIN" are fixed for
                // every call.
                JaldazaMxConfirmInputEntity JaldazaMxQueryEntity = new JaldazaMxConfirmInputEntity();
                JaldazaMxQueryEntity.qyId = GlobalSystemParam.XTTSAISettings.qyId;
                JaldazaMxQueryEntity.yhId = GlobalSystemParam.XTTSAISettings.yhId;
                JaldazaMxQueryEntity.xxly = "2";
                JaldazaMxQueryEntity.ywId = ywId;
                JaldazaMxQueryEntity.sbYm = sbYm;
                JaldazaMxQueryEntity.sbPc = sbPc;
                JaldazaMxQueryEntity.ywType = "ZJIN";
                //海关明细对比
                JObject jaldazaReturn = JALDAZAInterface.Instance.InterfaceOperate(JaldazaTranEvent.MxConfirm, JaldazaMxQueryEntity);
                // The reply's "status" node is read first, and its code decides which key the
                // result dictionary receives.
                JaldazaStatusEntity jaldazaStatusReturn = JsonConvert.DeserializeObject<JaldazaStatusEntity>(jaldazaReturn["status"].ToString());
                // Only status code "300" counts as success. Only then is the data node
                // deserialized, so callers get either "jaldazaReturnData" or "strMsg", never both.
                if (jaldazaStatusReturn.code == "300")
                {
                    htransReturn["jaldazaReturnData"] = JsonConvert.DeserializeObject<JaldazaReturnDataEntity>(jaldazaReturn["data"].ToString());//重要数据
                }
                else
                {
                    htransReturn["strMsg"] = jaldazaStatusReturn.message;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure ends here, including a failed remote call or a reply without a
                // "status" or "data" node, so the caller still gets a dictionary holding only the
                // generic "strMsg".
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "XtaiDownLoadMXToJaldaza");
                htransReturn["strMsg"] = "海关明细对比文件下载过程报错！";
            }
            return htransReturn;
        }

        #endregion


        /// <summary>
        /// 检查更新编码服务器云主机文件
        /// </summary>
        public void CmcodeVersionCheck()
        {
            //oss服务端路径
            string cmcode_serverpath = string.Empty;
            try
            {
                // The lock is taken on the string object that NewCmCodeVesion refers to when the
                // method starts; the body then replaces that field, the download path and the file
                // name together.
                lock (GlobalSystemParam.NewCmCodeVesion)
                {
                    OssHelper OSSHelper = new OssHelper();
                    XmlDocument OSSXml = new XmlDocument();
                    OSSXml.Load(OSSHelper.GetObject(OssHelper.OSS_VersionBucketName, string.Format(OssHelper.OSS_VersionFileFormatName, GlobalSystemParam.UpgradeCmcodeFolder)));

                    // The first "data" element of the version XML holds the version as its first
                    // child and the archive's server path as its second child.
                    GlobalSystemParam.NewCmCodeVesion = OSSXml.DocumentElement.SelectNodes("data").Item(0).ChildNodes.Item(0).InnerText;
                    // The versions are compared as strings, and if the current version sorts after
                    // the server's, e.g. current "3.2" against server "3.1", the new version is
                    // taken from SysInfo["CmcodeVer"] instead of the server value.
                    if (GlobalSystemParam.CurrCmCodeVesion.CompareTo(GlobalSystemParam.NewCmCodeVesion) == 1)
                    {
                        GlobalSystemParam.NewCmCodeVesion = SysInformation.SysInfo["CmcodeVer"].ToString();
                    }
                    cmcode_serverpath = OSSXml.DocumentElement.SelectNodes("data").Item(0).ChildNodes.Item(1).InnerText;

                    GlobalSystemParam.cmcodeDownloadPath = cmcode_serverpath;

                    // The file name is the last '/'-separated segment, e.g. "cmcode/v5/cmcode.rar"
                    // gives "cmcode.rar"; a path without '/' comes back whole.
                    string[] temp = cmcode_serverpath.Split('/');
                    GlobalSystemParam.cmcodeDownLoadFileName = temp[temp.Length - 1];
                }
            }
            catch (System.Exception ex)
            {
                // On any failure the new version is cleared to an empty string; the download path
                // and file name keep whatever they held at the point of failure.
                CommonFunctions.WriteExceptionLog(ex, "codeVersionCheck");
                GlobalSystemParam.NewCmCodeVesion = "";
            }
        }

        /// <summary>
        /// 更新编码库函数
        /// </summary>
        /// <param name="path">编码库压缩文件路径</param>
        public bool UP_SysCmcode(string path, out string errMsg, List<string> khdaList = null)
        {
            bool result = false;
            errMsg = "";
            string zipPath = string.Empty;
            try
            {
                #region 更新编码库
                //更新编码的表
                Dictionary<string, string> Cmcode_Dic = new Dictionary<string, string>() { 
                    { "cmcode" ,"CMCODE.DBF"} , 
                    { "cmcode_a", "CMCODE_A.DBF" },
                    {"", "CODEINI.DBF"}
                };

                // The dictionary maps each target table to its DBF file, and its empty-key entry
                // names CODEINI.DBF, which is only checked for presence and gets no delete of its
                // own. The check below only requires "rar" somewhere in the path, not as the
                // extension, and that the file exists.
                if (path.IndexOf("rar") == -1 || !File.Exists(path))
                {
                    errMsg = "编码库文件不存在或类型错误！";
                    return false;
                }
                //解压目录文件夹
                zipPath = path.Substring(0, path.LastIndexOf("rar"));

                Thread.Sleep(50);
                // A failed extraction stops the update before any database statement runs, and the
                // finally block still removes whatever was extracted.
                bool re = CommonFunctions.unRarFile(path, zipPath);
                if (!re)
                {
                    errMsg = "编码库文件解压发生问题";
                    return false;
                }

                // All three DBF files, CODEINI.DBF included, must exist in the extracted folder
                // before any table is touched.
                foreach (string file in Cmcode_Dic.Values)
                {
                    if (!File.Exists(zipPath + "\\" + file))
                    {
                        errMsg = "编码库中不包含" + file + "文件,请重新下载编码库。";
                        return false;
                    }
                }
                List<string> sqlList = new List<string>();
                List<string> zhlSqlList = new List<string>();
                //加载编码库
                string cmdCodeVer = GetCmcodeVer(zipPath + "\\cmcode.dbf", "version");
                if (cmdCodeVer == "")
                {
                    errMsg = "编码库版本信息错误!";
                    return false;
                }
                foreach (string tableName in Cmcode_Dic.Keys)
                {
                    if (tableName != "")
                    {
                        // For each named table, the rows are read from CODEINI where TABNAME is
                        // the file name without its extension, e.g. "CMCODE" for the cmcode table
                        // and "CMCODE_A" for cmcode_a.
                        DataSet ds = GetCodeini(zipPath + "\\" + Cmcode_Dic[tableName], Cmcode_Dic[tableName].Substring(0, Cmcode_Dic[tableName].IndexOf(".")));
                        sqlList.Add("Delete From " + tableName);
                        zhlSqlList.AddRange(RI_SPMDR(ds, tableName));
                    }
                }
                // The inserts are placed after both deletes, so the batch first empties cmcode and
                // cmcode_a and then fills them.
                sqlList.AddRange(zhlSqlList);
                // Without a database list, the update targets the current connection. On success
                // it also rebuilds SLPZ(Temp), stores the version, runs the follow-up cmcode
                // update and refreshes the cache.
                if (khdaList == null)
                {
                    if (dataFunctions.ExecuteSqlArrBool(sqlList.ToArray()))
                    {
                        // The outcome of the SLPZ rebuild does not affect the rest of this branch.
                        dataFunctions.ExecuteSqlArrBool(UP_SLPZ(GetSlpzds()).ToArray());
                        //更新系统参数的编码库版本信息
                        if (dataFunctions.ExecuteSqlBool(string.Format(CommonSqls.GetUpdCmcodeVerSql, cmdCodeVer)))
                        {
                            // The in-memory current version changes only when the version update
                            // statement succeeds.
                            GlobalSystemParam.CurrCmCodeVesion = cmdCodeVer;
                        }
                        dataFunctions.ExecuteSqlBool(CommonSqls.GetUpdCmcodeSelfAllSql);
                        //刷新系统级别的缓存的编码库
                        RefreshCmcodeCache();
                    }
                    else
                    {
                        errMsg = "编码更新失败，请检查编码库中必要数据是否正确！";
                        return false;
                    }
                }
                else
                {
                    // Each list entry selects a database by setting LocalBaseName. An entry
                    // containing "MySqlConn" is used as it is, and any other entry becomes a path,
                    // e.g. "A01" gives "DBConnection_A01\A01_ConnectString.ini".
                    foreach (string dbaStr in khdaList)
                    {
                        if (dbaStr.Contains("MySqlConn"))
                        {
                            GlobalSystemParam.LocalBaseName = dbaStr;
                        }
                        else
                        {
                            GlobalSystemParam.LocalBaseName = "DBConnection_" + dbaStr + "\\" + dbaStr + "_ConnectString.ini";
                        }
                        // Entries whose connection file is not found under the application base
                        // directory are skipped without error, and the same statement batch is
                        // reused for each database.
                        if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName)))
                        {
                            if (dataFunctions.ExecuteSqlArrBool(sqlList.ToArray()))
                            {
                                dataFunctions.ExecuteSqlArrBool(UP_SLPZ(GetSlpzds()).ToArray());
                                //更新系统参数的编码库版本信息
                                dataFunctions.ExecuteSqlBool(string.Format(CommonSqls.GetUpdCmcodeVerSql, cmdCodeVer));
                                dataFunctions.ExecuteSqlBool(CommonSqls.GetUpdCmcodeSelfAllSql);
                            }
                            else
                            {
                                // The first database whose batch fails ends the method with false,
                                // and databases processed before it keep their update.
                                errMsg = "编码更新失败，请检查编码库中必要数据是否正确！";
                                return false;
                            }
                        }
                    }
                    // After the loop, LocalBaseName is left at the last entry. The current version
                    // is set even when no entry was processed, and this branch does not refresh
                    // the code cache.
                    GlobalSystemParam.CurrCmCodeVesion = cmdCodeVer;
                }
                result = true;
                #endregion
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UP_SysCmcode");
                errMsg = "更新编码库异常！";
            }
            finally
            {
                try
                {
                    // The extracted folder is deleted recursively on every path, including the
                    // early returns inside try. An empty zipPath is passed over by the existence
                    // check, and errors while deleting are ignored.
                    if (Directory.Exists(zipPath))
                    {
                        DirectoryInfo dir = new DirectoryInfo(zipPath);
                        dir.Delete(true);
                    }
                }
                catch (System.Exception)
                {
                    //删除文件夹异常
                }
            }
            // The result is true only when the whole update above completed; the catch leaves it
            // false with a generic message.
            return result;
        }

        /// <summary>
        /// 取海关代码集版本信息
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="tabname">表名/返回字段</param>
        /// <returns></returns>
        public string GetCmcodeVer(string path, string tabname)
        {
            // Opens the DBF at path and returns the scalar of "Select <tabname> from cmcode" as a
            // string, so tabname acts as a column name here.
            VFPDBHelper vf = new VFPDBHelper(path);
            string selectCmd = "Select " + tabname + " from cmcode";
            return vf.ExecuteScalar(selectCmd).ToString();
        }

        /// <summary>
        /// 取海关代码集记录数据集
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="tabname">表名</param>
        /// <returns></returns>
        public DataSet GetCodeini(string path, string tabname)
        {
            // The query filters CODEINI by TABNAME, so the name the caller passes decides which
            // rows come back.
            VFPDBHelper vf = new VFPDBHelper(path);
            string selectCmd = @"Select * From CODEINI where TABNAME='" + tabname + "'";
            return vf.ExecuteDataSet(selectCmd, tabname) as DataSet;
        }

        /// <summary>
        /// Thin wrapper that returns the insert statements from Build_Sql_Cmcode for one table.
        /// </summary>
        public List<string> RI_SPMDR(DataSet cmcode_ds, string tabname)
        {
            List<string> SqlList = new List<string>();
            SqlList = Build_Sql_Cmcode(cmcode_ds, tabname);
            return SqlList;
        }

        /// <summary>
        /// 构造插入记录语句集
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public List<string> Build_Sql_Cmcode(DataSet ds, string tabname)
        {
            List<string> SqlList = new List<string>();
            string tempSql = "";
            // A null dataset or one with no tables yields an empty list, so that table is only
            // cleared by the caller's delete statement.
            if (ds == null || ds.Tables.Count == 0)
                return SqlList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                tempSql = CommonSqls.SetCmcodeSql(dr, tabname);
                // Only the first table of the dataset is read, and any statement from SetCmcodeSql
                // that contains "--" is dropped.
                if (!tempSql.Contains("--"))
                {
                    SqlList.Add(tempSql);
                }
            }
            return SqlList;
        }

        public DataSet GetSlpzds()
        {
            // Reads the rows for the SLPZ(Temp) rebuild with CommonSqls.GetCmcodeSlpzSqlFormat.
            return dataFunctions.GetDataSet(CommonSqls.GetCmcodeSlpzSqlFormat);
        }

        public List<string> UP_SLPZ(DataSet slpz_ds)
        {
            List<string> SqlList = new List<string>();
            SqlList = Build_Sql_Slpz(slpz_ds);
            return SqlList;
        }
        /// <summary>
        /// 构造清空临时重量限制表语句和插入记录语句集
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public List<string> Build_Sql_Slpz(DataSet ds)
        {
            List<string> SqlList = new List<string>();

            string tempSql = "";
            //清空临时重量限制表
            SqlList.Add("Delete From SLPZ(Temp)");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                tempSql = CommonSqls.SetSlpzSql(dr);
                SqlList.Add(tempSql);
            }
            return SqlList;
        }

        /// <summary>
        /// 刷新编码库缓存
        /// </summary>
        public void RefreshCmcodeCache()
        {
            // The cache is rebuilt from the database after InitMB runs for "cmcode", and
            // CollectionCmcodeInfo receives a new list object instead of being changed in place.
            InitMB(new string[] { "cmcode" });
            GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>(commonDataOperate.DataTableToList<CommodityCode>(dataFunctions.GetDataSetObjects(CommonSqls.GetCmcodeInfoSqlFormat)));
        }

        /// <summary>
        /// The CA password check as 029's declaration screen calls it (a flag, the message by ref): the same check as
        /// BizCheckCaPwd(out); the flag (外综服区域 signing) selects nothing more here.
        /// </summary>
        public bool BizCheckCaPwd(bool isWzhqy, ref string errMsg)
        {
            string msg;
            bool result = BizCheckCaPwd(out msg);
            // The message from the out overload replaces whatever the caller's ref string held.
            errMsg = msg;
            return result;
        }

        public bool BizCheckCaPwd(out string errMsg)
        {
            bool ReValue = false;
            bool needCheck = false;
            DataSet dataset = null;
            string skpPwd = string.Empty;

            // This query runs outside any try, so a failure reading it reaches the caller. Only a
            // first row whose PARAMTYPE is "0" turns the check on.
            dataset = commonDataOperate.QueryData(SqlConsts.GetCaPwdSql);
            try
            {
                if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                {
                    if (dataset.Tables[0].Rows[0]["PARAMTYPE"].ToString() == "0")
                    {
                        needCheck = true;
                    }
                }
            }
            finally
            {
                if (dataset != null)
                    dataset.Dispose();
            }
            // With the check off, the method returns true with an empty message and never touches
            // the device.
            ReValue = true;
            errMsg = "";
            if (!needCheck)
            {
                return true;
            }

            try
            {
                //获取最新CA信息，直接获取经过加密算法的。
                object _obj = commonDataOperate.ExecuteScalar(SqlConsts.GetCaPwdSql);

                if (_obj != null)
                {
                    skpPwd = _obj.ToString();
                    GlobalSystemParam.skpPwd = skpPwd;
                }

                if (!string.IsNullOrEmpty(skpPwd))
                {
                    // Any non-zero code from BizCrypt_CheckKey fails the check, and its message is
                    // passed through unchanged.
                    if (BizCrypt_CheckKey(skpPwd, out errMsg) != 0)
                    {
                        ReValue = false;
                    }
                }
                else
                {
                    errMsg = "用户尚未设置CA密码!";
                    ReValue = false;
                }
            }
            catch
            {
                // An exception here fails the check, and errMsg keeps its earlier value.
                ReValue = false;
            }
            if (ReValue == false)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public int BizCrypt_CheckKey(string ca_pwd, out string errMsg)
        {
            // A return of 0 means the device opened with the password and its certificate matches
            // a stored number; any other value is a device error code or -1.
            int RetValue = 0;
            errMsg = "";

            string SkpShxyNo = string.Empty;
            try
            {
                // The COM object is created once from its CLSID and kept in VHHGdLoogk for later
                // calls, but Initialize still runs every time.
                if (VHHGdLoogk == null)
                {
                    VHHGdLoogk = (CryptCtl)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("{B2E36BC0-37C1-447B-99C6-3727DE9E64C2}")));
                }
                VHHGdLoogk.Initialize();
                RetValue = VHHGdLoogk.GetErrCode();
                errMsg = VHHGdLoogk.ErrMsg;
                if (RetValue == 0)
                {
                    // Each device step is followed by reading its error code and message, and the
                    // next step runs only while the code stays 0.
                    VHHGdLoogk.OpenDevice("", "", 1, ca_pwd);
                    RetValue = VHHGdLoogk.GetErrCode();
                    errMsg = VHHGdLoogk.ErrMsg;
                    if (RetValue == 0)
                    {
                        VHHGdLoogk.GetCertData(71, "");
                        SkpShxyNo = VHHGdLoogk.strResult;
                        // GlobalSystemParam.skpShxy_no is set from strResult before the error code
                        // of GetCertData is read.
                        GlobalSystemParam.skpShxy_no = SkpShxyNo;
                        RetValue = VHHGdLoogk.GetErrCode();
                        errMsg = VHHGdLoogk.ErrMsg;
                    }
                    //获取当前证书编号，如果跟数据库中的证书编号不一致，则返回失败；刷卡提示报错
                    if (RetValue == 0 && !string.IsNullOrEmpty(GlobalSystemParam.skpShxy_no) && GlobalSystemParam.skpShxy_no != SysInformation.SysInfo["SkpShxyNo"].ToString() && GlobalSystemParam.skpShxy_no != SysInformation.SysInfo["SkpShxyNo_3"].ToString())
                    {
                        RetValue = -1;
                        errMsg = string.Format("当前设备身份证书（SN:{0}）与数据库中存储身份证书不一致，请插入正确的身份设备！", GlobalSystemParam.skpShxy_no);
                    }

                    // The device is closed whenever Initialize succeeded, whether or not the later
                    // steps passed, unless an exception is thrown first.
                    VHHGdLoogk.CloseDevice();
                }

                if (RetValue != 0)
                {
                    // Failure messages are normalised: with no device message only the code is
                    // reported, and codes from 940598209 to 940598223 get the password-failure
                    // prefix. Other codes are appended, e.g. message "X" with code 5 becomes
                    // "X（错误编码：5）".
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = string.Format("错误编码：{0}！无法获取错误信息", RetValue);
                    }
                    else if (RetValue >= 940598209 && RetValue <= 940598223)
                    {
                        errMsg = string.Format("密码校验失败-{0}（错误编码：{1}）", errMsg, RetValue);
                    }
                    else
                    {
                        errMsg = string.Format("{0}（错误编码：{1}）", errMsg, RetValue);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // A COMException, such as an unregistered CLSID when the object is created, is
                // reported as the certificate program not being installed.
                CommonFunctions.WriteExceptionLog(ex, "BizCrypt_CheckKey");
                errMsg = "请检查系统是否安装报关系统证书程序!";
                RetValue = -1;
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "BizCrypt_CheckKey");
                errMsg = "认证CA身份证书发生异常";
                RetValue = -1;
            }
            return RetValue;
        }

        #region 字段名称与字段代码转换

        #region 明细字段名称获取字段代码
        /// <summary>
        /// 取键中最后一个'.'之后的部分
        /// </summary>
        /// <param name="keyValueItem"></param>
        /// <returns></returns>
        private static string GetKeyLastSegment(KeyValuePair<string, string> keyValueItem)
        {
            // Returns the part after the last '.', e.g. "head.list.gName" gives "gName"; a key
            // without '.' comes back whole because LastIndexOf returns -1.
            return keyValueItem.Key.Substring(keyValueItem.Key.LastIndexOf('.') + 1);
        }
        #endregion

        #region 明细字段名称获取值原始值
        /// <summary>
        /// LINQ语句中的表达式
        /// </summary>
        /// <param name="keyValueItem">KeyValueItem</param>
        /// <returns>Key</returns>
        private static string GetKey(KeyValuePair<string, string> keyValueItem)
        {
            return keyValueItem.Key;
        }
        #endregion

        #region 系统代码获取码值
        /// <summary>
        /// LINQ语句中的表达式
        /// </summary>
        /// <param name="keyValueItem"></param>
        /// <returns></returns>
        private static string GetValue(KeyValuePair<string, string> keyValueItem)
        {
            return keyValueItem.Value;
        }
        #endregion
        #endregion
    }
}
