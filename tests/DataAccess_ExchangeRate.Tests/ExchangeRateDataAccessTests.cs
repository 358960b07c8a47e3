using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAccess_ExchangeRate;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ExchangeRateEntities;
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
        private readonly ExchangeRateDataAccess access = new ExchangeRateDataAccess();

        public ExchangeRateDataAccessTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "hlcode-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "rate-key" };
            db = new DataOperate();
            string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExchangeRate.sql")).Where(l => !l.StartsWith("--")));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0) db.ExecuteSql(statement);
            }
            db.Insert("userinfo", new Dictionary<string, object> { { "user_ID", "U7" }, { "user_LogName", "li" } });
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private static List<Dictionary<string, object>> Rate(string id, decimal rate)
        {
            return new List<Dictionary<string, object>> { new Dictionary<string, object>
                { { "hlcode_ID", id }, { "bicode", "USD" }, { "sb_ym", "202401" }, { "hl_flag", "1" }, { "hl", rate } } };
        }

        [Fact]
        public void NewRateIsInsertedWithTheUsersId()
        {
            string err;
            Assert.Equal(1, access.SelectionActions(Rate("h1", 7.1m), "li", out err, false, null, null));

            HlCodeEntity row = access.QueryHlCodeInfo<HlCodeEntity>("HlCode")[0];
            Assert.Equal("", err);
            Assert.Equal("U7", row.AddUserID);
            Assert.Equal("U7", row.UpdateUserID);
            Assert.Equal(7.1m, row.hl);
        }

        [Fact]
        public void SameCurrencyAndMonthIsUpdatedNotDuplicated()
        {
            string err;
            access.SelectionActions(Rate("h1", 7.1m), "li", out err, false, null, null);
            Assert.Equal(1, access.SelectionActions(Rate("h2", 7.3m), "li", out err, false, null, null));

            List<HlCodeEntity> rows = access.QueryHlCodeInfo<HlCodeEntity>("HlCode");
            Assert.Single(rows);
            Assert.Equal(7.3m, rows[0].hl);
            Assert.False(string.IsNullOrEmpty(rows[0].UpdateTime));
        }

        [Fact]
        public void EditOntoAnExistingRateIsRefused()
        {
            string err;
            access.SelectionActions(Rate("h1", 7.1m), "li", out err, false, null, null);

            Assert.Equal(0, access.SelectionActions(Rate("h2", 7.3m), "li", out err, true, "202312", "EUR"));
            Assert.Contains("已存在", err);
            Assert.Equal(7.1m, access.QueryHlCodeInfo<HlCodeEntity>("HlCode")[0].hl);
        }

        [Fact]
        public void DeleteRemovesTheCurrencyMonth()
        {
            string err;
            access.SelectionActions(Rate("h1", 7.1m), "li", out err, false, null, null);

            Assert.Equal(1, access.DeleteHlCode("HlCode", "USD", "202401"));
            Assert.Empty(access.QueryHlCodeInfo<HlCodeEntity>("HlCode"));
        }
    }
}
