/*
 * Reads a code from the FXHX_CONFIG table, gathers the FXHX user name and password from
 * InterfaceClassLibrary, and queries purchase plans from the YCSB web service. The query builds a
 * ServiceEntity request, serializes it to JSON, and sends the XML form produced by JSON.JsonToXML.
 * It logs the request and the response to timestamped files. It then checks the return code in the
 * response head and turns each TRAN_INFO record into an ExpandoObject. The remaining classes are
 * plain string-property parameter holders for other interface calls.
 */
using System;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_Common;
using EvmeBex;
using System.Collections;
using CaldaNia.Properties;
using CaldaNia.WebReference;

namespace CaldaNia
{
    public partial class YCSBWebService
    {
        #region 获取ETRIMP_YCSB财政代码
        /// <summary>
        /// Returns, as a string, the scalar the data layer yields for the HelloWorld column of
        /// FXHX_CONFIG; the query text does not depend on the argument.
        /// </summary>
        public string GetETRIMP_FXHX_YCSBCPCodeBusiness(string mm)
        {
            string cpCode = string.Empty;
            string sql = "select HelloWorld from FXHX_CONFIG";
            DataOperate dataOperate = new DataOperate();
            cpCode = dataOperate.GetDataScalar(sql).ToString();
            return cpCode;
        }
        #endregion

        #region 获得财政部校验参数
        /// <summary>
        /// Hands the FXHX channel ID, user name and password back through out parameters, read from
        /// InterfaceClassLibrary properties, so callers can build requests and headers from one
        /// source.
        /// </summary>
        public void GetYCSB_Crypt(out string channelID, out string yhm, out string mm)
        {
            YcsbWebServiceService wsYcsb = new YcsbWebServiceService();
            RequestSOAPHeader wsYcsbHeader = new RequestSOAPHeader();
            wsYcsb.RequestSOAPHeaderValue = wsYcsbHeader;
            InterfaceClassLibrary wsInterface = new InterfaceClassLibrary();
            channelID = wsInterface.Channel_ID_FXHX;
            yhm = wsInterface.YHM_FXHX;
            mm = wsInterface.MM_FXHX;
            wsYcsbHeader.Password = wsInterface.GetYcsb_Crypt(wsInterface.MM_FXHX, 0);
        }
        #endregion

        #region 写接口工作日志
        /// <summary>
        /// Delegates to CommonFunctions.WriterLog with the same file name and content.
        /// </summary>
        public void WriterLog(string strFileName, string strContent)
        {
            CommonFunctions.WriterLog(strFileName, strContent);
        }
        #endregion

        #region YCSB 采购计划查询
        /// <summary>
        /// Sends one purchase-plan query for the given CPCODE and returns the records as dynamic
        /// objects; every failure is logged and rethrown as a plain Exception.
        /// </summary>
        public ExpandoObject[] YCSB_CGJHCX(string strFXHXCPDM)
        {
            try
            {
                // The request log name ends in a timestamp to the second, so two calls within one
                // second produce the same file name.
                string strFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"TempFileDirectory\代码测试\YCSB\采购计划查询\日志\" + DateTime.Now.ToString("yyyyMMddhhmmss") + "请求报文.log";
                string strContent = string.Empty;
                string strFileDirectory = System.AppDomain.CurrentDomain.BaseDirectory + @"TempFileDirectory\代码测试\YCSB\采购计划查询\";
                string strFile = strFileDirectory + DateTime.Now.ToString("yyyyMMddhhmmss");
                string methodName = "queryPurchTask";
                string channelID, yhm, mm;
                // yhm is later used both as the QSR field in the body and as the first argument of
                // queryPurchTask; mm feeds the SOAP header password.
                GetYCSB_Crypt(out channelID, out yhm, out mm);
                ServiceEntity ycsb_CGJHCX = new ServiceEntity();
                ServiceBody serviceBody = new ServiceBody();
                Head head = new Head();
                head.CHANNEL_ID = "FXTH001";
                head.TRAN_ID = "YSCBQS002";
                head.TRAN_SWCODE = "1100000901";
                head.TRAN_TOKEN = string.Empty;
                // A new GUID per call gives each request its own sequence number.
                head.TRAN_SEQ = Guid.NewGuid().ToString();
                // TRAN_DATE uses a 24-hour HH, unlike the hh used in the log file names, so the
                // two timestamps can differ for afternoon calls.
                head.TRAN_DATE = DateTime.Now.ToString("yyyyMMddHHmmss");
                Expand expand = new Expand();
                expand.CPCODE = strFXHXCPDM;
                head.EXPAND = expand;
                serviceBody.HEAD = head;
                Body body = new Body();
                Entities.YCSBEntities.QS001 qs001 = new Entities.YCSBEntities.QS001();
                qs001.CZDATE = DateTime.Now.ToString("yyyyMMdd");
                qs001.QSR = yhm;
                body.QS001 = qs001;
                Entities.YCSBEntities.QS002 qs002 = new Entities.YCSBEntities.QS002();
                qs002.CPCODE = strFXHXCPDM;
                qs002.CONT_NO = string.Empty;
                // Only page 1 with a page size of 10000 is requested, and the response's paging
                // info is never read, so any records past the first 10000 are not returned.
                qs002.PAGE_NUM = "1";
                qs002.PAGE_SIZE = "10000";
                body.QS002 = qs002;
                serviceBody.BODY = body;
                ycsb_CGJHCX.SERVICE = serviceBody;
                // With Newtonsoft's default settings, unset properties such as
                // Head.RTN_STATUS_INFO and RTN_DATA_INFO are written as JSON nulls.
                string strRequestJsonContent = JsonConvert.SerializeObject(ycsb_CGJHCX);
                //json判断合法性
                JObject jsonInfo = JObject.Parse(strRequestJsonContent);
                string strRequestXmlContent = JSON.JsonToXML(strRequestJsonContent);
                strContent = methodName + "\r\n请求信息\r\n" + strRequestJsonContent + "\r\n" + strRequestXmlContent;
                CommonFunctions.WriterLog(strFileName, strContent);

                YcsbWebServiceService webService = new YcsbWebServiceService();
                // The header object is attached first and its Password filled afterwards; this
                // works because the proxy holds the same reference, and the header must be
                // complete before queryPurchTask runs.
                RequestSOAPHeader webServiceHader = new RequestSOAPHeader();
                webService.RequestSOAPHeaderValue = webServiceHader;
                webServiceHader.Password = GetYCSB_Crypt(mm, 0);

                string strResponseJson = webService.queryPurchTask(yhm, strRequestXmlContent);
                // The XML conversion of the response is only used for the log; all parsing below
                // reads the JSON string.
                string strResponseXml = JSON.JsonToXML(strResponseJson);
                strFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"TempFileDirectory\代码测试\YCSB\采购计划查询\日志\" + DateTime.Now.ToString("yyyyMMddhhmmss") + "返回报文.log";
                strContent = methodName + "\r\n返回信息\r\n" + strResponseJson + "\r\n" + strResponseXml;
                CommonFunctions.WriterLog(strFileName, strContent);
                // The status is found at SERVICE.HEAD.RTN_STATUS_INFO. If any of these keys is
                // missing, the indexer yields null and ToString throws, which lands in the catch
                // block.
                JObject jObjectResponse = JObject.Parse(strResponseJson);
                JObject jObjectHead = JObject.Parse(jObjectResponse["SERVICE"]["HEAD"].ToString());
                JObject jObjectReStatus_info = JObject.Parse(jObjectHead["RTN_STATUS_INFO"].ToString());
                // Only RTN_CODE "000" lets execution continue. Any other code, for example "999",
                // throws with both the code and RTN_MSG in the message.
                if (jObjectReStatus_info["RTN_CODE"].ToString() == "000")
                {
                }
                else
                {
                    throw new Exception("接口报错，错误代码" + jObjectReStatus_info["RTN_CODE"].ToString() + "；错误说明" + jObjectReStatus_info["RTN_MSG"].ToString());
                }
                // The records sit in HEAD.TRAN_INFO rather than in BODY, and must form a JSON
                // array. An empty array yields an empty result.
                string strOutValue = jObjectHead["TRAN_INFO"].ToString();
                JArray jOutValues = JArray.Parse(strOutValue);
                ArrayList alPURCHTASK = new ArrayList();
                for (int i = 0; i < jOutValues.Count; i++)
                {
                    // Each array element is re-parsed from its text, so an element that is not a
                    // JSON object makes JObject.Parse throw.
                    JObject jObjectDJLL_Record = JObject.Parse(jOutValues[i].ToString());
                    // ExpandoObject lets each field be added by name at runtime, so callers read
                    // the results as dynamic members or dictionary keys.
                    dynamic dxperson = new ExpandoObject();
                    #region 数据赋值
                    //政府采购计划信息
                    dxperson.ID = GetIndexValueFromjObject(jObjectDJLL_Record, "ID");
                    dxperson.PROJ_CODE = GetIndexValueFromjObject(jObjectDJLL_Record, "PROJ_CODE");
                    dxperson.BILL_TYPE = GetIndexValueFromjObject(jObjectDJLL_Record, "BILL_TYPE");
                    dxperson.FISCAL_PROJ_CODE = GetIndexValueFromjObject(jObjectDJLL_Record, "FISCAL_PROJ_CODE");
                    dxperson.PROJ_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "PROJ_NAME");
                    dxperson.PROJ_CLASS_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "PROJ_CLASS_NAME");
                    dxperson.ATTR_CODE = GetIndexValueFromjObject(jObjectDJLL_Record, "ATTR_CODE");
                    dxperson.PROJ_ATTR_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "PROJ_ATTR_NAME");
                    dxperson.LIMIT_AMOUNT = GetIndexValueFromjObject(jObjectDJLL_Record, "LIMIT_AMOUNT");
                    dxperson.PREP_AMOUNT = GetIndexValueFromjObject(jObjectDJLL_Record, "PREP_AMOUNT");
                    dxperson.PURCHPLAN_AMOUNT = GetIndexValueFromjObject(jObjectDJLL_Record, "PURCHPLAN_AMOUNT");
                    dxperson.SUPP_INFO = GetIndexValueFromjObject(jObjectDJLL_Record, "SUPP_INFO");
                    dxperson.PAY_KIND_CODE = GetIndexValueFromjObject(jObjectDJLL_Record, "PAY_KIND_CODE");
                    dxperson.PAY_KIND_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "PAY_KIND_NAME");
                    dxperson.MAN_DEPT_CODE = GetIndexValueFromjObject(jObjectDJLL_Record, "MAN_DEPT_CODE");
                    dxperson.MAN_DEPT_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "MAN_DEPT_NAME");
                    dxperson.MANAGE_NO = GetIndexValueFromjObject(jObjectDJLL_Record, "MANAGE_NO");
                    dxperson.MANAGE_NO = GetIndexValueFromjObject(jObjectDJLL_Record, "MANAGE_NO");
                    dxperson.BILL_STATUS = GetIndexValueFromjObject(jObjectDJLL_Record, "BILL_STATUS");
                    dxperson.STATUS_NAME = GetIndexValueFromjObject(jObjectDJLL_Record, "STATUS_NAME");
                    dxperson.LAST_VER = GetIndexValueFromjObject(jObjectDJLL_Record, "LAST_VER");


                    alPURCHTASK.Add(dxperson);
                    #endregion
                }
                // ArrayList.ToArray with the element type yields a typed ExpandoObject array; a
                // plain ToArray would give object[].
                return (ExpandoObject[])alPURCHTASK.ToArray(typeof(ExpandoObject));
            }
            catch (Exception ex)
            {
                // The error log reuses the request log's naming pattern, so a failure in the same
                // second targets the same file name as the request log.
                string strFileName = System.AppDomain.CurrentDomain.BaseDirectory + @"TempFileDirectory\代码测试\YCSB\采购计划查询\日志\" + DateTime.Now.ToString("yyyyMMddhhmmss") + "请求报文.log";
                CommonFunctions.WriteExceptionLog(ex, strFileName);
                // Callers receive only the message; the original exception type and stack trace
                // survive only in the exception log.
                throw new Exception(ex.Message);
            }
        }
        #endregion

       

     

    }

/// <summary>
/// A holder for application and message parameters, all kept as strings; nothing in this file fills
/// or reads it.
/// </summary>
public class ETRIMP_YH_JSONPARAM
    {
        #region 接口参数
        public string AppId { get; set; }

        public string MID { get; set; }

        public string Version { get; set; }

        public string Statement { get; set; }
        #endregion
    }

    public class ETRIMP_YH_InAcctVerify
    {
        #region 接口参数
        public string InAcctID { get; set; }

        public string VerifyCode { get; set; }
        #endregion
    }

    /// <summary>
    /// Has the same two members as ETRIMP_YH_InAcctVerify, including InAcctID.
    /// </summary>
    public class ETRIMP_YH_OutAcctVerify
    {
        #region 接口参数
        public string InAcctID { get; set; }

        public string VerifyCode { get; set; }
        #endregion
    }

    public class ETRIMP_HQYE
    {
        #region 接口参数
        public string AcctID { get; set; }

        public string CurrencyCode { get; set; }
        #endregion
    }

    public class ETRIMP_GYJG
    {
        #region 接口参数
        public string AcctID { get; set; }

        public string SettleDate { get; set; }
      
        public string SerialNo { get; set; }
        #endregion
    }

    public class ETRIMP_GYNJ
    {
        #region 接口参数
        public string AcctID { get; set; }

        public string SettleDate { get; set; }

        public string SerialNo { get; set; }
        #endregion
    }

    /// <summary>
    /// Amount and client send time are strings, so their formatting is left entirely to whoever
    /// fills the object.
    /// </summary>
    public class ETRIMP_ZZZJ
    {
        #region 接口参数
        public string OutAcctID { get; set; }

        public string InAcctID { get; set; }

        public string Amt { get; set; }

        public string CurrencyCode { get; set; }

        public string PayStyle { get; set; }

        public string Summary { get; set; }

        public string SerialNo { get; set; }

        public string ClientSendDateTime { get; set; }

        public string OperKind { get; set; }
        #endregion
    }

    public class ETRIMP_ZZCX
    {
        #region 接口参数
        public string AcctID { get; set; }
        #endregion
    }
}
