/*
 * Nested helper objects hold the state that lambda-style predicates and actions need while invoice
 * lines are matched against declaration rows. CalculationState sums the used quantity of lines
 * sharing the selected invoice's key, MatchCollector gathers matches, and InvoiceVatCheckScope
 * decides whether a line can be paired with VAT invoices. ConfigState walks declaration models and
 * their invoice lines, raising flags and creating one FpKeyScope per line to look it up among the
 * selected invoices. Fields are read without null checks, so they must be assigned before the
 * methods are passed as delegates.
 */
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using Entities;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配制成品单数据
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 累计同一发票（号码、代码、序号）的已用数量
        /// </summary>
        private sealed partial class CalculationState
        {
            public bool IsSameInvoiceKey(NewMatchingFpModel e)
            {
                // All three fields must match; a line with the same number and code but another
                // spxh is not counted.
                return e.fp_no == Matcher.SelectedFp.fp_no
                    && e.fp_dm == Matcher.SelectedFp.fp_dm
                    && e.spxh == Matcher.SelectedFp.spxh;
            }

            public void AddQuantity(NewMatchingFpModel e)
            {
                // Plain running sum, so passing the same line twice adds its QntUse twice.
                Total = Total + e.QntUse;
            }
        }

        /// <summary>
        /// 收集匹配的发票
        /// </summary>
        private sealed class MatchCollector
        {
            public List<NewMatchingFpModel> Matches;

            /// <summary>
            /// Matches is never created here and duplicates are kept, so the list must be assigned
            /// before the first call.
            /// </summary>
            public void AddMatch(NewMatchingFpModel e)
            {
                Matches.Add(e);
            }
        }

        /// <summary>
        /// 判断发票是否满足增值税发票条件
        /// </summary>
        private sealed class InvoiceVatCheckScope
        {
            public NewMatchingFpModel CurrentMatchItem;
            public ManuallyConfigureTheFormViewModel ParentViewModel;

            /// <summary>
            /// Checks run in order: a matching pp_flag or a qnt of zero or below rejects first.
            /// Exactly one VAT invoice passes with no name check, none fails, and two or more need
            /// at least one that names the declaration's goods.
            /// </summary>
            public bool HasEnoughVatInvoices(NewMatchingFpModel e)
            {
                if (e.pp_flag == Formatting.CryptoHelper.DecryptResourceString(3642))
                    return false;
                if (!(e.qnt > 0))
                    return false;
                if (CurrentMatchItem.VatInvoiceDz.Count == 1)
                    return true;
                if (CurrentMatchItem.VatInvoiceDz.Count <= 1)
                    return false;
                return CurrentMatchItem.VatInvoiceDz.Count(ContainsTargetCode) > 0;
            }

            private bool ContainsTargetCode(NewMatchingFpModel e)
            {
                // hwmc is split on '*' and hgcmname must equal a whole segment; for "*a*b" the
                // segments are "", "a" and "b".
                return e.hwmc.Split('*').Contains(ParentViewModel.ReferenceModel.Bgd.hgcmname);
            }
        }

        private sealed class ConfigState
        {
            public string YearText;
            public bool HasFpItems;
            public bool HasMatchingRows;
            public bool HasPendingFlag;
            public ManuallyConfigureTheFormViewModel OwningViewModel;

            /// <summary>
            /// 报关单日期的年份与指定年份不一致
            /// </summary>
            public bool IsYearMismatch(MatchingModifyNewModel e)
            {
                // Year prints as plain digits, for example 2023 gives "2023", so YearText in any
                // other form never matches.
                return e.Bgd.lj_date.Year.ToString() != YearText;
            }

            public void SetHasFpItems(MatchingModifyNewModel e)
            {
                // Only ever set to true, so one qualifying line in any model keeps the flag on.
                if (e.Fp.Count(IsOnOrAfterDate) >= 1)
                {
                    HasFpItems = true;
                }
            }

            public void ProcessEachFp(MatchingModifyNewModel e)
            {
                e.Fp.ToList().ForEach(ProcessFp);
            }

            private static bool IsOnOrAfterDate(NewMatchingFpModel e)
            {
                // The cutoff is parsed on every call, and Convert.ToDateTime follows the current
                // culture and throws FormatException on unparseable text.
                return e.kprq >= Convert.ToDateTime(Formatting.CryptoHelper.DecryptResourceString(13890));
            }

            public void ProcessFp(NewMatchingFpModel e)
            {
                // A fresh scope per line lets MatchesFpKey compare against this line only.
                FpKeyScope scope = new FpKeyScope();
                scope.OwnerScope = this;
                scope.CurrentFp = e;
                // Either used quantity or used amount at zero or below is enough, and the flag is
                // never cleared.
                if (scope.CurrentFp.QntUse <= 0 || scope.CurrentFp.JeUse <= 0)
                {
                    HasPendingFlag = true;
                }
                // Once one line has no counterpart among selectedFpModels the flag turns false,
                // and this condition then skips every later line.
                if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.FromPort && HasMatchingRows)
                {
                    HasMatchingRows = OwningViewModel.selectedFpModels.Count(scope.MatchesFpKey) > 0;
                }
            }

            private sealed class FpKeyScope
            {
                public ConfigState OwnerScope;
                public NewMatchingFpModel CurrentFp;

                public bool MatchesFpKey(NewMatchingFpModel e)
                {
                    // Code and number are joined before comparing, a null part counting as empty,
                    // so code "A1" with number "7" gives "A17".
                    return string.Concat(e.fp_dm, e.fp_no) == string.Concat(CurrentFp.fp_dm, CurrentFp.fp_no);
                }
            }
        }

        private sealed class DpcodeFilterScope
        {
            public ConfigState ParentScope;
            public string dpcode;

            public bool MatchesDpcode(dpcode_info e)
            {
                // Ordinal, case-sensitive equality.
                return e.dpcode == dpcode;
            }
        }

        private sealed class AssociationState
        {
            public ConfigState ModelScope;
            public bool NoFpItems;

            public void FlagIfNoFp(MatchingModifyNewModel e)
            {
                // Marks models without any invoice line; the flag is only ever raised.
                if (e.Fp.Count < 1)
                {
                    NoFpItems = true;
                }
            }
        }

        private sealed partial class ComparisonHelpers
        {
            public ConfigState RowScope;
            public string EndDateText;

            public bool MatchesEndDate(EnterpriseKZEntity e)
            {
                // end_date is parsed, reformatted with the resource format and then compared, so
                // EndDateText must use that same format.
                return AreStringsEqual(ParseDate(e.end_date).ToString(GetResourceString(3058)), EndDateText);
            }
        }
    }
}
