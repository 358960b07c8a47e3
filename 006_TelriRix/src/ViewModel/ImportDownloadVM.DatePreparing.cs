/*
 * Splits a begin/end date range into query commands, each a dictionary holding "beginTime",
 * "endTime" and an "ieFlag", and appends them to Commands. A range within one month yields one
 * command, or two when it crosses the 2019-08-01 cutoff. A longer range yields one command per
 * calendar month, then one for the partial final month. The flag is "0" for pieces ending before
 * the cutoff and "1" otherwise. Parse or lookup failures are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using mshtml;
using Entities;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor;
using ElraDor.Helper;
using TelriRix.Helper;
using MiroMex;
using System.Globalization;
using System.Data;
using HtmlAgilityPack;
using WelveLio;
using DataTable = System.Data.DataTable;
using DDIT.OnlineDeclare;
using static DdiHelper.HttpHelper;
using static DdiHelper.Protocal;
using static DdiHelper.Urls;

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ObservableObject
    {
        /// <summary>
        /// Expects "beginTime" and "endTime" keys in yyyy-MM-dd form. Results are appended to
        /// Commands and never cleared here, so a second call adds to the first call's commands.
        /// </summary>
        public void datePreDeal(Dictionary<string,string> result)
        {
            try
            {
                var sysDate_2019 = DateTime.ParseExact("2019-08-01", "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                var m_beginDate = result["beginTime"];
                var bTime = DateTime.ParseExact(result["beginTime"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                var b_year = bTime.Year;
                var b_month = bTime.Month;
                var endTime = DateTime.ParseExact(result["endTime"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                var e_year = endTime.Year;
                // Counts calendar-month boundaries, not days. For 2019-06-15 to 2019-09-10 it
                // gives (2019-2019)*12+9-6 = 3, so three full-month pieces are made before the
                // final partial month.
                var timeSpan = (e_year - b_year) * 12 + endTime.Month - bTime.Month;
                var cmd = new Dictionary<string, string>();
                if (timeSpan == 0)
                {
                    // Splits only when the end falls inside August 2019 after its 1st and the begin
                    // is before the cutoff. An end of
                    // exactly 2019-08-01 stays one command with ieFlag "1", because it is not
                    // before the cutoff.
                    if (endTime.Year == 2019 && endTime.Month == 8 && endTime > sysDate_2019 && bTime < sysDate_2019)
                    {
                        cmd["ieFlag"] = "0";
                        cmd["beginTime"] = result["beginTime"];
                        cmd["endTime"] = "2019-07-31";
                        Commands.Add(cmd);

                        cmd = new Dictionary<string, string>();
                        cmd["ieFlag"] = "1";
                        cmd["beginTime"] = "2019-08-01";
                        cmd["endTime"] = result["endTime"];
                        Commands.Add(cmd);
                    }
                    else
                    {
                        // Without a split, the flag follows the end date alone. A range ending
                        // 2019-07-31 gets "0", and one ending on or after 2019-08-01 gets "1".
                        if (endTime < sysDate_2019)
                        {
                            cmd["ieFlag"] = "0";
                        }
                        else
                        {
                            cmd["ieFlag"] = "1";
                        }
                        cmd["beginTime"] = result["beginTime"];
                        cmd["endTime"] = result["endTime"];
                        Commands.Add(cmd);
                    }
                }
                else
                {
                    // Holds the begin date of the current piece. It is the caller's begin for the
                    // first month, and the 1st of each later month after the increment at the
                    // bottom of the loop.
                    string m_bTime = result["beginTime"];
                    while (timeSpan > 0)
                    {
                        cmd = new Dictionary<string, string>();
                        cmd["beginTime"] = m_bTime;
                        // Builds the 1st of the current month with zero-padded month and day so it
                        // parses as a date. Adding DaysInMonth-1 then lands on the month's last
                        // day; for 2019-02, 28 days give 2019-02-28.
                        string beginTime = string.Format("{0}-{1:00}-{2:00}", b_year, b_month, 1);
                        var days = DateTime.DaysInMonth(b_year, b_month);
                        DateTime ed = DateTime.Parse(beginTime).AddDays(days - 1);
                        // ed is always a month end here. A split needs a begin before the cutoff,
                        // which an August command never has, so August 2019 gets flag "1".
                        if (ed.Year == 2019 && ed.Month == 8 && ed > sysDate_2019 && DateTime.ParseExact(cmd["beginTime"], "yyyy-MM-dd", CultureInfo.InvariantCulture) < sysDate_2019)
                        {
                            cmd["ieFlag"] = "0";
                            cmd["endTime"] = "2019-07-31";
                            Commands.Add(cmd);

                            cmd = new Dictionary<string, string>();
                            cmd["ieFlag"] = "1";
                            cmd["beginTime"] = "2019-08-01";
                            beginTime = DateTime.Parse(beginTime).AddDays(days - 1).ToString("yyyy-MM-dd");
                            cmd["endTime"] = beginTime;
                            Commands.Add(cmd);
                        }
                        else
                        {
                            // Each full-month piece is flagged by its last day. A June 2019 piece
                            // ends 2019-06-30, before the cutoff, so it gets "0"; an August 2019
                            // piece ends 2019-08-31 and gets "1".
                            if (ed < sysDate_2019)
                            {
                                cmd["ieFlag"] = "0";
                            }
                            else
                            {
                                cmd["ieFlag"] = "1";
                            }
                            beginTime = DateTime.Parse(beginTime).AddDays(days - 1).ToString("yyyy-MM-dd");
                            cmd["endTime"] = beginTime;
                            Commands.Add(cmd);
                        }
                        // Moving past December resets to January of the next year, so the month
                        // piece generation continues across year boundaries.
                        timeSpan--;
                        ++b_month;
                        if (b_month > 12)
                        {
                            ++b_year;
                            b_month = 1;
                        }
                        m_bTime = string.Format("{0}-{1:00}-{2:00}",  b_year, b_month, 1);

                    }

                    // The loop always counts timeSpan down to 0, so this block always adds the
                    // last piece. When the end month is before the begin month, timeSpan starts
                    // negative: the loop and this block are both skipped and nothing is added.
                    if (timeSpan == 0)
                    {
                        // Here m_bTime is the 1st of the end month. For an end in August 2019 it
                        // equals the cutoff, so this condition is false and the else branch runs.
                        if (endTime.Year == 2019 && endTime.Month == 8 && endTime > sysDate_2019 && DateTime.ParseExact(m_bTime, "yyyy-MM-dd", CultureInfo.InvariantCulture) < sysDate_2019)
                        {
                            cmd["ieFlag"] = "0";
                            cmd["beginTime"] = result["beginTime"];
                            cmd["endTime"] = "2019-07-31";
                            Commands.Add(cmd);

                            cmd = new Dictionary<string, string>();
                            cmd["ieFlag"] = "1";
                            cmd["beginTime"] = "2019-08-01";
                            cmd["endTime"] = result["endTime"];
                            Commands.Add(cmd);
                        }
                        else
                        {
                            // A new dictionary keeps the last loop command, already in Commands,
                            // from being overwritten.
                            cmd = new Dictionary<string, string>();
                            if (endTime < sysDate_2019)
                            {
                                cmd["ieFlag"] = "0";
                            }
                            else
                            {
                                cmd["ieFlag"] = "1";
                            }
                            cmd["beginTime"] = m_bTime;
                            cmd["endTime"] = result["endTime"];
                            // For the 2019-06-15 to 2019-09-10 example, Commands now holds
                            // 06-15..06-30 "0", 07-01..07-31 "0", 08-01..08-31 "1" and
                            // 09-01..09-10 "1".
                            Commands.Add(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing key or unparsable date ends processing here. Commands added before the
                // failure remain in Commands.
                CommonFunctions.WriteExceptionLog(ex, "执行监控下载sql错误！");
            }
        }
    }
}
