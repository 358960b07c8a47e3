/*
 * Builds JSON request envelopes for a remote service, sends them with InvokeWebService and parses
 * the replies. GET_TRAN_TOKEN asks for a token and returns one of three things: the token, the raw
 * reply when the status code does not match, or null when required files are absent. Each query
 * method first obtains a token. It returns a reply as-is when the reply contains the text keyed
 * 390. Otherwise it sends a second envelope that carries the token and its own transaction id. All
 * requests share one structure: ServiceEntity wraps ServiceBody, which holds a Head and an empty
 * Body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_Common;

namespace CaldaNia
{
    /// <summary>
    /// 油车数据接口(部省对接接口服务)
    /// </summary>
    public partial class YCSBWebService
    {
        /// <summary>
        /// 获取Token值
        /// </summary>
        /// <param name="areaCode">地区ID</param>
        /// <param name="cpcode">企业编码</param>
        /// <returns>
        /// [out,Token,string,远程服务口令值]	
        /// 语法：string GET _ TRAN _ TOKEN(
        /// [i,areaCode,string,地区ID]
        /// [i,cpcode,string,企业编码]	
        /// );
        /// </returns>
        public string GET_TRAN_TOKEN(string areaCode, string cpcode)
        {
            // Stays empty when the reply succeeds but its array has no items, so callers can
            // receive "" rather than null.
            string retToken = "";
            // The token request is only attempted when both files exist under the application
            // domain's base directory; a missing file yields null before any network call.
            if (!FileExists(ConcatStrings(GetBaseDirectory(GetCurrentDomain()), LookupString(170))))
            {
                return null;
            }
            if (!FileExists(ConcatStrings(GetBaseDirectory(GetCurrentDomain()), LookupString(196))))
            {
                return null;
            }

            // The company code goes into the head's expand section, not the body.
            Expand expands = new Expand();
            SetExpandCpCode(expands, cpcode);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            SetHeadTranId(head, LookupString(320));
            SetHeadTranSwCode(head, areaCode);
            // The token field is sent empty because this request is the one that obtains a token.
            SetHeadToken(head, "");
            // A fresh GUID per call gives every request its own sequence value, formatted with the
            // pattern keyed 352.
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            // Status and paging sections are sent with empty strings; the reply fills the status
            // section.
            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expands);

            ServiceBody wtdbBody = new ServiceBody();
            SetBodyHead(wtdbBody, head);
            SetServiceBodyBody(wtdbBody, new Body());

            ServiceEntity serviceInfo = new ServiceEntity();
            SetServiceEntityService(serviceInfo, wtdbBody);

            string request = (string)SerializeToJson(serviceInfo);
            string response = InvokeWebService(request);

            // Each nesting level is reached by converting the value back to text and parsing it
            // again as a new JObject.
            var jo = (JObject)ParseJsonObject(response);
            jo = (JObject)ParseJsonObject(GetJsonValue(jo, LookupString(390)).ToString());
            var joReturn = (JObject)ParseJsonObject(GetJsonValue(jo, LookupString(408)).ToString());
            RtnStatusInfo retStatus = JsonConvert.DeserializeObject<RtnStatusInfo>(GetJsonValue(joReturn, LookupString(420)).ToString());
            // When the status code differs from the expected value, the whole raw reply is
            // returned in place of a token. Callers detect this because the reply text contains
            // the key used at the first parsing step.
            if (!IsSameString(GetRtnStatusCode(retStatus), LookupString(454)))
            {
                return response;
            }

            // This reads from the object found at key 390, not from joReturn, so the data section
            // is a sibling of the return section.
            jo = (JObject)ParseJsonObject(GetJsonValue(jo, LookupString(464)).ToString());
            var ja = (JArray)ParseJsonArray(GetJsonValue(jo, LookupString(476)).ToString());
            // Only the first array item supplies the token; an empty array leaves the result as
            // "".
            if (GetJsonCount(ja) > 0)
            {
                jo = (JObject)ParseJsonObject(GetJsonArrayItem(ja, 0).ToString());
                retToken = GetJsonValue(jo, LookupString(490)).ToString();
            }
            return retToken;
        }

        /// <summary>
        /// 从库存系统获取采购接卸计划数据
        /// </summary>
        /// <returns>
        /// [out,DBResult,JObject,返回查询结果]
        /// 语法：JObject RDXX_SEL(
        /// [i,areaCode,string,地区ID]
        /// [i,cpcode,string,企业编码]
        /// )
        /// </returns>
        public JObject RDXX_SEL(string areaCode, string cpcode)
        {
            // The header is set up before the token call so that the token request and the query
            // that follows use it.
            InitSoapHeader();
            string retToken = GET_TRAN_TOKEN(areaCode, cpcode);
            // A returned error reply contains the key-390 text, so it is parsed and passed back to
            // the caller unchanged.
            if (ContainsString(retToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(retToken);
            }

            Expand expand = new Expand();
            SetExpandCpCode(expand, cpcode);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            SetHeadTranId(head, LookupString(1410));
            SetHeadTranSwCode(head, areaCode);
            // The token obtained above authorizes this request; an empty token is still sent
            // as-is.
            SetHeadToken(head, retToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);

            ServiceBody svrbody3 = new ServiceBody();
            SetBodyHead(svrbody3, head);
            SetServiceBodyBody(svrbody3, new Body());

            ServiceEntity svr = new ServiceEntity();
            SetServiceEntityService(svr, svrbody3);

            string request = (string)SerializeToJson(svr);
            string response = InvokeWebService(request);
            // The reply is parsed but not checked, so error statuses reach the caller inside the
            // returned JObject.
            return (JObject)ParseJsonObject(response);
        }

        /// <summary>
        /// 委托（收油）单查询
        /// </summary>
        /// <returns>
        /// [out,DBResult,JObject,返回查询结果]
        /// 语法：JObject WZF_WMWTDB_BA_LIST(
        /// )
        /// </returns>
        public JObject WZF_WMWTDB_BA_LIST(WtdbBAQueryExpand expand)
        {
            InitSoapHeader();
            // Uses the GET_TRAN_TOKEN overload that takes no arguments, unlike RDXX_SEL.
            string retToken = GET_TRAN_TOKEN();
            // Both a null token (missing files) and an empty one (no array items) end here with
            // null.
            if (IsNullOrEmptyString(retToken))
            {
                return null;
            }
            if (ContainsString(retToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(retToken);
            }

            // Overwrites the company code on the caller's expand object, so the caller sees the
            // change after the call.
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            SetHeadTranId(head, LookupString(1454));
            // The area code comes from global parameters instead of an argument.
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(head, retToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            // The caller's query expand carries the filter fields into the head.
            SetHeadExpand(head, expand);

            ServiceBody wtdbBody = new ServiceBody();
            SetBodyHead(wtdbBody, head);
            SetServiceBodyBody(wtdbBody, new Body());

            ServiceEntity serviceInfo = new ServiceEntity();
            SetServiceEntityService(serviceInfo, wtdbBody);

            string request = (string)SerializeToJson(serviceInfo);
            string response = InvokeWebService(request);
            // As with RDXX_SEL, the parsed reply is returned without checking its status.
            return (JObject)ParseJsonObject(response);
        }


        /// <summary>
        /// 石油化工——商业采购委托单查询
        /// </summary>
        /// <returns>
        /// [out,DBResult,JObject,返回查询结果]
        /// 语法：JObject WZF_WM_SCWTDB_BA_LIST(
        /// )
        /// </returns>
        public JObject WZF_WM_SCWTDB_BA_LIST(WtdbBAQueryExpand expand)
        {
            // Same sequence as WZF_WMWTDB_BA_LIST; only the transaction id differs.
            InitSoapHeader();
            string retToken = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(retToken))
            {
                return null;
            }
            if (ContainsString(retToken, LookupString(390)))
            {
                return (JObject)ParseJsonObject(retToken);
            }

            // This also changes the caller's expand object in place.
            SetExpandCpCode(expand, ExpandKey);

            Head head = new Head();
            SetHeadChannelId(head, serviceCode);
            // The transaction id keyed 1508 selects this query on the remote side.
            SetHeadTranId(head, LookupString(1508));
            SetHeadTranSwCode(head, GlobalSystemParam.TheAreaCode);
            SetHeadToken(head, retToken);
            SetHeadTranSeq(head, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head, GetCurrentTime().ToString((string)LookupString(358)));

            RtnStatusInfo rtnStatusInfo = new RtnStatusInfo();
            SetRtnStatusCode(rtnStatusInfo, "");
            SetRtnStatusMsg(rtnStatusInfo, "");
            SetHeadRtnStatusInfo(head, rtnStatusInfo);

            RtnDataInfo rtnDataInfo = new RtnDataInfo();
            SetPageNum(rtnDataInfo, "");
            SetPageTotalNum(rtnDataInfo, "");
            SetHeadRtnDataInfo(head, rtnDataInfo);

            SetHeadExpand(head, expand);

            ServiceBody wtdbBody = new ServiceBody();
            SetBodyHead(wtdbBody, head);
            SetServiceBodyBody(wtdbBody, new Body());

            ServiceEntity serviceInfo = new ServiceEntity();
            SetServiceEntityService(serviceInfo, wtdbBody);

            string request = (string)SerializeToJson(serviceInfo);
            string response = InvokeWebService(request);
            // Returns the parsed reply unchecked; a reply that is not a JSON object fails at the
            // cast.
            return (JObject)ParseJsonObject(response);
        }
    }
}
