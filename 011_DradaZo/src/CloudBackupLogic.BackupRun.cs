/*
 * Runs one cloud backup pass: clears the temp folder and fetches access results. If the second
 * result holds a password, it is stored in the cloud config and saved once to a local file. It
 * then lists cloud files, writes a version XML, uploads the files in Arguments[0] and records the
 * time. Exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using ETRIMP_Common;
using System.IO;
using ETRIMP_BusinessLogic;
using CryptoUtilities;
namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        private sealed partial class BackupRun
        {
            public void Run()
            {
                try
                {
                    Owner.ClearTempFloder();
                    AccessResults = Owner.BackAccess();

                    if (AccessResults.Count > 1 && AccessResults[1] != null && !string.IsNullOrEmpty(AccessResults[1].ToString()))
                    {
                        // A result of zero or less ends the run here, so no listing or upload
                        // happens.
                        if (Owner.UpdateCloudPW(AccessResults[1].ToString()) <= 0)
                        {
                            return;
                        }
                        SysInformation.SysCfgInfo.CloudApp.Password = AccessResults[1].ToString();

                        string localPath = SysInformation.SysCfgInfo.BackupPath + "\\CloudBackUp\\" + SysInformation.SysInfo.Cpcode + CryptoHelpers.DecryptString(259408);

                        // The file is written only when absent, so an existing file keeps its old
                        // contents.
                        if (!File.Exists(localPath))
                        {
                            Owner.SaveCloudPwdToTxt(localPath, AccessResults[1].ToString());
                        }
                    }

                    Result = Owner.GetCloudFileList(OSSParam.ossAccessInfo, Arguments, true);

                    // Only zero continues; any other code stays in Result and skips the upload.
                    if (Result == 0)
                    {
                        object[] para = new object[3];
                        para[0] = Owner.GetTempFloderPath();
                        para[1] = true;
                        para[2] = 0;

                        Owner.GetXMLDate(para);//生成客户端版本号XML文件到临时文件夹

                        Result = Owner.UpLoadFile((List<string>)Arguments[0], true);
                        if (Result == 0)
                        {
                            // The "HH" format gives a 24-hour clock.
                            Owner.UpdateAppConfigXml(GlobalSystemParam.Cpcode, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                        // Runs whether or not the upload succeeded.
                        Owner.ClearTempFloder();//云备份完成之后清空临时文件夹
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "CloudBackupLogic-UploadBackUp 上传备份文件失败" + ex.ToString());
                }
            }
        }
    }
}
