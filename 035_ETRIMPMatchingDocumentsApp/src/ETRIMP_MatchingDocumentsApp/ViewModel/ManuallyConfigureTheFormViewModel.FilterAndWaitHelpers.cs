/*
 * Manual form configuration: trims a Bgd record's comma-separated business-type codes and names
 * down to those found in BusinessTypeCodes, narrows import and export detail rows to the current
 * export detail's LdlpNo, and loads Bgd and Fp data while toggling WaitImg or WaitNewImg. Each
 * load posts a flag-setting action to the application dispatcher, waits for it, pauses 80 ms,
 * queries, then clears the flag with a synchronous dispatcher call. Static helpers supply grouping
 * keys and per-group summaries over ImportDetails, caching their selector delegates in static
 * fields on first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using SingleKeys;
using PairHolders;
using App.Records;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// In batch mode, a Bgd for which IsLdlpNoSingle holds has its only-one flag cleared before
        /// any code filtering. The business-type code and name strings are then rebuilt, keeping
        /// only entries that match at least one BusinessTypeCodes item, in their original order and
        /// joined by resource string 10560. For example, "A,X,B" where only A and B match becomes
        /// "A", separator, "B".
        /// </summary>
        private void ApplyBusinessTypeCodes(MatchingModifyNewModel e)
        {
            if (isBatchMode && IsLdlpNoSingle(GetBgd(e)))
            {
                SetIsOnlyOne(GetBgd(e), false);
            }

            // An empty code string ends the method here, so the name string is not filtered in
            // that case.
            if (IsNullOrEmptyString(GetBgdBusinessType(GetBgd(e))))
            {
                return;
            }

            string[] value = (string[])SplitString(GetBgdBusinessType(GetBgd(e)), new char[]{','});
            StringBuilder sb = new StringBuilder();
            // One lookup object serves the whole loop; TargetCode is reset on each pass so Matches
            // tests the current code.
            BusinessTypeCodeLookup codeLookup = new BusinessTypeCodeLookup();
            foreach (string code in value)
            {
                codeLookup.TargetCode = code;
                if (BusinessTypeCodes.Count(codeLookup.Matches) < 1)
                {
                    continue;
                }
                // The separator goes only before the second and later kept entries, so no leading
                // separator appears even when the first codes are dropped.
                if (GetBuilderLength(sb) > 0)
                {
                    AppendToBuilder(sb, GetResourceString(10560));
                }
                AppendToBuilder(sb, codeLookup.TargetCode);
            }
            SetBusinessType(GetBgd(e), sb.ToString());

            // Names are filtered on their own, not paired with codes, so after a drop the two
            // strings may no longer line up by position.
            string[] names = (string[])SplitString(GetBgdBusinessTypeName(GetBgd(e)), new char[]{','});
            StringBuilder nameBuilder = new StringBuilder();
            BusinessTypeNameFilter nameFilter = new BusinessTypeNameFilter();
            foreach (string name in names)
            {
                nameFilter.TargetName = name;
                if (BusinessTypeCodes.Count(nameFilter.MatchesBusinessTypeName) < 1)
                {
                    continue;
                }
                if (GetBuilderLength(nameBuilder) > 0)
                {
                    AppendToBuilder(nameBuilder, GetResourceString(10560));
                }
                AppendToBuilder(nameBuilder, nameFilter.TargetName);
            }
            SetBusinessTypeName(GetBgd(e), nameBuilder.ToString());
        }

        /// <summary>
        /// Both filtered collections are replaced by new instances rather than edited in place,
        /// then WaitNewImg is cleared.
        /// </summary>
        private void RefreshFilteredDetails()
        {
            ImportDetailssZdpd = new ObservableCollection<ImportDetails>(ImportDetailss.Where(new Func<ImportDetails, bool>(IsImportMatchingSelected)));

            ExportDetailssZdpd = new ObservableCollection<ExportDetails>(ExportDetailss.Where(new Func<ExportDetails, bool>(IsExportMatchingSelected)));

            WaitNewImg = false;
        }

        /// <summary>
        /// Both predicates read currentExportDetail when they run, so the filter follows whichever
        /// export detail is current when RefreshFilteredDetails is called.
        /// </summary>
        private bool IsImportMatchingSelected(ImportDetails e)
        {
            return AreStringsEqual(GetImportDetailsLdlpNo(e), GetLdlpNo(currentExportDetail));
        }

        private bool IsExportMatchingSelected(ExportDetails e)
        {
            return AreStringsEqual(GetLdlpNo(e), GetLdlpNo(currentExportDetail));
        }

        private static bool IsAcceptableValue(object e)
        {
            return IsExportSelected(e);
        }

        private static bool IsTextValue(object e)
        {
            return IsInvoiceSelected2(e);
        }

        /// <summary>
        /// The paged branch runs only when there are no import details and the entity type is not
        /// 自动配单; it stores the record totals in MaxBgdCount and MaxFpCount and uses WaitImg. The
        /// other branch calls the New queries without paging and uses WaitNewImg.
        /// </summary>
        private void LoadAllData()
        {
            try
            {
                if (!HasImportDetails && GetCurrentEntityType(MatchingDocumentsViewModel.instance) != TheCurrentEntityType.自动配单)
                {
                    int TheBgdRecordCount;
                    int TheFpRecordCount;
                    // BeginInvoke followed by WaitForOperation makes sure the wait flag is set on
                    // the dispatcher thread before the queries start.
                    WaitForOperation(BeginInvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(ShowImgWait), new object[0]));
                    SleepThread(80);
                    // The commodity-code table is fetched only while CmcodeInfo is null; later
                    // loads reuse it.
                    if (CmcodeInfo == null)
                    {
                        CmcodeInfo = matchingDocumentBizLogic.GetTableCmdyInfo<CommodityCode>();
                    }
                    QueryData_Bgd(InputCollection(GetResourceString(7528)),PageSizeBgd,PageCurrentBgd,out TheBgdRecordCount);
                    MaxBgdCount = TheBgdRecordCount;
                    QueryData_Fp(InputCollection(GetResourceString(7538)),PageSizeFp,PageCurrentFp,out TheFpRecordCount);
                    MaxFpCount = TheFpRecordCount;
                    // Invoke is synchronous, so WaitImg is already false when this branch returns.
                    InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(HideImgWait), new object[0]);
                }
                else
                {
                    WaitForOperation(BeginInvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(StartNewImgWait), new object[0]));
                    SleepThread(80);
                    if (CmcodeInfo == null)
                    {
                        CmcodeInfo = matchingDocumentBizLogic.GetTableCmdyInfo<CommodityCode>();
                    }
                    QueryData_BgdNew();
                    QueryData_FpNew();
                    InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(EndNewImgWait), new object[0]);
                }
            }
            catch (Exception ex)
            {
                // Both flags are cleared because the failure may have come from either branch; the
                // exception is logged with resource message 17952 and not rethrown.
                InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(ClearAllWaits), new object[0]);
                LogException(ex, GetResourceString(17952));
            }
        }

        private void ShowImgWait()
        {
            WaitImg = true;
        }

        private void HideImgWait()
        {
            WaitImg = false;
        }

        private void StartNewImgWait()
        {
            WaitNewImg = true;
        }

        private void EndNewImgWait()
        {
            WaitNewImg = false;
        }

        private void ClearAllWaits()
        {
            WaitImg = false;
            WaitNewImg = false;
        }

        /// <summary>
        /// Reloads only the Bgd page at the current PageSizeBgd and PageCurrentBgd. It has no
        /// catch, so a query exception goes to the caller and the closing Invoke does not run.
        /// </summary>
        private void ReloadBgdData()
        {
            int TheBgdRecordCount;
            WaitForOperation(BeginInvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(SetImgWaitFlag), new object[0]));
            SleepThread(80);
            QueryData_Bgd(InputCollection(GetResourceString(7528)),PageSizeBgd,PageCurrentBgd,out TheBgdRecordCount);
            MaxBgdCount = TheBgdRecordCount;
            InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(ClearImgWaitFlagOnDone), new object[0]);
        }

        private void ClearImgWaitFlag()
        {
            WaitImg = false;
        }

        private void SetImgWaitFlag()
        {
            WaitImg = true;
        }

        private void ClearImgWaitFlagOnDone()
        {
            WaitImg = false;
        }

        /// <summary>
        /// Same sequence as ReloadBgdData, but for the Fp page with PageSizeFp and PageCurrentFp,
        /// storing its total in MaxFpCount.
        /// </summary>
        private void ReloadFpData()
        {
            int TheFpRecordCount;
            WaitForOperation(BeginInvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(SetImgWaitFlagOnSync), new object[0]));
            SleepThread(80);
            QueryData_Fp(InputCollection(GetResourceString(7538)),PageSizeFp,PageCurrentFp,out TheFpRecordCount);
            MaxFpCount = TheFpRecordCount;
            InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(ClearImgWaitFlagOnRefresh), new object[0]);
        }

        private void ClearImgWaitFlagOnSync()
        {
            WaitImg = false;
        }

        private void SetImgWaitFlagOnSync()
        {
            WaitImg = true;
        }

        private void ClearImgWaitFlagOnRefresh()
        {
            WaitImg = false;
        }

        /// <summary>
        /// Wraps zyfp_no in a ValueHolder so rows can be grouped by that value; the argument must
        /// be an ImportDetails or the cast throws.
        /// </summary>
        private static ValueHolder<string> CreateZyfpNoKey(object e)
        {
            return new ValueHolder<string>(((ImportDetails)e).zyfp_no);
        }

        /// <summary>
        /// The invoice-number sequence is a deferred Select over the group and is enumerated only
        /// when the pair's consumer reads it, while the amount Sum is computed right away.
        /// </summary>
        private static PairHolder<IEnumerable<string>, decimal> BuildImportGroupSummary(IGrouping<ValueHolder<string>, ImportDetails> e)
        {
            if (importInvoiceNoSelector == null)
            {
                importInvoiceNoSelector = new Func<ImportDetails, string>(GetImportInvoiceNo);
            }
            IEnumerable<string> invoiceNos = e.Select(importInvoiceNoSelector);
            if (importAmountSelector == null)
            {
                importAmountSelector = new Func<ImportDetails, decimal>(CastToDecimal);
            }
            return new PairHolder<IEnumerable<string>, decimal>(invoiceNos, e.Sum(importAmountSelector));
        }

        /// <summary>
        /// Same as CreateZyfpNoKey, but keys on dzfp_no.
        /// </summary>
        private static ValueHolder<string> CreateDzfpNoKey(object e)
        {
            return new ValueHolder<string>(((ImportDetails)e).dzfp_no);
        }

        /// <summary>
        /// Produces a five-part record per group: two string sequences, two decimal totals and a
        /// third string sequence. The totals are summed now; the three sequences stay deferred over
        /// the group.
        /// </summary>
        private static KeyValueRecord<IEnumerable<string>, IEnumerable<string>, decimal, decimal, IEnumerable<string>> BuildImportGroupTotals(IGrouping<ValueHolder<string>, ImportDetails> e)
        {
            if (importCodeSelector2 == null)
            {
                importCodeSelector2 = new Func<ImportDetails, string>(GetStringValue);
            }
            IEnumerable<string> codes = e.Select(importCodeSelector2);
            if (importDescriptionSelector == null)
            {
                importDescriptionSelector = new Func<ImportDetails, string>(GetStringKey);
            }
            IEnumerable<string> descriptions = e.Select(importDescriptionSelector);
            if (importFirstAmountSelector == null)
            {
                importFirstAmountSelector = new Func<ImportDetails, decimal>(GetDecimalValue);
            }
            decimal firstAmount = e.Sum(importFirstAmountSelector);
            if (importSecondAmountSelector == null)
            {
                importSecondAmountSelector = new Func<ImportDetails, decimal>(GetDecimalAmount2);
            }
            decimal secondAmount = e.Sum(importSecondAmountSelector);
            if (importCodeSelector == null)
            {
                importCodeSelector = new Func<ImportDetails, string>(GetStringField);
            }
            return new KeyValueRecord<IEnumerable<string>, IEnumerable<string>, decimal, decimal, IEnumerable<string>>(codes, descriptions, firstAmount, secondAmount, e.Select(importCodeSelector));
        }

        /// <summary>
        /// The model is removed from BgdCollectionNew only when newBgdModels contains it; otherwise
        /// nothing changes.
        /// </summary>
        private void RemoveNewBgd(NewMatchingBgdModel e)
        {
            if (newBgdModels.Contains(e))
            {
                BgdCollectionNew.Remove(e);
            }
        }

        /// <summary>
        /// Same guard for Fp: removal from FpCollectionNew happens only when newFpModels contains
        /// the model.
        /// </summary>
        private void RemoveNewFp(NewMatchingFpModel e)
        {
            if (newFpModels.Contains(e))
            {
                FpCollectionNew.Remove(e);
            }
        }
    }
}
