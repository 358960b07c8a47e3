// HTTP helper the import download calls (TelriRix.Helper.HttpHelpers): GET/POST with a timeout, an
// optional user agent and cookies, reading the answer as text, and a GET carrying the session's cookie
// note and token. Written from its callers (the same shape as 011's DradaZo.HttpHelpers); absent from
// the repository.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TelriRix.Helper
{
    public static class HttpHelpers
    {
        private const string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = CreateRequest(url, "GET", timeout, userAgent, cookies);
            return (HttpWebResponse)request.GetResponse();
        }

        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int? timeout, string userAgent, CookieCollection cookies, Encoding requestEncoding)
        {
            HttpWebRequest request = CreateRequest(url, "POST", timeout, userAgent, cookies);
            request.ContentType = "application/x-www-form-urlencoded";
            if (parameters != null && parameters.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    if (buffer.Length > 0) buffer.Append("&");
                    buffer.Append(pair.Key).Append("=").Append(WebUtility.UrlEncode(pair.Value));
                }
                byte[] data = (requestEncoding ?? Encoding.UTF8).GetBytes(buffer.ToString());
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            return (HttpWebResponse)request.GetResponse();
        }

        public static string GetResponseString(HttpWebResponse response, Encoding encoding)
        {
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, encoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// GET with the session's cookie note (cookie header) and token; the answer text is also
        /// appended to the log file logName names (its {0} is the date) when one is given.
        /// </summary>
        public static string HTTPGetRequest(string url, string cookieNote, string logName, string token)
        {
            HttpWebRequest request = CreateRequest(url, "GET", ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
            if (!string.IsNullOrEmpty(cookieNote)) request.Headers[HttpRequestHeader.Cookie] = cookieNote;
            if (!string.IsNullOrEmpty(token)) request.Headers["token"] = token;
            string text;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                text = GetResponseString(response, Encoding.UTF8);
            }
            if (!string.IsNullOrEmpty(logName))
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, string.Format(logName, DateTime.Now.ToString("yyyyMMdd"))), url + Environment.NewLine + text + Environment.NewLine);
            }
            return text;
        }

        /// <summary>
        /// POST of a request body with the session cookie: content 1 is a form body, any other value
        /// an XML/JSON body (the customs message download's two request kinds).
        /// </summary>
        public static HttpWebResponse CreatePostHttpResponseDL(string url, string body, string cookie, Encoding encoding, int content)
        {
            return CreatePostHttpResponseDLRdTime(url, body, cookie, null, null, null, encoding, content);
        }

        /// <summary>As CreatePostHttpResponseDL, also sending the session token, the page signature and the referring page.</summary>
        public static HttpWebResponse CreatePostHttpResponseDLRdTime(string url, string body, string cookie, string token, string sign, string referer, Encoding encoding, int content)
        {
            HttpWebRequest request = CreateRequest(url, "POST", ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
            request.ContentType = content == 1 ? "application/x-www-form-urlencoded" : "application/json;charset=utf-8";
            if (!string.IsNullOrEmpty(cookie)) request.Headers[HttpRequestHeader.Cookie] = cookie;
            if (!string.IsNullOrEmpty(token)) request.Headers["token"] = token;
            if (!string.IsNullOrEmpty(sign)) request.Headers["sign"] = sign;
            if (!string.IsNullOrEmpty(referer)) request.Referer = referer;
            byte[] data = (encoding ?? Encoding.UTF8).GetBytes(body ?? string.Empty);
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>The cookies the system browser holds for the address (WinINet), as a cookie header; empty when none.</summary>
        public static string GetCookies(string url)
        {
            int size = 4096;
            StringBuilder data = new StringBuilder(size);
            if (!InternetGetCookieEx(url, null, data, ref size, InternetCookieHttpOnly, IntPtr.Zero))
            {
                if (size <= 0) return string.Empty;
                data = new StringBuilder(size);
                if (!InternetGetCookieEx(url, null, data, ref size, InternetCookieHttpOnly, IntPtr.Zero)) return string.Empty;
            }
            return data.ToString();
        }

        private const int InternetCookieHttpOnly = 0x2000;

        [System.Runtime.InteropServices.DllImport("wininet.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, int flags, IntPtr reserved);

        private static HttpWebRequest CreateRequest(string url, string method, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.UserAgent = string.IsNullOrEmpty(userAgent) ? DefaultUserAgent : userAgent;
            if (timeout.HasValue) request.Timeout = timeout.Value;
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            return request;
        }
    }
}

namespace TelriRix.Helper
{
    /// <summary>JSON helper the download and data check call (Newtonsoft.Json underneath).</summary>
    public static class JsonHelper
    {
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }

        public static string ObjectToJSON<T>(T value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
