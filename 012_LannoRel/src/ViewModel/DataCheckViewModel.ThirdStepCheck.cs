/*
 * Runs the third data-check step. When the first ZdkpSysinf entry has jsp_flag false and an empty
 * skpzdhzlx, it requires PHmYL0ue8Q, saves it through Fl3YFqmwFr and copies it into that entry. It
 * then collects the distinct BGD_NO values and InvoiceNumbers from wP9Y5fqPmE and shows them in a
 * modal WPF_GBExportInvoice window. A true dialog result marks CheckBgdStatus as Succeed and
 * closes the calling window.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using LannoRel.Model;
using SeldaLix;
using CylaVio;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    public partial class DataCheckViewModel : ObservableObject
    {
        private void DataCheckThirdClick(Window win)
        {
            try
            {
                // Starts hidden so a retry clears an earlier warning; it is shown again only if
                // PHmYL0ue8Q is still empty.
                SpbmbbhVisibility = Visibility.Collapsed;

                if (!DkfpExportViewModel.instance.ZdkpSysinf.First().jsp_flag && string.IsNullOrEmpty(DkfpExportViewModel.instance.ZdkpSysinf.First().skpzdhzlx))
                {
                    if (string.IsNullOrEmpty(this.PHmYL0ue8Q))
                    {
                        SpbmbbhVisibility = Visibility.Visible;
                        // Stops the step before any export window opens.
                        return;
                    }

                    Fl3YFqmwFr.UpdateBwSaveKcnskpzdhzlx(this.PHmYL0ue8Q);
                    // Once the cached entry is filled, the next call skips this whole block.
                    DkfpExportViewModel.instance.ZdkpSysinf.First().skpzdhzlx = this.PHmYL0ue8Q;
                }

                var exportBgdNumberList = new List<string>();
                var exportInvoiceNumberList = new List<string>();
                foreach (var invoice in wP9Y5fqPmE)
                {
                    if (!string.IsNullOrEmpty(invoice.BGD_NO))
                    {
                        if (!exportBgdNumberList.Contains(invoice.BGD_NO))
                        {
                            exportBgdNumberList.Add(invoice.BGD_NO);
                        }
                        // A row with a BGD_NO counts only as a BGD number, and its InvoiceNumbers
                        // is ignored; rows {BGD_NO "A"}, {BGD_NO "A"}, {InvoiceNumbers "X"} give
                        // ["A"] and ["X"].
                        continue;
                    }

                    if (!string.IsNullOrEmpty(invoice.InvoiceNumbers) && !exportInvoiceNumberList.Contains(invoice.InvoiceNumbers))
                    {
                        exportInvoiceNumberList.Add(invoice.InvoiceNumbers);
                    }
                }
                var win2 = new WPF_GBExportInvoice
                         {
                             Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive == true)
                         };
                win2.ViewModel.BgdNoCollection = exportBgdNumberList;
                win2.ViewModel.NxdNoCollection = exportInvoiceNumberList;
                win2.ViewModel.Action();
                // A false or null result leaves CheckBgdStatus unchanged.
                var n = win2.ShowDialog() == true;
                if (n)
                {
                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                    if (win != null)
                    {
                        win.DialogResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller returns normally.
                CommonFunctions.WriteExceptionLog(ex, "DataCheckViewModel DataCheckThirdClick ex");
            }

        }
    }
}
