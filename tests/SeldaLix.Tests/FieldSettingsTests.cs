using System;
using System.IO;
using SeldaLix;
using Xunit;

namespace SeldaLix.Tests
{
    // The invoice customer dialog (012 MotifyOrAddCustomerInfoViewModel) loads its field settings from the shipped
    // XmlFile\EntityField.xml; its save keeps only fields whose isNull is "yes".
    [Collection("local database")]
    public class FieldSettingsTests
    {
        [Fact]
        public void CustomerDialogGetsASavableSettingPerField()
        {
            // The reader builds BaseDirectory + "XmlFile\\EntityField.xml"; the test host's BaseDirectory has no
            // trailing separator (a program's has), so the shipped copy is put where the reader looks, and removed after.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string settings = null;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                settings = dir + "XmlFile";
                Directory.CreateDirectory(settings);
                File.Copy(Path.Combine(dir, "XmlFile", "EntityField.xml"), Path.Combine(settings, "EntityField.xml"), true);
            }
            try
            {
                var fields = new InvoiceBizLogic().LoadEntitiesDictionary("fkdw_fp", "Default");

                Assert.NotNull(fields);
                Assert.Equal("yes", fields["address"]["isNull"]);
                Assert.Equal("address", fields["address"]["Default"]);
                Assert.Empty(new InvoiceBizLogic().LoadEntitiesDictionary("dkfp_info", "name"));
            }
            finally
            {
                if (settings != null) Directory.Delete(settings, true);
            }
        }
    }
}
