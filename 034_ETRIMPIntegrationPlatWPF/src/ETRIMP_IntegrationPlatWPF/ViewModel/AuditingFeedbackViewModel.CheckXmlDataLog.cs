/*
 * Finds one table's record list in a report XML and, depending on isRemove, either counts its
 * records into dec.Num or imports them as rows of firSt's first table. TbName is looked up in a
 * mapping dictionary to get the element name, and the list node is found under
 * Report/DataSet/Tables. For import, each record element becomes a row in a schema copy of
 * firSt.Tables[0]. Each row's fields are renamed, cleaned, truncated and filled with derived
 * totals and keys. AddRow13Data, AddRow15Data and CmcodeMbClForXml then run on the staging table,
 * followed by fixed per-table values, before rows are copied into firSt and dec.Num is set to its
 * total row count. Any exception is logged and swallowed, so callers get no error signal.
 */
#pragma warning disable 1591

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Runtime.CompilerServices;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loadCheckXmlDataLog(XmlDocument xmlDoc, string ns, Dictionary<string, string> dict, DataSet firSt, string TbName, Declare dec, bool isRemove, string remvVal)
        {
            try
            { 
            	string mapName = string.Empty;
            	// If TbName is not a key of the returned dictionary, mapName stays empty and the
            	// XPath below asks for an element named just "s", which normally yields null and
            	// an early return.
            	Dictionary<string,string> DicClass = KShA9d31Gu.Get_NewbzdsDm_List("ETR_IntegrationDb", "XML_ETR_Mapping_TabCol");            
            	if(DicClass.Keys.Contains(TbName))
            	{
            		mapName = DicClass[TbName];
            	}
            	// The XPath uses the "ns" prefix bound to the caller's namespace; for mapName
            	// "Table5" it selects //ns:Report/ns:DataSet/ns:Tables/ns:Table5s.
            	XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
            	nsmgr.AddNamespace("ns", ns);
            	XmlNode nodes = xmlDoc.SelectSingleNode("//ns:Report/ns:DataSet/ns:Tables/ns:"
                                                + mapName + "s", nsmgr);

            	if (nodes == null)
            	{
                	return;
            	}
            	#region Import DataList
            	if (!isRemove)
            	{
                	// A list holding one child with no children of its own is treated as empty,
                	// and dec.Num is reset to 0 rather than added to.
                	if (nodes.ChildNodes.Count == 1 && !nodes.ChildNodes[0].HasChildNodes)
                	{
                    	dec.Num=0;
                	}
                	else if(mapName=="Table5"|mapName=="Table6")
                	{
                    	try
                    	{
                        	StringReader xmlSR = null;
                        	XmlTextReader xmlReader = null;
                        	DataSet xmlDataSet = new DataSet();
                        	xmlSR = new StringReader(xmlDoc.InnerXml);
                        	xmlReader = new XmlTextReader(xmlSR);
                        	// With no resolver, the reader does not fetch external DTDs or
                        	// entities while loading the whole document into a DataSet.
                        	xmlReader.XmlResolver = null;
                        	xmlDataSet.ReadXml(xmlReader);
                        	// If the DataSet has no table named mapName, Tables[mapName] is null
                        	// and the resulting exception sends control to the fallback count in
                        	// the catch.
                        	DataRow[] myrows = xmlDataSet.Tables[mapName].Select("XGLX='1'");
                        	dec.Num=dec.Num+myrows.Count();
                    	}
                    	catch (Exception exp)
                    	{
                        	// The fallback counts every child element, ignoring the XGLX filter.
                        	dec.Num += nodes.ChildNodes.Count;
                        	CommonFunctions.WriteExceptionLog(exp, "第三方数据询问回复失败");
                    	}
                	}
                	else
                	{
                    	dec.Num += nodes.ChildNodes.Count;
                	}
            	}
            	#endregion

            	#region Import XML Data
            	else
            	{
            		// Clone copies only the schema, so rows are staged here and reach firSt only
            		// at the end of the import.
            		DataTable datTable = firSt.Tables[0].Clone();
            		foreach (XmlNode node in nodes)
            		{
                		DataRow dr = datTable.NewRow();
                		foreach (XmlNode child in node)
                		{
                    		// The three transforms run in this order. columnName, after the first,
                    		// drives the special-name checks below, and the final colName is used
                    		// to look up the target column.
                    		string columnName = ChangeColumnName(child.Name, dec.TabName);
                    		string colName = ChangeText(columnName);
                    		colName = EditColumnName(colName, dec.TabName);
                    		// Blank values and the literal "null" are skipped, leaving the column
                    		// DBNull in the new row.
                    		if (!(child.InnerText.Trim() == "" || child.InnerText == "null"))
                    		{
                        		// Values holding both '/' and '-' that parse as dates are
                        		// rewritten as yyyy-MM-dd. The rewrite changes the XmlDocument
                        		// node itself, not just the row value.
                        		if ((child.InnerText.Contains("/") && child.InnerText.Contains("-"))
                            			        && DateTime.TryParse(child.InnerText, out var dt1))
                        		{                           	
                            			child.InnerText = dt1.ToString("yyyy-MM-dd");
                        		}
                        		// "null" was already excluded above, so in practice this catches
                        		// "empty". It skips the column, except for KJRQ, JLRQ and YSRQ,
                        		// which receive today's short date instead.
                        		if ("null".Equals(child.InnerText) || "empty".Equals(child.InnerText))
                        		{
                            			if (!"KJRQ".Equals(columnName) && !"JLRQ".Equals(columnName) && !"YSRQ".Equals(columnName))
                            			{
                                			continue;
                            			}
                            			else
                            			{
                                			child.InnerText = DateTime.Now.ToShortDateString();
                            			}
                        		}

                        		if (firSt.Tables[0].Columns.Contains(colName))
                        		{
                            			DataColumn col = firSt.Tables[0].Columns[colName];
                            			// A MaxLength of -1 means unlimited. Otherwise a string
                            			// whose GetStringLen result exceeds MaxLength is cut by
                            			// CutByteString to MaxLength before storing.
                            			if (col.DataType == typeof(string) && col.MaxLength != -1 && CommonFunctions.GetStringLen(child.InnerText.Trim()) > col.MaxLength)
                            			{
                                			dr[colName] = CommonFunctions.CutByteString(child.InnerText.Trim(), 0, col.MaxLength);
                            			}
                            			else
                            			{
                                			dr[colName] = child.InnerText.Trim();
                            			}
                        		}
                        		else if (firSt.Tables[0].Columns.Contains(colName))
                        		{
                            			dr[colName] = child.InnerText.Trim();
                        		}
                        		else if (columnName == "SWHMC" || columnName == "ZGJGMC" || columnName == "LSZCMC")
                        		{
                            			if (firSt.Tables[0].Columns.Contains("TaxOrgName"))
                            			{
                                			dr["TaxOrgName"] = child.InnerText.Trim();
                            			}
                            			else if (firSt.Tables[0].Columns.Contains("ZGGJGMC")) 
                            			{
                                			dr["ZGGJGMC"] = child.InnerText.Trim();
                            			}
                            			else if (firSt.Tables[0].Columns.Contains("SwJgMc"))
                            			{
                                			dr["SwJgMc"] = child.InnerText.Trim();
                            			}
                        		}
                    		}
                		}
                		// Only elements with child nodes become rows, so empty record elements are
                		// dropped.
                		if (node.ChildNodes.Count != 0)
                		{
                    		#region Process some fields
                    		// Each row gets a new key in braces format ({xxxxxxxx-xxxx-...}). It
                    		// goes in LCBH if present, else LSH, else the table's first column.
                    		if (firSt.Tables[0].Columns.Contains("LCBH"))
                    		{
                        		dr[firSt.Tables[0].Columns["LCBH"].ColumnName.ToString()] = Guid.NewGuid().ToString("B");
                    		}
                    		else if (firSt.Tables[0].Columns.Contains("LSH"))
                    		{
                        		dr[firSt.Tables[0].Columns["LSH"].ColumnName.ToString()] = Guid.NewGuid().ToString("B");
                    		}
                    		else
                    		{
                        		dr[firSt.Tables[0].Columns[0].ColumnName] = Guid.NewGuid().ToString("B");
                    		}

						    // For tables whose TabName contains "102", SB_Sum is recomputed from
						    // the four parts just read. For example, 1, 2, 3 and 4 give 10. Unset
						    // columns are DBNull, whose ToString is "".
						    if (dr.Table.Columns.Contains("SB_01") && dr.Table.Columns.Contains("SB_02") && dr.Table.Columns.Contains("SB_03") && dr.Table.Columns.Contains("SB_04") && dec.TabName.Contains("102") && dr.Table.Columns.Contains("SB_Sum"))
                    		{
                        		dr["SB_Sum"] = CommonFunctions.ToDecimal(dr["SB_01"] == null ? "" : dr["SB_01"].ToString())
                                        + CommonFunctions.ToDecimal(dr["SB_02"] == null ? "" : dr["SB_02"].ToString()) +
                                        CommonFunctions.ToDecimal(dr["SB_03"] == null ? "" : dr["SB_03"].ToString()) +
                                        CommonFunctions.ToDecimal(dr["SB_04"] == null ? "" : dr["SB_04"].ToString());
                    		}
                    		// For "102" tables, SB_08 is replaced by SB_12 + SB_13, and SB_14
                    		// below by SB_16 + SB_17.
                    		if (dr.Table.Columns.Contains("SB_12") && dr.Table.Columns.Contains("SB_13") && dec.TabName.Contains("102") && dr.Table.Columns.Contains("SB_08"))
                    		{
                        		dr["SB_08"] = CommonFunctions.ToDecimal(dr["SB_12"] == null ? "" : dr["SB_12"].ToString())
                                        + CommonFunctions.ToDecimal(dr["SB_13"] == null ? "" : dr["SB_13"].ToString());
                    		}
                    		if (dr.Table.Columns.Contains("SB_16") && dr.Table.Columns.Contains("SB_17") && dec.TabName.Contains("102") && dr.Table.Columns.Contains("SB_14"))
                    		{
                        		dr["SB_14"] = CommonFunctions.ToDecimal(dr["SB_16"] == null ? "" : dr["SB_16"].ToString())
                                        + CommonFunctions.ToDecimal(dr["SB_17"] == null ? "" : dr["SB_17"].ToString());
                    		}
                    		// REQ_OPERATOR is overwritten with the decimal sum of BDRXDR and
                    		// BDRXM, not a text join of them.
                    		if (dr.Table.Columns.Contains("BDRXDR") && dr.Table.Columns.Contains("BDRXM") && dec.TabName.Contains("102") && dr.Table.Columns.Contains("REQ_OPERATOR"))
                    		{
                        		dr["REQ_OPERATOR"] = CommonFunctions.ToDecimal(dr["BDRXDR"] == null ? "" : dr["BDRXDR"].ToString())
                                        + CommonFunctions.ToDecimal(dr["BDRXM"] == null ? "" : dr["BDRXM"].ToString());
                    		}
                    		if (dr.Table.Columns.Contains("YLBXFJS") && dr.Table.Columns.Contains("classCode") && dec.TabName == "IIT_MXSB_105" && dr.Table.Columns.Contains("YLBXJFJS"))
                    		{
                        		decimal c = CommonFunctions.ToDecimal(dr["YLBXFJS"] == null ? "" : dr["YLBXFJS"].ToString());
                        		decimal e = CommonFunctions.ToDecimal(dr["classCode"] == null ? "" : dr["classCode"].ToString());
                        		// The result is a percentage rounded to two places, with halves
                        		// rounded away from zero. For example, YLBXFJS 5000 and classCode
                        		// 8 give 400.00, and 0.125 would become 0.13.
                        		dr["YLBXJFJS"] = Math.Round(c * e / 100, 2, MidpointRounding.AwayFromZero);
                    		}
                    		datTable.Rows.Add(dr);
                    		#endregion
                		}
            		}
            		// These helpers run after all rows are built, so they see every staged row.
            		// AddRow13Data applies only when TbName is "5".
            		if (TbName == "5")
            		{
                		AddRow13Data(datTable);
            		}
            		AddRow15Data(datTable);

            		// dict is used only by this step.
            		CmcodeMbClForXml(nodes, dict, datTable);

            		// The fixed values below overwrite whatever the XML supplied for BQYSJE and
            		// HYMC. LSZCMC is overwritten too, except in the table named
            		// IIT_MXSB_101_C_GGL.
            		if (firSt.Tables[0].Columns.Contains("TaxOrgName") || firSt.Tables[0].Columns.Contains("SwJgMc") || firSt.Tables[0].Columns.Contains("BQYSJE") || firSt.Tables[0].Columns.Contains("HYMC") || firSt.Tables[0].Columns.Contains("LSZCMC") || firSt.Tables[0].Columns.Contains("ZGGJGMC"))
                		{
                    		foreach (DataRow dr in datTable.Rows)
                    		{
                        		if (firSt.Tables[0].Columns.Contains("BQYSJE"))
                        		{
                            		dr["BQYSJE"] = "企业收入";
                        		}
                        		if (firSt.Tables[0].Columns.Contains("HYMC"))
                        		{
                            		dr["HYMC"] = "企业收入";
                        		}
                         		if (firSt.Tables[0].Columns.Contains("LSZCMC") && firSt.Tables[0].TableName != "IIT_MXSB_101_C_GGL")
                        		{
                            		dr["LSZCMC"] = "民革江津区委员会";
                        		}
                    		}
                		}

                		if (TbName == "22")
                		{
                    		foreach (DataRow dr in datTable.Rows)
                    		{
                        		// The first six characters go to BDRXDR and the rest to BDRXM. For
                        		// example, "123456ABC" gives "123456" and "ABC". Shorter values
                        		// are left alone.
                        		if (dr["REQ_OPERATOR"].ToString().Length >= 6)
                        		{
                            		dr["BDRXDR"] = dr["REQ_OPERATOR"].ToString().Substring(0, 6);
                            		dr["BDRXM"] = dr["REQ_OPERATOR"].ToString().Substring(6);
                        		}
                    		}
                		}

                		if (TbName == "IIT_MXSB_105")
                		{
                    		foreach (DataRow dr in datTable.Rows)
                    		{
                        		// A missing ZXR is DBNull, whose ToString is empty, so it is
                        		// replaced by an empty string.
                        		if (dr["ZXR"] == null || string.IsNullOrEmpty(dr["ZXR"].ToString()))
                        		{
                            		dr["ZXR"] = "";
                        		}
                    		}
                		}

                		if (TbName == "FY010003")
                		{
                    		foreach (DataRow dr in datTable.Rows)
                    		{
                        		// When YWLX exists, TaxOrgName is set from remvVal, the only place
                        		// that parameter is used.
                        		if (firSt.Tables[0].Columns.Contains("YWLX"))
                        		{
                            		dr["YWLX"] = "企业收入";
                            		dr["TaxOrgName"] = remvVal;
                        		}
                        		if (!string.IsNullOrEmpty(dr["FK_ZPR_XX"].ToString()))
                        		{
                            		// The decoded FK_ZPR_XX text is stored in FK_ZPR_XX_CL only
                            		// when Base64Decode returns non-null.
                            		string srt = CommonFunctions.Base64Decode(Encoding.UTF8, dr["FK_ZPR_XX"].ToString().Trim());
                            		if (srt != null)
                            		{
                                		dr["FK_ZPR_XX_CL"] = srt;
                            		}
                        		}
                    		}
                		}
                		if (datTable != null && datTable.Rows.Count > 0)
                		{
                    		foreach (DataRow dr in datTable.Rows)
                    		{
                        		// ImportRow copies each staged row, with its values, into firSt's
                        		// first table.
                        		firSt.Tables[0].ImportRow(dr);
                    		}
                		}
                		// Unlike the counting branch, which adds to dec.Num, this sets it to the
                		// full row count of firSt.Tables[0], including rows that were there before
                		// this call.
                		dec.Num = firSt.Tables[0].Rows.Count;
                	}
                #endregion
            }
            catch (Exception ex)
            {
                // On failure, rows not yet imported are lost and dec.Num keeps its previous value.
                // The caller is not told of the error.
                CommonFunctions.WriteExceptionLog(ex, "导入数据失败");
            }
        }
	}
}

#pragma warning restore 1591
