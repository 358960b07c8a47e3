/*
 * Builds feedback report text and SQL for two year-level tables. Zs_fk_cl_sqTab takes its inputs
 * from a positional object array. It queries zs_nsrdjb and zs_sb_qysds_b103 through iHvFVv1qb4
 * only when their counts and flags allow it, then writes the results into a caller-supplied
 * StringBuilder. Fk_cl_year assembles a SELECT ... UNION ALL string around a '#' placeholder and
 * returns it with a trailing '#' still in place. EscapeLiteral quotes the one value that is placed
 * inside a SQL literal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Zs_fk_cl_sqTab(object[] obj)
        {
            // The slots are positional: a count dictionary, two flags, the id and the output
            // builder. A wrong type in any slot throws InvalidCastException, and a dictionary
            // without either table key throws KeyNotFoundException further down.
            Dictionary<string, int> dict_count = (Dictionary<string, int>)obj[0];
            bool flag_all = (bool)obj[1];
            bool isUniteSight = (bool)obj[2];
            string sjhzbdh = obj[3].ToString();
            StringBuilder sbSqlCount = (StringBuilder)obj[4];
            // The counts stay 0 when a query is skipped or returns no rows, and 0 is the value the
            // report then prints.
            int t_count = 0;
            int t_total = 0;
            int fs_count = 0;
            int fs_total = 0;
            DataSet t_ds;
            DataSet fs_ds;

            if (dict_count["zs_nsrdjb"] > 0 && flag_all)
            {
                t_ds = iHvFVv1qb4.GetDatasetByStrSQL(sjhzbdh, "zs_nsrdjb", "qsejz_sbbh");
                if (t_ds != null && t_ds.Tables.Count > 0 && t_ds.Tables[0].Rows.Count > 0)
                {
                    // t_count is passed in as the starting value, so here it starts at 0.
                    t_count = iHvFVv1qb4.get_table_count(t_ds.Tables[0], t_count, "zs_nsrdjb");
                }
                t_total = iHvFVv1qb4.GetRecordCount(sjhzbdh, "zs_nsrdjb", "qsejz_sbbh");
            }
            // This runs even when the first block was skipped, so the connection is reset before
            // the second table's queries in every case.
            iHvFVv1qb4.ResetConnection();

            if (dict_count["zs_sb_qysds_b103"] > 0 && isUniteSight)
            {
                fs_ds = iHvFVv1qb4.GetDatasetByStrSQL(sjhzbdh, "zs_sb_qysds_b103", "aqsejz_sbbh");
                if (fs_ds != null && fs_ds.Tables.Count > 0 && fs_ds.Tables[0].Rows.Count > 0)
                {
                    fs_count = iHvFVv1qb4.get_table_count(fs_ds.Tables[0], fs_count, "zs_sb_qysds_b103");
                }
                fs_total = iHvFVv1qb4.GetRecordCount(sjhzbdh, "zs_sb_qysds_b103", "aqsejz_sbbh");
            }
            // The connection is closed whether or not either table was queried.
            iHvFVv1qb4.CloseConnection();

            if (dict_count["zs_nsrdjb"] > 0)
            {
                sbSqlCount.AppendLine("qsejz_sbbh='" + sjhzbdh + "'  zs_nsrdjb：");
                if (flag_all)
                {
                    // The label is padded with 15 U+3000 full-width spaces, and the number is
                    // right-aligned to 6 characters, so 42 prints as four spaces followed by 42.
                    sbSqlCount.AppendLine("数据为空的表：   " + "".PadRight(15, '　') + t_count.ToString().PadLeft(6, ' ') + " 条");
                    sbSqlCount.AppendLine("数据为空的表：   " + "".PadRight(15, '　') + t_total.ToString().PadLeft(6, ' ') + " 条");
                }
                else
                {
                    // When the table has a count but the flag is false, one fallback line replaces
                    // the two numeric lines.
                    sbSqlCount.AppendLine("为空表");
                }
            }

            if (dict_count["zs_sb_qysds_b103"] > 0)
            {
                sbSqlCount.AppendLine("qsejz_sbbh='" + sjhzbdh + "'  zs_sb_qysds_b103：");
                if (isUniteSight)
                {
                    sbSqlCount.AppendLine("数据为空的表：   " + "".PadRight(15, '　') + fs_count.ToString().PadLeft(6, ' ') + " 条");
                    sbSqlCount.AppendLine("数据为空的表：   " + "".PadRight(15, '　') + fs_total.ToString().PadLeft(6, ' ') + " 条");
                }
                else
                {
                    sbSqlCount.AppendLine("为空表");
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Fk_cl_year(string tabName, string fkTabName, string sb_ym, string col_sb_ym, bool m_single)
        {
            string SqlString = string.Empty;
            string s;

            // The first stage picks a base query and leaves '#' where a condition can be inserted.
            // zs_sb_qysds_b103 has no WHERE here because the second stage supplies one.
            if (tabName == "zs_sb_qysds_b103")
            {
                SqlString = "select * from " + tabName + "#";
            }
            else if (tabName == "zs_sb_qysds_b106")
            {
                SqlString = "select * from " + tabName + " where 1=1 #";
            }
            else if (tabName == "zs_sb_qysds_b101")
            {
                SqlString = "select * from " + tabName + " where 1=1 #";
            }
            else if (tabName == "zs_sb_qysds_b102")
            {
                SqlString = "select * from " + tabName + " where 1=1 #";
            }
            else if (tabName == "zs_sb_qysds_b108_1")
            {
                string[] Arrsql = { "select * from ", tabName, " where ", fkTabName, " is not null #" };
                SqlString = string.Concat(Arrsql);
            }
            else if (col_sb_ym == "szhxrq")
            {
                SqlString = "select * from " + tabName + " where szhxrq is not null #";
            }
            else
            {
                SqlString = "select * from " + tabName + " where syjdrq is not null #";
            }

            // zs_sb_qysds_b104 reaches this point through the szhxrq/syjdrq branch and gets the
            // extra AND from it. For tables not handled here, or when sb_ym is neither 4 nor 6
            // characters long, the first '#' stays in the string.
            if (tabName == "zs_sb_qysds_b101" || tabName == "zs_sb_qysds_b102" || tabName == "zs_sb_qysds_b104")
            {
                SqlString = SqlString.Replace("#", " and " + fkTabName + " is not null");
            }
            else if (sb_ym.Length == 4 && string.Equals(tabName, "zs_sb_qysds_b103"))
            {
                if (col_sb_ym == "szhxrq")
                {
                    SqlString = SqlString.Replace("#", " where nvl(" + fkTabName + ",0) <> 0");
                }
                else
                {
                    SqlString = SqlString.Replace("#", " where to_char(" + col_sb_ym + ",'yyyy') = '" + EscapeLiteral(sb_ym) + "'");
                }
            }
            else if (sb_ym.Length == 6 && string.Equals(tabName, "zs_sb_qysds_b103"))
            {
                if (m_single)
                {
                    SqlString = SqlString.Replace("#", " where to_char(" + col_sb_ym + ",'yyyymm') = '" + EscapeLiteral(sb_ym) + "'");
                }
                else
                {
                    // With m_single false, the query keeps every month up to and including sb_ym.
                    SqlString = SqlString.Replace("#", " where to_char(" + col_sb_ym + ",'yyyymm') <= '" + EscapeLiteral(sb_ym) + "'");
                }
            }

            s = SqlString;
            // This always appends a UNION ALL whose subquery ends in '#', so the returned string
            // carries that placeholder. For b101 the result is: select * from zs_sb_qysds_b101
            // where 1=1  and F is not null union all ... from F#
            string[] Arrsql2 = { s, " union all select * from ", tabName, " where qsejz_sbbh in (select qsejz_sbbh from ", fkTabName, "#" };
            SqlString = string.Concat(Arrsql2);
            return SqlString;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside '...' in the SQL: a'b becomes
        /// a''b.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value.Replace("'", "''");
        }

    }
}
