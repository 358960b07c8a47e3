using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using CertificationEntities.WM;
using Entities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using ETRIMP.Tests;
using ETRIMP_IntegrationPlatWPF.Tests;
using SyneTia.ViewModel;
using Xunit;

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The written statements that first-commit callers collect as text for one batch take their values as parameters
    /// (kept beside each returned string, run by the batch runner), on a temporary local SQLite database.
    /// </summary>
    public class StatementValuesTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("values-key");

        public StatementValuesTests()
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void ReadInRecordsTheReceiptFileOfEachDeclarationOfOneBatchWithItsOwnNumber()
        {
            local.CreateTables("ReadInFeedBack.sql");
            var package = new Dictionary<string, Declare>();
            foreach (string no in new[] { "N1'x", "N2" })
            {
                var entry = new Declare("f", "t", "m", new DataSet { Tables = { new DataTable() } }, DeclareType.Normal);
                entry.property.DeclareNo = no;
                package.Add(no, entry);
            }

            new ReadInFeedBackViewModel().Read_WMNewXML(new object[] { package, new StringBuilder(), "" });

            var rows = local.Db.Query("select DECLARE_NO, FILE_NAME from TAB_URLS order by DECLARE_NO").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal("N1'x", rows[0]["DECLARE_NO"]);
            Assert.Equal("N1'x.xml", rows[0]["FILE_NAME"]);
            Assert.Equal("N2", rows[1]["DECLARE_NO"]);
        }

        /// <summary>
        /// The receipt read-in clears the placeholder date 1900-01-01 of the receipts it stores (DataTimeColumn_null), also
        /// after a receipt without a date.
        /// </summary>
        [Fact]
        public void PlaceholderDateIsClearedAlsoAfterAReceiptWithoutADate()
        {
            local.CreateTables("ReadInFeedBack.sql");
            DataTable receipts = new DataTable("CEXX_FK_CEZLYJ");
            receipts.Columns.Add("cezl", typeof(string));
            receipts.Columns.Add("yjsj", typeof(DateTime));
            receipts.Rows.Add("A", DBNull.Value);
            receipts.Rows.Add("B", new DateTime(1900, 1, 1));
            var entry = new Declare("f", "t", "m", new DataSet { Tables = { receipts } }, DeclareType.Normal);
            entry.property.DeclareNo = "N1";
            var package = new Dictionary<string, Declare> { { "N1", entry } };

            // the closing question (read the new receipts?) is left unanswered, as a user closing it
            MessageBoxes.ShownDuring(() => new ReadInFeedBackViewModel().Read_WMNewXML(new object[] { package, new StringBuilder(), "" }));

            var rows = local.Db.Query("select cezl, yjsj from CEXX_FK_CEZLYJ order by cezl").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(DBNull.Value, rows[0]["yjsj"]);
            Assert.Equal(DBNull.Value, rows[1]["yjsj"]);
        }
    }
}
