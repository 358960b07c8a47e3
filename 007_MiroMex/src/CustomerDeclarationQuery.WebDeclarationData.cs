/*
 * Pulls customs declaration and warehouse-entry data from a remote web interface, reports results
 * back to it, and updates local delivery flags. QueryWebBgdDataInfo, QueryWebFPDataInfo and
 * UpdateWebFPDataInfo follow the same exchange. Each one wraps an AICustomsBGDEntity, holding qyId
 * and yhId from GlobalSystemParam, in a RiskControlWebInterfaceEntity and encrypts it with
 * SDWebInterfaceKey. The request goes through InterfaceGateway, and only a reply whose code is
 * "0000" is treated as success. UpdateWebBgdInfo merges caller-supplied numbers with rows read
 * through DataFunctions and sends them through _platformProcessing. SetXXJCStatus issues a single
 * SQL update through dataOperate.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using DataAccess_CustomsDeclaration;
using Entities.CustomsDeclaration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entities.YCSBEntities;

namespace MiroMex
{
    public partial class CustomerDeclarationQuery
    {
        /// <summary>
        /// Creates the four helpers the methods below use: dataOperate for SetXXJCStatus,
        /// InterfaceGateway for the three web calls, DataFunctions for the lookup in
        /// UpdateWebBgdInfo and _platformProcessing for the XTAI_BGDUPDATE send.
        /// </summary>
        public CustomerDeclarationQuery()
        {
            dataOperate = new DataOperate();
            InterfaceGateway = new InterfaceClassLibrary();
            DataFunctions = new DataOperationFunctions();
            _platformProcessing = new PlatformProcessing();
        }

        /// <summary>
        /// 查询报关单数据
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebBgdDataInfo(string startDate, string endDate)
        {
            // The caller reads two keys from this dictionary. "dataForExport" holds the parsed
            // list and "errormessage" is set only on failure. If an exception is thrown, only
            // "errormessage" is present, because the assignment after the branches is skipped.
            Dictionary<string, object> resultDt = new Dictionary<string, object>();
            try
            {
                List<CustomsDeclarationForExport> customsDeclarationForExportList = new List<CustomsDeclarationForExport>();
                RiskControlWebInterfaceEntity riskControlWebInterfaceEntity = new RiskControlWebInterfaceEntity();
                // ywlx and method select the remote operation. This method uses the BGLJDSJQUERY
                // method with the date range as its filter.
                riskControlWebInterfaceEntity.ywlx = "PLATFORMBUSINESS";
                riskControlWebInterfaceEntity.method = "BGLJDSJQUERY";
                AICustomsBGDEntity rquestNbillEntity = new AICustomsBGDEntity()
                {
                    qyId = GlobalSystemParam.XTTSAISettings.qyId,
                    yhId = GlobalSystemParam.XTTSAISettings.yhId,
                    ljDateStartDate = startDate,
                    ljDateEndDate = endDate
                };

                // The request entity is serialized to JSON and encrypted with the shared interface
                // key. The result becomes the param field of the outer envelope, and only the
                // envelope itself is sent as plain JSON.
                riskControlWebInterfaceEntity.param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(rquestNbillEntity), GlobalSystemParam.SDWebInterfaceKey);
                // Each '+' and '=' in the encrypted text is replaced by its percent-encoded form.
                // The two replacements can run in either order, because neither "%2b" nor "%3d"
                // contains '+' or '='.
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("+", "%2b");
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("=", "%3d");
                string requestData = JsonConvert.SerializeObject(riskControlWebInterfaceEntity);
                string webInfo = InterfaceGateway.XTAiWebInerfaceOperate(requestData);


                // An empty reply sets the fixed failure message. A reply that deserializes to null
                // sets no message at all, so the caller then gets only an empty "dataForExport"
                // list.
                if (!string.IsNullOrEmpty(webInfo))
                {
                    SDWebInterfaceReturnEntity sdWebInterfaceReturnEntity = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(webInfo);
                    if (sdWebInterfaceReturnEntity != null)
                    {
                        // Any code other than "0000" copies the remote msg into "errormessage".
                        // The empty list is still returned under "dataForExport".
                        if (sdWebInterfaceReturnEntity.code == "0000")
                        {
                            //业务数据
                            JArray arrayBody = JArray.Parse(sdWebInterfaceReturnEntity.Body);
                            if (arrayBody.Count > 0)
                            {
                                bool useHTInHXD = false;
                                bool isLimitedLengthHTInHXD = false;
                                OptionXMLManager optionXMLManager = new OptionXMLManager();
                                // The option file supplies useHTInHXD, which decides below whether
                                // inv_no comes from the contract number or from the invoice field.
                                optionXMLManager.GetHtNoForInvNo(out useHTInHXD, out isLimitedLengthHTInHXD);
                                foreach (var arrBody in arrayBody)
                                {
                                    CustomsDeclarationForExport customsDeclarationForExport = new CustomsDeclarationForExport();
                                    // Each element is read by fixed field names. A missing field
                                    // yields a null token, so ToString throws and the outer catch
                                    // discards the whole batch rather than skipping the one row.
                                    customsDeclarationForExport.bgd_no = arrBody["blBgdCode"].ToString();
                                    customsDeclarationForExport.hgdjc_no = arrBody["blHgdCode"].ToString();
                                    customsDeclarationForExport.hxd_no = arrBody["blSealUp"].ToString();
                                    // blCheckDate must match "yyyy-MM-dd HH:mm:ss" exactly, for
                                    // example "2020-01-31 08:05:00". A value such as "2020-1-31"
                                    // throws FormatException and ends the method in the catch
                                    // block.
                                    customsDeclarationForExport.lj_date = DateTime.ParseExact(arrBody["blCheckDate"].ToString(),"yyyy-MM-dd HH:mm:ss", null);
                                    // sb_date is not read from the reply. It is set to the same
                                    // value as lj_date.
                                    customsDeclarationForExport.sb_date = customsDeclarationForExport.lj_date;
                                    customsDeclarationForExport.spxh = arrBody["blProdnum"].ToString();
                                    customsDeclarationForExport.cmcode = arrBody["blProdCode"].ToString();
                                    customsDeclarationForExport.cmname = arrBody["blProdName"].ToString();
                                    customsDeclarationForExport.fd_unit = arrBody["blProdUnit"].ToString();
                                    // Quantities and amounts are converted through
                                    // CommonFunctions.ToDecimal, while the unit, currency and mark
                                    // fields stay as raw strings.
                                    customsDeclarationForExport.fd_qnt = CommonFunctions.ToDecimal(arrBody["blProdQty"].ToString());
                                    customsDeclarationForExport.fd2_qnt = CommonFunctions.ToDecimal(arrBody["blOtherQty"].ToString());
                                    customsDeclarationForExport.fd2_unit = arrBody["blOtherUnit"].ToString();
                                    customsDeclarationForExport.cj_unit = arrBody["blLegUnit"].ToString();
                                    customsDeclarationForExport.cj_qnt = CommonFunctions.ToDecimal(arrBody["blLegQty"].ToString());
                                    customsDeclarationForExport.cj_type = arrBody["blLegMark"].ToString();
                                    customsDeclarationForExport.yb_bz = arrBody["blRmbCurcode"].ToString();
                                    customsDeclarationForExport.yb_amt = CommonFunctions.ToDecimal(arrBody["blRmbValue"].ToString());
                                    customsDeclarationForExport.yf_bz = arrBody["blInsurCome"].ToString();
                                    customsDeclarationForExport.yf = CommonFunctions.ToDecimal(arrBody["blInsurValue"].ToString());
                                    customsDeclarationForExport.yf_type = arrBody["blInsurMark"].ToString();
                                    customsDeclarationForExport.bf_bz = arrBody["blFreightCurcode"].ToString();
                                    customsDeclarationForExport.bf = CommonFunctions.ToDecimal(arrBody["blFreightValue"].ToString());
                                    customsDeclarationForExport.bf_type = arrBody["blFreightMark"].ToString();
                                    customsDeclarationForExport.zf_bz = arrBody["blPackingCurcode"].ToString();
                                    customsDeclarationForExport.zf = CommonFunctions.ToDecimal(arrBody["blPackingValue"].ToString());
                                    customsDeclarationForExport.zf_type = arrBody["blPackingMark"].ToString();
                                    customsDeclarationForExport.ht_no = arrBody["blHtCode"].ToString();
                                    customsDeclarationForExport.traf_name = arrBody["trafName"].ToString();
                                    customsDeclarationForExport.tdcode = arrBody["tdcode"].ToString();
                                    if (useHTInHXD)
                                    {
                                        // When contract numbers are used as invoice numbers,
                                        // blHtCode is passed through SubstringGetByteValue with a
                                        // limit of 30 instead of taking blInvnoCode.
                                        customsDeclarationForExport.inv_no = CommonFunctions.SubstringGetByteValue(arrBody["blHtCode"].ToString(), 30);
                                    }
                                    else
                                    {
                                        customsDeclarationForExport.inv_no = arrBody["blInvnoCode"].ToString();
                                    }
                                    // bl_add_time is converted with ConvertStringToDateTime rather
                                    // than ParseExact, so it is not held to the fixed format used
                                    // for blCheckDate.
                                    customsDeclarationForExport.YdAddTime = CommonFunctions.ConvertStringToDateTime(arrBody["bl_add_time"].ToString());

                                    customsDeclarationForExportList.Add(customsDeclarationForExport);
                                }
                            }

                        }
                        else
                        {
                            resultDt["errormessage"] = sdWebInterfaceReturnEntity.msg;
                        }
                    }
                }
                else
                {
                    resultDt["errormessage"] = "获取数据失败";
                }
                resultDt["dataForExport"] = customsDeclarationForExportList;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "从LJH接口查询报关单数据");
                resultDt["errormessage"] = "获取数据失败";
            }
            return resultDt;
        }

        /// <summary>
        /// 从接口查进仓单数据
        /// </summary>
        /// <param name="bgdNoList"></param>
        /// <returns></returns>
        public Dictionary<string, object> QueryWebFPDataInfo(List<string> bgdNoList)
        {
            Dictionary<string, object> resultDt = new Dictionary<string, object>();
            try
            {
                // Maps each invoice number (blInvnoCode) to the declaration numbers (blBgdCode)
                // returned under it. For example, rows (I1,B1), (I1,B2) and (I2,B3) produce
                // {I1:[B1,B2], I2:[B3]}.
                Dictionary<string, List<string>> fpData = new Dictionary<string, List<string>>();

                RiskControlWebInterfaceEntity riskControlWebInterfaceEntity = new RiskControlWebInterfaceEntity();
                riskControlWebInterfaceEntity.ywlx = "PLATFORMBUSINESS";
                // Uses the JCDQUERY method and sends the caller's declaration numbers as bgdNo
                // instead of a date range.
                riskControlWebInterfaceEntity.method = "JCDQUERY";
                AICustomsBGDEntity rquestNbillEntity = new AICustomsBGDEntity()
                {
                    qyId = GlobalSystemParam.XTTSAISettings.qyId,
                    yhId = GlobalSystemParam.XTTSAISettings.yhId,
                    bgdNo = bgdNoList
                };

                riskControlWebInterfaceEntity.param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(rquestNbillEntity), GlobalSystemParam.SDWebInterfaceKey);
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("+", "%2b");
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("=", "%3d");
                string requestData = JsonConvert.SerializeObject(riskControlWebInterfaceEntity);
                string webInfo = InterfaceGateway.XTAiWebInerfaceOperate(requestData);


                if (!string.IsNullOrEmpty(webInfo))
                {
                    SDWebInterfaceReturnEntity sdWebInterfaceReturnEntity = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(webInfo);
                    if (sdWebInterfaceReturnEntity != null)
                    {
                        if (sdWebInterfaceReturnEntity.code == "0000")
                        {
                            //业务数据
                            JArray arrayBody = JArray.Parse(sdWebInterfaceReturnEntity.Body);
                            if (arrayBody.Count > 0)
                            {
                                foreach (var arrBody in arrayBody)
                                {
                                    // Repeated pairs are not removed, so the same declaration
                                    // number can appear twice in one invoice's list. A missing
                                    // blInvnoCode or blBgdCode throws and ends in the catch block.
                                    if (fpData.ContainsKey(arrBody["blInvnoCode"].ToString()))
                                    {
                                        fpData[arrBody["blInvnoCode"].ToString()].Add(arrBody["blBgdCode"].ToString());
                                    }
                                    else
                                    {
                                        fpData.Add(arrBody["blInvnoCode"].ToString(), new List<string>() { arrBody["blBgdCode"].ToString() });
                                    }
                                }
                            }
                        }
                        else
                        {
                            resultDt["errormessage"] = sdWebInterfaceReturnEntity.msg;
                        }
                    }
                }
                else
                {
                    resultDt["errormessage"] = "获取数据失败";
                }
                // "dataForExport" here is the invoice-to-declarations dictionary, not a list of
                // entities, and it is also set, empty, on the non-exception error paths.
                resultDt["dataForExport"] = fpData;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "从LJH接口查询报关单数据");
                resultDt["errormessage"] = "获取数据失败";
            }
            return resultDt;
        }
        /// <summary>
        /// 从接口描述报关单成功的进仓单
        /// </summary>
        /// <param name="bgdNoList"></param>
        /// <returns></returns>
        public string UpdateWebFPDataInfo(List<Entities.YCSBEntities.BGDEntity> bgdNoList)
        {
            // Returns a status string. A success reply gives "更新成功" and a non-"0000" code gives
            // the remote msg. An empty reply or an exception gives the fixed failure message, and
            // a reply that deserializes to null leaves the string empty.
            string result = string.Empty;
            try
            {
                RiskControlWebInterfaceEntity riskControlWebInterfaceEntity = new RiskControlWebInterfaceEntity();
                riskControlWebInterfaceEntity.ywlx = "PLATFORMBUSINESS";
                // Uses JCDUPDATE and sends the caller's BGDEntity list as body unchanged.
                riskControlWebInterfaceEntity.method = "JCDUPDATE";
                AICustomsBGDEntity rquestNbillEntity = new AICustomsBGDEntity()
                {
                    qyId = GlobalSystemParam.XTTSAISettings.qyId,
                    yhId = GlobalSystemParam.XTTSAISettings.yhId,
                    body = bgdNoList
                };

                riskControlWebInterfaceEntity.param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(rquestNbillEntity), GlobalSystemParam.SDWebInterfaceKey);
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("+", "%2b");
                riskControlWebInterfaceEntity.param = riskControlWebInterfaceEntity.param.Replace("=", "%3d");
                string requestData = JsonConvert.SerializeObject(riskControlWebInterfaceEntity);
                string webInfo = InterfaceGateway.XTAiWebInerfaceOperate(requestData);


                if (!string.IsNullOrEmpty(webInfo))
                {
                    SDWebInterfaceReturnEntity sdWebInterfaceReturnEntity = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(webInfo);
                    if (sdWebInterfaceReturnEntity != null)
                    {
                        if (sdWebInterfaceReturnEntity.code == "0000")
                        {
                            result = "更新成功";
                        }
                        else
                        {
                            result = sdWebInterfaceReturnEntity.msg;
                        }
                    }
                }
                else
                {
                    result = "获取数据失败";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "从LJH接口查询报关单数据");
                result = "获取数据失败";
            }
            return result;
        }

        #region 修改报关单状态为删改审核中
        /// <summary>
        /// 提交修改报关单
        /// </summary>
        /// <param name="yshBgdList">已审核多报关单号对应的核放单号</param>
        /// <param name="detectBgdList">查验多报关单号</param>
        /// <returns></returns>
        public Dictionary<string, object> UpdateWebBgdInfo(List<string> yshBgdList, List<string> detectBgdList)
        {
            // Collects one BGDEntity per declaration to report. The empty dictionary is returned
            // as-is when neither input yields an entity, and in that case no remote call is made.
            Dictionary<string, object> result = new Dictionary<string, object>();
            List<Entities.YCSBEntities.BGDEntity> bgdEntity = new List<Entities.YCSBEntities.BGDEntity>();
            try
            {
                // The key list names the fields bgdNo, sbFlag and tsFlag and is sent with the
                // body, while ysFlag and xxqqFlag are set on entries without being named in it.
                List<string> key = new List<string>() { "bgdNo", "sbFlag", "tsFlag" };
                if(yshBgdList != null && yshBgdList.Count > 0)
                {
                    // Each already-audited number becomes an entry with ysFlag and sbFlag "1" and
                    // an empty tsFlag, with no database lookup.
                    yshBgdList.ForEach(curr =>
                    {
                        Entities.YCSBEntities.BGDEntity bgdIO1 = new Entities.YCSBEntities.BGDEntity();
                        bgdIO1.bgdNo = curr;
                        bgdIO1.ysFlag = "1";
                        bgdIO1.sbFlag = "1";
                        bgdIO1.tsFlag = "";
                        bgdEntity.Add(bgdIO1);
                    });
                }
                if(detectBgdList != null && detectBgdList.Count > 0)
                {
                    string bgdList = string.Empty;
                    // Builds a quoted IN list, doubling any single quote inside a value. For
                    // example, ["A","B'C"] becomes "'A','B''C'," and TrimEnd then removes the
                    // final comma. A null entry becomes ''.
                    detectBgdList.ForEach(curr => bgdList = bgdList + "'" + (curr ?? string.Empty).Replace("'", "''") + "',");
                    // Only rows with used_flag '1' and IsHCBG '0' are read, so inspected numbers
                    // without such a row produce no entry.
                    DataSet resultDataSet = DataFunctions.QueryDataSqlDs($"select * from {ConstHelper.T_QUERY_BGD_INFO} where bgdno in ({bgdList.TrimEnd(',')}) and used_flag = '1' and IsHCBG = '0'");
                    // Tables[0] is indexed before any table count is checked. A data set with no
                    // tables therefore throws, and the method returns null from the catch block.
                    if (resultDataSet != null && resultDataSet.Tables[0] != null  && resultDataSet.Tables[0].Rows.Count > 0)
                    {
                        foreach(DataRow dt in resultDataSet.Tables[0].Rows)
                        {
                            Entities.YCSBEntities.BGDEntity bgdIO1 = new Entities.YCSBEntities.BGDEntity();
                            // Unlike the audited entries, bgdNo here is built from the row as
                            // ht_no + "_" + hgdjc_no, for example "HT01" and "123" giving
                            // "HT01_123", instead of being the inspected number passed in.
                            bgdIO1.bgdNo = dt["ht_no"].ToString() + "_" + dt["hgdjc_no"].ToString();
                            bgdIO1.xxqqFlag = dt["YsFlag"].ToString();
                            // sbFlag is "1" only when bgdLckz is exactly "1". Any other value,
                            // including empty, gives "0".
                            if ("1".Equals(dt["bgdLckz"].ToString()))
                            {
                                bgdIO1.sbFlag = "1";
                            }
                            else
                            {
                                bgdIO1.sbFlag = "0";
                            }
                            // tsFlag becomes "1" if either bgdIsVisibling or bgdIsCheckout is "1",
                            // and it is empty otherwise.
                            if("1".Equals(dt["bgdIsVisibling"].ToString()) || "1".Equals(dt["bgdIsCheckout"].ToString()))
                            {
                                bgdIO1.tsFlag = "1";
                            }
                            else
                            {
                                bgdIO1.tsFlag = "";
                            }
                            bgdEntity.Add(bgdIO1);
                        }
                    }
                }
                if(bgdEntity.Count > 0)
                {

                    AICustomsBGDEntity rquestNbillEntity = new AICustomsBGDEntity()
                    {
                        qyId = GlobalSystemParam.XTTSAISettings.qyId,
                        yhId = GlobalSystemParam.XTTSAISettings.yhId,
                        body = bgdEntity,
                        key = key
                    };

                    // The dictionary returned by XtaiInstantMessaging becomes this method's result
                    // directly.
                    result = _platformProcessing.XtaiInstantMessaging("XTAI_BGDUPDATE", rquestNbillEntity);
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "提交报关单更改");
                // Failure here returns null instead of a dictionary with an error key, so callers
                // must check for null.
                return null;
            }
        }

        #endregion


        #region 修改送货状态为已送货
        /// <summary>
        /// 修改送货状态为已送货
        /// </summary>
        /// <returns>bool</returns>
        /// <remarks>如果成功返回 true ，失败返回 false</remarks>
        public bool SetXXJCStatus()
        {
            // Clears XXJC_FLAG from '1' to '0' and stamps xxjcsj with the SQL Server getdate()
            // time. Only rows not yet stamped are changed, and only those that are either not in
            // Used_Flag '0'/'99' or have qd_result '00'.
            string sql = "";
            sql = "update T_User_Data set XXJC_FLAG = '0' ,xxjcsj = getdate() where XXJC_FLAG = '1' and (Used_Flag not in ('0' ,'99') or qd_result= '00' ) and xxjcsj is null " +
            " and YCB_No in (select YCB_No  from T_relationy_ycbdd A,T_DDData_Master B where A.YDH = B.DDH and B.DDStatus = '7')";//只取交货的发货单，方便客户查询

            // A second condition limits the update to rows whose yshfd_no also belongs to a YCB_No
            // matching the same flag conditions. It is appended after the delivered-orders filter
            // on YCB_No, where DDStatus is '7'.
            sql = sql + " and yshfd_no in (select yshfd_no from t_relation_yshycb where ycb_no in (select YCB_NO from T_User_Data where XXJC_FLAG = '1' and (Used_Flag not in ('0' ,'99') or qd_result= '00' ) and xxjcsj is null))";

            // Returns true whenever the affected-row count is zero or more, so an update that
            // matches no rows still reports success.
            return dataOperate.ExecuteNonQuerySql(sql) >= 0;
        }
        #endregion

    }
}
