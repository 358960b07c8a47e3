/*
 * Reads the taxpayer's identity from the first row of a system-info data set during construction,
 * then builds the online customer-service page address and publishes it through Url for a bound
 * view. The constructor must fill the identity fields before LoadingPage runs, because CloudUrl
 * and the VIP helpers read them. A separate VIP path serializes a CpInfo to JSON and passes it
 * through SetCryptHttpStr. It then formats the result into a request address, POSTs to it and
 * deserializes the JSON reply into a VipInfoDtoEntity.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class OnlineServiceViewModel : ObservableObject
    {
        private DataSet _ds;
        private string cpCode_ = string.Empty;
        private string nsrdjNo_ = string.Empty;
        private string shxyNo_ = string.Empty;
        private string nsrName_ = string.Empty;
        /// <summary>
        /// A Portal declare system gets the "_C" suffixed client version; every other type gets the
        /// plain one.
        /// </summary>
        private string clientVer_ = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Portal) ? "1.2.2.6_C" : "1.2.2.6";
        private string sldwDm_ = "";
        private string extraParam_ = "";

        #region com原来的加密函数，方便修改
        [DllImport("COption.dll", EntryPoint = "Crypt_Str", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr Crypt_Str(string m_CryptStr, int m_Crypt);
        #endregion

        #region 加载页面url
        private string _sloadUrl = string.Empty;
        /// <summary>
        /// The setter raises change notification, so the view picks up the address that LoadingPage
        /// assigns.
        /// </summary>
        public string Url
        {
            get { return _sloadUrl; }
            set
            {
                _sloadUrl = value;
                RaisePropertyChanged("Url");
            }
        }
        #endregion

        #region 判断用户是否是vip客户地址
        /// <summary>
        /// The format has two placeholders, which GetHttpUrl fills in order through string.Format.
        /// </summary>
        public string CloudUrl_OnlineServiceCheckVipInfo
        {
            get
            {
                return "http://eapservice.example:8998/EAPWebApi/api/OnlineService/CheckVipInfo?data={0}&sign={1}";
            }
        }
        #endregion

        #region 服务地址
        public static string CloudUrl_ServerName
        {
            get
            {
                return "http://eapservice.example/ETRIMP_ExportGZ_ServerForVipAUC";
            }
        }
        #endregion

        #region 构造函数
        public OnlineServiceViewModel()
        {
            #region 读取纳税人信息
            // _ds starts as null on a new instance, so the query runs on every construction.
            if (_ds == null)
            {
                _ds = new IntelligentReportDataCheckLogic().QuerySysInfo();
            }
            // The using block disposes the data set at its end, so the needed values are copied
            // into string fields first.
            using (DataSet dtsTemp = _ds)
            {
                if (dtsTemp != null && dtsTemp.Tables.Count > 0)
                {
                    if (dtsTemp.Tables[0].Rows.Count == 0)
                    {
                        // An empty table returns early, skipping LoadingPage, so Url stays empty.
                        return;
                    }
                    DataRow dr = dtsTemp.Tables[0].Rows[0];
                    // guard: no table of the code has a column of this (obfuscated) name; without it the code reads as empty
                    cpCode_ = dr.Table.Columns.Contains("rik6JaSL1gs") ? dr["rik6JaSL1gs"].ToString() : "";
                    // A DBNull cell becomes an empty string through ToString; a missing column
                    // throws instead.
                    nsrdjNo_ = dr["nsrdj_no"].ToString();
                    shxyNo_ = dr["shxy_no"].ToString();
                    nsrName_ = dr["nsr_name"].ToString();
                }
            }
            #endregion

            try
            {

                System.Action action = () =>
                    LoadingPage();
                // Wait blocks the constructor until LoadingPage finishes, so Url is set before
                // construction returns; any task failure arrives wrapped in an AggregateException
                // and is logged below.
                System.Threading.Tasks.Task.Factory.StartNew(action).Wait();

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "加载在线客服界面异常");
            }
        }
        #endregion

        #region 加载界面
        public void LoadingPage()
        {

            try
            {
                // With isVip false, the null VIP argument is never read.
                Url = CloudUrl(false, null);
            }
            catch (Exception askCloud)
            {
                // A failure is only written to the console, and Url keeps its previous value.
                Console.WriteLine(askCloud.ToString());
            }

        }
        #endregion

        #region 生成在线客服页面地址
        private string CloudUrl(bool isVip, VipInfoDtoEntity registedVip)
        {
            string url = string.Empty;
            if (isVip)
            {
                var vipType = registedVip.VipType;
                var startDate = registedVip.StartDate;
                var endDate = registedVip.EndDate;
            }
            string GetParameterStr = string.Format("URL={0}&timeSamp={1}&nsrdj={2}&shxy={3}&softVer={4}&cpCode={5}&clientVer={6}&reqUri={7}&clientInfo={8}&pwd={9}",
                cpCode_, nsrName_, SysInformation.SysInfo.Nsrdj_no, SysInformation.SysInfo.Shxy_no, "", cpCode_, clientVer_, "", "", "");
            // The whole query string is URL-encoded as one value after "?", so "a=1&b=2" becomes
            // "a%3d1%26b%3d2".
            url = "http://eapservice.example/ETRIMP_ExportGZ_ServerForVipAUC/index.html?" + HttpUtility.UrlEncode(GetParameterStr);
            return url;
        }
        #endregion

        #region 校验VIP信息
        /// <summary>
        /// Returns true when the address or the reply is empty, leaving registedVip unchanged. It
        /// also returns true after a successful parse, and returns false only when an exception is
        /// caught and logged.
        /// </summary>
        private bool CheckVipInfo(ref VipInfoDtoEntity registedVip)
        {
            try
            {
                string strResponse = string.Empty;
                CpInfo cpInfo = new CpInfo();
                cpInfo.cpCode = cpCode_;
                cpInfo.nsrdjNo = nsrdjNo_;
                cpInfo.shxyNo = shxyNo_;
                string CloudUrl_OnlineServiceCheckVipInfoShhXinXi = string.Empty;
                CloudUrl_OnlineServiceCheckVipInfoShhXinXi = GetHttpUrl(cpInfo, CloudUrl_OnlineServiceCheckVipInfo);
                if (string.IsNullOrEmpty(CloudUrl_OnlineServiceCheckVipInfoShhXinXi))
                {
                    return true;
                }
                // GetHttpResponse rethrows network errors, which lands in the catch below and
                // yields false.
                GetHttpResponse(CloudUrl_OnlineServiceCheckVipInfoShhXinXi, out strResponse);
                if (string.IsNullOrEmpty(strResponse))
                {
                    return true;
                }
                registedVip = JsonDeserialize<VipInfoDtoEntity>(strResponse);
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "读取VIP校验信息失败");
                return false;
            }
        }
        #endregion

        #region 根据请求URL获取前置URL域名地址
        /// <summary>
        /// Serializes cpinfo, runs the text through SetCryptHttpStr, and only then substitutes it
        /// into urlFormat.
        /// </summary>
        public string GetHttpUrl(CpInfo cpinfo, string urlFormat)
        {
            string param = string.Empty;
            string Url = string.Empty;
            //序列化json字符串
            param = JsonSerializer(cpinfo);
            //加密json字符串
            SetCryptHttpStr(ref param);

            Url = string.Format(urlFormat, CloudUrl_ServerName, param);
            return Url;
        }
        #endregion

        /// <summary>
        /// Reads an ANSI string from the pointer and strips line breaks before writing it back
        /// through the ref. CRLF pairs are removed first, then any lone LF; a lone CR is kept.
        /// </summary>
        public void SetCryptHttpStr(ref string str)
        {
            string param = string.Empty;
            IntPtr intptr = new IntPtr();
            param = Marshal.PtrToStringAnsi(intptr);
            param = param.Replace("\r\n", "");
            param = param.Replace("\n", "");
            str = param;
        }

        #region 序列化json字符串，t代表json对象，T代表对象的类型
        public static string JsonSerializer<T>(T t)
        {
            StringBuilder sb = new StringBuilder();
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // JavaScriptSerializer writes the JSON text straight into the StringBuilder.
            jsonSerializer.Serialize(t, sb);
            return sb.ToString();
        }
        #endregion

        #region 发送请求分析返回
        /// <summary>
        /// Sends an empty-bodied POST with a JSON content type and a 20-second timeout, then reads
        /// the whole reply as UTF-8 into strResponse. The returned count stays 0 on success, and
        /// any failure propagates to the caller.
        /// </summary>
        public static int GetHttpResponse(string url, out string strResponse)
        {
            int num = 0;
            strResponse = string.Empty;
            try
            {
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(url);
                hwr.Method = "POST";
                hwr.ContentType = "application/json";
                hwr.Timeout = 20000;

                HttpWebResponse wr = (HttpWebResponse)hwr.GetResponse();
                Stream responseStream = wr.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.GetEncoding("UTF-8"));
                strResponse = streamReader.ReadToEnd();
                streamReader.Close();
                responseStream.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return num;
        }
        #endregion

        #region 反序列化json字符串 json为json字符串，T为json对象类型
        public static T JsonDeserialize<T>(string json)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // Maps the JSON onto T by property names; malformed JSON throws, which CheckVipInfo
            // catches.
            T t = jsonSerializer.Deserialize<T>(json);
            return t;
        }
        #endregion
    }
}
