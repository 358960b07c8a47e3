/*
 * Downloads an exchange-rate quotation page, takes the text of the element with id "realcontent"
 * and turns its whitespace-separated tokens into a DataTable. Both GetExchangeRate overloads use
 * getResult_BC to fetch and clean the text. The date-range overload first sends a form-encoded
 * POST body. Tokens containing "现汇买入价" become columns, and the later tokens are dealt into rows by
 * their index modulo the column count. DaysBetween stands apart from the rest.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using HtmlAgilityPack;

namespace DradaZo
{
    public class ExchangeRate
    {
        /// <summary>
        /// 获取换汇汇率--from中国银行
        /// </summary>
        /// <returns>外汇牌价表</returns>
        public DataTable GetExchangeRate()
        {
            DataTable dt=new DataTable();
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://srh.bankofchina.com/search/whpj/search.jsp");
            string result = getResult_BC(httpWebRequest);
            // Each cell has to be a single token for this split, which is why getResult_BC turns
            // &nbsp; into tabs and trims the text; leading whitespace would otherwise give an
            // empty first token.
            string[] resultArray = Regex.Split(result, @"\s+");
            DataRow dr = null;
            for (int i = 0; i < resultArray.Length; i++)
            {
                // The column count is fixed by how many tokens match "现汇买入价" before the first data
                // token; a token reached while the count is still zero is skipped.
                if (Regex.IsMatch(resultArray[i], "现汇买入价"))
                {
                    dt.Columns.Add(resultArray[i]);
                    continue;
                }
                if (dt.Columns.Count == 0)
                {
                    continue;
                }
                // The slot comes from the absolute token index i, not from a count of data tokens.
                // With 2 columns, the tokens at i=4 and i=5 fill slots 0 and 1 of one row, and
                // that row is added at i=5.
                if (i % dt.Columns.Count == 0 && i + 1 < resultArray.Length)
                {
                    dr = dt.NewRow();
                }
                dr[i % dt.Columns.Count] = resultArray[i];
                if ((i + 1) % dt.Columns.Count == 0)
                {
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
        /// <summary>
        /// 获取两日期间换汇汇率--from中国银行
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns>外汇牌价表</returns>
        public DataTable GetExchangeRate(string startDate, string endDate)
        {
            DataTable dt = new DataTable();
            ASCIIEncoding encoding = new ASCIIEncoding();
            // The form fields are not URL-encoded here, so the date strings must already be
            // URL-safe. The body is encoded as ASCII, and its byte length sets ContentLength.
            string postData = string.Format("erectDate={0}&nothing={1}&pjname=1328", startDate, endDate);
            byte[] data = encoding.GetBytes(postData);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://srh.bankofchina.com/search/whpj/search.jsp");
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.ContentLength = data.Length;
            // The body must be written and the stream closed before getResult_BC calls
            // GetResponse.
            System.IO.Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            string result = getResult_BC(httpWebRequest);
            // A failed fetch gives null here, while the parameterless overload returns an empty
            // table.
            if (result == null || result == "") return null;
            string[] resultArray = Regex.Split(result, @"\s+");
            DataRow dr = null;
            for (int i = 0; i < resultArray.Length; i++)
            {
                if (Regex.IsMatch(resultArray[i], "现汇买入价"))
                {
                    dt.Columns.Add(resultArray[i]);
                    continue;
                }
                if (dt.Columns.Count == 0)
                {
                    continue;
                }
                if (i % dt.Columns.Count == 0 && i + 1 < resultArray.Length)
                {
                    dr = dt.NewRow();
                }
                dr[i % dt.Columns.Count] = resultArray[i];
                if ((i + 1) % dt.Columns.Count == 0)
                {
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        /// <summary>
        /// 获取换汇结果--from中国银行
        /// </summary>
        /// <param name="httpWebRequest"></param>
        /// <returns></returns>
        private string getResult_BC(HttpWebRequest httpWebRequest)
        {
            try
            {
                string result;
                // The body is decoded as UTF-8 whatever charset the response declares.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (Stream stream = httpWebResponse.GetResponseStream())
                using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
                {
                    result = streamReader.ReadToEnd();
                }
                HtmlAgilityPack.HtmlDocument hd = new HtmlAgilityPack.HtmlDocument();
                hd.LoadHtml(result);
                // If no element has this id, hn is null and the exception this causes is caught
                // below, so the method returns an empty string.
                HtmlNode hn = hd.GetElementbyId("realcontent");
                string value = hn.InnerText;
                value = value.Replace("\r\n","");
                value = value.Replace("&nbsp;", "\t");
                value = Regex.Replace(value, @"^\s+$", @"\s+");
                value = Regex.Replace(value, "<[^>]+?>", "");
                value = value.Trim();
                return value;
            }
            catch (Exception ex)
            {
                // Every failure, whether from the network or from parsing, is logged and returned
                // as "", which both callers treat as no data.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "获取换汇结果--from中国银行");
                return "";
            }
        }
        /// <summary>
        /// 两个日期之间的天数
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public int DaysBetween(string startDate, string endDate)
        {
            // Days counts whole days, truncated toward zero, so inputs 36 hours apart give 1 and
            // an end before the start gives a negative number. Input that cannot be parsed throws
            // FormatException.
            return (DateTime.Parse(endDate) - DateTime.Parse(startDate)).Days;
        }

    }
}
