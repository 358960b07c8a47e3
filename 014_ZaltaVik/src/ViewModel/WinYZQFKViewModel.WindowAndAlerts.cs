/*
 * Gathers the view model's window-close and dialog-result handlers, a set of fixed modal
 * message-box alerts, row-key selectors that read the 单证编号 column from DataRow objects, and small
 * completion callbacks that either set IsDownLoadFinish or clear feedback state through
 * ClearFeedbackEntities and ClearFeedbackColumns. Every alert passes a null owner window and a
 * single 确定 button to ETRIMP_MessageBoxWPF.Show. The key selectors take object and cast it, so
 * they throw InvalidCastException for anything that is not a DataRow.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ZaltaVik.Model;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Data;
using System.Linq;
using System.Timers;
using System.Windows;
using YCSBEntities = Entities.YCSBEntities;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// While IsHavingNow is true the close request is ignored: no dialog result is set and
        /// StopPollOnClose is not run.
        /// </summary>
        private void Window_Closing(Window win)
        {
            if (this.IsHavingNow)
                return;
            // The null check lets the handler run without a window, and StopPollOnClose still runs
            // in that case.
            if (win != null)
                win.DialogResult = false;
            this.StopPollOnClose();
        }

        /// <summary>
        /// Takes object so it can receive the window untyped. The cast throws InvalidCastException
        /// for any argument that is not a Window, and setting DialogResult to true closes a window
        /// that was shown with ShowDialog.
        /// </summary>
        private static void LoadFinish(object win)
        {
            ((Window)win).DialogResult = new bool?(true);
        }

        /// <summary>
        /// Both text fields are emptied before StopPollOnLogout runs, so that call sees the cleared state.
        /// </summary>
        private void logoutFunciton()
        {
            this.FkxxText = string.Empty;
            this.ZtText = string.Empty;
            this.StopPollOnLogout();
        }

        private void DataRefeshView()
        {
            // Refreshing the view only reloads the download history; no other state is reset here.
            this.RefreshDownloadHistory();
        }

        /// <summary>
        /// Both this method and goForward close confirmWindow with a false result; setting
        /// DialogResult throws if that window was not shown as a dialog.
        /// </summary>
        private void setResultAsFalse()
        {
            this.confirmWindow.DialogResult = new bool?(false);
        }

        private void goForward()
        {
            this.confirmWindow.DialogResult = new bool?(false);
        }

        private static void ShowUpLoadOKTip()
        {
            // Uses a Warning icon, while the other alerts in this file pass None.
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "该条记录已经上传成功！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.确定);
        }

        private static void DownFinish()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "核注结果反馈文件下载完毕！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void DownError()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "核注结果反馈文件下载异常！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void DownNotice()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private void DownwardServer()
        {
            // The message is built at call time by appending the result of DownloadFolderText,
            // computed from a new BatchModifying and FaSdHecSpK, to the fixed prompt text.
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, string.Concat("未能下载金二平台回传核注结果反馈文件，ు请核实系统参数设置界面下载文件目录（", DownloadFolderText(new BatchModifying(), this.FaSdHecSpK)), ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private bool IsCheckSysconfig()
        {
            // Returns exactly what CheckSysInfo returns for UA3dL17VPd; the if/return pair adds no
            // other condition.
            if (!this.CheckSysInfo(this.UA3dL17VPd))
                return false;
            return true;
        }

        private static void EmptyValidAlert()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请输入要查询的单证编号！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void ErrorConn()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "系统登陆信息不可用！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        /// <summary>
        /// ErrorConnAgain and ErrorConn show identical alerts, so editing the text of one does not
        /// change the other.
        /// </summary>
        private static void ErrorConnAgain()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "系统登陆信息不可用！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void EmptyValidAlertAgain()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "请输入要查询的单证编号！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void DataDifferenceAlert()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "所搜索的数据不存在！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static void DataDifferenceAlertAgain()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "所搜索的数据不存在！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private static string ErweimaCheckDocumentNumber(object e)
        {
            // ErweimaCheckDocumentNumber, GetDocumentNumberKey and GetDocumentNumberOfRow return
            // the same raw column value. Field<string> yields null for a DBNull cell and throws
            // ArgumentException if the row's table has no 单证编号 column.
            return ((DataRow)e).Field<string>("单证编号");
        }

        private static string GetDocumentNumberKey(object e)
        {
            return ((DataRow)e).Field<string>("单证编号");
        }

        private static string GetDocumentNumberOfRow(object e)
        {
            return ((DataRow)e).Field<string>("单证编号");
        }

        private static string GetFormattedDocumentNumber(object e)
        {
            // Only this selector passes the value through DataExtend.FormatValue, then casts the
            // result back to string.
            return (string)DataExtend.FormatValue(((DataRow)e).Field<string>("单证编号"));
        }

        private static string GetTrimmedGroupKey(IGrouping<string, DataRow> e)
        {
            // Trim is called on Key, so a group with a null key throws NullReferenceException.
            // Keys that differ only by surrounding spaces, such as "A1 " and "A1", both map to
            // "A1".
            return e.Key.Trim();
        }

        private static void showDataChangeAlert()
        {
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "当次生成的有效记录已经在客户端进行了查看！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.确定);
        }

        private void AfterProssed()
        {
            // AfterProssed and RefeshFinish perform the same two clears, first the entities from
            // FkDataTableText and then the columns of ListShowHZ.
            ClearFeedbackEntities(this.FkDataTableText);
            ClearFeedbackColumns(this.ListShowHZ);
        }

        private void RefeshFinish()
        {
            ClearFeedbackEntities(this.FkDataTableText);
            ClearFeedbackColumns(this.ListShowHZ);
        }

        private void YZQSaveFinish()
        {
            // YZQSaveFinish, YZQSaveFinishAlert and YZQSaveFinishAlert2 each only set this flag,
            // and none of them shows a message box.
            this.IsDownLoadFinish = true;
        }

        /// <summary>
        /// Unlike the other save-finish handlers, this one leaves IsDownLoadFinish unchanged and
        /// only passes the feedback table to ClearFeedbackEntities.
        /// </summary>
        private void YZQSaveExceptionFinish()
        {
            ClearFeedbackEntities(this.FkDataTableText);
        }

        private void YZQSaveFinishAlert()
        {
            this.IsDownLoadFinish = true;
        }

        private void YZQSaveFinishAlert2()
        {
            this.IsDownLoadFinish = true;
        }
    }
}
