/*
 * Runs EnterpriseInfo and OverDueDataAccess against a fresh database for each test. The database
 * is built in a new temp folder from SystemInfo.sql after the key and isNotServers are set in
 * GlobalSystemParam. One test counts login names; the other edits a date column of WuXXInfo rows
 * chosen through a selection of entities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DataAccess_SystemInfo;
using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DataAccess_SystemInfo.Tests
{
    /// <summary>
    /// EnterpriseInfo and OverDueDataAccess on a temporary encrypted local database holding the
    /// shipped schema.
    /// </summary>
    public class SystemInfoDataAccessTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public SystemInfoDataAccessTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "sysinfo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            // ScriptAssistant.exe is created empty only when it is missing, and deleted in Dispose
            // only when this instance created it.
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "sysinfo-key" };
            db = new DataOperate();
            string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemInfo.sql")).Where(l => !l.StartsWith("--")));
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

        private static List<Dictionary<string, object>> Rate(string selling)
        {
            return new List<Dictionary<string, object>> { new Dictionary<string, object>
                { { "id", "r1" }, { "currency", "HKD" }, { "effectiveDate", "2014-12-22" }, { "sellingRate", selling } } };
        }

        [Fact]
        public void LoginAccountIsCountedByItsName()
        {
            // The apostrophe in O'Neil checks that the name reaches the query intact. TssbLogin
            // returns the count of matching rows as a string.
            db.Insert("enterprice_info", new Dictionary<string, object> { { "cpcode", "C1" }, { "loginname", "O'Neil" } });
            EnterpriseInfo info = new EnterpriseInfo();

            Assert.Equal("1", info.TssbLogin("O'Neil"));
            Assert.Equal("0", info.TssbLogin("Wang"));
        }

        [Fact]
        public void EditDataWritesDatesInOneFormatOnSelectedRowsOnly()
        {
            OverDueDataAccess overDue = new OverDueDataAccess();
            overDue.AddWuXXInfo(new Dictionary<string, object> { { "Id", "1" }, { "dzxx_no", "X1" } });
            overDue.AddWuXXInfo(new Dictionary<string, object> { { "Id", "2" }, { "dzxx_no", "X2" } });
            // The column metadata gives dzxx_date the datatype datetime. With it, 2024/3/5 is
            // stored as 2024-03-05 and a value of one space as 1900-01-01.
            var columns = new Dictionary<string, Dictionary<string, string>> { { "dzxx_date", new Dictionary<string, string> { { "datatype", "datetime" } } } };
            // Only the entity with wuxx_ID 1 is selected, matching the row inserted with Id 1, so
            // row 2 must keep its null date.
            var selected = new ObservableCollection<WuXXInfoEntity> { new WuXXInfoEntity { wuxx_ID = "1" } };
            string error;

            Assert.True(overDue.EditData(columns, selected, "dzxx_date", "2024/3/5", out error));
            Assert.Equal("2024-03-05", db.GetDataScalar("WuXXInfo", "dzxx_date", " where Id = '1'"));
            Assert.True(overDue.EditData(columns, selected, "dzxx_date", " ", out error));
            Assert.Equal("1900-01-01", db.GetDataScalar("WuXXInfo", "dzxx_date", " where Id = '1'"));
            // DBNull shows that neither edit wrote row 2.
            Assert.Equal(DBNull.Value, db.GetDataScalar("WuXXInfo", "dzxx_date", " where Id = '2'"));
        }
    }
}
