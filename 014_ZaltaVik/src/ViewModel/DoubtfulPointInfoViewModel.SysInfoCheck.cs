/*
 * Checks the first row of the dataset's DOUBTFULPOINT table against the first row of the system
 * configuration, showing a prompt and returning false on the first mismatch that blocks. It
 * compares the mark, next caption, next name and declaration port in that order. Some mismatches
 * are only reported and stop the check, while others ask a Yes/No question and continue if
 * accepted. When the result says the configuration should change and a next name exists, it writes
 * the row's values back through informationCheckScore and reloads them with RefreshSysInfo.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using OnlineDeclarationAppAppBizLogic;
using ElraDor.WPFWindow;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ElraDor.Helper.ObservableObject
    {
        #region 检查标记位置是否异常
        /// <summary>
        /// 根据配置文件检查标记位置是否异常
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckSysInfo(DataSet ds)
        {
            // Stays true unless a guard returns early; an exception caught below sets it to
            // false, so a failure after the guards does not count as a pass.
            bool result = true;
            // Set when the stored configuration should be overwritten with this row's values. Only
            // the last step reads it.
            bool isRight = false;
            string lastBtnT = null;
            string lastBtnN = null;
            string lastBtnC = null;
            string lastBtnD = null;

            try
            {
                // The null test comes first so the later operands never touch a null dataset.
                // Table 0 must have rows as well as DOUBTFULPOINT.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0
                    || !ds.Tables.Contains("DOUBTFULPOINT") || ds.Tables["DOUBTFULPOINT"].Rows.Count <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "数据异常，请明天再使用！",
                        ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                DataTable table = ds.Tables["DOUBTFULPOINT"];
                DataRow row = table.Rows[0];
                // Reads each column only when present; a missing column gives an empty value and
                // its check further down is skipped.
                lastBtnT = table.Columns.Contains("NONE") ? row["NONE"].ToString().Trim() : "";
                lastBtnN = table.Columns.Contains("NEXTNAME") ? row["NEXTNAME"].ToString().Trim() : "";
                lastBtnC = table.Columns.Contains("NEXTCAPTION") ? row["NEXTCAPTION"].ToString().Trim() : "";

                // An empty configuration table makes Rows[0] throw, which the catch turns into
                // false.
                DataRow sysRow = GetSysInfoDataSet().Tables[0].Rows[0];

                if (table.Columns.Contains("NONE")
                    && !string.IsNullOrEmpty(lastBtnT)
                    && !string.IsNullOrEmpty(sysRow["NONE"].ToString().Trim())
                    && lastBtnT != sysRow["NONE"].ToString().Trim())
                {
                    ETRIMP_MessageBoxWPF.Show(null, "标记位置\"" + lastBtnT + "\"与系统配置的标记位置\"" +
                        (sysRow["NONE"].ToString() == "" ? "空" : sysRow["NONE"].ToString()) + "\"不一致，请检查！",
                        ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                // Flags an update when exactly one side of the mark is empty. For example, row "A"
                // with config "" sets isRight, but "A" with "A", or "" with "", does not.
                if (table.Columns.Contains("NONE"))
                {
                    if (string.IsNullOrEmpty(sysRow["NONE"].ToString().Trim()) && !string.IsNullOrEmpty(lastBtnT))
                    {
                        isRight = true;
                    }
                    else if (!string.IsNullOrEmpty(sysRow["NONE"].ToString().Trim()) && string.IsNullOrEmpty(lastBtnT))
                    {
                        isRight = true;
                    }
                }

                // Only a non-empty configured caption is enforced. With config "X", a row caption
                // of "" or "Y" stops the check.
                if (!string.IsNullOrEmpty(sysRow["DSNEXTCAPTION"].ToString().Trim())
                    && table.Columns.Contains("NEXTCAPTION")
                    && lastBtnC != sysRow["DSNEXTCAPTION"].ToString().Trim())
                {
                    ETRIMP_MessageBoxWPF.Show(null, "下一部分\"" + lastBtnC + "\"与系统配置的下一部分\"" +
                        (sysRow["DSNEXTCAPTION"].ToString() == "" ? "空" : sysRow["DSNEXTCAPTION"].ToString()) + "\"不一致，请检查！",
                        ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                // Unlike the checks above, an empty value on either side still counts as a
                // difference. Row "" against config "X" prompts.
                if (table.Columns.Contains("NEXTNAME")
                    && lastBtnN != sysRow["DSNEXTNAME"].ToString().Trim())
                {
                    bool? answer = ETRIMP_MessageBoxWPF.Show(null, "下一部分名称\"" + lastBtnN + "\"，系统配置为 " +
                        (sysRow["DSNEXTNAME"].ToString() == "" ? "空" : sysRow["DSNEXTNAME"].ToString()) +
                        "\n请问你是否要新建组合税?是则点击[是]，否则点击[否]！",
                        ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                    // Only an explicit Yes continues. A null answer returns false like No.
                    if (answer == true)
                    {
                        isRight = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Starts from the configured port; GetRdxxValue may replace it through the ref
                // argument before the comparison.
                lastBtnD = sysRow["IE_PORT"].ToString();
                informationCheckScore.GetRdxxValue("IE_PORT", ref lastBtnD);

                if (table.Columns.Contains("API_SEQ_NO")
                    && row["API_SEQ_NO"].ToString().Trim() != lastBtnD)
                {
                    bool? answer = ETRIMP_MessageBoxWPF.Show(null, "报关单API编号\"" + row["API_SEQ_NO"].ToString().Trim() + "\"的报关单：\n申报地海关为 " +
                        (lastBtnD == "" ? "空" : lastBtnD) +
                        "\n请问你是否要新建组合税?是则点击[是]，否则点击[否]！",
                        ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                    // Only an explicit No stops here. A null answer lets the check go on.
                    if (answer == false)
                    {
                        return false;
                    }
                }

                // The update comes before QuerySysInfo so the refresh reads the values just
                // written. An empty next name skips both.
                if (isRight && lastBtnN.Length > 0)
                {
                    informationCheckScore.UpdateSysInfo(lastBtnT, lastBtnN, lastBtnC);
                    RefreshSysInfo(informationCheckScore.QuerySysInfo());
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
        #endregion
    }
}
