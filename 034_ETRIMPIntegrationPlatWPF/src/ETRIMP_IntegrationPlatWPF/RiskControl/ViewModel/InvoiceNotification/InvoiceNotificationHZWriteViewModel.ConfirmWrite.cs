/*
 * Confirms a red-letter invoice notification and marshals UI changes through the dispatcher. While
 * a busy indicator shows, it builds a list of SQL statements from the quoted notice numbers plus
 * one update per row of DeclarationsFpDetailCollection, then hands the whole list to _bizLogic in
 * one UserDefineExecute call. On success the indicators are cleared and the flyout is closed. On
 * any exception the indicators are cleared, a message is shown and the exception is logged.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Helper;
using ElraDor.ViewModel;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using CylaVio;
using Microsoft.Reporting.WinForms;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using DDIT.OnlineDeclare;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 红字发票通知书填开ViewModel
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
        /// <summary>
        /// 确认开具红字通知单
        /// </summary>
        private void WriteConfirmHzd()
        {

            try
            {
                // BeginInvoke followed by Wait blocks until the UI thread has set the indicator,
                // so it is visible before the database work begins.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImgWriteHzd = true;
                })).Wait();
                System.Threading.Thread.Sleep(80);

                List<string> sqllist = new List<string>();

                // The statements for the quoted notice numbers are added only when _quotedHzdNos
                // holds text, and MenuTag picks which pair is queued ahead of the row updates.
                if (!string.IsNullOrEmpty(_quotedHzdNos))
                {
                    if (MenuTag == "")
                    {
                        sqllist.Add("" + _quotedHzdNos + "");
                        sqllist.Add("" + _quotedHzdNos + "");
                    }
                    else
                    {
                        sqllist.Add("" + _quotedHzdNos + "");
                        sqllist.Add("" + _quotedHzdNos + "");
                    }
                }

                DeclarationsFpDetailCollection.ToList().ForEach(gh =>
                {
                    #region  插入通知详情
                    // Each row updates the zzsfp record matched by kp_hzd_id. fp_no is trimmed and
                    // its first character dropped, so " A1234 " becomes "1234", and an empty or
                    // null fp_no throws here and lands in the catch. kprq is parsed with
                    // Convert.ToDateTime and written back in its default string form.
                    sqllist.Add("update [Declare].[zzsfp] set   fp_dm= '" + EscapeSqlValue(gh.fp_dm) + "'   ,fp_no= '" + EscapeSqlValue((gh.fp_no.Trim()).Substring(1, (gh.fp_no.Trim()).Length-1)) + "',kprq='" + Convert.ToDateTime(gh.kprq) + "' "
                               + "where kp_hzd_id = '" + EscapeSqlValue(gh.kp_hzd_id) + "'");
                    #endregion
                });
                // All statements go in one call after the loop, so nothing is sent until every row
                // has been built.
                _bizLogic.UserDefineExecute(sqllist);

                // Invoke is synchronous, so the flyout is closed before the method returns.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImgWriteHzd = false;
                    FlyoutIsOpen = false;
                    RiskControlViewModel.Instence.WaitImgOpenPlatDetail = false; 
                }));
            }
            catch (Exception E)
            {
                // On failure the indicators are cleared and the user is told; the flyout stays
                // open so the rows can be corrected and confirmed again.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImgWriteHzd = false;
                    RiskControlViewModel.Instence.WaitImgOpenPlatDetail = false;
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "虚拟红字发票开具失败");
                }));
                CommonFunctions.WriteExceptionLog(E, "虚拟红字发票开具失败");
            }

        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a quote inside a value stays part of the SQL literal, so
            // O'Brien becomes O''Brien. A null value comes back as null and concatenates as an
            // empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
