using System;
using System.Data;
using System.IO;
using Entities;
using Entities.WM.WZFEntities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The FTCS agency page's delete (委托代办, DBTSViewModel): the page's 删除 handler (the other half's .Operations OperateDelete)
    /// asks for a confirmation, which a test cannot give, and then runs the page's DeleteData, here called from a
    /// subclass: the rows ticked in the list (SelectedCustomsCollection) leave wtdb_info on the local SQLite database.
    /// </summary>
    [Collection("platform files")]
    public class AgencyPageTests : IDisposable
    {
        private readonly LocalDatabase local;

        public AgencyPageTests()
        {
            local = new LocalDatabase("jt034-dbts");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private class AgencyPage : DBTSViewModel
        {
            public void Delete()
            {
                DeleteData();
            }
        }

        [Fact]
        public void Ticked_records_are_deleted_and_the_others_stay()
        {
            DataOperate db = new DataOperate();
            local.CreateTables("IntegrationPlat.sql");
            db.ExecuteSql("insert into wtdb_info (wtdb_ID, sb_no) values ('K1', ''), ('K''2', ''), ('K3', '')");
            AgencyPage page = new AgencyPage();
            page.DeclarationsCollection.Add(new wtdb_info { wtdb_ID = "K1", IsChecked = true });
            page.DeclarationsCollection.Add(new wtdb_info { wtdb_ID = "K'2", IsChecked = true });
            page.DeclarationsCollection.Add(new wtdb_info { wtdb_ID = "K3" });
            page.SelectedCustomsCollection();

            page.Delete();

            DataTable left = db.SqlQuery("select wtdb_ID from wtdb_info", new string[0]).Tables[0];
            Assert.Single(left.Rows);
            Assert.Equal("K3", left.Rows[0]["wtdb_ID"]);
            Assert.Empty(page.DeclarationsCollection);
        }
    }
}
