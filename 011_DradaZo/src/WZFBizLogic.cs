/*
 * Business logic that does three jobs. It passes queries and writes to one shared DataOperate
 * helper. It calls remote services (YCSBWebService.Instance and an InterfaceClassLibrary) and
 * turns their JSON replies into dictionaries or entity lists. It also builds SQL statement strings
 * for stage changes, inserts, deletes and updates without running them. Both helpers are created
 * once in the constructor and used by every method. The SQL builders escape each value through the
 * helper's FormatFieldContent. Their strings only take effect when a caller runs them, for example
 * through ExcuteSql or ExecuteSql. The remote query methods report results through "data" and
 * "erroMsg" keys instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System.Collections.ObjectModel;
using Entities.WM.WZFEntities;
using CaldaNia;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.WM.WZFEntities.InterfaceEntities;
using Entities.WM.RiskControlEntities;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using Entities.WM;
using Entities;

namespace DradaZo
{
    /// <summary>
    /// 挖掘分
    /// 逻辑层
    /// </summary>
    public partial class WZFBizLogic
    {
        /// <summary>
        /// Shared by every method in this class: it runs all queries and writes, and it is the only
        /// path the SQL builders use to escape values through FormatFieldContent.
        /// </summary>
        private readonly DataOperate _dataOperateHelper;

        /// <summary>
        /// 接口工具类
        /// </summary>
        private readonly InterfaceClassLibrary _interfaceClassLibrary;

        /// <summary>
        /// Each WZFBizLogic owns its own pair of helpers; no state is shared between instances.
        /// </summary>
        public WZFBizLogic()
        {
            _dataOperateHelper = new DataOperate();

            _interfaceClassLibrary = new InterfaceClassLibrary();
        }

        #region 分页查询

        /// <summary>
        /// 分页模糊查询分组函数
        /// </summary>
        /// <typeparam name="T">实体名称类型</typeparam>
        /// <param name="tablename">表名</param>
        /// <param name="condition">查询条件</param>
        /// <param name="groupby">Group By字符串</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="currentIndex">当前页码</param>
        /// <param name="recordOut">记录总数</param>
        /// <param name="orderby">代表SQL查询语句中需要排序的一个或多个列名，语法上相当于ORDER BY子句</param>
        /// <returns>实体类型列表</returns>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize,
            int currentIndex, out int recordOut, string[] orderby)
        {
            // The helper takes orderby before pageSize, unlike this method's own parameter order.
            // recordOut is filled by the helper, not computed here.
            return _dataOperateHelper.QueryAndPagingGroupBy<T>(tablename, condition, groupby,
                orderby, pageSize, currentIndex, out recordOut);
        }

        #endregion 分页查询

        #region 实体查询

        /// <summary>
        /// 根据条件查询实体集合
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="column">字段名</param>
        /// <param name="colValue">字段值</param>
        /// <returns>实体集合</returns>
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            // Only the value goes through FormatFieldContent; the column name is inserted as
            // given, so callers must pass a real column name. Example: column "khxx_ID" with value
            // A1 builds where khxx_ID='…', with A1 as FormatFieldContent returns it.
            return _dataOperateHelper.QueryEntityList<T>(tableName, @"where " + column + "='" + _dataOperateHelper.FormatFieldContent(colValue) + "'");
        }

        #endregion 实体查询

        #region 实体类查询

        /// <summary>
        /// 执行查询语句返回实体类集合
        /// </summary>
        /// <typeparam name="T">实体类</typeparam>
        /// <param name="sqlStr">查询字符串</param>
        /// <returns>实体类类型集合</returns>
        public IList<T> QueryData<T>(string sqlStr)
        {
            // Runs the caller's SQL text unchanged and maps the rows to T.
            return _dataOperateHelper.QueryData<T>(sqlStr);
        }

        #endregion 实体类查询

        #region 表格查询

        /// <summary>
        /// 执行查询语句返回表类型
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <returns>数据表对象</returns>
        public DataSet QueryTable(string sql)
        {
            // Uses the helper's QueryData overload without a type argument, which returns a
            // DataSet rather than entities.
            return _dataOperateHelper.QueryData(sql);
        }

        #endregion 表格查询

        #region 标量查询

        /// <summary>
        /// 执行标量查询
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <returns>返回标量类型</returns>
        public object GetSclareData(string sql)
        {
            // Returns the helper's scalar object unchanged; callers convert it themselves.
            return _dataOperateHelper.GetDataScalar(sql);
        }

        #endregion 标量查询

        #region 执行Sql语句列表

        /// <summary>
        /// 执行查询语句[入口是很多语句,网络传输时间少]
        /// </summary>
        /// <param name="sql">查询语句</param>
        public int ExcuteSql(List<string> sql)
        {
            // Sends the whole list in one helper call. It is spelled ExcuteSql, as distinct from
            // the single-statement ExecuteSql below.
            return _dataOperateHelper.ExcuteSql(sql);
        }

        #endregion 执行Sql语句列表

        #region  获取某个表格的所有列名

        /// <summary>
        /// 获取某个表格的所有列名
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetTableColNames(string tableName)
        {
            // Returns the helper's column list as is.
            return _dataOperateHelper.GetTableColNames(tableName);
        }

        #endregion  获取某个表格的所有列名

        #region 用户选择的方法的执行

        /// <summary>
        /// 用户选择的方法的执行
        /// </summary>
        /// <param name="list">SQL语句列表.</param>
        public bool UserDefineExecute(List<string> list)
        {
            // The bool result comes straight from the helper.
            return _dataOperateHelper.UserDefineExecute(list);
        }

        #endregion 用户选择的方法的执行

        #region  执行语句

        /// <summary>
        /// 执行语句入口[网络传输时间长]
        /// </summary>
        /// <param name="sql"></param>
        public int ExecuteSql(string sql)
        {
            // Runs one statement and returns the helper's integer result.
            return _dataOperateHelper.ExecuteSql(sql);
        }

        #endregion 执行语句

        #region 根据提供的信息,插入数据

        /// <summary>
        /// 根据提供的信息,插入数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public int InsertData(Dictionary<string, object> dicData, string tableName)
        {
            // The helper takes the table name first, so the arguments are swapped here.
            return _dataOperateHelper.Insert(tableName, dicData);
        }

        /// <summary>
        /// 根据提供的信息,插入数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicData, string tableName)
        {
            // Accumulates the per-row results of Insert; an empty outer dictionary returns 0.
            int num = 0;
            // The outer keys are ignored; only the inner column-to-value dictionaries are
            // inserted.
            foreach (var dic in dicData.Values)
            {
                // Each row is a separate Insert call; this method does nothing to group them.
                num += _dataOperateHelper.Insert(tableName, dic);
            }
            return num;
        }

        #endregion 根据提供的信息,插入数据

        #region 更新数据

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool UpdateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            // The helper takes the data first, then the table and key column.
            return _dataOperateHelper.Update(dicData, tableName, keyName);
        }

        #endregion 更新数据

        #region 执行表查询

        /// <summary>
        /// 执行表查询
        /// </summary>
        /// <param name="strsql">查询语句</param>
        /// <returns>数据表类型</returns>
        public DataSet Get_ControlTable_ds(string strsql)
        {
            // Uses the helper's Query method, not QueryData, although both return a DataSet here.
            return _dataOperateHelper.Query(strsql);
        }

        #endregion 执行表查询

        #region 实时接口

        /// <summary>
        /// 单表信息查询
        /// </summary>
        /// <param name="areacode">地市代码</param>
        /// <param name="cpcode">企业代码</param>
        /// <returns></returns>
        public Dictionary<string, object> QueryYcRdxxInfo(string areacode, string cpcode)
        {
            // Result protocol: "data" holds the inner data as a JSON string on success, and
            // "erroMsg" holds a message on any failure. If the call succeeds but has no inner
            // data, the dictionary comes back empty.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                // A null reply is treated as no response and answered with YcsbNetMessage in the
                // else branch.
                JObject jobject = YCSBWebService.Instance.RDXX_SEL(areacode, cpcode);
                if (null != jobject)
                {
                    // The reply nests strings: retObj is itself JSON holding "data" and "result".
                    // A missing key throws, which lands in the catch below.
                    JObject retObj = JObject.Parse(jobject["retObj"].ToString());
                    JObject data = JObject.Parse(retObj["data"].ToString());
                    JObject result = JObject.Parse(retObj["result"].ToString());
                    // result.statusInfo carries RTN_CODE and RTN_MSG, which decide success or
                    // failure.
                    RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(result["statusInfo"].ToString());
                    // Only RTN_CODE "0000" takes the success path; any other code is reported as a
                    // failure.
                    if (status.RTN_CODE == "0000")
                    {
                        // A success without an inner "data" node leaves the dictionary without a
                        // "data" key.
                        if (null != data["data"])
                        {
                            // The inner data is kept as raw JSON text, not parsed, so callers must
                            // parse it.
                            dic["data"] = data["data"].ToString();
                        }
                    }
                    else
                    {
                        // The raw RTN_MSG is logged before any rewriting.
                        ETRIMP_Common.CommonFunctions.WriterTestLog("YCSB:查询失败:[" + status.RTN_MSG);

                        // Messages containing either configured error text are replaced by the
                        // general network message, and the method returns at once.
                        if (status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) ||
                        status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                        {
                            dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbNetMessage;
                            return dic;
                        }

                        // Square brackets are removed from the server message before prefixing.
                        // Example: "[E1]bad" becomes "E1bad", so erroMsg reads "YCSB:查询失败:[E1bad".
                        string msg = status.RTN_MSG.Replace("[", "");
                        msg = msg.Replace("]", "");
                        dic["erroMsg"] = "YCSB:查询失败:[" + msg;
                    }
                }
                else
                {
                    // No reply at all gives YcsbNetMessage here, whereas the paged queries below
                    // use YcsbMessage for the same case.
                    dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbNetMessage;
                }
            }
            catch (Exception exp)
            {
                // Any exception is logged and reported as YcsbMessage; the dictionary never gets a
                // "data" key on this path.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(exp, "方法WZFBizLogic.QueryYcRdxxInfo()执行失败");
                dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbMessage;
            }
            return dic;
        }

        /// <summary>
        /// 单表信息查询
        /// </summary>
        /// <param name="cpcode">企业代码</param>
        /// <param name="scCpcodeCollection">实操企业代码集合</param>
        /// <returns></returns>
        public Dictionary<string, object> QueryWzfWtdbInfo(string cpcode, string scCpcodeCollection = "")
        {
            // Pages through the WZF_WMWTDB_BA_LIST service and collects wtdb_info records keyed by
            // uppercase taxpayer number. The full dictionary goes in "data", and any failure goes
            // in "erroMsg".
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                // Keyed by wt_nsrdj_no; a later record with the same number, on the same or a
                // later page, overwrites the earlier one.
                Dictionary<string, wtdb_info> dicAreaCode = new Dictionary<string, wtdb_info>();
                // i is the zero-based page index sent as PAGE_NEXT_NUM, and j is the total row
                // count reported by the server. j starts at 1 so that the first page is always
                // requested.
                int i = 0;
                int j = 1;
                // The loop continues while the total is at least pageSize × pagesFetched. Example:
                // with page size 50 and total 120, pages 0, 1 and 2 are fetched, and the loop
                // stops at i=3 because 120 < 150. With total 100, page 2 is still requested
                // because 100 >= 100. OnlinePageSize must be positive: with 0 the right side stays
                // 0 and any non-negative total keeps looping.
                while (j >= ETRIMP_Common.GlobalSystemParam.OnlinePageSize * i)
                {
                    // A new query object is built for each page; only PAGE_NEXT_NUM changes
                    // between iterations.
                    WtdbBAQueryExpand query = new WtdbBAQueryExpand()
                    {
                        CPCODE = cpcode,
                        SC_CPCODE = scCpcodeCollection,
                        PAGE_PER_NUM = ETRIMP_Common.GlobalSystemParam.OnlinePageSize.ToString(),
                        PAGE_NEXT_NUM = i.ToString(),
                    };
                    // Returns null when there is no reply, which goes to the YcsbMessage branch.
                    JObject jobject = YCSBWebService.Instance.WZF_WMWTDB_BA_LIST(query);
                    if (null != jobject)
                    {
                        // Same nested layout as QueryYcRdxxInfo: retObj is parsed again from its
                        // string form before reading result.
                        JObject retObj = JObject.Parse(jobject["retObj"].ToString());
                        JObject result = JObject.Parse(retObj["result"].ToString());
                        RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(result["statusInfo"].ToString());
                        // dataInfo is read before the status check, so a reply without dataInfo
                        // throws even when it is an error reply, and ends in the catch.
                        RtnDataInfo dataInfo = JsonConvert.DeserializeObject<RtnDataInfo>(result["dataInfo"].ToString());
                        if (status.RTN_CODE.Equals("0000"))
                        {
                            // The page index advances before the total is refreshed, so the next
                            // loop test compares the new total with pageSize × i.
                            i++;
                            // The total is refreshed on every page; if the server reports a
                            // smaller total later, the loop can end early.
                            j = Convert.ToInt32(dataInfo.PAGE_TOTAL_NUM);

                            // Record data is parsed only after a success status.
                            JObject data = JObject.Parse(retObj["data"].ToString());
                            if (null != data["data"])
                            {
                                JArray outArray = JArray.Parse(data["data"].ToString());
                                if (outArray.Count > 0)
                                {
                                    foreach (JToken outputObj in outArray)
                                    {
                                        //被代征人身份类型，01：纳税人 02：扣缴义务人
                                        if (outputObj["TARGETRETURNTYPE"].ToString() == "02")
                                        {
                                            // Records whose TARGETRETURNTYPE is "02" are skipped,
                                            // so only type "01" and other values are collected.
                                            continue;
                                        }

                                        // Each record starts with sb_flag and sh_flag at "0"; the
                                        // remaining fields map one-to-one from the service fields
                                        // named beside them.
                                        wtdb_info info = new wtdb_info();
                                        // Convert.ToDateTime throws on a missing or unparsable
                                        // date. That abandons the whole query through the catch,
                                        // and the pages collected so far are lost.
                                        info.sq_date = Convert.ToDateTime(outputObj["BAUPDATE"].ToString());       //委托征收单，授权时间
                                        info.sb_no = outputObj["BANUM"].ToString();            //委托征收单编号(委托代征申报编号)
                                        info.sb_ym = outputObj["BAYEAR"].ToString();            //委托征收申报所属年
                                        // Codes are uppercased so that dictionary keys and later
                                        // comparisons do not depend on the case the service
                                        // returns.
                                        info.wt_cpcode = outputObj["TARGETTYPECODE"].ToString().ToUpper();      //委托征收对应的税务机关代码
                                        info.wt_nsrdj_no = outputObj["TARGETRETURNCODE"].ToString().ToUpper();    //纳税人识别号
                                        info.wt_cpname = outputObj["TARGETTYPENAME"].ToString();      //委托征收对应的税务机关(委托代征机关)
                                        info.wm_dlckxy_no = outputObj["AGENTNUM"].ToString();       //代理协议编号(文明税务代理手册编号)
                                        info.dbtsxy_no = outputObj["DBTSXY_NO"].ToString();        //地方特色协议编号
                                        info.dbtsbb_date = Convert.ToDateTime(outputObj["SBSJ"].ToString());      //地方特色报表申报时间
                                        info.bkname = outputObj["BANK_NAME"].ToString();          //开户银行名称
                                        info.acc_no = outputObj["ACCOUNT"].ToString();            //银行账号
                                        info.lc_type = outputObj["TARGETRETURNTYPE"].ToString();            //授权项目类型
                                        info.sb_flag = "0";      //申报状态
                                        info.sh_flag = "0";      //审核状态
                                        // The indexer adds or replaces, so duplicates never throw.
                                        dicAreaCode[info.wt_nsrdj_no] = info;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Setting j to -1 makes the loop condition fail as well as the break
                            // that follows.
                            j = -1;
                            ETRIMP_Common.CommonFunctions.WriterTestLog("YCSB:查询失败:[" + status.RTN_MSG);

                            // Configured network-style errors give YcsbNetMessage; every other
                            // error text is reported with its brackets removed, as in
                            // QueryYcRdxxInfo.
                            if (status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) ||
                            status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                            {
                                dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbNetMessage;
                                break;
                            }

                            string msg = status.RTN_MSG.Replace("[", "");
                            msg = msg.Replace("]", "");
                            dic["erroMsg"] = "YCSB:查询失败:[" + msg;
                            break;
                        }
                    }
                    else
                    {
                        // A null reply stops paging; the records collected from earlier pages are
                        // still returned below.
                        dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbMessage;
                        break;
                    }
                }
                // Runs after any break, so a caller can receive both partial "data" and an
                // "erroMsg"; callers should check "erroMsg" first.
                dic["data"] = dicAreaCode;
            }
            catch (Exception exp)
            {
                // Only this path leaves "data" unset.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(exp, "方法WZFBizLogic.QueryWzfInfo()执行失败");
                dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbMessage;
            }
            return dic;
        }

        /// <summary>
        /// 单表信息查询
        /// </summary>
        /// <param name="cpcode">企业代码</param>
        /// <param name="scCpcodeCollection">实操企业代码集合</param>
        /// <returns></returns>
        public Dictionary<string, object> QueryScWtdbInfo(string cpcode, string scCpcodeCollection = "")
        {
            // Same paging and error protocol as QueryWzfWtdbInfo, but it calls
            // WZF_WM_SCWTDB_BA_LIST and builds scdb_info records that may be stored under two
            // keys.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                // Values can repeat: one scdb_info may be stored under both its taxpayer number
                // and its shxy_no, so Count is not the number of records.
                Dictionary<string, scdb_info> dicAreaCode = new Dictionary<string, scdb_info>();
                int i = 0;
                int j = 1;
                // Same termination rule as QueryWzfWtdbInfo: pages continue while the reported
                // total is at least OnlinePageSize × i.
                while (j >= ETRIMP_Common.GlobalSystemParam.OnlinePageSize * i)
                {
                    WtdbBAQueryExpand query = new WtdbBAQueryExpand()
                    {
                        CPCODE = cpcode,
                        SC_CPCODE = scCpcodeCollection,
                        PAGE_PER_NUM = ETRIMP_Common.GlobalSystemParam.OnlinePageSize.ToString(),
                        PAGE_NEXT_NUM = i.ToString(),
                    };
                    // This service's reply has the same retObj/result/data nesting, which is
                    // parsed identically below.
                    JObject jobject = YCSBWebService.Instance.WZF_WM_SCWTDB_BA_LIST(query);
                    if (null != jobject)
                    {
                        JObject retObj = JObject.Parse(jobject["retObj"].ToString());
                        JObject result = JObject.Parse(retObj["result"].ToString());
                        RtnStatusInfo status = JsonConvert.DeserializeObject<RtnStatusInfo>(result["statusInfo"].ToString());
                        RtnDataInfo dataInfo = JsonConvert.DeserializeObject<RtnDataInfo>(result["dataInfo"].ToString());
                        if (status.RTN_CODE.Equals("0000"))
                        {
                            i++;
                            j = Convert.ToInt32(dataInfo.PAGE_TOTAL_NUM);

                            JObject data = JObject.Parse(retObj["data"].ToString());
                            if (null != data["data"])
                            {
                                JArray outArray = JArray.Parse(data["data"].ToString());
                                if (outArray.Count > 0)
                                {
                                    foreach (JToken outputObj in outArray)
                                    {
                                        //被代征人身份类型，01：纳税人 02：扣缴义务人
                                        if (outputObj["TARGETRETURNTYPE"].ToString() == "02")
                                        {
                                            continue;
                                        }

                                        // A record of type "02" never reaches this point because
                                        // of the skip just above.
                                        scdb_info info = new scdb_info();

                                        // The taxpayer number is uppercased because it becomes a
                                        // dictionary key.
                                        info.nsrdj_no = outputObj["TARGETRETURNCODE"].ToString().ToUpper();      //纳税人识别号
                                        info.cpcode = outputObj["TARGETTYPECODE"].ToString().ToUpper();    //委托征收对应的税务机关代码
                                        info.name = outputObj["TARGETTYPENAME"].ToString();      //委托征收对应的税务机关(委托代征机关)
                                        // shxy_no comes from ACCOUNT, the same source as acc_no,
                                        // but only shxy_no is uppercased because it is used as a
                                        // second key.
                                        info.shxy_no = outputObj["ACCOUNT"].ToString().ToUpper();       //代理协议编号(文明税务代理手册编号)

                                        info.dbtsxy_no = outputObj["DBTSXY_NO"].ToString();        //地方特色协议编号
                                        info.dbtsbb_date = Convert.ToDateTime(outputObj["SBSJ"].ToString());      //地方特色报表申报时间

                                        info.lc_type = outputObj["TARGETRETURNTYPE"].ToString();            //授权项目类型

                                        // Several fields share one source: BANK_NAME fills both
                                        // zf_name and bkname, and AGENTNUM fills both zf_nsrdj_no
                                        // and wm_dlckxy_no.
                                        info.zf_cpcode = outputObj["BANK_CODE"].ToString();      //受托人税务机关代码
                                        info.zf_nsrdj_no = outputObj["AGENTNUM"].ToString();     //受托人纳税人识别号
                                        info.zf_name = outputObj["BANK_NAME"].ToString();            //受托人名称
                                        info.acc_no = outputObj["ACCOUNT"].ToString();           //银行账号

                                        info.bkname = outputObj["BANK_NAME"].ToString();           //开户银行名称
                                        info.wm_dlckxy_no = outputObj["AGENTNUM"].ToString();     //代理协议编号
                                        info.sq_date = Convert.ToDateTime(outputObj["BAUPDATE"].ToString());       //委托征收单，授权时间

                                        info.sb_flag = "0";      //申报状态
                                        info.sh_flag = "0";      //审核状态
                                        info.sb_ym = outputObj["BAYEAR"].ToString();            //委托征收申报所属年

                                        // The taxpayer-number key always takes the newest record.
                                        dicAreaCode[info.nsrdj_no] = info;
                                        // The shxy_no key is added only if it is non-empty and not
                                        // already taken, so the first record with a given shxy_no
                                        // wins. Example: record {nsrdj A, shxy B} gives keys A and
                                        // B pointing to the same object. A later record with nsrdj
                                        // B then replaces that entry through the indexer.
                                        if (!string.IsNullOrEmpty(info.shxy_no) && !dicAreaCode.ContainsKey(info.shxy_no))
                                        {
                                            dicAreaCode.Add(info.shxy_no, info);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Failure handling matches QueryWzfWtdbInfo: the loop is ended and the
                            // error text is rewritten.
                            j = -1;
                            ETRIMP_Common.CommonFunctions.WriterTestLog("YCSB:查询失败:[" + status.RTN_MSG);

                            if (status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) ||
                            status.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))
                            {
                                dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbNetMessage;
                                break;
                            }

                            string msg = status.RTN_MSG.Replace("[", "");
                            msg = msg.Replace("]", "");
                            dic["erroMsg"] = "YCSB:查询失败:[" + msg;
                            break;
                        }
                    }
                    else
                    {
                        // A null reply ends paging with YcsbMessage and keeps the pages already
                        // collected.
                        dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbMessage;
                        break;
                    }
                }
                // Partial results are returned together with any error message, as in
                // QueryWzfWtdbInfo.
                dic["data"] = dicAreaCode;
            }
            catch (Exception exp)
            {
                // The log text names QueryWzfInfo, not this method, so search logs by that name.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(exp, "方法WZFBizLogic.QueryWzfInfo()执行失败");
                dic["erroMsg"] = ETRIMP_Common.GlobalSystemParam.YcsbMessage;
            }
            return dic;
        }

        /// <summary>
        /// 通过接口查询委托代征登记信息
        /// </summary>
        /// <param name="list">委托代征认定信息集合</param>
        /// <returns>文明厅返回结果集</returns>
        public InterfaceReturnData QueryWebRdxxInfo(List<InterfaceQueryRdxx> list)
        {
            try
            {
                // The whole list is sent as one JSON array in a single call.
                string query = JsonConvert.SerializeObject(list);

                //从文明厅获取友访数据
                string returnStr = _interfaceClassLibrary.GetKHBAInfo(query);

                // A reply that cannot be deserialized ends in the catch, so callers must handle a
                // null return.
                InterfaceReturnData orgData = JsonConvert.DeserializeObject<InterfaceReturnData>(returnStr);
                return orgData;
            }
            catch (Exception ex)
            {
                // Null means failure; the exception is only logged.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "方法WZFBizLogic.QueryWebRdxxInfo()执行失败");
                return null;
            }
        }


        /// <summary>
        /// 通过接口查询登记信息
        /// </summary>
        /// <param name="khxxIDList">客户信息ID集合</param>
        /// <returns></returns>
        public Dictionary<string, string> QueryWebNsrdjInfo(List<string> khxxIDList)
        {
            try
            {
                // Maps khxxID to nsrdjNo. It is empty when the reply is empty, when retCode is not
                // "1", or when there are no rows, and null only after an exception.
                Dictionary<string, string> retSbList = new Dictionary<string, string>();

                string query = JsonConvert.SerializeObject(khxxIDList);

                //从文明厅获取友访数据
                string returnStr = _interfaceClassLibrary.GetNsrdjInfo(query);
                // An empty or null reply is not an error here; the empty map is returned.
                if (!string.IsNullOrEmpty(returnStr))
                {
                    JObject result = JObject.Parse(returnStr);
                    // This service signals success with retCode "1", unlike the "0000" code
                    // checked by the YCSB queries.
                    if ("1".Equals(result["retCode"].ToString()))
                    {
                        // Each array element is read for its khxxID and nsrdjNo fields; a missing
                        // field throws into the catch.
                        JArray json = JArray.Parse(result["data"].ToString());
                        if (json.Count > 0)
                        {
                            //只获取跨区的第1条登记数据
                            foreach (JToken json_r in json)
                            {
                                // Only the first row per khxxID is kept. Example: rows (K1,N1)
                                // then (K1,N2) give {K1: N1}.
                                if (!retSbList.ContainsKey(json_r["khxxID"].ToString()))
                                {
                                    retSbList.Add(json_r["khxxID"].ToString(), json_r["nsrdjNo"].ToString());
                                }
                            }
                        }
                    }
                }

                // Returned even when partly filled; exceptions discard everything.
                return retSbList;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "方法WZFBizLogic.QueryWebNsrdjInfo()执行失败");
                // Null signals an exception, as distinct from an empty map, which means no data.
                return null;
            }
        }

        /// <summary>
        /// 上传客户信息
        /// </summary>
        /// <param name="listWtdbInfo">委托代征申报信息集合</param>
        /// <param name="listRdxxInfo">委托代征认定信息集合</param>
        /// <returns>文明厅返回结果集</returns>
        public InterfaceReturnData UploadKKBAInfo(List<InterfaceWtdbInfo> listWtdbInfo, List<InterfaceRdxxInfo> listRdxxInfo)
        {
            try
            {
                // Both lists are nested inside one InterfaceKhxxInfo and sent in a single upload.
                InterfaceKhxxInfo kkba = new InterfaceKhxxInfo()
                {
                    wtdb = listWtdbInfo,
                    rdxx = listRdxxInfo,
                };

                // The payload is wrapped once more, so the serialized JSON has the two lists
                // inside a data object.
                InterfaceKhxxData saveInfo = new InterfaceKhxxData()
                {
                    data = kkba,
                };

                // A failure in serializing, sending or deserializing returns null from the catch.
                string query = JsonConvert.SerializeObject(saveInfo);
                string returnStr = _interfaceClassLibrary.UploadKKBAInfo(query);
                InterfaceReturnData orgData = JsonConvert.DeserializeObject<InterfaceReturnData>(returnStr);
                return orgData;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "方法WZFBizLogic.UploadKKBAInfo()执行失败");
                return null;
            }
        }

        /// <summary>
        /// 更新登记信息
        /// </summary>
        /// <param name="khxxIdList"></param>
        public List<InterfaceRdxxInfo> GetInterfaceRdxxList(string khxxIdList, bool isNewRiskControl = false)
        {
            // khxxIdList is a comma-separated list of IDs and is expanded by FormatInList into the
            // IN clause.
            string sql = "SELECT khxx_ID, nsrdj_no, name, code";
            // The flag only changes where shxy_no comes from; every other selected column is the
            // same.
            if (isNewRiskControl)
            {
                sql += ", shxy_no";
            }
            else
            {
                // In the other mode, shxy_no is taken as the first 19 characters of
                // zf_bank_account. Example: a 22-character account gives its first 19 characters;
                // shorter values come back whole.
                sql += ", SUBSTRING(zf_bank_account, 1, 19) AS shxy_no";
            }
            // The leading space and the comma before bkname keep the SELECT list and the FROM
            // clause valid after either branch.
            sql += ", bkname, acc_no, view_ID "
                + "FROM wmrdxxb WHERE khxx_ID IN (" + FormatInList(khxxIdList) + ")";

            List<InterfaceRdxxInfo> dataList = new List<InterfaceRdxxInfo>();

            // Rows are read as zfrdxx_info and copied field by field into the interface shape;
            // code is renamed to cpcode and the other fields only change to camel case.
            _dataOperateHelper.QueryData<zfrdxx_info>(sql).ToList().ForEach((c) =>
            {
                InterfaceRdxxInfo info = new InterfaceRdxxInfo()
                {
                    khxxID = c.khxx_ID,
                    nsrdjNo = c.nsrdj_no,
                    name = c.name,
                    cpcode = c.code,
                    shxyNo = c.shxy_no,
                    bkname = c.bkname,
                    accNo = c.acc_no,
                    viewID = c.view_ID,
                };
                dataList.Add(info);
            });

            return dataList;
        }

        /// <summary>
        /// 更新委托信息
        /// </summary>
        /// <param name="khxxIdList"></param>
        public List<InterfaceWtdbInfo> GetInterfaceWtdbList(string khxxIdList, bool isNewRiskControl = false)
        {
            // Builds the same SELECT over wmrdxxb as GetInterfaceRdxxList, minus name and code,
            // for the same comma-separated khxx_ID list.
            string sql = "SELECT khxx_ID, nsrdj_no";
            if (isNewRiskControl)
            {
                sql += ", shxy_no";
            }
            else
            {
                // Same 19-character prefix rule for shxy_no as in GetInterfaceRdxxList.
                sql += ", SUBSTRING(zf_bank_account, 1, 19) AS shxy_no";
            }
            sql += ", bkname, acc_no, view_ID "
                + "FROM wmrdxxb WHERE khxx_ID IN (" + FormatInList(khxxIdList) + ")";

            List<InterfaceWtdbInfo> dataList = new List<InterfaceWtdbInfo>();

            // Rows are read as scdb_info. zfAreaCode is not taken from the row: every item gets
            // the same GlobalSystemParam.TheAreaCode.
            _dataOperateHelper.QueryData<scdb_info>(sql).ToList().ForEach((c) =>
            {
                InterfaceWtdbInfo info = new InterfaceWtdbInfo()
                {
                    khxxID = c.khxx_ID,
                    nsrdjNo = c.nsrdj_no,
                    zfNsrdjNo = c.zf_nsrdj_no,
                    zfCpcode = c.zf_cpcode,
                    zfName = c.zf_name,
                    zfAreaCode = ETRIMP_Common.GlobalSystemParam.TheAreaCode,
                    dbtsxyNo = c.dbtsxy_no,
                    bkname = c.bkname,
                    accNo = c.acc_no,
                    areaCode = c.areacode,
                    viewID = c.view_ID,
                };
                dataList.Add(info);
            });

            return dataList;
        }

        /// <summary>
        /// 将逗号分隔的值列表格式化为IN子句内容
        /// </summary>
        /// <param name="valueList">逗号分隔的值列表</param>
        /// <returns>带引号的值列表</returns>
        private string FormatInList(string valueList)
        {
            // Splits on commas, trims spaces and then single quotes from each piece, passes each
            // through FormatFieldContent, and rejoins with commas. This method adds no quotes of
            // its own. Example: "'A', B" gives pieces A and B. A null list throws; an empty string
            // yields one empty element.
            return string.Join(",", valueList.Split(',')
                .Select(v => _dataOperateHelper.FormatFieldContent(v.Trim().Trim('\'')))
                .ToArray());
        }

        #endregion 实时接口

        #region 根据列名取值分号分隔

        /// <summary>
        /// 根据列名取值分号分隔
        /// </summary>
        /// <param name="dicUpdateData">field=value组合字典</param>
        /// <returns>分号分隔字符串</returns>
        public string GetUpdateSql(Dictionary<string, object> dicUpdateData, string tabName, string keyName)
        {
            // Builds the statement string only; nothing is executed here.
            return _dataOperateHelper.GetUpdSql(dicUpdateData, tabName, keyName);
        }

        #endregion 根据列名取值分号分隔

        #region 更新办理结点

        /// <summary>
        /// 更新办理结点
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetUpdBljdSql(khxx_info item)
        {
            // Maps a customer's current stage (bljd) and three flags to the next stage and returns
            // one UPDATE for wmkhxx. The result is an empty string when no rule matches, so
            // callers must skip empty results. A flag counts as set only when it is exactly "1";
            // null or any other value counts as unset. Moving to '02' also stamps lrrqy_swjg_dm
            // with the record's areacode.
            string sSql = string.Empty;
            // Both values are escaped once here and reused in every branch.
            string khxxId = _dataOperateHelper.FormatFieldContent(item.khxx_ID);
            string areaCode = _dataOperateHelper.FormatFieldContent(item.areacode);
            //对于查看状态的记录，不更改状态
            switch (item.bljd)
            {
                // From 01, tmsba_flag must be "1" or nothing changes. Then, in priority order: all
                // three flags set gives 02, tmsba and wtdb set gives 03, and tmsba alone gives 04.
                case "01":	//终审通过
                    // The branches are tested in order, so the most complete flag set is checked
                    // first.
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='03' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if (item.tmsba_flag == "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='04' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 02 with tmsba set: all three flags give 02, wtdb without zfdb gives 06, and
                // no wtdb gives 05. Without tmsba nothing changes.
                case "02":	//待采集信息
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag != "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='06' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='05' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 03 the only move is to 02, when all three flags are set.
                case "03":	//待采集ZFDB信息
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag == "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 04: all three flags give 02; wtdb without tmsba gives 07; tmsba without
                // wtdb gives 08. tmsba and wtdb set without zfdb gives an empty result.
                case "04":  //待采集ZFDB、WTDB
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    // This is a separate if, not an else. When all flags are set it does not
                    // match, so the 02 statement from the line above is kept.
                    if (!(item.tmsba_flag == "1") && (item.wtdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='07' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && !(item.wtdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='08' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 05 with tmsba set: all three flags give 02, neither wtdb nor zfdb gives 09,
                // and zfdb without wtdb gives 07. tmsba and wtdb without zfdb gives an empty
                // result.
                case "05":  //待采集WTDB、REGI
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag == "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1" && !(item.zfdb_flag == "1"))
                    {
                        // This branch takes every case with zfdb unset, so the last branch here is
                        // reached only when zfdb_flag is "1".
                        sSql = "UPDATE wmkhxx SET bljd='09' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='07' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 06 with tmsba set: all three flags give 02, wtdb without zfdb gives 03, and
                // no wtdb gives 05.
                case "06":	//待采集WTDB、ZFDB
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='02',lrrqy_swjg_dm='" + areaCode + "' WHERE khxx_ID='" + khxxId + "'";
                    }
                    // A separate if; with all flags set neither of its conditions holds, so the 02
                    // statement survives.
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && !(item.zfdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='03' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && !(item.wtdb_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='05' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 07 a statement is always produced: 04 when tmsba is set, otherwise 05.
                case "07":	//待录入WTRC
                    if (item.tmsba_flag == "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='04' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if (!(item.tmsba_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='05' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 08 a statement is always produced: 06 when tmsba is set, otherwise 03.
                case "08":	//待录入ZFDB
                    if (item.tmsba_flag == "1")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='06' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if (!(item.tmsba_flag == "1"))
                    {
                        sSql = "UPDATE wmkhxx SET bljd='03' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                // From 09, hzfs_flag "2" blocks any change. Otherwise tmsba set gives 07 and unset
                // gives 04.
                case "09":	//待录入WTDB
                    if (item.tmsba_flag == "1" && item.hzfs_flag != "2")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='07' WHERE khxx_ID='" + khxxId + "'";
                    }
                    else if (!(item.tmsba_flag == "1") && item.hzfs_flag != "2")
                    {
                        sSql = "UPDATE wmkhxx SET bljd='04' WHERE khxx_ID='" + khxxId + "'";
                    }
                    break;
                default:
                    break;
            }
            // Any bljd value outside 01–09 returns the empty string.
            return sSql;
        }

        /// <summary>
        /// 风控处理
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetUpdBljdSql(GhsRecord item)
        {
            // The same transition table as the khxx_info overload, applied to wmghs rows keyed by
            // ghs_id instead of wmkhxx rows keyed by khxx_ID. A change to one table usually needs
            // the same change in the other.
            string tmpSql = string.Empty;
            string ghsId = _dataOperateHelper.FormatFieldContent(item.ghs_id);
            string areaCode = _dataOperateHelper.FormatFieldContent(item.areacode);
            switch (item.bljd)
            {
                // From 01: all three flags give 02, tmsba and wtdb give 03, and tmsba alone gives
                // 04.
                case "01":  //终审通过
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='03' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if (item.tmsba_flag == "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='04' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 02 with tmsba set: all three flags give 02, wtdb without zfdb gives 06, and
                // no wtdb gives 05.
                case "02":  //采集信息
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag != "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='06' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='05' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 03 only the all-flags case moves, to 02.
                case "03":  //采集ZFDB
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag == "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 04: all three flags give 02, wtdb without tmsba gives 07, and tmsba without
                // wtdb gives 08.
                case "04":  //采集WTDB="04"
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    // A separate if, as in the other overload, so the 02 statement is kept when
                    // all flags are set.
                    if (!(item.tmsba_flag == "1") && (item.wtdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='07' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && !(item.wtdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='08' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 05 with tmsba set: all three flags give 02, neither wtdb nor zfdb gives 09,
                // and zfdb without wtdb gives 07.
                case "05":  //采集WTDB、REGI
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && item.zfdb_flag == "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1" && !(item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='09' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && item.wtdb_flag != "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='07' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 06 with tmsba set: all three flags give 02, wtdb without zfdb gives 03, and
                // no wtdb gives 05.
                case "06":  //采集WTDB、ZFDB
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && (item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='02', lrrqy_swjg_dm='" + areaCode + "' WHERE ghs_id='" + ghsId + "'";
                    }
                    if ((item.tmsba_flag == "1") && (item.wtdb_flag == "1") && !(item.zfdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='03' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if ((item.tmsba_flag == "1") && !(item.wtdb_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='05' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 07 a statement is always produced: 04 or 05 depending on tmsba.
                case "07":  //录入WTRC表
                    if (item.tmsba_flag == "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='04' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if (!(item.tmsba_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='05' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 08 a statement is always produced: 06 or 03 depending on tmsba.
                case "08":  //录入ZFDB表
                    if (item.tmsba_flag == "1")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='06' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if (!(item.tmsba_flag == "1"))
                    {
                        tmpSql = "UPDATE wmghs SET bljd='03' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                // From 09, hzfs_flag "2" blocks any change; otherwise the result is 07 or 04
                // depending on tmsba.
                case "09":  //录入WTDB表
                    if (item.tmsba_flag == "1" && item.hzfs_flag != "2")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='07' WHERE ghs_id='" + ghsId + "'";
                    }
                    else if (!(item.tmsba_flag == "1") && item.hzfs_flag != "2")
                    {
                        tmpSql = "UPDATE wmghs SET bljd='04' WHERE ghs_id='" + ghsId + "'";
                    }
                    break;
                default:
                    break;
            }
            // Empty when no rule matched.
            return tmpSql;
        }

        #endregion 更新办理结点

        #region 删除特定条件的委托代征信息

        /// <summary>
        /// 删除特定条件的委托代征信息
        /// </summary>
        /// <returns></returns>
        public string GetDelWtdbSql(wtdb_info item)
        {
            // Deletes the wmwtdb rows for one taxpayer that have a non-empty sb_no and the same
            // sq_date day.
            string tmpSql = string.Empty;
            // sq_date is nullable and read through .Value, so a null sq_date throws
            // InvalidOperationException. The date is written as yyyy-MM-dd.
            tmpSql = "DELETE FROM wmwtdb where wt_nsrdj_no='" + _dataOperateHelper.FormatFieldContent(item.wt_nsrdj_no)
                + "' AND sb_no<>'' AND sq_date='" + item.sq_date.Value.ToString("yyyy-MM-dd") + "'";
            return tmpSql;
        }

        #endregion 删除特定条件的委托代征信息

        #region 根据登记信息新增 委托信息

        /// <summary>
        /// 根据登记信息新增 委托信息
        ///  插入wtdb表数据
        /// </summary>
        /// <param name="khxx"></param>
        /// <param name="wtdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertWtdbSql(khxx_info khxx, wtdb_info wtdb)
        {
            // Column-to-value pairs for one wmwtdb row, turned into an INSERT string by InsertSql.
            // Every value must be non-null, because InsertSql calls Equals on each value.
            Dictionary<string, string> data = new Dictionary<string, string>();

            // A fresh GUID on every call, so calling twice yields two distinct rows rather than a
            // duplicate-key clash.
            data.Add("wtdb_ID", Guid.NewGuid().ToString());   //主键
            data.Add("sb_no", wtdb.sb_no);   //申报编号
            data.Add("khxx_ID", khxx.khxx_ID);   //客户信息ID
            data.Add("wt_cpcode", wtdb.wt_cpcode);   //委托征收对应的税务机关代码
            data.Add("wt_nsrdj_no", wtdb.wt_nsrdj_no);   //委托征收对应的纳税人识别号
            data.Add("wt_cpname", wtdb.wt_cpname);   //委托征收对应的税务机关

            data.Add("wm_dlckxy_no", wtdb.wm_dlckxy_no);   //代理协议编号(文明税务代理监测手册编号，主要用于用户提示用户文明税务代理合同)
            data.Add("dbtsxy_no", wtdb.dbtsxy_no);   //地方特色协议编号(地方特殊合同中的编号)
            // dbtsbb_date is formatted directly; only sq_date is nullable and checked below.
            data.Add("dbtsbb_date", wtdb.dbtsbb_date.ToString("yyyy-MM-dd")); //地方特色报表申报时间
            data.Add("bkname", wtdb.bkname);   //开户银行名称
            data.Add("acc_no", wtdb.acc_no);   //银行账号
            data.Add("lc_type", wtdb.lc_type);   //授权项目类型
            data.Add("sb_flag", wtdb.sb_flag);   //申报状态(0~未申报,1~已申报,2~已终审抽审通过。3~已终审抽审不通过。4~已终审主审通过。5~已终审主审不通过。6~已审批。)
            // When sq_date is null the column is left out of the INSERT entirely instead of being
            // written as NULL.
            if (wtdb.sq_date != null)
                data.Add("sq_date", wtdb.sq_date.Value.ToString("yyyy-MM-dd"));  //委托征收单授权时间  授权项目涉及的期初时点
            data.Add("sb_ym", wtdb.sb_ym); //申报年月
            data.Add("sh_flag", wtdb.sh_flag); //审核状态(1~已终审抽审通过。2~已终审抽审不通过。3~已终审主审通过。4~已终审主审不通过)
            // Returns the statement only; the caller decides when to run it.
            return InsertSql("wmwtdb", data);
        }

        /// <summary>
        /// 根据登记信息新增 委托信息
        ///  插入wtdb表数据
        /// </summary>
        /// <param name="khxxId"></param>
        /// <param name="wtdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertWtdbSql(string khxxId, wtdb_info wtdb)
        {
            // Same as the overload above except that it takes a bare khxx_ID and writes neither
            // sb_no nor sb_ym.
            Dictionary<string, string> data = new Dictionary<string, string>();

            data.Add("wtdb_ID", Guid.NewGuid().ToString());   //主键
            data.Add("khxx_ID", khxxId);   //客户信息ID
            data.Add("wt_cpcode", wtdb.wt_cpcode);   //委托征收对应的税务机关代码
            data.Add("wt_nsrdj_no", wtdb.wt_nsrdj_no);   //委托征收对应的纳税人识别号
            data.Add("wt_cpname", wtdb.wt_cpname);   //委托征收对应的税务机关

            data.Add("wm_dlckxy_no", wtdb.wm_dlckxy_no);   //代理协议编号(文明税务代理监测手册编号，主要用于用户提示用户文明税务代理合同)
            data.Add("dbtsxy_no", wtdb.dbtsxy_no);   //地方特色协议编号(地方特殊合同中的编号)
            data.Add("dbtsbb_date", wtdb.dbtsbb_date.ToString("yyyy-MM-dd")); //地方特色报表申报时间
            data.Add("bkname", wtdb.bkname);   //开户银行名称
            data.Add("acc_no", wtdb.acc_no);   //银行账号
            data.Add("lc_type", wtdb.lc_type);   //授权项目类型
            data.Add("sb_flag", wtdb.sb_flag);   //申报状态(0~未申报,1~已申报,2~已终审抽审通过。3~已终审抽审不通过。4~已终审主审通过。5~已终审主审不通过。6~已审批。)
            // Same rule as above: a null sq_date drops the column from the statement.
            if (wtdb.sq_date != null)
                data.Add("sq_date", wtdb.sq_date.Value.ToString("yyyy-MM-dd"));  //委托征收单授权时间  授权项目涉及的期初时点
            data.Add("sh_flag", wtdb.sh_flag); //审核状态(1~已终审抽审通过。2~已终审抽审不通过。3~已终审主审通过。4~已终审主审不通过)
            return InsertSql("wmwtdb", data);
        }

        #endregion 根据登记信息新增 委托信息

        #region 根据登记信息删除 实操委托信息

        /// <summary>
        /// 根据登记信息删除 实操委托信息
        ///  删除wtdb表数据
        /// </summary>
        /// <param name="khxx"></param>
        /// <returns></returns>
        public string GetDelScWtdbSql(khxx_info khxx)
        {
            // Removes every wmscwtdb row of this customer, usually before GetInsertScWtdbSql adds
            // fresh rows.
            string tmpSql = string.Empty;
            tmpSql = "DELETE from wmscwtdb where khxx_ID='" + _dataOperateHelper.FormatFieldContent(khxx.khxx_ID) + "'";
            return tmpSql;
        }

        /// <summary>
        /// Same statement as the khxx_info overload, for callers that only hold the ID.
        /// </summary>
        public string GetDelScWtdbSql(string khxx_ID)
        {
            string tmpSql = string.Empty;
            tmpSql = "DELETE from wmscwtdb where khxx_ID='" + _dataOperateHelper.FormatFieldContent(khxx_ID) + "'";
            return tmpSql;
        }

        #endregion 根据登记信息删除 实操委托信息

        #region 根据登记信息新增 实操委托信息

        /// <summary>
        /// 根据登记信息新增 实操委托信息
        ///  插入wtdb表数据
        /// </summary>
        /// <param name="khxx"></param>
        /// <param name="scdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertScWtdbSql(khxx_info khxx, scdb_info scdb)
        {
            // Builds one wmscwtdb row from an scdb_info such as those returned by QueryScWtdbInfo,
            // with a new GUID as sc_ID.
            Guid d = Guid.NewGuid();
            Dictionary<string, string> data = new Dictionary<string, string>();

            data.Add("sc_ID", d.ToString());   //主键
            data.Add("khxx_ID", khxx.khxx_ID);   //客户信息ID
            // scdb_info.sq_date is formatted directly, unlike wtdb_info.sq_date, which is
            // nullable.
            data.Add("sq_date", scdb.sq_date.ToString("yyyy-MM-dd"));  //委托征收单授权时间  授权项目涉及的期初时点

            data.Add("dbtsxy_no", scdb.dbtsxy_no);   //地方特色协议编号(地方特殊合同中的编号)
            data.Add("dbtsbb_date", scdb.dbtsbb_date.ToString("yyyy-MM-dd")); //地方特色报表申报时间

            // lc_type is copied unchanged from TARGETRETURNTYPE when the record came from
            // QueryScWtdbInfo.
            data.Add("lc_type", scdb.lc_type);   //授权项目类型：扣款要素（当前1=固定扣款，2=比例扣款，3=结算扣款）
            data.Add("zf_cpcode", scdb.zf_cpcode);   //受托人税务机关代码
            data.Add("zf_nsrdj_no", scdb.zf_nsrdj_no);   //受托人纳税人识别号
            data.Add("zf_name", scdb.zf_name);   //受托人名称
            data.Add("acc_no", scdb.acc_no);   //银行账号

            data.Add("bkname", scdb.bkname);   //开户银行名称
            data.Add("wm_dlckxy_no", scdb.wm_dlckxy_no);   //文明厅的代理监测合同编号
            data.Add("sb_flag", scdb.sb_flag);   //申报状态(0~未申报,1~已申报,2~已终审抽审通过。3~已终审抽审不通过。4~已终审主审通过。5~已终审主审不通过。6~已审批。)
            data.Add("sh_flag", scdb.sh_flag); //审核状态(1~已终审抽审通过。2~已终审抽审不通过。3~已终审主审通过。4~已终审主审不通过)
            data.Add("sb_ym", scdb.sb_ym); //申报年月
            return InsertSql("wmscwtdb", data);
        }

        /// <summary>
        /// 根据登记信息新增 实操委托信息
        ///  插入wtdb表数据
        /// </summary>
        /// <param name="khxx_ID"></param>
        /// <param name="scdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertScWtdbSql(string khxx_ID, scdb_info scdb)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();

            // Same columns as the khxx_info overload; only the source of khxx_ID differs.
            data.Add("sc_ID", System.Guid.NewGuid().ToString());   //主键
            data.Add("khxx_ID", khxx_ID);   //客户信息ID
            data.Add("sq_date", scdb.sq_date.ToString("yyyy-MM-dd"));  //委托征收单授权时间  授权项目涉及的期初时点

            data.Add("dbtsxy_no", scdb.dbtsxy_no);   //地方特色协议编号(地方特殊合同中的编号)
            data.Add("dbtsbb_date", scdb.dbtsbb_date.ToString("yyyy-MM-dd")); //地方特色报表申报时间

            data.Add("lc_type", scdb.lc_type);   //授权项目类型：扣款要素（当前1=固定扣款，2=比例扣款，3=结算扣款）
            data.Add("zf_cpcode", scdb.zf_cpcode);   //受托人税务机关代码
            data.Add("zf_nsrdj_no", scdb.zf_nsrdj_no);   //受托人纳税人识别号
            data.Add("zf_name", scdb.zf_name);   //受托人名称
            data.Add("acc_no", scdb.acc_no);   //银行账号

            data.Add("bkname", scdb.bkname);   //开户银行名称
            data.Add("wm_dlckxy_no", scdb.wm_dlckxy_no);   //文明厅的代理监测合同编号
            data.Add("sb_flag", scdb.sb_flag);   //申报状态(0~未申报,1~已申报,2~已终审抽审通过。3~已终审抽审不通过。4~已终审主审通过。5~已终审主审不通过。6~已审批。)
            data.Add("sh_flag", scdb.sh_flag); //审核状态(1~已终审抽审通过。2~已终审抽审不通过。3~已终审主审通过。4~已终审主审不通过)
            return InsertSql("wmscwtdb", data);
        }

        #endregion 根据登记信息新增 实操委托信息

        #region 根据登记信息删除 认定信息

        /// <summary>
        /// 根据登记信息删除 认定信息
        ///  删除rdxx表数据
        /// </summary>
        /// <param name="khxx"></param>
        /// <returns></returns>
        public string GetDelRdxxbSql(khxx_info khxx)
        {
            // Clears every wmrdxxb row of the customer, the table read by GetInterfaceRdxxList and
            // GetInterfaceWtdbList.
            string tmpSql = string.Empty;
            tmpSql = "DELETE FROM wmrdxxb where khxx_ID='" + _dataOperateHelper.FormatFieldContent(khxx.khxx_ID) + "'";
            return tmpSql;
        }

        /// <summary>
        /// Same statement, taking the ID directly.
        /// </summary>
        public string GetDelRdxxbSql(string khxx_ID)
        {
            string tmpSql = string.Empty;
            tmpSql = "DELETE FROM wmrdxxb where khxx_ID='" + _dataOperateHelper.FormatFieldContent(khxx_ID) + "'";
            return tmpSql;
        }

        #endregion 根据登记信息删除 认定信息

        #region 根据登记信息新增 认定信息

        /// <summary>
        /// 根据登记信息新增 认定信息
        ///  插入rdxxb表数据
        /// </summary>
        /// <param name="khxx"></param>
        /// <param name="scdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertRdxxSql(khxx_info khxx, scdb_info scdb)
        {
            // Writes one wmrdxxb row from the nsrdj_no, cpcode, name and shxy_no fields that
            // QueryScWtdbInfo fills. cpcode is stored in the column named code.
            Dictionary<string, string> data = new Dictionary<string, string>();

            // view_ID is a new GUID on every call, so repeated calls add rows instead of replacing
            // them; GetDelRdxxbSql clears the old ones.
            data.Add("view_ID", Guid.NewGuid().ToString());   //主键
            data.Add("khxx_ID", khxx.khxx_ID);   //客户信息ID
            data.Add("nsrdj_no", scdb.nsrdj_no);   //纳税人识别号
            data.Add("code", scdb.cpcode);   //税务机关代码
            data.Add("name", scdb.name);   //委托征收对应的税务机关
            data.Add("shxy_no", scdb.shxy_no);   //代理协议编号(文明税务代理监测手册编号，主要用于用户提示用户文明税务代理合同)
            return InsertSql("wmrdxxb", data);
        }

        /// <summary>
        /// 根据登记信息新增 认定信息
        ///  插入rdxxb表数据
        /// </summary>
        /// <param name="khxx_ID"></param>
        /// <param name="scdb">新增加的默认委托信息.已经完成了的</param>
        /// <returns></returns>
        public string GetInsertRdxxSql(string khxx_ID, scdb_info scdb)
        {
            // Same columns as the khxx_info overload, taking khxx_ID directly.
            Dictionary<string, string> data = new Dictionary<string, string>();

            data.Add("view_ID", Guid.NewGuid().ToString());   //主键
            data.Add("khxx_ID", khxx_ID);   //客户信息ID
            data.Add("nsrdj_no", scdb.nsrdj_no);   //纳税人识别号
            data.Add("code", scdb.cpcode);   //税务机关代码
            data.Add("name", scdb.name);   //委托征收对应的税务机关
            data.Add("shxy_no", scdb.shxy_no);   //代理协议编号(文明税务代理监测手册编号，主要用于用户提示用户文明税务代理合同)
            return InsertSql("wmrdxxb", data);
        }

        #endregion 根据登记信息新增 认定信息

        /// <summary>
        /// 查询指定表的数量信息
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">查询条件</param>
        /// <returns>int类型的数量</returns>
        public int Sel_TabCount(string tabName, string args = "")
        {
            // The table name and the condition are inserted as given; args must be a complete
            // WHERE condition without the WHERE keyword.
            string strsql = "select count(*) from " + tabName;
            // The default empty string counts the whole table.
            if (args != "")
            {
                strsql += " where " + args;
            }

            // int.Parse throws if the scalar's text is not an integer.
            return int.Parse(_dataOperateHelper.UserDefineExecuteScalar(strsql).ToString());
        }

        /// <summary>
        /// 查询指定表并判定是否存在轮候记录
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        /// <param name="keyName"></param>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public int Sel_unique_wtdb(string tabName, string colName, string colValue, string keyName, string keyValue)
        {
            // Counts other rows that share colValue, excluding the row whose key equals keyValue;
            // 0 means the value is unique. Example: three rows with colName=X, one of them the
            // current key, gives 2.
            string strsql = string.Format("select count(*) from " + tabName + " where " + colName + "='{0}' and " + keyName + "<>'{1}'",
                _dataOperateHelper.FormatFieldContent(colValue), _dataOperateHelper.FormatFieldContent(keyValue));

            // Converts through CommonFunctions.ToInt here, not int.Parse as in Sel_TabCount.
            return ETRIMP_Common.CommonFunctions.ToInt(_dataOperateHelper.GetDataScalar(strsql).ToString());
        }

        /// <summary>
        /// 取出一个代理人的时间
        /// </summary>
        /// <param name="wt_nsrdj_no"></param>
        /// <returns></returns>
        public DataSet Sel_ds_maxsqdate(string wt_nsrdj_no)
        {
            // Returns a DataSet with one sq_date column: the latest date among this taxpayer's
            // wmwtdb rows.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT MAX(sq_date) AS sq_date FROM wmwtdb ");

            // Only sb_flag '4' rows count, which the sb_flag list at GetInsertWtdbSql gives as
            // 已终审主审通过. With no such rows, MAX yields NULL.
            strSQL.Append(" WHERE sb_flag='4' ");

            strSQL.Append("AND wt_nsrdj_no='" + _dataOperateHelper.FormatFieldContent(wt_nsrdj_no) + "'");

            // Run through Query, so the result arrives as a DataSet rather than a scalar.
            return _dataOperateHelper.Query(strSQL.ToString());
        }

        /// <summary>
        /// 查询委托代征实操信息
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="colValue"></param>
        /// <param name="keyName"></param>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public int Sel_wtdb_nsrdj_sb(string colName, string colValue, string keyName, string keyValue)
        {
            // Same uniqueness count as Sel_unique_wtdb, but over wmscwtdb joined to wmkhxx. A
            // column name that exists in both tables must be passed with its table prefix to avoid
            // ambiguity.
            string strsql = string.Format("select count(*) from wmscwtdb inner join wmkhxx on wmscwtdb.khxx_ID=wmkhxx.khxx_ID where " + colName + "='{0}' and " + keyName + "<>'{1}'",
                _dataOperateHelper.FormatFieldContent(colValue), _dataOperateHelper.FormatFieldContent(keyValue));
            return ETRIMP_Common.CommonFunctions.ToInt(_dataOperateHelper.GetDataScalar(strsql).ToString());
        }

        #region Sql语句格式化（重载）

        #region 根据数据组合成可以替换的SQL语句对象

        /// <summary>
        /// 根据数据组合成可以替换的SQL语句对象
        /// </summary>
        /// <param name="data">数据词典</param>
        /// <returns>SQL语句对象</returns>
        public string UpdateSql(string tableName, Dictionary<string, string> data, string keyName)
        {
            // Precondition: data must hold keyName and at least one other column. Without the key,
            // data[keyName] throws; with only the key, the empty builder makes Remove(0, 1) throw.
            if (data == null || data.Count == 0) return "";

            StringBuilder string1 = new StringBuilder();

            // Every entry except the key becomes a SET item; the key appears only in the WHERE
            // clause.
            foreach (KeyValuePair<string, string> val in data)
            {
                if (!val.Key.Equals(keyName))
                {
                    // The GlobalSystemParam.Null sentinel writes an unquoted SQL NULL; every other
                    // value is quoted after FormatFieldContent. A null value throws here.
                    if (val.Value.Equals(ETRIMP_Common.GlobalSystemParam.Null))
                    {
                        string1.AppendFormat(",{0}=NULL", val.Key);
                    }
                    else
                    {
                        string1.AppendFormat(",{0}='{1}'", val.Key, _dataOperateHelper.FormatFieldContent(val.Value));
                    }
                }
            }
            // Drops the comma placed before the first item. Example: {id, name, memo=sentinel}
            // with key id builds SET name='…',memo=NULL WHERE id='…'.
            string1.Remove(0, 1);

            // The table and column names are inserted unescaped; only the values go through
            // FormatFieldContent.
            string strSQL = string.Format("UPDATE {0} SET {1} WHERE {2}='{3}'", tableName, string1.ToString(), keyName, _dataOperateHelper.FormatFieldContent(data[keyName]));
            return strSQL;
        }

        #endregion 根据数据组合成可以替换的SQL语句对象

        #region 根据数据组合成可以替换的Insert语句对象

        /// <summary>
        /// 根据数据组合成可以替换的Insert语句对象
        /// </summary>
        /// <param name="data">数据词典</param>
        /// <returns>语句对象</returns>
        public string InsertSql(string tableName, Dictionary<string, string> data)
        {
            // An empty or null dictionary gives "" instead of an invalid statement, so callers
            // should skip empty strings.
            if (data == null || data.Count == 0) return "";
            StringBuilder string1 = new StringBuilder();
            StringBuilder string2 = new StringBuilder();

            // Columns and values are appended in the same enumeration pass, so their positions
            // always line up.
            foreach (KeyValuePair<string, string> val in data)
            {
                string1.Append(string.Format(",{0}", val.Key));
                // Values equal to GlobalSystemParam.Null become a bare NULL. A C# null value
                // throws NullReferenceException, which is why every builder above must pass
                // non-null strings.
                if (val.Value.Equals(ETRIMP_Common.GlobalSystemParam.Null))
                { string2.Append(",NULL"); }
                else
                {
                    string2.Append(string.Format(",'{0}'", _dataOperateHelper.FormatFieldContent(val.Value)));
                }
            }

            // Both leading commas are removed. Example: {a: "1", b: sentinel} gives insert into
            // t(a,b) values('…',NULL).
            string strsql = string.Format("insert into {0}({1}) values({2})", tableName, string1.Remove(0, 1), string2.Remove(0, 1));
            return strsql;
        }

        #endregion 根据数据组合成可以替换的Insert语句对象

        #endregion Sql语句格式化（重载）

        #region 编辑记录

        /// <summary>
        /// 编辑集合中选中记录的所列值
        /// </summary>
        /// <param name="_dicEntity"></param>
        /// <param name="column">选中记录的列名称</param>
        /// <param name="changetotext">要改变为的内容</param>
        /// <returns></returns>
        public bool EditData(Dictionary<string, Dictionary<string, string>> _dicEntity, ObservableCollection<ParentClass> SelectedCollection, string column, string changetotext, out string erroMessg, string tableName)
        {
            // Sets one column to the same value on every selected record, in one batched ExcuteSql
            // call. It returns true even when nothing is selected.
            DateTime aa; bool isDateTime;
            try
            {
                // A declared type containing DATE (any case) enables date handling. Text that
                // parses is normalized to yyyy-MM-dd; text that fails to parse is written exactly
                // as typed. A column missing from _dicEntity throws into the general catch.
                if (_dicEntity[column]["Type"].ToUpper().Contains("DATE") && changetotext.Trim().Length > 0)
                {
                    isDateTime = DateTime.TryParse(changetotext, out aa);
                    if (isDateTime)
                    {
                        changetotext = aa.ToString("yyyy-MM-dd");
                    }
                }
                else if (_dicEntity[column]["Type"].ToUpper().Contains("DATE") && changetotext.Trim().Length < 1)
                {
                    // An empty date input is written as 1900-01-01.
                    changetotext = Convert.ToDateTime("1900-01-01 00:00:00").ToString("yyyy-MM-dd");
                }
                // The SET fragment is built once and reused for every selected record.
                string updateColunm = string.Format(" set {0}='{1}' ", column, _dataOperateHelper.FormatFieldContent(changetotext));
                if (updateColunm == null)
                {
                    erroMessg = string.Empty;
                    return false;
                }
                else
                {
                    List<string> sqlList = new List<string>();
                    // Each record supplies its own key column and value, so the selection may mix
                    // records with different key names.
                    foreach (var Item in SelectedCollection)
                    {
                        // The key value is converted to a string and escaped; a null key value
                        // becomes an empty string through Convert.ToString.
                        sqlList.Add(string.Format(" update {0} {1} where {2}='{3}'", tableName, updateColunm, Item.GetPrimaryKeyName(), _dataOperateHelper.FormatFieldContent(Convert.ToString(Item.GetPrimaryKeyValue()))));
                    }
                    if (sqlList.Count > 0)
                    {
                        // The count returned by ExcuteSql is not checked; success is assumed once
                        // no exception occurs.
                        _dataOperateHelper.ExcuteSql(sqlList);
                    }
                    // An empty message accompanies true.
                    erroMessg = string.Empty;
                    return true;
                }
            }
            catch (System.NotImplementedException ex)
            {
                // Only a NotImplementedException passes its message back to the caller.
                erroMessg = ex.Message;
                return false;
            }
            catch (Exception exp)
            {
                // Every other exception is logged and returns false with an empty message.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(exp, "方法WZFBizLogic.EditData()执行失败");
                erroMessg = string.Empty;
                return false;
            }
        }


        #endregion 编辑记录

        #region 指定IN查询

        /// <summary>
        /// 指定IN查询
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="column">列名</param>
        /// <param name="listNo">值集合</param>
        /// <returns></returns>
        public DataTable QueryTableWhereIn(string tableName, string column, List<string> listNo)
        {
            // Column and values go straight to the helper, which builds and runs the IN query.
            return _dataOperateHelper.QueryWhereIn(tableName, column, listNo);
        }

        #endregion 指定IN查询

    }
}
