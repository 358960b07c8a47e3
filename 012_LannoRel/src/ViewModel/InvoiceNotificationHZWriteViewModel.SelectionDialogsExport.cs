/*
 * Turns a column map into read-only grid columns and tracks which rows of DeclarationsCollection
 * are checked, opens an edit dialog for one chosen row, builds a SQL DELETE over the chosen codes,
 * and prepares an export window. The shared state is SelectedDC, a dictionary keyed by each row's
 * Code value read through reflection. SelectedCustomsCollection merges the current checkbox states
 * into SelectedDC, and CommonExport calls it first so the export sees the latest checks.
 * ShowUpdateView and DeleteData read SelectedDC as it stands. ClearCheckBox and ClearhzdCheckBox
 * reset the selection state by replacing their dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using Entities;
using SeldaLix;
using ElraDor.WPFWindow;
using DataModel = Entities.WM.RiskControlEntities;
using System.Data;
using System.Windows.Input;
using CylaVio;
using System.Windows.Data;
using ElraDor.ResourceDic.Windows;
using Entities.WM.RiskControlEntities;
using WelveLio;
using System.Reflection;
using Microsoft.Reporting.WinForms;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 供货商发票
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        /// <summary>
        /// Every assignment raises the change notification, even when the same collection is
        /// assigned again.
        /// </summary>
        public ObservableCollection<kp_tzd_glxx> DeclarationsCollectionBgd
        {
            get { return _declarationsCollectionBgd; }
            set
            {
                _declarationsCollectionBgd = value;
                this.RaisePropertyChanged("DeclarationsCollectionBgd");
            }
        }

        /// <summary>
        /// Select-all flag for the summary-list selection; ClearhzdCheckBox sets it back to false
        /// together with SelectedhzdDC.
        /// </summary>
        public bool IshzdAllSelected
        {
            get { return _ishzdAllSelected; }
            set
            {
                _ishzdAllSelected = value;
                this.RaisePropertyChanged("IshzdAllSelected");
            }
        }
        #region 设置列显示内容
        /// <summary>
        ///设置列显示字段
        /// </summary>
        private void SetGridColumns()
        {

            DataGridTextColumn dataGridTextColumn;
            DataGridColumn column = null;
            // The collection is emptied before rebuilding, so calling this method again does not
            // stack duplicate columns.
            GridColumnsCollection.Clear();
            InitDeclarationColumns();

            foreach (KeyValuePair<string, string> train in DeclarationColumns)
            {
                // Each map entry gives the binding path as its key and the header text as its
                // value.
                dataGridTextColumn = new DataGridTextColumn();
                ((DataGridTextColumn)dataGridTextColumn).Binding = new Binding(train.Key);


                dataGridTextColumn.Header = train.Value;
                dataGridTextColumn.IsReadOnly = true;
                column = dataGridTextColumn;
                // The test reads the header, which is the map value, not the binding key, so
                // "0.00" applies only when the display text is exactly JSJE or SE; a bound 12.5
                // then shows as 12.50.
                if (column.Header.ToString() == "JSJE" || column.Header.ToString() == "SE")
                {
                    ((DataGridTextColumn)column).Binding.StringFormat = "0.00";
                }
                GridColumnsCollection.Add(column);

            }

        }
        #endregion

        #region 选择事件处理方法
        #region 更新最底层列表勾选状态到全选
        /// <summary>
        /// 根据列表勾选状态更新全选状态
        /// </summary>
        private void UpdateAllSelectedState()
        {
            // An all-checked, non-empty list sets true and any unchecked row sets false; an empty
            // list matches neither branch, so IsAllSelected keeps its previous value.
            if (DeclarationsCollection.Count(t => !t.IsSelected) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (DeclarationsCollection.Count(t => !t.IsSelected) > 0)
            {
                IsAllSelected = false;
            }
        }
        #endregion

        #region 设置所有列表数据勾选或非勾选状态
        /// <summary>
        /// 设置所有列表数据勾选或非勾选状态
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            #region 选中或取消选中所有数据
            // The loop runs through the dispatcher helper, and the value is set by reflection on
            // each row's runtime type. Every row therefore needs a public writable bool
            // IsSelected; otherwise GetProperty yields null and the call throws.
            CommonClass.DispatcherInvoke(() =>
            {
                foreach (ParentClass train in DeclarationsCollection)
                {
                    train.GetType().GetProperty("IsSelected").SetValue(train, bl, null);
                }
            });
            #endregion
        }
        #endregion

        #region 双击行事件处理方法
        /// <summary>
        /// The getter builds a new command on each read. The command stores the grid's CurrentItem
        /// in AsEntity, and a current item that is not a ParentClass leaves AsEntity null, so
        /// OpenUpdateForm then does nothing.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            { return new RelayCommand<ExCommandParameter>(model => { AsEntity = ((System.Windows.Controls.DataGrid)model.Sender).CurrentItem as ParentClass; }); }
        }
        #endregion

        #region 选择列表项集合
        /// <summary>
        /// 选择列表项集合
        /// </summary>
        /// <returns></returns>
        /// 
        public void SelectedCustomsCollection()
        {
            // The merge rules are these. A row whose Code is already a key is overwritten with the
            // current object if checked, or removed if unchecked. A new key is added only for a
            // checked row. Keys for rows absent from DeclarationsCollection are left in place, so
            // selections persist across reloads.
            bool itemIsSelect = false;
            try
            {
                /*对原始数据进行遍历*/
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (var item in DeclarationsCollection)
                    {
                        itemIsSelect = false;
                        // Code is read through reflection and ToString, so a missing property or a
                        // null Code throws and ends up in the catch below.
                        if (SelectedDC.Keys.Contains(item.GetType().GetProperty("Code").GetValue(item, null).ToString()))
                        {
                            itemIsSelect = true;
                        }
                        if (itemIsSelect)
                        {
                            if (item.IsSelected)
                            {
                                SelectedDC[item.GetType().GetProperty("Code").GetValue(item, null).ToString()] = item;
                            }
                            else
                            {
                                //将ParentClass所在位置信息取消
                                SelectedDC.Remove(item.GetType().GetProperty("Code").GetValue(item, null).ToString());
                            }
                            continue;
                        }
                        if (item.IsSelected == false)
                        {
                            continue;
                        }
                        // Add cannot hit a duplicate here, because existing keys were handled
                        // above; a second checked row with the same Code takes the update branch
                        // instead.
                        SelectedDC.Add(item.GetType().GetProperty("Code").GetValue(item, null).ToString(), item);

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and stops the loop, and the rows handled before it keep
                // their updated entries.
                ex.LS(DeclarationOperationType.Error.GetDescription().ToString() + "查询原始数据时发送错误");
            }
        }
        #endregion


        #region 清除勾选状态
        /// <summary>
        /// 清除勾选状态
        /// </summary>
        /// <returns></returns>
        /// 
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A fresh dictionary replaces the old one. The rows' own IsSelected flags are not
            // touched here.
            SelectedDC = new Dictionary<string, ParentClass>();
        }

        /// <summary>
        /// 清除汇总单勾选状态
        /// </summary>
        public void ClearhzdCheckBox()
        {
            IshzdAllSelected = false;
            SelectedhzdDC = new Dictionary<string, ParentClass>();
        }
        #endregion

        #region 双击事件-打开修改界面
        /// <summary>
        /// 双击打开数据修改窗口
        /// </summary>
        protected void DoubleClickOpenChildForm(object parentWindow)
        {
            // Double-click always passes true for isView.
            OpenUpdateForm(parentWindow, true);
        }
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            // The warning appears only when there is neither a selected item nor a checked entry.
            // Otherwise the dialog opens only if AsEntity is set, though the entity shown comes
            // from SelectedDC or SelectItem, not from AsEntity.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请至少选择一行在进行此操作");
            }
            else if (AsEntity != null)
            {
                ShowUpdateView(parentWindow, isView);
            }
        }

        #region 显示全窗口
        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="parentWindow">父窗口调用弹出窗口</param>
        /// <param name="isView"></param>
        /// <returns></returns>
        protected bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass _parentWindow = null;
            if (SelectedDC.Count > 0)
            {
                // Checked entries take priority over SelectItem, and only the first entry in the
                // dictionary's enumeration is edited.
                var temp = SelectedDC.First();
                _parentWindow = temp.Value;
            }
            else
            {
                _parentWindow = SelectItem;
            }
            // A null SelectTag throws here. Only "Kdtz" and "Syjg" open a window; for any other
            // tag nothing is shown, but true is still returned.
            string Cw = SelectTag.ToString();
            if (Cw == "Kdtz" || Cw == "Syjg")
            {
                WPF_ModifyOrAddInvoiceNotificationInfo _win = new WPF_ModifyOrAddInvoiceNotificationInfo();
                _win.IsAddIcoVisibility = Visibility.Collapsed;
                _win.IsMotifyIcoVisibility = Visibility.Visible;
               
                _win.WinState = WinModificationState.Modify;
                _win.Owner = parentWindow as Window;
               
                var _viewModel = (ModifyOrAddInvoiceNotificationInfoVM)_win.DataContext;
                _viewModel.IsHaveSubItem = false;
                // The entity must be a kp_tzd at run time, or this cast throws
                // InvalidCastException.
                _viewModel.DataEntity = (DataModel.kp_tzd)_parentWindow;
                _viewModel.IsKptzscx = true;
                // Initial runs after DataEntity and the flags are set, so it sees them.
                _viewModel.Initial();
                _viewModel.ThisWin = _win;

                // ShowDialog blocks until the window closes, and its result is ignored.
                _win.ShowDialog();
            }

            return true;
        }
        #endregion

        #endregion

        #endregion

        #region  删除单位
        /// <summary>
        /// 删除数据
        /// </summary>
        protected void DeleteData()
        {
            StringBuilder _ids = new StringBuilder();
            // The table name is taken from the runtime type name of AsEntity, and the column name
            // is Code, the property the SelectedDC keys are read from.
            _ids.Append("DELETE FROM " + AsEntity.GetType().Name + " WHERE Code IN (");

            #region 获取选中项ID集合
            foreach (KeyValuePair<string, ParentClass> train in SelectedDC)
            {
                // Each key is quoted with its single quotes doubled, so O'Neil becomes 'O''Neil'.
                _ids.Append("'" + train.Key.Replace("'", "''") + "',");
            }
            // This drops the trailing comma, so keys A and B give IN ('A','B'). SelectedDC must
            // hold at least one key; with none, the character removed is the opening parenthesis.
            _ids.Remove(_ids.Length - 1, 1);
            #endregion

            _ids.Append(")");
            _bizDataLogic.DeleteByNcc(_ids.ToString());
        }
        #endregion


        #region 导出处理部分

        #region 导出数据处理
        /// <summary>
        /// 数据导出-获取配置文件中导出字段集合
        /// </summary>
        protected void CommonExport(object thisWindow)
        {
            // Refreshes SelectedDC from the current checkboxes before the export reads
            // SelectedDC.Values.
            SelectedCustomsCollection();
            Dictionary<string, string> SelectDic = new Dictionary<string, string>();
            if (EntityAttribute != null)
            {
                // Only attribute maps that hold both Name and DisplayName are taken, and a
                // repeated Name makes Add throw.
                foreach (Dictionary<string, string> item in EntityAttribute.Values.Where(t => t.ContainsKey("Name")).Where(t => t.ContainsKey("DisplayName")))
                {
                    SelectDic.Add(item["Name"].ToString(), item["DisplayName"].ToString());
                }
            }

            WPF_Export wpfDataExport = new WPF_Export();
            wpfDataExport.Owner = thisWindow as Window;
            DataTable selectTable = new DataTable();
            foreach (KeyValuePair<string, string> train in DeclarationColumns)
            {
                // Selection-flag columns are left out of the export table.
                if (train.Key == "IsSelected" || train.Key == "IsSelect" || train.Key == "Selected_Null")
                {
                    continue;
                }
                DataColumn column = new DataColumn();
                column.ColumnName = train.Key;
                column.Caption = train.Value;
                selectTable.Columns.Add(column);
            }

            // The export view model is filled only for this tag; for any other tag the export
            // window opens without data.
            if (SelectTag.ToString() == "BULENTITytzd")
            {
                ExportViewModel _viewModel = (ExportViewModel)wpfDataExport.DataContext;
                _viewModel.TheCurrentEntityType = LannoRel.ViewModel.TheCurrentEntityType.供货商信息;
                // The selected values are copied into a new collection. With three selected the
                // title reads 已选择3条数据.
                _viewModel.GhsCollection = new ObservableCollection<ParentClass>(SelectedDC.Values.ToList());
                _viewModel.Title = string.Format("已选择{0}条数据", SelectedDC.Count);
                _viewModel.exportDataTable = selectTable;
                _viewModel.CurrentWindow = wpfDataExport;
                _viewModel.EntityXml = EntityAttribute;
            }
            wpfDataExport.ShowDialog();
        }
        #endregion

        #region 导出数据
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        protected void AddVisibleColumn(DataTable dt, string keyName, string caption = null)
        {
            #region 获取标题名称
            // Only a null caption triggers the lookup, so an empty caption is kept as it is. A
            // keyName missing from EntityAttribute, or an entry without DisplayName, throws
            // KeyNotFoundException.
            if (caption == null)
            {
                caption = EntityAttribute[keyName]["DisplayName"];
            }
            #endregion
            DataColumn kpnbbm = new DataColumn();
            kpnbbm.ColumnName = keyName;
            kpnbbm.Caption = caption;
            dt.Columns.Add(kpnbbm);
        }
        #endregion

        #region 数据导出
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="wpfDataExport">导出窗体</param>
        protected void DataExport(WPF_Export wpfDataExport, DataTable selectTable)
        {
        }
        #endregion
    }


    #endregion
}
