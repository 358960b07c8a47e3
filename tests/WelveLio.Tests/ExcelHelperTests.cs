/*
 * Round-trips a DataTable through ExcelHelper. DataOutput writes the table to an .xls file in a
 * folder and returns the path. A second ExcelHelper, built on that path, reads the file back with
 * ExcelImport and takes the sheet's first row as column names. LenCompare checks the digit split
 * of a decimal against a length setting and returns an empty string when it fits.
 */
using System;
using System.Data;
using System.IO;
using WelveLio;
using Xunit;

namespace WelveLio.Tests
{
    public class ExcelHelperTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under the temp path, and xUnit makes one instance per
        /// test, so tests never share files. Dispose deletes the folder with its contents.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "WelveLioTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        private static DataTable Sample()
        {
            DataTable dt = new DataTable("Sheet1");
            dt.Columns.Add("bgd_no");
            dt.Columns.Add("sb_amt");
            dt.Rows.Add("530120240001", "1250.5");
            dt.Rows.Add("530120240002", "88");
            return dt;
        }

        [Fact]
        public void DataTableExportedThroughNpoiReadsBack()
        {
            // The constructor argument ends with the separator, so it names a folder, and the
            // returned path is the file written into it.
            string path = new ExcelHelper(dir + Path.DirectorySeparatorChar).DataOutput(Sample(), "Sheet1");

            Assert.EndsWith(".xls", path);
            DataTable back = new ExcelHelper(path).ExcelImport().Tables[0];
            Assert.Equal(new[] { "bgd_no", "sb_amt" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName });
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("530120240002", back.Rows[1]["bgd_no"].ToString());
            Assert.Equal("1250.5", back.Rows[0]["sb_amt"].ToString());
        }

        [Fact]
        public void ExportWithoutHeaderRowWritesOnlyData()
        {
            // The third argument, false, leaves out the column-name row, so only the two sample
            // rows are written.
            string path = new ExcelHelper(dir + Path.DirectorySeparatorChar).DataOutput(Sample(), "NoHead", false);

            DataTable back = new ExcelHelper(path).ExcelImport().Tables[0];
            // the first data row is read as the header
            Assert.Equal("530120240001", back.Columns[0].ColumnName);
            Assert.Single(back.Rows);
        }

        [Fact]
        public void DecimalSettingLimitsTheNumberOfDigits()
        {
            // an import's decimal column set "10,2": at most 7 integer digits and 2 fraction digits
            string[] setting = { "10", "2" };
            ExcelHelper helper = new ExcelHelper();

            // 1234567 (seven integer digits) fits, and 12345678 (eight) does not. The minus sign
            // in -1234567 is not counted as a digit. A third fraction digit, as in 1.125, fails.
            Assert.Equal("", helper.LenCompare(setting, "8.5".Split('.')));
            Assert.Equal("", helper.LenCompare(setting, "1234567.5".Split('.')));
            Assert.Equal("", helper.LenCompare(setting, "-1234567".Split('.')));
            Assert.NotEqual("", helper.LenCompare(setting, "12345678.5".Split('.')));
            Assert.NotEqual("", helper.LenCompare(setting, "1.125".Split('.')));
        }
    }
}
