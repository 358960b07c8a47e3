/*
 * Downloads export customs declaration data as text over an HTTP GET, hands it to a save method,
 * and tracks the outcome per declaration id in lists the view model shares. A successful save adds
 * the id to xItAA6gMHm; any exception is logged, the first GdDownInfoItems entry is marked
 * "download failed", and "报关单" plus the id is added once to FailExportItems. The two
 * checkExportItemExist overloads decide, before a download, whether a declaration already stored
 * should be skipped or overwritten. Both read two counts from JXnIIbQooN and write their verdict
 * into the first status item and RepeatExportItems.
 */
using static ETRIMP_Common.CommonFunctions;
using System;
using System.Linq;
using DalraRex.Helper;
using ETRIMP_Common;
using DataAccess_CustomsDeclaration;
using System.Windows.Controls;
using System.Net;
using HtmlAgilityPack;
using System.IO;
using System.Text;
using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// 下载报关单资料
        /// </summary>
        /// <param name="id"></param>
        /// <param name="decType"></param>
        /// <param name="bgdStatus"></param>
        public void cmd_downloadExportBgdDetail(string id, int decType, string bgdStatus)
        {
            string strHtml = "";
            try
            {
                bool downLoadSuccess = false;
                string document = "";
                // Seeding from a new Guid's hash gives each call its own seed rather than one
                // taken from the clock.
                Random random = new Random(Guid.NewGuid().GetHashCode());

                // The query string carries UserID, a random r, deid, dec_type and a timestamp t
                // from ConvertDateTimeToInt; id and decType are appended as given.
                HttpWebResponse httpWebResponse = DradaZo.HttpHelpers.CreateGetHttpResponse(ETRIMP_Common.GlobalSystemParam.DownBGDUrl
                    + "UserID=" + ETRIMP_Common.GlobalSystemParam.DownBGDUserID + "&r=" + random.Next()
                    + "&deid=" + id + "&dec_type=" + decType + "&t=" + ConvertDateTimeToInt(DateTime.Now), GlobalSystemParam.DownBGDTimeout, null, null);
                try
                {
                    // The whole response body is read as UTF-8 into strHtml.
                    using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        strHtml = reader.ReadToEnd();
                    }
                }
                finally
                {
                    // The finally closes the response even when reading throws; the null check
                    // only guards the Close call.
                    if (httpWebResponse != null)
                    {
                        httpWebResponse.Close();
                    }
                }

                document = strHtml;
                string bgdNo = "";
                // The raw response text goes to saveExportBgd together with the caller's
                // bgdStatus.
                saveExportBgd(bgdNo, document, bgdStatus, downLoadSuccess);
                // The id is recorded only after the save returns without throwing.
                xItAA6gMHm.Add(id);
            }
            catch (Exception exception)
            {
                CommonFunctions.WriteExceptionLog(exception,"下载资料出错！");
                // First throws when GdDownInfoItems is empty, and a throw here escapes this
                // method.
                GdDownInfoItems.First().DownMessage = "下载失败";
                // The Contains check keeps one entry per id even when the same id fails again.
                if(!FailExportItems.Contains("报关单" + id)) {
                    FailExportItems.Add("报关单" + id);
                } 
            }
        }
        
        /// <summary>
        /// 下载旧版报关单资料
        /// </summary>
        /// <param name="id"></param>
        public void cmd_downloadOldExportBgdDetail(string id)
        {
            string strHtml = "";

            try
            {
                bool downLoadSuccess = false;
                string document = "";
                Random random = new Random(Guid.NewGuid().GetHashCode());

                // Same request as the newer variant but without dec_type.
                HttpWebResponse httpWebResponse = DradaZo.HttpHelpers.CreateGetHttpResponse(ETRIMP_Common.GlobalSystemParam.DownBGDUrl
                    + "UserID=" + ETRIMP_Common.GlobalSystemParam.DownBGDUserID + "&r=" + random.Next()
                    + "&deid=" + id + "&t=" + ConvertDateTimeToInt(DateTime.Now), GlobalSystemParam.DownBGDTimeout, null, null);
                try
                {
                    using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        strHtml = reader.ReadToEnd();
                    }
                }
                finally
                {
                    if (httpWebResponse != null)
                    {
                        httpWebResponse.Close();
                    }
                }

                document = strHtml;
                // This path saves only the response text, with no status argument.
                saveOldExportBgd(document, downLoadSuccess);
                xItAA6gMHm.Add(id);
            }
            catch (Exception exception)
            {
                CommonFunctions.WriteExceptionLog(exception,"下载资料出错！");
                GdDownInfoItems.First().DownMessage = "下载失败";
                if (!FailExportItems.Contains("报关单" + id))
                {
                    FailExportItems.Add("报关单" + id);
                }
            }
        }


        /// <summary>
        /// 检查是否已经存在，重复就返回true
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool checkExportItemExist(string id,ref bool isCover)
        {
            int exportCount, bgdCount;
            bool result = false;
            // isCover is reset before the try, so an exception leaves it false.
            isCover = false;
            try
            {
                // The first count is rows already stored for this id; the second is matching
                // download records.
                exportCount = JXnIIbQooN.GetBgdNoInt(id);
                bgdCount = JXnIIbQooN.GetBgdNoInfoInt(id);
                // Rows without a download record: the data access's DeleteBgdDrTable (the call .Helpers's
                // helpers name beside these counts) clears them, and the result stays false so the
                // item is downloaded.
                if (exportCount > 0 && bgdCount <= 0)
                {
                    //有表体资料但没有报关单资料就记录下来
                    JXnIIbQooN.DeleteBgdDrTable(id);
                }
                else if (bgdCount > 0)
                {
                    //已经有报关单资料，按设置跳过或覆盖
                    if (l3yI73AxWc)
                    {
                        // When l3yI73AxWc is true, an existing declaration is skipped: true tells
                        // the caller not to download.
                        result = true;
                        // Removes the FIdIRumB7i text from the first status item's error message.
                        GdDownInfoItems.First().ErrMessage = GdDownInfoItems.First().ErrMessage.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().DownMessage = "重复";
                    }
                    else
                    {
                        // Otherwise the item is downloaded again (false) with isCover set so the
                        // caller overwrites it.
                        isCover = true;
                        result = false;
                        GdDownInfoItems.First().ErrMessage = GdDownInfoItems.First().ErrMessage.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().DownMessage = "覆盖";
                    }

                    // Skipped and overwritten items are both listed once as repeats.
                    if (!RepeatExportItems.Contains("报关单" + id))
                    {
                        RepeatExportItems.Add("报关单" + id);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载资料出错！");
                // On error the item counts as not existing, so it is downloaded.
                return false;
            }
            
        }

        /// <summary>
        /// 检查是否已经存在，重复就返回true
        /// </summary>
        /// <param name="bgd"></param>
        /// <param name="spxh"></param>
        /// <returns></returns>
        public bool checkExportItemExist(string bgd, string spxh, ref bool isCover)
        {
            // Same decision as the id overload, but each count is taken per declaration and item
            // number.
            int exportCount, bgdCount;
            bool result = false;
            isCover = false;
            string key;
            try
            {
                exportCount = JXnIIbQooN.GetBgdNoInt(bgd, spxh);
                bgdCount = JXnIIbQooN.GetBgdNoInfoInt(bgd, spxh);
                // The repeat key joins both parts, e.g. bgd "A1" and spxh "5" give "报关单A1#5".
                key = bgd + "#" + spxh;
                // The delete is keyed by bgd alone, so it is not limited to this spxh.
                if (exportCount > 0 && bgdCount <= 0)
                {
                    //有表体资料但没有报关单资料就记录下来
                    JXnIIbQooN.DeleteBgdDrTable(bgd);
                }
                else if (bgdCount > 0)
                {
                    //已经有报关单资料，按设置跳过或覆盖
                    if (l3yI73AxWc)
                    {
                        result = true;
                        GdDownInfoItems.First().ErrMessage = GdDownInfoItems.First().ErrMessage.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().DownMessage = "重复";
                    }
                    else
                    {
                        isCover = true;
                        result = false;
                        GdDownInfoItems.First().ErrMessage = GdDownInfoItems.First().ErrMessage.Replace(FIdIRumB7i, "");
                        GdDownInfoItems.First().DownMessage = "覆盖";
                    }

                    // Repeats are tracked per declaration-and-item key, not per declaration.
                    if (!RepeatExportItems.Contains("报关单" + key))
                    {
                        RepeatExportItems.Add("报关单" + key);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载资料出错！");
                // On error this returns false, so the item is downloaded and isCover stays false.
                return false;
            }

        }

    }
}
