using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Entities.CustomsDeclaration;
using ETRIMP.Tests;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The import tab's confirm (CustomsDeclarationImportVM.RefreshAndDialogs ConfirmSelectedDeclarations -> RunBackgroundRefresh ->
    /// .Commands QueryBySelectedKeys): the selected declarations' numbers, as the first commit lists them for 007's
    /// UpdateImpHeadForEdlBygbdnos, get edl_flag in t_jkbgd_info, on a temporary local database holding the shipped
    /// schema (CustomsDeclaration.sql).
    /// </summary>
    public class ImportConfirmTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ImportConfirmTests()
        {
            local = new LocalDatabase("bgdedl-key");
            local.CreateTables("CustomsDeclaration.sql");
            local.Db.ExecuteSql("insert into t_jkbgd_info (bgd_no) values ('J1'), ('O''Neil'), ('J3')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheSelectedDeclarationsAreMarkedAndTheOtherIsNot()
        {
            CustomsDeclarationImportVM vm = new CustomsDeclarationImportVM();
            vm.SelectedDC.Add("J1", new CustomsDeclarationForImport { bgd_no = "J1" });
            vm.SelectedDC.Add("O'Neil", new CustomsDeclarationForImport { bgd_no = "O'Neil" });

            typeof(CustomsDeclarationImportVM).GetMethod("QueryBySelectedKeys", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);

            DataTable marked = local.Db.QueryData("select bgd_no from t_jkbgd_info where edl_flag = '1' order by bgd_no").Tables[0];
            Assert.Equal(new[] { "J1", "O'Neil" }, marked.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
        }
    }
}
