/*
 * Builds the export view of one customs declaration: a header whose codes are paired with display
 * names from lookup tables, plus its list of commodity detail rows. GetCustomsDeclarationForExport
 * runs one query keyed on the declaration id and copies the first matching row into a
 * CustomsDeclarationForExport. It then calls GetAllListOrFinddetailList with the same id to fill
 * the detail list. Both methods read through the shared ETRIMP_Context.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;      //需添加引用
using EvmeBex;
using Entities.CustomsDeclaration;
using Entities;
using ETRIMP_Common;

namespace DataAccess_CustomsDeclaration
{
    public partial class CustomsDeclarationDataAccess
    {


        #region 报关单导出

        public static CustomsDeclarationForExport GetCustomsDeclarationForExport(int id)
        {
            // Created before the query, so an id with no matching declaration still returns this
            // object, with every field left at its default, rather than null.
            CustomsDeclarationForExport result = new CustomsDeclarationForExport();
            // Every join is a left join (into … DefaultIfEmpty), so a declaration with a dangling
            // code still yields a row. ExternalCurrencyTypes is joined four times, once each for
            // fwbz_id, lfzjfs_id, xsbzh_id and xhbzh_id, and every one is matched against fwbz_id.
            // The last three joins match on name columns rather than ids. A lookup table with
            // several matching rows multiplies the result rows.
            var t1 = from m in ETRIMP_Context.Current.CustomsDeclarations
                     where m.jsjh_id == id
                     join n in ETRIMP_Context.Current.TradeModes on m.sws_id equals n.sws_id into a
                     from b in a.DefaultIfEmpty()
                     join p in ETRIMP_Context.Current.DeparturePorts on m.gyrk_id equals p.gyrk_id into c
                     from d in c.DefaultIfEmpty()
                     join q in ETRIMP_Context.Current.ExternalCurrencyTypes on m.fwbz_id equals q.fwbz_id into f
                     from g in f.DefaultIfEmpty()
                     join r in ETRIMP_Context.Current.ExternalCurrencyTypes on m.lfzjfs_id equals r.fwbz_id into h
                     from s in h.DefaultIfEmpty()
                     join t in ETRIMP_Context.Current.ExternalCurrencyTypes on m.xsbzh_id equals t.fwbz_id into j
                     from k in j.DefaultIfEmpty()
                     join u in ETRIMP_Context.Current.ExternalCurrencyTypes on m.xhbzh_id equals u.fwbz_id into l
                     from z in l.DefaultIfEmpty()
                     join v in ETRIMP_Context.Current.ExchangeSettlements on m.jh_name equals v.hbjs_name into jhfs
                     from i in jhfs.DefaultIfEmpty()
                     join w in ETRIMP_Context.Current.MeansOfTransportations on m.ysfsname equals w.ysfs_name into ysfs
                     from x in ysfs.DefaultIfEmpty()
                     join y in ETRIMP_Context.Current.DomesticSources on m.jnhydname equals y.jnhydname into jnhyd
                     from e in jnhyd.DefaultIfEmpty()

                     select new
                     {
                         // The declaration is renamed tm, and each joined lookup keeps its range
                         // variable's name so the copy below can tell the four currency lookups
                         // apart.
                         tm = m,
                         b,
                         d,
                         g,
                         s,
                         k,
                         z,
                         i,
                         x,
                         e
                     };

            if (t1.Count() > 0)
            {
                // Only the first row is used, so any extra rows produced by multiple lookup
                // matches are ignored.
                var t_customsDeclaration = t1.FirstOrDefault();
                result.tradeMode = t_customsDeclaration.tm.sws_id;
                // Reading a name through b, d, g, s, k, z, i, x or e assumes the join matched.
                // When it did not, the range variable is null and the name is left null.
                result.tradeModeName = t_customsDeclaration.b == null ? null : t_customsDeclaration.b.sws_name;
                result.departurePort = t_customsDeclaration.tm.gyrk_id;
                result.departurePortName = t_customsDeclaration.d == null ? null : t_customsDeclaration.d.gyrk_name;
                result.exCurrencyType = t_customsDeclaration.tm.fwbz_id;
                result.exCurrencyTypeName = t_customsDeclaration.g == null ? null : t_customsDeclaration.g.fwbz_name;
                result.insuFeesCurrencyType = t_customsDeclaration.tm.lfzjfs_id;
                result.insuFeesCurrencyTypeName = t_customsDeclaration.s == null ? null : t_customsDeclaration.s.fwbz_name;
                result.otherFeesCurrencyType = t_customsDeclaration.tm.xsbzh_id;
                result.otherFeesCurrencyTypeName = t_customsDeclaration.k == null ? null : t_customsDeclaration.k.fwbz_name;
                result.freightCurrencyType = t_customsDeclaration.tm.xhbzh_id;
                result.freightCurrencyTypeName = t_customsDeclaration.z == null ? null : t_customsDeclaration.z.fwbz_name;
                // The code comes from the declaration's hbjs_id, but the name comes from the row
                // matched on jh_name, so the two are not tied to each other by id. The same holds
                // for transportation and countryOfOrigin.
                result.exchangeSettlement = t_customsDeclaration.tm.hbjs_id;
                result.exchangeSettlementName = t_customsDeclaration.i == null ? null : t_customsDeclaration.i.hbjs_name;
                result.transportation = t_customsDeclaration.tm.ysfs_id;
                result.transportationName = t_customsDeclaration.x == null ? null : t_customsDeclaration.x.ysfs_name;
                result.countryOfOrigin = t_customsDeclaration.tm.jnhyd_id;
                result.countryOfOriginName = t_customsDeclaration.e == null ? null : t_customsDeclaration.e.jnhydname;

                // The details are fetched with the declaration id, which the detail query matches
                // against zdbfl_id.
                result.detailedCount = t_customsDeclaration.tm.mxsl;
                result.DetailList = GetAllListOrFinddetailList(id);
            }

            // Returns an empty, non-null result when no declaration matched.
            return result;

        }


        /// <summary>
        /// 获赞所有报关单的商品项列表/根据报关单获取某一报关单的商品项列表
        /// </summary>
        /// <param name="cus_id">报关单id</param>
        /// <returns></returns>
        public static List<DetailInfoForExport> GetAllListOrFinddetailList(int? cus_id)
        {
            // A null id returns null rather than an empty list. A non-null id with no details
            // returns an empty list.
            if (cus_id != null)
            {
                // Keeps only the detail rows whose zdbfl_id equals cus_id and projects each one
                // straight into DetailInfoForExport.
                return (from item in ETRIMP_Context.Current.WastePurchaseFormsDetail
                        where item.zdbfl_id == cus_id
                        select new DetailInfoForExport
                        {
                            // ConNo and ProdNo both take scyhth. Country and unit names are read
                            // through the StCountry and StMeasUnit navigations, so the declared,
                            // first and second statutory unit names all come from the same
                            // StMeasUnit row, even though their codes come from three separate id
                            // columns. spbm and sp_id are converted to strings.
                            ConNo = item.scyhth,
                            ProdNo = item.scyhth,
                            TranNo = item.jyfqh,
                            StepWork = item.cgfs,
                            DestinationCountry = item.mddgb_id,
                            DestinationCountryName = item.StCountry.gbdm,
                            DestinationCountryOrRegion = item.mddgb_id,
                            DestinationCountryOrRegionName = item.StCountry.gbdm,
                            DeclaredQuantity = item.sbsl,
                            DeclaredUnit = item.StMeasUnit.jldwdm,
                            DeclaredUnitCode = item.sbdw_id,
                            DeclaredUnitName = item.StMeasUnit.jldwdm,
                            DeclaredPrice = item.sbdj,
                            DeclaredAmount = item.sbzj,
                            FirstStatutoryQuantity = item.fdzl,
                            FirstStatutoryUnit = item.StMeasUnit.jldwdm,
                            FirstStatutoryUnitCode = item.fdjldw_id,
                            FirstStatutoryUnitName = item.StMeasUnit.jldwdm,
                            SecondStatutoryQuantity = item.fdesl,
                            SecondStatutoryUnit = item.StMeasUnit.jldwdm,
                            SecondStatutoryUnitCode = item.fdejldw_id,
                            SecondStatutoryUnitName = item.StMeasUnit.jldwdm,
                            VAT = item.zzs,
                            CustomsClassification = item.szss,
                            ExemptionMode = item.sm,
                            CommodityNo = item.spbm.ToString(),
                            CommodityName = item.spmc,
                            WayOfChange = item.jgfs,
                            ChangeCondition = item.jgtj,
                            IsFirstChange = item.sfscbgw,
                            SpId = item.sp_id.ToString()
                        }).ToList();
            }
            return null;
        }


        #endregion
        
    }
}
