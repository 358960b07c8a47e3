using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Client mode of the login screen (UserCtrlNewLoginVM.SignIn): the server settings must name a host
    /// (ValidationServer), then the server at that host must answer on the port (CheckingServerConnectionStatus); a local
    /// login's server must be able to open there.
    /// The main window's view model stands without its start-up, as in ServerSignInTests.
    /// </summary>
    [Collection("platform files")]
    public class ClientSignInTests
    {
        [Fact]
        public void Client_sign_in_refuses_a_host_that_is_no_name_and_a_server_that_does_not_answer()
        {
            IntegrationPlatViewModel hub = IntegrationPlatViewModel.instance;
            bool isNotServers = GlobalSystemParam.isNotServers;
            bool isClient = GlobalSystemParam.IsDLClientLogin;
            string severBaseName = GlobalSystemParam.SeverBaseName;
            string nsrdjNo = GlobalSystemParam.NsrdjNo;
            UserCtrlNewLoginVM login = UserCtrlNewLoginVM.instance;
            try
            {
                IntegrationPlatViewModel.instance = (IntegrationPlatViewModel)FormatterServices.GetUninitializedObject(typeof(IntegrationPlatViewModel));
                UserCtrlNewLoginVM vm = new UserCtrlNewLoginVM();
                vm.ServerOrClientRadioChecked = true;
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                string closedPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
                listener.Stop();
                vm.Port = closedPort;

                vm.IP = "no host!";
                vm.SignInCommand.Execute(null);
                Assert.Equal("系统忙，请稍后再试或待管理员检查服务器资源！", vm.ErrorText);

                vm.IP = "localhost";
                vm.SignInCommand.Execute(null);
                Assert.Equal("服务器未启动", vm.ErrorText);

                // a local login opens its server itself: refused only where it cannot open (the IP names no host here)
                vm.ServerOrClientRadioChecked = false;
                vm.IP = "no-such-host.invalid";
                vm.SignInCommand.Execute(null);
                Assert.Equal("服务器未启动", vm.ErrorText);
            }
            finally
            {
                IntegrationPlatViewModel.instance = hub;
                GlobalSystemParam.isNotServers = isNotServers;
                GlobalSystemParam.IsDLClientLogin = isClient;
                GlobalSystemParam.SeverBaseName = severBaseName;
                GlobalSystemParam.NsrdjNo = nsrdjNo;
                UserCtrlNewLoginVM.instance = login;
            }
        }
    }
}
