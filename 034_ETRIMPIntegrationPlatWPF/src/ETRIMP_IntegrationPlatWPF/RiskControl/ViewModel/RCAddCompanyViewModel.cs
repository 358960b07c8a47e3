/*
 * Fills the add-company form from lookup services, classifies a company's risk, and manages its
 * list of client numbers. SearchCompany first checks the search text, then looks for an existing
 * record through a SQL template, and only when none is found moves on to QueryData. QueryData
 * copies the first returned record into Zfrdxx_infoEntity and DataEntity. Error messages are set
 * through the dispatcher, which also clears IsSearching so the UI leaves its busy state.
 */
#region

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Entities.WM.WZFEntities;
using System.Collections.Generic;

#endregion

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        private void QueryData(string tag)
        {
            try
            {
                // The result is read as a dictionary; only the first element of its "data" array
                // is used. An empty array or a missing field throws, and the catch below logs it.
                // Fields assigned before that point keep their new values.
                var dicList = _wzfBizLogic.QueryYcRdxxInfo(SearchText, tag);
                JArray array;
                if (dicList.ContainsKey("data"))
                {
                    array = (JArray)dicList["data"];               
                    // Each row is flattened to string pairs, so every later lookup by key must
                    // exist in the row or the remaining assignments are skipped.
                    Dictionary<string, string>  jpbank = JsonConvert.DeserializeObject<Dictionary<string, string>>(array[0].ToString());
                    // Created only when absent, so an entity that is already bound gets its fields
                    // overwritten in place.
                    if (Zfrdxx_infoEntity == null)
                        Zfrdxx_infoEntity = new zfrdxx_info();
                    Zfrdxx_infoEntity.jkrdsj = jpbank["jkrdsj"];
                    Zfrdxx_infoEntity.jkrdsfyqrk = jpbank["jkrdsfyqrk"];
                    Zfrdxx_infoEntity.zgtianbiaoflag = jpbank["zgtianbiaoflag"];
                    Zfrdxx_infoEntity.jkryxdppsj = jpbank["jkryxdppsj"];
                    Zfrdxx_infoEntity.zgjcjgname = jpbank["zgjcjgname"];
                    Zfrdxx_infoEntity.zdjg= jpbank["zdjg"];
                    Zfrdxx_infoEntity.slfyqk = jpbank["slfyqk"];
                    Zfrdxx_infoEntity.jyzzcj = jpbank["jyzzcj"];
                    Zfrdxx_infoEntity.slyqsm = jpbank["slyqsm"];
                    Zfrdxx_infoEntity.jsxkzh = jpbank["jsxkzh"];

                    Zfrdxx_infoEntity.ghsdqbxjb = jpbank["ghsdqbxjb"];
                    Zfrdxx_infoEntity.ydwgyljbcs = jpbank["ydwgyljbcs"];
                    Zfrdxx_infoEntity.ydwgyljffsz = jpbank["ydwgyljffsz"];
                    // Company name and legal representative go to DataEntity, not to
                    // Zfrdxx_infoEntity.
                    this.DataEntity.qymc = jpbank["qymc"];
                    Zfrdxx_infoEntity.slzchszjfyy = jpbank["slzchszjfyy"];
                    Zfrdxx_infoEntity.jianguanzhongdian = jpbank["jianguanzhongdian"];
                    Zfrdxx_infoEntity.zgjsrq = jpbank["zgjsrq"];
                    Zfrdxx_infoEntity.sfrwfzglzcx = jpbank["sfrwfzglzcx"];
                    Zfrdxx_infoEntity.scyypsfytscq = jpbank["scyypsfytscq"];
                    Zfrdxx_infoEntity.jkrdyj = jpbank["jkrdyj"];
                    Zfrdxx_infoEntity.slqs = jpbank["slqs"];
                    Zfrdxx_infoEntity.jyzk = jpbank["jyzk"];
                    Zfrdxx_infoEntity.jsxkzbz = jpbank["jsxkzbz"];
                    Zfrdxx_infoEntity.slnd = jpbank["slnd"];
                    this.DataEntity.fddbr = jpbank["fddbr"];
                    // Only ever set to true here, never reset, so one response containing
                    // "wfcglscgyl" leaves it true for later queries.
                    if (dicList.ContainsKey("wfcglscgyl"))  rTY65gNjs3F = true;
                }
            }
            catch (Exception e)
            {
                AppLog.AppError(e, "系统加载查询企业通过系统获取信息出错！");
            }
        }

        /// <summary>
        /// 风险等级
        /// </summary>
        private void SetRiskLevel()
        {
            // Rules are checked in order and the first match returns. All three flags "是" gives
            // 一类; any other value of sfzfrd with the other two "是" gives 二类.
            if (DataEntity.sfzfrd == "是" && DataEntity.sfzdjg == "是" && DataEntity.sfsxqy == "是")
            {
                DataEntity.fxlb = "一类";
                DataEntity.fxdj = "高风险";
                return;
            }

            if (DataEntity.sfzfrd != "是" && DataEntity.sfzdjg == "是" && DataEntity.sfsxqy == "是")
            {
                DataEntity.fxlb = "二类";
                DataEntity.fxdj = "中风险";
                return;
            }

            // Reached only when neither rule above matched. If xyjb is "0", fxlb and fxdj keep
            // whatever values they had.
            if (DataEntity.xyjb != "0")
            {
                DataEntity.fxlb = "三类";
                DataEntity.fxdj = "低风险";
            }
        }

        //自动查找
        private void SearchCompany(Window window)
        {
            // A running or finished search blocks a new one.
            if (IsSearching || IsComplete)
                return;

            ErrorMsg = "";
            var regex = new Regex(@"[\u4e00-\u9fa5]");
            var text = SearchText.Trim();
            // Accepted text has at least one CJK ideograph (a name), or is exactly 15 or 18
            // characters long (an identifier). For example, "ABC" is rejected, while any
            // 18-character code passes.
            if (!regex.IsMatch(text) && text.Length != 15 && text.Length != 18)
            {
                Application.Current.Dispatcher.Invoke(new Action(ShowInvalidInput));
                return;
            }

            // Single quotes are doubled because the text is formatted straight into the SQL
            // template.
            var safeText = text.Replace("'", "''");
            // IsZR picks which of the two existence queries runs.
            IList<ghs> list = IsZR
                ? _bizLogic.QueryData<ghs>(string.Format(CommonSqls.GetZRGhsExist, safeText))
                : _bizLogic.QueryData<ghs>(string.Format(CommonSqls.GetGnGhsExist, safeText));
            if (list != null && list.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(new Action(ShowAlreadyExists));
                return;
            }

            QueryData();
        }

        private void ShowInvalidInput()
        {
            IsSearching = false;
            ErrorMsg = "请输入有效的企业名称或纳税人识别号！";
        }

        private void ShowAlreadyExists()
        {
            IsSearching = false;
            ErrorMsg = "本系统中已存在该通关单位！";
        }

        private void OpenBrowser(Window window)
        {
            var browser = new WinWebBrowser();
            browser.Width = 1200;
            // Null if no window is active at that moment.
            browser.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            browser.Show();
            // LoadBrowser runs on a background task after Show, so the window appears before
            // loading finishes.
            Task.Factory.StartNew(() => LoadBrowser(browser));
        }

        private void AddKhh()
        {
            try
            {
                var item = new khh();
                // Adds a blank entry for the user to fill in.
                KhhCollection.Add(item);
            }
            catch (Exception e)
            {
                AppLog.AppError(e, "操作客户号出错！");
            }
        }

        private void RemoveKhh(khh item)
        {
            try
            {
                // Exceptions are logged with the same message used for adding.
                KhhCollection.Remove(item);
            }
            catch (Exception e)
            {
                AppLog.AppError(e, "操作客户号出错！");
            }
        }
    }
}
