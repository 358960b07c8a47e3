/*
 * Imports a zipped invoice XML file into the local invoice store and reports failures through the
 * download view model's bound properties. The archive is unpacked to the temp folder and its first
 * entry is read into a DataSet, with one retry after UTF-8 conversion if the XML cannot be parsed.
 * Column counts then decide between two layouts: a detail layout read from SP.FPXX, and a summary
 * layout filtered by the local batch code. Rows that already exist locally are either updated or
 * counted and skipped, depending on _isUpdateRepeat. New rows become VatInvoice objects, are
 * inserted with one SQL script, and then drive follow-up code updates.
 */
using System;
using System.Text;
using System.Xml;
using System.Linq;
using System.Windows;
using System.Data;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Threading;

using SeldaLix;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_BusinessLogic;
using Entities.MatchingDocuments;
using Microsoft.Win32;
using CylaVio;
using ETRIMP_Common;
using LannoRel.Model;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using ETRIMP_ControlLibrary;

namespace LannoRel.ViewModel
{
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// 通过本地统一发票文件更新信息
        /// </summary>
        /// <param name="wjdzlj"></param>
        private void UpdateSpotInvoiceInfo(ref string wjdzlj)
        {
            // One InvoiceDataLogic instance serves every local lookup, SQL build and SQL run in
            // this method. intMx and intHz count recognised columns for the detail and summary
            // layouts.
            InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
            int intMx = 0;
            int intHz = 0;
            string strTableName = string.Empty;
            string strActionType = string.Empty;
            // Declared outside the inner try so the finally block below can dispose it.
            System.IO.FileStream fileStream = null;
            // Set once the chosen invoice table has a RESERVE column; both the update path and the
            // insert path read it.
            bool hasReserve = false;

            try
            {
                // Filled by ReadInvoiceXml from either the file stream or the converted in-memory
                // text, and read by everything after this block.
                DataSet ds = new DataSet();
                try
                {
                    // The archive is unpacked into the user's temp folder, and only the first
                    // entry in the returned list is used.
                    string unzipFile = Path.GetTempPath();
                    string filename = "";
                    try
                    {
                        //解压zip文件
                        filename = ETRIMP_Common.FolderZip.unZipFile(wjdzlj, unzipFile, false)[0];
                    }
                    catch (Exception)
                    {
                        // Each failure branch in this method sets the same group of view-model
                        // properties and returns before any database write. The only difference
                        // between branches is the DownInfoNum resource key, which tells the user
                        // which check failed.
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_12");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // wjdzlj is a ref parameter, so from here on the caller's variable holds the
                    // path of the extracted file, not the archive.
                    wjdzlj = Path.Combine(unzipFile, filename);
                    // FileMode.Open throws if the extracted file is missing. That exception is not
                    // an XmlException, so the outer general handler reports it.
                    fileStream = new System.IO.FileStream(wjdzlj, FileMode.Open);

                    try
                    {
                        ReadInvoiceXml(ds, fileStream);
                    }
                    finally
                    {
                        // The handle is released even when parsing throws. This matters because
                        // the XmlException handler below reopens the same path through
                        // ConvertToUTF8.
                        if (fileStream != null)
                        {
                            fileStream.Dispose();
                        }
                    }
                }
                catch (XmlException)
                {
                    //非UTF-8编码格式导致的
                    string be = FileHelper.ConvertToUTF8(wjdzlj);
                    // The converted text is turned back into UTF-8 bytes and parsed from memory.
                    // If this second parse also throws an XmlException, it is not caught here and
                    // reaches the outer XmlException handler.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(be);
                    MemoryStream stream = new MemoryStream(byteArray);

                    try
                    {
                        ReadInvoiceXml(ds, stream);
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Dispose();
                        }
                    }
                }

                // The DataTableCollection string indexer returns null for a missing table. A file
                // without this table therefore causes a NullReferenceException that the outer
                // general handler reports.
                foreach (DataColumn dc in ds.Tables["REQUESTCOMMON.SPXT.COMMON"].Columns)
                {
                    // DomXmlOption counts toward both layouts. A file that has all nine names ends
                    // with intMx = 6 and intHz = 4.
                    if (dc.ColumnName == "Id_CkCode") intMx++;
                    if (dc.ColumnName == "Id_Biz") intMx++;
                    if (dc.ColumnName == "FpBatchBm") intMx++;
                    if (dc.ColumnName == "FpBatchName") intMx++;
                    if (dc.ColumnName == "DomXmlOption") { intMx++; intHz++; }
                    if (dc.ColumnName == "Notice") intMx++;
                    if (dc.ColumnName == "VENDORID") intHz++;
                    if (dc.ColumnName == "VENDORNAME") intHz++;
                    if (dc.ColumnName == "VENDORALIASE") intHz++;
                }
                // The import continues when at least one layout is complete. It is rejected only
                // when the detail count is not 6 and the summary count is not 4.
                if (intHz != 4 && intMx != 6)
                {
                    DownInfoNum = (string)Application.Current.FindResource("DownNum_13");
                    DownResult = (string)Application.Current.FindResource("Info_64");
                    ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                    DownInfo = FkxxText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                    CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                    DownItem = LannoRel.Model.DownItem.下载结束;
                    CheckStatus = LannoRel.Model.CheckStatus.Error;
                    ResultPic = System.Windows.Visibility.Collapsed;
                    return;
                }

                string fppcbm = string.Empty;
                string fpbatch = string.Empty;
                // The local batch code and name come from the first row of GetLocalPch. If it
                // returns no rows, both stay empty.
                using (DataSet dsLocal = invoiceDataLogic.GetLocalPch(string.Empty))
                {
                    if (dsLocal != null && dsLocal.Tables.Count > 0)
                    {
                        if (dsLocal.Tables[0].Rows.Count > 0)
                        {
                            fppcbm = dsLocal.Tables[0].Rows[0]["FPPCBM"].ToString();
                            fpbatch = dsLocal.Tables[0].Rows[0]["FPPCMC"].ToString();
                        }
                    }
                }
                // The detail layout is tested first, so a file that satisfies both counts is
                // always handled as detail.
                if (intMx == 6)
                {
                    // Rows[0] throws if the common table has no rows, which the general handler
                    // reports. A present but blank FpBatchBm is rejected here with DownNum_16.
                    if (ds.Tables["REQUESTCOMMON.SPXT.COMMON"].Rows[0]["FpBatchBm"] == null
                        || ds.Tables["REQUESTCOMMON.SPXT.COMMON"].Rows[0]["FpBatchBm"].ToString() == "")
                    {
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_16");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // The file is rejected only when its batch code differs from the local code,
                    // the local name is non-empty, and the code also differs from that name.
                    // Example: file B01, local code B02, local name empty is accepted. With local
                    // name N1 it is rejected.
                    if (ds.Tables["REQUESTCOMMON.SPXT.COMMON"].Rows[0]["FpBatchBm"].ToString() != fppcbm
                        && !string.IsNullOrEmpty(fpbatch)
                        && ds.Tables["REQUESTCOMMON.SPXT.COMMON"].Rows[0]["FpBatchBm"].ToString() != fpbatch)
                    {
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_14");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // In the detail layout the invoice rows are read from SP.FPXX, which must
                    // exist as a separate table.
                    strTableName = "SP.FPXX";
                    if (!ds.Tables.Contains(strTableName))
                    {
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_13");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                }
                else if (intHz == 4)
                {
                    // In the summary layout the common table itself holds the invoice rows.
                    strTableName = "REQUESTCOMMON.SPXT.COMMON";
                    if (!ds.Tables.Contains(strTableName))
                    {
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_13");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // Only rows whose Id_CkCode equals the local batch code are kept. When no
                    // local batch exists, fppcbm is empty and only rows with an empty Id_CkCode
                    // match.
                    DataRow[] val = (from row in ds.Tables[strTableName].AsEnumerable() where row["Id_CkCode"].ToString() == fppcbm select row).ToArray();
                    if (val.Count() == 0)
                    {
                        DownInfoNum = (string)Application.Current.FindResource("DownNum_12");
                        DownResult = (string)Application.Current.FindResource("Info_64");
                        ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                        CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                        DownItem = LannoRel.Model.DownItem.下载结束;
                        CheckStatus = LannoRel.Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // CopyToDataTable requires a non-empty array, which the check above
                    // guarantees. Clearing and merging replaces the rows but keeps the table under
                    // the same name, so every later lookup by strTableName sees only the filtered
                    // rows.
                    DataTable dtTemp1 = val.CopyToDataTable();
                    ds.Tables[strTableName].Clear();
                    ds.Tables[strTableName].Merge(dtTemp1);
                }

                // Guard that reports DownNum_15 when neither layout branch has chosen an invoice
                // table.
                if (strTableName == "")
                {
                    DownInfoNum = (string)Application.Current.FindResource("DownNum_15");
                    DownResult = (string)Application.Current.FindResource("Info_64");
                    ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                    DownInfo = FkxxText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                    CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                    DownItem = LannoRel.Model.DownItem.下载结束;
                    CheckStatus = LannoRel.Model.CheckStatus.Error;
                    ResultPic = System.Windows.Visibility.Collapsed;
                    return;
                }
                // RESERVE is optional. Without it, the update SQL, the copied rows and
                // VatInvoice.Reserve all fall back to no reserve value.
                if (ds.Tables[strTableName].Columns.Contains("RESERVE"))
                {
                    hasReserve = true;
                }

                // Duplicates are found by comparing the file's rows with the locally stored
                // invoices on the FPDM and FPHM pair.
                using (DataSet dsLocalFp = invoiceDataLogic.GetLocalFpbyFpncode())
                {
                    if (dsLocalFp != null && dsLocalFp.Tables.Count != 0 && dsLocalFp.Tables[0].Rows.Count > 0)
                    {
                        // The duplicate list is cleared through the field and refilled through the
                        // FpRepeatCollection property. It ends up holding one entry per local
                        // invoice that also appears in the file.
                        _fpRepeatCollection.Clear();
                        foreach (DataRow localRow in dsLocalFp.Tables[0].Rows)
                        {
                            // Field<string> requires FPHM and FPDM to be string columns in the
                            // file's table. A row matches only when both values are equal.
                            var val1 = from row in ds.Tables[strTableName].AsEnumerable()
                                       where row.Field<string>("FPHM") == localRow["FPHM"].ToString()
                                       where row.Field<string>("FPDM") == localRow["FPDM"].ToString()
                                       select row;
                            if (val1.Count() > 0)
                            {
                                Entities.InvoiceEntities.VatInvoice vatinvoice = new Entities.InvoiceEntities.VatInvoice();
                                vatinvoice.Fpdm = localRow["FPDM"].ToString();
                                vatinvoice.Fphm = localRow["FPHM"].ToString();
                                FpRepeatCollection.Add(vatinvoice);
                            }
                        }
                        // The split below runs only when duplicates exist. Otherwise ds is left as
                        // it is, and every row of the table is inserted as new.
                        if (_fpRepeatCollection.Count > 0)
                        {
                            // Clone copies only the schema, so dsNew starts empty and collects
                            // just the rows that are not yet stored locally.
                            DataSet dsNew = ds.Clone();
                            string updateSql = string.Empty;
                            foreach (DataRow item in ds.Tables[strTableName].Rows)
                            {
                                // strActionType names the date column that is passed to the copy
                                // and to GetUpdateInvoiceSql. When several checks match, the last
                                // one wins.
                                if (ds.Tables[strTableName].Columns.Contains("KPRQ"))
                                {
                                    strActionType = "KPRQ";
                                }
                                if (ds.Tables[strTableName].Columns.Contains(""))
                                {
                                    strActionType = "";
                                }
                                if (ds.Tables[strTableName].Columns.Contains(""))
                                {
                                    strActionType = "";
                                }
                                // The reverse lookup decides, per file row, whether that invoice
                                // already exists locally.
                                var val2 = from row in dsLocalFp.Tables[0].AsEnumerable()
                                           where row["FPHM"].ToString() == item["FPHM"].ToString()
                                           where row["FPDM"].ToString() == item["FPDM"].ToString()
                                           select row;
                                // For a new invoice, Rows.Add fills columns by position. These
                                // eleven values go into the cloned table's first eleven columns in
                                // this order, and the row then waits in dsNew for insertion.
                                if (val2.Count() == 0)
                                {
                                    object[] values = new object[11];
                                    values[0] = item["FPDM"];
                                    values[1] = item["FPHM"];
                                    values[2] = item["XFSBH"];
                                    values[3] = item["XFMC"];
                                    values[4] = item[strActionType];
                                    values[5] = item["JE"];
                                    values[6] = item["SE"];
                                    values[7] = item["JSHJ"];
                                    values[8] = item["Zxbspmxjmpwyqyf"];
                                    values[9] = item["Zfbz"];
                                    if (hasReserve)
                                    {
                                        values[10] = item["RESERVE"];
                                    }
                                    else
                                    {
                                        values[10] = string.Empty;
                                    }
                                    dsNew.Tables[strTableName].Rows.Add(values);
                                    continue;
                                }
                                // With repeat updating turned off, an existing invoice is only
                                // counted in _repeatCount and is neither updated nor inserted.
                                if (!_isUpdateRepeat)
                                {
                                    _repeatCount++;
                                    continue;
                                }
                                // Any Zfbz other than Y is written back into the row as N before
                                // the update SQL is built from that row.
                                if ("Y" != item["Zfbz"].ToString().Trim())
                                {
                                    item["Zfbz"] = "N";
                                }
                                string state = string.Empty;
                                // State rule: in the FlglCode case tested here, state depends only
                                // on Zxbspmxjmpwyqyf. Otherwise both Zxbspmxjmpwyqyf and Zfbz must
                                // be Y. Example: Zxbspmxjmpwyqyf Y and Zfbz N in the second case
                                // gives state 0 and adds one to _invalidCount.
                                if ("" == ETRIMP_Common.GlobalSystemParam.FlglCode)
                                {
                                    if ("Y" == item["Zxbspmxjmpwyqyf"].ToString().Trim())
                                    {
                                        state = "1";
                                    }
                                    else
                                    {
                                        state = "0";
                                        _invalidCount++;
                                    }
                                }
                                else if ("Y" == item["Zxbspmxjmpwyqyf"].ToString().Trim() && "Y" == item["Zfbz"].ToString().Trim())
                                {
                                    state = "1";
                                }
                                else
                                {
                                    state = "0";
                                    _invalidCount++;
                                }
                                // Update statements are joined into one script so they run in a
                                // single ExecuteSqlText call.
                                updateSql = updateSql + invoiceDataLogic.GetUpdateInvoiceSql(item, strActionType, state, hasReserve);
                            }
                            if (!string.IsNullOrEmpty(updateSql))
                            {
                                // _executeResult is assigned here. The insert step later adds its
                                // own result to this value.
                                _executeResult = invoiceDataLogic.ExecuteSqlText(updateSql);
                            }
                            // From here on ds holds only the new rows, so the loop below never
                            // inserts an invoice that already exists locally.
                            ds = dsNew.Copy();
                        }
                    }
                }

                // Every remaining row becomes a VatInvoice with a fresh GUID, today's date as
                // Drrq, and Sfyx set to Y.
                for (int index = 0; index < ds.Tables[strTableName].Rows.Count; index++)
                {
                    DataRow row = ds.Tables[strTableName].Rows[index];
                    string dateColumn = "KPRQ";
                    if (ds.Tables[strTableName].Columns.Contains(""))
                    {
                        dateColumn = "";
                    }
                    if (ds.Tables[strTableName].Columns.Contains(""))
                    {
                        dateColumn = "";
                    }
                    string kprq = string.Empty;
                    // The date text has dashes removed and is split into a four-character year, a
                    // two-character month and a two-character day. If the value is shorter, the
                    // exception is swallowed and kprq keeps its initial value.
                    if (ds.Tables[strTableName].Columns.Contains(dateColumn) && row[dateColumn].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            string date = row[dateColumn].ToString().Replace("-", "");
                            kprq = string.Format("", date.Substring(0, 4), date.Substring(4, 2), date.Substring(6, 2));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    Entities.InvoiceEntities.VatInvoice invoice = new Entities.InvoiceEntities.VatInvoice();
                    invoice.ID = Guid.NewGuid().ToString();
                    invoice.Fpdm = row["FPDM"].ToString().Trim();
                    invoice.Fphm = row["FPHM"].ToString().Trim();
                    invoice.Xfsbh = row["XFSBH"].ToString().Trim();
                    invoice.Xfmc = row["XFMC"].ToString().Trim();
                    invoice.Kprq = Convert.ToDateTime(kprq);
                    // Convert.ToDecimal throws on non-numeric JE or SE. The general handler then
                    // reports the whole import as failed before any insert runs.
                    invoice.Je = Convert.ToDecimal(row["JE"].ToString());
                    invoice.Se = Convert.ToDecimal(row["SE"].ToString());
                    invoice.Drrq = DateTime.Now.Date;
                    invoice.Sfyx = "Y";
                    // Sl is the tax rate as a whole percent: SE divided by JE, times 100, rounded
                    // away from zero. Example: JE 100, SE 6.5 gives 6.5, which rounds to 7. A zero
                    // JE gives 0 and avoids dividing by zero.
                    invoice.Sl = invoice.Je == 0m ? 0m : Math.Round(Convert.ToDecimal(row["SE"].ToString()) / Convert.ToDecimal(row["JE"].ToString()) * 100, 0, MidpointRounding.AwayFromZero);
                    invoice.Jshj = row["JSHJ"].ToString().Trim();
                    // Zfbz is stored strictly as Y or N, whatever the file contains.
                    if ("Y" == row["Zfbz"].ToString().Trim())
                    {
                        invoice.Zfbz = "Y";
                    }
                    else
                    {
                        invoice.Zfbz = "N";
                    }
                    if (hasReserve)
                    {
                        invoice.Reserve = row["RESERVE"].ToString().Trim();
                    }
                    else
                    {
                        invoice.Reserve = string.Empty;
                    }
                    // This is the same state rule as the update path. Fpzt holds the state, and
                    // Sfgx records whether Zxbspmxjmpwyqyf is Y. In the second case Sfgx can still
                    // be Y while Fpzt is 0, when only Zfbz fails.
                    if ("" == ETRIMP_Common.GlobalSystemParam.FlglCode)
                    {
                        if ("Y" == row["Zxbspmxjmpwyqyf"].ToString().Trim())
                        {
                            invoice.Sfgx = "Y";
                            invoice.Fpzt = "1";
                        }
                        else
                        {
                            invoice.Sfgx = "N";
                            invoice.Fpzt = "0";
                            _invalidCount++;
                        }
                    }
                    else if ("Y" == row["Zxbspmxjmpwyqyf"].ToString().Trim() && "Y" == row["Zfbz"].ToString().Trim())
                    {
                        invoice.Sfgx = "Y";
                        invoice.Fpzt = "1";
                    }
                    else
                    {
                        invoice.Sfgx = "Y" == row["Zxbspmxjmpwyqyf"].ToString().Trim() ? "Y" : "N";
                        invoice.Fpzt = "0";
                        _invalidCount++;
                    }
                    // Everything in FpReadInCollection is inserted by the block below.
                    FpReadInCollection.Add(invoice);
                }

                // All inserts are collected into one script and sent to the database in a single
                // call.
                StringBuilder sbInsert = new StringBuilder();
                if (FpReadInCollection.Count > 0)
                {
                    List<string> fpcodeList = new List<string>();
                    foreach (Entities.InvoiceEntities.VatInvoice readIn in FpReadInCollection)
                    {
                        sbInsert.Append(invoiceDataLogic.GetInsertInvoiceSql(readIn));
                        // Each key is the invoice code and number joined together. These keys
                        // select the rows for the follow-up updates.
                        fpcodeList.Add(readIn.Fpdm + readIn.Fphm);
                    }
                    // += combines the insert result with any result from the earlier update
                    // script.
                    _executeResult += invoiceDataLogic.ExecuteSqlText(sbInsert.ToString());
                    // The follow-up updates sit in their own try block with an empty catch. Their
                    // failure leaves the insert result and the view-model state unchanged.
                    try
                    {
                        if (fpcodeList.Count > 0)
                        {
                            List<string> updateSqlList = new List<string>();
                            StringBuilder sbFpcode = new StringBuilder();
                            foreach (string fpcode in fpcodeList)
                            {
                                // Each key is formatted into one growing list inside sbFpcode.
                                sbFpcode.Append(string.Format("", fpcode));
                            }
                            if (sbFpcode.Length > 0)
                            {
                                // StringBuilder.Remove shortens the builder in place and returns
                                // the same builder. GetFpcodeData on the next line therefore also
                                // receives the list without its final character.
                                DataTable dtZyfp = invoiceDataLogic.GetZyfpData(sbFpcode.Remove(sbFpcode.Length - 1, 1).ToString());
                                DataTable dtFpcode = invoiceDataLogic.GetFpcodeData(sbFpcode.ToString());
                                if (dtZyfp != null && dtZyfp.Rows.Count > 0)
                                {
                                    // Rows are joined on zyfp_no, empty numbers are dropped, and
                                    // Distinct keeps each remaining number once, since the
                                    // anonymous type compares by value.
                                    var zyfpList = (from rowZyfp in dtZyfp.AsEnumerable()
                                                    join rowFpcode in dtFpcode.AsEnumerable() on rowZyfp["zyfp_no"].ToString() equals rowFpcode["zyfp_no"].ToString()
                                                    where rowFpcode["zyfp_no"].ToString() != ""
                                                    select new { zyfp_no = rowZyfp["zyfp_no"].ToString() }).Distinct().ToList();
                                    StringBuilder sbZyfp = new StringBuilder();
                                    if (zyfpList != null)
                                    {
                                        foreach (var zyfp in zyfpList)
                                        {
                                            sbZyfp.Append(string.Format("", zyfp.zyfp_no.ToString()));
                                        }
                                        if (sbZyfp.Length > 0)
                                        {
                                            // All matching zyfp numbers are packed into a single
                                            // update statement instead of one statement per
                                            // number.
                                            updateSqlList.Add("" + sbZyfp.Remove(sbZyfp.Length - 1, 1).ToString() + "");
                                        }
                                    }
                                }
                                // GetFpcodeSql returns a format template, and the key list fills
                                // its first placeholder.
                                DataTable dtUpdate = invoiceDataLogic.GetDataTableBySql(string.Format(invoiceDataLogic.GetFpcodeSql(), sbFpcode.ToString()));
                                if (dtUpdate != null && dtUpdate.Rows.Count > 0)
                                {
                                    foreach (DataRow rowUpdate in dtUpdate.Rows)
                                    {
                                        // Each returned row produces one statement. A value that
                                        // is not an integer throws inside the swallowed try block,
                                        // and the remaining statements are then skipped.
                                        updateSqlList.Add(string.Concat(new object[] { "", Convert.ToInt32(rowUpdate[""].ToString()), "", rowUpdate[""].ToString(), "" }));
                                    }
                                }
                            }
                            if (updateSqlList.Count > 0)
                            {
                                // The collected statements are passed together to
                                // UpdateFpcodeData.
                                invoiceDataLogic.UpdateFpcodeData(updateSqlList);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (XmlException)
            {
                // Reached when the retry after UTF-8 conversion still cannot be parsed.
                // DownInfoNum is blanked instead of naming a specific check.
                DownInfoNum = "";
                DownResult = (string)Application.Current.FindResource("Info_64");
                ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                DownInfo = FkxxText;
                IsFlyDownloadResult = true;
                IsFlyInfoDetect = false;
                IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                DownItem = LannoRel.Model.DownItem.下载结束;
                CheckStatus = LannoRel.Model.CheckStatus.Error;
                ResultPic = System.Windows.Visibility.Collapsed;
            }
            catch (Exception)
            {
                // Catches everything else, such as a missing table or column, an empty row set, a
                // bad number or a database error, and shows the same generic failure.
                DownInfoNum = "";
                DownResult = (string)Application.Current.FindResource("Info_64");
                ProgressBarBackString = (string)Application.Current.FindResource("Info_64");
                DownInfo = FkxxText;
                IsFlyDownloadResult = true;
                IsFlyInfoDetect = false;
                IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                CheckStatus = LannoRel.Model.CheckStatus.Succeed;
                DownItem = LannoRel.Model.DownItem.下载结束;
                CheckStatus = LannoRel.Model.CheckStatus.Error;
                ResultPic = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
