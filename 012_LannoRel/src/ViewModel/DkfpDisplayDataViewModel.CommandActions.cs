/*
 * Runs the invoice grid's toolbar and filter actions: voiding, exporting and batch-editing the
 * rows held in SelectedDC, and adding or clearing filter chips. Each action checks the selection
 * or the filter text, opens a modal dialog whose view model it fills first, and then calls
 * QueryData to reload the grid. The view model branches on
 * GuidanceOfInvoiceViewModel.instance.IsPtFp, which decides whether the selected values are read
 * as GuidanceInvoiceCkbgdFpModel or GuindanceInvoiceCkbgdFpZzModel. Any exception is caught and
 * logged in the action itself, so a failure never reaches the command that called it.
 */
using LannoRel.Model;
using System;
using System.Linq;
using ElraDor.WPFWindow;
using ElraDor.WPFControl;
using System.Windows;
using ETRIMP_Common;
using System.Collections.Generic;
using SeldaLix;
using System.Data;
using ETRIMP_BusinessLogic;
using EvmeBex;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using Entities;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class DkfpDisplayDataViewModel : ObservableObject
    {
        /// <summary>
        /// 作废发票
        /// </summary>
        private void InvalidInvoice()
        {
            try
            {
                if (SelectedDC != null && SelectedDC.Count != 0)
                {
                    int invoiceCount;
                    // The field that holds the invoice type depends on the mode: ckbgd_dzfplx in
                    // the IsPtFp mode and fpzz_dzfplx in the other mode.
                    if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                    {
                        // If any selected row has the status 已作废, the method shows a message and
                        // returns before the dialog opens.
                        if (SelectedDC.Values.Count(b => ((GuidanceInvoiceCkbgdFpModel)b).Fpzt == "已作废") > 0)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "不能同时选中多种发票类型的记录，作废失败！");
                            return;
                        }
                        // This counts the distinct type values. For example, three rows with types
                        // A, A and B give 2, so the dialog shows "已选中2种发票类型".
                        invoiceCount = SelectedDC.Values.Select(b => b.ToGuidanceInvoiceCkbgdModel()["ckbgd_dzfplx"]).GroupBy(b => b).Count();
                    }
                    else
                    {
                        invoiceCount = SelectedDC.Values.Select(b => b.ToGuindanceInvoiceCkbgdFpZzModel()["fpzz_dzfplx"]).GroupBy(b => b).Count();
                    }

                    WPF_Revocation r = new WPF_Revocation();
                    // The owner is the first active window. It is null if no window is active at
                    // that moment.
                    r.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                    RevocationViewModel revocationViewModel = (RevocationViewModel)r.DataContext;
                    revocationViewModel.Title = "作废发票";
                    revocationViewModel.ReasonTitle = "作废原因";
                    // SetData must be called before ShowDialog, because the dialog blocks and
                    // works on these rows with the given type count.
                    revocationViewModel.SetData("已选中" + invoiceCount + "种发票类型", SelectedDC.Values.ToList(), invoiceCount);
                    r.ShowDialog();
                    var res = r.DialogResult;
                    // The grid is reloaded only when DialogResult is exactly true. A cancelled or
                    // closed dialog leaves the grid and the checkboxes unchanged.
                    if (res == true)
                    {
                        QueryData();
                        ClearCheckBox();
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选择单据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                ex.Logger("作废发票时出错");
            }

        }
        /// <summary>
        /// 导出发票
        /// </summary>
        private void ExportCommand()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选择单据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                WPF_Export export = new WPF_Export();
                export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                // The field list comes from a different entity set in each mode. Only the entries
                // whose 是否导出 flag equals 是 become export columns.
                var entities = new InvoiceBizLogic().LoadEntitiesDictionary(GuidanceOfInvoiceViewModel.instance.IsPtFp ? "指导票开票数据" :
               "指导票开票数据-电子发票组织", "字段描述");
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                if (entities != null)
                {
                    foreach (Dictionary<string, string> item in entities.Values.Where(b => b.ContainsKey("是否导出")).Where(b => b["是否导出"].Equals("是")))
                    {
                        // A repeated 融合表字段名 would make Dictionary.Add throw. The catch below would
                        // then log the error, and the export window would not open.
                        dictionary.Add(item["融合表字段名"], item["字段描述"]);
                    }
                }

                System.Data.DataTable dt = new System.Data.DataTable();
                foreach (var b in dictionary)
                {
                    // Each column is named after the source field, and its caption holds the
                    // readable description.
                    var col = new System.Data.DataColumn();
                    col.ColumnName = b.Key;
                    col.Caption = b.Value;
                    dt.Columns.Add(col);
                }
                List<Selected> checkList = new List<Selected>();
                if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    foreach (var item in SelectedDC.Values)
                    {
                        ((GuidanceInvoiceCkbgdFpModel)item).GuidanceInvoiceList.ForEach(b => checkList.Add(b));
                    }

                }
                else
                {
                    foreach (var item in SelectedDC.Values)
                    {
                        // In the other mode, each item of GuidanceZzInvoiceList is cast to
                        // ckbgd_fpzz before it is added.
                        checkList.AddRange(((GuindanceInvoiceCkbgdFpZzModel)item).GuidanceZzInvoiceList.Select(b => (ckbgd_fpzz)b));
                    }
                }
                ExportViewModel exportViewModel = (ExportViewModel)export.DataContext;
                exportViewModel.TheCurrentEntityType = TheCurrentEntityType.发票查询;
                exportViewModel.CkbgdFpCollection = checkList;
                // The title counts the selected rows, not the flattened invoices in checkList, so
                // the two numbers can differ.
                exportViewModel.Title = string.Format("已选中{0}张发票", SelectedDC.Count);

                exportViewModel.exportDataTable = dt;
                exportViewModel.CurrentWindow = export;
                export.ShowDialog();
                // The grid is reloaded and the checkboxes are cleared whatever the export dialog
                // returns.
                QueryData();
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                ex.Logger("导出发票过程中出错。");
            }

        }

        /// <summary>
        /// 批量修改
        /// </summary>
        private void BatchOperations()
        {
            try
            {
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "没有选择单据！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The batch editor receives the selected rows, tabName, tabName with
                // "BatchModifyingEntity" removed, and a one-item list holding ckbgd_dzfplx.
                BatchModifyingViewModel batchModifying = new BatchModifyingViewModel(SelectedDC.Values.ToList(), this.tabName, this.tabName.Replace("BatchModifyingEntity", ""), new List<string>(new string[] { "ckbgd_dzfplx" }));
                WPF_BatchModifying export = new WPF_BatchModifying();
                export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                export.SetData(batchModifying);
                var res = export.ShowDialog();
                // Only an explicit false skips the reload. Both true and a null result fall
                // through to QueryData.
                if ((res.HasValue) && (!res.Value))
                {
                    return;
                }
                QueryData();
            }
            catch (Exception ex)
            {
                ex.Logger("批量更新过程中出错。");
            }

        }
        /// <summary>
        /// 筛选栏被更改后执行
        /// </summary>
        private void FilterListChanged(ExCommandParameter e)
        {
            try
            {
                // Empty or whitespace-only text returns here, before any chip is added and before
                // any query runs.
                if (String.IsNullOrWhiteSpace(QueryInvoiceNo))
                {
                    return;
                }

                if (ComBoxFilterText.FilterName == "发票号码")
                {
                    // Each filter name has its own reusable chip. A second search on the same
                    // field overwrites that chip's text, and the Contains check stops it from
                    // being added twice.
                    _dateFilterItem2.Content = ComBoxFilterText.FilterName + ":" + QueryInvoiceNo;
                    if (!ListBoxItems.Contains(_dateFilterItem2))
                    {
                        ListBoxItems.Add(_dateFilterItem2);
                    }
                }
                else if (ComBoxFilterText.FilterName == "购方名称")
                {
                    _dateFilterItem3.Content = ComBoxFilterText.FilterName + ":" + QueryInvoiceNo;
                    if (!ListBoxItems.Contains(_dateFilterItem3))
                    {
                        ListBoxItems.Add(_dateFilterItem3);
                    }
                }
                else if (ComBoxFilterText.FilterName == "报关单号")
                {
                    _dateFilterItem4.Content = ComBoxFilterText.FilterName + ":" + QueryInvoiceNo;
                    if (!ListBoxItems.Contains(_dateFilterItem4))
                    {
                        ListBoxItems.Add(_dateFilterItem4);
                    }
                }

                // The clear-filters element is shown while at least one chip exists. An unmatched
                // FilterName adds no chip but still refreshes the grid.
                EmptyFilterVisibility = ListBoxItems.Any()
                    ? System.Windows.Visibility.Visible
                    : System.Windows.Visibility.Hidden;
                ClearCheckBox();
                QueryData();
                // The search text is cleared only after the query has run.
                QueryInvoiceNo = "";
            }
            catch (Exception ex)
            {
                ex.Logger();
            }
        }

        /// <summary>
        /// 清除所有条件
        /// </summary>
        private void ClearQuery()
        {
            try
            {

                // Removing all the chips hides the clear element. Both list indexes are then set
                // to -1 before the grid reloads.
                ListBoxItems.Clear();
                EmptyFilterVisibility = System.Windows.Visibility.Hidden;
                ListBoxDateItemIndex = -1;
                ListBoxZtcxItemIndex = -1;
                QueryData();
            }
            catch (Exception ex)
            {
                ex.Logger();
            }
        }
    }
}
