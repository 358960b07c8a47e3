/*
 * Nested helpers of the view model that add up the SeUse amounts of invoice rows in a
 * MatchingModifyNewModel that match a selected invoice, and that test import details against a
 * selected invoice and customs declaration pair. Each accumulator keeps a running total in its own
 * field, and none of them clears it, so a fresh instance or a manual reset is needed before each
 * calculation.
 */
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// 按发票号码和发票代码累计已使用金额
        /// </summary>
        private sealed partial class FpAmountAccumulator
        {
            /// <summary>
            /// 累计与所选发票相同的发票金额
            /// </summary>
            /// <param name="origin">MatchingModifyNewModel</param>
            public void CalculateMatchedAmount(MatchingModifyNewModel origin)
            {
                // Where is lazy, so Any and then ToList each run the predicate over origin.Fp;
                // when nothing matches, Total is left as it was.
                var result = origin.Fp.Where(MatchesSelectedInvoice);
                if (result.Any())
                {
                    result.ToList().ForEach(AddSeUse);
                }
            }

            public bool MatchesSelectedInvoice(NewMatchingFpModel s)
            {
                // Matches on invoice number and code only, so every item row of the same invoice
                // counts, whatever its spxh.
                return s.fp_no == FpHolder.Fp.fp_no && s.fp_dm == FpHolder.Fp.fp_dm;
            }

            public void AddSeUse(NewMatchingFpModel s)
            {
                // Adds to the existing Total; calling CalculateMatchedAmount twice counts the same
                // rows twice.
                Total = Total + s.SeUse;
            }
        }

        /// <summary>
        /// 选择的发票和报关单
        /// </summary>
        private sealed class SelectedPairContext
        {
            /// <summary>
            /// Gives the aggregator access to the view model's FilterBgd list.
            /// </summary>
            public ManuallyConfigureTheFormViewModel Owner;
            public NewMatchingFpModel SelectedFp;
            public NewMatchingBgdModel SelectedBgd;

            /// <summary>
            /// 判断导入明细是否属于选择的发票和报关单
            /// </summary>
            public bool MatchesImportDetails(ImportDetails e)
            {
                // A detail belongs to the pair when its zyfp_no equals ZyspNo and either its
                // dzfp_no equals code, number and item index joined in that order, or its dzfp_no
                // is empty and its cmcode equals the selected declaration's cmcode.
                return (e.zyfp_no == SelectedFp.ZyspNo && e.dzfp_no == SelectedFp.fp_dm + SelectedFp.fp_no + SelectedFp.spxh)
                       || (e.zyfp_no == SelectedFp.ZyspNo && e.dzfp_no == "" && e.cmcode == SelectedBgd.cmcode);
            }
        }

        /// <summary>
        /// 按发票号码、发票代码和商品序号累计已使用金额
        /// </summary>
        private sealed class MatchedAmountAggregator
        {
            public SelectedPairContext Shared;
            /// <summary>
            /// Running sum filled by the methods below, starting at zero for a new instance.
            /// </summary>
            public decimal TotalSeUse;

            /// <summary>
            /// 累计与选择的发票相同的发票金额
            /// </summary>
            /// <param name="origin">MatchingModifyNewModel</param>
            public void CollectMatchingFps(MatchingModifyNewModel origin)
            {
                // Unlike FpAmountAccumulator, this also requires the same spxh, so only the one
                // item row is summed.
                var result = origin.Fp.Where(MatchesSharedSelectedFp);
                if (result.Any())
                {
                    result.ToList().ForEach(SumSeUseIntoTotal);
                }
            }

            /// <summary>
            /// 只筛选了一张报关单时累计与选择的发票相同的发票金额
            /// </summary>
            /// <param name="origin">MatchingModifyNewModel</param>
            public void ApplyFpFilter(MatchingModifyNewModel origin)
            {
                var result = origin.Fp.Where(IsSameFpAsSelected);
                if (result.Any())
                {
                    // Rows are added only when exactly one declaration is in FilterBgd; with zero
                    // or several, TotalSeUse stays unchanged.
                    if (Shared.Owner.FilterBgd.Count == 1)
                    {
                        result.ToList().ForEach(AccumulateSeUse);
                    }
                }
            }

            public bool MatchesSharedSelectedFp(NewMatchingFpModel s)
            {
                return s.fp_no == Shared.SelectedFp.fp_no && s.fp_dm == Shared.SelectedFp.fp_dm && s.spxh == Shared.SelectedFp.spxh;
            }

            public void SumSeUseIntoTotal(NewMatchingFpModel s)
            {
                TotalSeUse = TotalSeUse + s.SeUse;
            }

            public bool IsSameFpAsSelected(NewMatchingFpModel s)
            {
                // Same test as MatchesSharedSelectedFp.
                return s.fp_no == Shared.SelectedFp.fp_no && s.fp_dm == Shared.SelectedFp.fp_dm && s.spxh == Shared.SelectedFp.spxh;
            }

            public void AccumulateSeUse(NewMatchingFpModel s)
            {
                TotalSeUse = TotalSeUse + s.SeUse;
            }
        }

        /// <summary>
        /// 判断导入明细是否属于选择的发票和报关单
        /// </summary>
        private sealed class ImportDetailsMatcher
        {
            public NewMatchingFpModel SelectedFp;
            public NewMatchingBgdModel SelectedBgd;

            public bool MatchesImportDetails(ImportDetails e)
            {
                // Same two-way rule as SelectedPairContext.MatchesImportDetails, without the owner
                // reference.
                return (e.zyfp_no == SelectedFp.ZyspNo && e.dzfp_no == SelectedFp.fp_dm + SelectedFp.fp_no + SelectedFp.spxh)
                       || (e.zyfp_no == SelectedFp.ZyspNo && e.dzfp_no == "" && e.cmcode == SelectedBgd.cmcode);
            }
        }

        private sealed partial class CalculationState
        {
            public ImportDetailsMatcher Matcher;
            public decimal Total;

            /// <summary>
            /// 累计相同发票的合计
            /// </summary>
            /// <param name="origin">MatchingModifyNewModel</param>
            public void CalculateTotal(MatchingModifyNewModel origin)
            {
                // Each row of origin.Fp passing IsSameInvoiceKey is handed to AddQuantity, which
                // feeds the running Total.
                var result = origin.Fp.Where(IsSameInvoiceKey);
                if (result.Any())
                {
                    result.ToList().ForEach(AddQuantity);
                }
            }
        }
    }
}
