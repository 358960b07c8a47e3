/*
 * Loads declaration flow records and refreshes each one's review status from an outside source
 * before returning them. GetYcsblshInfoZSOnCondition loads a page of records. For each record that
 * is blank or declared, it asks either the e-tax platform or the sync interface for the current
 * review flag and reason; GlobalSystemParam.IsETaxDeclare decides which. It queues one update SQL
 * per refreshed record, runs them all in one call after the loop, and has Get_ZS_shzt turn the
 * status text into a display label. Get_YS_shzt and Get_YS_Jqzt are other label mappers on the
 * same fields, and Zhuan_ZSSB finds or converts a declaration form and stores the resulting ID.
 */
using Entities.EVBEVELEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using DDIT.OnlineDeclare;
using Newtonsoft.Json;
using Entities.YCSBEntities;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;
using DDIT.OnlineDeclare.Entities.ETAX;
using EvmeBex;
using DetailEntities;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// Returns the same list it fetched, changed in place: flzlText, shzt, shyy and shztImg may
        /// all be rewritten. recordOut comes straight from the paged query.
        /// </summary>
        public IList<YcsblshInfo> GetYcsblshInfoZSOnCondition(string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            CommonFunctions.GetEnumItemValue(typeof(CommonEnum.YcsbYwlxLCIDEnum));

            IList<YcsblshInfo> list = GetYcsblshInfoOnConditionGroupby(condition, groupby, pageSize, currentIndex, out recordOut, orderby);
            string code = GlobalSystemParam.Cpcode;
            // Collects SQL strings so that all database writes run in one ExcuteSql call after
            // every remote lookup has finished.
            List<string> execlist = new List<string>();
            
            foreach (YcsblshInfo ycsblshinfo in list)
            {
                if (!string.IsNullOrEmpty(ycsblshinfo.tabName))
                {
                    // flzlText is non-empty only when tabName is a key of FlzlTableNameDic. An
                    // empty flzlText later makes Get_ZS_shzt label the record "未审核" whatever its
                    // shzt is.
                    ycsblshinfo.flzlText = GlobalSystemParam.FlzlTableNameDic.ContainsKey(ycsblshinfo.tabName) ? "已提交" : "";
                }
                else
                {
                    ycsblshinfo.flzlText = "";
                }
                // Only records whose status is blank or already declared are refreshed; records
                // that already carry a review outcome keep their stored status. shzt must not be
                // null here because Trim is called on it.
                if (ycsblshinfo.shzt.Trim() == "" || ycsblshinfo.shzt == YcsbSHStatusEnum.已申报.ToString())
                {
                    try
                    {
                        if (GlobalSystemParam.IsETaxDeclare)  //电子税务局申报时调用电子税务局接口
                        {
                            // The type defaults to VAT, and the consumption tax and culture fee
                            // types override it. The small-scale check runs afterwards and
                            // overrides again, so 文化小规模申报 ends up as 小规模申报.
                            ETaxYwlx ywlx = ETaxYwlx.增值税申报;
                            if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.消费税申报.ToString())
                            {
                                ywlx = ETaxYwlx.消费税申报;
                            }
                            else if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.文化事业建设费申报.ToString())
                            {
                                ywlx = ETaxYwlx.文化事业建设费申报;
                            }

                            if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.小规模申报.ToString() || ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.文化小规模申报.ToString())
                            {
                                ywlx = ETaxYwlx.小规模申报;
                            }

                            // Start and end are both the yyyy-MM month of AddTime, so the platform
                            // query covers exactly one month.
                            string ksrq = Convert.ToDateTime(ycsblshinfo.AddTime.ToString()).ToString("yyyy-MM");
                            string jsrq = Convert.ToDateTime(ycsblshinfo.AddTime.ToString()).ToString("yyyy-MM");

                            ETaxPlatformInterface platform = CreateEtaxInterface();

                            ETaxZSSBListResultEntity result = platform.ZSSB_LIST(ksrq, jsrq,ywlx, CommonEnum.YcsbYwlxEnum.申报表表头信息.ToString(),ycsblshinfo.tabType);
                            if (result != null)
                            {
                                if (result.CODE.Equals("000000"))
                                {
                                    if (result.ysbList != null && result.ysbList.Count > 0)
                                    {
                                        // A row matches when zsindNo equals baseInfo016 and the
                                        // first two dash-separated parts of sssqQ equal those of
                                        // baseInfo006. Two periods that differ only in the day
                                        // part therefore match. If no row matches, First throws
                                        // and the catch below handles it.
                                        ETaxZSSBResultEntity resultys = result.ysbList.Where(ys => ys.zsindNo.ToString().Equals(ycsblshinfo.baseInfo016) && ys.sssqQ.Split('-')[0].Equals(ycsblshinfo.baseInfo006.Split('-')[0]) && ys.sssqQ.Split('-')[1].Equals(ycsblshinfo.baseInfo006.Split('-')[1])).First();
                                        ycsblshinfo.shzt = resultys.shFlag;
                                        //系统中有 已申报未审核 和 已申报已审核 两种状态，电子税务局现只有一种 已申核
                                        if ("已申核".Equals(ycsblshinfo.shzt))
                                        {
                                            ycsblshinfo.shzt = YcsbSHStatusEnum.已申报.ToString();
                                        }
                                        ycsblshinfo.shyy = resultys.body;

                                    }
                                }
                                else
                                {
                                    // A non-success code becomes an exception whose message comes
                                    // from GetEtaMsg, which the outer catch logs.
                                    throw new Exception(CommonFunctions.GetEtaMsg(result.CODE, result.MSG));
                                }
                            }
                            else
                            {
                                throw new Exception("调用接口返回值为空");
                            }
                        }
                        else
                        {
                            //判断与审核系统同步的报税数据
                            JObject rtn = null;


                            // Picks the sync interface method by ywlx, and both small-scale types
                            // use ZSSB_SEL. A ywlx not listed here leaves rtn null, which ends in
                            // the exception below.
                            if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.增值税一般纳税人申报.ToString())
                            {
                                rtn = YCSBInterfaceLogic.TSZSSB_SEL(code, ycsblshinfo.GUID);
                            }
                            else if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.消费税申报.ToString())
                            {
                                rtn = YCSBInterfaceLogic.DZZSSB_SEL(code, ycsblshinfo.GUID);
                            }
                            else if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.小规模申报.ToString())
                            {
                                rtn = YCSBInterfaceLogic.ZSSB_SEL(code, ycsblshinfo.GUID);
                            }
                            else if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.文化事业建设费申报.ToString())
                            {
                                rtn = YCSBInterfaceLogic.WZFTSZSSB_SEL(code, ycsblshinfo.GUID);
                            }
                            else if (ycsblshinfo.ywlx == CommonEnum.YcsbYwlxEnum.文化小规模申报.ToString())
                            {
                                rtn = YCSBInterfaceLogic.ZSSB_SEL(code, ycsblshinfo.GUID);
                            }

                            if (rtn != null)
                            {

                                // The reply is nested JSON strings: PARAM_STR holds an object
                                // whose RETURN_EXCELPARAMETER carries the status and whose DS1
                                // carries the data. Each level is parsed again from its string
                                // form.
                                JObject jobj = JObject.Parse(rtn[YCSBInterface.PARAM_STR].ToString());
                                JObject rtndata = JObject.Parse(jobj[YCSBInterface.RETURN_EXCELPARAMETER].ToString());

                                RtnStatusInfo rtnstatus = JsonConvert.DeserializeObject<RtnStatusInfo>((rtndata[YCSBInterface.RTN_STATUS]).ToString());
                                if (rtnstatus.RTN_CODE.Equals("000000"))
                                {
                                    JObject datas = JObject.Parse(jobj[YCSBInterface.DS1].ToString());
                                    if (datas[YCSBInterface.RTN_STATUS_CONTENT] != null)
                                    {
                                        JArray packageList = JArray.Parse(datas[YCSBInterface.RTN_STATUS_CONTENT].ToString());
                                        if (packageList.Count > 0)
                                        {
                                            // Only the first row is used: BASEINFO_009 supplies
                                            // the status and BASEINFO_010 the reason.
                                            jobj = JObject.Parse(packageList[0].ToString());
                                            ycsblshinfo.shzt = jobj[SBZXDataBaseField.FIELD_BASEINFO_009].ToString().Trim();
                                            //系统中有 已申报未审核 和 已申报已审核 两种状态，电子税务局现只有一种 已申核

                                            if ("已申核".Equals(ycsblshinfo.shzt))
                                            {
                                                ycsblshinfo.shzt = YcsbSHStatusEnum.已申报.ToString();
                                            }


                                            ycsblshinfo.shyy = jobj[SBZXDataBaseField.FIELD_BASEINFO_010].ToString().Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-success code does not fail the record. The message is
                                    // stored as shyy and the update below is still queued, so the
                                    // error text is saved.
                                    CommonFunctions.WriterTestLog("从木桐查询申报数据查询消费税返回错误信息：" + rtnstatus.RTN_MSG);
                                    ycsblshinfo.shyy = rtnstatus.RTN_MSG;
                                }

                            }
                            else
                            {
                                throw new Exception("调用接口返回值为空");
                            }
                        }
                            // Reached on both paths whenever no exception occurred; it saves the
                            // record's shzt and shyy by its ycsblsh_ID.
                            execlist.Add(Update_ycsblshInfoByID(ycsblshinfo, CommonEnum.OnlineUpdateType.YcsblshInfoshztshyy, ycsblshinfo.ycsblsh_ID));

                    }
                    catch (Exception ex)
                    {
                        // Any failure in a lookup is logged and rethrown. This ends the whole
                        // query, so updates queued for earlier records are never executed.
                        CommonFunctions.WriteExceptionLog(ex, "调用查询接口报错");
                        throw new Exception("调用接口返回值为空");
                    }
                }

                //判断坐实状态
                Get_ZS_shzt(ycsblshinfo);
            }
            // The batch runs only if at least one record was refreshed, and only after every
            // record has been labelled.
            if (execlist.Count > 0)
            {
                dataOperate.ExcuteSql(execlist);
            }
            return list;

        }

        /// <summary>
        /// Maps shzt to shztImg and, for known outcomes, to shyy. Unlike Get_ZS_shzt, a non-empty
        /// status it does not recognise leaves shztImg untouched, and only the exact pass text
        /// yields "已审核". A null shzt changes nothing once flzlText is non-empty.
        /// </summary>
        public void Get_YS_shzt(YcsblshInfo item)
        {
            if ("".Equals(item.flzlText))
            {
                item.shztImg = "未审核";
                return;
            }
            string  shzt = item.shzt;
            if (shzt != null)
            {
                if ("".Equals(shzt.Trim()))
                {
                    item.shztImg = "未审核";
                    return;
                }

                // Each rejection text sets "未通过" and copies the status text into shyy, overwriting
                // any reason the lookup stored.
                if ("退回重报".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回重报";
                    return;
                }
                if ("审核取消".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "审核取消";
                    return;
                }


                if ("退回和平区局审核".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回和平区局审核";
                    return;
                }
                if ("退回所".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回所";
                    return;
                }
                if ("退回客户".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回客户";
                    return;
                }
                if ("和平区局录入退回".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "和平区局录入退回";
                    return;
                }
                if ("和平区局审核通过".Equals(shzt.Trim()))
                {
                    item.shztImg = "已审核";
                    item.shyy = "和平区局审核通过";
                    return;
                }
            }
     }
        /// <summary>
        /// Runs the same empty and rejection checks as Get_YS_shzt, but any other non-empty status
        /// counts as approved. For example "已申报" becomes "已审核" with the pass text as its reason. A
        /// null shzt leaves both fields unchanged.
        /// </summary>
        public void Get_ZS_shzt(YcsblshInfo item)
        {
            if ("".Equals(item.flzlText))
            {
                item.shztImg = "未审核";
                return;
            }
            string shzt = item.shzt;

            if (shzt != null)
            {
                if ("".Equals(shzt.Trim()))
                {
                    item.shztImg = "未审核";
                    return;
                }
                if ("退回重报".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回重报";
                    return;
                }
                if ("审核取消".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "审核取消";
                    return;
                }
   


                if ("退回和平区局审核".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回和平区局审核";
                    return;
                }
                if ("退回所".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回所";
                    return;
                }
                if ("退回客户".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "退回客户";
                    return;
                }
                if ("和平区局录入退回".Equals(shzt.Trim()))
                {
                    item.shztImg = "未通过";
                    item.shyy = "和平区局录入退回";
                    return;
                }
                // Fallback for every status not matched above, including plain declared states.
                item.shztImg = "已审核";
                item.shyy = "和平区局审核通过";
            }
        }

        /// <summary>
        /// Sets jqztText from tabName. Three named tables map to the entry, handling and approval
        /// stages, and any other non-empty name means reviewed. An empty or null tabName leaves
        /// jqztText as it was.
        /// </summary>
        public void Get_YS_Jqzt(IList<YcsblshInfo> list)
        {
            list.ToList().ForEach(item =>
            {
                if (!string.IsNullOrEmpty(item.tabName))
                {
                    if ("jlkj_ZSSBJL39_NEXT".Equals(item.tabName))
                    {
                        item.jqztText = "电子退抵税申请录入";
                        // This return leaves only the lambda for the current item; ForEach carries
                        // on with the next one.
                        return;
                    }
                    if ("jlkj_ZSSBJL39_DEAL".Equals(item.tabName))
                    {
                        item.jqztText = "电子退抵税专员处理";
                        return;
                    }
                    if ("jlkj_ZSSBJL39_CHK".Equals(item.tabName))
                    {
                        item.jqztText = "电子退抵税科长审批";
                        return;
                    }
                    item.jqztText = "电子退抵税已审核";
                }
            });
        }

        /// <summary>
        /// 转申报表
        /// </summary>
        public bool Zhuan_ZSSB(string guid, string ycsblsh_ID, string ywlx, string tabType, string sb_ym, string sb_pc, out string errMsg, out string zssb_id)
        {
            // Both out values are reset first so that every return path leaves them defined. The
            // method returns true only after an ID has been saved.
            errMsg = string.Empty;
            zssb_id = string.Empty;
            string cpdm = ETRIMP_Common.GlobalSystemParam.Cpcode;

            // The first query lists any existing form for this month, batch and guid.
            JObject rtnoj = YCSBInterfaceLogic.ZSSB_LIST_SEL(cpdm, sb_ym, sb_pc, string.Empty, CommonEnum.YcssExcelType.Excel.ToString(), guid);

            JObject jojbRtn = JObject.Parse(rtnoj[YCSBInterface.PARAM_STR].ToString());
            JObject jobjReturnExcelParameter = JObject.Parse(jojbRtn[YCSBInterface.RETURN_EXCELPARAMETER].ToString());

            RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(jobjReturnExcelParameter[YCSBInterface.RTN_STATUS].ToString());

            if (status.RTN_CODE.Equals("000000"))
            {
                JObject return_parameter = JObject.Parse(jobjReturnExcelParameter[YCSBInterface.RETURN_PARAMETER].ToString());

                JArray content = JArray.Parse(return_parameter["rtn_status_content"].ToString());

                // Empty content means no form exists yet. ywlx is remapped, with "0", "2" and "3"
                // becoming "1" and "10" becoming "11", and the remapped value is what gets stored.
                // Any other type fails before conversion is attempted.
                if (content.Count <= 0)
                {
                    switch (ywlx)
                    {
                        case "0":
                            ywlx = "1";
                            break;
                        case "2":
                            ywlx = "1";
                            break;
                        case "3":
                            ywlx = "1";
                            break;
                        case "10":
                            ywlx = "11";
                            break;
                        default:
                            errMsg = "申报类型和申报明细错误";
                            return false;
                    }
                    // The conversion reply replaces rtnoj. It receives tabType and guid but not
                    // sb_pc.
                    rtnoj = YCSBInterfaceLogic.ZSSB_ZHUAN(cpdm, sb_ym, tabType, "" , CommonEnum.YcssExcelType.Excel.ToString(), guid);
                }

                // When a form already existed, rtnoj still holds the list reply, so that reply's
                // first row supplies the ID. Both replies are read through the same nested
                // structure.
                rtnoj = JObject.Parse(rtnoj[YCSBInterface.PARAM_STR].ToString());
                JObject rtn = JObject.Parse(rtnoj[YCSBInterface.RETURN_EXCELPARAMETER].ToString());

                RtnStatusInfo status2 = JsonConvert.DeserializeObject<RtnStatusInfo>(rtn[YCSBInterface.RTN_STATUS].ToString());

                if (status2.RTN_CODE.Equals("000000"))
                {
                    JObject rtndata = JObject.Parse(rtn[YCSBInterface.RETURN_PARAMETER].ToString());
                    JArray datas = JArray.Parse(rtndata["rtn_status_content"].ToString());
                    if (datas.Count > 0)
                    {
                        JObject rtn_status_content = JObject.Parse(datas[0].ToString());
                        // An empty ID falls through to the final return false with an empty
                        // errMsg.
                        if (rtn_status_content["ID"].ToString().Length > 0)
                        {
                            // Saves a feedback row that links the form ID to the flow ID, the
                            // possibly remapped ywlx and the guid before the ID is handed back.
                            dataOperate.SaveOneData(sqlconfig.insert.ToString(), Insert_ycsbfk_ZSSB(
                                rtn_status_content["ID"].ToString(),
                                ycsblsh_ID,
                                ywlx,
                                guid
                                ));

                            zssb_id = rtn_status_content["ID"].ToString();

                            return true;
                        }
                    }
                }
                else
                {
                    // Failure of the list or conversion reply: the interface message is logged and
                    // passed to the caller unchanged.
                    CommonFunctions.WriterTestLog("全面三代核心转申报表接口报错：" + status2.RTN_MSG);
                    errMsg = status2.RTN_MSG;
                    zssb_id = string.Empty;
                    return false;
                }
            }
            else
            {
                // Failure of the first list query: the caller gets the logged text together with
                // the interface message.
                CommonFunctions.WriterTestLog("从木桐查询申报数据查询消费税返回错误信息：" + status.RTN_MSG);
                errMsg = "从木桐查询申报数据查询消费税返回错误信息：" + status.RTN_MSG;
                zssb_id = string.Empty;
                return false;
            }

            // Reached when the reply has no rows or an empty ID; the caller gets false with no
            // error message.
            errMsg = string.Empty;
            zssb_id = string.Empty;
            return false;


        }
    }

  
}
