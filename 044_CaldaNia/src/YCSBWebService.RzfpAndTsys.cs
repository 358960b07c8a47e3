/*
 * Builds and sends five requests to a web service through one shared flow. Each public method
 * prepares the SOAP header, obtains a transaction token, stamps the caller's expand object with
 * ExpandKey, and attaches it to a Head that is nested in a ServiceBody and a ServiceEntity. The
 * entity is serialized to JSON and passed to InvokeWebService, and the reply is parsed back into a
 * JObject. The methods differ only in the looked-up transaction id and in how the expand is
 * prepared.
 */
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        #region 任职复核业务
        /// <summary>
        /// NoInlining stops the JIT from inlining this method into its callers, so it keeps its own
        /// stack frame; every public method here carries the same attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject RZFP_SEL(RZFPQueryExpand expand)
        {
            #region 任职复核的查询业务
            // The header setup runs before the token is requested, and every method here keeps
            // that order.
            InitSoapHeader();
            string TranToken = GET_TRAN_TOKEN();
            // A null or empty token ends the call before any request is built or sent, so callers
            // receive null instead of a JObject and must check for it.
            if (IsNullOrEmptyString(TranToken))
            {
                return null;
            }
            // When the token matches the string from LookupString(390), the token text itself is
            // parsed and returned and the service is not called, so the caller gets a JObject
            // either way and must tell the two apart by content.
            if (MatchesString(TranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(TranToken);
            }
            // Both codes are set from ExpandKey before SetHeadExpand runs, so they are already on
            // expand when it is attached to the Head and serialized.
            SetExpandCpCode(expand, ExpandKey);
            SetQueryFkCpCode(expand, ExpandKey);

            Head hdXml = new Head();
            // serviceCode becomes the channel id and GlobalSystemParam.TheAreaCode the TranSwCode;
            // across the five methods only the transaction id changes, and here it comes from
            // entry 582.
            SetHeadChannelId(hdXml, serviceCode);
            SetHeadTranId(hdXml, LookupString(582));
            SetHeadTranSwCode(hdXml, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(hdXml, TranToken);
            // A new GUID on each call gives every request its own sequence value, formatted with
            // the string from LookupString(352); the date is the current time formatted with
            // LookupString(358).
            SetHeadTranSeq(hdXml, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(hdXml, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnInfo = new RtnStatusInfo();
            // The status code, status message and both paging fields are sent as empty strings,
            // and nothing in this method reads them back.
            SetRtnStatusCode(rtnInfo, "");
            SetRtnStatusMsg(rtnInfo, "");
            SetHeadRtnStatusInfo(hdXml, rtnInfo);
            RtnDataInfo rtnData = new RtnDataInfo();
            SetPageNum(rtnData, "");
            SetPageTotalNum(rtnData, "");
            SetHeadRtnDataInfo(hdXml, rtnData);
            SetHeadExpand(hdXml, expand);

            // The nesting is ServiceEntity around ServiceBody around Head plus an empty Body, so
            // all caller data travels in the Head's expand.
            ServiceBody bodyXml = new ServiceBody();
            SetBodyHead(bodyXml, hdXml);
            SetServiceBodyBody(bodyXml, new Body());
            ServiceEntity SeXml = new ServiceEntity();
            SetServiceEntityService(SeXml, bodyXml);

            // The serialized entity is the whole request payload; the reply string is parsed, and
            // the cast throws if the parsed value is non-null but not a JObject.
            string StrSeXml = (string)SerializeToJson(SeXml);
            string RtnJsonStr = InvokeWebService(StrSeXml);
            return (JObject)ParseJsonObject(RtnJsonStr);
            #endregion
        }
        #endregion


        #region 任职复核下载业务

        /// <summary>
        /// Follows RZFP_SEL step for step with the same RZFPQueryExpand handling; only the
        /// transaction id differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject RZFP_DOWN(RZFPQueryExpand expand)
        {
            #region 任职复核的下载业务
            InitSoapHeader();
            string TranToken = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(TranToken))
            {
                return null;
            }
            if (MatchesString(TranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(TranToken);
            }
            SetExpandCpCode(expand, ExpandKey);
            SetQueryFkCpCode(expand, ExpandKey);

            Head hdXml = new Head();
            SetHeadChannelId(hdXml, serviceCode);
            // Entry 602 selects the transaction id for this download request.
            SetHeadTranId(hdXml, LookupString(602));
            SetHeadTranSwCode(hdXml, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(hdXml, TranToken);
            SetHeadTranSeq(hdXml, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(hdXml, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnInfo, "");
            SetRtnStatusMsg(rtnInfo, "");
            SetHeadRtnStatusInfo(hdXml, rtnInfo);
            RtnDataInfo rtnData = new RtnDataInfo();
            SetPageNum(rtnData, "");
            SetPageTotalNum(rtnData, "");
            SetHeadRtnDataInfo(hdXml, rtnData);
            SetHeadExpand(hdXml, expand);

            ServiceBody bodyXml = new ServiceBody();
            SetBodyHead(bodyXml, hdXml);
            SetServiceBodyBody(bodyXml, new Body());
            ServiceEntity SeXml = new ServiceEntity();
            SetServiceEntityService(SeXml, bodyXml);

            string StrSeXml = (string)SerializeToJson(SeXml);
            string RtnJsonStr = InvokeWebService(StrSeXml);
            // The reply is returned as parsed, with no status check here, so interpreting it is
            // left to the caller.
            return (JObject)ParseJsonObject(RtnJsonStr);
            #endregion
        }
        #endregion

        #region 新增业务内任职复核查询业务
        //任职复核查询业务

        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FP_Exist_Query(FpExistExpand expand)
        {
            #region 任职复核查询的查询业务
            InitSoapHeader();
            string TranToken = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(TranToken))
            {
                return null;
            }
            if (MatchesString(TranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(TranToken);
            }
            // Only the expand code is set here, not the query code.
            SetExpandCpCode(expand, ExpandKey);
            // CheckFpExist is applied to each TABLE entry in order before the Head is built, so
            // any change it makes to the entries is carried in the request.
            expand.TABLE.ForEach(CheckFpExist);

            Head hdXml = new Head();
            SetHeadChannelId(hdXml, serviceCode);
            // Entry 624 supplies this call's transaction id.
            SetHeadTranId(hdXml, LookupString(624));
            SetHeadTranSwCode(hdXml, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(hdXml, TranToken);
            SetHeadTranSeq(hdXml, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(hdXml, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnInfo, "");
            SetRtnStatusMsg(rtnInfo, "");
            SetHeadRtnStatusInfo(hdXml, rtnInfo);
            RtnDataInfo rtnData = new RtnDataInfo();
            SetPageNum(rtnData, "");
            SetPageTotalNum(rtnData, "");
            SetHeadRtnDataInfo(hdXml, rtnData);
            SetHeadExpand(hdXml, expand);

            ServiceBody bodyXml = new ServiceBody();
            SetBodyHead(bodyXml, hdXml);
            SetServiceBodyBody(bodyXml, new Body());
            ServiceEntity SeXml = new ServiceEntity();
            SetServiceEntityService(SeXml, bodyXml);

            string StrSeXml = (string)SerializeToJson(SeXml);
            string RtnJsonStr = InvokeWebService(StrSeXml);
            return (JObject)ParseJsonObject(RtnJsonStr);
            #endregion
        }
        #endregion

        #region TSYS相关接口

        //异常监测底稿查询
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject TSYS_SEL(QueryExpand expand)
        {
            #region TSYS底稿查询的查询业务
            InitSoapHeader();
            string TranToken = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(TranToken))
            {
                return null;
            }
            if (MatchesString(TranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(TranToken);
            }
            // TSYS_SEL takes a plain QueryExpand and sets only its expand code, with no per-entry
            // pass.
            SetExpandCpCode(expand, ExpandKey);

            Head hdXml = new Head();
            SetHeadChannelId(hdXml, serviceCode);
            // Entry 676 selects the transaction id for this query.
            SetHeadTranId(hdXml, LookupString(676));
            SetHeadTranSwCode(hdXml, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(hdXml, TranToken);
            SetHeadTranSeq(hdXml, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(hdXml, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnInfo, "");
            SetRtnStatusMsg(rtnInfo, "");
            SetHeadRtnStatusInfo(hdXml, rtnInfo);
            RtnDataInfo rtnData = new RtnDataInfo();
            SetPageNum(rtnData, "");
            SetPageTotalNum(rtnData, "");
            SetHeadRtnDataInfo(hdXml, rtnData);
            SetHeadExpand(hdXml, expand);

            ServiceBody bodyXml = new ServiceBody();
            SetBodyHead(bodyXml, hdXml);
            SetServiceBodyBody(bodyXml, new Body());
            ServiceEntity SeXml = new ServiceEntity();
            SetServiceEntityService(SeXml, bodyXml);

            string StrSeXml = (string)SerializeToJson(SeXml);
            string RtnJsonStr = InvokeWebService(StrSeXml);
            return (JObject)ParseJsonObject(RtnJsonStr);
            #endregion
        }


        //TSYS上传
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject TSYS_UP(TSYSUploadExpand expand)
        {
            #region TSYS底稿上传的业务
            InitSoapHeader();
            string TranToken = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(TranToken))
            {
                return null;
            }
            if (MatchesString(TranToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(TranToken);
            }
            // The upload follows the same flow; its TSYSUploadExpand receives only the expand code
            // and travels in the Head like the query expands.
            SetExpandCpCode(expand, ExpandKey);

            Head hdXml = new Head();
            SetHeadChannelId(hdXml, serviceCode);
            // Entry 658 selects the transaction id for the upload.
            SetHeadTranId(hdXml, LookupString(658));
            SetHeadTranSwCode(hdXml, GlobalSystemParam.TheAreaCode);
            SetHeadTranToken(hdXml, TranToken);
            SetHeadTranSeq(hdXml, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(hdXml, GetCurrentTime().ToString((string)LookupString(358)));
            RtnStatusInfo rtnInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnInfo, "");
            SetRtnStatusMsg(rtnInfo, "");
            SetHeadRtnStatusInfo(hdXml, rtnInfo);
            RtnDataInfo rtnData = new RtnDataInfo();
            SetPageNum(rtnData, "");
            SetPageTotalNum(rtnData, "");
            SetHeadRtnDataInfo(hdXml, rtnData);
            SetHeadExpand(hdXml, expand);

            ServiceBody bodyXml = new ServiceBody();
            SetBodyHead(bodyXml, hdXml);
            SetServiceBodyBody(bodyXml, new Body());
            ServiceEntity SeXml = new ServiceEntity();
            SetServiceEntityService(SeXml, bodyXml);

            string StrSeXml = (string)SerializeToJson(SeXml);
            string RtnJsonStr = InvokeWebService(StrSeXml);
            // As in the other methods, the parsed reply is returned unchanged, and the caller is
            // left to read its status.
            return (JObject)ParseJsonObject(RtnJsonStr);
            #endregion
        }
        #endregion
    }
}
