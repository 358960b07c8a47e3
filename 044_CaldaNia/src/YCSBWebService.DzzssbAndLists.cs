/*
 * Builds and sends five web service requests that share one envelope shape and differ only in the
 * expand type passed in and the transaction id looked up for the head. Each public method
 * initialises the SOAP header, fetches a transaction token, and returns early if the token is
 * empty or contains the string looked up at entry 390. Otherwise it stamps the caller's expand
 * with ExpandKey and fills a Head with the channel, transaction id, area code, token, a fresh GUID
 * sequence and the current time. The Head is nested in a ServiceBody and a ServiceEntity, which
 * are serialised and sent through InvokeWebService. The reply is parsed into a JObject.
 */
using System.Runtime.CompilerServices;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETRIMP_Common;

namespace CaldaNia
{
    #region 位置三：WEB服务类

    public partial class YCSBWebService
    {
        #region  接口类

        /// <summary>
        /// 代征养老费下载
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZYS_DOWN(QueryExpand expand)
        {
            // InitSoapHeader runs first on every call, ahead of the token request, and all five
            // methods keep this same order.
            InitSoapHeader();
            string token = GET_TRAN_TOKEN();
            // A null or empty token stops the method before anything is built, and the caller gets
            // null instead of a JObject, so callers must check for null.
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            // When the token contains the looked-up marker, the token string itself is parsed as
            // JSON and returned as the result. No request is sent on this path, and expand is not
            // touched.
            if (StringContains(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            // The expand is stamped with ExpandKey before it is attached to the head further down,
            // so the stamped value is part of what gets sent.
            SetExpandCpCode(expand, ExpandKey);

            Head objHead = new Head();
            SetHeadChannelId(objHead, serviceCode);
            // The transaction id is the only head field that differs between the five methods;
            // here it comes from entry 802.
            SetHeadTranId(objHead, LookupString(802));
            SetHeadTranSwCode(objHead, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(objHead, token);
            // A new GUID is formatted with the pattern from entry 352, so each request carries its
            // own sequence value. The date uses the current time, formatted with the pattern from
            // entry 358.
            SetHeadTranSeq(objHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(objHead, GetCurrentTime().ToString((string)LookupString(358)));

            // The status code and message are sent as empty strings, as are both paging fields
            // below, so these fields are present in the request but blank.
            RtnStatusInfo objStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(objStatusInfo, "");
            SetRtnStatusMsg(objStatusInfo, "");
            SetHeadRtnStatusInfo(objHead, objStatusInfo);

            RtnDataInfo objDataInfo = new RtnDataInfo();
            SetPageNum(objDataInfo, "");
            SetPageTotalNum(objDataInfo, "");
            SetHeadRtnDataInfo(objHead, objDataInfo);

            // The expand is attached only after the other head fields are set, and it is the only
            // place the caller's parameters enter the request.
            SetHeadExpand(objHead, expand);

            ServiceBody objBody = new ServiceBody();
            SetBodyHead(objBody, objHead);
            // The body element is an empty Body instance; every request parameter travels in the
            // head's expand instead.
            SetServiceBodyBody(objBody, new Body());

            ServiceEntity objEntity = new ServiceEntity();
            SetServiceEntityService(objEntity, objBody);

            // The xmlStr variable holds the JSON output of SerializeToJson, and that string is
            // exactly what InvokeWebService sends.
            string xmlStr = (string)SerializeToJson(objEntity);
            string returnStr = InvokeWebService(xmlStr);
            // The reply string is parsed and returned without its content being inspected here, so
            // callers read any status from the returned JObject themselves.
            return (JObject)ParseJsonObject(returnStr);
        }

        /// <summary>
        /// 待征增收申报上传
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZZSSB_UP(DZZSUploadExpand expand)
        {
            InitSoapHeader();
            string token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (StringContains(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head objHead = new Head();
            SetHeadChannelId(objHead, serviceCode);
            // This follows the same sequence as DZYS_DOWN, but the expand is a DZZSUploadExpand
            // and the transaction id comes from entry 824.
            SetHeadTranId(objHead, LookupString(824));
            SetHeadTranSwCode(objHead, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(objHead, token);
            SetHeadTranSeq(objHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(objHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo objStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(objStatusInfo, "");
            SetRtnStatusMsg(objStatusInfo, "");
            SetHeadRtnStatusInfo(objHead, objStatusInfo);

            RtnDataInfo objDataInfo = new RtnDataInfo();
            SetPageNum(objDataInfo, "");
            SetPageTotalNum(objDataInfo, "");
            SetHeadRtnDataInfo(objHead, objDataInfo);

            SetHeadExpand(objHead, expand);

            ServiceBody objBody = new ServiceBody();
            SetBodyHead(objBody, objHead);
            SetServiceBodyBody(objBody, new Body());

            ServiceEntity objEntity = new ServiceEntity();
            SetServiceEntityService(objEntity, objBody);

            // Serialisation happens only once the head is complete, so every field set above, the
            // token included, ends up in the sent payload.
            string xmlStr = (string)SerializeToJson(objEntity);
            string returnStr = InvokeWebService(xmlStr);
            return (JObject)ParseJsonObject(returnStr);
        }

        /// <summary>
        /// 待征增收申报信息查询
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject DZZSSB_SEL(QueryExpand expand)
        {
            InitSoapHeader();
            string token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (StringContains(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head objHead = new Head();
            SetHeadChannelId(objHead, serviceCode);
            // This takes a QueryExpand like DZYS_DOWN and differs from it only in using entry 846
            // for the transaction id.
            SetHeadTranId(objHead, LookupString(846));
            SetHeadTranSwCode(objHead, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(objHead, token);
            SetHeadTranSeq(objHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(objHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo objStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(objStatusInfo, "");
            SetRtnStatusMsg(objStatusInfo, "");
            SetHeadRtnStatusInfo(objHead, objStatusInfo);

            RtnDataInfo objDataInfo = new RtnDataInfo();
            SetPageNum(objDataInfo, "");
            SetPageTotalNum(objDataInfo, "");
            SetHeadRtnDataInfo(objHead, objDataInfo);

            SetHeadExpand(objHead, expand);

            ServiceBody objBody = new ServiceBody();
            SetBodyHead(objBody, objHead);
            SetServiceBodyBody(objBody, new Body());

            ServiceEntity objEntity = new ServiceEntity();
            SetServiceEntityService(objEntity, objBody);

            string xmlStr = (string)SerializeToJson(objEntity);
            string returnStr = InvokeWebService(xmlStr);
            return (JObject)ParseJsonObject(returnStr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject YSB_LIST(YSBQueryExpand expand)
        {
            InitSoapHeader();
            string token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            // On the marker path the caller gets back the parsed token rather than a service
            // reply, and the return type alone does not show whether the service was called.
            if (StringContains(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head objHead = new Head();
            SetHeadChannelId(objHead, serviceCode);
            // This uses a YSBQueryExpand and entry 870 for the transaction id; the token checks,
            // head fields and reply handling match the other four methods.
            SetHeadTranId(objHead, LookupString(870));
            SetHeadTranSwCode(objHead, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(objHead, token);
            SetHeadTranSeq(objHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(objHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo objStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(objStatusInfo, "");
            SetRtnStatusMsg(objStatusInfo, "");
            SetHeadRtnStatusInfo(objHead, objStatusInfo);

            RtnDataInfo objDataInfo = new RtnDataInfo();
            SetPageNum(objDataInfo, "");
            SetPageTotalNum(objDataInfo, "");
            SetHeadRtnDataInfo(objHead, objDataInfo);

            SetHeadExpand(objHead, expand);

            ServiceBody objBody = new ServiceBody();
            SetBodyHead(objBody, objHead);
            SetServiceBodyBody(objBody, new Body());

            ServiceEntity objEntity = new ServiceEntity();
            SetServiceEntityService(objEntity, objBody);

            string xmlStr = (string)SerializeToJson(objEntity);
            string returnStr = InvokeWebService(xmlStr);
            return (JObject)ParseJsonObject(returnStr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject ZSSB_LIST(ZSSBQueryExpand expand)
        {
            InitSoapHeader();
            string token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (StringContains(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);

            Head objHead = new Head();
            SetHeadChannelId(objHead, serviceCode);
            // This uses a ZSSBQueryExpand and entry 890 for the transaction id, with the rest of
            // the sequence unchanged.
            SetHeadTranId(objHead, LookupString(890));
            SetHeadTranSwCode(objHead, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(objHead, token);
            // The GUID and the timestamp are taken fresh on each call, so repeating a call with
            // the same expand still sends a distinct sequence value and date.
            SetHeadTranSeq(objHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(objHead, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo objStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(objStatusInfo, "");
            SetRtnStatusMsg(objStatusInfo, "");
            SetHeadRtnStatusInfo(objHead, objStatusInfo);

            RtnDataInfo objDataInfo = new RtnDataInfo();
            SetPageNum(objDataInfo, "");
            SetPageTotalNum(objDataInfo, "");
            SetHeadRtnDataInfo(objHead, objDataInfo);

            SetHeadExpand(objHead, expand);

            ServiceBody objBody = new ServiceBody();
            SetBodyHead(objBody, objHead);
            SetServiceBodyBody(objBody, new Body());

            ServiceEntity objEntity = new ServiceEntity();
            SetServiceEntityService(objEntity, objBody);

            string xmlStr = (string)SerializeToJson(objEntity);
            string returnStr = InvokeWebService(xmlStr);
            // Callers of all five methods must handle three outcomes: null when the token is
            // missing, the parsed token text when the marker is found, or the parsed service
            // reply.
            return (JObject)ParseJsonObject(returnStr);
        }
        #endregion
    }
    #endregion
}
