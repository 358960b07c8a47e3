/*
 * Supplies helper members for a partial view model that pairs customs declaration models with
 * commodity codes, builds text keys and filter tests over declaration and invoice models, and
 * fills in a new declaration's type fields from existing matching rows. ApplyBgdModelValues is the
 * central method. It searches matchingModels for rows of the same declaration. When none matches
 * both declaration and item number, it copies goods-type, business-type and note values from the
 * first suitable rows or from fallbacks, then appends the declaration to CollectionNew. The three
 * predicate fields it uses are assigned on first use and reused by later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities.MatchingDocuments;
using System.Collections.ObjectModel;
using Entities;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.CustomsDeclaration;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel: ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Casts the untyped model to NewMatchingBgdModel, so passing any other type throws
        /// InvalidCastException.
        /// </summary>
        private static GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>> CreateModelCodesPair(object model, IEnumerable<CommodityCode> codes)
        {
            return new GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>>((NewMatchingBgdModel)model, codes);
        }

        /// <summary>
        /// DefaultIfEmpty yields one default element for a group with no codes, so a following
        /// flattening step still emits one pair for that declaration instead of dropping it.
        /// </summary>
        private static IEnumerable<CommodityCode> GetCodesOrDefault(GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>> group)
        {
            return group.GetCodes().DefaultIfEmpty();
        }

        /// <summary>
        /// Pairs the group's model with one code; a default element from GetCodesOrDefault passes
        /// through the cast as the default value.
        /// </summary>
        private static Shared.BgdCommodityPair<NewMatchingBgdModel, CommodityCode> CreateModelCommodityPair(GroupingTypes.BgdCommodityGroup<NewMatchingBgdModel, IEnumerable<CommodityCode>> group, object code)
        {
            return new Shared.BgdCommodityPair<NewMatchingBgdModel, CommodityCode>(group.GetModel(), (CommodityCode)code);
        }

        /// <summary>
        /// Assigns a new empty collection instead of clearing the old one, so anything still
        /// holding the previous instance keeps its items.
        /// </summary>
        private void InitializeFpCollection()
        {
            FpCollectionNewZdpd = new ObservableCollection<NewMatchingFpModel>();
        }

        private static string ConvertToText(object model)
        {
            return (string)GetCustomsExportBgdNo(model);
        }

        private static string ConvertToLabel(object model)
        {
            return (string)GetCustomsExportBgdNo(model);
        }

        /// <summary>
        /// The key is invoice number, resource string 18578, then invoice code; MatchesSearchText
        /// builds the same composite, so keys made here compare equal to that search input.
        /// </summary>
        private static string BuildInvoiceKey(object model)
        {
            return (string)ConcatThreeStrings(GetInvoiceFpNo(model), GetResourceString(18578), GetInvoiceFpDm(model));
        }

        private static string ReadNamedFieldCopy(object model)
        {
            return (string)ConcatThreeStrings(GetInvoiceFpNo(model), GetResourceString(18578), GetInvoiceFpDm(model));
        }

        /// <summary>
        /// Compares the declaration number with the bgdInput field using AreStringsEqual.
        /// </summary>
        private bool MatchesFilterValue(NewMatchingBgdModel model)
        {
            return AreStringsEqual(GetCustomsExportBgdNo(model), bgdInput);
        }

        private static string ReadObjectText(object model)
        {
            return (string)GetExportSpxh(model);
        }

        private void ApplyBgdModelValues(NewMatchingBgdModel model)
        {
            // The state object carries the new declaration so its MatchesBgdAndSpxh and MatchesBgd
            // methods can serve as predicates over matchingModels.
            GroupMatchState context = new GroupMatchState();
            context.NewBgd = model;
            var declaration = context.NewBgd;
            // Only when no existing row matches both declaration and item number does the method
            // fill fields and add a new row; otherwise only the invoice-number step at the end
            // runs.
            int count = matchingModels.Count(context.MatchesBgdAndSpxh);
            if (count < 1)
            {
                // rows is a deferred query and is enumerated again by each Where, Any and First
                // below.
                var rows = matchingModels.Where(context.MatchesBgd);
                if (rows.Any())
                {
                    // Assigns the predicate only when the field is null, so later calls reuse the
                    // same delegate.
                    if (isNewModifyActive == null)
                    {
                        isNewModifyActive = IsNotMatchingTypePredicate;
                    }
                    var typedRows = rows.Where(isNewModifyActive);
                    if (typedRows.Any())
                    {
                        // Both goods-type values come from the first row whose goods-type code is
                        // not blank.
                        SetHwlxCode(declaration, GetBgdHwlxCode(GetBgd(typedRows.First())));
                        SetDeclarationType(declaration, GetHwlx(GetBgd(typedRows.First())));
                    }

                    if (isNewModifyMatched == null)
                    {
                        isNewModifyMatched = IsNotBlankCodePredicate;
                    }
                    var codedRows = rows.Where(isNewModifyMatched);
                    if (codedRows.Any())
                    {
                        // Business type and name come from the first row whose business type is
                        // not blank.
                        SetBusinessType(declaration, GetBgdBusinessType(GetBgd(codedRows.First())));
                        SetBusinessTypeName(declaration, GetBgdBusinessTypeName(GetBgd(codedRows.First())));
                        // With the flag equal to resource 18220, a business type of one or two
                        // comma-separated parts that lacks resource 10552 gets resources 18196 and
                        // 18206 appended to type and name. For example, "A" (one part) is
                        // extended, while "A,B,C" (three parts) is left unchanged.
                        if (AreStringsEqual(GetExportYbBz(declaration), GetResourceString(18220)))
                        {
                            if (!IsNullOrEmptyString(GetBgdBusinessType(declaration))
                                && ((string[])SplitString(GetBgdBusinessType(declaration), new char[] { ',' })).Length > 0
                                && ((string[])SplitString(GetBgdBusinessType(declaration), new char[] { ',' })).Length < 3
                                && !StringContains(GetBgdBusinessType(declaration), GetResourceString(10552)))
                            {
                                SetBusinessType(declaration, ConcatStrings(GetBgdBusinessType(declaration), GetResourceString(18196)));
                                SetBusinessTypeName(declaration, ConcatStrings(GetBgdBusinessTypeName(declaration), GetResourceString(18206)));
                            }
                        }
                        else
                        {
                            // Otherwise, if resource 10552 is a whole element of the type list,
                            // the list is rebuilt without it. For example, parts A, that value,
                            // and B become A, separator 10560, then B.
                            string[] types = (string[])SplitString(GetBgdBusinessType(declaration), new char[] { ',' });
                            if (types.Contains(GetResourceString(10552)))
                            {
                                StringBuilder typeBuilder = new StringBuilder();
                                foreach (string type in types)
                                {
                                    if (AreStringsEqual(type, GetResourceString(10552)))
                                    {
                                        continue;
                                    }
                                    if (GetBuilderLength(typeBuilder) > 0)
                                    {
                                        AppendToBuilder(typeBuilder, GetResourceString(10560));
                                    }
                                    AppendToBuilder(typeBuilder, type);
                                }
                                SetBusinessType(declaration, typeBuilder.ToString());

                                // Names are filtered on their own by value, dropping entries equal
                                // to resource 10566 and joining the rest with the same separator.
                                string[] names = (string[])SplitString(GetBgdBusinessTypeName(declaration), new char[] { ',' });
                                StringBuilder nameBuilder = new StringBuilder();
                                foreach (string name in names)
                                {
                                    if (AreStringsEqual(name, GetResourceString(10566)))
                                    {
                                        continue;
                                    }
                                    if (GetBuilderLength(nameBuilder) > 0)
                                    {
                                        AppendToBuilder(nameBuilder, GetResourceString(10560));
                                    }
                                    AppendToBuilder(nameBuilder, name);
                                }
                                SetBusinessTypeName(declaration, nameBuilder.ToString());
                            }
                        }
                    }
                    else if (AreStringsEqual(GetExportYbBz(declaration), GetResourceString(18220)))
                    {
                        SetBusinessType(declaration, GetResourceString(10552));
                        SetBusinessTypeName(declaration, GetResourceString(10566));
                    }
                    else if (WzfIsMatchingType && WzfBusinessTypeName != null && !StringContains(WzfBusinessTypeName, GetResourceString(10566)))
                    {
                        SetBusinessType(declaration, WzfBusinessType);
                        SetBusinessTypeName(declaration, WzfBusinessTypeName);
                    }
                    else
                    {
                        SetBusinessType(declaration, "");
                        SetBusinessTypeName(declaration, "");
                    }

                    if (isNewModifySelected == null)
                    {
                        isNewModifySelected = IsNotBlankNamePredicate;
                    }
                    // The note comes from the first row whose normalized note is not blank and is
                    // stored in normalized form.
                    var notedRows = rows.Where(isNewModifySelected);
                    if (notedRows.Any())
                    {
                        SetBgdMxNote(declaration, NormalizeText(GetBgdMxNote(GetBgd(notedRows.First()))));
                    }
                }
                else if (AreStringsEqual(GetExportYbBz(declaration), GetResourceString(18220)))
                {
                    // No existing row shares this declaration at all, so the same fallback chain
                    // as above sets business type and name.
                    SetBusinessType(declaration, GetResourceString(10552));
                    SetBusinessTypeName(declaration, GetResourceString(10566));
                }
                else if (WzfIsMatchingType && WzfBusinessTypeName != null && !StringContains(WzfBusinessTypeName, GetResourceString(10566)))
                {
                    SetBusinessType(declaration, WzfBusinessType);
                    SetBusinessTypeName(declaration, WzfBusinessTypeName);
                }
                else
                {
                    SetBusinessType(declaration, "");
                    SetBusinessTypeName(declaration, "");
                }

                // The declaration is wrapped and added to CollectionNew only in the no-exact-match
                // case.
                MatchingModifyNewModel newRow = new MatchingModifyNewModel();
                SetModifyBgd(newRow, declaration);
                CollectionNew.Add(newRow);
            }

            // Runs whatever the match count. It sets the invoice number from InvNo when
            // inheritance is on and the declaration's second invoice number field is empty.
            if (GetIsStartInvoiceInherit() && IsNullOrEmptyString(GetExportInvNo2(declaration)))
            {
                SetExportInvNo(declaration, InvNo);
            }
        }

        /// <summary>
        /// Despite its name, this tests that the row's declaration has a non-empty goods-type code.
        /// </summary>
        private static bool IsNotMatchingTypePredicate(object row)
        {
            return !IsNullOrEmptyString(GetBgdHwlxCode(GetBgd(row)));
        }

        private static bool IsNotBlankCodePredicate(object row)
        {
            return !IsNullOrEmptyString(GetBgdBusinessType(GetBgd(row)));
        }

        private static bool IsNotBlankNamePredicate(object row)
        {
            // Tests the normalized note, the same form that ApplyBgdModelValues later stores.
            return !IsNullOrEmptyString(NormalizeText(GetBgdMxNote(GetBgd(row))));
        }

        private bool MatchesSearchText(NewMatchingFpModel model)
        {
            // Matches when the input equals either the composite number-separator-code key or the
            // bare invoice number.
            return AreStringsEqual(ConcatThreeStrings(GetInvoiceFpNo(model), GetResourceString(18578), GetInvoiceFpDm(model)), fpInput) || AreStringsEqual(GetInvoiceFpNo(model), fpInput);
        }

        private bool MatchesSelectedCode(JbsCmcode code)
        {
            // Compares the code with the commodity code on ReferenceModel's declaration, so
            // ReferenceModel must be set before this is used as a filter.
            return AreStringsEqual(GetJbsCommodityCode(code), GetMatchingBgdTzCmcode(GetBgd(ReferenceModel)));
        }

        private static string ReadCodeText(object model)
        {
            return (string)GetInvoiceFpNo(model);
        }

        private static void ResetFlag(object model)
        {
            SetSelected(model, false);
        }

        /// <summary>
        /// Each of these three selectors returns one stored field unchanged: amount here, then the
        /// Se and Qnt fields below.
        /// </summary>
        private static decimal ToDecimalAmount(object model)
        {
            return GetImportAmt(model);
        }

        private static decimal ToDecimalQuantity(object model)
        {
            return GetImportSe(model);
        }

        private static decimal ToDecimalValue(object model)
        {
            return GetImportQnt(model);
        }

        private bool HasMultipleVatInvoices(NewMatchingFpModel model)
        {
            // True only when the model has more than one VAT invoice and at least one of them is
            // not among the filter tokens.
            return CountFpModelList(model.VatInvoiceDz) > 1 && model.VatInvoiceDz.Count(IsNotInFilterTokens) > 0;
        }

        private static bool IsBooleanFlagSet(object window)
        {
            return IsWindowActive(window);
        }

        private static bool HasMatchingSuffix(object model)
        {
            // True when the invoice's Pp flag differs from resource string 3642.
            return AreStringsNotEqual(GetInvoicePpFlag(model), GetResourceString(3642));
        }
    }
}
