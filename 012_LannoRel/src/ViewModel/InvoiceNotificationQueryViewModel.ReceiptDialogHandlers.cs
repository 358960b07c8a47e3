/*
 * Tracks which rows the user has checked in the notification query view and opens the
 * modify-or-add receipt dialog for them. The checkbox handlers keep two dictionaries in step with
 * the grid: SelectedhzdDC keyed by ckbgs_cm and SelectedYscHzdDC keyed by sbdh. After each event
 * they call a method that recomputes the all-selected state. The dialog handler needs a selected
 * notification tagged "GroupBoxTag" and at least one checked linked record. It copies those
 * records into DeclarationsSelectedhzdDC, sets up the dialog's view models and shows it modally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using SeldaLix;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using Entities;
using System.Linq;
using Entities.WM.RiskControlEntities;
using ElraDor.ResourceDic.DataGridColumns;
using System.Windows.Data;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// 通知书查询 ViewModel
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        /// <summary>
        /// Reloads notification data only when a row is selected and the selection came from the
        /// group box, passing that row's kp_state.
        /// </summary>
        private void SelectItemChanged()
        {
            if (SelectItem != null && SelectTag.Equals("GroupBoxTag"))
            {
                GetTzdData(((kp_tzd)SelectItem).kp_state);
            }
        }

        private void 修改或添加_Click(ExCommandParameter b)
        {
            DataTransferEventArgs obj = b.Obj as DataTransferEventArgs;
            // Only CheckBox sources change the dictionary; any other source skips straight to the
            // recompute at the end.
            if (obj.Source.GetType() == typeof(CheckBox))
            {
                kp_tzd_glxx _DeclarationsSelectedhzdDC = ((CheckBox)obj.Source).DataContext as kp_tzd_glxx;
                if (((CheckBox)obj.Source).IsChecked == true)
                {
                    // Rows are keyed by ckbgs_cm, so a second checked row with the same value is
                    // ignored, and unchecking either one removes the shared key.
                    if (!SelectedhzdDC.ContainsKey(_DeclarationsSelectedhzdDC.ckbgs_cm))
                    {
                        SelectedhzdDC.Add(_DeclarationsSelectedhzdDC.ckbgs_cm, _DeclarationsSelectedhzdDC);
                    }
                }
                else
                {
                    if (SelectedhzdDC.ContainsKey(_DeclarationsSelectedhzdDC.ckbgs_cm))
                    {
                        SelectedhzdDC.Remove(_DeclarationsSelectedhzdDC.ckbgs_cm);
                    }
                }
            }
            // Runs for every event, even non-checkbox ones, so the all-selected state is refreshed
            // each time.
            ChangeAllSelectedHgzmSBzt();
        }

        private void 预审查或退单_Click(object b)
        {
            try
            {
                if (SelectItem != null && SelectTag.ToString().Equals("GroupBoxTag"))
                {
                    if (SelectedhzdDC != null && SelectedhzdDC.Count > 0)
                    {

                        // Cleared first so the dialog receives only the rows checked now, not
                        // those from an earlier opening.
                        DeclarationsSelectedhzdDC.Clear();


                        StringBuilder strlworkNos = new StringBuilder();


                        WPF_ModifyOrAddInvoiceNotificationReceipt wcSelectInvoiceQuery = new WPF_ModifyOrAddInvoiceNotificationReceipt();
                        wcSelectInvoiceQuery.Visibility = Visibility.Visible;
                        wcSelectInvoiceQuery.Owner = b as Window;
                        ModifyOrAddInvoiceNotificationReceiptVM vm2 = (ModifyOrAddInvoiceNotificationReceiptVM)wcSelectInvoiceQuery.DataContext;
                       vm2.CancellationTitle = (string)((kp_tzd)SelectItem).kp_state;
                       vm2.ChangOrAdd = (string)((kp_tzd)SelectItem).kp_state;
                        foreach (KeyValuePair<string, ParentClass> s in SelectedhzdDC)
                        {
                            DeclarationsSelectedhzdDC.Add((kp_tzd_glxx)s.Value);
                            // Each number is quoted and followed by a comma, so checked rows A1
                            // and B2 build "'A1','B2',".
                            strlworkNos.Append(string.Format("'{0}',", ((kp_tzd_glxx)s.Value).ckbgs_cm));
                        }
             

                             // Drops the trailing comma, giving "'A1','B2'" for the example above.
                             // WorkNosstr and the two kp_state fields are assigned before
                             // GetAllInformation runs, and the TzdViewModel settings come after
                             // it.
                             vm2.WorkNosstr = strlworkNos.Length > 0 ? strlworkNos.Remove(strlworkNos.Length - 1, 1).ToString() : "";
                            vm2.GetAllInformation();
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).CancellationTitle = (string)((kp_tzd)SelectItem).kp_state;
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).ChangOrAdd = (string)((kp_tzd)SelectItem).kp_state;
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).CurrentStatus = CurrentStatus.预审查;
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).BorderVisibility = Visibility.Visible;
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).ChangOrAdddoubling = ((kp_tzd)SelectItem).hzyqzt;
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).GetTuidan();
                            ((AddedValuetaxKpTzdViewModel)vm2.TzdViewModel).GetTypes(); 
                            // The window reference is set before ShowDialog, which blocks this
                            // handler until the dialog closes.
                            vm2.CurrentWindow = wcSelectInvoiceQuery;

                        //弹框显示
                        wcSelectInvoiceQuery.ShowDialog();



                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择相关备案单", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.提示, ETRIMP_MessageBoxButtons.确定);
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择相关通知单进行操作", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.提示, ETRIMP_MessageBoxButtons.确定);
                }
            }
            catch (Exception ex)
            {
                // Any exception is written to the log under the label "修改_Click" and not rethrown,
                // so the user sees no message.
                CommonFunctions.WriteExceptionLog(ex, "修改_Click");
            }
        }


        /// <summary>
        /// Both predicates return true only for an unchecked item; an argument that is not a
        /// ParentClass makes the cast throw.
        /// </summary>
        private static bool IsExecuteMethod(object b)
        {
            return !((ParentClass)b).IsChecked;
        }

        private static bool IsExecuteMethod2(object b)
        {
            return !((ParentClass)b).IsChecked;
        }



        private void IsYscHzdAllSelected_Click()
        {
            // Passes the current value of IsYscHzdAllSelected to the shared select-all routine.
            IfAllYscHzdSelectMethod(IsYscHzdAllSelected);
        }



        private void IsHzdAllSelected_Click(ExCommandParameter b)
        {
            DataTransferEventArgs obj = b.Obj as DataTransferEventArgs;
            if (obj.Source.GetType() == typeof(CheckBox))
            {
                // Same pattern as the linked-record handler, but summary rows are keyed by sbdh,
                // so a duplicate sbdh is stored once.
                kp_hzd _YscHzdDC = ((CheckBox)obj.Source).DataContext as kp_hzd;
                if (((CheckBox)obj.Source).IsChecked == true)
                {
                    if (!SelectedYscHzdDC.ContainsKey(_YscHzdDC.sbdh))
                    {

                        SelectedYscHzdDC.Add(_YscHzdDC.sbdh, _YscHzdDC);
                    }
                }
                else
                {
                    if (SelectedYscHzdDC.ContainsKey(_YscHzdDC.sbdh))
                    {
                        SelectedYscHzdDC.Remove(_YscHzdDC.sbdh);
                    }
                }
            }
            // Recomputes the summary all-selected state after every event, including events from
            // non-checkbox sources.
            ChangeHzdAllSelected();
        }


    }
}
