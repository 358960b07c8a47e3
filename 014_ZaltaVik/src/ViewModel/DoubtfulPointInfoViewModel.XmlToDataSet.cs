/*
 * Reads one business table's section from a declaration XML document and either counts its records
 * or merges them as rows into the first table of a DataSet. The caller's table name is first
 * mapped to a section name through reportDataCheckLogic and the class's mybzds state, and that
 * section is located by a namespaced XPath query. In counting mode the record count is added to
 * declareInfoViewModel.Num. In import mode each record becomes a row in a schema copy of
 * ds.Tables[0]; values are normalized, derived totals and fixed status values are filled in, and
 * the rows are merged into ds.Tables[0], after which Num is set to that table's row count.
 * Exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Text;
using System.IO;
using Entities;
using ETRIMP_Common;
using ElraDor;
using ZaltaVik;
using OnlineDeclarationAppAppBizLogic;
using ElraDor.Helper;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_BusinessLogic;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// With blnImport false only declareInfoViewModel.Num changes, and ds is not used. With
        /// blnImport true, ds.Tables[0] gains rows and Num is replaced by its total row count.
        /// newSbrhghmz is written only for the Tb_Sb_SbfbbSb table.
        /// </summary>
        private void ProcessXmlDataToDataSet(XmlDocument xmlNode, string nameSpace, Dictionary<string, string> colNameList, DataSet ds, string bizTableName, Declare declareInfoViewModel,bool blnImport, string newSbrhghmz)
        {
            try
            {
                string bizTableNameNew = string.Empty;
                // Looks up the section name for bizTableName; when there is no mapping,
                // bizTableNameNew stays empty and the query below is built with an empty name.
                Dictionary<string, string> dicNewbzdsName = reportDataCheckLogic.Get_NewbzdsDm_List(mybzds.Newbzdsdm, mybzds.NewbzdsName);
                if (dicNewbzdsName.Keys.Contains(bizTableName))
                {
                    bizTableNameNew = dicNewbzdsName[bizTableName];
                }
                XmlNamespaceManager mng = new XmlNamespaceManager(xmlNode.NameTable);
                // The "proc" prefix binds the caller's namespace, so the query matches only
                // elements in that namespace.
                mng.AddNamespace("proc", nameSpace);
                // The section element is xmlDate/<mapped name>_SB; its children are records, and
                // their children are fields.
                XmlNode xmlButton = xmlNode.SelectSingleNode("proc:xmlDate/proc:" + bizTableNameNew + "_SB", mng);
                if (xmlButton == null)
                {
                    // A missing section is not an error: nothing is counted or imported.
                    return;
                }
                // Counting mode: nothing is written to ds.
                if (blnImport == false)
                {
                    // A single child with no children of its own means the section is empty. It
                    // adds nothing to Num, while every other counting path adds to the running
                    // total.
                    if (xmlButton.ChildNodes.Count == 1 && !xmlButton.ChildNodes[0].HasChildNodes)
                    {
                        return;
                    }
                    else if (bizTableNameNew == CaiSBiaoNames.Tb_SB_BGSLJSB || bizTableNameNew == CaiSBiaoNames.Tb_SB_CXMZSJSB)
                    {
                        // For these two tables, plain child nodes are not used as the count; only
                        // records that have a non-empty XH value count.
                        try
                        {
                            StringReader theReader = null;
                            XmlTextReader reader = null;
                            DataSet dsXmlDataCount = new DataSet();
                            theReader = new StringReader(xmlNode.InnerXml);
                            reader = new XmlTextReader(theReader);
                            // ReadXml infers a schema from the whole document, so each record
                            // element becomes a row in a table named <section>_SBs.
                            dsXmlDataCount.ReadXml(reader);
                            // If that table was not inferred, the indexer returns null and the
                            // Select call throws, which sends control to the fallback below.
                            DataRow[] drs = dsXmlDataCount.Tables[bizTableNameNew + "_SBs"].Select(@"XH is not null and XH <> ''");
                            declareInfoViewModel.Num = declareInfoViewModel.Num + drs.Count();
                        }
                        catch (Exception ex)
                        {
                            // Fallback when parsing or selecting fails: every child node of the
                            // section is counted, whether or not it has an XH value.
                            declareInfoViewModel.Num = declareInfoViewModel.Num + xmlButton.ChildNodes.Count;
                            CommonFunctions.WriteExceptionLog(ex, "载入XML文件异常");
                        }
                    }
                    else
                    {
                        declareInfoViewModel.Num = declareInfoViewModel.Num + xmlButton.ChildNodes.Count;
                    }
                }
                else
                {
                    // Clone copies columns, types and MaxLength but no rows, so records are staged
                    // apart from the existing data until the final merge.
                    DataTable dtxmlData = ds.Tables[0].Clone();
                    foreach (XmlNode xmlNodeChild in xmlButton)
                    {
                        // One new row per record element; each child element of the record is one
                        // field.
                        DataRow drxmlData = dtxmlData.NewRow(); foreach (XmlNode xmlNodeChildChild in xmlNodeChild)
                        {
                            // nameTotal is the element name after the first mapping and drives the
                            // special-name checks; colName is the final column name used for
                            // storing.
                            string nameTotal = ChangeColumnName(xmlNodeChildChild.Name, ds.Tables[0].TableName);
                            string colName = ChangeText(nameTotal);
                            colName = EditColumnName(colName, ds.Tables[0].TableName);
                            if (xmlNodeChildChild.InnerText.Trim() == "" || xmlNodeChildChild.InnerText == "NULL")
                            {
                            }
                            else
                            {
                                //如果时间类型带时分秒，剔除时分秒
                                if (xmlNodeChildChild.InnerText.Contains("/") && xmlNodeChildChild.InnerText.Contains(":"))
                                {
                                    DateTime dtTime;
                                    if (DateTime.TryParse(xmlNodeChildChild.InnerText, out dtTime))
                                    {
                                        xmlNodeChildChild.InnerText = dtTime.ToString("yyyy-MM-dd");
                                    }
                                }
                                //防止导入时间是个带_或者-的默认时间
                                if ("NULL".Equals(xmlNodeChildChild.InnerText)
                                    || "-".Equals(xmlNodeChildChild.InnerText))
                                {
                                    // A "-" value in any other field is skipped, so that column
                                    // stays DBNull. In the SBRQ field it is replaced below by
                                    // today's date in the current culture's short format.
                                    if (!"SBRQ".Equals(nameTotal)
                                        && !"sbrq".Equals(nameTotal)
                                        && !"SBRQ".Equals(nameTotal))
                                    {
                                        continue;
                                    }
                                    xmlNodeChildChild.InnerText = DateTime.Now.ToShortDateString();
                                }
                                //列的MaxLength小于实际录入的字节数，做截断处理
                                if (ds.Tables[0].Columns.Contains(colName))
                                {
                                    // The length is measured in bytes, not characters, and
                                    // MaxLength -1 means no limit. For example, with MaxLength 10
                                    // a 12-byte value is cut to its first 10 bytes.
                                    if (ds.Tables[0].Columns[colName].DataType == typeof(string)
                                        && ds.Tables[0].Columns[colName].MaxLength != -1
                                        && CommonFunctions.GetStringLen(xmlNodeChildChild.InnerText.Trim()) > ds.Tables[0].Columns[colName].MaxLength)
                                    {
                                        drxmlData[colName] = CommonFunctions.CutByteString(xmlNodeChildChild.InnerText.Trim(), 0, ds.Tables[0].Columns[colName].MaxLength);
                                    }
                                    else
                                    {
                                        drxmlData[colName] = xmlNodeChildChild.InnerText.Trim();
                                    }
                                }
                                else if (ds.Tables[0].Columns.Contains(colName))
                                {
                                    drxmlData[colName] = xmlNodeChildChild.InnerText.Trim();
                                }
                                else if (nameTotal == "ZL" || nameTotal == "Jmsbl" || nameTotal == "Ssjmsbl")
                                {
                                    if (ds.Tables[0].Columns.Contains("QS"))
                                    {
                                        drxmlData["QS"] = xmlNodeChildChild.InnerText.Trim();
                                    }
                                    else if (ds.Tables[0].Columns.Contains("Ssjmxz"))
                                    {
                                        drxmlData["Ssjmxz"] = xmlNodeChildChild.InnerText.Trim();

                                    }
                                    else if (ds.Tables[0].Columns.Contains("Jmslxz"))
                                    {
                                        drxmlData["Jmslxz"] = xmlNodeChildChild.InnerText.Trim();

                                    }
                                }
                            }
                        }
                       
                        // Records with no child elements are never added, so they get no ID and do
                        // not change the count.
                        if (xmlNodeChild.ChildNodes.Count != 0) //节点为空时不插入
                        {
                            // Only one key column is filled. ID takes precedence over ZrrID, and
                            // the value is a new GUID of 32 hex digits without hyphens.
                            if (ds.Tables[0].Columns.Contains("ID")) drxmlData[ds.Tables[0].Columns["ID"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                            else if (ds.Tables[0].Columns.Contains("ZrrID")) drxmlData[ds.Tables[0].Columns["ZrrID"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");

                            // For tables whose name contains Tb_SB_QCSSYHDJSB, Jmfe becomes the
                            // sum of the four Jmje_Cy values. Unset columns hold DBNull, whose
                            // ToString() is an empty string, and that is what ToDecimal receives.
                            if (drxmlData.Table.Columns.Contains("Jmje_Cy1") && drxmlData.Table.Columns.Contains("Jmje_Cy2") && drxmlData.Table.Columns.Contains("Jmje_Cy3") && drxmlData.Table.Columns.Contains("Jmje_Cy4") && drxmlData.Table.TableName.Contains("Tb_SB_QCSSYHDJSB") && drxmlData.Table.Columns.Contains("Jmfe"))
                            {
                                drxmlData["Jmfe"] = CommonFunctions.ToDecimal(drxmlData["Jmje_Cy1"] == null ? "" : drxmlData["Jmje_Cy1"].ToString()) + CommonFunctions.ToDecimal(drxmlData["Jmje_Cy2"] == null ? "" : drxmlData["Jmje_Cy2"].ToString()) + CommonFunctions.ToDecimal(drxmlData["Jmje_Cy3"] == null ? "" : drxmlData["Jmje_Cy3"].ToString()) + CommonFunctions.ToDecimal(drxmlData["Jmje_Cy4"] == null ? "" : drxmlData["Jmje_Cy4"].ToString());
                            }
                            // For the same table family, Jsfe is the sum of Jmje_Sj1 and Jmje_Sj2.
                            if (drxmlData.Table.Columns.Contains("Jmje_Sj1") && drxmlData.Table.Columns.Contains("Jmje_Sj2") && drxmlData.Table.TableName.Contains("Tb_SB_QCSSYHDJSB") && drxmlData.Table.Columns.Contains("Jsfe"))
                            {
                                drxmlData["Jsfe"] = CommonFunctions.ToDecimal(drxmlData["Jmje_Sj1"] == null ? "" : drxmlData["Jmje_Sj1"].ToString()) + CommonFunctions.ToDecimal(drxmlData["Jmje_Sj2"] == null ? "" : drxmlData["Jmje_Sj2"].ToString());
                            }
                            // For the same table family, Sxfe is the sum of Jmje_Sx1 and Jmje_Sx2.
                            if (drxmlData.Table.Columns.Contains("Jmje_Sx1") && drxmlData.Table.Columns.Contains("Jmje_Sx2") && drxmlData.Table.TableName.Contains("Tb_SB_QCSSYHDJSB") && drxmlData.Table.Columns.Contains("Sxfe"))
                            {
                                drxmlData["Sxfe"] = CommonFunctions.ToDecimal(drxmlData["Jmje_Sx1"] == null ? "" : drxmlData["Jmje_Sx1"].ToString()) + CommonFunctions.ToDecimal(drxmlData["Jmje_Sx2"] == null ? "" : drxmlData["Jmje_Sx2"].ToString());
                            }
                            // Bgsxdm is Bgrq followed directly by Bgsx; the Tb_Sb_ZnbgsbSb step
                            // below splits it again after its sixth character.
                            if (drxmlData.Table.Columns.Contains("Bgrq") && drxmlData.Table.Columns.Contains("Bgsx") && drxmlData.Table.TableName.Contains("Tb_Sb_Znbgsb") && drxmlData.Table.Columns.Contains("Bgsxdm"))
                            {
                                drxmlData["Bgsxdm"] = (drxmlData["Bgrq"] == null ? "" : drxmlData["Bgrq"].ToString()) + (drxmlData["Bgsx"] == null ? "" : drxmlData["Bgsx"].ToString());
                            }
                            // Ynssde is Je times Sl divided by 100, rounded to two places with
                            // halves away from zero. For example, Je 333.33 and Sl 1.5 give
                            // 4.99995, which becomes 5.00.
                            if (drxmlData.Table.Columns.Contains("Je") && drxmlData.Table.Columns.Contains("Sl") && drxmlData.Table.TableName == "Tb_Sb_CbtdlfsbSb" && drxmlData.Table.Columns.Contains("Ynssde"))
                            {
                                decimal Je = CommonFunctions.ToDecimal(drxmlData["Je"] == null ? "" : drxmlData["Je"].ToString());
                                decimal Sl = CommonFunctions.ToDecimal(drxmlData["Sl"] == null ? "" : drxmlData["Sl"].ToString());

                                drxmlData["Ynssde"] = Math.Round(Je * Sl / 100, 2, MidpointRounding.AwayFromZero);
                            }
                            // Rows are added to the staging table only; ds is untouched until
                            // every record has been processed.
                            dtxmlData.Rows.Add(drxmlData);
                        }
                    }
                    // Fixed status values overwrite anything read from the XML. CLZT and SFZT
                    // become "SB", and Zflx becomes "0" in every table except Tb_Sb_ZfxxSb.
                    if (ds.Tables[0].Columns.Contains("QS") || ds.Tables[0].Columns.Contains("Jmslxz") || ds.Tables[0].Columns.Contains("CLZT")  || ds.Tables[0].Columns.Contains("SFZT") || ds.Tables[0].Columns.Contains("Zflx") || ds.Tables[0].Columns.Contains("Ssjmxz"))
                    {
                        foreach (DataRow drxmlData in dtxmlData.Rows)
                        {
                            if (ds.Tables[0].Columns.Contains("CLZT"))
                            {
                                drxmlData["CLZT"] = "SB";
                            }
                            if (ds.Tables[0].Columns.Contains("SFZT"))
                            {
                                drxmlData["SFZT"] = "SB";
                            }
                            if (ds.Tables[0].Columns.Contains("Zflx") && ds.Tables[0].TableName != "Tb_Sb_ZfxxSb")
                            {
                                drxmlData["Zflx"] = "0";
                            }
                        }
                    }
                    if (bizTableName == "Tb_Sb_ZnbgsbSb")
                    {
                        foreach (DataRow drxmlData in dtxmlData.Rows)
                        {
                            // Bgsxdm shorter than six characters leaves Bgrq and Bgsx as read. For
                            // example, Bgsxdm "ABCDEFGH" yields Bgrq "ABCDEF" and Bgsx "GH".
                            if (Convert.ToString(drxmlData["Bgsxdm"]).Length >= 6)
                            {
                                drxmlData["Bgrq"] = Convert.ToString(drxmlData["Bgsxdm"]).Substring(0, 6);
                                drxmlData["Bgsx"] = Convert.ToString(drxmlData["Bgsxdm"]).Substring(6);
                            }
                        }
                    }

                    if (bizTableName == "Tb_Sb_SbfbbSb")
                    {
                        foreach (DataRow drxmlData in dtxmlData.Rows)
                        {
                            // QS is written here whenever ZrrLx exists, so this table is expected
                            // to have a QS column. If it does not, the indexer throws and the
                            // outer catch ends the import.
                            if (ds.Tables[0].Columns.Contains("ZrrLx"))
                            {
                                drxmlData["ZrrLx"] = "SB";
                                drxmlData["QS"] = newSbrhghmz;

                            }
                            // Fbrmc is read as a column without checking that it exists. When it
                            // is non-empty it is Base64-decoded as UTF-8, and Fbr is set only if
                            // the decode returns a non-null string.
                            if (!string.IsNullOrEmpty(drxmlData["Fbrmc"].ToString()))
                            {
                                string strFbrmc = CommonFunctions.Base64Decode(Encoding.UTF8, drxmlData["Fbrmc"].ToString().Trim());
                                if (strFbrmc != null)
                                    drxmlData["Fbr"] = strFbrmc;
                            }
                        }
                    }

                    // Nothing reaches ds.Tables[0] if any earlier step in import mode throws,
                    // because the outer catch skips this merge.
                    if (dtxmlData != null && dtxmlData.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtxmlData.Rows)
                        {
                            // ImportRow copies each staged row's values and row state into the
                            // target table; the staging table itself is then discarded.
                            ds.Tables[0].ImportRow(dr);
                        }
                    }
                    // Unlike counting mode, this assigns rather than adds, so Num also includes
                    // any rows ds.Tables[0] already held before this call.
                    declareInfoViewModel.Num = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets no signal, and Num keeps whatever
                // value it had when the exception occurred.
                CommonFunctions.WriteExceptionLog(ex, "载入XML文件发生异常");
            }
        }
    }
}
