using System;
using System.IO;
using Entities;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using EvmeBex;
using SeldaLix;
using Xunit;

namespace SeldaLix.Tests
{
    /// <summary>
    /// The invoice download's record (012 InvoiceDownloadViewModel): the query command stores the period
    /// (t_fpcz_record_insert, state 0), a booking answer moves that same record to state 1 (YKRLBook), and the
    /// window's next start restores the period from it (LoadAppSwitchInfo); the finished download stores state 2.
    /// </summary>
    [Collection("local database")]
    public class InvoiceDownloadRecordTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public InvoiceDownloadRecordTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "fpczrec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "fpczrec-key" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BookedDownloadKeepsItsPeriodAndState()
        {
            new DataOperate().ExecuteSql("create table t_fpcz_record (recordid text, startdate text, enddate text, zt integer, dwlx integer, fptype integer, fpsl integer)");
            InvoiceDataLogic logic = new InvoiceDataLogic();

            t_fpcz_record med = new t_fpcz_record { RECORDID = "20240105101010", STARTDATE = "2024-01-01", ENDDATE = "2024-01-31", ZT = 0, DWLX = 0, FPTYPE = 1, FPSL = 0 };
            Assert.True(logic.t_fpcz_record_insert(med));
            Assert.True(logic.YKRLBook(new t_fpcz_record { OP = "20240105101010", State = 1, ID = 0 }));

            t_fpcz_record cur = logic.LoadAppSwitchInfo();
            Assert.Equal(1, cur.process_id);
            Assert.Equal("2024-01-01", cur.start_date);
            Assert.Equal("2024-01-31", cur.end_date);

            Assert.True(logic.t_fpcz_record_update(new t_fpcz_record { RECORDID = "20240105101010", ZT = 2, FPSL = 7 }));
            cur = logic.LoadAppSwitchInfo();
            Assert.Equal(2, cur.process_id);
            Assert.Equal(7, cur.fp_sl);
            Assert.Equal("2024-01-01", cur.start_date);
        }

        /// <summary>The ledger download (InvoiceDZDownloadViewModel): its window makes the record table, the query stores
        /// the period under its own names (lsh, qsrq, jzrq), and the next opening reads it back until the result is in.</summary>
        [Fact]
        public void LedgerDownloadRestoresItsStoredPeriod()
        {
            InvoiceDataLogic logic = new InvoiceDataLogic();
            logic.InitDataBase();
            Assert.True(logic.InsertFpczRecord(new t_fpcz_record { lsh = "20240201090000123", qsrq = "2024-01-01", jzrq = "2024-01-31", zt = 0, xzbz = 0, czlx = 1, fpsl = 0 }));

            t_fpcz_record record = logic.GetFpczRecordModelWhereDate();
            Assert.Equal(0, record.DownState);
            Assert.Equal("2024-01-01", record.StartDateTime);
            Assert.Equal("2024-01-31", record.EndDateTime);

            Assert.True(logic.UpdateFpczRecord(new t_fpcz_record { lsh = "20240201090000123", zt = 2, fpsl = 5 }));
            Assert.Equal(2, logic.GetFpczRecordModelWhereDate().DownState);
        }
    }
}
