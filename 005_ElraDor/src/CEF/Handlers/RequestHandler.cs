/*
 * Hooks a CefSharp browser's request pipeline and hands two events to an optional
 * LocalizationImpBase: each completed resource load, and the choice of response filter for each
 * resource. Every other callback gives a fixed default: navigation and loads proceed, and no
 * callback is stored for later. Without a localizer, the handler changes nothing about the
 * browser's traffic.
 */
using CefSharp;
using System;

namespace ElraDor.CEF.Handlers
{
    public class RequestHandler : IRequestHandler
    {
        /// <summary>
        /// Null when the parameterless constructor is used, so both forwarding methods check it
        /// before each call.
        /// </summary>
        private LocalizationImpBase _localizationImp;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RequestHandler()
        {
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RequestHandler(LocalizationImpBase localizationImp)
        {
            this._localizationImp = localizationImp;
        }

        /// <summary>
        /// Returning false lets every navigation proceed, redirects included.
        /// </summary>
        public bool OnBeforeBrowse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, bool isRedirect) => false;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser,
       IFrame frame, IRequest request, IRequestCallback callback)
        {
            // Continue lets each resource load start at once, so the callback is never kept or
            // invoked.
            return CefReturnValue.Continue;
        }

        public void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser,
            IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
            // Only the browser control, request and response are passed on; frame, status and
            // received length are dropped, so the localizer also sees failed or cancelled loads.
            if (_localizationImp != null)
                _localizationImp.ResourceLoadCompleteEvent(browserControl, request, response);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser,
                IFrame frame, IRequest request, IResponse response)
        {
            // False lets the response be used as is, without restarting or redirecting the
            // request.
            return false;
        }

        /// <summary>
        /// False means authentication challenges are not answered, so such requests are cancelled.
        /// </summary>
        public bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser,
                 IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback) => false;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IResponseFilter GetResourceResponseFilter(IWebBrowser browserControl, IBrowser browser,
               IFrame frame, IRequest request, IResponse response)
        {
            // The localizer decides per request; a null result from it or from the fallback below
            // leaves the response body unfiltered.
            if (_localizationImp != null)
                return _localizationImp.GetResourceResponseFilterEvent(request);
            return null;
        }

        /// <summary>
        /// False cancels any request that hits a certificate error.
        /// </summary>
        public bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, String requestUrl, ISslInfo sslInfo, IRequestCallback callback) => false;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser,
                IFrame frame, String targetUrl, WindowOpenDisposition targetDisposition, Boolean userGesture)
        {
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser,
                        String pluginPath) { }

        /// <summary>
        /// False means URLs with unhandled external protocols are not passed to the operating
        /// system.
        /// </summary>
        public bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser,
            String url) => false;

        public bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser,
                string originUrl, long newSize, IRequestCallback callback) => false;

        public void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser,
                CefTerminationStatus status) { }

        public void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser) { }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser,
                IFrame frame, IRequest request, ref String newUrl) { }

    }
}
