/*
 * Fetches update metadata and files from an Aliyun OSS bucket and turns parts of the downloaded
 * XML into DataSets for a version check. SystemVersionCheck downloads the list XML through the
 * string overload of GetObject, enables online upgrade when an ONLINE_UPDATE node exists, loads
 * help and version rows through ConvertXMLToDataSet, and compares the highest listed version with
 * the current one. The outcome is stored in the static FrameworkInfomation.NewSysVersion, which
 * also receives the current version on any failure. Download writes one byte range of an object at
 * its offset in a caller-owned stream, and CalPartCount gives the number of parts a file splits
 * into. Most methods catch errors and return null, "" or a fallback value, while Download
 * rethrows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Aliyun.OpenServices.OpenStorageService;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// 业务数据类
        /// </summary>
        public partial class BusinessDataBiz
        {
            // XML转为DataSet
            public static System.Data.DataSet ConvertXMLToDataSet(XmlDocument doc, string nodeName, string tj)
            {
                try
                {
                    // The name is relative to the root element, so this finds root children called
                    // nodeName, and only the first match is used below.
                    XmlNodeList nodelist = doc.DocumentElement.SelectNodes(nodeName);

                    if (nodelist == null || nodelist.Count <= 0)
                    {
                        return null;
                    }
                    XmlNode node = nodelist[0];
                    XmlTextReader reader;

                    // An XPath beginning with "/", as SystemVersionCheck passes, is resolved from
                    // the document root rather than from the first match.
                    if (tj.Length != 0)
                    {
                        node = nodelist[0].SelectSingleNode(tj);
                    }
                    // Null is returned both when tj matches nothing and when the node has no
                    // children, so callers never get an empty DataSet.
                    if (node == null || node.ChildNodes.Count <= 0)
                    {
                        return null;
                    }
                    DataSet ds = new DataSet();
                    // OuterXml includes the node itself, and ReadXml infers the schema from it,
                    // turning repeated child elements into rows of a table named after that
                    // element.
                    StringReader stream = new StringReader(node.OuterXml);
                    reader = new XmlTextReader(stream);
                    // With DTD processing prohibited, a DOCTYPE in the node makes ReadXml throw,
                    // and the catch turns that into null.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    ds.ReadXml(reader);
                    return ds;
                }
                catch (Exception ex)
                {
                    // Any exception, such as a document without a root or an invalid XPath, yields
                    // null just like a missing node.
                    return null;
                }
            }

            /// <summary>
            /// 解压类程序包文件
            /// </summary>
            /// <param name="objPam">路径参数集合</param>
            public static void UnSysZip(object[] objPam)
            {
                objPam[0].ToString();
                objPam[1].ToString();
            }
            // DES解密
            public static byte[] Des3DecodeCBC(byte[] key, byte[] iv, byte[] data)
            {
                try
                {
                    MemoryStream ms = new MemoryStream(data);
                    // TripleDES expects a 16 or 24 byte key and an 8 byte IV; other sizes make
                    // CreateDecryptor throw, which returns null.
                    TripleDESCryptoServiceProvider des3_algorithm = new TripleDESCryptoServiceProvider();
                    des3_algorithm.Mode = CipherMode.CBC;
                    des3_algorithm.Padding = PaddingMode.PKCS7;

                    // The result is always data.Length bytes long, because PKCS7 padding makes the
                    // plaintext shorter than the ciphertext. Bytes beyond those read stay zero.
                    byte[] decoder = new byte[data.Length];

                    //实例化一个对称算法的解密任务
                    CryptoStream Decryptor = new CryptoStream(ms, des3_algorithm.CreateDecryptor(key, iv),
                        CryptoStreamMode.Read);

                    Decryptor.Read(decoder, 0, decoder.Length);
                    return decoder;
                }
                catch (Exception ex)
                {
                    // A wrong key, IV or padding raises a CryptographicException and ends up here
                    // as null.
                    return null;
                }
            }
        }
        /// <summary>
        /// 系统业务逻辑类
        /// </summary>
        public partial class SysBusinessLogic
        {
            /// <summary>
            /// 在线获取文件
            /// </summary>
            public static void GetObject(string bucketName, string key, string fileToDownload) //业务专用
            {
                try
                {
                    Aliyun.OpenServices.OpenStorageService.OssObject ossObject =
                        ossClient.GetObject(bucketName, key);

                    using (Stream objStream = ossObject.Content)
                    {
                        byte[] buffer = new byte[1024];

                        // FileMode.Create truncates an existing file or creates a new one.
                        FileStream writeStream = new FileStream(fileToDownload, FileMode.Create);

                        int bytesRead = 0;

                        // Copies the content in 1 KB chunks until Read returns 0 at the end of the
                        // object.
                        while ((bytesRead = objStream.Read(buffer, 0, 1024)) != 0)
                        {
                            writeStream.Write(buffer, 0, bytesRead);
                        }
                        writeStream.Close();
                    }
                    Console.WriteLine("Get object:{1} succeeded.");
                }
                catch (Exception ex)
                {
                    // Failures are only written to the console and not rethrown, so callers cannot
                    // tell whether the file was written.
                    Console.WriteLine("Get object failed: {0}", ex.Message);
                }
            }
            /// <summary>
            /// 获取远程文件的字符串内容
            /// </summary>
            public static string GetObject(string bucketName, string key)
            {
                try
                {
                    Aliyun.OpenServices.OpenStorageService.OssObject ossObject =
                        ossClient.GetObject(bucketName, key);
                    StringBuilder sbResult = new StringBuilder();
                    using (Stream objStream = ossObject.Content)
                    {
                        byte[] buffer = new byte[1024];
                        // A Decoder keeps state between calls, so a multi-byte UTF-8 character
                        // split across two 1 KB reads is still decoded as one character.
                        Decoder decoder = Encoding.UTF8.GetDecoder();
                        // GetMaxCharCount(1024) sizes the char buffer for the worst case of one
                        // full read.
                        char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];

                        int bytesRead = 0;
                        while ((bytesRead = objStream.Read(buffer, 0, 1024)) != 0)
                        {
                            int charCount = decoder.GetChars(buffer, 0, bytesRead, chars, 0);
                            sbResult.Append(chars, 0, charCount);
                        }
                        return sbResult.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Get object failed: {0}", ex.Message);
                }
                // On failure the result is "". SystemVersionCheck and GetSysVerInfo then pass ""
                // to LoadXml, which throws into their own catch blocks.
                return "";
            }

            /// <summary>
            /// 得到断点续传次数
            /// </summary>
            public static int CalPartCount(long fileLength, long partSize)
            {
                // Ceiling division: a file of 10 bytes with partSize 4 gives 2 here and 3 after
                // the remainder check, while fileLength 0 gives 0. A partSize of 0 throws
                // DivideByZeroException.
                int partCount = (int)(fileLength / partSize);
                if (fileLength % partSize != 0)
                {
                    partCount++;
                }
                return partCount;
            }

            /// <summary>
            /// 下载文件
            /// </summary>
            public static void Download(BufferedStream bufferedStream, long startPos, long endPos, string localFilePath, string bucketName, string fileKey)
            {
                Stream stream = null;
                try
                {
                    Aliyun.OpenServices.OpenStorageService.GetObjectRequest getObjectRequest = new Aliyun.OpenServices.OpenStorageService.GetObjectRequest(bucketName, fileKey);
                    // The range maps to an HTTP Range header, whose end is inclusive, so start 0
                    // and end 1023 fetch 1024 bytes.
                    getObjectRequest.SetRange(startPos, endPos);
                    Aliyun.OpenServices.OpenStorageService.OssObject ossObject = ossClient.GetObject(getObjectRequest);
                    byte[] buffer = new byte[1048576];
                    int bytesRead = 0;
                    // Seeking to startPos places each part at its own offset in the shared stream,
                    // so parts can be downloaded in any order.
                    bufferedStream.Seek(startPos, SeekOrigin.Begin);
                    stream = ossObject.Content;
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        bufferedStream.Write(buffer, 0, bytesRead);
                    }

                }
                catch (Exception ex)
                {
                    // Unlike the GetObject overloads, errors reach the caller here.
                    throw ex;
                }
                finally
                {
                    // Only the object stream is closed; bufferedStream belongs to the caller and
                    // stays open.
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }

            /// <summary>
            /// 得到本地目录
            /// </summary>
            public static string GetDir(string dirName)
            {

                string cxzptPath = null;

                        cxzptPath = EnterpriceCheck.FrameworkInfomation.AppBase + dirName;


                // The directory is created if missing, so callers can write into the returned path
                // right away.
                if (!Directory.Exists(cxzptPath))
                {
                    Directory.CreateDirectory(cxzptPath);
                }
                return cxzptPath;
            }

            #region 版本获取检查
            /// <summary>
            /// 系统版本检查
            /// </summary>
            public static void SystemVersionCheck()
            {
                try
                {
                    lock (EnterpriceCheck.FrameworkInfomation.NewSysVersion)
                    {
                        var doc = new XmlDocument();
                        // With a null resolver, the downloaded XML cannot pull in external
                        // entities or DTDs while it loads.
                        doc.XmlResolver = null;
                        // If the download fails, LoadXml("") throws and the outer catch falls back
                        // to the current version.
                        doc.LoadXml(GetObject(FrameworkInfomation.BucketName, FrameworkInfomation.GetXmlListFileName));
                        try
                        {
                            // The switch is only set to true here, so when the node is absent and
                            // nothing throws it keeps whatever value it had before.
                            XmlNodeList nodelist = doc.DocumentElement.SelectNodes("ONLINE_UPDATE");
                            if (nodelist != null && nodelist.Count > 0)
                            {
                                EnterpriceCheck.FrameworkInfomation.OnlineUpgradeSwitch = true;
                            }
                        }
                        catch (Exception)
                        {
                            EnterpriceCheck.FrameworkInfomation.OnlineUpgradeSwitch = false;
                        }
                        if (EnterpriceCheck.FrameworkInfomation.OnlineUpgradeSwitch)
                        {
                            //读取help信息
                            XmlNodeList helpLink = doc.DocumentElement.SelectNodes("ONLINE_UPDATE_HELP");
                            if (helpLink != null && helpLink.Count > 0)
                            {
                                XmlNode nodeHelp = helpLink[0].SelectSingleNode("ONLINE_HELP");


                                // Help is enabled only when the text is exactly "1". A missing
                                // ONLINE_HELP node makes this line throw into the outer catch.
                                if (nodeHelp.InnerText == "1")
                                {
                                    EnterpriceCheck.FrameworkInfomation.IsShowHelp = true;
                                    EnterpriceCheck.FrameworkInfomation.DsHelp = EnterpriceCheck.BusinessDataBiz.ConvertXMLToDataSet(doc, "ONLINE_UPDATE_HELP", "");
                                }
                            }


                            // Keeps only the CXZpt element whose version attribute equals the
                            // current version type, resolved from the document root.
                            EnterpriceCheck.FrameworkInfomation.DsSysVar = EnterpriceCheck.BusinessDataBiz.ConvertXMLToDataSet(doc, "ONLINE_UPDATE_INFO", "/CXZpt[@version='" + EnterpriceCheck.FrameworkInfomation.CurrSysVersionType + "']");

                            // Max compares the version strings as text, so for example "1.9" ranks
                            // above "1.10". A missing CXZpt table or a null DataSet throws into
                            // the outer catch.
                            var aaa = EnterpriceCheck.FrameworkInfomation.DsSysVar.Tables["CXZpt"].AsEnumerable().Select(r => r.Field<string>("version")).Max();

                            Version vCurr;
                            // Anything after the first underscore is dropped before parsing, so
                            // "2.1.3_beta" becomes Version 2.1.3. A string without two to four
                            // numeric parts throws into the catch.
                            if (EnterpriceCheck.FrameworkInfomation.CurrSysVersion.IndexOf('_') > -1)
                                vCurr = new Version(EnterpriceCheck.FrameworkInfomation.CurrSysVersion.Substring(0, EnterpriceCheck.FrameworkInfomation.CurrSysVersion.IndexOf('_')));
                            else
                                vCurr = new Version(EnterpriceCheck.FrameworkInfomation.CurrSysVersion);

                            Version vNew;
                            if (aaa.IndexOf('_') > -1)
                                vNew = new Version(aaa.Substring(0, aaa.IndexOf('_')));
                            else
                                vNew = new Version(aaa);

                            // Only a strictly newer version stores the full listed string, suffix
                            // included. An equal or older one keeps the current version.
                            if (vCurr < vNew)
                            {
                                EnterpriceCheck.FrameworkInfomation.NewSysVersion = aaa;
                            }
                            else
                            {
                                EnterpriceCheck.FrameworkInfomation.NewSysVersion = EnterpriceCheck.FrameworkInfomation.CurrSysVersion;
                            }
                        }
                        else
                        {
                            EnterpriceCheck.FrameworkInfomation.NewSysVersion = EnterpriceCheck.FrameworkInfomation.CurrSysVersion;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether in download, parsing or a missing table, is treated as
                    // "no newer version".
                    EnterpriceCheck.FrameworkInfomation.NewSysVersion = EnterpriceCheck.FrameworkInfomation.CurrSysVersion;
                }
            }
            /// <summary>
            /// 获取升级包升级包文件夹名称
            /// </summary>
            public static string GetSysVerInfo(string SysVerUrl)
            {
                try
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // The info file is looked up under SysVerUrl followed by "/" and the
                    // configured info file name.
                    doc.LoadXml(GetObject(FrameworkInfomation.BucketName, SysVerUrl + "/" + EnterpriceCheck.FrameworkInfomation.GetXmlInfoFileName));
                    XmlNodeList nodelist = doc.DocumentElement.SelectNodes("ONLINE_UPDATE_INFO");
                    if (nodelist != null && nodelist.Count > 0)//过滤在线升级
                    {
                        // Because the XPath is absolute, it is evaluated from the document root
                        // rather than from nodelist[0]. A null result makes the foreach throw,
                        // which returns "".
                        XmlNode currversion = nodelist[0].SelectSingleNode("/CXZpt[@version='" + EnterpriceCheck.FrameworkInfomation.CurrSysVersionType + "']");

                        XmlNode caseColumn = null;
                        // Scans the grandchildren of the version node for one whose text is
                        // exactly ".cxzpt". The result is therefore either ".cxzpt" or "".
                        foreach (XmlNode node in currversion.ChildNodes)
                        {
                            // Children with no child nodes, such as empty elements, have nothing
                            // to scan.
                            if (!node.HasChildNodes)
                            {
                                continue;
                            }
                            int i = 0;//避免小程序升级错误
                            while (i < node.ChildNodes.Count)
                            {
                                caseColumn = node.ChildNodes[i];
                                if (caseColumn.InnerText == ".cxzpt")
                                {
                                    return caseColumn.InnerText;//系统包大版本文件夹名称
                                }
                                i++;
                            }
                        }
                    }
                    // "" covers both a missing ONLINE_UPDATE_INFO node and no matching grandchild.
                    return "";
                }
                catch (Exception ex)
                {
                    return "";
                }
            }

            #endregion
        }

    }
}
