/*
 * Downloads objects from Aliyun OSS into local files or strings, reads object sizes, and builds an
 * encrypted request URL from a serialized user. The constructor captures the system default proxy.
 * GetObjectPartly then builds the shared static client from the caller's credentials, splits the
 * object into 10 MB ranges and hands each range to the five-argument Download, which writes it at
 * its offset. GetObject, GetObjectSize and the six-argument Download instead build a fresh client
 * for the fixed endpoint on every call. Download failures propagate to GetObjectPartly, which logs
 * them and turns them into numeric result codes.
 */
using System;
using System.Linq;
using System.Text;
using Aliyun.OpenServices.OpenStorageService;
using System.IO;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace ETRIMP_BusinessLogic
{
    public class OssHelper
    {
        /// <summary>
        /// Static, so it is shared by every OssHelper instance. Each GetObjectPartly call replaces
        /// it, and the five-argument Download reads it, so that Download only works after
        /// GetObjectPartly has assigned it.
        /// </summary>
        private static Aliyun.OpenServices.OpenStorageService.OssClient ossClient = null;
        /// <summary>
        /// Filled in the constructor. GetObjectPartly checks its Address to decide whether the
        /// client goes through a proxy.
        /// </summary>
        System.Net.WebProxy proxy;
        private ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary _InterfaceClassLibrary;
        /// <summary>
        /// Used only by getOSSClient; GetObjectPartly takes its endpoint from the credentials in
        /// the DTO instead.
        /// </summary>
        private static readonly Uri endPoint = new Uri("http://oss-cn-shanghai.aliyuncs.com/");
        /// <summary>
        /// Bucket and object name ({0}: upgrade folder) of the commodity-code version file.
        /// </summary>
        public static readonly string OSS_VersionBucketName = "version";
        public static readonly string OSS_VersionFileFormatName = "{0}/version.xml";
        /// <summary>
        /// 构造函数
        /// </summary>
        public OssHelper()
        {
            _InterfaceClassLibrary = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary();
            {
                // Reflection reads a non-public instance property named WebProxy on the runtime
                // type of the default proxy; the as cast leaves proxy null when the value is not a
                // WebProxy.
                System.Net.IWebProxy iproxy = System.Net.WebRequest.DefaultWebProxy;
                proxy = iproxy.GetType().GetProperty("WebProxy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(iproxy, null) as System.Net.WebProxy;
            }
        }
        /// <summary>
        /// HTTP 获取上传访问地址
        /// </summary>
        public string GetHttpUrl(RCUserInfoDto user, string urlFormat)
        {
            string jsonStr = string.Empty;
            // The user object is serialized to JSON, and SetCryptHttpStr then rewrites that string
            // in place through ref before it goes into the URL.
            jsonStr = GetJson(user);
            _InterfaceClassLibrary.SetCryptHttpStr(ref jsonStr);
            return string.Format(urlFormat, GlobalSystemParam.CloudUrl_ServerName, jsonStr + "/" + SysInformation.SysInfo.Cpname);
        }

        /// <summary>
        /// JavaScriptSerializer writes the JSON straight into the StringBuilder, which is then
        /// returned as a string.
        /// </summary>
        private string GetJson<T>(T classIns) 
        {
            StringBuilder jsonStr = new StringBuilder();
            System.Web.Script.Serialization.JavaScriptSerializer jser = new System.Web.Script.Serialization.JavaScriptSerializer();
            jser.Serialize(classIns, jsonStr);
            return jsonStr.ToString();
        }

        /// <summary>
        /// 反序列化JSON字符串
        /// </summary>
        public T JsonDeserialize<T>(string json)
        {
            System.Web.Script.Serialization.JavaScriptSerializer jser = new System.Web.Script.Serialization.JavaScriptSerializer();
            T info = jser.Deserialize<T>(json);
            return info;
        }
        /// <summary>
        /// 断点下载
        /// </summary>
        /// <param name="dto">连接配置Dto</param>
        /// <param name="localFilePath">本地存放文件全称</param>
        /// <param name="fileKey">OSS文件Key</param>
        /// <returns>成功 0 失败 -87 网络连接异常 -89 发生未知异常</returns>
        public int GetObjectPartly(OSSAccessDto dto, string localFilePath, string fileKey)
        {
            int returnVal = 0;
            try
            {
                // When the default proxy has an address, its host and port go into a
                // ClientConfiguration; otherwise the client connects directly. Either way the new
                // client replaces the static ossClient.
                if (proxy.Address != null)
                {
                    Aliyun.OpenServices.ClientConfiguration conf;
                    conf = new Aliyun.OpenServices.ClientConfiguration();
                    conf.ProxyHost = proxy.Address.Host;
                    conf.ProxyPort = proxy.Address.Port;
                    ossClient = new Aliyun.OpenServices.OpenStorageService.OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken, conf);
                }
                else
                {
                    ossClient = new Aliyun.OpenServices.OpenStorageService.OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken);
                }


                // Create truncates an existing file, so no tail bytes of an earlier, longer file
                // stay after the download.
                using (FileStream fstream = new FileStream(localFilePath, FileMode.Create))
                {
                    // The BufferedStream is never disposed itself, so the Flush after the loop is
                    // what pushes the last buffered bytes into fstream before the using block
                    // closes it.
                    BufferedStream bufferedStreamWriter = new BufferedStream(fstream);
                    //定义每次下载大小 10M
                    long m = 10;
                    //获取OSS文件大小
                    var metadata = ossClient.GetObjectMetadata(dto.credentials.bucketName, fileKey);
                    long fileLength = metadata.ContentLength;
                    // The part size is 10485760 bytes. An empty object gives a count of 0, so the
                    // loop does not run and the local file stays empty.
                    int count = CalPartCount(fileLength, 1024 * 1024 * 10);
                    long startPos, endPos;
                    for (int i = 0; i < count; ++i)
                    {
                        // Ranges are inclusive. For a 26214400-byte file there are 3 parts:
                        // 0–10485759, 10485760–20971519, and 20971520–26214399, where the last one
                        // is shortened to the 5242880 bytes that remain.
                        startPos = 1024 * 1024 * m * i;
                        endPos = 1024 * 1024 * m * i + (1024 * 1024 * m < fileLength - startPos ? 1024 * 1024 * m : fileLength - startPos) - 1;
                        Download(bufferedStreamWriter, startPos, endPos, dto.credentials.bucketName, fileKey);
                    }
                    bufferedStreamWriter.Flush();
                }
            }
            catch (Aliyun.OpenServices.OpenStorageService.OssException oe)
            {
                // The ErrorCode is compared with a fixed string to return -87; every other OSS
                // error gives -89. All four catch blocks log the exception before returning.
                if ("服务器拒绝该网络".Equals((oe as Aliyun.OpenServices.OpenStorageService.ServiceException).ErrorCode))//服务器拒绝该网络，不能访问此服务
                {
                    returnVal = -87;
                }
                else
                {
                    returnVal = -89;
                }
                CommonFunctions.WriteExceptionLog(oe, string.Format("OSS connect happend exception--  business logic:{0}", (oe as Aliyun.OpenServices.OpenStorageService.ServiceException).ErrorCode));
            }
            catch (System.Net.WebException ox)
            {
                returnVal = -89;
                CommonFunctions.WriteExceptionLog(ox, string.Format("OSS connect happend exception--  business logic:{0}", returnVal));
            }
            catch (System.IO.IOException s)
            {
                returnVal = -89;
                CommonFunctions.WriteExceptionLog(s, string.Format("OSS download file happend IO exception--  business logic:{0}", returnVal));
            }
            catch (Exception ex)
            {
                returnVal = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("OSS download file happend unknow exception--  business logic:{0}", returnVal));
            }
            // Stays 0 only when the metadata call, every range download and the flush all finish
            // without throwing.
            return returnVal;

        }
        /// <summary>
        /// 下载（断点下载）
        /// </summary>
        public int HttpDownLoad(OSSAccessDto dto, string localFilePath, string fileKey)
        {
            // Simply delegates, so it has the same return codes and the same effect on the static
            // client.
            return GetObjectPartly(dto, localFilePath, fileKey);
        }

        /// <summary>
        /// 计算拆分次数
        /// </summary>
        /// <param name="fileLength">文件大小</param>
        /// <param name="partSize">每份大小</param>
        /// <returns>拆分次数</returns>
        public int CalPartCount(long fileLength, long partSize)
        {
            // Ceiling division: 26214400 / 10485760 gives 2 with a remainder of 5242880, so the
            // count becomes 3. The result is cast to int.
            int count = (int)(fileLength / partSize);
            if (fileLength % partSize != 0)
                count++;
            return count;
        }
        /// <summary>
        /// 断点下载
        /// </summary>
        /// <param name="bufferedStream">写入的缓冲流</param>
        /// <param name="startPos">文件开始下载位置</param>
        /// <param name="endPos">文件结束下载位置</param>
        /// <param name="bucketName">OSS Bucket名</param>
        /// <param name="fileKey">OSS文件Key（包含OSS文件路径）</param>
        public void Download(BufferedStream bufferedStream, long startPos, long endPos, string bucketName, string fileKey)
        {
            Stream content = null;
            try
            {
                // SetRange asks only for bytes startPos through endPos inclusive, so each call
                // fetches exactly one part.
                var getObjectRequest = new Aliyun.OpenServices.OpenStorageService.GetObjectRequest(bucketName, fileKey);
                getObjectRequest.SetRange(startPos, endPos);
                // Uses the static ossClient, so GetObjectPartly must have set it before this call.
                var ossObject = ossClient.GetObject(getObjectRequest);
                //每次读取文件流大小
                byte[] bt = new byte[1024 * 1024];
                content = ossObject.Content;
                int readSize = 0;
                // Seeking to startPos before writing places each part at its own file offset,
                // independent of which parts were written before.
                bufferedStream.Seek(startPos, SeekOrigin.Begin);
                // Copies the range in 1 MB chunks until Read returns 0. Exceptions go up to the
                // caller, and the response stream is disposed in finally either way.
                while ((readSize = content.Read(bt, 0, bt.Length)) > 0)
                {
                    bufferedStream.Write(bt, 0, readSize);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (content != null)
                {
                    content.Dispose();
                }
            }
        }
        /// <summary>
        /// OSS连接并设置代理
        /// </summary>
        private Aliyun.OpenServices.OpenStorageService.OssClient getOSSClient()
        {
            // Builds a new client on every call, using the same reflection lookup of the default
            // proxy and the fixed endpoint.
            Aliyun.OpenServices.ClientConfiguration conf;
            System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
            System.Net.WebProxy wp = proxy.GetType().GetProperty("WebProxy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(proxy, null) as System.Net.WebProxy;
            if (wp.Address != null)
            {
                conf = new Aliyun.OpenServices.ClientConfiguration();
                conf.ProxyHost = wp.Address.Host;
                conf.ProxyPort = wp.Address.Port;
                return new Aliyun.OpenServices.OpenStorageService.OssClient(endPoint, "YOUR_ACCESS_KEY_ID", "YOUR_ACCESS_KEY_SECRET", conf);
            }
            return new Aliyun.OpenServices.OpenStorageService.OssClient(endPoint, "YOUR_ACCESS_KEY_ID", "YOUR_ACCESS_KEY_SECRET");
        }
        /// <summary>
        /// 获取OSS文件内容
        /// </summary>
        /// <param name="bucketName">OSS Bucket名</param>
        /// <param name="key">OSS 文件Key（包含OSS文件路径）</param>
        /// <returns>返回下载文件</returns>
        public string GetObject(string bucketName, string key)
        {
            try
            {
                // Any failure, from client creation through decoding, is logged and the method
                // returns an empty string, so callers cannot tell a failure apart from an empty
                // object.
                var ossObject = getOSSClient().GetObject(bucketName, key);
                StringBuilder builder = new StringBuilder();
                using (Stream stream = ossObject.Content)
                {

                    byte[] bytes = new byte[1024];
                    // The Decoder keeps its state between reads, so a multi-byte character split
                    // across two 1024-byte chunks is still decoded correctly. Encoding.Default is
                    // the system's default code page.
                    Decoder decoder = Encoding.Default.GetDecoder();
                    // Sized with GetMaxCharCount(1024), so one full chunk of bytes always fits in
                    // the char buffer.
                    char[] chars = new char[Encoding.Default.GetMaxCharCount(1024)];
                    int streamLength = 0;
                    while ((streamLength = stream.Read(bytes, 0, 1024)) != 0)
                    {
                        int charCount = decoder.GetChars(bytes, 0, streamLength, chars, 0);
                        builder.Append(chars, 0, charCount);
                    }
                }
                return builder.ToString();
            }
            catch (Exception oex)
            {
                CommonFunctions.WriteExceptionLog(oex, "Load XML Template from OSS Fauld!");
            }
            return "";
        }
        /// <summary>
        /// 获取OSS文件大小
        /// </summary>
        /// <param name="bucketName">OSS Bucket名</param>
        /// <param name="key">OSS文件Key（包含OSS文件路径）</param>
        public long GetObjectSize(string bucketName, string key)
        {
            try
            {
                // Any exception gives 0, the same value an empty object returns.
                var metadata = getOSSClient().GetObjectMetadata(bucketName, key);
                long fileLength = metadata.ContentLength;
                return fileLength;
            }
            catch(Exception)
            {
                
            }
            return 0;
        }
        /// <summary>
        /// 断点下载
        /// </summary>
        /// <param name="bufferedStream">写入的缓冲流</param>
        /// <param name="startPos">文件开始下载位置</param>
        /// <param name="endPos">文件结束下载位置</param>
        /// <param name="bucketName">OSS Bucket名</param>
        /// <param name="fileKey">OSS文件Key（包含OSS文件路径）</param>
        public void Download(BufferedStream bufferedStream, long startPos, long endPos, string localFilePath,string bucketName, string fileKey)
        {
            Stream content = null;
            try
            {
                var getObjectRequest = new Aliyun.OpenServices.OpenStorageService.GetObjectRequest(bucketName, fileKey);
                getObjectRequest.SetRange(startPos, endPos);
                // The client is built for the fixed endpoint, so bucketName and fileKey refer to
                // that endpoint, not to the DTO credentials that GetObjectPartly uses.
                var ossObject = getOSSClient().GetObject(getObjectRequest);
                //每次读取文件流大小
                byte[] bt = new byte[1024 * 1024];
                content = ossObject.Content;
                int readSize = 0;
                bufferedStream.Seek(startPos, SeekOrigin.Begin);
                while ((readSize = content.Read(bt, 0, bt.Length)) > 0)
                {
                    bufferedStream.Write(bt, 0, readSize);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (content != null)
                {
                    content.Dispose();
                }
            }
        }
    }
}
