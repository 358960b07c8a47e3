/*
 * Runs an Excel import on a background worker and reports the outcome when it finishes. DoWork
 * reads the workbook and lets JugmentData fill a row dictionary from the first sheet. It then
 * turns those rows into a list of insert, update or delete SQL statements, depending on the
 * selected entity, and executes the whole list in one call unless cancellation is pending.
 * Failures are not thrown but appended to ErrorBuilder, which RunWorkerCompleted reads to choose
 * between showing the error text, opening the Hgdjc flyout, or showing a summary message and
 * closing the dialog. The skip counter opI9DH1HOy is raised in DoWork and read in
 * RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TalviFen;
using System.Windows;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_Common;
using Entities.SC.PIMVerificationEntities;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace DalraRex.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        #region 事件
        /// <summary>
        /// 开始工作
        /// </summary>
        void DataImportViewModel_DoWork(object sender, DoWorkEventArgs e)
        {
            // 查询源数据 

            ExcelHelper excelHelper = new ExcelHelper(ExcelFilePath);
            BizLogic dataBiz = new BizLogic();

            DataSet ds;
            try
            {
                // A failure reading the workbook ends the work here; only the exception message is
                // kept, and RunWorkerCompleted shows it.
                ds = excelHelper.ExcelImport();
            }
            catch (Exception ex)
            {
                ErrorBuilder.Append(ex.Message);
                return;
            }

            try
            {
                Dictionary<string, Dictionary<string, string>> dicRow = new Dictionary<string, Dictionary<string, string>>();
                // Column names of the target table, used below to drop imported fields that have
                // no matching column, so the generated SQL names only real columns.
                List<string> listTableColNames = dataBiz.GetTableColNames(ImportTableName);

                TalviFen.BizXMLLogic BizXMLLogic = new TalviFen.BizXMLLogic();
                entitiesDictionary = BizXMLLogic.LoadEntitiesDictionary(SelectedEntityName, "IsChanged");

                // 获取可自动计算字段的列名
                autoCalculationFields = PIMVerificationViewModel.instance.GetAutoCalculationField(SelectedEntityName);

                // JugmentData fills dicRow from the first sheet; when it returns false no SQL is
                // built and nothing is written to the database.
                if (JugmentData(ds.Tables[0], dicRow))
                {
                    // Kept for the completion summary, which subtracts the skipped rows from it.
                    importedRowCount = dicRow.Count;
                    List<string> sqlList = new List<string>();
                    Dictionary<string, List<string>> dicUpdateBgdHgdjc_no = new Dictionary<string, List<string>>();
                    if (SelectedEntityName == "PIM-进境报关单表体")
                    {
                        // For this entity, CK_YL1 is reset to 'N' on every existing row of the
                        // import table. The statement is queued before the inserts so it runs
                        // first, and every imported row is then inserted without checking for
                        // existing keys.
                        sqlList.Add(string.Format("Update {0} Set CK_YL1 = 'N'  ", ImportTableName));

                        dicRow.ToList().ForEach(keyValuePair =>
                        {
                            sqlList.Add(dataBiz.InsertSql(ImportTableName, keyValuePair.Value));
                        });

                        if (dicUpdateBgdHgdjc_no.Count > 0)
                        {
                            foreach (KeyValuePair<string, List<string>> keyValuePair in dicUpdateBgdHgdjc_no)
                            {
                                StringBuilder sbBgd = new StringBuilder();
                                foreach (string bgd in keyValuePair.Value)
                                {
                                    sbBgd.Append(string.Format("{0},", ToSqlStringLiteral(bgd)));
                                }
                                sqlList.Add(string.Concat(new string[] { "Update PIM_BGD Set HGDJC_NO = ", ToSqlStringLiteral(keyValuePair.Key), " Where BGDH in (", sbBgd.Remove(sbBgd.Length - 1, 1).ToString(), ")" }));
                            }
                        }
                    }
                    else
                    {
                        // Existing rows of the import table whose key is in Ls39hqKrgQ; they are
                        // only joined against in the branch below.
                        DataTable oldDataTable = dataBiz.QueryWhereIn(ImportTableName, ImportTableKeyName, Ls39hqKrgQ);
                        List<DicDataRow> listDataRows;

                        if (SelectedEntityName == "PIM-入库登记")
                        {
                            // Left join of the imported YM value to the existing YM_RK column. An
                            // unmatched imported row gets a DicDataRow with no columns or values
                            // and state Detached; a matched row carries the existing row's
                            // columns, values and state. An imported row matching two existing
                            // rows appears twice in the list.
                            listDataRows = (from d in dicRow.Values
                                            join r in oldDataTable.AsEnumerable() on d["YM"] equals r.Field<string>("YM_RK")
                                            into rows
                                            from row in rows.DefaultIfEmpty()
                                            select row == null
                                                ? new DicDataRow(null, null, null, d, DataRowState.Detached)
                                                : new DicDataRow(null, row.Table.Columns, row.ItemArray, d, row.RowState)).ToList();
                        }
                        else
                        {
                            // Every other entity treats each imported row as new; no existing rows
                            // are looked up for them.
                            listDataRows = dicRow.Values.Select(d => new DicDataRow(null, null, null, d, DataRowState.Detached)).ToList();

                            StringBuilder sb = new StringBuilder(300);
                            // Distinct key values of the imported rows. For example, keys A, A, B
                            // give the text N'A',N'B' once the trailing comma is removed.
                            var group = dicRow.GroupBy(i => i.Value[ImportTableKeyName]);

                            var listGroup = group.Select(g => g.Key).ToList();
                            if (listGroup.Count() > 0)
                            {
                                sb.Clear();
                                foreach (string s in listGroup)
                                {
                                    sb.Append(string.Format("{0},", ToSqlStringLiteral(s)));
                                }

                                sb.Remove(sb.Length - 1, 1);
                            }

                            // With delete-before-import on, one delete for all imported keys is
                            // queued ahead of the inserts, so rows with those keys are replaced
                            // rather than duplicated. sb is empty when no keys were collected, and
                            // then no delete is added.
                            if (IsDataImportDelete && sb.Length > 0)
                            {
                                sqlList.Add($"delete {ImportTableName} where [{ImportTableKeyName}] in ({sb})");
                            }
                        }

                        foreach (var drTemp in listDataRows)
                        {
                            var temp = drTemp.ImData;
                            // Fields without a column in the target table are removed from the row
                            // dictionary itself before it is turned into SQL.
                            List<string> list = temp.Keys.Where(d => !listTableColNames.Contains(d)).ToList();

                            for (int i = 0; i < list.Count; i++)
                            {
                                string listStr = list[i];
                                temp.Remove(listStr);
                            }

                            // Rows whose Temp is null become inserts. The others are updated only
                            // when IsConver is set, and otherwise are counted as skipped
                            // duplicates.
                            if (drTemp.Temp == null)
                            {
                                sqlList.Add(dataBiz.InsertSql(ImportTableName, temp));
                            }
                            else
                            {
                                if (IsConver)
                                {
                                    // The key is copied from the existing row so the update
                                    // targets that row.
                                    temp[ImportTableKeyName] = drTemp.Temp[ImportTableKeyName].ToString();
                                    sqlList.Add(dataBiz.UpdateSql(temp, ImportTableName, ImportTableKeyName));
                                }
                                else
                                {
                                    opI9DH1HOy++;
                                }
                            }
                        }
                    }

                    // Cancellation is checked only once, after all statements are built; when it
                    // is pending, nothing is executed.
                    if (!ImportWorker.CancellationPending)
                    {
                        if (sqlList.Count > 0)
                        {
                            // 执行sql
                            int result = dataBiz.ExecuteNonQueryDataList(sqlList);
                            // A return of zero from executing the list is reported as an import
                            // failure.
                            if (result == 0)
                            {
                                ErrorBuilder.Append("\r\n 导入失败 \r\n");
                            }
                        }
                    }
                    else
                    {
                        ImportWorker.CancelAsync();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged in full but shown to the user only as the generic
                // failure text.
                ErrorBuilder.Append("\r\n 导入失败 \r\n");
                ExceptionHandle.LogError(ex, "导入出现错误：");
            }
        }

        /// <summary>
        /// 工作线程结束
        /// </summary>
        void DataImportViewModel_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When DoWorkStop is set, the flag is reset for the next run and no result is shown.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }

            ProgressBarVisibility = Visibility.Hidden;

            // Errors take priority: the text is shown and the dialog stays open.
            if (ErrorBuilder.Length > 0)
            {
                ErrowText = ErrorBuilder.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }

            if (SelectedEntityName == "PIM-进境报关单表体")
            {
                // For this entity, if the query returns rows, the flyout opens with year set to
                // the previous calendar year (a current year Y gives Y-1). The method then returns
                // without the summary message and without closing the dialog.
                Hgdjc = new ObservableCollection<jltz_info>(Lh495rNdoo.GetAllBgdData<jltz_info>(CommonSqls.GetHgdjcNoFromJltzWithSzchx));

                if (Hgdjc != null && Hgdjc.Count > 0)
                {
                    // 默认会计年度
                    Sb_ym = Lh495rNdoo.GetSystemInfoValue("SB_YM");

                    if (string.IsNullOrEmpty(Sb_ym))
                    {
                        Sb_ym = Lh495rNdoo.GetSystemInfoValue("SB_YM");
                    }

                    year = (DateTime.Now.Year - 1).ToString();
                    FlyJltzIsOpen = true;
                    return;
                }
            }

            // For example, 10 imported rows with 3 skipped give "7行更新完成，3行重复跳过".
            if (opI9DH1HOy > 0)
            {
                ImportDataRowsMsg = $"导入数据更新完成！（{importedRowCount - opI9DH1HOy}行更新完成，{opI9DH1HOy}行重复跳过）";
            }
            else
            {
                ImportDataRowsMsg = $"导入数据更新完成！（{importedRowCount}行更新完成）";
            }

            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
            LowerRightMsgViewModel viewModel = (LowerRightMsgViewModel)winLowerRightMsg.DataContext;
            viewModel.Title = "提示";
            viewModel.BtnOkText = "确定";
            viewModel.Countdown = ImportDataRowsMsg;
            viewModel.IsShowBtnCancelWhenCountdownOver = false;
            winLowerRightMsg.Show();

            // Setting DialogResult closes the import window once the message window is shown.
            ThisWindow.DialogResult = true;
        }

        #endregion

        /// <summary>
        /// 将值转为 SQL 字符串字面量
        /// </summary>
        private static string ToSqlStringLiteral(string value)
        {
            // Wraps the value as an N-prefixed string literal with each quote doubled: O'Brien
            // gives N'O''Brien', and null gives N''.
            return "N'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// 数据类型是否属于指定的类型
        /// </summary>
        private bool IsContainsEntity(string tableName, string entityName)
        {
            // entityNames is a shared list rebuilt on every call, so the check always uses exactly
            // these four names; tableName does not affect the result.
            entityNames.Clear();
            entityNames.Add("PIM-海关编码表");
            entityNames.Add("PIM-核注清单备案表头");
            entityNames.Add("PIM-核注清单表头");
            entityNames.Add("PIM-进境报关单表头");

            return entityNames.Contains(entityName);
        }
    }
}
