/*
 * Turns a DataSet of declaration report tables into an XML declaration file and supplies the
 * lookups and column fixes that step needs. Get_Control_ds picks a named query from a type and
 * form code and runs it for a quoted list of table names. CreateNewXML builds an Sb_Info root
 * holding a CommonData header and a Data section. For each table it gets a column mapping from
 * Get_Control_By_Name and hands both to Create_NewtabXml, which appends under Data. It then writes
 * the Data child count into sbrwsl, saves the file under the 申报文件 folder of path, and passes that
 * file to GetEncryptCodeKey.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// The query name starts from the Bqlms query; type "2" or "3" switches it to the Wzxbq
        /// query, "_V2" is always added, and the form code may add one suffix, so type "2" with
        /// zcbType "SBB10" gives "BA_Table.Query_Wzxbq_Cl_V2_SBB10"; type, zcbType and tabName must
        /// not be null because each is tested with Equals.
        /// </summary>
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string SQLNAME = "BA_Table.Query_Bqlms_Cl";
            if (type.Equals("2"))
                SQLNAME = "BA_Table.Query_Wzxbq_Cl";
            else if (type.Equals("3"))
                SQLNAME = "BA_Table.Query_Wzxbq_Cl";
            SQLNAME += "_V2";

            if (zcbType.Equals("SBB39A"))
                SQLNAME += "_39A";

            if (zcbType.Equals("SBB10"))
                SQLNAME += "_SBB10";
            else if (zcbType.Equals("SBB11"))
                SQLNAME += "_SBB11";
            else if (zcbType.Equals("SBB1314"))
                SQLNAME += "_SBB1314";
            else if (zcbType.Equals("SBB17"))
                SQLNAME += "_SBB17";
            else if (zcbType.Equals("SBB2021"))
                SQLNAME += "_SBB2021";

            // Only these three names change: their ASCII parentheses are swapped for the
            // full-width form, and any other name passes unchanged.
            if (tabName.Equals("所得税弹性征收表(单位)"))
                tabName = "所得税弹性征收表（单位）";
            else if (tabName.Equals("所得税弹性征收表(个人)"))
                tabName = "所得税弹性征收表（个人）";
            else if (tabName.Equals("所得税弹性征收表(定率)"))
                tabName = "所得税弹性征收表（定率）";

            // The names become one SQL list argument: quotes are doubled, then each comma becomes
            // "','", then the whole is wrapped in quotes, so "A,B" becomes "'A','B'".
            return dataOperate.Get_DataSet(SQLNAME, new object[] { "'" + tabName.Replace("'", "''").Replace(",", "','") + "'" });
        }

        //重新修改EXCEL的Col列顺序
        public void Hx_Cl_Old(System.Data.DataTable dt)
        {
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // TYXZH is rebuilt from the YHRDM prefix; in the last branch "TabCl_ZCBD3" yields
                // "3" padded to "03" plus "3", giving "033", and in the TabCl_11 branch
                // "TabCl_112" yields "12" plus "0", giving "120".
                if ((dr["YHRDM"].ToString()).StartsWith("sqlcl39_"))
                    dr["TYXZH"] = ((dr["YHRDM"].ToString()).Replace("sqlcl39_", "")).PadLeft(2, '0') + ((dr["YHRDM"].ToString()).Replace("TabCl_ZCBD", ""));
                else if ((dr["YHRDM"].ToString()).StartsWith("TabCl_10"))
                    dr["TYXZH"] = (dr["YHRDM"].ToString()).Replace("TabCl_1", "");
                else if ((dr["YHRDM"].ToString()).StartsWith("TabCl_11"))
                    dr["TYXZH"] = (dr["YHRDM"].ToString()).Replace("TabCl_1", "") + "0";
                else
                    dr["TYXZH"] = ((dr["YHRDM"].ToString()).Replace("TabCl_ZCBD", "")).PadLeft(2, '0') + ((dr["YHRDM"].ToString()).Replace("TabCl_ZCBD", ""));
            }
        }

        /// <summary>
        /// At most one column is renamed, chosen by table name and only when that column exists; a
        /// null table or any other name leaves it unchanged, and any exception is swallowed.
        /// </summary>
        public void Update_ColumnName(System.Data.DataTable dt)
        {
            //重命名列名
            try
            {
                if (dt != null)
                {
                    switch (dt.TableName)
                    {
                        case "master":
                            if (dt.Columns.Contains("LrRq"))
                            {
                                dt.Columns["LrRq"].ColumnName = "LRRQ";
                            }
                            break;
                        case "Tys_Sk_ZCBD_35":
                        case "Tys_Sk_ZCBD_37":
                            if (dt.Columns.Contains("SBDJR"))
                            {
                                dt.Columns["SBDJR"].ColumnName = "SBRDJ";
                            }
                            break;
                        case "Tys_Sk_ZCBD_801_BASIC":
                            if (dt.Columns.Contains("FYJSDJKSRQ"))
                            {
                                dt.Columns["FYJSDJKSRQ"].ColumnName = "JSDJKSRQ";
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 改造XML
        /// </summary>
        /// <param name="cpname">产品名称</param>
        /// <param name="nsrdj_no">纳税人登记号</param>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="ds_sb">申报表</param>
        public void CreateNewXML(List<string> listCol, string cpcode, string cpname, string nsrdj_no, string sb_ym, DataSet ds_sb, string path, string fbName, string xmlName, bool errflag, string sbWays)
        {
            try
            {
                // With no DataSet or no tables the method returns before any file is written.
                if (ds_sb == null || ds_sb.Tables.Count == 0) return;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));

                XmlElement xe = xmlDoc.CreateElement("Sb_Info");
                XmlAttribute xeAttribute = xmlDoc.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                xeAttribute.InnerText = @"http://203.0.113.10/itp/jsp/em/" + fbName + "_Sbdata.xsd";
                xe.Attributes.Append(xeAttribute);
                //添加属性
                xe.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xe.SetAttribute("xsi:schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                xe.SetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");

                //添加XSD路径
                XmlAttribute isSchema = xmlDoc.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                isSchema.InnerText = @"http://203.0.113.10/itp/jsp/em/"
                    + string.Format(xmlName, fbName) + ".xsd";
                // Appending an attribute with the same name replaces the earlier one, so the
                // schema location built from xmlName wins over the one built on the line above;
                // xmlName is a format string whose {0} receives fbName.
                xe.Attributes.Append(isSchema);

                //添加xsd路径属性
                xe.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xe.SetAttribute("xsi:schemaLocation", "http://203.0.113.10/itp/jsp/em/_Sbdata.xsd");

                xmlDoc.AppendChild(xe);

                XmlElement xe0 = xmlDoc.CreateElement("CommonData");
                // sb_ym must start with six digits in yyyyMM form: "202402" gives skssqq
                // "2024-02-01" and skssqz "2024-02-29", because the end date is the first of the
                // next month minus one day; sbrq is today's date.
                Dictionary<string, string> Dict = new Dictionary<string, string>
                {
                    {"sbrwlx"  ,"02" },
                    {"yhrdm"   ,""  },
                    {"nsrdjhm" ,nsrdj_no},
                    {"nsrmc"   ,cpname},
                    {"sbrq"    ,DateTime.Now.ToString("yyyy-MM-dd")},
                    {"skssqq"  ,sb_ym.Substring(0, 4) + "-" + sb_ym.Substring(4, 2) + "-01"},
                    {"skssqz"  ,Convert.ToDateTime(sb_ym.Substring(0, 4) + "-" + sb_ym.Substring(4, 2) + "-01").AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd")},
                    {"zsswjgdm" ,"10104000000"},
                    {"jdbs",""}
                };
                foreach (string key in Dict.Keys)
                {
                    XmlElement xez = xmlDoc.CreateElement(key);
                    xez.InnerText = Dict[key];
                    xe0.AppendChild(xez);
                }
                xe.AppendChild(xe0);

                XmlElement xe1 = xmlDoc.CreateElement("Data");
                xe.AppendChild(xe1);

                //界面需求以界面XMLDesigner配置为准
                Dictionary<string, string> dictSbflXml = Get_NewbzdsDm_List("id", "xmlcode");
                Dictionary<string, string> dictSheetName = Get_NewbzdsDm_List("id", "xmlSheetName");

                // errorFlag is threaded through the tables, with each Create_NewtabXml result fed
                // into the next call.
                int errorFlag = 1;
                string strid = string.Empty;
                foreach (DataTable dt in ds_sb.Tables)
                {
                    // strid is not reset, so a table missing from the sheet lookup reuses the
                    // previous table's value.
                    if (dictSheetName.Keys.Contains(dt.TableName)) strid = dictSheetName[dt.TableName];

                    //主表数据
                    if (dt.TableName == @"收入及财务能力情况统计表")
                        Hx_Cl_New(dt);

                    // Get_Control_By_Name returns the mapping under "Dict" and an updated column
                    // list under "listCol"; that list replaces listCol and carries over to the
                    // next table.
                    Dictionary<string, object> Dict1 = Get_Control_By_Name(listCol, dt.TableName, "3", "");
                    Dictionary<string, string> Dict2 = Dict1["Dict"] as Dictionary<string, string>;
                    listCol = Dict1["listCol"] as List<string>;
                    errorFlag = Create_NewtabXml(sb_ym, listCol, nsrdj_no, path, xmlDoc, xe1, dt, dictSbflXml, Dict2, errorFlag, strid, sbWays);
                }

                //把申报表数量重新赋值
                XmlNode xmlNode = xe0.SelectSingleNode("sbrwsl");
                // sbrwsl is not one of the header keys, so it is created here and set after all
                // tables, to the number of Data children.
                if (xmlNode == null)
                    xmlNode = xe0.AppendChild(xmlDoc.CreateElement("sbrwsl"));
                xmlNode.InnerText = xe1.ChildNodes.Count.ToString();

                // path is joined by plain concatenation, so it must end with a separator, and the
                // 申报文件 folder must already exist, otherwise Save throws and the error goes to the
                // catch below.
                xmlDoc.Save(path + @"" + "申报文件\\" +
                    string.Format(xmlName, fbName) + ".xml");
                CommonFunctions.GetEncryptCodeKey(System.IO.Path.Combine(path + @"" + "申报文件\\",
                    string.Format(xmlName, fbName) + ".xml"));
            }
            catch (Exception ex)
            {
                errflag = true;
                // Failures are logged and not rethrown, so the caller gets no exception even when
                // no file was written.
                CommonFunctions.WriteExceptionLog(ex, "生成报文，系统出错。请检查报表数据和映射关系，联系管理员。");
            }
        }

        /// <summary>
        /// 惠民惠台惠侨惠港澳人员-表头列宽（修改书写方式）
        /// </summary>
        /// <param name="dt"></param>
        public void Hx_Cl_New(System.Data.DataTable dt)
        {
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // Each TYXZH becomes COLNUM minus one, so COLNUM 3 gives 2; a COLNUM that cannot
                // be converted to an integer throws.
                dr["TYXZH"] = Convert.ToInt32(dr["COLNUM"])-1;
            }
        }

        /// <summary>
        /// 查询整个数据集
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="args">额外条件</param>
        /// <param name="pam">参数</param>
        /// <returns></returns>
        public DataSet Sel_GetDataSet(string tabName, string args = "", object[] pam = null)
        {
            string sqln = "Query_Zwzc_Basic";
            // A null or empty args selects the "_V2" query and anything else selects "_V3", and
            // args is passed along with tabName.
            if (string.IsNullOrEmpty(args))
            {
                sqln += "_V2";
            }
            else
            {
                sqln += "_V3";
            }
            return dataOperate.Get_DataSet(sqln, tabName, args);
        }

        /// <summary>
        /// 新安新公申报系统Xml标识代码转换
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> Get_NewbzdsDm_List(string keyName, string valueName)
        {
            Dictionary<string, string> dicts = new Dictionary<string, string>();
            var xmlDoc = query.GetImportList();
            Regex reg = null;
            // Each child of Rows adds one entry, keyed by the keyName attribute and valued by the
            // valueName attribute; nodes whose XML matches the pattern are skipped, a repeated key
            // makes Add throw, and a missing attribute raises a null reference.
            foreach (XmlNode node in xmlDoc.DocumentElement["Rows"].ChildNodes)
            {
                reg = new Regex("<機組狀態.{0,}");
                if (!reg.IsMatch(node.OuterXml))
                    dicts.Add(node.Attributes[keyName].Value, node.Attributes[valueName].Value);
            }
            return dicts;
        }
    }
}
