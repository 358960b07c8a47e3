/*
 * Helpers for a chain of LINQ join steps that add tax kinds and then countries to a deeply nested
 * export-declaration record. The parameter and return types fix the order of use.
 * AttachDestinationPort builds the record that GetTaxKindJoinKey and AttachTaxKinds read.
 * AttachTaxKinds pairs it with a tax-kind sequence, which GetTaxKindsOrEmpty flattens and
 * AttachTaxKind matches one element at a time. That result feeds GetTaxKindName and
 * AttachCountries, and GetCountriesOrEmpty then reads the country sequence. Each Attach method
 * only wraps its inputs in a new generic pair and never changes the record it is given.
 */
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;

/*
 * FILE  PATH  :  DataAccess_CustomsDeclaration/CustomsDeclarationDataAccess.cs
 * CLASS       :  CustomsDeclarationDataAccess
 * PURPOSE     :  This file contains class to deal with DB for CustomsDeclaration
 * CREATED DATE:  07 May, 2013
 */

namespace DataAccess_CustomsDeclaration
{
    /// <summary>
    /// This class contains method for CustomsDeclaration Data Access
    /// </summary>
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// Takes the record holding the destination-port sequence and one element from it, and
        /// returns a new wrapper carrying both. The element arrives as object, so its type is
        /// checked only at run time by the cast.
        /// </summary>
        private static DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort> AttachDestinationPort(DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>> record, object destinationPort)
        {
            // The cast throws InvalidCastException if destinationPort is an object of another
            // type. The record is passed on as is, so every earlier join stage stays reachable
            // through it.
            return new DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>(record, (DestinationPort)destinationPort);
        }

        /// <summary>
        /// Produces the key this record offers when it is joined with tax kinds, read from the
        /// declaration at the bottom of the nesting. It must take exactly the type
        /// AttachDestinationPort returns, because the walk below matches that nesting depth.
        /// </summary>
        private static string GetTaxKindJoinKey(DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort> record)
        {
            // Each accessor in the path peels off one join stage until the innermost object is
            // reached, and zmxz is read from it. No null checks are made along the path. Adding or
            // removing a join stage changes the generic nesting, and this path then has to gain or
            // lose a step to match.
            return record.qs().atd.atc.atb.ata.asz.asy.px().pu().pr().po().pl().pi().pf().pc().oz().ow().asx.asw.asv.asu.dt1.zmxz;
        }

        /// <summary>
        /// Gives the string value of a key source by passing it through GetTaxKindCode. This lets a
        /// caller that only has an object compare it with the string from GetTaxKindJoinKey.
        /// </summary>
        private static string ReadStringValue(object value)
        {
            // The direct cast requires GetTaxKindCode to return a string or null. A null result
            // passes through as a null string, and any other type throws InvalidCastException
            // instead of being converted.
            return (string)GetTaxKindCode(value);
        }

        /// <summary>
        /// Pairs the destination-port stage record with the tax kinds grouped for it. This forms
        /// the group side of the tax-kind join, and the sequence may be empty when nothing matched.
        /// </summary>
        private static DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>> AttachTaxKinds(DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort> record, IEnumerable<TaxKinds> taxKinds)
        {
            // The sequence is stored as it is given, without copying it or checking it for null.
            // Because it is not enumerated here, any deferred query behind it runs only when a
            // later step reads it.
            return new DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>(record, taxKinds);
        }

        /// <summary>
        /// Reads back the tax-kind group stored by AttachTaxKinds for this record.
        /// </summary>
        private static IEnumerable<TaxKinds> GetTaxKindsOrEmpty(DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>> record)
        {
            // DefaultIfEmpty yields the stored elements unchanged when there are any, and one
            // default element when there are none. For example, three matching tax kinds yield
            // three items, and zero yield a single default, so flattening this sequence with
            // SelectMany keeps one row for the record.
            return record.zmxz.DefaultIfEmpty();
        }

        /// <summary>
        /// Adds one tax kind from GetTaxKindsOrEmpty to the grouped record and produces the next
        /// stage in the chain. The taxKind argument may be the default element that DefaultIfEmpty
        /// supplies for a record with no matching tax kinds.
        /// </summary>
        private static DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds> AttachTaxKind(DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>> record, object taxKind)
        {
            // When TaxKinds is a reference type, a null taxKind casts to null and is stored, so
            // later steps must handle a record that has no tax kind. An object of any other type
            // throws InvalidCastException.
            return new DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>(record, (TaxKinds)taxKind);
        }

        /// <summary>
        /// Produces the key this record offers when it is joined with countries, taken from the
        /// declaration at the bottom of the nesting. It takes exactly the type AttachTaxKind
        /// returns.
        /// </summary>
        private static string GetTaxKindName(DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds> record)
        {
            // The first three accessors step back past the tax-kind element, the tax-kind group
            // and the destination-port stage. The rest match the walk in GetTaxKindJoinKey. So
            // this reads mddname from the same innermost object whose zmxz supplied the tax-kind
            // key, not from the tax kind attached at this stage.
            return record.qy().qv().qs().atd.atc.atb.ata.asz.asy.px().pu().pr().po().pl().pi().pf().pc().oz().ow().asx.asw.asv.asu.dt1.mddname;
        }

        /// <summary>
        /// Gives the string value of a key source through GetCountryName. It pairs with
        /// GetTaxKindName in the same way ReadStringValue pairs with GetTaxKindJoinKey.
        /// </summary>
        private static string ReadTaxKindName(object value)
        {
            // As in ReadStringValue, the cast lets a null result through as a null string and
            // throws InvalidCastException for any value that is not a string.
            return (string)GetCountryName(value);
        }

        /// <summary>
        /// Pairs the stage record that holds one tax kind with the countries grouped for it, which
        /// may be an empty sequence. This forms the group side of the country join, and it is the
        /// last stage these helpers build.
        /// </summary>
        private static CountriesLink<DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>> AttachCountries(DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds> record, IEnumerable<Countries> countries)
        {
            // Like AttachTaxKinds, this stores the sequence and record as given without reading
            // them, so no query work is done here.
            return new CountriesLink<DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>>(record, countries);
        }

        /// <summary>
        /// Reads back the country group stored by AttachCountries.
        /// </summary>
        private static IEnumerable<Countries> GetCountriesOrEmpty(CountriesLink<DeclarationCountryGroup<DeclarationCountryGroupList<DeclarationTaxKind<DeclarationTaxKindLists<CountryRecord<CountriesChain<DeclarationCountryEntry<DeclarationCountryLists<DeclarationDomesticSource<DeclarationDomesticSourceList<DeclarationTransportation<DeclarationTransportations<CurrencySelection<CurrencyChoices<CurrencyChoice<CurrencySet<CurrencyAlternative<CurrencyAlternatives<CurrencyJoinStageFour<CurrencyJoinStageThree<CurrencyJoinStageTwo<CurrencyJoinStageOne<DeclarationTradeModeItem<DeclarationTradeModes<CustomsDeclarationForExport, IEnumerable<TradeMode>>, TradeMode>, IEnumerable<DeparturePort>>, DeparturePort>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExternalCurrencyType>>, ExternalCurrencyType>, IEnumerable<ExchangeSettlement>>, ExchangeSettlement>, IEnumerable<MeansOfTransportation>>, MeansOfTransportation>, IEnumerable<DomesticSources>>, DomesticSources>, IEnumerable<Countries>>, Countries>, IEnumerable<DestinationPort>>, DestinationPort>, IEnumerable<TaxKinds>>, TaxKinds>, IEnumerable<Countries>> record)
        {
            // This follows the same rule as GetTaxKindsOrEmpty. Two matching countries yield two
            // items, and none yield one default element, so the record is kept with an empty
            // country slot and is not dropped. Code that reads the flattened result must allow for
            // that default value.
            return record.mdd.DefaultIfEmpty();
        }
    }
}
