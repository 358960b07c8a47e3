/*
 * Runs ExchangeRateDataAccess against a fresh database for each test. The database is built in a
 * new temp folder from ExchangeRate.sql, with the key and isNotServers set in GlobalSystemParam
 * before DataOperate is created. The tests put rows into HlCode with DataOperate and read them
 * back as HlCodeEntity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAccess_ExchangeRate;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DataAccess_ExchangeRate.Tests
{
    /// <summary>
    /// ExchangeRateDataAccess on a temporary encrypted local database holding the shipped schema.
    /// </summary>
    public class ExchangeRateDataAccessTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public ExchangeRateDataAccessTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "hlcode-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            // The marker file is written empty only when it is missing and, through madeMarker,
            // deleted only when this instance wrote it.
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "hlcode-key" };
            db = new DataOperate();
            // Lines beginning with "--" are dropped and the rest are split at ';', skipping blank
            // statements.
            string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExchangeRate.sql")).Where(l => !l.StartsWith("--")));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0) db.ExecuteSql(statement);
            }
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DeleteRemovesOnlyTheRateOfThatCurrencyAndMonth()
        {
            db.Insert("HlCode", new Dictionary<string, object> { { "hlcode_ID", "1" }, { "bicode", "USD" }, { "sb_ym", "202401" } });
            db.Insert("HlCode", new Dictionary<string, object> { { "hlcode_ID", "2" }, { "bicode", "USD" }, { "sb_ym", "202402" } });
            db.Insert("HlCode", new Dictionary<string, object> { { "hlcode_ID", "3" }, { "bicode", "EUR" }, { "sb_ym", "202401" } });

            // Row 1 matches both USD and 202401. Row 2 shares only the currency and row 3 only the
            // month, so exactly one row is deleted.
            Assert.Equal(1, new ExchangeRateDataAccess().DeleteHlCode("HlCode", "USD", "202401"));

            // The ids are strings and are sorted as strings, giving 2 then 3.
            Assert.Equal(new[] { "2", "3" }, db.Query<Entities.ExchangeRateEntities.HlCodeEntity>("HlCode").Select(r => r.hlcode_ID).OrderBy(i => i));
        }

        [Fact]
        public void RatesAreFoundByACondition()
        {
            db.Insert("HlCode", new Dictionary<string, object> { { "hlcode_ID", "1" }, { "bicode", "USD" }, { "sb_ym", "202401" } });
            db.Insert("HlCode", new Dictionary<string, object> { { "hlcode_ID", "2" }, { "bicode", "EUR" }, { "sb_ym", "202401" } });

            // The condition is passed as a bare SQL fragment, with no where keyword, and selects
            // only row 2.
            var found = new ExchangeRateDataAccess().QueryHlCodeInfo<Entities.ExchangeRateEntities.HlCodeEntity>("HlCode", "bicode = 'EUR'");

            Assert.Equal(new[] { "2" }, found.Select(r => r.hlcode_ID));
        }
    }
}
