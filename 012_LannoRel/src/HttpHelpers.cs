// Written for the build: the web helpers the customs tax-bill download names (HttpHelper,
// SdDownHelper, JsonHelper, Response); only the members it calls. Requests go to the URLs the
// callers pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Web;
using Newtonsoft.Json;

namespace LannoRel
{
    internal static class HttpHelper
    {
        /// <summary>
        /// The caller owns the returned response and must dispose it. GetResponse throws
        /// WebException for error statuses instead of returning them.
        /// </summary>
        internal static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = CreateRequest(url, "GET", timeout, userAgent, cookies);
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>
        /// Nothing is written when parameters is null or empty. When it has entries,
        /// requestEncoding must not be null, because it is used for both percent-encoding and the
        /// body bytes.
        /// </summary>
        internal static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int? timeout, string userAgent, CookieCollection cookies, Encoding requestEncoding)
        {
            HttpWebRequest request = CreateRequest(url, "POST", timeout, userAgent, cookies);
            request.ContentType = "application/x-www-form-urlencoded";
            if (parameters != null && parameters.Count > 0)
            {
                StringBuilder body = new StringBuilder();
                foreach (KeyValuePair<string, string> p in parameters)
                {
                    if (body.Length > 0)
                    {
                        body.Append('&');
                    }
                    // Keys go in raw and values are URL-encoded, with null sent as empty. For
                    // example, {a:"x y", b:null} becomes a=x+y&b=.
                    body.Append(p.Key).Append('=').Append(HttpUtility.UrlEncode(p.Value ?? string.Empty, requestEncoding));
                }
                byte[] data = requestEncoding.GetBytes(body.ToString());
                // The request stream must be closed before GetResponse sends the request, which
                // the using block guarantees.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>the encoding the download screen reads responses in</summary>
        internal static readonly Encoding _encode = Encoding.UTF8;

        internal static string GetResponseBody(HttpWebResponse response, Encoding encoding)
        {
            return GetResponseString(response, encoding);
        }

        /// <summary>
        /// Disposing the reader closes the response stream, but not the response object the caller
        /// passed in.
        /// </summary>
        internal static string GetResponseString(HttpWebResponse response, Encoding encoding)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// the cookies the page at url sets, as a Cookie header value
        /// </summary>
        internal static string GetCookies(string url)
        {
            HttpWebRequest request = CreateRequest(url, "GET", null, null, null);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // ResponseUri is the address after any redirects, so the header holds the cookies
                // scoped to the final host. It is empty when none were set, and the response body
                // is never read.
                return request.CookieContainer.GetCookieHeader(response.ResponseUri);
            }
        }

        internal static string GetUrlEncode(string value)
        {
            // Null and empty both encode to an empty string, and spaces become +.
            return HttpUtility.UrlEncode(value ?? string.Empty, Encoding.UTF8);
        }

        /// <summary>
        /// a request carrying the session cookie (and the rdtime header when given); returns the body
        /// </summary>
        internal static string HTTPGetRequest(string url, string cookie, string method, string rdtime)
        {
            // Despite the name, method is used as given, so the same helper sends GET or POST.
            HttpWebRequest request = CreateRequest(url, method, null, null, null);
            if (!string.IsNullOrEmpty(cookie))
            {
                request.Headers[HttpRequestHeader.Cookie] = cookie;
            }
            if (!string.IsNullOrEmpty(rdtime))
            {
                request.Headers["rdtime"] = rdtime;
            }
            if (method == "POST")
            {
                // A POST with no body must declare length 0, since no request stream is ever
                // opened here.
                request.ContentLength = 0;
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                return GetResponseString(response, Encoding.UTF8);
            }
        }

        private static HttpWebRequest CreateRequest(string url, string method, int? timeout, string userAgent, CookieCollection cookies)
        {
            // The cast fails for URLs whose scheme does not produce an HttpWebRequest.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // A new container is attached on every request, so cookies are not carried between
            // calls unless passed in again.
            request.CookieContainer = new CookieContainer();
            if (cookies != null)
            {
                request.CookieContainer.Add(cookies);
            }
            if (timeout.HasValue)
            {
                // Timeout is in milliseconds; when it is null, the HttpWebRequest default applies.
                request.Timeout = timeout.Value;
            }
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            return request;
        }
    }

    internal class SdDownHelper
    {
        internal bool PingIpOrDomainName(string host)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    // The host gets 3000 ms to answer, and any status other than Success gives
                    // false. PingException, thrown for example for an unresolvable name, also
                    // gives false, while other exceptions, such as one for a null host, propagate.
                    return ping.Send(host, 3000).Status == IPStatus.Success;
                }
            }
            catch (PingException)
            {
                return false;
            }
        }
    }

    internal static class JsonHelper
    {
        internal static T DeserializeJsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>the text of one top-level field of a JSON object ("" when absent)</summary>
        internal static string GetJsonStr(string json, string key)
        {
            // Parse throws unless the text is a JSON object. A string field comes back without
            // quotes, so {"k":"x"} gives x and {"k":1} gives 1, while an object field comes back
            // as its JSON text.
            var token = Newtonsoft.Json.Linq.JObject.Parse(json)[key];
            return token == null ? string.Empty : token.ToString();
        }
    }

    /// <summary>
    /// the card-reader service's answer
    /// </summary>
    internal class Response
    {
        /// <summary>
        /// Property names match the JSON field names as spelled. The nested response object
        /// deserializes into ResponseBody.
        /// </summary>
        public ResponseBody response { get; set; }

        /// <summary>the download site's session answer after login</summary>
        public string safeguard_sessionId { get; set; }

        public string safeguard_encryptKey { get; set; }

        public string isRefreshMenu { get; set; }

        internal class ResponseBody
        {
            public string returnCode { get; set; }

            public string uCertInfo { get; set; }

            public string otherInfo { get; set; }
        }
    }
}
