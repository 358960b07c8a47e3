/*
 * Computes the figures of a special declaration summary table for one declaration month and
 * returns them in a dictionary keyed by name. When the call is not a first application, it reads
 * closing balances for the application month and the year-limit month. It then sums current-month
 * data from several queries and from Sel_lw_info and Get_tshz_jljg_1, and derives remaining
 * amounts, a deduction limit and a ratio split from them. GlobalSystemParam.CommonTshzCalEntiy
 * supplies the limit inputs. On a first application every query is skipped and all returned
 * figures are zero, but every key is still present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CryptoUtilities;
using ETRIMP_Common;
using EvmeBex;

namespace DradaZo
{
	/// <summary>
	/// 指标过程数据查询
	/// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 特色申报-申报表主表从计算公式中获取的计算值
        /// </summary>
        /// <param name="m_sb_ym">申报月份</param>
        /// <param name="m_sq_ym">申请月份</param>
        /// <param name="m_empty">是否首次申请</param>
        /// <param name="is_hzjs">是否汇总计算</param>
        /// <param name="m_yearMax_ym">最大月限定的年度申报月份 首次年度7月 非首次当前申报月份</param>
        /// <returns></returns>
        public Dictionary<string, decimal> calcu_tshzb(string m_sb_ym, string m_sq_ym, bool m_empty, bool is_hzjs, string m_yearMax_ym = "")
        {
            // The figures je_1 to je_53 are the numbered amounts of the table. Each starts at
            // zero, so any figure no query fills, and every figure on a first application, is
            // returned as zero.
            decimal je_1 = 0;
            decimal je_2 = 0;
            decimal je_3 = 0;
            decimal je_4 = 0;
            decimal je_5 = 0;
            decimal je_6 = 0;
            decimal je_7 = 0;
            decimal je_8 = 0;
            decimal je_9 = 0;
            decimal je_10 = 0;
            decimal je_11 = 0;
            decimal je_12 = 0;
            decimal je_13 = 0;
            decimal je_14 = 0;
            decimal je_15 = 0;
            decimal je_16 = 0;
            decimal je_17 = 0;
            decimal je_18 = 0;
            decimal je_19 = 0;
            decimal je_20 = 0;
            decimal je_21 = 0;
            decimal je_22 = 0;
            decimal je_23 = 0;
            decimal je_24 = 0;
            decimal je_25 = 0;
            decimal je_26 = 0;
            decimal je_27 = 0;
            decimal je_28 = 0;
            decimal je_29 = 0;
            decimal je_30 = 0;
            decimal je_31 = 0;
            decimal je_32 = 0;
            decimal je_33 = 0;
            decimal je_34 = 0;
            decimal je_35 = 0;
            decimal je_36 = 0;
            decimal je_37 = 0;
            decimal je_38 = 0;
            decimal je_39 = 0;
            decimal je_40 = 0;
            decimal je_41 = 0;
            decimal je_42 = 0;
            decimal je_43 = 0;
            decimal je_44 = 0;
            decimal je_45 = 0;
            decimal je_46 = 0;
            decimal je_47 = 0;
            decimal je_48 = 0;
            decimal je_49 = 0;
            decimal je_50 = 0;
            decimal je_51 = 0;
            decimal je_52 = 0;
            decimal je_53 = 0;

            // All lookups and derivations run only when m_empty is false; otherwise only the
            // closing sums after this block run, on zeros.
            if (!m_empty)
            {
                je_44 = 0;
                je_45 = 0;
                je_24 = 0;
                je_33 = 0;

                // Rows are ordered by ret_id descending and only row 0 is read, so the newest
                // record for the application month supplies the opening figures je_24, je_33 and
                // je_50 and the carried amounts je_10 and je_28. If there is no row, they stay
                // zero.
                String strWhere = " ACCOUNT_YM = '" + EscapeSqlValue(m_sq_ym) + "'  order by ret_id desc ";
                using (DataSet dsResult = dataOperate.Query(strWhere))
                {
                    if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                    {
                        je_24 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMYFHZZSXZZZZZSE"].ToString());
                        je_33 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMYFHQYSDSSDLJE"].ToString());
                        je_50 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMYFHZZSZZZSE"].ToString());
                        je_10 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMZZSZZZSE"].ToString());
                        je_28 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMSDSSDSE"].ToString());
                    }
                }

                // Same newest-record lookup for m_yearMax_ym; its year-level balances je_44 and
                // je_45 are added into je_9 and je_27 further down.
                strWhere = " ACCOUNT_YM = '" + EscapeSqlValue(m_yearMax_ym) + "'  order by ret_id desc ";
                using (DataSet dsResult = dataOperate.Query(strWhere))
                {
                    if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                    {
                        je_44 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMZZS"].ToString());
                        je_45 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["QMQYSDS"].ToString());
                    }
                }

                // Builds a query from DecryptString fragments with the escaped declaration month
                // inserted four times. Its first row must expose Personal_Count and
                // Insurance_Count columns.
                strWhere = CryptoHelpers.DecryptString(399410);
                strWhere += CryptoHelpers.DecryptString(399582);
                strWhere = strWhere + CryptoHelpers.DecryptString(399666) + EscapeSqlValue(m_sb_ym) + CryptoHelpers.DecryptString(399728) + EscapeSqlValue(m_sb_ym) + CryptoHelpers.DecryptString(399940);
                strWhere = strWhere + CryptoHelpers.DecryptString(399954) + EscapeSqlValue(m_sb_ym) + CryptoHelpers.DecryptString(734);
                strWhere += CryptoHelpers.DecryptString(400024);
                strWhere = strWhere + CryptoHelpers.DecryptString(399666) + EscapeSqlValue(m_sb_ym) + CryptoHelpers.DecryptString(400104);
                using (DataSet dsResult = dataOperate.Query(strWhere))
                {
                    if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                    {
                        // Both counts are rounded to two decimals with halves away from zero, so
                        // 1.005 becomes 1.01. They are later added into je_34 and je_25.
                        if (dsResult.Tables[0].Rows[0]["Personal_Count"] != null)
                            je_49 = Math.Round(CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["Personal_Count"].ToString()), 2, MidpointRounding.AwayFromZero);
                        if (dsResult.Tables[0].Rows[0]["Insurance_Count"] != null)
                            je_48 = Math.Round(CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["Insurance_Count"].ToString()), 2, MidpointRounding.AwayFromZero);
                    }
                }

                // je_19 and je_20 stay zero here but still enter je_52 and je_53 at the end.
                je_19 = 0;
                je_20 = 0;
                // Totals the month's rows with status 1, open type 1 and finance type 40.
                // Non-positive PFBZKCHJJE values count as zero, so rows of 100, -30 and 50 give
                // 150.
                strWhere = "Select sum((case when PFBZKCHJJE <= 0 then 0 else PFBZKCHJJE end)) as PFBZKCHJJE,sum(RS9CHQXRS) as RS9CHQXRS,sum(RS10CHQXRS) as RS10CHQXRS from  Prata_Tj_Info c where account_ym ='" + EscapeSqlValue(m_sb_ym) + "' and status ='1' and open_Type='1' and finance_Type='40'";
                using (DataSet dsResult = dataOperate.Query(strWhere))
                {
                    if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                    {
                        je_2 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["PFBZKCHJJE"].ToString());
                        je_5 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["RS9CHQXRS"].ToString());
                        je_21 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["RS10CHQXRS"].ToString());
                    }
                }
                // je_12 copies je_5. je_11, je_16 and je_17 are fixed at zero, but je_16 still
                // enters je_46 and je_51.
                je_12 = je_5;
                je_11 = 0;
                je_16 = 0;
                je_17 = 0;

                // Another newest-first record for the declaration month supplies je_30, which is
                // later combined with je_31 into je_32.
                strWhere = CryptoHelpers.DecryptString(400616) + EscapeSqlValue(m_sb_ym) + "'  order by ret_id desc ";
                using (DataSet dsResult = dataOperate.Query(strWhere))
                {
                    if (dsResult != null && dsResult.Tables.Count > 0 && dsResult.Tables[0].Rows.Count > 0)
                    {
                        je_30 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0][CryptoHelpers.DecryptString(400776)].ToString());
                    }
                }

                decimal hs_UseBzStandard = 0;
                // Sel_lw_info returns one row holding three parallel column groups. Each group is
                // added into je_3, je_6, je_7, je_22 and je_31, so these end as totals over all
                // three groups.
                using (DataSet dsResult = Sel_lw_info(m_sb_ym, ""))
                {
                    if (dsResult != null && dsResult.Tables.Count != 0 && dsResult.Tables[0].Rows.Count != 0)
                    {
                        je_3 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0053"].ToString());
                        je_6 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0013"].ToString());
                        je_7 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0014"].ToString());
                        hs_UseBzStandard += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["tdssjynzzds"].ToString());
                        je_22 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HZZZSZZZS1"].ToString());
                        je_31 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HQYSDSSDS1"].ToString());
                        je_3 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0103"].ToString());
                        je_6 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0054"].ToString());
                        je_7 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0064"].ToString());
                        hs_UseBzStandard += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["tdssjynzzds2"].ToString());
                        je_22 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HZZZSZZZS2"].ToString());
                        je_31 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HQYSDSSDS2"].ToString());
                        je_3 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0143"].ToString());
                        je_6 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0104"].ToString());
                        je_7 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0074"].ToString());
                        hs_UseBzStandard += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["tdssjynzzds3"].ToString());
                        je_22 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HZZZSZZZS3"].ToString());
                        je_31 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["HQYSDSSDS3"].ToString());

                        // je_15 is c_hzzzsykj + c_hqysdsstsc - V17P0064 - V17P0074, capped by the
                        // opening je_50 and floored at zero. For example, 100 + 50 - 20 - 10 = 120
                        // with je_50 = 80 gives 80.
                        je_15 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hzzzsykj"].ToString()) + CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hqysdsstsc"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0064"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0074"].ToString());
                        je_15 = Math.Min(je_50, je_15);
                        je_15 = je_15 > 0 ? je_15 : 0;
                        // je_13 takes the part of that same amount which je_15 did not absorb:
                        // with the numbers above, 120 - 80 = 40. A negative result becomes zero
                        // before the later V17P0013 adjustment.
                        je_13 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hzzzsykj"].ToString()) + CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hqysdsstsc"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0064"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0074"].ToString()) - je_15;
                        je_13 = je_13 > 0 ? je_13 : 0;
                        // The V17P0064 and V17P0074 terms cancel, leaving V17P0054 + V17P0104 -
                        // c_hzzzsykj - c_hqysdsstsc + je_50, floored at zero. For example, 200 +
                        // 30 - 150 + 80 = 160.
                        je_14 = CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0054"].ToString()) + CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0104"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0064"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0074"].ToString()) - (CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hzzzsykj"].ToString()) + CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["c_hqysdsstsc"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0064"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0074"].ToString())) + je_50;
                        je_14 = je_14 > 0 ? je_14 : 0;
                        // The adjustment is added after the floor, so je_13 is negative whenever
                        // V17P0014 exceeds V17P0013 by more than the floored value.
                        je_13 += CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0013"].ToString()) - CommonFunctions.ToDecimal(dsResult.Tables[0].Rows[0]["V17P0014"].ToString());
                    }
                }
                // Month totals: je_4 = je_2 + je_3, je_8 = je_5 + je_6 - je_7, je_23 = je_21 +
                // je_22 and je_32 = je_30 + je_31.
                je_4 = je_2 + je_3;
                je_8 = je_5 + je_6 - je_7;
                je_23 = je_21 + je_22;
                je_32 = je_30 + je_31;

                DataSet dsis_num = null;
                // Get_tshz_jljg_1 supplies je_25 and je_34 from two columns whose names come from
                // DecryptString. The rounded counts from the earlier query are then added to them.
                using (dsis_num = Get_tshz_jljg_1(m_sb_ym, m_sq_ym))
                {
                    if (dsis_num != null && dsis_num.Tables.Count > 0 && dsis_num.Tables[0].Rows.Count > 0)
                    {
                        je_25 = CommonFunctions.ToDecimal(dsis_num.Tables[0].Rows[0][CryptoHelpers.DecryptString(393730)].ToString());
                        je_34 = CommonFunctions.ToDecimal(dsis_num.Tables[0].Rows[0][CryptoHelpers.DecryptString(401460)].ToString());
                    }
                }
                je_25 += je_48;
                je_34 += je_49;
                // je_26 is the positive part of je_23 - je_24 - je_25 and je_29 is the size of its
                // negative part, so at most one of them is nonzero. For example, 500 - 200 - 400 =
                // -100 gives je_26 = 0 and je_29 = 100. je_35 and je_36 split je_32 - je_33 -
                // je_34 the same way.
                je_26 = je_23 - je_24 - je_25 > 0 ? je_23 - je_24 - je_25 : 0;
                je_35 = je_32 - je_33 - je_34 > 0 ? je_32 - je_33 - je_34 : 0;
                // Closing figures add the year-level balances to the month results: je_9 = je_44 +
                // je_8 and je_27 = je_45 + je_26.
                je_9 = je_44 + je_8;
                je_27 = je_45 + je_26;
                je_29 = je_23 - je_24 - je_25 < 0 ? -(je_23 - je_24 - je_25) : 0;
                je_36 = je_32 - je_33 - je_34 < 0 ? -(je_32 - je_33 - je_34) : 0;

                // reportType starts at a DecryptString default. Each scalar query that returns a
                // non-null value overrides it, so the second query wins when both return one.
                string reportType = CryptoHelpers.DecryptString(28696);
                object scalarValue = dataOperate.GetDataScalar(CryptoHelpers.DecryptString(401480));
                if (scalarValue != null)
                {
                    reportType = scalarValue.ToString();
                }
                scalarValue = dataOperate.GetDataScalar(CryptoHelpers.DecryptString(401552));
                if (scalarValue != null)
                {
                    reportType = scalarValue.ToString();
                }

                // When deductValue = je_26 - zzsbddklj + je_28 is non-negative, it is subtracted
                // from qmldse; otherwise qmldse is taken whole. The result is then floored at
                // zero. For example, qmldse 1000, je_26 300, zzsbddklj 100 and je_28 50 give
                // deductValue 250 and je_37 750.
                decimal deductValue = je_26 - GlobalSystemParam.CommonTshzCalEntiy.zzsbddklj + je_28;
                je_37 = deductValue >= 0 ? GlobalSystemParam.CommonTshzCalEntiy.qmldse - deductValue : GlobalSystemParam.CommonTshzCalEntiy.qmldse;
                je_37 = je_37 >= 0 ? je_37 : 0;
                // For the two DecryptString types, je_40 is the smaller of je_35 and je_37. Type 2
                // clears both je_35 and je_40, and type 3 clears je_40 only. Any other value
                // leaves je_40 at its initial zero and je_35 unchanged.
                if (reportType == CryptoHelpers.DecryptString(28696) || reportType == CryptoHelpers.DecryptString(28600))
                {
                    je_40 = Math.Min(je_35, je_37);
                }
                else if (reportType == "2")
                {
                    je_35 = 0;
                    je_40 = 0;
                }
                else if (reportType == "3")
                {
                    je_40 = 0;
                }
                // je_43 is the part of je_35 not covered by je_40; for type 2 both are zero.
                je_43 = je_35 - je_40;

                // je_39 and je_42 are the shares of je_40 and je_43 in the proportion je_31 /
                // je_32, with the ratio rounded to 15 places and each product rounded to 2. For
                // example, je_31 = 30, je_32 = 120 and je_40 = 80 give je_39 = 20. The outer test
                // keeps the division away from a zero divisor.
                if (je_32 > 0)
                {
                    if (je_31 >= 0 && je_30 >= 0)
                    {
                        je_39 = je_40 * Math.Round(je_31 / je_32, 15, MidpointRounding.AwayFromZero);
                        je_42 = je_43 * Math.Round(je_31 / je_32, 15, MidpointRounding.AwayFromZero);
                        je_39 = Math.Round(je_39, 2, MidpointRounding.AwayFromZero);
                        je_42 = Math.Round(je_42, 2, MidpointRounding.AwayFromZero);
                    }
                    else if (je_31 < 0)
                    {
                        // A negative je_31 gives no share, even though je_32 is positive.
                        je_39 = 0;
                        je_42 = 0;
                    }
                    else
                    {
                        // Reached only when je_31 is non-negative and je_30 is negative; the whole
                        // amounts become the shares.
                        je_39 = je_40;
                        je_42 = je_43;
                    }
                }
                else
                {
                    // A zero or negative je_32 gives no share.
                    je_39 = 0;
                    je_42 = 0;
                }
                // The remainders make je_38 + je_39 = je_40 and je_41 + je_42 = je_43.
                je_38 = je_40 - je_39;
                je_41 = je_43 - je_42;
            }

            // These sums run in both cases. je_51 equals je_46 + je_47, and on a first application
            // every input is zero.
            je_46 = je_12 + je_16;
            je_47 = je_13 + je_15;
            je_51 = je_12 + je_16 + je_13 + je_15;
            je_52 = je_4 + je_19;
            je_53 = je_8 + je_20;

            // Keys come mostly from DecryptString, with a few literal column names. Dictionary.Add
            // throws ArgumentException on a duplicate key, so every key must be distinct.
            Dictionary<string, decimal> dic = new Dictionary<string, decimal>();
            dic.Add(CryptoHelpers.DecryptString(401656), je_1);
            dic.Add(CryptoHelpers.DecryptString(396328), je_2);
            dic.Add(CryptoHelpers.DecryptString(396352), je_3);
            dic.Add(CryptoHelpers.DecryptString(72492), je_4);
            dic.Add(CryptoHelpers.DecryptString(396376), je_5);
            dic.Add(CryptoHelpers.DecryptString(396400), je_6);
            // This entry is computed inline as je_5 + je_6 and has no je_ variable of its own.
            dic.Add(CryptoHelpers.DecryptString(47356), je_5 + je_6);
            dic.Add(CryptoHelpers.DecryptString(396424), je_7);
            dic.Add(CryptoHelpers.DecryptString(49276), je_8);
            // The literal keys reuse names of columns read above but hold newly derived closing
            // figures: QMZZS holds je_9 rather than the je_44 read from that column.
            dic.Add("QMZZS", je_9);
            dic.Add(CryptoHelpers.DecryptString(396448), je_10);
            dic.Add(CryptoHelpers.DecryptString(396470), je_11);
            dic.Add(CryptoHelpers.DecryptString(272434), je_12);
            // QMYFHZZSZZZSE returns je_14, while the column of that name was read into je_50.
            dic.Add("QMYFHZZSZZZSE", je_14);
            dic.Add(CryptoHelpers.DecryptString(272482), je_13);
            dic.Add(CryptoHelpers.DecryptString(272458), je_16);
            dic.Add(CryptoHelpers.DecryptString(47680), je_46);
            dic.Add(CryptoHelpers.DecryptString(47640), je_47);
            dic.Add(CryptoHelpers.DecryptString(272504), je_15);
            dic.Add(CryptoHelpers.DecryptString(272682), je_19);
            dic.Add(CryptoHelpers.DecryptString(272808), je_20);
            dic.Add(CryptoHelpers.DecryptString(396516), je_21);
            dic.Add(CryptoHelpers.DecryptString(396536), je_22);
            dic.Add(CryptoHelpers.DecryptString(48128), je_23);
            dic.Add(CryptoHelpers.DecryptString(47942), je_24);
            dic.Add(CryptoHelpers.DecryptString(47182), je_25);
            dic.Add(CryptoHelpers.DecryptString(47202), je_26);
            dic.Add("QMQYSDS", je_27);
            dic.Add(CryptoHelpers.DecryptString(396556), je_28);
            // Likewise, QMYFHZZSXZZZZZSE and QMYFHQYSDSSDLJE return the negative parts je_29 and
            // je_36 rather than the opening je_24 and je_33 read from those columns.
            dic.Add("QMYFHZZSXZZZZZSE", je_29);
            dic.Add(CryptoHelpers.DecryptString(396586), je_30);
            dic.Add(CryptoHelpers.DecryptString(396608), je_31);
            dic.Add(CryptoHelpers.DecryptString(68072), je_32);
            dic.Add(CryptoHelpers.DecryptString(47966), je_33);
            dic.Add(CryptoHelpers.DecryptString(47526), je_34);
            dic.Add(CryptoHelpers.DecryptString(28916), je_35);
            dic.Add("QMYFHQYSDSSDLJE", je_36);
            dic.Add(CryptoHelpers.DecryptString(47418), je_37);
            dic.Add(CryptoHelpers.DecryptString(396630), je_38);
            dic.Add(CryptoHelpers.DecryptString(396648), je_39);
            dic.Add(CryptoHelpers.DecryptString(47260), je_40);
            dic.Add(CryptoHelpers.DecryptString(396666), je_41);
            dic.Add(CryptoHelpers.DecryptString(396684), je_42);
            dic.Add(CryptoHelpers.DecryptString(47482), je_43);
            dic.Add(CryptoHelpers.DecryptString(396702), je_17);
            dic.Add(CryptoHelpers.DecryptString(401678), je_18);
            dic.Add(CryptoHelpers.DecryptString(272542), je_51);
            dic.Add(CryptoHelpers.DecryptString(272706), je_52);
            dic.Add(CryptoHelpers.DecryptString(272832), je_53);
            // The two counts are returned after rounding but before they were added into je_25 and
            // je_34.
            dic.Add("Insurance_Count", je_48);
            dic.Add("Personal_Count", je_49);
            return dic;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside the quoted SQL literal; for
        /// example, a'b becomes a''b. A null value is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
