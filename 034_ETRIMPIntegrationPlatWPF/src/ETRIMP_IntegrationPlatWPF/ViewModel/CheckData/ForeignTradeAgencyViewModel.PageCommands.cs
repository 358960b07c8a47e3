/*
 * Runs three page commands for a foreign-trade agency check and one helper. The check command
 * lists serial numbers that have no matching report record. The invoice command opens a modal
 * detail window. The remark command builds SQL statements from queried rows and runs them in one
 * batch. The check command always finishes ball 7 in its finally block, zeroes the pass-rate
 * display when that ball is red, and then refreshes ball 9 with a file SQL count while keeping
 * that ball's current colour. Exceptions are logged and never rethrown.
 */
using DetailEntities;
using DetailEntities.WM;
using ETRIMP_IntegrationPlatWPF.Model;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        /// <summary>
        /// Compares the rows of aBZ6ouSFUtw with the report data for the current DateOfIssue and
        /// Batch, and shows the unmatched serial numbers in the main window's export list view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HhcbCkxqPageCommand()
        {
            // This list only gets an entry when an exception is caught, but the finally block
            // assigns it to BallEntity7 in every case.
            var ballInformationDatas = new ObservableCollection<BallInformationDataBase>();
            try
            {
                int gbEmptyCount = ((DataTable)Q5x6oFgBwsK[2]).Rows.Count;
                int wjghzCount = ((DataTable)Q5x6oFgBwsK[3]).Rows.Count;
                var excelData = reportCheckLogic.GetQksmTableData<ExportDetailDeclarationEntity>(DateOfIssue, Batch);

                List<ExportDetailDeclarationEntity> Excellist = new List<ExportDetailDeclarationEntity>();
                // A row is kept when no report record has a LinkNumbers equal to its 序列号, and
                // every row is kept when excelData is null or empty. For example, rows "A", "B"
                // and "C" with one record linked to "B" give "A" and "C".
                foreach (DataRow item in aBZ6ouSFUtw.Rows)
                {
                    if (excelData == null || excelData.Count == 0 ||
                        !excelData.Where(v => v.LinkNumbers.Equals(item["序列号"].ToString())).Any())
                    {
                        ExportDetailDeclarationEntity entity = new ExportDetailDeclarationEntity();
                        entity.LinkNumbers = item["序列号"].ToString();
                        Excellist.Add(entity);
                    }
                }
                if (Excellist != null && Excellist.Count > 0)
                {
                    // Dispatcher.Invoke runs the binding on the UI thread, which owns the main
                    // window's list view.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        IntegrationPlat view = (IntegrationPlat)System.Windows.Application.Current.MainWindow;
                        Excellist.ToListView<ExportDetailDeclarationEntity>(view.ListViewExportDetail);
                    }));
                }
            }
            catch (Exception ex)
            {
                // Setting the ball red here is also what triggers the pass-rate reset in the
                // finally block.
                _ballColorEnum = SetBallColor(BallEntity7, BallColorEnum.Red);
                Log.WriteLog(ex, "CheckError");
                ballInformationDatas.Clear();
                ballInformationDatas.Add(GetBallInformationDataBase(CatchErrorMsg, "", BallColorEnum.Red));
            }
            finally
            {
                BallEntity7.ItemsSource = ballInformationDatas;
                ChangeBallActionAndColor(BallEntity7, ActionEnum.Finish, _ballColorEnum);
                // The caption takes the colour from ball 7, before ball 9 changes _ballColorEnum
                // below.
                Captions = SetCaption(_ballColorEnum.ToString(),0);
                if (BallEntity7.GetValue(Ball.ColorProperty).ToString().Equals(BallColorEnum.Red.ToString()))
                {
                    IntegrationPlatViewModel.instance.ApprovalPassRate = 0;
                    IntegrationPlatViewModel.instance.ApprovalPassRateString = "报文自动审核通过率 = 0%";
                }


                // The count is fetched whether the check succeeded or failed.
                int num = reportCheckLogic.ExcuteFileSqlCount(DateOfIssue, Batch);

                if (BallEntity9 != null)
                {
                    // Writing to ItemsSource[1] needs ball 9 to hold at least two message entries
                    // already.
                    BallEntity9.ItemsSource[1].Message = (num.ToString());
                    // Ball 9's current colour is read and applied again with the Finish action, so
                    // the ball stops animating but keeps its colour. _ballColorEnum ends up
                    // holding that colour.
                    if (BallEntity9.GetValue(Ball.ColorProperty).ToString().Equals(BallColorEnum.Red.ToString()))
                    {
                        _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Red);
                    }
                    else if (BallEntity9.GetValue(Ball.ColorProperty).ToString().Equals(BallColorEnum.Orange.ToString()))
                    {
                        _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Orange);
                    }
                    else
                    {
                        _ballColorEnum = SetBallColor(BallEntity9, BallColorEnum.Green);
                    }
                    ChangeBallActionAndColor(BallEntity9, ActionEnum.Finish, _ballColorEnum);
                }
            }
        }
        /// <summary>
        /// Opens WinExportViewDetails as a modal dialog owned by the main window. Its view model is
        /// taken from DataContext and given ckfphEmptyList with the date and batch, and LoadData
        /// runs before the dialog is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InvoicePageCommand()
        {
            WinExportViewDetails WinAccompanyViewDetails = new WinExportViewDetails();
            WinAccompanyViewDetails.Owner = System.Windows.Application.Current.MainWindow;
            ImportExport.WinExportDetialViewModel importDetial = (ImportExport.WinExportDetialViewModel)WinAccompanyViewDetails.DataContext;
            importDetial.BgdList = ckfphEmptyList;
            importDetial.DateOfIssue = DateOfIssue;
            importDetial.Batch = Batch;
            importDetial.LoadData();
            importDetial.Visibility = System.Windows.Visibility.Collapsed;
            WinAccompanyViewDetails.ShowDialog();
        }
        /// <summary>
        /// Builds one message entry for a ball. Fill stores the enum name as a string, which is
        /// also how colours are compared elsewhere in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BallInformationDataBase GetBallInformationDataBase(string name, string msg, BallColorEnum fillColor, string tipMessage = null)
        {
            var ballInfo = new BallInformationDataBase();
            ballInfo.Name = name;
            ballInfo.Message = msg;
            ballInfo.Fill = fillColor.ToString();
            ballInfo.TipMessage = tipMessage;
            return ballInfo;
        }
        /// <summary>
        /// For each table name, this queries rows with a Remark2 filter and turns every returned
        /// row into one statement keyed by its first column's value. All statements run in one
        /// ExcuteSql call. Any exception is logged and swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarkDeclarationRemarks()
        {
            try
            {
                List<string> exeSqls = new List<string>();
                List<string> tableNames = new List<string> { "swsc" };
                string sql = "and 通关编号 =''";
                string ddjhMsg = string.Empty;
                foreach (string tableName in tableNames)
                {
                    if (tableName.Equals("wjghz"))
                    {
                        // SUBSTRING(Remark2, 4, 8) takes eight characters starting at position 4
                        // and compares them with the issue date.
                        ddjhMsg = string.Format("and SUBSTRING(Remark2, 4, 8) = '{0}' and [批次号] = '{1}'", DateOfIssue, Batch);
                    }
                    else
                    {
                        // Rows whose Remark2 records any of the listed capture or upload failures
                        // are left out.
                        ddjhMsg = string.Format(@" and (Remark2 Not LIKE '%背景读卡失败%' and 
                                       Remark2 Not LIKE '%背景%未上传%' and 
                                       Remark2 Not LIKE '%面部影像采集%失败%' and 
                                       Remark2 Not LIKE '%签名影像模板与签名影像匹配%未通过%'
                                       ) and SUBSTRING(Remark2, 4, 8) = '{0}'", DateOfIssue);
                    }
                    // The using block disposes each DataSet before the next table name is
                    // processed.
                    using (DataSet dsgbl = reportCheckLogic.getExcelData(tableName, ddjhMsg))
                    {
                        if
                            (
                            dsgbl != null &&
                            dsgbl.Tables.Count > 0 &&
                            dsgbl.Tables[0].Rows.Count > 0
                            )
                        {
                            if (tableName.Equals("wjghz"))
                            {
                                dsgbl.Tables[0].Columns.Add("单证");
                            }
                            else
                            {
                                dsgbl.Tables[0].Columns.Add(sql);
                            }
                            string sqlStr = "";
                            foreach (DataRow dr in dsgbl.Tables[0].Rows)
                            {
                                // sqlStr does not depend on the row. Only the key value passed to
                                // ReplaceTableName changes from row to row.
                                sqlStr = reportCheckLogic.ChangeTableFiledName(sql);
                                exeSqls.Add(reportCheckLogic.ReplaceTableName(tableName, sqlStr,
                                    dsgbl.Tables[0].Columns[0].ColumnName,
                                    dr[0].ToString()));
                            }
                        }
                    }
                }
                // ExcuteSql is called only when at least one statement was built.
                if (exeSqls.Count() > 0)
                {
                    reportCheckLogic.ExcuteSql(exeSqls);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(typeof(ForeignTradeAgencyViewModel), ex);
            }
        }
    }
}
