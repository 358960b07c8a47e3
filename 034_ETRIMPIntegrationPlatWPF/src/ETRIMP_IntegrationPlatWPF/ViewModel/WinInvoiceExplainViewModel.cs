/*
 * Exports the whitelist invoice list bound in WinCauseDescriptionList to an Excel file and reports
 * the outcome in a lower-right message window. ExportCommand first calls GetDataExportPath, which
 * creates a timestamped folder and stores it in strExportPath, then runs DataExportAsync on a
 * worker task. DataExport turns the list into a one-table DataSet through DataTableDesignated and
 * ToDesignateTable and hands it to ExcelHelper. It writes the resulting path or an error text back
 * into strExportPath. isExporting and ProgressBarVisibility mark the background run, and the
 * message window is built on the UI thread through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Entities.MatchingDocuments;

using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;

using WelveLio;
using System.IO;
using ETRIMP_Common;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 白名单发票说明的ViewModel
    /// </summary>
    public class WinInvoiceExplainViewModel : ObservableObject
    {
        #region 成员变量
        /// <summary>
        /// Set by ExportCommand before the worker task starts and cleared in DataExportAsync, or
        /// when starting fails, so a second click during an export is ignored.
        /// </summary>
        private bool isExporting = false;
        /// <summary>
        /// Holds the timestamped folder from GetDataExportPath until DataExport overwrites it
        /// through its out parameter with the value ExcelHelper returns or an error text; the
        /// message window then shows this value.
        /// </summary>
        private string strExportPath;
        /// <summary>
        /// Checked in DataExport before writing and in DataExportAsync before closing the window;
        /// when true, the export reports a cancel text and the dialog stays open.
        /// </summary>
        private bool ExportCancel = false;
        private ExcelHelper mExcelHelper;
        private string _headerPageContext;
        private ObservableCollection<Ledger> _winCauseDescriptionList;
        private Visibility _progressBarVisibility = Visibility.Collapsed;
        #endregion

        #region MyRegion
        /// <summary>
        /// Excel操作工具类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            // Built on first access with whatever strExportPath holds at that moment and then
            // reused, so later exports keep this helper unless the setter replaces it.
            get
            {
                if (mExcelHelper == null)
                {
                    mExcelHelper = new ExcelHelper(this.strExportPath);
                }
                return mExcelHelper;
            }
            set
            {
                mExcelHelper = value;
            }
        }
        /// <summary>
        /// 头部的标题
        /// </summary>
        public string HeaderPageContext
        {
            get
            {
                return _headerPageContext;
            }
            set
            {
                _headerPageContext = value;
                this.RaisePropertyChanged("HeaderPageContext");
            }
        }
        /// <summary>
        /// 白名单发票列表
        /// </summary>
        public ObservableCollection<Ledger> WinCauseDescriptionList
        {
            get
            {
                return _winCauseDescriptionList;
            }
            set
            {
                _winCauseDescriptionList = value;
                this.RaisePropertyChanged("WinCauseDescriptionList");
            }
        }

        /// <summary>
        /// 等待控件的显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 异步调用导出
        /// </summary>
        /// <param name="win"></param>
        private void DataExportAsync(Window win)
        {
            //导出
            bool flag = DataExport(out strExportPath);
            // Runs on the worker task after DataExport has finished, so the busy state is cleared
            // before the result is reported.
            ProgressBarVisibility = Visibility.Collapsed;
            isExporting = false;
            // Null here can only come from a value DataExport received, such as the return of
            // ExcelHelper.DataOutput or a GlobalSystemParam text; then no message is shown and the
            // window stays open.
            if (strExportPath == null)
            {
                return;
            }
            //执行导出后事件
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The message window is created inside the dispatcher call because this method
                // runs on a worker task; its DataContext is used as a LowerRightMsgViewModel.
                WinLowerRightMsg lrMsg = new WinLowerRightMsg(true);
                LowerRightMsgViewModel vmMsg = lrMsg.DataContext as LowerRightMsgViewModel;
                vmMsg.Title = "导出提示";
                if (flag)
                {
                    vmMsg.Text = "您的导出已经顺利完成！";
                }
                else
                {
                    // On failure the message uses the HaveGreenButton state and sets IsEnableClick
                    // to false, and the explanation line shows the error text DataExport placed in
                    // strExportPath.
                    vmMsg.Text = "您的导出失败了！";
                    vmMsg.ShowState = ShowState.HaveGreenButton;
                    vmMsg.IsEnableClick = false;
                }
                vmMsg.ExplainText = this.strExportPath;
                // The command reads strExportPath when clicked, not when created, so it opens
                // whatever the field holds at that time.
                vmMsg.ExplainCommand = new RelayCommand(() =>
                {
                    this.ExcelHelper.OpenExcelFiles(this.strExportPath);
                });
                lrMsg.Show();
                // Setting DialogResult closes a window shown with ShowDialog; it is skipped after
                // a cancel so the dialog remains.
                if (!ExportCancel)
                {
                    win.DialogResult = false;
                }
            }));
        }

        /// <summary>
        /// 导出Excel文件
        /// </summary>
        /// <param name="exportPath"></param>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool DataExport(out string exportPath)
        {
            // A null list or any failure while building or writing the table goes to the catch
            // below, which returns false with a message text in exportPath.
            try
            {
                DataSet ds = this.ToDesignateTable<Ledger>(WinCauseDescriptionList, DataTableDesignated());
                // The using disposes the DataSet after ExcelHelper has written it, on both the
                // cancel and the success path.
                using (DataSet dataSetReinPassage = ds)
                {
                    if (ExportCancel)
                    {
                        exportPath = "导出已取消";
                        return false;
                    }
                    // The file title uses the same header-based text that ToDesignateTable gives
                    // the sheet.
                    exportPath = ExcelHelper.DataOutput(dataSetReinPassage, string.Format("{0}发票链条汇总表", HeaderPageContext), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出发票明细数据异常！");
                // The test is on the message text, not the exception type: a message naming
                // OutOfMemoryException selects the memory-specific tip, and any other error
                // selects the generic one.
                if (ex.Message.Contains("OutOfMemoryException"))
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;
                else
                    exportPath = GlobalSystemParam.ErrTipsText;
                return false;
            }
        }

        /// <summary>
        /// 获取导出路径
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDataExportPath()
        {
            try
            {
                // An empty or missing configured path returns an empty string, which makes
                // ExportCommand skip the export.
                string strPath = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(strPath))
                {
                    return "";
                }
                // The folder name is the current time to the second, so two exports in the same
                // second share one folder.
                string tipsTime = "\\" + DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
                //已经是当前时间文件夹
                if (strPath.EndsWith(tipsTime))
                {
                    // The configured path already is this second's folder, so it is used as it is
                    // and nothing is created.
                    strExportPath = strPath;
                    return strPath;
                }
                #region 当前时间文件夹
                //在附件目录下，创建一个当前导出的时间文件夹
                string exportTimePath;
                // Avoids a doubled separator: both 'D:\Export' and 'D:\Export\' lead to the same
                // timestamped subfolder.
                if (strPath.EndsWith("\\"))
                {
                    exportTimePath = strPath + DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
                }
                else
                {
                    exportTimePath = strPath + tipsTime;
                }
                if (!Directory.Exists(exportTimePath))
                {
                    DirectoryInfo exportTimeDir = new DirectoryInfo(exportTimePath);
                    //创建年月日时分秒文件夹
                    exportTimeDir.Create();
                }
                //当前导出年月日时分秒文件夹的路径
                strExportPath = exportTimePath;
                #endregion
                return exportTimePath;
            }
            catch (Exception e)
            {
                // Any error in reading the setting or creating the folder returns null, which
                // ExportCommand treats like an empty path.
                Console.WriteLine(e);
                return null;
            }
        }

        
        /// <summary>
        /// 白名单发票链条，创建导出需要的Table
        /// </summary>
        /// <returns></returns>
        private DataTable DataTableDesignated()
        {
            try
            {
                // Column names must equal the item property names, because ToDesignateTable copies
                // only properties whose names match a column; the captions hold the display text.
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("BILL_NO", typeof(string)) { ColumnName = "BILL_NO", Caption = "单号" });
                dt.Columns.Add(new DataColumn("STATEMENT_START_TIME", typeof(string)) { ColumnName = "STATEMENT_START_TIME", Caption = "开始时间" });
                dt.Columns.Add(new DataColumn("STATEMENT_END_TIME", typeof(string)) { ColumnName = "STATEMENT_END_TIME", Caption = "结束时间" });
                return dt;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// IList 转 DataSet   指定有多少列
        /// 单表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="designateTable"></param>
        /// <returns></returns>
        public DataSet ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // With an empty list no rows are added and the table name is left unset, but a DataSet
            // holding the empty table is still returned.
            if (list.Count > 0)//判断集合是否有数据
            {
                // Properties come from the runtime type of the first item and are reused for every
                // row.
                PropertyInfo[] propertyInfos = list[0].GetType().GetProperties();//获得所有字段名

                //表关系集合关系   选择列与实体类属性   同步赋值

                //根据选择哪些 属性列   添加表的列    并将  选择列的列名  与其  属性的值  产生匹配
                //将实体类的值   添加到  DataTable中
                for (int j = 0; j < list.Count; j++)
                {
                    DataRow dataRow = designateTable.NewRow();
                    foreach (PropertyInfo p in propertyInfos)
                    {
                        if (designateTable.Columns.Contains(p.Name))
                        {
                            // Only a property whose type name is exactly DateTime is reformatted
                            // into the year-to-second stamp used for folder names; a nullable
                            // DateTime has a different type name and is copied unchanged.
                            if (p.PropertyType.Name == "DateTime")
                            {
                                DateTime dateTime = Convert.ToDateTime(p.GetValue(list[j], null));
                                dataRow[p.Name] = dateTime.ToString("yyyy年MM月dd日HH时mm分ss秒");
                            }
                            else
                            {
                                object objValue = p.GetValue(list[j], null);
                                dataRow[p.Name] = objValue;
                            }
                        }
                    }
                    designateTable.Rows.Add(dataRow);
                }
                // The table name becomes the sheet name, built from HeaderPageContext.
                designateTable.TableName = string.Format("{0}发票链条汇总表", HeaderPageContext);//导出Sheet名
            }

            // The table passed in is added directly, and a DataTable can belong to only one
            // DataSet, so each call needs a fresh table; DataExport supplies one from
            // DataTableDesignated every time.
            DataSet ds = new DataSet();
            ds.Tables.Add(designateTable);

            return ds;
        }
        #endregion

        #region 构造函数
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WinInvoiceExplainViewModel()
        {
            // Default header text, which also prefixes the sheet and file names.
            _headerPageContext = "白名单";
            _winCauseDescriptionList = new ObservableCollection<Ledger>();
            this.strExportPath = string.Empty;
            _progressBarVisibility= Visibility.Collapsed;
        }
        #endregion

        #region 命令
        /// <summary>
        /// 退出控件
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new command is created on each read; it expects the owning window as its
                // parameter and closes it.
                return new RelayCommand<Window>((Window win) =>
                {
                    win.Close();
                });
            }
        }

        /// <summary>
        /// 导出发票明细的方法
        /// </summary>
        public RelayCommand<Window> ExportCommand
        {
            get
            {
                return new RelayCommand<Window>((Window win) =>
                {
                    try
                    {
                        // Rejects a second click while a worker task is still exporting.
                        if (isExporting)
                        {
                            return;
                        }

                        // Creates the export folder first; an empty or null result means no
                        // configured path or a failure, and nothing starts.
                        if (!string.IsNullOrEmpty(this.GetDataExportPath()))
                        {
                            isExporting = true;
                            ProgressBarVisibility = Visibility.Visible;
                            // The export runs off the UI thread so the progress bar can show;
                            // DataExportAsync clears isExporting and hides the progress bar when
                            // done.
                            Task.Factory.StartNew(() =>
                            {
                                this.DataExportAsync(win);
                            });
                        }
                    }
                    catch (Exception)
                    {
                        // Clears the flag if starting the export throws, so the user can try
                        // again.
                        isExporting = false;
                    }
                });
            }
        }

        #endregion  命令

    }
}
