/*
 * For each invoice, a progress entry is added to the shared SdDownInfoItems log, checkItemExist
 * decides whether the invoice still needs fetching, and only then is its content requested over
 * HTTP. The DataTable overload parses the delimited text response into a header table and a body
 * table, merges them into one flat table and passes it to saveReport. saveReport inserts that
 * table through InvoiceDataLogic and raises downSdCount and downCount on success. The string
 * overload fetches a document by invoice code and hands the adjusted response text to a separate
 * saveReport overload. Failures set the Result of the first entry of SdDownInfoItems to
 * EventLogHelper.ErrorSave and usually add the id once to FailItems. The logging steps call
 * First() on SdDownInfoItems, which throws on an empty sequence, so the log must already hold an
 * entry.
 */
using LannoRel.Model;
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using ETRIMP_Common;
using ElraDor.Helper;
using SeldaLix;

namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel : ObservableObject
    {
        #region download invoice
        /// <summary>
        /// 下载发票
        /// </summary>
        /// <param name="dt"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void cmd_downloadReport(DataTable dt)
        {
            // An empty table does nothing. Each row is read by column name below, so a missing
            // column makes the indexer throw.
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // id is used for the log text, the existence check, the $$InvoiceCode column
                    // and FailItems.
                    string id = dr["InvoiceCode"].ToString();

                    // newestLogMark is stripped from the current first entry before a new entry
                    // ending with it is added. This keeps it on only one entry.
                    SdDownInfoItems.First().SdTime = SdDownInfoItems.First().SdTime.Replace(newestLogMark, "");

                    SdDownloadInfo sdInfo = new SdDownloadInfo();
                    sdInfo.SdTime = DateTime.Now.ToLongTimeString() + ",开始下载数电发票：" + id + newestLogMark;
                    sdInfo.Result = "";
                    AddToLogList(sdInfo);

                    bool isC = false;//是否合并
                    // checkItemExist fills isC, which is passed unchanged to saveReport. When
                    // checkItemExist returns true, the invoice is skipped and only the log entry
                    // is added.
                    bool rs = checkItemExist(id, ref isC);//检查发票是否已经保存
                    if (!rs)
                    {
                        // This try covers the download and parsing, and the nested try below
                        // covers merging and saving. Either failure is recorded through
                        // RecordFailedInvoice, and the loop moves on to the next row.
                        try
                        {
                        string resultStr = "";
                        // The download address is fileServerUrlPrefix followed by the row's FileserverUUID.
                        string hostUrl = fileServerUrlPrefix + dr["FileserverUUID"].ToString();

                        System.Net.HttpWebResponse response = HttpHelper.CreateGetHttpResponse(hostUrl, GlobalSystemParam.DownBGDTimeout, null, null);
                        // The response is closed in finally even when reading the body throws. A
                        // null response is not closed.
                        try
                        {
                            resultStr = HttpHelper.GetResponseBody(response, HttpHelper._encode);
                        }
                        finally
                        {
                            if (response != null) response.Close();
                        }

                        #region file content
                        // The response holds markers. Rows are separated by " @@@@ ", fields by "
                        // @@## ". The header labels are the text before " @@**@@ " and the body
                        // labels are the text after " @@$$@@ ". If either section marker is
                        // missing, indexing [0] or [1] throws, and the invoice is recorded as
                        // failed.
                        string[] rows = resultStr.Split(" @@@@ ");
                        string[] head = resultStr.Split(" @@**@@ ")[0].Split(" @@## ");
                        string[] bodys = resultStr.Split(" @@$$@@ ")[1].Split(" @@## ");

                        DataTable dtH = new DataTable();//head
                        DataTable dtB = new DataTable();//body
                        // Each row is classified by its field count. Rows whose count neither
                        // equals head.Length nor is a multiple of bodys.Length are ignored.
                        for (int i = 0; i < rows.Length; i++)
                        {
                            string[] rowStr = rows[i].Split(" @@## ");
                            // A row with as many fields as there are header labels is read as the
                            // header. Its fields become values, and each column name is taken from
                            // head at the same position. A body row that happens to have the same
                            // field count would also land here.
                            if (rowStr.Length == head.Length)//表头+表体
                            {
                                // Every header-sized row adds a dtH row, but values are written
                                // only into Rows[0] and only when a column is first created. With
                                // repeated labels, the first value wins.
                                dtH.Rows.Add();
                                for (int j = 0; j < rowStr.Length; j++)
                                {
                                    // A column name is the trimmed label with CR and LF removed,
                                    // while the value is only trimmed.
                                    string column = head[j].Trim().Replace("\n", "").Replace("\r", "");
                                    string value = rowStr[j].Trim();
                                    if (!dtH.Columns.Contains(column))
                                    {
                                        dtH.Columns.Add(column);
                                        dtH.Rows[0][column] = value;
                                    }

                                    // The $$ columns copy metadata from the input row dr. The
                                    // Contains checks mean each one is added and filled only on
                                    // the first pass of j.
                                    if (!dtH.Columns.Contains("$$InvoiceCode"))
                                    {
                                        dtH.Columns.Add("$$InvoiceCode");
                                        dtH.Rows[0]["$$InvoiceCode"] = id;
                                    }
                                    if (!dtH.Columns.Contains("$$InvoiceNumber"))
                                    {

                                        dtH.Columns.Add("$$InvoiceNumber");
                                        dtH.Rows[0]["$$InvoiceNumber"] = dr["InvoiceNumber"].ToString();
                                    }
                                    if (!dtH.Columns.Contains("$$InvoiceTime"))
                                    {

                                        dtH.Columns.Add("$$InvoiceTime");
                                        dtH.Rows[0]["$$InvoiceTime"] = dr["InvoiceCreateTime"].ToString();
                                    }
                                    if (!dtH.Columns.Contains("$$CommodityStr"))
                                    {

                                        dtH.Columns.Add("$$CommodityStr");
                                        dtH.Rows[0]["$$CommodityStr"] = dr["CommodityStr"].ToString();
                                    }
                                    if (!dtH.Columns.Contains("$$TotalTax"))
                                    {
                                        dtH.Columns.Add("$$TotalTax");
                                        dtH.Rows[0]["$$TotalTax"] = dr["TotalTax"].ToString();
                                    }
                                    if (!dtH.Columns.Contains("$$TaxExcludedAmount"))
                                    {
                                        dtH.Columns.Add("$$TaxExcludedAmount");
                                        dtH.Rows[0]["$$TaxExcludedAmount"] = dr["AmountWithoutTax"].ToString();
                                    }
                                    if (!dtH.Columns.Contains("$$RedType"))
                                    {
                                        // $$RedType is derived from the FileserverUUID text and is
                                        // added only when that text contains a '1'.
                                        string isRed = dr["FileserverUUID"].ToString();
                                        if (isRed.Contains("1"))
                                        {
                                            string pattern = @"0,";
                                            // The pattern becomes ^.{0,}[1-2]{1}$, which matches
                                            // the whole text when it ends in 1 or 2, and the last
                                            // character of the match is kept. For example, "A71"
                                            // gives "1" and "A12" gives "2". "A13" has no match,
                                            // so the column is stored as an empty string.
                                            string c = @"^.{" + pattern + @"}[1-2]{1}$";
                                            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(c);
                                            System.Text.RegularExpressions.MatchCollection mc = reg.Matches(isRed);
                                            string resInvoiceType = "";
                                            foreach (System.Text.RegularExpressions.Match per in mc)
                                            {
                                                resInvoiceType = per.Value.Substring(per.Value.Length - 1, 1);
                                            }

                                            dtH.Columns.Add("$$RedType");
                                            dtH.Rows[0]["$$RedType"] = resInvoiceType;
                                        }
                                    }

                                }
                            }
                            else if (rowStr.Length % bodys.Length == 0)//表体多条
                            {
                                if (rowStr.Length > 0)
                                {
                                    // Fields are cut into records of bodys.Length fields. Field k
                                    // goes to label k % bodys.Length, and each record starts a new
                                    // dtB row. For example, with 3 labels a 6-field row yields two
                                    // dtB rows: fields 0 to 2 and fields 3 to 5.
                                    for (int k = 0; k < rowStr.Length; k++)
                                    {
                                        string column = bodys[k % bodys.Length].Trim().Replace("\n", "").Replace("\r", "");
                                        string value = rowStr[k].Trim();
                                        if (k % bodys.Length == 0)
                                        {
                                            dtB.Rows.Add();
                                        }
                                        if (!dtB.Columns.Contains(column))
                                        {
                                            dtB.Columns.Add(column);
                                        }
                                        dtB.Rows[dtB.Rows.Count - 1][column] = value;
                                    }
                                }
                                else
                                {
                                    if (bodys.Length > 0)
                                    {
                                        for (int m = 0; m < bodys.Length; m++)
                                        {
                                            string column = bodys[m].Trim().Replace("\n", "").Replace("\r", "");
                                            if (!dtB.Columns.Contains(column))
                                            {
                                                dtB.Columns.Add(column);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        #endregion

                        #region merge body rows
                        try
                        {
                            // Body columns are appended after every header column, so the last
                            // bodyColCount columns of dtH are the body part. A body label that
                            // already names a header column gets a Body_ prefix. If the prefixed
                            // name is also taken, Add throws and the invoice is recorded as
                            // failed.
                            int bodyColCount = dtB.Columns.Count;
                            for (int colIndex = 0; colIndex < bodyColCount; colIndex++)
                            {
                                if (dtH.Columns.Contains(dtB.Columns[colIndex].ToString()))
                                {
                                    dtH.Columns.Add("Body_" + dtB.Columns[colIndex].ToString());
                                }
                                else
                                {
                                    dtH.Columns.Add(dtB.Columns[colIndex].ToString());
                                }
                            }

                            // The merge expects dtH to hold exactly one row. addRows is the number
                            // of extra dtH rows needed so that each body record gets its own row
                            // carrying a copy of the header values.
                            int addRows = dtB.Rows.Count - dtH.Rows.Count;
                            if (addRows > 0)
                            {
                                // Trace with one header row and three body records, where addRows
                                // is 2. Pass 0 adds row 1, copies the header values of row 0 into
                                // it, fills row 0 from record 0 and fills row 1 from record 1.
                                // Pass 1 adds row 2, copies the header values of row 1 and fills
                                // it from record 2.
                                for (int rowIndex = 0; rowIndex < addRows; rowIndex++)
                                {
                                    dtH.Rows.Add();
                                    for (int colIndex = 0; colIndex < dtH.Columns.Count; colIndex++)
                                    {
                                        // Header columns have indexes below dtH.Columns.Count -
                                        // bodyColCount. That same difference is the offset from a
                                        // dtH body column to its dtB column.
                                        if (colIndex < dtH.Columns.Count - bodyColCount)
                                        {
                                            dtH.Rows[rowIndex + 1][colIndex] = dtH.Rows[rowIndex][colIndex].ToString();
                                        }
                                        else
                                        {
                                            if (rowIndex == 0)
                                            {
                                                dtH.Rows[rowIndex][colIndex] = dtB.Rows[rowIndex][colIndex - (dtH.Columns.Count - bodyColCount)].ToString();
                                            }
                                            dtH.Rows[rowIndex + 1][colIndex] = dtB.Rows[rowIndex + 1][colIndex - (dtH.Columns.Count - bodyColCount)].ToString();
                                        }
                                    }
                                }
                            }
                            else if (dtB.Rows.Count > 0)
                            {
                                for (int n = 0; n < bodyColCount; n++)
                                {
                                    dtH.Rows[addRows][n + dtH.Columns.Count - bodyColCount] = dtB.Rows[addRows][n].ToString();
                                }
                            }

                            // saveReport catches exceptions from the insert itself, so this catch
                            // receives errors raised while building the merged table.
                            saveReport(dtH, id, isC);
                        }
                        catch (Exception ecc)
                        {
                            RecordFailedInvoice(ecc, id);
                        }

                        #endregion
                        }
                        catch (Exception ecc)
                        {
                            RecordFailedInvoice(ecc, id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 保存查验结果
        /// </summary>
        /// <param name="dt"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void saveReport(DataTable dt, string id, bool isC)
        {
            try
            {
                int iRows = 0;
                InvoiceDataLogic invoiceLogic = new InvoiceDataLogic();
                // InsertMultiData returns the number of rows written. That row count is added to
                // downCount, while downSdCount rises by one per saved invoice.
                iRows = invoiceLogic.InsertMultiData(dt, isC);//Batch=insert table

                if (iRows > 0)
                {
                    downSdCount++;
                }
                else
                {
                    // A zero count marks the entry as failed and removes newestLogMark, but unlike
                    // the catch below it does not add id to FailItems.
                    SdDownInfoItems.First().Result = EventLogHelper.ErrorSave;
                    SdDownInfoItems.First().SdTime = SdDownInfoItems.First().SdTime.Replace(newestLogMark, "");
                    return;
                }

                downCount += iRows;

            }
            catch (Exception ecc)
            {
                // The exception message and stack trace are logged before the entry is marked
                // failed.
                EventLogHelper.Error(ecc.Message);
                EventLogHelper.Debug(ecc.StackTrace);

                SdDownInfoItems.First().Result = EventLogHelper.ErrorSave;
                SdDownInfoItems.First().SdTime = SdDownInfoItems.First().SdTime.Replace(newestLogMark, "");

                // The Contains check keeps FailItems free of duplicates when the same invoice
                // fails more than once.
                if (!FailItems.Contains(id))
                {
                    FailItems.Add(id);
                }
            }
        }

        /// <summary>
        /// 下载发票
        /// </summary>
        /// <param name="id"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void cmd_downloadReport(string id)
        {
            string b = "";
            string resultStr = "";
            // Unlike the DataTable overload, the logging steps here sit inside the try, so
            // failures in them are caught as well.
            try
            {
                SdDownInfoItems.First().SdTime = SdDownInfoItems.First().SdTime.Replace(newestLogMark, "");

                SdDownloadInfo sdInfo = new SdDownloadInfo();
                sdInfo.SdTime = DateTime.Now.ToLongTimeString() + ",开始下载数电发票：" + id + newestLogMark;
                sdInfo.Result = "";
                AddToLogList(sdInfo);

                bool isC = false;//是否合并
                bool rs = checkItemExist(id, ref isC);//检查发票是否已经保存
                if (!rs)
                {
                    // The uuid parameter ({0}) is Log.Next() from a Random seeded with a new
                    // Guid's hash code. {1} is the invoice code and {2} is the timestamp from
                    // DateTimeHelper.ConvertToTimeStamp.
                    Guid guid = Guid.NewGuid();
                    Random Log = new Random(guid.GetHashCode());
                    System.Net.HttpWebResponse response = HttpHelper.CreateGetHttpResponse(string.Format("https://invoice.example/invoices/pdf?invoiceCode={1}&timestamp={2}&uuid={0}", Log.Next(), id, DateTimeHelper.ConvertToTimeStamp(DateTime.Now)), GlobalSystemParam.DownBGDTimeout, null, null);
                    try
                    {
                        b = HttpHelper.GetResponseBody(response, HttpHelper._encode);
                    }
                    finally
                    {
                        if (response != null) response.Close();
                    }

                    // Every occurrence of image/octet-stream;charset=utf-8 in the response text is
                    // replaced by application/octet-stream. The text then goes to the saveReport
                    // overload that takes a string and isC.
                    resultStr = b.Replace("image/octet-stream;charset=utf-8", "application/octet-stream");

                    saveReport(resultStr, isC);
                }
            }
            catch (Exception)
            {
                // Nothing is written to EventLogHelper here, and newestLogMark stays on the entry.
                // Only Result and FailItems are updated.
                SdDownInfoItems.First().Result = EventLogHelper.ErrorSave;

                if (!FailItems.Contains(id))
                {
                    FailItems.Add(id);
                }
            }
        }

        /// <summary>
        /// Logs an invoice's failure, marks the download as failed and records the invoice once
        /// in FailItems.
        /// </summary>
        private void RecordFailedInvoice(Exception ecc, string id)
        {
            EventLogHelper.Error(ecc.Message);
            EventLogHelper.Debug(ecc.StackTrace);

            // Only Result is changed, so the entry's SdTime keeps newestLogMark.
            SdDownInfoItems.First().Result = EventLogHelper.ErrorSave;

            if (!FailItems.Contains(id))
            {
                FailItems.Add(id);
            }
        }
        #endregion
    }
}
