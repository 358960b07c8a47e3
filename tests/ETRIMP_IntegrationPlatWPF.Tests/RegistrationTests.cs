using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The registration screen (UserCtrlNewRegisterVM): its authorisation button checks the typed
    /// registration code before anything is verified, and refuses a code that is not 8 characters.
    /// </summary>
    [Collection("platform files")]
    public class RegistrationTests
    {
        [Fact]
        public void Authorisation_refuses_a_registration_code_that_is_not_8_characters()
        {
            UserCtrlNewRegisterVM vm = new UserCtrlNewRegisterVM();
            vm.ServerOrClientRadioButtonChecked = false;
            vm.SelectIndexVerificationType = 0;
            vm.VerificationDLFilePath = "1234567";

            vm.AuthenticationCommand.Execute(null);

            Assert.Equal("认证授权码无效!", vm.VerificationDLFilePathErrorText);
            Assert.True(vm.LicDLFilePathError);
        }
    }
}
