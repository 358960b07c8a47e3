/*
 * Backs a change-password dialog. The dialog binds the current, new and confirmation password
 * fields and passes its own window to the OK command. The OK handler stores that window and checks
 * the inputs in a fixed order on the UI thread. It also re-checks the current password, through
 * platformProcessing when GlobalSystemParam.IsAnyCompanyLogin is set or through a user_info query
 * otherwise. Only when every check passes does the save start on a background task, which sends
 * progress-bar and dialog-result changes back through the application dispatcher.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using Entities;
namespace GardeDex.ViewModel
{
    public class ChangePasswordViewModel : ObservableObject
    {
        /// <summary>
        /// Used both to re-check the current password and to save the new one when
        /// IsAnyCompanyLogin is set; created once in the constructor.
        /// </summary>
        readonly PlatformProcessing platformProcessing;
        /// <summary>
        /// Does the same two steps through a user_info query and an SQL update when
        /// IsAnyCompanyLogin is not set.
        /// </summary>
        readonly DataOperationFunctions dataOperationFunctions;
        /// <summary>
        /// Set by BtnOKHandler before validation starts; TaskStart reads it later from the
        /// background task to close the dialog, so it must be assigned first.
        /// </summary>
        Window LogonWindow;
        string _LoginUserPwd;
        public string LoginUserPwd
        {
            get { return _LoginUserPwd; }
            set
            {
                _LoginUserPwd = value;
                RaisePropertyChanged("LoginUserPwd");
            }
        }
        string _LoginUserNewPwd;
        public string LoginUserNewPwd
        {
            get { return _LoginUserNewPwd; }
            set
            {
                _LoginUserNewPwd = value;
                RaisePropertyChanged("LoginUserNewPwd");
            }
        }
        
        string _LoginUserConfirmPwd;
        public string LoginUserConfirmPwd
        {
            get { return _LoginUserConfirmPwd; }
            set
            {
                _LoginUserConfirmPwd = value;
                RaisePropertyChanged("LoginUserConfirmPwd");
            }
        }
        
        /// <summary>
        /// Starts Hidden; TaskStart shows it when saving begins and hides it again when it reports
        /// a failure.
        /// </summary>
        Visibility _ProgressBarVisibility;
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        public ChangePasswordViewModel()
        {
            platformProcessing = new PlatformProcessing();
            dataOperationFunctions = new DataOperationFunctions();
            _ProgressBarVisibility = Visibility.Hidden;
        }
        #region OK Button Command
        /// <summary>
        /// A new command is built on every read; the command parameter must be the dialog window so
        /// that a successful save can close it.
        /// </summary>
        public RelayCommand<Window> BtnOKCommand
        {
            get
            {
                return new RelayCommand<Window>(BtnOKHandler);
            }
        }
        /// <summary>
        /// Runs on the UI thread, so the input checks and the current-password lookup in
        /// ModifyNetPeopleProfile run there too; only the save is moved to a task.
        /// </summary>
        private void BtnOKHandler(Window param)
        {
            LogonWindow = param;
            ModifyNetPeopleProfile();
        }
        #endregion
        #region Cancel Button Command
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((window) =>
                {
                    // A null parameter does nothing; otherwise setting DialogResult to false
                    // closes a window shown with ShowDialog.
                    if (window != null)
                    {
                        window.DialogResult = false;
                    }
                });
            }
        }
        #endregion
        /// <summary>
        /// Checks stop at the first failure with a message: current password empty, current
        /// password rejected, new password empty, new equal to current, new not equal to
        /// confirmation. For example, current "a1", new "b2" and confirm "b3" pass the first four
        /// checks and stop at the last.
        /// </summary>
        private void ModifyNetPeopleProfile()
        {
            try
            {
                if (string.IsNullOrEmpty(LoginUserPwd))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请输入当前用户的密码！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else if (!QueryUserCheck())
                {
                    ETRIMP_MessageBoxWPF.Show(null, "输入当前用户的密码有误，请重新输入密码！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                if (string.IsNullOrEmpty(LoginUserNewPwd))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请输入新密码！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else if (LoginUserNewPwd.Equals(LoginUserPwd))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "新密码与当前密码相同，请重新输入！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                else if (!LoginUserNewPwd.Equals(LoginUserConfirmPwd))
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请确认密码！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                // The task is not awaited; TaskStart catches and reports its own exceptions, so
                // the catch below covers only the checks above.
                Task taTemp = Task.Factory.StartNew(() => TaskStart());
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ChangePasswordViewModel.cs-ModifyNetPeopleProfile");
                ETRIMP_MessageBoxWPF.Show(null, "修改密码失败，请重试或联系开发人员！",
                ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }
        }
        /// <summary>
        /// Returns true only when the stored credentials accept the current login name with the
        /// typed password. On success it replaces GlobalSystemParam.LoginUser with the freshly
        /// loaded record, which TaskStart later edits.
        /// </summary>
        public bool QueryUserCheck()
        {
            if (GlobalSystemParam.IsAnyCompanyLogin)
            {
                Dictionary<string, object> dictQueryResult = platformProcessing.SDUserLogin(GlobalSystemParam.LoginUser.User_LogName, LoginUserPwd);
                if (dictQueryResult != null)
                {
                    if (dictQueryResult.Count > 0)
                    {
                        // Success means the first key of the result equals the description of
                        // ExecuteScalarSuccess; the first value is then taken as the user record.
                        if (dictQueryResult.Keys.First() == CommonEnum.AECommonInfo.ExecuteScalarSuccess.GetEnumDescription())
                        {
                            GlobalSystemParam.LoginUser = (user_info)dictQueryResult.Values.First();
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                // The stored password is compared with the StringToMD5Hash of the typed text, the
                // same call TaskStart uses when saving; the first matching row becomes the
                // logged-in user.
                IList<user_info> userList = dataOperationFunctions.QueryData<user_info>("user_info",
                    string.Format("User_LogName='{0}' and User_Pwd='{1}'", EscapeSqlValue(GlobalSystemParam.LoginUser.User_LogName), CommonFunctions.StringToMD5Hash(LoginUserPwd, 0)));
                if (userList != null && userList.Count > 0)
                {
                    GlobalSystemParam.LoginUser = userList[0];
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Runs on a worker thread, so every change to bound properties or windows goes through
        /// Dispatcher.Invoke, which waits until the UI thread has run it.
        /// </summary>
        private void TaskStart()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarVisibility = Visibility.Visible;
                }));
                // Only the online and offline login states go on to save; any other state ends the
                // task without a message.
                if (GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.OnlineLogin
                    && GlobalSystemParam.CurrentLoginStatus != CommonEnum.LoginStatus.OfflineLogin)
                {
                    return;
                }
                Dictionary<string, object> dictResult;
                bool BlnReturnValue;
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    List<user_info> lstUserInfo = new List<user_info>();
                    // The new hash is written into the shared LoginUser before the save is sent,
                    // so the in-memory record holds it whether or not the save succeeds.
                    GlobalSystemParam.LoginUser.User_Pwd = CommonFunctions.StringToMD5Hash(LoginUserNewPwd, 0);
                    lstUserInfo.Add(GlobalSystemParam.LoginUser);
                    dictResult = platformProcessing.SDEditUserInfo(lstUserInfo);
                    // Here success is the ExecuteScalarSuccess key being present anywhere in the
                    // result, not only as the first key as in QueryUserCheck.
                    if (dictResult != null && dictResult.ContainsKey(CommonEnum.AECommonInfo.ExecuteScalarSuccess.GetEnumDescription()))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (LogonWindow != null)
                            {
                                // DialogResult true closes the dialog and tells the caller that
                                // the password was changed.
                                LogonWindow.DialogResult = true;
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Hiding the progress bar and keeping the dialog open lets the user
                            // try again.
                            ProgressBarVisibility = Visibility.Hidden;
                            ETRIMP_MessageBoxWPF.Show(null, "修改密码失败，请重试或联系开发人员！",
                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                            ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        }));
                    }
                }
                else
                {
                    GlobalSystemParam.LoginUser.User_Pwd = CommonFunctions.StringToMD5Hash(LoginUserNewPwd, 0);
                    // Builds one parameterised update from the new hash and User_ID, then runs it
                    // as a one-item statement list.
                    string strChangePWD = DataOperationFunctions.WithValues("update user_info set User_Pwd=? where User_ID=?", GlobalSystemParam.LoginUser.User_Pwd, GlobalSystemParam.LoginUser.User_ID);
                    BlnReturnValue = dataOperationFunctions.ExecuteSqlListBool(new List<string> { strChangePWD });
                    if (BlnReturnValue)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (LogonWindow != null)
                            {
                                LogonWindow.DialogResult = true;
                            }
                        }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ProgressBarVisibility = Visibility.Hidden;
                            ETRIMP_MessageBoxWPF.Show(null, "修改密码失败，请重试或联系开发人员！",
                            ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                            ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under a tag naming this method; the message box goes through the
                // dispatcher because this catch also runs on the worker thread.
                CommonFunctions.WriteExceptionLog(ex, "ChangePasswordViewModel.cs-TaskStart");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ETRIMP_MessageBoxWPF.Show(null, "修改密码失败，请重试或联系开发人员！",
                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.System, 
                    ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                }));
                return;
            }
        }

    }
}
