/*
 * Fills exchange rates, exports declarations and builds the CKBGDNEW insert for the adjustment
 * view model. LoadExchangeRates first checks connectivity through IsConnected. It then walks
 * GaPb7jFRYx, fetching one rate table for each distinct period key it meets. It fills
 * calcul_exchange_rate only where the value is still zero, and it writes that value on the UI
 * dispatcher. ExportDeclaration turns DeclarationColumns into DataTable columns and opens the
 * export dialog modally over DataCollection. InsertCkbgdData returns, without running it, an
 * INSERT with an explicit column list, built from the same kind of item as InsertJkbgdData.
 */
using ETRIMP_BusinessLogic;
using Entities;
using ElraDor.WPFWindow;
using DalraRex.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.ObjectModel;
using HtmlAgilityPack;
using System.Threading.Tasks;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WelveLio;
using System.Windows.Controls;
using MahApps.Metro;
using TalviFen;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整类型
    /// </summary>
    public partial class AdjustmentViewModel : ObservableObject
    {
        /// <summary>
        /// 是否联网
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsConnected()
        {
            int flags = 0;
            // Returns whatever DyV5tRPY7W gives for the arguments 0 and 0. LoadExchangeRates uses
            // a false result to skip all rate loading.
            return DyV5tRPY7W(flags, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadExchangeRates()
        {
            try
            {
                var msg = "";
                // Without a connection, every item keeps its current rate.
                if (!IsConnected())
                {
                    return;
                }
                foreach (var item in GaPb7jFRYx)
                {
                    // ys_invoice_date is read as at least six characters: the year from characters
                    // 0–3 and the month from 4–5. For example, "201507…" gives "2015" and "07".
                    var queryDay = string.Format(HiddenString(35348), item.ys_invoice_date.Substring(0, 4), item.ys_invoice_date.Substring(4, 2), wIqbr5imXQ);
                    // For invoice years before 2016, the third format argument becomes
                    // HiddenString(2926) in place of wIqbr5imXQ. So 2015 uses the fixed value and
                    // 2016 uses wIqbr5imXQ.
                    if (HiddenString(2926) != wIqbr5imXQ && Convert.ToInt32(item.ys_invoice_date.Substring(0, 4)) < 2016)
                    {
                        queryDay = string.Format(HiddenString(35348), item.ys_invoice_date.Substring(0, 4), item.ys_invoice_date.Substring(4, 2), HiddenString(2926));
                    }
                    // msg holds the last key fetched, so only a change of key triggers a fetch.
                    // Items in the order A, A, B, A fetch three times: A, then B, then A again.
                    if (msg != queryDay)
                    {
                        var rateHelper = new ExchangeRateHelperLogic();
                        // Wait blocks this thread until GetExchangeRate returns. The result goes
                        // into the shared dayRateTable field, which later items with the same key
                        // reuse.
                        Task.Factory.StartNew(() =>
                        {
                            dayRateTable = rateHelper.GetExchangeRate(queryDay);
                        }).Wait();
                        msg = queryDay;
                    }
                    // A null or empty table skips the item and leaves its rate unchanged. Because
                    // msg was already updated, following items with the same key are skipped as
                    // well.
                    if (dayRateTable == null)
                    {
                        continue;
                    }
                    if (dayRateTable.Rows.Count == 0)
                    {
                        continue;
                    }
                    // Column 0 is never compared. The four renames below normalize column names
                    // before they are matched against currency_cd.
                    for (var columnIndex = 1; columnIndex < dayRateTable.Columns.Count; columnIndex++)
                    {
                        var value = dayRateTable.Columns[columnIndex].ColumnName;
                        if (value == HiddenString(35374))
                        {
                            value = HiddenString(35382);
                        }
                        if (value == HiddenString(35392))
                        {
                            value = HiddenString(35400);
                        }
                        if (value == HiddenString(35408))
                        {
                            value = HiddenString(35416);
                        }
                        if (value == HiddenString(35428))
                        {
                            value = HiddenString(35436);
                        }
                        if (value == item.currency_cd)
                        {
                            // Only row 0 is read, and a rate that is already non-zero is kept. The
                            // write goes through Dispatcher.Invoke because the item is changed
                            // from a background context.
                            if (item.calcul_exchange_rate == 0)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    item.calcul_exchange_rate = Convert.ToDecimal(dayRateTable.Rows[0][columnIndex]);
                                }));
                            }
                            // Stops at the first matching column, so a later column with the same
                            // name is never read.
                            break;
                        }
                    }
                    // If one currency still has no rate after the scan, it gets the fixed value
                    // HiddenString(4178), converted with Convert.ToDecimal.
                    if (item.currency_cd == HiddenString(35450) && item.calcul_exchange_rate == 0)
                    {
                        item.calcul_exchange_rate = Convert.ToDecimal(HiddenString(4178));
                    }
                }
            }
            catch (Exception ex)
            {
                // One bad item, for example a short date string, ends the whole loop, and all
                // later items keep their rates.
                Exception(ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportDeclaration()
        {
            try
            {
                // With no rows there is nothing to export, so a message is shown instead of the
                // dialog.
                if (DataCollection.Count <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, HiddenString(20660));
                    return;
                }
                // The dialog is owned by the window that is active at that moment, or has no owner
                // if none is active.
                var window = new WPF_DataExport { Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive) };
                DataTable DT = new DataTable();
                // Each entry of DeclarationColumns gives a column name from its Key and a caption
                // from its Value.
                foreach (var item in DeclarationColumns)
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = item.Key;
                    dc.Caption = item.Value;
                    DT.Columns.Add(dc);
                }
                ((DataExportViewModel)window.DataContext).WPF_DataExport(DataCollection, DT, false, HiddenString(43308), EntityAttribute, null, null);
                ((Window)window).ShowDialog();
            }
            catch (Exception ex)
            {
                Exception(ex, HiddenString(1864));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportDeviation()
        {
            List<string> result = new List<string>();
            var windowDataExport = new DataExportViewModel();
            // The task body is empty, so Print is called with the already finished task and
            // nothing else is gathered.
            var task = Task.Factory.StartNew(() =>
            {
            });
            task.ContinueWith(u =>
            {
                Print(u);
            });
        }
        /// <summary>		
        /// 拼装插入预录海关保关单SQL        		
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InsertCkbgdData(CkbgdAndJkbgdEntity item, string sb_ym, string sb_no, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            // The column list is written first, then the values in the same order. Any column
            // added here needs a matching value appended at the same position below.
            StringBuilder sb1 = new StringBuilder();
            sb1.Append($@"INSERT INTO CKBGDNEW(Order_id,assem_no,bgd_no,seq_no");
            sb1.Append($@",gd_order");
            sb1.Append(@",creat_time");
            sb1.Append($@",select_time2");
            sb1.Append($@",send_time");
            sb1.Append($@",sub_date");
            sb1.Append($@",creat_date");
            sb1.Append($@",creat_time2");
            sb1.Append($@",bgd_no");
            sb1.Append($@",part_no");
            sb1.Append($@",scbhdzzch");
            sb1.Append($@",lj_date");
            sb1.Append($@",sb_date");
            sb1.Append($@",cmcode");
            sb1.Append($@",cmname");
            sb1.Append($@",cmname1");

            sb1.Append($@",cmunit");
            sb1.Append($@",fd_qnt");
            sb1.Append($@",yb_amt");
            sb1.Append($@",cif_amt");
            sb1.Append($@",zssl_set");
            sb1.Append($@",cmtsl");
            sb1.Append($@",tdcode");

            sb1.Append($@",year");
            sb1.Append($@",kacode");
            sb1.Append($@",maker_id");
            sb1.Append($@")VALUES(");
            sb1.Append($@"'{EscapeSqlLiteral(item.bgd_no)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.spxh)}'");
            // The value after spxh is the fragment HiddenString(17452). It is appended as is,
            // without quoting.
            sb1.Append(HiddenString(17452));

            sb1.Append($@",'{Guid.NewGuid()}'");
            sb1.Append($@",'{EscapeSqlLiteral(sb_ym)}'");
            sb1.Append($@",'{EscapeSqlLiteral(sb_no)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.scbhdzzch)}'");

            // Unlike InsertJkbgdData, the dates here keep the time of day, for example 2020-03-05
            // 14:30:00.
            sb1.Append($@",'{Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd HH:mm:ss")}'");
            sb1.Append($@",'{Convert.ToDateTime(item.sb_date.ToString()).ToString("yyyy-MM-dd HH:mm:ss")}'");

            sb1.Append($@",'{EscapeSqlLiteral(item.bgd_no)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.spxh)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.cmcode)}'");
            // Same 20-byte Encoding.Default limit on cmname as in InsertJkbgdData, again measured
            // after quotes are doubled.
            if (Encoding.Default.GetByteCount(item.cmname.Replace("'", "''")
                .ToString()) > 20)
            {
                sb1.Append($@",'{CommonFunctions.GetSubstringCmname(item.cmname.Replace("'", "''")
                    .ToString(), 20)}'");
            }
            else
            {
                sb1.Append($@",'{item.cmname.Replace("'", "''")
                    .ToString()}'");
            }

            sb1.Append($@",'{EscapeSqlLiteral(item.cmunit)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.fd_qnt)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.yb_amt)}'");

            // When yb_bz equals HiddenString(17756), the cif_amt position takes yb_amt2 directly.
            // Otherwise iaPbUrpdHH.GetRmb_amtHl computes it from lj_date, yb_amt as a decimal and
            // the rate list HlJkbgd.
            if (item.yb_bz == HiddenString(17756))
            {
                sb1.Append($@",'{EscapeSqlLiteral(item.yb_amt2)}'");
            }
            else
            {
                sb1.Append($@",'{iaPbUrpdHH.GetRmb_amtHl(Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd HH:mm:ss"), item.yb_amt.ToString().ToDecimal(), HlJkbgd)}'");
            }

            sb1.Append($@",'{EscapeSqlLiteral(item.zssl_set)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.cmtsl)}'");
            sb1.Append($@",'{EscapeSqlLiteral(item.tdcode)}'");
              
            // A scbhdzzch starting with "0099" takes the fragment HiddenString(2556) in place of
            // the quoted year.
            if (item.scbhdzzch.StartsWith("0099"))  
            {
                sb1.Append(HiddenString(2556));
            }
            else
            {
                sb1.Append($@",'{EscapeSqlLiteral(item.year)}'");
            }
            
            // HiddenString(17766) is appended raw before kacode, and the literal 'BT' is the last
            // value.
            sb1.Append(HiddenString(17766));
            sb1.Append($@",'{EscapeSqlLiteral(item.kacode)}'");
            sb1.Append($@",'BT'");
            sb1.Append($@")");
            return sb1.ToString();
        }

        /// <summary>
        /// Same escaping as SqlText: null becomes an empty string and each single quote is doubled.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
