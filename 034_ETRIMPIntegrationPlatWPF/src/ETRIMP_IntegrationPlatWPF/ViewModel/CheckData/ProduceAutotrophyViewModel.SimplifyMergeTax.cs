/*
 * Sets an export declaration item's unit quantity and simplified-levy quantity. It first looks
 * both up by trade country, item, product model and the currency padded to four digits with the
 * "D4" format. If the lookup finds nothing, both come from total price and unit price.
 */
using ETRIMP_BusinessLogic;
using System;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : Model.CheckDataBase
    {
        /// <summary>
        /// Changes the passed item in place and returns nothing.
        /// </summary>
        public void ModifySimplifyMergeTax(Model.CustomsDeclarationForExportDataConfirm data)
        {
            System.Collections.Generic.Dictionary<string, string> retDic;

            //12.12 根据价格自动计算计量单位数量
            data.MVP_ITEM_amou = decimal.Round(GetAmoudPrice(data.MVP_ITEM_totalPrice, data.MVP_ITEM_price, data.MVP_ITEM_grossWeight), 2, MidpointRounding.AwayFromZero);

            // 获取简易征税数据
            retDic = SimplifyMergeTax.Get_tz_slSC(data.MVP_ITEM_tradeCountry.ToString(), data.MVP_ITEM_item.ToString(), data.MVP_ITEM_productModel.ToString(), data.MVP_ITEM_tradeCurr.ToString("D4"));
            // A null dictionary and an empty one both count as no match and take the price-based
            // branch.
            if (retDic != null && retDic.Count > 0)
            {
                // 设置简易征税数量
                data.MVP_ITEM_item3rdAmou = decimal.Round(ConvertDecimal(retDic[ETRIMP_BusinessLogic.Common.Requestclass.ConstClass.itemAmou2]), 2, MidpointRounding.AwayFromZero);
                data.MVP_ITEM_amou = decimal.Round(ConvertDecimal(retDic[ETRIMP_BusinessLogic.Common.Requestclass.ConstClass.itemAmou1]), 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Both quantities get the same price-derived value here.
                data.MVP_ITEM_amou = decimal.Round(GetAmoud(data.MVP_ITEM_totalPrice, data.MVP_ITEM_price), 2, MidpointRounding.AwayFromZero);

                // 设置简易征税数量
                data.MVP_ITEM_item3rdAmou = decimal.Round(GetAmoud(data.MVP_ITEM_totalPrice, data.MVP_ITEM_price), 2, MidpointRounding.AwayFromZero);
            }
        }
    }
}
