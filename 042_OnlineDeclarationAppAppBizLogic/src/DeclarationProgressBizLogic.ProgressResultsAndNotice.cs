/*
 * Processes tax-bureau responses for customs declarations: it filters progress entries, updates
 * workflow state after notices, and feeds review and change results back into the local workflow.
 * ImplementProcessing loads the configured ETaxInterface logins and calls HandleZSJG for each one;
 * HandleZSJG wires a login callback into an ETaxPlatformInterface and sends a timer request.
 * GetBackWorkList reads the local YCSBLSH record for a declaration number, posts review and change
 * details to the bureau, then walks every returned table and advances the local workflow according
 * to the record's current step. TSZSSB_DownLoadFile and TSZSSB_BigFile move files from and to the
 * bureau, while the static helpers build JSON parameters, list unpacked file names and escape SQL
 * text.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ETRIMP_Common;

using ETRIMP_InterfaceClassLibraryLogic;

using Newtonsoft.Json;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;

using ETAXSqls = DDIT.OnlineDeclare.Sqls.ETAXSqls;
using CommonSqls = ETRIMP_Common.CommonSqls;

using YcsblshInfo = Entities.YCSBEntities.YcsblshInfo;
using System;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        #region 业务处理
        /// <summary>
        /// 报关进度查询结果处理
        /// </summary>
        /// <param name="declarationProgressInfo"></param>
        public void DeclarationProgressResults(List<Entities.YCSBEntities.WebCommQueryRetEntity> declarationProgressInfo)
        {
            // An entry counts as in customs declaration when its ywId equals one of these three
            // process-state names.
            List<string> dzsb = new List<string>
            {
                ProcessStateEnum.msgReceivedSuccess.ToString(),
                ProcessStateEnum.submitProclamationSucceeded.ToString(),
                ProcessStateEnum.declarationFormatCheckSucceeded.ToString()
            };
            List<Entities.YCSBEntities.WebCommQueryRetEntity> RetList = new List<Entities.YCSBEntities.WebCommQueryRetEntity>();
            foreach (Entities.YCSBEntities.WebCommQueryRetEntity info in declarationProgressInfo)
            {
                // Matching entries have status and signStatus set in place, so the caller's
                // objects see the change.
                if (dzsb.Contains(info.ywId))              
                {
                    info.status = "报关中";
                    info.signStatus = "报关中";
                    RetList.Add(info);
                }
            }
            declarationProgressInfo = RetList;
        }

        public void NoticedUpdJqzt(string sbym, string swdjzh)
        {
            // The method returns at once only when both values are empty; if just one is empty,
            // processing continues.
            if (string.IsNullOrEmpty(sbym) && string.IsNullOrEmpty(swdjzh))
            {
                return;
            }
            // A true result from GetNoticesBySbym ends the call before any workflow update.
            if (NoticesHelper.GetNoticesBySbym(sbym, swdjzh))
            {
                return;
            }
            // Two separate lookups are made: the SC record is updated with Method.SC and the WM
            // record with Method.MS. Either record may be missing and is then skipped, and both
            // can be updated in one call.
            Entities.YCSBEntities.YcsblshInfo yCSBdata = DataInfoHelper.GetYCSBDataInfo(string.Format(CommonSqls.GetSCUpdJqztBySbym, EscapeSqlText(swdjzh), EscapeSqlText(sbym)));
            if (yCSBdata != null)
            {
                YCSBCommonLogic.YCSBLCZTUpdate(ApplicationEnum.YCSB, yCSBdata.lcID, yCSBdata.lcslID, BusTypeEnum.UpdJQZT.ToString(), yCSBdata, Method.SC);
            }

            Entities.YCSBEntities.YcsblshInfo yCSBWMdata = DataInfoHelper.GetYCSBDataInfo(string.Format(CommonSqls.GetWMUpdJqztBySbym, EscapeSqlText(swdjzh), EscapeSqlText(sbym)));
            if (yCSBWMdata != null)
            {
                YCSBCommonLogic.YCSBLCZTUpdate(ApplicationEnum.YCSB, yCSBWMdata.lcID, yCSBWMdata.lcslID, BusTypeEnum.UpdJQZT.ToString(), yCSBWMdata, Method.MS);
            }
        }

        /// <summary>
        /// 报关单通知
        /// </summary>
        /// <param name="webCommQueryEntity"></param>
        /// <param name="typeFlag">Sc:普通进出口；Wm：无纸化</param>
        public void DeclarationsNotice(Entities.YCSBEntities.WebCommQueryEntity webCommQueryEntity, string typeFlag = "Sc")
        {
            // Only the exact, case-sensitive flags "Sc" and "Wm" are handled; any other value does
            // nothing.
            switch (typeFlag)
            {
                case "Sc":
                    NoticesHelper.NoticesSC(webCommQueryEntity.qyId, webCommQueryEntity.yhId, webCommQueryEntity.ywId, webCommQueryEntity.msgId);
                    break;
                case "Wm":
                    NoticesHelper.NoticesWM(webCommQueryEntity.qyId, webCommQueryEntity.yhId, webCommQueryEntity.ywId, webCommQueryEntity.msgId);
                    break;
            }
        }
        #endregion

        #region 报关进度查询接口-完善

        /// <summary>
        /// 实例
        /// </summary>
        public List<Entities.AIjinglingConfigurationEntity> retList = new List<Entities.AIjinglingConfigurationEntity>();

        /// <summary>
        /// 执行处理
        /// </summary>
        public void ImplementProcessing()
        {
            // Replaces the public retList on every run, so after the call it holds the rows just
            // processed.
            retList = DataInfoHelper.GetAIjinglingConfigurationDataList("ETaxInterface");

            // With no configured logins, an error is logged and no request is made.
            if (retList.Count < 1)
            {
                Log4Neter.Error("ETaxInterface  ERROR" + "没有配置国税接口登录信息！");
                return;
            }

            for (int i = 0; i < retList.Count; i++)
            {
                var webCommQueryEntity = new Entities.YCSBEntities.WebCommQueryEntity();
                webCommQueryEntity.qyId = retList[i].qyId;
                webCommQueryEntity.yhId = retList[i].yhId;
                webCommQueryEntity.ywId = ETaxYwlx.ZERO_40_LOGIN.ToString();
                // Each configured enterprise gets a fresh message id, and the fixed business id is
                // ZERO_40_LOGIN.
                webCommQueryEntity.msgId = Guid.NewGuid().ToString();
                HandleZSJG(webCommQueryEntity);
            }
        }

        #region 业务受理

        /// <summary>
        /// 企业登录获取企业凭证、税局平台的URL地址配置信息
        /// </summary>
        /// <param name="webCommQueryEntity"></param>
        public void HandleZSJG(Entities.YCSBEntities.WebCommQueryEntity webCommQueryEntity)
        {
            //初始化登录接口
            ETaxPlatformInterface platformInterface = new ETaxPlatformInterface(ETaxPlatformInterface.InterfaceClass.LOGIN);

            // An empty ETaxInterface_URL means the interface is not configured; the method logs
            // this and returns before any request is sent.
            InterfaceClassLibrary interfaceClassLibrary = new InterfaceClassLibrary();
            if (interfaceClassLibrary.ETaxInterface_URL=="") {
                Log4Neter.Info("国税接口URL地址未配置!");
                return;
            }
            // The handler runs whenever the platform interface raises onGetLoginDic. It queries
            // ZERO_40_LOGIN with this entity's msgId, qyId and yhId, then adds the current
            // authorization under the GuidString key.
            platformInterface.onGetLoginDic += delegate
            {
                Dictionary<string, object> result = new Dictionary<string, object>
                {
                    {"msgId",webCommQueryEntity.msgId },
                    {"qyId",webCommQueryEntity.qyId },
                    {"yhId",webCommQueryEntity.yhId }
                };
                string param = EtaxCommonLogic.GetEtaxParams(result);
                Dictionary<string, object> etaxResult = JsonConvert.DeserializeObject<Dictionary<string, object>>
                        (platformInterface.TSYS_SEL(param, ETaxYwlx.ZERO_40_LOGIN));
                etaxResult.Add("GuidString", platformInterface.GetAuthorization());
                return etaxResult;
            };
            // The TIMER_0901 request sends an empty JSON object, and any CODE other than "Y" is
            // logged with its message. Nothing further happens on success.
            string dataset = platformInterface.TSYS_SEL("{}", ETaxYwlx.TIMER_0901);
            ETaxResultEntity etaxResultEntity = JsonConvert.DeserializeObject<ETaxResultEntity>(dataset);
            if (!"Y".Equals(etaxResultEntity.CODE))
            {
                Log4Neter.Info("报关单执行失败，请求税局接口失败，错误信息为： " + CommonFunctions.GetEtaMsg(etaxResultEntity.CODE, etaxResultEntity.MSG));
                return;
            }
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <param name="handleEntity"></param>
        public void GetBackWorkList(Entities.YCSBEntities.YcsblshInfo handleEntity)
        {
            // Loads the local record for the declaration number; its review, change and step
            // fields drive both the request and the later branching.
            string sqlStr = ETAXSqls.GetZSBGet(handleEntity.sbym);
            Entities.YCSBEntities.YcsblshInfo yCSBdata = DataInfoHelper.GetYCSBDataInfo(sqlStr);
            if (yCSBdata == null)
            {
                Log4Neter.Error("通知受理业务发生错误：查询数据库错误，请联系系统管理员核查确认！");
                return;
            }

            ETaxPlatformInterface platformInterface = new ETaxPlatformInterface(ETaxPlatformInterface.InterfaceClass.ENTERPRISE);
            var results = new Dictionary<string, object>();
            results.Add("MSG_ID", handleEntity.msgId);
            results.Add("SWRYBM", handleEntity.yhId);
            results.Add("NSRDJXYDM", handleEntity.qyId);
            results.Add("SBM", handleEntity.sbym);
            results.Add("SBLSH", handleEntity.lcslID);
            string shFlag = "";
            if ("Y".Equals(handleEntity.shzt))//审核通过
            {
                shFlag = "1";
            }
            else if ("N".Equals(handleEntity.shzt))//审核不通过
            {
                shFlag = "0";
            }
            results.Add("SH_FLAG", shFlag);//审核状态(1:审核通过  0：审核不通过)
            results.Add("LRR_DM", handleEntity.lrr);
            results.Add("LRR_ZWDH", handleEntity.lrrPhone);


            //sh_time 审核时间 从数据库获取
            if (string.IsNullOrEmpty(yCSBdata.shsj))
            {
                // The review time comes from the stored record, and without it nothing is sent to
                // the bureau.
                Log4Neter.Error("通知受理业务发生错误：更新回退信息失败，审核时间为空！");
                return;
            }
            // Times are sent as 14-digit yyyyMMddHHmmss text.
            results.Add("SH_TIME", Convert.ToDateTime(yCSBdata.shsj).ToString("yyyyMMddHHmmss"));

            results.Add("SH_MSG", handleEntity.shyy);
            results.Add("CHANGE_RESULT", handleEntity.bgjg);
            results.Add("CHANGE_MSG", handleEntity.bgyy);
            results.Add("CHANGE_WAY", handleEntity.bgfs);


            //change_time 变更时间 ，从数据库获取
            results.Add("CHANGE_TIME", Convert.ToDateTime(yCSBdata.bcssj).ToString("yyyyMMddHHmmss"));

            // CHANGE_TIME uses the stored bcssj and RET_TIME uses admJqztDateTime.
            // Convert.ToDateTime turns null into DateTime.MinValue, but an empty or malformed
            // string throws out of this method.
            results.Add("RET_TIME", Convert.ToDateTime(handleEntity.admJqztDateTime).ToString("yyyyMMddHHmmss"));
            results.Add("RET_MSG", handleEntity.admJqztInfo);
            results.Add("CZ_CODE", handleEntity.admJqztStatus);
            results.Add("CZCG", handleEntity.czcg);//操作是否成功，审核需要
            results.Add("NO_TAX", handleEntity.bgysbz);
            // Maps shzt "Y" to "1" and "N" to "0"; any other value sends an empty SH_FLAG.
            results.Add("SP_ZYZF_FLAG", WMSqls.CommonSqls.GetValueFromSMFSQEntity(handleEntity.wmzlbs, MethodSC.ETRIMP_DS_MS, "ETIMP_SCWM_ZYZF_FLAG"));

            //处理类型 0正常释放  1强制释放
            if (!string.IsNullOrEmpty(handleEntity.clType))
            {
                // CL_TYPE and RESULT_CONTENT are added only when they have a value, so the keys
                // are absent otherwise.
                results.Add("CL_TYPE", handleEntity.clType);
            }

            //大文件业务办理结果 ，字符串
            if (!string.IsNullOrEmpty(handleEntity.bwjResultContent))
            {
                results.Add("RESULT_CONTENT", handleEntity.bwjResultContent);
            }

            // The payload is sent as a ZERO_31_BACK_WORK_LIST download request, and the reply is
            // read as a flat dictionary.
            string jsonResults = platformInterface.TSYS_DOWN(JsonConvert.SerializeObject(results), ETaxYwlx.ZERO_31_BACK_WORK_LIST);
            Dictionary<string, object> etaxResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonResults);

            // Only a CODE of "Y" leads to processing of MUL_DATA; any other code is logged with
            // its message.
            if ("Y".Equals(etaxResult["CODE"]))
            {
                // MUL_DATA is itself a JSON string holding a serialized DataSet, so it is
                // deserialized a second time.
                DataSet dataSetMul = JsonConvert.DeserializeObject<DataSet>((string)etaxResult["MUL_DATA"]);

                // These flags live across all returned tables. sShFlag guards the final-review
                // switch, and lOrUFlag guards the in-progress callbacks for the manual review,
                // send and engine steps, so each of those runs at most once per response.
                bool lOrUFlag = false;
                bool sShFlag = false;
                bool revokeFlag = false;
                //变更是否成功
                bool bcFlag = false;
                //无纸化查验是否成功标志
                bool wmFlag = false;
                if (dataSetMul != null && dataSetMul.Tables.Count > 0)
                {
                    for (int z = 0; z < dataSetMul.Tables.Count; z++)
                    {
                        // zsbTable and etaxTable are the same table; one is converted to an entity
                        // and the other has its column flags changed.
                        DataTable zsbTable = dataSetMul.Tables[z];
                        DataTable etaxTable = dataSetMul.Tables[z];
                        var etaxEntity = Entities.EntityConvert.ToEntity<ETaxBackWorkEntity>(zsbTable);

                        // Tables whose JBR_STATUS is M1107 leave handleEntity unchanged. Other
                        // tables copy the return time, status, message, success flag, handler
                        // status and task date into it.
                        if (etaxEntity.JBR_STATUS != "M1107")
                        {
                            handleEntity.admJqztDateTime = etaxEntity.RET_TIME;
                            handleEntity.admJqztStatus = etaxEntity.CL_STATUS;
                            // CL_STATUS "0" becomes "R0" and "1" becomes "S0"; any other value is
                            // kept as is.
                            if (handleEntity.admJqztStatus == "0") handleEntity.admJqztStatus = "R0";
                            else if (handleEntity.admJqztStatus == "1") handleEntity.admJqztStatus = "S0";
                            handleEntity.admJqztInfo = etaxEntity.RET_MSG;
                            handleEntity.czcg = etaxEntity.CZCG;
                            handleEntity.jbrStatus = etaxEntity.JBR_STATUS;
                            handleEntity.rwztDateTime = etaxEntity.RW_DATE;
                        }

                        // STAUS starts empty for every table. Example: the first change table with
                        // CZCG "Y" and CHANGE_RESULT "N" yields "已变更回退，变更被拒绝", while a later
                        // change table gets only its suffix because bcFlag is already set.
                        string STAUS = "";
                        // The change path (CHANGE_WAY "C") only builds status text and never runs
                        // the review callbacks.
                        if (!string.IsNullOrEmpty(etaxEntity.CHANGE_WAY) && "C".Equals(etaxEntity.CHANGE_WAY))
                        {
                            if (!bcFlag)
                            {
                                bcFlag = true;
                                STAUS += "已变更回退，";
                            }
                            if ("Y".Equals(etaxEntity.CZCG))
                            {
                                if ("N".Equals(etaxEntity.CHANGE_RESULT))
                                {
                                    STAUS += "变更被拒绝";
                                }
                                else
                                {
                                    STAUS += "变更已通过";
                                }
                            }
                            else
                            {
                                STAUS += "变更回退已发送";
                            }
                        }
                        else
                        {
                            // Outside the change path, a table acts only when the bureau reports
                            // CZCG "Y". JBR_STATUS "Y" is handled as a final review result and any
                            // other value as an intermediate one.
                            if ("Y".Equals(etaxEntity.CZCG))//税局处理成功
                            {
                                if ("Y".Equals(etaxEntity.JBR_STATUS))//税局处理成功
                                {
                                    // 审核完成  （人工终审通过 和退回）
                                    if (!sShFlag)
                                    {
                                        // Branches on the stored record's current step, not on
                                        // anything in the returned table.
                                        switch (yCSBdata.currentStep)
                                        {
                                            // Under the YJFK status method, RGSHCallBackProcessing
                                            // records the result: a pass keeps handleEntity.status
                                            // and a failure sets complianceRectification.
                                            // Otherwise a pass goes through RGSHPass and a
                                            // rejection goes through doRGSHBack.
                                            case "ETIMP_SC_DS_RGSH"://人工审核
                                                //统一终审时效单次日志只需记录一个
                                                if (yCSBdata.currentStatusMethod == MethodSC.ETIMP_DS_YJFK || yCSBdata.currentStatusMethod == MethodWM.ETIMP_WMS_YJFK)
                                                {
                                                    if ("Y".Equals(etaxEntity.SH_FLAG))//通过
                                                    {
                                                        yCSBdata.status = handleEntity.status;
                                                        StatesHandleBeforeRemoteCallBusinessObjects.RGSHCallBackProcessing(yCSBdata.lcslID, handleEntity);
                                                    }
                                                    else
                                                    {
                                                        yCSBdata.status = SBztEnum.complianceRectification.ToString();
                                                        StatesHandleBeforeRemoteCallBusinessObjects.RGSHCallBackProcessing(yCSBdata.lcslID, SBztEnum.complianceRectification.ToString());
                                                    }
                                                    sShFlag = true;
                                                }
                                                else
                                                {
                                                    if ("Y".Equals(etaxEntity.SH_FLAG))//通过
                                                    {
                                                        // RGSHPass returns -9 when already received messages
                                                        // must be reported back, which is why
                                                        // SendErrorUserMsg is then sent for the record.
                                                        int stateIn = StatesHandleBeforeRemoteCallBusinessObjects.RGSHPass(yCSBdata.lcslID, handleEntity);
                                                        if (stateIn == -9) //已接收的报文回退功能错误处理(由于海关退回是通过税局发起，税局需要收到原始状态码，在有接收的报文时，还需通知海关处理结果)
                                                        {
                                                            EtaxBaseBizLogic etaxBaseBizLogic = new EtaxBaseBizLogic();
                                                            etaxBaseBizLogic.SendErrorUserMsg(yCSBdata);
                                                            etaxBaseBizLogic = null;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A rejection at manual review runs the return flow,
                                                        // which may also refresh the customs-declaration
                                                        // status.
                                                        doRGSHBack(yCSBdata, handleEntity);
                                                    }
                                                    sShFlag = true;
                                                }
                                                break;
                                            // At this step the callback's result becomes the
                                            // status; an empty result falls back to
                                            // InspectionPassed or InspectionFailed. An SH_FLAG
                                            // other than "Y" or "N" changes nothing, yet the flags
                                            // are still set.
                                            case "ETIMP_WMS_DCSH"://关封复核
                                                if ("Y".Equals(etaxEntity.SH_FLAG))
                                                {
                                                    yCSBdata.status = StatesHandleBeforeRemoteCallBusinessObjectsWM.GFFHCallBackProcessing(yCSBdata.lcslID, handleEntity);
                                                    if (yCSBdata.status == null || yCSBdata.status == "")
                                                    {
                                                        yCSBdata.status = SBztEnum.InspectionPassed.ToString();
                                                    }
                                                }
                                                else if ("N".Equals(etaxEntity.SH_FLAG))
                                                {

                                                    // The transition to InspectionFailed is logged with
                                                    // a millisecond timestamp before the callback runs.
                                                    DataInfoHelper.InsertLogEquals(yCSBdata.lcslID, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), yCSBdata.status, SBztEnum.InspectionFailed.ToString());
                                                    yCSBdata.status = StatesHandleBeforeRemoteCallBusinessObjectsWM.GFFHCallBackProcessing(yCSBdata.lcslID, SBztEnum.InspectionFailed.ToString());
                                                    if (yCSBdata.status == null || yCSBdata.status == "")
                                                    {
                                                        yCSBdata.status = SBztEnum.InspectionFailed.ToString();
                                                    }
                                                }
                                                wmFlag = true;
                                                sShFlag = true;
                                                break;
                                            // A failed self-review also updates the momo_tab row
                                            // matched by the declaration number.
                                            case "ETIMP_WMS_ZSDCSH"://企业自审复核
                                                if ("Y".Equals(etaxEntity.JBR_STATUS))
                                                {
                                                    if ("Y".Equals(etaxEntity.SH_FLAG))
                                                    {
                                                        yCSBdata.status = SBztEnum.SelfReviewPassed.ToString();
                                                        StatesHandleBeforeRemoteCallBusinessObjectsWM.FSZSCallBackProcessing(yCSBdata.lcslID, SBztEnum.SelfReviewPassed.ToString());
                                                    }
                                                    else
                                                    {
                                                        yCSBdata.status = SBztEnum.SelfCheckFailed.ToString();
                                                        StatesHandleBeforeRemoteCallBusinessObjectsWM.FSZSCallBackProcessing(yCSBdata.lcslID, SBztEnum.SelfCheckFailed.ToString());

                                                        //A0062034 无纸化，企业自审不通过，修改momo_tab表S_Coder为:98:（全程无纸化）
                                                        MomoTabDataEntity momoEntity = new MomoTabDataEntity();
                                                        momoEntity.DocInfo = new MomoDocDataEntity();
                                                        momoEntity.DocInfo.RJSJH = handleEntity.sbym;
                                                        MomoTabSqlOperator momoOperator = new MomoTabSqlOperator();
                                                        momoOperator.UpdMomoTabScoderByRjsjh(momoEntity, "");
                                                    }
                                                    etaxTable.Columns["SH_FLAG"].ReadOnly = false;
                                                    etaxTable.Columns["SH_TIME"].ReadOnly = false;
                                                    wmFlag = true;
                                                    sShFlag = true;
                                                }
                                                break;
                                            // Only the YJFK status methods are handled here; for
                                            // any other method sShFlag stays false, so a later
                                            // table can still enter the switch.
                                            default:
                                                //统一终审时效单次日志只需记录一个
                                                if (yCSBdata.currentStatusMethod == MethodSC.ETIMP_DS_YJFK || yCSBdata.currentStatusMethod == MethodWM.ETIMP_WMS_YJFK)
                                                {
                                                    if ("Y".Equals(etaxEntity.SH_FLAG))
                                                    {
                                                        yCSBdata.status = handleEntity.status;
                                                        StatesHandleBeforeRemoteCallBusinessObjects.RGSHCallBackProcessing(yCSBdata.lcslID, handleEntity);
                                                    }
                                                    else
                                                    {
                                                        yCSBdata.status = SBztEnum.complianceRectification.ToString();
                                                        StatesHandleBeforeRemoteCallBusinessObjects.RGSHCallBackProcessing(yCSBdata.lcslID, SBztEnum.complianceRectification.ToString());
                                                    }
                                                    sShFlag = true;
                                                }
                                                break;
                                        }

                                    }
                                }
                                else
                                {
                                    // Intermediate results act by step: manual review passes
                                    // handleEntity.status on, the send step sets SBTGZTS, and the
                                    // engine step uses JGDMSJCDCallBackProcessing.
                                    if (yCSBdata.currentStep == "ETIMP_SC_DS_RGSH") //人工审核
                                    {
                                        if (!lOrUFlag)
                                        {
                                            yCSBdata.status = handleEntity.status;
                                            StatesHandleBeforeRemoteCallBusinessObjects.RGSHCallBackProcessing(yCSBdata.lcslID, yCSBdata.status);
                                            lOrUFlag = true;
                                        }
                                    }
                                    else if (yCSBdata.currentStep == "ETIMP_SC_DS_SENDCST")
                                    {
                                        if (!lOrUFlag)
                                        {
                                            yCSBdata.status = SBztEnum.SBTGZTS.ToString();
                                            StatesHandleBeforeRemoteCallBusinessObjects.SBCallBackProcessing(yCSBdata.lcslID, SBztEnum.SBTGZTS.ToString());
                                            lOrUFlag = true;
                                        }
                                        sShFlag = true;
                                    }
                                    else if (yCSBdata.currentStep == "ETIMP_SC_DS_ENGINE1_03_02")
                                    {
                                        if (!lOrUFlag)
                                        {
                                            yCSBdata.status = handleEntity.status;
                                            StatesHandleBeforeRemoteCallBusinessObjects.JGDMSJCDCallBackProcessing(yCSBdata.lcslID, handleEntity.status);
                                            lOrUFlag = true;
                                        }
                                        sShFlag = true;
                                    }
                                    else if (yCSBdata.currentStep == "ETIMP_WMS_DCSH")//关封复核
                                    {
                                        // At these two steps there is no lOrUFlag check, so the
                                        // callback runs for every table that reaches it.
                                        yCSBdata.status = StatesHandleBeforeRemoteCallBusinessObjectsWM.GFFHCallBackProcessing(yCSBdata.lcslID, handleEntity);
                                        if (yCSBdata.status == null || yCSBdata.status == "")
                                        {
                                            yCSBdata.status = SBztEnum.InspectionPassed.ToString();
                                        }
                                    }
                                    else if (yCSBdata.currentStep == "ETIMP_WMS_ZSDCSH")//企业自审复核
                                    {
                                        // Same self-review handling as the final-result branch,
                                        // including the momo_tab update when the review fails.
                                        if ("Y".Equals(etaxEntity.SH_FLAG))
                                        {
                                            yCSBdata.status = SBztEnum.SelfReviewPassed.ToString();
                                            StatesHandleBeforeRemoteCallBusinessObjectsWM.FSZSCallBackProcessing(yCSBdata.lcslID, SBztEnum.SelfReviewPassed.ToString());
                                        }
                                        else
                                        {
                                            yCSBdata.status = SBztEnum.SelfCheckFailed.ToString();
                                            StatesHandleBeforeRemoteCallBusinessObjectsWM.FSZSCallBackProcessing(yCSBdata.lcslID, SBztEnum.SelfCheckFailed.ToString());

                                            //A0062034 无纸化，企业自审不通过，修改momo_tab表S_Coder为:98:（全程无纸化）
                                            MomoTabDataEntity momoEntity = new MomoTabDataEntity();
                                            momoEntity.DocInfo = new MomoDocDataEntity();
                                            momoEntity.DocInfo.RJSJH = handleEntity.sbym;
                                            MomoTabSqlOperator momoOperator = new MomoTabSqlOperator();
                                            momoOperator.UpdMomoTabScoderByRjsjh(momoEntity, "");
                                        }
                                        etaxTable.Columns["SH_FLAG"].ReadOnly = false;
                                        etaxTable.Columns["SH_TIME"].ReadOnly = false;
                                        sShFlag = true;
                                    }
                                }
                            }
                        }

                        //hc 税局操作 非 扣减额度
                        if (!"HC".Equals(etaxEntity.CZLX))
                        {
                            //如果为交单方式，则设置当前的接单方式为 ： CREDIT_FQ 交单方式（出发前）
                            var JDType = "";
                            // Tables with CZLX "HC" skip this block entirely. JIAODAN_FS "A"
                            // selects credit and "F" selects credit_fq, written in lower case into
                            // the SQL; other values skip the update.
                            if ("A".Equals(etaxEntity.JIAODAN_FS)) JDType = "CREDIT";
                            if ("F".Equals(etaxEntity.JIAODAN_FS)) JDType = "CREDIT_FQ";
                            if (!"".Equals(JDType))
                            {
                                // Fills the shared GetSmfsqdj template with Module39, PROCESSOR,
                                // the hand-in type and the escaped workflow instance id, and logs
                                // the SQL before running it.
                                string STR_UPD_PROCESSOR = string.Format(ETRIMP_DataAccess.CommonSqls.GetSmfsqdj, "Module39", "PROCESSOR", JDType.ToLower(), EscapeSqlText(yCSBdata.lcslID));
                                Log4Neter.Info(STR_UPD_PROCESSOR);

                                DataInfoHelper.ExecuteSql(STR_UPD_PROCESSOR);
                            }

                            // A non-empty change status only triggers the callback. The payload
                            // carries just the message, user, enterprise, declaration and workflow
                            // ids, not the status text.
                            if (!"".Equals(STAUS)) //操作状态
                            {
                                var results2 = new Dictionary<string, object>();
                                results2.Add("MSG_ID", handleEntity.msgId);
                                results2.Add("SWRYBM", handleEntity.yhId);
                                results2.Add("NSRDJXYDM", handleEntity.qyId);
                                results2.Add("SBM", handleEntity.sbym);
                                results2.Add("SBLSH", handleEntity.lcslID);

                                string param = JsonConvert.SerializeObject(results2);
                                // The callback is invoked by name, and only when the
                                // OnlineDeclarationCore module is present.
                                if (ModuleAddition.GetInstance().ModuleExists("OnlineDeclarationCore"))
                                {
                                    string errorMessage;
                                    ModuleAddition.GetInstance().InvokeMethod("OnlineDeclarationCore", "YCSBCallBackInvokes", param, out errorMessage);
                                }
                            }
                        }
                    }
                }


            }
            else
            {
                // The MSG entry is optional in a failed reply, so its absence is tolerated by
                // logging an empty message.
                Log4Neter.Info("回退报文执行失败！申报编号为：" + handleEntity.sbym + ", 错误信息：" + CommonFunctions.GetEtaMsg(Convert.ToString(etaxResult["CODE"]), etaxResult.ContainsKey("MSG") ? Convert.ToString(etaxResult["MSG"]) : ""));
            }
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="handleEntity"></param>
        public void TSZSSB_DownLoadFile(Entities.YCSBEntities.YcsblshInfo handleEntity)
        {
            ETaxPlatformInterface platformInterface = new ETaxPlatformInterface(ETaxPlatformInterface.InterfaceClass.ENTERPRISE);

            // The file is requested by declaration number, with qyId and yhId joined as the second
            // argument.
            string jsonResults = platformInterface.TSZSSB_UP(handleEntity.sbym, handleEntity.qyId + handleEntity.yhId, ETaxYwlx.ZERO_100_FILE_DOWN);
            ETaxFkResultEntity etaxResult = JsonConvert.DeserializeObject<ETaxFkResultEntity>(jsonResults);
            // Empty file content ends the call silently.
            if (string.IsNullOrEmpty(etaxResult.fileContent))
            {
                return;
            }
            // The content is Base64 text of a zip; invalid Base64 throws out of the method.
            var zip = System.Convert.FromBase64String(etaxResult.fileContent);

            string remoteERROR;
            string[] remoteData = null;

            // Output goes to a temp folder named after the declaration number, and the zip sits
            // beside it with a .zip extension.
            string fileOutPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), handleEntity.sbym);

            string zipFileName = fileOutPath + ".zip";
            YCSBTMPFilesGeneratingRuleBLL.CreatYcsblshInfoZip(zip, fileOutPath, handleEntity.sbym, out remoteERROR);
            // When RemoteFileUploadKC returns true, the method logs the remote error (or the
            // workflow status when there is none) and stops.
            if (YCSBTMPFilesGeneratingRuleBLL.RemoteFileUploadKC(
                remoteERROR,
                handleEntity.sbym,
                zipFileName,
                YCSBTMPFilesGeneratingRuleBLL
                .GetyyywFilePath(EntryCommon.GetYcsblshInfoData("", "PreBaoguan", handleEntity.lcslID).djlx),
                out remoteData,
                handleEntity.qyId + handleEntity.yhId,
                handleEntity.sbym,
                true,
                remoteData))
            {
                if (remoteERROR != null)
                {
                    Log4Neter.Error("通知受理业务发生错误：获取文件失败：" + remoteERROR);
                }
                else
                {
                    Log4Neter.Error("通知受理业务发生错误：获取文件失败！工作流状态：" + SBztEnum.SBLCGBCL.ToString());
                }
                Log4Neter.Error("通知受理业务发生错误：退回错误：复核 状态" + SBztEnum.HBZYBG.ToString());
                return;
            }

            string UNZdir = fileOutPath;
            // Appends the extracted file names, without extensions, to whatever remoteData already
            // holds; an empty result is logged.
            FillNamesByPath(UNZdir, ref remoteData);

            if (remoteData == null || remoteData.Length <= 0)
            {
                Log4Neter.Error("通知受理业务发生错误：退回错误：复核 状态" + SBztEnum.HBZYBG.ToString());
                return;
            }
        }

        /// <summary>
        /// 大文件回复
        /// </summary>
        /// <param name="handleEntity"></param>
        public void TSZSSB_BigFile(Entities.YCSBEntities.YcsblshInfo handleEntity)
        {

            ETaxPlatformInterface platformInterface = new ETaxPlatformInterface(ETaxPlatformInterface.InterfaceClass.ENTERPRISE);


            string sbym = handleEntity.sbym;

            // The relative name sbym\ZSF_sbym.pdf is sent as the file name, not as a local path.
            string path = Path.Combine(
                               sbym,
                               @"ZSF_" + sbym + @".pdf");
            // The PDF is taken from a stream built for the declaration and sent as Base64 with the
            // business type ZSSBJDBG.
            MemoryStream ms = YCSBTMPFilesGeneratingRuleBLL.GetPdfMs(sbym);
            string fileBase64pdf = Convert.ToBase64String(ms.ToArray());
            string _json = GetParams(path, fileBase64pdf, handleEntity.qyId, handleEntity.yhId, "ZSSBJDBG");
            string respmsg = platformInterface.ZSSB_LIST(_json, ETaxYwlx.ZERO_210_BIG_FILE_DOWN);
            BigFiles bf = JsonConvert.DeserializeObject<BigFiles>(respmsg);
            // Success is read from BACK_STATUS in the first row of the first table in BACK_DATA.
            // Every outcome is only logged, and nothing is returned.
            if (bf.CODE == "Y")
            {
                DataSet data = JsonConvert.DeserializeObject<DataSet>(bf.BACK_DATA);
                if (data.Tables[0].Rows[0]["BACK_STATUS"].ToString() == "Y") Log4Neter.Info("申报编号为：" + sbym + ", 错误信息：大文件 " + path + " 传输成功！ ");
                else Log4Neter.Info("申报编号为：" + sbym + ", 错误信息：大文件 " + path + " 传输失败！ ");
            }
            else
            {
                Log4Neter.Info("申报编号为：" + sbym + ", 错误信息：大文件 " + path + " 传输失败！ ");
            }
        }

        /// <summary>
        /// 执行报关回退业务流程
        /// </summary>
        /// <param name="yscbdata"></param>
        /// <param name="handleEntity"></param>
        private void doRGSHBack(Entities.YCSBEntities.YcsblshInfo yscbdata, Entities.YCSBEntities.YcsblshInfo handleEntity)
        {
            // Without a workflow instance id on the stored record, nothing is done.
            if (string.IsNullOrEmpty(yscbdata.lcslID))
            {
                Log4Neter.Error("报关回退业务流程获取数据库数据出错！");
                return;
            }

            // bgysbz "Y" takes precedence: it runs the YSGQBACK callback with the stored contact
            // fields and skips both the change handling and the status refresh.
            if ("Y".Equals(handleEntity.bgysbz))
            {
                yscbdata.status = handleEntity.status;
                StatesHandleBeforeRemoteCallBusinessObjects.YSGQBACKCallBackProcessing(yscbdata.lcslID, yscbdata.slr, yscbdata.shyy, yscbdata.shlxr, yscbdata.shlxrphone, yscbdata.xgfsh);
                return;
            }
            //变更接收 状态修改
            if (!string.IsNullOrEmpty(handleEntity.bgjg) && handleEntity.bgjg == "Y")
            {
                //变更不通过 
                if (handleEntity.bgResult == "N")
                {
                    //原状态码：8324
                    if (ApplicationStatusEnum.ETIMP_SC_DS_BG_ING.Equals(yscbdata.currentStep))
                    {
                        // When bgjg is "Y" and the record is at ETIMP_SC_DS_BG_ING, a bgResult of
                        // "N" sends the change back with bgback; at any other step nothing happens
                        // here.
                        StatesHandleBeforeRemoteCallBusinessObjects.BGCallBackProcessingBGHT(yscbdata.lcslID, SBztEnum.bgback.ToString());
                    }
                }
                else
                {
                    if (ApplicationStatusEnum.ETIMP_SC_DS_BG_ING.Equals(yscbdata.currentStep))
                    {
                        // Any bgResult other than "N" marks the change as passed.
                        StatesHandleBeforeRemoteCallBusinessObjects.BGCallBackProcessingBGTGHT(yscbdata.lcslID);
                    }
                }
            }

            //根据搬关单状态执行后续流程
            BGZTRefreshLogic bgztRefreshLogic = new BGZTRefreshLogic();
            // After the change handling, the customs-declaration status refresh always runs for
            // the stored record.
            bgztRefreshLogic.MainProcessBGZT(yscbdata);
            bgztRefreshLogic = null;
        }


        /// <summary>
        /// 造参数
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileContent"></param>
        /// <param name="qyid"></param>
        /// <param name="yhid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetParams(string path, string fileContent, string qyid, string yhid, string type)
        {
            // Builds the JSON by string concatenation with the keys fileName, fileContent,
            // nsrdjxydm, swryby, fileType and bussType; fileType is always "pdf".
            string param = "{\"fileName\" : \"" + path + "\",\"fileContent\" : \"" + fileContent + "\",\"nsrdjxydm\" : \"" + qyid + "\","
                 + "\"swryby\" : \"" + yhid + "\",\"fileType\" : \"pdf\",\"bussType\" : \"" + type + "\"}";
            return param;
        }
        #endregion

        #region 辅助其他

        /// <summary>
        /// Reply shape for ZSSB_LIST: CODE is "Y" on success, and BACK_DATA holds a JSON-serialized
        /// DataSet.
        /// </summary>
        public class BigFiles
        {
            public string CODE
            {
                get;
                set;
            }
            public string BACK_DATA
            {
                get;
                set;
            }
        }

        private static void FillNamesByPath(string reademText, ref string[] fileName)
        {

            // File.Exists is false for a directory, so CreateDirectory is always called; it has no
            // effect when the folder already exists.
            if (!File.Exists(reademText)) Directory.CreateDirectory(reademText);

            // A null array starts an empty list, and any names already present are kept ahead of
            // the new ones.
            List<string> names = fileName == null ? new List<string>() : fileName.ToList();
            DirectoryInfo folder = new DirectoryInfo(reademText + "\\");
            foreach (FileInfo file in folder.GetFiles("*.*"))
            {
                // Only the name without its extension is kept, so a.xml and a.pdf both add "a".
                names.Add(Path.GetFileNameWithoutExtension(file.FullName));         
            }
            fileName = names.ToArray();
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote, so it's becomes it''s; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
        #endregion
    }
}
