/*
 * Builds and runs the SQL that marks declaration packages, clears loaded data and sets log states,
 * and writes a declaration XML file from a DataSet. CreateNewXMLWM builds a fixed header and a
 * schema block from the period, batch and company values. It then walks the DataSet's tables in
 * order: format tables set the format for later tables, lookup tables are skipped, and each other
 * table gets its column-to-control map from Get_Control_By_NameWM, which queries the control table
 * through Get_SQL. Every SQL statement goes through declarationDataOperate, and quoted values are
 * passed through EscapeSqlValue.
 */
using ETRIMP_Common;
using EvmeBex;
using WelveLio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 得到条件
        /// </summary>
        public string[] GetConditions(string flag)
        {
            string[] conditions = null;

            if (!string.IsNullOrEmpty(flag))
            {
                // Each comma-separated item becomes one element. A flag of "a,b" gives "a" and
                // "b", and an empty or null flag gives an empty array.
                conditions = flag.Split(',');
            }
            else
            {
                conditions = new string[0];
            }

            return conditions;
        }

        /// <summary>
        /// 更新课表申报标识
        /// </summary>
        public void Upd_cmdy_flag(string tabName, string sb_ym, string sb_pc)
        {
            StringBuilder sql = null;

            // With no table name, only the package flag for this period and batch is set. With a
            // table name, the same update is followed in one batch by deleting every row of that
            // table and the period's rows in SB_CWMX.
            if (string.IsNullOrEmpty(tabName))
            {
                //1.停用套餐 
                sql = new StringBuilder();
                sql.Append("UPDATE SB_CMDY ");
                sql.Append("   SET SB_FLAG ='1' ");
                sql.Append("   WHERE SB_YM ='");
                sql.Append(EscapeSqlValue(sb_ym));
                sql.Append("'  AND  SB_PC ='");
                sql.Append(EscapeSqlValue(sb_pc));
                sql.Append("' ");

            }
            else
            {
                //2.停用套餐
                sql = new StringBuilder();
                sql.Append("UPDATE SB_CMDY ");
                sql.Append("   SET SB_FLAG ='1' ");
                sql.Append("   WHERE SB_YM ='");
                sql.Append(EscapeSqlValue(sb_ym));
                sql.Append("'  AND  SB_PC ='");
                sql.Append(EscapeSqlValue(sb_pc));
                sql.Append("' ");

                //3.删除入库表中已存在的数据
                sql.Append("DELETE FROM ");
                sql.Append(tabName);
                // The constant-true condition makes the delete remove all rows of tabName, not
                // only those of this period.
                sql.Append(" WHERE 1 = 1 ");
                //4.删除错误校验表中已存在的数据
                sql.Append("; DELETE FROM SB_CWMX WHERE SB_YM = '");
                sql.Append(EscapeSqlValue(sb_ym));
                sql.Append("' ");
                sql.Append("  AND  SB_PC = '");
                sql.Append(EscapeSqlValue(sb_pc));
                sql.Append("';");

            }

            // All statements built above go to the database in a single DoCommand call.
            declarationDataOperate.DoCommand(sql.ToString());
        }

        /// <summary>
        /// 更新申报日志表申报数量
        /// </summary>
        public void Upd_cksh_flag()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("UPDATE ");
            sql.Append("SB_RZ ");
            sql.Append("SET ");
            sql.Append("SB_STATE='6'  ");
            sql.Append("WHERE  ");
            sql.Append("SB_TARIFFTYPE='0' ");
            sql.Append("AND ");
            sql.Append("SB_SBTYPE='");
            // SB64First writes the type code "64" and any other SbType writes "63". The same code
            // is used for both tables.
            sql.Append(this.SbType == CommonEnum.SbType.SB64First ? "64" : "63");
            sql.Append("'; ");
            sql.Append("UPDATE ");
            sql.Append("SB_RZMX ");
            sql.Append("SET ");
            sql.Append("SB_STATE='6'  ");
            sql.Append("WHERE  ");
            sql.Append("SB_TARIFFTYPE='0' ");
            sql.Append("AND ");
            sql.Append("SB_SBTYPE='");
            sql.Append(this.SbType == CommonEnum.SbType.SB64First ? "64" : "63");
            sql.Append("'; ");
            // SB_RZ and SB_RZMX are both set to state '6' for tariff type '0' in one command.
            declarationDataOperate.DoCommand(sql.ToString());
        }

        /// <summary>
        /// 生成新版XML
        /// </summary>
        public void CreateNewXMLWM(string sb_ym, string sb_pc, string nsrdj_no, string cpname, DataSet ds_sb, string path, string fbName, string XmlName, string sbType)
        {
            List<string> list = null;
            Dictionary<string, string> dic_ds = null;
            XmlNode rootnode = null;
            string _path;

            try
            {
                // A null DataSet, or one with no tables, writes no file and creates no directory.
                if (ds_sb != null && ds_sb.Tables.Count > 0)
                {
                    _path = path;
                    // The output directory is created before any Save call so that the first save
                    // can succeed.
                    if (!MsFileHelper.IsDir(_path))
                    {
                        MsFileHelper.CreateDir(_path);
                    }
                    //新增一個XmlDocument類別物件doc
                    XmlDocument doc = new XmlDocument();

                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                    // Create the root element
                    XmlElement revisionElement = (XmlElement)doc.CreateElement(DX_element);
                    XmlAttribute revisionAttribute = (XmlAttribute)doc.CreateAttribute(elementname);
                    // The name attribute is fbName wrapped between DX_element and DX_element_end.
                    revisionAttribute.AppendChild(doc.CreateTextNode(DX_element + fbName + DX_element_end));
                    revisionElement.Attributes.Append(revisionAttribute);

                    // Three identical empty reject elements are appended, then the mark attribute,
                    // then the Tl, Reject and Type elements. Children appear in the XML in this
                    // order.
                    revisionElement.AppendChild(doc.CreateElement(DX_element_reject));
                    revisionElement.AppendChild(doc.CreateElement(DX_element_reject));
                    revisionElement.AppendChild(doc.CreateElement(DX_element_reject));

                    XmlAttribute revisionBzIdAttribute = (XmlAttribute)doc.CreateAttribute(elementbz);
                    // The mark attribute uses the same SplitBz value that later names the saved
                    // file, so the two match.
                    revisionBzIdAttribute.AppendChild(doc.CreateTextNode(DX_element + SplitBz(XmlName, fbName) + DX_element_end));
                    revisionElement.Attributes.Append(revisionBzIdAttribute);

                    revisionElement.AppendChild(doc.CreateElement(DX_element_Tl));
                    revisionElement.AppendChild(doc.CreateElement(DX_element_Reject));
                    revisionElement.AppendChild(doc.CreateElement(DX_element_Type));
                    doc.AppendChild(revisionElement);

                    // 创建schemaxml节点
                    XmlElement schemaxml = (XmlElement)doc.CreateElement(DX_element_schemaxml);
                    Dictionary<string, string> dicdata = new Dictionary<string, string>();
                    dicdata.Add(DX_element_MessageClass, "SUPPORT");
                    dicdata.Add(DX_element_MessageReference, "");

                    dicdata.Add(DX_element_HighPersonId, nsrdj_no);
                    dicdata.Add(DX_element_CompanyName, cpname);

                    // The sending time is the local time at the moment the XML is built, formatted
                    // with the datetime format string.
                    dicdata.Add(DX_element_SendingTime, DateTime.Now.ToString(datetime));
                    // When sb_ym is empty, the current year and month are used instead. The enum
                    // member's name serves as the format string.
                    string sState = (string.IsNullOrEmpty(sb_ym) ? DateTime.Now.ToString(CommonEnum.DateFormat.YearAndMonthFormat.ToString()) : sb_ym);
                    // Takes the first four characters as the year and the next two as the month,
                    // each followed by Criterion_Line. With "202403" this gives "2024",
                    // Criterion_Line, "03", Criterion_Line. A value shorter than six characters
                    // makes Substring throw.
                    sState = sState.Substring(0, 4) + CommonConstant.Criterion_Line + sState.Substring(4, 2) + CommonConstant.Criterion_Line;
                    dicdata.Add(CommonEnum.CreateEle.BeginDate.ToString(), sState);
                    // The end date is the date parsed from sState moved forward one month and back
                    // one day. For a first-of-month date such as 1 March this gives 31 March.
                    dicdata.Add(CommonEnum.CreateEle.EndDate.ToString(), DateTimeHelper.Trim_ToDateString(DateTimeHelper.GetDateTime(sState).AddMonths(1).AddDays(-1)));
                    dicdata.Add(DX_element_DeclarationBatchNumber, sb_pc);
                    dicdata.Add(DX_element_DeclarationOrderID, "");

                    // Each dictionary entry becomes one child element of the schema block, holding
                    // its value as text. An empty value gives an empty element.
                    foreach (string item in dicdata.Keys)
                    {
                        XmlElement schemaxmlType = (XmlElement)doc.CreateElement(item);
                        schemaxmlType.AppendChild(doc.CreateTextNode(dicdata[item]));

                        schemaxml.AppendChild(schemaxmlType);
                    }
                    revisionElement.AppendChild(schemaxml);

                    // 创建detail节点
                    XmlElement detailElement = (XmlElement)doc.CreateElement(DX_element_detail);
                    revisionElement.AppendChild(detailElement);


                    //先获取课表所有列名，然后再从课表控件表中，获取列对应的控件,并自动创建XMl节点
                    int commoditycount = 1;
                    Dictionary<string, string> dic_table = Get_NewbzdsDm_List(CommonConstant.FarmatName, DXET_CONST.FXwzsb);
                    Dictionary<string, string> dic_column = Get_NewbzdsDm_List(CommonConstant.FarmatName, DXET_CONST.FxwzsbTable);
                    {
                        string FormatType = string.Empty;
                        // A table named in dic_column only stores its format in FormatType, which
                        // stays in effect for the tables that follow it. A table named in
                        // dic_table is skipped. Only the remaining tables get a fresh
                        // required-field list and control map and are written.
                        foreach (DataTable dr in ds_sb.Tables)
                        {
                            if (!dic_column.Keys.Contains(dr.TableName))
                            {
                                if (!dic_table.Keys.Contains(dr.TableName))
                                {
                                    list = new List<string>();
                                    // Empty type and zcbType are passed, so the control query
                                    // matches rows whose SK_STATE is an empty string.
                                    dic_ds = Get_Control_By_NameWM(dr.TableName, ref list, "", "");
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                FormatType = dic_column[dr.TableName];
                                continue;
                            }
                            //翻译到新的xml中
                            Create_NewtabXmlWM(sb_ym, sb_pc, nsrdj_no, list, _path, doc, detailElement, dr, dic_table, dic_ds, ref commoditycount, FormatType, sbType);

                            // After each written table, the detail count in the schema block is
                            // set to the number of children under the detail element.
                            rootnode = schemaxml.SelectSingleNode(DX_element_Details);
                            rootnode.InnerText = detailElement.ChildNodes.Count.ToString();
                            // The file is saved after every written table to the same path, so
                            // each save overwrites the previous one with the document as built so
                            // far.
                            doc.Save(_path + "\\" + SplitBz(XmlName, fbName) + ".xml");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 通过课表名称获取控件内中文解释,并将必填标识附返回
        /// </summary>
        /// <returns>dic;中文,数据列</returns>
        public Dictionary<string, string> Get_Control_By_NameWM(string tabName, ref List<string> list, string type = "new", string zcbType = "")
        {
            // Keys are control descriptions (CONTR_INFO) and values are column names (CONTR_NAME).
            // Columns marked as required are appended to the caller's list. The list is added to,
            // not cleared.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Rows come ordered by CONTROL_ID, so for a repeated description the row with the
            // lower id is kept.
            DataSet ds = Get_SQL(tabName, type, zcbType);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // A row with both fields empty is ignored. If only one field is empty, it is
                    // filled from the other in the DataRow itself before the row is used.
                    if (row["CONTR_INFO"].ToString() == "" && row["CONTR_NAME"].ToString() == "")
                    {
                        continue;
                    }
                    else
                    {
                        if (row["CONTR_INFO"].ToString() == "" && row["CONTR_NAME"].ToString() != "")
                        {
                            row["CONTR_INFO"] = row["CONTR_NAME"].ToString();
                        }
                        if (row["CONTR_NAME"].ToString() == "" && row["CONTR_INFO"].ToString() != "")
                        {
                            row["CONTR_NAME"] = row["CONTR_INFO"].ToString();
                        }
                        if (row["CONTR_INFO"].ToString() != "")
                        {
                            // Duplicate descriptions are not added a second time, so only the
                            // first row for each description is kept.
                            if (!dic.ContainsKey(row["CONTR_INFO"].ToString()))
                            {
                                dic.Add(row["CONTR_INFO"].ToString(), row["CONTR_NAME"].ToString());
                            }
                        }
                        else
                        {
                            if (!dic.ContainsKey(row["CONTR_NAME"].ToString()))
                            {
                                dic.Add(row["CONTR_NAME"].ToString(), row["CONTR_NAME"].ToString());
                            }
                        }

                        // IS_NEED is cast straight to bool. A DBNull in that column makes the cast
                        // throw InvalidCastException.
                        if ((bool)row["IS_NEED"])//是否必填字段
                        {
                            list.Add(row["CONTR_NAME"].ToString());
                        }
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// The file/mark name of a declaration file: the name pattern filled with the file's name (as 011's
        /// copy of CreateNewXMLWM builds it with string.Format(XmlName, fbName)).
        /// </summary>
        private string SplitBz(string xmlName, string fbName)
        {
            return string.Format(xmlName, fbName);
        }

        private DataSet Get_SQL(string flag, string type, string zcbType)
        {
            string sql = string.Empty;
            // An empty name selects the service link list entry. The package table name, or any
            // name starting with it, selects the declaration collection entry. Any other name is
            // looked up as it stands.
            if (string.IsNullOrEmpty(flag))
            {
                flag = DXET_CONST.FQcdmServiceLinkList;
            }
            else if (flag == CommonConstant.CMDYName)
            {
                flag = DXET_CONST.FQcdmDeclarationColl;
            }
            //如果表名称和套餐表名称一样，需要截取表名，如sb_zb_63Set
            else if (flag.StartsWith(CommonConstant.CMDYName))
            {
                flag = DXET_CONST.FQcdmDeclarationColl;
            }
            // Reads the control definitions whose QUOTE_NAME equals the resolved name and whose
            // SK_STATE equals type, ordered by CONTROL_ID.
            sql = "SELECT CONTROL_ID,CONTR_NAME,CONTR_INFO,TYPE,IS_NULL,WIDTH,JD,SK_STATE,QUOTE_NAME,IS_NEED FROM " + SbTableName.SYS_CONTROLS;
            sql += " WHERE QUOTE_NAME ='" + EscapeSqlValue(flag) + "'";
            sql += "   AND SK_STATE = '" + EscapeSqlValue(type) + "'";
            sql += " ORDER BY CONTROL_ID";
            return declarationDataOperate.QueryData(sql);
        }
    }
}
