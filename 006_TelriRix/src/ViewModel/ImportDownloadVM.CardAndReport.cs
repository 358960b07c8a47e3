/*
 * Reads customs status by loading a local HTML page in a Windows Forms WebBrowser and calling its
 * script functions, then downloads declaration data over HTTP and checks whether a declaration was
 * downloaded before. readCard attaches OnDocumentCompleted, navigates, and pumps messages until
 * the page is done. The handler runs on the same thread and either fills cpcodeLookup, fileName
 * and isLogin, or sets the failure fields the view binds to. Every step first appends DownloadTag
 * to the first item of GdDownInfoItems, so that list must not be empty. cmd_downloadReport sends
 * its response to saveReport, and checkItemExist updates the shared repeat counters.
 */
using ElraDor.Helper;
using TelriRix.Helper;
using TelriRix.Model;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace TelriRix.ViewModel
{
    //报关海关系统报关相关信息下载vm
    public partial class ImportDownloadVM : ObservableObject
    {
        /// <summary>
        /// 读取海关状态
        /// </summary>
        public void readCard()
        {
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
            //构造进度item
            {
                GdDownloadInfo item = new GdDownloadInfo();
                // New progress row: the long time string plus a resource text, with an empty
                // status.
                item.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(8018) + DownloadTag;
                item.GdDownStatus = "";
                RecordDownloadInfo(item);
            }
            WebBrowser wb = new WebBrowser();
            wb.ScriptErrorsSuppressed = true;
            // The three resource strings are joined with no separator onto the application base
            // directory, so the page loads from a local file.
            string url = AppDomain.CurrentDomain.BaseDirectory + GetResourceString(8042) + GetResourceString(5492) + GetResourceString(5486);
            // The handler is attached before Navigate so the completion event is not missed.
            wb.DocumentCompleted += OnDocumentCompleted;
            wb.Navigate(url);
            try
            {
                // DoEvents lets the browser load and raise DocumentCompleted on this thread. Any
                // exception ends the wait silently, including one raised once the handler has
                // disposed the browser.
                while (wb.ReadyState != WebBrowserReadyState.Complete || wb.IsBusy == true)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 页面加载完成后读取海关状态
        /// </summary>
        private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Cleared on every load so values from an earlier login do not remain after a failed
            // one.
            cpcodeLookup.Clear();
            WebBrowser wb = (WebBrowser)sender;
            wb.ScriptErrorsSuppressed = true;
            // Passes bgdNo and both password fields to a page script. Its result is compared as a
            // string.
            object result = wb.Document.InvokeScript(GetResourceString(8076), new object[] { bgdNo, cardPassword, CardPassword });
            // Success needs an exact match, while the next branch only needs the result to contain
            // a resource text.
            if (result != null && result.ToString() == GetResourceString(8128))
            {//登录成功
                cpcodeLookup[GetResourceString(8136)] = result.ToString();
                cpcodeLookup[GetResourceString(5502)] = wb.Document.InvokeScript(GetResourceString(8152)).ToString();
                cpcodeLookup[GetResourceString(5476)] = wb.Document.InvokeScript(GetResourceString(8168)).ToString();
                // The chained assignment stores the same string both in the lookup and in
                // fileName.
                fileName = cpcodeLookup[GetResourceString(8186)] = wb.Document.InvokeScript(GetResourceString(8202)).ToString();
                // Only this branch sets isLogin, and the handler never sets it back to false.
                isLogin = true;
            }
            else if (result != null && result.ToString().Contains(GetResourceString(8226)))
            {//登录失败,显示卡密码输入表单
                // A recognised login failure blocks this thread for one second, marks the download
                // as failed, logs it and shows the card-password form.
                GdDownInfoItems.First().GdDownStatus = @"下载报关单错误";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
                System.Threading.Thread.Sleep(1000);
                DownResult = @"下载失败";
                DownInfo = GetResourceString(8238);
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                string log = DateTime.Now + GetResourceString(8270);
                WriteLog(log, AppDomain.CurrentDomain.BaseDirectory + GetResourceString(4238));
                ErrorMessage = result.ToString() + GetResourceString(8312);
                IsShowCardPwd = Visibility.Visible;
            }
            else
            {
                // Any other result, null included, sets the same failure flags but leaves the
                // password form hidden.
                GdDownInfoItems.First().GdDownStatus = @"下载报关单错误";
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
                System.Threading.Thread.Sleep(1000);
                DownResult = @"下载失败";
                //进度
                DownInfo = @"正在获取海关状态...";
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                DownStatus = @"获取海关状态";
            }
            // The browser is disposed after every branch.
            wb.Dispose();
        }

        /// <summary>
        /// 海关连接成功时下载发送消息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void cmd_downloadReport(string id, bool isNew = true)
        {
            try
            {
                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
                //获取报关单下载数据
                GdDownloadInfo item = new GdDownloadInfo();
                // The id fills the placeholder of the formatted resource text.
                item.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(8326) + string.Format(GetResourceString(8338), id) + DownloadTag;
                item.GdDownStatus = "";
                RecordDownloadInfo(item);
                string dada_state = "";
                // Seeded from a new Guid hash. random.Next() becomes the sd parameter, so repeated
                // requests for one id get different URLs.
                Random random = new Random(Guid.NewGuid().GetHashCode());
                if (isNew == true)
                {
                    dada_state = HttpHelpers.HTTPGetRequest(string.Format(@"http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + @":28000/fjJKDec_ser/dadaservlet?t=bgd&ccbh={0}&sd={1}", id, random.Next()), LastNote, @"custom_{0}.log", "");
                }
                else
                {
                    dada_state = HttpHelpers.HTTPGetRequest(string.Format(@"http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + @":28000/fjJKDec_ser/dadaservlet1?t=bgd&ccbh={0}&sd={1}", id, random.Next()), LastNote, @"custom_{0}.log", "");
                }
                // The raw response text goes to saveReport with false.
                saveReport(dada_state, false);
            }
            catch (Exception err)
            {
                // Any failure is logged, the first row is marked, and the id is added to FailItems
                // once.
                err.Log(@"下载报关单错误");
                GdDownInfoItems.First().GdDownStatus = @"下载报关单错误";
                if (FailItems.Contains(id) == false)
                {
                    FailItems.Add(id);
                }
            }
        }

        /// <summary>
        /// 检查报关单是否已经存在
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool checkItemExist(string id, ref bool isCover)
        {
            try
            {
                // Stays false unless the id already exists and noDataDownCover is true. A true result
                // means the declaration counts as a repeat.
                bool res = false;
                isCover = false;
                //检查是报关单是否已下载
                int checkExist = CustomsDeclarationDownloader.GetImportBgdNoInt(id);
                if (checkExist > 0)
                {
                    // With noDataDownCover set, the method returns true and the declaration counts
                    // only as a repeat.
                    if (noDataDownCover == true)
                    {
                        res = true;
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
                        GdDownInfoItems.First().GdDownStatus = GetResourceString(8674);
                        if (RepeatItems.Contains(id) == false)
                        {
                            RepeatItems.Add(id);
                        }
                        downExistCount++;   //重复计数
                    }
                    else
                    {
                        // Otherwise the method returns false and sets isCover. For an existing id,
                        // downExistCount and downNewCount both rise by one.
                        isCover = true;
                        downExistCount++;   //重复计数
                        downNewCount++;//下载计数
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo + DownloadTag;
                        GdDownInfoItems.First().GdDownStatus = GetResourceString(8682);
                        //记录是否为重复单
                        if (RepeatItems.Contains(id) == false)
                        {
                            RepeatItems.Add(id);
                        }
                    }
                }
                return res;
            }
            catch (Exception ex)
            {
                // On an exception the method returns false, and isCover keeps whatever it held
                // when the exception occurred.
                ex.Log(@"检查报关单是否已经下载异常");
                return false;
            }
        }
    }
}
