/*
 * Runs the import, export, refresh, row-check and row-open actions of a partial view model for
 * customer-information records of type khxx_info. Most click handlers call a worker method inside
 * try/catch and show any failure through CommonFunctions.ShowError. DataExport builds a DataTable
 * from a field dictionary for "khxx_info" and hands it, with the checked rows, to an export
 * dialog, while ImportData opens an import dialog and reloads only when that dialog returns true.
 * SelectedDC holds checked rows keyed by GetKey(), DeclarationsCollection holds the listed rows
 * and SelectItem the current row, and RefreshCollection and OnCheckClick_2 keep these three in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View;
using Entities;
using Entities.WM.WZFEntities;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CustomerInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="window"></param>
        private void DataExport(Window window)
        {
            try
            {
                // Maps each non-summary field's tablename_zh to its khmc text; a repeated
                // tablename_zh makes Add throw, which ends the export through the catch below.
                Dictionary<string, string> dicChinesName = new Dictionary<string, string>();
                // Each inner dictionary describes one field and is read here for the keys
                // huizongbiaoti, tablename_zh and khmc.
                Dictionary<string, Dictionary<string, string>> dic = _bizCheckScoreLogic.LoadEntitiesDictionary("khxx_info", "khmc");
                if (dic != null)
                {
                    // Only entries without huizongbiaoti are taken here, while the entries that
                    // have it become columns below, so the two sets never overlap.
                    foreach (var item in dic.Values.Where(t => !t.ContainsKey("huizongbiaoti")).Where(t => t.ContainsKey("tablename_zh")))
                    {
                        dicChinesName.Add(item["tablename_zh"], item["khmc"]);
                    }
                }

                using (var dataTable = new DataTable())
                {
                    // A null dictionary gives an empty sequence, so the table then holds just the
                    // three fixed columns added afterwards.
                    foreach (var dic_item in (dic ?? new Dictionary<string, Dictionary<string, string>>()).Values.Where(t => t.ContainsKey("huizongbiaoti")).Where(t => t.ContainsKey("tablename_zh")))
                    {
                        var dtColumns = new DataColumn();
                        dtColumns.ColumnName = dic_item["tablename_zh"];
                        dtColumns.Caption = dic_item["khmc"];
                        dataTable.Columns.Add(dtColumns);
                    }

                    ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSDataExport dataExportForm = new ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSDataExport();
                    dataExportForm.Owner = window;
                    var windowView = dataExportForm;

                    // The fixed columns come after the dictionary columns, so a dictionary column
                    // already named id, khbh or khmc would make this Add throw.
                    dataTable.Columns.Add("id", typeof(string));
                    dataTable.Columns.Add("khbh", typeof(string));
                    dataTable.Columns.Add("khmc", typeof(string));

                    // With nothing checked, one row whose khbh holds a fixed label is added, so
                    // the table handed to the export is never empty.
                    if (SelectedDC.Count == 0)
                    {
                        var dr = dataTable.NewRow();
                        dr["khbh"] = "供应商编号";
                        dataTable.Rows.Add(dr);
                    }

                    // A direct cast, so a DataContext of another type throws InvalidCastException,
                    // which the catch below wraps.
                    var exportViewModel = (DataExportViewModel)windowView.DataContext;
                    // The checked rows are copied into a new collection in the dictionary's
                    // enumeration order.
                    var newDeclarationsCollection = new ObservableCollection<Entities.ParentClass>(SelectedDC.Values);
                    exportViewModel.WPF_DataExport(newDeclarationsCollection, dataTable, true, "附件打包", dic);

                    // ShowDialog blocks until the dialog closes, and only then does the using
                    // block dispose the DataTable it was given.
                    windowView.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // The full exception text is wrapped and rethrown. OnDataExportClick catches it
                // and shows the error.
                throw new Exception(ex.ToString(), ex);
            }
        }


        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="parentWindow"></param>
        protected void ImportData(object parentWindow)
        {
            // There is no catch here; OnImportClick is the caller that reports errors.
            ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSDataImport freightView = new ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSDataImport();
            // The as cast yields null for another DataContext type, and the next call on viewModel
            // would then throw NullReferenceException.
            DataImportViewModel viewModel = freightView.DataContext as DataImportViewModel;
            freightView.Owner = parentWindow as System.Windows.Window;
            // The field dictionary for "khxx_info" is loaded before StartDataCheck, which runs
            // against the dialog.
            viewModel.GetDictionaryParameter("khxx_info");
            viewModel.StartDataCheck(freightView);

            bool? temp = freightView.ShowDialog();
            // Only an explicit true result reloads; false, or null from closing the window, leaves
            // the list as it was.
            if (temp.HasValue && temp.Value)
            {
                // Checks are cleared and the list emptied first, so QueryData fills it from
                // scratch.
                ClearCheckBox();
                DeclarationsCollection.Clear();
                QueryData();
            }
        }

        /// <summary>
        /// 刷新信息
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="keyValue"></param>
        public void RefreshCollection(Entities.ParentClass dataEntity, string keyValue)
        {
            // The tooltip is updated only when access rules are active; otherwise RulesToolTipText
            // keeps its previous value.
            if (GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.None)
            {
                int rulesCount = _bizLogic.GetAccessRulesCount("KHXX_ACCESS_RULES", "");
                // For example, 5 or more rules set the tooltip text, while 4 clears it to null.
                if (rulesCount >= 5)
                {
                    RulesToolTipText = "查看,单击行脱离退出查看";
                }
                else
                {
                    RulesToolTipText = null;
                }
            }

            dataEntity.RefreshState();

            // An empty keyValue means a new record: a copy of dataEntity, not dataEntity itself,
            // is appended and selected, NMax grows by one and select-all is cleared.
            if (string.IsNullOrEmpty(keyValue))
            {
                Entities.ParentClass newItem = CommonFunctions.GetCopyObject<Entities.ParentClass>(dataEntity);
                DeclarationsCollection.Add((khxx_info)newItem);
                GetDataSumCountAdd((khxx_info)newItem);
                SelectItem = newItem;
                NMax += 1;
                IsAllSelected = false;
                return;
            }

            // isFound decides whether SelectItem moves to dataEntity: with checked rows, the first
            // checked value is replaced and selection follows only if SelectItem was that row;
            // with none, SelectItem itself is replaced and stays selected.
            bool isFound = false;
            Entities.ParentClass oldSelectItem;
            if (SelectedDC.Any())
            {
                oldSelectItem = SelectedDC.Values.First();
                if (SelectItem == oldSelectItem)
                {
                    isFound = true;
                }
            }
            else
            {
                isFound = true;
                oldSelectItem = SelectItem;
            }

            if (oldSelectItem != null)
            {
                // The loop does not stop at the first match, so every row with the same khxx_ID is
                // replaced; for example, ID 7 at indexes 2 and 5 both become dataEntity.
                for (var i = 0; i < DeclarationsCollection.Count; i++)
                {
                    if (DeclarationsCollection[i].khxx_ID != ((khxx_info)oldSelectItem).khxx_ID)
                        continue;

                    DeclarationsCollection[i] = (khxx_info)dataEntity;
                }

                // The checked entry is swapped only if keyValue is already there, and IsChecked is
                // set so the new object's check box matches SelectedDC.
                if (SelectedDC.ContainsKey(keyValue))
                {
                    SelectedDC[keyValue] = (khxx_info)dataEntity;
                    dataEntity.IsChecked = true;
                }

                if (isFound)
                {
                    SelectItem = dataEntity;
                }
            }

            // Totals are recomputed after an edit; the add path uses GetDataSumCountAdd instead
            // and returns before this line.
            GetDataSumCount();
        }

        private static bool ContainsFlagKey(Dictionary<string, string> item)
        {
            return item.ContainsKey("flag_key");
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException without "flag_key", so ContainsFlagKey must pass
        /// first; the comparison is an ordinal match against the literal "flag_value".
        /// </summary>
        private static bool IsFlagMatched(Dictionary<string, string> item)
        {
            return item["flag_key"].Equals("flag_value");
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="parentWindow"></param>
        private void OnImportClick(object parentWindow)
        {
            try
            {
                ImportData(parentWindow);
            }
            catch (Exception exception)
            {
                CommonFunctions.ShowError(exception, @"导入数据时发生程序异常。");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="window"></param>
        private void OnDataExportClick(System.Windows.Window window)
        {
            try
            {
                DataExport(window);
            }
            catch (Exception exception)
            {
                CommonFunctions.ShowError(exception, @"导出数据时发生程序异常。");
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void OnRefreshClick()
        {
            // Unlike OnQueryClick, the list and checks are not cleared before QueryData runs.
            QueryData();
        }


        /// <summary>
        /// 加载控制栏数据
        /// </summary>
        private void OnLoadControlsData()
        {
            // All three chips share ItemDateOnRemoveClick, and the handlers are attached before
            // the first QueryData.
            StateChip.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            NsrdjChip.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            WorkChip.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            QueryData();
        }


        /// <summary>
        /// 勾选行
        /// </summary>
        /// <param name="param"></param>
        private void OnCheckClick_2(ExCommandParameter param)
        {
            // There is no catch in this method, so a null from this as cast would throw on the
            // next line.
            var e = param.EventArgs as DataTransferEventArgs;

            // An exact type check, so a CheckBox subclass is ignored here, though BirdView still
            // runs.
            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                var item = ((CheckBox)e.OriginalSource).DataContext as khxx_info;

                // SelectedDC mirrors the row's IsChecked, and the ContainsKey checks keep Add from
                // throwing on a duplicate key.
                if (item.IsChecked)
                {
                    if (!SelectedDC.ContainsKey(item.GetKey()))
                    {
                        SelectedDC.Add(item.GetKey(), item);
                    }
                }
                else if (SelectedDC.ContainsKey(item.GetKey()))
                {
                    SelectedDC.Remove(item.GetKey());
                }
            }

            BirdView();
        }

        /// <summary>
        /// 查看链接跳转的页面
        /// </summary>
        /// <param name="param"></param>
        private void OnGlanceIntoClick(ExCommandParameter param)
        {
            try
            {
                var e = (MouseButtonEventArgs)param.EventArgs;
                // Only a left-button event opens the view form.
                if (e.ChangedButton != MouseButton.Left)
                {
                    return;
                }

                DependencyObject tempEvent = e.OriginalSource as DependencyObject;

                // Walks up the visual tree from the clicked element: a CheckBox reached first
                // means the click was on the check column, so nothing opens; a DataGridRow opens
                // the form only if the grid has a selection.
                while (tempEvent != null)
                {
                    if (tempEvent is CheckBox)
                    {
                        return;
                    }

                    if (tempEvent is DataGridRow)
                    {
                        if (((DataGrid)param.Sender).SelectedItem != null)
                        {
                            OpenViewForm(param.Parameter);
                        }
                        return;
                    }

                    // The walk ends when GetParent returns null at the root without finding either
                    // type.
                    tempEvent = VisualTreeHelper.GetParent(tempEvent);
                }
            }
            catch (Exception exception)
            {

                CommonFunctions.ShowError(exception, @"打开的时候出现错误!");
            }
        }

        /// <summary>
        /// 设置全选
        /// </summary>
        private void OnSelectClick()
        {
            // The current IsAllSelected value is passed as the state to apply to the rows.
            IfAllSelectMethod(IsAllSelected);
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        private void OnQueryClick()
        {
            try
            {
                // The list is emptied before the checks are cleared, the reverse of ImportData,
                // but both leave an empty list for QueryData.
                DeclarationsCollection.Clear();
                ClearCheckBox();
                QueryData();
            }
            catch (System.Exception exception)
            {

                CommonFunctions.ShowError(exception, @"打开的时候出现错误!");
            }
        }

        /// <summary>
        /// 显示新增窗体
        /// </summary>
        /// <param name="win"></param>
        private void OnNewClick(object win)
        {
            try
            {
                ShowAddView(win);
            }
            catch (Exception exception)
            {
                CommonFunctions.ShowError(exception, @"新增时打开窗体发生程序异常。");
            }
        }

        /// <summary>
        /// 显示修改窗体
        /// </summary>
        /// <param name="win"></param>
        private void OnModifyClick(object win)
        {
            // Passes false to OpenUpdateForm, and with no try/catch here any exception goes
            // straight to the caller.
            OpenUpdateForm(win, false);
        }

    }
}
