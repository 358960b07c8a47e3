/*
 * Static, non-inlined one-line helpers that serve as key selectors, predicates and result
 * selectors for LINQ queries over System.Data.DataRow rows and export declaration entities. Their
 * types chain together: a detail paired with a commodity code is filtered by date window, reduced
 * to an IdHolder, group-joined back to details, and the details with no matching ids become
 * CompositeKeys. Those keys are paired with cmdy_info and filtered by dlzm_no or bgd_no, and keys
 * left with no matching ids become ReportKeys. The DataRow readers classify rows by the character
 * length of the progress column and by ems_type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using System.Data;
using static DradaZo.DeclarationDataLogic;
using System.Runtime.CompilerServices;
using DetailEntities.WM;
using Entities.MatchingDocuments;
using ReportKeys;
using CompositeKeys;
using DeclarationNotePairs;
using DeclarationGroups;
using InvoiceLinePairs;
using GroupCounts;
using DeclarationCommodityGroups;
using IdHolders;
using DetailsWithIds;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// True only when ReadText's result compares equal to the empty string through AreEqual.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsEmptyText(Object c) => AreEqual(ReadText(c), "");
        /// <summary>
        /// The explicit cast throws InvalidCastException if ToText returns a non-string object; a
        /// null passes through as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ConvertToText(Object c) => (string)ToText(ReadInvoiceField(c));
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ConvertToTextAlt(Object c) => (string)ToText(ReadNoteField(c));
        /// <summary>
        /// Pairs a detail's inv_no with its note trimmed of surrounding whitespace; the cast
        /// requires an ExportDetailDeclarationEntity, and a null note throws NullReferenceException
        /// at Trim.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationNotePair<string, string> CreateDeclarationNote(Object c, Object e) => new DeclarationNotePair<string, string>(((ExportDetailDeclarationEntity)c).inv_no, ((ExportDetailDeclarationEntity)c).note.Trim());
        /// <summary>
        /// Reads the pair's bgd_no member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetDeclarationNo(DeclarationNotePair<string, string> c) => c.bgd_no;
        /// <summary>
        /// True only when ReadCodeField yields a value AreEqual treats as equal to the empty
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsEmptyCode(Object c) => AreEqual(ReadCodeField(c), "");
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsEmptyValue2(Object c) => AreEqual(ReadCodeField(c), "");
        /// <summary>
        /// Passes the code field to TakeSubstring with arguments 0 and 18, so rows are keyed by
        /// that portion of the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetLeadingCode(Object c) => (string)TakeSubstring(ReadCodeField(c), 0, 18);
        /// <summary>
        /// Builds a text key from two fields via CombineText; the order of the two parts matters if
        /// CombineText concatenates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetCombinedKey(Object c) => (string)CombineText(ReadFirstKeyPart(c), ReadSecondKeyPart(c));
        /// <summary>
        /// Same shape as GetCombinedKey but over the third and fourth key parts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetCombinedKeyAlt(Object c) => (string)CombineText(ReadThirdKeyPart(c), ReadFourthKeyPart(c));
        /// <summary>
        /// Wraps an invoice with its group of InvoiceYzjs lines, the shape a group join result
        /// selector produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationGroup<Entities.MatchingDocuments.Invoice, IEnumerable<InvoiceYzjs>> CreateInvoiceWithItems(Object c, IEnumerable<InvoiceYzjs> e) => new DeclarationGroup<Entities.MatchingDocuments.Invoice, IEnumerable<InvoiceYzjs>>((Entities.MatchingDocuments.Invoice)c, e);
        /// <summary>
        /// DefaultIfEmpty turns an empty line group into a one-element sequence holding the default
        /// InvoiceYzjs, so an invoice with no lines still yields one element when flattened.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IEnumerable<InvoiceYzjs> GetItemsOrDefault(DeclarationGroup<Entities.MatchingDocuments.Invoice, IEnumerable<InvoiceYzjs>> c) => c.GetItems().DefaultIfEmpty();
        /// <summary>
        /// Pairs the group's invoice with a single line; when the line came from DefaultIfEmpty it
        /// is the default value, and the cast still succeeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static InvoiceLinePair<Entities.MatchingDocuments.Invoice, InvoiceYzjs> CreateInvoiceLinePair(DeclarationGroup<Entities.MatchingDocuments.Invoice, IEnumerable<InvoiceYzjs>> c, Object e) => new InvoiceLinePair<Entities.MatchingDocuments.Invoice, InvoiceYzjs>(c.GetKey(), (InvoiceYzjs)e);
        /// <summary>
        /// Field&lt;double&gt; throws InvalidCastException if ycjjs_je is DBNull, so rows reaching
        /// this need a non-null amount.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double ReadAmount(Object c) => ((System.Data.DataRow)c).Field<double>("ycjjs_je");
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double ReadAmountValue(Object c) => ((System.Data.DataRow)c).Field<double>("ycjjs_je");
        /// <summary>
        /// Field&lt;string&gt; returns null for a DBNull progress cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeCode(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Reads progress twice and accepts lengths 13 or 14; for example a 13-character value
        /// passes while a 12-character value does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsTypeCode13Or14(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 13 || GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 14;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadRawTypeCode(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Accepts only an 18-character progress value; a 17-character one fails here but passes
        /// IsTypeCode17.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsTypeCode18(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 18;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeText(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Projects an IGrouping to its key and element count; Count enumerates the group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GroupCount<string, int> CountGroupByKey(IGrouping<string, System.Data.DataRow> c) => new GroupCount<string, int>(c.Key, c.Count());
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeValue(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Same length test as IsTypeCode18.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool HasTypeCode18(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 18;
        /// <summary>
        /// Tests whether departure_area_code contains the text returned by
        /// GetResourceString(653872).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool MatchesFieldValue(Object c) => ContainsText(((System.Data.DataRow)c).Field<string>("departure_area_code"), GetResourceString(653872));
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeCell(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Accepts only a 17-character progress value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsTypeCode17(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 17;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeName(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// Both conditions must hold: progress is 22 characters and ems_type matches "I" via
        /// TextEquals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsTypeCode22Matching(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 22 && TextEquals(((System.Data.DataRow)c).Field<string>("ems_type"), "I");
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadTypeLabel(Object c) => ((System.Data.DataRow)c).Field<string>("progress");
        /// <summary>
        /// The counterpart of IsTypeCode22Matching, selecting 22-character progress rows whose
        /// ems_type matches "E".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsTypeCode22Alt(Object c) => GetTextLength(((System.Data.DataRow)c).Field<string>("progress")) == 22 && TextEquals(((System.Data.DataRow)c).Field<string>("ems_type"), "E");
        /// <summary>
        /// Delegates directly to ConvertToDateTime; ToDateTimeValue, ParseDateField and
        /// ParseDateTimeField do the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime ToDateValue2(Object c) => ConvertToDateTime(c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime ToDateTimeValue(Object c) => ConvertToDateTime(c);
        /// <summary>
        /// Converts the result of ReadFirstNumber to text and casts it to string; the cast throws
        /// if ToText returns a non-string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadCommodityCode(Object c) => (string)ToText(ReadFirstNumber(c));
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadRecordNo(Object c) => (string)ToText(ReadSecondNumber(c));
        /// <summary>
        /// Pairs a detail with a commodity code so the date-window predicate can inspect both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> CreateDetailCommodityPair(Object c, Object e) => new DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode>((ExportDetailDeclarationEntity)c, (Entities.CommodityCode)e);
        /// <summary>
        /// Inclusive window: lj_date must satisfy st_date &lt;= lj_date &lt;= end_date, so a detail
        /// dated exactly on end_date is kept and one a day later is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsWithinLjDate(DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> c) => c.GetFirst().lj_date <= c.GetSecond().end_date && c.GetFirst().lj_date >= c.GetSecond().st_date;
        /// <summary>
        /// Keeps only the detail's tssb_ID from a pair that passed the date window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IdHolder<string> CreateTssbIdHolder(DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> c) => new IdHolder<string>(c.GetFirst().tssb_ID);
        /// <summary>
        /// Casts GetTssbIdValue's result to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadDetailId(Object c) => (string)GetTssbIdValue(c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetHolderId(IdHolder<string> c) => c.id;
        /// <summary>
        /// Attaches a detail to the IdHolder sequence joined against it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> CreateDetailWithIds(Object c, IEnumerable<IdHolder<string>> e) => new DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>>((ExportDetailDeclarationEntity)c, e);
        /// <summary>
        /// True when the joined id sequence is empty; Count enumerates it fully.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool HasNoIds(DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> c) => c.GetIds().Count() == 0;
        /// <summary>
        /// Copies five detail fields (tssb_ID, cmcode, dlzm_no, bgd_no, sb_no) into one key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CompositeKey<string, string, string, string, string> CreateDeclarationKey(DetailWithIds<ExportDetailDeclarationEntity, IEnumerable<IdHolder<string>>> c) => new CompositeKey<string, string, string, string, string>(c.GetDetail().tssb_ID, c.GetDetail().cmcode, c.GetDetail().dlzm_no, c.GetDetail().bgd_no, c.GetDetail().sb_no);
        /// <summary>
        /// Reads the key's cmcode, used when matching against commodity information.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetKeyCommodityCode(CompositeKey<string, string, string, string, string> c) => c.cmcode;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadCommodityText(Object c) => (string)ReadCommodityField(c);
        /// <summary>
        /// Pairs a composite key with one cmdy_info record for MatchesDlzmOrBgd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationCommodityGroup<CompositeKey<string, string, string, string, string>, cmdy_info> CreateKeyCmdyPair(CompositeKey<string, string, string, string, string> c, Object e) => new DeclarationCommodityGroup<CompositeKey<string, string, string, string, string>, cmdy_info>(c, (cmdy_info)e);
        /// <summary>
        /// &amp;&amp; binds tighter than ||: when cmdy_info's dlzm_no is non-empty it must equal
        /// the key's Sequence, otherwise its bgd_no must equal the key's Batch. For example,
        /// dlzm_no "" with bgd_no equal to Batch matches, while dlzm_no "A1" against Sequence "A2"
        /// does not, whatever bgd_no holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool MatchesDlzmOrBgd(DeclarationCommodityGroup<CompositeKey<string, string, string, string, string>, cmdy_info> c) => c.GetSecond().dlzm_no != "" && c.GetSecond().dlzm_no == c.GetFirst().Sequence || c.GetSecond().dlzm_no == "" && c.GetSecond().bgd_no == c.GetFirst().Batch;
        /// <summary>
        /// Keeps the key's Identifier from a matched pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IdHolder<string> CreateCmdyIdHolder(DeclarationCommodityGroup<CompositeKey<string, string, string, string, string>, cmdy_info> c) => new IdHolder<string>(c.GetFirst().Identifier);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetKeyId(CompositeKey<string, string, string, string, string> c) => c.Identifier;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetHolderIdText(IdHolder<string> c) => c.id;
        /// <summary>
        /// Attaches a composite key to the IdHolder sequence joined against it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationGroup<CompositeKey<string, string, string, string, string>, IEnumerable<IdHolder<string>>> CreateKeyWithIds(CompositeKey<string, string, string, string, string> c, IEnumerable<IdHolder<string>> e) => new DeclarationGroup<CompositeKey<string, string, string, string, string>, IEnumerable<IdHolder<string>>>(c, e);
        /// <summary>
        /// True when no ids were joined to the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool HasNoGroupIds(DeclarationGroup<CompositeKey<string, string, string, string, string>, IEnumerable<IdHolder<string>>> c) => c.GetItems().Count() == 0;
        /// <summary>
        /// Builds the report key from Batch, Serial, Sequence and cmcode, leaving out Identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ReportKey<string, string, string, string> CreatePartyKey(DeclarationGroup<CompositeKey<string, string, string, string, string>, IEnumerable<IdHolder<string>>> c) => new ReportKey<string, string, string, string>(c.GetKey().Batch, c.GetKey().Serial, c.GetKey().Sequence, c.GetKey().cmcode);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime ParseDateField(Object c) => ConvertToDateTime(c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DateTime ParseDateTimeField(Object c) => ConvertToDateTime(c);
        /// <summary>
        /// Same conversion as ReadCommodityCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadSbNo(Object c) => (string)ToText(ReadFirstNumber(c));
        /// <summary>
        /// Same conversion as ReadRecordNo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadDlzmNo(Object c) => (string)ToText(ReadSecondNumber(c));
        /// <summary>
        /// Same pairing as CreateDetailCommodityPair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> CreateCommodityPair(Object c, Object e) => new DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode>((ExportDetailDeclarationEntity)c, (Entities.CommodityCode)e);
        /// <summary>
        /// Same inclusive st_date to end_date check on lj_date as IsWithinLjDate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsWithinStDate(DeclarationCommodityGroup<ExportDetailDeclarationEntity, Entities.CommodityCode> c) => c.GetFirst().lj_date <= c.GetSecond().end_date && c.GetFirst().lj_date >= c.GetSecond().st_date;
    }
}
