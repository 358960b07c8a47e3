/*
 * Loads one import customs declaration by its main-table id and turns its stored names and ids
 * into lookup codes. It left-joins the declaration row to trade modes, departure ports, currency
 * types (four times, once per currency field), tax kinds, countries, destination ports and
 * domestic sources. The joined row is projected into plain strings and copied into a new import
 * declaration entity.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

using EvmeBex;

using Entities;
using Entities.CustomsDeclaration;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {
        /// <summary>
        /// 查询一个入境报关单
        /// </summary>
        /// <param name="id">报关单主体表ID</param>
        public CustomsDeclarationForImport QueryOneImportCustomsDeclaration(int id)
        {
            // Each join ... into ... DefaultIfEmpty pair is a left outer join, so a declaration
            // with no matching lookup row still comes back, with that lookup null. A lookup table
            // holding two rows for the same key would yield two result rows instead.
            var q = from dt1 in DBContext.CustomsDeclarationForImport
                    where dt1.id == id
                    join tdItem in DBContext.TradeMode on GetImportTdName(dt1) equals GetTradeModeFullName(tdItem) into td
                    from dt_td in td.DefaultIfEmpty()
                    join kaItem in DBContext.DeparturePort on dt1.kaname equals GetDeparturePortKaName(kaItem) into ka
                    from dt_ka in ka.DefaultIfEmpty()
                    join zhItem in DBContext.ExternalCurrencyType on dt1.zhbiname equals GetExternalCurrencyName(zhItem) into zh
                    from dt_zh in zh.DefaultIfEmpty()
                    join zh1Item in DBContext.ExternalCurrencyType on dt1.yfbiname equals GetExternalCurrencyName(zh1Item) into zh1
                    from dt_zh1 in zh1.DefaultIfEmpty()
                    join zh2Item in DBContext.ExternalCurrencyType on dt1.bfbiname equals GetExternalCurrencyName(zh2Item) into zh2
                    from dt_zh2 in zh2.DefaultIfEmpty()
                    join zh3Item in DBContext.ExternalCurrencyType on dt1.zfbiname equals GetExternalCurrencyName(zh3Item) into zh3
                    from dt_zh3 in zh3.DefaultIfEmpty()
                    join zmxzItem in DBContext.TaxKinds on dt1.taxKind equals zmxzItem.id into zmxz
                    from dt_zmxz in zmxz.DefaultIfEmpty()
                    join qygItem in DBContext.Countries on dt1.countryOfOrigin equals qygItem.id into qyg
                    from dt_qyg in qyg.DefaultIfEmpty()
                    join zhgItem in DBContext.DestinationPort on dt1.destinationPort equals zhgItem.id into zhg
                    from dt_zhg in zhg.DefaultIfEmpty()
                    join sourceItem in DBContext.DomesticSources on dt1.domesticSource equals sourceItem.id into source
                    from dt_source in source.DefaultIfEmpty()
                    select new
                    {
                        // A null lookup becomes an empty string. The four currency fields first
                        // check for the literal "空", which passes through unchanged whatever the
                        // join found. For example, a yfbiname of "空" gives a freightCurrencyCode
                        // of "空", while an unmatched yfbiname such as "XYZ" gives "".
                        dt1,
                        modeOfTradeCode = dt_td == null ? "" : dt_td.tdcode,
                        modeOfTradeName = dt_td == null ? "" : dt_td.tdname,
                        country = dt_ka == null ? "" : dt_ka.code,
                        currencyCode = dt1.yb_bzname == "空" ? "空" : dt_zh == null ? "" : dt_zh.bicode,
                        freightCurrencyCode = dt1.yfbiname == "空" ? "空" : dt_zh1 == null ? "" : dt_zh1.bicode,
                        insuranceCurrencyCode = dt1.bfbiname == "空" ? "空" : dt_zh2 == null ? "" : dt_zh2.bicode,
                        otherExpensesCurrencyCode = dt1.zfbiname == "空" ? "空" : dt_zh3 == null ? "" : dt_zh3.bicode,
                        method = dt_zmxz == null ? "" : dt_zmxz.name,
                        departurePort = dt_qyg == null ? "" : dt_qyg.gbcode,
                        destinationPort = dt_zhg == null ? "" : dt_zhg.gkcode,
                        exportDestinationCode = dt_source == null ? "" : dt_source.code
                    };

            // The query runs here. Single throws InvalidOperationException when no declaration has
            // this id, and also when duplicate lookup matches multiply the row.
            var one = q.Single();
            // Only the id and the derived lookup strings are set. Every other property of the
            // returned entity keeps its default value.
            return new CustomsDeclarationForImport
            {
                #region MyRegion

                id = one.dt1.id,
                modeOfTradeCode = one.modeOfTradeCode,
                modeOfTradeName = one.modeOfTradeName,
                country = one.country,
                currencyCode = one.currencyCode,
                freightCurrencyCode = one.freightCurrencyCode,
                insuranceCurrencyCode = one.insuranceCurrencyCode,
                otherExpensesCurrencyCode = one.otherExpensesCurrencyCode,
                method = one.method,
                departurePort = one.departurePort,
                destinationPort = one.destinationPort,
                exportDestinationCode = one.exportDestinationCode

                #endregion
            };
        }
    }
}
