using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using ETRIMP_Common;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The broker-number export (数据导出 of the broker entries: DataExportVM.DataExport hands the declaration table
    /// to YbgExportXml): one CustomsDeclaration node a declaration number holding its own lines as Item nodes, the
    /// file encoded with the program's key (CommonFunctions.EncodeSbFile) and read back as the program decodes it.
    /// </summary>
    public class DataExportXmlTests : IDisposable
    {
        private readonly string previousKey = GlobalSystemParam.Three_DES_Crypt_Key;
        private string file;

        public DataExportXmlTests()
        {
            GlobalSystemParam.Three_DES_Crypt_Key = "ywgys-export-key-24byte!";
        }

        public void Dispose()
        {
            if (!string.IsNullOrEmpty(file)) File.Delete(file);
            GlobalSystemParam.Three_DES_Crypt_Key = previousKey;
        }

        [Fact]
        public void EachDeclarationNumberHoldsOnlyItsOwnLinesWithTheirTextAsGiven()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("BGD_NO");
            table.Columns.Add("cmname");
            table.Rows.Add("1", "530120240001", "bolts & nuts");
            table.Rows.Add("2", "530120240001", "washers");
            table.Rows.Add("3", "530120240002", "screws");

            file = new DataExportVM().YbgExportXml(table);
            Assert.True(CommonFunctions.DecodeSbFile(file));
            XmlDocument document = new XmlDocument();
            document.Load(file);

            string[][] declarations = document.SelectNodes("/DataList/CustomsDeclaration").Cast<XmlNode>()
                .Select(d => d.SelectNodes("Item/cmname").Cast<XmlNode>().Select(n => n.InnerText).ToArray()).ToArray();
            Assert.Equal(new[] { new[] { "bolts & nuts", "washers" }, new[] { "screws" } }, declarations);
        }
    }
}
