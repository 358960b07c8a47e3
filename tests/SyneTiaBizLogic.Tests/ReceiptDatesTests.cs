using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP.Tests;
using SyneTia.ViewModel;
using Xunit;

namespace SyneTiaBizLogic.Tests
{
    /// <summary>
    /// The receipt read-in (ReadInFeedBackViewModel.Read_WMNewXML) clears the placeholder date 1900-01-01 of the
    /// receipts it stores (DataTimeColumn_null), on a temporary local SQLite database.
    /// </summary>
    public class ReceiptDatesTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("receipt-dates");

        public ReceiptDatesTests()
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;
        }

        public void Dispose()
        {
            local.Dispose();
        }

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
            EventInfo showing = Type.GetType("System.Windows.Window, PresentationFramework").GetEvent("Showing");
            EventHandler close = (window, e) => { };
            showing.AddEventHandler(null, close);
            try
            {
                new ReadInFeedBackViewModel().Read_WMNewXML(new object[] { package, new StringBuilder(), "" });
            }
            finally
            {
                showing.RemoveEventHandler(null, close);
            }

            var rows = local.Db.Query("select cezl, yjsj from CEXX_FK_CEZLYJ order by cezl").Tables[0].Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal(DBNull.Value, rows[0]["yjsj"]);
            Assert.Equal(DBNull.Value, rows[1]["yjsj"]);
        }
    }
}
