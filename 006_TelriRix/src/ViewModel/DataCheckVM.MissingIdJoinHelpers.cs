/*
 * Helpers shaped as key selectors, result selectors, predicates and projections for LINQ joins
 * over export customs declarations. One chain joins declarations to HlCodeEntity rows by trimmed
 * key text and keeps pairs whose rate is non-zero and whose sb_ym equals the first six characters
 * of the formatted lj_date. It then projects the trimmed declaration id and group-joins the
 * declarations back on that id. Declarations with a non-blank yf_bz, bf_bz or zf_bz code but no
 * surviving id are reduced to a (month prefix, code) key. Parallel helpers join declarations to
 * HLModelEntity rows and to CommodityCode date ranges.
 */
using ElraDor.Helper;
using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Linq;
namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Trims the declaration id so it compares equal to the ids built by MakeHlIdItem and
        /// MakeHlIdentity, which are trimmed too; a value like "A1 " would otherwise never find its
        /// group.
        /// </summary>
        private static string ConvertYfText(object e)
        {
            return (string)TrimText(GetDeclarationId(e));
        }

        /// <summary>
        /// Inner key of the group join; the stored id was already trimmed when the ValueHolder was
        /// built.
        /// </summary>
        private static string GetYfItemId(CodeListCompose.ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        /// <summary>
        /// Group-join result selector: pairs a declaration with every id item that matched it,
        /// possibly none. The cast throws if e is not a CustomsDeclarationForExport.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateYfIds(object e, IEnumerable<CodeListCompose.ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// True only when yf_bz has text after trimming and the group is empty. For example, yf_bz
        /// " R1 " with no matched ids gives true, while a blank yf_bz gives false whatever the
        /// group holds.
        /// </summary>
        private static bool IsYfMissingIds(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            if (e.GetDeclaration().yf_bz.Trim() != "")
            {
                return e.GetItems().Count() == 0;
            }
            return false;
        }

        /// <summary>
        /// Key is the first six characters of lj_date formatted with the resource-4850 format, plus
        /// yf_bz as stored, untrimmed. Substring throws if the formatted date is shorter than six
        /// characters.
        /// </summary>
        private static Collections2.CodePair<string, string> MakeYfKey(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), e.GetDeclaration().yf_bz);
        }

        /// <summary>
        /// Trims the bf code so it can serve as a join key with whitespace ignored.
        /// </summary>
        private static string ConvertBfText(object e)
        {
            return (string)TrimText(GetBfCode(e));
        }

        /// <summary>
        /// Trims the key code read from the other side of the join, so both sides compare without
        /// padding.
        /// </summary>
        private static string ConvertKeyValueText(object e)
        {
            return (string)TrimText(GetKeyCode(e));
        }

        /// <summary>
        /// Join result selector; both arguments are cast, so a wrong element type throws here
        /// rather than in the filter.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateHlCodePair(object e, object o)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// A zero hl rejects the pair even if the month matches. With hl 6.5 and sb_ym equal to the
        /// six-character date prefix the pair is kept.
        /// </summary>
        private static bool IsHlMatchingMonth(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHlCode().hl != 0m)
            {
                return e.GetHlCode().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6);
            }
            return false;
        }

        /// <summary>
        /// Trimmed here so the later group join matches ConvertYfText and ConvertHlCodeText, which
        /// trim as well.
        /// </summary>
        private static CodeListCompose.ValueHolder<string> MakeHlIdItem(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new CodeListCompose.ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        private static string ConvertHlCodeText(object e)
        {
            return (string)TrimText(GetDeclarationId(e));
        }

        private static string GetBfItemId(CodeListCompose.ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateBfIds(object e, IEnumerable<CodeListCompose.ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// Same rule as IsYfMissingIds, applied to bf_bz.
        /// </summary>
        private static bool IsBfMissingIds(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            if (e.GetDeclaration().bf_bz.Trim() != "")
            {
                return e.GetItems().Count() == 0;
            }
            return false;
        }

        /// <summary>
        /// Same month-prefix key as MakeYfKey, paired with the untrimmed bf_bz.
        /// </summary>
        private static Collections2.CodePair<string, string> MakeBfKey(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), e.GetDeclaration().bf_bz);
        }

        /// <summary>
        /// Unlike the neighbouring key selectors, this one does not trim.
        /// </summary>
        private static string ConvertSbText(object e)
        {
            return (string)GetSbCode(e);
        }

        private static string ConvertKeyText(object e)
        {
            return (string)TrimText(GetKeyCode(e));
        }

        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateHlCodeEntityPair(object e, object o)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same test as IsHlMatchingMonth: non-zero hl and equal month text.
        /// </summary>
        private static bool HasHlMatchingMonth(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHlCode().hl != 0m)
            {
                return e.GetHlCode().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6);
            }
            return false;
        }

        /// <summary>
        /// Trims the id for the same reason as MakeHlIdItem.
        /// </summary>
        private static CodeListCompose.ValueHolder<string> MakeHlIdentity(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new CodeListCompose.ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        private static string ConvertHlDisplayText(object e)
        {
            return (string)TrimText(GetDeclarationId(e));
        }

        private static string GetHlItemId(CodeListCompose.ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateZfIds(object e, IEnumerable<CodeListCompose.ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// Same rule as IsYfMissingIds, applied to zf_bz.
        /// </summary>
        private static bool IsZfMissingIds(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            if (e.GetDeclaration().zf_bz.Trim() != "")
            {
                return e.GetItems().Count() == 0;
            }
            return false;
        }

        /// <summary>
        /// Month prefix with the untrimmed zf_bz.
        /// </summary>
        private static Collections2.CodePair<string, string> MakeZfKey(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), e.GetDeclaration().zf_bz);
        }

        /// <summary>
        /// The date is read but unused; whenever GetLjDate returns, the result is true.
        /// </summary>
        private static bool ValidateDateValue(object e)
        {
            GetLjDate(e);
            return true;
        }

        /// <summary>
        /// Reaches the same six-character month prefix through GetResourceString(4850) and the
        /// SubString helper instead of CryptoHelper and string.Substring.
        /// </summary>
        private static string FormatLjMonth(object e)
        {
            return (string)SubString(GetLjDate(e).ToString((string)GetResourceString(4850)), 0, 6);
        }

        private static string ConvertObjectText(object e)
        {
            return (string)GetHlSbYm(e);
        }

        private static DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> CreateHlModelPair(object e, object o)
        {
            return new DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity>((CustomsDeclarationForExport)e, (HLModelEntity)o);
        }

        /// <summary>
        /// Only checks that yb_bz has text; unlike the group filters, no empty-match test applies
        /// to this pair.
        /// </summary>
        private static bool HasYbCode(DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> e)
        {
            return e.GetDeclaration().yb_bz.Trim() != "";
        }

        /// <summary>
        /// Key built like MakeYfKey but from yb_bz.
        /// </summary>
        private static Collections2.CodePair<string, string> MakeYbKey(DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> e)
        {
            return new Collections2.CodePair<string, string>(e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), e.GetDeclaration().yb_bz);
        }

        private static string ConvertYbText(object e)
        {
            return (string)GetHlSbYm(e);
        }

        private static string ConvertCodeText(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Returns the declaration id without trimming.
        /// </summary>
        private static string ConvertStoredText(object e)
        {
            return (string)GetDeclarationId(e);
        }

        private static DateTime ToDeclarationDate(object e)
        {
            return GetLjDate(e);
        }

        private static DateTime ToCommodityDate(object e)
        {
            return GetLjDate(e);
        }

        private static string ConvertOuterText(object e)
        {
            return (string)TrimText(GetCmcode(e));
        }

        private static string ConvertFjText(object e)
        {
            return (string)TrimText(GetFjCode(e));
        }

        private static DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> CreateCommodityPair(object e, object o)
        {
            return new DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode>((CustomsDeclarationForExport)e, (CommodityCode)o);
        }

        /// <summary>
        /// Keeps the pair when bcflag has text and lj_date lies within st_date..end_date, both ends
        /// inclusive. A declaration dated exactly on end_date counts as effective.
        /// </summary>
        private static bool IsCommodityEffective(DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> e)
        {
            return e.GetCommodity().bcflag.Trim() != "" && e.GetDeclaration().lj_date <= e.GetCommodity().end_date && e.GetDeclaration().lj_date >= e.GetCommodity().st_date;
        }

        /// <summary>
        /// This id is not trimmed, unlike the HlCodeEntity projections, so the matching group key
        /// must not be trimmed either; ConvertCommodityText does not trim.
        /// </summary>
        private static CodeListCompose.ValueHolder<string> MakeCommodityIdItem(DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> e)
        {
            return new CodeListCompose.ValueHolder<string>(e.GetDeclaration().ckbgd_ID);
        }

        private static string ConvertCommodityText(object e)
        {
            return (string)GetDeclarationId(e);
        }

        private static string GetCommodityItemId(CodeListCompose.ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        private static CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateDeclarationIdItems(object e, IEnumerable<CodeListCompose.ValueHolder<string>> o)
        {
            return new CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// True when no commodity id matched the declaration, so such declarations are the ones
        /// kept.
        /// </summary>
        private static bool HasNoItems(CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            return e.GetItems().Count() == 0;
        }

        private static CustomsDeclarationForExport GetDeclaration(CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> e)
        {
            return e.GetDeclaration();
        }

        /// <summary>
        /// Returns 1 for every element, so summing these values counts the elements.
        /// </summary>
        private static int GetUnitCount(object e)
        {
            return 1;
        }

        private static int GetUnitWeight(object e)
        {
            return 1;
        }

        private static DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>> CreateDeclarationCommodities(object e, IEnumerable<CommodityCode> o)
        {
            return new DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// DefaultIfEmpty makes a declaration with no commodities yield one default element, so it
        /// still appears once in the flattened result, as a left outer join.
        /// </summary>
        private static IEnumerable<CommodityCode> GetCommoditiesOrDefault(DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>> e)
        {
            return e.GetCommodities().DefaultIfEmpty();
        }

        /// <summary>
        /// For a declaration without commodities, o is the default element from
        /// GetCommoditiesOrDefault, so the pair holds that default as its commodity.
        /// </summary>
        private static CommodityRecordJoin.Pair<DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>, CommodityCode> CreateGroupedCommodity(DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>> e, object o)
        {
            return new CommodityRecordJoin.Pair<DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>, CommodityCode>(e, (CommodityCode)o);
        }
    }
}
