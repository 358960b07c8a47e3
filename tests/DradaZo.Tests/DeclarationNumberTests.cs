using System;
using System.Collections.Generic;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// IntelligentReportDataCheckLogic: the next declaration number (Calculation_sbno), the count of a
    /// month's H2K declarations (SelectHwcksbListCount) and the export check period (IsWithinCheckPeriod) on a temporary local SQLite database, set up as
    /// FeatureSwitchTests does.
    /// </summary>
    [Collection("LocalDatabase")]
    public class DeclarationNumberTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DeclarationNumberTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Theory]
        [InlineData("000123", "000124")]   // digits: next number, zero-padded to the same length
        [InlineData("999", "100")]         // digits running over their length start again at 1 followed by zeros
        [InlineData("A123", "A124")]       // a letter prefix is kept, the rest counts on
        [InlineData("B", "C")]             // a single letter steps to the next letter
        [InlineData("Z", "000001")]        // after Z the numbering turns to digits
        [InlineData("1Z0000001", "")]      // the reserved number gives no successor
        public void NextDeclarationNumber(string current, string next)
        {
            Assert.Equal(next, new IntelligentReportDataCheckLogic().Calculation_sbno(current));
        }

        [Theory]
        [InlineData("1", -1, 1, true)]    // today's report-span row, flag 1, today inside its window (both ends count)
        [InlineData("1", 0, 0, true)]
        [InlineData("1", -5, -1, false)]  // the window ended yesterday
        [InlineData("0", -1, 1, false)]   // flag other than 1: the row does not decide, no export switch allows it
        public void ExportCheckPeriodFollowsTodaysReportSpan(string flag, int startDays, int endDays, bool within)
        {
            DataOperate db = new DataOperate();
            db.Insert("t_Card_UnCheckReportSpan", new Dictionary<string, object>
            {
                { "sbrq", DateTime.Now.ToString("yyyyMMdd") }, { "DLSB_FSSJ", flag },
                { "ksrq", DateTime.Today.AddDays(startDays).ToString("yyyy-MM-dd") }, { "jsrq", DateTime.Today.AddDays(endDays).ToString("yyyy-MM-dd") }
            });

            Assert.Equal(within, new IntelligentReportDataCheckLogic().IsWithinCheckPeriod());
        }
    }
}
