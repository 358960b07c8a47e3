// Client of the tax bureau's e-tax platform (电子税务局), written from its callers: the library and
// its server cannot be had. Each call posts one JSON request (operation, business type, company,
// area code and the call's arguments) to "<address>/<operation>" and reads the JSON answer into the
// result entity. The address comes from the caller (InterfaceClassLibrary.ETaxInterface_URL or
// WebReportInterfaceAddress, settings that point at this machine); with nothing listening a call
// reports CODE "-7777" and the failure text in MSG (msgCode/msgInfo too for list answers), which the
// callers already handle as the platform's error answer. The login callback is kept for the
// platform's sign-in page, which is not here: it is never called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using DDIT.OnlineDeclare.Entities.ETAX;
using Newtonsoft.Json;

namespace DDIT.OnlineDeclare
{
    /// <summary>
    /// 电子税务局接口
    /// </summary>
    public class ETaxPlatformInterface
    {
        /// <summary>
        /// Code of an answer that reports an error (the failure code the callers test for).
        /// </summary>
        public const string ErrorCode = "-7777";

        /// <summary>
        /// 登录回调
        /// </summary>
        public delegate Dictionary<bool, bool> GetLoginDic(string loginType);

        public event GetLoginDic onGetLoginDic;

        private readonly string url;
        private readonly CompanyInfo company;
        private readonly string areaCode;
        private readonly bool isFactory;
        private readonly string token;

        public ETaxPlatformInterface(string url, CompanyInfo company, string areaCode, bool isFactory, string token)
        {
            this.url = url ?? string.Empty;
            this.company = company ?? new CompanyInfo();
            this.areaCode = areaCode ?? string.Empty;
            this.isFactory = isFactory;
            this.token = token ?? string.Empty;
        }

        public ETaxPlatformInterface(string url, CompanyInfo company, string areaCode, bool isFactory, string token, GetLoginDic login)
            : this(url, company, areaCode, isFactory, token)
        {
            if (login != null)
            {
                onGetLoginDic += login;
            }
        }

        #region 登录

        /// <summary>
        /// The platform's login mode, asked of the platform (its answer's MSG).
        /// </summary>
        public string GetLoginMode()
        {
            ETaxResultEntity result = Call<ETaxResultEntity>("GetLoginMode", ETaxYwlx.Main, null);
            return result.CODE == ErrorCode ? string.Empty : result.MSG;
        }

        /// <summary>
        /// Login check for one tax type: asks the login callback (the platform's sign-in page);
        /// with no callback, or an answer without a true entry, the login is not confirmed.
        /// </summary>
        public bool LoginCheck(bool showMsg, bool isServer, string loginType, bool checkCompany, bool checkUser, bool checkArea)
        {
            if (onGetLoginDic == null)
            {
                return false;
            }
            Dictionary<bool, bool> answer = onGetLoginDic(loginType);
            return answer != null && answer.ContainsKey(true) && answer[true];
        }

        #endregion

        #region 接口

        /// <summary>反馈申请</summary>
        public ETaxResultEntity FK_UP(string sbym, ETaxYwlx ywlx, ETaxYcsbDzType dzType)
        {
            return Call<ETaxResultEntity>("FK_UP", ywlx, new Dictionary<string, object> { { "sbym", sbym }, { "dzType", dzType.ToString() } });
        }

        /// <summary>反馈状态查询</summary>
        public ETaxFkStatuseEntity FK_SEL(ETaxYwlx ywlx)
        {
            return Call<ETaxFkStatuseEntity>("FK_SEL", ywlx, null);
        }

        /// <summary>反馈下载</summary>
        public ETaxResultEntity FK_DOWN(ETaxYwlx ywlx)
        {
            return Call<ETaxFkResultEntity>("FK_DOWN", ywlx, null);
        }

        /// <summary>附列资料下载 (the attachment of the given sub-declaration)</summary>
        public ETaxResultEntity FLZL_DOWN(ETaxYwlx ywlx, string subId)
        {
            return Call<ETaxFkResultEntity>("FLZL_DOWN", ywlx, new Dictionary<string, object> { { "subId", subId } });
        }

        /// <summary>已申报数据列表</summary>
        public ETaxZSSBListResultEntity ZSSB_LIST(string ksrq, string jsrq, ETaxYwlx ywlx, string ywlxCode, string tabType)
        {
            return Call<ETaxZSSBListResultEntity>("ZSSB_LIST", ywlx, new Dictionary<string, object> { { "ksrq", ksrq }, { "jsrq", jsrq }, { "ywlxCode", ywlxCode }, { "tabType", tabType } });
        }

        /// <summary>Sets the login callback the platform's sign-in asks (as the constructor taking one).</summary>
        public void SetLogin(GetLoginDic login)
        {
            onGetLoginDic += login;
        }

        /// <summary>报关单下载申请: by declaration number, or by the date range when no number is given.</summary>
        public ETaxBgdSQResultEntity BGD_UP(BgdType type, string bgdNo, string ksrq, string jsrq)
        {
            return Call<ETaxBgdSQResultEntity>("BGD_UP", ETaxYwlx.Main, new Dictionary<string, object> { { "bgdType", type.ToString() }, { "bgdNo", bgdNo }, { "ksrq", ksrq }, { "jsrq", jsrq } });
        }

        /// <summary>报关单下载申请状态查询</summary>
        public ETaxBgdStatuseEntity BGD_SEL(string uuid)
        {
            return Call<ETaxBgdStatuseEntity>("BGD_SEL", ETaxYwlx.Main, new Dictionary<string, object> { { "uuid", uuid } });
        }

        /// <summary>报关单文件下载</summary>
        public ETaxBgdDownResultEntity BGD_Down(string uuid)
        {
            return Call<ETaxBgdDownResultEntity>("BGD_DOWN", ETaxYwlx.Main, new Dictionary<string, object> { { "uuid", uuid } });
        }

        /// <summary>代理出口证明查询: by certificate number, or by the date range when no number is given.</summary>
        public ETaxDlzmListResultEntity DLZM_QUERY(string dlzmNo, string ksrq, string jsrq)
        {
            return Call<ETaxDlzmListResultEntity>("DLZM_QUERY", ETaxYwlx.Main, new Dictionary<string, object> { { "dlzmNo", dlzmNo }, { "ksrq", ksrq }, { "jsrq", jsrq } });
        }

        /// <summary>税费数据查询</summary>
        public ETaxResultEntity GetTaxData(string ksrq, string jsrq, ETaxYwlx ywlx, string ywlxCode, string tabType)
        {
            return Call<ETaxZSSBListResultEntity>("GetTaxData", ywlx, new Dictionary<string, object> { { "ksrq", ksrq }, { "jsrq", jsrq }, { "ywlxCode", ywlxCode }, { "tabType", tabType } });
        }

        /// <summary>预申报表单列表</summary>
        public ETaxYsbListResultEntity YSB_LIST(string ysblsh, ETaxYwlx ywlx)
        {
            return Call<ETaxYsbListResultEntity>("YSB_LIST", ywlx, new Dictionary<string, object> { { "ysblsh", ysblsh } });
        }

        /// <summary>申报结果</summary>
        public ETaxSbResultEntity YSB_RESULT(ETaxYsbResultEntity ysb, ETaxYwlx ywlx)
        {
            return Call<ETaxSbResultEntity>("YSB_RESULT", ywlx, new Dictionary<string, object> { { "ysb", ysb } });
        }

        /// <summary>附列资料查询</summary>
        public ETaxFlzlQueryResultEntity FLZL_SEL(string guid, ETaxYwlx ywlx, string lcId)
        {
            return Call<ETaxFlzlQueryResultEntity>("FLZL_SEL", ywlx, new Dictionary<string, object> { { "guid", guid }, { "lcID", lcId } });
        }

        /// <summary>单证申报文件上传</summary>
        public ETaxResultEntity DZZSSB_UP(string fileName, string filePath)
        {
            return Upload<ETaxResultEntity>("DZZSSB_UP", ETaxYwlx.申报, fileName, filePath, null);
        }

        /// <summary>单证预审文件上传</summary>
        public ETaxResultEntity DZYS_UP(string fileName, string filePath)
        {
            return Upload<ETaxResultEntity>("DZYS_UP", ETaxYwlx.单证预审, fileName, filePath, null);
        }

        /// <summary>特殊预审文件上传</summary>
        public ETaxResultEntity TSYS_UP(string fileName, string filePath, ETaxYwlx ywlx)
        {
            return Upload<ETaxResultEntity>("TSYS_UP", ywlx, fileName, filePath, null);
        }

        /// <summary>正式申报文件上传</summary>
        public ETaxResultEntity ZSSB_UP(string fileName, string filePath, string lcId)
        {
            return Upload<ETaxResultEntity>("ZSSB_UP", ETaxYwlx.申报, fileName, filePath, new Dictionary<string, object> { { "lcID", lcId } });
        }

        /// <summary>附列资料上传</summary>
        public ETaxFlzlUpResultEntity FLZL_UP(string fileName, string fileText, ETaxYwlx ywlx, string sbId, string fslx, string slzlCode, string flzlCode, string subId)
        {
            return Call<ETaxFlzlUpResultEntity>("FLZL_UP", ywlx, new Dictionary<string, object> { { "filename", fileName }, { "filetext", fileText }, { "sbId", sbId }, { "fslx", fslx }, { "slzlCode", slzlCode }, { "flzlCode", flzlCode }, { "subId", subId } });
        }

        /// <summary>附列资料确认提交</summary>
        public ETaxResultEntity FLZL_QRSB(string sbId, ETaxYwlx ywlx, string fslx)
        {
            return Call<ETaxResultEntity>("FLZL_QRSB", ywlx, new Dictionary<string, object> { { "sbId", sbId }, { "fslx", fslx } });
        }

        /// <summary>认证发票申请</summary>
        public ETaxResultEntity RZFP_UP(string fk_kp_date_b, string fk_kp_date_e)
        {
            return Call<ETaxResultEntity>("RZFP_UP", ETaxYwlx.FK, new Dictionary<string, object> { { "fk_kp_date_b", fk_kp_date_b }, { "fk_kp_date_e", fk_kp_date_e } });
        }

        /// <summary>认证发票状态查询</summary>
        public ETaxFkStatuseEntity RZFP_SEL()
        {
            return Call<ETaxFkStatuseEntity>("RZFP_SEL", ETaxYwlx.FK, null);
        }

        /// <summary>认证发票下载</summary>
        public ETaxResultEntity RZFP_DOWN()
        {
            return Call<ETaxFkResultEntity>("RZFP_DOWN", ETaxYwlx.FK, null);
        }

        /// <summary>发票是否已存在</summary>
        public ETaxFpExistResultEntity FP_Exist_Query(object fp, string fpdm, string fphm)
        {
            return Call<ETaxFpExistResultEntity>("FP_Exist_Query", ETaxYwlx.FK, new Dictionary<string, object> { { "fp", fp }, { "fpdm", fpdm }, { "fphm", fphm } });
        }

        /// <summary>反馈查询</summary>
        public ETaxFkInquiryResultEntity FkInquriy(string yscbh, ETaxYwlx ywlx)
        {
            return Call<ETaxFkInquiryResultEntity>("FkInquriy", ywlx, new Dictionary<string, object> { { "yscbh", yscbh } });
        }

        /// <summary>完税费证明查询</summary>
        public ETaxZSSBListResultEntity TaxInquery(string sbxh, string zsxm, ETaxYwlx ywlx)
        {
            return Call<ETaxZSSBListResultEntity>("TaxInquery", ywlx, new Dictionary<string, object> { { "sbxh", sbxh }, { "zsxm", zsxm } });
        }

        #endregion

        #region 通讯

        /// <summary>
        /// Sends a file (Base64 of its bytes) with its name; a file that cannot be read is reported
        /// like any other failure.
        /// </summary>
        private T Upload<T>(string operation, ETaxYwlx ywlx, string fileName, string filePath, Dictionary<string, object> args) where T : ETaxResultEntity, new()
        {
            string content;
            try
            {
                content = Convert.ToBase64String(File.ReadAllBytes(filePath));
            }
            catch (Exception ex)
            {
                return Failure<T>(ex.Message);
            }
            Dictionary<string, object> body = args ?? new Dictionary<string, object>();
            body["filename"] = fileName;
            body["fileContent"] = content;
            return Call<T>(operation, ywlx, body);
        }

        /// <summary>
        /// Posts one request and reads the answer; any failure (no server, bad answer) becomes a
        /// result with CODE "-7777" and the failure text.
        /// </summary>
        private T Call<T>(string operation, ETaxYwlx ywlx, Dictionary<string, object> args) where T : ETaxResultEntity, new()
        {
            try
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body["operation"] = operation;
                body["ywlx"] = ywlx.ToString();
                body["areaCode"] = areaCode;
                body["isFactory"] = isFactory;
                body["token"] = token;
                body["company"] = company;
                if (args != null)
                {
                    foreach (KeyValuePair<string, object> pair in args)
                    {
                        body[pair.Key] = pair.Value;
                    }
                }
                byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/" + operation);
                request.Method = "POST";
                request.ContentType = "application/json;charset=utf-8";
                request.ContentLength = data.Length;
                request.Timeout = 30000;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                string text;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                T result = JsonConvert.DeserializeObject<T>(text);
                if (result == null)
                {
                    return Failure<T>("empty answer from " + operation);
                }
                return result;
            }
            catch (Exception ex)
            {
                return Failure<T>(ex.Message);
            }
        }

        private static T Failure<T>(string message) where T : ETaxResultEntity, new()
        {
            T result = new T();
            result.CODE = ErrorCode;
            result.MSG = message;
            ETaxZSSBListResultEntity list = result as ETaxZSSBListResultEntity;
            if (list != null)
            {
                list.msgCode = ErrorCode;
                list.msgInfo = message;
            }
            return result;
        }

        #endregion
    }
}
