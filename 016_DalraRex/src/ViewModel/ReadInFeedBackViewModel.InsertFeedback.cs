/*
 * Reads a declaration's first file table into a working copy, ordered by SortNo when that column
 * exists, and hands it to Update_vfp along with the valuation mode and sb_ym. If Update_vfp sets
 * the flag, it appends one line naming the DecId and goods count to the shared message buffer.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Data;
using System.Linq;
using System.Text;
namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>读入反馈表</summary>
        /// <param name="dec">报关单实体</param>
        /// <param name="strMsg">错误信息</param>
        public void Ins_fk_new(Declare dec, StringBuilder strMsg, string sb_ym = "")
        {
            bool flag = false;
            if (dec.files != null)
            {
                if (dec.files.Tables.Count > 0)
                {
                    // Requiring at least one row also means CopyToDataTable never receives an
                    // empty row set, which would throw.
                    if (dec.files.Tables[0].Rows.Count != 0)
                    {
                        flag = false;
                        // Clone copies only the schema, so dt starts empty with the same columns.
                        DataTable dt = dec.files.Tables[0].Clone();
                        try
                        {
                            if (dt.Columns.Contains("SortNo"))
                            {
                                // An empty filter selects every row, and the sort argument orders
                                // them by SortNo.
                                dt.Merge(dec.files.Tables[0].Select("", "SortNo").CopyToDataTable());
                            }
                            else
                            {
                                dt.Merge(dec.files.Tables[0]);
                            }
                            Update_vfp(dt, dec.valuationmode, ref flag, false, sb_ym);
                        }
                        finally
                        {
                            if (dt != null)
                            {
                                dt.Dispose();
                            }
                        }
                        if (flag)
                        {
                            // Skips the line if this DecId already appears anywhere in the buffer,
                            // so repeated calls add it once.
                            if (!strMsg.ToString().Contains(dec.DecId))
                            {
                                strMsg.Append(string.Concat(new string[]
                                {
                                    "DecId:",
                                    dec.DecId.PadRight(13, '\u3000'),
                                    "\t【",
                                    dec.goodsnum.ToString().PadRight(6, ' '),
                                    "】\r\n"
                                }));
                            }
                        }
                    }
                }
            }
        }
    }
}
