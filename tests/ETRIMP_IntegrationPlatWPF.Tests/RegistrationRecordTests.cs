using System;
using System.IO;
using System.Reflection;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The registration screen (UserCtrlNewRegisterVM.InitAndCountdown LoadEnterpriseRegistInfo, run when the history folder is chosen)
    /// reads the registration record kept for that folder (the Registration table, through 011
    /// IntelligentReportDataCheckLogic): the declare mode picks the enterprise-type radios, the saved verification
    /// texts fill the fields and lock them. On a temporary local SQLite database.
    /// </summary>
    [Collection("platform files")]
    public class RegistrationRecordTests : IDisposable
    {
        private readonly LocalDatabase local;

        public RegistrationRecordTests()
        {
            local = new LocalDatabase("jt034-registration");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void The_history_folders_registration_record_fills_and_locks_the_screen()
        {
            DataOperate db = new DataOperate();
            local.CreateTables("IntegrationPlat.sql");
            db.ExecuteSql("insert into Registration (QuestionContent, DeclareMode, ShowRegistVerificationCode, ShowExportVerificationCode) values ('D:\\his''1\\', '1', 'R-7', 'E-3')");
            UserCtrlNewRegisterVM vm = new UserCtrlNewRegisterVM();
            vm.HistoricalDataImportPath = "D:\\his'1";
            vm.IsEnabled = true;

            typeof(UserCtrlNewRegisterVM).GetMethod("LoadEnterpriseRegistInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            Assert.True(vm.ProductRadio);
            Assert.False(vm.ProductOrForeign);
            Assert.Equal("R-7", vm.EnterpriseInfo.ShowRegistVerificationCode);
            Assert.Equal("E-3", vm.EnterpriseInfo.ShowExportVerificationCode);
            Assert.False(vm.IsEnabled);
        }
    }
}
