using System;
using System.Data;
using System.Reflection;
using Entities.InvoiceEntities;
using ETRIMP.Tests;
using LannoRel.ViewModel;
using SeldaLix;
using Xunit;

namespace LannoRel.Tests
{
    /// <summary>
    /// The VAT dialog's check-file read-in (InvoiceImportViewModel.7 fp_read_cl) overwrites the invoices it already keeps
    /// through 013's GetInvoiceXmlData and keeps the new ones through SpecialGsFPGLRules, joining each set of statements into
    /// one text for WriteToXMLFileData, as .7 does (the dialog itself cannot be made under Mono: its CheckStatus setter calls
    /// Dispatcher.Invoke(Delegate, object[]), which Mono's WindowsBase does not implement). Their values go in as parameters.
    /// </summary>
    [Collection("local database")]
    public class VatCheckFileReadInTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("lannorel-check");

        public void Dispose()
        {
            local.Dispose();
        }

        private static object Run(string member, params object[] args)
        {
            return typeof(InvoiceImportViewModel).GetMethod(member, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        [Fact]
        public void KeptAndNewInvoicesAreWrittenWithTheirValuesAsRead()
        {
            local.CreateTables("Invoice.sql");
            local.Db.ExecuteSql("insert into Efi_M013 (PZ_NUMBER, fp_no, ZP_NUMBER, seller, IntState) values ('0001', '0001', '3300', 'old', '1')");
            var store = new InvoiceBizLogic();
            var file = new DataTable("查验");
            foreach (string c in new[] { "发票号码", "发票代码", "销售方名称", "不含税金额", "合计税额", "查验" }) file.Columns.Add(c);
            file.Rows.Add("0001", "3300", "O'Neil; Sons", "100.00", "13.00", "2024-03-06");

            string overwrite = store.GetInvoiceXmlData(file.Rows[0], "查验", false);
            string keep = (string)Run("SpecialGsFPGLRules", store, new VatInvoice { zyfp_no = "0002", zyfp_dm = "3300", invoice_head = "King's; Co", invoice_amt = 200m, invoice_time = "2024-03-05" })
                + (string)Run("SpecialGsFPGLRules", store, new VatInvoice { zyfp_no = "0003", zyfp_dm = "3300", invoice_head = "x' or '1'='1", invoice_time = "2024-03-05" });

            Assert.Equal(1, Run("WriteToXMLFileData", store, overwrite));
            Assert.Equal(2, Run("WriteToXMLFileData", store, keep));
            DataTable kept = local.Db.ExecuteDataset("select seller, amount, fp_date from Efi_M013 order by PZ_NUMBER").Tables[0];
            Assert.Equal(new object[] { "O'Neil; Sons", "2024-03-06" }, new[] { kept.Rows[0]["seller"], kept.Rows[0]["fp_date"] });
            Assert.Equal("King's; Co", kept.Rows[1]["seller"]);
            Assert.Equal(200m, Convert.ToDecimal(kept.Rows[1]["amount"]));
            Assert.Equal("x' or '1'='1", kept.Rows[2]["seller"]);
        }
    }
}
