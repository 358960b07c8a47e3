using System;
using System.IO;
using Entities;
using Entities.YCSBEntities;
using ETRIMP_Common;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The feedback window (WinYZQFK, opened by the exemption list's YZQCommand) shows the last stored
    /// request record of its feedback type: YZQFeedbackLogic.InsertRecord / QueryLatestYzqRecord on a local SQLite database.
    /// </summary>
    [Collection("local database")]
    public class FeedbackRecordTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public FeedbackRecordTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "yzqrec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "yzqrec-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StoredRecordIsFoundByItsFeedbackTypeOnly()
        {
            new EvmeBex.DataOperate().ExecuteSql("create table YCSB_YZQ_RECORD (yzqfk_record_ID text, ywlx text, sb_ym text, flag text, filename text, fkzt text, fkxx text, TabType text)");
            YZQFeedbackLogic logic = new YZQFeedbackLogic();
            Assert.True(logic.InsertRecord(new YZQRecordInfo { yzqfk_record_ID = "R1", sb_ym = "202401", flag = "1", fkzt = "已下载", fkxx = "反馈信息", tabType = "TSFK" }));

            YZQRecordInfo found = logic.QueryLatestYzqRecord("TSFK");
            Assert.NotNull(found);
            Assert.Equal("R1", found.yzqfk_record_ID);
            Assert.Equal("已下载", found.fkzt);
            Assert.Null(logic.QueryLatestYzqRecord("DZFK"));
        }
    }
}
