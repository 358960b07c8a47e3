// Small helper classes the detail-collection view models call and that stand nowhere: the
// entity -> table name lookup, the multi-query monitor registry, the selection-map helper, the
// screen's message box and log, the date format and the resource caption.
using System;
using System.Collections.Generic;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// 类型对照: the table a detail entity type is stored in (the entities are named as their tables)
    /// </summary>
    public static class XtHelperCommon
    {
        public static string GetTwobeType<T>(string name, CommonEnum.XtHelperType type)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("name");
            return name;
        }
    }

    /// <summary>
    /// 多方查询: the query moulds open on the screen, by name; each can be told to watch its
    /// collection while a bulk selection changes it.
    /// </summary>
    public static class MouldServer
    {
        public static readonly Dictionary<string, Mould> mould = new Dictionary<string, Mould>();
    }

    public class Mould
    {
        public MouldConfig Config { get; } = new MouldConfig();
    }

    public class MouldConfig
    {
        public bool IsMonitorCollectionChange { get; set; }
    }

    /// <summary>
    /// 传值帮助
    /// </summary>
    public static class PassValueHelper
    {
        public static void Clear<TKey, TValue>(IDictionary<TKey, TValue> map)
        {
            if (map != null)
                map.Clear();
        }
    }

    /// <summary>
    /// 消息框: the error is logged and shown
    /// </summary>
    public static class MahAppsDialogs
    {
        public static class MessageBox
        {
            public static void ShowLog(Exception ex, string caption)
            {
                CommonFunctions.WriteExceptionLog(ex, caption);
                System.Windows.MessageBox.Show(ex.Message, caption);
            }
        }
    }

    public static class CustomMessage
    {
        public static string ShowAppInfo { get { return ETRIMP_DetailCollecting.Properties.Resources.CaptionText; } }
    }

    /// <summary>
    /// 日志 (the common exception log)
    /// </summary>
    public static class Logger
    {
        public static void Error(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// 全局设置
    /// </summary>
    public static class Tools
    {
        public static class global_initial
        {
            /// <summary>日期格式 (the form DetailEntities.Constants.StringDate is written in)</summary>
            public const string date_format = "yyyy-MM-dd";
        }
    }
}

namespace ETRIMP_DetailCollecting.Properties
{
    /// <summary>
    /// 界面文字 (the caption of the detail-collection screen's messages)
    /// </summary>
    internal static class Resources
    {
        internal static string CaptionText { get { return "明细采集"; } }
    }
}
