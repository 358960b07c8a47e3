using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Entities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

// Both test classes point the process-wide local database settings (GlobalSystemParam, DataDirectory) at their own file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalraRel.Tests
{
    /// <summary>
    /// A manual match of one customs declaration with one invoice: the insert/flag statements the matching
    /// screen's submit writes, run together, on a temporary local database holding the tables with the
    /// columns the program writes. (The undo's statements name a server database, QF_FORM_JG.dbo, and do
    /// not run on the local database.)
    /// </summary>
    public class ManualMatchingTests : IDisposable
    {
        private static readonly string Year = DateTime.Now.Year.ToString();
        private readonly string dir;
        private readonly DataOperate db;

        public ManualMatchingTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "zalrarel-match-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "match-key" };
            db = new DataOperate();
            db.ExecuteSql(ImportTable("Import_info_Y" + Year));
            db.ExecuteSql(ExportTable("Export_info_Y" + Year));
            db.ExecuteSql("create table wm_bgd_kxsb (ldlp_no varchar(20), sb_ym varchar(6), sb_pc varchar(4), bgd_no varchar(30))");
        }

        private static string ImportTable(string name)
        {
            return "create table " + name + " (tsjh_ID varchar(40), ldlp_no varchar(20), sz varchar(10), dpcode_ID varchar(40), dpcode varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20),"
                + " fpcode_ID varchar(40), fp_dm varchar(20), zyfp_no varchar(30), fp_flag varchar(2), ghfns_no varchar(30), kpdate datetime, cmcode varchar(20), cmname varchar(100), cmunit varchar(10),"
                + " qnt decimal(18,4), amt decimal(18,2), sl decimal(18,4), zsl varchar(10), se decimal(18,2), tsl decimal(18,4), ts_amt decimal(18,2), zysp_no varchar(30), ywlxcode varchar(10), ywlx varchar(20),"
                + " note varchar(200), bgd_no varchar(30), sjly varchar(10), dzfp_no varchar(30))";
        }

        private static string ExportTable(string name)
        {
            return "create table " + name + " (tssb_ID varchar(40), ldlp_no varchar(20), dpcode_ID varchar(40), dpcode varchar(20), sb_ym varchar(6), sb_pc varchar(4), sb_no varchar(20),"
                + " hgdjc_no varchar(30), inv_no varchar(30), bgd_no varchar(30), lj_date datetime, usd_amt decimal(18,2), usd_hl decimal(18,4), rmb_amt decimal(18,2), hxd_no varchar(30), cmcode varchar(20),"
                + " cmname varchar(100), hgcmname varchar(100), cmunit varchar(10), sbcmcode varchar(20), sbcmname varchar(100), qnt decimal(18,4), ts_qnt varchar(20), ts_pri varchar(20), ckjh_amt varchar(20),"
                + " tsl varchar(10), zzs_ts_amt varchar(20), xfs_ts_amt varchar(20), ywlxcode varchar(10), ywlx varchar(20), dlzm_no varchar(30), yqshzm_no varchar(30), dzbq_flag varchar(2), xxbq_flag varchar(2),"
                + " note varchar(200), sjly varchar(10))";
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static ImportDetails Invoice(string batch)
        {
            return new ImportDetails { tsjh_ID = "J-" + batch, ldlp_no = "7", sz = "01", sb_ym = "202401", sb_pc = batch, sb_no = "0001", fpcode_ID = "F1", fp_dm = "3300", zyfp_no = "3300-0001",
                fp_flag = "1", ghfns_no = "91330000SUP", kpdate = new DateTime(2024, 1, 5), cmcode = "7208", cmname = "Steel coil", cmunit = "kg", qnt = 10m, amt = 1000m, sl = 0.13m, se = 130m, tsl = 0.13m, ts_amt = 130m, note = "O'Neil" };
        }

        private static ExportDetails Declaration(string batch)
        {
            return new ExportDetails { tssb_ID = "S-" + batch, ldlp_no = "7", sb_ym = "202401", sb_pc = batch, sb_no = "0001", hgdjc_no = "3300-0001", bgd_no = "530120240000001", lj_date = new DateTime(2024, 1, 20),
                usd_amt = 200m, usd_hl = 7.1m, rmb_amt = 1420m, hxd_no = "H1", cmcode = "7208", cmname = "Steel coil", qnt = 10m };
        }

        [Fact]
        public void ManualMatchOfOneDeclarationWithOneInvoiceIsWritten()
        {
            var logic = new MatchingDocumentBizLogic();
            var other = Invoice("02");
            Assert.True(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(other), logic.InsertTssb(Declaration("02")) }));

            // The statements the matching screen's submit writes: invoice row, invoice flag, declaration row, declaration flag.
            var invoice = Invoice("01");
            var declaration = Declaration("01");
            Assert.True(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(invoice), logic.UpdateFpPpflag(invoice.fpcode_ID), logic.InsertTssb(declaration), logic.UpdateCkbgdPpflag(declaration.hgdjc_no) }));

            IList<ImportDetails> imported = logic.GetImportData<ImportDetails>("7", "202401", "01");
            Assert.Single(imported);
            Assert.Equal("O'Neil", imported[0].note);
            Assert.Equal(1000m, imported[0].amt);
            Assert.Equal("0", imported[0].fp_flag);
            Assert.Equal("", imported[0].zyfp_no);
            IList<ExportDetails> exported = logic.GetExportData<ExportDetails>("ldlp_no='7' and sb_ym='202401' and sb_pc='01'");
            Assert.Single(exported);
            Assert.Equal("530120240000001", exported[0].bgd_no);
            Assert.Equal("", exported[0].hxd_no);
            Assert.Single(logic.GetImportData<ImportDetails>("7", "202401", "02"));
        }

        [Fact]
        public void NewEditionSubmitWritesThePairIntoTheTablesTheScreenRenamesItsRowsTo()
        {
            // The new-edition submit (ManuallyConfigureTheFormViewModel.15) renames ExportDetails/ImportDetails
            // in the statements it builds and hands them on; here they run on the local database.
            var logic = new MatchingDocumentBizLogic();
            db.ExecuteSql(ImportTable("ImportDetailsTarget"));
            db.ExecuteSql(ExportTable("ExportDetailsTarget"));
            var invoice = Invoice("01");
            var declaration = Declaration("01");

            Assert.True(logic.ExcuteSQLSearch(new List<string> {
                logic.InsertExportDetails(declaration).Replace("ExportDetails", "ExportDetailsTarget"),
                logic.InsertImportDetails(invoice).Replace("ImportDetails", "ImportDetailsTarget") }));

            ImportDetails imported = logic.QueryDataList<ImportDetails>("select * from ImportDetailsTarget").Single();
            Assert.Equal("O'Neil", imported.note);
            Assert.Equal(1000m, imported.amt);
            Assert.Equal("3300-0001", imported.zyfp_no);
            Assert.Equal(new DateTime(2024, 1, 5), imported.kpdate);
            ExportDetails exported = logic.QueryDataList<ExportDetails>("select * from ExportDetailsTarget").Single();
            Assert.Equal("530120240000001", exported.bgd_no);
            Assert.Equal(1420m, exported.rmb_amt);
            Assert.Equal("H1", exported.hxd_no);
            Assert.Empty(logic.GetImportData<ImportDetails>("7", "202401", "01"));
        }

        [Fact]
        public void AFailingStatementLeavesTheWholeMatchUnwritten()
        {
            var logic = new MatchingDocumentBizLogic();
            db.ExecuteSql("drop table Export_info_Y" + Year);
            var invoice = Invoice("01");

            Assert.False(logic.ExcuteSQLSearch(new List<string> { logic.InsertTsJh(invoice), logic.UpdateFpPpflag(invoice.fpcode_ID), logic.InsertTssb(Declaration("01")) }));
            Assert.Empty(logic.GetImportData<ImportDetails>("7", "202401", "01"));
        }
    }
}
