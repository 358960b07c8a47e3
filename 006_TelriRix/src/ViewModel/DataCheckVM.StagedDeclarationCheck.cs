/*
 * Loads the exchange-rate code table into hlCodes, then writes rates back onto each export
 * declaration confirmation record in confirmExports. Which query fills hlCodes depends on the
 * declaration system type, IsSelnoLixEnabled and the current exchange-rate type, and the chosen
 * resource string supplies the query text. Write-back then runs five deferred LINQ pipelines in a
 * fixed order, one each for SetYbRate, SetYfRate, SetBfRate, SetZfRate and SetUsdRate. Each
 * pipeline pairs every record with the entities from a collection selector, keeps the pairs a
 * predicate accepts, and passes the record and GetHlRate of its entity to the setter. Dec with ZX
 * uses one set of delegates, and every other case uses a second set.
 */
using System.Collections.Generic;
using System.Linq;
using MiroMex;
using ETRIMP_Common;
using System.Windows;
using Entities;
using Entities.ExchangeRateEntities;
using EvmeBex;
using TelriRix.Model;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data;
using ElraDor.ViewModel;
using ElraDor.Helper;
using ElraDor.Model;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using HtmlAgilityPack;
using TelriRix.Helper;
using DDIT.OnlineDeclare;
using HlPair = HlPairJoin.KeyValueTuple<TelriRix.Model.CustomsDeclarationForExportDataConfirm, Entities.ExchangeRateEntities.HlCodeEntity>;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单暂存数据检验
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// 加载汇率代码表，并按币种回写报关单确认数据的汇率
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deal_Hl()
        {
            #region 加载汇率代码
            // Only Dec with IsSelnoLixEnabled picks the table by exchange-rate type; any other
            // system type, or Dec with it disabled, falls through to the same GetTableInfo query
            // that the XX type uses.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Dec && IsSelnoLixEnabled())
            {
                // RefreshExchangeRate runs with a new OptionXmlCommon before hlCodes is
                // reassigned, and only on this branch.
                RefreshExchangeRate(new OptionXmlCommon());
                // XX reads with GetTableInfo, while LL and every other type use QueryData with
                // different resource queries.
                if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.XX)
                {
                    hlCodes = declarationQuery.GetTableInfo<HlCodeEntity>((string)GetResourceString(15934));
                }
                else if (GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.LL)
                {
                    hlCodes = declarationQuery.QueryData<HlCodeEntity>((string)GetResourceString(42560));
                }
                else
                {
                    // Reached for any rate type other than XX and LL, so ZX is loaded here.
                    hlCodes = declarationQuery.QueryData<HlCodeEntity>((string)GetResourceString(42660));
                }
            }
            else
            {
                // Every branch assigns hlCodes, so it is always set before write-back starts.
                hlCodes = declarationQuery.GetTableInfo<HlCodeEntity>((string)GetResourceString(15934));
            }
            #endregion

            // This test leaves out IsSelnoLixEnabled, so Dec with ZX runs the first delegate set
            // even when hlCodes came from the fallback GetTableInfo query.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Dec
                && GlobalSystemParam.CurrentExchangeRateType == CommonEnum.ExchangeRateType.ZX)
            {
                #region 回写汇率
                // SelectMany pairs each record with every entity GetExchangeRates returns for it;
                // MatchesRateKey drops pairs that don't match and CopyJoinPair maps the rest.
                // Nothing runs until the foreach enumerates the query.
                IEnumerable<HlPair> ybRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetExchangeRates, CreateJoinPair)
                    .Where(MatchesRateKey)
                    .Select<HlPair, HlPair>(CopyJoinPair);
                // The setter is called once per surviving pair. For example, 3 records with 2
                // entities each give 6 tested pairs, and a record matched twice gets two calls in
                // enumeration order, while an unmatched record gets none.
                foreach (var item in ybRates)
                {
                    SetYbRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                // The same shape repeats for the second setter with its own selector, pair
                // factory, predicate and mapping delegates; each pipeline finishes before the next
                // begins.
                IEnumerable<HlPair> yfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetExchangeRatesForExport, CreatePairYf)
                    .Where(MatchYfBz)
                    .Select<HlPair, HlPair>(ClonePairYf);
                foreach (var item in yfRates)
                {
                    SetYfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                IEnumerable<HlPair> bfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesYf, CreatePairBf)
                    .Where(MatchBfBz)
                    .Select<HlPair, HlPair>(ClonePairBf);
                foreach (var item in bfRates)
                {
                    SetBfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                IEnumerable<HlPair> zfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesBf, CreatePairZf)
                    .Where(MatchZfBz)
                    .Select<HlPair, HlPair>(ClonePairZf);
                foreach (var item in zfRates)
                {
                    SetZfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                // The last pipeline feeds SetUsdRate, filtered by MatchFixedBicodeA like the
                // others.
                IEnumerable<HlPair> usdRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesZf, CreatePairFixedA)
                    .Where(MatchFixedBicodeA)
                    .Select<HlPair, HlPair>(ClonePairFixedA);
                foreach (var item in usdRates)
                {
                    SetUsdRate(item.GetKey(), GetHlRate(item.GetValue()));
                }
                #endregion
            }
            else
            {
                #region 回写汇率
                // Delegate set for every case except Dec with ZX, including non-Dec systems and
                // Dec with XX or LL; the flow is otherwise the same as in the branch above.
                IEnumerable<HlPair> ybRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesFixedA, CreatePairYb)
                    .Where(MatchYbBz)
                    .Select<HlPair, HlPair>(ClonePairYb);
                foreach (var item in ybRates)
                {
                    SetYbRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                IEnumerable<HlPair> yfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesYb, CreatePairYf16840)
                    .Where(MatchYfBz16840)
                    .Select<HlPair, HlPair>(ClonePairYf16840);
                foreach (var item in yfRates)
                {
                    SetYfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                IEnumerable<HlPair> bfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesYf16840, CreatePairBf16840)
                    .Where(MatchBfBz16840)
                    .Select<HlPair, HlPair>(ClonePairBf16840);
                foreach (var item in bfRates)
                {
                    SetBfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                IEnumerable<HlPair> zfRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesBf16840, CreatePairZf16840)
                    .Where(MatchZfBz16840)
                    .Select<HlPair, HlPair>(ClonePairZf16840);
                foreach (var item in zfRates)
                {
                    SetZfRate(item.GetKey(), GetHlRate(item.GetValue()));
                }

                // The final step again goes to SetUsdRate, this time through the FixedB delegates.
                IEnumerable<HlPair> usdRates = confirmExports
                    .SelectMany<CustomsDeclarationForExportDataConfirm, HlCodeEntity, HlPair>(GetCodesZf16840, CreatePairFixedB)
                    .Where(MatchFixedBicodeB)
                    .Select<HlPair, HlPair>(ClonePairFixedB);
                foreach (var item in usdRates)
                {
                    SetUsdRate(item.GetKey(), GetHlRate(item.GetValue()));
                }
                #endregion
            }
        }
    }

}
