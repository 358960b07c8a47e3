/*
 * Tests the YCSB web-service client against a local HttpListener that plays the SOAP service for
 * one call. Each test points the static YCSBWebService.client at a loopback URL on a free port and
 * calls IsYcsbInterfaceEnable through the singleton Instance. ServeOnce must already be waiting
 * before that call, because the call blocks until it gets a reply. The first test decodes what the
 * client sent and checks the JSON header. The second leaves the port without a listener and
 * expects the call to report false.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CaldaNia;
using CaldaNia.WebReference;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CaldaNia.Tests
{
    public class YCSBWebServiceTests
    {
        /// <summary>
        /// Gets a free loopback port by binding to port 0 and reading the port the OS assigned. It
        /// then releases that port at once so the caller can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Answers one SOAP ConvertJson call with replyJson (Base64, as the service sends it) and
        /// gives back the JSON request the client sent.
        /// </summary>
        private static async Task<string> ServeOnce(HttpListener listener, string replyJson)
        {
            HttpListenerContext ctx = await listener.GetContextAsync();
            string soap = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            // The request argument is the text between the first <arg0> and </arg0>, and it is
            // decoded from Base64 on return. If there is no arg0, the empty match decodes to an
            // empty string.
            string arg = Regex.Match(soap, "<arg0>(.*?)</arg0>").Groups[1].Value;
            string reply = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<ConvertJsonResponse xmlns=\"http://tempuri.org/\"><return>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(replyJson))
                + "</return></ConvertJsonResponse></soap:Body></soap:Envelope>";
            byte[] data = Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
            return Encoding.UTF8.GetString(Convert.FromBase64String(arg));
        }

        [Fact]
        public void ReachabilityCallSendsTheTokenEnvelopeForTheArea()
        {
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/ycsb/");
            listener.Start();
            try
            {
                YCSBWebService service = YCSBWebService.Instance;
                // client is static, so this replaces it for every later use of the singleton,
                // including the other test.
                YCSBWebService.client = new YcsbWebServiceService("http://127.0.0.1:" + port + "/ycsb/");
                Task<string> request = ServeOnce(listener, "{\"TranData\":\"{}\"}");

                bool enabled = service.IsYcsbInterfaceEnable("2102000000");

                Assert.True(enabled);
                JObject head = (JObject)JObject.Parse(request.Result)["SERVICE"]["HEAD"];
                Assert.Equal("004002", (string)head["TRAN_ID"]);
                Assert.Equal("2102000000", (string)head["TRAN_SWCODE"]);
                Assert.Equal("", (string)head["TRAN_TOKEN"]);
                Guid seq;
                Assert.True(Guid.TryParse((string)head["TRAN_SEQ"], out seq));
                Assert.False(string.IsNullOrEmpty((string)head["EXPAND"]["CPCODE"]));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ReachabilityCallWithNothingListeningReportsDisabled()
        {
            YCSBWebService service = YCSBWebService.Instance;
            YCSBWebService.client = new YcsbWebServiceService("http://127.0.0.1:" + FreePort() + "/ycsb/");

            Assert.False(service.IsYcsbInterfaceEnable("2102000000"));
        }
    }
}
