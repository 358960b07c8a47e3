/*
 * Tests the exchange-rate logic. The start check accepts only the marked argument string. Next, a
 * saved bank rate page is served from a one-shot local HTTP listener and read by GetExchangeRate
 * into a table keyed by currency code. Finally, JSON rows are converted into a DataTable. The HTTP
 * test picks a free port, answers exactly one request on a separate thread, and always closes the
 * listener so a waiting GetContext call ends.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ETRIMP_Common;
using PrisaTia;
using Xunit;

namespace PrisaTia.Tests
{
    public class ExchangeRateTests
    {
        private static string StartString(string mark)
        {
            // This uses the same twenty-field layout as the other start-check tests, with the mark
            // first.
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        [Fact]
        public void StartCheckAcceptsTheMarkedStringAndRefusesOthers()
        {
            Assert.True(new ExchangeRateLogic().CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.False(new ExchangeRateLogic().CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(new ExchangeRateLogic().CheckGlobleParam(new string[0]));
            Assert.False(new ExchangeRateLogic().CheckGlobleParam(null));
        }

        // A saved rate page (the GridView1 table of the bank site), served on this machine.
        private const string SavedPage =
            "<html><body><table id=\"GridView1\">\n" +
            "<tr>\n<td>人民币</td>\n<td>2024-01-02</td>\n<td>2024-01-03</td>\n</tr>\n" +
            "<tr>\n<td>美元</td>\n<td>709.5</td>\n<td>710.1</td>\n</tr>\n" +
            "<tr>\n<td>不明币</td>\n<td>1</td>\n<td>2</td>\n</tr>\n" +
            "<tr>\n<td>日元</td>\n<td>4.98</td>\n<td>4.97</td>\n</tr>\n" +
            "</table></body></html>";

        [Fact]
        public void SavedRatePageIsReadIntoOneRowPerKnownCurrency()
        {
            int port;
            // Binding to port 0 lets the system choose a free port. The probe is stopped at once
            // so HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = "http://127.0.0.1:" + port + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // This thread serves exactly one request with the saved page and then ends.
            var server = new Thread(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(SavedPage);
                ctx.Response.ContentType = "text/html; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            server.Start();
            DataTable dt;
            try
            {
                dt = new ExchangeRateToolLogic().GetExchangeRate(url);
                // Waits at most five seconds for the server thread once the rates have been read.
                server.Join(5000);
            }
            finally
            {
                // Closing the listener in finally ends a GetContext call that is still waiting if
                // no request ever arrived.
                listener.Close();
            }

            // The first table row becomes the header: its first cell is taken as a column name,
            // and its two date cells become column names after bicode.
            Assert.Equal(new[] { "bicode", "人民币", "2024-01-02", "2024-01-03" }, ColumnNames(dt));
            // The unrecognized currency row is dropped, so only two rows remain. Currency names
            // are mapped to codes (USD, JPY).
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("USD", dt.Rows[0]["bicode"]);
            Assert.Equal("710.1", dt.Rows[0]["2024-01-03"]);
            Assert.Equal("JPY", dt.Rows[1]["bicode"]);
            Assert.Equal("4.98", dt.Rows[1]["2024-01-02"]);
        }

        [Fact]
        public void JsonRowsBecomeATable()
        {
            // Each JSON object becomes one row, and its keys become columns. Values stay strings,
            // in the order they appear in the array.
            DataTable dt = new ExchangeRateToolLogic().JsonToDatatable("[{\"bicode\":\"USD\",\"hl_rmb\":\"7.1\"},{\"bicode\":\"HKD\",\"hl_rmb\":\"0.91\"}]");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("HKD", dt.Rows[1]["bicode"]);
            Assert.Equal("7.1", dt.Rows[0]["hl_rmb"]);
        }

        private static string[] ColumnNames(DataTable dt)
        {
            var names = new string[dt.Columns.Count];
            for (int i = 0; i < names.Length; i++) names[i] = dt.Columns[i].ColumnName;
            return names;
        }
    }
}
