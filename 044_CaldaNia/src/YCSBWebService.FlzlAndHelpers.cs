/*
 * Builds and sends JSON service requests for four operations, plus small object-typed helpers for
 * reflection-style access to settings, SOAP header fields and string resources. Each public
 * operation first fetches a transaction token, then returns null or the raw token reply on the
 * early exits, or else wraps its expand object in a Head, ServiceBody and ServiceEntity chain,
 * serializes it, sends it and parses the reply. The static constructor sets up the shared
 * dataOperate, interfaceLibrary and Instance before any instance call can run. The four operations
 * differ only in their expand type and the transaction id resource index they use.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Services;
using Newtonsoft.Json;
using Guid = System.Guid;
using Method = System.Reflection.MethodBase;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using JObject = Newtonsoft.Json.Linq.JObject;
using Encoding = System.Text.Encoding;
using Common = ETRIMP_Common;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json.Linq;
using Entities;
using AppDomain = System.AppDomain;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        /// <summary>
        /// Runs once per AppDomain, before first use of the type. Warmup comes first, and Instance
        /// is created last, so the new instance sees dataOperate and interfaceLibrary already
        /// assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static YCSBWebService()
        {
            InitializeCore();
            dataOperate = new DataOperate();
            interfaceLibrary = new InterfaceClassLibrary();
            Instance = new YCSBWebService();
        }

        #region 征阅收批下载
        /// <summary>
        /// 征阅收批下载
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject ZYSP_DOWN(ZYSPQueryExpand expand)
        {
            // Called on every request, ahead of the token request.
            InitSoapHeader();
            // A fresh token is fetched per call; the same string later becomes the header's
            // TransactionToken.
            string responseString = GET_TRAN_TOKEN();
            // A null or empty token reply ends the call with null, and no service request is sent.
            if (IsNullOrEmptyString(responseString))
            {
                return null;
            }
            else if (TextContains(responseString, LookupString(390)))
            {
                // When the reply contains the string at resource index 390, it is parsed and
                // handed back as-is instead of being used as a token, so no service request is
                // made.
                return (JObject)ParseJsonObject(responseString);
            }
            else
            {
                // Stamps the shared ExpandKey onto the caller's expand object, which changes the
                // caller's instance before it is attached to the header.
                SetExpandCpCode(expand, ExpandKey);
                Entities.EVBEVELEntities.Head header = new Entities.EVBEVELEntities.Head();
                SetHeadChannelId(header, serviceCode);
                // The transaction id index is the only header value that differs between
                // operations: 2208 here, 2240, 2258 and 2278 in the others.
                SetHeadTranId(header, LookupString(2208));
                SetHeadTranSwCode(header, Common.GlobalSystemParam.TheAreaCode);
                SetHeadTransactionToken(header, responseString);
                // A new GUID per call gives every request its own sequence value, formatted with
                // the pattern at resource index 352.
                SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
                // The timestamp uses the format at resource index 358 and is taken at build time,
                // not at send time.
                SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
                Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
                // Status and paging fields go out as empty strings rather than null, so the
                // outbound header carries every field.
                SetRtnStatusCode(rtnStatusInfo, "");
                SetRtnStatusMsg(rtnStatusInfo, "");
                SetHeadReturnStatus(header, rtnStatusInfo);
                Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
                SetPageNum(rtnDataInfo, "");
                SetPageTotalNum(rtnDataInfo, "");
                SetHeadRtnDataInfo(header, rtnDataInfo);
                SetHeadExpand(header, expand);
                // The nesting is ServiceEntity, then ServiceBody, then Head plus an empty Body;
                // the expand object carries all operation data.
                Entities.EVBEVELEntities.ServiceBody ServiceBodyJson = new Entities.EVBEVELEntities.ServiceBody();
                SetBodyHead(ServiceBodyJson, header);
                SetServiceBodyBody(ServiceBodyJson, new Entities.EVBEVELEntities.Body());
                Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
                SetServiceEntityService(serviceEntity, ServiceBodyJson);
                // The serialized entity is sent as one string, and the reply is parsed; the cast
                // throws if the parsed result is not a JObject.
                string sjxx = (string)SerializeToJson(serviceEntity);
                string responseMsg = InvokeWebService(sjxx);
                return (JObject)ParseJsonObject(responseMsg);
            }
        }
        #endregion

        #region 附件/证件照更新
        /// <summary>
        /// 附件/证件照更新
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FLZL_UP(FlzlUploadExpand expand)
        {
            // Same token check, header build and send sequence as ZYSP_DOWN, for the upload expand
            // type.
            InitSoapHeader();
            string responseString = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(responseString))
            {
                return null;
            }
            else if (TextContains(responseString, LookupString(390)))
            {
                return (JObject)ParseJsonObject(responseString);
            }
            else
            {
                SetExpandCpCode(expand, ExpandKey);
                Entities.EVBEVELEntities.Head header = new Entities.EVBEVELEntities.Head();
                SetHeadChannelId(header, serviceCode);
                // Transaction id from resource index 2240.
                SetHeadTranId(header, LookupString(2240));
                SetHeadTranSwCode(header, Common.GlobalSystemParam.TheAreaCode);
                SetHeadTransactionToken(header, responseString);
                SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
                SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
                Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
                SetRtnStatusCode(rtnStatusInfo, "");
                SetRtnStatusMsg(rtnStatusInfo, "");
                SetHeadReturnStatus(header, rtnStatusInfo);
                Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
                SetPageNum(rtnDataInfo, "");
                SetPageTotalNum(rtnDataInfo, "");
                SetHeadRtnDataInfo(header, rtnDataInfo);
                SetHeadExpand(header, expand);
                Entities.EVBEVELEntities.ServiceBody ServiceBodyJson = new Entities.EVBEVELEntities.ServiceBody();
                SetBodyHead(ServiceBodyJson, header);
                SetServiceBodyBody(ServiceBodyJson, new Entities.EVBEVELEntities.Body());
                Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
                SetServiceEntityService(serviceEntity, ServiceBodyJson);
                string sjxx = (string)SerializeToJson(serviceEntity);
                // The reply is returned parsed, with no check of its status fields here.
                string responseMsg = InvokeWebService(sjxx);
                return (JObject)ParseJsonObject(responseMsg);
            }
        }
        #endregion

        #region 附件证照查询
        /// <summary>
        /// 附件证照查询
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FLZL_SEL(FlzlQueryExpand expand)
        {
            // Same sequence again, for the query expand type.
            InitSoapHeader();
            string responseString = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(responseString))
            {
                return null;
            }
            else if (TextContains(responseString, LookupString(390)))
            {
                return (JObject)ParseJsonObject(responseString);
            }
            else
            {
                SetExpandCpCode(expand, ExpandKey);
                Entities.EVBEVELEntities.Head header = new Entities.EVBEVELEntities.Head();
                SetHeadChannelId(header, serviceCode);
                // Transaction id from resource index 2258.
                SetHeadTranId(header, LookupString(2258));
                SetHeadTranSwCode(header, Common.GlobalSystemParam.TheAreaCode);
                SetHeadTransactionToken(header, responseString);
                SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
                SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
                Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
                SetRtnStatusCode(rtnStatusInfo, "");
                SetRtnStatusMsg(rtnStatusInfo, "");
                SetHeadReturnStatus(header, rtnStatusInfo);
                Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
                SetPageNum(rtnDataInfo, "");
                SetPageTotalNum(rtnDataInfo, "");
                SetHeadRtnDataInfo(header, rtnDataInfo);
                SetHeadExpand(header, expand);
                Entities.EVBEVELEntities.ServiceBody ServiceBodyJson = new Entities.EVBEVELEntities.ServiceBody();
                SetBodyHead(ServiceBodyJson, header);
                SetServiceBodyBody(ServiceBodyJson, new Entities.EVBEVELEntities.Body());
                Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
                SetServiceEntityService(serviceEntity, ServiceBodyJson);
                string sjxx = (string)SerializeToJson(serviceEntity);
                string responseMsg = InvokeWebService(sjxx);
                return (JObject)ParseJsonObject(responseMsg);
            }
        }
        #endregion

        #region 附件证照下载 
        /// <summary>
        /// 附件证照下载
        /// </summary>
        /// <param name="expand"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject FLZL_DOWN(FlzlDownloadExpand expand)
        {
            // Same sequence again, for the download expand type.
            InitSoapHeader();
            string responseString = GET_TRAN_TOKEN();
            if (IsNullOrEmptyString(responseString))
            {
                return null;
            }
            else if (TextContains(responseString, LookupString(390)))
            {
                return (JObject)ParseJsonObject(responseString);
            }
            else
            {
                SetExpandCpCode(expand, ExpandKey);
                Entities.EVBEVELEntities.Head header = new Entities.EVBEVELEntities.Head();
                SetHeadChannelId(header, serviceCode);
                // Transaction id from resource index 2278.
                SetHeadTranId(header, LookupString(2278));
                SetHeadTranSwCode(header, Common.GlobalSystemParam.TheAreaCode);
                SetHeadTransactionToken(header, responseString);
                SetHeadTranSeq(header, CreateGuid().ToString((string)LookupString(352)));
                SetHeadTranDate(header, GetCurrentTime().ToString((string)LookupString(358)));
                Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = new Entities.EVBEVELEntities.RtnStatusInfo();
                SetRtnStatusCode(rtnStatusInfo, "");
                SetRtnStatusMsg(rtnStatusInfo, "");
                SetHeadReturnStatus(header, rtnStatusInfo);
                Entities.EVBEVELEntities.RtnDataInfo rtnDataInfo = new Entities.EVBEVELEntities.RtnDataInfo();
                SetPageNum(rtnDataInfo, "");
                SetPageTotalNum(rtnDataInfo, "");
                SetHeadRtnDataInfo(header, rtnDataInfo);
                SetHeadExpand(header, expand);
                Entities.EVBEVELEntities.ServiceBody ServiceBodyJson = new Entities.EVBEVELEntities.ServiceBody();
                SetBodyHead(ServiceBodyJson, header);
                SetServiceBodyBody(ServiceBodyJson, new Entities.EVBEVELEntities.Body());
                Entities.EVBEVELEntities.ServiceEntity serviceEntity = new Entities.EVBEVELEntities.ServiceEntity();
                SetServiceEntityService(serviceEntity, ServiceBodyJson);
                string sjxx = (string)SerializeToJson(serviceEntity);
                string responseMsg = InvokeWebService(sjxx);
                return (JObject)ParseJsonObject(responseMsg);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Only stamps ExpandKey onto the object; no lookup or result follows in this body.
        /// </summary>
        private void CheckFpExist(FpExist e)
        {
            SetExpandCpCode(e, ExpandKey);
        }

        /// <summary>
        /// Same as CheckFpExist, for BgdExist.
        /// </summary>
        private void CheckBgdExist(BgdExist e)
        {
            SetExpandCpCode(e, ExpandKey);
        }

        /// <summary>
        /// Same as CheckFpExist, for DlzmExist.
        /// </summary>
        private void CheckDlzmExist(DlzmExist e)
        {
            SetExpandCpCode(e, ExpandKey);
        }

        /// <summary>
        /// Called from the static constructor before any other static field is assigned, so the
        /// warmup runs ahead of DataOperate and InterfaceClassLibrary construction.
        /// </summary>
        internal static void InitializeCore()
        {
            Bootstrap.Bootstrapper.Warmup();
        }

        /// <summary>
        /// Returns the domain as object; callers pass it on to GetSetupInformation.
        /// </summary>
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the argument is not an AppDomain.
        /// </summary>
        internal static object GetSetupInformation(object domain)
        {
            return ((AppDomain)domain).SetupInformation;
        }

        /// <summary>
        /// Typically chained after GetSetupInformation; returns the application base directory
        /// string as object.
        /// </summary>
        internal static object GetApplicationBase(object setup)
        {
            return ((System.AppDomainSetup)setup).ApplicationBase;
        }

        /// <summary>
        /// Every resource string in this class is read through this by index; callers cast the
        /// result to string where a string is needed.
        /// </summary>
        internal static object LookupString(int index)
        {
            return ResourceLookup.StringResources.Get(index);
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so a null half yields just the other
        /// string; a non-string argument makes the cast throw.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Reads the endpoint address from the interface library passed in, which is expected to be
        /// an InterfaceClassLibrary such as the static interfaceLibrary.
        /// </summary>
        internal static object GetInterfaceUrl(object library)
        {
            return ((InterfaceClassLibrary)library).Interface_URL;
        }

        /// <summary>
        /// WebClientProtocol.Timeout is in milliseconds, and -1 means no timeout.
        /// </summary>
        internal static void SetTimeout(object client, int timeout)
        {
            ((System.Web.Services.Protocols.WebClientProtocol)client).Timeout = timeout;
        }

        /// <summary>
        /// Reads the channel id from the library; its value can be copied into
        /// RequestSOAPHeader.Channel_ID.
        /// </summary>
        internal static object GetChannelId(object library)
        {
            return ((InterfaceClassLibrary)library).Channel_ID;
        }

        /// <summary>
        /// Returns the header's namespace collection, which the XmlNamespaceDeclarations attribute
        /// writes as prefix declarations on the serialized header element.
        /// </summary>
        internal static object GetNamespaces(object header)
        {
            return ((RequestSOAPHeader)header).Namespaces;
        }

        /// <summary>
        /// Adds one prefix-to-namespace pair that the serializer will declare on the header.
        /// </summary>
        internal static void AddNamespace(object namespaces, object prefix, object ns)
        {
            ((System.Xml.Serialization.XmlSerializerNamespaces)namespaces).Add((string)prefix, (string)ns);
        }

        /// <summary>
        /// Reads the user name from the library, for use with SetYhm.
        /// </summary>
        internal static object GetYhm(object library)
        {
            return ((InterfaceClassLibrary)library).YHM;
        }

        /// <summary>
        /// UserName serializes as the YHM element of the header.
        /// </summary>
        internal static void SetYhm(object header, object value)
        {
            ((RequestSOAPHeader)header).UserName = (string)value;
        }

        /// <summary>
        /// Reads the password from the library; RequestSOAPHeader.Password serializes as the MM
        /// element.
        /// </summary>
        internal static object GetMm(object library)
        {
            return ((InterfaceClassLibrary)library).MM;
        }
        #endregion
    }
}
