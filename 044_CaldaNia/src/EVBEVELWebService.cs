/*
 * Builds and sends five near-identical JSON requests to a remote service and returns each parsed
 * reply as a JObject. Each method initialises the SOAP header and fetches a transaction token. It
 * then fills a Head with channel, transaction id, area code, token, a GUID sequence and a
 * timestamp, and attaches empty status and paging records and the caller's expand object. The head
 * and an empty Body are wrapped in a ServiceBody inside a ServiceEntity, which is serialized and
 * sent through InvokeWebService. The methods differ in expand type, transaction id index and
 * cp-code setters, and share serviceCode, ExpandKey and GlobalSystemParam.TheAreaCode.
 */
using System.Web.Services;
using Newtonsoft.Json;
using System.Xml.Serialization;
using ETRIMP_Common;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        #region AutoGenericMethod
        /// <summary>
        /// NoInlining stops the JIT from inlining this method, so it stays a separate frame in
        /// stack traces; all five methods here carry the same attribute.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Newtonsoft.Json.Linq.JObject DZFK_DOWN(Entities.YCSBEntities.YzqFKQueryExpand expand)
        {

            // Holds the token from GET_TRAN_TOKEN; it decides both early exits below and is later
            // set on the head.
            string GET_TRAN_TOKENResult;
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo;
            Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo;
            Entities.EVBEVELEntities.ServiceBody serviceBody;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity;
            string requestJson;
            string responseJson;

            #region generic execution path
            // Runs before the token request in every method here, so header setup comes before any
            // remote call.
            InitSoapHeader();
            GET_TRAN_TOKENResult = GET_TRAN_TOKEN();
            // A null or empty token ends the call with null instead of a JObject, so callers must
            // null-check the result before reading it.
            if (IsNullOrEmptyString(GET_TRAN_TOKENResult))
            {
                return null;
            }
            // When the token equals the string from LookupString(390), the token text itself is
            // parsed and returned, and no request is built or sent; the cast expects that text to
            // parse as a JSON object.
            if (MatchesString(GET_TRAN_TOKENResult, LookupString(390)))
            {
                return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(GET_TRAN_TOKENResult);
            }
            #endregion

            #region custom execution path
            // Sets ExpandKey on the expand before SetHeadExpand attaches it to the head, so the
            // value is present when the request is serialized.
            SetExpandCpCode(expand, ExpandKey);
            // Second cp-code setter for the query expand type; DZFK_DOWN, JLJGFK_SEL and
            // JLJGFK_DOWN call this one, JLJGFK_UP calls its own variant and WZFTSFK_UP calls
            // none.
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // The transaction id index is what separates the five methods: 1200 here, then 1222,
            // 1244, 1268 and 1294 in JLJGFK_UP, JLJGFK_SEL, JLJGFK_DOWN and WZFTSFK_UP.
            SetHeadTranId(head, LookupString(1200));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            // The token has to be fetched before the head is built because it is set on the head
            // here.
            SetHeadTranToken(head, GET_TRAN_TOKENResult);
            // A new GUID per call gives every request its own sequence value, formatted with the
            // string from LookupString(352).
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            // The timestamp is taken while the head is built, not when InvokeWebService sends it,
            // and is formatted with LookupString(358).
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            // Status code and message are set explicitly to empty strings on the outgoing request
            // rather than left unassigned.
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            // Page number and page total are likewise empty strings; each call sends exactly one
            // request and does no paging of its own.
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            // The caller's expand object carries the request data inside the head, while the body
            // set below stays an empty Body.
            SetHeadExpand(head, expand);
            #endregion

            #region integrated execution path
            // The tree is ServiceEntity holding ServiceBody, which holds Head and Body; only the
            // outer entity is serialized, so every part must be attached before that step.
            serviceBody = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody, head);
            SetServiceBodyBody(serviceBody, new Entities.EVBEVELEntities.Body());

            serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, serviceBody);

            // Serialization happens only after the whole tree is assembled; a setter called after
            // this point would not reach the JSON.
            requestJson = (string)SerializeToJson(serviceEntity);
            // Sends the JSON and receives the reply text; no token check or status check is
            // applied to the reply here.
            responseJson = InvokeWebService(requestJson);
            // The reply is returned as parsed without reading its RtnStatusInfo, so callers
            // inspect status fields in the JObject themselves.
            return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(responseJson);
            #endregion
        }

        /// <summary>
        /// Same flow as DZFK_DOWN, except that it takes YzqJLJGHXFKSQExpand and uses a different
        /// cp-code setter and transaction id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Newtonsoft.Json.Linq.JObject JLJGFK_UP(Entities.YCSBEntities.YzqJLJGHXFKSQExpand expand)
        {

            string GET_TRAN_TOKENResult;
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo;
            Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo;
            Entities.EVBEVELEntities.ServiceBody serviceBody;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity;
            string requestJson;
            string responseJson;

            #region generic execution path
            InitSoapHeader();
            GET_TRAN_TOKENResult = GET_TRAN_TOKEN();
            // Same null exit as the other methods when no token is returned.
            if (IsNullOrEmptyString(GET_TRAN_TOKENResult))
            {
                return null;
            }
            // Same token comparison as above: a match returns the parsed token text and skips the
            // service call.
            if (MatchesString(GET_TRAN_TOKENResult, LookupString(390)))
            {
                return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(GET_TRAN_TOKENResult);
            }
            #endregion

            #region custom execution path
            SetExpandCpCode(expand, ExpandKey);
            // Uses SetYzqJljghxfksqFkCpCode, the setter that takes this method's expand type, in
            // place of SetYzqFkQueryFkCpCode.
            SetYzqJljghxfksqFkCpCode(expand, ExpandKey);

            head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 1222 is the only head value that differs from DZFK_DOWN.
            SetHeadTranId(head, LookupString(1222));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, GET_TRAN_TOKENResult);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);
            #endregion

            #region integrated execution path
            serviceBody = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody, head);
            SetServiceBodyBody(serviceBody, new Entities.EVBEVELEntities.Body());

            serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, serviceBody);

            requestJson = (string)SerializeToJson(serviceEntity);
            responseJson = InvokeWebService(requestJson);
            // As in DZFK_DOWN, the parsed reply is returned with no status check.
            return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(responseJson);
            #endregion
        }

        /// <summary>
        /// Takes the same expand type and runs the same setters as DZFK_DOWN; the two differ only
        /// in transaction id index, 1244 here against 1200.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Newtonsoft.Json.Linq.JObject JLJGFK_SEL(Entities.YCSBEntities.YzqFKQueryExpand expand)
        {

            string GET_TRAN_TOKENResult;
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo;
            Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo;
            Entities.EVBEVELEntities.ServiceBody serviceBody;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity;
            string requestJson;
            string responseJson;

            #region generic execution path
            InitSoapHeader();
            GET_TRAN_TOKENResult = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(GET_TRAN_TOKENResult))
            {
                return null;
            }
            if (MatchesString(GET_TRAN_TOKENResult, LookupString(390)))
            {
                return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(GET_TRAN_TOKENResult);
            }
            #endregion

            #region custom execution path
            SetExpandCpCode(expand, ExpandKey);
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 1244 is the single value separating this request from the one DZFK_DOWN
            // builds.
            SetHeadTranId(head, LookupString(1244));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, GET_TRAN_TOKENResult);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);
            #endregion

            #region integrated execution path
            serviceBody = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody, head);
            SetServiceBodyBody(serviceBody, new Entities.EVBEVELEntities.Body());

            serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, serviceBody);

            requestJson = (string)SerializeToJson(serviceEntity);
            responseJson = InvokeWebService(requestJson);
            // Returns the parsed reply unchecked, like the other methods.
            return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(responseJson);
            #endregion
        }

        /// <summary>
        /// Also mirrors DZFK_DOWN step for step, with transaction id index 1268 as its only
        /// difference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Newtonsoft.Json.Linq.JObject JLJGFK_DOWN(Entities.YCSBEntities.YzqFKQueryExpand expand)
        {

            string GET_TRAN_TOKENResult;
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo;
            Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo;
            Entities.EVBEVELEntities.ServiceBody serviceBody;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity;
            string requestJson;
            string responseJson;

            #region generic execution path
            InitSoapHeader();
            GET_TRAN_TOKENResult = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(GET_TRAN_TOKENResult))
            {
                return null;
            }
            if (MatchesString(GET_TRAN_TOKENResult, LookupString(390)))
            {
                return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(GET_TRAN_TOKENResult);
            }
            #endregion

            #region custom execution path
            SetExpandCpCode(expand, ExpandKey);
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 1268 sets this transaction id apart from the others built here.
            SetHeadTranId(head, LookupString(1268));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, GET_TRAN_TOKENResult);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);
            #endregion

            #region integrated execution path
            serviceBody = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody, head);
            SetServiceBodyBody(serviceBody, new Entities.EVBEVELEntities.Body());

            serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, serviceBody);

            requestJson = (string)SerializeToJson(serviceEntity);
            responseJson = InvokeWebService(requestJson);
            // Returns the parsed reply without reading its status fields.
            return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(responseJson);
            #endregion
        }

        /// <summary>
        /// Takes YzqWZFFKSQExpand and applies only the general cp-code setter to it before sending.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Newtonsoft.Json.Linq.JObject WZFTSFK_UP(Entities.YCSBEntities.YzqWZFFKSQExpand expand)
        {

            string GET_TRAN_TOKENResult;
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo;
            Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo;
            Entities.EVBEVELEntities.ServiceBody serviceBody;
            Entities.EVBEVELEntities.ServiceEntity serviceEntity;
            string requestJson;
            string responseJson;

            #region generic execution path
            InitSoapHeader();
            GET_TRAN_TOKENResult = GET_TRAN_TOKEN();
            // An empty or null token again yields null before any request is assembled.
            if (IsNullOrEmptyString(GET_TRAN_TOKENResult))
            {
                return null;
            }
            if (MatchesString(GET_TRAN_TOKENResult, LookupString(390)))
            {
                return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(GET_TRAN_TOKENResult);
            }
            #endregion

            #region custom execution path
            // Only SetExpandCpCode runs here; unlike the other four methods, no type-specific
            // cp-code setter follows it.
            SetExpandCpCode(expand, ExpandKey);

            head = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head, serviceCode);
            // Index 1294 is the transaction id for this request.
            SetHeadTranId(head, LookupString(1294));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(head, GET_TRAN_TOKENResult);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);
            #endregion

            #region integrated execution path
            serviceBody = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(serviceBody, head);
            SetServiceBodyBody(serviceBody, new Entities.EVBEVELEntities.Body());

            serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
            SetServiceEntityService(serviceEntity, serviceBody);

            requestJson = (string)SerializeToJson(serviceEntity);
            responseJson = InvokeWebService(requestJson);
            // As elsewhere, the result is null only through the empty-token exit; otherwise it is
            // whatever ParseJsonObject produces from the reply.
            return (Newtonsoft.Json.Linq.JObject)ParseJsonObject(responseJson);
            #endregion
        }
        #endregion
    }
}
