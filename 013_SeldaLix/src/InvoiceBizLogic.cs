/*
 * Exchanges invoice data with two remote channels and turns the replies into local files and
 * entity lists; GlobalSystemParam.IsETaxDeclare picks between the JSON service reached through
 * YCSBWebService.Instance and an ETaxPlatformInterface built fresh at each call site. The usual
 * order is a request (upload or query), then a status read that returns a dictionary holding
 * either a status key with its message or an "ERROR" entry, then a download whose Base64 package
 * DownLoadFK or SaveDownFiles writes as a .zip under the application folder. DzXmlToList and
 * xfsDzXmlToList decode such a package into the Cache folder, read its XML into entity lists minus
 * rows already stored, and delete Cache afterwards. Column descriptions come from
 * XmlFile\EntityField.xml, and the check-detail members build parameterised statements whose batch
 * boundary is remembered in keptThrough between UpdateFpcodeData and QuerySavedInvoices.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Xml;
using DDIT.OnlineDeclare;
using EvmeBex;
using CaldaNia;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using Entities.YCSBEntities;
using Entities.EVBEVELEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.CEF;

namespace SeldaLix
{
    /// <summary>
    /// Holds per-instance state that matters for call order: keptThrough must be set by
    /// UpdateFpcodeData on the same instance before QuerySavedInvoices reads it, and Joined
    /// collects statements for that instance only. Apart from those two, calls share state only
    /// through files left under the application folder.
    /// </summary>
    public class InvoiceBizLogic
    {
        /// <summary>
        /// Read only for its ETaxInterface_URL, the address every ETaxPlatformInterface built by
        /// the method below is given.
        /// </summary>
        private readonly InterfaceClassLibrary _tInterfaceClassLibrary = new InterfaceClassLibrary();
        private string _path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Cache";
        /// <summary>
        /// Builds a new platform interface on every call, filled with the company identity held in
        /// SysInformation.SysInfo, so each ETax method in this class works on its own instance and
        /// its own login subscription. Nothing here catches exceptions; Fp_SelYETax and
        /// DownLoad_YSBTax make this call before their try blocks, so a construction failure
        /// reaches their callers.
        /// </summary>
        private ETaxPlatformInterface ETaxPlatformInterface()
        {
            var companyInfo = new DDIT.OnlineDeclare.Entities.ETAX.CompanyInfo();
            companyInfo.cpcode = SysInformation.SysInfo.Cpcode;
            companyInfo.nsrdj = SysInformation.SysInfo.Nsrdj_no;
            companyInfo.shxy_no = SysInformation.SysInfo.Shxy_no;
            companyInfo.cpname = SysInformation.SysInfo.Cpname;
            companyInfo.uuid = SysInformation.SysInfo.uuid;
            companyInfo.sfzddl = "";
            // The fourth argument is true only when CurrentSBVersionType equals the 个税 member of
            // DeclareSystemType; for every other declare system type it is false.
            ETaxPlatformInterface tETaxPlatformInterface =
                new ETaxPlatformInterface(_tInterfaceClassLibrary.ETaxInterface_URL, companyInfo, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.个税
                        ? true
                        : false,"");
            // Hooks the interface's onGetLoginDic event to CEFManger.Instance.Login; because the
            // interface is new each time, one handler is attached per instance rather than piling
            // up on a shared object.
            tETaxPlatformInterface.onGetLoginDic += new ETaxPlatformInterface.GetLoginDic(CEFManger.Instance.Login);
            return tETaxPlatformInterface;
        }

        #region 获取XML实体字典
        /// <summary>
        /// 获取指定XML文件的节点实体
        /// </summary>
        /// <param name="entityName">节点名</param>
        /// <param name="languageName">语言名“Size”：中文 “SizeEn”：英文 “SizeLang”：德文</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            // Reads the same EntityField.xml under the application base directory that
            // GetEntityProperty reads; the file is loaded anew on each call, so changes to it are
            // seen by the next call.
            string entityXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"XmlFile\\EntityField.xml";
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(entityXmlPath);
            }
            catch
            {
                // A missing or malformed file yields null rather than an exception, so callers
                // must test for null; an empty dictionary instead means the file loaded but held
                // no matching columns.
                return null;
            }
            Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();
            //获取根节点
            try
            {
                XmlElement rootXmlElement = xmlDoc.DocumentElement;
                if (rootXmlElement != null)
                {
                    // The "//" prefix makes the search document-wide: every column child of any
                    // element named entityName is taken, wherever that element sits. For
                    // entityName "ZyfpPdf" the expression is //ZyfpPdf/column.
                    var compentityNodeList = rootXmlElement.SelectNodes("//" + entityName + "/column");//获取单据表头、明细表绑定列
                    if (compentityNodeList != null)
                        foreach (XmlElement compentityNode in compentityNodeList)
                        {
                            // Every XML attribute of the column becomes a string entry, so a
                            // column written with name, Binding and EDIT attributes yields a
                            // three-entry dictionary before the language text is added.
                            Dictionary<string, string> columnLanguageDictionary = compentityNode.Attributes.Cast<XmlAttribute>().ToDictionary(p => p.Name, p => p.Value);//把节点属性转成字典
                            // The language text lives in a child element named after languageName,
                            // not in an attribute; a column without such a child simply lacks that
                            // key. If the column also had an attribute with that same name, Add
                            // would throw and the catch below rethrows it.
                            if (compentityNode.SelectSingleNode(languageName) != null)
                            {//判断xml中节点是否存在“Language”节点
                                var compentitynameNode = compentityNode.SelectSingleNode(languageName);
                                if (compentitynameNode != null)
                                    columnLanguageDictionary.Add(languageName, compentitynameNode.InnerText);//把各列的名称添加到字典中
                            }
                            // Columns are keyed by their name attribute. A column without one
                            // makes the indexer return null and throws, and two columns with the
                            // same name make Add throw; both end in the wrapping exception below
                            // rather than in a partial result.
                            dictionary.Add(compentityNode.Attributes["name"].Value, columnLanguageDictionary);//把实体属性中节点的名称及属性字典添加到实体字典中
                        }
                }
            }
            catch (Exception e)
            {
                // The new exception carries the full text of the original, stack included, as its
                // message and keeps the original as InnerException, so callers see a plain
                // Exception whatever failed.
                throw new Exception(e.ToString(), e);
            }
            return dictionary;
        }
        #endregion
        #region 获取实体属性
        /// <summary>
        /// 获取指定节点实体的所有属性 xmlelement xml根节点名称
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty(string xmlelement)
        {
            // Nests three levels: entity element name, then that element's attributes plus one
            // extra entry under its own name, which holds the columns keyed by their name
            // attribute. GetEntityColums relies on that extra entry being the only value of
            // column-dictionary type.
            Dictionary<string, Dictionary<string, object>> entityAllAttributesDictionary = new Dictionary<string, Dictionary<string, object>>();
            string entityXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"XmlFile\\EntityField.xml";
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings set = new XmlReaderSettings();
            // Ignoring comments matters because the loops below declare their variables as
            // XmlElement, which makes foreach cast each child node; an XML comment among the
            // children would fail that cast. Whitespace nodes are already dropped because the
            // XmlDocument does not preserve whitespace by default.
            set.IgnoreComments = true;//这里设置忽略到注释
            XmlReader reader;
            try
            {
                reader = XmlReader.Create(entityXmlPath, set);
                xmlDoc.Load(reader);//加载Xml文件                   
            }
            catch
            {
                // As in LoadEntitiesDictionary, a file that cannot be opened or parsed gives null,
                // not an exception.
                return null;
            }
            try
            {
                // The indexer returns the first child element of the root whose name equals
                // xmlelement; if there is none the result is null, the foreach below throws, and
                // the catch turns that into the wrapped exception.
                XmlElement rootentityXeNode = xmlDoc.DocumentElement[xmlelement];
                // Each child of that section is one entity; all of its attributes are copied as
                // plain string values before its own column children are walked.
                foreach (XmlElement entityXeNode in rootentityXeNode.ChildNodes)
                {
                    Dictionary<string, object> entitynameXeNodeAttributesDictionary = new Dictionary<string, object>();//实体节点属性及值
                    foreach (XmlAttribute attribute in entityXeNode.Attributes)
                    {
                        entitynameXeNodeAttributesDictionary.Add(attribute.Name, attribute.Value);
                    }
                    Dictionary<string, Dictionary<string, string>> entitynameXeNodeChildNodeDictionary = new Dictionary<string, Dictionary<string, string>>();//存放实体属性中节点名称及其属性字典
                    foreach (XmlElement entitynameXeNodeChildXeNode in entityXeNode)
                    {
                        Dictionary<string, string> entitynameXeNodeChildNodeAttributes = new Dictionary<string, string>();//存放实体属性中节点的属性字典
                        foreach (XmlAttribute XeNodeAttribute in entitynameXeNodeChildXeNode.Attributes)
                        {
                            entitynameXeNodeChildNodeAttributes.Add(XeNodeAttribute.Name, XeNodeAttribute.Value);//获得实体属性中节点的属性
                        }
                        // A column may carry a child element named none; its text is stored under
                        // the key "none" beside the attributes, so an attribute also named none
                        // would make Add throw.
                        if (entitynameXeNodeChildXeNode.SelectSingleNode("none") != null)
                        {
                            entitynameXeNodeChildNodeAttributes.Add("none", entitynameXeNodeChildXeNode.SelectSingleNode("none").InnerText);//增加列为空提示
                        }
                        // The column's name attribute is required here: without it the indexer
                        // throws KeyNotFoundException, and a repeated name makes Add throw.
                        entitynameXeNodeChildNodeDictionary.Add(entitynameXeNodeChildNodeAttributes["name"], entitynameXeNodeChildNodeAttributes);
                    }
                    // Stores the column dictionary under the entity's own element name inside its
                    // attribute dictionary; an attribute of the entity sharing the element's name
                    // would collide here and throw.
                    entitynameXeNodeAttributesDictionary.Add(entityXeNode.Name, entitynameXeNodeChildNodeDictionary);//把实体属性中节点的名称及属性字典添加到实体字典中
                    // The outer key is the element name too, so two sibling entities with the same
                    // element name make Add throw.
                    entityAllAttributesDictionary.Add(entityXeNode.Name, entitynameXeNodeAttributesDictionary);//把实体属性中节点的名称及属性字典添加到实体字典中
                }
                return entityAllAttributesDictionary;
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString(), e);
            }
        }
        #endregion
        #region 获取实体对应的列字典
        /// <summary>
        /// 获取实体对应的列字典
        /// </summary>
        /// <param name="entityAttribute">实体属性字典</param>
        /// <param name="entityName">实体名</param>
        /// <param name="isFpFp">是否是进项 true 是进项 ，false 是销项</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName, bool isFpFp = true)
        {
            // Stays null when entityName is not a key, so callers receive null rather than an
            // empty dictionary for an unknown entity.
            Dictionary<string, Dictionary<string, string>> entityColumns = null;
            if (entityAttribute.ContainsKey(entityName))
            {
                // Walks every value of the entity's dictionary; attribute values are strings, so
                // only the entry GetEntityProperty added under the element's own name passes the
                // cast below and becomes the result.
                foreach (string entitycnAttributeKey in entityAttribute[entityName].Keys)
                {
                    var columns = entityAttribute[entityName][entitycnAttributeKey] as Dictionary<string, Dictionary<string, string>>;
                    if (columns != null)
                    {
                        // The returned dictionary is the same object held inside entityAttribute,
                        // so the EDIT, EditBinding, CheckBoxBinding and CellStyle values set below
                        // also change the caller's dictionary and stay there for later calls that
                        // pass it again.
                        entityColumns = columns;
                        // Both the list and the candidate are wrapped in pipes, so matching is by
                        // whole item: "BM" matches "|BM|" but not the "MXBM" inside "|MXBM|". The
                        // branch runs only when isFpFp is false.
                        if (("|ZyfpPdf|JhMX|").Contains("|" + entityName + "|") && isFpFp == false)
                        {
                            if (entityName == "ZyfpPdf")
                            {
                                foreach (string key in entityColumns.Keys)
                                {
                                    // Every column key except MXBM, BM, IS_FPDR, IS_NOT and PZID
                                    // gets EDIT set to "True"; for a key such as "AMOUNT" the
                                    // search for "|AMOUNT|" fails, the negation holds, and the
                                    // column becomes editable.
                                    if (!("|MXBM|BM|IS_FPDR|IS_NOT|PZID|").Contains("|" + key + "|"))
                                    {
                                        entityColumns[key]["EDIT"] = "True";
                                    }
                                    else if (key == "REMARK")
                                    {
                                        entityColumns[key]["EditBinding"] = "REMARK";
                                    }
                                }
                            }
                            else if (entityName == "JhMX")
                            {
                                foreach (string key in entityColumns.Keys)
                                {
                                    // For JhMX the same rule applies with a single excluded key,
                                    // JHMXEDIT1; every other column gets EDIT "True".
                                    if (!("|JHMXEDIT1|").Contains("|" + key + "|"))
                                    {
                                        entityColumns[key]["EDIT"] = "True";
                                    }
                                    else if (key == "SEC_MARK")
                                    {
                                        entityColumns[key]["EditBinding"] = "SEC_MARK";
                                    }
                                }
                            }
                        }
                        // Runs after the editing rule and regardless of isFpFp, so when
                        // IsSynchronizeExportInvoiceDate is on, the IS_OVER column ends up with
                        // EDIT "False" even if it was just set to "True".
                        if (GlobalSystemParam.IsSynchronizeExportInvoiceDate && entityName == "JhMX")
                        {
                            // Each column dictionary must hold a Binding entry for this lookup;
                            // only the first column bound to IS_OVER is changed, any later ones
                            // keep their settings.
                            var columnList = entityColumns.Values.Where(p => p["Binding"].Equals("IS_OVER"));
                            if (columnList != null && columnList.Any())
                            {
                                columnList.First()["EDIT"] = "False";
                                columnList.First()["CheckBoxBinding"] = "False";
                                columnList.First()["CellStyle"] = "CenterBoxBackAndForeColorCellStyle";
                            }
                        }
                    }
                }
            }
            return entityColumns;
        }
        #endregion
        #region 插入一条记录
        public int InsertMachineData(Dictionary<string, object> dicInsertSQL, string tabName)
        {
            // Wraps a single DataOperate.Insert call; the count returned is exactly what Insert
            // returns for this table and column-to-value dictionary.
            int result = 0;
            DataOperate db = new DataOperate();
            result += db.Insert(tabName, dicInsertSQL);
            return result;
        }
        #endregion
        #region 根据指定列查询DataTable并返回
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {

            // An empty list leaves designateTable untouched and returns it as given.
            if (list.Count > 0)
            {
                // Properties are read from the runtime type of the first item and reused for every
                // row, so the list is expected to hold items of that one type.
                PropertyInfo[] propertyInfo = list[0].GetType().GetProperties();

                for (int i = 0; i < list.Count; i++)
                {
                    DataRow designateRow = designateTable.NewRow();
                    foreach (PropertyInfo p in propertyInfo)
                    {
                        // Only properties whose names match a column of designateTable are copied;
                        // extra properties are skipped and columns with no matching property keep
                        // their default value in the new row.
                        if (designateTable.Columns.Contains(p.Name))
                        {
                            // Matches DateTime and also Nullable<DateTime>, whose full name
                            // contains "DateTime". A null nullable value passes through
                            // Convert.ToDateTime as DateTime.MinValue, which falls under the
                            // threshold below and becomes an empty string.
                            if (p.PropertyType.Name == "DateTime" || p.PropertyType.FullName.Contains("DateTime"))
                            {
                                var dateValue = Convert.ToDateTime(p.GetValue(list[i], null));
                                // Any date at or below the threshold parsed from this literal,
                                // including DateTime.MinValue from an unset field, is written as
                                // an empty string instead of a date.
                                if (dateValue <= Convert.ToDateTime("1900-1-1"))
                                {
                                    designateRow[p.Name] = "";
                                }
                                else
                                {
                                    // Other dates are written as text with seven fractional second
                                    // digits, the full tick precision of DateTime, in
                                    // year-month-day hour:minute:second order.
                                    designateRow[p.Name] = dateValue.ToString("yyyy-MM-dd HH:mm:ss.fffffff");
                                }
                            }
                            else
                            {
                                var propertyValue = p.GetValue(list[i], null);
                                designateRow[p.Name] = propertyValue;
                            }
                        }
                    }
                    // Rows are appended to the table that was passed in and that same instance is
                    // returned, so any rows it already held stay ahead of the new ones.
                    designateTable.Rows.Add(designateRow);
                }
            }
            return designateTable;
        }
        #endregion 根据指定列查询DataTable并返回
        #region 判断当期识别码是否相符
        public bool ChkCpcodeAccordance(string cpcodeOld)
        {
            // Reads the stored system information and takes the Cpcode of the first row of the
            // first table; the data set must hold at least one row, otherwise the indexers throw.
            DataSet dataSet = new InvoiceDataLogic().QuertSysinfo("", "");
            string cpcode = dataSet.Tables[0].Rows[0]["Cpcode"].ToString();
            // string.Equals compares ordinally and case-sensitively, so codes that differ only in
            // letter case or trailing spaces count as different.
            if (cpcode.Equals(cpcodeOld))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region 发票查询
        /// <summary>
        /// 发票查询
        /// </summary>
        /// <param name="fkCPCODE"></param>
        /// <param name="fk_kp_date_b"></param>
        /// <param name="fk_kp_date_e"></param>
        /// <returns></returns>
        public object[] Fp_Query(string fkCPCODE, string fk_kp_date_b, string fk_kp_date_e)
        {
            // Slot 0 holds a success flag and slot 1 a message; the defaults mean success with no
            // message, and only the ETax branch can change them.
            object[] results = new object[2];
            results[0] = true;
            results[1] = "";
            if (GlobalSystemParam.IsETaxDeclare)
            {
                var etaxPlatformInterface = ETaxPlatformInterface();
                // RZFP_UP is given the date range alone; fkCPCODE is not sent on this channel. The
                // result is cast to ETaxResultEntity with nothing catching here, so a different
                // type throws InvalidCastException to the caller.
                var resultEntity = (DDIT.OnlineDeclare.Entities.ETAX.ETaxResultEntity)etaxPlatformInterface.RZFP_UP(fk_kp_date_b, fk_kp_date_e);
                // Any CODE other than "900" is treated as failure, and its message comes from
                // GetEtaMsg built from CODE and MSG.
                if (resultEntity.CODE != "900")
                {
                    results[0] = false;
                    results[1] = CommonFunctions.GetEtaMsg(resultEntity.CODE, resultEntity.MSG);
                }
                return results;
            }
            string cpcode = GlobalSystemParam.Cpcode;
            // The other channel only sends the upload through the four-argument ResponseInfo
            // overload, whose response is discarded; the method then reports success, and the
            // outcome has to be read afterwards through Fp_Sel.
            ResponseInfo(cpcode, fkCPCODE, fk_kp_date_b, fk_kp_date_e);
            return results;
        }
        /// <summary>
        /// 发票查询状态
        /// </summary>
        /// <param name="fkCPCODE"></param>
        /// <returns></returns>
        public Dictionary<string, string> Fp_Sel(string fkCPCODE)
        {
            // Picks the status channel from the same IsETaxDeclare flag that Fp_Query and
            // DownLoad_YSB use, so a request and its status check reach the same service as long
            // as the flag is unchanged between calls.
            if (GlobalSystemParam.IsETaxDeclare)
            {
                return Fp_SelYETax();
            }
            return Fp_SelY(fkCPCODE);
        }

        /// <summary>
        /// 发票查询状态
        /// </summary>
        /// <param name="fkCPCODE"></param>
        /// <returns></returns>
        public Dictionary<string, string> Fp_SelY(string fkCPCODE)
        {
            // Returns at most one entry: either the status key and its message, or "ERROR" with a
            // message. An empty dictionary means the service answered with the success code but an
            // empty TABLE.
            JObject response = null;
            var result = new Dictionary<string, string>();
            try
            {
                string cpcode = GlobalSystemParam.Cpcode;
                response = ResponseInfo(cpcode, fkCPCODE);

                if (response != null)
                {
                    // The service nests JSON inside strings: YCSB_MSG is re-parsed into an object,
                    // from which MSG_INFO and RTN_DATA are parsed again. A missing key gives null,
                    // whose ToString throws and lands in the catch below.
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response2["RTN_STATUS"]).ToString());
                    // Only the exact code "S00000001" counts as success; any other RTN_CODE goes
                    // to the error branch.
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        JObject response3 = JObject.Parse((response1["RTN_DATA"]).ToString());
                        JArray arry = JArray.Parse((response3["TABLE"]).ToString());
                        if (arry.Count > 0)
                        {
                            response1 = JObject.Parse((arry[0]).ToString());
                            // Only the first TABLE row is used: its YCSB_CJ becomes the key and
                            // RESULT the value. A first row with YCSB_CJ "3" yields the key "3",
                            // the value DownLoad_YSBY waits for before downloading.
                            result.Add((response1["YCSB_CJ"]).ToString(), (response1["RESULT"]).ToString());
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("Fp_Sel异常：" + rtnStatusInfo.RTN_MSG);
                        // Messages containing either YcsbError1 or YcsbError2 map to the fixed
                        // YcsbNoMoreServer text; any other message is stripped of <ERROR> and
                        // </ERROR> and prefixed with YcsbServerErr, so "<ERROR>x</ERROR>" becomes
                        // YcsbServerErr + "x".
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    // A null response is reported with the generic YcsbError text, the same text
                    // the catch uses for parse failures.
                    result.Add("ERROR", GlobalSystemParam.YcsbError);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and turned into an "ERROR" entry, so callers get a
                // dictionary rather than an exception for malformed or missing response fields.
                CommonFunctions.WriteExceptionLog(ex, "获取下载发票查询状态时出错！");
                result.Add("ERROR", GlobalSystemParam.YcsbError);
            }
            return result;
        }
        /// <summary>
        /// 发票查询状态
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> Fp_SelYETax()
        {
            // Built before the try, so a failure while constructing the interface propagates to
            // the caller instead of becoming an "ERROR" entry.
            var etaxPlatformInterface = ETaxPlatformInterface();
            var result = new Dictionary<string, string>();
            try
            {
                var response = etaxPlatformInterface.RZFP_SEL();
                if (response != null)
                {
                    // On the ETax channel success is CODE "900"; FpSel then supplies the key
                    // (flag) and message (msg), both trimmed, so a flag of " 3 " still matches the
                    // "3" test in DownLoad_YSBTax. A success without FpSel returns an empty
                    // dictionary.
                    if ("900".Equals(response.CODE))
                    {
                        if (response.FpSel != null)
                        {
                            result.Add(response.FpSel.flag.Trim(), response.FpSel.msg.Trim());
                        }
                    }
                    else
                    {
                        result["ERROR"] = CommonFunctions.GetEtaMsg(response.CODE, response.MSG);
                    }
                }
                else
                {
                    result.Add("ERROR", GlobalSystemParam.YcsbError);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取下载发票查询状态时出错！");
                result.Add("ERROR", GlobalSystemParam.YcsbError);
            }
            return result;
        }

        #endregion
        #region 发票下载
        /// <summary>
        /// 发票下载
        /// </summary>
        /// <param name="fkCPCODE"></param>
        /// <param name="_sDateText"></param>
        /// <param name="_eDateText"></param>
        /// <param name="fkxx"></param>
        /// <param name="zt"></param>
        public string DownLoad_YSB(string fkCPCODE, string _sDateText, string _eDateText, out string fkxx, out string zt)
        {
            // The date range is passed only to the ETax download, which uses it to name the saved
            // file; the other channel identifies the package by fkCPCODE alone.
            return GlobalSystemParam.IsETaxDeclare
                ? DownLoad_YSBTax(fkCPCODE, _sDateText, _eDateText, out fkxx, out zt)
                : DownLoad_YSBY(fkCPCODE, out fkxx, out zt);
        }

        public string DownLoad_YSBY(string fkCPCODE, out string fkxx, out string zt)
        {
            // Returns the path of the saved zip, or null with fkxx holding a message and zt a
            // status or "ERROR". Both out values start empty, so a null return with both still
            // empty means the status read gave no entry at all.
            string fkxxstr = string.Empty;
            string fileName = string.Empty;
            string cpcode = GlobalSystemParam.Cpcode;
            fkxx = string.Empty;
            zt = string.Empty;
            JObject response = null;
            try
            {
                // Goes through Fp_Sel, which checks IsETaxDeclare again; on this path the flag is
                // off, so the status comes from Fp_SelY.
                Dictionary<string, string> result = Fp_Sel(fkCPCODE);
                // Only the status key "3" leads to a download request; any other first key,
                // "ERROR" included, is handed back as zt with its message in fkxx.
                if (result != null && result.Count > 0 && result.First().Key == "3")
                {
                    response = ResponseInfoDown(cpcode, fkCPCODE);
                }
                else
                {
                    if (result == null || result.Count <= 0)
                    {
                        return null;
                    }
                    fkxx = result.First().Value;
                    zt = result.First().Key;
                    return null;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票时出错！");
                fkxx = GlobalSystemParam.YcsbError;
                zt = "ERROR";
                return null;
            }
            string message = string.Empty;
            // A null download response is reported like a failed status read: generic YcsbError
            // text with zt "ERROR".
            if (response == null)
            {
                fkxx = GlobalSystemParam.YcsbError;
                zt = "ERROR";
                return null;
            }
            // From here on parsing is outside the try, so a response missing YCSB_MSG, MSG_INFO,
            // RTN_STATUS or RTN_DATA throws to the caller instead of being reported through fkxx
            // and zt.
            JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
            JObject response2 = JObject.Parse((response1["MSG_INFO"]).ToString());
            Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response2["RTN_STATUS"]).ToString());
            if ((rtnStatusInfo.RTN_CODE == "S00000001"))
            {
                JObject response3 = JObject.Parse((response1["RTN_DATA"]).ToString());
                JArray arry = JArray.Parse((response3["TABLE"]).ToString());
                if (arry.Count > 0)
                {
                    response1 = JObject.Parse((arry[0]).ToString());
                    // FKXX is taken only when FILENAME is non-empty; with an empty FILENAME or an
                    // empty TABLE, fkxxstr stays empty and the method reports YcsbNoMoreServer.
                    if ((response1["FILENAME"]).ToString().Length > 0)
                    {
                        fileName = (response1["FILENAME"]).ToString();
                        fkxxstr = (response1["FKXX"]).ToString();
                    }
                }
                if (!string.IsNullOrEmpty(fkxxstr))
                {
                    // The Base64 text from FKXX is written by DownLoadFK under FILENAME with
                    // ".xml" replaced by ".zip"; its returned path, or an empty string on a save
                    // failure, becomes this method's result.
                    return DownLoadFK(fkxxstr, fileName);
                }
                fkxx = GlobalSystemParam.YcsbNoMoreServer;
                zt = "ERROR";
                return null;
            }
            CommonFunctions.WriterTestLog("DownLoad_YSB异常：" + rtnStatusInfo.RTN_MSG);
            // Error messages are mapped as in Fp_SelY, so the status and download steps show the
            // same texts for the same service message.
            if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
            {
                fkxx = GlobalSystemParam.YcsbNoMoreServer;
            }
            else
            {
                message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                message = message.Replace("</ERROR>", "");
                fkxx = GlobalSystemParam.YcsbServerErr + message;
            }
            zt = "ERROR";
            return null;
        }

        /// <summary>
        /// Same flow as DownLoad_YSBY over the ETax interface: status from Fp_SelYETax, download
        /// only for key "3", CODE "900" required, and the bytes from fileContent saved through
        /// DownLoadFK.
        /// </summary>
        public string DownLoad_YSBTax(string fkCPCODE, string sbYmQ, string sbYmZ, out string fkxx, out string zt)
        {
            string fkxxstr = string.Empty;
            string fileName = string.Empty;
            string cpcode = GlobalSystemParam.Cpcode;
            fkxx = string.Empty;
            zt = string.Empty;
            // Created before the try, so a construction failure reaches the caller rather than
            // fkxx and zt.
            var etaxPlatformInterface = ETaxPlatformInterface();
            DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity resultEntity = null;
            try
            {
                Dictionary<string, string> result = Fp_SelYETax();
                if (result != null && result.Count > 0 && result.First().Key == "3")
                {
                    // The cast to ETaxFkResultEntity is inside the try, so a different result type
                    // is logged and reported as YcsbError with zt "ERROR".
                    resultEntity = (DDIT.OnlineDeclare.Entities.ETAX.ETaxFkResultEntity)etaxPlatformInterface.RZFP_DOWN();
                }
                else
                {
                    if (result == null || result.Count <= 0)
                    {
                        return null;
                    }
                    fkxx = result.First().Value;
                    zt = result.First().Key;
                    return null;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票时出错！");
                fkxx = GlobalSystemParam.YcsbError;
                zt = "ERROR";
                return null;
            }
            if (resultEntity == null)
            {
                fkxx = GlobalSystemParam.YcsbError;
                zt = "ERROR";
                return null;
            }
            if (resultEntity.CODE != "900")
            {
                fkxx = CommonFunctions.GetEtaMsg(resultEntity.CODE, resultEntity.MSG);
                zt = "ERROR";
                return null;
            }
            // The name joins the company code and the two period texts with underscores: cpcode
            // "C1" with "A" and "B" gives "C1_A_B". It holds no ".xml", so DownLoadFK keeps it
            // unchanged and the file gets no .zip extension.
            fileName = string.Format("{0}_{1}_{2}", cpcode, sbYmQ, sbYmZ);
            // The bytes are turned into Base64 only because DownLoadFK expects Base64 text and
            // turns it back; an empty byte array gives an empty string and is reported as
            // YcsbError.
            fkxxstr = Convert.ToBase64String(resultEntity.fileContent);
            if (string.IsNullOrEmpty(fkxxstr))
            {
                fkxx = GlobalSystemParam.YcsbError;
                zt = "ERROR";
                return null;
            }
            return DownLoadFK(fkxxstr, fileName);
        }
        /// <summary>
        /// 数电_全量发票获取 (written for the build, 012 InvoiceDZDownloadViewModel calls it): the package the service
        /// returned (its Base64 content and check code) saved as DownLoadFK saves one; the saved path, or "".
        /// </summary>
        public string DownLoad_FPHQ_ALL(string content, string checkCode)
        {
            // The ".xml" suffix is what DownLoadFK replaces with ".zip", so a check code "K1" is
            // saved as DownFiles\K1.zip.
            return DownLoadFK(content, checkCode + ".xml");
        }
        /// <summary>
        /// 下载 新版
        /// </summary>
        /// <param name="fkxxstr"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string DownLoadFK(string fkxxstr, string filename)
        {
            //文件保存的路径
            string cachePath = AppDomain.CurrentDomain.BaseDirectory + "DownFiles";
            // Deletes the whole DownFiles folder with its contents, so only the package saved by
            // this call remains there. The deletion sits before the try, so an IO failure here
            // propagates to the caller instead of giving an empty string.
            if (Directory.Exists(cachePath))
            {
                Directory.Delete(cachePath, true);
            }
            System.Threading.Thread.Sleep(500);
            //确认文件路径 
            string svrName = AppDomain.CurrentDomain.BaseDirectory + @"DownFiles\" + filename.Replace(".xml", ".zip");
            try
            {
                // Text that is not valid Base64 raises FormatException, which the catch logs and
                // turns into an empty string; callers treat an empty result as no file.
                byte[] bytes = Convert.FromBase64String(fkxxstr);
                if (bytes != null)
                {
                    if (!Directory.Exists(cachePath))
                    {
                        //创建文件夹
                        Directory.CreateDirectory(cachePath);
                    }
                    //保存文件到指定目录
                    using (MemoryStream input = new MemoryStream(bytes))
                    {
                        // OpenOrCreate does not truncate, but the folder was removed above, so the
                        // file is new and holds only these bytes.
                        using (FileStream output = new FileStream(svrName, FileMode.OpenOrCreate))
                        {
                            input.WriteTo(output);
                        }
                    }
                }
                // Returns the full path of the written file; the next DownLoadFK call deletes it
                // together with the folder.
                return svrName;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存发票时出错！");
                return string.Empty;
            }
        }
        /// <summary>
        /// 压缩文件夹
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strZip"></param>
        /// <param name="type"></param>
        public void ZipFile(string strFile, string strZip, bool type = false)
        {
            // Delegates to a new FolderZip for each call; strFile, strZip and type are passed
            // through unchanged.
            FolderZip folderZip = new FolderZip();
            folderZip.ZipFileDir(strFile, strZip, type);
        }
        /// <summary>
        /// 请求获得返回信息
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="fkCPCODE"></param>
        /// <returns></returns>
        private JObject ResponseInfo(string cpcode, string fkCPCODE)
        {
            // The query carries two codes, the company's own in CPCODE and fkCPCODE in FK_CPCODE;
            // Fp_SelY reads the JSON this returns.
            RZFPQueryExpand qexpnad = new RZFPQueryExpand { CPCODE = cpcode, FK_CPCODE = fkCPCODE };
            JObject response = YCSBWebService.Instance.RZFP_SEL(qexpnad);
            return response;
        }
        /// <summary>
        /// 请求上报发票数据
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="fkCPCODE"></param>
        /// <param name="sDateText"></param>
        /// <param name="eDateText"></param>
        private void ResponseInfo(string cpcode, string fkCPCODE, string sDateText, string eDateText)
        {
            // Same two codes plus the date range; the service response is not read here, so
            // Fp_Query learns nothing about the upload and its outcome must be read later through
            // Fp_Sel.
            RZFPUploadExpand uexpnad = new RZFPUploadExpand();
            uexpnad.CPCODE = cpcode;
            uexpnad.FK_CPCODE = fkCPCODE;
            uexpnad.FK_KP_DATE_B = sDateText;
            uexpnad.FK_KP_DATE_E = eDateText;
            YCSBWebService.Instance.RZFP_UP(uexpnad);
        }
        /// <summary>
        /// 请求返回信息
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="fkCPCODE"></param>
        /// <returns></returns>
        private JObject ResponseInfoDown(string cpcode, string fkCPCODE)
        {
            // Same request shape as the status query, sent to RZFP_DOWN instead; DownLoad_YSBY
            // calls it only after the status key is "3".
            RZFPQueryExpand qexpnad = new RZFPQueryExpand { CPCODE = cpcode, FK_CPCODE = fkCPCODE };
            JObject response = YCSBWebService.Instance.RZFP_DOWN(qexpnad);
            return response;
        }
        /// <summary>
        /// 数电_请求上报发票数据
        /// </summary>
        /// <param name="Cpcode"></param>
        /// <param name="start_date"></param>
        /// <param name="end_date"></param>
        /// <param name="uuid"></param>
        public void XFSFP_UP(string Cpcode, string start_date, string end_date, out string uuid)
        {
            try
            {
                // uuid is set empty first so that every path, the catch included, leaves it
                // assigned; a real id or the fixed text "查询无上传数据！" may replace it. Callers can
                // tell a failure from an id only by comparing with that text.
                uuid = "";
                ZYSPUploadExpand expand = new ZYSPUploadExpand();
                expand.CPCODE = "";
                expand.START_TFRQ = start_date;
                expand.END_TFRQ = end_date;
                JObject response = YCSBWebService.Instance.ZYSP_UP(expand);
                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    // RTN_DATA is parsed before the status is read, so a response without RTN_DATA
                    // throws even when it only carries an error, and the catch then returns the
                    // fixed text.
                    JObject response4 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response2 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response2["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response4["TABLE"] != null)
                        {
                            JArray arry = JArray.Parse((response4["TABLE"]).ToString());
                            if (arry.Count > 0)
                            {
                                JObject job2 = JObject.Parse((arry[0]).ToString());
                                // The id comes from the first TABLE row's UUID; a success code
                                // with no TABLE or an empty one leaves uuid empty.
                                uuid = job2["UUID"].ToString();
                            }
                        }
                    }
                    else
                    {
                        string erro = rtnStatusInfo.RTN_MSG;
                        // A message reporting that the request already exists still yields an id:
                        // it is split on the full-width colon and "uuid: " removed from the second
                        // part. "ERR_CODE已存在：uuid: U1" splits into "ERR_CODE已存在" and "uuid: U1",
                        // giving "U1"; any further parts are dropped.
                        if (erro.Contains("ERR_CODE已存在") && erro.Contains("uuid"))
                        {
                            string[] message = erro.Split(new char[] { '：' });
                            if (message.Length > 1)
                            {
                                uuid = message[1].Replace(@"uuid: ", "");
                            }
                            else
                            {
                                uuid = "查询无上传数据！";
                            }
                        }
                        else
                        {
                            uuid = "查询无上传数据！";
                        }
                        // Logged after uuid is chosen, so the log shows the raw service message
                        // whichever id or text was picked.
                        CommonFunctions.WriterTestLog("DownFp_Query异常：" + rtnStatusInfo.RTN_MSG);
                    }
                }
                else
                {
                    uuid = "查询无上传数据！";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调用上传数据时出错！");
                uuid = "查询无上传数据！";
            }
        }
        /// <summary>
        /// 数电_发票查询
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public Dictionary<string, string> XFSFP_CX(string uuid)
        {
            // Can return several entries at once: the first TABLE row's YCSB_CJ mapped to its
            // RESULT, plus "TABLE" holding the whole TABLE array as JSON text for the caller to
            // read further.
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                ZYSPQueryExpand expand = new ZYSPQueryExpand();
                expand.CPCODE = GlobalSystemParam.Cpcode;
                expand.UUID = uuid;
                JObject response = YCSBWebService.Instance.ZYSP_SEL(expand);

                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response3 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response3["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response2["TABLE"] != null)
                        {
                            JArray arry = JArray.Parse((response2["TABLE"]).ToString());
                            if (arry.Count > 0)
                            {
                                JObject job2 = JObject.Parse((arry[0]).ToString());
                                // Keys are set with the indexer, so a YCSB_CJ value equal to
                                // "TABLE" is overwritten by the full table text stored next.
                                result[job2["YCSB_CJ"].ToString()] = job2["RESULT"].ToString();

                            }
                            // Stored even when the array is empty, so "TABLE" holding "[]" with no
                            // status key means no rows.
                            result["TABLE"] = response2["TABLE"].ToString();
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("XFSFP_CX异常：" + rtnStatusInfo.RTN_MSG);
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    // Unlike Fp_SelY, a null response here maps to YcsbNoMoreServer rather than
                    // YcsbError; XFSFP_XZ, FpExistQuery and the DZDZ query and download methods do
                    // the same.
                    result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票查询状态时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }
        /// <summary>
        /// 数电_发票下载
        /// </summary>
        /// <param name="uuid"></param>
        public Dictionary<string, string> XFSFP_XZ(string uuid)
        {
            // Returns "XZ_TABLE" with the TABLE array as JSON text on success, "ERROR" on failure,
            // or nothing when a successful response has no TABLE.
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                ZYSPQueryExpand expand = new ZYSPQueryExpand();
                expand.CPCODE = GlobalSystemParam.Cpcode;
                expand.UUID = uuid;
                JObject response = YCSBWebService.Instance.ZYSP_DOWN(expand);

                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response3 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response3["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response2["TABLE"] != null)
                        {
                            result["XZ_TABLE"] = response2["TABLE"].ToString();
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("XFSFP_XZ异常：" + rtnStatusInfo.RTN_MSG);
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票查询状态时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }
        /// <summary>
        /// 数电_发票下载 (written for the build, 012 InvoiceDownloadViewModel calls it): the package of a ready request
        /// (its id and time from XFSFP_XZ) fetched from the key service and saved as DownLoadFK saves one; "" when none came.
        /// </summary>
        public string DownLoad(string id, string time)
        {
            try
            {
                // Uses the same ZYSP_DOWN request as XFSFP_XZ but reads the FILE field of RTN_DATA
                // instead of TABLE; the status block is not consulted, so only the presence of
                // FILE decides whether anything is saved.
                ZYSPQueryExpand expand = new ZYSPQueryExpand();
                expand.CPCODE = GlobalSystemParam.Cpcode;
                expand.UUID = id;
                JObject response = YCSBWebService.Instance.ZYSP_DOWN(expand);
                if (response == null)
                {
                    return string.Empty;
                }
                JObject message = JObject.Parse((response["YCSB_MSG"]).ToString());
                JObject data = JObject.Parse((message["RTN_DATA"]).ToString());
                // FILE is taken as Base64 text and saved under id and time joined by an
                // underscore: id "A" and time "T" become DownFiles\A_T.zip.
                return data["FILE"] == null ? string.Empty : DownLoadFK(data["FILE"].ToString(), id + "_" + time + ".xml");
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票时出错！");
                return string.Empty;
            }
        }
        /// <summary>
        /// 电子发票 读取销方推送数据
        /// </summary>
        /// <param name="path"></param>
        /// <param name="selectZyfp"></param>
        /// <returns></returns>
        public List<InvoiceItem> xfsDzXmlToList(string path, List<string> selectZyfp = null)
        {
            // Ensures Cache exists under the application folder; the finally block removes it
            // again, so files decoded by one call are normally gone afterwards, along with any
            // Cache\DownFiles written by SaveDownFiles.
            string cache = Create_folder(AppDomain.CurrentDomain.BaseDirectory, "Cache", true);
            try
            {
                List<string> listFileName = new List<string>();
                if (Directory.Exists(cache))
                {
                    int result = -1;
                    // Copies the package into Cache and decodes it there; the returned names are
                    // then opened below as files inside Cache.
                    listFileName = Fk_Decry_zip(path, cache, ref result);
                    if (result != 0)
                    {
                        return null;
                    }
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the files are not
                // fetched while loading.
                doc.XmlResolver = null;
                string xmlns = "http://www.chinatax.gov.cn/eis/model/";
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
                // The ns2 prefix is bound to the namespace only for XPath, so SelectSingleNode
                // below finds REQUEST_INVOICE in that namespace whatever prefix the file itself
                // uses.
                xmlnsManager.AddNamespace("ns2", xmlns);
                // ReturnFpzxlist.xml must be among the decoded names, otherwise the call returns
                // null; when it is present, every listed file is parsed, not only that one.
                if (listFileName == null || !listFileName.Contains("ReturnFpzxlist.xml"))
                {
                    return null;
                }
                List<InvoiceItem> zyList = new List<InvoiceItem>();
                // Existing (inv_no, jkshm) pairs are read once before parsing, so two identical
                // invoices within this package are both kept; only rows already in xfsfp_dz are
                // filtered out.
                var TableCompare = new InvoiceDataLogic().QueryData<InvoiceItem>("SELECT inv_no,jkshm FROM xfsfp_dz", "");
                foreach (var fileName in listFileName)
                {
                    try
                    {
                        // A file that fails to parse is read again through SolveXml, whose
                        // returned text LoadXml parses; if that also fails, the outer catch logs
                        // and returns null for the whole package.
                        doc.Load(cache + @"\" + fileName);
                    }
                    catch (XmlException)
                    {
                        //为解析的特殊符号转码
                        var xmlmsg = CommonFunctions.SolveXml(cache + @"\" + fileName);
                        doc.LoadXml(xmlmsg);
                    }
                    // The same XmlDocument is reused for each file; Load replaces its content, so
                    // each lookup sees only the current file.
                    var result = doc.SelectSingleNode("ns2:REQUEST_INVOICE",xmlnsManager);
                    if (result != null)
                    {
                        foreach (XmlNode r in result.ChildNodes)
                        {
                            string jkshm = string.Empty;
                            string invNo = string.Empty;
                            // The element indexer matches by qualified name, so here the children
                            // must appear without a prefix, fphm rather than ns2:fphm; DzXmlToList
                            // instead looks up names that literally carry ns2.
                            var InvoiceNumberNode = r["fphm"];
                            if (InvoiceNumberNode != null)
                            {
                                // fphm goes into jkshm and xfsbh into inv_no; that pair is the key
                                // checked against xfsfp_dz, and an item lacking either element is
                                // skipped.
                                jkshm = InvoiceNumberNode.InnerText;
                                var taxpayerIdentificationNumberNode = r["xfsbh"];
                                if (taxpayerIdentificationNumberNode != null)
                                {
                                    invNo = taxpayerIdentificationNumberNode.InnerText;
                                    //过滤已存在的数据
                                    if (TableCompare == null || TableCompare.Count(p => p.inv_no == invNo && p.jkshm == jkshm) <= 0)
                                    {
                                        InvoiceItem model = new InvoiceItem();
                                        // Each new item gets a fresh id in the "B" format, a GUID
                                        // wrapped in braces.
                                        model.xfsfp_ID = System.Guid.NewGuid().ToString("B");
                                        model.inv_no = invNo;
                                        model.jkshm = jkshm;
                                        var invoiceDateNode = r["kprq"];
                                        if (invoiceDateNode != null)
                                            model.tfrq = CommonFunctions.ToDateTime(invoiceDateNode.InnerText);
                                        var SalesTaxpayerIdentificationNode = r["xfswsbh"];
                                        if (SalesTaxpayerIdentificationNode != null)
                                            model.xfswsbh = SalesTaxpayerIdentificationNode.InnerText;
                                        var PurchasertaxpayerIdentificationNode = r["gfswsbh"];
                                        if (PurchasertaxpayerIdentificationNode != null)
                                            model.gfswsbh = PurchasertaxpayerIdentificationNode.InnerText;
                                        var VenodorItemNoNode = r["gfsbh"];
                                        if (VenodorItemNoNode != null)
                                            model.gfsCpcode = VenodorItemNoNode.InnerText;
                                        var QuantityNode = r["spsl"];
                                        if (QuantityNode != null)
                                            model.qnt = CommonFunctions.ToDecimal(QuantityNode.InnerText);
                                        // The unit is always the fixed text "张", whatever the file
                                        // holds.
                                        model.dw = "张";
                                        var UnitPriceNode = r["je"];
                                        if (UnitPriceNode != null)
                                            model.dj = CommonFunctions.ToDecimal(UnitPriceNode.InnerText);
                                        var TotalAmountNode = r["je"];
                                        if (TotalAmountNode != null)
                                            model.je = CommonFunctions.ToDecimal(TotalAmountNode.InnerText);
                                        var FSLNode = r["fdsl"];
                                        if (FSLNode != null)
                                            model.fdsl = CommonFunctions.ToDecimal(FSLNode.InnerText);
                                        var SENode = r["se"];
                                        if (SENode != null)
                                            model.se = CommonFunctions.ToDecimal(SENode.InnerText);

                                        zyList.Add(model);
                                    }
                                }
                            }
                        }
                    }
                }
                // An empty list means the package parsed but held no new invoices; null means a
                // failure or a missing ReturnFpzxlist.xml.
                return zyList;
            }
            catch (Exception er)
            {
                CommonFunctions.WriteExceptionLog(er, "解析xml服务器类【DzXmlToList】下载出错！");
                return null;
            }
            finally
            {
                // Runs after the return value is set, so deleting Cache cannot change the list
                // returned; a failed delete is ignored and leaves the folder, which the next call
                // reuses.
                string dir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Cache");
                if (Directory.Exists(dir))
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }
        #endregion
        #region 查询发票是否存在
        /// <summary>
        /// 发票是否存在
        /// </summary>
        /// <param name="list">发票list</param>
        /// <returns></returns>
        public Dictionary<string, string> FpExistQuery(List<string> list)
        {
            // Sends all numbers as one group with XH "0"; the reply's TABLE comes back as JSON
            // text under "TABLE", otherwise an "ERROR" entry.
            FpExistExpand fpExistExpand = new FpExistExpand();
            var listFp = new List<FpExist>();
            var listZyfpNo = new List<Entities.YCSBEntities.ZyfpNo>();
            // This conversion runs before the try, so a null list throws to the caller rather than
            // producing an "ERROR" entry.
            list.ForEach(p => listZyfpNo.Add(new Entities.YCSBEntities.ZyfpNo { ZYFP_NO = p }));
            listFp.Add(new FpExist { XH = "0", ZYFP_NOS = listZyfpNo });
            fpExistExpand.TABLE = listFp;
            var result = new Dictionary<string, string>();
            try
            {
                JObject response = YCSBWebService.Instance.FP_Exist_Query(fpExistExpand);
                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response3 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response3["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response2["TABLE"] != null)
                        {
                            result["TABLE"] = response2["TABLE"].ToString();
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("FP_Exist_Query异常：" + rtnStatusInfo.RTN_MSG);
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "发票是否存在接口查询时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }

        public Dictionary<string, object> FpExistQueryETax(List<string> list)
        {
            // Returns "TABLE" holding a List<VatInvoice> or "ERROR" with a message, never both:
            // the first failed batch stops the loop and suppresses "TABLE".
            var result = new Dictionary<string, object>();
            try
            {
                var etaxPlatformInterface = ETaxPlatformInterface();
                var listFp = new List<Entities.InvoiceEntities.VatInvoice>();
                var tempList = new List<string>();
                var fpStr = string.Empty;
                // Joins the numbers with commas in batches of ETaxDetectMaxCount. With a count of
                // 3 and five numbers a to e, index 2 closes "a,b,c", the leftover "d,e," is closed
                // after the loop, and two requests are sent.
                for (int i = 0; i < list.Count; i++)
                {
                    fpStr = fpStr + list[i] + ",";
                    if (!i.Equals(0) && (i + 1) % GlobalSystemParam.ETaxDetectMaxCount == 0)
                    {
                        // The trailing comma is cut from the end of the joined list before the batch
                        // is stored.
                        tempList.Add(fpStr.Remove(fpStr.Length - 1, 1));
                        fpStr = string.Empty;
                    }
                }
                // An empty list leaves fpStr empty, so no request is sent and "TABLE" ends up an
                // empty list.
                if (fpStr.EndsWith(","))
                {
                    tempList.Add(fpStr.Remove(fpStr.Length - 1, 1));
                }
                foreach (var tempFp in tempList)
                {
                    // Pauses 200 ms before each request, so n batches add at least n × 200 ms to
                    // the call.
                    System.Threading.Thread.Sleep(200);
                    var response = etaxPlatformInterface.FP_Exist_Query(tempFp,"","");
                    // A null response throws on CODE and is reported through the catch as
                    // YcsbError, dropping results gathered from earlier batches.
                    if ("900".Equals(response.CODE))
                    {
                        if (response.fpList != null && response.fpList.Any())
                        {
                            foreach(var fp in response.fpList)
                            {
                                var vatFp = new Entities.InvoiceEntities.VatInvoice();
                                vatFp.fp_dm = fp.fpDm;
                                vatFp.fp_no = fp.invNo;
                                // Only the exact text "已认证" counts as set; any other value, null
                                // included, gives "0". rzrq takes kprq only for items marked "1".
                                vatFp.rzbz = fp.rzfpcx == "已认证" ? "1" : "0";
                                if (vatFp.rzbz == "1")
                                {
                                    vatFp.rzrq = fp.kprq;
                                }
                                vatFp.jhbz = fp.xffpcx == "已认证" ? "1" : "0";
                                listFp.Add(vatFp);
                            }
                        }
                    }
                    else
                    {
                        result["ERROR"] = CommonFunctions.GetEtaMsg(response.CODE, response.MSG);
                        // Invoices gathered from earlier batches are dropped when a later batch
                        // fails, because "TABLE" is set only when no error was recorded.
                        break;
                    }
                }
                if (!result.ContainsKey("ERROR"))
                {
                    result["TABLE"] = listFp;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "发票是否存在接口查询时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }
        #endregion
        #region 待抵账数据上传
        public void DZDZ_UP(string start_date, string end_date,string fp_no, out string uuid)
        {
            try
            {
                // Same contract as XFSFP_UP: uuid ends as the id from the first TABLE row, the id
                // taken from an already-exists message, empty on a success without rows, or
                // "查询无上传数据！".
                uuid = "";
                DZDZHwxxUPExpand expand = new DZDZHwxxUPExpand();
                expand.CPCODE = "";
                // Unlike XFSFP_UP this request also carries an invoice number, with the range sent
                // as START_KPRQ and END_KPRQ.
                expand.FP_NO = fp_no;
                expand.START_KPRQ = start_date;
                expand.END_KPRQ = end_date;
                JObject response = YCSBWebService.Instance.DZDZ_UP(expand);
                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response4 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response2 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response2["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response4["TABLE"] != null)
                        {
                            JArray arry = JArray.Parse((response4["TABLE"]).ToString());
                            if (arry.Count > 0)
                            {
                                JObject job2 = JObject.Parse((arry[0]).ToString());
                                uuid = job2["UUID"].ToString();
                            }
                        }
                    }
                    else
                    {
                        string erro = rtnStatusInfo.RTN_MSG;
                        // Recovers the id from an already-exists message exactly as XFSFP_UP does,
                        // splitting on the full-width colon and removing "uuid: ".
                        if (erro.Contains("ERR_CODE已存在") && erro.Contains("uuid"))
                        {
                            string[] message = erro.Split(new char[] { '：' });
                            if(message.Length > 1)
                            {
                                uuid = message[1].Replace(@"uuid: ", "");
                            }
                            else
                            {
                                uuid = "查询无上传数据！";
                            }
                        }
                        else
                        {
                            uuid = "查询无上传数据！";
                        }
                        CommonFunctions.WriterTestLog("DZDZ_UP异常：" + rtnStatusInfo.RTN_MSG);
                    }
                }
                else
                {
                    uuid = "查询无上传数据！";
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "调用上传数据时出错！");
                uuid = "查询无上传数据！";
            }
        }
        /// <summary>
        /// 待抵账数据查询
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public Dictionary<string, string> DZDZ_CX(string uuid)
        {
            // Same reply layout and error mapping as XFSFP_CX, sent as a DZDZHwxxCXExpand to
            // DZDZ_CX: status key to RESULT from the first row, plus the whole TABLE as text.
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                DZDZHwxxCXExpand expand = new DZDZHwxxCXExpand();
                expand.CPCODE = GlobalSystemParam.Cpcode;
                expand.UUID = uuid;
                JObject response = YCSBWebService.Instance.DZDZ_CX(expand);
                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response3 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response3["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response2["TABLE"] != null)
                        {
                            JArray arry = JArray.Parse((response2["TABLE"]).ToString());
                            if (arry.Count > 0)
                            {
                                JObject job2 = JObject.Parse((arry[0]).ToString());
                                result[job2["YCSB_CJ"].ToString()] = job2["RESULT"].ToString();

                            }
                            result["TABLE"] = response2["TABLE"].ToString();
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("DZDZ_CX异常：" + rtnStatusInfo.RTN_MSG);
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票查询状态时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }
        /// <summary>
        /// 待抵账数据下载处理
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public Dictionary<string, string> DZDZ_XZ(string uuid)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                // Reuses the query request type for the download; the reply's TABLE comes back as
                // JSON text under "XZ_TABLE", as in XFSFP_XZ.
                DZDZHwxxCXExpand expand = new DZDZHwxxCXExpand() { CPCODE = GlobalSystemParam.Cpcode, UUID = uuid };
                JObject response = YCSBWebService.Instance.DZDZ_XZ(expand);

                if (response != null)
                {
                    JObject response1 = JObject.Parse((response["YCSB_MSG"]).ToString());
                    JObject response2 = JObject.Parse((response1["RTN_DATA"]).ToString());
                    JObject response3 = JObject.Parse((response1["MSG_INFO"]).ToString());
                    Entities.EVBEVELEntities.RtnStatusInfo rtnStatusInfo = JsonConvert.DeserializeObject<Entities.EVBEVELEntities.RtnStatusInfo>((response3["RTN_STATUS"]).ToString());
                    if (rtnStatusInfo.RTN_CODE == "S00000001")
                    {
                        if (response2["TABLE"] != null)
                        {
                            result["XZ_TABLE"] = response2["TABLE"].ToString();
                        }
                    }
                    else
                    {
                        CommonFunctions.WriterTestLog("DZDZ_XZ异常：" + rtnStatusInfo.RTN_MSG);
                        if (rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError1) || rtnStatusInfo.RTN_MSG.Contains(GlobalSystemParam.YcsbError2))
                        {
                            result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                        }
                        else
                        {
                            string message = rtnStatusInfo.RTN_MSG.Replace("<ERROR>", "");
                            message = message.Replace("</ERROR>", "");
                            result["ERROR"] = GlobalSystemParam.YcsbServerErr + message;
                        }
                    }
                }
                else
                {
                    result["ERROR"] = GlobalSystemParam.YcsbNoMoreServer;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "下载发票查询状态时出错！");
                result["ERROR"] = GlobalSystemParam.YcsbError;
            }
            return result;
        }
        #endregion
        #region 下载发票文件
        /// <summary>
        /// 保存下载发票
        /// </summary>
        /// <param name="fkxxstr">发票加密字符串</param>
        /// <param name="filename">文件名称</param>
        /// <returns></returns>
        public string SaveDownFiles(string fkxxstr, string filename)
        {
            // Works like DownLoadFK but under Cache\DownFiles and with the folder deletion inside
            // the try, so any failure, deletion included, gives an empty string after logging.
            try
            {
                //文件保存的路径
                string cachePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cache", "DownFiles");
                if (Directory.Exists(cachePath))
                {
                    Directory.Delete(cachePath, true);
                }
                System.Threading.Thread.Sleep(500);
                //确认文件路径
                string svrName = Path.Combine(cachePath, filename.Replace(".xml", ".zip"));

                // An input name "F.xml" ends up as Cache\DownFiles\F.zip; xfsDzXmlToList and
                // DzXmlToList delete the whole Cache folder when they finish, which removes files
                // saved here.
                byte[] bytes = Convert.FromBase64String(fkxxstr);
                if (bytes != null)
                {
                    if (!Directory.Exists(cachePath))
                    {
                        //创建文件夹
                        Directory.CreateDirectory(cachePath);
                    }
                    //保存文件到指定目录
                    using (MemoryStream input = new MemoryStream(bytes))
                    {
                        using (FileStream output = new FileStream(svrName, FileMode.OpenOrCreate))
                        {
                            input.WriteTo(output);
                        }
                    }
                }
                return svrName;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存发票时出错！");
                return "";
            }
        }

        /// <summary>
        /// 创建指定路径的文件夹
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <param name="hide"></param>
        public string Create_folder(string path, string name, bool hide)
        {
            // Creates the folder only when missing and returns its path either way; an existing
            // folder and its contents are left as they are.
            string fileUrl = Path.Combine(path, name);

            if (!Directory.Exists(fileUrl))
            {
                Directory.CreateDirectory(fileUrl);
            }

            return fileUrl;
        }
        /// <summary>
        /// 解压接口发票
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="tarPath"></param>
        public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
        {
            // The copy keeps the source file name: everything from the last backslash of srcPath
            // is appended to tarPath, so "...\in\pkg.zip" copied into Cache becomes Cache\pkg.zip.
            // srcPath must contain a backslash, since otherwise LastIndexOf gives -1 and Substring
            // throws.
            string copyPath = tarPath + srcPath.Substring(srcPath.LastIndexOf(@"\"));
            // Overwrites any copy left in the target folder by an earlier run.
            System.IO.File.Copy(srcPath, copyPath, true);
            List<string> listFileName = new List<string>();
            // result is set to 0 before decoding; an exception from the copy or the decoding
            // propagates, and the callers' catch blocks log it and return null.
            result = 0;
            // FkEncodeSbFile receives the original path, the copied path and the target folder;
            // its list of names is returned as is.
            listFileName = CommonFunctions.FkEncodeSbFile(srcPath, copyPath, tarPath);
            return listFileName;
        }
        /// <summary>
        /// 读取空发票XML文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="selectZyfp"></param>
        /// <returns></returns>
        public List<VatInvoice> DzXmlToList(string path, List<string> selectZyfp = null)
        {
            // Same flow as xfsDzXmlToList, but requires DatFpLyList.xml, applies selectZyfp,
            // compares against VatInvoice by code and number, and reads ns2-prefixed elements.
            string cache = Create_folder(AppDomain.CurrentDomain.BaseDirectory, "Cache", true);
            try
            {
                List<string> listFileName = new List<string>();
                if (Directory.Exists(cache))
                {
                    int result = -1;
                    listFileName = Fk_Decry_zip(path, cache, ref result);
                    if (result != 0)
                    {
                        return null;
                    }
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                string xmlns = "http://www.chinatax.gov.cn/eis/model/";
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager.AddNamespace("ns2", xmlns);
                if (listFileName == null || !listFileName.Contains("DatFpLyList.xml"))
                {
                    return null;
                }
                List<VatInvoice> zyList = new List<VatInvoice>();
                var TableCompare = new InvoiceDataLogic().QueryData<VatInvoice>("SELECT fp_no,fp_dm FROM VatInvoice", "");

                // Holds the element names for three fields read near the end of the loop; they are
                // plain strings used as indexer keys like the others.
                var namespaceM = new
                {

                    FP_LYJD = "ns2:lyjd",
                    FP_RZTGBS = "ns2:rztgbs",
                    FP_RZTGRQ = "ns2:rztgrq",
                };

                foreach (var fileName in listFileName)
                {

                    try
                    {
                        doc.Load(cache + @"\" + fileName);
                    }
                    catch (XmlException)
                    {
                        //为解析的特殊符号转码
                        var xmlmsg = CommonFunctions.SolveXml(cache + @"\" + fileName);
                        doc.LoadXml(xmlmsg);
                    }
                    var result = doc.SelectSingleNode("ns2:REQUEST_INVOICE",xmlnsManager);
                    if (result != null)
                    {
                        foreach (XmlNode r in result.ChildNodes)
                        {
                            string fpDm = string.Empty;
                            string fpHm = string.Empty;
                            // Children are looked up by literal names such as "ns2:fpdm"; the
                            // element indexer compares qualified names, so these are found only
                            // when the file itself uses the ns2 prefix for them.
                            var InvoiceNumberNode = r["ns2:fpdm"];
                            if (InvoiceNumberNode != null)
                            {
                                fpDm = InvoiceNumberNode.InnerText;
                                var FPDMNode = r["ns2:fphm"];
                                if (FPDMNode != null)
                                {
                                    fpHm = FPDMNode.InnerText;
                                    // With a selection, an invoice passes only when its code and
                                    // number joined without separator are listed: code "1100" with
                                    // number "0001" must appear as "11000001". A null selection
                                    // accepts every invoice.
                                    if (selectZyfp == null || selectZyfp.Count(p => p == fpDm + fpHm) >= 1)
                                    {
                                        // Skips invoices whose code and number pair already exists
                                        // in VatInvoice; duplicates inside the package are not
                                        // compared with each other, because TableCompare is read
                                        // once before the loop.
                                        if (TableCompare == null || TableCompare.Count(p => p.fp_dm == fpDm && p.fp_no == fpHm) <= 0)
                                        {
                                            VatInvoice model = new VatInvoice();
                                            model.fpcode_ID = System.Guid.NewGuid().ToString("B");
                                            model.fp_no = fpHm;
                                            model.fp_dm = fpDm;
                                            var FPHXZNode = r["ns2:fphxz"];
                                            // Pads to two digits with zeros: "1" becomes "01",
                                            // while "12" or "123" stay as they are.
                                            if (FPHXZNode != null)
                                                model.spxh = FPHXZNode.InnerText.PadLeft(2,'0');
                                            var QDBZNode = r["ns2:qdbz"];
                                            if (QDBZNode != null)
                                                model.qdbz = QDBZNode.InnerText;
                                            var FPMCNode = r["ns2:spmc"];
                                            if (FPMCNode != null)
                                                model.hwmc = FPMCNode.InnerText.Replace("*","&");
                                            var DWNode = r["ns2:dw"];
                                            if (DWNode != null)
                                                model.dw = DWNode.InnerText;
                                            var SLNode = r["ns2:spsl"];
                                            if (SLNode != null)
                                                model.qnt = SLNode.InnerText;
                                            var DJNode = r["ns2:dj"];
                                            if (DJNode != null)
                                                model.dj = DJNode.InnerText;
                                            var JENode = r["ns2:je"];
                                            if (JENode != null)
                                                model.je = ETRIMP_Common.CommonFunctions.ToDecimal(JENode.InnerText);
                                            var SLLNode = r["ns2:zsl"];
                                            if (SLLNode != null)
                                            {
                                                model.sl = ETRIMP_Common.CommonFunctions.ToDecimal(SLLNode.InnerText);
                                                if (SLLNode.InnerText.Contains(".12"))
                                                {
                                                    model.sl = model.sl*100;
                                                }
                                            }
                                            var SENode = r["ns2:se"];
                                            if (SENode != null)
                                                model.se = ETRIMP_Common.CommonFunctions.ToDecimal(SENode.InnerText);
                                            var KPRQNode = r["ns2:kprq"];
                                            if (KPRQNode != null)
                                            {
                                                model.kprq = CommonFunctions.ToDateTime(KPRQNode.InnerText);
                                            }
                                            var GFSNSRSBHNode = r["ns2:gfsbh"];
                                            if (GFSNSRSBHNode != null)
                                                model.gfswsbh = GFSNSRSBHNode.InnerText;
                                            var XFSNSRSBHNode = r["ns2:xfsbh"];
                                            if (XFSNSRSBHNode != null)
                                                model.xfswsbh = XFSNSRSBHNode.InnerText;
                                            var FPLYJDNode = r[namespaceM.FP_LYJD];
                                            // lyjd is stored in rzrq as year-month-day text,
                                            // dropping any time part; what happens to unreadable
                                            // text is up to ToDateTime.
                                            if (FPLYJDNode != null)
                                                model.rzrq = ETRIMP_Common.CommonFunctions.ToDateTime(FPLYJDNode.InnerText).ToString("yyyy-MM-dd");
                                            var FPTGSBHNode = r[namespaceM.FP_RZTGBS];
                                            if (FPTGSBHNode != null)
                                                model.jhrq = CommonFunctions.ToDateTime(FPTGSBHNode.InnerText);
                                            var FPTGRQNode = r[namespaceM.FP_RZTGRQ];
                                            if (FPTGRQNode != null)
                                                model.jhyf = FPTGRQNode.InnerText;
                                            var FPRZZTNode = r["ns2:rzzt"];
                                            if (FPRZZTNode != null)
                                                model.rzbz = FPRZZTNode.InnerText;
                                            var FPJHZTNode = r["ns2:jhzt"];
                                            if (FPJHZTNode != null)
                                                model.jhbz = FPJHZTNode.InnerText;
                                            // sjly is always "1" for rows produced by this reader.
                                            model.sjly = "1";
                                            zyList.Add(model);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                return zyList;
            }
            catch (Exception er)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(er, "解析XML文件时出错！");
                return null;
            }
            finally
            {
                // As in xfsDzXmlToList, Cache is removed after the result is fixed, and a failed
                // delete is ignored.
                string dir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Cache");
                if (Directory.Exists(dir))
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        #endregion

        #region 查验明细 (written for the build)
        // The check-detail (查验/验押) store the VAT import's XML reader (012 InvoiceImportViewModel.InvoiceReadProcessing fp_read_cl) calls and
        // that stands nowhere: the checked invoices are kept in Efi_M013 (the table its first-commit SQL updates), the
        // current document in EFIM013 (ZP, OA). Plainest forms of the names; the statement builders give their values as
        // parameters, kept in Joined for the runner the caller hands the joined texts to (012 WriteToXMLFileData).

        /// <summary>the statements built here and by the caller's builder (012 SpecialGsFPGLRules), until its runner takes them</summary>
        public readonly JoinedStatements Joined = new JoinedStatements();

        /// <summary>all rows of a table, with the caller's condition if any</summary>
        public DataSet DatesetUnivalent(string tableName, string condition)
        {
            // condition is appended verbatim after "where", so it must be a complete SQL
            // condition; a null, empty or blank condition returns every row of tableName.
            return new DataOperate().GetDataSet("select * from " + tableName + (string.IsNullOrWhiteSpace(condition) ? "" : " where " + condition));
        }

        /// <summary>the statement that overwrites a checked invoice already kept (by its number and code)</summary>
        public string GetInvoiceXmlData(DataRow row, string dateColumn, bool withCheckCode)
        {
            // Builds an update with ? placeholders; values are added in the order the placeholders
            // appear, so the optional check code must go in before the two keys of the where
            // clause.
            string sql = "update Efi_M013 set fp_date = ?, seller = ?, amount = ?, tax = ?";
            // A missing dateColumn writes an empty string rather than throwing; the columns 销售方名称,
            // 不含税金额, 合计税额, 发票号码 and 发票代码 must exist in the row, or the indexer throws.
            var values = new List<object> { row.Table.Columns.Contains(dateColumn) ? Convert.ToString(row[dateColumn]) : "",
                Convert.ToString(row["销售方名称"]), Convert.ToString(row["不含税金额"]), Convert.ToString(row["合计税额"]) };
            // check_code is written only when requested and the row has a 完整性校验码 column, giving
            // six values instead of five.
            if (withCheckCode && row.Table.Columns.Contains("完整性校验码"))
            {
                sql += ", check_code = ?";
                values.Add(Convert.ToString(row["完整性校验码"]));
            }
            // PZ_NUMBER is matched against 发票号码 and ZP_NUMBER against 发票代码, in that placeholder
            // order.
            values.Add(Convert.ToString(row["发票号码"]));
            values.Add(Convert.ToString(row["发票代码"]));
            // Joined.Add receives the statement text and its values together; the string it
            // returns is what this method returns.
            return Joined.Add(sql + " where PZ_NUMBER = ? and ZP_NUMBER = ?", values.ToArray());
        }

        /// <summary>the printed invoices (sourceFPCode, sourceFPNo) of a quoted seller+date list</summary>
        public DataTable QueryPrintInvoices(string quotedKeys)
        {
            // The key compared is seller and fp_date joined by the SQL || operator, so each item
            // in quotedKeys must be a seller name immediately followed by the date text; only rows
            // with IntPrint = 1 qualify.
            return FirstTableOf(new InvoiceDataLogic().QueryInList("select * from Efi_M013 where IntPrint = 1 and (seller || fp_date) in ({0})", quotedKeys));
        }

        /// <summary>the detail rows (sourceFPCode, sourceFPNo, fp_code, fp_no) of a quoted seller+date list</summary>
        public DataTable QueryInvoiceDetails(string quotedKeys)
        {
            // Same key as QueryPrintInvoices without the IntPrint filter.
            return FirstTableOf(new InvoiceDataLogic().QueryInList("select * from Efi_M013 where (seller || fp_date) in ({0})", quotedKeys));
        }

        /// <summary>the highest id kept before the latest batch UpdateFpcodeData ran: the read-in's keep statements are the
        /// batch it runs last before QuerySavedInvoices, so the rows they keep lie above it</summary>
        private string keptThrough = "0";

        /// <summary>the earlier kept invoices still in force (id, fp_no) of a quoted seller+date list (the caller's
        /// SavedInvoiceCondition), not those the read-in has just kept; the list's values and the id go in as parameters</summary>
        public DataTable QuerySavedInvoices(string quotedKeys)
        {
            // Splits the quoted list into separate values so each goes in as its own parameter.
            string[] keys = EvmeBex.DataOperationFunctions.QuotedListValues(quotedKeys);
            // One ? per key, then keptThrough last for "id <= ?": three keys give "?, ?, ?" and
            // four parameters. Until UpdateFpcodeData has run on this instance keptThrough is "0",
            // so only ids up to 0 match.
            return FirstTableOf(new DataOperate().SqlQuery("select * from Efi_M013 where IntState = '1' and (seller || fp_date) in ("
                + string.Join(", ", keys.Select(k => "?")) + ") and id <= ?", keys.Concat(new[] { keptThrough }).ToArray()));
        }

        /// <summary>the caller's quoted seller+date list as it is: QuerySavedInvoices takes it apart</summary>
        public string SavedInvoiceCondition
        {
            // string.Format with this text and a list returns the list unchanged, the form
            // QuerySavedInvoices expects.
            get { return "{0}"; }
        }

        /// <summary>runs the statements in one transaction (those built with values, WithValues, with them as parameters)</summary>
        public bool UpdateFpcodeData(List<string> statements)
        {
            // An empty batch returns true without running anything and without moving keptThrough.
            if (statements.Count == 0)
            {
                return true;
            }
            // Records the highest id before the batch runs, 0 for an empty table. If it is 120 and
            // the batch keeps rows 121 to 125, QuerySavedInvoices then returns only ids up to 120.
            // The value is kept even if the batch fails.
            keptThrough = Convert.ToString(new DataOperate().GetSingle("select ifnull(max(id), 0) from Efi_M013"));
            // Returns whatever UserDefineExecute reports for the whole batch.
            return new DataOperate().UserDefineExecute(statements);
        }

        /// <summary>the import's record in the download/import record table</summary>
        public bool Addt_fpcz_record(t_fpcz_record record)
        {
            // Passes the record straight to t_fpcz_record_insert and returns its result.
            return new InvoiceDataLogic().t_fpcz_record_insert(record);
        }

        private static DataTable FirstTableOf(DataSet ds)
        {
            // Never returns null: a null data set or one without tables yields an empty DataTable
            // with no columns.
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
        #endregion

    }
}
