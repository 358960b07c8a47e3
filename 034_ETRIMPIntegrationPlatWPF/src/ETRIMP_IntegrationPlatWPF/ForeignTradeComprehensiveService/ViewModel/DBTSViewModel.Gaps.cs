// Members of the agency page (委托代办) that its pieces call and that stand nowhere: the obfuscated
// fields of the column set-up and filter chips, the hidden-string lookup, the obfuscated command
// handlers of .CommandsAndColumns that hand on to .FilterAndDeclare's steps, the small members the other half's .Operations handlers and .SingleWindowDeclare
// call (log title, header tick, chosen row, record extension, list choice), the list query, and the
// steps the constructor runs. Written from their callers. The page's add/modify/delete/import,
// refresh, extract, tick and select-all handlers are the other half's .Operations; cancel and print are .SingleWindowDeclare.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DradaZo;
using Entities;
using Entities.WM.WZFEntities;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>hidden strings of this page: the lookup the suite uses (it returns string.Empty)</summary>
        private static object HiddenString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>实体属性 of the page's table (LoadEntityProperty)</summary>
        private Dictionary<string, Dictionary<string, object>> _entityProperty;

        /// <summary>列信息 of the page's table (LoadDeclarationColumns)</summary>
        private Dictionary<string, Dictionary<string, string>> _entityColumns = new Dictionary<string, Dictionary<string, string>>();

        private Dictionary<string, string> uJiHW0nBTU;

        private Action _showReadInAction;

        private Action<wtdb_info> _markIfSelectedAction;

        private Func<ListBoxItemClickWPF, string> _showTextSelector;

        private ListBoxItemClickWPF _nsrdjChip, _userChip;

        /// <summary>the filter chips of the agent's credit code and of the consignor display code (made on the UI thread, at first use)</summary>
        private ListBoxItemClickWPF NsrdjChip
        {
            get { return _nsrdjChip ?? (_nsrdjChip = new ListBoxItemClickWPF("RemoveNsrdj")); }
        }

        private ListBoxItemClickWPF UserChip
        {
            get { return _userChip ?? (_userChip = new ListBoxItemClickWPF("RemoveUser")); }
        }

        /// <summary>a failed step: logged, and the message shown when one is given</summary>
        private void HandleException(Exception ex, string message = "")
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
            if (!string.IsNullOrEmpty(message))
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>申请表缓存 (the other half's .ReportCache)</summary>
        private List<ParentClass> dbtsList = new List<ParentClass>();

        /// <summary>读取: the current page of the table on the filter chips' condition</summary>
        public void QueryData()
        {
            WaitImg = true;
            Task.Factory.StartNew(() =>
            {
                int total = 0;
                ObservableCollection<ParentClass> rows = new ObservableCollection<ParentClass>();
                try
                {
                    rows = QueryExecuteData(Application.Current.Dispatcher.Invoke(() => InputCollection()), PageSize, PageCurrent, out total);
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DBTSViewModel.QueryData");
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DeclarationsCollection = rows;
                    NMax = total;
                    SelectedCustomsCollection();
                    ModifyViewData();
                    WaitImg = false;
                }));
            });
        }

        /// <summary>全选: every row of the table on the current condition</summary>
        private Dictionary<string, ParentClass> SelectAllByCondition(string condition)
        {
            Dictionary<string, ParentClass> selected = new Dictionary<string, ParentClass>();
            int total;
            foreach (ParentClass row in QueryExecuteData(condition, int.MaxValue, 1, out total))
            {
                row.IsChecked = true;
                selected[row.GetKey()] = row;
            }
            foreach (ParentClass row in DeclarationsCollection)
                row.IsChecked = selected.ContainsKey(row.GetKey());
            return selected;
        }

        /// <summary>页面按钮: the page opens only with its table's attributes at hand</summary>
        private bool Botton_Color()
        {
            return LoadEntityProperty();
        }

        private void Init_ListBoxItems()
        {
            ListBoxItems.Clear();
            EmptyFilterVisibility = Visibility.Hidden;
            PageSizeList = new List<int> { 20, 50, 100 };
            PageSize = PageSizeList[0];
            PageCurrent = 1;
        }

        /// <summary>each row read from the table: nothing selected yet unless it was before</summary>
        private void MarkIfSelected(wtdb_info row)
        {
            row.IsChecked = SelectedDC.ContainsKey(row.GetKey());
        }

        /// <summary>a filter chip's text as the advanced filter reads it</summary>
        private static string GetShowText(ListBoxItemClickWPF item)
        {
            return item.ShowText;
        }

        private void NoDataToTransfer()
        {
            WaitImg = false;
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "没有需要转入的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        #region 命令
        private void ClearCheckBoxAndQueryData()
        {
            ClearCheckBox();
            QueryData();
        }

        private void ExecuteDoubleClickOpenChildForm(ExCommandParameter x)
        {
            DoubleClickOpenChildForm(Application.Current.MainWindow);
        }

        /// <summary>反馈: the feedback read-in window on the audit-feedback page</summary>
        private void ExecuteShowReadIn()
        {
            ShowReadIn();
        }

        private void ExecuteStateListBoxSelected(ExCommandParameter x)
        {
            OnStateListBoxSelected(x);
        }

        /// <summary>高级筛选 (piece .FilterAndDeclare)</summary>
        private void ExecuteShowAdvancedFilter()
        {
            ShowAdvancedFilter();
        }

        private void ExecuteClearFilter()
        {
            ClearFilter();
        }

        private void ExecuteQueryByNsrdjNo(ExCommandParameter x)
        {
            QueryByNsrdjNo(x);
        }

        /// <summary>申报: the checked records go to the module's declaration window (piece .FilterAndDeclare)</summary>
        private void ExecuteDeclareData(MetroWindow w)
        {
            DeclareData(w);
        }
        #endregion

        #region members the handlers of the other half's .Operations and of .SingleWindowDeclare call
        /// <summary>the page's title in its exception log (.SingleWindowDeclare UnComHandMsg, .Operations currtTitle)</summary>
        private const string UnComHandMsg = "委托代办";

        private string currtTitle = UnComHandMsg;

        /// <summary>a failed handler: logged under the page's title</summary>
        private void DCExceptionLog(Exception ex, string title)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, title);
        }

        /// <summary>自行新增: the add form, as 新增 opens it</summary>
        private void AddSelf(Window w)
        {
            ShowAddView(w);
        }

        /// <summary>after a row's tick changed: the header tick follows the rows</summary>
        private void ModifyUiComponent()
        {
            JudgeIsAllSelected();
        }

        /// <summary>the clicked row becomes the page's chosen record (the one modify and print read)</summary>
        private void DataChangeForbindDetailUi(object row)
        {
            SelectItem = row as ParentClass;
        }
        #endregion
    }

    internal static class DbtsPageExtensions
    {
        /// <summary>扩展属性: the record's value of that name as text, "" when the record has none (wtdb_info has no businessType or operationType)</summary>
        public static string Extension(this ParentClass row, string name)
        {
            System.Reflection.PropertyInfo property = row.GetType().GetProperty(name);
            object value = property == null ? null : property.GetValue(row, null);
            return value == null ? "" : value.ToString();
        }

        /// <summary>the item chosen in the list control that raised the event</summary>
        public static object ItemsControlSelectItem(this ExCommandParameter parameter)
        {
            System.Windows.Controls.Primitives.Selector list = parameter.Sender as System.Windows.Controls.Primitives.Selector;
            return list == null ? null : list.SelectedItem;
        }
    }

    /// <summary>Column-name constants of the agency transfer (piece .CountsAndSelection)</summary>
    internal static class Parameter
    {
        public const string WTDB_Ycgs = "ycgs";
        public const string WTDB_Jkgs = "jkgs";
        public const string WTDB_Jyqx = "jyqx";
        public const string WTDB_Spmc = "spmc";
        public const string ZFDBTS_Table = "zfdbts_info";
        /// <summary>the column-info key of a column's title (as the entity column lists hold it)</summary>
        public const string COMPANY_ConstName = "COLUMN_TITLE";
    }

    internal static class GeneralMethod
    {
        public static int VToInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
    }

    internal static class GenerateKeyID
    {
        public static Guid GetKeyID
        {
            get { return Guid.NewGuid(); }
        }
    }

    internal static class FtcsStringExtensions
    {
        /// <summary>下一个编号: the number in the id plus one, with the id's width kept</summary>
        public static string NextId(this string id)
        {
            long number;
            if (string.IsNullOrEmpty(id) || !long.TryParse(id, out number))
                return "1";
            return (number + 1).ToString().PadLeft(id.Length, '0');
        }
    }

    /// <summary>statements of the pages that 011's WZFBizLogic runs under other names</summary>
    internal static class WZFBizLogicExtensions
    {
        public static object ExcuteSql(this WZFBizLogic logic, string sql)
        {
            return string.IsNullOrWhiteSpace(sql) ? null : logic.QueryTable(sql);
        }

        public static int DeleteDatasCommand(this WZFBizLogic logic, string sql)
        {
            return string.IsNullOrWhiteSpace(sql) ? 0 : logic.ExecuteSql(sql);
        }

        /// <summary>限制提示: the count the given statement returns (none given: 0)</summary>
        public static int XZTSSetGetStatement(this WZFBizLogic logic, string sql, string args)
        {
            if (string.IsNullOrWhiteSpace(sql))
                return 0;
            object value = logic.GetSclareData(sql + args);
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>系统参数上限: no parameter store is named in this code, so no raised limit (0)</summary>
        public static int GetSysParamEntitysMaxNum(this WZFBizLogic logic, string paramNo, string args)
        {
            return 0;
        }
    }
}
