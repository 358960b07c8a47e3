/*
 * Works out the entity's rate (hl) and close price (jz_close_price), then derives the excess
 * amount (jz_hs) and RMB amount (je_rmb) from them. CalculateRateAndAmount resolves the goods row
 * from name_code and validates the comma-separated dclcpcode list and _businessTypeCodes. It then
 * fetches a rate and price by declaration date and/or from means, picks one pair, and hands off to
 * CalculateAmount. A failed check adds an error code to DataGridOneItemsSource, shows ErroEntity
 * only when isShowErro is set, and returns before the entity is changed. It shares the fields
 * _lastCode, means and _businessTypeCodes, and clears _lastCode on the empty-dclcpcode path.
 */
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 国内出口菜类实体视图模型
    /// </summary>
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        #region 计算汇率、价格及人民币金额
        /// <summary>
        /// 计算汇率、价格及人民币金额
        /// </summary>
        /// <param name="triggerSaveChangedNotify">是否重新取汇率和价格</param>
        /// <param name="isShowErro">是否提示错误</param>
        private void CalculateRateAndAmount(bool triggerSaveChangedNotify, bool isShowErro)
        {
            DataRow dataRow = null;
            DataRow rateRow;
            EnumerableRowCollection<DataRow> erows;
            DataSet ds;
            bool isSpecialModel;
            string[] codes;
            bool hasDateRate = false;
            bool hasOtherRate = false;
            decimal dateRate = 0, otherRate = 0, datePrice = 0, otherPrice = 0;
            decimal rate, price;
            DataTable dt, dtItem;
            Dictionary<string, string> dic;

            #region 未填写商品代码时，依据商品编号取汇率和价格
            // With no dclcpcode, only the goods row or means supplies hl and price, and none of
            // the view queries below run.
            if (string.IsNullOrEmpty(DataEntity.dclcpcode))
            {
                // An empty _lastCode means there is nothing to recompute, so the entity keeps its
                // current values.
                if (string.IsNullOrEmpty(_lastCode))
                {
                    return;
                }

                DataRow otherRow = null;
                string otherCode = DataEntity.name_code == null ? string.Empty : DataEntity.name_code;
                if (!string.IsNullOrEmpty(otherCode))
                {
                    // The service is only asked for the goods row when the local goods table has
                    // no row whose dclcpcode equals name_code.
                    erows = GetGoodsTable().AsEnumerable().Where(p => DTEntityOpraterHelper.GetValue(p, "dclcpcode").ToString() == otherCode);
                    if (erows == null || erows.Count() == 0)
                    {
                        ds = CallWCF.GetGoodsInfo(DataEntity.fn, DataEntity.task_num, DataEntity.name_code, DataEntity.hw_id);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            otherRow = ds.Tables[0].Rows[0];
                        }
                    }
                }

                // otherRow is only filled from the service result, so when the local table has a
                // match it stays null and means supplies the values.
                if (otherRow != null && !string.IsNullOrEmpty(DTEntityOpraterHelper.GetValue(otherRow, "dclcpcode").ToString()))
                {
                    DataEntity.hl = decimal.Parse(DTEntityOpraterHelper.GetValue(otherRow, "forgone").ToString());
                    DataEntity.jz_close_price = decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(otherRow, "jz_close_price").ToString()));
                }
                else
                {
                    // A null means gives 0 for both hl and jz_close_price, so CalculateAmount then
                    // yields jz_hs = 0 and je_rmb = 0.
                    DataEntity.hl = (means == null) ? 0 : decimal.Parse(DTEntityOpraterHelper.GetValue(means, "forgone").ToString());
                    DataEntity.jz_close_price = (means != null) ? decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(means, "jz_close_price").ToString())) : 0;
                }

                CalculateAmount();
                // _lastCode is cleared so that a repeat call that still has no dclcpcode returns
                // at the _lastCode check.
                _lastCode = string.Empty;
                return;
            }
            #endregion

            #region 依据商品编号获取商品资料
            string code = DataEntity.name_code == null ? string.Empty : DataEntity.name_code;
            if (!string.IsNullOrEmpty(code))
            {
                erows = GetGoodsTable().AsEnumerable().Where(p => DTEntityOpraterHelper.GetValue(p, "dclcpcode").ToString() == code);
                if (erows == null || erows.Count() == 0)
                {
                    ds = CallWCF.GetGoodsInfo(DataEntity.fn, DataEntity.task_num, DataEntity.name_code, DataEntity.hw_id);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        dataRow = ds.Tables[0].Rows[0];
                        // code is replaced by the service row's dclcpcode, and that value is the
                        // key for the view queries and for Get_tz_slSC below.
                        code = DTEntityOpraterHelper.GetValue(dataRow, "dclcpcode").ToString();
                    }
                }
            }
            #endregion

            isSpecialModel = false;
            // Contains below compares whole entries exactly and without trimming, so "hs_code,
            // name_his" yields " name_his" and the current-rate branch is skipped.
            codes = DataEntity.dclcpcode.ToString().Split(',');
            // Up to three entries pass; "a,b,c,d" gives four and reports e+131.
            if (codes.Length > 3)
            {
                if (isShowErro)
                {
                    DataGridOneItemsSource.Add("e+131");
                    base.InfoErroEntity(ErroEntity, true);
                }
                return;
            }

            if (_businessTypeCodes.Count() <= 0)
            {
                if (isShowErro)
                {
                    DataGridOneItemsSource.Add("e+132");
                    base.InfoErroEntity(ErroEntity, true);
                }
                return;
            }

            // The flag is set only when a models string equals the whole literal exactly; one
            // match is enough. A special model skips selection but still runs CalculateAmount on
            // the entity's existing hl and price.
            foreach (Entities.BusinessTypeCode item in _businessTypeCodes)
            {
                if (item.models == "8869,8870,9650")
                {
                    isSpecialModel = true;
                }
            }

            #region 按申报日期取汇率和价格
            if (codes.Contains("hs_code"))
            {
                // The declaration date is sent as yyyy-MM-dd text, and a missing row reports e+130
                // and stops before anything is assigned.
                dt = CallWCF.GetViewNameTable("HS_unified_doc_info", "tb_toll_standard_item", code, DataEntity.sb_date.ToString("yyyy-MM-dd"));
                if (dt == null || dt.Rows.Count == 0)
                {
                    if (isShowErro)
                    {
                        DataGridOneItemsSource.Add("e+130");
                        base.InfoErroEntity(ErroEntity, true);
                    }
                    return;
                }

                hasDateRate = true;
                dateRate = decimal.Parse(DTEntityOpraterHelper.GetValue(dt.Rows[0], "low_tax_rate").ToString());
                datePrice = decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(dt.Rows[0], "jz_close_price").ToString().Trim()));
                // The parsed price is formatted and passed through GetFirstPart again before being
                // parsed once more.
                datePrice = decimal.Parse(GetFirstPart(datePrice.ToString()));
            }
            #endregion

            #region 取当前汇率和价格
            if (codes.Contains("name_his"))
            {
                // Only the presence of a row is checked here; the rate and price themselves come
                // from means.
                dtItem = CallWCF.GetViewNameTable("invstr", "xy", code, "");
                if (dtItem == null || dtItem.Rows.Count == 0)
                {
                    if (isShowErro)
                    {
                        DataGridOneItemsSource.Add("e+133");
                        base.InfoErroEntity(ErroEntity, true);
                    }
                    return;
                }

                hasOtherRate = true;
                if (means != null)
                {
                    otherRate = decimal.Parse(DTEntityOpraterHelper.GetValue(means, "forgone").ToString());
                    otherPrice = decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(means, "jz_close_price").ToString()));
                }
                // A zero rate (including when means is null) falls back to the price, e.g. rate 0
                // and price 6.8 gives otherRate 6.8.
                if (otherRate == 0)
                {
                    otherRate = otherPrice;
                }
                otherPrice = decimal.Parse(GetFirstPart(otherPrice.ToString()));
            }
            #endregion

            // With triggerSaveChangedNotify false the method only validates and looks up; the
            // entity's hl, price and amounts stay as they were.
            if (!triggerSaveChangedNotify)
            {
                return;
            }

            #region 选定汇率和价格
            if (!isSpecialModel)
            {
                if (hasDateRate && hasOtherRate)
                {
                    // The smaller rate wins, and its price goes with it: dateRate 5 and otherRate
                    // 3 give hl 3 with otherPrice. On a tie the comparison is false, so otherPrice
                    // is used.
                    DataEntity.hl = Math.Min(dateRate, otherRate);
                    DataEntity.jz_close_price = (dateRate < otherRate) ? datePrice : otherPrice;
                }
                else if (hasDateRate)
                {
                    DataEntity.hl = dateRate;
                    DataEntity.jz_close_price = datePrice;
                }
                else if (hasOtherRate)
                {
                    DataEntity.hl = otherRate;
                    DataEntity.jz_close_price = otherPrice;
                }
                else
                {
                    // Without a usable service goods row, the rate row from GetRateRow for
                    // sb_date, task_num and fn is used, and 0 is used if that row is null too.
                    if (dataRow == null || string.IsNullOrEmpty(DTEntityOpraterHelper.GetValue(dataRow, "dclcpcode").ToString()))
                    {
                        GetRateRow(out rateRow, DataEntity.sb_date, DataEntity.task_num, DataEntity.fn, false, false);
                        rate = (rateRow == null) ? 0 : decimal.Parse(DTEntityOpraterHelper.GetValue(rateRow, "forgone").ToString());
                        price = (rateRow == null) ? 0 : decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(rateRow, "jz_close_price").ToString()));
                    }
                    else
                    {
                        rate = decimal.Parse(DTEntityOpraterHelper.GetValue(dataRow, "forgone").ToString());
                        price = decimal.Parse(GetFirstPart(DTEntityOpraterHelper.GetValue(dataRow, "jz_close_price").ToString()));
                    }

                    // Get_tz_slSC receives the figures as text and its dictionary must hold
                    // hs_close_price and low_tax_rate keys, which become the entity's price and
                    // rate.
                    dic = SimplifyMergeTax.Get_tz_slSC(code, price.ToString(), rate.ToString(), DataEntity.sb_date.ToString("yyyy-MM-dd"));
                    if (dic != null && dic.Count > 0)
                    {
                        DataEntity.jz_close_price = decimal.Parse(dic["hs_close_price"]);
                        DataEntity.hl = decimal.Parse(dic["low_tax_rate"]);
                    }
                    else
                    {
                        // An empty or null result zeroes both values, so the amounts computed next
                        // are zero as well.
                        DataEntity.jz_close_price = 0;
                        DataEntity.hl = 0;
                    }
                }
            }
            #endregion

            CalculateAmount();
        }

        /// <summary>
        /// 计算超出金额及人民币金额
        /// </summary>
        private void CalculateAmount()
        {
            // A price below the rate gives no excess; an equal price also ends at zero through the
            // formula.
            if (DataEntity.jz_close_price < DataEntity.hl)
            {
                DataEntity.jz_hs = 0;
            }
            else
            {
                // For jz_amt 1000, price 7.5 and hl 6: 1000 × 1.5 / 100 = 15.00, and je_rmb = 1000
                // × 6 / 100 = 60.00. Halves round away from zero to two places.
                DataEntity.jz_hs = Math.Round(DataEntity.jz_amt * (DataEntity.jz_close_price - DataEntity.hl) / 100, 2, MidpointRounding.AwayFromZero);
            }
            DataEntity.je_rmb = Math.Round(DataEntity.jz_amt * DataEntity.hl / 100, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 取逗号分隔值的第一项
        /// </summary>
        private static string GetFirstPart(string value)
        {
            // Strings of two characters or fewer are returned as is, so "1," stays "1,", while
            // "12.5,3" becomes "12.5". A null value throws on Length.
            return value.Length > 2 ? value.Split(',')[0] : value;
        }
        #endregion
    }
}
