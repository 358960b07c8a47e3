/*
 * Drives a risk-control screen that lists two kinds of logistics agreement, hdxy and ysxy. Each
 * kind has an editing view and a second view, tagged with the _sp suffix, that adds an
 * approval-status filter. Clicking a tree item stores its tag in MenuTag, picks the entity type
 * for AsEntity, sets the toolbar buttons and runs a query. The filter properties are then turned
 * into QueryDic entries per tag, and paging queries go to _bizLogic under a name built from the
 * entity's type name. Add and modify open modal editor windows whose view models report changed
 * rows back as an EditDataResult. MenuTag and AsEntity are the state most other methods branch on,
 * so the menu command has to run before querying, editing or exporting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using ETRIMP_IntegrationPlatWPF.RiskControl.View.Logistics;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using DetailEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using Model = ElraDor.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 物流协议视图模型
    /// </summary>
    public class LogisticsViewModel : RCBaseViewModel
    {
        #region 属性

        /// <summary>
        /// Every backing field here is written through its property, so each change raises
        /// notification with a name string that has to match the property name exactly for WPF
        /// bindings to refresh.
        /// </summary>
        private Visibility _BtnRecoverVisibility;
        /// <summary>
        /// 回退按鈕控制
        /// </summary>
        public Visibility BtnRecoverVisibility
        {
            get { return _BtnRecoverVisibility; }
            // Only the hdxy menu branch sets this to Collapsed; the other branches leave it at its
            // current value.
            set { _BtnRecoverVisibility = value; RaisePropertyChanged("BtnRecoverVisibility"); }
        }

        /// <summary>
        /// 全部的Visibility
        /// </summary>
        private Visibility _SpztAllVisibility;
        /// <summary>
        /// 全部的Visibility
        /// </summary>
        public Visibility SpztAllVisibility
        {
            get { return _SpztAllVisibility; }
            // Shown only for the two approval tags, hdxy_sp and ysxy_sp, and collapsed for the
            // editing tags hdxy and ysxy.
            set { _SpztAllVisibility = value; RaisePropertyChanged("SpztAllVisibility"); }
        }
        /// <summary>
        /// 文件名称
        /// </summary>
        private string _Name;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            // Used as a file-name filter: SelectedConByWindow sends it under key name for hdxy,
            // hdxy_sp and ysxy_sp, but under ysxy_name for ysxy.
            set { _Name = value; RaisePropertyChanged("Name"); }
        }

        /// <summary>
        /// 承运人
        /// </summary>
        private string _Cyr;
        /// <summary>
        /// 承运人
        /// </summary>
        public string Cyr
        {
            get { return _Cyr; }
            // Used as a carrier filter only by the ysxy and ysxy_sp tags, under key cyr.
            set { _Cyr = value; RaisePropertyChanged("Cyr"); }
        }
        /// <summary>
        /// 协议号
        /// </summary>
        private string _Xy_no;
        /// <summary>
        /// 协议号
        /// </summary>
        public string Xy_no
        {
            get { return _Xy_no; }
            // Used as an agreement-number filter, sent as Hdxy_id for the two hdxy tags and as
            // ysxy_id for the two ysxy tags.
            set { _Xy_no = value; RaisePropertyChanged("Xy_no"); }
        }

        /// <summary>
        /// 审批状态
        /// </summary>
        private string _Spzt;
        /// <summary>
        /// 审批状态
        /// </summary>
        public string Spzt
        {
            get { return _Spzt; }
            // Only the two _sp tags add this to the filter, under key Spzt. Reset sets it to null
            // rather than an empty string, and string.IsNullOrEmpty treats both the same way.
            set { _Spzt = value; RaisePropertyChanged("Spzt"); }
        }

        /// <summary>
        /// 监管场所名称
        /// </summary>
        private string _Hd_mc;
        /// <summary>
        /// 监管场所名称
        /// </summary>
        public string Hd_mc
        {
            get { return _Hd_mc; }
            // Used as a supervision-site filter by hdxy and hdxy_sp, and sent under the key shzt.
            set { _Hd_mc = value; RaisePropertyChanged("Hd_mc"); }
        }
        #endregion

        #region 方法


        /// <summary>
        /// 查询执行
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        protected override ObservableCollection<Entities.ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // displayCount is assigned up front because it is an out parameter and an unmatched
            // type name leaves the switch without running a query. The result is then an empty
            // collection with a count of 0.
            displayCount = 0;
            ObservableCollection<Entities.ParentClass> dataCollection = new ObservableCollection<Entities.ParentClass>();

            // Branches on the runtime type name of AsEntity, so AsEntity has to be set first or
            // GetType throws a NullReferenceException. The query name is built by prefix: an hdxy
            // entity sends SelectedAllhdxy. The generic argument fixes the row type, and the rows
            // are rewrapped as ParentClass items.
            switch (AsEntity.GetType().Name)
            {
                case "hdxy":
                    dataCollection = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.hdxy>("SelectedAll" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "ysxy":
                    dataCollection = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.ysxy>("SelectedAll" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "hdxy_sp":
                    dataCollection = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.hdxy>("SelectedAll" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
                case "ysxy_sp":
                    dataCollection = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.ysxy>("SelectedAll" + AsEntity.GetType().Name, condition, null, pageSize, currentPage, out displayCount));
                    break;
            }
            return dataCollection;
        }

        /// <summary>
        /// 查询及页面绑定前执行
        /// </summary>
        protected override void InitialCall()
        {
            // The base initialisation runs first. The minimum-length setup then gets both the
            // entity type name and MenuTag, which differ for the _sp tags because those reuse the
            // hdxy and ysxy entity types.
            base.InitialCall();
            SetEntityAtributeMinlenth(AsEntity.GetType().Name, MenuTag);
        }

        /// <summary>
        /// 组织查询条件
        /// </summary>
        /// <returns></returns>
        public override string InputCollection()
        {
            //查询条件重新组织
            SelectedConByWindow();

            // QueryDic is rebuilt before the base call, so the base builds its result after the
            // current, space-stripped filter values are in place.
            string pkId = base.InputCollection();
            return pkId;
        }

        /// <summary>
        /// 数据加载前对实体进行包装
        /// </summary>
        public override void ModifyViewData()
        {
        }

        /// <summary>
        /// 查询条件重新组织
        /// </summary>
        private void SelectedConByWindow()
        {
            // Cleared first so entries from an earlier search or from a different tag never carry
            // over.
            QueryDic.Clear();

            #region 查询条件
            // Only non-empty properties become entries, so a blank field means no filter on that
            // column. A MenuTag outside the four cases adds nothing, and the method then returns
            // at the count check below.
            switch (MenuTag)
            {
                case "hdxy":
                    //文件名称
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("name", Name);
                    }
                    //协议号
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("Hdxy_id", Xy_no);
                    }
                    //监管场所名称
                    if (!string.IsNullOrEmpty(Hd_mc))
                    {
                        QueryDic.Add("shzt", Hd_mc);
                    }
                    break;
                case "ysxy":
                    //文件名称
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("ysxy_name", Name);
                    }
                    //协议号
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("ysxy_id", Xy_no);
                    }
                    //承运人
                    if (!string.IsNullOrEmpty(Cyr))
                    {
                        QueryDic.Add("cyr", Cyr);
                    }
                    break;
                case "hdxy_sp":
                    //文件名称
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("name", Name);
                    }
                    //协议号
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        QueryDic.Add("Hdxy_id", Xy_no);
                    }
                    //监管场所名称
                    if (!string.IsNullOrEmpty(Hd_mc))
                    {
                        QueryDic.Add("shzt", Hd_mc);
                    }
                    //审批状态    
                    if (!string.IsNullOrEmpty(Spzt))
                    {
                        QueryDic.Add("Spzt", Spzt);
                    }
                    break;
                case "ysxy_sp":
                    //文件名称
                    if (!string.IsNullOrEmpty(Name))
                    {
                        QueryDic.Add("name", Name);
                    }
                    //协议号
                    if (!string.IsNullOrEmpty(Xy_no))
                    {
                        // For "ysxy_sp", the agreement number uses the same "ysxy_id" key as the
                        // "ysxy" menu.
                        QueryDic.Add("ysxy_id", Xy_no);
                    }
                    //承运人
                    if (!string.IsNullOrEmpty(Cyr))
                    {
                        QueryDic.Add("cyr", Cyr);
                    }
                    //审批状态    
                    if (!string.IsNullOrEmpty(Spzt))
                    {
                        QueryDic.Add("Spzt", Spzt);
                    }
                    break;
            }
            #endregion

            if (QueryDic == null || QueryDic.Count <= 0)
            {
                return;
            }

            // Keys are copied to a list first, so values are reassigned by index instead of while
            // enumerating the dictionary's own key collection. Every space is removed, not only
            // leading and trailing ones: a Name of " A B " is sent as "AB".
            List<string> lisKey = new List<string>(QueryDic.Keys);
            for (int i = 0; i < QueryDic.Count; i++)
            {
                QueryDic[lisKey[i]] = QueryDic[lisKey[i]].Replace(" ", "");
            }
        }

        /// <summary>
        /// 重置查询
        /// </summary>
        protected override void Reset()
        {
            //文件名称
            Name = "";
            //协议号
            Xy_no = "";
            //监管场所名称
            Hd_mc = "";
            //审批状态
            Spzt = null;
            //承运人
            Cyr = "";
        }

        #region 查询组件

        /// <summary>
        /// Only hdxy and ysxy have an editor window. The approval tags leave viewModel null and
        /// return Failed. Each branch takes the view model from the window's DataContext, calls
        /// Initial, hands it the window through ThisWin and subscribes OnChangedDatasChanged before
        /// opening.
        /// </summary>
        protected override ElraDor.Model.EditDataResult ShowAddView(object parentWindow)
        {
            object viewModel=null;
            switch (MenuTag)
            {
                case "hdxy":
                    ModifyOrAddForwarderAgreement modifyOrAddForwarderAgreement = new ModifyOrAddForwarderAgreement();
                    ModifyOrAddForwarderAgreementVM forwarderAgreement = (ModifyOrAddForwarderAgreementVM)modifyOrAddForwarderAgreement.DataContext;
                    //打开窗口时执行的方法    
                    forwarderAgreement.Initial();
                    //为窗体传递相应的类别,该方法的主要作用是通过Window与相应的Window的ViewModel进行关联，同时实现传参功能
                    forwarderAgreement.ThisWin = modifyOrAddForwarderAgreement;
                    // Subscribed before ShowDialog, so changes the editor raises while it is open
                    // reach this view model.
                    forwarderAgreement.ChangedDatasChanged += OnChangedDatasChanged;
                    //如果可以进行查看在这个地方进行修改控件的enable属性
                    modifyOrAddForwarderAgreement.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddForwarderAgreement.Owner = parentWindow as Window;
                    // ShowDialog blocks until the window closes, so ChangedDatas read below
                    // already holds everything the editor recorded.
                    modifyOrAddForwarderAgreement.ShowDialog();

                    viewModel = forwarderAgreement;
                    break;

                case "ysxy":
                    ModifyOrAddTransportationAgreement modifyOrAddTransportationAgreement = new ModifyOrAddTransportationAgreement();
                    ModifyOrAddTransportationAgreementVM modifyOrAddTransportationAgreementVM = (ModifyOrAddTransportationAgreementVM)modifyOrAddTransportationAgreement.DataContext;

                    //打开窗口时执行的方法    
                    modifyOrAddTransportationAgreementVM.Initial();
                    //为窗体传递相应的类别,该方法的主要作用是通过Window与相应的Window的ViewModel进行关联，同时实现传参功能
                    modifyOrAddTransportationAgreementVM.ThisWin = modifyOrAddTransportationAgreement;
                    modifyOrAddTransportationAgreementVM.ChangedDatasChanged += OnChangedDatasChanged;
                    //如果可以进行查看在这个地方进行修改控件的enable属性
                    modifyOrAddTransportationAgreement.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddTransportationAgreement.Owner = parentWindow as Window;
                    modifyOrAddTransportationAgreement.ShowDialog();

                    viewModel = modifyOrAddTransportationAgreementVM;
                    break;
            }

            // dynamic reads ChangedDatas by name at run time from either view-model type, because
            // the variable is typed object. Add success is judged by content: two saved agreements
            // give Count 2 and true, while closing without saving gives 0 and false.
            if (((dynamic)viewModel) != null)
            {
                return new ElraDor.Model.EditDataResult(((dynamic)viewModel).ChangedDatas, ElraDor.Model.EditAction.Add, ((dynamic)viewModel).ChangedDatas.Count != 0);
            }

            return ElraDor.Model.EditDataResult.Failed;
        }

        protected override ElraDor.Model.EditDataResult ShowUpdateView(object parentWindow, bool isView)
        {
            // Opens the first entry of SelectedDC when any rows are checked, otherwise SelectItem.
            // If neither holds a row, model stays null and reading its id in the cast below
            // throws.
            Entities.ParentClass model = null;
            if (SelectedDC.Count > 0)
            {
                KeyValuePair<string, Entities.ParentClass> selAE = SelectedDC.First<KeyValuePair<string, Entities.ParentClass>>();
                model = selAE.Value;
            }
            else
            {
                model = SelectItem;
            }
            object viewModel = null;
            bool? dialog = null;
            switch (MenuTag)
            {
                case "hdxy":
                    ModifyOrAddForwarderAgreement modifyOrAddForwarderAgreement = new ModifyOrAddForwarderAgreement();
                    //如果可以进行查看在这个地方进行修改控件的enable属性
                    modifyOrAddForwarderAgreement.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddForwarderAgreement.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddForwarderAgreement.WinState = WinModificationState.Modify;
                    modifyOrAddForwarderAgreement.Owner = parentWindow as Window;
                    ModifyOrAddForwarderAgreementVM forwarderAgreement = (ModifyOrAddForwarderAgreementVM)modifyOrAddForwarderAgreement.DataContext;
                    // The cast relies on the row being an hdxy entity, which matches the hdxy
                    // tag's query type. KeyValue is set before Initial, so the key is already in
                    // place when Initial runs.
                    forwarderAgreement.KeyValue = ((Entities.WM.RiskControlEntities.hdxy)model).hdxy_id;

                    //打开窗口时执行的方法    
                    forwarderAgreement.Initial();
                    // IsView is set after Initial and comes from the caller, so the same window
                    // serves both viewing and modifying.
                    forwarderAgreement.IsView = isView;
                    //为窗体传递相应的类别,该方法的主要作用是通过Window与相应的Window的ViewModel进行关联，同时实现传参功能
                    forwarderAgreement.ThisWin = modifyOrAddForwarderAgreement;
                    forwarderAgreement.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddForwarderAgreement.ShowDialog();

                    viewModel = forwarderAgreement;
                    // DialogResult is read once the window has closed and is kept for the success
                    // flag below.
                    dialog = modifyOrAddForwarderAgreement.DialogResult;
                    break;

                case "ysxy":
                    ModifyOrAddTransportationAgreement modifyOrAddTransportationAgreement = new ModifyOrAddTransportationAgreement();
                    //如果可以进行查看在这个地方进行修改控件的enable属性
                    modifyOrAddTransportationAgreement.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddTransportationAgreement.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddTransportationAgreement.WinState = WinModificationState.Modify;
                    modifyOrAddTransportationAgreement.Owner = parentWindow as Window;
                    ModifyOrAddTransportationAgreementVM modifyOrAddTransportationAgreementVM = (ModifyOrAddTransportationAgreementVM)modifyOrAddTransportationAgreement.DataContext;
                    modifyOrAddTransportationAgreementVM.KeyValue = ((Entities.WM.RiskControlEntities.ysxy)model).ysxy_id;

                    //打开窗口时执行的方法    
                    modifyOrAddTransportationAgreementVM.Initial();
                    modifyOrAddTransportationAgreementVM.IsView = isView;
                    //为窗体传递相应的类别,该方法的主要作用是通过Window与相应的Window的ViewModel进行关联，同时实现传参功能
                    modifyOrAddTransportationAgreementVM.ThisWin = modifyOrAddTransportationAgreement;
                    // Only the ysxy editor sets IsTopEnabled to false; the hdxy branch leaves it
                    // unset.
                    modifyOrAddTransportationAgreementVM.IsTopEnabled = false;
                    modifyOrAddTransportationAgreementVM.ChangedDatasChanged += OnChangedDatasChanged;
                    modifyOrAddTransportationAgreement.ShowDialog();

                    viewModel = modifyOrAddTransportationAgreementVM;
                    dialog = modifyOrAddTransportationAgreement.DialogResult;
                    break;
            }

            if (((dynamic)viewModel) != null)
            {
                // Unlike add, success follows the window's DialogResult. GetValueOrDefault is
                // false for null, so only true gives true; false, or a window closed without
                // setting it, gives false. The selected model is passed along with ChangedDatas.
                return new ElraDor.Model.EditDataResult(((dynamic)viewModel).ChangedDatas, model, dialog.GetValueOrDefault() && dialog.HasValue);
            }

            return ElraDor.Model.EditDataResult.Failed;

        }
        #endregion
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="wpfDataExport"></param>
        /// <param name="selectTable"></param>
        protected override void DataExport(RCDataExport wpfDataExport, DataTable selectTable)
        {
            // pkey stays empty and no columns are added for the approval tags, which match no case
            // here.
            string pkey = string.Empty;
            switch (MenuTag)
            {
                case "hdxy":
                    // hdxy passes three column names and ysxy six, and each sets the key column
                    // name handed to the exporter.
                    AddVisibleColumn(selectTable, "Xy_no");
                    AddVisibleColumn(selectTable, "shzt");
                    AddVisibleColumn(selectTable, "Spzt");
                    pkey = "hdxy_id";
                    break;
                case "ysxy":
                    AddVisibleColumn(selectTable, "ysxy_id");
                    AddVisibleColumn(selectTable, "Xy_no");
                    AddVisibleColumn(selectTable, "Name");
                    AddVisibleColumn(selectTable, "cyr");
                    AddVisibleColumn(selectTable, "shzt");
                    AddVisibleColumn(selectTable, "Spzt");
                    pkey = "ysxy_id";
                    break;
            }

            ((RCDataExportViewModel)wpfDataExport.DataContext).WPF_DataExport(new ObservableCollection<Entities.ParentClass>(SelectedDC.Values.ToList<Entities.ParentClass>()), selectTable, true, pkey, EntityAttribute);
            // Only the values in SelectedDC, not the whole grid, were handed to the export view
            // model in the statement above before this dialog opens modally.
            wpfDataExport.ShowDialog();
        }
        #endregion

        #region 树状菜单点击事件显示
        /// <summary>
        /// TreeView右键点击事件
        /// </summary>
        public override RelayCommand<TreeViewItem> MenuCommand
        {
            get
            {
                // A new RelayCommand is built on each read of the property. The setup runs only
                // while AsEntity is null, so the first tagged tree item fixes MenuTag and the
                // entity type. Later clicks skip it, because nothing here sets AsEntity back to
                // null.
                return new RelayCommand<TreeViewItem>((a) =>
                  {
                      if (a.Tag != null && AsEntity == null)
                      {
                          MenuTag = a.Tag.ToString();
                          // Pairs this object's runtime class name with the tag, for example
                          // LogisticsViewModel and ysxy for the ysxy item.
                          SearchContent = new string[] { this.GetType().Name, MenuTag };
                          switch (MenuTag)
                          {
                              case "hdxy":
                                  // drid is hidden for both editing tags, while hdxy_sp hides no
                                  // column and ysxy_sp hides Bgr and Bgrq.
                                  NotVisibleColNames = new string[] { "drid" };
                                  AsEntity = new Entities.WM.RiskControlEntities.hdxy();

                                  //将工具条上的按钮显示
                                  BtnAddVisibility = Visibility.Visible;
                                  BtnModifyVisibility = Visibility.Visible;
                                  BtnDeleteVisibility = Visibility.Visible;
                                  BtnSubEditVisibility = Visibility.Collapsed;
                                  BtnRecoverVisibility = Visibility.Collapsed;
                                  BtnExportVisibility = Visibility.Visible;
                                  BtnImportVisibility = Visibility.Visible;
                                  SpztAllVisibility = Visibility.Collapsed;
                                  break;

                              case "ysxy":
                                  NotVisibleColNames = new string[] { "drid" };
                                  AsEntity = new Entities.WM.RiskControlEntities.ysxy();

                                  //将工具条上的按钮显示
                                  BtnAddVisibility = Visibility.Visible;
                                  BtnModifyVisibility = Visibility.Visible;
                                  BtnDeleteVisibility = Visibility.Visible;
                                  BtnSubEditVisibility = Visibility.Collapsed;
                                  BtnExportVisibility = Visibility.Visible;
                                  BtnImportVisibility = Visibility.Visible;
                                  SpztAllVisibility = Visibility.Collapsed;
                                  break;

                              case "hdxy_sp":
                                  NotVisibleColNames = new string[0];
                                  // The approval tags reuse the hdxy and ysxy entity types, so
                                  // AsEntity's type name alone does not tell them apart; MenuTag
                                  // does.
                                  AsEntity = new Entities.WM.RiskControlEntities.hdxy();
                                  // Add, modify, delete and sub-edit are hidden. The export,
                                  // import and recover buttons are not touched here, so they keep
                                  // whatever state they had.
                                  BtnAddVisibility = Visibility.Collapsed;
                                  BtnModifyVisibility = Visibility.Collapsed;
                                  BtnDeleteVisibility = Visibility.Collapsed;
                                  BtnSubEditVisibility = Visibility.Collapsed;
                                  SpztAllVisibility = Visibility.Visible;
                                  break;

                              case "ysxy_sp":
                                  NotVisibleColNames = new string[] { "Bgr", "Bgrq" };
                                  AsEntity = new Entities.WM.RiskControlEntities.ysxy();
                                  BtnAddVisibility = Visibility.Collapsed;
                                  BtnModifyVisibility = Visibility.Collapsed;
                                  BtnDeleteVisibility = Visibility.Collapsed;
                                  BtnSubEditVisibility = Visibility.Collapsed;
                                  SpztAllVisibility = Visibility.Visible;
                                  break;
                          }
                          // AsEntity, MenuTag and the toolbar are all set before QueryData is
                          // called, so the query runs against the newly chosen entity type and
                          // tag.
                          QueryData();
                      }
                      // The base command runs on every click, including clicks that skipped the
                      // setup above or had a null Tag.
                      base.MenuCommand.Execute(a);
                  });
            }
        }
        #endregion
    }
}
