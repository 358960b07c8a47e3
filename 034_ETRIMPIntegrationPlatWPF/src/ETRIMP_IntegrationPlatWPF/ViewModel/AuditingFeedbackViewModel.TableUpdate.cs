/*
 * Saves a DataTable's pending row changes to a database table and wires the view's commands to
 * their handlers. Update turns each added, modified or deleted row into an INSERT, UPDATE or
 * DELETE statement and hands them all to Get_Sql_Query in one call. The changes are accepted only
 * when that call reports success. UpdateLink builds the SET list for an UPDATE. Confirm unpacks a
 * selected file, clears the selection on the UI thread and then runs the import. Each command
 * getter returns a new RelayCommand bound to its handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Threading;

using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;

using DetailEntities;
using DetailEntities.SC;
using ETRIMP_Common;
using DradaZo;
using CylaVio;
using ETRIMP_BusinessLogic;
using MahApps.Metro.Controls;
using DDIT.OnlineDeclare;
using System.Windows.Controls;
using System.Data.OleDb;
using Microsoft.Reporting.WinForms;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        //保存数据
        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            List<string> comd = new List<string>();
            string sql = "";
            string strNow = GetNow();
            string strKey = "db_id";
            int i = 0;

            // Rows are visited from last to first. EndEdit commits any pending edit so that
            // RowState reflects it. Rows in any other state produce no statement.
            for (i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                dr.EndEdit();

                if (dr.RowState == DataRowState.Added)
                {
                    sql = "INSERT INTO " + TabName + " (" + LICSzjNSqt.Get_Table_Columns(dt) + ") VALUES (" + LICSzjNSqt.Get_Table_Values(dr) + ")";
                    comd.Add(sql);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    // The WHERE clause matches both db_id and wid, with embedded single quotes
                    // doubled.
                    sql = "UPDATE " + TabName + " SET " + UpdateLink(dr, strNow);
                    if (strKey == "")
                    {
                        sql = sql + " WHERE wid='" + dr["wid"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        sql = sql + " WHERE " + strKey + "='" + dr[strKey].ToString().Replace("'", "''") + "' AND wid='" + dr["wid"].ToString().Replace("'", "''") + "'";
                    }
                    comd.Add(sql);
                }
                else
                {
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        // A deleted row's current values cannot be read, so its keys come from the
                        // Original version.
                        sql = "DELETE FROM " + TabName + " WHERE " + strKey + "='" + dr[strKey, System.Data.DataRowVersion.Original].ToString().Replace("'", "''") + "' AND wid='" + dr["wid", System.Data.DataRowVersion.Original].ToString().Replace("'", "''") + "'";
                        comd.Add(sql);
                    }
                }
            }

            // bTran returns the result of executing the whole list. Only on success are the
            // changes accepted; otherwise the rows keep their states and a second call rebuilds
            // the same statements.
            bTran = LICSzjNSqt.Get_Sql_Query(comd);
            if (bTran)
            {
                dt.AcceptChanges();
            }

        }

        //保存数据
        public string UpdateLink(DataRow dr, string strNow)
        {
            string strC = "";

            // wid, auto-increment and read-only columns are skipped, as are names containing
            // "_tmp" or "_id", which also excludes db_id. If every column is skipped, the result
            // begins with ",shrq=".
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dc.ColumnName == "wid")
                {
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

                if (dc.ColumnName.IndexOf("_tmp") >= 0)
                {
                    continue;
                }

                //ws_id
                if (dc.ColumnName.IndexOf("_id") != -1)
                {
                    continue;
                }

                if (strC != "")
                {
                    strC = strC + ",";
                }

                string strValue = dr[dc.ColumnName, DataRowVersion.Current].ToString();

                // Empty DateTime values become null; other dates are written as yyyy-MM-dd
                // HH:mm:ss in quotes. Strings go through Get_Para_In_SQL in quotes. Example: name
                // "A" and an empty qty give "name='…',qty=0".
                if (dc.DataType == typeof(string) || dc.DataType == typeof(System.DateTime))
                {
                    if (dc.DataType == typeof(System.DateTime))
                    {
                        if (strValue == "")
                        {
                            strC = strC + dc.ColumnName + "=";
                            strC = strC + "null";
                            continue;
                        }

                        strC = strC + dc.ColumnName + "='";
                        strC = strC + Convert.ToDateTime(strValue).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        continue;
                    }

                    strC = strC + dc.ColumnName + "='";
                    strC = strC + LICSzjNSqt.Get_Para_In_SQL(strValue) + "'";
                    continue;
                }

                if (dc.DataType == typeof(bool))
                {
                    strC = strC + dc.ColumnName + "='";
                    strC = strC + LICSzjNSqt.Get_BOOL_Para_In_SQL(strValue) + "'";
                    continue;
                }

                // Any other type is written unquoted, and an empty value (including DBNull) is
                // written as 0.
                strC = strC + dc.ColumnName + "=";
                if (strValue == "")
                {
                    strC = strC + 0;
                    continue;
                }

                strC = strC + strValue;
            }

            // shrq is always set to the caller's timestamp, even when no other column changed.
            strC = strC + ",shrq='" + strNow + "'";

            return strC;
        }

        private void Confirm()
        {
            string strFolder = string.Empty;
            Action Target = null, actB = null;
            try
            {
                // Nothing happens without a selected file. If the target folder is missing after
                // Create_folder, the method returns before unpacking.
                if (FilePath != string.Empty)
                {
                    strFolder = Create_folder(ApplicationCommon.MyFilePath.ZipRelativePath, "csfkImport", true);
                    if (!Directory.Exists(strFolder))
                    {
                        return;
                    }

                    //解压附件
                    CommonFunctions.Fk_Decry_zip(FilePath, strFolder);

                    Target = () =>
                    {
                        this.ClearCheckBox();
                    };
                    // The selection is cleared on the UI thread and waited on, then after 80 ms
                    // ImportExcelFile runs synchronously on the UI thread. The import therefore
                    // starts with an empty selection.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(Target, new object[0]).Wait();
                    System.Threading.Thread.Sleep(80);

                    actB = () =>
                    {
                        ImportExcelFile();
                    };
                    System.Windows.Application.Current.Dispatcher.Invoke(actB, new object[0]);
                }
            }
            catch (Exception ex)
            {
                // A failure at any step is only written to the FeedbackImport log; the step that
                // failed and the steps after it do not run.
                WriteLog.Instance.Write(ex.Message, "FeedbackImport");
            }
        }


        #region ICommand
        /// <summary>
        /// Reading any command property here builds a new command object bound to its handler.
        /// </summary>
        public ICommand TextLostFocusCommand
        {
            get
            {
                return new RelayCommand(InputPwd);
            }
        }
        //选择文件夹
        public ICommand Browse
        {
            get
            {
                return new RelayCommand(Browse_Click);
            }
        }
        //验证文件夹

        public ICommand btnVerifyDirectory
        {
            get
            {
                return new RelayCommand<Window>(btnVerifyDirectory_Click);
            }
        }
        //选择状态
        public ICommand SelectionChangedCommand
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(SelectionChanged);
            }
        }

        public ICommand SuccessFlyoutPanel
        {
            get
            {
                return new RelayCommand<Window>(SuccessFlyoutPanel_OnClick);
            }
        }

        public ICommand ZsSuccessFlyoutPanel
        {
            get
            {
                return new RelayCommand<Window>(ZsSuccessFlyoutPanel_OnClick);
            }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(CancelFlyoutPanel); }
        }

        public ICommand CancelCommand2
        {
            get { return new RelayCommand<Window>(CancelFlyoutPanel_2); }
        }

        public ICommand CancelQksmCommand
        {
            get { return new RelayCommand<Window>(CancelQksmFlyoutPanel_2); }
        }

        public ICommand FinishCommand
        {
            get { return new RelayCommand<Window>(FinishFlyoutpanel); }
        }

        public ICommand ReadINCommand
        {
            get
            {
                return new RelayCommand(ReadIN);
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand<Window>(PrintCommandReport);
            }
        }

        public ICommand DataExportCommand
        {
            get { return new RelayCommand<Window>(datadownload); }
        }

        public ICommand QksmCommand
        {
            get
            {
                return new RelayCommand(btnQksmQuery_Click);
            }
        }

        public ICommand btnBgdQuery_Click
        {
            get
            {
                return new RelayCommand(btnBgdQuery_Click_click);
            }
        }

        public ICommand btnQksmVerifyDirectory
        {
            get
            {
                return new RelayCommand(btnQksmVerifyDirectory_Click);
            }
        }

        public ICommand btnQksmVerifyDirectory2
        {
            get
            {
                return new RelayCommand(btnQksmVerifyDirectory2_Click);
            }
        }

        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(CheckAllClick);
            }
        }


        public ICommand YDCLCommand
        {
            get
            {
                return new RelayCommand<Window>(YDCLCOMMAND);
            }
        }

        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one instead of clearing it, so a holder of the
            // previous instance, such as the submit dialog, keeps its entries.
            SelectedDC = new Dictionary<string, shyd_fk>();
        }

        #endregion
    }
}
