/*
 * Backs a dialog that lists trial-calculation rows (TryCalcEntity) and either writes them back to
 * the database or exports them to an Excel sheet. Confirm runs on a worker task. It shows the wait
 * indicator through the dispatcher, sends one UPDATE per row keyed on Sb_ymText, then closes the
 * window and refreshes PIMVerificationViewModel.instance. Export picks a timestamped folder and
 * loads property metadata from _BizXMLLogic. Its worker task then rebuilds DeclarationColumns and
 * TempTable before DataExport fills and writes the sheet. ExportStatus, ProgressBarVisibility and
 * IsExportEnable are shared between the worker and the completion message, which reads
 * ExportStatus to choose between the success and failure text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using System.Data;
using WelveLio;
using System.Windows;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using System.Threading.Tasks;
using TalviFen;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进境料件成品件调整成品件统计查询
    /// </summary>
    public class AdjustmentStatisticalViewModel : ObservableObject
    {
        #region 变量
        /// <summary>
        /// Both helpers are created once in the constructor: _BizLogic runs the UPDATE batch and
        /// _BizXMLLogic supplies the export column metadata.
        /// </summary>
        private readonly BizLogic _BizLogic;
        private readonly  BizXMLLogic _BizXMLLogic;
        private int tzOutCount;
        private int tzEnterCount;
        private ObservableCollection<Model.TryCalculateEntity> tryCalcEntity;
        private bool waitImg;
        private string tzText;
        /// <summary>
        /// 导出路径
        /// </summary>
        private string excelFullPath;
        /// <summary>
        /// Built lazily by the ExcelHelper property from whatever excelFullPath holds at that first
        /// read, then reused for every later export.
        /// </summary>
        private ExcelHelper excelHelper;
        /// <summary>
        /// 导出表
        /// </summary>
        public DataTable TempTable;
        private List<String> colList;
        /// <summary>
        /// 实体对应的属性关系
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> entityAttribute;
        private Visibility progressBarVisibility;
        private string _exportStatus;
        private bool _isExportEnable;
        /// <summary>
        /// 实体对应属性结构
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> entityXml;
        /// <summary>
        /// 属性对应的列名
        /// </summary>
        private Dictionary<string, string> declarationColumns;
        private string sb_ymText;
        private string sheetName;
        #endregion

        #region 属性
        /// <summary>
        /// 调整成品统计表出境成品件数量
        /// </summary>
        public int TzOutCount
        {
            get { return tzOutCount; }
            set
            {
                tzOutCount = value;
                RaisePropertyChanged("TzOutCount");
            }
        }
        /// <summary>
        /// 调整成品统计表进境成品件数量
        /// </summary>
        public int TzEnterCount
        {
            get { return tzEnterCount; }
            set
            {
                tzEnterCount = value;
                RaisePropertyChanged("TzEnterCount");
            }
        }

        /// <summary>
        /// 调整单试算
        /// </summary>
        public ObservableCollection<Model.TryCalculateEntity> TryCalcEntity
        {
            get { return tryCalcEntity; }
            set
            {
                tryCalcEntity = value;
                RaisePropertyChanged("TryCalcEntity");
            }
        }

        /// <summary>
        /// 是否等待
        /// </summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// Holds the ID used in the WHERE clause of every statement UpdateSsFpl builds, so all rows
        /// target the same record; unlike most properties here, its setter raises no
        /// PropertyChanged.
        /// </summary>
        public string Sb_ymText
        {
            get { return sb_ymText; }
            set { sb_ymText = value; }
        }

        /// <summary>
        /// 调整单内容
        /// </summary>
        public string TzText
        {
            get { return tzText; }
            set
            {
                tzText = value;
                RaisePropertyChanged("TzText");
            }
        }

        /// <summary>
        /// Excel导出帮助类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Creation is deferred so that GetDataExportPath can set excelFullPath before the
                // helper is first used.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(excelFullPath);
                }
                return excelHelper;
            }
            set { excelHelper = value; }
        }
        /// <summary>
        /// Excel导出表名
        /// </summary>
        public string SheetName
        {
            get { return sheetName; }
            set { sheetName = value; }
        }
        /// <summary>
        /// 实体对应的属性关系
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return entityAttribute; }
            set { entityAttribute = value; }
        }
        /// <summary>
        /// 进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// 查询是否执行完成
        /// </summary>
        public string ExportStatus
        {
            get { return _exportStatus; }
            set
            {
                _exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsExportEnable
        {
            get { return _isExportEnable; }
            set
            {
                _isExportEnable = value;
                RaisePropertyChanged("IsExportEnable");
            }
        }
        /// <summary>
        /// 实体对应属性结构
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return entityXml; }
            set { entityXml = value; }
        }
        /// <summary>
        /// 属性对应的列名
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get { return declarationColumns; }
            set { declarationColumns = value; }
        }


        #endregion

        #region 命令集
        //点击确定
        public ICommand ConfirmCommand
        {
            // Each read of the getter creates a new RelayCommand; the Window passed as the command
            // parameter is closed by ConfirmClick once saving succeeds.
            get { return new RelayCommand<Window>(ConfirmClick); }
        }
        //点击导出
        public ICommand ExportCommand
        {
            get { return new RelayCommand(ExportClick); }
        }
        #endregion

        /// <summary>
        /// 将试算结果更新到调整成品统计表
        /// </summary>
        public void UpdateSsFpl()
        {
            List<string> sqlList = new List<string>();

            // Each fragment below opens with a quote that closes the previous value, and the final
            // WHERE fragment closes the last one. For example, sjfpl 0.5 and js_jk_amt 10 give SET
            // SJFPL = '0.5',…,JS_JK_AMT = '10',… where ID = '…'.
            foreach (var item in TryCalcEntity)
            {
                //该类单据不更新年份
                bool withYear = !item.hgdjc_no.StartsWith("儋关机调");
                string sql = @"UPDATE IM_DZSC_TZSCPZZJSTB SET SJFPL = '" + ToSqlText(item.sjfpl);
                // A null value is not equal to "", so it is still included; because concatenating
                // null adds nothing, the column is then set to an empty string.
                if (item.tzmdtse != "")
                {
                    sql += @"', F_OutTzdNumber ='" + ToSqlText(item.tzmdtse);
                }
                if (item.tzbmzdkse != "")
                {
                    sql += @"',F_EnterTzdNumber = '" + ToSqlText(item.tzbmzdkse);
                }
                sql += @"',JS_JK_AMT = '" + ToSqlText(item.js_jk_amt) + @"',JS_CK_AMT = '" +
                       ToSqlText(item.js_ck_amt) + @"',hgdjcNo='" + ToSqlText(item.hgdjc_no);
                if (withYear)
                {
                    sql += @"',year='" + ToSqlText(item.year);
                }
                sql += @"' where ID = '" + ToSqlText(Sb_ymText) + "'";
                sqlList.Add(sql);
            }
            // An empty TryCalcEntity produces no statements, and the batch call is skipped.
            if (sqlList.Count > 0)
            {
                _BizLogic.ExecuteNonQueryDataList(sqlList);
            }
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        private static string ToSqlText(string value)
        {
            // Doubles every single quote so the value stays inside its quoted SQL literal, e.g.
            // a'b becomes a''b; null stays null and concatenates as nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 导出按钮点击事件，执行导出功能
        /// </summary>
        public void Export()
        {
            Task taskReport;
            try
            {
                //设置导出的路径
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                if (TryCalcEntity == null)
                {
                    return;
                }
                if (TryCalcEntity.Count == 0)
                {
                    return;
                }
                //获取对应属性对应的excle列名
                entityXml = _BizXMLLogic.GetEntityProperty();
                if (entityXml == null)
                {
                    return;
                }
                // The body runs off the UI thread, so the property setters it calls raise
                // PropertyChanged from the worker.
                taskReport = Task.Factory.StartNew(() =>
                {
                    SheetName = "调整成品统计";
                    //获取属性对应结构
                    EntityAttribute = _BizXMLLogic.GetEntityColums(entityXml, "TryCalculateEntity");
                    DeclarationColumns.Clear();
                    TempTable.Reset();
                    //生成需要导出的列
                    foreach (var key in entityAttribute.Keys)
                    {
                        // The flag is compared as the text "True", so any other casing or value
                        // leaves the column out.
                        if (!entityAttribute[key]["IsExport"].Equals("True"))
                        {
                            continue;
                        }
                        // DeclarationColumns and TempTable are cleared above, so a second export in
                        // the same dialog starts from empty columns here.
                        DeclarationColumns.Add(entityAttribute[key]["Name"].ToString(), entityAttribute[key]["CnName"]);
                    }
                    // After this call, excelFullPath holds DataExport's return value rather than
                    // the folder, and the completion message shows and opens that value.
                    RunDataExport();
                    ProgressBarVisibility = Visibility.Collapsed;
                    IsExportEnable = true;
                });

                // The continuation runs whether the task completed or faulted. Its message reports
                // failure when the task faulted or when DataExport's catch set ExportStatus.
                taskReport.ContinueWith((Task) =>
                  Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                  WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
                  LowerRightMsgViewModel msgViewModel = (LowerRightMsgViewModel)lowerRightMsg.DataContext;
                  msgViewModel.Title = "导出完成";
                  // Here Task is the lambda parameter, the antecedent task, not the type;
                  // IsFaulted catches exceptions thrown in the body outside DataExport's own
                  // catch.
                  if (Task.IsFaulted || ExportStatus == @"查询失败")
                  {
                      msgViewModel.Text = "查询失败";
                      msgViewModel.IsEnableClick = false;
                      msgViewModel.ShowState = ShowState.Error;
                  }
                  else
                  {
                      msgViewModel.Text = "导出成功！";
                  }
                  msgViewModel.ExplainText = excelFullPath;
                  // Clicking the explanation text opens excelFullPath, the value DataExport
                  // returned.
                  msgViewModel.ExplainCommand
                      = new RelayCommand(() => ExcelHelper.OpenExcelFiles(excelFullPath));
                  lowerRightMsg.Show();
                })));
            }
            catch (Exception tex)
            {

                // This catch covers only the synchronous setup; exceptions inside the task body
                // surface through IsFaulted in the continuation instead.
                CommonFunctions.WriteExceptionLog(tex, GlobalSystemParam.ErrTipsText);

            }
        }

        /// <summary>
        /// 获取数据导出位置
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {

            // For a configured path C:\Exp, the result is C:\Exp\ followed by the current time as
            // yyyy_MM_dd_HH_mm_ss, and that folder is created if it is missing.
            try
            {
                CommonXmlManager manager = new CommonXmlManager();
                var tmp = manager.GetExportPath();
                if (string.IsNullOrEmpty(tmp))
                {
                    return "";
                }
                string cpath = @"\" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                string wpath = "";
                // A path that already ends with the current-second folder is returned as is,
                // without the existence check or creation below.
                if (tmp.EndsWith(cpath))
                {
                    excelFullPath = tmp;
                    return tmp;
                }
                // A trailing backslash is reused so the timestamp is appended without a doubled
                // separator.
                if (tmp.EndsWith(@"\"))
                {
                    wpath = tmp + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                }
                else
                {
                    wpath = tmp + cpath;
                }
                if (!Directory.Exists(wpath))
                {
                    DirectoryInfo di = new DirectoryInfo(wpath);
                    di.Create();
                }
                excelFullPath = wpath;
                return wpath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.ErrTipsText);
                // A null return is treated by Export the same as an unset path, so it stops
                // without a message.
                return null;
            }
        }

        /// <summary>
        /// 执行导出并记录导出结果
        /// </summary>
        private void RunDataExport()
        {
            excelFullPath = DataExport();
        }

        public string DataExport()
        {
            try
            {
                // The status is reset first, so the completion message reports failure only when
                // the catch below ran during this export.
                ExportStatus = @"正在查询";
                ProgressBarVisibility = Visibility.Visible;
                IsExportEnable = false;
                DataTable exportTable = null;
                //1.生成datatable
                foreach (var key in DeclarationColumns)
                {
                    DataColumn colum = new DataColumn();
                    colum.ColumnName = key.Key;
                    colum.Caption = key.Value;
                    TempTable.Columns.Add(colum);
                }
                //2.添加数据
                exportTable = CommonFunctions.ToDesignateTable<Model.TryCalculateEntity>(TryCalcEntity.ToList(),
                    TempTable);

                //调用导出方法
                string resStr = ExcelHelper.DataOutput(exportTable, SheetName, true,
                    EntityAttribute, colList, null, null);

                return resStr;
            }

            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.ErrTipsText);
                ProgressBarVisibility = Visibility.Collapsed;
                IsExportEnable = true;
                ExportStatus = @"查询失败";
                // Messages that contain the out-of-memory marker return that marker; every other
                // failure returns the general error text, which also ends up in excelFullPath.
                if (
                    ex.Message.Contains(GlobalSystemParam.ExportOutOfMemoryTest))
                {
                    return GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    return GlobalSystemParam.ErrTipsText;
                }
            }

        }


        /// <summary>
        /// 构造函数初始化
        /// </summary>
        public AdjustmentStatisticalViewModel()
        {
            // DeclarationColumns and TempTable are created only here, because Export clears and
            // resets them instead of replacing them.
            TzText = string.Empty;
            excelFullPath = string.Empty;
            ProgressBarVisibility = Visibility.Hidden;
            _BizLogic = new BizLogic();
            _BizXMLLogic = new BizXMLLogic();
            TryCalcEntity = new ObservableCollection<Model.TryCalculateEntity>();
            //属性相关
            EntityXml = new Dictionary<string, Dictionary<string, object>>();
            IsExportEnable = true;
            ExportStatus= @"正在查询";
            DeclarationColumns = new Dictionary<string, string>();
            TempTable = new DataTable();
        }
        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="thiswin"></param>
        private void ConfirmClick(Window thiswin)
        {
            Task task = new Task(() =>
            {
                try
                {
                    // Waiting on the BeginInvoke operation blocks the worker until the UI has set
                    // WaitImg, and the short sleep gives the animation time to render before the
                    // database call.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    //等待动画显示
                    Thread.Sleep(80);
                    this.UpdateSsFpl();
                    // Invoke is synchronous, so the window closes and the selections are cleared
                    // on the UI thread before GetTableData runs on the worker.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        this.WaitImg = false;
                        thiswin.Close();
                        PIMVerificationViewModel.instance.ClearCheckBox();
                        PIMVerificationViewModel.instance.IfAllSelectMethod(false);
                    }));
                    // The owning grid is reloaded only after a successful save, so it shows the
                    // values just written.
                    PIMVerificationViewModel.instance.GetTableData();
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.ErrTipsText);
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        this.WaitImg = false;
                    }));
                }
            });
            task.Start();
        }

        /// <summary>
        /// 导出按钮点击
        /// </summary>
        private void ExportClick()
        {
            // The command only forwards to Export, which does its own checks and error logging.
            Export();
        }


    }
}
