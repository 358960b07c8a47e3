using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using ETRIMP.Tests;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The read-ins the main window's 读入 opens (WPF_ReadIn; its 导入 is DataImportCommand) on a temporary local
    /// database, with the columns of ConfigFile/SbStandard.xml as the program ships it beside itself.
    /// </summary>
    public class ReadInTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ReadInTests()
        {
            local = new LocalDatabase("bgdreadin-key");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private static void WaitForResult(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>The regular tab's read-in (ReadInViewModel): the chosen file reaches the import, which reports an unreadable one.</summary>
        [Fact]
        public void TheImportReadsTheChosenFileAndReportsAnUnreadableOne()
        {
            string file = Path.Combine(local.Dir, "报关单.xls");
            File.WriteAllText(file, "not a workbook");
            ReadInViewModel vm = new ReadInViewModel();
            vm.SelectTag = "以下是常规报关单";
            vm.FilePath = file;

            vm.DataImportCommand.Execute(null);
            WaitForResult(() => vm.ImportErrowVisibility == Visibility.Visible);

            Assert.Equal(Visibility.Visible, vm.ImportErrowVisibility);
            Assert.False(string.IsNullOrEmpty(vm.ErrowText));
            Assert.False(vm.FlyImportResultIsOpen);
        }

        /// <summary>
        /// The import declarations' read-in (JkReadInViewModel): the sheet's columns are found by the shipped 导入报关申报单
        /// settings, its rows are checked against pub_customsdeclare_head (order number upper-cased, warehouse code padded
        /// to two digits) and each row is saved in the table in place of the head stored under its keys; a row whose
        /// booking number and warehouse code stand nowhere is refused with its row number.
        /// </summary>
        [Fact]
        public void TheImportDeclarationsReadInTakesTheSheetsRowsToTheHeadTable()
        {
            local.CreateTables("TelriRix.sql");
            local.Db.ExecuteSql("insert into pub_customsdeclare_head values ('SO1', 'BK1', '05'), ('SO2', 'BK2', '07')");
            string file = WriteSheet("读入.xls", new[] { "so1", "BK1", "5" });
            JkReadInViewModel vm = new JkReadInViewModel { FilePath = file };

            vm.DataImportCommand.Execute(null);
            WaitForResult(() => vm.FlyImportResultIsOpen || vm.ImportErrowVisibility == Visibility.Visible);

            Assert.True(vm.FlyImportResultIsOpen, vm.ErrowText);
            Assert.Equal("成功导入数据 1 行", vm.ImportDataRowsMsg);
            DataTable heads = local.Db.QueryData("select 订单编号 || '/' || 订仓号 || '/' || 仓库代码 from pub_customsdeclare_head order by 订单编号").Tables[0];
            Assert.Equal(new[] { "SO1/BK1/05", "SO2/BK2/07" }, heads.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());

            vm.FilePath = WriteSheet("读入2.xls", new[] { "SO2", "BK9", "07" });
            vm.DataImportCommand.Execute(null);
            WaitForResult(() => vm.ImportErrowVisibility == Visibility.Visible);

            Assert.Contains("第2行订仓号和仓库代码不存在", vm.ErrowText);
            Assert.Equal(2, local.Db.QueryData("select * from pub_customsdeclare_head").Tables[0].Rows.Count);
        }

        private string WriteSheet(string name, string[] row)
        {
            IWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("sheet1");
            string[] header = { "订单编号", "订仓号", "仓库代码" };
            IRow head = sheet.CreateRow(0);
            IRow data = sheet.CreateRow(1);
            for (int i = 0; i < header.Length; i++)
            {
                head.CreateCell(i).SetCellValue(header[i]);
                data.CreateCell(i).SetCellValue(row[i]);
            }
            string file = Path.Combine(local.Dir, name);
            using (FileStream stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return file;
        }
    }
}
