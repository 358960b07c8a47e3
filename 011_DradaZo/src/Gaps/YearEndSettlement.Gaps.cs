// Names the year-end settlement pieces (MxDataBackstageLogic.BgdCheck/.DeclareBgdQuery, InvoceAnalyzeLogic) read and that stand nowhere in the
// repository; written from those call sites. Texts are plain messages; the special SQL parts are the ones the sibling
// queries of MxDataBackstageLogic.BgdCheck spell out ("order by date", "limit 1000").
using System.Collections.Generic;

namespace DradaZo.YearEndSettlement
{
    public partial class MxDataBackstageLogic
    {
        /// <summary>The special SQL parts a query can take.</summary>
        public enum SpecialOption
        {
            /// <summary>ordering of the pending export details</summary>
            TH,
            /// <summary>row cap of one generation run</summary>
            Limit
        }

        /// <summary>Special SQL parts set for this installation (none unless set).</summary>
        public Dictionary<SpecialOption, string> ConfigSpecialSQLs = new Dictionary<SpecialOption, string>();

        /// <summary>
        /// The SQL part for <paramref name="option"/>: the configured one when <paramref name="configured"/> holds it,
        /// otherwise (unless <paramref name="configuredOnly"/>) the default, " order by date" / " limit 1000".
        /// </summary>
        private static string GetSpecialSQL(SpecialOption option, Dictionary<SpecialOption, string> configured = null, bool configuredOnly = false)
        {
            string text;
            if (configured != null && configured.TryGetValue(option, out text))
                return " " + text.Trim();
            if (configuredOnly)
                return string.Empty;
            return option == SpecialOption.TH ? " order by date" : " limit 1000";
        }
    }

    /// <summary>Messages the year-end interface puts in its failure status.</summary>
    public static class Message
    {
        public const string SYSTEM_ERROR = "系统错误";
        public const string LOGOUT_HTTP_NO_PARAM = "缺少请求参数";
    }

    public static class StringHandleHelper
    {
        /// <summary>Separator between the parts of a business exception status (code, message, detail).</summary>
        public const string BizExceptionCodeSplit = "|";
    }

    /// <summary>SQL parts of the invoice analysis.</summary>
    public static class DataCommon
    {
        /// <summary>
        /// Further special-invoice type codes (HC||CC), each as ",'code'", appended to the list that starts with '810';
        /// no other code is named in the repository, so none is appended.
        /// </summary>
        public const string SQL_ZFP_TYPE = "";
    }
}
