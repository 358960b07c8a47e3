/*
 * Backs a management screen with three tabs: users ("0"), khda_info records ("1") and departments
 * ("2"). The string MenuTag picks the tab, and AsEntity holds an empty instance of that tab's
 * entity type; the query, export and refresh paths branch on that type's runtime name. Almost
 * every branch also depends on GlobalSystemParam.IsAnyCompanyLogin. When it is true, data moves
 * through the SD* calls of the inherited _bizLogic, which return whole lists under a "data" key.
 * Otherwise it moves through paged view queries and DelOrUpdByIDList. Checked rows live in
 * SelectedDC (primary key to entity) next to SelectItem, and edit dialogs write back through
 * RefreshCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Windows;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using GardeDex.View;
using Entities;
using Entities.Server;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// MenuTag, AsEntity, DefaultCheck and the Visibility flags are always changed together by the
    /// commands below; changing one without the others leaves the grid, the casts and the buttons
    /// out of step.
    /// </summary>
    public class ServerManagerViewModel : SCBaseViewModel
    {
        /// <summary>
        /// Used only by ResetUserPasswords for the company-login path; every other remote call goes
        /// through the inherited _bizLogic.
        /// </summary>
        private readonly ETRIMP_BusinessLogic.PlatformProcessing _platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
        private string _ip;
        private string _port;
        /// <summary>
        /// The three counters are recomputed by UpdateKhdaCount whenever the khda_info tab is
        /// shown. RefreshCollection moves Used and Remaining by one on every add.
        /// </summary>
        private int _totalKhdaCount;
        private int _usedKhdaCount;
        private int _remainingKhdaCount;
        private string _endDate;
        private Visibility _visibilityImp;
        private Visibility _visibilityResetPwd;
        private bool _anyCompanyVisibility;
        private bool _anyUserVisibility;
        private string _defaultCheck;
        /// <summary>
        /// On the users tab outside company login it is loaded once with the whole department
        /// table, ordered by creation time. Viewing the departments tab overwrites it with the rows
        /// of the current page. ShowUpdateView refuses batch user edits while it is null or empty.
        /// </summary>
        public List<depart_info> departComboxList;

        public static ServerManagerViewModel instance;
        /// <summary>
        /// Static, so every instance shares this one object for the ID-list deletes and password
        /// updates of the non-company-login path.
        /// </summary>
        public static DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();

        #region 属性
        /// <summary>
        /// 监听端点IP
        /// </summary>
        public string IP
        {
            get { return _ip; }
            set
            {
                _ip = value;
                RaisePropertyChanged("IP");
            }
        }

        /// <summary>
        /// 监听端点端口
        /// </summary>
        public string Port
        {
            get { return _port; }
            set
            {
                _port = value;
                RaisePropertyChanged("Port");
            }
        }

        /// <summary>
        /// 可使用开票点数量
        /// </summary>
        public int TotalKhdaCount
        {
            get { return _totalKhdaCount; }
            set
            {
                _totalKhdaCount = value;
                RaisePropertyChanged("TotalKhdaCount");
            }
        }

        /// <summary>
        /// 已使用开票点数量
        /// </summary>
        public int UsedKhdaCount
        {
            get { return _usedKhdaCount; }
            set
            {
                _usedKhdaCount = value;
                RaisePropertyChanged("UsedKhdaCount");
            }
        }

        /// <summary>
        /// 剩余开票点数量
        /// </summary>
        public int RemainingKhdaCount
        {
            get { return _remainingKhdaCount; }
            set
            {
                _remainingKhdaCount = value;
                RaisePropertyChanged("RemainingKhdaCount");
            }
        }

        /// <summary>
        /// 开票平台最新截止服务日期
        /// </summary>
        public string EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        #region 控制批量 重置等按钮是否可见

        /// <summary>
        /// 批量导入、导出
        /// </summary>
        public Visibility VisibilityImp
        {
            get { return _visibilityImp; }
            set
            {
                _visibilityImp = value;
                RaisePropertyChanged("VisibilityImp");
            }
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        public Visibility VisibilityResetPwd
        {
            get { return _visibilityResetPwd; }
            set
            {
                _visibilityResetPwd = value;
                RaisePropertyChanged("VisibilityResetPwd");
            }
        }
        #endregion

        /// <summary>
        /// 是集团总账号
        /// </summary>
        public bool AnyCompanyVisibility
        {
            get { return _anyCompanyVisibility; }
            set
            {
                _anyCompanyVisibility = value;
                RaisePropertyChanged("AnyCompanyVisibility");
            }
        }

        /// <summary>
        /// 是子账号
        /// </summary>
        public bool AnyUserVisibility
        {
            get { return _anyUserVisibility; }
            set
            {
                _anyUserVisibility = value;
                RaisePropertyChanged("AnyUserVisibility");
            }
        }

        /// <summary>
        /// 按钮切换
        /// </summary>
        public string DefaultCheck
        {
            // Always set to the same tag string as MenuTag ("0", "1" or "2") by the commands in
            // this class.
            get { return _defaultCheck; }
            set
            {
                _defaultCheck = value;
                RaisePropertyChanged("DefaultCheck");
            }
        }
        #endregion 属性

        #region 命令

        /// <summary>
        /// The getter builds a new RelayCommand on every access, so nothing is cached between
        /// bindings.
        /// </summary>
        public RelayCommand LoadedCommand
        {
            get { return new RelayCommand(() =>
            {
                // Checked rows from a previous visit are dropped first, because their entities may
                // be of another type than the tab chosen next.
                ClearCheckBox();
                // A company login starts on the users tab. Any other login starts on the
                // departments tab, with password reset hidden.
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    MenuTag = "0";
                    AsEntity = new user_info();
                    DefaultCheck = "0";
                    VisibilityBatchImport = Visibility.Collapsed;
                }
                else
                {
                    MenuTag = "2";
                    AsEntity = new depart_info();
                    DefaultCheck = "2";
                    VisibilityResetPwd = Visibility.Collapsed;
                    VisibilityBatchImport = Visibility.Collapsed;
                }

                // Runs only after AsEntity is set, because QueryExecuteData chooses its source
                // from AsEntity's type name.
                QueryData();
            }); }
        }
        /// <summary>
        /// 选卡
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand { get { return new RelayCommand<RadioButton>((r) =>
        {
            ClearCheckBox();
            // r.Tag must be non-null. A tag other than "0", "1" or "2" leaves AsEntity and the
            // flags as they were, but the grid is still cleared and queried again.
            MenuTag = r.Tag.ToString();
            if (MenuTag == "0")
            {
                AsEntity = new user_info();
                // Only the khda_info tab shows import/export and batch import, and only the users
                // tab shows reset password.
                VisibilityImp = Visibility.Collapsed;
                VisibilityResetPwd = Visibility.Visible;
                VisibilityBatchImport = Visibility.Collapsed;
                DefaultCheck = "0";
            }
            else if(MenuTag=="1")
            {
                AsEntity = new khda_info();
                VisibilityImp = Visibility.Visible;
                VisibilityResetPwd = Visibility.Collapsed;
                VisibilityBatchImport = Visibility.Visible;
                DefaultCheck = "1";
            }
            else if (MenuTag == "2")
            {
                AsEntity = new depart_info();
                VisibilityImp = Visibility.Collapsed;
                VisibilityResetPwd = Visibility.Collapsed;
                VisibilityBatchImport = Visibility.Collapsed;
                DefaultCheck = "2";
            }

            // Old rows are cleared before the query, so rows of the previous entity type never sit
            // in the grid while ModifyViewData casts every row to the new tab's type.
            DeclarationsCollection.Clear();
            QueryData();
        }); } }
        /// <summary>
        /// 联系我们
        /// </summary>
        public RelayCommand<Window> ContactUsCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    ContactUs contactUs = new ContactUs();
                    contactUs.Owner = c as Window;
                    contactUs.ShowDialog();
                });
            }
        }
        /// <summary>
        /// 关于我们
        /// </summary>
        public RelayCommand<Window> AboutCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    AboutUs aboutUs = new AboutUs();
                    aboutUs.Owner = c as Window;
                    aboutUs.ShowDialog();
                });
            }
        }
        /// <summary>
        /// 刷新数据网格
        /// </summary>
        public RelayCommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Keeps the current tab and only rebuilds AsEntity and VisibilityImp. The
                    // reset-password and batch-import visibility are left as the last tab switch
                    // set them.
                    ClearCheckBox();
                    if (MenuTag == "0")
                    {
                        AsEntity = new user_info();
                        VisibilityImp = Visibility.Collapsed;
                    }
                    else if (MenuTag == "1")
                    {
                        AsEntity = new khda_info();
                        VisibilityImp = Visibility.Visible;
                    }
                    else if (MenuTag == "2")
                    {
                        AsEntity = new depart_info();
                        VisibilityImp = Visibility.Collapsed;
                    }
                    QueryData();
                });
            }
        }
        /// <summary>
        /// 重置密码
        /// </summary>
        public RelayCommand<Window> BtnResetPwdCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    try
                    {
                        // SelectedDC holds the checked rows keyed by primary key. A reset with
                        // nothing checked stops here with a warning.
                        if (SelectedDC == null || SelectedDC.Count() == 0)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "请选择要重置密码的客户数据记录！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }

                        bool isChange = false;
                        if (GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            // Counts checked users that hold the main-account role. The role comes
                            // from UserRoleMB[0] under company login and from UserRoleMBAnyUser[0]
                            // otherwise. The cast assumes the users tab, the only tab where this
                            // button is made visible. An invalid cast would end up in the catch
                            // below and be logged.
                            if (SelectedDC.Count(item => ((user_info)item.Value).Role_ID.Equals(GlobalSystemParam.UserRoleMB[0].Role_ID)) > 0)
                            {
                                // A main account may only be handled alone. Checked with others it
                                // is refused; checked alone it opens the ChangePassword dialog
                                // instead of a reset to the default password.
                                if (SelectedDC.Count > 1)
                                {
                                    ETRIMP_MessageBoxWPF.Show(null, "不可选择总账号进行批量重置密码操作！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                                    return;
                                }
                                isChange = true;
                            }
                        }
                        else
                        {
                            if (SelectedDC.Count(item => ((user_info)item.Value).Role_ID.Equals(GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID)) > 0)
                            {
                                if (SelectedDC.Count > 1)
                                {
                                    ETRIMP_MessageBoxWPF.Show(null, "不可选择总账号进行批量重置密码操作！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                                    return;
                                }
                                isChange = true;
                            }
                        }

                        if (isChange)
                        {
                            ChangePassword change = new ChangePassword();
                            change.Owner = c;
                            change.ShowDialog();
                            return;
                        }

                        // Only an explicit OK (true) starts the reset. Cancel or closing the box
                        // returns false or null and does nothing.
                        bool? result = ETRIMP_MessageBoxWPF.Show(null, "您确定要重置此客户的密码？", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                        if (result == true)
                        {
                            // Started as a fire-and-forget task, so the UI thread is not blocked.
                            // ResetPasswordsInBackground catches and reports its own exceptions,
                            // because this try block cannot see them.
                            Task.Factory.StartNew(new Action(ResetPasswordsInBackground));
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "重置失败");
                    }

                });
            }
        }

        /// <summary>
        /// 备份发票到云端
        /// </summary>
        public ICommand BackUpCommand
        {
            get
            {
                return new RelayCommand<Window>(c =>
                {
                    CloudBackup cloud = new CloudBackup();
                    cloud.Owner = c;
                    cloud.ShowDialog();
                });
            }
        }
        /// <summary>
        /// 手动更新码表
        /// </summary>
        public RelayCommand<object> CmcodeUpdateCommand
        {
            get
            {
                // The parameter is typed object and cast with as, so a parameter that is not a
                // Window opens the dialog without an owner.
                return new RelayCommand<object>(c =>
                {
                    try
                    {
                        ManualUpdateCodeTable ductr = new ManualUpdateCodeTable();
                        ductr.Owner = c as Window;
                        ductr.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "手动更新码表错误：");
                    }
                });
            }
        }

        #endregion 命令

        #region 核心方法
        
        /// <summary>
        /// 查询数据返回集合
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>集合</returns>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The company-login branches leave displayCount at 0, because the SD* calls return
            // complete lists instead of one page.
            displayCount = 0;
            var queryData = new ObservableCollection<ParentClass>();
            Dictionary<string, object> retParam = new Dictionary<string, object>();
            SDQueryRequestEntity reqData = new SDQueryRequestEntity();
            reqData.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
            // An AsEntity type outside the three cases falls through and returns the empty
            // collection created above.
            switch (AsEntity.GetType().Name)
            {
                case "user_info":
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        retParam = _bizLogic.SDQueryUserInfo(reqData);
                        // A reply without a "data" key counts as no rows. When the key is present,
                        // its value must be a List<user_info>, or the cast throws.
                        if (retParam.ContainsKey("data"))
                        {
                            queryData = new ObservableCollection<ParentClass>((List<user_info>)retParam["data"]);
                        }
                        else
                        {
                            queryData = new ObservableCollection<ParentClass>();
                        }
                    }
                    else
                    {
                        // The view name is built from "v_user_info" plus the type name, for
                        // example "v_user_infouser_info". Results are grouped on USER_ID.
                        queryData = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<user_info>("v_user_info" + AsEntity.GetType().Name, condition,
                      null, pageSize, currentPage, out displayCount, new[] { "USER_ID" }));

                        // Loaded once and reused. ShowUpdateView needs it for batch edits outside
                        // company login.
                        if (departComboxList == null || departComboxList.Count == 0)
                        {
                            departComboxList = new List<depart_info>(_bizLogic.QueryData<depart_info>("select * from ETR_CP_DEPART order by CREAT_TIME asc"));
                        }
                    }

                    break;
                case "khda_info":
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        retParam = _bizLogic.SDQueryKhdaInfo(reqData);
                        if (retParam.ContainsKey("data"))
                        {
                            queryData = new ObservableCollection<ParentClass>((List<khda_info>)retParam["data"]);
                        }
                        else 
                        {
                            queryData = new ObservableCollection<ParentClass>();
                        }
                    }
                    else
                    {
                        // For tab "1" the source becomes "v_user_infokhda_info". No group-by
                        // columns are passed.
                        queryData = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<khda_info>("v_user_info"+AsEntity.GetType().Name, condition,
                      null, pageSize, currentPage, out displayCount, null));
                    }
                    break;
                case "depart_info":
                    // Department rows are fetched the same way regardless of login type, grouped
                    // on dp_index. They are kept in departComboxList as well as in the returned
                    // collection.
                    departComboxList = new List<depart_info>(_bizLogic.QueryAndPagingGroupBy<depart_info>("v_user_info"+AsEntity.GetType().Name, condition,
                        null, pageSize, currentPage, out displayCount, new[] { "dp_index" }));
                    queryData = new ObservableCollection<ParentClass>(departComboxList);
                    break;
            }

            return queryData;
        }

        /// <summary>
        /// 显示添加窗口
        /// </summary>
        /// <returns>是否添加</returns>
        protected override bool? ShowAddView(object parentWindow)
        {
            bool? dialogResult = null;
            ParentClass selectData;
            // Chooses the entity the add dialog may copy from. The first entry of SelectedDC wins,
            // then SelectItem, else null. Only the khda_info case uses it, as LastKhdaInfo.
            if (SelectItem == null && SelectedDC.Count == 0)
            {
                selectData = null;
            }
            else if (SelectedDC.Any())
            {
                var selectItem = SelectedDC.First();
                selectData = (ParentClass)selectItem.Value;
            }
            else
            {
                selectData = SelectItem;
            }

            switch (MenuTag)
            {
                case "0":
                    var modifyOrAddUser = new ModifyOrAddUser();
                    modifyOrAddUser.IsAddIcoVisibility = System.Windows.Visibility.Visible;//添加是否可见
                    modifyOrAddUser.Owner = parentWindow as Window;
                    var userVm = (ModifyOrAddUserViewModel)modifyOrAddUser.DataContext;
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        // Under company login the user dialog gets IsSubmitSync false. The
                        // customer dialog always gets false. These values and LastKhdaInfo are
                        // assigned before Initial() is called.
                        userVm.IsSubmitSync = false;
                    }
                    userVm.Initial();
                    userVm.ThisWin = modifyOrAddUser;
                    dialogResult = modifyOrAddUser.ShowDialog();
                    break;
                case "1":
                    var modifyOrAddCustomer = new ModifyOrAddCustomer();
                    modifyOrAddCustomer.IsAddIcoVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddCustomer.Owner = parentWindow as Window;
                    var customerVm = (ModifyOrAddCustomerViewModel)modifyOrAddCustomer.DataContext;
                    customerVm.IsSubmitSync = false;
                    if(selectData!=null)
                        customerVm.LastKhdaInfo = (khda_info)selectData;
                    customerVm.Initial();
                    customerVm.ThisWin = modifyOrAddCustomer;
                    dialogResult = modifyOrAddCustomer.ShowDialog();
                    break;
                case "2":
                    var modifyOrAddDepartment = new ModifyOrAddDepartment();
                    modifyOrAddDepartment.IsAddIcoVisibility = Visibility.Visible;
                    modifyOrAddDepartment.Owner = parentWindow as Window;
                    var departmentVM = (ModifyOrAddDepartmentViewModel)modifyOrAddDepartment.DataContext;
                    departmentVM.Initial();
                    departmentVM.ThisWin = modifyOrAddDepartment;
                    dialogResult = modifyOrAddDepartment.ShowDialog();
                    break;
            }

            // Stays null when MenuTag matches none of the three tabs.
            return dialogResult;
        }

        /// <summary>
        /// 显示修改视图
        /// </summary>
        /// <returns>是否修改</returns>
        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass entity = null;
            entity = SelectItem;
            // isView opens the same dialogs in read-only View state instead of Modify.
            WinModificationState state = isView ? WinModificationState.View : WinModificationState.Modify;

            bool? dialogResult = null;
            switch (MenuTag)
            {
                case "0":
                    //此处为批量修改界面
                    if (SelectedDC != null && SelectedDC.Count > 1)
                    {
                        if (GlobalSystemParam.IsAnyCompanyLogin)
                        {
                            if (SelectedDC.Values.Where(c => ((user_info)c).Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID) != null)
                            {
                                // A main account among the checked rows blocks the batch edit. The
                                // method then returns true after the warning, not null.
                                if (SelectedDC.Values.Where(c => ((user_info) c).Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID).Count()>0)
                                {
                                    ETRIMP_MessageBoxWPF.Show(null, "不可批量修改总账号信息！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            if (SelectedDC.Values.Where(c => ((user_info) c).Role_ID == GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID) != null)
                            {
                                if (SelectedDC.Values.Where(c => ((user_info)c).Role_ID == GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID).Count() > 0)
                                {
                                    ETRIMP_MessageBoxWPF.Show(null, "不可批量修改总账号信息！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                                    return true;
                                }
                            }

                            // Outside company login the batch edit needs the department list that
                            // the users-tab query loads. If the list is still null or empty, the
                            // edit is refused.
                            if (departComboxList == null || departComboxList.Count == 0)
                            {
                                ETRIMP_MessageBoxWPF.Show(null, "请在总账号登录批量进行修改。", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                                return true;
                            }
                        }
                        Modify modify = new Modify();
                        // The batch window is owned by whichever application window is active, not
                        // by parentWindow.
                        modify.Owner = Application.Current.Windows.Cast<Window>()
                            .FirstOrDefault(w => w.IsActive);
                        var vmodel = (BatchMotifyViewModel) modify.DataContext;
                        vmodel.CurrentTag = AsEntity.GetType().Name;
                        // The batch view model receives a new collection of the checked entities
                        // together with EntityAttribute, and CurrentTag set to the entity type
                        // name.
                        vmodel.BatchModifying(new ObservableCollection<ParentClass>(SelectedDC.Values),
                            EntityAttribute);
                        vmodel.ThisWindow = modify;
                        dialogResult = modify.ShowDialog();
                        break;
                    }
                    // && binds tighter than ||. The test reads as "exactly one checked row" or "a
                    // row under the cursor".
                    if (SelectedDC != null && SelectedDC.Count == 1 || entity != null)
                    {
                        ModifyOrAddUser modifyOrAddUser = new ModifyOrAddUser();
                        modifyOrAddUser.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;//添加是否可见
                        modifyOrAddUser.IsMotifyIcoVisibility = System.Windows.Visibility.Visible;//修改是否可见
                        modifyOrAddUser.WinState = state;
                        modifyOrAddUser.Owner = parentWindow as Window;
                        var userVm = (ModifyOrAddUserViewModel)modifyOrAddUser.DataContext;
                        // SelectItem takes precedence over the checked row. With SelectItem null,
                        // the one checked row supplies User_ID.
                        userVm.KeyValue = ((user_info)(entity ?? SelectedDC.Values.First())).User_ID;
                        userVm.Initial();
                        userVm.IsView = isView;
                        userVm.ThisWin = modifyOrAddUser;
                        dialogResult = modifyOrAddUser.ShowDialog();
                    }
                    break;
                case "1":
                    ModifyOrAddCustomer modifyOrAddCustomer = new ModifyOrAddCustomer();
                    modifyOrAddCustomer.IsAddIcoVisibility = System.Windows.Visibility.Collapsed;
                    modifyOrAddCustomer.IsMotifyIcoVisibility = System.Windows.Visibility.Visible;
                    modifyOrAddCustomer.WinState = state;
                    modifyOrAddCustomer.Owner = parentWindow as Window;
                    var customerVm = (ModifyOrAddCustomerViewModel)modifyOrAddCustomer.DataContext;
                    // The khda_info and department cases skip the count checks and need SelectItem
                    // or at least one checked row, because First() throws on an empty collection.
                    customerVm.KeyValue = ((khda_info)(entity ?? SelectedDC.Values.First())).khda_ID;
                    // The key fields of an existing customer are opened with EditEnable false.
                    customerVm.EditEnable = false;
                    customerVm.Initial();
                    customerVm.IsView = isView;
                    customerVm.ThisWin = modifyOrAddCustomer;
                    dialogResult = modifyOrAddCustomer.ShowDialog();
                    break;
                case "2":
                    ModifyOrAddDepartment modifyOrAddDepartment = new ModifyOrAddDepartment();
                    modifyOrAddDepartment.IsAddIcoVisibility = Visibility.Collapsed;
                    modifyOrAddDepartment.IsMotifyIcoVisibility = Visibility.Visible;
                    modifyOrAddDepartment.WinState = state;
                    modifyOrAddDepartment.Owner = parentWindow as Window;
                    var departmentVM = (ModifyOrAddDepartmentViewModel)modifyOrAddDepartment.DataContext;
                    departmentVM.KeyValue = ((depart_info)(entity ?? SelectedDC.Values.First())).depart_ID;
                    departmentVM.Initial();
                    departmentVM.IsView = isView;
                    departmentVM.ThisWin = modifyOrAddDepartment;
                    dialogResult=modifyOrAddDepartment.ShowDialog();
                    break;
            }
            
            return dialogResult;
        }
        /// <summary>
        /// 服务器端显示列表刷新方法
        /// </summary>
        public void RefreshCollection(ParentClass dataEntity, string keyValue)
        {
            // Applies the same display conversions as ModifyViewData, so a saved row matches the
            // rows that came from the query. An empty keyValue means the row was added; otherwise
            // it was edited.
            CommonFunctions.SetDefultTimeToNull(dataEntity);
            if (dataEntity.GetType().Name.Equals("khda_info"))
            {
                khda_info khdaInfo = (khda_info)dataEntity;
                // Area codes found in AreaCodeDictionary are replaced by the mapped value. Empty
                // or unknown codes stay as stored.
                if (!string.IsNullOrEmpty(khdaInfo.areacode) && GlobalSystemParam.AreaCodeDictionary.ContainsKey(khdaInfo.areacode))
                {
                    khdaInfo.areacode = GlobalSystemParam.AreaCodeDictionary[khdaInfo.areacode];
                }
                // Maps the two stored qylx labels to the shorter labels shown in the grid. Any
                // other value is left untouched.
                if (khdaInfo.qylx == "控股上市公司")
                {
                    khdaInfo.qylx = "上市公司";
                }
                else if (khdaInfo.qylx == "非上市公司")
                {
                    khdaInfo.qylx = "企业";
                }
            }

            if (dataEntity.GetType().Name.Equals("depart_info"))
            {
                depart_info depInfo = (depart_info)dataEntity;
                // Each FunctionMoudleList entry whose key occurs as a substring of dp_func adds
                // element [2] of its value and a comma. For example, dp_func "A1,A3" with keys
                // "A1" and "A2" gives the A1 entry's [2] plus ",", and the TrimEnd below removes
                // the last comma.
                foreach (KeyValuePair<string, List<string>> entCollection in GlobalSystemParam.FunctionMoudleList)
                {
                    if (depInfo.dp_func.Contains(entCollection.Key))
                    {
                        depInfo.dp_Chinese = depInfo.dp_Chinese + entCollection.Value[2] + ",";
                    }
                }
                depInfo.dp_Chinese = (depInfo.dp_Chinese ?? string.Empty).TrimEnd(',');
            }

            if (string.IsNullOrEmpty(keyValue))
            {
                // The grid gets a copy, so the dialog's instance and the row do not share one
                // object. The new row becomes the current item and is left unchecked, so
                // select-all is cleared.
                ParentClass tmpEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>(dataEntity);
                DeclarationsCollection.Add(tmpEntity);
                SelectItem = tmpEntity;
                NMax += 1;
                // Every add moves the used count up by one and the remaining count down by one.
                // The entity type makes no difference here.
                UsedKhdaCount += 1;
                RemainingKhdaCount -= 1;
                IsAllSelected = false;
                return;
            }

            // The update path finds the old row by SelectItem's primary key. With no current item,
            // the grid is left unchanged.
            ParentClass selectItemBackUp = SelectItem;
            if (selectItemBackUp == null)
            {
                return;
            }

            string primaryKey = selectItemBackUp.GetPrimaryKeyValue();
            for (int i = 0; i < DeclarationsCollection.Count; i++)
            {
                if (DeclarationsCollection[i].GetPrimaryKeyValue().Equals(primaryKey))
                {
                    // Every row with that key is replaced by the saved entity, not only the first
                    // match.
                    DeclarationsCollection[i] = dataEntity;
                }
            }

            // If the edited row was checked, its SelectedDC entry is replaced too, and Selected is
            // set again so the check survives the swap.
            if (SelectedDC.ContainsKey(keyValue))
            {
                SelectedDC[keyValue] = dataEntity;
                dataEntity.Selected = true;
            }

            SelectItem = dataEntity;
        }
        /// <summary>
        /// 删除数据并返回受影响的行数
        /// </summary>
        protected override int DeleteData()
        {
            int retRows = 0;
            Dictionary<string, object> retParam = new Dictionary<string, object>();
            switch (MenuTag)
            {
                case "0":
                    #region 用户信息删除

                    List<user_info> lUsers = new List<user_info>();
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        if (SelectedDC.Count(c => ((user_info)c.Value).Role_ID.Equals(GlobalSystemParam.UserRoleMB[0].Role_ID)) > 0)
                        {
                            // The message box is shown through Dispatcher.Invoke, so it works
                            // whichever thread calls DeleteData. Returning 0 means nothing was
                            // deleted.
                            Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, "总账号禁止删除！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK)), new object[0]);
                            return 0;
                        }
                    }
                    else
                    {
                        if (SelectedDC.Count(c => ((user_info)c.Value).Role_ID.Equals(GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID)) > 0)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show(null, "总账号禁止删除！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK)), new object[0]);
                            return 0;
                        }
                    }

                    // Company login sends user_info objects that carry only User_ID, taken from
                    // the SelectedDC keys.
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        foreach (KeyValuePair<string, ParentClass> usersInfoItem in SelectedDC)
                        {
                            user_info users = new user_info();
                            users.User_ID = usersInfoItem.Key;
                            lUsers.Add(users);
                        }

                        retParam = _bizLogic.SDDeleteUserInfo(lUsers);
                    }
                    else
                    {
                        List<string> userIds = new List<string>();
                        foreach (KeyValuePair<string, ParentClass> deleteData in SelectedDC)
                        {
                            userIds.Add(deleteData.Key);
                        }

                        // The non-company path passes the table name, a column name and the key
                        // list to DelOrUpdByIDList. Success is turned into a "data" entry so the
                        // common check at the end treats both paths alike.
                        if (dataOperationFunctions.DelOrUpdByIDList("ETR_U_INFO", "USER_PWD", userIds))
                        {
                            retParam.Add("data", "");
                        }
                    }
                    break;

                    #endregion

                case "1":
                    #region 客户信息删除

                    List<khda_info> lKhdaInfos = new List<khda_info>();
                    foreach (KeyValuePair<string, ParentClass> khdadata in SelectedDC)
                    {
                        khda_info khdainfos = new khda_info();
                        khdainfos.khda_ID = khdadata.Key;
                        lKhdaInfos.Add(khdainfos);
                    }
                    retParam = _bizLogic.SDDeleteKhdaInfo(lKhdaInfos);
                    // Local DB files are deleted only after the remote delete reports "data". They
                    // are found through cpcode and nsrdj_no of the full checked entities, not
                    // through the keys.
                    if (retParam.ContainsKey("data"))
                    {
                        foreach (KeyValuePair<string, ParentClass> khdadata in SelectedDC)
                        {
                            khda_info khdainfos = (khda_info)khdadata.Value;
                            _bizLogic.DeleteDLDBFile(khdainfos.cpcode, khdainfos.nsrdj_no);
                        }
                    }
                    break;

                    #endregion

                case "2":
                    #region 部门信息删除

                    List<string> departIds = new List<string>();
                    foreach (KeyValuePair<string, ParentClass> deleteData in SelectedDC)
                    {
                        departIds.Add(deleteData.Key);
                    }

                    if (dataOperationFunctions.DelOrUpdByIDList("ETR_CP_DEPART", "DP_INDEX", departIds))
                    {
                        retParam.Add("data", "");
                    }
                    break;

                    #endregion
            }

            // The result is 1 for any success, whatever the number of rows. Deleting five users
            // returns 1, and any failure returns 0.
            if (retParam.ContainsKey("data"))
            {
                retRows = 1;
            }
            return retRows;
        }

        /// <summary>
        /// 检查删除数据是否符合业务规则
        /// </summary>
        /// <returns>空字符串符合业务规则，否则不符合</returns>
        protected override string CheckDeleteData()
        {
            // Only the users tab is checked, and only against UserRoleMB[0]. DeleteData checks
            // again using the role that matches the login type.
            if (MenuTag == "0")
            {
                foreach (KeyValuePair<string, ParentClass> usersInfoItem in SelectedDC)
                {
                    if (((user_info)usersInfoItem.Value).Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID)
                    {
                        return "总账号禁止删除！";
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        ///     自定义属性化列表转换为特定类型
        /// </summary>
        public override void ModifyViewData()
        {
            // Converts the loaded rows in place for display. User rows need no conversion.
            string entityName = AsEntity.GetType().Name;
            if (entityName == "user_info")
            {
                return;
            }

            if (entityName == "khda_info")
            {
                // Counts are updated before the conversion. The row count does not change, so the
                // order makes no difference to them.
                UpdateKhdaCount();
                // ForEach runs over a ToList snapshot, but each row object is changed in place, so
                // the grid's own items receive the converted values.
                DeclarationsCollection.ToList().ForEach(c =>
                {
                    khda_info khdaInfo = (khda_info)c;
                    if (!string.IsNullOrEmpty(khdaInfo.areacode) && GlobalSystemParam.AreaCodeDictionary.ContainsKey(khdaInfo.areacode))
                    {
                        khdaInfo.areacode = GlobalSystemParam.AreaCodeDictionary[khdaInfo.areacode];
                    }

                    if (khdaInfo.qylx == "控股上市公司")
                    {
                        khdaInfo.qylx = "上市公司";
                    }
                    else if (khdaInfo.qylx == "非上市公司")
                    {
                        khdaInfo.qylx = "企业";
                    }
                });
                return;
            }

            if (entityName == "depart_info")
            {
                // Builds dp_Chinese for each department in the same way as RefreshCollection:
                // matching keys are found by substring test against dp_func.
                foreach (ParentClass c in DeclarationsCollection)
                {
                    depart_info depInfo = (depart_info)c;
                    foreach (KeyValuePair<string, List<string>> entCollection in GlobalSystemParam.FunctionMoudleList)
                    {
                        if (depInfo.dp_func.Contains(entCollection.Key))
                        {
                            depInfo.dp_Chinese = depInfo.dp_Chinese + entCollection.Value[2] + ",";
                        }
                    }

                    depInfo.dp_Chinese = (depInfo.dp_Chinese ?? string.Empty).TrimEnd(',');
                }
            }
        }

        /// <summary>
        /// 计算开票点数量
        /// </summary>
        private void UpdateKhdaCount()
        {
            // Total comes from GlobalSystemParam.user_count and Used is the number of loaded rows.
            // Remaining is clamped at zero: a total of 10 with 12 rows loaded gives max(0, -2) =
            // 0.
            TotalKhdaCount = GlobalSystemParam.user_count;
            UsedKhdaCount = DeclarationsCollection.Count;
            RemainingKhdaCount = (TotalKhdaCount - UsedKhdaCount) < 0 ? 0 : (TotalKhdaCount - UsedKhdaCount);
        }
        #endregion 核心方法

        #region 批量重置密码
        /// <summary>
        /// 后台批量重置密码
        /// </summary>
        private void ResetPasswordsInBackground()
        {
            try
            {
                string errMsg;
                // Runs on a worker thread, so the WaitImg change is marshalled to the UI thread.
                // The short sleep comes before the blocking reset call.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true), new object[0]);
                Thread.Sleep(80);
                bool success = ResetUserPasswords(out errMsg);
                // The wait indicator is turned off before either result message appears.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false), new object[0]);
                if (success)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // On success the grid is emptied and a lower-right notice is shown. The
                        // ClearCheckBox and QueryData calls that follow run on this worker thread,
                        // not through the dispatcher.
                        DeclarationsCollection.Clear();
                        WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
                        msgViewModel.Text = "重置密码成功！";
                        msgViewModel.Title = "提示";
                        msgViewModel.ShowState = ShowState.Normal;
                        msgViewModel.IsEnableClick = false;
                        lowerRightMsg.DataContext = msgViewModel;
                        lowerRightMsg.Show();
                    }), new object[0]);
                    ClearCheckBox();
                    QueryData();
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
                        LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
                        msgViewModel.Text = "重置密码失败！";
                        msgViewModel.Title = "提示";
                        // On failure errMsg supplies the explanation. It is the remote "errorInfo"
                        // text under company login, and empty otherwise.
                        msgViewModel.ExplainText = errMsg;
                        msgViewModel.ShowState = ShowState.Normal;
                        msgViewModel.IsEnableClick = false;
                        lowerRightMsg.DataContext = msgViewModel;
                        lowerRightMsg.Show();
                    }), new object[0]);
                }
            }
            catch (Exception ex)
            {
                // WaitImg is reset here as well, because the exception may come before the line
                // that turns it off.
                CommonFunctions.WriteExceptionLog(ex, "重置失败");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show(null, "重置密码出现异常！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }), new object[0]);
            }
        }

        /// <summary>
        /// 将选中用户的密码重置为默认密码
        /// </summary>
        private bool ResetUserPasswords(out string errMsg)
        {
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                // Under company login the checked user_info objects themselves receive the new
                // User_Pwd, the value StringToMD5Hash returns for UserDefaultPwd. They are then
                // sent to SDEditUserInfo.
                List<user_info> lUsers = SelectedDC.Values.Cast<user_info>().ToList();
                lUsers.ForEach(c => c.User_Pwd = ETRIMP_Common.CommonFunctions.StringToMD5Hash(GlobalSystemParam.UserDefaultPwd, 0));
                Dictionary<string, object> retParam = _platformProcessing.SDEditUserInfo(lUsers);
                // A reply with an "errorInfo" key means failure, and its text becomes errMsg. Any
                // other reply counts as success.
                if (retParam.ContainsKey("errorInfo"))
                {
                    errMsg = retParam["errorInfo"].ToString();
                    return false;
                }

                errMsg = "";
                return true;
            }

            // Otherwise the checked keys are collected. An update statement with the hashed
            // default password goes to DelOrUpdByIDList as its first argument, with "USER_PWD" and
            // the key list. errMsg stays empty, and the result comes from DelOrUpdByIDList's
            // return value.
            List<string> delIds = new List<string>();
            foreach (KeyValuePair<string, ParentClass> keyValuese in SelectedDC)
            {
                delIds.Add(keyValuese.Key);
            }

            errMsg = "";
            return dataOperationFunctions.DelOrUpdByIDList(
   "update ETR_U_INFO set USER_PWD='" + ETRIMP_Common.CommonFunctions.StringToMD5Hash(GlobalSystemParam.UserDefaultPwd, 0) + "'"
   , "USER_PWD", delIds);
        }
        #endregion

        #region 批量导入导出
        /// <summary>
        /// 批量导入
        /// </summary>
        /// <param name="parentWindow"></param>
        /// <returns></returns>
        protected override bool? ImportData(object parentWindow)
        {
            // Opens the import dialog with the fixed EntityName "ybnsr" and returns its dialog
            // result unchanged.
            var dataImport=new DataImport();
            var dtaImportVM = (DataImportViewModel) dataImport.DataContext;
            dataImport.Owner = parentWindow as Window;
            dtaImportVM.ThisWindow = dataImport;
            dtaImportVM.EntityName = "ybnsr";
            bool? dialogResult = dataImport.ShowDialog();

            return dialogResult;
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        protected override void DataExport(DataExport wpfDataExport, DataTable selectTable)
        {
            DataExportVM exportVM;
            string exportName;
            // Only checked rows are exported. With none checked, the user is warned and the export
            // dialog is never shown.
            if (SelectedDC == null || SelectedDC.Count() == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请勾选或浏览要导出的数据", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            exportVM = (DataExportVM) wpfDataExport.DataContext;
            exportName = string.Empty;
            // The export name follows the tab. An unknown tag leaves the name empty.
            switch (MenuTag)
            {
                case "0":
                    exportName = "用户数据";
                    break;
                case "1":
                    exportName = "客户数据";
                    break;
                case "2":
                    exportName = "部门数据";
                    break;
            }
            // The export receives a new collection of the checked entities, the chosen columns and
            // EntityAttribute, and only then is the dialog shown.
            exportVM.WPF_DataExport(new ObservableCollection<ParentClass>(SelectedDC.Values), selectTable, true, exportName, this.EntityAttribute);
            wpfDataExport.ShowDialog();
        }
        /// <summary>
        /// 下载模板
        /// </summary>
        protected override void DownloadTemplate()
        {
            DownloadTemplate dlt = default(DownloadTemplate);

            try
            {
                // The template dialog is owned by the active window. Its view model gets
                // EntityAttribute and builds the template before the dialog opens. Any exception
                // is only written to the console.
                dlt = new DownloadTemplate{Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive)};
                var vmodel = (DownloadTemplateViewModel)dlt.DataContext;
                vmodel.customDictionary = EntityAttribute;
                vmodel.DownloadTemplate();
                dlt.ShowDialog();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion
        #region 获取当前计算机IP地址
       
        /// <summary>  
        /// 本地计算机IP地址方法  
        /// </summary>  
        /// <returns></returns>  
        private string GetLocalIpAddress()
        {
            //获取计算机名
            IPHostEntry ipHost = Dns.Resolve(Dns.GetHostName());
            // A host with a single address returns it whatever its family. With several addresses
            // the first IPv4 address is returned, and an empty string comes back when there is
            // none.
            if (ipHost.AddressList.Count() == 1)
            {
                IPAddress ipAddress = ipHost.AddressList[0];
                return ipAddress.ToString();
            }
            if (ipHost.AddressList.Count() > 1)
            {
                IPAddress[] ipAddressList = ipHost.AddressList;
                foreach (IPAddress ip in ipAddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        string ipString = ip.ToString();
                        return ipString;
                    }
                }
            }
            return ""; 
        }
        #endregion
        #region 数据库读取导入

        /// <summary>
        /// 从数据库读取导入
        /// </summary>
        protected override bool? DbReadImport(object parentWindow)
        {
            // Opens the batch-import dialog owned by parentWindow and returns its dialog result.
            BatchImport  rsmDown = new BatchImport();
            DbReadInViewModel rsmDownViewModel = (DbReadInViewModel)rsmDown.DataContext;
            rsmDown.Owner = parentWindow as Window;
            bool? dialogResult = rsmDown.ShowDialog();
            return dialogResult;
        }
        #endregion

    }
}
