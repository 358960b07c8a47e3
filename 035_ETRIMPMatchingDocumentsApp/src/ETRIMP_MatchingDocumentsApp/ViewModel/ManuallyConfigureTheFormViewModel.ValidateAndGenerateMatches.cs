/*
 * Builds the rows of a manual matching form from the loaded export customs declarations
 * (BgdAllCollection) and invoices (invoices2), after first checking that at least one of each is
 * selected. Whichever side has fewer entries is spread over the other: with fewer declarations
 * there is one row per invoice, otherwise one row per declaration. A lone declaration's quantity
 * or a lone invoice's unsettled amount goes whole to the first row. The rows are added to
 * MatchingModifyModels, the SumValuesMatching summary is rebuilt, and business type selections are
 * adjusted. ResetState closes the flyout and replaces the row collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ValidateAndGenerateMatches(MetroWindow currentWindow)
        {
            // The selection checks use SelectedCollectionsBgd and SelectedCollectionsFp, but the
            // rows below are built from BgdAllCollection and invoices2.
            if (CountExports(SelectedCollectionsBgd) == 0)
            {
                ETRIMP_MessageBoxWPF.Show(currentWindow, GetResourceString(18066), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            if (CountInvoices(SelectedCollectionsFp) == 0)
            {
                ETRIMP_MessageBoxWPF.Show(currentWindow, GetResourceString(18088), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // The flyout opens before any rows are built.
            IsOpenFlyoutsPp = true;
            int bgdCount = CountExports(BgdAllCollection);
            int fpCount = CountInvoices(invoices2);

            // One list instance is assigned to every row's FilterOptions, so all rows share the
            // same two options.
            List<string> filterOptions = new List<string>();
            filterOptions.Add(GetResourceString(3666));
            filterOptions.Add(GetResourceString(3672));

            decimal remainingQuantity = 0m;
            decimal remainingAmount = 0m;

            // A tie goes to the per-declaration branch: with 2 declarations and 2 invoices, two
            // rows are built, one per declaration.
            if (bgdCount < fpCount)
            {
                CustomsDeclarationForExport firstDeclaration = BgdAllCollection.First();
                // The first declaration's FdQnt is carried across the rows and given whole to the
                // first one.
                remainingQuantity = GetCustomsExportFdQnt(firstDeclaration);

                foreach (Invoice invoice in invoices2)
                {
                    MatchingModifyModel matchingModifyModel = new MatchingModifyModel();
                    // The sequence number is one past the count of allModifyModels, passed to
                    // PadLeftString with width 2 and '0' padding.
                    int sortNumber = CountModifyModels(allModifyModels) + 1;
                    SetSbNo(matchingModifyModel, PadLeftString(sortNumber.ToString(), 2, '0'));
                    // ToList gives each row its own list of all declarations and invoices to
                    // choose from.
                    matchingModifyModel.CustomsDeclarations = BgdAllCollection.ToList();
                    matchingModifyModel.Invoices = invoices2.ToList();

                    // The quantity goes out only when there is exactly one declaration. With FdQnt
                    // 100 and three invoices, the first row gets CkQnt and JhQnt 100, leaving 0,
                    // so the next two rows get 0. A negative remainder is also set as 0.
                    if (bgdCount == 1)
                    {
                        SetBgdNoSelected(matchingModifyModel, ConcatThreeStrings(GetCustomsExportBgdNo(firstDeclaration), GetResourceString(3660), PadLeftString(GetExportSpxh(firstDeclaration), 2, '0')));
                        SetCmcode(matchingModifyModel, GetExportCmCode(firstDeclaration));
                        SetCkQnt(matchingModifyModel, IsLessThan(remainingQuantity, 0m) ? 0m : remainingQuantity);
                        SetJhQnt(matchingModifyModel, IsLessThan(remainingQuantity, 0m) ? 0m : remainingQuantity);
                        remainingQuantity = SubtractDecimal(remainingQuantity, GetCkQnt(matchingModifyModel));
                    }

                    SetZyspNoSelected(matchingModifyModel, ConcatStrings(GetInvoiceFpDm(invoice), GetInvoiceFpNo(invoice)));
                    SetSzSelected(matchingModifyModel, GetResourceString(3666));
                    // Je is the invoice amount minus what matchingDocumentBizLogic reports as
                    // already settled for the key of FpDm followed by FpNo.
                    SetJe(matchingModifyModel, SubtractDecimal(GetInvoiceJe(invoice), GetMatchingDocumentYzjsAmt(matchingDocumentBizLogic, ConcatStrings(GetInvoiceFpDm(invoice), GetInvoiceFpNo(invoice)))));
                    matchingModifyModel.FilterOptions = filterOptions;

                    // When invoice inheritance is on, the declaration's InvNo2 is used, or the
                    // form's InvNo when that is null or empty.
                    if (GetIsStartInvoiceInherit())
                    {
                        SetInvNo(matchingModifyModel, IsNullOrEmptyString(GetExportInvNo2(firstDeclaration)) ? InvNo : (string)GetExportInvNo2(firstDeclaration));
                    }

                    MatchingModifyModels.Add(matchingModifyModel);
                }
            }
            else
            {
                // firstInvoice stays null unless exactly one invoice exists, and it is read only
                // under that same condition.
                Invoice firstInvoice = null;
                if (fpCount == 1)
                {
                    firstInvoice = invoices2.First();
                    // With invoice Je 500 and 200 already settled, 300 remains. The first
                    // declaration row gets Je 300 and later rows get 0.
                    remainingAmount = SubtractDecimal(GetInvoiceJe(firstInvoice), GetMatchingDocumentYzjsAmt(matchingDocumentBizLogic, ConcatStrings(GetInvoiceFpDm(firstInvoice), GetInvoiceFpNo(firstInvoice))));
                }

                foreach (CustomsDeclarationForExport declaration in BgdAllCollection)
                {
                    MatchingModifyModel matchingModifyModel = new MatchingModifyModel();
                    int sortNumber = CountModifyModels(allModifyModels) + 1;
                    SetSbNo(matchingModifyModel, PadLeftString(sortNumber.ToString(), 2, '0'));
                    matchingModifyModel.CustomsDeclarations = BgdAllCollection.ToList();
                    matchingModifyModel.Invoices = invoices2.ToList();
                    SetBgdNoSelected(matchingModifyModel, ConcatThreeStrings(GetCustomsExportBgdNo(declaration), GetResourceString(3660), PadLeftString(GetExportSpxh(declaration), 2, '0')));

                    if (fpCount == 1)
                    {
                        SetZyspNoSelected(matchingModifyModel, ConcatStrings(GetInvoiceFpDm(firstInvoice), GetInvoiceFpNo(firstInvoice)));
                        SetJe(matchingModifyModel, IsLessThan(remainingAmount, 0m) ? 0m : remainingAmount);
                        remainingAmount = SubtractDecimal(remainingAmount, GetJe(matchingModifyModel));
                    }

                    SetSzSelected(matchingModifyModel, GetResourceString(3666));
                    SetCmcode(matchingModifyModel, GetExportCmCode(declaration));
                    // Each declaration row takes its own full FdQnt as both CkQnt and JhQnt. No
                    // quantity is split here.
                    SetCkQnt(matchingModifyModel, GetCustomsExportFdQnt(declaration));
                    SetJhQnt(matchingModifyModel, GetCustomsExportFdQnt(declaration));
                    matchingModifyModel.FilterOptions = filterOptions;

                    if (GetIsStartInvoiceInherit())
                    {
                        SetInvNo(matchingModifyModel, IsNullOrEmptyString(GetExportInvNo2(declaration)) ? InvNo : (string)GetExportInvNo2(declaration));
                    }

                    MatchingModifyModels.Add(matchingModifyModel);
                }
            }

            // The summary template is filled with the totals of CkQnt, JhQnt and Je over all rows,
            // including rows from earlier runs still in the collection.
            SumValuesMatching = (string)FormatText(GetResourceString(18108),
                MatchingModifyModels.Sum(m => GetLocalAmount(m)),
                MatchingModifyModels.Sum(m => GetForeignAmount(m)),
                MatchingModifyModels.Sum(m => GetBalance(m)));

            // The business type is left unchanged unless at least one row's Ybbz equals the
            // compared resource string.
            if (MatchingModifyModels.Count(m => HasBusinessType(m)) <= 0)
            {
                return;
            }

            // With no stored codes, a default business type and name are set, and only codes whose
            // Ywlx code equals the default string are marked selected.
            if (IsNullOrEmptyString(businessTypeCodes))
            {
                BusinessType = GetResourceString(10552);
                _businessTypeName = GetResourceString(10566);
                List<BusinessTypeCode> codes = BusinessTypeCodes.ToList();
                codes.ForEach(SelectIfMatchingAlt);
                return;
            }

            Array codeParts = (Array)SplitString(businessTypeCodes, new char[] { ',' });
            // Codes are appended to only when the comma split gives one or two parts and the
            // default code string is not already in businessTypeCodes. With three or more parts
            // nothing changes.
            if (codeParts.Length > 0 && codeParts.Length < 3 && !StringContains(businessTypeCodes, GetResourceString(10552)))
            {
                BusinessType = (string)ConcatStrings(businessTypeCodes, GetResourceString(18196));
                _businessTypeName = (string)ConcatStrings(_businessTypeName, GetResourceString(18206));
                List<BusinessTypeCode> businessTypeCodeList = BusinessTypeCodes.ToList();
                businessTypeCodeList.ForEach(SelectIfMatching);
            }
        }

        /// <summary>
        /// These projections feed the three SumValuesMatching totals, in the order CkQnt, JhQnt,
        /// Je.
        /// </summary>
        private static decimal GetLocalAmount(object model)
        {
            return GetCkQnt(model);
        }

        private static decimal GetForeignAmount(object model)
        {
            return GetJhQnt(model);
        }

        private static decimal GetBalance(object model)
        {
            return GetJe(model);
        }

        /// <summary>
        /// A row counts only when its Ybbz value equals the fixed resource string.
        /// </summary>
        private static bool HasBusinessType(object model)
        {
            return AreStringsEqual(GetYbbzValue(model), GetResourceString(18220));
        }

        /// <summary>
        /// Used on the append path, it marks a code selected when its Ywlx code equals the default
        /// business type string.
        /// </summary>
        private static void SelectIfMatching(object code)
        {
            if (AreStringsEqual(GetYwlxCode(code), GetResourceString(10552)))
            {
                SetSelected(code, true);
            }
        }

        /// <summary>
        /// Used when businessTypeCodes is empty, it applies the same Ywlx comparison to every
        /// listed code.
        /// </summary>
        private static void SelectIfMatchingAlt(object code)
        {
            if (AreStringsEqual(GetYwlxCode(code), GetResourceString(10552)))
            {
                SetSelected(code, true);
            }
        }

        /// <summary>
        /// The row collection is replaced with a new empty instance rather than cleared, and the
        /// flyout is closed.
        /// </summary>
        private void ResetState()
        {
            IsOpenFlyoutsPp = false;
            MatchingModifyModels = new ObservableCollection<MatchingModifyModel>();
        }
    }
}
