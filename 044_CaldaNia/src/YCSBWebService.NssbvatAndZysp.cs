/*
 * Builds and sends five JSON web-service requests (NSSBVAT upload, query and XZ, plus ZYSP upload
 * and query) and returns each parsed reply as a JObject. Every method follows the same sequence.
 * It calls InitSoapHeader, fetches a transaction token and stops early if the token is empty or
 * marked. It then sets the cp code on the caller's expand and builds a Head with channel,
 * transaction id, area code, token, a GUID sequence and a timestamp. The Head is nested as
 * ServiceEntity → ServiceBody → Head, serialized, posted through InvokeWebService, and the reply
 * is parsed. The methods differ only in the expand type they take and the LookupString entry used
 * as transaction id. The shared members serviceCode, ExpandKey and GlobalSystemParam.TheAreaCode
 * supply the other values.
 */
using System.Web;
using EvmeBex;
using Newtonsoft.Json.Linq;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_Common;

/// <summary>
/// YCSBWebService 的摘要说明
/// </summary>
namespace CaldaNia
{
    public partial class YCSBWebService
    {
        #region 公共交易方法

        /// <summary>
        /// Sends an NSSBVAT upload built from NSSBVATUPExpand, with transaction id
        /// LookupString(2042). It returns one of three things: null when no token is obtained, the
        /// token text parsed as JSON when it contains the LookupString(390) text, or the parsed
        /// service reply. Callers must handle all three.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject NSSBVAT_UP(NSSBVATUPExpand expand)
        {
            // Header setup comes first, ahead of the token fetch and the service call that follow.
            InitSoapHeader();

            // The token is used twice: it goes into the head as TokenId, and it is tested below
            // for the LookupString(390) text.
            string tranToken = GET_TRAN_TOKEN();

            //如果获取不到token
            if (IsNullOrEmptyString(tranToken))
            {
                // No request is sent, and the caller gets null rather than an exception or a reply
                // object.
                return null;
            }

            // This runs only after the emptiness test, so ContainsText never sees a null or empty
            // token.
            if (ContainsText(tranToken, LookupString(390)))
            {
                // The token string itself is parsed as JSON and handed back. No service call is
                // made on this path.
                return (JObject)ParseJsonObject(tranToken);
            }

            //第一步：数据组织
            SetExpandCpCode(expand, ExpandKey);

            //head
            Entities.EVBEVELEntities.Head head = new Entities.EVBEVELEntities.Head();
            // serviceCode becomes the channel id for every transaction in this file.
            SetHeadChannelId(head, serviceCode);
            // The only head value that differs between the methods here is this index: 2042, 2076,
            // 2110, 2144 or 2176.
            SetHeadTranId(head, LookupString(2042));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(head, tranToken);
            // Each call gets a new GUID, formatted with LookupString(352), so two requests built
            // in the same instant still get distinct sequence values.
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            // The timestamp is formatted with LookupString(358). It is taken after the token
            // fetch, so it reflects when the request was assembled.
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            // Status code and message are set explicitly to empty strings rather than left at
            // their defaults.
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            // Paging fields are likewise set to empty strings.
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            // requestHead is the same object as head, so the expand joins the fields already set
            // above.
            Entities.EVBEVELEntities.Head requestHead = head;
            // The expand, with its cp code already set, is the only caller-supplied data placed in
            // the request.
            SetHeadExpand(requestHead, expand);

            Entities.EVBEVELEntities.ServiceBody serviceBody_Service = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody_Service, requestHead);
            // The body is a fresh empty Body, so the payload travels only in the head's expand.
            SetServiceBodyBody(serviceBody_Service, new Entities.EVBEVELEntities.Body());

            Entities.EVBEVELEntities.ServiceBody requestBody = serviceBody_Service;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            // The ServiceEntity is the root that gets serialized, with ServiceBody holding Head
            // and Body beneath it.
            SetServiceEntityService(serviceEntity, requestBody);

            //请求
            Entities.EVBEVELEntities.ServiceEntity requestServiceObj = serviceEntity;

            // The whole nested entity becomes one JSON string.
            string requestString = (string)SerializeToJson(requestServiceObj);

            //获取服务
            string responseString = InvokeWebService(requestString);

            // The reply is parsed and returned as-is. No status fields are inspected here.
            return (JObject)ParseJsonObject(responseString);
        }

        /// <summary>
        /// Same flow as NSSBVAT_UP, but it takes NSSBVATExpand and uses LookupString(2076) as the
        /// transaction id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject NSSBVAT_CX(NSSBVATExpand expand)
        {
            InitSoapHeader();

            string tranToken = GET_TRAN_TOKEN();

            //如果获取不到token
            if (IsNullOrEmptyString(tranToken))
            {
                return null;
            }

            // Same marker check as the other methods: a token containing LookupString(390) is
            // returned parsed, without a request.
            if (ContainsText(tranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tranToken);
            }

            //第一步：数据组织
            SetExpandCpCode(expand, ExpandKey);

            //head
            Entities.EVBEVELEntities.Head head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 2076 is what separates this call from NSSBVAT_XZ, which takes the same expand
            // type.
            SetHeadTranId(head, LookupString(2076));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(head, tranToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            Entities.EVBEVELEntities.Head requestHead = head;
            SetHeadExpand(requestHead, expand);

            Entities.EVBEVELEntities.ServiceBody serviceBody_Service = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody_Service, requestHead);
            SetServiceBodyBody(serviceBody_Service, new Entities.EVBEVELEntities.Body());

            Entities.EVBEVELEntities.ServiceBody requestBody = serviceBody_Service;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, requestBody);

            //请求
            Entities.EVBEVELEntities.ServiceEntity requestServiceObj = serviceEntity;

            string requestString = (string)SerializeToJson(requestServiceObj);

            //获取服务
            string responseString = InvokeWebService(requestString);

            // As in the other methods, the caller gets the parsed reply with no checks on its
            // content.
            return (JObject)ParseJsonObject(responseString);
        }

        /// <summary>
        /// Shares NSSBVATExpand with NSSBVAT_CX. Only its transaction id, LookupString(2110),
        /// distinguishes the request.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject NSSBVAT_XZ(NSSBVATExpand expand)
        {
            InitSoapHeader();

            string tranToken = GET_TRAN_TOKEN();

            //如果获取不到token
            if (IsNullOrEmptyString(tranToken))
            {
                return null;
            }

            if (ContainsText(tranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tranToken);
            }

            //第一步：数据组织
            SetExpandCpCode(expand, ExpandKey);

            //head
            Entities.EVBEVELEntities.Head head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 2110 is the sole difference from the NSSBVAT_CX request body.
            SetHeadTranId(head, LookupString(2110));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(head, tranToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            Entities.EVBEVELEntities.Head requestHead = head;
            SetHeadExpand(requestHead, expand);

            Entities.EVBEVELEntities.ServiceBody serviceBody_Service = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody_Service, requestHead);
            SetServiceBodyBody(serviceBody_Service, new Entities.EVBEVELEntities.Body());

            Entities.EVBEVELEntities.ServiceBody requestBody = serviceBody_Service;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, requestBody);

            //请求
            Entities.EVBEVELEntities.ServiceEntity requestServiceObj = serviceEntity;

            // Serialization covers the head fields set above, including the empty status and
            // paging values.
            string requestString = (string)SerializeToJson(requestServiceObj);

            //获取服务
            string responseString = InvokeWebService(requestString);

            return (JObject)ParseJsonObject(responseString);
        }

        /// <summary>
        /// ZYSP upload with the same request shape, using ZYSPUploadExpand and transaction id
        /// LookupString(2144).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject ZYSP_UP(ZYSPUploadExpand expand)
        {
            InitSoapHeader();

            string tranToken = GET_TRAN_TOKEN();

            //如果获取不到token
            if (IsNullOrEmptyString(tranToken))
            {
                return null;
            }

            // A marked token short-circuits here, so the expand is never modified on this path.
            if (ContainsText(tranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tranToken);
            }

            //第一步：数据组织
            SetExpandCpCode(expand, ExpandKey);

            //head
            Entities.EVBEVELEntities.Head head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 2144 routes this request as the ZYSP upload.
            SetHeadTranId(head, LookupString(2144));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(head, tranToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            Entities.EVBEVELEntities.Head requestHead = head;
            SetHeadExpand(requestHead, expand);

            Entities.EVBEVELEntities.ServiceBody serviceBody_Service = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody_Service, requestHead);
            SetServiceBodyBody(serviceBody_Service, new Entities.EVBEVELEntities.Body());

            Entities.EVBEVELEntities.ServiceBody requestBody = serviceBody_Service;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, requestBody);

            //请求
            Entities.EVBEVELEntities.ServiceEntity requestServiceObj = serviceEntity;

            // The request string carries a fresh sequence and timestamp, so each call produces
            // different JSON even for an identical expand.
            string requestString = (string)SerializeToJson(requestServiceObj);

            //获取服务
            string responseString = InvokeWebService(requestString);

            return (JObject)ParseJsonObject(responseString);
        }

        /// <summary>
        /// ZYSP query using ZYSPQueryExpand and transaction id LookupString(2176). Like the others,
        /// it returns null, the parsed token or the parsed reply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject ZYSP_SEL(ZYSPQueryExpand expand)
        {
            InitSoapHeader();

            string tranToken = GET_TRAN_TOKEN();

            //如果获取不到token
            if (IsNullOrEmptyString(tranToken))
            {
                return null;
            }

            // The emptiness test above must stay first so this check never receives a null token.
            if (ContainsText(tranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(tranToken);
            }

            //第一步：数据组织
            SetExpandCpCode(expand, ExpandKey);

            //head
            Entities.EVBEVELEntities.Head head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 2176 marks this as the ZYSP query.
            SetHeadTranId(head, LookupString(2176));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(head, tranToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "");
            SetHeadRtnStatusInfo(head, statusInfo);

            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head, dataInfo);

            Entities.EVBEVELEntities.Head requestHead = head;
            SetHeadExpand(requestHead, expand);

            Entities.EVBEVELEntities.ServiceBody serviceBody_Service = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody_Service, requestHead);
            SetServiceBodyBody(serviceBody_Service, new Entities.EVBEVELEntities.Body());

            Entities.EVBEVELEntities.ServiceBody requestBody = serviceBody_Service;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, requestBody);

            //请求
            Entities.EVBEVELEntities.ServiceEntity requestServiceObj = serviceEntity;

            // Serialized the same way as the other four requests.
            string requestString = (string)SerializeToJson(requestServiceObj);

            //获取服务
            string responseString = InvokeWebService(requestString);

            // A change to the request layout has to be made in all five methods, since each builds
            // it separately.
            return (JObject)ParseJsonObject(responseString);
        }

        #endregion
    }
}
