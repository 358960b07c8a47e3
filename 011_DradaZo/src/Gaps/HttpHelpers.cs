// HTTP helper the download and query code calls (GET/POST with a timeout, optional user agent and
// cookies, and reading the answer as text). Written from its callers; absent from the repository.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// Sends GET requests and form-encoded POST requests through HttpWebRequest, and reads a
    /// response body as text. Both request builders set up the request the same way: a fixed
    /// default user agent when none is given, an optional timeout, and a new cookie container
    /// filled from the supplied cookies. Each then blocks on GetResponse and hands the
    /// HttpWebResponse to the caller. The caller passes that response to GetResponseString or
    /// ResponseToString, which read the body and dispose only its stream, so the caller still owns
    /// the response.
    /// </summary>
    public static class HttpHelpers
    {
        /// <summary>
        /// Used by both GET and POST whenever the caller passes a null or empty user agent.
        /// </summary>
        private const string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.UserAgent = string.IsNullOrEmpty(userAgent) ? DefaultUserAgent : userAgent;
            // The value is in milliseconds; with no value the request keeps the library's default
            // timeout.
            if (timeout.HasValue) request.Timeout = timeout.Value;
            if (cookies != null)
            {
                // A new container is made for each request, so cookies never carry over from one
                // call to the next; with null cookies no container is set.
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            // GetResponse throws WebException on error status codes and on timeouts, so those
            // failures reach the caller as exceptions, not as a response.
            return (HttpWebResponse)request.GetResponse();
        }

        /// <summary>GET with the default user agent, no time limit and no cookies (034 AutoMaticDownloadBgd).</summary>
        public static HttpWebResponse CreateGetHttpResponse(string url)
        {
            return CreateGetHttpResponse(url, null, null, null);
        }

        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int? timeout, string userAgent, CookieCollection cookies, Encoding requestEncoding)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = string.IsNullOrEmpty(userAgent) ? DefaultUserAgent : userAgent;
            if (timeout.HasValue) request.Timeout = timeout.Value;
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            // With null or empty parameters no body is written and ContentLength is left unset, so
            // the POST goes out empty.
            if (parameters != null && parameters.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    if (buffer.Length > 0) buffer.Append("&");
                    // Only values are URL-encoded and keys go in as given; for example {a: "x y",
                    // b: "1&2"} yields a=x+y&b=1%262.
                    buffer.Append(pair.Key).Append("=").Append(WebUtility.UrlEncode(pair.Value));
                }
                // After UrlEncode the values are plain ASCII, so requestEncoding affects only
                // non-ASCII keys; a null encoding falls back to UTF-8.
                byte[] data = (requestEncoding ?? Encoding.UTF8).GetBytes(buffer.ToString());
                // ContentLength must be set before GetRequestStream is called, and it must equal
                // the number of bytes written below.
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
            // A null encoding reads the body as UTF-8; only the stream and reader are disposed
            // here, not the response.
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, encoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Gives the same result as GetResponseString under a second name.
        /// </summary>
        public static string ResponseToString(HttpWebResponse response, Encoding encoding)
        {
            return GetResponseString(response, encoding);
        }
    }
}
