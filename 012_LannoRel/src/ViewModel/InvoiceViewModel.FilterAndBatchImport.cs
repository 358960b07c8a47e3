/*
 * Runs two modal dialogs for the invoice tab chosen by TheCurrentEntityType. AdvancedFilter gives
 * the filter dialog that tab's column set. When the dialog is confirmed, it copies the chosen
 * conditions into that tab's view model, hooks up their remove buttons, re-queries and updates the
 * filter indicator. BatchImportData builds an import dialog with base and per-type filter and
 * pass-through columns, and calls InvoiceTypeSelect when the import is confirmed. Electronic
 * declaration on the VAT tab uses its own import window and returns before the general one is
 * built.
 */
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using ElraDor.ViewModel;
using System.Windows.Controls;
using System.Windows.Threading;
using ElraDor.WPFControl;
using System.Collections.ObjectModel;
using ElraDor.WPFWindow;
namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Only the branch matching TheCurrentEntityType runs, both when filling the dialog and
        /// when taking its results, so the conditions land on the same tab whose columns were
        /// offered.
        /// </summary>
        private void AdvancedFilter()
        {
            //获取ListBox中的item集合
            ObservableCollection<ListBoxItemClickWPF> listBoxItems = null;
            //查询弹出框
            WPF_AdvancedFilter advancedFilter = new WPF_AdvancedFilter();
            // The dialog is owned by whichever application window is active; if none is active,
            // FirstOrDefault gives null and the dialog opens without an owner.
            advancedFilter.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            //进口发票
            if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.增值税发票)
            {
                // The Observable.NullString entry is removed from the tab's own ColumnsCollection
                // before it becomes DicFilter, so the entry stays removed from that collection
                // after the dialog closes too.
                VatInvoiceViewModels.ColumnsCollection.Remove(Observable.NullString);
                ((AdvancedFilterViewModel)advancedFilter.DataContext).DicFilter = VatInvoiceViewModels.ColumnsCollection;
            }
            //消费税票
            if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.消费税票)
            {
                ConsumptionTaxInvoiceViewModels.ColumnsCollection.Remove(Observable.NullString);
                ((AdvancedFilterViewModel)advancedFilter.DataContext).DicFilter = ConsumptionTaxInvoiceViewModels.ColumnsCollection;
            }
            //出口发票
            if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.出口发票)
            {
                OutwardInvoiceViewModels.ColumnsCollection.Remove(Observable.NullString);
                ((AdvancedFilterViewModel)advancedFilter.DataContext).DicFilter = OutwardInvoiceViewModels.ColumnsCollection;
            }
            //进货分批单
            if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.进货分批单)
            {
                BatchDocumentsViewModels.ColumnsCollection.Remove(Observable.NullString);
                ((AdvancedFilterViewModel)advancedFilter.DataContext).DicFilter = BatchDocumentsViewModels.ColumnsCollection;
            }

            // ShowDialog blocks until the dialog closes; a null or false result means cancel and
            // leaves every tab's conditions unchanged.
            bool? dialogResult = advancedFilter.ShowDialog();
            //取值
            if (dialogResult.HasValue)
            {
                if (dialogResult.Value)
                {
                    // The accepted conditions are read from the dialog's view model only after a
                    // true result.
                    listBoxItems = ((AdvancedFilterViewModel)advancedFilter.DataContext).ListBoxItems;
                    //查询条件添加到View中的查询框
                    //出口发票
                    if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.出口发票)
                    {
                        // New conditions are appended to the tab's existing ListBoxItems rather
                        // than replacing them, so earlier conditions stay in force alongside the
                        // new ones.
                        foreach (var item in listBoxItems)
                        {
                            // Each item's remove button is wired to this tab's
                            // ItemDateOnRemoveClick, so removing a chip is handled by the view
                            // model that holds it.
                            OutwardInvoiceViewModels.ListBoxItems.Add(item);
                            //点击item上的按钮执行remove方法
                            item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OutwardInvoiceViewModels.ItemDateOnRemoveClick);
                        }
                        // The query reruns only when the dialog returned at least one condition;
                        // with an empty result the old data is kept.
                        if (listBoxItems.Count != 0)
                        {
                            OutwardInvoiceViewModels.QueryData();
                        }
                        // Visibility is taken from the whole list, not just the new items: with
                        // two earlier conditions and none added, the indicator stays Visible.
                        OutwardInvoiceViewModels.EmptyFilterVisibility = OutwardInvoiceViewModels.ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        OutwardInvoiceViewModels.ActiveConditionalCommand();
                    }
                    //进货分批单
                    if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.进货分批单)
                    {
                        foreach (var item in listBoxItems)
                        {
                            BatchDocumentsViewModels.ListBoxItems.Add(item);
                            //点击item上的按钮执行remove方法
                            item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(BatchDocumentsViewModels.ItemDateOnRemoveClick);
                        }
                        if (listBoxItems.Count != 0)
                        {
                            // The batch-document tab also uses QueryData and
                            // EmptyFilterVisibility, but passes false.
                            BatchDocumentsViewModels.QueryData(false);
                        }
                        BatchDocumentsViewModels.EmptyFilterVisibility = BatchDocumentsViewModels.ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        BatchDocumentsViewModels.ActiveConditionalCommand();
                    }
                    //进口发票
                    if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.增值税发票)
                    {
                        foreach (var item in listBoxItems)
                        {
                            VatInvoiceViewModels.ListBoxItems.Add(item);
                            //点击item上的按钮执行remove方法
                            item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(VatInvoiceViewModels.ItemDateOnRemoveClick);
                        }
                        if (listBoxItems.Count != 0)
                        {
                            // The VAT and consumption-tax tabs query through QueryByCondition and
                            // show their state through IsLockingConditionVisibility instead of
                            // EmptyFilterVisibility.
                            VatInvoiceViewModels.QueryByCondition();
                        }
                        VatInvoiceViewModels.IsLockingConditionVisibility = VatInvoiceViewModels.ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        VatInvoiceViewModels.ActiveConditionalCommand();
                    }
                    //消费税票
                    if (TheCurrentEntityType == LannoRel.ViewModel.TheCurrentEntityType.消费税票)
                    {
                        foreach (var item in listBoxItems)
                        {
                            ConsumptionTaxInvoiceViewModels.ListBoxItems.Add(item);
                            //点击item上的按钮执行remove方法
                            item.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ConsumptionTaxInvoiceViewModels.ItemDateOnRemoveClick);
                        }
                        if (listBoxItems.Count != 0)
                        {
                            ConsumptionTaxInvoiceViewModels.QueryByCondition();
                        }
                        ConsumptionTaxInvoiceViewModels.IsLockingConditionVisibility = ConsumptionTaxInvoiceViewModels.ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                        ConsumptionTaxInvoiceViewModels.ActiveConditionalCommand();
                    }
                }
            }
        }
        /// <summary>
        /// Opens the import dialog for the current tab and refreshes through InvoiceTypeSelect only
        /// when the user confirms.
        /// </summary>
        private void BatchImportData()
        {
            // Any exception from building or showing either dialog is caught here and handed to
            // OtherException instead of propagating to the caller.
            try
            {
                //判断报关方式
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.电子报关 && TheCurrentEntityType == TheCurrentEntityType.增值税发票)
                {
                    //进口发票
                    WPF_InvoiceImport invoice = new WPF_InvoiceImport();
                    // The owner is set the same way as the filter dialog, and is null if no window
                    // is active.
                    invoice.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    InvoiceImportViewModel invoiceImportViewModel = (InvoiceImportViewModel)invoice.DataContext;
                    // The shared filter and pass-through columns are filled first; the
                    // VAT-specific entries below are then appended to them.
                    CommonFun.CreateFilterColumn(invoiceImportViewModel._condition);
                    CommonFun.CreatePassColumn(invoiceImportViewModel._importPassColumns);
                    invoiceImportViewModel._theCurrentEntityType = TheCurrentEntityType;
                    // These VAT additions match the VAT case in the general import switch, so both
                    // import paths start from the same column rules.
                    invoiceImportViewModel._condition.Add("InvoiceAndBlue", "InvoiceAndBlue");
                    invoiceImportViewModel._importPassColumns.Add("DeclarationStatus");
                    invoiceImportViewModel._importPassColumns.Add("OutVat");
                    invoiceImportViewModel._importPassColumns.Add("OutVatCurrency");
                    invoiceImportViewModel._importPassColumns.Add("BuyersTaxNo");
                    invoiceImportViewModel.tabName = VatInvoiceViewModels.tabName;
                    // This window also receives the VAT tab's Chinese column mapping, which the
                    // general import path does not set.
                    invoiceImportViewModel._importCnColumns = VatInvoiceViewModels._cnColumns;
                    var isSure = invoice.ShowDialog();
                    // InvoiceTypeSelect runs only on a true result; closing or cancelling the
                    // window skips the refresh.
                    if (isSure != null)
                    {
                        if (isSure != null && isSure.Value == true)
                        {
                            InvoiceTypeSelect();
                        }
                    }
                    // Returning here keeps the general WPF_Import dialog from also opening for
                    // electronic VAT declaration.
                    return;
                }
                WPF_Import import = new WPF_Import();
                import.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                // The general path handles every other combination of declaration way and entity
                // type.
                ImportViewModel importViewModel = (ImportViewModel)import.DataContext;
                CommonFun.CreateFilterColumn(importViewModel._condition);
                CommonFun.CreatePassColumn(importViewModel._importPassColumns);
                importViewModel._theCurrentEntityType = TheCurrentEntityType;
                // InitImportColumns runs after the entity type is assigned and before the per-type
                // entries below are added.
                importViewModel.InitImportColumns();
                TheCurrentEntityType importType = TheCurrentEntityType;
                // The batch-document type has no case, so for it the dialog keeps only the base
                // columns and tabName is left as the dialog set it.
                switch (importType)
                {
                    case TheCurrentEntityType.出口发票:
                        // Export invoices add InvoiceCurrency as a filter key and list acceptance,
                        // declaration, unit and inspection fields as pass-through columns.
                        importViewModel._condition.Add("InvoiceCurrency", "InvoiceCurrency");
                        importViewModel._importPassColumns.Add("AcceptanceRresult");
                        importViewModel._importPassColumns.Add("AcceptanceTime");
                        importViewModel._importPassColumns.Add("CheckOrder");
                        importViewModel._importPassColumns.Add("Remark");
                        // The Observable.NullString entry is listed among the export pass-through
                        // columns, the same entry AdvancedFilter removes from the tab's columns.
                        importViewModel._importPassColumns.Add(Observable.NullString);
                        importViewModel._importPassColumns.Add("ReasonForReturnOrder");
                        importViewModel._importPassColumns.Add("DeclarationTime");
                        importViewModel._importPassColumns.Add("CountOfSellingUnit");
                        importViewModel._importPassColumns.Add("CiqCode");
                        importViewModel._importPassColumns.Add("CiqRecordDesNo");
                        // tabName is copied from the matching tab view model in each case, tying
                        // the import to that tab.
                        importViewModel.tabName = OutwardInvoiceViewModels.tabName;
                        break;
                    case TheCurrentEntityType.增值税发票:
                        importViewModel._condition.Add("InvoiceAndBlue", "InvoiceAndBlue");
                        importViewModel._importPassColumns.Add("DeclarationStatus");
                        importViewModel._importPassColumns.Add("OutVat");
                        importViewModel._importPassColumns.Add("OutVatCurrency");
                        importViewModel._importPassColumns.Add("BuyersTaxNo");
                        importViewModel.tabName = VatInvoiceViewModels.tabName;
                        break;
                    case TheCurrentEntityType.消费税票:
                        // Consumption-tax invoices filter on CountOfSellingUnitName and pass only
                        // DeclarationStatus through.
                        importViewModel._condition.Add("CountOfSellingUnitName", "CountOfSellingUnitName");
                        importViewModel._importPassColumns.Add("DeclarationStatus");
                        importViewModel.tabName = ConsumptionTaxInvoiceViewModels.tabName;
                        break;
                }
                // The general dialog is shown modally after all column lists are complete.
                var isImportSure = import.ShowDialog();
                if (isImportSure != null)
                {
                    // As in the electronic path, only an explicit true result triggers
                    // InvoiceTypeSelect.
                    if (isImportSure != null && isImportSure.Value == true)
                    {
                        InvoiceTypeSelect();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to OtherException together with
                // CommonUtility.DeclarationWaysShow, and the method then returns normally.
                new OtherException(ex, CommonUtility.DeclarationWaysShow);
            }
        }
    }


}
