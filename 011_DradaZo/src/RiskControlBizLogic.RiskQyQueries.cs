/*
 * Queries a remote credit service for risk data on a list of taxpayer identifiers and returns a
 * dictionary that holds either a "TABLE" entry with the results or a "CODE" entry with an error
 * code. QueryRiskQyInfo and QueryRiskInfoShowUrl share one paging loop: build a request for the
 * current page, call YCSBWebService, unwrap OutputParameters into ResultHeader (status and totals)
 * and PostData (rows), then advance the page. QueryWebRiskInfoShowUrl makes a single unpaged call
 * through interfaceClassLibrary, with its parameters serialized and encrypted under
 * SDWebInterfaceKey. The small overloads convert ghs records into GhsRecord and delegate to the
 * matching method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using CaldaNia;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Newtonsoft.Json;
using Entities;
using Newtonsoft.Json.Linq;

namespace DradaZo
{
    /// <summary>
    /// 风险控制业务逻辑处理层
    /// </summary>
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// 调用征信平台的境内查询接口查询企业高风险信息集合
        /// </summary>
        /// <param name="qyxxList">企业识别信息集合</param>
        /// <returns>查询企业高风险信息集合</returns>
        public Dictionary<string, object> QueryRiskQyInfo(List<string> qyxxList)
        {
            // Success and failure are told apart by key: a successful call leaves only "TABLE"
            // (NSRSBH mapped to GhsRecord), and any failure leaves only "CODE" = "0009", so
            // callers must check for "CODE" before reading "TABLE".
            Dictionary<string, object> returnDic = new Dictionary<string, object>();
            try
            {
                int pageNow = 0; //查询页码
                int pageTotal = 1; //总页码
                Dictionary<string, GhsRecord> queryReturnList = new Dictionary<string, GhsRecord>(); //查询结果集合
                // The loop treats pageTotal as a record count set from each response's
                // PAGE_TOTAL_NUM. Example with a page size of 50: pageNow 0 runs because 1 >= 0;
                // the reply gives 120, so pageNow becomes 1 (120 >= 50) and then 2 (120 >= 100),
                // and stops at 3 (120 < 150). That sends pages 0, 1 and 2.
                while (pageTotal >= GlobalSystemParam.OnlinePageSize * pageNow)
                {
                    // The request is rebuilt on every pass, so only PAGE_NEXT_NUM differs between
                    // pages.
                    RiskInfoQueryExpand riskInfoQueryExp = new RiskInfoQueryExpand()
                    {
                        CPCODE = GlobalSystemParam.Cpcode,
                        PAGE_PER_NUM = GlobalSystemParam.OnlinePageSize.ToString(),  //每页记录数
                        PAGE_NEXT_NUM = pageNow.ToString(),  //当前页
                        TABLE = new List<RiskInfoQuery>()
                    }; //风险信息查询请求实体类

                    // The full identifier list goes out with every page request. An empty list
                    // still sends a request whose TABLE is empty.
                    qyxxList.ForEach(item =>
                    {
                        riskInfoQueryExp.TABLE.Add(new RiskInfoQuery() { NSRSBH = item });
                    });

                    // A null reply ends the whole call with "0009", and rows gathered from earlier
                    // pages are dropped.
                    JObject returnJson = YCSBWebService.Instance.FXHX_JCXX_LIST(riskInfoQueryExp);
                    if (returnJson != null)
                    {
                        //解析返回的内容
                        JObject WbJsonObj = JObject.Parse(returnJson["OutputParameters"].ToString());//解析WB
                        JObject ResultHeader = JObject.Parse(WbJsonObj["ResultHeader"].ToString());
                        RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(ResultHeader["RtnStatusInfo"].ToString());
                        RtnDataInfo data = JsonConvert.DeserializeObject<RtnDataInfo>(ResultHeader["RtnDataInfo"].ToString());

                        // Only RTN_CODE "200" advances the page. Any other code returns "0009" at
                        // once and discards rows already collected.
                        if (status.RTN_CODE.Equals("200"))
                        {
                            // The page counter moves before the new total is read. A
                            // PAGE_TOTAL_NUM that is not numeric throws inside the try and ends as
                            // "0009".
                            pageNow++;
                            pageTotal = Convert.ToInt32(data.PAGE_TOTAL_NUM);

                            JObject postDataJson = JObject.Parse(WbJsonObj["PostData"].ToString());
                            // A page with no TABLE adds no rows, but paging still goes on.
                            if (postDataJson["TABLE"] != null)
                            {
                                JArray tableArrays = JArray.Parse(postDataJson["TABLE"].ToString());
                                if (tableArrays.Count > 0)
                                {
                                    foreach (JToken tableItem in tableArrays)
                                    {
                                        GhsRecord tableItemObj = new GhsRecord();
                                        // The returned NSRSBH fills both ghs_id and nsrzh_id, and
                                        // it also serves as the dictionary key below.
                                        tableItemObj.ghs_id = tableItem["NSRSBH"].ToString(); tableItemObj.nsrzh_id = tableItem["NSRSBH"].ToString();
                                        // The SCZT and DRRQ dates are parsed only when they are
                                        // non-blank. A value that Convert.ToDateTime cannot parse
                                        // throws and fails the whole call with "0009".
                                        if (!string.IsNullOrEmpty(tableItem["SCZT"].ToString().Trim()))
                                        {
                                            tableItemObj.dw_ins_time = Convert.ToDateTime(tableItem["SCZT"].ToString());
                                        }
                                        // NSRNSRSBH, NSRMC, TYSHXYDM, CPCODE, ZCDZ, SCJYDZ and
                                        // FDDBRXM are decrypted with DES_CBC_Decrypt under
                                        // GlobalSystemParam.DES_CBC_Crypt_Key. The other fields
                                        // are copied as plain text. Here the decrypted value is
                                        // upper-cased.
                                        tableItemObj.nsrdj_no = CommonFunctions.DES_CBC_Decrypt(tableItem["NSRNSRSBH"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key).ToUpper();
                                        tableItemObj.nsrmc = CommonFunctions.DES_CBC_Decrypt(tableItem["NSRMC"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        tableItemObj.shxy_no = CommonFunctions.DES_CBC_Decrypt(tableItem["TYSHXYDM"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        tableItemObj.sf_cktmsbaqy = tableItem["SF_CKTMSBAQY"].ToString();
                                        tableItemObj.sf_ckghqy = tableItem["SF_CKGHQY"].ToString();
                                        // For CPCODE the ciphertext is upper-cased before it is
                                        // decrypted, the reverse of the order used for nsrdj_no
                                        // above.
                                        tableItemObj.cpcode = CommonFunctions.DES_CBC_Decrypt(tableItem["CPCODE"].ToString().ToUpper(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        if (!string.IsNullOrEmpty(tableItem["DRRQ"].ToString().Trim()))
                                        {
                                            tableItemObj.cktmsbarq = Convert.ToDateTime(tableItem["DRRQ"].ToString());
                                        }
                                        tableItemObj.djzclxmc = tableItem["DJZCLXMC"].ToString();
                                        tableItemObj.nsrlbmc = tableItem["NSRLBNAME"].ToString();
                                        tableItemObj.qylx_dm = tableItem["QYLXDM_II"].ToString();
                                        tableItemObj.qylx_mc = tableItem["QYLXMC"].ToString();
                                        tableItemObj.qyxz = tableItem["NSRXZ"].ToString();
                                        tableItemObj.nsrxydj = tableItem["NSRXYDJ"].ToString();
                                        tableItemObj.flgl_dm = tableItem["FLGLMC"].ToString();
                                        tableItemObj.nsrzt_dm = tableItem["NSRZT_DM"].ToString();
                                        tableItemObj.nsrzt_mc = tableItem["NSRZT_MC"].ToString();
                                        tableItemObj.zcdz = CommonFunctions.DES_CBC_Decrypt(tableItem["ZCDZ"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        tableItemObj.scjydz = CommonFunctions.DES_CBC_Decrypt(tableItem["SCJYDZ"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        tableItemObj.jyfw = tableItem["JYFW"].ToString();
                                        tableItemObj.fddbrxm = CommonFunctions.DES_CBC_Decrypt(tableItem["FDDBRXM"].ToString(), GlobalSystemParam.DES_CBC_Crypt_Key);
                                        tableItemObj.gbhy_dl_dm = tableItem["GBHY_DL_DM"].ToString();
                                        tableItemObj.gbhy_dl_mc = tableItem["GBHY_DL_MC"].ToString();
                                        tableItemObj.gbhy_zl_dm = tableItem["GBHY_ZL_DM"].ToString();
                                        tableItemObj.gbhy_zl_mc = tableItem["GBHY_ZL_MC"].ToString();
                                        tableItemObj.gbhy_dm = tableItem["GBHY_DM"].ToString();
                                        tableItemObj.gbhy_mc = tableItem["GBHY_MC"].ToString();
                                        tableItemObj.sj_dm = tableItem["SJ_DM"].ToString();
                                        tableItemObj.sj_mc = tableItem["SJ_MC"].ToString();
                                        tableItemObj.ds_dm = tableItem["DS_DM"].ToString();
                                        tableItemObj.ds_mc = tableItem["DS_MC"].ToString();
                                        tableItemObj.qx_dm = tableItem["QX_DM"].ToString();
                                        tableItemObj.qx_mc = tableItem["QX_MC"].ToString();
                                        tableItemObj.zdsswf_sl = tableItem["ZDSSWF"].ToString();
                                        tableItemObj.qsgg_sl = tableItem["QSGG"].ToString();
                                        tableItemObj.xzcfgs_sl = tableItem["XZCFGS"].ToString();
                                        tableItemObj.sxqymd_sl = tableItem["SXQYMD"].ToString();
                                        tableItemObj.jyycml_sl = tableItem["JYYCML"].ToString();
                                        tableItemObj.fz_zf = tableItem["FXZF"].ToString();
                                        // Every record from this query gets fxdj and ysfxdj set to
                                        // "1" whatever the reply contains.
                                        tableItemObj.fxdj = "1";
                                        tableItemObj.ysfxdj = "1";
                                        // Dictionary.Add throws ArgumentException if an NSRSBH
                                        // repeats, whether within a page or across pages. The
                                        // catch then replaces the whole result with "0009".
                                        queryReturnList.Add(tableItem["NSRSBH"].ToString(), tableItemObj);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A non-200 status returns immediately with "0009".
                            pageTotal = -1; returnDic["CODE"] = "0009"; return returnDic;
                        }
                    }
                    else { returnDic["CODE"] = "0009"; return returnDic; }
                }
                // TABLE is stored only after every page has been read, so callers never see a
                // partial set.
                returnDic["TABLE"] = queryReturnList;
            }
            catch (Exception ex)
            {
                // Any exception is logged with a fixed message and the caller gets only "0009",
                // with no TABLE.
                CommonFunctions.WriteExceptionLog(ex, "境内查询接口查询失败");
                returnDic["CODE"] = "0009";
            }

            return returnDic;
        }

        /// <summary>
        /// 调用征信平台的境内查询接口查询企业高风险页面地址集合
        /// </summary>
        /// <param name="qyxxList">企业识别信息集合</param>
        /// <returns>查询企业高风险页面地址集合</returns>
        public Dictionary<string, object> QueryRiskInfoShowUrl(List<string> qyxxList)
        {
            // Uses the same paging rules as QueryRiskQyInfo, but calls FXHX_HTTPURL_LIST and keeps
            // only a map from NSRSBH to the SZLJ string.
            Dictionary<string, object> returnDic = new Dictionary<string, object>();
            try
            {
                int pageNow = 0; //查询页码
                int pageTotal = 1; //总页码
                Dictionary<string, string> queryReturnList = new Dictionary<string, string>(); //查询结果集合
                while (pageTotal >= GlobalSystemParam.OnlinePageSize * pageNow)
                {
                    RiskInfoQueryExpand riskInfoQueryExp = new RiskInfoQueryExpand()
                    {
                        CPCODE = GlobalSystemParam.Cpcode,
                        PAGE_PER_NUM = GlobalSystemParam.OnlinePageSize.ToString(),  //每页记录数
                        PAGE_NEXT_NUM = pageNow.ToString(),  //当前页
                        TABLE = new List<RiskInfoQuery>()
                    }; //风险信息查询请求实体类

                    qyxxList.ForEach(item =>
                    {
                        riskInfoQueryExp.TABLE.Add(new RiskInfoQuery() { NSRSBH = item });
                    });

                    JObject returnJson = YCSBWebService.Instance.FXHX_HTTPURL_LIST(riskInfoQueryExp);
                    if (returnJson != null)
                    {
                        //解析返回的内容
                        JObject WbJsonObj = JObject.Parse(returnJson["OutputParameters"].ToString());//解析WB
                        JObject ResultHeader = JObject.Parse(WbJsonObj["ResultHeader"].ToString());
                        RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(ResultHeader["RtnStatusInfo"].ToString());
                        RtnDataInfo data = JsonConvert.DeserializeObject<RtnDataInfo>(ResultHeader["RtnDataInfo"].ToString());

                        if (status.RTN_CODE.Equals("200"))
                        {
                            pageNow++;
                            pageTotal = Convert.ToInt32(data.PAGE_TOTAL_NUM);

                            JObject postDataJson = JObject.Parse(WbJsonObj["PostData"].ToString());
                            if (postDataJson["TABLE"] != null)
                            {
                                JArray tableArrays = JArray.Parse(postDataJson["TABLE"].ToString());
                                if (tableArrays.Count > 0)
                                {
                                    foreach (JToken tableItem in tableArrays)
                                    {
                                        // A repeated NSRSBH throws here and the whole call returns
                                        // "0009".
                                        queryReturnList.Add(tableItem["NSRSBH"].ToString(), tableItem["SZLJ"].ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            pageTotal = -1; returnDic["CODE"] = "0009"; return returnDic;
                        }
                    }
                    else { returnDic["CODE"] = "0009"; return returnDic; }
                }
                returnDic["TABLE"] = queryReturnList;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "境内查询接口查询失败");
                returnDic["CODE"] = "0009";
            }

            return returnDic;
        }

        /// <summary>
        /// 开户行记录（表 khh）的插入语句：uuid 为所属客户的编号
        /// </summary>
        public string GetKhhInsertSql(khh entity)
        {
            // Builds a column-to-value map for table khh and lets dataOperate.GetInsSql produce
            // the statement text.
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "uuid", entity.uuid }, { "khh_mc", entity.khh_mc }, { "acc_no", entity.acc_no }, { "sjly", entity.sjly }
            };
            return dataOperate.GetInsSql("khh", data);
        }

        /// <summary>
        /// 开票通知单表头（供货商记录只取其编号）
        /// </summary>
        public string GetInserttzdData(string tzd_id, Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx, ghs ghsData, gxht gxhtData, string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx)
        {
            // Only ghs_id is carried over from ghsData. The GhsRecord overload sees every other
            // supplier field at its default value.
            return GetInserttzdData(tzd_id, rdxx, new GhsRecord() { ghs_id = ghsData.ghs_id }, gxhtData, kptzs, Sum_je, Sum_se, jshjXx);
        }

        /// <summary>
        /// 调用税电共享接口查询企业风险页面地址集合（供货商记录：信用代码优先，其次税号）
        /// </summary>
        public Dictionary<string, object> QueryWebRiskInfoShowUrl(List<ghs> ghsList, CommonEnum.GhsType type)
        {
            // Each ghs becomes a GhsRecord whose nsrzh_id is shxy_no when that is non-empty, and
            // nsrdj_no otherwise. Example: shxy_no "" with nsrdj_no "A1" sends "A1". A null
            // ghsList makes Select throw ArgumentNullException before the try below.
            return QueryWebRiskInfoShowUrl(ghsList.Select(g => new GhsRecord() { nsrzh_id = string.IsNullOrEmpty(g.shxy_no) ? g.nsrdj_no : g.shxy_no }).ToList(), type);
        }

        /// <summary>
        /// 调用税电共享接口查询企业风险页面地址集合
        /// </summary>
        /// <param name="qyxxList">企业识别信息集合</param>
        /// <param name="type">查询类型</param>
        /// <returns>查询企业高风险页面地址集合</returns>
        public Dictionary<string, object> QueryWebRiskInfoShowUrl(List<GhsRecord> qyxxList, CommonEnum.GhsType type)
        {
            // A single unpaged call: whatever the service returns in one reply is the whole
            // result.
            Dictionary<string, object> returnDic = new Dictionary<string, object>();
            try
            {
                Dictionary<string, string> queryReturnList = new Dictionary<string, string>(); //查询结果集合
                RiskControlWebInterfaceEntity jsonParam = new RiskControlWebInterfaceEntity()
                {
                    ywlx = "YCSB_WEB",
                    method = "FXHX_HTTPURL_LIST",
                    TABLE = new List<RiskInfoQuery>()
                };  //web接口调用参数

                // Identifies this installation using SysInformation.SysInfo and
                // GlobalSystemParam.Swcode_FXFK. It is serialized to JSON and encrypted into the
                // token that the interface expects on every call.
                WebInterfaceQyxxParam param = new WebInterfaceQyxxParam()
                {
                    cpcode = SysInformation.SysInfo.Cpcode,
                    nsrdjNo = SysInformation.SysInfo.Nsrdj_no,
                    shxyNo = SysInformation.SysInfo.Shxy_no,
                    tranSwcode = GlobalSystemParam.Swcode_FXFK
                }; //web接口调用参数每次都需要包含参数

                jsonParam.token = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(param), GlobalSystemParam.SDWebInterfaceKey);
                // After encryption, '+' becomes %2B and '&' becomes %26; no other characters are
                // escaped. The same two replacements are applied to param1 below.
                jsonParam.token = jsonParam.token.Replace("+", "%2B"); //将加号做转义；
                jsonParam.token = jsonParam.token.Replace("&", "%26");  //将and符号做转义

                // TABLE must be filled before the next step, because jsonParam, token included, is
                // serialized and encrypted as a whole into param1. The token is therefore
                // encrypted twice: once alone and once inside param1.
                qyxxList.ForEach(item =>
                {
                    jsonParam.TABLE.Add(new RiskInfoQuery() { NSRSBH = item.nsrzh_id });
                });
                string param1 = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(jsonParam), GlobalSystemParam.SDWebInterfaceKey);
                param1 = param1.Replace("+", "%2B"); //将加号做转义；
                param1 = param1.Replace("&", "%26");  //将and符号做转义
                //根据web接口调用规则，token中的内容需要先序列化成json字符串去调用加密接口
                RiskControlWebEntity webJson = new RiskControlWebEntity()
                {
                    ywlx = "YCSB_WEB",
                    method = "FXHX_HTTPURL_LIST",
                    param = param1
                };  //风险信息查询web接口参数
                // The outer envelope repeats ywlx and method in plain form next to the encrypted
                // param.
                string paramJson = JsonConvert.SerializeObject(webJson);
                string result = interfaceClassLibrary.RiskControlWebInerfaceOperate(paramJson);
                //判断返回的code是否为200，为200则成功，其他则失败
                if (!string.IsNullOrEmpty(result))
                {
                    // If result deserializes to null, neither CODE nor an early return happens, so
                    // the call falls through and returns an empty TABLE.
                    SDWebInterfaceReturnEntity resultJson = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(result);
                    if (resultJson != null)
                    {
                        // On a non-200 code, CODE holds the service's msg text rather than "0009",
                        // so callers can show that message.
                        if (resultJson.code == "200")
                        {
                            // On code 200, msg must be a JSON object with a TABLE array. If TABLE
                            // is missing, ToString runs on null and the catch returns "0009".
                            JObject returnJson = JObject.Parse(resultJson.msg);
                            if (returnJson != null)
                            {
                                JArray tableArrays = JArray.Parse(returnJson["TABLE"].ToString());
                                if (tableArrays.Count > 0)
                                {
                                    foreach (JToken tableItem in tableArrays)
                                    {
                                        // A repeated NSRSBH makes Add throw, and the call ends
                                        // with "0009".
                                        queryReturnList.Add(tableItem["NSRSBH"].ToString(), tableItem["SZLJ"].ToString());
                                    }
                                }
                            }
                            else { returnDic["CODE"] = "0009"; }
                        }
                        else { returnDic["CODE"] = resultJson.msg; return returnDic; }
                    }
                }
                else { returnDic["CODE"] = "0009"; return returnDic; }
                returnDic["TABLE"] = queryReturnList;
            }
            catch (Exception ex)
            {
                // Logged with its own message so these failures can be told apart from the paged
                // queries above.
                CommonFunctions.WriteExceptionLog(ex, "税电共享接口查询失败");
                returnDic["CODE"] = "0009";
            }

            return returnDic;
        }
    }
}
