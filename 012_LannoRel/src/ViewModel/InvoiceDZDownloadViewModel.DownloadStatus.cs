/*
 * Runs an invoice download as a sequence of steps with status icons. Return validates the dates,
 * shows the authenticating tip and inserts a t_fpcz_record whose lsh becomes downloadRecordId.
 * QueryTimer fires DzInfoDetect, which polls DZDZ_CX with serviceRequestId; depending on the first
 * returned key it downloads, stops or re-arms the timer. DownLoad fetches the data and writes it
 * in one SQL batch. StatusTimer fires DTimer_Elapsed, which leads to ReadDownloadResult. That
 * method processes the result file, sets the record's zt to 2 with the stored count, updates the
 * display properties and resets the storedThisRun/storedEarlier counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LannoRel.ViewModel
{
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// Dispatcher.CurrentDispatcher is the dispatcher of the calling thread. Invoke on it runs
        /// CallGetInvoiceInformationTip synchronously on that same thread.
        /// </summary>
        private void ShowAuthenticating()
        {
            try
            {
                ZtText = "正在认证。。。";
                var dispatcher = Dispatcher.CurrentDispatcher;
                dispatcher.Invoke(new Action(CallGetInvoiceInformationTip));
            }
            catch (Exception err)
            {
                DcWrite(err, "错误");
            }
        }

        private void ReadDownloadResult()
        {
            try
            {
                // serviceAnswerText and serviceAnswerState are filled as out fields. A null result
                // shows FkxxText and the error icon, then returns before the counters are reset.
                var resultIn = SsiBizLogic.DownLoad_YSBY(CompanyCode, out serviceAnswerText, out serviceAnswerState);

                if (resultIn == null)
                {
                    DownResult = "";
                    DownInfo = FkxxText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckStatus = CheckStatus.Succeed;
                    DownItem = DownItem.下载结束;
                    CheckStatus = CheckStatus.Error;
                    ResultPic = Visibility.Collapsed;
                    return;
                }

                Application.Current.Dispatcher.Invoke(new Action(ShowDownloadDone), new object[0]);

                // The collection is cleared first, so items from an earlier run are never passed
                // to HXFpInitialize.
                FpReadInCollection.Clear();
                CallUpdateSpotInvoiceInfo(ref resultIn);

                string fpJsonStr = string.Empty;
                if (GlobalSystemParam.FpDownLoadUseHX)
                {
                    fpJsonStr = new InvoiceHXDownLoad().HXFpInitialize(FpReadInCollection);
                }

                // The result path is passed by ref, so the file deleted here is the path as it
                // stands after CallUpdateSpotInvoiceInfo.
                if (File.Exists(resultIn))
                {
                    File.Delete(resultIn);
                }

                var fpczRecord = new t_fpcz_record();
                fpczRecord.lsh = downloadRecordId;
                fpczRecord.zt = 2;
                // Both branches give the sum of the two counters. For example, 5 and 0 give 5, and
                // 5 and 3 give 8.
                fpczRecord.fpsl = storedEarlier == 0 ? storedThisRun : storedThisRun + storedEarlier;

                // The success display is set only when the record update succeeds. The counters
                // are reset below either way.
                if (SsiDataLogic.UpdateFpczRecord(fpczRecord))
                {
                    FkxxText = "";
                    ZtText = string.Format("结果获取成功:",
                        storedEarlier == 0 ? storedThisRun.ToString() : (storedThisRun + storedEarlier).ToString(),
                        alreadyStored);
                    ZtText = ZtText + fpJsonStr;
                    DownResult = "";
                    DownInfo = ZtText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    // The details button is shown only when alreadyStored is positive.
                    IsDisplayDetailsButton = alreadyStored > 0 ? Visibility.Visible : Visibility.Collapsed;
                    CheckStatus = CheckStatus.Succeed;
                    DownItem = DownItem.下载结束;
                    CheckStatus = CheckStatus.Succeed;
                    ResultPic = Visibility.Visible;
                }

                storedThisRun = 0;
                storedEarlier = 0;
            }
            catch (Exception e)
            {
                // Any exception puts its full text into DownInfo and shows the error icon on the
                // result step.
                DcWrite(e, "错误");
                FkxxText = "";
                ZtText = e.ToString();
                DownResult = "";
                DownInfo = ZtText;
                IsFlyDownloadResult = true;
                IsFlyInfoDetect = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckStatus = CheckStatus.Succeed;
                DownItem = DownItem.下载结束;
                CheckStatus = CheckStatus.Error;
                ResultPic = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The image is chosen from CheckStatus, with Succeed, Wait and unknown values sharing one
        /// picture. DownItem then chooses the step image that receives it. Any other DownItem, such
        /// as 空, sets all three images, which Return uses to reset them.
        /// </summary>
        public void SetCheckStatusIco()
        {
            BitmapImage bi;

            switch (CheckStatus)
            {
                case CheckStatus.Succeed:

                    bi = new BitmapImage(new Uri("/Resources/禁.png", UriKind.Relative));
                    break;
                case CheckStatus.Wait:
                    bi = new BitmapImage(new Uri("/Resources/禁.png", UriKind.Relative));
                    break;
                case CheckStatus.Error:
                    bi = new BitmapImage(new Uri("/Resources/A_check_cancel.png", UriKind.Relative));
                    break;
                case CheckStatus.Proceed:
                    bi = new BitmapImage(new Uri("/Resources/处理中.png", UriKind.Relative));
                    break;
                default:
                    bi = new BitmapImage(new Uri("/Resources/禁.png", UriKind.Relative));
                    break;
            }

            switch (DownItem)
            {
                case DownItem.设置条件:
                    ImageContent_tj.Source = bi;
                    break;
                case DownItem.执行下载:
                    ImageContent_zx.Source = bi;
                    break;
                case DownItem.下载结束:
                    ImageContent_jg.Source = bi;
                    break;
                default:
                    ImageContent_tj.Source = bi;
                    ImageContent_jg.Source = bi;
                    ImageContent_zx.Source = bi;
                    break;
            }
        }

        private void DTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is disabled before the read, so the handler runs only once until something
            // re-enables StatusTimer.
            StatusTimer.Enabled = false;
            CallReadDownloadResult();
        }

        private void DzInfoDetect(object sender, ElapsedEventArgs e)
        {
            // QueryTimer is disabled for the poll. QueryDownloadStatus turns it back on only when
            // polling should continue.
            QueryTimer.Enabled = false;
            QueryDownloadStatus();
        }

        private void QueryDownloadStatus()
        {
            try
            {
                // A null or empty answer returns with the timer off, so polling stops.
                var dicResult = SsiBizLogic.DZDZ_CX(serviceRequestId);

                if (dicResult == null || !dicResult.Any())
                    return;

                // A first key equal to this fixed string triggers DownLoad. A key equal to the
                // second fixed string stops polling. Any other key re-arms the timer for another
                // poll.
                if ("000000000000000000000000000000000000".Equals(dicResult.First().Key))
                {
                    QueryTimer.Enabled = false;
                    DownLoad();
                    return;
                }

                if ("111111111111111111111111111111111111".Equals(dicResult.First().Key))
                    return;

                QueryTimer.Enabled = true;
            }
            catch (Exception e)
            {
                DcWrite(e, "错误");
            }
        }

        private void DownLoad()
        {
            try
            {
                JObject fpCzJson = null;
                string msg = string.Empty;
                string checkCode = string.Empty;
                var dicBaseDownLoad = SsiBizLogic.DZDZ_XZ(serviceRequestId);

                if (dicBaseDownLoad == null || dicBaseDownLoad.Count <= 0)
                    return;

                var kvFirst = dicBaseDownLoad.First();
                // DownLoad continues only when the first key matches the same fixed string that
                // QueryDownloadStatus checks. serviceRequestId is then cleared so that id is not
                // used again.
                if (!string.Equals(kvFirst.Key, "000000000000000000000000000000000000"))
                    return;

                serviceRequestId = "";

                // The value must be a JSON array, and only its first element is read. A non-array
                // value, or a missing returnInfo or result property, throws and is logged by the
                // catch.
                var dataJarr = (JArray)JsonConvert.DeserializeObject(dicBaseDownLoad.First().Value);
                if (dataJarr.Count <= 0)
                    return;

                fpCzJson = (JObject)JsonConvert.DeserializeObject(dataJarr[0].ToString());
                msg = fpCzJson["returnInfo"].ToString();
                checkCode = fpCzJson["result"].ToString();

                if (string.IsNullOrWhiteSpace(checkCode) || string.IsNullOrWhiteSpace(msg))
                    return;

                var content = SsiBizLogic.DownLoad_FPHQ_ALL(msg, checkCode);
                if (string.IsNullOrWhiteSpace(content))
                    return;

                var dataList = SsiBizLogic.DzXmlToList(content, null);
                if (dataList == null || dataList.Count <= 0)
                    return;

                var commit = new QuotedInvoiceKeyList();
                var sqlist = new List<string>();
                commit.zyfpList = "";
                // commit.mp runs for each item and builds zyfpList. TrimEnd removes trailing
                // commas, so "a,b," becomes "a,b" inside the procedure call.
                dataList.ForEach(commit.mp);

                // The batch order is the commit procedure call first, then one insert per item,
                // then the updates from GetDzfpDownLoadUpdate. All are sent in one ExcuteSql call.
                sqlist.Add("PKG_PLATFORM_BUS.PROC_DZFP_DOWNLOAD_COMMIT(" + commit.zyfpList.TrimEnd(',') + ")");

                var matchList = dataList.Select(GetInsertInvoiceSql).ToList();
                sqlist.AddRange(matchList);

                var updateList = new PlatformProcessing().GetDzfpDownLoadUpdate(dataList);
                if (updateList != null && updateList.Count > 0)
                    sqlist.AddRange(updateList);

                if (sqlist.Count > 0)
                    SsiDataLogic.ExcuteSql(sqlist);
            }
            catch (Exception e)
            {
                DcWrite(e, "错误");
            }
        }

        private void DetectTimerClose()
        {
            // A timer that exists but is already disabled is neither stopped nor disposed here.
            if (StatusTimer != null && StatusTimer.Enabled)
            {
                StatusTimer.Stop();
                StatusTimer.Dispose();
            }
        }

        private void RefreshCheckStatusIco()
        {
            SetCheckStatusIco();
        }

        private void Return(Window window)
        {
            try
            {
                // Setting Wait with DownItem.空 hits the default branch, so all three step icons
                // show the idle picture before the 设置条件 step is marked as Proceed.
                CheckStatus = CheckStatus.Wait;
                DownItem = DownItem.空;
                SetCheckStatusIco();
                DownItem = DownItem.设置条件;
                CheckStatus = CheckStatus.Proceed;

                // When date validation fails, no record is inserted and the display texts are left
                // unchanged.
                if (!CallCheckQueryDate())
                {
                    return;
                }

                IsOk = false;
                StartDateText = StartDate;
                EndDateText = EndDate;

                var dispatcher = Dispatcher.CurrentDispatcher;
                dispatcher.Invoke(new Action(CallShowAuthenticating));

                var fpczRecord = new t_fpcz_record();
                // The 17-digit timestamp down to milliseconds becomes the record key. It is kept
                // in downloadRecordId so ReadDownloadResult later updates this same record with zt
                // 2.
                fpczRecord.lsh = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                downloadRecordId = fpczRecord.lsh;
                fpczRecord.qsrq = StartDate;
                fpczRecord.jzrq = EndDate;
                fpczRecord.zt = 0;
                fpczRecord.xzbz = 0;
                fpczRecord.czlx = 1;
                fpczRecord.fpsl = 0;

                // If the insert fails, FkxxText and ZtText keep their earlier values.
                if (!SsiDataLogic.InsertFpczRecord(fpczRecord))
                {
                    return;
                }

                FkxxText = "";
                ZtText = "";
            }
            catch (Exception e)
            {
                DcWrite(e, "错误");
            }
        }
    }
}
