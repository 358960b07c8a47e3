/*
 * Keeps a declaration view model's records and column selections in step with the database and the
 * screen. WMNOSort picks a table from EntityName and IsDeclare, reads its rows, and queues
 * sort-value updates in the shared sqlStatements list before running the whole batch.
 * RefreshCollection swaps an edited or new record into DeclarationsCollection, checkedRows and
 * SelectItem. The left-list methods keep ColumnsDecalre check flags and the SelectedDCLeftShow
 * dictionary in agreement, using "ColumnDate_ColumnInt" as the key. GetSelectedDCCollection
 * confirms the checked rows with the user and then starts DeclareSelected on a background task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using DetailEntities;
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 生成商检申报
        /// </summary>
        /// <returns></returns>
        public bool WMNOSort()
        {
            // Any exception from building or running the SQL is shown in the log form, and the
            // method returns false instead of throwing.
            try
            {
                #region 申报号生成
                // SetQuaIDSql is passed the shared sqlStatements list before the sort updates are
                // appended, so whatever it queues runs in the same ExcuteSql batch and ahead of
                // them.
                SetQuaIDSql(sqlStatements);
                string nsql = "SELECT applicationid FROM d_application_counter";
                string initialFlag = "", sql = "";
                #endregion

                // The table is chosen here. For EntityName "d_applications" it is
                // d_published_standards when declaring and l_published_standards otherwise. Any
                // other name gets a "d_" prefix, so "goods" becomes "d_goods".
                if ("d_applications".Equals(EntityName))
                {
                    if (IsDeclare)
                    {
                        initialFlag = "d_published_standards";
                    }
                    else
                    {
                        initialFlag = "l_published_standards";
                    }
                }
                else
                {
                    initialFlag = "d_" + EntityName;
                }
                if (IsDeclare)
                {
                    // String.Contains here is a substring test on the literal, not an equality
                    // check, so any initialFlag that appears inside "d_applications_declarated"
                    // matches.
                    if ("d_applications_declarated".Contains(initialFlag))
                    {
                        // Each branch builds the same select list from
                        // ImportanceCommanCollectionItem's ColumnDate and ColumnInt.
                        sql = string.Format("select {0}, {1} ", ImportanceCommanCollectionItem.ColumnDate, ImportanceCommanCollectionItem.ColumnInt);
                    }
                    else
                    {
                        sql = string.Format("select {0}, {1} ", ImportanceCommanCollectionItem.ColumnDate, ImportanceCommanCollectionItem.ColumnInt);
                    }
                }
                else if ("(t_stand_ids={0}t_stand_idss_declarated||',')".Contains("_" + initialFlag + "_"))
                {
                    sql = string.Format("select {0}, {1} ", ImportanceCommanCollectionItem.ColumnDate, ImportanceCommanCollectionItem.ColumnInt);
                }
                else
                {
                    sql = string.Format("select {0}, {1} ", ImportanceCommanCollectionItem.ColumnDate, ImportanceCommanCollectionItem.ColumnInt);
                }
                DataSet objDS;
                // d_published_standards uses the two-argument overload of ExecuteDataSetPaging.
                // Every other table passes an extra empty string as a third argument.
                if ("d_published_standards".Equals(initialFlag))
                {
                    objDS = BxXF1raFo2.ExecuteDataSetPaging(initialFlag, sql);
                }
                else
                {
                    objDS = BxXF1raFo2.ExecuteDataSetPaging(initialFlag, sql, "");
                }
                // The updates below run only when the query returned at least one row. Otherwise
                // sqlStatements keeps just what was queued earlier.
                if (objDS != null && objDS.Tables.Count > 0 && objDS.Tables[0].Rows.Count > 0)
                {
                    // The first cell of the first row is passed to UpdateApplicationSql together
                    // with the counter query.
                    UpdateApplicationSql(objDS.Tables[0].Rows[0][0].ToString(), nsql);

                    // This string is the starting seed for the sort value. Each row takes the next
                    // value derived from the one before, so the rows receive their values in the
                    // order the query returned them.
                    string processingDate = "processingdate >= to_date('1900-01-01', 'yyyy-mm-dd')";
                    if (initialFlag.Equals("d_published_standards"))
                    {
                        // For d_published_standards the seed starts with ", ".
                        // CommonFunctions.GetNextSortValue is used, and each row gets the same
                        // value written to both that table and d_applications, matched on the
                        // first column's name and value.
                        processingDate = ", " + processingDate;
                        foreach (DataRow dt in objDS.Tables[0].Rows)
                        {
                            processingDate = CommonFunctions.GetNextSortValue(processingDate);
                            sqlStatements.Add(BxXF1raFo2.GetSortUpdateSql(initialFlag, processingDate, objDS.Tables[0].Columns[0].ColumnName, dt[0].ToString()));
                            sqlStatements.Add(BxXF1raFo2.GetSortUpdateSql("d_applications", processingDate, objDS.Tables[0].Columns[0].ColumnName, dt[0].ToString()));
                        }
                    }
                    else
                    {
                        foreach (DataRow dt in objDS.Tables[0].Rows)
                        {
                            // Other tables use BxXF1raFo2.GetNextSortValue and update only the
                            // chosen table.
                            processingDate = BxXF1raFo2.GetNextSortValue(processingDate);
                            sqlStatements.Add(BxXF1raFo2.GetSortUpdateSql(initialFlag, processingDate, objDS.Tables[0].Columns[0].ColumnName, dt[0].ToString()));
                        }
                    }
                }

                // The whole accumulated list goes to ExcuteSql in one call, and the call is
                // skipped when nothing was queued.
                if (sqlStatements.Count > 0)
                {
                    BxXF1raFo2.ExcuteSql(sqlStatements);
                }

                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.ShowLogForm(ex, "批量申报异常！");
                return false;
            }
        }

        /// <summary>
        /// 刷新集合 并重新绑定
        /// </summary>
        /// <param name="dataEntity"></param>
        public void RefreshCollection(Selected dataEntity, string keyValue)
        {
            // An empty keyValue means a new record. A copy of dataEntity is appended and selected,
            // NMax grows by one, and select-all is cleared.
            InitDictionary(dataEntity);
            if (string.IsNullOrEmpty(keyValue))
            {
                Selected first = CommonFunctions.GetCopyObject<Selected>(dataEntity);
                DeclarationsCollection.Add(first);
                SelectItem = first;
                NMax += 1;
                IsAllSelected = false;
            }
            else
            {
                Selected first;
                bool tmp = false;
                if (DetailCollectingViewModel.instance.SelectedDC.Any())
                {
                    // First() throws when checkedRows is empty, so this branch expects at least
                    // one checked row whenever SelectedDC has items. The selection follows the new
                    // entity only if the current selection was that first checked row.
                    first = checkedRows.Values.First();
                    if (SelectItem == first)
                    {
                        tmp = true;
                    }
                }
                else
                {
                    tmp = true;
                    first = SelectItem;
                }

                if (first != null)
                {
                    string firstKey = GetValue(first);
                    // Every row whose GetValue key equals the old record's key is replaced, so
                    // duplicates are all updated.
                    for (int i = 0; i < DeclarationsCollection.Count; i++)
                    {
                        if (GetValue(DeclarationsCollection[i]) == firstKey)
                        {
                            DeclarationsCollection[i] = dataEntity;
                        }
                    }
                    // A row that was checked stays checked after replacement, because the
                    // dictionary entry is swapped and IsChecked is set again.
                    if (checkedRows.ContainsKey(keyValue))
                    {
                        checkedRows[keyValue] = dataEntity;
                        dataEntity.IsChecked = true;
                    }
                    if (tmp)
                    {
                        SelectItem = dataEntity;
                    }
                }
            }
            DetailCollectingViewModel.instance.SetColumnsDecalre(dataEntity, ColumnsDecalre);
        }

        /// <summary>
        /// 左侧列表全选或全不选
        /// </summary>
        /// <param name="bl">点击全选或非，true为点击全选</param>
        public void IfAllSelectMethodLeftShow(bool bl)
        {
            try
            {
                // Waiting on the BeginInvoke operation makes sure the wait indicator is set on the
                // UI thread before the work starts. The 80 ms sleep gives it time to render.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                Thread.Sleep(80);
                // ToList takes a snapshot, so the whole collection can be iterated while flags
                // change.
                ColumnsDecalre.ToList().ForEach(ds =>
                {
                    ds.IsChecked = bl;
                });
                // The dictionary is rebuilt from scratch. Unchecking leaves it empty. Checking
                // adds every column, and a duplicate "ColumnDate_ColumnInt" key makes Add throw,
                // which the catch handles.
                SelectedDCLeftShow.Clear();
                if (bl == true)
                {
                    foreach (var ds in ColumnsDecalre)
                    {
                        SelectedDCLeftShow.Add(ds.ColumnDate + "_" + ds.ColumnInt, ds);
                    }
                }
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
            }
            catch (Exception ex)
            {
                // The wait indicator is also cleared on failure so the UI is not left busy.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                CommonFunctions.WriteLog(ex);
            }
        }

        /// <summary>
        /// 保存查清项目到下方集合  左侧大集合中当某条数据删除，右侧集合也要相应的删除掉，只保存选中了的集合；
        /// </summary>
        public void SelectedDCLeftShowCollection()
        {
            try
            {
                if (ColumnsDecalre.Count > 0)
                {
                    // Each column is handled by one of three outcomes. A key already present and
                    // still checked gets its value refreshed. A key present but unchecked, or with
                    // both fields empty, is removed. An absent checked column is added. For
                    // example, ColumnDate "A" with ColumnInt "" uses key "A_" and is kept, while
                    // two empty fields give "_" and are dropped.
                    foreach (var ds in ColumnsDecalre)
                    {
                        bool IsChecked = false;
                        if (SelectedDCLeftShow.Keys.Contains(ds.ColumnDate + "_" + ds.ColumnInt))
                        {
                            IsChecked = true;
                        }

                        if (IsChecked)
                        {
                            if (ds.IsChecked && (ds.ColumnDate != "" || ds.ColumnInt != ""))
                            {
                                SelectedDCLeftShow[ds.ColumnDate + "_" + ds.ColumnInt] = ds;
                            }
                            else
                            {
                                SelectedDCLeftShow.Remove(ds.ColumnDate + "_" + ds.ColumnInt);
                            }
                        }
                        else if (ds.IsChecked && (ds.ColumnDate != "" || ds.ColumnInt != ""))
                        {
                            SelectedDCLeftShow.Add(ds.ColumnDate + "_" + ds.ColumnInt, ds);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 不合格处理清单集合判断
        /// </summary>
        /// <param name="ColumnTempCollection"></param>
        /// <returns></returns>
        bool IfHaveDSOnlyOneSingleRecord(List<ColumnTemp> ColumnTempCollection)
        {
            bool MarkOfExists = false;
            foreach (var ds in ColumnTempCollection)
            {
                // Null fields become empty strings, and single quotes are doubled for the SQL
                // literal, so a'b becomes a''b. The loop stops at the first pair found in
                // fill2/fill3, and an empty list returns false.
                if (BxXF1raFo2.Get_tab_count("l_published_standards", String.Format("fill2 = '{0}' and fill3 = '{1}' ", (ds.ColumnDate ?? "").Replace("'", "''"), (ds.ColumnInt ?? "").Replace("'", "''"))) > 0)
                {
                    MarkOfExists = true;
                    break;
                }
            }
            return MarkOfExists;
        }

        /// <summary>
        /// 根据左侧列项的选中情况刷新全选状态
        /// </summary>
        private void RefreshIsAllSelectedLeftShow()
        {
            // With an empty ColumnsDecalre neither branch runs, so IsAllSelectedLeftShow keeps its
            // previous value.
            if (ColumnsDecalre.Count(t => !t.IsChecked) == 0 && ColumnsDecalre.Count > 0)
            {
                IsAllSelectedLeftShow = true;
            }
            else if (ColumnsDecalre.Count(t => !t.IsChecked) > 0)
            {
                IsAllSelectedLeftShow = false;
            }
        }

        /// <summary>
        /// 得到已选中集合
        /// </summary>
        private void GetSelectedDCCollection()
        {
            // SelectedCustomsCollection runs before checkedRows is read.
            SelectedCustomsCollection();
            if (checkedRows == null || checkedRows.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请至少选择一条申报数据！", ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // Only the first checked row is passed to CheckSelectedItem, and a false result stops
            // the declaration.
            if (!CheckSelectedItem(checkedRows.Values.First()))
            {
                return;
            }
            // The count is concatenated first, and EntityName then fills {0}; for example, three
            // rows give "您已选择3条数据，" followed by the entity name.
            string message = string.Format("您已选择" + checkedRows.Count.ToString() + "条数据，{0}", DetailCollectingViewModel.instance.EntityName);
            bool? result = ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.Tips, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.YesNo);
            if (result == true)
            {
                WaitImg = true;
                // The task is not awaited, so this method returns at once while DeclareSelected
                // runs off the UI thread with WaitImg already set.
                Task.Factory.StartNew(() => DeclareSelected());
            }
        }
    }
}
