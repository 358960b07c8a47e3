/*
 * Tests the export-detail view model's generic DataImport. Each test builds a one-column sheet in
 * memory and passes it with a column map keyed by the entity property name. It then checks the
 * returned table and the shared error list. The tests expect a header equal to the column's Remark
 * to fill TotalAmount. A header that matches no Remark makes the call return null.
 */
using System.Collections.Generic;
using System.Data;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using Entities.InvoiceEntities;
using WelveLio;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The export-detail window's sheet import (WinExportDetialViewModel.DataImport DataImport, which
    /// DataImports runs for the chosen sheet): an amount column keeps its numbers, and an import with a missing
    /// header does not make the next, well-formed import fail.
    /// </summary>
    [Collection("platform files")]
    public class ExportDetailImportTests
    {
        /// <summary>
        /// A new dictionary is built on every call, so nothing one import does to the map can carry
        /// into another test; TotalAmount is described as a numeric column whose Remark is the
        /// expected sheet header.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> Columns()
        {
            return new Dictionary<string, Dictionary<string, string>>
            {
                { "TotalAmount", new Dictionary<string, string> { { "Necessary", "no" }, { "IsUpdateColumn", "no" }, { "Remark", "发票金额" },
                    { "DataType", "数值" }, { "MaxLength", "18,2" }, { "Length", "-1" }, { "DataFormat", "" } } }
            };
        }

        /// <summary>
        /// The sheet is one string-typed column named by header with one row per cell, wrapped in a
        /// DataSet because DataImport takes a DataSet.
        /// </summary>
        private static DataSet Sheet(string header, params string[] cells)
        {
            DataTable table = new DataTable("Sheet1");
            table.Columns.Add(header, typeof(string));
            foreach (string cell in cells) table.Rows.Add(cell);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        [Fact]
        public void An_amount_column_keeps_its_numbers()
        {
            WinExportDetialViewModel vm = new WinExportDetialViewModel { FilePath = "明细.xls" };
            IList<ExcelImportErrorInfo> errors = new List<ExcelImportErrorInfo>();

            // The cells arrive as text, so the assertions below check conversion too: "1234.50"
            // must come back as the decimal 1234.50m and "20" as 20m.
            DataTable rows = vm.DataImport<OutwardInvoice>(Sheet("发票金额", "1234.50", "20"), Columns(), ref errors);

            Assert.Empty(errors);
            Assert.Equal(1234.50m, rows.Rows[0]["TotalAmount"]);
            Assert.Equal(20m, rows.Rows[1]["TotalAmount"]);
        }

        [Fact]
        public void A_sheet_with_a_missing_header_does_not_spoil_the_next_import()
        {
            WinExportDetialViewModel vm = new WinExportDetialViewModel { FilePath = "明细.xls" };
            IList<ExcelImportErrorInfo> errors = new List<ExcelImportErrorInfo>();

            // The same view model and the same errors list are reused for the second call, so any
            // state left behind by the failed import would show up there.
            Assert.Null(vm.DataImport<OutwardInvoice>(Sheet("金额", "1"), Columns(), ref errors));
            DataTable rows = vm.DataImport<OutwardInvoice>(Sheet("发票金额", "1"), Columns(), ref errors);

            Assert.NotNull(rows);
            Assert.Equal(1m, rows.Rows[0]["TotalAmount"]);
        }
    }
}
