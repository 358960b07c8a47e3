// The command methods the MilaVik constructor of the registration view model binds (the filing ones go to .FilingActions's
// FilingClick/OpenFileFill/OpenFloder), the connection state of
// the closure (MilaVik .ConnectState), the count-down handler and the steps .Registration/.Buttons call, written from those uses.
// Licence / sign-in members here are plain stand-ins that REFUSE: VerifyAuthorizationFile and
// UnitMemberIsLogin answer false, string.UnsafeCodeHide decodes nothing (throws inside the caller's try, so the
// chosen file is dropped), PasswordEncrypt is the suite's MD5 (CommonFunctions.StringToMD5Hash, as LoginHelpers).
// No key is written; nothing passes the registration check.
using System;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewRegisterVM
    {
        private sealed partial class o96CZX2FYtyZcm7hMGv
        {
            /// <summary>connection state 1..6 that ApplyConnectState shows</summary>
            public int Uduq46G3Q14;
        }

        private void SelectFile() { LookUpFile(); }
        /// <summary>系统注册 of the single-user page (verification text/file, history, enterprise fields): .FilingActions's filing</summary>
        private void ServerRegist() { FilingClick(); }
        private void LoginSetting() { SwitchLoginView(); }
        private void ReturnPreviousPage() { ReturnButton(); }
        /// <summary>user management: connection state 5 of MilaVik .ConnectState (UserManagerVisibility, the user list reloaded)</summary>
        private void UserManager() { SetDLGridVisible(5); }
        /// <summary>from the company (customer-file, khda) list back to the user list: state 5</summary>
        private void KhdaToUser() { SetDLGridVisible(5); }
        /// <summary>company management: state 6 (CompanyManagerVisibility, KhdaManageVm reloaded)</summary>
        private void CompanyManager() { SetDLGridVisible(6); }
        private void Authentication() { RegisterAuthentication(); }
        /// <summary>the history folder: .FilingActions's OpenFloder</summary>
        private void SelectDictionary() { OpenFloder(); }
        /// <summary>the licence file of the single-user registration (VerificationFilePath): .FilingActions's OpenFileFill</summary>
        private void BrowseTheValidationFile() { OpenFileFill(); }
        private void AuthenticationChanged() { RefreshNewLoginData(); }
        /// <summary>the multi-user (server) registration: the identity check of .Buttons, which starts NewRegisterToolBut off the UI thread</summary>
        private void MultiUserRegister() { AuthenticationButton(); }
        private void SecondPreviousPage() { CancelButton(); }

        /// <summary>the count-down of the verification code (MilaVik .ConnectState names it sF06yjiDOKU)</summary>
        private void sF06yjiDOKU(object sender, System.Timers.ElapsedEventArgs e) { CountdownTimer_Elapsed(sender, e); }

        /// <summary>the login state of the program after registration</summary>
        private void InitLoginEnvironment()
        {
            GlobalSystemParam.CurrentLoginStatus = CommonEnum.LoginStatus.Login;
        }

        private void RefreshLoginStatus()
        {
            ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.RefreshStatus();
        }

        /// <summary>licence-file verification: plain stand-in that REFUSES (no key, no decoder)</summary>
        private bool VerifyAuthorizationFile()
        {
            VerificationDLFilePathErrorText = "授权文件未通过验证！";
            LicDLFilePathError = true;
            return false;
        }

        /// <summary>sign-in of the unit member: plain stand-in that REFUSES</summary>
        private bool UnitMemberIsLogin()
        {
            return false;
        }

        /// <summary>password hashing of T_PLATFORM_USER: the suite's MD5 (LoginHelpers.Md5EncryptString)</summary>
        private static class PasswordEncrypt
        {
            public static string Output(string text, int type)
            {
                return CommonFunctions.StringToMD5Hash(text, type);
            }
        }
    }

    /// <summary>licence-file decode: plain stand-in that decodes NOTHING (the caller's try logs it and drops the file)</summary>
    internal static class UnsafeCodeHideExtension
    {
        public static string UnsafeCodeHide(this string path)
        {
            throw new NotSupportedException("授权文件解码不可用");
        }
    }
}
