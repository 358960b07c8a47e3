/*
 * Five methods send requests to one remote web service, and all of them follow the same sequence
 * of steps. First they initialise the SOAP header and fetch a transaction token, returning early
 * if that token is empty or matches a fixed lookup string. Next they stamp the caller's expand
 * object with ExpandKey and wrap it in a Head inside a ServiceBody inside a ServiceEntity. Finally
 * they serialise that entity to JSON, post it through InvokeWebService, and parse the reply into a
 * JObject. The methods differ only in which lookup string supplies the transaction id and in the
 * per-row check that BGD_Exist_Query runs.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ETRIMP_Common;
using EvmeBex;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        /// <summary>
        /// The attribute stops the JIT from inlining this method, so it keeps its own frame in
        /// stack traces; every method in this file carries it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject TSJD_LIST(TSJDQueryExpand expand)
        {
            // Runs before the token is fetched, and the same order is kept in every method here.
            InitSoapHeader();
            string Tgt = GET_TRAN_TOKEN();
            // An empty or null token ends the call with a null result, so no request is built and
            // callers must handle null.
            if (IsNullOrEmptyString(Tgt))
            {
                return null;
            }
            // When the token equals the string at lookup index 390, the token text itself is
            // parsed and returned as the response instead of calling the service.
            if (StringEquals(Tgt, LookupString(390)))
            {
                return (JObject)ParseJsonObject(Tgt);
            }
            // This writes into the caller's expand object, not a copy, so the caller sees the
            // change; it must happen before SetHeadExpand attaches that object to the head.
            SetExpandCpCode(expand, ExpandKey);

            Head _Head;
            ServiceBody _ServiceBody;
            ServiceEntity _serviceEntity;

            // The head carries the routing fields: serviceCode as the channel, a per-method
            // transaction id, the area code from GlobalSystemParam and the token fetched above.
            _Head = new Head();
            SetHeadChannelId(_Head, serviceCode);
            SetHeadTranId(_Head, LookupString(912));
            SetHeadTranSwCode(_Head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(_Head, Tgt);
            // A new GUID, formatted with the string at lookup index 352, is created on each call,
            // so each request gets its own sequence value.
            SetHeadTranSeq(_Head, CreateGuid().ToString((string)LookupString(352)));
            // The timestamp is local current time formatted with the string at lookup index 358,
            // and it is set separately from the GUID.
            SetHeadTranDate(_Head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo _RtnStatusInfo = new RtnStatusInfo();
            // The outgoing status is preset to the cover-timeout constant and its matching
            // message, so the request never carries a blank status.
            SetRtnStatusCode(_RtnStatusInfo, Entities.YCSBEntities.ComConstant.CONST_COVER_TIMEOUT);
            SetRtnStatusMsg(_RtnStatusInfo, "处理超时");
            SetHeadStatus(_Head, _RtnStatusInfo);

            RtnDataInfo _RtnDataInfo = new RtnDataInfo();
            // Page number and page total are sent as empty strings rather than left unset, so both
            // fields are still present in the request.
            SetPageNum(_RtnDataInfo, "");
            SetPageTotalNum(_RtnDataInfo, "");
            SetHeadRtnDataInfo(_Head, _RtnDataInfo);
            SetHeadExpand(_Head, expand);

            _ServiceBody = new ServiceBody();
            SetBodyHead(_ServiceBody, _Head);
            // The body is an empty Body, so every parameter for this request travels in the head's
            // expand object.
            SetServiceBodyBody(_ServiceBody, new Body());

            _serviceEntity = new ServiceEntity();
            SetServiceEntityService(_serviceEntity, _ServiceBody);

            // Serialisation happens only after the entity graph is fully built; the expand object
            // is serialised as it stands at this point, including the ExpandKey stamp.
            string sDataStr = (string)SerializeToJson(_serviceEntity);
            string json = InvokeWebService(sDataStr);
            // A null or failing reply from InvokeWebService reaches ParseJsonObject unchanged,
            // because this method has no try/catch or null check.
            JObject jResult = (JObject)ParseJsonObject(json);
            return jResult;
        }
        /// <summary>
        /// Builds the same envelope as TSJD_LIST for a BgdSQExpand; only the transaction id index,
        /// 934, differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject BGD_SQ(BgdSQExpand expand)
        {
            InitSoapHeader();
            string Tgt = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(Tgt))
            {
                return null;
            }
            if (StringEquals(Tgt, LookupString(390)))
            {
                return (JObject)ParseJsonObject(Tgt);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head _Head;
            ServiceBody _ServiceBody;
            ServiceEntity _serviceEntity;
            _Head = new Head();
            SetHeadChannelId(_Head, serviceCode);
            // This lookup index is the only line in this method that differs from TSJD_LIST.
            SetHeadTranId(_Head, LookupString(934));
            SetHeadTranSwCode(_Head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(_Head, Tgt);
            SetHeadTranSeq(_Head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(_Head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo _RtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(_RtnStatusInfo, Entities.YCSBEntities.ComConstant.CONST_COVER_TIMEOUT);
            SetRtnStatusMsg(_RtnStatusInfo, "处理超时");
            SetHeadStatus(_Head, _RtnStatusInfo);

            RtnDataInfo _RtnDataInfo = new RtnDataInfo();
            SetPageNum(_RtnDataInfo, "");
            SetPageTotalNum(_RtnDataInfo, "");
            SetHeadRtnDataInfo(_Head, _RtnDataInfo);
            SetHeadExpand(_Head, expand);

            _ServiceBody = new ServiceBody();
            SetBodyHead(_ServiceBody, _Head);
            SetServiceBodyBody(_ServiceBody, new Body());

            _serviceEntity = new ServiceEntity();
            SetServiceEntityService(_serviceEntity, _ServiceBody);

            string sDataStr = (string)SerializeToJson(_serviceEntity);
            string json = InvokeWebService(sDataStr);
            JObject jResult = (JObject)ParseJsonObject(json);
            return jResult;
        }
        /// <summary>
        /// Sends a BgdQueryExpand under transaction id index 976 and returns the parsed reply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject BGD_Query(BgdQueryExpand expand)
        {
            InitSoapHeader();
            string Tgt = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(Tgt))
            {
                return null;
            }
            if (StringEquals(Tgt, LookupString(390)))
            {
                return (JObject)ParseJsonObject(Tgt);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head _Head;
            ServiceBody _ServiceBody;
            ServiceEntity _serviceEntity;

            _Head = new Head();
            SetHeadChannelId(_Head, serviceCode);
            // BGD_Down takes the same BgdQueryExpand type and differs from this method only here,
            // where it uses index 1020.
            SetHeadTranId(_Head, LookupString(976));
            SetHeadTranSwCode(_Head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(_Head, Tgt);
            SetHeadTranSeq(_Head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(_Head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo _RtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(_RtnStatusInfo, Entities.YCSBEntities.ComConstant.CONST_COVER_TIMEOUT);
            SetRtnStatusMsg(_RtnStatusInfo, "处理超时");
            SetHeadStatus(_Head, _RtnStatusInfo);

            RtnDataInfo _RtnDataInfo = new RtnDataInfo();
            SetPageNum(_RtnDataInfo, "");
            SetPageTotalNum(_RtnDataInfo, "");
            SetHeadRtnDataInfo(_Head, _RtnDataInfo);
            SetHeadExpand(_Head, expand);

            _ServiceBody = new ServiceBody();
            SetBodyHead(_ServiceBody, _Head);
            SetServiceBodyBody(_ServiceBody, new Body());

            _serviceEntity = new ServiceEntity();
            SetServiceEntityService(_serviceEntity, _ServiceBody);

            string sDataStr = (string)SerializeToJson(_serviceEntity);
            string json = InvokeWebService(sDataStr);
            JObject jResult = (JObject)ParseJsonObject(json);
            return jResult;
        }
        /// <summary>
        /// Sends the same parameter type as BGD_Query but under a different transaction id, so the
        /// expand object alone cannot show which operation was sent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject BGD_Down(BgdQueryExpand expand)
        {
            InitSoapHeader();
            string Tgt = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(Tgt))
            {
                return null;
            }
            if (StringEquals(Tgt, LookupString(390)))
            {
                return (JObject)ParseJsonObject(Tgt);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head _Head;
            ServiceBody _ServiceBody;
            ServiceEntity _serviceEntity;

            _Head = new Head();
            SetHeadChannelId(_Head, serviceCode);
            // This lookup index is the only line that separates this method from BGD_Query.
            SetHeadTranId(_Head, LookupString(1020));
            SetHeadTranSwCode(_Head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(_Head, Tgt);
            SetHeadTranSeq(_Head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(_Head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo _RtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(_RtnStatusInfo, Entities.YCSBEntities.ComConstant.CONST_COVER_TIMEOUT);
            SetRtnStatusMsg(_RtnStatusInfo, "处理超时");
            SetHeadStatus(_Head, _RtnStatusInfo);

            RtnDataInfo _RtnDataInfo = new RtnDataInfo();
            SetPageNum(_RtnDataInfo, "");
            SetPageTotalNum(_RtnDataInfo, "");
            SetHeadRtnDataInfo(_Head, _RtnDataInfo);
            SetHeadExpand(_Head, expand);

            _ServiceBody = new ServiceBody();
            SetBodyHead(_ServiceBody, _Head);
            SetServiceBodyBody(_ServiceBody, new Body());

            _serviceEntity = new ServiceEntity();
            SetServiceEntityService(_serviceEntity, _ServiceBody);

            string sDataStr = (string)SerializeToJson(_serviceEntity);
            string json = InvokeWebService(sDataStr);
            JObject jResult = (JObject)ParseJsonObject(json);
            return jResult;
        }

        /// <summary>
        /// Like the other methods, but before the envelope is built it passes every TABLE row to
        /// CheckBgdExist.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject BGD_Exist_Query(BgdExistExpand expand)
        {
            InitSoapHeader();
            string Tgt = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(Tgt))
            {
                return null;
            }
            if (StringEquals(Tgt, LookupString(390)))
            {
                return (JObject)ParseJsonObject(Tgt);
            }
            SetExpandCpCode(expand, ExpandKey);

            // The check runs after ExpandKey is set and before serialisation, so any change
            // CheckBgdExist makes to a row is included in the request. A null TABLE throws here,
            // before any request is sent.
            expand.TABLE.ForEach(CheckBgdExist);

            Head _Head;
            ServiceBody _ServiceBody;
            ServiceEntity _serviceEntity;

            _Head = new Head();
            SetHeadChannelId(_Head, serviceCode);
            // Index 1066 selects the transaction id for this request.
            SetHeadTranId(_Head, LookupString(1066));
            SetHeadTranSwCode(_Head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(_Head, Tgt);
            SetHeadTranSeq(_Head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(_Head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo _RtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(_RtnStatusInfo, Entities.YCSBEntities.ComConstant.CONST_COVER_TIMEOUT);
            SetRtnStatusMsg(_RtnStatusInfo, "处理超时");
            SetHeadStatus(_Head, _RtnStatusInfo);

            RtnDataInfo _RtnDataInfo = new RtnDataInfo();
            SetPageNum(_RtnDataInfo, "");
            SetPageTotalNum(_RtnDataInfo, "");
            SetHeadRtnDataInfo(_Head, _RtnDataInfo);
            SetHeadExpand(_Head, expand);

            _ServiceBody = new ServiceBody();
            SetBodyHead(_ServiceBody, _Head);
            SetServiceBodyBody(_ServiceBody, new Body());

            _serviceEntity = new ServiceEntity();
            SetServiceEntityService(_serviceEntity, _ServiceBody);

            string sDataStr = (string)SerializeToJson(_serviceEntity);
            // The reply is parsed without inspecting the status that was preset to timeout, so
            // callers must read the status from the returned JObject themselves.
            string json = InvokeWebService(sDataStr);
            JObject jResult = (JObject)ParseJsonObject(json);
            return jResult;
        }
    }
}
