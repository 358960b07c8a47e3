// Stand-in for the declaration download service (预申报表 ysbdownload, 业务回执 ywhzdown, 结算回执 jshzdownload) that
// 042 DeclarationProgressBizLogic.FeedbackDownloadAndXml DownLoad_YSB asks. The service is an outside server that is not here and whose
// protocol no file reveals, so every call is refused: the answer's head (RTN_HEAD) carries a code other than the
// caller's success code "000" and says why, which the caller raises as its error.
using Newtonsoft.Json.Linq;

namespace DeclarationPlatform
{
    public static class YSBDownload
    {
        public static object ysbdownload(string cpcode, string guid) { return Refusal(); }

        public static object ywhzdown(string cpcode, string guid) { return Refusal(); }

        public static object jshzdownload(string cpcode, string guid) { return Refusal(); }

        private static JObject Refusal()
        {
            return new JObject
            {
                { "RTN_HEAD", new JObject { { "RTN_CODE", "999" }, { "RTN_MSG", "no declaration download service is available here (stand-in)" } } },
                { "DATA", new JArray() }
            };
        }
    }
}
