/*
 * Runs the feedback logic against a temporary local database created from FeedbackReadIn.sql. The
 * main test builds a small declaration table, writes an hx feedback file, reads it with
 * DataSet.ReadXml, and passes the first table to UpdateDeclarationsWithVerification. It then
 * checks which sb_ columns were filled. Smaller tests cover the trade-type lookup, the feedback
 * request record store, column-name mapping for the project feedback table, and the next feedback
 * number.
 */
using System;
using System.Data;
using System.IO;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP.Tests;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// FeedBackClassLibrary (the feedback logic WinYZQFKViewModel holds) on a temporary local SQLite
    /// database: a feedback file, read as the screen reads it (DataSet.ReadXml), is written into the
    /// declaration table by UpdateDeclarationsWithVerification.
    /// </summary>
    [Collection("local database")]
    public class FeedbackReadInTests : IDisposable
    {
        /// <summary>
        /// A fresh database is created for each test and released in Dispose.
        /// </summary>
        private readonly LocalDatabase local;

        public FeedbackReadInTests()
        {
            // the tables of 042's shipped schema (FeedbackReadIn.sql)
            local = new LocalDatabase("feedback-test");
            local.CreateTables("FeedbackReadIn.sql");
        }

        public void Dispose()
        {
            local.Dispose();
        }

        private static string Row(string htNo, string dwmc, string nsrDz, string zdm, string zdf, string nzdf)
        {
            // Each hx row names a field (hx_zdm) along with its old (hx_zdf) and new (hx_nzdf)
            // values. It identifies the declaration by hx_ht_no, or through nsr_dz.
            return "<hx><hx_ht_no>" + htNo + "</hx_ht_no><hx_dwmc>" + dwmc + "</hx_dwmc><nsr_dz>" + nsrDz + "</nsr_dz><hx_zdm>" + zdm
                + "</hx_zdm><hx_zdf>" + zdf + "</hx_zdf><hx_nzdf>" + nzdf + "</hx_nzdf></hx>";
        }

        [Fact]
        public void FeedbackFileRowsUpdateTheMatchingDeclarations()
        {
            // A new DataOperate reaches the database LocalDatabase prepared. The assertions read
            // back through it what the logic wrote.
            DataOperate db = new DataOperate();
            // For a changed field XX, the logic writes the new value to sb_XX and the old value to
            // sb_XX_y.
            db.ExecuteSql("create table sb_tab (ht_no text, sb_nsrmc text, sb_ZYZTDM text, sb_JE text, sb_JE_y text, sb_SL text, sb_SL_y text)");
            // The company name contains an escaped quote, and the feedback row carries the same
            // name unescaped.
            db.ExecuteSql("insert into sb_tab (ht_no, sb_nsrmc) values ('H001', 'A''s Co')");
            db.ExecuteSql("insert into sb_tab (ht_no, sb_nsrmc) values ('H002', 'B Co')");
            string file = Path.Combine(local.Dir, "hxfk.xml");
            File.WriteAllText(file, "<NewDataSet>"
                + Row("H001", "A's Co", "", "ZYZTDM", "无", "02")     // status code: new value into sb_ZYZTDM
                + Row("H001", "A's Co", "", "JE", "100", "120")      // other field: new and old value
                + Row("X9", "B Co", "H002", "SL", "无", "7")          // matched through nsr_dz; "无" old value left out
                + Row("H002", "B Co", "", "JE", "无", "无")           // nothing to write
                + "</NewDataSet>");
            DataSet feedback = new DataSet();
            feedback.ReadXml(file);

            // Four rows go in and three count as changed, because the last row has nothing to
            // write.
            int changed = new FeedBackClassLibrary().UpdateDeclarationsWithVerification(feedback.Tables[0], 0, "sb_tab");

            Assert.Equal(3, changed);
            DataTable a = db.Query("select * from sb_tab where ht_no = 'H001'").Tables[0];
            Assert.Equal("02", a.Rows[0]["sb_ZYZTDM"].ToString());
            Assert.Equal("120", a.Rows[0]["sb_JE"].ToString());
            // For the JE row, the new value 120 goes to sb_JE and the old value 100 to sb_JE_y.
            Assert.Equal("100", a.Rows[0]["sb_JE_y"].ToString());
            DataTable b = db.Query("select * from sb_tab where ht_no = 'H002'").Tables[0];
            Assert.Equal("7", b.Rows[0]["sb_SL"].ToString());
            Assert.Equal(string.Empty, b.Rows[0]["sb_SL_y"].ToString());
            // The H002 JE row had both values as the 无 marker, so sb_JE stays empty.
            Assert.Equal(string.Empty, b.Rows[0]["sb_JE"].ToString());
        }

        [Fact]
        public void StartReadsTheTradeTypeFromTheLocalDatabase()
        {
            // App's first step (DeclarationProgressBizLogic.IsManufacturingOrForeignTrade) on a local
            // database without the ZSYDB declaration schema: no processing-trade mark, so "".
            Assert.Equal(string.Empty, new DeclarationProgressBizLogic().IsManufacturingOrForeignTrade(""));
        }

        [Fact]
        public void FeedbackRequestRecordIsKeptAndFoundByType()
        {
            OnlineDeclarationAppAppBizLogic.YZQFeedbackLogic logic = new OnlineDeclarationAppAppBizLogic.YZQFeedbackLogic();

            // The stored record is later found by its tabType, DZFK.
            Assert.True(logic.InsertRecord(new Entities.YCSBEntities.YZQRecordInfo { yzqfk_record_ID = "R1", sb_ym = "202611", flag = "0", fkzt = "SUCC", tabType = "DZFK" }));

            Entities.YCSBEntities.YZQRecordInfo found = logic.QueryLatestYzqRecord("DZFK");
            Assert.Equal("R1", found.yzqfk_record_ID);
            Assert.Equal("202611", found.sb_ym);
            // No record was stored for TSFK, so the lookup returns null instead of throwing.
            Assert.Null(logic.QueryLatestYzqRecord("TSFK"));
        }

        [Fact]
        public void ProjectFeedbackColumnsMapBetweenFileAndTableNames()
        {
            FeedBackClassLibrary logic = new FeedBackClassLibrary();

            // For the project feedback table, true maps a lower-case name to upper case (f_23 to
            // F_23).
            Assert.Equal("F_23", logic.ReturnField("f_23", true, "项目申报反馈数据"));
            Assert.Equal("f_1", logic.ReturnField("F_1", false, "项目申报反馈数据"));
            // With false, F_1 becomes f_1 but F_2 is returned unchanged, so the mapping differs by
            // column.
            Assert.Equal("F_2", logic.ReturnField("F_2", false, "项目申报反馈数据"));
            // For any other table name, the field name comes back unchanged.
            Assert.Equal("f_23", logic.ReturnField("f_23", true, "其他表"));
        }

        [Fact]
        public void NextFeedbackNumberCarriesIntoLetters()
        {
            FeedBackClassLibrary logic = new FeedBackClassLibrary();

            // Plain digits add one with a carry and keep their width: 9 becomes 10, padded to
            // twelve places.
            Assert.Equal("000000000010", logic.Calculation_sbno("000000000009"));
            // Twelve nines do not overflow to more digits. They wrap to ...0001.
            Assert.Equal("000000000001", logic.Calculation_sbno("999999999999"));
            // In four-character numbers, a carry out of all nines produces letters: 9999 becomes
            // A000, A999 becomes AA00, and a single A steps to B.
            Assert.Equal("A000", logic.Calculation_sbno("9999"));
            Assert.Equal("AA00", logic.Calculation_sbno("A999"));
            Assert.Equal("B", logic.Calculation_sbno("A"));
        }
    }
}
