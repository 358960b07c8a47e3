using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ElraDor.ViewModel;
using NPOI.HSSF.UserModel;
using Xunit;

namespace ElraDor.Tests
{
    public class TemplateDownloadTests
    {
        // 035's DownloadTemplateViewModel.DownloadTemplate() and LoadedEvent, on the template base
        // itself: the builder names the table and its columns, StartExportFile writes the sheet
        // through the template module with the shipped Export\ExportXmlConfig.xml (copied beside
        // the test assembly).
        [Fact]
        public void ReconciliationTemplate_IsWrittenWithTheXmlColumnAndTheAttachedOnes()
        {
            // The reader builds BaseDirectory + @"Export\ExportXmlConfig.xml"; the test host's BaseDirectory has no
            // trailing separator (a program's has), so the shipped copy is put where the reader looks.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
            {
                Directory.CreateDirectory(bin + "Export");
                File.Copy(Path.Combine(bin, "Export", "ExportXmlConfig.xml"), Path.Combine(bin + "Export", "ExportXmlConfig.xml"), true);
            }
            string dir = Path.Combine(Path.GetTempPath(), "ElraDorTemplate" + Guid.NewGuid().ToString("N")) + "/";
            var vm = new DownloadTemplateViewModelBase();
            vm.AppName = "对账文件";
            var source = new DataTable();
            source.Columns.Add("单号");
            source.Columns.Add("收款人");
            source.Columns.Add("金额");
            source.Rows.Add("5300001", "张三", "12.5");
            vm.CreateBuilder("单号", "Res")
                .AttachProperty("收款人", "收款人名称")
                .AttachProperty("金额", "预算金额")
                .InitData(source, new[] { "单号", "收款人", "金额" });
            vm.SheetName = vm.TableCollections.First();
            vm.ExportDriectoryText = dir;

            vm.StartExportFile(null);

            // The export runs on a worker task; its continuation needs WPF, so the file is awaited. It is
            // opened only once it has bytes: the export has opened it by then, so the test's read never
            // meets the export's create (under Mono that meeting makes the export fail).
            HSSFWorkbook workbook = null;
            var watch = Stopwatch.StartNew();
            while (workbook == null && watch.ElapsedMilliseconds < 60000)
            {
                try
                {
                    if (File.Exists(dir + "Res.xls") && new FileInfo(dir + "Res.xls").Length > 0)
                        using (var stream = File.OpenRead(dir + "Res.xls")) workbook = new HSSFWorkbook(stream);
                }
                catch (Exception) { }
                if (workbook == null) Thread.Sleep(100);
            }
            Assert.NotNull(workbook);
            var sheet = workbook.GetSheet("Res");
            Assert.Equal(new[] { "单号", "收款人名称", "预算金额" }, sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
            Assert.Equal(new[] { "5300001", "张三", "12.5" }, sheet.GetRow(1).Cells.Select(c => c.StringCellValue));
        }
    }
}
