/*
 * Handlers in this part of the customs declaration screen open modal windows for allocation
 * relations, downloads, data export, read-in and advanced filtering, and run the check-data query.
 * Each dialog handler creates the window, sets its owner to whichever window is active, sets up
 * the dialog's view model from this screen's state, then shows it modally. After the dialog
 * closes, this screen is refreshed or queried again so the grid reflects what the dialog did. The
 * allocation and export dialogs need a non-empty SelectedDC and show a message instead of opening
 * when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_ControlLibrary;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MiroMex;
using TelriRix.Model;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// Runs GetCheckData with true; any exception is written to the console and not passed on
        /// to the caller.
        /// </summary>
        private void CheckDataFlagged()
        {
            try
            {
                this.GetCheckData(true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same as CheckDataFlagged but passes false to GetCheckData.
        /// </summary>
        private void CheckDataUnflagged()
        {
            try
            {
                this.GetCheckData(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void OpenAllocationRelations()
        {
            try
            {
                var AllocationRelations = new WPF_AllocationRelations();
                // FirstOrDefault gives null when no window is active, and the dialog then opens
                // without an owner.
                AllocationRelations.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                // The selection is checked after the window is built but before it is shown, so an
                // empty selection shows the message and the window is never displayed.
                if (null == SelectedDC || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "报关单数据请先选择要开的订单！");
                    return;
                }
                (AllocationRelations.DataContext as AllocationRelationsVM)
                    .Wpf_AllocationRelations(
                        new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()),
                        CargoOrProduct);
                // ShowDialog blocks until the window closes, so the query below runs only after
                // the user has finished with the allocations.
                AllocationRelations.ShowDialog();
                this.CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void OpenDownloadDialog()
        {
            try
            {
                // SelectTag is compared as text with the configured "DataOutput" value; if it
                // matches neither this nor "大部定制", no dialog opens.
                if (SelectTag.ToString() == ConfigurationBase.ConfigSystem("DataOutput"))
                {
                    WPF_DownloadInfo JkDownloadInfo = new WPF_DownloadInfo();
                    JkDownloadInfo.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                    // The download view model is initialised before the window is shown.
                    InitDeclarationMb(JkDownloadInfo.DataContext as CustomsDeclarationDLVM);
                    JkDownloadInfo.ShowDialog();
                    this.f_Refresh();
                }
                else if (SelectTag.ToString() == "大部定制")
                {
                    WPF_ImprotDownloadInfo ImprotDownloadInfo = new WPF_ImprotDownloadInfo();
                    ImprotDownloadInfo.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                    (ImprotDownloadInfo.DataContext as ImportDownloadVM)
                        .InitMB();
                    ImprotDownloadInfo.ShowDialog();
                    this.f_Refresh();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers here, errors are written through WriteExceptionLog
                // rather than the console.
                WriteExceptionLog(ex, "错误");
            }
        }

        private void ExportData()
        {
            try
            {
                // The export view model receives the current CargoOrProduct, the active filter
                // text sWhere, the all-fields flag and the column definitions from
                // LoadDataBgdColumns.
                WPF_DataExport WPF_DataExport = new WPF_DataExport();
                WPF_DataExport.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
                (WPF_DataExport.DataContext as DataExportVM).CargoOrProduct = this.CargoOrProduct;
                (WPF_DataExport.DataContext as DataExportVM).strWhere = this.sWhere;
                (WPF_DataExport.DataContext as DataExportVM).IsAllFileds = true;
                (WPF_DataExport.DataContext as DataExportVM).EntityXml = (new BatchModifying()).LoadDataBgdColumns();
                DataTable dt = new DataTable();
                // Product mode uses CustomsDeclarationColumns and any other mode uses
                // CargoColumns; each key becomes a column name and each value its caption, so the
                // table holds only the schema and no rows.
                Dictionary<string, string> dicColumnCollection = this.inquireMode == Model.Inquire.Product ? this.CustomsDeclarationColumns : this.CargoColumns;
                foreach (KeyValuePair<string, string> datacolum in dicColumnCollection)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = datacolum.Key;
                    column.Caption = datacolum.Value;
                    dt.Columns.Add(column);
                }

                // This check comes after the dialog and column table are prepared; with no
                // selection those are dropped and the window is not shown.
                if (null == SelectedDC || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择要导出的订单！");
                    return;
                }
                (WPF_DataExport.DataContext as DataExportVM).WPF_DataExport(new ObservableCollection<CustomsDeclarationForExport>(SelectedDC.Values.ToList()), dt);
                WPF_DataExport.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void OpenReadIn()
        {
            WPF_ReadIn ReadIn = new WPF_ReadIn();
            ReadIn.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
            bool? dr;
            // When SelectTag matches the configured "DataInput" value, a ReadInViewModel is built,
            // given this screen's tag, and set up by InvokeReadInViewModelTo.
            if (SelectTag.ToString() == ConfigurationBase.ConfigSystem("DataInput"))
            {
                ReadInViewModel readInViewModel = new ReadInViewModel();
                readInViewModel.SelectTag = this.SelectTag;
                InvokeReadInViewModelTo(readInViewModel);
                ReadIn.DataContext = readInViewModel;
                dr = ReadIn.ShowDialog();
                // A null or false dialog result counts as cancelled and leaves the screen
                // unchanged; only true clears the selection and queries again from page 1.
                if (dr.HasValue && dr.Value)
                {
                    this.ClearSelection();
                    this.PageCurrent = 1;
                    this.CargoOrProductQuery();
                }
            }
            else
            {
                // In the other case a JkReadInViewModel drives the same window, and on success the
                // refresh is applied to importViewModel rather than to this screen.
                JkReadInViewModel jkReadInViewModel = new JkReadInViewModel();
                ReadIn.DataContext = jkReadInViewModel;
                dr = ReadIn.ShowDialog();
                if (dr.HasValue && dr.Value)
                {
                    importViewModel.PageCurrent = 1;
                    SetAllSelected(importViewModel, false);
                    importViewModel.CargoOrProductQuery();
                }
            }
        }

        private void UpdateListBoxItems()
        {
            try
            {
                // An item is shown only when both the field and the value are non-empty, as
                // "field：value"; for field A and value 1 the text becomes "A：1".
                if (this.ComboBoxQueryText != "" && this.TextBoxQueryText != "")
                {
                    currentListBoxItem2.ShowText = this.ComboBoxQueryText + "：" + this.TextBoxQueryText;
                    // currentListBoxItem2 is a single reused instance, so Contains stops it being
                    // added twice when its text changes.
                    if (ListBoxItems.Contains(currentListBoxItem2) == false)
                    {
                        ListBoxItems.Add(currentListBoxItem2);
                    }
                }
                // The query always restarts at page 1, even when no filter item was added.
                PageCurrent = 1;
                CargoOrProductQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private void OpenAdvancedFilter()
        {
            WPF_AdvancedFilter Wpf_AdvancedFilter = new WPF_AdvancedFilter();
            Wpf_AdvancedFilter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(e => e.IsActive == true);
            Dictionary<string, string> DicFilter = new Dictionary<string, string>();
            // Only columns whose caption does not contain "参考" are offered as filter fields; keys
            // come from a dictionary, so Add meets no duplicates.
            if (CargoOrProduct == Model.Inquire.Product)
            {
                foreach (KeyValuePair<string, string> collum in CustomsDeclarationColumns)
                {
                    if (collum.Value.IndexOf("参考") == -1)
                    {
                        DicFilter.Add(collum.Key, collum.Value);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, string> collum in CargoColumns)
                {
                    if (collum.Value.IndexOf("参考") == -1)
                    {
                        DicFilter.Add(collum.Key, collum.Value);
                    }
                }
            }
            (Wpf_AdvancedFilter.DataContext as ElraDor.ViewModel.AdvancedFilterViewModel).DicFilter = DicFilter;

            // Only items with text are handed to the dialog, so any blank item stays on this
            // screen.
            if (ListBoxItems != null && ListBoxItems.Count > 0)
            {
                ObservableCollection<ListBoxItemClickWPF> TemporaryItems = new ObservableCollection<ListBoxItemClickWPF>();
                foreach (ListBoxItemClickWPF ListBoxItemClickWPF in ListBoxItems)
                {
                    if (!string.IsNullOrEmpty(ListBoxItemClickWPF.ShowText))
                    {
                        TemporaryItems.Add(ListBoxItemClickWPF);
                    }
                }
                (Wpf_AdvancedFilter.DataContext as ElraDor.ViewModel.AdvancedFilterViewModel).ListBoxItems = TemporaryItems;
                RunSearchFilter(Wpf_AdvancedFilter.DataContext);
            }

            bool? dr = Wpf_AdvancedFilter.ShowDialog();
            // Filters are replaced only when the dialog returns true; cancelling keeps the
            // existing ones.
            if (dr == true)
            {
                //当前已筛选的内容
                ObservableCollection<ElraDor.WPFControl.ListBoxItemClickWPF> ListBoxItem = ((ElraDor.ViewModel.AdvancedFilterViewModel)Wpf_AdvancedFilter.DataContext).ListBoxItems;
                //清空原有筛选的内容
                if (ListBoxItems != null)
                {
                    // The loop runs backwards so RemoveAt does not shift the indexes still to be
                    // visited; items with empty text are kept.
                    for (int i = ListBoxItems.Count - 1; i >= 0; i--)
                    {
                        if (!string.IsNullOrEmpty(ListBoxItems[i].ShowText))
                        {
                            ListBoxItems.RemoveAt(i);
                        }
                    }
                }
                // The dialog's items become the new filters, and f_Refresh then reloads the data
                // with them.
                this.AddFilterItems(ListBoxItem);
                this.f_Refresh();
            }
        }
    }
}
