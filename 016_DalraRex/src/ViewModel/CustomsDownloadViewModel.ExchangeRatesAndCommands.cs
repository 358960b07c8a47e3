/*
 * Fetches exchange rates over HTTP for each month entry in ComboBoxCollections_HL and fills in the
 * rates that are still zero, then checks the result and holds the window's command handlers.
 * LoadExchangeRates builds a query date per entry and calls GetExchangeRate. GetExchangeRate posts
 * the request, gets the table text from ReadExchangeRateText and splits it into a DataTable. The
 * exchangeRateTable field holds the last fetched table and is reused while consecutive entries
 * share a date. CheckDownloadResult calls InsertHLData only when no entry still has a zero rate.
 */
using DalraRex.Helper;
using DalraRex.Model;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using MahApps.Metro.Controls;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 海关数据下载
    /// </summary>
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// 按汇率月份获取汇率，并填入汇率为零的项目
        /// </summary>
        private void LoadExchangeRates()
        {
            // Any exception here stops the remaining entries and is only logged, so rates filled
            // before it stay filled.
            try
            {
                // 上一次检索的日期
                string lastQueryDay = "";

                // With no network available, the method returns and leaves every rate unchanged.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return;
                }

                foreach (HLModelEntity hlModel in ComboBoxCollections_HL)
                {
                    // sb_ym is read as year in its first four characters and month in the next
                    // two; for example "201903" gives "2019-03-" followed by zS3A4PaVVU.
                    string hlDate = hlModel.sb_ym;

                    string queryDay = string.Format("{0}-{1}-{2}", hlDate.Substring(0, 4), hlDate.Substring(4, 2), zS3A4PaVVU);

                    // For years before 2016, the day part is dropped whenever zS3A4PaVVU is
                    // non-empty.
                    if (zS3A4PaVVU != "" && Convert.ToInt32(hlDate.Substring(0, 4)) < 2016)
                    {
                        queryDay = string.Format("{0}-{1}-{2}", hlDate.Substring(0, 4), hlDate.Substring(4, 2), "");
                    }

                    // 日期变化时重新获取汇率表
                    if (lastQueryDay != queryDay)
                    {
                        // Wait blocks the caller until the fetch finishes, so exchangeRateTable is
                        // set before the lookups below use it.
                        Task.Factory.StartNew(() =>
                        {
                            exchangeRateTable = GetExchangeRate(queryDay, queryDay);
                        }).Wait();

                        // Only consecutive repeats are skipped; a date that comes back after a
                        // different one is fetched again.
                        lastQueryDay = queryDay;
                    }

                    // Null comes from GetExchangeRate when the page text was empty, and the entry
                    // is then left unchanged.
                    if (exchangeRateTable == null)
                    {
                        continue;
                    }

                    if (exchangeRateTable.Rows.Count == 0)
                    {
                        continue;
                    }

                    int columnIndex;
                    // Column 0 is skipped, so rates are taken only from the columns after the
                    // first.
                    for (columnIndex = 1; columnIndex < exchangeRateTable.Columns.Count; columnIndex++)
                    {
                        string columnName = exchangeRateTable.Columns[columnIndex].ColumnName;

                        if (columnName == "")
                        {
                            columnName = "";
                        }
                        if (columnName == "")
                        {
                            columnName = "";
                        }
                        if (columnName == "")
                        {
                            columnName = "";
                        }
                        if (columnName == "")
                        {
                            columnName = "";
                        }

                        // A match uses only the first data row's value, and the loop stops at the
                        // first matching column.
                        if (columnName == hlModel.biname)
                        {
                            // Only zero rates are filled; a rate already set is kept.
                            if (hlModel.hl == 0)
                            {
                                // Invoke runs synchronously on the dispatcher, so the captured
                                // columnIndex still holds the matched column when the assignment
                                // runs.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    hlModel.hl = Convert.ToDecimal(exchangeRateTable.Rows[0][columnIndex]);
                                }), new object[0]);
                            }
                            break;
                        }
                    }

                    if (hlModel.biname == "" && hlModel.hl == 0)
                    {
                        hlModel.hl = Convert.ToDecimal("");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
        }

        /// <summary>
        /// 获取指定日期区间的汇率表
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns></returns>
        public DataTable GetExchangeRate(string startDate, string endDate)
        {
            // On an exception the empty or partly filled table is returned; null is returned only
            // for empty text.
            DataTable rateTable = new DataTable();
            try
            {
                // ASCIIEncoding turns any non-ASCII character in the post data into '?'.
                ASCIIEncoding encoding = new ASCIIEncoding();
                string postData = string.Format("", startDate, endDate);
                byte[] data = encoding.GetBytes(postData);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("");
                request.Method = "";
                request.ContentType = "";
                request.ContentLength = data.Length;

                // The request body is written and closed before ReadExchangeRateText asks for the
                // response.
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();

                string tableText = ReadExchangeRateText(request);
                if (tableText == "")
                {
                    return null;
                }

                string[] cells = Regex.Split(tableText, "", RegexOptions.None);
                DataRow row = null;

                for (int index = 0; index < cells.Length; index++)
                {
                    // 表头
                    if (cells[index].Contains(""))
                    {
                        rateTable.Columns.Add(cells[index]);
                        continue;
                    }

                    // Example with 3 headers at indexes 0 to 2: index 3 gives 3 % 3 = 0 and starts
                    // a row, indexes 3 to 5 fill columns 0 to 2, and at index 5 the check (5 + 1)
                    // % 3 = 0 adds the row. No new row is started on the last cell.
                    if (index % rateTable.Columns.Count == 0 && index + 1 < cells.Length)
                    {
                        row = rateTable.NewRow();
                    }

                    if (row != null)
                    {
                        row[index % rateTable.Columns.Count] = cells[index];

                        // A row is added only once its last column is filled, so a trailing
                        // partial row is dropped.
                        if ((index + 1) % rateTable.Columns.Count == 0)
                        {
                            rateTable.Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            return rateTable;
        }

        /// <summary>
        /// 读取返回页面中的汇率表文本
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private string ReadExchangeRateText(HttpWebRequest request)
        {
            try
            {
                // The using blocks dispose the response and its stream even when parsing throws.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                {
                    if (responseStream != null)
                    {
                        string html;
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            html = reader.ReadToEnd();
                        }

                        HtmlDocument document = new HtmlDocument();
                        document.LoadHtml(html);

                        // If no element has the id, GetElementbyId returns null, the InnerText
                        // read throws, and the catch makes the method return "".
                        HtmlNode tableNode = document.GetElementbyId("");
                        string text = tableNode.InnerText;
                        text = text.Replace("", "").Replace("", "");
                        text = Regex.Replace(Regex.Replace(text, "", ""), "", "").Trim();

                        return text;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
            }
            // The empty string tells GetExchangeRate that nothing was read, and it then returns
            // null.
            return "";
        }

        private void OnDownloadCommand()
        {
            BV4C48FocZ();
        }

        private void OnProcessCommand()
        {
            ProcessRates();
        }

        private void OnDetailsCommand()
        {
            DetailsForm();
        }

        private void OnBackCommand()
        {
            BackForm();
        }

        private void OnWindowLoaded(MetroWindow window)
        {
            // ThisWin is set before DcLC8hkkjT runs, so that call can use the window.
            ThisWin = window;
            DcLC8hkkjT();
        }

        private void OnWindowClose(MetroWindow window)
        {
            // CloseForm runs before the window itself is closed.
            CloseForm();
            window.Close();
        }

        /// <summary>
        /// 检查汇率并显示下载结果
        /// </summary>
        private void CheckDownloadResult()
        {
            gIYA1TE6R1 = "";

            // The scan stops at the first entry whose rate is still zero.
            foreach (HLModelEntity hlModel in ComboBoxCollections_HL)
            {
                decimal rate = hlModel.hl;
                if (rate == 0)
                {
                    HlCheckErrowText = "";
                    break;
                }
            }

            // When gIYA1TE6R1 is non-empty, the method returns before saving or showing results.
            if (gIYA1TE6R1.Length > 0)
            {
                return;
            }

            // A negative return from InsertHLData counts as a failed save and stops the success
            // steps.
            if (InsertHLData() < 0)
            {
                HlCheckErrowText = "";
                return;
            }

            CheckBgdStatus = CheckBgdStatus.Succeed;
            IsFlyDownloadResult = true;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DownStatus = "";

            // The details button is hidden only when all four repeat and fail lists are empty.
            if (RepeatImportItems.Count() == 0 && FailImportItems.Count() == 0
                && RepeatExportItems.Count() == 0 && FailExportItems.Count() == 0)
            {
                IsDisplayDetailsButton = Visibility.Hidden;
            }

            // Only the import counts are added to DownInfo, and l3yI73AxWc picks which of the two
            // message forms is used.
            if (RepeatImportItems.Count() != 0 || FailImportItems.Count() != 0)
            {
                if (l3yI73AxWc)
                {
                    DownInfo = DownInfo + "" + RepeatImportItems.Count() + "" + FailImportItems.Count() + "";
                }
                else
                {
                    DownInfo = DownInfo + "" + RepeatImportItems.Count() + "" + FailImportItems.Count() + "";
                }
                IsDisplayDetailsButton = Visibility.Visible;
            }
        }

        /// <summary>
        /// 重置下载状态并重新执行
        /// </summary>
        private void OnRetryCommand()
        {
            // The status is set back to Wait first, then BV4C48FocZ runs, and only then are the
            // result display and texts cleared before ProcessRates runs again.
            CheckBgdStatus = CheckBgdStatus.Wait;
            BV4C48FocZ();
            IsFlyDownloadResult = false;
            IsDisplayDetailsButton = Visibility.Collapsed;
            DownResult = "";
            DownInfo = "";
            ProcessRates();
        }

        #endregion
    }
}
