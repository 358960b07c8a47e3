/*
 * Downloads invoices in the background and stores them, then reports the outcome through bound
 * status properties and step icons. SetDownloadCondition validates the input, starts a task and
 * inserts a t_fpcz_record row with ZT 0, keeping its id in downloadRecordId.
 * InitializeInvoiceTypeDatasource picks the download route from GlobalSystemParam.InvoiceDWType.
 * On the key-service route, XFSFP_XZ finds the request and the parsed invoices are written with
 * one SQL batch. On success the same record is updated to ZT 2 with the invoice count taken from
 * storedThisRun and storedEarlier.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using Entities.InvoiceEntities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;


namespace LannoRel.ViewModel
{
    public partial class InvoiceDownloadViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 开始下载
        /// </summary>
        private void StartDownload()
        {
            // Only a failure while queuing the task can reach this catch, because exceptions
            // thrown inside a StartNew task stay on that task.
            try
            {
                ZtText = "开始下载！";
                Task.Factory.StartNew(new Action(CallInitializeInvoiceTypeDatasource));
            }
            catch (Exception ex)
            {
                LogHelper.AppendErrorLog(ex, "导出销方数据明细且入库异常1");
            }
        }

        /// <summary>
        /// 执行下载发票相关动作
        /// </summary>
       private void InitializeInvoiceTypeDatasource()
       {
           try
           {

               // xfsfp is only filled on the key-service route, so the SQL batch below never runs
               // for the platform route.
               List<xfsfp_dz> xfsfp = null;
               List<string> lstSql = null;
               #region 执行下载，并且解析发票
               
               // A null result means the download failed, while an empty string means nothing was
               // found; XFSFP_XZ returns null on exception and "" when no usable request exists.
               string xmlResult = "";
               #region
               switch (GlobalSystemParam.InvoiceDWType)
               {
                   case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.电子发票服务平台:
                       xmlResult = BizLogic.DownLoad_YSBY(CompanyCode, out serviceAnswerText, out serviceAnswerState);
                       break;
                   case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.国家税务总局密钥服务:
                       xmlResult = XFSFP_XZ();
                       break;
               }
               #endregion
               // On null the run ends in the error state here, and the download record keeps its
               // earlier ZT.
               if (xmlResult == null)
               {
                   DownResult = "发票下载异常！";
                   DownInfo = FkxxText;
                   IsFlyDownloadResult = true;
                   IsFlyInfoDetect = false;
                   IsDisplayDetailsButton = Visibility.Hidden;
                   CheckStatus = CheckStatus.Succeed;
                   DownItem = Model.DownItem.下载结束;
                   CheckStatus = CheckStatus.Error;
                   ResultPic = Visibility.Collapsed;
                   return;
               }
               // Dispatcher.Invoke runs ShowDownloadDone on the UI thread and waits for it to
               // finish before parsing begins.
               Application.Current.Dispatcher.Invoke(new Action(ShowDownloadDone), new object[0]);

               switch (GlobalSystemParam.InvoiceDWType)
               {
                   case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.电子发票服务平台:
                       CallGetReadIn(ref xmlResult);
                       break;
                   case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.国家税务总局密钥服务:
                       if (!string.IsNullOrEmpty(xmlResult))
                       {
                           // If xfsDzXmlToList returns null, the null-conditional leaves xfsfp
                           // null and no SQL is built.
                           xfsfp = BizLogic.xfsDzXmlToList(xmlResult, null)?.Select(XfsfpDzOf).ToList();
                       }
                       break;
               }

               if (xfsfp != null && xfsfp.Count > 0)
               {
                   // f.akt is called once for every invoice to build f.zyfpList, and its trailing
                   // comma is trimmed before it goes into the IN list.
                   QuotedInvoiceNoList f = new QuotedInvoiceNoList();
                   lstSql = new List<string>();
                   f.zyfpList = "";
                   xfsfp.ForEach(new Action<xfsfp_dz>(f.akt));
                   // The first statement in the batch selects existing detail rows whose
                   // FP_DM+FP_HM is in the list and that were created after
                   // get_begin_currentyear(); one insert per invoice follows in the same batch.
                   lstSql.Add(string.Concat("SELECT  dlist.FP_BM, dlist.FP_DM, dlist.FP_HM, dlist.KPR, dlist.CREATE_TIME,dlist.SFZZS,dlist.FPLX, dlist.REG_NUM, dlist.ZFBZ FROM xfsfp_detaillist dlist WHERE dlist.FP_DM + dlist.FP_HM IN(", f.zyfpList.TrimEnd(new char[] { ',' }), ") AND dlist.CREATE_TIME>get_begin_currentyear()"));
                   List<string> lst = xfsfp.Select(new Func<xfsfp_dz, string>(GetInsertXfsfpDzSql)).ToList();
                   lstSql.AddRange(lst);
                   // The value returned by ExcuteSql becomes storedThisRun, which feeds FPSL and
                   // the status text below.
                   if (lstSql.Count > 0)
                   {
                       //插入发票抬头表
                       storedThisRun = DataLogic.ExcuteSql(lstSql);
                   }
               }


               #endregion

               // A null result has already returned above, so only an empty or whitespace result
               // is logged here.
               if (string.IsNullOrWhiteSpace(xmlResult))
               {
                   LogHelper.AppendLog(xmlResult);
               }

               // The record is matched by the RECORDID saved in SetDownloadCondition, and its ZT
               // moves from 0 there to 2 here.
               t_fpcz_record record = new t_fpcz_record();
               record.RECORDID = downloadRecordId;
               record.ZT = 2;
               // Example: with storedEarlier 3 and storedThisRun 5, FPSL is 8; with storedEarlier
               // 0 both branches give storedThisRun.
               record.FPSL = storedEarlier == 0 ? storedThisRun : storedThisRun + storedEarlier;
               // If the update returns false, the status properties stay as they were, but the
               // counters below are still reset.
               if (DataLogic.t_fpcz_record_update(record))
               {
                   FkxxText = "下载完成且入库成功！";
                   switch (GlobalSystemParam.InvoiceDWType)
                   {
                       case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.电子发票服务平台:
                           // The platform message shows the new count and the running total
                           // storedInAll side by side.
                           ZtText = String.Format("下载完成！共新下载发票总数 {0}张  合计下载发票总数 {1}张", storedEarlier == 0 ? storedThisRun.ToString() : (storedThisRun + storedEarlier).ToString(), storedInAll);
                           break;
                       case ETRIMP_Common.CommonEnum.InvoiceDownLoadSource.国家税务总局密钥服务:
                           ZtText = String.Format("下载完成！本次发票总数 {0}张", storedThisRun);
                           break;
                   }
                   ProgressBarVisibility = Visibility.Hidden;
                   ZtVisibility = Visibility.Hidden;
                   IsRefresh = false;
                   DownResult = "下载完成且入库成功！";
                   DownInfo = ZtText;
                   IsFlyDownloadResult = true;
                   IsFlyInfoDetect = false;
                   // The details button only appears when storedInAll is above zero.
                   if (storedInAll > 0)
                   {
                       IsDisplayDetailsButton = Visibility.Visible;
                   }
                   else
                   {
                       IsDisplayDetailsButton = Visibility.Collapsed;
                   }
                   CheckStatus = CheckStatus.Succeed;
                   DownItem = Model.DownItem.下载结束;
                   CheckStatus = CheckStatus.Succeed;
                   ResultPic = Visibility.Visible;
               }
               // Both counters are reset after every run that passes the null check, but the
               // exception path leaves them unchanged.
               storedThisRun = 0;
               storedEarlier = 0;
           }
           catch (Exception ex)
           {
               // The full exception text becomes ZtText and DownInfo, so it is shown to the user.
               LogHelper.AppendErrorLog(ex, "导出销方数据明细且入库异常1");
               FkxxText = "发票下载异常！";
               ZtText = ex.ToString();
               ProgressBarVisibility = Visibility.Hidden;
               ZtVisibility = Visibility.Hidden;
               IsRefresh = false;
               DownResult = "发票下载异常！";
               DownInfo = ZtText;
               IsFlyDownloadResult = true;
               IsFlyInfoDetect = false;
               IsDisplayDetailsButton = Visibility.Hidden;
               CheckStatus = CheckStatus.Succeed;
               DownItem = Model.DownItem.下载结束;
               CheckStatus = CheckStatus.Error;
               ResultPic = Visibility.Collapsed;
           }
       }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        string XFSFP_XZ()
        {
            // Three kinds of return value: the download result, "" when no request matches, and
            // null when anything throws.
            string strRed = string.Empty;
            try
            {
                JObject json = null;
                string id = string.Empty;
                string time = string.Empty;
                //筛选发票
                Dictionary<string, String> lst = BizLogic.XFSFP_XZ(this.serviceRequestId);
                // Only the first dictionary entry is looked at; key "0" is taken as success, and
                // its value is a JSON array whose first element carries Id and Time.
                if (lst != null && lst.Count > 0)
                {
                    KeyValuePair<string, string> first = lst.First();
                    if (string.Equals(first.Key, "0"))
                    {
                        // serviceRequestId is cleared once a success entry is seen, so the next
                        // call does not send the same id.
                        serviceRequestId = "";
                        first = lst.First();
                        JArray array = JArray.Parse(first.Value);
                        if (array.Count > 0)
                        {
                            json = JObject.Parse(array[0].ToString());
                            // If Id or Time is missing, SelectToken returns null and ToString
                            // throws, which the catch below turns into a null result.
                            id = json.SelectToken("Id").ToString();
                            time = json.SelectToken("Time").ToString();
                            if (json != null && !string.IsNullOrEmpty(time) && !string.IsNullOrEmpty(id))
                            {
                                return BizLogic.DownLoad(id, time);
                            }
                        }
                    }
                }
                // Any other outcome, such as an empty dictionary, a key other than "0" or an empty
                // array, returns "".
                strRed = "";
            }
            catch (Exception)
            {
                strRed = null;
            }
            return strRed;
        }

        /// <summary>
        /// 设置状态图片
        /// </summary>
        public void SetCheckStatusIco()
        {
            // The image comes from CheckStatus, with any unlisted value getting the wait image;
            // each URI is a relative pack path into the LannoRel assembly's resources.
            BitmapImage image ;

                switch (CheckStatus)
                {
                    case CheckStatus.Wait:
                         image = new BitmapImage(new Uri("/LannoRel;component/Images/等待.png", UriKind.Relative));
                        break;
                    case CheckStatus.Proceed:
                         image = new BitmapImage(new Uri("/LannoRel;component/Images/执行.png", UriKind.Relative));
                        break;
                    case CheckStatus.Succeed:
                         image = new BitmapImage(new Uri("/LannoRel;component/Images/成功.png", UriKind.Relative));
                        break;
                    case CheckStatus.Error:
                         image = new BitmapImage(new Uri("/LannoRel;component/Images/异常.png", UriKind.Relative));
                        break;
                    default:
                         image = new BitmapImage(new Uri("/LannoRel;component/Images/等待.png", UriKind.Relative));
                        break;
                }
               // DownItem decides which of the three step icons gets the image, and any other
               // value, including 空, sets all three at once.
               switch (DownItem)
                {
                    case DownItem.设置条件:
                        ImageContent_tj.Source = image;
                        break;
                    case DownItem.执行下载:
                        ImageContent_zx.Source = image;
                        break;
                    case DownItem.下载结束:
                        ImageContent_jg.Source = image;
                        break;
                    default:
                        ImageContent_tj.Source = image;
                        ImageContent_jg.Source = image;
                        ImageContent_zx.Source = image;
                        break;
                }
           

        }


        #region 开始下载

        /// <summary>
        /// The timer is disabled before CallBookingFp runs, so it does not fire again while the
        /// booking work is in progress.
        /// </summary>
        private void _timerHelper_Elapsed(object sender, ElapsedEventArgs e)
        {
            BookingTimer.Enabled = false;
            CallBookingFp();
        }

        /// <summary>
        /// The timer is only stopped and disposed while it is enabled; a disabled timer is left
        /// untouched and BookingTimer keeps its reference.
        /// </summary>
        private void TimerCheck()
        {
            if (BookingTimer == null) return;
            if (BookingTimer.Enabled)
            {
                BookingTimer.Stop();
                BookingTimer.Dispose();
            }
        }

        private void RefreshCheckStatusIco()
        {
            SetCheckStatusIco();
        }

        private void SetDownloadCondition(Window window)
        {
            try
            {
                // Setting Wait with DownItem 空 and redrawing resets all three icons before the
                // first step is marked as in progress.
                CheckStatus = CheckStatus.Wait;
                DownItem = Model.DownItem.空;
                SetCheckStatusIco();
                DownItem = Model.DownItem.设置条件;
                CheckStatus = CheckStatus.Proceed;
                // When CallCheckData fails, no task is started and no record is inserted.
                if (!CallCheckData())
                {
                    return;
                }
                IsOk = false;
                IsRefresh = true;
                StartDateText = StartDate;
                EndDateText = EndDate;
                // OcyeLiAZqt starts on a background task before the record row below is inserted,
                // so the two run at the same time.
                Task.Factory.StartNew(new Action(OcyeLiAZqt));

                Entities.InvoiceEntities.t_fpcz_record med = new Entities.InvoiceEntities.t_fpcz_record();
                // The id is the current time to the second in yyyyMMddHHmmss form (14 digits), so
                // two calls in the same second get the same id.
                med.RECORDID = DateTime.Now.ToString("yyyyMMddHHmmss");
                downloadRecordId = med.RECORDID;
                med.STARTDATE = StartDate;
                med.ENDDATE = EndDate;
                // ZT 0 marks the record as started; InitializeInvoiceTypeDatasource later sets it
                // to 2 and fills in FPSL.
                med.ZT = 0;
                med.DWLX = 0;
                med.FPTYPE = 1;
                med.FPSL = 0;
                if (DataLogic.t_fpcz_record_insert(med))
                {
                    FkxxText = "下载条件设置成功！";
                    ZtText = "新增成功";
                }
            }
            catch
            {

            }
        }
        #endregion

    }
}
