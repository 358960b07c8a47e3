using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ElraDor.Interactivity;
using ETRIMP.Tests;
using LannoRel.ViewModel;
using OfficeOpenXml;
using SeldaLix;
using Xunit;

namespace LannoRel.Tests
{
    /// <summary>
    /// The VAT dialog's workbook import (WPF_InvoiceImport's InvoiceImportViewModel, as the hub's BatchImportData sets it up for
    /// electronic declaration) as its import button's worker runs it: .2 DataImportFromExcel reads the chosen workbook, .3
    /// DataImport checks and converts its columns by 013's EntityField.xml (vat_fp), and the accepted rows are written into the
    /// VAT invoice list.
    /// </summary>
    [Collection("local database")]
    public class VatWorkbookImportTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("lannorel-vat");
        private readonly string settings;

        public VatWorkbookImportTests()
        {
            local.CreateTables("Invoice.sql", "InvoiceLists.sql");
            // 013 reads BaseDirectory + "XmlFile\\EntityField.xml" (see DataImportTests)
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                settings = dir + "XmlFile";
                Directory.CreateDirectory(settings);
                File.Copy(Path.Combine(dir, "XmlFile", "EntityField.xml"), Path.Combine(settings, "EntityField.xml"), true);
            }
            ExCommandParameter.SwitcherDictionary.Remove("InvoicePage");
            new InvoiceViewModel();
        }

        public void Dispose()
        {
            local.Dispose();
            if (settings != null) Directory.Delete(settings, true);
        }

        /// <summary>Dates as a sheet holds them: with slashes and a one-digit month and day, or as Excel's day number.</summary>
        [Fact]
        public void InvoiceDatesWithSlashesOrAsExcelDayNumbersAreImported()
        {
            string file = Path.Combine(local.Dir, "vat.xlsx");
            using (var package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Sheet1");
                string[][] rows =
                {
                    new[] { "发票号码", "发票代码", "开票日期", "销售方名称", "不含税金额", "合计税额" },
                    new[] { "00000001", "3300", "2024/3/6", "甲公司", "100.00", "13.00" },
                    new[] { "00000002", "3300", "45358", "乙公司", "200.00", "26.00" }
                };
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.SaveAs(new FileInfo(file));
            }

            // made without its constructor (its CheckStatus setter calls Dispatcher.Invoke(Delegate, object[]), which Mono
            // lacks), with the fields the import reads set as the constructor and the hub set them
            var import = (InvoiceImportViewModel)FormatterServices.GetUninitializedObject(typeof(InvoiceImportViewModel));
            var fields = new Dictionary<string, object> { { "_invoiceDataLogic", new InvoiceDataLogic() }, { "_invoiceBizLogic", new InvoiceBizLogic() },
                { "stringBuilder", new StringBuilder() }, { "fh3aDymGVW", new List<string>() }, { "_importDataErrowString", "" } };
            foreach (var f in fields)
            {
                typeof(InvoiceImportViewModel).GetField(f.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(import, f.Value);
            }
            typeof(InvoiceImportViewModel).GetMethod("InitializeCommand", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, null);
            import._condition = new Dictionary<string, string> { { "InvoiceAndBlue", "InvoiceAndBlue" } };
            import._importPassColumns = new List<string> { "Selected", "AddTime", "UpdateTime", "DeclarationStatus", "OutVat", "OutVatCurrency", "BuyersTaxNo" };
            import._theCurrentEntityType = TheCurrentEntityType.增值税发票;
            import.tabName = InvoiceViewModel.instance.VatInvoiceViewModels.tabName;
            import.BrowseDataImportPathText = file;
            // the import button's worker runs DataImportFromExcel (its own first step shows the busy border through the
            // dispatcher, so the step runs here on the test's thread)
            typeof(InvoiceImportViewModel).GetMethod("DataImportFromExcel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, null);

            Assert.Equal("", import.ImportDataErrowString);
            DataTable kept = local.Db.ExecuteDataset("select zyfp_no, invoice_time from vatinvoice order by zyfp_no").Tables[0];
            Assert.Equal(new[] { "00000001", "00000002" }, kept.Rows.Cast<DataRow>().Select(r => r["zyfp_no"].ToString()));
            Assert.Equal(new DateTime(2024, 3, 6), Convert.ToDateTime(kept.Rows[0]["invoice_time"]).Date);
            Assert.Equal(new DateTime(2024, 3, 7), Convert.ToDateTime(kept.Rows[1]["invoice_time"]).Date);
        }
    }
}
