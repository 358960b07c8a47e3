/*
 * Manages the filter chips and the declare and import dialogs of this view model. The advanced
 * filter dialog receives the column set and the current chips that carry a FieldName. If the user
 * confirms, its chips replace those chips, each new chip gets a remove handler, the grid goes back
 * to page 1 and the data is queried again. The registration-number and state-list filters reuse
 * fixed chip instances in the same ListBoxItems collection. Most actions then clear the checkboxes
 * before calling QueryData, so row selections do not carry over to the new result set.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using static WelveLio.ExcelHelper;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Newtonsoft.Json;
using Entities;
using Entities.WM.WZFEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using MahApps.Metro;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ElraDor.Helper.ObservableObject
    {
        private void ShowAdvancedFilter()
        {
            WPF_AdvancedFilter dialog = new ETRIMP_IntegrationPlatWPF.WPF_AdvancedFilter();
            dialog.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            // The removal acts on this view model's own ColumnsCollection, so the column is also
            // missing from it after the dialog closes, not only inside the dialog.
            ColumnsCollection.Remove("CUSTOMS_ADMIN_CODE");
            ((AdvancedFilterViewModel)dialog.DataContext).DicFilter = ColumnsCollection;
            if (ListBoxItems != null && ListBoxItems.Count() > 0)
            {
                ObservableCollection<ListBoxItemClickWPF> ListBoxItemsData = new ObservableCollection<ListBoxItemClickWPF>();
                foreach (ListBoxItemClickWPF item in ListBoxItems)
                {
                    // Skip chips without a FieldName, so the dialog is only handed filters that
                    // map to a column.
                    if (string.IsNullOrEmpty(item.FieldName))
                        continue;
                    ListBoxItemsData.Add(item);
                }
                ((AdvancedFilterViewModel)dialog.DataContext).ListBoxItems = ListBoxItemsData;
                ((AdvancedFilterViewModel)dialog.DataContext).RefreshListBoxItems();
            }
            // ShowDialog blocks until the dialog closes, and only a true result applies its chips;
            // a false or null result leaves ListBoxItems as it was.
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                ObservableCollection<ListBoxItemClickWPF> listBoxItem = ((AdvancedFilterViewModel)dialog.DataContext).ListBoxItems;
                // Drop only chips that carry a FieldName, keeping nameless ones, so the chips
                // returned by the dialog replace the earlier advanced filters.
                for (int i = 0; i < ListBoxItems.Count(); i++)
                {
                    if (string.IsNullOrEmpty(ListBoxItems[i].FieldName))
                        continue;
                    ListBoxItems.RemoveAt(i);
                    // Stepping back keeps the index on the item that shifted into the freed slot;
                    // with [A, B, C] where A and B have FieldNames, A is removed at i=0 and i
                    // returns to 0, then B is removed there, and C stays.
                    i--;
                }

                foreach (ListBoxItemClickWPF item in listBoxItem)
                {
                    // Chips from the dialog are wired here so their remove buttons go through the
                    // same handler as the other chips.
                    item.RemoveClick += ItemDateOnRemoveClick;
                    ListBoxItems.Add(item);
                }
                ClearCheckBox();
                EmptyFilterVisibility = ListBoxItems.Any() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                // The page is reset before querying so the filtered results are shown from their
                // first page.
                PageCurrent = 1;
                QueryData();//加载完过滤器后 重新数据查询
            }
        }

        private void ClearFilter()
        {
            try
            {
                // Unlike the advanced filter, this clears every chip, including those without a
                // FieldName, and sets the state index to -1.
                ListBoxItems.Clear();
                EmptyFilterVisibility = System.Windows.Visibility.Hidden;
                ListBoxStateItemIndex = -1;
                QueryData();//执行数据查询
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void QueryByNsrdjNo(ExCommandParameter exparams)
        {
            try
            {
                // An empty or null number returns early, so no chip is added and no query runs.
                if (string.IsNullOrEmpty(QueryNsrdj_No))
                    return;
                NsrdjChip.ShowText = "代理单位社会信用代码:" + QueryNsrdj_No;
                // NsrdjChip is a single shared instance, so a repeated search only updates its
                // text instead of adding a second chip.
                if (!ListBoxItems.Contains(NsrdjChip))
                {
                    ListBoxItems.Add(NsrdjChip);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                ClearCheckBox();//清空复选框
                QueryData();
                // The input is cleared only after QueryData has run, which leaves the box empty
                // for the next entry.
                QueryNsrdj_No = "";
            }
            catch (Exception ex) { HandleException(ex); }
        }

        void OnStateListBoxSelected(ExCommandParameter exparams)
        {
            TextBlock tb = null;
            try
            {
                if (((ListBox)exparams.Sender).SelectedItem != null)
                {
                    tb = ((ListBoxItem)((ListBox)exparams.Sender).SelectedItem).Content as TextBlock;
                    // Only the text "applyUser" adds the user chip; any other selection still
                    // clears the checkboxes and queries again without changing the chips.
                    if ("applyUser".Equals(tb.Text))
                    {
                        UserChip.ShowText = "收发货人/承运人显示码:" + tb.Text;
                        if (!ListBoxItems.Contains(UserChip))
                        {
                            ListBoxItems.Add(UserChip);
                        }
                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                    ClearCheckBox();//清空复选框

                    QueryData();
                }
            }
            catch (Exception ex) { HandleException(ex, ""); }
        }

      
        private void DeclareData(MetroWindow window)
        {
            try
            {
                // Checks run in order: null selection, then any selected wtdb_info whose
                // wt_nsrdj_no differs from "", then an empty selection. With three rows selected
                // and one already holding a number, the whole declaration is refused.
                if (SelectedDC == null)
                    ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条申报数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK); 
                else if (SelectedDC.Values.Count(p => p is wtdb_info && ((wtdb_info)p).wt_nsrdj_no != "")>0)
                    ETRIMP_MessageBoxWPF.Show(null, "所有申报数据已报送！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK); 
                else if (SelectedDC.Count() == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条申报数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
                else
                {
                    // The keys of SelectedDC are handed to the dialog as the list of ids to
                    // declare.
                    FTCSDeclare dialog = new ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSDeclare();
                    
                    ((FTCSDataDeclareViewModel)dialog.DataContext).DeclareDataIdList = SelectedDC.Keys.ToList();
                    dialog.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                    // The dialog result is not checked, so the checkboxes are cleared and the data
                    // is queried again whether the user confirms or cancels.
                    dialog.ShowDialog();
                    ClearCheckBox();//清空复选框

                    QueryData();
                    QueryNsrdj_No = "";
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "");
            }
        }

        private static void ShowReadIn()
        {
            ReadIn readIn = new ReadIn();
            readIn.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            // The dialog is bound to the static shared AuditingFeedbackViewModel instance, so its
            // path and flags are reset here so that state from an earlier use does not carry over.
            readIn.DataContext = ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance;
            ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance.FilePath = "";
            ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance.IsImportEnable = false;
            ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance.IsExportEnable = false;
            ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance.IsQueryEnable = false;
            // IndexOfFeedBack is set to the fixed value 6 each time before the dialog is shown.
            ETRIMP_IntegrationPlatWPF.ViewModel.AuditingFeedbackViewModel.instance.IndexOfFeedBack = 6;
            readIn.ShowDialog();
        }
    }
}
