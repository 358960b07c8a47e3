// Members of the overdue page that its pieces call and that stand nowhere: the obfuscated fields
// (current business type, table, condition, column settings, logic object), the command handlers
// the first piece binds, and the steps of the left-out pieces the built ones call (Query,
// RefreshCollectionWuxx). Written from their callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DradaZo;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class OverdueViewModel : ObservableObject
    {
        /// <summary>the hub shows the page through the shared instance, so it exists from the start</summary>
        static OverdueViewModel()
        {
            instance = new OverdueViewModel();
        }

        /// <summary>当前业务类型 (set by UpdateGridDataByThread from the chosen button)</summary>
        private string _businessType;

        /// <summary>当前表名/视图名 (GetEntityName)</summary>
        private string _tableName;

        /// <summary>查询条件 of the right list (the chosen left row)</summary>
        private string _rightListCondition;

        /// <summary>定位: month+batch of the left row to choose again after the list is read (none: the first row)</summary>
        private string _locateKey;

        /// <summary>列设置 of the current table (OSSParam.EntityXml)</summary>
        private Dictionary<string, Dictionary<string, string>> _columnSettings = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>the page's overdue logic (the field the constructor sets up)</summary>
        private OverDueLogic rk462AfEx4S
        {
            get { return OverDueLogic; }
        }

        private void InitControls()
        {
            PageSizeList = new List<int> { 20, 50, 100 };
            PageSize = PageSizeList[0];
            PageCurrent = 1;
        }

        /// <summary>first load: the query runs off the UI thread (ThreadQuery must not run on it)</summary>
        private void InitializeOnUiThread()
        {
            Task.Factory.StartNew(() => ThreadQuery());
        }

        private void Dis_Watting()
        {
            WaitImg = true;
        }

        private void Close_Watting()
        {
            WaitImg = false;
        }

        /// <summary>
        /// Loads the left list (records grouped by month and batch) and the right list (the records
        /// of the current table on the chosen month and batch, current page, read as the record type
        /// of the business type, so that OpenWin hands its dialog the row's key).
        /// </summary>
        private void Query()
        {
            ObservableCollection<WuXXInfoEntity> left = new ObservableCollection<WuXXInfoEntity>();
            try
            {
                left = new ObservableCollection<WuXXInfoEntity>(rk462AfEx4S.GetWuXXInfoGroupBySbymAndSbpc());
            }
            catch (Exception ex)
            {
                // the first commit's grouping statement (TOP, tb_wuxx_dz ...) is one the local SQLite database refuses:
                // logged, and the right list is still read (all months)
                HandleException(ex);
            }
            ObservableCollection<ParentClass> right = new ObservableCollection<ParentClass>();
            int count = 0;
            Type rowType;
            if (!string.IsNullOrEmpty(_tableName))
            {
                if (!OverdueTypes.TryGetValue(_businessType ?? string.Empty, out rowType))
                    rowType = typeof(WuXXInfoEntity);
                try
                {
                    right = new ObservableCollection<ParentClass>(QueryTypeRows(rowType, out count));
                }
                catch (Exception ex)
                {
                    // a paged read that fails is logged; the left list is still shown
                    HandleException(ex);
                }
            }
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DataGridQuickUpdate.CopyCollection(WuxxInfoLeftList, left);
                DataGridQuickUpdate.CopyCollection(WuxxInfoRightList, right);
                NMax = count;
            }));
        }

        /// <summary>
        /// The business types of the window's type buttons, as OpenWin opens them: the table each one's
        /// dialog saves to and its record type (the SC dialogs name their tables by hidden strings, so
        /// the WM tables stand for them).
        /// </summary>
        private static readonly Dictionary<string, Type> OverdueTypes = new Dictionary<string, Type>
        {
            { "无需报关单", typeof(WuXXInfoEntity) },
            { "新型贸易方式", typeof(XXCXEntity) },
            { "延期申报", typeof(YqsbEntity) },
            { "出口后续申请", typeof(Entities.PlatFormEntities.WM.bnsh2_info) },
            { "出口收结汇情况申报", typeof(Entities.PlatFormEntities.WM.cksh2_info) },
            { "市场采购证明申请单", typeof(scnlqk_info) },
            { "服贸退税结算", typeof(fktxjs_info) },
            { "发票核查登记查询", typeof(fphtsj_info) },
        };

        private static readonly Dictionary<string, string> OverdueTypeTables = new Dictionary<string, string>
        {
            { "无需报关单", "ys_wuxx_info" },
            { "新型贸易方式", "xxcx" },
            { "延期申报", "tradeCommon.YqsbEntity" },
            { "出口后续申请", "bnsh2_info" },
            { "出口收结汇情况申报", "cksh2_info" },
            { "市场采购证明申请单", "scnlqk_info" },
            { "服贸退税结算", "fktxjs_info" },
            { "发票核查登记查询", "fphtsj_info" },
        };

        /// <summary>the table of a business type (GetEntityName's other keys name their views themselves)</summary>
        private static string OverdueTypeTable(string type)
        {
            string table;
            return OverdueTypeTables.TryGetValue(type ?? string.Empty, out table) ? table : null;
        }

        /// <summary>the column settings of a table (OSSParam.EntityXml, from Property.xml); none there: its record type's properties, all shown</summary>
        private Dictionary<string, Dictionary<string, string>> ColumnSettingsOf(string table)
        {
            Dictionary<string, Dictionary<string, string>> settings;
            if (table != null && OSSParam.EntityXml != null && OSSParam.EntityXml.TryGetValue(table, out settings))
                return settings;
            settings = new Dictionary<string, Dictionary<string, string>>();
            Type rowType;
            if (OverdueTypes.TryGetValue(_businessType ?? string.Empty, out rowType))
            {
                foreach (System.Reflection.PropertyInfo p in rowType.GetProperties().Where(p => p.DeclaringType == rowType && p.GetIndexParameters().Length == 0))
                    settings[p.Name] = new Dictionary<string, string> { { "IS_SHOW", "Y" }, { "COLUMN_TITLE", p.Name } };
            }
            return settings;
        }

        /// <summary>
        /// The month and batch columns of the record types whose table has no batch column (null), as their
        /// entities (043) name them; the views and the other types use sb_ym / sb_pc.
        /// </summary>
        private static readonly Dictionary<Type, string[]> MonthBatchColumns = new Dictionary<Type, string[]>
        {
            { typeof(YqsbEntity), new[] { "sb_ym", null } },
            { typeof(scnlqk_info), new[] { "sb_ym", null } },
            { typeof(fktxjs_info), new[] { "sb_ym", null } },
        };

        private string[] MonthBatchOf()
        {
            Type rowType;
            string[] columns;
            if (OverdueTypes.TryGetValue(_businessType ?? string.Empty, out rowType) && MonthBatchColumns.TryGetValue(rowType, out columns))
                return columns;
            return new[] { "sb_ym", "sb_pc" };
        }

        /// <summary>
        /// The rows of the current type's table on the chosen month and batch (all where none is chosen), one page,
        /// through the first commit's paged read (OverDueLogic.GetDataOnCondition); the month and batch go with the
        /// condition as its parameters (008 DataOperationFunctions.WithValues).
        /// </summary>
        private IEnumerable<ParentClass> QueryTypeRows(Type rowType, out int count)
        {
            string condition = GetSelectedIds();
            string where = condition.Length == 0 ? string.Empty : EvmeBex.DataOperationFunctions.WithValues(" and " + condition, SelectedIdValues().ToArray());
            object[] args = { _tableName, where, null, PageSize > 0 ? PageSize : 20, PageCurrent > 0 ? PageCurrent : 1, 0, new[] { MonthBatchOf()[0] } };
            System.Collections.IEnumerable list = (System.Collections.IEnumerable)typeof(OverDueLogic).GetMethod("GetDataOnCondition").MakeGenericMethod(rowType)
                .Invoke(rk462AfEx4S, args);
            count = (int)args[5];
            return list == null ? new List<ParentClass>() : list.Cast<ParentClass>().ToList();
        }

        /// <summary>the condition of the chosen left row, the type's month and batch as parameters (their values: SelectedIdValues)</summary>
        private string GetSelectedIds()
        {
            List<string> values = SelectedIdValues();
            string[] columns = MonthBatchOf();
            return values.Count == 0 ? string.Empty : values.Count == 1 ? columns[0] + " = ?" : columns[0] + " = ? and " + columns[1] + " = ?";
        }

        private List<string> SelectedIdValues()
        {
            WuXXInfoEntity row = WuxxInfoLeftSelectItem;
            List<string> values = new List<string>();
            if (row != null && !string.IsNullOrEmpty(row.sb_ym))
            {
                values.Add(row.sb_ym);
                if (!string.IsNullOrEmpty(row.sb_pc) && MonthBatchOf()[1] != null)
                    values.Add(row.sb_pc);
            }
            return values;
        }

        private string GetManagementType()
        {
            return GetSelectedIds();
        }

        private void ToAddToSelectedDC(ParentClass item)
        {
            item.Selected = true;
        }

        /// <summary>a dialog saved a record: the lists are read again</summary>
        public void RefreshCollectionWuxx(ParentClass dataEntity, string keyValue)
        {
            Task.Factory.StartNew(() => ThreadQuery());
        }

        #region 命令
        /// <summary>a row's box was ticked or cleared: the selection follows it</summary>
        private void CheckTable(object x)
        {
            ParentClass row = x as ParentClass;
            if (row == null)
                return;
            string key = row.GetKey();
            if (row.Selected)
                SelectedDC[key] = row;
            else
                SelectedDC.Remove(key);
            CheckIsAllSelected();
        }

        private void SelectionChanged(ExCommandParameter x)
        {
            CheckAllFieldsRow(x);
        }

        private void CheckAllItem()
        {
            CheckAllMethod();
        }

        /// <summary>the grid's check box binding updated: the current row's selection follows it</summary>
        private void DataGridDeclaration_SourceUpdat(ExCommandParameter x)
        {
            DataGrid grid = x == null ? null : x.Sender as DataGrid;
            if (grid != null)
                CheckTable(grid.CurrentItem);
        }

        private void Refresh(MetroWindow w)
        {
            Task.Factory.StartNew(() => ThreadQuery());
        }

        /// <summary>新增: the current type's dialog with no record, so it starts a new one</summary>
        private void Add(MetroWindow w)
        {
            ParentClass keep = SelectItem;
            SelectItem = new ParentClass();
            try
            {
                OpenWin(false);
            }
            finally
            {
                SelectItem = keep;
            }
        }

        private void Edit(MetroWindow w)
        {
            OpenWin(false);
        }

        private void DataGridSBDoubleClick(ExCommandParameter x)
        {
            OpenWin(false);
        }

        private void Delete(MetroWindow w)
        {
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(w, "请选择数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            DeleteData();
        }
        #endregion

        #region 下载模板与异步加载 (steps of piece .RelateAndTemplate)
        /// <summary>the page's table is chosen only when the window offers it as a template (SelectTable throws for any other)</summary>
        private static void SelectTemplateTable(ElraDor.ViewModel.DownloadTemplateViewModelBase vm, string tableName)
        {
            if (vm != null && !string.IsNullOrEmpty(tableName) && vm.TableCollections.Any(t => t.Key == tableName))
                vm.SelectTable(tableName);
        }

        private void ClearLeftList(ObservableCollection<WuXXInfoEntity> list)
        {
            list.Clear();
        }

        private void ClearRightListAndSelection(ObservableCollection<ParentClass> list)
        {
            list.Clear();
            SelectedDC.Clear();
            IsAllSelected = false;
        }

        /// <summary>邮政无纸化: the postal paperless mode, read from the declaration system type</summary>
        private bool IsPostalPaperless()
        {
            return ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.DZKW;
        }

        /// <summary>after the linking window closed: the selection is cleared</summary>
        private void ClearSelection()
        {
            SelectedDC.Clear();
            IsAllSelected = false;
        }

        private void HandleException(Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OverdueViewModel");
        }
        #endregion
    }

    /// <summary>消息: code and message of a failure, logged and shown</summary>
    internal static class WindowHelper
    {
        public static void ShowMessage(string code, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(message), code);
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>日志 under the names the overdue pieces call</summary>
    internal static class LoggerHelper
    {
        public static void Error(System.Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "Overdue");
        }
    }

    internal static class OverdueExceptionExtensions
    {
        public static void WriteExceptionLog(this System.Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }
    }

    /// <summary>审核标志 values the pieces compare sh_flag with</summary>
    internal static class StaticParams
    {
        internal static class MessageType
        {
            /// <summary>退回重报 (plain value: nothing in the code names it)</summary>
            public const string GoAgain = "2";
        }
    }

    /// <summary>逾期查询 with one sort column (the form piece .DialogsAndQuery calls)</summary>
    internal static class OverDueLogicExtensions
    {
        public static System.Collections.Generic.IList<T> GetDataOnCondition<T>(this DradaZo.OverDueLogic logic, string tableName, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string orderby)
        {
            return logic.GetDataOnCondition<T>(tableName, condition, groupby, pageSize, currentIndex, out recordOut, string.IsNullOrEmpty(orderby) ? new string[0] : new[] { orderby });
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>IntelligentReportDataCheckLogic members of its left-out piece .OrderSbno that the overdue page's call proxies name</summary>
    internal static class OverdueCheckLogicExtensions
    {
        /// <summary>加密外综企业 query: its statement is a hidden string (id 641654), looked up and run; none (empty) runs nothing</summary>
        public static System.Data.DataSet GetCrypt_wzhqy(this DradaZo.IntelligentReportDataCheckLogic logic)
        {
            string sql = StringResources.HiddenStrings.Get(641654);
            return string.IsNullOrEmpty(sql) ? null : new EvmeBex.DataOperate().Query(sql);
        }
    }
}

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// Texts of the declare window after an export to the documents folder (OverdueViewModel.BatchLists
    /// ExportGuidDirectory); their resource table is absent, the texts are written plainly.
    /// </summary>
    internal static class ResourceCommon
    {
        public const string DropPicture = "导出";
        public const string DropExportPath = "已导出到指定的单据目录";
    }
}
