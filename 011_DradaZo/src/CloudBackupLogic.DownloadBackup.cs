/*
 * Downloads a named backup archive from Aliyun OSS into the temp folder in ranged parts, restores
 * local databases from it, and unpacks archive contents. DownLoadBackUpFile builds the local path
 * and passes it through DownloadBackupObject to GetObjectPartly. GetObjectPartly sizes the object,
 * splits it with GetPartCount and calls DownloadRange once per part; both use the ossClient field
 * that GetObjectPartly sets. Progress is shared through the static OSSParam holder, which stores
 * the restore folder, base name, database selection and restore flags. Errors are logged and
 * returned as negative int codes instead of being thrown.
 */
using Aliyun.OpenServices;
using Aliyun.OpenServices.OpenStorageService;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;

namespace DradaZo
{
    public partial class CloudBackupLogic {

        /// <summary>
        /// Returns 0 on success, -92 if this method itself throws, and otherwise the code from
        /// GetObjectPartly (-87 or -89). The local file name is the temp folder, a backslash,
        /// fileName and the zip suffix, so fileName is passed without an extension.
        /// </summary>
        public  int DownLoadBackUpFile(String fileName)
        {
            int ret;
            int iResult = 0;
            try
            {
                string locallocatfileName = GetTempFloderPath() + @"\" + fileName + StringEnum.GetStringValue(StringEnum.Enum_Zip);

                // Any existing local archive is removed first so the download always starts from
                // an empty file and the restore path and base name are set again.
                if (File.Exists(locallocatfileName))
                {
                    File.Delete(locallocatfileName);
                }
                if (!File.Exists(locallocatfileName))
                {
                    // The OSS key is built the same way as the local name, with dto.folder as its
                    // prefix and the same zip suffix.
                    iResult = DownloadBackupObject(OSSParam.ossAccessInfo, locallocatfileName, fileName);
                    if (iResult == 0)
                    {
                        // Only a successful download records these. A failed one leaves the
                        // previous OSSParam restore path and base name unchanged.
                        OSSParam.RestoreDataBasePath = Path.GetDirectoryName(locallocatfileName);
                        // GetFileNameWithoutExtension strips only the zip suffix, so the base name
                        // equals the fileName argument.
                        OSSParam.RestoreBaseName = Path.GetFileNameWithoutExtension(locallocatfileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions raised in this method reach here. GetObjectPartly catches its
                // own and returns a code.
                iResult = -92;
                ExceptionProcessing.ExceptionDeal(ex, "实例API名称：DownLoadBackUpFile，返回数据：" + iResult);
            }
            finally
            {
                ret = iResult;

            }
            return ret;
        }

        /// <summary>
        /// 按备份文件名下载OSS上的备份文件
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="localFilePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private  int DownloadBackupObject(OSSAccessDto dto, string localFilePath, string fileName)
        {
            int iResult = 0;
            // The key is dto.folder, then fileName, then the zip suffix. dto.folder therefore
            // needs its own trailing separator if the bucket uses one.
            iResult = GetObjectPartly(dto, localFilePath, dto.folder + fileName + StringEnum.GetStringValue(StringEnum.Enum_Zip));
            return iResult;
        }

        /// <summary>
        /// 分段下载OSS上的备份文件
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="localFilePath"></param>
        /// <param name="fileKey"></param>
        /// <returns></returns>
        public  int GetObjectPartly(OSSAccessDto dto, string localFilePath, string fileKey)
        {
            ObjectMetadata objectMeta = null;
            long fileLength = 0;
            int partCount = 0;
            long beginPos = 0;
            long endPos = 0;
            int m = 0;
            int iResult = 0;
            try
            {
                // With a proxy address set, the client is built with the proxy host and port.
                // Otherwise it uses the default configuration. Either way the ossClient field is
                // replaced before DownloadRange runs, since DownloadRange depends on it.
                if (webProxy.Address != null)
                {
                    var config = new ClientConfiguration();
                    config.ProxyHost = webProxy.Address.Host;
                    config.ProxyPort = webProxy.Address.Port;
                    ossClient = new OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.bucketName, config);
                }
                else
                {
                    ossClient = new OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.bucketName);
                }
                // Create truncates an existing file, so no tail bytes of an earlier, longer file
                // stay after the download.
                FileStream ffsr = new FileStream(localFilePath, FileMode.Create);
                using (var fs = ffsr)
                {
                    BufferedStream bufferedOutputStream = new BufferedStream(fs);

                    // The object's size comes from its metadata, not from the download, so the
                    // part loop knows its bounds in advance.
                    objectMeta = ossClient.GetObjectMetadata(BucketKey(dto.credentials.bucketName), fileKey);
                    fileLength = objectMeta.ContentLength;
                    // Parts are 10485760 bytes (10 MiB). A zero-length object gives zero parts, so
                    // no range is requested and an empty local file remains.
                    partCount = GetPartCount(fileLength, 10485760L);

                    // Example: a 25 MiB object gives 3 parts. Their inclusive ranges are
                    // 0–10485759, 10485760–20971519 and 20971520 to fileLength-1, and the last
                    // part is the short remainder.
                    for (m = 0; m < partCount; m++)
                    {
                        beginPos = 10485760L * m;
                        // The full-size branch applies only when more than one part's worth of
                        // bytes remain. An exactly full final part falls to the else branch, which
                        // gives the same end position.
                        if (10485760L < (fileLength - beginPos)) {
                            endPos = beginPos +  10485760L - 1;
                        } else {
                            endPos = fileLength - 1;
                        }
                        
                        DownloadRange(bufferedOutputStream, beginPos, endPos, BucketKey(dto.credentials.bucketName), fileKey);
                    }
                    // Closing the BufferedStream flushes its pending bytes into fs before the
                    // using block disposes fs.
                    bufferedOutputStream.Close();
                }
                
            }
            catch (OssException ex)
            {
                // A missing bucket maps to -87. Every other OSS, network, IO or general failure
                // maps to -89. All of them are logged and none is rethrown.
                if (ex.Code.Equals("NoSuchBucket"))
                {
                    iResult = -87;
                }
                else
                {
                    iResult = -89;
                }
                ExceptionProcessing.ExceptionDeal(ex, "Failed with error info: " + ex.Code);
            }
            catch (WebException ex)
            {
                iResult = -89;
                ExceptionProcessing.ExceptionDeal(ex, "WebException with error info: " + iResult);
            }
            catch (IOException ex)
            {
                iResult = -89;
                ExceptionProcessing.ExceptionDeal(ex, "IOException with error info: " + iResult);
            }
            catch (Exception ex)
            {
                iResult = -89;
                ExceptionProcessing.ExceptionDeal(ex, "Exception with error info: " + iResult);
            }
            return iResult;
        }

        /// <summary>
        /// 计算Part的个数，每10M为一个Part
        /// </summary>
        /// <param name="fileLength"></param>
        /// <param name="filePartSize"></param>
        /// <returns></returns>
        private  int GetPartCount(long fileLength, long filePartSize)
        {
            // Integer division counts the full parts, and any remainder adds one more. Example: 25
            // MiB / 10 MiB gives 2 with a remainder, so the result is 3. The cast to int limits
            // the count to int range.
            int iResult = (int)(fileLength / filePartSize);
            if ((fileLength % filePartSize) != 0)
            {
                iResult++;
            }
            return iResult;
        }

        /// <summary>
        /// 下载部分文件
        /// </summary>
        /// <param name="bufferedOutputStream"></param>
        /// <param name="beginPos"></param>
        /// <param name="endPos"></param>
        /// <param name="bucketName"></param>
        /// <param name="key"></param>
        private  void DownloadRange(BufferedStream bufferedOutputStream, long beginPos,
                                            long endPos, String bucketName, String key)
        {
            Stream content = null;
            try
            {
                
                GetObjectRequest getObjectRequest = new GetObjectRequest(bucketName, key);
                //下载指定区间的数据，Range范围，单位：字节
                getObjectRequest.SetRange(beginPos, endPos);
                // SetRange uses inclusive byte positions, so the response carries endPos -
                // beginPos + 1 bytes.
                OssObject result = ossClient.GetObject(getObjectRequest);
                var buf = new byte[1024 * 1024];
                int len = 0;
                // Each range is written at its own offset from the start of the file, so the parts
                // land in place even if the loop order changed.
                bufferedOutputStream.Seek(beginPos, SeekOrigin.Begin);
                content = result.Content;
                // The body is copied in 1 MiB chunks until Read returns 0, which marks the end of
                // this range.
                while ((len = content.Read(buf, 0, buf.Length)) > 0)
                {
                    bufferedOutputStream.Write(buf, 0, len);
                }
            }
            catch (Exception ex)
            {
                // Any failure is passed up to GetObjectPartly, which maps it to an error code. The
                // finally block still closes the response stream first.
                throw ex;
            }
            finally
            {
                if (content != null)
                {
                    content.Close();
                }
            }
        }

        /// <summary>
        /// 导入数据处理
        /// </summary>
        public  int ImportData()
        {
            int iResult;
            // The database selection must be stored in OSSParam before ResetRestoreState, which
            // reads the history entry from it.
            OSSParam.RestoreDataBaseList = BuildRestoreOptions();
            // One-element array used as an out slot. It starts at 0, becomes -2 if the database
            // restore fails, and is read back as this method's result.
            Object[] objArray = new Object[] { 0 };
            ResetRestoreState(objArray);
            // These two updates run whatever the restore outcome. Failures in the platform updates
            // below are only logged and do not change the returned code.
            UpdateOnSystemVersion();
            UpdateBgdDataCjUnit();
            try
            {
                if (OSSParam.LeadinData == StringEnum.EasyDOBaseStr)
                {
                    platformProcessing.UpdateBgd();
                }

                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Test_environment)
                {
                    platformProcessing.UpdateDeclareData();
                }
            }
            catch (Exception ex)
            {
                ExceptionProcessing.ExceptionDeal(ex, "ImportData");
            }
            iResult = (int)objArray[0];
            return iResult;
        }

        /// <summary>
        /// 初始化还原数据库的列表
        /// </summary>
        /// <returns></returns>
        private  Dictionary<string, Boolean> BuildRestoreOptions()
        {
            // Maps each database key to whether it is selected for restore. Dictionary.Add throws
            // if two of these StringEnum keys are equal.
            OSSParam.RestoreType = StringEnum.Restore_AvailableData;
            Dictionary<string, Boolean> ResDataBaseDic = new Dictionary<string, Boolean>();

            if (OSSParam.LeadinData == StringEnum.EasyDOBaseStr)
            {
                // The EasyDO database is selected only when the imported data kind equals
                // EasyDOBaseStr, the same test ImportData uses before UpdateBgd.
                ResDataBaseDic.Add(StringEnum.EasyDOData, true);
            }
            else
            {
                ResDataBaseDic.Add(StringEnum.EasyDOData, false);
            }
            ResDataBaseDic.Add(StringEnum.TempData, true);
            ResDataBaseDic.Add(StringEnum.RuleManageData, true);

            if (CommonEnum.DeclareSystemType.Product_environment == ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType)
            {
                // History data is excluded in the product environment and included in every other
                // environment. Both tenement entries are always excluded.
                ResDataBaseDic.Add(StringEnum.HistoryData, false);
            }
            else
            {
                ResDataBaseDic.Add(StringEnum.HistoryData, true);
            }
            ResDataBaseDic.Add(StringEnum.TenementDataBase, false);
            ResDataBaseDic.Add(StringEnum.TenementData, false);
            return ResDataBaseDic;
        }

        /// <summary>
        /// 还原数据库并重置还原状态
        /// </summary>
        /// <param name="objArray"></param>
        private  void ResetRestoreState(Object[] objArray = null)
        {
            Object[] restoreResult = new Object[2];
            restoreResult[0] = false;
            restoreResult[1] = false;
            // RestoreDataBases receives a two-slot array that starts as false, false. Slot 0 is
            // then read as its success flag.
            RestoreDataBases(restoreResult);
            if (!(bool)restoreResult[0])
            {
                if (objArray != null && objArray.Length > 0)
                {
                    // On failure only the caller's slot is set. The OSSParam state is left
                    // untouched.
                    objArray[0] = -2;
                }
                return;
            }

            List<string> pathList = new List<string>();
            // The path list always holds the setting-text path. The database path is added only
            // when the selection contains the resource-267128 key mapped to false.
            pathList.Add(ReadSettingText());
            string historyKey = GetStringResource(267128);
            if (OSSParam.RestoreDataBaseList.ContainsKey(historyKey) && !OSSParam.RestoreDataBaseList[historyKey])
            {
                pathList.Add(BuildPathFor(SysInformation.SysInfo.DataBasePath));
            }

            LoadInportData();
            // If the import table has no rows, the method returns early and skips the OSSParam
            // cleanup below.
            if (OSSParam.dsInport.Tables[0].Rows.Count == 0)
            {
                objArray[0] = 0;
                return;
            }

            // isRestore is true only while ExecuteUserDefined runs. The lines after it reset every
            // restore field in OSSParam, so it must not be called again without new state.
            OSSParam.isRestore = true;
            ExecuteUserDefined(pathList.ToArray());
            OSSParam.RestoreDataBaseList = null;
            OSSParam.RestoreDataBasePath = "";
            OSSParam.updState = null;
            OSSParam.isRestore = false;
            OSSParam.dsInport = null;
            OSSParam.RestoreBaseName = GetStringResource(88972);
            OSSParam.RestoreType = string.Empty;
        }

        /// <summary>
        /// 取得目录路径，目录不存在时创建
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="subPath"></param>
        /// <returns></returns>
        private  string ResolveExistingPath(string basePath, string subPath)
        {
            // The two parts are joined without a separator, so one of them must provide the
            // backslash.
            string path = basePath + subPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// 解密并解压备份文件
        /// </summary>
        /// <param name="zipFileName">加密的压缩文件路径</param>
        /// <param name="dirPath">解压目录</param>
        private  List<string> ExtractEncryptedArchive(string zipFileName, string dirPath, ref int result)
        {
            // Substring from the last backslash keeps that backslash, so the copy has the same
            // name directly under dirPath. A path with no backslash makes LastIndexOf return -1,
            // and Substring throws.
            string  locallocatfileName= dirPath + zipFileName.Substring(zipFileName.LastIndexOf("\\"));
            File.Copy(zipFileName, locallocatfileName, true);

            List<string> retnList = new List<string>();
            result = 0;
          
            // Crypt runs with mode 0 before unzipping and mode 1 after, and only on the copy. The
            // source archive is never passed to Crypt. The result argument is always set to 0.
            Crypt(locallocatfileName,OSSParam.Crypt_key,0);
            // inHere is false here, so no zip password is set.
            retnList = UnzipArchive(locallocatfileName, dirPath, false);
            Crypt(locallocatfileName, OSSParam.Crypt_key, 1);

            return retnList;
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath">待解压文件路径</param>
        /// <param name="unZipDir">解压目录</param>
        private  List<string> UnzipArchive(String zipFilePath, String unZipDir, bool inHere = false )
        {
            List<string> retnList = new List<string>();
            //创建输入流 
            ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(zipFilePath.Trim()));

            // The password is applied only when inHere is true.
            if (inHere)
            {
                //Set the password
                zipStream.Password = OSSParam.RsaPassword;
            }
            //ZipEntry 对象用于表示 Zip 文件中的一个对象，比如一个文件或目录
            ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
            String unZipAddres = unZipDir;
            String tempPath = "";
            while ((theEntry = zipStream.GetNextEntry()) != null)
            {
                // The entry whose name equals the BackUpList value is skipped. Entries whose path
                // resolves outside unZipDir are skipped as well.
                if(!CommonEnum.DownLoadBackupFile.BackUpList.GetStringValue().Equals(theEntry.Name))
                {
                    if (!IsInsideFolder(unZipDir, theEntry.Name))
                    {
                        continue;
                    }
                    tempPath = Path.GetDirectoryName(theEntry.Name);

                    // tempPath keeps only the first folder plus its backslash. For example,
                    // "a\b\c.dbf" gives "a\", while "a\c.dbf" gives "a".
                    if (tempPath.IndexOf(@"\") >= 0)
                    {
                        tempPath = tempPath.Substring(0, tempPath.IndexOf(@"\") + 1);
                    }

                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    //下行概况，注意if循环中第一句话是创建目录(注意判断可以避免目录发生相互嵌套创建)，第二句话是再目录中创建指定的文件。 注：可参阅API
                    if (directoryName != "")
                    {
                        unZipAddres = unZipDir + @"\" + directoryName;
                        if (!Directory.Exists(unZipDir + @"\" + directoryName))
                        {
                            Directory.CreateDirectory(unZipAddres);
                        }
                    }
                    else if (directoryName == "" && fileName != "")
                    {
                        unZipAddres = unZipDir;
                        retnList.Add(fileName);
                    }
                    else if (directoryName != "" && fileName != "" && directoryName.IndexOf(@"\") > 0)
                    {
                        unZipAddres = unZipDir + @"\" + directoryName;

                    }
                    // This matches only single-level folders, such as "a" against tempPath "a",
                    // and sets the same target address again.
                    if (directoryName == tempPath)
                    {
                        unZipAddres = unZipDir + @"\" + tempPath;
                    }

                    // Directory entries have an empty file name, so they only create folders.
                    // File.Create overwrites any existing file with the same name.
                    if (fileName != String.Empty)
                    {
                        FileStream streamWriter = File.Create(unZipAddres + @"\" + fileName);

                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read on ZipInputStream returns the current entry's bytes and then 0
                            // at its end, so each file receives only its own data.
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        streamWriter.Close();
                    }
                }
                
            }
            zipStream.Close();

            return retnList;
        }

        /// <summary>
        /// 判断压缩项路径是否位于解压目录内
        /// </summary>
        /// <param name="baseDir">解压目录</param>
        /// <param name="entryName">压缩项名称</param>
        private bool IsInsideFolder(string baseDir, string entryName)
        {
            // The trailing backslash stops a sibling folder such as "dir2" from passing a prefix
            // check against "dir".
            string root = Path.GetFullPath(baseDir + @"\");
            // GetFullPath resolves ".." segments. A rooted entry name replaces root in
            // Path.Combine, so "..\x" or an absolute name resolves outside and returns false.
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 查询数据库返回DataSet
        /// </summary>
        /// <param name="Tablename"></param>
        /// <param name="dbpath"></param>
        /// <param name="dataSetTableName"></param>
        /// <returns></returns>
        private  DataSet QueryVfpDataSet(string Tablename, string dbpath, string dataSetTableName)
        {
            VFPDBHelper helper = new VFPDBHelper(dbpath);
            // The SQL is the table name followed by resource text 267162. It runs with an empty
            // parameter array, and the result table is named dataSetTableName.
            string sql1 = "Select * from " + Tablename + GetStringResource(267162);
            return helper.ExecuteDataSet(sql1, dataSetTableName, new object[0]);
        }

    }
}
