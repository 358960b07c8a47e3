/*
 * Tests the configuration-driven Excel export. A fresh temp folder receives ExportXmlConfig.xml,
 * and XmlManager.GetEntityProperty reads its Customs properties under the "Head" key. The test
 * builds a DataTable named by each DisplayName with the 数据源 text as its caption.
 * ExportModule.ExportFile writes the .xls, and NPOI reads it back to check headers, data and
 * header font colour.
 */
using System;
using System.Data;
using System.IO;
using ElraDor.ViewModel;
using NPOI.HSSF.UserModel;
using Xunit;

namespace ElraDor.Tests
{
    public class ExportTests
    {
        // The export configuration is read from <dir> + @"Export\ExportXmlConfig.xml" (opened as a
        // URI, so the backslash names the Export folder here too).
        private const string Config =
            "<Root><App>" +
            "<Customs DCPCType=\"Head\">" +
            "<Property DisplayName=\"bgd_no\" IsNull=\"NO\" 新增=\"TRUE\"><数据源>报关单号</数据源></Property>" +
            "<Property DisplayName=\"remark\" IsNull=\"NO\" 新增=\"TRUE\"><数据源>备注</数据源></Property>" +
            "</Customs>" +
            "</App></Root>";

        [Fact]
        public void ColumnsConfiguredInXml_AreWrittenAsExcelHeaders_MustOnesInRed()
        {
            // The folder path ends with a separator because the paths below are joined by plain
            // concatenation (dir + "Export", dir + "out").
            string dir = Path.Combine(Path.GetTempPath(), "ElraDorExport" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(dir + "Export");
            File.WriteAllText(Path.Combine(dir, "Export", "ExportXmlConfig.xml"), Config);

            // "Head" is the Customs element's DCPCType value, and the keys come back in the order
            // the Property elements appear.
            var columns = ExportViewModelBase.XmlManager.GetEntityProperty(dir, "App")["Head"];
            Assert.Equal(new[] { "bgd_no", "remark" }, columns.Keys);

            var dt = new DataTable("Customs");
            foreach (var column in columns.Values)
                dt.Columns.Add(new DataColumn(column["DisplayName"]) { Caption = column["数据源"] });
            dt.Rows.Add("5300001", "ok");

            // A column marked as must is written with a red header.
            var settings = new ExportSettings { MustProperties = { "bgd_no" } };
            // The target name "out" has no extension; the returned path must end in .xls.
            string file = new ExportModule().ExportFile(dir + "out", "Customs", dt, columns, settings);

            Assert.EndsWith(".xls", file);
            using (var stream = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(stream).GetSheet("Customs");
                var header = sheet.GetRow(0);
                Assert.Equal("报关单号", header.GetCell(0).StringCellValue);
                Assert.Equal("备注", header.GetCell(1).StringCellValue);
                Assert.Equal("5300001", sheet.GetRow(1).GetCell(0).StringCellValue);
                var workbook = sheet.Workbook;
                // The colours are compared as HSSF palette indexes from each header cell's font.
                Assert.Equal(NPOI.HSSF.Util.HSSFColor.Red.Index, header.GetCell(0).CellStyle.GetFont(workbook).Color);
                Assert.NotEqual(NPOI.HSSF.Util.HSSFColor.Red.Index, header.GetCell(1).CellStyle.GetFont(workbook).Color);
            }
        }
    }
}
