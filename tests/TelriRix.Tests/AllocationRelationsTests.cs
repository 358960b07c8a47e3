using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Entities;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using EvmeBex;
using TelriRix.Model;
using TelriRix.ViewModel;
using ETRIMP.Tests;
using Xunit;

// The test classes share the process-wide database settings (DataDirectory, key): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelriRix.Tests
{
    /// <summary>
    /// The allocation-relations dialog (单证关联: AllocationRelationsVM, opened by the main window's
    /// BtnRelation with the selected declarations) on a temporary encrypted local database: its code
    /// list comes from t_cuscw_pub_dbfcode, and its OK writes the chosen code to xgdm of the selected
    /// declarations (product view: keyed by bgd_no).
    /// </summary>
    public class AllocationRelationsTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly DataOperate db;

        public AllocationRelationsTests()
        {
            local = new LocalDatabase("bgdglgx-key");
            db = new DataOperate();
            local.CreateTables("TelriRix.sql");
            db.Insert("t_cuscw_pub_dbfcode", new Dictionary<string, object> { { "dbfcode_ID", "1" }, { "dbfcode", "GPT|1" }, { "dbfname", "a" }, { "dbftable", "t1" } });
            db.Insert("t_cuscw_pub_dbfcode", new Dictionary<string, object> { { "dbfcode_ID", "2" }, { "dbfcode", "5" }, { "dbfname", "b" }, { "dbftable", "t2" } });
            foreach (string no in new[] { "530120231000000001", "530120231000000002", "530120231000000003" })
            {
                db.Insert("t_cuscw_ckbgd_jbxx", new Dictionary<string, object> { { "ckbgd_no", no.Substring(17) }, { "bgd_no", no }, { "xgdm", "" } });
            }
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheChosenCodeIsWrittenToTheSelectedDeclarationsOnly()
        {
            AllocationRelationsVM vm = new AllocationRelationsVM();
            vm.Wpf_AllocationRelations(new ObservableCollection<CustomsDeclarationForExport>
            {
                new CustomsDeclarationForExport { bgd_no = "530120231000000001" },
                new CustomsDeclarationForExport { bgd_no = "530120231000000003" }
            }, Inquire.Product);

            Assert.Equal(new[] { "5" }, vm.ComboBoxCollections.Select(e => e.dbfcode).ToArray());

            vm.GlywbComBoxText = vm.ComboBoxCollections[0].dbfcode;
            vm.UpdateAllocationRelations(vm.GlywbComBoxText);

            Assert.Equal("5", db.GetDataScalar("t_cuscw_ckbgd_jbxx", "xgdm", " where bgd_no = '530120231000000001'"));
            Assert.Equal("", db.GetDataScalar("t_cuscw_ckbgd_jbxx", "xgdm", " where bgd_no = '530120231000000002'"));
            Assert.Equal("5", db.GetDataScalar("t_cuscw_ckbgd_jbxx", "xgdm", " where bgd_no = '530120231000000003'"));
        }
    }
}
