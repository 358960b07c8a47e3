using System.Runtime.Serialization;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Server mode of the login screen (UserCtrlNewLoginVM): SignIn checks the port before it opens
    /// the local host. The login reads the main window's view model (IntegrationPlatViewModel.instance);
    /// here it stands without its start-up (no WCF host open, so the background service counts as stopped).
    /// The command is run as the screen's sign-in runs it; with no serial certificate the screen also
    /// keeps its button off, which the test checks first.
    /// </summary>
    [Collection("platform files")]
    public class ServerSignInTests
    {
        [Fact]
        public void Sign_in_refuses_a_port_above_65535()
        {
            IntegrationPlatViewModel hub = IntegrationPlatViewModel.instance;
            bool isNotServers = GlobalSystemParam.isNotServers;
            string severBaseName = GlobalSystemParam.SeverBaseName;
            string nsrdjNo = GlobalSystemParam.NsrdjNo;
            UserCtrlNewLoginVM login = UserCtrlNewLoginVM.instance;
            try
            {
                IntegrationPlatViewModel.instance = (IntegrationPlatViewModel)FormatterServices.GetUninitializedObject(typeof(IntegrationPlatViewModel));
                UserCtrlNewLoginVM vm = new UserCtrlNewLoginVM();
                // No serial certificate was found (no registration here): the sign-in button stays off.
                Assert.False(vm.SignInEnabled);
                Assert.Equal("后台服务未启动", vm.ErrorText);
                vm.Port = "70000";

                vm.SignInCommand.Execute(null);

                Assert.Equal("本机端口输入错误,已设置为默认端口45016", vm.ErrorText);
                Assert.Equal("", GlobalSystemParam.serverPort ?? "");
            }
            finally
            {
                IntegrationPlatViewModel.instance = hub;
                GlobalSystemParam.isNotServers = isNotServers;
                GlobalSystemParam.SeverBaseName = severBaseName;
                GlobalSystemParam.NsrdjNo = nsrdjNo;
                UserCtrlNewLoginVM.instance = login;
            }
        }
    }
}
