/*
 * Lists backup files in an OSS bucket and builds an encrypted local backup archive.
 * GetCloudFileList picks a folder prefix under GlobalSystemParam.Cpcode and passes it to
 * GetObjectList. GetObjectList builds an OssClient, through the proxy when one is set, and pages
 * through the listing to fill obj[0] with keys. GetXMLDate runs RunCloudBackup into a folder,
 * encrypts the result with ZipAndEncrypt and records the archive path in OSSParam. Results travel
 * through object arrays, and failures are returned as negative codes (-87, -89, -90, -91) instead
 * of being thrown.
 */
using Aliyun.OpenServices.OpenStorageService;
using System;
using System.Collections.Generic;
using Aliyun.OpenServices;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {

        /// <summary>
        /// 从OSS获取文件列表
        /// 返回值：0-ok，-89：系统异常
        /// </summary>
        public int GetCloudFileList(OSSAccessDto dto, object[] obj, bool isSilent = false)
        {
            int intSuccessFlag = 0;         
            // This is outside the try, so obj needs at least one slot or the exception reaches the
            // caller; once set, the caller gets an empty list even if listing fails.
            obj[0] = new List<string>();
            try
            {
                // For example, with Cpcode "C1" a silent call lists "C1/backup/pkgmanage/" and a
                // normal call lists "C1/backup/AllFiles/".
                if (isSilent) {
                    intSuccessFlag = this.GetObjectList(dto, GlobalSystemParam.Cpcode + "/backup/pkgmanage/", obj);
                }
                else{
                    intSuccessFlag = this.GetObjectList(dto, GlobalSystemParam.Cpcode + "/backup/AllFiles/", obj);
                }
            }
            catch (Exception e)
            {
                // GetObjectList catches its own errors and returns them as codes, so -89 here
                // covers only exceptions it lets through.
                intSuccessFlag = -89;
                LogUtil.LogError(e, "GetCloudFileList error=" + intSuccessFlag);
            }
            return intSuccessFlag;
        }



        /// <summary>
        /// 使用Aliyun Open Storage Service Servcie SDK来访问OSS上的文件，列出fileKey义为文件夹下的所有文件
        /// </summary>
        /// <param name="dto">包含访问OSS所需参数的对象</param>
        /// <param name="obj">文件列表,obj[0]是返回的列表</param>
        public int GetObjectList(OSSAccessDto dto, string fileKey,object[] obj)
        {
            int intSuccessFlag = 0;
            obj[0] = new List<string>();
            try
            {
                // webProxy and ossClient are instance fields, and ossClient is replaced on every
                // call using the credentials in dto, including its securityToken.
                if (webProxy.Address != null)
                {
                    ClientConfiguration conf = new ClientConfiguration();
                    conf.ProxyHost = webProxy.Address.Host;
                    conf.ProxyPort = webProxy.Address.Port;
                    ossClient = new OssClient(new Uri(dto.credentials.endPoint), dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken, conf);
                    
                }
                else{            
                    ossClient = new OssClient(dto.credentials.endPoint, dto.credentials.accessKeyId, dto.credentials.accessKeySecret, dto.credentials.securityToken);
                }
                // Create the object of ListObjectsRequest class.
                var listObjectsRequest = new ListObjectsRequest(dto.credentials.bucketName);
                // Set parameters for ListObjectsRequest.
                listObjectsRequest.Prefix = fileKey;
                // With "/" as the delimiter, only objects directly under the prefix come back as
                // summaries, and deeper keys are not added; starting the marker at fileKey skips
                // an object whose key equals the prefix itself.
                listObjectsRequest.Delimiter = "/";
                listObjectsRequest.Marker = fileKey;
                // List the objects.
                ObjectListing result;
                do
                {
                result = ossClient.ListObjects(listObjectsRequest);
                // Process the list of objects
                foreach (var summary in result.ObjectSummaries)
                {
                    if (fileKey == summary.Key.Split('/')[0])
                    {
                        continue;
                    }
                    ((List<string>)obj[0]).Add(summary.Key);
                }
                // NextMarker resumes after the last key returned, so listings longer than one page
                // are gathered until IsTruncated is false.
                listObjectsRequest.Marker = result.NextMarker;
                } while (result.IsTruncated);
            }
            catch (Aliyun.OpenServices.OpenStorageService.OssException oce)
            {
                //没有backup/AllFiles/目录，为首次上传
                if (oce.Message == "The specified key does not exist")
                {
                    // The match is on the exact message text, so callers can tell this case (-87)
                    // apart from other OSS errors (-89).
                    intSuccessFlag = -87;
                }
                else
                {
                    intSuccessFlag = -89;
                }

                LogUtil.LogError(oce, "GetObjectList error=" + oce.Message);
            }
            catch (Exception e)
            {
                intSuccessFlag = -89;
                LogUtil.LogError(e, "GetObjectList error=" + intSuccessFlag);
            }
            return intSuccessFlag;
        }


        public void GetXMLDate(object[] obj)
        {
            string path = string.Empty; 
            string zipPath = string.Empty;
            try
            {
                string fileName = string.Empty;
                // obj1 slots: [0] a true flag, [1] the working folder, [2] the status
                // RunCloudBackup writes back, and [3] the archive path.
                object[] obj1 = new object[4];


                path = obj[0].ToString();
                bool IsCloudBackup = (bool)obj[1];
                if (IsCloudBackup)
                {
                    fileName = FormatSysInfoText("CloudBackupCreateBackupFile","");
                    zipPath = FileUtil.Combine(path, fileName);
                }
                else
                {
                    fileName = FormatSysInfoText("CloudRestoreCreateBackupFile","");
                    zipPath = FileUtil.Combine(path, fileName);
                }
                obj1[0] = true;
                obj1[1] = path;
                obj1[2] = 0;
                obj1[3] = zipPath;
                if (GlobalSystemParam.IsNeedFlzl)
                {
                    UploadOss(fileName);
                }                
                RunCloudBackup(obj1);
                obj[2] = obj1[2];
                // A non-zero status from RunCloudBackup stays in obj[2], and encryption is
                // skipped.
                if (((int)obj[2]) != 0)
                {
                    return;
                }
                try
                {
                    int result = 0;
                    // Source and destination are the same path string.
                    result = ZipAndEncrypt(zipPath, zipPath + "");
                    if (result != 0)
                    {
                        // On failure the whole working folder is removed recursively before -90 is
                        // reported.
                        if (FileUtil.Exists(path))
                        {
                            FileUtil.Delete(path, true);
                        }
                        //提示用户上传失败
                        obj[2] = -90;
                        return;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.LogError(e, "cloudBackup error");
                    OSSParam.backUpFilePath = string.Empty;
                    if (FileUtil.Exists(path))
                    {
                        FileUtil.Delete(path, true);
                    }
                    obj[2] = -90;
                    return;
                }
                finally
                {
                    //删除加密流
                    if (FileUtil.Exists(zipPath))
                    {
                        // Runs on every exit from the inner try, the successful one included.
                        FileUtil.Delete(zipPath, true);
                    }
                }

                // Reached only when RunCloudBackup left status 0 and ZipAndEncrypt returned 0.
                OSSParam.backUpFilePath = zipPath + "";
            }
            catch (Exception e)
            {
                if (FileUtil.Exists(path))
                {
                    FileUtil.Delete(path, true);
                }
                // -91 covers failures outside the encryption step, such as obj[1] not holding a
                // bool.
                obj[2] = -91;
                LogUtil.LogError(e, "cloudBackup error=" + obj[2]);
            }
        }




       
    }
}
