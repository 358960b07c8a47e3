using System;
using System.IO;
using DradaZo.YearEndSettlement;
using ETRIMP_Common;
using Entities;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// Year-end settlement: the page's last check step (YearEndSettlementViewModel.3, CheckIsWrittenOff)
    /// asks the year-end logic whether last year's history has been written off, with the first four
    /// characters of the period's start date (IsHXBySbym(year)). The step itself cannot run here: it
    /// counts findings on IntegrationPlatViewModel, whose WPF fields Mono cannot load, so the test
    /// asks the logic as the step does, over a small local database.
    /// </summary>
    [Collection("platform files")]
    public class YearEndSettlementTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public YearEndSettlementTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034ye-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-yearend" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Written_off_check_of_last_year_answers_not_yet_over_the_local_tables()
        {
            new DataOperate().ExecuteSql("create table etrade_emp_declaration_comlist_ps (bgd_id text, xh text, cpmc text, cpmc_en text, cpxh text, jldw text, jldw_str text, sl real, dhsl real, dhxs real, hwlbdm text, sfzzswdws text, wlbm text, wlmc text, cj_lhb real)");
            new DataOperate().ExecuteSql("create table etrade_emp_declaration_item (bgd_id text, gb_type text, note text)");
            string year = new DateTime(DateTime.Now.Year - 1, 1, 1).ToString("yyyy-MM-dd").Substring(0, 4);

            InterfaceResultEntity result = new YearEndSettleMiddleLogic().IsHXBySbym(year);

            Assert.Equal("1", result.code);
            Assert.Equal("未进行历史核销连连对", result.body);
        }
    }
}
