/*
 * Sends JSON requests to an external HTTP service. Each request body is encrypted with a DES CBC
 * key before posting, and the reply is decrypted with the same key. Every InterfaceOperate call
 * first fetches a token through GET_TRAN_TOKEN, RSA-encrypts it into the Authorization entry,
 * stamps qyId and yhId from global settings onto the entity, and posts to the path mapped from the
 * event. Both calls share the singleton's key field and the PostData path. A failed token reply is
 * handed back to the caller as its raw status JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 第三方接口
    /// </summary>
    public class JALDAZAInterface
    {
        /// <summary>
        /// The constructor is private, so every caller shares this one instance and its fixed base
        /// path and key.
        /// </summary>
        public static readonly JALDAZAInterface Instance = new JALDAZAInterface();

        string domin;
        string GET_TRAN_TOKEN_Url;//接口地址

        string key; 

        private JALDAZAInterface()
        {
            domin = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "";
            key = "";
            GET_TRAN_TOKEN_Url = "/api/Qyjk/gettoken";

        }

        /// <summary>
        /// 加密接口请求
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="DicParam"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        private string PostData(string Url, Dictionary<string, string> DicParam,string body)
        {
            // The reply is expected under the same key, since it is passed through DecodeCBCstr
            // before returning.
            string PostParam = ETRIMP_Common.CommonFunctions.EncodeCBCstr(body, ETRIMP_Common.GlobalSystemParam.DES_Crypt_Key); 

            // The address is GET_TRAN_TOKEN_Url with Url appended. For example, "/getToken" gives
            // "/api/Qyjk/gettoken/getToken". DownBGDTimeout is used as the timeout.
            HttpWebResponse webResponse = HttpHelper.CreatePostHttpResponse(GET_TRAN_TOKEN_Url + Url, DicParam, PostParam, ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, Encoding.UTF8);

            string resContent = ExchangeRateHelperLogic.GetResponseString(webResponse, Encoding.UTF8);
            resContent =  ETRIMP_Common.CommonFunctions.DecodeCBCstr(resContent, ETRIMP_Common.GlobalSystemParam.DES_Crypt_Key);
            return resContent;
        }

        #region   获取授权码token
        /// <summary>
        /// 调用 /api/Qyjk/gettoken 获取交换的授权码
        /// </summary> 
        public string GET_TRAN_TOKEN()
        {
            string resultstr = "";

            Entities.YCSBEntities.JaldazaBasicInputEntity basicentity = new Entities.YCSBEntities.JaldazaBasicInputEntity();
            Dictionary<string, string> DicParam=new Dictionary<string, string>(); 

            // The token request body carries only qyId and yhId from XTTSAISettings.
            basicentity.qyId = ETRIMP_Common.GlobalSystemParam.XTTSAISettings.qyId;
            basicentity.yhId = ETRIMP_Common.GlobalSystemParam.XTTSAISettings.yhId;
            DicParam.Add("Authorization", "");
            // TimeStamp is local time, and Nonce is a GUID written as 32 hex digits without
            // dashes, so no two requests repeat the pair.
            DicParam.Add("TimeStamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            DicParam.Add("Nonce", Guid.NewGuid().ToString("N"));
            DicParam.Add("qyqzm", key);

            string body=Newtonsoft.Json.JsonConvert.SerializeObject(basicentity);
            string result = PostData("/getToken", DicParam, body);

            Newtonsoft.Json.Linq.JObject joHeader = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);

            // If the reply has no "status" member, the indexer yields null and ToString throws, so
            // a malformed reply surfaces as an exception.
            Entities.YCSBEntities.JaldazaStatusEntity entity = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.YCSBEntities.JaldazaStatusEntity>(joHeader["status"].ToString());
            // Code "1" means success, and the token is read from body.content. Any other code
            // returns the whole decrypted reply, which InterfaceOperate detects by the word
            // "status".
            if (entity.code == "1")
            {
                Newtonsoft.Json.Linq.JObject joBody = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(joHeader["body"].ToString());
                resultstr = joBody["content"].ToString();
            }
            else
            {
                resultstr = result;
            }
            return resultstr;
        }
        #endregion
        /// <summary>
        /// Maps each event to its API path. Any event not listed yields an empty path.
        /// </summary>
        private string GetJaldazaUrl(JaldazaTranEvent action)//请求方法
        {
            switch (action)
            {
                case JaldazaTranEvent.MxUpload:
                    return "/api/Qyjk/upload";
                case JaldazaTranEvent.MxConfirm:
                    return "/api/Qyjk/submitgdxx";
            }
            return "";
        }

        /// <summary>
        /// 请求参数加密并返回请求结果
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public Newtonsoft.Json.Linq.JObject InterfaceOperate(JaldazaTranEvent eventName, Entities.YCSBEntities.JaldazaBasicInputEntity entity)
        {
            // A new token is requested on every call, and nothing is cached between calls.
            string token = GET_TRAN_TOKEN();
            Dictionary<string, string> DicParam;
            string body;

            if (string.IsNullOrEmpty(token))
            {
                return null;
            }

            // Failed token replies are parsed and returned as-is, so callers read the service's
            // status instead of getting a business result.
            if (token.Contains("status"))
            {
                return (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(token);
            }

            DicParam = new Dictionary<string, string>();
            // The token is RSA-encrypted with the configured public key before it is sent.
            DicParam.Add("Authorization", ETRIMP_Common.CommonFunctions.RSAEncrypt(token, ETRIMP_Common.GlobalSystemParam.JaldazaTokenRSA_PUBLIC_KEY));
            DicParam.Add("TimeStamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            DicParam.Add("Nonce", Guid.NewGuid().ToString("N"));
            DicParam.Add("qyqzm", key);

            // The caller's entity is changed in place, and any qyId or yhId it held is replaced by
            // the global settings.
            entity.qyId = ETRIMP_Common.GlobalSystemParam.XTTSAISettings.qyId;
            entity.yhId = ETRIMP_Common.GlobalSystemParam.XTTSAISettings.yhId;

            body = Newtonsoft.Json.JsonConvert.SerializeObject(entity);

            string result = PostData(GetJaldazaUrl(eventName), DicParam, body);

            return (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
        }

    }
}
