/*
 * Checks a declaration DataSet against the first row of the first table returned by lfWwz2YEi9(),
 * and builds a key/value map from control configuration rows. CheckSysInfo reads one named table
 * from the declaration, compares up to four of its fields with system-side fields, and shows a
 * message box for each difference. The first two differences stop the check outright; later ones
 * ask a yes/no question. If certain differences were found or accepted and gzmzs is non-empty, it
 * passes the declared values to tfi2wXBUYY.SetSysInfoCondition and then hands the DataSet cast
 * from ECommerceRiskForWL to cVq2iFANwR. Get_Control_By_Name_ReadXml turns rows from
 * Get_Control_ds into a dictionary, completing each row's blank column from the other one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ElraDor.Helper;
using System.Data;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows.Forms;
using EvmeBex;
using OnlineDeclarationAppAppBizLogic;
using System.Windows.Controls.Primitives;
using Entities;
using ElraDor.WPFWindow;
using System.Web.UI.WebControls;
using DetailEntities;
namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel: ObservableObject
    {       
        #region 校验申报数据与系统信息
        /// <summary>
        /// 校验申报数据与系统信息
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public bool CheckSysInfo(DataSet ds)
        {
            // returnval changes only in the catch below, so the method returns true unless an
            // early return fires or a check throws.
            bool returnval = true;
            // flag becomes true when exactly one side of the 1178 field is blank, or when the user
            // accepts a 12270 mismatch; together with a non-empty gzmzs it triggers the final
            // calls.
            bool flag = false;
            // The first three hold trimmed values from row 0 of the named table, or "" when the
            // column is missing; wnlsbh starts from the system row and may be replaced by
            // GetRdxxValue.
            string lssm = "", gzmzs = "", gzbhs = "", wnlsbh = "";
            // Nullable results of the two yes/no prompts; the dialog result is stored as returned.
            bool? TipQuestion = null, rdxxTip = null;
            try
            {
                // Short-circuit order matters here: Tables.Count is tested before Tables[0] is
                // indexed, and Contains is tested before the named table is indexed, so none of
                // these checks throws on a thin DataSet.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0
                    || !ds.Tables.Contains(StringResources.HiddenStrings.Get(1166))
                    || ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows.Count <= 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, StringResources.HiddenStrings.Get(12438),
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示信息, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.粗体感叹号,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
                    return false;
                }

                // Only the first row of the named table is read; any later rows are ignored.
                lssm = ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1178))
                    ? ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim() : "";
                gzmzs = ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1194))
                    ? ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1194)].ToString().Trim() : "";
                gzbhs = ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1212))
                    ? ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1212)].ToString().Trim() : "";

                // This check stops the method only when both sides are non-empty and differ after
                // trimming. For example, declared "A" against system "B" shows the message and
                // returns false, while declared "A" against a blank system value passes on to the
                // block below and sets flag.
                if (ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1178))
                    && !string.IsNullOrEmpty(ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim())
                    && !string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim())
                    && ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim()
                        != lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim())
                {
                    // The message joins fixed text, the trimmed declared value, more fixed text,
                    // and the untrimmed system value, or the 12150 text when that value is exactly
                    // empty.
                    string tips = StringResources.HiddenStrings.Get(12002)
                        + ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim()
                        + StringResources.HiddenStrings.Get(12118)
                        + (lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString() == ""
                            ? StringResources.HiddenStrings.Get(12150)
                            : lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString())
                        + StringResources.HiddenStrings.Get(12156);
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, tips,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示信息, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.粗体感叹号,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
                    return false;
                }

                // Exactly one blank side sets flag. When both are blank, or both are non-empty and
                // equal, flag is left unchanged.
                if (ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1178)))
                {
                    if (string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim())
                        && !string.IsNullOrEmpty(ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim()))
                    {
                        flag = true;
                    }
                    if (!string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim())
                        && string.IsNullOrEmpty(ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1178)].ToString().Trim()))
                    {
                        flag = true;
                    }
                }

                // This check compares the declared 1212 column with the system 11876 column. It
                // runs only when the system value is non-empty and the declared column exists. A
                // blank declared value against a non-empty system value therefore counts as a
                // mismatch and returns false.
                if (!string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(11876)].ToString().Trim())
                    && ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1212))
                    && ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1212)].ToString().Trim()
                        != lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(11876)].ToString().Trim())
                {
                    string tips = StringResources.HiddenStrings.Get(12164)
                        + ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1212)].ToString().Trim()
                        + StringResources.HiddenStrings.Get(12238)
                        + (lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(11876)].ToString() == ""
                            ? StringResources.HiddenStrings.Get(12150)
                            : lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(11876)].ToString())
                        + StringResources.HiddenStrings.Get(12156);
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, tips,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示信息, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.粗体感叹号,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
                    return false;
                }

                // Unlike the check above, a blank system value is still compared, so declared "X"
                // against system "" raises the prompt. Answering yes sets flag and continues; the
                // method goes on only after that yes.
                if (ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(1194))
                    && ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(1194)].ToString().Trim()
                        != lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(12270)].ToString().Trim())
                {
                    string tips = StringResources.HiddenStrings.Get(12290)
                        + gzmzs
                        + StringResources.HiddenStrings.Get(12366)
                        + (lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(12270)].ToString() == ""
                            ? StringResources.HiddenStrings.Get(12150)
                            : lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(12270)].ToString())
                        + StringResources.HiddenStrings.Get(12398);
                    TipQuestion = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, tips,
                                   ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示信息, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.问号,
                                   ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.是或否);
                    // Comparing the nullable result with true makes a null result take the same
                    // path as no.
                    if (TipQuestion == true)
                    {
                        flag = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // GetRdxxValue receives wnlsbh by ref, so the value used below is whatever that
                // call leaves in it; it is not trimmed before the comparison.
                wnlsbh = lfWwz2YEi9().Tables[0].Rows[0][StringResources.HiddenStrings.Get(12420)].ToString();
                tfi2wXBUYY.GetRdxxValue(StringResources.HiddenStrings.Get(12420), ref wnlsbh);
                // The declared 34448 value is trimmed, but wnlsbh is compared as it stands, so
                // trailing spaces on the system side produce a mismatch.
                if (ds.Tables[StringResources.HiddenStrings.Get(1166)].Columns.Contains(StringResources.HiddenStrings.Get(34448))
                    && ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(34448)].ToString().Trim() != wnlsbh)
                {
                    string tips = StringResources.HiddenStrings.Get(34464)
                        + ds.Tables[StringResources.HiddenStrings.Get(1166)].Rows[0][StringResources.HiddenStrings.Get(34448)].ToString().Trim()
                        + StringResources.HiddenStrings.Get(34530)
                        + (wnlsbh == "" ? StringResources.HiddenStrings.Get(12150) : wnlsbh)
                        + StringResources.HiddenStrings.Get(12398);
                    rdxxTip = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, tips,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.提示信息, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.问号,
                                    ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.是或否);
                    // Only an explicit false returns here; true or null continues. This prompt
                    // never sets flag, so accepting it alone does not trigger the final calls.
                    if (rdxxTip == false)
                    {
                        return false;
                    }
                }

                // For example, a blank system 1178 value with declared "A" and gzmzs "M" reaches
                // here with flag true, so both calls run. SetSysInfoCondition is called first with
                // the declared values, and ECommerceRiskForWL is called after it.
                if (flag && gzmzs.Length > 0)
                {
                    tfi2wXBUYY.SetSysInfoCondition(lssm, gzmzs, gzbhs);
                    cVq2iFANwR((System.Data.DataSet)(tfi2wXBUYY.ECommerceRiskForWL()));
                }
            }
            catch
            {
                // Any exception in the block lands here, for example a missing column or row in
                // the lfWwz2YEi9() table, or a failure in the final calls. The method then returns
                // false without showing a message.
                returnval = false;
            }
            return returnval;
        }
        #endregion
        #region 检查极简版风险控制点配置信息

        /// <summary>
        /// 检查极简版风险控制点配置信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            // Keys come from column 24034 and values from column 24048. Each key appears once, and
            // the dictionary keeps insertion order of first occurrences only as far as Dictionary
            // does.
            Dictionary<string, string> maps = new Dictionary<string, string>();
            // The third argument is passed as an empty string.
            DataSet sds = Get_Control_ds(tabName, type, "");
            if (sds != null && sds.Tables.Count > 0 && sds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in sds.Tables[0].Rows)
                {
                    // Rows with both columns blank add nothing to the map.
                    if (item[StringResources.HiddenStrings.Get(24034)].ToString() == ""
                        && item[StringResources.HiddenStrings.Get(24048)].ToString() == "")
                    {
                        continue;
                    }

                    // These two fills write into the DataRow itself, so sds is changed as well as
                    // the map. After them, a row that reaches this point has both columns
                    // non-empty.
                    if (item[StringResources.HiddenStrings.Get(24034)].ToString() == ""
                        && item[StringResources.HiddenStrings.Get(24048)].ToString() !="")
                    {
                        item[StringResources.HiddenStrings.Get(24034)] = item[StringResources.HiddenStrings.Get(24048)].ToString();
                    }

                    if (item[StringResources.HiddenStrings.Get(24048)].ToString() == ""
                        && item[StringResources.HiddenStrings.Get(24034)].ToString() != "")
                    {
                        item[StringResources.HiddenStrings.Get(24048)] = item[StringResources.HiddenStrings.Get(24034)].ToString();
                    }

                    if (item[StringResources.HiddenStrings.Get(24034)].ToString() != "")
                    {
                        // When a key repeats, the first row wins and later rows are skipped
                        // without error. For example, rows (A,1), (A,2), ("",B) give {A:1, B:B}.
                        if (!maps.ContainsKey(item[StringResources.HiddenStrings.Get(24034)].ToString()))
                        {
                            maps.Add(item[StringResources.HiddenStrings.Get(24034)].ToString(),
                           item[StringResources.HiddenStrings.Get(24048)].ToString());
                        }
                    }
                    else
                    {
                        if (!maps.ContainsKey(item[StringResources.HiddenStrings.Get(24048)].ToString()))
                        {
                            maps.Add(item[StringResources.HiddenStrings.Get(24048)].ToString(),
                           item[StringResources.HiddenStrings.Get(24048)].ToString());
                        }
                    }
                }
            }
            // The map is empty when sds is null, has no tables, or has no rows in its first table.
            return maps;
        }
        #endregion
    }
}
