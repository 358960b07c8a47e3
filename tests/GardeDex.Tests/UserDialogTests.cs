using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using GardeDex.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace GardeDex.Tests
{
    /// <summary>
    /// The server-management user dialog (017 ModifyOrAddUserViewModel, as ServerManagerViewModel's add opens it): its
    /// OK stores the new user in the department chosen; and the department dialog as the main window's add opens it
    /// (ServerManagerViewModel.ShowAddView: Initial, then the dialog), with the module list the program itself has: its
    /// save stores the department and the main window's list shows it. (The user dialog's Save first checks the entry
    /// on the dispatcher, which Mono's WindowsBase cannot run.) On a temporary encrypted local SQLite database reached
    /// through 008's DataConfig.xml, with the tables of 017's GardeDex.sql.
    /// </summary>
    [Collection("GlobalSystemParam")]
    public class UserDialogTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperationFunctions data;
        private readonly bool isAnyCompanyLogin = GlobalSystemParam.IsAnyCompanyLogin;
        private readonly ServerManagerViewModel mainWindow = ServerManagerViewModel.instance;

        public UserDialogTests()
        {
            local = new LocalDatabase("gardedex-test");
            // the dialog reads BaseDirectory + "Entities.Column.xml"
            local.PlaceWhereBaseDirectoryReadersLook("Entities.Column.xml");
            GlobalSystemParam.IsAnyCompanyLogin = false;
            local.CreateTables("GardeDex.sql");
            data = new DataOperationFunctions();
        }

        public void Dispose()
        {
            ServerManagerViewModel.instance = mainWindow;
            GlobalSystemParam.IsAnyCompanyLogin = isAnyCompanyLogin;
            local.Dispose();
        }

        [Fact]
        public void UserAddedThroughTheDialogIsStored()
        {
            ModifyOrAddUserViewModel vm = new ModifyOrAddUserViewModel();
            vm.Initial();
            vm.DataEntity.User_Code = "0001";
            vm.DataEntity.User_LogName = "zhang";
            vm.DataEntity.User_Name = "Zhang";
            vm.DataEntity.depart_ID = "D1";

            vm.OkCommand.Execute(null);

            user_info stored = Assert.Single(data.QueryData<user_info>("user_info", ""));
            Assert.Equal(vm.DataEntity.User_ID, stored.User_ID);
            Assert.Equal("zhang", stored.User_LogName);
            Assert.Equal("D1", stored.depart_ID);
        }

        [Fact]
        public void DepartmentAddedFromTheMainWindowIsStoredAndListedWithNoRightsWhileNoModuleListIsFilled()
        {
            // the main window's view model (MainWindow sets it as instance); its add's dialog view model, as ShowAddView's
            // department case sets it up, takes its rights list from the program's module list (GlobalSystemParam)
            ServerManagerViewModel.instance = new ServerManagerViewModel();
            ModifyOrAddDepartmentViewModel vm = new ModifyOrAddDepartmentViewModel();
            vm.Initial();
            Assert.Empty(vm.DepartInfoCollection);
            vm.DataEntity.dp_no = "02";
            vm.DataEntity.dpname = "Finance";

            // The dialog's 保存 (SaveCommand): the check (CheckAllValue, which builds dp_func from the ticks), then the
            // submit. The program's opener leaves IsSubmitSync false, so there the check runs on a pool thread and the
            // submit through Application.Current.Dispatcher.Invoke(Action), an overload Mono's WindowsBase lacks: under
            // Mono that submit never runs (its failure stays in the task). The test takes the synchronous branch, which
            // runs the same two steps on this thread.
            vm.IsSubmitSync = true;
            vm.SaveCommand.Execute(null);

            Entities.Server.depart_info stored = Assert.Single(data.QueryData<Entities.Server.depart_info>("depart_info", ""));
            Assert.Equal("02", stored.dp_no);
            Assert.Equal("Finance", stored.dpname);
            Assert.Equal("", stored.dp_func);
            Entities.Server.depart_info listed = (Entities.Server.depart_info)Assert.Single(ServerManagerViewModel.instance.DeclarationsCollection);
            Assert.Equal("Finance", listed.dpname);
            Assert.Equal("", listed.dp_Chinese);
        }
    }
}
