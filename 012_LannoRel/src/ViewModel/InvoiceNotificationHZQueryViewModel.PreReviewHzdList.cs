/*
 * Drives the red-letter summary (kp_hzd) list tab. It turns the quick-filter dictionary and the
 * selected tab into a SQL-style WHERE string, fetches one page of rows for the refused tab, and
 * handles tab switches, quick-search entry, row clicks, adding and deleting. Most user actions end
 * with the same refresh: clear the check boxes, clear DeclarationsCollection, then call QueryData,
 * so filter state built up here is read on the next query. Errors from every handler are caught
 * and shown in a message box rather than passed to WPF. Deletion runs inside a delegate handed to
 * bizProcessHandler and changes bound properties only through the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.WPFWindow;
using WelveLio;
using SolriRix;
using MahApps.Metro.Controls;
using System.Xml.Linq;
using ElraDor.Helper;
using ElraDor.WPFControl;
using LannoRel.ViewModel;
using EvmeBex;
using Microsoft.Reporting.WinForms;
using CylaVio;
using SeldaLix;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_ControlLibrary;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        #region 命令

        /// <summary>
        /// 全选框执行
        /// </summary>
        public RelayCommand CheckYscHzdAll
        {
            // Builds a new RelayCommand on every read; the command applies the current
            // IsAllSelected value through IfAllSelectMethod, the same call CheckAllSelected makes.
            get
            {
                return new RelayCommand(() => 
                {
                    //设置IsSelected属性
                    IfAllSelectMethod(IsAllSelected);

                });
            }
        }
        #endregion
        #region DataGrid
        public RelayCommand<ExCommandParameter> DataGridDeclarationSourceUpdatedYscHzd
        {
            get
            {
                // Forwards the raw ExCommandParameter to OpenUpdateForm with false, the same call
                // ModifyYscHzd makes for its object argument.
                return new RelayCommand<ExCommandParameter>(para =>
                {
                    OpenUpdateForm(para, false);
                    return;
                });
            }
        }
        #endregion
        #region 查询创建 ++
        /// <summary>
        /// 创建查询条件  ++
        /// </summary>
        public string InputhzdCollection()
        {
            // Starting with 1=1 lets every later term be prefixed with AP.AND in the same way, and
            // keeps the string valid when there are no terms at all.
            StringBuilder strBuilder = new StringBuilder();
            //构造查询家单条件
            strBuilder.Append("1=1");
            // Each entry's value has its single quotes doubled before it is formatted in; for
            // example a value O'Neil becomes O''Neil, so the quote cannot end the literal early.
            foreach (var itemQueryDic in JpvMGXuF9f)
            {
                strBuilder.AppendFormat(AP.AND + AP.朴素键值对与单引号, itemQueryDic.Key, EscapeSqlValue(itemQueryDic.Value));
            }
            string condition = strBuilder.ToString();
            //获取选中业务类型
            string tagStr = SelectTag.ToString();
            // Only the 已拒收 tab adds anything; 已审核, 待审核, 已关联 and any other tag keep the base
            // condition unchanged.
            switch (tagStr)
            {
                case AP.已审核:
                case AP.待审核:
                case AP.已关联:
                    break;
                case AP.已拒收:
                    StringBuilder stb = new StringBuilder();
                    string itemList = "";
                    // Every key in YscKpHzdData is escaped and appended; if at least one was
                    // added, the last character of the built text is dropped before it is wrapped
                    // in the prefix and suffix. With an empty YscKpHzdData, itemList stays empty
                    // but the prefix and suffix are still appended.
                    foreach (string item in YscKpHzdData)
                    {
                        stb.AppendFormat(AP.AND + AP.朴素键值对, EscapeSqlValue(item));
                    }
                    if (stb.Length > 0)
                    {
                        itemList = stb.Remove(stb.Length - 1, 1).ToString();
                    }
                    condition = condition + AP.汇总单编号条件前缀 + itemList + AP.汇总单编号条件后缀;
                    break;
                default:
                    break;
            }
            //返回查询条件
            return condition;
        }

        /// <summary>
        /// 转义查询条件中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Returns null for null input instead of calling Replace on it, so a null filter value
            // reaches AppendFormat as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 查询单据 +++
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="displayCount">查询数量</param>
        /// <returns>返回集合</returns>
        public ObservableCollection<kp_hzd> QueryYscHzdExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // displayCount is reset first, so every tab that does not query gets 0 together with
            // the empty collection.
            displayCount = 0;

            ObservableCollection<kp_hzd> declarations = new ObservableCollection<kp_hzd>();
            //获取选中类型
            string tagStr = SelectTag.ToString();
            switch (tagStr)
            {
                case AP.已拒收:
                    // Only the refused tab loads data: one page of kp_hzd rows for pageSize and
                    // currentPage under condition, with the total count written back through
                    // displayCount by reference.
                    declarations = new ObservableCollection<kp_hzd>(_bizDataLogic.GetBgdDataOnConditionGroupby<kp_hzd>(SearchTimeSelected.TimeSelected.kp_hzd, condition, null, pageSize, currentPage, ref displayCount, null));
                    break;
                default:
                    break;
            }
            return declarations;
        }
        #endregion
        #region 方法
        /// <summary>
        /// 全选框执行
        /// </summary>
        private void CheckAllSelected()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 选择中心科室
        /// </summary>
        private void QueryControlSelectionChanged(ExCommandParameter para)
        {
            #region 选项卡切换

            // SelectionChanged is a bubbling routed event, so selection changes in lists or combo
            // boxes inside the tab also arrive here; only events whose original source is a
            // TabControl count as tab switches.
            if (((SelectionChangedEventArgs)para.eventArgs).OriginalSource.GetType().Equals(typeof(TabControl)))
            {
                // RoutedEvent works as a one-shot flag: when it is set, one tab switch is
                // swallowed and the flag is cleared, so the next switch reloads normally.
                if (this.RoutedEvent)
                {
                    this.RoutedEvent = false;
                    return;
                }
                // The two helper calls always run before QueryData, as in ClearQuickQuery where
                // ymROobDiIl also comes before the refresh.
                ymROobDiIl();
                jA6OiCXB1b();
                QueryData();
            }
            #endregion
        }

        /// <summary>
        /// 新增操作
        /// </summary>
        private void AddYscHzd(object para)
        {
            try
            {
                // result stays null unless the 待提交 tab is selected, so on other tabs nothing is
                // opened and no refresh happens.
                bool? result = null;
                if (SelectTag.ToString() == AP.待提交)
                {
                    // The dialog is created hidden and owned by the window passed as para. Its
                    // view model is initialised and given the window before ShowDialog shows it
                    // modally.
                    WPF_ModifyOrAddSupplier window = new WPF_ModifyOrAddSupplier();
                    window.Visibility = Visibility.Hidden;
                    window.Owner = para as Window;
                    ModifyOrAddSupplierViewModel viewModel = (ModifyOrAddSupplierViewModel)window.myDataContext;
                    viewModel.InitData();
                    viewModel.okBtn(window);
                    result = window.ShowDialog();
                }
                //根据窗体关闭 
                if (result.HasValue)
                {
                    ClearCheckBox();
                    DeclarationsCollection.Clear();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 清除快捷查询条件
        /// </summary>
        private void ClearQuickQuery()
        {
            try
            {
                // QueryDic is emptied before ymROobDiIl and the refresh, so the following
                // QueryData runs without the quick-search terms.
                QueryDic.Clear();
                ymROobDiIl();
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 输入快捷查询的信息
        /// </summary>
        /// <param name="para"></param>
        private void QueryBoxYscHzd(ExCommandParameter para)
        {
            try
            {
                //获得文本框中的查询条件
                if (string.IsNullOrWhiteSpace(QueryContent))
                {
                    return;
                }
                //状态下拉框文本中信息
                object temp = SearchItem;
                if (temp != null)
                {
                    string key = temp.ToString();
                    //根据选中条件的不同，执行查询过程中的不同分支
                    switch (key)
                    {
                        case SearchTimeSelected.登记日期:
                            mg0lC39IKG.zgedtTNknU(AP.登记日期前缀 + QueryContent);
                            if (!ListBoxItems.Contains(mg0lC39IKG))
                            {
                                ListBoxItems.Add(mg0lC39IKG);
                            }
                            break;

                        case SearchTimeSelected.客户编号:
                            AS4lFOC8tY.zgedtTNknU(AP.客户编号前缀 + QueryContent);
                            if (!ListBoxItems.Contains(AS4lFOC8tY))
                            {
                                ListBoxItems.Add(AS4lFOC8tY);
                            }
                            break;
                        case SearchTimeSelected.客户名称:
                            KU3lJyU53O.zgedtTNknU(AP.客户名称前缀 + QueryContent);
                            //是否包含在字符串中，如果存在则不能重复添加
                            if (!ListBoxItems.Contains(KU3lJyU53O))
                            {
                                ListBoxItems.Add(KU3lJyU53O);
                            }
                            break;
                        case SearchTimeSelected.行业:
                            weZlOeWtQi.zgedtTNknU(AP.行业前缀 + QueryContent);
                            if (!ListBoxItems.Contains(weZlOeWtQi))
                            {
                                ListBoxItems.Add(weZlOeWtQi);
                            }
                            break;
                        case SearchTimeSelected.审核中心:
                            zqclMm59tp.zgedtTNknU(AP.审核中心前缀 + QueryContent);
                            if (!ListBoxItems.Contains(zqclMm59tp))
                            {
                                ListBoxItems.Add(zqclMm59tp);
                            }
                            break;
                        case SearchTimeSelected.受理中心:
                            hdHllGumoJ.zgedtTNknU(AP.受理中心前缀 + QueryContent);
                            if (!ListBoxItems.Contains(hdHllGumoJ))
                            {
                                ListBoxItems.Add(hdHllGumoJ);
                            }
                            break;

                    }
                }
                // The clear-filters control is shown only while at least one filter item exists.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Collapsed;
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
                QueryContent = "";
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 双击一行，显示详细信息
        /// </summary>
        private void DataGridPreviewMouseButton(ExCommandParameter para)
        {
            try
            {
                MouseButtonEventArgs e = (MouseButtonEventArgs)para.eventArgs;
                //鼠标左键按下
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }

                // Walks up the visual tree from the clicked element. A CheckBox found first ends
                // the walk, so ticking a row's box never opens details. The first DataGridRow also
                // ends it, opening details only when the grid has a selected item. Reaching the
                // root without either does nothing.
                DependencyObject dependencyObject = e.OriginalSource as DependencyObject;
                while ((object)dependencyObject != null)
                {
                    if ((dependencyObject as CheckBox) != null)
                    {
                        return;
                    }
                    else if ((dependencyObject as DataGridRow) != null)
                    {
                        if (((DataGrid)para.sender).SelectedItem != null)
                        {
                            //打开详情窗体
                            DoubleClickOpenChildForm(para.parameter);
                        }
                        return;
                    }

                    dependencyObject = System.Windows.Media.VisualTreeHelper.GetParent(dependencyObject);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 修改单一数据
        /// </summary>
        private void ModifyYscHzd(object para)
        {
            OpenUpdateForm(para, false);
        }

        /// <summary>
        /// 删除单一数据
        /// </summary>
        private void DeleteYscHzd(MetroWindow window)
        {
            try
            {
                //获得用户在列表中选中的详情
                SelectedCustomsCollection();

                // SelectedDC is read after SelectedCustomsCollection has filled it; a null or
                // empty selection stops with an error prompt and deletes nothing.
                if (SelectedDC == null || SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, AP.请选择要操作的数据, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The prompt embeds the count, e.g. three selected rows give the prompt text, then
                // 3, then AP.张数据.
                string promptString = AP.确定要删除选中的张行业汇总数据吗 + SelectedDC.Count() + AP.张数据;

                bool? result = ETRIMP_MessageBoxWPF.Show(null, promptString, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                // Only an explicit OK (true) goes on; Cancel or a closed box deletes nothing.
                if (result != null && result == true)
                {
                    // The delete work is packaged as a delegate and handed to
                    // bizProcessHandler.执行删除数据第一步, which runs it. Every change to bound properties
                    // inside goes through Dispatcher.Invoke, so it is applied on the UI thread.
                    Action executeAction = delegate()
                    {
                        try
                        {
                            //等待图片
                            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }), new object[0]);
                            Thread.Sleep(80);
                            DeleteData();
                            //移除选中数据
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                WaitImg = false;
                                DeclarationsCollection.Clear();
                            }), new object[0]);
                            ClearCheckBox();
                            QueryData();
                        }
                        catch (Exception ex)
                        {
                            // On failure the exception text is shown first; then, on the
                            // dispatcher, WaitImg is cleared and a second failure message is
                            // shown.
                            ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                //等待图片
                                WaitImg = false;
                                ETRIMP_MessageBoxWPF.Show(null, AP.修改舱单失败, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                            }), new object[0]);
                        }
                    };
                    bizProcessHandler.执行删除数据第一步(executeAction);
                }

            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, DeclaresResource.系统异常提示, ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }
        #endregion

    }
}
