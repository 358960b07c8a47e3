/*
 * Initializes and upgrades the platform server database. Most methods fetch one SQL statement from
 * Utility.PlatformService by numeric key, sometimes choosing between two keys by the isWm flag.
 * Each runs that statement through the shared static commonDataOperate and returns its count. The
 * upgrade path is separate: IsUpdDB builds GlobalSystemParam.DBScriptPath and reports whether that
 * folder exists, and a RunScript overload must follow it, since both overloads read that path.
 * RunScript collects script files whose names carry a five-digit key, sorts them by key and passes
 * each to UpdateDB, stopping at the first one that does not report completion.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities.PlatFormEntities;
using System.Data;
using Entities.YCSBEntities;


namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        #region  初始化平台服务器数据库

        /// <summary>
        /// Returns true only when ExecuteSql reports more than zero; with isWm false the statement
        /// stays an empty string, and that empty string is what gets passed to ExecuteSql.
        /// </summary>
        public bool UpdateTssbSql_BgdDown(bool isWm)
        {
            string sqlstr = string.Empty;
            if (isWm)
            {
                sqlstr = Utility.PlatformService.GetString(10130);
            }
            else
            {
                sqlstr = string.Empty;
            }

            if (PlatformProcessing.commonDataOperate.ExecuteSql(sqlstr) > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 插入进出表
        /// </summary>
        /// <returns>执行条目数</returns>
        public int InsertJkbgdTableSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10117);
            // The count from ExecuteSql is returned unchanged. An exception from the lookup or the
            // execution reaches the caller, as it does in the other plain statement methods here.
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }


        /// <summary>
        /// 插入清单表
        /// </summary>
        /// <param name="isWm">是否报关委托</param>
        /// <returns></returns>
        public int InsertckbgdDrTableSQl(bool isWm)
        {
            string strSql = string.Empty;
            if (isWm)
            {
                strSql = Utility.PlatformService.GetString(10121);
            }
            else
            {
                strSql = Utility.PlatformService.GetString(10119);
            }
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }


        /// <summary>
        /// 插入索引表
        /// </summary>
        /// <returns></returns>
        public int InsertIndexableSQl(bool isWm)
        {
            string sqlstr = string.Empty;
            if (isWm)
            {
                sqlstr = Utility.PlatformService.GetString(10123);
            }
            else
            {
                sqlstr = Utility.PlatformService.GetString(10122);
            }
            return PlatformProcessing.commonDataOperate.ExecuteSql(sqlstr);

        }

        /// <summary>
        /// 插入云查询历史表
        /// </summary>
        /// <returns>执行条目数</returns>
        public int InsertYcsblshableSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10124);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }


        /// <summary>
        /// 插入云查询货物账册关系数量表
        /// </summary>
        /// <returns>执行条目数</returns>
        public int InsertYcsblshablebktgYdCountSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10125);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

        /// <summary>
        /// 取主表表头统计信息数据s
        /// </summary>
        /// <returns>执行条目数</returns>
        public int InsertFlglcdSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10127);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }



        /// <summary>
        /// With isWM, the statement under 10126 is used as a format template and the text under
        /// 10128 fills its placeholders. Without isWM, the template is executed exactly as stored,
        /// unformatted.
        /// </summary>
        public int InsertAddSjlySQl(bool isWM)
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10126);
            if (isWM)
            {
                strSql = String.Format(strSql, Utility.PlatformService.GetString(10128));
            }

            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);

        }


        #region 增加6位日期
        public int InsertAddRzrqSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10166);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }
        #endregion

        public int UpdateShVersionSQl()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10167);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

        public int InsertYzqfkrecord()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10172);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

        public int InsertFpczAddUserID()
        {
            string strSql;
            strSql = Utility.PlatformService.GetString(10174);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

        /// <summary>
        /// 修改清单是否是暂存设备地址
        /// </summary>
        /// <param name="isWm">是否报关委托</param>
        /// <returns></returns>
        public int UpdateBgdDataSbzt(bool isWm)
        {
            string strSql = string.Empty;
            if (isWm)
            {
                strSql = Utility.PlatformService.GetString(10112);
            }
            else
            {
                strSql = Utility.PlatformService.GetString(10111);
            }

            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

 
        #region 修改申报状态
        public int UpdateWmBgdDataSbztUntionYTS()
        {
            string strSql = string.Empty;
            strSql = Utility.PlatformService.GetString(10138);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }
        #endregion

        #region  CUSTOMER_MAPPING修改客户代码

        public int UpdateBgdDataCjUnit()
        {
            string strSql = string.Empty;
            strSql = Utility.PlatformService.GetString(10171);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }
        #endregion


        #region 业务要求wm单单价兼容
        /// <summary>
        /// 业务要求wm单单价兼容
        /// </summary>
        /// <returns></returns>
        public int UpdateWmFpJhrq()
        {
            string strsql = Utility.PlatformService.GetString(10173);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strsql);
        }
        #endregion


        /// <summary>
        /// 修改清单是否是暂存设备地址（根据企业经营单位，包括所有的企业单位代码）
        /// </summary>
        /// <param name="isWm">是否报关委托</param>
        /// <returns></returns>
        public int UpdateBgdSbztByXxjc(bool isWm)
        {
            string strSql = string.Empty;
            if (isWm)
            {
                strSql = Utility.PlatformService.GetString(10161);
            }
            else
            {
                strSql = Utility.PlatformService.GetString(10162);
            }
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }


        /// <summary>
        /// 再次做根据经营单位修改状态
        /// 防止经营单位未找到
        /// </summary>
        /// <returns></returns>
        public int UpdateBgdSbztByXxjcAgain()
        {
            // Unlike UpdateBgdSbztByXxjc it takes no isWm flag, so the same statement serves both
            // modes.
            var strSql = Utility.PlatformService.GetString(10165);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }


        /// <summary>
        /// 更新企业电话
        /// </summary>
        /// <returns></returns>
        public int UpdateBgdDataXmht_no()
        {
            string strSql = string.Empty;
            strSql = Utility.PlatformService.GetString(10175);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }

        /// <summary>
        /// 处理不需要导入的状态位置
        /// </summary>
        /// <returns></returns>
        public int DeleteJlhxData()
        {
            // Among the statement methods, only this one catches failures: the exception is logged
            // and -1 is returned, so a caller can tell a failure apart from 0 affected rows.
            try
            {
                string strSql = string.Empty;
                strSql = Utility.PlatformService.GetString(10164);
                return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "修改不需要导入的清单数据[PlatformProcessing]");
                return -1;
            }
        }

        /// <summary>
        /// 修改上海卖场未使用的物流企业数据
        /// </summary>
        /// <returns></returns>
        public int UpdateBgdDataZnpd_flag()
        {
            string strSql = string.Empty;
            strSql = Utility.PlatformService.GetString(30200);
            return PlatformProcessing.commonDataOperate.ExecuteSql(strSql);
        }



        /*FTP升级时调用，状态修改*/
        /// <summary>
        /// 升级前检查是否有可更新的数据库信息
        /// </summary>
        /// <returns></returns>
        public bool IsUpdDB()
        {
            try
            {
                // Sets the shared script folder to the application base directory plus the text
                // under 10179. Both RunScript overloads read this value, so this call has to come
                // first. The result depends only on the folder existing; its contents are not
                // checked here.
                GlobalSystemParam.DBScriptPath = AppDomain.CurrentDomain.BaseDirectory + Utility.PlatformService.GetString(10179);
                return (Utility.Function.FolderExist(ETRIMP_Common.GlobalSystemParam.DBScriptPath));
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "卫检文件更新检查[PlatformProcessing]");
                // A failure while building the path returns false, the same answer as a missing
                // folder.
                return false;
            }
        }

        /// <summary>
        /// 执行可更新的数据库脚本
        /// </summary>
        /// <returns></returns>
        public bool RunScript(string locVer ,bool isWM)
        {
            try
            {
                Dictionary<string, string> arrFiles = new Dictionary<string, string>();

                string xmlDir = string.Empty;
                // isWM selects one of two subfolders, the texts under 10180 or 10181, beneath the
                // shared script folder.
                if (isWM)
                {
                   xmlDir = ETRIMP_Common.GlobalSystemParam.DBScriptPath + Utility.PlatformService.GetString(10180);
                }
                else
                {
                   xmlDir = ETRIMP_Common.GlobalSystemParam.DBScriptPath + Utility.PlatformService.GetString(10181);
                }

                // An Exception object is built only to carry a log message; nothing is thrown. The
                // same pattern marks the end of the run below.
                CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10182)), Utility.PlatformService.GetString(10178));

                DirectoryInfo info = new DirectoryInfo(xmlDir);
                // GetFiles throws if the folder does not exist, and the catch below then logs and
                // returns false. An empty folder counts as success.
                FileInfo[] fileList = info.GetFiles();
                if (fileList.Length == 0)
                {
                    return true;
                }
                foreach (FileInfo fileTmp in fileList)
                {
                    // A file qualifies only if both its FileInfo extension and Path.GetExtension
                    // of its name match the expected texts.
                    if (fileTmp.Extension == Utility.PlatformService.GetString(10176) && Path.GetExtension(fileTmp.Name) == Utility.PlatformService.GetString(10177))
                    {
                        string strVerTmp = Path.GetFileNameWithoutExtension(fileTmp.Name);
                        // The name without extension must be six characters whose last five pass
                        // the integer check. The first character is dropped and the five digits
                        // become the key; for example, a stem "v17110" gives key "17110". When two
                        // files give the same key, the first one met in the listing is kept.
                        if (strVerTmp.Length == 6 && RegexHelper.IsIntNumeral(strVerTmp.Substring(1, 5)))
                        {
                            strVerTmp = strVerTmp.Substring(1);
                            if (!arrFiles.ContainsKey(strVerTmp))
                            {
                                arrFiles.Add(strVerTmp, fileTmp.Name);
                            }
                        }
                    }
                }

                // Finding no qualifying file also counts as success, so true means either every
                // script was handled or there was nothing to apply.
                if (arrFiles.Keys.Count <= 0)
                {
                    return true;
                }
                // Every key is five digits, so string order matches numeric order; for example,
                // "09001" sorts before "17110". The sorted pairs are rebuilt into a new dictionary
                // that the loop walks.
                arrFiles = arrFiles.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);

                // blFlag starts false and is set by each UpdateDB call, and its value after the
                // loop is the result. A break leaves it false, and a loop that finishes leaves it
                // true.
                bool blFlag = false;
                foreach (string key in arrFiles.Keys)
                {
                    // Passes the five-digit key as the name and the bare file name, not a full
                    // path, as the path.
                    UpdateDB(locVer, key, arrFiles[key], ref blFlag);
                    if (!blFlag)
                    {
                        CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10178) + arrFiles[key] + Utility.PlatformService.GetString(10183)), Utility.PlatformService.GetString(10178));
                        break;
                    }
                    // The extra declaration-system update runs only right after the script whose
                    // key equals the text under 10184, and only if that script completed.
                    if (key == Utility.PlatformService.GetString(10184))
                    {
                        UpdateSbxt171101();
                    }
                }

                CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10185)), Utility.PlatformService.GetString(10178));
                return blFlag;
                
            }
            catch (Exception exp)
            {
                // Any failure, including a missing folder, is logged and reported as false.
                CommonFunctions.WriteExceptionLog(exp, Utility.PlatformService.GetString(10186));
                return false;
            }
        }

        /// <summary>
        /// 执行可更新的数据库脚本
        /// </summary>
        /// <returns></returns>
        public bool RunScript(string locVer)
        {
            try
            {
                Dictionary<string, string> arrFiles = new Dictionary<string, string>();

                // Same scan as the isWM overload, but on the script folder itself with no
                // subfolder and no start or end log. Here an exception returns false without being
                // logged.
                string xmlDir =  ETRIMP_Common.GlobalSystemParam.DBScriptPath;

                DirectoryInfo info = new DirectoryInfo(xmlDir);
                FileInfo[] fileList = info.GetFiles();
                if (fileList.Length == 0)
                {
                    return true;
                }
                foreach (FileInfo fileTmp in fileList)
                {
                    if (fileTmp.Extension == Utility.PlatformService.GetString(10176) && Path.GetExtension(fileTmp.Name) == Utility.PlatformService.GetString(10177))
                    {
                        string strVerTmp = Path.GetFileNameWithoutExtension(fileTmp.Name);
                        if (strVerTmp.Length == 6 && RegexHelper.IsIntNumeral(strVerTmp.Substring(1, 5)))
                        {
                            strVerTmp = strVerTmp.Substring(1);
                            if (!arrFiles.ContainsKey(strVerTmp))
                            {
                                arrFiles.Add(strVerTmp, fileTmp.Name);
                            }
                        }
                    }
                }

                if (arrFiles.Keys.Count <= 0)
                {
                    return true;
                }
                //获取卫检脚本集合
                arrFiles = arrFiles.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);

                bool blFlag = false;
                foreach (string key in arrFiles.Keys)
                {
                    UpdateDB(locVer, key, arrFiles[key], ref blFlag);
                    if (!blFlag)
                    {
                        CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10178) + arrFiles[key] + Utility.PlatformService.GetString(10183)), Utility.PlatformService.GetString(10178));
                        break;
                    }
                    if (key == Utility.PlatformService.GetString(10184))
                    {
                        UpdateSbxt171101();
                    }
                }

                return blFlag;

            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// The declaration-system (申报系统) update that goes with the 171101 database script; its
        /// statement is a hidden text of the product, as all the statements of this piece are.
        /// </summary>
        private int UpdateSbxt171101()
        {
            // Returns the ExecuteSql count; RunScript ignores it.
            return PlatformProcessing.commonDataOperate.ExecuteSql(UpdateSQL.Sbxt171101);
        }

        /// <summary>
        /// 判断 whether an already applied script file may be removed: true when the file exists and is an
        /// upgrade script in the form UpdateDB_XX reads (DBversion and UpMode elements), and, when a
        /// version is given, its UpMode equals it (the check UpdateDB_XX makes).
        /// </summary>
        private bool UpdateDB_PD(string xmlPath, string version)
        {
            try
            {
                // A missing file gives false, so UpdateDB skips the delete.
                if (!File.Exists(xmlPath))
                    return false;
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(xmlPath);
                System.Xml.XmlNode dbVersion = xmlDoc.DocumentElement.SelectSingleNode("DBversion");
                System.Xml.XmlNode upMode = xmlDoc.DocumentElement.SelectSingleNode("UpMode");
                if (dbVersion == null || upMode == null)
                    return false;
                // An empty or null version accepts any file that has both elements. Otherwise
                // UpMode's text must match exactly, including case.
                return string.IsNullOrEmpty(version) || upMode.InnerText.Equals(version);
            }
            catch (Exception exp)
            {
                // Unreadable XML or a load failure is logged and treated as false, so UpdateDB
                // keeps the file.
                CommonFunctions.WriteExceptionLog(exp, "UpdateDB_PD[PlatformProcessing]");
                return false;
            }
        }

        /// <summary>
        /// 升级检查
        /// </summary>
        /// <param name="xmlName"></param>
        /// <param name="xmlPath"></param>
        /// <param name="upComplete"></param>
        public void UpdateDB(string locVer, string xmlName, string xmlPath, ref bool upComplete)
        {
            try
            {
                // xmlName is the key from RunScript. Leading 'v' characters are trimmed and the
                // text under 10177 is removed before the version is parsed.
                string ver = xmlName.TrimStart(new char[] { 'v' }).Replace(Utility.PlatformService.GetString(10177), "");
                // System.Version needs at least major.minor. A string it cannot parse throws and
                // lands in the catch, which sets upComplete false and stops RunScript's loop.
                Version loc = new Version(locVer);
                Version db = new Version(ver.Replace(Utility.PlatformService.GetString(10184), "").Replace(Utility.PlatformService.GetString(10187), ""));
                CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10257)), Utility.PlatformService.GetString(10178));
                // When the local version is older than the script's, the script is applied and
                // upComplete is left for UpdateDB_XX to set; the log lines on either side bracket
                // that step. For example, local 1.2 against script 1.3 compares below zero, so the
                // script is applied.
                if (loc.CompareTo(db) < 0)
                {
                    bool isOK = false;
                    UpdateDB_XX(locVer, ver, xmlPath, ref isOK, ref upComplete);
                    CommonFunctions.WriteExceptionLog(new Exception(Utility.PlatformService.GetString(10258)), Utility.PlatformService.GetString(10178));
                    return;
                }
                // A script at or below the local version is never rerun. While online, it is only
                // marked complete and its file is kept.
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == ETRIMP_Common.CommonEnum.LoginStatus.Online)
                {
                    upComplete = true;
                    return;
                }
                // Offline, the file is deleted only if UpdateDB_PD confirms it is a readable
                // upgrade script; otherwise it is marked complete and left in place.
                if (!this.UpdateDB_PD(xmlPath, ""))
                {
                    upComplete = true;
                    return;
                }
                // xmlPath holds the bare file name from RunScript, so the existence checks and the
                // delete resolve against the process's current directory.
                if (File.Exists(xmlPath))
                {
                    File.Delete(xmlPath);
                }
                upComplete = true;
            }
            catch (Exception exp)
            {
                // Any failure, such as a failed delete or version parse, reports the script as
                // incomplete, so RunScript stops at this script.
                upComplete = false;
                CommonFunctions.WriteExceptionLog(exp, Utility.PlatformService.GetString(10188));;
            }
        }

        #endregion



    }
}
