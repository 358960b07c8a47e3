/*
 * Tests the risk-control import end to end. NPOI writes an .xls into the local database's folder.
 * The view model is set to the "ghs" import type and pointed at that file. Its private DoWork
 * handler is then run directly. The ghs table is queried to check which rows landed and with what
 * values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using Entities;
using EvmeBex;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The risk-control import window's job (RCDataImportViewModel's worker): the page hands its
    /// entity name, the user's Excel sheet is read and each row goes into that table; headers are
    /// matched to the table's columns (the template's '*' marks dropped), blank rows skipped.
    /// </summary>
    [Collection("platform files")]
    public class RCDataImportTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string dir;

        public RCDataImportTests()
        {
            // Each test instance gets its own local database; the workbook is written into that
            // database's folder.
            local = new LocalDatabase("jt034-rcimport");
            dir = local.Dir;
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Excel_rows_are_imported_into_the_page_table()
        {
            DataOperate db = new DataOperate();
            // Invoice.sql creates the ghs table that the import fills.
            local.CreateTables("Invoice.sql");
            string path = Path.Combine(dir, "ghs.xls");
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            // The header "*nsrdj_no" must still reach column nsrdj_no once the star is dropped,
            // and "备注" has no column that is checked. The all-blank third row must be skipped.
            // "O'Brien Co" has a single quote that must arrive unchanged.
            string[][] cells =
            {
                new[] { "ghs_id", "*nsrdj_no", "nsrmc", "备注" },
                new[] { "G1", "N1", "O'Brien Co", "x" },
                new[] { "", "", "", "" },
                new[] { "G2", "N2", "Other", "" },
            };
            for (int r = 0; r < cells.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < cells[r].Length; c++) row.CreateCell(c).SetCellValue(cells[r][c]);
            }
            // Disposing the stream closes the file before the view model opens it.
            using (FileStream fs = File.Create(path)) book.Write(fs);

            RCDataImportViewModel vm = new RCDataImportViewModel();
            vm.SelectImportType("ghs");
            vm.FilePath = path;
            // The handler runs synchronously by reflection with a null sender and empty
            // DoWorkEventArgs, with no BackgroundWorker involved.
            typeof(RCDataImportViewModel).GetMethod("dataimport_DoWork", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new object[] { null, new DoWorkEventArgs(null) });

            DataTable ghs = db.SqlQuery("select ghs_id, nsrdj_no, nsrmc from ghs order by ghs_id", new string[0]).Tables[0];
            // Two rows, not three: the blank row added nothing.
            Assert.Equal(2, ghs.Rows.Count);
            Assert.Equal("N1", ghs.Rows[0]["nsrdj_no"]);
            Assert.Equal("O'Brien Co", ghs.Rows[0]["nsrmc"]);
            Assert.Equal("G2", ghs.Rows[1]["ghs_id"]);
        }
    }
}
