using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The registration screen (UserCtrlNewRegisterVM): its authorisation button checks the typed
    /// registration code before anything is verified, and refuses a code that is not 8 characters;
    /// the multi-user (server account) registration checks the account before it registers.
    /// </summary>
    [Collection("platform files")]
    public class RegistrationTests
    {
        [Fact]
        public void Authorisation_refuses_a_registration_code_that_is_not_8_characters()
        {
            CommonEnum.LoginStatus status = GlobalSystemParam.CurrentLoginStatus;
            try
            {
                UserCtrlNewRegisterVM vm = new UserCtrlNewRegisterVM();
                vm.ServerOrClientRadioButtonChecked = false;
                vm.SelectIndexVerificationType = 0;
                vm.VerificationDLFilePath = "1234567";

                vm.AuthenticationCommand.Execute(null);

                Assert.Equal("认证授权码无效!", vm.VerificationDLFilePathErrorText);
                Assert.True(vm.LicDLFilePathError);
            }
            finally
            {
                GlobalSystemParam.CurrentLoginStatus = status;
            }
        }

        [Fact]
        public void Multi_user_registration_refuses_a_password_that_differs_from_its_confirmation()
        {
            UserCtrlNewRegisterVM vm = new UserCtrlNewRegisterVM();
            vm.Port = "45016";
            vm.UserName = "admin";
            vm.Password = "123456";
            vm.CFPassWord = "123465";

            vm.MultiUserRegisterCommand.Execute(null);

            Assert.Equal("密码和确认密码不一致", vm.ErrorText);
        }
    }
}
