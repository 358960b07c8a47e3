/*
 * Builds grouped matching data from the loaded Bgd and Fp models and records each Bgd model that
 * cannot be matched. Bgd models are narrowed by a chain of predicates, and each failed check
 * clears a flag or sets ExportCannelBool and returns early. Bgd numbers picked out by
 * importState.IsBgdNumberUnique are exported, and the build pauses on autoEvent until the export
 * result flyout releases it. The surviving models are grouped in strDic by a prefix of their HtNo.
 * The groups are then matched to Fp models, either directly or through MatchGroupsToInvoices.
 * importState is shared with every predicate helper object, and ZdpdErrorData collects one reason
 * entry per unmatched Bgd model.
 */
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private void BuildMatchingData()
        {
            Dictionary<string, ObservableCollection<NewMatchingBgdModel>> strDic;
            // importState is handed to each predicate helper below (filter, matchState, predicate,
            // condition) so they can all read the same Bgd selection and owner.
            var importState = new BgdImportState();
            importState.Owner = this;
            #region 判断报关单导入的数据是否为空、报关单构成是否有误
            // The Where queries are deferred, so each later Count(), Any() or foreach over
            // BgdModels re-runs every chained predicate against the current source.
            importState.BgdModels = BgdCollectionNew.Where(IsWithinPeriodRange);
            if (importState.BgdModels == null || importState.BgdModels.Count() < 1)
            {
                isHaveBgdData = false;
                return;
            }
            if (importState.BgdModels.Where(IsInDeclarationYear).Any())
            {
                isHaveDifferenceYearBgd = false;
                return;
            }
            // This adds a third filter on top of the period filter, so the models counted next
            // must pass both predicates.
            importState.BgdModels = importState.BgdModels.Where(IsInExportCollection2);
            if (importState.BgdModels == null || importState.BgdModels.Count() < 1)
            {
                isHaveImportBgdData = false;
                return;
            }
            // Picks the export entries accepted by importState.IsBgdNumberUnique; any such entries
            // are exported before matching can continue.
            var BgdExportCollectionNew = BgdExportCollection.Where(importState.IsBgdNumberUnique);
            if (BgdExportCollectionNew != null && BgdExportCollectionNew.Count() > 0)
            {
                BgdExportCollectionNew = BgdExportCollectionNew.Distinct();
                // With no export path the build stops here with ExportCannelBool set, and nothing
                // is written or matched.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    ExportCannelBool = true;
                    return;
                }
                ExportStringList(BgdExportCollectionNew);
                Application.Current.Dispatcher.Invoke(new Action(OpenExportResultFlyout), new object[0]);
                // Blocks the calling thread until autoEvent is signalled, so the steps below run
                // only after the flyout opened through the dispatcher has released it;
                // ExportCannelBool is then checked, and if it is set the build ends.
                autoEvent.WaitOne();
            }
            if (ExportCannelBool)
                return;
            #endregion

            #region 计算报关单总数量和报关单导入的总数量
            // ddpdCount counts only the models left after all filters, while LoadText sets it
            // beside ypdCount; for example, with 120 in ypdCount and 95 passing the filters, the
            // text reports 120 and 95.
            ddpdCount = importState.BgdModels.Count();
            LoadText = $"报关单共{ypdCount}条，实际加载{ddpdCount}条";
            #endregion

            strDic = new Dictionary<string, ObservableCollection<NewMatchingBgdModel>>();
            foreach (var item in importState.BgdModels)
            {
                // ky_qnt is filled before grouping so later quantity comparisons and grouping see
                // the computed value.
                item.ky_qnt = GetCustomsExportCjQnt(item);

                #region 将报关单值添加到字典中
                // The grouping key is the first 14 characters of HtNo when Ydg equals this
                // resource string and the first 12 otherwise, so models sharing that prefix land
                // in one collection.
                if (AreStringsEqual(GetExportYdg(item), GetResourceString(16976)))
                {
                    string key = SubstringRange(GetExportHtNo(item), 0, 14).ToString();
                    if (strDic.Keys.Contains(key))
                        strDic[key].Add(item);
                    else
                    {
                        var bgdlist = new ObservableCollection<NewMatchingBgdModel>();
                        bgdlist.Add(item);
                        strDic.Add(key, bgdlist);
                    }
                }
                else
                {
                    string key = SubstringRange(GetExportHtNo(item), 0, 12).ToString();
                    if (strDic.Keys.Contains(key))
                        strDic[key].Add(item);
                    else
                    {
                        var bgdlist = new ObservableCollection<NewMatchingBgdModel>();
                        bgdlist.Add(item);
                        strDic.Add(key, bgdlist);
                    }
                }
                #endregion
            }

            #region 判断发票导入的数据是否为空
            // Only Fp models passing HasEligibleVatInvoice take part; if none do, the method
            // returns before any matching, leaving ZdpdErrorData untouched.
            var fpDataList = FpCollectionNew.Where(HasEligibleVatInvoice);
            if (fpDataList == null || fpDataList.Count() < 1)
            {
                isHaveFpData = false;
                return;
            }
            #endregion

            #region 自动
            // Only groups accepted by HasSingleDistinctKey enter the automatic matching below.
            var singleKeyGroups = strDic.Where(HasSingleDistinctKey);
            if (singleKeyGroups != null && singleKeyGroups.Count() > 0)
            {
                var singleItemGroups = singleKeyGroups.Where(HasSingleItem);
                if (singleItemGroups != null && singleItemGroups.Count() > 0)
                {
                    foreach (var item in singleItemGroups)
                    {
                        // A fresh filter per group pins the group's only Bgd model, and FpModels
                        // is a deferred query re-run by each Count, Sum and ToList.
                        var filter = new FpNoteFilter();
                        filter.GroupFilter = importState;
                        filter.BgdModel = item.Value.First();
                        filter.FpModels = fpDataList.Where(filter.MatchesFpNote);
                        // No Fp model matched by note: the Bgd model gets an error entry and the
                        // group is skipped.
                        if (filter.FpModels == null || filter.FpModels.Count() <= 0)
                        {
                            var errorModel = new MatchingModifyNewModel();
                            SetModifyBgd(errorModel, filter.BgdModel);
                            SetModifyErrorReason(errorModel, GetResourceString(17122));
                            ZdpdErrorData.Add(errorModel);
                            continue;
                        }
                        // The Bgd quantity must equal the summed Fp amounts; for example, a
                        // quantity of 100 against Fp amounts of 60 and 30 (total 90) records an
                        // error and skips the group.
                        if (GetCustomsExportCjQnt(filter.BgdModel) != filter.FpModels.Sum(fp => SumFpAmounts(fp)))
                        {
                            var errorModel = new MatchingModifyNewModel();
                            SetModifyBgd(errorModel, filter.BgdModel);
                            SetModifyErrorReason(errorModel, GetResourceString(17082));
                            ZdpdErrorData.Add(errorModel);
                            continue;
                        }
                        // When the resource string contains the model's HgcmName, matching is
                        // applied with no invoice items.
                        if (StringContains(GetResourceString(16986), GetExportHgcmName(filter.BgdModel)))
                        {
                            ApplyMatchingDocuments(filter.BgdModel, new ObservableCollection<NewMatchingFpModel>(filter.FpModels.ToList()), null, GetResourceString(17014), null);
                            continue;
                        }
                        // Otherwise the items in XfsfpCollectionZdpd selected by
                        // FpNotesContainNote must sum, via GetAmountValue, to the Bgd quantity
                        // before matching is applied with those items.
                        var invoiceItems = XfsfpCollectionZdpd.Where(filter.FpNotesContainNote);
                        if (invoiceItems == null
                            || filter.FpModels.Count() <= 0
                            || GetCustomsExportCjQnt(filter.BgdModel) != invoiceItems.Sum(invoice => GetAmountValue(invoice)))
                        {
                            var errorModel = new MatchingModifyNewModel();
                            SetModifyBgd(errorModel, filter.BgdModel);
                            SetModifyErrorReason(errorModel, GetResourceString(17036));
                            ZdpdErrorData.Add(errorModel);
                            continue;
                        }
                        ApplyMatchingDocuments(filter.BgdModel, new ObservableCollection<NewMatchingFpModel>(filter.FpModels.ToList()), null, GetResourceString(17014), invoiceItems);
                    }
                }

                var multiItemGroups = singleKeyGroups.Where(HasMultipleItems);
                if (multiItemGroups != null && multiItemGroups.Count() > 0)
                {
                    // The Fp models are copied into a new collection, so MatchGroupsToInvoices
                    // works on a copy rather than on FpCollectionNew itself.
                    MatchGroupsToInvoices(multiItemGroups, new ObservableCollection<NewMatchingFpModel>(fpDataList.ToList()));
                }

                // Sweeps every single-key group after matching: a Bgd model found in CollectionNew
                // by Bgd and Spxh, marked by GetExportIsZdpp, or already in ZdpdErrorData is
                // skipped, so each remaining one gets exactly one error entry.
                foreach (var group in singleKeyGroups)
                {
                    var matchState = new GroupMatchState();
                    matchState.ScopeContext = importState;
                    foreach (var bgd in group.Value)
                    {
                        matchState.NewBgd = bgd;
                        if (CollectionNew.Where(matchState.MatchesBgdAndSpxh).Any())
                            continue;
                        if (GetExportIsZdpp(matchState.NewBgd))
                            continue;
                        if (ZdpdErrorData.Where(matchState.MatchesBgd).Any())
                            continue;
                        var errorModel = new MatchingModifyNewModel();
                        SetModifyBgd(errorModel, matchState.NewBgd);
                        SetModifyErrorReason(errorModel, GetResourceString(17156));
                        ZdpdErrorData.Add(errorModel);
                    }
                }

                // Same sweep for multi-item groups, with its own match predicates and error
                // reason.
                foreach (var group in multiItemGroups)
                {
                    var predicate = new BgdMatchPredicate();
                    predicate.OwnerScope = importState;
                    foreach (var bgd in group.Value)
                    {
                        predicate.NewBgdModel = bgd;
                        if (CollectionNew.Where(predicate.MatchesModifiedBgd).Any())
                            continue;
                        if (GetExportIsZdpp(predicate.NewBgdModel))
                            continue;
                        if (ZdpdErrorData.Where(predicate.MatchesBgdSpxhPair).Any())
                            continue;
                        var errorModel = new MatchingModifyNewModel();
                        SetModifyBgd(errorModel, predicate.NewBgdModel);
                        SetModifyErrorReason(errorModel, GetResourceString(17196));
                        ZdpdErrorData.Add(errorModel);
                    }
                }
            }
            #endregion
            // strDic is passed on as it stands after the automatic matching.
            this.BGdCollctionAdd(strDic);

            // Adds every filtered Bgd model into strDic again, using the same 14 or 12 character
            // key rule, on top of what strDic holds after BGdCollctionAdd.
            foreach (var item in importState.BgdModels)
            {
                #region 将报关单值添加到字典中
                if (AreStringsEqual(GetExportYdg(item), GetResourceString(16976)))
                {
                    string key = SubstringRange(GetExportHtNo(item), 0, 14).ToString();
                    if (strDic.Keys.Contains(key))
                        strDic[key].Add(item);
                    else
                    {
                        var bgdlist = new ObservableCollection<NewMatchingBgdModel>();
                        bgdlist.Add(item);
                        strDic.Add(key, bgdlist);
                    }
                }
                else
                {
                    string key = SubstringRange(GetExportHtNo(item), 0, 12).ToString();
                    if (strDic.Keys.Contains(key))
                        strDic[key].Add(item);
                    else
                    {
                        var bgdlist = new ObservableCollection<NewMatchingBgdModel>();
                        bgdlist.Add(item);
                        strDic.Add(key, bgdlist);
                    }
                }
                #endregion
            }

            // Groups accepted by HasMultipleDistinctKeys are matched through
            // MatchGroupsToInvoices, again on a fresh copy of the eligible Fp models.
            var multiKeyGroups = strDic.Where(HasMultipleDistinctKeys);
            if (multiKeyGroups != null && multiKeyGroups.Count() > 0)
            {
                MatchGroupsToInvoices(multiKeyGroups, new ObservableCollection<NewMatchingFpModel>(fpDataList.ToList()));
            }
            // Unlike the earlier sweeps, this one does not check CollectionNew; it skips only
            // models marked by GetExportIsZdpp or already listed in ZdpdErrorData before recording
            // an error.
            foreach (var group in multiKeyGroups)
            {
                var condition = new BgdMatchCondition();
                condition.Scope = importState;
                foreach (var bgd in group.Value)
                {
                    condition.NewBgdSource = bgd;
                    if (GetExportIsZdpp(condition.NewBgdSource))
                        continue;
                    if (ZdpdErrorData.Where(condition.MatchesBgd).Any())
                        continue;
                    var errorModel = new MatchingModifyNewModel();
                    SetModifyBgd(errorModel, condition.NewBgdSource);
                    SetModifyErrorReason(errorModel, GetResourceString(17236));
                    ZdpdErrorData.Add(errorModel);
                }
            }
        }
    }
}
