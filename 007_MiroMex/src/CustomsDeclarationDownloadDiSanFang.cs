/*
 * Wraps the customs web service calls for one declaration at a time and in batches, and the local
 * database work that goes with them. The service methods all follow the same path: build a request
 * entity and call the singleton CaldaNia.YCSBWebService. They then parse the nested RESPONSE JSON
 * and read RTN_STATUSINFO. On success they copy fields into a string dictionary, and on failure
 * they put the message under "MSG". The SQL helpers build or run statements through the two
 * EvmeBex objects created in the constructor, and every caller-supplied value goes through
 * EscapeSqlValue first. BgdExistQueryETax and DLZM_QueryETax repackage answers into object
 * dictionaries keyed differently from the service methods.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
namespace MiroMex {
    
    
    /// <summary>
    /// 海关下载
    /// </summary>
    public class CustomsDeclarationDownloadDiSanFang {
        
        /// <summary>
        /// Created once in the constructor and shared by the download-record methods and
        /// ExecuteNonQueryDataList, so every statement from one instance goes through the same
        /// object.
        /// </summary>
        private EvmeBex.DataOperate m_DataOperate;
        
        /// <summary>
        /// Used only by QueryYshBgd, which needs a DataTable back rather than a DataSet.
        /// </summary>
        private EvmeBex.DataOperationFunctions n_DataOperationFunctions;
        
        /// <summary>
        /// 校验报关单是否存在
        /// </summary>
        public int GetBgdNoInt(string bgdNo, string sphx) {
            // A fresh data access object is made on each call, and its count is returned
            // unchanged, so this instance keeps no state for these checks.
            DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess CustomsDeclarationDataAccess = new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess();
            return CustomsDeclarationDataAccess.GetBgdNoInt(bgdNo, sphx);
        }
        
        /// <summary>
        /// 校验报关明细是否存在
        /// </summary>
        public int GetBgdNoInfoInt(string bgdNo, string sphx) {
            // Same pattern as GetBgdNoInt, but it counts detail rows instead of header rows for
            // the same number and sphx pair.
            DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess CustomsDeclarationDataAccess = new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess();
            return CustomsDeclarationDataAccess.GetBgdNoInfoInt(bgdNo, sphx);
        }
        
        /// <summary>
        /// 删除无商品备案编号报关明细数据
        /// </summary>
        public int DeleteBgdDrTable(string bgdNo, string sphx) {
            // Returns the data access layer's result as is; the number of deleted rows, if that is
            // what it returns, is decided there.
            DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess CustomsDeclarationDataAccess = new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess();
            return CustomsDeclarationDataAccess.DeleteBgdDrTable(bgdNo, sphx);
        }
        
        /// <summary>
        /// 根据报关单号报关情况查询
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> BgdSQ(string bgdNo, string startTimeStr, string endTimeStr) {
            // Possible keys are UUID, ZT and MSG. A successful call that finds no rows returns an
            // empty dictionary, so callers must check for UUID and not only for MSG.
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                BgdSQExpand param = new BgdSQExpand();
                param.BGD_NO = bgdNo;
                param.START_LJ_DATE = startTimeStr;
                param.END_LJ_DATE = endTimeStr;
                // The number and the date range are sent together; a blank number or blank dates
                // are passed through as given.
                JObject result1 = CaldaNia.YCSBWebService.Instance.BGD_SQ(param);
                if ((result1 != null)) {
                    // The chain RESPONSE, then BILL and RESULT, then RTN_STATUSINFO is required. A
                    // missing key makes ToString throw on null, and the catch below turns that
                    // into MSG "异常".
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject bill_Response = JObject.Parse(xml_Response["BILL"].ToString());
                    JObject result_Response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_Response["RTN_STATUSINFO"].ToString());
                    // Only the first row's UUID is kept, even when TABLE holds several rows.
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((bill_Response["TABLE"] != null)) {
                            JArray BILL_Response = JArray.Parse(bill_Response["TABLE"].ToString());
                            if ((BILL_Response.Count > 0)) {
                                result["UUID"] = BILL_Response[0]["UUID"].ToString();
                            }
                        }
                    }
                    else if ((Rtn.RTN_CODE == "1")) {
                        if (Rtn.RTN_MSG.Contains("查询结果为空")) {
                            if ((bill_Response["TABLE"] != null)) {
                                JArray BILL_Response = JArray.Parse(bill_Response["TABLE"].ToString());
                                if ((BILL_Response.Count > 0)) {
                                    result["UUID"] = BILL_Response[0]["UUID"].ToString();
                                    result["ZT"] = "2";
                                }
                                else {
                                    // An empty RTN_MSG is reported as "Response Timeout!", so MSG
                                    // is never blank on this path. The same rule is repeated in
                                    // the branches below.
                                    result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                                    ? "Response Timeout!" 
                                                    : Rtn.RTN_MSG);
                                }
                            }
                            else {
                                result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                                ? "Response Timeout!" 
                                                : Rtn.RTN_MSG);
                            }
                        }
                        else {
                            result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                            ? "Response Timeout!" 
                                            : Rtn.RTN_MSG);
                        }
                    }
                    else {
                        result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                        ? "Response Timeout!" 
                                        : Rtn.RTN_MSG);
                    }
                }
                else {
                    // This method reports a null service reply with its own text, while the
                    // existence and DLZM queries report it as "Response Timeout!".
                    result["MSG"] = "ResponseData is null!";
                }
            }
            catch (Exception ex) {
                // Every exception, including a missing JSON key, is logged and reduced to MSG
                // "异常"; nothing is rethrown.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（报关单状态查询）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// ycsb_BGD_Query 报关单结果查询
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> BgdQuerry(string uuid) {
            // Returns THBS and BGD_NO on success, MSG on failure, and an empty dictionary when the
            // service succeeds without records.
            BgdQueryExpand param = new BgdQueryExpand();
            param.UUID = uuid;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.BGD_Query(param);
                if ((result1 != null)) {
                    // TABLE is parsed before RTN_CODE is checked. A reply without TABLE therefore
                    // lands in the catch as "异常", even when it carries an error message.
                    JObject result_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject resulthc_Response = JObject.Parse(result_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(resulthc_Response["RTN_STATUSINFO"].ToString());
                    JObject table_Response = JObject.Parse(result_Response["TABLE"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((table_Response["RECORD"] != null)) {
                            JArray XX_Response = JArray.Parse(table_Response["RECORD"].ToString());
                            if ((XX_Response.Count > 0)) {
                                // Only the first RECORD is read. A field that is absent becomes an
                                // empty string instead of a missing key, so both keys always exist
                                // once a record is found.
                                result["THBS"] = ((XX_Response[0]["THBS"] != null) 
                                            ? XX_Response[0]["THBS"].ToString() 
                                            : string.Empty);
                                // The declaration number is taken from the record's VGM_ID field
                                // and stored under BGD_NO.
                                result["BGD_NO"] = ((XX_Response[0]["VGM_ID"] != null) 
                                            ? XX_Response[0]["VGM_ID"].ToString() 
                                            : string.Empty);
                            }
                        }
                    }
                    else {
                        result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                        ? "Response Timeout!" 
                                        : Rtn.RTN_MSG);
                    }
                }
                else {
                    result["MSG"] = "ResponseData is null!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（报关单结果状态查询）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// 报关单下载
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> BgdDown(string uuid) {
            // Reuses the UUID-only request entity of BgdQuerry, but the result is read from the
            // DOWN section of the reply.
            BgdQueryExpand param = new BgdQueryExpand();
            param.UUID = uuid;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.BGD_Down(param);
                if ((result1 != null)) {
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject down_Response = JObject.Parse(xml_Response["DOWN"].ToString());
                    JObject result_Response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_Response["RTN_STATUSINFO"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((down_Response["TABLE"] != null)) {
                            JArray recordArr = JArray.Parse(down_Response["TABLE"].ToString());
                            if ((recordArr.Count > 0)) {
                                // BGD_FILE is kept as the raw string from the first row;
                                // SaveBgdFile is the method here that decodes base64 text into a
                                // file.
                                result["BGD_FILE"] = ((recordArr[0]["BGD_FILE"] != null) 
                                                    ? recordArr[0]["BGD_FILE"].ToString() 
                                                    : string.Empty);
                                // 文件名称
                                result["BGD_FILENAME"] = ((recordArr[0]["BGD_FILENAME"] != null) 
                                                        ? recordArr[0]["BGD_FILENAME"].ToString() 
                                                        : string.Empty);
                                // 业务类型
                                result["BGD_TYPE"] = ((recordArr[0]["BGD_TYPE"] != null) 
                                                    ? recordArr[0]["BGD_TYPE"].ToString() 
                                                    : string.Empty);
                                // All four fields default to an empty string when absent, so a
                                // found row always yields all four keys.
                                result["BGD_NO"] = ((recordArr[0]["BGD_NO"] != null) 
                                                    ? recordArr[0]["BGD_NO"].ToString() 
                                                    : string.Empty);
                            }
                        }
                    }
                    else {
                        result["MSG"] = ((Rtn.RTN_MSG.Length == 0) 
                                        ? "Response Timeout!" 
                                        : Rtn.RTN_MSG);
                    }
                }
                else {
                    result["MSG"] = "ResponseData is null!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（报关单下载）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// 将 base64 转为文件保存在指定位置
        /// </summary>
        public string SaveBgdFile(string fkxxstr, string filename) {
            // Returns the full path of the written file, or an empty string when decoding or
            // writing fails.
            string dir;
            string result;
            // The folder sits directly under the application's base directory, whose value usually
            // ends with a separator, so no separator is added.
            dir = (AppDomain.CurrentDomain.BaseDirectory 
                        + "BgdFile");
            // The whole folder is deleted first, so only the most recent download is ever on disk.
            // OpenOrCreate below does not truncate an existing file, and starting from an empty
            // folder means no bytes of an older, longer file can remain.
            if (Directory.Exists(dir)) {
                Directory.Delete(dir, true);
            }
            // Forward slashes in the name become underscores so the name stays inside the folder.
            // For example, "2024/ab.pdf" becomes "BgdFile\ab_2024... " only in form: "x/y.pdf"
            // becomes "BgdFile\x_y.pdf".
            string newFile = (AppDomain.CurrentDomain.BaseDirectory 
                        + ("BgdFile\\" 
                        + filename.Replace("/", "_")));
            try {
                // Text that is not valid base64 throws FormatException here, after the old folder
                // is already gone, and the method then returns an empty string.
                byte[] fileBytesArr = Convert.FromBase64String(fkxxstr);
                if ((fileBytesArr != null)) {
                    if (!Directory.Exists(dir)) {
                        Directory.CreateDirectory(dir);
                    }
                    // The nested try/finally blocks dispose the file stream before the memory
                    // stream, even when the write throws.
                    MemoryStream fileMem = new MemoryStream(fileBytesArr);
                    try {
                        FileStream fs = new FileStream(newFile, FileMode.OpenOrCreate);
                        try {
                            // 转换文件写入指定文件
                            fileMem.WriteTo(fs);
                        }
                        finally {
                            if ((fs != null)) {
                                ((IDisposable)(fs)).Dispose();
                            }
                        }
                    }
                    finally {
                        if ((fileMem != null)) {
                            ((IDisposable)(fileMem)).Dispose();
                        }
                    }
                }
                // The path is returned only after the streams are closed, so the file is complete
                // when the caller opens it.
                result = newFile;
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "将 base64 转为文件保存在指定位置，写文员baase64报错日志出错");
                result = string.Empty;
            }
            return result;
        }
        
        /// <summary>
        /// 报关单下载记录
        /// </summary>
        public void SaveDownRecord(string uuid, string bgd_no, string startDate, string endDate) {
            // The four escaped values fill the shared template in the order uuid, bgd_no,
            // startDate, endDate; the template decides where each one goes.
            string sql = string.Format(ETRIMP_Common.CommonSqls.BgdDownXz, EscapeSqlValue(uuid), EscapeSqlValue(bgd_no), EscapeSqlValue(startDate), EscapeSqlValue(endDate));
            m_DataOperate.ExecuteSql(sql);
        }
        
        /// <summary>
        /// 更新报关单下载记录状态
        /// </summary>
        public void UpdDownRecordZt(string uuid) {
            // Only the uuid selects the record; the new status value comes from the template
            // itself.
            string strSql = string.Format(ETRIMP_Common.CommonSqls.UpdateBgdDownXzZt, EscapeSqlValue(uuid));
            m_DataOperate.ExecuteSql(strSql);
        }
        
        /// <summary>
        /// 获取报关单下载记录
        /// </summary>
        public DataTable GetDownRecord() {
            // An empty argument array still runs the template through string.Format, so any
            // literal braces in it must be doubled. Only the first table of the result set is
            // returned.
            string sql = string.Format(ETRIMP_Common.CommonSqls.GetBgdDownXz, new object[0]);
            return m_DataOperate.Query(sql).Tables[0];
        }
        
        /// <summary>
        /// Maps settlement codes to Chinese labels by exact, case-sensitive match. Any other code
        /// is returned unchanged; for example "D/A" returns "D/A" and "t2" returns "t2".
        /// </summary>
        public string GetCjType(string cjType) {
            switch (cjType) {
                case "T2":
                    return "授信";
                case "L/C":
                    return "信用证";
                case "O/A":
                    return "挂账";
                case "PRE":
                    return "预付款";
                case "IV":
                    return "电子发票";
                case "D/P":
                    return "托收";
            }
            return cjType;
        }
        
        /// <summary>
        /// 获取币制的电子口岸名称
        /// </summary>
        /// <param name="list"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetBzValue(System.Collections.Generic.IList<Entities.ExternalCurrencyType> list, string code) {
            // Finds the entries whose bicode equals code and returns the first one's bicode. When
            // nothing matches, code itself is returned.
            System.Collections.Generic.IEnumerable<Entities.ExternalCurrencyType> newList = System.Linq.Enumerable.Where(list, p => p.bicode == code);
            if ((System.Linq.Enumerable.Count(newList) > 0)) {
                return System.Linq.Enumerable.ToList(newList)[0].bicode;
            }
            return code;
        }
        
        /// <summary>
        /// 报关单存在性校验
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> BgdExistQuery(System.Collections.Generic.List<string> list) {
            // Only numbers exactly 21 characters long are sent; shorter or longer ones are dropped
            // without notice and so never appear in the reply. All kept numbers go into one
            // BgdExist entry with XH "0". An empty or fully filtered list still sends a request
            // with an empty BGD_NOS.
            BgdExistExpand param = new BgdExistExpand();
            System.Collections.Generic.List<BgdExist> clist = new System.Collections.Generic.List<BgdExist>();
            // bgd_nos参数设置
            System.Collections.Generic.List<BgdNo> bgdNoList = new System.Collections.Generic.List<BgdNo>();
            list.ForEach(p => {
                if ((p.Length == 21)) {
                    bgdNoList.Add(new BgdNo {
                            BGD_NO = p});
                }
            });
            // 先设置查询报关单校验是否存在参数
            clist.Add(new BgdExist {
                    XH = "0",
                    BGD_NOS = bgdNoList});
            param.TABLE = clist;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.BGD_Exist_Query(param);
                if ((result1 != null)) {
                    // The reply is read from RESPONSE, then BGD for the data and RESULT for the
                    // status, mirroring how the request was built.
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject bgd_response = JObject.Parse(xml_Response["BGD"].ToString());
                    JObject result_response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_response["RTN_STATUSINFO"].ToString());
                    // TABLE is returned as raw JSON text; BgdExistQueryETax deserializes it into
                    // rows.
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((bgd_response["TABLE"] != null)) {
                            result["TABLE"] = bgd_response["TABLE"].ToString();
                        }
                    }
                    else {
                        // The raw message is logged before it is rewritten, so the log keeps the
                        // service's exact text.
                        ETRIMP_Common.CommonFunctions.WriterTestLog(("返回值：" + Rtn.RTN_MSG));
                        // Messages that contain either configured error substring are shown as a
                        // timeout instead of the service text.
                        if ((Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) 
                                    || Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))) {
                            result["MSG"] = "Response Timeout!";
                        }
                        else {
                            // Both ASCII and full-width ellipses are removed before the prefix is
                            // added. For example, "单号不存在..." becomes "电子口岸：单号不存在".
                            string msg = Rtn.RTN_MSG.Replace("...", "");
                            msg = msg.Replace("。。。", "");
                            result["MSG"] = ("电子口岸：" + msg);
                        }
                    }
                }
                else {
                    // A null reply is treated as a timeout here, unlike BgdSQ.
                    result["MSG"] = "Response Timeout!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（报关单存在性校验）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// 获取修改报关单项据检测状态更改的sql语句
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <param name="xxjcFlag"></param>
        /// <returns></returns>
        public string GetUpdateXXJCSql(string bgdNo, string xxjcFlag) {
            // bgdNo is escaped and quoted, but xxjcFlag is inserted as is without quotes, so it
            // must be a numeric literal. For example, ("A'B", "1") gives " update B_DR_MAIN set
            // XXJC_FLAG=1 where BGD_NO='A''B'".
            string[] strArr = new string[5];
            strArr[0] = " update B_DR_MAIN set XXJC_FLAG=";
            strArr[1] = xxjcFlag;
            strArr[2] = " where BGD_NO='";
            strArr[3] = EscapeSqlValue(bgdNo);
            strArr[4] = "'";
            return string.Concat(strArr);
        }
        
        /// <summary>
        /// 获取修改报关单申报状态更改的sql语句
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <param name="xxjcFlag"></param>
        /// <returns></returns>
        public string GetSetUpdateSbztSql(string bgdNo, string xxjcFlag) {
            // Built from five pieces like GetUpdateXXJCSql. xxjcFlag is appended directly after
            // the text "SBZT_FLAG=0", and only bgdNo is escaped.
            string[] strArr = new string[5];
            strArr[0] = " update B_DR_MAIN set SBZT_FLAG=0";
            strArr[1] = xxjcFlag;
            strArr[2] = " where BGD_NO='";
            strArr[3] = EscapeSqlValue(bgdNo);
            strArr[4] = "'";
            return string.Concat(strArr);
        }
        
        /// <summary>
        /// 获取修改报关单申报状态更改的sql语句
        /// </summary>
        /// <param name="bgdNo"></param>
        /// <returns></returns>
        public string GetUpdateSbztSql(string bgdNo) {
            // Resets every status flag, clears the remark and nulls REV_SEND_YSH_TIME for one
            // number. AppendLine makes the statement span several lines, which SQL treats as
            // whitespace.
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.AppendLine(" update B_DR_MAIN set SBZT_FLAG=0, ");
            strBuilder.AppendLine("XX_ZT_FLAG=0, SBZT_CP_FLAG='0',XXBG_CD_FLAG=0, ");
            strBuilder.AppendLine("XXJC_FLAG=0,XXPS_FLAG=0, ");
            strBuilder.AppendLine("SBZT_REMARK='',REV_SEND_YSH_TIME=null ");
            strBuilder.AppendLine((" where BGD_NO='" + EscapeSqlValue(bgdNo) + "'"));
            return strBuilder.ToString();
        }
        
        /// <summary>
        /// 执行并获取sql影响行数
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int ExecuteNonQueryDataList(System.Collections.Generic.List<string> list) {
            // The whole list is handed to ExcuteSql in one call, and its integer result is
            // returned unchanged.
            return m_DataOperate.ExcuteSql(list);
        }

        /// <summary>
        /// 查询单条报关单已预审核的预设置信息
        /// </summary>
        /// <param name="bgdList"></param>
        /// <returns></returns>
        public List<string> QueryYshBgd(string bgdList)
        {
            // Chooses the SC or WM query template by the configured declare-system type and
            // collects the TYPE column of every row. The list is empty when the table is null or
            // has no rows.
            List<string> flagList = new List<string>();
            string sql = "";
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.SC)
            {
                sql = ETRIMP_Common.CommonSqls.GetSCYshBgdByBgdNo;
            }
            else
            {
                sql = ETRIMP_Common.CommonSqls.GetWMYshBgdByBgdNo;
            }
            // bgdList is escaped and placed in the template's single slot. The using block
            // disposes the table after the TYPE values are copied out.
            using (DataTable dt = n_DataOperationFunctions.QueryDataSqlDt(string.Format(sql, EscapeSqlValue(bgdList))))
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        flagList.Add(dt.Rows[i]["TYPE"].ToString());
                    }
                }
            }
            return flagList;
        }
        
        /// <summary>
        /// 批量下载报关单 查询下载文件压缩
        /// </summary>
        public void DLZM_Query(string start_date, string end_date, out string uuid) {
            // uuid is assigned first so the out parameter is set on every path, including the
            // catch. An empty result means failure, and only nonzero codes and exceptions are
            // logged.
            uuid = "";
            // The request asks by date range only: DLZM_NO is blank and CPCODE comes from global
            // settings.
            DLZMUploadExpand param = new DLZMUploadExpand();
            param.CPCODE = ETRIMP_Common.GlobalSystemParam.Cpcode;
            param.DLZM_NO = "";
            param.START_LJ_DATE = start_date;
            param.END_LJ_DATE = end_date;
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.DLZM_UP(param);
                if ((result1 != null)) {
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject dlzm_up_Response = JObject.Parse(xml_Response["DLZM_UP"].ToString());
                    JObject result_Response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_Response["RTN_STATUSINFO"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((dlzm_up_Response["TABLE"] != null)) {
                            JArray recordArr = JArray.Parse(dlzm_up_Response["TABLE"].ToString());
                            if ((recordArr.Count > 0)) {
                                // The first record's CPCODE field, not a UUID field, is what this
                                // method returns through uuid.
                                JObject xx_Response = JObject.Parse(recordArr[0].ToString());
                                uuid = xx_Response["CPCODE"].ToString();    // 将数据返回
                            }
                        }
                    }
                    else {
                        uuid = "";
                        ETRIMP_Common.CommonFunctions.WriterTestLog(("返回值：" + Rtn.RTN_MSG));
                    }
                }
                else {
                    uuid = "";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（批量下载报关单）时异常：");
                uuid = "";
            }
        }
        
        /// <summary>
        /// 批量下载报关单 查询下载文件压缩
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> DLZM_SEL(string uuid) {
            // On success the first record adds one entry whose key is its ZP_NAME and whose value
            // is its ZP_FILE. The raw TABLE is added as well, so the dictionary mixes a file entry
            // with fixed keys.
            DLZMQueryExpand param = new DLZMQueryExpand();
            param.CPCODE = ETRIMP_Common.GlobalSystemParam.Cpcode;
            param.UUID = uuid;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.DLZM_SEL(param);
                if ((result1 != null)) {
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject dlzm_sel_Response = JObject.Parse(xml_Response["DLZM_SEL"].ToString());
                    JObject result_Response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_Response["RTN_STATUSINFO"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((dlzm_sel_Response["TABLE"] != null)) {
                            JArray recordArr = JArray.Parse(dlzm_sel_Response["TABLE"].ToString());
                            if ((recordArr.Count > 0)) {
                                JObject ZP_Response = JObject.Parse(recordArr[0].ToString());
                                // A record without ZP_NAME or ZP_FILE throws on null and ends as
                                // MSG "异常".
                                result[ZP_Response["ZP_NAME"].ToString()] = ZP_Response["ZP_FILE"].ToString();
                            }
                            // TABLE is written after the file entry, so a ZP_NAME of "TABLE" is
                            // overwritten by the raw JSON.
                            result["TABLE"] = dlzm_sel_Response["TABLE"].ToString();
                        }
                    }
                    else {
                        ETRIMP_Common.CommonFunctions.WriterTestLog(("返回值：" + Rtn.RTN_MSG));
                        if ((Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) 
                                    || Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))) {
                            result["MSG"] = "Response Timeout!";
                        }
                        else {
                            string msg = Rtn.RTN_MSG.Replace("...", "");
                            msg = msg.Replace("。。。", "");
                            result["MSG"] = ("电子口岸：" + msg);
                        }
                    }
                }
                else {
                    result["MSG"] = "Response Timeout!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（批量下载报关单）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// 批量下载报关单 查询下载文件压缩
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> DLZM_DOWN(string uuid) {
            // Sends the same CPCODE and UUID request as DLZM_SEL but returns only the raw TABLE
            // JSON; it does not read any file fields.
            DLZMQueryExpand param = new DLZMQueryExpand();
            param.CPCODE = ETRIMP_Common.GlobalSystemParam.Cpcode;
            param.UUID = uuid;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.DLZM_DOWN(param);
                if ((result1 != null)) {
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject dlzm_down_Response = JObject.Parse(xml_Response["DLZM_DOWN"].ToString());
                    JObject result_Response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_Response["RTN_STATUSINFO"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((dlzm_down_Response["TABLE"] != null)) {
                            result["TABLE"] = dlzm_down_Response["TABLE"].ToString();
                        }
                    }
                    else {
                        ETRIMP_Common.CommonFunctions.WriterTestLog(("返回值：" + Rtn.RTN_MSG));
                        if ((Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) 
                                    || Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))) {
                            result["MSG"] = "Response Timeout!";
                        }
                        else {
                            string msg = Rtn.RTN_MSG.Replace("...", "");
                            msg = msg.Replace("。。。", "");
                            result["MSG"] = ("电子口岸：" + msg);
                        }
                    }
                }
                else {
                    result["MSG"] = "Response Timeout!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（批量下载报关单）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// 代理出口证明查询(电子税务局): the certificates of one number, or of a date range when no number is
        /// given, through the e-tax platform client. The answer is keyed as the other web queries of this
        /// program answer ("errormessage" on failure, "dataForExport" with the result list). The table is
        /// the caller's target table, which it fills from the list itself.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> DLZM_QueryETax(DataTable table, string dlzmNo, string startDate, string endDate) {
            // Company details come from the global system information, and the client is built per
            // call with the interface URL, area code, and whether the system type is jsp_Factory.
            System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>();
            DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo company = new DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo();
            company.SetCompanyinfoBySysInfo(ETRIMP_Common.SysInformation.SysInfo);
            DDIT.OnlineDeclare.ETaxPlatformInterface client = new DDIT.OnlineDeclare.ETaxPlatformInterface(
                new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary().ETaxInterface_URL, company, ETRIMP_Common.GlobalSystemParam.TheAreaCode,
                ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.jsp_Factory, "");
            DDIT.OnlineDeclare.Entities.ETAX.ETaxDlzmListResultEntity answer = client.DLZM_QUERY(dlzmNo, startDate, endDate);
            // Only the client's ErrorCode value counts as failure; any other CODE is treated as
            // success.
            if (answer.CODE == DDIT.OnlineDeclare.ETaxPlatformInterface.ErrorCode) {
                result["errormessage"] = answer.MSG;
            }
            else {
                // A null list is replaced by an empty one, so on success dataForExport can always
                // be enumerated.
                result["dataForExport"] = answer.dlzmList ?? new System.Collections.Generic.List<DDIT.OnlineDeclare.Entities.ETAX.ETaxDlzmResultEntity>();
            }
            return result;
        }
        
        /// <summary>
        /// 报关单存在性查询 (e-tax mode of the data check): "existBbNos" lists the numbers the service knows
        /// (any status reported), "errorMsg" the service's failure
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> BgdExistQueryETax(System.Collections.Generic.List<string> list) {
            // Delegates to BgdExistQuery, so numbers that are not exactly 21 characters long are
            // never checked.
            System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>();
            System.Collections.Generic.Dictionary<string, string> answer = BgdExistQuery(list);
            // Any answer without TABLE counts as failure, including a successful call that
            // returned no TABLE. errorMsg is then empty because no MSG was set.
            if (!answer.ContainsKey("TABLE")) {
                result["errorMsg"] = answer.ContainsKey("MSG") ? answer["MSG"] : string.Empty;
                return result;
            }
            // JSON "null" deserializes to null, which is replaced by an empty list so the filter
            // below always has rows to read.
            System.Collections.Generic.List<Entities.BgdExistCheckEntity> rows = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Entities.BgdExistCheckEntity>>(answer["TABLE"]) ?? new System.Collections.Generic.List<Entities.BgdExistCheckEntity>();
            // Numbers are kept only when their row carries a non-empty RTN_STATUS. For example,
            // rows {A, "1"} and {B, ""} give ["A"].
            result["existBbNos"] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(rows, r => !string.IsNullOrEmpty(r.RTN_STATUS)), r => r.BGD_NO));
            return result;
        }

        /// <summary>
        /// 报关单存在性查询
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> DlzmExistQuery(System.Collections.Generic.List<string> list) {
            // Unlike BgdExistQuery, every number is sent without a length filter. The reply's data
            // section is DLZM instead of BGD.
            DLZMExistExpand param = new DLZMExistExpand();
            System.Collections.Generic.List<DlzmExist> clist = new System.Collections.Generic.List<DlzmExist>();
            // bgd_nos参数设置
            System.Collections.Generic.List<DlzmNo> dlzmNoList = new System.Collections.Generic.List<DlzmNo>();
            list.ForEach(p => {
                dlzmNoList.Add(new DlzmNo {
                        DLZM_NO = p});
            });
            // 先设置查询报关单校验是否存在参数
            clist.Add(new DlzmExist {
                    XH = "0",
                    DLZM_NOS = dlzmNoList});
            param.TABLE = clist;
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            try {
                JObject result1 = CaldaNia.YCSBWebService.Instance.DLZM_Exist_Query(param);
                if ((result1 != null)) {
                    JObject xml_Response = JObject.Parse(result1["RESPONSE"].ToString());
                    JObject bgd_response = JObject.Parse(xml_Response["DLZM"].ToString());
                    JObject result_response = JObject.Parse(xml_Response["RESULT"].ToString());
                    RtnStatusInfo Rtn = JsonConvert.DeserializeObject<RtnStatusInfo>(result_response["RTN_STATUSINFO"].ToString());
                    if ((Rtn.RTN_CODE == "0")) {
                        if ((bgd_response["TABLE"] != null)) {
                            result["TABLE"] = bgd_response["TABLE"].ToString();
                        }
                    }
                    else {
                        ETRIMP_Common.CommonFunctions.WriterTestLog(("返回值：" + Rtn.RTN_MSG));
                        if ((Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError1) 
                                    || Rtn.RTN_MSG.Contains(ETRIMP_Common.GlobalSystemParam.YcsbError2))) {
                            result["MSG"] = "Response Timeout!";
                        }
                        else {
                            string msg = Rtn.RTN_MSG.Replace("...", "");
                            msg = msg.Replace("。。。", "");
                            result["MSG"] = ("电子口岸：" + msg);
                        }
                    }
                }
                else {
                    result["MSG"] = "Response Timeout!";
                }
            }
            catch (Exception ex) {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "调用API接口（批量下载报关单校验）时异常：");
                result["MSG"] = "异常";
            }
            return result;
        }
        
        /// <summary>
        /// Both data objects are created here, so every SQL method depends on construction and none
        /// checks for null.
        /// </summary>
        public CustomsDeclarationDownloadDiSanFang() {
            m_DataOperate = new EvmeBex.DataOperate();
            n_DataOperationFunctions = new EvmeBex.DataOperationFunctions();
        }
        
        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null value is returned as null, and string.Format then inserts
        /// nothing for it.
        /// </summary>
        private static string EscapeSqlValue(string value) {
            if ((value == null)) {
                return null;
            }
            return value.Replace("'", "''");
        }
    }
}
