/*
 * Fetches settlement files and records from online services, stores them locally and reports the
 * outcome as an InterfaceResultEntity whose code "0" marks failure. FeedbackDownload, DLZMDownload
 * and FPDownload share one pattern: call the shared OnlineAsynDownloadProcessing instance, decode
 * the Base64 attachment, write it to a path vetted by GetPathInFolder, and return the saved path
 * (FPDownload returns the result of analyzing the file instead). BGDDownload splits a date range
 * into calendar-month spans with GetDate, downloads and analyzes the spans in order, and totals
 * the added and skipped counts. The public methods wrap their work in try blocks that log the
 * exception and return a failure result instead of throwing.
 */
using System;
using System.Collections.Generic;
using CaldaNia;
using Entities;
using ETRIMP_Common;
using System.IO;
using DradaZo.Bgd;

namespace DradaZo.YearEndSettlement
{
    /// <summary>
    /// 在线下载逻辑
    /// </summary>
    public class OnlineDownloadLogic
    {
        /// <summary>
        /// Shared by FeedbackDownload, DLZMDownload and FPDownload; each makes one call on it per
        /// request and reads code, msg and body from the returned entity.
        /// </summary>
        OnlineAsynDownloadProcessing onlineDownload = new OnlineAsynDownloadProcessing();
        /// <summary>
        /// 反馈下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="sbym"></param>
        /// <param name="dzType"></param>
        /// <returns></returns>
        public InterfaceResultEntity FeedbackDownload(string cpcode, string sbym, CommonEnum.YZQFKTypeEnum fkType, string dztype)
        {
            InterfaceResultEntity result = new InterfaceResultEntity();
            try
            {
                // Only YZQFK selects the plain feedback download; any other enum value goes to the
                // DZ variant, the only one that receives dztype.
                if (CommonEnum.YZQFKTypeEnum.YZQFK.Equals(fkType))
                {
                    result = onlineDownload.DownloadYzqFk(cpcode, sbym);
                }
                else
                {
                    result = onlineDownload.DownloadDZYzqFk(cpcode, sbym, dztype);
                }
                if (Const.RESULT_CODE_SUCCESS.ToString().Equals(result.code))
                {
                    // A success code can still carry the DownloadFail name as msg; that result is
                    // passed back unchanged, no file is written and body is never cast to
                    // FkResultEntity.
                    if (CommonEnum.InterfaceResultCodeEnum.DownloadFail.ToString() == result.msg)
                    {
                        return result;
                    }
                    FkResultEntity fkResult = (FkResultEntity)result.body;
                    string path = "";
                    // A timestamp is inserted before every ".zip" in the name, so "fk.zip" becomes
                    // e.g. "fk-20240105093000.zip" and downloads in different seconds get distinct
                    // files; within the same second FileMode.Create overwrites the earlier file.
                    path = GetPathInFolder(GetYZQFKSaveFilePath(), fkResult.fileName.Replace(".zip", "-" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip"));
                    // Convert.FromBase64String throws FormatException on malformed text, which
                    // ends in the catch block as an Error result.
                    byte[] bytes = Convert.FromBase64String(fkResult.Attachment);
                    if (bytes != null)
                    {
                        using (MemoryStream ms = new MemoryStream(bytes))
                        {
                            using (FileStream fileStream = new FileStream(path, FileMode.Create))
                            {
                                ms.WriteTo(fileStream);
                            }
                        }
                    }
                    // On success body changes from the FkResultEntity to the saved path string, so
                    // callers must read it as a path.
                    result.body = path;
                }
                return result;

            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "反馈文件下载");
                // Failure here means code "0" and msg "Error:" followed by the exception message.
                result.code = 0.ToString();
                result.msg = CommonEnum.InterfaceResultCodeEnum.Error.ToString() + ":" + e.Message;
                return result;
            }
        }

        /// <summary>
        /// 拼接文件路径，并确认其位于指定目录之内
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string GetPathInFolder(string folder, string fileName)
        {
            // Joins with a backslash, resolves both paths and throws IOException unless the result
            // lies strictly inside folder. Example: folder "C:\Out" with name "..\x.zip" resolves
            // to "C:\x.zip", which lacks the prefix "C:\Out\" and is rejected; an empty name
            // resolves to "C:\Out\" itself and fails the length test.
            string path = folder + "\\" + fileName;
            // The trailing separator keeps a sibling such as "C:\OutOther\x.zip" from passing the
            // prefix test for "C:\Out".
            string fullFolder = Path.GetFullPath(folder + "\\");
            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) || fullPath.Length <= fullFolder.Length)
            {
                throw new IOException("文件名不在保存目录内: " + fileName);
            }
            // The unresolved joined string is returned, not fullPath.
            return path;
        }

        /// <summary>
        /// 取YZQFK保存路径
        /// </summary>
        /// <returns></returns>
        private string GetYZQFKSaveFilePath()
        {
            // Any exception while reading the configured path or creating the directory is logged
            // and turns into a null return.
            try
            {
                //自定义的target path
                string targetPath = new CommonXmlManager().GetExportPath();
                string savePath = "";

                // An unset export path falls back to the application directory.
                if (string.IsNullOrEmpty(targetPath))
                {
                    targetPath = System.AppDomain.CurrentDomain.BaseDirectory;
                }

                // A path already ending in "\YZQFK\" is returned as is, and unlike the other
                // branches its directory is not checked or created.
                if (targetPath.EndsWith("\\YZQFK\\"))
                {
                    return targetPath;
                }
                else if (targetPath.EndsWith("\\"))
                {
                    savePath = targetPath + "YZQFK\\";      //目标路径
                }
                else
                {
                    savePath = targetPath + "\\YZQFK\\";      //目标路径
                }

                //目录不存在，创建目录
                if (!Directory.Exists(savePath))
                {
                    // DirectoryInfo.Create also creates any missing parent directories of the
                    // export path.
                    DirectoryInfo d = new DirectoryInfo(savePath);
                    d.Create();
                }

                return savePath;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "取YZQFK保存路径");
                return null;
            }
        }

        /// <summary>
        /// BGD下载
        /// </summary>
        /// <param name="kakmm"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public InterfaceResultEntity BGDDownload(string cpcode, string kakmm, string startTime, string endTime,string bgdNo)
        {
            // Spans are processed in order and the first failing download or analysis stops the
            // loop, returning code "0" with msg built from the numeric DownloadFail value and the
            // download's Msg; counts gathered from earlier spans are dropped. cpcode and kakmm are
            // only passed through to the downloader.
            InterfaceResultEntity result = new InterfaceResultEntity();
            try
            {
                // Convert.ToDateTime throws on unparsable text and GetDate returns null when it
                // fails; either way the catch block reports an Error result.
                List<DownloadTimeSpan> dowloadSpanList = GetDate(Convert.ToDateTime(startTime), Convert.ToDateTime(endTime));
                int addCount = 0;
                int skipCount = 0;
                BgdDownloadHelper bgdDownload = new BgdDownloadHelper();
                BgdAnalyzeLogic analyzeLogic = new BgdAnalyzeLogic();
                foreach (DownloadTimeSpan timeSpan in dowloadSpanList)
                {
                    BgdDownloadResult downloadResult = bgdDownload.DownloadByDate(kakmm, timeSpan.StartTime, timeSpan.EndTime, false,cpcode);
                    if (Const.RESULT_CODE_SUCCESS.ToString().Equals(downloadResult.code))
                    {
                        InterfaceResultEntity analyzeResult = analyzeLogic.BgdAnalyze(timeSpan.StartTime, timeSpan.EndTime, downloadResult.BgdDic);
                        if (Const.RESULT_CODE_SUCCESS.ToString().Equals(analyzeResult.code))
                        {
                            // addCount and skipCount are strings on DownloadCountEntity, so each
                            // is parsed before summing and the totals are turned back into strings
                            // below.
                            addCount += Convert.ToInt32(((DownloadCountEntity)analyzeResult.body).addCount);
                            skipCount += Convert.ToInt32(((DownloadCountEntity)analyzeResult.body).skipCount);
                        }
                        else
                        {
                            result.code = 0.ToString();
                            result.msg = ((int)CommonEnum.InterfaceResultCodeEnum.DownloadFail).ToString() + ":" + downloadResult.Msg;
                            return result;
                        }
                    }
                    else
                    {
                        result.msg = ((int)CommonEnum.InterfaceResultCodeEnum.DownloadFail).ToString() + ":" + downloadResult.Msg;
                        result.code = 0.ToString();
                        return result;
                    }
                }
                DownloadCountEntity downloadCount = new DownloadCountEntity();
                downloadCount.addCount = addCount.ToString();
                downloadCount.skipCount = skipCount.ToString();
                // When GetDate yields an empty list, as it does when the end month precedes the
                // start month, the loop is skipped and success is reported with both counts "0".
                result.code = Const.RESULT_CODE_SUCCESS.ToString();
                result.msg = CommonEnum.InterfaceResultCodeEnum.Normal.ToString();
                result.body = downloadCount;
                return result;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "BGD下载");
                result.code = 0.ToString();
                result.msg = CommonEnum.InterfaceResultCodeEnum.Error.ToString() + ":" + e.Message;
                return result;
            }
        }

        /// <summary>
        /// 根据开始时间和结束时间取得两个月之间的所有日期（月份）
        /// </summary>
        /// <param name="beginTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        private List<DownloadTimeSpan> GetDate(DateTime beginTime, DateTime endTime)
        {
            ///期存储月份集合
            try
            {
                // Splits the range at month boundaries; sum counts month changes. Example: begin
                // 2023-11-15 10:00 and end 2024-01-20 10:00 give (2024-2023)*12+1-11 = 2,
                // producing 2023-11-15 00:00 to 2023-11-30 00:00, then 2023-12-01 to 2023-12-31,
                // then 2024-01-01 to 2024-01-20 10:00.
                List<DownloadTimeSpan> listDateTimeSpan = new List<DownloadTimeSpan>();

                // Only the first span of a multi-month range starts from this midnight-truncated
                // date; the same-month case keeps beginTime's time of day.
                string date = beginTime.ToString("yyyy-MM-dd 00:00:00");

                //代开始时间和结束时间转换成日期格式
                DateTime dt_sta = beginTime;
                DateTime dt_end = endTime;

                //本次要取到几个月的数据
                int start = dt_sta.Year;
                int startMonth = dt_sta.Month;
                int end = dt_end.Year;
                int endMonth = dt_end.Month;
                int sum = (end - start) * 12 + endMonth - beginTime.Month;


                // A range inside one month becomes a single span running exactly from beginTime to
                // endTime.
                if (sum == 0)
                {
                    DownloadTimeSpan timeSpan = new DownloadTimeSpan();
                    timeSpan.StartTime = beginTime;
                    timeSpan.EndTime = endTime;
                    listDateTimeSpan.Add(timeSpan);
                }
                else
                {
                    string tempDate = date;
                    while (sum > 0)
                    {
                        DownloadTimeSpan timeSpan = new DownloadTimeSpan();
                        timeSpan.StartTime = DateTime.ParseExact(tempDate, "yyyy-MM-dd 00:00:00", System.Globalization.CultureInfo.InvariantCulture);

                        string startTime = string.Format("{0}-{1}", start, startMonth);
                        int ss = DateTime.DaysInMonth(start, startMonth);
                        // The last day is found by adding DaysInMonth minus one days to day 1, so
                        // each full-month span ends at midnight at the start of that last day.
                        startTime = DateTime.Parse(startTime).AddDays(ss - 1).ToString("yyyy-MM-dd 00:00:00");
                        timeSpan.EndTime = DateTime.ParseExact(startTime, "yyyy-MM-dd 00:00:00", System.Globalization.CultureInfo.InvariantCulture);

                        listDateTimeSpan.Add(timeSpan);

                        sum--;

                        startMonth += 1;

                        // Moving past December rolls over to January of the next year.
                        if (startMonth > 12)
                        {
                            start += 1;

                            startMonth = 1;
                        }

                        // Later spans start on day 1 of the next month, zero-padded to match the
                        // exact format used when parsing tempDate.
                        tempDate = string.Format("{0}-{1:D2}-01 00:00:00", start, startMonth);

                    }


                    // After the loop sum is 0 whenever it started positive, so the final partial
                    // month from day 1 of the end month to endTime is added; if sum started
                    // negative the loop never runs, this test fails and the list stays empty.
                    if (sum == 0)
                    {
                        DownloadTimeSpan timeSpan = new DownloadTimeSpan();
                        timeSpan.StartTime = DateTime.ParseExact(tempDate, "yyyy-MM-dd 00:00:00", System.Globalization.CultureInfo.InvariantCulture);
                        timeSpan.EndTime = endTime;
                        listDateTimeSpan.Add(timeSpan);
                    }


                }

                return listDateTimeSpan;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "日期区间");
                // The null return makes the caller's foreach throw, which its own catch block
                // reports.
                return null;
            }

        }


        /// <summary>
        /// 电子完税证明下载
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dlzmNo"></param>
        /// <returns></returns>
        public InterfaceResultEntity DLZMDownload(string cpcode, string startTime, string endTime, string dlzmNo)
        {
            // Follows the FeedbackDownload pattern, but saves into a fixed DLZMFiles folder under
            // the application base directory and keeps the server's file name without a timestamp.
            InterfaceResultEntity result = new InterfaceResultEntity();
            try
            {
                result = onlineDownload.DownloadDLZM(cpcode, startTime, endTime, dlzmNo);
                if (Const.RESULT_CODE_SUCCESS.ToString().Equals(result.code))
                {
                    if (CommonEnum.InterfaceResultCodeEnum.DownloadFail.ToString() == result.msg)
                    {
                        return result;
                    }
                    FkResultEntity fkResult = (FkResultEntity)result.body;
                    string dirPath = System.AppDomain.CurrentDomain.BaseDirectory + "DLZMFiles";
                    if (Directory.Exists(dirPath))
                    {
                        // The folder and every earlier file in it are removed before each save, so
                        // it holds at most the latest download.
                        Directory.Delete(dirPath, true);
                    }
                    System.Threading.Thread.Sleep(500);
                    string path = "";
                    // Backslashes in the server's name become forward slashes before the
                    // containment check; Path.GetFullPath treats both as separators on Windows, so
                    // "..\" segments are still resolved and rejected.
                    path = GetPathInFolder(System.AppDomain.CurrentDomain.BaseDirectory + "DLZMFiles", fkResult.fileName.Replace("\\", "/"));
                    byte[] bytes = Convert.FromBase64String(fkResult.Attachment);
                    if (bytes != null)
                    {
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        using (MemoryStream ms = new MemoryStream(bytes))
                        {
                            // OpenOrCreate behaves as a fresh create here because the folder was
                            // emptied just before.
                            using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate))
                            {
                                ms.WriteTo(fileStream);
                            }
                        }
                    }

                    result.body = path;
                }
                return result;

            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "电子证明文件下载");
                result.code = 0.ToString();
                // Unlike FeedbackDownload and BGDDownload, the failure msg holds only the numeric
                // DownloadFail value, without the exception text.
                result.msg = ((int)(CommonEnum.InterfaceResultCodeEnum.DownloadFail)).ToString();
                return result;
            }
        }

        /// <summary>
        /// 发票下载
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public InterfaceResultEntity FPDownload(string cpcode, string startTime, string endTime)
        {
            // Same flow as DLZMDownload with an FPFiles folder, except that the saved file is
            // handed to the invoice analyzer.
            InterfaceResultEntity result = new InterfaceResultEntity();
            // Built before the try block, so an exception from this constructor is not caught
            // here.
            InvoceAnalyzeLogic analyzeLogic = new InvoceAnalyzeLogic();
            try
            {
                result = onlineDownload.DownloadFp(cpcode, startTime, endTime);
                if (Const.RESULT_CODE_SUCCESS.ToString().Equals(result.code))
                {
                    if (CommonEnum.InterfaceResultCodeEnum.DownloadFail.ToString() == result.msg)
                    {
                        return result;
                    }
                    FkResultEntity fkResult = (FkResultEntity)result.body;
                    string dirPath = System.AppDomain.CurrentDomain.BaseDirectory + "FPFiles";
                    if (Directory.Exists(dirPath))
                    {
                        Directory.Delete(dirPath, true);
                    }
                    System.Threading.Thread.Sleep(500);
                    string path = "";
                    path = GetPathInFolder(System.AppDomain.CurrentDomain.BaseDirectory + "FPFiles", fkResult.fileName.Replace("\\", "/"));
                    byte[] bytes = Convert.FromBase64String(fkResult.Attachment);
                    if (bytes != null)
                    {
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        using (MemoryStream ms = new MemoryStream(bytes))
                        {
                            using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate))
                            {
                                ms.WriteTo(fileStream);
                            }
                        }
                    }
                    // The analysis result replaces the download result entirely: code, msg and
                    // body now come from FPAnalyze, and the saved path is not returned.
                    result = analyzeLogic.FPAnalyze(path);


                }
                return result;

            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "发票电子文件下载");
                result.code = 0.ToString();
                // As in DLZMDownload, the failure msg is the numeric DownloadFail value alone,
                // while the exception details go only to the log.
                result.msg = ((int)(CommonEnum.InterfaceResultCodeEnum.DownloadFail)).ToString();
                return result;
            }
        }

    }
}
