/*
 * Builds two rows of a summary table for one filing period: a first row from figures queried out
 * of the database, and a second row from the supplied results dictionary. The first pass reads
 * goods-export, labour-cost, prior-filing and project figures through the query helpers. It
 * combines them into the num1–num48 working values, applies caps taken from results, then splits
 * two amounts between paired columns. The row is written as an insert keyed by the period and the
 * prior year. A second pass reloads the stored row for the same keys and overwrites most working
 * values with results minus that row, or the raw results values when nothing comes back. It
 * inserts that as a row keyed by the period and its own year, and returns true; any exception is
 * printed and yields false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;


using ETRIMP_Common;
using EvmeBex;
using DradaZo;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {

        /// <summary>
        /// Takes the period as a digit string and a dictionary of named totals that supplies caps
        /// and the second row's figures. Every results key read below must exist: indexing a
        /// missing key throws KeyNotFoundException, which the catch turns into a false return.
        /// </summary>
        public bool GenerateTshzFbData(string sb_ym,Dictionary<string,decimal> results)
        {
            // One try covers the whole run, so a bad period, a missing results key or a failing
            // query returns false instead of throwing to the caller.
            try 
            {
                // The period must be non-empty and all digits, because it is concatenated straight
                // into SQL and sliced below. A value shorter than six digits passes this check but
                // throws at Substring and ends in the catch.
                if (string.IsNullOrEmpty(sb_ym) || !sb_ym.All(char.IsDigit)) return false;
                // Del_tshz_fb is called for the period before anything is computed or inserted.
                Del_tshz_fb(""+sb_ym+"");
                // Dyear comes from tshz_sbym filtered on year(laterdate), and is only passed on to
                // Get_tshz_sbym further down.
                string Dyear = Get_MaxColumnValue("tshz_sbym", "Dsource", "year(laterdate)=" + sb_ym + "");
                // The prior year is the first four digits minus one, so "202405" gives yb_ym
                // "2023".
                string yb_ym = (ETRIMP_Common.CommonFunctions.ToInt(sb_ym.Substring(0, 4)) - 1).ToString();
                
                // Both prior-filing amounts default to zero, and they stay zero when the
                // prior-filing load below is skipped or returns no rows.
                decimal shengbao_xsed = 0;
                decimal shengbao_xsse = 0;
                // Same lookup as Dyear with an extra laterdate bound on the first four digits; the
                // result keys the prior-filing query.
                string shengbao_ym = Get_MaxColumnValue("tshz_sbym", "Dsource", "year(laterdate)=" + sb_ym + " and laterdate < " + sb_ym.Substring(0, 4) + "");
                // Characters 5–6 are the month. For "202401" the month is 1, the prior-filing load
                // is skipped, and num25 and num26 later start from zero. For "202405" the month is
                // 5 and the load runs.
                if (ETRIMP_Common.CommonFunctions.ToInt(sb_ym.Substring(4, 2)) > 1)
                {
                    // Only the first row of the returned table is read; any further rows are
                    // ignored.
                    DataSet yb_Dss=Get_tshz_fb(shengbao_ym, yb_ym);
                    try
                    {
                        if (yb_Dss != null && yb_Dss.Tables.Count > 0 && yb_Dss.Tables[0].Rows.Count > 0)
                        {
                            shengbao_xsed = ETRIMP_Common.CommonFunctions.ToDecimal(yb_Dss.Tables[0].Rows[0]["xsed"].ToString());
                            shengbao_xsse = ETRIMP_Common.CommonFunctions.ToDecimal(yb_Dss.Tables[0].Rows[0]["xsse"].ToString());

                        }
                    }
                    finally
                    {
                        // Every dataset in this method is disposed in a finally block, so it is
                        // released even when a column read throws.
                        if (yb_Dss != null) yb_Dss.Dispose();
                    }

                }

                // These working values all start at zero. The first insert writes many of them
                // still at zero; the second pass assigns nearly all of them from results.
                decimal num1 = 0;
                decimal num2 = 0;
                decimal num3 = 0;
                decimal num4 = 0;
                decimal num5 = 0;
                decimal num6 = 0;
                decimal num7 = 0;
                decimal num8 = 0;
                decimal num9 = 0;
                decimal num10 = 0;
                decimal num11 = 0;
                decimal num12 = 0;
                decimal num13 = 0;
                decimal num14 = 0;
                decimal num15 = 0;
                decimal num16 = 0;
                decimal num17 = 0;
                decimal num18 = 0;
                decimal num19 = 0;
                decimal num20 = 0;
                decimal num21 = 0;
                decimal num22 = 0;
                decimal num23 = 0;
                decimal num24 = 0;
                decimal num25 = 0;
                decimal num26 = 0;
                decimal num27 = 0;
                decimal num28 = 0;
                decimal num29 = 0;
                decimal num30 = 0;
                decimal num31 = 0;
                decimal num32 = 0;
                decimal num33 = 0;
                decimal num34 = 0;
                decimal num35 = 0;
                decimal num36 = 0;
                decimal num37 = 0;
                decimal num38 = 0;
                decimal num39 = 0;
                decimal num40 = 0;
                decimal num41 = 0;
                decimal num42 = 0;
                decimal num43 = 0;
                decimal num44 = 0;
                decimal num45 = 0;
                num1 = 0;
                num2 = 0;
                // Goods-export figures for the period and the prior year: jx, bq and sr fill
                // num29, num30 and num31, and they stay zero when no row is returned.
                DataSet hwck1_Dss=Get_tshz_hwck1("" + sb_ym + "", "" + yb_ym + "");
                try
                {
                    if (hwck1_Dss != null && hwck1_Dss.Tables.Count > 0 && hwck1_Dss.Tables[0].Rows.Count > 0)
                    {
                        num29 = ETRIMP_Common.CommonFunctions.ToDecimal(hwck1_Dss.Tables[0].Rows[0]["jx"].ToString());
                        num30 = ETRIMP_Common.CommonFunctions.ToDecimal(hwck1_Dss.Tables[0].Rows[0]["bq"].ToString());
                        num31 = ETRIMP_Common.CommonFunctions.ToDecimal(hwck1_Dss.Tables[0].Rows[0]["sr"].ToString());
                    }
                }
                finally
                {
                    if (hwck1_Dss != null) hwck1_Dss.Dispose();
                }
                // num6 repeats the bq figure. num8, num7 and num22 are set to zero here and are
                // written as zero in the first row.
                num6 = num30;
                num8 = 0;
                num7 = 0;
                num22 = 0;
                // Only the sr column of this query is used; it becomes num32.
                DataSet hwck4_Dss=Get_tshz_hwck4("" + sb_ym + "", "" + yb_ym + "");
                try
                {
                    if (hwck4_Dss != null && hwck4_Dss.Tables.Count > 0 && hwck4_Dss.Tables[0].Rows.Count > 0)
                    {
                        num32 = ETRIMP_Common.CommonFunctions.ToDecimal(hwck4_Dss.Tables[0].Rows[0]["sr"].ToString());
                    }
                }
                finally
                {
                    if (hwck4_Dss != null) hwck4_Dss.Dispose();
                }

                // Intermediate sums used only inside the labour-cost block below. They stay zero
                // if that query returns no row.
                decimal num46 = 0;
                decimal num47 = 0;
                decimal num48 = 0;
                DataSet sbym_Dss=Get_tshz_sbym(Dyear);
                try
                {
                    if (sbym_Dss != null && sbym_Dss.Tables.Count > 0 && sbym_Dss.Tables[0].Rows.Count > 0)
                    {
                        ETRIMP_Common.CommonFunctions.ToDecimal(sbym_Dss.Tables[0].Rows[0]["TMZS_FB_BNNLNKC"].ToString());
                    }
                }
                finally
                {
                    if (sbym_Dss!=  null) sbym_Dss.Dispose();
                }

                // The labour-cost query is called with the period and an extra condition string
                // built from the prior year.
                DataSet lwzc = Sel_lw_info(""+sb_ym+"", @" and Ssmonth between year(" + yb_ym + "'");
                try
                {
                    if (lwzc != null && lwzc.Tables.Count != 0 && lwzc.Tables[0].Rows.Count != 0)
                    {
                        // num33–num38 each collect three columns in rotation. num33 gets
                        // Gzjj+Zfyj+Zzjsysndf, num34 gets Zbjj+zbjjf+Qtssxmf, num35 gets
                        // Cbf+glryrjgzze+Jcylf, num36 gets Yfze+sylrjcbl+Syjfeif, num37 gets
                        // Grsds+bgclf+Cyrszhf, and num38 gets Sjsj+gkdgdf+Wjdgdf. Reordering these
                        // lines changes which total a column feeds.
                        num33 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Gzjj"].ToString());
                        num34 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Zbjj"].ToString());
                        num35 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Cbf"].ToString());
                        num36 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Yfze"].ToString());
                        num37 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Grsds"].ToString());
                        num38 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Sjsj"].ToString());
                        num33 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Zfyj"].ToString());
                        num34 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["zbjjf"].ToString());
                        num35 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["glryrjgzze"].ToString());
                        num36 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["sylrjcbl"].ToString());
                        num37 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["bgclf"].ToString());
                        num38 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["gkdgdf"].ToString());
                        num33 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Zzjsysndf"].ToString());
                        num34 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Qtssxmf"].ToString());
                        num35 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Jcylf"].ToString());
                        num36 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Syjfeif"].ToString());
                        num37 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Cyrszhf"].ToString());
                        num38 += ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Wjdgdf"].ToString());
                        // num46, num47 and num48 are pair sums. num47 minus num48 is the base from
                        // which num41, num39 and num40 are carved in turn below.
                        num46 = ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["zbjjf"].ToString()) + ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Qtssxmf"].ToString());
                        num47 = ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Qy_lwf"].ToString()) + ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Jc_lwf"].ToString());
                        num48 = ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["glryrjgzze"].ToString()) + ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Jcylf"].ToString());
                        // num41 takes the num47−num48 surplus, capped by rldx_shch and floored at
                        // zero. With num47=100, num48=30 and rldx_shch=50, this gives
                        // min(70,50)=50.
                        num41 = num47 - num48;
                        num41 = System.Math.Min(num41, results["rldx_shch"]);
                        num41 = num41 > 0 ? num41 : 0;
                        // num39 is what remains after num41. Continuing the example, 100−30−50=20,
                        // and a negative remainder is floored to 0.
                        num39 = num47 - num48 - num41;
                        num39 = num39 > 0 ? num39 : 0;
                        // num40 takes num46 minus num48 and the provisional num39, floored at
                        // zero, then capped by TMZS_FB_BNNLNKC. With num46=80 it is 80−30−20=30
                        // before the cap. Because it uses num39 before the next adjustment, these
                        // lines must stay in this order.
                        num40 = num46 - num48 - num39;
                        num40 = num40 > 0 ? num40 : 0;
                        num40 = System.Math.Min(num40, results["TMZS_FB_BNNLNKC"]);
                        // num39 is then raised by Zbjj and lowered by Cbf, and capped by
                        // jyyf_bqes. This step has no zero floor, so a large Cbf can leave it
                        // negative.
                        num39 = num39 + ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Zbjj"].ToString()) - ETRIMP_Common.CommonFunctions.ToDecimal(lwzc.Tables[0].Rows[0]["Cbf"].ToString());
                        num39 = System.Math.Min(num39, results["jyyf_bqes"]);
                    }
                }
                finally
                {
                    if (lwzc != null) lwzc.Dispose();
                }

                // Goods-export and labour figures are combined into the first row's main totals.
                // For example, num4 is bq plus num34 minus num35.
                num3 = num29 + num33;
                num4 = num30 + num34 - num35;
                num5 = num31 + num37;
                num10 = num32 + num38;
                // Project figures for the period: qy_gzsj fills num12 and xm_gzsk fills num11.
                // Both stay zero without a row.
                DataSet gzsj_Dss=Get_tshz_jljg("" + sb_ym + "", "" + yb_ym + "");
                try
                {
                    if (gzsj_Dss!= null && gzsj_Dss.Tables.Count > 0 && gzsj_Dss.Tables[0].Rows.Count > 0)
                    {
                        num12 = ETRIMP_Common.CommonFunctions.ToDecimal(gzsj_Dss.Tables[0].Rows[0]["qy_gzsj"].ToString());
                        num11 = ETRIMP_Common.CommonFunctions.ToDecimal(gzsj_Dss.Tables[0].Rows[0]["xm_gzsk"].ToString());
                    }
                }
                finally
                {
                    if (gzsj_Dss != null) gzsj_Dss.Dispose();
                }

                // num23 is num5 less jybs_tshz_jzhgzc and num12, floored at zero and capped by
                // ldwq_tshz_qzblf. With num5=100, a deduction of 30 and num12=20, it is 50 before
                // the cap.
                num23 = (num5 - results["jybs_tshz_jzhgzc"] - num12 > 0) ? (num5 - results["jybs_tshz_jzhgzc"] - num12) : 0;
                num23 = System.Math.Min(num23, results["ldwq_tshz_qzblf"]);
                // num24 uses the same pattern on num10: it subtracts jybs_tshz_fjzhgzc and num11,
                // floors at zero and caps at jybs_tshz_jbkl.
                num24 = num10 - results["jybs_tshz_fjzhgzc"] - num11 > 0 ? num10 - results["jybs_tshz_fjzhgzc"] - num11 : 0;
                num24 = System.Math.Min(num24, results["jybs_tshz_jbkl"]);
                // Prior-filing amounts are added onto this period's figures. When the month is 1
                // or no prior row exists, num25 equals num4 and num26 equals num23.
                num25 = shengbao_xsed + num4;
                num26 = shengbao_xsse + num23;
                // Starts as "qy". Each of the two queries below replaces it whenever it returns
                // non-null, so the second query's answer wins when both return values.
                string wb_qylx = "qy";
                object obj = dataOperate.GetDataScalar("select qylxid from drp_entpbaseinfo where delflag=0");
                if (obj != null) wb_qylx = obj.ToString();
                obj = dataOperate.GetDataScalar("Select Top 1 qylx from drp_entpbaseinfo where delflag=0");
                if (obj != null) wb_qylx = obj.ToString();
                // Chooses how much of num24 goes to num27. "qy" and "gs" cap num27 at jyyf_bndrzj.
                // "gr" zeroes both num24 and num27. "gt" zeroes only num27. Any other value leaves
                // num27 at its initial zero.
                switch (wb_qylx)
                {
                    case "qy":
                        num27 = System.Math.Min(num24, results["jyyf_bndrzj"]);
                        break;
                    case "gs":
                        num27 = System.Math.Min(num24, results["jyyf_bndrzj"]);
                        break;
                    case "gr":
                        num24 = 0;
                        num27 = 0;
                        break;

                    case "gt":
                        num27 = 0;
                        break;

                }
                // num28 is the part of num24 that did not go to num27. Under "gr" both are zero,
                // so num28 is zero too.
                num28 = num24 - num27;

                // num27 and num28 are each split between a pair of columns by the share
                // num38/num10, rounded to 15 places away from zero. With num27=100, num38=30 and
                // num10=120, the share is 0.25, so num42=25 and later num43=75.
                if (num10 > 0)
                {
                    if (num38 >= 0 && num32 >= 0)
                    {
                        num42 = num27 * System.Math.Round(num38 / num10, 15, MidpointRounding.AwayFromZero);
                        num44 = num28 * System.Math.Round(num38 / num10, 15, MidpointRounding.AwayFromZero);
                    }
                    else if (num38 < 0)
                    {
                        num42 = 0;
                        num44 = 0;
                    }
                    else
                    {
                        // With num38 non-negative but num32 negative, the whole amount goes to
                        // num42 and num44, and num43 and num45 come out zero.
                        num42 = num27;
                        num44 = num28;
                    }
                }
                else
                {
                    // A zero or negative num10 avoids the division and sends everything to num43
                    // and num45.
                    num42 = 0;
                    num44 = 0;
                }
                // The second column of each pair is always the remainder, so num42+num43 equals
                // num27 and num44+num45 equals num28.
                num43 = num27 - num42;
                num45 = num28 - num44;
                // At most one cap applies per pair. When num42 exceeds tmmlnkc_styqmgm, it is
                // clipped and num43 absorbs the excess; otherwise num43 is checked against
                // tmmlnkc_qyqmgm and num42 absorbs. Either way the pair still sums to num27.
                if (num42 > results["tmmlnkc_styqmgm"])
                {
                    num42 = results["tmmlnkc_styqmgm"];
                    num43 = num27 - num42;
                }
                else if (num43 > results["tmmlnkc_qyqmgm"])
                {
                    num43 = results["tmmlnkc_qyqmgm"];
                    num42 = num27 - num43;
                }

                // Same capping rule for the num28 pair, using tmmlnkc_styqmgeb and
                // tmmlnkc_qyqmgeb.
                if (num44 > results["tmmlnkc_styqmgeb"])
                {
                    num44 = results["tmmlnkc_styqmgeb"];
                    num45 = num28 - num44;
                }
                else if (num45 > results["tmmlnkc_qyqmgeb"])
                {
                    num45 = results["tmmlnkc_qyqmgeb"];
                    num44 = num28 - num45;
                }
                // The batch is a delete followed by an insert without a column list, so the value
                // order must match the table's column order. Each value passes through
                // Check_Numeric, and 0 is written whenever that returns true. A new Guid
                // identifies the row, and sb_ym and yb_ym follow it as the row's keys.
                StringBuilder upd_sql = new StringBuilder();
                upd_sql.Append("delete from tshz_fb where DCODE='';");
                upd_sql.Append("insert into tshz_fb select '" + Guid.NewGuid().ToString() + "','" + sb_ym + "','" + yb_ym + "'," + (Check_Numeric(num29, "") ? 0 : num29) + "," + (Check_Numeric(num33, "") ? 0 : num33) + "," + (Check_Numeric(num3, "") ? 0 : num3) + "," + (Check_Numeric(num30, "") ? 0 : num30) + "," + (Check_Numeric(num34, "") ? 0 : num34) + "," + (Check_Numeric(num30 + num34, "") ? 0 : num30 + num34) + "," + (Check_Numeric(num35, "") ? 0 : num35) + "," + (Check_Numeric(num4, "") ? 0 : num4) + "," + (Check_Numeric(num25, "") ? 0 : num25) + "," + (Check_Numeric(num13, "") ? 0 : num13) + "," + (Check_Numeric(num8, "") ? 0 : num8) + "," + (Check_Numeric(num6, "") ? 0 : num6) + "," + (Check_Numeric(num40, "") ? 0 : num40) + "," + (Check_Numeric(num39, "") ? 0 : num39) + "," + (Check_Numeric(num7, "") ? 0 : num7) + "," + (Check_Numeric(num41, "") ? 0 : num41) + "," + (Check_Numeric(num22, "") ? 0 : num22) + "," + (Check_Numeric(num9, "") ? 0 : num9) + "," + (Check_Numeric(num6 + num7, "") ? 0 : num6 + num7) + "," + (Check_Numeric(num39 + num41, "") ? 0 : num39 + num41) + "," + (Check_Numeric(num6 + num7 + num39 + num41, "") ? 0 : num6 + num7 + num39 + num41) + "," + (Check_Numeric(num1, "") ? 0 : num1) + "," + (Check_Numeric(num2, "") ? 0 : num2) + "," + (Check_Numeric(num3 + num1, "") ? 0 : num3 + num1) + "," + (Check_Numeric(num4 + num2, "") ? 0 : num4 + num2) + "," + (Check_Numeric(num15, "") ? 0 : num15) + "," + (Check_Numeric(num31, "") ? 0 : num31) + "," + (Check_Numeric(num37, "") ? 0 : num37) + "," + (Check_Numeric(num5, "") ? 0 : num5) + "," + (Check_Numeric(num16, "") ? 0 : num16) + "," + (Check_Numeric(num12, "") ? 0 : num12) + "," + (Check_Numeric(num23, "") ? 0 : num23) + "," + (Check_Numeric(num26, "") ? 0 : num26) + "," + (Check_Numeric(num14, "") ? 0 : num14) + "," + (Check_Numeric(num18, "") ? 0 : num18) + "," + (Check_Numeric(num32, "") ? 0 : num32) + "," + (Check_Numeric(num38, "") ? 0 : num38) + "," + (Check_Numeric(num10, "") ? 0 : num10) + "," + (Check_Numeric(num17, "") ? 0 : num17) + "," + (Check_Numeric(num11, "") ? 0 : num11) + "," + (Check_Numeric(num24, "") ? 0 : num24) + "," + (Check_Numeric(num19, "") ? 0 : num19) + "," + (Check_Numeric(num20, "") ? 0 : num20) + "," + (Check_Numeric(num21, "") ? 0 : num21) + "," + (Check_Numeric(num43, "") ? 0 : num43) + "," + (Check_Numeric(num42, "") ? 0 : num42) + "," + (Check_Numeric(num27, "") ? 0 : num27) + "," + (Check_Numeric(num45, "") ? 0 : num45) + "," + (Check_Numeric(num44, "") ? 0 : num44) + "," + (Check_Numeric(num28, "") ? 0 : num28) + "," + ";");
                // The batch carries its own commit and is executed here, before the second row is
                // built.
                upd_sql.Append(" commit; ");
                dataOperate.ExecuteSql(upd_sql.ToString());

                // The stored row for the same period and prior-year keys is read back. Each value
                // is then recomputed as a results figure minus that row's column of the same name.
                DataSet lastfb_Dss = Get_tshz_fb("" + sb_ym + "", "" + yb_ym + "");
                try
                {
                    if (lastfb_Dss != null && lastfb_Dss.Tables.Count > 0 && lastfb_Dss.Tables[0].Rows.Count > 0)
                    {
                        // Each results key is paired with a column of the same name in the stored
                        // row. Adding a column means adding it both here and in the no-row branch
                        // below.
                        num29 = results["xianxinprefix"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["xianxinprefix"].ToString());
                        num33 = results["xianjinprefix"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["xianjinprefix"].ToString());
                        num3 = results["jyyf_wzzc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_wzzc"].ToString());
                        num30 = results["jyyf_sy"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_sy"].ToString());
                        num34 = results["jyyf_clf"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_clf"].ToString());
                        num35 = results["jyyf_wtgzcb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_wtgzcb"].ToString());
                        num4 = results["jyyf_clfb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_clfb"].ToString());
                        num25 = results["xsed"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["xsed"].ToString());
                        // num13 combines jyyf_clfb, jyxj_gdzc and the shared setting zzsxselj,
                        // minus the stored zjgfxmje column, so this value also depends on the
                        // current GlobalSystemParam state.
                        num13 = results["jyyf_clfb"] - ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.zzsxselj + results["jyxj_gdzc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["zjgfxmje"].ToString());
                        num8 = results["jyxj_xjchye"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyxj_xjchye"].ToString());
                        num6 = results["TMZS_FB_BNLJJCY"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["TMZS_FB_BNLJJCY"].ToString());
                        num40 = results["TMZS_FB_BNNLNKC"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["TMZS_FB_BNNLNKC"].ToString());
                        num39 = results["jyyf_bqes"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_bqes"].ToString());
                        num7 = results["TMZS_FB_BNLJYL"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["TMZS_FB_BNLJYL"].ToString());
                        num41 = results["rldx_shch"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["rldx_shch"].ToString());
                        num22 = results["jyyf_gzsj_qy"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_gzsj_qy"].ToString());
                        num9 = results["jyyf_bndgzsj_jcy"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_bndgzsj_jcy"].ToString());
                        num1 = results["ldwq_kc_ycn"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["ldwq_kc_ycn"].ToString());
                        num2 = results["aqttsr_srzj"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["aqttsr_srzj"].ToString());
                        num15 = results["aqttsr_other"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["aqttsr_other"].ToString());
                        num31 = results["jyyf_gdz_jzb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_gdz_jzb"].ToString());
                        num37 = results["jyyf_gdz_jzc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_gdz_jzc"].ToString());
                        num5 = results["TMZS_FB_BNLJFJZCKC"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["TMZS_FB_BNLJFJZCKC"].ToString());
                        num16 = results["jybs_tshz_jzhgzc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jybs_tshz_jzhgzc"].ToString());
                        num12 = results["jyyf_fwcb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_fwcb"].ToString());
                        num23 = results["ldwq_tshz_qzblf"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["ldwq_tshz_qzblf"].ToString());
                        num26 = results["xsse"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["xsse"].ToString());
                        // num14 uses ldwq_tshz_qzblf minus the shared setting zzsbddklj plus
                        // jyyf_bnslzj, and is compared against the stored jbkl column rather than
                        // a column of the same name.
                        num14 = results["ldwq_tshz_qzblf"] - ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.zzsbddklj + results["jyyf_bnslzj"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jbkl"].ToString());
                        num18 = results["jyyf_grdk"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_grdk"].ToString());
                        num32 = results["jyyf_fnjjzj_zb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_fnjjzj_zb"].ToString());
                        num38 = results["jyyf_fwwz"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_fwwz"].ToString());
                        num10 = results["sgltzje"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["sgltzje"].ToString());
                        num17 = results["jybs_tshz_fjzhgzc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jybs_tshz_fjzhgzc"].ToString());
                        num11 = results["jyyf_tshdk_jg"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_tshdk_jg"].ToString());
                        num24 = results["jybs_tshz_jbkl"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jybs_tshz_jbkl"].ToString());
                        num19 = results["jyyf_tshdk_wsbc"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_tshdk_wsbc"].ToString());
                        // num20 takes its current figure from the shared setting qmldse instead of
                        // results, and compares it with the stored jyyf_fwjz_jz column.
                        num20 = ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.qmldse - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_fwjz_jz"].ToString());
                        num21 = results["jyyf_bndrzj"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["jyyf_bndrzj"].ToString());
                        num43 = results["tmmlnkc_qyqmgm"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["tmmlnkc_qyqmgm"].ToString());
                        num42 = results["tmmlnkc_styqmgm"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["tmmlnkc_styqmgm"].ToString());
                        num27 = results["tsdwtshfx_bnnlnkc_xssy"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["tsdwtshfx_bnnlnkc_xssy"].ToString());
                        num45 = results["tmmlnkc_qyqmgeb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["tmmlnkc_qyqmgeb"].ToString());
                        num44 = results["tmmlnkc_styqmgeb"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["tmmlnkc_styqmgeb"].ToString());
                        num28 = results["spnzsrsk_xjchye"] - ETRIMP_Common.CommonFunctions.ToDecimal(lastfb_Dss.Tables[0].Rows[0]["spnzsrsk_xjchye"].ToString());

                    }
                    else
                    {
                        // With no stored row, every value is taken from results as it is, so the
                        // second row carries full amounts rather than differences. The three
                        // formula-based values (num13, num14, num20) keep their shared-setting
                        // terms.
                        num29 = results["xianxinprefix"];
                        num33 = results["xianjinprefix"];
                        num3 = results["jyyf_wzzc"];
                        num30 = results["jyyf_sy"];
                        num34 = results["jyyf_clf"];
                        num35 = results["jyyf_wtgzcb"];
                        num4 = results["jyyf_clfb"];
                        num25 = results["xsed"];
                        num13 = results["jyyf_clfb"] - ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.zzsxselj + results["jyxj_gdzc"];
                        num8 = results["jyxj_xjchye"];
                        num6 = results["TMZS_FB_BNLJJCY"];
                        num40 = results["TMZS_FB_BNNLNKC"];
                        num39 = results["jyyf_bqes"];
                        num7 = results["TMZS_FB_BNLJYL"];
                        num41 = results["rldx_shch"];
                        num22 = results["jyyf_gzsj_qy"];
                        num9 = results["jyyf_bndgzsj_jcy"];
                        num1 = results["ldwq_kc_ycn"];
                        num2 = results["aqttsr_srzj"];
                        num15 = results["aqttsr_other"];
                        num31 = results["jyyf_gdz_jzb"];
                        num37 = results["jyyf_gdz_jzc"];
                        num5 = results["TMZS_FB_BNLJFJZCKC"];
                        num16 = results["jybs_tshz_jzhgzc"];
                        num12 = results["jyyf_fwcb"];
                        num23 = results["ldwq_tshz_qzblf"];
                        num26 = results["xsse"];
                        num14 = results["ldwq_tshz_qzblf"] - ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.zzsbddklj + results["jyyf_bnslzj"];
                        num18 = results["jyyf_grdk"];
                        num32 = results["jyyf_fnjjzj_zb"];
                        num38 = results["jyyf_fwwz"];
                        num10 = results["sgltzje"];
                        num17 = results["jybs_tshz_fjzhgzc"];
                        num11 = results["jyyf_tshdk_jg"];
                        num24 = results["jybs_tshz_jbkl"];
                        num19 = results["jyyf_tshdk_wsbc"];
                        num20 = ETRIMP_Common.GlobalSystemParam.CommonTshzCalEntiy.qmldse;
                        num21 = results["jyyf_bndrzj"];
                        num43 = results["tmmlnkc_qyqmgm"];
                        num42 = results["tmmlnkc_styqmgm"];
                        num27 = results["tsdwtshfx_bnnlnkc_xssy"];
                        num45 = results["tmmlnkc_qyqmgeb"];
                        num44 = results["tmmlnkc_styqmgeb"];
                        num28 = results["spnzsrsk_xjchye"];
                    }
                }
                finally
                {
                    if (lastfb_Dss != null) lastfb_Dss.Dispose();
                }

                // The second row's second key becomes the period's own four-digit year, for
                // example "2024" for "202405", instead of the prior year.
                yb_ym = sb_ym.Substring(0, 4);
                upd_sql.Clear();
                upd_sql.Append("delete from tshz_fb where DCODE='';");
                // Same column order and the same Check_Numeric substitution as the first insert.
                // Only the working values and the second key differ.
                upd_sql.Append("insert into tshz_fb select '" + Guid.NewGuid().ToString() + "','" + sb_ym + "','" + yb_ym + "'," + (Check_Numeric(num29, "") ? 0 : num29) + "," + (Check_Numeric(num33, "") ? 0 : num33) + "," + (Check_Numeric(num3, "") ? 0 : num3) + "," + (Check_Numeric(num30, "") ? 0 : num30) + "," + (Check_Numeric(num34, "") ? 0 : num34) + "," + (Check_Numeric(num30 + num34, "") ? 0 : num30 + num34) + "," + (Check_Numeric(num35, "") ? 0 : num35) + "," + (Check_Numeric(num4, "") ? 0 : num4) + "," + (Check_Numeric(num25, "") ? 0 : num25) + "," + (Check_Numeric(num13, "") ? 0 : num13) + "," + (Check_Numeric(num8, "") ? 0 : num8) + "," + (Check_Numeric(num6, "") ? 0 : num6) + "," + (Check_Numeric(num40, "") ? 0 : num40) + "," + (Check_Numeric(num39, "") ? 0 : num39) + "," + (Check_Numeric(num7, "") ? 0 : num7) + "," + (Check_Numeric(num41, "") ? 0 : num41) + "," + (Check_Numeric(num22, "") ? 0 : num22) + "," + (Check_Numeric(num9, "") ? 0 : num9) + "," + (Check_Numeric(num6 + num7, "") ? 0 : num6 + num7) + "," + (Check_Numeric(num39 + num41, "") ? 0 : num39 + num41) + "," + (Check_Numeric(num6 + num7 + num39 + num41, "") ? 0 : num6 + num7 + num39 + num41) + "," + (Check_Numeric(num1, "") ? 0 : num1) + "," + (Check_Numeric(num2, "") ? 0 : num2) + "," + (Check_Numeric(num3 + num1, "") ? 0 : num3 + num1) + "," + (Check_Numeric(num4 + num2, "") ? 0 : num4 + num2) + "," + (Check_Numeric(num15, "") ? 0 : num15) + "," + (Check_Numeric(num31, "") ? 0 : num31) + "," + (Check_Numeric(num37, "") ? 0 : num37) + "," + (Check_Numeric(num5, "") ? 0 : num5) + "," + (Check_Numeric(num16, "") ? 0 : num16) + "," + (Check_Numeric(num12, "") ? 0 : num12) + "," + (Check_Numeric(num23, "") ? 0 : num23) + "," + (Check_Numeric(num26, "") ? 0 : num26) + "," + (Check_Numeric(num14, "") ? 0 : num14) + "," + (Check_Numeric(num18, "") ? 0 : num18) + "," + (Check_Numeric(num32, "") ? 0 : num32) + "," + (Check_Numeric(num38, "") ? 0 : num38) + "," + (Check_Numeric(num10, "") ? 0 : num10) + "," + (Check_Numeric(num17, "") ? 0 : num17) + "," + (Check_Numeric(num11, "") ? 0 : num11) + "," + (Check_Numeric(num24, "") ? 0 : num24) + "," + (Check_Numeric(num19, "") ? 0 : num19) + "," + (Check_Numeric(num20, "") ? 0 : num20) + "," + (Check_Numeric(num21, "") ? 0 : num21) + "," + (Check_Numeric(num43, "") ? 0 : num43) + "," + (Check_Numeric(num42, "") ? 0 : num42) + "," + (Check_Numeric(num27, "") ? 0 : num27) + "," + (Check_Numeric(num45, "") ? 0 : num45) + "," + (Check_Numeric(num44, "") ? 0 : num44) + "," + (Check_Numeric(num28, "") ? 0 : num28) + "," + ";");
                upd_sql.Append(" commit; ");
                dataOperate.ExecuteSql(upd_sql.ToString());

                // true is returned only after both batches have been executed without an
                // exception.
                return true;

                }
                catch (Exception e)
                {
                   // The exception text goes to the console only; callers see just false and
                   // cannot tell which step failed.
                   Console.WriteLine (e.ToString());
                   return false;
                }
        }
    }
}
