using System;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The audit-feedback page (AuditingFeedbackViewModel, shown in UserAuditingFeedback): when the company's local
    /// database is there, the page's constructor (MilaVik .cs) lists the feedback rows stored in it (shyd_fk), and the
    /// page's query button (btnBgdQuery_Click -> FilterFeedBackList, E .12) narrows the list to the rows whose check
    /// result id holds the typed text (the combo index stays at its first value, 1); an empty query shows them all again.
    /// </summary>
    [Collection("platform files")]
    public class AuditFeedbackPageTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;
        private readonly string localBase;
        private readonly bool madeLocalBase;

        public AuditFeedbackPageTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "jt034fk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            // the page loads the local rows only where the local database stands in the program folder
            localBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName);
            if (!File.Exists(localBase))
            {
                File.WriteAllBytes(localBase, new byte[0]);
                madeLocalBase = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "jt034-feedback" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            if (madeLocalBase) File.Delete(localBase);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Stored_feedback_is_listed_and_the_query_narrows_it()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table shyd_fk (ID text, ChkResId text, PersonId text, TableName text, FkStatus integer)");
            db.ExecuteSql("insert into shyd_fk values ('1', 'R2024-001', 'P1', 'CKBGD', 1)");
            db.ExecuteSql("insert into shyd_fk values ('2', 'R2024-002', 'P2', 'CKBGD', 0)");
            db.ExecuteSql("insert into shyd_fk values ('3', 'R2023-009', 'P3', 'JKFP', 0)");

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
