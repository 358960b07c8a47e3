// The period feedback of 014's read-in (WinYZQFKViewModel.16 Zs_dyfk_cl) calls these members, which stand nowhere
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
    }
}
