using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Entities.InvoiceEntities;
using ETRIMP.Tests;
using ETRIMP_IntegrationPlatWPF.Tests;
using LannoRel.ViewModel;
using SeldaLix;
using Xunit;

namespace LannoRel.Tests
{
    /// <summary>
    /// The VAT dialog's check-file read-in, the first commit's InvoiceImportViewModel.InvoiceReadProcessing fp_read_cl, on a 查验 file: it keeps the
    /// new invoices (values as typed), sets the earlier kept ones of their seller and date out of force, and a second read-in
    /// of the file overwrites the invoices it kept rather than keeping them again; a file of another document is refused. The view model is made without its
    /// constructor (the dialog's CheckStatus setter calls Dispatcher.Invoke(Delegate, object[]), which Mono lacks), with
    /// the fields fp_read_cl reads set as the dialog sets them.
    /// </summary>
    [Collection("local database")]
    public class VatCheckFileReadInTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("lannorel-check");

        public void Dispose()
        {
            local.Dispose();
        }

        private static string CheckFile(string amount)
        {
            const string row = "<查验><发票号码>{0}</发票号码><发票代码>3300</发票代码><开票日期>2024-03-06</开票日期><销售方名称>{1}</销售方名称>"
                + "<批量>2024-03-06</批量><不含税金额>{2}</不含税金额><合计税额>13.00</合计税额><销售方纳税人识别号>S1</销售方纳税人识别号></查验>";
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><查验明细><record><销售方纳税人识别号>S1</销售方纳税人识别号>"
                + "<购买方纳税人识别号>B1</购买方纳税人识别号><单号>D1</单号><购买方名称>B</购买方名称><查询个数>2</查询个数><合计金额>1</合计金额></record>"
                + string.Format(row, "0001", "O'Neil; Sons", amount) + string.Format(row, "0002", "King's; Co", "200.00") + "</查验明细>";
        }

        private static void ReadIn(string file)
        {
            var vm = (InvoiceImportViewModel)FormatterServices.GetUninitializedObject(typeof(InvoiceImportViewModel));
            var fields = new Dictionary<string, object> { { "_workingFilePath", file }, { "_invoiceBizLogic", new InvoiceBizLogic() }, { "overwriteRepeat", true },
                { "_importDataList", new List<VatInvoice>() }, { "_importDataCollections", new ObservableCollection<VatInvoice>() }, { "invoiceKeys", new List<string>() } };
            foreach (var f in fields)
            {
                typeof(InvoiceImportViewModel).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vm, f.Value);
            }
            vm.fp_read_cl();
        }

        [Fact]
        public void CheckFileKeepsItsInvoicesAndASecondReadInOverwritesThem()
        {
            local.CreateTables("Invoice.sql");
            local.Db.ExecuteSql("insert into Efi_M013 (PZ_NUMBER, fp_no, ZP_NUMBER, seller, fp_date, IntState) values ('0009', '0009', '3300', 'O''Neil; Sons', '2024-03-06', '1')");
            string file = Path.Combine(local.Dir, "check.xml");
            File.WriteAllText(file, CheckFile("100.00"));
            ReadIn(file);
            File.WriteAllText(file, CheckFile("150.00"));
            ReadIn(file);

            DataTable kept = local.Db.ExecuteDataset("select PZ_NUMBER, seller, amount, IntState from Efi_M013 order by id").Tables[0];
            Assert.Equal(3, kept.Rows.Count);
            Assert.Equal(new object[] { "0009", "0" }, new[] { kept.Rows[0]["PZ_NUMBER"], kept.Rows[0]["IntState"] });
            Assert.Equal(new object[] { "0001", "O'Neil; Sons", "1" }, new[] { kept.Rows[1]["PZ_NUMBER"], kept.Rows[1]["seller"], kept.Rows[1]["IntState"] });
            Assert.Equal(150m, Convert.ToDecimal(kept.Rows[1]["amount"]));
            Assert.Equal(new object[] { "0002", "King's; Co", "1" }, new[] { kept.Rows[2]["PZ_NUMBER"], kept.Rows[2]["seller"], kept.Rows[2]["IntState"] });
        }

        /// <summary>A 查验 file of another document (its 单号 is not the current document's ZP, which has no OA) is refused with
        /// the mismatch prompt and keeps none of its invoices.</summary>
        [Fact]
        public void CheckFileOfAnotherDocumentIsRefused()
        {
            local.CreateTables("Invoice.sql");
            local.Db.ExecuteSql("insert into EFIM013 (ZP, OA) values ('D9', '')");
            string file = Path.Combine(local.Dir, "check.xml");
            File.WriteAllText(file, CheckFile("100.00"));

            Assert.Equal(new[] { "导入的发票与当前联单不匹配！" }, MessageBoxes.ShownDuring(() => ReadIn(file)));
            Assert.Equal(0, Convert.ToInt32(local.Db.ExecuteScalar("select count(*) from Efi_M013")));
        }
    }
}
