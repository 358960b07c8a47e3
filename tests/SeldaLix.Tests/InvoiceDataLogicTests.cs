/*
 * Tests InvoiceDataLogic against a real local database. Each test gets a fresh LocalDatabase, the
 * constructor loads the Invoice.sql tables into it, and xUnit calls Dispose after the test, so no
 * rows carry over from one fact to the next. Rows are seeded directly through the DataOperate
 * handle, while the checks go through a new InvoiceDataLogic, which reaches the same database
 * without being given it. The start check also writes to the static GlobalSystemParam. That static
 * state and the database are shared by every class in the collection, and xUnit runs those classes
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using SeldaLix;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// InvoiceDataLogic's start check, and its invoice read-in SQL on a temporary encrypted local
    /// database.
    /// </summary>
    [Collection("local database")]
    public class InvoiceDataLogicTests : IDisposable
    {
        /// <summary>
        /// xUnit constructs the class once per fact, so each test gets its own LocalDatabase
        /// instance.
        /// </summary>
        private readonly LocalDatabase local = new LocalDatabase("seldalix");
        private DataOperate db { get { return local.Db; } }

        public InvoiceDataLogicTests()
        {
            local.CreateTables("Invoice.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// Builds the start argument as semicolon-joined fields, with the mark first. The second
        /// field is the value CheckGlobleParam copies into GlobalSystemParam.SysInfoCpcode. The
        /// test asserts nothing about the other eighteen fields.
        /// </summary>
        private static string StartString(string mark)
        {
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        [Fact]
        public void StartCheckAcceptsTheMarkedStringAndRefusesOthers()
        {
            // Acceptance has a side effect: afterwards SysInfoCpcode holds the second field. The
            // refusals cover a wrong first field, an empty array and a null array. None of them
            // may throw; each must simply return false.
            Assert.True(new InvoiceDataLogic().CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("Test Co", GlobalSystemParam.SysInfoCpcode);
            Assert.False(new InvoiceDataLogic().CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(new InvoiceDataLogic().CheckGlobleParam(new string[0]));
            Assert.False(new InvoiceDataLogic().CheckGlobleParam(null));
        }

        /// <summary>The export-invoice tab's total (012 OutwardInvoiceViewModel.QueryTotalAmt): kh_ddcdfp with no filter and
        /// under a filter chip's condition.</summary>
        [Fact]
        public void ExportInvoiceTotalSumsTheListOrTheFilteredRows()
        {
            db.Insert("kh_ddcdfp", new Dictionary<string, object> { { "bfzt", "已抵扣" }, { "ytotal_amount", 7m } });
            db.Insert("kh_ddcdfp", new Dictionary<string, object> { { "bfzt", "未抵扣" }, { "ytotal_amount", 3m } });

            var logic = new InvoiceDataLogic();
            // A null condition sums every row, 7 + 3 = 10. A condition string is applied as a SQL
            // fragment, so only the row with the matching bfzt value adds its 7.
            Assert.Equal(10m, logic.SelectSumYbAmt(null));
            Assert.Equal(7m, logic.SelectSumYbAmt("bfzt = '已抵扣'"));
        }

        [Fact]
        public void ImportedSellerDocumentNumbersAreCounted()
        {
            // Two rows share one number and a third holds an apostrophe. The count is per exact
            // value: SD-1 gives 2, O'Neil must still match and gives 1, and a null number matches
            // nothing and gives 0.
            db.Insert("JK_SFD", new Dictionary<string, object> { { "sd_no", "SD-1" } });
            db.Insert("JK_SFD", new Dictionary<string, object> { { "sd_no", "SD-1" } });
            db.Insert("JK_SFD", new Dictionary<string, object> { { "sd_no", "O'Neil" } });

            var logic = new InvoiceDataLogic();
            Assert.Equal(2, logic.GetImportSdNoInt("SD-1"));
            Assert.Equal(1, logic.GetImportSdNoInt("O'Neil"));
            Assert.Equal(0, logic.GetImportSdNoInt(null));
        }

        [Fact]
        public void ElectronicInvoiceDetailsUpdateTheirOtherInvoiceRow()
        {
            // Both rows share fks_no and fks_date and differ only in fjh, so the update must
            // narrow on the invoice number to touch F2 alone.
            db.Insert("otherinvoice", new Dictionary<string, object> { { "fks_no", "K1" }, { "fks_date", "01" }, { "fjh", "F1" } });
            db.Insert("otherinvoice", new Dictionary<string, object> { { "fks_no", "K1" }, { "fks_date", "01" }, { "fjh", "F2" } });
            var rows = new DataTable();
            foreach (string c in new[] { "fpcode_id", "guid", "qrypath", "fks_no", "fp_type", "fp_no" }) rows.Columns.Add(c);
            rows.Rows.Add("P9", "G9", "/q/it's", "K1", "01", "F2");

            var logic = new InvoiceDataLogic();
            // UpdateFpmx only builds statements, one for the single input row here. Nothing is
            // written until ExcuteSql runs the list.
            List<string> sql = logic.UpdateFpmx(rows);
            Assert.Single(sql);
            logic.ExcuteSql(sql);

            DataTable after = db.ExecuteDataset("select fjh, fpcode_id, guid, qrypath from otherinvoice order by fjh").Tables[0];
            // Ordered by fjh, row 0 is F1: its fpcode_id was never set and prints as empty. Row 1
            // is F2 and carries all three values from the input, with the apostrophe in qrypath
            // kept as written.
            Assert.Equal("", after.Rows[0]["fpcode_id"].ToString());
            Assert.Equal("P9", after.Rows[1]["fpcode_id"]);
            Assert.Equal("G9", after.Rows[1]["guid"]);
            Assert.Equal("/q/it's", after.Rows[1]["qrypath"]);
        }

        [Fact]
        public void EnteredInvoiceIsInsertedIntoTheDeclarationInvoiceTable()
        {
            var table = new DataTable();
            // Every column is first filled with its own lowercase name. The columns the test
            // asserts on are then overwritten with real values.
            string[] cols = { "FPLSH", "FP_DM", "FP_NO", "KPRQ", "FP_MW", "JYM", "FPLX", "KPR", "FHR", "SKR", "NSRSBH", "SWYYZH", "SWYYYH", "GHF_DZ", "GHF_DH",
                "XF_NSRSBH", "XF_KHYH", "XF_ZH", "XF_DZ", "XF_DH", "HJJE", "HJSE", "BB_BH", "FW" };
            foreach (string c in cols) table.Columns.Add(c);
            DataRow dr = table.NewRow();
            foreach (string c in cols) dr[c] = c.ToLower();
            dr["FP_NO"] = "00012345";
            dr["GHF_DZ"] = "No. 5 King's Road";
            dr["HJJE"] = "100.00";
            dr["HJSE"] = "13.00";
            dr["BB_BH"] = "1";

            var logic = new InvoiceDataLogic();
            // GetUpdSql builds one insert into ckbgd_fp, and ExecuteSql reports one affected row.
            // The second and fourth arguments end up in BGD_NO and BGD_ZF_NO; the third is not
            // checked here.
            Assert.Equal(1, logic.ExecuteSql(logic.GetUpdSql(dr, "B1", "N1", "C1")));

            DataRow row = db.ExecuteDataset("select * from ckbgd_fp").Tables[0].Rows[0];
            Assert.Equal("00012345", row["FP_NO"]);
            Assert.Equal("No. 5 King's Road", row["GHF_DZ"]);
            // JSHJ is derived: HJJE 100.00 plus HJSE 13.00 gives 113.00, kept as two-decimal text.
            // FP_NO keeps its leading zeros.
            Assert.Equal("113.00", row["JSHJ"]);
            Assert.Equal(13m, Convert.ToDecimal(row["SE"]));
            // BB_BH given as 1 comes back padded to two digits in both BBH and bbzh. dbr starts at
            // 0.
            Assert.Equal("01", row["BBH"]);
            Assert.Equal("01", row["bbzh"]);
            Assert.Equal("B1", row["BGD_NO"]);
            Assert.Equal("C1", row["BGD_ZF_NO"]);
            Assert.Equal(0L, Convert.ToInt64(row["dbr"]));
        }
    }
}
