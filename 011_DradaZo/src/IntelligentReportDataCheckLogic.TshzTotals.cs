/*
 * Computes cumulative report totals for a declaration month and provides the queries that read
 * summary data. FillReportTotals first asks Get_MaxColumnValue for a value tied to sb_ym and its
 * first four characters, then passes that value to Get_tshz_sum. It adds each stored figure from
 * the returned row to the matching current figure in results and writes 27 totals into tshzLj. The
 * other methods each assemble query text from GetResourceString fragments, the month passed
 * through EscapeSqlValue and optional extra text, then run it through QueryTable2 on dataOperate.
 * Every column and key name used in the totals comes from CryptoHelpers.DecryptString by number.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CryptoUtilities;
using ETRIMP_Common;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {

        //申报月份的合计值
        public void FillReportTotals(string sb_ym, Dictionary<string, decimal> tshzLj, Dictionary<string, decimal> results)
        {
            // Every failure is caught here and only logged: a missing key in results, a month
            // shorter than four characters or a key already present in tshzLj. tshzLj then keeps
            // whatever entries were added before the failure.
            try
            {
                // Each sumN becomes one output figure. baseValue1 to baseValue3 come only from the
                // stored row and stay 0 when no row is found.
                decimal sum1 = 0;
                decimal sum2 = 0;
                decimal sum3 = 0;
                decimal sum4 = 0;
                decimal sum5 = 0;
                decimal sum6 = 0;
                decimal sum7 = 0;
                decimal sum8 = 0;
                decimal sum9 = 0;
                decimal sum10 = 0;
                decimal sum11 = 0;
                decimal sum12 = 0;
                decimal sum13 = 0;
                decimal sum14 = 0;
                decimal sum15 = 0;
                decimal sum16 = 0;
                decimal baseValue1 = 0;
                decimal sum17 = 0;
                decimal sum18 = 0;
                decimal sum19 = 0;
                decimal sum20 = 0;
                decimal sum21 = 0;
                decimal sum22 = 0;
                decimal sum23 = 0;
                decimal baseValue2 = 0;
                decimal baseValue3 = 0;
                string parm = CryptoHelpers.DecryptString(290);
                string table = CryptoHelpers.DecryptString(24824);
                // Substring(0, 4) takes the first four characters of sb_ym for the condition, so
                // sb_ym needs at least four characters. The value returned here is the argument to
                // Get_tshz_sum.
                string sb_qc = Get_MaxColumnValue(parm, table, CryptoHelpers.DecryptString(394390) + EscapeSqlValue(sb_ym) + CryptoHelpers.DecryptString(145970) + EscapeSqlValue(sb_ym.Substring(0, 4)) + CryptoHelpers.DecryptString(394410));
                // The DataSet is disposed in the finally block below whether or not reading its
                // row succeeds.
                DataSet ds = Get_tshz_sum(sb_qc);
                try
                {
                    // Only the first row of the first table is read; a null DataSet, no table or
                    // no row all take the else branch.
                    if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        // Cumulative figure = stored value + current value, e.g. a stored 100.00
                        // and a results entry of 25.50 give 125.50. The stored cell is read
                        // through ToString and CommonFunctions.ToDecimal.
                        sum1 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136240)].ToString()) + results[CryptoHelpers.DecryptString(72492)];
                        sum2 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136266)].ToString()) + results[CryptoHelpers.DecryptString(396470)];
                        sum3 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136298)].ToString()) + results[CryptoHelpers.DecryptString(272434)];
                        sum4 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136330)].ToString()) + results[CryptoHelpers.DecryptString(272682)];
                        sum5 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136362)].ToString()) + results[CryptoHelpers.DecryptString(272808)];
                        sum6 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136394)].ToString()) + results[CryptoHelpers.DecryptString(401656)];
                        sum7 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136424)].ToString()) + results[CryptoHelpers.DecryptString(48128)];
                        sum8 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136446)].ToString()) + results[CryptoHelpers.DecryptString(47182)];
                        sum9 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136474)].ToString()) + results[CryptoHelpers.DecryptString(68072)];
                        sum10 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136498)].ToString()) + results[CryptoHelpers.DecryptString(47526)];
                        sum11 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136522)].ToString()) + results[CryptoHelpers.DecryptString(28916)];
                        sum12 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136544)].ToString()) + results[CryptoHelpers.DecryptString(47260)];
                        sum13 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136564)].ToString()) + results[CryptoHelpers.DecryptString(47482)];
                        sum14 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136616)].ToString()) + results[CryptoHelpers.DecryptString(49276)];
                        sum15 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136642)].ToString()) + results[CryptoHelpers.DecryptString(396328)];
                        sum16 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136674)].ToString()) + results[CryptoHelpers.DecryptString(396352)];
                        sum17 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136770)].ToString()) + results[CryptoHelpers.DecryptString(396424)];
                        sum18 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136802)].ToString()) + results[CryptoHelpers.DecryptString(272482)];
                        sum19 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136832)].ToString()) + results[CryptoHelpers.DecryptString(396494)];
                        sum20 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136892)].ToString()) + results[CryptoHelpers.DecryptString(396516)];
                        sum21 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136920)].ToString()) + results[CryptoHelpers.DecryptString(396536)];
                        sum22 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136948)].ToString()) + results[CryptoHelpers.DecryptString(396586)];
                        sum23 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(136978)].ToString()) + results[CryptoHelpers.DecryptString(396608)];
                        // The three base values are read from the stored row alone; their current
                        // amounts are added when tshzLj is filled.
                        baseValue1 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(401702)].ToString());
                        baseValue2 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(401736)].ToString());
                        baseValue3 = CommonFunctions.ToDecimal(row[CryptoHelpers.DecryptString(401780)].ToString());
                    }
                    else
                    {
                        // With no stored row each total is the current figure alone, e.g. 25.50
                        // stays 25.50.
                        sum1 = results[CryptoHelpers.DecryptString(72492)];
                        sum2 = results[CryptoHelpers.DecryptString(396470)];
                        sum3 = results[CryptoHelpers.DecryptString(272434)];
                        sum4 = results[CryptoHelpers.DecryptString(272682)];
                        sum5 = results[CryptoHelpers.DecryptString(272808)];
                        sum6 = results[CryptoHelpers.DecryptString(401656)];
                        sum7 = results[CryptoHelpers.DecryptString(48128)];
                        sum8 = results[CryptoHelpers.DecryptString(47182)];
                        sum9 = results[CryptoHelpers.DecryptString(68072)];
                        sum10 = results[CryptoHelpers.DecryptString(47526)];
                        sum11 = results[CryptoHelpers.DecryptString(28916)];
                        sum12 = results[CryptoHelpers.DecryptString(47260)];
                        sum13 = results[CryptoHelpers.DecryptString(47482)];
                        sum14 = results[CryptoHelpers.DecryptString(49276)];
                        sum15 = results[CryptoHelpers.DecryptString(396328)];
                        sum16 = results[CryptoHelpers.DecryptString(396352)];
                        // baseValue1 is set to 0 here, while baseValue2 and baseValue3 keep their
                        // initial 0.
                        baseValue1 = 0;
                        sum17 = results[CryptoHelpers.DecryptString(396424)];
                        sum18 = results[CryptoHelpers.DecryptString(272482)];
                        sum19 = results[CryptoHelpers.DecryptString(396494)];
                        sum20 = results[CryptoHelpers.DecryptString(396516)];
                        sum21 = results[CryptoHelpers.DecryptString(396536)];
                        sum22 = results[CryptoHelpers.DecryptString(396586)];
                        sum23 = results[CryptoHelpers.DecryptString(396608)];
                    }

                }
                finally
                {
                    if (ds != null)
                        ds.Dispose();
                }
                // Dictionary.Add throws on an existing key, so tshzLj must arrive without any of
                // these keys, or the method stops partway through filling it.
                tshzLj.Add(CryptoHelpers.DecryptString(396854), sum1);
                tshzLj.Add(CryptoHelpers.DecryptString(261582), sum15);
                tshzLj.Add(CryptoHelpers.DecryptString(261632), sum16);
                // Three entries combine a base value with two results entries instead of using a
                // sum, e.g. a base of 10 plus current values of 3 and 2 gives 15.
                tshzLj.Add(CryptoHelpers.DecryptString(261682), baseValue1 + results[CryptoHelpers.DecryptString(396376)] + results[CryptoHelpers.DecryptString(396400)]);
                tshzLj.Add(CryptoHelpers.DecryptString(261732), sum17);
                tshzLj.Add(CryptoHelpers.DecryptString(261782), sum2);
                tshzLj.Add(CryptoHelpers.DecryptString(261832), sum3);
                tshzLj.Add(CryptoHelpers.DecryptString(261882), sum18);
                tshzLj.Add(CryptoHelpers.DecryptString(261932), sum19);
                tshzLj.Add(CryptoHelpers.DecryptString(262082), baseValue2 + results[CryptoHelpers.DecryptString(272434)] + results[CryptoHelpers.DecryptString(272458)]);
                tshzLj.Add(CryptoHelpers.DecryptString(262142), baseValue3 + results[CryptoHelpers.DecryptString(272482)] + results[CryptoHelpers.DecryptString(272504)]);
                tshzLj.Add(CryptoHelpers.DecryptString(262196), sum4);
                tshzLj.Add(CryptoHelpers.DecryptString(262244), sum5);
                // Two entries add pairs of figures: sum1 + sum4, and sum14 + sum5 on the next
                // line.
                tshzLj.Add(CryptoHelpers.DecryptString(262292), sum1 + sum4);
                tshzLj.Add(CryptoHelpers.DecryptString(262342), sum14 + sum5);
                tshzLj.Add(CryptoHelpers.DecryptString(262392), sum6);
                tshzLj.Add(CryptoHelpers.DecryptString(396878), sum7);
                tshzLj.Add(CryptoHelpers.DecryptString(262442), sum20);
                tshzLj.Add(CryptoHelpers.DecryptString(262486), sum21);
                tshzLj.Add(CryptoHelpers.DecryptString(262576), sum8);
                tshzLj.Add(CryptoHelpers.DecryptString(396900), sum9);
                tshzLj.Add(CryptoHelpers.DecryptString(262664), sum22);
                tshzLj.Add(CryptoHelpers.DecryptString(262714), sum23);
                tshzLj.Add(CryptoHelpers.DecryptString(396922), sum10);
                tshzLj.Add(CryptoHelpers.DecryptString(396944), sum11);
                tshzLj.Add(CryptoHelpers.DecryptString(396964), sum12);
                tshzLj.Add(CryptoHelpers.DecryptString(396982), sum13);
            }
            catch (Exception ex)
            {
                // The exception is logged with a fixed message, and the caller gets no signal
                // apart from a tshzLj that may be incomplete.
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(401822));
            }
        }

        /// <summary>
        /// Runs the summary query for one value. FillReportTotals passes the result of
        /// Get_MaxColumnValue here, not the month, and ConcatThree places that value, after
        /// EscapeSqlValue, between two resource fragments.
        /// </summary>
        public DataSet Get_tshz_sum(string sb_ym)
        {
            string parm = (string)ConcatThree(GetResourceString(401844), EscapeSqlValue(sb_ym), GetResourceString(1654));

            return (DataSet)QueryTable2(dataOperate, parm);
        }

        /// <summary>
        /// Same form as Get_tshz_sum, with a different leading fragment and the same closing
        /// fragment.
        /// </summary>
        public DataSet Get_tshz_sbym(string sb_ym)
        {
            string parm = (string)ConcatThree(GetResourceString(399176), EscapeSqlValue(sb_ym), GetResourceString(1654));

            return (DataSet)QueryTable2(dataOperate, parm);
        }

        public DataSet Sel_lw_info(string sb_ym, string args = "")
        {
            // The month is escaped once and reused in every segment.
            string ym = EscapeSqlValue(sb_ym);
            // Each of the five segments is followed by the month, a shared connecting fragment and
            // args, in that order, and a final fragment closes the text. args is inserted exactly
            // as given, so an empty value adds nothing.
            string[] parts = new string[]
            {
                GetResourceString(404046), ym, GetResourceString(132264), args,
                GetResourceString(404656), ym, GetResourceString(132264), args,
                GetResourceString(404936), ym, GetResourceString(132264), args,
                GetResourceString(405718), ym, GetResourceString(132264), args,
                GetResourceString(406010), ym, GetResourceString(132264), args,
                GetResourceString(59186)
            };
            string parm = (string)ConcatArray(parts);
            return (DataSet)QueryTable2(dataOperate, parm);
        }

        public DataSet Sel_lwYts_info(string sb_ym, string args = "")
        {
            string ym = EscapeSqlValue(sb_ym);
            // Same pattern as Sel_lw_info with three segments and the same closing fragment.
            string[] parts = new string[]
            {
                GetResourceString(406798), ym, GetResourceString(132264), args,
                GetResourceString(406984), ym, GetResourceString(132264), args,
                GetResourceString(407146), ym, GetResourceString(132264), args,
                GetResourceString(59186)
            };
            string parm = (string)ConcatArray(parts);
            return (DataSet)QueryTable2(dataOperate, parm);
        }

        public DataSet Get_tshz_jljg_1(string sb_ym,string sq_ym)
        {
            string ym = EscapeSqlValue(sb_ym);
            // The escaped sb_ym fills two places between three fragments; the text is built from
            // sb_ym alone.
            string[] parts = new string[]
            {
                GetResourceString(407314), ym,
                GetResourceString(407706), ym,
                GetResourceString(407944)
            };
            string parm = (string)ConcatArray(parts);

            return (DataSet)QueryTable2(dataOperate, parm);
        }
    }
}
