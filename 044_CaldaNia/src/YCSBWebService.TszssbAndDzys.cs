/*
 * Five public methods send a request to a remote web service and return its reply as a JObject.
 * Each runs the same steps in the same order: InitSoapHeader, then GET_TRAN_TOKEN, then
 * SetExpandCpCode on the caller's expand object. It then builds a Head with channel, transaction
 * id, area code, token, a GUID sequence and the current time, and wraps the Head in a ServiceBody
 * inside a ServiceEntity. That entity is serialized to JSON and passed to InvokeWebService. The
 * methods differ only in the expand type they accept and in the LookupString index used for the
 * transaction id. All of them read the shared fields serviceCode and ExpandKey.
 */
#pragma warning disable 1591

namespace CaldaNia
{
    using Entities.YCSBEntities;
    using Entities.EVBEVELEntities;
    using Newtonsoft.Json.Linq;
    using System.Runtime.CompilerServices;
    using System.Web.Services;
    using System.Xml.Serialization;
    
    /// <summary>
    /// 业务处理类
    /// </summary>
    public partial class YCSBWebService
    {
        /// <summary>
        /// 发送当前时间内的地税稽查信息
        /// </summary>
        /// <param name="expand">发送条件</param>
        /// <returns>发送结果</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public JObject TSYS_DOWN(QueryExpand expand)
        {
			string token = null;

            #region ("初始化要返回的源数据")
			Head retnHead = null;
            ServiceBody retnBody = null;
			#endregion
            ServiceEntity obj = null;
            string str = null;
            string text = null;
            ServiceBody objBody = null;
            ServiceEntity serviceEntity = null;

			// Every method here calls InitSoapHeader before asking for a token and before building
			// any request.
			InitSoapHeader();

			#region ("认证调用方合法性")
			token = GET_TRAN_TOKEN();
			// A null or empty token ends the call with a null result and no request, so callers
			// must handle null as well as an error object.
			if (IsNullOrEmptyString(token))
			{
				return null;
			}
			else if (ContainsString(token, LookupString(390)))
			{
				#region ("返回报错信息")
				// A token containing the LookupString(390) text is not sent on. It is parsed as
				// JSON and returned as the result, so the caller gets it in the same JObject shape
				// as a normal reply. If the text parses to something other than a JSON object, the
				// cast throws.
				return (JObject)ParseJsonObject(token);
				#endregion
			}
			#endregion

			#region ("记录服务端传入值")
			// ExpandKey is set on the caller's expand object before that object is attached to the
			// head below, so the value travels in the serialized request.
			SetExpandCpCode(expand, ExpandKey);
			#endregion

			Head head4 = new Head();
			SetHeadChannelId(head4, serviceCode);
			// The transaction id comes from LookupString(696). It is the only head field whose
			// source differs between these methods, and in the other methods the indexes are 718,
			// 740, 764 and 782.
			SetHeadTranId(head4, LookupString(696));
			SetHeadTranSwCode(head4, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
			SetHeadToken(head4, token);
			// A new GUID, formatted with LookupString(352), gives every call its own sequence
			// value, even when all other fields match an earlier call.
			SetHeadTranSeq(head4, CreateGuid().ToString((string)LookupString(352)));
			// The date is taken once, while the head is built, so it records when the request was
			// assembled, not when it was sent.
			SetHeadTranDate(head4, GetCurrentTime().ToString((string)LookupString(358)));

			RtnStatusInfo status2 = new RtnStatusInfo();
			// The outgoing head carries status code and message as empty strings, not null, so
			// both fields are present in the JSON.
			SetRtnStatusCode(status2, "");
			SetRtnStatusMsg(status2, "");
			SetHeadRtnStatusInfo(head4, status2);

			RtnDataInfo status = new RtnDataInfo();
			// Page number and page total are likewise sent as empty strings.
			SetPageNum(status, "");
			SetPageTotalNum(status, "");
			SetHeadRtnDataInfo(head4, status);

			retnHead = head4;
			// The expand object is attached last, after every other head field has been set.
			SetHeadExpand(retnHead, expand);

			objBody = new ServiceBody();
			SetBodyHead(objBody, retnHead);
			// The body is an empty Body, so all request data sent by this method is in the head.
			SetServiceBodyBody(objBody, new Body());
			retnBody = objBody;

			serviceEntity = new ServiceEntity();
			SetServiceEntityService(serviceEntity, retnBody);
			obj = serviceEntity;

			// The whole ServiceEntity, with the head nested inside it, becomes the JSON text that
			// InvokeWebService receives.
			text = (string)SerializeToJson(obj);
			str = InvokeWebService(text);
			// The reply is parsed and returned without checking its status fields, so reading the
			// returned status info is left to the caller. A reply that is not a JSON object makes
			// the cast throw.
			return (JObject)ParseJsonObject(str);
        }

        /// <summary>
        /// 增量上传地税稽查信息
        /// </summary>
        /// <param name="expand">发送条件</param>
        /// <returns>发送结果</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public JObject TSZSSB_UP(TSZSUploadExpand expand)
        {
			string token = null;

            #region ("初始化要返回的源数据")
			Head retnHead = null;
            ServiceBody retnBody = null;
			#endregion
            ServiceEntity obj = null;
            string str = null;
            string text = null;
            ServiceBody objBody = null;
            ServiceEntity serviceEntity = null;

			InitSoapHeader();

			#region ("认证调用方合法性")
			// The token check is the same as in TSYS_DOWN: null on an empty token, and the parsed
			// token on the error marker.
			token = GET_TRAN_TOKEN();
			if (IsNullOrEmptyString(token))
			{
				return null;
			}
			else if (ContainsString(token, LookupString(390)))
			{
				#region ("返回报错信息")
				return (JObject)ParseJsonObject(token);
				#endregion
			}
			#endregion

			#region ("记录服务端传入值")
			// As in TSYS_DOWN, the expand object is stamped with ExpandKey before it goes into the
			// head.
			SetExpandCpCode(expand, ExpandKey);
			#endregion

			Head head4 = new Head();
			SetHeadChannelId(head4, serviceCode);
			// The transaction id uses index 718. The rest of the head is built exactly as in
			// TSYS_DOWN.
			SetHeadTranId(head4, LookupString(718));
			SetHeadTranSwCode(head4, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
			SetHeadToken(head4, token);
			SetHeadTranSeq(head4, CreateGuid().ToString((string)LookupString(352)));
			SetHeadTranDate(head4, GetCurrentTime().ToString((string)LookupString(358)));

			RtnStatusInfo status2 = new RtnStatusInfo();
			SetRtnStatusCode(status2, "");
			SetRtnStatusMsg(status2, "");
			SetHeadRtnStatusInfo(head4, status2);

			RtnDataInfo status = new RtnDataInfo();
			SetPageNum(status, "");
			SetPageTotalNum(status, "");
			SetHeadRtnDataInfo(head4, status);

			retnHead = head4;
			SetHeadExpand(retnHead, expand);

			objBody = new ServiceBody();
			SetBodyHead(objBody, retnHead);
			SetServiceBodyBody(objBody, new Body());
			retnBody = objBody;

			serviceEntity = new ServiceEntity();
			SetServiceEntityService(serviceEntity, retnBody);
			obj = serviceEntity;

			text = (string)SerializeToJson(obj);
			str = InvokeWebService(text);
			// The parsed reply is returned unchecked, like the other methods.
			return (JObject)ParseJsonObject(str);
        }

        /// <summary>
        /// 查询当前时间之后的地税稽查信息
        /// </summary>
        /// <param name="expand">查询条件</param>
        /// <returns>查询结果</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public JObject TSZSSB_SEL(QueryExpand expand)
        {
			string token = null;

            #region ("初始化要返回的源数据")
			Head retnHead = null;
            ServiceBody retnBody = null;
			#endregion
            ServiceEntity obj = null;
            string str = null;
            string text = null;
            ServiceBody objBody = null;
            ServiceEntity serviceEntity = null;

			InitSoapHeader();

			#region ("认证调用方合法性")
			// A null or empty token gives null; a token containing the LookupString(390) text is
			// parsed and returned as the error.
			token = GET_TRAN_TOKEN();
			if (IsNullOrEmptyString(token))
			{
				return null;
			}
			else if (ContainsString(token, LookupString(390)))
			{
				#region ("返回报错信息")
				return (JObject)ParseJsonObject(token);
				#endregion
			}
			#endregion

			#region ("记录服务端传入值")
			SetExpandCpCode(expand, ExpandKey);
			#endregion

			Head head4 = new Head();
			SetHeadChannelId(head4, serviceCode);
			// The transaction id uses index 740, and the head takes the same QueryExpand type as
			// TSYS_DOWN.
			SetHeadTranId(head4, LookupString(740));
			SetHeadTranSwCode(head4, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
			SetHeadToken(head4, token);
			SetHeadTranSeq(head4, CreateGuid().ToString((string)LookupString(352)));
			SetHeadTranDate(head4, GetCurrentTime().ToString((string)LookupString(358)));

			RtnStatusInfo status2 = new RtnStatusInfo();
			SetRtnStatusCode(status2, "");
			SetRtnStatusMsg(status2, "");
			SetHeadRtnStatusInfo(head4, status2);

			RtnDataInfo status = new RtnDataInfo();
			SetPageNum(status, "");
			SetPageTotalNum(status, "");
			SetHeadRtnDataInfo(head4, status);

			retnHead = head4;
			SetHeadExpand(retnHead, expand);

			objBody = new ServiceBody();
			SetBodyHead(objBody, retnHead);
			SetServiceBodyBody(objBody, new Body());
			retnBody = objBody;

			serviceEntity = new ServiceEntity();
			SetServiceEntityService(serviceEntity, retnBody);
			obj = serviceEntity;

			text = (string)SerializeToJson(obj);
			str = InvokeWebService(text);
			// The reply is parsed and returned as the query result without further checks.
			return (JObject)ParseJsonObject(str);
        }
    
        /// <summary>
		/// 发送当前时间内的第三方电子印刷品监控信息
        /// </summary>
        /// <param name="expand">发送条件</param>
        /// <returns>发送结果</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public JObject DZYS_UP(DZYSUploadExpand expand)
        {
			string token = null;

            #region ("初始化要返回的源数据")
			Head retnHead = null;
            ServiceBody retnBody = null;
			#endregion
            ServiceEntity obj = null;
            string str = null;
            string text = null;
            ServiceBody objBody = null;
            ServiceEntity serviceEntity = null;

			InitSoapHeader();

			#region ("认证调用方合法性")
			// The token is handled the same way here: null on empty, the parsed token on the error
			// marker.
			token = GET_TRAN_TOKEN();
			if (IsNullOrEmptyString(token))
			{
				return null;
			}
			else if (ContainsString(token, LookupString(390)))
			{
				#region ("返回报错信息")
				return (JObject)ParseJsonObject(token);
				#endregion
			}
			#endregion

			#region ("记录服务端传入值")
			SetExpandCpCode(expand, ExpandKey);
			#endregion

			Head head4 = new Head();
			SetHeadChannelId(head4, serviceCode);
			// The transaction id uses index 764, with a DZYSUploadExpand attached to the head.
			SetHeadTranId(head4, LookupString(764));
			SetHeadTranSwCode(head4, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
			SetHeadToken(head4, token);
			SetHeadTranSeq(head4, CreateGuid().ToString((string)LookupString(352)));
			SetHeadTranDate(head4, GetCurrentTime().ToString((string)LookupString(358)));

			RtnStatusInfo status2 = new RtnStatusInfo();
			SetRtnStatusCode(status2, "");
			SetRtnStatusMsg(status2, "");
			SetHeadRtnStatusInfo(head4, status2);

			RtnDataInfo status = new RtnDataInfo();
			SetPageNum(status, "");
			SetPageTotalNum(status, "");
			SetHeadRtnDataInfo(head4, status);

			retnHead = head4;
			SetHeadExpand(retnHead, expand);

			objBody = new ServiceBody();
			SetBodyHead(objBody, retnHead);
			SetServiceBodyBody(objBody, new Body());
			retnBody = objBody;

			serviceEntity = new ServiceEntity();
			SetServiceEntityService(serviceEntity, retnBody);
			obj = serviceEntity;

			text = (string)SerializeToJson(obj);
			str = InvokeWebService(text);
			// The reply is parsed and returned unchecked.
			return (JObject)ParseJsonObject(str);
        }

        /// <summary>
		/// 查询当前时间之后的第三方电子印刷品监控信息
        /// </summary>
        /// <param name="expand">查询条件</param>
        /// <returns>查询结果</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public JObject DZYS_SEL(QueryExpand expand)
        {
			string token = null;

            #region ("初始化要返回的源数据")
			Head retnHead = null;
            ServiceBody retnBody = null;
			#endregion
            ServiceEntity obj = null;
            string str = null;
            string text = null;
            ServiceBody objBody = null;
            ServiceEntity serviceEntity = null;

			InitSoapHeader();

			#region ("认证调用方合法性")
			// The token checks here are the same as in the other four methods.
			token = GET_TRAN_TOKEN();
			if (IsNullOrEmptyString(token))
			{
				return null;
			}
			else if (ContainsString(token, LookupString(390)))
			{
				#region ("返回报错信息")
				return (JObject)ParseJsonObject(token);
				#endregion
			}
			#endregion

			#region ("记录服务端传入值")
			SetExpandCpCode(expand, ExpandKey);
			#endregion

			Head head4 = new Head();
			SetHeadChannelId(head4, serviceCode);
			// The transaction id uses index 782. Apart from that the head matches DZYS_UP, which
			// takes a DZYSUploadExpand instead of a QueryExpand.
			SetHeadTranId(head4, LookupString(782));
			SetHeadTranSwCode(head4, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
			SetHeadToken(head4, token);
			SetHeadTranSeq(head4, CreateGuid().ToString((string)LookupString(352)));
			SetHeadTranDate(head4, GetCurrentTime().ToString((string)LookupString(358)));

			RtnStatusInfo status2 = new RtnStatusInfo();
			SetRtnStatusCode(status2, "");
			SetRtnStatusMsg(status2, "");
			SetHeadRtnStatusInfo(head4, status2);

			RtnDataInfo status = new RtnDataInfo();
			SetPageNum(status, "");
			SetPageTotalNum(status, "");
			SetHeadRtnDataInfo(head4, status);

			retnHead = head4;
			SetHeadExpand(retnHead, expand);

			objBody = new ServiceBody();
			SetBodyHead(objBody, retnHead);
			SetServiceBodyBody(objBody, new Body());
			retnBody = objBody;

			serviceEntity = new ServiceEntity();
			SetServiceEntityService(serviceEntity, retnBody);
			obj = serviceEntity;

			text = (string)SerializeToJson(obj);
			str = InvokeWebService(text);
			// The reply is parsed and returned as the query result.
			return (JObject)ParseJsonObject(str);
        }
    }
}
