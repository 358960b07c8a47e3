using System;
using System.IO;
using SeldaLix;
using Xunit;

namespace SeldaLix.Tests
{
    // The invoice customer dialog (012 MotifyOrAddCustomerInfoViewModel) loads its field settings from the shipped
    // XmlFile\EntityField.xml; its save keeps only fields whose isNull is "yes".
    public class FieldSettingsTests
    {
        [Fact]
        public void CustomerDialogGetsASavableSettingPerField()
        {
            // The reader builds BaseDirectory + "XmlFile\\EntityField.xml"; the test host's BaseDirectory has no
            // trailing separator (a program's has), so the shipped copy is put where the reader looks.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                Directory.CreateDirectory(dir + "XmlFile");
                File.Copy(Path.Combine(dir, "XmlFile", "EntityField.xml"), Path.Combine(dir + "XmlFile", "EntityField.xml"), true);
            }

            var fields = new InvoiceBizLogic().LoadEntitiesDictionary("fkdw_fp", "Default");

            Assert.NotNull(fields);
            Assert.Equal("yes", fields["address"]["isNull"]);
            Assert.Equal("address", fields["address"]["Default"]);
            Assert.Empty(new InvoiceBizLogic().LoadEntitiesDictionary("dkfp_info", "name"));
        }
    }
}
