/*
 * Drives the closing, back-navigation, detail view and log-saving steps of the invoice query and
 * download screen by setting shared status properties of the view model. Closing builds a summary
 * from the search and download counters and from the repeated and failed lists, shows the details
 * button when either list has entries, and stops the worker held in tdo. The detail view reads the
 * same two lists and pairs them by index into result rows. Saving writes LogList to a per-day XML
 * file and appends an entry to a shared query log index. The IsFly flags choose which panel is
 * shown.
 */
using LannoRel.Model;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using LannoRel.View;
using System.IO;
using System.Windows.Controls;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 提供查询日志的条件和状态
    /// </summary>
    public partial class DownloadInfoViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 设置计划任务查询日志界面中的关闭事件
        /// </summary>
        /// <param name="win"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseForm(Window win)
        {
            try
            {
                // Marks the check as succeeded and the download item as finished before any
                // summary text is written.
                CheckSdStatus = CheckSdStatus.Succeed;
                DSdItem = DownSdItem.下载结束;
                CheckSdStatus = CheckSdStatus.Succeed;
                // Pauses the calling thread for 500 ms after the finished states are set and
                // before the status texts are replaced.
                System.Threading.Thread.Sleep(500);
                DownStatus = "正在停止查询...";
                DownResult = "停止下载，已下载完成。";
                // Example: downSdCount 10 and downCount 8 give 已搜索10张发票，已下载8份发票。
                DownInfo = "已搜索" + downSdCount + "张发票，已下载" + downCount + "份发票。";
                //判断下载失败数据和重复数据是否存在，存在则显示详细按钮
                if (RepeatItems.Any() || FailItems.Any())
                {
                    // Either branch appends the two list counts; for example, 2 repeats and 1
                    // failure add 共2张重复发票，共1张下载失败发票。
                    if (JWbHBPjIrZ)
                    {
                        DownInfo += " 共" + RepeatItems.Count() + "张重复发票，共" +
                                    FailItems.Count() + "张下载失败发票。";
                    }
                    else
                    {
                        DownInfo += " 共" + RepeatItems.Count() + "张重复发票，共" + FailItems.Count() +
                                    "张下载失败发票。";
                    }
                    // The details button appears only when at least one repeated or failed invoice
                    // exists.
                    IsDisplayDetailsButton = Visibility.Visible;
                }
                else
                {
                    // Hidden hides the button but keeps its layout space.
                    IsDisplayDetailsButton = Visibility.Hidden;
                }
                // Switches to the download result panel and closes the realtime information panel.
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                // The abort is skipped when tdo is null.
                if (tdo != null)
                    tdo.Abort();
            }
            catch (Exception ee)
            {
                // Any failure in the steps above, including the abort, goes to MessageView with
                // the tag Close and is not passed on to the caller.
                Exception exce = ee;
                MessageView.DisplayExceptionMessageBackground(exce, "Close");
            }
        }

        /// <summary>
        /// 设置后退事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BackForm()
        {
            // Closes the detail panel and returns to the download result panel, with the realtime
            // panel kept closed.
            IsFlyAchieve1 = false;
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
        }

        /// <summary>
        /// 展示详细下载结果
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DetailsForm()
        {
            #region 重复和下载失败详细
            // Clearing first stops repeated calls from adding duplicate rows.
            SdDownloadResultItems.Clear();
            // Builds one row per index, up to the length of the longer list, and pads the shorter
            // side with an empty string. DetailsNumber is the 1-based index. When the lists are
            // the same length, every row holds one entry from each.
            if (FailItems.Count() == RepeatItems.Count())
            {
                int i = 0;
                while (true)
                {
                    if (i >= FailItems.Count())
                        break;
                    var ft = new SdDownloadResultItem();
                    ft = new SdDownloadResultItem()
                             {
                                 DetailsNumber = (i + 1).ToString(),
                                 DetailsInvoice = FailItems[i],
                                 RepeatInvoice = RepeatItems[i]
                             };
                    SdDownloadResultItems.Add(ft);
                    i++;
                }
            }
            else if (FailItems.Count() <= RepeatItems.Count())
            {
                // Here RepeatItems is the longer list. For example, 1 failure and 3 repeats give
                // rows 1 to 3, with DetailsInvoice empty in rows 2 and 3.
                int a = 0;
                while (true)
                {
                    if (a >= RepeatItems.Count())
                        break;
                    var ft = new SdDownloadResultItem();
                    if (a >= FailItems.Count())
                    {
                        ft = new SdDownloadResultItem()
                                 {
                                     DetailsNumber = (a + 1).ToString(),
                                     DetailsInvoice = "",
                                     RepeatInvoice = RepeatItems[a]
                                 };
                    }
                    else
                    {
                        ft = new SdDownloadResultItem()
                                 {
                                     DetailsNumber = (a + 1).ToString(),
                                     DetailsInvoice = FailItems[a],
                                     RepeatInvoice = RepeatItems[a]
                                 };
                    }
                    SdDownloadResultItems.Add(ft);
                    a++;
                }
            }
            else
            {
                // Here FailItems is the longer list. For example, 3 failures and 1 repeat give
                // three rows, with RepeatInvoice empty in rows 2 and 3.
                int a = 0;
                while (true)
                {
                    if (a >= FailItems.Count())
                        break;
                    var ft = new SdDownloadResultItem();
                    if (a >= RepeatItems.Count())
                    {
                        ft = new SdDownloadResultItem()
                                 {
                                     DetailsNumber = (a + 1).ToString(),
                                     DetailsInvoice = FailItems[a],
                                     RepeatInvoice = ""
                                 };
                    }
                    else
                    {
                        ft = new SdDownloadResultItem()
                                 {
                                     DetailsNumber = (a + 1).ToString(),
                                     DetailsInvoice = FailItems[a],
                                     RepeatInvoice = RepeatItems[a]
                                 };
                    }
                    SdDownloadResultItems.Add(ft);
                    a++;
                }
            }
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
            // Opens the detail panel only after the rows are filled, the reverse of what BackForm
            // does.
            IsFlyAchieve1 = true;
            #endregion
        }

        /// <summary>
        /// 执行保存日志的操作
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveDownloadLog()
        {
            // Paths are relative to the process's current directory. Either branch leaves both the
            // plugin folder and its log subfolder in place.
            if (!Directory.Exists("发票插件"))
            {
                Directory.CreateDirectory("发票插件");
                Directory.CreateDirectory("发票插件/日志");
            }
            else if (!Directory.Exists("发票插件/日志"))
            {
                Directory.CreateDirectory("发票插件/日志");
            }
            // The date part of downloadStartTime names the snapshot file, so a later save on the
            // same day overwrites it.
            string time = downloadStartTime.ToString("yyyy-MM-dd");
            XmlDocument xDoc = new XmlDocument();
            using (StringWriter sw = new StringWriter())
            {
                // Serializes LogList by its runtime type into a string, then loads that string
                // into an XmlDocument so it can be saved.
                XmlSerializer ser = new XmlSerializer(LogList.GetType());
                ser.Serialize(sw, LogList);
                xDoc.InnerXml = sw.ToString();
                xDoc.Save("发票插件/日志/日志" + time + ".xml");
            }
            XmlDocument xDoc2 = new XmlDocument();
            // The index file is created only once, with a 日志 root. Later saves load it and append,
            // so it gains one 查询日志 entry per save.
            if (!File.Exists("发票插件/日志/查询日志.xml"))
            {
                XmlDeclaration xmldecl = xDoc2.CreateXmlDeclaration("1.0", "utf-8", "");
                xDoc2.AppendChild(xmldecl);
                XmlElement root = xDoc2.CreateElement("日志");
                xDoc2.AppendChild(root);
                xDoc2.Save("发票插件/日志/查询日志.xml");
            }
            xDoc2.Load("发票插件/日志/查询日志.xml");
            // Selecting from the document finds the root only when it is named 日志, as it is when
            // created above.
            XmlNode dNodeX = xDoc2.SelectSingleNode("日志");
            XmlElement rootLog, rootLog1, rootLog2, rootLog3, rootLog4;
            rootLog = xDoc2.CreateElement("查询日志");
            rootLog1 = xDoc2.CreateElement("请求时间");
            // The request time keeps seconds, while the snapshot file name keeps only the day.
            rootLog1.InnerText = downloadStartTime.ToString("yyyy-MM-dd HH:mm:ss");
            rootLog.AppendChild(rootLog1);
            rootLog2 = xDoc2.CreateElement("请求状态");
            rootLog2.InnerText = "下载完成";
            rootLog.AppendChild(rootLog2);
            rootLog3 = xDoc2.CreateElement("查询条件");
            // When IsSd is false, the condition is the SDate to EDate range in 年月日 form. Otherwise
            // it is the text in Bgd.
            if (!IsSd)
            {
                rootLog3.InnerText = SDate.ToString("yyyy年MM月dd日") + "至" +
                                     EDate.ToString("yyyy年MM月dd日");
            }
            else
            {
                rootLog3.InnerText = Bgd;
            }
            rootLog.AppendChild(rootLog3);
            rootLog4 = xDoc2.CreateElement("文件名");
            rootLog4.InnerText = time + ".xml";
            rootLog.AppendChild(rootLog4);
            dNodeX.AppendChild(rootLog);
            xDoc2.Save("发票插件/日志/查询日志.xml");
        }

        /// <summary>
        /// 初始化工具集和查询日志的状态
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitSearchStatus()
        {
            // SetCheckSdStatusIco is called while the status is Wait and DSdItem is 空, before both
            // move on to 设置条件 and Proceed.
            CheckSdStatus = CheckSdStatus.Wait;
            DSdItem = DownSdItem.空;
            SetCheckSdStatusIco();
            DSdItem = DownSdItem.设置条件;
            CheckSdStatus = CheckSdStatus.Proceed;
            // Clears the previous query's condition text and error message so the new search
            // starts empty.
            Bgd = string.Empty;
            ErrorMessage = String.Empty;
        }
    }
}
