/*
 * Flattens a customs declaration and the reference rows looked up for it into one export row: the
 * declaration plus fifteen strings. The helpers below build a chain of left outer joins. For each
 * lookup, a Create...Group method pairs the chain built so far with a grouped sequence. A
 * Get...OrDefault method then uses DefaultIfEmpty so that sequence holds at least one element, and
 * a Create...Selection method pairs the chain with one element, which is null when nothing
 * matched. Name readers walk the chain back to the declaration to read one of its name fields, and
 * CreateExportRecord unwinds the finished chain and turns every null lookup into an empty string.
 */
using Entities.CustomsDeclaration;
using EvmeBex;
using Entities;

using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETRIMP_Common;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationExportRow<CustomsDeclarationForExport, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string> CreateExportRecord(
            ExemptionModeCollectionLink<CountryLink<CountriesCollectionLink<CountryItemTwo<CountryGroupTwo<DestinationPortStage<global::DestinationPortLink<ChainStageTen<ChainStageNine<ChainStageEight<ChainStageSeven<ChainStageSix<ChainStageFive<ChainStageFour<ChainStageThree<ChainStageTwo<ChainStageOne<CountriesLink2<CurrencyAlternativeJoin<CurrencyFallbackSelection<ExchangeSettlementLink<CurrencyItemOne<CurrencyGroupOne2<global::CurrencyLink2<global::CurrencyLink1<global::DeparturePortLink<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>,
                TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>,
                IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>,
                IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>,
                IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>,
                IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>,
                IEnumerable<ExchangeSettlement>>, ExchangeSettlement>,
                IEnumerable<MeansOfTransportation>>, MeansOfTransportation>,
                IEnumerable<DomesticSources>>, DomesticSources>,
                IEnumerable<Countries>>, Countries>,
                IEnumerable<DestinationPort>>, DestinationPort>,
                IEnumerable<TaxKinds>>, TaxKinds>,
                IEnumerable<Countries>>, Countries>,
                IEnumerable<ExemptionMode>> o, object @as)
        {
            // o is the exemption-mode grouping, so one step back reaches the link whose dt_mdd
            // holds the destination country.
            var destinationCountry = o.GetOuter();
            // Each lookup adds one grouping level and one chosen-item level. Moving from one
            // chosen item back to the previous one therefore takes two steps; here that reaches
            // the tax kind link.
            var taxKind = destinationCountry.GetOuter().GetOuter();
            var destinationPort = taxKind.GetOuter().GetOuter();
            // The trade-country link is found two levels below the destination port, matching the
            // Countries level that sits under DestinationPort in the parameter type.
            var tradeCountry = destinationPort.GetOuter().GetOuter();
            var domesticSource = tradeCountry.GetOuter().GetOuter();
            // This walk mixes Outer and GetOuter, but each assignment still moves back exactly two
            // levels, as the nesting requires.
            var transport = domesticSource.GetOuter().Outer;
            var settlement = transport.Outer.Outer;
            // Currencies are unwound in reverse join order, so the fourth currency is reached
            // before the third, second and first.
            var fourthCurrency = settlement.Outer.Outer;
            var thirdCurrency = fourthCurrency.Outer.GetOuter();
            var secondCurrency = thirdCurrency.GetOuter().GetOuter();
            var firstCurrency = secondCurrency.GetOuter().GetOuter();
            // The departure port sits just inside the first currency lookup, matching the nesting
            // order of the parameter type.
            var departurePort = firstCurrency.GetOuter().GetOuter();
            var tradeMode = departurePort.GetOuter().GetOuter();
            // One step back from the trade-mode link reaches the innermost level, whose dt1 is the
            // declaration at the root of the chain.
            var declaration = tradeMode.GetOuter().dt1;

            // Any looked-up item can be null because DefaultIfEmpty supplied a null for an
            // unmatched group, so each field falls back to "". For example, a declaration with no
            // matching transport row still produces a row, with an empty transport code. For the
            // four currency fields, the declaration's own name field is checked first. When it
            // equals the fixed marker string, the marker itself is exported instead of the
            // looked-up bicode, even if a currency did match.
            return new DeclarationExportRow<CustomsDeclarationForExport, string, string, string, string, string, string, string, string, string, string, string, string, string, string, string>(
                           declaration,
                           (tradeMode.dt_td == null ? "" : tradeMode.dt_td.tdcode),
                           (tradeMode.dt_td == null ? "" : tradeMode.dt_td.tdname),
                           (departurePort.dt_ka == null ? "" : departurePort.dt_ka.code),
                           declaration.yb_bzname == "@3XJEW721XJ5q2EgZ5o"
                               ? "@3XJEW721XJ5q2EgZ5o":
                                    (firstCurrency.dt_zh == null
                                         ? ""
                                         : firstCurrency.dt_zh.bicode),
                           declaration.yfbiname == "@3XJEW721XJ5q2EgZ5o"
                               ? "@3XJEW721XJ5q2EgZ5o":
                                    (secondCurrency.dt_zh1 == null
                                         ? ""
                                         : secondCurrency.dt_zh1.bicode),
                           declaration.bfbiname == "@3XJEW721XJ5q2EgZ5o"
                               ? "@3XJEW721XJ5q2EgZ5o":
                                    (thirdCurrency.dt_zh2 == null
                                         ? ""
                                         : thirdCurrency.dt_zh2.bicode),
                           declaration.zfbiname == "@3XJEW721XJ5q2EgZ5o"
                               ? "@3XJEW721XJ5q2EgZ5o":
                                    (fourthCurrency.dt_zh3 == null
                                         ? ""
                                         : fourthCurrency.dt_zh3.bicode),
                           (transport.dt_ysfs == null
                                ? ""
                                : transport.dt_ysfs.ysfscode),
                           (settlement.dt_jhfs == null
                                ? ""
                                : settlement.dt_jhfs.jhfscode),
                           (domesticSource.dt_jnhyd == null
                                ? ""
                                : domesticSource.dt_jnhyd.code),
                           (tradeCountry.dt_ydg == null
                                ? ""
                                : tradeCountry.dt_ydg.gbcode),
                           (destinationPort.dt_zyg == null
                                ? ""
                                : destinationPort.dt_zyg.gkcode),
                           (taxKind.dt_zmxz == null
                                ? ""
                                : taxKind.dt_zmxz.name),
                           (destinationCountry.dt_mdd == null
                                ? ""
                                : destinationCountry.dt_mdd.gbcode),
                           (@as == null
                                ? ""
                                : ((ExemptionMode)@as).code));
        }

        /// <summary>
        /// Casts the result of GetExportTdName to string. A null result passes through as null, and
        /// an object of any other type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToText2(object o)
        {
            return (string)GetExportTdName(o);
        }

        /// <summary>
        /// Applies the same cast to GetTradeModeFullName, with the same null and
        /// InvalidCastException behaviour as ToText2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToCodeText2(object o)
        {
            return (string)GetTradeModeFullName(o);
        }

        /// <summary>
        /// Starts the chain by pairing a declaration with its grouped trade modes. The object
        /// argument is cast, so anything other than a CustomsDeclarationForExport throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> CreateTradeModeGroup2(object o, IEnumerable<TradeMode> @as)
        {
            return new DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>((CustomsDeclarationForExport)o, @as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<TradeMode> GetTradeModesOrDefault5(DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> o)
        {
            // DefaultIfEmpty keeps declarations that have no trade mode. An empty group becomes a
            // single null element, so the selection step still runs once and the declaration is
            // not dropped. A group holding three trade modes yields three elements and therefore
            // three candidate rows.
            return o.td.DefaultIfEmpty();
        }


        /// <summary>
        /// Pairs the trade-mode group link with one element of that sequence. A null element
        /// survives the cast and later becomes empty tdcode and tdname fields in
        /// CreateExportRecord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> CreateTradeModeSelection(DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>> o, object @as)
        {
            return new DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>(o, (TradeMode)@as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTradeModeName(DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> o)
        {
            // Despite the method's name, this reads kaname from the declaration, not from the
            // trade mode. The single Outer step leaves the selection level for the link whose dt1
            // is the declaration.
            return o.Outer.dt1.kaname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToPortText(object o)
        {
            // Delegates to GetDeparturePortKaName and applies the same string cast as ToText2.
            return (string)GetDeparturePortKaName(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> CreateDeparturePortSelectionGroup(DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode> o, IEnumerable<DeparturePort> @as)
        {
            // Builds the second join level by wrapping the trade-mode selection together with its
            // grouped departure ports.
            return new DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>(o, @as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<DeparturePort> GetDeparturePortsOrDefault(DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> o)
        {
            // Follows the same empty-to-single-null rule as the trade modes. A missing departure
            // port therefore gives an empty port code rather than a lost row.
            return o.ka.DefaultIfEmpty();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> CreateDeparturePortSelection(DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>> o, object @as)
        {
            // Pairs the chain with the chosen departure port. A null element passes the cast
            // unchanged, and anything that is not a DeparturePort throws InvalidCastException.
            return new DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>(o, (DeparturePort)@as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDeparturePortName(DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> o)
        {
            // The three Outer steps match the three levels that wrap DeclarationTradeModes in the
            // parameter type, ending at the declaration. yb_bzname is the field CreateExportRecord
            // compares with the marker before it uses the first currency's bicode.
            return o.Outer.Outer.Outer.dt1.yb_bzname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToPortText2(object o)
        {
            // Delegates to GetExternalCurrencyName; ToCurrencyText and ToSecondCurrencyText make
            // the same call with the same cast, so all three return the same value for the same
            // input.
            return (string)GetExternalCurrencyName(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> CreateCurrencySelectionGroup(DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort> o, IEnumerable<ExternalCurrencyType> @as)
        {
            // Opens the first currency lookup by wrapping the chosen departure port with its
            // grouped currency types.
            return new CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>(o, @as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<ExternalCurrencyType> GetCurrenciesOrDefault(CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> o)
        {
            // Guarantees at least one element, so a declaration without a matching first currency
            // keeps its row and exports an empty first-currency bicode, unless the marker applies.
            return o.zh.DefaultIfEmpty();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> CreateCurrencySelection(CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>> o, object @as)
        {
            // Pairs the chain with the chosen first currency, which may be null. The cast throws
            // InvalidCastException for any object that is not an ExternalCurrencyType.
            return new CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>(o, (ExternalCurrencyType)@as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCurrencyFullName(CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> o)
        {
            // One GetOuter and four Outer steps, five levels in all, climb from the selected
            // currency back to the declaration. yfbiname is the field compared with the marker
            // before the second currency's bicode is used.
            return o.GetOuter().Outer.Outer.Outer.Outer.dt1.yfbiname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ToCurrencyText(object o)
        {
            // Identical to ToPortText2; both cast GetExternalCurrencyName's result to string.
            return (string)GetExternalCurrencyName(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> CreateSecondCurrencySelectionGroup(CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> o, IEnumerable<ExternalCurrencyType> @as)
        {
            // Opens the second currency lookup on top of the first currency selection. Its type
            // parameter must be exactly what CreateCurrencySelection returns.
            return new DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>(o, @as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<ExternalCurrencyType> GetSecondCurrencies(DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> o)
        {
            // Turns an empty second-currency group into one null element, so the selection step
            // below runs once even when nothing matched.
            return o.zh1.DefaultIfEmpty();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> CreateSecondCurrencySelection(DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> o, object @as)
        {
            // Pairs the chain with the chosen second currency. A null element passes the cast, and
            // CreateExportRecord later maps it to "".
            return new CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>(o, (ExternalCurrencyType)@as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSecondCurrencyName(CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> o)
        {
            // Seven steps back, three via GetOuter and four via Outer, reach the declaration. That
            // is one step per level between this link and the root in the parameter type. bfbiname
            // is the field compared with the marker before the third currency's bicode is used.
            return o.GetOuter().GetOuter().GetOuter().Outer.Outer.Outer.Outer.dt1.bfbiname;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string  ToSecondCurrencyText(object o)
        {
            // Same delegation and cast as ToPortText2, so it behaves identically for the same
            // input.
            return (string)GetExternalCurrencyName(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> CreateThirdCurrencySelectionGroup(CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> o, IEnumerable<ExternalCurrencyType> @as)
        {
            // Opens the third currency lookup by wrapping the second currency selection with its
            // grouped currency types.
            return
                new DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>(o, @as);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<ExternalCurrencyType> GetThirdCurrenciesOrDefault(DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> o)
        {
            // Applies the same DefaultIfEmpty rule, keeping one null element for an unmatched
            // third currency rather than dropping the row.
            return o.zh2.DefaultIfEmpty();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DeclarationChainLink<DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType> CreateThirdCurrencySelection(DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>> o, object @as)
        {
            // Produces the link that holds the chosen third currency, which may be null. Any
            // object that is not an ExternalCurrencyType makes the cast throw
            // InvalidCastException.
            return
                new DeclarationChainLink<DeclarationThirdCurrencyTypes<CurrencyListChainLink<DeclarationSecondCurrencyTypes<CurrencySelectionItem<CurrencySelection2<DeclarationDeparturePort<DeclarationDeparturePorts2<DeparturePortInclude<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>(o, (ExternalCurrencyType)@as);
        }
    }
}
