/*
 * Builds and sends five JSON requests (TSFK_UP, TSFK_SEL, TSFK_DOWN, DZFK_UP and DZFK_SEL) to a
 * web service through members of YCSBWebService that this file does not define, and returns each
 * reply parsed as a JObject. Every method follows the same steps. It initializes the SOAP header,
 * fetches a transaction token, and stamps ExpandKey into the caller's expand object. It then
 * builds a Head carrying serviceCode, a transaction id, the area code, the token, a sequence value
 * and a timestamp. Finally it wraps the Head in ServiceBody and ServiceEntity, serializes the
 * result and posts it with InvokeWebService. The methods differ only in the expand type, the
 * nested cp-code setter and the LookupString index used for the transaction id.
 */
using EvmeBex;

using System.Xml.Serialization;

using ETRIMP_Common;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace CaldaNia
{
    // 接口实现类
    public partial class YCSBWebService
    {
        /// <summary>
        /// 推送TSFK申请数据
        /// </summary>
        /// <returns>统一json格式的消息返回信息</returns>
        public JObject TSFK_UP(TsfkUpExpand expand)
        {
            // TSFK_UP sends a TsfkUpExpand as the request payload. It returns null when no token
            // is obtained, the parsed token text when that text contains the marker string, and
            // otherwise the parsed service reply.
            string token = null;

            // Every method calls InitSoapHeader before requesting the token, so keep this order if
            // the steps are rearranged.
            InitSoapHeader();
            //获取token
            token = GET_TRAN_TOKEN();
            // A null or empty token ends the call with a null return and no request is sent, so
            // callers must check for null before reading the JObject.
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            // When the token text contains the string at lookup index 390, that text is parsed and
            // returned in place of the service reply. The caller then gets that JSON instead of a
            // result.
            if (ContainsText(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            // The caller's expand object is changed in place: its top-level cp code is overwritten
            // with the shared ExpandKey field.
            SetExpandCpCode(expand, ExpandKey);
            // The TSFK application payload also carries a nested cp code, and it receives the same
            // ExpandKey value.
            SetYzqTsfksqFkCpCode(expand, ExpandKey);

            //2.获取公共消息头
            Head RequestHead = new Head();
            SetHeadChannelId(RequestHead, serviceCode);
            // Lookup index 1102 supplies the transaction id, which is what separates this request
            // from the others built the same way in this file.
            SetHeadTranId(RequestHead, LookupString(1102));
            SetHeadTranSwCode(RequestHead, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(RequestHead, token);
            // A fresh value from CreateGuid, formatted with the format string at lookup index 352,
            // is made on every call. No two calls share a sequence value built by this method.
            SetHeadTranSeq(RequestHead, CreateGuid().ToString((string)LookupString(352)));
            // The request timestamp is the current time formatted with the string at lookup index
            // 358.
            SetHeadTranDate(RequestHead, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo responInfo = new RtnStatusInfo();
            // The request always includes the status block with an empty code and message, rather
            // than leaving the block out.
            SetRtnStatusCode(responInfo, "");
            SetRtnStatusMsg(responInfo, "");
            SetHeadRtnStatusInfo(RequestHead, responInfo);
            RtnDataInfo rrnData = new RtnDataInfo();
            // The paging fields are sent as empty strings in the same way, so the paging block is
            // present but holds no values.
            SetPageNum(rrnData, "");
            SetPageTotalNum(rrnData, "");
            SetHeadRtnDataInfo(RequestHead, rrnData);
            // The business payload travels in the Head's expand slot, not in the Body.
            SetHeadExpand(RequestHead, expand);

            //3.构建请求Json
            ServiceBody requestServiceBody = new ServiceBody();
            SetBodyHead(requestServiceBody, RequestHead);
            // The Body is always a new, empty instance; the data to send sits in the Head set
            // above.
            SetServiceBodyBody(requestServiceBody, new Body());
            ServiceEntity requestServiceEntity = new ServiceEntity();
            SetServiceEntityService(requestServiceEntity, requestServiceBody);
            // The serialized shape nests as ServiceEntity, then ServiceBody, then Head and Body.
            string requestBody = (string)SerializeToJson(requestServiceEntity);

            //4.调用webservice接口
            string RequestResult = InvokeWebService(requestBody);
            // The explicit cast throws InvalidCastException if ParseJsonObject returns a non-null
            // value that is not a JObject.
            return (JObject)ParseJsonObject(RequestResult);
        }

        /// <summary>
        /// 查询TSFK状态
        /// </summary>
        /// <param name="expand">上传数据信息</param>
        /// <returns></returns>
        public JObject TSFK_SEL(YzqFKQueryExpand expand)
        {
            // TSFK_SEL repeats TSFK_UP's steps, but its payload is a YzqFKQueryExpand and its
            // transaction id comes from lookup index 1120.
            string token = null;

            InitSoapHeader();
            //获取token
            token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (ContainsText(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);
            // This query-specific nested cp-code setter is shared by TSFK_SEL, TSFK_DOWN and
            // DZFK_SEL, since all three take a YzqFKQueryExpand.
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            //2.获取公共消息头
            Head RequestHead = new Head();
            SetHeadChannelId(RequestHead, serviceCode);
            // Lookup index 1120 is the only value that sets this query apart from TSFK_DOWN and
            // DZFK_SEL.
            SetHeadTranId(RequestHead, LookupString(1120));
            SetHeadTranSwCode(RequestHead, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(RequestHead, token);
            SetHeadTranSeq(RequestHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(RequestHead, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo responInfo = new RtnStatusInfo();
            SetRtnStatusCode(responInfo, "");
            SetRtnStatusMsg(responInfo, "");
            SetHeadRtnStatusInfo(RequestHead, responInfo);
            RtnDataInfo rrnData = new RtnDataInfo();
            SetPageNum(rrnData, "");
            SetPageTotalNum(rrnData, "");
            SetHeadRtnDataInfo(RequestHead, rrnData);
            SetHeadExpand(RequestHead, expand);

            //3.构建请求Json
            ServiceBody requestServiceBody = new ServiceBody();
            SetBodyHead(requestServiceBody, RequestHead);
            SetServiceBodyBody(requestServiceBody, new Body());
            ServiceEntity requestServiceEntity = new ServiceEntity();
            SetServiceEntityService(requestServiceEntity, requestServiceBody);
            string requestBody = (string)SerializeToJson(requestServiceEntity);

            //4.调用webservice接口
            string RequestResult = InvokeWebService(requestBody);
            return (JObject)ParseJsonObject(RequestResult);
        }

        /// <summary>
        /// 下载TSFK数据
        /// </summary>
        /// <returns></returns>
        public JObject TSFK_DOWN(YzqFKQueryExpand expand)
        {
            // TSFK_DOWN matches TSFK_SEL line for line except for the transaction id, so the same
            // YzqFKQueryExpand is routed to a download only by the lookup index 1140.
            string token = null;

            InitSoapHeader();
            //获取token
            token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (ContainsText(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            //2.获取公共消息头
            Head RequestHead = new Head();
            SetHeadChannelId(RequestHead, serviceCode);
            // Lookup index 1140 is the transaction id that selects the download operation for this
            // payload.
            SetHeadTranId(RequestHead, LookupString(1140));
            SetHeadTranSwCode(RequestHead, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(RequestHead, token);
            SetHeadTranSeq(RequestHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(RequestHead, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo responInfo = new RtnStatusInfo();
            SetRtnStatusCode(responInfo, "");
            SetRtnStatusMsg(responInfo, "");
            SetHeadRtnStatusInfo(RequestHead, responInfo);
            RtnDataInfo rrnData = new RtnDataInfo();
            SetPageNum(rrnData, "");
            SetPageTotalNum(rrnData, "");
            SetHeadRtnDataInfo(RequestHead, rrnData);
            SetHeadExpand(RequestHead, expand);

            //3.构建请求Json
            ServiceBody requestServiceBody = new ServiceBody();
            SetBodyHead(requestServiceBody, RequestHead);
            SetServiceBodyBody(requestServiceBody, new Body());
            ServiceEntity requestServiceEntity = new ServiceEntity();
            SetServiceEntityService(requestServiceEntity, requestServiceBody);
            string requestBody = (string)SerializeToJson(requestServiceEntity);

            //4.调用webservice接口
            string RequestResult = InvokeWebService(requestBody);
            return (JObject)ParseJsonObject(RequestResult);
        }


        /// <summary>
        /// 推送DZFK申请数据
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DZFK_UP(DzfkUpExpand expand)
        {
            // DZFK_UP sends a DzfkUpExpand and returns the same null, token-text or reply results
            // as TSFK_UP.
            string token = null;

            InitSoapHeader();
            //获取token
            token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (ContainsText(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);
            // The DZFK application payload has its own nested cp code, which is set here to
            // ExpandKey, just as the TSFK payload's is in TSFK_UP.
            SetYzqDzfksqFkCpCode(expand, ExpandKey);

            //2.获取公共消息头
            Head RequestHead = new Head();
            SetHeadChannelId(RequestHead, serviceCode);
            // Lookup index 1162 supplies the transaction id for the DZFK upload.
            SetHeadTranId(RequestHead, LookupString(1162));
            SetHeadTranSwCode(RequestHead, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(RequestHead, token);
            SetHeadTranSeq(RequestHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(RequestHead, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo responInfo = new RtnStatusInfo();
            SetRtnStatusCode(responInfo, "");
            SetRtnStatusMsg(responInfo, "");
            SetHeadRtnStatusInfo(RequestHead, responInfo);
            RtnDataInfo rrnData = new RtnDataInfo();
            SetPageNum(rrnData, "");
            SetPageTotalNum(rrnData, "");
            SetHeadRtnDataInfo(RequestHead, rrnData);
            SetHeadExpand(RequestHead, expand);

            //3.构建请求Json
            ServiceBody requestServiceBody = new ServiceBody();
            SetBodyHead(requestServiceBody, RequestHead);
            SetServiceBodyBody(requestServiceBody, new Body());
            ServiceEntity requestServiceEntity = new ServiceEntity();
            SetServiceEntityService(requestServiceEntity, requestServiceBody);
            string requestBody = (string)SerializeToJson(requestServiceEntity);

            //4.调用webservice接口
            string RequestResult = InvokeWebService(requestBody);
            return (JObject)ParseJsonObject(RequestResult);
        }

        /// <summary>
        /// 查询DZFK状态
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        public JObject DZFK_SEL(YzqFKQueryExpand expand)
        {
            // DZFK_SEL sends a YzqFKQueryExpand like TSFK_SEL, and its transaction id comes from
            // lookup index 1180.
            string token = null;

            InitSoapHeader();
            //获取token
            token = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(token))
            {
                return null;
            }
            if (ContainsText(token, LookupString(390)))
            {
                return (JObject)ParseJsonObject(token);
            }
            SetExpandCpCode(expand, ExpandKey);
            SetYzqFkQueryFkCpCode(expand, ExpandKey);

            //2.获取公共消息头
            Head RequestHead = new Head();
            SetHeadChannelId(RequestHead, serviceCode);
            // Lookup index 1180 is the only value that tells this status query apart from the TSFK
            // query built from the same kind of payload.
            SetHeadTranId(RequestHead, LookupString(1180));
            SetHeadTranSwCode(RequestHead, GlobalSystemParam.TheAreaCode);
            SetHeadTokenId(RequestHead, token);
            SetHeadTranSeq(RequestHead, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(RequestHead, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo responInfo = new RtnStatusInfo();
            SetRtnStatusCode(responInfo, "");
            SetRtnStatusMsg(responInfo, "");
            SetHeadRtnStatusInfo(RequestHead, responInfo);
            RtnDataInfo rrnData = new RtnDataInfo();
            SetPageNum(rrnData, "");
            SetPageTotalNum(rrnData, "");
            SetHeadRtnDataInfo(RequestHead, rrnData);
            SetHeadExpand(RequestHead, expand);

            //3.构建请求Json
            ServiceBody requestServiceBody = new ServiceBody();
            SetBodyHead(requestServiceBody, RequestHead);
            SetServiceBodyBody(requestServiceBody, new Body());
            ServiceEntity requestServiceEntity = new ServiceEntity();
            SetServiceEntityService(requestServiceEntity, requestServiceBody);
            string requestBody = (string)SerializeToJson(requestServiceEntity);

            //4.调用webservice接口
            string RequestResult = InvokeWebService(requestBody);
            // The raw reply string from InvokeWebService is parsed and cast the same way as in the
            // other four methods.
            return (JObject)ParseJsonObject(RequestResult);
        }
    }
}
