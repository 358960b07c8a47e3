/*
 * Captures and reads the server's reply to login requests in an embedded browser.
 * GetResourceResponseFilterEvent hands CefSharp a filter, made by FilterManager and keyed by the
 * request's Identifier, for any URL that contains CEFInfo.LoginURL. When that resource finishes,
 * ResourceLoadCompleteEvent looks up the filter under the same key and decodes its buffered bytes
 * as UTF-8 JSON. If login.content.rs is "200", it sets LoginResult, calls HideWindow and may store
 * a new userguid. CEFInfo must be assigned before either method runs, and the filter must exist
 * before load completion for the body to be found.
 */
using System;
using System.Linq;
using System.Text;
using Entities;
using ElraDor.CEF.Filters;
using Newtonsoft.Json.Linq;

namespace ElraDor.CEF
{
    /// <summary>
    /// 客户端辅助类
    /// </summary>
    public class LocalizationImpBase
    {
        /// <summary>
        /// CEF信息
        /// </summary>
        public CEFInfoEntity CEFInfo;

        /// <summary>
        /// 隐藏页面
        /// </summary>
        public Action HideWindow;

        /// <summary>
        /// 登录结果
        /// </summary>
        public bool LoginResult;

        /// <summary>
        /// 锁对象
        /// </summary>
        public static readonly object LockObject = new object();

        /// <summary>
        /// 资源加载完毕
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public virtual void ResourceLoadCompleteEvent(CefSharp.IWebBrowser browserControl, CefSharp.IRequest request, CefSharp.IResponse response)
        {

            Uri reqUric = new Uri(request.Url);

            // 说明是登录，或者是要过滤的页面
            if (reqUric.AbsoluteUri.Contains(CEFInfo.LoginURL))
            {
                // Non-200 replies are ignored, and LoginResult keeps its value.
                if (response.StatusCode == 200)
                {
                    var id = request.Identifier;

                    // The key must be the same Identifier string that
                    // GetResourceResponseFilterEvent used. The "as" cast gives null when no filter
                    // is stored or it is of another type, and the method then does nothing.
                    var fileter = FilterManager.GetFileter(id.ToString()) as PassThruResponseFilter;


                    if(fileter != null)
                    {
                        string res = System.Text.Encoding.UTF8.GetString(fileter.Data.ToArray());

                        try
                        {
                            // 解析登录返回的结果
                            var loginInfo = JObject.Parse(res);

                            // A missing level in this path, or a body that is not JSON, throws;
                            // the empty catch then ends the method with LoginResult unchanged.
                            var result = loginInfo["login"]["content"]["rs"];

                            // Compares the token's text form, so a JSON number 200 and a string
                            // "200" both match.
                            if (result.ToString().Equals("200", StringComparison.OrdinalIgnoreCase))
                            {
                                // LoginResult is set and the window hidden before the UUID path is
                                // read, so a failure there does not undo them.
                                LoginResult = true;
                                HideWindow();

                                // Reads content as an object, as rs above does; when this path
                                // throws, the catch skips the UUID update only.
                                var sysUuid = loginInfo["login"]["content"]["erroroption"]["exceedlimit"]["userguid"];

                                if(!string.IsNullOrEmpty(sysUuid.ToString().Trim()))
                                {
                                    // An ordinal, case-sensitive comparison of the trimmed guid
                                    // with the stored uuid. The update runs only when they differ.
                                    if(!sysUuid.ToString().Trim().Equals(ETRIMP_Common.SysInformation.SysInfo.uuid))
                                    {
                                        // 更新企业的UUID
                                        ETRIMP_BusinessLogic.PlatformProcessing platformProcess = new ETRIMP_BusinessLogic.PlatformProcessing();
                                        platformProcess.UpdateQyUuid(sysUuid.ToString().Trim());
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取相应资源的过滤器
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public virtual CefSharp.IResponseFilter GetResourceResponseFilterEvent(CefSharp.IRequest request)
        {
            Uri reqUric = new Uri(request.Url);

            // 请求要登录的url
            if (reqUric.AbsoluteUri.Contains(CEFInfo.LoginURL))
            {
                // The Identifier is the key that ResourceLoadCompleteEvent later uses to find this
                // filter.
                var id = request.Identifier;

                CefSharp.IResponseFilter filter = FilterManager.CreateFilter(id.ToString());

                return filter;
            }

            // Null tells CefSharp to attach no filter, so other responses are not buffered.
            return null;
        }

        /// <summary>
        /// 页面加载结束的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void Browser_FrameLoadEndEvent(object sender, CefSharp.FrameLoadEndEventArgs e)
        {

        }

        /// <summary>
        /// 接收到js脚本中的事件
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="eventData"></param>
        /// <param name="WebBrowser"></param>
        public virtual void OnJavascriptEventArrived(string eventName, object eventData, CefSharp.IWebBrowser WebBrowser)
        {
           
        }
    }
}
