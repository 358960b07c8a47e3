/*
 * Builds the result grid's columns, keeps row check marks in sync with a selection dictionary, and
 * opens edit, delete and export actions on that selection. Each row carries an ischecked flag;
 * SelectedCustomsCollection copies checked rows into SelectedDC, keyed by the string form of each
 * row's "Id" property, and drops unchecked ones. ShowUpdateView, DeleteData and CommonExport then
 * read SelectedDC, and CommonExport refreshes it first. CheckAll derives IsAllSelected from the
 * row flags, and ClearCheckBox resets both. Which dialog or export setup is used depends on
 * SelectTag matching one of several resource strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using SeldaLix;
using Entities;
using System.Collections.ObjectModel;
using WelveLio;
using LannoRel;
using LannoRel.ViewModel;
using ETRIMP_BusinessLogic;
using System.Collections;
using MahApps.Metro.Controls;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 开票通知查询
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        /// <summary>
        /// 生成查询结果表格列
        /// </summary>
        void SelectTableName()
        {
            DataGridColumn column;
            DataGridTextColumn textColumn;

            // Clearing first lets the method run again without duplicating columns, and
            // InitDeclarationColumns refills DeclarationColumns before the loop reads it.
            GridColumnsCollection.Clear();
            InitDeclarationColumns();

            foreach (var NamePair in DeclarationColumns)
            {
                textColumn = new DataGridTextColumn();
                textColumn.Header = NamePair.Value;
                // Each entry's key is the binding path and its value is the header text, so every
                // column is read-only and bound by property name.
                textColumn.Binding = new Binding(NamePair.Key);
                textColumn.IsReadOnly = true;
                column = textColumn;

                // The test is on the header text, not the key: a column whose header equals either
                // of the two resource strings gets its StringFormat from a third resource string.
                if (column.Header.ToString() == StringResourceHelper.Get(702)
                    || column.Header.ToString() == StringResourceHelper.Get(710))
                {
                    textColumn.Binding.StringFormat = StringResourceHelper.Get(718);
                }

                GridColumnsCollection.Add(column);
            }
        }

        /// <summary>
        /// 清空已选标记
        /// </summary>
        public void ClearCheckBox()
        {
            // Only the flag and the dictionary are reset; the rows' ischecked flags are left as
            // they are, and a new dictionary replaces the old one.
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 检查全选
        /// </summary>
        void CheckAll()
        {
            // IsAllSelected becomes true only when no row is unchecked and at least one row
            // exists, and false when any row is unchecked. With 3 rows all checked it is true;
            // with 2 of 3 checked it is false; with 0 rows neither branch sets it, so it keeps its
            // old value.
            if (DeclarationsCollection.Count(_ => !_.ischecked) == 0)
            {
                if (DeclarationsCollection.Count > 0)
                {
                    IsAllSelected = true;
                    return;
                }
            }
            if (DeclarationsCollection.Count(_ => !_.ischecked) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 全选事件判断
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, and Invoke
            // runs the delegate synchronously before returning.
            Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
            {
                if (DeclarationsCollection != null)
                {
                    foreach (ParentClass item in DeclarationsCollection)
                        item.ischecked = bl;
                }

                // Recomputing afterwards keeps the header check box consistent, so setting true on
                // an empty grid does not leave IsAllSelected true.
                CheckAll();
            }));

        }

        /// <summary>
        /// 获取选中项列表
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                //获取选择的报关单
                if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
                {
                    // Only rows in the current collection are visited, so entries for ids not
                    // shown now stay in SelectedDC until ClearCheckBox replaces it.
                    foreach (var item in DeclarationsCollection)
                    {
                        if (item.ischecked)
                        {

                            // A checked row is added, or its entry is overwritten with the current
                            // row instance when the id is already present; an unchecked row's id
                            // is removed if present.
                            if (!SelectedDC.Keys.Contains(item.GetPropertyValue("Id").ToString()))
                            {
                                SelectedDC.Add(item.GetPropertyValue("Id").ToString(), item);
                            }
                            else
                            {
                                SelectedDC[item.GetPropertyValue("Id").ToString()] = item;
                            }
                        }
                        else
                        {
                            if (SelectedDC.Keys.Contains(item.GetPropertyValue("Id").ToString()))
                            {
                                SelectedDC.Remove(item.GetPropertyValue("Id").ToString());
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the sync is shown as an error message and not rethrown, so
                // SelectedDC may be left partly updated.
                ModifyOrAddInvoiceNotificationInfoVM.ShowErrorMsg(ex, StringResourceHelper.Get(6332));
            }
        }
        #region 选中改变事件
        /// <summary>
        /// 选中改变事件
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // A new command is created on every get, and each invocation only recomputes
                // IsAllSelected from the row flags.
                return new RelayCommand<ExCommandParameter>(obj =>
                {

                    //全选个数是不是和当前报关单个数一样
                    CheckAll();
                });
            }
        }

        #endregion

        #region 改
        /// <summary>
        /// 双击打开明细
        /// </summary>
        /// <param name="parentWindow"></param>        
        protected void DoubleClickOpenChildForm(Object parentWindow)
        {
            // A double-click always opens the detail in view mode.
            OpenUpdateForm(parentWindow, true);
        }

        /// <summary>
        /// 打开编辑界面
        /// </summary>
        /// <param name="parentWindow">主窗口</param>
        /// <param name="isView">是否只读</param>
        protected void OpenUpdateForm(Object parentWindow, bool isView)
        {
            // Either a current row or at least one checked row is needed; otherwise an information
            // message is shown and nothing opens. A dialog then opens only when AsEntity is set.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, StringResourceHelper.Get(6340), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            if (AsEntity != null)
                ShowUpdateView(parentWindow, isView);
        }

        /// <summary>
        /// 打开编辑界面
        /// </summary>
        /// <param name="parentWindow">父窗口</param>
        /// <param name="isView">是否只读</param>
        /// <returns></returns>
        protected bool? ShowUpdateView(Object parentWindow, bool isView)
        {
            // Checked rows take precedence over the current row: the first entry enumerated from
            // SelectedDC is used, and SelectItem only when nothing is checked.
            Entities.ParentClass selectedEntity = null;
            if (SelectedDC.Count > 0)
            {
                var item = SelectedDC.First();
                selectedEntity = item.Value;
            }
            else
                selectedEntity = SelectItem;

            #region 供货商
            // Each branch casts selectedEntity to a specific entity type, so the chosen row must
            // be of that type or the cast throws InvalidCastException.
            if (SelectTag.ToString() == StringResourceHelper.Get(5936))
            {
                WPF_ModifyOrAddSupplier ModifyWindow = new WPF_ModifyOrAddSupplier();
                #region 设计模式、风险模式
                ModifyWindow.IsAddIcoVisibility = Visibility.Collapsed;
                ModifyWindow.IsMotifyIcoVisibility = Visibility.Visible;
                ModifyWindow.WinState = WinModificationState.Add;
                #endregion
                ModifyWindow.Owner = parentWindow as Window;
                ModifyOrAddSupplierViewModel ModifyVM = (ModifyOrAddSupplierViewModel)ModifyWindow.DataContext;
                // The supplier is passed by its id, and the dialog's view model loads it in
                // Initial.
                ModifyVM.KeyValue = ((Entities.WM.RiskControlEntities.ghs)selectedEntity).ghs_id;
                ModifyVM.Initial();
                ModifyVM.IsView = isView;
                ModifyVM.ThisWin = ModifyWindow;
                ModifyWindow.ShowDialog();
            }
            #endregion

            #region 开票请求
            else if (SelectTag.ToString() == StringResourceHelper.Get(5874)
                || SelectTag.ToString() == StringResourceHelper.Get(5892))
            {
                /// 编辑界面
                WPF_ModifyOrAddInvoiceNotificationInfo ModifyWindow = new WPF_ModifyOrAddInvoiceNotificationInfo();
                #region 设计模式、风险模式
                ModifyWindow.IsAddIcoVisibility = Visibility.Collapsed;
                ModifyWindow.IsMotifyIcoVisibility = Visibility.Visible;
                ModifyWindow.WinState = WinModificationState.Add;
                #endregion
                ModifyWindow.Owner = parentWindow as Window;
                ModifyOrAddInvoiceNotificationInfoVM ModifyVM =
                    (ModifyOrAddInvoiceNotificationInfoVM)ModifyWindow.DataContext;
                ModifyVM.IsHaveSubItem = false;
                // Here the selected notification entity itself is handed to the dialog, with no
                // reload.
                ModifyVM.DataEntity = (Entities.WM.RiskControlEntities.kp_tzd)selectedEntity;
                ModifyVM.IsKptzscx = true;
                ModifyVM.Initial();
                ModifyVM.ThisWin = ModifyWindow;
                ModifyWindow.ShowDialog();
            }
            #endregion

            #region 开票汇总
            else if (SelectTag.ToString() == StringResourceHelper.Get(5914))
            {
                /// 编辑界面
                WPF_ModifyOrAddInvoiceNotificationInfo ModifyWindow = new WPF_ModifyOrAddInvoiceNotificationInfo();
                #region 设计模式、风险模式
                ModifyWindow.IsAddIcoVisibility = Visibility.Collapsed;
                ModifyWindow.IsMotifyIcoVisibility = Visibility.Visible;
                ModifyWindow.WinState = WinModificationState.Add;
                #endregion
                ModifyWindow.Owner = parentWindow as Window;
                ModifyOrAddInvoiceNotificationInfoVM ModifyVM =
                    (ModifyOrAddInvoiceNotificationInfoVM)ModifyWindow.DataContext;
                ModifyVM.IsHaveSubItem = false;
                // A summary row is resolved to its notification by querying with its kp_tzd_id,
                // with quotes escaped. If the query returns nothing, DataEntity is not set and the
                // dialog still opens.
                var results = _bizDataLogic.QueryData<Entities.WM.RiskControlEntities.kp_tzd>("", StringResourceHelper.Get(26292) + EscapeSqlValue(((Entities.WM.RiskControlEntities.kp_hzd)selectedEntity).kp_tzd_id) + StringResourceHelper.Get(2096));
                if (results != null && results.Count > 0)
                {
                    ModifyVM.DataEntity = results[0];
                }
                ModifyVM.Initial();
                ModifyVM.ThisWin = ModifyWindow;
                ModifyWindow.ShowDialog();
            }
            #endregion

            // True is returned in every case, whatever the dialog result, and when no tag matches
            // no dialog opens at all.
            return true;
        }
        #endregion

        #region 删
        /// <summary>
        /// 删除数据
        /// </summary>
        protected void DeleteData()
        {
            // SelectedDC must be non-empty: the first entry's Value is dereferenced, and on an
            // empty dictionary FirstOrDefault yields a pair whose Value is null.
            StringBuilder deleteSQL = new StringBuilder();
            deleteSQL.Append(string.Concat(new string[]
            {
                StringResourceHelper.Get(6366),
                AsEntity.GetType().Name,
                StringResourceHelper.Get(6402),
                SelectedDC.FirstOrDefault().Value.ToString(),
                StringResourceHelper.Get(6420)
            }));
            foreach (KeyValuePair<string, Entities.ParentClass> item in SelectedDC)
            {
                // Each key is escaped and placed between two resource strings, so keys "a" and "b"
                // append two such fragments in enumeration order.
                deleteSQL.Append(string.Concat(StringResourceHelper.Get(2096), EscapeSqlValue(item.Key), StringResourceHelper.Get(6434)));//保留ID
            }
            // Dropping the last character removes the separator left after the final key before
            // the closing resource string is appended. All selected rows go in one statement.
            deleteSQL.Remove(deleteSQL.Length - 1, 1);
            deleteSQL.Append(StringResourceHelper.Get(6442));
            _bizDataLogic.CommonUpdate(deleteSQL.ToString());
        }

        /// <summary>
        /// SQL 字符串值转义
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Doubling single quotes keeps a value from ending a quoted SQL literal; for example
            // a'b becomes a''b.
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion

        #region 导出

        /// <summary>
        /// 导出选中数据
        /// </summary>
        /// <param name="thisWindow"></param>
        protected void CommonExport(object thisWindow)
        {
            // The selection is refreshed from the row flags first, so the export title and data
            // match the current check marks.
            SelectedCustomsCollection();

            Dictionary<string, string> XmlDic_XMLS = new Dictionary<string, string>();
            if (EntityAttribute != null)
            {
                //子表属性字段
                IEnumerable<Dictionary<string, string>> subTables = EntityAttribute.Values.Where(_ => _.Keys.Any(d => d == StringResourceHelper.Get(4748)));
                using (IEnumerator<Dictionary<string, string>> Xmls = subTables.Where(_ => _.Values.Any(d => d == StringResourceHelper.Get(5002))).GetEnumerator())
                {
                    while (Xmls.MoveNext())
                    {
                        Dictionary<string, string> xml = Xmls.Current;
                        XmlDic_XMLS.Add(xml[StringResourceHelper.Get(652)].ToString(), xml[StringResourceHelper.Get(664)].ToString());
                    }
                }
            }

            WPF_Export wpfDataExport = new WPF_Export();
            wpfDataExport.Owner = thisWindow as Window;

            DataTable selectTable = new DataTable();

            //添加选择的dataGrid相应列的数据
            foreach (KeyValuePair<string, string> name in DeclarationColumns)
            {
                // Three column keys are left out of the export table. The other columns are copied
                // with their header text as Caption, and no rows are filled here.
                if (name.Key == StringResourceHelper.Get(6450)
                    || name.Key == StringResourceHelper.Get(6468)
                    || name.Key == StringResourceHelper.Get(6486))
                    continue;
                selectTable.Columns.Add(new DataColumn(name.Key) { Caption = name.Value });
            }

            //供货商
            if (SelectTag.ToString() == StringResourceHelper.Get(5936))
            {
                ExportViewModel exportVM = (ExportViewModel)wpfDataExport.DataContext;
                exportVM.CurrentEntityType = TheCurrentEntityType.供货商信息;
                exportVM.GhsCollection = new ObservableCollection<ParentClass>(SelectedDC.Values.ToList());
                // The title is formatted with the number of selected entries, such as 3 when three
                // rows are checked.
                exportVM.Title = string.Format(StringResourceHelper.Get(6504), SelectedDC.Count);
                exportVM.exportDataTable = selectTable;
                exportVM.CurrentWindow = wpfDataExport;
                exportVM.EntityXml = EntityAttribute;
            }
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// AddColumn
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="keyName"></param>
        /// <param name="caption"></param>
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null)
        {
            // Without an explicit caption, the caption is read from EntityAttribute for keyName
            // under a resource key; a keyName missing from EntityAttribute throws
            // KeyNotFoundException.
            if (caption == null)
            {
                caption = EntityAttribute[keyName][StringResourceHelper.Get(664)];
            }

            dt.Columns.Add(new DataColumn(keyName) { Caption = caption });
        }

        protected void DataExport(WPF_Export wpfDataExport, DataTable selectTable)
        {
        }

        #endregion
    }
}
