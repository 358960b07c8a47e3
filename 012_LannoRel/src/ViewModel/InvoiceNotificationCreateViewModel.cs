/*
 * View-model logic for a screen that lists customs declarations page by page, lets the user tick
 * them, and turns the ticked ones into an invoice notice with editable indicator rows. Ticks are
 * kept in SelectedDC, keyed by the string from GetEntityValue, so they survive paging:
 * OnCheckBoxChanged adds and removes entries, LoadPageData re-ticks matching rows on each new
 * page, and Invoice trims the visible list down to them. Invoice then queries by the bgd_no and
 * bill_no of SelectItemKp_tzd. LostFocus rewrites that row's reason texts as its fields are edited
 * and then calls NoticeSync and CalcAmt. CancelCreateCommand saves the notice, closes the flyout
 * and reloads the list, and most handlers log exceptions instead of rethrowing them.
 */
using ElraDor.WPFControl;
using Entities;
using Entities.WM.RiskControlEntities;
using LannoRel.Model;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ElraDor.Interactivity;
using WfControl=ElraDor.ResourceDic.TextBoxs;

namespace LannoRel.ViewModel
{    
    public partial class InvoiceNotificationCreateViewModel:
     ElraDor.Helper.ObservableObject
    {
		/// <summary>
        /// 开票
        /// </summary>
        void Invoice()
        {
            List<string> list = new List<string>();
            StringBuilder str = new StringBuilder();
            string whereSql = "";

            // A null or empty selection stops here, before the confirmation dialog is shown, so no
            // query runs without at least one ticked declaration.
            if (SelectedDC == null || SelectedDC.Count <= 0)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择报关单！");
                return;
            }

            // 判断选择的单子是否已经在通知单里生成过了
            var result = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null,
                "选取的报关单有已经开具通知单生成数据的，点击是升级为通知单开具理赔发票，点击否维持之前的通知单，若有投资指标不符的刷新指标再开具理赔发票？", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.信息,
                ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Question, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.YesNo);

            // On both the "1" and the "2" path the work runs only when the user answered Yes; No
            // keeps the previous notice.
            if (SelectTag.ToString().Equals("1") && result == true)
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so this
                // Invoke runs the block synchronously on that thread; WaitImg is raised first and
                // FlyoutCreateCommand is handed to the dispatcher at Background priority.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = true));
                    Dispatcher.CurrentDispatcher.Invoke(FlyoutCreateCommand, DispatcherPriority.Background);
                    try
                    {
                        // If either of these two lookups returns a non-null object, this path ends
                        // before the list is trimmed or queried; the "2" path skips both checks.
                        if (SqlManager.GetObject(SqlKey.SecondLeveleBusiness1ZhongXiaoQi) != null) { return; }

                        object tempNamey = SqlManager.GetObject(SqlKey.SecondLeveleBusiness1GongMianBu);
                        if (tempNamey != null) { return; }

                        // 获取新增的报关单数据集
                        var declarationsCollection = DeclarationsCollection.ToList();
                        // Iterating a ToList copy lets rows be removed from DeclarationsCollection
                        // inside the loop without invalidating the enumerator. Rows whose key is
                        // in SelectedDC stay and are ticked, and every other row is removed, so
                        // the grid ends up showing only the selection.
                        foreach (var item in declarationsCollection)
                        {
                            if (SelectedDC.Keys.Contains(GetEntityValue(item) as string))
                            {
                                if (item.IsChecked == false)
                                    item.IsChecked = true;
                                continue;
                            }

                            DeclarationsCollection.Remove(item);
                        }

                        ModifyViewData(); // 当前页码和总页码到视图

                        whereSql = ""; // 将查询条件置空
                        // The filter is an XML condition string. SecurityElement.Escape turns
                        // quotes, apostrophes, angle brackets and ampersands in bgd_no and bill_no
                        // into entities so the values cannot break the attribute quoting.
                        // SelectItemKp_tzd must be non-null here, otherwise the
                        // NullReferenceException lands in the catch below.
                        ListReturnResult listResultTxt = QueryBiz.GetCollectionByPrams<ListTx>(@"<and>"
                                + "<equal col = 'bgd_no' table = '' type = 'string' value = '" + System.Security.SecurityElement.Escape(SelectItemKp_tzd.bgd_no) + @"'/>" 
                                + "<equal col = 'bill_no' table = '' type = 'string' value = '" + System.Security.SecurityElement.Escape(SelectItemKp_tzd.bill_no) + @"'/>" + "</and>");

                        var returnModel = new DalHelper.ETRIMP_DBHelper().ExecuteDataTable(SqlKey.SecondLeveleBusiness1FanTiao, listResultTxt.SelectParas, "BELMETRA_Entities");
                        // The ShangPing lookup runs only when the FanTiao query returns rows; an
                        // empty table returns straight away.
                        if (returnModel.Data.Rows.Count > 0)
                        {
                            object tempName = SqlManager.GetObject(SqlKey.SecondLeveleBusiness1ShangPing, returnModel.Data); // 获取特许项目
                        }
                        else return;

                        Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = false));
                    }
                    catch (System.Exception e)
                    {
                        Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = false));
                        LogHelper.LogError(e, "开票异常");
                    }
                }));
                return;
            }

            if (SelectTag.ToString().Equals("2") && result == true)
            {
                // Same steps as the "1" path, without the two SqlManager pre-checks.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = true));
                    Dispatcher.CurrentDispatcher.Invoke(FlyoutCreateCommand, DispatcherPriority.Background);
                    try
                    {
                        // 获取新增的报关单数据集
                        var declarationsCollection = DeclarationsCollection.ToList();
                        foreach (var item in declarationsCollection)
                        {
                            if (SelectedDC.Keys.Contains(GetEntityValue(item) as string))
                            {
                                if (item.IsChecked == false)
                                    item.IsChecked = true;
                                continue;
                            }

                            DeclarationsCollection.Remove(item);
                        }

                        ModifyViewData(); // 当前页码和总页码到视图

                        whereSql = ""; // 将查询条件置空
                        ListReturnResult listResultTxt = QueryBiz.GetCollectionByPrams<ListTx>(@"<and>"
                                + "<equal col = 'bgd_no' table = '' type = 'string' value = '" + System.Security.SecurityElement.Escape(SelectItemKp_tzd.bgd_no) + @"'/>" 
                                + "<equal col = 'bill_no' table = '' type = 'string' value = '" + System.Security.SecurityElement.Escape(SelectItemKp_tzd.bill_no) + @"'/>" + "</and>");

                        var returnModel = new DalHelper.ETRIMP_DBHelper().ExecuteDataTable(SqlKey.SecondLeveleBusiness1FanTiao, listResultTxt.SelectParas, "BELMETRA_Entities");
                        if (returnModel.Data.Rows.Count > 0)
                        {
                            object tempName = SqlManager.GetObject(SqlKey.SecondLeveleBusiness1ShangPing, returnModel.Data); // 获取特许项目
                        }
                        else return;

                        Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = false));
                    }
                    catch (System.Exception e)
                    {
                        Dispatcher.CurrentDispatcher.Invoke(new Action(() => WaitImg = false));
                        LogHelper.LogError(e, "开票异常");
                    }
                }));
            }
        }
        
        #region 一代码

        void UpdateStatus()
        {
            InitQuery();
            QueryData();
        }
        
        /// <summary>
        /// 手动查询数据
        /// </summary>
        void QueryCommand()
        {
            try
            {
                // Runs BlankWhereCriteriaList on ListBoxItems and collapses the empty-filter
                // element before QueryData runs.
                BlankWhereCriteriaList(ListBoxItems);

                EmptyFilterVisibility = Visibility.Collapsed;

                QueryData();
            }
            catch (Exception e)
            {
                LogHelper.LogError(e, "手动查询数据 QueryCommand");
            }
        }

        void OnCheckBoxChanged(ExCommandParameter b)
        {
            var link = b.EventArgs as DataTransferEventArgs;
            if (link != null)
            {
                // GetType() equality matches CheckBox exactly, so a subclass of CheckBox is
                // ignored. The row's DataContext supplies the key through GetEntityValue. The
                // ContainsKey guards keep Add from throwing on a duplicate key and Remove from
                // running for an absent one.
                if (link.TargetObject.GetType() == typeof(CheckBox))
                {
                    ParentClass model = ((CheckBox)link.TargetObject).DataContext as ParentClass;
                    if (model != null)
                    {
                        if (model.IsChecked)
                        {
                            if (!SelectedDC.ContainsKey(GetEntityValue(model) as string))
                                SelectedDC.Add(GetEntityValue(model) as string, model);
                        }
                        else if (SelectedDC.ContainsKey(GetEntityValue(model) as string))
                            SelectedDC.Remove(GetEntityValue(model) as string);
                    }
                }
            }

            // Runs even when the event was not a CheckBox binding update, so the selected-items
            // view is refreshed on every call.
            RefreshSelectedItems();
        }

        /// <summary>
        /// 编辑投资指标字段
        /// </summary>
        void LostFocus(ExCommandParameter b)
        {
            try
            {
                // The hard cast throws InvalidCastException if the source is not a TipTextBox.
                // That exception, like one from decimal.Parse on non-numeric text, is caught
                // below, and NoticeSync and CalcAmt are then skipped.
                var tb = (WfControl.TipTextBox)((RoutedEventArgs)b.EventArgs).OriginalSource;
                if (tb != null && SelectItemKp_tzd != null)
                {
                    // SelectItemKp_tzd must already be set, but it is then replaced by the edited
                    // box's row, so later writes go to the row that was edited. A DataContext that
                    // is not kp_tzd_glxx makes it null, and the next write throws into the catch.
                    SelectItemKp_tzd = tb.DataContext as kp_tzd_glxx;
                    switch (tb.Tag.ToString())
                    {
                        case "bond_no":// 产品编号 
                            // In each case the box text is parsed with decimal.Parse under the
                            // current culture; zero clears the related reason field and any other
                            // value fills it with a fixed message.
                            if (decimal.Parse(tb.Text) == 0)
                            {
                                SelectItemKp_tzd.bj_reason = "";
                            }
                            else
                            {
                                SelectItemKp_tzd.bj_reason = "保证金实际计算使用商品项已发生变化，请上客户协议展开查询确认实际计算实际签约商品项";// 保证金计算原因

                            }
                              
                            // When ischarge is true, the typed value is compared with the quantity
                            // stored in Bgd_noSumQnt for this row's bgd_no. Example: with a stored
                            // 100, typing 120 gives 120 > 100, so bill_corpbond becomes 100.
                            // Typing 80 is not greater, so bj_reason is cleared and bill_corpbond
                            // is left unchanged.
                            if (Convert.ToBoolean(SelectItemKp_tzd.ischarge))
                            {
                                foreach (var item in Bgd_noSumQnt)
                                {
                                    if (item.Key != SelectItemKp_tzd.bgd_no) continue;

                                    if (!(decimal.Parse(tb.Text) > item.Value))
                                    {
                                        SelectItemKp_tzd.bj_reason = string.Empty;// 保证金计算原因
                                        continue;
                                    }

                                    SelectItemKp_tzd.bill_corpbond = item.Value;
                                }
                            }

                            break;
                        case "status_edit":// 赔付状态 
                            if (decimal.Parse(tb.Text) != 0)
                                SelectItemKp_tzd.hb_reason = "生成开票通知单时反算时保证金可用额度<=0";// 指标补充说明
                            else SelectItemKp_tzd.hb_reason = string.Empty;// 指标补充说明
                            break;
                        case "other_reason":
                            if (decimal.Parse(tb.Text) != 0)
                                SelectItemKp_tzd.other_reason = "其他指标已发生变化，请补充说明原因";
                            else SelectItemKp_tzd.other_reason = string.Empty;
                            break;
                    }

                    // Runs for every tag, including tags the switch does not handle, passing the
                    // raw text to NoticeSync before CalcAmt recalculates.
                    NoticeSync(tb.Tag.ToString(), tb.Text);
                    CalcAmt();
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError(e, "编辑投资指标字段");
            }

        }

        /// <summary>
        /// 取消界面弹出插入界面
        /// </summary>
        void CancelCreateCommand(object b)
        {
            try
            {
                bool errorFlag = false;

                // Saving needs a selected goods row and at least one notice row. If either is
                // missing, a message is shown and the flyout stays open.
                if (BottomCollectionSelectedItemGhs == null)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选中一行商品数据！");
                    return;
                }

                if (KpTzdData.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有需要开票的数据！");
                    return;
                }

                if (!errorFlag)
                {
                    // The notice is saved before the checkboxes and the declaration list are
                    // cleared, and then QueryData reloads the list from scratch.
                    SaveNotification();
                    FlyoutCreateInvoice = false;
                    ClearCheckBox();

                    DeclarationsCollection.Clear();
                    QueryData();
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError(e, "关闭界面");
            }
        }

        /// <summary>
        /// 删除投资指标行
        /// </summary>
        void DeleteKpTzdRow(object b)
        {
            try
            {
                // A parameter that is not a kp_tzd_glxx throws on the cast and is only logged; a
                // row that is not in KpTzdData makes Remove return false without error.
                KpTzdData.Remove((kp_tzd_glxx)b);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e, "删除投资指标行");
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        void ResetCommand()
        {
            try
            {
                // Only hides the wait indicator and the create flyout; SelectedDC and the loaded
                // collections are not touched.
                WaitImg = false;
                FlyoutCreateInvoice = false;

            }
            catch (Exception e)
            {
                LogHelper.LogError(e, "关闭界面");
            }
        }

        /// <summary>
        /// 分页加载报关单数据
        /// </summary>
        void LoadPageData()
        {
            try
            {
                // BeginInvoke followed by Wait blocks until the application dispatcher has set
                // WaitImg, and the thread then pauses 80 ms before the paging work starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                Thread.Sleep(80);

                int nMax = 0;
                ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                // The page is built from InputCollection(), PageSize and PageCurrent, and the new
                // collection is assigned to DeclarationsCollection through the application
                // dispatcher.
                tempCollection = GetPageCollection(InputCollection(), PageSize, PageCurrent, out nMax);
                Application.Current.Dispatcher.Invoke(new Action(() => DeclarationsCollection = tempCollection));

                List<ParentClass> parentList = DeclarationsCollection.ToList();
                // Rows on the new page whose key is already in SelectedDC are re-ticked, so
                // selections made on other pages persist through paging.
                if (SelectedDC.Count > 0)
                {
                    foreach (ParentClass item in parentList)
                    {
                        if (SelectedDC.Keys.Contains(GetEntityValue(item) as string))
                            item.IsChecked = true;
                    }
                }

                ModifyViewData(); // 当前页码和总页码到视图
                RefreshSelectedItems();
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception e)
            {
                // The wait indicator is cleared on failure too, so a paging error does not leave
                // it showing.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                LogHelper.LogError(e, "分页加载数据");
            }
        }
        #endregion
    }
}
