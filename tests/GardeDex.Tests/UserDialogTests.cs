using System;
using System.IO;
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
    /// OK stores the new user in the department chosen, and the department dialog's OK a department with its number
    /// and name. (Its Save first checks the entry on the dispatcher, which Mono's
    /// WindowsBase cannot run.) On a temporary encrypted local SQLite database reached through 008's DataConfig.xml.
    /// </summary>
    public class UserDialogTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperationFunctions data;

        public UserDialogTests()
        {
            local = new LocalDatabase("gardedex-test");
            // The dialog reads BaseDirectory + "Entities.Column.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the test is put where the reader looks.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
                File.Copy(Path.Combine(bin, "Entities.Column.xml"), bin + "Entities.Column.xml", true);
            GlobalSystemParam.IsAnyCompanyLogin = false;
            // the module permissions the start hands over (none here)
            GlobalSystemParam.FunctionMoudleList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table user_info (User_ID text primary key, User_Code text, User_LogName text, User_Name text, User_Pwd text, Role_ID text, depart_ID text, CreateTime text, UpdateTime text)");
            db.ExecuteSql("create table depart_info (depart_ID text primary key, dp_no text, dpname text, dp_func text)");
            data = new DataOperationFunctions();
        }

        public void Dispose()
        {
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
        public void DepartmentAddedThroughTheDialogKeepsItsNumberAndName()
        {
            ModifyOrAddDepartmentViewModel vm = new ModifyOrAddDepartmentViewModel();
            vm.Initial();
            vm.DataEntity.dp_no = "01";
            vm.DataEntity.dpname = "Sales";

            vm.OkCommand.Execute(null);

            Entities.Server.depart_info stored = Assert.Single(data.QueryData<Entities.Server.depart_info>("depart_info", ""));
            Assert.Equal("01", stored.dp_no);
            Assert.Equal("Sales", stored.dpname);
        }
    }
}
