/*
 * Recomputes the export amounts of customs declaration detail records in place, driven by one
 * configuration row read from sys_config_parameter. It first derives a header-level adjusted
 * amount for each szq group and writes it to jd_yb_amt of every record in that group. It then
 * walks the records grouped by hwid, deducting freight and insurance from each line's yb_amt and
 * adding miscellaneous charges back, and rewrites yb_amt, rmb_amt, usd_amt, ztsce and ts_amt from
 * the result. Finally it reads commodity code tables to overwrite tz_cmcode and tz_cmname from
 * per-sbym code adjustments and to replace zssl and tsl. That last stage depends on rmb_amt and
 * the default tz_cmcode written by the per-line stage, so the order of the stages matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using EvmeBex;
using Entities;
using System.Runtime.CompilerServices;
using System.Data;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using DetailEntities;
namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// 导入结核正数调整
        /// </summary>
        /// <param name="custom"></param>
        /// <param name="sbym"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dtbgddatetohwckadd_sc(IList<CustomsDeclarationForExportDataConfirms> custom, string sbym)
        {
            // Every setting is read from Rows[0] of the first table, so the configuration row must
            // exist; with no row the indexer throws before any record is touched. The using block
            // disposes the DataSet when the method returns.
            using (DataSet ds_sysconfig = commonDataOperate.QueryData("select * from sys_config_parameter where sys_config_paracode = 'HwdycycodyydypzBIzhengZHAOzhengGAIe'"))
            {
                bool Msysconfigvalue1 = true;//开始调整开关
                bool Msysconfigvalue2 = false;//是否开启金额调整上限值
                // TryParse leaves the flag false when the column text is not a boolean, for
                // example an empty string, so a missing value turns the cap off.
                bool.TryParse(ds_sysconfig.Tables[0].Rows[0]["sys_config_paracheck"].ToString(), out Msysconfigvalue2);
                bool Msysconfigvalue3 = false;//仅调整不超过指定上限值开关
                bool.TryParse(ds_sysconfig.Tables[0].Rows[0]["sys_config_paracheck1"].ToString(), out Msysconfigvalue3);
                string Msysconfigvalue4 = "1";//金额调整上限值
                // An empty paravalue keeps the ratio at "1", under which the cap amount equals the
                // unadjusted amount.
                if(!string.IsNullOrEmpty(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue"].ToString()))
                {
                    Msysconfigvalue4 = ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue"].ToString();
                }
                int Msysconfigvalue5 = CommonFunctions.ToInt(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue1"].ToString());//舍入方式 1直接舍入 2保留三位小数为0 3指定值向上舍入
                string Msysconfigvalue6 = ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue2"].ToString();//舍入方式指定值
                bool Msysconfigvalue7 = false;
                decimal msdflxdata = 0;
                bool.TryParse(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue4"].ToString(), out Msysconfigvalue7);
                // msdfl becomes 2 only when the ratio text is exactly "0.95"; text such as "0.950"
                // is a different string and gives 1.
                int msdfl = Msysconfigvalue4 == "0.95" ? 2 : 1;
                switch (Msysconfigvalue5)
                {
                    case 1:
                        msdflxdata = 0.01M;
                        break;
                    case 2:
                        msdflxdata = 0.001M;
                        break;
                    case 3:
                        msdflxdata = CommonFunctions.ToDecimal(Msysconfigvalue6);
                        break;
                }
                int Msysconfigvalue9 = CommonFunctions.ToInt(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue5"].ToString());//运费分摊方式
                string Msysconfigvalue10 = ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue6"].ToString();//运费分摊方式指定值
                // Freight, insurance and miscellaneous settings each map to a factor used when the
                // matching charge type is "1": mode 1 gives 0.01, mode 2 gives 0.001, mode 3 takes
                // the configured value, and any other mode leaves 0, which makes that percentage
                // charge zero.
                decimal mmsyshdata1 = 0;
                switch (Msysconfigvalue9)
                {
                    case 1:
                        mmsyshdata1 = 0.01M;
                        break;
                    case 2:
                        mmsyshdata1 = 0.001M;
                        break;
                    case 3:
                        mmsyshdata1 = CommonFunctions.ToDecimal(Msysconfigvalue10);
                        break;
                }
                int Msysconfigvalue11 = CommonFunctions.ToInt(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue7"].ToString());//保费分摊方式
                string Msysconfigvalue12 = ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue8"].ToString();//保费分摊方式指定值
                decimal mmsyshdata2 = 0;
                switch (Msysconfigvalue11)
                {
                    case 1:
                        mmsyshdata2 = 0.01M;
                        break;
                    case 2:
                        mmsyshdata2 = 0.001M;
                        break;
                    case 3:
                        mmsyshdata2 = CommonFunctions.ToDecimal(Msysconfigvalue12);
                        break;
                }
                int Msysconfigvalue13 = CommonFunctions.ToInt(ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue9"].ToString());//杂费分摊方式
                string Msysconfigvalue14 = ds_sysconfig.Tables[0].Rows[0]["sys_config_paravalue10"].ToString();//杂费分摊方式指定值
                decimal mmsyshdata3 = 0;
                switch (Msysconfigvalue13)
                {
                    case 1:
                        mmsyshdata3 = 0.01M;
                        break;
                    case 2:
                        mmsyshdata3 = 0.001M;
                        break;
                    case 3:
                        mmsyshdata3 = CommonFunctions.ToDecimal(Msysconfigvalue14);
                        break;
                }


                if (Msysconfigvalue1)
                {
                    // Records with cj_type "3" are left out of this grouping by szq text, but
                    // jd_yb_amt is later written to every record of a matching szq, those
                    // included.
                    var queryssex = from dt in custom.AsEnumerable().Where(a => a.cj_type != "3")
                                    group dt by (dt.szq).ToString() into dt2
                                    select new
                                    {
                                        szq = dt2.Key,
                                        g = dt2
                                    };
                    foreach (var row in queryssex)
                    {
                        // Only the first record of each szq group is used: the break after the
                        // assignment leaves this loop, so the header totals (sum_yb_amt, yf, bf,
                        // zf and their rates) are read from that record alone.
                        foreach (var dt1 in row.g)
                        {
                            decimal m_yb_amt = 0;
                            decimal ybamt1 = 0;
                            decimal ybamt2 = 0;
                            decimal ybamt3 = 0;
                            // cj_type selects which charges apply: "1" deducts freight and
                            // insurance and adds miscellaneous charges, "2" deducts freight only,
                            // and any other value yields no adjustment.
                            switch (dt1.cj_type)
                            {
                                case "1":
                                    if (dt1.yf_type == "2")
                                    {
                                        // For charge type "2" the charge is a lump sum: sum_yb_amt
                                        // * (yf / sum_yb_amt) equals yf whenever sum_yb_amt is
                                        // nonzero, and the next line converts it into the goods
                                        // currency by yf_hl / yb_hl. Example: yf 50 at yf_hl 650
                                        // with yb_hl 700 gives 50 * 650 / 700 = 46.428...
                                        ybamt1 = dt1.sum_yb_amt != 0 ? dt1.sum_yb_amt * (dt1.yf / dt1.sum_yb_amt) : 0;
                                        ybamt1 = dt1.yb_hl != 0 ? ybamt1 * (dt1.yf_hl / dt1.yb_hl) : 0;
                                    }
                                    if (dt1.bf_type == "2")
                                    {
                                        ybamt2 = dt1.sum_yb_amt != 0 ? dt1.sum_yb_amt * (dt1.bf / dt1.sum_yb_amt) : 0;
                                        ybamt2 = dt1.yb_hl != 0 ? ybamt2 * (dt1.bf_hl / dt1.yb_hl) : 0;
                                    }
                                    if (dt1.zf_type == "2")
                                    {
                                        ybamt3 = dt1.sum_yb_amt != 0 ? dt1.sum_yb_amt * (dt1.zf / dt1.sum_yb_amt) : 0;
                                        ybamt3 = dt1.yb_hl != 0 ? ybamt3 * (dt1.zf_hl / dt1.yb_hl) : 0;
                                    }
                                    break;
                                case "2":
                                    if (dt1.yf_type == "2")
                                    {
                                        ybamt1 = dt1.sum_yb_amt != 0 ? dt1.sum_yb_amt * (dt1.yf / dt1.sum_yb_amt) : 0;
                                        ybamt1 = dt1.yb_hl != 0 ? ybamt1 * (dt1.yf_hl / dt1.yb_hl) : 0;
                                    }
                                    ybamt2 = 0;
                                    ybamt3 = 0;
                                    break;
                                case "3":
                                    if (dt1.bf_type == "2")
                                    {
                                        ybamt2 = dt1.sum_yb_amt != 0 ? dt1.sum_yb_amt * (dt1.bf / dt1.sum_yb_amt) : 0;
                                        ybamt2 = dt1.yb_hl != 0 ? ybamt2 * dt1.bf_hl / dt1.yb_hl : 0;
                                    }
                                    ybamt1 = 0;
                                    ybamt3 = 0;
                                    break;
                                default:
                                    ybamt1 = 0;
                                    ybamt2 = 0;
                                    ybamt3 = 0;
                                    break;
                            }
                            // Freight and insurance are subtracted and miscellaneous charges are
                            // added back. Example: sum_yb_amt 1000, converted freight 50,
                            // insurance 10, miscellaneous 5 gives 1000 - 50 - 10 + 5 = 945.
                            m_yb_amt = dt1.sum_yb_amt - ybamt1 - ybamt2 + ybamt3;
                            // With the cap on, paracheck1 chooses between keeping the smaller of
                            // the adjusted amount and sum_yb_amt times the ratio, or replacing the
                            // adjusted amount outright by that product. Example with ratio 0.95:
                            // min(950, 945) keeps 945, while the second mode gives 950.
                            if (Msysconfigvalue2)
                            {
                                if (Msysconfigvalue3)
                                {
                                    m_yb_amt = Math.Min(dt1.sum_yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4), m_yb_amt);
                                }
                                else
                                {
                                    m_yb_amt = dt1.sum_yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4);
                                }
                                if ((msdfl == 2) && (Msysconfigvalue3 == false) && (m_yb_amt != 0) && (Math.Abs((m_yb_amt - dt1.sum_yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4)) / m_yb_amt) <= 1 - CommonFunctions.ToDecimal(Msysconfigvalue4)))
                                {
                                    m_yb_amt = dt1.sum_yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4);
                                }
                            }
                            // The header result goes to every record sharing this szq, not only
                            // those in the filtered group, and is not rounded here.
                            custom.Where(a => a.szq == dt1.szq).ToList().ForEach(io =>
                            {
                                io.jd_yb_amt = m_yb_amt;
                            });
                            break;
                        }
                    }
                }
                // Second pass: records are grouped by hwid as text, and the counters below restart
                // for each group.
                var querysszq2 = from dt in custom
                                 group dt by (dt.hwid).ToString() into dt2
                                 select new
                                 {
                                     hwid = dt2.Key,
                                     g = dt2
                                 };
                foreach (var row in querysszq2)
                {
                    int countNum = 0;//每个货物的申报明细数量
                    // fob_amt sums the rounded yb_amt already assigned to earlier records of this
                    // hwid, cj_type "3" records included, and lets the last line take the
                    // remainder.
                    decimal fob_amt = 0;
                    foreach (var io in row.g)
                    {
                        decimal m_yb_amt = 0;
                        decimal ybamt1 = 0;
                        decimal ybamt2 = 0;
                        decimal ybamt3 = 0;
                        // The default result is the line's own yb_amt; cj_type "3" lines keep it
                        // and only go through rounding and currency conversion below.
                        m_yb_amt = io.yb_amt;
                        if (Msysconfigvalue1)
                        {
                            if (io.cj_type != "3")
                            {
                                // Only non-"3" lines are counted, so io.countNum must equal this
                                // count on the final such line for the remainder rule to fire.
                                countNum += 1;
                                switch (io.cj_type)
                                {
                                    case "1":
                                        // Per-line freight by type: "1" is a percentage, yb_amt *
                                        // yf * factor (yf 2 with factor 0.01 takes 2% of yb_amt);
                                        // "4" is yf_qnt * yf converted by yf_hl / yb_hl; "2"
                                        // spreads the lump sum yf in proportion yb_amt /
                                        // sum_yb_amt, then converts. Example for "2": yb_amt 400
                                        // of a 1000 total with yf 50 and equal rates gets 20.
                                        switch (io.yf_type.ToString())
                                        {
                                            case "1":
                                                ybamt1 = io.yb_amt * io.yf * mmsyshdata1;
                                                break;
                                            case "4":
                                                ybamt1 = io.yf_qnt * io.yf;
                                                ybamt1 = io.yb_hl != 0 ? ybamt1 * (io.yf_hl / io.yb_hl) : 0;
                                                break;
                                            case "2":
                                                ybamt1 = io.sum_yb_amt != 0 ? io.yb_amt * (io.yf / io.sum_yb_amt) : 0;
                                                ybamt1 = io.yb_hl != 0 ? ybamt1 * (io.yf_hl / io.yb_hl) : 0;
                                                break;
                                            default:
                                                ybamt1 = 0;
                                                break;
                                        }
                                        // Insurance follows the same percentage and proportional
                                        // rules with the insurance factor; it has no quantity
                                        // case, so type "4" gives 0.
                                        switch (io.bf_type.ToString())
                                        {
                                            case "1":
                                                ybamt2 = io.yb_amt * io.bf * mmsyshdata2;
                                                break;
                                            case "2":
                                                ybamt2 = io.sum_yb_amt != 0 ? io.yb_amt * (io.bf / io.sum_yb_amt) : 0;
                                                ybamt2 = io.yb_hl != 0 ? ybamt2 * (io.bf_hl / io.yb_hl) : 0;
                                                break;
                                            default:
                                                ybamt2 = 0;
                                                break;
                                        }
                                        // Miscellaneous charges compare zf_type directly and
                                        // follow the same two rules as insurance.
                                        switch (io.zf_type)
                                        {
                                            case "1":
                                                ybamt3 = io.yb_amt * io.zf * mmsyshdata3;
                                                break;
                                            case "2":
                                                ybamt3 = io.sum_yb_amt != 0 ? io.yb_amt * (io.zf / io.sum_yb_amt) : 0;
                                                ybamt3 = io.yb_hl != 0 ? ybamt3 * (io.zf_hl / io.yb_hl) : 0;
                                                break;
                                            default:
                                                ybamt3 = 0;
                                                break;
                                        }
                                        break;
                                    // cj_type "2" keeps only freight and clears the other two
                                    // charges.
                                    case "2":
                                        switch (io.yf_type.ToString())
                                        {
                                            case "1":
                                                ybamt1 = io.yb_amt * io.yf * mmsyshdata1;
                                                break;
                                            case "4":
                                                ybamt1 = io.yf_qnt * io.yf;
                                                ybamt1 = io.yb_hl != 0 ? ybamt1 * (io.yf_hl / io.yb_hl) : 0;
                                                break;
                                            case "2":
                                                ybamt1 = io.sum_yb_amt != 0 ? io.yb_amt * (io.yf / io.sum_yb_amt) : 0;
                                                ybamt1 = io.yb_hl != 0 ? ybamt1 * (io.yf_hl / io.yb_hl) : 0;
                                                break;
                                            default:
                                                ybamt1 = 0;
                                                break;
                                        }
                                        ybamt2 = 0;
                                        ybamt3 = 0;
                                        break;
                                    case "3":
                                        switch (io.bf_type.ToString())
                                        {
                                            case "1":
                                                ybamt2 = io.yb_amt * io.bf * mmsyshdata2;
                                                break;
                                            case "2":
                                                ybamt2 = io.sum_yb_amt != 0 ? io.yb_amt * (io.bf / io.sum_yb_amt) : 0;
                                                ybamt2 = io.yb_hl != 0 ? ybamt2 * io.bf_hl / io.yb_hl : 0;
                                                break;
                                            default:
                                                ybamt2 = 0;
                                                break;
                                        }
                                        ybamt1 = 0;
                                        ybamt3 = 0;
                                        break;
                                    default:
                                        ybamt1 = 0;
                                        ybamt2 = 0;
                                        ybamt3 = 0;
                                        break;
                                }
                                // The last counted line of the goods takes the remainder when
                                // freight and insurance are both lump sums and miscellaneous is a
                                // lump sum or absent, so the rounded amounts of the group add up
                                // to sum_fob_yb_amt unless the cap below replaces it. Example:
                                // sum_fob_yb_amt 1000 with earlier lines rounded to 333.33 and
                                // 333.33 leaves 333.34.
                                if ((countNum == io.countNum) && (io.yf_type == "2") && (io.bf_type == "2"))
                                {
                                    if (string.IsNullOrEmpty(io.zf_type) || (io.zf_type == "2"))
                                    {
                                        m_yb_amt = io.sum_fob_yb_amt - fob_amt;
                                    }
                                    else
                                    {
                                        m_yb_amt = io.yb_amt - ybamt1 - ybamt2 + ybamt3;
                                    }
                                }
                                else
                                {
                                    m_yb_amt = io.yb_amt - ybamt1 - ybamt2 + ybamt3;
                                }
                                // Same cap as the header pass, applied per line against io.yb_amt;
                                // it runs after the remainder rule and can override the remainder.
                                if (Msysconfigvalue2)
                                {
                                    if (Msysconfigvalue3)
                                    {
                                        m_yb_amt = Math.Min(io.yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4), m_yb_amt);
                                    }
                                    else
                                    {
                                        m_yb_amt = io.yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4);
                                    }
                                    if ((msdfl == 2) && (Msysconfigvalue3 == false) && (m_yb_amt != 0) && (Math.Abs((m_yb_amt - io.yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4)) / m_yb_amt) <= 1 - CommonFunctions.ToDecimal(Msysconfigvalue4)))
                                    {
                                        m_yb_amt = io.yb_amt * CommonFunctions.ToDecimal(Msysconfigvalue4);
                                    }
                                }
                            }
                        }
                        // Runs for every record of the group, adjusted or not.
                        decimal us_hl = io.yb_hl;
                        decimal fl_hl = io.usd_hl;
                        // Rounding happens before accumulation so fob_amt matches the stored line
                        // amounts exactly.
                        m_yb_amt = Math.Round(m_yb_amt, 2, MidpointRounding.AwayFromZero);
                        fob_amt += m_yb_amt;
                        // yb_hl and usd_hl act as rates per 100 units. Example: 945.00 at yb_hl
                        // 710.50 gives 6714.225, rounded away from zero to 6714.23; with usd_hl
                        // 700 that is 6714.23 / 700 * 100 = 959.175..., stored as 959.18.
                        decimal m_rmbamt = m_yb_amt * us_hl / 100;
                        m_rmbamt = Math.Round(m_rmbamt, 2, MidpointRounding.AwayFromZero);
                        // A zero usd_hl yields 0 instead of a division by zero.
                        decimal m_temp1 = fl_hl != 0 ? m_rmbamt / fl_hl * 100 : 0;
                        // yb_amt is overwritten in place, so the charge and cap formulas above
                        // read the value the record held before this call.
                        io.yb_amt = Math.Round(m_yb_amt, 2, MidpointRounding.AwayFromZero);
                        io.rmb_amt = Math.Round(m_rmbamt, 2, MidpointRounding.AwayFromZero);
                        // ztsce takes zssl minus tsl and ts_amt takes tsl, both as percentages of
                        // the rounded rmb_amt. Example: 6714.23 with zssl 13 and tsl 9 gives ztsce
                        // 268.57 and ts_amt 604.28.
                        io.ztsce = Math.Round(m_rmbamt * (CommonFunctions.ToDecimal(io.zssl) - io.tsl) / 100, 2, MidpointRounding.AwayFromZero);
                        io.ts_amt = Math.Round(m_rmbamt * io.tsl / 100, 2, MidpointRounding.AwayFromZero);
                        io.usd_amt = Math.Round(m_temp1, 2, MidpointRounding.AwayFromZero);
                        // The adjusted code starts as the original and changes only if a code
                        // adjustment matches below.
                        io.tz_cmcode = io.cmcode;
                        io.tz_cmname = io.cmname;
                    }
                }
                // The date range spans the smallest and largest cdate in custom; Min and Max throw
                // on an empty list, so custom must hold at least one record. The text is a
                // condition with its own order by, passed to QueryData<CommodityCode>.
                List<string> wheresumm1 = new List<string>
                {
                    "zssl>=0 and cdate between '"+custom.Min(a=>a.cdate).ToString("yyyy-MM-dd")+"' and '"+custom.Max(a=>a.cdate).ToString("yyyy-MM-dd")+"' order by savedate desc ,commodityid desc"
                };
                IList<Entities.CommodityCode> tmq1 = commonDataOperate.QueryData<CommodityCode>(wheresumm1[0]);
                //列出所有调整后商品编码
                string sqlStr = "select * from sys_adjustment_commodity_code where 1 =1 ";
                // sbym is null-guarded and its single quotes are doubled before it is embedded in
                // the SQL text.
                sqlStr += string.Format(" and sbym='{0}' ", (sbym ?? string.Empty).Replace("'", "''"));
                IList<AdjustmentCommodityCode> ADJUST_CMODETEMP = commonDataOperate.QueryData<AdjustmentCommodityCode>(sqlStr);
                // The join on cmcode keeps only adjustments whose target code differs from the
                // source; if several adjustments match one record, the one applied last wins.
                var query1 = from dt1 in custom.AsEnumerable()
                             join dt2 in ADJUST_CMODETEMP
                             on dt1.cmcode equals dt2.cmcode
                             where dt1.cmcode != dt2.tocmcode.ToString()
                             select new { dt1, tz_cmcode = dt2.tocmcode.ToString(), tz_cmname = dt2.tocmname.ToString() };
                foreach (var row in query1)
                {
                    // An empty target code leaves the default set in the per-line pass.
                    if (!string.IsNullOrEmpty(row.tz_cmcode))
                    {
                        row.dt1.tz_cmcode = row.tz_cmcode;
                        row.dt1.tz_cmname = row.tz_cmname;
                    }
                }
                // Commodity rows lacking either rate are skipped, so those records keep the ztsce
                // and ts_amt computed from their own rates in the per-line pass.
                var query2 = from dt1 in custom.AsEnumerable()
                             join dt2 in tmq1
                             on dt1.cmcode equals dt2.commoditycode
                             where dt2.zssl != null && dt2.tsl != null
                             select new { dt1, zssl = dt2.zssl, tsl = dt2.tsl };
                foreach (var row in query2)
                {
                    row.dt1.zssl = row.zssl;
                    row.dt1.tsl = row.tsl;
                    // Recomputed from the rmb_amt already rounded in the per-line pass, with the
                    // same formulas as there but the commodity table's rates.
                    row.dt1.ztsce = Math.Round(row.dt1.rmb_amt * (CommonFunctions.ToDecimal(row.zssl) - row.tsl) / 100, 2, MidpointRounding.AwayFromZero);
                    row.dt1.ts_amt = Math.Round(row.dt1.rmb_amt * row.tsl / 100, 2, MidpointRounding.AwayFromZero);
                }
            }
        }
    }
}
