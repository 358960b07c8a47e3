/*
 * FpChangeTextComb reacts to edited search text by adding Fp models to DgvSelectedItemBgd.Fp once
 * a single entry in FpCollectionNew matches it. It needs a ReferenceModel whose Bgd is present. An
 * empty FpCountText or a value of at most 1 adds one entry; a larger count adds entries from
 * newFpModels that share the found entry's fp_dm and fp_no. In 自动配单 mode, entries come from the
 * commodity view model's SelectedDc after CompareHwmc_ZDPD runs. A completed pass clears both text
 * fields, recalculates and closes the bottom list.
 */
using System.Linq;
using System.Collections.Generic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ZalraRel;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配单视图模型类
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        #region 修改发票号的逻辑

        /// <summary>
        /// 修改发票号的逻辑
        /// </summary>
        private void FpChangeTextComb(string e)
        {
            // The threshold counts bytes in GetDefaultEncoding, not characters; shorter text
            // returns silently and leaves the error text and the list as they are.
            if (GetByteCountOfString(GetDefaultEncoding(), e) < 8)
            {
                return;
            }
            if (ReferenceModel == null || GetBgd(ReferenceModel) == null)
            {
                FpErrorText = GetResourceString(14048);
                IsBottomListOpenFp = false;
                return;
            }
            // This is a deferred query, so Any, Count and First each run MatchesSearchText over
            // FpCollectionNew again.
            IEnumerable<NewMatchingFpModel> searchedFps = FpCollectionNew.Where(MatchesSearchText);
            if (!searchedFps.Any())
            {
                // With no match, the quantities are still recalculated but both text fields are
                // kept so the user can keep typing.
                FpErrorText = GetResourceString(14114);
                BgdQntDataCalculation();
                IsBottomListOpenFp = false;
                return;
            }
            // More than one match clears FpChangeToTextNew and warns, but skips the recalculation
            // and leaves the bottom list as it is.
            if (searchedFps.Count() > 1)
            {
                FpChangeToTextNew = "";
                ETRIMP_MessageBoxWPF.Show(null, GetResourceString(14072), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.警告, ETRIMP_MessageBoxButtons.确认);
                return;
            }
            var selectedBgd = (NewMatchingBgdModel)GetBgd(ReferenceModel);
            // Every model added below receives this same hasCode flag.
            var hasCode = JbsCmcodeInfo.Count(MatchesSelectedCode) > 0;
            if (IsNullOrEmptyString(FpCountText) || ParseStringToInt(FpCountText) <= 1)
            {
                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) != TheCurrentEntityType.自动配单)
                {
                    DgvSelectedItemBgd.Fp.Add(GetNewMatchingFpModel(true, searchedFps.First(), selectedBgd, hasCode, 0, 0, 0m, true));
                }
                else
                {
                    CompareHwmc_ZDPD(searchedFps.ToList());
                    var commodityViewModel = (MatchingCommodityViewModel)GetCommodityViewModelInstance();
                    if (isDbtsEnabled)
                    {
                        var selectedValues = commodityViewModel.SelectedDc.Values.ToList();
                        var index = 0;
                        foreach (var selectedFp in selectedValues)
                        {
                            index++;
                            // If the list holds exactly one entry with an empty GetInvoiceFpDm, it
                            // is removed before the next entry is added.
                            if (CountFpModelItems(DgvSelectedItemBgd.Fp) == 1 && IsNullOrEmptyString(GetInvoiceFpDm(DgvSelectedItemBgd.Fp.First())))
                            {
                                ClearFpModelItems(DgvSelectedItemBgd.Fp);
                            }
                            // Indexes are 1-based over the whole set: three selected values become
                            // 1, 2 and 3 of 3.
                            DgvSelectedItemBgd.Fp.Add(GetNewMatchingFpModel(false, selectedFp, selectedBgd, hasCode, index, CountFpModelList(selectedValues), 0m, true));
                        }
                    }
                    ClearFpModelDictionary(commodityViewModel.SelectedDc);
                }
            }
            else
            {
                var filter = new FpFilter();
                filter.fp_dm = (string)GetInvoiceFpDm(searchedFps.First());
                filter.fp_no = (string)GetInvoiceFpNo(searchedFps.First());
                if (fpSortKey == null)
                {
                    // The default sort key is set once and then kept in the field for later calls.
                    fpSortKey = ReadCodeText;
                }
                // Take caps the result at FpCountText, so fpCount can be smaller when fewer
                // matching entries exist.
                var sameFps = newFpModels.Where(filter.MatchesFpDmAndNo).OrderBy(fpSortKey).Take(ParseStringToInt(FpCountText)).ToList();
                var fpCount = CountFpModelList(sameFps);
                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) != TheCurrentEntityType.自动配单)
                {
                    // The quantity is split evenly and rounded to 2 places: 10 over 3 entries
                    // gives 3.33 each.
                    var averageQuantity = RoundDecimalValue(DivideDecimals(BgdQntDataCalculation2(), ConvertIntToDecimal(fpCount)), 2);
                    var index = 0;
                    foreach (var sameFp in sameFps)
                    {
                        index++;
                        DgvSelectedItemBgd.Fp.Add(GetNewMatchingFpModel(false, sameFp, selectedBgd, hasCode, index, fpCount, averageQuantity, true));
                    }
                }
                else
                {
                    CompareHwmc_ZDPD(sameFps);
                    var commodityViewModel = (MatchingCommodityViewModel)GetCommodityViewModelInstance();
                    if (isDbtsEnabled)
                    {
                        foreach (var selectedFp in commodityViewModel.SelectedDc.Values.ToList())
                        {
                            // Unlike the single-entry path, these entries are added with true and
                            // zero index, count and quantity.
                            DgvSelectedItemBgd.Fp.Add(GetNewMatchingFpModel(true, selectedFp, selectedBgd, hasCode, 0, 0, 0m, true));
                        }
                    }
                    ClearFpModelDictionary(commodityViewModel.SelectedDc);
                }
            }
            FpCountText = "";
            FpChangeToTextNew = "";
            BgdQntDataCalculation();
            IsBottomListOpenFp = false;
        }
        #endregion
    }
}
