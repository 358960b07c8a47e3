/*
 * Builds the calls this program makes to two external interfaces, and the data lookups and Excel
 * export behind a run window. XtaiInstantMessaging and XtaiUploadMXToJaldaza wrap their input in
 * request entities, send them through InterfaceClassLibrary or JALDAZAInterface, and turn each
 * reply into a dictionary keyed by CommonConstParam.resultKey_Succ, resultKey_Msg and
 * resultKey_Data. The other methods query through the shared commonDataOperate field and read the
 * GlobalSystemParam flags to pick their SQL or branch. Most methods catch their exceptions, log
 * them with CommonFunctions.WriteExceptionLog and return a fallback value rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Data;
using ETRIMP_Common;
using EvmeBex;
using System.IO;
using WelveLio;
using System.IO.Compression;
using Entities.CustomsDeclaration;
using Entities.YCSBEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities;
using System.Data.OleDb;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        #region 实时通讯
        /// <summary>
        /// 返回小条调用统一接口
        /// </summary>                
        /// <param name="calledMethod">方法名</param>
        /// <param name="calledParam">参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> XtaiInstantMessaging(string calledMethod, object calledParam)
        {
            // Callers tell success from failure by which key is set: resultKey_Succ on success,
            // resultKey_Msg on failure. If the reply deserializes to null, neither key is set and
            // the dictionary comes back empty.
            Dictionary<string, object> resultDic = new Dictionary<string, object>();
            try
            {
                //组装参数
                RiskControlWebInterfaceEntity entity = new RiskControlWebInterfaceEntity();
                // The request names the risk-platform business type as the enum's integer value in
                // text form, which the interface receives as ywlx.
                entity.ywlx = ((int)CommonEnum.InterfaceSendType.Risk_Platform).ToString();
                entity.method = calledMethod;
                // The parameter object is serialized to JSON and then encoded with the configured
                // web-interface key, so the key must be loaded before any call.
                entity.param = CommonFunctions.EncodeCBCstr(JsonConvert.SerializeObject(calledParam), GlobalSystemParam.SDWebInterfaceKey);
                // These two replacements run after encoding, so the encoded text carries no CRLF
                // pairs or '#' characters. The order matters: the text is encoded first and only
                // then rewritten.
                entity.param = entity.param.Replace("\r\n", ",");
                entity.param = entity.param.Replace("#", "@_jh_@");
                // The whole entity, with its param already encoded, is serialized once more as the
                // outer request string.
                string sendParam = JsonConvert.SerializeObject(entity);
                //调用统一接口；返回数据是json字符串，自己反序列化数据
                string resultStr = new InterfaceClassLibrary().XTAiWebInerfaceOperate(sendParam);
                if (!string.IsNullOrEmpty(resultStr))
                {
                    SDWebInterfaceReturnEntity webInterfaceReturn = JsonConvert.DeserializeObject<SDWebInterfaceReturnEntity>(resultStr);
                    if (webInterfaceReturn != null)
                    {
                        // sdDZ means success and passes Body back as data when there is one. sdNB
                        // is also marked success, but no data is copied. Any other code returns
                        // the reply's msg.
                        if (webInterfaceReturn.code == CommonConstParam.sdDZ)
                        {
                            resultDic[CommonConstParam.resultKey_Succ] = CommonConstParam.resultValue_OK;
                            if (webInterfaceReturn.Body != null)
                            {
                                resultDic[CommonConstParam.resultKey_Data] = webInterfaceReturn.Body;
                            }
                        }
                        else if (webInterfaceReturn.code == CommonConstParam.sdNB)
                        {
                            resultDic[CommonConstParam.resultKey_Succ] = CommonConstParam.resultValue_OK;
                        }
                        else
                        {
                            resultDic[CommonConstParam.resultKey_Msg] = webInterfaceReturn.msg;
                        }
                    }
                }
                else
                {
                    // An empty or null reply string is reported as the generic error value, the
                    // same value the catch block uses.
                    resultDic[CommonConstParam.resultKey_Msg] = CommonConstParam.resultValue_Error;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from encoding, sending or deserializing all end up here, so the
                // method never throws to its caller.
                CommonFunctions.WriteExceptionLog(ex, "XtaiInstantMessaging 异常");
                resultDic[CommonConstParam.resultKey_Msg] = CommonConstParam.resultValue_Error;
            }
            return resultDic;
        }

        /// <summary>
        /// 异常报告：写入异常日志，附消息代码
        /// </summary>
        public void AICrashReport(Exception ex, string msgCode)
        {
            // msgCode fills the message slot of the log entry, where other methods here put
            // "<method> 异常".
            CommonFunctions.WriteExceptionLog(ex, msgCode);
        }
        #endregion

        #region 互联互通接口相关

        #region 适用于运行框
        /// <summary>
        /// 获取装载量
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">批次</param>
        /// <param name="type">导出企业类型</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> XtaiUpdataLoadingAmt(string sb_ym, string sb_pc, CommonEnum.EnterpriseExportType type)
        {
            // For any export type other than Ordinarily_sea, no branch runs and an empty
            // dictionary is returned.
            Dictionary<string, object> dicLoadingAmt = new Dictionary<string, object>();
            try
            {
                // The first two checks add nothing once the third holds, so in effect only
                // Ordinarily_sea enters this block.
                if (type != CommonEnum.EnterpriseExportType.Cross_bonded_sea && type != CommonEnum.EnterpriseExportType.Cross_bonded_terrestrial && type == CommonEnum.EnterpriseExportType.Ordinarily_sea)
                {
                    // GETDataBaseName is formatted with the declaration month. When the query
                    // returns no rows, only totalbfdecl_rj ends up in the dictionary.
                    string yxDataSetSql = string.Format(CommonSqls.GETDataBaseName, sb_ym);
                    using (DataSet dataSet = commonDataOperate.Query(yxDataSetSql))
                    {
                        if (dataSet != null)
                        {
                            if (dataSet.Tables.Count > 0)
                            {
                                if (dataSet.Tables[0].Rows.Count > 0)
                                {
                                    // On success these values are stored as strings taken from the
                                    // first row's columns.
                                    dicLoadingAmt.Add("precharge_rj", dataSet.Tables[0].Rows[0]["Precharge"].ToString());
                                    dicLoadingAmt.Add("night_charge_amt", dataSet.Tables[0].Rows[0]["NightCharge"].ToString());
                                    dicLoadingAmt.Add("halfway_rj", dataSet.Tables[0].Rows[0]["halfway_rj"].ToString());
                                    dicLoadingAmt.Add("ts_rj", dataSet.Tables[0].Rows[0]["ts_rj"].ToString());
                                    dicLoadingAmt.Add("haz_rj", dataSet.Tables[0].Rows[0]["haz_rj"].ToString());
                                }
                            }
                        }
                    }
                    // This count runs even when the first query gave no rows.
                    dicLoadingAmt.Add("totalbfdecl_rj", commonDataOperate.GetDataAmount(CommonSqls.GETYxDbInstance, string.Format(CommonSqls.GETTotalBfDecl_sB, sb_ym)));
                }
            }
            catch (Exception ex)
            {
                // The fallback replaces all partial results. It stores integer zeros rather than
                // strings, leaves out halfway_rj and haz_rj, and tries the total count once more,
                // storing 0 if that also fails.
                dicLoadingAmt.Clear();
                dicLoadingAmt.Add("precharge_rj", 0);
                dicLoadingAmt.Add("night_charge_amt", 0);
                dicLoadingAmt.Add("ts_rj", 0);
                try
                {
                    dicLoadingAmt.Add("totalbfdecl_rj", commonDataOperate.GetDataAmount(CommonSqls.GETYxDbInstance, string.Format(CommonSqls.GETTotalBfDecl_sB, sb_ym)));
                }
                catch
                {
                    dicLoadingAmt.Add("totalbfdecl_rj", 0);
                }
                CommonFunctions.WriteExceptionLog(ex, "XtaiUpdataLoadingAmt 异常");
            }
            return dicLoadingAmt;
        }

        /// <summary>
        /// The folder data exports go to: the configured export path (CommonXmlManager.GetExportPath) with a
        /// folder of today's date (yyyyMMdd) under it, created when missing (as the matching screens build
        /// it); empty when no export path is configured.
        /// </summary>
        private string GetDataExportPath()
        {
            // The export root comes from CommonXmlManager configuration. A null or empty root
            // returns "" before any folder is touched.
            string path = new CommonXmlManager().GetExportPath();
            if (string.IsNullOrEmpty(path))
                return "";
            // The subfolder is named from the current date as yyyyMMdd, so exports made on the
            // same day share one folder.
            string exportPath = System.IO.Path.Combine(path, DateTime.Now.ToString("yyyyMMdd"));
            if (!System.IO.Directory.Exists(exportPath))
                System.IO.Directory.CreateDirectory(exportPath);
            return exportPath;
        }

        /// <summary>
        /// 导出查缉布控单清表
        /// </summary>
        /// <param name="_dataCollection">单据数据实体集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string XtaiUpdataLoadingCkbgdKp(IList<CustomsDeclarationForExport> _dataCollection)
        {
            try
            {
                DataTable dataTable = new DataTable();
                // Each header key becomes a DataColumn name and its value the caption. The keys
                // have to match what CommonFunctions.ToDesignateTable maps from the entity
                // collection.
                Dictionary<string, string> exportTableHead = XtaiGetCkbgdTableHead();
                foreach (KeyValuePair<string, string> item in exportTableHead)
                {
                    dataTable.Columns.Add(new DataColumn
                    {
                        ColumnName = item.Key,
                        Caption = item.Value
                    });
                }
                // The dated folder is created before the workbook is written. An empty path is
                // passed to ExcelHelper as it is.
                string saveExportExcelPath = GetDataExportPath();
                DataTable tableData = CommonFunctions.ToDesignateTable(_dataCollection, dataTable);
                ExcelHelper exHelper = new ExcelHelper(saveExportExcelPath);
                // The result is whatever ExcelHelper.DataOutput returns for a sheet named "单据数据".
                // The method returns null only when an exception is caught.
                string result = exHelper.DataOutput(tableData, "单据数据", true, null, null, null, null);
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "XtaiUpdataLoadingCkbgdKp 异常");
                return null;
            }
        }

        /// <summary>
        /// 获取装载单导出单据表头
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, string> XtaiGetCkbgdTableHead()
        {
            // Insertion order here sets the column order in the exported sheet: five columns from
            // control-order number to factory list.
            Dictionary<string, string> exportTableHead = new Dictionary<string, string>();
            exportTableHead.Add(CommonConstColumnName.CustomsDeclarationForExport.ckbgddMsg, "布控单单号");
            exportTableHead.Add(CommonConstColumnName.CustomsDeclarationForExport.cdMsg, "舱单编码");
            exportTableHead.Add(CommonConstColumnName.CustomsDeclarationForExport.bldMsg, "提运单编码");
            exportTableHead.Add(CommonConstColumnName.CustomsDeclarationForExport.msg, "海关申报表");
            exportTableHead.Add(CommonConstColumnName.CustomsDeclarationForExport.gcbgdMsg, "工厂清单1");
            return exportTableHead;
        }
        #endregion

        #region 运行框独有

        /// <summary>
        /// 获取装载信息
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CustomsDeclarationForExport> XtaiGetPpBgdInfo()
        {
            // The filter value is today's date as yyMMdd followed by "%", and it is substituted
            // into whichever SQL template is chosen below.
            string getBgIdTime = DateTime.Now.ToString("yyMMdd") + "%";
            string where = string.Empty;
            // A null flag is treated the same as false and selects GetBgdInfo. Only an explicit
            // true switches to GetBgdByBgd.
            if (GlobalSystemParam.IsXtaiBgdFirst == false || GlobalSystemParam.IsXtaiBgdFirst == null)
            {
                where = CommonSqls.GetBgdInfo;
            }
            else
            {
                where = CommonSqls.GetBgdByBgd;
            }
            // The chosen template gets the date filter as its only format argument.
            return commonDataOperate.QueryData<CustomsDeclarationForExport>(string.Format(where, getBgIdTime));
        }

        /// <summary>
        /// 获取装载信息
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<CustomsDeclarationForExport> XtaiGetPpBgdInfoShow()
        {
            string where = string.Empty;
            where = CommonSqls.GetBgdInfoShow;
            // Unlike XtaiGetPpBgdInfo, this query takes no date filter or flag and runs the
            // template as it stands.
            return commonDataOperate.QueryData<CustomsDeclarationForExport>(where);
        }

        /// <summary>
        /// 获取必要参数
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> XtaiBgdKptzParameters()
        {
            // The returned dictionary always holds the same four keys: maxMinTime as
            // "yyyy-MM-dd,yyyy-MM-dd", plus entDt, pageAmount and auditDt as integers.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            try
            {
                bool? IsOldBgdNo = GlobalSystemParam.IsXtaiBgdFirst;
                // True only when the flag is explicitly true. A null flag counts as false.
                bool IsGetBgdFromSB = IsOldBgdNo == true && IsOldBgdNo != null;
                string sql = string.Empty;
                if (IsGetBgdFromSB)
                {
                    // In flag mode the template is filled with a column name. Otherwise it gets a
                    // quoted "yyMMdd%" value for today.
                    sql = string.Format(ETRIMP_Common.CommonSqls.GETXtaiBgdNo, CommonConstColumnName.CustomsDeclarationForExport.bgdSDate);
                }
                else
                {
                    sql = string.Format(ETRIMP_Common.CommonSqls.GETXtaiBgdNo, "'" + DateTime.Now.ToString("yyMMdd") + "%" + "'");
                }
                using (DataSet ds = commonDataOperate.Query(sql))
                {
                    // With no rows, the else branch returns today's date for both ends of the
                    // range and zero counts.
                    if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        DateTime minTime = DateTime.Now;
                        DateTime maxTime = DateTime.Now;
                        if (IsGetBgdFromSB)
                        {
                            if (dr[CommonConstColumnName.CustomsDeclarationForExport.cdMsg] != null)
                            {
                                // In flag mode, the value read here only chooses between two fixed
                                // start dates. It is never kept as the start itself.
                                minTime = dr[CommonConstColumnName.CustomsDeclarationForExport.cdMsg].ToString().ToDateTime();
                            }
                            // The limit is the current year as text joined with Datetime20180501.
                            // A later value starts the range at the current year joined with
                            // Datetime0101; otherwise the range starts at the previous year joined
                            // with Datetime0101.
                            if (minTime > (DateTime.Now.Year + CommonConstParam.Datetime20180501).ToDateTime())
                            {
                                minTime = (DateTime.Now.Year + CommonConstParam.Datetime0101).ToDateTime();
                            }
                            else
                            {
                                minTime = (DateTime.Now.Year - 1 + CommonConstParam.Datetime0101).ToDateTime();
                            }
                        }
                        else
                        {
                            // This gives the first day of the month three months back. For
                            // example, on the 17th of a month, AddMonths(-3) gives the 17th three
                            // months earlier, and AddDays(-17 + 1) moves to the 1st of that month.
                            minTime = DateTime.Now.AddMonths(-3).AddDays(-DateTime.Now.AddMonths(-3).Day + 1);
                        }
                        if (dr[CommonConstColumnName.CustomsDeclarationForExport.bgdSdate] != null)
                        {
                            // The end of the range is the row's declaration date; if that column
                            // is null, it stays as today.
                            maxTime = dr[CommonConstColumnName.CustomsDeclarationForExport.bgdSdate].ToString().ToDateTime();
                        }
                        dic.Add("maxMinTime", minTime.ToString("yyyy-MM-dd") + "," + maxTime.ToString("yyyy-MM-dd"));
                        // The three counters are read by column name from the first row and
                        // converted with ToInt.
                        dic.Add(CommonConstParam.entDt, dr[CommonConstParam.entDt].ToString().ToInt());
                        dic.Add(CommonConstParam.pageAmount, dr[CommonConstParam.pageAmount].ToString().ToInt());
                        dic.Add(CommonConstParam.auditDt, dr[CommonConstParam.auditDt].ToString().ToInt());
                    }
                    else
                    {
                        dic.Add("maxMinTime", DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.ToString("yyyy-MM-dd"));
                        dic.Add(CommonConstParam.entDt, 0);
                        dic.Add(CommonConstParam.pageAmount, 0);
                        dic.Add(CommonConstParam.auditDt, 0);
                    }
                }
                return dic;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "XtaiBgdKptzParameters 异常");
                // The catch fills in the same fallback as the no-row case, so callers always get
                // the four keys after a failure before any Add.
                dic.Add("maxMinTime", DateTime.Now.ToString("yyyy-MM-dd") + "," + DateTime.Now.ToString("yyyy-MM-dd"));
                dic.Add(CommonConstParam.entDt, 0);
                dic.Add(CommonConstParam.pageAmount, 0);
                dic.Add(CommonConstParam.auditDt, 0);
                return dic;
            }
        }

        /// <summary>
        /// 上传账册明细到互联互通
        /// </summary>
        /// <param name="sbYm">申报月份</param>
        /// <param name="sbPc">批次</param>
        /// <param name="ywId">业务编号</param>
        /// <param name="type">
        ///exg_dcl_mx_wh：出口清单
        ///imp_dcl_mx_wh：进口清单
        ///fget_mx_wh：境外清单
        ///fsend_mx_wh：境内清单
        /// </param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, object> XtaiUploadMXToJaldaza(string sbYm, string sbPc, string ywId, string type)
        {
            // Success sets resultKey_Succ. A missing detail file, a failed upload or an exception
            // sets resultKey_Msg instead.
            Dictionary<string, object> returnDic = new Dictionary<string, object>();
            try
            {
                // Only the fsend_mx_wh type asks XtaiDeclareData for the domestic-list variant;
                // the other three types share the same path.
                bool isFSend = CommonConstParam.H2003ForAcceptanceExportMXType_fsend_mx_wh.Equals(type);
                // XtaiDeclareData produces the file to upload for this month and batch. A null or
                // empty path leads to the "please export again" message.
                string filePath = xtaiDeclarationLogic.XtaiDeclareData(sbYm, sbPc, isFSend);
                if (!string.IsNullOrEmpty(filePath))
                {
                    JaldazaMxUploadInputEntity entity = new JaldazaMxUploadInputEntity();
                    // xxly and ywType are fixed constants. Only ywId, the month, the batch and the
                    // list type come from the caller.
                    entity.xxly = CommonConstParam.JALDAZA_xxly_PJ;
                    entity.ywId = ywId;
                    entity.sbYm = sbYm;
                    entity.sbPc = sbPc;
                    entity.ywType = CommonConstParam.JALDAZA_ywType_GRC;
                    entity.type = type;
                    #region 把电子账册转为文件流传输而不是转移文件夹
                    // The whole file is read into memory and sent as Base64 in entity.data, so the
                    // receiving side gets the file contents instead of a path.
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] byData = null;
                        BinaryReader br = new BinaryReader(fs);
                        {
                            byData = br.ReadBytes((int)fs.Length);
                            entity.data = Convert.ToBase64String(byData);
                        }
                    }
                    #endregion
                    //拿到企业-海关端
                    string ckxselj = string.Empty;
                    string bdklj = string.Empty;
                    string qmldse = string.Empty;
                    // The three values are read only for the Independent_sB declaration system,
                    // from the first row of the month's database-name query. In every other case
                    // they are sent as empty strings.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Independent_sB)
                    {
                        using (DataSet dataSet = commonDataOperate.Query(string.Format(CommonSqls.GETDataBaseName, sbYm)))
                        {
                            if (dataSet != null)
                            {
                                if (dataSet.Tables.Count > 0)
                                {
                                    if (dataSet.Tables[0].Rows.Count > 0)
                                    {
                                        ckxselj = dataSet.Tables[0].Rows[0][CommonConstColumnName.CustomsDeclaration.CkxselJ].ToString();
                                        bdklj = dataSet.Tables[0].Rows[0][CommonConstColumnName.CustomsDeclaration.Bdklj].ToString();
                                        qmldse = dataSet.Tables[0].Rows[0][CommonConstColumnName.CustomsDeclaration.Qmldse].ToString();
                                    }
                                }
                            }
                        }
                    }
                    entity.ckxselj = ckxselj;
                    entity.bddklj = bdklj;
                    entity.qmldse = qmldse;
                    // The reply's "Body" token is parsed as a status entity. A code equal to sdDZ
                    // counts as success, and any other code returns the entity's message text.
                    JObject resultString = JALDAZAInterface.Instance.InterfaceOperate(JaldazaTranEvent.MxUpload, entity);
                    JaldazaStatusEntity txtEn = JsonConvert.DeserializeObject<JaldazaStatusEntity>(resultString["Body"].ToString());
                    if (txtEn.code == CommonConstParam.sdDZ)
                    {
                        returnDic[CommonConstParam.resultKey_Succ] = CommonConstParam.resultValue_OK;
                    }
                    else
                    {
                        returnDic[CommonConstParam.resultKey_Msg] = txtEn.message;
                    }
                }
                else
                {
                    returnDic[CommonConstParam.resultKey_Msg] = "明细表不存在，请重新导出";
                }
            }
            catch (Exception ex)
            {
                // Any failure, including reading the file or parsing the reply, is logged and
                // reported as the generic error value.
                CommonFunctions.WriteExceptionLog(ex, "XtaiUploadMXToJaldaza 异常");
                returnDic[CommonConstParam.resultKey_Msg] = CommonConstParam.resultValue_Error;
            }
            return returnDic;
        }

        #endregion

        #endregion
    }
}
