/*
 * Rebuilds the zjg_jljg result rows for one reporting period and prepares year-end checks on unit
 * records. jljg_sb_sc_new reads a rate from the first joined unit row, deletes the period's old
 * results, then derives amounts from sbdata and historysbdata rows and inserts them in two
 * batches. Del_jljgsc_jljg runs the same period delete on its own. ProcessReportPeriod looks up
 * the previous year's year-end records in dwmlurudqyhis and dwmlurudqy before handing matching
 * rows to ValidateReportData. SQL is built as text, with text values read from rows passed through
 * EscapeSqlLiteral or quote doubling before being embedded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Exceptions are written to the console and rethrown, so the caller learns that a failure
        /// partway left the period's earlier results deleted and only some batches inserted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void jljg_sb_sc_new(string sb_ym)
        {
            bool startCacuate = false;
            string jfrq = "", sfic = "", zrfzl = "";
            decimal zmze = 0, zmje = 0, bafb = 0, bafb_bl = 0, sysj = 0, bazb = 0;

            try
            {
                string ym = sb_ym;
                decimal bafb_gd = 0;
                string sfsymj = string.Empty;

                // The rate bafb_gd and the period text sfsymj come from the first row only. With
                // no row, both keep their defaults, so every derived amount below becomes 0. An
                // empty or DBNull fcy_bz makes Convert.ToDecimal throw a FormatException.
                DataSet dataSet_bafb_fpl = Get_bafb_fpl(ym);
                try
                {
                    if ((dataSet_bafb_fpl != null) && (dataSet_bafb_fpl.Tables.Count != 0) && (dataSet_bafb_fpl.Tables[0].Rows.Count != 0))
                    {
                        sfsymj = dataSet_bafb_fpl.Tables[0].Rows[0]["sb_ym"].ToString();
                        bafb_gd = Convert.ToDecimal(dataSet_bafb_fpl.Tables[0].Rows[0]["fcy_bz"].ToString());
                    }
                }
                finally
                {
                    if (dataSet_bafb_fpl != null)
                    {
                        dataSet_bafb_fpl.Dispose();
                    }
                }
                string sql;

                // Every earlier result for the period is removed before any insert, so rerunning
                // the method replaces rows rather than adding to them. This delete runs as its own
                // statement, before either insert batch.
                sql = $@"delete from zjg_jljg where sb_ym='{EscapeSqlLiteral(ym)}'";
                dataOperate.ExecuteSql(sql);


                // sbno_t threads through Calculation_sbno across both passes, starting from an
                // empty string, so each inserted row gets a number derived from the previous row's
                // number.
                string sbno_t = (string)"";
                // Pass 0 reads the period's qualifying sbdata rows united with the latest
                // historysbdata row by sysj. Pass 1 reads that latest history row alone. Each pass
                // inserts its batch only at its end, so a pass sees the results of earlier passes
                // but not its own rows.
                for (int i = 0; i < 2; i++)
                {
                    string sql_11 = String.Empty;
                    if (i == 0)
                    {
                        sql_11 = $@"SELECT  *
                                  FROM sbdata t
                                  where  t.sb_ym = '{EscapeSqlLiteral(ym)}' and t.sfhgqy=1
                                  union
                                  SELECT * FROM (SELECT * FROM historysbdata  t  WHERE sb_ym = '{EscapeSqlLiteral(ym)}' and t.sfhgqy=1 ORDER BY sysj desc LIMIT 1) h";
                    }
                    else
                    {
                        sql_11 = $@"SELECT *  FROM historysbdata  t  WHERE sb_ym = '{EscapeSqlLiteral(ym)}' and t.sfhgqy=1 ORDER BY sysj desc LIMIT 1";
                    }
                    // Only rows with jlzt=1 are processed, whichever source they come from.
                    string query_11 = (string)$@"select * from ({sql_11}) a where jlzt=1";
                    DataSet dataSet_11 = dataOperate.GetDataSet(query_11);
                    try
                    {
                        if ((dataSet_11 != null) && (dataSet_11.Tables.Count > 0) && (dataSet_11.Tables[0].Rows.Count > 0))
                        {
                            List<string> sql_statement = new List<string>();
                            foreach (DataRow dataRow in dataSet_11.Tables[0].Rows)
                            {
                                startCacuate = false;
                                // Characters 4–5 of ym are read as a month, so ym must have at
                                // least six digits. A value above 12, as in "202413", switches on
                                // the existing-result check and the "1" flag in the insert's
                                // second value. Shorter or non-numeric input throws and reaches
                                // the catch below.
                                if (Convert.ToInt32(ym.Substring(4, 2)) > 12)
                                {
                                    jfrq = string.Format("sb_ym='{0}' and sb_zh='{1}'", EscapeSqlLiteral(dataRow["sb_ym"].ToString()), EscapeSqlLiteral(dataRow["sb_zh"].ToString()));
                                    // When zjg_jljg already holds rows for this source row's sb_ym
                                    // and sb_zh, those rows are deleted and the source row is
                                    // skipped, so it yields no insert in this pass.
                                    if (GetFilteredDataAmount(dataOperate, "zjg_jljg", jfrq) > 0)
                                    {
                                        string[] delete_sql = new string[5];
                                        delete_sql[0] = "delete from zjg_jljg where sb_ym='";
                                        delete_sql[1] = EscapeSqlLiteral(dataRow["sb_ym"].ToString());
                                        delete_sql[2] = "' and sb_zh='";
                                        delete_sql[3] = EscapeSqlLiteral(dataRow["sb_zh"].ToString());
                                        delete_sql[4] = "'";
                                        sql = string.Concat(delete_sql);
                                        dataOperate.ExecuteSql(sql);
                                        startCacuate = true;
                                    }
                                }
                                if (startCacuate)
                                {
                                    continue;
                                }

                                sfic = dataRow["sb_ym"].ToString();
                                zrfzl = dataRow["zrfzl"].ToString();
                                // sbye feeds both zmze and bafb_bl. bafb_bl can be zeroed
                                // separately below.
                                zmze = Convert.ToDecimal(dataRow["sbye"].ToString());
                                zmje = Convert.ToDecimal(dataRow["jnbl"].ToString());
                                bafb = Convert.ToDecimal(dataRow["gdzc"].ToString());
                                bafb_bl = Convert.ToDecimal(dataRow["sbye"].ToString());
                                // Worked example: sbye 10000, rate 50 and gdzc 20 give
                                // 10000×50/100 = 5000, then sysj = 5000×20/100 = 1000. Each amount
                                // is rounded to two decimals, with halves going away from zero.
                                sysj = Math.Round(zmze * bafb_gd / 100 * bafb / 100, 2, MidpointRounding.AwayFromZero);
                                // bazb applies the rate to the part of jnbl above gdzc. With jnbl
                                // 30 and the figures above, bazb = 5000×(30−20)/100 = 500. When
                                // jnbl is not above gdzc, bazb is 0.
                                if (zmje > bafb)
                                {
                                    bazb = Math.Round(zmze * bafb_gd / 100 * (zmje - bafb) / 100, 2, MidpointRounding.AwayFromZero);
                                }
                                else
                                {
                                    bazb = 0;
                                }
                                // These overrides replace the values just computed. A source row
                                // whose own sb_ym equals the requested period gets bazb 0, and a
                                // row whose zrfzl equals it gets sysj and bafb_bl 0.
                                if (sfic == ym)
                                {
                                    bazb = 0;
                                }
                                if (zrfzl == ym)
                                {
                                    sysj = 0;
                                    bafb_bl = 0;
                                }
                                sbno_t = Calculation_sbno(sbno_t);

                                StringBuilder sb = new StringBuilder();
                                sb.Append("insert into zjg_jljg");
                                sb.Append(" ");
                                sb.Append("values");
                                sb.Append("(");
                                sb.Append("'" + Guid.NewGuid() + "',");
                                // The insert has no column list, so the values must follow the
                                // column order of zjg_jljg: id, the month-above-12 flag, period,
                                // sequence number, unit fields, amounts and a trailing empty
                                // string.
                                sb.Append("'" + (Convert.ToInt32(ym.Substring(4, 2)) > 12 ? "1" : "0") + "',");
                                sb.Append("'" + EscapeSqlLiteral(ym) + "',");
                                sb.Append("'" + sbno_t + "',");
                                sb.Append("'" + EscapeSqlLiteral(dataRow["sbdwzh"].ToString()) + "',");
                                sb.Append("'" + EscapeSqlLiteral(dataRow["sbdwmc"].ToString()) + "',");
                                sb.Append("'" + EscapeSqlLiteral(dataRow["jbr"].ToString()) + "',");
                                sb.Append("'" + EscapeSqlLiteral(dataRow["slr"].ToString()) + "',");
                                // dcms is escaped by doubling single quotes rather than through
                                // EscapeSqlLiteral.
                                sb.Append("'" + dataRow["dcms"].ToString().Replace("'", "''") + "',");
                                // Decimal values are concatenated using the current culture's
                                // number formatting and quoted as text.
                                sb.Append("'" + bafb_bl + "',");
                                sb.Append("'" + zmze + "',");
                                sb.Append("'" + bafb_gd + "',");
                                // Only the first four characters of sfsymj are stored, or the
                                // whole value when it is shorter.
                                sb.Append("'" + EscapeSqlLiteral(sfsymj.Length > 4 ? sfsymj.Substring(0, 4) : sfsymj) + "',");
                                // This column holds the rated base alone, rounded like sysj. For
                                // example, sbye 10000 and rate 50 give 5000.
                                sb.Append("'" + Math.Round(zmze * bafb_gd / 100, 2, MidpointRounding.AwayFromZero) + "',");
                                sb.Append("'" + zmje + "',");
                                sb.Append("'" + bafb + "',");
                                sb.Append("'" + sysj + "',");
                                sb.Append("'" + bazb + "',");
                                sb.Append("''");
                                sb.Append(")");

                                sql_statement.Add(sb.ToString());
                            }
                            // The pass's statements go to ExcuteSql as one list. A pass with no
                            // matching rows never reaches this call.
                            dataOperate.ExcuteSql(sql_statement);
                        }
                    }
                    finally
                    {
                        if (dataSet_11 != null)
                        {
                            dataSet_11.Dispose();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
                throw;
            }


        }

        /// <summary>
        /// Joins dwmlurudqy with jbjgb on jbjgdm with no other condition. jljg_sb_sc_new reads only
        /// the first returned row, so the rate it uses depends on the order in which the database
        /// returns rows. The caller disposes the returned DataSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_bafb_fpl(string sb_ym)
        {
            string ym = @"select a.*,b.fcy_bz from dwmlurudqy  a,jbjgb b where a.jbjgdm=b.jbjgdm";
            return dataOperate.GetDataSet(ym);

        }

        /// <summary>
        /// Removes the period's results with the same delete that jljg_sb_sc_new runs first, and
        /// returns ExecuteSql's int result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Del_jljgsc_jljg(string sb_ym)
        {
            string ym = $@"delete from zjg_jljg where sb_ym='{EscapeSqlLiteral(sb_ym)}'";
            return dataOperate.ExecuteSql(ym);


        }


        /// <summary>
        /// 数据整理
        /// </summary>
        /// <param name="reportPeriod">对应查询条件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ProcessReportPeriod(string reportPeriod)
        {
            // The year-end key is the last day of the year before the period's year: "202403"
            // gives 2023 and then "2023-12-31". reportPeriod must start with four digits.
            int d = Convert.ToInt32(reportPeriod.Substring(0, 4)) - 1;
            string year_end = d.ToString() + "-12-31";
            bool his_switch = false;

            // The whole reportPeriod must parse as an integer here. Periods below 200501 skip the
            // history lookup and leave his_switch false, so the rest of the method does nothing.
            if (Convert.ToInt32(reportPeriod) >= 200501)
            {
                string analysis_his_sql = $@"select a.*,b.fcy_bz from dwmlurudqyhis  a,jbjgb b where a.jbjgdm=b.jbjgdm and sb_ym='{year_end}'";
                DataSet d_1 = dataOperate.GetDataSet(analysis_his_sql);
                try
                {
                    if ((d_1 != null) && (d_1.Tables.Count != 0) && (d_1.Tables[0].Rows.Count != 0))
                    {
                        // Only the first history row is checked. When its fcy_bz is empty and its
                        // sb_ym is not earlier than the period, every dwmlurudqyhis row for its
                        // jbjgdm gets jlzt=1 and the current-table lookup is allowed.
                        if (d_1.Tables[0].Rows[0]["fcy_bz"].ToString().Equals(""))
                        {
                            if (Convert.ToInt32(d_1.Tables[0].Rows[0]["sb_ym"].ToString()) >= Convert.ToInt32(reportPeriod))
                            {
                                string gd_sql_1 = $@"update dwmlurudqyhis set jlzt=1 where jbjgdm='{EscapeSqlLiteral(d_1.Tables[0].Rows[0]["jbjgdm"].ToString())}'";
                                dataOperate.ExecuteSql(gd_sql_1);
                                his_switch = true;
                            }
                        }
                    }
                    else
                    {
                        // With no history rows for the year end, the current-table lookup goes
                        // ahead directly.
                        his_switch = true;
                    }
                }
                finally
                {
                    if (d_1 != null)
                    {
                        d_1.Dispose();
                    }
                }
            }

            if (his_switch)
            {
                string gd_sql = $@"select a.*,b.fcy_bz from dwmlurudqy  a,jbjgb b where a.jbjgdm=b.jbjgdm and sb_ym='{year_end}'";
                DataSet gd_sql_3 = dataOperate.GetDataSet(gd_sql);
                try
                {
                    if ((gd_sql_3 != null) && (gd_sql_3.Tables.Count > 0) && (gd_sql_3.Tables[0].Rows.Count > 0))
                    {
                        // ValidateReportData receives the joined current rows along with both the
                        // period and the year-end key. The DataSet is disposed once the call
                        // returns, so ValidateReportData must not keep it.
                        ValidateReportData(gd_sql_3, reportPeriod, year_end);
                    }
                }
                finally
                {
                    if (gd_sql_3 != null)
                    {
                        gd_sql_3.Dispose();
                    }
                }
            }
        }
    }
}
