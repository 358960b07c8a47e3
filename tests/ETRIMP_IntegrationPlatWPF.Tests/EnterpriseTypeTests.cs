using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;
using static Entities.PlatFormEntities.SystemInfoEntities;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// What the login (UserCtrlNewLoginVM.ServersAndLoginChecks, GetServerConectionSettingList, run once the login is done) takes
    /// from the company data: the registration numbers the platform's start string hands the programs
    /// (GlobalSystemParam.InitGlobalParams), and the company kind the registration keeps for its folder
    /// (Registration.NameOrForeign under the folder Sysconfigs.xml names), which the hub's switches
    /// (IntegrationPlatViewModel.Commands CancelAction, RetryAction) turn into the check page they reach.
    /// On a temporary local SQLite database.
    /// </summary>
    [Collection("platform files")]
    public class EnterpriseTypeTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string sysconfigs = AppDomain.CurrentDomain.BaseDirectory + "Sysconfigs.xml";
        private readonly SystemInfoEntity sysInfo = SysInformation.SysInfo;
        private readonly CommonEnum.EnterpriseExportType exportType = GlobalSystemParam.TheEnterpriseExportType;
        private readonly IntegrationPlatViewModel hubInstance = IntegrationPlatViewModel.instance;
        private readonly UserCtrlNewLoginVM loginInstance = UserCtrlNewLoginVM.instance;
        // The main window's view model without its start-up, as the login reads it.
        private readonly IntegrationPlatViewModel hub = (IntegrationPlatViewModel)FormatterServices.GetUninitializedObject(typeof(IntegrationPlatViewModel));

        public EnterpriseTypeTests()
        {
            local = new LocalDatabase("jt034-type");
            local.CreateTables("IntegrationPlat.sql");
            File.WriteAllText(sysconfigs, "<Sysconfigs><DeclaringSystem SP.EIP.LocationInfo=\"D:\\his\" /></Sysconfigs>");
            IntegrationPlatViewModel.instance = hub;
            SysInformation.SysInfo = new SystemInfoEntity { Cpcode = "3301960001", Nsrdj_no = "91330100MA2B000001", Shxy_no = "91330100MA2B00000X" };
        }

        public void Dispose()
        {
            SysInformation.SysInfo = sysInfo;
            IntegrationPlatViewModel.instance = hubInstance;
            UserCtrlNewLoginVM.instance = loginInstance;
            GlobalSystemParam.TheEnterpriseExportType = exportType;
            File.Delete(sysconfigs);
            local.Dispose();
        }

        private static void FinishLogin()
        {
            typeof(UserCtrlNewLoginVM).GetMethod("GetServerConectionSettingList", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new UserCtrlNewLoginVM(), null);
        }

        [Fact]
        public void The_start_string_carries_the_companys_registration_numbers()
        {
            FinishLogin();
            GlobalSystemParam.InitGlobalParams();

            Assert.Equal("3301960001", GlobalSystemParam.GlobalParams[1]);
            Assert.Equal("91330100MA2B000001", GlobalSystemParam.GlobalParams[3]);
            Assert.Equal("91330100MA2B00000X", GlobalSystemParam.GlobalParams[4]);
        }

        [Fact]
        public void The_registered_foreign_trade_kind_reaches_the_self_run_check_page()
        {
            new DataOperate().ExecuteSql("insert into Registration (QuestionContent, NameOrForeign) values ('D:\\his', '2')");
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.meldavo;
            // A check of the page runs (the hub's cancel button shows while one does).
            ForeignTradeAutotrophyViewModel.instance.IsBusy = true;
            Model.CheckDataBase.CancellationToken = new System.Threading.CancellationTokenSource();

            FinishLogin();
            hub.CancelCommand.Execute(null);

            Assert.Equal(CommonEnum.EnterpriseExportType.ForeignTradeAutotrophy, GlobalSystemParam.TheEnterpriseExportType);
            Assert.False(ForeignTradeAutotrophyViewModel.instance.IsBusy);
        }
    }
}
