using System;
using System.Data;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The registration's last step (UserCtrlNewRegisterVM.Registration CheckRegisterStatus, behind the licence and sign-in checks):
    /// EnterpriceBusiness.InitEnterpriseSystem creates the local database's tables from the schema files beside the
    /// program, so the registered company's programs find the tables they read (006's start reads sys_system_info).
    /// </summary>
    [Collection("platform files")]
    public class EnterpriseSystemTests : IDisposable
    {
        private readonly LocalDatabase local;

        public EnterpriseSystemTests()
        {
            local = new LocalDatabase("jt034-enterprise");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Registration_creates_the_tables_of_the_shipped_schema_files_and_keeps_their_rows_on_a_second_run()
        {
            EnterpriceBusiness enterprise = new EnterpriceBusiness();

            Assert.True(enterprise.InitEnterpriseSystem(false, false, "注册认证", true, true, true));
            local.Db.ExecuteSql("insert into sys_system_info (cpcode) values ('C1')");
            Assert.True(enterprise.InitEnterpriseSystem(false, false, "注册认证", true, true, true));

            DataTable tables = local.Db.SqlQuery("select name from sqlite_master where type = 'table' and name in ('sys_system_info', 't_ckbgd_info')", new string[0]).Tables[0];
            Assert.Equal(2, tables.Rows.Count);
            Assert.Equal("C1", local.Db.SqlQuery("select cpcode from sys_system_info", new string[0]).Tables[0].Rows[0][0]);
        }
    }
}
