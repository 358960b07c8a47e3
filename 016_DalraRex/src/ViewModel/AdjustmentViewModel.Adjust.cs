/*
 * Runs an Excel export of JltzNotInCollection through a DataExportViewModel, hiding the adjust
 * button and showing a progress bar before the export and reversing both afterwards, then reports
 * the outcome in a lower-right popup. Adjust returns the export's result list, which Result reads:
 * a first element of "Success" marks success, and the second element is shown and passed to
 * OpenExcelFiles on click. PreLoadBicode fills the shared exchangeRateTable field for one day, and
 * FillAdjustmentValue reads from that field's first row, so PreLoadBicode must run first.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DalraRex.Model;
using ExchangeRateEntities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ObservableObject
    {
        /// <summary>
        /// 导出数据
        /// </summary>
        private List<string> Adjust(DataExportViewModel viem)
        {
            // Stays null when the export throws, and Result treats null as a failed export.
            List<string> result = null;
            try
            {
                (Application.Current as App).Dispatcher.Invoke(new Action(delegate
                    {
                        // Marshalled through the application dispatcher so these bound properties
                        // change on the UI thread whichever thread calls Adjust.
                        ProgressBarVisibility2 = Visibility.Visible;
                        AdjustIsEnable = false;
                    }));
                // Holds only column definitions; each Caption stores a type name as text, while
                // every column's DataType is left at its string default.
                DataTable tempTable2 = new DataTable();
                System.Collections.Generic.Dictionary<string, string> entityDictionary = new System.Collections.Generic.Dictionary<string, string>();
                entityDictionary.Add("format", "String");
                entityDictionary.Add("ifBonded", "Boolean");
                entityDictionary.Add("ifBonded_title", "String");
                foreach (var item in entityDictionary)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = item.Key;
                    column.Caption = item.Value;
                    tempTable2.Columns.Add(column);
                }

                // A failure inside the export leaves the progress bar and button to be restored by
                // the catch block.
                result = viem.WPF_DataExport2(JltzNotInCollection, tempTable2, "HLTY", EntityAttribute, null);

                (Application.Current as App).Dispatcher.Invoke(new Action(delegate
                {
                    ProgressBarVisibility2 = Visibility.Collapsed;
                    AdjustIsEnable = true;
                }));
            }
            catch (Exception ex)
            {
                (Application.Current as App).Dispatcher.Invoke(new Action(delegate
                {
                    // Restoring the UI here too keeps the adjust button from staying disabled
                    // after a failure; the exception is logged and not rethrown.
                    ProgressBarVisibility2 = Visibility.Collapsed;
                    AdjustIsEnable = true;
                }));
                CommonFunctions.WriteExceptionLog(ex, "Adjust");
            }
            return result;
        }

        private void Result(List<string> result, DataExportViewModel viem)
        {
            (Application.Current as App).Dispatcher.Invoke(new Action(delegate
                    {
                        WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                        (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Title = "";
                        // A null or empty list takes the failure branch below.
                        if (result != null && result.Count > 0)
                        {
                            // Any first value other than "Success" also counts as failure, with
                            // clicking disabled.
                            if ("Success".Equals(result[0]))
                            {
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出Excel成功";
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainText = result[1];
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(delegate
                                {
                                    // Runs only when the user clicks the popup, using the result
                                    // list captured here.
                                    viem.ExcelHelper.OpenExcelFiles(result[1]);
                                });
                            }
                            else
                            {
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).ShowState = ShowState.Normal;
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出Excel异常";
                                (winLowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
                            }
                        }
                        else
                        {
                            (winLowerRightMsg.DataContext as LowerRightMsgViewModel).ShowState = ShowState.Normal;
                            (winLowerRightMsg.DataContext as LowerRightMsgViewModel).Text = "导出Excel异常";
                            (winLowerRightMsg.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
                        }
                        winLowerRightMsg.Show();
                    }));
        }

        /// <summary>
        /// Start and end are both queryDay, so the query covers a single day; tempTable is replaced
        /// by the out argument.
        /// </summary>
        private void PreLoadBicode(string queryDay, ExchangeRateHelperLogic rateHelper, ref DataTable tempTable)
        {
            string queryDayStart = queryDay;
            string queryDayEnd = queryDay;

            rateHelper.Serial_SelectAllBicodes(queryDayStart, queryDayEnd, out tempTable);
            exchangeRateTable = rateHelper.TransDT(tempTable, queryDayStart, queryDayEnd);
        }

        private void FillAdjustmentValue(HLModelEntity hlEntity, int columnIndex)
        {
            // Only the first row is read; the cell goes through its string form before decimal
            // conversion.
            hlEntity.hl = CommonFunctions.ToDecimal(exchangeRateTable.Rows[0][columnIndex].ToString());
        }
    }
}
