/*
 * Tests PlatXmlConfigCommand against XmlConfig/PlatXmlConfig.xml in the base directory. Prepare
 * rewrites that file with an empty businessConfig and a businessElement holding only importPath,
 * so no enterprise record exists. The tests then store an entity with SetEnterpriseInfoEntity and
 * read it back with ReadEnterpriseInfoEntity.
 */
using System;
using System.IO;
using System.Xml.Linq;
using ETRIMP_IntegrationPlatWPF.Command;
using ETRIMP_IntegrationPlatWPF.Model;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The platform's enterprise settings in XmlConfig/PlatXmlConfig.xml: what is stored is read
    /// back, and a record with any blank field counts as not set.
    /// </summary>
    [Collection("platform files")]
    public class PlatXmlConfigCommandTests
    {
        /// <summary>
        /// The folder is created before saving, and the file is rewritten each time so a record
        /// stored by one test never reaches the next.
        /// </summary>
        static void Prepare()
        {
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "XmlConfig");
            new XElement("config", new XElement("businessConfig"),
                new XElement("businessElement", new XElement("importPath", "old")))
                .Save(AppDomain.CurrentDomain.BaseDirectory + "XmlConfig/PlatXmlConfig.xml");
        }

        /// <summary>
        /// Every field is filled, so a test can blank a single field and see the whole record turn
        /// unset.
        /// </summary>
        static EnterpriseInfoEntity Enterprise()
        {
            return new EnterpriseInfoEntity
            {
                EnterpriseName = "Test Trading Co",
                SocialCreditCode = "91310000MA1FL0000X",
                DutyParagraph = "310000000000000",
                CustomsCode = "3100000000",
                TypeOfEnterprise = "1",
                HistoricalDataImportPath = "/data/import"
            };
        }

        [Fact]
        public void Stored_enterprise_information_is_read_back()
        {
            Prepare();
            var command = new PlatXmlConfigCommand();

            command.SetEnterpriseInfoEntity(Enterprise());
            var read = command.ReadEnterpriseInfoEntity();

            Assert.NotNull(read);
            Assert.Equal("Test Trading Co", read.EnterpriseName);
            Assert.Equal("3100000000", read.CustomsCode);
            Assert.Equal("/data/import", read.HistoricalDataImportPath);
        }

        [Fact]
        public void A_blank_field_makes_the_enterprise_information_unset()
        {
            Prepare();
            var command = new PlatXmlConfigCommand();
            var entity = Enterprise();
            // Only the customs code is blank; the read must still return null although all other
            // fields are set.
            entity.CustomsCode = "";

            command.SetEnterpriseInfoEntity(entity);

            Assert.Null(command.ReadEnterpriseInfoEntity());
        }

        [Fact]
        public void No_enterprise_record_reads_as_unset()
        {
            Prepare();

            // With no record in the file the read gives null, not an entity with empty fields.
            Assert.Null(new PlatXmlConfigCommand().ReadEnterpriseInfoEntity());
        }
    }
}
