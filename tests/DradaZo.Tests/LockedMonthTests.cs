/*
 * Marks month 202403 with slsqzt 13 in yw_slsqzt of a temporary local database. It then runs
 * CheckScShFlag on an htys_info for that month and for 202404, watching both the errors collection
 * and the error entity's flag.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using DetailEntities.SC;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The save check of 010's detail entry screens (AddUpdHtysInfo, AddUpdGjysSb, AddUpdYfsjSb ...):
    /// DetailCollectionBizLogic.CheckScShFlag refuses a record whose declaration month (sb_ym) is
    /// marked approved (slsqzt 13) in yw_slsqzt, on a temporary local SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class LockedMonthTests : IDisposable
    {
        /// <summary>
        /// A minimal error entity with a single bool sb_ym, the property CheckScShFlag is expected
        /// to set when a month is refused.
        /// </summary>
        private sealed class MonthError
        {
            public bool sb_ym { get; set; }
        }

        private readonly LocalDatabase local;

        public LockedMonthTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
            // The month is stored in bak, not in an sb_ym column, next to slsqzt 13.
            local.Db.ExecuteSql("insert into yw_slsqzt (slsqzt, bak) values ('13', '202403')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void RecordOfAnApprovedMonthIsRefused()
        {
            var errors = new ObservableCollection<string>();
            var errorEntity = new MonthError();

            new DetailCollectionBizLogic().CheckScShFlag(new htys_info { sb_ym = "202403" }, errors, errorEntity);

            // Exactly one message is added to the collection.
            Assert.Equal(new[] { "报关单已两化审核通过，不可修改！" }, errors);
            Assert.True(errorEntity.sb_ym);
        }

        [Fact]
        public void RecordOfAnotherMonthPasses()
        {
            var errors = new ObservableCollection<string>();
            var errorEntity = new MonthError();

            new DetailCollectionBizLogic().CheckScShFlag(new htys_info { sb_ym = "202404" }, errors, errorEntity);

            // For an unmarked month nothing is added and the flag stays false.
            Assert.Empty(errors);
            Assert.False(errorEntity.sb_ym);
        }
    }
}
