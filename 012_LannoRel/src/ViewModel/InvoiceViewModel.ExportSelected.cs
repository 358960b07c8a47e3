/*
 * Opens a modal export window for the records the user has selected in the list of the current
 * invoice type. Each case first checks that the selection is not empty. It then loads that type's
 * column definitions through InvoiceBizLogic and keeps the ones that pass both IsExportColumn and
 * IsVisibleColumn. From these it builds a key-to-caption map, adds some fixed columns and turns
 * the map into an empty DataTable schema. Finally it fills the ExportViewModel found in the new
 * window's DataContext with the selection, the table and the window itself, and then blocks in
 * ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SeldaLix;
using ElraDor.Helper;
using ETRIMP_Common;
using Entities.PlatFormEntities;
using System.Windows;
using ElraDor.WPFWindow;
using HtmlAgilityPack;
using Entities.InvoiceEntities;
using System.Data;
using System.Windows.Controls;
using System.Xml.Schema;
using ETRIMP_BusinessLogic;
using Newtonsoft.Json;
using MahApps.Metro.Controls;

namespace LannoRel.ViewModel
{
    public partial class InvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Dispatches on TheCurrentEntityType across five cases that repeat the same steps with
        /// different selection sources, column-definition keys and target collections. Any other
        /// entity type falls through the switch, so nothing is shown and nothing is exported.
        /// </summary>
        private void ExportSelected()
        {
            // Each case reads only the SelectedDC of its own child view model, so the export
            // contains just the rows selected for the current type.
            switch (this.TheCurrentEntityType)
            {
                case TheCurrentEntityType.增值税发票:
                    // A null selection and an empty selection are treated the same way: an
                    // information message is shown and the method returns before any window is
                    // created.
                    if (VatInvoiceViewModels.SelectedDC == null || VatInvoiceViewModels.SelectedDC.Count == 0)
                    {
                        // The owner argument is null, so this message box is not tied to a parent
                        // window here.
                        ETRIMP_MessageBoxWPF.Show(null, "STR_6878", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                        return;
                    }
                    {
                        WPF_Export wPF_Export = new WPF_Export();
                        // The active window becomes the owner so the modal dialog sits over it. If
                        // no window is active, FirstOrDefault yields null and the dialog opens
                        // without an owner.
                        wPF_Export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                        Dictionary<string, string> naDictionary = new Dictionary<string, string>();
                        // The first argument selects which entity's column definitions to load;
                        // the second is also used below as the caption field of each definition. A
                        // null result is allowed and leaves only the fixed columns added after the
                        // loop.
                        Dictionary<string, Dictionary<string, string>> naDictionaries = new InvoiceBizLogic().LoadEntitiesDictionary("STR_15694", "STR_664");
                        if (naDictionaries != null)
                        {
                            // The two filters run in sequence, so a definition must pass both to
                            // become a column. Each item is one column definition keyed by field
                            // name.
                            foreach (Dictionary<string, string> item in naDictionaries.Values.Where(IsExportColumn).Where(IsVisibleColumn))
                            {
                                // Dictionary.Add throws on a repeated key, so the loaded
                                // definitions must give each column a distinct value under
                                // "STR_652".
                                naDictionary.Add(item["STR_652"], item["STR_664"]);
                                // When the column "STR_34598" is exported, an extra column
                                // "STR_34618" is added right after it. This also makes Add throw
                                // if a definition already produces that key.
                                if (item["STR_652"] == "STR_34598")
                                {
                                    naDictionary.Add("STR_34618", "STR_34638");
                                }
                            }
                        }
                        // This column is added only when the global declaration mode is 国检. In any
                        // other mode it is left out.
                        if (GlobalSystemParam.DeclarationWays == ETRIMP_Common.CommonEnum.DeclarationWays.国检)
                        {
                            // The indexer is used here instead of Add, so an existing entry under
                            // this key is overwritten rather than causing an exception.
                            naDictionary["推送类型代码"] = "DC8220";
                        }
                        // These two columns are always present for this type, whatever the loaded
                        // definitions and filters produced. Example: if two definitions pass both
                        // filters and neither is "STR_34598", the table has 4 columns, or 5 in 国检
                        // mode.
                        naDictionary["STR_34666"] = "STR_34686";
                        naDictionary["STR_34698"] = "STR_34710";
                        // The table holds only a schema with no rows. The export view model
                        // receives it as TempTable alongside the selected entities.
                        DataTable dataTable = new DataTable();
                        foreach (var kvp in naDictionary)
                        {
                            DataColumn dataColumn = new DataColumn();
                            // ColumnName takes the field key and Caption takes the display text,
                            // so each column carries both. The columns follow the order in which
                            // the map enumerates.
                            dataColumn.ColumnName = kvp.Key;
                            dataColumn.Caption = kvp.Value;
                            dataTable.Columns.Add(dataColumn);
                        }
                        // The window's DataContext is expected to be an ExportViewModel. The cast
                        // throws InvalidCastException if it is any other type.
                        ExportViewModel exportViewModel = (ExportViewModel)wPF_Export.DataContext;
                        exportViewModel.CurrentEntityType = this.TheCurrentEntityType;
                        // The selection values are copied into a new ObservableCollection, so
                        // later changes to SelectedDC do not alter the list handed to the dialog.
                        exportViewModel.VatInvoiceCollection = new ObservableCollection<VatInvoice>(VatInvoiceViewModels.SelectedDC.Values.ToList());
                        // SelectedCountInfo is formatted from the count of the same selection
                        // whose values were copied above.
                        exportViewModel.SelectedCountInfo = string.Format("STR_6504", VatInvoiceViewModels.SelectedDC.Count);
                        exportViewModel.TempTable = dataTable;
                        exportViewModel.ExportWindow = wPF_Export;
                        // The unfiltered definitions are passed as well, so the export view model
                        // can see every column definition, not just the exported ones.
                        exportViewModel.EntityXml = naDictionaries;
                        // ShowDialog blocks until the export window closes, so the method returns
                        // only after the dialog is finished.
                        wPF_Export.ShowDialog();
                    }
                    break;
                // Same flow as the first case, using the OutwardInvoice selection and its own
                // definition key. The filtered definitions are added without any extra paired
                // column.
                case TheCurrentEntityType.出口发票:
                    if (OutwardInvoiceViewModels.SelectedDC == null || OutwardInvoiceViewModels.SelectedDC.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "STR_6878", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                        return;
                    }
                    {
                        WPF_Export wPF_Export = new WPF_Export();
                        wPF_Export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                        Dictionary<string, string> naDictionary = new Dictionary<string, string>();
                        // The definitions here are loaded under "STR_8506", with the same caption
                        // field "STR_664" as the other cases.
                        Dictionary<string, Dictionary<string, string>> naDictionaries = new InvoiceBizLogic().LoadEntitiesDictionary("STR_8506", "STR_664");
                        if (naDictionaries != null)
                        {
                            foreach (Dictionary<string, string> item in naDictionaries.Values.Where(IsExportColumn).Where(IsVisibleColumn))
                            {
                                naDictionary.Add(item["STR_652"], item["STR_664"]);
                            }
                        }
                        // The column "STR_4838" is set only when the declaration system version is
                        // Default. The indexer overwrites that key if the loaded definitions
                        // already produced it.
                        if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Default)
                        {
                            naDictionary["STR_4838"] = "STR_8640";
                        }
                        DataTable dataTable = new DataTable();
                        foreach (var kvp in naDictionary)
                        {
                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = kvp.Key;
                            dataColumn.Caption = kvp.Value;
                            dataTable.Columns.Add(dataColumn);
                        }
                        ExportViewModel exportViewModel = (ExportViewModel)wPF_Export.DataContext;
                        exportViewModel.CurrentEntityType = this.TheCurrentEntityType;
                        // The selection is copied into OutwardInvoiceCollection, which is the
                        // collection this case fills for the export view model.
                        exportViewModel.OutwardInvoiceCollection = new ObservableCollection<OutwardInvoice>(OutwardInvoiceViewModels.SelectedDC.Values.ToList());
                        exportViewModel.SelectedCountInfo = string.Format("STR_6504", OutwardInvoiceViewModels.SelectedDC.Count);
                        exportViewModel.TempTable = dataTable;
                        exportViewModel.ExportWindow = wPF_Export;
                        exportViewModel.EntityXml = naDictionaries;
                        wPF_Export.ShowDialog();
                    }
                    break;
                // Same flow as the first case, including the extra "STR_34618" column after
                // "STR_34598". There are no mode-dependent or fixed extra columns here.
                case TheCurrentEntityType.消费税票:
                    if (ConsumptionTaxInvoiceViewModels.SelectedDC == null || ConsumptionTaxInvoiceViewModels.SelectedDC.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "STR_6878", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                        return;
                    }
                    {
                        WPF_Export wPF_Export = new WPF_Export();
                        wPF_Export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                        Dictionary<string, string> naDictionary = new Dictionary<string, string>();
                        // The definitions for this type are loaded under "STR_15650".
                        Dictionary<string, Dictionary<string, string>> naDictionaries = new InvoiceBizLogic().LoadEntitiesDictionary("STR_15650", "STR_664");
                        if (naDictionaries != null)
                        {
                            foreach (Dictionary<string, string> item in naDictionaries.Values.Where(IsExportColumn).Where(IsVisibleColumn))
                            {
                                naDictionary.Add(item["STR_652"], item["STR_664"]);
                                // The same pairing rule as the first case applies: exporting
                                // "STR_34598" also adds "STR_34618" immediately after it.
                                if (item["STR_652"] == "STR_34598")
                                {
                                    naDictionary.Add("STR_34618", "STR_34638");
                                }
                            }
                        }
                        DataTable dataTable = new DataTable();
                        foreach (var kvp in naDictionary)
                        {
                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = kvp.Key;
                            dataColumn.Caption = kvp.Value;
                            dataTable.Columns.Add(dataColumn);
                        }
                        ExportViewModel exportViewModel = (ExportViewModel)wPF_Export.DataContext;
                        exportViewModel.CurrentEntityType = this.TheCurrentEntityType;
                        exportViewModel.ConsumptionTaxInvoicCollection = new ObservableCollection<ConsumptionTaxInvoice>(ConsumptionTaxInvoiceViewModels.SelectedDC.Values.ToList());
                        exportViewModel.SelectedCountInfo = string.Format("STR_6504", ConsumptionTaxInvoiceViewModels.SelectedDC.Count);
                        exportViewModel.TempTable = dataTable;
                        exportViewModel.ExportWindow = wPF_Export;
                        exportViewModel.EntityXml = naDictionaries;
                        wPF_Export.ShowDialog();
                    }
                    break;
                // This case uses ImportVatViewModels, whose selected values are of type Selected,
                // and loads definitions under "STR_34722".
                case TheCurrentEntityType.进口税单:
                    if (ImportVatViewModels.SelectedDC == null || ImportVatViewModels.SelectedDC.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "STR_6878", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                        return;
                    }
                    {
                        WPF_Export wPF_Export = new WPF_Export();
                        wPF_Export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                        Dictionary<string, string> naDictionary = new Dictionary<string, string>();
                        Dictionary<string, Dictionary<string, string>> naDictionaries = new InvoiceBizLogic().LoadEntitiesDictionary("STR_34722", "STR_664");
                        if (naDictionaries != null)
                        {
                            foreach (Dictionary<string, string> item in naDictionaries.Values.Where(IsExportColumn).Where(IsVisibleColumn))
                            {
                                naDictionary.Add(item["STR_652"], item["STR_664"]);
                            }
                        }
                        DataTable dataTable = new DataTable();
                        foreach (var kvp in naDictionary)
                        {
                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = kvp.Key;
                            dataColumn.Caption = kvp.Value;
                            dataTable.Columns.Add(dataColumn);
                        }
                        ExportViewModel exportViewModel = (ExportViewModel)wPF_Export.DataContext;
                        exportViewModel.CurrentEntityType = this.TheCurrentEntityType;
                        // The copied selection goes to ImportTazCollection. Unlike the first three
                        // cases, EntityXml is not assigned before the dialog opens.
                        exportViewModel.ImportTazCollection = new ObservableCollection<Selected>(ImportVatViewModels.SelectedDC.Values.ToList());
                        exportViewModel.SelectedCountInfo = string.Format("STR_6504", ImportVatViewModels.SelectedDC.Count);
                        exportViewModel.TempTable = dataTable;
                        exportViewModel.ExportWindow = wPF_Export;
                        // The dialog opens with just the filtered columns, since this case adds no
                        // fixed or conditional columns.
                        wPF_Export.ShowDialog();
                    }
                    break;
                // This case handles BatchDocumentsInvoice selections and loads definitions under
                // "STR_9584". The rest follows the import case: only filtered columns, no fixed
                // extras.
                case TheCurrentEntityType.进货分批单:
                    if (BatchDocumentsViewModels.SelectedDC == null || BatchDocumentsViewModels.SelectedDC.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "STR_6878", ETRIMP_MessageBoxCaption.Info, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.Yes);
                        return;
                    }
                    {
                        WPF_Export wPF_Export = new WPF_Export();
                        wPF_Export.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                        Dictionary<string, string> naDictionary = new Dictionary<string, string>();
                        Dictionary<string, Dictionary<string, string>> naDictionaries = new InvoiceBizLogic().LoadEntitiesDictionary("STR_9584", "STR_664");
                        if (naDictionaries != null)
                        {
                            foreach (Dictionary<string, string> item in naDictionaries.Values.Where(IsExportColumn).Where(IsVisibleColumn))
                            {
                                naDictionary.Add(item["STR_652"], item["STR_664"]);
                            }
                        }
                        DataTable dataTable = new DataTable();
                        foreach (var kvp in naDictionary)
                        {
                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = kvp.Key;
                            dataColumn.Caption = kvp.Value;
                            dataTable.Columns.Add(dataColumn);
                        }
                        ExportViewModel exportViewModel = (ExportViewModel)wPF_Export.DataContext;
                        exportViewModel.CurrentEntityType = this.TheCurrentEntityType;
                        // The copy of the selection goes to BatchDocumentsCollection, which is the
                        // collection set for this type.
                        exportViewModel.BatchDocumentsCollection = new ObservableCollection<BatchDocumentsInvoice>(BatchDocumentsViewModels.SelectedDC.Values.ToList());
                        exportViewModel.SelectedCountInfo = string.Format("STR_6504", BatchDocumentsViewModels.SelectedDC.Count);
                        exportViewModel.TempTable = dataTable;
                        exportViewModel.ExportWindow = wPF_Export;
                        // As in the import case, EntityXml is not assigned before ShowDialog.
                        wPF_Export.ShowDialog();
                    }
                    break;
            }
        }
    }
}
