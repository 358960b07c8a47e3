using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Entities;
using ETRIMP_BusinessLogic;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // The department-code dialog (009 AddOrModityDepartCodeViewModel) loads its field settings from the shipped
    // Entities.Column.xml; its save (AddUpdBaseVM.GetDataDic) keeps only fields whose isNull is "yes", and its
    // check reads typeMame/allowZero/cName.
    public class EntitiesColumnSettingsTests
    {
        public EntitiesColumnSettingsTests()
        {
            // The reader builds BaseDirectory + "Entities.Column.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy beside the test is put where the reader looks.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
                File.Copy(Path.Combine(dir, "Entities.Column.xml"), dir + "Entities.Column.xml", true);
        }

        [Fact]
        public void DepartmentCodeDialogGetsASavableSettingForEveryField()
        {
            var fields = new PlatformProcessing().LoadEntitiesDictionary("dpcode_info", "TableName", "EntityName");

            Assert.NotNull(fields);
            var names = typeof(dpcode_info).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(p => p.Name);
            Assert.Equal(names.OrderBy(n => n), fields.Keys.OrderBy(n => n));
            // every field is saved but the key, which the dialog's Submit adds itself
            Assert.All(fields.Where(f => f.Key != "dpcode_ID").Select(f => f.Value), f => Assert.Equal("yes", f["isNull"]));
            Assert.Equal("no", fields["dpcode_ID"]["isNull"]);
            Assert.Equal("String", fields["dpcode"]["typeMame"]);
            Assert.Equal("dpname", fields["dpname"]["TableName"]);
        }

        [Fact]
        public void EachDialogReadsOnlyTheEntitiesUnderItsOwnRoot()
        {
            Assert.Empty(new PlatformProcessing().LoadEntitiesDictionary("dpcode_info", "TableName", "用户添加或修改"));

            // The server's user dialog (005 Server/ModifyOrAddUserViewModel): root importencrease, language parseControl.
            var user = new PlatformProcessing().LoadEntitiesDictionary("user_info", "parseControl", "importencrease");
            Assert.Equal("DateTime", user["birthday"]["typeMame"]);
            Assert.Equal("birthday", user["birthday"]["parseControl"]);
            Assert.False(user["birthday"].ContainsKey("user_info"));
        }
    }
}
