/*
 * Loads one page of pre-declaration flow rows and refreshes the audit status of rows still pending
 * by calling the remote declaration interfaces. It then writes the refreshed rows back in one
 * batch and sets the display flags for the feedback and formal-declaration actions.
 * GetYcsblshInfoYSOnCondition uses GetYcsblshInfoOnConditionGroupby for the query, and
 * UpdateYcsblshStatus or the YCSBInterfaceLogic lookups for status. It uses Update_ycsblshInfoByID
 * to build SQL, and Get_YS_shzt and Get_YS_Jqzt for per-row and whole-list processing. Behaviour
 * branches on the shared settings IsETaxDeclare, IsSelnoLixAI and CurrentSBVersionType in
 * GlobalSystemParam.
 */
using Entities.EVBEVELEntities;
using ETRIMP_Common;
using EvmeBex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CaldaNia;
using Entities.YCSBEntities;
using static ETRIMP_Common.CommonEnum;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {
        /// <summary>
        /// Returns the queried rows after changing their fields in place, and recordOut comes
        /// straight from the paged query. SQL updates are collected during the loop and run
        /// together only after every row has been handled. If any row throws, nothing collected in
        /// lstSql is executed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<YcsblshInfo> GetYcsblshInfoYSOnCondition(string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            IList<YcsblshInfo> Lst = GetYcsblshInfoOnConditionGroupby(condition, groupby, pageSize, currentIndex, out recordOut, orderby);

            // The same Cpcode is passed to every remote lookup in the loop.
            string Cpcode = GlobalSystemParam.Cpcode;
            // Overwritten for every row, including rows later skipped by continue, so after the
            // loop it holds the ywlx of the last row. With an empty page it stays empty and the
            // flag logic below takes its else branches.
            string OneywlxValue = string.Empty;

            // Each entry is one SQL statement, and all of them are run in a single ExcuteSql call
            // after the loop.
            List<string> lstSql = new List<string>();
            foreach (YcsblshInfo item in Lst)
            {
                OneywlxValue = item.ywlx;
                item.ZhuanZS = "false";
                if (!string.IsNullOrEmpty(item.tabName))
                {
                    // The link text is shown only when the row's table name is a key of
                    // FlzlTableNameDic. It is blank otherwise, and also when tabName is null or
                    // empty.
                    item.flzlText = GlobalSystemParam.FlzlTableNameDic.ContainsKey(item.tabName) ? "去分类申报" : "";
                }
                else
                {
                    item.flzlText = "";
                }
                // A row is refreshed when its status is blank or equals the pending enum name, or,
                // in e-tax mode, when its id is empty. All other rows go straight to Get_YS_shzt.
                if (item.shzt.Trim() == "" || item.shzt == YcsbSHStatusEnum.待审核.ToString() || (GlobalSystemParam.IsETaxDeclare && string.IsNullOrEmpty(item.id))/*电子申报处理ID为空的*/)
                {
                    //恢帮项目不进行自动审核，跳过小小决策无反馈的申报流水
                    if (GlobalSystemParam.IsSelnoLixAI && !"已反馈".Equals(item.jqzt))
                    {
                        // continue also skips Get_YS_shzt for this row, so its status fields stay
                        // as loaded.
                        continue;
                    }
                    try
                    {
                        // Rows without a GUID get no lookup and no update SQL, but still pass
                        // through Get_YS_shzt.
                        if (!string.IsNullOrEmpty(item.GUID))
                        {
                            if (GlobalSystemParam.IsETaxDeclare)
                            {
                                string rtnSHMsg = string.Empty;
                                // A non-empty rtnSHMsg is treated as failure and thrown into the
                                // catch below. When that happens, no SQL from this row is kept.
                                string updateSql = UpdateYcsblshStatus(item, out rtnSHMsg);
                                if (!string.IsNullOrEmpty(rtnSHMsg))
                                {
                                    throw new Exception(rtnSHMsg);
                                }
                                else if (!string.IsNullOrEmpty(updateSql))
                                {
                                    lstSql.Add(updateSql);
                                }
                            }
                            else
                            {
                                // jb stays null for any ywlx other than these three enum names,
                                // which leads to the exception in the else branch.
                                JObject jb = null;
                                if (item.ywlx == YcsbYwlxEnum.特色优惠.ToString())
                                {
                                    jb = YCSBInterfaceLogic.TSYS_SEL(Cpcode, item.GUID);
                                }
                                else if (item.ywlx == YcsbYwlxEnum.抵免优惠.ToString())
                                {
                                    jb = YCSBInterfaceLogic.DZYS_SEL(Cpcode, item.GUID);
                                }
                                else if (item.ywlx == YcsbYwlxEnum.文体费特色.ToString())
                                {
                                    jb = YCSBInterfaceLogic.WZFTSYS_SEL(Cpcode, item.GUID);
                                }

                                if (jb != null)
                                {
                                    // The response is nested. RTN_DATA holds JSON text containing
                                    // RTN_STATUS (itself wrapping another RTN_STATUS) and data,
                                    // and each level is parsed from its string form.
                                    JObject JBJG = JObject.Parse(jb["RTN_DATA"].ToString());
                                    JObject jbStatus = JObject.Parse(JBJG["RTN_STATUS"].ToString());
                                    RtnStatusInfo rtStatusInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(jbStatus["RTN_STATUS"].ToString());
                                    // Only "00" leads to reading rows. Any other code is logged
                                    // and the row is marked as not passed, with the returned
                                    // message as reason, without throwing.
                                    if (rtStatusInfo.RTN_CODE.Equals("00"))
                                    {
                                        JObject jbData = JObject.Parse(JBJG["data"].ToString());

                                        if (jbData["rows"] != null)
                                        {
                                            JArray PW = JArray.Parse(jbData["rows"].ToString());
                                            if (PW.Count > 0)
                                            {
                                                // Only the first entry of the returned rows array is
                                                // used.
                                                JBJG = JObject.Parse(PW[0].ToString());
                                                //不存在批文时 更改为接口返回的审核状态
                                                if ((JBJG["PW_NO"].ToString() == "" || JBJG["PW_NO"].ToString() == "UUIDNULL")
                                                    && JBJG["SH_FLAG"].ToString() != YcsbSHStatusEnum.待审核.ToString())
                                                {
                                                    // When there is no approval number (empty or the
                                                    // literal UUIDNULL) and the remote flag is not
                                                    // pending, the remote flag and its reason replace
                                                    // the local status.
                                                    item.shzt = JBJG["SH_FLAG"].ToString().Trim();
                                                    item.shyy = JBJG["BGYY"].ToString().Trim();
                                                }
                                                else
                                                {
                                                    // Otherwise the approval number is copied and the
                                                    // local shzt is kept. After these lines shyy holds
                                                    // the BGYY value.
                                                    item.pw_no = JBJG["PW_NO"].ToString().Trim();
                                                    item.shyy = YcsbSHStatusEnum.待审核.ToString();
                                                    item.shyy = JBJG["BGYY"].ToString().Trim();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        CommonFunctions.WriterTestLog("访问易申报接口返回错误:" + rtStatusInfo.RTN_MSG);
                                        item.shzt = YcsbSHStatusEnum.审核未通过.ToString();
                                        item.shyy = rtStatusInfo.RTN_MSG;
                                    }
                                }
                                else
                                {
                                    throw new Exception("接口未返回数据");
                                }
                            }

                            // In both modes the row is written through Update_ycsblshInfoByID,
                            // keyed by ycsblsh_ID. In e-tax mode this statement follows the one
                            // from UpdateYcsblshStatus.
                            lstSql.Add(Update_ycsblshInfoByID(item, CommonEnum.OnlineUpdateType.在线申报, item.ycsblsh_ID));
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "访问易申报接口失败");
                        // Messages containing one of these four fragments are rethrown unchanged.
                        // Every other error, including those thrown inside the try, becomes a
                        // generic no-data exception. Either way the method stops and the collected
                        // SQL is not run.
                        if (ex.Message.Contains("提交服务器或处理的数据不完整") ||
                            ex.Message.Contains("请求失败") ||
                            ex.Message.Contains("超时256") ||
                            ex.Message.Contains("登录超时"))
                        {
                            throw ex;
                        }
                        throw new Exception("接口未返回数据");
                    }
                }

                // Runs for every row not skipped by continue, whether or not it was refreshed.
                Get_YS_shzt(item);
            }

            if (lstSql.Count > 0)
            {
                // The batch runs only when at least one row produced SQL.
                dataOperate.ExcuteSql(lstSql);
            }

            //申报系统版本类型 0为小体智能申报系统 1为小体容缺系统
            //流水业务类型（0特色业务、1优惠类（免抵税额）、1代申报业务（普通自助申报）、10天津文化事业建设费（文体费，特色业务））
            //特色业务处理逻辑
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.容缺系统)
            {
                // The system version and the last row's ywlx decide which rows get the feedback
                // flag.
                if (OneywlxValue.Equals("0"))
                {
                    // Ordering by T_SHBH descending before grouping yields groups in descending
                    // key order. Because LINQ ordering is stable, First() is that key's earliest
                    // row in Lst. Example: rows A(5), B(5), C(3) give groups [A,B] and [C], so A
                    // and C are flagged.
                    var Tsyhs = from income in Lst where income.ywlx == "0" orderby income.T_SHBH descending group income by income.T_SHBH into tsyh select tsyh;
                    if (Tsyhs != null && Tsyhs.Count() > 0)
                    {
                        foreach (var itemGroup in Tsyhs)
                        {
                            //小图小小决策无审核结果后无需进行反馈
                            if (GlobalSystemParam.IsSelnoLixAI)
                            {
                                // With IsSelnoLixAI set, a group gets the flag only if its first
                                // row's jqzt equals the fed-back value.
                                if ("已反馈".Equals(itemGroup.First().jqzt))
                                {
                                    itemGroup.First().isShowFK = true;
                                }
                            }
                            else
                            {
                                itemGroup.First().isShowFK = true;
                            }
                        }
                    }

                    //小图需判断精确度，显示特色反馈
                    if (GlobalSystemParam.IsSelnoLixAI)
                    {
                        // Called once on the whole list after the feedback flags are set.
                        Get_YS_Jqzt(Lst);
                    }
                }
                else
                {
                    // Here every row with ywlx "1" is flagged, with no grouping.
                    var Dzyhs = from income in Lst where income.ywlx == "1" select income;
                    if (Dzyhs != null && Dzyhs.Count() > 0)
                    {
                        foreach (var item in Dzyhs)
                        {
                            item.isShowFK = true;
                        }
                    }
                }
            }
            else if (OneywlxValue.Equals("0"))
            {
                // Same per-T_SHBH selection as the ywlx "0" branch above, applied to the other
                // system types.
                var Tsyhs = from income in Lst where income.ywlx == "0" orderby income.T_SHBH descending group income by income.T_SHBH into tsyh select tsyh;
                if (Tsyhs != null && Tsyhs.Count() > 0)
                {
                    foreach (var itemGroup in Tsyhs)
                    {
                        //小图小小决策无审核结果后无需进行反馈
                        if (GlobalSystemParam.IsSelnoLixAI)
                        {
                            if ("已反馈".Equals(itemGroup.First().jqzt))
                            {
                                itemGroup.First().isShowFK = true;
                            }
                        }
                        else
                        {
                            itemGroup.First().isShowFK = true;
                        }
                    }
                }

                //小图需判断精确度，显示特色反馈
                if (GlobalSystemParam.IsSelnoLixAI)
                {
                    Get_YS_Jqzt(Lst);
                }
            }
            else
            {
                // In the other system types, a last ywlx other than "0" flags every row whose ywlx
                // is "0" or "1".
                var Tsyhs = from income in Lst where income.ywlx == "1" || income.ywlx == "0" select income;
                if (Tsyhs != null && Tsyhs.Count() > 0)
                {
                    foreach (var item in Tsyhs)
                    {
                        item.isShowFK = true;
                    }
                }
            }

            //特色业务正式申报处理逻辑
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.容缺系统)
            {
                if (OneywlxValue.Equals("0"))
                {
                    // Only rows with shzt "2" qualify, and one row per T_SHBH gets isShowZS,
                    // chosen as in the feedback grouping. shzt may have been refreshed above, so
                    // the flag follows the new status.
                    var Tsyhs = from income in Lst where income.ywlx == "0" && income.shzt == "2" orderby income.T_SHBH descending group income by income.T_SHBH into tsyh select tsyh;
                    if (Tsyhs != null && Tsyhs.Count() > 0)
                    {
                        foreach (var itemGroup in Tsyhs)
                        {
                            itemGroup.First().isShowZS = true;
                        }
                    }
                }
                else
                {
                    // Every ywlx "1" row with shzt "2" is flagged, so the ordering does not change
                    // which rows get it.
                    var Dzyhs = from income in Lst where income.ywlx == "1" && income.shzt == "2" orderby income.T_SHBH descending select income;
                    if (Dzyhs != null && Dzyhs.Count() > 0)
                    {
                        foreach (var item in Dzyhs)
                        {
                            item.isShowZS = true;
                        }
                    }
                }
            }
            else if (OneywlxValue.Equals("0"))
            {
                // Same per-T_SHBH choice among shzt "2" rows for the other system types.
                var Tsyhs = from income in Lst where income.ywlx == "0" && income.shzt == "2" orderby income.T_SHBH descending group income by income.T_SHBH into tsyh select tsyh;
                if (Tsyhs != null && Tsyhs.Count() > 0)
                {
                    foreach (var itemGroup in Tsyhs)
                    {
                        itemGroup.First().isShowZS = true;
                    }
                }
            }
            else
            {
                // Every ywlx "1" row with shzt "2" is flagged, as in the fault-tolerant branch.
                var Tsyhs = from income in Lst where income.ywlx == "1" && income.shzt == "2" orderby income.T_SHBH descending select income;
                if (Tsyhs != null && Tsyhs.Count() > 0)
                {
                    foreach (YcsblshInfo item in Tsyhs)
                    {
                        item.isShowZS = true;
                    }
                }
            }

            if (GlobalSystemParam.IsSelnoLixAI)
            {
                var aa = Lst.ToList();
                aa.ForEach((item) =>
               {
               });
            }
            // Returns the same list instance the query produced, with its rows changed in place.
            return Lst;
        }
    }
}
