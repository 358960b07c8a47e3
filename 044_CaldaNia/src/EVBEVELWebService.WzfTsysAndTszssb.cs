/*
 * Five methods each send one request to a remote service and return the parsed JSON reply. All
 * five follow the same path. They prepare the SOAP header and get a transaction token, then stop
 * early if the token is empty or contains a marker string. Otherwise they stamp the caller's
 * expand object with ExpandKey and build a Head holding the channel, transaction code, area code,
 * token, a new GUID sequence and the current time. The Head is wrapped in a ServiceBody and a
 * ServiceEntity, serialized and passed to InvokeWebService. The methods differ only in the expand
 * type they accept and the transaction code looked up for the head.
 */
using Newtonsoft.Json;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;
using CaldaNia;
using Entities.EVBEVELEntities;
using System.Web;


namespace CaldaNia
{
    public partial class YCSBWebService
    {
        /// <summary>
        /// 发送信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSYS_UP(Entities.YCSBEntities.TSYSUploadExpand expand)
        {
            // Each local pair (head1 and head, sv and sb, se and svi) ends up holding the same
            // built object, so reading either name gives the same value.
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.ServiceBody sb; Entities.EVBEVELEntities.ServiceEntity se;
            string xmlBody; string strRespone;
            Entities.EVBEVELEntities.Head head1;
            Entities.EVBEVELEntities.ServiceBody sv; Entities.EVBEVELEntities.ServiceEntity svi;
            // InitSoapHeader is called before the token request in every method, so the header
            // state exists before GET_TRAN_TOKEN runs.
            InitSoapHeader();
            string userTokenByLogin = GET_TRAN_TOKEN();
            // A null or empty token returns null without sending anything, so callers must treat
            // null as "no request made" rather than as an empty reply.
            if (IsNullOrEmptyString(userTokenByLogin))
            {
                return null;
            }
            // If the token text contains the looked-up marker, it is treated as a JSON reply
            // instead of a token and is returned parsed as-is; no envelope is built or sent in
            // that case.
            if (ContainsString(userTokenByLogin, LookupString(390)))
            {
                return (JObject)ParseJsonObject(userTokenByLogin);
            }
            // ExpandKey is applied to the caller's own expand object here, before that object is
            // attached to the head further down.
            SetExpandCpCode(expand, ExpandKey);
            head1 = new Entities.EVBEVELEntities.Head();
            // The channel id comes from the serviceCode member, so every method in this class
            // reports the same channel.
            SetHeadChannelId(head1, serviceCode);
            // This transaction code is the only field that tells the remote service which
            // operation is wanted; each method looks up a different one.
            SetHeadTranId(head1, LookupString(1572));
            // The area code is read from the global system parameters at call time, so a change
            // there affects the next request.
            SetHeadTranSwCode(head1, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadToken(head1, userTokenByLogin);
            // A fresh GUID is made for each call, so two requests never share a sequence value
            // even when sent in the same instant; the looked-up string is its format specifier.
            SetHeadTranSeq(head1, CreateGuid().ToString((string)LookupString(352)));
            // The request date is the time of this call, formatted with the looked-up format
            // string.
            SetHeadTranDate(head1, GetCurrentTime().ToString((string)LookupString(358)));
            // The outgoing head always carries a status block with an empty code and a fixed
            // message text, the same in all five methods.
            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "token验证错误");
            SetHeadRtnStatusInfo(head1, statusInfo);
            // The paging fields are sent as empty strings; none of these methods sets a page
            // number.
            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head1, dataInfo);
            head = head1;
            // The expand object is attached only after every other head field is set, and it
            // carries the operation-specific payload.
            SetHeadExpand(head, expand);
            // The nesting is ServiceEntity, then ServiceBody, then Head plus an empty Body, and
            // the whole envelope travels in the head.
            sv = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(sv, head);
            SetServiceBodyBody(sv, new Entities.EVBEVELEntities.Body());
            sb = sv;
            se = new ServiceEntity();
            SetServiceEntityService(se, sb);
            svi = se;
            // The string from SerializeToJson is the exact payload sent, whatever the variable
            // name suggests.
            xmlBody = (string)SerializeToJson(svi);
            // InvokeWebService returns the raw reply text, and that text is parsed on the next
            // line.
            strRespone = InvokeWebService(xmlBody);
            // The reply is parsed and cast to JObject without checking its status fields;
            // interpreting success or failure is left to the caller.
            return (JObject)ParseJsonObject(strRespone);
        }

        /// <summary>
        /// 拉取指令
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSYS_SEL(Entities.YCSBEntities.QueryExpand expand)
        {
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.ServiceBody sb; Entities.EVBEVELEntities.ServiceEntity se;
            string xmlBody; string strRespone;
            Entities.EVBEVELEntities.Head head1;
            Entities.EVBEVELEntities.ServiceBody sv; Entities.EVBEVELEntities.ServiceEntity svi;
            // Same order as the upload method: header, then token, then the early returns.
            InitSoapHeader();
            string userTokenByLogin = GET_TRAN_TOKEN();
            // Null here again means the token could not be obtained and nothing was sent.
            if (IsNullOrEmptyString(userTokenByLogin))
            {
                return null;
            }
            // The marker check uses the same looked-up string as every other method in this class.
            if (ContainsString(userTokenByLogin, LookupString(390)))
            {
                return (JObject)ParseJsonObject(userTokenByLogin);
            }
            // The query expand is stamped with ExpandKey just as the upload expand is.
            SetExpandCpCode(expand, ExpandKey);
            head1 = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head1, serviceCode);
            // This transaction code selects the query operation; the envelope is otherwise the
            // same as WZFTSYS_UP.
            SetHeadTranId(head1, LookupString(1596));
            SetHeadTranSwCode(head1, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadToken(head1, userTokenByLogin);
            SetHeadTranSeq(head1, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head1, GetCurrentTime().ToString((string)LookupString(358)));
            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "token验证错误");
            SetHeadRtnStatusInfo(head1, statusInfo);
            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head1, dataInfo);
            head = head1;
            SetHeadExpand(head, expand);
            sv = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(sv, head);
            SetServiceBodyBody(sv, new Entities.EVBEVELEntities.Body());
            sb = sv;
            se = new ServiceEntity();
            SetServiceEntityService(se, sb);
            svi = se;
            // The serialized envelope differs from the upload request only in the transaction code
            // and the expand contents.
            xmlBody = (string)SerializeToJson(svi);
            strRespone = InvokeWebService(xmlBody);
            return (JObject)ParseJsonObject(strRespone);
        }

        /// <summary>
        /// 反馈接收结果
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSYS_DOWN(Entities.YCSBEntities.QueryExpand expand)
        {
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.ServiceBody sb; Entities.EVBEVELEntities.ServiceEntity se;
            string xmlBody; string strRespone;
            Entities.EVBEVELEntities.Head head1;
            Entities.EVBEVELEntities.ServiceBody sv; Entities.EVBEVELEntities.ServiceEntity svi;
            // This feedback call repeats the header and token steps because each method fetches
            // its own token rather than sharing one.
            InitSoapHeader();
            string userTokenByLogin = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(userTokenByLogin))
            {
                return null;
            }
            if (ContainsString(userTokenByLogin, LookupString(390)))
            {
                return (JObject)ParseJsonObject(userTokenByLogin);
            }
            SetExpandCpCode(expand, ExpandKey);
            head1 = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head1, serviceCode);
            // This transaction code marks the request as the feedback step for received data.
            SetHeadTranId(head1, LookupString(1622));
            SetHeadTranSwCode(head1, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadToken(head1, userTokenByLogin);
            SetHeadTranSeq(head1, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head1, GetCurrentTime().ToString((string)LookupString(358)));
            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "token验证错误");
            SetHeadRtnStatusInfo(head1, statusInfo);
            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head1, dataInfo);
            head = head1;
            SetHeadExpand(head, expand);
            sv = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(sv, head);
            SetServiceBodyBody(sv, new Entities.EVBEVELEntities.Body());
            sb = sv;
            se = new ServiceEntity();
            SetServiceEntityService(se, sb);
            svi = se;
            xmlBody = (string)SerializeToJson(svi);
            // The raw reply is passed straight to the parser with no check for empty text.
            strRespone = InvokeWebService(xmlBody);
            return (JObject)ParseJsonObject(strRespone);
        }

        /// <summary>
        /// 装卸上报
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSZSSB_UP(Entities.YCSBEntities.TSZSUploadExpand expand)
        {
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.ServiceBody sb; Entities.EVBEVELEntities.ServiceEntity se;
            string xmlBody; string strRespone;
            Entities.EVBEVELEntities.Head head1;
            Entities.EVBEVELEntities.ServiceBody sv; Entities.EVBEVELEntities.ServiceEntity svi;
            // This loading and unloading report follows the same token handling as the other
            // methods.
            InitSoapHeader();
            string userTokenByLogin = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(userTokenByLogin))
            {
                return null;
            }
            if (ContainsString(userTokenByLogin, LookupString(390)))
            {
                return (JObject)ParseJsonObject(userTokenByLogin);
            }
            // A TSZSUploadExpand is stamped with ExpandKey here, the same way as the other expand
            // types.
            SetExpandCpCode(expand, ExpandKey);
            head1 = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head1, serviceCode);
            // This is the report operation's transaction code, distinct from the TSYS upload code.
            SetHeadTranId(head1, LookupString(1650));
            SetHeadTranSwCode(head1, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadToken(head1, userTokenByLogin);
            SetHeadTranSeq(head1, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head1, GetCurrentTime().ToString((string)LookupString(358)));
            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "token验证错误");
            SetHeadRtnStatusInfo(head1, statusInfo);
            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head1, dataInfo);
            head = head1;
            SetHeadExpand(head, expand);
            sv = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(sv, head);
            SetServiceBodyBody(sv, new Entities.EVBEVELEntities.Body());
            sb = sv;
            se = new ServiceEntity();
            SetServiceEntityService(se, sb);
            svi = se;
            xmlBody = (string)SerializeToJson(svi);
            strRespone = InvokeWebService(xmlBody);
            return (JObject)ParseJsonObject(strRespone);
        }

        /// <summary>
        /// 拉取指令
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public JObject WZFTSZSSB_SEL(Entities.YCSBEntities.QueryExpand expand)
        {
            Entities.EVBEVELEntities.Head head;
            Entities.EVBEVELEntities.ServiceBody sb; Entities.EVBEVELEntities.ServiceEntity se;
            string xmlBody; string strRespone;
            Entities.EVBEVELEntities.Head head1;
            Entities.EVBEVELEntities.ServiceBody sv; Entities.EVBEVELEntities.ServiceEntity svi;
            // The second query method repeats the full setup rather than reusing the first.
            InitSoapHeader();
            string userTokenByLogin = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(userTokenByLogin))
            {
                return null;
            }
            // A token containing the marker returns that text parsed, so callers can receive a
            // token-step message instead of a query result.
            if (ContainsString(userTokenByLogin, LookupString(390)))
            {
                return (JObject)ParseJsonObject(userTokenByLogin);
            }
            SetExpandCpCode(expand, ExpandKey);
            head1 = new Entities.EVBEVELEntities.Head();
            SetHeadChannelId(head1, serviceCode);
            // This query uses its own transaction code, different from WZFTSYS_SEL, even though both
            // take a QueryExpand.
            SetHeadTranId(head1, LookupString(1678));
            // From here on, the envelope is built exactly as in the other four methods.
            SetHeadTranSwCode(head1, ETRIMP_Common.GlobalSystemParam.TheAreaCode);
            SetHeadToken(head1, userTokenByLogin);
            SetHeadTranSeq(head1, CreateGuid().ToString((string)LookupString(352)));
            SetHeadTranDate(head1, GetCurrentTime().ToString((string)LookupString(358)));
            Entities.EVBEVELEntities.RtnStatusInfo statusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
            SetRtnStatusCode(statusInfo, "");
            SetRtnStatusMsg(statusInfo, "token验证错误");
            SetHeadRtnStatusInfo(head1, statusInfo);
            Entities.EVBEVELEntities.RtnDataInfo dataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
            SetPageNum(dataInfo, "");
            SetPageTotalNum(dataInfo, "");
            SetHeadRtnDataInfo(head1, dataInfo);
            head = head1;
            SetHeadExpand(head, expand);
            sv = new Entities.EVBEVELEntities.ServiceBody();
            SetBodyHead(sv, head);
            SetServiceBodyBody(sv, new Entities.EVBEVELEntities.Body());
            sb = sv;
            se = new ServiceEntity();
            SetServiceEntityService(se, sb);
            svi = se;
            // The same serializer and invoker are used, so only the head contents identify this
            // request.
            xmlBody = (string)SerializeToJson(svi);
            strRespone = InvokeWebService(xmlBody);
            // The parsed reply is returned as it is; any paging or status data in it must be read
            // by the caller.
            return (JObject)ParseJsonObject(strRespone);
        }
    }
}
