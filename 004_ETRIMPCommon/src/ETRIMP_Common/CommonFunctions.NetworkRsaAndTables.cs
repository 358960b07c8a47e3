/*
 * Static helpers shared across the program: they recover encrypted resource packages, read server
 * and key settings from a platform XML file, append exception and trace text to a log file, check
 * connectivity, perform RSA encryption with XML-format keys, and convert or clean DataTables.
 * Fk_Decry_zip copies a package into the extraction folder and passes that copy to FkEncodeSbFile.
 * FkEncodeSbFile decrypts the copy, unzips it into the folder and encrypts it again with whichever
 * key opened it. The HTTP and ping checks return false on failure after handing the exception to
 * WriteExceptionLog. Both log writers append to the file named by
 * GlobalSystemParam.ExceptionLogFile in the startup folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Entities;
using System.Management;
using System.Net.NetworkInformation;
using System.IO;
using System.Windows.Forms;

namespace ETRIMP_Common
{
    /// <summary>
    /// 通用公共方法类
    /// </summary>
    public static partial class CommonFunctions
    {
        #region 资源包/通用资源密钥

        /// <summary>
        /// 依次尝试新、旧密钥解密资源包，解压后用解密成功的密钥重新加密
        /// </summary>
        /// <returns>解压出的文件名列表</returns>
        public static List<string> FkEncodeSbFile(string srcPath, string tempPath, string tarPath)
        {
            List<string> nameList = new List<string>();
            // The new key is tried first on the copy the caller placed at tempPath. Only if it
            // fails are the keys in Three_DES_Crypt_Keys tried, in order. CryptKey ends as the
            // first key that decrypts, or stays the new key if none do, and the unzip and
            // re-encryption run either way.
            string CryptKey;

            //默认采用新密钥
            CryptKey = GlobalSystemParam.New_Crypt_Key;

            #region 解密zip文件

            //尝试新密钥解密
            if (!DecodeCBCFile(tempPath, GlobalSystemParam.New_Crypt_Key))
            {
                //如果不成功则尝试采用旧密钥解密
                foreach (var key in GlobalSystemParam.Three_DES_Crypt_Keys)
                {
                    // Before each old-key attempt, tempPath is overwritten from srcPath, so every
                    // key is tried against the package's original bytes rather than whatever the
                    // previous attempt left at tempPath.
                    File.Copy(srcPath, tempPath, true);
                    //尝试旧密钥解密
                    if (!DecodeCBCFile(tempPath, key))
                    {
                        continue;
                    }
                    //解密成功则记录该密钥用于重新加密
                    CryptKey = key;
                    break;
                }
            }
            #endregion

            //解压缩到指定文件夹
            nameList = FolderZip.unshfkZipFile(tempPath, tarPath, false);

            #region 重新加密
            // The package at tempPath is encrypted again with CryptKey and type TXFS, so it is
            // sealed with the same key that opened it.
            EncodeSbFile(tempPath, CryptKey, CommonEnum.SbType.TXFS);
            #endregion

            return nameList;
        }

        /// <summary>
        /// 资源包--复制到目标文件夹后解密并解压
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="tarPath"></param>
        /// <returns></returns>
        public static List<string> Fk_Decry_zip(string srcPath, string tarPath)
        {
            // Substring keeps the leading backslash, so tarPath is expected without a trailing
            // one: srcPath "D:\pkg\a.zip" with tarPath "E:\out" gives "E:\out\a.zip". A srcPath
            // with no backslash makes LastIndexOf return -1, and Substring then throws.
            var tempPath = tarPath + srcPath.Substring(srcPath.LastIndexOf("\\"));
            File.Copy(srcPath, tempPath, true);

            List<string> zipInnerFileNameList = new List<string>();
            // srcPath itself is reread only when old keys are tried; all decryption, extraction
            // and re-encryption happen on the copy at tempPath.
            zipInnerFileNameList = FkEncodeSbFile(srcPath, tempPath, tarPath);

            return zipInnerFileNameList;
        }

        /// <summary>
        /// Reads six attributes from the first ServerInfo element of the XML file. Any failure
        /// returns null after the exception is printed to the console, so callers must test the
        /// result for null. Failures include a missing file, malformed XML, no ServerInfo element
        /// (First throws) and a missing attribute (Attribute returns null, so .Value throws).
        /// </summary>
        public static Dictionary<string, string> ReadPlatConfigInfo(string PlatConfigXmlPath)
        {
            Dictionary<string, string> Parameters = new Dictionary<string, string>();            
            try
            {
                XElement xEle = XElement.Load(PlatConfigXmlPath);
                var settingRow = xEle.Elements("ServerInfo").First();

                // Parameters is created empty on each call, so a successful return always carries
                // all six keys.
                if(!Parameters.ContainsKey("IpaasDomain"))
                {
                    Parameters.Add("IpaasDomain", settingRow.Attribute("IpaasDomain").Value);
                }
                else
                {
                    Parameters["IpaasDomain"] = settingRow.Attribute("IpaasDomain").Value;
                }

                if (!Parameters.ContainsKey("IpaasAppId"))
                {
                    Parameters.Add("IpaasAppId", settingRow.Attribute("IpaasAppId").Value);
                }
                else
                {
                    Parameters["IpaasAppId"] = settingRow.Attribute("IpaasAppId").Value;
                }

                if (!Parameters.ContainsKey("IpaasAppKey"))
                {
                    Parameters.Add("IpaasAppKey", settingRow.Attribute("IpaasAppKey").Value);
                }
                else
                {
                    Parameters["IpaasAppKey"] = settingRow.Attribute("IpaasAppKey").Value;
                }

                if (!Parameters.ContainsKey("ClientPublicKey"))
                {
                    Parameters.Add("ClientPublicKey", settingRow.Attribute("ClientPublicKey").Value);
                }
                else
                {
                    Parameters["ClientPublicKey"] = settingRow.Attribute("ClientPublicKey").Value;
                }

                if (!Parameters.ContainsKey("ClientPrivateKey"))
                {
                    Parameters.Add("ClientPrivateKey", settingRow.Attribute("ClientPrivateKey").Value);
                }
                else
                {
                    Parameters["ClientPrivateKey"] = settingRow.Attribute("ClientPrivateKey").Value;
                }

                if (!Parameters.ContainsKey("ServerPublicKey"))
                {
                    Parameters.Add("ServerPublicKey", settingRow.Attribute("ServerPublicKey").Value);
                }
                else
                {
                    Parameters["ServerPublicKey"] = settingRow.Attribute("ServerPublicKey").Value;
                }

                return Parameters;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }
        #endregion

        #region MethodName
        /// <summary>
        /// 写异常日志
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="appName"></param>
        public static void WriteExceptionLog(Exception ex, string appName = "")
        {
            // The path is built from the executable's startup folder, so the log lands beside the
            // program whatever the current directory is.
            var logFilePath = System.Windows.Forms.Application.StartupPath + "\\" + GlobalSystemParam.ExceptionLogFile;
            try
            {
                // FileMode.Append creates the log file if it is missing. Both log writers share
                // this file in the startup folder; it is opened shared, so two threads logging at
                // once (an import's background load and its file read) both write.
                using (FileStream fs = new FileStream(logFilePath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine();
                    // Each entry is written as a blank line, then the exception's full ToString()
                    // text (type, message, stack trace and inner exceptions), another blank line,
                    // and finally appName with the local time.
                    sw.WriteLine(ex.ToString());
                    sw.WriteLine();
                    sw.WriteLine(appName + "出现异常,时间：" + DateTime.Now + " 请尽快与ETRIMP服务商智慧教育部技术服务中心联系");
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                // Logging errors are rethrown. GetPage and PingIpOrDomainName log from inside
                // their catch blocks, so such an error leaves those methods as an exception
                // instead of a false result.
                throw e;
            }
        }

        /// <summary>
        /// Appends free trace text and a timestamp to the same log file that WriteExceptionLog
        /// uses.
        /// </summary>
        public static void WriterTestLog(string log)
        {
            var logFilePath = System.Windows.Forms.Application.StartupPath + "\\" + GlobalSystemParam.ExceptionLogFile;
            try
            {
                // No FileShare is passed here, so the constructor's default of FileShare.Read
                // applies while this writer holds the file.
                using (FileStream fs = new FileStream(logFilePath, System.IO.FileMode.Append, System.IO.FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs);                    
                    sw.WriteLine();
                    sw.WriteLine(log);
                    sw.WriteLine($"时间：{DateTime.Now}");
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region PingAddress

        /// <summary>
        /// 检测网络是否可用
        /// </summary>
        /// <returns></returns>
        public static bool IsNetworkConnectionStatus()
        {
            int n = 0;
            // n is passed without ref, so only the boolean result of the call is used.
            return InternetGetConnectedState(n, 0);
        }

        /// <summary>
        /// 测试网络连通性
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool GetPage(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "text/html;charset=UTF-8";
                // GetResponse throws WebException for 4xx and 5xx statuses, so those end in the
                // catch below. Redirects are followed by default, so a redirected request that
                // finally answers 200 counts as reachable.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Only 200 is treated as success; another success code such as 204 returns
                    // false.
                    if (response.StatusCode == HttpStatusCode.OK)
                        return true;
                    return false;
                }
            }
            catch (WebException ex)
            {
                // ex.Status names the kind of failure, such as NameResolutionFailure, Timeout or
                // ProtocolError, and is written into the log entry's appName text.
                WriteExceptionLog(ex, "检测远程网络：" + ex.Status);
                return false;
            }
            catch (Exception everything)
            {
                WriteExceptionLog(everything, "检测远程网络：" + everything.Message);
                return false;
            }

        }

        /// <summary>
        ///  检测网络连通性,Ping某个ip或域名
        /// </summary>
        public static bool PingIpOrDomainName(string strIpOrDName)
        {
            try
            {
                System.Net.NetworkInformation.Ping objPingSender = new System.Net.NetworkInformation.Ping();
                PingOptions objPinOptions = new PingOptions();
                objPinOptions.DontFragment = true;
                string data = "";
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
                // Send waits at most 1000 ms; a timeout arrives as a non-Success status rather
                // than an exception.
                int intTimeout = 1000;//超时时间

                PingReply objPinReply = objPingSender.Send(strIpOrDName, intTimeout, buffer, objPinOptions);
                string strInfo = objPinReply.Status.ToString();
                // Comparing the status text with "Success" is the same test as Status ==
                // IPStatus.Success.
                if (strInfo == "Success")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                // An unresolvable host name makes Send throw PingException, which is logged here
                // before false is returned.
                WriteExceptionLog(ex, "网络连接测试失败！" + ex.Message);
                return false;
            }
        }
        #endregion

        #region 加解密算法

        /// <summary>
        /// RSA加密算法
        /// </summary>
        /// <param name="content"></param>
        /// <param name="publickey"></param>
        /// <returns></returns>
        public static string RSAEncrypt(string content, string publickey)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publickey);
                // PKCS#1 v1.5 padding (the false passed to Encrypt) takes 11 bytes of each block,
                // so a 1024-bit key allows 128 - 11 = 117 plaintext bytes per block.
                int bufferSize = (rsa.KeySize / 8) - 11;

                byte[] buffer = new byte[bufferSize];
                using (MemoryStream msInput = new MemoryStream(Encoding.UTF8.GetBytes(content)),
                                    msOutput = new MemoryStream())
                {
                    int readLen;
                    // Each block of up to bufferSize bytes is encrypted on its own, and the
                    // ciphertexts are concatenated at the modulus length each. For example, 300
                    // UTF-8 bytes under a 1024-bit key split into 117 + 117 + 66 bytes, giving 384
                    // bytes of output and 512 Base64 characters.
                    while ((readLen = msInput.Read(buffer, 0, bufferSize)) > 0)
                    {
                        byte[] dataToEnc = new byte[readLen];
                        Array.Copy(buffer, 0, dataToEnc, 0, readLen);
                        byte[] encData = default(byte[]);
                        encData = rsa.Encrypt(dataToEnc, false);
                        msOutput.Write(encData, 0, encData.Length);
                    }
                    byte[] result = msOutput.ToArray();
                    // Clear releases the key material before the Base64 text is returned.
                    rsa.Clear();
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// RSA解密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="privatekey"></param>
        /// <returns></returns>
        public static string RSADecrypt(string content, string privatekey)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privatekey);
            // The decoded bytes go to a single Decrypt call with PKCS#1 v1.5 padding, and the
            // plaintext is read back as UTF-8.
            var data = rsa.Decrypt(Convert.FromBase64String(content), false);

            var returnStr = Encoding.UTF8.GetString(data);
            return returnStr;
        }
        #endregion

        #region RoundDecimal--对decimal类型保留相应位数小数的扩展方法
        /// <summary>
        /// With AwayFromZero and len 2, 2.345 becomes 2.35 and -2.345 becomes -2.35; the default
        /// banker's rounding would give 2.34.
        /// </summary>
        public static decimal RoundDecimal(this decimal value, int len = 2)
        {
            decimal result = Math.Round(value, len, MidpointRounding.AwayFromZero); //如果没有midPointRounding参数，默认方式为银行家舍入，传这个参数可以变成四舍五入
            return result;
        }
        #endregion

        #region 去除datatable中所有列都为空的行
        public static void RemoveEmpty(this DataTable dt)
        {
            bool delState;
            int i, j;
            // Rows are walked from last to first, so RemoveAt shifts only rows that have already
            // been checked.
            for (i = dt.Rows.Count; i > 0; i--)
            {
                delState = true;
                for (j = 0; j < dt.Columns.Count; j++)
                {
                    // DBNull.ToString() is empty, so null cells count as empty, and so do cells
                    // holding only whitespace.
                    if (!string.IsNullOrEmpty(dt.Rows[i - 1][j].ToString().Trim()))
                    {
                        delState = false; break;
                    }
                }
                // A table with no columns leaves delState true for every row, so all of its rows
                // are removed.
                if (delState)
                {
                    dt.Rows.RemoveAt(i - 1);
                }
            }
            // AcceptChanges commits the removals, so the deleted rows do not remain as pending
            // changes.
            dt.AcceptChanges();
        }
        #endregion

        #region 集合转datatable
        /// <summary>  
        /// 集合转datatable  
        /// </summary>  
        /// <typeparam name="T">数据集合类型</typeparam>  
        /// <param name="list">数据集合</param>  
        /// <param name="propertyName">需要转换的属性名，为空时转换全部属性</param>  
        /// <returns>数据表</returns>  
        public static DataTable ToDataTable<T>(IList<T> list, params string[] propertyName)
        {
            //创建属性的集合  
            List<string> propertyList = new List<string>();
            // Calling with no names gives an empty array, and an explicit null is treated the same
            // way: every property becomes a column.
            if (propertyName != null)
                propertyList.AddRange(propertyName);
            DataTable result = new DataTable();
            // An empty list returns a table with no columns and no rows.
            if (list.Count > 0)
            {
                // Columns come from the runtime type of the first element, and each later element
                // is read through those same PropertyInfo objects.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();

                foreach (PropertyInfo pi in propertys)
                {
                    if (propertyList.Count == 0)
                    {
                        // DataColumn takes no Nullable<T>: a nullable property's column has the underlying
                        // type (an empty value is DBNull)
                        result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }
                    else
                    {
                        // Requested names that match no property are ignored. Columns follow the
                        // order GetProperties returns, not the order of propertyName.
                        if (propertyList.Contains(pi.Name))
                            result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }
                }
                for (int i = 0; i < list.Count; i++)
                {

                    ArrayList tempList = new ArrayList();
                    // Values are gathered with the same loop and filter used for the columns, so
                    // each value lines up with its column.
                    foreach (PropertyInfo pi in propertys)
                    {
                        if (propertyList.Count == 0)
                        {
                            object obj = pi.GetValue(list[i], null);
                            tempList.Add(obj);
                        }
                        else
                        {
                            if (propertyList.Contains(pi.Name))
                            {
                                object obj = pi.GetValue(list[i], null);
                                tempList.Add(obj);
                            }
                        }
                    }
                    object[] array = tempList.ToArray();
                    // Passing true to LoadDataRow commits each new row as unchanged.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }
        #endregion

        #region 获取过期提醒天数
        /// <summary>
        /// Returns the top-level "AuthorationList" value from a JSON object as text. A missing key
        /// gives an empty string, and a parse failure or a non-object root gives null.
        /// </summary>
        public static String GetExpirationReminderDaysOnline(string Json)
        {
            try
            {
                DataSet ds = new DataSet();
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                Object objson = jsonSerializer.DeserializeObject(Json);
                // DeserializeObject yields Dictionary<string, object> for a JSON object. A root
                // that is an array or scalar fails this cast, and the catch below handles it.
                Dictionary<string, object> objs = (Dictionary<string, object>)objson;

                String value = "";
                foreach (KeyValuePair<string, object> kvp in objs)
                {
                    if (kvp.Key != "AuthorationList") continue;
                    // The value's ToString() is returned; for a JSON string or number this is its
                    // text. A JSON null throws here and is handled by the catch.
                    value = (kvp.Value).ToString();
                }
                return value;

            }
            catch (Exception e)
            {
                // The exception is passed to LogError, and null is returned so callers can tell a
                // failure apart from an absent key.
                LogError(e);
                return null;
            }
        }
        #endregion
    }
}
