/*
 * Syncs the current company's declaration records from a remote tax service into the local
 * Ycsb_ZSSB_Query table, then returns a page of them read back from that table.
 * GetYcsblshInfoZSOnline turns the caller's type into a business type and service code. It then
 * either calls the ETax interface once per tab type and converts each result with GetSQLlist, or
 * pages through the JSON reply of YCSBInterfaceLogic 100 rows at a time. For each remote record,
 * GetYcsbZSOnlineSql looks for a local row with the same period, batch and table name and returns
 * an update or an insert statement. Newly inserted type "2" records can also add guidance material
 * (flzl) inserts. All statements are collected in one list and run together before the local
 * query.
 */
using Entities.EVBEVELEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using EvmeBex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.YCSBEntities;
using Entities;
using CaldaNia;
using System.Runtime.CompilerServices;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using ETRIMP_BusinessLogic;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class DeclarationProgressBizLogic
    {

        #region 文书申报查询获取
        /// <summary>
        /// 文书申报查询获取
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="groupby">分组</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="currentIndex">currentIndex</param>
        /// <param name="recordOut">总条数</param>
        /// <param name="orderby">排序数组</param>
        /// <param name="sbym">申报的所属月</param>
        /// <param name="zssbType">申报的类型</param>
        /// <param name="sDate">查询起始日期</param>
        /// <param name="eDate">查询截止日期</param>
        /// <param name="tabTypeList">卡口类型集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<YcsblshInfo> GetYcsblshInfoZSOnline(string condition, string groupby,
            int pageSize, int currentIndex, out int recordOut, string[] orderby,
            string sbym, string zssbType, string sDate, string eDate, List<string> tabTypeList = null)
        {
            // The company code from the global settings serves as the user ID. It is sent to the
            // YCSB service and stored as uid on every record built here.
            string uid = GlobalSystemParam.Cpcode;
            try
            {
                // Used below as a lookup from a record's flow code (lcID) to the local table name.
                // Flow codes not found in it fall back to the name the remote service sends.
                Dictionary<string, string> dic = CommonFunctions.GetEnumItemValue(typeof(CommonEnum.YcsbYwlxLCIDEnum));
                // If zssbType matches none of the cases below, ywlx and ywlxCode stay empty and
                // the ETax type stays YcsbDeclare, and the remote query still goes out with those
                // values.
                string ywlx = "";
                string ywlxCode = "";
                ETaxYwlx ywlxType = ETaxYwlx.YcsbDeclare;
                // Maps the caller's type to three values: ywlx is stored on each record, ywlxCode
                // is sent to the YCSB service, and ywlxType selects the ETax query. For example,
                // "2" gives ywlxCode "2" and YcsbSWRS, the only type for which guidance material
                // is fetched below.
                if ("1".Equals(zssbType))
                {
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbOnline.ToString();
                    ywlxCode = "01";
                }
                else if ("2".Equals(zssbType))
                {
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbSWRS.ToString();
                    ywlxCode = "2";
                    ywlxType = ETaxYwlx.YcsbSWRS;
                }
                else if (zssbType.Equals("3"))
                {
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbTaxpayer.ToString();
                    ywlxCode = "10";
                    ywlxType = ETaxYwlx.YcsbTaxpayer;
                }
                else if (zssbType.Equals("4"))
                {
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbWXNSR.ToString();
                    ywlxCode = "4";
                    ywlxType = ETaxYwlx.YcsbWXNSR;
                }
                else if (zssbType.Equals("6"))
                {
                    // Type "6" sends the same code "10" and ETax type as "3" but stores a
                    // different ywlx. In the paged branch it also keeps only records whose tabID
                    // is FDES01.
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbSWRWZXNSR.ToString();
                    ywlxCode = "10";
                    ywlxType = ETaxYwlx.YcsbTaxpayer;
                }
                else if (zssbType.Equals("7"))
                {
                    // Type "7" produces exactly the same three values as type "3".
                    ywlx = CommonEnum.YcsbYwlxEnum.YcsbTaxpayer.ToString();
                    ywlxCode = "10";
                    ywlxType = ETaxYwlx.YcsbTaxpayer;
                }

                //申报的类型集合
                List<string> zssbTypeList = new List<string>();
                // Two back ends. The ETax interface returns typed results per tab type, while the
                // other branch pages through JSON from YCSBInterfaceLogic. Both only collect SQL
                // into zssbTypeList, and nothing is written until the end of the try block.
                if (GlobalSystemParam.IsETaxDeclare)
                {
                    var inf = CreateEtaxInterface();
                    ETaxZSSBListResultEntity taxResult = new ETaxZSSBListResultEntity();
                    // With no tab types given, a list holding one empty string is used, so the
                    // ETax query runs exactly once with an empty tab filter.
                    if (tabTypeList == null)
                    {
                        List<string> todoType = new List<string>();
                        todoType.Add("");
                        tabTypeList = todoType;
                    }
                    foreach (string tabType in tabTypeList)
                    {
                        // Each tab type is a separate remote call. Statements from all of them go
                        // into the same list, so a record returned under two tab types yields two
                        // statements.
                        taxResult = inf.ZSSB_LIST(sDate, eDate, ywlxType, ywlxCode, tabType);
                        // GetSQLlist throws when the result is null or its CODE is not "0". That
                        // stops the remaining tab types and goes to the catch below, so nothing
                        // collected so far is executed.
                        List<string> items = GetSQLlist(taxResult, ywlx, uid, dic, inf);
                        if (items != null)
                        {
                            zssbTypeList.AddRange(items);
                        }
                    }
                }
                else
                {
                    // Paging state: size is the page size sent to the service, start counts the
                    // pages read, and total starts at 1 only so that the first pass runs (1 >= 100
                    // * 0).
                    int size = 100;
                    int start = 0;
                    int total = 1;
                    // After each successful page, start grows by one and total becomes
                    // PAGE_TOTAL_NUM, so the loop runs while that number is at least 100 times the
                    // pages already read. With a total of 250, calls go out with start 0, 1 and 2,
                    // and the loop stops at start 3 because 250 < 300.
                    while (total >= size * start)
                    {
                        JObject obj = null;
                        // A null reply counts as a failure and throws the generic message.
                        obj = YCSBInterfaceLogic.ZSSB_LIST(uid, ywlxCode, size.ToString(), start.ToString(), sDate, eDate);
                        if (obj != null)
                        {
                            // The reply nests JSON inside strings: Result holds RtnMsg (with
                            // RTN_STATUS and DATA) and DATA_MESSAGE (with OUTPUT_DATA). Each level
                            // is parsed again from its string form, and a missing key among these
                            // fails with an exception that the outer catch turns into the generic
                            // message.
                            JObject result = JObject.Parse(obj["Result"].ToString());
                            JObject RtnMsg = JObject.Parse(result["RtnMsg"].ToString());
                            RtnStatusInfo statusInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(RtnMsg["RTN_STATUS"].ToString());
                            RtnDataInfo dataInfo = JsonConvert.DeserializeObject<RtnDataInfo>(RtnMsg["DATA"].ToString());
                            // Only code "0" advances the paging. Any other code ends the loop by
                            // throwing.
                            if (statusInfo.RTN_CODE.Equals("0"))
                            {
                                start += 1;
                                total = Convert.ToInt32(dataInfo.PAGE_TOTAL_NUM);
                                JObject dataMsg = JObject.Parse(result["DATA_MESSAGE"].ToString());

                                if (dataMsg["OUTPUT_DATA"] != null)
                                {
                                    JArray list = JArray.Parse(dataMsg["OUTPUT_DATA"].ToString());
                                    if (list.Count > 0)
                                    {
                                        List<string> LcidList = new List<string>();
                                        // For type "6" a list of allowed flow codes is built once
                                        // per page; the other types keep every record.
                                        if (zssbType.Equals("6"))
                                        {
                                            LcidList.Add("FDES01");//完善信息包
                                        }
                                        //循环信息
                                        foreach (JToken item in list)
                                        {
                                            if (zssbType.Equals("6"))
                                            {
                                                if (LcidList.Contains(item["tabID"].ToString().Trim()))
                                                {
                                                    YcsblshInfo ITEM = new YcsblshInfo();
                                                    ITEM.GUID = item["id"].ToString().Trim();
                                                    ITEM.sb_pc = item["fileno"].ToString().Trim();//批次
                                                    ITEM.sb_ym = item["sbYm"].ToString().Trim();//申报期
                                                    ITEM.shzt = item["zt"].ToString().Trim();//申报行状态
                                                    // The service status "P" is stored as the local
                                                    // success status; any other status is stored as
                                                    // received.
                                                    if ("P".Equals(ITEM.shzt))
                                                    {
                                                        ITEM.shzt = YcsbSHStatusEnum.YcsbSHStatus_Success.ToString();
                                                    }
                                                    ITEM.shyy = item["reason"].ToString().Trim();//审核原因
                                                    ITEM.filename = item["filename"].ToString().Trim();//文件名
                                                    ITEM.AddTime = item["maildate"].ToString().Trim();//申报时间
                                                    ITEM.lcID = item["tabID"].ToString().Trim();//流程编号
                                                    ITEM.lcslID = item["tabSwsxid"].ToString().Trim();//受理事项ID
                                                    ITEM.ywlx = ywlx;//业务类型代码
                                                    ITEM.uid = uid;//用户ID
                                                    //表名根据流程编码在本地获取
                                                    string name = "";
                                                    // The table name comes from the local flow-code map
                                                    // when it knows the code, otherwise from
                                                    // chkOpenwinID. This matters because
                                                    // GetYcsbZSOnlineSql matches existing rows by table
                                                    // name.
                                                    if (dic.TryGetValue(ITEM.lcID, out name))
                                                    {
                                                        ITEM.tabName = name;
                                                    }
                                                    else
                                                    {
                                                        ITEM.tabName = item["chkOpenwinID"].ToString().Trim();//表名
                                                    }

                                                    // GetTabTypeOnLcid receives the map, the flow code
                                                    // and the current tabType, and its result replaces
                                                    // tabType.
                                                    ITEM.tabType = GetTabTypeOnLcid(dic, ITEM.lcID, ITEM.tabType);

                                                    bool isInsert = false;
                                                    // Returns an update statement for a known record or
                                                    // an insert for a new one. isInsert is not used on
                                                    // this type-"6" path, and an empty statement is
                                                    // skipped.
                                                    string q = GetYcsbZSOnlineSql(ITEM, out isInsert);
                                                    if (!string.IsNullOrEmpty(q))
                                                    {
                                                        zssbTypeList.Add(q);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Same field mapping as the type-"6" branch, applied
                                                // to every record on the page.
                                                YcsblshInfo ITEM = new YcsblshInfo();
                                                ITEM.GUID = item["id"].ToString().Trim();
                                                ITEM.sb_pc = item["fileno"].ToString().Trim();//批次
                                                ITEM.sb_ym = item["sbYm"].ToString().Trim();//申报期
                                                ITEM.shzt = item["zt"].ToString().Trim();//申报行状态
                                                if ("P".Equals(ITEM.shzt))
                                                {
                                                    ITEM.shzt = YcsbSHStatusEnum.YcsbSHStatus_Success.ToString();
                                                }
                                                ITEM.shyy = item["reason"].ToString().Trim();//审核原因
                                                ITEM.filename = item["filename"].ToString().Trim();//文件名
                                                ITEM.AddTime = item["maildate"].ToString().Trim();//申报时间
                                                ITEM.lcID = item["tabID"].ToString().Trim();//流程编号
                                                ITEM.lcslID = item["tabSwsxid"].ToString().Trim();//受理事项ID
                                                ITEM.ywlx = ywlx;//业务类型代码
                                                ITEM.uid = uid;//用户ID
                                                //表名根据流程编码在本地获取
                                                string name = "";
                                                if (dic.TryGetValue(ITEM.lcID, out name))
                                                {
                                                    ITEM.tabName = name;
                                                }
                                                else
                                                {
                                                    ITEM.tabName = item["chkOpenwinID"].ToString().Trim();//表名
                                                }

                                                ITEM.tabType = GetTabTypeOnLcid(dic, ITEM.lcID, ITEM.tabType);

                                                bool isInsert = false;
                                                // isInsert is true only when no local row with the
                                                // same period, batch and table name existed. So
                                                // guidance material is fetched only for records that
                                                // are new to the local table, not for ones being
                                                // updated.
                                                string q = GetYcsbZSOnlineSql(ITEM, out isInsert);
                                                if (!string.IsNullOrEmpty(q))
                                                {
                                                    zssbTypeList.Add(q);
                                                    //更新辅导资料
                                                    if (GlobalSystemParam.IsNeedFlzl && GlobalSystemParam.FlzlTableNameDic.ContainsKey(ITEM.tabName))
                                                    {
                                                        if (isInsert && "2".Equals(zssbType))
                                                        {
                                                            // One extra remote call for each qualifying record,
                                                            // keyed by the company code and the record GUID. A
                                                            // null reply is skipped without error.
                                                            JObject getFlzlDataObj = YCSBInterfaceLogic.FLZL_SEL(GlobalSystemParam.Cpcode, ITEM.GUID);
                                                            if (getFlzlDataObj != null)
                                                            {
                                                                JObject flzlResult = JObject.Parse(getFlzlDataObj["Result"].ToString());
                                                                JObject flzlRtnMsg = JObject.Parse(flzlResult["RtnMsg"].ToString());
                                                                RtnStatusInfo flzlStatusInfo = JsonConvert.DeserializeObject<RtnStatusInfo>(flzlRtnMsg["RTN_STATUS"].ToString());
                                                                JsonConvert.DeserializeObject<RtnDataInfo>(flzlRtnMsg["DATA"].ToString());
                                                                // A failed guidance query is only logged. Unlike a
                                                                // failure of the main list, it does not stop the
                                                                // sync.
                                                                if (flzlStatusInfo.RTN_CODE.Equals("0"))
                                                                {
                                                                    JObject flzlDataMsg = JObject.Parse(flzlResult["DATA_MESSAGE"].ToString());
                                                                    if (flzlDataMsg["OUTPUT_DATA"] != null)
                                                                    {
                                                                        JArray flzlList = JArray.Parse(flzlDataMsg["OUTPUT_DATA"].ToString());
                                                                        // An empty OUTPUT_DATA array adds no statement.
                                                                        if (flzlList.Count > 0)
                                                                        {
                                                                            //保存
                                                                            List<flzl_info> flzlitemList = new List<flzl_info>();
                                                                            // Each entry becomes a flzl_info tied to its parent
                                                                            // record by GUID, period and batch. It carries the
                                                                            // acceptance, void and correction flags together
                                                                            // with their reasons.
                                                                            foreach (JToken fl in flzlList)
                                                                            {
                                                                                //子项信息
                                                                                flzl_info flzl = new flzl_info();
                                                                                flzl.sb_id = ITEM.GUID;
                                                                                flzl.sb_ym = ITEM.sb_ym;
                                                                                flzl.sb_pc = ITEM.sb_pc;
                                                                                flzl.slzl_code = fl["subID"].ToString().Trim();//事项资料编码
                                                                                flzl.flzl_code = fl["fileXX_Dgn"].ToString().Trim();//辅导资料编码
                                                                                flzl.sl_flag = fl["ztSl"].ToString().Trim();//受理标志
                                                                                flzl.sl_yy = fl["reasonSl"].ToString().Trim();//受理原因
                                                                                flzl.zf_flag = fl["ztZf"].ToString().Trim();//作废标志
                                                                                flzl.zf_yy = fl["reasonZf"].ToString().Trim();//作废原因
                                                                                flzl.bz_flag = fl["ztBz"].ToString().Trim();//补正标志
                                                                                flzl.bz_yy = fl["reasonBz"].ToString().Trim();//补正原因
                                                                                flzlitemList.Add(flzl);
                                                                            }
                                                                            // The guidance insert joins the same batch, placed
                                                                            // after the statement for its parent record.
                                                                            string flzlInsertSql = flzlLogic.FlzlInsertSql(flzlitemList);
                                                                            zssbTypeList.Add(flzlInsertSql);
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    CommonFunctions.WriterTestLog("【YCSB_InterfacesController_FLZL_SEL】：" + flzlStatusInfo.RTN_MSG);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Setting total to -1 would end the loop, but the throw below
                                // leaves it first.
                                total = -1;
                                CommonFunctions.WriterTestLog("【YCSB_InterfacesController_FLZL_SEL】：" + statusInfo.RTN_MSG);
                                string showMsg = "";
                                // Messages containing either configured error text are replaced by
                                // a fixed message about the user's basic data or the chosen
                                // period. Other messages lose their "[(" and ")]" wrapping and get
                                // a prefix. The outer catch logs this exception and, on this
                                // branch, replaces it with the generic message.
                                if (statusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || statusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                                {
                                    showMsg = "登录用户基础信息或所选征期信息错误";
                                }
                                else
                                {
                                    showMsg = statusInfo.RTN_MSG.Replace("[(", "");
                                    showMsg = showMsg.Replace(")]", "");
                                    showMsg = "返回原因：" + showMsg;
                                }
                                throw new Exception(showMsg);
                            }
                        }
                        else
                        {
                            throw new Exception("YCSB接口处理异常");
                        }

                    }
                }
                // All collected statements run in one ExcuteSql call, only after every page or tab
                // type has been read. So each existence check in GetYcsbZSOnlineSql sees the table
                // as it stood before this call, and an exception before this point writes nothing.
                if (zssbTypeList.Count > 0)
                {
                    dataOperate.ExcuteSql(zssbTypeList);
                }
            }
            catch (Exception error)
            {
                CommonFunctions.WriteExceptionLog(error, "【web服务】");
                // In ETax mode, three known messages (for example, the tax office not having
                // issued the form) reach the caller unchanged. Every other error, and every error
                // in the other mode, is logged and becomes the generic exception.
                if (GlobalSystemParam.IsETaxDeclare)
                {
                    //异常
                    if (error.Message.Contains("税务机关尚未下发") || error.Message.Contains(GlobalSystemParam.ErrorMsgE05) || error.Message.Contains("税务机关不存在此调查表"))
                    {
                        throw error;
                    }
                }
                throw new Exception("YCSB接口处理异常");
            }

            // The result is read from the local table after the sync, using the caller's
            // condition, paging and ordering, and recordOut is filled by that query.
            return GetYcsblshInfoZSOnCondition(condition, null, pageSize, currentIndex, out recordOut, orderby);
        }

        #endregion

        #region 获取申报记录

        /// <summary>
        /// 单位用户权限登录获取所税务机关是否有接收文书
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetSQLlist(ETaxZSSBListResultEntity ZSSBList, string ywlx, string cpcode, Dictionary<string, string> tabNameDic, ETaxPlatformInterface inf)
        {
            // Holds one update or insert per accepted record, plus any guidance material inserts.
            // The caller executes them; this method only reads from the local table.
            List<string> ZSSBSQL = new List<string>();
            try
            {
                // A null result or a CODE other than "0" throws. So the caller receives either the
                // full statement list or an exception, never a partial list.
                if (ZSSBList != null)
                {
                    if (ZSSBList.CODE.Equals("0"))
                    {
                        foreach (ETaxZSSBResultEntity item in ZSSBList.ysbList)
                        {
                            // Fields are copied from the typed ETax entry. Unlike the JSON path,
                            // both GUID and id are set, each from the entry's id.
                            YcsblshInfo ITEM = new YcsblshInfo();
                            ITEM.GUID = item.id;
                            ITEM.sb_pc = item.sbPc;
                            ITEM.sb_ym = item.sbYm;
                            ITEM.shzt = item.shFlag;//申报状态
                            // As in the paged path, "P" is stored as the local success status.
                            if ("P".Equals(ITEM.shzt))
                            {
                                ITEM.shzt = YcsbSHStatusEnum.YcsbSHStatus_Success.ToString();
                            }
                            ITEM.shyy = item.body;
                            ITEM.filename = item.filename;
                            ITEM.AddTime = item.maildate;//申报时间
                            ITEM.lcID = item.lcId;
                            ITEM.lcslID = item.lcslid;
                            ITEM.ywlx = ywlx;
                            ITEM.uid = cpcode;
                            ITEM.id = item.id;

                            string name = "";
                            // The local flow-code map wins over lcName from the service. This
                            // keeps table names consistent with those used in the existence check.
                            if (tabNameDic.TryGetValue(ITEM.lcID, out name))
                            {
                                ITEM.tabName = name;
                            }
                            else
                            {
                                ITEM.tabName = item.lcName;
                            }
                            ITEM.tabType = GetTabTypeOnLcid(tabNameDic, ITEM.lcID, ITEM.tabType);

                            bool isInsert = false;
                            // The returned statement is added only when not empty. isInsert marks
                            // a record with no matching local row.
                            string fadGuid = GetYcsbZSOnlineSql(ITEM, out isInsert);
                            if (!string.IsNullOrEmpty(fadGuid))
                            {
                                ZSSBSQL.Add(fadGuid);
                                //更新辅导资料
                                if (GlobalSystemParam.IsNeedFlzl)
                                {
                                    // ywlx holds CommonEnum.YcsbYwlxEnum.YcsbSWRS as text. It
                                    // equals ETaxYwlx.YcsbSWRS.ToString() because an enum's
                                    // ToString yields the member name and both members are named
                                    // YcsbSWRS, so this matches caller type "2".
                                    if (isInsert && ywlx == ETaxYwlx.YcsbSWRS.ToString())
                                    {
                                        if (GlobalSystemParam.FlzlTableNameDic.ContainsKey(ITEM.tabName))
                                        {
                                            // This guidance query passes the record GUID, the ETax
                                            // type and the flow code, where the YCSB call passes
                                            // the company code and GUID.
                                            ETaxFlzlQueryResultEntity getFlzlData = inf.FLZL_SEL(ITEM.GUID, ETaxYwlx.YcsbSWRS, ITEM.lcID);
                                            if (getFlzlData != null)
                                            {
                                                if (getFlzlData.CODE.Equals("0"))
                                                {
                                                    // A null list is skipped. A present list still goes
                                                    // through FlzlInsertSql, and its output is added
                                                    // even when no entry passes the subId filter below.
                                                    if (getFlzlData.flzlList != null)
                                                    {
                                                        //保存
                                                        List<flzl_info> flzlitemList = new List<flzl_info>();
                                                        foreach (ETaxFlzlInfo fl in getFlzlData.flzlList)
                                                        {
                                                            // Entries without a subId are dropped. Names and IDs
                                                            // are filled here, while the three reason fields are
                                                            // set to empty strings.
                                                            if (!string.IsNullOrEmpty(fl.subId))
                                                            {
                                                                //子项信息
                                                                flzl_info flzl = new flzl_info();
                                                                flzl.sb_id = ITEM.GUID;
                                                                flzl.sb_ym = ITEM.sb_ym;
                                                                flzl.sb_pc = ITEM.sb_pc;
                                                                flzl.slzl_code = fl.slzlCode;//事项资料编码
                                                                flzl.slzl_name = fl.slzlName;//事项资料名称
                                                                flzl.flzl_code = fl.flzlCode;//辅导资料编码
                                                                flzl.flzl_name = fl.flzlName;//辅导资料名称
                                                                flzl.sub_id = fl.subId;
                                                                flzl.lc_id = fl.lcId;
                                                                flzl.slzl_ID = fl.slzlId;
                                                                flzl.sl_flag = fl.slFlag;//受理标志
                                                                flzl.sl_yy = "";//受理原因
                                                                flzl.zf_flag = fl.zfFlag;//作废标志
                                                                flzl.zf_yy = "";//作废原因
                                                                flzl.bz_flag = fl.bzFlag;//补正标志
                                                                flzl.bz_yy = "";//补正原因
                                                                flzlitemList.Add(flzl);
                                                            }
                                                        }
                                                        string flzlInsertSql = flzlLogic.FlzlInsertSql(flzlitemList);
                                                        ZSSBSQL.Add(flzlInsertSql);
                                                    }
                                                }
                                                else
                                                {
                                                    // A failed guidance query is only logged, and the
                                                    // record's own statement stays in the list.
                                                    CommonFunctions.WriterTestLog("【YCSB_InterfacesController_FLZL_SEL】：" + getFlzlData.MSG);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // GetEtaMsg builds the message from the code and text. The outer catch of
                        // GetYcsblshInfoZSOnline decides whether that message reaches the user.
                        throw new Exception(CommonFunctions.GetEtaMsg(ZSSBList.CODE, ZSSBList.MSG));
                    }
                }
                else
                {
                    throw new Exception("YCSB接口处理异常");
                }
            }
            catch (Exception error)
            {
                // Hands the exception on to the caller without handling it.
                throw error;
            }
            return ZSSBSQL;
        }

        /// <summary>
        /// 获取申报记录 制式报表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetYcsbZSOnlineSql(YcsblshInfo item, out bool isInsert)
        {
            string ZSSBSql = "";
            isInsert = false;
            //查询表中是否存在该申报信息
            string q = "select * from Ycsb_ZSSB_Query where sb_ym='" + EscapeSqlValue(item.sb_ym) + "' and sb_pc='" + EscapeSqlValue(item.sb_pc) + "' and tabName='" + EscapeSqlValue(item.tabName) + "'";
            // One database query per record, run before any statement of the batch executes.
            IList<YcsblshInfo> list = new DataOperate().QueryData<YcsblshInfo>(q);
            if (list != null && list.Count > 0)//存在
            {
                // When several rows match, only the first one's ID is used for the update.
                ZSSBSql = Update_ycsblshInfoByID(item, CommonEnum.OnlineUpdateType.OnlineSB, list[0].ID);
            }
            else
            {
                //插入
                ZSSBSql = Insert_ycsb_ZSSB_Query(item);
                // isInsert lets callers know the record is new, which is what gates guidance
                // material fetching.
                isInsert = true;
            }
            // Callers skip an empty result rather than adding it to the batch.
            return ZSSBSql;
        }
        #endregion
    }
}
