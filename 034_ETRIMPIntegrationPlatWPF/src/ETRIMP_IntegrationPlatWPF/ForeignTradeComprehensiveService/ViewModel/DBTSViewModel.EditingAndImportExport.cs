/*
 * Handles adding, editing, deleting, importing and exporting the wtdb_info records shown in
 * DeclarationsCollection. SelectedDC maps each checked record's key to its entity.
 * SelectedCustomsCollection keeps SelectedDC in step with the rows' check boxes. The edit, export
 * and delete paths read SelectedDC first and fall back to SelectItem. Edit dialogs receive the
 * record key through LastKeyValue, which must be set before their Initial call. After a delete,
 * date delete or import that succeeds, the check boxes are cleared, the list is emptied and
 * QueryData reloads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using System.Windows;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using DradaZo;
using ElraDor.Helper;

using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.WPFWindow;
using Entities.WM.WZFEntities;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 选中的记录集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void SelectedCustomsCollection()
        {
            // Exceptions are only logged, so a failure part way leaves SelectedDC partly updated.
            try
            {
                if (DeclarationsCollection.Count > 0)
                {
                    // Keys that are not in DeclarationsCollection are never touched here, so their
                    // SelectedDC entries stay as they were.
                    foreach (Entities.ParentClass c in DeclarationsCollection)
                    {

                        // Rows that are unchecked and not yet tracked are skipped. For example,
                        // checking the row with key "A" adds it, and unchecking it later removes
                        // it.
                        if (c.IsChecked || SelectedDC.Keys.Contains(c.GetKey()))
                        {
                            if (c.IsChecked)
                            {

                                if (SelectedDC.ContainsKey(c.GetKey()))
                                {
                                    // A row that is already tracked is overwritten, so the
                                    // dictionary holds the instance now shown in the list.
                                    SelectedDC[c.GetKey()] = c;
                                }
                                else
                                {
                                    this.SelectedDC.Add(c.GetKey(), c);
                                }
                            }
                            else
                            {
                                this.SelectedDC.Remove(c.GetKey());
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogManager.LogManager.WriteLog(LogFile.Error, ex.Message + "在客户端对DialogViewModel.cs类中SelectItem属性" + ex.StackTrace);

            }


        }
        /// <summary>
        /// 子窗体显示
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)] protected virtual bool? ShowAddView(object parentWindow)
        {
            bool? b = null;
            Entities.ParentClass curItem;
            // The record to use is the first SelectedDC entry, then SelectItem, and null when
            // neither exists.
            if (this.SelectItem == null && this.SelectedDC.Count == 0)
            {
                curItem = null;
            }
            else if (SelectedDC.Any())
            {
                curItem = this.SelectedDC.First().Value;
            }
            else
            {
                curItem = this.SelectItem;
            }
            // Only tab index 2 opens the dialog. Any other index returns null.
            switch (TabControlSelectedIndex.ToString())
            {
                case "2":
                    ModifyOrAddDBTS form = new ModifyOrAddDBTS();
                    form.IsAddIcoVisibility = System.Windows.Visibility.Visible;
                    form.Owner = parentWindow as System.Windows.Window;
                    AddUpdDBTSViewModel aURMViewModel = (AddUpdDBTSViewModel)form.DataContext;
                    if (curItem != null)
                    {
                        // The cast assumes the entity is a wtdb_info. The key is set before
                        // Initial so that Initial can see it.
                        aURMViewModel.LastKeyValue = ((wtdb_info)curItem).wtdb_ID;
                    }
                    aURMViewModel.Initial();
                    aURMViewModel.ThisWin = form;
                    // This replaces the owner set from parentWindow with whichever window is
                    // active, or null if none is.
                    form.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
                    b = form.ShowDialog();
                    // The dialog's own result is overwritten, so this tab returns true however the
                    // dialog was closed.
                    b = true;
                break;

            }
            return b;
        }
        /// <summary>
        /// 弹出窗体
        /// </summary>
        /// <param name="parentWindow"></param>
        [MethodImpl(MethodImplOptions.NoInlining)] protected virtual void DoubleClickOpenChildForm(object parentWindow)
        {
            // A double click opens the same update form with isView set to true.
            OpenUpdateForm(parentWindow, true);
        }

        /// <summary>
        /// 打开修改窗口
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)] protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            Entities.ParentClass curItem;
            // With nothing checked, the method falls back to SelectItem. If that is also null, it
            // shows a prompt and stops.
            if (this.SelectedDC.Count == 0)
            {
                if (this.SelectItem == null)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请先选择一条记录！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                curItem = this.SelectItem;
            }
            else if (SelectedDC.Any())
            {
                // When several records are checked, only the first dictionary entry is opened.
                var current = this.SelectedDC.First();
                curItem = current.Value;
            }
            else
            {
                curItem = null;
            }

            ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.ModifyOrAddDBTS tmpOpertForm = new ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.ModifyOrAddDBTS();
            tmpOpertForm.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(p => p.IsActive);
            var aURMViewModel = (AddUpdDBTSViewModel)tmpOpertForm.DataContext;
            tmpOpertForm.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;
            tmpOpertForm.Visibility = System.Windows.Visibility.Visible;
            // Puts the form into update state, with the add icon collapsed above.
            tmpOpertForm.UpdateAndAdd(ElraDor.ResourceDic.Windows.WinModificationState.Update);

            // LastKeyValue must be set before Initial. IsView is assigned only after Initial has
            // run.
            aURMViewModel.LastKeyValue = ((wtdb_info)curItem).wtdb_ID;
            aURMViewModel.Initial();
            aURMViewModel.ThisWin = tmpOpertForm;
            aURMViewModel.IsView = isView;
            tmpOpertForm.ShowDialog();

        }

        /// <summary>
        /// 子窗体显示
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)] protected bool? ShowUpdateView(object parentWindow, bool isView)
        {

            // Always returns true and opens no window.
            return true;
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private void ExportData(Window ownerWindow)
        {
            try
            {
                // The table is disposed once the modal export dialog closes, so the export has to
                // finish inside ShowDialog.
                using (DataTable dt = new DataTable())
                {
                    foreach (var v in DeclarationColumns)
                    {
                        // Each DeclarationColumns entry becomes one column: its key is the column
                        // name and its value the caption.
                        dt.Columns.Add(new DataColumn { ColumnName = v.Key, Caption = v.Value });
                    }
                    if (SelectedDC == null || SelectedDC.Count == 0)
                    {
                        // With nothing checked, a single placeholder row is added. The indexer
                        // throws unless DeclarationColumns contains an "IsCheck" key.
                        DataRow row = dt.NewRow();
                        row["IsCheck"] = "False";
                        dt.Rows.Add(row);
                    }

                    FTCSDataExport exportWindow = new FTCSDataExport { Owner = ownerWindow };
                    var dataExportViewModel = (DataExportViewModel)exportWindow.DataContext;
                    // Only the checked records, the SelectedDC values, are passed for export,
                    // under the title 委托代办表.
                    dataExportViewModel.WPF_DataExport(new ObservableCollection<Entities.ParentClass>(this.SelectedDC.Values), dt, true, "委托代办表", EntityAttribute);
                    exportWindow.ShowDialog();
                }
            }
            catch (Exception e)
            {
                // Rethrows with the full exception text as the message and the original as the
                // inner exception.
                throw new Exception(e.ToString(), e);
            }
        }
        /// <summary>
        /// 数据删除
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] protected void DeleteData()
        {
            // Builds one SQL batch with a DELETE per key, and every key is quote-escaped by
            // EscapeSqlValue.
            StringBuilder deleteSql = new StringBuilder();
            deleteSql.Append(" DELETE FROM wtdb_info WHERE wtdb_info.wtdb_ID='" + EscapeSqlValue(this.SelectedDC.FirstOrDefault().Value.GetKey()) + "';");
            foreach (KeyValuePair<string, Entities.ParentClass> curPair in this.SelectedDC)
            {
                deleteSql.Append(" DELETE FROM wtdb_info WHERE wtdb_info.wtdb_ID='" + EscapeSqlValue(curPair.Key) + "';");
            }
            // The trailing semicolon is removed and then added back, so the batch ends with
            // exactly one ';'.
            deleteSql.Remove(deleteSql.Length - 1, 1);
            deleteSql.Append(";");

            // The list is reloaded only when the command reports more than zero affected rows.
            if (this._bizLogic.DeleteDatasCommand(deleteSql.ToString()) > 0)
            {
                this.ClearCheckBox();
                this.DeclarationsCollection.Clear();
                QueryData();
            }
        }
        /// <summary>
        /// 按日期执行数据命令并刷新列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] protected void CxDeclaraData(string sqrq)
        {
            StringBuilder sql = new StringBuilder();
            // Deletes every row whose sqrq equals the given string. For example, a'b becomes
            // 'a''b' in the SQL.
            sql.Append(" DELETE FROM wtdb_info WHERE wtdb_info.sqrq='" + EscapeSqlValue(sqrq) + "'");
            if ((_bizLogic.DeleteDatasCommand(sql.ToString()) > 0))
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }
        /// <summary>
        /// 数据导入
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] protected void ImportData(object parentWindow)
        {
            FTCSDataImport win = new FTCSDataImport { Owner = parentWindow as Window };
            DataImportViewModel viewModel = (DataImportViewModel)win.DataContext;
            // The import is set up for the runtime type of AsEntity.
            viewModel.Initial(AsEntity.GetType());
            viewModel.ThisWindow = win;
            bool? dr = win.ShowDialog();
            // Evaluates to true only when the dialog returned true. Both null and false leave the
            // list unchanged.
            if ((dr == null) ? false : Convert.ToBoolean(dr == true))
            {
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }
        /// <summary>
        /// 刷新子窗口数据到列表里面
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void RefreshCollection(Entities.ParentClass dataEntity, string keyValue)
        {
            bool refreshItem = false;
            Entities.ParentClass itemCopy;

            // The tooltip is recomputed only when the access rule is not 不限制.
            if (ETRIMP_Common.GlobalSystemParam.CurrentAccessRulesType != ETRIMP_Common.CommonEnum.XTAccessRulesNumber.不限制)
            {
                int MaxRow = _bizLogic.GetSysParamEntitysMaxNum("5.9.2", "");
                // A value of 5 or more from the parameter lookup shows the tooltip, and anything
                // lower clears it.
                if (MaxRow >= 5)
                {
                    RulesToolTipText = "您目前享有高级用户权限, 可在委托代办业务中提交超出5960条记录。";
                }
                else
                {
                    RulesToolTipText = null;
                }
            }
            dataEntity.GetKey();
            // A null or empty key means a new record. A copy is appended, made current, counted
            // into the totals through GetDataSumCountAdd and NMax, and select-all is cleared.
            if (string.IsNullOrEmpty(keyValue))
            {
                // Adding a copy means the list does not share the instance passed in.
                itemCopy = ETRIMP_Common.CommonFunctions.GetCopyObject<Entities.ParentClass>(dataEntity);
                DeclarationsCollection.Add(itemCopy);
                GetDataSumCountAdd((wtdb_info)itemCopy);
                SelectItem = itemCopy;
                NMax += 1;
                IsAllSelected = false;
                return;
            }
            // Otherwise the item replaced is the first checked record, or SelectItem when nothing
            // is checked. refreshItem decides whether the selection moves to the new entity.
            if (SelectedDC.Any())
            {
                itemCopy = SelectedDC.Values.First();
                if (this.SelectItem == itemCopy)
                {
                    refreshItem = true;
                }
            }
            else
            {
                refreshItem = true;
                itemCopy = SelectItem;
            }
            if (itemCopy != null)
            {
                // Replaces the item at its current index, so the collection keeps its order.
                DeclarationsCollection[DeclarationsCollection.IndexOf(itemCopy)] = dataEntity;
                // The SelectedDC entry is swapped only when keyValue is already tracked.
                if (this.SelectedDC.ContainsKey(keyValue))
                {
                    this.SelectedDC[keyValue] = dataEntity;
                }
                if (refreshItem)
                {
                    SelectItem = dataEntity;
                }
            }
            // Totals are fully recomputed after an edit. The new-record path returned earlier
            // after its incremental update.
            GetDataSumCount();
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, and null
            // passes through unchanged. For example, a'b becomes a''b.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
