/*
 * Loads downloaded XML result messages into the cq_result table, and marks kjdl_Exgmthead records
 * from kjdl_info data checked against commodity-code and trade-mode lists. DLZMXmlToDataSet unzips
 * the download into a working directory and turns each XML file into rows. Each element name is
 * mapped to a column through ChangeText and EditColumnName, and each row gets a new GUID key.
 * CmcodeMbClForXml runs on each file's rows before they are copied into one DataSet, which
 * Update_vfp then saves. DLZMCheckCmcodeType sorts kjdl_ID values into three dictionaries and
 * turns each one into an UPDATE statement through GetUpdateDlzmCol, then runs them all as one
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using ETRIMP_Common;
using System.Collections;
using Entities;
using System.Xml.Serialization;
using Entities.CustomsDeclaration;
using Newtonsoft.Json;
using EvmeBex;
using ETRIMP_BusinessLogic;
using CryptoUtilities;

namespace DradaZo.YearEndSettlement
{
    public class ExportBrokerCertification
    {
        /// <summary>
        /// Used only to save the imported result table through Update_vfp.
        /// </summary>
        private PlatformProcessing dataOpera = new PlatformProcessing();
        /// <summary>
        /// Static, so every instance of this class shares one query helper for reads and for the
        /// final list of update statements.
        /// </summary>
        private static readonly DataOperationFunctions dataOperation = new DataOperationFunctions();
        /// <summary>
        /// Used by CmcodeMbClForXml, whose CmInfo_Cl calls classify rows in the per-file table
        /// before they are imported.
        /// </summary>
        FeedbackReadIn fbackread = new FeedbackReadIn();

        #region 接收报文读入数据库
        /// <summary>
        /// Returns an InterfaceResultEntity whose body carries the added and skipped counts. The
        /// code stays at its starting value unless an exception is thrown, so empty or failed
        /// downloads are reported only through msg and zero counts.
        /// </summary>
        public Entities.InterfaceResultEntity DLZMXmlToDataSet(string path)
        {
            Entities.InterfaceResultEntity resultEntity = new Entities.InterfaceResultEntity();
            // Starts from the value CryptoHelpers.DecryptString returns for this key. Only the
            // outer catch replaces it with "0".
            resultEntity.code = CryptoHelpers.DecryptString(86974);

            try
            {
                // The working directory is resolved by CommonFunctions.GetDir. If it does not
                // exist, files stays empty and the count check below returns at once.
                string pathind = CommonFunctions.GetDir(CryptoHelpers.DecryptString(226498));
                //解压文件
                List<string> files = new List<string>();

                if (Directory.Exists(pathind))
                    files = CommonFunctions.Fk_Decry_zip(path, pathind);

                XmlDocument xmlDocument = new XmlDocument();
                // The xlink prefix is registered on the manager passed to SelectSingleNode. The
                // DataConfig/DataBlock path itself is written without a prefix.
                string xmlns = "http://www.npc.gov.cn/cio/mes/attachment";
                XmlNamespaceManager xmlManager = new XmlNamespaceManager(xmlDocument.NameTable);
                xmlManager.AddNamespace("xlink", xmlns);

                //处理文件

                if (files == null || files.Count < 2)
                {
                    // Fewer than two extracted files counts as a failed download, for example when
                    // the archive yields one file or Fk_Decry_zip returns null. The result code is
                    // left unchanged.
                    resultEntity.msg = "文件下载失败";
                    resultEntity.body = new DownloadCountEntity() { addCount = "0", skipCount = "0" };
                    return resultEntity;
                }

                // The condition 1!=1 matches no rows, so the query returns only the column schema
                // of cq_result, including types and MaxLength.
                DataSet ds = dataOperation.QueryDataSqlDs("select * from cq_result where 1!=1");

                // Clone copies only the structure. The same table collects the rows of one file at
                // a time and is cleared before each file, so rows are never imported twice.
                DataTable tableTmp = ds.Tables[0].Clone();

                foreach (string file in files)
                {
                    // Files whose names contain DOWNLOAD_5100_ORI are passed over. Every other
                    // extracted file is parsed as a message.
                    if (!file.Contains("DOWNLOAD_5100_ORI"))
                    {
                        try
                        {
                            // The same XmlDocument is reused, and each Load replaces the previous
                            // file's content.
                            xmlDocument.Load(pathind + "\\" + file);
                        }
                        catch (XmlException)
                        {
                            // When the file is not well-formed XML, SolveXml returns text read
                            // from the file and LoadXml parses that. If this fails too, the outer
                            // catch ends the whole run.
                            string strBuf = CommonFunctions.SolveXml(pathind + "\\" + file);

                            xmlDocument.LoadXml(strBuf);
                        }

                        // Each child of DataBlock becomes one row and each of that child's
                        // elements one cell. A file without this node adds nothing.
                        XmlNode gridNode = xmlDocument.SelectSingleNode("DataConfig/DataBlock", xmlManager);

                        if (gridNode != null)
                        {
                            tableTmp.Clear();

                            foreach (XmlNode trNode in gridNode.ChildNodes)
                            {
                                DataRow rowtmp = tableTmp.NewRow();
                                foreach (XmlNode tdNode in trNode)
                                {
                                    string m_node_name = tdNode.Name;
                                    // The raw element name stays in m_node_name for the name
                                    // comparisons below, while the converted name is used for
                                    // column lookups.
                                    string m_column_name = CommonFunctions.ChangeText(tdNode.Name);

                                    // Elements whose converted name equals this decrypted value
                                    // are never stored.
                                    if (m_column_name == CryptoHelpers.DecryptString(226702))
                                        continue;

                                    // EditColumnName is given the same decrypted key it compares
                                    // against in its table-specific block, so that mapping chain
                                    // applies to every cell read here.
                                    m_column_name = EditColumnName(m_column_name, CryptoHelpers.DecryptString(226724));

                                    // Blank or whitespace-only text leaves the column at its
                                    // default. The row is still added if the element has other
                                    // children.
                                    if (tdNode.InnerText.Trim() == "")
                                        continue;

                                    if (tdNode.InnerText == CryptoHelpers.DecryptString(46790))
                                        continue;

                                    // Text is rewritten only when it contains both decrypted
                                    // markers and also parses as a DateTime. It is then
                                    // re-formatted with the decrypted format string before being
                                    // stored.
                                    DateTime dateValue;
                                    if (tdNode.InnerText.Contains(CryptoHelpers.DecryptString(45732))
                                        && tdNode.InnerText.Contains(CryptoHelpers.DecryptString(86714))
                                        && DateTime.TryParse(tdNode.InnerText, out dateValue))
                                    {
                                        tdNode.InnerText = dateValue.ToString(CryptoHelpers.DecryptString(45708));
                                    }

                                    // Text equal to either of these decrypted values is stored as
                                    // today's short date for three specific element names. For all
                                    // other elements that cell is skipped.
                                    if (CryptoHelpers.DecryptString(46790).Equals(tdNode.InnerText) || CryptoHelpers.DecryptString(226746).Equals(tdNode.InnerText))
                                    {
                                        if (CryptoHelpers.DecryptString(226770).Equals(m_node_name)
                                            || CryptoHelpers.DecryptString(226786).Equals(m_node_name)
                                            || CryptoHelpers.DecryptString(226802).Equals(m_node_name))
                                            tdNode.InnerText = DateTime.Now.ToShortDateString();
                                        else
                                            continue;
                                    }

                                    // A string column with a set MaxLength (-1 means no limit)
                                    // receives a value cut by CutByteString when GetStringLen
                                    // exceeds it. For example, MaxLength 10 and a measured length
                                    // of 14 stores the first 10 units; shorter values are stored
                                    // trimmed.
                                    if (tableTmp.Columns.Contains(m_column_name))
                                    {
                                        Type t1 = tableTmp.Columns[m_column_name].DataType;
                                        Type t2 = typeof(string);
                                        if (t1 == t2 && tableTmp.Columns[m_column_name].MaxLength != -1
                                            && tableTmp.Columns[m_column_name].MaxLength < CommonFunctions.GetStringLen(tdNode.InnerText.Trim()))
                                        {
                                            rowtmp[m_column_name] =
                                                CommonFunctions.CutByteString(tdNode.InnerText.Trim(),
                                                    0, tableTmp.Columns[m_column_name].MaxLength);
                                        }
                                        else
                                            rowtmp[m_column_name] = tdNode.InnerText.Trim();
                                    }
                                    else if (m_node_name == CryptoHelpers.DecryptString(226818)
                                        || m_node_name == CryptoHelpers.DecryptString(181228)
                                        || m_node_name == CryptoHelpers.DecryptString(180664))
                                    {
                                        // For three element names that have no column of their
                                        // own, the value goes into the first of three fallback
                                        // columns that the table has.
                                        if (tableTmp.Columns.Contains(CryptoHelpers.DecryptString(290)))
                                            rowtmp[CryptoHelpers.DecryptString(290)] = tdNode.InnerText.Trim();
                                        else if (tableTmp.Columns.Contains(CryptoHelpers.DecryptString(165530)))
                                            rowtmp[CryptoHelpers.DecryptString(165530)] = tdNode.InnerText.Trim();
                                        else if (tableTmp.Columns.Contains(CryptoHelpers.DecryptString(46732)))
                                            rowtmp[CryptoHelpers.DecryptString(46732)] = tdNode.InnerText.Trim();
                                    }
                                }

                                // An element with no children produces no row. Any other element
                                // gets a new GUID key in the first of two decrypted key columns
                                // present, otherwise in column 0, so every added row has a unique
                                // key.
                                if (trNode.ChildNodes.Count != 0)
                                {
                                    if (tableTmp.Columns.Contains(CryptoHelpers.DecryptString(226828)))
                                        rowtmp[tableTmp.Columns[CryptoHelpers.DecryptString(226828)].ColumnName] = Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594));
                                    else if (tableTmp.Columns.Contains(CryptoHelpers.DecryptString(126374)))
                                        rowtmp[tableTmp.Columns[CryptoHelpers.DecryptString(126374)].ColumnName] = Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594));
                                    else
                                        rowtmp[tableTmp.Columns[0].ColumnName] = Guid.NewGuid().ToString(CryptoHelpers.DecryptString(28594));

                                    tableTmp.Rows.Add(rowtmp);
                                }
                            }

                            // Classification runs on this file's rows only, using the first row
                            // element to learn which fields the message carried.
                            CmcodeMbClForXml(gridNode, tableTmp);


                            // ImportRow copies each row with its values and row state into the
                            // table that is saved at the end.
                            foreach (DataRow trr in tableTmp.Rows)
                                ds.Tables[0].ImportRow(trr);
                        }
                    }
                }

                // No imported rows at all ends the call with zero counts while keeping the
                // starting result code.
                if (ds.Tables[0] == null || ds.Tables[0].Rows.Count == 0)
                {
                    resultEntity.msg = CryptoHelpers.DecryptString(226846);
                    resultEntity.body = new DownloadCountEntity() { addCount = "0", skipCount = "0" };
                    return resultEntity;
                }

                //执行重复数据判断        
                bool sucss = false;
                // Selects kjdl_info rows whose cmcode occurs in cq_result and whose lj_date,
                // compared by date only through convert style 120, is after the same day one month
                // ago. Their ycj_no values are passed to Update_vfp.
                IList<kjdl_info> chklist = dataOperation.QueryDataSqlIList<kjdl_info>("select * from kjdl_info where cmcode in (select cmcode from cq_result) and cast(Convert(  nvarchar(10),lj_date  ,120)  as datetime)>cast(Convert(  nvarchar(10),dateadd(MM,-1,  getdate())  ,120)  as datetime)");
                List<string> YXAdd = new List<string>();
                foreach (kjdl_info kjdl in chklist)
                {
                    YXAdd.Add(kjdl.ycj_no);
                }

                // Update_vfp writes the table to cq_result, reports success through the ref flag
                // and returns the counts.
                DownloadCountEntity countEntity = dataOpera.Update_vfp(ds.Tables[0], "cq_result", YXAdd, ref sucss);

                // Both branches set the same message. Only the body differs: real counts on
                // success, zeros otherwise.
                if (sucss)
                {
                    resultEntity.msg = CryptoHelpers.DecryptString(226846);
                    resultEntity.body = countEntity;
                }
                else
                {
                    resultEntity.msg = CryptoHelpers.DecryptString(226846);
                    resultEntity.body = new DownloadCountEntity() { addCount = "0", skipCount = "0" };
                }
            }
            catch (Exception e)
            {
                // Any exception in unzipping, parsing, querying or saving ends here. The code
                // becomes "0", the message is prefixed with "失败接收", and the exception is logged.
                resultEntity.code = "0";
                resultEntity.msg = "失败接收" + e.Message;

                CommonFunctions.WriteExceptionLog(e, "备案校验-接收异常");
            }

            return resultEntity;
        }

        /// <summary>
        /// 替换列名
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="m_table_name"></param>
        /// <returns></returns>
        public string EditColumnName(string nodeName, string m_table_name)
        {
            // These two rules are checked first, for any caller. The first tests membership by
            // looking for the table name, wrapped in a delimiter on both sides, inside a decrypted
            // list string.
            if (nodeName.Equals(CryptoHelpers.DecryptString(45032))
                && CryptoHelpers.DecryptString(226984).Contains(CryptoHelpers.DecryptString(55544) + m_table_name + CryptoHelpers.DecryptString(55544)))
                return CryptoHelpers.DecryptString(45012);
            else if (nodeName.Equals(CryptoHelpers.DecryptString(45088))
                && (m_table_name == CryptoHelpers.DecryptString(45050) || m_table_name == CryptoHelpers.DecryptString(148136)))
                return CryptoHelpers.DecryptString(45076);

            // Mapping that applies only to one table. The first matching element name wins, and
            // its mapped column name is returned.
            if (m_table_name == CryptoHelpers.DecryptString(226724))
            {
                if (nodeName.Equals(CryptoHelpers.DecryptString(166668)))
                    return CryptoHelpers.DecryptString(166080);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227082)))
                    return CryptoHelpers.DecryptString(46732);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227090)))
                    return CryptoHelpers.DecryptString(28144);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227116)))
                    return CryptoHelpers.DecryptString(226702);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227134)))
                    return CryptoHelpers.DecryptString(28126);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227152)))
                    return CryptoHelpers.DecryptString(227164);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227178)))
                    return CryptoHelpers.DecryptString(227188);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227202)))
                    return CryptoHelpers.DecryptString(227214);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227228)))
                    return CryptoHelpers.DecryptString(227238);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227252)))
                    return CryptoHelpers.DecryptString(227264);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(227278)))
                    return CryptoHelpers.DecryptString(227288);
                else if (nodeName.Equals(CryptoHelpers.DecryptString(46024)))
                    return CryptoHelpers.DecryptString(227302);
            }

            // Later rules follow: one depends on a specific table, one renames a single element
            // for any table, and one holds a two-name mapping for another table.
            if (m_table_name == CryptoHelpers.DecryptString(227316) && nodeName.Equals(CryptoHelpers.DecryptString(44966)))
                return CryptoHelpers.DecryptString(44942);
            else if (nodeName.Equals(CryptoHelpers.DecryptString(28382)))
                return CryptoHelpers.DecryptString(28398);
            else if (CryptoHelpers.DecryptString(227372).Equals(m_table_name))
            {
                if (CryptoHelpers.DecryptString(227398).Equals(nodeName))
                    return CryptoHelpers.DecryptString(227418);
                else if (CryptoHelpers.DecryptString(227436).Equals(nodeName))
                    return CryptoHelpers.DecryptString(47406);
            }

            // A name that matches no rule is returned unchanged and used as the column name as it
            // is.
            return nodeName;

        }
        #region 归类处理
        /// <summary>
        /// 归类处理
        /// </summary>
        /// <param name="gridNode">报文文件</param>
        /// <param name="dt">处理后的表</param>
        public void CmcodeMbClForXml(XmlNode gridNode, DataTable dt)
        {
            // Any exception here is caught and ignored, so a failure leaves dt partly classified
            // and the import still continues.
            try
            {
                List<string> listColumId = new List<string>();
                // The list of fields present in the message is taken from the first row element
                // only.
                XmlNode childNode = gridNode.FirstChild;
                foreach (XmlNode column in childNode)
                {
                    listColumId.Add(CommonFunctions.ChangeText(column.Name));
                }
                // CmInfo_Cl on pre_entry_id runs when the table has pre_ent_inventory_head but the
                // message did not supply it. The first branch is a narrower case of the second,
                // and both make the same call.
                if (dt.Columns.Contains("pre_ent_inventory_head") && dt.Columns.Contains("pre_ent_exgmtpa_head")
                    && !listColumId.Contains("pre_ent_inventory_head") && !listColumId.Contains("pre_ent_exgmtpa_head"))
                {
                    fbackread.CmInfo_Cl(dt, "pre_entry_id");
                }
                else if (dt.Columns.Contains("pre_ent_inventory_head") && !listColumId.Contains("pre_ent_inventory_head"))
                {
                    fbackread.CmInfo_Cl(dt, "pre_entry_id");
                }
                // A separate check on two decrypted column names, which can run in addition to the
                // call above.
                if (dt.Columns.Contains(CryptoHelpers.DecryptString(227450)) && dt.Columns.Contains(CryptoHelpers.DecryptString(227470))
                    && !listColumId.Contains(CryptoHelpers.DecryptString(227470)))
                {
                    fbackread.CmInfo_Cl(dt, CryptoHelpers.DecryptString(227450));
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #endregion
        #region 检查儿童电子账册商品为贸易代理商归类
        /// <summary>
        /// 检查儿童电子账册商品为贸易代理商归类
        /// </summary>
        /// <param name="startTime">日期起</param>
        /// <param name="endTime">日期止</param>
        public Entities.InterfaceResultEntity DLZMCheckCmcodeType(string startTime, string endTime)
        {
            // Follows the same result pattern as the import. The code becomes "0" when the update
            // list fails or an exception is thrown.
            Entities.InterfaceResultEntity resultEntity = new Entities.InterfaceResultEntity();
            resultEntity.code = CryptoHelpers.DecryptString(86974);
            try
            {

                #region 数据准备
                // Cached global lists are used when present. The database is queried only when a
                // list is null or empty.
                IList<CommodityCode> ltemp_CommCommodityCode = ETRIMP_Common.GlobalSystemParam.CmCodeList;
                // The fallback query joins decrypted SQL fragments with date strings escaped by
                // EscapeSqlText.
                if (ltemp_CommCommodityCode == null || ltemp_CommCommodityCode.Count <= 0)
                    ltemp_CommCommodityCode = dataOperation.QueryDataSqlIList<CommodityCode>(CryptoHelpers.DecryptString(227490) + EscapeSqlText(endTime) + CryptoHelpers.DecryptString(96462) + EscapeSqlText(startTime) + "'");
                IList<TradeMode> lTradeMode = ETRIMP_Common.GlobalSystemParam.TdCodeList;
                if (lTradeMode == null || lTradeMode.Count <= 0)
                    lTradeMode = dataOperation.QueryDataSqlIList<TradeMode>("select * from LG_SYSTEM_TDCODE");
                // Each dictionary maps kjdl_ID to ycj_no, and each key later becomes one UPDATE.
                // dicUpdate and dicUpdate_ins use one column value, and dicUpdate_upd writes an
                // empty value.
                Dictionary<string, string> dicUpdate = new Dictionary<string, string>();
                Dictionary<string, string> dicUpdate_ins = new Dictionary<string, string>();
                Dictionary<string, string> dicUpdate_upd = new Dictionary<string, string>();
                #endregion

                // The startTime and endTime text is escaped and placed into a decrypted date-range
                // condition for the kjdl_info query.
                string cmcodeCondition = CryptoHelpers.DecryptString(227784) + EscapeSqlText(startTime) + CryptoHelpers.DecryptString(227814) + EscapeSqlText(endTime) + "'";
                IList<kjdl_info> a_ddlInfo = dataOperation.QueryDataSqlIList<kjdl_info>(CryptoHelpers.DecryptString(227854) + cmcodeCondition);

                // The first set is records with an empty mssp whose commodity row has a given
                // tsflag, a non-blank bcflag, and a validity range st_date..end_date that contains
                // lj_date.
                var YXcodeList = from c in a_ddlInfo
                                 join sy in ltemp_CommCommodityCode on c.cmcode.Trim() equals sy.cmcode.Trim()
                                 where c.mssp == "" && sy.tsflag == CryptoHelpers.DecryptString(28600) && sy.bcflag.Trim() != "" && c.lj_date <= sy.end_date && c.lj_date >= sy.st_date
                                 select new { ycj_no = c.ycj_no, kjdl_ID = c.kjdl_ID };

                if (YXcodeList != null && YXcodeList.Distinct().ToList().Count() > 0)
                {
                    foreach (var code in YXcodeList)
                    {
                        // Dictionary.Add throws when the same kjdl_ID appears twice, which sends
                        // the whole call to the outer catch.
                        dicUpdate.Add(code.kjdl_ID, code.ycj_no);
                    }
                }

                // Records with an empty tdcode qualify when the matched commodity row has cmtsl 0
                // or the other decrypted tsflag, plus a non-blank bcflag and a matching date
                // range.
                var kjdlList = (from c in a_ddlInfo
                                where c.tdcode.Trim() == ""
                                join sy in ltemp_CommCommodityCode on c.cmcode.Trim() equals sy.cmcode.Trim()
                                where (Convert.ToInt16(sy.cmtsl) == 0 || sy.tsflag == CryptoHelpers.DecryptString(28696)) && sy.bcflag.Trim() != "" && c.lj_date <= sy.end_date && c.lj_date >= sy.st_date
                                select new { kjdl_ID = c.kjdl_ID, ycj_no = c.ycj_no })
                                .Distinct().ToList();

                if (kjdlList.Count > 0)
                {
                    foreach (var code in kjdlList)
                    {
                        if (dicUpdate_ins.ContainsKey(code.ycj_no))
                        {
                            continue;
                        }
                        else
                        {
                            dicUpdate_ins.Add(code.kjdl_ID, code.ycj_no);
                        }
                    }
                }

                #region 贸易代理商归类

                // Because && binds tighter than ||, a trade mode with ts_flag 0 qualifies a record
                // on its own, without the commodity conditions; the other path needs the
                // cmtsl/tsflag test and the bcflag/date test together.
                var dt_ddlInfo = (from c in a_ddlInfo
                                  where c.tdcode.Trim() != ""
                                  join sy in ltemp_CommCommodityCode on c.cmcode.Trim() equals sy.cmcode.Trim()
                                  join ac in lTradeMode on c.tdcode.Trim() equals ac.tdcode.Trim()
                                  where (Convert.ToInt16(sy.cmtsl) == 0 || sy.tsflag == CryptoHelpers.DecryptString(28696)) && (sy.bcflag.Trim() != "" && c.lj_date <= sy.end_date && c.lj_date >= sy.st_date) || ac.ts_flag == 0
                                  select new { kjdl_ID = c.kjdl_ID, ycj_no = c.ycj_no })
                                  .Distinct().ToList();

                if (dt_ddlInfo.Count > 0)
                {
                    foreach (var code in dt_ddlInfo)
                    {
                        if (dicUpdate_ins.ContainsKey(code.ycj_no))
                        {
                            continue;
                        }
                        else
                        {
                            dicUpdate_ins.Add(code.kjdl_ID, code.ycj_no);
                        }
                    }
                }

                // Records whose commodity row is neither tsflag case, has nonzero cmtsl and a
                // valid date range, and whose trade mode has ts_flag 2. These are split by
                // tax-rebate option below.
                var dt_ddlInfo1 = (from c in a_ddlInfo
                                   where c.tdcode.Trim() != ""
                                   join sy in ltemp_CommCommodityCode on c.cmcode.Trim() equals sy.cmcode.Trim()
                                   join ac in lTradeMode on c.tdcode.Trim() equals ac.tdcode.Trim()
                                   where sy.bcflag.Trim() != "" && c.lj_date <= sy.end_date && c.lj_date >= sy.st_date && sy.tsflag != CryptoHelpers.DecryptString(28600) && sy.tsflag != CryptoHelpers.DecryptString(28696) && ETRIMP_Common.CommonFunctions.ToInt(sy.cmtsl.ToString()) != 0 && ac.ts_flag == 2
                                   select new
                                   {
                                       kjdl_ID = c.kjdl_ID,
                                       ycj_no = c.ycj_no,
                                       tdcode = c.tdcode,
                                       tdname = ac.tdname,
                                   })
                                   .Distinct().ToList();

                if (dt_ddlInfo1.Count > 0)
                {
                    // Each option entry is comma-separated. An entry with more than three fields
                    // whose fourth field, upper-cased, equals the decrypted value adds its first
                    // field as a tax-rebate tdcode; for example "X,a,b,y" adds X if y matches.
                    List<string> list = new ElraDor.Model.OptionXmlCommon().GetIsTaxRebateByTdcodes();
                    var listTaxCodes = new List<string>();
                    list.ForEach(it =>
                    {
                        string[] values = it.Trim().Split(',');
                        if (values.Length > 3 && values[3].ToUpper() == CryptoHelpers.DecryptString(145076))
                            listTaxCodes.Add(values[0].ToString());
                    });

                    // Records whose tdcode is in the rebate list go to dicUpdate_ins, and all
                    // others to dicUpdate_upd. The ContainsKey guards keep the first ycj_no seen
                    // for each kjdl_ID.
                    List<string> tdcodes = dt_ddlInfo1.Select(c => c.tdcode).Distinct().ToList();
                    tdcodes.ForEach(tdcode =>
                    {
                        if (listTaxCodes.Contains(tdcode))
                        {
                            dt_ddlInfo1.Where(c => c.tdcode == tdcode).ToList().ForEach(c =>
                            {
                                if (!dicUpdate_ins.ContainsKey(c.kjdl_ID))
                                    dicUpdate_ins.Add(c.kjdl_ID, c.ycj_no);
                            });
                        }
                        else
                        {
                            dt_ddlInfo1.Where(c => c.tdcode == tdcode).ToList().ForEach(c =>
                            {
                                if (!dicUpdate_upd.ContainsKey(c.kjdl_ID))
                                    dicUpdate_upd.Add(c.kjdl_ID, c.ycj_no);
                            });
                        }
                    });
                }

                #endregion

                // Statements are collected in a fixed order: dicUpdate first, then dicUpdate_ins,
                // then dicUpdate_upd.
                List<string> dataupdatelist = new List<string>();
                if (dicUpdate.Count > 0)
                {
                    foreach (string key in dicUpdate.Keys)
                    {
                        // Only the kjdl_ID key is used. The ycj_no values stored in the
                        // dictionaries do not enter the SQL.
                        dataupdatelist.Add(GetUpdateDlzmCol(CryptoHelpers.DecryptString(227918), CryptoHelpers.DecryptString(25706), CryptoHelpers.DecryptString(227930), key).ToString());
                    }
                }
                if (dicUpdate_ins.Count > 0)
                {
                    foreach (string key in dicUpdate_ins.Keys)
                    {
                        dataupdatelist.Add(GetUpdateDlzmCol(CryptoHelpers.DecryptString(227948), CryptoHelpers.DecryptString(25706), CryptoHelpers.DecryptString(227930), key).ToString());
                    }
                }
                if (dicUpdate_upd.Count > 0)
                {
                    foreach (string key in dicUpdate_upd.Keys)
                    {
                        // Uses the same column as dicUpdate_ins, but with an empty value.
                        dataupdatelist.Add(GetUpdateDlzmCol(CryptoHelpers.DecryptString(227948), "", CryptoHelpers.DecryptString(227930), key).ToString());
                    }
                }

                // The whole list is handed to ExecuteSqlListBool at once, and a false result is
                // reported through a decrypted failure message.
                bool isok = dataOperation.ExecuteSqlListBool(dataupdatelist);
                if (!isok)
                {
                    resultEntity.code = "0";
                    resultEntity.msg = CryptoHelpers.DecryptString(227962);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under this method's name, and the caller gets code "0"
                // with the exception message.
                CommonFunctions.WriteExceptionLog(ex, "DLZMCheckCmcodeType异常!!");
                resultEntity.code = "0";
                resultEntity.msg = "失败接收" + ex.Message;
            }
            return resultEntity;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal; for example
        /// a'b becomes a''b. Null is returned as null, and string concatenation turns it into empty
        /// text.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region 获取更新的成品sql
        /// <summary>
        /// 获取更新的成品sql
        /// </summary>
        /// <param name="col">成品列</param>
        /// <param name="colValue">成品值</param>
        /// <param name="whereFile">条件列</param>
        /// <param name="whereValue">条件值</param>
        /// <returns></returns>
        public StringBuilder GetUpdateDlzmCol(string col, string colValue, string whereFile, string whereValue)
        {
            // Builds one UPDATE on kjdl_Exgmthead from decrypted SQL fragments. Only colValue and
            // whereValue are quote-escaped, while col and whereFile are appended as given. Both
            // values must be non-null, because Replace is called on them.
            StringBuilder strBuf = new StringBuilder();

            strBuf.Append("update ");

            strBuf.Append("kjdl_Exgmthead");

            strBuf.Append(" set ");

            // The value is closed by a trailing quote, so the decrypted fragment in front of it is
            // expected to open the literal; for example a'b is written as a''b.
            strBuf.Append(col + CryptoHelpers.DecryptString(44396) + colValue.Replace("'", "''") + "'");

            strBuf.Append(CryptoHelpers.DecryptString(228018));

            strBuf.Append(CryptoHelpers.DecryptString(30636));

            strBuf.Append(whereFile);

            strBuf.Append(CryptoHelpers.DecryptString(44396) + whereValue.Replace("'", "''") + "'");

            // The trailing line break separates this statement from the next when several are
            // collected into one list.
            strBuf.Append("\r\n");

            return strBuf;
        }
        #endregion


    }
}
