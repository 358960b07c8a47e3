/*
 * Checks the invoice backfill write step. UpdateDeclarationInvoice builds one update statement for
 * each issued invoice, keyed by the declaration's serial number, and ExcuteSql runs the collected
 * statements. The test creates ckbgd_fp from Invoice.sql in a temporary encrypted database, seeds
 * two declarations, fills one, and confirms that the other is left alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// The invoice backfill's write step (InvoiceBackFillViewModel.SetDsFptj: one UpdateDeclarationInvoice
    /// per invoice issued, run together through ExcuteSql) on a temporary encrypted local database.
    /// </summary>
    [Collection("local database")]
    public class InvoiceBackfillTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own database. Dispose
        /// releases it.
        /// </summary>
        private readonly LocalDatabase local = new LocalDatabase("seldalix-fill");

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void IssuedInvoiceIsFilledIntoItsDeclarationBySerialNumber()
        {
            local.CreateTables("Invoice.sql");
            local.Db.ExecuteSql("insert into ckbgd_fp (ywlsh) values ('LSH-1')");
            local.Db.ExecuteSql("insert into ckbgd_fp (ywlsh) values ('LSH-2')");
            var logic = new InvoiceDataLogic();

            var sqls = new List<string>
            {
                logic.UpdateDeclarationInvoice("LSH-1", "3300", "00012345", "2026-12-01", "<mw'1>", "JYM1") + ";"
            };
            // A positive count means the statement hit a row. It does not say which row; the reads
            // below check that.
            Assert.True(logic.ExcuteSql(sqls) > 0);

            var filled = logic.QueryTable("ckbgd_fp", "ywlsh = 'LSH-1'");
            // The serial number passed first is also stored as fplsh on the matched row.
            Assert.Equal("LSH-1", filled.Rows[0]["fplsh"].ToString());
            Assert.Equal("00012345", filled.Rows[0]["fp_no"].ToString());
            Assert.Equal("<mw'1>", filled.Rows[0]["fp_mw"].ToString());
            // The second declaration was not in the list, so its invoice number stays empty.
            Assert.Equal("", logic.QueryTable("ckbgd_fp", "ywlsh = 'LSH-2'").Rows[0]["fp_no"].ToString());
        }
    }
}
