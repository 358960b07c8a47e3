/*
 * Static helpers that serve as the key selectors, result selectors and filters of LINQ queries
 * pairing customs declarations (kjdl_info) with commodity codes (CommodityCode). They come in two
 * parallel sets with matching shapes. In each set, one group equality-joins the two sides on
 * cmcode, keeps pairs whose commodity bcflag is non-blank and whose declaration lj_date falls
 * inside the commodity's st_date..end_date, wraps each declaration's kjdl_ID as a key, then pairs
 * each declaration with its keys and keeps those with none. Another group left-joins declarations
 * to codes, filters by code match and period, builds rows, groups them by declaration and falls
 * back to a default element for empty groups. The second set differs in its code-matching rule and
 * carries tsflag in its rows.
 */
using ElraDor.Helper;
using MiroMex;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using CommodityRows;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
/// <summary>
/// Outer join key: the declaration's cmcode from ReadDeclarationCmcode, passed through
/// ToTrimmedText. It is compared with the key from ConvertToTextSecondary using string equality, so
/// both sides must be normalised the same way or no pairs match.
/// </summary>
private static string ConvertToTextPrimary(object e) => (string) ToTrimmedText(ReadDeclarationCmcode(e));

/// <summary>
/// Inner join key: the commodity's cmcode, normalised the same way as the declaration key above.
/// </summary>
private static string ConvertToTextSecondary(object e) => (string) ToTrimmedText(ReadCommodityCmcode(e));

/// <summary>
/// Join result selector; the casts throw InvalidCastException if the joined items are not kjdl_info
/// and CommodityCode respectively.
/// </summary>
private static DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> MakeInfoCodePair(
  object e,
  object o)
{
  return new DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode>((Entities.CustomsDeclaration.kjdl_info) e, (Entities.CommodityCode) o);
}

/// <summary>
/// Keeps a pair only when the commodity's bcflag has some non-whitespace text and the declaration's
/// lj_date lies within the commodity's period, both bounds inclusive. Example: with st_date 1 Jan
/// and end_date 31 Mar, an lj_date of exactly 31 Mar passes and 1 Apr fails.
/// </summary>
private static bool IsInfoWithinPeriod(
  DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> e)
{
  return e.CLsqU4S0MA().bcflag.Trim() != "" && e.DL7qfR3vvw().lj_date <= e.CLsqU4S0MA().end_date && e.DL7qfR3vvw().lj_date >= e.CLsqU4S0MA().st_date;
}

/// <summary>
/// Projects a surviving pair to the declaration's kjdl_ID, wrapped so it can be grouped against
/// declarations.
/// </summary>
private static ValueWrappers.DeclarationKey<string> WrapDeclarationKey(
  DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> e)
{
  return new ValueWrappers.DeclarationKey<string>(e.DL7qfR3vvw().kjdl_ID);
}

/// <summary>
/// Key read from a declaration through ReadDeclarationId, matched against the kjdl_ID that
/// UnwrapDeclarationKey takes out of each wrapped key.
/// </summary>
private static string ToKeyString(object e) => (string) ReadDeclarationId(e);

private static string UnwrapDeclarationKey(ValueWrappers.DeclarationKey<string> e) => e.kjdl_ID;

/// <summary>
/// Group join result: a declaration together with every wrapped key that matched its ID, possibly
/// an empty sequence.
/// </summary>
private static CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> MakeInfoKeysGroup(
  object e,
  System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>> o)
{
  return new CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>>((Entities.CustomsDeclaration.kjdl_info) e, o);
}

/// <summary>
/// Keeps declarations with no matching key, meaning none of their cmcode joins passed the bcflag
/// and period filter. Count enumerates the whole sequence just to compare it with zero.
/// </summary>
private static bool HasNoKeys(
  CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> e)
{
  return System.Linq.Enumerable.Count<ValueWrappers.DeclarationKey<string>>(e.zTmq7wZR2i()) == 0;
}

/// <summary>
/// Takes the declaration back out of the group pair once the filter has run.
/// </summary>
private static Entities.CustomsDeclaration.kjdl_info ExtractGroupInfo(
  CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> e)
{
  return e.lKXqZ0lvHC();
}

/// <summary>
/// Maps any input to 1 whatever its value, so summing this projection over a sequence gives its
/// length.
/// </summary>
private static int ReturnUnitCount(object e) => 1;

private static int ReturnUnitCountAlt(object e) => 1;

/// <summary>
/// Pairs a declaration with every commodity code its group join matched, which may be none.
/// </summary>
private static DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> MakeInfoCodesPair(
  object e,
  System.Collections.Generic.IEnumerable<Entities.CommodityCode> o)
{
  return new DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>((Entities.CustomsDeclaration.kjdl_info) e, o);
}

/// <summary>
/// DefaultIfEmpty turns the group join into a left outer join: a declaration with no codes still
/// yields one element, the default CommodityCode, instead of disappearing.
/// </summary>
private static System.Collections.Generic.IEnumerable<Entities.CommodityCode> GetCodesOrDefault(
  DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> e)
{
  return System.Linq.Enumerable.DefaultIfEmpty<Entities.CommodityCode>(e.Nukqq8Q4VZ());
}

/// <summary>
/// Result selector of the flattening step: keeps the declaration pair and casts the single
/// flattened code.
/// </summary>
private static CodeJoinPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> MakeCodeJoinPair(
  DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> e,
  object o)
{
  return new CodeJoinPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode>(e, (Entities.CommodityCode) o);
}

/// <summary>
/// Matches when the commodity cmcode begins with the declaration's trimmed cmcode and, as above,
/// bcflag is non-blank and lj_date is inside the inclusive period. Example: declaration "8471 "
/// trims to "8471", so commodity "84713000" matches. A declaration cmcode that is blank trims to
/// "", and every cmcode starts with "".
/// </summary>
private static bool IsCodePrefixInPeriod(
  CodeJoinPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> e)
{
  return e.OZiqj9s5Rv().cmcode.StartsWith(e.bF2qKas4np().eANqN7dipn().cmcode.Trim()) && e.OZiqj9s5Rv().bcflag.Trim() != "" && e.bF2qKas4np().eANqN7dipn().lj_date >= e.OZiqj9s5Rv().st_date && e.bF2qKas4np().eANqN7dipn().lj_date <= e.OZiqj9s5Rv().end_date;
}

/// <summary>
/// Builds one output row from the declaration plus the commodity's trimmed cmcode and cmname, its
/// st_date and end_date unchanged, and its decimal cmtsl.
/// </summary>
private static CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal> BuildCommodityRow(
  CodeJoinPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> e)
{
  return new CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>(e.bF2qKas4np().eANqN7dipn(), e.OZiqj9s5Rv().cmcode.Trim(), e.OZiqj9s5Rv().cmname.Trim(), e.OZiqj9s5Rv().st_date, e.OZiqj9s5Rv().end_date, e.OZiqj9s5Rv().cmtsl);
}

/// <summary>
/// Grouping key for rows: the declaration instance. Rows therefore group by whatever equality
/// kjdl_info defines.
/// </summary>
private static Entities.CustomsDeclaration.kjdl_info ExtractRowInfo(
  CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal> e)
{
  return e.qwspk4Ukg0();
}

/// <summary>
/// Returns the group's rows unchanged, or a single default row if the group is empty.
/// </summary>
private static System.Collections.Generic.IEnumerable<CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> GetRowsOrDefault(
  System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> e)
{
  return System.Linq.Enumerable.DefaultIfEmpty<CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>(e);
}

/// <summary>
/// Pairs each group with one of its flattened rows so the filter below can see both.
/// </summary>
private static GroupPairJoin.ValuePair<System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> MakeRowGroupPair(
  System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> e,
  CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal> o)
{
  return new GroupPairJoin.ValuePair<System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>(e, o);
}

/// <summary>
/// Keeps a pair only when the sequence from JBJplSYAM8() holds at least one row. Count walks every
/// row of that sequence.
/// </summary>
private static bool HasRows(
  GroupPairJoin.ValuePair<System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> e)
{
  return System.Linq.Enumerable.Count<CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>(e.JBJplSYAM8()) > 0;
}

/// <summary>
/// Yields the row part of the pair for the final result.
/// </summary>
private static CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal> GetGroupRow(
  GroupPairJoin.ValuePair<System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>>, CommodityRow<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal>> e)
{
  return e.FXEpy9CBgw();
}

/// <summary>
/// Second set starts here, with the same join keys as the first.
/// </summary>
private static string ConvertToTextTertiary(object e) => (string) ToTrimmedText(ReadDeclarationCmcode(e));

private static string ConvertToTextQuaternary(object e) => (string) ToTrimmedText(ReadCommodityCmcode(e));

private static DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> MakeInfoCodePairAlt(
  object e,
  object o)
{
  return new DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode>((Entities.CustomsDeclaration.kjdl_info) e, (Entities.CommodityCode) o);
}

/// <summary>
/// Same criteria as IsInfoWithinPeriod: non-blank bcflag and lj_date inside st_date..end_date,
/// inclusive.
/// </summary>
private static bool IsInfoWithinPeriodAlt(
  DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> e)
{
  return e.CLsqU4S0MA().bcflag.Trim() != "" && e.DL7qfR3vvw().lj_date <= e.CLsqU4S0MA().end_date && e.DL7qfR3vvw().lj_date >= e.CLsqU4S0MA().st_date;
}

private static ValueWrappers.DeclarationKey<string> WrapDeclarationKeyAlt(
  DeclarationCommodityPair<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode> e)
{
  return new ValueWrappers.DeclarationKey<string>(e.DL7qfR3vvw().kjdl_ID);
}

/// <summary>
/// Declaration ID key for the second set's group join, compared with UnwrapDeclarationKeyAlt.
/// </summary>
private static string ToKeyStringAlt(object e) => (string) ReadDeclarationId(e);

private static string UnwrapDeclarationKeyAlt(
  ValueWrappers.DeclarationKey<string> e)
{
  return e.kjdl_ID;
}

private static CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> MakeInfoKeysGroupAlt(
  object e,
  System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>> o)
{
  return new CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>>((Entities.CustomsDeclaration.kjdl_info) e, o);
}

/// <summary>
/// Keeps declarations with no in-period key.
/// </summary>
private static bool HasNoKeysAlt(
  CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> e)
{
  return System.Linq.Enumerable.Count<ValueWrappers.DeclarationKey<string>>(e.zTmq7wZR2i()) == 0;
}

private static Entities.CustomsDeclaration.kjdl_info ExtractGroupInfoAlt(
  CommodityGroupPair<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<ValueWrappers.DeclarationKey<string>>> e)
{
  return e.lKXqZ0lvHC();
}

/// <summary>
/// Maps any input to 1, like ReturnUnitCount.
/// </summary>
private static int ReturnUnitCountSecondary(object e) => 1;

private static int ReturnUnitCountTertiary(object e) => 1;

private static DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> MakeInfoCodesPairAlt(
  object e,
  System.Collections.Generic.IEnumerable<Entities.CommodityCode> o)
{
  return new DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>((Entities.CustomsDeclaration.kjdl_info) e, o);
}

/// <summary>
/// Left-outer-join fallback: a declaration with no codes gets one default CommodityCode.
/// </summary>
private static System.Collections.Generic.IEnumerable<Entities.CommodityCode> GetCodesOrDefaultAlt(
  DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> e)
{
  return System.Linq.Enumerable.DefaultIfEmpty<Entities.CommodityCode>(e.Nukqq8Q4VZ());
}

private static TagPairs.TagPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> MakeCodeJoinPairAlt(
  DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>> e,
  object o)
{
  return new TagPairs.TagPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode>(e, (Entities.CommodityCode) o);
}

/// <summary>
/// Matches when the commodity cmcode, untrimmed, equals the leading part of the declaration's
/// cmcode. That part is at most 8 characters long, its length measured on the trimmed text but cut
/// from the untrimmed string. Example: "847130001 " trims to 9 characters, so "84713000" is
/// compared. "8471  " trims to 4, so "8471" is compared. bcflag and the inclusive date period are
/// checked as in the first set.
/// </summary>
private static bool IsCodePrefixMatchInPeriod(
  TagPairs.TagPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> e)
{
  return e.junpR8GeAi().cmcode == e.oPfpTIjRKE().eANqN7dipn().cmcode.Substring(0, e.oPfpTIjRKE().eANqN7dipn().cmcode.Trim().Length >= 8 ? 8 : e.oPfpTIjRKE().eANqN7dipn().cmcode.Trim().Length) && e.junpR8GeAi().bcflag.Trim() != "" && e.oPfpTIjRKE().eANqN7dipn().lj_date >= e.junpR8GeAi().st_date && e.oPfpTIjRKE().eANqN7dipn().lj_date <= e.junpR8GeAi().end_date;
}

/// <summary>
/// Same row shape as BuildCommodityRow plus the commodity's tsflag, which is stored without
/// trimming, unlike cmcode and cmname.
/// </summary>
private static DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string> BuildCommodityRowWithFlag(
  TagPairs.TagPair<DeclarationWithCommodities<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<Entities.CommodityCode>>, Entities.CommodityCode> e)
{
  return new DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>(e.oPfpTIjRKE().eANqN7dipn(), e.junpR8GeAi().cmcode.Trim(), e.junpR8GeAi().cmname.Trim(), e.junpR8GeAi().st_date, e.junpR8GeAi().end_date, e.junpR8GeAi().cmtsl, e.junpR8GeAi().tsflag);
}

/// <summary>
/// Declaration used as the grouping key for the second set's rows.
/// </summary>
private static Entities.CustomsDeclaration.kjdl_info ExtractRowInfoAlt(
  DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string> e)
{
  return e.E2Xpe7cbq9();
}

/// <summary>
/// Returns the group's rows, or one default row if the group is empty.
/// </summary>
private static System.Collections.Generic.IEnumerable<DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>> GetRowsOrDefaultAlt(
  System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>> e)
{
  return System.Linq.Enumerable.DefaultIfEmpty<DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>>(e);
}
    }
}
