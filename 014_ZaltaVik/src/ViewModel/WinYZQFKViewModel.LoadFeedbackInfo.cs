/*
 * Loads data for a feedback page and shows the outcome through bound text properties. Load_SZSB
 * displays a tax-summary value fetched from winLogic. Load_FKInfo sends feedback for the sb_ym
 * period and shows the returned reply. Every path of both methods stops loading and sets IsOk,
 * including the exception path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_BusinessLogic;
using ZaltaVik.Model;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Windows;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;
using System.Timers;
namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 业务反馈页面逻辑
    /// </summary>
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// Shows the first entry's value from the tax summary. Loading stops and IsOk is set
        /// whether or not the result is empty.
        /// </summary>
        public void Load_SZSB()
        {
            Dictionary<string, string> d = this.winLogic.GetSZZSInfo();
            if (d != null && d.Count > 0)
            {
                // Only the first enumerated entry is shown, and the remaining entries are ignored.
                FkxxText = d.First().Value;
                ZtText = "加载数据完成";
                this.StopLoading();
                this.IsOk = true;
            }
            else
            {
                FkxxText = "应征数据不足";
                ZtText = "加载数据完成";
                this.StopLoading();
                this.IsOk = true;
            }
        }

        public void Load_FKInfo()
        {
            string sbym = this.sb_ym;
            try
            {
                // The returned reply becomes the status text, while the feedback text gets the
                // same fixed message that Load_SZSB uses when it has no data.
                string returninfo = this.winLogic.SendFKUp(sbym, "业务反馈", "应征税金反馈");
                FkxxText = "应征数据不足";
                ZtText = returninfo;
                this.StopLoading();
                this.IsOk = true;
            }
            catch (Exception ex)
            {
                // Only an empty message or one equal to GlobalSystemParam.ErrorMsgE05 is
                // displayed. Any other message is blanked, and the exception is not rethrown.
                if (ex.Message == "" || ex.Message == GlobalSystemParam.ErrorMsgE05)
                {
                    FkxxText = ex.Message;
                }
                else
                {
                    FkxxText = "";
                }
                ZtText = "加载数据完成";
                this.StopLoading();
                this.IsOk = true;
            }
        }
    }
}
