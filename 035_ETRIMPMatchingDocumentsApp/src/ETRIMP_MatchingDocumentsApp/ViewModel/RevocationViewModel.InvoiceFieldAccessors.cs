/*
 * Untyped get and set helpers that cast an object argument to Invoice, ImportDetails,
 * NewMatchingFpModel or MatchingModifyNewModel and read or write one field, plus the step that
 * revokes an export declaration detail. ApplyRevocation builds an ExportFilterScope over the
 * collector, its workflow and the detail, and stops early when no customs export matches.
 * Otherwise it marks the matching form entries as selected and runs each matching import detail
 * through an InvoiceMatchingScope. When no import detail carries the detail's declaration number,
 * it adds a new MatchingModifyModel on the WPF dispatcher. The last step reloads the business-type
 * selection on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using System.Windows;

using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class RevocationWorkflow
        {
            private sealed partial class FpBuildClosure
            {
                /// <summary>
                /// These accessors take object so they can be passed around without the caller
                /// knowing the type; a wrong type throws InvalidCastException, and a null argument
                /// fails on the member access.
                /// </summary>
                internal static decimal GetInvoiceAmount(object invoice)
                {
                    return ((Invoice)invoice).yzjs_amt;
                }

                internal static void SetInvoiceAmount(object invoice, decimal value)
                {
                    ((Invoice)invoice).yzjs_amt = value;
                }

                internal static object GetInvoiceFlag(object invoice)
                {
                    return ((Invoice)invoice).nx_flag;
                }

                /// <summary>
                /// A null value casts to a null string without error, but any non-string value
                /// throws InvalidCastException; the other string setters below behave the same way.
                /// </summary>
                internal static void SetInvoiceFlag(object invoice, object value)
                {
                    ((Invoice)invoice).nx_flag = (string)value;
                }

                internal static DateTime GetReadinDate(object invoice)
                {
                    return ((Invoice)invoice).readin_da;
                }

                internal static void SetReadinDate(object invoice, DateTime value)
                {
                    ((Invoice)invoice).readin_da = value;
                }

                /// <summary>
                /// The note is read from an ImportDetails but written by SetInvoiceNote to an
                /// Invoice, so these two members pair across types.
                /// </summary>
                internal static object GetImportNote(object detail)
                {
                    return ((ImportDetails)detail).note;
                }

                internal static void SetInvoiceNote(object invoice, object value)
                {
                    ((Invoice)invoice).note = (string)value;
                }

                internal static decimal GetImportAmount(object detail)
                {
                    return ((ImportDetails)detail).amt;
                }

                /// <summary>
                /// The import-detail getters feed the NewMatchingFpModel setters: amt goes to
                /// JeUse, se to SeUse, qnt to QntUse, sl to TsjhSl, tsl to TsjhTsl and ts_amt to
                /// TsAmt.
                /// </summary>
                internal static void SetJeUse(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).JeUse = value;
                }

                internal static decimal GetImportSe(object detail)
                {
                    return ((ImportDetails)detail).se;
                }

                internal static void SetSeUse(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).SeUse = value;
                }

                internal static decimal GetImportQuantity(object detail)
                {
                    return ((ImportDetails)detail).qnt;
                }

                internal static void SetQntUse(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).QntUse = value;
                }

                internal static decimal GetImportSl(object detail)
                {
                    return ((ImportDetails)detail).sl;
                }

                internal static void SetTsjhSl(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).TsjhSl = value;
                }

                internal static decimal GetImportTsl(object detail)
                {
                    return ((ImportDetails)detail).tsl;
                }

                internal static void SetTsjhTsl(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).TsjhTsl = value;
                }

                internal static decimal GetImportTsAmount(object detail)
                {
                    return ((ImportDetails)detail).ts_amt;
                }

                internal static void SetTsAmount(object fp, decimal value)
                {
                    ((NewMatchingFpModel)fp).TsAmt = value;
                }

                internal static object GetFpRemark(object fp)
                {
                    return ((NewMatchingFpModel)fp).Xxjc;
                }

                internal static void SetFpRemark(object fp, object value)
                {
                    ((NewMatchingFpModel)fp).Xxjc = (string)value;
                }

                internal static object GetInvoiceHeader(object invoice)
                {
                    return ((Invoice)invoice).hwmc;
                }

                internal static void SetInvoiceHeader(object invoice, object value)
                {
                    ((Invoice)invoice).hwmc = (string)value;
                }

                internal static object GetInvoiceRemark(object invoice)
                {
                    return ((Invoice)invoice).dw;
                }

                internal static void SetInvoiceRemark(object invoice, object value)
                {
                    ((Invoice)invoice).dw = (string)value;
                }

                internal static decimal GetInvoiceQuantity(object invoice)
                {
                    return ((Invoice)invoice).qnt;
                }

                internal static void SetInvoiceQuantity(object invoice, decimal value)
                {
                    ((Invoice)invoice).qnt = value;
                }

                internal static decimal GetInvoiceUnitPrice(object invoice)
                {
                    return ((Invoice)invoice).dj;
                }

                internal static void SetInvoiceUnitPrice(object invoice, decimal value)
                {
                    ((Invoice)invoice).dj = value;
                }

                internal static void SetQntZsEnabled(object fp, bool value)
                {
                    ((NewMatchingFpModel)fp).QntZSIsEnabled = value;
                }

                /// <summary>
                /// The value must be a NewMatchingBgdModel or null; other types throw on the cast,
                /// as with FpZdpd in SetFpModel.
                /// </summary>
                internal static void SetBgdModel(object model, object value)
                {
                    ((MatchingModifyNewModel)model).Bgd = (NewMatchingBgdModel)value;
                }

                internal static void SetFpModel(object model, object value)
                {
                    ((MatchingModifyNewModel)model).FpZdpd = (NewMatchingFpModel)value;
                }

                /// <summary>
                /// Holds state as untyped fields; of these, MatchesImport reads only ImportDetail,
                /// which must be an ImportDetails when it runs.
                /// </summary>
                private sealed class ImportState
                {
                    public object SharedState;
                    public object ScratchValue;
                    public object Token;
                    public object ImportDetail;

                    public bool MatchesImport(NewMatchingFpModel fp)
                    {
                        // The invoice code and number are joined with no separator, so fp_dm "12"
                        // and fp_no "345" match a zyfp_no of "12345", and so do "123" and "45".
                        return fp.fp_dm + fp.fp_no == ((ImportDetails)ImportDetail).zyfp_no;
                    }
                }
            }
        }

        private sealed partial class ExportKeyCollector
        {
            /// <summary>
            /// Source of the customs export, import detail and invoice lists read by
            /// ApplyRevocation; it must be set before that call.
            /// </summary>
            public RevocationWorkflow Workflow;
            /// <summary>
            /// Passed unchanged as FilterOptions to any new MatchingModifyModel.
            /// </summary>
            public List<string> Labels;

            public void ApplyRevocation(ExportDetails inv)
            {
                // The filter scope captures the collector, the workflow and the export detail, and
                // its predicates below are built from them.
                ExportFilterScope filter = new ExportFilterScope();
                filter.ExportSourceKey = this;
                filter.TypeCodeKey = Workflow;
                filter.ExportDetail = inv;

                // Where is lazy; Any below only evaluates the filter until it finds the first
                // match.
                IEnumerable<CustomsDeclarationForExport> matchedExports = Workflow.CustomsExportList.Where(filter.MatchesExportByNumber);

                // Without a matching customs export nothing is selected, matched or added.
                if (!matchedExports.Any())
                    return;

                InvoiceMatchingScope scope = new InvoiceMatchingScope();
                scope.OuterFilter = filter;
                scope.ViewModel = this;
                scope.ModelData = Workflow;

                // Reads the shared form view model's collection and filters it with a second
                // predicate from the same scope; ToList materializes the result so List.ForEach
                // can be used.
                var bgdCollection = ManuallyConfigureTheFormViewModel.instance.BgdCollection.Where(filter.MatchesExportByNumberSecondary).ToList();

                bgdCollection.ForEach(e => SetExportSelected(e, true));

                // The invoice index is set to zero before the import details are applied, so every
                // revocation starts its counting from the first invoice.
                scope.InvoiceIndex = 0;

                // The matching import details are collected into a list, and ApplyImportDetails
                // then runs once for each of them in list order.
                Workflow.ImportDetailsList
                    .Where(filter.MatchesImportDetails)
                    .ToList()
                    .ForEach(scope.ApplyImportDetails);

                // Checks every import detail in the workflow, not just the filtered ones, for the
                // export's declaration number.
                if (!Workflow.ImportDetailsList.Select(e => GetImportNumber(e)).Contains(inv.bgd_no))
                {
                    ModifyModelAdder adder = new ModifyModelAdder();
                    adder.SpareA = scope;
                    adder.SpareB = filter;
                    adder.SpareC = this;
                    adder.SpareD = Workflow;

                    // DeclarationNo is the current model count plus one, padded to two digits:
                    // with 4 models it becomes "05". PadLeft never truncates, so 99 models give
                    // "100".
                    var model = new MatchingModifyModel()
                    {
                        DeclarationNo = (ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Count + 1).ToString().PadLeft(2, '0'),
                        CustomsDeclarations = Workflow.CustomsExportList,
                        Invoices = Workflow.InvoiceList,
                        BgdNoSelected = inv.bgd_no,
                        SzSelected = Properties.strings.IDMSG190,
                        CommodityCode = inv.cmcode,
                        DeclaredQuantity = inv.qnt,
                        FilterOptions = Labels,
                        InvNo = inv.inv_no
                    };
                    adder.ModelToAdd = model;

                    // Dispatcher.Invoke runs AddModel synchronously on the UI thread, so the model
                    // has been added before the method continues.
                    Application.Current.Dispatcher.Invoke(new Action(adder.AddModel), new object[0]);
                }

                // Runs whether or not a model was added, but only after at least one customs
                // export matched.
                Application.Current.Dispatcher.Invoke(new Action(filter.LoadBusinessTypeSelection), new object[0]);
            }

            /// <summary>
            /// Casts the result of GetImportBgdNo to string, so a non-string value would throw
            /// InvalidCastException.
            /// </summary>
            private static string GetImportNumber(ImportDetails detail)
            {
                return (string)GetImportBgdNo(detail);
            }
        }
    }
}
