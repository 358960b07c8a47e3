/*
 * Reads an imported declaration XML document and either counts its data records or copies them
 * into the first table of a DataSet. The form code bgkdm is looked up in a configured map to get
 * the name that locates the record container node, and when that node is absent nothing changes.
 * In count-only mode the record count is added to declDataNum.Num, and two form names are counted
 * through a full DataSet parse instead. Otherwise each record becomes a DataRow whose field names
 * are mapped to column names; some computed and per-form columns are then filled, and Num is set
 * to the table's row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel:ObservableObject
    {
        /// <summary>
        /// When readDataToDataset is false, only declDataNum.Num changes. When it is true, rows are
        /// appended to xmlDataSet.Tables[0], which must already hold the target columns. Any
        /// exception is logged by the outer catch and swallowed, so Num can be left unchanged or
        /// partly updated.
        /// </summary>
        private void GetDataNum(XmlDocument xmldocument, string namespaceStr, Dictionary<string, string> bzdsdm, DataSet xmlDataSet,
                  string bgkdm, Declare declDataNum, bool readDataToDataset)
        {
            try
            {
                string bzdsName = string.Empty;
                // If bgkdm is not a key in the map, bzdsName stays empty, so the XPath below has
                // no name segment and usually finds no node.
                Dictionary<string, string> NewbzdsDm_List = meU2lWlsyJ.
                        Get_NewbzdsDm_List(ConfigConstant.BELMETRA, ConfigConstant.LANTELORCONFIG);
                if (NewbzdsDm_List.Keys.Contains(bgkdm))
                {
                    bzdsName = NewbzdsDm_List[bgkdm];
                }

                XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmldocument.NameTable);
                nsMgr.AddNamespace(StringHelper.Get(StringUsedInfo.ns), namespaceStr);

                // SelectSingleNode takes the first matching container. Each child of that
                // container is one record, and each child of a record is one field.
                XmlNode nodes = xmldocument.SelectSingleNode("ETRD/" + bzdsName + "导入/数据集合", nsMgr);

                if (nodes == null)
                {
                    return;
                }

                // In count-only mode no rows are built. An empty report adds nothing to Num, while
                // the other branches add to the existing value.
                if (!readDataToDataset)
                {
                    //判断是否是空报文(非必填项为空报文也需要自动生成报文)
                    if (nodes.ChildNodes.Count == 1 && (!nodes.ChildNodes[0].HasChildNodes))
                    {
                        declDataNum.Num += 0;
                    }
                    else
                    {
                        // 事档事中有特殊处理
                       
                        // 事档事中
                        if (bzdsName == "DZ7-02-05A" || bzdsName == "DZ7-02-05187")
                        {
                            // A failure in this block, such as the parse throwing or the named
                            // table not existing, falls back to the plain child-node count in the
                            // catch.
                            try
                            {
                                // 1、使用DataSet
                                StringReader stringReader = null;
                                XmlTextReader textReader = null;
                                DataSet dataSanBu = new DataSet();

                                stringReader = new StringReader(xmldocument.InnerXml);
                                textReader = new XmlTextReader(stringReader);
                                dataSanBu.ReadXml(textReader);
                                // ReadXml infers tables from the nesting of elements. The rows
                                // counted are those matching the filter expression on the table
                                // whose name joins the root, the form name and the container
                                // element names.
                                DataRow[] realRecordRow = dataSanBu.Tables["ETRD" + bzdsName + "导入数据集合数据"].Select("数据行");
                                declDataNum.Num += realRecordRow.Count();
                            }
                            catch (Exception ex)
                            {
                                // 2、直接使用XmlNodeList的个数+1
                                declDataNum.Num += nodes.ChildNodes.Count;
                                CommonFunctions.WriteExceptionLog(ex, "Sds_bgkdm NODE 分支");
                            }
                        }
                        else
                        {
                            declDataNum.Num += nodes.ChildNodes.Count;
                        }
                    }
                    return;
                }

                DateTime dtTime;
                // Rows are built only in dataset mode; the count-only branch has already returned.
                foreach (XmlNode node in nodes)
                {
                    DataRow dr = xmlDataSet.Tables[0].NewRow();
                    foreach (XmlNode field in node)
                    {
                        // The field name passes through three mapping steps. BakColumnName, the
                        // result of the first step, is kept for the special-name checks below,
                        // while TableColumnName is the actual column lookup key.
                        string BakColumnName = ChangeColumnName(field.Name, xmlDataSet.Tables[0].TableName);
                        string TableColumnName = ChangeText(BakColumnName);
                        TableColumnName = EditColumnName(TableColumnName, xmlDataSet.Tables[0].TableName);
                        // Blank text and the exact text "-1" are skipped, so the cell keeps its
                        // default DBNull value.
                        if (!(field.InnerText.Trim() == "" || field.InnerText == "-1"))
                        {
                            if (field.InnerText.Contains(@"/") && field.InnerText.Contains(@":")
                                && DateTime.TryParse(field.InnerText, out dtTime))            //JSON.stringify函数处理参数为日期 不会进行格式化 进行处理
                            {
                                // This rewrites the text inside the source XmlDocument itself, so
                                // the reformatted value is what later steps and any later reader
                                // of the document see. TryParse uses the current culture, so only
                                // text that parses under it is changed.
                                field.InnerText = dtTime.ToString("yyyy-MM-dd HH:mm:ss");
                            }

                            // Because "-1" was already filtered above, in practice this fires for
                            // the placeholder date text. For the three date columns it becomes
                            // today's short date; any other column keeps its null.
                            if ("-1".Equals(field.InnerText) || "1899-12-30".Equals(field.InnerText))//根据报文体规范-1代表NULL,对于时间类型非必填项处理为1899-12-30
                            {
                                if ("DJRQ".Equals(BakColumnName) || "ZZRQ".Equals(BakColumnName) || "CJRQ".Equals(BakColumnName))
                                    field.InnerText = DateTime.Now.ToShortDateString();//时间类型非必填项不能是负数
                                else
                                    continue;//保留NULL,不影响表中数据
                            }

                            // For a string column with a set MaxLength, text longer than that
                            // limit, as measured by CommonFunctions.GetStringLen, is cut by
                            // CutByteString to MaxLength. Other columns get the trimmed text
                            // unchanged.
                            if (xmlDataSet.Tables[0].Columns.Contains(TableColumnName))
                            {
                                if (xmlDataSet.Tables[0].Columns[TableColumnName].DataType == typeof(string)
                                    && xmlDataSet.Tables[0].Columns[TableColumnName].MaxLength != -1
                                    && CommonFunctions.GetStringLen(field.InnerText.Trim()) > xmlDataSet.Tables[0].Columns[TableColumnName].MaxLength)
                                    dr[TableColumnName] = CommonFunctions.CutByteString(field.InnerText.Trim(), 0, xmlDataSet.Tables[0].Columns[TableColumnName].MaxLength);
                                else
                                    dr[TableColumnName] = field.InnerText.Trim();
                            }
                            else if (xmlDataSet.Tables[0].Columns.Contains(TableColumnName))
                            {
                                    dr[TableColumnName] = field.InnerText.Trim();                         
                            }
                            else if (BakColumnName == "DLRXMDM" || BakColumnName == "DLRSFZJLXDM" || BakColumnName == "DLRSFZJLXDM_NEW")//特殊处理证件类型需要做转换
                            {
                                if (xmlDataSet.Tables[0].Columns.Contains("DLRXMDM"))
                                    dr["DLRXMDM"] = field.InnerText.Trim();
                                else if (xmlDataSet.Tables[0].Columns.Contains("DLRSFZJLXDM"))
                                    dr["DLRSFZJLXDM"] = field.InnerText.Trim();
                                else if (xmlDataSet.Tables[0].Columns.Contains("DLRSFZJLXDM_NEW"))
                                    dr["DLRSFZJLXDM_NEW"] = field.InnerText.Trim();
                            }
                        }
                    }
                    // Records with no child fields produce no row, even though a row object was
                    // created for them.
                    if (node.ChildNodes.Count > 0)
                    {
                        // Only one key column gets a fresh 32-character hex GUID (format "N", no
                        // hyphens): the AA002 column if present, otherwise the AA001 column.
                        if (xmlDataSet.Tables[0].Columns.Contains(StringHelper.Get(StringUsedInfo.AA002)))
                        {
                            dr[xmlDataSet.Tables[0].Columns[StringHelper.Get(StringUsedInfo.AA002)].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        else if (xmlDataSet.Tables[0].Columns.Contains(StringHelper.Get(StringUsedInfo.AA001)))
                        {
                            dr[xmlDataSet.Tables[0].Columns[StringHelper.Get(StringUsedInfo.AA001)].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        //处理小型微利   其他字段相加
                        if (dr.Table.Columns.Contains("XJXS20281") && dr.Table.Columns.Contains("XJXS20282") && dr.Table.Columns.Contains("XJXS20283")
                            && dr.Table.Columns.Contains("XJXS20284") && dr.Table.TableName.Contains("A200000AB") && dr.Table.Columns.Contains("XJXS20285"))
                        {
                            // For A200000AB tables, XJXS20285 is overwritten with the sum of the
                            // four parsed values, whatever the XML supplied for it.
                            dr["XJXS20285"] = CommonFunctions.ToDecimal(dr["XJXS20281"] == null ? "" : dr["XJXS20281"].ToString()) + CommonFunctions.ToDecimal(dr["XJXS20282"] == null ? "" : dr["XJXS20282"].ToString())
                               + CommonFunctions.ToDecimal(dr["XJXS20283"] == null ? "" : dr["XJXS20283"].ToString()) + CommonFunctions.ToDecimal(dr["XJXS20284"] == null ? "" : dr["XJXS20284"].ToString());
                        }
                        //金额95%
                        if (dr.Table.Columns.Contains("XJXS20271") && dr.Table.Columns.Contains("XJXS20272") && dr.Table.TableName.Contains("A200000AB") && dr.Table.Columns.Contains("XJXS20273"))
                        {
                            // XJXS20273 and, below, XJXS20293 are likewise overwritten with the
                            // sum of their two source columns.
                            dr["XJXS20273"] = CommonFunctions.ToDecimal(dr["XJXS20271"] == null ? "" : dr["XJXS20271"].ToString()) + CommonFunctions.ToDecimal(dr["XJXS20272"] == null ? "" : dr["XJXS20272"].ToString());
                        }
                        if (dr.Table.Columns.Contains("XJXS20291") && dr.Table.Columns.Contains("XJXS20292") && dr.Table.TableName.Contains("A200000AB") && dr.Table.Columns.Contains("XJXS20293"))
                        {
                            dr["XJXS20293"] = CommonFunctions.ToDecimal(dr["XJXS20291"] == null ? "" : dr["XJXS20291"].ToString()) + CommonFunctions.ToDecimal(dr["XJXS20292"] == null ? "" : dr["XJXS20292"].ToString());
                        }
                        // The table-name test uses Contains, so any table whose name includes
                        // A200000ABSJ qualifies. By contrast, the next check requires an exact
                        // name match.
                        if (dr.Table.Columns.Contains("DLRJFZB") && dr.Table.Columns.Contains("ZYSDRJSDZB") && dr.Table.TableName.Contains("A200000ABSJ") && dr.Table.Columns.Contains("DLRSDXS"))
                        {
                            dr["DLRSDXS"] = CommonFunctions.ToDecimal(dr["DLRJFZB"] == null ? "" : dr["DLRJFZB"].ToString()) + CommonFunctions.ToDecimal(dr["ZYSDRJSDZB"] == null ? "" : dr["ZYSDRJSDZB"].ToString());
                        }
                        if (dr.Table.Columns.Contains("ZYSDRSDZB") && dr.Table.Columns.Contains("DLRSDZB") && dr.Table.TableName == "A1050000JB" && dr.Table.Columns.Contains("DLRYSDYFYF"))
                        {
                            decimal _DLRSDZB = CommonFunctions.ToDecimal(dr["ZYSDRSDZB"] == null ? "" : dr["ZYSDRSDZB"].ToString());
                            decimal _DLRHDZB = CommonFunctions.ToDecimal(dr["DLRSDZB"] == null ? "" : dr["DLRSDZB"].ToString());
                            // The product of the two values is divided by 100 and rounded to 2
                            // places, with midpoints rounded away from zero. For example, 250 *
                            // 2.65 / 100 = 6.625 becomes 6.63, where banker's rounding would give
                            // 6.62.
                            dr["DLRYSDYFYF"] = Math.Round(_DLRSDZB * _DLRHDZB / 100, 2, MidpointRounding.AwayFromZero);
                        }
                        // The row is added only after every computed column is set.
                        xmlDataSet.Tables[0].Rows.Add(dr);
                    }
                }

                // This pass runs over every row in the table, including rows that were there
                // before this call.
                if (xmlDataSet.Tables[0].Columns.Contains("DLRXMDM") || xmlDataSet.Tables[0].Columns.Contains("DLRSFZJLXDM_NEW") || xmlDataSet.Tables[0].Columns.Contains("QPDZCLXXXZLXDMs")
                    || xmlDataSet.Tables[0].Columns.Contains("YJMSFTRSRYSkjdsl") || xmlDataSet.Tables[0].Columns.Contains("QYBQSCFDCJJZCRSCnj") || xmlDataSet.Tables[0].Columns.Contains("DLRSFZJLXDM"))
                {
                    foreach (DataRow PDDR in xmlDataSet.Tables[0].Rows)
                    {
                        if (xmlDataSet.Tables[0].Columns.Contains("QPDZCLXXXZLXDMs"))
                            PDDR["QPDZCLXXXZLXDMs"] = GlobalNames.QPDZCLXXXZLXDMsWord;
                        if (xmlDataSet.Tables[0].Columns.Contains("YJMSFTRSRYSkjdsl"))
                            PDDR["YJMSFTRSRYSkjdsl"] = GlobalNames.QPDZCLXXXZLXDMsWord;
                        // Table A1000000 keeps the value read from the XML; every other table gets
                        // "0" in this column.
                        if (xmlDataSet.Tables[0].Columns.Contains("QYBQSCFDCJJZCRSCnj") && xmlDataSet.Tables[0].TableName != "A1000000")
                            PDDR["QYBQSCFDCJJZCRSCnj"] = "0";
                    }
                }
                // For this form, a DLRSDXS value of at least 6 characters is split. The first 6
                // characters go to DLRJFZB and the rest to ZYSDRJSDZB; for example, "123456789"
                // gives "123456" and "789". A row without a DLRSDXS column throws here, and the
                // outer catch handles it.
                if (bgkdm == "F1010000")
                {
                    foreach (DataRow PDDR in xmlDataSet.Tables[0].Rows)
                    {
                        if (PDDR["DLRSDXS"].ToString().Length >= 6)
                        {
                            PDDR["DLRJFZB"] = PDDR["DLRSDXS"].ToString().Substring(0, 6);
                            PDDR["ZYSDRJSDZB"] = PDDR["DLRSDXS"].ToString().Substring(6);
                        }
                    }
                }
                //附件
                if (bgkdm == "QKONLINESB4001")
                {
                    foreach (DataRow PDDR in xmlDataSet.Tables[0].Rows)
                    {
                        // Non-empty Base64 attachment content is decoded as UTF-8 into
                        // FJNRContenttext. When the decoder returns null, that column is left as
                        // it was.
                        if (!string.IsNullOrEmpty(PDDR["FJNRContent"].ToString()))
                        {
                            string Filetext = CommonFunctions.Base64Decode(Encoding.UTF8, PDDR["FJNRContent"].ToString().Trim());
                            if (Filetext != null)
                            {
                                PDDR["FJNRContenttext"] = Filetext;
                            }
                        }
                    }
                }
                
                // 存储报表行数
                declDataNum.Num = xmlDataSet.Tables[0].Rows.Count;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers get no signal that reading
                // failed.
                CommonFunctions.WriteExceptionLog(ex, "GetDataNum");
            }
        }
    }
}
