using System.Data;
using System.Text;
using ETRIMP.Tests;
using ETRIMP_BusinessLogic;
using Xunit;
using ZaltaVik.ViewModel;

namespace ZaltaVik.Tests
{
    /// <summary>
    /// The feedback window's score pass (WinYZQFKViewModel.ScoresAndXml Upd_BafbFk) on the local database: a type id's score is kept
    /// in TB_SCORE once, however often the same feedback is read in, and a feedback whose rows carry no report name
    /// is read in without a score.
    /// </summary>
    public class ScoreFeedbackTests
    {
        private static Declare Scores(string reportName, string typeId, string score)
        {
            DataSet results = new DataSet();
            DataTable table = results.Tables.Add("TE_RESULTS");
            table.Columns.Add("REPORT_NAME");
            table.Columns.Add("Ent_TypeId");
            table.Columns.Add("Score");
            table.Rows.Add(reportName, typeId, score);
            return new Declare("TE_RESULTS", "TE_RESULTS", "评分", results);
        }

        [Fact]
        public void ScoreOfATypeIsStoredOnceAcrossReads()
        {
            using (LocalDatabase local = new LocalDatabase("zaltavik-score"))
            {
                local.CreateTables("FeedbackReadIn.sql");
                WinYZQFKViewModel vm = new WinYZQFKViewModel();

                vm.Upd_BafbFk(Scores("", "110000", "80"), new StringBuilder());
                Assert.Empty(local.Db.ExcuteData("select Ent_name from TB_SCORE").Tables[0].Rows);

                vm.Upd_BafbFk(Scores("企业评分", "110000", "80"), new StringBuilder());
                vm.Upd_BafbFk(Scores("企业评分", "110000", "90"), new StringBuilder());

                DataTable rows = local.Db.ExcuteData("select Ent_name, Score from TB_SCORE").Tables[0];
                Assert.Single(rows.Rows);
                Assert.Equal("110000", rows.Rows[0]["Ent_name"].ToString());
                Assert.Equal("90", rows.Rows[0]["Score"].ToString());
            }
        }
    }
}
