// Stand-in for CefSharp (the Chromium browser engine, not served here and not rebuilt): the
// browser, frame, request and response interfaces with the members the suite calls or implements.
using System;
using System.IO;

namespace CefSharp
{
    /// <summary>A browser control (WinForms or WPF) hosting a Chromium browser.</summary>
    public interface IWebBrowser : IDisposable
    {
        bool IsBrowserInitialized { get; }

        IRequestHandler RequestHandler { get; set; }

        ILifeSpanHandler LifeSpanHandler { get; set; }

        IContextMenuHandler MenuHandler { get; set; }

        void Load(string url);

        void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true);

        /// <summary>The underlying browser, or null while none has been created.</summary>
        IBrowser GetBrowser();
    }

    /// <summary>A Chromium browser instance.</summary>
    public interface IBrowser : IDisposable
    {
        void CloseBrowser(bool forceClose);
    }

    /// <summary>A frame of a page.</summary>
    public interface IFrame : IDisposable
    {
        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
    }

    public interface IRequest
    {
        string Url { get; }

        ulong Identifier { get; }
    }

    public interface IResponse
    {
        int StatusCode { get; }
    }

    /// <summary>Receives a response body as it streams in and may rewrite it.</summary>
    public interface IResponseFilter : IDisposable
    {
        bool InitFilter();

        FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten);
    }

    /// <summary>
    /// Empty in this stub, unlike CefSharp, where the request callback has Continue and Cancel to
    /// let a pending request go on or stop it; a handler here cannot answer through it.
    /// </summary>
    public interface IRequestCallback : IDisposable
    {
    }

    /// <summary>
    /// Empty in this stub, unlike CefSharp, whose auth callback has Continue, taking a user name
    /// and password, and Cancel.
    /// </summary>
    public interface IAuthCallback : IDisposable
    {
    }

    public interface ISslInfo
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    /// <summary>Browser callbacks about navigation and resource loading.</summary>
    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool isRedirect);

        bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);

        bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback);

        void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath);

        CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);

        bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);

        void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status);

        bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback);

        void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, ref string newUrl);

        bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url);

        void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser);

        bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response);

        IResponseFilter GetResourceResponseFilter(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response);

        void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength);
    }

    /// <summary>Browser callbacks about creating and closing browser windows and popups.</summary>
    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);

        bool DoClose(IWebBrowser browserControl, IBrowser browser);

        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
    }

    /// <summary>Browser callback before a context menu is shown; clearing the model shows none.</summary>
    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
    }

    public interface IContextMenuParams
    {
    }

    /// <summary>
    /// Only Clear is kept here, whereas CefSharp's menu model also adds, removes and inspects menu
    /// items.
    /// </summary>
    public interface IMenuModel
    {
        bool Clear();
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; private set; }

        public IFrame Frame { get; private set; }

        public int HttpStatusCode { get; private set; }
    }
}
