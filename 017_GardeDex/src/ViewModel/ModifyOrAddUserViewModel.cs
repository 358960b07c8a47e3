/*
 * Backs a dialog that adds or edits one user_info record, with two modes chosen by
 * GlobalSystemParam.IsAnyCompanyLogin. In the local mode it loads departments, reads and writes
 * the user_info table through the shared dataOperationFunctions, checks that code and login name
 * are unique with count queries, and hashes the password before Submit inserts the row. In the
 * other mode the roles come from GlobalSystemParam.UserRoleMB, and CheckAllValue itself sends the
 * add or edit request through the SD methods of PlatformDataLogic; server errors are shown in
 * dataGridOneItemsSource. Submit writes User_Pwd as it stands, so CheckAllValue must run first for
 * a new password to be stored hashed. The department and role setters copy IDs into DataEntity, so
 * DataEntity must exist before they are set.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GardeDex.ViewModel
{
    public class ModifyOrAddUserViewModel : AddUpdBaseVM
    {
        protected readonly PlatformDataLogic _bizLogic;
        protected readonly PlatformProcessing _platformLogic;
        /// <summary>
        /// Static, so every instance of this view model shares one DataOperationFunctions object.
        /// </summary>
        public static DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();
        private bool _IsEnabledRole;
        public bool IsEnabledRole
        {
            get { return _IsEnabledRole; }
            set { _IsEnabledRole = value; RaisePropertyChanged("IsEnabledRole"); }
        }
        /// <summary>
        /// Columns that GetDataDic copies from DataEntity into the insert or update dictionary.
        /// Initial fills it according to the mode, and it stays null until Initial has run.
        /// </summary>
        protected List<string> listColNames;
        /// <summary>
        /// Fields that the local-mode BaseAllFiledCheck leaves out. Initial sets it;
        /// CheckAnyCompanyUser passes null instead.
        /// </summary>
        protected List<string> skipFileds;
        private user_info _DataEntity;
        /// <summary>
        /// 数据实体对象
        /// </summary>
        public user_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        private UserInfoErrorEntity _ErrorEntity;
        /// <summary>
        /// 绑定错误字段实体
        /// </summary>
        public UserInfoErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private ObservableCollection<role_info> _RoleCollection;
        /// <summary>
        /// 下拉单列表的绑定集合
        /// </summary>
        public ObservableCollection<role_info> RoleCollection
        {
            get { return _RoleCollection; }
            set
            {
                _RoleCollection = value;
                RaisePropertyChanged("RoleCollection");
            }
        }

        private ObservableCollection<Entities.Server.depart_info> _DepartCollection;
        public ObservableCollection<Entities.Server.depart_info> DepartCollection
        {
            get { return _DepartCollection; }
            set
            {
                _DepartCollection = value;
                RaisePropertyChanged("DepartCollection");
            }
        }

        private Entities.Server.depart_info _DepartSelectedItem;

        /// <summary>
        /// Setting this copies the department ID into DataEntity.depart_ID, and null clears it to
        /// an empty string. DataEntity must be non-null at that moment or the setter throws.
        /// </summary>
        public Entities.Server.depart_info DepartSelectedItem
        {
            get { return _DepartSelectedItem; }
            set
            {
                _DepartSelectedItem = value;
                if (value != null)
                {
                    DataEntity.depart_ID = value.depart_ID;
                }
                else
                {
                    DataEntity.depart_ID = string.Empty;
                }

                RaisePropertyChanged("DepartSelectedItem");
            }
        }

        private role_info _RoleSelectedItem;
        /// <summary>
        /// 角色的下拉框选中项
        /// </summary>
        public role_info RoleSelectedItem
        {
            get { return _RoleSelectedItem; }
            set
            {
                
                _RoleSelectedItem = value;
                if (value != null)
                {
                    DataEntity.Role_ID = value.Role_ID;
                    DataEntity.Role_Name = value.Role_Name;
                }
                else
                {
                    DataEntity.Role_ID = string.Empty;
                    DataEntity.Role_Name = string.Empty;
                }
                RaisePropertyChanged("RoleSelectedItem");
            }
        }

        private bool _WaitImg;
        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        private bool _User_LogNameEnable;
        public bool User_LogNameEnable
        {
            get { return _User_LogNameEnable; }
            set
            {
                _User_LogNameEnable = value;
                RaisePropertyChanged("User_LogNameEnable");
            }
        }

       private bool _DepartEnable;
        public bool DepartEnable
        {
            get { return _DepartEnable; }
            set
            {
                _DepartEnable = value;
                RaisePropertyChanged("DepartEnable");
            }
        }

        private bool _DepartVisibility;
        public bool DepartVisibility
        {
            get { return _DepartVisibility; }
            set
            {
                _DepartVisibility = value;
                RaisePropertyChanged("DepartVisibility");
            }
        }

        #region 构造函数 -- ModifyOrAddUserViewModel
        /// <summary>
        /// ModifyOrAddUserViewModel无参构造函数
        /// </summary>
        ///
        public ModifyOrAddUserViewModel()
        {
            _bizLogic = new PlatformDataLogic();
            _platformLogic = new PlatformProcessing();

            _IsEnabledRole = true;

            _RoleCollection = new ObservableCollection<role_info>();

            _DepartCollection = new ObservableCollection<Entities.Server.depart_info>();

            // Assigned to the backing field because the property setter would dereference
            // DataEntity, which is still null here.
            _DepartSelectedItem = new Entities.Server.depart_info();

            _originalPwd = string.Empty;
            _User_LogNameEnable = true;
            _DepartEnable = true;

            // Later holds the plain-text password saved just before hashing, so that a failed
            // server save can put it back.
            userPwdRecord = string.Empty;
            _DepartVisibility = true;

            TableName = "user_info";
         
            //设置实体名称（为了获取其字段的中文名称）
            this.EntityName = "user_info";
            //标识主键
            this.KeyFiled = "User_ID";

            //取得该实体在数据库中对应的字段
            _filedsInfo = _platformLogic.LoadEntitiesDictionary(this.EntityName, "user_info", "用户添加或修改");

            // The department list is shown only outside IsAnyCompanyLogin mode. That mode fills
            // only the roles, and the other mode fills only the departments, so each mode leaves
            // one of the two collections empty.
            DepartVisibility = !GlobalSystemParam.IsAnyCompanyLogin;

            if (DepartVisibility)
            {
                DepartCollection = new ObservableCollection<Entities.Server.depart_info>(dataOperationFunctions.QueryData<Entities.Server.depart_info>("depart_info", ""));
            }
            else
            {
                RoleCollection = new ObservableCollection<role_info>(GlobalSystemParam.UserRoleMB);
            }
        }
        #endregion

        #region 命令 -- LostFocusCommond
        /// <summary>
        /// 失去焦点的命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand around LostFocus.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }
        #endregion

        /// <summary>
        /// True only while Initial runs. It is set at the start and cleared at the end.
        /// </summary>
        public bool _isInital { get; set; }
        public string userPwdRecord;
        /// <summary>
        /// The password loaded for an edit in IsAnyCompanyLogin mode. After a failed server edit,
        /// CheckAllValue compares it with DataEntity.User_Pwd.
        /// </summary>
        private string _originalPwd;
        #region 子类继承方法 -- public override void Initial()
        /// <summary>
        /// 初始化相关数据
        /// </summary>
        public override void Initial()
        {
            // The local mode writes depart_ID and leaves Role_ID and User_Status out of
            // validation. The other mode writes Role_ID and skips only User_LastLogTime.
            if (!GlobalSystemParam.IsAnyCompanyLogin)
            {
                listColNames = new List<string>()
                {
                    "User_ID",
                    "User_Code",  //用户编码
                    "User_Name",        //真实姓名
                    "depart_ID",
                    "User_LogName",//登录名
                    "User_Pwd",    //登录密码
                    "CreateTime",
                    "UpdateTime"
                };
                skipFileds = new List<string>()
                {
                    "Role_ID",
                    "User_Status"
                };
            }
            else
            {
                listColNames = new List<string>()
                {
                    "User_ID",
                    "User_Code",  //用户编码
                    "User_Name",        //真实姓名
                    "User_LogName",//登录名
                    "User_Pwd",    //登录密码
                    "Role_ID",      //所属角色
                    "CreateTime",
                    "UpdateTime"
                };
                skipFileds = new List<string>()
                {
                    "User_LastLogTime"
                };
            }

            _isInital = true;
            ErrorEntity = new UserInfoErrorEntity();

            //载入需要绑定的实体
            //载入指定的实体时，只需要更改需要绑定的DataEntity即可

            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // New record in the local mode: when no entity exists yet and LastKeyValue is set,
                // the previous user is loaded as a template. Indexing [0] throws if the query
                // returns no rows.
                if (!GlobalSystemParam.IsAnyCompanyLogin && DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dataOperationFunctions.QueryEntityByColum<user_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                else if (GlobalSystemParam.IsAnyCompanyLogin && GlobalSystemParam.UserRoleMB[0].Role_ID.Equals(RoleCollection[0].Role_ID))
                {
                    // Drops the first role only while it still matches UserRoleMB[0]. A second
                    // Initial call then does not remove another entry. This throws if
                    // RoleCollection is empty.
                    RoleCollection.RemoveAt(0);
                }

                if (DataEntity == null)
                {
                    // A carried-over entity goes to ResetDataEntiyValue with continueFields;
                    // otherwise a blank entity is created.
                    DataEntity = new user_info();
                }
                else
                {
                    base.ResetDataEntiyValue(DataEntity, continueFields);
                }

                if (!GlobalSystemParam.IsAnyCompanyLogin)
                {
                    // Only the local mode assigns the ID here. The other mode creates it in
                    // CheckAllValue when the record is sent.
                    DataEntity.User_ID = Guid.NewGuid().ToString();
                }
                // Every new user starts from the default password. CheckAllValue hashes it later,
                // and until then it is plain text.
                DataEntity.User_Pwd = GlobalSystemParam.UserDefaultPwd;
            }
            else if (!GlobalSystemParam.IsAnyCompanyLogin)
            {
                // Edit in the local mode loads the row by key, and [0] throws if it is missing.
                // Users with the role of UserRoleMBAnyUser[0] get their login name and department
                // locked, and CheckAllValue does not require a department for them.
                DataEntity = dataOperationFunctions.QueryEntityByColum<user_info>(TableName, KeyFiled, KeyValue)[0];
                if (DataEntity.Role_ID == GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID)
                {
                    User_LogNameEnable = false;
                    DepartEnable = false;
                }
            }
            else
            {
                // Edit in the other mode fetches the user through SDQueryUserInfo, keyed by
                // NsrdjNo and the user ID. A found user comes back under "data" as a
                // List<user_info>.
                SDQueryRequestEntity request = new SDQueryRequestEntity();
                request.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
                request.User_ID = KeyValue;
                Dictionary<string, object> result = _bizLogic.SDQueryUserInfo(request);
                if (result.ContainsKey("data"))
                {
                    DataEntity = ((List<user_info>)result["data"])[0];
                    if (DataEntity.Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID)//服务器管理员权限，无法变更操作员角色
                    {
                        User_LogNameEnable = false;
                        IsEnabledRole = false;
                    }
                    else
                    {
                        // Users other than the one matching UserRoleMB[0] cannot be given that
                        // first role, so it is taken out of the list.
                        RoleCollection.RemoveAt(0);
                    }
                    // Remembers the loaded password so that CheckAllValue can tell whether it was
                    // changed.
                    _originalPwd = DataEntity.User_Pwd;
                }
                else
                {
                    // User not found: the form gets a blank entity, a notice is shown, and the
                    // dialog closes with DialogResult false.
                    DataEntity = new user_info();
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "未查询到该用户信息", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    ((Window)ThisWin).DialogResult = false;
                }
            }

            _isInital = false;
        }
        #endregion

        #region 提交记录 -- protected override void Submit()
        /// <summary>
        /// 提交记录
        /// </summary>
        protected override void Submit()
        {
            try
            {
                #region 汇总环保局添加操作员

                // In this mode CheckAllValue has already saved to the server, so Submit only
                // refreshes the list in ServerManagerViewModel.
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    ServerManagerViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                    return;
                }
                #endregion

                Dictionary<string, object> dataDic = base.GetDataDic(DataEntity, listColNames);

                bool ifIsUpdateData = false;

                if (string.IsNullOrWhiteSpace(KeyValue))//新增
                {
                    // Adds the key, department and password, which is the hash set by
                    // CheckAllValue, to the dictionary for a new row.
                    dataDic.Add(KeyFiled, DataEntity.User_ID);
                    dataDic.Add("depart_ID", DataEntity.depart_ID);
                    dataDic.Add("User_Pwd", DataEntity.User_Pwd);

                    // An empty role falls back to UserRoleMBAnyUser[2]. Both the dictionary and
                    // the entity are set, so the refreshed list shows the same role that was
                    // saved.
                    if (string.IsNullOrEmpty(DataEntity.Role_ID))
                    {
                        dataDic["Role_ID"] = GlobalSystemParam.UserRoleMBAnyUser[2].Role_ID;
                        DataEntity.Role_ID = GlobalSystemParam.UserRoleMBAnyUser[2].Role_ID;
                    }

                    // The insert counts as successful only when it affects at least one row.
                    ifIsUpdateData = dataOperationFunctions.InsertData(dataDic, TableName) > 0;
                }
                else
                {
                    // The indexer overwrites whatever GetDataDic produced, so the update is keyed
                    // on KeyValue and carries the current department.
                    dataDic[KeyFiled] = KeyValue;
                    dataDic["depart_ID"] = DataEntity.depart_ID;

                    if (string.IsNullOrEmpty(DataEntity.Role_ID))
                    {
                        dataDic["Role_ID"] = GlobalSystemParam.UserRoleMBAnyUser[2].Role_ID;
                        DataEntity.Role_ID = GlobalSystemParam.UserRoleMBAnyUser[2].Role_ID;
                    }

                    ifIsUpdateData = dataOperationFunctions.UpdateData(dataDic, TableName, KeyFiled);
                }

                // The list is refreshed only after a successful write. A failed write that does
                // not throw shows nothing to the user.
                if (ifIsUpdateData)
                {
                    ServerManagerViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "用户添加或修改");
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "保存用户信息失败：" + ex.Message, ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                // After logging and showing the message, the exception is rethrown so the caller
                // also sees the failure.
                throw;
            }
        }
        #endregion


        #region 系统检验 -- protected override void CheckAllValue()
        /// <summary>
        /// 系统检验
        /// </summary>
        protected override void CheckAllValue()
        {
            try
            {
                #region 汇总环保局添加操作员
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    // Sets WaitImg on the UI dispatcher, and Wait blocks until that has run.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();//进度等待

                    System.Threading.Thread.Sleep(80);

                    // The checks run through the dispatcher because they write to the bound
                    // ErrorEntity and dataGridOneItemsSource.
                    Application.Current.Dispatcher.Invoke(new Action(CheckAnyCompanyUser));//属性校验

                    // The server is called only if validation added no messages.
                    if (dataGridOneItemsSource.Count == 0)
                    {
                        if (string.IsNullOrWhiteSpace(KeyValue))//新增
                        {
                            // Each attempt makes a new User_ID, so a retry after a rejection is
                            // sent with a fresh ID.
                            DataEntity.User_ID = Guid.NewGuid().ToString();
                            DataEntity.AddUserID = GlobalSystemParam.LoginUser.User_ID;

                            List<user_info> list = new List<user_info>();
                            list.Add(DataEntity);
                            Dictionary<string, object> dicData = _bizLogic.SDAddUserInfo(list);
                            if (dicData.ContainsKey("ERR"))
                            {
                                // Puts back the plain password so that the next attempt hashes it
                                // again instead of hashing the hash. Example: the user types
                                // "abc", User_Pwd becomes the hash of "abc", the server returns
                                // ERR, and User_Pwd is "abc" again.
                                DataEntity.User_Pwd = userPwdRecord;
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Queued with BeginInvoke and not awaited, so the message can
                                    // appear after this method returns.
                                    dataGridOneItemsSource.Add("添加失败：" + dicData["ERR"]);
                                }));
                            }
                        }
                        else
                        {
                            List<user_info> list = new List<user_info>();
                            list.Add(DataEntity);
                            Dictionary<string, object> dicData = _bizLogic.SDEditUserInfo(list);
                            if (dicData.ContainsKey("ERR"))
                            {
                                // Restores the saved plain password only when User_Pwd no longer
                                // equals the value loaded in Initial.
                                if (_originalPwd != DataEntity.User_Pwd)
                                {
                                    DataEntity.User_Pwd = userPwdRecord;
                                }
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    dataGridOneItemsSource.Add("修改失败：" + dicData["ERR"]);
                                }));
                            }
                        }
                    }

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The wait image is cleared whatever the result of the server call.
                        WaitImg = false;
                    }));

                    return;
                }
                #endregion

                ErrorEntity = new UserInfoErrorEntity();
                // Local-mode validation starts from a fresh ErrorEntity and skips the fields in
                // skipFileds.
                base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, skipFileds);//属性校验

                // Counts other rows with the same User_Code. The User_ID filter stops an edited
                // record from matching itself. Both values go through EscapeSqlValue before they
                // are put into the SQL text.
                if (CommonFunctions.ToInt(dataOperationFunctions.SelectMax("select count(1) from user_info where User_ID <> '" + EscapeSqlValue(DataEntity.User_ID) + "' and User_Code = '" + EscapeSqlValue(DataEntity.User_Code) + "'")) > 0)
                {
                    dataGridOneItemsSource.Add("员工编码已存在");
                    ErrorEntity.User_Code = true;
                }

                if (CommonFunctions.ToInt(dataOperationFunctions.SelectMax("select count(1) from user_info where User_ID <> '" + EscapeSqlValue(DataEntity.User_ID) + "' and User_LogName = '" + EscapeSqlValue(DataEntity.User_LogName) + "'")) > 0)
                {
                    dataGridOneItemsSource.Add("登录名已存在");
                    ErrorEntity.User_LogName = true;
                }

                if (!string.IsNullOrEmpty(DataEntity.email) && !CommonFunctions.IsEmail(DataEntity.email))
                {
                    dataGridOneItemsSource.Add("邮箱格式不正确");
                    ErrorEntity.email = true;
                }

                // A department is required for every role except UserRoleMBAnyUser[0].
                if (DataEntity.Role_ID != GlobalSystemParam.UserRoleMBAnyUser[0].Role_ID && string.IsNullOrEmpty(DataEntity.depart_ID))
                {
                    dataGridOneItemsSource.Add("部门不能为空");
                    ErrorEntity.dpname = true;
                }

                // Hashes only for new users, and only when no errors were found. A null password
                // becomes "" so the hash input is defined, and the plain text is kept in
                // userPwdRecord first.
                if (dataGridOneItemsSource.Count == 0 && string.IsNullOrWhiteSpace(KeyValue))
                {
                    if (DataEntity.User_Pwd == null)
                    {
                        DataEntity.User_Pwd = "";
                    }
                    userPwdRecord = DataEntity.User_Pwd;
                    DataEntity.User_Pwd = CommonFunctions.StringToMD5Hash(DataEntity.User_Pwd, 0);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. In IsAnyCompanyLogin mode the wait image
                // is also cleared so it does not stay on screen.
                CommonFunctions.WriteExceptionLog(ex, "系统校验用户操作");

                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
            }

        }
        #endregion

        /// <summary>
        /// 汇总登录时的属性校验
        /// </summary>
        private void CheckAnyCompanyUser()
        {
            ErrorEntity = new UserInfoErrorEntity();
            // Passes a null skip list, so every field goes through the base check.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

            if (!string.IsNullOrEmpty(DataEntity.email) && !CommonFunctions.IsEmail(DataEntity.email))
            {
                dataGridOneItemsSource.Add("邮箱格式不正确");
                ErrorEntity.email = true;
            }

            // Returns before hashing when there are errors, so the password stays plain text for
            // the next attempt.
            if (dataGridOneItemsSource.Count != 0)
                return;

            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity.User_Pwd == null)
                {
                    DataEntity.User_Pwd = "";
                }
                userPwdRecord = DataEntity.User_Pwd;
                DataEntity.User_Pwd = CommonFunctions.StringToMD5Hash(DataEntity.User_Pwd, 0);
            }

            // Stamps NsrdjNo and the logged-in user ID on every entity that passes validation,
            // before it is sent to the server.
            DataEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
            DataEntity.UpdateUserID = GlobalSystemParam.LoginUser.User_ID;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside the quoted SQL literal, for
            // example "O'Neil" becomes "O''Neil". Null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #region 左等式 如 000000001格式化
        /// <summary>
        /// 左等式 如 000000001格式化
        /// </summary>
        /// <param name="sender">TextBox控件</param>
        private void LostFocus(ExCommandParameter sender)
        {
            try
            {
                // Acts only on the TextBox named User_Code. Any other sender, including null, is
                // ignored.
                if (sender.Sender is TextBox)
                {
                    if ((sender.Sender as TextBox).Name.Equals("User_Code"))
                    {
                        // Text that is empty after trimming, or has four or more characters, is
                        // left as it is.
                        if (string.IsNullOrEmpty((sender.Sender as TextBox).Text.Trim()) || (sender.Sender as TextBox).Text.Trim().Length >= 4)
                        {
                            return;
                        }
                        // Zero-pads shorter codes to four characters, for example "7" becomes
                        // "0007" and " 12 " becomes "0012".
                        DataEntity.User_Code = (sender.Sender as TextBox).Text.Trim().PadLeft(4, '0');
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from formatting are only logged, so the field keeps the text the user
                // typed.
                CommonFunctions.WriteExceptionLog(e,"登录验证时用户添加");
            }
        }
        #endregion
    }
}
