/*
 * Confirms inspection notices and looks up commodity data while the grid is edited.
 * SplxCommandMethods saves each check item's ckqk option and routes its declaration IDs to one of
 * two SQL builders. It runs the SqlListSplx batch, calls UpdataFlag to update matching
 * declarations, then opens the finish flyout and switches to tab 3. When a grid cell edit ends,
 * the row is passed to GetCmnameValue, which runs CmcodeUpdater on the UI dispatcher. GetCmname
 * returns the commodity name and rate that are valid on a given date.
 */
using TelriRix.Model;
using ElraDor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Helper;
using System.Windows;
using System.Windows.Input;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{

    /// <summary>
    /// 查验通知单确认视图模型(出口代理出证检查)
    /// </summary>
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {

        //更新报关单状态
        public void UpdataFlag()
        {
            // Statements are gathered and executed as one batch. If no declaration matches, an
            // empty list is still passed to UserDefineExecute.
            List<string> sql = new List<string>();
            foreach (kjdl_info modle in customsInfos)
            {
                // Only declarations whose 状态 equals resource 16252 are updated.
                if (modle.状态 != GetResourceString(16252))
                    continue;
                // The declaration ID, converted to text, selects the row; the other arguments are
                // resource strings.
                sql.Add(customerDeclarationQuery.UpdateModelToDataBase(GetResourceString(16258), GetResourceString(16232), GetResourceString(12076), Convert.ToString(modle.报关单ID)).ToString());
            }
            customerDeclarationQuery.UserDefineExecute(sql);
        }

        /// <summary>
        /// 查验通知单确认界面自定义命令方法
        /// </summary>
        public void SplxCommandMethods()
        {
            // A null or empty checkItems exits before any option is written, any SQL runs or the
            // tab changes.
            if (checkItems == null || checkItems.Count <= 0)
                return;

            foreach (DataCheckTdcodeModel item in checkItems)
            {
                // ckqk decides which builder receives each ID in ckbgdIdList.
                if (item.ckqk)
                    item.ckbgdIdList.ForEach(AddSqlQueryWithoutCode);
                else
                    item.ckbgdIdList.ForEach(AddSqlQueryWithCode);
                // The option is stored under the item's Name before the batch executes, so it is
                // kept even when execution fails.
                new OptionXmlCommon().Insert(item.Name, item.ckqk.ToString());
            }

            // When the SQL list is empty, control falls through to the shared path below and
            // state passes through 已审核 instead of 查询; a failed execution returns here.
            if (SqlListSplx.Count() > 0)
            {
                // UpdataFlag runs only after this batch succeeds.
                bool execute = customerDeclarationQuery.UserDefineExecute(this.SqlListSplx);

                if (execute)
                {
                    //本条SQL执行成功之后进行下条的处理
                    this.UpdataFlag();
                    this.SelectItemState = ItemState.查询;
                    // The lookups are cleared only on the successful SQL path.
                    this.nameLookup.Clear();
                    this.valueLookup.Clear();
                    this.IsCheckFinishFlyoutOpen = true;
                    //跳转选项卡
                    this.SelectedIndex = 3;
                    this.SelectItemState = ItemState.查询;
                    return;
                }
                return;
            }

            this.UpdataFlag();
            this.SelectItemState = ItemState.已审核;
            this.IsCheckFinishFlyoutOpen = true;
            //跳转选项卡
            this.SelectedIndex = 3;
            this.SelectItemState = ItemState.查询;
        }

        /// <summary>
        /// 表格单元格编辑结束时刷新商品名称
        /// </summary>
        private void CellEditEnding(ExCommandParameter parameter)
        {
            try
            {
                // DataContext of the edited cell's element is the row object. Any exception,
                // including a failed cast, is swallowed so editing can continue.
                GetCmnameValue(((FrameworkElement)parameter.Sender).DataContext);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 回车键移动到下一个控件
        /// </summary>
        private void PreviewKeyDown(ExCommandParameter parameter)
        {
            KeyEventArgs args = (KeyEventArgs)parameter.EventArgs;
            UIElement element = args.OriginalSource as UIElement;
            if (args.Key == Key.Return)
            {
                // Marking Enter as handled stops its default handling; focus then moves to the
                // next element in tab order.
                args.Handled = true;
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// 根据商品编码和日期取得商品名称及退税率
        /// </summary>
        public string GetCmname(string cmcode, string lj_date, ref decimal tsl)
        {
            CommodityCodeHolder holder = new CommodityCodeHolder();
            holder.cmcode = cmcode;
            try
            {
                CommodityCodeFilter filter = new CommodityCodeFilter();
                filter.CommodityCode = holder;
                string cmname = string.Empty;
                // An unparseable date throws here and returns an empty string, leaving tsl
                // unchanged.
                filter.ReferenceDate = Convert.ToDateTime(lj_date);
                List<Entities.CommodityCode> codes = Collections_Cmcode.Where(filter.IsCurrentCommodityCode).ToList();
                // The first matching code wins. With no match, the method returns an empty string
                // and tsl keeps the caller's value.
                if (codes.Count > 0)
                {
                    cmname = codes[0].cmname;
                    tsl = codes[0].tsl;
                }
                return cmname;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 在界面线程中更新商品编码相关数据
        /// </summary>
        public void GetCmnameValue(object rows)
        {
            CmcodeUpdater updater = new CmcodeUpdater();
            updater.Declaration = rows;
            updater.ViewModel = this;
            Action action = new Action(updater.UpdateEffectiveCmcode);
            // Invoke runs synchronously on the UI thread, so the caller waits until
            // UpdateEffectiveCmcode finishes.
            Application.Current.Dispatcher.Invoke(action, new object[0]);
        }
    }
}
