/*
 * Keeps one pass-through response filter per request key in a shared dictionary, so a filter
 * handed to CEF can later be looked up to read the response it captured.
 */
using System.Collections.Generic;
using CefSharp;

namespace ElraDor.CEF.Filters
{
    /// <summary>
    /// 按请求标识保存响应过滤器
    /// </summary>
    public static class FilterManager
    {
        /// <summary>
        /// Every read and write goes under a lock on this dictionary; nothing in this class removes
        /// entries.
        /// </summary>
        private static readonly Dictionary<string, IResponseFilter> dataList = new Dictionary<string, IResponseFilter>();

        /// <summary>
        /// 为请求创建过滤器
        /// </summary>
        public static IResponseFilter CreateFilter(string guid)
        {
            lock (dataList)
            {
                var filter = new PassThruResponseFilter();
                // A second filter for the same guid replaces the first.
                dataList[guid] = filter;
                return filter;
            }
        }

        /// <summary>
        /// 取得请求的过滤器，没有时为 null
        /// </summary>
        public static IResponseFilter GetFileter(string guid)
        {
            lock (dataList)
            {
                IResponseFilter filter;
                return dataList.TryGetValue(guid, out filter) ? filter : null;
            }
        }
    }
}
