using System;
using System.Data;
using System.Linq;
using ETRIMP.Tests;
using Xunit;

namespace MiroMex.Tests
{
    /// <summary>
    /// The duplicate check of 006's customs-file read-in (ReadInViewModel.FileImport ImportFiles): the keys it builds
    /// (declaration number + item number, quoted and comma-joined, quotes doubled) find the stored lines of
    /// t_ckbgd_info (GetDisassemblyPartVoucherData), and with 覆盖 the found keys mark them merged
    /// (UpdateMergerBgdFlag), on a temporary local database holding the shipped schema (CustomsDeclaration.sql).
    /// </summary>
    public class ReadInMergeTests : IDisposable
    {
        private readonly LocalDatabase local;

        public ReadInMergeTests()
        {
            local = new LocalDatabase("bgdmerge-key");
            local.CreateTables("CustomsDeclaration.sql");
            local.Db.ExecuteSql("insert into t_ckbgd_info (bgd_no, spxh) values ('530120240000000001', '03'), ('O''Neil', '01'), ('530120240000000002', '01')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void TheStoredLinesOfTheKeysAreFoundAndMarkedMerged()
        {
            CustomerDeclarationQuery query = new CustomerDeclarationQuery();

            DataTable found = query.GetDisassemblyPartVoucherData("'53012024000000000103','O''Neil01','x'' or ''1''=''1'").Tables[0];
            Assert.Equal(new[] { "530120240000000001 03", "O'Neil 01" }, found.Rows.Cast<DataRow>().Select(r => r["B_NO"] + " " + r["YSD_NO"]).OrderBy(k => k).ToArray());

            query.UpdateMergerBgdFlag("'53012024000000000103','O''Neil01'");
            DataTable merged = local.Db.QueryData("select bgd_no from t_ckbgd_info where merger_flag = '1' order by bgd_no").Tables[0];
            Assert.Equal(new[] { "530120240000000001", "O'Neil" }, merged.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
        }
    }
}
