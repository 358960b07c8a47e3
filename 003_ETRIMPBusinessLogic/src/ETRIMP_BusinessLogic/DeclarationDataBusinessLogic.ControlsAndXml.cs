/*
 * Builds SQL queries over the local declaration tables and writes declaration data out as an XML
 * transfer file. Get_Control_ds picks a table from the head-table name and adds filters for
 * declaration type and import/export kind. CreateNewXML builds the DATATRANSFER root, fills a HEAD
 * block from the company data and the _sbym period, and then passes each table of the DataSet to
 * Get_Control_By_Name and Create_NewtabXml, which add entries under DECL_INFO. Get_NewbzdsDm_List
 * supplies the code maps it uses. Once all tables are written, DATA_SIZE is set to the entry
 * count, and the file is saved and passed to GetEncryptCodeKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using ETRIMP_Common;
using System.IO;
using System.Text.RegularExpressions;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        #region 根据不同的主表和明细表查询不同的本地已申报表

        /// <summary>
        /// 根据不同的主表和明细表查询不同的本地已申报表
        /// </summary>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {

            string strSql = string.Empty;
            // The two tr_ head names are swapped for their ty_ counterparts, so both kinds of head
            // read the same ty_ table with "_b" appended.
            if (tabName == Commonfun.tr_sb_exp_Head)
            {
                tabName = Commonfun.ty_sb_exp_Head;
            }
            if (tabName == Commonfun.tr_sb_Head)
            {
                tabName = Commonfun.ty_sb_Head;
            }
            // "1 = 1" lets every later filter begin with AND, whichever of them apply.
            strSql = "select* from " + tabName + "_b where 1 = 1 ";
            // type is compared with the enum's numeric value as a string. Any value other than the
            // two checked here adds no status filter.
            if (type == Convert.ToInt32(Commonfun.TypeEnum.supplementaryNvoice).ToString())
            {
                strSql += "AND  BDBZ = '2' ";
            }
            else if (type == Commonfun.isExport)
            {
                strSql += "AND SBZT = '8' ";
            }
            // A zcbType that matches neither enum value adds no ZCBLX filter, so rows of both
            // kinds come back.
            if (zcbType == Convert.ToInt32(Commonfun.RepPortEnum.import).ToString())
            {
                strSql += "AND ZCBLX = '" + Commonfun.ZCBLX_JK + "' ";
            }
            else if (zcbType == Convert.ToInt32(Commonfun.RepPortEnum.export).ToString())
            {
                strSql += "AND ZCBLX = '" + Commonfun.ZCBLX_CK + "' ";
            }
            return declarationDataOperate.QueryData(strSql);
        }
        #endregion

        #region  处理合同数据
        /// <summary>
        /// 处理合同数据
        /// </summary>
        /// <param name="dt"></param>
        public void Hx_Cl_Old(DataTable dt)
        {
            foreach (DataRow drzb in dt.Rows)
            {
                // Text and code are appended to the existing value, so each extra call on the same
                // table appends them again.
                drzb["XSDW"] = drzb["XSDW"].ToString() + drzb["XSDW_TEXT"] + drzb["XSDW_RYDM"];
                drzb["GMDW"] = drzb["GMDW"].ToString() + drzb["GMDW_TEXT"] + drzb["GMDW_RYDM"];
            }
        }
        #endregion

        #region 修改批量申报字段

        /// <summary>
        /// 修改批量申报字段
        /// </summary>
        /// <param name="dt"></param>
        public void Update_ColumnName(DataTable dt)
        {
            try
            {
                // Only the first branch whose table name matches runs, and it renames at most one
                // column. Tables with other names are left unchanged.
                if (dt != null)
                {
                    if (dt.TableName == Commonfun.ty_sb_Head)//统一表头
                    {
                        if (dt.Columns.Contains("申报表编号"))
                        {
                            dt.Columns["申报表编号"].ColumnName = "shbbh";
                        }
                    }
                    else if (dt.TableName == Commonfun.ty_sb_exp_Head || dt.TableName == Commonfun.tr_sb_Head)
                    {
                        if (dt.Columns.Contains("海关进出口标志"))
                        {
                            dt.Columns["海关进出口标志"].ColumnName = "hgdm";
                        }
                    }
                    else if (dt.TableName == Commonfun.tr_sb_exp_Head)
                    {
                        if (dt.Columns.Contains("贸易国别REGION_CODE"))
                        {
                            dt.Columns["贸易国别REGION_CODE"].ColumnName = "mydm";
                        }
                    }
                }
            }
            catch
            {
            }
        }
        
        #endregion

        #region 生成新xml，参照交流组

        /// <summary>
        /// 生成明细
        /// </summary>
        /// <param name="listCol"></param>
        /// <param name="cpname"></param>
        /// <param name="nsrdj_no"></param> //备案号 + 业务编号
        /// <param name="ds_sb"></param>
        /// <param name="path"></param>
        /// <param name="fbName"></param>
        /// <param name="xmlName"></param>
        /// <param name="errflag"></param>
        public void CreateNewXML(List<string> listCol, string cpname, string nsrdj_no, DataSet ds_sb, string path, string fbName, string xmlName, bool errflag)
        {
            try
            {
                // A null or empty DataSet returns without creating any file.
                if (ds_sb == null || ds_sb.Tables.Count == 0)
                {
                    return;
                }
               
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.AppendChild(xmldoc.CreateXmlDeclaration("1.0", "GB2312", null));
                XmlElement data = xmldoc.CreateElement("DATATRANSFER");//外层
                XmlAttribute xmlAttr = xmldoc.CreateAttribute("filename", "", "");
                xmlAttr.InnerText = "[" + fbName + "]_[SAVE]_[TOPORTDATADECLARE]_DATATRANSFER_V[1.0.0]";
                data.Attributes.Append(xmlAttr);
                data.SetAttribute("version", "1.0.0");
                data.SetAttribute("portnumber", "1.0.0");
                data.SetAttribute("COPERATOPRCODE", "1.0.0");
                XmlAttribute xmlAttr2 = xmldoc.CreateAttribute("filename", "", "");
                // xmlName is a format string that takes fbName as argument {0}. The same formatted
                // name becomes the saved file name below.
                xmlAttr2.InnerText = "[" + string.Format(xmlName, fbName) + "]_[SAVE]_[TOPORTDATADECLARE]_DATACONTENT_V[1.0.0]";
                // Appending an attribute with an existing name replaces the earlier one, so this
                // DATACONTENT value is the filename attribute that ends up in the document.
                data.Attributes.Append(xmlAttr2);
                data.SetAttribute("customsnumber", "SBGXCSJKF");
                data.SetAttribute("sendnumber", "@sender");
                xmldoc.AppendChild(data);
                //********** head begin
                XmlElement head = xmldoc.CreateElement("HEAD");//head
                Dictionary<string, string> dicColumn = new Dictionary<string, string>
                 {
                     {"ICPR_CODE","2"},
                     {"ENT_CHECK_NO",""},//海关编码通常为空
                   {"ENT_IE_CODE",nsrdj_no},
                   {"ENT_NAME",cpname},
                   {"TIMESTAMP",System.DateTime.Now.ToString("yyyyMMddHHmmss")},//发送时间戳
                 };
                // _sbym must hold at least six characters in yyyyMM form; it becomes the
                // first day of that month as "yyyy-MM-01", which Convert.ToDateTime parses.
                string bzdsDm = _sbym.Substring(0, 4) + "-" + _sbym.Substring(4, 2) + "-" + "01";
                dicColumn.Add("START_DATE", bzdsDm);
                // For _sbym "202402": "2024-02-01" plus one month is 2024-03-01, minus one day is
                // 2024-02-29, written as "20240229000000". START_DATE keeps the "yyyy-MM-01" form.
                dicColumn.Add("END_DATE", Convert.ToDateTime(bzdsDm).AddMonths(1).AddDays(-1).ToString("yyyyMMddHHmmss"));
                dicColumn.Add("OPERATOP_CODE","11");
                dicColumn.Add("MSG_SIGN", "");
                // DATA_SIZE is left empty here and filled in after all tables have added their
                // entries.
                dicColumn.Add("DATA_SIZE", "");
                XmlElement headChd;
                foreach (var s in dicColumn.Keys)
                {
                    headChd = xmldoc.CreateElement(s);
                    headChd.InnerText = dicColumn[s];
                    head.AppendChild(headChd);//head子节点
                }
                data.AppendChild(head);
                //********** head   end

                //********** DeclInfo begin
                XmlElement DECL_INFO = xmldoc.CreateElement("DECL_INFO");//BASIC
                data.AppendChild(DECL_INFO);
                // numCount is passed by ref, so numbering carries on from one table to the next
                // instead of restarting.
                int numCount = 1;
                //新产品库
                Dictionary<string, string> dic_NewbzdsDm_col = Get_NewbzdsDm_List("DefCode", "CODE");
                // Both maps are keyed by DefCode. One gives CODE for column lookups, the other
                // gives Columncode as the table code.
                Dictionary<string, string> dic_NewbzdsDm_table = Get_NewbzdsDm_List("DefCode", "Columncode");
                string tableCode = string.Empty;
                foreach (DataTable dt in ds_sb.Tables)
                {
                    // If a table name is not in the map, tableCode keeps the previous table's
                    // value, or stays empty for the first table.
                    if (dic_NewbzdsDm_table.Keys.Contains(dt.TableName))
                    {
                        tableCode = dic_NewbzdsDm_table[dt.TableName];
                    }
                    if (dt.TableName == Commonfun.ty_sb_exp_Head)
                    {
                        // Merges the seller and buyer text and code columns before those rows are
                        // exported.
                        Hx_Cl_New(dt);
                    }
                    // listCol is passed by ref, so whatever Get_Control_By_Name leaves in it is
                    // what Create_NewtabXml receives.
                    var dicTable = Get_Control_By_Name(ref listCol, dt.TableName, Commonfun.isExport, "");
                    if (dt.TableName.Equals(Commonfun.spgl_sb_mx))
                    {
                        // Dictionary.Add throws if these keys are already present. The outer catch
                        // would then end the export.
                        dicTable.Add("ZXH", "ZXH");
                        dicTable.Add("FLBZ", "FLBZ");
                    }
                    Create_NewtabXml(_sbym, listCol, nsrdj_no, path, xmldoc, DECL_INFO, dt, dic_NewbzdsDm_col, dicTable, ref numCount,tableCode);
                }
                XmlNode nd = head.SelectSingleNode("DATA_SIZE");
                // The count is the number of child nodes Create_NewtabXml appended under
                // DECL_INFO.
                nd.InnerText = DECL_INFO.ChildNodes.Count.ToString();
                xmldoc.Save(path + "\\" + string.Format(xmlName, fbName) + ".xml");
              // Receives the same path that was just saved, built here with Path.Combine.
              ETRIMP_Common.CommonFunctions.GetEncryptCodeKey(Path.Combine(path,string.Format(xmlName,fbName)+".xml"));
                
 
            }
            catch (Exception ex)
            {
                errflag = true;
                // Any exception, for example from a short _sbym, is logged and not rethrown. If it
                // happens before Save, no file is written.
                CommonFunctions.WriteExceptionLog(ex, "添加XML节点错误!");
            }
        }
        /// <summary>
        /// 合同
        /// </summary>
        /// <param name="dt"></param>
        public void Hx_Cl_New(DataTable dt)
        {
            foreach (DataRow drzb in dt.Rows)
            {
                // The old value is replaced rather than appended to, so repeated calls give the
                // same result, unlike Hx_Cl_Old.
                drzb["XSDW"] = drzb["XSDW_TEXT"].ToString() + drzb["XSDW_RYDM"];
                drzb["GMDW"] = drzb["GMDW_TEXT"].ToString() + drzb["GMDW_RYDM"];
            }
        }
        #endregion

        /// <summary>
        /// 通过后台传过来的非字符型参数指定条件，获取指定表中的数据集
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">查询条件</param>
        /// <param name="pam">参数数值</param>
        /// <returns></returns>
        public DataSet Sel_GetDataSet(string tabName, string args = "", object[] pam = null)
        {
            string sqlText = default(string);
            // A null or empty args selects the whole table. Otherwise args is placed after WHERE
            // exactly as given.
            if (string.IsNullOrEmpty(args))
            {
                sqlText = "SELECT * FROM " + tabName;
            }
            else
            {
                sqlText = args != null && args.Count() != 0 ? "SELECT * FROM " + tabName + " WHERE " + args : "SELECT * FROM " + tabName;
            }
            return declarationDataOperate.QueryData(sqlText);
        }

        /// <summary>
        /// Reads the Base_Tables children from dataQuery.GetImportList and maps one attribute of
        /// each to another.
        /// </summary>
        public Dictionary<string, string> Get_NewbzdsDm_List(string keyName, string valueName)
        {
            Dictionary<string, string> dics = new Dictionary<string, string>();
            System.Xml.XmlDocument xmldoc = dataQuery.GetImportList();
            foreach (XmlNode item in xmldoc.DocumentElement["Base_Tables"].ChildNodes)
            {
                var att = new Regex(@"\.+");
                // The pattern matches any '.' in the node's outer XML, so any entry with a dot in
                // a name or attribute value is skipped.
                if (!att.IsMatch(item.OuterXml))
                {
                    // A repeated key throws ArgumentException. A missing attribute makes the
                    // indexer return null, so .Value throws.
                    dics.Add(item.Attributes[keyName].Value, item.Attributes[valueName].Value);
                }
            }
            return dics;
        }
    }
}
