/*
 * Private helper objects for the manual matching view model check the dates, quantities and
 * invoice links of matching documents, show notice dialogs and build the totals summary. Each
 * helper keeps its inputs in public fields that a caller fills in before passing one of its
 * methods as a delegate to LINQ or List.ForEach. ValidationState collects its results in flags
 * across many calls. DataAccessHelpers gives each document a fresh FieldAccessors, then writes the
 * summary text and the flyout state back to the owning view model.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using System;
using System.Linq;
using Entities.MatchingDocuments;
using ETRIMP_Common;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 单证关联-手动配单vm
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed class DateRangeFilter
        {
            public ComparisonHelpers Comparison;
            public ConfigState Outer;
            public DateTime FromDate;
            public DateTime ToDate;

            /// <summary>
            /// Both bounds are inclusive, so a document dated exactly FromDate or ToDate passes.
            /// </summary>
            public bool IsInDateRange(MatchingModifyNewModel model)
            {
                return model.Bgd.lj_date >= FromDate && model.Bgd.lj_date <= ToDate;
            }
        }

        private sealed class ValidationState
        {
            public string YearText;
            public bool HasRelatedPages;
            public bool HasMismatch;
            public ManuallyConfigureTheFormViewModel ViewModel;

            /// <summary>
            /// Compares the year as text, so YearText must be four digits like "2024" for equal
            /// years to match.
            /// </summary>
            public bool IsDifferentYear(MatchingModifyNewModel model)
            {
                return model.Bgd.lj_date.Year.ToString() != YearText;
            }

            public void ProcessFpItems(MatchingModifyNewModel model)
            {
                // Loops over a ToList copy of Fp, so the flags are built up item by item on the
                // same instance.
                model.Fp.ToList().ForEach(ProcessFpItem);
            }

            public void ProcessFpItem(NewMatchingFpModel item)
            {
                ItemMatcher matcher = new ItemMatcher();
                matcher.Owner = this;
                matcher.Item = item;

                // HasMismatch only ever goes from false to true here, so one item with zero or
                // negative usable quantity or amount marks the whole run.
                if (item.QntUse <= 0 || item.JeUse <= 0)
                {
                    HasMismatch = true;
                }

                // Once HasRelatedPages is false, this check is skipped, so a single item with no
                // matching invoice keeps it false for the rest of the run.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Turkey && HasRelatedPages)
                {
                    HasRelatedPages = ViewModel.filteredNewFpModels.Count(matcher.MatchesInvoice) > 0;
                }
            }

            private sealed class ItemMatcher
            {
                public ValidationState Owner;
                public NewMatchingFpModel Item;

                public bool MatchesInvoice(NewMatchingFpModel candidate)
                {
                    // Invoices match when code and number, joined as one string, are equal: "A1"
                    // with "007" gives the key "A1007".
                    return candidate.fp_dm + candidate.fp_no == Item.fp_dm + Item.fp_no;
                }
            }
        }

        private sealed class MessageDialogs
        {
            public string YearText;
            public ManuallyConfigureTheFormViewModel ViewModel;
            public MetroWindow Window;

            public void ShowFirstNotice()
            {
                ETRIMP_MessageBoxWPF.Show(Window, "系统提示：非当年发票不能清空",
                    ETRIMP_MessageBoxCaption.Normal, ETRIMP_MessageBoxIcon.Ordinary,
                    ETRIMP_MessageBoxButtons.Sure);
            }

            /// <summary>
            /// Does the same year-as-text comparison as ValidationState.IsDifferentYear.
            /// </summary>
            public bool HasDifferentYear(MatchingModifyNewModel model)
            {
                return model.Bgd.lj_date.Year.ToString() != YearText;
            }

            public void ShowSecondNotice()
            {
                ETRIMP_MessageBoxWPF.Show(Window, "系统提示：单证关联明细信息不能为空”。",
                    ETRIMP_MessageBoxCaption.Normal, ETRIMP_MessageBoxIcon.Ordinary,
                    ETRIMP_MessageBoxButtons.Sure);
            }

            public void ShowThirdNotice()
            {
                ETRIMP_MessageBoxWPF.Show(Window, "系统提示：非当年发票不能清空”。",
                    ETRIMP_MessageBoxCaption.Normal, ETRIMP_MessageBoxIcon.Ordinary,
                    ETRIMP_MessageBoxButtons.Sure);
            }
        }

        private sealed partial class DataAccessHelpers
        {
            public string Label;
            public bool IsValid;
            public ManuallyConfigureTheFormViewModel ViewModel;

            public void RefreshSummary()
            {
                // Every document goes through ProcessMatchingDocument before the totals are read
                // below.
                ViewModel.matchingModels.ToList().ForEach(ProcessMatchingDocument);

                // Sums quantity, USD, RMB and TL amounts over ImportDetailssWzf. ts_amt goes
                // through Convert.ToDecimal, so a value that cannot be converted throws before the
                // flyout opens.
                ViewModel.SumValues =
                    $"数量:{ViewModel.ImportDetailssWzf.Sum(it => it.qnt)},USD金额:{ViewModel.ImportDetailssWzf.Sum(it => it.usd_amt)},RMB金额:{ViewModel.ImportDetailssWzf.Sum(it => it.amt)},TL金额:{ViewModel.ImportDetailssWzf.Sum(it => Convert.ToDecimal(it.ts_amt))}";
                ViewModel.WaitNewImg = false;
                ViewModel.IsOpenFlyoutsSubmitWzf = true;
            }

            public void ProcessMatchingDocument(MatchingModifyNewModel document)
            {
                FieldAccessors accessors = new FieldAccessors();
                accessors.Owner = this;
                accessors.Document = document;
                // Counters start from zero for each document, so nothing carries over between
                // documents. PageCount is the number of Fp entries, for example 3 for three
                // invoices.
                accessors.PendingAmount = 0;
                accessors.PageCount = document.Fp.Count();
                accessors.RemainingCount = 0;

                document.Fp.ToList().ForEach(accessors.BuildDetails);
            }

            private sealed partial class FieldAccessors
            {
                public DataAccessHelpers Owner;
                public decimal PendingAmount;
                public int PageCount;
                public int RemainingCount;
                public MatchingModifyNewModel Document;
            }
        }
    }
}
