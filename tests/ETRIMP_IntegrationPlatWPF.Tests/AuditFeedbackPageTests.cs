using System;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The audit-feedback page (AuditingFeedbackViewModel, shown in UserAuditingFeedback): when the company's local
    /// database is there, the page's constructor (.FieldsAndConstructor) lists the feedback rows stored in it (shyd_fk), and the
    /// page's query button (btnBgdQuery_Click -> FilterFeedBackList, .WindowActions) narrows the list to the rows whose check
    /// result id holds the typed text (the combo index stays at its first value, 1); an empty query shows them all again.
    /// </summary>
    [Collection("platform files")]
    public class AuditFeedbackPageTests : IDisposable
    {
        private readonly LocalDatabase local = new LocalDatabase("jt034-feedback");
        private readonly string localBase;
        private readonly bool madeLocalBase;

        public AuditFeedbackPageTests()
        {
            // the page loads the local rows only where the local database stands in the program folder
            localBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName);
            if (!File.Exists(localBase))
            {
                File.WriteAllBytes(localBase, new byte[0]);
                madeLocalBase = true;
            }
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            if (madeLocalBase) File.Delete(localBase);
            local.Dispose();
        }

        [Fact]
        public void Stored_feedback_is_listed_and_the_query_narrows_it()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("insert into shyd_fk (ID, ChkResId, PersonId, TableName, FkStatus) values ('1', 'R2024-001', 'P1', 'CKBGD', 1)");
            db.ExecuteSql("insert into shyd_fk (ID, ChkResId, PersonId, TableName, FkStatus) values ('2', 'R2024-002', 'P2', 'CKBGD', 0)");
            db.ExecuteSql("insert into shyd_fk (ID, ChkResId, PersonId, TableName, FkStatus) values ('3', 'R2023-009', 'P3', 'JKFP', 0)");

            AuditingFeedbackViewModel page = (AuditingFeedbackViewModel)Activator.CreateInstance(typeof(AuditingFeedbackViewModel), true);
            Assert.Equal(3, page.shfkList.Count);

            page.QueryBgdNo = "2024";
            page.btnBgdQuery_Click.Execute(null);
            Assert.Equal(new[] { "1", "2" }, page.shfkList.Select(r => r.ID).OrderBy(i => i).ToArray());

            page.QueryBgdNo = "";
            page.btnBgdQuery_Click.Execute(null);
            Assert.Equal(3, page.shfkList.Count);
        }
    }
}
