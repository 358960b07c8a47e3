/*
 * Fetches an HTML page with a POST request and turns its body into a DataTable of text segments.
 * The page body is reduced to text in which pattern matches are rewritten to a fixed div marker,
 * then split on that marker. Segments containing 美元 become columns, and later segments fill rows
 * in column order. The rest of the file holds small view-model steps: swapping two panels, a timer
 * tick that starts the background worker, choosing a tab by which collection has items, entering
 * the checking state, and string casts over item accessors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using ETRIMP_BusinessLogic;
using ElraDor.ResourceDic.Helper;
using ElraDor.Model;
using ElraDor.Helper;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using MiroMex;
using TelriRix.Model;
using TelriRix.ViewModel;
using Entities;
using HtmlAgilityPack;
using System.Data;
using System.Windows;
using System.Timers;
using ElraDor.LogTools;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Returns null when the service gives back an empty string, but an empty or partly filled
        /// table when an exception is caught and logged.
        /// </summary>
        public DataTable GetExchangeRate(string startDate, string endDate)
        {
            DataTable dt = new DataTable();

            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();

                string url = string.Format(@"https://api.exchangeratesapi.io/history?start_at={0}&end_at={1}&base=USD&symbols=USD", startDate, endDate);

                // The formatted query string is sent as the request body, not used as the request
                // address.
                byte[] postData = encoding.GetBytes(url);

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create((string)GetResourceString(48886));

                webRequest.Method = (string)GetResourceString(9898);

                webRequest.ContentType = "application/x-www-form-urlencoded";

                webRequest.ContentLength = postData.Length;

                Stream requestStream = webRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();

                //获取相应
                string returnMessage = GetExchangeRateFromService(webRequest);

                if (returnMessage == "")
                {
                    return null;
                }

                // The marker split here is the same text that GetExchangeRateFromService
                // substitutes for its pattern matches.
                string[] tempStr = Regex.Split(returnMessage, "<div class=\"tbl bar_table\">", RegexOptions.None);

                DataRow dr = null;
                for (int i = 0; i < tempStr.Length; i++)
                {
                    if (tempStr[i].Contains("美元"))
                    {
                        dt.Columns.Add(tempStr[i]);
                        continue;
                    }

                    if (dt.Columns.Count == 0)
                    {
                        continue;
                    }

                    // Cells are placed by the segment's overall index i, header positions
                    // included. With segments [A美元, B美元, x, y, z, w], two columns exist after i=1,
                    // i=2 opens a row holding x,y that is added at i=3, and i=4 opens a row
                    // holding z,w. A segment at the final index never opens a new row.
                    if (i % dt.Columns.Count == 0 && i + 1 < tempStr.Length)
                    {
                        dr = dt.NewRow();
                    }

                    if (dr == null)
                    {
                        continue;
                    }

                    dr[i % dt.Columns.Count] = tempStr[i];

                    if ((i + 1) % dt.Columns.Count == 0)
                    {
                        dt.Rows.Add(dr);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog("GetExchangeRate",e);
            }
            return dt;
        }


        /// <summary>
        /// Any exception, a null stream or a missing body node ends in the log entry and an empty
        /// string, which GetExchangeRate treats as no data.
        /// </summary>
        private string GetExchangeRateFromService(HttpWebRequest request)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream resStream = response.GetResponseStream())
                {
                    if (resStream != null)
                    {
                        string returnMessage;
                        using (StreamReader reader = new StreamReader(resStream, Encoding.GetEncoding("utf-8")))
                        {
                            returnMessage = reader.ReadToEnd();
                        }

                        HtmlDocument document = new HtmlDocument();
                        document.LoadHtml(returnMessage);

                        HtmlNode node = document.DocumentNode.SelectSingleNode("/html/body");

                        string strI = node.InnerHtml;

                        strI = strI.Replace("<script>", "").Replace("template.init", "");
                        // The inner replace runs first, so the second pattern is removed from text
                        // that already contains the inserted markers.
                        strI = Regex.Replace(Regex.Replace(strI, (string)GetResourceString(49084), "<div class=\"tbl bar_table\">"), (string)GetResourceString(49092), "").Trim();
                        return strI;
                    }
                }

            }
            catch(Exception e)
            {
                LogHelper.WriteLog("GetExchangeRateFromService",e);
            }
            return "";
        }

        /// <summary>
        /// Exactly one of the two grids is visible at a time, chosen by IsCheckData.
        /// </summary>
        private void UpdatePanelVisibility()
        {
            if (IsCheckData)
            {
                grdDataCheckVisibility = Visibility.Visible;
                grdDataConfirmVisibility = Visibility.Collapsed;
            }
            else
            {
                grdDataConfirmVisibility = Visibility.Visible;
                grdDataCheckVisibility = Visibility.Collapsed;
            }
        }

        private void OnTick(object sender, ElapsedEventArgs e)
        {
            InitializeBackgroundWorker();

        }

        private void tmrDeclRun()
        {
            ProRingControlVisibility = Visibility.Visible;
        }

        private void UpdateTabColumnIndex()
        {
            // Only the 商品代码 item changes the tab. The collections are checked in a fixed priority
            // order, and if all are empty the index keeps its previous value.
            if (CheckBgdItem == CheckBgdItem.商品代码)
            {
                if (CollectionsKzm_Cmcode.Count > 0)
                {
                    tabColCmcodeIndex = 0;
                }
                else if (CollectionsCmdy_Cmcode.Count > 0)
                {
                    tabColCmcodeIndex = 1;
                }
                else if (CollectionsSub_Cmcode.Count > 0)
                {
                    tabColCmcodeIndex = 2;
                }
            }
        }

        private void MoveToNextItem()
        {
            SelectedIndex += 1;
        }

        //查看数据检测
        private void InitializeCheckState()
        {
            IEnumerable<Window> windows = System.Windows.Application.Current.Windows.Cast<Window>();

            // The filter delegate is created once and reused on later calls.
            if (WindowFilter == null)
            {
                WindowFilter = new Func<Window, bool>(IsTargetWindow);
            }

            //验证模板列是否有展示
            if (windows.Count(WindowFilter) > 0 && new OptionXmlCommon().ReadXmlModel())
            {
                new PlatformProcessing().DebugMode(true);
            }

            SetItemState(ItemState.检查中);
        }

        private static bool IsTargetWindow(Window window)
        {
            // Compares the simple type name only, so a class named Busy in any namespace matches.
            return window.GetType().Name == "Busy";
        }

        /// <summary>
        /// Each helper casts with (string), so a non-string value throws InvalidCastException while
        /// null passes through as null.
        /// </summary>
        private static string CastToString2(object item)
        {
            return (string)GetBgdNo2(item);
        }

        private static string ReadAsString(object item)
        {
            return (string)GetBgdNo(item);
        }

        private static string ReadDeclarationId(object item)
        {
            return (string)GetDeclarationId(item);
        }

        private static string ResolveStringValue(object item)
        {
            return (string)GetDeclarationId(item);
        }
    }
}
