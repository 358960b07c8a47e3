using System;
using System.IO;
using TalviFen;
using Xunit;

namespace TalviFen.Tests
{
    // The certificate dialogs of 029 (AddUpd*VM through CertificationCollectingBizLogic) load their field settings from
    // the shipped XMLInfo/EntityInfo.xml under the edition section (029 leaves it at ForeignTrade); the save keeps only
    // fields whose isNull is "yes". GetEntityProperty reads the first section of that edition, which holds the import's columns of its certificate types (029's data import).
    [Collection("LocalDatabase")]
    public class FieldSettingsTests
    {
        [Fact]
        public void ExportAgencyCertificateDialogGetsASavableSettingPerField()
        {
            // The readers build BaseDirectory + "XMLInfo/EntityInfo.xml"; the test host's BaseDirectory has no trailing
            // separator (a program's has), so the shipped copy is put where the readers look, and removed after.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string settings = null;
            if (!dir.EndsWith("/") && !dir.EndsWith("\\"))
            {
                settings = dir + "XMLInfo";
                Directory.CreateDirectory(settings);
                File.Copy(Path.Combine(dir, "XMLInfo", "EntityInfo.xml"), Path.Combine(settings, "EntityInfo.xml"), true);
            }
            try
            {
                // AddUpdateSCKjdlInfoVM: LoadEntitiesDictionary("SC_KJDL_INFO", KeyFiled "kjdl_ID").
                var fields = new BizXMLLogic().LoadEntitiesDictionary("SC_KJDL_INFO", "kjdl_ID");

                Assert.NotNull(fields);
                Assert.Equal("yes", fields["ss_ym"]["isNull"]);
                Assert.Equal("ss_ym", fields["ss_ym"]["kjdl_ID"]);
                Assert.Equal(new[] { "ProcessingOfMaterialsExemptionCertificateEntity", "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity",
                    "ReturnShipmentBackTaxesCertificateEntity", "EntrustExportCertificateEntity", "DelegateExportCertificateEntity",
                    "ExportGoodsToDomesticSalesCertificateEntity", "DeclarationOfTaxExemptionForExportCigarettesEntity", "DutyFreePurchaseCigarettesEntity" },
                    new BizXMLLogic().GetEntityProperty().Keys);
            }
            finally
            {
                if (settings != null) Directory.Delete(settings, true);
            }
        }
    }
}
