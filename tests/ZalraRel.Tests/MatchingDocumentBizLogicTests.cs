using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using EvmeBex;
using ZalraRel;
using Xunit;

namespace ZalraRel.Tests
{
    /// <summary>
    /// MatchingDocumentBizLogic's start check, and its ledger lookup on a temporary encrypted local
    /// database.
    /// </summary>
    public class MatchingDocumentBizLogicTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly DataOperate db;

        public MatchingDocumentBizLogicTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "zalrarel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "ledger-key" };
            db = new DataOperate();
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private static string StartString(string mark)
        {
            return string.Join(";", new[] { mark, "Test Co", "null", "91330000TEST", "/tmp/app", "/tmp/export", "user", "null",
                "http://127.0.0.1/", "false", "true", "/tmp/dl", "file.zip", "Manufacturing", "1.0.0", "/update", "false", "", "", "blue" });
        }

        [Fact]
        public void StartCheckAcceptsTheMarkedStringAndRefusesOthers()
        {
            var logic = new MatchingDocumentBizLogic();
            Assert.True(logic.CheckGlobleParam(new[] { StartString(GlobalSystemParam.CheckMark) }));
            Assert.Equal("Test Co", GlobalSystemParam.SysInfoCpcode);
            Assert.False(logic.CheckGlobleParam(new[] { StartString("X") }));
            Assert.False(logic.CheckGlobleParam(new string[0]));
            Assert.False(logic.CheckGlobleParam(null));
        }

        [Fact]
        public void LedgerRowsOfOneDeclarationAreFoundInThisYearsLedger()
        {
            string table = "Ledger_Y" + DateTime.Now.Year;
            db.ExecuteSql("create table " + table + " (ledger_ID varchar(40), yw_no varchar(20), bgd_no varchar(30), qnt decimal(18,4), amt decimal(18,2))");
            db.Insert(table, new Dictionary<string, object> { { "ledger_ID", "L1" }, { "yw_no", "Y1" }, { "bgd_no", "B'1" }, { "qnt", 2m }, { "amt", 10.5m } });
            db.Insert(table, new Dictionary<string, object> { { "ledger_ID", "L2" }, { "yw_no", "Y2" }, { "bgd_no", "B2" }, { "qnt", 1m }, { "amt", 3m } });

            IList<Ledger> rows = new MatchingDocumentBizLogic().GetLedgerDataInBgd("B'1");
            Assert.Single(rows);
            Assert.Equal("L1", rows[0].ledger_ID);
            Assert.Equal(10.5m, rows[0].amt);
        }
    }
}
