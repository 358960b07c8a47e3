using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ETRIMP_Common;
using ETRIMP.Tests;
using GardeDex.ViewModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace GardeDex.Tests
{
    /// <summary>
    /// The server-management customer import (017 DataImportViewModel, as ServerManagerViewModel's import opens it:
    /// entity "ybnsr"): the file the window's 选择文件 chooses is read, its rows are checked against the import's field
    /// settings (PluginConfig.xml) and handed to the platform's batch add. The platform's interface key is a
    /// placeholder in the code, so here the platform client refuses the call and the import reports that.
    /// </summary>
    [Collection("GlobalSystemParam")]
    public class CustomerImportTests : IDisposable
    {
        private readonly LocalDatabase local;
        private readonly string file;
        private readonly string configCopy;
        private readonly string nsrdjNo = GlobalSystemParam.NsrdjNo;

        public CustomerImportTests()
        {
            local = new LocalDatabase("gardedex-import-test");
            // The import reads BaseDirectory + "PluginConfig.xml"; the test host's BaseDirectory has no trailing separator.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
                File.Copy(Path.Combine(bin, "PluginConfig.xml"), configCopy = bin + "PluginConfig.xml", true);
            GlobalSystemParam.NsrdjNo = "91310000123456789X";
            file = Path.Combine(local.Dir, "customers.xls");
        }

        public void Dispose()
        {
            if (configCopy != null)
                File.Delete(configCopy);
            GlobalSystemParam.NsrdjNo = nsrdjNo;
            local.Dispose();
        }

        private void WriteSheet(params string[][] rows)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("客户");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using (FileStream fs = File.Create(file))
                book.Write(fs);
        }

        /// <summary>Runs the window's 导入 on the chosen file and waits for its result.</summary>
        private string Import()
        {
            DataImportViewModel vm = new DataImportViewModel();
            vm.EntityName = "ybnsr";
            vm.FilePath = file;   // what 选择文件 (OpenFileCommand) sets
            vm.DataImportCommand.Execute(null);
            Stopwatch watch = Stopwatch.StartNew();
            while (string.IsNullOrEmpty(vm.ErrowText) && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(100);
            return vm.ErrowText;
        }

        private static readonly string[] Header = { "cpcode", "nsrdj_no", "lxr", "ssjyfw", "tssbbbz", "jyfw", "客户档案类型" };

        [Fact]
        public void ChosenFileIsCheckedAndHandedToThePlatform()
        {
            WriteSheet(Header, new[] { "7", "91310000123456789X", "某贸易公司", "91310000123456789X", "1", "", "纳税人" });

            // every row passed the checks; the batch add is refused by the platform client (no interface key here)
            Assert.Equal("新增错误:远程访问失败！请检查端口是否关闭或其他远程访问问题", Import().Trim());
        }

        [Fact]
        public void RowsFailingTheChecksAreReportedByRow()
        {
            WriteSheet(Header,
                new[] { "7", "913100001234", "某贸易公司", "", "1", "", "纳税人" },
                new[] { "8", "91310000123456789X", "另一公司", "", "1", "", "个体" });

            string errors = Import();
            Assert.Contains("[第2行]纳税人识别号为15或18位!", errors);
            Assert.Contains("上传表中客户编号重复!", errors);
            Assert.Contains("[第3行]客户档案类型存在,请检查上传文件!", errors);
            Assert.DoesNotContain("新增错误", errors);
        }
    }
}
