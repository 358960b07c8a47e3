/*
 * Imports an invoice verification XML file (sFileName) into this view model and stores it.
 * fp_read_cl loads the file into a DataSet and tells one of two column layouts apart from the
 * "record" table. It checks the file against the current document's ZP/OA values and picks the
 * detail table 查验 or 验押. Rows that already exist in stored data are either rewritten, when
 * overwriteRepeat is set, or counted in repeatCount; the rest become VatInvoice items in
 * FpReadInCollection. Those items are written through WriteToXMLFileData, related saved and print
 * rows are updated, and a t_fpcz_record holding the counts is added. importedCount, repeatCount,
 * invoiceKeys and the collections are class state shared with the rest of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using Entities.InvoiceEntities;
using System.Xml;
using System.Windows;
using Microsoft.Win32;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        /// <summary>
        /// Runs the whole import in one pass and returns nothing. Early exits show an information
        /// message and skip the final t_fpcz_record. Any exception is logged and reported by the
        /// outer catch blocks, so callers never see it.
        /// </summary>
        public void fp_read_cl()
        {
            // zzRow counts the 验押-layout marker columns and ysRow the 查验-layout ones. chDm becomes
            // the name of the detail table picked below.
            int zzRow = 0, ysRow = 0;
            string chDm = string.Empty;
            string wjName = string.Empty;
            // pdfFlag is true when the detail table has a 完整性校验码 column. That value is passed to
            // GetInvoiceXmlData and copied into contract_lines_number.
            bool pdfFlag = false;
            try
            {
                DataSet ds = new DataSet();
                try
                {
                    using (FileStream fileStream = new FileStream(sFileName, FileMode.Open))
                    {
                        ds.ReadXml(fileStream);
                    }
                }
                catch (XmlException xmlEx)
                {
                    // If the file is not readable XML, the read is retried on a stream of the
                    // file's Base64 text, encoded as UTF-8 bytes. An XmlException from this second
                    // read propagates to the outer XmlException handler.
                    LoggerFactory.LogCreateStream(xmlEx.StackTrace);
                    string fileBase64 = ConvertUtil.FileToBase64(sFileName);
                    byte[] byteArray = Encoding.UTF8.GetBytes(fileBase64);
                    using (MemoryStream imageStream = new MemoryStream(byteArray))
                    {
                        ds.ReadXml(imageStream);
                    }
                }
                // The DataTable indexer returns null when no table is named "record". Reading
                // Columns then throws, and the general catch reports it. Each listed column adds
                // to one counter; 查询个数 adds to both. A full 查验 layout gives ysRow 6, a full 验押
                // layout gives zzRow 4.
                foreach (DataColumn row in ds.Tables["record"].Columns)
                {
                    if (row.ColumnName == "销售方纳税人识别号")
                    {
                        ysRow++;
                    }
                    else if (row.ColumnName == "购买方纳税人识别号")
                    {
                        ysRow++;
                    }
                    else if (row.ColumnName == "单号")
                    {
                        ysRow++;
                    }
                    else if (row.ColumnName == "购买方名称")
                    {
                        ysRow++;
                    }
                    else if (row.ColumnName == "查询个数")
                    {
                        ysRow++;
                        zzRow++;
                    }
                    else if (row.ColumnName == "合计金额")
                    {
                        ysRow++;
                    }
                    else if (row.ColumnName == "合计不含税金额")
                    {
                        zzRow++;
                    }
                    else if (row.ColumnName == "机器编号")
                    {
                        zzRow++;
                    }
                    else if (row.ColumnName == "合计")
                    {
                        zzRow++;
                    }
                }
                // Import stops only when both layout counts miss their targets. If either count
                // matches, the file goes on.
                if (zzRow != 4 && ysRow != 6)
                {
                    MessageBoxHelper.Information("非增值税发票查验明细信息xml文件");
                    return;
                }
                string invoiceNumber = string.Empty;
                string buyer = string.Empty;
                // The first row of the EFIM013 result supplies ZP (invoiceNumber) and OA (buyer).
                // If there are no rows, both stay empty.
                using (DataSet dsTemp = invoiceBizLogic.DatesetUnivalent("EFIM013", ""))
                {
                    if (dsTemp != null && dsTemp.Tables.Count > 0)
                    {
                        if (dsTemp.Tables[0].Rows.Count > 0)
                        {
                            invoiceNumber = dsTemp.Tables[0].Rows[0]["ZP"].ToString();
                            buyer = dsTemp.Tables[0].Rows[0]["OA"].ToString();
                        }
                    }
                }
                // ysRow is tested first, so a file whose columns satisfy both layouts is handled
                // as 查验.
                if (ysRow == 6)
                {
                    // In the 查验 layout, the first record's 单号 must be non-empty. It must match the
                    // document's ZP value, or, when OA is filled in, the OA value. With no current
                    // document (ZP and OA empty) there is nothing to match.
                    if (ds.Tables["record"].Rows[0]["单号"] == null || ds.Tables["record"].Rows[0]["单号"].ToString() == "")
                    {
                        MessageBoxHelper.Information("非增值税发票查验明细信息xml文件");
                        return;
                    }
                    else if (ds.Tables["record"].Rows[0]["单号"].ToString() != invoiceNumber && (string.IsNullOrWhiteSpace(buyer) ? !string.IsNullOrWhiteSpace(invoiceNumber) : ds.Tables["record"].Rows[0]["单号"].ToString() != buyer))
                    {
                        MessageBoxHelper.Information("导入的发票与当前联单不匹配！");
                        return;
                    }
                    chDm = "查验";
                    // Besides the "record" table, the DataSet must also contain a table named
                    // after the layout.
                    if (!ds.Tables.Contains(chDm))
                    {
                        MessageBoxHelper.Information("非查验明细信息相关发票信息");
                        return;
                    }
                }
                else if (zzRow == 4)
                {
                    chDm = "验押";
                    if (!ds.Tables.Contains(chDm))
                    {
                        MessageBoxHelper.Information("非查验明细信息相关发票信息");
                        return;
                    }

                    // Single quotes in invoiceNumber are doubled so the DataTable filter
                    // expression stays valid. Only 验押 rows whose 发票代码 equals the document's ZP
                    // value are kept.
                    DataRow[] dr = ds.Tables[chDm].Select("[发票代码] = '" + invoiceNumber.Replace("'", "''") + "'");
                    if (dr.Count() == 0)
                    {
                        MessageBoxHelper.Information("非查验明细信息相关发票信息");
                        return;
                    }
                    else
                    {
                        // The matches are copied out before the table is cleared. Clearing first
                        // would detach the rows that dr refers to. Merge then puts back only the
                        // matching rows.
                        var dtLs = dr.CopyToDataTable();
                        ds.Tables[chDm].Clear();
                        ds.Tables[chDm].Merge(dtLs);
                    }
                }

                if (chDm == "")
                {
                    MessageBoxHelper.Information("非增值税发票查验明细信息xml文件");
                    return;
                }
                if (ds.Tables[chDm].Columns.Contains("完整性校验码"))
                {
                    pdfFlag = true;
                }
                // dsBq holds stored invoices with PZ_NUMBER and ZP_NUMBER. When it is null or
                // empty, duplicate handling is skipped and every imported row goes on.
                using (DataSet dsBq = BaseUtil.ConvertToDataSet(invoiceBizLogic))
                {
                    if (dsBq != null && dsBq.Tables.Count != 0 && dsBq.Tables[0].Rows.Count > 0)
                    {
                        fpRepeatCollection.Clear();
                        foreach (DataRow row in dsBq.Tables[0].Rows)
                        {
                            // Matching uses substring Contains, not equality. An imported 发票号码
                            // that contains a stored PZ_NUMBER counts as a hit, and an empty
                            // stored value matches every row.
                            EnumerableRowCollection<DataRow> dvSelect = ds.Tables[chDm].AsEnumerable()
                                .Where(mreader => mreader["发票号码"].ToString().Contains(row["PZ_NUMBER"].ToString()))
                                .Where(mreader => mreader["发票代码"].ToString().Contains(row["ZP_NUMBER"].ToString()));
                            if (dvSelect.Count() <= 0)
                                continue;
                            FpRepeatCollection.Add(new VatInvoice()
                            {
                                zyfp_no = row["PZ_NUMBER"].ToString(),
                                zyfp_dm = row["ZP_NUMBER"].ToString()
                            });
                        }
                        if (fpRepeatCollection.Count > 0)
                        {
                            // Clone copies only the schema. xml_ds starts empty and collects just
                            // the rows that are not duplicates.
                            DataSet xml_ds = ds.Clone();
                            string writeXMLFilename = string.Empty;
                            foreach (DataRow dataRow in ds.Tables[chDm].Rows)
                            {
                                // When several of these columns exist, the last match wins, in the
                                // order 查验, 验押, 批量. wjName names the column copied into newRow and
                                // passed to GetInvoiceXmlData.
                                if (ds.Tables[chDm].Columns.Contains("查验"))
                                {
                                    wjName = "查验";
                                }
                                if (ds.Tables[chDm].Columns.Contains("验押"))
                                {
                                    wjName = "验押";
                                }
                                if (ds.Tables[chDm].Columns.Contains("批量"))
                                {
                                    wjName = "批量";
                                }
                                EnumerableRowCollection<DataRow> source = dsBq.Tables[0].AsEnumerable()
                                    .Where(mreader => dataRow["发票号码"].ToString().Contains(mreader["PZ_NUMBER"].ToString()))
                                    .Where(mreader => dataRow["发票代码"].ToString().Contains(mreader["ZP_NUMBER"].ToString()));
                                // A duplicate row is never copied into xml_ds. With
                                // overwriteRepeat it is added to invoiceKeys and its XML data is
                                // appended for rewriting; otherwise it only raises repeatCount.
                                if (source.Count() != 0)
                                {
                                    if (overwriteRepeat)
                                    {
                                        invoiceKeys.Add(dataRow["发票号码"].ToString() + dataRow["发票代码"].ToString());
                                        writeXMLFilename += invoiceBizLogic.GetInvoiceXmlData(dataRow, wjName, pdfFlag);
                                    }
                                    else
                                    {
                                        repeatCount++;
                                    }
                                    continue;
                                }
                                // Only the columns assigned below are carried over. The optional
                                // 机器编号, 合计金额 and 完整性校验码 are copied only when the source table has
                                // them.
                                DataRow newRow = xml_ds.Tables[chDm].NewRow();
                                newRow["发票号码"] = dataRow["发票号码"];
                                newRow["发票代码"] = dataRow["发票代码"];
                                newRow["开票日期"] = dataRow["开票日期"];
                                newRow["销售方名称"] = dataRow["销售方名称"];
                                newRow[wjName] = dataRow[wjName];
                                newRow["不含税金额"] = dataRow["不含税金额"];
                                newRow["合计税额"] = dataRow["合计税额"];
                                newRow["销售方纳税人识别号"] = dataRow["销售方纳税人识别号"];
                                if (ds.Tables[chDm].Columns.Contains("机器编号"))
                                {
                                    newRow["机器编号"] = dataRow["机器编号"];
                                }
                                if (ds.Tables[chDm].Columns.Contains("合计金额"))
                                {
                                    newRow["合计金额"] = dataRow["合计金额"];
                                }
                                if (pdfFlag)
                                {
                                    if (ds.Tables[chDm].Columns.Contains("完整性校验码"))
                                    {
                                        newRow["完整性校验码"] = dataRow["完整性校验码"];
                                    }
                                }
                                else if (ds.Tables[chDm].Columns.Contains("完整性校验码"))
                                {
                                    newRow["完整性校验码"] = string.Empty;
                                }
                                xml_ds.Tables[chDm].Rows.Add(newRow);
                            }
                            if (!string.IsNullOrEmpty(writeXMLFilename))
                                importedCount = WriteToXMLFileData(invoiceBizLogic, writeXMLFilename);
                            // From here on ds holds only the rows that were not duplicates. The
                            // loop below never sees duplicates.
                            ds = xml_ds.Copy();
                        }
                    }
                }
                for (int i = 0; i < ds.Tables[chDm].Rows.Count; i++)
                {
                    // The date column is picked in the same way as wjName: 查验 by default, then 验押,
                    // then 批量 if present.
                    var dtKey = "查验";
                    if (ds.Tables[chDm].Columns.Contains("验押"))
                    {
                        dtKey = "验押";
                    }
                    if (ds.Tables[chDm].Columns.Contains("批量"))
                    {
                        dtKey = "批量";
                    }
                    string invoiceTime = string.Empty;
                    if (ds.Tables[chDm].Columns.Contains(dtKey)
                        && ds.Tables[chDm].Rows[i][dtKey].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // The value has dashes removed and is rebuilt as yyyy-MM-dd from its
                            // first eight characters. A shorter value makes Substring throw, the
                            // empty catch swallows it, and invoiceTime stays empty.
                            // Convert.ToDateTime("") then throws and aborts the import through the
                            // outer catch.
                            string time = ds.Tables[chDm].Rows[i][dtKey].ToString().Replace("-", "");
                            invoiceTime = string.Format("{0}-{1}-{2}", time.Substring(0, 4), time.Substring(4, 2), time.Substring(6, 2));
                        }
                        catch (Exception)
                        { }
                    }
                    // Each item gets a new Guid id. Amounts are parsed with Convert.ToDecimal, so
                    // a non-numeric amount throws into the outer catch.
                    FpReadInCollection.Add(new VatInvoice()
                    {
                        id = Guid.NewGuid().ToString(),
                        zyfp_no = ds.Tables[chDm].Rows[i]["发票号码"].ToString().Trim(),
                        zyfp_dm = ds.Tables[chDm].Rows[i]["发票代码"].ToString().Trim(),
                        invoice_time = ds.Tables[chDm].Rows[i]["开票日期"].ToString().Trim(),
                        invoice_head = ds.Tables[chDm].Rows[i]["销售方名称"].ToString().Trim(),
                        invoice_time_chg = Convert.ToDateTime(invoiceTime),
                        invoice_amt = Convert.ToDecimal(ds.Tables[chDm].Rows[i]["不含税金额"].ToString()),
                        invoice_tax = Convert.ToDecimal(ds.Tables[chDm].Rows[i]["合计税额"].ToString()),
                        check_date = DateTime.Now.Date,
                        invoice_total = Math.Round((Convert.ToDecimal(ds.Tables[chDm].Rows[i]["合计税额"].ToString()) + Convert.ToDecimal(ds.Tables[chDm].Rows[i]["不含税金额"].ToString())) / 100, 0, MidpointRounding.AwayFromZero),
                        contract_lines_number = pdfFlag ? ds.Tables[chDm].Rows[i]["完整性校验码"].ToString().Trim() : string.Empty
                    });
                    // The key is invoice number followed by invoice code, both trimmed. Rewritten
                    // duplicates above add the same form without trimming.
                    invoiceKeys.Add(ds.Tables[chDm].Rows[i]["发票号码"].ToString().Trim() + ds.Tables[chDm].Rows[i]["发票代码"].ToString().Trim());
                }
                StringBuilder files1 = new StringBuilder();
                if (FpReadInCollection.Count > 0)
                {
                    List<string> ids = new List<string>();
                    foreach (var item in FpReadInCollection)
                    {
                        // SpecialGsFPGLRules returns each item's data. All items are joined and
                        // written in one WriteToXMLFileData call, whose count is added to
                        // importedCount.
                        files1.Append(SpecialGsFPGLRules(invoiceBizLogic, item));
                        // Each lookup id is invoice_head joined with invoice_time, the seller name
                        // and the issue date text.
                        ids.Add((item.invoice_head + item.invoice_time).ToString());
                    }
                    importedCount += WriteToXMLFileData(invoiceBizLogic, files1.ToString());
                    try
                    {
                        if (ids.Count > 0)
                        {
                            var newids = new List<string>();
                            var files2 = new StringBuilder();
                            foreach (var s in ids)
                            {
                                // This builds a quoted, comma-separated list with quotes doubled,
                                // for example 'a','b',. The trailing comma is removed below.
                                files2.Append(string.Format("'{0}',", s.Replace("'", "''")));
                            }
                            if (files2.Length > 0)
                            {
                                // StringBuilder.Remove changes files2 in place. The trailing comma
                                // is therefore also gone in the lists passed to
                                // QueryInvoiceDetails and SavedInvoiceCondition.
                                var dtbl1 = invoiceBizLogic.QueryPrintInvoices(files2.Remove(files2.Length - 1, 1).ToString());
                                var dtbl = invoiceBizLogic.QueryInvoiceDetails(files2.ToString());
                                if (dtbl1 != null && dtbl1.Rows.Count > 0)
                                {
                                    // Print rows are joined to detail rows on sourceFPCode plus
                                    // sourceFPNo. Only pairs whose detail fp_code is empty or
                                    // whitespace are kept, and Distinct removes repeated fp_no
                                    // values.
                                    var queryall = dtbl1.AsEnumerable().Join(dtbl.AsEnumerable(),
                                        kysfglfp => (kysfglfp.Field<string>("sourceFPCode") + kysfglfp.Field<string>("sourceFPNo")), pxkpfp => (pxkpfp.Field<string>("sourceFPCode") + pxkpfp.Field<string>("sourceFPNo")),
                                        (kysfglfp, pxkpfp) => new { kysfglfp, pxkpfp }).Where(a => string.IsNullOrWhiteSpace(a.pxkpfp.Field<string>("fp_code")));
                                    var printList = queryall.Select(a => new
                                    {
                                        zyfp_no = a.pxkpfp.Field<string>("fp_no")
                                    }).Distinct().ToList();
                                    StringBuilder sbfp = new StringBuilder();
                                    if (printList != null)
                                    {
                                        foreach (var printItem in printList)
                                        {
                                            sbfp.Append(string.Format("'{0}',", printItem.zyfp_no.ToString().Replace("'", "''")));
                                        }
                                        if (sbfp.Length > 0)
                                        {
                                            // The statement text sets IntPrint to 1 for the
                                            // collected fp_no values with fp_code '128'. It is
                                            // queued with the other statements for one
                                            // UpdateFpcodeData call.
                                            newids.Add("SET IntPrint = 1 where fp_code = '128' and fp_no in (" + sbfp.Remove(sbfp.Length - 1, 1).ToString() + ")");
                                        }
                                    }
                                }
                                var queryData = invoiceBizLogic.QuerySavedInvoices(string.Format(invoiceBizLogic.SavedInvoiceCondition, files2.ToString()));
                                if (queryData != null && queryData.Rows.Count > 0)
                                {
                                    foreach (DataRow savedRow in queryData.Rows)
                                    {
                                        // Each saved row gets a statement that resets IntState to
                                        // '0'. Convert.ToInt32 throws on a non-numeric id, and the
                                        // catch below handles it.
                                        newids.Add(string.Concat(new object[] { "UPDATE Efi_M013 SET IntState = '0' where id = '", Convert.ToInt32(savedRow["id"].ToString()), "' and fp_no = '", savedRow["fp_no"].ToString().Replace("'", "''"), "'" }));
                                    }
                                }
                            }
                            // All queued statements are sent together, and nothing is sent when
                            // none were built.
                            if (newids.Count > 0)
                            {
                                invoiceBizLogic.UpdateFpcodeData(newids);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.LogCreateStream(ex.StackTrace);
                        // The message box is shown through the application dispatcher, so it runs
                        // on the UI thread (the overload .ImportOperation uses, which Mono also has).
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBoxHelper.Error("请重新登录,修复错误!");
                        }), new object[0]);
                    }
                }
                // The counts record is added on every path that gets this far, even when no
                // invoice was read. xhfp_sl is the sum of written items and skipped duplicates.
                var dt_1 = new t_fpcz_record();
                dt_1.fp_sl = 0;
                dt_1.qzfp_sl = 0;
                dt_1.jcfp_sl = 2;
                dt_1.xhfp_sl = importedCount + repeatCount;
                var t_fpcz_record = dt_1;
                invoiceBizLogic.Addt_fpcz_record(t_fpcz_record);
            }
            catch (XmlException tt)
            {
                LoggerFactory.LogCreateStream(tt.StackTrace);
                MessageBoxHelper.Information("文件格式有误,请确认");
            }
            catch (Exception ex)
            {
                LoggerFactory.LogCreateStream(ex.StackTrace);
                MessageBoxHelper.Information("读取明细信息发生错误,请提供文件给信息部");
            }
        }
    }
}
