/*
 * Dialog command handlers for the VAT invoice view model. QueryOK reloads the first grid: if it
 * returns rows, it sets DlgResult and stops; otherwise it copies fields from
 * BottomDoubleSelectItemKp_tzd into the matching rows of DeclarationsCollection, recalculates
 * amounts and closes the window. DataGridItemChanged validates edited text boxes and writes
 * formatted values into DataEntity. LinkerClick keeps SelectedDC in step with the row checkboxes,
 * then refreshes the selection.
 */
using System;
using System.Collections.Generic;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common
{
   public partial class AddedValueTaxInvoiceVM : AddUpdBaseVM
   {
      #region 方法

      private void QueryOK(Window window)
      {
         LoadDataGridOne();

         // When the reload yields any rows, the dialog result is set and the method returns, so no
         // rows are copied, CalcAmt is skipped and this method does not close the window.
         if (DataGridOneItemsSource.Count > 0)
         {
            this.DlgResult = true;
            return;
         }

         if (window == null) return;

         foreach (kp_tzd_glxx item in DeclarationsCollection)
         {
            // Only rows whose fpzl_dm equals the selected item's fpzl_dm are updated; all other
            // rows are left unchanged.
            if (item.fpzl_dm != BottomDoubleSelectItemKp_tzd.fpzl_dm) continue;

            item.fpzl_dm = BottomDoubleSelectItemKp_tzd.fpzl_dm;
            item.swry = BottomDoubleSelectItemKp_tzd.swry;
            item.wzsphfwmc = BottomDoubleSelectItemKp_tzd.wzsphfwmc;
            item.zsqylbdm = BottomDoubleSelectItemKp_tzd.zsqylbdm;
            item.fp_no = BottomDoubleSelectItemKp_tzd.fp_no;
            item.jkshtdbh = BottomDoubleSelectItemKp_tzd.jkshtdbh;
            item.jeyfb = BottomDoubleSelectItemKp_tzd.jeyfb;
            item.qylx = BottomDoubleSelectItemKp_tzd.qylx;
            item.kxse = BottomDoubleSelectItemKp_tzd.kxse;
            item.seyfb = BottomDoubleSelectItemKp_tzd.seyfb;

            // In Hztx status, extra fields are also copied. fplzdm joins code and number as
            // strings, so fp_dm "123" and fp_no "456" give "123456".
            if (CurrentStatus == ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common.CurrentStatus.Hztx)
            {
               item.hzfpsqlsh = BottomDoubleSelectItemKp_tzd.hzfpsqlsh;
               item.cjgly_zjhm = BottomDoubleSelectItemKp_tzd.cjgly_zjhm;
               item.qycjgly_zjlx_dm = BottomDoubleSelectItemKp_tzd.qycjgly_zjlx_dm;
               item.hzfpqddm = BottomDoubleSelectItemKp_tzd.fp_dm;
               item.hzfpqdbbh = BottomDoubleSelectItemKp_tzd.fp_no;
               item.fplzdm = BottomDoubleSelectItemKp_tzd.fp_dm + BottomDoubleSelectItemKp_tzd.fp_no;
            }
         }
         // Totals are recalculated after every matching row is updated and before the window
         // closes.
         CalcAmt();

         CloseWindow(window);
      }

      private static void CloseWindow(Window window)
      {
         if (window != null)
         {
            window.Close();
         }
      }

      private void DataGridItemChanged(ExCommandParameter param)
      {
         try
         {
            if (param.Parameter is TextBox)
            {
               TextBox textBox = (TextBox)param.Parameter;
               // Validation and AfterTextChanged run only in Add or Hztx status, while the
               // formatting below runs in any status.
               if (CurrentStatus == ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common.CurrentStatus.Add ||
                   CurrentStatus == ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common.CurrentStatus.Hztx)
               {
                  if (exCommand_ValidangTextChange(this, textBox.Name, textBox.Text.Trim(), false, null, false))
                  {
                     AfterTextChanged(textBox.Name, textBox.Text.Trim());
                  }
               }
               // Only TextChanged events reach SetFormatValue, and any other event type returns
               // here.
               if (param.EventArgs.GetType() != typeof(TextChangedEventArgs)) return;
               var name = (string)textBox.Name;
               SetFormatValue(DataEntity, textBox, _filedsInfo[name]);
            }

         }
         catch (Exception exp)
         {
            // Errors are logged and not rethrown, so a failed edit leaves the dialog open.
            Logger.Error("AddedValueTaxInvoiceVM DataGridItemChanged:", exp);
         }
      }

      private void LinkerClick(ExCommandParameter param)
      {
         kp_tzd_glxx row = null;
         DataTransferEventArgs dataTransferEventArgs = null;

         dataTransferEventArgs = param.EventArgs as DataTransferEventArgs;
         // Only checkbox targets change SelectedDC, but RefreshSelected still runs for every
         // event.
         if (dataTransferEventArgs.TargetObject.GetType() == typeof(CheckBox))
         {
            row = (dataTransferEventArgs.TargetObject as CheckBox).DataContext as kp_tzd_glxx;
            if (row.isCheck)
            {
               // The key check keeps at most one entry per gl_dh.
               if (!SelectedDC.ContainsKey(row.gl_dh))
               {
                  SelectedDC.Add(row.gl_dh, row);
               }
            }
            else if (SelectedDC.ContainsKey(row.gl_dh))
            {
               SelectedDC.Remove(row.gl_dh);
            }
         }

         RefreshSelected();
      }
      #endregion

   }
}
