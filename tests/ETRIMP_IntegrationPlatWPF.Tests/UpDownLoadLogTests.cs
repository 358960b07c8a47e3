using System;
using System.IO;
using System.Linq;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The risk-control attachment upload/download log page: the uploads and downloads write their
    /// day logs (OperationLog.WriteLog, as RCAddUpdBaseViewModel and RCBaseViewModel do); the page
    /// lists the days newest first and opens with the entries of the newest day; choosing a day shows its entries.
    /// </summary>
    public class UpDownLoadLogTests
    {
        [Fact]
        public void Log_page_opens_on_the_newest_day_with_its_entries()
        {
            string folder = System.Configuration.ConfigurationManager.AppSettings["FJ_LOG_PATH"];
            // The day logs of an earlier run go; the folder stays (the log's "FilePath\" subfolder
            // is a name Mono's path mapping cannot delete).
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                    File.Delete(file);
            OperationLog.dateList.Clear();

            OperationLog.WriteLog("contract.pdf", "上传成功", new DateTime(2024, 3, 4, 9, 0, 0));
            OperationLog.WriteLog("invoice.pdf", "上传失败", new DateTime(2024, 3, 5, 10, 0, 0));
            OperationLog.WriteLog("bill.pdf", "下载附件成功", new DateTime(2024, 3, 5, 11, 0, 0));

            UpDownLoadLogViewModel vm = new UpDownLoadLogViewModel();

            Assert.Equal(new[] { "20240305", "20240304" }, vm.DateList.ToArray());
            Assert.Equal(2, vm.FjLogCollection.Count);
            Assert.Contains(vm.FjLogCollection, e => e.filename == "bill.pdf" && e.status == "下载附件成功");
            Assert.Contains(vm.FjLogCollection, e => e.filename == "invoice.pdf" && e.status == "上传失败");

            // choosing the other day in the page's date list shows that day's entries
            vm.SelectionChangedCommand.Execute("20240304");
            Assert.Equal("contract.pdf", vm.FjLogCollection.Single().filename);
        }
    }
}
