/*
 * Downloads report content over HTTP and runs a batch download, either for one report number or
 * for a date range split into calendar months. The two public entry points store their arguments
 * in shared instance members, with IsSuccess as the mode flag and LastResponse, RequestTime,
 * ResponseTime, Remark and ProviderCode as the inputs. They reject an empty Remark with code 307,
 * then call BuildMonthlyDateRanges to fill RecordList and DownloadRecordList to work through it.
 * They then wait for IsCompleted and copy lastResult, statusMessage, fetchedReports and
 * failedReportNumbers into the returned result. The per-report fetch helpers put each response
 * body into BgdDictionary, keyed by report number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using EvmeBex;
using System.IO.Compression;
using System.Web;
using System.Net;
using ETRIMP_Common;
using System.Runtime.InteropServices;
using CryptoUtilities;

namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// 按页码下载报告内容，失败时记入失败列表
        /// </summary>
        private void FetchReportPage(string reportNo, int page)
        {
            string content = "";
            try
            {
                // Seeding from a fresh Guid hash keeps two Random instances created in the same
                // clock tick from producing the same value.
                Random ran = new Random(Guid.NewGuid().GetHashCode());
                // The URL takes four arguments in order: a random value, the report number, the
                // page and the current time in Unix milliseconds.
                string url = string.Format(LookupString(224708), NextRandom(ran), reportNo, page, ToUnixMilliseconds(GetNow()));
                using (HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null))
                {
                    content = ReadResponseText(response, GetResponseEncoding());
                }
                // This runs only when the request and the read succeeded, so a failed fetch leaves
                // no entry and the empty initial content is never stored.
                BgdDictionary.Add(reportNo, content);
            }
            catch (Exception ex)
            {
                // Any failure in building the URL, the request, the read or the Add lands here and
                // marks the whole report as failed, not just this page.
                LogException(ex, LookupString(224892));
                // The check keeps FailItems free of duplicates when several pages or retries of
                // the same report fail.
                if (!FailItems.Contains(reportNo))
                {
                    FailItems.Add(reportNo);
                }
            }
        }

        /// <summary>
        /// 下载报告内容，失败时记入失败列表
        /// </summary>
        private void FetchReport(string reportNo)
        {
            string content = "";
            try
            {
                Random ran = new Random(Guid.NewGuid().GetHashCode());
                // This is the same pattern as the paged fetch without a page argument: a random
                // value, the report number and a Unix-millisecond timestamp.
                string url = string.Format(LookupString(224912), NextRandom(ran), reportNo, ToUnixMilliseconds(GetNow()));
                using (HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null))
                {
                    content = ReadResponseText(response, GetResponseEncoding());
                }
                BgdDictionary.Add(reportNo, content);
            }
            catch (Exception ex)
            {
                LogException(ex, LookupString(225062));
                if (!FailItems.Contains(reportNo))
                {
                    FailItems.Add(reportNo);
                }
            }
        }

        /// <summary>
        /// 统计列表中两种标记各自出现的次数
        /// </summary>
        private void CountMarkers(List<string> items, ref int firstCount, ref int secondCount)
        {
            firstCount = 0;
            secondCount = 0;
            try
            {
                string firstMarker = CryptoHelpers.DecryptString(225106);
                string secondMarker = CryptoHelpers.DecryptString(225128);
                foreach (string item in items)
                {
                    // This counts non-overlapping occurrences from the length the removal saves.
                    // For example, item "abab" with marker "ab" gives (4 - 0) / 2 = 2.
                    firstCount += (item.Length - item.Replace(firstMarker, "").Length) / firstMarker.Length;
                    secondCount += (item.Length - item.Replace(secondMarker, "").Length) / secondMarker.Length;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, CryptoHelpers.DecryptString(225150));
                // The counts are reset because the loop may have added part of the items before
                // the exception.
                firstCount = 0;
                secondCount = 0;
            }
        }

        public BgdDownloadResult DownloadByBgdNo2(string password, string bgdno, string cpcode)
        {
            BgdDownloadResult re = null;
            BgdDownloadResult row = new BgdDownloadResult();
            try
            {
                // A true IsSuccess here is not a result; it tells BuildMonthlyDateRanges to build
                // one record from the report number held in LastResponse.
                this.IsSuccess = true;
                LastResponse = bgdno;
                Remark = password;
                ProviderCode = cpcode;
                FinalizeDownloads();

                // Remark holds the password passed in, so an empty password returns code 307
                // before any range is built or any download starts.
                if (IsEmptyString(Remark))
                {
                    //通过此字段，便于后续继续断点续传下载，重请求标识
                    row.Code = "307";
                    row.Msg = LookupString(219394);
                    re = row;
                    return re;
                }

                // If range building fails, RecordList becomes null and the RecordList.Count check
                // in DownloadRecordList throws, which ends up in this method's catch with code 0.
                RecordList = BuildMonthlyDateRanges();
                CompletedAt = GetNow();
                DownloadRecordList();
                // This loop spins until IsCompleted becomes true, and nothing in this method sets
                // it.
                while (!IsCompleted)
                {
                }

                // The status code comes from lastResult, and the report contents and failed items
                // come from fetchedReports and failedReportNumbers, not from BgdDictionary or FailItems.
                row.Code = ((int)lastResult).ToString();
                row.Msg = statusMessage;
                // BgdDic and FailItems are assigned only when non-empty, so an empty outcome
                // leaves those properties at the values a new BgdDownloadResult has.
                if (fetchedReports != null && fetchedReports.Count > 0)
                {
                    row.BgdDic = fetchedReports;
                }
                if (failedReportNumbers != null && failedReportNumbers.Count > 0)
                {
                    row.FailItems = failedReportNumbers;
                }
                re = row;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "千里眼检索-体检");
                // Code "0" marks an exception, and the message carries the full exception text.
                row.Code = 0.ToString(); ;
                row.Msg = "返回结果解析失败,异常：" + ex.ToString();
                re = row;
            }
            return re;
        }

        public BgdDownloadResult DownloadJkByDate(string password, DateTime startDate, DateTime endDate, string cpcode)
        {
            BgdDownloadResult re = null;
            BgdDownloadResult row = new BgdDownloadResult();
            try
            {
                // A false IsSuccess selects date mode, in which RequestTime and ResponseTime act
                // as the start and end of the range.
                this.IsSuccess = false;
                RequestTime = startDate;
                ResponseTime = endDate;
                Remark = password;
                ProviderCode = cpcode;
                FinalizeDownloads();

                if (IsEmptyString(Remark))
                {
                    //通过此字段，便于后续继续断点续传下载，重请求标识
                    row.Code = "307";
                    row.Msg = LookupString(219394);
                    re = row;
                    return re;
                }

                RecordList = BuildMonthlyDateRanges();
                CompletedAt = GetNow();
                DownloadRecordList();
                while (!IsCompleted)
                {
                }

                row.Code = ((int)lastResult).ToString();
                row.Msg = statusMessage;
                if (fetchedReports != null && fetchedReports.Count > 0)
                {
                    row.BgdDic = fetchedReports;
                }
                if (failedReportNumbers != null && failedReportNumbers.Count > 0)
                {
                    row.FailItems = failedReportNumbers;
                }
                re = row;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "千里眼检索-体检");
                row.Code = 0.ToString(); ;
                row.Msg = "返回结果解析失败,异常：" + ex.ToString();
                re = row;
            }
            return re;
        }
        /// <summary>
        /// 体检报告出报时间如果跨月则按月拆分返回多段
        /// </summary>
        /// <returns>月集合（编号、开始日期、结束日期）,返回：null失败</returns>
        private List<Dictionary<string, string>> BuildMonthlyDateRanges()
        {
            try
            {
                List<Dictionary<string, string>> dateList = new List<Dictionary<string, string>>();

                if (this.IsSuccess)//根据报告编号获取
                {
                    if (!string.IsNullOrEmpty(this.LastResponse))
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("id", "1");
                        dic.Add("bgdno", this.LastResponse);

                        dateList.Add(dic);
                    }
                }
                else//根据日期获取
                {
                    // Formatting to a date string and parsing it back drops the time of day, so
                    // only the calendar dates matter.
                    string startDate = RequestTime.ToString("yyyy-MM-dd");
                    string endDate = ResponseTime.ToString("yyyy-MM-dd");
                    if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
                    {
                        DateTime _start = DateTime.ParseExact(startDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        int startYear = _start.Year;
                        int startMonth = _start.Month;

                        DateTime _end = DateTime.ParseExact(endDate, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        int endYear = _end.Year;

                        // This is the number of month boundaries crossed. For example, day 15 of
                        // month 1 to day 10 of month 3 in the same year gives 2.
                        int month = (endYear - startYear) * 12 + _end.Month - _start.Month;
                        if (month == 0)
                        {
                            Dictionary<string, string> dcs = new Dictionary<string, string>();
                            dcs["id"] = "1";
                            dcs["startDate"] = startDate;
                            dcs["endDate"] = endDate;
                            dateList.Add(dcs);
                        }
                        else
                        {
                            // Only the first range keeps the caller's exact start day. Later
                            // ranges start on day 1 in an unpadded form such as "Y-2-1", unlike
                            // the padded end dates.
                            string fd = startDate; //第一个月的起始时间
                            while (month > 0)
                            {
                                Dictionary<string, string> dcs = new Dictionary<string, string>();
                                dcs.Add("startDate", fd);
                                string xx = string.Format("{0}-{1}-1", startYear, startMonth);
                                int sumDays = DateTime.DaysInMonth(startYear, startMonth);
                                dcs["id"] = "1";
                                //获取月份的最后一天
                                xx = DateTime.Parse(xx).AddDays(sumDays - 1).ToString("yyyy-MM-dd");
                                dcs["endDate"] = xx;
                                dateList.Add(dcs);
                                month--;
                                startMonth++;
                                if (startMonth > 12)
                                {
                                    startYear += 1;
                                    startMonth = 1;
                                }
                                fd = string.Format("{0}-{1}-1", startYear, startMonth);
                            }
                            // This is true only when the span was positive and the loop has
                            // counted it down. A negative span, where the end month is before the
                            // start month, skips both blocks and returns an empty list. In the
                            // example above, the loop adds ranges for months 1 and 2, and this
                            // block adds day 1 of month 3 through the end date.
                            if (month == 0)
                            {
                                Dictionary<string, string> d = new Dictionary<string, string>();
                                d.Add("id", "1");
                                d.Add("startDate", fd);
                                d.Add("endDate", endDate);
                                dateList.Add(d);
                            }
                        }
                    }
                }

                return dateList;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "千里眼粗劣-体检下载链接计算异常");
                return null;
            }
        }

        /// <summary>
        /// 依次下载待处理的报告记录
        /// </summary>
        private void DownloadRecordList()
        {
            GdDownloadInfo info = new GdDownloadInfo();
            SetDownloadInfoMessage(info, GetNow().ToLongTimeString() + LookupString(220658) + ConfigKey);
            SetDownloadInfoRemark(info, "");
            RaiseLogEvent(info);

            // The loop always works on the head record and depends on jk_cmd_downloadReports or
            // DiscardRecord to shrink RecordList. Every record built by BuildMonthlyDateRanges has
            // id "1".
            while (RecordList.Count > 0)
            {
                try
                {
                    Dictionary<string, string> downloadlist = RecordList[0];
                    if (downloadlist["id"] == "1")
                    {
                        jk_cmd_downloadReports(ref downloadlist);
                    }
                    else
                    {
                        DiscardRecord(RecordList);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including a record without an "id" key, stops the whole batch
                    // and leaves the remaining records in RecordList.
                    LogException(ex, LookupString(225250));
                    return;
                }
            }
        }
    }
}
