/*
 * Matches export declaration lines against VAT invoices in stages and records the outcome on the
 * view model. After eligibility checks that can end the run early, lines accepted by IsNotTypeCode
 * go through a zero-declaration, a document and a document-code section. Lines accepted by
 * IsStatusCodeMatch go through an other-declaration and an other-kind section. Each section groups
 * lines in a shared dictionary, builds text keys from goods sequence, name, quantity and unit,
 * filters invoices through small filter objects that share one MatchContext, and calls
 * ApplyMatchingDocuments or FormMergerBinding. Between steps, invoice details take their parent's
 * matched flag. Each section ends by rebuilding bgdKeys from CollectionNew, then marking its lines
 * matched or adding them to ZdpdErrorData with a reason.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配置表单页面ViewModel
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// 报关单与发票自动匹配
        /// </summary>
        private void RunMatchingDocuments()
        {
            // The context object is shared by every filter closure below, so each filter sees the
            // current BgdItems set and this view model through it.
            MatchContext context = new MatchContext();
            context.Owner = this;
            // bgdKeys lives for the whole run and only grows. A line counts as matched if any
            // section, not only its own, left a CollectionNew record with its declaration number
            // and goods sequence.
            List<string> bgdKeys = new List<string>();
            // BgdItems is a lazy query over BgdCollectionNew; every Count() or Where() below
            // re-runs the predicates against the live collection, so flags set during matching
            // change what later queries return.
            context.BgdItems = BgdCollectionNew.Where(IsEligibleBgdModel);
            // With no eligible declaration lines the run stops and only clears isHaveBgdData;
            // nothing else is touched.
            if (context.BgdItems == null || context.BgdItems.Count() < 1)
            {
                isHaveBgdData = false;
                return;
            }
            // Any line that satisfies IsDeclarationYearMatch aborts the whole run before any
            // matching, signalled through isHaveDifferenceYearBgd.
            if (context.BgdItems.Where(IsDeclarationYearMatch).Any())
            {
                isHaveDifferenceYearBgd = false;
                return;
            }
            // Narrows to lines whose key is present in BgdExportCollection; an empty result stops
            // the run and clears isHaveImportBgdData.
            context.BgdItems = context.BgdItems.Where(IsKeyInExportCollection);
            if (context.BgdItems == null || context.BgdItems.Count() < 1)
            {
                isHaveImportBgdData = false;
                return;
            }
            // Declaration numbers in BgdExportCollection that context.IsNewBgdNo accepts are
            // exported and the user is shown a flyout before matching continues.
            IEnumerable<string> newBgdNos = BgdExportCollection.Where(context.IsNewBgdNo);
            if (newBgdNos != null && newBgdNos.Count() > 0)
            {
                // Without an export path the run is treated as cancelled: ExportCannelBool is set
                // and the method returns before any matching.
                if (IsNullOrEmptyString(GetDataExportPath()))
                {
                    ExportCannelBool = true;
                    return;
                }
                ExportStringList(newBgdNos);
                // The flyout is opened on the UI dispatcher while this thread blocks on autoEvent,
                // so the method must run off the UI thread or it will wait forever.
                InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(OpenExportResultFlyOut), new object[0]);
                WaitForHandle(autoEvent);
            }
            // ExportCannelBool may be set by the flyout while this thread waits, so it is checked
            // again after the wait as well as on the no-path branch.
            if (ExportCannelBool)
            {
                return;
            }
            // ddpdCount is the number of declaration lines to be matched; it is shown with
            // ypdCount in the progress text.
            ddpdCount = context.BgdItems.Count();
            LoadText = FormatStringWithTwo(GetResourceString(16362), ypdCount, ddpdCount);
            // One dictionary serves every section and pass: each regrouping calls Clear first, and
            // FormMergerBinding receives whatever grouping was built last.
            Dictionary<string, ObservableCollection<NewMatchingBgdModel>> groups = new Dictionary<string, ObservableCollection<NewMatchingBgdModel>>();
            // Invoices are taken once for all sections; with none available the run stops and
            // clears isHaveFpData, so no declaration is flagged as unmatched in that case.
            IEnumerable<NewMatchingFpModel> fpItems = FpCollectionNew.Where(HasUnmatchedVatInvoice);
            if (fpItems == null || fpItems.Count() < 1)
            {
                isHaveFpData = false;
                return;
            }
            // The later sections draw from context.BgdItems again rather than from this subset, so
            // a line can take part in both places if IsStatusCodeMatch also accepts it.
            IEnumerable<NewMatchingBgdModel> exportBgds = context.BgdItems.Where(IsNotTypeCode);
            // duplicateKeys collects group keys that matched more than one invoice; it is shared
            // across the zero-declaration, document and document-code sections so later error
            // classification can tell "ambiguous" from "not found".
            List<string> duplicateKeys = new List<string>();
            // When exportBgds is empty, all three export sections are skipped and control goes
            // straight to the other-declaration sections.
            if (exportBgds != null && exportBgds.Count() > 0)
            {
                #region 零申报企业
                // Zero-declaration lines are grouped by declaration number so that a single
                // invoice match is applied to every line of the same declaration.
                IEnumerable<NewMatchingBgdModel> zdpdBgds = exportBgds.Where(IsNotDocumentKind);
                // The document and document-code sections take their own subsets of exportBgds
                // through IsDocumentKindMatched and IsTypeCodeMatch.
                if (zdpdBgds != null && zdpdBgds.Count() > 0)
                {
                    groups.Clear();
                    foreach (NewMatchingBgdModel bgd in zdpdBgds)
                    {
                        // The cast and the dictionary both need a string declaration number. A
                        // null number makes the dictionary throw, and this method does not catch
                        // it.
                        string bgdNo = (string)GetCustomsExportBgdNo(bgd);
                        // Grouping keeps first-seen order within each declaration number; a
                        // dictionary key is added only once.
                        if (!groups.Keys.Contains(bgdNo))
                        {
                            groups.Add(bgdNo, new ObservableCollection<NewMatchingBgdModel> { bgd });
                        }
                        else
                        {
                            groups[bgdNo].Add(bgd);
                        }
                    }
                    // zdpdFps is lazy, so each Count, Where or foreach reruns
                    // IsEligibleZdpdCompany against the invoices as they are at that moment.
                    IEnumerable<NewMatchingFpModel> zdpdFps = fpItems.Where(IsEligibleZdpdCompany);
                    if (zdpdFps != null && zdpdFps.Count() > 0)
                    {
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in groups)
                        {
                            // One key per line, built from goods sequence, normalised goods name,
                            // quantity and unit; Dictionary.Add throws if two lines in a
                            // declaration produce the same key.
                            Dictionary<string, bool> keyFlags = new Dictionary<string, bool>();
                            // keyFlags is rebuilt for each declaration, so a key matched in one
                            // declaration does not block the same key in another.
                            foreach (NewMatchingBgdModel bgd in group.Value)
                            {
                                string spxh = (string)ConvertSpxh(GetExportSpxh(bgd));
                                // The unit equal to resource 14368 decides which quantity/unit
                                // pair forms the key; checked in the order first legal unit,
                                // declared unit, second legal unit, and the first legal pair is
                                // the fallback when none is equal.
                                if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { spxh, NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                }
                                else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { spxh, NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) }), false);
                                }
                                else if (AreStringsEqual(GetExportFd2Unit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { spxh, NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) }), false);
                                }
                                else
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { spxh, NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                }
                            }
                            ExportKeyFilter exportFilter = new ExportKeyFilter();
                            // One ExportKeyFilter serves every key of the group. It reaches the
                            // shared context through BgdFilter, and SearchText is changed for each
                            // key.
                            exportFilter.BgdFilter = context;
                            // Keys are copied to an array so ApplyMatchingDocuments can update
                            // keyFlags while the keys are enumerated.
                            foreach (string key in keyFlags.Keys.ToArray())
                            {
                                // SearchText must stay fixed until matched below is fully
                                // consumed. matched is a lazy Where over this filter, and Count
                                // and ToList each rerun the predicate with the current SearchText.
                                exportFilter.SearchText = key;
                                // A flag already set to true means the key was matched earlier in
                                // this group and is skipped.
                                if (!keyFlags[exportFilter.SearchText])
                                {
                                    IEnumerable<NewMatchingFpModel> matched = zdpdFps.Where(exportFilter.MatchesNoteFilter);
                                    // Only exactly one matching invoice is applied here; zero is
                                    // skipped by the outer check and more than one by the inner
                                    // one, and duplicates are not recorded in this pass.
                                    if (matched == null || matched.Count() >= 1)
                                    {
                                        if (matched == null || matched.Count() <= 1)
                                        {
                                            // One unambiguous match goes to every line of the
                                            // declaration whose GetExportIsZdpp is false at that
                                            // moment, not just to the line whose key found it. For
                                            // example, in a three-line declaration where only the
                                            // second key finds an invoice, that invoice is offered
                                            // to all three lines.
                                            foreach (NewMatchingBgdModel bgd in group.Value)
                                            {
                                                // Lines already marked as matched are left alone so
                                                // an earlier match is not overwritten.
                                                if (!GetExportIsZdpp(bgd))
                                                {
                                                    // matched is enumerated again for each line. If
                                                    // applying to one line changes what
                                                    // MatchesNoteFilter or IsEligibleZdpdCompany accept,
                                                    // later lines of the group can receive a different
                                                    // list.
                                                    ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.ToList()), keyFlags, GetResourceString(16498), null);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // An invoice detail is marked matched when its parent invoice reports a
                        // match, so later passes exclude it; this repeats after every matching
                        // step that could change the parents.
                        foreach (NewMatchingFpModel fpItem in zdpdFps)
                        {
                            // The details in VatInvoiceDz take the matched state of their header
                            // fpItem. This loop only sets the flag to true and never clears it.
                            foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                            {
                                if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                                {
                                    SetInvoiceIszdpp(invoice, true);
                                }
                            }
                        }
                        // The second pass works only on export lines still accepted by
                        // IsNotNullObject, regrouped by declaration number, and matches by invoice
                        // key suffix.
                        IEnumerable<NewMatchingBgdModel> remainBgds = exportBgds.Where(IsNotNullObject);
                        if (remainBgds != null && remainBgds.Count() > 0)
                        {
                            // Clearing drops the first-pass grouping. From here on, groups holds
                            // the regrouped remaining lines, which is what FormMergerBinding later
                            // receives if this pass runs.
                            groups.Clear();
                            foreach (NewMatchingBgdModel bgd in remainBgds)
                            {
                                string bgdNo = (string)GetCustomsExportBgdNo(bgd);
                                if (!groups.Keys.Contains(bgdNo))
                                {
                                    groups.Add(bgdNo, new ObservableCollection<NewMatchingBgdModel> { bgd });
                                }
                                else
                                {
                                    groups[bgdNo].Add(bgd);
                                }
                            }
                            // Only zero-declaration invoices accepted by IsFirstInvoiceNotBlank
                            // take part in the suffix pass, and the query is evaluated again for
                            // every key.
                            IEnumerable<NewMatchingFpModel> invoiceFps = zdpdFps.Where(IsFirstInvoiceNotBlank);
                            if (invoiceFps != null && invoiceFps.Count() > 0)
                            {
                                foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in groups)
                                {
                                    Dictionary<string, bool> keyFlags = new Dictionary<string, bool>();
                                    foreach (NewMatchingBgdModel bgd in group.Value)
                                    {
                                        // Unlike the first pass, the raw goods sequence is used
                                        // here without ConvertSpxh, so keys differ in form from
                                        // the first pass.
                                        if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                                        {
                                            keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                        }
                                        else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                                        {
                                            keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) }), false);
                                        }
                                        else if (AreStringsEqual(GetExportFd2Unit(bgd), GetResourceString(14368)))
                                        {
                                            keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) }), false);
                                        }
                                        else
                                        {
                                            keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                        }
                                    }
                                    FpKeyFilter fpFilter = new FpKeyFilter();
                                    // FpKeyFilter reaches the shared context through BgdContext
                                    // and reads SuffixText lazily, like the first-pass filter, so
                                    // SuffixText must not change while matched is in use.
                                    fpFilter.BgdContext = context;
                                    foreach (string key in keyFlags.Keys.ToArray())
                                    {
                                        fpFilter.SuffixText = key;
                                        if (!keyFlags[fpFilter.SuffixText])
                                        {
                                            IEnumerable<NewMatchingFpModel> matched = invoiceFps.Where(fpFilter.MatchesKeySuffix);
                                            if (matched == null || matched.Count() >= 1)
                                            {
                                                // More than one invoice for a key is ambiguous: the
                                                // declaration number plus key is remembered in
                                                // duplicateKeys and no match is applied.
                                                if (matched != null && matched.Count() > 1)
                                                {
                                                    // The stored form is the group's declaration number
                                                    // combined through ConcatStrings with the key text.
                                                    // The classification at the end of the section
                                                    // rebuilds this form to tell ambiguous lines from
                                                    // ones not found.
                                                    if (!duplicateKeys.Contains((string)ConcatStrings(group.Key, fpFilter.SuffixText)))
                                                    {
                                                        duplicateKeys.Add((string)ConcatStrings(group.Key, fpFilter.SuffixText));
                                                    }
                                                }
                                                else
                                                {
                                                    // As in the first pass, one unambiguous invoice goes
                                                    // to every unmatched line of the declaration, tagged
                                                    // here with resource 16516 instead of 16498.
                                                    foreach (NewMatchingBgdModel bgd in group.Value)
                                                    {
                                                        if (!GetExportIsZdpp(bgd))
                                                        {
                                                            ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.ToList()), keyFlags, GetResourceString(16516), null);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        foreach (NewMatchingFpModel fpItem in zdpdFps)
                        {
                            foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                            {
                                if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                                {
                                    SetInvoiceIszdpp(invoice, true);
                                }
                            }
                        }
                        // Lines left over after both key passes are matched in batch against all
                        // zero-declaration invoices, using the last grouping built in this
                        // section.
                        IEnumerable<NewMatchingBgdModel> batchBgds = zdpdBgds.Where(IsNotNullPayload);
                        if (batchBgds != null && batchBgds.Count() > 0)
                        {
                            // FormMergerBinding receives new collections holding the same line and
                            // invoice items. groups holds the second-pass grouping if that pass
                            // ran and the first-pass grouping otherwise; both are keyed by
                            // declaration number.
                            FormMergerBinding(new ObservableCollection<NewMatchingBgdModel>(batchBgds.ToList()), new ObservableCollection<NewMatchingFpModel>(zdpdFps.ToList()), groups, GetResourceString(16524));
                        }
                        foreach (NewMatchingFpModel fpItem in zdpdFps)
                        {
                            foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                            {
                                if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                                {
                                    SetInvoiceIszdpp(invoice, true);
                                }
                            }
                        }
                        // bgdKeys is rebuilt from CollectionNew as declaration number plus goods
                        // sequence; it holds every line that has a match record so far, from any
                        // section.
                        foreach (MatchingModifyNewModel modify in CollectionNew)
                        {
                            // GetBgd gives the declaration line of a match record. Records already
                            // present are skipped, so rebuilding again in later sections only adds
                            // records created since.
                            string key = (string)ConcatStrings(GetCustomsExportBgdNo(GetBgd(modify)), GetExportSpxh(GetBgd(modify)));
                            if (!bgdKeys.Contains(key))
                            {
                                bgdKeys.Add(key);
                            }
                        }
                        // checkBgds queries zdpdBgds again after all matching, so IsNotNullRecord
                        // sees the state the passes above left behind.
                        IEnumerable<NewMatchingBgdModel> checkBgds = zdpdBgds.Where(IsNotNullRecord);
                        foreach (NewMatchingBgdModel bgd in checkBgds)
                        {
                            // Lines with a match record are flagged matched; others get a reason:
                            // ambiguous if a duplicate key was recorded for them, otherwise not
                            // found.
                            if (bgdKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), GetExportSpxh(bgd))))
                            {
                                // A line is flagged even if its record came from another section,
                                // because bgdKeys is shared across the run.
                                SetCustomsExportIszdpp(bgd, true);
                            }
                            else if (duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) })))
                                || duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) })))
                                || duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }))))
                            {
                                MatchingModifyNewModel error = new MatchingModifyNewModel();
                                SetModifyBgd(error, bgd);
                                SetModifyErrorReason(error, GetResourceString(16534));
                                // Each unmatched line adds its own record, so a declaration with
                                // several unmatched lines contributes several entries to
                                // ZdpdErrorData.
                                ZdpdErrorData.Add(error);
                            }
                            else
                            {
                                MatchingModifyNewModel error = new MatchingModifyNewModel();
                                SetModifyBgd(error, bgd);
                                SetModifyErrorReason(error, GetResourceString(16566));
                                ZdpdErrorData.Add(error);
                            }
                        }
                    }
                }
                #endregion

                #region 单证匹配
                // Document-matched lines are grouped by declaration number, like the
                // zero-declaration section, but their keys start with the declaration number
                // instead of the goods sequence.
                IEnumerable<NewMatchingBgdModel> documentBgds = exportBgds.Where(IsDocumentKindMatched);
                if (documentBgds != null && documentBgds.Count() > 0)
                {
                    groups.Clear();
                    foreach (NewMatchingBgdModel bgd in documentBgds)
                    {
                        string bgdNo = (string)GetCustomsExportBgdNo(bgd);
                        if (!groups.Keys.Contains(bgdNo))
                        {
                            groups.Add(bgdNo, new ObservableCollection<NewMatchingBgdModel> { bgd });
                        }
                        else
                        {
                            groups[bgdNo].Add(bgd);
                        }
                    }
                    // Document invoices come from the same fpItems set, so invoices flagged by the
                    // zero-declaration section are seen here with those flags.
                    IEnumerable<NewMatchingFpModel> documentFps = fpItems.Where(IsEligibleDocumentForMatch);
                    if (documentFps != null && documentFps.Count() > 0)
                    {
                        // One GroupFilter serves all groups. GroupEntry is set for each group
                        // before any query of that group runs, and the key filters built below are
                        // given this same filter object.
                        GroupFilter groupFilter = new GroupFilter();
                        groupFilter.GroupBgdFilter = context;
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in groups)
                        {
                            groupFilter.GroupEntry = group;
                            Dictionary<string, bool> keyFlags = new Dictionary<string, bool>();
                            foreach (NewMatchingBgdModel bgd in groupFilter.GroupEntry.Value)
                            {
                                if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                                {
                                    // Document keys begin with the declaration number. For
                                    // example, two lines of one declaration with different goods
                                    // names get two keys that share that prefix.
                                    keyFlags.Add((string)ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                }
                                else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) }), false);
                                }
                                else if (AreStringsEqual(GetExportFd2Unit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) }), false);
                                }
                                else
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                }
                            }
                            // Invoices tied to this declaration group are tried first; only when
                            // none exist is the whole document invoice set searched by key suffix.
                            IEnumerable<NewMatchingFpModel> groupFps = documentFps.Where(groupFilter.MatchesGroupKey);
                            if (groupFps != null && groupFps.Count() > 0)
                            {
                                // A new BgdKeyFilter is made for each group. It combines the group
                                // filter and the shared context, and SubstringText changes for
                                // each key.
                                BgdKeyFilter keyFilter = new BgdKeyFilter();
                                keyFilter.GroupMatcher = groupFilter;
                                keyFilter.BgdSource = context;
                                foreach (string key in keyFlags.Keys.ToArray())
                                {
                                    keyFilter.SubstringText = key;
                                    if (!keyFlags[keyFilter.SubstringText])
                                    {
                                        // Only the invoices that MatchesGroupKey accepted for this
                                        // group are searched in this branch.
                                        IEnumerable<NewMatchingFpModel> matched = groupFps.Where(keyFilter.MatchesSubstringFilter);
                                        if (matched == null || matched.Count() >= 1)
                                        {
                                            if (matched != null && matched.Count() > 1)
                                            {
                                                if (!duplicateKeys.Contains((string)ConcatStrings(groupFilter.GroupEntry.Key, keyFilter.SubstringText)))
                                                {
                                                    duplicateKeys.Add((string)ConcatStrings(groupFilter.GroupEntry.Key, keyFilter.SubstringText));
                                                }
                                            }
                                            else
                                            {
                                                foreach (NewMatchingBgdModel bgd in groupFilter.GroupEntry.Value)
                                                {
                                                    if (!GetExportIsZdpp(bgd))
                                                    {
                                                        // Both branches tag a match with resource 16598, so
                                                        // a match found among the group's own invoices is
                                                        // recorded the same way as one found in the wider
                                                        // search.
                                                        ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.ToList()), keyFlags, GetResourceString(16598), null);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ImportKeyFilter importFilter = new ImportKeyFilter();
                                importFilter.GroupKeyMatch = groupFilter;
                                importFilter.BgdSourceRef = context;
                                foreach (string key in keyFlags.Keys.ToArray())
                                {
                                    importFilter.TrailingText = key;
                                    if (!keyFlags[importFilter.TrailingText])
                                    {
                                        // The whole documentFps set is searched here because no
                                        // invoice passed MatchesGroupKey. The filter still reaches
                                        // the current group through GroupKeyMatch.
                                        IEnumerable<NewMatchingFpModel> matched = documentFps.Where(importFilter.MatchesTrailingFilter);
                                        if (matched == null || matched.Count() >= 1)
                                        {
                                            if (matched != null && matched.Count() > 1)
                                            {
                                                if (!duplicateKeys.Contains((string)ConcatStrings(groupFilter.GroupEntry.Key, importFilter.TrailingText)))
                                                {
                                                    duplicateKeys.Add((string)ConcatStrings(groupFilter.GroupEntry.Key, importFilter.TrailingText));
                                                }
                                            }
                                            else
                                            {
                                                foreach (NewMatchingBgdModel bgd in groupFilter.GroupEntry.Value)
                                                {
                                                    if (!GetExportIsZdpp(bgd))
                                                    {
                                                        ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.ToList()), keyFlags, GetResourceString(16598), null);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Invoice details are flagged from their parents before the batch step so
                    // already matched details are not offered again.
                    foreach (NewMatchingFpModel fpItem in documentFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                            {
                                SetInvoiceIszdpp(invoice, true);
                            }
                        }
                    }
                    // IsNotNullItem is evaluated after the flag propagation, and FormMergerBinding
                    // receives the document grouping that groups holds at this point.
                    IEnumerable<NewMatchingBgdModel> batchBgds = documentBgds.Where(IsNotNullItem);
                    if (batchBgds != null && batchBgds.Count() > 0)
                    {
                        FormMergerBinding(new ObservableCollection<NewMatchingBgdModel>(batchBgds.ToList()), new ObservableCollection<NewMatchingFpModel>(documentFps.ToList()), groups, GetResourceString(16618));
                    }
                    foreach (NewMatchingFpModel fpItem in documentFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                            {
                                SetInvoiceIszdpp(invoice, true);
                            }
                        }
                    }
                    foreach (MatchingModifyNewModel modify in CollectionNew)
                    {
                        string key = (string)ConcatStrings(GetCustomsExportBgdNo(GetBgd(modify)), GetExportSpxh(GetBgd(modify)));
                        if (!bgdKeys.Contains(key))
                        {
                            bgdKeys.Add(key);
                        }
                    }
                    IEnumerable<NewMatchingBgdModel> checkBgds = documentBgds.Where(IsNotNullEntry);
                    foreach (NewMatchingBgdModel bgd in checkBgds)
                    {
                        // As in the zero-declaration section, a match record from any section
                        // marks the line.
                        if (bgdKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), GetExportSpxh(bgd))))
                        {
                            SetCustomsExportIszdpp(bgd, true);
                        }
                        else if (duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) })))
                            || duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) })))
                            || duplicateKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }))))
                        {
                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                            SetModifyBgd(error, bgd);
                            SetModifyErrorReason(error, GetResourceString(16628));
                            // Document lines use their own reason resources, 16628 for ambiguous
                            // and 16674 for not found, so the error list shows which section
                            // rejected a line.
                            ZdpdErrorData.Add(error);
                        }
                        else
                        {
                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                            SetModifyBgd(error, bgd);
                            SetModifyErrorReason(error, GetResourceString(16674));
                            ZdpdErrorData.Add(error);
                        }
                    }
                }
                #endregion

                #region 单证代码匹配
                // Document-code lines match against flattened invoice details rather than invoice
                // headers.
                IEnumerable<NewMatchingBgdModel> codeBgds = exportBgds.Where(IsTypeCodeMatch);
                if (codeBgds != null && codeBgds.Count() > 0)
                {
                    // Document-code lines are grouped by declaration number, like the other export
                    // sections.
                    groups.Clear();
                    foreach (NewMatchingBgdModel bgd in codeBgds)
                    {
                        string bgdNo = (string)GetCustomsExportBgdNo(bgd);
                        if (!groups.Keys.Contains(bgdNo))
                        {
                            groups.Add(bgdNo, new ObservableCollection<NewMatchingBgdModel> { bgd });
                        }
                        else
                        {
                            groups[bgdNo].Add(bgd);
                        }
                    }
                    // pendingInvoices flattens the details of every accepted header. Matching here
                    // therefore works on details, and one header can contribute several of them.
                    IEnumerable<NewMatchingFpModel> pendingFps = fpItems.Where(IsNonStandardZdpdInvoice);
                    List<NewMatchingFpModel> pendingInvoices = new List<NewMatchingFpModel>();
                    foreach (NewMatchingFpModel fpItem in pendingFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            pendingInvoices.Add(invoice);
                        }
                    }
                    // With no details the key loop is skipped, but flag propagation, batch
                    // matching and classification still run for this section.
                    if (pendingInvoices != null && pendingInvoices.Count > 0)
                    {
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in groups)
                        {
                            Dictionary<string, bool> keyFlags = new Dictionary<string, bool>();
                            foreach (NewMatchingBgdModel bgd in group.Value)
                            {
                                // Here the unit test is inverted: the declared unit is used unless
                                // it equals resource 14368, then the first legal unit, else the
                                // second legal pair.
                                if (AreStringsNotEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                                {
                                    // For example, a line whose declared unit differs from
                                    // resource 14368 always keys on its declared pair, even if one
                                    // of its legal units equals that resource.
                                    keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) }), false);
                                }
                                else if (AreStringsNotEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) }), false);
                                }
                                else
                                {
                                    keyFlags.Add((string)ConcatValues(new object[] { GetExportSpxh(bgd), NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) }), false);
                                }
                            }
                            // CombinedNoteFilter reaches the shared context through BgdSourceItem
                            // and reads TrailingText lazily for each key.
                            CombinedNoteFilter noteFilter = new CombinedNoteFilter();
                            noteFilter.BgdSourceItem = context;
                            foreach (string key in keyFlags.Keys.ToArray())
                            {
                                noteFilter.TrailingText = key;
                                if (!keyFlags[noteFilter.TrailingText])
                                {
                                    IEnumerable<NewMatchingFpModel> matched = pendingInvoices.Where(noteFilter.MatchesCombinedFilter);
                                    // All matches are applied, including several at once; no
                                    // ambiguity is recorded in this section.
                                    if (matched == null || matched.Count() >= 1)
                                    {
                                        foreach (NewMatchingBgdModel bgd in group.Value)
                                        {
                                            if (!GetExportIsZdpp(bgd))
                                            {
                                                // matched holds details, so the line receives detail
                                                // items, tagged with resource 16720.
                                                ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.ToList()), keyFlags, GetResourceString(16720), null);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // pendingFps is enumerated again, so propagation runs over the headers that
                    // IsNonStandardZdpdInvoice accepts now, which can differ from those flattened
                    // earlier.
                    foreach (NewMatchingFpModel fpItem in pendingFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                            {
                                SetInvoiceIszdpp(invoice, true);
                            }
                        }
                    }
                    IEnumerable<NewMatchingBgdModel> batchBgds = codeBgds.Where(IsNotNullCandidate);
                    if (batchBgds != null && batchBgds.Count() > 0)
                    {
                        // FormMergerBinding receives the headers from pendingFps, not the
                        // flattened details used by the key loop.
                        FormMergerBinding(new ObservableCollection<NewMatchingBgdModel>(batchBgds.ToList()), new ObservableCollection<NewMatchingFpModel>(pendingFps.ToList()), groups, GetResourceString(16738));
                    }
                    foreach (MatchingModifyNewModel modify in CollectionNew)
                    {
                        string key = (string)ConcatStrings(GetCustomsExportBgdNo(GetBgd(modify)), GetExportSpxh(GetBgd(modify)));
                        if (!bgdKeys.Contains(key))
                        {
                            bgdKeys.Add(key);
                        }
                    }
                    IEnumerable<NewMatchingBgdModel> checkBgds = codeBgds.Where(IsNotNullSource);
                    foreach (NewMatchingBgdModel bgd in checkBgds)
                    {
                        if (bgdKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), GetExportSpxh(bgd))))
                        {
                            SetCustomsExportIszdpp(bgd, true);
                        }
                        else if (duplicateKeys.Contains((string)ConcatValues(new object[] { GetCustomsExportBgdNo(bgd), GetExportHgcmName(bgd), GetCustomsExportFdQnt(bgd), GetExportCjUnit(bgd) })))
                        {
                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                            SetModifyBgd(error, bgd);
                            SetModifyErrorReason(error, GetResourceString(16748));
                            ZdpdErrorData.Add(error);
                        }
                        else
                        {
                            MatchingModifyNewModel error = new MatchingModifyNewModel();
                            SetModifyBgd(error, bgd);
                            SetModifyErrorReason(error, GetResourceString(16772));
                            ZdpdErrorData.Add(error);
                        }
                    }
                }
                #endregion
            }

            #region 其他报关单
            // Lines passing IsStatusCodeMatch go on to the "other declaration" sections; none
            // stops the run, so the "other kind" section below is skipped too.
            IEnumerable<NewMatchingBgdModel> statusBgds = context.BgdItems.Where(IsStatusCodeMatch);
            if (statusBgds == null || statusBgds.Count() <= 0)
            {
                return;
            }
            // otherBgds takes the lines IsNotOtherKind accepts, and the final section takes the
            // IsOtherKindMatched lines, both from statusBgds.
            IEnumerable<NewMatchingBgdModel> otherBgds = statusBgds.Where(IsNotOtherKind);
            if (otherBgds != null && otherBgds.Count() > 0)
            {
                // Without eligible invoices this returns, skipping the unmatched-line report and
                // the "other kind" section.
                IEnumerable<NewMatchingFpModel> checkFps = fpItems.Where(IsEligibleForMatchCheck);
                if (checkFps == null || checkFps.Count() < 1)
                {
                    return;
                }
                // Grouping here is by line key, not by declaration number, so lines from different
                // declarations with the same sequence, name, quantity and unit share a group.
                groups.Clear();
                foreach (NewMatchingBgdModel bgd in otherBgds)
                {
                    // Lines are grouped by converted goods sequence, raw goods name, quantity and
                    // unit; only groups with one line are matched so each invoice maps to one
                    // line.
                    string spxh = (string)ConvertSpxh(GetExportSpxh(bgd));
                    string key;
                    if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                    {
                        key = (string)ConcatValues(new object[] { spxh, GetExportHgcmName(bgd), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) });
                    }
                    else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                    {
                        key = (string)ConcatValues(new object[] { spxh, GetExportHgcmName(bgd), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) });
                    }
                    else
                    {
                        // There is no separate fallback here: a line with no unit equal to
                        // resource 14368 keys on its second legal pair.
                        key = (string)ConcatValues(new object[] { spxh, GetExportHgcmName(bgd), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) });
                    }
                    if (!groups.Keys.Contains(key))
                    {
                        groups.Add(key, new ObservableCollection<NewMatchingBgdModel> { bgd });
                    }
                    else
                    {
                        groups[key].Add(bgd);
                    }
                }
                // singleGroups is a lazy view that is evaluated when the loop runs, after grouping
                // is complete. It is reassigned before it is used again on a rebuilt grouping.
                IEnumerable<KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>>> singleGroups = groups.Where(HasSingleBgdEntry);
                // standardFps drives the first two passes, and otherFps from IsNotStandardTypeCode
                // drives the contract-number passes further down.
                IEnumerable<NewMatchingFpModel> standardFps = checkFps.Where(IsStandardTypeCode);
                if (standardFps != null && standardFps.Count() > 0)
                {
                    // One GroupEntryFilter is reused, and GroupEntry changes for each group before
                    // matched is read.
                    GroupEntryFilter entryFilter = new GroupEntryFilter();
                    entryFilter.BgdSourceHolder = context;
                    foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in singleGroups)
                    {
                        entryFilter.GroupEntry = group;
                        IEnumerable<NewMatchingFpModel> matched = standardFps.Where(entryFilter.NoteContainsGroupKey);
                        // A single invoice is accepted only when the sum of its detail values
                        // equals one of the line's three quantities; e.g. details 40 and 60 match
                        // a line with quantity 100.
                        if (matched != null && matched.Count() == 1)
                        {
                            NewMatchingBgdModel firstBgd = entryFilter.GroupEntry.Value.First();
                            decimal amount = matched.First().VatInvoiceDz.Sum(GetValueAsDecimal);
                            if (IsDecimalEqual(GetCustomsExportCjQnt(firstBgd), amount) || IsDecimalEqual(GetCustomsExportFdQnt(firstBgd), amount) || IsDecimalEqual(GetExportFd2Qnt(firstBgd), amount))
                            {
                                // The invoice's details, not its header, are passed as the match,
                                // and keyFlags is null because this pass keeps no key set.
                                ApplyMatchingDocuments(entryFilter.GroupEntry.Value.First(), new ObservableCollection<NewMatchingFpModel>(matched.First().VatInvoiceDz), null, GetResourceString(16796), null);
                            }
                        }
                    }
                    foreach (NewMatchingFpModel fpItem in standardFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                            {
                                SetInvoiceIszdpp(invoice, true);
                            }
                        }
                    }
                    // Remaining lines are regrouped by goods sequence and name only; a match needs
                    // several invoices that all share one GetStringValue2 value.
                    IEnumerable<NewMatchingBgdModel> nameBgds = otherBgds.Where(IsNotNullOperand);
                    // nameBgds queries otherBgds again after the first pass, so IsNotNullOperand
                    // sees the state that pass left.
                    if (nameBgds != null && nameBgds.Count() > 0)
                    {
                        groups.Clear();
                        foreach (NewMatchingBgdModel bgd in nameBgds)
                        {
                            string spxh = (string)ConvertSpxh(GetExportSpxh(bgd));
                            // Sequence and name alone form the key, so lines that differ only in
                            // quantity or unit fall into one group.
                            string key = (string)ConcatStrings(spxh, GetExportHgcmName(bgd));
                            if (!groups.Keys.Contains(key))
                            {
                                groups.Add(key, new ObservableCollection<NewMatchingBgdModel> { bgd });
                            }
                            else
                            {
                                groups[key].Add(bgd);
                            }
                        }
                        singleGroups = groups.Where(HasSingleBgdEntryCount);
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in singleGroups)
                        {
                            // A new BgdItemState is made for each group, carrying the group's line
                            // and its converted goods sequence for MatchesBgdName.
                            BgdItemState nameFilter = new BgdItemState();
                            nameFilter.Context = context;
                            nameFilter.BgdModel = group.Value.First();
                            nameFilter.BgdNamePrefix = (string)ConvertSpxh(GetExportSpxh(nameFilter.BgdModel));
                            IEnumerable<NewMatchingFpModel> matched = standardFps.Where(nameFilter.MatchesBgdName);
                            if (matched == null)
                            {
                                continue;
                            }
                            if (matched.Count() <= 1)
                            {
                                continue;
                            }
                            // For example, three invoices that all give one GetStringValue2 value
                            // form a single group and are applied. Two invoices with different
                            // values form two groups, and the line is skipped.
                            if (matched.GroupBy(GetStringValue2).Count() != 1)
                            {
                                continue;
                            }
                            // All matched headers are passed together, unlike the first pass,
                            // which passed one invoice's details.
                            ApplyMatchingDocuments(group.Value.First(), new ObservableCollection<NewMatchingFpModel>(matched), null, GetResourceString(16796), null);
                        }
                    }
                    foreach (NewMatchingFpModel fpItem in standardFps)
                    {
                        foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                        {
                            if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                            {
                                SetInvoiceIszdpp(invoice, true);
                            }
                        }
                    }
                }
                // htBgds sits outside the standardFps branch, so the contract-number passes run
                // even when standardFps was empty.
                IEnumerable<NewMatchingBgdModel> htBgds = otherBgds.Where(IsNotNullMarker);
                if (htBgds != null && htBgds.Count() > 0)
                {
                    groups.Clear();
                    foreach (NewMatchingBgdModel bgd in htBgds)
                    {
                        string spxh = (string)ConvertSpxh(GetExportSpxh(bgd));
                        // The goods name is cut at the first occurrence of resource 14252 so text
                        // after that marker does not affect the key.
                        object goodsName = SubstringRange(GetExportHgcmName(bgd), 0, IndexOfText(GetExportHgcmName(bgd), GetResourceString(14252)));
                        string key;
                        if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                        {
                            key = (string)ConcatValues(new object[] { spxh, goodsName, GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd) });
                        }
                        else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                        {
                            key = (string)ConcatValues(new object[] { spxh, goodsName, GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd) });
                        }
                        else
                        {
                            key = (string)ConcatValues(new object[] { spxh, goodsName, GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd) });
                        }
                        if (!groups.Keys.Contains(key))
                        {
                            groups.Add(key, new ObservableCollection<NewMatchingBgdModel> { bgd });
                        }
                        else
                        {
                            groups[key].Add(bgd);
                        }
                    }
                    singleGroups = groups.Where(HasSingleBgdEntryAlt);
                    // With no invoices from IsNotStandardTypeCode, both contract-number passes are
                    // skipped and the lines go straight to classification.
                    IEnumerable<NewMatchingFpModel> otherFps = checkFps.Where(IsNotStandardTypeCode);
                    if (otherFps != null && otherFps.Count() > 0)
                    {
                        GroupKeyMatchClosure keyMatch = new GroupKeyMatchClosure();
                        keyMatch.Context = context;
                        foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in singleGroups)
                        {
                            keyMatch.GroupEntry = group;
                            IEnumerable<NewMatchingFpModel> matched = otherFps.Where(keyMatch.MatchesGroupKey);
                            if (matched != null && matched.Count() == 1)
                            {
                                NewMatchingBgdModel firstBgd = keyMatch.GroupEntry.Value.First();
                                // This uses the same quantity test as the standard pass, but sums
                                // the details through GetDecimalValueOf.
                                decimal amount = matched.First().VatInvoiceDz.Sum(GetDecimalValueOf);
                                if (IsDecimalEqual(GetCustomsExportCjQnt(firstBgd), amount) || IsDecimalEqual(GetCustomsExportFdQnt(firstBgd), amount) || IsDecimalEqual(GetExportFd2Qnt(firstBgd), amount))
                                {
                                    ApplyMatchingDocuments(keyMatch.GroupEntry.Value.First(), new ObservableCollection<NewMatchingFpModel>(matched.First().VatInvoiceDz), null, GetResourceString(16796), null);
                                }
                            }
                        }
                        foreach (NewMatchingFpModel fpItem in otherFps)
                        {
                            foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                            {
                                if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                                {
                                    SetInvoiceIszdpp(invoice, true);
                                }
                            }
                        }
                        // The contract pass regroups by converted sequence plus the name cut at
                        // resource 14252, so quantity and unit no longer split groups.
                        IEnumerable<NewMatchingBgdModel> contractBgds = htBgds.Where(IsNotNullToken);
                        if (contractBgds != null && contractBgds.Count() > 0)
                        {
                            groups.Clear();
                            foreach (NewMatchingBgdModel bgd in contractBgds)
                            {
                                string spxh = (string)ConvertSpxh(GetExportSpxh(bgd));
                                string key = (string)ConcatStrings(spxh, SubstringRange(GetExportHgcmName(bgd), 0, IndexOfText(GetExportHgcmName(bgd), GetResourceString(14252))));
                                if (!groups.Keys.Contains(key))
                                {
                                    groups.Add(key, new ObservableCollection<NewMatchingBgdModel> { bgd });
                                }
                                else
                                {
                                    groups[key].Add(bgd);
                                }
                            }
                            singleGroups = groups.Where(HasSingleEntryCount);
                            foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in singleGroups)
                            {
                                FirstBgdItemFilter htFilter = new FirstBgdItemFilter();
                                // A new FirstBgdItemFilter is made for each group, carrying the
                                // line and its converted sequence for both contract-number
                                // filters.
                                htFilter.Context = context;
                                htFilter.HtModel = group.Value.First();
                                htFilter.HtPrefix = (string)ConvertSpxh(GetExportSpxh(htFilter.HtModel));
                                IEnumerable<NewMatchingFpModel> matched = otherFps.Where(htFilter.MatchesHtNoSubstring);
                                if (matched != null && matched.Count() > 0)
                                {
                                    // total accumulates across all matched headers, with
                                    // AddDecimal adding each header's filtered sum.
                                    decimal total = 0.00m;
                                    foreach (NewMatchingFpModel fpItem in matched)
                                    {
                                        // Totals sum only details accepted by IsNotNullSlot, e.g.
                                        // 30 + 70 = 100 matches a quantity of 100.
                                        total = AddDecimal(total, fpItem.VatInvoiceDz.Where(IsNotNullSlot).Sum(GetDecimalAmount));
                                    }
                                    if (IsDecimalEqual(total, GetCustomsExportCjQnt(htFilter.HtModel)) || IsDecimalEqual(total, GetCustomsExportFdQnt(htFilter.HtModel)) || IsDecimalEqual(total, GetExportFd2Qnt(htFilter.HtModel)))
                                    {
                                        // Here the matched headers, not their details, are passed
                                        // as the match.
                                        ApplyMatchingDocuments(group.Value.First(), new ObservableCollection<NewMatchingFpModel>(matched), null, GetResourceString(16796), null);
                                    }
                                    else
                                    {
                                        // When the contract-number match does not total up, a
                                        // wider match by contract number or suffix is tried; if
                                        // that fails too, the details are logged and the line
                                        // stays unmatched.
                                        matched = otherFps.Where(htFilter.MatchesHtNoOrSuffix);
                                        if (matched != null && matched.Count() > 0)
                                        {
                                            StringBuilder invoiceText = new StringBuilder();
                                            // The wider match resets total and sums every detail
                                            // through GetDecimalTotal, without the IsNotNullSlot
                                            // filter. invoiceText collects one formatted entry per
                                            // invoice for the log.
                                            total = 0.00m;
                                            foreach (NewMatchingFpModel fpItem in matched)
                                            {
                                                AppendToBuilder(invoiceText, FormatStringWithOne(GetResourceString(4156), ConcatStrings(GetInvoiceFpDm(fpItem), GetInvoiceFpNo(fpItem))));
                                                total = AddDecimal(total, fpItem.VatInvoiceDz.Sum(GetDecimalTotal));
                                            }
                                            if (IsDecimalEqual(total, GetCustomsExportCjQnt(htFilter.HtModel)) || IsDecimalEqual(total, GetCustomsExportFdQnt(htFilter.HtModel)) || IsDecimalEqual(total, GetExportFd2Qnt(htFilter.HtModel)))
                                            {
                                                ApplyMatchingDocuments(group.Value.First(), new ObservableCollection<NewMatchingFpModel>(matched), null, GetResourceString(16796), null);
                                            }
                                            else
                                            {
                                                // The log line alternates resource labels and
                                                // values, and the wider match adds the invoice list
                                                // and its total.
                                                object[] message = new object[19];
                                                message[0] = GetResourceString(16812);
                                                message[1] = GetCustomsExportBgdNo(htFilter.HtModel);
                                                message[2] = GetResourceString(3660);
                                                message[3] = GetExportSpxh(htFilter.HtModel);
                                                message[4] = GetResourceString(16824);
                                                message[5] = GetCustomsExportCjQnt(htFilter.HtModel);
                                                message[6] = GetResourceString(10560);
                                                message[7] = GetCustomsExportFdQnt(htFilter.HtModel);
                                                message[8] = GetResourceString(10560);
                                                message[9] = GetExportFd2Qnt(htFilter.HtModel);
                                                message[10] = GetResourceString(16838);
                                                message[11] = GetExportHtNo(htFilter.HtModel);
                                                message[12] = GetResourceString(16856);
                                                message[13] = htFilter.HtPrefix;
                                                // This part is the position of resource 14252 within
                                                // the goods name, not the cut name itself.
                                                message[14] = IndexOfText(GetExportHgcmName(htFilter.HtModel), GetResourceString(14252));
                                                message[15] = GetResourceString(16870);
                                                message[16] = invoiceText.ToString();
                                                message[17] = GetResourceString(16882);
                                                message[18] = total;
                                                WriteLog(ConcatValues(message), selectedText);
                                            }
                                        }
                                        else
                                        {
                                            // With no wider match, the log line has fifteen parts
                                            // and leaves out the invoice list and the total.
                                            object[] message = new object[15];
                                            message[0] = GetResourceString(16812);
                                            message[1] = GetCustomsExportBgdNo(htFilter.HtModel);
                                            message[2] = GetResourceString(3660);
                                            message[3] = GetExportSpxh(htFilter.HtModel);
                                            message[4] = GetResourceString(16824);
                                            message[5] = GetCustomsExportCjQnt(htFilter.HtModel);
                                            message[6] = GetResourceString(10560);
                                            message[7] = GetCustomsExportFdQnt(htFilter.HtModel);
                                            message[8] = GetResourceString(10560);
                                            message[9] = GetExportFd2Qnt(htFilter.HtModel);
                                            message[10] = GetResourceString(16838);
                                            message[11] = GetExportHtNo(htFilter.HtModel);
                                            message[12] = GetResourceString(16856);
                                            message[13] = htFilter.HtPrefix;
                                            message[14] = IndexOfText(GetExportHgcmName(htFilter.HtModel), GetResourceString(14252));
                                            WriteLog(ConcatValues(message), selectedText);
                                        }
                                    }
                                }
                            }
                        }
                        foreach (NewMatchingFpModel fpItem in otherFps)
                        {
                            foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                            {
                                if (!GetInvoiceIsZdpp(invoice) && GetInvoiceIsZdpp2(fpItem))
                                {
                                    SetInvoiceIszdpp(invoice, true);
                                }
                            }
                        }
                    }
                }
                // This rebuild runs only when otherBgds had lines. Otherwise the final section's
                // own rebuild adds these records.
                foreach (MatchingModifyNewModel modify in CollectionNew)
                {
                    string key = (string)ConcatStrings(GetCustomsExportBgdNo(GetBgd(modify)), GetExportSpxh(GetBgd(modify)));
                    if (!bgdKeys.Contains(key))
                    {
                        bgdKeys.Add(key);
                    }
                }
                // In these sections lines without a match record always get the single "not found"
                // reason; no ambiguity check is made.
                IEnumerable<NewMatchingBgdModel> checkBgds = otherBgds.Where(IsNotNullHandle);
                foreach (NewMatchingBgdModel bgd in checkBgds)
                {
                    if (!bgdKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), GetExportSpxh(bgd))))
                    {
                        MatchingModifyNewModel error = new MatchingModifyNewModel();
                        SetModifyBgd(error, bgd);
                        SetModifyErrorReason(error, GetResourceString(16898));
                        ZdpdErrorData.Add(error);
                    }
                    else
                    {
                        SetCustomsExportIszdpp(bgd, true);
                    }
                }
            }
            #endregion

            #region 其他种类报关单
            // kindBgds comes from statusBgds, so this section runs even when otherBgds was empty,
            // as long as the section above did not return early.
            IEnumerable<NewMatchingBgdModel> kindBgds = statusBgds.Where(IsOtherKindMatched);
            if (kindBgds == null || kindBgds.Count() <= 0)
            {
                return;
            }
            // Grouping returns to declaration numbers. Each group's invoices are those
            // MatchesBgdGroup accepts while GroupEntry holds that group.
            groups.Clear();
            foreach (NewMatchingBgdModel bgd in kindBgds)
            {
                string bgdNo = (string)GetCustomsExportBgdNo(bgd);
                if (!groups.Keys.Contains(bgdNo))
                {
                    groups.Add(bgdNo, new ObservableCollection<NewMatchingBgdModel> { bgd });
                }
                else
                {
                    groups[bgdNo].Add(bgd);
                }
            }
            // Without qualifying invoices the matching loop is skipped, yet every line still goes
            // through classification and, lacking a record, is reported.
            IEnumerable<NewMatchingFpModel> kindFps = fpItems.Where(IsQualifyingFpItem);
            if (kindFps != null && kindFps.Count() > 0)
            {
                BgdGroupMatchClosure groupMatch = new BgdGroupMatchClosure();
                groupMatch.Context = context;
                foreach (KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> group in groups)
                {
                    groupMatch.GroupEntry = group;
                    IEnumerable<NewMatchingFpModel> groupFps = kindFps.Where(groupMatch.MatchesBgdGroup);
                    if (groupFps != null && groupFps.Count() > 0)
                    {
                        foreach (NewMatchingBgdModel bgd in groupMatch.GroupEntry.Value)
                        {
                            // The note text stays empty when no unit equals resource 14368, so the
                            // filter then runs with an empty note.
                            FpMatchFilter noteFilter = new FpMatchFilter();
                            noteFilter.GroupMatch = groupMatch;
                            noteFilter.Context = context;
                            noteFilter.NoteText = "";
                            if (AreStringsEqual(GetExportFdUnit(bgd), GetResourceString(14368)))
                            {
                                // The note combines the normalised name, quantity and unit,
                                // without goods sequence or declaration number. For example, two
                                // lines of one declaration with equal name, quantity and unit get
                                // the same note text.
                                noteFilter.NoteText = (string)ConcatThree(NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportFdQnt(bgd), GetExportFdUnit(bgd));
                            }
                            else if (AreStringsEqual(GetExportCjUnit(bgd), GetResourceString(14368)))
                            {
                                noteFilter.NoteText = (string)ConcatThree(NormalizeGoodsName(GetExportHgcmName(bgd)), GetCustomsExportCjQnt(bgd), GetExportCjUnit(bgd));
                            }
                            else if (AreStringsEqual(GetExportFd2Unit(bgd), GetResourceString(14368)))
                            {
                                noteFilter.NoteText = (string)ConcatThree(NormalizeGoodsName(GetExportHgcmName(bgd)), GetExportFd2Qnt(bgd), GetExportFd2Unit(bgd));
                            }
                            IEnumerable<NewMatchingFpModel> matched = groupFps.Where(noteFilter.MatchesNote);
                            // One matching invoice contributes its details; several invoices have
                            // all their details merged into one match for the line.
                            if (matched != null && matched.Count() == 1)
                            {
                                // Matching here is done per line, not per group, so each line
                                // receives only the invoices whose note fits its own text.
                                ApplyMatchingDocuments(bgd, new ObservableCollection<NewMatchingFpModel>(matched.First().VatInvoiceDz), null, GetResourceString(16796), null);
                            }
                            else if (matched != null && matched.Count() > 1)
                            {
                                ObservableCollection<NewMatchingFpModel> invoices = new ObservableCollection<NewMatchingFpModel>();
                                foreach (NewMatchingFpModel fpItem in matched)
                                {
                                    foreach (NewMatchingFpModel invoice in fpItem.VatInvoiceDz)
                                    {
                                        invoices.Add(invoice);
                                    }
                                }
                                ApplyMatchingDocuments(bgd, invoices, null, GetResourceString(16796), null);
                            }
                        }
                    }
                }
            }
            foreach (MatchingModifyNewModel modify in CollectionNew)
            {
                string key = (string)ConcatStrings(GetCustomsExportBgdNo(GetBgd(modify)), GetExportSpxh(GetBgd(modify)));
                if (!bgdKeys.Contains(key))
                {
                    bgdKeys.Add(key);
                }
            }
            // IsNotFlagged is applied after matching. Each remaining line is either marked matched
            // through bgdKeys or reported with reason 16930.
            IEnumerable<NewMatchingBgdModel> unflaggedBgds = kindBgds.Where(IsNotFlagged);
            foreach (NewMatchingBgdModel bgd in unflaggedBgds)
            {
                if (!bgdKeys.Contains((string)ConcatStrings(GetCustomsExportBgdNo(bgd), GetExportSpxh(bgd))))
                {
                    MatchingModifyNewModel error = new MatchingModifyNewModel();
                    SetModifyBgd(error, bgd);
                    SetModifyErrorReason(error, GetResourceString(16930));
                    ZdpdErrorData.Add(error);
                }
                else
                {
                    SetCustomsExportIszdpp(bgd, true);
                }
            }
            #endregion
        }
    }
}
