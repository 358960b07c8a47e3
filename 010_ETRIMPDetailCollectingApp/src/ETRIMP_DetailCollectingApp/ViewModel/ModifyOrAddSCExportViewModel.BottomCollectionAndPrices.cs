/*
 * Fills in and recalculates the deposit, guarantee and tax fields on the shared `DataEntity` of
 * this export-declaration view model. `InitBottomCollectionBicode` picks a default deposit type
 * and fills the deposit and guarantee values if they are still zero. It takes each value from the
 * `kv_hwcksb_bottomcollectionextype` lookup, falling back to entries in `BottomCollectionBicode`.
 * The `...Changed` handlers recompute derived money fields from `taxableprice` or `rmbprice` and
 * the relevant ratios. `BottomCollection` and `GuaranteeAmountChanged` also mirror the deposit and
 * guarantee values into each other and save nonzero entries through `scExportData.SaveKeyValue`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DetailEntities.SC;
using System.Windows;
using System.Data;
using Entities;
using TorvoNix;
using ETRIMP_InterfaceClassLibraryLogic;
using WelveLio;
using CylaVio;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        //定金支付方式选择
        private void InitBottomCollectionBicode()
        {
            var selectResults = BottomCollectionBicode.Where(d => d.TypeName == "定金支付方式");
            if (selectResults.Count() > 0)
            {
                // The first matching code entry becomes the deposit type, so its order in
                // `BottomCollectionBicode` decides the default.
                DataEntity.bottomcollectionextype = selectResults.First().name;

                // The lookup runs only when the deposit is still 0, so a value already on the
                // entity is kept.
                if (DataEntity.bottomcollection == 0)
                {
                    Dictionary<string, object> selectParam = new Dictionary<string, object>();
                    // The lookup is keyed by the record's update time, formatted to whole seconds,
                    // plus the deposit type name.
                    selectParam.Add("updtime", DataEntity.updtime.ToString("yyyy-MM-dd HH:mm:ss"));
                    selectParam.Add("bottomcollectionextype", DataEntity.bottomcollectionextype);

                    DataTable taxCodeDt = scExportData.SelectFromTableName("kv_hwcksb_bottomcollectionextype", selectParam);
                    if (taxCodeDt.Rows.Count > 0)
                    {
                        // `decimal.Parse` throws if the stored text is not a number in the current
                        // culture.
                        DataEntity.bottomcollection = decimal.Parse(taxCodeDt.Rows[0]["bottomcollectionextype"].ToString());
                    }
                    else
                    {
                        DataEntity.bottomcollection = selectResults.First().value;
                    }
                }
            }
            else
            {
                DataEntity.bottomcollectionextype = string.Empty;
                DataEntity.bottomcollection = 0;
            }

            // The guarantee is filled the same way, under the fixed type "保函". Its fallback is the
            // "订金抵货值" code entry, and 0 is used if that entry is absent.
            if (DataEntity.guaranteeamount == 0)
            {
                Dictionary<string, object> updFromulaThreeParam = new Dictionary<string, object>();
                updFromulaThreeParam.Add("updtime", DataEntity.updtime.ToString("yyyy-MM-dd HH:mm:ss"));
                updFromulaThreeParam.Add("bottomcollectionextype", "保函");

                DataTable taxCodeDtTime = scExportData.SelectFromTableName("kv_hwcksb_bottomcollectionextype", updFromulaThreeParam);
                if (taxCodeDtTime.Rows.Count > 0)
                {
                    DataEntity.guaranteeamount = decimal.Parse(taxCodeDtTime.Rows[0]["bottomcollectionextype"].ToString());
                }
                else
                {
                    var selectExValueResultsYhz = BottomCollectionBicode.Where(d => d.name == "订金抵货值");
                    if (selectExValueResultsYhz.Any())
                    {
                        DataEntity.guaranteeamount = selectExValueResultsYhz.First().value;
                    }
                    else
                    {
                        DataEntity.guaranteeamount = 0;
                    }
                }
            }
        }

        private void RmbpriceChanged()
        {
            // This overload uses the default banker's rounding, so a result of 0.125 becomes 0.12.
            // The other handlers use AwayFromZero, which would give 0.13. For example, a
            // `rmbprice` of 1000 at 5 gives 50.00.
            DataEntity.totalbottomcollection = Math.Round(DataEntity.rmbprice * DataEntity.bottomcollection / 100, 2);
        }

        //定金
        private void BottomCollection()
        {
            var rmbprice = DataEntity.rmbprice;
            var bottomcollection = DataEntity.bottomcollection;
            var bottomcollectionextype = DataEntity.bottomcollectionextype;

            if (!string.IsNullOrWhiteSpace(bottomcollectionextype))
            {
                var results = BottomCollectionBicode.Where(d => d.TypeName == "定金支付方式" && d.name == bottomcollectionextype);

                if (results.ToList().Count() > 0)
                {
                    // When the chosen type's detail is "保函", the deposit value is copied into the
                    // guarantee.
                    if (results.First().detail == "保函")
                    {
                        DataEntity.guaranteeamount = bottomcollection;
                    }

                    DataEntity.totalbottomcollection = Math.Round(rmbprice * bottomcollection / 100, 2, MidpointRounding.AwayFromZero);

                    // A zero deposit is not saved, so it never replaces a remembered nonzero
                    // value.
                    if (bottomcollection != 0)
                    {
                        scExportData.SaveKeyValue(bottomcollectionextype, bottomcollection.ToString(), "bottomcollectionextype");
                    }
                }
            }
        }

        private void RmbpriceOrUnitChanged()
        {
            var guaranteeamount = DataEntity.guaranteeamount;
            var refundratio = DataEntity.refundratio;

            // The guard skips the ratio when the guarantee is zero or negative, which avoids
            // decimal division by zero. A `taxableprice` of 800 with a guarantee of 1000 gives
            // 80.00.
            if (guaranteeamount > 0)
            {
                DataEntity.guaranteeratio = Math.Round(DataEntity.taxableprice / guaranteeamount * 100, 2);
            }

            // Non-refundable tax is floored at 0. With a price of 1000, a tax ratio of 13 and a
            // refund ratio of 9, it is 1000×4/100 = 40.00.
            if (DataEntity.taxratio <= DataEntity.refundratio)
            {
                DataEntity.nonrefundtax = 0;
            }
            else
            {
                DataEntity.nonrefundtax = Math.Round(DataEntity.taxableprice * (DataEntity.taxratio - DataEntity.refundratio) / 100, 2, MidpointRounding.AwayFromZero);
            }

            // Refund tax reads the local copy of `refundratio` taken at entry. For example, 1000
            // at 9 gives 90.00.
            DataEntity.refundtax = Math.Round(DataEntity.taxableprice * refundratio / 100, 2, MidpointRounding.AwayFromZero);
        }

        private void GuaranteeAmountChanged()
        {
            var guaranteeamount = DataEntity.guaranteeamount;

            // Only a nonzero guarantee triggers the update, so negative values still reach the
            // ratio division.
            if (guaranteeamount != 0)
            {
                var bottomcollectionextype = DataEntity.bottomcollectionextype;
                // This is the reverse of the copy in `BottomCollection`: the guarantee flows back
                // into the deposit. Here the type name is matched, not the detail field.
                if (!string.IsNullOrWhiteSpace(bottomcollectionextype) && bottomcollectionextype == "保函")
                {
                    DataEntity.bottomcollection = guaranteeamount;
                }

                DataEntity.guaranteeratio = Math.Round(DataEntity.taxableprice / guaranteeamount * 100, 2, MidpointRounding.AwayFromZero);

                // Each nonzero guarantee is saved under the "保函" key.
                scExportData.SaveKeyValue("保函", guaranteeamount.ToString(), "bottomcollectionextype");
            }
        }

        private void TaxratioChanged()
        {
            // This repeats the non-refundable tax rule from `RmbpriceOrUnitChanged`, so a change
            // to the rule must be made in all three handlers.
            if (DataEntity.taxratio <= DataEntity.refundratio)
            {
                DataEntity.nonrefundtax = 0;
            }
            else
            {
                DataEntity.nonrefundtax = Math.Round(DataEntity.taxableprice * (DataEntity.taxratio - DataEntity.refundratio) / 100, 2, MidpointRounding.AwayFromZero);
            }
        }

        private void RefundRatioChanged()
        {
            // Refund tax is recomputed first. Non-refundable tax then follows, because a new
            // refund ratio changes both values.
            DataEntity.refundtax = Math.Round(DataEntity.taxableprice * DataEntity.refundratio / 100, 2, MidpointRounding.AwayFromZero);

            if (DataEntity.taxratio <= DataEntity.refundratio)
            {
                DataEntity.nonrefundtax = 0;
            }
            else
            {
                DataEntity.nonrefundtax = Math.Round(DataEntity.taxableprice * (DataEntity.taxratio - DataEntity.refundratio) / 100, 2, MidpointRounding.AwayFromZero);
            }
        }
    }
}
