/*
 * Builds query text from fragments returned by GetResourceString plus caller values. It hands that
 * text to the shared dataOperate through GetDataAmount2, QueryTable2 or Select_Max, and returns a
 * count, a DataSet or a maximum as text. Fragments are joined with no separator added, so the
 * order of the appends is the order of the query. CountCmdy and CountCmdy_WZF share their opening
 * and third fragments but differ in filter and ending. The first counts the returned rows itself,
 * while the second lets GetDataAmount2 count a wrapped query.
 */
using System;
using System.Data;
using System.Text;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Counts records for tabname, optionally filtered on colname and colvalue[0] and extended
        /// by colvalue[1]. With a null array, an empty array or a null first value, the condition
        /// is empty and tabname alone is passed on. A second value is still appended when the array
        /// has two or more entries, even if the first one is null.
        /// </summary>
        public int Check_sb_count(string tabname, string colname, params string[] colvalue)
        {
            string sqlStr;
            string condition;

            if (colvalue == null || colvalue.Length == 0 || colvalue[0] == null)
            {
                condition = "";
            }
            else
            {
                // Takes the text after the last separator in tabname. When the separator is
                // absent, LastIndexOf gives -1, the +1 turns that into 0, and suffix is the whole
                // tabname. The suffix decides which of two closing fragments ends the condition.
                string suffix = tabname.Substring(tabname.LastIndexOf(GetResourceString(29652)) + 1);
                condition = string.Concat(GetResourceString(30636), colname, GetResourceString(44396), colvalue[0], suffix == GetResourceString(55692) ? GetResourceString(55704) : GetResourceString(1654));
            }
            sqlStr = tabname + condition;

            if (colvalue != null && colvalue.Length >= 2)
            {
                sqlStr += GetResourceString(31192) + colvalue[1];
            }
            return GetDataAmount2(dataOperate, sqlStr);
        }

        /// <summary>
        /// Static, so it reaches the query runner only through the static dataOperate field. Builds
        /// one query that reads colname from both tab1 and tab2. It passes that query to Select_Max
        /// with two more fragments built around colname and returns the result's ToString.
        /// </summary>
        public static string Check_Max_Col(string colname, string tab1, string tab2)
        {
            string sqlStr;

            sqlStr = string.Concat(GetResourceString(622796), colname, GetResourceString(30620), tab1, GetResourceString(622816), colname, GetResourceString(30620), tab2, GetResourceString(59186));

            return dataOperate.Select_Max(sqlStr, GetResourceString(622856), GetResourceString(622866) + colname + GetResourceString(622878) + colname).ToString();
        }

        public DataSet Check_tssb_count()
        {
            string sqlstr = GetResourceString(622892);
            // The cast throws InvalidCastException if QueryTable2 returns anything other than a
            // DataSet. The same holds for every QueryTable2 call in this file.
            return (DataSet)QueryTable2(dataOperate, sqlstr);
        }

        public DataSet Check_tssb_sum()
        {
            string sqlstr = GetResourceString(623942);
            return (DataSet)QueryTable2(dataOperate, sqlstr);
        }

        public DataSet Get_tsjh_sum_v()
        {
            StringBuilder s = new StringBuilder();
            // Thirteen fragments are appended in a fixed order. Nothing is inserted between them,
            // so each keeps its own spacing, and reordering them changes the query.
            s.Append(GetResourceString(624416));
            s.Append(GetResourceString(624686));
            s.Append(GetResourceString(624794));
            s.Append(GetResourceString(624952));
            s.Append(GetResourceString(625144));
            s.Append(GetResourceString(625230));
            s.Append(GetResourceString(625292));
            s.Append(GetResourceString(625432));
            s.Append(GetResourceString(625568));
            s.Append(GetResourceString(625686));
            s.Append(GetResourceString(625714));
            s.Append(GetResourceString(625878));
            s.Append(GetResourceString(626058));
            return (DataSet)QueryTable2(dataOperate, s.ToString());
        }

        public DataSet Get_tsjh_sum_c_new()
        {
            StringBuilder s = new StringBuilder();
            // Sixty fragments form one query. Some ids recur: 629516 appears three times, and
            // 265786, 629532 and 625714 appear twice. The same text therefore lands at each of
            // those places, and dropping a repeat changes the query.
            s.Append(GetResourceString(626070));
            s.Append(GetResourceString(626136));
            s.Append(GetResourceString(626318));
            s.Append(GetResourceString(626360));
            s.Append(GetResourceString(626490));
            s.Append(GetResourceString(626620));
            s.Append(GetResourceString(626682));
            s.Append(GetResourceString(626998));
            s.Append(GetResourceString(627050));
            s.Append(GetResourceString(627230));
            s.Append(GetResourceString(627526));
            s.Append(GetResourceString(627566));
            s.Append(GetResourceString(627582));
            s.Append(GetResourceString(25758));
            s.Append(GetResourceString(627762));
            s.Append(GetResourceString(628056));
            s.Append(GetResourceString(628096));
            s.Append(GetResourceString(628430));
            s.Append(GetResourceString(628692));
            s.Append(GetResourceString(628704));
            s.Append(GetResourceString(628776));
            s.Append(GetResourceString(554548));
            s.Append(GetResourceString(629080));
            s.Append(GetResourceString(629122));
            s.Append(GetResourceString(629166));
            s.Append(GetResourceString(265786));
            s.Append(GetResourceString(629378));
            s.Append(GetResourceString(629516));
            s.Append(GetResourceString(629532));
            s.Append(GetResourceString(629716));
            s.Append(GetResourceString(629734));
            s.Append(GetResourceString(629828));
            s.Append(GetResourceString(629926));
            s.Append(GetResourceString(630084));
            s.Append(GetResourceString(630238));
            s.Append(GetResourceString(630278));
            s.Append(GetResourceString(630470));
            s.Append(GetResourceString(630576));
            s.Append(GetResourceString(625714));
            s.Append(GetResourceString(625878));
            s.Append(GetResourceString(630602));
            s.Append(GetResourceString(630612));
            s.Append(GetResourceString(630636));
            s.Append(GetResourceString(265786));
            s.Append(GetResourceString(630834));
            s.Append(GetResourceString(629516));
            s.Append(GetResourceString(629532));
            s.Append(GetResourceString(629516));
            s.Append(GetResourceString(629734));
            s.Append(GetResourceString(629828));
            s.Append(GetResourceString(630986));
            s.Append(GetResourceString(631142));
            s.Append(GetResourceString(630238));
            s.Append(GetResourceString(631296));
            s.Append(GetResourceString(630470));
            s.Append(GetResourceString(630576));
            s.Append(GetResourceString(625714));
            s.Append(GetResourceString(625878));
            s.Append(GetResourceString(631488));
            s.Append(GetResourceString(631500));
            return (DataSet)QueryTable2(dataOperate, s.ToString());
        }

        public decimal Check_tsjh_sp_count()
        {
            StringBuilder s = new StringBuilder();
            s.Append(GetResourceString(397300));
            s.Append(GetResourceString(81410));
            s.Append(GetResourceString(631552));
            s.Append(GetResourceString(631600));
            s.Append(GetResourceString(631674));
            s.Append(GetResourceString(631748));
            s.Append(GetResourceString(631778));
            s.Append(GetResourceString(631814));
            s.Append(GetResourceString(397450));
            int result = GetDataAmount2(dataOperate, s.ToString());
            // GetDataAmount2 yields an int, and the round trip through its string gives the same
            // whole number as a decimal, e.g. 42 becomes 42m.
            return Convert.ToDecimal(result.ToString());
        }

        public DataSet Check_tsjh_fp_sum()
        {
            string sqlstr = GetResourceString(631920);
            return (DataSet)QueryTable2(dataOperate, sqlstr);
        }

        public DataSet Get_lsjh_sum()
        {
            string sqlstr = GetResourceString(632288);
            return (DataSet)QueryTable2(dataOperate, sqlstr);
        }

        /// <summary>
        /// Counts the rows returned for one declaration month and batch. sb_ym and sb_pc are placed
        /// between fragments in the second append, and the DataSet is disposed after the first
        /// table's row count is read. A result with no tables makes Tables[0] throw.
        /// </summary>
        public int CountCmdy(string sb_ym, string sb_pc)
        {
            int con;

            DataSet ret = new DataSet();

            StringBuilder sqlstr = new StringBuilder();

            sqlstr.Append(GetResourceString(632564));

            sqlstr.Append(string.Concat(GetResourceString(632634), sb_ym, GetResourceString(632734), sb_pc, GetResourceString(1654)));

            sqlstr.Append(GetResourceString(632768));

            sqlstr.Append(GetResourceString(632804));

            sqlstr.Append(GetResourceString(632872));

            sqlstr.Append(GetResourceString(632908));

            ret = (DataSet)QueryTable2(dataOperate, sqlstr.ToString());

            con = ret.Tables[0].Rows.Count;

            ret.Dispose();

            return con;
        }

        /// <summary>
        /// Shares the first and third fragments with CountCmdy but uses a different filter opener
        /// and ending. string.Format then places the whole built text, via the StringBuilder's
        /// ToString, as argument {0} of another fragment. GetDataAmount2 produces the count instead
        /// of the rows being counted locally.
        /// </summary>
        public int CountCmdy_WZF(string sb_ym, string sb_pc)
        {
            StringBuilder sqlstr = new StringBuilder();

            sqlstr.Append(GetResourceString(632564));

            sqlstr.Append(string.Concat(GetResourceString(632980), sb_ym, GetResourceString(632734), sb_pc, GetResourceString(1654)));

            sqlstr.Append(GetResourceString(632768));

            sqlstr.Append(GetResourceString(633052));

            return GetDataAmount2(dataOperate, string.Format(GetResourceString(633148), sqlstr));
        }
    }
}
