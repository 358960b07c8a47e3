using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using Xunit;
using static ETRIMP_Common.CommonEnum;

namespace DradaZo.Tests
{
    /// <summary>
    /// A feedback file read into the local database through FeedbackReadIn in the order
    /// IntelligentBussinessInformationCheckScore.ReadInAuditingFeedbackFile / FK_NewRead / ProcessFeedbackResult
    /// call it (the SysInfo check between them reads hidden column names and is left out), on a temporary SQLite database.
    /// </summary>
    [Collection("LocalDatabase")]
    public class FeedbackReadInTests : IDisposable
    {
        private readonly string dir;
        private readonly string marker;
        private readonly bool madeMarker;

        public FeedbackReadInTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "dradazo-fk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            marker = AppDomain.CurrentDomain.BaseDirectory + "ScriptAssistant.exe";
            if (!File.Exists(marker))
            {
                File.WriteAllBytes(marker, new byte[0]);
                madeMarker = true;
            }
            GlobalSystemParam.isNotServers = true;
            GlobalSystemParam.EncryptInfo = new EncryptEntity { DBKey = "dradazo-test" };
        }

        public void Dispose()
        {
            if (madeMarker) File.Delete(marker);
            Directory.Delete(dir, true);
        }

        private object[] Read(FeedbackReadIn reader, string file, out feedback fk, out DataSet data)
        {
            List<string> files = reader.CheckFile(Path.Combine(dir, "unpack"), file);
            object[] obj = { FeedBackErrorMsgType.ERROR_NONE, new feedback(), new DataSet(), files };
            obj = reader.CheckFkXmlData(obj);
            Assert.Equal(FeedBackErrorMsgType.ERROR_NONE, (FeedBackErrorMsgType)obj[0]);
            data = (DataSet)obj[2];
            object[] parsed = reader.CreatObjXmlData_ZS((feedback)obj[1], (XmlDocument)obj[3]);
            fk = (feedback)parsed[0];
            Dictionary<string, Declare> declarations = (Dictionary<string, Declare>)parsed[2];
            reader.ViewMsg_ZS(fk, declarations);
            object[] slots = { declarations, new StringBuilder(), fk, FeedBackErrorMsgType.ERROR_NONE };
            return reader.MakeZsFkData(fk, reader.GetZScfbHashRule(), slots);
        }

        [Fact]
        public void FeedbackRowsGoIntoTheLocalTable()
        {
            DataOperate db = new DataOperate();
            db.ExecuteSql("create table SysInfo (qy_dm text)");
            db.ExecuteSql("create table fk_result (sb_no text, fk_flag text)");
            string file = Path.Combine(dir, "fk.xml");
            File.WriteAllText(file, "<NewDataSet><SysInfo><qy_dm>Q1</qy_dm></SysInfo>"
                + "<fk_result><sb_no>001</sb_no><fk_flag>1</fk_flag><note>not kept</note></fk_result>"
                + "<fk_result><sb_no>002</sb_no><fk_flag>0</fk_flag></fk_result></NewDataSet>");
            FeedbackReadIn reader = new FeedbackReadIn();

            object[] slots = Read(reader, file, out feedback fk, out DataSet data);
            Assert.True(((feedback)slots[2]).errflag);
            Assert.Equal("2", fk.CountText);
            Assert.True(reader.ImpFkDataMZ(fk, reader.GetZScfbHashRule(), data));
            object[] receipt = reader.FK_InMain_ZS(fk);

            Assert.Equal(FeedBackErrorMsgType.ERROR_NONE, (FeedBackErrorMsgType)receipt[0]);
            List<feedback> records = ((Dictionary<feedback, List<feedback>>)receipt[1])[fk];
            Assert.Equal("fk_result", records[0].TabMeanText);
            Assert.Equal("2", records[0].CountText);
            DataTable rows = db.QueryDataSet("select sb_no, fk_flag from fk_result order by sb_no").Tables[0];
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("1", rows.Rows[0]["fk_flag"].ToString());
            Assert.Equal("002", rows.Rows[1]["sb_no"].ToString());
        }

        [Fact]
        public void FeedbackForATableTheDatabaseLacksIsRefused()
        {
            new DataOperate().ExecuteSql("create table SysInfo (qy_dm text)");
            string file = Path.Combine(dir, "fk.xml");
            File.WriteAllText(file, "<NewDataSet><SysInfo><qy_dm>Q1</qy_dm></SysInfo><no_such_table><sb_no>001</sb_no></no_such_table></NewDataSet>");
            FeedbackReadIn reader = new FeedbackReadIn();

            object[] slots = Read(reader, file, out feedback fk, out DataSet data);

            Assert.False(fk.errflag);
            Assert.Equal(FeedBackErrorMsgType.FKSJWXTC, (FeedBackErrorMsgType)slots[3]);
            Assert.Equal(FeedBackErrorMsgType.WFKXX, (FeedBackErrorMsgType)reader.FK_InMain_ZS(fk)[0]);
        }
    }
}
