using System;
using System.IO;
using DradaZo;
using ETRIMP_Common;
using Xunit;

namespace DradaZo.Tests
{
    // Dialog field settings shipped with DradaZo. The customer dialog (017 ModifyOrAddCustomerViewModel) loads its field settings from the shipped PluginConfig.xml;
    // its save keeps only fields whose isNull is "yes", its decimal zero check skips fields whose allowZero is "yes".
    public class FieldSettingsTests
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

        [Fact]
        public void ExportRefundDialogReadsTheSettingsOfItsEdition()
        {
            // The export-refund dialog (010 AddUpdCkshInfoViewModel) loads EntityProperty.xml under the edition that
            // 010's start sets from SYSTEM_SERVICE (_WM: 普通报关).
            var edition = GlobalSystemParam.CurrentSBVersionType;
            try
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.普通报关;
                var fields = new DetailCollectionBizLogic().LoadEntitiesDictionary("cksh_info", "cksh_info");
                Assert.NotNull(fields);
                Assert.Equal("yes", fields["sb_ym"]["isNull"]);
                Assert.Equal("sb_ym", fields["sb_ym"]["cksh_info"]);

                // the SC edition's receipt dialog (AddUpdSCCkshInfoViewModel) has its own cksh_info section: no batch (sb_pc)
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.报关;
                var scFields = new DetailCollectionBizLogic().LoadEntitiesDictionary("cksh_info", "cksh_info");
                Assert.False(scFields.ContainsKey("sb_pc"));
                Assert.Equal("yes", scFields["sh_yb_amt"]["isNull"]); // the receipt's amount, which that dialog saves
            }
            finally
            {
                GlobalSystemParam.CurrentSBVersionType = edition;
            }
        }

        [Fact]
        public void CompanyDialogEditModeFindsItsFieldSettings()
        {
            // The risk-control company dialog (034 RCAddCompanyViewModel) loads its field settings under FieldsInfoPath;
            // editing a record (SetModify) switches IsReadOnly on these keys, which must stand in the table.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                Directory.CreateDirectory(dir + "config");
                File.Copy(Path.Combine(dir, "config", "attributesforbiu.xml"), dir + "config\\attributesforbiu.xml", true);
            }

            var fields = new RiskControlBizLogic().LoadEntitiesDictionary("RiskControl/TempFieldInfoConfig/GeneralInformationOfEnterprisesFields.xml", "WM_GHS");

            Assert.NotNull(fields);
            foreach (var key in new[] { "qyjbxx_tyshxydm", "qyjbxx_nsrzg", "jskzhxx_khh", "jskzhxx_khyhlx", "jskzhxx_yhzhmc" })
                Assert.Equal("false", fields[key]["IsReadOnly"]);
            // The risk-control dialogs' whole field-definition table (read at their construction) still loads.
            Assert.NotNull(new RiskControlBizLogic().GetEntityProperty());
        }
    }
}
