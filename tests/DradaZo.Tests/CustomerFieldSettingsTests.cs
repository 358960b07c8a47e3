using System;
using System.IO;
using DradaZo;
using Xunit;

namespace DradaZo.Tests
{
    // The customer dialog (017 ModifyOrAddCustomerViewModel) loads its field settings from the shipped PluginConfig.xml;
    // its save keeps only fields whose isNull is "yes", its decimal zero check skips fields whose allowZero is "yes".
    public class CustomerFieldSettingsTests
    {
        [Fact]
        public void CustomerDialogGetsASavableSettingPerField()
        {
            // The reader builds BaseDirectory + "PluginConfig.xml"; the test host's BaseDirectory has no trailing separator.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
                File.Copy(Path.Combine(dir, "PluginConfig.xml"), dir + "PluginConfig.xml", true);

            var fields = new PlatformDataLogic().LoadEntitiesDictionary("khda_info", "Integration");

            Assert.NotNull(fields);
            Assert.Equal("yes", fields["khda_ID"]["isNull"]);
            Assert.Equal("khda_ID", fields["khda_ID"]["Integration"]);
            Assert.Empty(new PlatformDataLogic().LoadEntitiesDictionary("user_info", "Integration"));
        }
    }
}
