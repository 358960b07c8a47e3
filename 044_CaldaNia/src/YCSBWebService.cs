/*
 * Wraps a SOAP client for the YCSB service in one shared instance, sending JSON envelopes that are
 * encoded before sending and decoded after receipt. The private constructor runs once through
 * Instance and points the static client at the configured URL. Instance is initialized after
 * interfaceLibrary in field order, so the constructor can already read its settings.
 * InitSoapHeader or RefreshSoapHeader sets the credentials header and the serviceCode used as
 * CHANNEL_ID, so one of them must run before envelopes are built. RZFP_UP calls InitSoapHeader,
 * gets a token through GET_TRAN_TOKEN, then sends an upload carrying that token and the ExpandKey
 * read during the token step.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EvmeBex;
using ETRIMP_Common;
using CaldaNia.WebReference;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;

namespace CaldaNia
{
    /// <summary>
    /// ycsb webservice info
    /// </summary>
    public partial class YCSBWebService
    {
        #region 变量

        /// <summary>
        /// 数据访问类
        /// </summary>
        private static readonly DataOperate dataOperate = new DataOperate();
        /// <summary>
        /// 接口代码
        /// </summary>
        private static readonly InterfaceClassLibrary interfaceLibrary = new InterfaceClassLibrary();
        /// <summary>
        /// 实例对象
        /// </summary>
        public static readonly YCSBWebService Instance = new YCSBWebService();
        /// <summary>
        /// 数据传输对象
        /// </summary>
        public static YcsbWebServiceService client;
        /// <summary>
        /// 渠道代码
        /// </summary>
        private string serviceCode = string.Empty;
        /// <summary>
        /// webservice url
        /// </summary>
        private string serviceUrl = string.Empty;
        /// <summary>
        /// 扩展代码
        /// </summary>
        private string ExpandKey = string.Empty;
        /// <summary>
        /// 日志路径
        /// </summary>
        private string logCategory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "UNREADABLE_LOG_PATH";

        #endregion

        #region 构造方法

        /// <summary>
        /// constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private YCSBWebService()
        {
            //url
            this.serviceUrl = interfaceLibrary.YCSBYcsbUrl;

            //数据传输对象
            client = new YcsbWebServiceService(serviceUrl);

            // The value is in milliseconds, so each call may wait up to three minutes.
            client.Timeout = 180000;
        }

        #endregion

        #region 方法

        #region 内部方法

        /// <summary>
        /// 消息头
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitSoapHeader()
        {
            // serviceCode is shared state that every later envelope takes as CHANNEL_ID, so this
            // must run before GET_TRAN_TOKEN or RZFP_UP builds a head.
            this.serviceCode = interfaceLibrary.YCSBChannelId;

            // A fresh header object replaces any earlier one, so switching between this method and
            // RefreshSoapHeader never mixes credentials.
            RequestSOAPHeader headers = new RequestSOAPHeader();
            headers.Namespaces.Add("UNREADABLE_NS_PREFIX", "UNREADABLE_NS_URI");
            headers.UserName = interfaceLibrary.YCSBYhm;
            headers.Password = interfaceLibrary.YCSBMm;

            client.RequestSOAPHeaderValue = headers;
        }

        /// <summary>
        /// 重新设置消息头
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshSoapHeader()
        {
            // Same steps as InitSoapHeader but with the second channel id and the second
            // credential pair; whichever method ran last decides the header and CHANNEL_ID of the
            // next call.
            this.serviceCode = interfaceLibrary.YCSBChannelId2;

            RequestSOAPHeader headers = new RequestSOAPHeader();
            headers.Namespaces.Add("UNREADABLE_NS_PREFIX", "UNREADABLE_NS_URI");
            headers.UserName = interfaceLibrary.YCSBYhmValue;
            headers.Password = interfaceLibrary.YCSBMmValue;

            client.RequestSOAPHeaderValue = headers;
        }

        /// <summary>
        /// 获取解码后数据
        /// </summary>
        /// <param name="e">请求数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string InvokeWebService(string e)
        {
            // Mode 1 encodes the outgoing JSON. The library signals failure by returning the
            // literal "error" rather than throwing, and this method turns that into null.
            e = interfaceLibrary.Decode(e, 1);

            if (string.Equals("error", e))
            {
                LogHelper.WriteLog(string.Concat(DateTime.Now, "Request data :", e), logCategory);
                return null;
            }

            // ConvertJson is the only remote operation used; transaction types differ only in the
            // TRAN_ID and contents of the envelope.
            string str = client.ConvertJson(e);

            // Mode 0 decodes the reply; "error" again maps to null, which every caller treats as
            // failure.
            str = interfaceLibrary.Decode(str, 0);

            if (string.Equals("error", str))
            {
                LogHelper.WriteLog(string.Concat(DateTime.Now, "Response data :", e), logCategory);
                return null;
            }
            return str;
        }

        #endregion

        #region 获取授权

        /// <summary>
        /// Requests a transaction token (TRAN_ID 004002, empty TRAN_TOKEN) and returns the token
        /// string on success. It returns null when either required file is absent, when the
        /// declaration way is not Wsdl, or when the call fails. On a non-"0000" status it returns
        /// the whole raw reply instead, which callers recognise by its "TranData" text. It also
        /// stores ExpandKey for later requests.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GET_TRAN_TOKEN()
        {
            string str = "";

            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "UNREADABLE_FILE_1")) return null;

            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "UNREADABLE_FILE_2")) return null;

            if (GlobalSystemParam.DeclarationWays != CommonEnum.DeclarationWays.Wsdl) return null;

            // If the query yields null, the ToString call throws and nothing in this method
            // catches it; the value is kept in ExpandKey for RZFP_UP.
            ExpandKey = dataOperate.ExecuteScalar("UNREADABLE_SQL").ToString();

            Expand ep = new Expand();
            ep.CPCODE = ExpandKey;

            //head
            Head head = new Head();
            head.CHANNEL_ID = serviceCode;
            head.TRAN_ID = "004002";
            head.TRAN_SWCODE = GlobalSystemParam.TheAreaCode;
            head.TRAN_TOKEN = "";
            head.TRAN_SEQ = Guid.NewGuid().ToString();
            head.TRAN_DATE = DateTime.Now.ToString("UNREADABLE_DATE_FORMAT");
            head.RTN_STATUS_INFO = new RtnStatusInfo() { RTN_CODE = "", RTN_MSG = "" };
            head.RTN_DATA_INFO = new RtnDataInfo() { PAGE_NUM = "", PAGE_TOTAL_NUM = "" };

            Head h = head;
            h.EXPAND = ep;

            //body
            ServiceBody body = new ServiceBody();
            body.HEAD = h;

            body.BODY = new Body();

            ServiceBody b = body;

            //soap
            ServiceEntity s = new ServiceEntity();
            s.SERVICE = b;

            ServiceEntity se = s;

            string s1 = (string)SerializeToJson(se);

            string s2 = InvokeWebService(s1);

            if (string.IsNullOrEmpty(s2)) return null;

            // The reply nests JSON as strings: TranData holds JSON text that is parsed again, and
            // so do its head and Body fields, hence the repeated DeserializeObject calls.
            JObject j = (JObject)JsonConvert.DeserializeObject(s2);
            j = (JObject)JsonConvert.DeserializeObject(j["TranData"].ToString());

            JObject j1 = (JObject)JsonConvert.DeserializeObject(j["UNREADABLE_HEAD_KEY"].ToString());
            RtnStatusInfo rs = JsonConvert.DeserializeObject<RtnStatusInfo>(j1["UNREADABLE_STATUS_KEY"].ToString());

            // Example: status "0000" with PublicArray [{"Token":"abc"}] yields "abc"; an empty
            // PublicArray leaves str as "", which RZFP_UP treats like null.
            if (rs.RTN_CODE == "0000")
            {
                j = (JObject)JsonConvert.DeserializeObject(j["Body"].ToString());
                JArray j2 = (JArray)JsonConvert.DeserializeObject(j["PublicArray"].ToString());

                if (j2.Count > 0)
                {
                    j = (JObject)JsonConvert.DeserializeObject(j2[0].ToString());
                    str = j["Token"].ToString();
                }
            }
            else
            {
                // The raw reply is passed back unchanged so the caller can return the service's
                // error status.
                str = s2;
            }

            return str;
        }

        /// <summary>
        /// Sends the same token request for the given area code only to test reachability. Any
        /// non-empty decoded reply counts as enabled, whatever its status code, and any exception
        /// yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsYcsbInterfaceEnable(string areaCode)
        {
            try
            {
                try
                {
                    // Unlike GET_TRAN_TOKEN, a failing query is tolerated here and a fixed
                    // fallback value is used, so the probe still goes out.
                    ExpandKey = dataOperate.ExecuteScalar("UNREADABLE_SQL").ToString();
                }
                catch
                {
                    ExpandKey = "NTkzMjE3MjYwOTA3NjU2Ng==";
                }

                Expand e = new Expand();
                e.CPCODE = ExpandKey;

                //head
                Head head = new Head();
                // CHANNEL_ID takes serviceCode as a header method last set it; this method sets no
                // header itself, so it is empty if none has run yet.
                head.CHANNEL_ID = serviceCode;
                head.TRAN_ID = "004002";
                head.TRAN_SWCODE = areaCode;
                head.TRAN_TOKEN = "";
                head.TRAN_SEQ = Guid.NewGuid().ToString();
                head.TRAN_DATE = DateTime.Now.ToString("UNREADABLE_DATE_FORMAT");
                head.RTN_STATUS_INFO = new RtnStatusInfo() { RTN_CODE = "", RTN_MSG = "" };
                head.RTN_DATA_INFO = new RtnDataInfo() { PAGE_NUM = "", PAGE_TOTAL_NUM = "" };

                Head h = head;
                h.EXPAND = e;

                //body
                ServiceBody body = new ServiceBody();
                body.HEAD = h;

                body.BODY = new Body();

                ServiceBody b = body;

                //soap
                ServiceEntity s = new ServiceEntity();
                s.SERVICE = b;

                ServiceEntity se = s;

                string s1 = (string)SerializeToJson(se);

                string s2 = InvokeWebService(s1);

                if (string.IsNullOrEmpty(s2))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "UNREADABLE_LOG_MESSAGE");
                return false;
            }
        }
        #endregion

        #region 开票 切换
        /// <summary>
        /// RZFP_UP webservice
        /// </summary>
        /// <returns>返回结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JObject RZFP_UP(RZFPUploadExpand expand)
        {
            #region 获取设置消息头

            // Must come first: it sets serviceCode and the credentials that GET_TRAN_TOKEN and the
            // upload below both use.
            InitSoapHeader();//获取设置消息头

            #endregion

            //获取token
            string s1 = GET_TRAN_TOKEN();

            if (string.IsNullOrEmpty(s1)) return null;

            // A string holding "TranData" is the raw error reply from GET_TRAN_TOKEN rather than a
            // token, so it is returned parsed, giving the caller the service's status.
            if (s1.Contains("TranData")) return (JObject)JsonConvert.DeserializeObject(s1);

            // Both codes come from ExpandKey, which GET_TRAN_TOKEN has just refreshed; the
            // caller's expand object is changed in place.
            expand.CPCODE = ExpandKey;
            expand.FK_CPCODE = ExpandKey;

            //head
            Head head = new Head();
            head.CHANNEL_ID = serviceCode;
            // 005001 selects the upload transaction, and the token obtained above is sent with it.
            head.TRAN_ID = "005001";
            head.TRAN_SWCODE = GlobalSystemParam.TheAreaCode;
            head.TRAN_TOKEN = s1;
            head.TRAN_SEQ = Guid.NewGuid().ToString();
            head.TRAN_DATE = DateTime.Now.ToString("UNREADABLE_DATE_FORMAT");
            head.RTN_STATUS_INFO = new RtnStatusInfo() { RTN_CODE = "", RTN_MSG = "" };
            head.RTN_DATA_INFO = new RtnDataInfo() { PAGE_NUM = "", PAGE_TOTAL_NUM = "" };

            Head h = head;
            h.EXPAND = expand;

            //body
            ServiceBody body = new ServiceBody();
            body.HEAD = h;

            body.BODY = new Body();

            ServiceBody b = body;

            //soap
            ServiceEntity s = new ServiceEntity();
            s.SERVICE = b;

            ServiceEntity se = s;

            string s2 = (string)SerializeToJson(se);

            string s3 = InvokeWebService(s2);

            // A null decoded reply gives null; otherwise the whole reply is returned as JSON for
            // the caller to read status and data.
            if (string.IsNullOrEmpty(s3)) return null;

            return (JObject)JsonConvert.DeserializeObject(s3);
        }

        #endregion

        #endregion
    }
}
