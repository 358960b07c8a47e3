/*
 * Builds invoice-matching records for a customs export detail and pushes them into the shared
 * ManuallyConfigureTheFormViewModel.instance. ExportFilterScope holds one export detail, supplies
 * predicates that compare declaration numbers against it, and copies its business type selection
 * into the form. InvoiceMatchingScope takes import details one at a time, finds invoices through
 * ImportSelectionState, marks matching FpCollection entries selected, fills a MatchingModifyModel
 * and adds it on the UI thread through InvoiceMatchState. InvoiceIndex counts the models added, so
 * only the first one carries the declared quantity.
 */
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class ExportKeyCollector
        {
            internal static void SetExportSelected(object declaration, bool selected)
            {
                ((CustomsDeclarationForExport)declaration).Selected = selected;
            }

            internal static object GetImportBgdNo(object detail)
            {
                return ((ImportDetails)detail).bgd_no;
            }

            private sealed class ExportFilterScope
            {
                public object ExportSourceKey;
                public object TypeCodeKey;
                public ExportDetails ExportDetail;

                public bool MatchesExportByNumber(CustomsDeclarationForExport e)
                {
                    // The composite key is the export bgd_no, a decrypted resource string, then
                    // spxh left-padded to two digits ("3" becomes "03"; "12" is unchanged),
                    // compared with the detail's bgd_no.
                    return e.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == ExportDetail.bgd_no;
                }

                public bool MatchesExportByNumberSecondary(CustomsDeclarationForExport e)
                {
                    return e.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == ExportDetail.bgd_no;
                }

                public bool MatchesImportDetails(ImportDetails e)
                {
                    // Import details match on the plain bgd_no, with no item suffix.
                    return e.bgd_no == ExportDetail.bgd_no;
                }

                public void LoadBusinessTypeSelection()
                {
                    // If either the code or the name is empty, the form's business type is left
                    // unchanged.
                    if (string.IsNullOrEmpty(ExportDetail.ywlxcode) || string.IsNullOrEmpty(ExportDetail.ywlx))
                        return;
                    ManuallyConfigureTheFormViewModel.instance.BusinessType = ExportDetail.ywlxcode;
                    ManuallyConfigureTheFormViewModel.instance._businessTypeName = ExportDetail.ywlx;
                    // ywlxcode may hold several comma-separated codes; each BusinessTypeCodes
                    // entry whose code appears among them is selected.
                    string[] yes = ExportDetail.ywlxcode.Split(',');
                    ManuallyConfigureTheFormViewModel.instance.BusinessTypeCodes.ToList().ForEach(e =>
                    {
                        // Entries are only set to selected here, never cleared, so earlier
                        // selections remain.
                        if (yes.Contains(e.ywlxcode))
                        {
                            e.Selected = true;
                        }
                    }
                    );
                }
            }

            private sealed partial class InvoiceMatchingScope
            {
                public ExportFilterScope OuterFilter;
                public ExportKeyCollector ViewModel;
                public RevocationWorkflow ModelData;
                public int InvoiceIndex;

                public void ApplyImportDetails(ImportDetails detail)
                {
                    ImportSelectionState selection = new ImportSelectionState();
                    selection.SpareValueOne = this;
                    selection.SpareValueTwo = OuterFilter;
                    selection.SpareValueThree = ViewModel;
                    selection.SpareValueFour = ModelData;
                    selection.SelectedImport = detail;

                    IEnumerable<Invoice> invoices = ModelData.InvoiceList.Where(selection.IsMatchingInvoice);
                    // With no matching invoice, no model is built and InvoiceIndex does not
                    // advance.
                    if (!invoices.Any())
                        return;

                    InvoiceMatchState state = new InvoiceMatchState();
                    state.SpareA = selection;
                    state.SpareB = this;
                    state.SpareC = OuterFilter;
                    state.SpareD = ViewModel;
                    state.SpareE = ModelData;

                    // FpCollection entries accepted by the duplicate predicate are marked selected
                    // before the model is built.
                    ManuallyConfigureTheFormViewModel.instance.FpCollection.Where(selection.IsMatchingInvoiceDuplicate).ToList().ForEach(SelectInvoice);

                    MatchingModifyModel model = new MatchingModifyModel();
                    state.ModelToAdd = model;
                    // The number comes from the current count, so with four models already present
                    // it becomes "05".
                    model.DeclarationNo = (ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Count + 1).ToString().PadLeft(2, '0');
                    model.CustomsDeclarations = ModelData.CustomsExportList;
                    model.Invoices = ModelData.InvoiceList;
                    model.BgdNoSelected = OuterFilter.ExportDetail.bgd_no;
                    model.ZyspNoSelected = detail.zyfp_no;
                    model.AllocatedAmount = detail.amt;
                    model.SzSelected = Formatting.CryptoHelper.DecryptResourceString(3666);
                    model.CommodityCode = OuterFilter.ExportDetail.cmcode;
                    // Only the model built while InvoiceIndex is zero carries the export quantity;
                    // later ones get 0, which keeps the declared quantity from being counted more
                    // than once.
                    if (InvoiceIndex == 0)
                        model.DeclaredQuantity = OuterFilter.ExportDetail.qnt;
                    else
                        model.DeclaredQuantity = 0;
                    model.AllocatedQuantity = detail.qnt;
                    model.FilterOptions = ViewModel.Labels;
                    model.InvNo = OuterFilter.ExportDetail.inv_no;

                    // Invoke blocks until the UI thread has added the model, so the next call sees
                    // the updated count for its DeclarationNo.
                    Application.Current.Dispatcher.Invoke(new Action(state.AddModel), new object[0]);
                    // Advances only after a model was actually added.
                    InvoiceIndex++;
                }

                private static void SelectInvoice(Invoice invoice)
                {
                    SetSelected(invoice, true);
                }
            }
        }
    }

}
