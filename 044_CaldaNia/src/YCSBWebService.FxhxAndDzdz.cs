/*
 * Builds requests of five kinds for a JSON web service and returns each parsed reply. Every public
 * method first sets up the SOAP header and fetches a transaction token. It stops early when the
 * token is empty or contains the LookupString(390) text. Otherwise it stamps the caller's expand
 * object with ExpandKey and nests it in a Head, inside a ServiceBody, inside a ServiceEntity,
 * which is serialized and sent through InvokeWebService. The methods differ only in which header
 * set-up they call, which LookupString entry becomes the transaction id, and which expand type
 * they accept.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        #region 共用函数
        /// <summary>
        /// Sends a RiskInfoQueryExpand under the transaction id from LookupString(1842). It returns
        /// null when no token is obtained, and returns the token text parsed as JSON when that text
        /// contains the LookupString(390) string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FXHX_JCXX_LIST(RiskInfoQueryExpand expand)
        {
            // Runs before GET_TRAN_TOKEN is called. The two FXHX methods use RefreshSoapHeader at
            // this step, while the three DZDZ methods use InitSoapHeader.
            RefreshSoapHeader();
            string strTran_Token = GET_TRAN_TOKEN();
            // A null or empty token ends the call with null before anything is built or sent, so
            // callers must handle a null JObject.
            if (IsNullOrEmptyString(strTran_Token))
            {
                return null;
            }
            // A token containing the LookupString(390) text is never placed in a header. It is
            // parsed and handed back as the reply itself, so the caller still gets a JObject and
            // the service is not called.
            if (StringContains(strTran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(strTran_Token);
            }
            // The code is set on the caller's expand object before that object is attached to the
            // header, so it must happen before SetHeadExpand.
            SetExpandCpCode(expand, ExpandKey);

            Head header = new Head();
            SetHeadChannelId(header, serviceCode);
            // The transaction id is the only header value that differs between FXHX_JCXX_LIST and
            // FXHX_HTTPURL_LIST, which use entries 1842 and 1882.
            SetHeadTranId(header, LookupString(1842));
            SetHeadTranSwCode(header, ETRIMP_Common.GlobalSystemParam.TheAreaCode);//接口使用者编码
            SetHeadToken(header, strTran_Token);
            // A new GUID, formatted with the LookupString(352) format string, is created for every
            // request, so each call carries its own sequence value.
            SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
            // The current time is formatted with LookupString(358) and is taken when the header is
            // built.
            SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            // The status code, the status message and the two paging fields below are given empty
            // strings rather than left unset.
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(header, rtnStatusInfo);
            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(header, rtnDataInfo);
            SetHeadExpand(header, expand);

            ServiceBody bodyOut = new ServiceBody();
            SetBodyHead(bodyOut, header);
            // The body is an empty Body, so all of the request's data travels in the header's
            // expand object.
            SetServiceBodyBody(bodyOut, new Entities.EVBEVELEntities.Body());
            ServiceEntity serviceEntity = new ServiceEntity();
            SetServiceEntityService(serviceEntity, bodyOut);

            // Serialization walks the whole ServiceEntity, ServiceBody and Head chain, so every
            // header value must be set before this line.
            string strInJson = (string)SerializeToJson(serviceEntity);
            string strReply = InvokeWebService(strInJson);

            // The raw reply is parsed and cast to JObject without any check of its status fields,
            // so the caller must interpret them.
            return (JObject)ParseJsonObject(strReply);
        }

        /// <summary>
        /// Follows the same flow as FXHX_JCXX_LIST and takes the same expand type, but sends
        /// transaction id LookupString(1882).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FXHX_HTTPURL_LIST(RiskInfoQueryExpand expand)
        {
            RefreshSoapHeader();
            string strTran_Token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(strTran_Token))
            {
                return null;
            }
            if (StringContains(strTran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(strTran_Token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head header = new Head();
            SetHeadChannelId(header, serviceCode);
            SetHeadTranId(header, LookupString(1882));
            SetHeadTranSwCode(header, ETRIMP_Common.GlobalSystemParam.TheAreaCode);//接口使用者编码
            SetHeadToken(header, strTran_Token);
            SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(header, rtnStatusInfo);
            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(header, rtnDataInfo);
            SetHeadExpand(header, expand);

            ServiceBody bodyOut = new ServiceBody();
            SetBodyHead(bodyOut, header);
            SetServiceBodyBody(bodyOut, new Entities.EVBEVELEntities.Body());
            ServiceEntity serviceEntity = new ServiceEntity();
            SetServiceEntityService(serviceEntity, bodyOut);

            string strInJson = (string)SerializeToJson(serviceEntity);
            string strReply = InvokeWebService(strInJson);

            return (JObject)ParseJsonObject(strReply);
        }

        /// <summary>
        /// Sends a DZDZHwxxUPExpand under transaction id LookupString(1928). Unlike the FXHX
        /// methods, it starts with InitSoapHeader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZDZ_UP(DZDZHwxxUPExpand expand)
        {
            InitSoapHeader();
            string strTran_Token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(strTran_Token))
            {
                return null;
            }
            // As in the other methods, the token text itself becomes the return value when it
            // contains the LookupString(390) string.
            if (StringContains(strTran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(strTran_Token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head header = new Head();
            SetHeadChannelId(header, serviceCode);
            SetHeadTranId(header, LookupString(1928));
            SetHeadTranSwCode(header, ETRIMP_Common.GlobalSystemParam.TheAreaCode);//接口使用者编码
            SetHeadToken(header, strTran_Token);
            SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(header, rtnStatusInfo);
            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(header, rtnDataInfo);
            SetHeadExpand(header, expand);

            ServiceBody bodyOut = new ServiceBody();
            SetBodyHead(bodyOut, header);
            SetServiceBodyBody(bodyOut, new Entities.EVBEVELEntities.Body());
            ServiceEntity serviceEntity = new ServiceEntity();
            SetServiceEntityService(serviceEntity, bodyOut);

            string strInJson = (string)SerializeToJson(serviceEntity);
            string strReply = InvokeWebService(strInJson);

            return (JObject)ParseJsonObject(strReply);
        }

        /// <summary>
        /// DZDZ_CX and DZDZ_XZ take the same DZDZHwxxCXExpand and build identical requests apart
        /// from the transaction id, which is entry 1966 here and 2004 in DZDZ_XZ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZDZ_CX(DZDZHwxxCXExpand expand)
        {
            InitSoapHeader();
            string strTran_Token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(strTran_Token))
            {
                return null;
            }
            if (StringContains(strTran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(strTran_Token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head header = new Head();
            SetHeadChannelId(header, serviceCode);
            SetHeadTranId(header, LookupString(1966));
            SetHeadTranSwCode(header, ETRIMP_Common.GlobalSystemParam.TheAreaCode);//接口使用者编码
            SetHeadToken(header, strTran_Token);
            SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(header, rtnStatusInfo);
            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(header, rtnDataInfo);
            SetHeadExpand(header, expand);

            ServiceBody bodyOut = new ServiceBody();
            SetBodyHead(bodyOut, header);
            SetServiceBodyBody(bodyOut, new Entities.EVBEVELEntities.Body());
            ServiceEntity serviceEntity = new ServiceEntity();
            SetServiceEntityService(serviceEntity, bodyOut);

            string strInJson = (string)SerializeToJson(serviceEntity);
            // The reply is whatever string InvokeWebService returns for the serialized request.
            string strReply = InvokeWebService(strInJson);

            return (JObject)ParseJsonObject(strReply);
        }

        /// <summary>
        /// Mirrors DZDZ_CX step for step, with LookupString(2004) as the transaction id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZDZ_XZ(DZDZHwxxCXExpand expand)
        {
            InitSoapHeader();
            string strTran_Token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(strTran_Token))
            {
                return null;
            }
            if (StringContains(strTran_Token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(strTran_Token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head header = new Head();
            SetHeadChannelId(header, serviceCode);
            // Changing this entry is the only thing that separates this request from the DZDZ_CX
            // request.
            SetHeadTranId(header, LookupString(2004));
            SetHeadTranSwCode(header, ETRIMP_Common.GlobalSystemParam.TheAreaCode);//接口使用者编码
            SetHeadToken(header, strTran_Token);
            SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(header, rtnStatusInfo);
            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(header, rtnDataInfo);
            SetHeadExpand(header, expand);

            ServiceBody bodyOut = new ServiceBody();
            SetBodyHead(bodyOut, header);
            SetServiceBodyBody(bodyOut, new Entities.EVBEVELEntities.Body());
            ServiceEntity serviceEntity = new ServiceEntity();
            SetServiceEntityService(serviceEntity, bodyOut);

            string strInJson = (string)SerializeToJson(serviceEntity);
            string strReply = InvokeWebService(strInJson);

            // The reply is parsed the same way as in the other four methods.
            return (JObject)ParseJsonObject(strReply);
        }
        #endregion
    }


}
