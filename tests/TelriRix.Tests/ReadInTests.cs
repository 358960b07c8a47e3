using System;
using System.IO;
using System.Threading;
using System.Windows;
using ETRIMP.Tests;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The read-in of the regular-declaration tab (the main window's 读入 opens WPF_ReadIn with ReadInViewModel; its
    /// 导入 is DataImportCommand) on a temporary local database: the chosen file reaches the import, which reads
    /// the workbook in the background and shows what went wrong in the window's error text. The import's declaration
    /// columns come from ConfigFile/SbStandard.xml beside the program, written here with one of them.
    /// </summary>
    public class ReadInTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ReadInTests()
        {
            local = new LocalDatabase("bgdreadin-key");
            DownloadTemplateTests.WriteColumnFile();
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheImportReadsTheChosenFileAndReportsAnUnreadableOne()
        {
            string file = Path.Combine(local.Dir, "报关单.xls");
            File.WriteAllText(file, "not a workbook");
            ReadInViewModel vm = new ReadInViewModel();
            vm.SelectTag = "以下是常规报关单";
            vm.FilePath = file;

            vm.DataImportCommand.Execute(null);
            for (int i = 0; i < 100 && vm.ImportErrowVisibility != Visibility.Visible; i++)
            {
                Thread.Sleep(100);
            }

            Assert.Equal(Visibility.Visible, vm.ImportErrowVisibility);
            Assert.False(string.IsNullOrEmpty(vm.ErrowText));
            Assert.False(vm.FlyImportResultIsOpen);
        }
    }
}
