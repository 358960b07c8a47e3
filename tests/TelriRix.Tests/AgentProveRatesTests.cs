using System;
using System.Data;
using ETRIMP.Tests;
using TelriRix.Model;
using TelriRix.ViewModel;
using Xunit;

namespace TelriRix.Tests
{
    /// <summary>
    /// The agent-proof confirmation's exchange rates (ExportAgentProveConfirmVM.HlEntries InsertHLData, which the rate check
    /// .UnpricedJoinAndHandlers CheckHlCodes runs): one statement a rate (007 CUSTOMSDECALRATIONHL_Query), collected as text and run by
    /// UserDefineExecute, with its values as parameters, on a temporary local database.
    /// </summary>
    public class AgentProveRatesTests : IDisposable
    {
        private readonly LocalDatabase local;

        public AgentProveRatesTests()
        {
            local = new LocalDatabase("kjdlhl-key");
            local.CreateTables("MiroMex.sql");
            local.Db.ExecuteSql("insert into Exchange_Rate (BI_CODE, BI_NAME, SB_YM, FRATE) values ('USD', 'old', '202401', 7.0), ('EUR', 'euro', '202401', 7.8)");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheRatesReplaceTheirMonthsRowAsTypedAndAnInjectedCodeChangesNothingElse()
        {
            ExportAgentProveConfirmVM vm = new ExportAgentProveConfirmVM();
            vm.ComboBoxCollections_HL.Add(new HLModelEntity { bicode = "USD", biname = "O'Neil dollar", SbYmCode = "202401", HlValue = 7.1m });
            vm.ComboBoxCollections_HL.Add(new HLModelEntity { bicode = "x' or '1'='1", biname = "n", SbYmCode = "202401", HlValue = 1m });

            Assert.Equal(0, vm.InsertHLData());

            DataRowCollection rows = local.Db.QueryData("select BI_CODE, BI_NAME, FRATE from Exchange_Rate order by BI_CODE").Tables[0].Rows;
            Assert.Equal(3, rows.Count);
            Assert.Equal(new object[] { "EUR", "euro", 7.8m }, new object[] { rows[0][0], rows[0][1], Convert.ToDecimal(rows[0][2]) });
            Assert.Equal(new object[] { "USD", "O'Neil dollar", 7.1m }, new object[] { rows[1][0], rows[1][1], Convert.ToDecimal(rows[1][2]) });
            Assert.Equal("x' or '1'='1", rows[2][0]);
        }
    }
}
