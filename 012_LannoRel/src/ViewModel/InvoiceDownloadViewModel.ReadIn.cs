/*
 * Reads an invoice package chosen by the user. The archive is unzipped into a fresh work folder,
 * and its first extracted file is loaded as XML into a DataSet. The set of columns in its Invoice
 * table decides whether the rows come from the specialmanualdata or the machinedata table, and the
 * package is checked against the company tax numbers held in COMPANY_TABLE. Rows already stored
 * (matched on fpdm and fphm) are dropped, and may be logged; each remaining row becomes a
 * VatInvoice in FpReadInCollection, with rejected certification states also sent to ExceptionList.
 * Voucher numbers linked to the read-in invoices are then disabled by UPDATE statements, and each
 * rejection before that step sets one shared group of result properties and returns.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using SolriRix;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
namespace LannoRel.ViewModel
{
    public partial class InvoiceDownloadViewModel : ObservableObject
    {
        //读取压缩包
        private void GetReadIn(ref string CompressFilePath)
        {
            // One data-logic instance serves every database call below: company data, stored
            // invoices, log writing and the voucher updates.
            InvoiceDataLogic ididl = new InvoiceDataLogic();
            // datacount and errorcount tally known column names of the Invoice table; 4 in
            // datacount or 6 in errorcount picks the package kind.
            int datacount = 0;
            int errorcount = 0;
            // Name of the date column used in duplicate log lines; it is set only while duplicates
            // are being filtered.
            string Downdate = string.Empty;
            // Holds the name of the DataSet table the invoice rows are read from:
            // specialmanualdata or machinedata.
            string comparyVATNo = string.Empty;
            // Set when the chosen table has an fjxx column, whose value then fills the eleventh
            // copied value and sjkssjx.
            bool isPageDetect = false;
            try
            {
                DataSet ds = new DataSet();
                try
                {
                    workFolderPath = (string)FolderZip.CreateWorkFolder();//解压后文件
                    try
                    {
                        // Only the first file extracted from the archive is read; any other
                        // extracted files are ignored.
                        unzipFileName = FolderZip.unZipFile(CompressFilePath, workFolderPath, false)[0];
                    }
                    catch (Exception)
                    {
                        // An unzip failure ends the read-in here. The result fields report
                        // ExceptionFile with this message, the download step is marked finished,
                        // CheckStatus is left at Error and the result picture is collapsed. The
                        // same block recurs for each rejection below.
                        exceptionText = "解压压缩包失败！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // CompressFilePath is passed by ref, so from here on the caller's variable
                    // points at the extracted XML file rather than the archive.
                    CompressFilePath = workFolderPath + "\\" + unzipFileName;
                    using (FileStream fstrm = new FileStream(CompressFilePath, FileMode.Open))
                        ds.ReadXml(fstrm);
                }
                catch (XmlException)
                {
                    // On an XmlException the text is read again with File.ReadAllText's own
                    // encoding detection, re-encoded as UTF-8 bytes and parsed a second time. Only
                    // the first ReadXml is guarded here; an XmlException from this second attempt
                    // reaches the outer catch and reports a data-format error.
                    string readXML = File.ReadAllText(CompressFilePath);//读取xml文件
                    byte[] utf8Bytes = Encoding.UTF8.GetBytes(readXML);//转为byte[]
                    using (MemoryStream mStrm = new MemoryStream(utf8Bytes))//通过byte加载到内存
                        ds.ReadXml(mStrm);
                }
                // Columns are counted rather than checked one by one. errorcount reaches 6 when
                // fpdm, fphm, nsrsbh, je, se and jshj are all present, and datacount reaches 4
                // with se, Specificinvoice, GeneralAgricultural and CollectInfo; se counts toward
                // both. A missing Invoice table makes Tables["Invoice"] null, so the loop throws
                // into the generic catch.
                foreach (DataColumn dc in ds.Tables["Invoice"].Columns)
                {
                    if (dc.ColumnName == "fpdm")
                    {
                        errorcount++;
                    }
                    if (dc.ColumnName == "fphm")
                    {
                        errorcount++;
                    }
                    if (dc.ColumnName == "nsrsbh")
                    {
                        errorcount++;
                    }
                    if (dc.ColumnName == "je")
                    {
                        errorcount++;
                    }
                    if (dc.ColumnName == "se")
                    {
                        errorcount++;
                        datacount++;
                    }
                    if (dc.ColumnName == "jshj")
                    {
                        errorcount++;
                    }
                    if (dc.ColumnName == "Specificinvoice")
                    {
                        datacount++;
                    }
                    if (dc.ColumnName == "GeneralAgricultural")
                    {
                        datacount++;
                    }
                    if (dc.ColumnName == "CollectInfo")
                    {
                        datacount++;
                    }
                }
                // Rejection needs both counts to miss. A table with five of the six columns but
                // all four of the other set passes, and it is handled as the datacount kind.
                if (datacount != 4 && errorcount != 6)
                {
                    exceptionText = "请选择正确的压缩包！";
                    resultType = "ExceptionFile";
                    DownResult = "ExceptionFile";
                    DownInfo = FkxxText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckStatus = Model.CheckStatus.Succeed;
                    DownItem = Model.DownItem.下载结束;
                    CheckStatus = Model.CheckStatus.Error;
                    ResultPic = System.Windows.Visibility.Collapsed;
                    return;
                }
                string companyTaxNo = string.Empty;
                string oldCompanyTaxNo = string.Empty;
                // The current (nsrsbh) and former (ynsrsbh) company tax numbers come from the
                // first row only; with no company row both stay empty.
                using (DataSet companyData = ididl.GetCompanyData("COMPANY_TABLE", ""))
                {
                    if (companyData != null && companyData.Tables.Count > 0)
                    {
                        if (companyData.Tables[0].Rows.Count > 0)
                        {
                            companyTaxNo = companyData.Tables[0].Rows[0]["nsrsbh"].ToString();
                            oldCompanyTaxNo = companyData.Tables[0].Rows[0]["ynsrsbh"].ToString();
                        }
                    }
                }
                // errorcount is tested first, so a package that completes both sets is treated as
                // the specialmanualdata kind.
                if (errorcount == 6)
                {
                    // The tax number is taken from the first Invoice row alone. An Invoice table
                    // without rows throws on Rows[0] and ends in the generic catch.
                    if (ds.Tables["Invoice"].Rows[0]["nsrsbh"] == null || ds.Tables["Invoice"].Rows[0]["nsrsbh"].ToString() == "")
                    {
                        exceptionText = "压缩包中的纳税人识别号为空！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // The package is rejected only when its number differs from both the current
                    // and the former company number. If the former number is empty, only the
                    // current number is compared.
                    if (ds.Tables["Invoice"].Rows[0]["nsrsbh"].ToString() != companyTaxNo && (string.IsNullOrEmpty(oldCompanyTaxNo) || ds.Tables["Invoice"].Rows[0]["nsrsbh"].ToString() != oldCompanyTaxNo))
                    {
                        exceptionText = "压缩包中的纳税人识别号与当前企业不一致！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // For this kind the rows to import must sit in a table named
                    // specialmanualdata, and they are not filtered by buyer number.
                    comparyVATNo = "specialmanualdata";
                    if (!ds.Tables.Contains(comparyVATNo))
                    {
                        exceptionText = "请选择正确的压缩包！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                }
                else if (datacount == 4)
                {
                    // Machine-data packages keep their rows in machinedata, which may hold
                    // invoices for several buyers.
                    comparyVATNo = "machinedata";
                    if (!ds.Tables.Contains(comparyVATNo))
                    {
                        exceptionText = "请选择正确的压缩包！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // Only rows whose buyer number gmfsbh equals the current company number are
                    // kept; the former number is not consulted here. The number is placed between
                    // single quotes in a DataTable.Select filter expression.
                    DataRow[] dr = ds.Tables[comparyVATNo].Select("gmfsbh='" + companyTaxNo + "'");
                    if (dr.Count() == 0)
                    {
                        exceptionText = "压缩包中没有当前企业的发票！";
                        resultType = "ExceptionFile";
                        DownResult = "ExceptionFile";
                        DownInfo = FkxxText;
                        IsFlyDownloadResult = true;
                        IsFlyInfoDetect = false;
                        IsDisplayDetailsButton = Visibility.Hidden;
                        CheckStatus = Model.CheckStatus.Succeed;
                        DownItem = Model.DownItem.下载结束;
                        CheckStatus = Model.CheckStatus.Error;
                        ResultPic = System.Windows.Visibility.Collapsed;
                        return;
                    }
                    // Clear followed by Merge swaps the table's contents for the filtered copy but
                    // keeps the same table object. Later lookups through ds.Tables[comparyVATNo]
                    // therefore see only this company's rows.
                    DataTable dt = dr.CopyToDataTable();
                    ds.Tables[comparyVATNo].Clear();
                    ds.Tables[comparyVATNo].Merge(dt);
                }
                if (comparyVATNo == "")
                {
                    exceptionText = "请选择正确的压缩包！";
                    resultType = "ExceptionFile";
                    DownResult = "ExceptionFile";
                    DownInfo = FkxxText;
                    IsFlyDownloadResult = true;
                    IsFlyInfoDetect = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckStatus = Model.CheckStatus.Succeed;
                    DownItem = Model.DownItem.下载结束;
                    CheckStatus = Model.CheckStatus.Error;
                    ResultPic = System.Windows.Visibility.Collapsed;
                    return;
                }
                // fjxx is optional; its presence is checked once and reused for every row.
                if (ds.Tables[comparyVATNo].Columns.Contains("fjxx"))
                {
                    isPageDetect = true;
                }
                // getMachineInvoice supplies the invoices already stored, and their FPDM and FPHM
                // pairs drive the duplicate check. With no stored rows this whole block is skipped
                // and every package row is read in.
                using (DataSet MachineInvoice = ididl.getMachineInvoice())
                {
                    if (MachineInvoice != null && MachineInvoice.Tables.Count != 0 && MachineInvoice.Tables[0].Rows.Count > 0)
                    {
                        // The repeat list is rebuilt on each read-in. Each stored invoice with at
                        // least one matching package row adds one entry holding the stored code
                        // and number.
                        fpRepeatCollection.Clear();
                        foreach (DataRow machineRow in MachineInvoice.Tables[0].Rows)
                        {
                            var repeatRows = ds.Tables[comparyVATNo].AsEnumerable()
                                .Where(x => x["fpdm"].ToString() == machineRow["FPDM"].ToString())
                                .Where(x => x["fphm"].ToString() == machineRow["FPHM"].ToString());
                            if (repeatRows.Count() > 0)
                            {
                                FpRepeatCollection.Add(new VatInvoice()
                                {
                                    fpdm = machineRow["FPDM"].ToString(),
                                    fph = machineRow["FPHM"].ToString()
                                });
                            }
                        }
                        // The table is rebuilt only when some duplicate exists. Clone copies the
                        // schema without rows, non-duplicates are copied in, and duplicates are
                        // left out after being counted or logged.
                        if (fpRepeatCollection.Count > 0)
                        {
                            DataSet newData = ds.Clone();
                            string logContent = string.Empty;
                            foreach (DataRow tdr in ds.Tables[comparyVATNo].Rows)
                            {
                                // The date column is chosen again on every row, though it depends
                                // only on the schema. Later checks win, so sjdkskssjs beats
                                // sjkssjs, which beats kprq.
                                if (ds.Tables[comparyVATNo].Columns.Contains("kprq"))
                                {
                                    Downdate = "kprq";
                                }
                                if (ds.Tables[comparyVATNo].Columns.Contains("sjkssjs"))
                                {
                                    Downdate = "sjkssjs";
                                }
                                if (ds.Tables[comparyVATNo].Columns.Contains("sjdkskssjs"))
                                {
                                    Downdate = "sjdkskssjs";
                                }
                                var existRows = MachineInvoice.Tables[0].AsEnumerable()
                                    .Where(x => x["FPDM"].ToString() == tdr["fpdm"].ToString())
                                    .Where(x => x["FPHM"].ToString() == tdr["fphm"].ToString());
                                if (existRows.Count() == 0)
                                {
                                    // Rows.Add with an object array fills columns by position.
                                    // This order (code, number, seller id, seller name, date, je,
                                    // se, kind code, rzbz, zfbz, fjxx) must therefore match the
                                    // first eleven columns of the cloned table.
                                    object[] ds1 = new object[11];
                                    ds1[0] = tdr["fpdm"];
                                    ds1[1] = tdr["fphm"];
                                    ds1[2] = tdr["xfsbh"];
                                    ds1[3] = tdr["xfmc"];
                                    ds1[4] = tdr[Downdate];
                                    ds1[5] = tdr["je"];
                                    ds1[6] = tdr["se"];
                                    ds1[7] = tdr["fpzldm"];
                                    ds1[8] = tdr["rzbz"];
                                    ds1[9] = tdr["zfbz"];
                                    if (isPageDetect)
                                    {
                                        ds1[10] = tdr["fjxx"];
                                    }
                                    else
                                    {
                                        ds1[10] = string.Empty;
                                    }
                                    newData.Tables[comparyVATNo].Rows.Add(ds1);
                                    continue;
                                }
                                // With checkRepeatStatus off, a duplicate is only counted in
                                // repeatCount and dropped, with no log line and no status check.
                                if (!checkRepeatStatus)
                                {
                                    repeatCount++;
                                    continue;
                                }
                                // Normalising zfbz edits the package row itself. The row is not
                                // copied to newData, so this affects only the status and log text
                                // below.
                                if ("1" != tdr["zfbz"].ToString().Trim())
                                {
                                    tdr["zfbz"] = "0";
                                }
                                string status = string.Empty;
                                // When the DLSJ2 system parameter is on for this company code,
                                // rzbz = 1 alone marks a duplicate as 是; otherwise both rzbz and
                                // zfbz must be 1. A 否 result is counted in statusChangeCount and
                                // adds the invoice to ExceptionList through a synchronous
                                // dispatcher call.
                                if (CheckSystemParam("DLSJ2", GlobalSystemParam.FlglCode))
                                {
                                    if ("1" == tdr["rzbz"].ToString().Trim())
                                    {
                                        status = "是";
                                    }
                                    else
                                    {
                                        status = "否";
                                        statusChangeCount++;
                                        Application.Current.Dispatcher.Invoke(new Action(() => ExceptionList.Add(new VatInvoice() { fpdm = tdr["fpdm"].ToString(), fph = tdr["fphm"].ToString() })), new object[0]);
                                    }
                                }
                                else if ("1" == tdr["rzbz"].ToString().Trim() && "1" == tdr["zfbz"].ToString().Trim())
                                {
                                    status = "是";
                                }
                                else
                                {
                                    status = "否";
                                    statusChangeCount++;
                                    Application.Current.Dispatcher.Invoke(new Action(() => ExceptionList.Add(new VatInvoice() { fpdm = tdr["fpdm"].ToString(), fph = tdr["fphm"].ToString() })), new object[0]);
                                }
                                // Each duplicate contributes one log fragment built from the row,
                                // the chosen date column, the status text and the fjxx flag. The
                                // fragments are joined and written once after the loop.
                                logContent = logContent + ididl.GetRepeatInvoiceLog(tdr, Downdate, status, isPageDetect);
                            }
                            if (!string.IsNullOrEmpty(logContent))
                            {
                                logText = ididl.RecordLogByString(logContent);
                            }
                            // Replacing ds with a copy of newData means only non-duplicate rows
                            // reach the conversion loop. If every row was a duplicate, nothing is
                            // read in.
                            ds = newData.Copy();
                        }
                    }
                }
                // Each remaining row becomes a VatInvoice. Unlike Downdate, the date column here
                // defaults to kprq even when that column is absent; the Contains check below then
                // leaves the date empty.
                for (int i = 0; i < ds.Tables[comparyVATNo].Rows.Count; i++)
                {
                    DataRow row = ds.Tables[comparyVATNo].Rows[i];
                    string dateColumn = "kprq";
                    if (ds.Tables[comparyVATNo].Columns.Contains("sjkssjs"))
                    {
                        dateColumn = "sjkssjs";
                    }
                    if (ds.Tables[comparyVATNo].Columns.Contains("sjdkskssjs"))
                    {
                        dateColumn = "sjdkskssjs";
                    }
                    string invoiceDate = string.Empty;
                    if (ds.Tables[comparyVATNo].Columns.Contains(dateColumn) && row[dateColumn].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // Hyphens are stripped and the first eight characters are split 4/2/2
                            // into a hyphenated date, so hyphenated and plain eight-digit values
                            // give the same text and any time part is dropped. A value shorter
                            // than eight characters makes Substring throw; that exception is
                            // swallowed and invoiceDate stays empty.
                            string dateText = row[dateColumn].ToString().Replace("-", "");
                            invoiceDate = string.Format("{0}-{1}-{2}", dateText.Substring(0, 4), dateText.Substring(4, 2), dateText.Substring(6, 2));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    VatInvoice item = new VatInvoice();
                    // UnId is a fresh GUID for each row, so reading the same package twice yields
                    // distinct ids.
                    item.UnId = Guid.NewGuid().ToString();
                    item.fpdm = row["fpdm"].ToString().Trim();
                    item.fph = row["fphm"].ToString().Trim();
                    item.xfsh = row["xfsbh"].ToString().Trim();
                    item.xfmc = row["xfmc"].ToString().Trim();
                    // An empty invoiceDate makes Convert.ToDateTime throw a FormatException. One
                    // row without a usable date therefore ends the read-in through the generic
                    // catch, while rows added before it stay in FpReadInCollection.
                    item.kprq = Convert.ToDateTime(invoiceDate);
                    item.je = Convert.ToDecimal(row["je"].ToString());
                    item.se = Convert.ToDecimal(row["se"].ToString());
                    item.xzrq = DateTime.Now.Date;
                    item.yxbz = "1";
                    // Tax rate in whole percent, rounded away from zero. je 100 with se 13 gives
                    // 13, and je 200 with se 13 gives 6.5, rounded to 7. A je of zero throws
                    // DivideByZeroException into the generic catch.
                    item.Invoice_rate = Decimal.Round(Decimal.Divide(Convert.ToDecimal(row["se"].ToString()), Convert.ToDecimal(row["je"].ToString())) * new Decimal(100), 0, MidpointRounding.AwayFromZero);
                    item.fpzldm = row["fpzldm"].ToString().Trim();
                    // Any zfbz other than "1", including an empty value, is stored as "0".
                    if ("1" == row["zfbz"].ToString().Trim())
                    {
                        item.zfbz = "1";
                    }
                    else
                    {
                        item.zfbz = "0";
                    }
                    if (isPageDetect)
                    {
                        item.sjkssjx = row["fjxx"].ToString().Trim();
                    }
                    else
                    {
                        item.sjkssjx = string.Empty;
                    }
                    // The status rule matches the one for duplicates, but here rzbz is also stored
                    // on the item. Without DLSJ2, an item failing the rule keeps its own rzbz as 1
                    // or 0 while sjkts becomes 否.
                    if (CheckSystemParam("DLSJ2", GlobalSystemParam.FlglCode))
                    {
                        if ("1" == row["rzbz"].ToString().Trim())
                        {
                            item.rzbz = "1";
                            item.sjkts = "是";
                        }
                        else
                        {
                            item.rzbz = "0";
                            item.sjkts = "否";
                            // ExceptionList receives the same VatInvoice instance that is then
                            // added to FpReadInCollection.
                            Application.Current.Dispatcher.Invoke(new Action(() => ExceptionList.Add(item)), new object[0]);
                            statusChangeCount++;
                        }
                    }
                    else if ("1" == row["rzbz"].ToString().Trim() && "1" == row["zfbz"].ToString().Trim())
                    {
                        item.rzbz = "1";
                        item.sjkts = "是";
                    }
                    else
                    {
                        item.rzbz = "1" == row["rzbz"].ToString().Trim() ? "1" : "0";
                        item.sjkts = "否";
                        Application.Current.Dispatcher.Invoke(new Action(() => ExceptionList.Add(item)), new object[0]);
                        statusChangeCount++;
                    }
                    FpReadInCollection.Add(item);
                }
                StringBuilder exceptionInfo = new StringBuilder();
                // This follow-up runs over all of FpReadInCollection, which this method appends to
                // but never clears.
                if (FpReadInCollection.Count > 0)
                {
                    List<string> fpdmList = new List<string>();
                    foreach (VatInvoice invoice in FpReadInCollection)
                    {
                        // GetInvoiceInfo builds one text fragment per invoice, and the fragments
                        // are logged in a single RecordLogByString call appended to logText. The
                        // lookup key is the invoice code and number joined with no separator.
                        exceptionInfo.Append(CommonMethod.GetInvoiceInfo(ididl, invoice));
                        fpdmList.Add(invoice.fpdm + invoice.fph);
                    }
                    logText += ididl.RecordLogByString(exceptionInfo.ToString());

                    try
                    {
                        if (fpdmList.Count > 0)
                        {
                            List<string> sqlList = new List<string>();

                            StringBuilder sb = new System.Text.StringBuilder();
                            foreach (string list in fpdmList)
                            {
                                // Keys become a quoted, comma-separated SQL list with embedded
                                // single quotes doubled. Keys A1 and B'2 give 'A1','B''2',
                                // followed by a trailing comma that is cut below.
                                sb.Append(string.Format("'{0}',", list.Replace("'", "''")));
                            }
                            if (sb.Length > 0)
                            {
                                // StringBuilder.Remove edits sb in place. The trailing comma is
                                // therefore gone for getReadInInvoice and also for the backup
                                // query and the GetZypzhSql format below, which all receive the
                                // same list.
                                DataTable wdt = ididl.getReadInInvoice(sb.Remove(sb.Length - 1, 1).ToString()) as DataTable;
                                DataTable tdt = ididl.getReadInInvoiceBackups(sb.ToString()) as DataTable;

                                if (wdt != null && wdt.Rows.Count > 0)
                                {
                                    // Voucher numbers (zypzh) are taken from read-in rows that
                                    // also appear in the backup table by code plus number and have
                                    // a non-blank zypzh, status 1 and fpzt 1. Distinct removes
                                    // repeats before they are disabled in one IN update.
                                    // Field<Int16> requires those columns to be Int16; any other
                                    // type throws into the catch below.
                                    var persons = (from p in wdt.AsEnumerable()
                                                   join q in tdt.AsEnumerable() on p.Field<string>("fpdm") + p.Field<string>("fphm") equals q.Field<string>("fpdm") + q.Field<string>("fphm")
                                                   where (p.Field<string>("zypzh") != null && p.Field<string>("zypzh").ToString().Trim() != "") && p.Field<Int16>("status") == 1 && p.Field<Int16>("fpzt") == 1
                                                   select new
                                                   {
                                                       zyfp_no = p.Field<string>("zypzh")
                                                   }).Distinct().ToList();
                                    StringBuilder zypzhList = new StringBuilder();
                                    if (persons != null)
                                    {
                                        foreach (var person in persons)
                                        {
                                            zypzhList.Append(string.Format("'{0}',", person.zyfp_no.ToString().Replace("'", "''")));
                                        }
                                        if (zypzhList.Length > 0)
                                        {
                                            sqlList.Add("UPDATE EVNODOR_DJ_ZYPZHXX SET ENABLED = 0 WHERE ZYPZH IN (" + zypzhList.Remove(zypzhList.Length - 1, 1).ToString() + ")");
                                        }
                                    }
                                }
                                // A second source of vouchers: GetZypzhSql is a format string
                                // whose {0} takes the same key list. Each returned pzh, passed
                                // through MainTransferNum, is disabled only for its own flgl_code.
                                DataTable voucherTable = ididl.QueryDataTable(string.Format(ididl.GetZypzhSql(), sb.ToString())) as DataTable;
                                if (voucherTable != null && voucherTable.Rows.Count > 0)
                                {
                                    foreach (DataRow voucherRow in voucherTable.Rows)
                                    {
                                        sqlList.Add("UPDATE EVNODOR_DJ_ZYPZHXX SET ENABLED = 0 WHERE ZYPZH = '" + CommonMethod.MainTransferNum(voucherRow["pzh"].ToString()).Replace("'", "''") + "' AND FLGL_CODE = '" + voucherRow["flgl_code"].ToString().Replace("'", "''") + "'");
                                    }
                                }
                            }
                            // All collected statements go to UpdateFpcodeData in one call, and
                            // only when at least one was built.
                            if (sqlList.Count > 0)
                            {
                                ididl.UpdateFpcodeData(sqlList);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        #region 弹出窗体显示异常信息
                        // A failure anywhere in the voucher step only shows an error window on the
                        // UI thread. Invoices already read in stay in FpReadInCollection, and the
                        // read-in is not reported as failed.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WinLogMsg logInfoWin = new WinLogMsg("日志记录错误", "error", "更新原始凭证是否已下载错误");
                            logInfoWin.Show();
                            logInfoWin.Owner = null;
                        }), new object[0]);
                        #endregion
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                // Reached by an XmlException from the fallback parse. The exception is logged and
                // the standard error state is set; no return is needed because the method ends
                // here.
                LogHelper.WriteLog(xmlEx, "读取压缩包数据格式错误");
                exceptionText = "压缩包数据格式错误！";
                resultType = "ExceptionFile";
                DownResult = "ExceptionFile";
                DownInfo = FkxxText;
                IsFlyDownloadResult = true;
                IsFlyInfoDetect = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckStatus = Model.CheckStatus.Succeed;
                DownItem = Model.DownItem.下载结束;
                CheckStatus = Model.CheckStatus.Error;
                ResultPic = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Every other exception ends here with the generic failure message, including the
                // missing-table, empty-row, date and division cases described above.
                LogHelper.WriteLog(ex, "读取压缩包失败");
                exceptionText = "读取压缩包失败！";
                resultType = "ExceptionFile";
                DownResult = "ExceptionFile";
                DownInfo = FkxxText;
                IsFlyDownloadResult = true;
                IsFlyInfoDetect = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckStatus = Model.CheckStatus.Succeed;
                DownItem = Model.DownItem.下载结束;
                CheckStatus = Model.CheckStatus.Error;
                ResultPic = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
