/*
 * Builds one summary record for a reporting period (sb_ym) and batch (sb_pc) and writes it through
 * dataOperate. It first stops early if four detail counts are all zero. Otherwise it reads totals
 * from several query helpers into local decimals, combines some of them, and returns three through
 * ck_amt, ts_amt and amt. It then appends every value, in a fixed order, to one statement text run
 * by a single ExecuteSql call. Each DataSet is disposed as soon as its values are read, so only
 * the decimals outlive their blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 智能报表-生成智能化报表数据
        /// </summary>
        /// <param name="isHaveMx">true:有明细数据  false:没有明细数据</param>
        public void GenerateSummaryData(string sb_ym, string sb_pc, ref decimal ck_amt, ref decimal ts_amt, ref decimal amt, ref bool isHaveMx)
        {
            // Reused by every using block below, so each query result is disposed before the next
            // helper is called.
            DataSet ds;

            decimal firstCount = Convert.ToDecimal(Check_sb_count(GetResourceString(44454), null, new string[0]));
            decimal secondCount = Convert.ToDecimal(Check_sb_count(GetResourceString(44502), null, new string[0]));
            decimal thirdCount = Convert.ToDecimal(Check_sb_count(GetResourceString(49756), null, new string[0]));
            decimal fourthCount = Convert.ToDecimal(Check_sb_count(GetResourceString(49820), null, new string[0]));

            // With no detail rows in any of the four counts, isHaveMx is set to false and ck_amt,
            // ts_amt and amt keep the caller's values. The full path below never assigns isHaveMx.
            if (firstCount == 0 && secondCount == 0 && thirdCount == 0 && fourthCount == 0)
            {
                isHaveMx = false;
                return;
            }

            // Count divided by 20 before rounding. For example, 45 rows give 2.25, which
            // RoundDecimal then receives. A count of 0 gives 0.
            decimal firstGroups = RoundDecimal(Convert.ToDecimal((firstCount / 20).ToString()));
            decimal secondGroups = RoundDecimal(Convert.ToDecimal((secondCount / 20).ToString()));

            decimal tssbCount1;
            decimal tssbCount2;
            decimal tssbCount3;
            decimal tssbCount4;
            // Rows 0 to 3 of the first table are read by position, so the helper must return at
            // least four rows or indexing throws. A DBNull cell becomes an empty string, and
            // Convert.ToDecimal then throws FormatException.
            using (ds = Check_tssb_count())
            {
                tssbCount1 = Convert.ToDecimal(ds.Tables[0].Rows[0][0].ToString());
                tssbCount2 = Convert.ToDecimal(ds.Tables[0].Rows[1][0].ToString());
                tssbCount3 = Convert.ToDecimal(ds.Tables[0].Rows[2][0].ToString());
                tssbCount4 = Convert.ToDecimal(ds.Tables[0].Rows[3][0].ToString());
            }

            // Only the first row is read. The column is selected by a resource-string name, so a
            // name that does not match the result set throws.
            using (ds = Check_tssb_sum())
            {
                ck_amt = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(72476)].ToString());
            }

            decimal sumV1;
            decimal sumV2;
            decimal sumV3;
            using (ds = Get_tsjh_sum_v())
            {
                sumV1 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621812)].ToString());
                sumV2 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621828)].ToString());
                sumV3 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621850)].ToString());
            }

            decimal sumC1;
            decimal sumC2;
            // The first two rows are summed per column, so this result needs at least two rows.
            using (ds = Get_tsjh_sum_c_new())
            {
                sumC1 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621872)].ToString())
                    + Convert.ToDecimal(ds.Tables[0].Rows[1][GetResourceString(621872)].ToString());
                sumC2 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621888)].ToString())
                    + Convert.ToDecimal(ds.Tables[0].Rows[1][GetResourceString(621888)].ToString());
            }

            decimal lsjhSum1;
            decimal lsjhSum2;
            decimal lsjhSum3;
            using (ds = Get_lsjh_sum())
            {
                lsjhSum1 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621912)].ToString());
                lsjhSum2 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621928)].ToString());
                lsjhSum3 = Convert.ToDecimal(ds.Tables[0].Rows[0][GetResourceString(621950)].ToString());
            }

            decimal spCount = Check_tsjh_sp_count();

            decimal typeCount13Or14;
            decimal groupCount18;
            decimal duplicateCount;
            decimal typeCount17;
            decimal typeCount22;
            decimal typeCount22Alt;
            decimal otherCount;
            // Every count below scans the same table. The OrderBy calls do not change a Count
            // result, because ordering does not add or remove rows.
            using (ds = Check_tsjh_fp_sum())
            {
                typeCount13Or14 = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadTypeCode)
                    .Where(IsTypeCode13Or14)
                    .Count());

                // Counts distinct ReadTypeText keys among rows passing IsTypeCode18, not the rows
                // themselves. For example, type-18 rows keyed A, A, B give 2.
                groupCount18 = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadRawTypeCode)
                    .Where(IsTypeCode18)
                    .GroupBy<DataRow, string>(ReadTypeText)
                    .Select(g => new { g.Key, Count = g.Count() })
                    .Count());

                // Counts rows that pass both HasTypeCode18 and MatchesFieldValue.
                duplicateCount = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadTypeValue)
                    .Where(HasTypeCode18)
                    .Where(MatchesFieldValue)
                    .Count());

                typeCount17 = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadTypeCell)
                    .Where(IsTypeCode17)
                    .Count());

                typeCount22 = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadTypeName)
                    .Where(IsTypeCode22Matching)
                    .Count());

                typeCount22Alt = Convert.ToDecimal(ds.Tables[0].AsEnumerable()
                    .OrderBy<DataRow, string>(ReadTypeLabel)
                    .Where(IsTypeCode22Alt)
                    .Count());

                // Total row count minus three of the counts above. For example, 50 rows with 10, 3
                // and 7 give 30. groupCount18 is a group count, and typeCount22 and typeCount22Alt
                // are not subtracted.
                otherCount = Convert.ToDecimal(ds.Tables[0].Rows.Count) - typeCount13Or14 - groupCount18 - typeCount17;
            }

            // Combines the tsjh and lsjh totals. For example, sumV2 100 and lsjhSum2 50 give
            // totalSecond 150, and adding sumC1 20 gives totalSecondWithC 170. ts_amt is sumV3 +
            // lsjhSum3 + sumC2.
            decimal totalSecond = sumV2 + lsjhSum2;
            amt = sumV1 + lsjhSum1;
            decimal totalSecondWithC = totalSecond + sumC1;
            decimal totalThird = sumV3 + lsjhSum3;
            ts_amt = totalThird + sumC2;

            // The escaped strings replace the parameters inside this method only, since they are
            // passed by value. Both the scalar query and the statement text below use the escaped
            // forms.
            sb_ym = EscapeSqlValue(sb_ym);
            sb_pc = EscapeSqlValue(sb_pc);
            object scalarValue = GetScalarData(dataOperate, GetResourceString(621972) + sb_ym + GetResourceString(431270) + sb_pc + GetResourceString(26024));
            // A null result is replaced by an empty string so that the ToString call at the end
            // cannot throw.
            if (scalarValue == null)
            {
                scalarValue = "";
            }

            StringBuilder sb = new StringBuilder();
            // Four fixed lines come first, then one line per value in a fixed column order.
            // Inserting, removing or reordering a line shifts every value after it.
            sb.AppendLine(GetResourceString(622062) + sb_ym + GetResourceString(431270) + sb_pc + GetResourceString(26024));
            sb.AppendLine(GetResourceString(622142));
            sb.AppendLine(GetResourceString(622200));
            sb.AppendLine(GetResourceString(622762));
            // A new GUID is generated on every call, so each run writes a distinct identifier.
            sb.AppendLine(string.Concat(GetResourceString(1654), CreateGuid(), GetResourceString(30472)));
            sb.AppendLine(GetResourceString(1654) + sb_ym + GetResourceString(30472));
            // Left-pads the batch to two characters. For example, "3" becomes "03", while "12" or
            // longer values are unchanged.
            sb.AppendLine(GetResourceString(1654) + sb_pc.PadLeft(2, '0') + GetResourceString(30472));
            sb.AppendLine(string.Concat(GetResourceString(1654), firstGroups, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), firstCount, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), secondGroups, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), secondCount, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), tssbCount1, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), tssbCount2, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), tssbCount3, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), tssbCount4, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), ck_amt, GetResourceString(30472)));
            // ck_amt is appended twice in a row, so it fills two consecutive positions.
            sb.AppendLine(string.Concat(GetResourceString(1654), ck_amt, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), ts_amt, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), totalThird, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), sumC2, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), spCount, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), groupCount18, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), duplicateCount, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), typeCount17, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), otherCount, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), amt, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), totalSecondWithC, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), totalSecond, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), sumC1, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), sumV3, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), sumV1, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), sumV2, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), typeCount22, GetResourceString(30472)));
            sb.AppendLine(string.Concat(GetResourceString(1654), typeCount22Alt, GetResourceString(30472)));
            // The three lsjh lines close with a different resource suffix than the lines above,
            // and the final scalar line uses yet another one.
            sb.AppendLine(string.Concat(GetResourceString(1654), lsjhSum1, GetResourceString(622786)));
            sb.AppendLine(string.Concat(GetResourceString(1654), lsjhSum2, GetResourceString(622786)));
            sb.AppendLine(string.Concat(GetResourceString(1654), lsjhSum3, GetResourceString(622786)));
            sb.AppendLine(GetResourceString(1654) + scalarValue.ToString() + GetResourceString(94958));

            // All lines are sent as one text in a single call. Nothing is written if any read
            // above throws, because execution stops before this point.
            ExecuteSql(dataOperate, sb.ToString());
        }
    }
}
