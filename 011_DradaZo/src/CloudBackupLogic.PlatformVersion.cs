/*
 * Pulls company data and document files down from the cloud platform and records the client's
 * version state in the local company table. Most methods first get the platform configuration from
 * the ReadPlatformConfig singleton, reading settings only when no cached object exists. They then
 * pass the work to helpers such as CloudRestoreDataLogic, InfoTableUpdateProcess, CloudFiles and
 * PlatformProcessing. Exceptions are caught inside each method, so callers see false, -1 or
 * nothing rather than an error. DownQYXX wraps GetCloudQyxx, and GetQyTyBz reads back the qy_tybz
 * and qy_dbver columns of t_platform_qyxx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_Common;
using static Entities.PlatFormEntities.SystemInfoEntities;
using EvmeBex;
using Entities;
using ETRIMP_BusinessLogic;
using Entities.PlatFormEntities;
using System.IO;
using ETRIMP_InterfaceClassLibraryLogic;
using Aliyun.OpenServices.OpenStorageService;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region 属性
        /// <summary>
        /// 缓冲区大小，可以根据需要和客户端的网络状况，对该值进行调整
        /// </summary>
        private int BLOCK_SIZE = OSSParam.Pragma_Cache_Size;

        #endregion

        #region  公共方法

        /// <summary>
        /// 从云平台传输企业信息覆盖企业信息表 
        /// </summary>
        public bool GetCloudQyxx()
        {
            // Starts as false and becomes true only after every returned table has been written
            // without an exception.
            bool flagResult = false;
            try
            {
                DataSet _ds = new DataSet();
                CloudRestoreDataLogic _LogicLib = new CloudRestoreDataLogic();
                string _strTableName = "";
                //开始从云平台传输企业库数据
                _ds = _LogicLib.GetCloudDatatableByTableName(PlatformOperate.QYXX_TABLE, ref _strTableName);
                // The helper reports through the ref argument which table it actually returned,
                // and this compares it with the lowercase form of QYXX_TABLE. Any other name,
                // including one that differs only in case, yields false and nothing is written.
                if (_strTableName == PlatformOperate.QYXX_TABLE.ToLower())
                {
                    if (_ds != null && _ds.Tables.Count > 0)
                    {
                        // Every table in the DataSet is written to the same QYXX_TABLE target, one
                        // UpdateInfoDbContent call each. A new InfoTableUpdateProcess is created
                        // per table.
                        for (int dsi = 0; dsi < _ds.Tables.Count; dsi++)
                        {
                            //云平台配置数据下传
                            InfoTableUpdateProcess _updateProcess = new InfoTableUpdateProcess();
                            _updateProcess.UpdateInfoDbContent(_ds.Tables[dsi], PlatformOperate.QYXX_TABLE);
                        }
                        // Reached only when the DataSet is non-null and has at least one table. A
                        // matching name with a null or empty DataSet leaves the result false.
                        flagResult = true;
                    }
                }
                else
                {
                    flagResult = false;
                }
            }
            catch (Exception exp)
            {

                // Unlike the methods below, this failure is not logged; the caller only sees
                // false.
                flagResult = false;
            }
            return flagResult;
        }

        /// <summary>
        /// 查询云平台评估中机构是否已经下发
        /// </summary>
        public bool GetCloudPgUuint(string shxy_no, string cpcode)
        {
            bool flagResult = false;
            try
            {
                DataSet _ds = new DataSet();
                CloudRestoreDataLogic _LogicLib = new CloudRestoreDataLogic();
                string _strTableName = "";
                // shxy_no and cpcode are passed as filters for the evaluation-unit table lookup.
                _ds = _LogicLib.GetCloudDatatableByTableName(PlatformOperate.FORCLOUD_PGDLR_TABLE, ref _strTableName, shxy_no, cpcode);
                if (_strTableName == PlatformOperate.FORCLOUD_PGDLR_TABLE.ToLower())
                {
                    // Only the presence of a table is checked, not its rows, so a returned table
                    // with zero rows still gives true.
                    if (_ds != null && _ds.Tables.Count > 0)
                    {
                        flagResult = true;
                    }
                }
                else
                {
                    flagResult = false;
                }
            }
            catch (Exception exp)
            {

                flagResult = false;
            }
            return flagResult;
        }

        public bool UpdateNewVersionToDeclearPlatform(string shxy_no)
        {

            bool flagResult = false;
            try
            {
                bool isFTPVersion = false;  //是否为FTP版本
                string strSql = "";
                string _uuid = System.Guid.NewGuid().ToString();

                SystemConfigurationEntity sysConfigEt = new SystemConfigurationEntity();
                CaldaNia.ReadPlatformConfig rpc = CaldaNia.ReadPlatformConfig.getInstance();
                // The cached configuration object is reused when present; otherwise
                // ReadSysConfigSet(true) loads it.
                if (rpc.getPlatformConfigObject() == null)
                {
                    //读取申报平台配置
                    sysConfigEt = rpc.ReadSysConfigSet(true);
                }
                else
                {
                    sysConfigEt = rpc.getPlatformConfigObject();
                }


                // The FTP branch needs both conditions: CloudApp must equal the FTP style and
                // IsFTPupdateDownLoad must return true. Otherwise the version string is built from
                // the version info files instead.
                if (sysConfigEt.CloudApp == (int)Entities.PlatFormEntities.CloudInfo.CloudAppStyle.FTP)
                {
                    ETRIMP_DownUpCenter.FinDatFileClass _finDatFileClassLib = new ETRIMP_DownUpCenter.FinDatFileClass();
                    if (_finDatFileClassLib.IsFTPupdateDownLoad())
                    {
                        isFTPVersion = true;
                    }
                }

                //修改该单位版本标识
                strSql = ReloadSqlText.UpdateSqlText(ReloadSqlText.UPDATE_QY_TYBZ, shxy_no);
                // The flag update runs before the version string is built. If a later step throws,
                // this statement has already been applied even though the method returns false.
                EvmeBex.DataOperate _do = new EvmeBex.DataOperate();
                if (_do != null)
                {
                    _do.QueryData(strSql);
                }

                if (isFTPVersion)
                {
                    //修改该单位最新数据库版本
                    //整理数据库文件内容信息
                    DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    // Directory.GetFiles throws if the database directory is missing. That lands
                    // in the catch block, after the flag update has already run.
                    string[] dbFiles = Directory.GetFiles(System.IO.Path.Combine(dirInfo.FullName, PlatformOperate.ETRIMPDB_DIRECTORYNAME));
                    string _dbname = ""; string _dbver = "";
                    for (int i = 0; i < dbFiles.Length; i++)
                    {
                        //db文件
                        FileInfo fInfo = new FileInfo(dbFiles[i]);
                        // Files that fail the Verify check against the configured Cpcode are
                        // skipped and contribute no version.
                        if (!FileLeak.CreateInstance().Verify(dbFiles[i], sysConfigEt.Cpcode))
                        {
                            //跳过该文件不进行数据库管理工作,该数据库文件枚称被篡改
                            continue;
                        }

                        string dbVer2 = LiteDBHelper.LiteDBUtil.GetVersion(dbFiles[i]);
                        // Files with an empty version are ignored. The first non-empty version
                        // becomes "-v", and the second is appended as ",-v" before the loop stops.
                        // For example, versions 3, 5 and 7 give "-3,-5", and the third file is
                        // never read. When no file yields a version, an empty string is written.
                        if (!String.IsNullOrEmpty(dbVer2))
                        {
                            if (String.IsNullOrEmpty(_dbver))
                            {
                                _dbver = "-" + dbVer2;
                            }
                            else
                            {
                                _dbver += ",-" + dbVer2;
                                break;
                            }
                        }
                    }

                    strSql = ReloadSqlText.UpdateSqlText(ReloadSqlText.UPDATE_QY_DBVER, shxy_no, _dbver);
                }
                else
                {
                    //修改该单位最新数据库版本
                    //整理数据库文件内容信息
                    DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                    // In the non-FTP path, the paths of the version info files under the base
                    // directory are gathered, and ResolveDbvers turns them into the version
                    // string.
                    List<string> _dbVerInfoList = GetDecSysConfigInfo.GetDbVerInfoFilesPath(dirInfo.FullName);
                    string _dbVerStr = JsonOperate.ResolveDbvers(_dbVerInfoList);
                    strSql = ReloadSqlText.UpdateSqlText(ReloadSqlText.UPDATE_QY_DBVER, shxy_no, _dbVerStr);
                }

                // A fresh DataOperate runs the version update as a separate statement from the
                // flag update.
                _do = new EvmeBex.DataOperate();
                if (_do != null)
                {
                    _do.QueryData(strSql);
                }
                flagResult = true;
            }
            catch(Exception ex)
            {
                // The exception message is logged to the CloudBackup log, then false is returned.
                string hdfw = "";
                hdfw += "云端备份模块备份异常| " + "方法名:更新企业端数据|未知信息：  " + ex.Message;
                CommonFunctions.WriterLog(hdfw, "CloudBackup");
                flagResult = false;
            }


            return flagResult;
        }

        #region 下发企业信息
        /// <summary>
        /// 下发企业信息
        /// </summary>
        /// <returns></returns>
        public bool DownQYXX()
        {
            bool flagResult = false;
            try
            {
                // The configuration is loaded before the transfer starts, so a failure here is
                // logged and returns false without contacting the cloud.
                SystemConfigurationEntity sysConfigEt = new SystemConfigurationEntity();
                CaldaNia.ReadPlatformConfig rpc = CaldaNia.ReadPlatformConfig.getInstance();
                if (rpc.getPlatformConfigObject() == null)
                {

                    //读取申报平台配置
                    sysConfigEt = rpc.ReadSysConfigSet(true);
                }
                else
                {
                    sysConfigEt = rpc.getPlatformConfigObject();
                }

                //传输企业信息
                CloudBackupLogic _logicLib = new CloudBackupLogic();
                // The result of GetCloudQyxx is passed back, so DownQYXX reports true only when
                // the company info was written.
                flagResult = _logicLib.GetCloudQyxx();
            }
            catch(Exception ex)
            {
                // Failures that GetCloudQyxx catches itself are not logged here, because that
                // method returns false instead of throwing.
                string hdfw = "";
                hdfw += "云端备份模块备份异常| " + "方法名:下发企业信息|未知信息：  " + ex.Message;
                CommonFunctions.WriterLog(hdfw, "CloudBackup");
                flagResult = false;
            }


            return flagResult;
        }
        #endregion

        /// <summary>
        /// 查询企业端标志
        /// </summary>
        public void GetQyTyBz(string shxy_no, ref string qytybz,ref string qydbver)
        {
            // The SQL is built by concatenation. Single quotes in shxy_no are doubled, and null is
            // treated as an empty string.
            string _strSql = "select qy_tybz,qy_dbver from t_platform_qyxx where shxy_no='"+(shxy_no ?? "").Replace("'", "''")+"'";
            EvmeBex.DataOperate dataOp = new EvmeBex.DataOperate();
            DataSet ds = dataOp.QueryData(_strSql,"t_platform_qyxx");

            // When no row matches, the ref arguments keep the values the caller passed in. Only
            // the first matching row is used.
            if(ds.Tables[0].Rows.Count>0)
            {
                // Both values are trimmed. A database null converts to an empty string through
                // ToString.
                qytybz = ds.Tables[0].Rows[0]["qy_tybz"].ToString().Trim();
                qydbver = ds.Tables[0].Rows[0]["qy_dbver"].ToString().Trim();
            }
        }

        #endregion

        #region 私有方法

        #endregion

        #region 保存通行凭证云端备份操作
        /// <summary>
        /// 通行凭证云端备份操作
        /// </summary>
        public void BackupTxpz()
        {
            // Any exception from the backup is swallowed, so the caller gets no indication of
            // success or failure.
            try
            {
                PlatformProcessing _process = new PlatformProcessing();
                _process.BackupRestoreUpdateBgd();
            }
            catch
            {
                
            }
        }

        #endregion

        #region 保存通行凭证删除云端备份操作
        /// <summary>
        /// 通行凭证删除云端备份操作
        /// </summary>
        public int DeleteTxpzBackUp()
        {
            // Returns the value from DeleteJlhxData as is, or -1 when an exception occurs, so
            // callers can tell a thrown error from the helper's own results.
            int reVal = 0;
            try
            {
                PlatformProcessing _process = new PlatformProcessing();
                reVal = _process.DeleteJlhxData();
            }
            catch
            {
                reVal = -1;
            }

            return reVal;
        }

        #endregion

        #region 下发法律法规文件
        /// <summary>
        /// 下发文件
        /// </summary>
        public void GetCloudFlfgFilesByTableName(string tableName
                   , string ywzt, string cjnd, string yljgdm, string workNoteBook)
        {
            try
            {
                // Every failure in this method, including a configuration read error, is swallowed
                // without logging.
                SystemConfigurationEntity sysConfigEt = new SystemConfigurationEntity();
                CaldaNia.ReadPlatformConfig rpc = CaldaNia.ReadPlatformConfig.getInstance();
                if (rpc.getPlatformConfigObject() == null)
                {
                    sysConfigEt = rpc.ReadSysConfigSet(true);
                }
                else
                {
                    sysConfigEt = rpc.getPlatformConfigObject();
                }
                int restoreCount = 0;
                CloudFiles _cfClass = new CloudFiles();
                // tableName must equal the lowercase form of T_WMDA_FLFGZXB; any other value
                // returns without doing anything.
                if (tableName == PlatformOperate.T_WMDA_FLFGZXB.ToLower())
                {
                    // Files are placed under the FlfgPath taken from the platform configuration,
                    // and the helper reports its count through restoreCount.
                    _cfClass.CloudFlfgzxbFiles(tableName, workNoteBook, sysConfigEt.FlfgPath,ref restoreCount);
                }
            }
            catch(Exception exp)
            {

            }
        }

        /// <summary>
        /// 下发文件
        /// </summary>
        public void GetCloudJyaqFilesByTableName(string tableName
                   , string ywzt, string cjnd, string yljgdm, string workNoteBook)
        {
            try
            {
                // Same configuration lookup as above; all exceptions are swallowed silently.
                SystemConfigurationEntity sysConfigEt = new SystemConfigurationEntity();
                CaldaNia.ReadPlatformConfig rpc = CaldaNia.ReadPlatformConfig.getInstance();
                if (rpc.getPlatformConfigObject() == null)
                {
                    sysConfigEt = rpc.ReadSysConfigSet(true);
                }
                else
                {
                    sysConfigEt = rpc.getPlatformConfigObject();
                }

                int restoreCount = 0;
                CloudFiles _cfClass = new CloudFiles();
                // Only the lowercase T_WMDA_JYAQTPK name triggers a download, which goes to the
                // configured JyaqyPath.
                if (tableName == PlatformOperate.T_WMDA_JYAQTPK.ToLower())
                {
                    _cfClass.CloudJyaqzxbFiles(tableName, workNoteBook, sysConfigEt.JyaqyPath, ref restoreCount);
                }
            }
            catch(Exception exp)
            {

            }
        }

        /// <summary>
        /// 下发文件
        /// </summary>
        public void GetCloudDaszFilesByTableName(string tableName
                   , string ywzt, string cjnd, string yljgdm, string workNoteBook)
        {
            try
            {
                // Same configuration lookup; all exceptions are swallowed silently.
                SystemConfigurationEntity sysConfigEt = new SystemConfigurationEntity();
                CaldaNia.ReadPlatformConfig rpc = CaldaNia.ReadPlatformConfig.getInstance();
                if (rpc.getPlatformConfigObject() == null)
                {
                    sysConfigEt = rpc.ReadSysConfigSet(true);
                }
                else
                {
                    sysConfigEt = rpc.getPlatformConfigObject();
                }

                int restoreCount = 0;
                CloudFiles _cfClass = new CloudFiles();
                // Two separate checks follow. The archive table name downloads into DaszxPath, and
                // the lowercase T_WMDA_JYAQTPK name behaves like GetCloudJyaqFilesByTableName.
                if (tableName == PlatformOperate.T_WMDA_DASZYPK.ToLower())
                {
                    _cfClass.CloudDaszzxbFiles(tableName, workNoteBook, sysConfigEt.DaszxPath, ref restoreCount);
                }
                // Both downloads share the same restoreCount variable, so the helper's count from
                // the first call carries into the second when both run.
                if (tableName == PlatformOperate.T_WMDA_JYAQTPK.ToLower())
                {
                    _cfClass.CloudJyaqzxbFiles(tableName, workNoteBook, sysConfigEt.JyaqyPath, ref restoreCount);
                }

            }
            catch(Exception exp)
            {

            }
        }
        #endregion

    }
}
