/*
 * Saves downloaded report data and shows download progress. checkItemExist uses the downloader's
 * two row counts for an id to decide whether the id is skipped, saved over, or cleared and saved
 * fresh. saveReport and saveOldReport parse a JSON body into a DataTable and stamp a map of shared
 * values onto every row. They then wait until isCheckingStatus becomes true, convert the rows
 * through the downloader, and hand each entry not already stored to saveBgd. Status text goes to
 * the first entry of GdDownInfoItems, and failed keys go to FailItems. SetCheckBgdStatusIco shows
 * the current CheckBgdStatus as an image on one or all of three image controls.
 */
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MiroMex;
using TelriRix.Helper;
using TelriRix.Model;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.LogTools;
using System.Threading;
using System.Windows.Media.Imaging;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// CustomsDeclarationDLVM
    /// </summary>
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// 无重复项判断
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isCover"></param>
        /// <returns></returns>
        public bool checkItemExist(string id, ref bool isCover)
        {
            // A true result means the id is already stored and must not be saved. isCover is reset
            // first so a value left over from the caller cannot leak into a new check.
            bool blExist = false;  //false为不存在
            isCover = false;
            try
            {
                // The GetBgdInfoNumber count takes precedence: the GetBgdNumber count is only
                // looked at when the info count is zero.
                int tmpCount = GetBgdNumber(downloader, id);
                int tmpCount2 = GetBgdInfoNumber(downloader, id);
                if (tmpCount2 > 0)
                {
                    // When UseAltInfoFormat is true, an existing id is skipped by returning true.
                    // Otherwise it is saved over: isCover is set to true and the method returns
                    // false. Both branches remove SaveDirectory from the first item's info text.
                    if (this.UseAltInfoFormat)
                    {
                        blExist = true;
                        // First() throws InvalidOperationException when GdDownInfoItems is empty.
                        // The catch below logs that exception and returns false.
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                        GdDownInfoItems.First().GdDownStatus = (string)LookupText(8674);
                    }
                    else
                    {
                        isCover = true;
                        blExist = false;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                        GdDownInfoItems.First().GdDownStatus = (string)LookupText(8682);
                    }
                    // RepeatItems receives the id once, in either branch, so duplicate ids are not
                    // listed twice.
                    if (!RepeatItems.Contains(id))
                    {
                        RepeatItems.Add(id);
                    }
                }
                else if (tmpCount > 0)
                {
                    // Only GetBgdNumber rows exist for this id, so they are deleted. The method
                    // then returns false, and the id is saved as new.
                    DeleteBgdTableRows(downloader, id);
                }
            }
            catch(Exception ex)
            {
                // Any failure reports the id as not existing.
                LogHelper.WriteError(this.GetType(), ex);
                return false;
            }
            return blExist;
        }
        /// <summary>
        /// 保存报告数据
        /// </summary>
        /// <param name="body"></param>
        /// <param name="isC"></param>
        public void saveReport(string body, bool isC)
        {
            try
            {
                // The "head" value is turned back into text and parsed again, so it may be a
                // nested object or a JSON string. Inside it, "relate" must be a flat
                // string-to-string map and "tables" an array of row objects.
                JObject jHead = (JObject)JsonConvert.DeserializeObject(body);
                jHead = (JObject)JsonConvert.DeserializeObject(jHead["head"].ToString());
                Dictionary<string, string> rdic = JsonConvert.DeserializeObject<Dictionary<string, string>>(jHead["relate"].ToString());
                DataTable dt = JsonConvert.DeserializeObject<DataTable>(jHead["tables"].ToString());
                try
                {
                    // Each relate pair becomes a string column holding the same value on every
                    // row. Example: relate {"a":"1"} and an existing column a holding "x" gives a
                    // new column old_a = "x" and sets a to "1". If there is no column a, one is
                    // added with "1". An old_ column that already exists makes Add throw, and the
                    // outer catch handles that.
                    foreach (var item in rdic)
                    {
                        int tco = 0;
                        if (!dt.Columns.Contains(item.Key))
                        {
                            dt.Columns.Add(item.Key, typeof(string));
                            tco = 0;
                        }
                        else
                        {
                            dt.Columns.Add(DataStringHelper.StringPlus("old_", item.Key), typeof(string));
                            tco = 1;
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            if (tco == 0)
                            {
                                row[item.Key] = item.Value;
                            }
                            else
                            {
                                row[DataStringHelper.StringPlus("old_", item.Key)] = row[item.Key];
                                row[item.Key] = item.Value;
                            }
                        }
                    }
                    // Polls every 500 ms and blocks the calling thread. Nothing is converted or
                    // saved until other code sets isCheckingStatus to true.
                    while (!this.isCheckingStatus)
                    {
                        Thread.Sleep(500);
                    }
                    // A null result means there is nothing to save and the method ends quietly.
                    Dictionary<string, Dictionary<string, object>> r = downloader.CKDataTableToDic(dt);
                    if (r != null)
                    {
                        foreach (var item in r)
                        {
                            // isC is passed by ref, so checkBgdExist can change it. The new value
                            // reaches saveBgd and carries over to every later entry in this loop.
                            if (checkBgdExist(item.Value["hzbsdah"].ToString(), item.Value["hzbsdah"].ToString(), ref isC))
                            {
                                continue;
                            }
                            saveBgd(item.Value, isC);
                        }
                    }
                }

                catch (Exception ex)
                {
                    throw ex;
                }

            }
            catch(Exception ex)
            {
                // jHead from the try block is out of scope here, so the body is parsed again to
                // read the fcrbccxdm key. That key is added to FailItems once.
                LogHelper.WriteError(this.GetType(),ex);
                GdDownInfoItems.First().GdDownStatus = (string)LookupText(5580);
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                JObject jHead = (JObject)JsonConvert.DeserializeObject(body);
                JObject bgdHead = (JObject)JsonConvert.DeserializeObject(jHead["head"].ToString());
                if (!this.FailItems.Contains(bgdHead["fcrbccxdm"].ToString()))
                {
                    this.FailItems.Add(bgdHead["fcrbccxdm"].ToString());
                }
                
            }
        }

        /// <summary>
        /// 保存报告数据
        /// </summary>
        /// <param name="body"></param>
        /// <param name="isC"></param>
        public void saveOldReport(string body, bool isC)
        {
            
            try
            {
                // The steps match saveReport, except here the map comes from the top-level
                // "fileStu" and the rows from "files", with no "head" wrapper. The rows are
                // converted with CKOldDataTableToDic.
                JObject jHead = (JObject)JsonConvert.DeserializeObject(body);
                JsonConvert.DeserializeObject(jHead["fileStu"].ToString());
                JArray.Parse(jHead["files"].ToString());
                Dictionary<string, string> rdic = JsonConvert.DeserializeObject<Dictionary<string, string>>(jHead["fileStu"].ToString());
                DataTable dt = JsonConvert.DeserializeObject<DataTable>(jHead["files"].ToString());
                try
                {
                    foreach (var item in rdic)
                    {
                        int tco = 0;
                        if (!dt.Columns.Contains(item.Key))
                        {
                            dt.Columns.Add(item.Key, typeof(string));
                            tco = 0;
                        }
                        else
                        {
                            dt.Columns.Add(DataStringHelper.StringPlus("old_", item.Key), typeof(string));
                            tco = 1;
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            if (tco == 0)
                            {
                                row[item.Key] = item.Value;
                            }
                            else
                            {
                                row[DataStringHelper.StringPlus("old_", item.Key)] = row[item.Key];
                                row[item.Key] = item.Value;
                            }
                        }
                    }
                    while (!this.isCheckingStatus)
                    {
                        Thread.Sleep(500);
                    }
                    Dictionary<string, Dictionary<string, object>> r = downloader.CKOldDataTableToDic(dt);
                    if (r != null)
                    {
                        foreach (var item in r)
                        {
                            if (checkBgdExist(item.Value["hzbsdah"].ToString(), item.Value["hzbsdah"].ToString(), ref isC))
                            {
                                continue;
                            }
                            saveBgd(item.Value, isC);
                        }
                    }
                }

                catch (Exception ex)
                {
                    throw ex;
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteError(this.GetType(), ex);
                GdDownInfoItems.First().GdDownStatus = (string)LookupText(5580);
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                JObject jHead = (JObject)JsonConvert.DeserializeObject(body);
                // The failure key is read from fileStu, because this format has no head object.
                JObject bgdHead =(JObject)JsonConvert.DeserializeObject(jHead["fileStu"].ToString());
                if (!this.FailItems.Contains(bgdHead["fcrbccxdm"].ToString()))
                {
                    this.FailItems.Add(bgdHead["fcrbccxdm"].ToString());
                }
            }
        }

        /// <summary>
        /// 下载状态图标
        /// </summary>
        public void SetCheckBgdStatusIco()
        {
            // The image URIs are relative paths to files under Img. A status not listed falls back
            // to the Wait image.
            BitmapImage img = null;

            switch (this.CheckBgdStatus)
            {
                case CheckBgdStatus.Wait:
                    img = new BitmapImage(new Uri("Img/Wait.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Error:
                    img = new BitmapImage(new Uri("Img/Error.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Proceed:
                    img = new BitmapImage(new Uri("Img/Measure.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Succeed:
                    img = new BitmapImage(new Uri("Img/Ok.png", UriKind.Relative));
                    break;
                default:
                    img = new BitmapImage(new Uri("Img/Wait.png", UriKind.Relative));
                    break;
            }
            // DBgdItem picks which image control gets the image, and any other value updates all
            // three. Example: the status Proceed with 执行下载 puts Measure.png on ImageContent_zx
            // only.
            switch (this.DBgdItem)
            {
                case DownBgdItem.下载结束:
                    this.ImageContent_jg.Source = img;
                    break;
                case DownBgdItem.执行下载:
                    this.ImageContent_zx.Source = img;
                    break;
                case DownBgdItem.设置条件:
                    this.ImageContent_tj.Source = img;
                    break;
                default:
                    this.ImageContent_tj.Source = img;
                    this.ImageContent_jg.Source = img;
                    this.ImageContent_zx.Source = img;
                    break;
            }
            return;
        }
    }
}
