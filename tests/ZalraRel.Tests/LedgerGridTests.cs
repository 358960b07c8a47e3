using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace ZalraRel.Tests
{
    /// <summary>
    /// The 036 calls behind the ledger grid's delete, the template download and the detail search's
    /// filtered query (MachineAccountViewModel, DownloadTemplateViewModel, DetailsSearchViewModel), on a
    /// temporary local database.
    /// </summary>
    public class LedgerGridTests : IDisposable
    {
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly string dir;
        private readonly DataOperate db;

        public LedgerGridTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "zalrarel-grid-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "grid-key" };
            db = new DataOperate();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LedgerDeleteRemovesOnlyTheSelectedRows()
        {
            db.ExecuteSql("create table mac_info (ID varchar(40), note varchar(20))");
            db.ExecuteSql("insert into mac_info values ('L1','a')");
            db.ExecuteSql("insert into mac_info values ('L2','b')");
            db.ExecuteSql("insert into mac_info values ('L3','c')");

            // As DeleteSelectedData: one statement per selected ledger_ID, run together.
            var logic = new MatchingDocumentBizLogic();
            logic.DeleteMachineDataSqlList(new List<string> { logic.DeleteMachineDataSql("L1"), logic.DeleteMachineDataSql("L3") });

            DataTable left = db.Query("select ID from mac_info").Tables[0];
            Assert.Single(left.Rows);
            Assert.Equal("L2", left.Rows[0]["ID"]);
        }

        [Fact]
        public void TemplateDownloadTakesTheImportedDeclarationsOnlyWhenThereAreSeveral()
        {
            db.ExecuteSql("create table Export_info_Y" + Year + " (bgd_no varchar(30), sjly varchar(10))");
            db.ExecuteSql("insert into Export_info_Y" + Year + " values ('B1','1')");
            db.ExecuteSql("insert into Export_info_Y" + Year + " values ('B2','0')");
            var logic = new MatchingDocumentBizLogic();
            Assert.Equal(0, logic.GetTempBgdNo().Rows.Count);

            db.ExecuteSql("insert into Export_info_Y" + Year + " values ('B3','1')");
            Assert.Equal(2, logic.GetTempBgdNo().Rows.Count);
        }

        [Fact]
        public void DetailSearchWithAConditionQueriesEachSideOnItsOwnTable()
        {
            db.ExecuteSql("create table Import_info_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20), bgd_no varchar(30))");
            db.ExecuteSql("create table Export_info_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20), bgd_no varchar(30))");
            db.ExecuteSql("insert into Import_info_Y" + Year + " values ('7','202401','01','0001','I1')");
            db.ExecuteSql("insert into Import_info_Y" + Year + " values ('7','202402','01','0002','I2')");
            db.ExecuteSql("insert into Export_info_Y" + Year + " values ('7','202401','01','0001','E1')");
            db.ExecuteSql("insert into Export_info_Y" + Year + " values ('7','202403','01','0003','E3')");

            var logic = new MatchingDocumentBizLogic();
            IList<ExportDetails> import = logic.GetImportData<ExportDetails>("sb_ym = '202402'");
            IList<ExportDetails> export = logic.GetExportData<ExportDetails>("sb_ym = '202403'");

            Assert.Single(import);
            Assert.Equal("I2", import[0].bgd_no);
            Assert.Single(export);
            Assert.Equal("E3", export[0].bgd_no);
        }
        [Fact]
        public void DetailSearchFirstQuerySumsEachBatchAndTakesTheFirstInvoiceOfEachNumber()
        {
            db.ExecuteSql("create table Import_info_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20), fp_num int, amt decimal(18,2), se decimal(18,2), tsl decimal(18,2))");
            db.ExecuteSql("create table dbts_info_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20), amt decimal(18,2), se decimal(18,2), tsl decimal(18,2))");
            db.ExecuteSql("create table Ledger_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), bgd_no varchar(30), bghtgs_amt decimal(18,2), bghhwse decimal(18,2), bghtgsl decimal(18,2))");
            db.ExecuteSql("create table INVOICE_Y" + Year + " (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), qsyjbh varchar(20), hgq_amt decimal(18,2), hgq_se decimal(18,2), kjsj varchar(20))");
            db.ExecuteSql("insert into Import_info_Y" + Year + " values ('7','202401','01','0001',2,100,13,9)");
            db.ExecuteSql("insert into Import_info_Y" + Year + " values ('7','202401','01','0001',3,50,6.5,4.5)");
            db.ExecuteSql("insert into dbts_info_Y" + Year + " values ('7','202401','01','0001',150,19.5,13.5)");
            db.ExecuteSql("insert into Ledger_Y" + Year + " values ('7','202401','01','B1',150,19.5,13.5)");
            db.ExecuteSql("insert into INVOICE_Y" + Year + " values ('7','202401','01','Q1',150,19.5,'2024-01-02')");
            db.ExecuteSql("insert into INVOICE_Y" + Year + " values ('7','202401','01','Q1',999,99,'2024-01-05')");

            // As DetailsSearchViewModel.LoadFirstSearchData / FirstSearch (no condition): the
            // window function of the given SQL runs on this SQLite.
            IList<ExportDetails> rows = new MatchingDocumentBizLogic().GetFirstSearchData<ExportDetails>((string)null);

            Assert.Single(rows);
            Assert.Equal("B1", rows[0].bgd_no);
            Assert.Equal("0001", rows[0].sb_no);
            Assert.Equal(150m, Convert.ToDecimal(rows[0].ts_amt));
        }

            [Fact]
        public void DetailSearchCountsTheRowsOfEachSidesTable()
        {
            db.ExecuteSql("create table ZX_INTERFACEPORTITEM_1V (id varchar(10))");
            db.ExecuteSql("insert into ZX_INTERFACEPORTITEM_1V values ('1')");
            db.ExecuteSql("insert into ZX_INTERFACEPORTITEM_1V values ('2')");

            // As DetailsSearchViewModel.GetTssbDataCurrentCount.
            Assert.Equal(2, new MatchingDocumentBizLogic().QueryDataAmount("ZX_INTERFACEPORTITEM_1V"));
        }
    }
}
