/*
 * Fills in exchange rates and dollar and local amounts for a list of declaration lines, and adds
 * one update statement per line to the caller's sqlList. A settings row supplies the focus-rate
 * switches, the rate factor and three stepping types. The lines are then matched by org code and
 * date against a single rate list to fill usd_hl, yb_hl, yf_hl, bf_hl and zf_hl. Lines are grouped
 * by bgd_no: each line gets its group's total and line count, groups whose cyqwbz is "USD" get a
 * target total in sum_fob_yb_amt, and then each line's amount is reduced by its charge shares,
 * rounded, converted and written back. Each block reads fields that the blocks before it set, so
 * their order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using Entities.MatchingDocuments;
using Entities;
using System.Collections;
using Entities.CustomsDeclaration;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Entities.YCSBEntities;
using ExchangeRateEntities;
using Entities.PlatFormEntities;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        #region 获取报关文件美元数据
        /// <summary>
        /// 报关单美元数据
        /// </summary>
        /// <param name="_isEmptyBusiness"></param>
        /// <param name="sqlList"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetUsdAmt(IList<CustomsDeclarationForExportDataConfirms> _isEmptyBusiness,List<string> sqlList)
        {
            // Everything runs inside one try, and the catch only logs. Any failure leaves the
            // lines and sqlList partly updated, and no error reaches the caller.
            try
            {

                // All settings come from the first row of the first table of this query. An empty
                // result throws inside the try, and the method ends through the log.
                using (DataSet sysData = dynamicEntities.QueryData(SqlDatas.getSqlByGlf1(2289550)))
                {
                    // The flag is set to true here and never changed, so both blocks guarded by it
                    // run.
                    var needUpDataTaxAmt = true;
                    //系统存储参数
                    var ifBaseOnFocuHlcode = false;
                    // bool.TryParse leaves false when the stored text is not a boolean, so a
                    // missing or malformed setting turns the focus-rate logic off.
                    bool.TryParse(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289608)].ToString(), out ifBaseOnFocuHlcode);
                    var ifBaseOnFocuHlcodeForFOB = false;
                    // This second switch only matters when the first is on. It decides between
                    // capping at the focus amount and replacing the amount with it outright.
                    bool.TryParse(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289628)].ToString(), out ifBaseOnFocuHlcodeForFOB);
                    // The looked-up default is replaced by the stored setting only when that
                    // setting is non-empty. The chosen string is later compared to pick two or one
                    // decimal places, and it is also parsed as the focus rate factor.
                    var sDatumPriceProp = SqlDatas.getSqlByGlf1(2289644);
                    if (!(System.String.IsNullOrEmpty(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289650)].ToString())))
                    {
                        sDatumPriceProp = sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289650)].ToString();
                    }

                    //保留小数的位数
                    var liDatumPriceBitNum = sDatumPriceProp == SqlDatas.getSqlByGlf1(2289710) ? 2 : 1;

                    //取汇率类别
                    var itaxHlCodeType_Exp = 0;
                    // Each of the three rate types is read with int.TryParse, so unparsable text
                    // gives 0. The matching code string is used only when its type is 3.
                    int.TryParse(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289666)].ToString(), out itaxHlCodeType_Exp);
                    var taxHlCode_Exp = sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289688)].ToString();
                    var itaxHlCodeType_Imp = 0;
                    int.TryParse(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289722)].ToString(), out itaxHlCodeType_Imp);
                    var taxHlCode_Imp = sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289744)].ToString();
                    var iTaxHlCodeType_HK = 0;
                    int.TryParse(sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289766)].ToString(), out iTaxHlCodeType_HK);
                    var taxHlCode_HK = sysData.Tables[0].Rows[0][SqlDatas.getSqlByGlf1(2289788)].ToString();

                    //获取汇率
                    var Collections_HL = dynamicEntities.QueryData<HlCodeEntity>(SqlDatas.getSqlByGlf1(2289246));

                    // Type 1 maps to 0.01, type 2 to 0.001 and type 3 to the parsed code string.
                    // Any other type keeps 0, which later zeroes every rate-form charge of that
                    // kind. The export factor feeds yf, the import factor feeds bf and the HK
                    // factor feeds zf.
                    var dTaxHLMinSteppingForExp = Convert.ToDecimal(0);
                    switch (itaxHlCodeType_Exp)
                    {
                        case 1:
                            dTaxHLMinSteppingForExp = 0.01m;
                            break;
                        case 2:
                            dTaxHLMinSteppingForExp = 0.001m;
                            break;
                        case 3:
                            dTaxHLMinSteppingForExp = ETRIMP_Common.CommonFunctions.ToDecimal(taxHlCode_Exp);
                            break;
                    }

                    var dTaxHLMinSteppingForImp = Convert.ToDecimal(0);
                    switch (itaxHlCodeType_Imp)
                    {
                        case 1:
                            dTaxHLMinSteppingForImp = 0.01m;
                            break;
                        case 2:
                            dTaxHLMinSteppingForImp = 0.001m;
                            break;
                        case 3:
                            dTaxHLMinSteppingForImp = ETRIMP_Common.CommonFunctions.ToDecimal(taxHlCode_Imp);
                            break;
                    }

                    var dTaxHLMinSteppingForHK = Convert.ToDecimal(0);
                    switch (iTaxHlCodeType_HK)
                    {
                        case 1:
                            dTaxHLMinSteppingForHK = 0.01m;
                            break;
                        case 2:
                            dTaxHLMinSteppingForHK = 0.001m;
                            break;
                        case 3:
                            dTaxHLMinSteppingForHK = ETRIMP_Common.CommonFunctions.ToDecimal(taxHlCode_HK);
                            break;
                    }


                    //报关单非空业务
                    var dtCustomDetNoFOP = SqlDatas.getSqlByGlf1(2290156);
                    // These records are used only to seed usd_amt, joined to the lines where
                    // ref_ckbgd_id equals ckbgd_ID.
                    var _isEmptyBusinessNotFOP = dynamicEntities.QueryData<CustomsDeclarationForExport>(dtCustomDetNoFOP);

                    // The join pairs every line with every record before filtering, so its cost is
                    // lines times records. When several records share an ID, the last one in query
                    // order wins. Lines with no match keep their incoming usd_amt, which the
                    // per-line pass later reads back as old_usd_amt.
                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => _isEmptyBusinessNotFOP,
                    (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, _isEmptyBusinessNotFOPS = _isEmptyBusinessNotFOPS })
                    .Where(it => it._isEmptyBusinessNotFOPS.ref_ckbgd_id == it._isEmptyBusinesss.ckbgd_ID)
                    .Select(it => new { it._isEmptyBusinesss, it._isEmptyBusinessNotFOPS })
                        .ToList()
                        .ForEach(it =>
                        {
                            it._isEmptyBusinesss.usd_amt = ETRIMP_Common.CommonFunctions.ToDecimal(it._isEmptyBusinessNotFOPS.yb_amt.ToString());
                        });

                    // This uses the same cross-join pattern against the rate list. A rate must
                    // share the line's Base_OrgCode and have a Dtt_Date equal to ckbgd_date, and
                    // only currency ID "502" goes into usd_hl. When several rates match, the last
                    // wins; unmatched lines keep their prior usd_hl.
                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => Collections_HL,
                            (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, hl = _isEmptyBusinessNotFOPS })
                            .Where(it => it.hl.Base_OrgCode == it._isEmptyBusinesss.Base_OrgCode
                            && it.hl.Dtt_Date == it._isEmptyBusinesss.ckbgd_date
                            && it.hl.Base_CurrencyID == "502")
                            .Select(it => new { it._isEmptyBusinesss, it.hl })
                                .ToList()
                                .ForEach(it =>
                                {
                                    it._isEmptyBusinesss.usd_hl = it.hl.hl;
                                });

                    //根据报关单的成交币制提取汇率
                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => Collections_HL,
                            (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, hl = _isEmptyBusinessNotFOPS })
                            .Where(it => it.hl.Base_OrgCode == it._isEmptyBusinesss.Base_OrgCode
                            && it.hl.Dtt_Date == it._isEmptyBusinesss.ckbgd_date
                            && it._isEmptyBusinesss.yb_curr == it.hl.Base_CurrencyID)
                            .Select(it => new { it._isEmptyBusinesss, it.hl })
                                .ToList()
                                .ForEach(it =>
                                {
                                    it._isEmptyBusinesss.yb_hl = it.hl.hl;
                                });

                    // The yb, yf, bf and zf rates are taken the same way, each by the line's own
                    // currency field for that amount. A missing rate leaves the field unchanged. A
                    // zero rate makes the later divisions by yb_hl or usd_hl give 0.
                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => Collections_HL,
                            (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, hl = _isEmptyBusinessNotFOPS })
                            .Where(it => it.hl.Base_OrgCode == it._isEmptyBusinesss.Base_OrgCode
                            && it.hl.Dtt_Date == it._isEmptyBusinesss.ckbgd_date
                            && it._isEmptyBusinesss.yf_curr == it.hl.Base_CurrencyID)
                            .Select(it => new { it._isEmptyBusinesss, it.hl })
                                .ToList()
                                .ForEach(it =>
                                {
                                    it._isEmptyBusinesss.yf_hl = it.hl.hl;
                                });

                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => Collections_HL,
                            (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, hl = _isEmptyBusinessNotFOPS })
                            .Where(it => it.hl.Base_OrgCode == it._isEmptyBusinesss.Base_OrgCode
                            && it.hl.Dtt_Date == it._isEmptyBusinesss.ckbgd_date
                            && it._isEmptyBusinesss.bf_curr == it.hl.Base_CurrencyID)
                            .Select(it => new { it._isEmptyBusinesss, it.hl })
                                .ToList()
                                .ForEach(it =>
                                {
                                    it._isEmptyBusinesss.bf_hl = it.hl.hl;
                                });

                    _isEmptyBusiness.SelectMany(_isEmptyBusinesss => Collections_HL,
                            (_isEmptyBusinesss, _isEmptyBusinessNotFOPS) => new { _isEmptyBusinesss = _isEmptyBusinesss, hl = _isEmptyBusinessNotFOPS })
                            .Where(it => it.hl.Base_OrgCode == it._isEmptyBusinesss.Base_OrgCode
                            && it.hl.Dtt_Date == it._isEmptyBusinesss.ckbgd_date
                            && it._isEmptyBusinesss.zf_curr == it.hl.Base_CurrencyID)
                            .Select(it => new { it._isEmptyBusinesss, it.hl })
                                .ToList()
                                .ForEach(it =>
                                {
                                    it._isEmptyBusinesss.zf_hl = it.hl.hl;
                                });

                    // Both the group sums below and the conversions after them sit inside this
                    // guard.
                    if (needUpDataTaxAmt)
                    {
                        //计算成交总价美元的金额
                        _isEmptyBusiness.Where(m => !string.IsNullOrEmpty(m.bgd_no)).GroupBy(_isEmptyBusinesssContainers => _isEmptyBusinesssContainers.bgd_no).Select(m => new { bgd_no = m.Key, sum_yb_amt = m.Sum(it => it.yb_amt), countNum = m.Count() }).ToList().ForEach(n =>
                            {
                                // For each bgd_no group, the whole list is scanned again to copy
                                // the group's yb_amt sum and line count onto its members. Lines
                                // with an empty bgd_no are filtered out and get neither value.
                                // Example: three lines of 100, 200 and 300 under one bgd_no each
                                // get sum_yb_amt 600 and countNum 3.
                                _isEmptyBusiness.ToList().ForEach(it =>
                                {
                                    if (it.bgd_no == n.bgd_no)
                                    {
                                        it.sum_yb_amt = n.sum_yb_amt;
                                        it.countNum = n.countNum;
                                    }
                                });
                            });
                        //计算美元金额
                        if (needUpDataTaxAmt)
                        {
                            // Only dollar declarations (cyqwbz "USD") get sum_fob_yb_amt set. Other
                            // declarations do not take the last-line remainder.
                            var usdGroups = _isEmptyBusiness.AsEnumerable()
                                                .Where(it => it.cyqwbz == "USD")
                                                .GroupBy(n => n.bgd_no)
                                                .Select(m => new { bgd_no = m.Key, g = m });
                            // usdGroups is a deferred query, so it is evaluated only here, after
                            // the sums and rates above are in place.
                            foreach (var nn in usdGroups)
                            {
                                // Only the first line of each group is used, because the loop ends
                                // with a break. That line's cj_type, charge types and rates decide
                                // the target for the whole bgd_no.
                                foreach (var current in nn.g)
                                {
                                    decimal m_yb_amt = 0;
                                    decimal dFOBDiscountAmt = 0;
                                    decimal dInsuranceDiscountAmt = 0;
                                    decimal dFrightDiscountAmt = 0;
                                    // cj_type selects which charges come off. The first looked-up
                                    // type uses all three kinds, the next only yf, the third only
                                    // bf, and any other type none. A charge counts only when its
                                    // type equals the single looked-up string compared in each
                                    // branch.
                                    if (current.cj_type == SqlDatas.getSqlByGlf1(2289810))
                                    {
                                        if (current.yf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            // With a nonzero group sum, the sum times yf over the
                                            // sum is just yf, which is then scaled by yf_hl over
                                            // yb_hl. A zero yb_hl makes the share 0. Example: yf
                                            // 50 with yf_hl 700 and yb_hl 100 gives 350.
                                            dFOBDiscountAmt = current.sum_yb_amt != 0 ? current.sum_yb_amt * (current.yf / current.sum_yb_amt) : 0;
                                            dFOBDiscountAmt = current.yb_hl != 0 ?
                                                 dFOBDiscountAmt * (current.yf_hl / current.yb_hl) : 0;
                                        }
                                        if (current.bf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            dInsuranceDiscountAmt = current.sum_yb_amt != 0 ? current.sum_yb_amt * (current.bf / current.sum_yb_amt) : 0;
                                            dInsuranceDiscountAmt = current.yb_hl != 0 ?
                                                dInsuranceDiscountAmt * (current.bf_hl / current.yb_hl) : 0;
                                        }
                                        if (current.zf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            dFrightDiscountAmt = current.sum_yb_amt != 0 ? current.sum_yb_amt * (current.zf / current.sum_yb_amt) : 0;
                                            dFrightDiscountAmt = current.yb_hl != 0 ?
                                                dFrightDiscountAmt * (current.zf_hl / current.yb_hl) : 0;
                                        }
                                    }
                                    else if (current.cj_type == SqlDatas.getSqlByGlf1(2289820))
                                    {
                                        if (current.yf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            dFOBDiscountAmt = current.sum_yb_amt != 0 ? current.sum_yb_amt * (current.yf / current.sum_yb_amt) : 0;
                                            dFOBDiscountAmt = current.yb_hl != 0 ?
                                                 dFOBDiscountAmt * (current.yf_hl / current.yb_hl) : 0;
                                        }
                                        // Under this cj_type only the yf share is kept, so bf and
                                        // zf are reset even if earlier lines of code set nothing.
                                        dInsuranceDiscountAmt = 0;
                                        dFrightDiscountAmt = 0;
                                    }
                                    else if (current.cj_type == SqlDatas.getSqlByGlf1(2289830))
                                    {
                                        if (current.bf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            dInsuranceDiscountAmt = current.sum_yb_amt != 0 ? current.sum_yb_amt * (current.bf / current.sum_yb_amt) : 0;
                                            dInsuranceDiscountAmt = current.yb_hl != 0 ?
                                                dInsuranceDiscountAmt * current.bf_hl / current.yb_hl : 0;
                                        }
                                        // Under this cj_type only the bf share is kept.
                                        dFOBDiscountAmt = 0;
                                        dFrightDiscountAmt = 0;
                                    }
                                    else
                                    {
                                        // Any other cj_type, including an empty one, takes no
                                        // charge off the group total.
                                        dFOBDiscountAmt = 0;
                                        dInsuranceDiscountAmt = 0;
                                        dFrightDiscountAmt = 0;
                                    }

                                    // yf and bf are subtracted while zf is added back. Example: a
                                    // sum of 1000 with a yf share of 50, a bf share of 10 and no
                                    // zf gives 940.
                                    m_yb_amt = current.sum_yb_amt - dFOBDiscountAmt - dInsuranceDiscountAmt + dFrightDiscountAmt;
                                    // When the focus rate is on, the factor is parsed from the
                                    // chosen setting string. With ifBaseOnFocuHlcodeForFOB, the
                                    // target is the smaller of sum times factor and the computed
                                    // amount; without it, the target is sum times factor. Example:
                                    // sum 1000, factor 0.95 and a computed 960 give 950.
                                    if (ifBaseOnFocuHlcode)
                                    {
                                        var dFocusRate = ETRIMP_Common.CommonFunctions.ToDecimal(sDatumPriceProp);
                                        if (ifBaseOnFocuHlcodeForFOB)
                                        {
                                            //取FOB申报金额和上面计算出来金额最低值
                                            m_yb_amt = Math.Min((current.sum_yb_amt * dFocusRate), m_yb_amt);
                                        }
                                        else
                                        {
                                            m_yb_amt = current.sum_yb_amt * dFocusRate;
                                        }

                                        // This check applies only with two decimals chosen and the
                                        // FOB option off. A relative gap between the amount and
                                        // sum times factor of at most one minus the factor resets
                                        // the amount to sum times factor. Example: a factor of
                                        // 0.95 allows a gap of up to 0.05.
                                        if (liDatumPriceBitNum == 2 && !ifBaseOnFocuHlcodeForFOB
                                             && m_yb_amt != 0
                                             && Math.Abs(((m_yb_amt - current.sum_yb_amt *
                                                        dFocusRate) / m_yb_amt)) <=
                                                       1 - dFocusRate
                                             )
                                        {
                                            m_yb_amt = current.sum_yb_amt * dFocusRate;
                                        }
                                    }

                                    // The target is written onto every line with the same bgd_no,
                                    // and the tail-remainder step below reads it from the group's
                                    // last line.
                                    _isEmptyBusiness.Where(m => m.bgd_no == current.bgd_no).ToList().ForEach(n =>
                                    {
                                        n.sum_fob_yb_amt = m_yb_amt;
                                    });
                                    // Leaving after the first line means each bgd_no has its
                                    // sum_fob_yb_amt set once.
                                    break;
                                }
                            }
                        }

                        ///通过商品行来累加提取metaData通关明细数据金额并与基表对应的业务发票美元金额进行匹配，如果不匹配，以最后一条为抛出差额最后的行。
                        var itemGroups = _isEmptyBusiness.GroupBy(_isEmptyBusinesssContainers => _isEmptyBusinesssContainers.bgd_no).Select(m => new { g = m });
                        // This pass runs over all groups, not only dollar ones, and rewrites
                        // usd_amt and rmb_amt for every line. Lines with an empty bgd_no form one
                        // group of their own.
                        foreach (var key in itemGroups)
                        {
                            // Per group, m_yb_amt holds the running total of rounded line amounts
                            // and i holds the line's position.
                            Decimal m_yb_amt = 0;
                            var i = 0;

                            foreach (var item in key.g)
                            {
                                // i counts from 1, so it equals countNum on the group's last line.
                                i = i + 1;
                                var yb_amt = Convert.ToDecimal(0);
                                Decimal itemfyf = Convert.ToDecimal(0);
                                Decimal itembf = Convert.ToDecimal(0);
                                Decimal itemzf = Convert.ToDecimal(0);
                                Decimal usd_hl = Convert.ToDecimal(0);
                                Decimal usd_amt = Convert.ToDecimal(0);
                                Decimal yb_hl = Convert.ToDecimal(0);

                                yb_amt = item.yb_amt;
                                usd_hl = item.usd_hl;
                                yb_hl = item.yb_hl;
                                // Lines whose cj_type equals the looked-up skip type keep their
                                // yb_amt unchanged and go straight to rounding and conversion.
                                if (item.cj_type != SqlDatas.getSqlByGlf1(2289846))
                                {
                                    // old_usd_amt is the usd_amt held before this pass, seeded by
                                    // the first join. It is the divisor for the proportional
                                    // shares below, and a zero value gives a share of 0.
                                    var old_usd_amt = item.usd_amt;
                                    if (item.cj_type == SqlDatas.getSqlByGlf1(2289810))
                                    {
                                        // yf has three forms. The first looked-up type is a rate
                                        // on the line amount using the stepping factor. The second
                                        // multiplies yf_qnt by yf. The third is a share of yf by
                                        // line amount over old_usd_amt. The last two are scaled by
                                        // yf_hl over yb_hl. Example of the first form: yb_amt
                                        // 1000, yf 5 and stepping 0.01 give 50.
                                        if (item.yf_type == SqlDatas.getSqlByGlf1(2289644))
                                        {
                                            itemfyf = (item.yb_amt) * item.yf * dTaxHLMinSteppingForExp;
                                        }
                                        else if (item.yf_type == SqlDatas.getSqlByGlf1(26548))
                                        {
                                            itemfyf = item.yf_qnt * item.yf;
                                            itemfyf = yb_hl != 0 ?
                                                itemfyf * item.yf_hl / yb_hl : 0;
                                        }
                                        else if (item.yf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            // Example: yb_amt 400, yf 100 and old_usd_amt 1000
                                            // give 40 before scaling, which stays 40 when yf_hl
                                            // equals yb_hl.
                                            itemfyf = old_usd_amt != 0 ?
                                                item.yb_amt * item.yf / old_usd_amt : 0;
                                            itemfyf = yb_hl != 0 ?
                                                itemfyf * item.yf_hl / yb_hl : 0;
                                        }
                                        else
                                        {
                                            itemfyf = 0;
                                        }

                                        // bf uses the import stepping factor and has no quantity
                                        // form.
                                        if (item.bf_type == SqlDatas.getSqlByGlf1(2289644))
                                        {
                                            itembf = (item.yb_amt) * item.bf * dTaxHLMinSteppingForImp;
                                        }
                                        else if (item.bf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            itembf = old_usd_amt != 0 ?
                                                ((item.yb_amt) * item.bf / old_usd_amt) : 0;
                                            itembf = yb_hl != 0 ?
                                                itembf * item.bf_hl / yb_hl : 0;
                                        }
                                        else
                                        {
                                            itembf = 0;
                                        }

                                        // zf uses the HK stepping factor, and it is added to the
                                        // line amount later rather than taken off.
                                        if (item.zf_type == SqlDatas.getSqlByGlf1(2289644))
                                        {
                                            itemzf = (item.yb_amt) * item.zf * dTaxHLMinSteppingForHK;
                                        }
                                        else if (item.zf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            itemzf = old_usd_amt != 0 ?
                                                (item.yb_amt * item.zf / old_usd_amt) : 0;
                                            itemzf = yb_hl != 0 ?
                                                itemzf * item.zf_hl / yb_hl : 0;
                                        }
                                        else
                                        {
                                            itemzf = 0;
                                        }
                                    }
                                    else if (item.cj_type == SqlDatas.getSqlByGlf1(2289820))
                                    {
                                        // Under the second cj_type only yf is computed, with the
                                        // same three forms, and bf and zf are set to zero.
                                        if (item.yf_type == SqlDatas.getSqlByGlf1(2289644))
                                        {
                                            itemfyf = (item.yb_amt) * item.yf * dTaxHLMinSteppingForExp;
                                        }
                                        else if (item.yf_type == SqlDatas.getSqlByGlf1(26548))
                                        {
                                            itemfyf = item.yf_qnt * item.yf;
                                            itemfyf = yb_hl != 0 ?
                                                itemfyf * item.yf_hl / yb_hl : 0;
                                        }
                                        else if (item.yf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            itemfyf = old_usd_amt != 0 ?
                                                item.yb_amt * item.yf / old_usd_amt : 0;
                                            itemfyf = yb_hl != 0 ?
                                                itemfyf * item.yf_hl / yb_hl : 0;
                                        }
                                        else
                                        {
                                            itemfyf = 0;
                                        }
                                        itembf = 0;
                                        itemzf = 0;
                                    }
                                    else if (item.cj_type == SqlDatas.getSqlByGlf1(2289830))
                                    {
                                        // Under the third cj_type only bf is computed, and yf and
                                        // zf are set to zero.
                                        if (item.bf_type == SqlDatas.getSqlByGlf1(2289644))
                                        {
                                            itembf = (item.yb_amt) * item.bf * dTaxHLMinSteppingForImp;
                                        }
                                        else if (item.bf_type == SqlDatas.getSqlByGlf1(2289840))
                                        {
                                            itembf = old_usd_amt != 0 ?
                                                ((item.yb_amt) * item.bf / old_usd_amt) : 0;
                                            itembf = yb_hl != 0 ?
                                                itembf * item.bf_hl / yb_hl : 0;
                                        }
                                        else
                                        {
                                            itembf = 0;
                                        }
                                        itemfyf = 0;
                                        itemzf = 0;
                                    }
                                    else
                                    {
                                        // Any other cj_type leaves the line amount without charge
                                        // deductions.
                                        itemfyf = 0;
                                        itembf = 0;
                                        itemzf = 0;
                                    }

                                    ///尾差 当国内业务系统的fob费用全部来自运费协议尾差，并且总金额的FOB费用等于了总金额-保费-运费的时候就等于总金额-相对应增项
                                    ///否则就按正常计算
                                    if (item.countNum == i && item.cyqwbz == "USD" && item.yf_type == SqlDatas.getSqlByGlf1(2289840) && item.bf_type == SqlDatas.getSqlByGlf1(2289840)
                                        && (string.IsNullOrEmpty(item.zf_type) || item.zf_type == SqlDatas.getSqlByGlf1(2289840)))
                                    {
                                        // Only the last line of a "USD" group takes the remainder,
                                        // and only when yf and bf both use the share form and zf,
                                        // if set, does too. The remainder is the group target
                                        // minus the rounded amounts of the earlier lines. Example:
                                        // a target of 999.99 with earlier lines of 333.33 and
                                        // 333.33 leaves 333.33.
                                        yb_amt = item.sum_fob_yb_amt - m_yb_amt;
                                    }
                                    else
                                    {
                                        // Every other line takes its own amount less the yf and bf
                                        // shares plus zf.
                                        yb_amt = item.yb_amt - itemfyf - itembf + itemzf;
                                    }

                                    // The focus-rate rule is applied per line as it was for the
                                    // group total, with the line's own yb_amt in place of the
                                    // group sum. With the FOB option on, even the remainder line
                                    // is capped at yb_amt times factor.
                                    if (ifBaseOnFocuHlcode)
                                    {
                                        var dFocusRate = ETRIMP_Common.CommonFunctions.ToDecimal(sDatumPriceProp);
                                        if (ifBaseOnFocuHlcodeForFOB)
                                        {
                                            //取FOB申报金额和上面计算出来金额最低值
                                            yb_amt = Math.Min((item.yb_amt * dFocusRate), yb_amt);
                                        }
                                        else
                                        {
                                            yb_amt = item.yb_amt * dFocusRate;

                                            // This is the same two-decimal gap check as for the
                                            // group total. Example: a factor of 0.9 tolerates a
                                            // relative gap of up to 0.1.
                                            if (liDatumPriceBitNum == 2
                                                    && !ifBaseOnFocuHlcodeForFOB
                                                    && (yb_amt != 0)
                                                    && Math.Abs((yb_amt - (item.yb_amt * dFocusRate)) / yb_amt) <= 1 - dFocusRate
                                                )
                                            {
                                                yb_amt = item.yb_amt * dFocusRate;
                                            }

                                        }
                                    }
                                }
                                // Rounding to two places, away from zero, happens before
                                // accumulation. That way m_yb_amt sums exactly the amounts written
                                // out, and the remainder line absorbs the rounding gap.
                                yb_amt = Math.Round(yb_amt, 2, MidpointRounding.AwayFromZero);
                                // The running total must include every earlier line, including
                                // skipped cj_type lines, because the remainder subtracts it from
                                // the group target.
                                m_yb_amt += yb_amt;
                                // The line amount in its own currency is turned into dollars
                                // through the ratio of its rate to the dollar rate. Like the yb_hl
                                // checks above, a zero usd_hl (no rate for currency "502" on its
                                // date and org code) gives 0 instead of dividing by zero.
                                usd_amt = usd_hl != 0 ?
                                    Math.Round(yb_amt * yb_hl / usd_hl, 2, MidpointRounding.AwayFromZero) : 0;
                                // The new usd_amt replaces the seeded value, so a second call on
                                // the same list would read these results as old_usd_amt. rmb_amt
                                // is then usd_amt times usd_hl over 100; for example, 100 with
                                // usd_hl 700 gives 700.
                                item.usd_amt = usd_amt;
                                ///人民币币制
                                item.rmb_amt = Math.Round(usd_amt * usd_hl / 100, 2, MidpointRounding.AwayFromZero);
                                // Each line adds one statement built from the looked-up format
                                // with usd_amt and ckbgd_ID. The method only collects it, and
                                // rmb_amt is not part of it.
                                sqlList.Add(string.Format(SqlDatas.getSqlByGlf1(2290396), item.usd_amt, item.ckbgd_ID));
                            }
                        }
                    }


                }
            }
            catch (Exception ex)
            {

                // The exception is passed to the log with a looked-up label, and nothing is
                // rethrown.
                CommonFunctions.WriteExceptionLog(ex, SqlDatas.getSqlByGlf1(2290514));
            }
        }
        #endregion
    }
}
