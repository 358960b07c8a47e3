using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using ElraDor.Model;
using ElraDor.ViewModel;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.Tests;
using ETRIMP.Tests;
using Xunit;

namespace ElraDor.Tests
{
    [Collection("option files")]
    public class OptionViewModelSaveTests
    {
        [Fact]
        public void SaveParameterCommand_WritesTheChangedOptionToTheOptionFile()
        {
            string path = GlobalSystemParam.OptionXmlFileName;
            // A copy of the option file the programs ship, where the program keeps it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShippedOption.xml"), path, true);
            try
            {
                OptionViewModel vm = OpenOptions();
                vm.GeneralSettingsModel.BackupSetting.BackupPath = Path.GetTempPath();
                vm.GeneralSettingsModel.EmailOptionSwitch = true;
                vm.GeneralSettingsModel.ImsIPAddress = "127.0.0.1";
                // no local database here: its options are not stored, the user is told so and the option file is saved
                Assert.Equal(new[] { "保存配置信息失败" }, MessageBoxes.ShownDuring(() => vm.SaveParameterCommand.Execute(null)));

                var doc = new XmlDocument();
                doc.Load(path);
                Assert.Equal("True", doc.SelectSingleNode("/ETRIMP/emailOption/switch").InnerText);
                Assert.Equal("False", doc.SelectSingleNode("/ETRIMP/emailOption/tls").InnerText);
                Assert.Equal("127.0.0.1", doc.SelectSingleNode("/ETRIMP/generalSettings/imsIPAddress").InnerText);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExchangeRatePage_ListsTheShippedCurrencies_AndItsSaveKeepsTheListItsBoxesAnd032ReadBack()
        {
            string path = GlobalSystemParam.OptionXmlFileName;
            string rates = CommonFunctions.FilePathMapping(CommonBase.dgOptionFile);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShippedOption.xml"), path, true);
            // the currency list the programs ship, where the readers look for it
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShippedDgOption.xml"), rates, true);
            try
            {
                var shipped = new OptionXmlCommon().GetAllCurrencyList();
                Assert.Equal(27, shipped.Count);
                Assert.Contains("USD,美国元,人民币,美元", shipped);

                OptionViewModel vm = OpenOptions();

                // one box per listed currency, named by its code, none ticked
                Assert.Equal(shipped.Select(s => s.Split(',')[0]), vm.RateModel.RateCheckBoxs.Select(b => b.Name));
                Assert.Equal("USD,美国元", vm.RateModel.RateCheckBoxs.Single(b => b.Name == "USD").Content);
                Assert.All(vm.RateModel.RateCheckBoxs, b => Assert.False(b.IsChecked));
                vm.GeneralSettingsModel.BackupSetting.BackupPath = Path.GetTempPath(); // the save asks for one
                MessageBoxes.ShownDuring(() => vm.SaveParameterCommand.Execute(null)); // no local database here: the box telling so is closed

                // the list the boxes are read back from (SetRateBoxsItem) is written back whole, its third field still
                // the counter currency 032's rate screen lists its currencies by
                Assert.Equal(shipped, new OptionXmlCommon().GetAllCurrencyList());
                Assert.Equal(shipped.Select(s => s.Split(',')[0]), OpenOptions().RateModel.RateCheckBoxs.Select(b => b.Name));
            }
            finally
            {
                File.Delete(path);
                File.Delete(rates);
            }
        }

        [Fact]
        public void SaveParameterCommand_WritesTheDatabaseOptionsIntoTheShippedTables()
        {
            string path = GlobalSystemParam.OptionXmlFileName;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShippedOption.xml"), path, true);
            // a local database made from ElraDor's schema file, as the platform's registration makes it
            using (var local = new LocalDatabase("elrador-options"))
            {
                try
                {
                    local.CreateTables("ElraDor.sql");
                    OptionViewModel vm = OpenOptions();
                    vm.GeneralSettingsModel.BackupSetting.BackupPath = Path.GetTempPath();
                    vm.GeneralSettingsModel.UserCode = "U01";
                    vm.GeneralSettingsModel.IsInnerDeclare = true;
                    vm.CustomsModel.IsUseCustomsData = true;
                    vm.SaveParameterCommand.Execute(null);

                    // SaveOptionInfo's UPDATEs (no WHERE) fill the tables' one row
                    DataRow option = local.Db.SqlQuery("select UserCode, UseCustomsData, CustomsDataMode from BaseData_SetOption", new string[0]).Tables[0].Rows[0];
                    Assert.Equal("U01", option["UserCode"]);
                    Assert.Equal(1L, option["UseCustomsData"]);
                    Assert.Equal("A", option["CustomsDataMode"]);
                    Assert.Equal(1L, local.Db.SqlQuery("select AutoOnlineDeclare from BaseData_SetAppInfo", new string[0]).Tables[0].Rows[0][0]);
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// The options window's view model, made as the window makes it.
        /// </summary>
        private static OptionViewModel OpenOptions()
        {
            // The constructor runs as the options window runs it: commands, then the settings read from the
            // option file. Its last step, the screen's load (InitOption, async void), calls WPF's
            // Dispatcher.Invoke(Action), which Mono's WindowsBase lacks; so the constructor runs on an object kept
            // here and stops there, outside xunit's context (which would wait for that load to end).
            var vm = (OptionViewModel)FormatterServices.GetUninitializedObject(typeof(OptionViewModel));
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                try
                {
                    typeof(OptionViewModel).GetConstructor(Type.EmptyTypes).Invoke(vm, null);
                }
                catch (TargetInvocationException)
                {
                    // Mono: the screen's load stops at Dispatcher.Invoke(Action); what the save needs is set by then
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            return vm;
        }
    }
}
