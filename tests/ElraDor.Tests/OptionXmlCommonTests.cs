/*
 * Tests OptionXmlCommon's writes. CreateNode and UpdateNode work on the file at
 * _dataOperate.GetPath(), and EmailSettingSaveNode works on the server option file. Each result is
 * read back with XmlDocument. ReadKeyValue finds the Style element with a given Key and returns
 * its KeyValue attribute, or null when there is none.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ElraDor.Model;
using Xunit;

namespace ElraDor.Tests
{
    // The option files live in the application directory, so the tests run one after another.
    [Collection("option files")]
    public class OptionXmlCommonTests
    {
        [Fact]
        public void CreateNode_KeepsTheFirstValue_UpdateNodeChangesIt()
        {
            string path = OptionXmlCommon._dataOperate.GetPath();
            // Deleting first makes CreateNode start with no file; File.Delete does not throw when
            // the file is absent.
            File.Delete(path);
            var option = new OptionXmlCommon();

            option.CreateNode("Style", "Theme", "Blue");
            // A second create for the same key leaves the first value, so Theme still reads
            // "Blue".
            option.CreateNode("Style", "Theme", "Red");
            Assert.Equal("Blue", ReadKeyValue(path, "Theme"));

            option.UpdateNode("Style", "Theme", "Green");
            Assert.Equal("Green", ReadKeyValue(path, "Theme"));

            // Updating a key that does not exist adds nothing.
            option.UpdateNode("Style", "Font", "Song");
            // Font was never created, so the update finds nothing to change and the read gives
            // null.
            Assert.Null(ReadKeyValue(path, "Font"));
        }

        [Fact]
        public void EmailSettingSaveNode_WritesTheServerConfig()
        {
            string path = new OptionXmlCommon().GetServerXmlPath();
            // The seed file holds EmailServerConfig with all four attributes empty; the save is
            // expected to fill those attributes in place. The name EmailPasswor is used as it
            // stands.
            File.WriteAllText(path, "<ETRIMP><Option><EmailSetting><EmailServerConfig EmailPasswor=\"\" EmailAddress=\"\" EmailServerAddress=\"\" EmailPort=\"\" /></EmailSetting></Option></ETRIMP>");

            new OptionXmlCommon().EmailSettingSaveNode(new Dictionary<string, string>
            {
                { "EmailPasswor", "pw" },
                { "EmailAddress", "a@example.com" },
                { "EmailServerAddress", "smtp.example.com" },
                { "EmailPort", "25" },
            });

            var doc = new XmlDocument();
            doc.Load(path);
            var node = (XmlElement)doc.SelectSingleNode("//EmailSetting/EmailServerConfig");
            Assert.Equal("a@example.com", node.GetAttribute("EmailAddress"));
            Assert.Equal("smtp.example.com", node.GetAttribute("EmailServerAddress"));
            Assert.Equal("25", node.GetAttribute("EmailPort"));
            Assert.Equal("pw", node.GetAttribute("EmailPasswor"));
        }

        private static string ReadKeyValue(string path, string key)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            // The key is joined straight into the XPath, which holds for the plain keys used here.
            var node = (XmlElement)doc.SelectSingleNode("//Style[@Key='" + key + "']");
            // A missing element gives null rather than an empty string, which is what the Font
            // check relies on.
            return node == null ? null : node.GetAttribute("KeyValue");
        }
    }
}
