using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using ElraDor.ViewModel;
using ETRIMP_Common;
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

                vm.GeneralSettingsModel.BackupSetting.BackupPath = Path.GetTempPath();
                vm.GeneralSettingsModel.EmailOptionSwitch = true;
                vm.GeneralSettingsModel.ImsIPAddress = "127.0.0.1";
                vm.SaveParameterCommand.Execute(null);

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
    }
}
