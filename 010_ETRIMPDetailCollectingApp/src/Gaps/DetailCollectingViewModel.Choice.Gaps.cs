// Helpers of DetailCollectingViewModel that the constructor piece (.Constructor), the table choice (.LoadView
// LoadView, .WindowOpeners TableRadioChecked and its handlers, DetailCollectingViewModel.TableAndGridColumns SetTabIndexAndTable / BuildGridColumns) call
// and that no piece declares, written as the DBTS and taxable-services constructors' helpers were: each does
// the one job its uses show.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.WPFControl;
using Entities;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel
    {
        /// <summary>查询模式 (the screen lists and edits; nothing sets a query-only mode)</summary>
        private bool isQueryOnly;

        private ETRIMP_BusinessLogic.PlatformProcessing _platformProcessing;

        /// <summary>申报表 (key: the table's LoadView name, value: its caption) the table choice lists</summary>
        public Dictionary<string, string> TableNameMap
        {
            get { return tableNameMap; }
        }

        #region constructor (.Constructor)
        /// <summary>the command properties (.RefreshAndCommands/.QueryAndCommands) make their commands when read: nothing to set up here</summary>
        private static void InitializeCommands(DetailCollectingViewModel vm)
        {
        }

        /// <summary>搜索项移除: the removed filter leaves the list (the number filter its condition) and the rows are queried again</summary>
        private void OnRemoveItemClick(object sender, EventArgs e, ListBoxItemClickWPF item)
        {
            ListBoxItems.Remove(item);
            if (item == _numberFilterItem)
                ClearNumberCondition();
            EmptyFilterVisibility = ListBoxItems.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            ClearCheckBox();
            QueryData();
        }

        /// <summary>构造时可否初始化: not in the designer</summary>
        private static bool IsPlatformAvailable()
        {
            return !DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        private void SetPlatformProcessing(ETRIMP_BusinessLogic.PlatformProcessing platformProcessing)
        {
            _platformProcessing = platformProcessing;
        }

        /// <summary>平台数据: the business types of the local database (GlobalSystemParam.CollectionYwlx)</summary>
        private void LoadPlatformData()
        {
            _platformProcessing.GetCollectionYwlx();
        }

        /// <summary>状态栏文本 (a hidden string here): nothing shows the state that asks for it</summary>
        private static bool IsStatusTextRequired()
        {
            return false;
        }

        /// <summary>the constructor's table: chosen as a table of the list is (LoadView)</summary>
        private void LoadColumns(string tableKey)
        {
            LoadView(tableKey);
        }

        /// <summary>统计表页签已有表: the DBTS tab names its table</summary>
        private bool IsTabInitialized()
        {
            return !string.IsNullOrEmpty(_DBTSViewModel.CheckTable);
        }

        private static void SetDeclare(DBTSViewModel vm, bool isDeclare)
        {
            vm.IsDeclare = isDeclare;
        }

        private static void SetTableKey(DBTSViewModel vm, string key)
        {
            vm.CheckTable = key;
        }

        private static void SetTableName(DBTSViewModel vm, string name)
        {
            vm.TableName = name;
        }

        /// <summary>XTAi取数: offered once the platform has linked XTAi (IsXtaiBgdFirst set)</summary>
        private static bool IsTaxDataFetchEnabled()
        {
            return GlobalSystemParam.IsXtaiBgdFirst.HasValue;
        }

        /// <summary>
        /// 切换实体 (AsEntity's setter posts it): the field map (.TableAndGridColumns GetTableFields, which the archive and the
        /// export read), the chosen table's columns, then .SettingAndQuery Query: its buttons, its search items, its rows from
        /// the first page
        /// </summary>
        private void ApplyEntity()
        {
            if (AsEntity == null)
                return;
            string name = AsEntity.GetType().Name;
            // the entity's fields and attribute groups (Setting's search items), as the DBTS tab takes its own
            EntityAttribute = GetTableFields() && tableFieldMap.ContainsKey(name) ? bizXmlLogic.GetEntityColums(tableFieldMap, name) : null;
            InitColumns(name);
            Query();
        }
        #endregion

        #region table choice (.LoadView, .WindowOpeners, .TableAndGridColumns)
        /// <summary>
        /// 表格列: the columns of the chosen table in the local database (DeclarationColumns: field, caption)
        /// become the grid's columns (BuildGridColumns)
        /// </summary>
        private void InitColumns(string name)
        {
            if (AsEntity == null)
                return;
            DeclarationColumns.Clear();
            foreach (string column in _dataBizLogic.GetTableColNames(GetEntityTableName(AsEntity.GetType().Name)))
            {
                DeclarationColumns[column] = column;
            }
            BuildGridColumns();
        }

        /// <summary>选中表: the table of the key is shown (LoadView)</summary>
        private void ShowTable(string tableKey)
        {
            LoadView(tableKey);
        }

        /// <summary>账套接口开关 (IsAccountBooksInterface): nothing in the built pieces reads it</summary>
        private static void SetAccountBooksInterface(bool isAccountBooksInterface)
        {
        }

        /// <summary>申报状态切换为已申报: the lists are reloaded for the declared rows</summary>
        private void ReloadDeclaredLists()
        {
            FillDataGridState();
        }

        private static object GetButtonTag(RadioButton button)
        {
            return button.Tag;
        }

        private static object GetButtonContent(RadioButton button)
        {
            return button.Content;
        }

        /// <summary>the element under the mouse (where the click started)</summary>
        private static object GetElementUnderMouse()
        {
            return Mouse.DirectlyOver;
        }

        /// <summary>勾选变化后: the select-all box follows the ticks</summary>
        private void UpdateSelectAllBox()
        {
            AllSelected();
        }

        private static void SetWindowDataContext(Window window, object dataContext)
        {
            window.DataContext = dataContext;
        }

        private static string GetPeriodDate(ColumnTemp period)
        {
            return period.ColumnDate;
        }

        private static string GetPeriodColumnInt(ColumnTemp period)
        {
            return period.ColumnInt;
        }

        private static string GetTaxableEntityName(TaxableServicesViewModel vm)
        {
            return vm.EntityName;
        }

        private static string GetDbtsEntityName(DBTSViewModel vm)
        {
            return vm.EntityName;
        }

        private static void SetSubtotalIsDeclare(SubtotalViewModel vm, bool isDeclare)
        {
            vm.IsSB = isDeclare;
        }

        private static void SetSubtotalPeriod(SubtotalViewModel vm, string period)
        {
            vm.QurreySBYM = period;
        }

        private static void SetSubtotalBatch(SubtotalViewModel vm, string batch)
        {
            vm.QurreySBNO = batch;
        }

        private void SetSubtotalFilter(SubtotalViewModel vm, string condition)
        {
            vm.FilterCondition = condition;
            vm.FilterParameters = _dataBizLogic.ConditionParameters; // every value of the condition's ? marks, in their order (the periods', the number search's "bgd_no like ?")
        }

        private static void SetSubtotalTableName(SubtotalViewModel vm, string tableName)
        {
            vm.TableName = tableName;
        }

        private static void InitialSubtotal(SubtotalViewModel vm)
        {
            vm.Initial();
        }

        private void ReportException(Exception ex)
        {
            ExceptionMethod(ex);
        }
        #endregion
    }

    /// <summary>按钮宽度与搜索提示 (LoadView)</summary>
    internal static class PublicClass
    {
        internal static DataGridLength BtnWidth(double width)
        {
            return new DataGridLength(width);
        }

        /// <summary>the search box's prompt: the prompt text with the field searched by</summary>
        internal static string SerachMsg(string prompt, string searchItem)
        {
            return (prompt ?? string.Empty) + (searchItem ?? string.Empty);
        }
    }

    /// <summary>外贸企业明细表的名称 (LoadView compares the chosen table's key with them)</summary>
    internal static class BusinessEntryType
    {
        internal enum State
        {
            出口报关单明细单证,
            PURCHASE_DETAIL_DECLARATION
        }
    }

    internal static class ExceptionExtensions
    {
        /// <summary>an error of the screen: logged and shown</summary>
        internal static void ShowError(this Exception ex, string caption)
        {
            MahAppsDialogs.MessageBox.ShowLog(ex, caption);
        }
    }
}
