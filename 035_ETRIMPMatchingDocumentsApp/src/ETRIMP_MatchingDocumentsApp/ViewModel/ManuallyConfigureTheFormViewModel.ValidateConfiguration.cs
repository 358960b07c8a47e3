/*
 * Checks a manual document configuration before it is accepted, running a fixed sequence of checks
 * over matchingModels and the form fields. It returns false at the first check that fails or that
 * the user declines. Hard failures show a warning with only a confirm button, while softer ones
 * ask a question and continue only on agreement. One ConfigState object is shared with the helper
 * scopes (DpcodeFilterScope, AssociationState, ComparisonHelpers, DateRangeFilter), whose
 * predicate methods read and write its fields, so the order of steps matters. HasFpItems is built
 * in the group loop and read near the end, and HasMatchingRows and HasPendingFlag are reset just
 * before ProcessEachFp runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配单弹窗展示数据
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// e owns the warning boxes, while several Yes/No confirmations pass null as the owner
        /// instead. For those prompts only an explicit false answer stops validation, so a null
        /// result lets it continue.
        /// </summary>
        private bool ValidateConfiguration(MetroWindow e)
        {
            // OwningViewModel links the shared state back to this view model so the helper
            // predicates below can reach it.
            ConfigState configState = new ConfigState();
            configState.OwningViewModel = this;

            // With no rows there is nothing to validate, so the method stops here before any other
            // check.
            if (matchingModels.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14480), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // The normalized company code needs at least 10 characters, so a 9-character value is
            // rejected.
            if (NormalizeText(CompanyCodeText).Length < 10)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13548), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // Applies only when pageIndex is 6. Substring(4, 2) needs AssociationNumber to have at
            // least 6 characters; for "ABCDEF" it gives dpcode "EF".
            if (pageIndex == 6)
            {
                DpcodeFilterScope dpcodeScope = new DpcodeFilterScope();
                dpcodeScope.ParentScope = configState;
                dpcodeScope.dpcode = AssociationNumber.Substring(4, 2);
                // When no DpcodeCollection entry passes MatchesDpcode, the user is asked to
                // confirm using a message formatted with that code.
                if (DpcodeCollection.Count(dpcodeScope.MatchesDpcode) < 1)
                {
                    bool? dpcodeResult = ETRIMP_MessageBoxWPF.Show(null, string.Format(GetResourceString(13576), dpcodeScope.dpcode), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                    if (dpcodeResult == false)
                    {
                        return false;
                    }
                }
            }

            // YearText keeps the first four characters of DifferenceThreshold, or the whole string
            // when it has three or fewer. For example, "ABCDEFG" gives "ABCD" and "ABC" stays
            // "ABC".
            configState.YearText = DifferenceThreshold.Length > 3 ? DifferenceThreshold.Substring(0, 4) : DifferenceThreshold;
            // YearText must be set before this line because IsYearMismatch runs on configState.
            // The Where is lazy and is only evaluated by Any.
            IEnumerable<MatchingModifyNewModel> yearMismatches = matchingModels.Where(configState.IsYearMismatch);
            if (yearMismatches.Any())
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13630), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // Any row that IsAfterPeriod accepts blocks the configuration outright.
            IEnumerable<MatchingModifyNewModel> afterPeriod = matchingModels.Where(IsAfterPeriod);
            if (afterPeriod.Any())
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13684), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // These flags gather results from every group and are only reported after the loop.
            // confirmText is read now but used only in the later confirmation prompt.
            bool amountMismatch = false;
            bool hasEmptyGroup = false;
            bool missingFp = false;
            configState.HasFpItems = false;
            string confirmText = GetResourceString(14514);

            // Rows are grouped by BuildGroupKey and each group is summarized. The query is lazy,
            // so the summaries are built as the foreach runs.
            IEnumerable<GroupSummary<decimal, decimal, int, int, List<MatchingModifyNewModel>, DateTime>> summaries = matchingModels.GroupBy(BuildGroupKey).Select(BuildGroupSummary);
            foreach (GroupSummary<decimal, decimal, int, int, List<MatchingModifyNewModel>, DateTime> summary in summaries)
            {
                // A fresh AssociationState for each group keeps NoFpItems local to that group
                // while still sharing configState.
                AssociationState association = new AssociationState();
                association.ModelScope = configState;
                // A group whose FirstCount is below 1 marks the whole configuration as having an
                // empty group.
                if (summary.FirstCount < 1)
                {
                    hasEmptyGroup = true;
                }
                // A group whose amounts differ only triggers a confirmation later, and only
                // outside 自动配单 mode.
                if (summary.FirstAmount != summary.SecondAmount)
                {
                    amountMismatch = true;
                }
                // NoFpItems is reset for the group and then FlagIfNoFp visits each item. The group
                // counts as missing only when SecondCount is above 0 and the flag ended up set.
                association.NoFpItems = false;
                summary.Items.ForEach(association.FlagIfNoFp);
                if (summary.SecondCount > 0 && association.NoFpItems)
                {
                    missingFp = true;
                }

                // Once HasFpItems is true, later groups skip the date test below, but they still
                // feed the three flags above because those steps run first.
                if (configState.HasFpItems)
                {
                    continue;
                }
                // The date test runs only while at least one CollectionNew entry passes
                // IsPrimaryTypeMatch.
                if (CollectionNew.Count(IsPrimaryTypeMatch) <= 0)
                {
                    continue;
                }
                // A group date on or after the cutoff parsed from a resource string sets
                // HasFpItems directly. Otherwise SetHasFpItems is applied to each item.
                if (IsDateOnOrAfter(ConvertToDateTime(summary.Date), ConvertStringToDateTime(GetResourceString(13890))))
                {
                    configState.HasFpItems = true;
                }
                else
                {
                    summary.Items.ForEach(configState.SetHasFpItems);
                }
            }

            // An empty group is reported before missing items, whichever group showed each problem
            // first.
            if (hasEmptyGroup)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14616), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            if (missingFp)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14660), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // Both flags are reset here. ProcessEachFp then runs over a ToList copy of the rows,
            // and the flags are tested right after.
            configState.HasMatchingRows = true;
            configState.HasPendingFlag = false;
            matchingModels.ToList().ForEach(configState.ProcessEachFp);

            // A cleared HasMatchingRows blocks the configuration only in 国际贸易 declaration mode.
            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.国际贸易 && !configState.HasMatchingRows)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14736), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            if (configState.HasPendingFlag)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(14782), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // The older-row prompt and the database lookup below run only when at least one row
            // passes IsSecondaryTypeMatch.
            int secondaryCount = matchingModels.Count(IsSecondaryTypeMatch);
            if (secondaryCount > 0)
            {
                int olderCount = matchingModels.Count(IsOlderThanTwoMonths);
                if (olderCount > 0)
                {
                    bool? olderResult = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(14832), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                    if (olderResult == false)
                    {
                        return false;
                    }
                }

                // The query text joins five parts: fixed resource fragments with the current time
                // formatted twice, using the same format resource each time.
                string[] queryParts = new string[5];
                queryParts[0] = GetResourceString(14926);
                queryParts[1] = GetCurrentTime().ToString(GetResourceString(3058));
                queryParts[2] = GetResourceString(15012);
                queryParts[3] = GetCurrentTime().ToString(GetResourceString(3058));
                queryParts[4] = GetResourceString(15054);
                DataSet dataSet = QueryMatchingDocumentData(matchingDocumentBizLogic, GetResourceString(14900), string.Concat(queryParts));
                // The finally block disposes the DataSet even when the method returns false from
                // inside the try.
                try
                {
                    // Only the first row of the first table is examined. A null or empty result
                    // skips the prompt.
                    if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
                    {
                        string rowValue = dataSet.Tables[0].Rows[0][GetResourceString(15100)].ToString().ToUpper();
                        // The uppercased column value is wrapped in the same resource string on
                        // both sides before the Contains test. When that wrapped text is absent
                        // from the list resource, the user is asked to confirm.
                        if (!GetResourceString(15086).Contains(string.Concat(GetResourceString(10560), rowValue, GetResourceString(10560))))
                        {
                            bool? dataResult = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15118), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                            if (dataResult == false)
                            {
                                return false;
                            }
                        }
                    }
                }
                finally
                {
                    if (dataSet != null)
                    {
                        dataSet.Dispose();
                    }
                }
            }

            // Non-blank rows are mapped by IsSecondaryTypeMatchAlt and grouped by that value. More
            // than one distinct value means the rows are mixed, which is rejected.
            if (matchingModels.Where(IsNotBlank).Select(IsSecondaryTypeMatchAlt).GroupBy(IdentityPredicate).Count() > 1)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15214), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.Sure);
                return false;
            }

            // Asks only when the foreign-service element is not Visible and the group loop set
            // HasFpItems. Answering Cancel stops validation.
            if (GetForeignServiceVisibility() != System.Windows.Visibility.Visible && configState.HasFpItems)
            {
                bool? fpResult = ETRIMP_MessageBoxWPF.Show(e, confirmText, ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.SureOrCancel);
                if (!fpResult.Value)
                {
                    return false;
                }
            }

            // The amount mismatch collected in the loop is confirmed here, except in 自动配单 mode.
            if (amountMismatch && MatchingDocumentsViewModel.instance.TheCurrentEntityType != TheCurrentEntityType.自动配单)
            {
                bool? amountResult = ETRIMP_MessageBoxWPF.Show(e, GetResourceString(15244), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.SureOrCancel);
                if (!amountResult.Value)
                {
                    return false;
                }
            }

            // The prompt appears only when at least one default-code row also passes
            // HasUnexcludedThreePartCode.
            IEnumerable<MatchingModifyNewModel> defaultCodeModels = matchingModels.Where(IsDefaultCodeMatch);
            if (defaultCodeModels.Any() && defaultCodeModels.Count(HasUnexcludedThreePartCode) > 0)
            {
                bool? codeResult = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15308), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                if (codeResult == false)
                {
                    return false;
                }
            }

            // In 自动配单 mode, any row with a quantity mismatch needs confirmation.
            if (MatchingDocumentsViewModel.instance.TheCurrentEntityType == TheCurrentEntityType.自动配单 && matchingModels.Count(HasQuantityMismatch) > 0)
            {
                bool? autoResult = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(15392), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                if (autoResult == false)
                {
                    return false;
                }
            }

            // A null SysinfKZList, or no eligible entries, ends validation with success and skips
            // the date-range check.
            IEnumerable<EnterpriseKZEntity> sysInf = ETRIMP_Common.GlobalSystemParam.SysinfKZList != null
                ? ETRIMP_Common.GlobalSystemParam.SysinfKZList.Where(IsSysinfoEligible)
                : null;
            if (sysInf == null)
            {
                return true;
            }
            if (!sysInf.Any())
            {
                return true;
            }

            ComparisonHelpers helpers = new ComparisonHelpers();
            helpers.RowScope = configState;
            // EndDateText is the latest GetDocumentDate, formatted with the same format resource,
            // and MatchesEndDate filters the entries against it.
            helpers.EndDateText = sysInf.Max(GetDocumentDate).ToString(GetResourceString(3058));
            IEnumerable<EnterpriseKZEntity> latestInfos = sysInf.Where(helpers.MatchesEndDate);
            if (!latestInfos.Any())
            {
                return true;
            }

            DateRangeFilter dateRange = new DateRangeFilter();
            dateRange.Comparison = helpers;
            dateRange.Outer = configState;
            // The first entry with the latest date supplies the start and end of the range.
            // DateRangeFilter holds helpers and configState for IsInDateRange.
            dateRange.FromDate = ParseToDateTime(GetEnterpriseStartDate(latestInfos.First()));
            dateRange.ToDate = ParseToDateTime(GetEnterpriseEndDate(latestInfos.First()));
            IEnumerable<MatchingModifyNewModel> inRange = matchingModels.Where(dateRange.IsInDateRange);
            // If any row falls inside that range, the user must confirm. Only an explicit No stops
            // validation.
            if (inRange.Any())
            {
                bool? rangeResult = ETRIMP_MessageBoxWPF.Show(null, GetResourceString(13802), ETRIMP_MessageBoxCaption.确认, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesOrNo);
                if (rangeResult == false)
                {
                    return false;
                }
            }

            // Every check either passed or was confirmed by the user.
            return true;
        }
    }
}
