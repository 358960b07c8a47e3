// Test of 034's foreign-trade service 申报 (FTCSDataDeclareViewModel), whose first step is 011's
// DeclarationDataLogic.DeclareBusinessLogic_ZGRD, on tables made from the shipped DradaZo.sql only.
using System;
using System.Collections.Generic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    [Collection("LocalDatabase")]
    public class ForeignTradeDeclareTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ForeignTradeDeclareTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// The check stamps the company's QR code (sb_hz's code, marked by keyList's position, into bgdSysInfo) before
        /// its flag checks; the declaration logic is made as DeclarationDataTests makes it (no PDF signing helper).
        /// </summary>
        [Fact]
        public void DeclareCheckStampsTheQrCodeBeforeItsChecks()
        {
            DataOperate db = local.Db;
            db.ExecuteSql("insert into bgdSysInfo (MsgOut) values ('old')");
            var logic = (DeclarationDataLogic)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DeclarationDataLogic));
            typeof(DeclarationDataLogic).GetField("dataOperate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(logic, db);

            object[] result = logic.DeclareBusinessLogic_ZGRD("2024-03-01", CommonEnum.SbType.HGJK, true, new List<string> { "1" });

            // its flag checks are keyed by hidden strings here, so the check itself fails
            Assert.False((bool)result[0]);
            // no code row reads as "0" (the data layer's empty scalar), marked at position 0 (no key row)
            Assert.Equal("#0", Convert.ToString(db.ExecuteScalar("select MsgOut from bgdSysInfo")));
        }
    }
}
