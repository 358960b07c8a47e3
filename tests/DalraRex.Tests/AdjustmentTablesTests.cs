using DalraRex.Model;
using ETRIMP.Tests;
using TalviFen;
using Xunit;

namespace DalraRex.Tests
{
    /// <summary>
    /// 调整 and 采集调整 (016 PIMVerificationViewModel.CommandMethods AdjustmentMethod / AdjustCollectDataMethod, also the next-stage
    /// step .PageAndTags ChangeTag) open their screen by 037 BizLogic.ModifyAndCalculate's counts: the collected rows (load_j3_data), then the open
    /// szchx_info rows (the detail adjustment when there are some, else the collection screen, whose loader reads the
    /// collected rows as AdjustEntity); 小计 reads szchx_info as SubTatolEntity. On a database made from the shipped files.
    /// </summary>
    public class AdjustmentTablesTests
    {
        [Fact]
        public void TheAdjustmentCountsAndReadsTheCollectedAndOpenRows()
        {
            using (LocalDatabase local = new LocalDatabase("dalrarex-adjust"))
            {
                local.CreateTables("Verification.sql");
                local.Db.ExecuteSql("insert into load_j3_data (hgdjc_no, jlsb_ID, e_cnt, yb_amt, jckbz) values ('C001', 'K1', 3, 12.5, 'HG')");
                local.Db.ExecuteSql("insert into szchx_info (hgdjc_no, is_check_outorprot, IBgdCount) values ('C001', null, '2')");
                local.Db.ExecuteSql("insert into szchx_info (hgdjc_no, is_check_outorprot) values ('C002', '报关完毕')");
                BizLogic logic = new BizLogic();

                Assert.Equal(1, logic.SelectJlsbDataCount());
                Assert.Equal(1, logic.SelectSzchxDataCount());
                AdjustEntity row = Assert.Single(logic.GetJlsbData<AdjustEntity>());
                Assert.Equal("K1", row.jlsb_ID);
                Assert.Equal(3, row.e_cnt);
                Assert.Equal(12.5m, row.yb_amt);
                Assert.Contains(logic.GetSzchxTotalData<SubTatolEntity>(), s => s.hgdjc_no == "C001" && s.IBgdCount == "2");
            }
        }
    }
}
