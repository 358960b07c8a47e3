/*
 * Downloads declaration records from the e-tax platform and stores them in the database. It
 * requests a download for the SDate–EDate range, polls the request's status at a configured
 * interval until it fails, finishes with a message or is ready, then downloads the attachment,
 * saves it, parses it into records and inserts or updates each one. Progress lines go into
 * GdDownInfoItems, and the shared fields downCount, downBgdCount and processedKeys are added to
 * along the way. Any failing stage hands its message to ApplyDownloadOutcome and returns. On
 * success the same summary properties that UpdateDownloadSummary sets are filled in from those
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using ElraDor.Helper;
using TelriRix.Model;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using DataAccess_CustomsDeclaration;
namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单报文下载
    /// </summary>
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        #region 内部方法

        /// <summary>
        /// 申请下载、查询状态并下载报关单
        /// </summary>
        void DownloadDeclarations()
        {
            // Declared outside the branches because both the polling loop and the later download
            // call need the id returned by the download request.
            string queryUuid = string.Empty;
            TelriRix.Helper.GdDownloadInfo gdDownloadInfo = new TelriRix.Helper.GdDownloadInfo();
            // The time, a text and SaveDirectory are joined into one progress line; the
            // SaveDirectory part is removed again from the first entry near the end.
            SetGdDownInfo(gdDownloadInfo, string.Concat(DateTime.Now.ToLongTimeString(), LookupText(57382), SaveDirectory));
            SetGdDownStatus(gdDownloadInfo, "");
            AddDownloadInfo(gdDownloadInfo);

            // The status queries and the final download all reuse this one platform instance.
            ETaxPlatformInterface eTaxInterface = CreateETaxPlatform();
            //申请下载
            ETaxBgdSQResultEntity eTaxBgdSQResultEntity = (ETaxBgdSQResultEntity)UploadBgdDeclaration(eTaxInterface, BgdType.报关单, Bgd, SDate.ToString((string)LookupText(2058)), EDate.ToString((string)LookupText(2058)));
            // Only the ready flag in the polling loop sets this to true.
            bool isReady = false;
            // A result code other than the success text stops the whole download, with the
            // platform's code and message as the error text.
            if ((string)GetResultCode(eTaxBgdSQResultEntity) != (string)LookupText(57586))
            {
                ApplyDownloadOutcome((string)GetEtaMessage(GetResultCode(eTaxBgdSQResultEntity), GetResultMessage(eTaxBgdSQResultEntity)));
                return;
            }
            else
            {
                queryUuid = (string)GetQueryUuid(eTaxBgdSQResultEntity);
                //检查报关单状态
                while (true)
                {
                    // The sleep comes before each query, so even the first status check waits one
                    // interval. The loop has no count limit and ends only through the three checks
                    // below; any other ComFlag value polls again.
                    Thread.Sleep(ETRIMP_Common.GlobalSystemParam.StatusQueryInternal);
                    ETaxBgdStatuseEntity eTaxBgdStatusEntity = (ETaxBgdStatuseEntity)InvokeBgdSelect(eTaxInterface, queryUuid);
                    if ((string)GetResultCode(eTaxBgdStatusEntity) != (string)LookupText(57586))
                    {
                        ApplyDownloadOutcome((string)GetEtaMessage(GetResultCode(eTaxBgdStatusEntity), GetResultMessage(eTaxBgdStatusEntity)));
                        return;
                    }
                    // This flag ends the download, with the status body as the message shown
                    // through ApplyDownloadOutcome.
                    if (((string)LookupText(11506)).Equals(GetComFlag(eTaxBgdStatusEntity)))
                    {
                        ApplyDownloadOutcome((string)GetStatusBody(eTaxBgdStatusEntity));
                        return;
                    }
                    // This flag means the file can be fetched, so the loop exits and the download
                    // step runs.
                    if (((string)LookupText(15116)).Equals(GetComFlag(eTaxBgdStatusEntity)))
                    {
                        isReady = true;
                        break;
                    }
                }
            }

            if (isReady)
            {
                //开始下载报关单
                ETaxBgdDownResultEntity eTaxBgdDResultEntity = (ETaxBgdDownResultEntity)InvokeBgdDownload(eTaxInterface, queryUuid);
                if ((string)GetResultCode(eTaxBgdDResultEntity) != (string)LookupText(57586))
                {
                    ApplyDownloadOutcome((string)GetEtaMessage(GetResultCode(eTaxBgdDResultEntity), GetResultMessage(eTaxBgdDResultEntity)));
                    return;
                }
                else
                {
                    // The saved file's path is parsed into a map of records, each record being a
                    // map from field name to value.
                    string filePath = (string)SaveBgdFileContent(thirdPartyDownloader, GetAttachment(eTaxBgdDResultEntity), GetAttachmentFileName(eTaxBgdDResultEntity));
                    Dictionary<string, Dictionary<string, object>> dictionary = LoadDeclarationRecords(filePath);
                    // Null from the parser is reported as an error. An empty map is not an error:
                    // it falls through to the summary with unchanged counts.
                    if (dictionary == null)
                    {
                        ApplyDownloadOutcome((string)LookupText(57564));
                        return;
                    }
                    if (dictionary.Count > 0)
                    {
                        foreach (KeyValuePair<string, Dictionary<string, object>> kv in dictionary)
                        {
                            bool hadDownload = false;
                            // A true result skips the record. Otherwise hadDownload, set through
                            // ref, chooses between update and insert.
                            if (checkItemExist(kv.Value[(string)LookupText(2542)].ToString(), kv.Value[(string)LookupText(2916)].ToString(), ref hadDownload))
                            {
                                continue;
                            }
                            if (hadDownload)
                            {
                                //已存在则更新
                                Dictionary<string, Dictionary<string, object>> updateDictionary = new Dictionary<string, Dictionary<string, object>>();
                                // The new Guid serves only as the key of the update map. Unlike
                                // the insert branch, no id field is added to the record.
                                updateDictionary.Add(Guid.NewGuid().ToString((string)LookupText(17650)), kv.Value);
                                // processedKeys makes downBgdCount count each distinct value of
                                // this field once, while downCount adds whatever each data-access
                                // call returns. For example, three records sharing one value add 1
                                // to downBgdCount and three call results to downCount.
                                if (!processedKeys.Contains(kv.Value[(string)LookupText(2542)].ToString()))
                                {
                                    processedKeys.Add(kv.Value[(string)LookupText(2542)].ToString());
                                    downBgdCount++;
                                }
                                downCount += new CustomsDeclarationDataAccess().UpdateCKTS(updateDictionary);
                            }
                            else
                            {
                                //不存在则插入
                                Dictionary<string, Dictionary<string, object>> dic = new Dictionary<string, Dictionary<string, object>>();
                                string id = Guid.NewGuid().ToString((string)LookupText(17650));
                                // Dictionary.Add throws if the record already has a field under
                                // this name.
                                kv.Value.Add((string)LookupText(18924), id);
                                dic.Add(id, kv.Value);
                                if (!processedKeys.Contains(kv.Value[(string)LookupText(2542)].ToString()))
                                {
                                    processedKeys.Add(kv.Value[(string)LookupText(2542)].ToString());
                                    downBgdCount++;
                                }
                                downCount += new CustomsDeclarationDataAccess().InsertCKTS(dic);
                            }
                        }
                    }
                }
            }

            // The first entry in GdDownInfoItems has SaveDirectory removed from its text.
            TelriRix.Helper.GdDownloadInfo firstInfo = GdDownInfoItems.First();
            SetGdDownInfo(firstInfo, ((string)GetGdDownInfo(GdDownInfoItems.First())).Replace(SaveDirectory, ""));

            TelriRix.Helper.GdDownloadInfo gdDownloadInfo1 = new TelriRix.Helper.GdDownloadInfo();
            // Reports the total downCount collected from the insert and update calls.
            SetGdDownInfo(gdDownloadInfo1, string.Concat(DateTime.Now.ToLongTimeString(), LookupText(6932), downCount, LookupText(6966)));
            SetGdDownStatus(gdDownloadInfo1, "");
            AddDownloadInfo(gdDownloadInfo1);
            Thread.Sleep(1000);

            // Success state. IsFlyRealtimeInformation is turned off so the result view replaces
            // the live progress view.
            DownResult = (string)LookupText(6984);
            DownInfo = string.Concat(LookupText(6228), downBgdCount, LookupText(6250), downCount, LookupText(7284));
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DownStatus = (string)LookupText(7010);
            // With no repeat or failed items the summary stays as set and the details button is
            // hidden.
            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
            {
                IsDisplayDetailsButton = Visibility.Hidden;
                return;
            }
            // UseAltInfoFormat picks which pair of texts introduces the repeat count and the fail
            // count.
            if (UseAltInfoFormat)
            {
                DownInfo = string.Concat(DownInfo, LookupText(7108), RepeatItems.Count(), LookupText(7296), FailItems.Count(), LookupText(7146));
            }
            else
            {
                DownInfo = string.Concat(DownInfo, LookupText(7154), RepeatItems.Count(), LookupText(57310), FailItems.Count(), LookupText(7146));
            }
            IsDisplayDetailsButton = Visibility.Visible;
        }

        /// <summary>
        /// 设置下载出错时的结果信息
        /// </summary>
        /// <param name="message">错误信息</param>
        void ApplyDownloadOutcome(string message)
        {
            // This sets the error result state but does not stop the caller; each call site leaves
            // by return.
            DownResult = (string)LookupText(5588);
            // The caller's message becomes DownInfo. CheckBgdStatus is left at Error, its last
            // assignment.
            DownInfo = message;
            DownStatus = (string)LookupText(5618);
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Error;
            IsDisplayDetailsButton = Visibility.Hidden;
            IsFlyDownloadResult = true;
        }

        /// <summary>
        /// 更新下载结果汇总
        /// </summary>
        void UpdateDownloadSummary()
        {
            // Builds the same success summary from downBgdCount and downCount as the end of
            // DownloadDeclarations.
            DownResult = (string)LookupText(6984);
            DownInfo = string.Concat(LookupText(6228), downBgdCount, LookupText(6250), downCount, LookupText(7284));
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DownStatus = (string)LookupText(7010);
            // Hides the details button and keeps the basic summary when both item lists are empty.
            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
            {
                IsDisplayDetailsButton = Visibility.Hidden;
                return;
            }
            if (UseAltInfoFormat)
            {
                DownInfo = string.Concat(DownInfo, LookupText(7108), RepeatItems.Count(), LookupText(7296), FailItems.Count(), LookupText(7146));
            }
            else
            {
                // Both format branches here use the same text between the repeat and fail counts.
                // Only the text before the repeat count differs.
                DownInfo = string.Concat(DownInfo, LookupText(7154), RepeatItems.Count(), LookupText(7296), FailItems.Count(), LookupText(7146));
            }
            IsDisplayDetailsButton = Visibility.Visible;
        }
        #endregion
    }
}
