/*
 * Runs a paged list screen for two record types, cksh_erp and bnsh_erp, on top of RCBaseViewModel.
 * A menu click sets MenuTag and AsEntity, sets button visibility and runs the first query. Later
 * overrides switch on that tag, or on AsEntity's type name, to pick the entity type, filter keys,
 * dialog window and export columns. InputCollection copies the filter text from the bound
 * properties into the shared QueryDic before the base class combines it, and QueryExecuteData then
 * fetches one page through _bizLogic. Add and edit open a modal dialog whose view model reports
 * its changes back through OnChangedDatasChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
using Entities;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ResourceDic.Windows;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.ExchangeEarnings;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.ExchangeEarnings;
using ElraDor;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 换汇和收汇核销单视图模型
    /// </summary>
    public class ExchangeEarningsViewModel : RCBaseViewModel
    {
        #region Properties

        /// <summary>
        /// Both menu branches set this to Collapsed. Every setter in this region raises
        /// PropertyChanged on each assignment, even when the value does not change.
        /// </summary>
        private Visibility _btnRecoverVisibility;
        /// <summary>
        /// 还原菜单的可见性
        /// </summary>
        public Visibility BtnRecoverVisibility
        {
            get { return _btnRecoverVisibility; }
            set
            {
                _btnRecoverVisibility = value;
                RaisePropertyChanged("BtnRecoverVisibility");
            }
        }

        /// <summary>
        /// Both menu branches set this to Visible.
        /// </summary>
        private Visibility _allVisibility;
        /// <summary>
        /// 总List可见性
        /// </summary>
        public Visibility SpztAllVisibility
        {
            get { return _allVisibility; }
            set
            {
                _allVisibility = value;
                RaisePropertyChanged("SpztAllVisibility");
            }
        }


        /// <summary>
        /// Query filter for both menus; a null or empty value leaves it out of QueryDic.
        /// </summary>
        private string _name;
        /// <summary>
        /// 出口企业名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// QueryConditionList does not read this field; Reset clears it to an empty string.
        /// </summary>
        private string _cyr;
        /// <summary>
        /// 申报单位-创建人
        /// </summary>
        public string Cyr
        {
            get { return _cyr; }
            set
            {
                _cyr = value;
                RaisePropertyChanged("Cyr");
            }
        }

        /// <summary>
        /// Filter used only by the cksh_erp menu.
        /// </summary>
        private string _xy_no;
        /// <summary>
        /// 统一信用代码
        /// </summary>
        public string Xy_no
        {
            get { return _xy_no; }
            set
            {
                _xy_no = value;
                RaisePropertyChanged("Xy_no");
            }
        }

        /// <summary>
        /// Not added to QueryDic here; Reset sets it to null rather than an empty string.
        /// </summary>
        private string _spzt;
        /// <summary>
        /// 审批状态
        /// </summary>
        public string Spzt
        {
            get { return _spzt; }
            set
            {
                _spzt = value;
                RaisePropertyChanged("Spzt");
            }
        }

        /// <summary>
        /// Not read by QueryConditionList; only cleared by Reset.
        /// </summary>
        private string _Hd_mc;
        /// <summary>
        /// 核销类型
        /// </summary>
        public string Hd_mc
        {
            get { return _Hd_mc; }
            set
            {
                _Hd_mc = value;
                RaisePropertyChanged("Hd_mc");
            }
        }



        #endregion

        #region Functions

        /// <summary>
        /// 查询执行
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页显示行数</param>
        /// <param name="currentPage">当前页数</param>
        /// <param name="displayCount">总条数</param>
        /// <returns>可观察集合</returns>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // displayCount is an out parameter and must be assigned on every path, so an unmatched
            // entity type returns an empty collection with a count of 0.
            displayCount = 0;

            ObservableCollection<ParentClass> queryResult = new ObservableCollection<ParentClass>();

            switch (AsEntity.GetType().Name)
            {
                case "bnsh_erp":
                    // The first argument is "create_time desc," followed by the entity type name,
                    // e.g. "create_time desc,bnsh_erp", and each returned row is wrapped as a
                    // ParentClass item.
                    queryResult = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<bnsh_erp>("create_time desc," + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "cksh_erp":
                    queryResult = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<cksh_erp>("create_time desc," + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                default:
                    break;
            }
            return queryResult;
        }

        /// <summary>
        /// 初始化调用
        /// </summary>
        protected override void InitialCall()
        {
            // Base initialisation runs first. AsEntity must already be set by a menu click because
            // its type name is read here.
            base.InitialCall();
            SetEntityAtributeMinlenth(AsEntity.GetType().Name, MenuTag);
        }

        /// <summary>
        /// 组合输入的查询条件
        /// </summary>
        /// <returns>组合后的条件</returns>
        public override string InputCollection()
        {
            // QueryDic is rebuilt from the current field values before the base class combines it,
            // so the conditions match what is on screen now.
            QueryConditionList();
            return base.InputCollection();
        }

        /// <summary>
        /// 修改视图数据
        /// </summary>
        public override void ModifyViewData()
        {
            switch (AsEntity.GetType().Name)
            {
                case "cksh_erp":
                    break;
                case "bnsh_erp":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 查询条件列表
        /// </summary>
        private void QueryConditionList()
        {
            // Cleared first so filters from an earlier search, or from the other menu, do not
            // carry over.
            QueryDic.Clear();

            switch (MenuTag)
            {
                case "cksh_erp":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        // Null or empty values are skipped, so a blank field adds no condition.
                        QueryDic.Add(cksh_erpFields.name, Name);
                    }
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add(cksh_erpFields.xy_no, Xy_no);
                    }
                    break;
                case "bnsh_erp":
                    if (!string.IsNullOrEmpty(Name))
                    {
                        // The bnsh_erp branch uses the name key from cksh_erpFields and adds no
                        // credit-code filter.
                        QueryDic.Add(cksh_erpFields.name, Name);
                    }
                    break;
                default:
                    break;
            }

            if (QueryDic != null && QueryDic.Count > 0)
            {
                // The keys are copied into a list so the values can be rewritten by index without
                // enumerating the dictionary while it changes.
                var queryCondition = new List<string>(QueryDic.Keys);

                for (var i = 0; i < QueryDic.Count; i++)
                {
                    // In each value, "_isEqual_" is replaced by "=". For example, "abc_isEqual_1"
                    // becomes "abc=1".
                    QueryDic[queryCondition[i]] = QueryDic[queryCondition[i]].Replace("_isEqual_", "=");
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        protected override void Reset()
        {
            // With Name and Xy_no empty, both drop out of the next QueryDic build.
            Name = "";
            Xy_no = "";
            Hd_mc = "";
            Spzt = null;
            Cyr = "";
        }

        /// <summary>
        /// 总单添加
        /// </summary>
        /// <param name="parentWindow"> 父级窗体</param>
        /// <returns>编辑结果</returns>
        protected override EditDataResult ShowAddView(object parentWindow)
        {
            // Declared dynamic so that ThisAddItem, and KeyValue in the update case, can be read
            // from either dialog view model after the switch, with the members resolved at run
            // time.
            dynamic addViewModel = null;
            switch (MenuTag)
            {
                case "cksh_erp":
                    ModifyOrAddExchangeEarnings modifyOrAddSpecifyExchangeEarnings = new ModifyOrAddExchangeEarnings();
                    modifyOrAddSpecifyExchangeEarnings.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddSpecifyExchangeEarnings.Owner = parentWindow as Window;
                    // The view model comes from the window's DataContext, and the cast throws if
                    // it is of any other type.
                    ModifyOrAddExchangeEarningsVM modifyOrAddExchangeEarningsVM = (ModifyOrAddExchangeEarningsVM)modifyOrAddSpecifyExchangeEarnings.DataContext;
                    addViewModel = modifyOrAddExchangeEarningsVM;
                    // Initial runs before ThisWin is assigned and before the window is shown.
                    modifyOrAddExchangeEarningsVM.Initial();
                    modifyOrAddExchangeEarningsVM.ThisWin = modifyOrAddSpecifyExchangeEarnings;
                    // Links the dialog's change notifications to this list's handler, so changes
                    // made inside the dialog reach this view model.
                    modifyOrAddExchangeEarningsVM.ChangedDatasChanged += OnChangedDatasChanged;
                    // ShowDialog blocks until the window closes, so ThisAddItem is read only after
                    // the dialog is finished.
                    modifyOrAddSpecifyExchangeEarnings.ShowDialog();
                    break;
                case "bnsh_erp":
                    ModifyOrAddCantExchangeEarnings modifyOrAddCantExchangeEarnings = new ModifyOrAddCantExchangeEarnings();
                    modifyOrAddCantExchangeEarnings.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddCantExchangeEarnings.Owner = parentWindow as Window;
                    ModifyOrAddCantExchangeEarningsVM modifyOrAddCantExchangeEarningsVM = (ModifyOrAddCantExchangeEarningsVM)modifyOrAddCantExchangeEarnings.DataContext;
                    addViewModel = modifyOrAddCantExchangeEarningsVM;
                    modifyOrAddCantExchangeEarningsVM.Initial();
                    modifyOrAddCantExchangeEarningsVM.ThisWin = modifyOrAddCantExchangeEarnings;
                    modifyOrAddCantExchangeEarningsVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddCantExchangeEarnings.ShowDialog();
                    break;
                default:
                    break;
            }

            // Stays null when MenuTag matches neither case, and the method then returns Failed.
            if (addViewModel != null)
            {
                // The result counts as a success only when ThisAddItem holds at least one item; an
                // empty collection gives success false.
                return new EditDataResult(addViewModel.ThisAddItem, EditAction.Add, addViewModel.ThisAddItem.Count != 0);
            }

            return EditDataResult.Failed;
        }

        /// <summary>
        /// 编辑修改
        /// </summary>
        /// <param name="parentWindow"> 父级窗体</param>
        /// <param name="isView"> 视图</param>
        /// <returns>编辑结果</returns>
        protected override EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass updateItem = null;

            // With no checked rows, the current row is edited. Otherwise the first entry of
            // SelectedDC is edited, however many rows are checked.
            if (SelectedDC.Count <= 0)
            {
                updateItem = SelectItem;
            }
            else
            {
                updateItem = (SelectedDC.First()).Value;
            }

            bool? result = null;
            dynamic updateViewModel = null;
            switch (MenuTag)
            {
                case "cksh_erp":
                    ModifyOrAddExchangeEarnings spztModifyOrExchangeEarnings = new ModifyOrAddExchangeEarnings();
                    spztModifyOrExchangeEarnings.IsAddIcoVisibility = Visibility.Collapsed;
                    spztModifyOrExchangeEarnings.IsMotifyIcoVisibility = Visibility.Visible;
                    spztModifyOrExchangeEarnings.WinState = WinModificationState.Update;
                    spztModifyOrExchangeEarnings.Owner = parentWindow as Window;
                    ModifyOrAddExchangeEarningsVM modifyOrAddSpecifyExchangeEarningsVM = (ModifyOrAddExchangeEarningsVM)spztModifyOrExchangeEarnings.DataContext;
                    updateViewModel = modifyOrAddSpecifyExchangeEarningsVM;
                    // The row is cast to the menu's entity type to read its sb_id. A null row, or
                    // a row of the other type, throws here, so a row must be selected first.
                    modifyOrAddSpecifyExchangeEarningsVM.KeyValue = ((cksh_erp)updateItem).sb_id;
                    // KeyValue is already set when Initial runs, and IsView is set only
                    // afterwards.
                    modifyOrAddSpecifyExchangeEarningsVM.Initial();
                    modifyOrAddSpecifyExchangeEarningsVM.IsView = isView;
                    modifyOrAddSpecifyExchangeEarningsVM.ThisWin = spztModifyOrExchangeEarnings;
                    modifyOrAddSpecifyExchangeEarningsVM.ChangedDatasChanged += OnChangedDatasChanged;
                    result = spztModifyOrExchangeEarnings.ShowDialog();
                    break;
                case "bnsh_erp":
                    ModifyOrAddCantExchangeEarnings spztModifyOrSpecifyExchangeEarnings = new ModifyOrAddCantExchangeEarnings();
                    spztModifyOrSpecifyExchangeEarnings.IsAddIcoVisibility = Visibility.Collapsed;
                    spztModifyOrSpecifyExchangeEarnings.IsMotifyIcoVisibility = Visibility.Visible;
                    spztModifyOrSpecifyExchangeEarnings.WinState = WinModificationState.Update;
                    spztModifyOrSpecifyExchangeEarnings.Owner = parentWindow as Window;
                    ModifyOrAddCantExchangeEarningsVM modifyOrAddCantExchangeEarningsVM = (ModifyOrAddCantExchangeEarningsVM)spztModifyOrSpecifyExchangeEarnings.DataContext;
                    updateViewModel = modifyOrAddCantExchangeEarningsVM;
                    modifyOrAddCantExchangeEarningsVM.KeyValue = ((bnsh_erp)updateItem).sb_id;
                    modifyOrAddCantExchangeEarningsVM.Initial();
                    modifyOrAddCantExchangeEarningsVM.IsView = isView;
                    modifyOrAddCantExchangeEarningsVM.ThisWin = spztModifyOrSpecifyExchangeEarnings;
                    // Only the bnsh_erp dialog turns IsTopEnabled off.
                    modifyOrAddCantExchangeEarningsVM.IsTopEnabled = false;
                    modifyOrAddCantExchangeEarningsVM.ChangedDatasChanged += OnChangedDatasChanged;
                    result = spztModifyOrSpecifyExchangeEarnings.ShowDialog();
                    break;
                default:
                    break;
            }

            if (updateViewModel != null)
            {
                // Success requires ShowDialog to return true; false or null counts as not saved.
                return new EditDataResult(updateViewModel.KeyValue, updateItem, result == true);
            }

            return EditDataResult.Failed;
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="wpfDataExport">数据导出窗口</param>
        /// <param name="selectTable">导出表</param>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            // Stays empty when MenuTag matches neither case, and then no columns are added.
            string ymbFileName = string.Empty;
            switch (MenuTag)
            {
                case "cksh_erp":
                    // Each call adds one field, with its own number, to the table's visible export
                    // columns. The two menus expose different field sets.
                    AddVisibleColumn(selectTable, cksh_erpFields.sb_id, null, 1);
                    AddVisibleColumn(selectTable, cksh_erpFields.cyr, null, 5);
                    AddVisibleColumn(selectTable, cksh_erpFields.spzt, null, 6);
                    AddVisibleColumn(selectTable, cksh_erpFields.hd_mc, null, 7);
                    AddVisibleColumn(selectTable, cksh_erpFields.xy_no, null, 8);
                    AddVisibleColumn(selectTable, cksh_erpFields.name, null, 9);
                    AddVisibleColumn(selectTable, cksh_erpFields.input_ic_code, null, 12);
                    AddVisibleColumn(selectTable, cksh_erpFields.addr, null, 16);
                    AddVisibleColumn(selectTable, cksh_erpFields.input_no, null, 17);
                    AddVisibleColumn(selectTable, cksh_erpFields.create_time, null, 18);
                    ymbFileName = "申报单位_企业信息导入";
                    break;
                case "bnsh_erp":
                    AddVisibleColumn(selectTable, bnsh_erpFields.sb_id, null, 1);
                    AddVisibleColumn(selectTable, bnsh_erpFields.name, null, 3);
                    AddVisibleColumn(selectTable, bnsh_erpFields.xy_no, null, 9);
                    AddVisibleColumn(selectTable, bnsh_erpFields.input_no, null, 11);
                    // Both menus use the same export file name.
                    ymbFileName = "申报单位_企业信息导入";
                    break;
                default:
                    break;
            }
            (wpfDataExport.DataContext as RCDataExportViewModel).WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values.ToList()), selectTable, true, ymbFileName, EntityAttribute);
            // Before this modal window opens, the export view model has already received the
            // checked rows from SelectedDC, not the whole query result, along with the table and
            // the file name.
            wpfDataExport.ShowDialog();
        }

        #endregion

        #region MenuCommand

        /// <summary>
        /// 菜单点击
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            // Each read of this property builds a new RelayCommand that wraps MenuCommandExecute.
            get { return new RelayCommand<TreeViewItem>(MenuCommandExecute); }
        }

        private void MenuCommandExecute(TreeViewItem o)
        {
            // Setup runs only on the first click whose item has a tag. Once AsEntity is set, later
            // clicks go straight to the base command.
            if (o.Tag != null && AsEntity == null)
            {
                MenuTag = o.Tag.ToString();
                // Pairs this class's name with the tag, e.g. { "ExchangeEarningsViewModel",
                // "cksh_erp" }.
                SearchContent = new string[] { GetType().Name, MenuTag };

                switch (MenuTag)
                {
                    case "cksh_erp":
                        NotVisibleColNames = new string[0];
                        // AsEntity is set before QueryData is called, because QueryExecuteData
                        // switches on its type name.
                        AsEntity = new cksh_erp();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnRecoverVisibility = Visibility.Collapsed;
                        SpztAllVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        break;
                    case "bnsh_erp":
                        NotVisibleColNames = new string[0];
                        AsEntity = new bnsh_erp();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnRecoverVisibility = Visibility.Collapsed;
                        SpztAllVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }

                // Loads the first page once the entity and the button states are in place.
                QueryData();
            }

            // Runs on every click, including clicks that skipped the setup. base.MenuCommand uses
            // the base class getter rather than this override, so it does not call back into this
            // method.
            base.MenuCommand.Execute(o);
        }

        #endregion
    }
}
