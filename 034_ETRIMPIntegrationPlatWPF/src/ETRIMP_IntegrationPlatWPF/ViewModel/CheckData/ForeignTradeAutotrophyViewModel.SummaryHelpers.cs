/*
 * Helper delegates for the view model's LINQ queries over customs declarations and matching
 * records. They supply join and grouping keys, result selectors, per-group summaries and filters.
 * Each helper is static or depends only on the DateOfIssue and Batch properties, so the order in
 * which they are called does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entities.MatchingDocuments;
using Entities.CustomsDeclaration;
using DetailEntities.WM;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// Each group becomes one anonymous object holding twenty per-item value sequences and four
        /// sums. The Select sequences are lazy, so they run only when read, and they run again on
        /// every read. The sums are computed at once.
        /// </summary>
        private static object SummarizeMatchingGroup(IGrouping<object, MatchingTemp> group)
        {
            return new
            {
                Values1 = group.Select(item => XcFqMJtRwZV(item)),
                Values2 = group.Select(item => N3mqMz2a6xd(item)),
                Values3 = group.Select(item => fWjq89RJk5E(item)),
                Values4 = group.Select(item => wyJq86r5v6M(item)),
                Values5 = group.Select(item => Ft8q8qo3Nej(item)),
                Values6 = group.Select(item => ps5q8Sta1Cy(item)),
                Values7 = group.Select(item => xpeq8A8Bdey(item)),
                Values8 = group.Select(item => kEeq8MTjYX1(item)),
                Values9 = group.Select(item => E8Dq88VF5NE(item)),
                Values10 = group.Select(item => rgkq8ajDaUE(item)),
                Values11 = group.Select(item => G5Sq8UGIIg6(item)),
                Values12 = group.Select(item => L3gq8pUKai8(item)),
                Values13 = group.Select(item => PEHq8cNVM00(item)),
                Values14 = group.Select(item => FLQq8ZApcFs(item)),
                Values15 = group.Select(item => ky8q8NPOpbd(item)),
                Values16 = group.Select(item => t4Jq8TPiQks(item)),
                Values17 = group.Select(item => cghq8iYiFYU(item)),
                Total1 = group.Sum(item => i1sq8QSeZIp(item)),
                Total2 = group.Sum(item => V3yq81rFWgq(item)),
                Total3 = group.Sum(item => yU3q8BXniY6(item)),
                Total4 = group.Sum(item => Ixmq8Dxfof5(item)),
                Values18 = group.Select(item => o61q8EVU0ty(item)),
                Values19 = group.Select(item => k0Hq8kwdw0W(item)),
                Values20 = group.Select(item => xFEq8vEsbRT(item))
            };
        }

        private static object GetExportDeclarationItemKey(CustomsDeclarationForExport declaration)
        {
            // The key joins bgd_no with spxh after trimming spxh and left-padding it with zeros to
            // three characters. For example, bgd_no "A1" with spxh " 7" gives "A17" plus "007",
            // which is "A1007". PadLeft never shortens a value, so spxh "1234" stays four
            // characters.
            return new { Key = string.Concat(declaration.bgd_no, declaration.spxh.Trim().PadLeft(3, '0')) };
        }

        private static object GetExportDetailKey(ExportDetailDeclarationEntity detail)
        {
            // This has the same anonymous shape as the declaration key, a single string Key, so
            // the two keys compare by value in a join. Here Key holds only bgd_no.
            return new { Key = detail.bgd_no };
        }

        private static CustomsDeclarationForExport SelectExportDeclaration(CustomsDeclarationForExport declaration, object detail)
        {
            // This is a join result selector that keeps the declaration and drops the matched
            // detail.
            return declaration;
        }

        private static object GetInvoiceKey(MatchingTemp item)
        {
            // The anonymous type compares by value, so records with the same fp_dm and fp_no pair
            // land in one group.
            return new { item.fp_dm, item.fp_no };
        }

        private static IEnumerable<MatchingTemp> SelectGroupItems(IGrouping<object, MatchingTemp> group)
        {
            // This is an identity selector that flattens the groups back into their records.
            return group;
        }

        private static object SummarizeInvoice(IGrouping<object, MatchingTemp> group, MatchingTemp item)
        {
            string invoiceCode = item.fp_dm;
            string invoiceNo = item.fp_no;
            // Amount is the total for the whole group, not for the single item passed in. So every
            // item of one group yields a row with the same Amount.
            return new { fp_dm = invoiceCode, fp_no = invoiceNo, Amount = group.Sum(entry => vX8q8gIHxMl(entry)) };
        }

        private bool IsExportDetailInScope(ExportDetailDeclarationEntity detail)
        {
            // A detail passes only if all four conditions hold. The first two compare the same
            // field against two lookup values. The third compares another field against
            // DateOfIssue, and the fourth compares a third field against Batch. The && operator
            // stops at the first failing condition.
            return C0hmDNwxiv0JPvUZ4L3M(RnS6cowPmeSHAOixZwEX(detail), SGaBICwxyHusiIsS2Vgw(44642))
                && C0hmDNwxiv0JPvUZ4L3M(RnS6cowPmeSHAOixZwEX(detail), SGaBICwxyHusiIsS2Vgw(52428))
                && auvWIswROegT8psg5K7f(QwxwMYwPvCqXeaps6PR7(detail), DateOfIssue)
                && auvWIswROegT8psg5K7f(va65kCwPYYa0HO11U8oV(detail), Batch);
        }

        private bool IsPurchaseDetailInScope(PurchaseDetailDeclarationEntity detail)
        {
            // This follows the same four-condition pattern as the export test, but uses the
            // purchase entity's own fields.
            return C0hmDNwxiv0JPvUZ4L3M(Qtjm0HwPQSX4XJDBZkwQ(detail), SGaBICwxyHusiIsS2Vgw(44642))
                && C0hmDNwxiv0JPvUZ4L3M(Qtjm0HwPQSX4XJDBZkwQ(detail), SGaBICwxyHusiIsS2Vgw(52428))
                && auvWIswROegT8psg5K7f(yfbyClwPLksRj7M1sEx3(detail), DateOfIssue)
                && auvWIswROegT8psg5K7f(JbCdI2wP9mv6hpuo0ho5(detail), Batch);
        }

        private static bool CheckDeclarationYear(object detail)
        {
            // The first argument is cut with 0 and 4 from the same field the scope tests compare
            // with DateOfIssue. It is compared with the Year of the detail's date rendered as
            // text.
            return C0hmDNwxiv0JPvUZ4L3M(POkVEGwxLjoNPlw4CY8L(QwxwMYwPvCqXeaps6PR7(detail), 0, 4), WM48bnwxzWF0iFnxSu2f(detail).Year.ToString());
        }

        private static bool IsDeclarationDateAfterPeriod(object detail)
        {
            // Both sides are converted by the same function, and the date side is first formatted
            // with a lookup format. The comparison is strictly greater than, so equal values
            // return false.
            return K9GLwSwRtlbAUgtZ7LL6(WM48bnwxzWF0iFnxSu2f(detail).ToString((string)SGaBICwxyHusiIsS2Vgw(33676))) > K9GLwSwRtlbAUgtZ7LL6(QwxwMYwPvCqXeaps6PR7(detail));
        }

        private bool IsExportDetailInScopeForSummary(ExportDetailDeclarationEntity detail)
        {
            // The body is identical to IsExportDetailInScope, so a change to one must be copied to
            // the other.
            return C0hmDNwxiv0JPvUZ4L3M(RnS6cowPmeSHAOixZwEX(detail), SGaBICwxyHusiIsS2Vgw(44642))
                && C0hmDNwxiv0JPvUZ4L3M(RnS6cowPmeSHAOixZwEX(detail), SGaBICwxyHusiIsS2Vgw(52428))
                && auvWIswROegT8psg5K7f(QwxwMYwPvCqXeaps6PR7(detail), DateOfIssue)
                && auvWIswROegT8psg5K7f(va65kCwPYYa0HO11U8oV(detail), Batch);
        }

        private bool IsPurchaseDetailInScopeForSummary(PurchaseDetailDeclarationEntity detail)
        {
            // The body is identical to IsPurchaseDetailInScope.
            return C0hmDNwxiv0JPvUZ4L3M(Qtjm0HwPQSX4XJDBZkwQ(detail), SGaBICwxyHusiIsS2Vgw(44642))
                && C0hmDNwxiv0JPvUZ4L3M(Qtjm0HwPQSX4XJDBZkwQ(detail), SGaBICwxyHusiIsS2Vgw(52428))
                && auvWIswROegT8psg5K7f(yfbyClwPLksRj7M1sEx3(detail), DateOfIssue)
                && auvWIswROegT8psg5K7f(JbCdI2wP9mv6hpuo0ho5(detail), Batch);
        }

        private static bool CheckDetailDeclarationYear(object detail)
        {
            // The body is identical to CheckDeclarationYear.
            return C0hmDNwxiv0JPvUZ4L3M(POkVEGwxLjoNPlw4CY8L(QwxwMYwPvCqXeaps6PR7(detail), 0, 4), WM48bnwxzWF0iFnxSu2f(detail).Year.ToString());
        }
    }
}
