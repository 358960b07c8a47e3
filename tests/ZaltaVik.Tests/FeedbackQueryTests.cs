using System.Data;
using System.Linq;
using ETRIMP.Tests;
using ETRIMP_Common;
using Xunit;
using ZaltaVik.ViewModel;

// one program state (the database folder, the ScriptAssistant.exe marker) at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaltaVik.Tests
{
    /// <summary>
    /// The feedback window (WinYZQFK, opened by the exemption list's 放行指令反馈 as ExemptionTaxViewModel.CommandHandlers Cmd_YZQFK
    /// sets it up): its 查询 runs the first commit's .UpdateAndConfirm Confirm, whose request record carries the month and the
    /// document type typed in (042 YZQFeedbackLogic.InsertRecord, on the local SQLite database).
    /// </summary>
    public class FeedbackQueryTests
    {
        [Fact]
        public void QueryRecordsTheTypedMonthAndDocumentType()
        {
            using (LocalDatabase local = new LocalDatabase("zaltavik-test"))
            {
                local.CreateTables("FeedbackReadIn.sql");
                WinYZQFKViewModel vm = new WinYZQFKViewModel();
                vm.TheYzqFkTypeEnum = CommonEnum.YZQFKTypeEnum.放行指令;
                vm.Initial();
                vm.SbYm = "202403";
                vm.DzTypeSelectedItem = vm.DzTypeDic.Last();
                Assert.False(string.IsNullOrEmpty(vm.DzTypeSelectedItem.Key));

                vm.QueryCommand.Execute(null);

                DataTable rows = local.Db.ExcuteData("select sb_ym, TabType from YCSB_YZQ_RECORD").Tables[0];
                Assert.Equal(1, rows.Rows.Count);
                Assert.Equal("202403", rows.Rows[0]["sb_ym"].ToString());
                Assert.Equal(vm.DzTypeDic.Last().Key, rows.Rows[0]["TabType"].ToString());
                Assert.Equal("已确认", vm.ZtText);
            }
        }

        /// <summary>A customs reply that changed intelligence items (.SCNewXmlRead's step .CmInfoAndXxbq UpdateXxbqCheck) posts the notice.</summary>
        [Fact]
        public void ChangedItemsOfAReplyPostTheNotice()
        {
            using (LocalDatabase local = new LocalDatabase("zaltavik-xxbq"))
            {
                local.CreateTables("FeedbackReadIn.sql");
                local.Db.ExecuteSql("insert into xxbq_check (cmcode, flag) values ('110000', 'U')");

                new WinYZQFKViewModel().UpdateXxbqCheck();

                Assert.Single(local.Db.ExcuteData("select content from mdt_sysinf_yd where msgtype = 'notice'").Tables[0].Rows);
            }
        }
    }
}
