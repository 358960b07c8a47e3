using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// The closure classes and small helpers the matching pieces use and no piece declares,
    /// written from their uses.
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel
    {
        #region automatic match by groups (.MatchGroupsToInvoices)

        // The group (contract-number key and its declaration lines) the invoices are matched to;
        // an invoice belongs to the group when its note holds the key.
        private sealed class ExportScope
        {
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> NoteKeyPair;

            public bool NoteContainsKey(NewMatchingFpModel e)
            {
                return e.note != null && e.note.Contains(NoteKeyPair.Key);
            }
        }

        // The invoices of the group; the seller-invoice lines taken are those of these invoices.
        private sealed class BgdGroupContext
        {
            public ExportScope Matcher;
            public IEnumerable<NewMatchingFpModel> Candidates;

            public bool ContainsSelectedKey(InvoiceItem e)
            {
                return Candidates.Select(fp => fp.fp_dm + fp.fp_no).Contains(e.inv_no);
            }
        }

        private sealed class ExcludedInvoiceFilter
        {
            public BgdGroupContext Selector;
            public ExportScope NoteMatcher;
            public List<string> ExcludedNumbers;

            public bool IsNotExcluded(InvoiceItem e)
            {
                return !ExcludedNumbers.Contains(e.inv_no);
            }
        }

        // One declaration line and the rows (matches or error records) already written for it:
        // a row is the line's when declaration number and item number are the same.
        private abstract class BgdLineScope
        {
            public NewMatchingBgdModel Bgd;

            public bool MatchesModifyModel(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == Bgd.bgd_no + Bgd.spxh;
            }

            public bool MatchesModifyRecord(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == Bgd.bgd_no + Bgd.spxh;
            }

            // an invoice line not yet taken whose quantity is the declaration line's quantity
            protected static bool IsFreeWithQuantity(NewMatchingFpModel e, NewMatchingBgdModel bgd)
            {
                return !e.iszdpp2 && e.qnt == bgd.cj_qnt;
            }
        }

        private sealed class ModifyBgdChecker : BgdLineScope
        {
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;
        }

        private sealed class BgdMatchScope2 : BgdLineScope
        {
            public ExcludedInvoiceFilter ExcludedFilter;
            public BgdGroupContext KeySelector;
            public ExportScope NoteMatcher;

            public bool MatchesQuantity(NewMatchingFpModel e)
            {
                return IsFreeWithQuantity(e, Bgd);
            }
        }

        private sealed class DeclarationMatchFilter : BgdLineScope
        {
            public ExcludedInvoiceFilter ExcludedFilter;
            public BgdGroupContext Selector;
            public ExportScope NoteMatcher;

            public bool MatchesDeclarationKey(MatchingModifyNewModel e)
            {
                return MatchesModifyModel(e);
            }

            public bool IsSameDeclarationKey(MatchingModifyNewModel e)
            {
                return MatchesModifyRecord(e);
            }
        }

        // One name group of declaration lines (name, spec and price) and the invoice name groups
        // whose total quantity is the same as its own.
        private sealed class DictionaryScope
        {
            public ExcludedInvoiceFilter ExcludedFilter;
            public BgdGroupContext Selector;
            public ExportScope NoteMatcher;
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> BgdGroup;

            public bool FpAndBgdTotalsEqual(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
            {
                return e.Value.Sum(fp => fp.qnt) == BgdGroup.Value.Sum(bgd => bgd.cj_qnt);
            }

            public bool FpAndBgdTotalsMatch(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
            {
                return FpAndBgdTotalsEqual(e);
            }
        }

        // A single-line quantity group: the invoice name groups of the same goods name holding a
        // line of that quantity.
        private sealed class GroupPairScope
        {
            public DictionaryScope comparerScope;
            public ExcludedInvoiceFilter lineScope;
            public BgdGroupContext bgdScope;
            public ExportScope exportScope;
            public KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> bgdGroupWithTotal;

            public bool MatchesKeyName(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
            {
                return e.Value.Any() && e.Value.First().hwmc == bgdGroupWithTotal.Value.First().hgcmname
                    && e.Value.Any(fp => fp.qnt == bgdGroupWithTotal.Key);
            }
        }

        private sealed class FpGroupScope
        {
            public GroupPairScope pairScope;
            public DictionaryScope groupScope;
            public ExcludedInvoiceFilter lineMatchScope;
            public BgdGroupContext bgdMatchScope;
            public ExportScope exportMatchScope;
            public NewMatchingBgdModel bgdItem;

            public bool IsUnmatchedQuantityEqual(NewMatchingFpModel e)
            {
                return !e.iszdpp2 && e.qnt == bgdItem.cj_qnt;
            }
        }

        private sealed class BgdErrorScope
        {
            public GroupPairScope keyNameScope;
            public DictionaryScope groupScope;
            public ExcludedInvoiceFilter lineScope;
            public BgdGroupContext bgdScope;
            public ExportScope exportScope;
            public NewMatchingBgdModel bgdItem;

            public bool MatchesBgdAndSpxh(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == bgdItem.bgd_no + bgdItem.spxh;
            }
        }

        // A quantity group of several lines: the invoice name groups of the same goods name whose
        // total is the name group's total.
        private sealed class KeyGroupScope
        {
            public DictionaryScope groupScope;
            public ExcludedInvoiceFilter lineScope;
            public BgdGroupContext bgdScope;
            public ExportScope exportScope;
            public KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> totalWithBgdGroup;

            public bool MatchesTotalAndName(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
            {
                return e.Value.Any() && e.Value.First().hwmc == totalWithBgdGroup.Value.First().hgcmname
                    && groupScope.FpAndBgdTotalsEqual(e);
            }
        }

        private sealed class FpMatchScope
        {
            public KeyGroupScope totalNameScope;
            public DictionaryScope groupScope;
            public ExcludedInvoiceFilter lineScope;
            public BgdGroupContext bgdScope;
            public ExportScope exportScope;
            public NewMatchingBgdModel bgdItem;

            public bool IsUnflaggedQuantityEqual(NewMatchingFpModel e)
            {
                return !e.iszdpp2 && e.qnt == bgdItem.cj_qnt;
            }
        }

        private sealed class BgdSpxhMatchChecker
        {
            public DictionaryScope groupScope;
            public ExcludedInvoiceFilter lineScope;
            public BgdGroupContext bgdScope;
            public ExportScope exportScope;
            public NewMatchingBgdModel bgdItem;

            public bool MatchesBgdSpxhFirst(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == bgdItem.bgd_no + bgdItem.spxh;
            }

            public bool MatchesBgdSpxhSecond(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == bgdItem.bgd_no + bgdItem.spxh;
            }
        }

        // A name group whose total differs from every other: its invoice name group is the one
        // with the same total quantity.
        private sealed class KeyedGroupScope
        {
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;
            public KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> BgdEntry;

            public bool AreGroupTotalsEqual(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
            {
                return e.Value.Sum(fp => fp.qnt) == BgdEntry.Value.Sum(bgd => bgd.cj_qnt);
            }
        }

        private sealed class FpKeyScope : BgdLineScope
        {
            public KeyedGroupScope Group;
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;

            public bool IsUnmatchedInvoice(NewMatchingFpModel e)
            {
                return IsFreeWithQuantity(e, Bgd);
            }
        }

        private sealed class ModifyRecordMatcher : BgdLineScope
        {
            public KeyedGroupScope Group;
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;
        }

        private sealed class FpListScope : BgdLineScope
        {
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;

            public bool MatchesBgdLine(NewMatchingFpModel e)
            {
                return IsFreeWithQuantity(e, Bgd);
            }
        }

        private sealed class ExportBgdScope : BgdLineScope
        {
            public ExcludedInvoiceFilter Context;
            public BgdGroupContext BgdGroup;
            public ExportScope FpGroup;
        }

        #endregion

        #region amounts of the automatic match (.InvoiceAmountCalculation FpJeDataCalculation_ZDPD)

        // The invoice line and declaration whose used amount is summed; an import row is theirs
        // when it has the same invoice line (code, number, item) and commodity code.
        private sealed class ImportMatchScope
        {
            public NewMatchingFpModel Fp;
            public NewMatchingBgdModel Bgd;

            public bool IsImportMatch(ImportDetails e)
            {
                return e.dzfp_no == Fp.fp_dm + Fp.fp_no + Fp.spxh && e.cmcode == (string)GetExportCmCode(Bgd);
            }
        }

        private sealed class FpSumByJeScope
        {
            public ImportMatchScope ImportScope;
            public decimal Total;

            public void SumByJe(MatchingModifyNewModel origin)
            {
                foreach (var e in origin.Fp)
                {
                    if (e.fp_dm + e.fp_no + e.spxh == ImportScope.Fp.fp_dm + ImportScope.Fp.fp_no + ImportScope.Fp.spxh)
                    {
                        Total = Total + e.JeUse;
                    }
                }
            }
        }

        #endregion

        #region invoice loading (.QueryNewInvoices QueryData_FpNew)

        private sealed class FpCopyClosure
        {
            public ManuallyConfigureTheFormViewModel Owner;
            public IList<NewMatchingFpModel> SourceFpItems;

            public void CopyToNew()
            {
                Owner.FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(SourceFpItems);
            }

            public void CopyAllAndFiltered()
            {
                Owner.FpCollectionNew = new ObservableCollection<NewMatchingFpModel>(SourceFpItems);
                Owner.FpCollectionNewDbts = new ObservableCollection<NewMatchingFpModel>(SourceFpItems);
            }

            public void CopyToZdpd()
            {
                Owner.FpCollectionNewZdpd = new ObservableCollection<NewMatchingFpModel>(SourceFpItems);
            }
        }

        // The invoice details grouped by invoice (code and number), attached to the invoices shown.
        private sealed class FpGroupingState
        {
            public FpCopyClosure CopyHolder;
            public Dictionary<string, List<NewMatchingFpModel>> VatByFpKey;

            public void ApplyGroupedInvoices()
            {
                foreach (var fp in CopyHolder.Owner.FpCollectionNew)
                {
                    if (VatByFpKey.ContainsKey(fp.fp_dm + fp.fp_no))
                    {
                        fp.VatInvoiceDz = VatByFpKey[fp.fp_dm + fp.fp_no];
                    }
                }
            }
        }

        private sealed class InvoiceLoadContext
        {
            public FpCopyClosure Parent;
            public IList<InvoiceItem> XfsfpItems;

            public void CopyXfsfpItems()
            {
                Parent.Owner.XfsfpCollectionZdpd = new ObservableCollection<InvoiceItem>(XfsfpItems);
            }
        }

        #endregion

        #region rows of the submit (.RunMatchingSteps, .MapInvoiceToImport)

        private sealed partial class BindingHelpers
        {
            // The duplicated invoice numbers (xfswsbh) of the row; a lookup entry is theirs when its
            // key is one of them.
            private sealed class GroupKeyFilter
            {
                public InvoiceImportScope PrimaryContext;
                public BindingHelpers SecondaryContext;
                public IEnumerable<MatchingHelpers.GroupHolder<IGrouping<string, NewMatchingFpModel>>> GroupedSource;

                public bool ContainsGroupKey(KeyValuePair<string, string> e)
                {
                    return GroupedSource.Any(g => g.Group.Key == e.Key);
                }
            }

            private sealed partial class InvoiceImportScope
            {
                public bool MatchesExportDpCode(dpcode_info e)
                {
                    return e.dpcode == LastError.dpcode;
                }

                public void AddExportDetailEntry()
                {
                    ((BindingHelpers)OuterScope).Owner.ExportDetailss.Add(LastError);
                }
            }

            // The invoice line of the row; an import row already written for it has the same
            // invoice line (code, number, item): the line's use is added to that row.
            private sealed class ImportMatcher
            {
                public InvoiceImportScope UnusedContext;
                public BindingHelpers ScopeRef;
                public NewMatchingFpModel MatchingRecord;

                public bool MatchesImportDetail(ImportDetails e)
                {
                    return e.dzfp_no == MatchingRecord.fp_dm + MatchingRecord.fp_no + MatchingRecord.spxh;
                }

                public void ApplyMatchingAllocation()
                {
                    ImportDetails detail = ScopeRef.Owner.ImportDetailss.First(MatchesImportDetail);
                    detail.qnt = detail.qnt + MatchingRecord.QntUse;
                    detail.amt = detail.amt + MatchingRecord.JeUse;
                    detail.se = detail.se + MatchingRecord.SeUse;
                    detail.ts_amt = detail.ts_amt + MatchingRecord.TsAmt;
                }
            }

            private sealed class DpCodeImporter
            {
                public ImportMatcher FirstContext;
                public InvoiceImportScope SecondContext;
                public BindingHelpers ImportScope;
                public ImportDetails ImportDetail;

                public bool MatchesDpCode(dpcode_info e)
                {
                    return e.dpcode == ImportDetail.dpcode;
                }

                public void AddImportDetailEntry()
                {
                    ImportScope.Owner.ImportDetailss.Add(ImportDetail);
                }
            }

            private sealed class ImportDetailAdder
            {
                public InvoiceImportScope Context;
                public object Scope;
                public ImportDetails ImportDetail;

                public void AddImportDetail()
                {
                    ((BindingHelpers)Scope).Owner.ImportDetailss.Add(ImportDetail);
                }
            }
        }

        #endregion

        #region loading (.QueryNewDeclarations, .SynchronizeCommands, .BuildMatchingData)

        private sealed partial class LoadContext
        {
            public void BuildMatchingRows()
            {
                ViewModel.LoadMatchingData(Window);
            }
        }

        // The declarations read fill the declaration grid in declaration-number, item-number order
        // (the order the grid's own sort uses, .Sorting).
        private sealed class BgdCollectionSorter
        {
            public ManuallyConfigureTheFormViewModel ViewModel;
            public IList<NewMatchingBgdModel> Items;
            public DateTime CutoffDate;

            // the declarations exported on or after the cutoff date
            public bool MatchesCutoffDate(NewMatchingBgdModel e)
            {
                return e.lj_date >= CutoffDate;
            }

            public void SortBgdCollection()
            {
                ViewModel.BgdCollectionNew = new ObservableCollection<NewMatchingBgdModel>(Items.OrderBy(b => b.bgd_no).ThenBy(b => b.spxh));
            }
        }

        // The first grouping has been matched: the dictionary is emptied for the second grouping
        // pass that follows (ClearBgdGroupDictionary, .ExportFieldAccessors).
        private void BGdCollctionAdd(Dictionary<string, ObservableCollection<NewMatchingBgdModel>> bgdDic)
        {
            ClearBgdGroupDictionary(bgdDic);
        }

        #endregion

        #region small helpers

        // 增值发票: the VAT-invoice match is the run of BuildMatchingData (its invoices are the VAT
        // invoices of FpCollectionNew); 销方发票 clears the seller-invoice selection first.
        private void RunMatching()
        {
            BuildMatchingData();
        }

        // A built match joins the result rows (as InvoiceSource.ApplyUpdates does in .DeclarationMatchPredicates).
        private void ApplyUpdates(MatchingModifyNewModel matchingModify)
        {
            CollectionNew.Add(matchingModify);
            ddpdCount--;
            ypdCount++;
            LoadText = string.Format(Formatting.CryptoHelper.DecryptResourceString(16362), ypdCount, ddpdCount);
        }

        private static decimal GetXfsfpQnt(object e)
        {
            return ((InvoiceItem)e).qnt;
        }

        private static object GetFpQntZsErrorText(object e)
        {
            return ((NewMatchingFpModel)e).QntUseErrorText;
        }

        private static void SetMatchingAmount(object e, decimal value)
        {
            ((MatchingModifyModel)e).TsAmount = value;
        }

        // the commodity codes of the model, or one null when it has none (left join)
        private static IEnumerable<CommodityCode> SelectCommodityItems(GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>> e)
        {
            return e.GetCodes().DefaultIfEmpty();
        }

        #endregion
    }

    /// <summary>
    /// The match flag written on an invoice line; Report_Rule3 is the flag the same statement
    /// (036 UpdateFpPpflagDZ, fp_flag='2') writes to the database.
    /// </summary>
    public static class MappingTypeEnum
    {
        public enum MatchingResultEnum
        {
            Report_Rule3 = 2
        }
    }
}
