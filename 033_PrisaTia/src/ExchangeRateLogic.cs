/*
 * Fetches a USD-to-HKD exchange-rate history web page over HTTP and turns its listing table into a
 * DataTable. Both GetExchangeRate overloads send a request and pass it to DecodeHTML, which reads
 * the response, takes the text of the element with id tablelisting and rewrites whitespace runs
 * into "</tr>" delimiters. Each overload then splits that text into tokens and fills rows column
 * by column. CheckGlobleParam stores global parameters before a further check, and DaysBetween
 * counts whole days between two date strings. Exceptions are printed to the console rather than
 * thrown, so callers get empty, partial, null or -1 results instead.
 */
using System;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using System.Data;
using System.IO;
using System.Net;
using HtmlAgilityPack;
using ETRIMP_Common;
using System.Text.RegularExpressions;

namespace PrisaTia
{
    /// <summary>
    /// The class holds no fields, so each call builds its own request and table and calls can run
    /// in any order.
    /// </summary>
    public class ExchangeRateLogic
    {
        /// <summary>
        /// A null or empty array returns false without touching global state. Otherwise
        /// SetGlobalParams runs before SystemInfo.CheckGlobleParamWpf decides the result, so the
        /// parameters stay set even when that check returns false. The if (true) wrapper always
        /// runs its body.
        /// </summary>
        public bool CheckGlobleParam(string[] strs)
        {
            if (true)
            {
                if (strs != null)
                {
                    if (strs.Length == 0)
                    {
                        return false;
                    }
                    else
                    {
                        GlobalSystemParam.SetGlobalParams(strs);
                    }
                }
                else
                {
                    return false;
                }
            }
            SystemInfo sin = new SystemInfo();
            return sin.CheckGlobleParamWpf(strs);
        }

        /// <summary>
        /// Makes one GET to the history page and returns nothing. A failure is only reported to the
        /// console, and the finally block closes the response whenever one was obtained.
        /// </summary>
        public void InitiExchangeRateLogic()
        {
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.exchangerates.org.uk/USD-HKD-spot-exchange-rate-history.html");
                response = (HttpWebResponse)request.GetResponse();
                // The response stream is fetched but never read; the response is closed below.
                response.GetResponseStream();

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }



        }


        /// <summary>
        /// Get Exchange Rate history from the exchange rate site.
        /// </summary>
        /// <returns></returns>
        public DataTable GetExchangeRate()
        {
            string str = "";
            DataTable dt = new DataTable();
            string[] arr;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.exchangerates.org.uk/USD-HKD-spot-exchange-rate-history.html");
                // On any failure DecodeHTML returns an empty string. Splitting that gives a single
                // empty token with no "title" in it, so no column is created and this method
                // returns an empty table.
                str = DecodeHTML(request);



                // The "</tr>" markers come from DecodeHTML's whitespace rewriting, not from HTML
                // markup. The tokens are read in page order and treated as cells.
                arr = Regex.Split(str, "</tr>", RegexOptions.None);
                DataRow dr = null;

                for (int i = 0; i < arr.Length; i++)
                {
                    if (Regex.IsMatch(arr[i], "title"))
                    {
                        dt.Columns.Add(arr[i]);
                        continue;
                    }
                    // Headers contain "title" and become columns; any later cell holding that text
                    // adds a column and shifts the modulo layout. A new row starts when i is a
                    // multiple of the column count. Cells before any header is seen are skipped.
                    if (dt.Columns.Count == 0)
                    {
                        continue;
                    }
                    // Example: headers at tokens 0, 1 and 2 give three columns. Token 3 starts a
                    // row because 3 % 3 == 0, tokens 3 to 5 fill columns 0 to 2, and at token 5
                    // the check (5 + 1) % 3 == 0 adds the row.
                    if (i % dt.Columns.Count == 0 && i + 1 < arr.Length)
                    {
                        dr = dt.NewRow();
                    }
                    if (dr == null)
                    {
                        continue;
                    }

                    string columnName = dt.Columns[i % dt.Columns.Count].ColumnName;
                    // Only a column whose name exactly equals one of these three labels gets
                    // converted; every other cell is copied as raw text.
                    if (columnName.Equals("USD=HKD") || columnName.Equals("USD to HKD") || columnName.Equals("USD/HKD"))
                    {
                        // The value is 10000 divided by the cell. A cell of 7.8 gives 1282.05...,
                        // which is above 1 and so rounds to 2 places, "1282.05". Results of 1 or
                        // below keep 4 places. If the cell converts to zero, the division throws,
                        // and the catch returns the table built so far.
                        decimal exchangeRate = (Convert.ToDecimal(100) / CommonFunctions.ToDecimal(arr[i])) * 100;
                        dr[i % dt.Columns.Count] = exchangeRate > (decimal)1 ? CommonFunctions.RoundDecimal(exchangeRate, 2).ToString() : CommonFunctions.RoundDecimal(exchangeRate, 4).ToString();

                    }
                    else
                    {
                        dr[i % dt.Columns.Count] = arr[i];
                    }

                    // A row is added only once its last column is written, so a trailing partial
                    // row is never added.
                    if ((i + 1) % dt.Columns.Count == 0)
                    {
                        dt.Rows.Add(dr);
                    }


                }


            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return dt;
        }


        /// <summary>
        /// Get Exchange Rate history for the given period.
        /// </summary>
        /// <param name="startDate">Start Date of the Period for which exchnage rate have to check</param>
        /// <param name="endDate">End Date of the Period for which exchnage rate have to check</param>
        /// <returns></returns>
        public DataTable GetExchangeRate(string startDate, string endDate)
        {
            string str = "";
            // This formatted address is ASCII-encoded and written as the POST body of a request to
            // the fixed history page.
            string postData = string.Format("https://www.exchangerates.org.uk/USD-HKD-spot-exchange-rate-history-{0}-{1}.html", startDate, endDate);
            DataTable dt = new DataTable();
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] data = encoding.GetBytes(postData);

                // Get HttpWebRequest.

                HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create("https://www.exchangerates.org.uk/USD-HKD-spot-exchange-rate-history.html");
                httpWReq.Method = "POST";
                httpWReq.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the number of bytes written to the request stream.
                httpWReq.ContentLength = data.Length;

                // The body is written and the stream closed before DecodeHTML calls GetResponse,
                // which sends the request.
                Stream stream = httpWReq.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                str = DecodeHTML(httpWReq);
                // If DecodeHTML fails, this overload returns null, whereas the parameterless one
                // returns an empty table. Callers must handle both.
                if (str.Equals(""))
                {
                    return null;
                }
                string[] arr = Regex.Split(str, "</tr>", RegexOptions.None);
                DataRow dr = null;

                for (int i = 0; i < arr.Length; i++)
                {
                    if (Regex.IsMatch(arr[i], "title"))
                    {
                        dt.Columns.Add(arr[i]);
                        continue;
                    }
                    if (dt.Columns.Count == 0)
                    {
                        continue;
                    }
                    if (i % dt.Columns.Count == 0 && i + 1 < arr.Length)
                    {
                        dr = dt.NewRow();
                    }
                    if (dr == null)
                    {
                        continue;
                    }

                    string columnName = dt.Columns[i % dt.Columns.Count].ColumnName;
                    if (columnName.Equals("USD=HKD") || columnName.Equals("USD to HKD") || columnName.Equals("USD/HKD"))
                    {

                        // A cell reading exactly "USD to HKD" is copied as text instead of going
                        // through the division, so a repeated label cannot reach
                        // CommonFunctions.ToDecimal.
                        if (!arr[i].ToString().Equals("USD to HKD"))
                        {
                            decimal exRate = (Convert.ToDecimal(100) / CommonFunctions.ToDecimal(arr[i])) * 100;
                            dr[i % dt.Columns.Count] = exRate > (decimal)1 ? CommonFunctions.RoundDecimal(exRate, 2).ToString() : CommonFunctions.RoundDecimal(exRate, 4).ToString();

                        }
                        else
                        {
                            dr[i % dt.Columns.Count] = arr[i];
                        }
                    }
                    else
                    {
                        dr[i % dt.Columns.Count] = arr[i];
                    }

                    if ((i + 1) % dt.Columns.Count == 0)
                    {
                        dt.Rows.Add(dr);
                    }


                }


            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return dt;

        }

        /// <summary>
        /// Sends the prepared request and returns the text of the tablelisting element, with
        /// "&lt;/tr&gt;" between cells. On any exception it returns an empty string.
        /// </summary>
        private string DecodeHTML(HttpWebRequest httpWReq)
        {
            Stream stream = null;
            HttpWebResponse resp = null;
            try
            {

                resp = (HttpWebResponse)httpWReq.GetResponse();

                stream = resp.GetResponseStream();
                if (stream != null)
                {
                    // The body is always decoded as UTF-8, whatever charset the response declares.
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                    string s = sr.ReadToEnd();
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(s);
                    // If no element has this id, node is null and the next line throws. The catch
                    // prints the error and the method falls through to return an empty string.
                    HtmlNode node = doc.GetElementbyId("tablelisting");

                    string content = node.InnerText;
                    // Order matters. Removing the line-break-plus-tab sequences first keeps them
                    // from becoming empty delimiters. Remaining tabs and runs of two or more
                    // whitespace characters then become cell separators, and the last pass strips
                    // carriage returns before trimming.
                    content = content.Replace("\r\n\t", "");
                    content = content.Replace("\t", "</tr>");
                    content = Regex.Replace(content, @"\s\s+", "</tr>");
                    content = Regex.Replace(content, @"^\s*$\n|\r", "").Trim();
                    return content;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                // The reader holds only this stream, so closing the stream releases it too.
                if (stream != null)
                    stream.Close();
                if (resp != null)
                    resp.Close();
            }
            return "";
        }


        /// <summary>
        ///  Count Days betwee 2 dates
        /// </summary>
        /// <param name="startDate">Start Date of the Period for which exchnage rate have to check</param>
        /// <param name="endDate">End Date of the Period for which exchnage rate have to check</param>
        /// <returns></returns>
        public int DaysBetween(string startDate, string endDate)
        {
            try
            {
                // DateTime.Parse uses the current culture, so the accepted formats depend on the
                // machine's settings. An unparsable string lands in the catch.
                DateTime st = DateTime.Parse(startDate);
                DateTime ed = DateTime.Parse(endDate);
                TimeSpan ts = (ed - st);

                // Days counts whole days and drops the remainder. An end 2 days 12 hours after the
                // start gives 2, and an end before the start gives a negative count.
                return ts.Days;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // -1 is also the result when the end falls one whole day before the start, so it
                // cannot by itself tell a parse failure apart from that case.
                return -1;
            }
        }
    }
}
