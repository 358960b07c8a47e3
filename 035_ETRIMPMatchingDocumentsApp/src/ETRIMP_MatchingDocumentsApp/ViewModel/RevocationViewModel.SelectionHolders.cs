/*
 * Small state-holder classes nested in RevocationViewModel, whose fields are filled in before
 * their methods are called, so each method works only on what was assigned to it. They match
 * invoices against a selected import, add MatchingModifyModel items to the shared
 * ManuallyConfigureTheFormViewModel.instance, and build report text from exports, ledgers and
 * imports. ExportLedgerMatcher reports a ledger only when its bgd_no equals the export's and its
 * zyfp_no also appears among the import details. DgvSelectionAssigner fills header and detail
 * StringBuilders, then pushes its year and pc text into the shared form view model.
 */
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using Formatting;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class ExportKeyCollector
        {
            private sealed partial class InvoiceMatchingScope
            {
                /// <summary>
                /// Writes the flag straight onto the passed invoice, so a null invoice throws.
                /// </summary>
                internal static void SetSelected(Invoice invoice, bool selected)
                {
                    invoice.Selected = selected;
                }

                private sealed class ImportSelectionState
                {
                    public object SpareValueOne;
                    public object SpareValueTwo;
                    public object SpareValueThree;
                    public object SpareValueFour;
                    public ImportDetails SelectedImport;

                    /// <summary>
                    /// Combines fp_dm and fp_no with + and compares the result with
                    /// SelectedImport.zyfp_no, so SelectedImport must be assigned before this is
                    /// called.
                    /// </summary>
                    public bool IsMatchingInvoice(Invoice invoice)
                    {
                        return invoice.fp_dm + invoice.fp_no == SelectedImport.zyfp_no;
                    }

                    public bool IsMatchingInvoiceDuplicate(Invoice invoice)
                    {
                        return invoice.fp_dm + invoice.fp_no == SelectedImport.zyfp_no;
                    }
                }

                private sealed class InvoiceMatchState
                {
                    public object SpareA;
                    public object SpareB;
                    public object SpareC;
                    public object SpareD;
                    public object SpareE;
                    public MatchingModifyModel ModelToAdd;

                    /// <summary>
                    /// The model goes into the list held by the shared singleton instance, not into
                    /// a list owned by this object.
                    /// </summary>
                    public void AddModel()
                    {
                        ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Add(ModelToAdd);
                    }
                }
            }

            private sealed class ModifyModelAdder
            {
                public object SpareA;
                public object SpareB;
                public object SpareC;
                public object SpareD;
                public MatchingModifyModel ModelToAdd;

                public void AddModel()
                {
                    ManuallyConfigureTheFormViewModel.instance.MatchingModifyModels.Add(ModelToAdd);
                }
            }
        }

        private sealed class ImportDetailsHolder
        {
            public ObservableCollection<ImportDetails> ImportDetailsItems;
        }

        private sealed class LedgerListHolder
        {
            public List<Ledger> Ledgers;
        }

        private sealed class ExportLedgerMatcher
        {
            /// <summary>
            /// LedgerListSource, ImportDetailsSource and ReportText must all be set before
            /// MatchLedgers runs, since they are read without checks.
            /// </summary>
            public LedgerListHolder LedgerListSource;
            public ImportDetailsHolder ImportDetailsSource;
            public StringBuilder ReportText;

            /// <summary>
            /// 按报关单号查找台账，有对应进项发票的台账记入报告
            /// </summary>
            public void MatchLedgers(ExportDetails export)
            {
                // The Where query is deferred, so it is run once by Any and again by ToList.
                IEnumerable<Ledger> matchLedgers = LedgerListSource.Ledgers.Where(e => e.bgd_no == export.bgd_no);
                if (matchLedgers.Any())
                {
                    matchLedgers.ToList().ForEach(e =>
                    {
                        // At least one import with the same zyfp_no is needed; a ledger that
                        // matches two imports is still appended only once.
                        if (ImportDetailsSource.ImportDetailsItems.Count(ex => ex.zyfp_no == e.zyfp_no) > 0)
                        {
                            // One formatted entry with the ledger's ledger_ID is appended for each
                            // ledger that passes both checks.
                            ReportText.Append(string.Format(CryptoHelper.DecryptResourceString(4156), e.ledger_ID));
                        }
                    });
                }
            }
        }

        private sealed partial class DgvSelectionAssigner
        {
            /// <summary>
            /// HeaderBuilder receives dbts entries, while DetailBuilder receives export and import
            /// numbers, each followed by the same resource string 23766.
            /// </summary>
            public StringBuilder HeaderBuilder;
            public string YearText;
            public string PcText;
            public StringBuilder DetailBuilder;

            public void AppendDbtsInfo(dbts_info info)
            {
                HeaderBuilder.Append(string.Format(CryptoHelper.DecryptResourceString(13198), info.dbts_ID));
            }

            public void AppendExport(ExportDetails export)
            {
                DetailBuilder.Append(export.bgd_no + CryptoHelper.DecryptResourceString(23766));
            }

            public void AppendImport(ImportDetails import)
            {
                DetailBuilder.Append(import.zyfp_no + CryptoHelper.DecryptResourceString(23766));
            }

            /// <summary>
            /// Year and pc are always written to the shared instance; when CollectionNew is empty,
            /// nothing else happens, otherwise its first item is passed to SetDgvSelectedItemBgd.
            /// </summary>
            public void BuildReport()
            {
                ManuallyConfigureTheFormViewModel.instance.YearOfDeclaration = YearText;
                ManuallyConfigureTheFormViewModel.instance.PcOfDeclaration = PcText;
                if (ManuallyConfigureTheFormViewModel.instance.CollectionNew.Count > 0)
                {
                    SetDgvSelectedItemBgd(ManuallyConfigureTheFormViewModel.instance, ManuallyConfigureTheFormViewModel.instance.CollectionNew.First());
                }
            }
        }
    }
}
