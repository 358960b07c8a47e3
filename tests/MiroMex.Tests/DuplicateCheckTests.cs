using System;
using System.Data;
using ETRIMP.Tests;
using ETRIMP_Common;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The duplicate check (CustomerDeclarationQuery.SelectDuplicateData) outside AMCOS for a month other than
    /// 广州关区查询年月: the pre-check statuses (TB_CD_SBZT), the connection row of the checked table
    /// (TMP_DB_CONNECT) and the checked table itself, on a temporary local database; no schema ships these
    /// tables, so the test makes them with the columns the statement names.
    /// </summary>
    public class DuplicateCheckTests : IDisposable
    {
        private readonly LocalDatabase local;

        public DuplicateCheckTests()
        {
            local = new LocalDatabase("bgddup-key");
            local.Db.ExecuteSql("create table TB_CD_SBZT (SBNO text, BGDH text, ServerName text, SBYM text)");
            local.Db.ExecuteSql("create table TMP_DB_CONNECT (DBNAME text, DLTM text)");
            local.Db.ExecuteSql("create table T_SBYS_DUP (SBNL text, BGDH text, DLBS text)");
            local.Db.ExecuteSql("insert into TB_CD_SBZT values ('S1', '530120240000000001', 'SRV', '202401')");
            local.Db.ExecuteSql("insert into TMP_DB_CONNECT values ('DB1', 'T_SBYS_DUP')");
            local.Db.ExecuteSql("insert into T_SBYS_DUP values ('S1', '530120240000000001', '1')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheCheckOfANormalMonthFindsTheStoredDeclaration()
        {
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ForeignTrade;

            DataTable found = new CustomerDeclarationQuery().SelectDuplicateData("T_SBYS_DUP", "查询年月", "202401", "S1").Tables[0];

            Assert.Equal(1, found.Rows.Count);
            Assert.Equal("1", found.Rows[0]["DLBS"].ToString());
            Assert.Equal("DB1", found.Rows[0]["DBNAME"].ToString());
        }
    }
}
