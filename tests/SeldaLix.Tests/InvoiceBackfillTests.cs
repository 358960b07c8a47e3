using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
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
        private readonly string dir;
        private readonly DataOperate db;

        public InvoiceBackfillTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "seldalix-fill-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "fill-key" };
            db = new DataOperate();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void IssuedInvoiceIsFilledIntoItsDeclarationBySerialNumber()
        {
            db.ExecuteSql("create table ckbgd_fp (ywlsh varchar(40), fplsh varchar(40), fp_dm varchar(20), fp_no varchar(20), kprq varchar(20), fp_mw varchar(200), jym varchar(40))");
            db.ExecuteSql("insert into ckbgd_fp (ywlsh) values ('LSH-1')");
            db.ExecuteSql("insert into ckbgd_fp (ywlsh) values ('LSH-2')");
            var logic = new InvoiceDataLogic();

            var sqls = new List<string>
            {
                logic.UpdateDeclarationInvoice("LSH-1", "3300", "00012345", "2026-12-01", "<mw'1>", "JYM1") + ";"
            };
            Assert.True(logic.ExcuteSql(sqls) > 0);

            var filled = logic.QueryTable("ckbgd_fp", "ywlsh = 'LSH-1'");
            Assert.Equal("LSH-1", filled.Rows[0]["fplsh"].ToString());
            Assert.Equal("00012345", filled.Rows[0]["fp_no"].ToString());
            Assert.Equal("<mw'1>", filled.Rows[0]["fp_mw"].ToString());
            Assert.Equal("", logic.QueryTable("ckbgd_fp", "ywlsh = 'LSH-2'").Rows[0]["fp_no"].ToString());
        }
    }
}
