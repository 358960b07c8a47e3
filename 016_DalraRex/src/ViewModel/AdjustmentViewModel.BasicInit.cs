/*
 * Recomputes confirmed prices for checked import rows and loads the rate and formula tables at
 * start-up. Basic_HandleCheckAfter runs HRa1GaWU8P on the UI dispatcher and groups
 * CkbgdAndJkbgdCollection by a shortened Hw3bkKX48 value. It loads TryCalcEntity through
 * iaPbUrpdHH for those keys and sets a ratio per row. Two further result sets then overwrite
 * 最终确定计价 and 实效金额超7万, with the later set winning. Basic_Init fills BZxbMKG6Sv and vK0blTAI8O from
 * Ys5bspuVa3 and calls xnX5h1bNVy. It reads the rate type and calls XXg5niKmQU only when
 * ComboBoxCollections_HL has entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TalviFen;
using ElraDor.Helper;
using DataAccess_CustomsDeclaration;
using System.Collections.ObjectModel;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;
using Entities.SC;


namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ObservableObject
    {
		#region 方法

        #region 处理核查后的数据
        /// <summary>
        /// 处理核查后的数据
        /// </summary>
        private void Basic_HandleCheckAfter()
        {
            try
            {
                // Invoke with an empty argument array blocks until HRa1GaWU8P finishes on the UI
                // thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(HRa1GaWU8P), new object[0]);
                {
                    // Keys are Hw3bkKX48 as shortened by UserGetStringSubLengthInfoQA with length
                    // 18, deduplicated. With no keys nothing is queried and TryCalcEntity is kept.
                    var list计价格式类型 = CkbgdAndJkbgdCollection.GroupBy(f => ETRIMP_ControlLibrary.Class.PublicHelper.UserGetStringSubLengthInfoQA(f.Hw3bkKX48, 18)).Select(f => f.Key).ToList();
                    if (list计价格式类型.Count <= 0) { return; }

                    StringBuilder sb = new StringBuilder();
                    foreach (string item in list计价格式类型)
                    {
                        sb.Append("'" + item.ToString().Replace("'", "''") + "',");
                    }
                    string strSQL = iaPbUrpdHH.SelectImportPutSurveyMergerInfo();
                    // Remove drops the trailing comma from sb itself, so the later GetDataSet
                    // calls that use sb get the list without it.
                    string Sb_ymTextstr = sb.Remove(sb.Length - 1, 1).ToString();
                    // String.Format fills {0} with the where prefix and key list and {1} with
                    // Sb_ymText, quotes doubled and null treated as empty.
                    TryCalcEntity = new ObservableCollection<TryCalculateEntity>(this.iaPbUrpdHH.SelectTryCalData<TryCalculateEntity>(String.Format(strSQL, "where 卡册编号 in (" + Sb_ymTextstr, (Sb_ymText ?? string.Empty).Replace("'", "''"))));
                    
                    
                   List<jlsb_info> jlsb_infoList = new List<jlsb_info>(iaPbUrpdHH.GetAllBgdData<jlsb_info>("Select [卡号],[关单流水号],[复核标记],[核翻[复核]],[核翻标准单价[复核]],[核翻标准总价[复核]],[是否确认计价（前报关单使用）],[关单序号],[备注],[申报序号],[序号],[征免方式],[最终确定计价],[发票币种],[完税价格成交币制],[发票单价],[发票总金额],[最终确定量值1],[最终确定量值2],[复核最终确定计价],[申报序号],[备案序号],[实效金额],[实效数量],[海关发票单价],[海关发票总金额],[核翻单价],[核翻总价],[实效金额超7万],[备案序号超7万],[申报序号超7万],[商品编码申报总价],[商品编码申报总量1],[商品编码申报总量2],[商品编码申报单价] from jlsb_info"));

                   foreach (TryCalculateEntity entity in TryCalcEntity)
                   {
                       // 比率 is 商品编码申报总价 / 实效金额 × 100 with two decimals, e.g. 250 / 1000 gives
                       // 25.00, or 0 when 实效金额 is 0. 核翻总价 then overrides it: 1 when above 100, 0
                       // when exactly 0. decimal.Parse throws on a blank 核翻总价, which ends the
                       // whole pass in the catch.
                       if (Convert.ToDecimal(entity.实效金额.ToString()) == 0) { entity.比率 = "0"; }
                       else { entity.比率 = (Convert.ToDecimal(entity.商品编码申报总价.ToString()) / Convert.ToDecimal(entity.实效金额.ToString()) * 100).ToString("0.00"); }
                       if (decimal.Parse(entity.核翻总价) > 100) { entity.比率 = "1"; }
                       else if (decimal.Parse(entity.核翻总价) == 0) { entity.比率 = "0"; }
                       // Both outputs reset to 0 first, so a row no later result set matches keeps
                       // 0; the two totals are reformatted with two decimals.
                       entity.最终确定计价 = "0";
                       entity.实效金额超7万 = "0";
                       entity.商品编码申报总价 = Convert.ToDecimal(entity.商品编码申报总价.ToString()).ToString("0.00");
                       entity.实效金额 = Convert.ToDecimal(entity.实效金额.ToString()).ToString("0.00");
                   }
                   DataSet ds计价方式 = this.iaPbUrpdHH.GetDataSet(" where 卡册编号 in (" + sb.ToString() + ")");
                    if (ds计价方式 != null && ds计价方式.Tables[0] != null && ds计价方式.Tables[0].Rows.Count > 0)
                    {
                        decimal dSxje = 0;
                        decimal dSbzj = 0;
                        decimal dJkdj = 0;
                        decimal dSbdj = 0;
                       foreach (TryCalculateEntity entity in TryCalcEntity)
                        {
                            foreach (DataRow dr in ds计价方式.Tables[0].Rows)
                            {
                                // 费用拆分 rows match on 计价方式 alone, so each such result row
                                // overwrites the previous one. 正常计价 rows must also match 备案序号.
                                // Other methods are skipped.
                                if (entity.计价方式 == "费用拆分" && entity.计价方式.Equals(dr["计价方式"].ToString()))
                                {
                                    dSxje = Convert.ToDecimal(dr["实效金额"].ToString());
                                    dSbzj = Convert.ToDecimal(dr["申报总价"].ToString());
                                    dJkdj = Convert.ToDecimal(dr["进口单价"].ToString());
                                    dSbdj = Convert.ToDecimal(dr["申报单价"].ToString());
                                    // 最终确定计价 is 进口单价 × 核翻总价 / 100 + 实效金额, e.g. 12 × 50 / 100 + 300
                                    // = 306. 实效金额超7万 uses 申报单价 and 申报总价 the same way.
                                    entity.最终确定计价 = Math.Round(dJkdj * Convert.ToDecimal(entity.核翻总价) / 100 + dSxje, 2).ToString();
                                    entity.实效金额超7万 = Math.Round(dSbdj * Convert.ToDecimal(entity.核翻总价) / 100 + dSbzj, 2).ToString();
                                    continue;
                                }
                                if (entity.计价方式 != "费用拆分" && entity.计价方式 != "正常计价") continue;
                                if (!entity.计价方式.Equals(dr["计价方式"].ToString())) continue;
                                if (dr["备案序号"] == null) continue;
                                if (!entity.备案序号.Equals(dr["备案序号"].ToString())) continue;
                                dSxje = Convert.ToDecimal(dr["实效金额"].ToString());
                                dSbzj = Convert.ToDecimal(dr["申报总价"].ToString());
                                dJkdj = Convert.ToDecimal(dr["进口单价"].ToString());
                                dSbdj = Convert.ToDecimal(dr["申报单价"].ToString());
                                entity.最终确定计价 = Math.Round(dJkdj * Convert.ToDecimal(entity.核翻总价) / 100 + dSxje, 2).ToString();
                                entity.实效金额超7万 = Math.Round(dSbdj * Convert.ToDecimal(entity.核翻总价) / 100 + dSbzj, 2).ToString();
                            }
                        }
                    }

                    // Rows from this set overwrite the values above for every matching 计价方式, using
                    // 核翻总价 × the row value / 10000 plus the base amount, e.g. 50 × 400 / 10000 +
                    // 300 = 302.
                    DataSet ds实效总价7 = this.iaPbUrpdHH.GetDataSet(" and 卡册编号 in (" + sb.ToString() + ") and 序号/备案序号 > 70000");
                    if (ds实效总价7 != null && ds实效总价7.Tables[0] != null && ds实效总价7.Tables[0].Rows.Count > 0)
                    {
                        foreach (TryCalculateEntity entity in TryCalcEntity)
                        {foreach (DataRow dr in ds实效总价7.Tables[0].Rows)
                            {
                                if (!dr["计价方式"].ToString().Equals(entity.计价方式)) continue;
                                entity.最终确定计价 = decimal.Round(Convert.ToDecimal(entity.核翻总价) * Convert.ToDecimal(dr["申报数量"].ToString()) / 10000.00m + Convert.ToDecimal(dr["实效金额"].ToString()), 2).ToString();
                                entity.实效金额超7万 = decimal.Round(Convert.ToDecimal(entity.核翻总价) * Convert.ToDecimal(dr["商品编码"].ToString()) / 10000.00m + Convert.ToDecimal(dr["申报总价"].ToString()), 2).ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so TryCalcEntity may hold partly updated rows.
                Log4NetHelper.WriteError(ex, "计算核翻最终计价后,修改jlsb_info料件修改核翻的价值数量报错。。。。。。。。。。");
            }
        }
        #endregion
  
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="systemPrefix"></param>
        private void Basic_Init(string systemPrefix)
        {
            // Both lookup tables are loaded and xnX5h1bNVy runs before the early return, which
            // skips only the rate-type step.
            BZxbMKG6Sv = Ys5bspuVa3.GetTableInfo<ExchangeRateEntities.HlCodeEntity>("Select * from 批次计算汇率模板信息表");
            vK0blTAI8O = Ys5bspuVa3.GetTableInfo<Entities.CurrencyType>("Select * from  料件成品托卡帐_进口计算公式表");
            this.xnX5h1bNVy(systemPrefix);

            if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
            {
                return;
            }
            string rateType = new ElraDor.Model.OptionXmlCommon().exchange_rates_type;//汇率类型
            // The rate type is left-padded to two characters with zeros, e.g. 1 becomes 01; null
            // or empty gives an empty string.
            wIqbr5imXQ = string.IsNullOrEmpty(rateType) ? "" : rateType.PadLeft(2, '0');
            XXg5niKmQU();
        }
        #endregion
		#endregion
    }
}
