/*
 * Exports per-table error entries to an Excel workbook and closes the error-info window.
 * ExportError turns each entry in SerialNumberToRepeatEntityList into a three-column DataTable
 * (error position, error value, error prompt) inside one DataSet. It passes that DataSet to
 * ExcelHelper.DataOutput and stores the returned text in ExportResultText. A lower-right
 * notification is then built on the window's Dispatcher to report success or failure. When any
 * exception occurs, ExportResultText holds the exception message instead of the DataOutput result.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Data;
using System.Linq;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinOtherTableErrorInfoViewModel:ObservableObject
    {
        /// <summary>
        /// 关于页面的控件关闭事件的处理
        /// </summary>
        /// <param name="window">WPF窗口</param>
        public void ButtonCloseClick(System.Windows.Window window)
        {
            this.CloseOrNot(window);
        }


        /// <summary>
        /// 错误导出EXCEL
        /// </summary>
        /// <param name="messageWindow">那个窗口发起的</param>
        public void ExportError(System.Windows.Window messageWindow)
        {
            // Success marker read later inside the dispatcher callback to pick the notification
            // text and whether its link is clickable.
            bool flag = true;
            try
            {
                //得到数据表
                DataSet dsErrorData = new DataSet();
                #region 表数据导出到EXCEL
                // One table per entity, so each entity becomes its own sheet; an empty list hands
                // an empty DataSet to DataOutput.
                foreach (SerialNumberToRepeatEntity model in this.SerialNumberToRepeatEntityList)
                {
                    DataTable dtTable = new DataTable();
                    DataColumn dtColumn0 = new DataColumn();
                    dtColumn0.ColumnName = "错误位置";
                    dtColumn0.Caption = "错误位置";
                    dtTable.Columns.Add(dtColumn0);
                    DataColumn dtColumn1 = new DataColumn();
                    dtColumn1.ColumnName = "错误值";
                    dtColumn1.Caption = "错误值";
                    dtTable.Columns.Add(dtColumn1);
                    DataColumn dtColumn2 = new DataColumn();
                    dtColumn2.ColumnName = "错误提示";
                    dtColumn2.Caption = "错误提示";
                    dtTable.Columns.Add(dtColumn2);
                    // DataSet rejects duplicate table names, so two entities with the same
                    // non-other InfoTableName make the renaming below throw
                    // DuplicateNameException, which lands in the catch and reports failure.
                    dsErrorData.Tables.Add(dtTable);
                    if (model.InfoTableName != InfoTableNames.other)
                    {
                        dtTable.TableName = model.InfoTableName.ToString() + "表";
                    }
                    else
                    {
                        // For the other category the status text becomes part of the name, e.g. a
                        // status of X gives 源文件为X表的错误.
                        dtTable.TableName = "源文件为" + model.InfoErrorStatus + "表的错误";
                    }

                    #region 如果没有错误则状态为正确
                    if (model.InfoTableName == InfoTableNames.other)
                    {
                        // An empty status means nothing was wrong, so an all-correct message row
                        // is written instead of the status.
                        if (model.InfoErrorStatus != "")
                        {
                            DataRow addNewRow = dtTable.NewRow();
                            addNewRow[0] = model.InfoTableName.ToString();
                            addNewRow[1] = model.InfoErrorStatus;
                            addNewRow[2] = "";
                            dtTable.Rows.Add(addNewRow);
                        }
                        else
                        {
                            DataRow addNewRow = dtTable.NewRow();
                            addNewRow[0] = model.InfoTableName.ToString();
                            addNewRow[1] = "整理表格的整理状态全部正确。";
                            addNewRow[2] = "";
                            dtTable.Rows.Add(addNewRow);
                        }
                    }
                    else
                    {
                        // Any of the three keywords marks the status as an error message, which
                        // goes in the prompt column with placeholder position and value; other
                        // statuses are recorded as a normal-state row. A null status throws here
                        // and is reported through the catch.
                        if (model.InfoErrorStatus.Contains("错误") || model.InfoErrorStatus.Contains("不能为空") ||
                            model.InfoErrorStatus.Contains("不合法"))
                        {
                            DataRow addNewRow = dtTable.NewRow();
                            addNewRow[0] = "无具体值";
                            addNewRow[1] = "无具体值";
                            addNewRow[2] = model.InfoErrorStatus;
                            dtTable.Rows.Add(addNewRow);
                        }
                        else
                        {
                            DataRow addNewRow = dtTable.NewRow();
                            addNewRow[0] = model.InfoTableName.ToString();
                            addNewRow[1] = "可能该表格未选择。";
                            addNewRow[2] = "该表格状态正常";
                            dtTable.Rows.Add(addNewRow);
                        }
                    }
                    #endregion
                }
                #endregion

                //输出到EXCEL中
                this.ExportResultText = this.ExcelHelper.DataOutput(dsErrorData, "EXCEL错误数据详细信息",false);
                dsErrorData.Dispose();
            }
            catch (Exception ex)
            {
                // The exception message replaces the export result so the notification can show
                // why it failed.
                flag = false;
                this.ExportResultText = ex.Message;
            }

            #region 初始化下面的信息提示窗体
            // Invoke runs the notification setup on the window's UI thread and waits for it to
            // finish.
            messageWindow.Dispatcher.Invoke(new Action(() =>
            {
                WinLowerRightMsg lowerRightMsgWindow = new WinLowerRightMsg(true);
                LowerRightMsgViewModel viewModel = lowerRightMsgWindow.DataContext as
                        LowerRightMsgViewModel;
                viewModel.Title = "提示";
                if (flag)
                {
                    viewModel.Text = "错误信息导出完成。";
                }
                else
                {
                    viewModel.Text = "错误信息导出失败。";
                    // On failure the notification is set to NoShow and made non-clickable.
                    viewModel.ShowState = ShowState.NoShow;
                    viewModel.IsEnableClick = false;
                }
                viewModel.ExplainText = this.ExportResultText;
                // Clicking the explain link passes whatever ExportResultText holds when clicked to
                // OpenExcelFiles.
                viewModel.ExplainCommand = new RelayCommand(() =>
                {
                    //点击下载
                    this.ExcelHelper.OpenExcelFiles(this.ExportResultText);
                });
                lowerRightMsgWindow.Show();
                if (!this.KeepWindowOpen)
                {
                    // Setting DialogResult closes a window opened with ShowDialog; with
                    // KeepWindowOpen true the window stays up after exporting.
                    messageWindow.DialogResult = false;
                }
            }));
            #endregion
        }
    }
}
