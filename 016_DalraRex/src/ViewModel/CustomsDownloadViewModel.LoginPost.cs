/*
 * Logs in to the customs download portal using certificate data. wb_Navigated runs when an
 * embedded browser page finishes loading. It calls the page script signCert with three certificate
 * values and sorts the reply into success, script error or other failure. On success it stores the
 * certificate file, string and number in l2SIwUytHd and sets CvvILrDnx9. Every failure path marks
 * the first download-info entry as failed and moves the download status to its end state.
 * doLoginPost posts the login form in GB2312, then follows three GET hops, each built from a
 * quoted path cut out of the previous response. It returns false as soon as a path cannot be
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;

using ETRIMP_Common;
using ElraDor.Helper;

using DalraRex.Helper;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// 加载页面信息处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void wb_Navigated(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Cleared on every page load, so values from an earlier attempt never survive into
            // this one.
            l2SIwUytHd.Clear();
            System.Windows.Forms.WebBrowser wb = (System.Windows.Forms.WebBrowser)sender;
            wb.ScriptErrorsSuppressed = true;
            // These three values are the same ones doLoginPost later posts as cert3File,
            // cert3String and certSession.
            object obj = wb.Document.InvokeScript("signCert", new string[] { lnnIs6w6Sd, LgPIxK0Jlv, o25IJhIOga });
            // A null reply is treated as failure. The first info entry is marked failed, its
            // FIdIRumB7i text is removed, and the thread sleeps one second. The assignments that
            // follow leave CheckBgdStatus at Error and DBgdItem at 下载结束, and show the retry
            // button.
            if (obj == null)
            {
                GdDownInfoItems.First().Images = "/Images/fail.png";
                GdDownInfoItems.First().Info = GdDownInfoItems.First().Info.Replace(FIdIRumB7i, "");
                Thread.Sleep(1000);
                DownResult = "完成";
                DownInfo = "没获取到证书钱包ID。";
                IsFlyDownloadResult = true;
                IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.进口关单;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                RetryVisibility = System.Windows.Visibility.Visible;
                DownStatus = "下载失败";
            }
            else if (obj.ToString().StartsWith("OK"))
            {
                l2SIwUytHd["result"] = obj.ToString();
                l2SIwUytHd["certFile"] = wb.Document.InvokeScript("getCertFile").ToString();
                l2SIwUytHd["certString"] = wb.Document.InvokeScript("getCertString").ToString();
                // The certificate number is kept in QRCIcINfRk, which doLoginPost sends as
                // newCertno.
                QRCIcINfRk = l2SIwUytHd["certno"] = wb.Document.InvokeScript("getCertNo").ToString();
                // Only this branch sets CvvILrDnx9 to true.
                CvvILrDnx9 = true;
            }
            else if (obj.ToString().Contains("error"))
            {
                // Unlike the other failure paths, this one writes a timestamped line to Log.txt in
                // the application folder. It shows the script's reply, with line breaks removed,
                // as ErrorMessage, and it opens the card-password prompt instead of the retry
                // button.
                GdDownInfoItems.First().Images = "/Images/fail.png";
                GdDownInfoItems.First().Info = GdDownInfoItems.First().Info.Replace(FIdIRumB7i, "");
                Thread.Sleep(1000);
                DownResult = "完成";
                DownInfo = "未获取的元素.";
                IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.进口关单;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                string logText = DateTime.Now + " 获取卡号异常。";
                System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Log.txt", logText);
                ErrorMessage = obj.ToString().Replace("\r\n", "");
                IsShowCardPwd = System.Windows.Visibility.Visible;
                IsFlyPasswordSet = true;
            }
            else
            {
                GdDownInfoItems.First().Images = "/Images/fail.png";
                GdDownInfoItems.First().Info = GdDownInfoItems.First().Info.Replace(FIdIRumB7i, "");
                Thread.Sleep(1000);
                DownResult = "完成";
                DownInfo = "没获取到证书钱包ID。";
                IsFlyDownloadResult = true;
                IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.进口关单;
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.下载结束;
                CheckBgdStatus = CheckBgdStatus.Error;
                DownStatus = "下载失败";
                RetryVisibility = System.Windows.Visibility.Visible;
            }
            // The browser is disposed after every page load, whichever branch ran.
            wb.Dispose();
        }

        /// <summary>
        /// 登录飞翔钱包
        /// </summary>
        public bool doLoginPost()
        {
            // FlyPortalAddress is joined to the path directly, so it must end with a slash.
            string url = FlyPortalAddress + @"manageportalapp1/login/logonNoIdentityCheck.jhtml";
            System.Collections.Generic.IDictionary<string, string> parameterT = new System.Collections.Generic.Dictionary<string, string>();
            // Sends the card password kF1IXss0hT, the certificate values, the signature
            // Re7IjS80Hw, the QR code CS9IQdKC9t and the certificate number from wb_Navigated.
            // flyPasswd and passwd are sent empty.
            parameterT.Add("customsCardPasswd", kF1IXss0hT);
            parameterT.Add("cert3File", lnnIs6w6Sd);
            parameterT.Add("cert3String", LgPIxK0Jlv);
            parameterT.Add("certSession", o25IJhIOga);
            parameterT.Add("certSign", Re7IjS80Hw);
            parameterT.Add("qrCode", CS9IQdKC9t);
            parameterT.Add("newCertno", QRCIcINfRk);
            parameterT.Add("flyPasswd", "");
            parameterT.Add("passwd", "");
            parameterT.Add("list", "1");

            string html = "";
            // The request and the response body are both encoded in GB2312, with
            // GlobalSystemParam.DownBGDTimeout as the timeout.
            System.Net.HttpWebResponse loginResponse = DradaZo.HttpHelpers.CreatePostHttpResponse(url, parameterT, GlobalSystemParam.DownBGDTimeout, null, null, CGlobalVar.GB2312);
            using (loginResponse)
            {
                html = DradaZo.HttpHelpers.GetResponseString(loginResponse, CGlobalVar.GB2312);
            }

            System.Windows.Forms.WebBrowser wbT = new System.Windows.Forms.WebBrowser();
            wbT.ScriptErrorsSuppressed = true;

            int retryCount = 0;
            // Exactly three GETs run unless a path cannot be parsed, which returns false at once.
            // Each pass reads the html left by the previous request.
            while (retryCount < 3)
            {
                int startIndex = 0;
                url = "";
                // The second pass looks for the first quote after the "<!-- flyVerify:" marker and
                // resolves the path under manageportalapp1/jsp/. The first and third passes take
                // the page's first quote and resolve under manageportalapp1/.
                if (retryCount == 1)
                {
                    int markIndex = html.IndexOf("<!-- flyVerify:");
                    if (markIndex < 0)
                    {
                        return false;
                    }
                    startIndex = html.IndexOf("\"", markIndex);
                    url = FlyPortalAddress + @"manageportalapp1/jsp/";
                }
                else
                {
                    startIndex = html.IndexOf("\"");
                    if (startIndex < 0)
                    {
                        return false;
                    }
                    url = FlyPortalAddress + @"manageportalapp1/";
                }

                if (html.Length < startIndex + 1)
                {
                    return false;
                }
                // The path is the text between the opening quote and the next quote. For example,
                // html starting with href="a.jhtml" gives the path a.jhtml, which is appended to
                // the base.
                int endIndex = html.IndexOf("\"", startIndex + 1);
                if (endIndex < 0)
                {
                    return false;
                }
                string path = html.Substring(startIndex + 1, endIndex - startIndex - 1);
                url = url + path;

                using (System.Net.HttpWebResponse flyLoginResponse = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                {
                    html = DradaZo.HttpHelpers.GetResponseString(flyLoginResponse, CGlobalVar.GB2312);
                }
                retryCount++;
            }

            wbT.Dispose();
            // After the third hop, FIdIRumB7i is removed from the first entry and added back as a
            // new timestamped entry before true is returned.
            GdDownInfoItems.First().Info = GdDownInfoItems.First().Info.Replace(FIdIRumB7i, "");

            GdDownloadInfo info = new GdDownloadInfo();
            info.Info = DateTime.Now.ToLongTimeString() + " " + FIdIRumB7i + "\r\n";
            info.Images = "";
            AddGdDownInfo(info);
            return true;
        }
    }
}
