/*
 * Removes rows from the view model's bound collections, resets the form after a matching run, and
 * supplies small static functions used as LINQ key selectors, sum selectors and filters. Several
 * selector delegates are kept in static fields and assigned on first use, so later calls reuse the
 * same delegate. The grouping helpers come in matched sets: a key builder, a group summary that
 * sums amounts and keeps the group's first element, a predicate on those sums, and a wrapper that
 * pulls the kept element back out. ResetForm closes the flyouts, clears the state-dependent
 * collections and detail lists, forces a refresh from page 1, and then either shows a message
 * window or queues a window load.
 */
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    using DetailEntities.WM;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using ETRIMP_MatchingDocumentsApp.Model;
    using System.Collections.Generic;
    using System.Linq;
    using Entities;
    using Entities.CustomsDeclaration;
    using Entities.MatchingDocuments;
    using global::App.Holders;
    using global::App.Triples;
    using global::App.Wrappers;
    using PairHolders;
    using SingleKeys;
    using KeyModels;

    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Membership is checked against exportDeclarations, and the item is then removed from
        /// BgdCollection. The counter drops by one and MaxBgdCount is clamped at zero, so a
        /// BgdCount of 0 becomes -1 while MaxBgdCount becomes 0. Items not in exportDeclarations
        /// leave both counters unchanged.
        /// </summary>
        private void DelBgdOutOfCollection(CustomsDeclarationForExport customsDeclarationForExport)
        {
            if (exportDeclarations.Contains(customsDeclarationForExport))
            {
                BgdCollection.Remove(customsDeclarationForExport);
                BgdCount--;
                MaxBgdCount = BgdCount < 0 ? 0 : BgdCount;
            }
        }

        /// <summary>
        /// Follows the same check, remove, decrement and clamp pattern as DelBgdOutOfCollection,
        /// using invoices, FpCollection and FpCount.
        /// </summary>
        private void DelFpOutOfCollection(Invoice invoice)
        {
            if (invoices.Contains(invoice))
            {
                FpCollection.Remove(invoice);
                FpCount--;
                MaxFpCount = FpCount < 0 ? 0 : FpCount;
            }
        }

        /// <summary>
        /// These one-line accessors cast an untyped item through the Get helpers so they can be
        /// passed as selector delegates. GetImportZyfpNoKey and GetStringKey read the same value,
        /// as do CastToDecimal and GetDecimalValue.
        /// </summary>
        private static string GetImportZyfpNoKey(object item)
        {
            return (string)GetImportDetailsZyfpNo(item);
        }

        private static decimal CastToDecimal(object item)
        {
            return GetImportAmt(item);
        }

        private static string GetStringValue(object item)
        {
            return (string)GetImportDzfpNo(item);
        }

        private static string GetStringKey(object item)
        {
            return (string)GetImportDetailsZyfpNo(item);
        }

        private static decimal GetDecimalValue(object item)
        {
            return GetImportAmt(item);
        }

        private static decimal GetDecimalAmount2(object item)
        {
            return GetImportQnt(item);
        }

        private static string GetStringField(object item)
        {
            return (string)GetImportCmcode(item);
        }

        /// <summary>
        /// The cast throws InvalidCastException for anything other than dbts_info. Wrapping zyfp_no
        /// in a ValueHolder lets the value act as a grouping key.
        /// </summary>
        private static ValueHolder<string> CreateZyfpNoKey2(object item)
        {
            return new ValueHolder<string>(((dbts_info)item).zyfp_no);
        }

        /// <summary>
        /// Pairs the group's zyfp numbers with the sum of their amounts. For example, a group with
        /// amounts 10 and 5.5 yields 15.5. The number sequence comes from a deferred Select, so it
        /// is produced only when the pair's first value is enumerated.
        /// </summary>
        private static PairHolder<IEnumerable<string>, decimal> SumZyfpGroup(IGrouping<ValueHolder<string>, dbts_info> group)
        {
            if (ZyfpNoSelector == null)
            {
                ZyfpNoSelector = GetZyfpNo;
            }
            var zyfpNos = group.Select(ZyfpNoSelector);
            if (AmountSelector2 == null)
            {
                AmountSelector2 = GetZyfpAmount;
            }
            return new PairHolder<IEnumerable<string>, decimal>(zyfpNos, group.Sum(AmountSelector2));
        }

        /// <summary>
        /// Removes the model only when newBgdModels holds it, and changes no counter, unlike
        /// DelBgdOutOfCollection.
        /// </summary>
        private void RemoveNewBgdItem(NewMatchingBgdModel model)
        {
            if (newBgdModels.Contains(model))
            {
                BgdCollectionNew.Remove(model);
            }
        }

        private void RemoveNewFpItem(NewMatchingFpModel model)
        {
            if (newFpModels.Contains(model))
            {
                FpCollectionNew.Remove(model);
            }
        }

        private static string GetZyfpNo(object item)
        {
            return (string)GetDbtsZyfpNo(item);
        }

        private static decimal GetZyfpAmount(object item)
        {
            return GetDbtsAmt(item);
        }

        /// <summary>
        /// The flyouts are closed first so that no open panel is left bound to collections that
        /// this method clears.
        /// </summary>
        private void ResetForm()
        {
            IsOpenFlyoutsPp = false;
            IsOpenFlyoutsSubmit = false;
            IsOpenFlyoutsSubmitNew = false;
            IsOpenFlyoutsSubmitWzf = false;

            #region 手动配单
            // Clears the new-model collection when import details exist or when the entity type
            // read from MatchingDocumentsViewModel.instance is TheCurrentEntityType.自动配单.
            // Otherwise it clears the modify models, exports and invoices instead.
            if (HasImportDetails || GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
            {
                ClearNewModels(CollectionNew);
            }
            else
            {
                ClearModifyModels(MatchingModifyModels);
                ClearExports(BgdAllCollection);
                ClearInvoices(invoices2);
            }
            IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
            if (ClearSelectionAction == null)
            {
                ClearSelectionAction = ClearBusinessTypeSelection;
            }
            // BusinessTypeCodes is copied with ToList before each entry is deselected through the
            // lazily cached ClearSelectionAction.
            BusinessTypeCodes.ToList().ForEach(ClearSelectionAction);
            BusinessTypeCodesSelected = null;
            #endregion

            #region 无纸化
            WzfBusinessTypeName = "";
            WzfBusinessType = "";
            #endregion

            // The message is built before the detail collections are cleared below, so it embeds
            // the export and import detail counts as they were before the reset.
            var msgForBack = (string)ConcatValues(new object[]
            {
                GetResourceString(17964),
                ExportDetailss.Count(),
                GetResourceString(17978),
                ImportDetailss.Count(),
                GetResourceString(17998)
            });

            ClearExportDetails(ExportDetailss);
            ClearImportDetails(ImportDetailss);
            ClearDbtsInfos(ImportDetailssWzf);
            // Both refresh flags are set and both pagers return to page 1, so the next load starts
            // from fresh, unpaged data.
            IsBgdRefreshNeeded = true;
            IsFpRefreshNeeded = true;
            PageCurrentBgd = 1;
            PageCurrentFp = 1;

            // 消息
            if (GlobalSystemParam.CAGJCompanyUsing)
            {
                // When CAGJCompanyUsing is set, a lower-right info window is shown with the counts
                // message and clicks disabled. The method then returns early, which skips the
                // QueueWindowLoad step.
                var msgWindow = new WinLowerRightMsg(true);
                var imInfo = new LowerRightMsgViewModel();
                SetMessageText(imInfo, GetResourceString(18040));
                SetMessageTitle(imInfo, GetResourceString(18054));
                SetExplainText(imInfo, msgForBack);
                SetShowState(imInfo, ShowState.Info);
                SetIsEnableClick(imInfo, false);
                SetDataContext(msgWindow, imInfo);
                ShowMessageWindow(msgWindow);
                return;
            }

            // A load is queued only for the MTS_ZDPD_ZD matching type.
            if (TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
            {
                QueueWindowLoad(null);
            }
        }

        private static void ClearBusinessTypeSelection(object item)
        {
            SetSelected(item, false);
        }

        /// <summary>
        /// Returns true when BgdNoSelected is null or empty, so it selects rows that have no
        /// selection. IsValidFpCode applies the same test to ZyspNoSelected.
        /// </summary>
        private static bool IsValidBusinessCode(object item)
        {
            return IsNullOrEmptyString(GetBgdNoSelected(item));
        }

        private static bool IsValidFpCode(object item)
        {
            return IsNullOrEmptyString(GetZyspNoSelected(item));
        }

        /// <summary>
        /// The date is formatted with a resource format string and parsed to an int, then compared
        /// with the parsed DifferenceThreshold. Only a strictly greater value returns true.
        /// </summary>
        private bool IsDifferenceAboveThreshold(MatchingModifyModel model)
        {
            return ParseStringToInt(GetLjDate(model).ToString(GetResourceString(9206))) > ParseStringToInt(DifferenceThreshold);
        }

        /// <summary>
        /// Groups by the first 18 characters of BgdNoSelected plus CommodityCode, so numbers
        /// differing only after position 18 share a group. Substring throws when BgdNoSelected is
        /// shorter than 18 characters.
        /// </summary>
        private static KeyValueHolder<string, string> CreateBgdCmcKey(object item)
        {
            var model = (MatchingModifyModel)item;
            return new KeyValueHolder<string, string>(model.BgdNoSelected.Substring(0, 18), model.CommodityCode);
        }

        /// <summary>
        /// Sums two separate selectors over the same group and keeps the first element as the
        /// group's representative.
        /// </summary>
        private static TripleHolder<decimal, decimal, MatchingModifyModel> SumModifyGroup(IGrouping<KeyValueHolder<string, string>, MatchingModifyModel> group)
        {
            if (TotalAmountSelector == null)
            {
                TotalAmountSelector = ReadDecimalValue;
            }
            decimal total = group.Sum(TotalAmountSelector);
            if (SecondaryAmountSelector == null)
            {
                SecondaryAmountSelector = ReadDecimalRate;
            }
            return new TripleHolder<decimal, decimal, MatchingModifyModel>(total, group.Sum(SecondaryAmountSelector), group.First());
        }

        /// <summary>
        /// Holds for groups whose two sums differ, such as 100 against 99.5. Exact decimal
        /// comparison means any nonzero difference counts.
        /// </summary>
        private static bool HasUnmatchedAmounts(TripleHolder<decimal, decimal, MatchingModifyModel> group)
        {
            return group.GetFirst() != group.GetSecond();
        }

        private static ItemHolder<MatchingModifyModel> WrapGroupFirst(TripleHolder<decimal, decimal, MatchingModifyModel> group)
        {
            return new ItemHolder<MatchingModifyModel>(group.GetThird());
        }

        /// <summary>
        /// Builds the same truncated key as CreateBgdCmcKey, exposed as a second delegate.
        /// </summary>
        private static KeyValueHolder<string, string> CreateBgdCmcKey2(object item)
        {
            var model = (MatchingModifyModel)item;
            return new KeyValueHolder<string, string>(model.BgdNoSelected.Substring(0, 18), model.CommodityCode);
        }

        private static AmountGroup<decimal, MatchingModifyModel> SumModifyGroupSummary(IGrouping<KeyValueHolder<string, string>, MatchingModifyModel> group)
        {
            if (ItemAmountSelector == null)
            {
                ItemAmountSelector = ReadDecimalTotal;
            }
            return new AmountGroup<decimal, MatchingModifyModel>(group.Sum(ItemAmountSelector), group.First());
        }

        /// <summary>
        /// Keeps groups whose total is zero or negative. For example, rows of 5 and -5 sum to 0 and
        /// are kept.
        /// </summary>
        private static bool IsZeroOrNegativeTotal(AmountGroup<decimal, MatchingModifyModel> group)
        {
            return group.GetFirst() <= 0m;
        }

        private static ItemHolder<MatchingModifyModel> WrapSummaryFirst(AmountGroup<decimal, MatchingModifyModel> group)
        {
            return new ItemHolder<MatchingModifyModel>(group.GetSecond());
        }

        /// <summary>
        /// Unlike the Bgd keys, this composite key uses all three fields untruncated.
        /// </summary>
        private static CompositeKey<string, string, string> CreateSzZyspCmcKey(object item)
        {
            var model = (MatchingModifyModel)item;
            return new CompositeKey<string, string, string>(model.SzSelected, model.ZyspNoSelected, model.CommodityCode);
        }

        /// <summary>
        /// Mirrors SumModifyGroupSummary but sums through its own cached ThirdAmountSelector.
        /// </summary>
        private static AmountGroup<decimal, MatchingModifyModel> SumSzZyspGroup(IGrouping<CompositeKey<string, string, string>, MatchingModifyModel> group)
        {
            if (ThirdAmountSelector == null)
            {
                ThirdAmountSelector = ReadDecimalTotal;
            }
            return new AmountGroup<decimal, MatchingModifyModel>(group.Sum(ThirdAmountSelector), group.First());
        }

        private static bool IsZeroOrNegativeSummary(AmountGroup<decimal, MatchingModifyModel> group)
        {
            return group.GetFirst() <= 0m;
        }

        private static ItemHolder<MatchingModifyModel> WrapSzZyspFirst(AmountGroup<decimal, MatchingModifyModel> group)
        {
            return new ItemHolder<MatchingModifyModel>(group.GetSecond());
        }
    }
}
