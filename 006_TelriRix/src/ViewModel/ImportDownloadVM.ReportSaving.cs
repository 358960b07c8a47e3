/*
 * Parses a JSON body that carries a flat field map under "JKTS" and a row table under "KEY",
 * copies the JKTS values into every row and saves each resulting record through
 * CustomsDeclarationDataAccess. Before each save, checkBgdExist counts the existing records with
 * the same bgdNo and spxh, and noDataDownCover decides whether an existing record is skipped or
 * overwritten. That choice reaches saveBgd through the ref isC flag. All three methods share the
 * counters, the RepeatItems, FailItems and pendingItems lists, and the first entry of
 * GdDownInfoItems. CloseForm turns those counters and lists into the final summary, and
 * SetCheckBgdStatusIco maps the current step and status to an icon.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using DataAccess_CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Helper;
using TelriRix.Model;
using ElraDor.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ObservableObject
    {
        #region 保存json type:json处理，保存借库函数
        /// <summary>
        /// json处理，保存借库函数
        /// </summary>
        /// <param name="body"></param>
        public void saveReport(string body, bool isC)
        {
            // Any failure in parsing, merging columns or converting the table ends in the outer
            // catch, which marks the first download item as failed and records the JKTS "BGDH"
            // value in FailItems.
            try
            {
                JObject jbody = (JObject)JsonConvert.DeserializeObject(body);


                JsonConvert.DeserializeObject(jbody["JKTS"].ToString());

                DataTableConvert(jbody["KEY"].ToString());

                // JKTS is read as a flat string-to-string map, and each of its entries becomes a
                // column value written into every row of the table.
                Dictionary<string, string> dicDataKey = JsonConvert.DeserializeObject<Dictionary<string, string>>(jbody["JKTS"].ToString());

                // KEY is expected to hold a JSON array of row objects, which Newtonsoft turns into
                // a DataTable.
                DataTable dtBgd = JsonConvert.DeserializeObject<DataTable>(jbody["KEY"].ToString());

                try
                {
                    //有报关单不存在的情况，需要添加报关单字段
                    foreach (var key in dicDataKey)
                    {
                        int isexist = 0;
                        // If JKTS holds {"BGDH":"A1"} and a row's BGDH is "X", the row ends with
                        // E_BGDH "X" and BGDH "A1". If the table has no BGDH column, one is added
                        // and every row gets "A1".
                        if (!dtBgd.Columns.Contains(key.Key))
                        {
                            dtBgd.Columns.Add(key.Key, typeof(string));
                            isexist = 0;
                        }
                        else
                        {
                            dtBgd.Columns.Add("E_" + key.Key, typeof(string));
                            isexist = 1;
                        }

                        foreach (DataRow dr in dtBgd.Rows)
                        {

                            if (isexist == 0)
                                dr[key.Key] = key.Value;
                            else
                            {
                                dr["E_" + key.Key] = dr[key.Key];
                                dr[key.Key] = key.Value;
                            }
                        }
                    }

                    // Blocks the calling thread, polling every 500 ms until initialized is true,
                    // and has no timeout.
                    while (!initialized)
                    {
                        Thread.Sleep(500);
                    }

                    //将DataTable转换为字典
                    var dicBgds = CustomsDeclarationDownloader.JKDataTableToDic(dtBgd);

                    // A null result saves nothing and records no failure.
                    if (dicBgds != null)
                    {
                        foreach (var dic in dicBgds)
                        {
                            //检查当前报关单是否存在或者重复
                            if (!checkBgdExist(dic.Value[Constant.JKTSColumnName_BgdNo].ToString(), dic.Value[Constant.JKTSColumnName_SPXH].ToString(), ref isC))
                            {
                                saveBgd(dic.Value, isC);
                            }
                        }
                    }
                }
                catch (Exception r)
                {
                    // Rethrowing sends the error to the outer handler, so it is logged and
                    // recorded in FailItems there.
                    throw (r);
                }
            }
            catch (Exception r)
            {
                CommonFunctions.WriteExceptionLog(r, "错误");

                GdDownInfoItems[0].GdDownStatus = Constant.STATUS_Error;
                GdDownInfoItems[0].GdDownInfo = GdDownInfoItems[0].GdDownInfo.Replace(DownloadTag, "");


                // The body is parsed again here because the jbody from the try block is out of
                // scope in this handler.
                JObject jbody = (JObject)JsonConvert.DeserializeObject(body);

                JObject jkts = (JObject)JsonConvert.DeserializeObject(jbody["JKTS"].ToString());

                // The check keeps FailItems free of duplicates, so the count shown in CloseForm is
                // a number of distinct declarations, not of rows.
                if (!FailItems.Contains(jkts["BGDH"].ToString()))
                {
                    FailItems.Add(jkts["BGDH"].ToString());
                }
            }
        }
        #endregion

        #region 检查是否报关单存在或重复
        /// <summary>
        /// 检查是否报关单存在或重复
        /// </summary>
        /// <param name="bgdNo">报关单号</param>
        /// <param name="spxh">商品序号</param>
        /// <param name="isCover">已存在且需要覆盖时为true</param>
        /// <returns>True:跳过该报关单, False：保存该报关单</returns>
        public bool checkBgdExist(string bgdNo, string spxh, ref bool isCover)
        {
            // Any exception is logged and the method returns false, so the record is still saved
            // with isCover already reset to false, which means an insert.
            try
            {
                var flag = false;

                isCover = false;
                //存在检查
                int iCount = CustomsDeclarationDownloader.GetImportBgdCountByBgdnoAndSpxh(bgdNo, spxh);

                // A count of zero or less means the record is new: it is saved with an insert and
                // no counters change here.
                if (iCount <= 0)
                {
                    return flag;
                }

                // When noDataDownCover is true the existing record is skipped, and the method
                // returns true so the caller does not call saveBgd.
                if (noDataDownCover)
                {//已存在该报关单，跳过
                    flag = true;
                    GdDownInfoItems[0].GdDownInfo = GdDownInfoItems[0].GdDownInfo.Replace(DownloadTag, "");
                    GdDownInfoItems[0].GdDownStatus = CryptoHelper.DecryptPayloadText(8674);

                    if (!RepeatItems.Contains(bgdNo))
                    {
                        RepeatItems.Add(bgdNo);
                    }
                    // downExistCount grows once per matching row, while RepeatItems holds distinct
                    // numbers: two existing rows with one bgdNo add 2 to the count but only 1
                    // entry to the list.
                    downExistCount = downExistCount + 1;
                }
                else
                {//已存在该报关单，覆盖
                    isCover = true;
                    flag = false;
                    downExistCount = downExistCount + 1;
                    // An overwritten record is counted both as existing and as new.
                    downNewCount = downNewCount + 1;
                    GdDownInfoItems[0].GdDownInfo = GdDownInfoItems[0].GdDownInfo.Replace(DownloadTag, "");
                    GdDownInfoItems[0].GdDownStatus = CryptoHelper.DecryptPayloadText(8682);

                    if (!RepeatItems.Contains(bgdNo))
                    {
                        RepeatItems.Add(bgdNo);
                    }
                }
                return flag;
            }
            catch (Exception r)
            {
                CommonFunctions.WriteExceptionLog(r, "检查是否报关单存在或重复");
            }
            return false;


        }
        #endregion

        /// <summary>
        /// Inserts when isC is false and updates when it is true. ret is the number of affected
        /// rows, and only a positive ret counts as success.
        /// </summary>
        public void saveBgd(Dictionary<string, object> dicBgdSQL, bool isC)
        {
            try
            {
                int ret = 0;
                if (!isC)
                    ret = new CustomsDeclarationDataAccess().InsertJKTS(dicBgdSQL);
                else
                    ret = new CustomsDeclarationDataAccess().UpdateJKTS(dicBgdSQL);

                if (ret > 0)
                {
                    // Three saved rows that share one bgdNo and each return 1 give downBgdCount 1
                    // and downCount 3.
                    if (!pendingItems.Contains(dicBgdSQL[Constant.JKTSColumnName_BgdNo].ToString()))
                    {
                        pendingItems.Add(dicBgdSQL[Constant.JKTSColumnName_BgdNo].ToString());
                        downBgdCount++;
                    }

                    downCount += ret;
                }
                else
                {
                    // A save that affects zero rows only sets the error status. Unlike the
                    // exception path, it does not add the number to FailItems.
                    GdDownInfoItems[0].GdDownStatus = Constant.STATUS_Error;
                    GdDownInfoItems[0].GdDownInfo = GdDownInfoItems[0].GdDownInfo.Replace(DownloadTag, "");
                }
            }
            catch (Exception r)
            {
                CommonFunctions.WriteExceptionLog(r, "saveBgd_ext - ss");

                GdDownInfoItems[0].GdDownStatus = Constant.STATUS_Error;
                GdDownInfoItems[0].GdDownInfo = GdDownInfoItems[0].GdDownInfo.Replace(DownloadTag, "");

                if (!FailItems.Contains(dicBgdSQL[Constant.JKTSColumnName_BgdNo].ToString()))
                {
                    FailItems.Add(dicBgdSQL[Constant.JKTSColumnName_BgdNo].ToString());
                }
            }
        }
        
        /// <summary>
        /// Picks one icon from CheckBgdStatus, then assigns it to the image of the current DBgdItem
        /// step.
        /// </summary>
        public void SetCheckBgdStatusIco()
        {
            BitmapImage img;
            CheckBgdStatus checkStatus = CheckBgdStatus;

            switch (checkStatus)
            {
                case CheckBgdStatus.Error:
                    img = new BitmapImage(new Uri(@"\Images\查看报关单\失败.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Proceed:
                    img = new BitmapImage(new Uri(@"\Images\查看报关单\执行中.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Succeed:
                    img = new BitmapImage(new Uri(@"\Images\查看报关单\成功.png", UriKind.Relative));
                    break;
                case CheckBgdStatus.Wait:
                // Wait and any unlisted status share the waiting icon.
                default:
                    img = new BitmapImage(new Uri(@"\Images\查看报关单\等待.png", UriKind.Relative));
                    break;
            }

            DownBgdItem dbItem = DBgdItem;

            switch (dbItem)
            {
                case DownBgdItem.设置条件:
                    ImageContent_tj.Source = img;
                    break;
                case DownBgdItem.执行下载:
                    ImageContent_zx.Source = img;
                    break;
                case DownBgdItem.下载结束:
                    ImageContent_jg.Source = img;
                    break;
                // Any other step value puts the same icon on all three step images.
                default:
                    ImageContent_tj.Source = img;
                    ImageContent_jg.Source = img;
                    ImageContent_zx.Source = img;
                    break;
            }
        }

        /// <summary>
        /// Marks the last step as succeeded, fills DownStatus, DownResult and DownInfo from the
        /// counters and lists, switches to the result panel, and then aborts DownloadThread if one
        /// exists.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Succeed;

                Thread.Sleep(500);

                DownStatus = "下载完成";

                DownResult = CryptoHelper.DecryptPayloadText(9228);

                // The summary text places downBgdCount (distinct saved numbers) and downCount
                // (affected rows) between fixed text pieces.
                DownInfo = string.Concat(CryptoHelper.DecryptPayloadText(6228), downBgdCount, CryptoHelper.DecryptPayloadText(6250), downCount, CryptoHelper.DecryptPayloadText(7284));

                // The details button is shown only when there was at least one repeat or one
                // failure.
                if (RepeatItems.Any() || FailItems.Any())
                {
                    // The wording of the repeat part depends on noDataDownCover, which also decides
                    // skip versus overwrite in checkBgdExist.
                    if (noDataDownCover)
                    {
                        DownInfo = string.Concat(DownInfo, CryptoHelper.DecryptPayloadText(9240), RepeatItems.Count(), CryptoHelper.DecryptPayloadText(9258), FailItems.Count(), CryptoHelper.DecryptPayloadText(7146));
                    }
                    else
                    {
                        DownInfo = string.Concat(DownInfo, CryptoHelper.DecryptPayloadText(9274), RepeatItems.Count(), CryptoHelper.DecryptPayloadText(9258), FailItems.Count(), CryptoHelper.DecryptPayloadText(7146));
                    }

                    IsDisplayDetailsButton = Visibility.Visible;
                }
                else
                {
                    IsDisplayDetailsButton = Visibility.Hidden;
                }

                IsFlyDownloadResult = true;

                IsFlyRealtimeInformation = false;

                if (DownloadThread != null)
                {
                    DownloadThread.Abort();
                }
            }
            catch (Exception r)
            {
                CommonFunctions.WriteExceptionLog(r, "错误");
            }
        }

        /// <summary>
        /// Returns to the result panel by hiding the realtime and IsFlyAchieve1 panels, and leaves
        /// the counters and item lists unchanged.
        /// </summary>
        public void BackForm()
        {
            IsFlyRealtimeInformation = false;

            IsFlyAchieve1 = false;

            IsFlyDownloadResult = true;
            return;
        }
    }
}
