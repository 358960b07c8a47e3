/*
 * Queries risk information for the company being edited and shows the returned HTML in the given
 * browser window, or a lower-right failure notice that closes that window. FindRiskCompany sends a
 * one-item list built from DataEntity, picks the query type from IsZR, then reads this entity's
 * HTML from the result by key. Every UI change goes through the application dispatcher. Exceptions
 * are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        #region 查找风险企业
        void FindRiskCompany(WinWebBrowser ghsWin)
        {
            try
            {
                var ghsList = new List<ghs>();
                // Uses shxy_no when it has a value, otherwise nsrdj_no; the same key selects this
                // entity's entry in the html dictionary below.
                string ghsKey = string.IsNullOrEmpty(this.DataEntity.shxy_no) ? this.DataEntity.nsrdj_no : this.DataEntity.shxy_no;
                ghsList.Add(this.DataEntity);
                Dictionary<string, object> ghsUrl;
                // Anything other than true for IsZR queries as 落实.
                if (this.IsZR == true)
                    ghsUrl = this._bizLogic.QueryWebRiskInfoShowUrl(ghsList, ETRIMP_Common.CommonEnum.GhsType.责任);//执行查询
                else
                    ghsUrl = this._bizLogic.QueryWebRiskInfoShowUrl(ghsList, ETRIMP_Common.CommonEnum.GhsType.落实);//执行查询
                // Returns early so the html entry is not read after the service reports an error.
                if (ghsUrl.ContainsKey("errMsg"))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>//UI线程内显示
                    {
                        ShowQueryFailMsg(ghsWin, ghsUrl["errMsg"].ToString());
                    }));
                    return;
                }
                var htmlList = (Dictionary<string, string>)ghsUrl["html"];
                // A missing key and an empty HTML string both give the same "not found" message.
                if (!htmlList.ContainsKey(ghsKey))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowQueryFailMsg(ghsWin, "未查询到该单位的风险企业信息");
                    }));
                }
                else if (string.IsNullOrEmpty(htmlList[ghsKey]))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowQueryFailMsg(ghsWin, "未查询到该单位的风险企业信息");
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // On success the window is kept open and its content replaced by the
                        // returned HTML.
                        ghsWin.HTMLSource = htmlList[ghsKey];
                    }));
                }
            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "查找风险企业"); }
        }

        /// <summary>
        /// Shows the failure notice first, then closes the browser window, so the notice replaces
        /// it.
        /// </summary>
        void ShowQueryFailMsg(WinWebBrowser ghsWin, string explainText)
        {
            #region 显示查询失败
            WinLowerRightMsg winError = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vmError = new LowerRightMsgViewModel();
            vmError.Text = "风险企业信息查询失败!";
            vmError.Title = "提示";
            vmError.ExplainText = explainText;//说明文本
            vmError.ShowState = ElraDor.ViewModel.ShowState.关闭;
            vmError.IsEnableClick = false;//消息是否为不可用提示，当vm.IsEnableClick==true时右下角方形色块变色
            winError.DataContext = vmError;
            winError.Show();//显示弹出框
            ghsWin.Close();
            #endregion
        }
        #endregion
    }
}
