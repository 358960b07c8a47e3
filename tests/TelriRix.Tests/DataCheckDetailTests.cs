using System.Collections.Generic;
using ETRIMP.Tests;
using TelriRix.Model;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The data check's source-less detail totals (DataCheckVM.HlDeal deal_hl, which the check .NetUsdAmount runs on the
    /// declarations it lists): the lines of the given declaration numbers (007 SelectCkbgdListAll, the numbers as
    /// parameters) whose source of goods is empty are summed per declaration, on a temporary local database.
    /// </summary>
    public class DataCheckDetailTests : System.IDisposable
    {
        private readonly LocalDatabase local;

        public DataCheckDetailTests()
        {
            local = new LocalDatabase("bgdsjjc-key");
            local.CreateTables("CustomsDeclaration.sql");
            local.Db.ExecuteSql("insert into t_ckbgd_info (ckbgd_ID, bgd_no, jnhydname, yb_amt) values ('1', 'O''Neil', '', 10), ('2', 'O''Neil', '', 5), ('3', 'O''Neil', 'Shenzhen', 100), ('4', 'other', '', 7)");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void ANumberHoldingAQuoteGetsItsLinesTotalsAndAnInjectedNumberGetsNone()
        {
            CustomsDeclarationForExportDataConfirm quoted = new CustomsDeclarationForExportDataConfirm { bgd_no = "O'Neil" };
            CustomsDeclarationForExportDataConfirm injected = new CustomsDeclarationForExportDataConfirm { bgd_no = "x' or '1'='1" };

            new DataCheckVM().deal_hl(new List<CustomsDeclarationForExportDataConfirm> { quoted, injected });

            Assert.Equal(new object[] { 15m, 2 }, new object[] { quoted.sum_yb_amt, quoted.countNum });
            Assert.Equal(new object[] { 0m, 0 }, new object[] { injected.sum_yb_amt, injected.countNum });
        }
    }
}
