/*
 * Runs the collection-period feedback steps over a set of declaration tables. UpdateTshzFkData
 * reads two month-keyed result sets and pushes each row through an update, collecting one result
 * string per row. Chk_fk drives Check_tab table by table, which counts the month's records,
 * decides whether feedback may go ahead and stops at the first table that fails, leaving a tip in
 * a shared StringBuilder. CheckWM_tab and CheckDbtsWM_tab only refresh each Declare's Num.
 * Zs_dyfk_cl takes the collected results, shows or hides the no-data notice, then sends the
 * feedback steps in a fixed order.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 2019-05-29-征收期反馈
    /// </summary>
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// Rows from SelMckhxxByYMB are processed first, then rows from SelMcfsbgbByYMB, so results
        /// keep that order; an empty list means neither query returned rows.
        /// </summary>
        public List<string> UpdateTshzFkData(string m_sb_ym)
        {
            List<String> result = new List<string>();
            // Null becomes empty and every single quote is doubled, so an input like ab'c ends up
            // inside the literal below as ('ab''c').
            string sbYm = (m_sb_ym ?? string.Empty).Replace("'", "''");
            using (DataSet ds1 = Fwgz7ue05.Sel_DataSet("SelMckhxxByYMB", "('" + sbYm + "')"))
            {
                if (ds1 != null && ds1.Tables.Count != 0 && ds1.Tables[0].Rows.Count != 0)
                {
                    foreach (DataRow dr in ds1.Tables[0].Rows)
                    {
                        // Each row is keyed by its nsr_wfbs_id value, and the string returned by
                        // Upd_lj is kept as that row's result.
                        result.Add(Fwgz7ue05.Upd_lj("SelMckhxxByYMB", dr["kjdwsbbm"].ToString(), dr["nsr_wfbs_id"].ToString(), "nsr_wfbs_id"));
                    }
                }
            }

            using (DataSet ds = Fwgz7ue05.Sel_DataSet("SelMcfsbgbByYMB", "('" + sbYm + "')"))
            {
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // The second pass goes through bizLogic instead of Fwgz7ue05, and it keys
                        // each row on sbsj.
                        result.Add(bizLogic.Upd_lj_tshz_fbfk(dr["kjdwsbbm"].ToString(), dr["qdfsmc"].ToString(), dr["sbsj"].ToString(), "sbsj", "SelMcfsbgbByYMB"));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The obj slots are [0] the table list, [1] a StringBuilder holding the month text, [2]
        /// the single flag and [3] the tip builder; the slot [4] cast requires a Dictionary there.
        /// </summary>
        public void Chk_fk(object[] obj)
        {
            var Declare = (List<Declare>)obj[0];
            var str = (StringBuilder)obj[1];
            bool single = (bool)obj[2];
            StringBuilder tip = (StringBuilder)obj[3];
            var fkCounts = (Dictionary<string, int>)obj[4];
            string sb_ym = str.ToString();

            foreach (var item in Declare)
            {
                // The first failing table ends the loop; later tables keep their old Num, and str
                // is left unchanged.
                if (!Check_tab(item, ref sb_ym, single, tip))
                {
                    return;
                }
            }
            // This is reached only when every table passed, and str is then refilled with sb_ym as
            // Check_tab hands it back by ref.
            str.Clear();
            str.Append(sb_ym);
        }

        /// <summary>
        /// 获取申报表（非999表(S999_53_月份))的记录数
        /// </summary>
        /// <param name="declare"></param>
        public void CheckWM_tab(List<Declare> Declare)
        {
            // sqlstr is passed empty on every call.
            string sqlstr = string.Empty;
            string whereststr = "kjdwsbbm";
            foreach (var item in Declare)
            {
                if (item.DbfName != "S999_53_YYYY_MM") //自然人扣费不需要反馈
                {
                    whereststr = "kjdwsbbm";
                    // Tables[0] of item.Ds must exist. Tables with a riqi column are counted by
                    // riqi and all others by kjdwsbbm; the reset above stops one table's choice
                    // from carrying into the next.
                    if (item.Ds.Tables[0].Columns.Contains("riqi")) //包含时间的才处理
                    {
                        whereststr = "riqi";
                    }
                    using (DataSet dt = bizLogic.Get_Count_Ym(item.DbfName, sqlstr, whereststr))
                    {
                        if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                        {
                            // Num changes only when a row comes back; otherwise it keeps its
                            // previous value.
                            item.Num = CommonFunctions.ToInt(dt.Tables[0].Rows[0]["CNT"].ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断外地转出/转入表中是否有数据需要反馈
        ///fklx=0  ZFFK ; 1 ZQFK ; 2 YZQFK ;3 HZ
        /// </summary>
        /// <param name="declare"></param>
        public void CheckDbtsWM_tab(List<Declare> Declare,string fklx)
        {
            string sqlstr = string.Empty;
            string whereststr = "kjdwsbbm";
            foreach (var item in Declare)
            {
                // S808_53_YYYY_MM is skipped entirely, so its Num is never touched here.
                if (item.DbfName != "S808_53_YYYY_MM")    //申报申请不要反馈
                {
                    // For fklx "0" or "3", S751_53_YYYY_MM is counted by Get_DbtsCount_Ym and the
                    // general count is skipped. For other fklx values, that table falls through to
                    // Get_Count_Ym like any other table.
                    if (fklx == "0" || fklx == "3")
                    {
                        if (item.DbfName == "S751_53_YYYY_MM")
                        {
                            using (DataSet dt = Fwgz7ue05.Get_DbtsCount_Ym(item.DbfName))
                            {
                                if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                                {
                                    item.Num = CommonFunctions.ToInt(dt.Tables[0].Rows[0]["CNT"].ToString());
                                }
                            }
                            continue;
                        }
                    }
                    if (item.DbfName != "S999_53_YYYY_MM") //自然人扣费不需要反馈
                    {
                        whereststr = "kjdwsbbm";
                        if (item.Ds.Tables[0].Columns.Contains("riqi")) //包含时间的才处理
                        {
                            whereststr = "riqi";
                        }
                        using (DataSet dt = bizLogic.Get_Count_Ym(item.DbfName, sqlstr, whereststr))
                        {
                            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                            {
                                item.Num = CommonFunctions.ToInt(dt.Tables[0].Rows[0]["CNT"].ToString());
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 反馈
        /// </summary>
        /// <param name="obj"></param>
        public void Zs_dyfk_cl(object[] obj)
        {
            // The obj slots are [0] single, [1] and [2] month bounds as text, and [3] the result
            // list from UpdateTshzFkData.
            bool Single = (bool)obj[0];
            string sbmax = obj[1].ToString();
            string sbmin = obj[2].ToString();
            List<string> FeedBackResult = (List<string>)obj[3];

            Action action = null;   //存放匿名方法的委托实例;
            // An empty list shows the notice. Otherwise the notice is hidden, the results go to
            // bizLogic, and ShowPeriodFeedbackResult runs on the UI dispatcher; Invoke blocks
            // until it returns.
            if (FeedBackResult.Count() == 0)
            {
                WzskfDataVisibility = Visibility.Visible;
            }
            else
            {
                WzskfDataVisibility = Visibility.Collapsed;
                bizLogic.SetFeedBackResult(FeedBackResult.ToArray());
                action = new Action(ShowPeriodFeedbackResult);
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
            // These sends run whether or not there were results, in this order, and SendFeedBack
            // comes last.
            bizLogic.FeedBackData("SelMckhxxByYMB", "");
            Fwgz7ue05.GetStaticData_SendPromptInformation(sbmin, "kjdwsbbm");
            bizLogic.FeedBackData("SelMcfsbgbByYMB", "");
            bizLogic.SendFeedBack();
        }

        /// <summary>
        /// 检查申报表是否可以反馈
        /// </summary>
        public bool Check_tab(Declare item, ref string sb_ym, bool single, StringBuilder str)
        {
            string sqlstr = string.Empty;
            string whereststr = "kjdwsbbm";
            if (item.Ds.Tables[0].Columns.Contains("riqi"))
            {
                whereststr = "riqi";
            }
            // Special tables are counted by Sel_Count and always pass, before any month count or
            // limit check.
            if (item.BagType == BagType.Special)
            {
                item.Num = Fwgz7ue05.Sel_Count(item.DbfName, "");
                return true;
            }
            using (DataSet ds = bizLogic.Get_Count_Ym(item.DbfName, sqlstr, whereststr))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataTable table = ds.Tables[0];
                    item.Num = CommonFunctions.ToInt(table.Rows[0]["CNT"].ToString());
                    // A count of zero or below passes without further checks.
                    if (item.Num <= 0)
                    {
                        return true;
                    }
                    // The limits apply only in single mode and not to the four excluded tables.
                    // For example, TABLE_NAME_8 with Num 2 passes and with Num 3 fails, while
                    // TABLE_NAME_5 already fails at Num 2; any COLUMN_NAME_1 value above 0 also
                    // fails.
                    if (single && item.DbfName != "TABLE_NAME_1" && item.DbfName != "TABLE_NAME_2"
                        && item.DbfName != "TABLE_NAME_3" && item.DbfName != "TABLE_NAME_4")
                    {
                        bool canFeedBack = true;
                        if (table.Columns.Contains("COLUMN_NAME_1")
                            && CommonFunctions.ToInt(table.Rows[0]["COLUMN_NAME_1"].ToString()) > 0)
                        {
                            canFeedBack = false;
                        }
                        if ((item.DbfName == "TABLE_NAME_5" || item.DbfName == "TABLE_NAME_6" || item.DbfName == "TABLE_NAME_7")
                            && item.Num > 1)
                        {
                            canFeedBack = false;
                        }
                        if (item.DbfName == "TABLE_NAME_8" && item.Num > 2)
                        {
                            canFeedBack = false;
                        }
                        if (!canFeedBack)
                        {
                            // Tips are appended with no separator, and the caller reads them from
                            // the shared builder.
                            str.Append("FEEDBACK_TIP_1");
                            return false;
                        }
                    }
                    // A missing COLUMN_NAME_2 counts as 0. Only exactly 0 passes: a negative value
                    // gives the second tip and a positive value gives the third.
                    int count = 0;
                    if (table.Columns.Contains("COLUMN_NAME_2"))
                    {
                        count = CommonFunctions.ToInt(table.Rows[0]["COLUMN_NAME_2"].ToString());
                    }
                    if (count < 0)
                    {
                        str.Append("FEEDBACK_TIP_2");
                        return false;
                    }
                    if (count > 0)
                    {
                        str.Append("FEEDBACK_TIP_3");
                        return false;
                    }
                }
            }
            // This is also reached when the count query returns no rows, and in that case Num
            // keeps its old value.
            return true;
        }

        /// <summary>
        /// Visits every non-null DateTime cell. Only cells whose year-month text, wrapped in the
        /// two markers, equals the fixed marker are rewritten. In the time, riqi and gdlsum columns
        /// such a cell gets the GetNow string, and in any other column it becomes DBNull.
        /// </summary>
        public void DataTimeColumn_null(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (dc.DataType != typeof(DateTime) || dr.IsNull(dc))
                            {
                                continue;
                            }
                            // Any exception ends the whole pass, and rows already changed keep
                            // their changes.
                            if ("EMPTY_DATE" != "DATE_QUOTE" + DateTime.Parse(dr[dc].ToString()).ToString("yyyy-MM") + "DATE_QUOTE")
                            {
                                continue;
                            }
                            if (dc.ColumnName == "time" || dc.ColumnName == "riqi" || dc.ColumnName == "gdlsum")
                            {
                                dr[dc] = GetNow();
                            }
                            else
                            {
                                dr[dc] = DBNull.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取类似"2017-05-02 10:42:09"日期格式
        /// </summary>
        /// <returns></returns>
        public string GetNow()
        {
            // The text comes from the GetNow scalar query on the database, not from the local
            // clock.
            return uhuddlyWoD.Sel_Scalar("GetNow").ToString();
        }

    }
}
