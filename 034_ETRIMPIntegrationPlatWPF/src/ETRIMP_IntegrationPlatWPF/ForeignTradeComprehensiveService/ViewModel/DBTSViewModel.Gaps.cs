// Members of the agency page (委托代办) that its pieces call and that stand nowhere: the obfuscated
// fields of the column set-up and filter chips, the hidden-string lookup, the command handlers the
// pieces bind, the list query, and the steps the constructor runs. Written from their callers; the
// handlers use the page's own steps (ShowAddView, OpenUpdateForm, DeleteData, ImportData,
// ExportData, CxDeclaraData, ModifyViewData, QueryExecuteData, InputCollection).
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
        private static object gZ5dxDKPTejtnHRrg66i(int id)
        {
            return odhfId6bTnXywlA2FQ8.HeciA96vl6Zybd49vbb.b1uqHlraF03(id);
        }

        /// <summary>实体属性 of the page's table (LoadEntityProperty)</summary>
        private Dictionary<string, Dictionary<string, object>> mjTHx6RKUA;

        /// <summary>列信息 of the page's table (LoadDeclarationColumns)</summary>
        private Dictionary<string, Dictionary<string, string>> XcsHHa3Rtv = new Dictionary<string, Dictionary<string, string>>();

        private Dictionary<string, string> uJiHW0nBTU;

        private Action m16CZmcnvs;

        private Action<wtdb_info> kV8CkJQrWW;

        private Func<ListBoxItemClickWPF, string> BAXCvkPgf1;

        private ListBoxItemClickWPF _nsrdjChip, _userChip;

        /// <summary>the filter chips of the agent's credit code and of the consignor display code (made on the UI thread, at first use)</summary>
        private ListBoxItemClickWPF fZcHz4h0aZ
        {
            get { return _nsrdjChip ?? (_nsrdjChip = new ListBoxItemClickWPF("RemoveNsrdj")); }
        }

        private ListBoxItemClickWPF QhTHJGqbim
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

        /// <summary>申请表缓存 (piece .3 of the other half)</summary>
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
        private void IsnHdkWkbk(wtdb_info row)
        {
            row.IsChecked = SelectedDC.ContainsKey(row.GetKey());
        }

        /// <summary>a filter chip's text as the advanced filter reads it</summary>
        private static string OaEHOGtYH2(ListBoxItemClickWPF item)
        {
            return item.ShowText;
        }

        private void NoDataToTransfer()
        {
            WaitImg = false;
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "没有需要转入的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        #region 命令
        private void TMwxJHemtm()
        {
            ClearCheckBox();
            QueryData();
        }

        private void h1txzim3Lk()
        {
            QueryData();
        }

        private void Fu8H9lrrUQ(ExCommandParameter x)
        {
            SelectedCustomsCollection();
            JudgeIsAllSelected();
        }

        private void cXvH6DBJLp(ExCommandParameter x)
        {
            DoubleClickOpenChildForm(Application.Current.MainWindow);
        }

        private void asvHqKscmR()
        {
            IfAllSelectMethod(IsAllSelected);
        }

        private void yDLHSagSQ8()
        {
            ClearCheckBox();
            DeclarationsCollection.Clear();
            QueryData();
        }

        /// <summary>提取: the agency records taken over from the customer files</summary>
        private void zTlHA8sT9H()
        {
            WaitImg = true;
            Task.Factory.StartNew(() => GetDataFromWtdbAndRdxxToZfdb());
        }

        /// <summary>反馈: the feedback read-in window on the audit-feedback page</summary>
        private void hB6HcKWOIO()
        {
            ShowReadIn();
        }

        private void zjrHNjAMC6(ExCommandParameter x)
        {
            OnStateListBoxSelected(x);
        }

        /// <summary>高级筛选 (piece .4)</summary>
        private void uM9HT8OEKq()
        {
            ShowAdvancedFilter();
        }

        private void z9DHQYBgxm()
        {
            ClearFilter();
        }

        private void dCpH17VZfR(ExCommandParameter x)
        {
            QueryByNsrdjNo(x);
        }

        /// <summary>申报: the checked records go to the module's declaration window (piece .4)</summary>
        private void G7pHBcdnfr(MetroWindow w)
        {
            DeclareData(w);
        }

        /// <summary>
        /// 撤销申报: the records of the chosen record's application day (this version's wtdb_info
        /// keeps no application date: the day the record was added stands for it)
        /// </summary>
        private void pYgHkccvuP(MetroWindow w)
        {
            wtdb_info row = (SelectedDC.Values.FirstOrDefault() ?? SelectItem) as wtdb_info;
            DateTime day;
            if (row == null || !DateTime.TryParse(row.AddTime, out day))
            {
                ETRIMP_MessageBoxWPF.Show(w, "请先选择一条记录！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            string sqDate = day.ToString("yyyy-MM-dd");
            if (ETRIMP_MessageBoxWPF.Show(w, "申请日期：" + sqDate + "，确定撤销申报吗？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.确定取消) == true)
                CxDeclaraData(sqDate);
        }

        /// <summary>打印: the print window of the module</summary>
        private void xKIHtClgOg(MetroWindow w)
        {
            View.FTCSPrint print = new View.FTCSPrint();
            print.Owner = w;
            print.ShowDialog();
        }

        private void BtnModify_Click(object w)
        {
            OpenUpdateForm(w, false);
        }

        private void BtnAdd_Click(object w)
        {
            if (ShowAddView(w) == true)
                QueryData();
        }

        private void BtnDelete_Click(MetroWindow w)
        {
            if (SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(w, "请先选择一条记录！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            if (ETRIMP_MessageBoxWPF.Show(w, "确定删除选中的记录？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.确定取消) == true)
                DeleteData();
        }

        private void BtnImport_Click(object w)
        {
            ImportData(w);
        }

        private void BtnExport_Click(Window w)
        {
            ExportData(w);
        }
        #endregion
    }

    /// <summary>Column-name constants of the agency transfer (piece .3)</summary>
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
