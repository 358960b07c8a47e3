/*
 * Backs a dialog that adds a new user or edits an existing one, chosen by whether KeyValue is
 * empty. Initial loads the user (or resets a blank entity) and the role choices. CheckAllValue
 * runs validation on the UI dispatcher, hashes a new or changed password, and sends the entity to
 * the add or edit service. On failure it puts the plain password back so the form still shows what
 * was typed. Submit then passes the saved entity and KeyValue to UserManageVM.instance so the list
 * can refresh.
 */
using ETRIMP_Common;

using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.Helper;
using ElraDor.Model;
using Entities;
using System.Windows.Input;
using System.Windows.Controls;
using ElraDor.Interactivity;
using ETRIMP_BusinessLogic;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 创建或修改 用户信息 
    /// </summary>
    public class ModifyOrAddUserViewModel : AddUpdBaseVM
    {
        #region 变量和属性

        /// <summary>
        /// Service used to query, add and edit users; every call in this class returns a dictionary
        /// in which a "List" key carries either the found rows or a failure message.
        /// </summary>
        protected readonly PlatformDataLogic _bizLogic = new PlatformDataLogic();
        /// <summary>
        /// Used only in the constructor to build the field metadata dictionary that the base-class
        /// field checks rely on.
        /// </summary>
        protected readonly PlatformProcessing _platformLogic = new PlatformProcessing();

        /// <summary>
        /// 初始化时保留的字段
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 加载时的原密码
        /// </summary>
        private string PrrkeyString = string.Empty;

        /// <summary>
        /// 追踪属性，初始化过程中为true
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// 实例实体对象
        /// </summary>
        public user_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private user_info _dataEntity;

        /// <summary>
        /// 错误字段处理实体对象
        /// </summary>
        public UserInfoErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        private UserInfoErrorEntity _errorEntity;

        /// <summary>
        /// 应用角色选项
        /// </summary>
        public ObservableCollection<role_info> RoleCollection
        {
            get { return _roleCollection; }
            set { _roleCollection = value; RaisePropertyChanged("RoleCollection"); }
        }
        private ObservableCollection<role_info> _roleCollection = new ObservableCollection<role_info>();

        public role_info RoleSelectedItem
        {
            get { return _roleSelectedItem; }
            // Copies the chosen role's id and name into DataEntity, so DataEntity must already be
            // set before a role is selected; a null selection blanks both fields rather than
            // leaving the old role.
            set
            {
                _roleSelectedItem = value;
                if (value == null)
                {
                    DataEntity.Role_ID = string.Empty;
                    DataEntity.Role_Name = string.Empty;
                }
                else
                {
                    DataEntity.Role_ID = value.Role_ID;
                    DataEntity.Role_Name = value.Role_Name;
                }
                RaisePropertyChanged("RoleSelectedItem");
            }
        }
        private role_info _roleSelectedItem;

        /// <summary>
        /// Drives the busy indicator; CheckAllValue raises and clears it through the dispatcher.
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        private bool _waitImg;

        /// <summary>
        /// Defaults to true; Initial sets it to false when the loaded user holds the first role of
        /// GlobalSystemParam.UserRoleMB.
        /// </summary>
        public bool User_LogNameEnable
        {
            get { return _user_LogNameEnable; }
            set { _user_LogNameEnable = value; RaisePropertyChanged("User_LogNameEnable"); }
        }
        private bool _user_LogNameEnable = true;
        #endregion

        #region Construct and Destructor
        public ModifyOrAddUserViewModel()
        {
            this.TableName = "V_User_Info";
            this.EntityName = "user_info";
            this.KeyFiled = "User_ID";

            // PrrkeyString is still empty at this point, because a user is only loaded later in
            // Initial.
            this._filedsInfo = this._platformLogic.LoadEntitiesDictionary(this.EntityName, this.TableName, this.PrrkeyString);

            this.RoleCollection = new ObservableCollection<role_info>(GlobalSystemParam.UserRoleMB);
            // Drops the first role from the choices, so that role cannot be assigned from this
            // dialog; this relies on UserRoleMB having at least one entry.
            this.RoleCollection.RemoveAt(0);
        }
        public override void Initial()
        {
            this.listColNames = new List<string>()
            {
            "User_ID", "User_Code", "XTTS_SD_ID"
                , "Org_ID"
                ,"With_Draw"
                ,"CreateDate"
                ,"UpdateDate"
                ,"LOG_NAME"
            };
            _isInital = true;
            ErrorEntity = new UserInfoErrorEntity();

            // An empty KeyValue means add mode; otherwise KeyValue is the User_ID to load.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                //新增用户，重置实体中除保留字段外的值
                if (DataEntity != null)
                    this.ResetDataEntiyValue(this.DataEntity, this.listColNames.ToArray());
                else
                    DataEntity = new user_info();
            }
            else
            {
                SDQueryRequestEntity reqEntity = new SDQueryRequestEntity();
                reqEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;

                reqEntity.User_ID = this.KeyValue;
                var result = this._bizLogic.SDQueryUserInfo(reqEntity);

                if (result.ContainsKey("List"))
                {
                    // Only the first returned row is used.
                    DataEntity = ((List<user_info>)result["List"])[0];

                    //首个角色的用户，登录名不可修改
                    if (DataEntity.Role_ID == GlobalSystemParam.UserRoleMB[0].Role_ID)
                        User_LogNameEnable = false;

                    // Remembered so that an unchanged password field, which still holds the stored
                    // hash, is not hashed a second time on save.
                    this.PrrkeyString = DataEntity.User_Pwd;
                }
                else
                {
                    DataEntity = new user_info();
                    // Setting DialogResult to false closes the dialog after the not-found message,
                    // leaving an empty entity behind.
                    ETRIMP_MessageBoxWPF.Show(null, "未查询到该用户信息！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    ((System.Windows.Window)this.ThisWin).DialogResult = false;
                }
            }

            _isInital = false;
        }
        protected override void Submit()
        {
            try
            {
                // An empty KeyValue tells RefreshCollection that this entity is new; exceptions
                // are only logged, so the dialog flow continues.
                UserManageVM.instance.RefreshCollection(DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {

                CommonFunctions.WriteExceptionLog(ex, "UserManageVM.Submit ");
            }
        }

        /// <summary>
        /// 提交信息
        /// </summary>
        protected override void CheckAllValue()
        {
            // Wait blocks until the dispatcher has set WaitImg, so the indicator is on before the
            // 80 ms pause and before validation starts.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                WaitImg = true;
            })).Wait();
            System.Threading.Thread.Sleep(80);
            // Becomes true only after validation passes, which is also when CheckDataEntity may
            // have replaced User_Pwd with its hash; the catch block uses it to decide whether to
            // restore the plain text.
            bool pwdHashed = false;
            try
            {
                //检查新数据
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(CheckDataEntity));

                // Validation adds its messages to dataGridOneItemsSource, so an empty list means
                // every check passed.
                if (this.dataGridOneItemsSource.Count == 0)
                {
                    pwdHashed = true;
                    if (string.IsNullOrWhiteSpace(this.KeyValue))
                    {
                        // A new user gets a 32-character hex id without dashes, which is what the
                        // "N" format produces.
                        DataEntity.User_ID = Guid.NewGuid().ToString("N");
                        DataEntity.AddUserID = GlobalSystemParam.LoginUser.User_ID;

                        List<user_info> addItems = new List<user_info>();
                        addItems.Add(DataEntity);
                        Dictionary<string, object> addResult = _bizLogic.SDAddUserInfo(addItems);

                        // A "List" key here carries the failure text, not the saved rows.
                        if (addResult.ContainsKey("List"))
                        {
                            // Puts back the typed password in place of its hash, so a corrected
                            // retry hashes the plain text again rather than hashing the hash.
                            DataEntity.User_Pwd = userPwdRecord;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.dataGridOneItemsSource.Add("新增用户失败：" + addResult["List"]);
                            }));
                        }
                    }
                    else
                    {
                        List<user_info> updItems = new List<user_info>();
                        updItems.Add(DataEntity);
                        Dictionary<string, object> updResult = _bizLogic.SDEditUserInfo(updItems);

                        if (updResult.ContainsKey("List"))
                        {
                            // Restores only when the password was changed. If it was left as the
                            // stored hash H, User_Pwd still equals PrrkeyString and there is
                            // nothing to undo. If it was typed as "abc", it now holds the hash of
                            // "abc" and is set back to "abc".
                            if (this.PrrkeyString != DataEntity.User_Pwd)
                            {
                                DataEntity.User_Pwd = userPwdRecord;
                            }
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.dataGridOneItemsSource.Add("修改用户失败：" + updResult["List"]);
                            }));
                        }
                    }
                }

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CheckAllValue ");
                // The same restore as on the failure paths; in add mode PrrkeyString is empty, so
                // a hashed password always differs from it and is put back.
                if (pwdHashed && this.PrrkeyString != DataEntity.User_Pwd)
                    DataEntity.User_Pwd = userPwdRecord;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.dataGridOneItemsSource.Add("保存用户失败：" + ex.Message);
                    WaitImg = false;
                }));
            }
        }

        /// <summary>
        /// 校验数据，并对修改过的密码进行加密
        /// </summary>
        private void CheckDataEntity()
        {
            //首先清空错误标记
            ErrorEntity = new UserInfoErrorEntity();

            //再检查新数据
            this.BaseAllFiledCheck(DataEntity, true, ErrorEntity);

            // An empty email is allowed; only a non-empty email that fails the format check is
            // flagged.
            if (!string.IsNullOrEmpty(DataEntity.email) && !CommonFunctions.IsEmail(DataEntity.email))
            {
                this.dataGridOneItemsSource.Add("邮箱格式不正确！");
                ErrorEntity.email = true;
            }

            // Hashing and stamping are skipped whenever any error was recorded, so User_Pwd stays
            // plain text for the user to correct.
            if (this.dataGridOneItemsSource.Count != 0)
                return;

            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // A new user with no password has the empty string hashed, so the stored value is
                // never null.
                if (DataEntity.User_Pwd == null)
                    DataEntity.User_Pwd = "";
                userPwdRecord = DataEntity.User_Pwd;
                DataEntity.User_Pwd = CommonFunctions.StringToMD5Hash(DataEntity.User_Pwd, 0);
            }
            else if (this.PrrkeyString != DataEntity.User_Pwd)
            {
                // Keeps the plain text in userPwdRecord before hashing so a failed save can
                // restore it.
                userPwdRecord = DataEntity.User_Pwd;
                DataEntity.User_Pwd = CommonFunctions.StringToMD5Hash(DataEntity.User_Pwd, 0);
            }

            // Both fields are stamped on every successful check, so adds and edits always carry
            // the current registration number and the editing user.
            DataEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;
            DataEntity.UpdateUserID = GlobalSystemParam.LoginUser.User_ID;
        }

        /// <summary>
        /// 用户编码不足4位时左侧补0
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((param) =>
                {
                    try
                    {
                        // Reacts only to TextBox senders; other controls that raise the event are
                        // ignored.
                        if (param.Sender is TextBox)
                        {
                            TextBox textBox = param.Sender as TextBox;
                            if (textBox != null)
                            {
                                string txt = textBox.Text?.Trim();
                                // Only trimmed values of one to three characters are padded, for
                                // example "12" becomes "0012". Values of four or more characters,
                                // and empty values, are left as they are.
                                if (!string.IsNullOrEmpty(txt) && txt.Length < 4)
                                {
                                    // Matches on the control's Name, so only the text box named
                                    // User_Code is padded, and the result is written to the entity
                                    // rather than to the box.
                                    if (textBox.Name == "User_Code")
                                        DataEntity.User_Code = txt.PadLeft(4, '0');


                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "User_Code_Loase ");
                    }
                });
            }
        }

        /// <summary>
        /// 保存密码记录
        /// </summary>
        public string userPwdRecord = string.Empty;

        #endregion

    }
}
