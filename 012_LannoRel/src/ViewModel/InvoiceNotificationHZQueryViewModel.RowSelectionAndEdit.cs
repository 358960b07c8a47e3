/*
 * Tracks which rows of the invoice notification query grids are selected and opens the
 * notification edit window for them. When the selected row is a kp_tzd and SelectTag is "3", its
 * dec_type drives the data load. Checkbox events add or remove rows in the dictionaries
 * SelectedhzdDC (keyed by bgd_no) and SelectedYscHzdDC (keyed by hzd_no), and then refresh the
 * select-all state. AddEditHzd reads SelectedhzdDC and the selected kp_tzd to build and show a
 * modal edit window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ElraDor.Helper;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using ETRIMP_Common;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.ResourceDic.DataGridColumns;
using ElraDor.WPFWindow;
using Entities.InvoiceEntities;
using SeldaLix;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        /// <summary>
        /// 选中行命令
        /// </summary>
        private void SelectedRowChanged()
        {
            if (SelectItem != null && SelectTag.Equals("3"))
            {
                // The cast assumes that a row selected under tag "3" is always a kp_tzd; its
                // dec_type picks which data GetTzdData loads.
                GetTzdData(((kp_tzd)SelectItem).dec_type);
            }
        }

        /// <summary>
        /// 新增表头命令
        /// </summary>
        /// <param name="obj"></param>
        private void AddEditHzd(object obj)
        {
            try
            {
                if (SelectItem != null && SelectTag.ToString() == "3")   //报关单-保证金专用缴款书
                {
                    if (SelectedhzdDC != null && SelectedhzdDC.Count > 0)
                    {
                        // The list is cleared first so that it holds only the declarations in the
                        // current dictionary, not ones left from an earlier opening.
                        DeclarationsSelectedhzdDC.Clear();
                        StringBuilder bgd_no = new StringBuilder();
                        WPF_ModifyOrAddInvoiceNotificationReceipt Wmodified = new WPF_ModifyOrAddInvoiceNotificationReceipt();
                        Wmodified.grdInvoiceNotificationBgdInformation.Visibility = Visibility.Visible;
                        Wmodified.Owner = obj as Window;
                        // The view model comes from the window's DataContext, so the values set on
                        // it here reach the window that is shown.
                        ModifyOrAddInvoiceNotificationReceiptVM vm = (ModifyOrAddInvoiceNotificationReceiptVM)Wmodified.DataContext;
                        vm.CurrentCorp = ((kp_tzd)SelectItem).corp;
                        vm.CurrentDec_Type = ((kp_tzd)SelectItem).dec_type;
                        foreach (var item in SelectedhzdDC)
                        {
                            // Each number is quoted and prefixed with a comma, so A1 and B2 build
                            // ",'A1','B2'".
                            bgd_no.Append(string.Format(",'{0}'", (item.Value as kp_tzd_glxx).bgd_no));
                            DeclarationsSelectedhzdDC.Add(item.Value as kp_tzd_glxx);
                        }
                        // Each number was appended as ",'x'", so this strips the leading
                        // comma from the joined text; an empty selection gives an empty
                        // string.
                        vm.bgd_no = bgd_no.Length > 0 ? bgd_no.Remove(0, 1).ToString() : "";
                        // Corp, dec_type and bgd_no are set before Init, and CurrentViewModel is
                        // read only after it, where corp and dec_type are set again.
                        vm.Init();
                        vm.CurrentViewModel.CurrentDec_Type = ((kp_tzd)SelectItem).dec_type;
                        vm.CurrentViewModel.CurrentCorp = ((kp_tzd)SelectItem).corp;
                        ((AddedValuetaxKpTzdViewModel)vm.CurrentViewModel).CurrentStatus = CurrentStatus.重新发送;
                        ((AddedValuetaxKpTzdViewModel)vm.CurrentViewModel).WindowParaIsEnabled = Visibility.Visible;
                        ((AddedValuetaxKpTzdViewModel)vm.CurrentViewModel).Name = ((kp_tzd)SelectItem).corp_name;
                        // The pending notification is created and saved before the window opens,
                        // so the dialog starts from saved data.
                        vm.CurrentViewModel.CreateNotificationOfPendingVM();
                        vm.CurrentViewModel.SaveNotificationOfPendingVM();
                        vm.CurrentWindow = Wmodified;
                        // ShowDialog blocks this method until the window is closed.
                        Wmodified.ShowDialog();
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, string.Format("请选择需要处理的报关单!\r\n"));
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, string.Format("请选择需要处理的行记录!\r\n"));
                }
            }
            catch (Exception ex)
            {
                // Any exception is only written to the log with the tag "jyzz", and the user sees
                // no message.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "jyzz");
            }
        }

        private static bool IsNullOrEmpty(object value)
        {
            return !ValueIsNullDispose(value);
        }

        private static bool IsNotNullOrEmpty(object value)
        {
            return !ValueIsNullDispose(value);
        }
        //报关单表体选中
        // 单选(通知书选中报关单)

        private void AddToSelectedhzdDC(ExCommandParameter obj)
        {
            var eventArgs = obj.EventArgs as System.Windows.Data.DataTransferEventArgs;
            // The check compares exact types, so events from any other source skip straight to the
            // select-all refresh.
            if (eventArgs.OriginalSource.GetType() == typeof(CheckBox))
            {
                var data = ((CheckBox)eventArgs.OriginalSource).DataContext as kp_tzd_glxx;

                // A checked box adds the row and an unchecked one removes it; keying by bgd_no
                // means a repeated check adds nothing new.
                if (ValueIsNullDispose(data) && ((CheckBox)eventArgs.OriginalSource).IsChecked == true)
                {
                    if (!SelectedhzdDC.ContainsKey(data.bgd_no))
                    {
                        SelectedhzdDC.Add(data.bgd_no, data);
                    }
                }
                else if (ValueIsNullDispose(data))
                {
                    if (SelectedhzdDC.ContainsKey(data.bgd_no))
                    {
                        SelectedhzdDC.Remove(data.bgd_no);
                    }
                }
            }
            // This refresh runs after every event, including ones that changed nothing.
            IfAllhzdSelectMethod();
        }

        //报关单-异常处理
        private void AddToSelectedYscHzdDC(ExCommandParameter obj)
        {
            var eventArgs = obj.EventArgs as System.Windows.Data.DataTransferEventArgs;
            if (eventArgs.OriginalSource.GetType() == typeof(CheckBox))
            {
                // Same add/remove pattern as above, but for kp_hzd rows keyed by hzd_no.
                var data = ((CheckBox)eventArgs.OriginalSource).DataContext as kp_hzd;

                if (ValueIsNullDispose(data) && ((CheckBox)eventArgs.OriginalSource).IsChecked == true)
                {
                    if (!SelectedYscHzdDC.ContainsKey(data.hzd_no))
                    {
                        SelectedYscHzdDC.Add(data.hzd_no, data);
                    }
                }
                else if (ValueIsNullDispose(data))
                {
                    if (SelectedYscHzdDC.ContainsKey(data.hzd_no))
                    {
                        SelectedYscHzdDC.Remove(data.hzd_no);
                    }
                }
            }
            IfAllYscHzdSelectMethod();
        }
        //dataGridYscHzdLb操作
        private void IfAllYscHzdSelectMethod()
        {

            // Passes the current IsYscHzdAllSelected flag on to the overload that does the work.
            IfAllYscHzdSelectMethod(IsYscHzdAllSelected);
        }


    }
}
