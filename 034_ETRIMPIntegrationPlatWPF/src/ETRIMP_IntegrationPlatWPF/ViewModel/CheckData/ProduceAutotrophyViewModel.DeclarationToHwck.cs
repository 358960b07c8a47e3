/*
 * Turns confirmed export-declaration lines into per-line amounts and then attaches commodity and
 * rebate-rate data, changing the passed-in objects in place. When
 * GlobalSystemParam.IsWelviZoSwitch is off, rounding and percentage settings are read from
 * sys_parameter and pivoted by ToParamRow. Each declaration's total net of fees is then written to
 * bg_ybje, and each line's yb_amt is reduced by its fees and converted to rmb_amt and usd_amt.
 * When the switch is on, lines are only converted at their exchange rates and tagged with a type
 * looked up by fd_billno in z_deqckmx. Both paths then fill the commodityCodes and
 * adjustmentCommodityCodes fields, remap tz_cmcode from adjustments, and compute ts_amt and ztsce
 * from the commodity rates.
 */
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Entities;
using Entities.MatchingDocuments;
using DetailEntities.SC;
using ETRIMP_Common;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    /// <summary>
    /// 出口报关单查看
    /// </summary>
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {

        /// <summary>
        /// 出口单证数据
        /// </summary>
        /// <param name="custom"></param>
        #region 出口单证数据
        public void dtbgddatetohwckadd_sc(IList<CustomsDeclarationForExportDataConfirm> custom)
        {
            #region 商城出运
            // Both branches set bgd, rmb_amt, usd_amt, qnt, bicode, ht_no, tz_cmcode and
            // tz_cmname, so the shared commodity step after the if/else can rely on rmb_amt and
            // tz_cmcode. The two branches build bgd in different formats.
            if (!GlobalSystemParam.IsWelviZoSwitch)
            {
                #region 自动计算退税
                // The key/value rows are first turned into a single row with one column per
                // returned key; all values are then read from row 0 by column name, and a missing
                // key throws before any line is touched.
                using (DataSet ds = dataCheckLogic.QueryTableDataSet(@"select par_key,par_value from sys_parameter where par_key in ('cb_byje','ckeJeWeiShu','byBilIntType','byBilIntValue','cbl_wsrjTSJEbili','cbl_wsrjTSJE','cbl_wsbjTSJE','wecommit_by_itself','ckeByZlType','fob_by_type','cbl_fobByType','br_isPcntByFew','byPcntValue') order by par_key", ""))
                {
                    // After the swap, Tables[0] is the pivoted one-row table that every read below
                    // indexes with Rows[0].
                    DataTable parTable = ToParamRow(ds.Tables[0]);
                    ds.Tables.Clear();
                    ds.Tables.Add(parTable);
                    // isCbl is fixed to true here, so the per-declaration pass and the fee
                    // deductions in the per-line pass always run.
                    bool isCbl = true;
                    bool isCkqrByBrbt = false;
                    // TryParse leaves the flag false for anything other than a case-insensitive
                    // true or false, including an empty cell.
                    bool.TryParse(ds.Tables[0].Rows[0]["wecommit_by_itself"].ToString(), out isCkqrByBrbt);
                    bool isByIntFew = false;
                    bool.TryParse(ds.Tables[0].Rows[0]["br_isPcntByFew"].ToString(), out isByIntFew);
                    // This is the percentage used by the wecommit_by_itself rule. 0.9 is used when
                    // byPcntValue is empty, which also covers a DBNull cell, since DBNull prints
                    // as an empty string.
                    string strByPcnt = "0.9";
                    if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["byPcntValue"].ToString()))
                    {
                        strByPcnt = ds.Tables[0].Rows[0]["byPcntValue"].ToString();
                    }
                    // byBilIntType selects the rate multiplied into a '单价' freight deduction. 1
                    // gives 0.01, 2 gives 0.001, 3 takes byBilIntValue as the rate, and any other
                    // value leaves 0, so such a deduction becomes zero.
                    int byBilIntType = CommonFunctions.ToInt(ds.Tables[0].Rows[0]["byBilIntType"].ToString());
                    string byBilIntValue = ds.Tables[0].Rows[0]["byBilIntValue"].ToString();
                    bool isWsrjTSJE = false;
                    decimal cbl_wsrjTSJEbili = 0;
                    bool.TryParse(ds.Tables[0].Rows[0]["cbl_wsrjTSJEbili"].ToString(), out isWsrjTSJE);
                    // byPcntType is 2 only when the byPcntValue string equals the literal compared
                    // here. Otherwise it is 1, and the snap check inside the percentage rule never
                    // fires.
                    int byPcntType = strByPcnt == "PLACEHOLDER" ? 2 : 1;
                    switch (byBilIntType)
                    {
                        case 1:
                            cbl_wsrjTSJEbili = new Decimal(0.01);
                            break;
                        case 2:
                            cbl_wsrjTSJEbili = new Decimal(0.001);
                            break;
                        case 3:
                            cbl_wsrjTSJEbili = CommonFunctions.ToDecimal(byBilIntValue);
                            break;
                    }
                    // The type and the type-3 rate for '单价' insurance deductions are both read
                    // from the cbl_wsrjTSJE cell. Types 1 and 2 give 0.01 and 0.001, and any other
                    // type leaves 0.
                    int cbl_wsrjTypeType = CommonFunctions.ToInt(ds.Tables[0].Rows[0]["cbl_wsrjTSJE"].ToString());
                    string cbl_wsrjTypeValue = ds.Tables[0].Rows[0]["cbl_wsrjTSJE"].ToString();
                    decimal cbl_wsrjTypeBL = new Decimal(0);
                    switch (cbl_wsrjTypeType)
                    {
                        case 1:
                            cbl_wsrjTypeBL = new Decimal(0.01);
                            break;
                        case 2:
                            cbl_wsrjTypeBL = new Decimal(0.001);
                            break;
                        case 3:
                            cbl_wsrjTypeBL = ETRIMP_Common.CommonFunctions.ToDecimal(cbl_wsrjTypeValue);
                            break;
                    }
                    // The rate for '单价' zf additions uses the same mapping, again reading the type
                    // and the value from one cell, cbl_wsbjTSJE.
                    int cbl_wsbjTypeType = CommonFunctions.ToInt(ds.Tables[0].Rows[0]["cbl_wsbjTSJE"].ToString());
                    string cbl_wsbjTypeValue = ds.Tables[0].Rows[0]["cbl_wsbjTSJE"].ToString();
                    decimal cbl_wsbjTypeBL = 0;
                    switch (cbl_wsbjTypeType)
                    {
                        case 1:
                            cbl_wsbjTypeBL = new Decimal(0.01);
                            break;
                        case 2:
                            cbl_wsbjTypeBL = new Decimal(0.001);
                            break;
                        case 3:
                            cbl_wsbjTypeBL = ETRIMP_Common.CommonFunctions.ToDecimal(cbl_wsbjTypeValue);
                            break;
                    }
                    if (isCbl)
                    {
                        // Pass one computes one net amount per declaration. Rows without bgd_no or
                        // cj_type are skipped and the rest are grouped by bgd_no. Only the first
                        // row of each group is evaluated before the break below.
                        foreach (var data in custom.AsEnumerable().Where(i => i.bgd_no != null && i.cj_type != null)
                           .GroupBy(i => i.bgd_no)
                           .Select(k => new {
                               Value = k.Key,
                               varOut = k
                           })
                       )
                        {
                            foreach (var i in data.varOut)
                            {
                                decimal yb_amtSub = 0;
                                decimal yb_amtSub_yf = 0.0M, yb_amtSub_bf = 0.0M, yb_amtSub_zf = 0.0M;
                                // Only fees of type '费用(按比率)' are deducted here, and each is taken
                                // whole: sum_yb_amt × fee / sum_yb_amt equals the fee when the sum
                                // is non-zero. The fee is then converted from its own rate to
                                // yb_hl. Example: yf 50 at yf_hl 650 with yb_hl 700 gives 50 × 650
                                // / 700 ≈ 46.43.
                                switch (i.cj_type)
                                {
                                    case "代理出口CIF":
                                        if (i.yf_type == "费用(按比率)")
                                        {
                                            yb_amtSub_yf = i.sum_yb_amt != 0 ? i.sum_yb_amt * (i.yf / i.sum_yb_amt) : 0.0M;
                                            yb_amtSub_yf = i.yb_hl != 0 ? yb_amtSub_yf * (i.yf_hl / i.yb_hl) : 0.0M;
                                        }
                                        if (i.bf_type == "费用(按比率)")
                                        {
                                            yb_amtSub_bf = i.sum_yb_amt != 0 ? i.sum_yb_amt * (i.bf / i.sum_yb_amt) : 0.0M;
                                            yb_amtSub_bf = i.yb_hl != 0 ? yb_amtSub_bf * (i.bf_hl / i.yb_hl) : 0.0M;
                                        }
                                        if (i.zf_type == "费用(按比率)")
                                        {
                                            yb_amtSub_zf = i.sum_yb_amt != 0 ? i.sum_yb_amt * (i.zf / i.sum_yb_amt) : 0.0M;
                                            yb_amtSub_zf = i.yb_hl != 0 ? yb_amtSub_zf * (i.zf_hl / i.yb_hl) : 0.0M;
                                        }
                                        break;
                                    case "代理出口FOB":
                                        if (i.yf_type == "费用(按比率)")
                                        {
                                            yb_amtSub_yf = i.sum_yb_amt != 0 ? i.sum_yb_amt * (i.yf / i.sum_yb_amt) : 0.0M;
                                            yb_amtSub_yf = i.yb_hl != 0 ? yb_amtSub_yf * (i.yf_hl / i.yb_hl) : 0.0M;
                                        }
                                        yb_amtSub_bf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                    case "贸易方式为进料加工的出口CIF":
                                        if (i.bf_type == "费用(按比率)")
                                        {
                                            yb_amtSub_bf = i.sum_yb_amt != 0 ? i.sum_yb_amt * (i.bf / i.sum_yb_amt) : 0.0M;
                                            yb_amtSub_bf = i.yb_hl != 0 ? yb_amtSub_bf * i.bf_hl / i.yb_hl : 0.0M;
                                        }
                                        yb_amtSub_yf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                    default:
                                        yb_amtSub_yf = 0.0M;
                                        yb_amtSub_bf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                }
                                // Net is total minus freight minus insurance plus zf. Example:
                                // sum_yb_amt 1000 with yf 50 and bf 5 at equal rates and no zf
                                // gives 945.
                                yb_amtSub = i.sum_yb_amt - yb_amtSub_yf - yb_amtSub_bf + yb_amtSub_zf;
                                // When wecommit_by_itself is true, a percentage of the total
                                // replaces or caps the net. With br_isPcntByFew the smaller of
                                // total × pct and the net is kept (1000 × 0.9 = 900 beats 945);
                                // otherwise total × pct is used outright.
                                if (isCkqrByBrbt)
                                {
                                    if (isByIntFew)
                                    {
                                        yb_amtSub = Math.Min(i.sum_yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt), yb_amtSub);

                                    }
                                    else
                                    {

                                        yb_amtSub = i.sum_yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt);
                                    }
                                    // The snap check sets the amount to total × pct when the
                                    // amount lies within (1 − pct) of it, measured relative to the
                                    // amount. It needs byPcntType 2 and br_isPcntByFew off, and
                                    // the non-zero test guards the division.
                                    if (byPcntType == 2 && !isByIntFew && yb_amtSub != 0 &&
                                        Math.Abs((yb_amtSub - i.sum_yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt)) / yb_amtSub) <=
                                        (1 - ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt)))
                                    {
                                        yb_amtSub = i.sum_yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt);
                                    }
                                }
                                // The result goes to bg_ybje on every row with that bgd_no,
                                // including rows that were filtered out above for a null cj_type.
                                custom.Where(n => n.bgd_no == i.bgd_no).ToList().ForEach(p =>
                                {
                                    p.bg_ybje = yb_amtSub;
                                });
                                // Leaving after the first row means later rows of the same
                                // declaration never affect bg_ybje.
                                break;
                            }
                        }
                    }
                    // Pass two works per line, grouped by ht_no and cmcode, so that a group's last
                    // agency line can absorb the rounding remainder. GroupBy buffers every row
                    // when enumeration starts, so clearing ht_no inside the loop does not change
                    // the groups.
                    foreach (var data1 in custom.AsEnumerable()
                       .GroupBy(i => new { hth = i.ht_no, spcode = i.cmcode })
                       .Select(k => new {
                           varOut = k
                       })
                    )
                    {
                        // num counts the agency lines seen so far in the group and is compared
                        // with countNum. ybamt_qd sums the rounded amounts of all earlier lines in
                        // the group, agency or not.
                        int num = 0;
                        decimal ybamt_qd = 0.0M;
                        foreach (var j in data1.varOut)
                        {
                            decimal AmtSub = 0;
                            decimal yb_amtSub_yf = 0.0M, yb_amtSub_bf = 0.0M, yb_amtSub_zf = 0.0M;

                            // Only the two '非代理或不报关' types skip the block and keep yb_amt as is.
                            // Any other cj_type, including null, enters it and falls to the
                            // default case with zero fees, but still gets the percentage rule.
                            AmtSub = j.yb_amt;

                            if (isCbl && j.cj_type != "非代理或不报关出口CIF" && j.cj_type != "非代理或不报关出口FOB")
                            {
                                num++;
                                // For agency types each fee is apportioned to this line by its
                                // type. '单价' is yb_amt × fee × the configured rate, and '数量' is
                                // yf_qnt × yf converted by yf_hl / yb_hl. '费用(按比率)' is the line's
                                // share yb_amt / sum_yb_amt of the fee, converted the same way;
                                // for example, yb_amt 400 of sum_yb_amt 1000 with yf 50 at equal
                                // rates gives 20.
                                switch (j.cj_type)
                                {
                                    case "代理出口CIF":
                                        // ToString is called on each fee type, so yf_type, bf_type
                                        // and zf_type must all be non-null on '代理出口CIF' lines. FOB
                                        // lines need yf_type, and the '贸易方式为进料加工的出口CIF' case needs
                                        // bf_type.
                                        switch (j.yf_type.ToString())
                                        {
                                            case "单价":
                                                yb_amtSub_yf = j.yb_amt * j.yf * cbl_wsrjTSJEbili;
                                                break;
                                            case "数量":
                                                yb_amtSub_yf = j.yf_qnt * j.yf;
                                                yb_amtSub_yf = j.yb_hl != 0 ? yb_amtSub_yf * (j.yf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            case "费用(按比率)":
                                                yb_amtSub_yf = j.sum_yb_amt != 0 ? j.yb_amt * (j.yf / j.sum_yb_amt) : 0.0M;
                                                yb_amtSub_yf = j.yb_hl != 0 ? yb_amtSub_yf * (j.yf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            default:
                                                yb_amtSub_yf = 0.0M;
                                                break;
                                        }
                                        switch (j.bf_type.ToString())
                                        {
                                            case "单价":
                                                yb_amtSub_bf = j.yb_amt * j.bf * cbl_wsrjTypeBL;
                                                break;
                                            case "费用(按比率)":
                                                yb_amtSub_bf = j.sum_yb_amt != 0 ? j.yb_amt * (j.bf / j.sum_yb_amt) : 0.0M;
                                                yb_amtSub_bf = j.yb_hl != 0 ? yb_amtSub_bf * (j.bf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            default:
                                                yb_amtSub_bf = 0.0M;
                                                break;
                                        }
                                        switch (j.zf_type.ToString())
                                        {
                                            case "单价":
                                                yb_amtSub_zf = j.yb_amt * j.zf * cbl_wsbjTypeBL;
                                                break;
                                            case "费用(按比率)":
                                                yb_amtSub_zf = j.sum_yb_amt != 0 ? j.yb_amt * (j.zf / j.sum_yb_amt) : 0.0M;
                                                yb_amtSub_zf = j.yb_hl != 0 ? yb_amtSub_zf * (j.zf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            default:
                                                yb_amtSub_zf = 0.0M;
                                                break;
                                        }
                                        break;
                                    case "代理出口FOB":
                                        switch (j.yf_type.ToString())
                                        {
                                            case "单价":
                                                yb_amtSub_yf = j.yb_amt * j.yf * cbl_wsrjTSJEbili;
                                                break;
                                            case "数量":
                                                yb_amtSub_yf = j.yf_qnt * j.yf;
                                                yb_amtSub_yf = j.yb_hl != 0 ? yb_amtSub_yf * (j.yf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            case "费用(按比率)":
                                                yb_amtSub_yf = j.sum_yb_amt != 0 ? j.yb_amt * (j.yf / j.sum_yb_amt) : 0.0M;
                                                yb_amtSub_yf = j.yb_hl != 0 ? yb_amtSub_yf * (j.yf_hl / j.yb_hl) : 0.0M;
                                                break;
                                            default:
                                                yb_amtSub_yf = 0.0M;
                                                break;
                                        }
                                        yb_amtSub_bf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                    case "贸易方式为进料加工的出口CIF":
                                        switch (j.bf_type.ToString())
                                        {
                                            case "单价":
                                                yb_amtSub_bf = j.yb_amt * j.bf * cbl_wsrjTypeBL;
                                                break;
                                            case "费用(按比率)":
                                                yb_amtSub_bf = j.sum_yb_amt != 0 ? j.yb_amt * (j.bf / j.sum_yb_amt) : 0.0M;
                                                yb_amtSub_bf = j.yb_hl != 0 ? yb_amtSub_bf * j.bf_hl / j.yb_hl : 0.0M;
                                                break;
                                            default:
                                                yb_amtSub_bf = 0.0M;
                                                break;
                                        }
                                        yb_amtSub_yf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                    default:
                                        yb_amtSub_yf = 0.0M;
                                        yb_amtSub_bf = 0.0M;
                                        yb_amtSub_zf = 0.0M;
                                        break;
                                }
                                // On the group's last agency line (num reaching countNum), freight
                                // and insurance may both be ratio-based with zf empty or
                                // ratio-based. In that case the amount is sum_fob_yb_amt minus
                                // what earlier lines already took, so the rounded lines add up to
                                // that total. Example: 1000 over three lines after 333.33 and
                                // 333.33 leaves 333.34.
                                if (num == j.countNum && j.yf_type == "费用(按比率)" && j.bf_type == "费用(按比率)")
                                {
                                    if ((string.IsNullOrEmpty(j.zf_type)) || (j.zf_type == "费用(按比率)"))
                                    {
                                        AmtSub = (j.sum_fob_yb_amt - ybamt_qd);
                                    }
                                    else
                                    {
                                        AmtSub = (j.yb_amt - yb_amtSub_yf - yb_amtSub_bf + yb_amtSub_zf);
                                    }
                                }
                                else
                                {
                                    AmtSub = (j.yb_amt - yb_amtSub_yf - yb_amtSub_bf + yb_amtSub_zf);
                                }
                                // This is the same percentage rule as pass one, applied against
                                // this line's yb_amt. It runs after the remainder step, so it can
                                // override that value.
                                if (isCkqrByBrbt)
                                {
                                    if (isByIntFew)
                                    {
                                        AmtSub = Math.Min(j.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt), AmtSub);

                                    }
                                    else
                                    {

                                        AmtSub = j.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt);
                                    }
                                    if (byPcntType == 2 && !isByIntFew && AmtSub != 0 &&
                                        Math.Abs((AmtSub - j.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt)) / AmtSub) <=
                                        (1 - ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt)))
                                    {
                                        AmtSub = j.yb_amt * ETRIMP_Common.CommonFunctions.ToDecimal(strByPcnt);
                                    }

                                }
                            }

                            // Exchange rates are per 100 units. The rounded amount × yb_hl / 100
                            // gives rmb_amt, and rmb_amt / usd_hl × 100 gives usd_amt, or 0 when
                            // usd_hl is 0. Example: 100.00 at yb_hl 710.00 gives 710.00, and with
                            // usd_hl 710.00 that is 100.00.
                            decimal tsrmb = j.yb_hl;
                            decimal tsbfb = j.usd_hl;
                            AmtSub = Math.Round(AmtSub, 2, MidpointRounding.AwayFromZero);
                            // The rounded value is added here so the remainder step subtracts
                            // exactly what was stored on earlier lines.
                            ybamt_qd += AmtSub;
                            decimal tyssamt = AmtSub * tsrmb / 100;
                            tyssamt = Math.Round(tyssamt, 2, MidpointRounding.AwayFromZero);
                            decimal tyusd = tsbfb != 0 ? tyssamt / tsbfb * 100 : 0.0M;
                            // bgd joins bgd_no and spxh with an underscore, with spxh padded to
                            // two digits. spxh must be non-null for PadLeft.
                            j.bgd = j.bgd_no + "_" + j.spxh.PadLeft(2, '0');
                            // yb_amt is overwritten with the net amount, so the gross value is no
                            // longer on the object afterwards.
                            j.yb_amt = Math.Round(AmtSub, 2, MidpointRounding.AwayFromZero);
                            j.rmb_amt = Math.Round(tyssamt, 2, MidpointRounding.AwayFromZero);
                            j.usd_amt = Math.Round(tyusd, 2, MidpointRounding.AwayFromZero);
                            j.qnt = j.fd_qnt;
                            j.bicode = j.yb_bz;
                            j.ht_no = "";
                            j.tz_cmcode = j.cmcode;
                            j.tz_cmname = j.cmname;
                        }
                    }
                }
                #endregion
            }
            #endregion
            #region 外发加工
            else
            {
                // Builds the IN list for z_deqckmx from every fd_billno, turning null into an
                // empty string and doubling single quotes. The leading comma is removed, and an
                // empty list becomes '' so the SQL stays well formed.
                StringBuilder strwherecondi = new StringBuilder();
                var belStrs = custom.Select(q => q.fd_billno).ToList();
                belStrs.ForEach(b =>
                {
                    strwherecondi.Append(",'" + (b ?? string.Empty).Replace("'", "''") + "'");
                });
                if (strwherecondi.Length > 0)
                {
                    strwherecondi.Remove(0, 1);
                }
                else
                {
                    strwherecondi.Append("''");
                }
                // deqckmx supplies hwlxcode and hwlxname per gdh, read through the
                // DeqInterMyDB_ConnStr connection.
                var deqckmx = dataCheckLogic.QueryTable<deqckmx_info>("DeqInterMyDB_ConnStr", string.Format(@"select distinct gdh, hwlxcode, hwlxname from z_deqckmx where gdh in ({0} ) ", strwherecondi.ToString()));
                foreach (var c in custom)
                {
                    // This uses the same per-100 conversion as the other branch, but yb_amt is
                    // kept as given and is not reduced by fees.
                    decimal rmbvalue = c.yb_amt * c.yb_hl / 100;
                    rmbvalue = Math.Round(rmbvalue, 2, MidpointRounding.AwayFromZero);
                    decimal usdvalue = c.usd_hl != 0 ? rmbvalue / c.usd_hl * 100 : 0.0M;
                    // Here bgd is bgd_no followed directly by spxh padded to three digits, unlike
                    // the two-digit underscored form in the other branch.
                    c.bgd = c.bgd_no + c.spxh.PadLeft(3, '0');
                    c.rmb_amt = rmbvalue; 
                    c.usd_amt = Math.Round(usdvalue, 2, MidpointRounding.AwayFromZero);
                    c.qnt = c.fd_qnt;
                    c.bicode = c.yb_bz;
                    c.ht_no = "";
                    c.tz_cmcode = c.cmcode;
                    c.tz_cmname = c.cmname;
                    // First throws if a line's fd_billno has no matching gdh in the result, so
                    // each bill number must be present in z_deqckmx.
                    if (deqckmx != null && belStrs.Count > 0)
                    {
                        c.ywlxcode = deqckmx.First(i => i.gdh == c.fd_billno).hwlxcode;
                        c.ywlx = deqckmx.First(i => i.gdh == c.fd_billno).hwlxname;
                    }
                }
            }
            #endregion
            #region 退税商品 hs版本
            // The commodity list covers the codets range of the input, passing the latest date
            // first and the earliest second. Max and Min throw on an empty list.
            string Stax = custom.Max(c => c.codets).ToString("yyyy-MM-dd");
            commodityCodes = dataCheckLogic.GetTableCmcodeInfo<CommodityCode>(Stax, custom.Min(c => c.codets).ToString("yyyy-MM-dd") );
            #endregion

            // Adjustments are fetched for DateOfIssue, which is passed as a comma-prefixed
            // argument string.
            adjustmentCommodityCodes = dataCheckLogic.SelectTableList<AdjustmentCommodityCode>("sp_customsmgr_adjustment_cmcode_select", string.Format(@",{0}", DateOfIssue));
            // Lines whose cmcode matches an orgCode take aftCode and aftName as tz_cmcode and
            // tz_cmname when aftCode is non-empty. If several adjustments match one line, the last
            // one processed wins.
            var joinResults = from e in custom
                              join m in adjustmentCommodityCodes on e.cmcode equals m.orgCode
                              where m != null
                              select new { queryResult = e, m.aftCode, m.aftName };
            foreach (var joinResult in joinResults)
            {
                if (!string.IsNullOrEmpty(joinResult.aftCode))
                {
                    joinResult.queryResult.tz_cmcode = joinResult.aftCode;
                    joinResult.queryResult.tz_cmname = joinResult.aftName;
                }
            }
            // This runs after the adjustment step. For lines whose cmcode is in commodityCodes,
            // tz_cmname is reset to the commodity name while an adjusted tz_cmcode stays; unit and
            // rates are copied over, and unmatched lines keep their old values.
            var query = from queryResult in custom
                        join product in commodityCodes
                        on queryResult.cmcode equals product.cmcode
                        where product != null
                        select new { queryResult, product.cmname, cmunit = product.unit_1, product.cmcode, zssl = product.taxRebate, product.tsl };

            foreach (var points in query)
            {
                points.queryResult.cmname = points.cmname;
                points.queryResult.tz_cmname = points.cmname;
                points.queryResult.cmunit = points.cmunit;
                points.queryResult.fd_unit = points.cmunit;
                points.queryResult.zssl = points.zssl;
                points.queryResult.tsl = points.tsl;
                // ztsce is rmb_amt × (zssl − tsl) / 100 and ts_amt is rmb_amt × tsl / 100, each
                // rounded to 2 places. Example: rmb_amt 1000 with zssl 13 and tsl 9 gives 40.00
                // and 90.00.
                points.queryResult.ztsce = Math.Round(points.queryResult.rmb_amt * (CommonFunctions.ToDecimal(points.zssl) - points.tsl) / 100, 2, MidpointRounding.AwayFromZero);
                points.queryResult.ts_amt = Math.Round(points.queryResult.rmb_amt * points.tsl / 100, 2, MidpointRounding.AwayFromZero);
            }
        }
        #endregion

        /// <summary>
        /// Pivots key/value parameter rows into one row with a string column per distinct par_key,
        /// so values can be read by name. A repeated key keeps the later row's value, and an empty
        /// source yields a table with no columns and one empty row.
        /// </summary>
        private static DataTable ToParamRow(DataTable source)
        {
            DataTable result = new DataTable();
            foreach (DataRow r in source.Rows)
            {
                string key = r["par_key"].ToString();
                if (!result.Columns.Contains(key))
                {
                    result.Columns.Add(key, typeof(string));
                }
            }
            DataRow row = result.NewRow();
            foreach (DataRow r in source.Rows)
            {
                // Storing par_value in a string column keeps DBNull as DBNull, which reads back as
                // an empty string through ToString.
                row[r["par_key"].ToString()] = r["par_value"];
            }
            result.Rows.Add(row);
            return result;
        }
    }
}
