using System;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace DradaZo.Tests
{
    /// <summary>
    /// The feedback-file read-in as the program runs it: IntelligentBussinessInformationCheckScore.ReadInAuditingFeedbackFile
    /// (called by the year-end settlement's YearEndSettleMiddleLogic with the downloaded file), which unpacks and reads the
    /// file through FeedbackReadIn (CheckFile, CheckFkXmlData) and then compares its SysInfo with the stored one
    /// (CheckSysInfo, over column names that are hidden strings and read "" here), on a temporary SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class FeedbackReadInTests : IDisposable
    {
        private readonly LocalDatabase local;

        public FeedbackReadInTests()
        {
            local = new LocalDatabase("dradazo-test");
            local.CreateTables("DradaZo.sql");
            local.Db.ExecuteSql("insert into SysInfo (Addr) values ('Q1')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void Feedback_file_is_read_and_stops_at_the_system_information_check()
        {
            string file = Path.Combine(local.Dir, "fk.xml");
            File.WriteAllText(file, "<NewDataSet><SysInfo><qy_dm>Q1</qy_dm></SysInfo>"
                + "<fk_result><sb_no>001</sb_no><fk_flag>1</fk_flag></fk_result></NewDataSet>");
            IntelligentBussinessInformationCheckScore logic = new IntelligentBussinessInformationCheckScore();

            InterfaceResultEntity refused = logic.ReadInAuditingFeedbackFile(Path.Combine(local.Dir, "fk.txt"));
            InterfaceResultEntity read = logic.ReadInAuditingFeedbackFile(file);

            Assert.Equal("文件类型不正确", refused.msg);
            // the file is accepted, unpacked and read; the SysInfo check then stops the read-in on its hidden column
            // names, so no feedback row reaches the local table
            Assert.Equal("100", read.code);
            Assert.Contains("SysInfo", read.MESSAGE);
            Assert.Equal(0, new DataOperate().QueryDataSet("select * from fk_result").Tables[0].Rows.Count);
        }
    }
}
