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
    /// The hub's data import (WPF_Import's ImportViewModel) as its import button's worker runs it: the chosen template is read
    /// and its Chinese headers mapped to the list's columns (.ReadData LoadImportData, .DataImport DataImport, by the settings 013's
    /// EntityField.xml holds), then its rows are written (.ImportAndInitialize Import) into the local database.
    /// </summary>
    [Collection("local database")]
    public class DataImportTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("lannorel-import");
        private readonly string settings;

        public DataImportTests()
        {
            local.CreateTables("Invoice.sql", "InvoiceLists.sql");
            // 013 reads BaseDirectory + "XmlFile\\EntityField.xml"; the test host's BaseDirectory has no trailing separator (a
            // program's has), so the shipped settings are put where the reader looks (that folder is removed after the test)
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

        private string Template(params string[][] rows)
        {
            string path = Path.Combine(local.Dir, Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Sheet1");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.SaveAs(new FileInfo(path));
            }
            return path;
        }

        /// <summary>The consumption-tax list's import as the hub's BatchImportData sets it up, run by its import button.</summary>
        private static ImportViewModel RunImport(string file)
        {
            var import = new ImportViewModel();
            import._importPassColumns.AddRange(new[] { "Selected", "AddTime", "UpdateTime" });
            import._theCurrentEntityType = TheCurrentEntityType.消费税票;
            import.InitImportColumns();
            import._condition.Add("CountOfSellingUnitName", "CountOfSellingUnitName");
            import._importPassColumns.Add("DeclarationStatus");
            import.tabName = InvoiceViewModel.instance.ConsumptionTaxInvoiceViewModels.tabName;
            import.BrowseDataImportPathText = file;
            // the import button's worker runs fp_read_cl (the worker itself shows its prompts through Dispatcher.Invoke(Action),
            // which Mono's dispatcher lacks, so its step runs here on the test's thread)
            typeof(ImportViewModel).GetMethod("fp_read_cl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, null);
            return import;
        }

        private static readonly string[] Headers = { "发票号码", "开票日期", "征免税商品编号", "金额", "税额", "销方税务报备号", "购方税务备案号", "数量", "单位", "单价", "备注" };

        [Fact]
        public void ATemplateWithItsChineseHeadersImportsItsRowsIntoTheList()
        {
            string file = Template(Headers,
                new[] { "XF001", "2024-03-05", "2203000000", "1000.50", "130.07", "91330000A", "91330000B", "10", "箱", "100.05", "首批" },
                new[] { "XF002", "20240306", "2204000000", "200", "26", "91330000A", "91330000C", "2", "瓶", "100", "" });

            ImportViewModel import = RunImport(file);

            Assert.True(import.IsOpenFlyImportDataResult, import.ImportDataErrowString);
            DataTable rows = local.Db.ExecuteDataset("select SellerInvoiceId, IssueDate, Amount, Unit, note from consumptiontaxinvoice order by SellerInvoiceId").Tables[0];
            Assert.Equal(new[] { "XF001", "XF002" }, rows.Rows.Cast<DataRow>().Select(r => r["SellerInvoiceId"].ToString()));
            Assert.Equal(1000.50m, Convert.ToDecimal(rows.Rows[0]["Amount"]));
            Assert.StartsWith("2024-03-06", rows.Rows[1]["IssueDate"].ToString());
            Assert.Equal("瓶", rows.Rows[1]["Unit"].ToString());
            Assert.Equal("首批", rows.Rows[0]["note"].ToString());
        }

        [Fact]
        public void AnIssueDateWithOneDigitMonthAndDayAndATimeIsImported()
        {
            string file = Template(Headers,
                new[] { "XF004", "2024/3/5 10:30:00", "2203000000", "100", "13", "91330000A", "91330000B", "1", "箱", "100", "" });

            ImportViewModel import = RunImport(file);

            Assert.True(import.IsOpenFlyImportDataResult, import.ImportDataErrowString);
            DataTable rows = local.Db.ExecuteDataset("select IssueDate from consumptiontaxinvoice where SellerInvoiceId = 'XF004'").Tables[0];
            Assert.StartsWith("2024-03-05", rows.Rows[0]["IssueDate"].ToString());
        }

        /// <summary>The export-invoice list's import as the hub's BatchImportData sets it up: ReadData takes the first complete
        /// row as the header (底帐编码 read as InvoiceAmount), .DataImport computes each row's 报关数量 from 报检金额 and 内销金额, and the
        /// rows land in the export-invoice tab's table; a row whose 报检金额 is not below its 内销金额 stops the import.</summary>
        [Fact]
        public void AnExportInvoiceSheetImportsWithItsDeclaredQuantityAndIsListed()
        {
            string[] headers = { "发票号码", "备注", "报检金额", "报检总金额比例", "底帐编码", "内销金额" };
            ImportViewModel import = RunExportImport(Template(new[] { "出口发票" }, headers,
                new[] { "CK001", "首批", "30", "", "", "120" }, new[] { "CK002", "", "10.5", "", "", "100" }));

            Assert.True(import.IsOpenFlyImportDataResult, import.ImportDataErrowString);
            DataTable rows = local.Db.ExecuteDataset("select zyfp_no, note, InvoiceDecQuantity from outwardinvoice order by issuing_date, zyfp_no").Tables[0];
            Assert.Equal(new[] { "CK001", "CK002" }, rows.Rows.Cast<DataRow>().Select(r => r["zyfp_no"].ToString()));
            Assert.Equal("首批", rows.Rows[0]["note"]);
            Assert.Equal(25m, Convert.ToDecimal(rows.Rows[0]["InvoiceDecQuantity"]));
            Assert.Equal(11m, Convert.ToDecimal(rows.Rows[1]["InvoiceDecQuantity"]));

            ImportViewModel refused = RunExportImport(Template(new[] { "出口发票" }, headers, new[] { "CK003", "", "120", "", "", "120" }));
            Assert.True(refused.IsOpenFlyImportDataErrow);
            Assert.Contains("内销金额", refused.ImportDataErrowString);
            Assert.Equal(2, Convert.ToInt32(local.Db.ExecuteScalar("select count(*) from outwardinvoice")));
        }

        /// <summary>A row with no 报检金额 takes it from 底帐编码 (InvoiceAmount) times 报检总金额比例 / 100, and its 报关数量 is computed from
        /// that amount.</summary>
        [Fact]
        public void AnExportInvoiceRowWithoutInspectedAmountTakesItFromTheRatio()
        {
            string[] headers = { "发票号码", "备注", "报检金额", "报检总金额比例", "底帐编码", "内销金额" };
            ImportViewModel import = RunExportImport(Template(new[] { "出口发票" }, headers, new[] { "CK004", "", "", "25", "120", "120" }));

            Assert.True(import.IsOpenFlyImportDataResult, import.ImportDataErrowString);
            Assert.Equal(25m, Convert.ToDecimal(local.Db.ExecuteScalar("select InvoiceDecQuantity from outwardinvoice where zyfp_no = 'CK004'")));
        }

        private static ImportViewModel RunExportImport(string file)
        {
            var import = new ImportViewModel();
            import._importPassColumns.AddRange(new[] { "Selected", "AddTime", "UpdateTime" });
            import._theCurrentEntityType = TheCurrentEntityType.出口发票;
            import.InitImportColumns();
            import._importPassColumns.AddRange(new[] { "AcceptanceRresult", "AcceptanceTime", "CheckOrder", "Remark", "", "ReasonForReturnOrder", "DeclarationTime", "CountOfSellingUnit", "CiqCode", "CiqRecordDesNo" });
            import.tabName = InvoiceViewModel.instance.OutwardInvoiceViewModels.tabName;
            import.BrowseDataImportPathText = file;
            typeof(ImportViewModel).GetMethod("fp_read_cl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, null);
            return import;
        }

        /// <summary>A second import in the same dialog shows its own count, not the first one's.</summary>
        [Fact]
        public void ASecondImportInTheSameDialogShowsItsOwnCount()
        {
            ImportViewModel import = RunImport(Template(Headers,
                new[] { "XF001", "2024-03-05", "2203000000", "1000.50", "130.07", "91330000A", "91330000B", "10", "箱", "100.05", "" },
                new[] { "XF002", "2024-03-06", "2204000000", "200", "26", "91330000A", "91330000C", "2", "瓶", "100", "" }));
            Assert.StartsWith("共导入 2 条数据", import.ImportDataRows);

            import.BrowseDataImportPathText = Template(Headers,
                new[] { "XF003", "2024-03-07", "2203000000", "50", "6.5", "91330000A", "91330000B", "1", "箱", "50", "" });
            typeof(ImportViewModel).GetMethod("fp_read_cl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(import, null);

            Assert.True(import.IsOpenFlyImportDataResult, import.ImportDataErrowString);
            Assert.StartsWith("共导入 1 条数据", import.ImportDataRows);
        }

        /// <summary>A template missing a required header, or holding a value its column refuses, writes nothing and says why.</summary>
        [Fact]
        public void ATemplateMissingAHeaderOrWithABadValueImportsNothing()
        {
            string[] withoutUnit = Headers.Where(h => h != "单位").ToArray();
            ImportViewModel missing = RunImport(Template(withoutUnit,
                new[] { "XF001", "2024-03-05", "2203000000", "1000.50", "130.07", "91330000A", "91330000B", "10", "100.05", "首批" }));
            Assert.True(missing.IsOpenFlyImportDataErrow);
            Assert.Contains("单位", missing.ImportDataErrowString);

            ImportViewModel badDate = RunImport(Template(Headers,
                new[] { "XF003", "2024", "2203000000", "1", "0.13", "91330000A", "91330000B", "1", "箱", "1", "" }));
            Assert.True(badDate.IsOpenFlyImportDataErrow);
            Assert.Contains("开票日期", badDate.ImportDataErrowString);

            Assert.Equal(0, Convert.ToInt32(local.Db.ExecuteScalar("select count(*) from consumptiontaxinvoice")));
        }

        /// <summary>The VAT dialog's workbook import (WPF_InvoiceImport's InvoiceImportViewModel, as the hub's BatchImportData sets it up
        /// for electronic declaration; .ImportOperation DataImportFromExcel, .DataImport DataImport by the settings vat_fp) takes dates as a sheet holds
        /// them: with slashes and a one-digit month and day, or as Excel's day number.</summary>
        [Fact]
        public void InvoiceDatesWithSlashesOrAsExcelDayNumbersAreImported()
        {
            string file = Template(
                new[] { "发票号码", "发票代码", "开票日期", "销售方名称", "不含税金额", "合计税额" },
                new[] { "00000001", "3300", "2024/3/6", "甲公司", "100.00", "13.00" },
                new[] { "00000002", "3300", "45358", "乙公司", "200.00", "26.00" });

            // made without its constructor (its CheckStatus setter calls Dispatcher.Invoke(Delegate, object[]), which Mono
            // lacks), with the fields the import reads set as the constructor and the hub set them
            var import = (InvoiceImportViewModel)FormatterServices.GetUninitializedObject(typeof(InvoiceImportViewModel));
            var fields = new Dictionary<string, object> { { "_invoiceDataLogic", new InvoiceDataLogic() }, { "_invoiceBizLogic", new InvoiceBizLogic() },
                { "stringBuilder", new StringBuilder() }, { "_duplicateCheckNumbers", new List<string>() }, { "_importDataErrowString", "" } };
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
