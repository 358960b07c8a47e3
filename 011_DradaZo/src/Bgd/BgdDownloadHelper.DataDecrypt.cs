/*
 * Turns the encrypted download payload into text and sorts that text into a result object with a
 * status code, a message and, on success, the content. XmlDataDecrypt calls DataDecrypt, which
 * reads the text behind the native pointer that DataDecrypt2 returns. On any exception DataDecrypt
 * returns a fixed Chinese sentinel string, and XmlDataDecrypt checks for that string first.
 * BuildMonthlyRanges reads the shared members ByBgdNoMode, BgdNo, StartDate and EndDate. It splits
 * the requested period into month-sized query ranges, each flagged complete or not. ResetState
 * clears the shared run state, and RaiseLogEvent passes download info to the LogHandler
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using CryptoUtilities;
using ETRIMP_Common;
using DradaZo;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo.Bgd
{
    /// <summary>
    /// 下载通用功能类
    /// </summary>
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="xml_in">加密数据</param>
        /// <returns>返回解密后的字符串</returns>
        public string DataDecrypt(string dzkak_pwd, string xml_in)
        {
            // Starts empty, so a zero pointer from DataDecrypt2 makes this method return "" rather
            // than null.
            string result = "";
            try
            {
                IntPtr ptrValue = DataDecrypt2(dzkak_pwd, xml_in);
                // 检查ptrValue是否为空
                if (ptrValue != IntPtr.Zero)
                {
                    // 使用Marshal类将非托管字符串转换为托管字符串
                    result = Marshal.PtrToStringAnsi(ptrValue);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and becomes the sentinel text instead of an exception;
                // XmlDataDecrypt compares against this exact literal, so the two strings must stay
                // identical.
                CommonFunctions.WriteExceptionLog(ex, "解密数据异常");
                return "无法将nib文件解析成xml格式";
            }
            return result;
        }
        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="xml_in">加密数据</param>
        /// <returns>返回信息xml字符串数据</returns>
        public BgdXmlDecryptResult XmlDataDecrypt(string dzkak_pwd, string xml_in)
        {
            // Content stays empty on every path except the success branch, which fills it with the
            // trimmed text.
            BgdXmlDecryptResult tempResult = new BgdXmlDecryptResult();
            tempResult.Content = string.Empty;
            try
            {
                string result = DataDecrypt(dzkak_pwd, xml_in);
                // The sentinel check runs before any other test, so a failed decrypt always yields
                // code "0" with the sentinel appended to the message.
                if (result == "无法将nib文件解析成xml格式")
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(219978) + result;
                    return tempResult;
                }
                // The exact-match groups below are tested in order and the first match returns;
                // this group gives code "0" and appends the raw result to the message so the
                // returned text stays visible.
                if (result == StringResources.CryptoHelpers.DecryptString(219740) ||
                    result == StringResources.CryptoHelpers.DecryptString(219754) ||
                    result == StringResources.CryptoHelpers.DecryptString(219768) ||
                    result == StringResources.CryptoHelpers.DecryptString(219782) ||
                    result == StringResources.CryptoHelpers.DecryptString(219796) ||
                    result == StringResources.CryptoHelpers.DecryptString(219810) ||
                    result == StringResources.CryptoHelpers.DecryptString(219824) ||
                    result == StringResources.CryptoHelpers.DecryptString(219950))
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220006) + result;
                    return tempResult;
                }
                // This group and the next two single checks also give code "0", but with fixed
                // messages that leave out the raw result.
                if (result == StringResources.CryptoHelpers.DecryptString(219838) ||
                    result == StringResources.CryptoHelpers.DecryptString(219852) ||
                    result == StringResources.CryptoHelpers.DecryptString(219866))
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220044);
                    return tempResult;
                }
                if (result == StringResources.CryptoHelpers.DecryptString(219880))
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220080);
                    return tempResult;
                }
                if (result == StringResources.CryptoHelpers.DecryptString(219894))
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220118);
                    return tempResult;
                }
                // From here the exact matches give code "306", each with its own fixed message.
                if (result == StringResources.CryptoHelpers.DecryptString(219908))
                {
                    tempResult.Code = "306";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220154);
                    return tempResult;
                }
                if (result == StringResources.CryptoHelpers.DecryptString(219922) ||
                    result == StringResources.CryptoHelpers.DecryptString(219936))
                {
                    tempResult.Code = "306";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220186);
                    return tempResult;
                }
                if (result == StringResources.CryptoHelpers.DecryptString(219964))
                {
                    tempResult.Code = "306";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220226);
                    return tempResult;
                }

                // This substring test runs only after every exact match fails; it is the only path
                // that returns code "200" and sets Content.
                if (result.Contains(StringResources.CryptoHelpers.DecryptString(220270)))
                {
                    tempResult.Code = "200";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220382);
                    tempResult.Content = result.Trim();
                    return tempResult;
                }

                // Any text still unmatched must be an integer; an empty result from a zero
                // pointer, or any other non-numeric text, throws FormatException here, which the
                // catch logs and rethrows.
                int code = Convert.ToInt32(result);
                // Both bounds exclude their own value, so only numbers strictly between them get
                // past this check with code "306"; the rest get code "0" with the raw result
                // appended.
                if (code <= int.Parse(StringResources.CryptoHelpers.DecryptString(220280)) ||
                    code >= int.Parse(StringResources.CryptoHelpers.DecryptString(220294)))
                {
                    tempResult.Code = "0";
                    tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220006) + result;
                    return tempResult;
                }

                // Only the last character is parsed and placed into the message; for a result
                // "1234" that passes the range check, lastDigit is 4 and the message is prefix +
                // "4" + suffix.
                int lastDigit = Convert.ToInt32(result.Substring(result.Length - 1, 1));
                tempResult.Code = "306";
                tempResult.Msg = StringResources.CryptoHelpers.DecryptString(220308) + lastDigit.ToString() +
                                 StringResources.CryptoHelpers.DecryptString(220358);
                return tempResult;
            }
            catch (Exception ex)
            {
                // Logs and then rethrows, so callers of XmlDataDecrypt see failures from parsing,
                // from DecryptString or from int.Parse.
                CommonFunctions.WriteExceptionLog(ex, "解密数据异常");
                throw ex;
            }
        }
        /// <summary>
        /// 构建下载的时间段：按照每月的下载第1到月末
        /// </summary>
        /// <returns>返回时间字典</returns>
        private List<Dictionary<string, string>> BuildMonthlyRanges()
        {
            try
            {
                List<Dictionary<string, string>> lstDateSource = new List<Dictionary<string, string>>();
                // Number mode makes at most one entry, flagged complete and keyed by the number;
                // an empty BgdNo returns an empty list.
                if (ByBgdNoMode)
                {
                    if (!string.IsNullOrEmpty(BgdNo))
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(ProjectConstant.DateIsComplete, ProjectConstant.DateTrueStr);
                        dic.Add(StringResources.CryptoHelpers.DecryptString(220424), BgdNo);
                        lstDateSource.Add(dic);
                    }
                }
                else
                {
                    // Both dates are formatted with DateShortFormat and parsed back with it, so
                    // only what that format keeps takes part in the split.
                    string startDateTime = StartDate.ToString(ProjectConstant.DateShortFormat);
                    string endDateTime = EndDate.ToString(ProjectConstant.DateShortFormat);
                    if (!string.IsNullOrEmpty(startDateTime) && !string.IsNullOrEmpty(endDateTime))
                    {
                        // tempStartTime is a fixed threshold; any range that ends before it is
                        // flagged with DateFalseStr, and any other with DateTrueStr.
                        DateTime tempStartTime = DateTime.ParseExact(ProjectConstant.SZeroTime,
                            ProjectConstant.DateLongFormat, System.Globalization.CultureInfo.InvariantCulture);
                        DateTime tempTime = DateTime.ParseExact(startDateTime, ProjectConstant.DateShortFormat,
                            System.Globalization.CultureInfo.InvariantCulture);

                        int startYear = tempTime.Year;
                        int startMonth = tempTime.Month;
                        DateTime tempendTime = DateTime.ParseExact(endDateTime, ProjectConstant.DateShortFormat,
                            System.Globalization.CultureInfo.InvariantCulture);
                        int endYear = tempendTime.Year;

                        // Counts calendar-month steps and ignores the day; a start in month 11 and
                        // an end in month 2 of the next year gives 1*12 + (2-11) = 3.
                        int moth = (endYear - startYear) * 12 + (tempendTime.Month - tempTime.Month);

                        Dictionary<string, string> d = new Dictionary<string, string>();
                        // Start and end in the same month make a single range from the start date
                        // to the end date.
                        if (moth == 0)
                        {
                            if (tempendTime < tempStartTime)
                                d[ProjectConstant.DateIsComplete] = ProjectConstant.DateFalseStr;
                            else
                                d[ProjectConstant.DateIsComplete] = ProjectConstant.DateTrueStr;
                            d[ProjectConstant.SelectDateTxt] = startDateTime;
                            d[ProjectConstant.SelectEndTime] = endDateTime;


                            lstDateSource.Add(d);
                        }
                        else
                        {
                            //第1个月起始
                            string startDate = startDateTime;
                            // With moth = 3 the loop makes three full-month ranges and the block
                            // after it adds the fourth, partial month; the first range starts on
                            // the start date itself, not on the first of its month.
                            while (moth > 0)
                            {
                                Dictionary<string, string> d1 = new Dictionary<string, string>
                                {
                                    {ProjectConstant.SelectDateTxt, startDate}
                                };
                                // temp is the first day of the current month, and adding
                                // DaysInMonth-1 days gives the month's last day, e.g. day 1 + 28
                                // in a 29-day February.
                                string temp = string.Format(ProjectConstant.DateMonthFormat, startYear, startMonth);
                                //当月的天数
                                int day = DateTime.DaysInMonth(startYear, startMonth);
                                //当月结束
                                DateTime dateMonthEnd =
                                    DateTime.Parse(temp).AddDays(day - 1);

                                // Each monthly range is flagged by its own month end, not by the
                                // overall end date.
                                if (dateMonthEnd < tempStartTime)
                                    d1[ProjectConstant.DateIsComplete] = ProjectConstant.DateFalseStr;
                                else
                                    d1[ProjectConstant.DateIsComplete] = ProjectConstant.DateTrueStr;
                                temp = DateTime.Parse(temp).AddDays(day - 1).ToString(ProjectConstant.DateShortFormat);
                                d1[ProjectConstant.SelectEndTime] = temp;

                                lstDateSource.Add(d1);
                                moth--;
                                startMonth++;
                                // Month 13 rolls over to month 1 of the next year, so ranges can
                                // cross a year boundary.
                                if (startMonth > 12)
                                {
                                    startYear++;
                                    startMonth = 1;
                                }

                                // The next range starts at the date built from the new year and
                                // month with DateMonthsDayFormat.
                                startDate = string.Format(ProjectConstant.DateMonthsDayFormat, startYear, startMonth);
                            }
                            // moth is 0 here whenever it started positive; an end month before the
                            // start month makes moth negative, so both the loop and this block are
                            // skipped and the list stays empty.
                            if (moth == 0)
                            {
                                d = new Dictionary<string, string>();
                                if (tempendTime < tempStartTime)
                                    d[ProjectConstant.DateIsComplete] = ProjectConstant.DateFalseStr;
                                else
                                    d[ProjectConstant.DateIsComplete] = ProjectConstant.DateTrueStr;

                                // The last range runs from the start of the end month to the exact
                                // end date, flagged by comparing the end date with the threshold.
                                d[ProjectConstant.SelectDateTxt] = startDate;
                                d[ProjectConstant.SelectEndTime] = endDateTime;
                                lstDateSource.Add(d);
                            }
                        }
                    }
                }

                return lstDateSource;
            }
            catch (Exception exc)
            {
                // Returns null rather than an empty list, so callers must tell a failure apart
                // from a period with no ranges.
                CommonFunctions.WriteExceptionLog(exc, "SetDateRange()-加载待情况查询时间段时异常");
                return null;
            }
        }

        /// <summary>
        /// 构建默认参数
        /// </summary>
        /// <returns>返回参数字典</returns>
        private IDictionary<string, string> BuildDefaultOptions()
        {
            // Each call builds a new dictionary holding three fixed key/value pairs, so a caller
            // that changes it does not affect later calls.
            Dictionary<string, string> options = new Dictionary<string, string>();
            options.Add(StringResources.CryptoHelpers.DecryptString(220530), StringResources.CryptoHelpers.DecryptString(219150));
            options.Add(StringResources.CryptoHelpers.DecryptString(220544), StringResources.CryptoHelpers.DecryptString(220568));
            options.Add(StringResources.CryptoHelpers.DecryptString(220634), StringResources.CryptoHelpers.DecryptString(123834));
            return options;
        }

        #region 下载统一状态记录触发事件
        /// <summary>
        /// 重置下载执行状态
        /// </summary>
        private void ResetState()
        {
            // The last result starts as failure, so a run that never records an outcome reports
            // failure, and clearing both collections keeps an earlier run's entries out of the
            // next one.
            lastResult2 = RemoteResult.失败;
            statusMessage2 = "";
            BgdDictionary.Clear();
            FailItems.Clear();
        }

        /// <summary>
        /// 调用委托
        /// </summary>
        /// <param name="gdDownloadInfo"></param>
        private void RaiseLogEvent(GdDownloadInfo gdDownloadInfo)
        {
            // With no subscribers nothing is raised; otherwise the info is wrapped in
            // BgdDownloadLogEventArgs with this helper as sender.
            if (LogHandler != null)
            {
                LogHandler(this, new BgdDownloadLogEventArgs(gdDownloadInfo));
            }
        }

        #endregion
    }
}
