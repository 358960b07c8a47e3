/*
 * Lets the business calls fill and read the request envelope without naming its types: each helper
 * takes object, casts it to one entity type (Head, RtnStatusInfo, RtnDataInfo, ServiceBody,
 * ServiceEntity or an Expand type) and reads or writes one field, so a wrong type fails at the
 * cast with InvalidCastException. The setters nest the parts: Head and Body go into a ServiceBody,
 * the ServiceBody goes into ServiceEntity.SERVICE, and the result goes through SerializeToJson.
 * Replies are read with ParseJsonObject and the JObject and JArray getters, and the string and
 * file checks sit beside them.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Entities.EVBEVELEntities;
using Entities.YCSBEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CaldaNia
{
    /// <summary>
    /// Helpers the business calls use to fill the request envelope (SERVICE/HEAD/BODY) and to read
    /// the replies; written from their calls.
    /// </summary>
    public partial class YCSBWebService
    {
        /// <summary>单笔业务文件上传：与 TSYS 上传同一报文</summary>
        public object SingleBusinessUpload(TSYSUploadExpand expand)
        {
            // The result is whatever TSYS_UP returns for the same expand.
            return TSYS_UP(expand);
        }

        #region 报文头

        /// <summary>
        /// A null value casts to null and clears the field, but a value of any other type, such as
        /// an int, throws InvalidCastException because unboxing to string is not a conversion.
        /// </summary>
        internal static void SetHeadChannelId(object head, object value) { ((Head)head).CHANNEL_ID = (string)value; }
        internal static void SetHeadTranId(object head, object value) { ((Head)head).TRAN_ID = (string)value; }
        internal static void SetHeadTranSwCode(object head, object value) { ((Head)head).TRAN_SWCODE = (string)value; }
        internal static void SetHeadTranToken(object head, object value) { ((Head)head).TRAN_TOKEN = (string)value; }
        /// <summary>
        /// SetHeadToken, SetHeadTokenId and SetHeadTransactionToken all write TRAN_TOKEN, so
        /// whichever of them runs last decides the value sent.
        /// </summary>
        internal static void SetHeadToken(object head, object value) { SetHeadTranToken(head, value); }
        internal static void SetHeadTokenId(object head, object value) { SetHeadTranToken(head, value); }
        internal static void SetHeadTransactionToken(object head, object value) { SetHeadTranToken(head, value); }
        internal static void SetHeadTranSeq(object head, object value) { ((Head)head).TRAN_SEQ = (string)value; }
        internal static void SetHeadTranDate(object head, object value) { ((Head)head).TRAN_DATE = (string)value; }
        internal static void SetHeadRtnStatusInfo(object head, object value) { ((Head)head).RTN_STATUS_INFO = (RtnStatusInfo)value; }
        /// <summary>
        /// SetHeadStatus and SetHeadReturnStatus likewise both replace RTN_STATUS_INFO.
        /// </summary>
        internal static void SetHeadStatus(object head, object value) { SetHeadRtnStatusInfo(head, value); }
        internal static void SetHeadReturnStatus(object head, object value) { SetHeadRtnStatusInfo(head, value); }
        internal static void SetHeadRtnDataInfo(object head, object value) { ((Head)head).RTN_DATA_INFO = (RtnDataInfo)value; }
        internal static void SetHeadExpand(object head, object value) { ((Head)head).EXPAND = (Expand)value; }

        internal static void SetRtnStatusCode(object info, object value) { ((RtnStatusInfo)info).RTN_CODE = (string)value; }
        internal static void SetRtnStatusMsg(object info, object value) { ((RtnStatusInfo)info).RTN_MSG = (string)value; }
        /// <summary>
        /// A null info throws NullReferenceException, so a reply without a status block has to be
        /// checked before this is called.
        /// </summary>
        internal static object GetRtnStatusCode(object info) { return ((RtnStatusInfo)info).RTN_CODE; }
        /// <summary>
        /// Page numbers are strings, for example "1" of "3"; passing the int 1 throws
        /// InvalidCastException.
        /// </summary>
        internal static void SetPageNum(object info, object value) { ((RtnDataInfo)info).PAGE_NUM = (string)value; }
        internal static void SetPageTotalNum(object info, object value) { ((RtnDataInfo)info).PAGE_TOTAL_NUM = (string)value; }

        internal static void SetBodyHead(object body, object head) { ((ServiceBody)body).HEAD = (Head)head; }
        internal static void SetServiceBodyBody(object body, object value) { ((ServiceBody)body).BODY = (Body)value; }
        internal static void SetServiceEntityService(object entity, object body) { ((ServiceEntity)entity).SERVICE = (ServiceBody)body; }

        #endregion

        #region 扩展

        internal static void SetExpandCpCode(object expand, object value) { ((Expand)expand).CPCODE = (string)value; }
        /// <summary>
        /// Each FK_CPCODE setter casts to its own expand type, so the object passed must be of that
        /// type or derived from it.
        /// </summary>
        internal static void SetQueryFkCpCode(object expand, object value) { ((RZFPQueryExpand)expand).FK_CPCODE = (string)value; }
        internal static void SetYzqFkQueryFkCpCode(object expand, object value) { ((YzqFKQueryExpand)expand).FK_CPCODE = (string)value; }
        internal static void SetYzqTsfksqFkCpCode(object expand, object value) { ((TsfkUpExpand)expand).FK_CPCODE = (string)value; }
        internal static void SetYzqDzfksqFkCpCode(object expand, object value) { ((DzfkUpExpand)expand).FK_CPCODE = (string)value; }
        internal static void SetYzqJljghxfksqFkCpCode(object expand, object value) { ((YzqJLJGHXFKSQExpand)expand).FK_CPCODE = (string)value; }

        #endregion

        #region JSON

        /// <summary>
        /// Uses Json.NET's default settings: properties that are null are written as null, and
        /// names appear exactly as they are declared on the entities.
        /// </summary>
        internal static object SerializeToJson(object value) { return JsonConvert.SerializeObject(value); }

        /// <summary>
        /// null for a null or empty reply (the service was not reached).
        /// </summary>
        internal static object ParseJsonObject(object json)
        {
            // Without a target type, Json.NET returns a JToken: a JObject for an object reply or a
            // JArray for an array. Only a JObject works with GetJsonValue, and text that is not
            // valid JSON throws a JsonReaderException.
            return string.IsNullOrEmpty((string)json) ? null : JsonConvert.DeserializeObject((string)json);
        }

        /// <summary>
        /// Unlike ParseJsonObject, this has no empty check, so a null or empty reply throws instead
        /// of giving null.
        /// </summary>
        internal static object ParseJsonArray(object json) { return JArray.Parse((string)json); }
        /// <summary>
        /// A key that is absent gives null, not an exception.
        /// </summary>
        internal static object GetJsonValue(object jo, object key) { return ((JObject)jo)[(string)key]; }
        /// <summary>
        /// An index outside 0 to GetJsonCount minus 1 throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetJsonArrayItem(object ja, int index) { return ((JArray)ja)[index]; }
        internal static int GetJsonCount(object ja) { return ((JArray)ja).Count; }

        #endregion

        #region 通用

        internal static Guid CreateGuid() { return Guid.NewGuid(); }
        /// <summary>
        /// Local time, not UTC.
        /// </summary>
        internal static DateTime GetCurrentTime() { return DateTime.Now; }
        internal static bool IsNullOrEmptyString(object text) { return string.IsNullOrEmpty((string)text); }
        /// <summary>
        /// Ordinal and case-sensitive: two nulls are equal, but null and "" are not.
        /// </summary>
        internal static bool IsSameString(object first, object second) { return string.Equals((string)first, (string)second); }
        internal static bool StringEquals(object first, object second) { return string.Equals((string)first, (string)second); }
        /// <summary>
        /// An ordinal search; a null text throws NullReferenceException and a null part throws
        /// ArgumentNullException. The three names that follow all come here.
        /// </summary>
        internal static bool ContainsText(object text, object part) { return ((string)text).Contains((string)part); }
        internal static bool StringContains(object text, object part) { return ContainsText(text, part); }
        internal static bool ContainsString(object text, object part) { return ContainsText(text, part); }
        internal static bool TextContains(object text, object part) { return ContainsText(text, part); }
        /// <summary>
        /// The pattern is a regular expression that can match anywhere in the text unless it is
        /// anchored, so "12" matches "a12b" but "^12$" does not.
        /// </summary>
        internal static bool MatchesString(object text, object pattern) { return Regex.IsMatch((string)text, (string)pattern); }
        internal static bool FileExists(object path) { return File.Exists((string)path); }
        /// <summary>
        /// The argument must be an AppDomain, for example AppDomain.CurrentDomain; the result is
        /// the folder that domain loads assemblies from.
        /// </summary>
        internal static object GetBaseDirectory(object domain) { return ((AppDomain)domain).BaseDirectory; }

        #endregion
    }

    /// <summary>
    /// 日志 (through the common log functions)
    /// </summary>
    internal static class LogHelper
    {
        /// <summary>
        /// Writes plain text to the named log file through the shared common functions.
        /// </summary>
        internal static void WriteLog(string content, string fileName)
        {
            ETRIMP_Common.CommonFunctions.WriterLog(content, fileName);
        }

        /// <summary>
        /// Writes an exception together with a context message to the exception log.
        /// </summary>
        internal static void WriteLog(Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
