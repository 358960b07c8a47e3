using System;
using System.Collections.Generic;
using System.Data;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The supplier blacklist dialog (ModifyOrAddSupplierBlacklistVM) saves a new entry
    /// into ghs_hmd under the table's key column, ghs_id.
    /// </summary>
    [Collection("platform files")]
    public class SupplierBlacklistTests : IDisposable
    {
        private readonly LocalDatabase local;

        public SupplierBlacklistTests()
        {
            local = new LocalDatabase("jt034-m70g1");
            local.CreateTables("IntegrationPlat.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>The blacklist dialog with its save step callable.</summary>
        private class SupplierBlacklistDialog : ModifyOrAddSupplierBlacklistVM
        {
            public void Save()
            {
                // The field settings come from config\attributesforbiu.xml, which the test run lacks.
                if (_filedsInfo == null) _filedsInfo = new Dictionary<string, Dictionary<string, string>>();
                listColNames = _bizLogic.GetTableColNames(TableName);
                Submit();
            }
        }

        [Fact]
        public void New_supplier_blacklist_entry_is_stored_under_its_key()
        {
            SupplierBlacklistDialog vm = new SupplierBlacklistDialog();
            vm.DataEntity = new ghs_hmd { nsrdj_no = "N1", nsrmc = "Some Co" };

            vm.Save();

            DataTable rows = new DataOperate().SqlQuery("select ghs_id from ghs_hmd", new string[0]).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(vm.KeyValue, rows.Rows[0]["ghs_id"]);
        }
    }
}
