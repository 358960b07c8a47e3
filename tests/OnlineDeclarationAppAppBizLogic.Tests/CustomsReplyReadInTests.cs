/*
 * Checks how the feedback window reads a customs reply. It builds a temporary SQLite database from
 * the shipped FeedbackReadIn.sql schema and seeds two declaration rows. It then writes a reply
 * XML, reads it with DataSet.ReadXml, and inserts each record into the table named after its
 * element. Finally it runs the feedback logic's update calls in the order the screen uses. The
 * assertions show that only the declaration matching the reply's source code changes. The
 * constructor redirects the data directory, supplies the marker file and sets the global key;
 * Dispose undoes what it created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using Xunit;

namespace OnlineDeclarationAppAppBizLogic.Tests
{
    /// <summary>
    /// The customs reply the feedback window reads (WinYZQFKViewModel.SCNewXmlRead Read_SCNewXML) on a temporary local SQLite
    /// database with the reply schema the logic ships (FeedbackReadIn.sql): the reply's records, read from the file as
    /// the screen reads it (DataSet.ReadXml) and saved under their message names, reach the declaration file through
    /// the logic the read calls after saving.
    /// </summary>
    [Collection("local database")]
    public class CustomsReplyReadInTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        /// <summary>
        /// This records whether the marker was created here, so Dispose never deletes a marker that
        /// was already installed.
        /// </summary>
        private readonly bool madeMarker;

        public CustomsReplyReadInTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "reply-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The trailing separator is kept so that connection strings using the DataDirectory
            // substitution land inside the temp folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            // The existing DataOperate comment ties the database password to this file sitting
            // beside the program, so it is created when absent.
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            // Both static settings must be in place before the first DataOperate is built in the
            // test.
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "reply-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            // Deleting recursively removes the database and the reply file together.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReplyRecordsReachTheDeclarationFile()
        {
            DataOperate db = new DataOperate();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FeedbackReadIn.sql"));
            // The schema is split on ';'. Lines starting with '--' are dropped from each piece,
            // and pieces left blank are skipped, so every remaining piece is executed as one
            // statement.
            foreach (string statement in schema.Split(';').Select(s => string.Join("\n", s.Split('\n').Where(l => !l.TrimStart().StartsWith("--")))).Where(s => s.Trim().Length > 0))
                db.ExecuteSql(statement);
            db.ExecuteSql("insert into d_dec_file (srccode) values ('S001')");
            // S002 gets no reply records, so it should stay unchanged.
            db.ExecuteSql("insert into d_dec_file (srccode) values ('S002')");
            string file = Path.Combine(dir, "reply.xml");
            File.WriteAllText(file, "<Reply>"
                + "<Response_DecResult><srccode>S001</srccode><throughornot>1</throughornot></Response_DecResult>"
                + "<CEIRECEIPT_MAIN><srccode>S001</srccode><brifdata>审结</brifdata></CEIRECEIPT_MAIN>"
                + "<r_sheet_cei_sj><idnum>7</idnum><convencode> C1 </convencode></r_sheet_cei_sj>"
                + "</Reply>");
            DataSet reply = new DataSet();
            // ReadXml infers one table per repeated element under the root: Response_DecResult,
            // CEIRECEIPT_MAIN and r_sheet_cei_sj. Each table's columns come from that element's
            // children.
            reply.ReadXml(file);
            foreach (DataTable t in reply.Tables)
                foreach (DataRow r in t.Rows)
                    db.SqlExecuteNonQuery("insert into " + t.TableName + " (" + string.Join(",", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName))
                        + ") values (" + string.Join(",", t.Columns.Cast<DataColumn>().Select(c => "?")) + ")", r.ItemArray.Select(v => v.ToString()).ToArray());

            FeedBackClassLibrary fdback = new FeedBackClassLibrary();
            IntelligentBussinessInformationCheckScore check = new IntelligentBussinessInformationCheckScore();
            // After saving, the receipt's brifdata is carried onto the matching declaration, which
            // is S001.
            fdback.Update_CeiReceiptData_Brifdata();
            fdback.Upd_d_dec_file_ThroughOrNot("S001", "U");
            DataSet saved = check.Get_All_By_Search("r_sheet_cei_sj", "");
            // Each saved r_sheet_cei_sj row produces an update statement for convencode keyed on
            // idnum, and the statements are then run together.
            check.UpdateNsbData(saved.Tables[0].Rows.Cast<DataRow>().Select(dr => check.Update_sql("r_sheet_cei_sj", dr["convencode"].ToString(), dr["idnum"].ToString(), "idnum")).ToList());

            DataTable decFile = db.Query("select * from d_dec_file order by srccode").Tables[0];
            Assert.Equal("审结", decFile.Rows[0]["brifdata"].ToString());
            Assert.Equal("1", decFile.Rows[0]["throughornot"].ToString());
            // The through flag comes from the reply's Response_DecResult. The 'U' is the value
            // passed in the call above.
            Assert.Equal("U", decFile.Rows[0]["djlx"].ToString());
            Assert.Equal(string.Empty, decFile.Rows[1]["brifdata"].ToString());
            // The unmatched declaration keeps empty cells in both columns.
            Assert.Equal(string.Empty, decFile.Rows[1]["throughornot"].ToString());
            Assert.Equal("C1", db.Query("select convencode from r_sheet_cei_sj where idnum = '7'").Tables[0].Rows[0][0].ToString());
        }
    }
}
