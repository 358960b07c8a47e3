using System;
using Entities.YCSBEntities;
using TalviFen;
using ETRIMP.Tests;
using Xunit;

namespace TalviFen.Tests
{
    // The processing-trade feedback poll (016 TradeFeedbackViewModel: the timer's Timer_Elapsed -> T_time) through its
    // client YZQFeedbackLogic: each tick asks the feedback service for the state, and a state that moves the feedback on
    // is kept as a record that the window reads back as the latest.
    [Collection("LocalDatabase")]
    public class FeedbackPollTests
    {
        [Fact]
        public void StatusQueryWithoutTheFeedbackServiceIsRefused()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                Exception refusal = Assert.Throws<Exception>(() => new YZQFeedbackLogic().QueryStatus());

                Assert.Equal("Exception occured in Platform when communication between NDS and YCSB!", refusal.Message);
            }
        }

        [Fact]
        public void PollRecordIsReadBackAsTheLatest()
        {
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("Verification.sql");
                YZQFeedbackLogic logic = new YZQFeedbackLogic();

                Assert.True(logic.InsertRecord(new YZQRecordInfo { HandleWord = "202305", OperateType = "查询回执", Status = "审批通过", Feedback = "查询回执成功." }));
                Assert.True(logic.InsertRecord(new YZQRecordInfo { HandleWord = "202305", OperateType = "下载回执", Status = "获取海关回执", FileName = "JS1.rar" }));
                YZQRecordInfo latest = logic.QueryLatestYzqRecord();

                Assert.Equal("下载回执", latest.ywlx);
                Assert.Equal("获取海关回执", latest.fkzt);
                Assert.Equal("JS1.rar", latest.filename);
            }
        }

        [Fact]
        public void FlaggedRecordsOfTheMonthAreCounted()
        {
            // the feedback's month check (TradeFeedbackViewModel.WindowHandlers: BizLogic.queryFlagBySbym), the month as a parameter
            using (LocalDatabase local = new LocalDatabase("talvifen-test"))
            {
                local.CreateTables("FeedbackReadIn.sql");
                local.Db.ExecuteSql("insert into YCSB_YZQ_RECORD (sb_ym, flag) values ('2023''05', '1'), ('2023''05', ''), ('202306', '1')");

                Assert.Equal(1, new BizLogic().queryFlagBySbym("2023'05"));
            }
        }
    }
}
