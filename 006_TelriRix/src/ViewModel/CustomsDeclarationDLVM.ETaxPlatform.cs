/*
 * Builds an e-tax platform client from the current carrier's system information, and checks
 * whether a declaration and item number pair was already downloaded. The check reads two counts
 * from the third-party downloader, deletes orphaned records, and updates the first GdDownInfoItems
 * row and RepeatItems so the caller can choose between skipping and overwriting.
 */
using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_InterfaceClassLibraryLogic;
using MiroMex;
using TelriRix.Helper;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using ElraDor.CEF;
using ElraDor.UserControls;
using DDIT.OnlineDeclare.Entities.ETAX;


namespace TelriRix.ViewModel
{
    /// <summary>
    /// 海关报文申报-海关报文下载
    /// </summary>
    public partial class CustomsDeclarationDLVM : ElraDor.Helper.ObservableObject
    {
        private ETaxPlatformInterface CreateETaxPlatform()
        {
            CompanyInfo companyInfo = new CompanyInfo();
            // The carrier business code fills both SCAC and COMPNO.
            companyInfo.SCAC = SysInformation.SysInfo.CarrierBusinessCode;
            companyInfo.COMPNO = SysInformation.SysInfo.CarrierBusinessCode;
            companyInfo.COMPNAME = SysInformation.SysInfo.CarrierBusinessName;

            var client = new ETaxPlatformInterface(DeclarationWebserviceClientUrl.sURL(this.interfaceLibrary), companyInfo, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.网运版, "");
            // The login from the shared CEF manager is attached here, so callers get a client that
            // already carries it.
            client.SetLogin(CEFManger.Instance.Login);
            return client;
        }

        /// <summary>
        /// 是否有已下载的信息
        /// </summary>
        /// <param name="bgd_no"></param>
        /// <param name="spxh"></param>
        /// <returns></returns>
        public bool checkItemExist(string bgd_no, string spxh, ref bool isCover)
        {
            try
            {
                bool result = false;
                // Reset first so every early return reports no overwrite.
                isCover = false;

                //是否有已下载的
                int count = this.thirdPartyDownloader.GetBgdNoInt(bgd_no, spxh);
                //是否有下载历史
                int infoCount = this.thirdPartyDownloader.GetBgdNoInfoInt(bgd_no, spxh);

                // A stored record with no download history is deleted and reported as absent, so
                // the pair is downloaded again.
                if (count > 0 && infoCount <= 0)
                {
                    this.downloader.DelBgdByNo(bgd_no);
                    return result;
                }

                if (infoCount <= 0)
                {
                    return result;
                }

                // Both branches trim the first row and set its status. The alternate format
                // returns true, and the other returns false with isCover set.
                if (this.UseAltInfoFormat)
                {
                    result = true;
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(this.SaveDirectory, "");
                    GdDownInfoItems.First().GdDownStatus = "正在检索，请稍等...";
                }
                else
                {
                    isCover = true;
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(this.SaveDirectory, "");
                    GdDownInfoItems.First().GdDownStatus = "正在检索，请稍等...";
                }

                // Each declaration number is recorded once, even when several item numbers repeat.
                if (!this.RepeatItems.Contains(bgd_no))
                {
                    this.RepeatItems.Add(bgd_no);
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including First throwing on an empty GdDownInfoItems, is logged and
                // returns false. isCover keeps whatever value it had reached.
                ETRIMPLogWpf.Instance.Error(ex, "CustomsDeclarationDLVM.CheckItemExist");
            }
            return false;
        }
    }
}
