/*
 * Holds static helpers for queries that match export customs declarations to commodity code
 * records, plus one instance method that processes three check collections. A commodity matches
 * only when its bcflag is not blank after trimming and the declaration's lj_date lies in its
 * st_date..end_date range, both ends included. Two matching rules are used: in one, the commodity
 * code starts with the declaration code, and the result is a DeclarationRow ending in cmsz. In the
 * other, the commodity code equals the first eight or fewer characters of the declaration code,
 * and the result is a ReportRow ending in tsflag. For both row kinds, helpers key rows by
 * declaration, pad a group with DefaultIfEmpty, and keep pairs whose group holds rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using Entities;
using ETRIMP_Common;
using System.Windows;
using ETRIMP_ControlLibrary;
using MahApps.Metro.Controls;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using GroupPairJoin;
using DeclarationPairs;
namespace TelriRix.ViewModel
{
    using DeclarationRecord = DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>;
    using RecordCommodityPair = CommodityRecordJoin.Pair<DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>, CommodityCode>;
    using ExportCommodityPair = CommodityExportJoin.Pair<DeclarationWithCommodities<CustomsDeclarationForExport, IEnumerable<CommodityCode>>, CommodityCode>;
    using DeclarationRow = DateRanges.DateRangeKey<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>;
    using ReportRow = DateRangeFilters.DateRangeFilter<CustomsDeclarationForExport, string, string, DateTime, DateTime, decimal, string>;
    using IdHolder = CodeListCompose.ValueHolder<string>;

    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Matches on prefix: declaration code "8471 " is trimmed to "8471", so commodity
        /// "84713000" passes the first test. The commodity's own code is not trimmed here.
        /// </summary>
        private static bool MatchesCommodityInPeriod(RecordCommodityPair pair)
        {
            return pair.GetSecond().cmcode.StartsWith(pair.GetFirst().GetDeclaration().cmcode.Trim())
                && pair.GetSecond().bcflag.Trim() != ""
                && pair.GetFirst().GetDeclaration().lj_date >= pair.GetSecond().st_date
                && pair.GetFirst().GetDeclaration().lj_date <= pair.GetSecond().end_date;
        }

        /// <summary>
        /// Code and name are trimmed before they go into the row, and the period and cmtsl are
        /// copied unchanged. The row's last field is cmsz.
        /// </summary>
        private static DeclarationRow ToDeclarationCommodityRow(RecordCommodityPair pair)
        {
            return new DeclarationRow(
                pair.GetFirst().GetDeclaration(),
                pair.GetSecond().cmcode.Trim(),
                pair.GetSecond().cmname.Trim(),
                pair.GetSecond().st_date,
                pair.GetSecond().end_date,
                pair.GetSecond().cmtsl,
                pair.GetSecond().cmsz);
        }

        private static CustomsDeclarationForExport GetRowDeclaration(DeclarationRow row)
        {
            return row.GetKey();
        }

        /// <summary>
        /// If the group has no rows, DefaultIfEmpty returns a sequence with one default element, so
        /// an outer-join style flattening still gets one row per declaration.
        /// </summary>
        private static IEnumerable<DeclarationRow> GroupRowsOrEmpty(IGrouping<CustomsDeclarationForExport, DeclarationRow> group)
        {
            return group.DefaultIfEmpty();
        }

        private static ValuePair<IGrouping<CustomsDeclarationForExport, DeclarationRow>, DeclarationRow> CreateGroupRowPair(IGrouping<CustomsDeclarationForExport, DeclarationRow> group, DeclarationRow row)
        {
            return new ValuePair<IGrouping<CustomsDeclarationForExport, DeclarationRow>, DeclarationRow>(group, row);
        }

        /// <summary>
        /// Returns true when the group holds one or more rows. Count() walks the whole group on
        /// every call.
        /// </summary>
        private static bool HasMultipleRows(ValuePair<IGrouping<CustomsDeclarationForExport, DeclarationRow>, DeclarationRow> pair)
        {
            return pair.GetGroup().Count() > 0;
        }

        private static DeclarationRow GetGroupRow(ValuePair<IGrouping<CustomsDeclarationForExport, DeclarationRow>, DeclarationRow> pair)
        {
            return pair.GetItem();
        }

        /// <summary>
        /// Does the same conversion as ReadFieldText. A cast result that is not a string throws
        /// InvalidCastException, and null passes through.
        /// </summary>
        private static string ReadCellText2(object item)
        {
            return (string)ConvertValue(GetCmcode(item));
        }

        private static string ReadCellValue2(object item)
        {
            return (string)ConvertValue(GetCellValue(item));
        }

        /// <summary>
        /// Both arguments are cast directly, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        private static DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> PairDeclarationWithCommodity(object declaration, object commodity)
        {
            return new DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode>((CustomsDeclarationForExport)declaration, (CommodityCode)commodity);
        }

        /// <summary>
        /// Runs the same bcflag and date-range test as MatchesCommodityInPeriod but does not
        /// compare commodity codes.
        /// </summary>
        private static bool IsActiveCommodityPair(DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> pair)
        {
            return pair.GetCommodity().bcflag.Trim() != ""
                && pair.GetDeclaration().lj_date <= pair.GetCommodity().end_date
                && pair.GetDeclaration().lj_date >= pair.GetCommodity().st_date;
        }

        /// <summary>
        /// Puts the declaration's ckbgd_ID into an IdHolder, so that a sequence of ids can later be
        /// attached to a declaration with PairDeclarationWithIds.
        /// </summary>
        private static IdHolder WrapCustomsId(DeclarationCommodityPair<CustomsDeclarationForExport, CommodityCode> pair)
        {
            return new IdHolder(pair.GetDeclaration().ckbgd_ID);
        }

        private static string CastToText2(object item)
        {
            return (string)GetDeclarationId(item);
        }

        private static string GetCustomsId(IdHolder holder)
        {
            return holder.ckbgd_ID;
        }

        private static CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<IdHolder>> PairDeclarationWithIds(object declaration, IEnumerable<IdHolder> ids)
        {
            return new CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<IdHolder>>((CustomsDeclarationForExport)declaration, ids);
        }

        /// <summary>
        /// Returns true when no id was gathered for the declaration, which lets callers pick out
        /// declarations that no active commodity pair produced.
        /// </summary>
        private static bool HasNoIds(CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<IdHolder>> pair)
        {
            return pair.GetIds().Count() == 0;
        }

        private static CustomsDeclarationForExport GetDeclarationFromIdGroup(CommodityGroupPair<CustomsDeclarationForExport, IEnumerable<IdHolder>> pair)
        {
            return pair.GetDeclaration();
        }

        /// <summary>
        /// Every item adds 1, so summing this selector over a sequence gives the number of items.
        /// </summary>
        private static int OneForCount(object item)
        {
            return 1;
        }

        /// <summary>
        /// Same as OneForCount: a sum over it equals the item count.
        /// </summary>
        private static int OneForSum(object item)
        {
            return 1;
        }

        private static DeclarationRecord PairDeclarationWithCommodities(object declaration, IEnumerable<CommodityCode> codes)
        {
            return new DeclarationRecord((CustomsDeclarationForExport)declaration, codes);
        }

        /// <summary>
        /// Returns one default element when the declaration has no commodities, so the declaration
        /// still takes part in the later pairing.
        /// </summary>
        private static IEnumerable<CommodityCode> CommoditiesOrEmpty(DeclarationRecord record)
        {
            return record.GetCommodities().DefaultIfEmpty();
        }

        private static ExportCommodityPair PairWithCommodity(DeclarationRecord record, object commodity)
        {
            return new ExportCommodityPair(record, (CommodityCode)commodity);
        }

        /// <summary>
        /// The length comes from the trimmed code, but Substring reads the untrimmed code. Example:
        /// "847130001" has trimmed length 9, which is capped at 8, so the compared text is
        /// "84713000". With "8471  ", the trimmed length is 4, so the compared text is "8471". The
        /// commodity code has to equal that text exactly.
        /// </summary>
        private static bool MatchesCommodityPrefix(ExportCommodityPair pair)
        {
            return pair.GetSecond().cmcode == pair.GetFirst().GetDeclaration().cmcode.Substring(0, pair.GetFirst().GetDeclaration().cmcode.Trim().Length >= 8 ? 8 : pair.GetFirst().GetDeclaration().cmcode.Trim().Length)
                && pair.GetSecond().bcflag.Trim() != ""
                && pair.GetFirst().GetDeclaration().lj_date >= pair.GetSecond().st_date
                && pair.GetFirst().GetDeclaration().lj_date <= pair.GetSecond().end_date;
        }

        /// <summary>
        /// Has the same layout as ToDeclarationCommodityRow, except that the last field is tsflag
        /// instead of cmsz.
        /// </summary>
        private static ReportRow ToCommodityReportRow(ExportCommodityPair pair)
        {
            return new ReportRow(
                pair.GetFirst().GetDeclaration(),
                pair.GetSecond().cmcode.Trim(),
                pair.GetSecond().cmname.Trim(),
                pair.GetSecond().st_date,
                pair.GetSecond().end_date,
                pair.GetSecond().cmtsl,
                pair.GetSecond().tsflag);
        }

        private static CustomsDeclarationForExport GetReportDeclaration(ReportRow row)
        {
            return row.GetDeclaration();
        }

        private static IEnumerable<ReportRow> ReportRowsOrEmpty(IGrouping<CustomsDeclarationForExport, ReportRow> group)
        {
            return group.DefaultIfEmpty();
        }

        private static ValuePair<IGrouping<CustomsDeclarationForExport, ReportRow>, ReportRow> CreateReportRowGroup(IGrouping<CustomsDeclarationForExport, ReportRow> group, ReportRow row)
        {
            return new ValuePair<IGrouping<CustomsDeclarationForExport, ReportRow>, ReportRow>(group, row);
        }

        /// <summary>
        /// Returns true when the group holds at least one row. Like HasMultipleRows, it counts the
        /// whole group.
        /// </summary>
        private static bool HasReportRows(ValuePair<IGrouping<CustomsDeclarationForExport, ReportRow>, ReportRow> pair)
        {
            return pair.GetGroup().Count() > 0;
        }

        private static ReportRow GetGroupHead(ValuePair<IGrouping<CustomsDeclarationForExport, ReportRow>, ReportRow> pair)
        {
            return pair.GetItem();
        }

        private static string GetPairValue(KeyValuePair<string, string> pair)
        {
            return pair.Value;
        }

        /// <summary>
        /// Returns true only when both the effective cmcode and the effective cmname compare equal
        /// to empty text.
        /// </summary>
        private static bool BothCodesEmpty(object item)
        {
            return TextEquals(GetCmcodeEffective(item), "") && TextEquals(GetCmnameEffective(item), "");
        }

        /// <summary>
        /// Returns true if any one condition holds: empty cmcode, empty cmname, or an effective
        /// check tsl equal to 0.
        /// </summary>
        private static bool HasAnyCodeOrAmount(object item)
        {
            return TextEquals(GetCmcodeEffective(item), "")
                || TextEquals(GetCmnameEffective(item), "")
                || ValueEquals(GetCheckTslEffective(item), 0m);
        }

        /// <summary>
        /// The three collections are handed to ProcessCollection one after another in this fixed
        /// order.
        /// </summary>
        private void ProcessCheckStates()
        {
            ProcessCollection(cmcodeChecks);
            ProcessCollection(cmcodeWarnings);
            ProcessCollection(archivedDeclarations);
        }

        /// <summary>
        /// Casts the GetBgdNo result to string. A non-string value throws InvalidCastException.
        /// </summary>
        private static string CastToTextValue(object item)
        {
            return (string)GetBgdNo(item);
        }

        private static string CastToStringValue(object item)
        {
            return (string)GetDeclarationId(item);
        }

        /// <summary>
        /// Gives the same result as ReadCellText2 for the same item.
        /// </summary>
        private static string ReadFieldText(object item)
        {
            return (string)ConvertValue(GetCmcode(item));
        }

        private static string ReadFieldValue(object item)
        {
            return (string)ConvertValue(GetCellValue(item));
        }

        /// <summary>
        /// Casts like PairDeclarationWithCommodity does, but builds a DeclarationCommodityJoin
        /// instead of a DeclarationCommodityPair.
        /// </summary>
        private static DeclarationCommodityJoin<CustomsDeclarationForExport, CommodityCode> PairWithDeclaration(object declaration, object commodity)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExport, CommodityCode>((CustomsDeclarationForExport)declaration, (CommodityCode)commodity);
        }
    }
}
