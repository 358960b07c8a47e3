/*
 * Validates the manually configured matching rows before the form is accepted, returning true to
 * proceed and false to stop. ConfigureTheForm runs a fixed chain of checks over allModifyModels,
 * each showing a warning on window e and returning false on the first failure. The checks cover
 * row count, per-row predicates, company code length, year, threshold, and grouped amount totals.
 * It then compares the rows against the latest enterprise period from
 * GlobalSystemParam.SysinfKZList, where the user confirms with Yes/No prompts. One FilterContext
 * is shared by the filter scopes so their predicates read the same year text and owner.
 */
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Returns false as soon as any check fails or the user answers No, and true once every
        /// check is passed.
        /// </summary>
        private bool ConfigureTheForm(MahApps.Metro.Controls.MetroWindow e)
        {
            // The scope objects created later keep a reference to this context, so yearText set
            // below is visible to their predicates.
            FilterContext filterContext = new FilterContext();
            filterContext.owner = this;

            // An empty row set is rejected before the per-row checks, so the Count checks that
            // follow never run on zero rows.
            if (CountModifyModels(allModifyModels) == 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13464), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // A single row for which IsValidBusinessCode returns true is enough to reject the
            // form.
            if (allModifyModels.Count(IsValidBusinessCode) > 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13490), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            if (allModifyModels.Count(IsValidFpCode) > 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13518), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // The company code is normalized first, and anything shorter than 10 characters after
            // that is rejected.
            if (GetStringLength(NormalizeText(CompanyCodeText)) < 10)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13548), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // The dpcode check applies only when pageIndex is 6.
            if (pageIndex == 6)
            {
                DpCodeFilterScope dpCodeScope = new DpCodeFilterScope();
                dpCodeScope.yearFilter = filterContext;
                dpCodeScope.dpcode = SubstringRange(AssociationNumber, 4, 2);
                if (DpcodeCollection.Count(dpCodeScope.MatchesDpCode) < 1)
                {
                    // The owner is null here, unlike the warnings, which use e. Only an explicit
                    // No (false) aborts, so a null result continues.
                    bool? killToken = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, FormatStringWithOne(GetResourceString(13576), dpCodeScope.dpcode), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                    if (killToken == false)
                    {
                        return false;
                    }
                }
            }

            // Values of four or more characters are cut with SubstringRange(DifferenceThreshold,
            // 0, 4), and shorter ones are used whole. This runs before the Where below is
            // enumerated, which matters because MatchesYear reads yearText lazily.
            filterContext.yearText = (string)(GetStringLength(DifferenceThreshold) > 3 ? SubstringRange(DifferenceThreshold, 0, 4) : DifferenceThreshold);

            IEnumerable<MatchingModifyModel> yearMismatches = allModifyModels.Where(filterContext.MatchesYear);
            if (yearMismatches.Any())
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13630), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            IEnumerable<MatchingModifyModel> overThreshold = allModifyModels.Where(IsDifferenceAboveThreshold);
            if (overThreshold.Any())
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13684), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // Rows are grouped by CreateBgdCmcKey and each group's amounts are summed. If any
            // group satisfies HasUnmatchedAmounts, a warning is shown.
            var unmatchedGroups = allModifyModels.AsEnumerable()
                .GroupBy(CreateBgdCmcKey)
                .Select(SumModifyGroup)
                .Where(HasUnmatchedAmounts)
                .Select(WrapGroupFirst);
            if (unmatchedGroups.Count() > 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13728), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // Groups whose summed total is zero or negative are rejected.
            var nonPositiveGroups = allModifyModels.AsEnumerable()
                .GroupBy(CreateBgdCmcKey2)
                .Select(SumModifyGroupSummary)
                .Where(IsZeroOrNegativeTotal)
                .Select(WrapSummaryFirst);
            if (nonPositiveGroups.Count() > 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13758), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // Same pattern with the SzZysp key and summary. Any non-positive group stops the form.
            var nonPositiveSzZyspGroups = allModifyModels.AsEnumerable()
                .GroupBy(CreateSzZyspCmcKey)
                .Select(SumSzZyspGroup)
                .Where(IsZeroOrNegativeSummary)
                .Select(WrapSzZyspFirst);
            if (nonPositiveSzZyspGroups.Count() > 0)
            {
                ETRIMP_MessageBoxWPF.Show(e, GetResourceString(13780), ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return false;
            }

            // A null list, or no entry passing MatchesExportFilter, skips every enterprise-period
            // check and accepts the form.
            IEnumerable<EnterpriseKZEntity> enterprises = GlobalSystemParam.SysinfKZList != null
                ? GlobalSystemParam.SysinfKZList.Where(MatchesExportFilter)
                : null;
            if (enterprises == null || !enterprises.Any())
            {
                return true;
            }

            EnterpriseFilterScope enterpriseScope = new EnterpriseFilterScope();
            enterpriseScope.yearFilter = filterContext;
            // Takes the latest date over the filtered enterprises and formats it with the format
            // string from resource 3058. Enterprises whose end year matches that text are then
            // kept.
            DateTime latestDate = enterprises.Max<EnterpriseKZEntity, DateTime>(ReadDateValue2);
            enterpriseScope.endYearText = latestDate.ToString(GetResourceString(3058));

            IEnumerable<EnterpriseKZEntity> latestEnterprises = enterprises.Where(enterpriseScope.MatchesEndYear);
            if (!latestEnterprises.Any())
            {
                return true;
            }

            DateRangeFilterScope dateRangeScope = new DateRangeFilterScope();
            dateRangeScope.enterpriseFilter = enterpriseScope;
            dateRangeScope.yearFilter = filterContext;
            // Only the first matching enterprise supplies the start and end dates of the period.
            dateRangeScope.startDate = ParseToDateTime(GetEnterpriseStartDate(latestEnterprises.First()));
            dateRangeScope.endDate = ParseToDateTime(GetEnterpriseEndDate(latestEnterprises.First()));

            // If no row falls inside that period, the form is accepted without a prompt.
            IEnumerable<MatchingModifyModel> inDateRange = allModifyModels.Where(dateRangeScope.IsWithinDateRange);
            if (!inDateRange.Any())
            {
                return true;
            }

            // The final confirmation blocks only on No, so Yes or a dismissed dialog returns true.
            bool? proceed = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, GetResourceString(13802), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
            if (proceed == false)
            {
                return false;
            }
            return true;
        }
    }
}
