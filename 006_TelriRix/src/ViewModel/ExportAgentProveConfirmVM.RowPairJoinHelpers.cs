/*
 * Supplies small static building blocks for joining and filtering declaration rows. Factories cast
 * untyped join inputs into typed pairs that put a kjdl_info declaration with a commodity code, a
 * trade mode or an exchange-rate row. Predicates test those pairs, and projections reduce the
 * pairs that pass to ID and number records or to text keys. Most commodity predicates share one
 * test: a non-blank bcflag and a declaration lj_date inside the commodity's st_date to end_date
 * window, both ends inclusive. A few instance methods clear the view model's check collections and
 * append query text to SqlListSplx.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using CodeIdPair = TupleTypes.CodeIdPair<string, string>;
using DateRow = DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>;
using DeclarationCommodity = DeclarationPairs.DeclarationCommodityJoin<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode>;
using GroupedRowPair = GroupPairJoin.ValuePair<System.Linq.IGrouping<Entities.CustomsDeclaration.kjdl_info, DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>>, DateRangeFilters.DateRangeFilter<Entities.CustomsDeclaration.kjdl_info, string, string, System.DateTime, System.DateTime, decimal, string>>;
using IdCodeRecord = IdCodePairs.DeclarationCommodityRecord<string, string>;
using RatePair = HlPairJoin.KeyValueTuple<Entities.CustomsDeclaration.kjdl_info, Entities.ExchangeRateEntities.HlCodeEntity>;
using TradeDetail = CodeEntries.CodeEntry<string, string, string, string>;
using TradeModeJoin = TradeModePairs.DeclarationCommodityTradeJoin<DeclarationPairs.DeclarationCommodityJoin<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode>, Entities.TradeMode>;
using TradeModeRecord = Pairs.KeyValuePair2<DeclarationPairs.DeclarationCommodityJoin<Entities.CustomsDeclaration.kjdl_info, Entities.CommodityCode>, Entities.TradeMode>;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 出口代理证明确认书--业务相关代码
    /// </summary>
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        #region  业务方法区

        private static GroupedRowPair WrapGroupedRowPair(IGrouping<kjdl_info, DateRow> group, DateRow row)
        {
            return new GroupedRowPair(group, row);
        }

        private static bool HasMultipleRows(GroupedRowPair pair)
        {
            // True when the group holds at least one row; Count() enumerates the whole grouping to
            // get this.
            return pair.GetKey().Count() > 0;
        }

        private static DateRow GetGroupedRow(GroupedRowPair pair)
        {
            return pair.GetValue();
        }

        private static bool IsEmptyCodeAndName(object item)
        {
            // Both the code and the name must equal the empty string; an item with an empty code
            // but a filled-in name does not match.
            return TextEquals(GetCodeMember(item), "") && TextEquals(GetNameMember(item), "");
        }

        private static bool IsEmptyOrZeroAmount(object item)
        {
            // Matches when any one of the three holds, so code "A", name "B" and amount 0 still
            // matches.
            return TextEquals(GetCodeMember(item), "") || TextEquals(GetNameMember(item), "") || AmountEquals(GetAmountMember(item), 0m);
        }

        /// <summary>
        /// 清空商品校验列表
        /// </summary>
        private void ClearPagedCollections()
        {
            // Clears each of the three commodity-code collections with its own
            // ClearCmcodeCollection call.
            ClearCmcodeCollection(collectionsKzmCmcode);
            ClearCmcodeCollection(collectionsSubCmcode);
            ClearCmcodeCollection(cmdyCmcodeItems);
        }

        private static string ObjectToText(object item)
        {
            return (string)ReadValue(item);
        }

        private static string ExtractDecodedText(object item)
        {
            // Normalizes the first member before the cast; the method below does the same with the
            // second member, so together they give a row's two text keys.
            return (string)NormalizeText(GetFirstMember(item));
        }

        private static string ExtractMemberText(object item)
        {
            return (string)NormalizeText(GetSecondMember(item));
        }

        private static DeclarationCommodity CreateDeclarationCommodityPair(object declaration, object commodity)
        {
            // Casts the untyped join arguments to kjdl_info and CommodityCode, so a non-null
            // argument of any other type throws here.
            return new DeclarationCommodity((kjdl_info)declaration, (CommodityCode)commodity);
        }

        private static bool IsValidCommodityDeclaration(DeclarationCommodity pair)
        {
            // Passes only when mssp is empty, tsflag equals a resource-decoded value, bcflag is
            // not blank after trimming, and lj_date lies in the inclusive window. For example, an
            // lj_date equal to end_date passes and one day later fails.
            return pair.GetKey().mssp == ""
                   && pair.GetValue().tsflag == Resources2.CryptoHelper.DecryptPayloadText(4828)
                   && pair.GetValue().bcflag.Trim() != ""
                   && pair.GetKey().lj_date <= pair.GetValue().end_date
                   && pair.GetKey().lj_date >= pair.GetValue().st_date;
        }

        private static CodeIdPair CreateCodeIdPair(DeclarationCommodity pair)
        {
            // Stores ycj_no then kjdl_ID; CreateIdCodePair below stores the same two fields in the
            // reverse order.
            return new CodeIdPair(pair.GetKey().ycj_no, pair.GetKey().kjdl_ID);
        }

        private static bool HasEmptyTextMember(object item)
        {
            return TextEquals(NormalizeText(GetTextMember(item)), "");
        }

        private static string ExtractTextValue(object item)
        {
            return (string)NormalizeText(GetFirstMember(item));
        }

        private static string ExtractTextFromList(object item)
        {
            return (string)NormalizeText(GetSecondMember(item));
        }

        private static DeclarationCommodity BuildDeclarationCommodityPair(object declaration, object commodity)
        {
            return new DeclarationCommodity((kjdl_info)declaration, (CommodityCode)commodity);
        }

        private static bool IsTradableInRange(DeclarationCommodity pair)
        {
            // Accepts a commodity whose cmtsl converts to 0 or whose tsflag equals a
            // resource-decoded value. Only then are bcflag and the inclusive date window checked,
            // and a failure at any step returns false.
            if (Convert.ToInt16(pair.GetValue().cmtsl) == 0 || pair.GetValue().tsflag == Resources2.CryptoHelper.DecryptPayloadText(2890))
            {
                if (pair.GetValue().bcflag.Trim() != "" && pair.GetKey().lj_date <= pair.GetValue().end_date)
                {
                    return pair.GetKey().lj_date >= pair.GetValue().st_date;
                }
            }
            return false;
        }

        private static IdCodeRecord CreateIdCodePair(DeclarationCommodity pair)
        {
            return new IdCodeRecord(pair.GetKey().kjdl_ID, pair.GetKey().ycj_no);
        }

        private static bool IsEmptyTextField(object item)
        {
            // Returns true when the normalized text member is not the empty string, so a filter
            // using it keeps rows that carry text.
            return TextNotEquals(NormalizeText(GetTextMember(item)), "");
        }

        private static string ExtractTextFromRecord(object item)
        {
            return (string)NormalizeText(GetFirstMember(item));
        }

        private static string ExtractTextFromRecordList(object item)
        {
            return (string)NormalizeText(GetSecondMember(item));
        }

        private static DeclarationCommodity BuildCommodityPair(object declaration, object commodity)
        {
            return new DeclarationCommodity((kjdl_info)declaration, (CommodityCode)commodity);
        }

        private static string GetTrimmedTariffCode(DeclarationCommodity pair)
        {
            // Trims surrounding spaces, so " A1 " and "A1" give the same value.
            return pair.GetKey().tdcode.Trim();
        }

        private static string ExtractTradeNameText(object item)
        {
            return (string)NormalizeText(GetTradeNameMember(item));
        }

        private static TradeModeJoin CreateTradeModePair(DeclarationCommodity pair, object tradeMode)
        {
            // Builds a nested pair: GetKey() returns the declaration-commodity pair and GetValue()
            // returns the trade mode.
            return new TradeModeJoin(pair, (TradeMode)tradeMode);
        }

        private static bool IsTradeModeEligible(TradeModeJoin join)
        {
            // && binds tighter than ||, so this reads (commodity gate && bcflag and date checks)
            // || ts_flag == 0. A trade mode with ts_flag 0 passes even when bcflag is blank or
            // lj_date falls outside the window.
            return (Convert.ToInt16(join.GetKey().GetValue().cmtsl) == 0 || join.GetKey().GetValue().tsflag == Resources2.CryptoHelper.DecryptPayloadText(2890))
                   && (join.GetKey().GetValue().bcflag.Trim() != ""
                       && join.GetKey().GetKey().lj_date <= join.GetKey().GetValue().end_date
                       && join.GetKey().GetKey().lj_date >= join.GetKey().GetValue().st_date)
                   || join.GetValue().ts_flag == 0;
        }

        private static IdCodeRecord CreateIdCodeFromTrade(TradeModeJoin join)
        {
            return new IdCodeRecord(join.GetKey().GetKey().kjdl_ID, join.GetKey().GetKey().ycj_no);
        }

        /// <summary>
        /// 申请书数据统计--清空
        /// </summary>
        private void ClearPagedRows()
        {
            ClearCheckCollection(checkItems);
        }

        private static bool IsEmptyTextFieldAlt(object item)
        {
            // Same test as IsEmptyTextField: true when the normalized text member is not empty.
            return TextNotEquals(NormalizeText(GetTextMember(item)), "");
        }

        private static string ExtractTextFromBag(object item)
        {
            return (string)NormalizeText(GetFirstMember(item));
        }

        private static string ExtractTextFromMember(object item)
        {
            return (string)NormalizeText(GetSecondMember(item));
        }

        private static DeclarationCommodity BuildCommodityPairAlt(object declaration, object commodity)
        {
            return new DeclarationCommodity((kjdl_info)declaration, (CommodityCode)commodity);
        }

        private static string GetTrimmedTariffCodeFromPair(DeclarationCommodity pair)
        {
            return pair.GetKey().tdcode.Trim();
        }

        private static string ExtractTradeNameFromRecord(object item)
        {
            return (string)NormalizeText(GetTradeNameMember(item));
        }

        private static TradeModeRecord CreateTradeModeRecord(DeclarationCommodity pair, object tradeMode)
        {
            return new TradeModeRecord(pair, (TradeMode)tradeMode);
        }

        private static bool IsTradeRecordEligible(TradeModeRecord record)
        {
            // All of these must hold: a non-blank bcflag, lj_date in the inclusive window, and a
            // tsflag that differs from both resource-decoded values that the other predicates
            // accept.
            if (record.GetKey().GetValue().bcflag.Trim() != ""
                && record.GetKey().GetKey().lj_date <= record.GetKey().GetValue().end_date
                && record.GetKey().GetKey().lj_date >= record.GetKey().GetValue().st_date
                && record.GetKey().GetValue().tsflag != Resources2.CryptoHelper.DecryptPayloadText(4828)
                && record.GetKey().GetValue().tsflag != Resources2.CryptoHelper.DecryptPayloadText(2890))
            {
                // Reads cmtsl through its string form with CommonFunctions.ToInt, and only a
                // non-zero result goes on. For example, a cmtsl of 0 returns false even when every
                // earlier test held.
                if (CommonFunctions.ToInt(record.GetKey().GetValue().cmtsl.ToString()) != 0)
                {
                    // Only ts_flag 2 qualifies here.
                    return record.GetValue().ts_flag == 2;
                }
            }
            return false;
        }

        private static TradeDetail CreateTradeDetailQuad(TradeModeRecord record)
        {
            // Flattens the nested record into four values: the declaration's kjdl_ID, ycj_no and
            // tdcode, then the trade mode's tdname.
            return new TradeDetail(record.GetKey().GetKey().kjdl_ID, record.GetKey().GetKey().ycj_no, record.GetKey().GetKey().tdcode, record.GetValue().tdname);
        }

        private static string GetTradeDetailTariffCode(TradeDetail detail)
        {
            return detail.tdcode;
        }

        /// <summary>
        /// 查询申领审核结果--商品校验方式（带商品编码）
        /// </summary>
        private void AddSqlQueryWithCode(string condition)
        {
            // Builds the query from customerDeclarationQuery, three resource strings and the
            // caller's condition, then stores its text. Each call adds another entry to
            // SqlListSplx.
            SqlListSplx.Add(BuildSplxQuery(customerDeclarationQuery, GetResourceString(16238), GetResourceString(16232), GetResourceString(12076), condition).ToString());
        }

        /// <summary>
        /// 查询申领审核结果--商品校验方式（不带商品编码）
        /// </summary>
        private void AddSqlQueryWithoutCode(string condition)
        {
            // Differs from the method above only in passing an empty string where that one passes
            // its second resource string.
            SqlListSplx.Add(BuildSplxQuery(customerDeclarationQuery, GetResourceString(16238), "", GetResourceString(12076), condition).ToString());
        }

        private IEnumerable<HlCodeEntity> GetRateRows(kjdl_info declaration)
        {
            // The declaration argument is not read. Every declaration gets the full exchangeRates
            // sequence, so matching rests on IsRateRowMatch.
            return exchangeRates;
        }

        private static RatePair CreateRatePairObject(object declaration, object rate)
        {
            return new RatePair((kjdl_info)declaration, (HlCodeEntity)rate);
        }

        /// <summary>
        /// 商品历史汇率：申报年月、币别一致且原币汇率未填写
        /// </summary>
        private static bool IsRateRowMatch(RatePair pair)
        {
            // lj_date is formatted with a resource-decoded format and compared as text with sb_ym,
            // and bicode must be equal. yb_hl at zero or below counts as unfilled, so a
            // declaration with a positive yb_hl never matches.
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym
                   && pair.GetKey().bicode == pair.GetValue().bicode
                   && pair.GetKey().yb_hl <= 0m;
        }

        private static RatePair CopyRatePair(RatePair pair)
        {
            // Returns a new pair holding the same key and value objects as the input.
            return new RatePair(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetRateRowsAlt(kjdl_info declaration)
        {
            // Like GetRateRows, this ignores its argument and returns exchangeRates.
            return exchangeRates;
        }

        private static RatePair CreateRatePair(object declaration, object rate)
        {
            return new RatePair((kjdl_info)declaration, (HlCodeEntity)rate);
        }

        #endregion
    }
}
