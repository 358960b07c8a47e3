using CefSharp;
using System;
using System.Diagnostics;

namespace ElraDor.CEF.Handlers
{
    /// <summary>
    /// ILifeSpanHandler 的执行主类, 实现 CEF 网页消息
    /// </summary>
    public class LifeSpanHandler : ILifeSpanHandler
    {
        /// <summary>
        /// 窗口关闭触发
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <returns></returns>
        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Returning false lets CEF carry on with its default close handling.
            return false;
        }
        /// <summary>
        /// 窗口创建后触发
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {

        }
        /// <summary>
        /// 窗口关闭前触发
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {


        }
        /// <summary>
        /// 新窗口链接打开前触发
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="frame"></param>
        /// <param name="targetUrl"></param>
        /// <param name="targetFrameName"></param>
        /// <param name="targetDisposition"></param>
        /// <param name="userGesture"></param>
        /// <param name="popupFeatures"></param>
        /// <param name="windowInfo"></param>
        /// <param name="browserSettings"></param>
        /// <param name="noJavascriptAccess"></param>
        /// <param name="newBrowser"></param>
        /// <returns></returns>
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // The out parameter must be set on every path. Null means no managed browser is
            // created for the popup.
            newBrowser = null;
            // Returning true cancels the popup, so a link with no target opens nothing.
            if (String.IsNullOrEmpty(targetUrl))
            {
                return true;
            }
            else
            {
                Uri uri;
                // Only absolute http or https links reach the shell. Relative links, file paths
                // and any other scheme are dropped here rather than run by Process.Start.
                if (!Uri.TryCreate(targetUrl, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    return true;
                }
                // Process.Start hands the URL to the shell, which opens it in the system's default
                // browser. A start failure is swallowed so a bad link cannot crash the page host.
                try { System.Diagnostics.Process.Start(targetUrl); }
                catch (Exception) { }
                // The popup is cancelled whether or not the browser started, so CEF never opens
                // its own window.
                return true;
            }
        }
    }
}
