// Client of the vendor's web platform, written from its callers (the platform's server cannot be
// had). Every address, channel, user and password comes from the appSettings of the program's
// config file; the defaults point at this machine (127.0.0.1), so with nothing listening each
// call reports the failure its callers already handle (empty text, null, -1, empty list).
// Licence, registration and certificate checks through this class refuse: no verification
// service or key is available here.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Entities.PlatFormEntities;
using Entities.YCSBEntities;
using Newtonsoft.Json;

namespace ETRIMP_InterfaceClassLibraryLogic
{
    /// <summary>
    /// 接口服务访问类
    /// </summary>
    public class InterfaceClassLibrary
    {
        #region 字段

        /// <summary>
        /// Default address of the platform: this machine.
        /// </summary>
        private const string DefaultPlatformUrl = "http://127.0.0.1:8080/platform";

        /// <summary>
        /// Text returned by Decode/GetYcsb_Crypt when the text cannot be converted.
        /// </summary>
        public const string DecodeErrorText = "error";

        /// <summary>
        /// Reply given when a licence or certificate check is asked for.
        /// </summary>
        private const string VerificationRefused = "verification service is not available";

        /// <summary>
        /// Request timeout in milliseconds.
        /// </summary>
        private readonly int timeout;

        #endregion

        #region 构造函数

        public InterfaceClassLibrary()
        {
            int value;
            timeout = int.TryParse(GetSetting("PlatformTimeout", "30000"), out value) ? value : 30000;
        }

        #endregion

        #region 配置

        private static string GetSetting(string key, string defaultValue)
        {
            try
            {
                string value = ConfigurationManager.AppSettings[key];
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }
            catch (ConfigurationErrorsException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 平台接口地址
        /// </summary>
        public string Interface_URL => GetSetting("Interface_URL", DefaultPlatformUrl);

        /// <summary>
        /// 渠道代码
        /// </summary>
        public string Channel_ID => GetSetting("Channel_ID", string.Empty);

        /// <summary>
        /// 用户名
        /// </summary>
        public string YHM => GetSetting("YHM", string.Empty);

        /// <summary>
        /// 密码
        /// </summary>
        public string MM => GetSetting("MM", string.Empty);

        /// <summary>
        /// 电子税务局接口地址
        /// </summary>
        public string ETaxInterface_URL => GetSetting("ETaxInterface_URL", "http://127.0.0.1:8080/etax");

        /// <summary>
        /// 网上申报接口地址
        /// </summary>
        public string WebReportInterfaceAddress => GetSetting("WebReportInterfaceAddress", "http://127.0.0.1:8080/webreport");

        /// <summary>
        /// 客户信息查看地址(二维码内容前缀)
        /// </summary>
        public string KhxxViewUrl => GetSetting("KhxxViewUrl", "http://127.0.0.1:8080/khxx/view?id=");

        /// <summary>
        /// YCSB webservice 地址
        /// </summary>
        public string YCSBYcsbUrl => GetSetting("YCSBYcsbUrl", "http://127.0.0.1:8003/ycsb");

        public string YCSBChannelId => GetSetting("YCSBChannelId", string.Empty);
        public string YCSBYhm => GetSetting("YCSBYhm", string.Empty);
        public string YCSBMm => GetSetting("YCSBMm", string.Empty);
        public string YCSBChannelId2 => GetSetting("YCSBChannelId2", string.Empty);
        public string YCSBYhmValue => GetSetting("YCSBYhmValue", string.Empty);
        public string YCSBMmValue => GetSetting("YCSBMmValue", string.Empty);

        #endregion

        #region 通讯

        /// <summary>
        /// Sends a text to the platform and returns its answer, or an empty string when the call
        /// fails (nothing listening, time out, error status).
        /// </summary>
        private string Post(string operation, string content)
        {
            string responseBody;
            return Send(Interface_URL.TrimEnd('/') + "/" + operation, content, out responseBody) == 0 ? responseBody : string.Empty;
        }

        /// <summary>
        /// 0 on success with the answer in responseBody; the HTTP status, or -1 without one,
        /// on failure.
        /// </summary>
        private int Send(string url, string content, out string responseBody)
        {
            responseBody = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = timeout;
                request.Headers["channel"] = Channel_ID;
                request.Headers["user"] = YHM;
                request.Headers["password"] = MM;
                if (content == null)
                {
                    request.Method = "GET";
                }
                else
                {
                    byte[] data = Encoding.UTF8.GetBytes(content);
                    request.Method = "POST";
                    request.ContentType = "application/json;charset=utf-8";
                    request.ContentLength = data.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    responseBody = reader.ReadToEnd();
                    return 0;
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                return response != null ? (int)response.StatusCode : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 获取Http请求的应答
        /// </summary>
        /// <returns>0 成功</returns>
        public int GetHttpResponse(string url, out string response)
        {
            return Send(url, null, out response);
        }

        #endregion

        #region 平台接口

        public string SDWebInerfaceOperate(string param)
        {
            return Post("SDWebInerfaceOperate", param);
        }

        public string RiskControlWebInerfaceOperate(string param)
        {
            return Post("RiskControlWebInerfaceOperate", param);
        }

        public string XTAiWebInerfaceOperate(string param)
        {
            return Post("XTAiWebInerfaceOperate", param);
        }

        public string GetBicodes(string param)
        {
            return Post("GetBicodes", param);
        }

        public string GetRiskInfo(bool isQy, List<string> list)
        {
            return Post("GetRiskInfo", JsonConvert.SerializeObject(new { isQy, list }));
        }

        public string GetCheckListResponse()
        {
            return Post("GetCheckListResponse", string.Empty);
        }

        public string SaveSuggest(string feedBackInfo, string contact, string suggest, string cpname)
        {
            return Post("SaveSuggest", JsonConvert.SerializeObject(new { feedBackInfo, contact, suggest, cpname }));
        }

        public string SaveOption(string feedBackOption, string contact, string cpname)
        {
            return Post("SaveOption", JsonConvert.SerializeObject(new { feedBackOption, contact, cpname }));
        }

        public string GetKHBAInfo(string query)
        {
            return Post("GetKHBAInfo", query);
        }

        public string GetNsrdjInfo(string query)
        {
            return Post("GetNsrdjInfo", query);
        }

        public string UploadKKBAInfo(string query)
        {
            return Post("UploadKKBAInfo", query);
        }

        /// <summary>
        /// 获取地区申报信息; null when the platform does not answer.
        /// </summary>
        public YcsbYZInfo GetYcsbYZInfo(string code)
        {
            string result = Post("GetYcsbYZInfo", code);
            return string.IsNullOrEmpty(result) ? null : JsonConvert.DeserializeObject<YcsbYZInfo>(result);
        }

        public YcsbYZInfo GetYCSBXX(string code)
        {
            string result = Post("GetYCSBXX", code);
            return string.IsNullOrEmpty(result) ? null : JsonConvert.DeserializeObject<YcsbYZInfo>(result);
        }

        /// <summary>
        /// 在线地区列表; empty when the platform does not answer.
        /// </summary>
        public List<string> GetOnlineAreas()
        {
            string result = Post("GetOnlineAreas", string.Empty);
            return string.IsNullOrEmpty(result) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(result);
        }

        /// <summary>
        /// 模块权限字符串转换为枚举; Initiative when the name is no module.
        /// </summary>
        public FunctionModule GetFunctionModuleEnum(string key)
        {
            FunctionModule module;
            return Enum.TryParse(key, out module) ? module : FunctionModule.Initiative;
        }

        #endregion

        #region 加解密

        /// <summary>
        /// URL text of the request (Base64 of the UTF-8 text, escaped for a URL).
        /// </summary>
        public string SetCryptHttpStr(string text)
        {
            return Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        public void SetCryptHttpStr(ref string text)
        {
            text = SetCryptHttpStr(text);
        }

        public string SetCryptHttpString(string text)
        {
            return SetCryptHttpStr(text);
        }

        /// <summary>
        /// mode 1 encodes the text for the webservice (Base64 of UTF-8), mode 0 decodes it;
        /// DecodeErrorText when it cannot be converted.
        /// </summary>
        public string Decode(string text, int mode)
        {
            try
            {
                if (mode == 1)
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
                return Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            catch (Exception)
            {
                return DecodeErrorText;
            }
        }

        #endregion

        #region 授权验证 (refuses)

        /// <summary>
        /// 获取序列证书: no certificate can be verified here, so the list is empty.
        /// </summary>
        public List<CertificateResult> GetVerificationSerial(string areaCode, string registCode, string agentCode, ref string errorMessage)
        {
            errorMessage = VerificationRefused;
            return new List<CertificateResult>();
        }

        public bool RegistrationVerificationSerial(string areaCode, string registCode, string agentCode, out string registrationSerial)
        {
            registrationSerial = string.Empty;
            return false;
        }

        public bool RegistrationVerificationSerialRegistration(string filePath)
        {
            return false;
        }

        public bool RegistrationVerificationSerialRegistration(Dictionary<string, string> startParam, out bool responseValue, out string message)
        {
            responseValue = false;
            message = VerificationRefused;
            return false;
        }

        public bool CheckCertUsable(string filePath)
        {
            return false;
        }

        public bool IsEffectiveVerificationCode(string code)
        {
            return false;
        }

        #endregion
    }
}
