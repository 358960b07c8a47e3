/*
 * Lets the user pick filter conditions in a modal dialog built from the grid's columns, then
 * appends them to ListBoxItems and reloads data through QueryData. BackMode undoes this by
 * clearing every condition and reloading. EmptyFilterVisibility tracks whether any condition is
 * present.
 */
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Entities.WM.WZFEntities;
using EvmeBex;
using Entities;
using ETRIMP_Common;
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CustomerInfoViewModel : ElraDor.Helper.ObservableObject
    {
        private void AdvancedFilterSelectChange()
        {
            WPF_AdvancedFilter filter = new WPF_AdvancedFilter();
            filter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive);
            // These keys are removed from ColumnsCollection itself before the dialog sees it, so
            // they cannot be chosen as filter fields and stay removed afterwards.
            ColumnsCollection.Remove("selected");
            ColumnsCollection.Remove("bljd");
            ColumnsCollection.Remove("tmsba_flag");
            ColumnsCollection.Remove("wtdb_flag");
            ColumnsCollection.Remove("zfdb_flag");
            (filter.DataContext as AdvancedFilterViewModel).DicFilter = ColumnsCollection;
            Nullable<bool> resultShowDlg = null;
            ObservableCollection<ListBoxItemClickWPF> paraItems = null;
            resultShowDlg = filter.ShowDialog();
            // A false or null dialog result leaves existing filters and data unchanged.
            if (resultShowDlg == true)
            {
                paraItems = (filter.DataContext as AdvancedFilterViewModel).ListBoxItems;
                foreach (var item in paraItems)
                {
                    // New conditions are added after any existing ones, and each is wired to
                    // ItemDateOnRemoveClick so it can be removed individually.
                    item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    ListBoxItems.Add(item);
                }
                ClearCheckBox();
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // Resets to the first page, since the filtered result may have fewer pages.
                PageCurrent = 1;
                QueryData();
            }
        } 

        private void BackMode()
        {
            try
            {
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                // Minus one means no condition is selected.
                ListBoxStateItemIndex = -1;
                QueryData();
            }
            catch (Exception ex) 
            {
                Console.WriteLine(ex);
            }
        }
    }
}
