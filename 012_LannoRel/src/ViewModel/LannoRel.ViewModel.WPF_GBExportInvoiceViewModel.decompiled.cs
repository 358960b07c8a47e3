/*
 * Writes invoice rows into one or more XML export files and queues database updates for the
 * exported rows. Rows are grouped into invoices. Each group gets a BLOCK of header fields, filled
 * from the tags map, the group's first row and the group's totals. It also gets an InvoiceDetail
 * with one Product per row, filled from detailTags. Groups are paged fifty to a document, and each
 * document is saved under the export directory when its page fills or the last group is written.
 * The per-row update statements run in one call after every file is saved, and any exception goes
 * to HandleException and ExportStatus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using ElraDor.Helper;
using Entities.InvoiceEntities;

namespace LannoRel.ViewModel;

public partial class WPF_GBExportInvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// Returns true both when the export finishes and when it is caught in the handler, so
        /// callers learn of a failure through ExportStatus, not through the return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExportInvoiceXml(DataTable invoiceTable)
        {
            try
            {
                // The current ExportDirectory value is kept locally and copied to the backing
                // field, and the local copy is the path prefix every saved file uses.
                string text = ExportDirectory;
                exportDirectory = text;
                // Collects the update statements for all exported rows; they are executed only
                // after the loop, so an exception part way leaves any already-saved files on disk
                // but runs none of the updates.
                List<string> list = new List<string>();
                string operatorName = GetOperatorName(ERImpDataContext);
                // First() throws on an empty ZdkpSysinf sequence, and that exception ends the
                // export in the catch block.
                bool processSpecialTag = UsesSpecialTags(DkfpExportViewModel.instance.ZdkpSysinf.First());
                // Header map from XML element name to source. A plain column name is read from the
                // group's first row. A value equal to GetText(2392) is written literally, and an
                // empty value writes an empty element. A value containing GetText(24110) is a list
                // of columns joined into one text.
                Dictionary<string, string> tags = new Dictionary<string, string>();
                // Detail map with the same mapping conventions as tags, applied to each row of a
                // group. An empty mapping here is also the cue for a value computed from other
                // columns.
                Dictionary<string, string> detailTags = new Dictionary<string, string>();
                tags.Add(GetText(23196), GetText(23196));
                tags.Add(GetText(23574), GetText(23590));
                tags.Add(GetText(23606), GetText(23622));
                tags.Add(GetText(23322), GetText(1906));
                tags.Add(GetText(23346), GetText(19598));
                tags.Add(GetText(23362), GetText(23382));
                tags.Add(GetText(23406), GetText(23004));
                tags.Add(GetText(23450), GetText(23034));
                tags.Add(GetText(23426), GetText(23262));
                tags.Add(GetText(23466), GetText(23486));
                tags.Add(GetText(23524), GetText(23120));
                tags.Add(GetText(23544), GetText(23228));
                tags.Add(GetText(23554), GetText(23208));
                tags.Add(GetText(23564), GetText(23218));
                tags.Add(GetText(23674), GetText(23682));
                tags.Add(GetText(25424), GetText(25442));
                tags.Add(GetText(25450), GetText(2392));
                tags.Add(GetText(23638), GetText(2392));
                tags.Add(GetText(23650), GetText(2392));
                tags.Add(GetText(23662), GetText(2392));
                tags.Add(GetText(25462), GetText(2392));
                tags.Add(GetText(25474), GetText(25116));
                tags.Add(GetText(25484), GetText(2392));
                detailTags.Add(GetText(25496), GetText(20152));
                detailTags.Add(GetText(25508), GetText(20152));
                detailTags.Add(GetText(25520), GetText(2392));
                detailTags.Add(GetText(25536), "");
                detailTags.Add(GetText(25552), "");
                detailTags.Add(GetText(23780), GetText(10758));
                detailTags.Add(GetText(23792), GetText(17372));
                detailTags.Add(GetText(23804), GetText(10774));
                detailTags.Add(GetText(23812), GetText(23824));
                detailTags.Add(GetText(23840), "");
                detailTags.Add(GetText(25450), GetText(24982));
                detailTags.Add(GetText(23852), GetText(23864));
                detailTags.Add(GetText(23882), GetText(23882));
                detailTags.Add(GetText(25570), GetText(23864));
                detailTags.Add(GetText(25582), GetText(25066));
                detailTags.Add(GetText(23890), GetText(23890));
                detailTags.Add(GetText(23766), GetText(2392));
                // Deferred query: Count() below and the foreach each enumerate it, so
                // GetInvoiceGroupKey and CreateInvoiceGroup run for every row or group on both
                // passes.
                var invoiceGroups = invoiceTable.AsEnumerable()
                    .GroupBy(GetInvoiceGroupKey)
                    .Select(CreateInvoiceGroup);
                int pageSize = 50;
                int groupCount = invoiceGroups.Count();
                // Pages are counted only when there are at least fifty groups: 120 groups give 2
                // with remainder 20, so 3 pages; 30 groups give 0, which means a single unnumbered
                // document; exactly 50 give 1.
                int pageCount = groupCount / pageSize;
                if (pageCount > 0 && groupCount % pageSize != 0)
                {
                    pageCount++;
                }
                XmlDocument xmlDocument = null;
                XmlElement refXMLRoot = null;
                int groupIndex = 0;
                int pageNo = 0;
                string dataStream = string.Empty;
                foreach (var invoiceGroup in invoiceGroups)
                {
                    // Starts a new document for the first group when unpaged, or at every fiftieth
                    // group (index 0, 50, 100...) when paged. The document and root stay shared
                    // until the next page starts.
                    if ((pageCount <= 0 && groupIndex == 0) || (pageCount > 0 && groupIndex % pageSize == 0))
                    {
                        if (pageCount > 0)
                        {
                            pageNo++;
                        }
                        xmlDocument = new XmlDocument();
                        xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null));
                        XmlElement refXMLInfo = xmlDocument.CreateElement("REFXMLInfo");
                        refXMLInfo.SetAttribute("GNBBH", "6000");
                        refXMLInfo.SetAttribute("UserIndex", "1");
                        // The header attributes are fixed values, the same on every document.
                        refXMLInfo.SetAttribute("TIME", "21:07:11");
                        xmlDocument.AppendChild(refXMLInfo);
                        refXMLRoot = xmlDocument.CreateElement("REFXMLRoot");
                        refXMLRoot.SetAttribute("TYPE", "REFXMLRoot");
                        refXMLInfo.AppendChild(refXMLRoot);
                    }
                    // Copies the group's rows into a standalone table so they can be indexed and
                    // iterated as DataRows.
                    DataTable dataTable = invoiceGroup.Rows.CopyToDataTable();
                    XmlElement blockElement = xmlDocument.CreateElement("BLOCK");
                    blockElement.SetAttribute("TYPE", "BLOCK");
                    refXMLRoot.AppendChild(blockElement);
                    // Each group gets the current time plus its index in seconds, so groups in one
                    // run get distinct stamps. The same encoded value is written back to each of
                    // the group's rows below.
                    dataStream = EncodeText(DateTime.Now.AddSeconds(groupIndex).ToString("yyyy-MM-dd HH:mm:ss"));
                    XmlElement dataStreamElement = xmlDocument.CreateElement("datastream");
                    dataStreamElement.InnerText = dataStream;
                    blockElement.AppendChild(dataStreamElement);
                    // Starts true for each group and turns false only when the GetText(24342)
                    // column of a composite header mapping is non-empty. It then steers both the
                    // remaining header columns and every detail row of this group.
                    bool taxCodeMissing = true;
                    string stampCode = string.Empty;
                    string taxCode = string.Empty;
                    // Header values come from the group's first row only; the other rows
                    // contribute just through the group totals and their own Product entries.
                    DataRow firstRow = dataTable.Rows[0];
                    if (!string.IsNullOrEmpty(firstRow["GMFPBH"].ToString()))
                    {
                        WriteLog(GetText(2420), firstRow["GMFPBH"].ToString());
                    }
                    // Keys are visited in the dictionary's enumeration order, and that order
                    // matters because taxCodeMissing can change partway through the header.
                    foreach (string key in tags.Keys)
                    {
                        XmlElement field = xmlDocument.CreateElement(key.ToString());
                        string mapping = tags[key.ToString()];
                        // These keys are filled from the group's computed totals rather than from
                        // a column, overriding their mapping.
                        if (key == GetText(23650))
                        {
                            field.InnerText = EncodeText(invoiceGroup.HJJE.ToString());
                        }
                        else if (key == GetText(23638))
                        {
                            field.InnerText = EncodeText(invoiceGroup.JSHJ.ToString());
                        }
                        else if (key == GetText(23662))
                        {
                            field.InnerText = EncodeText(invoiceGroup.HJSE.ToString());
                        }
                        else if (key == GetText(25424))
                        {
                            field.InnerText = GetText(25442);
                        }
                        else if (mapping == GetText(2392))
                        {
                            field.InnerText = GetText(2392);
                        }
                        else if (mapping == "")
                        {
                            field.InnerText = "";
                        }
                        else if (!mapping.Contains(GetText(24110)))
                        {
                            // A single-column header value is taken trimmed and written without
                            // EncodeText, unlike composite values.
                            field.InnerText = firstRow[mapping].ToString().Trim();
                        }
                        else
                        {
                            // Composite mapping: each listed column adds its own prefix and suffix
                            // to value. Some branches overwrite value instead of appending, so
                            // column order decides the result.
                            string[] columns = mapping.ToString().Split('、');
                            string value = string.Empty;
                            for (int i = 0; i < columns.Length; i++)
                            {
                                string column = columns[i];
                                if (column == GetText(4838) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                {
                                    string stamp = firstRow[column].ToString().Trim();
                                    // Values of 21 or more characters keep their first 18 (a
                                    // 21-character value becomes 18); shorter values, even 19 or
                                    // 20 long, are kept whole.
                                    stampCode = stamp.Length >= 21 ? stamp.Substring(0, 18) : stamp;
                                    value = string.Concat(GetText(13086), stampCode, GetText(13240));
                                    if (!string.IsNullOrEmpty(firstRow["GMFPBH"].ToString()))
                                    {
                                        // Counts existing records for this code with a query built
                                        // by string concatenation, doubling single quotes in the
                                        // code first. The count and GMFPBH are then appended to
                                        // value.
                                        int stampCount = ExecuteScalarCount(ERImpDataContext, string.Concat(GetText(24116), stampCode.Replace("'", "''"), GetText(24216)), "");
                                        value = string.Concat(new object[] { value, GetText(24280), stampCount, GetText(24298), firstRow["GMFPBH"].ToString(), GetText(24326) });
                                    }
                                }
                                else if (column == GetText(24342) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                {
                                    taxCode = firstRow[column].ToString().Trim();
                                    value = string.Concat(GetText(13100), taxCode, GetText(13240));
                                    if (!string.IsNullOrEmpty(firstRow["GMFPBH"].ToString()))
                                    {
                                        int taxCount = ExecuteScalarCount(ERImpDataContext, string.Concat(GetText(24356), taxCode.Replace("'", "''"), GetText(24216)), "");
                                        value = string.Concat(new object[] { value, GetText(24280), taxCount, GetText(24298), firstRow["GMFPBH"].ToString(), GetText(24326) });
                                    }
                                    // Once this code is present, later columns listed in
                                    // GetText(24454) are skipped for this header and all later
                                    // headers of the group.
                                    taxCodeMissing = false;
                                }
                                else if (taxCodeMissing || !GetText(24454).Contains(column))
                                {
                                    if (column == GetText(24494) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                    {
                                        value = string.Concat(value, GetText(24508), firstRow[column].ToString().Trim(), GetText(13240));
                                    }
                                    else if (column == GetText(24522) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                    {
                                        value = string.Concat(value, GetText(24536), firstRow[column].ToString().Trim(), GetText(13240));
                                    }
                                    else if (column == GetText(24550))
                                    {
                                        // Uses the group's YBJE total rather than the row value;
                                        // like the other totals it is passed through EncodeText.
                                        value = string.Concat(value, GetText(24562), EncodeText(invoiceGroup.YBJE.ToString()), GetText(13240));
                                    }
                                    else if (column == GetText(24576) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                    {
                                        value = string.Concat(value, firstRow[column].ToString().Trim(), GetText(13240));
                                    }
                                    else if (column == GetText(11434) && !string.IsNullOrEmpty(firstRow[column].ToString().Trim()))
                                    {
                                        value = string.Concat(value, GetText(24590), firstRow[column].ToString().Trim());
                                    }
                                    else if (column == GetText(22988))
                                    {
                                        // Replaces everything gathered so far with this column's
                                        // value, so columns listed before it in the mapping are
                                        // discarded.
                                        value = firstRow[GetText(22988)].ToString().Trim();
                                    }
                                    else if (column == GetText(22978))
                                    {
                                        // Appends the separator and this column after the current
                                        // value; paired with the replacing branch above, it joins
                                        // two columns.
                                        value = string.Concat(value, GetText(13240), firstRow[GetText(22978)].ToString().Trim());
                                    }
                                    else if (column == GetText(23096))
                                    {
                                        // Also replaces value rather than appending, as with the
                                        // other replacing branch.
                                        value = firstRow[GetText(23096)].ToString().Trim();
                                    }
                                    else if (column == GetText(23080))
                                    {
                                        value = string.Concat(value, GetText(13240), firstRow[GetText(23080)].ToString().Trim());
                                    }
                                }
                            }
                            field.InnerText = EncodeText(value);
                        }
                        blockElement.AppendChild(field);
                    }
                    // InvoiceDetail is added to the document root beside the BLOCK, not inside it,
                    // so the file alternates BLOCK and InvoiceDetail per group. NUM is the group's
                    // row count.
                    XmlElement invoiceDetail = xmlDocument.CreateElement("InvoiceDetail");
                    invoiceDetail.SetAttribute("TYPE", "InvoiceDetail");
                    invoiceDetail.SetAttribute("NUM", dataTable.Rows.Count.ToString());
                    refXMLRoot.AppendChild(invoiceDetail);
                    foreach (DataRow row in dataTable.Rows)
                    {
                        XmlElement product = xmlDocument.CreateElement("Product");
                        foreach (string key2 in detailTags.Keys)
                        {
                            XmlElement field = xmlDocument.CreateElement(key2.ToString());
                            string mapping = detailTags[key2.ToString()];
                            if (mapping == GetText(2392))
                            {
                                field.InnerText = GetText(2392);
                            }
                            else if (mapping == "")
                            {
                                // The computed element divides the column mapped for
                                // GetText(23852) by the column mapped for GetText(23812): values
                                // 100 and 4 give 25. A zero divisor writes the constant instead,
                                // and an empty or non-numeric value throws FormatException, ending
                                // the whole export in the catch.
                                if (key2.ToString() == GetText(23840))
                                {
                                    if (Convert.ToDecimal(row[detailTags[GetText(23812)]].ToString()) == 0m)
                                    {
                                        field.InnerText = GetText(2392);
                                    }
                                    else
                                    {
                                        field.InnerText = decimal.Divide(Convert.ToDecimal(row[detailTags[GetText(23852)]].ToString()), Convert.ToDecimal(row[detailTags[GetText(23812)]].ToString())).ToString();
                                    }
                                }
                                else
                                {
                                    field.InnerText = "";
                                }
                            }
                            else if (mapping.Contains(GetText(24110)))
                            {
                                // Detail composites join each listed column of the current row,
                                // trimmed and followed by the separator, so the text also ends
                                // with a separator.
                                string[] columns = mapping.ToString().Split('、');
                                string joined = string.Empty;
                                for (int j = 0; j < columns.Length; j++)
                                {
                                    joined = string.Concat(joined, row[columns[j]].ToString().Trim(), GetText(13240));
                                }
                                field.InnerText = EncodeText(joined);
                            }
                            else if (!GetText(25326).Contains(mapping))
                            {
                                field.InnerText = EncodeText(row[mapping].ToString().Trim());
                            }
                            else if (processSpecialTag)
                            {
                                // Without a tax code, each special tag gets a fixed value, or the
                                // first row's value when the matching rule allows. A special tag
                                // matching none of these branches gets an empty element.
                                if (taxCodeMissing)
                                {
                                    string value = string.Empty;
                                    if (mapping == GetText(20152))
                                    {
                                        value = UsesSpecialTagValues(DkfpExportViewModel.instance.ZdkpSysinf.First()) ? firstRow[mapping].ToString().Trim() : "";
                                    }
                                    else if (mapping == GetText(25030))
                                    {
                                        value = firstRow[mapping].ToString().Trim();
                                    }
                                    else if (mapping == GetText(25046))
                                    {
                                        value = GetText(2392);
                                    }
                                    else if (mapping == GetText(25066))
                                    {
                                        value = GetText(2386);
                                    }
                                    else if (mapping == GetText(25080))
                                    {
                                        value = "";
                                    }
                                    field.InnerText = value;
                                }
                                else
                                {
                                    // With a tax code present, every special tag copies the
                                    // group's first row, trimmed and not encoded.
                                    field.InnerText = firstRow[mapping].ToString().Trim();
                                }
                            }
                            else
                            {
                                // When special-tag processing is off, taxCodeMissing still picks
                                // between constants and first-row values per tag, and unmatched
                                // tags become empty.
                                string value = string.Empty;
                                if (mapping == GetText(20152))
                                {
                                    value = firstRow[mapping].ToString().Trim();
                                }
                                else if (mapping == GetText(25030))
                                {
                                    value = firstRow[mapping].ToString().Trim();
                                }
                                else if (mapping == GetText(25046))
                                {
                                    value = taxCodeMissing ? GetText(2392) : firstRow[mapping].ToString().Trim();
                                }
                                else if (mapping == GetText(25066))
                                {
                                    value = taxCodeMissing ? GetText(2386) : "";
                                }
                                else if (mapping == GetText(25080) || mapping == GetText(25116))
                                {
                                    value = taxCodeMissing ? "" : firstRow[mapping].ToString().Trim();
                                }
                                field.InnerText = value;
                            }
                            product.AppendChild(field);
                        }
                        invoiceDetail.AppendChild(product);
                        // Five update statements per row, keyed by the row's ENG value and tagged
                        // with the operator name. They record a fixed status, this group's
                        // datastream stamp, and three of the row's own column values.
                        list.Add(BuildUpdateStatement(ERImpDataContext, row["ENG"].ToString(), GetText(20140), GetText(24686), operatorName));
                        list.Add(BuildUpdateStatement(ERImpDataContext, row["ENG"].ToString(), GetText(24692), dataStream, operatorName));
                        list.Add(BuildUpdateStatement(ERImpDataContext, row["ENG"].ToString(), GetText(24706), row[GetText(23196)].ToString(), operatorName));
                        list.Add(BuildUpdateStatement(ERImpDataContext, row["ENG"].ToString(), GetText(23590), row[GetText(23590)].ToString(), operatorName));
                        list.Add(BuildUpdateStatement(ERImpDataContext, row["ENG"].ToString(), GetText(23622), row[GetText(23622)].ToString(), operatorName));
                    }
                    groupIndex++;
                    // Saves when the document is complete: after the last group when unpaged, or
                    // at every fiftieth group and after the last group when paged.
                    if ((pageCount <= 0 && groupIndex == groupCount) || (pageCount > 0 && groupIndex != 0 && (groupIndex % pageSize == 0 || groupIndex == groupCount)))
                    {
                        string fileName = GetText(25408);
                        // The page number is added to the file name only with more than one page,
                        // so a single page, including exactly fifty groups, keeps the plain name.
                        if (pageCount > 1)
                        {
                            fileName = fileName + pageNo;
                        }
                        xmlDocument.Save(string.Concat(text, GetText(1720), fileName, GetText(11994)));
                    }
                }
                // With no groups nothing is saved and no statements run, yet the method still
                // returns true.
                if (list.Count > 0)
                {
                    this.ERImpDataContext.UserDefineExecute(list);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception goes to the shared handler and ExportStatus is set so the view can
                // report failure; statements gathered before the exception are not executed.
                HandleException(ex, "导出错误！");
                ExportStatus = "导出失败！";
                return true;
            }
        }
    }
