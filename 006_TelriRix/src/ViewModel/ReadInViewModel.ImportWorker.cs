/*
 * Runs an import on a BackgroundWorker. StartImport resets the shared error state and starts the
 * worker. DoImportWork reads the file at FilePath into a DataSet, validates the rows and writes
 * them to a database table. ImportWorkerCompleted then shows either the collected errors or a
 * result message. The worker and the completion handler share fields: errorLog, processedRowCount
 * and duplicateRowCount are written during the work and read when it completes. Holiday rows go to
 * HolidayVerify, the 出口发票 tag goes to ExportInvoice, and other rows go to WLK_OriginalInv, checked
 * against RegistrationBook; when fileAccepted is false, the work is handed to ImportFiles.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using TelriRix.Model;
using EvmeBex;
using WelveLio;
using HtmlAgilityPack;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using ETRIMP_BusinessLogic;

namespace TelriRix.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        #region 校验导入数据列
        private void StartImport()
        {
            // The worker is created and its handlers attached only on the first call, so repeated
            // imports reuse one worker and each handler stays subscribed once.
            if (importWorker == null)
            {
                importWorker = new BackgroundWorker();
                importWorker.WorkerReportsProgress = true;
                importWorker.WorkerSupportsCancellation = true;
                importWorker.DoWork += new DoWorkEventHandler(DoImportWork);
                importWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ImportWorkerCompleted);
            }
            // errorLog is shared with the worker thread, and its length later decides whether
            // errors or the result flyout are shown, so it is emptied before each run.
            errorLog.Clear();
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;
            // RunWorkerAsync throws InvalidOperationException if this worker is still busy with a
            // previous import.
            importWorker.RunWorkerAsync();
        }
        /// <summary>
        /// 异步执行函数执行完毕后被调用的事件
        /// </summary>
        private void ImportWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWorkStop suppresses a single completion: the flag is reset and no progress, error
            // or result display is touched for that run.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            ProgressBarVisibility = Visibility.Hidden;
            // Logged errors take precedence over the result message, so a run that wrote some rows
            // and then failed shows only the errors.
            if (errorLog.Length > 0)
            {
                ErrowText = errorLog.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            if (duplicateRowCount > 0)
            {
                // Duplicates are included in processedRowCount, so they are subtracted for the
                // success figure; with 10 processed and 3 duplicates this reports 7 imported and 3
                // failed.
                ImportDataRowsMsg = string.Format(@"成功导入{0}条记录,导入失败{1}条,详情如下：", processedRowCount - duplicateRowCount, duplicateRowCount);
            }
            else
            {
                ImportDataRowsMsg = string.Format(@"导入成功，共导入{0}条记录", processedRowCount);
            }
            FlyImportResultIsOpen = true;
        }

        /// <summary>
        /// 在工作线程中会被调用的事件
        /// </summary>
        private void DoImportWork(object sender, DoWorkEventArgs e)
        {
            DataSet data = null;
            WelveLio.ExcelHelper excelhelper = null;
            // Column definitions are loaded and the file is read only for an accepted file;
            // otherwise the work falls through to ImportFiles further down.
            if (fileAccepted)
            {
                try
                {
                    if (HasSelectTagMatch)
                    {
                        // With a tag match the definitions come from the HolidayVerify entity set;
                        // otherwise the standard column set is loaded. Either way the result is
                        // stored in the columnDefinitions field.
                        columnDefinitions = new BatchModifying().
                            LoadEntitiesDictionary("HolidayVerify", "yhe");
                    }
                    else
                    {
                        columnDefinitions = new BatchModifying().LoadDataBgdColumns();
                    }
                    // For the 出口发票 tag, a HolidayVerify entry is dropped from the definitions if
                    // one was loaded.
                    if (SelectTag.ToString() == @"出口发票" && columnDefinitions.ContainsKey("HolidayVerify"))
                    {
                        columnDefinitions.Remove("HolidayVerify");//移除带分隔符的表
                    }
                    // The whole file at FilePath is read into a DataSet, but only its first table
                    // is validated below.
                    excelhelper = new WelveLio.ExcelHelper(FilePath);
                    data = excelhelper.ExcelImport("");
                }
                catch (Exception readException)
                {
                    // A read failure ends the work here. The completion handler then finds
                    // errorLog non-empty and shows this text; out-of-memory gets its own message
                    // instead of the exception text.
                    if (readException is System.OutOfMemoryException)
                        errorLog.Append(@"无法导入报表表格过大！");
                    else
                        errorLog.Append(readException.Message);
                    return;
                }
            }
            try
            {
                if (fileAccepted)
                {
                    // This dictionary is handed empty to the validator, and the rows are read back
                    // from it afterwards: each entry maps a row key to a column-name-to-value
                    // dictionary that is filtered, classified and written.
                    Dictionary<string, Dictionary<string, object>> dicVerifyRule = new Dictionary<string, Dictionary<string, object>>();
                    if (HasSelectTagMatch)
                    {
                        recordIdKey = @"VerifyRule";
                        // If validation returns false, nothing is written in this branch.
                        if (ValidateDlcRows(data.Tables[0], dicVerifyRule))
                        {
                            #region 本次导入批量处理预先加载数据
                            // One query preloads every existing HolidayVerify row whose
                            // HolidayDate appears in the import. The grouping makes the date list
                            // distinct, so two imported rows with the same date send that date
                            // once.
                            var KeyColQuerytable = declarationQuery.QueryWhereIn("HolidayVerify", @"HolidayDate", new List<string>(from kp in dicVerifyRule
                                                                                                                              group kp by kp.Value["HolidayDate"] into g
                                                                                                                              select g.Key.ToString()));

                            Dictionary<string, Dictionary<string, object>> updateRow = new Dictionary<string, Dictionary<string, object>>();
                            Dictionary<string, Dictionary<string, object>> insertRow = new Dictionary<string, Dictionary<string, object>>();
                            duplicateRowCount = 0;//清零
                            // processedRowCount covers every validated row, including those later
                            // counted as duplicates.
                            processedRowCount = dicVerifyRule.Count;
                            var tableColNames = declarationQuery.GetTableColNames(@"HolidayVerify");
                            // With IsConver false, rows that already exist are only counted as
                            // duplicates; with it true, they overwrite the existing row.
                            bool isCon = !IsConver;

                            foreach (var kp in dicVerifyRule)
                            {
                                // Columns the table lacks are removed from the row's own
                                // dictionary, so the filtered dictionary is what gets inserted or
                                // updated. ToList copies the keys first, because removing entries
                                // while enumerating Keys would throw.
                                var list = kp.Value.Keys.Where(v => !tableColNames.Contains(v)).ToList();//过滤不符合的列
                                foreach (var v in list)
                                {
                                    kp.Value.Remove(v);
                                }
                                // Existing rows are matched by HolidayDate with a DataTable filter
                                // over the preloaded table, not with another query.
                                var KeyColQueryrows = KeyColQuerytable.Select(string.Format(@"HolidayDate='{0}'", kp.Value[@"HolidayDate"]));
                                if (KeyColQueryrows.Length == 0)
                                    insertRow.Add(kp.Key, kp.Value);
                                else if (isCon)
                                    duplicateRowCount++;
                                else
                                {
                                    // The identifying columns are removed so the update leaves
                                    // them unchanged, and the row is keyed by the VerifyRule of
                                    // the existing match. If two imported rows match the same
                                    // existing row, Add throws and the outer catch logs a generic
                                    // failure.
                                    kp.Value.Remove(@"VerifyRule");
                                    kp.Value.Remove(@"COPBNO");
                                    updateRow.Add(KeyColQueryrows[0][@"VerifyRule"].ToString(), kp.Value);
                                }
                            }
                            #endregion
                            #region 操作数据库
                            // All database work is skipped when cancellation is pending, yet the
                            // counts set above are still reported if errorLog stays empty.
                            if (!importWorker.CancellationPending)
                            {
                                bool success = true;
                                if (updateRow.Count > 0)
                                    success = declarationQuery.Update(updateRow, @"HolidayVerify", @"VerifyRule");
                                // A failed update stops the work before any insert and before the
                                // follow-up statement runs.
                                if (!success)
                                {
                                    errorLog.Append(@"(read timeout/connection lost)数据库连接丢失,导入失败请重试");
                                    return;
                                }
                                if (insertRow.Count > 0)
                                {
                                    // A return of 0 from InsertData is treated as failure. The
                                    // follow-up statement below still runs, because this check
                                    // only appends to the log.
                                    var errorCount = declarationQuery.InsertData(insertRow, @"HolidayVerify");
                                    if (errorCount == 0)
                                        errorLog.Append(@"数据插入数据库失败");
                                }
                                StringBuilder keyList = new StringBuilder();
                                foreach (var kp in insertRow.Concat(updateRow))
                                {
                                    // Builds a quoted, comma-separated list of the HolidayDate
                                    // values of inserted and updated rows, doubling single quotes;
                                    // the values A and O'B give 'A','O''B'.
                                    keyList.AppendFormat(@"'{0}',", (kp.Value[@"HolidayDate"] + "").Replace("'", "''"));
                                }
                                // Trims the trailing comma. With no rows the list stays empty and
                                // is still passed on.
                                if (keyList.Length > 1)
                                    keyList = keyList.Remove(keyList.Length - 1, 1);
                                var sqlList = new List<string>();
                                // The key list is placed between a fixed prefix and suffix and
                                // executed as a single statement.
                                sqlList.Add(@"<holiday statement prefix>" + keyList.ToString() + @"<holiday statement suffix>");
                                declarationQuery.UserDefineExecute(sqlList);
                            }
                            #endregion
                        }
                    }
                    else if (ValidateStandardRows(data.Tables[0], dicVerifyRule))
                    {
                        // The distinct OrgCopBNo values of the import, used to preload existing
                        // rows for either target table.
                        var keyValues = new List<string>(from kp in dicVerifyRule
                                                         group kp by kp.Value["OrgCopBNo"] into g
                                                         select g.Key.ToString());
                        if (SelectTag.ToString() == @"出口发票")
                        {
                            var invQuerytable = declarationQuery.QueryWhereIn("ExportInvoice", @"OrgCopBNo", keyValues);
                            Dictionary<string, Dictionary<string, object>> updateRow = new Dictionary<string, Dictionary<string, object>>();
                            Dictionary<string, Dictionary<string, object>> insertRow = new Dictionary<string, Dictionary<string, object>>();
                            duplicateRowCount = 0;//清零
                            processedRowCount = dicVerifyRule.Count;
                            var tableColNames = declarationQuery.GetTableColNames(@"ExportInvoice");
                            bool isCon = !IsConver;

                            foreach (var kp in dicVerifyRule)
                            {
                                var list = kp.Value.Keys.Where(v => !tableColNames.Contains(v)).ToList();//过滤不符合的列
                                foreach (var v in list)
                                {
                                    kp.Value.Remove(v);
                                }
                                // A row counts as existing when both OrgCopBNo and CopGNo match a
                                // preloaded ExportInvoice row.
                                var invUpRows = invQuerytable.Select(string.Format(
                                    @"OrgCopBNo='{0}' AND CopGNo='{1}'",
                                    kp.Value["OrgCopBNo"], kp.Value["CopGNo"]));
                                if (invUpRows.Length == 0)
                                    insertRow.Add(kp.Key, kp.Value);
                                else if (isCon)
                                    duplicateRowCount++;
                                else
                                {
                                    // The update is keyed by the existing row's InvCopBNo.
                                    // InvCopBNo and COPBNO are removed from the new values so they
                                    // are not overwritten.
                                    kp.Value.Remove(@"InvCopBNo");
                                    kp.Value.Remove(@"COPBNO");
                                    updateRow.Add(invUpRows[0][@"InvCopBNo"].ToString(), kp.Value);
                                }
                            }
                            // The order matches the holiday branch: update, stop on failure, then
                            // insert. No follow-up statement runs here.
                            if (!importWorker.CancellationPending)
                            {
                                bool success = true;
                                if (updateRow.Count > 0)
                                {
                                    success = declarationQuery.Update(updateRow, @"ExportInvoice", @"InvCopBNo");
                                }
                                if (!success)
                                {
                                    errorLog.Append("(read timeout/connection lost)数据库连接丢失,导入失败请重试");
                                    return;
                                }
                                if (insertRow.Count > 0)
                                {
                                    var errorCount = declarationQuery.InsertData(insertRow, @"ExportInvoice");
                                    if (errorCount == 0)
                                    {
                                        errorLog.Append(@"数据插入数据库失败");
                                    }
                                }
                            }
                        }
                        else
                        {
                            #region 非在库导入数据处理
                            #region 本次导入批量处理预先加载数据
                            // Existing rows are preloaded from two tables: WLK_OriginalInv, which
                            // is also the write target, and RegistrationBook.
                            var oriInvQuerytable = declarationQuery.QueryWhereIn(
                                "WLK_OriginalInv", @"OrgCopBNo", keyValues);
                            var regBookQueryTable = declarationQuery.QueryWhereIn(
                                "RegistrationBook", @"OrgCopBNo", keyValues);
                            Dictionary<string, Dictionary<string, object>> updateRow = new Dictionary<string, Dictionary<string, object>>();
                            Dictionary<string, Dictionary<string, object>> insertRow = new Dictionary<string, Dictionary<string, object>>();
                            List<string> deleteBgdDrByIDList = new List<string>();//存需要删除的Bgddr
                            duplicateRowCount = 0;//清零
                            processedRowCount = dicVerifyRule.Count;
                            // Columns are filtered against WLK_OriginalInv only, since every write
                            // in this branch goes to that table.
                            var tableColNames = declarationQuery.GetTableColNames(@"WLK_OriginalInv");
                            bool isCon = !IsConver;

                            foreach (var kp in dicVerifyRule)
                            {
                                var list = kp.Value.Keys.Where(v => !tableColNames.Contains(v)).ToList();//过滤不符合的列
                                foreach (var v in list)
                                {
                                    kp.Value.Remove(v);
                                }

                                var orgUpRows = oriInvQuerytable.Select(string.Format(
                                    @"OrgCopBNo='{0}' AND CopGNo='{1}'",
                                    kp.Value["OrgCopBNo"], kp.Value["CopGNo"]));
                                var detUpRows = regBookQueryTable.Select(string.Format(
                                    @"OrgCopBNo='{0}' AND CopGNo='{1}'",
                                    kp.Value["OrgCopBNo"], kp.Value["CopGNo"]));
                                // A row found in neither table is inserted. A row found only in
                                // WLK_OriginalInv has that row queued for deletion by its
                                // InvCopBNo and is inserted afresh. A row found in
                                // RegistrationBook is a duplicate, or when overwriting, an update
                                // of WLK_OriginalInv keyed by the RegistrationBook row's
                                // InvCopBNo.
                                if (orgUpRows.Length == 0 && detUpRows.Length == 0)
                                    insertRow.Add(kp.Key, kp.Value);
                                else if (orgUpRows.Length != 0 && detUpRows.Length == 0)
                                {
                                    deleteBgdDrByIDList.Add(orgUpRows[0][@"InvCopBNo"].ToString());
                                    insertRow.Add(kp.Key, kp.Value);
                                }
                                else if (isCon)
                                    duplicateRowCount++;
                                else
                                {
                                    kp.Value.Remove(@"InvCopBNo");
                                    kp.Value.Remove(@"COPBNO");
                                    updateRow.Add(detUpRows[0][@"InvCopBNo"].ToString(), kp.Value);
                                }
                            }

                            #endregion
                            #region 操作数据库
                            if (!importWorker.CancellationPending)
                            {
                                bool success = true;
                                // Deletion runs first and the update only if it succeeded, so old
                                // rows are removed before their replacements are inserted. Either
                                // failure stops the import with the connection message.
                                if (deleteBgdDrByIDList.Count() > 0)
                                {
                                    success = declarationQuery.DelBgdDrByIDList(deleteBgdDrByIDList);
                                }
                                if (success && updateRow.Count > 0)
                                {
                                    success = declarationQuery.Update(updateRow, @"WLK_OriginalInv", @"InvCopBNo");
                                }

                                if (!success)
                                {
                                    errorLog.Append("(read timeout/connection lost)数据库连接丢失,导入失败请重试");
                                    return;
                                }
                                if (insertRow.Count > 0)
                                {
                                    var errorCount = declarationQuery.InsertData(insertRow, @"WLK_OriginalInv");
                                    if (errorCount == 0)
                                    {
                                        errorLog.Append(@"数据插入数据库失败");
                                    }
                                    else
                                    {
                                        // The inserted rows are passed to UpdateBgdFlag only after
                                        // InsertData returns a non-zero result.
                                        declarationQuery.UpdateBgdFlag(insertRow);
                                    }
                                }
                            }
                            #endregion
                            #endregion
                        }
                    }
                }
                else if (!ImportFiles() && errorLog.Length < 1)
                {
                    // Without this message, a failed ImportFiles that logged nothing would leave
                    // errorLog empty, and the completion handler would show the result flyout.
                    errorLog.Append(@"无错误，但是没有导入成功！");
                }
            }
            catch (Exception tryCatchException)
            {
                // Any exception after reading, including from validation or the batch writes, is
                // shown to the user only as a generic insert failure. Writes that completed before
                // it are not undone here, and the exception itself goes to Log.WriteLog with an
                // operation label.
                errorLog.Append(@"数据插入数据库失败");
                Log.WriteLog(tryCatchException, @"<操作:在库核对客账导入(DoWorkImport)><详情:");
            }
        }
        #endregion
    }
}
