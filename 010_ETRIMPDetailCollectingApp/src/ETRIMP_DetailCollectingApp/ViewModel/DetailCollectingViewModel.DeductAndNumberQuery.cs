/*
 * Opens a deduction dialog that is preloaded with the currently selected rows, and runs a
 * number-filtered search. The search puts a single reusable filter item into the filter list and
 * then requeries the data.
 */
using System;
using System.Linq;
using TorvoNix;
using DetailEntities;
using ETRIMP_Common;
using ElraDor.WPFControl;
using System.Windows;
using System.Data;
using System.Windows.Controls;
using Entities;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ElraDor.Helper.ObservableObject
    {
        // 功能：详细列表查询扣除量记录
        private void ShowDeduct()
        {
            try
            {
                Deduct Deduct = new Deduct();
                // The dialog's owner is whichever window is active, or null if none is.
                Deduct.Owner = (from Window w in Application.Current.Windows.Cast<Window>() where w.IsActive select w).FirstOrDefault();
                // A DataContext that is not a DeductViewModel throws here, and the catch below
                // logs it.
                DeductViewModel deductViewModel = (DeductViewModel)Deduct.DataContext;

                if (SelectedDC != null && SelectedDC.Count > 0)
                {
                    foreach (var item in SelectedDC.Values)
                    {
                        // Each selected value goes through GetCopyObject<Selected> before it is
                        // cast to hwcksb_info and handed to the dialog.
                        deductViewModel.ColumnsDeductData.Add((DetailEntities.SC.hwcksb_info)CommonFunctions.GetCopyObject<Selected>(item));
                    }
                    // The dialog's enabled flags are set only when at least one row is selected.
                    deductViewModel.IsHaveDataEnabled = true;
                    deductViewModel.enabled = true;
                }
                Deduct.ShowDialog();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user sees no message.
                ETRIMP_Common.AppLogger.ErrorFormat("数据统计失败,失败信息:{0}", ex.Message);
            }
        }

        /// <summary>
        /// 查询
        /// 功能：根据新条件接口显示查询数据
        /// </summary>
        private void QueryByBgdNo(ExCommandParameter e)
        {
            try
            {
                // A null or empty number returns early and leaves the filters and data unchanged.
                if (QueryBgdNo == null || QueryBgdNo == string.Empty)
                {
                    return;
                }
                // The same filter object is reused, so a repeated search replaces its text rather
                // than adding a second condition.
                // the typed number is a parameter of the paged query, not text of its condition (Gaps NumberCondition)
                _numberFilterItem.ShowText = NumberCondition(SearchItem, QueryBgdNo);

                if (!ListBoxItems.Contains(_numberFilterItem))
                {
                    ListBoxItems.Add(_numberFilterItem);
                }

                // The filter item was just ensured to be in the list, so this always resolves to
                // Visible.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                // The checkbox selection is cleared before the requery.
                QueryData();
            }
            catch (Exception ex)
            {
                ErrorDeal(ex);
            }
        }
    }
}
