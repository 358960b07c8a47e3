/*
 * Builds a list of distinct quoted key values from a table and passes it to
 * LICSzjNSqt.Get_Sql_Query, and checks the first SysInfo row against the subscription record that
 * GetSubscribeInfo returns. CheckSysInfo compares the name, address, phone and CheckMode fields in
 * turn. A name or address mismatch stops it with a message box. A phone or CheckMode mismatch asks
 * the user whether to continue. If a name-presence difference or an accepted phone difference was
 * found, it calls LoginSysinf, then runs the scoring call and binds LICSzjNSqt.CheckResultDataSet.
 */
using ElraDor.WPFWindow;
using DradaZo;
using System.Data;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 删除自定义表体数据
        /// </summary>
        /// <param name="dt">表数据</param>
        /// <param name="TabName">表格名称</param>
        public void Delete_Ckba_Data(DataTable dt, string TabName)
        {
            // list holds one formatted fragment per distinct key, and list2 holds the raw keys
            // already seen. For rows A, A, B, only A and B produce fragments.
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            // Only "SingleWindow" and "OSS" fill the list. Any other TabName leaves it empty, but
            // Get_Sql_Query is still called with it.
            if (TabName == "SingleWindow")
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string text = string.Empty;
                    DataRow dataRow = dt.Rows[i];
                    // EndEdit commits any pending edit on the row, so the committed column value
                    // is the one read.
                    dataRow.EndEdit();
                    if (!list2.Contains(dataRow["FAvrJ1RavO"].ToString()))
                    {
                        list2.Add(dataRow["FAvrJ1RavO"].ToString());
                        // Single quotes are doubled for a SQL literal, so ab'c becomes "
                        // 'ab''c',". SingleWindow fragments keep a leading space and a trailing
                        // comma.
                        text = string.Concat(text, " '", dataRow["FAvrJ1RavO"].ToString().Replace("'", "''"), "',");
                        list.Add(text);
                    }
                }
            }
            if (TabName == "OSS")
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    string text2 = string.Empty;
                    DataRow dataRow2 = dt.Rows[j];
                    dataRow2.EndEdit();
                    if (!list2.Contains(dataRow2["FAvrJ1RavO"].ToString()))
                    {
                        list2.Add(dataRow2["FAvrJ1RavO"].ToString());
                        // OSS fragments are the same as SingleWindow fragments except for the
                        // leading space: ab'c becomes "'ab''c',".
                        text2 = string.Concat(text2, "'", dataRow2["FAvrJ1RavO"].ToString().Replace("'", "''"), "',");
                        list.Add(text2);
                    }
                }
            }
            LICSzjNSqt.Get_Sql_Query(list);
        }

        /// <summary>
        /// 校验系统订阅信息
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public bool CheckSysInfo(DataSet ds)
        {
            // result stays true and is returned at the end, so only the early returns yield false.
            bool result = true;
            // flag marks a difference that allows the re-login and rescoring step at the end.
            bool flag = false;
            string text = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;
            string text4 = string.Empty;
            try
            {
                // Both the first table and a non-empty SysInfo table are required, otherwise the
                // user is told to subscribe first.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || !ds.Tables.Contains("SysInfo") || ds.Tables["SysInfo"].Rows.Count <= 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "请先订阅服务", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }
                // Only the first SysInfo row is compared, and any further rows are ignored.
                DataTable dataTable = ds.Tables["SysInfo"];
                DataRow dataRow = dataTable.Rows[0];
                text = dataRow["PersonNameOrAppCode"].ToString().Trim();
                text2 = dataRow["TelePhone"].ToString().Trim();
                text3 = dataRow["Addr"].ToString().Trim();

                // A name mismatch stops the check only when both trimmed values are non-empty and
                // differ.
                if (dataTable.Columns.Contains("PersonNameOrAppCode")
                    && !string.IsNullOrEmpty(dataRow["PersonNameOrAppCode"].ToString().Trim())
                    && !string.IsNullOrEmpty(GetSubscribeInfo().Tables[0].Rows[0]["PersonNameOrAppCode"].ToString().Trim())
                    && dataRow["PersonNameOrAppCode"].ToString().Trim() != GetSubscribeInfo().Tables[0].Rows[0]["PersonNameOrAppCode"].ToString().Trim())
                {
                    string[] array = new string[5];
                    array[0] = "您当前的用户信息【";
                    array[1] = dataRow["PersonNameOrAppCode"].ToString().Trim();
                    array[2] = "】与系统订阅的用户信息【";
                    // The subscribed name is shown untrimmed, with "空" when it is an empty string.
                    array[3] = (GetSubscribeInfo().Tables[0].Rows[0]["PersonNameOrAppCode"].ToString() == "") ? "空" : GetSubscribeInfo().Tables[0].Rows[0]["PersonNameOrAppCode"].ToString();
                    array[4] = "】不一致";
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Concat(array), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                // When exactly one side's name is blank, the check does not stop but sets flag.
                // For example, subscribed "" and current "X" sets flag.
                if (dataTable.Columns.Contains("PersonNameOrAppCode"))
                {
                    if (string.IsNullOrEmpty(GetSubscribeInfo().Tables[0].Rows[0]["PersonNameOrAppCode"].ToString().Trim()))
                    {
                        if (!string.IsNullOrEmpty(dataRow["PersonNameOrAppCode"].ToString().Trim()))
                        {
                            flag = true;
                        }
                    }
                    else if (string.IsNullOrEmpty(dataRow["PersonNameOrAppCode"].ToString().Trim()))
                    {
                        flag = true;
                    }
                }

                // The address is checked only when the subscribed SysAddr is non-empty. The row's
                // Addr column is compared to SysAddr, and a mismatch stops the check.
                if (!string.IsNullOrEmpty(GetSubscribeInfo().Tables[0].Rows[0]["SysAddr"].ToString().Trim())
                    && dataTable.Columns.Contains("Addr")
                    && dataRow["Addr"].ToString().Trim() != GetSubscribeInfo().Tables[0].Rows[0]["SysAddr"].ToString().Trim())
                {
                    string[] array2 = new string[5];
                    array2[0] = "您当前的地址信息【";
                    array2[1] = dataRow["Addr"].ToString().Trim();
                    array2[2] = "】与系统订阅的地址信息【";
                    array2[3] = (GetSubscribeInfo().Tables[0].Rows[0]["SysAddr"].ToString() == "") ? "空" : GetSubscribeInfo().Tables[0].Rows[0]["SysAddr"].ToString();
                    array2[4] = "】不一致";
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Concat(array2), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                // The phone is compared even when the subscribed phone is blank. OK sets flag,
                // while Cancel or a null result returns false through GetValueOrDefault.
                if (dataTable.Columns.Contains("TelePhone")
                    && dataRow["TelePhone"].ToString().Trim() != GetSubscribeInfo().Tables[0].Rows[0]["SysTelePhone"].ToString().Trim())
                {
                    string[] array3 = new string[5];
                    array3[0] = "您当前的联系电话【";
                    array3[1] = text2;
                    array3[2] = "】与系统订阅的联系电话不一致，是否继续？订阅：";
                    array3[3] = (GetSubscribeInfo().Tables[0].Rows[0]["SysTelePhone"].ToString() == "") ? "空" : GetSubscribeInfo().Tables[0].Rows[0]["SysTelePhone"].ToString();
                    array3[4] = "服务";
                    bool? flag2 = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Concat(array3), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Asterisk, ETRIMP_MessageBoxButtons.OKCancel);
                    if (flag2.GetValueOrDefault())
                    {
                        flag = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                // text4 starts as the subscribed RdbhDrpValue and is passed by ref, so
                // GetRdxxValue can replace it before the comparison.
                text4 = GetSubscribeInfo().Tables[0].Rows[0]["RdbhDrpValue"].ToString();
                LICSzjNSqt.GetRdxxValue("RdbhDrpValue", ref text4);
                // Only an explicit false from the dialog stops here. A null result, such as the
                // box being closed, compares unequal to false, so the check continues.
                if (dataTable.Columns.Contains("CheckMode") && dataRow["CheckMode"].ToString().Trim() != text4)
                {
                    string[] obj = new string[5];
                    obj[0] = "1、您未订阅过该系统，请前往系统右上角菜单栏【订阅服务】处进行订阅\\n";
                    obj[1] = dataRow["CheckMode"].ToString().Trim();
                    obj[2] = "\\n2、若已订阅过本系统请检查是否订阅过";
                    obj[3] = (text4 == "") ? "空" : text4;
                    obj[4] = "服务";
                    bool? messageBoxResult = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, string.Concat(obj), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Asterisk, ETRIMP_MessageBoxButtons.OKCancel);
                    if (messageBoxResult == false)
                    {
                        return false;
                    }
                }

                // Rescoring needs flag set, a non-empty trimmed phone, and LoginSysinf returning
                // true. The new results are then bound for display.
                if (flag && text2.Length > 0 && LoginSysinf(text, text2, text3))
                {
                    LICSzjNSqt.IntelligentBussinessInformationCheckScore_DSXXYS(text, text2, text3);
                    BindCheckResult(LICSzjNSqt.CheckResultDataSet);
                }
            }
            catch
            {
            }
            // Any exception inside the try block is caught silently, and result, still true, is
            // returned.
            return result;
        }
    }
}
