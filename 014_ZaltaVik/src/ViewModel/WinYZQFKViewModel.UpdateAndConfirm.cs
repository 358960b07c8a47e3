/*
 * Saves edits from a feedback grid and records confirmations of feedback. Update turns each added,
 * modified or deleted row into INSERT, Update or Delete text keyed by ID and GUID, takes the SET
 * list from UpdateLink, and runs the list in one batch through Fwgz7ue05. Confirm checks
 * RunDataStatusChanged, starts Query on a background task and writes a confirmation record. Query
 * checks the CA state, shows the receipt HTML when it already exists, and otherwise starts a
 * repeating timer. Properties shown in the UI that are set from the background task go through the
 * application dispatcher.
 */
using LogHelper = ElraDor.LogTools.LogHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.Timers;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;
using ETRIMP_Common;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 反馈界面视图模型
    /// </summary>
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region<<更新数据>>

        /// <summary>
        /// 更新数据表
        /// </summary>
        /// <param name="dt">变更表</param>
        /// <param name="TabName">要变更的表名</param>
        /// <param name="bTran">是否执行成功</param>
        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            var ls = new List<string>();
            //构造SQL语句并执行
            string Sql = "";
            // The time stamp is taken once, so every updated row in the batch gets the same value
            // for its TIME columns.
            string strNow = GetNow();
            string strKey = "ID";
            //动态构造Insert,Update,Delete语句
            for (int intIndex = dt.Rows.Count - 1; intIndex >= 0; intIndex--)
            {
                DataRow dr = dt.Rows[intIndex];
                // EndEdit commits any pending edit, so RowState and the values read below reflect
                // it.
                dr.EndEdit();
                if (dr.RowState == DataRowState.Added)
                {
                    Sql = "INSERT INTO " + TabName + "(" + Fwgz7ue05.GetInsertColumns(dt) + ") VALUES(" + Fwgz7ue05.GetInsertValues(dr) + ")";
                    ls.Add(Sql);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    Sql = "Update " + TabName + " SET " + UpdateLink(dr, strNow);
                    if (strKey != "")
                    {
                        // A modified row with ID 5 and GUID abc gives "... WHERE ID='5' AND
                        // GUID='abc'". Both values come from the current version with quotes
                        // doubled.
                        Sql = Sql + " WHERE " + strKey + "='" + ToSqlText(dr[strKey]) + "' AND GUID='" + ToSqlText(dr["GUID"]) + "'";
                    }
                    else
                    {
                        Sql = Sql + " WHERE GUID='" + ToSqlText(dr["GUID"]) + "'";
                    }
                    ls.Add(Sql);
                }
                else if (dr.RowState == DataRowState.Deleted)
                {
                    // A deleted row has only an original version, so ID and GUID are read from it;
                    // reading the current version would throw.
                    Sql = "Delete From " + TabName + " WHERE " + strKey + "='" + ToSqlText(dr[strKey, DataRowVersion.Original]) + "' AND GUID='" + ToSqlText(dr["GUID", DataRowVersion.Original]) + "'";
                    ls.Add(Sql);
                }
            }
            // AcceptChanges runs only when the batch reports success, so a failed save leaves the
            // rows pending for another try.
            bTran = Fwgz7ue05.Get_Sql_Query(ls);
            if (bTran)
            {
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// 转为可放入SQL单引号内的文本
        /// </summary>
        private static string ToSqlText(object value)
        {
            // Convert.ToString returns an empty string for null, and each single quote is doubled,
            // so it's becomes it''s.
            return Convert.ToString(value).Replace("'", "''");
        }
        #endregion

        #region 构造更新或新增语句

        /// <summary>
        /// 构造更改语句
        /// </summary>
        /// <param name="dr">行数据</param>
        /// <param name="strNow">当前时间</param>
        /// <returns>组好的更改语句</returns>
        public string UpdateLink(DataRow dr, string strNow)
        {
            string strReturn = "";
            string strTimeSet = "";
            var objMBhead = dr.Table;
            foreach (DataColumn dc in objMBhead.Columns)
            {
                // ID, auto-increment and read-only columns never appear in the SET list.
                if (dc.ColumnName == "ID")
                {
                    //跳过ID列
                    continue;
                }
                if (dc.AutoIncrement)
                {
                    continue;
                }
                if (dc.ReadOnly)
                {
                    continue;
                }
                // A caption containing TIME makes the column take strNow instead of its value.
                // Because this test comes first, a caption holding both TIME and NOUPDATE is still
                // stamped.
                if (dc.Caption.IndexOf("TIME") >= 0)
                {
                    strTimeSet = strTimeSet + "," + dc.ColumnName + "='" + strNow + "'";
                    continue;
                }
                if (dc.Caption.IndexOf("NOUPDATE") != -1)
                {
                    continue;
                }
                if (strReturn != "")
                {
                    strReturn = strReturn + ",";
                }
                // Values come from the current version and are rendered by type. Strings go
                // through Fwgz7ue05.ToDBString in quotes, dates become yyyy-MM-dd HH:mm:ss or NULL
                // when empty, booleans go through ToDBBool, and anything else is unquoted with 0
                // for an empty value.
                string strValue = dr[dc.ColumnName, DataRowVersion.Current].ToString();
                if (dc.DataType == typeof(string))
                {
                    strReturn = strReturn + dc.ColumnName + "='" + Fwgz7ue05.ToDBString(strValue) + "'";
                }
                else if (dc.DataType == typeof(DateTime))
                {
                    if (strValue == "")
                    {
                        strReturn = strReturn + dc.ColumnName + "=";
                        strReturn = strReturn + "NULL";
                    }
                    else
                    {
                        strReturn = strReturn + dc.ColumnName + "='" + Convert.ToDateTime(strValue).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    }
                }
                else if (dc.DataType == typeof(bool))
                {
                    strReturn = strReturn + dc.ColumnName + "='" + Fwgz7ue05.ToDBBool(strValue) + "'";
                }
                else
                {
                    strReturn = strReturn + dc.ColumnName + "=";
                    if (strValue == "")
                    {
                        strReturn = strReturn + 0;
                    }
                    else
                    {
                        strReturn = strReturn + strValue;
                    }
                }
            }
            // Time assignments go after the others, and the leading comma is trimmed. NAME "A", an
            // empty integer QTY and a column captioned UPDATETIME give NAME='A',QTY=0,UPDATETIME=
            // followed by the quoted strNow text.
            strReturn = (strReturn + strTimeSet).TrimStart(',');
            return strReturn;
        }

        #endregion

        #region 修改文本

        /// <summary>
        /// 将大写字母替换为前缀加小写字母
        /// </summary>
        /// <param name="strOld"></param>
        /// <returns></returns>
        public string ChangeText(string strOld)
        {
            string strNew = strOld;
            // Each capital letter is replaced everywhere by an underscore plus its lower-case
            // form, so "OrderNo" becomes "_orderNo" and then "_order_no".
            for (int i = 0; i < strOld.Length; i++)
            {
                if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                {//大写字母
                    strNew = strNew.Replace(strOld[i].ToString(), "_" + strOld[i].ToString().ToLower());
                }
            }

            return strNew;
        }

        #endregion

        #region<<回执相关>>

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="e"></param>
        private void Confirm(Window e)
        {
            try
            {
                // The window is stored before the status check, so it is kept even when the check
                // fails and the method returns.
                confirmWindow = e;
                if (!RunDataStatusChanged())
                {
                    return;
                }
                IsOk = false;
                IsRefresh = true;
                // Query is started without waiting, so it runs alongside the record insert below.
                Task.Factory.StartNew(new Action(Query));
                LocalSbym = SbYm;
                var yzqRecordInfo = new YZQRecordInfo();
                // The record ID is a new GUID in N format (32 hex digits, no hyphens) and is also
                // kept in requestRecordId.
                yzqRecordInfo.ID = Guid.NewGuid().ToString("N");
                requestRecordId = yzqRecordInfo.ID;
                yzqRecordInfo.SBYM = SbYm;
                yzqRecordInfo.STATUS = "成功";
                yzqRecordInfo.CONTENT = "反馈信息";
                yzqRecordInfo.REMARK = "已确认";
                // CODE is 2002 when IsTS is false and 2001 when it is true.
                if (!IsTS)
                {
                    yzqRecordInfo.CODE = "2002";
                }
                else
                {
                    yzqRecordInfo.CODE = "2001";
                }
                // If DzTypeSelectedItem is null this line throws. That exception, like any other
                // here, is only logged and never shown to the user.
                yzqRecordInfo.CHANGETYPE = DzTypeSelectedItem.Key;

                // The status texts change only when the record insert reports success.
                if (yzqFeedbackRecordLogic.InYZQRecordInfo(yzqRecordInfo))
                {
                    FkxxText = "反馈信息";
                    ZtText = "已确认";
                    ZtVisibility = Visibility.Hidden;
                }
            }
            catch (Exception e1)
            {
                LogHelper.WriteLog(e1, "确认异常");
            }
        }

        /// <summary>
        /// 查询回执
        /// </summary>
        private void Query()
        {
            string sHtml = string.Empty;
            // When IsCaChecked is already true, BizCheckCaPwd is not called. Otherwise its result
            // decides, and it may fill sHtml through its ref argument.
            if (AppStaticClass.IsCaChecked || platformProcessing.BizCheckCaPwd(false, ref sHtml))
            {
                sHtml = yzqFeedbackRecordLogic.GetHtml(TheYzqFkTypeEnum.ToString(), SbYm, DzTypeSelectedItem.Key);
                if (!string.IsNullOrWhiteSpace(sHtml))
                {
                    // Query runs on a background task, so ZtText is set through the application
                    // dispatcher.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ZtText = sHtml;
                    }));
                    return;
                }
                // With no receipt yet, a timer fires every statusPollSeconds seconds and calls
                // coStartupTimerElapsed, repeating because AutoReset is true. Each call creates a
                // new timer and stores it in statusTimer.
                statusTimer = new Timer(statusPollSeconds * 1000);
                statusTimer.Elapsed += coStartupTimerElapsed;
                statusTimer.AutoReset = true;
                statusTimer.Enabled = true;
            }
            else
            {
                // When the CA check fails, ZtText shows whatever text BizCheckCaPwd left in sHtml.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ZtText = sHtml;
                }));
            }
        }

        #endregion

    }
}
