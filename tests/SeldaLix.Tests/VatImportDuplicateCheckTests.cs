/*
 * Checks the update that GetUpdateXXJCSql builds for one checked VAT invoice. It must set
 * xxjc_flag only on the t_zyb_inv row whose zyfp_no and rzrq both match. The local database is
 * created per test instance and disposed after it, and the tables are created inside the test
 * rather than in a constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// The VAT invoice import's duplicate-check write (after the rows are saved, InvoiceImportViewModel.InfoDetect
    /// turns each checked invoice into GetUpdateXXJCSql and runs them through ExcuteSql) on a temporary encrypted
    /// local database.
    /// </summary>
    [Collection("local database")]
    public class VatImportDuplicateCheckTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("seldalix-xxjc");
        private DataOperate db { get { return local.Db; } }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void CheckedInvoiceIsMarkedByNumberDateAndFlag()
        {
            local.CreateTables("Invoice.sql");
            // Three rows set up two near misses: the same number with another rzrq, and another
            // number with the same rzrq. Both must keep flag 0.
            db.ExecuteSql("insert into t_zyb_inv (zyfp_no, rzrq, jhbz, xxjc_flag) values ('12345678', '2026-11-30', 'N', 0)");
            db.ExecuteSql("insert into t_zyb_inv (zyfp_no, rzrq, jhbz, xxjc_flag) values ('12345678', '2026-10-31', 'N', 0)");
            db.ExecuteSql("insert into t_zyb_inv (zyfp_no, rzrq, jhbz, xxjc_flag) values ('87654321', '2026-11-30', 'N', 0)");
            var logic = new InvoiceDataLogic();

            // The first two arguments match the target row's zyfp_no and rzrq, and the last is the
            // flag value read back. ExcuteSql takes a list and returns a positive count when a row
            // was updated.
            var sqls = new List<string> { logic.GetUpdateXXJCSql("12345678", "2026-11-30", "N", "1") };
            Assert.True(logic.ExcuteSql(sqls) > 0);

            Assert.Equal("1", logic.QueryTable("t_zyb_inv", "zyfp_no = '12345678' and rzrq = '2026-11-30'").Rows[0]["xxjc_flag"].ToString());
            Assert.Equal("0", logic.QueryTable("t_zyb_inv", "zyfp_no = '12345678' and rzrq = '2026-10-31'").Rows[0]["xxjc_flag"].ToString());
            Assert.Equal("0", logic.QueryTable("t_zyb_inv", "zyfp_no = '87654321'").Rows[0]["xxjc_flag"].ToString());
        }
    }
}
