/*
 * Opens the modal dialogs of the customs declaration screen: allocation relations, download or
 * import, export, advanced filter and read-in. Each dialog is owned by the currently active
 * window, and its view model is set up from this screen's state before ShowDialog blocks. That
 * state includes the selected rows in SelectedDC, the cargo or product mode, the where clause and
 * the filter items. Once a dialog closes, the list is reloaded through CargoOrProductQuery or
 * f_Refresh so that any changes made in the dialog show on screen.
 */
using ETRIMP_BusinessLogic;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        #region 方法
        /// <summary>
        /// 货物清单或物品清单 
        /// </summary>
        private void ShowAllocationRelations()
        {
            // Any exception is written to the console and swallowed, so a failure leaves the
            // screen as it was.
            try
            {
                // If no window is active, FirstOrDefault gives null and the dialog opens without
                // an owner.
                WPF_AllocationRelations allocationRelations = new WPF_AllocationRelations()
                {
                    Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
                };
                // At least one row must be selected; the selected values are copied into a new
                // collection for the dialog.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要处理的行！");
                    return;
                }
                else
                    ((AllocationRelationsVM)allocationRelations.DataContext).Wpf_AllocationRelations(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), CargoOrProduct);
                allocationRelations.ShowDialog();
                // Re-queries once the dialog closes, whatever its result, so allocation changes
                // show in the list.
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 按标签下载或导入
        /// </summary>
        private void HandleSelectTag()
        {
            try
            {
                // Matched on the string form of SelectTag; any value other than "Download" or
                // "Import" does nothing.
                switch (SelectTag.ToString())
                {
                    case "Download":
                        WPF_DownloadInfo wPF_DownloadInfo = new WPF_DownloadInfo()
                        {
                            Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
                        };
                        ((CustomsDeclarationDLVM)wPF_DownloadInfo.DataContext).InitDeclarationDL();
                        wPF_DownloadInfo.ShowDialog();
                        // Refreshes after the dialog closes, whatever the user did in it.
                        f_Refresh();

                        break;
                    case "Import":
                        WPF_ImprotDownloadInfo wPF_ImprotDownloadInfo = new WPF_ImprotDownloadInfo()
                        {
                            Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
                        };
                        ((ImportDownloadVM)wPF_ImprotDownloadInfo.DataContext).InitMB();
                        wPF_ImprotDownloadInfo.ShowDialog();
                        f_Refresh();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, failures here are written to a text log under a
                // screen label.
                ex.WriteToTXT("海关申报界面Refresh");
            }
        }

        /// <summary>
        /// 一般报关单导出
        /// </summary>
        private void YbgDataExport()
        {
            try
            {
                WPF_DataExport wPF_DataExport = new WPF_DataExport()
                {
                    Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
                };
                // The export view model gets the current mode, the current where clause and the
                // full column definitions from BatchModifying.
                DataExportVM vm = (DataExportVM)wPF_DataExport.DataContext;
                vm.CargoOrProduct = CargoOrProduct;
                vm.strWhere = sWhere;
                vm.IsAllFileds = true;
                vm.EntityXml = new BatchModifying().LoadDataBgdColumns();
                // Builds a schema-only table from the mode's column map: an entry with key X and
                // value Y becomes a column named X with caption Y.
                DataTable customsDeclarationColumns = new DataTable();
                var cc = cargoOrProduct == Inquire.Product ? CustomsDeclarationColumns : CargoColumns;
                foreach (var item in cc)
                {
                    DataColumn row = new DataColumn();
                    row.ColumnName = item.Key;
                    row.Caption = item.Value;
                    customsDeclarationColumns.Columns.Add(row);
                }
                // The selection is checked only after the columns are built; with no rows selected
                // the export dialog is never shown.
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请选择需要处理的行！");
                    return;
                }
                else
                    vm.YbgDataExport(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), customsDeclarationColumns);
                wPF_DataExport.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #region 高级筛选
        /// <summary>
        /// 高级筛选
        /// </summary>
        private void ShowAdvancedFilter()
        {
            // This method has no try/catch, so exceptions from the dialog reach the caller.
            WPF_AdvancedFilter wPF_AdvancedFilter = new WPF_AdvancedFilter()
            {
                Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
            };
            // The dictionary maps query field names to display names and is handed to the filter
            // dialog for building conditions.
            Dictionary<string, string> dicColumns = new Dictionary<string, string>();
            #region 将查询字段添加到字典（用于构造查询语句）
            if (CargoOrProduct == Inquire.Product)
            {
                foreach (var item in CustomsDeclarationColumns)
                {//Sorting 不可用于查询，会冲毁where结构
                    if (item.Key == "Sorting")
                    {
                        continue;
                    }
                    dicColumns.Add(item.Key, item.Value);
                }
            }
            else
            {
                foreach (var item in CargoColumns)
                {
                    if (item.Key == "Sorting")
                    {
                        continue;
                    }
                    dicColumns.Add(item.Key, item.Value);
                }
            }
            #endregion
            ((AdvancedFilterViewModel)wPF_AdvancedFilter.DataContext).DicFilter = dicColumns;//穿参
            // Filters are applied only when the dialog returns true; cancelling or closing the
            // window yields false or null and changes nothing.
            bool? showDialog = wPF_AdvancedFilter.ShowDialog();
            if (showDialog == true)
            {
                ObservableCollection<ListBoxItemClickWPF> advancedFilterListBoxItems = ((AdvancedFilterViewModel)wPF_AdvancedFilter.DataContext).ListBoxItems;
                foreach (var item in advancedFilterListBoxItems)
                {
                    // Each new filter item gets the remove handler so it can be removed from the
                    // list later.
                    item.RemoveClick += filterRemoveHandler;
                    ListBoxItems.Add(item);//添加到UI
                }
                // If any filter text contains "排序", sorting mode is switched on by setting
                // DeclarationSorting to "Sorting".
                if (ListBoxItems.Where(a => a.ShowText.Contains("排序")).Count() > 0)
                {
                    DeclarationSorting = "Sorting";
                }
                // The clear-filter control is shown only while at least one filter item exists.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                f_Refresh();
            }
        }
        #endregion

        #region 查询按钮点击事件
        private void ApplyQueryFilter()
        {
            try
            {
                // Both the field and the value must be non-empty; otherwise the query runs with
                // the existing filters only.
                if (ComboBoxQueryText != "" && TextBoxQueryText != "")
                {
                    #region 添加选择的查询条件到ListBoxItems
                    // documentListItem is a single reused item, so a new query overwrites its
                    // text, and the Contains check stops it being added twice.
                    documentListItem.ShowText = ComboBoxQueryText + "=" + TextBoxQueryText;
                    if (!ListBoxItems.Contains(documentListItem))
                    {
                        ListBoxItems.Add(documentListItem);
                    }
                    #endregion
                }
                // Resets to the first page so the narrowed result does not start on a page past
                // its end.
                PageCurrent = 1;
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 读入报关单
        /// <summary>
        /// 读入报关单
        /// </summary>
        private void ShowReadIn()
        {
            #region 打开读入报关单弹窗
            WPF_ReadIn wPF_ReadIn = new WPF_ReadIn()
            {
                Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(a => a.IsActive)
            };
            // A fresh view model replaces the window's DataContext; SelectTag is set before
            // ReadInViewModelTo runs.
            ReadInViewModel readInViewModel = new ReadInViewModel();
            readInViewModel.SelectTag = "海关申报页面";
            readInViewModel.ReadInViewModelTo();
            wPF_ReadIn.DataContext = readInViewModel;
            bool? showDialog = wPF_ReadIn.ShowDialog();
            #endregion
            if (showDialog == true)
            {
                #region 读入成功刷新一角页面
                // The selection is cleared before reloading, because rows read in may change the
                // list.
                ResetSelection();
                PageCurrent = 1;
                CargoOrProductQuery();
                #endregion
            }
        }
        #endregion
        #endregion
    }
}
