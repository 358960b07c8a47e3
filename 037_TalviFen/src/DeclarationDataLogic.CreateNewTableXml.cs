/*
 * Writes one table of declaration data out as one or more XML files and registers each file in a
 * manifest document. Rows of dt are split into pages of GlobalSystemParam.CreateTabXmlFbNum rows,
 * while ywbg with rows stays on one page. Each page becomes an Sbxx document whose form element
 * holds one result element per row. Each result element's children are named through the dic
 * mapping and filled from the matching columns after date and default rules. Each page is saved
 * under localPath, and for every table except ywbg a BB entry with a running report number is
 * added to gridNode in xmlObj. The number after the last one used is returned so the caller can
 * pass it to the next call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using ETRIMP_Common;
using EvmeBex;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>  
        /// 按分页生成此次申报信息文件，并在报表清单节点中登记每个文件
        /// 返回下一个报表序号
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Create_NewtabXml(List<string> listCol, string localPath, XmlDocument xmlObj, XmlElement gridNode,
            DataTable dt, Dictionary<string, string> dicBzds, Dictionary<string, string> dic, int rowNo, string nodeName
            )
        {
            // Currency codes map to names, loaded from view_dbbg_exchanger only when the mapping
            // has a "gzbm" key; a repeated bm code makes Add throw.
            Dictionary<string, string> dicCurrency = new Dictionary<string, string>();
            if (dic.Keys.Contains("gzbm"))
            {
                using (DataSet dataSet = _dataOperate.Query("SELECT bm, mc FROM view_dbbg_exchanger"))
                {
                    if (dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                        {
                            dicCurrency.Add(dataRow["bm"].ToString(), dataRow["mc"].ToString());
                        }
                    }
                }
            }

            int rowCount = dt.Rows.Count;
            // A ywbg table with at least one row uses its own row count as page size, so it always
            // fits on one page; every other table, and an empty ywbg, uses the configured size,
            // which must be non-zero for the modulo below.
            int page_num = dt.TableName == "ywbg" && rowCount > 0 ? rowCount : GlobalSystemParam.CreateTabXmlFbNum;
            // Ceiling division, e.g. 2500 rows with page size 1000 gives 2500 % 1000 = 500, so 2 +
            // 1 = 3 pages; 0 rows gives 0 pages.
            int page_count = rowCount % page_num == 0 ? rowCount / page_num : rowCount / page_num + 1;

            int page_i = 0;//分页生成文件  
            // With zero pages the loop still runs once, so an empty table still produces one file.
            while (page_i < (page_count == 0 ? 1 : page_count))
            {
                XmlDocument xmlDoment = new XmlDocument();
                xmlDoment.AppendChild(xmlDoment.CreateXmlDeclaration("1.0", "utf-8", null));
                // Root element; its namespace declarations differ between ywbg and the other
                // tables.
                XmlElement Sbxx = xmlDoment.CreateElement("Sbxx");
                XmlAttribute xmlAttribute1 = xmlDoment.CreateAttribute("xmlns", "xsi", "http://www.w3.org/2001/XMLSchema-instance");
                if (dt.TableName == "ywbg")
                {
                    xmlAttribute1.InnerText = "http://www.chinatax.gov.cn/ywbg_forSbtb_XSD.xsd";
                }
                else
                {
                    xmlAttribute1.InnerText = "Tax:" + nodeName + "_XSD.xsd";
                }
                Sbxx.Attributes.Append(xmlAttribute1);
                Sbxx.SetAttribute("xmlns", "");
                Sbxx.SetAttribute("xmlns:xsi", "");
                Sbxx.SetAttribute("xmlns:Tax", "");

                XmlAttribute xmlAttribute2 = xmlDoment.CreateAttribute("xmlns", "Tax", "http://www.w3.org/2001/XMLSchema-instance");
                if ("ywbg".Equals(dt.TableName))
                {
                    xmlAttribute2.InnerText = "http://www.chinatax.gov.cn/dataspec/";
                }
                else
                {
                    // For non-ywbg tables the Tax namespace is built from dicBzds[dt.TableName],
                    // so dicBzds must hold the table name itself, otherwise KeyNotFoundException
                    // is thrown.
                    xmlAttribute2.InnerText = "http://www.chinatax.gov.cn/" + dicBzds[dt.TableName] + "/";
                }
                Sbxx.Attributes.Append(xmlAttribute2);
                Sbxx.SetAttribute("xsi:schemaLocation", "xmlns:Tax");
                Sbxx.SetAttribute("xsi:schemaLocation", "http://www.chinatax.gov.cn/dataspec/ Sbxx_XSD.xsd");
                xmlDoment.AppendChild(Sbxx);

                XmlElement formElement;
                // The form element is plain "form" for ywbg, else "Tax:<nodeName>_FORM".
                if (dt.TableName == "ywbg")
                {
                    formElement = xmlDoment.CreateElement("form");
                }
                else
                {
                    formElement = xmlDoment.CreateElement("Tax:" + nodeName + "_FORM");
                }
                // Maps each output element name to a source column name, the column names being
                // the values of dic; a few tables turn specific keys into fixed Tax elements. Two
                // keys yielding the same element name make Add throw ArgumentException.
                Dictionary<string, string> dicInArg = new Dictionary<string, string>();
                string[] dekeys = new string[dic.Keys.Count];
                dic.Keys.CopyTo(dekeys, 0);
                foreach (string key in dekeys)
                {
                    if ("bxzb_pt".Equals(dt.TableName) && "GR_ID".Equals(key))
                    {
                        dicInArg.Add("Tax:ID", dic[key]);
                    }
                    else if ("bxzb_sbb_201004".Contains(dt.TableName) && "TAX_AUTHORITIES_CODE".Equals(key))
                    {
                        dicInArg.Add("Tax:SWJG_DM", dic[key]);
                    }
                    else if ("wgsyfwydj_bg".Equals(dt.TableName) && "NSRSBH".Equals(key))
                    {
                        dicInArg.Add("Tax:NSRSBH", dic[key]);
                    }
                    else if ("whsyjssb_swjg".Equals(dt.TableName))
                    {
                        // When DeclareFeldVerwirrung is anything other than 无, the name from
                        // editTxt is further passed through ReturnField before it becomes the
                        // element name.
                        if (GlobalSystemParam.DeclareFeldVerwirrung != ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.无)
                        {
                            dicInArg.Add(ReturnField(editTxt(dic[key]), false), dic[key]);
                        }
                        else
                        {
                            dicInArg.Add(editTxt(dic[key]), dic[key]);
                        }
                    }
                    else
                    {
                        dicInArg.Add(editTxt(dic[key]), dic[key]);
                    }
                }
                // Row indices of this page, e.g. the second page (page_i = 1) with page size 1000
                // covers rows 1000 to 1999.
                for (int i = page_i * page_num; i < (page_i + 1) * page_num; i++)
                {
                    XmlElement Nsrxx;
                    if (dt.TableName == "ywbg")
                    {
                        Nsrxx = xmlDoment.CreateElement("Tax" + ":" + "NSRXX");
                    }
                    else
                    {
                        Nsrxx = xmlDoment.CreateElement("Tax:" + nodeName + "_RESULT");
                    }
                    // Past the last row the loop stops, which ends the final partial page early;
                    // with no rows at all one empty result element is still added so the form is
                    // not left empty.
                    if (i >= rowCount)
                    {
                        if (rowCount == 0)
                        {
                            formElement.AppendChild(Nsrxx);
                        }

                        break;
                    }
                    foreach (string key in dicInArg.Keys)
                    {
                        XmlElement vElement = xmlDoment.CreateElement(key);
                        if (i >= rowCount)
                        { //如果超过数据行的值填写空  
                            vElement.InnerText = "";
                        }
                        else
                        {
                            // A mapped column missing from the table drops the element entirely,
                            // since continue skips the AppendChild below.
                            if (!dt.Columns.Contains(dicInArg[key]))
                            {
                                vElement.InnerText = "";
                                continue;
                            }
                            DataColumn column = dt.Columns[dicInArg[key]];
                            string cellText = dt.Rows[i][column.ColumnName].ToString();
                            // The branches below are tried in order and the first match wins, so a
                            // non-empty DateTime column is always written as yyyy-MM-dd before any
                            // key-specific rule is checked.
                            if (column.DataType == typeof(DateTime) && cellText != "")
                            {
                                vElement.InnerText = System.Convert.ToDateTime(dt.Rows[i][column.ColumnName]).ToString("yyyy-MM-dd");
                            }
                            else if (key == "Tax:SBRQ" || key == "Tax:TBRQ" || key == "Tax:SLRQ" || key == "Tax:KSRQ" || key == "Tax:JSRQ" || key == "Tax:SKSSQQ" || key == "Tax:SKSSQZ")
                            {
                                // The named date elements (SBRQ, TBRQ, SLRQ, KSRQ, JSRQ, SKSSQQ,
                                // SKSSQZ) fall back to today's date when their cell is empty.
                                if (cellText != "")
                                {
                                    vElement.InnerText = System.Convert.ToDateTime(dt.Rows[i][column.ColumnName]).ToString("yyyy-MM-dd");
                                }
                                else
                                {
                                    vElement.InnerText = DateTime.Now.ToString("yyyy-MM-dd");
                                }
                            }
                            else if (cellText == "" && (key == "Tax:BZ" || key == "Tax:SM" || key == "Tax:FJ"))
                            {
                                // Empty remark-type elements BZ, SM and FJ get 无 instead of an
                                // empty value.
                                vElement.InnerText = "无";
                            }
                            else if ("HTTP://WWW.CHINATAX.GOV.CN/TYPES/DATATYPES/".Equals(key))
                            {
                                // Prefers a non-empty SBLXDM; otherwise concatenates ZBDM and
                                // YSXMDM; if neither applies the element stays empty.
                                if (dt.Columns.Contains("SBLXDM") && dt.Rows[i]["SBLXDM"].ToString() != "")
                                {
                                    vElement.InnerText = dt.Rows[i]["SBLXDM"].ToString();
                                }
                                else if (dt.Columns.Contains("ZBDM") && dt.Columns.Contains("YSXMDM"))
                                {
                                    vElement.InnerText = dt.Rows[i]["ZBDM"].ToString() + dt.Rows[i]["YSXMDM"].ToString();
                                }
                            }
                            else if ("WB_KJZZ_WBLB_DM".Equals(column.ColumnName) && dt.TableName ==
                             "wb_kjzz" && cellText == "")
                            {
                                // Empty cells get placeholder dates: WB_KJZZ_WBLB_DM in wb_kjzz
                                // and the JHRQ and YXQZ columns get 3000-01-01, ZZRQ in bxzb_tb
                                // gets 2099-12-31, and an empty SBRQ column gets today.
                                vElement.InnerText = System.Convert.ToDateTime("3000-01-01").ToString("yyyy-MM-dd");
                            }
                            else if ((column.ColumnName == "JHRQ" || column.ColumnName == "YXQZ") && cellText == "")
                            {
                                vElement.InnerText = System.Convert.ToDateTime("3000-01-01").ToString("yyyy-MM-dd");
                            }
                            else if (column.ColumnName == "SBRQ" && cellText == "")
                            {
                                vElement.InnerText = DateTime.Now.ToString("yyyy-MM-dd");
                            }
                            else if (column.ColumnName == "ZZRQ" && dt.TableName == "bxzb_tb" && cellText == "")
                            {
                                vElement.InnerText = System.Convert.ToDateTime("2099-12-31").ToString("yyyy-MM-dd");
                            }
                            else if (column.ColumnName == "bm" && key == "gzbm")
                            {
                                // The bm code is replaced by its currency name from dicCurrency;
                                // an unknown code gives an empty element.
                                if (dicCurrency != null && dicCurrency.Keys.Contains(cellText))
                                {
                                    vElement.InnerText = dicCurrency[cellText];
                                }
                                else
                                {
                                    vElement.InnerText = "";
                                }
                            }
                            else if ((key == "Tax:NSRMC" || key == "Tax:NSR_MC") && dt.Columns.Contains("NSRMC"))
                            {
                                // Taxpayer name elements read the NSRMC column whenever it exists,
                                // whatever column they are mapped to.
                                vElement.InnerText = dt.Rows[i]["NSRMC"].ToString();
                            }
                            else if (key == "Tax:SBZT" && cellText == "")
                            {
                                // An empty declaration status SBZT defaults to 1.
                                vElement.InnerText = "1";
                            }
                            else if (column.ColumnName == "BZDM" && cellText == "")
                            {
                                // An empty BZDM currency code defaults to CNY.
                                vElement.InnerText = "CNY";
                            }
                            else if (listCol.Contains(column.ColumnName) && cellText == "")
                            {
                                // Columns listed in listCol get type-based defaults when empty:
                                // 3000-01-01 for dates, 无 for strings and 0 for decimals; other
                                // types leave the element empty.
                                if (column.DataType == typeof(DateTime))
                                {
                                    vElement.InnerText = System.Convert.ToDateTime("3000-01-01").ToString("yyyy-MM-dd");
                                }
                                else if (column.DataType == typeof(string))
                                {
                                    vElement.InnerText = "无";
                                }
                                else if (column.DataType == typeof(decimal))
                                {
                                    vElement.InnerText = "0";
                                }
                            }
                            else if (column.DataType == typeof(DateTime) && cellText == "")
                            {
                                // Any other empty DateTime column is written as 3000-01-01.
                                vElement.InnerText = "3000-01-01";
                            }
                            else if (dt.TableName == "ywbg" && column.ColumnName.ToLower() == "bbje")
                            {
                                // For ywbg the bbje amount, matched case-insensitively by column
                                // name, becomes 0 when blank or whitespace.
                                if (string.IsNullOrWhiteSpace(cellText))
                                {
                                    vElement.InnerText = "0";
                                }
                                else
                                {
                                    vElement.InnerText = cellText;
                                }
                            }
                            else
                            {
                                vElement.InnerText = cellText;
                            }
                        }

                        Nsrxx.AppendChild(vElement);
                    }
                    if ("ywbg".Equals(dt.TableName) || "bxzb_pt".Equals(dt.TableName))
                    {
                        // Each result element of a ywbg or bxzb_pt table gets a BBSJ_SC element
                        // carrying a hash.
                        XmlElement BBSJ = xmlDoment.CreateElement("Tax" + ":" + "BBSJ_SC");
                        string hashMD5 = "";
                        if (this.SbType == TalviFen.SbType.HZ)
                        {
                            hashMD5 = GetUsdAmt(SbYm);
                        }
                        // The hash input is a constant prefix plus Nsrdj_no plus, for SbType.HZ
                        // only, the string from GetUsdAmt(SbYm); the digest is cut to at most 100
                        // characters and upper-cased.
                        string hashMD = (SystemInfoEntitiesInfo.Nsrdj_no) + hashMD5;
                        hashMD = ETRIMP_Common.CommonFunctions.StringToMD5Hash2(("<hash-salt>") + hashMD, 0);
                        hashMD = hashMD.Length > 100 ? hashMD.Substring(0, 100) : hashMD;
                        BBSJ.InnerText = hashMD.ToUpper(); //哈希  
                        Nsrxx.AppendChild(BBSJ);
                    }
                    formElement.AppendChild(Nsrxx);
                }
                string xml_name1 = string.Empty;
                Sbxx.AppendChild(formElement);
                string bzdsKey = dt.TableName;
                // bxzb_sb_sbbh files are named and registered under the bxzb_pt entry of dicBzds.
                if (dt.TableName == "bxzb_sb_sbbh")
                {
                    bzdsKey = "bxzb_pt";
                }
                if (dt.TableName == "ywbg")
                {
                    bzdsKey = "ywbg";
                }
                // The page number is padded to four digits and followed by "0000", e.g. page 2
                // gives "Tax:<name>_00020000"; a single page uses "_00010000", the same as page 1
                // of several.
                if (page_count > 1 && dt.TableName != "ywbg")
                {
                    xml_name1 = "Tax:" + dicBzds[bzdsKey] + "_" + (page_i + 1).ToString().PadLeft(4, '0') + "0000";
                }
                else if (dt.TableName == "ywbg")
                {
                    // ywbg is always saved as "form", as a single page that holds all of its rows.
                    xml_name1 = "form";
                }
                else
                {
                    xml_name1 = "Tax:" + dicBzds[bzdsKey] + "_00010000";
                }

                // Saved with no extension directly under localPath; an existing file of the same
                // name is overwritten.
                xmlDoment.Save(localPath + "/" + xml_name1);

                // ywbg gets no manifest entry, so rowNo is left unchanged for it.
                if (!"ywbg".Equals(dt.TableName))
                {
                    string xml_name2 = string.Empty;
                    if (dicBzds.Keys.Contains(bzdsKey))
                    {
                        xml_name2 = dicBzds[bzdsKey];
                    }
                    // Created from xmlObj because gridNode belongs to that document.
                    XmlElement xmlobj = xmlObj.CreateElement("BB");
                    Dictionary<string, string> bbColumns = new Dictionary<string, string>();
                    // Post-increment writes the current rowNo, e.g. 5 gives "0005", and moves the
                    // counter to 6 for the next page or the caller.
                    bbColumns.Add("BSQFDM", rowNo++.ToString().PadLeft(4, '0'));
                    bbColumns.Add("BBMC", xml_name2);
                    bbColumns.Add("BBWJM", xml_name1);
                    // FBZXH is the 1-based page index, or 1 when the table fits on one page.
                    if (page_count > 1 && !"ywbg".Equals(dt.TableName))
                    {
                        bbColumns.Add("FBZXH", (page_i + 1).ToString());
                    }
                    else
                    {
                        bbColumns.Add("FBZXH", "1");
                    }
                    foreach (string key in bbColumns.Keys)
                    {
                        var element = xmlObj.CreateElement(key);
                        element.InnerText = bbColumns[key];
                        xmlobj.AppendChild(element);
                    }

                    gridNode.AppendChild(xmlobj);
                }
                page_i += 1;
            }
            // Returns the next unused report number, which equals the input when no BB entry was
            // added.
            return rowNo;
        }
    }
}
