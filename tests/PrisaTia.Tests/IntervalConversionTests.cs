/*
 * Checks the interval conversion. Serial_SelectBicodes posts the period and currency filter to the
 * platform's GetBicodes endpoint, which a one-shot local listener answers with three stored rates.
 * TransDT then lays these out as one row per day that has rates, with one column per currency. The
 * server thread records the request path and body so the test can check what was sent.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace PrisaTia.Tests
{
    // 032's interval conversion (RateViewModel.QueryRateTable): the stored rates of the period are
    // asked of the platform (GetBicodes, served on this machine at the App.config address), then
    // laid out as one row per day with one column per currency.
    public class IntervalConversionTests
    {
        /// <summary>
        /// Two rates fall on the first day and one on the last, so the middle day has no entry.
        /// </summary>
        private const string Answer = "{\"bicodes\":[" +
            "{\"bicode\":\"USD\",\"hl_date\":\"2024-01-02\",\"hl_rmb\":\"7.1\"}," +
            "{\"bicode\":\"JPY\",\"hl_date\":\"2024-01-02\",\"hl_rmb\":\"0.05\"}," +
            "{\"bicode\":\"USD\",\"hl_date\":\"2024-01-04\",\"hl_rmb\":\"7.2\"}]}";

        [Fact]
        public void PeriodRatesBecomeOneRowPerDayWithRates()
        {
            string request = null;
            var listener = new HttpListener();
            // The fixed port and path must match the platform address the logic reads from
            // App.config.
            listener.Prefixes.Add("http://127.0.0.1:18733/platform/");
            listener.Start();
            var server = new Thread(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                // The path and body are joined with a space, which is why the assertion below uses
                // StartsWith on '/platform/GetBicodes '.
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) request = ctx.Request.Url.AbsolutePath + " " + reader.ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(Answer);
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            server.Start();
            var logic = new ExchangeRateToolLogic();
            DataTable stored;
            try
            {
                // Dates go to the platform in compact form without dashes, as the assertions on
                // the body show. TransDT, by contrast, takes dashed dates.
                Assert.True(logic.Serial_SelectBicodes(new Dictionary<string, string> { { "hl_date", "20240102" }, { "hl_date_end", "20240104" }, { "bicode", "" } }, out stored));
                server.Join(5000);
            }
            finally
            {
                listener.Close();
            }

            Assert.StartsWith("/platform/GetBicodes ", request);
            Assert.Contains("\"hl_date\":\"20240102\"", request);
            Assert.Contains("\"hl_date_end\":\"20240104\"", request);

            // Returned rows match the dates in the answer, and each currency code becomes its name
            // as the column header (USD to 美元, JPY to 日元).
            DataTable days = logic.TransDT(stored, "2024-01-02", "2024-01-04");
            Assert.Equal(2, days.Rows.Count);   // 2024-01-03 has no stored rate
            Assert.Equal("2024-01-02", days.Rows[0]["hl_date"]);
            Assert.Equal("7.1", days.Rows[0]["美元"]);
            Assert.Equal("0.05", days.Rows[0]["日元"]);
            Assert.Equal("2024-01-04", days.Rows[1]["hl_date"]);
            Assert.Equal("7.2", days.Rows[1]["美元"]);
            // No rate was returned for 人民币, so the table gets no column for it.
            Assert.False(days.Columns.Contains("人民币"));
        }
    }
}
