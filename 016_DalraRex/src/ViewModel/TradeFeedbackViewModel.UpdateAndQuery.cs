/*
 * Writes DataTable edits back as SQL and handles input checks and commands for the trade feedback
 * view. Update turns each changed row into an UPDATE, DELETE or INSERT, using UpdateLink for the
 * SET list and a single GetNow value for UpdateTime. It calls AcceptChanges only when
 * _bizLogic.Get_Sql_Query reports success. CheckFeedbackContent reports problems with
 * FeedBackSb_ym through TextMessage. SetProgressBarVisibility and QueryAuditingResult switch view
 * state before starting the read-in or the query.
 */
using ElraDor.Helper;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Entities.YCSBEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 贸易反馈ViewModel 
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 修改数据库表的单条数据
        /// dt是需要发送修改的datatable
        /// TabName是对应目标修改表的名称，数据从dt里面获取，修改也在dt里面发起
        /// </summary>
        public void Update(DataTable dt, string TabName,ref bool bTran)
        {
            List<string> yy = new List<string>();
            string sql = "";
            string strNow=GetNow();

            // Rows are visited from last to first, each given EndEdit first so pending edits show
            // in RowState.
            for (int i = dt.Rows.Count-1; i >=0; i--)
            {
                DataRow dr = dt.Rows[i];
                dr.EndEdit();
                // States are tested as flags in the order Modified, Deleted, Added; an Unchanged
                // or Detached row adds no statement.
                if ((dr.RowState & DataRowState.Modified) == DataRowState.Modified)
                {
                    // The WHERE uses the Original id, so a row whose id was edited still targets
                    // the stored record.
                    sql = "update " + TabName + " set " + UpdateLink(dr, strNow) + " where id=\'" + _bizLogic.ChangeTextSymbol(dr["id", DataRowVersion.Original].ToString()) + "\'";
                    yy.Add(sql);
                }
                else
                    if ((dr.RowState & DataRowState.Deleted) == DataRowState.Deleted)
                    {

                        // Deleted rows get their condition from Get_Delete_Where, which receives
                        // both the table and the row.
                        sql = "delete from " + TabName + " where " + _bizLogic.Get_Delete_Where(dt, dr);
                        yy.Add(sql);
                    }
                    else
                        if ((dr.RowState & DataRowState.Added) == DataRowState.Added)
                        {
                            //产生insert语句提交到数据库
                            string[] s =  {
                                          @"insert into ",                              //0
                                          TabName,                                      //1
                                          @"(",                                         //2
                                          _bizLogic.Get_Insert_Filed(dt),              //3
                                          @") values (",                                //4
                                          _bizLogic.Get_Insert_Value(dr),              //5
                                          @")" };                                        //6
                            // Field names come from the whole table and values from this row, in
                            // the index order noted above.
                            sql = string.Concat(s);
                            yy.Add(sql);
                        }

            }

            // All statements go in one call; on failure the rows keep their states for another
            // attempt.
            bTran = _bizLogic.Get_Sql_Query(yy);
            if (bTran)
                dt.AcceptChanges();
        }
        /// <summary>
        /// 获取要修改的字段和值
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public string UpdateLink(DataRow dr,string strNow)
        {
            // Only the id column is skipped, so read-only and auto-increment columns are included
            // too; each column adds name=value, and UpdateTime is appended at the end.
            string tt="";
     
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dc.ColumnName == "id")
                    continue;
                if (tt != "")
                    tt = tt + ",";
                tt = tt + dc.ColumnName + "=";
                // Empty values in columns that are neither string nor DateTime become 0; e.g. a
                // DBNull Qty gives Qty=0.
                if (dc.DataType != typeof(String) && dc.DataType != typeof(DateTime) && dr[dc.ColumnName,DataRowVersion.Current].ToString() == "")
                {
                    tt= tt + "0";
                    continue;
                }

                // Strings are quoted, written as '' when empty and through ChangeTextSymbol
                // otherwise. Dates are null when empty, otherwise formatted by Get_DateTime and
                // quoted. Anything else is written raw, so a bool gives True or False unquoted.
                if ((dc.DataType==typeof(String)))
                    if (dr[dc.ColumnName, DataRowVersion.Current].ToString()=="")
                        tt = tt + "\'\'";
	                else
                        tt = tt + "\'" + _bizLogic.ChangeTextSymbol(dr[dc.ColumnName, DataRowVersion.Current].ToString()) + "\'";

                else
                    if(dc.DataType == typeof(DateTime))
                    {
                        if (dr[dc.ColumnName, DataRowVersion.Current].ToString() == "")
                            tt = tt + "null";
                        else
                            tt = tt + "\'"+ _bizLogic.Get_DateTime(dr[dc.ColumnName, DataRowVersion.Current].ToString()) + "\'";
                    }else
                        tt=tt+dr[dc.ColumnName, DataRowVersion.Current].ToString();

                
            }
            tt = tt + ",UpdateTime=\'" + strNow + "\'";
            return tt;
        }
        /// <summary>
        /// 将字符串中的大写字母替换为前缀加对应的小写字母
        /// </summary>
        /// <param name="strOld"></param>
        /// <returns></returns>
        public string ChangeText(string strOld)
        {
            string strNew = strOld;
            for(int i=0;i< strOld.Length; i++)
            {
                if (strOld[i] < 'A' || strOld[i] > 'Z')
                    continue;
                strNew = strNew.Replace(strOld[i].ToString(), "\\" + strOld[i].ToString().ToLower());
            }
            return strNew;
        }

        /// <summary>
        /// 检查输入的申报年月：前4位为2000至2100之间的年份，共6位时后2位为1至12的月份
        /// </summary>
        private void CheckFeedbackContent()
        {
            try
            {
                // TextMessage is cleared first, so an empty message afterwards means the value
                // passed.
                TextMessage = "";
                if (FeedBackSb_ym == "")
                {
                    TextMessage = "您输入的申报单位代码不能为空！";
                    return;
                }

                var strclearch = FeedBackSb_ym;

                //检查长度
                if (strclearch.Length < 4)
                {
                    TextMessage = "您输入的申报单位代码错误，请检查！";
                    return;
                }

                // The first four characters must form a number from 2000 to 2100. month stays 0
                // unless the value is exactly six characters, so only six-character values whose
                // last two digits are 01 to 12 pass; four-character values, and six-character ones
                // ending in 13, fail.
                var qiu = strclearch.Substring(0, 4);
                var month = 0;
                if (strclearch.Length == 6)
                {
                    month = Convert.ToInt32(strclearch.Substring(4, 2));
                }

                if (Convert.ToDecimal(qiu) > 2100 || Convert.ToDecimal(qiu) < 2000 || month < 1 || month > 12)
                {
                    TextMessage = "您输入的申报单位代码错误，请检查！";
                    return;
                }
            }
            catch
            {
                // Non-numeric text, or a null value that throws at the length check, ends here
                // with the same error message.
                TextMessage = "您输入的申报单位代码错误，请检查！";
            }
        }

        #region 反馈文件

        /// <summary>
        /// 读取电子口岸查询审计文档
        /// </summary>
        private void ReadFeedbackDirectory()
        {
            // Reading the feedback directory only hands off to ReadInAuditingFeedbackDirectory.
            ReadInAuditingFeedbackDirectory();
        }

        private void SetProgressBarVisibility(Window c)
        {
            // Returning early when the bar is already visible keeps a second call from starting
            // another read-in.
            if (BorderThicknessVisibility == System.Windows.Visibility.Visible)
            {
                return;
            }

            BorderThicknessVisibility = System.Windows.Visibility.Visible;
            ProcessMerIsEnable = false;
            // Dispatcher.Invoke runs the file read-in synchronously on the UI thread after the bar
            // is shown and ProcessMerIsEnable is cleared.
            Application.Current.Dispatcher.Invoke(new Action(() => ReadInAuditingFeedbackFile()));
        }

        /// <summary>
        /// 获取当前的查询结果
        /// </summary>
        private void QueryAuditingResult(Window c)
        {
            try
            {
                // The window is stored in YHMhcgviNV before any check, so it is kept even when the
                // query stops early.
                YHMhcgviNV = c;
                if (!HasQueryMonth())
                {
                    return;
                }

                // IsOk and IsRefresh are set and the mask is shown before LocalSbym takes a copy
                // of SbYm.
                IsOk = false;
                IsRefresh = true;
                Application.Current.Dispatcher.Invoke(new Action(ShowQueryMask));
                LocalSbym = SbYm;

                YZQRecordInfo dr = new YZQRecordInfo();
                dr.Context = "进入LoadData";
                // When CheckCurUserIsLogin fails, the method returns with ZtVisibility unchanged.
                if (!UuZhFskjvU.CheckCurUserIsLogin(dr))
                {
                    return;
                }


                ZtVisibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Any exception is passed to UuZhFskjvU.ShowExceptionInfo rather than rethrown.
                UuZhFskjvU.ShowExceptionInfo(ex, "出错");
            }
        }



        #endregion

    }
}
