using System;
using System.Collections.Generic;
using System.Data;
using ETRIMP.Tests;
using ETRIMP_BusinessLogic;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The doubtful-point handling dialog of 014 (WinDoubtHandingViewModel): each row is labelled with its code's name
    /// (003 SimplifyMergeTax.FeedBackYwlxYY), and 确定 writes the handling text of a code and month into its feedback rows
    /// (SimplifyMergeTax.FeedBackDispose), the statements run in one batch by 042's Get_Sql_Query, on a local SQLite
    /// database holding 042's shipped schema.
    /// </summary>
    [Collection("local database")]
    public class DoubtHandlingTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DoubtHandlingTests()
        {
            local = new LocalDatabase("doubt-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void HandlingTextGoesToTheRowsOfItsCodeAndMonth()
        {
            local.Db.ExecuteSql("insert into t_tycode (dic_id, code, name, D) values ('PUBLIC_DM054', 'Y1', '单价异常', 'Y')");
            local.Db.ExecuteSql("insert into shyd_fk (ydcode, sb_ym) values ('Y1', '202401'), ('Y1', '202402'), ('Y2', '202401')");

            Assert.Equal("单价异常", SimplifyMergeTax.FeedBackYwlxYY("Y1"));
            Assert.True(new IntelligentBussinessInformationCheckScore().Get_Sql_Query(new List<string> { SimplifyMergeTax.FeedBackDispose("Y1", "价格'已核实", "202401") }));

            DataTable rows = local.Db.Query("select 处理结果 from shyd_fk order by ydcode, sb_ym").Tables[0];
            Assert.Equal("价格'已核实", rows.Rows[0][0]);
            Assert.Equal(DBNull.Value, rows.Rows[1][0]);
            Assert.Equal(DBNull.Value, rows.Rows[2][0]);
        }
    }
}
