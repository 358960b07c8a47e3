/*
 * Copies a declaration's first result table, sorting rows by getGoodCounter when that column
 * exists, and passes the copy to Update_vfp. If Update_vfp sets the flag, the declaration number
 * and back-tax amount are appended to the shared message.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using ETRIMP_BusinessLogic;
    using ElraDor.Helper;
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        public void Ins_fk_new(Declare dec, StringBuilder strMsg, string sb_ym = "")
        {
            bool flag = false;
            if (dec.Result != null)
            {
                if (dec.Result.Tables.Count > 0 && dec.Result.Tables[0].Rows.Count > 0)
                {
                    // Clone copies only the schema, so rows are merged in below.
                    DataTable dt = dec.Result.Tables[0].Clone();
                    try
                    {
                        if (dt.Columns.Contains("getGoodCounter"))
                            dt.Merge(dec.Result.Tables[0].Select("", "getGoodCounter").CopyToDataTable());
                        else
                            dt.Merge(dec.Result.Tables[0]);
                        Update_vfp(dt, dec.SWDM, ref flag, false, sb_ym);
                    }
                    finally
                    {
                        if (dt != null)
                            dt.Dispose();
                    }
                    if (flag)
                    {
                        string str = dec.DeclareNo;
                        // A number already present in the message is not appended again. It is
                        // left-padded with full-width spaces to 13 characters.
                        if (!strMsg.ToString().Contains(str))
                            strMsg.Append("申报号:" + str.PadLeft(13, '\u3000') + " 补税金额：" + dec.Total_BuShui.ToString().PadLeft(6, ' ') + "\r\n");
                    }
                }
            }
        }
    }
}
