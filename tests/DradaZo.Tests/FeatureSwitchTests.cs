/*
 * Stores one feature switch in tb_backsys_kz of a temporary local database and reads it back
 * through OverDueLogic.Getsys_kz. That method hands back the flag and the window dates through ref
 * strings.
 */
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
    /// OverDueLogic.Getsys_kz (feature switches with date windows, table tb_backsys_kz) on a
    /// temporary local SQLite database reached as the program reaches it (DataConfig.xml).
    /// </summary>
    [Collection("LocalDatabase")]
    public class FeatureSwitchTests : IDisposable
    {
        private readonly LocalDatabase local;

        public FeatureSwitchTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        /// <summary>
        /// Writes the same window into both date pairs, so the outcome does not depend on which
        /// pair Getsys_kz consults.
        /// </summary>
        private static void AddSwitch(string kzlx, string flag, int isactive, DateTime start, DateTime end)
        {
            new DataOperate().Insert("tb_backsys_kz", new Dictionary<string, object>
            {
                { "kzlx", kzlx }, { "flag", flag }, { "isactive", isactive },
                { "st_date", start.ToString("yyyy-MM-dd") }, { "end_date", end.ToString("yyyy-MM-dd") },
                { "st_date1", start.ToString("yyyy-MM-dd") }, { "end_date1", end.ToString("yyyy-MM-dd") }
            });
        }

        private static string[] ReadSwitch(string kzlx)
        {
            string flag = null, st = null, end = null;
            new OverDueLogic().Getsys_kz(kzlx, ref flag, ref st, ref end);
            // The values are returned in the order flag, start, end.
            return new[] { flag, st, end };
        }

        [Fact]
        public void SwitchInsideItsWindowIsOn()
        {
            DateTime today = DateTime.Today;
            // A window two years to either side of today keeps the test valid on any run date, and
            // isactive is 1.
            AddSwitch("TGSHZL", "1", 1, today.AddYears(-2), today.AddYears(2));

            string[] result = ReadSwitch("TGSHZL");

            Assert.Equal("1", result[0]);
            // The start is expected back in the same yyyy-MM-dd form in which it was stored.
            Assert.Equal(today.AddYears(-2).ToString("yyyy-MM-dd"), result[1]);
        }
    }
}
