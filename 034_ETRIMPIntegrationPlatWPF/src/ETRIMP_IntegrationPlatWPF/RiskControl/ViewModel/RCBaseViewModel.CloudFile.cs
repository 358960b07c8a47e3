/*
 * Downloads a named attachment from cloud storage into the common export directory and reports the
 * outcome through a shared list of operations. A download entry is registered as in progress
 * first. Cloud access is then checked for the attachment kind, and only a zero status leads to the
 * download. The result is written onto the entry and into the operation log, and the shared
 * finished counter goes up once per call.
 */
using System;
using System.Collections.Generic;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using WelveLio;
using ElraDor.Helper;
using MahApps.Metro.Controls.Dialogs;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCBaseViewModel : ObservableObject
    {
        #region 导出审查用文件

        public void LoadFileFromCloud(string fjtype, string fjname)
        {
            // Any fjtype other than the two recognised strings falls back to FjType.FJ.
            FjType fj = FjType.FJ;
            if ("法规".Equals(fjtype))
                fj = FjType.FG;
            else if ("方案".Equals(fjtype))
                fj = FjType.FA;

            FjOperateEntity entity =
                new FjOperateEntity(fjname, OperateType.Download, OperateStatus.Doing);
            // The entry is registered before any cloud call, so it is listed even when access
            // fails.
            RiskControlViewModel.Instence.AddFjOperateInfo(entity);

            string fileName = System.IO.Path.Combine(CommonFunctions.GetCommonExportDirectory(), fjname);

            try
            {
                OSSAccessDto oSSAccess;

                List<Object> list = _bizLogic.CheckCloudAccess(fj, out oSSAccess);

                // The first element of the check result is parsed as an integer; any non-zero
                // value counts as denied and skips the download.
                if (int.Parse(list[0].ToString()) != 0)
                {
                    // Entry status changes are marshalled onto the UI dispatcher thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        entity.OptStatus = OperateStatus.Error;
                        OperationLog.WriteLog(fjname, "下载附件失败", DateTime.Now);
                    }));
                }
                else
                {
                    //下载文件
                    int downResult = _bizLogic.DownLoadFileFromCloud(oSSAccess, fileName, SelectItem.GetPrimaryKeyValue().ToString());

                    // Cuts off the file name to keep the containing folder, e.g. "C:\Export\a.pdf"
                    // gives "C:\Export"; this folder is stored on the entry after success.
                    string path = fileName.Substring(0, fileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar));

                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (downResult != 0)
                        {
                            entity.OptStatus = OperateStatus.Error;
                            OperationLog.WriteLog(fjname, "下载附件失败", DateTime.Now);
                        }
                        else
                        {
                            entity.OptStatus = OperateStatus.Success;
                            entity.FilePath = path;
                            OperationLog.WriteLog(fjname, "下载附件成功", DateTime.Now);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载附件异常");
                entity.OptStatus = OperateStatus.Error;
                OperationLog.WriteLog(fjname, "下载附件失败", DateTime.Now);
            }

            // This runs on every outcome, because the catch block handles all exceptions.
            RiskControlViewModel.Instence.CountFinish++;
        }
        #endregion

    }
}
