/*
 * Builds a chain of left outer joins that starts from an export customs declaration. The chain
 * attaches, in this order, trade mode, departure port, four currency lookups, exchange settlement,
 * means of transport, domestic source, countries, destination port, tax kind, countries again and
 * exemption mode, then flattens the result into one row of strings. Each join step uses a Group
 * method to bundle the accumulated row with its matches, an OrEmpty method that turns no match
 * into a single null, and a Pair method that wraps the row and one match as the next stage. Key
 * methods supply both sides of each join, and SelectExportRow walks back through every stage to
 * read the matched codes.
 */
using System.Collections.Generic;
using System.Linq;
using Entities;
using Entities.CustomsDeclaration;


namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// Result selector of the last group join: bundles the fully joined row with every
        /// exemption mode whose key matched, without filtering, so an empty sequence is passed on
        /// as is.
        /// </summary>
        private static ExemptionModeGroup<ChainStage25<ChainStage24<ChainStage23<ChainStage22<ChainStage21<ChainStage20<ChainStage19<ChainStage18<ChainStage17<ChainStage16<ChainStage15<ChainStage14<ChainStage13<ChainStage12<ChainStage11<ChainStage10<ChainStage09<ChainStage08<ChainStage07<ChainStage06<ChainStage05<ChainStage04<ChainStage03<ChainStage02<ChainStage01<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>, Countries>, IEnumerable<ExemptionMode>> GroupExemptionModes(ChainStage25<ChainStage24<ChainStage23<ChainStage22<ChainStage21<ChainStage20<ChainStage19<ChainStage18<ChainStage17<ChainStage16<ChainStage15<ChainStage14<ChainStage13<ChainStage12<ChainStage11<ChainStage10<ChainStage09<ChainStage08<ChainStage07<ChainStage06<ChainStage05<ChainStage04<ChainStage03<ChainStage02<ChainStage01<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>, Countries> row, IEnumerable<ExemptionMode> exemptionModes)
        {
            return new ExemptionModeGroup<ChainStage25<ChainStage24<ChainStage23<ChainStage22<ChainStage21<ChainStage20<ChainStage19<ChainStage18<ChainStage17<ChainStage16<ChainStage15<ChainStage14<ChainStage13<ChainStage12<ChainStage11<ChainStage10<ChainStage09<ChainStage08<ChainStage07<ChainStage06<ChainStage05<ChainStage04<ChainStage03<ChainStage02<ChainStage01<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>, Countries>, IEnumerable<ExemptionMode>>(row, exemptionModes);
        }

        /// <summary>
        /// Collection selector that makes the exemption-mode join an outer join. A declaration with
        /// no matching exemption mode still yields one row, because DefaultIfEmpty returns a single
        /// null.
        /// </summary>
        private static IEnumerable<ExemptionMode> ExemptionModesOrEmpty(ExemptionModeGroup<ChainStage25<ChainStage24<ChainStage23<ChainStage22<ChainStage21<ChainStage20<ChainStage19<ChainStage18<ChainStage17<ChainStage16<ChainStage15<ChainStage14<ChainStage13<ChainStage12<ChainStage11<ChainStage10<ChainStage09<ChainStage08<ChainStage07<ChainStage06<ChainStage05<ChainStage04<ChainStage03<ChainStage02<ChainStage01<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>, Countries>, IEnumerable<ExemptionMode>> row)
        {
            // For example, two matches give two output rows for one declaration, and zero matches
            // give one row whose exemption mode is null.
            return row.zmfs.DefaultIfEmpty();
        }

        /// <summary>
        /// Final projection: collapses the nested stage chain into one flat row of the declaration
        /// plus fifteen strings. Every looked-up entity that came through DefaultIfEmpty as null
        /// becomes "" instead of throwing.
        /// </summary>
        private static DeclarationExportRow<CustomsDeclarationForExport, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string> SelectExportRow(ExemptionModeGroup<ChainStage25<ChainStage24<ChainStage23<ChainStage22<ChainStage21<ChainStage20<ChainStage19<ChainStage18<ChainStage17<ChainStage16<ChainStage15<ChainStage14<ChainStage13<ChainStage12<ChainStage11<ChainStage10<ChainStage09<ChainStage08<ChainStage07<ChainStage06<ChainStage05<ChainStage04<ChainStage03<ChainStage02<ChainStage01<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>, Countries>, IEnumerable<ExemptionMode>> row, object exemptionMode)
        {
            // Each join adds two levels, a group level and a pair level, so stepping back one join
            // needs two Previous hops. The first hop here reaches the countries pairing directly
            // before the exemption-mode group.
            var mddStage = row.Previous;
            // Two hops from the countries pairing skip its group level and land on the tax-kind
            // pairing. Each following line repeats this pattern to reach an earlier join, ending
            // at the trade-mode pairing.
            var zmxzStage = mddStage.Previous.Previous;
            var zygStage = zmxzStage.Previous.Previous;
            var ydgStage = zygStage.Previous.Previous;
            var jnhydStage = ydgStage.Previous.Previous;
            var ysfsStage = jnhydStage.Previous.Previous;
            var jhfsStage = ysfsStage.Previous.Previous;
            var zh3Stage = jhfsStage.Previous.Previous;
            var zh2Stage = zh3Stage.Previous.Previous;
            var zh1Stage = zh2Stage.Previous.Previous;
            var zhStage = zh1Stage.Previous.Previous;
            var kaStage = zhStage.Previous.Previous;
            var tdStage = kaStage.Previous.Previous;
            // The trade-mode pairing's Previous is the first group level, which holds the
            // declaration itself; every declaration field read below comes from this single
            // object.
            var dt1 = tdStage.Previous.dt1;

            // For each of the four currency columns, the declaration's own currency name is
            // compared with this pooled string. On a match, the second pooled string is emitted in
            // place of the joined currency's bicode, whether or not a currency was joined.
            string markerText = ConstantSource.ConstantPool.GetString(5860);
            string markerResult = ConstantSource.ConstantPool.GetString(5874);

            // Argument order fixes the output column order: declaration, trade mode code and name,
            // departure port code, four currency codes, transport code, settlement code, domestic
            // source code, countries code, destination port code, tax kind name, countries code,
            // exemption mode code.
            return new DeclarationExportRow<CustomsDeclarationForExport, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string>(
                dt1,
                tdStage.dt_td == null ? "" : tdStage.dt_td.tdcode,
                tdStage.dt_td == null ? "" : tdStage.dt_td.tdname,
                kaStage.dt_ka == null ? "" : kaStage.dt_ka.code,
                dt1.yb_bzname == markerText ? markerResult : zhStage.dt_zh == null ? "" : zhStage.dt_zh.bicode,
                dt1.yfbiname == markerText ? markerResult : zh1Stage.dt_zh1 == null ? "" : zh1Stage.dt_zh1.bicode,
                dt1.bfbiname == markerText ? markerResult : zh2Stage.dt_zh2 == null ? "" : zh2Stage.dt_zh2.bicode,
                dt1.zfbiname == markerText ? markerResult : zh3Stage.dt_zh3 == null ? "" : zh3Stage.dt_zh3.bicode,
                ysfsStage.dt_ysfs == null ? "" : ysfsStage.dt_ysfs.ysfscode,
                jhfsStage.dt_jhfs == null ? "" : jhfsStage.dt_jhfs.jhfscode,
                jnhydStage.dt_jnhyd == null ? "" : jnhydStage.dt_jnhyd.code,
                ydgStage.dt_ydg == null ? "" : ydgStage.dt_ydg.gbcode,
                zygStage.dt_zyg == null ? "" : zygStage.dt_zyg.gkcode,
                zmxzStage.dt_zmxz == null ? "" : zmxzStage.dt_zmxz.name,
                mddStage.dt_mdd == null ? "" : mddStage.dt_mdd.gbcode,
                exemptionMode == null ? "" : ((ExemptionMode)exemptionMode).code);
        }

        /// <summary>
        /// Join key read from the looked-up item. The cast throws InvalidCastException if the
        /// helper returns a non-string object, while a null result passes through as a null key.
        /// </summary>
        private static string ExportTdNameKey(object item)
        {
            return (string)GetExportTdName(item);
        }

        /// <summary>
        /// Same cast-to-string pattern as the previous key, applied to the trade mode full name
        /// helper's result.
        /// </summary>
        private static string TradeModeFullNameKey(object item)
        {
            return (string)GetTradeModeFullName(item);
        }

        /// <summary>
        /// Result selector of the first group join: pairs the declaration with all trade modes
        /// matched to it. The object parameter is cast, so any non-declaration argument throws.
        /// </summary>
        private static DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> GroupTradeModes(object declaration, IEnumerable<TradeMode> tradeModes)
        {
            return new DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>((CustomsDeclarationForExport)declaration, tradeModes);
        }

        /// <summary>
        /// Turns the trade-mode group into an outer join: an empty group becomes one null element,
        /// so declarations without a trade mode are kept.
        /// </summary>
        private static IEnumerable<TradeMode> TradeModesOrEmpty(DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> row)
        {
            return row.td.DefaultIfEmpty();
        }

        /// <summary>
        /// Wraps the group row together with one trade mode, which may be null, as the base for the
        /// departure-port join. Casting a null object to TradeMode yields null rather than
        /// throwing.
        /// </summary>
        private static DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> PairTradeMode(DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> row, object tradeMode)
        {
            return new DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>(row, (TradeMode)tradeMode);
        }

        /// <summary>
        /// Outer key for the departure-port join. One Previous hop reaches the first group level,
        /// where the declaration's kaname is read.
        /// </summary>
        private static string DeclarationKaNameKey(DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> row)
        {
            return row.Previous.dt1.kaname;
        }

        /// <summary>
        /// Inner key for the departure-port join, cast to string from the helper's result in the
        /// same way as the other keys.
        /// </summary>
        private static string DeparturePortKaNameKey(object item)
        {
            return (string)GetDeparturePortKaName(item);
        }

        /// <summary>
        /// Result selector of the departure-port group join: keeps the accumulated row and the
        /// possibly empty set of matching ports together.
        /// </summary>
        private static CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> GroupDeparturePorts(DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> row, IEnumerable<DeparturePort> departurePorts)
        {
            return new CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>(row, departurePorts);
        }

        /// <summary>
        /// Outer-join step for departure ports: no match yields a single null, so the row survives
        /// and later produces "" for the port code.
        /// </summary>
        private static IEnumerable<DeparturePort> DeparturePortsOrEmpty(CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> row)
        {
            return row.ka.DefaultIfEmpty();
        }

        /// <summary>
        /// Pairs the accumulated row with one departure port, which may be null, forming the left
        /// side of the first currency join.
        /// </summary>
        private static DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> PairDeparturePort(CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> row, object departurePort)
        {
            return new DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>(row, (DeparturePort)departurePort);
        }

        /// <summary>
        /// Outer key for the first currency join: three Previous hops (port group, trade-mode pair,
        /// trade-mode group) reach the declaration, and its yb_bzname is used.
        /// </summary>
        private static string DeclarationCurrencyKey(DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> row)
        {
            return row.Previous.Previous.Previous.dt1.yb_bzname;
        }

        /// <summary>
        /// Inner key for the first currency join: each currency type is matched by the name
        /// returned from GetExternalCurrencyName.
        /// </summary>
        private static string CurrencyNameKey(object item)
        {
            return (string)GetExternalCurrencyName(item);
        }

        /// <summary>
        /// Result selector of the first currency group join; the currency sequence may be empty
        /// when the declaration's currency name finds no match.
        /// </summary>
        private static CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> GroupCurrencies(DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> row, IEnumerable<ExternalCurrencyType> currencies)
        {
            return new CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>(row, currencies);
        }

        /// <summary>
        /// Outer-join step for the first currency: an empty match becomes one null, which
        /// SelectExportRow later maps to "" unless the marker substitution applies.
        /// </summary>
        private static IEnumerable<ExternalCurrencyType> CurrenciesOrEmpty(CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> row)
        {
            return row.zh.DefaultIfEmpty();
        }

        /// <summary>
        /// Pairs the row with one first-currency entry, which may be null. Its type becomes the
        /// left side of the second currency join.
        /// </summary>
        private static CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> PairCurrency(CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> row, object currency)
        {
            return new CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>(row, (ExternalCurrencyType)currency);
        }

        /// <summary>
        /// Outer key for the second currency join uses the declaration's yfbiname. Five Previous
        /// hops are needed: the currency pair and group, the port pair and group, then the
        /// trade-mode pair, which reaches the group holding dt1.
        /// </summary>
        private static string DeclarationSecondCurrencyKey(CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> row)
        {
            return row.Previous.Previous.Previous.Previous.Previous.dt1.yfbiname;
        }

        /// <summary>
        /// Inner key for the second currency join, computed the same way as the first currency's
        /// inner key, so both joins match currency types on the same name field.
        /// </summary>
        private static string SecondCurrencyNameKey(object item)
        {
            return (string)GetExternalCurrencyName(item);
        }

        /// <summary>
        /// Result selector of the second currency group join: bundles the row built so far with all
        /// currency types whose name matched yfbiname.
        /// </summary>
        private static CurrencyGroup<CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> GroupSecondCurrencies(CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> row, IEnumerable<ExternalCurrencyType> currencies)
        {
            return new CurrencyGroup<CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>(row, currencies);
        }

        /// <summary>
        /// Outer-join step for the second currency: an empty group becomes a single null, so a
        /// declaration without a matching second currency still reaches the final projection.
        /// </summary>
        private static IEnumerable<ExternalCurrencyType> SecondCurrenciesOrEmpty(CurrencyGroup<CurrencyItem<CurrencyJoin<DeparturePortEntry<CurrencyLinkFirst<DeparturePortLink2<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> row)
        {
            return row.zh1.DefaultIfEmpty();
        }
    }
}
