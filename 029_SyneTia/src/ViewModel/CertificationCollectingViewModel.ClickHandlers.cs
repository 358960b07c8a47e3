/*
 * Handles the clicks and commands of the certification collection window. The actions are
 * filtering by the left status list, printing, toggling the import panel, exporting, deleting,
 * clearing filters, revoking, and tracking grid selection and row check boxes. Most handlers first
 * call SelectedCustomsCollection so that AsEntity and SelectedDC reflect the current table before
 * they check or act. SelectedDC maps each checked row's primary key to its row. ListBoxItems holds
 * the filter chips that Query applies.
 */
#region

using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CertificationEntities;
using DetailEntities.SC;
using ETRIMP_BusinessLogic;
using SyneTia.View;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

#endregion

namespace SyneTia.ViewModel
{
    /// <summary>
    ///     WPF窗口ViewModel：认证资料采集
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 公开方法

        #region 左侧状态条目发送触发

        /// <summary>
        ///     左侧状态条目发送触发
        /// </summary>
        /// <param name="obj"></param>
        private void OnLeftItemsClicked(ExCommandParameter obj)
        {
            try
            {
                // Without a list selection no chip is added, but the clear button's visibility and
                // the query are still refreshed below.
                if (((ListBox) obj.Parameter).SelectedItem != null)
                {
                    TextBlock tBlock =
                        ((ListBoxItem) ((ListBox) obj.Parameter).SelectedItem).Content as TextBlock;

                    // The "all" entry adds no chip. Any other status text is written into the one
                    // shared chip Wi9GXPDL1m, so a second status replaces the first. The Contains
                    // check keeps that chip from being added twice.
                    if ("全   部" != tBlock.Text)
                    {
                        Wi9GXPDL1m.ShowText = "状态：" + tBlock.Text;

                        if (!ListBoxItems.Contains(Wi9GXPDL1m))
                            ListBoxItems.Add(Wi9GXPDL1m);
                    }
                }

                // The clear-filter control shows only while at least one chip exists.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                SelectedCustomsCollection(); //获取选择的条目

                Query();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

        #region 打印

        /// <summary>
        ///     打印
        /// </summary>
        private void OnPrintClick()
        {
            SelectedCustomsCollection(); //读取类型并实例化对应的“通关录入”对象

            // The checks run in a fixed order: department-use table, then an empty selection, then
            // a running upload. The first one that fails shows its message and stops.
            if (CheckCurrentTable())
            {
                ETRIMP_MessageBoxWPF.Show(null,
                    "当前所选的数据类型为部门使用,请使用输出电子数据功能进行本地磁盘本地下载!",
                    ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            if (SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择一个或多个职员！");
                return;
            }

            if (!CheckCanPrint())
            {
                ETRIMP_MessageBoxWPF.Show(null, "上传任务正在进行中,无法打印,请等候！");
                return;
            }

            WPF_PrintData win = new WPF_PrintData();
            // FirstOrDefault yields null as owner when no window is active.
            win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

            // The print dialog is set up twice: the entity goes through its DataContext, the rest
            // through the static PrintDataViewModel.instance. InitData runs before the selection
            // is assigned. With 3 rows selected, the prompt reports 3.
            PrintDataViewModel obj1 = (PrintDataViewModel) win.DataContext;
            SetPrintAsEntity(obj1, AsEntity);

            PrintDataViewModel.instance.InitData();
            PrintDataViewModel.instance.SelectedCollection = SelectedDC.Values.ToList();
            PrintDataViewModel.instance.Instance(
                "当前所选纸质材料总数量为:" + (SelectedDC.Count) + " 条，是否确认要打印？");

            win.ShowDialog();
        }

        #endregion

        #region 工具箱

        #region 读入

        /// <summary>
        ///     读入
        /// </summary>
        private static void OnInputClick()
        {
            ReadIn win = new ReadIn();
            win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

            win.ShowDialog();
        }

        /// <summary>
        ///     导入导出界面切换
        /// </summary>
        private void OnReadInClick()
        {
            // Collapsed turns Visible. Any other value, Hidden included, turns Collapsed.
            ReadInVisibily = ReadInVisibily == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;

            // The audit list is reloaded only when the panel opens.
            if (_ReadInVisibily == Visibility.Visible)
                ReadAuditDataList();
        }

        #endregion

        #region 导出

        /// <summary>
        ///     导出
        /// </summary>
        private static void OnExportClick()
        {
            string name = "认证资料采集";

            // The export is driven by the static instance and a fixed name.
            ETRIMP_BusinessLogic.Net.WPFDownLoad.DownLoadDataByName_WPFAsync(instance, name, null);
        }

        #endregion

        #endregion

        #region 删除选中数据操作

        /// <summary>
        ///     删除选中数据操作
        /// </summary>
        private void OnDeleteClick()
        {
            SelectedCustomsCollection(); //读取类型并实例化对应的“通关录入”对象

            if (AsEntity == null)
                return;

            Type type = AsEntity.GetType();

            // With zero or one selected row, deletion goes ahead without the upload check.
            if (SelectedDC.Count <= 1)
            {
                DeleteSelected();
                return;
            }

            var DataInfo = type.GetProperty("ECTstatus");

            // The status is read by reflection, because the row type depends on the current table.
            // Example: with 3 rows where one has ECTstatus "1", the count is 1, so nothing is
            // deleted. If the type has no ECTstatus property, deletion proceeds.
            if (DataInfo != null && SelectedDC.Values.Count(w => "1".Equals(DataInfo.GetValue(w, null))) > 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "当前数据包含已上传的数据无法删除！");
                return;
            }

            DeleteSelected();
        }

        #endregion

        #region 点击清空按钮的命令
        /// <summary>
        /// 点击清空按钮的命令
        /// </summary>
        private void OnClearCmd()
        {
            try
            {
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                // -1 clears the status list's selection, so the same status can be picked again.
                ListBoxStateItemIndex = -1;
                Query();
            }
            catch (Exception e)
            {
                // Here exceptions are only logged, whereas OnLeftItemsClicked passes them on.
                Console.WriteLine(e);
            }
        }
        #endregion

        #region 撤销

        /// <summary>
        ///     撤销
        /// </summary>
        private void OnRevocationClick()
        {
            // Uses AsEntity as it is, without refreshing it first.
            string name = AsEntity.GetType().Name;

            WPF_Revocation win = new WPF_Revocation();
            win.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ((RevocationDataViewModel) win.DataContext).Instance(name);

            win.ShowDialog();

            // After the dialog closes, the check-box selection is dropped and the table
            // re-queried, since rows may have changed.
            IsAllSelected = false;
            SelectedDC.Clear();
            QueryTable();
        }

        #endregion

        #endregion

        #region 序列变化自动获取选择条目组合

        /// <summary>
        ///     序列变化自动获取选择条目组合
        /// </summary>
        /// <param name="e"></param>
        private void OnSelectionChange(ExCommandParameter e)
        {
            // SelectionChanged is a routed event, so this handler can also receive it from nested
            // selectors; only grid-sourced changes are used. Information becomes null when the row
            // is not a dzydfk_info.
            if (((SelectionChangedEventArgs) e.EventArgs).Source.GetType() == typeof (DataGrid))
                Information = ((DataGrid) e.Sender).SelectedItem as dzydfk_info;
        }

        #endregion

        #region 实现单选复选系列化操作

        /// <summary>
        ///     实现单选复选系列化操作
        /// </summary>
        /// <param name="e"></param>
        private void OnCheckChanged(ExCommandParameter e)
        {
            DataTransferEventArgs obj = e.EventArgs as DataTransferEventArgs;

            if (obj.Source.GetType() == typeof (CheckBox))
            {
                IDataInfo child = ((CheckBox) obj.Source).DataContext as IDataInfo;

                if (child.Selected)
                {
                    // Rows are keyed by primary key, so re-checking the same row adds nothing and
                    // unchecking removes it only if present.
                    if (!SelectedDC.ContainsKey(child.GetPrimaryKeyValue()))
                        SelectedDC.Add(child.GetPrimaryKeyValue(), child);
                }
                else if (SelectedDC.ContainsKey(child.GetPrimaryKeyValue()))
                {
                    SelectedDC.Remove(child.GetPrimaryKeyValue());
                }
            }

            // Runs after every event, including ones whose source is not a check box.
            SelectedCustomsCollection();
        }

        #endregion
    }
}
