using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Entities;
using Entities.InvoiceEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP.Tests;
using EvmeBex;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// The invoice program's jobs through InvoiceDataLogic on a temporary encrypted local database:
    /// a VAT invoice read in, found by its number and deleted; a red-letter form's item row built
    /// from an invoicing notice's item.
    /// </summary>
    [Collection("local database")]
    public class InvoiceReadInAndRedLetterTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("seldalix-inv");
        private DataOperate db { get { return local.Db; } }

        public InvoiceReadInAndRedLetterTests()
        {
            local.CreateTables("Invoice.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private static Dictionary<string, object> Invoice(string id, string no, decimal je, decimal se)
        {
            return new Dictionary<string, object> { { "fpcode_ID", id }, { "fp_no", no }, { "fp_dm", "3300" }, { "je", je }, { "se", se }, { "gfswsbh", "O'Hara 91330" } };
        }

        [Fact]
        public void ReadInInvoiceIsFoundByItsNumberAndDeleted()
        {
            var logic = new InvoiceDataLogic();
            var readIn = new Dictionary<string, Dictionary<string, object>>
            {
                { "00012345", Invoice("F1", "00012345", 100m, 13m) },
                { "00067890", Invoice("F2", "00067890", 200m, 26m) }
            };
            Assert.Equal(2, logic.InsertData(readIn, "vatinvoice"));

            IList<VatInvoice> found = logic.QueryData<VatInvoice>("vatinvoice", "select * from vatinvoice where fp_no = '00012345'");
            Assert.Single(found);
            Assert.Equal("F1", found[0].fpcode_ID);
            Assert.Equal(100m, found[0].je);
            Assert.Equal("O'Hara 91330", found[0].gfswsbh);
            Assert.Equal(1, logic.QueryTable("vatinvoice", "fp_no = '00067890'").Rows.Count);

            Assert.True(logic.DeleteDate("where fp_no = '00012345'", "vatinvoice"));
            Assert.Equal(0, logic.QueryTable("vatinvoice", "fp_no = '00012345'").Rows.Count);
            Assert.Equal(1, logic.QueryTable("vatinvoice", "fp_no = '00067890'").Rows.Count);
            Assert.False(logic.DeleteDate("where fp_no = '00012345'", "vatinvoice"));
        }

        /// <summary>The download's check of invoices already stored: the caller's quoted code+number list (its quotes doubled,
        /// a trailing comma) goes in as the values it holds.</summary>
        [Fact]
        public void StoredInvoicesOfAQuotedListAreFoundByTheirValues()
        {
            var logic = new InvoiceDataLogic();
            logic.InsertData(new Dictionary<string, Dictionary<string, object>>
            {
                { "1", Invoice("F1", "0001'2", 100m, 13m) },
                { "2", Invoice("F2", "00067890", 200m, 26m) }
            }, "vatinvoice");

            var found = (DataTable)logic.getReadInInvoice("'33000001''2','3300x'");
            Assert.Equal("F1", Assert.Single(found.Rows.Cast<DataRow>())["fpcode_ID"]);
            Assert.Equal(2, ((DataTable)logic.getReadInInvoice("'33000001''2','330000067890',")).Rows.Count);
            Assert.Empty(((DataTable)logic.getReadInInvoice("'33000001'' or ''1''=''1'")).Rows);
        }

        /// <summary>The ledger download (012 InvoiceDZDownloadViewModel.SpotInvoiceUpdate) joins the statements 013 builds for the downloaded
        /// invoices, and for the states of those already stored, into one text each for ExecuteSqlText: they run with their
        /// values as parameters.</summary>
        [Fact]
        public void DownloadedInvoicesAreStoredAndTheirStatesSetWithTheirValuesAsRead()
        {
            var logic = new InvoiceDataLogic();
            string inserts = logic.GetInsertInvoiceSql(new VatInvoice { fpcode_ID = "F1", fp_dm = "3300", fp_no = "0001", xhfmc = "King's; Co", je = 100m, fpzt = 1 })
                + logic.GetInsertInvoiceSql(new VatInvoice { fpcode_ID = "F2", fp_dm = "3300", fp_no = "0002", xhfmc = "x", fpzt = 1 });
            Assert.Equal(2, logic.ExecuteSqlText(inserts));

            var downloaded = new DataTable();
            foreach (string c in new[] { "FPDM", "FPHM", "RESERVE" }) downloaded.Columns.Add(c);
            downloaded.Rows.Add("3300", "0002", "note; it's");
            Assert.Equal(1, logic.ExecuteSqlText(logic.GetUpdateInvoiceSql(downloaded.Rows[0], "", "0", true)));

            DataTable rows = db.ExecuteDataset("select xhfmc, fpzt, details from vatinvoice order by fp_no").Tables[0];
            Assert.Equal("King's; Co", rows.Rows[0]["xhfmc"]);
            Assert.Equal(new object[] { 0, "note; it's" }, new[] { rows.Rows[1]["fpzt"], rows.Rows[1]["details"] });
        }

        [Fact]
        public void RedLetterFormItemIsBuiltFromTheNoticeItem()
        {
            var notice = new kp_tzd_glxx
            {
                uuid = "T-1", cmname = "King's bolt", ggxh = "M8", unit = "kg",
                dq_qnt = 10m, pri = 2.5m, je = 25m, sl = 13m, se = 3.25m, jghj = 28.25m, tsl = 9m, tse = 2.25m
            };

            // The table is the caller's: 012's red-letter write hands "HP" (BGdyTypeCode.HP), which no schema ships, so the
            // statement's values are read back through a select of its value list, in the order the row's columns take them.
            string sql = new InvoiceDataLogic().Gethzd_GlxxData("H-1", notice, "HP");
            Assert.StartsWith("insert into HP values(", sql);
            Assert.EndsWith(")", sql);
            string values = sql.Substring("insert into HP values(".Length, sql.Length - "insert into HP values(".Length - 1);

            DataRow row = db.ExecuteDataset("select " + values).Tables[0].Rows[0];
            Assert.Equal(14, row.ItemArray.Length);
            Assert.True(Guid.TryParse(row[0].ToString(), out _));
            Assert.Equal("H-1", row[1]);
            Assert.Equal("King's bolt", row[2]);
            Assert.Equal("M8", row[3]);
            Assert.Equal("kg", row[4]);
            Assert.Equal(10m, Convert.ToDecimal(row[5]));
            Assert.Equal(28.25m, Convert.ToDecimal(row[10]));
            Assert.Equal("T-1", row[12]);
            Assert.Equal(2.25m, Convert.ToDecimal(row[13]));
        }
    }
}
