/*
 * Reads one list section out of an imported XML document into the first table of a DataSet, or
 * only counts its records, and keeps the record count on the Declare model. GetExcelData finds the
 * section by looking up a path suffix for the list type, then maps each child element to a column
 * name through the business-logic helpers. It writes trimmed, length-limited values into a new row
 * and fills computed totals and a GUID key. After the rows are added, it runs table-wide
 * formatting and default codes. FillChineseData separately drops a productcode column from a
 * filled table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using TalviFen;
using System.Data;
using System.Xml;
using WelveLio;
using System.Windows.Forms;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Windows;
using System.Net.Sockets;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Data.OleDb;
using ElraDor;
using ETRIMP_ControlLibrary;
using Microsoft.Win32;
namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// With isTrue false the method only adds to modelD.Num and leaves ds untouched. With
        /// isTrue true it appends rows to ds.Tables[0], so that table must already have the target
        /// columns.
        /// </summary>
        private void GetExcelData(XmlDocument doc, string nameSpace, Dictionary<string, string> dicCheck, DataSet ds, string listtype, Declare modelD, bool isTrue)
        {
            try
            {
                string xmlNode = string.Empty;
                // An unknown listtype leaves xmlNode empty, so the query falls back to the bare
                // BaseChangeProductInfoList element.
                var allNodes = _bizLogic.Get_NewbzdsDm_List("报关单DTD1", "清单类型");
                if (allNodes.Keys.Contains(listtype))
                {
                    xmlNode = allNodes[listtype];
                }
                // Both prefixes are bound to the same namespace URI, and only "base" is used in
                // the query below.
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("ns", nameSpace);
                manager.AddNamespace("base", nameSpace);
                XmlNode node = doc.SelectSingleNode("base:BaseChangeProductInfoList"+ xmlNode +"", manager);

                // A missing section returns with no rows and no change to Num.
                if (node == null)
                    return;
                // Count-only mode. A single empty child counts as zero records and adds nothing,
                // while any other shape adds the child count to the running Num.
                if (!isTrue)
                {
                    if (node.ChildNodes.Count == 1 && node.ChildNodes[0].HasChildNodes == false)
                    {
                        modelD.Num += 0;
                    }
                    else
                    {
                        modelD.Num += node.ChildNodes.Count;
                    }
                    return;
                }
                // Each child of the section is one record, and each grandchild is one field of it.
                foreach (XmlNode n in node.ChildNodes)
                {
                    var row = ds.Tables[0].NewRow();
                    foreach (XmlNode item in n)
                    {
                        // parameter keeps the first mapped name for the id and date-field checks
                        // below, while newColumnText is the final column name looked up in the
                        // table.
                        var parameter = _bizLogic.ChangeColumnName(item.Name, modelD.TabName);
                        var newColumnText = ChangeText(parameter);
                        newColumnText = _bizLogic.EditColumnName(newColumnText, modelD.TabName);
                        if (item.InnerText.Trim() == "" || item.InnerText == "NULL")
                        {
                            continue;
                        }
                        DateTime time;
                        // Text such as a date with year and month markers that DateTime parses is
                        // rewritten in place in the XmlDocument as yyyy-MM-dd before it is stored.
                        if (item.InnerText.Contains("年") && item.InnerText.Contains("月")
                            && DateTime.TryParse(item.InnerText, out time))
                        {
                            item.InnerText = time.ToString("yyyy-MM-dd");
                        }
                        // Empty and "NULL" text were already skipped above, so this drops an
                        // "undefined" value unless the field is one of the three date fields,
                        // which get today's short date instead.
                        if ("NULL".Equals(item.InnerText) || "undefined".Equals(item.InnerText))
                        {
                            if (!"customs_declaration_time".Equals(parameter) && !"begin_execute_date".Equals(parameter) && !"stop_executive_date".Equals(parameter))
                            {
                                continue;
                            }
                            item.InnerText = DateTime.Now.ToShortDateString();
                        }
                        // A DataColumn MaxLength of -1 means no limit. Only string columns with a
                        // set limit are cut, measured by GetStringLen and cut by CutByteString to
                        // MaxLength.
                        if (ds.Tables[0].Columns.Contains(newColumnText))
                        {
                            //转换后字符串长度判断
                            if (ds.Tables[0].Columns[newColumnText].DataType == typeof(string) && ds.Tables[0].Columns[newColumnText].MaxLength != -1 && CommonFunctions.GetStringLen(item.InnerText.Trim()) > ds.Tables[0].Columns[newColumnText].MaxLength)
                            {
                                row[newColumnText] = CommonFunctions.CutByteString(item.InnerText.Trim(), 0, ds.Tables[0].Columns[newColumnText].MaxLength);
                            }
                            else
                            {
                                row[newColumnText] = item.InnerText.Trim();
                            }
                        }
                        else if (ds.Tables[0].Columns.Contains(newColumnText))
                        {
                            row[newColumnText] = item.InnerText.Trim();
                        }
                        else if (parameter == "entry_id" || parameter == "PreEntryId" || parameter == "EntryId")
                        {
                            if (ds.Tables[0].Columns.Contains("presentation_customs_detail_id"))
                            {
                                row["presentation_customs_detail_id"] = item.InnerText.Trim();
                            }
                            else if (ds.Tables[0].Columns.Contains("item_no"))
                            {
                                row["item_no"] = item.InnerText.Trim();
                            }
                            else if (ds.Tables[0].Columns.Contains("gnum"))
                            {
                                row["gnum"] = item.InnerText.Trim();
                            }
                        }

                    }
                    // A record element with no children adds no row at all.
                    if (n.ChildNodes.Count != 0)
                    {
                        // The key column gets a fresh GUID: QueueNo if present, else queue_no,
                        // else whatever column is first.
                        if (ds.Tables[0].Columns.Contains("QueueNo"))
                        {
                            row[ds.Tables[0].Columns["QueueNo"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else if (ds.Tables[0].Columns.Contains("queue_no"))
                        {
                            row[ds.Tables[0].Columns["queue_no"].ColumnName.ToString()] = Guid.NewGuid().ToString();
                        }
                        else
                        {
                            row[ds.Tables[0].Columns[0].ColumnName] = Guid.NewGuid().ToString();
                        }
                        // For tab names containing this text, 总金额 is the sum of the four price
                        // columns as converted by ToDecimal.
                        if (row.Table.Columns.Contains("商品价格") && row.Table.Columns.Contains("商品单价") &&
                            row.Table.Columns.Contains("商品总价") && row.Table.Columns.Contains("成交总价") && modelD.TabName.Contains("补充申报修改清单") && row.Table.Columns.Contains("总金额"))
                        {
                            row["总金额"] = CommonFunctions.ToDecimal((row["商品价格"] == null ? "" : row["商品价格"].ToString())) + CommonFunctions.ToDecimal((row["商品单价"] == null ? "" : row["商品单价"].ToString())) +
                                CommonFunctions.ToDecimal((row["商品总价"] == null ? "" : row["商品总价"].ToString()) )+
                                CommonFunctions.ToDecimal((row["成交总价"] == null ? "" : row["成交总价"].ToString()));
                        }
                        if (row.Table.Columns.Contains("Money1") && row.Table.Columns.Contains("Money2") 
                             && modelD.TabName.Contains("补充申报修改清单") && row.Table.Columns.Contains("ZMoney"))
                        {
                            row["ZMoney"] = CommonFunctions.ToDecimal((row["Money1"] == null ? "" : row["Money1"].ToString())) + CommonFunctions.ToDecimal((row["Money2"] == null ? "" : row["Money2"].ToString()));
                        }
                       if (row.Table.Columns.Contains("Price1") && row.Table.Columns.Contains("Price2") && modelD.TabName .Contains ("补充申报修改清单") &&  row.Table.Columns.Contains("ZPrice"))
                        {
                            row["ZPrice"] = CommonFunctions.ToDecimal((row["Price1"] == null ? "" : row["Price1"].ToString())) + CommonFunctions.ToDecimal((row["Price2"] == null ? "" : row["Price2"].ToString())); 
                        }
                       if (row.Table.Columns.Contains("Qty1") && row.Table.Columns.Contains("Qty2") && modelD.TabName.Contains("补充申报修改清单") && row.Table.Columns.Contains("ZRecommendQty"))
                       {
                           row["ZRecommendQty"] = CommonFunctions.ToDecimal((row["Qty1"] == null ? "" : row["Qty1"].ToString())) + CommonFunctions.ToDecimal((row["Qty2"] == null ? "" : row["Qty2"].ToString()));
                       }
                       // Only for this exact tab name. For example, comp_tar_price1 150.5 and
                       // factor1 13 give 150.5 × 13 / 100 = 19.565, which rounds away from zero to
                       // 19.57.
                       if (row.Table.Columns.Contains("comp_tar_price1") && row.Table.Columns.Contains("factor1") && modelD.TabName == "审结修改清单" && row.Table.Columns.Contains("total_amount"))
                       {
                           decimal d1 = CommonFunctions.ToDecimal(row["comp_tar_price1"] == null ? "" : row["comp_tar_price1"].ToString());
                           decimal d2 = CommonFunctions.ToDecimal(row["factor1"] == null ? "" : row["factor1"].ToString());                          
                           row["total_amount"] = Math.Round(d1* d2/ 100, 2, MidpointRounding.AwayFromZero);
                       }
                        ds.Tables[0].Rows.Add(row);
                    }
                }
                // These run once after all rows are added, so they see the whole table together
                // with the source node and dicCheck.
                FormatTableData(ds.Tables[0]);
                CmcodeMbClForXml(node, dicCheck, ds.Tables[0]);

                //补充随附单据对退货单，自动添加类型代码、单证编号
                if (ds.Tables[0].Columns.Contains("presentation_customs_detail_id") ||
                    ds.Tables[0].Columns.Contains("gnum")
                    || ds.Tables[0].Columns.Contains("typeCode") //类型代码
                    || ds.Tables[0].Columns.Contains("certificate_licence")
                    || ds.Tables[0].Columns.Contains("scopeNo")//范围编号；
                    || ds.Tables[0].Columns.Contains("item_no"))
                {
                    // Every row, imported or not, is stamped with "Y99" codes, and scopeNo gets
                    // sixteen zeros unless the table is named 关联单据.
                    foreach (DataRow rowAdd in ds.Tables[0].Rows)
                    {
                        if (ds.Tables[0].Columns.Contains("typeCode"))
                        {
                            rowAdd["typeCode"] = "Y99";
                        }
                        if (ds.Tables[0].Columns.Contains("certificate_licence"))
                        {
                            rowAdd["certificate_licence"] = "Y99";
                        }
                        if (ds.Tables[0].Columns.Contains("scopeNo") && ds.Tables[0].TableName != "关联单据")
                        {
                            rowAdd["scopeNo"] = "0000000000000000";
                        }
                    }
                }
                if (listtype == "企业清单")
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // This splits ZRecommendQty at six characters. For example, "12345678"
                        // gives Qty1 "123456" and Qty2 "78", and a value of exactly six characters
                        // leaves Qty2 empty.
                        if (dr["ZRecommendQty"].ToString().Length >= 6)
                        {
                            dr["Qty1"] = dr["ZRecommendQty"].ToString().Substring(0, 6);
                            dr["Qty2"] = dr["ZRecommendQty"].ToString().Substring(6);
                        }
                    }
                }

                // In full mode Num is replaced by the table's row count, which can include rows
                // that were already in the table, not added to as in count-only mode.
                modelD.Num = ds.Tables[0].Rows.Count;
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Rows added before the failure stay in the
                // table, and Num keeps its earlier value.
                CommonFunctions.WriteExceptionLog(ex,"GetExcelData");
            }
        }

        /// <summary>
        /// Removes the productcode column only when the table exists and has at least one row. An
        /// empty table keeps the column.
        /// </summary>
        private void FillChineseData(DataTable dt)
        {
            if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains("productcode"))
                return;

            if (dt.Columns.Contains("productcode"))
                dt.Columns.Remove("productcode");
        }
    }
}
