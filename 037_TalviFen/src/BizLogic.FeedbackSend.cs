// The period feedback of 014's read-in (WinYZQFKViewModel.CollectionPeriodFeedback Zs_dyfk_cl) and its inspection feedback (.WMFeedbackProcessing) call these members, which stand nowhere
// in the repository; written from that caller. The results it hands over are the update statements that
// UpdateTshzFkData built (Upd_lj / Upd_lj_tshz_fbfk); FeedBackData adds the statement flagging a table's rows as
// fed back (flag '1', the column Upd_flag_fk resets); SendFeedBack runs them together.
using System.Collections.Generic;

namespace TalviFen
{
    public partial class BizLogic
    {
        private readonly List<string> feedBackStatements = new List<string>();

        public void SetFeedBackResult(string[] statements)
        {
            feedBackStatements.AddRange(statements);
        }

        public void FeedBackData(string tabName, string where)
        {
            feedBackStatements.Add("update " + tabName + " set flag='1'" + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where));
        }

        public bool SendFeedBack()
        {
            if (feedBackStatements.Count == 0)
                return true;
            bool ok = dataOperate.Update(feedBackStatements.ToArray());
            feedBackStatements.Clear();
            return ok;
        }

        // the inspection feedback (WinYZQFKViewModel.WMFeedbackProcessing fkxxWm_cl)

        /// <summary>the goods number (sp401tbxh) of the first goods row (sp401tbspinfo), "" when none</summary>
        public object GetData_sp401tbspinfo_sp401tbxh()
        {
            System.Data.DataSet ds = dataOperate.Query("select sp401tbxh from sp401tbspinfo");
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0].ToString() : string.Empty;
        }

        /// <summary>the text shown in place of a feedback number the summary lacks</summary>
        public string GetData_prompt_yzqfk12()
        {
            return "未取得反馈编号";
        }

        /// <summary>posts the tables the inspection feedback could not clear as a system notice</summary>
        public void View_Clmrd_ok(string names)
        {
            dataOperate.SqlExecuteNonQuery("insert into mdt_sysinf_yd (msgtype, content, addtime) values (?, ?, ?)",
                new[] { "clmrd", names ?? string.Empty, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }
    }
}
