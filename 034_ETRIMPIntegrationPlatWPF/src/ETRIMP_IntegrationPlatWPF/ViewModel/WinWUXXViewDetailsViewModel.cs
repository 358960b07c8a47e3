/*
 * Exports the rows shown in a details window to an Excel file and reports the outcome in a small
 * message window. The export command resolves a dated folder under the user's configured export
 * path, shows a progress bar and starts a background task. That task builds a DataSet from
 * ShowInfoCollections using a fixed column layout, hands it to ExcelHelper, then shows the result
 * window on the UI thread. The _state flag blocks a second export while one runs. _exportPath is
 * shared by the path lookup, the lazily built ExcelHelper and the result message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinWUXXViewDetailsViewModel : ObservableObject
    {
          #region 字段定义....
          /// <summary>
        /// 页面展示数据
        /// </summary>
        private ObservableCollection<WuxxInforQueryResultEntity> _showInfoCollections;
        /// <summary>
        /// 进度条显示属性
        /// </summary>
        private Visibility _progressBarVisibility = Visibility.Collapsed;
        /// <summary>
        /// 进度条显示状态
        /// </summary>
        private bool _state;
        /// <summary>
        /// 数据导出时生成的Excel文件路径
        /// </summary>
        private string _exportPath = string.Empty;

        /// <summary>
        /// When true, DataExport writes nothing and returns false, and the result window leaves the
        /// details window open.
        /// </summary>
        private bool _exportIsOpened;
        /// <summary>
        /// Built on first access of the ExcelHelper property from whatever _exportPath holds at
        /// that moment.
        /// </summary>
        private ExcelHelper _excelHelper;
        #endregion
        #region 属性定义....
        /// <summary>
        /// 页面展示数据
        /// </summary>
        public ObservableCollection<WuxxInforQueryResultEntity> ShowInfoCollections
        {
            get { return _showInfoCollections; }
            set
            {
                _showInfoCollections = value;
                RaisePropertyChanged("ShowInfoCollections");
            }
        }

        /// <summary>
        /// 进度条显示状态
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public ExcelHelper ExcelHelper
        {
            get
            {
                // On the first export, GetDataExportPath has already set _exportPath by the time
                // this runs, so the helper gets the dated folder.
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(_exportPath);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }
        #endregion
        /// <summary>
        /// DialogResult is set to false rather than calling Close, which ends a window shown with
        /// ShowDialog; on a window not shown as a dialog WPF throws, and that case is logged
        /// instead of propagated.
        /// </summary>
        private  void Close(Window win)
        {
            try
            {
                if (win != null)
                    win.DialogResult = false;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "关闭时出现异常");
            }
        }

        private void MyShowDialogEx(Window win)
        {
            // Runs on the background task. The out argument overwrites _exportPath with either the
            // file path from ExcelHelper or an error text, which is then displayed as ExplainText.
            bool flag = DataExport(out _exportPath);
            ProgressBarVisibility = Visibility.Collapsed;
            // Clearing _state before the result window appears lets DataExportCommand accept a new
            // export.
            _state = false;
            // If the export returned no path or message, no result window is shown and the details
            // window stays open.
            if (_exportPath == null)
                return;
            Action DialogShowAction = () =>
            {
                WinLowerRightMsg successWin = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                ElraDor.ViewModel.LowerRightMsgViewModel vM = successWin.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel;
                vM.Title = "提示";
                if (flag)
                {
                    vM.Text = "数据导出成功";
                }
                else
                {
                    vM.Text = "数据导出失败";
                    // On failure ExplainText holds the error text, not a file path, so clicking it
                    // is disabled.
                    vM.ShowState = ElraDor.ViewModel.ShowState.OpenExeclFile;
                    vM.IsEnableClick = false;
                }
                vM.ExplainText = _exportPath;
                vM.ExplainCommand = new ElraDor.Helper.RelayCommand(() =>
                {
                    // Clicking the explanation text opens the exported file through the same
                    // ExcelHelper instance.
                    ExcelHelper.OpenExcelFiles(_exportPath);
                });
                successWin.Show();
                // Unless the export file is flagged as open, the details window is closed once the
                // message window is shown.
                if (_exportIsOpened)
                    return;
                win.DialogResult = false;
            };
            // WPF windows must be created on the UI thread, so the result window is built through
            // the dispatcher; Invoke blocks the background task until that finishes.
            Application.Current.Dispatcher.Invoke(DialogShowAction, new object[0]);
        }

        /// <summary>
        /// Returns "" when no export path is configured and null if anything throws;
        /// DataExportCommand treats both as "do not export". For a configured "D:\Exports", the
        /// result is "D:\Exports\" plus today's yyyyMMdd stamp, and the folder is created if
        /// missing.
        /// </summary>
        public string GetDataExportPath()
        {
            string fileExportPath;
            try
            {
                CommonXmlManager cXmlManager = new CommonXmlManager();
                //获取用户选择的路径
                string userSelectedPath = cXmlManager.GetExportPath();
                if (string.IsNullOrEmpty(userSelectedPath))
                {
                    fileExportPath = "";
                }
                else
                {
                    // The leading backslash means only a final folder named exactly today's stamp
                    // counts as already dated.
                    string timeSuffix = "\\" + DateTime.Now.ToString("yyyyMMdd");//时间后缀 
                    if (userSelectedPath.EndsWith(timeSuffix))
                    {
                        // A path that already ends in today's folder is used as is, and no
                        // directory check is made for it.
                        _exportPath = userSelectedPath;
                        fileExportPath = userSelectedPath;
                    }
                    else
                    {
                        if (userSelectedPath.EndsWith("\\"))
                        {
                            fileExportPath = userSelectedPath + DateTime.Now.ToString("yyyyMMdd");
                        }
                        else
                        {
                            fileExportPath = userSelectedPath + timeSuffix;
                        }
                        if (!Directory.Exists(fileExportPath))
                        {
                            DirectoryInfo exportTempDi = new DirectoryInfo(fileExportPath);
                            exportTempDi.Create();
                        }
                        _exportPath = fileExportPath;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                fileExportPath = null;
            }
            return fileExportPath;
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="exportPath">导出路径</param>
        /// <returns>操作成功标识</returns>
        public bool DataExport(out string exportPath)
        {
            try
            {
                //计划好的页面展示数据的结构
                using (DataSet ds = GetExportDataSet())
                {
                    if (_exportIsOpened)
                    {
                        exportPath = "导出文件已被打开";
                        return false;
                    }
                    // Whatever DataOutput returns becomes exportPath and is later shown to the
                    // user and passed to OpenExcelFiles.
                    exportPath = ExcelHelper.DataOutput(ds, UIConst.ExportExcelName, true);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GlobalSystemParam.FileExportWriteLogStr);
                // An out-of-memory failure is detected by searching the exception message for a
                // configured text, and it gets its own tip.
                if (ex.Message.Contains(GlobalSystemParam.ExportOutOfMemoryException))
                {
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    exportPath = GlobalSystemParam.ErrTipsText;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Produces a single table named UIConst.ExportExcelName. If ShowInfoCollections is null,
        /// list.Count throws inside ToDesignateTable and this method returns null.
        /// </summary>
        private DataSet GetExportDataSet()
        {
            try
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(ToDesignateTable(_showInfoCollections, GetExportTable("UtilityListTable"), UIConst.ExportExcelName));

                return ds;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 获取计划结构化表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private DataTable GetExportTable(string tableName)
        {
            try
            {
                DataTable table = new DataTable();
                switch (tableName)
                {
                    case "UtilityListTable":
                        //定义列表信息
                        DataColumn dc1 = new DataColumn();
                        dc1.ColumnName = "ModelName";
                        dc1.Caption = "主测报对象";
                        table.Columns.Add(dc1);
                        DataColumn dc2 = new DataColumn();
                        dc2.ColumnName = "GridEntireQuantity";
                        dc2.Caption = "供水量";
                        table.Columns.Add(dc2);
                        DataColumn dc3 = new DataColumn();
                        dc3.ColumnName = "GridSaleQuantity";
                        dc3.Caption = "售水量";
                        table.Columns.Add(dc3);
                        DataColumn dc6 = new DataColumn();
                        dc6.ColumnName = "GridLineLoss";
                        dc6.Caption = "管损";
                        table.Columns.Add(dc6);
                        DataColumn dc7 = new DataColumn();
                        dc7.ColumnName = "GridLineLossRate";
                        dc7.Caption = "管损率";
                        table.Columns.Add(dc7);
                        DataColumn dc10 = new DataColumn();
                        dc10.ColumnName = "GridDifferenceSale";
                        dc10.Caption = "售水差";
                        table.Columns.Add(dc10);
                        DataColumn dc11 = new DataColumn();
                        dc11.ColumnName = "GridDifferenceSaleRate";
                        dc11.Caption = "售水差率";
                        table.Columns.Add(dc11);
                        DataColumn dc15 = new DataColumn();
                        dc15.ColumnName = "GridFlatRepairQuantity";
                        dc15.Caption = "平修数";
                        table.Columns.Add(dc15);
                        DataColumn dc16 = new DataColumn();
                        dc16.ColumnName = "GridBreakPipeQuantity";
                        dc16.Caption = "爆管数";
                        table.Columns.Add(dc16);
                        DataColumn dc8 = new DataColumn();
                        dc8.ColumnName = "GridDispatchRate";
                        dc8.Caption = "调度漏损率";
                        table.Columns.Add(dc8);
                        DataColumn dc9 = new DataColumn();
                        dc9.ColumnName = "GridAnalysisRate";
                        dc9.Caption = "分析漏损率";
                        table.Columns.Add(dc9);
                        DataColumn dc14 = new DataColumn();
                        dc14.ColumnName = "QuotaQuantity";
                        dc14.Caption = "漏损管网控制指标";
                        table.Columns.Add(dc14);
                        DataColumn dc13 = new DataColumn();
                        dc13.ColumnName = "RepairCost";
                        dc13.Caption = "修漏耗用";
                        table.Columns.Add(dc13);
                        DataColumn dc18 = new DataColumn();
                        dc18.ColumnName = "RetireCost";
                        dc18.Caption = "退役旧管费用";
                        table.Columns.Add(dc18);
                        DataColumn dc17 = new DataColumn();
                        dc17.ColumnName = "LossCost";
                        dc17.Caption = "损失费用";
                        table.Columns.Add(dc17);

                        break;
                }
                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 按照指定的结构，将集合填充并转换成DataTable
        /// </summary>
        /// <typeparam name="T">实体类类名</typeparam>
        /// <param name="list">集合</param>
        /// <param name="designateTable">结构</param>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable, string tabName)
        {

            //获取集合元素的类型
            if (list.Count > 0)
            {
                PropertyInfo[] pList = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow dr = designateTable.NewRow();
                    foreach (PropertyInfo item in pList)
                    {
                        if (designateTable.Columns.Contains(item.Name))
                        {
                            // The check uses the type's Name, so a DateTime property is written as
                            // text such as "20240115". A nullable DateTime? reports "Nullable`1"
                            // and takes the plain copy branch instead.
                            if (item.PropertyType.Name == "DateTime")
                            {
                                var vv = Convert.ToDateTime(item.GetValue(list[i], null));
                                dr[item.Name] = vv.ToString("yyyyMMdd");
                            }
                            else
                            {
                                object obj = item.GetValue(list[i], null);
                                dr[item.Name] = obj;
                            }
                        }
                    }
                    designateTable.Rows.Add(dr);
                }
                designateTable.TableName = tabName;
            }

            return designateTable;
        }

        /// <summary>
        /// A new RelayCommand is built on each read. The command parameter is expected to be the
        /// owning Window; anything else becomes null, and Close ignores it.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                //关闭系统
                Action<object> OnCancel = (b) =>
                {
                    Close(b as Window);
                };
                return new RelayCommand<Window>(OnCancel);
            }
        }
        public RelayCommand<Window> DataExportCommand
        {
            get
            {
                return new RelayCommand<Window>(b =>
                {
                    try
                    {
                        // Set below and cleared in MyShowDialogEx, this flag ignores clicks while
                        // an export is still running.
                        if (_state)
                        {
                            return;
                        }
                        // The path is resolved on the UI thread before any work starts. A missing
                        // setting or a failure to create the folder stops the export without any
                        // message.
                        if (string.IsNullOrEmpty(GetDataExportPath()))
                        {
                            return;
                        }
                        _state = true;
                        //设置进度条显示
                        ProgressBarVisibility = Visibility.Visible;
                        // The export and the result window run off the UI thread so the progress
                        // bar can render. Exceptions inside this task are not caught by the
                        // surrounding try.
                        Task.Factory.StartNew(() =>
                        {
                            MyShowDialogEx(b);
                        });
                    }
                    catch (Exception)
                    {
                        // Only failures before the task starts reach here; resetting _state keeps
                        // the command usable.
                        _state = false;
                    }
                });
            }
        }
    }
}
