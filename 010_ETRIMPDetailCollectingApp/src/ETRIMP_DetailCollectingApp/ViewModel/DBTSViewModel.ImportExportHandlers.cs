/*
 * Handlers behind the DBTS declaration screen. Import and export each open a modal window owned by
 * the active window, and a successful import reloads the declaration list. Check boxes in the grid
 * are mirrored into the shared checkedRows dictionary, keyed by content code. Row clicks and
 * selection changes either re-select the row or clear checks and re-query. In the test
 * declare-system type, rollback runs ClearAll on a worker task, which sends each UI-bound step
 * through the dispatcher.
 */
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DetailEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 数据库预申报模板录入类VM
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 导入数据
        /// </summary>
        private void ImportData()
        {
            Import import = new Import();
            if (EntityName == RENLEVIKCommonMethods.GetTextRadioButtonTag(this, "radiobuttonH", "radio"))
            {
                ImportViewModel importehsModel = new ImportViewModel(true);
                importehsModel.IsDeclare = IsDeclare;
                import.DataContext = importehsModel;
            }
            else
            {
                ImportViewModel importehsModel2 = new ImportViewModel(true);
                importehsModel2.IsDeclare = IsDeclare;
                import.DataContext = importehsModel2;
            }
            import.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ((ImportViewModel)import.DataContext).EntityName = EntityName;

            // ShowDialog blocks until the window closes; false and null both skip the reload
            // below.
            bool? dialogResult = import.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                ClearCheckBox();
                // Dispatcher.Invoke is synchronous, so the list is reloaded before ImportData
                // returns.
                Application.Current.Dispatcher.Invoke(new Action(() => GetDacalreList(IsDeclare)));
            }
        }

        /// <summary>
        /// 导出模板
        /// </summary>
        private void Export()
        {
            SelectedCustomsCollection();
            Dictionary<string, string> DeclareDetails = new Dictionary<string, string>();
            string tableName = LDKFzto4v1;
            // An empty table key falls back to "package_" for the column lookup only; the later
            // calls still receive LDKFzto4v1 unchanged.
            if (tableName == "")
            {
                tableName = "package_";
            }
            Dictionary<string, Dictionary<string, string>> columstrucvalue = QpQF5DfNKo.GetEntityColums(entityProperties, tableName);
            if (columstrucvalue != null)
            {
                // Keeps only descriptors that have an IsShow entry equal to "1"; descriptors
                // without the key are skipped, not treated as hidden.
                foreach (Dictionary<string, string> column in columstrucvalue.Values
                    .Where(c => c.ContainsKey("IsShow"))
                    .Where(c => c["IsShow"].Equals("1")))
                {
                    // Dictionary.Add throws if two shown descriptors share a ColumnName.
                    DeclareDetails.Add(column["ColumnName"].ToString(), column["ColumnComment"].ToString());
                }
            }

            DataTable headerTable = new DataTable();
            foreach (KeyValuePair<string, string> item in DeclareDetails)
            {
                // Each shown column becomes a string column whose default value is its comment;
                // for example, column "Qty" with comment "Quantity" gives new rows "Quantity"
                // until a value is set.
                headerTable.Columns.Add(new DataColumn(item.Key, typeof(string))
                {
                    DefaultValue = item.Value
                });
            }

            // Stays empty when no time range is selected.
            string description = "";
            if (completionTimeRange != null)
            {
                description = completionTimeRange.ClassName;
            }

            bool isDataMerge = true;
            // A merge button width of exactly 0 turns merging off; any other width leaves it on.
            if (BtnDataMergeWidth == 0d)
            {
                isDataMerge = false;
            }

            // TableName here is the property set by RadioButton_Checked, not the local fallback
            // name. With no checkedRows dictionary, null is passed instead of an empty list.
            SaveInfoModel saveInfoModel = new SaveInfoModel(TableName, headerTable, checkedRows == null ? null : checkedRows.Values.ToList(), IsDeclare, description
                         , EntityAttribute, DetailCollectingViewModel.instance.GetAutoCalculationField(LDKFzto4v1), DetailCollectingViewModel.instance.GetMustField(LDKFzto4v1),
                        DetailCollectingViewModel.instance.GetDicComment(LDKFzto4v1), SelectedDCLeftShow.Values.ToList(),
            isDataMerge, EntityName);

            Export exportWindow = new Export();
            exportWindow.DataContext = saveInfoModel;
            exportWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            // The export dialog's result is not used.
            exportWindow.ShowDialog();
        }

        /// <summary>
        /// 选中类改变，未点击复选框时清空并重新查询
        /// </summary>
        private void ColumnTempSelectionChanged()
        {
            // If the element under the mouse is a check box or sits inside one, the selection
            // change came from ticking it, so checks and rows are left as they are.
            DependencyObject dependencyObject = Mouse.DirectlyOver as DependencyObject;
            if (!(dependencyObject is CheckBox))
            {
                dependencyObject = ControlHelper.GetParentObject<CheckBox>(dependencyObject);
            }
            if (dependencyObject != null)
            {
                return;
            }
            if (ImportanceCommanCollectionItem == null)
            {
                return;
            }
            // Checks are cleared and the collection emptied before QueryData repopulates it.
            ClearCheckBox();
            DeclarationsCollection.Clear();
            QueryData();
        }

        /// <summary>
        /// 实例改变
        /// </summary>
        /// <param name="e">选中的单选按钮</param>
        private void RadioButton_Checked(RadioButton e)
        {
            // The button's Content becomes the display table name and its Tag the entity key; a
            // button without either throws here.
            TableName = e.Content.ToString();
            EntityName = e.Tag.ToString();
            OIMQLU5v9y();
        }

        /// <summary> CheckBox改变
        /// </summary> 
        private void Checked(ExCommandParameter e)
        {
            // The as-cast yields null for other event args, and the next line then throws.
            DataTransferEventArgs arg = e.EventArgs as DataTransferEventArgs;

            // Matches the exact CheckBox type only, so a derived check box is ignored. PX6Q89jjSC
            // still runs in that case.
            if (arg.Source.GetType().Equals(typeof(CheckBox)))
            {
                Selected t = ((CheckBox)arg.Source).DataContext as Selected;
                if (t.IsChecked)
                {
                    // Keyed by ContentCode, so a repeated check or uncheck of the same row leaves
                    // the dictionary unchanged.
                    if (!checkedRows.ContainsKey(t.ContentCode))
                    {
                        checkedRows.Add(t.ContentCode, t);
                    }
                }
                else
                {
                    if (checkedRows.ContainsKey(t.ContentCode))
                    {
                        checkedRows.Remove(t.ContentCode);
                    }
                }
            }
            PX6Q89jjSC();
        }

        /// <summary>
        /// 选中列类
        /// </summary>
        /// <param name="e">事件参数</param>
        private void MouseLeftButtonUp(ExCommandParameter e)
        {
            // A direct cast, so other event args throw InvalidCastException.
            MouseButtonEventArgs arg = (MouseButtonEventArgs)e.EventArgs;
            if (arg.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // Walks up the visual tree from the clicked element. A check box met first ends the
            // walk, so ticking never triggers row selection. Each DataGridRow passed on the way
            // calls rQJQbgNxgZ(true).
            DependencyObject dependencyObject = arg.Source as DependencyObject;
            //找到单击时的对象
            while (dependencyObject != null)
            {
                if (dependencyObject is CheckBox)
                {
                    return;
                }
                if (dependencyObject is DataGridRow)
                {
                    rQJQbgNxgZ(true);
                }
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
        }

        /// <summary>
        /// 全选列类
        /// </summary>
        private void btnConfirm_Click()
        {
            // Runs on a thread-pool task. IsAllSelected is read when the task runs, not when the
            // button is clicked.
            Task.Factory.StartNew(() => IfAllSelectMethod(IsAllSelected));
        }

        /// <summary>
        /// 应用规则
        /// </summary>
        private void AppFilter()
        {
            QueryData();
        }

        /// <summary>
        /// 数据库回滚
        /// </summary>
        private void RollbackDB()
        {
            try
            {
                //数据库回滚
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.test)
                {
                    if (ImportanceCommanCollectionItem == null
                        || string.IsNullOrEmpty(ImportanceCommanCollectionItem.ClassName)
                        || DeclarationsCollection.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, ConstantCommon.BackUpNotEffective, ETRIMP_MessageBoxCaption.RENLEVIKPlatForm, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    // Any existing backup for the selected class blocks the rollback with a
                    // message.
                    if (BxXF1raFo2.GetCurrentBackUpCount(ImportanceCommanCollectionItem.ClassName, ImportanceCommanCollectionItem.ClassCode) > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, ConstantCommon.BackUpCheck, ETRIMP_MessageBoxCaption.RENLEVIKPlatForm, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    // Exceptions inside ClearAll are handled by its own catch, not by the catch
                    // below.
                    Task.Factory.StartNew(ClearAll);
                }
            }
            catch (Exception ex)
            {
                ShowMsg(ex, ConstantCommon.HandleError);
            }
        }

        /// <summary>
        /// 清空选中并重新排序
        /// </summary>
        private void ClearAll()
        {
            try
            {
                // The wait flag is set on the UI thread and the worker waits for it before
                // sleeping 80 ms.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
                Thread.Sleep(80);
                // Sorting and clearing run on the worker thread; only the calls wrapped in
                // Dispatcher.Invoke reach the UI thread.
                WMNOSort();
                ClearCheckBox();
                Application.Current.Dispatcher.Invoke(new Action(EhZFqL9hBb));
            }
            catch (Exception ex)
            {
                ShowMsg(ex, ConstantCommon.HandleError);
                // On failure cJyFHbdxrY runs on the UI thread in place of EhZFqL9hBb.
                Application.Current.Dispatcher.Invoke(new Action(cJyFHbdxrY));
            }
        }
    }
}
