/*
 * Builds a gb2312-encoded XML declaration file from a DataSet and helps prepare the files around
 * it. CreateNewXML writes a FEEDBACK root with a DECLAREHEADER whose dates come from SbYm. It
 * fills TableData by passing each table, with the column mapping from Get_Control_By_Name and the
 * schema-code maps from Get_NewbzdsDm_List, to Create_NewtabXml. It then records the entry count,
 * saves the file and hands its path to GetEncryptCodeKey. Other helpers encrypt and zip output,
 * build folder names from SbType, append period dates to codes and rename columns for specific
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace TalviFen
{
    /// <summary>
    /// 创建申报数据(增值税申报数据生成)
    /// </summary>
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// Any exception is logged under "CreatetPrintData" and swallowed, so a failure part-way
        /// leaves no saved file and the caller sees a normal return.
        /// </summary>
        public void CreateNewXML(List<string> listCol, string documentPath, DataSet ds_sb, string fbName, string xmlName, bool errflag)
        {
            try
            {
                if (null == ds_sb || ds_sb.Tables.Count == 0)
                    return;

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "gb2312", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement feedback = xmlDoc.CreateElement("FEEDBACK");
                XmlAttribute exportVersion = xmlDoc.CreateAttribute("type", "version", "urn:schemas.example:declare");
                // The version and start attributes are created with a namespace URI and the "type"
                // prefix, so they serialize as type:version and type:start. They are separate from
                // the plain attributes set with SetAttribute.
                exportVersion.InnerText = "Export12.5" + fbName + ".XSD";
                feedback.Attributes.Append(exportVersion);
                feedback.SetAttribute("pointname", "");
                feedback.SetAttribute("help_pointname", "");
                feedback.SetAttribute("base_pointname", "");
                XmlAttribute startType = xmlDoc.CreateAttribute("type", "start", "urn:schemas.example:declare");
                // xmlName is a format string whose {0} is filled with fbName; the same formatted
                // name is reused for the saved file and the path passed to the encryption step.
                startType.InnerText = "Declare_" + String.Format(xmlName, fbName) + ".x12";
                feedback.Attributes.Append(startType);
                feedback.SetAttribute("help_start", "Market_VATS");
                feedback.SetAttribute("base_start", "");
                xmlDoc.AppendChild(feedback);

                //构造表头
                XmlElement declareHeader = xmlDoc.CreateElement("DECLAREHEADER");
                Dictionary<string, string> listHead = new Dictionary<string, string>();
                listHead.Add("BIZHDTYPE", "INSTALLED");
                listHead.Add("CHANN", "12");
                listHead.Add("TAXCODE", SystemInfoEntitiesInfo.Nsrdj_no);
                listHead.Add("TAXNAME", SystemInfoEntitiesInfo.Cpname);
                listHead.Add("SYSTIME", DateTime.Now.ToString("yyyy-MM-dd"));
                // SbYm must be at least six characters in yyyyMM form; for "202402" this gives
                // "2024-02-01".
                string tmpYearMonth = SbYm.Substring(0, 4) + "-" + SbYm.Substring(4, 2) + "-" + "01";
                listHead.Add("BEGINDATE", tmpYearMonth);
                // The period end is the first day of the next month minus one day: 2024-02-01 →
                // 2024-03-01 → 2024-02-29, so leap years and month lengths come out right.
                listHead.Add("ENDDATE", Convert.ToDateTime(tmpYearMonth).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd"));
                listHead.Add("REMARK", "x00");
                listHead.Add("CZ_ID", "");
                foreach (var pair in listHead)
                {
                    XmlElement headElement = xmlDoc.CreateElement(pair.Key);
                    headElement.InnerText = pair.Value;
                    declareHeader.AppendChild(headElement);
                }
                feedback.AppendChild(declareHeader);
                //构造申报数据
                XmlElement tableData = xmlDoc.CreateElement("TableData");
                feedback.AppendChild(tableData);

                int index = 1;
                // Both maps are keyed by schema code: the first gives the schema name passed to
                // every table's XML, the second gives the table name looked up per DataTable.
                Dictionary<string, string> newbzdsDm_list1 = Get_NewbzdsDm_List("schemacode", "schemaname");
                Dictionary<string, string> newbzdsDm_list0 = Get_NewbzdsDm_List("schemacode", "tablename");
                // Declared outside the loop, so a table with no entry in the tablename map reuses
                // the name found for the previous table.
                string tableName = string.Empty;
                foreach (System.Data.DataTable dt in ds_sb.Tables)
                {
                    if (newbzdsDm_list0.Keys.Contains(dt.TableName))
                    {
                        tableName = newbzdsDm_list0[dt.TableName];
                    }
                    if (dt.TableName == "jsgcxsxx")
                    {
                        // This table is transformed in place before its column mapping is read.
                        Hx_Cl_New(dt);
                    }
                    Dictionary<string, object> rtnObjA8 = Get_Control_By_Name(listCol, dt.TableName);
                    Dictionary<string, string> colNameDic_a8 = rtnObjA8["dic"] as Dictionary<string, string>;
                    // The caller's list is cleared inside Get_Control_By_Name, so the variable
                    // must be rebound to the returned list to get the new column set.
                    listCol = rtnObjA8["list"] as List<string>;
                    // index is a running counter that starts at 1 and is threaded through every
                    // table: each call returns the value the next table continues from.
                    index = Create_NewtabXml(listCol, documentPath, xmlDoc, tableData, dt, newbzdsDm_list1, colNameDic_a8, index, tableName);
                }

                // When the header has no TOTACCOUNT element, one is added before the count is set.
                XmlNode xe_number1 = declareHeader.SelectSingleNode("TOTACCOUNT");
                if (xe_number1 == null)
                    xe_number1 = declareHeader.AppendChild(xmlDoc.CreateElement("TOTACCOUNT"));
                // The count is the number of direct children under TableData after all tables have
                // been added.
                xe_number1.InnerText = tableData.ChildNodes.Count.ToString();
                xmlDoc.Save(documentPath + "\\" + string.Format(xmlName, fbName) + ".xml");
                CommonFunctions.GetEncryptCodeKey(Path.Combine(documentPath, string.Format(xmlName, fbName) + ".xml"));

            }
            catch (Exception ex)
            {
                errflag = true;
                CommonFunctions.WriteExceptionLog(ex, "CreatetPrintData");
                return;
            }
        }

        /// <summary>
        /// Zipping happens only after EncryptDBF succeeds; on failure false is returned with its
        /// message. The archive is encrypted again only when AddCrypt is set.
        /// </summary>
        public bool Encry_zip(string srcPath, string tarPath, out string msg)
        {
            msg = "";
            if (!EncryptDBF(srcPath, out msg))
                return false;

            ZipFile(srcPath, tarPath, false);

            if (AddCrypt)
            {
                Encrytool_Enc(tarPath, "", ETRIMP_Common.CommonEnum.SbType.电子税务局);
            }
            return true;
        }
        /// <summary>
        /// 得到所有控件属性
        /// </summary>
        /// <param name="listCol"></param>
        /// <param name="tabName"></param>
        /// <param name="type"></param>
        /// <param name="zcbType"></param>
        /// <returns></returns>
        public Dictionary<string, object> Get_Control_By_Name(List<string> listCol, string tabName, string type = "new", string zcbType = "")
        {
            // The returned dictionary holds "dic", which maps projectskey to projectskey_old, and
            // "list", which holds the projectskey_old values of rows with SFSNZD set.
            Dictionary<string, object> rtnObj = new Dictionary<string, object>();
            Dictionary<string, string> colNameDic = new Dictionary<string, string>();
            List<string> colNameList = new List<string>();
            DataSet ds = Get_Control_ds(tabName, type, zcbType);
            if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows with neither key are skipped. When only one key is present, it is
                    // copied into the other, and the copy is written back into the DataRow.
                    if (dr["projectskey"].ToString() == "" && dr["projectskey_old"].ToString() == "")
                        continue;
                    if (dr["projectskey"].ToString() == "" && dr["projectskey_old"].ToString() != "")
                        dr["projectskey"] = dr["projectskey_old"].ToString();
                    if (dr["projectskey_old"].ToString() == "" && dr["projectskey"].ToString() != "")
                        dr["projectskey_old"] = dr["projectskey"].ToString();
                    if (dr["projectskey"].ToString() != "")
                    {
                        // On a duplicate projectskey the first row's mapping is kept and later
                        // ones are ignored.
                        if (!colNameDic.ContainsKey(dr["projectskey"].ToString()))
                        {
                            colNameDic.Add(dr["projectskey"].ToString(), dr["projectskey_old"].ToString());
                        }
                    }
                    else
                    {
                        if (!colNameDic.ContainsKey(dr["projectskey_old"].ToString()))
                        {
                            colNameDic.Add(dr["projectskey_old"].ToString(), dr["projectskey_old"].ToString());
                        }
                    }
                    // SFSNZD is cast directly to bool, so a DBNull or non-boolean value in that
                    // column throws here.
                    if ((bool)dr["SFSNZD"])
                        colNameList.Add(dr["projectskey_old"].ToString());
                }

            }
            // This empties the caller's list object itself, and the local is then pointed at the
            // new list. Callers must use the "list" entry rather than their original list.
            listCol.Clear();
            listCol = colNameList;
            rtnObj.Add("dic", colNameDic);
            rtnObj.Add("list", listCol);
            return rtnObj;
        }

        /// <summary>
        /// 取新旧表格编码列表字典数据
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="valueName"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_NewbzdsDm_List(string keyName, string valueName)
        {
            Dictionary<string, string> listDm = new Dictionary<string, string>();
            XmlDocument xmlDoc = _query.GetImportList();
            // The import list must have a templatelist element under its root; each child becomes
            // one entry unless it is filtered out below.
            foreach (XmlNode nd in xmlDoc.DocumentElement["templatelist"].ChildNodes)
            {
                //过滤系统字段
                Regex reg = new Regex("<skfield>1</skfield>");
                // The filter is a plain text match on the node's serialized XML, so any descendant
                // containing exactly <skfield>1</skfield> excludes the node.
                if (!reg.IsMatch(nd.OuterXml))
                {
                    // Dictionary.Add throws on a repeated key value, and a node lacking either
                    // attribute throws when its Value is read.
                    listDm.Add(nd.Attributes[keyName].Value, nd.Attributes[valueName].Value);
                }
            }
            return listDm;
        }
        /// <summary>
        /// 拼接文件路径
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="YSB_DZYSB"></param>
        /// <returns></returns>
        public string Get_path(string cpcode, string sb_ym, string YSB_DZYSB)
        {
            // The checks run in a fixed order, and the first match returns. YSB wins over
            // everything, and HAND wins over SbType. SbType DZ is checked before NSTJ and SBDCDR,
            // so those requests get the DZ path when the type is DZ.
            string[] path;
            if (YSB_DZYSB == "YSB")//申报查询导出
            {
                if (SbType != SbType.FQLS)
                {
                    return string.Concat(cpcode, "", GetSbTypeFolderName(SbType.ToString()));
                }
                return string.Concat(cpcode, "");
            }
            if (YSB_DZYSB == "HAND")
            {
                // For example cpcode "A1", sb_ym "202402" and HAND give "A1202402HAND".
                return string.Concat(cpcode, "", sb_ym, "HAND");
            }
            if (SbType == SbType.DZ)
            {
                return string.Concat(cpcode, "", sb_ym, "DZ");
            }
            if (YSB_DZYSB == "NSTJ")
            {
                // Only the NSTJ form includes the batch value SbPc between the period and the type
                // folder.
                path = new string[] { cpcode, "", sb_ym, "", SbPc, "", GetSbTypeFolderName(SbType.ToString()) };
                return string.Concat(path);
            }
            if (YSB_DZYSB == "SBDCDR")
            {
                return string.Concat(cpcode, "", sb_ym, "SBDCDR");
            }
            path = new string[] { cpcode, "", sb_ym, "", GetSbTypeFolderName(SbType.ToString()) };
            return string.Concat(path);
        }

        /// <summary>
        /// 处理Dr类型的
        /// </summary>
        /// <param name="dt"></param>
        public void Hx_Cl_Old(DataTable dt)
        {
            // Appends the date in SKSSQZ, as eight digits yyyyMMdd, to each row's BZDSDM code.
            foreach (DataRow dr in dt.Rows)
            {
                if (IsSeparatedDateFormat())
                {
                    // Separated dates such as "2024-02-29" are read at offsets 0, 5 and 8 to skip
                    // the dashes, and "20240229" is appended.
                    dr["BZDSDM"] = dr["BZDSDM"].ToString() + dr["SKSSQZ"].ToString().Substring(0, 4) + dr["SKSSQZ"].ToString().Substring(5, 2) + dr["SKSSQZ"].ToString().Substring(8, 2);
                }
                else
                {
                    // Compact dates such as "20240229" are read at offsets 0, 4 and 6. Values
                    // shorter than the offsets need throw ArgumentOutOfRangeException.
                    dr["BZDSDM"] = dr["BZDSDM"].ToString() + dr["SKSSQZ"].ToString().Substring(0, 4) + dr["SKSSQZ"].ToString().Substring(4, 2) + dr["SKSSQZ"].ToString().Substring(6, 2);
                }

            }
        }
        
        /// <summary>
        /// 将dt中的column名改为XML模板中sflxmc的名称
        /// </summary>
        /// <param name="dt"></param>
        public void Update_ColumnName(DataTable dt)
        {
            try
            {
                // At most one rename runs, chosen by table name and the column being present;
                // other tables are left unchanged.
                if (null != dt)
                {
                    if (dt.TableName == "SB18" && dt.Columns.Contains("TDSB18"))
                    {
                        dt.Columns["TDSB18"].ColumnName = "TDSB18";
                    }
                    else if ((dt.TableName == "th_yzzzssnszjmx" || dt.TableName == "a52") && dt.Columns.Contains("khzf"))
                    {
                        // Both tables share this rename of khzf to Basz_khzf.
                        dt.Columns["khzf"].ColumnName = "Basz_khzf";
                    }
                    else if (dt.TableName == "th_yjsbbdksmx" && dt.Columns.Contains("jjclsntj"))
                    {
                        dt.Columns["jjclsntj"].ColumnName = "CZ_ID";
                    }
                }


            }
            catch { };


        }
    }
}
