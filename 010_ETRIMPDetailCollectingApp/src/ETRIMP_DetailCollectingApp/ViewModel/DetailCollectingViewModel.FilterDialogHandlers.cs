/*
 * Manages the filter items shown in ListBoxItems and the status line for the selected details.
 * ClearButtonClick and DialogFilter_Click both change ListBoxItems and then set
 * EmptyFilterVisibility from whether any item remains. DialogFilter_Click also resets the
 * lock-query state, clears the checkboxes and reruns QueryData. AssignDetailValue reads SelectedDC
 * and the runtime type of AsEntity and writes only ShowDataCurrentNum.
 */
using ElraDor.Helper;
using ElraDor.WPFControl;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel: ObservableObject
    {
        #region 方法
        /// <summary>
        /// 清除过滤器
        /// </summary>
        /// <param name="selectChanged">为true时清空全部过滤器</param>
        private void ClearButtonClick(bool selectChanged = true)
        {
            // QueryBgdNo is reset in both modes, so a partial clear also drops it.
            QueryBgdNo = "";
            if (selectChanged)
            {
                ListBoxItems.Clear();
            }
            else if (ListBoxItems.Count > 0)
            {
                // After each RemoveAt, i-- keeps the loop on the item that shifted into slot i;
                // without it the item after each removed one would be skipped. Example: [A,
                // SelectAll, B] removes A at i=0, steps back to 0, keeps SelectAll, then removes B
                // at i=1, leaving [SelectAll].
                for (int i = 0; i < ListBoxItems.Count; i++)
                {
                    // Only items whose Content is "SelectAll" or "BANK_ITEMNO" survive a partial
                    // clear.
                    if (ListBoxItems[i].Content == "SelectAll")
                    {
                        continue;
                    }

                    if (ListBoxItems[i].Content == "BANK_ITEMNO")
                    {
                        continue;
                    }

                    ListBoxItems.RemoveAt(i);
                    i--;
                }
            }
            // Hidden rather than Collapsed, so the indicator keeps its layout space when no filter
            // remains.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary> 
        /// 移除过滤条件并重新查询
        /// </summary>
        private void DialogFilter_Click(object sender,EventArgs v,ListBoxItemClickWPF lbIWPF)
        {
            try
            {
                // If sender is not a Button the cast throws, the catch shows the error, and no
                // re-query runs.
                Button IconBtn = (Button)sender;
                ListBoxItems.Remove(lbIWPF);
                // 关锁查询状态下还原关锁标记和条件
                if (IsKssbFlag)
                {
                    // With no stored KssbWhere, any removal ends lock-query mode; with a stored
                    // condition, only removing the "SelectAll" item clears both the flag and the
                    // condition.
                    if (string.IsNullOrEmpty(KssbWhere))
                    {
                        IsKssbFlag = false;
                    }
                    else if (lbIWPF.Content == "SelectAll")
                    {
                        IsKssbFlag = false;
                        KssbWhere = string.Empty;
                    }
                }
                // The list and lock state are updated before ClearCheckBox and QueryData, so the
                // new query uses the reduced filter set.
                XamDialogClick(IconBtn);
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// 统计所选明细数量并显示
        /// </summary>
        private void AssignDetailValue()
        {
            try
            {
                // Each branch fills one list on detailLists by passing every SelectedDC value to a
                // method of detailLists, then sums that list with helper methods, rounding each
                // total to two decimals.
                PCPOEd2WRErqQ9wM4d detailLists = new PCPOEd2WRErqQ9wM4d();
                // A type name matching none of the three branches falls through to a line showing
                // only the selected count.
                string entityName = AsEntity.GetType().Name;
                if (entityName != null)
                {
                    if (entityName == "SCBondedInventoryEntity")
                    {
                        detailLists.G5p5ZtZeXt = new List<hwcksb_info>();
                        SelectedDC.Values.ToList().ForEach(detailLists.L8r5URmfvS);
                        decimal firstTotal = Math.Round(detailLists.G5p5ZtZeXt.Sum(r => rXrhHAyMBX(r)), 2);
                        decimal secondTotal = Math.Round(detailLists.G5p5ZtZeXt.Sum(r => rO9hAO9UX5(r)), 2);
                        decimal thirdTotal = Math.Round(detailLists.G5p5ZtZeXt.Sum(r => a4chMPGPKt(r)), 2);
                        ShowDataCurrentNum = string.Format("当前库存数量:{0}  总数 {1}  关锁数 {2}  {3}", new object[] { SelectedDC.Count, firstTotal, secondTotal, thirdTotal });
                        return;
                    }

                    if (entityName == "EXPORT_ENTITY")
                    {
                        detailLists.dTM5RZXLCs = new List<ExportDetailDeclarationEntity>();
                        SelectedDC.Values.ToList().ForEach(detailLists.QfF5bGZ9RW);
                        decimal firstTotal = Math.Round(detailLists.dTM5RZXLCs.Sum(r => vAghVEOOqn(r)), 2);
                        decimal secondTotal = Math.Round(detailLists.dTM5RZXLCs.Sum(r => iY3hNjFw9t(r)), 2);
                        ShowDataCurrentNum = string.Format("当前库存数量:{0}  总数 {1}  关锁数 {2}", SelectedDC.Count, firstTotal, secondTotal);
                        return;
                    }

                    if (entityName == "PURCHASE_ENTITY")
                    {
                        detailLists.vMQ53P1u5U = new List<PurchaseDetailDeclarationEntity>();
                        SelectedDC.Values.ToList().ForEach(detailLists.Fge5LZuNNR);
                        decimal firstTotal = Math.Round(detailLists.vMQ53P1u5U.Sum(r => PLShfKZkdY(r)), 2);
                        // thirdTotal is computed before secondTotal but, as in the first branch,
                        // is placed last in the format string.
                        decimal thirdTotal = Math.Round(detailLists.vMQ53P1u5U.Sum(r => x7php6jEkY(r)), 2);
                        decimal secondTotal = Math.Round(detailLists.vMQ53P1u5U.Sum(r => x8WhWE2C8E(r)), 2);
                        ShowDataCurrentNum = string.Format("当前库存数量:{0}  总数 {1}  关锁数 {2}  {3}", new object[] { SelectedDC.Count, firstTotal, secondTotal, thirdTotal });
                        return;
                    }
                }

                ShowDataCurrentNum = string.Format("当前库存数量:{0}", SelectedDC.Count);
            }
            catch (Exception)
            {
                // On any exception, including a null AsEntity at GetType, the line shows a count
                // of 0, not the real count.
                ShowDataCurrentNum = string.Format("当前库存数量:{0}", 0);
            }
        }
        #endregion
    }

}
