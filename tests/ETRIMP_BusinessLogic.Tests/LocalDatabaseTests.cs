/*
 * Builds a temporary local database from the tables of BusinessLogic.sql and SystemInfo.sql. It
 * seeds one weekly USD amount for 202401 and two batch rows of YHSB_HZW_ZL, then runs declaration,
 * CA password, code table, enterprise, configuration and restore logic against it. Several of
 * these methods write their results into GlobalSystemParam or SysInformation statics, which the
 * tests read back after each call. The GlobalSystemParam collection keeps them from running
 * alongside other tests that use those statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace ETRIMP_BusinessLogic.Tests
{
    // Declaration figures and the CA password check on a small local (SQLite) database, reached the
    // way the installed program reaches it (DataConfig.xml, local mode).
    [Collection("GlobalSystemParam")]
    public class LocalDatabaseTests : IDisposable
    {
        private readonly LocalDatabase local;

        public LocalDatabaseTests()
        {
            local = new LocalDatabase("bizlogic");
            local.CreateTables("BusinessLogic.sql", "SystemInfo.sql");
            var db = local.Db;
            db.ExecuteSql("insert into sb_mx_xz_weekDeclare (sb_ym, usd_amt) values ('202401', '12.345')");
            // Two batches of 202401 with different figures, so each result shows which batch was
            // read.
            db.ExecuteSql("insert into YHSB_HZW_ZL (sb_ym, sb_pc, 统计数量, 申报金额, 申报毛重) values ('202401', '01', '3', '1500.5', '20')");
            db.ExecuteSql("insert into YHSB_HZW_ZL (sb_ym, sb_pc, 统计数量, 申报金额, 申报毛重) values ('202401', '02', '7', '99', '1')");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        [Fact]
        public void UsdAmountOfTheMonthIsRoundedHalfAwayFromZero()
        {
            var logic = new DeclarationDataBusinessLogic();
            // 12.345 becomes 12.35, where rounding half to even would give 12.34. A month with no
            // row and a month containing a quote both give 0.00.
            Assert.Equal("12.35", logic.GetUsdAmt("202401"));
            Assert.Equal("0.00", logic.GetUsdAmt("202402"));
            Assert.Equal("0.00", logic.GetUsdAmt("2024'01"));
        }

        [Fact]
        public void BatchStatisticsFollowTheEnterpriseType()
        {
            var logic = new DeclarationDataBusinessLogic();
            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.QUARATOR;
            // Under QUARATOR the figures of batch 02 come back as strings, and a batch with no row
            // gives an empty dictionary.
            Dictionary<string, object> amt = logic.GetUpdataAmt("202401", "02");
            Assert.Equal("7", amt["统计数量"]);
            Assert.Equal("99", amt["申报金额"]);
            Assert.Empty(logic.GetUpdataAmt("202403", "01"));

            GlobalSystemParam.TheEnterpriseExportType = CommonEnum.EnterpriseExportType.ProduceAutotrophy;
            // ProduceAutotrophy gives an empty dictionary even for a batch that exists.
            Assert.Empty(logic.GetUpdataAmt("202401", "02"));
        }

        [Fact]
        public void CaCheckRequiredWithoutPasswordRefuses()
        {
            var db = new DataOperate();
            // With PARAMTYPE 1 an empty crypt_ca_pwd is accepted. Switching PARAMTYPE to 0 turns
            // the same empty password into a refusal with the message shown.
            db.ExecuteSql("insert into HL_KPS_P_CONFIG (config_id, property, crypt_ca_pwd, PARAMTYPE) values ('101', '加密码', '', '1')");
            string msg;
            Assert.True(new PlatformProcessing().BizCheckCaPwd(out msg));

            db.ExecuteSql("update HL_KPS_P_CONFIG set PARAMTYPE = '0'");
            Assert.False(new PlatformProcessing().BizCheckCaPwd(out msg));
            Assert.Equal("用户尚未设置CA密码!", msg);
        }

        [Fact]
        public void BusinessTypesAndCodeTablesLoadFromTheLocalDatabase()
        {
            var db = new DataOperate();
            // Five business type codes. CollectionYwlx is expected to keep A and B, and
            // CollectionYwlxWzf to keep 1, A, B and K in that order. 6 appears in neither.
            foreach (var c in new[] { "A", "1", "6", "K", "B" })
                db.ExecuteSql("insert into BusinessTypecode (typecode, typecodedesc) values ('" + c + "', 'x')");
            db.ExecuteSql("insert into TradeMode (tdcode, tdname) values ('0110', 'general')");

            var logic = new PlatformProcessing();
            logic.GetCollectionYwlx();
            Assert.Equal(new[] { "A", "B" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(GlobalSystemParam.CollectionYwlx, m => m.Typecode)));
            Assert.Equal(new[] { "1", "A", "B", "K" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(GlobalSystemParam.CollectionYwlxWzf, m => m.Typecode)));

            // InitMB is given the TradeMode query and is expected to fill TdCodeList with its one
            // row.
            logic.InitMB(new[] { "Select * From TradeMode" });
            Assert.Equal("0110", Assert.Single(GlobalSystemParam.TdCodeList).tdcode);
        }

        [Fact]
        public void EnterpriseInfoIsReadFromTheLocalDatabase()
        {
            var db = new DataOperate();
            db.ExecuteSql("insert into enterprice_info (cpcode, cpname) values ('C001', 'Test Co')");
            // GetEnterpriceInfo is expected to return the single enterprise row, and GetSbVersion
            // the sb_version stored after it.
            var list = new SystemInfo().GetEnterpriceInfo();
            Assert.Equal("C001", Assert.Single(list).cpcode);

            db.ExecuteSql("insert into systeminfo (sb_version) values ('2.5')");
            Assert.Equal("2.5", new SystemInfo().GetSbVersion());
        }

        [Fact]
        public void CompanyLoginLoadsTheSystemConfiguration()
        {
            var db = new DataOperate();
            db.ExecuteSql("insert into T_SYS_CONFIGURATION (BackupPath, CheckWithOutExport, AllowedPackagesFilePath) values ('D:\\bak', '1', 'pkg')");
            // SysCfgInfo is cleared before and after the call, so the values seen come from this
            // call and none leak into other tests.
            SysInformation.SysCfgInfo = null;
            PlatformProcessing.SetCommonSysCfgInfo();
            Assert.Equal("D:\\bak", SysInformation.SysCfgInfo.BackupPath);
            Assert.Equal("1", SysInformation.SysCfgInfo.CheckWithOutExport);
            // AllowedPackagesFilePath is expected under CheckDiskType, not directly on SysCfgInfo.
            Assert.Equal("pkg", SysInformation.SysCfgInfo.CheckDiskType.AllowedPackagesFilePath);
            SysInformation.SysCfgInfo = null;
        }

        [Fact]
        public void RestoreClearsTheBufferRowsOfTheOtherDeclarationKinds()
        {
            var db = new DataOperate();
            // Three buffer rows marked 0, 1 and 2. Under BITStudy, the restore should leave only
            // the row marked 2.
            db.ExecuteSql("insert into t_sys_buffer values ('0'); insert into t_sys_buffer values ('1'); insert into t_sys_buffer values ('2')");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.BITStudy;
            Assert.True(new PlatformProcessing().BackupRestoreUpdateBgd());
            Assert.Equal("2", db.ExecuteScalar("select group_concat(STR5) from t_sys_buffer").ToString());
        }
    }
}
