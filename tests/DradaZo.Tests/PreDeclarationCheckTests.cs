using System;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The pre-declaration check of the production screen (ProduceAutotrophyViewModel ->
    /// IntelligentReportDataCheckLogic.SelectSCBadzDataRows): settlement stock rows of the month marked bonded (保税)
    /// are counted as faults, on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class PreDeclarationCheckTests : IDisposable
    {
        private readonly LocalDatabase local;

        public PreDeclarationCheckTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void OnlyTheBondedRowOfTheMonthIsCounted()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into djcc_cpkcbbb_jsb (sbny, jcxx) values ('202403','一般贸易成品'),('202403','保税成品'),('202402','保税成品')");

            IntelligentReportDataCheckLogic check = new IntelligentReportDataCheckLogic();
            Assert.Equal(1, check.SelectSCBadzDataRows("202403"));
            Assert.Equal(0, check.SelectSCBadzDataRows("2024'04"));
        }
    }
}
