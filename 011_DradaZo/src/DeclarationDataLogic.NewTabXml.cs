/*
 * Writes the rows of a DataTable into one or more grid XML files, in batches of
 * GlobalSystemParam.CreateTabXmlFbNum rows per file, and saves each file under localPath\abc. The
 * dic mapping gives the source column names; each one becomes an element name via editTxt, or via
 * a fixed rename for certain table and key pairs. A long chain of name-based rules then formats or
 * defaults each cell value. For every table except TCBGLPZ, each saved file is also recorded as a
 * GridSon entry under the caller's gridNode in xmlObj. The running rowNo counter is returned so
 * the caller can number entries across several calls.
 */
namespace DradaZo
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml;
    using ETRIMP_Common;

    public partial class DeclarationDataLogic
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Create_NewtabXml(string sb_ym, List<string> listCol, string nsrdj_no, string localPath, XmlDocument xmlObj, XmlElement gridNode, DataTable dt, Dictionary<string, string> dicBzds, Dictionary<string, string> dic, int rowNo, string nodeName, string LocalOrOnline)
        {
            // Filled only when the mapping has the key XZQHSZ_DM; otherwise it stays empty and
            // every XZQHSZ_DM cell is written as an empty string. Add throws if the query returns
            // the same XZQHSZ_DM value twice.
            Dictionary<string, string> xzqhDic = new Dictionary<string, string>();
            if (dic.Keys.Contains("XZQHSZ_DM"))
            {
                using (DataSet dataSet = dataOperate.Query("SELECT SZ.XZQHSZDMBWH, SZ.XZQHSZ_DM FROM TCBGLXZQHSZFLXXMXDZB SZ WHERE 1 = 1"))
                {
                    if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataRow dr in dataSet.Tables[0].Rows)
                        {
                            xzqhDic.Add(dr["XZQHSZ_DM"].ToString(), dr["XZQHSZDMBWH"].ToString());
                        }
                    }
                }
            }
            // File count is the ceiling of rows divided by batch size. For example, 250 rows with
            // a batch size of 100 gives 3 files, and 200 rows gives exactly 2. The batch size must
            // be positive.
            int num = dt.Rows.Count;
            int num2 = GlobalSystemParam.CreateTabXmlFbNum;
            int num3 = ((num % num2) == 0) ? (num / num2) : ((num / num2) + 1);

            // Runs at least once, so an empty table still produces one file.
            for (int j = 0; j < ((num3 == 0) ? 1 : num3); j++)
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null)); //1.创建xml声明

                // 创建根节点
                XmlElement root = doc.CreateElement("ROOT");
                // The prefix is ns and the namespace URI is "category"; the TABLENAME attribute
                // below uses the same pair.
                XmlAttribute root_ClassName = doc.CreateAttribute("ns", "CLASSNAME", "category");
                if (dt.TableName == "TCBGLPZ")
                {
                    root_ClassName.InnerText = "TCBGLPZ";
                }
                else
                {
                    root_ClassName.InnerText = "G" + nodeName + "GRIDCCH";
                }
                root.Attributes.Append(root_ClassName);
                root.SetAttribute("DATASOURCENAME", "KeyValue");
                root.SetAttribute("COLUMNNAME", "KeyValue");
                root.SetAttribute("BUILDCHILD", "KeyValue");
                XmlAttribute tabName = doc.CreateAttribute("ns", "TABLENAME", "category");
                if ("TCBGLPZ".Equals(dt.TableName))
                {
                    tabName.InnerText = "HEAD_DATABASE_TABLE";
                }
                else
                {
                    // dicBzds must contain the table name here, or the indexer throws.
                    tabName.InnerText = "DTKC_SUBMIT_DATA_MODAL_DECLARE_" + dicBzds[dt.TableName] + "_GRIDMX";
                }
                root.Attributes.Append(tabName);
                root.SetAttribute("GROUPOBJECTDATASOURCE", "GROUP_ARRAY");
                root.SetAttribute("GROUPOBJECTCLASSNAME", "DataModal");
                doc.AppendChild(root);

                //创建grid节点
                XmlElement gridNodeZb;
                if (dt.TableName == "TCBGLPZ")
                {
                    gridNodeZb = doc.CreateElement("G");
                }
                else
                {
                    gridNodeZb = doc.CreateElement("G" + nodeName + "GRIDCCH");
                }

                //字段映射
                Dictionary<string, string> dic_child = new Dictionary<string, string>();
                // Keys are copied into an array first, so the lookups below read dic through a
                // fixed snapshot of its keys.
                string[] array = new string[dic.Keys.Count];
                dic.Keys.CopyTo(array, 0);
                foreach (string key in array)
                {
                    // The first matching rule decides the element name for a key; any other key
                    // uses editTxt of its column name. Add throws if two keys produce the same
                    // element name.
                    if ("TCBGLPZMX".Equals(dt.TableName) && "SBBTAO".Equals(key))
                    {
                        dic_child.Add("REPORTCARDNAME", dic[key]);
                    }
                    else if ("AMARKETADJH-YYBKT-1,DTKC_submit_AMARKETTRANSACT".Contains(dt.TableName) && "DDURINGMARKETID".Equals(key))
                    {
                        dic_child.Add("TYDURINGMARKETID", dic[key]);
                    }
                    else if ("AREL".Equals(dt.TableName) && "NIMPLEMENTATIONNO".Equals(key))
                    {
                        dic_child.Add("TYIMPLEMENTATIONNO", dic[key]);
                    }
                    else if ("DLYJLACTION".Equals(dt.TableName))
                    {
                        // For this table only, the edited name can be replaced through ReturnField
                        // when field renaming is switched on.
                        if (GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.None)
                        {
                            dic_child.Add(ReturnField(editTxt(dic[key]), false), dic[key]);
                        }
                        else
                        {
                            dic_child.Add(editTxt(dic[key]), dic[key]);
                        }
                    }
                    else
                    {
                        dic_child.Add(editTxt(dic[key]), dic[key]);
                    }
                }

                // Covers rows j*num2 up to (j+1)*num2-1. For example, with j=1 and num2=100 this
                // is rows 100 to 199; the last batch stops at the break once k reaches the row
                // count.
                for (int k = j * num2; k < ((j + 1) * num2); k++)
                {
                    XmlElement dtNode;
                    if (dt.TableName == "TCBGLPZ")
                    {
                        dtNode = doc.CreateElement("DATA");
                    }
                    else
                    {
                        dtNode = doc.CreateElement("G" + nodeName + "GRIDCCHGRIDMX");
                    }
                    // Past the last row the loop ends. If the table is empty, one empty row
                    // element is appended first, so the file still contains a placeholder row.
                    if (k >= num)
                    {
                        if (num != 0)
                        {
                            break;
                        }
                        else
                        {
                            gridNodeZb.AppendChild(dtNode);
                            break;
                        }
                    }
                    foreach (string k0 in dic_child.Keys)
                    {
                        XmlElement dataNode = doc.CreateElement(k0);
                        if (k >= num)
                        {
                            dataNode.InnerText = "";
                        }
                        else
                        {
                            // Setting InnerText here has no effect, because continue skips the
                            // AppendChild below; a mapped column the table lacks is left out of
                            // the row entirely.
                            if (!dt.Columns.Contains(dic_child[k0]))
                            {
                                dataNode.InnerText = "";
                                continue;
                            }

                            DataColumn dc = dt.Columns[dic_child[k0]];
                            // Branches are checked in order and the first match wins. A filled
                            // DateTime column is always formatted here, so later date defaults
                            // only see empty cells.
                            if (dc.DataType == typeof(DateTime) && dt.Rows[k][dc.ColumnName].ToString() != "")
                            {
                                dataNode.InnerText = Convert.ToDateTime(dt.Rows[k][dc.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else if (k0 == "QDRQ" || k0 == "SWJGDM" || k0 == "HZRQ" || k0 == "SQR" || k0 == "SCKJRQ" || k0 == "JSRQ" || k0 == "CGSDSJ")
                            {
                                if (dt.Rows[k][dc.ColumnName].ToString() != "")
                                {
                                    dataNode.InnerText = Convert.ToDateTime(dt.Rows[k][dc.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else
                                {
                                    dataNode.InnerText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            else if (dt.Rows[k][dc.ColumnName].ToString() == "" && (k0 == "SLRQ" || k0 == "PZRQ" || k0 == "BAPZRQ"))
                            {
                                dataNode.InnerText = "1900-01-01 00:00:00";
                            }
                            else if (k0 == "WSH")
                            {
                                if (dt.Columns.Contains("TYDZSBPZHM") && dt.Rows[k]["TYDZSBPZHM"].ToString() != "")
                                {
                                    dataNode.InnerText = dt.Rows[k]["TYDZSBPZHM"].ToString();
                                }
                                else if (dt.Columns.Contains("TYSWORGCODE") && dt.Columns.Contains("SBBBH"))
                                {
                                    dataNode.InnerText = dt.Rows[k]["TYSWORGCODE"].ToString() + dt.Rows[k]["SBBBH"].ToString();
                                }
                            }
                            else if (dc.ColumnName == "BC_LR_BBH" && dt.TableName == "TCBGLCGSDS_NDJB" && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = Convert.ToDateTime("1900-01-01 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else if ((dc.ColumnName == "LRKXM" || dc.ColumnName == "ZXBSR") && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                if (dt.Rows[k][dc.ColumnName].ToString() == "")
                                {
                                    dataNode.InnerText = Convert.ToDateTime("1900-01-01 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            else if (dc.ColumnName == "JCQK" && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else if (dc.ColumnName == "APPLYMONTH" && dt.TableName == "TCBGLJYBY" && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = Convert.ToDateTime("0001-01-01 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else if (dc.ColumnName == "XZQHSZ_DM" && k0 == "XZQHSZ_DM")
                            {
                                if (xzqhDic != null && xzqhDic.Keys.Contains(dt.Rows[k][dc.ColumnName].ToString()))
                                {
                                    dataNode.InnerText = xzqhDic[dt.Rows[k][dc.ColumnName].ToString()];
                                }
                                else
                                {
                                    dataNode.InnerText = "";
                                }
                            }
                            else if ((k0 == "TYSWORGCODE" || k0 == "XXGLTYSWORGCODE") && dt.Columns.Contains("NSRDJ_NO"))
                            {
                                dataNode.InnerText = dt.Rows[k]["NSRDJ_NO"].ToString();
                            }
                            else if (k0 == "TYDSSWJG" && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = "0";
                            }
                            else if (dc.ColumnName == "STATUS" && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = GlobalSystemParam.DeclareMode_New;
                            }
                            else if (listCol.Contains(dc.ColumnName) && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                if (dc.DataType == typeof(DateTime))
                                {
                                    dataNode.InnerText = Convert.ToDateTime("1900-01-01 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if (dc.DataType == typeof(string))
                                {
                                    dataNode.InnerText = "";
                                }
                                else if (dc.DataType == typeof(decimal))
                                {
                                    dataNode.InnerText = "0";
                                }
                            }
                            else if (dc.DataType == typeof(DateTime) && dt.Rows[k][dc.ColumnName].ToString() == "")
                            {
                                dataNode.InnerText = "1900-01-01 00:00:00";
                            }
                            else if (dt.TableName == "TCBGLPZ" && dc.ColumnName.ToLower() == "bbh")
                            {
                                if (string.IsNullOrWhiteSpace(dt.Rows[k][dc.ColumnName].ToString()))
                                {
                                    dataNode.InnerText = "0";
                                }
                                else
                                {
                                    dataNode.InnerText = dt.Rows[k][dc.ColumnName].ToString();
                                }
                            }
                            else
                            {
                                dataNode.InnerText = dt.Rows[k][dc.ColumnName].ToString();
                            }
                        }
                        dtNode.AppendChild(dataNode);
                    }
                    // Each row of these two tables gets a CHECKCODE element. It is built from
                    // nsrdj_no plus an amount, which comes from GetUsdAmt for the UsdDeclare type
                    // and is "0" otherwise. Since neither input depends on the row, every row in a
                    // call gets the same code.
                    if ("TCBGLPZ".Equals(dt.TableName) || "TCBGLPZMX".Equals(dt.TableName))
                    {
                        XmlElement checkNode = doc.CreateElement("CHECKCODE");
                        string amount = "0";
                        if (SbType == CommonEnum.SbType.UsdDeclare)
                        {
                            amount = GetUsdAmt(sb_ym);
                        }
                        string checkCode = nsrdj_no + amount;
                        // The hash input is the fixed prefix followed by the taxpayer number and
                        // amount. The result is cut to at most 100 characters and then uppercased.
                        checkCode = CommonFunctions.StringToMD5Hash2("CHECKCODE_PREFIX" + checkCode, 0);
                        checkCode = checkCode.Length > 100 ? checkCode.Substring(0, 100) : checkCode;
                        checkNode.InnerText = checkCode.ToUpper();
                        dtNode.AppendChild(checkNode);
                    }
                    gridNodeZb.AppendChild(dtNode);
                }
                root.AppendChild(gridNodeZb);

                var path = "";
                // Two tables are looked up in dicBzds under a different key, which changes the
                // file name and the ScType written below.
                var xmlName = dt.TableName;
                if (dt.TableName == "TCBGLYHCCB")
                {
                    xmlName = "TCBGLYHCCBMX";
                }
                if (dt.TableName == "TCBGLWHSYJSFXFJSB")
                {
                    xmlName = "TCBGLGJSFJMESAVE";
                }

                // Split tables get a numbered name: "_gb18030_00" plus the four-digit batch
                // number. For example, j=0 gives "_gb18030_000001.xml". A single-file table gets
                // "_gb18030.xml", and TCBGLPZ always uses the fixed 0000 name.
                if ((num3 > 1) && (dt.TableName != "TCBGLPZ"))
                {
                    path = @"\TCBGLGRID" + dicBzds[xmlName] + "_gb18030_00" + (j + 1).ToString().PadLeft(4, '0') + ".xml";
                }
                else if (dt.TableName == "TCBGLPZ")
                {
                    path = @"\TCBGLGRID_gb18030_0000.xml";
                }
                else
                {
                    path = @"\TCBGLGRID" + dicBzds[xmlName] + "_gb18030.xml";
                }
                // The file goes into the abc subfolder of localPath, which must already exist for
                // Save to succeed.
                doc.Save(localPath + @"\abc" + path);//保存相应比对数据库的Grid.xml

                // Only non-TCBGLPZ tables are listed in the caller's index.
                if (!(dt.TableName == "TCBGLPZ"))
                {
                    string dicbzds_value = string.Empty;
                    // Guarded lookup: if the key is missing, ScType is written as empty.
                    if (dicBzds.Keys.Contains(xmlName))
                    {
                        dicbzds_value = dicBzds[xmlName];
                    }
                    XmlElement sonNode = xmlObj.CreateElement("GridSon");
                    Dictionary<string, string> dic_son = new Dictionary<string, string>();

                    // Post-increment: the current counter goes into this entry and the next entry
                    // gets one more. For example, 7 is written as "0007".
                    dic_son.Add("Grid_XH", (rowNo++).ToString().PadLeft(4, '0'));
                    dic_son.Add("ScType", dicbzds_value);
                    dic_son.Add("XmlName", path);
                    // Records the one-based batch number for split tables and "0" for a single
                    // file, matching the naming rule used for the path.
                    if ((num3 > 1) && (dt.TableName != "TCBGLPZ"))
                    {
                        dic_son.Add("SPEC_ATTR1", (j + 1).ToString());
                    }
                    else
                    {
                        dic_son.Add("SPEC_ATTR1", "0");
                    }

                    foreach (string s in dic_son.Keys)
                    {
                        XmlElement xmlnode = xmlObj.CreateElement(s);
                        xmlnode.InnerText = dic_son[s];
                        sonNode.AppendChild(xmlnode);
                    }
                    gridNode.AppendChild(sonNode);
                }
            }

            // The counter has advanced once per GridSon entry added, so the caller can pass it to
            // the next call to continue the sequence.
            return rowNo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReturnField(string key, bool isFk)
        {
            // Looks the key up in the field dictionary chosen by isFk and returns its mapped name;
            // a key that is not found is returned unchanged.
            Dictionary<string, string> dic = ReturnHzFieldDic(isFk);
            if (!dic.ContainsKey(key))
            {
                return key;
            }
            return dic[key];
        }
    }
}
