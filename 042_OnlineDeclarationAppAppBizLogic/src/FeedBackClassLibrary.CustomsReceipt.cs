// The updates 014's customs-reply read (WinYZQFKViewModel.SCNewXmlRead Read_SCNewXML) runs on this logic after the reply's
// tables are saved; they stand nowhere in the repository: written from that caller, in the plainest SQL its names
// imply. Each copies what a reply table brought (saved under its message name, see FeedbackReadIn.sql) into the
// local declaration file d_dec_file (or d_jd), matched on srccode; values go in as parameters.
using System.Collections.Generic;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>随附单证: the reply's documents (AGRDOCUMENT) not yet in the document table are added to it</summary>
        public void Add_Query_AGRDOCUMENT_TABLE()
        {
            dataOperate.ExecuteSql("insert into AGRDOCUMENT_TABLE (srccode, docucode, certcode) select a.srccode, a.docucode, a.certcode from AGRDOCUMENT a"
                + " where not exists (select 1 from AGRDOCUMENT_TABLE t where t.srccode = a.srccode and t.docucode = a.docucode and t.certcode = a.certcode)");
        }

        /// <summary>回执: the brief text of the latest receipt (CEIRECEIPT_MAIN) of each declaration</summary>
        public void Update_CeiReceiptData_Brifdata()
        {
            dataOperate.ExecuteSql("update d_dec_file set brifdata = (select c.brifdata from CEIRECEIPT_MAIN c where c.srccode = d_dec_file.srccode order by c.rowid desc limit 1)"
                + " where srccode in (select srccode from CEIRECEIPT_MAIN)");
        }

        /// <summary>审结结果: whether the declaration passed (Response_DecResult), with the reply's kind (djlx)</summary>
        public void Upd_d_dec_file_ThroughOrNot(string srccode, string djlx)
        {
            dataOperate.SqlExecuteNonQuery("update d_dec_file set throughornot = (select r.throughornot from Response_DecResult r where r.srccode = d_dec_file.srccode order by r.rowid desc limit 1), djlx = ?"
                + " where srccode = ? and srccode in (select srccode from Response_DecResult)", new[] { djlx ?? string.Empty, srccode ?? string.Empty });
        }

        /// <summary>备案信息: the record info of the declaration (Response_InfoFddata)</summary>
        public void Upd_d_dec_file_BBInfo(string srccode)
        {
            dataOperate.SqlExecuteNonQuery("update d_dec_file set bbinfo = (select r.bbinfo from Response_InfoFddata r where r.srccode = d_dec_file.srccode order by r.rowid desc limit 1)"
                + " where srccode = ? and srccode in (select srccode from Response_InfoFddata)", new[] { srccode ?? string.Empty });
        }

        /// <summary>分批放行: the batch release number of each declaration released in batches</summary>
        public void Upd_CEI_SYN_FENQIRELEASE_BATCH()
        {
            dataOperate.ExecuteSql("update d_dec_file set fqrelease = (select b.batchno from CEI_SYN_FENQIRELEASE_BATCH b where b.srccode = d_dec_file.srccode order by b.rowid desc limit 1)"
                + " where srccode in (select srccode from CEI_SYN_FENQIRELEASE_BATCH)");
        }

        /// <summary>检验核销: the declaration state (SJ_Jyhx_DeclState_Bodydt) into the inspection records d_jd</summary>
        public void Upd_d_jd_Jyhx()
        {
            dataOperate.ExecuteSql("update d_jd set jyhx = (select s.declstate from SJ_Jyhx_DeclState_Bodydt s where s.srccode = d_jd.srccode order by s.rowid desc limit 1)"
                + " where srccode in (select srccode from SJ_Jyhx_DeclState_Bodydt)");
        }

        /// <summary>通话回执: the monitoring step of each declaration (SJ_On_Entry_Conversation)</summary>
        public void Update_MonitorProcess()
        {
            dataOperate.ExecuteSql("update d_dec_file set monitorprocess = (select s.process from SJ_On_Entry_Conversation s where s.srccode = d_dec_file.srccode order by s.rowid desc limit 1)"
                + " where srccode in (select srccode from SJ_On_Entry_Conversation)");
        }

        /// <summary>the statement that writes a row's converted code and booking number back by its key, its values beside it
        /// (008 WithValues: UpdateNsbData's list runs them as parameters)</summary>
        public string Update_sql(string convencode, string jzdlbh, string key, string keyColumn, string table)
        {
            return EvmeBex.DataOperationFunctions.WithValues("update " + table + " set convencode = ?, jzdlbh = ? where " + keyColumn + " = ?",
                (convencode ?? string.Empty).Trim(), (jzdlbh ?? string.Empty).Trim(), key ?? string.Empty);
        }

        /// <summary>runs the collected update statements together</summary>
        public void UpdateNsbData(List<string> list)
        {
            dataOperate.UserDefineExecute(list);
        }
    }
}
