/*
 * Writes a two-row table through Create_NewtabXml into a unique temporary folder, then reads back
 * both the index element it fills and the grid files it saves. The batch size is a global setting,
 * so the field initializer saves it and Dispose restores it. Dispose also deletes the folder and
 * any temp-root files that share its name prefix. The logic object is made with
 * GetUninitializedObject, so no constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using ETRIMP_Common;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// Declaration data to XML (DeclarationDataLogic.Create_NewtabXml): a table's rows are written in batches of
    /// CreateTabXmlFbNum to numbered grid files, each listed in the index with the next sequence number.
    /// </summary>
    [Collection("LocalDatabase")]
    public class DeclarationXmlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dradazo-xml-" + Guid.NewGuid().ToString("N"));
        private readonly int batch = GlobalSystemParam.CreateTabXmlFbNum;

        public DeclarationXmlTests()
        {
            // Saved looks for the grid files under abc, so that subfolder is made before any call.
            Directory.CreateDirectory(Path.Combine(dir, "abc"));
        }

        public void Dispose()
        {
            GlobalSystemParam.CreateTabXmlFbNum = batch;
            // Also removes files written beside the folder, which happens where a backslash in the
            // joined name is not a path separator.
            foreach (string f in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(dir) + "*")) File.Delete(f);
            Directory.Delete(dir, true);
        }

        private string Saved(string name)
        {
            // First tries plain concatenation with a backslash, which is inside abc on Windows and
            // a sibling file in the temp root elsewhere. Failing that, it joins the name under
            // abc.
            string windowsStyle = dir + @"\abc" + name;
            return File.Exists(windowsStyle) ? windowsStyle : Path.Combine(dir, "abc", name.TrimStart('\\'));
        }

        [Fact]
        public void RowsAreSplitIntoNumberedFilesAndIndexed()
        {
            DataTable dt = new DataTable("TCBGLCKMX");
            dt.Columns.Add("HM", typeof(string));
            dt.Columns.Add("JE", typeof(decimal));
            dt.Rows.Add("A1", 10.5m);
            dt.Rows.Add("A2", DBNull.Value);
            XmlDocument index = new XmlDocument();
            XmlElement grid = index.CreateElement("Grid");
            var logic = (DeclarationDataLogic)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DeclarationDataLogic));
            // A batch size of 1 puts each of the two rows in its own file.
            GlobalSystemParam.CreateTabXmlFbNum = 1;

            // The sequence starts at 5, TCBGLCKMX maps to grid number 07, and JE is the listed
            // decimal column.
            int next = logic.Create_NewtabXml("202403", new List<string> { "JE" }, "91330000X", dir, index, grid, dt,
                new Dictionary<string, string> { { "TCBGLCKMX", "07" } }, new Dictionary<string, string> { { "HM", "HM" }, { "JE", "JE" } }, 5, "CK", "1");

            // The two files take sequences 5 and 6, so the next free number returned is 7.
            Assert.Equal(7, next);
            XmlNodeList sons = grid.SelectNodes("GridSon");
            // Sequences are written four digits wide. SPEC_ATTR1 counts files from 1, and the
            // second file's name carries that count padded to six digits.
            Assert.Equal(new[] { "0005", "0006" }, sons.Cast<XmlNode>().Select(s => s["Grid_XH"].InnerText).ToArray());
            Assert.Equal(new[] { "1", "2" }, sons.Cast<XmlNode>().Select(s => s["SPEC_ATTR1"].InnerText).ToArray());
            Assert.Equal(@"\TCBGLGRID07_gb18030_000002.xml", sons[1]["XmlName"].InnerText);

            XmlDocument second = new XmlDocument();
            second.Load(Saved(@"\TCBGLGRID07_gb18030_000002.xml"));
            // The second file holds only the A2 row, the one whose JE is null.
            XmlNode row = second.SelectSingleNode("/ROOT/GCKGRIDCCH/GCKGRIDCCHGRIDMX");
            Assert.Equal("A2", row["HM"].InnerText);
            Assert.Equal("0", row["JE"].InnerText); // an empty listed decimal column is written as 0
        }

        [Fact]
        public void UnderscoredFieldIsWrittenUnderItsCamelCaseName()
        {
            DataTable dt = new DataTable("TCBGLCKMX");
            dt.Columns.Add("sb_ym", typeof(string));
            dt.Rows.Add("202403");
            XmlDocument index = new XmlDocument();
            var logic = (DeclarationDataLogic)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DeclarationDataLogic));

            // With the default batch size, the single row goes to a file with no numeric suffix,
            // where sb_ym is expected as element sbYm.
            logic.Create_NewtabXml("202403", new List<string>(), "91330000X", dir, index, index.CreateElement("Grid"), dt,
                new Dictionary<string, string> { { "TCBGLCKMX", "07" } }, new Dictionary<string, string> { { "sb_ym", "sb_ym" } }, 1, "CK", "1");

            XmlDocument saved = new XmlDocument();
            saved.Load(Saved(@"\TCBGLGRID07_gb18030.xml"));
            Assert.Equal("202403", saved.SelectSingleNode("/ROOT/GCKGRIDCCH/GCKGRIDCCHGRIDMX/sbYm").InnerText);
        }
    }
}
