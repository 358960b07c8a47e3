/*
 * Merges decrypted field values into a downloaded table, saves it through InvoiceDataLogic and
 * tracks the outcome. saveReport parses a JSON body whose "data" object holds name/value pairs and
 * whose "extendData" holds table rows, then sets those values on every row. A positive save result
 * adds the row count to downCount. Otherwise, or on any exception, the first SdDownInfoItems entry
 * is marked "Failure" and newestLogMark is removed from its info. The remaining methods forward to
 * timer, thread, reset and start-download helpers.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using SeldaLix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace LannoRel.ViewModel
{ 
    public partial class DownloadInfoViewModel : ObservableObject
    {        
        /// <summary>
        /// 保存下载口碑
        /// </summary>
        public void saveReport(string body,bool isC)
        {
            try
            {
                // One fixed marker in the body is swapped for another before any JSON parsing.
                body = body.Replace("<UNREADABLE_TEXT_1>", "<UNREADABLE_TEXT_2>");
                // The cast requires the body's top level to be a JSON object.
                JObject joB = (JObject)JsonConvert.DeserializeObject(body);
                JsonConvert.DeserializeObject(joB["data"].ToString());
                CommonFunctions.WriteErrorLog(joB["extendData"].ToString());
                Dictionary<string, string> names = JsonConvert.DeserializeObject<Dictionary<string, string>>(joB["data"].ToString());
                DataTable dc = JsonConvert.DeserializeObject<DataTable>(joB["extendData"].ToString());
                try
                {
                    foreach (var key in names)
                    {
                        // nm records whether the key already existed as a column. For data
                        // {"A":"x"} and an existing column A holding "1", each row ends with
                        // _JMA="1" and A="x". A new key only gets the column filled with "x".
                        int nm = 0;
                        //脱密字段添加
                        if (!dc.Columns.Contains(key.Key))
                        {
                            dc.Columns.Add(key.Key, typeof(string));
                            nm = 0;
                        }
                        else
                        {
                            dc.Columns.Add("_JM" + key.Key, typeof(string));
                            nm = 1;
                        }

                        foreach (DataRow row in dc.Rows)
                        {
                            //行数据添加
                            if (nm == 0)
                            {
                                row[key.Key] = key.Value;
                            }
                            else
                            {
                                row["_JM" + key.Key] = row[key.Key];
                                row[key.Key] = key.Value;
                            }
                        }
                    }

                    int Re = 0;
                    // A result above zero counts as success.
                    Re = new InvoiceDataLogic().DownLoadSdServer(dc, isC);

                    if (Re > 0)
                    {
                        downCount += dc.Rows.Count;
                    }
                    else
                    {
                        SdDownInfoItems.First().SdDownStatus = "Failure";
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(newestLogMark, "");
                    }


                }
                catch (Exception)
                {
                    throw;
                }



            }
            catch (Exception)
            {                
                // Any parse or save exception lands here, appends a timestamped message and marks
                // the first status item as failed.
                Message += DateTime.Now.ToLongTimeString() + "——补录失败！"+"\r\n";
                SdDownInfoItems.First().SdDownStatus = "Failure";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(newestLogMark, "");
                JObject joB = (JObject)JsonConvert.DeserializeObject(body);
                JObject data = (JObject)JsonConvert.DeserializeObject(joB["data"].ToString());
                 // The document number from "data" is recorded once, so FailItems holds no
                 // duplicates.
                 if (!FailItems.Contains(data["AIS_DOC_NO"].ToString()))
                 {
                        FailItems.Add(data["AIS_DOC_NO"].ToString());
                 }

            }
        }

        void dispatcherTime_Tick()
        {
            SetCheckSdStatusIco();
        }

        private static void ThreadWork(object state)
        {
            // Static entry point that passes the thread state straight to DownloadThreadProc.
            DownloadThreadProc(state);
        }

        void ResetSdStatus()
        {
            // Clears the three flyout flags and hides the card password field before the search
            // status is reinitialised.
            IsFlyAchieve1 = IsFlyDownloadResult = IsFlyRealtimeInformation = false;
            IsShowCardPwd = Visibility.Hidden;
            CallInitSearchStatus();
        }

        private void StartDownLoadWithPassword(PasswordBox passwordBox)
        {
            // The PasswordBox's plain-text password is passed as the StartDownLoad argument.
            StartDownLoad(passwordBox.Password);
        }
    }
}
