/*
 * Sends one request per method to a remote service and returns the reply as a JObject. Each method
 * prepares the header, obtains a transaction token, stamps the caller's expand object with
 * ExpandKey and builds a Head with channel, transaction id, area code, token, a fresh sequence and
 * a timestamp. It then nests the Head in ServiceBody and ServiceEntity, serializes them, sends the
 * result through InvokeWebService and parses the reply. The four methods differ only in the
 * looked-up transaction id and the expand type, and they share instance state such as serviceCode
 * and ExpandKey.
 */
namespace CaldaNia
{
    using ETRIMP_InterfaceClassLibraryLogic;
    using Entities;
    using EvmeBex;
    using ETRIMP_Common;
    using Entities.YCSBEntities;
    using Entities.EVBEVELEntities;
    using System.Linq.Expressions;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using System.Data.Common;

    /// <summary>
    /// 云测试条数业务逻辑层
    /// </summary>
    public partial class YCSBWebService
    {
        #region 试验系统－样品检测－云测试条数
        /// <summary>
        ///  试验系统－样品检测－云测试条数 查询待检样品（按单位查询）
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSFK_SEL(Expand expand)
        {
            // Header setup comes first, ahead of the token request and of InvokeWebService.
            InitSoapHeader();
            string res_tran_token = GET_TRAN_TOKEN();
            // A null or empty token ends the call with null before any envelope is built, so
            // callers must handle a null result as well as a service reply.
            if (IsNullOrEmptyString(res_tran_token))
                return null;
            // When the token equals the looked-up marker string, that same string is parsed as
            // JSON and returned in place of a service reply, and no request is sent.
            if (StringEquals(res_tran_token, LookupString(390)))
                return (JObject)ParseJsonObject(res_tran_token);
            // This must run before SetHeadExpand, so the expand attached to the head already
            // carries ExpandKey.
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            // The channel id comes from the instance field serviceCode and the switch code from
            // the global area code, so these values are the same for all four operations; the
            // transaction id set next is what tells them apart.
            SetHeadChannelId(head, serviceCode);
            SetHeadTranId(head, LookupString(1318));
            SetHeadTranSwCode(head, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, res_tran_token);
            // A new GUID, formatted with a looked-up format string, gives each request its own
            // sequence value.
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            // The date is the time at which the envelope is built, formatted with another
            // looked-up format string.
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            // The status block and the paging block below are sent with empty strings, so the
            // envelope has every section even though only the expand holds caller data.
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            SetHeadExpand(head, expand);

            // The Head goes into ServiceBody beside an empty Body, and ServiceBody goes into
            // ServiceEntity, so the caller's data travels only in the head's expand.
            ServiceBody body = new ServiceBody();
            SetBodyHead(body, head);
            SetServiceBodyBody(body, new Body());

            ServiceEntity res = new ServiceEntity();
            SetServiceEntityService(res, body);

            // The whole envelope is serialized with SerializeToJson, and that string is what
            // InvokeWebService sends.
            string body_xml = (string)SerializeToJson(res);
            string body_res_xml = InvokeWebService(body_xml);
            // The reply is parsed and cast to JObject; a parsed value that is not a JObject makes
            // the cast throw instead of returning.
            return (JObject)ParseJsonObject(body_res_xml);
        }
        /// <summary>
        /// 试验系统－样品检测－云测试条数 下载检测的样品数据（按单位查询）
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSFK_DOWN(Expand expand)
        {
            // Same flow as WZFTSFK_SEL; only the tran id differs.
            InitSoapHeader();
            // The token check has the same two outcomes here: null for a missing token, or the
            // marker string parsed as the result.
            string res_tran_token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(res_tran_token))
                return null;
            if (StringEquals(res_tran_token, LookupString(390)))
                return (JObject)ParseJsonObject(res_tran_token);
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            SetHeadTranId(head, LookupString(1344));
            SetHeadTranSwCode(head, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, res_tran_token);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            SetHeadExpand(head, expand);

            ServiceBody body = new ServiceBody();
            SetBodyHead(body, head);
            SetServiceBodyBody(body, new Body());

            ServiceEntity res = new ServiceEntity();
            SetServiceEntityService(res, body);

            string body_xml = (string)SerializeToJson(res);
            // As in WZFTSFK_SEL, the only caller data in this request is the expand inside the
            // head.
            string body_res_xml = InvokeWebService(body_xml);
            return (JObject)ParseJsonObject(body_res_xml);
        }
        #endregion

        #region 自送样检测

        /// <summary>
        ///  自送样检测－云测试条数 上传自送样的检测任务数据（按单位查询）
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject ZSSB_UP(QTZSUploadExpand expand)
        {
            // Same flow as WZFTSFK_SEL, with an upload expand in place of Expand.
            InitSoapHeader();
            string res_tran_token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(res_tran_token))
                return null;
            if (StringEquals(res_tran_token, LookupString(390)))
                return (JObject)ParseJsonObject(res_tran_token);
            // Here the expand is a QTZSUploadExpand, so it receives the ExpandKey stamp the same
            // way as an Expand does.
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            // The Body stays empty for this call as well, so whatever is uploaded must be carried
            // by the expand.
            SetHeadTranId(head, LookupString(1372));
            SetHeadTranSwCode(head, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, res_tran_token);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            SetHeadExpand(head, expand);

            ServiceBody body = new ServiceBody();
            SetBodyHead(body, head);
            SetServiceBodyBody(body, new Body());

            ServiceEntity res = new ServiceEntity();
            SetServiceEntityService(res, body);

            string body_xml = (string)SerializeToJson(res);
            string body_res_xml = InvokeWebService(body_xml);
            return (JObject)ParseJsonObject(body_res_xml);
        }

        /// <summary>
        ///  自送样检测－云测试条数 查询检测的自送样任务（按单位查询）
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject ZSSB_SEL(QueryExpand expand)
        {
            // Same flow as WZFTSFK_SEL, with a query expand in place of Expand.
            InitSoapHeader();
            string res_tran_token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(res_tran_token))
                return null;
            if (StringEquals(res_tran_token, LookupString(390)))
                return (JObject)ParseJsonObject(res_tran_token);
            // The QueryExpand is stamped before it is attached, the same as in the other methods.
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            // The paging fields below are still sent empty, so this method sets no paging; any
            // query criteria come only from the QueryExpand.
            SetHeadTranId(head, LookupString(1390));
            SetHeadTranSwCode(head, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, res_tran_token);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo statusInfo = new RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            RtnDataInfo dataInfo = new RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            SetHeadExpand(head, expand);

            ServiceBody body = new ServiceBody();
            SetBodyHead(body, head);
            SetServiceBodyBody(body, new Body());

            ServiceEntity res = new ServiceEntity();
            SetServiceEntityService(res, body);

            string body_xml = (string)SerializeToJson(res);
            // The reply is returned as parsed, with no check of its status block here, so callers
            // must inspect the returned JObject themselves.
            string body_res_xml = InvokeWebService(body_xml);
            return (JObject)ParseJsonObject(body_res_xml);
        }
        #endregion
    }
}
