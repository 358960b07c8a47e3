using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Entities;
using Entities.InvoiceEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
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
        private readonly string dir;
        private readonly DataOperate db;

        public InvoiceReadInAndRedLetterTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "seldalix-inv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "invoice-key" };
            db = new DataOperate();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static Dictionary<string, object> Invoice(string id, string no, decimal je, decimal se)
        {
            return new Dictionary<string, object> { { "fpcode_ID", id }, { "fp_no", no }, { "fp_dm", "3300" }, { "je", je }, { "se", se }, { "gfswsbh", "O'Hara 91330" } };
        }

        [Fact]
        public void ReadInInvoiceIsFoundByItsNumberAndDeleted()
        {
            db.ExecuteSql("create table vatinvoice (fpcode_ID varchar(40), fp_no varchar(20), fp_dm varchar(20), je decimal(18,2), se decimal(18,2), gfswsbh varchar(40))");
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
            db.ExecuteSql("create table vatinvoice (fpcode_ID varchar(40), fp_no varchar(20), fp_dm varchar(20), je decimal(18,2), se decimal(18,2), gfswsbh varchar(40))");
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

        [Fact]
        public void RedLetterFormItemIsBuiltFromTheNoticeItem()
        {
            db.ExecuteSql("create table kp_hzd_glxx (uuid varchar(40), kp_hzd_id varchar(40), cmname varchar(100), ggxh varchar(100), unit varchar(20), dq_qnt decimal(18,4), "
                + "pri decimal(18,4), je decimal(18,2), sl decimal(18,2), se decimal(18,2), jghj decimal(18,2), tsl decimal(18,2), tzd_uuid varchar(40), tse decimal(18,2))");
            var notice = new kp_tzd_glxx
            {
                uuid = "T-1", cmname = "King's bolt", ggxh = "M8", unit = "kg",
                dq_qnt = 10m, pri = 2.5m, je = 25m, sl = 13m, se = 3.25m, jghj = 28.25m, tsl = 9m, tse = 2.25m
            };

            string sql = new InvoiceDataLogic().Gethzd_GlxxData("H-1", notice, "kp_hzd_glxx");
            Assert.StartsWith("insert into kp_hzd_glxx values(", sql);
            Assert.Equal(1, db.ExecuteSql(sql));

            DataRow row = db.ExecuteDataset("select * from kp_hzd_glxx").Tables[0].Rows[0];
            Assert.True(Guid.TryParse(row["uuid"].ToString(), out _));
            Assert.Equal("H-1", row["kp_hzd_id"]);
            Assert.Equal("King's bolt", row["cmname"]);
            Assert.Equal("M8", row["ggxh"]);
            Assert.Equal("kg", row["unit"]);
            Assert.Equal(10m, Convert.ToDecimal(row["dq_qnt"]));
            Assert.Equal(28.25m, Convert.ToDecimal(row["jghj"]));
            Assert.Equal("T-1", row["tzd_uuid"]);
            Assert.Equal(2.25m, Convert.ToDecimal(row["tse"]));
        }
    }
}
