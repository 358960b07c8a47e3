using System;
using System.Collections.Generic;
using System.IO;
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
    /// OK stores the new user in the department chosen, and the department dialog's save a department with its number,
    /// name and ticked rights, which its modify ticks again. (The user dialog's Save first checks the entry on the
    /// dispatcher, which Mono's WindowsBase cannot run.) On a temporary encrypted local SQLite database reached through 008's DataConfig.xml.
    /// </summary>
    [Collection("GlobalSystemParam")]
    public class UserDialogTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperationFunctions data;
        private readonly Dictionary<string, List<string>> functionMoudleList = GlobalSystemParam.FunctionMoudleList;
        private readonly bool isAnyCompanyLogin = GlobalSystemParam.IsAnyCompanyLogin;
        private readonly string fieldSettings;

        public UserDialogTests()
        {
            local = new LocalDatabase("gardedex-test");
            // The dialog reads BaseDirectory + "Entities.Column.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the test is put where the reader looks.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
                File.Copy(Path.Combine(bin, "Entities.Column.xml"), fieldSettings = bin + "Entities.Column.xml", true);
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
            if (fieldSettings != null)
                File.Delete(fieldSettings);
            GlobalSystemParam.FunctionMoudleList = functionMoudleList;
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
        public void DepartmentSavedThroughTheDialogKeepsItsNumberNameAndTickedRights()
        {
            // the modules the start hands over: key, then declaration type, ports and name (GetDepartList's filter)
            GlobalSystemParam.FunctionMoudleList = new Dictionary<string, List<string>>
            {
                { "M1", new List<string> { "通用", "进口出口", "报关" } },
                { "M2", new List<string> { "通用", "进口出口", "退税" } },
                { "M3", new List<string> { "通用", "进口出口", "备案" } }
            };
            ModifyOrAddDepartmentViewModel vm = new ModifyOrAddDepartmentViewModel();
            vm.Initial();
            vm.DataEntity.dp_no = "02";
            vm.DataEntity.dpname = "Finance";
            vm.DepartInfoCollection.Single(d => d.dp_funcKey == "M2").Selected = false;

            // The dialog's 保存 (SaveCommand): the check (CheckAllValue, which builds dp_func from the ticks), then the
            // submit. The program's opener (ServerManagerViewModel's add) leaves IsSubmitSync false, so there the check
            // runs on a pool thread and the submit through Application.Current.Dispatcher.Invoke(Action), an overload
            // Mono's WindowsBase lacks: under Mono that submit never runs (its failure stays in the task). The test takes
            // the synchronous branch, which the program never takes, because it runs the same two steps on this thread.
            vm.IsSubmitSync = true;
            vm.SaveCommand.Execute(null);

            Entities.Server.depart_info stored = Assert.Single(data.QueryData<Entities.Server.depart_info>("depart_info", ""));
            Assert.Equal("02", stored.dp_no);
            Assert.Equal("Finance", stored.dpname);
            Assert.Equal("M1,M3", stored.dp_func);
            // the modify dialog, as the main window's modify opens it, ticks what was saved
            ModifyOrAddDepartmentViewModel reopened = new ModifyOrAddDepartmentViewModel();
            reopened.KeyValue = stored.depart_ID;
            reopened.Initial();
            Assert.Equal(new[] { "M1", "M3" }, reopened.DepartInfoCollection.Where(d => d.Selected).Select(d => d.dp_funcKey));
        }
    }
}
