/*
 * Drives the selection, column layout and dialog side of a query page whose grid rows are
 * ParentClass entities. Checked rows are merged into the SelectedDC dictionary, keyed by each
 * entity's key property value, and that dictionary feeds the edit dialogs and the bulk delete. The
 * grid's columns are rebuilt from DeclarationColumns whenever the query configuration is loaded
 * for the current AsEntity type. Opening a detail window picks one entity, either the first
 * selected entry or SelectItem, and shows a modal window chosen by SelectTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using Entities;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// 查询页面列表获得方法集
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        #region Methods

        /// <summary>
        /// 清除每个ListItem单击click事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        /// <param name="listBoxItemClickWPF"></param>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                Button bt = (Button)sender;
                // Removes the clicked filter item, then hides the empty-filter area once no items
                // remain and shows it otherwise.
                ListBoxItems.Remove(listBoxItemClickWPF);
                if (ListBoxItems.Count <= 0)
                {
                    EmptyFilterVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    EmptyFilterVisibility =System.Windows.Visibility.Visible;

                }

                //清空选中
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                MessageBoxWPF.Show("清除Item的click事件-发生错误!", ex);
            }

        }


        /// <summary>
        /// 加载查询核查单配置表中的数据
        /// </summary>
        private void LoadQueryConfigFrom()
        {
            try
            {
                // With no AsEntity there is no type name to load a configuration for, so the
                // selection and the columns are left as they are.
                if (AsEntity != null)
                {
                    ClearCheckBox();
                    // The configuration overload is keyed by the entity's full type name, and
                    // SetColumValue then rebuilds the grid from the DeclarationColumns it
                    // produces.
                    LoadQueryConfigFrom(AsEntity.GetType().ToString());
                    SetColumValue();
                }
            }
            catch (Exception ex)
            {
                MessageBoxWPF.Show("", ex);
            }
        }

        /// <summary>
        /// 主单子单动态生成表头
        /// </summary>
        private void SetColumValue()
        {
            // Fixed columns are added first, so every configured column appears after them, in the
            // enumeration order of DeclarationColumns.
            GridColumnsCollection.Clear();
            InitFixedColumns();
            foreach (var list in DeclarationColumns)
            {
                DataGridTextColumn dataGridTextColumn = new DataGridTextColumn();
                // Each entry's Key is the binding path on the row entity and its Value is the
                // header text; every generated column is read-only.
                dataGridTextColumn.Binding = new Binding(list.Key);
                dataGridTextColumn.IsReadOnly = true;
                DataGridColumn column = dataGridTextColumn;
                column.Header = list.Value;

                // Only columns whose header contains either of these two texts get their clipboard
                // binding's StringFormat replaced; all others keep the default.
                if (column.Header.ToString().Contains("担保") || column.Header.ToString().Contains("序号"))
                {
                    column.ClipboardContentBinding.StringFormat = "";
                }
               
                GridColumnsCollection.Add(column);
            }
        }


        /// <summary>
        /// 清空复选框默认选中
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary is assigned rather than clearing the old one, so any code still
            // holding the previous instance keeps its old entries.
            SelectedDC = new Dictionary<string, Entities.ParentClass>();
        }





        /// <summary>
        /// 全选和非全选
        /// </summary>
        private void SwitchIfSelectAll()
        {
            // IsAllSelected becomes true only when the list is non-empty and no row is unchecked.
            // For example, three checked rows give true, and one unchecked row gives false.
            if (DeclarationsCollection.Where(m => (m as ParentClass).IsSelected == false).Count() == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
                return;
            }

            // With an empty collection neither branch applies, so IsAllSelected keeps its previous
            // value.
            if (DeclarationsCollection.Where(m => (m as ParentClass).IsSelected == false).Count() > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 全选子项方法
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            // Invoke runs the loop synchronously on the application's dispatcher thread, so a
            // caller on another thread waits until every row has been set.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                foreach (var dc in DeclarationsCollection)
                {
                    (dc as Entities.ParentClass).IsSelected = bl;
                }
            }));

        }



        /// <summary>
        /// 将选中的项添加到字典中
        /// </summary>
        public void SelectedCustomsCollection()
        {
            bool ifContains = false;
            try
            {
                if (DeclarationsCollection.Count() > 0)
                {
                    foreach (Entities.ParentClass item in DeclarationsCollection)
                    {
                        ifContains = false;
                        // The dictionary key is found by reflection: GetParentClassKey gives a
                        // property name, and that property's value is turned into a string. A null
                        // value there throws, and the catch then skips every remaining row.
                        if (SelectedDC.Keys.Contains(item.GetType().GetProperty(Entities.Common.SysSetManager.GetParentClassKey(item)).GetValue(item, null).ToString()))
                        {
                            ifContains = true;
                        }

                        // A checked row not yet in the dictionary is added, and an unchecked row
                        // not in it is ignored. Example: with {A} stored, A unchecked and B
                        // checked, the result is {B}.
                        if (!ifContains)
                        {
                            if (item.IsSelected == true)
                            {
                                SelectedDC.Add(item.GetType().GetProperty(Entities.Common.SysSetManager.GetParentClassKey(item)).GetValue(item, null).ToString(), item);
                            }
                        }
                        else//更新将选中的项添加到字典中
                        {
                            // Rows already present are refreshed with the current instance while
                            // checked and removed once unchecked. Keys for rows absent from the
                            // current collection are never touched, so they stay selected.
                            if (item.IsSelected == true)
                            {
                                SelectedDC[item.GetType().GetProperty(Entities.Common.SysSetManager.GetParentClassKey(item)).GetValue(item, null).ToString()] = item;
                            }
                            else
                            {
                                SelectedDC.Remove(item.GetType().GetProperty(Entities.Common.SysSetManager.GetParentClassKey(item)).GetValue(item, null).ToString());
                            }
                        }

                    }
                }
            }

            catch (Exception ex)
            {
                MessageBoxWPF.Show("", ex);
            }
        }

        /// <summary>
        /// 列表数据源更新命令
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // Each read of the property builds a new command instance that wraps the same
                // handler.
                return new RelayCommand<ExCommandParameter>(DataGridDeclarationSourceUpdated);
            }
        }

        /// <summary>
        /// 删除数据方法，只需一个实体主键
        /// </summary>
        protected void DeleteData()
        {
            StringBuilder cmdText = new StringBuilder();
            // The statement targets a table named after the entity's full type name and a key
            // column taken from the first selected entity.
            cmdText.Append("DELETE FROM " + AsEntity.GetType().ToString() + "" + Entities.Common.SysSetManager.GetParentClassKey(SelectedDC.FirstOrDefault().Value) + "");
            foreach (var item in SelectedDC)
            {
                // Single quotes inside each key are doubled, the SQL convention for a quote inside
                // a string literal.
                cmdText.Append("" + item.Key.Replace("'", "''") + "");
            }
            // The last character of the built text is dropped after the loop, before the statement
            // is run with ExecuteNonQuery.
            cmdText.Remove(cmdText.Length - 1, 1);
            cmdText.Append("");
            _bizDataLogic.ExecuteNonQuery(cmdText.ToString());
        }

        #endregion


        #region USAGE

        /// <summary>
        /// 打开子表单
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <returns></returns>
        protected void DoubleClickOpenChildForm(object parentWindow)
        {

            // A double click always opens the window with isView set to true.
            OpenUpdateForm(parentWindow, true);
        }


        /// <summary>
        /// 打开子窗口处理方法
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView"></param>
        protected void OpenUpdateForm(object parentWindow, bool isView)
        {
            // Either a checked row or the current SelectItem must exist; otherwise a message is
            // shown and no window opens.
            if (SelectedDC.Count == 0 && SelectItem == null)
            {
                ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, "请先选择要修改的表单数据!");
                return;
            }

            if (AsEntity != null)
            {

                ShowUpdateView(parentWindow, isView);

            }
        }



        /// <summary>
        /// 显示当前修改窗口，并将选中的当前项赋值到子窗口的DataContext数据接口中
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <param name="isView">判断是否显示ok和cancel）</param>
        protected bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass parentView = null;

            // Checked rows take priority over the current item, and the first enumerated
            // dictionary entry is used even when several rows are checked.
            if (SelectedDC.Count > 0)
            {
                var dicEntry = SelectedDC.First();

                parentView = dicEntry.Value;
            }
            else
            {
                parentView = SelectItem;
            }


            // SelectTag picks which window opens. Each case casts the chosen entity to its own
            // type, so an entity of another type throws InvalidCastException.
            switch (SelectTag.ToString())
            {
                case "02"://供应商备案
                    WPF_ModifyOrAddSupplier wpfModifyOrAddSupplier = new WPF_ModifyOrAddSupplier();
                    wpfModifyOrAddSupplier.IsAddIcoVisibility = Visibility.Collapsed;
                    wpfModifyOrAddSupplier.IsMotifyIcoVisibility = Visibility.Visible;
                    // The window opens in view state with the add icon hidden and the modify icon
                    // shown, and ShowDialog blocks until it closes.
                    wpfModifyOrAddSupplier.WinState = ElraDor.ResourceDic.Windows.WinModificationState.IsView;
                    wpfModifyOrAddSupplier.Owner = parentWindow as Window;
                    ModifyOrAddSupplierViewModel modifyOrAddSupplierViewModel = (ModifyOrAddSupplierViewModel)wpfModifyOrAddSupplier.DataContext;
                    // The view model receives only the ghs_id key and loads its data in Initial.
                    // Here isView is assigned after Initial has run.
                    modifyOrAddSupplierViewModel.KeyValue = ((ghs)parentView).ghs_id;
                    modifyOrAddSupplierViewModel.Initial();
                    modifyOrAddSupplierViewModel.IsView = isView;
                    modifyOrAddSupplierViewModel.ThisWin = wpfModifyOrAddSupplier;
                    wpfModifyOrAddSupplier.ShowDialog();
                    break;

                case "03"://开票通知书修改
                    WPF_ModifyOrAddInvoiceNotificationInfo wpfModifyOrAddInvoiceNotificationInfo = new WPF_ModifyOrAddInvoiceNotificationInfo();
                    wpfModifyOrAddInvoiceNotificationInfo.IsAddIcoVisibility = Visibility.Collapsed;
                    wpfModifyOrAddInvoiceNotificationInfo.IsMotifyIcoVisibility = Visibility.Visible;
                    wpfModifyOrAddInvoiceNotificationInfo.WinState = ElraDor.ResourceDic.Windows.WinModificationState.IsView;
                    wpfModifyOrAddInvoiceNotificationInfo.Owner = parentWindow as Window;
                    ModifyOrAddInvoiceNotificationInfoVM addInvoiceNotificationInfoVM = (ModifyOrAddInvoiceNotificationInfoVM)wpfModifyOrAddInvoiceNotificationInfo.DataContext;
                    addInvoiceNotificationInfoVM.IsHaveSubItem = false;
                    // The selected kp_tzd entity is passed to the view model directly rather than
                    // being reloaded from the database.
                    addInvoiceNotificationInfoVM.DataEntity = (kp_tzd)parentView;
                    addInvoiceNotificationInfoVM.IsKptzscx = true;
                    addInvoiceNotificationInfoVM.Initial();
                    addInvoiceNotificationInfoVM.ThisWin = wpfModifyOrAddInvoiceNotificationInfo;
                    wpfModifyOrAddInvoiceNotificationInfo.ShowDialog();
                    break;

                case "07"://开票通知书增加
                    WPF_ModifyOrAddInvoiceNotificationInfo wpfModifyOrAddInvoiceNotificationInfoEx = new WPF_ModifyOrAddInvoiceNotificationInfo();
                    wpfModifyOrAddInvoiceNotificationInfoEx.IsAddIcoVisibility = Visibility.Collapsed;
                    wpfModifyOrAddInvoiceNotificationInfoEx.IsMotifyIcoVisibility = Visibility.Visible;
                    wpfModifyOrAddInvoiceNotificationInfoEx.WinState = ElraDor.ResourceDic.Windows.WinModificationState.IsView;
                    wpfModifyOrAddInvoiceNotificationInfoEx.Owner = parentWindow as Window;
                    ModifyOrAddInvoiceNotificationInfoVM addInvoiceNotificationInfoVMEx = (ModifyOrAddInvoiceNotificationInfoVM)wpfModifyOrAddInvoiceNotificationInfoEx.DataContext;
                    addInvoiceNotificationInfoVMEx.IsHaveSubItem = false;
                    // The selected kp_hzd row only carries kp_tzd_id, so the matching kp_tzd
                    // record that is not marked deleted is loaded first.
                    IList<kp_tzd> listtzd = _bizDataLogic.QueryData<kp_tzd>("", "kp_tzd_id=" + ((kp_hzd)parentView).kp_tzd_id + " and is_delete=0");
                    if (listtzd != null && listtzd.Count > 0)
                    {
                        // If no record matches, DataEntity is left unset, but kp_hzd_id is still
                        // passed and the window still opens.
                        addInvoiceNotificationInfoVMEx.DataEntity = listtzd[0];
                    }
                    addInvoiceNotificationInfoVMEx.kp_hzd_id = ((kp_hzd)parentView).kp_hzd_id;
                    addInvoiceNotificationInfoVMEx.Initial();
                    addInvoiceNotificationInfoVMEx.ThisWin = wpfModifyOrAddInvoiceNotificationInfoEx;
                    wpfModifyOrAddInvoiceNotificationInfoEx.ShowDialog();
                    break;

                default:
                    // Any other SelectTag opens no window.
                    break;
            }

            // The result is true whether or not a window was shown, and however it was closed.
            return true;
        }



        #endregion

    }
}
