/*
 * Prepares and runs the login step of a view model that chooses between server and client mode.
 * Init fills SerialCertificateCollection from the global certificate list and preselects the entry
 * whose right matches the saved user right, or else the first entry. With no certificates, Init
 * disables sign-in and sets an error text, which RefreshStartupStatus then either displays or
 * answers by collapsing the loading indicator. SignIn runs its checks in a fixed order: port text,
 * server validation, then server connection. It then saves settings, verifies the port, starts the
 * host on a background thread and invokes OnServerStarted on the UI thread; each failed check
 * collapses the loading indicator, sets ErrorText and returns early.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.Model;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using DradaZo;
using Entities.PlatFormEntities;
using System;
using System.Windows;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    /// <summary>
    /// 用户登录 服务器客户端选择 模型（可新）
    /// </summary>
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Setup continues only when at least one certificate exists; a null or empty list
            // falls through to the error path at the end.
            if (GlobalSystemParam.SerialCertificateList != null
             && GlobalSystemParam.SerialCertificateList.Count > 0)
            {
                // Cleared first so that a repeated Init does not keep entries appended by an
                // earlier run.
                SerialCertificateCollection.Clear();
                //初始化
                GlobalSystemParam.SerialCertificateList.ForEach(Excute_CollectSerialCertificateCmd);

                // With exactly one certificate there is nothing to choose, so the selector is
                // hidden.
                if (SerialCertificateCollection.Count == 1)
                {
                    SelectSerialCertificateVisibility = Visibility.Collapsed;
                }
                else
                {
                    SelectSerialCertificateVisibility = Visibility.Visible;
                }

                //用户权限
                if (!Enum.TryParse(new OptionXmlCommon().GetOptionValue("RightNameDic"), out GlobalSystemParam.UserRight))
                {
                    // If the saved right name does not parse into the enum, no matching is
                    // attempted and the first certificate is selected.
                    SelectSerialCertificate = SerialCertificateCollection[0];
                    return;
                }

                try
                {
                    foreach (var item in SerialCertificateCollection)
                    {
                        // The dictionary indexer throws when the parsed right has no entry; the
                        // catch below logs it, and the loop ends without a selection.
                        if (item.UserRight == GlobalSystemParam.UserRightDic[GlobalSystemParam.UserRight])
                        {
                            SelectSerialCertificate = item;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ElraDor.LogTools.LogHelper.Error(e, "下拉框没有找到对应用户权限的序列号！");
                }

                // Falls back to the first entry when no item's right matched or the lookup threw.
                if (SelectSerialCertificate == null)
                {
                    SelectSerialCertificate = SerialCertificateCollection[0];
                }
                return;
            }

            ErrorText = "未获取到服务器信息位置序列号，无法进入系统";

            // The generic message is set first and replaced when the backend service is not
            // running, so the more specific cause is shown.
            SignInEnabled = false;
            //查看后台服务是否关闭
            if (!IntegrationPlatViewModel.instance.IsServiceStarted)
            {
                ErrorText = "后台服务未启动";
            }

            RefreshStartupStatus();
        }

        /// <summary>
        /// 刷新启动状态提示
        /// </summary>
        private void RefreshStartupStatus()
        {
            // With the SJZS start-up flag set, the authentication panel is hidden and ErrorText is
            // copied into ShowErrowText.
            if (StatrUpWithArgs.SJZS)
            {
                AuthenticationShow = Visibility.Hidden;
                ShowErrowText = ErrorText;
            }
            else
            {
                Loding = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 选择登录
        /// </summary>
        private void SignIn()
        {
            //授权号
            GlobalSystemParam.NsrdjNo = new OptionXmlCommon().GetNsrdjNo();

            // Without any-company login, the flag isNotServers is set and a fixed server base name
            // is used.
            if (!GlobalSystemParam.IsAnyCompanyLogin)
            {
                GlobalSystemParam.isNotServers = true;
                GlobalSystemParam.SeverBaseName = "Platform_1881_EVVORA";
            }

            if (string.IsNullOrWhiteSpace(Port))
            {
                Loding = Visibility.Collapsed;
                ErrorText = "请输入端口号";
                return;
            }

            // Six or more characters are rejected before parsing; "70000" passes the length check
            // and the parse but fails the 65535 limit, and "8a" fails TryParse.
            if (Port.Length > 5 || !int.TryParse(Port, out int portNumber) || portNumber > 65535)
            {
                Loding = Visibility.Collapsed;
                ErrorText = "本机端口输入错误,已设置为默认端口45016";
                return;
            }

            //客户端访问
            if (!ValidationServer())
            {
                Loding = Visibility.Collapsed;
                ErrorText = "系统忙，请稍后再试或待管理员检查服务器资源！";
                return;
            }

            // For agent users, the authorization number read at the start is replaced by the
            // NsrdjNo option value.
            if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.AgentUser)
            {
                GlobalSystemParam.NsrdjNo = new OptionXmlCommon().GetOptionValue(OptionXMLForWPF.NsrdjNo);
            }

            //验证服务器在线情况
            if (!CheckingServerConnectionStatus())
            {
                Loding = Visibility.Collapsed;
                ErrorText = "服务器未启动";
                return;
            }

            // These settings are saved after the server checks but before port verification, so
            // they persist even when verification fails.
            OptionXMLManager optionXMLManager = new OptionXMLManager();
            optionXMLManager.SetOptionValue(OptionXMLForWPF.UserName, UserName);
            optionXMLManager.SetOptionValue(OptionXMLForWPF.NewLogin, ServerOrClientRadioChecked.ToString());
            optionXMLManager.SetOptionValue(OptionXMLForWPF.NeedJumpLogin, GlobalSystemParam.IsAnyCompanyLogin.ToString());

            if (!GlobalSystemParam.IsAnyCompanyLogin)
            {
                // Any value other than "NewWindow", including an empty string, selects the old
                // window type.
                bool isNewWindow = KEWvmw63tW.GetLastVersionType("") == "NewWindow";
                if (isNewWindow)
                {
                    //选择新窗口
                    GlobalSystemParam.CurrentSBVersionType = DeclareSystemType.NewWindow;
                }
                else
                {
                    //选择旧窗口
                    GlobalSystemParam.CurrentSBVersionType = DeclareSystemType.OldWindow;
                }
                KEWvmw63tW.SetCurrentVersion();
            }

            if (P3Dv5SpsmQ.VerifyingLoginInformation(Port))
            {
                GlobalSystemParam.serverPort = Port;
                // The thread receives the Port string as its start argument and is not joined, so
                // the code below runs while the host is starting.
                Thread hostThread = new Thread(OpenHost);
                hostThread.Start(Port);
                optionXMLManager.SetOptionValue(OptionXMLForWPF.Port, Port);
            }
            else
            {
                Loding = Visibility.Collapsed;
                ErrorText = GlobalSystemParam.ErrServersMessage;
                // Restores the sign-in state after a failed port verification.
                ResetSignIn();
                return;
            }

            Loding = Visibility.Collapsed;
            // Invoke blocks until OnServerStarted has run on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(OnServerStarted), new object[0]);
        }

    }
}
