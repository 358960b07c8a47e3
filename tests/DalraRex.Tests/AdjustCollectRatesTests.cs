using System;
using DalraRex.Model;
using DalraRex.ViewModel;
using ETRIMP.Tests;
using Xunit;

namespace DalraRex.Tests
{
    /// <summary>
    /// The collected-data adjustment (016 AdjustCollectBgdDataViemModel, WPF_AdjustmentTwo): 确定 (ConfirmCommand) saves the
    /// month rates of the list into data_HL_code (.RatesAndCommands InsertHLData) and closes the window; a failed save keeps it open and says so.
    /// </summary>
    public class AdjustCollectRatesTests
    {
        [Fact]
        public void AFailedRateSaveOnConfirmIsTold()
        {
            // a database without the rate table (no shipped schema created): the save's statement fails
            using (new LocalDatabase("dalrarex-collect"))
            {
                AdjustCollectBgdDataViemModel vm = new AdjustCollectBgdDataViemModel();
                vm.ComboBoxCollections_HL.Add(new HLModelEntity { bicode = "502", biname = "美元", sb_ym = "202403", hl = 7.1m });
                object window = Activator.CreateInstance(Type.GetType("System.Windows.Window, PresentationFramework", true));

                vm.ConfirmCommand.Execute(window);

                Assert.Equal("保存汇率失败", vm.HlCheckErrowText);
            }
        }
    }
}
