/*
 * Builds a fresh encrypted database in a unique temporary folder for each test, registers that
 * folder as DataDirectory, and loads the schema from YCSB.sql beside the test binaries one
 * statement at a time. It then checks that the review-state update built by YCSBDataAccess changes
 * only the row of the named job. The global server and encryption settings are set before the
 * first DataOperate is made. xUnit runs the constructor and Dispose around every test, so no rows
 * carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAccess_YCSB;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace DataAccess_YCSB.Tests
{
    /// <summary>
    /// YCSBDataAccess review updates on a temporary encrypted local database holding the shipped schema.
    /// </summary>
    public class YCSBDataAccessTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        /// <summary>
        /// Records whether the constructor created the marker, so Dispose deletes only a file it
        /// made and never one that was already there.
        /// </summary>
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public YCSBDataAccessTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "ycsb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            // The marker is written empty, and only when it is absent.
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "ycsb-key" };
            db = new DataOperate();
            // Whole-line comments starting with -- are dropped before the text is split on ';'.
            string schema = string.Join("\n", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "YCSB.sql")).Where(l => !l.StartsWith("--")));
            foreach (string statement in schema.Split(';'))
            {
                // Blank pieces, such as the text after the final ';', are skipped.
                if (statement.Trim().Length > 0) db.ExecuteSql(statement);
            }
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReviewStateIsWrittenOnTheJobOnly()
        {
            db.Insert("ycsb_YSB_Query", new Dictionary<string, object> { { "lcID", "J1" }, { "shzt", "0" } });
            db.Insert("ycsb_YSB_Query", new Dictionary<string, object> { { "lcID", "J2" }, { "shzt", "0" } });
            YCSBDataAccess access = new YCSBDataAccess();

            // The reason text carries a single quote, so the check below shows it is stored
            // exactly as given.
            access.ExcuteUpdate(new List<string> { access.Update_shzt_shyy_lcxx("1", "O'K", "step 2", "J1") });

            Assert.Equal("1", db.GetDataScalar("ycsb_YSB_Query", "shzt", " where lcID = 'J1'"));
            Assert.Equal("O'K", db.GetDataScalar("ycsb_YSB_Query", "shyy", " where lcID = 'J1'"));
            Assert.Equal("step 2", db.GetDataScalar("ycsb_YSB_Query", "lcxx", " where lcID = 'J1'"));
            // J2 starts in the same state and must keep it, which shows the update is limited to
            // lcID J1.
            Assert.Equal("0", db.GetDataScalar("ycsb_YSB_Query", "shzt", " where lcID = 'J2'"));
        }
    }
}
