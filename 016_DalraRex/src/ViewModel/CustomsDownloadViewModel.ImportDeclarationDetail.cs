/*
 * Downloads customs declaration data for one record id from a web endpoint, merges fixed values
 * into every returned row and writes each row to the database through
 * CustomsDeclarationDataAccess, inserting or updating depending on whether that declaration line
 * already exists. cmd_downloadImportBgd fetches the JSON text and passes it to
 * saveImportBgd(string), which builds a DataTable, waits on oXNI9BVx9h, then checks each row with
 * checkImportBgdExist before calling saveImportBgd(Dictionary). Failures are logged and reported
 * through the shared first GdDownInfoItems entry, the RepeatImportItems and FailImportItems lists
 * and several counters. QKhC21wkim separately runs a query and loads exchange rates, setting
 * CheckBgdStatus around the work.
 */
using static ETRIMP_Common.CommonFunctions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using DataAccess_CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using DalraRex.Helper;
using DalraRex.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// 下载报关数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void cmd_downloadImportBgd(string id)
        {
            string result = string.Empty;
            try
            {
                bool isC = false;
                // Seeded from a fresh GUID hash rather than the clock, so instances created in
                // quick succession yield different values; with the timestamp this makes each
                // request URL distinct.
                Random ran = new Random(Guid.NewGuid().GetHashCode());
                // The timeout comes from GlobalSystemParam.DownBGDTimeout; any network, HTTP or
                // read failure throws to the catch below, so nothing is saved and the id is
                // recorded as failed.
                using (HttpWebResponse requestApi1 = DradaZo.HttpHelpers.CreateGetHttpResponse(string.Format("https://platform.example/DownloadBgd?r={0}&id={1}&t={2}", ran.Next(), id, ConvertDateTimeToInt(DateTime.Now)), GlobalSystemParam.DownBGDTimeout, null, null))
                using (StreamReader reader1 = new StreamReader(requestApi1.GetResponseStream()))
                {
                    result = reader1.ReadToEnd();
                }
                // isC starts false, but saveImportBgd re-evaluates it for each row, so this value
                // only seeds that call.
                saveImportBgd(result, isC);

                #region 记录下载报关单的进度

                // Reached whenever the download and read succeeded; saveImportBgd catches its own
                // exceptions, so this line does not depend on how saving went.
                ytYAK0EeTR.Add(id);

                #endregion 记录下载报关单的进度
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载报关单失败");

                // Requires GdDownInfoItems to hold at least one item; First() throws on an empty
                // collection, and that exception would escape this catch.
                GdDownInfoItems.First().GdDownStatus = "出错";

                if (!FailImportItems.Contains("进境备案编号<" + id + ">"))
                {
                    FailImportItems.Add("进境备案编号<" + id + ">");
                }
            }
        }

        /// <summary>
        /// 判断此备案编号是否已经下载过
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool checkImportItemExist(string id, ref bool isCover)
        {
            try
            {
                bool result = false;
                isCover = false;

                // Any count above zero means the number is already stored; the branch below then
                // uses l3yI73AxWc to choose between skipping and overwriting.
                int count = JXnIIbQooN.GetImportBgdNoInt(id);
                if (count > 0)
                {
                    // Skip path: returns true so the caller leaves this record alone, marks the
                    // status 已存在, and counts it only in NZAI58jq64.
                    if (l3yI73AxWc)
                    {
                        result = true;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().GdDownStatus = "已存在";
                        if (!RepeatImportItems.Contains("进境备案编号<" + id + ">"))
                        {
                            RepeatImportItems.Add("进境备案编号<" + id + ">");
                        }
                        NZAI58jq64++;
                    }
                    else
                    {
                        // Overwrite path: returns false so the caller still saves, but isCover
                        // tells it to update instead of insert; both NZAI58jq64 and Ay6I1QLm4n are
                        // incremented.
                        isCover = true;
                        result = false;
                        NZAI58jq64++;
                        Ay6I1QLm4n++;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().GdDownStatus = "下载中";
                        if (!RepeatImportItems.Contains("进境备案编号<" + id + ">"))
                        {
                            RepeatImportItems.Add("进境备案编号<" + id + ">");
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载报关单失败");
                // On a lookup failure the record is reported as not existing, and isCover stays
                // false from the reset above, so a caller would take the insert path.
                return false;
            }
        }

        /// <summary>
        /// 判断此备案编号是否已经下载过
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool checkImportBgdExist(string bgdNo, string spxh, ref bool isCover)
        {
            try
            {
                bool result = false;
                isCover = false;

                int count = JXnIIbQooN.GetImportBgdCountByBgdnoAndSpxh(bgdNo, spxh);
                // For example bgdNo "B1" and spxh "3" give key "B1-3", listed as 进境备案编号<B1-3>, so
                // repeats are tracked per declaration line rather than per declaration.
                string key = bgdNo + "-" + spxh;
                // Same skip-or-overwrite decision as checkImportItemExist, applied to one
                // declaration number and item number pair.
                if (count > 0)
                {
                    if (l3yI73AxWc)
                    {
                        result = true;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().GdDownStatus = "已存在";
                        if (!RepeatImportItems.Contains("进境备案编号<" + key + ">"))
                        {
                            RepeatImportItems.Add("进境备案编号<" + key + ">");
                        }
                        NZAI58jq64++;
                    }
                    else
                    {
                        isCover = true;
                        result = false;
                        NZAI58jq64++;
                        Ay6I1QLm4n++;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().GdDownStatus = "下载中";
                        if (!RepeatImportItems.Contains("进境备案编号<" + key + ">"))
                        {
                            RepeatImportItems.Add("进境备案编号<" + key + ">");
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "判断此备案编号是否已经下载过失败");
                return false;
            }
        }

        /// <summary>
        /// 上传保存报关信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void saveImportBgd(string body, bool isC)
        {
            try
            {
                JObject jo = (JObject)JsonConvert.DeserializeObject(body);
                JsonConvert.DeserializeObject(jo["ResultList"].ToString());
                JArray.Parse(jo["BGDSJList"].ToString());
                // ResultList must be a flat JSON object of string values and BGDSJList an array of
                // row objects; a missing key makes jo[...] null and the ToString call throws into
                // the outer catch.
                Dictionary<string, string> dicValues = JsonConvert.DeserializeObject<Dictionary<string, string>>(jo["ResultList"].ToString());
                DataTable dt = JsonConvert.DeserializeObject<DataTable>(jo["BGDSJList"].ToString());
                try
                {
                    // Each ResultList pair is written into every row. If the table lacks the
                    // column it is added and filled, e.g. {"A":"1"} adds A = "1". If the table
                    // already has A holding "x", a new column ImportKeyWords_ds32 + "A" keeps "x"
                    // and A is overwritten with "1".
                    foreach (KeyValuePair<string, string> item in dicValues)
                    {
                        int count1 = 0;
                        if (!dt.Columns.Contains(item.Key))
                        {
                            dt.Columns.Add(item.Key, typeof(string));
                            count1 = 0;
                        }
                        else
                        {
                            dt.Columns.Add(ImportKeyWords_ds32 + item.Key, typeof(string));
                            count1 = 1;
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            if (count1 == 1)
                            {
                                row[ImportKeyWords_ds32 + item.Key] = row[item.Key];//如果json带了系统赋值（一般情况没有），就把原来的值保留下来
                                row[item.Key] = item.Value;//系统赋值
                            }
                            else
                            {
                                row[item.Key] = item.Value;//系统赋值
                            }
                        }
                    }

                    #region 强制等待

                    // Polls every 500 ms until oXNI9BVx9h becomes true, blocking the calling
                    // thread; the wait has no upper bound.
                    while (!oXNI9BVx9h)
                    {
                        CommonFunctions.WaitSomeTime(500);  //强制等待
                    }

                    #endregion 强制等待

                    // A null result skips the per-row checks and saves entirely.
                    Dictionary<string, Dictionary<string, object>> BgdDLSJListJArray = JXnIIbQooN.JKDataTableToDic(dt);
                    if (BgdDLSJListJArray != null)
                    {
                        foreach (var item in BgdDLSJListJArray)
                        {
                            // Each inner dictionary needs the ImportKeyWords_ds32-prefixed keys; a
                            // missing key throws KeyNotFoundException, which stops the loop,
                            // leaves later rows unsaved and lands in the outer catch. isC is
                            // passed by ref so the existence check sets insert or update mode for
                            // this row.
                            if (checkImportBgdExist(item.Value[ImportKeyWords_ds32 + ImportKeyWords_ds1].ToString(), item.Value[ImportKeyWords_ds32 + ImportKeyWords_ds12].ToString(), ref isC))
                            {
                                continue;
                            }
                            saveImportBgd(item.Value, isC);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载报关单失败");

                GdDownInfoItems.First().GdDownStatus = "出错";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                // The failure is reported under the number read from RecordResult, which must
                // itself be a JSON object holding a 备案编号 field.
                JObject jo = (JObject)JsonConvert.DeserializeObject(body);
                JObject jo1 = (JObject)JsonConvert.DeserializeObject(jo["RecordResult"].ToString());
                if (!FailImportItems.Contains("进境备案编号<" + jo1["备案编号"].ToString() + ">"))
                {
                    FailImportItems.Add("进境备案编号<" + jo1["备案编号"].ToString() + ">");
                }
            }
        }

        /// <summary>
        /// 上传保存报关信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void saveImportBgd(Dictionary<string, object> dicBgdSQL, bool isC)
        {
            try
            {
                int count = 0;

                // isC false inserts and true updates; the return value is taken as the number of
                // affected rows.
                if (!isC)
                {
                    count = new CustomsDeclarationDataAccess().InsertJKTS(dicBgdSQL);
                }
                else
                {
                    count = new CustomsDeclarationDataAccess().UpdateJKTS(dicBgdSQL);
                }
                // kXxAI94Cbd keeps distinct declaration numbers, so l2UIg6PHoE counts declarations
                // while c9aIFgiPZ9 adds up rows: two rows of the same number each returning 1 add
                // one entry, raise l2UIg6PHoE by 1 and c9aIFgiPZ9 by 2.
                if (count > 0)
                {
                    if (!kXxAI94Cbd.Contains(dicBgdSQL[ImportKeyWords_ds32 + ImportKeyWords_ds1].ToString()))
                    {
                        kXxAI94Cbd.Add(dicBgdSQL[ImportKeyWords_ds32 + ImportKeyWords_ds1].ToString());
                        l2UIg6PHoE++;
                    }
                    c9aIFgiPZ9 += count;
                }
                else
                {
                    // Zero affected rows marks the shared status 出错 and leaves all counters
                    // unchanged.
                    GdDownInfoItems.First().GdDownStatus = "出错";
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "上传保存报关信息失败");
                GdDownInfoItems.First().GdDownStatus = "出错";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                // Here the number is added bare, without the 进境备案编号<...> wrapper used by the other
                // failure entries.
                if (!FailImportItems.Contains(dicBgdSQL[ImportKeyWords_ds32 + ImportKeyWords_ds1].ToString()))
                {
                    FailImportItems.Add(dicBgdSQL[ImportKeyWords_ds32 + ImportKeyWords_ds1].ToString());
                }
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QKhC21wkim()
        {
            string hl = string.Empty;

            IsFlyHlWait = true;
            CheckBgdStatus = CheckBgdStatus.Proceed;
            Adv_Query();
            // With no HL entries after the query, the status is set to Succeed and the exchange
            // rates are not loaded.
            if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count == 0)
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                return;
            }

            hl = new OptionXmlCommon().GetFocusDay();
            // A focus day such as "5" becomes "05"; a null, empty or whitespace value becomes "".
            zS3A4PaVVU = string.IsNullOrWhiteSpace(hl) ? "" : hl.PadLeft(2, '0');
            LoadExchangeRates();
            IsFlyHl = true;
            // The status is set to Succeed at the end of a normal run.
            CheckBgdStatus = CheckBgdStatus.Succeed;
        }
    }
}
