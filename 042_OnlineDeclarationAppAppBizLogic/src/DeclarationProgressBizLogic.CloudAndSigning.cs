/*
 * Supplies the declaration logic's database lookups, a cloud download path and a per-file signing
 * step. The lookups build SQL text with EscapeSqlValue and run it through dataOperate or
 * dataOperationFunctions. DownloadFileFromOss gets a temp folder from GetTempAIFloderPath, empties
 * it, gets an OSSAccessDto from CheckCloudAccess and only then passes that dto to
 * DownLoadFileFromCloud. SignFile works on a copy of a data file: it decodes and unzips the copy,
 * has Crypt_SignData append to each extracted file a signature looked up by that file's MD5 in the
 * supplied dictionary, then rezips and re-encodes the copy and writes it back over the original.
 * Failures are logged and returned as false, null, an empty value or a nonzero code rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using Entities.YCSBEntities;
using ETRIMP_Common;
using System.IO;

using ETRIMP_BusinessLogic;
using Newtonsoft.Json;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Xml;
using System.Security.Cryptography;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// 申报单保存后更新后台数量(和申请相关的提交、撤消要减、草稿不改变数量、修改刷新提醒)
        /// </summary>
        /// <param name="count"></param>
        /// <param name="ycsblsh_ID"></param>
        /// <returns></returns>
        public int Update_bktgYdCount(string count,string ycsblsh_ID)
        {
             // Targets only the row tied to the newest YCSBLSH record (highest rowid) with that
             // A0_287_1 value and writes the count text into ZLZT unchanged; if no such record
             // exists the subquery yields nothing and no row is updated.
             string sql = "UPDATE YCSB_BKTGYDGL SET ZLZT='"+EscapeSqlValue(count)+"'  where YCSBLSH_ID=(Select TOP 1 YCSBLSH_ID From YCSBLSH  where A0_287_1='" + EscapeSqlValue(ycsblsh_ID) + "' order By rowid desc) ";
             // The UPDATE goes through db_delete, and its return value is passed back unchanged as
             // the method result.
             return dataOperate.db_delete(sql);
        }
        /// <summary>
        /// //获取根据业务类型序号最新的申报单序号
        /// </summary>
        /// <param name="ywlx"></param>
        /// <returns></returns>
        public string GetMaxSbym(string ywlx,string where="")
        {
            string sql = "SELECT TOP 1 A0_287_1 FROM  YCSBLSH with (nolock)  INNER JOIN YCSBJBXX ON YCSBJBXX.YCSBLSH_ID=YCSBLSH.YCSBLSH_ID where YWLX='"+EscapeSqlValue(ywlx)+"'";
            // The optional where text is appended right after the YWLX condition with no
            // separator, so it must begin with its own connector, for example " AND ...".
            if (!string.IsNullOrEmpty(where))
            {
                sql+= where;
            }
            // Newest ADDTIME first, so TOP 1 yields the declaration number of the latest record
            // for this business type.
            sql += " ORDER BY YCSBLSH.ADDTIME DESC";
            string ret = "";
            // A null result means no row matched and yields an empty string; otherwise trailing
            // blanks are trimmed from the value.
            object retnull = dataOperate.GetResultForObject(sql);
            if (retnull == null)
            {
                ret = "";
            }
            else
            {
                ret = retnull.ToString().TrimEnd();
            }

            return ret;
        }
        /// <summary>
        /// //获取根据业务类型序号最新的申报单最近一次申报时间
        /// </summary>
        /// <param name="ywlx"></param>
        /// <returns></returns>
        public string GetMaxAddTime(string ywlx,string where="")
        {
            // max() already reduces all matching rows to a single value, so unlike GetMaxSbym no
            // ORDER BY is needed; the where text is appended in the same raw way.
            string sql = "SELECT TOP 1 max(YCSBLSH.ADDTIME) FROM  YCSBLSH with (nolock)  INNER JOIN YCSBJBXX ON YCSBJBXX.YCSBLSH_ID=YCSBLSH.YCSBLSH_ID where YWLX='" + EscapeSqlValue(ywlx) + "'";
            if (!string.IsNullOrEmpty(where))
            {
                sql += where;
            }
            string ret = "";
            object retnull = dataOperate.GetResultForObject(sql);
            if (retnull == null)
            {
                ret = "";
            }
            else
            {
                // Unlike GetMaxSbym, the value is not trimmed; its text format is whatever the
                // returned object's ToString produces.
                ret = retnull.ToString();
            }
            return ret;
        }
        /// <summary>
        /// Returns the partner key of lcid, which is the first other key mapped to the same value.
        /// Example: with {A: t1, B: t1} and lcid "a", A is found, its value is t1, and B is
        /// returned. If lcid is not a key or no other key shares its value, the incoming tabType
        /// comes back, with null turned into "".
        /// </summary>
        public string GetTabTypeOnLcid(Dictionary<string, string> ycsbYwlxLCIDEnumDic, string lcid, string tabType)
        {
            string retTabTypeOnLCID;
            try
            {
                // Lookups use the upper-cased lcid, so a match needs the dictionary keys to be
                // stored in upper case.
                if (ycsbYwlxLCIDEnumDic.ContainsKey(lcid.ToUpper()))
                {
                    retTabTypeOnLCID = ycsbYwlxLCIDEnumDic[lcid.ToUpper()];
                    foreach (KeyValuePair<string, string> dicValue in ycsbYwlxLCIDEnumDic)
                    {
                        if (dicValue.Key != lcid.ToUpper() && dicValue.Value == retTabTypeOnLCID)
                        {
                            tabType = dicValue.Key;
                            break;
                        }
                    }
                }
                tabType = (tabType != null ? tabType : "");

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DeclarationProgressBizLogic.cs-GetTabTypeOnLcid()方法出错");
                tabType = (tabType != null ? tabType : "");
            }
            return tabType;
        }

        /// <summary>
        /// 查询当前企业银行数字证书电子签章数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebSingedData()
        {
            // With no enabled business types, an empty dictionary is returned and the platform is
            // never called.
            Dictionary<string, object> returnDic = new Dictionary<string, object>();
            try
            {
                // A null list, which signals a query failure, is treated the same as an empty one.
                List<string> enabledYcsbIds = GetSingedEnableYcsbIDList(Resources.Dcl_Sub);
                if (enabledYcsbIds != null && enabledYcsbIds.Count > 0)
                {
                    WebCommQueryEntity queryEntity = new WebCommQueryEntity()
                    {
                        qyId = GlobalSystemParam.XTTSAISettings.qyId,
                        yhId = GlobalSystemParam.XTTSAISettings.yhId,
                        ywType = Resources.Dcl_Sub,
                        flag = "1",
                    };
                    returnDic = _platformProcessing.XtaiInstantMessaging(Resources.Dcl_Sub1, queryEntity);
                    // Only a reply that carries code is post-processed; a reply without code is
                    // returned exactly as received.
                    if (returnDic.ContainsKey("code"))
                    {
                        if (returnDic.ContainsKey("data"))
                        {
                            //按申报业务过滤
                            var queryRetEntityList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WebCommQueryRetEntity>>(returnDic["data"].ToString());
                            // Replaces the raw JSON in data with a typed list holding only the
                            // entries whose zzywlx is one of the enabled business types.
                            var webData = new List<WebCommQueryRetEntity>();
                            queryRetEntityList.ForEach(perData =>
                            {
                                if (enabledYcsbIds.Contains(perData.zzywlx))
                                {
                                    webData.Add(perData);
                                }
                            });
                            returnDic["data"] = webData;
                        }
                        else
                        {
                            // A reply with code but no data gets a message entry added from
                            // resources.
                            returnDic["message"] = Resources.Dcl_Sub2;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub3);
                // On an exception only code is overwritten, so any keys already copied from the
                // reply remain in the result.
                returnDic["code"] = Resources.Dcl_Sub4;
            }
            return returnDic;
        }

        /// <summary>
        /// 获取可使用的电子签章申报业务类型
        /// </summary>
        /// <param name="ywlx">申报业务类型</param>
        /// <returns></returns>
        public List<string> GetSingedEnableYcsbIDList(string ywlx)
        {
            try
            {
                string sql = "";
                List<string> returnWebList = new List<string>();
                // Stand-alone installations use a resource query filtered on IsEnable; other
                // installations read YCSB_SelectSingedType filtered on IsWebEnable. Both queries
                // sort by YWLX, then zsfs.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.单机版)
                {
                    sql = Resources.Dcl_Sub5 + EscapeSqlValue(ywlx) + @"'   and IsEnable = 1 Order BY YWLX ,  zsfs  ";
                }
                else
                {
                    sql = @" Select  * from YCSB_SelectSingedType where ywlx = '" + EscapeSqlValue(ywlx) + @"' and IsWebEnable =1 Order BY YWLX ,  zsfs  ";
                }
                DataSet retDs = dataOperationFunctions.QueryDataSqlDs(sql);
                if (retDs != null && retDs.Tables.Count > 0 && retDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in retDs.Tables[0].Rows)
                    {
                        // Collects the column named by Resources.Dcl_Sub6 from every row. An empty
                        // result gives an empty list, while an exception gives null, so callers
                        // must handle both.
                        returnWebList.Add(dr[Resources.Dcl_Sub6].ToString());
                    }
                    return returnWebList;
                }
                else
                {
                    return returnWebList;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub7);
                return null;
            }
        }


        public string GetTempAIFloderPath()
        {
            string returnName = string.Empty;
            try
            {
                // The folder sits under the user's temp path and is created when missing; if an
                // exception occurs, whatever path was computed so far is still returned, which may
                // be empty.
                returnName = Path.Combine(Path.GetTempPath(), Resources.Dcl_Sub8);
                if (!Directory.Exists(returnName))
                {
                    Directory.CreateDirectory(returnName);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub9);
            }
            return returnName;
        }

        /// <summary>
        /// 文件上传前判断是否具备服务权限
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<object> CheckCloudAccess(string type,out OSSAccessDto dto)
        {
            // The list holds the service code followed by its message. An empty body or an
            // exception leaves only -89 in it. A nonzero GetHttpResponse code leaves the list
            // empty and dto null.
            List<object> rtn = new List<object>();
            dto = null;
            RCUserInfoDto userInfo = new RCUserInfoDto();
            userInfo.SHXY_NO = SysInformation.SysInfo.Shxy_no;
            userInfo.FOLDER = type.ToString();
            try
            {
                string httpUrl = ossHelper.GetHttpUrl(userInfo, Resources.Dcl_Sub10);
                int responseCode = 0;
                string httpResponseBody = string.Empty;
                responseCode = interfaceClassLibrary.GetHttpResponse(httpUrl,  out httpResponseBody);
                if (responseCode == 0)
                {
                    if (!string.IsNullOrEmpty(httpResponseBody))
                    {

                        // dto is only set when a body arrived, so callers must check the first
                        // list element before using dto.
                        dto = ossHelper.JsonDeserialize<OSSAccessDto>(httpResponseBody);

                        rtn.Add(dto.code);
                        rtn.Add(dto.message);
                    }
                    else
                    {
                        rtn.Add(-89);
                    }
                }
            }
            catch (Exception ex)
            {
                rtn.Add(-89);
                CommonFunctions.WriteExceptionLog(ex, string.Format(Resources.Dcl_Sub11, -89));
            }
            return rtn;
        }

        public int DownLoadFileFromCloud(OSSAccessDto dto, string filePath, string cloudFileName)
        {
            int result = 0;
            try
            {
                // The remote key is dto.folder, dto.filePath and the file name joined with no
                // separator added, so any separators must already be part of the dto values.
                result =ossHelper.HttpDownLoad(dto, filePath, dto.folder +dto.filePath+cloudFileName);
            }
            catch (Exception ex)
            {
                result = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format(Resources.Dcl_Sub12, result));
            }
            return result;
        }

        public Dictionary<string, object> JsonToDic(string msg)
        {
            // Converts a top-level JSON object into a dictionary; nested objects and arrays stay
            // as Newtonsoft token objects, not dictionaries.
            Dictionary<string, object> dic_ResqstJson = JsonConvert.DeserializeObject<Dictionary<string, object>>(msg);
            return dic_ResqstJson;
        }

        public bool DownloadFileFromOss(string fileName, out string filePath)
        {
            filePath = "";
            bool result = false;
            try
            {
                string logPath = GetTempAIFloderPath();
                if (string.IsNullOrEmpty(logPath))
                {
                    // Before this check passes, the folder contents are cleared by
                    // ClearAllLogFile, so any earlier download in it is lost.
                    return result;
                }
                //定义logPath下是否存在文件，若存在文件则清空文件夹
                LogHelper.ClearAllLogFile(logPath);
                //检验服务
                List<object> authList;
                OSSAccessDto dto;
                int responeCode = 0;
                authList = CheckCloudAccess(Resources.Dcl_Sub13, out dto);
                // If CheckCloudAccess returns an empty list, indexing it throws; the catch then
                // logs the error and false is returned.
                responeCode = Convert.ToInt32(authList[0].ToString());
                //匹配文件
                if (responeCode == 0)
                {
                    // The local target is logPath plus a resource separator plus the name, while
                    // the path returned to the caller is built with Path.Combine.
                    responeCode = DownLoadFileFromCloud(dto, logPath + Resources.Dcl_Sub14 + fileName, fileName);
                }

                //根据匹配结果返回文件路径
                if (responeCode == 0)
                {
                    filePath = Path.Combine(logPath,fileName);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub15);
            }
            return result;
        }

        /// <summary>
        /// 对数据文件进行电子签章
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="md5Dic"></param>
        /// <returns></returns>
        public bool SignFile(string filePath, Dictionary<string, object> md5Dic)
        {
            bool result = false;
            try
            {
                // The copy sits next to the original with a resource suffix added to its name, and
                // it is unpacked into a folder named after the original without its extension.
                string newFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath) + Resources.Dcl_Sub16 + Path.GetExtension(filePath));
                string folderPath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
                File.Copy(filePath, newFilePath,true);
                // Decoding happens in place on the copy; a false result skips every later step,
                // and false is returned.
                result = CommonFunctions.DecodeSbFile(newFilePath);
                if (result)
                {
                    if(!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    // Every extracted file that exists is signed. The results, each 0 or -1, are
                    // summed, so a single failure returns false before rezipping and leaves the
                    // original untouched.
                    List<string> fileNameList = FolderZip.unshfkZipFile(newFilePath, folderPath, false);
                    int ret = 0;
                    foreach (string file in fileNameList)
                    {
                        if (File.Exists(Path.Combine(folderPath, file)))
                        {
                            ret +=Crypt_SignData(Path.Combine(folderPath, file), md5Dic);
                        }
                    }
                    if(ret !=0)
                    {
                        return false;
                    }
                    // The folder is rezipped into the copy, and the copy is re-encoded with the
                    // signature type.
                    CommonFunctions.ZipFile(folderPath, newFilePath);
                    CommonFunctions.EncodeSbFile(newFilePath, "", CommonEnum.SbType.电子签章);
                    if (File.Exists(newFilePath))
                    {
                        // The original is overwritten only at this point, after the whole chain
                        // has succeeded.
                        File.Copy(newFilePath, filePath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub17);
                result = false;
            }
            return result;
        }

        #region 私有方法

        /// <summary>
        /// 对各种签名数据进行格式统一修改
        /// </summary>
        /// <param name="path"></param>
        /// <param name="yw_currentTableName"></param>
        private void UpdateXmlIfExists(string path, string yw_currentTableName)
        {
            // The file name is the table name plus a resource suffix inside path; if that file is
            // missing, only a test log entry is written.
            var tbPathName = Path.Combine(path, yw_currentTableName + Resources.Dcl_Sub18);
            if (File.Exists(tbPathName))
            {
                UpdateXmlValue(tbPathName);
            }
            else
            {
                CommonFunctions.WriterTestLog(Resources.Dcl_Sub19);
            }
        }

        /// <summary>
        /// 更新XML文件中WZHQY的值,更新文件中所有文件的WZHQY值
        /// </summary>
        /// <param name="path">需要修改的WZHQY值的XML文档</param>
        public void UpdateXmlValue(string path)
        {
            string xmlPath = path;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With XmlResolver set to null, loading fetches no external entities or DTDs.
                xmlDoc.XmlResolver = null;
                //加载XML文件时忽略DTD规则的声明  
                XmlReaderSettings reader = new XmlReaderSettings();
                reader.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader tmp = XmlReader.Create(xmlPath, reader))
                {
                    xmlDoc.Load(xmlPath);
                    tmp.Close();

                    //更新所有Label文件中的WZHQY的值
                    xmlDoc.LoadXml(xmlDoc.OuterXml.Replace(Resources.Dcl_Sub20, Resources.Dcl_Sub21).Replace(Resources.Dcl_Sub22, Resources.Dcl_Sub21));
                    // The changes are saved back to the same file path.
                    xmlDoc.Save(xmlPath);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub23);
            }
        }

        /// <summary>
        /// 对数据进行数字证书加签
        /// </summary>
        /// <returns></returns>
        public int Crypt_SignData(string filePath, Dictionary<string, object> md5Dic)
        {
            int result = 0;
            FileStream fStream = null;
            try
            {
                string sign = string.Empty;
                string md5Str = string.Empty;
                string md5FilePath = string.Empty;
                // A missing file returns 0 without any signing.
                if (File.Exists(filePath))
                {
                    //读取需要生成Md5的文件
                    if (result == 0)
                    {
                        // The file is opened read-write so that the signature can be appended
                        // through the same stream after the content has been read.
                        fStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
                        byte[] bytes = new byte[fStream.Length];
                        // Reads the whole file, which leaves the stream position at its end; the
                        // later Write therefore appends after the existing content.
                        fStream.Read(bytes, 0, (int)fStream.Length);
                        // GetMD5Str sets result, and a nonzero value skips the lookup and the
                        // write steps.
                        result = CommonFunctions.GetMD5Str(bytes, out md5Str, out md5FilePath);
                    }
                    //根据MD5值拼接为待加签源数据
                    if (result == 0)
                    {
                        // The file's MD5 string must be a key in md5Dic; a missing key sets -1,
                        // and the file is left unchanged.
                        if (md5Dic.ContainsKey(md5Str))
                        {
                            sign = md5Dic[md5Str].ToString();
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                    if (result == 0)
                    {
                        // Appends the signature length as six zero-padded digits; for example, a
                        // 128-character signature becomes sign followed by "000128".
                        sign = sign + sign.Length.ToString().PadLeft(6, '0');

                        //加签
                        byte[] writer = System.Text.Encoding.Default.GetBytes(sign);

                        // The bytes come from Encoding.Default, whose code page depends on the
                        // machine.
                        fStream.Write(writer, 0, writer.Length);
                        fStream.Close();
                        fStream = null;
                    }
                    if (result != 0)
                    {
                        // Failures log md5FilePath together with the result code through a
                        // resource format string.
                        md5FilePath = string.Format(Resources.Dcl_Sub24, md5FilePath, result);
                        CommonFunctions.WriterTestLog(md5FilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, Resources.Dcl_Sub25);
                result = -1;
            }
            finally
            {
                // Closes the stream on every path that did not already close it, including
                // exceptions and lookup misses.
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return result;
        }
        #endregion
    }
}
