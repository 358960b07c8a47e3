using System;
using System.Collections.Generic;
using Invoicing;
using Records;
using System.Data;
using System.Text;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel
    {
        /// <summary>
        /// Carries the joined business-type codes and names of the reference row to the rows it is
        /// written back to (DgvSelectedItemBgd).
        /// </summary>
        private sealed class BusinessTypeUpdater
        {
            public ManuallyConfigureTheFormViewModel ViewModel;
            public StringBuilder BusinessTypeBuilder;
            public StringBuilder BusinessTypeNameBuilder;

            public void ApplyBusinessType(MatchingModifyNewModel e)
            {
                ViewModel.ApplyBusinessType(e, BusinessTypeBuilder, BusinessTypeNameBuilder);
            }
        }

        /// <summary>
        /// State of one submit of the new-edition matching (set up in .NewEditionCommands, read by the row builders
        /// in .InvoiceQuantityCalculation and .RunMatchingSteps, .ExportFieldSetters and .MapInvoiceToImport): the running export/import numbers, the association number, lookups
        /// and the checking flag read from declaration_general.
        /// </summary>
        private sealed partial class BindingHelpers
        {
            public ManuallyConfigureTheFormViewModel Owner;
            public string ExportNumber;
            public string ImportNumber;
            public string CurrencyCode;
            public string CustomerName;
            public bool CompanyCheckFlag;
            public string DeclarationNumber;
            public string ContractNumber;
            public string ReferenceCode;
            public bool IsMatched;
            public Dictionary<string, string> ExportLookup;
            public Dictionary<string, string> ImportLookup;
            public string SelectedStatus;
            public List<string> SelectedIds;
            public DataTable ResultTable;
        }

        /// <summary>
        /// State of one build of the matching rows (set up in .BuildMatchingDocuments, read by PopulateDocumentDetails
        /// in .PopulateDocumentDetails): the next export and import numbers, the association number, the flag for copying
        /// the declared commodity, and the export/import groups.
        /// </summary>
        private sealed partial class DetailAccessors
        {
            public ManuallyConfigureTheFormViewModel Owner;
            public string MaxSbNo;
            public string MaxSerialNo;
            public string DocumentNo;
            public bool ConfigFlag;
            public IEnumerable<InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>> DateGroupSummaries;
            public IEnumerable<ModifyTripleGroupSummary<IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<decimal>, decimal, decimal, decimal, decimal, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>> TripleGroupSummaries;
        }

        // 出口备注 (reset with the other inputs in .DeclarationListProperties)
        private string exportNote;

        /// <summary>
        /// State of one import row built from an invoice line (set up in .RunMatchingSteps, read in .MapInvoiceToImport): the
        /// submit state it belongs to, the matching row it comes from, the export row last written
        /// and the retry count of the number lookup.
        /// </summary>
        private sealed partial class BindingHelpers
        {
            private sealed partial class InvoiceImportScope
            {
                public object OuterScope;
                public object SourceModel;
                public ExportDetails LastError;
                public int RetryCount;

                public bool IsSourceModel(MatchingModifyNewModel e)
                {
                    return e == SourceModel;
                }
            }
        }

        /// <summary>
        /// The invoice whose used tax is summed (FpSeDataCalculation, .InvoiceAmountCalculation).
        /// </summary>
        private sealed class FpHolder2
        {
            public NewMatchingFpModel Fp;
        }

        private sealed partial class FpAmountAccumulator
        {
            public FpHolder2 FpHolder;
            public decimal Total;
        }

        private sealed partial class LoadContext
        {
            private sealed partial class BgdItemFilter
            {
                public NewMatchingBgdModel CurrentBgd;
                public LoadContext ViewModel;
            }
        }

        /// <summary>
        /// Filters of the declaration / invoice drop-downs (.QueryNewInvoices) by the typed text.
        /// </summary>
        private sealed class BgdNoContainsFilter
        {
            public string value;

            public bool MatchesBgdNo(NewMatchingBgdModel e)
            {
                return e.bgd_no != null && e.bgd_no.Contains(value);
            }

            public bool MatchesFpNo(NewMatchingFpModel e)
            {
                return e.fp_no != null && e.fp_no.Contains(value);
            }
        }

        private sealed class FpNoContainsFilter
        {
            public string value;

            public bool MatchesFpNo(NewMatchingFpModel e)
            {
                return e.fp_no != null && e.fp_no.Contains(value);
            }
        }

        /// <summary>
        /// The invoice (code and number) whose lines are taken (.InvoiceNumberChange).
        /// </summary>
        private sealed class FpFilter
        {
            public string fp_dm;
            public string fp_no;

            public bool MatchesFpDmAndNo(NewMatchingFpModel e)
            {
                return e.fp_dm == fp_dm && e.fp_no == fp_no;
            }
        }

        /// <summary>
        /// Quantity sums of the invoice lines of the reference row (.DeclarationQuantityCalculation): the declared quantity less
        /// the quantity the lines use.
        /// </summary>
        private sealed class FpHolder
        {
            public NewMatchingFpModel Item;
        }

        private sealed class QuantityAccumulator
        {
            public FpHolder Holder;
            public decimal Total;
            public decimal Sum;

            public void AddQuantityExcludingSelf(NewMatchingFpModel e)
            {
                if (e != Holder.Item)
                {
                    Total = Total + e.QntUse;
                }
            }

            public void AddQuantity(NewMatchingFpModel e)
            {
                Sum = Sum + e.QntUse;
            }
        }

        private sealed class BalanceAccumulator
        {
            public decimal Sum;

            public void AddQuantity(NewMatchingFpModel e)
            {
                Sum = Sum + e.QntUse;
            }
        }

        private sealed class QuantitySumScope
        {
            public decimal Sum;

            public void AccumulateQuantity(NewMatchingFpModel e)
            {
                Sum = Sum + e.QntUse;
            }
        }

        private sealed class FpFilterScope
        {
            public NewMatchingFpModel CurrentFp;
        }

        private sealed class FpSumScope
        {
            public FpFilterScope FilterScope;
            public decimal Total;
            public decimal Sum;

            // the quantity the rows already use of the same invoice (code and number)
            public void SumMatchingFp(MatchingModifyNewModel origin)
            {
                foreach (var e in origin.Fp)
                {
                    if (e.fp_no == FilterScope.CurrentFp.fp_no && e.fp_dm == FilterScope.CurrentFp.fp_dm)
                    {
                        Total = Total + e.QntUse;
                    }
                }
            }

            public void AccumulateQuantity(NewMatchingFpModel e)
            {
                Sum = Sum + e.QntUse;
            }
        }

        /// <summary>
        /// The business-type code looked up in the code list (.FilterAndWaitHelpers).
        /// </summary>
        private sealed partial class BusinessTypeCodeLookup
        {
            public string TargetCode;

            public bool Matches(Entities.BusinessTypeCode e)
            {
                return e.ywlxcode == TargetCode;
            }
        }

        /// <summary>
        /// The invoice whose used amount is summed over the matching rows (FpJeDataCalculation,
        /// .InvoiceAmountCalculation), as FpAmountAccumulator sums the used tax for FpSeDataCalculation.
        /// </summary>
        private sealed class FpCalcState
        {
            public NewMatchingFpModel Fp;
        }

        private sealed class FilteredJeSumScope
        {
            public FpCalcState FpFilterHolder;
            public decimal Total;

            public void SumFilteredJe(MatchingModifyNewModel origin)
            {
                foreach (var e in origin.Fp)
                {
                    if (e.fp_no == FpFilterHolder.Fp.fp_no && e.fp_dm == FpFilterHolder.Fp.fp_dm)
                    {
                        Total = Total + e.JeUse;
                    }
                }
            }
        }

        /// <summary>
        /// The customs-office row of the export / import row being built (.PopulateDocumentDetails): its name is taken
        /// from the office list entry with the row's code.
        /// </summary>
        private sealed class DpCodeFilter
        {
            public DetailAccessors Source;
            public ExportDetails TargetCode;

            public bool MatchesDpCode(Entities.dpcode_info e)
            {
                return e.dpcode == TargetCode.dpcode;
            }
        }

        private sealed class ImportDpCodeFilter
        {
            public DetailAccessors Source;
            public ImportDetails TargetCode;

            public bool MatchesImportDpCode(Entities.dpcode_info e)
            {
                return e.dpcode == TargetCode.dpcode;
            }
        }
    }
}
