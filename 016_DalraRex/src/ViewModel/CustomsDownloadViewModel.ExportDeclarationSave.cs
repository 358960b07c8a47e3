/*
 * Takes downloaded export declaration data and stores one record per item row. The string
 * overloads read the body JSON's CBODYMAP object of header values and its DATA array of item rows,
 * then copy every header value onto every row. They then wait for the shared flag oXNI9BVx9h,
 * convert the table through JXnIIbQooN, and pass each row not reported by checkExportItemExist to
 * the dictionary overload. That overload inserts or updates through CustomsDeclarationDataAccess
 * and adds to the shared counters and lists. Failures at either level mark the first
 * GdDownInfoItems entry as 失败 and add an identifier to FailExportItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElraDor;
using ElraDor.Helper;
using DalraRex.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETRIMP_Common;
using Entities;
using System.Threading;
using ETRIMP_BusinessLogic;
using TalviFen;
using System.Linq;
using DataAccess_CustomsDeclaration;
using Entities.CustomsDeclaration;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        #region  下载表体信息
        /// <summary>
        /// 下载表体信息
        /// </summary>
        public void saveExportBgd(String head, String body, String bgd_status, Boolean isC)
        {
            try
            {
                bgd_status = bgd_status.Replace("全部", "");

                JObject objJObject = (JObject) JsonConvert.DeserializeObject(body);
                JObject cbodymap=(JObject) JsonConvert.DeserializeObject(objJObject["CBODYMAP"].ToString());//存储表体转义后的数据
                JArray sjArray=(JArray)JsonConvert.DeserializeObject(objJObject["DATA"].ToString());
                Decimal decTempSl = 0;
                Decimal decTempSpsl = 0;
                foreach (JObject item in sjArray)
                {
                    decTempSl = decTempSl + Convert.ToDecimal(item["DEC_SL"].ToString());
                }

                foreach (JObject item in sjArray)
                {
                    decTempSpsl = decTempSpsl + Convert.ToDecimal(item["DEC_SPZL"].ToString());
                }

                Dictionary<string, string> dicBgdLoad = JsonConvert.DeserializeObject<Dictionary<string, string>>(objJObject["CBODYMAP"].ToString());//存储表头转义后的数据
                DataTable dtBgdLoad = JsonConvert.DeserializeObject<DataTable>(objJObject["DATA"].ToString());//存储返回的数据

                try
                {
                    //把表头的数据写入表体的每一行
                    foreach (KeyValuePair<String, String> kvp in dicBgdLoad)
                    {
                        // When a header key already names a DATA column, the row's own value is
                        // kept in an extra OLD_ column before it is overwritten. For example, if a
                        // row has MAWB_NO "A" and CBODYMAP has MAWB_NO "B", the row ends with
                        // OLD_MAWB_NO "A" and MAWB_NO "B". If an OLD_ column of that name already
                        // exists, Columns.Add throws DuplicateNameException and the outer catch
                        // handles it.
                        Boolean columnExists = false;
                        if (!dtBgdLoad.Columns.Contains(kvp.Key))
                        {
                            dtBgdLoad.Columns.Add(kvp.Key, typeof(String));
                            columnExists = false;
                        }
                        else
                        {
                            dtBgdLoad.Columns.Add("OLD_" + kvp.Key, typeof(String));
                            columnExists = true;
                        }
                        // If DATA is empty the columns are still added, but no rows get values, so
                        // nothing reaches the save step.
                        foreach (DataRow dr in dtBgdLoad.Rows)//遍历表体的数据信息
                        {
                            if (columnExists)
                            {
                                dr["OLD_" + kvp.Key] = dr[kvp.Key];
                            }
                            dr[kvp.Key] = kvp.Value;
                        }
                    }

                    // Blocks the calling thread, polling every 500 ms, until oXNI9BVx9h is true.
                    // There is no timeout, so the method waits indefinitely if the flag never
                    // becomes true.
                    while (!oXNI9BVx9h)
                    {
                        Thread.Sleep(500);
                    }

                    Dictionary<String, Dictionary<String, Object>> dic = JXnIIbQooN.CKDataTableToDic(dtBgdLoad);

                    // A null result skips saving entirely without being treated as a failure.
                    if (dic != null)
                    {
                        foreach (KeyValuePair<String, Dictionary<String, Object>> kvps in dic)
                        {
                            // isC is passed by ref, so checkExportItemExist may change it, and the
                            // changed value carries over to the save call and to later rows. Rows
                            // for which it returns true are skipped.
                            if (!checkExportItemExist(kvps.Value[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString(), kvps.Value[EntityClass_CustomsDeclarationCKTS.B_D_SERIALNO].ToString(), ref isC))
                            {
                                saveExportBgd(kvps.Value, isC);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The rethrow sends every inner failure to the outer catch, so logging and
                    // failure marking happen in one place.
                    throw;
                }

            }
            catch (Exception ex)
            {
                // First() throws if GdDownInfoItems is empty, and that exception would escape this
                // catch.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "下载表体信息");
                GdDownInfoItems.First().GdDownStatus = "失败";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");

                #region 记录错误报关单
                // The body is parsed again only to read MAWB_NO for the failure list. If the body
                // itself was malformed JSON, this parse throws out of the catch block.
                var hKDJSON = (JObject)JsonConvert.DeserializeObject(body);
                var oBODYJSON = (JObject)JsonConvert.DeserializeObject(hKDJSON["CBODYMAP"].ToString());
                // The Contains check stops the same bill number from being listed twice when
                // several calls for it fail.
                if (!this.FailExportItems.Contains("提运单号：" + oBODYJSON["MAWB_NO"].ToString()))
                {
                    FailExportItems.Add("提运单号：" + oBODYJSON["MAWB_NO"].ToString());
                }
                #endregion

            }

        }


         /// <summary>
        /// 下载表体信息
        /// </summary>
         public void saveOldExportBgd(String body, Boolean isC)
        {
            // Works the same way as the method above, but it takes no head or status arguments and
            // converts the table with CKOldDataTableToDic instead of CKDataTableToDic.
            try
            {
                JObject objJObject = (JObject) JsonConvert.DeserializeObject(body);
                JObject cbodymap=(JObject) JsonConvert.DeserializeObject(objJObject["CBODYMAP"].ToString());//存储表体转义后的数据
                JArray sjArray=(JArray)JsonConvert.DeserializeObject(objJObject["DATA"].ToString());
                Dictionary<string, string> dicBgdLoad = JsonConvert.DeserializeObject<Dictionary<string, string>>(objJObject["CBODYMAP"].ToString());//存储表头转义后的数据
                DataTable dtBgdLoad = JsonConvert.DeserializeObject<DataTable>(objJObject["DATA"].ToString());//存储返回的数据
                try
                {
                    //把表头的数据写入表体的每一行
                    foreach (KeyValuePair<String, String> kvp in dicBgdLoad)
                    {
                        Boolean columnExists = false;
                        if (!dtBgdLoad.Columns.Contains(kvp.Key))
                        {
                            dtBgdLoad.Columns.Add(kvp.Key, typeof(String));
                            columnExists = false;
                        }
                        else
                        {
                            // A DATA column that clashes with a header key keeps its original
                            // value under the OLD_ prefix, as in the newer method.
                            dtBgdLoad.Columns.Add("OLD_" + kvp.Key, typeof(String));
                            columnExists = true;
                        }
                        foreach (DataRow dr in dtBgdLoad.Rows)//遍历表体的数据信息
                        {
                            if (columnExists)
                            {
                                dr["OLD_" + kvp.Key] = dr[kvp.Key];
                            }
                            dr[kvp.Key] = kvp.Value;
                        }
                    }

                    // Waits on the same shared flag as saveExportBgd before converting the table.
                    while (!oXNI9BVx9h)
                    {
                        Thread.Sleep(500);
                    }

                    Dictionary<String, Dictionary<String, Object>> dic = JXnIIbQooN.CKOldDataTableToDic(dtBgdLoad);

                    if (dic != null)
                    {
                        foreach (KeyValuePair<String, Dictionary<String, Object>> kvps in dic)
                        {
                            // Rows reported by checkExportItemExist are skipped. Any change it
                            // makes to isC applies to later rows too.
                            if (!checkExportItemExist(kvps.Value[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString(), kvps.Value[EntityClass_CustomsDeclarationCKTS.B_D_SERIALNO].ToString(), ref isC))
                            {
                                saveExportBgd(kvps.Value, isC);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw;
                }

            }
            catch (Exception ex)
            {
                // The failure handling matches saveExportBgd, so failures from both methods appear
                // in FailExportItems with the same 提运单号： prefix.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "下载表体信息");
                GdDownInfoItems.First().GdDownStatus = "失败";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");

                #region 记录错误报关单
                var hKDJSON = (JObject)JsonConvert.DeserializeObject(body);
                var oBODYJSON = (JObject)JsonConvert.DeserializeObject(hKDJSON["CBODYMAP"].ToString());
                if (!this.FailExportItems.Contains("提运单号：" + oBODYJSON["MAWB_NO"].ToString()))
                {
                    FailExportItems.Add("提运单号：" + oBODYJSON["MAWB_NO"].ToString());
                }
                #endregion

            }

        }

        #endregion

       
        #region 保存数据
        /// <summary>
        /// 保存数据
        /// </summary>
        public void saveExportBgd(Dictionary<String, Object> dicBgdSQL, Boolean isC)
        {
            try
            {
                // Holds the affected-row count returned by the data-access call. Zero or less is
                // treated as a failed save.
                int ibgdCountYBH=0;
                
                //非修改表头
                if (!isC)
                {
                    // When isC is false the row is inserted, and when it is true the existing row
                    // is updated.
                    ibgdCountYBH = new CustomsDeclarationDataAccess().InsertCKTS(dicBgdSQL);
                }
                else
                {
                    ibgdCountYBH = new CustomsDeclarationDataAccess().UpdateCKTS(dicBgdSQL);                   
                }
                if (ibgdCountYBH > 0)
                {
                    // The key is the declaration number followed by the serial number padded to
                    // three digits. For example, "123" and "7" give "1237" → actually "123" +
                    // "007" = "123007". PadLeft never shortens, so serial "1234" stays as it is.
                    listBgdSpxh.Add(dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString() + dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_SERIALNO].ToString().PadLeft(3, '0'));
                    // Counts each declaration number only once, so tJmI8VB17x rises per distinct
                    // declaration while bYCI4MnlvX adds up every affected row.
                    if (!xS3ACuDjh4.Contains(dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString()))
                    {
                        xS3ACuDjh4.Add(dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString());
                        tJmI8VB17x++;
                    }
                    this.bYCI4MnlvX += ibgdCountYBH;
                }
                else
                {
                    // A save that affects no rows marks the download as failed but, unlike the
                    // catch below, adds nothing to FailExportItems.
                    GdDownInfoItems.First().GdDownStatus = "失败";
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "下载保存体表头错误");
                GdDownInfoItems.First().GdDownStatus = "失败";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(FIdIRumB7i, "");
                // Here the bare declaration number is recorded. The string-level catches record
                // the bill number with a 提运单号： prefix instead, so both forms can appear in
                // FailExportItems.
                if (!this.FailExportItems.Contains(dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString()))
                {
                    FailExportItems.Add(dicBgdSQL[EntityClass_CustomsDeclarationCKTS.B_D_NO].ToString());
                }
            }
        }
        #endregion
    }
}
