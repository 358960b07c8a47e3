/*
 * Handles refreshing, filtering and column selection for a list screen, and opens its dialogs, all
 * as private handlers on the partial view model. Active filters live in ListBoxItems. Adding one
 * from the query box, replacing them through the advanced filter dialog, or clearing them each
 * updates EmptyFilterVisibility and then calls QueryData to reload. The subtotal and none-filing
 * dialogs get the current IsDeclare and the selected ImportanceCommanCollectionItem. They open
 * modally over whichever window is active. Column checkbox changes are mirrored into
 * SelectedDCLeftShow.
 */
using ElraDor.Interactivity;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    using DetailEntities;
    using Entities;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFControl;
    using ElraDor.WPFWindow;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;

    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// Empties DeclarationsCollection before calling GetDacalreList with the current IsDeclare
        /// mode, so the list is rebuilt from nothing rather than added to.
        /// </summary>
        private void RefreshDeclareList()
        {
            WaitImg = false;
            DeclarationsCollection.Clear();
            GetDacalreList(IsDeclare);
        }

        private void ShowPromptMessage()
        {
            WaitImg = false;
            ETRIMP_MessageBoxWPF.Show(null, "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// Fills SubtotalViewModel from the current screen state and calls LoadData before
        /// ShowDialog, so the data is loaded before the modal window appears. ModuleNo and
        /// ColmunDes are copied only when an item is selected.
        /// </summary>
        private void ShowSubtotal()
        {
            Subtotal subtotal = new Subtotal();
            subtotal.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            SubtotalViewModel viewModel = (SubtotalViewModel)subtotal.DataContext;
            viewModel.IsDeclare = IsDeclare;
            viewModel.IsDBTS = true;
            if (ImportanceCommanCollectionItem != null)
            {
                viewModel.ModuleNo = ImportanceCommanCollectionItem.ModuleNo;
                viewModel.ColmunDes = ImportanceCommanCollectionItem.ColmunDes;
            }
            // In this class EmptyFilterVisibility becomes Visible only when ListBoxItems has
            // entries, so filters are passed on only while some are active.
            if (EmptyFilterVisibility == Visibility.Visible)
            {
                viewModel.FilterCollection = InputCollection();
            }
            viewModel.ColumnsDecalre = ColumnsDecalre;
            viewModel.EntityName = EntityName;
            viewModel.LoadData();
            subtotal.ShowDialog();
        }

        private void AddQueryFilter(ExCommandParameter parameter)
        {
            try
            {
                // An empty query box adds no filter and skips the reload.
                if (string.IsNullOrEmpty(QueryBgdNo))
                {
                    return;
                }
                // The single GkNoj4G3d8 item is reused. Its Text is overwritten and it is added to
                // ListBoxItems only once, so a new search replaces the previous query filter
                // instead of stacking another one.
                GkNoj4G3d8.Text = string.Concat(SearchItem, "", QueryBgdNo);
                if (!ListBoxItems.Contains(GkNoj4G3d8))
                {
                    ListBoxItems.Add(GkNoj4G3d8);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // ClearCheckBox runs before QueryData, so checkbox state is reset before the new
                // results load.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        private void ShowAdvancedFilter()
        {
            WPF_AdvancedFilter filter = new WPF_AdvancedFilter();
            filter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            AdvancedFilterViewModel filterViewModel = (AdvancedFilterViewModel)filter.DataContext;
            filterViewModel.DicFilter = DeclarationColumns;
            // Only items with non-empty Text are copied into the dialog, and Init is called only
            // when there was something to copy.
            if (ListBoxItems != null && ListBoxItems.Count > 0)
            {
                ObservableCollection<ListBoxItemClickWPF> filterItems = new ObservableCollection<ListBoxItemClickWPF>();
                foreach (ListBoxItemClickWPF item in ListBoxItems)
                {
                    if (!string.IsNullOrEmpty(item.Text))
                    {
                        filterItems.Add(item);
                    }
                }
                filterViewModel.ListBoxItems = filterItems;
                filterViewModel.Init();
            }
            bool? result = filter.ShowDialog();
            if (result == true)
            {
                ObservableCollection<ListBoxItemClickWPF> selectedItems = filterViewModel.ListBoxItems;
                // On OK, the items with Text are dropped and those with empty Text are kept. Then
                // the dialog's items are appended, each with rqcQRANTef attached to RemoveClick.
                // For example, two text filters plus one empty item become that empty item plus
                // whatever the dialog returned.
                ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>(ListBoxItems.Where(item => string.IsNullOrEmpty(item.Text)).ToList());
                foreach (ListBoxItemClickWPF item in selectedItems)
                {
                    item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(rqcQRANTef);
                    ListBoxItems.Add(item);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                QueryData();
            }
        }

        /// <summary>
        /// Hides the filter bar, calls A5iQUDhqqB, then reloads. Any exception is logged instead of
        /// reaching the UI.
        /// </summary>
        private void ClearFilter()
        {
            try
            {
                EmptyFilterVisibility = Visibility.Hidden;
                A5iQUDhqqB();
                QueryData();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// Keeps SelectedDCLeftShow in step with a column checkbox, keyed by ModuleNo and ColmunDes
        /// joined. Add and Remove are guarded by ContainsKey, so repeated events neither throw nor
        /// duplicate. KTTQq5fJ0S runs after every event, including ones not raised by a CheckBox.
        /// </summary>
        private void LeftShowCheckChanged(ExCommandParameter parameter)
        {
            DataTransferEventArgs args = parameter.EventArgs as DataTransferEventArgs;
            if (args.TargetObject.GetType() == typeof(CheckBox))
            {
                ColumnTemp column = ((CheckBox)args.TargetObject).DataContext as ColumnTemp;
                string key = string.Concat(column.ModuleNo, "", column.ColmunDes);
                if (column.IsSelected)
                {
                    if (!SelectedDCLeftShow.ContainsKey(key))
                    {
                        SelectedDCLeftShow.Add(key, column);
                    }
                }
                else if (SelectedDCLeftShow.ContainsKey(key))
                {
                    SelectedDCLeftShow.Remove(key);
                }
            }
            KTTQq5fJ0S();
        }

        private void SelectAllLeftShow()
        {
            // The handler is queued on the current dispatcher rather than called directly.
            // IsAllSelectedLeftShow is read when the queued action runs, not when it is queued.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => IfAllSelectMethodLeftShow(IsAllSelectedLeftShow)));
        }

        private void ShowNoneFilingInformation()
        {
            // With no checked rows it prompts and stops before looking at the current item.
            if (checkedRows == null || checkedRows.Count <= 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // Checked only after the selection check. If no item is current, it prompts as well.
            if (ImportanceCommanCollectionItem == null || "" == ImportanceCommanCollectionItem.Status)
            {
                ETRIMP_MessageBoxWPF.Show(null, "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            List<DetailEntities.WM.dbts_info> details = new List<DetailEntities.WM.dbts_info>();
            // Every checked value is cast to dbts_info, so the cast throws if checkedRows holds
            // any other type here.
            foreach (KeyValuePair<string, Selected> pair in checkedRows)
            {
                details.Add((DetailEntities.WM.dbts_info)pair.Value);
            }
            NoneFilingInformation window = new NoneFilingInformation();
            NoneFillingIngormationViewModel viewModel = (NoneFillingIngormationViewModel)window.DataContext;
            viewModel.dbtsDetail = details;
            viewModel.IsDeclare = IsDeclare;
            viewModel.flag = "";
            // Joins ModuleNo and ColmunDes with no separator: for example, A1 and 07 give A107.
            viewModel.sbym_sbpc = string.Concat(ImportanceCommanCollectionItem.ModuleNo, ImportanceCommanCollectionItem.ColmunDes);
            viewModel.LoadData();
            window.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            bool? result = window.ShowDialog();
            // Only a true dialog result reloads through GetDacalreList. Cancelling leaves the list
            // as it is.
            if (result == true)
            {
                GetDacalreList(IsDeclare);
            }
        }
    }
}
