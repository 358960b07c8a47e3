/*
 * Pairs each keyed group of NewMatchingBgdModel records with NewMatchingFpModel candidates and
 * their VatInvoiceDz lines. Pairs it finds go to ApplyMatchingDocuments, and records that
 * CollectionNew does not cover get MatchingModifyNewModel entries in ZdpdErrorData. A group goes
 * on only when its bgd total equals its candidates' total. It then takes one of three routes: a
 * single group key, equal name-group counts on both sides, or several bgd name groups against one
 * fp name group. Small scope objects carry the current group and item into the predicates they
 * expose.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using Formatting;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// bgdGroups supplies the keyed bgd groups, and fpList is searched again for each of them.
        /// A group that fails a check is left with continue, so later groups are still processed.
        /// Nothing is returned; the results are the ApplyMatchingDocuments calls and the entries
        /// added to ZdpdErrorData.
        /// </summary>
        private void MatchGroupsToInvoices(IEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>> bgdGroups, ObservableCollection<NewMatchingFpModel> fpList)
        {
            // Created once and reused for every group. NoteKeyPair is overwritten at the top of
            // each iteration, and the predicates borrowed from this object read that field when
            // they run. Each group's queries must therefore be enumerated before the loop moves
            // on.
            ExportScope exportScope = new ExportScope();
            foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> bgdGroup in bgdGroups)
            {
                exportScope.NoteKeyPair = bgdGroup;
                // groupContext is new for each group, but its Matcher points to the shared
                // exportScope, so its predicates also see the current NoteKeyPair.
                BgdGroupContext groupContext = new BgdGroupContext();
                groupContext.Matcher = exportScope;
                // Where is deferred. Candidates is filtered from fpList again each time it is
                // enumerated below (Count, Sum, foreach), always against the current NoteKeyPair.
                groupContext.Candidates = fpList.Where(exportScope.NoteContainsKey);
                // A group with no candidate fp entries is skipped, and no error is recorded for
                // its records.
                if (groupContext.Candidates == null || groupContext.Candidates.Count() == 0)
                {
                    continue;
                }

                // bgdItems is taken from exportScope; it is the same pair that was assigned from
                // bgdGroup at the top of the iteration.
                ObservableCollection<NewMatchingBgdModel> bgdItems = exportScope.NoteKeyPair.Value;
                // The comparison uses exact decimal equality. For example, bgd values 100.00 and
                // 50.50 sum to 150.50, so candidates summing to 150.5 pass, since trailing zeros
                // do not matter. A sum of 150.49 skips the group without any error entries.
                decimal declaredTotal = bgdItems.Sum(bgd => ReadBgdDeclaredValue(bgd));
                if (declaredTotal != groupContext.Candidates.Sum(fp => SumFpValues(fp)))
                {
                    continue;
                }

                // excludedFilter reads groupContext and exportScope. Its ExcludedNumbers list is
                // set before any query using IsNotExcluded is enumerated.
                ExcludedInvoiceFilter excludedFilter = new ExcludedInvoiceFilter();
                excludedFilter.Selector = groupContext;
                excludedFilter.NoteMatcher = exportScope;
                // invoices is a deferred query over XfsfpCollectionZdpd, restricted by
                // ContainsSelectedKey. It is read only in the total check below and inside
                // ApplyMatchingDocuments.
                IEnumerable<InvoiceItem> invoices = XfsfpCollectionZdpd.Where(groupContext.ContainsSelectedKey);
                // The list starts empty. When no candidate passes HasMatchingFpCode, invoices gets
                // no exclusion filter at all.
                excludedFilter.ExcludedNumbers = new List<string>();
                IEnumerable<NewMatchingFpModel> codedFps = groupContext.Candidates.Where(fp => HasMatchingFpCode(fp));
                if (codedFps != null && codedFps.Count() > 0)
                {
                    // The keys built by BuildFpKey from the coded candidates replace the empty
                    // list. invoices then gains the IsNotExcluded filter, which reads this list
                    // whenever invoices is enumerated.
                    excludedFilter.ExcludedNumbers = codedFps.Select(fp => BuildFpKey(fp)).ToList();
                    invoices = invoices.Where(excludedFilter.IsNotExcluded);
                }

                // Defaults to true, so a group with no bgd passing HasBothRateCodes skips this
                // check and goes straight to matching.
                bool totalsMatch = true;
                if (bgdItems.Where(bgd => HasBothRateCodes(bgd)).Any())
                {
                    // Compares the ReadFpAmount total of the filtered invoices with the
                    // ReadBgdLineValue total of the records that pass HasBothSpecialCodes, using
                    // exact decimal equality.
                    totalsMatch = invoices != null
                        && invoices.Sum(item => ReadFpAmount(item)) == bgdItems.Where(bgd => HasBothSpecialCodes(bgd)).Sum(bgd => ReadBgdLineValue(bgd));
                }

                if (!totalsMatch)
                {
                    // On a mismatch no matching is tried for the group. Each non-iszdpp bgd that
                    // CollectionNew does not cover under MatchesModifyModel gets one entry, with
                    // the string from resource id 17458 instead of the 17236 used by the later
                    // error passes.
                    ModifyBgdChecker modifyChecker = new ModifyBgdChecker();
                    modifyChecker.Context = excludedFilter;
                    modifyChecker.BgdGroup = groupContext;
                    modifyChecker.FpGroup = exportScope;
                    foreach (NewMatchingBgdModel bgd in bgdItems)
                    {
                        modifyChecker.Bgd = bgd;
                        if (!CollectionNew.Where(modifyChecker.MatchesModifyModel).Any() && !modifyChecker.Bgd.iszdpp)
                        {
                            // Adding is skipped when ZdpdErrorData already holds a record that
                            // MatchesModifyRecord accepts for this bgd, so repeated runs over the
                            // same record do not pile up entries.
                            if (!ZdpdErrorData.Where(modifyChecker.MatchesModifyRecord).Any())
                            {
                                MatchingModifyNewModel error = new MatchingModifyNewModel();
                                error.Bgd = modifyChecker.Bgd;
                                error.ErrorReason = CryptoHelper.DecryptResourceString(17458);
                                ZdpdErrorData.Add(error);
                            }
                        }
                    }
                    // Moves to the next group; a mismatched group gets nothing beyond the error
                    // entries above.
                    continue;
                }

                // Route one applies when every bgd in the group yields the same GetBgdGroupKey.
                // For example, three records sharing one key give a GroupBy count of 1 and enter
                // here, while two distinct keys give 2 and fall through to the name grouping.
                if (bgdItems.GroupBy(bgd => GetBgdGroupKey(bgd)).Count() == 1)
                {
                    // Pools the VatInvoiceDz lines of every candidate into one collection shared
                    // by all bgd records in the group; the candidate entries themselves are not
                    // added.
                    ObservableCollection<NewMatchingFpModel> allLines = new ObservableCollection<NewMatchingFpModel>();
                    foreach (NewMatchingFpModel fp in groupContext.Candidates)
                    {
                        foreach (NewMatchingFpModel line in fp.VatInvoiceDz)
                        {
                            allLines.Add(line);
                        }
                    }

                    // quantityScope carries the current bgd into MatchesQuantity, so Bgd must be
                    // set before each Where below is enumerated.
                    BgdMatchScope2 quantityScope = new BgdMatchScope2();
                    quantityScope.ExcludedFilter = excludedFilter;
                    quantityScope.KeySelector = groupContext;
                    quantityScope.NoteMatcher = exportScope;
                    foreach (NewMatchingBgdModel bgd in bgdItems)
                    {
                        quantityScope.Bgd = bgd;
                        // Count() and the later enumeration inside ApplyMatchingDocuments each run
                        // the predicate over the whole pool again.
                        IEnumerable<NewMatchingFpModel> matched = allLines.Where(quantityScope.MatchesQuantity);
                        if (matched != null && matched.Count() > 0)
                        {
                            // Quantity-level matches are applied first, with the 17286 string,
                            // before the catch-all pass below.
                            ApplyMatchingDocuments(quantityScope.Bgd, matched, null, CryptoHelper.DecryptResourceString(17286), invoices);
                        }
                    }

                    // In the catch-all pass, every non-iszdpp bgd is offered the whole pool with
                    // the 17428 string. In this route, iszdpp records take part only in the
                    // quantity pass.
                    foreach (NewMatchingBgdModel bgd in bgdItems)
                    {
                        if (!bgd.iszdpp)
                        {
                            ApplyMatchingDocuments(bgd, allLines, null, CryptoHelper.DecryptResourceString(17428), invoices);
                        }
                    }

                    // The error pass runs last, so it sees CollectionNew as both matching passes
                    // left it. Each non-iszdpp bgd not found there by MatchesDeclarationKey gets
                    // one 17236 entry, unless IsSameDeclarationKey finds one already in
                    // ZdpdErrorData.
                    DeclarationMatchFilter declarationFilter = new DeclarationMatchFilter();
                    declarationFilter.ExcludedFilter = excludedFilter;
                    declarationFilter.Selector = groupContext;
                    declarationFilter.NoteMatcher = exportScope;
                    foreach (NewMatchingBgdModel bgd in bgdItems)
                    {
                        declarationFilter.Bgd = bgd;
                        if (!CollectionNew.Where(declarationFilter.MatchesDeclarationKey).Any() && !declarationFilter.Bgd.iszdpp)
                        {
                            if (!ZdpdErrorData.Where(declarationFilter.IsSameDeclarationKey).Any())
                            {
                                MatchingModifyNewModel error = new MatchingModifyNewModel();
                                error.Bgd = declarationFilter.Bgd;
                                error.ErrorReason = CryptoHelper.DecryptResourceString(17236);
                                ZdpdErrorData.Add(error);
                            }
                        }
                    }
                    continue;
                }

                // Bgd records are keyed by hgcmname, ggxh and yb_price joined with no separator.
                // For example, "AB", "C", 5 and "A", "BC", 5 both give "ABC5" and share a group;
                // null parts add nothing to the key.
                Dictionary<string, ObservableCollection<NewMatchingBgdModel>> bgdByName = new Dictionary<string, ObservableCollection<NewMatchingBgdModel>>();
                foreach (NewMatchingBgdModel bgd in bgdItems)
                {
                    string key = string.Concat(bgd.hgcmname, bgd.ggxh, bgd.yb_price);
                    if (bgdByName.ContainsKey(key))
                    {
                        bgdByName[key].Add(bgd);
                    }
                    else
                    {
                        ObservableCollection<NewMatchingBgdModel> entries = new ObservableCollection<NewMatchingBgdModel>();
                        entries.Add(bgd);
                        bgdByName.Add(key, entries);
                    }
                }

                // The fp lines, not the candidate entries, are keyed the same way from hwmc, ggxh
                // and dj, so both dictionaries can be compared by group count and by the scope
                // predicates.
                Dictionary<string, ObservableCollection<NewMatchingFpModel>> fpByName = new Dictionary<string, ObservableCollection<NewMatchingFpModel>>();
                foreach (NewMatchingFpModel fp in groupContext.Candidates)
                {
                    foreach (NewMatchingFpModel line in fp.VatInvoiceDz)
                    {
                        string key = string.Concat(line.hwmc, line.ggxh, line.dj);
                        if (fpByName.ContainsKey(key))
                        {
                            fpByName[key].Add(line);
                        }
                        else
                        {
                            ObservableCollection<NewMatchingFpModel> entries = new ObservableCollection<NewMatchingFpModel>();
                            entries.Add(line);
                            fpByName.Add(key, entries);
                        }
                    }
                }

                // Route two applies when both sides have the same number of name groups, for
                // example 3 bgd keys and 3 fp keys. 3 against 1 falls to route three, and 3
                // against 2 is skipped.
                if (bgdByName.Count == fpByName.Count)
                {
                    // GroupBy on SumGroupValues counts the distinct totals. A count below
                    // bgdByName.Count means at least two name groups share a total; for example,
                    // totals 10, 10 and 25 give 2 distinct against 3 groups, and the quantity
                    // sub-split below is used.
                    if (bgdByName.GroupBy(kv => SumGroupValues(kv)).Count() != bgdByName.Count)
                    {
                        // dictionaryScope is shared by every name group. Its BgdGroup is
                        // overwritten for each one and read by FpAndBgdTotalsEqual, by
                        // FpAndBgdTotalsMatch and by the nested scopes that hold it.
                        DictionaryScope dictionaryScope = new DictionaryScope();
                        dictionaryScope.ExcludedFilter = excludedFilter;
                        dictionaryScope.Selector = groupContext;
                        dictionaryScope.NoteMatcher = exportScope;
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> nameGroup in bgdByName)
                        {
                            dictionaryScope.BgdGroup = nameGroup;
                            // Splits the current name group by cj_qnt. For example, quantities 5,
                            // 5 and 8 give a bucket for 5 holding two records and a bucket for 8
                            // holding one.
                            Dictionary<decimal, ObservableCollection<NewMatchingBgdModel>> bgdByQuantity = new Dictionary<decimal, ObservableCollection<NewMatchingBgdModel>>();
                            foreach (NewMatchingBgdModel bgd in dictionaryScope.BgdGroup.Value)
                            {
                                if (bgdByQuantity.ContainsKey(bgd.cj_qnt))
                                {
                                    bgdByQuantity[bgd.cj_qnt].Add(bgd);
                                }
                                else
                                {
                                    ObservableCollection<NewMatchingBgdModel> entries = new ObservableCollection<NewMatchingBgdModel>();
                                    entries.Add(bgd);
                                    bgdByQuantity.Add(bgd.cj_qnt, entries);
                                }
                            }

                            // Buckets accepted by HasSingleGroupItem are handled here, in
                            // ascending GetFirstPrice order. That order decides which bucket's
                            // records reach ApplyMatchingDocuments first.
                            IEnumerable<KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>>> singleGroups = bgdByQuantity.Where(kv => HasSingleGroupItem(kv));
                            if (singleGroups != null && singleGroups.Count() > 0)
                            {
                                // pairScope is created once per name group, and its
                                // bgdGroupWithTotal is reset for each bucket. fpGroupScope and
                                // errorScope hold a reference to it, so they read the current
                                // bucket.
                                GroupPairScope pairScope = new GroupPairScope();
                                pairScope.comparerScope = dictionaryScope;
                                pairScope.lineScope = excludedFilter;
                                pairScope.bgdScope = groupContext;
                                pairScope.exportScope = exportScope;
                                foreach (KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> quantityGroup in singleGroups.OrderBy(kv => GetFirstPrice(kv)))
                                {
                                    pairScope.bgdGroupWithTotal = quantityGroup;
                                    // Among the fp name groups accepted by MatchesKeyName, only
                                    // the one with the lowest GetFirstInvoiceCode is used in this
                                    // quantity pass.
                                    IOrderedEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>> fpGroups = fpByName.Where(pairScope.MatchesKeyName).OrderBy(kv => GetFirstInvoiceCode(kv));
                                    if (fpGroups != null && fpGroups.Count() > 0)
                                    {
                                        ObservableCollection<NewMatchingFpModel> firstFpGroup = fpGroups.First().Value;
                                        FpGroupScope fpGroupScope = new FpGroupScope();
                                        fpGroupScope.pairScope = pairScope;
                                        fpGroupScope.groupScope = dictionaryScope;
                                        fpGroupScope.lineMatchScope = excludedFilter;
                                        fpGroupScope.bgdMatchScope = groupContext;
                                        fpGroupScope.exportMatchScope = exportScope;
                                        foreach (NewMatchingBgdModel bgd in pairScope.bgdGroupWithTotal.Value)
                                        {
                                            fpGroupScope.bgdItem = bgd;
                                            // Lines of that first fp group that
                                            // IsUnmatchedQuantityEqual accepts for the current bgd
                                            // are applied with the 17286 string.
                                            IEnumerable<NewMatchingFpModel> matched = firstFpGroup.Where(fpGroupScope.IsUnmatchedQuantityEqual);
                                            if (matched != null && matched.Count() > 0)
                                            {
                                                ApplyMatchingDocuments(fpGroupScope.bgdItem, matched, null, CryptoHelper.DecryptResourceString(17286), invoices);
                                            }
                                        }
                                    }

                                    // Only the first fp name group accepted by FpAndBgdTotalsEqual
                                    // feeds the catch-all pass. When none is accepted, the
                                    // bucket's records get no catch-all match.
                                    IEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>> equalGroups = fpByName.Where(dictionaryScope.FpAndBgdTotalsEqual);
                                    if (equalGroups != null && equalGroups.Count() > 0)
                                    {
                                        ObservableCollection<NewMatchingFpModel> equalFps = equalGroups.First().Value;
                                        foreach (NewMatchingBgdModel bgd in pairScope.bgdGroupWithTotal.Value)
                                        {
                                            if (!bgd.iszdpp)
                                            {
                                                ApplyMatchingDocuments(bgd, equalFps, null, CryptoHelper.DecryptResourceString(17428), invoices);
                                            }
                                        }
                                    }

                                    // This error pass adds an entry for each uncovered non-iszdpp
                                    // bgd without looking in ZdpdErrorData first. The spxhChecker
                                    // pass after both bucket kinds does look before adding.
                                    BgdErrorScope errorScope = new BgdErrorScope();
                                    errorScope.keyNameScope = pairScope;
                                    errorScope.groupScope = dictionaryScope;
                                    errorScope.lineScope = excludedFilter;
                                    errorScope.bgdScope = groupContext;
                                    errorScope.exportScope = exportScope;
                                    foreach (NewMatchingBgdModel bgd in pairScope.bgdGroupWithTotal.Value)
                                    {
                                        errorScope.bgdItem = bgd;
                                        if (!CollectionNew.Where(errorScope.MatchesBgdAndSpxh).Any() && !errorScope.bgdItem.iszdpp)
                                        {
                                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                                            error.Bgd = errorScope.bgdItem;
                                            error.ErrorReason = CryptoHelper.DecryptResourceString(17236);
                                            ZdpdErrorData.Add(error);
                                        }
                                    }
                                }
                            }

                            // Buckets accepted by HasMultipleGroupItems are handled after all
                            // single buckets of the same name group.
                            IEnumerable<KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>>> multiGroups = bgdByQuantity.Where(kv => HasMultipleGroupItems(kv));
                            if (multiGroups != null && multiGroups.Count() > 0)
                            {
                                KeyGroupScope keyGroupScope = new KeyGroupScope();
                                keyGroupScope.groupScope = dictionaryScope;
                                keyGroupScope.lineScope = excludedFilter;
                                keyGroupScope.bgdScope = groupContext;
                                keyGroupScope.exportScope = exportScope;
                                foreach (KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> quantityGroup in multiGroups)
                                {
                                    keyGroupScope.totalWithBgdGroup = quantityGroup;
                                    FpMatchScope fpMatchScope = new FpMatchScope();
                                    fpMatchScope.totalNameScope = keyGroupScope;
                                    fpMatchScope.groupScope = dictionaryScope;
                                    fpMatchScope.lineScope = excludedFilter;
                                    fpMatchScope.bgdScope = groupContext;
                                    fpMatchScope.exportScope = exportScope;
                                    // Records are visited in ascending ReadFpTotal order, and the
                                    // fp group is chosen again for each record. From the groups
                                    // accepted by MatchesTotalAndName, the one with the lowest
                                    // GetFirstFpPrice is taken.
                                    foreach (NewMatchingBgdModel bgd in keyGroupScope.totalWithBgdGroup.Value.OrderBy(item => ReadFpTotal(item)))
                                    {
                                        fpMatchScope.bgdItem = bgd;
                                        IEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>> nameGroups = fpByName.Where(keyGroupScope.MatchesTotalAndName);
                                        if (nameGroups != null && nameGroups.Count() > 0)
                                        {
                                            ObservableCollection<NewMatchingFpModel> fpGroup = nameGroups.OrderBy(kv => GetFirstFpPrice(kv)).First().Value;
                                            IEnumerable<NewMatchingFpModel> matched = fpGroup.Where(fpMatchScope.IsUnflaggedQuantityEqual);
                                            if (matched != null && matched.Count() > 0)
                                            {
                                                // Accepted lines are passed in ascending
                                                // ReadFpNetValue order, so ApplyMatchingDocuments
                                                // receives the smallest first.
                                                ApplyMatchingDocuments(fpMatchScope.bgdItem, matched.OrderBy(fp => ReadFpNetValue(fp)), null, CryptoHelper.DecryptResourceString(17286), invoices);
                                            }
                                        }
                                    }

                                    // The first fp name group accepted by FpAndBgdTotalsMatch
                                    // feeds the catch-all pass. Records go in ascending
                                    // ReadFpGrossValue order and are offered lines in ascending
                                    // ReadFpTaxValue order.
                                    IEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingFpModel>>> totalGroups = fpByName.Where(dictionaryScope.FpAndBgdTotalsMatch);
                                    if (totalGroups != null && totalGroups.Count() > 0)
                                    {
                                        ObservableCollection<NewMatchingFpModel> totalFps = totalGroups.First().Value;
                                        foreach (NewMatchingBgdModel bgd in keyGroupScope.totalWithBgdGroup.Value.OrderBy(item => ReadFpGrossValue(item)))
                                        {
                                            if (!bgd.iszdpp)
                                            {
                                                ApplyMatchingDocuments(bgd, totalFps.OrderBy(fp => ReadFpTaxValue(fp)), null, CryptoHelper.DecryptResourceString(17428), invoices);
                                            }
                                        }
                                    }
                                }
                            }

                            // The final error pass covers the whole name group, both bucket kinds
                            // included. It checks CollectionNew with MatchesBgdSpxhFirst and
                            // ZdpdErrorData with MatchesBgdSpxhSecond before adding a 17236 entry.
                            BgdSpxhMatchChecker spxhChecker = new BgdSpxhMatchChecker();
                            spxhChecker.groupScope = dictionaryScope;
                            spxhChecker.lineScope = excludedFilter;
                            spxhChecker.bgdScope = groupContext;
                            spxhChecker.exportScope = exportScope;
                            foreach (NewMatchingBgdModel bgd in dictionaryScope.BgdGroup.Value)
                            {
                                spxhChecker.bgdItem = bgd;
                                if (!CollectionNew.Where(spxhChecker.MatchesBgdSpxhFirst).Any() && !spxhChecker.bgdItem.iszdpp)
                                {
                                    if (!ZdpdErrorData.Where(spxhChecker.MatchesBgdSpxhSecond).Any())
                                    {
                                        MatchingModifyNewModel error = new MatchingModifyNewModel();
                                        error.Bgd = spxhChecker.bgdItem;
                                        error.ErrorReason = CryptoHelper.DecryptResourceString(17236);
                                        ZdpdErrorData.Add(error);
                                    }
                                }
                            }
                        }
                        // All name groups of this bgd group are done here, so the keyed route
                        // below does not also run for it.
                        continue;
                    }

                    // Here every name group total is distinct, so each bgd name group is paired
                    // with at most one fp name group by total.
                    KeyedGroupScope keyedScope = new KeyedGroupScope();
                    keyedScope.Context = excludedFilter;
                    keyedScope.BgdGroup = groupContext;
                    keyedScope.FpGroup = exportScope;
                    foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> nameGroup in bgdByName)
                    {
                        keyedScope.BgdEntry = nameGroup;
                        // When no invoice group has the same total as this name group, its lines
                        // stay unlinked and are recorded below. This branch is only reached when
                        // all declaration group totals are distinct.
                        ObservableCollection<NewMatchingFpModel> fpLines = fpByName.Where(keyedScope.AreGroupTotalsEqual).Select(kv => kv.Value).FirstOrDefault() ?? new ObservableCollection<NewMatchingFpModel>();

                        // fpKeyScope refers back to keyedScope, so IsUnmatchedInvoice can read
                        // both the current BgdEntry and the current Bgd.
                        FpKeyScope fpKeyScope = new FpKeyScope();
                        fpKeyScope.Group = keyedScope;
                        fpKeyScope.Context = excludedFilter;
                        fpKeyScope.BgdGroup = groupContext;
                        fpKeyScope.FpGroup = exportScope;
                        foreach (NewMatchingBgdModel bgd in keyedScope.BgdEntry.Value)
                        {
                            fpKeyScope.Bgd = bgd;
                            IEnumerable<NewMatchingFpModel> matched = fpLines.Where(fpKeyScope.IsUnmatchedInvoice);
                            if (matched != null && matched.Count() > 0)
                            {
                                ApplyMatchingDocuments(fpKeyScope.Bgd, matched, null, CryptoHelper.DecryptResourceString(17286), invoices);
                            }
                        }

                        foreach (NewMatchingBgdModel bgd in keyedScope.BgdEntry.Value)
                        {
                            // The Count check keeps an empty fpLines out of
                            // ApplyMatchingDocuments; with no paired fp group, the quantity pass
                            // above finds nothing either.
                            if (!bgd.iszdpp && fpLines.Count > 0)
                            {
                                ApplyMatchingDocuments(bgd, fpLines, null, CryptoHelper.DecryptResourceString(17428), invoices);
                            }
                        }

                        // The error pass for this name group runs after both of its matching
                        // passes. It consults ZdpdErrorData through MatchesModifyRecord before
                        // adding.
                        ModifyRecordMatcher recordMatcher = new ModifyRecordMatcher();
                        recordMatcher.Group = keyedScope;
                        recordMatcher.Context = excludedFilter;
                        recordMatcher.BgdGroup = groupContext;
                        recordMatcher.FpGroup = exportScope;
                        foreach (NewMatchingBgdModel bgd in keyedScope.BgdEntry.Value)
                        {
                            recordMatcher.Bgd = bgd;
                            if (!CollectionNew.Where(recordMatcher.MatchesModifyModel).Any() && !recordMatcher.Bgd.iszdpp)
                            {
                                if (!ZdpdErrorData.Where(recordMatcher.MatchesModifyRecord).Any())
                                {
                                    MatchingModifyNewModel error = new MatchingModifyNewModel();
                                    error.Bgd = recordMatcher.Bgd;
                                    error.ErrorReason = CryptoHelper.DecryptResourceString(17236);
                                    ZdpdErrorData.Add(error);
                                }
                            }
                        }
                    }
                    continue;
                }

                // Route three goes on only with more than one bgd name group against exactly one
                // fp name group. For example, 1 against 2 or 4 against 2 ends here with no error
                // entries.
                if (bgdByName.Count <= 1 || fpByName.Count != 1)
                {
                    continue;
                }

                // With a single fp name group, every candidate line is pooled, as in route one.
                ObservableCollection<NewMatchingFpModel> singleGroupLines = new ObservableCollection<NewMatchingFpModel>();
                foreach (NewMatchingFpModel fp in groupContext.Candidates)
                {
                    foreach (NewMatchingFpModel line in fp.VatInvoiceDz)
                    {
                        singleGroupLines.Add(line);
                    }
                }

                // The same three passes as route one follow: the MatchesBgdLine quantity pass with
                // 17286, then the catch-all for non-iszdpp records with 17428.
                FpListScope fpListScope = new FpListScope();
                fpListScope.Context = excludedFilter;
                fpListScope.BgdGroup = groupContext;
                fpListScope.FpGroup = exportScope;
                foreach (NewMatchingBgdModel bgd in bgdItems)
                {
                    fpListScope.Bgd = bgd;
                    IEnumerable<NewMatchingFpModel> matched = singleGroupLines.Where(fpListScope.MatchesBgdLine);
                    if (matched != null && matched.Count() > 0)
                    {
                        ApplyMatchingDocuments(fpListScope.Bgd, matched, null, CryptoHelper.DecryptResourceString(17286), invoices);
                    }
                }

                foreach (NewMatchingBgdModel bgd in bgdItems)
                {
                    if (!bgd.iszdpp)
                    {
                        ApplyMatchingDocuments(bgd, singleGroupLines, null, CryptoHelper.DecryptResourceString(17428), invoices);
                    }
                }

                // This error pass runs after both matching passes. It adds a 17236 entry only when
                // MatchesModifyModel finds nothing in CollectionNew and MatchesModifyRecord finds
                // nothing in ZdpdErrorData.
                ExportBgdScope exportBgdScope = new ExportBgdScope();
                exportBgdScope.Context = excludedFilter;
                exportBgdScope.BgdGroup = groupContext;
                exportBgdScope.FpGroup = exportScope;
                foreach (NewMatchingBgdModel bgd in bgdItems)
                {
                    exportBgdScope.Bgd = bgd;
                    if (!CollectionNew.Where(exportBgdScope.MatchesModifyModel).Any() && !exportBgdScope.Bgd.iszdpp)
                    {
                        if (!ZdpdErrorData.Where(exportBgdScope.MatchesModifyRecord).Any())
                        {
                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                            error.Bgd = exportBgdScope.Bgd;
                            error.ErrorReason = CryptoHelper.DecryptResourceString(17236);
                            ZdpdErrorData.Add(error);
                        }
                    }
                }
            }
        }
    }
}
