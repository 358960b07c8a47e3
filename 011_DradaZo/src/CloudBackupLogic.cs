/*
 * Talks to a cloud account service and to an object storage bucket for the local installation.
 * Account methods read a configuration row by key through the shared data operator and fill a
 * UserInfoDto. PostToCloud turns that DTO into JSON, encrypts it, and splices it with the computer
 * name into a URL template; FetchAccessInfo requests that URL and decodes the reply into the
 * static OSSParam.ossAccessInfo. These methods return a List<object> holding the reply's code,
 * password, updatePwd and message, a single -88 or -89 error code, or nothing when the HTTP call
 * reports a non-zero status. Storage methods build a new client from an OSSAccessDto's credentials
 * on each call, through the proxy found at construction when it has an address.
 */
using System;
using System.Data;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ETRIMP_Common;
using Aliyun.OpenServices.OpenStorageService;
using ETRIMP_InterfaceClassLibraryLogic;
using CryptoUtilities;

namespace DradaZo
{
    /// <summary>
    /// 云端账户业务逻辑
    /// </summary>
    public partial class CloudBackupLogic
    {
        private static OssClient ossClient;
        /// <summary>
        /// Set once in the constructor; while it is null or has no Address, CreateClient connects
        /// without a proxy.
        /// </summary>
        private WebProxy webProxy = null;

        /// <summary>
        /// Static initializers run once per process when the type is initialized, so every instance
        /// shares the same data operator from the SysDBOperate singleton.
        /// </summary>
        private static readonly DataOperate dataOperate = SysDBOperate.Instance.DataOperate;
        private static readonly DataOperationFunctions dataOperationFunctions = SysDBOperate.Instance.DataOperationFunctions;

        /// <summary>
        /// Built in the constructor from the application base directory with a fixed suffix
        /// appended.
        /// </summary>
        private string machineId;

        private InterfaceClassLibrary interfaceClassObj;
        private readonly PlatformProcessing platformProcessing;

        /// <summary>
        /// The native library is loaded only when Crypt is first called, so a missing DLL shows up
        /// then as DllNotFoundException, not at construction.
        /// </summary>
        [DllImport("DDDCrypt.dll", EntryPoint = "Crypt")]
        private static extern void Crypt(string source, string target, int mode);

        public CloudBackupLogic()
        {
            // Each instance owns its own helpers; none of them is shared through static state.
            platformProcessing = new PlatformProcessing();
            machineId = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + CryptoHelpers.DecryptString(258066);
            interfaceClassObj = new InterfaceClassLibrary();

            object o = System.Net.WebRequest.DefaultWebProxy;
            System.Net.IWebProxy p = (System.Net.IWebProxy)o;
            // This reads a non-public instance property of the default proxy's runtime type. If
            // that type has no such property (or its name, a hidden string, is empty here),
            // GetProperty returns null and there is no proxy.
            System.Reflection.PropertyInfo mWebProxyWrapper = p.GetType().GetProperty(CryptoHelpers.DecryptString(240698), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The null-conditional call and the as-cast both yield null instead of throwing, so a
            // missing property or an unexpected value type just means no proxy.
            webProxy = mWebProxyWrapper?.GetValue(p, null) as System.Net.WebProxy;
        }

        /// <summary>
        /// 是否注册过，根据配置记录是否存在判断是否注册
        /// </summary>
        /// <returns></returns>
        public bool CheckBAXX()
        {
            System.Data.DataSet dls = new System.Data.DataSet();

            try
            {
                // Looks up the configuration row by key plus a connection-string condition; the
                // same pair of arguments is used by every account method below.
                dls = QueryDataSet(CryptoHelpers.DecryptString(45050), CryptoHelpers.DecryptString(258088));

                // Registration is judged only by whether the first table has at least one row; the
                // row's contents are not checked.
                if (dls != null && dls.Tables != null && dls.Tables[0].Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                // The return value is already decided, so clearing and disposing the DataSet here
                // cannot change the result.
                if (dls != null)
                {
                    dls.Clear();
                    dls.Dispose();
                }
            }
        }

        /// <summary>
        /// 根据键值查询配置数据
        /// </summary>
        /// <returns></returns>
        private System.Data.DataSet QueryDataSet(string KEY_CODE, string CONNECT_STRING = "")
        {
            string sql = "";

            // A null or empty CONNECT_STRING selects the single-condition query; otherwise a
            // second fragment and the value are appended, e.g. QueryDataSet("K") gives prefix +
            // "K" and QueryDataSet("K", "C") gives prefix + "K" + fragment + "C".
            if (string.IsNullOrEmpty(CONNECT_STRING))
            {
                sql = CryptoHelpers.DecryptString(45948) + KEY_CODE;
            }
            else
            {
                sql = CryptoHelpers.DecryptString(45948) + KEY_CODE + CryptoHelpers.DecryptString(30636) + CONNECT_STRING;
            }

            return dataOperate.ReturnDataSet(sql);
        }

        /// <summary>
        /// 根据批次号及分页参数查询数据
        /// </summary>
        /// <returns></returns>
        private System.Data.DataSet QueryDataSetWithArgs(string strPatchId,int iPageSize,int iPageNum)
        {
            string sql = "";

            // Concatenates prefix, batch id, a fragment, the page size, another fragment and the
            // page number; for size 20 and page 3 the text ends with fragment + "20" + fragment +
            // "3".
            sql = CryptoHelpers.DecryptString(45948) + strPatchId + CryptoHelpers.DecryptString(258118) +
                iPageSize + CryptoHelpers.DecryptString(55544) + iPageNum;

            return dataOperate.ReturnDataSet(sql);
        }
        /// <summary>
        /// 检查云端用户名和密码 
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public List<object> CheckCloudAccess(string strUserName, string strPassword)
        {
            List<object> ls = new List<object>();
            UserInfoDto userInfoDto = new UserInfoDto();

            // First phase: only local data is read here, and any exception returns [-88] before
            // the cloud is contacted.
            try
            {
                using (System.Data.DataSet dls = QueryDataSet(CryptoHelpers.DecryptString(45050), CryptoHelpers.DecryptString(258088)))
                {
                    userInfoDto.userName = strUserName;
                    userInfoDto.password = strPassword;
                    userInfoDto.shxyNo = SysInformation.SysInfo.Shxy_no;
                    userInfoDto.oldCpCode = "";

                    // With no configuration row the request still goes out, carrying only
                    // userName, password, shxyNo and an empty oldCpCode.
                    if (dls != null && dls.Tables != null && dls.Tables[0].Rows.Count > 0)
                    {
                        userInfoDto.nsrdjNo = SysInformation.SysInfo.Nsrdj_no;
                        userInfoDto.swcode = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258136)].ToString();
                        userInfoDto.accNo = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(217632)].ToString();
                        // When the stored type column is empty, qylx falls back to a fixed default
                        // value.
                        if (string.IsNullOrEmpty(dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258152)].ToString()))
                        {
                            userInfoDto.qylx = CryptoHelpers.DecryptString(78722);
                        }
                        else
                        {
                            userInfoDto.qylx = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258152)].ToString();
                        }
                    }

                    // LoadCloudRecord returns null when there are no rows, so the null test guards
                    // the Rows[0] access; oldCpCode is filled only when the stored user name
                    // equals strUserName.
                    System.Data.DataSet cloudRecord = LoadCloudRecord();
                    if (cloudRecord != null && strUserName == cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(123990)].ToString())
                    {
                        userInfoDto.oldCpCode = cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(258164)].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ls.Add((object)-88);
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(258186), (object)-88));
                return ls;
            }

            string strResult;
            // Second phase: PostToCloud only builds the URL, and FetchAccessInfo makes the request
            // and catches its own errors.
            try
            {
                strResult = PostToCloud(userInfoDto, CryptoHelpers.DecryptString(258254));
                ls = FetchAccessInfo(strResult);
            }
            catch (Exception ex)
            {
                ls.Add((object)-89);
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(258186), (object)-89));
            }

            return ls;
        }

        /// <summary>
        /// 获取云端账户记录，无记录时返回null
        /// </summary>
        /// <returns></returns>
        private System.Data.DataSet LoadCloudRecord()
        {
            string sql = CryptoHelpers.DecryptString(258346);
            System.Data.DataSet ds = dataOperate.ReturnDataSet(sql);

            // Returning null instead of an empty DataSet lets callers make a single null test
            // before indexing row 0 of table 0.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds;
            }

            return null;
        }

        /// <summary>
        /// 生成云端请求地址
        /// </summary>
        /// <param name="userInfoDto"></param>
        /// <param name="urlFormat"></param>
        /// <returns></returns>
        private string PostToCloud(UserInfoDto userInfoDto, string urlFormat)
        {
            string strJson = string.Empty;
            string strUrl = string.Empty;

            strJson = SerializeToJson<UserInfoDto>(userInfoDto);
            // The encrypted JSON, not the plain JSON, becomes part of the URL.
            strJson = interfaceClassObj.SetCryptHttpString(strJson);
            // String.Replace substitutes every occurrence of the placeholder with payload +
            // separator + computer name; if the template has no placeholder, it is returned
            // unchanged.
            strUrl = urlFormat.Replace(OSSParam.CloudUrl_ServerName, strJson + CryptoHelpers.DecryptString(258568) + SysInformation.SysInfo.ComputerName);

            return strUrl;
        }

        /// <summary>
        /// 获取Http网络连接地址
        /// </summary>
        /// <returns></returns>
        public string GetHttpUrl(RCUserInfoDto user, string urlFormat)
        {
            string strJson = string.Empty;
            string strUrl = string.Empty;

            // Same URL construction as PostToCloud but for RCUserInfoDto, so a change to the URL
            // layout has to be made in both methods.
            strJson = SerializeToJson<RCUserInfoDto>(user);
            strJson = interfaceClassObj.SetCryptHttpString(strJson);
            strUrl = urlFormat.Replace(OSSParam.CloudUrl_ServerName, strJson + CryptoHelpers.DecryptString(258568) + SysInformation.SysInfo.ComputerName);

            return strUrl;
        }

        /// <summary>
        /// 对象转换成Json
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tmodel"></param>
        /// <returns></returns>
        private string SerializeToJson<T>(T tmodel)
        {
            //创建json格式的数据
            StringBuilder sb = new StringBuilder();
            //创建JavaScript序列化对象
            JavaScriptSerializer jss = new JavaScriptSerializer();
            //将对象以json的数据格式，序列化到sb对象中
            jss.Serialize(tmodel, sb);
            // JavaScriptSerializer writes public fields and properties, so DTO members the caller
            // never set still appear in the payload, as null.
            return sb.ToString();
        }

        /// <summary>
        /// 连接云服务
        /// </summary>
        /// <param name="actionUrl"></param>
        /// <returns></returns>
        private List<object> FetchAccessInfo(string actionUrl)
        {
            string sReturn = string.Empty;
            List<object> ls = new List<object>();

            try
            {
                int iVawmRes = 0;
                // A return value of 0 means the request succeeded; any other value skips both
                // branches and returns an empty list, with no error code added.
                iVawmRes = interfaceClassObj.GetHttpResponse(actionUrl, out sReturn);
                if (iVawmRes == 0)
                {
                    if (!string.IsNullOrEmpty(sReturn))
                    {
                        // Overwrites the static OSSParam.ossAccessInfo, so the last decoded reply
                        // is the one other code sees.
                        OSSParam.ossAccessInfo = JsonDeserialize<OSSAccessDto>(sReturn);
                        // Callers read these results by position (UpdateUserRecord parses ls[0] as
                        // the code), so this order of code, password, updatePwd, message must not
                        // change.
                        ls.Add(OSSParam.ossAccessInfo.code);
                        ls.Add(OSSParam.ossAccessInfo.password);
                        ls.Add(OSSParam.ossAccessInfo.updatePwd);
                        ls.Add(OSSParam.ossAccessInfo.message);
                    }
                    else
                    {
                        // A successful call with an empty body is reported as [-89].
                        ls.Add((object)-89);
                    }
                }
            }
            catch (Exception ex)
            {
                // A malformed reply, or a JSON "null" reply that leaves ossAccessInfo null so the
                // .code read throws, ends here with [-89], because the exception is thrown before
                // anything is added.
                ls.Add((object)-89);
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(258588), (object)-89));
            }

            return ls;
        }

        #region Json反(序列化)针对UserInfo对象的处理
        /// <summary>
        /// Json转换成对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public T JsonDeserialize<T>(string json)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            // JavaScriptSerializer throws on malformed JSON; FetchAccessInfo depends on its own
            // catch to turn that into -89.
            T modelColl = jss.Deserialize<T>(json);

            return modelColl;
        }       

        #endregion

        /// <summary>
        /// 更新云端用户信息
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        private int UpdateUserRecord(string userName, string password, string email)
        {
            int iResult = 0;

            try
            {
                using (System.Data.DataSet dls = QueryDataSet(CryptoHelpers.DecryptString(45050), CryptoHelpers.DecryptString(258088)))
                {
                    // 4 means no configuration row was found; cloud error codes and -89 use the
                    // other branches.
                    if (dls != null && dls.Tables != null && dls.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = dls.Tables[0].Rows[0];
                        UserInfoDto userInfoDto = new UserInfoDto();
                        userInfoDto.userName = userName;
                        userInfoDto.password = password;
                        userInfoDto.email = email;
                        // Unlike CheckCloudAccess and ResetOrRegistPwd, the registration and
                        // credit numbers come from the configuration row, not from SysInformation.
                        userInfoDto.nsrdjNo = row[CryptoHelpers.DecryptString(28144)].ToString();
                        userInfoDto.swcode = row[CryptoHelpers.DecryptString(258136)].ToString();
                        userInfoDto.shxyNo = row[CryptoHelpers.DecryptString(28126)].ToString();
                        userInfoDto.accNo = row[CryptoHelpers.DecryptString(217632)].ToString();

                        string strUrl = PostToCloud(userInfoDto, CryptoHelpers.DecryptString(258664));
                        List<object> ls = FetchAccessInfo(strUrl);
                        // If FetchAccessInfo returned an empty list, ls[0] throws
                        // ArgumentOutOfRangeException and the catch below turns it into -89.
                        iResult = int.Parse(ls[0].ToString());
                    }
                    else
                    {
                        iResult = 4;
                    }
                }
            }
            catch (Exception ex)
            {
                iResult = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(258750), (object)iResult));
            }

            return iResult;
        }

        /// <summary>
        /// 重置或注册云端密码
        /// </summary>
        /// <param name="blResetOrRegist"></param>
        /// <returns></returns>
        public List<object> ResetOrRegistPwd(bool blResetOrRegist)
        {
            List<object> ls = new List<object>();

            try
            {
                string strUrl = string.Empty;
                using (System.Data.DataSet dls = QueryDataSet(CryptoHelpers.DecryptString(45050), CryptoHelpers.DecryptString(258088)))
                {
                    if (dls != null && dls.Tables[0] != null && dls.Tables[0].Rows.Count > 0)
                    {
                        UserInfoDto userInfoDto = new UserInfoDto();
                        // No credential comes from the caller: the user name is
                        // GlobalSystemParam.Cpcode and the password is the stored cloud
                        // application password.
                        userInfoDto.userName = GlobalSystemParam.Cpcode;
                        userInfoDto.swcode = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258136)].ToString();
                        userInfoDto.accNo = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(217632)].ToString();
                        userInfoDto.shxyNo = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(28126)].ToString();
                        userInfoDto.nsrdjNo = SysInformation.SysInfo.Nsrdj_no;
                        userInfoDto.password = SysInformation.SysCfgInfo.CloudApp.Password;
                        if (string.IsNullOrEmpty(dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258152)].ToString()))
                        {
                            userInfoDto.qylx = CryptoHelpers.DecryptString(78722);
                        }
                        else
                        {
                            userInfoDto.qylx = dls.Tables[0].Rows[0][CryptoHelpers.DecryptString(258152)].ToString();
                        }

                        // true uses one URL template and looks up oldCpCode; false uses the same
                        // template as UpdateUserRecord and leaves oldCpCode unset, so it is
                        // serialized as null.
                        if (blResetOrRegist)
                        {
                            userInfoDto.oldCpCode = "";
                            // A using statement over null is allowed in C#; disposal is simply
                            // skipped when no cloud record exists.
                            using (System.Data.DataSet cloudRecord = LoadCloudRecord())
                            {
                                if (cloudRecord != null && userInfoDto.userName == cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(123990)].ToString())
                                {
                                    userInfoDto.oldCpCode = cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(258164)].ToString();
                                }
                            }
                            strUrl = PostToCloud(userInfoDto, CryptoHelpers.DecryptString(258820));
                        }
                        else
                        {
                            strUrl = PostToCloud(userInfoDto, CryptoHelpers.DecryptString(258664));
                        }

                        ls = FetchAccessInfo(strUrl);
                    }
                    else
                    {
                        // A missing configuration row gives [-88] without any request.
                        ls.Add((object)-88);
                    }
                }
            }
            catch (Exception ex)
            {
                ls.Add((object)-89);
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(258750), (object)-89));
            }

            return ls;
        }

        /// <summary>
        /// 修改云端密码
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="pw_Old"></param>
        /// <param name="pw_New"></param>
        /// <returns></returns>
        public List<object> ModifyCloudPassword(string strUserName, string pw_Old, string pw_New)
        {
            List<object> ls = new List<object>();

            try
            {
                // The query result is only disposed, never read; an exception from the query still
                // ends as [-89].
                using (QueryDataSet(CryptoHelpers.DecryptString(45050), CryptoHelpers.DecryptString(258088)))
                {
                    UserInfoDto userInfoDto = new UserInfoDto();
                    userInfoDto.userName = strUserName;
                    userInfoDto.password = pw_Old;
                    userInfoDto.newPassword = pw_New;
                    userInfoDto.shxyNo = SysInformation.SysInfo.Shxy_no;
                    userInfoDto.oldCpCode = "";
                    // userName is reassigned here, so both the value sent and the comparison below
                    // use GlobalSystemParam.Cpcode, not strUserName.
                    userInfoDto.userName = GlobalSystemParam.Cpcode;

                    using (System.Data.DataSet cloudRecord = LoadCloudRecord())
                    {
                        if (cloudRecord != null && userInfoDto.userName == cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(123990)].ToString())
                        {
                            userInfoDto.oldCpCode = cloudRecord.Tables[0].Rows[0][CryptoHelpers.DecryptString(258164)].ToString();
                        }
                    }

                    string strUrl = PostToCloud(userInfoDto, CryptoHelpers.DecryptString(258916));
                    ls = FetchAccessInfo(strUrl);
                }
            }
            catch (Exception ex)
            {
                ls.Add((object)-89);
                CommonFunctions.WriteExceptionLog(ex, string.Format(CryptoHelpers.DecryptString(259014), (object)-89));
            }

            return ls;
        }
            /// <summary>
        /// 风控附件在云盘上的文件名：目录/用户密钥/文件名
        /// </summary>
        public static string GenCloudFileName(string userAccessKey, string fileName, string folder)
        {
            // No separators are trimmed: folder "risk", key "AK1" and file "a.pdf" give
            // "risk/AK1/a.pdf", and a folder ending in "/" gives a double slash.
            return folder + "/" + userAccessKey + "/" + fileName;
        }

        private OssClient CreateClient(OSSAccessDto dto)
        {
            // Only the proxy's host and port are copied into the client configuration.
            if (webProxy != null && webProxy.Address != null)
            {
                Aliyun.OpenServices.ClientConfiguration conf = new Aliyun.OpenServices.ClientConfiguration();
                conf.ProxyHost = webProxy.Address.Host;
                conf.ProxyPort = webProxy.Address.Port;
                return new OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken, conf);
            }
            // Each call builds a new client from the DTO's current credentials, including the
            // security token; nothing is cached between operations.
            return new OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken);
        }

        /// <summary>
        /// 上传本地文件（0成功、-89失败）
        /// </summary>
        public int PutObjectFromFile(OSSAccessDto dto, string filePath, string fileKey)
        {
            try
            {
                // Exceptions from opening the file, such as a missing path, are not OssException
                // and reach the caller; only storage errors become -89.
                using (System.IO.FileStream fs = System.IO.File.OpenRead(filePath))
                {
                    // The stream is uploaded under fileKey in the credentials' bucket with empty
                    // metadata, and the using block closes the file afterwards.
                    CreateClient(dto).ResumablePutObject(dto.credentials.bucketName, fileKey, fs, new ObjectMetadata());
                }
                return 0;
            }
            catch (OssException ex)
            {
                // The OSS error code is passed to the log as the message text.
                CommonFunctions.WriteExceptionLog(ex, ex.ErrorCode);
                return -89;
            }
        }

        /// <summary>
        /// 下载到本地文件（0成功、-89失败）
        /// </summary>
        public int GetObjectToFile(OSSAccessDto dto, string filePath, string fileKey)
        {
            try
            {
                // The object is fetched before the local file is created, so a failed lookup
                // leaves any existing file at filePath untouched.
                OssObject obj = CreateClient(dto).GetObject(dto.credentials.bucketName, fileKey);
                using (System.IO.Stream content = obj.Content)
                using (System.IO.FileStream fs = System.IO.File.Create(filePath))
                {
                    // File.Create truncates an existing file, so a failure during the copy can
                    // leave a partial file; I/O exceptions are not caught here.
                    content.CopyTo(fs);
                }
                return 0;
            }
            catch (OssException ex)
            {
                CommonFunctions.WriteExceptionLog(ex, ex.ErrorCode);
                return -89;
            }
        }

        /// <summary>
        /// 删除云盘文件（0成功、-89失败）
        /// </summary>
        public int DeleteObject(OSSAccessDto dto, string fileKey)
        {
            try
            {
                // Success is reported whenever the client call returns without an OssException.
                CreateClient(dto).DeleteObject(dto.credentials.bucketName, fileKey);
                return 0;
            }
            catch (OssException ex)
            {
                CommonFunctions.WriteExceptionLog(ex, ex.ErrorCode);
                return -89;
            }
        }
    }
}
