/*
 * Supplies the small static delegates that this view model's LINQ queries over MatchingModifyModel
 * rows use: string extractors, join rows with adjustment and commodity codes, grouping keys and
 * per-group column projections. Parameters typed object are cast straight to MatchingModifyModel
 * or string, so a value of another runtime type throws InvalidCastException. Many selector
 * delegates live in static fields and are created on first use, so every later call on any
 * instance reuses them. BuildGroupedColumns takes groups whose key type matches the pair made by
 * CreateBgdCmcodeKey, while HasDuplicateGroups works on string-keyed groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配置界面的ViewModel
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Runs the GetModifyCommodityCode value through ConvertToDisplayValue and casts the
        /// result; a null result stays null, a non-string result throws.
        /// </summary>
        private static string CastToStringPrimary(object e)
        {
            return (string)ConvertToDisplayValue(GetModifyCommodityCode(e));
        }

        /// <summary>
        /// Same shape as CastToStringPrimary, but reads from GetAdjustmentCommodityCode.
        /// </summary>
        private static string CastToStringSecondary(object e)
        {
            return (string)ConvertToDisplayValue(GetAdjustmentCommodityCode(e));
        }

        /// <summary>
        /// Builds one join row from an untyped model and adjustment; each cast throws if its
        /// argument is of another type.
        /// </summary>
        private static PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode> CreateAdjustmentCommodityPair(object e, object o)
        {
            return new PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode>((MatchingModifyModel)e, (AdjustmentCommodityCode)o);
        }

        /// <summary>
        /// Join filter: keeps a row only when the model's BgdNoSelected equals the adjustment's
        /// bgd_no under the == operator of their declared types.
        /// </summary>
        private static bool MatchesBgdNo(PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode> e)
        {
            return e.GetModel().BgdNoSelected == e.GetAdjustment().bgd_no;
        }

        /// <summary>
        /// Projects a join row down to its model and the adjustment's tz_cmcode, dropping the rest
        /// of the adjustment.
        /// </summary>
        private static CommodityResults.AdjustmentPairSummary<MatchingModifyModel, string> CreateTzCmcodePair(PairModels.AdjustmentJoinRow<MatchingModifyModel, AdjustmentCommodityCode> e)
        {
            return new CommodityResults.AdjustmentPairSummary<MatchingModifyModel, string>(e.GetModel(), e.GetAdjustment().tz_cmcode);
        }

        /// <summary>
        /// Casts the GetModifyTzCode value directly, without ConvertToDisplayValue;
        /// CastToStringSenary does the same.
        /// </summary>
        private static string CastToStringTertiary(object e)
        {
            return (string)GetModifyTzCode(e);
        }

        private static string CastToStringQuaternary(object e)
        {
            return (string)GetCommodityCodeValue(e);
        }

        /// <summary>
        /// Pairs a model with the whole sequence of commodity codes matched to it, the shape a
        /// group join produces.
        /// </summary>
        private static GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>> CreateCommodityListPair(object e, IEnumerable<CommodityCode> o)
        {
            return new GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>>((MatchingModifyModel)e, o);
        }

        private static IEnumerable<CommodityCode> SelectCommoditiesOrDefault(GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>> e)
        {
            // DefaultIfEmpty turns an empty sequence into one holding a single default element, so
            // a model with no commodities still yields one item when flattened.
            return e.GetCommodities().DefaultIfEmpty();
        }

        /// <summary>
        /// Pairs the group's model with one commodity; for the element added by
        /// SelectCommoditiesOrDefault, o holds the type's default value.
        /// </summary>
        private static Shared.BgdCommodityPair<MatchingModifyModel, CommodityCode> CreateCommodityItemPair(GroupingTypes.BgdCommodityGroup<MatchingModifyModel, IEnumerable<CommodityCode>> e, object o)
        {
            return new Shared.BgdCommodityPair<MatchingModifyModel, CommodityCode>(e.GetModel(), (CommodityCode)o);
        }

        private static string CastToStringSenary(object e)
        {
            return (string)GetModifyTzCode(e);
        }

        private static string CastToStringSeptenary(object e)
        {
            return (string)GetJbsCommodityCode(e);
        }

        private static ColumnMapModels.ColumnMapRow<MatchingModifyModel, Dictionary<string, string>> CreateTaxSlDictionaryPair(object e, object o)
        {
            MatchingModifyModel model = (MatchingModifyModel)e;

            // Twelve positional arguments: a decrypted resource string first, then TzCmcode,
            // quantity, total amount, Kpdate, LjDate, InvoiceQuantity and ZyspNoSelected, with
            // empty strings in the second, fourth, ninth and tenth places. The numbers and dates
            // are passed as text from their own ToString.
            return new ColumnMapModels.ColumnMapRow<MatchingModifyModel, Dictionary<string, string>>(model, ETRIMP_BusinessLogic.SimplifyMergeTax.Get_tz_slWM(
                Formatting.CryptoHelper.DecryptResourceString(14144),
                string.Empty,
                model.TzCmcode,
                string.Empty,
                model.CommodityQuantity.ToString(),
                model.TotalAmount.ToString(),
                model.Kpdate.ToString(),
                model.LjDate.ToString(),
                string.Empty,
                string.Empty,
                model.InvoiceQuantity,
                model.ZyspNoSelected));
        }

        private static string CastToStringOctonary(object e)
        {
            return (string)GetModifyGhfnsNo(e);
        }

        /// <summary>
        /// Builds the same holder as WrapGroupWithKey.
        /// </summary>
        private static MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>> WrapGroup(IGrouping<string, MatchingModifyModel> e)
        {
            return new MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>>(e);
        }

        private static string CastToStringNonary(object e)
        {
            return (string)GetBgdNoSelected(e);
        }

        /// <summary>
        /// True only when the group has more than one member and those members carry more than one
        /// ReadReference value. Example: references "A", "A", "B" give two subgroups, so true; "A",
        /// "A", "A" gives false; a single member returns false without building the selector.
        /// </summary>
        private static bool HasDuplicateGroups(IGrouping<string, MatchingModifyModel> e)
        {
            if (e.Count() > 1)
            {
                // The selector is shared by all calls and made only the first time a group needs
                // it.
                if (referenceSelector == null) referenceSelector = new Func<MatchingModifyModel, string>(ReadReference);

                return e.GroupBy(referenceSelector).Count() > 1;
            }

            return false;
        }

        private static MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>> WrapGroupWithKey(IGrouping<string, MatchingModifyModel> e)
        {
            return new MatchingHelpers.GroupHolder<IGrouping<string, MatchingModifyModel>>(e);
        }

        private static string CastToStringDenary(object e)
        {
            return (string)GetModifyLdlpNo(e);
        }

        /// <summary>
        /// Two-part grouping key from BgdNoSelected and CommodityCode; its type matches the group
        /// key that BuildGroupedColumns expects.
        /// </summary>
        private static DatePairModels.ModifyDatePair<string, string> CreateBgdCmcodeKey(object e)
        {
            MatchingModifyModel model = (MatchingModifyModel)e;

            return new DatePairModels.ModifyDatePair<string, string>(model.BgdNoSelected, model.CommodityCode);
        }

        /// <summary>
        /// Turns one group into a record of fifteen columns: fourteen sequences, each reading one
        /// field from every member in group order, and one decimal total from ReadAmount. The
        /// Select results are lazy, so each column reads the group again whenever it is enumerated,
        /// while Sum runs at once. Example: two members with amounts 10 and 5.5 give a total of
        /// 15.5 and two-element sequences elsewhere.
        /// </summary>
        private static Invoicing.InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>> BuildGroupedColumns(IGrouping<DatePairModels.ModifyDatePair<string, string>, MatchingModifyModel> group)
        {
            // Each selector field is filled on the first call and reused by every later group, so
            // repeat calls only set up projections.
            if (FirstStringSelector == null) FirstStringSelector = new Func<MatchingModifyModel, string>(ReadCustomerName);
            IEnumerable<string> customerNames = group.Select(FirstStringSelector);

            if (DateSelector == null) DateSelector = new Func<MatchingModifyModel, DateTime>(ReadDocumentDate);
            IEnumerable<DateTime> documentDates = group.Select(DateSelector);

            if (DaZHP5Nian == null) DaZHP5Nian = new Func<MatchingModifyModel, string>(ReadDescription);
            IEnumerable<string> descriptions = group.Select(DaZHP5Nian);

            if (ThirdStringSelector == null) ThirdStringSelector = new Func<MatchingModifyModel, string>(ReadCurrency);
            IEnumerable<string> currencies = group.Select(ThirdStringSelector);

            if (FourthStringSelector == null) FourthStringSelector = new Func<MatchingModifyModel, string>(ReadSupplierCode);
            IEnumerable<string> supplierCodes = group.Select(FourthStringSelector);

            if (FifthStringSelector == null) FifthStringSelector = new Func<MatchingModifyModel, string>(ReadInvoiceNumber);
            IEnumerable<string> invoiceNumbers = group.Select(FifthStringSelector);

            if (SixthStringSelector == null) SixthStringSelector = new Func<MatchingModifyModel, string>(ReadPaymentMethod);
            IEnumerable<string> paymentMethods = group.Select(SixthStringSelector);

            if (SeventhStringSelector == null) SeventhStringSelector = new Func<MatchingModifyModel, string>(ReadVendorName);
            IEnumerable<string> vendorNames = group.Select(SeventhStringSelector);

            if (EighthStringSelector == null) EighthStringSelector = new Func<MatchingModifyModel, string>(ReadAccountCode);
            IEnumerable<string> accountCodes = group.Select(EighthStringSelector);

            if (AmountSelector == null) AmountSelector = new Func<MatchingModifyModel, decimal>(ReadAmount);
            // Evaluated now rather than lazily; an empty sequence would sum to 0.
            decimal amountTotal = group.Sum(AmountSelector);

            if (FirstDecimalSelector == null) FirstDecimalSelector = new Func<MatchingModifyModel, decimal>(ReadQuantity);
            IEnumerable<decimal> quantities = group.Select(FirstDecimalSelector);

            if (SecondDecimalSelector == null) SecondDecimalSelector = new Func<MatchingModifyModel, decimal>(ReadBalance);
            IEnumerable<decimal> balances = group.Select(SecondDecimalSelector);

            if (NinthStringSelector == null) NinthStringSelector = new Func<MatchingModifyModel, string>(ReadProjectCode);
            IEnumerable<string> projectCodes = group.Select(NinthStringSelector);

            if (TenthStringSelector == null) TenthStringSelector = new Func<MatchingModifyModel, string>(ReadCostCentre);
            IEnumerable<string> costCentres = group.Select(TenthStringSelector);

            // Unlike the others, this column's Select is written inline in the constructor call
            // below; it is just as lazy.
            if (EleventhStringSelector == null) EleventhStringSelector = new Func<MatchingModifyModel, string>(ReadLedgerCode);

            return new Invoicing.InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>(
                customerNames, documentDates, descriptions, currencies, supplierCodes, invoiceNumbers, paymentMethods, vendorNames, accountCodes,
                amountTotal, quantities, balances, projectCodes, costCentres, group.Select(EleventhStringSelector));
        }

        /// <summary>
        /// Three-part key built from SzSelected, ZyspNoSelected and CommodityCode of the cast
        /// model.
        /// </summary>
        private static KeyModels.CompositeKey<string, string, string> CreateSzZyspCmcodeKey(object e)
        {
            MatchingModifyModel model = (MatchingModifyModel)e;

            return new KeyModels.CompositeKey<string, string, string>(model.SzSelected, model.ZyspNoSelected, model.CommodityCode);
        }
    }
}
