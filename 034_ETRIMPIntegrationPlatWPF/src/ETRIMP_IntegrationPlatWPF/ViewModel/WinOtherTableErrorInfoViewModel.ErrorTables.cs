/*
 * Builds the error-report tables this view model shows. One method picks a column layout from an
 * event keyword, and another fills a given table from a list of objects by reflection, copying
 * each property whose name matches a column. Every layout has the columns ContainerNO, 序号 and
 * ErrorInfo, and most change only the captions, so filling code can write the same fields whatever
 * the event. The manifest and goods layouts add extra columns. A parameterless overload runs
 * DispatchedAction on the WPF UI thread.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using WelveLio;
using MahApps.Metro.Controls.Dialogs;
using System.Data;
using Microsoft.Reporting.WinForms;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel : ObservableObject
    {

        #region 操作DataTable

        /// <summary>
        /// Returns a table with columns but no rows. An eventName that matches no case yields a
        /// table with no columns, and any exception yields null, so callers must check for null
        /// before adding rows.
        /// </summary>
        private DataTable CreateAccruedBillTable(string eventName)
        {
            try
            {
                DataTable table = new DataTable();

                switch (eventName)
                {
                    case TableKeyWord.APR_BILL_CARGO:
                    case TableKeyWord.APR_BILL_TRACK:
                    case TableKeyWord.APR_BILL_CARRIER:
                    case TableKeyWord.EXP_BILL_CARRIER:
                    case TableKeyWord.EXP_BILL_TRACK:
                    case TableKeyWord.IMP_WAYBILL_HEAD:
                        // Only the caption changes with the declaring system version. The column
                        // name stays ContainerNO, so rows fill the same way in both versions.
                        if (GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.PublicVersion)
                            table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "箱号" });
                        else
                            table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "集装箱号" });
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "序号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });

                        break;
                    case TableKeyWord.IMP_MANIFEST_HEAD:
                        table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "集装箱号" });
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "序号" });
                        table.Columns.Add(new DataColumn("车架号", typeof(string)) { Caption = "车架号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                    case TableKeyWord.IMP_MANIFEST_CARRIER:
                        table.Columns.Add(new DataColumn("voy", typeof(string)) { Caption = "航次号" });
                        table.Columns.Add(new DataColumn("IEFlag", typeof(string)) { Caption = "进出境标志" });
                        // Here ContainerNO holds a bill of lading number. The name is kept for
                        // filling, and only the caption tells the user what the column holds.
                        table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "提运单号" });
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "序号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                    case TableKeyWord.IMPEXP_ENTRUSTINFO:
                    case TableKeyWord.IMP_WAYBILL_CONTAINER:
                        // The two keywords share one layout and differ only in the first column's
                        // caption, so the keyword is checked again inside the shared case.
                        if (eventName == TableKeyWord.IMPEXP_ENTRUSTINFO)
                            table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "委托ID" });
                        else
                            table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "运单号" });
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "序号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                    case TableKeyWord.IMP_WAYBILL_GOODSDESCR:
                        table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "舱单号" });
                        table.Columns.Add(new DataColumn("HS_CODE", typeof(string)) { Caption = "商品编码" });
                        // The same column reads "项号" or "序号" depending on useItemNumberCaptions, which is
                        // read when the table is built, not when it is filled.
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = useItemNumberCaptions ? "项号" : "序号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                    case TableKeyWord.IMP_WAYBILL_DANGER:
                        table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "提运单号" });
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "序号" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                    case TableKeyWord.EXP_MANIFEST_HEAD:
                        table.Columns.Add(new DataColumn("ContainerNO", typeof(string)) { Caption = "提运单号" });
                        // For this event the 序号 column is captioned as a piece count, so the same
                        // field shows a different meaning in the report.
                        table.Columns.Add(new DataColumn("序号", typeof(string)) { Caption = "件数" });
                        table.Columns.Add(new DataColumn("ErrorInfo", typeof(string)) { Caption = "错误描述" });
                        break;
                }
                return table;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        /// <summary>
        /// Appends one row per list item to designateTable and returns that same table instance.
        /// Property metadata comes from the runtime type of the first item and is reused for every
        /// item. An empty list returns the table untouched, with no rows added and its name
        /// unchanged.
        /// </summary>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {

            if (list.Count > 0)
            {
                string tableName = string.Empty;
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow dataRow = designateTable.NewRow();
                    foreach (PropertyInfo property in propertys)
                    {
                        // The table name follows the ProName value of the last item that has one.
                        // If the items expose no ProName property, TableName ends up as an empty
                        // string.
                        if (property.Name == "ProName")
                        {
                            tableName = property.GetValue(list[i], null).ToString();
                        }

                        // The 出口不能收汇 table is renamed to ExpNoFund. The check runs for every
                        // property, so it takes effect as soon as ProName has been read.
                        if (tableName == InfoTableNames.出口不能收汇.ToString())
                            tableName = "ExpNoFund";

                        // Properties with no matching column are skipped, and a column with no
                        // matching property stays DBNull in the new row.
                        if (designateTable.Columns.Contains(property.Name))
                        {
                            // Every Nullable<T> property is treated as a date and written as
                            // yyyy-MM-dd text. A null value goes through Convert.ToDateTime as
                            // DateTime.MinValue rather than becoming DBNull.
                            if (property.PropertyType.Name == "Nullable`1")
                            {
                                DateTime value = Convert.ToDateTime(property.GetValue(list[i], null));
                                dataRow[property.Name] = value.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                var value = property.GetValue(list[i], null);
                                dataRow[property.Name] = value;
                            }
                        }
                    }
                    designateTable.Rows.Add(dataRow);
                }
                // The name is set once, after all rows are added, so the last ProName seen wins.
                designateTable.TableName = tableName;
            }
            return designateTable;
        }
        #endregion

        /// <summary>
        /// Runs DispatchedAction on the UI thread through the application dispatcher. Invoke is
        /// synchronous, so the calling thread waits until the action has finished.
        /// </summary>
        private void CreateAccruedBillTable()
        {
            Action action = new Action(DispatchedAction);
            Application.Current.Dispatcher.Invoke(action, new object[0]);
        }
    }
}
