using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DalraRex.Helper;
using DalraRex.ViewModel;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DalraRex.Tests
{
    /// <summary>
    /// The customs declaration download (016 CustomsDownloadViewModel): once the window is entered, a declaration the
    /// list names is fetched from the download address (a listener on this machine stands for the service) and its
    /// lines are stored in the export declaration table of the local SQLite database (temporary, encrypted, with the
    /// tables the data access reads).
    /// </summary>
    public class CustomsDownloadTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperate db;
        private readonly HttpListener service = new HttpListener();

        public CustomsDownloadTests()
        {
            local = new LocalDatabase("dalrarex-test");
            db = new DataOperate();
            local.CreateTables("CustomsDeclaration.sql");
        }

        public void Dispose()
        {
            service.Close();
            local.Dispose();
        }

        /// <summary>Starts the listener on a free port of this machine; each request is answered with the text answer gives.</summary>
        private int Listen(Func<HttpListenerContext, string> answer)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            service.Prefixes.Add("http://*:" + port + "/");
            service.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = service.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(answer(context));
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return port;
        }

        /// <summary>Answers every request with the declaration (head CBODYMAP, lines DATA) and keeps the query asked.</summary>
        private string Serve(string answer, Action<string> asked)
        {
            return "http://127.0.0.1:" + Listen(context => { asked(context.Request.Url.Query); return answer; }) + "/bgd?";
        }

        [Fact]
        public void DownloadedDeclarationLinesAreStored()
        {
            string query = null;
            GlobalSystemParam.DownBGDUrl = Serve("{\"CBODYMAP\":{\"bgd_no\":\"530120240001\"},"
                + "\"DATA\":[{\"spxh\":\"1\",\"bgd_xh\":\"1\"},{\"spxh\":\"2\",\"bgd_xh\":\"2\"}]}", q => query = q);
            CustomsDownloadViewModel vm = new CustomsDownloadViewModel();
            vm.GdDownInfoItems.Add(new GdDownloadInfo("开始下载", ""));
            // the window enter's first step (DcLC8hkkjT): the read results the saves wait for (its second step opens the
            // adjustment window, which Mono cannot load)
            typeof(CustomsDownloadViewModel).GetMethod("DataReadFromXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);

            vm.cmd_downloadOldExportBgdDetail("530120240001");

            Assert.Contains("deid=530120240001", query);
            Assert.Empty(vm.FailExportItems);
            var stored = db.GetDataSet("select bgd_no, spxh from t_ckbgd_info order by spxh").Tables[0].Rows.Cast<System.Data.DataRow>()
                .Select(r => r["bgd_no"] + "/" + r["spxh"]).ToList();
            Assert.Equal(new[] { "530120240001/1", "530120240001/2" }, stored);
        }

        [Fact]
        public void ImportDownloadFollowsTheAddressBetweenTheTwoMarkers()
        {
            // a proxy on this machine stands for the customs site: its first page names the address between two markers
            List<string> asked = new List<string>();
            int port = Listen(context =>
            {
                lock (asked)
                {
                    asked.Add(context.Request.HttpMethod + " " + context.Request.RawUrl);
                    return asked.Count == 1 ? "登录失败次数已达http://bgsj.hzpc.customs.gov.cn/relogin.do登录失败次数已达" : "{}";
                }
            });
            CustomsDownloadViewModel vm = new CustomsDownloadViewModel();
            vm.GdDownInfoItems.Add(new GdDownloadInfo("开始下载", ""));
            Dictionary<string, string> map = new Dictionary<string, string>();
            IWebProxy before = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
            try
            {
                vm.cmd_downloadImportBgd(ref map);
            }
            catch (MissingMethodException)
            {
                // the failure note after the fetches goes through Dispatcher.Invoke(Action), which Mono's dispatcher lacks
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
            }

            lock (asked) Assert.Contains("GET http://bgsj.hzpc.customs.gov.cn/relogin.do", asked);
        }
    }
}
