/*
 * Each currency pass uses the same pieces. Text trims and null-guards every field before
 * comparison, and HasRateOfMonth keeps only joined rate rows with a non-zero hl for the
 * declaration's own yyyyMM. KeyOf turns each surviving pair into a key by kjdl_ID. IsUnmatched and
 * the To…MonthPair helpers then turn a declaration with a non-empty currency and no surviving key
 * into a (month, currency) pair. The four blocks differ only in which declaration field they read;
 * the rate side always reads HlCodeEntity.bicode. The cursor classes share RateCursor's logic and
 * differ only in which list of ExportViewModelHolder or HlCodeRateContext they index.
 */
using System.Collections.Generic;
using System.Linq;
using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using TelriRix.Model;
using DeclarationHl = JoinPairs.DeclarationHlPair<Entities.CustomsDeclaration.kjdl_info, Entities.ExchangeRateEntities.HlCodeEntity>;
using DeclarationModel = JoinPairs.DeclarationHlPair<Entities.CustomsDeclaration.kjdl_info, TelriRix.Model.HLModelEntity>;
using DeclarationKey = CodeListCompose.ValueHolder<string>;
using KeyGroup = GroupResults.DeclarationKeyGroup<Entities.CustomsDeclaration.kjdl_info, System.Collections.Generic.IEnumerable<CodeListCompose.ValueHolder<string>>>;
using MonthPair = Collections2.CodePair<string, string>;

namespace TelriRix.ViewModel
{
    // The join delegates and cursor types of the agent-proof rate check (ExportAgentProveConfirmVM.MissingRateSearch
    // CheckRatesing), written as the data check's own rate check (DataCheckVM.RecordFilters/.RateCheckClosures) over kjdl_info:
    // each pass joins the declarations' currency (goods bicode, freight yf_bz, insurance bf_bz, other
    // costs zf_bz) with the HlCode rates of the export month and lists the (month, currency) pairs that
    // have no non-zero rate; the cursors add each such pair once to ComboBoxCollections_HL when the
    // currency table knows the currency.
    public partial class ExportAgentProveConfirmVM
    {
        /// <summary>
        /// Null becomes "" and surrounding spaces are removed, so " USD " and "USD" compare equal
        /// on either side of a join.
        /// </summary>
        private static string Text(string value) { return (value ?? "").Trim(); }

        // Filing month of a declaration: its export date as yyyyMM (HLModelEntity.SbYmCode's form).
        private static string MonthOf(kjdl_info declaration) { return declaration.lj_date.ToString("yyyyMM"); }

        /// <summary>
        /// Both tests must hold. A row with hl 0, or one whose sb_ym names a month other than the
        /// declaration's, gives no key for that declaration: an export date in the third month
        /// needs a sb_ym ending in 03.
        /// </summary>
        private static bool HasRateOfMonth(DeclarationHl pair)
        {
            return pair.HlCode.hl != 0m && pair.HlCode.sb_ym == MonthOf(pair.Declaration);
        }

        /// <summary>
        /// The key text is the trimmed kjdl_ID, so several surviving rate rows of one declaration
        /// all give keys with the same text.
        /// </summary>
        private static DeclarationKey KeyOf(DeclarationHl pair) { return new DeclarationKey(Text(pair.Declaration.kjdl_ID)); }

        /// <summary>
        /// An empty currency never counts as unmatched, whatever the keys. A non-empty one counts
        /// only when no rate row survived the month test.
        /// </summary>
        private static bool IsUnmatched(KeyGroup group, string currency) { return currency != "" && !group.Keys.Any(); }

        // goods currency
        private static string ReadTextFromInfo(kjdl_info e) { return Text(e.bicode); }
        /// <summary>
        /// Rate side of the goods join; every block reads the same trimmed bicode here.
        /// </summary>
        private static string ReadTextCell(HlCodeEntity e) { return Text(e.bicode); }
        private static DeclarationHl CreateDeclarationHlPair(kjdl_info d, HlCodeEntity h) { return new DeclarationHl(d, h); }
        private static bool IsHlMatchingMonth(DeclarationHl pair) { return HasRateOfMonth(pair); }
        private static DeclarationKey ToDeclarationKey(DeclarationHl pair) { return KeyOf(pair); }
        private static string UnwrapKeyText(kjdl_info e) { return Text(e.kjdl_ID); }
        private static string GetKeyId(DeclarationKey key) { return key.ckbgd_ID; }
        private static KeyGroup CreateDeclarationKeyGroup(kjdl_info d, IEnumerable<DeclarationKey> keys) { return new KeyGroup(d, keys); }
        /// <summary>
        /// A declaration with bicode " EUR " and no key gives true here, and the pair below becomes
        /// (its yyyyMM, "EUR").
        /// </summary>
        private static bool IsBicodeUnmatched(KeyGroup g) { return IsUnmatched(g, Text(g.Declaration.bicode)); }
        private static MonthPair ToBicodeMonthPair(KeyGroup g) { return new MonthPair(MonthOf(g.Declaration), Text(g.Declaration.bicode)); }

        // freight currency
        private static string ReadTextLabel(kjdl_info e) { return Text(e.yf_bz); }
        private static string ReadTextField(HlCodeEntity e) { return Text(e.bicode); }
        private static DeclarationHl BuildDeclarationHlPair(kjdl_info d, HlCodeEntity h) { return new DeclarationHl(d, h); }
        private static bool IsHlMatchingDeclMonth(DeclarationHl pair) { return HasRateOfMonth(pair); }
        private static DeclarationKey ToDeclarationKeyById(DeclarationHl pair) { return KeyOf(pair); }
        private static string ReadKeyText(kjdl_info e) { return Text(e.kjdl_ID); }
        private static string GetDeclarationId(DeclarationKey key) { return key.ckbgd_ID; }
        private static KeyGroup BuildKeyGroup(kjdl_info d, IEnumerable<DeclarationKey> keys) { return new KeyGroup(d, keys); }
        /// <summary>
        /// Same test on the trimmed yf_bz; an empty freight currency is never reported.
        /// </summary>
        private static bool IsYfBzUnmatched(KeyGroup g) { return IsUnmatched(g, Text(g.Declaration.yf_bz)); }
        private static MonthPair ToYfBzMonthPair(KeyGroup g) { return new MonthPair(MonthOf(g.Declaration), Text(g.Declaration.yf_bz)); }

        // insurance currency
        private static string ReadTextFromDb(kjdl_info e) { return Text(e.bf_bz); }
        private static string ReadTextFromCell(HlCodeEntity e) { return Text(e.bicode); }
        private static DeclarationHl NewDeclarationHlPair(kjdl_info d, HlCodeEntity h) { return new DeclarationHl(d, h); }
        private static bool IsHlMatchingPeriod(DeclarationHl pair) { return HasRateOfMonth(pair); }
        private static DeclarationKey ToDeclarationKeyTrim(DeclarationHl pair) { return KeyOf(pair); }
        private static string ReadKeyValue(kjdl_info e) { return Text(e.kjdl_ID); }
        private static string GetKeyIdValue(DeclarationKey key) { return key.ckbgd_ID; }
        private static KeyGroup MakeKeyGroup(kjdl_info d, IEnumerable<DeclarationKey> keys) { return new KeyGroup(d, keys); }
        /// <summary>
        /// Same test on the trimmed bf_bz.
        /// </summary>
        private static bool IsBfBzUnmatched(KeyGroup g) { return IsUnmatched(g, Text(g.Declaration.bf_bz)); }
        private static MonthPair ToBfBzMonthPair(KeyGroup g) { return new MonthPair(MonthOf(g.Declaration), Text(g.Declaration.bf_bz)); }

        // other-costs currency
        private static string ReadTextFromRow(kjdl_info e) { return Text(e.zf_bz); }
        private static string ReadTextFromBox(HlCodeEntity e) { return Text(e.bicode); }
        private static DeclarationHl MakeDeclarationHlPair(kjdl_info d, HlCodeEntity h) { return new DeclarationHl(d, h); }
        private static bool IsHlMatchingYearMonth(DeclarationHl pair) { return HasRateOfMonth(pair); }
        private static DeclarationKey ToKeyOfDeclaration(DeclarationHl pair) { return KeyOf(pair); }
        private static string ReadKeyString(kjdl_info e) { return Text(e.kjdl_ID); }
        private static string ReadKeyIdField(DeclarationKey key) { return key.ckbgd_ID; }
        private static KeyGroup NewKeyGroupOfDeclaration(kjdl_info d, IEnumerable<DeclarationKey> keys) { return new KeyGroup(d, keys); }
        /// <summary>
        /// Same test on the trimmed zf_bz.
        /// </summary>
        private static bool IsZfBzUnmatched(KeyGroup g) { return IsUnmatched(g, Text(g.Declaration.zf_bz)); }
        private static MonthPair ToZfBzMonthPair(KeyGroup g) { return new MonthPair(MonthOf(g.Declaration), Text(g.Declaration.zf_bz)); }

        // last pass: declarations whose insured-value currency (yb_bz) is among the listed currencies
        // need that currency's rate for their own export month too.
        private static bool ValidateDateValue(kjdl_info e) { return e.lj_date != default(System.DateTime); }
        private static string ReadHlKey(kjdl_info e) { return Text(e.yb_bz); }
        private static string ReadTextFromBox2(HLModelEntity e) { return Text(e.bicode); }
        private static DeclarationModel CreateHlModelPair(kjdl_info d, HLModelEntity h) { return new DeclarationModel(d, h); }
        /// <summary>
        /// Only declarations with a non-empty trimmed yb_bz give a pair. The pair's month is the
        /// declaration's own export month, not the model's SbYmCode.
        /// </summary>
        private static bool IsHlBzNonEmpty(DeclarationModel pair) { return Text(pair.Declaration.yb_bz) != ""; }
        private static MonthPair ToHlBzMonthPair(DeclarationModel pair) { return new MonthPair(MonthOf(pair.Declaration), Text(pair.Declaration.yb_bz)); }

        /// <summary>
        /// Carries the owner and the four pair lists, one per currency pass, that the cursors read
        /// by Index. The owner supplies ComboBoxCollections_HL and currencyTypes.
        /// </summary>
        private sealed class ExportViewModelHolder
        {
            public ExportAgentProveConfirmVM Owner;
            public List<MonthPair> PrimaryCodeList;
            public List<MonthPair> SecondaryCodeList;
            public List<MonthPair> TertiaryCodeList;
            public List<MonthPair> QuaternaryCodeList;
        }

        /// <summary>
        /// Holds the pair list of the last pass, read by CombinedItemFilter.
        /// </summary>
        private sealed class HlCodeRateContext
        {
            public List<MonthPair> Codes;
        }

        // One (month, currency) pair of a list at Index: already listed? currency known? add it.
        private abstract class RateCursor
        {
            public ExportViewModelHolder Lists;
            /// <summary>
            /// Index must lie within the list the subclass returns from Pairs, or reading Current
            /// throws ArgumentOutOfRangeException.
            /// </summary>
            public int Index;

            protected abstract List<MonthPair> Pairs { get; }

            /// <summary>
            /// Pairs is read on every access, so Current follows both Index and the list's current
            /// contents.
            /// </summary>
            private MonthPair Current { get { return Pairs[Index]; } }

            public bool MatchesCodeEntity(HLModelEntity e)
            {
                // Compares exactly, without trimming the entity side; the pair values were already
                // trimmed by Text when built.
                return e.SbYmCode == Current.sb_ym && e.bicode == Current.bicode;
            }

            public bool MatchesCurrencyCode(CurrencyType e)
            {
                return e.bicode == Current.bicode;
            }

            /// <summary>
            /// Takes biname from the first currencyTypes row whose bicode equals the current one.
            /// Enumerable.First throws InvalidOperationException when none matches, so this may
            /// only be called for a known currency. It adds without looking for an existing entry;
            /// MatchesCodeEntity is the test for that.
            /// </summary>
            protected void AddCurrent()
            {
                ExportAgentProveConfirmVM owner = Lists.Owner;
                owner.ComboBoxCollections_HL.Add(new HLModelEntity()
                {
                    SbYmCode = Current.sb_ym,
                    bicode = Current.bicode,
                    biname = owner.currencyTypes.First(MatchesCurrencyCode).biname
                });
            }

            /// <summary>
            /// Public entry to AddCurrent, used by all cursor kinds.
            /// </summary>
            public void AddMatchingEntity() { AddCurrent(); }
        }

        private sealed class HlEntityCursor : RateCursor
        {
            /// <summary>
            /// HlEntityCursor reads PrimaryCodeList; the next three cursors read the Secondary,
            /// Tertiary and Quaternary lists in that order.
            /// </summary>
            protected override List<MonthPair> Pairs { get { return Lists.PrimaryCodeList; } }
        }

        private sealed class HlModelCursor : RateCursor
        {
            protected override List<MonthPair> Pairs { get { return Lists.SecondaryCodeList; } }
        }

        private sealed class ExportRateCursor : RateCursor
        {
            protected override List<MonthPair> Pairs { get { return Lists.TertiaryCodeList; } }
        }

        private sealed class CurrencyCursor : RateCursor
        {
            protected override List<MonthPair> Pairs { get { return Lists.QuaternaryCodeList; } }
        }

        private sealed class CombinedItemFilter : RateCursor
        {
            /// <summary>
            /// Must be set before Current is read. Lists must still be set as well, because
            /// AddCurrent takes the owner from Lists.Owner.
            /// </summary>
            public HlCodeRateContext Entries;

            protected override List<MonthPair> Pairs { get { return Entries.Codes; } }

            public void AddHlModel() { AddCurrent(); }
        }
    }
}
