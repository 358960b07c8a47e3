/*
 * Part of the shared risk-control view model base: it keeps the displayed DeclarationsCollection
 * and the SelectedDC selection map in step with edit results, advanced-filter changes and row
 * clicks. Edit results go from ShowEditView through UpdateEditData into RefreshCollection, which
 * adds or replaces rows by primary key and then calls RefreshSelectionState. Filter handlers
 * change the filter list or values, call hooks that derived classes override, and end with
 * QueryData to reload. Several handlers catch exceptions and show the message in a box instead of
 * letting them escape.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFControl;
using ETRIMP_Common;
using Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 风险管理通用ViewModel基类
    /// </summary>
    public partial class RCBaseViewModel : ObservableObject
    {
        #region 方法
        /// <summary>
        /// 更新从数据库里更新的数据对象
        /// </summary>
        /// <param name="result"></param>
        protected void UpdateEditData(EditDataResult result)
        {
            // A null result leaves the collection and selection untouched.
            if (result == null) return;

            // Keeps only the first entity per primary key, so repeated keys are added or removed
            // once; for example, new items with keys A, A and B give two items, the first A and B.
            var distinctItems = from pa in result.NewEditDatas
                                group pa by pa.GetPrimaryKeyValue() into g
                                select g.FirstOrDefault();

            switch (result.EditAction)
            {
                // An empty key tells RefreshCollection to append a copy rather than replace an
                // existing row.
                case EditAction.Add:
                    foreach (var item in distinctItems)
                        RefreshCollection(item, string.Empty);
                    break;
                case EditAction.Modify:
                    // With equal counts, the old and new lists are paired by index, so a row whose
                    // key changed is found by its old key; for example, old key X paired with a
                    // new item keyed Y replaces row X with that item.
                    if (result.OldEditDatas.Count == result.NewEditDatas.Count)
                    {
                        for (int i = 0; i < result.OldEditDatas.Count; i++)
                            RefreshCollection(result.NewEditDatas[i], (String)result.OldEditDatas[i].GetPrimaryKeyValue());
                    }
                    else
                    {
                        // When the counts differ, each new item is looked up by its own key, so an
                        // item whose key changed matches no row and is not shown.
                        foreach (var item in result.NewEditDatas)
                            RefreshCollection(item, (String)item.GetPrimaryKeyValue());
                    }
                    break;
                case EditAction.Delete:
                    //从界面删除
                    foreach (var item in distinctItems)
                    {
                        // Remove fails when the instance differs from the displayed one, so the
                        // fallback finds the first displayed row by comparing GetPrimaryKeyValue
                        // results and removes that row instead.
                        if (DeclarationsCollection.Remove(item) == false)
                        {
                            ParentClass parentClass = DeclarationsCollection.FirstOrDefault(p => p.GetPrimaryKeyValue() == item.GetPrimaryKeyValue());
                            if (parentClass != null)
                                DeclarationsCollection.Remove(parentClass);
                        }
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 取得容器的最高级的父容器对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected RCBaseViewModel GetViewModel(FrameworkElement param)
        {
            // Starts at the parent, so the element's own Tag is ignored, then climbs until some
            // ancestor has a Tag.
            var rootElement = VisualTreeHelper.GetParent(param) as FrameworkElement;
            string viewName = null;

            while (rootElement != null)
            {
                if (rootElement.Tag != null)
                {
                    viewName = rootElement.Tag.ToString();
                    break;
                }

                rootElement = VisualTreeHelper.GetParent(rootElement) as FrameworkElement;
            }

            var assembly = Assembly.GetExecutingAssembly();
            // The Tag text becomes a type name in the namespace of the current view model type;
            // for example, Tag "EnforcementMode" gives
            // ...RiskControl.ViewModel.EnforcementModeViewModel. With no Tag found the name ends
            // in ".ViewModel", and CreateInstance returns null for a type it cannot find.
            string typeName = $"{GetType().Namespace}.{viewName}ViewModel";
            return assembly.CreateInstance(typeName) as RCBaseViewModel;
        }

        /// <summary>
        /// 页面收到高级筛选事件，刷新界面
        /// </summary>
        public virtual void RefreshUI()
        {
            // Derived view models can override this to do more than reload.
            QueryData();
        }

        /// <summary>
        /// 更新界面
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            ParentClass parentClass;
            var isSelect = false;


            //复制服务端的数据对象
            if (string.IsNullOrEmpty(keyValue))
            {
                // A new record is shown as a copy made by GetCopyObject, not as the passed entity;
                // the copy is selected, NMax is incremented and IsAllSelected is reset.
                parentClass = ETRIMP_Common.CommonFunctions.GetCopyObject(dataEntity);
                DeclarationsCollection.Add(parentClass);
                SelectItem = parentClass;
                NMax += 1;
                IsAllSelected = false;

                RefreshSelectionState();
                return;
            }

            //复制客户端的对象
            parentClass = DeclarationsCollection.FirstOrDefault(p => p.GetPrimaryKeyValue() == keyValue);
            if (parentClass != null && SelectItem == parentClass)
            {
                isSelect = true;
            }

            if (parentClass != null)
            {
                string oldKey = (String)parentClass.GetPrimaryKeyValue();

                //取得当前修改行显示的索引
                for (int m = 0; m < DeclarationsCollection.Count; m++)
                {
                    if (DeclarationsCollection[m].GetPrimaryKeyValue() == oldKey)
                    {
                        DeclarationsCollection[m] = dataEntity;
                    }
                }

                // SelectedDC is keyed by keyValue; if that key is checked, the new entity takes
                // its place and is marked Selected so its checkbox stays ticked.
                if (SelectedDC.ContainsKey(keyValue))
                {
                    SelectedDC[keyValue] = dataEntity;
                    dataEntity.Selected = true;
                }

                if (isSelect)
                {
                    SelectItem = dataEntity;
                }
            }

            RefreshSelectionState();
        }
        #endregion


        /// <summary>
        /// Removes one advanced-filter entry and reloads; when the button has a Tag it is passed to
        /// the SetListBoxItemSelectedIndex hook so a derived class can reset the matching selector.
        /// </summary>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                var button = (Button)sender;

                ListBoxItems.Remove(listBoxItemClickWPF);

                if (button.Tag != null)
                {
                    SetListBoxItemSelectedIndex(button);
                }

                // The clear-all control stays visible only while at least one filter entry
                // remains.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();

                QueryData();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowWarning(ex.Message);
            }
        }

        /// <summary>
        /// 删除高级筛选条件
        /// </summary>
        /// <param name="btn"></param>
        protected virtual void SetListBoxItemSelectedIndex(Button btn)
        {

        }

        /// <summary>
        /// 添加高级筛选条件
        /// </summary>
        /// <param name="thisTextBlock"></param>
        protected virtual void AddQueryListBoxItems(TextBlock  thisTextBlock=null)
        {

        }

        /// <summary>
        /// Hook called by EmptyAdvanceFilterClick after QueryDic is cleared; derived classes
        /// override it to reset their filter selectors.
        /// </summary>
        protected virtual void ClearListBoxSelectedIndex()
        {

        }

        protected virtual void RemoveAdvancedFilterColumn()
        {

        }

        #region ICommand

        /// <summary>
        /// 高级筛选查询按钮
        /// </summary>
        private void OnSearchClick()
        {
            QueryData();
        }

        /// <summary>
        /// 当编辑控件的值发生变化时触发
        /// </summary>
        /// <param name="param"></param>
        private void DataTransferredOnCommandDataTransfer(ExCommandParameter param)
        {
            // Only a CheckBox source changes SelectedDC; edits from other controls go straight to
            // RefreshIsAllSelected.
            var transferArgs = param.Parameter as DataTransferEventArgs;

            if (transferArgs.OriginalSource.GetType() == typeof(CheckBox))
            {
                var item = ((CheckBox)transferArgs.OriginalSource).DataContext as ParentClass;

                // Adds or removes the row in SelectedDC under its primary key so the map mirrors
                // the checkbox; the ContainsKey checks stop Add from throwing on a duplicate key.
                if (item.Selected)
                {
                    if (!SelectedDC.ContainsKey((String)item.GetPrimaryKeyValue()))
                        SelectedDC.Add((String)item.GetPrimaryKeyValue(), item);
                }
                else if (SelectedDC.ContainsKey((String)item.GetPrimaryKeyValue()))
                {
                    SelectedDC.Remove((String)item.GetPrimaryKeyValue());
                }
            }

            RefreshIsAllSelected();
        }

        /// <summary>
        /// 选中数据
        /// </summary>
        /// <param name="param"></param>
        private void OnPreviewMouseDown(ExCommandParameter param)
        {
            try
            {
                var mouseArgs = (MouseButtonEventArgs)param.Parameter;
                // Only left-button presses select a row.
                if (mouseArgs.ChangedButton != MouseButton.Left) return;

                // Climbs from the clicked element: meeting a CheckBox first means the click
                // toggles a checkbox, so selection handling is skipped; meeting the DataGridRow
                // first leads to OnSelectItemChanged.
                var dependencyObject = mouseArgs.OriginalSource as DependencyObject;
                while (dependencyObject != null)
                {
                    if (dependencyObject is CheckBox)
                    {
                        return;
                    }
                    if (dependencyObject is DataGridRow)
                    {
                        // The sender is cast to DataGrid; with no selected item there is nothing
                        // to act on.
                        if (((DataGrid)param.Sender).SelectedItem == null) return;

                        OnSelectItemChanged(param.Sender);
                        break;
                    }
                    dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 全部选中
        /// </summary>
        private void IsAllSelectedChanged()
        {
            // Passes the new IsAllSelected value to IfAllSelectMethod.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 追加高级筛选
        /// </summary>
        private void OnAppendAdvanceFilterClick()
        {
            try
            {
                // The grid is emptied before the new filter is added and QueryData reloads.
                DeclarationsCollection.Clear();
                AddQueryListBoxItems(null);

                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                QueryData();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 清除高级筛选
        /// </summary>
        private void EmptyAdvanceFilterClick()
        {
            try
            {
                // Filter values, selectors and rows are cleared before QueryData, so the reload
                // runs without the advanced filter values.
                QueryDic.Clear();
                ClearListBoxSelectedIndex();
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 编辑数据并刷新界面
        /// </summary>
        /// <param name="param"></param>
        private void OnEditDataClick(object param)
        {
            try
            {
                // A null result from ShowEditView passes through the cast and is ignored by
                // UpdateEditData, while ClearCheckBox still runs.
                var result = (EditDataResult)ShowEditView(param);
                UpdateEditData(result);
                ClearCheckBox();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 打开明细
        /// </summary>
        /// <param name="param"></param>
        private void OnOpenItemClick(object param)
        {
            OpenItem(param, false);
        }
    }
}
