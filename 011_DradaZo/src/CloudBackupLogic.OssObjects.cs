/*
 * Manages cloud object-storage backups: it uploads and deletes objects, clears old years from a
 * main and an auxiliary account, and requests the cloud account by posting company details read
 * from the database. It also writes a user setting into an XML config file, saves a password to a
 * file and to the database, prepares the local temp folder and builds upload keys. PutObject and
 * DeleteObjects each rebuild the shared ossClient field from the dto credentials, through webProxy
 * when it has an address, so the field holds the client of the latest call. Storage results are
 * integer codes: 0 on success, -87 when the storage error code equals OSSParam.Flzl_NotExitCode,
 * and -89 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aliyun.OpenServices;
using Aliyun.OpenServices.OpenStorageService;
using System.Xml;
using System.Web;
using System.Net;
using System.IO;
using System.Data;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using EvmeBex;

namespace DradaZo
{
    /// <summary>
    /// ETRIMP系统云备份业务类 
    /// 实现客户端备份文件到云端
    /// </summary>
    public partial class CloudBackupLogic
    {
        #region 删除文件
        /// <summary>
        /// 删除文件 根据2年保存设置 按年进行清理文件
        /// </summary>
        /// <param name="dto">云服务访问类</param>
        /// <param name="yearList">年份集合 </param>
        /// <param name="delF">删除的文件数</param>
        /// <returns></returns>
		private int DeleteFlzlObjects(OSSAccessDto dto, List<string> yearList, int delF)
		{
			// Stays 0 when the loop runs no iterations, and otherwise holds the code of the last
			// main-account delete. Only this main-account code is returned; auxiliary-account
			// outcomes are only logged.
			int result = 0; //0删除成功、-87云账号不存在、-89失败
			try
			{
				OSSAccessDto bakdto = null;
				int bakresult = -1; //0删除成功、-87云账号不存在、-89失败
				// The auxiliary account is checked only when IsNeedFlzl is set. Otherwise
				// bakresult stays -1, and only the main account is cleared.
				if (GlobalSystemParam.IsNeedFlzl)
				{
					try
					{
						// The first list element is read as the access code and the account comes
						// back through bakdto. A parse or call failure is logged, and bakresult is
						// set to -1 so auxiliary cleanup is skipped.
						List<object> checkList = new RiskControlBizLogic().CheckCloudAccess(FjType.FLZL, out bakdto);
						bakresult = int.Parse(checkList[0].ToString());
					}
					catch (Exception bakex)
					{
						bakresult = -1;
						CommonFunctions.WriteExceptionLog(bakex, string.Format(OSSParam.BatchResultMsg, bakresult));
					}
				}
				string key = string.Empty;
				// Clears years from the start of the list, running Count - delF + 1 times.
				// Example: five years with delF 2 gives i = 0..3, so four years are cleared. When
				// delF exceeds Count, nothing is cleared and 0 is returned.
				for (int i = 0; i < yearList.Count - delF + 1; i++)
				{
					// Key for the main account: login code, the split string, the year, then Dir.
					key = GlobalSystemParam.Cpcode + OSSParam.DirSplit + yearList[i] + OSSParam.Dir;
					//先清除主账号数据
					result = DeleteObjects(dto, key);
					// The first main-account failure stops the whole loop, and its code becomes
					// the result.
					if (result != 0)
					{
						break;
					}
                    //清除辅助账号数据
                    if (bakresult == 0)
                    {
                        // Auxiliary failures are logged here and never reach result. A nonzero
                        // bakresult left by a failed year also makes the check above false for
                        // every later year.
                        try
                        {
                            List<string> strBakList = new List<string>();
                            object[] listArgs = new object[1];

                            // Search prefix: credit number / FLZL / year / split, used both to
                            // list the year's subfolders and as the base of each delete key.
                            string strSearch = SysInformation.SysInfo.Shxy_no + OSSParam.DirSplit + FjType.FLZL + OSSParam.DirSplit + yearList[i] + OSSParam.DirSplit; 

                            // The list travels through listArgs, and the filled list is read back
                            // from listArgs[0] once GetObjectList returns 0.
                            listArgs[0] = strBakList;
                            //获取该年下用户子目录
                            bakresult = GetObjectList(bakdto, strSearch, listArgs);
                            if (bakresult == 0)
                            {
                                strBakList = (List<string>)listArgs[0];
                                foreach (string subCpCode in strBakList)
                                {
                                    //循环删除每个用户子目录下数据
                                    string strBakClear = Path.Combine(strSearch,subCpCode.ToLower().Contains(OSSParam.Dir) ? subCpCode : subCpCode + OSSParam.Dir);
                                    bakresult = DeleteObjects(bakdto, strBakClear);
                                    // Stops the subfolders of this year at the first failed
                                    // delete.
                                    if (bakresult != 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception bakex)
                        {
                            CommonFunctions.WriteExceptionLog(bakex, string.Format(OSSParam.BatchResultMsg, bakresult));
                        }
                    }
				}
			}
			catch (Exception ex)
			{
				// Any unexpected error in the main loop turns the result into -89, even after some
				// years were already cleared.
				result = -89;
				CommonFunctions.WriteExceptionLog(ex, string.Format("清理文件失败 ‘{0}’", result));
			}
			return result;
		}
        #endregion

        #region 上传
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="dto">云服务访问类</param>
        /// <param name="localFilePath">本地文件路径</param>
        /// <param name="fileKey">key标识文件名称 登陆账号/年份/月份/地税机关代码/流水号/文件</param>
        /// <returns></returns>
        public int PutObject(OSSAccessDto dto, string localFilePath, string fileKey)
        {
            // 0 upload succeeded, -87 cloud account does not exist, -89 failure.
            int result = 0; //0登陆上传成功、-87云账号不存在、-89失败
            ClientConfiguration conf = null;
            #region 判断是否使用代理服务器
            // With a proxy address, the Uri overload with a ClientConfiguration carrying the proxy
            // host and port is used; otherwise the plain string endpoint overload is used.
            if (webProxy.Address != null)
            {
                conf = new ClientConfiguration();
                conf.ProxyHost = webProxy.Address.Host;
                conf.ProxyPort = webProxy.Address.Port;
                ossClient = new OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret
                    , dto.credentials.securityToken, conf);
            }
            else
            {
                ossClient = new OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret
                    , dto.credentials.securityToken);
            }
            #endregion
            try
            {
                //使用断点续传
                FileStream fs = File.Open(localFilePath, FileMode.Open);
                // The finally block closes the stream even when the upload throws. A failure in
                // File.Open itself lands in the outer catch as -89.
                try
                {
                    ObjectMetadata objectMeta = new ObjectMetadata();
                    // The same OSSParam header constants are attached to every upload, whatever
                    // the file.
                    objectMeta.AddHeader(OSSParam.ContentMD5Head, OSSParam.ContentMD5Val);
                    //set content type based on file extension
                    objectMeta.AddHeader(OSSParam.ContentTypeKey, OSSParam.ContentTypeVal);

                    // Resumable upload into the bucket named by the credentials, stored under
                    // fileKey.
                    ossClient.ResumablePutObject(dto.credentials.bucketName, fileKey, fs, objectMeta);
                }
                finally
                {
                    //明确的关闭
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            catch (OssException ex)
            {
                // The storage service's error code decides between -87 and -89, and the code is
                // also written to the log.
                if (OSSParam.Flzl_NotExitCode.Equals(ex.ErrorCode))
                {
                    result = -87;
                }
                else
                {
                    result = -89;
                }
                CommonFunctions.WriteExceptionLog(ex, string.Format("{0}:{1}", OSSParam.ExceptionHead, ex.ErrorCode));
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("{0}‘{1}’", OSSParam.ExceptionHead, result));
            }
            return result;
        }

        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="fileKey"></param>
        /// <returns></returns>
        public int DeleteObjects(OSSAccessDto dto, string fileKey)
        {
            int result = 0; //0删除成功、-87云账号不存在、-89失败
            ClientConfiguration conf = null;
            #region 判断是否使用代理服务器
            if (webProxy.Address != null)
            {
                conf = new ClientConfiguration();
                conf.ProxyHost = webProxy.Address.Host;
                conf.ProxyPort = webProxy.Address.Port;
                ossClient = new OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken, conf);
            }
            else
            {
                ossClient = new OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken);
            }
            #endregion
            try
            {
                // Removes the object stored under exactly this key.
                ossClient.DeleteObject(dto.credentials.bucketName, fileKey);
            }
            catch (OssException ex)
            {
                if (OSSParam.Flzl_NotExitCode.Equals(ex.ErrorCode))
                {
                    result = -87;
                }
                else
                {
                    result = -89;
                }
                CommonFunctions.WriteExceptionLog(ex, string.Format("{0}:{1}", OSSParam.ExceptionHead, ex.ErrorCode));
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("{0}‘{1}’", OSSParam.ExceptionHead, result));
            }
            return result;
        }
        #endregion

        #region 获取云账号
        /// <summary>
        /// 获取云账号
        /// </summary>
        /// <returns>List<object>：返回云账号及上次上传登陆账号</returns>
        public List<object> BackAccess()
        {
            // On success, holds whatever FetchAccessInfo parses from the response; otherwise an
            // error code followed by null.
            List<object> values = new List<object>();
            try
            {
                string cpinfo = string.Empty;
                string hql = string.Empty;

                using (DataSet ds = QueryDataSet(OSSParam.Cloud_CompHql, hql))
                {
                    // Only the first row of the first table is used. With no rows the result is
                    // -88 (cloud backup not enabled) and null.
                    if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        //主账户
                        UserInfoDto dto = new UserInfoDto();
                        dto.userName = GlobalSystemParam.Cpcode;
                        dto.nsrdjNo = ds.Tables[0].Rows[0]["NSRDJ_NO"].ToString();
                        dto.swcode = ds.Tables[0].Rows[0]["SWJG_DM"].ToString();
                        dto.accNo = ds.Tables[0].Rows[0]["NSRMC"].ToString();
                        dto.shxyNo = ds.Tables[0].Rows[0]["ICA_NO"].ToString();
                        dto.upload = OSSParam.Eip_A;
                        dto.oldCpCode = "";
                        dto.password = SysInformation.SysCfgInfo.CloudApp.Password;
                        // An empty NSRZT_DM marks the company with OSSParam.UnorgKey instead.
                        if (string.IsNullOrEmpty(ds.Tables[0].Rows[0]["NSRZT_DM"].ToString()))
                        {
                            dto.qylx = OSSParam.UnorgKey; //非法定单位标识
                        }
                        else
                        {
                            dto.qylx = ds.Tables[0].Rows[0]["NSRZT_DM"].ToString();
                        }

                        //获取客户端当前登陆账户在配置文件中存储的值
                        using (DataSet dt = LoadCloudRecord())
                        {
                            // oldCpCode is taken from the stored record only when its UserName
                            // equals the current login code; otherwise it stays empty.
                            if (dt != null && dt.Tables[0] != null && dt.Tables[0].Rows.Count > 0)
                            {
                                if (dto.userName == dt.Tables[0].Rows[0]["UserName"].ToString())
                                {
                                    dto.oldCpCode = dt.Tables[0].Rows[0]["OldCpCode"].ToString();
                                }
                            }
                        }
                        // Posts the company details to the account service and turns the reply
                        // into the returned list.
                        cpinfo = PostToCloud(dto, OSSParam.GetCloudAccount);
                        values = FetchAccessInfo(cpinfo);
                    }
                    else
                    {
                        values.Add(-88); //客户端不启用云备份服务
                        values.Add(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception appends -89 and null, so callers still find a code at the first
                // position.
                values.Add(-89); //调用CAS应用接口无返回值
                values.Add(null);
                CommonFunctions.WriteExceptionLog(ex, string.Format(OSSParam.BackCloudErr, -89));
            }
            return values;
        }
        #endregion

        #region 更新配置文件
        /// <summary>
        /// 更新配置文件
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void UpdateAppConfigXml(string key, string value)
        {
            XmlDocument xml = null;
            XmlNode state = null;
            XmlNode xnUser = null;
            XmlNode node = null;
            XmlNode valueNode = null;
            try
            {
                string appBase = OSSParam.AppBase + OSSParam.GetApplicationPath;
                xml = new XmlDocument();
                state = null;
                // An existing config file is loaded and its Applications node selected; otherwise
                // a fresh Applications element is created.
                if (CommonFunctions.CheckFileExist(appBase))
                {
                    xml.Load(appBase);
                    state = (XmlNode)xml.SelectSingleNode(OSSParam.Applications);
                }
                else
                {
                    xml.CreateNode(XmlNodeType.Element, OSSParam.Empty, OSSParam.Eip_AppSettings, OSSParam.Empty);
                    state = (XmlNode)xml.CreateElement(OSSParam.Applications);
                }
                // Each call appends a new user-setting element holding key and value, so repeated
                // calls with the same key add further entries instead of replacing one.
                xnUser = (XmlNode)xml.CreateElement(OSSParam.Eip_UserSettings);
                node = (XmlNode)xml.CreateElement(OSSParam.Setting);
                node.InnerText = key;
                valueNode = (XmlNode)xml.CreateElement(OSSParam.Value);
                valueNode.InnerText = value;
                xnUser.AppendChild(node);
                xnUser.AppendChild(valueNode);
                state.AppendChild(xnUser);
                xml.AppendChild(state);
                // Writes the file back; failures are only logged, and the caller gets no signal.
                xml.Save(appBase);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, OSSParam.UpdateConfigAppSettingErr);
            }
        }
        #endregion

        #region 清理临时文件及配置文件

        /// <summary>
        /// 清理cloud文件夹下所有文件，该方法为网页关闭、退出登录时调用
        /// </summary>
        public void ClearTempFloder()
        {
            string dir = string.Empty;
            // GetTempFloderPath creates the folder if it is missing.
            dir = GetTempFloderPath();
            if (CommonFunctions.DirectoryExist(dir))
            {
                CommonFunctions.ClearDirecoty(dir, true);
            }
        }

        #endregion

        #region 保存云账号密码
        /// <summary>
        /// 写入用户个人配置文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="strCloudPwd"></param>
        /// <returns></returns>
        public bool SaveCloudPwdToTxt(string path, string strCloudPwd)
        {
            try
            {
                // Takes the text before the last backslash as the folder. A path without a
                // backslash makes Substring throw, which is logged and returns false.
                string dir = path.Substring(0, path.LastIndexOf("\\"));
                if (!CommonFunctions.DirectoryExist(dir))
                {
                    CommonFunctions.CreatDir(dir);
                }
                // FileMode.Create replaces any existing file, so only the latest password is kept.
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(strCloudPwd);
                sw.Flush();
                sw.Close();
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, OSSParam.SaveCloudPwdErr + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 更改云账号密码后需要调用此方法
        /// </summary>
        public int UpdateCloudPW(string pw)
        {
            int result = 0;
            // A null password becomes empty, and single quotes are doubled so the value stays
            // inside the SQL string literal.
            string hqlCloudPW = string.Format(OSSParam.UpdateCloudPWHql, (pw ?? string.Empty).Replace("'", "''"));
            // Returns whatever ExecuteNonQueryBySql returns, unchanged.
            result = dataOperate.ExecuteNonQueryBySql(hqlCloudPW);
            return result;
        }
        #endregion

        #region 获取云备份文件临时目录
        /// <summary>
        /// 获取云备份文件临时目录
        /// </summary>
        /// <returns></returns>
        public string GetTempFloderPath()
        {
            string strPath = String.Empty;
            try
            {
                // Folder = directory of the user config file, then AppBaseName, then Dir, created
                // when missing. If an error occurs before the path is built, an empty string is
                // returned; if creating the folder fails, the path is returned anyway.
                strPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Configer.UserConfigFile), OSSParam.AppBaseName), OSSParam.Dir);
                if (!CommonFunctions.DirectoryExist(strPath))
                {
                    CommonFunctions.CreatDir(strPath);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, OSSParam.TempFloderPathErr);
            }
            return strPath;
        }
        #endregion

        #region 计算上传备份文件Key
        /// <summary>
        /// 根据登陆账号 年月目录计算Key
        /// </summary>
        /// <param name="cpcode">登陆账号</param>
        /// <returns>上传备份文件Key</returns>
        private string FormatSysInfoText(string cpcode, string dirTax = "")
        {
            string key = string.Empty;
            string keyFormatter = "";
            // The YB declaration type formats with OSSParam.Empty; every other type uses
            // OSSParam.KeyFormatter.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.YB)
            {
                keyFormatter = OSSParam.Empty;
            }
            else
            {
                keyFormatter = OSSParam.KeyFormatter;
            }
            // Without a supplied directory, the current date and time formatted with KeyDateFormat
            // is used.
            if (string.IsNullOrEmpty(dirTax))
            {
                DateTime dt = DateTime.Now;
                dirTax = dt.ToString(OSSParam.KeyDateFormat);
            }
            // Format arguments: {0} the passed login code, {1} the global Cpcode, {2} the date
            // directory, {3} the current system version.
            key = string.Format(keyFormatter, cpcode, GlobalSystemParam.Cpcode, dirTax, OSSParam.CurrSysVersion);
            return key;
        }

        #endregion
    }
}
