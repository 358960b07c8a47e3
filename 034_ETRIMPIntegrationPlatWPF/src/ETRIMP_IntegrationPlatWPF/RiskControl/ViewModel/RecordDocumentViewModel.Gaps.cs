/*
 * Supplies the small members that the other parts of RecordDocumentViewModel call. These are
 * command handlers that forward to SelectMenu, ResetMenuData, PageChanged and
 * XmhtSelectionChanged, the export override, the left-list loader and its condition, and static
 * pass-throughs to type names, the RiskControlViewModel singleton and the exception log.
 * SelectTableAndQuery is the path from a tab to a new query: it stores the tag and then calls
 * CheckSCPara.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ElraDor.Interactivity;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 单证资料页：各部分调用而无处声明的成员（命令处理、页签、左侧合同列表）
    /// </summary>
    public partial class RecordDocumentViewModel
    {
        /// <summary>当前页签（单证表）</summary>
        private string _selectedPageTag;

        #region 命令处理
        private void HandleQuery(TreeViewItem item)
        {
            SelectMenu(item);
        }

        private void ResetQueryItem()
        {
            ResetMenuData();
        }

        private void CheckTable(RadioButton button)
        {
            PageChanged(button);
        }

        private void HandleSelectionChanged(ExCommandParameter parameter)
        {
            XmhtSelectionChanged(parameter);
        }
        #endregion

        /// <summary>数据导出：所选单证按页面的列导出（同支付页的导出）</summary>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()), selectTable, true, "单证资料", EntityAttribute);
            // ShowDialog blocks until the export window closes; by then the export view model has
            // already been given the selected records as an ObservableCollection.
            wpfDataExport.ShowDialog();
        }

        /// <summary>查询前把界面条件写入查询字典</summary>
        private void InitInputCollection()
        {
            SearchUiCondition();
        }

        /// <summary>左侧合同列表（在后台线程查询）</summary>
        public void QueryXmhtData()
        {
            // LoadXmhtData runs on a thread-pool task, so this method returns before the list has
            // loaded.
            Task.Factory.StartNew(LoadXmhtData);
        }

        /// <summary>左侧合同列表的条件：合同编号（作参数随条件交给分页查询，008 DataOperationFunctions.WithValues）</summary>
        private string GetXyNoCondition()
        {
            // A null or empty Xy_no adds no filter; otherwise the value is wrapped for a substring
            // match, so A12 becomes %A12% against xy_no.
            if (string.IsNullOrEmpty(Xy_no))
                return string.Empty;
            return EvmeBex.DataOperationFunctions.WithValues(" and xy_no like ?", "%" + Xy_no + "%");
        }

        #region 代理（类型名、菜单容器、页签切换、重置、刷新）
        private static Type GetObjectType(object value)
        {
            return value.GetType();
        }

        private static object GetTypeName(Type type)
        {
            return type.Name;
        }

        private static RiskControlViewModel GetRiskControlViewModel()
        {
            return RiskControlViewModel.Instence;
        }

        private static void NotifyMenuLoaded(RiskControlViewModel container, TreeViewItem item)
        {
            container.AfterMenuLoaded(item);
        }

        /// <summary>按页签选单证表并查询</summary>
        private void SelectTableAndQuery(string tableName)
        {
            // _tableName is stored before CheckSCPara starts the query, so InputCollection already
            // sees the new tab.
            _tableName = tableName;
            CheckSCPara(tableName);
        }

        private static void ResetPage(RecordDocumentViewModel page)
        {
            page.Reset();
        }

        private static void RaiseDeclarationsCollectionChanged(RecordDocumentViewModel page)
        {
            page.RaisePropertyChanged("DeclarationsCollection");
        }
        #endregion

        private static void LogException(Exception ex, string text)
        {
            CommonFunctions.WriteExceptionLog(ex, text);
        }
    }

    /// <summary>单证资料页的菜单标记</summary>
    public enum Menu003
    {
        /// <summary>
        /// InputCollection compares MenuTag with this member's name to decide whether to append a
        /// contract number.
        /// </summary>
        进境运输工具舱单运抵信息单
    }
}
