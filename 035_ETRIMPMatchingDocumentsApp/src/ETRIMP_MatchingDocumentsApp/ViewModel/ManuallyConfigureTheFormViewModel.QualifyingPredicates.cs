/*
 * Supplies the predicates, key selectors and value readers for the MTS matching view model, shaped
 * as delegates for LINQ filters, groupings and sums; several are passed to GroupBy, Sum and Count
 * within this file. Invoice helpers cast their object argument to NewMatchingFpModel and read its
 * VatInvoiceDz list, several only through its first entry. Declaration helpers read export fields
 * through shared Get accessors or a cast to CustomsDeclarationForExport. The group predicates take
 * dictionary entries and test the collection size or the number of distinct declaration numbers.
 * The instance predicates depend on the view model's declarationPeriod, RangeEnd,
 * YearOfDeclaration and BgdExportCollection state.
 */
using ETRIMP_BusinessLogic;
using Entities.CustomsDeclaration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;
using System;
using System.Linq;
using System.Windows;
using ElraDor.Helper;
using ExportTuples;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// MTS源单匹配报关单VM
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// 筛选符合条件的发票(第一张增值税发票未标记,且备注包含指定内容)
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>是否符合</returns>
        private static bool IsQualifyingFpItem(object e)
        {
            //第一张增值税发票已标记则不符合
            if (GetInvoiceIsZdpp(((NewMatchingFpModel)e).VatInvoiceDz.First()))
            {
                // Entries whose first VAT invoice is already flagged are rejected before any note
                // is read; First throws if VatInvoiceDz is empty or null.
                return false;
            }

            // The note is read from the entry itself, not from its first VAT invoice; the || chain
            // stops at the first of the three resource texts found, so the note is read one to
            // three times.
            return StringContains(GetInvoiceNote(e), GetResourceString(19400))
                || StringContains(GetInvoiceNote(e), GetResourceString(19410))
                || StringContains(GetInvoiceNote(e), GetResourceString(19418));
        }

        /// <summary>
        /// 未标记的出口数据
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>未标记返回真</returns>
        private static bool IsNotFlagged(object e)
        {
            return !GetExportIsZdpp(e);
        }

        /// <summary>
        /// 判断报关单是否在所属期范围内
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>是否在范围内</returns>
        private bool IsWithinPeriodRange(NewMatchingBgdModel e)
        {
            // Each check returns early, so later checks only see declarations whose flag text
            // equals resource 16164 and whose contract number is present.
            if (!AreStringsEqual(GetCustomsExportZnpdFlag(e), GetResourceString(16164)))
            {
                return false;
            }

            // Rejecting an empty contract number here means the final length test only runs on a
            // present value.
            if (IsNullOrEmptyString(GetExportHtNo(e)))
            {
                return false;
            }

            //日期不早于起始月的第一天
            if (!IsDateOnOrAfter(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(declarationPeriod, 0, 4), GetResourceString(19328), SubstringRange(declarationPeriod, 4, 2), GetResourceString(19334)))))
            {
                // The lower bound is built from declarationPeriod, with characters 0 to 3 as the
                // year and 4 to 5 as the month, joined with two resource strings and parsed; a
                // period starting "202403" supplies year 2024 and month 03.
                return false;
            }

            //日期不晚于截止月的最后一天
            if (!IsDateOnOrBefore(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(RangeEnd, 0, 4), GetResourceString(19328), SubstringRange(RangeEnd, 4, 2), GetResourceString(19334))).AddMonths(1).AddDays(-1d)))
            {
                // The upper bound is built the same way from RangeEnd, then
                // AddMonths(1).AddDays(-1) moves it to the last day of that month: a parsed
                // 2024-02-01 becomes 2024-02-29, and 2023-02-01 becomes 2023-02-28.
                return false;
            }

            // The length must be strictly more than 11, so a 12-character contract number passes
            // and an 11-character one fails.
            return GetStringLength(GetExportHtNo(e)) > 11;
        }

        /// <summary>
        /// 不符合申报年份的集合
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>年份不同返回真</returns>
        private bool IsInDeclarationYear(NewMatchingBgdModel e)
        {
            //判断日期年份是否与申报年份不同
            return AreStringsNotEqual(GetExportLjDate(e).Year.ToString(), SubstringRange(YearOfDeclaration, 0, 4));
        }

        /// <summary>
        /// 报关单号是否在已申报的集合中
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>是否包含</returns>
        private bool IsInExportCollection2(NewMatchingBgdModel e)
        {
            // This is an exact membership test on the declaration number; the cast requires the
            // accessor to return a string or null.
            return BgdExportCollection.Contains((string)GetCustomsExportBgdNo(e));
        }

        #region 命令集合

        /// <summary>
        /// 导出
        /// </summary>
        private void OpenExportResultFlyout()
        {
            // This method only sets the flag for the export-result flyout and does not clear it.
            this.IsOpenFlyOutZdpdExportResult = true;
        }
        #endregion

        /// <summary>
        /// 判断第一张增值税发票是否符合条件
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>是否符合</returns>
        private static bool HasEligibleVatInvoice(object e)
        {
            // The null check comes first, so && stops before First runs on a missing list; an
            // empty list still throws. The first invoice passes when its note lacks resource 19344
            // and its dw value equals resource 19356.
            return ((NewMatchingFpModel)e).VatInvoiceDz != null
                && !StringContains(GetInvoiceNote(((NewMatchingFpModel)e).VatInvoiceDz.First()), GetResourceString(19344))
                && AreStringsEqual(GetInvoiceDw(((NewMatchingFpModel)e).VatInvoiceDz.First()), GetResourceString(19356));
        }

        /// <summary>
        /// 分组内去重后只有一个报关单号
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>只有一个返回真</returns>
        private static bool HasSingleDistinctKey(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // The rows are grouped by declaration number and the groups are counted: three rows
            // sharing one number give 1 (true), and rows with two different numbers give 2
            // (false).
            return e.Value.GroupBy(GetBgdKey).Count() == 1;
        }

        /// <summary>
        /// 分组内只有一条数据
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>只有一条返回真</returns>
        private static bool HasSingleItem(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // This counts rows, not distinct numbers, so two rows with the same declaration number
            // fail here but pass HasSingleDistinctKey.
            return e.Value.Count() == 1;
        }

        /// <summary>
        /// 增值税发票数量合计
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>合计</returns>
        private static decimal SumFpAmounts(object e)
        {
            // Sums the quantity of every VAT invoice through ReadFpAmountValue; an empty list sums
            // to 0.
            return ((NewMatchingFpModel)e).VatInvoiceDz.Sum(ReadFpAmountValue);
        }

        /// <summary>
        /// 数量
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>数量</returns>
        private static decimal GetAmountValue(object e)
        {
            return GetXfsfpQnt(e);
        }

        /// <summary>
        /// 分组内超过一条数据
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>超过一条返回真</returns>
        private static bool HasMultipleItems(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // For a non-empty group this is the opposite of HasSingleItem; an empty group fails
            // both.
            return e.Value.Count() > 1;
        }

        /// <summary>
        /// 分组内去重后有多个报关单号
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>多于一个返回真</returns>
        private static bool HasMultipleDistinctKeys(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // Uses the same grouping as HasSingleDistinctKey through GetBgdGroupKey, which reads
            // the same number; true when at least two different declaration numbers appear.
            return e.Value.GroupBy(GetBgdGroupKey).Count() > 1;
        }

        /// <summary>
        /// 报关单号
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>报关单号</returns>
        private static string GetBgdKey(object e)
        {
            // The cast throws if the accessor returns a non-string object, while null passes
            // through as a null key.
            return (string)GetCustomsExportBgdNo(e);
        }

        /// <summary>
        /// 发票数量
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>数量</returns>
        private static decimal ReadFpAmountValue(object e)
        {
            return GetInvoiceQnt(e);
        }

        /// <summary>
        /// 报关单号
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>报关单号</returns>
        private static string GetBgdGroupKey(object e)
        {
            return (string)GetCustomsExportBgdNo(e);
        }

        /// <summary>
        /// 发票数量
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>数量</returns>
        private static decimal? GetFpQuantity(object e)
        {
            // QntZS is returned as is, so an entry without it yields null rather than 0.
            return ((NewMatchingFpModel)e).QntZS;
        }

        /// <summary>
        /// 第一张增值税发票未标记
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>未标记返回真</returns>
        private static bool HasNoFirstVatInvoice(object e)
        {
            // The inverse of the flag test at the start of IsQualifyingFpItem, with the same need
            // for a non-empty list.
            return !GetInvoiceIsZdpp(((NewMatchingFpModel)e).VatInvoiceDz.First());
        }

        /// <summary>
        /// 分组内只有一条数据
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>只有一条返回真</returns>
        private static bool HasExactlyOneItem(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // Same test as HasSingleItem.
            return e.Value.Count() == 1;
        }

        /// <summary>
        /// Returns GetInvoiceQnt(e), as do the five readers after it.
        /// </summary>
        private static decimal ReadBgdAmount(object e)
        {
            return GetInvoiceQnt(e);
        }

        private static decimal ReadBgdQuantity(object e)
        {
            return GetInvoiceQnt(e);
        }

        private static decimal ReadBgdUnitPrice(object e)
        {
            return GetInvoiceQnt(e);
        }

        private static decimal ReadBgdTaxAmount(object e)
        {
            return GetInvoiceQnt(e);
        }

        private static decimal ReadBgdNetAmount(object e)
        {
            return GetInvoiceQnt(e);
        }

        private static decimal ReadBgdGrossAmount(object e)
        {
            return GetInvoiceQnt(e);
        }

        /// <summary>
        /// Returns GetCustomsExportCjQnt(e), the same value as ReadBgdLineValue and
        /// ReadBgdAmountValue.
        /// </summary>
        private static decimal ReadBgdDeclaredValue(object e)
        {
            return GetCustomsExportCjQnt(e);
        }

        /// <summary>
        /// 增值税发票数量合计
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>合计</returns>
        private static decimal SumFpValues(object e)
        {
            // Gives the same total as SumFpAmounts, because ReadFpLineAmount and ReadFpAmountValue
            // both return GetInvoiceQnt.
            return ((NewMatchingFpModel)e).VatInvoiceDz.Sum(ReadFpLineAmount);
        }

        /// <summary>
        /// 增值税发票中是否有货物名称符合条件的
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>存在返回真</returns>
        private static bool HasMatchingFpCode(object e)
        {
            // Count walks every invoice instead of stopping at the first match; the result is true
            // when at least one goods name contains resource 19452 or 19464.
            return ((NewMatchingFpModel)e).VatInvoiceDz.Count(HasRateCodeFilter) > 0;
        }

        /// <summary>
        /// 发票代码+发票号码
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>发票代码+发票号码</returns>
        private static string BuildFpKey(object e)
        {
            // The result of ConcatStrings is cast to string, so it must return a string or null.
            return (string)ConcatStrings(GetInvoiceFpDm(e), GetInvoiceFpNo(e));
        }

        /// <summary>
        /// 货物名称与两种指定名称都不相同
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>都不相同返回真</returns>
        private static bool HasBothRateCodes(object e)
        {
            // True only when the goods name equals neither resource 19452 nor 19464; this is an
            // exact comparison, unlike the substring test in HasRateCodeFilter.
            return AreStringsNotEqual(GetExportHgcmName(e), GetResourceString(19452))
                && AreStringsNotEqual(GetExportHgcmName(e), GetResourceString(19464));
        }

        private static decimal ReadFpAmount(object e)
        {
            return GetXfsfpQnt(e);
        }

        /// <summary>
        /// 货物名称与两种指定名称都不相同
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>都不相同返回真</returns>
        private static bool HasBothSpecialCodes(object e)
        {
            // Same test as HasBothRateCodes.
            return AreStringsNotEqual(GetExportHgcmName(e), GetResourceString(19452))
                && AreStringsNotEqual(GetExportHgcmName(e), GetResourceString(19464));
        }

        private static decimal ReadBgdLineValue(object e)
        {
            return GetCustomsExportCjQnt(e);
        }

        /// <summary>
        /// 货物名称,规格型号和单价组成的分组键
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>分组键</returns>
        private static BgdGroupKey<string, string, decimal> GetExportGroupKey(object e)
        {
            // Combines hgcmname, ggxh and yb_price from the cast row, so two rows share a group
            // only when BgdGroupKey treats all three parts as equal.
            return new BgdGroupKey<string, string, decimal>(((CustomsDeclarationForExport)e).hgcmname, ((CustomsDeclarationForExport)e).ggxh, ((CustomsDeclarationForExport)e).yb_price);
        }

        /// <summary>
        /// 分组内的数量合计
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>合计</returns>
        private static decimal SumGroupValues(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // Adds GetCustomsExportCjQnt over every row in the group; an empty group gives 0.
            return e.Value.Sum(ReadBgdAmountValue);
        }

        private static bool HasSingleGroupItem(KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // The decimal-keyed counterpart of HasSingleItem.
            return e.Value.Count() == 1;
        }

        /// <summary>
        /// 分组内第一条报关单的单价
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>单价</returns>
        private static decimal GetFirstPrice(KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // First throws on an empty group; only the first row's yb_price is read, and the other
            // rows' prices are ignored.
            return ((CustomsDeclarationForExport)e.Value.First()).yb_price;
        }

        /// <summary>
        /// 分组内第一张发票的单价
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>单价</returns>
        private static decimal GetFirstInvoiceCode(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
        {
            // Casts the first entry to Invoice and returns its dj value; the other entries are not
            // read.
            return ((Invoice)e.Value.First()).dj;
        }

        private static bool HasMultipleGroupItems(KeyValuePair<decimal, ObservableCollection<NewMatchingBgdModel>> e)
        {
            // The decimal-keyed counterpart of HasMultipleItems.
            return e.Value.Count() > 1;
        }

        /// <summary>
        /// Returns GetExportYbPrice(e), the same as ReadFpGrossValue.
        /// </summary>
        private static decimal ReadFpTotal(object e)
        {
            return GetExportYbPrice(e);
        }

        /// <summary>
        /// 分组内第一张发票的单价
        /// </summary>
        /// <param name="e">kv键值对</param>
        /// <returns>单价</returns>
        private static decimal GetFirstInvoiceUnitPrice(KeyValuePair<string, ObservableCollection<NewMatchingFpModel>> e)
        {
            // Same body as GetFirstInvoiceCode.
            return ((Invoice)e.Value.First()).dj;
        }

        private static decimal ReadFpNetValue(object e)
        {
            // Returns GetInvoiceDj(e), as does ReadFpTaxValue.
            return GetInvoiceDj(e);
        }

        private static decimal ReadFpGrossValue(object e)
        {
            return GetExportYbPrice(e);
        }

        private static decimal ReadFpTaxValue(object e)
        {
            return GetInvoiceDj(e);
        }

        private static decimal ReadFpLineAmount(object e)
        {
            // SumFpValues uses this reader for its total.
            return GetInvoiceQnt(e);
        }

        /// <summary>
        /// 发票货物名称包含任一指定名称
        /// </summary>
        /// <param name="e">e</param>
        /// <returns>包含返回真</returns>
        private static bool HasRateCodeFilter(object e)
        {
            // This is a substring match: a goods name that merely contains either resource text
            // passes, and the name is read up to twice.
            return StringContains(GetInvoiceHwmc(e), GetResourceString(19452))
                || StringContains(GetInvoiceHwmc(e), GetResourceString(19464));
        }

        private static decimal ReadBgdAmountValue(object e)
        {
            // SumGroupValues uses this reader for its total.
            return GetCustomsExportCjQnt(e);
        }

        /// <summary>
        /// 重置手动新增提交的状态
        /// </summary>
        /// <param name="e">窗体</param>
        private void ResetSubmitState(Window e)
        {
            // CollectionNew is cleared before the flyout is closed and the matching type is
            // switched.
            ClearNewModels(CollectionNew);
            IsOpenFlyoutsSubmitNew = false;
            // After a manual submission the matching type returns to MTS_ZDPD_SD.
            TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
        }
    }
}
