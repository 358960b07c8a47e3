/*
 * Finishes, reports and logs a customs declaration download for this view model, and checks the
 * input that starts one. ValidateAndStartDownload clears the previous results and counters,
 * validates either an 18-digit declaration number or a date range, then runs
 * ProcessDeclarationDownload on a background STA thread kept in ycDownBgdThread. CloseForm deletes
 * temporary query rows keyed by the sequence numbers gathered in listBgdSpxh, builds the summary
 * text from downBgdCount, downCount, RepeatItems and FailItems, and aborts both download threads.
 * DetailsForm and BackForm switch the IsFly flags between the result views, and SaveDownloadLog
 * writes LogList to a timestamped XML file and records it in the index at Log.XmlPath.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using TelriRix.Helper;
using TelriRix.Model;


namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        #region 关闭窗体

        public void CloseForm()
        {
            try
            {
                // Deletes are built only when sequence numbers were collected; an empty list skips
                // the database call entirely.
                if (listBgdSpxh.Count > 0)
                {
                    int j = 0;
                    List<string> StrQrySql = new List<string>();

                    StringBuilder strSpxh = new StringBuilder();

                    string strCopno;

                    foreach (string m in listBgdSpxh)
                    {
                        // Each value is quoted and any single quote is doubled, so O'K becomes
                        // 'O''K', with a trailing comma that is trimmed before use.
                        strSpxh.Append("'" + m.Replace("'", "''") + "',");
                        j = j + 1;
                        // Flushes every 5000 values into their own delete statements so no IN list
                        // exceeds 5000 entries; 12000 values give batches of 5000, 5000 and a 2000
                        // tail handled after the loop.
                        if (j % 5000 == 0)
                        {
                            if (strSpxh.Length > 0)
                            {
                                // Remove changes the builder itself and drops the last comma; the
                                // builder is then cleared for the next batch.
                                strCopno = strSpxh.Remove(strSpxh.Length - 1, 1).ToString();

                                //如果版本区分是大通关运行，则对接报关单物理临时表操作
                                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.DTG)
                                {
                                    StrQrySql.Add("delete from CUS_MF_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");
                                }
                                else
                                {
                                    StrQrySql.Add("delete from CUS_TMF_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");
                                    StrQrySql.Add("delete from CUS_TMTI_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");

                                    // The two assemble tables are cleared only when
                                    // IsManageProject is false; the second is also matched on its
                                    // strCopNo column.
                                    if (GlobalSystemParam.IsManageProject == false)
                                    {
                                        StrQrySql.Add("delete from CUS_BD_ASSEMBLE_QUERYITEMMODE_T where strTaskSequence in(" + strCopno + ")");
                                        StrQrySql.Add("delete from CUS_BD_ASSEMBLE_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ") or strCopNo in(" + strCopno + ")");
                                    }
                                }
                            }
                            strSpxh.Clear();
                        }
                    }
                    // Handles the remainder after the last full batch; when the count is an exact
                    // multiple of 5000 the builder is already empty and nothing is added.
                    if (strSpxh.Length > 0)
                    {
                        strCopno = strSpxh.Remove(strSpxh.Length - 1, 1).ToString();

                        //如果版本区分是大通关运行，则对接报关单物理临时表操作
                        if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.DTG)
                        {
                            StrQrySql.Add("delete from CUS_MF_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");
                        }
                        else
                        {
                            StrQrySql.Add("delete from CUS_TMF_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");
                            StrQrySql.Add("delete from CUS_TMTI_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ")");

                            if (GlobalSystemParam.IsManageProject == false)
                            {
                                StrQrySql.Add("delete from CUS_BD_ASSEMBLE_QUERYITEMMODE_T where strTaskSequence in(" + strCopno + ")");
                                StrQrySql.Add("delete from CUS_BD_ASSEMBLE_QUERYCNTMODE_T where strTaskSequence in(" + strCopno + ") or strCopNo in(" + strCopno + ")");
                            }
                        }
                    }

                    // All collected statements go to the data layer in a single UserDefineExecute
                    // call. The list is cleared afterwards, so a later CloseForm does not repeat
                    // these deletes.
                    new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess().UserDefineExecute(StrQrySql);
                    listBgdSpxh.Clear();
                }
                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                // Pauses the calling thread for half a second before the final result texts are
                // set.
                Thread.Sleep(500);
                DownStatus = "本次查询已完毕：";
                DownResult = "下载成功！";
                // With downBgdCount 10 and downCount 8 this reads "共检索 10单, 成功接收 8单。", and the
                // ignored counts may be appended below.
                DownInfo = "共检索 " + downBgdCount + "单, 成功接收 " + downCount + "单。";
                // The details button is hidden only when there are neither repeated nor failed
                // items.
                if (!RepeatItems.Any() && !FailItems.Any())
                {
                    IsDisplayDetailsButton = Visibility.Hidden;
                }
                else
                {
                    // The two formats differ only in the comma placed before the ignored-items
                    // text.
                    if (UseAltInfoFormat)
                    {
                        DownInfo = DownInfo + "忽略 " + RepeatItems.Count() + "单重复数据和" + FailItems.Count() + "单录入失败数据！";
                    }
                    else
                    {
                        DownInfo = DownInfo + ",忽略 " + RepeatItems.Count() + "单重复数据和" + FailItems.Count() + "单录入失败数据！";
                    }

                    IsDisplayDetailsButton = Visibility.Visible;
                }
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                // Both download threads are aborted after the results are shown; a null reference
                // means that thread was never created.
                if (DownloadThread != null)
                    DownloadThread.Abort();

                if (ycDownBgdThread != null)
                    ycDownBgdThread.Abort();
            }
            catch (Exception e)
            {
                // Any exception from the deletes, the status updates or the aborts is logged under
                // "CloseForm" and not rethrown.
                Logger.WriteException(e, "CloseForm");
            }
        }
        #endregion

        #region 返回

        /// <summary>
        /// 返回
        /// </summary>
        public void BackForm()
        {
            // Reverses DetailsForm, which sets IsFlyAchieve1 to true, while keeping the download
            // result shown.
            IsFlyRealtimeInformation = false;
            IsFlyDownloadResult = true;
            IsFlyAchieve1 = false;
        }
        #endregion

        #region 查看详情

        /// <summary>
        /// 查看详情
        /// </summary>
        public void DetailsForm()
        {
            // Rebuilds the grid from scratch on each call, so repeated clicks do not duplicate
            // rows.
            GdDownloadResultItems.Clear();
            // The grid gets one row per index of the longer list, and the shorter side is padded
            // with "". With 3 failures and 1 repeat, row 1 holds both and rows 2 and 3 hold
            // failures only.
            if (FailItems.Count() == RepeatItems.Count())
            {
                for (int i = 0; i < FailItems.Count(); i++)
                {
                    GdDownloadResultItems.Add
                    (
                        new GdDownloadResultItem()
                        {
                            GdDownRecNo = (i + 1).ToString(),
                            GdFailItem = FailItems[i],
                            GdRepeatItem = RepeatItems[i]
                        }
                    );
                }
            }
            else if (FailItems.Count() > RepeatItems.Count())
            {
                for (int i = 0; i < FailItems.Count(); i++)
                {
                    if (i >= RepeatItems.Count())
                    {
                        GdDownloadResultItems.Add
                        (
                            new GdDownloadResultItem()
                            {
                                GdDownRecNo = (i + 1).ToString(),
                                GdFailItem = FailItems[i],
                                GdRepeatItem = ""
                            }
                        );
                    }
                    else
                    {
                        GdDownloadResultItems.Add
                        (
                            new GdDownloadResultItem()
                            {
                                GdDownRecNo = (i + 1).ToString(),
                                GdFailItem = FailItems[i],
                                GdRepeatItem = RepeatItems[i]
                            }
                        );
                    }
                }
            }
            else
            {
                for (int i = 0; i < RepeatItems.Count(); i++)
                {
                    if (i >= FailItems.Count())
                    {
                        GdDownloadResultItems.Add
                        (
                            new GdDownloadResultItem()
                            {
                                GdDownRecNo = (i + 1).ToString(),
                                GdFailItem = "",
                                GdRepeatItem = RepeatItems[i]
                            }
                        );
                    }
                    else
                    {
                        GdDownloadResultItems.Add
                        (
                            new GdDownloadResultItem()
                            {
                                GdDownRecNo = (i + 1).ToString(),
                                GdFailItem = FailItems[i],
                                GdRepeatItem = RepeatItems[i]
                            }
                        );
                    }
                }
            }
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
            IsFlyAchieve1 = true;
        }
        #endregion

        #region 下载日志保存

        /// <summary>
        /// 下载日志保存
        /// </summary>
        public void SaveDownloadLog()
        {
            try
            {
                // Relative paths resolve against the process's current directory; both folders are
                // created as needed before the file is saved.
                if (!Directory.Exists("log"))
                {
                    Directory.CreateDirectory("log");

                    Directory.CreateDirectory("log\\GdDownInfo");
                }
                else if (!Directory.Exists("log\\GdDownInfo"))
                {
                    Directory.CreateDirectory("log\\GdDownInfo");
                }
                // The name holds LogDate to the second with hyphens and underscores, so two saves
                // with the same LogDate write to the same file.
                string fileName = LogDate.ToString("log_yyyy-MM-dd_HH-mm-ss");
                XmlDocument doc = new XmlDocument();
                using (System.IO.StringWriter textWriter = new System.IO.StringWriter())
                {
                    // The serializer is built from LogList's runtime type, and the output is
                    // loaded into an XmlDocument before it is saved under log\GdDownInfo.
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(LogList.GetType());
                    xmlSerializer.Serialize(textWriter, LogList);
                    Console.WriteLine(textWriter.ToString());
                    doc.LoadXml(textWriter.ToString());
                    doc.Save($@"log\GdDownInfo\{fileName}.xml");
                }

                var sysDocument = new XmlDocument();
                // With no resolver, external resources referenced by the index file are not
                // fetched while it loads.
                sysDocument.XmlResolver = null;
                // On first use an index is created that holds only an XML declaration and an empty
                // items root, so the load and SelectSingleNode below always find a root.
                if (!System.IO.File.Exists(Log.XmlPath))
                {
                    XmlNode xroot;
                    XmlNode xnode9;
                    xroot = sysDocument.CreateXmlDeclaration("1.0", "utf-8", "");
                    sysDocument.AppendChild(xroot);
                    xnode9 = sysDocument.CreateElement("items");
                    sysDocument.AppendChild(xnode9);
                    sysDocument.Save(Log.XmlPath);
                }

                sysDocument.Load(Log.XmlPath);
                XmlNode xroot0 = sysDocument.SelectSingleNode("items");
                XmlElement xe1 = sysDocument.CreateElement("item");
                XmlElement xe2 = sysDocument.CreateElement("logId");
                xe2.InnerText = LogDate.ToString("yyyy-MM-dd HH:mm:ss");
                xe1.AppendChild(xe2);
                XmlElement xe4 = sysDocument.CreateElement("type");
                // Every entry written here uses the type code "01".
                xe4.InnerText = "01";
                xe1.AppendChild(xe4);
                XmlElement xe5 = sysDocument.CreateElement("declareNo");
                // In number mode the entry stores the declaration number; otherwise it stores the
                // start and end times joined by "到".
                if (IsBgd)
                    xe5.InnerText = Bgd;
                else
                    xe5.InnerText = SDate.ToString("yyyy-MM-dd HH:mm:ss") + " 到 " + EDate.ToString("yyyy-MM-dd HH:mm:ss");
                xe1.AppendChild(xe5);
                XmlElement xe6 = sysDocument.CreateElement("filePath");
                // Only the file name is stored, relative to the log\GdDownInfo folder written
                // above.
                xe6.InnerText = fileName + ".xml";
                xe1.AppendChild(xe6);
                xroot0.AppendChild(xe1);

                sysDocument.Save(Log.XmlPath);
            }
            catch (Exception e)
            {
                // Failures in either file step are logged, not rethrown; if the index save fails
                // after the detail file was written, that file has no index entry.
                Logger.WriteException(e, "SaveDownloadLog");
            }

        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// Resets the query screen: SetCheckBgdStatusIco runs while the state is Wait and 空, then
        /// the state moves to 设置条件 and Proceed, and the declaration number and error text are
        /// emptied.
        /// </summary>
        private void PrepareBgdCheck()
        {
            CheckBgdStatus = CheckBgdStatus.Wait;
            DBgdItem = DownBgdItem.空;
            SetCheckBgdStatusIco();
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            Bgd = string.Empty;
            ErrorMessage = string.Empty;
        }

        private void ValidateAndStartDownload()
        {
            // Results and counters are cleared before validation, so a rejected input still
            // discards the previous run's results.
            FailItems.Clear();
            RepeatItems.Clear();
            GdDownInfoItems.Clear();
            processedKeys.Clear();
            bgdSpxhDrList.Clear();
            bgdSpxhInfoList.Clear();
            downCount = 0;
            downBgdCount = 0;
            if (IsBgd)
            {
                if (Bgd.Length == 0)
                {
                    ErrorMessage = "报关单号为空";
                    return;
                }
                // The number must be exactly 18 digits with nothing before or after it.
                string pattern = "^\\d{18}$";
                if (!Regex.IsMatch(Bgd, pattern))
                {
                    ErrorMessage = "报关单号为空";
                    return;
                }
            }
            else
            {
                // Only the date parts are compared, so a start later on the same day as the end
                // still passes.
                if (SDate.Date > EDate.Date)
                {
                    ErrorMessage = "起始时间大于终止时间";
                    return;
                }
                // The span uses the full times, and Days counts whole days only: 93 days 23 hours
                // gives 93 and is allowed, while 94 days is rejected.
                TimeSpan span = new TimeSpan(EDate.Ticks - SDate.Ticks);
                if (span.Days > 93)
                {
                    ErrorMessage = "您设置的下载起止日期大于15天，建议改用报关单号查询模式进行报关单下载！";
                    return;
                }
            }
            // These view and status changes happen before the thread starts, so the realtime view
            // is already shown when the download begins.
            IsFlyRealtimeInformation = true;
            this.CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.执行下载;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            // The thread is kept in ycDownBgdThread so CloseForm can abort it. It is a background
            // thread, so it does not keep the process alive, and its STA apartment must be set
            // before Start.
            ycDownBgdThread = new Thread(new ThreadStart(ProcessDeclarationDownload));
            ycDownBgdThread.IsBackground = true;
            ycDownBgdThread.SetApartmentState(ApartmentState.STA);
            ycDownBgdThread.Start();
        }

        #endregion
    }
}
