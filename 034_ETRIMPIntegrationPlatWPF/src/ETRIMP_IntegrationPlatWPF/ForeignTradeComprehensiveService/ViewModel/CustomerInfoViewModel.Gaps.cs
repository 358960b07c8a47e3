// Members of the customer-file page (客户档案) of the foreign-trade service module that its pieces
// call and that stand nowhere: the obfuscated fields of the column set-up and the filter chips, the
// command handlers the first piece binds (each runs the page's own step: OnNewClick, OnModifyClick,
// DeleteData, OnImportClick, OnDataExportClick, OnRefreshClick, OnLoadControlsData, OnCheckClick_2,
// OnGlanceIntoClick, OnSelectClick, AdvancedFilterSelectChange, BackMode), the load steps of the
// constructor, and the counts query. Written from their callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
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
    public partial class CustomerInfoViewModel : ObservableObject
    {
        /// <summary>实体属性 of khxx_info (ConfigEntityDefinitions)</summary>
        private Dictionary<string, Dictionary<string, object>> _entityProperty;

        /// <summary>列信息 of khxx_info (LoadInitialGridColumns)</summary>
        private Dictionary<string, Dictionary<string, string>> _entityColumns = new Dictionary<string, Dictionary<string, string>>();

        private Dictionary<string, string> Mrtqq201QQt;

        /// <summary>the customer whose area a new customer takes (none chosen: null)</summary>
        private ParentClass _areaSourceCustomer;

        private ListBoxItemClickWPF _stateChip, _workChip, _nsrdjChip;

        /// <summary>the filter chips of the state, the work type and the taxpayer number (made on the UI thread, at first use)</summary>
        private ListBoxItemClickWPF StateChip
        {
            get { return _stateChip ?? (_stateChip = new ListBoxItemClickWPF("RemoveState")); }
        }

        private ListBoxItemClickWPF WorkChip
        {
            get { return _workChip ?? (_workChip = new ListBoxItemClickWPF("RemoveStateWork")); }
        }

        private ListBoxItemClickWPF NsrdjChip
        {
            get { return _nsrdjChip ?? (_nsrdjChip = new ListBoxItemClickWPF("RemoveNsrdj")); }
        }

        /// <summary>the page opens only with khxx_info's attributes at hand</summary>
        private bool CanLoad()
        {
            return ConfigEntityDefinitions();
        }

        /// <summary>columns from the attributes, then the grid</summary>
        private void LoadData()
        {
            LoadInitialGridColumns("khxx_info");
            InitialCall();
        }

        /// <summary>the counts shown above the list are read again</summary>
        private void RefreshLineChart()
        {
            RaisePropertyChanged("ShowCustomerSumCount");
            RaisePropertyChanged("ShowTmsbaCustomerCount");
            RaisePropertyChanged("ShowWtdbCustomerCount");
            RaisePropertyChanged("ShowZfdbCustomerCount");
            RaisePropertyChanged("ShowYbjCustomerCount");
        }

        /// <summary>a failed step: logged, and the message shown when one is given</summary>
        private void HandleException(Exception ex, string message = "")
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
            if (!string.IsNullOrEmpty(message))
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }

        private void MessageLog(Exception ex, string where)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, where);
        }

        /// <summary>查看: the chosen customer read-only</summary>
        private void OpenViewForm(object parentWindow)
        {
            OpenUpdateForm(parentWindow ?? Application.Current.MainWindow, true);
        }

        /// <summary>勾选后: the header box follows the rows</summary>
        private void BirdView()
        {
            CheckIsAllSelected();
        }

        #region 命令
        /// <summary>a state/work-type entry chosen: its filter chip (SelectCompareCondition)</summary>
        private void Window_MouseLeftButtonDown(ExCommandParameter x)
        {
            SelectCompareCondition(x);
        }

        /// <summary>the taxpayer-number search: its filter chip (Search)</summary>
        private void InvoiceQuery_Click(ExCommandParameter x)
        {
            Search(x);
        }

        private void AdvancedFilter_Click()
        {
            AdvancedFilterSelectChange();
        }

        private void EmptyFilter_MouseLeftButtonDown()
        {
            BackMode();
        }

        private void OnImport(object w)
        {
            OnImportClick(w);
        }

        private void OnExport(Window w)
        {
            OnDataExportClick(w);
        }

        private void OnPageCurrentChanged()
        {
            QueryData();
        }

        private void OnLoaded()
        {
            OnLoadControlsData();
        }

        private void OnDataGridDeclarationSourceUpdated(ExCommandParameter x)
        {
            OnCheckClick_2(x);
        }

        private void OnDataGridDoubleClick(ExCommandParameter x)
        {
            OnGlanceIntoClick(x);
        }

        private void OnCheckAll()
        {
            OnSelectClick();
        }

        private void OnRefresh()
        {
            OnRefreshClick();
        }

        private void OnAdd(object w)
        {
            OnNewClick(w);
        }

        private void OnModify(object w)
        {
            OnModifyClick(w);
        }

        /// <summary>信息检测: the checked customers (none checked: all on the condition) in the information check window</summary>
        private void OnInfoDetect(MetroWindow w)
        {
            DetectSelected(w);
        }

        private void OnDelete(MetroWindow w)
        {
            DeleteSelected(w);
        }

        /// <summary>生成备案: the record window for the checked customers</summary>
        private void OnCreatBA(MetroWindow w)
        {
            CreateRecords(w);
        }
        #endregion
    }

    /// <summary>statements of the customer page that 011's WZFBizLogic runs under other names</summary>
    internal static class CustomerPageLogicExtensions
    {
        /// <summary>
        /// 命名查询: "User_Get_CustomerSumCount" counts the customers in all and by their three
        /// report flags; a customer with none of them set counts under the last column.
        /// </summary>
        public static DataSet QueryDatas(this WZFBizLogic logic, string queryName)
        {
            if (queryName != "User_Get_CustomerSumCount")
                return null;
            return logic.QueryTable("select count(*) as 企业总数, "
                + "sum(case when tmsba_flag = '1' then 1 else 0 end) as 已推送信息报送企业数, "
                + "sum(case when wtdb_flag = '1' then 1 else 0 end) as 已委托数据报送企业数, "
                + "sum(case when zfdb_flag = '1' then 1 else 0 end) as 完成项下申报企业数, "
                + "sum(case when coalesce(tmsba_flag, '') <> '1' and coalesce(wtdb_flag, '') <> '1' and coalesce(zfdb_flag, '') <> '1' then 1 else 0 end) as 已拥有电商资质企业数 "
                + "from khxx_info");
        }

        /// <summary>评级查询: the statement the caller hands (the record creation hands none: no result)</summary>
        public static DataSet QueryData(this IntelligentBussinessInformationCheckScore logic, string sql, string args)
        {
            return string.IsNullOrWhiteSpace(sql) ? null : new WZFBizLogic().QueryTable(sql + args);
        }

        /// <summary>访问规则数: no rule store is named in this code, so none (0)</summary>
        public static int GetAccessRulesCount(this WZFBizLogic logic, string ruleName, string args)
        {
            return 0;
        }

        /// <summary>记录数 of the given table (the page passes "p")</summary>
        public static int selectRecordCount(this WZFBizLogic logic, string tableName, string args)
        {
            try
            {
                return logic.Sel_TabCount(tableName, args);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "selectRecordCount");
                return 0;
            }
        }

        /// <summary>a saved row's state before it goes back into the list: its key is taken again</summary>
        public static void RefreshState(this ParentClass entity)
        {
            entity.SetKey();
        }

        public static void ShowAndRecordExceptionMessage(this ETRIMP_BusinessLogic.PlatformProcessing logic, Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, message, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }
    }
}
