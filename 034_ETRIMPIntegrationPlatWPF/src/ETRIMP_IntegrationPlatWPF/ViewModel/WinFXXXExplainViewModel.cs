/*
 * Backs a WPF dialog that lists PurchaseDetailDeclarationEntity rows and exports them to an Excel
 * file. Inital fills the bound collection from the two public lists and, in Declare mode, marks
 * each row with the list it came from. The export command first creates a timestamped folder. It
 * then runs DataExport on a background task, which builds a DataTable from CffxxxCollections by
 * matching property names and hands it to ExcelHelper. The result appears in a lower-right popup
 * on the UI thread, while _exportFlag blocks a second export and _exportPath is shared by the path
 * lookup, the helper and the popup.
 */
using DetailEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Reflection;
using System.Data;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data.Sql;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinFXXXExplainViewModel : ObservableObject
    {
        /// <summary>
        /// 数据源
        /// </summary>
        public string Source = "Declare";

        /// <summary>
        /// 正在导出中的标志
        /// </summary>
        private bool _exportFlag = false;

        /// <summary>
        /// GetDataExportPath fills this with the created folder, and DataExport then overwrites it
        /// with either the exported file path or an error text, which the popup shows and opens.
        /// </summary>
        private string _exportPath = string.Empty;

        /// <summary>
        /// 取消导出的标志
        /// </summary>
        private bool _isCancel;

        /// <summary>
        /// Excel操作对象
        /// </summary>
        private ExcelHelper _excelHelper;
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    // The helper is built once, with whatever _exportPath holds at first access;
                    // later changes to _exportPath do not rebuild it unless the setter replaces
                    // the helper.
                    _excelHelper = new ExcelHelper(_exportPath);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }

        /// <summary>
        /// 页面品名显示内容
        /// </summary>
        private string _headerPageContext = string.Empty;
        public string HeaderPageContext
        {
            get
            {
                return _headerPageContext;
            }
            set
            {
                _headerPageContext = value;
                RaisePropertyChanged("HeaderPageContext");
            }
        }

        /// <summary>
        /// 超薄筛查结果值
        /// </summary>
        private ObservableCollection<PurchaseDetailDeclarationEntity> winFXXXExplainDesList = new ObservableCollection<PurchaseDetailDeclarationEntity>();
        /// <summary>
        /// Inital replaces this bound list with a new collection rather than editing it in place,
        /// so the change notification fires.
        /// </summary>
        public ObservableCollection<PurchaseDetailDeclarationEntity> WinCauseDescriptionList
        {
            get
            {
                return winFXXXExplainDesList;
            }
            set
            {
                winFXXXExplainDesList = value;
                RaisePropertyChanged("WinCauseDescriptionList");
            }
        }

        /// <summary>
        /// These are the main input rows: in Declare mode Inital appends WxcffxxxCollections to
        /// them, and export reads only this list, so it must be set before Inital or an export
        /// runs.
        /// </summary>
        public List<PurchaseDetailDeclarationEntity> CffxxxCollections;
        public List<PurchaseDetailDeclarationEntity> WxcffxxxCollections;

        private System.Windows.Visibility _progressBarVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 是否显示超薄筛查原因描述
        /// </summary>
        private System.Windows.Visibility isTssbVisibility;
        /// <summary>
        /// This is visible only in Declare mode, which matches the two extra columns
        /// CommonDataTable adds in that mode.
        /// </summary>
        public System.Windows.Visibility IsTssbVisibility
        {
            get
            {
                return isTssbVisibility;
            }
            set
            {
                isTssbVisibility = value;
                RaisePropertyChanged("IsTssbVisibility");
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Inital()
        {
            // Declare is the default value of Source; any other value skips the merge and shows
            // CffxxxCollections alone.
            if (Source == "Declare")
            {
                IsTssbVisibility = System.Windows.Visibility.Visible;
                foreach (var item in CffxxxCollections)
                {
                    // Rows from this list get jycf true and rows from WxcffxxxCollections get
                    // false, so each merged row still tells its origin; jycfText is cleared on
                    // both.
                    item.jycf = true;
                    item.jycfText = "";
                }
                foreach (var item in WxcffxxxCollections)
                {
                    item.jycf = false;
                    // Appending changes CffxxxCollections itself, so calling Inital again in
                    // Declare mode would append these items a second time.
                    CffxxxCollections.Add(item);
                    item.jycfText = "";
                }
                // The constructor copies the list, so later changes to CffxxxCollections do not
                // reach the view unless Inital runs again.
                WinCauseDescriptionList = new ObservableCollection<PurchaseDetailDeclarationEntity>(CffxxxCollections);
            }
            else
            {
                IsTssbVisibility = System.Windows.Visibility.Collapsed;
                WinCauseDescriptionList = new ObservableCollection<PurchaseDetailDeclarationEntity>(CffxxxCollections);
            }
        }
        #region 【Command执行方法】
        /// <summary>
        /// 导出按钮执行方法
        /// </summary>
        /// <param name="win"></param>
        private void ExportClickExecute(Window win)
        {
            try
            {
                // This guards against a second click while the background export is still running;
                // DataOutputToExcel clears the flag.
                if (_exportFlag)//正在导出中
                {
                    return;
                }
                // GetDataExportPath returns empty when no root folder is configured and null if
                // building the folder throws, so either stops the export before the flag is set.
                if (string.IsNullOrEmpty(GetDataExportPath()))//判断是否已经获取路径
                {
                    return;
                }
                _exportFlag = true;
                ProgressBarVisibility = System.Windows.Visibility.Visible;
                // The export runs off the UI thread, and the task is not awaited, so this try
                // block covers only the setup steps.
                Task.Factory.StartNew(() => DataOutputToExcel(win));
            }
            catch (Exception) { _exportFlag = false; }
        }

        /// <summary>
        /// 后台执行导出，完成后在右下角提示结果
        /// </summary>
        /// <param name="win"></param>
        private void DataOutputToExcel(Window win)
        {
            // The out argument writes straight into _exportPath, replacing the folder path with
            // the file path on success or with an error text on failure.
            bool flag = DataExport(out _exportPath);
            ProgressBarVisibility = System.Windows.Visibility.Collapsed;
            // The flag is cleared before the popup appears, so a new export can start while the
            // popup is still open.
            _exportFlag = false;
            // A null path skips the popup; the cancel branch of DataExport sets an empty string
            // instead, so it still shows one.
            if (_exportPath == null)
            {
                return;
            }
            // Creating the popup window and setting DialogResult must happen on the UI thread, so
            // this block goes through the application dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WinLowerRightMsg win1 = new WinLowerRightMsg(true);
                LowerRightMsgViewModel win1LowerRightMsgViewModel = win1.DataContext as LowerRightMsgViewModel;
                win1LowerRightMsgViewModel.Title = "已获取文件路径,";
                // On failure _exportPath holds the error text from DataExport, so ExplainText
                // shows that message rather than a path.
                if (flag == false)
                {
                    win1LowerRightMsgViewModel.Text = "未知异常！";
                    win1LowerRightMsgViewModel.ShowState = ShowState.Failed;
                    win1LowerRightMsgViewModel.IsEnableClick = false;
                }
                else
                {
                    win1LowerRightMsgViewModel.Text = "文件导出完成，";
                }
                win1LowerRightMsgViewModel.ExplainText = this._exportPath;
                // The lambda reads _exportPath when the popup link is clicked, not when the
                // command is created.
                win1LowerRightMsgViewModel.ExplainCommand = new RelayCommand(() => ExcelHelper.OpenExcelFiles(_exportPath));
                win1.Show();
                if (!_isCancel)
                {
                    // For a window shown with ShowDialog, setting DialogResult closes it, so the
                    // dialog that started the export closes unless the cancel flag is set.
                    win.DialogResult = false;
                }
            }));
        }

        /// <summary>
        /// 开始导出的正式逻辑
        /// </summary>
        /// <param name="exportPath"></param>
        public bool DataExport(out string exportPath)
        {
            bool result = false;
            try
            {
                // The DataSet is disposed once DataOutput returns; a null from ExportToDataSet
                // passes through using without error and is handed on as is.
                using (DataSet ds = ExportToDataSet())
                {
                    // Cancel is checked only after the table is built, so it stops the Excel write
                    // but not the data conversion.
                    if (_isCancel)
                    {
                        exportPath = string.Empty;
                        return false;
                    }
                    // HeaderPageContext and true are passed through to ExcelHelper, and the
                    // returned value becomes the file path.
                    exportPath = ExcelHelper.DataOutput(ds, HeaderPageContext, true);
                }
                result = true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "：DataExport()方法接受到的异常信息↑↑↑");
                // One specific Excel error message maps to its own tip text and every other
                // exception gets the general error text; either lands in exportPath for the popup.
                if (ex.Message.Contains("创建项已链接到外部数据，无法修改该数据"))
                {
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    exportPath = GlobalSystemParam.ErrTipsText;
                }
                result = false;
            }
            return result;
        }

        private DataSet ExportToDataSet()
        {
            try
            {
                DataSet ds = new DataSet();
                // The empty DataSet is replaced at once by the one ToDesignateTable builds, and
                // any exception, such as a null CffxxxCollections, yields null.
                ds = ToDesignateTable(CffxxxCollections, CommonDataTable());
                return ds;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 获取导出路径
        /// </summary>
        /// <returns>导出路径</returns>
        public string GetDataExportPath()
        {
            try
            {
                CommonXmlManager CommonXml = new CommonXmlManager();
                // The root folder comes from the shared XML settings.
                string commonFilePath = CommonXml.GetExportPath();
                if (string.IsNullOrEmpty(commonFilePath))
                    return "";

                // The folder name is the current time to the second; for example, root D:\Export
                // becomes D:\Export\ followed by a fourteen-digit yyyyMMddHHmmss stamp.
                string filename = @"\" + DateTime.Now.ToString("yyyyMMddHHmmss");
                // If the configured root already ends with the current stamp, it is reused
                // unchanged rather than nested one level deeper.
                if (commonFilePath.EndsWith(filename))
                {
                    _exportPath = commonFilePath;
                    return commonFilePath;
                }
                string path;
                // This branch avoids a doubled backslash when the root already ends with one.
                if (commonFilePath.EndsWith(@"\"))
                    path = commonFilePath + DateTime.Now.ToString("yyyyMMddHHmmss");
                else
                    path = commonFilePath + filename;
                // A folder that already exists, for example from a second export within the same
                // second, is reused rather than created again.
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);
                    di.Create();
                }
                _exportPath = path;
                return path;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Returning null, like returning empty, makes ExportClickExecute abort.
                return null;
            }
        }
        /// <summary>
        /// 获取设计的表数据表
        /// </summary>
        /// <returns> 设计表数据对象</returns>
        private DataTable CommonDataTable()
        {
            try
            {
                DataTable designateTable = new DataTable();
                // Declare mode puts two extra columns first, giving seven columns instead of five.
                if (Source == "Declare")
                {
                    designateTable.Columns.Add(new DataColumn()
                    {
                        ColumnName = "YcfxZlx",
                        Caption = "异常分析重类型"
                    });
                    designateTable.Columns.Add(new DataColumn()
                    {
                        ColumnName = "cffxyy",
                        Caption = "超薄万能筛查原因"
                    });
                }
                // Each ColumnName must equal a property name on the entity, because
                // ToDesignateTable fills columns only by that match; Caption holds the heading
                // text.
                designateTable.Columns.Add(new DataColumn()
                {
                    ColumnName = "ListNumber",
                    Caption = "货号"
                });
                designateTable.Columns.Add(new DataColumn()
                {
                    ColumnName = "ListLoc",
                    Caption = "物流编码"
                });
                designateTable.Columns.Add(new DataColumn()
                {
                    ColumnName = "CommodityNameCN",
                    Caption = "商品中文名称"
                });
                designateTable.Columns.Add(new DataColumn()
                {
                    ColumnName = "GoodTypeCB",
                    Caption = "类型"
                });
                designateTable.Columns.Add(new DataColumn()
                {
                    ColumnName = "DeclarationOrderNONumber",
                    Caption = "海关编号"
                });
                return designateTable;
            }
            catch (Exception ex)
            {
                // On failure the caller receives null.
                return null;
            }
        }
        /// <summary>
        /// 转换Excel需要的数据格式
        /// </summary>
        public DataSet ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list still returns a DataSet holding the column layout with no rows, and
            // the table keeps its default name.
            if (list.Count > 0)
            {
                // The property list is read from the first item's runtime type and reused for
                // every row.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow tempRow = designateTable.NewRow();
                    foreach (PropertyInfo pi in propertys)
                    {
                        // Properties without a matching column are skipped, and columns without a
                        // matching property stay empty.
                        if (designateTable.Columns.Contains(pi.Name))
                        {
                            // DateTime values are written as text in yyyy-MM-dd HH:mm:ss form.
                            if (pi.PropertyType.Name == "DateTime")
                            {
                                DateTime time = Convert.ToDateTime(pi.GetValue(list[i], null));
                                tempRow[pi.Name] = time.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                object value = pi.GetValue(list[i], null);
                                tempRow[pi.Name] = value;
                            }
                        }
                    }
                    designateTable.Rows.Add(tempRow);
                }
                // The name sheet1 is set only when the list has items.
                designateTable.TableName = "sheet1";
            }
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(designateTable);
            return dataSet;
        }

        /// <summary>
        /// 取消按钮命令，关闭窗口
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A new command is created on every read, and the window to close comes in as the
                // command parameter.
                return new RelayCommand<Window>(win => win.Close());
            }
        }

        /// <summary>
        /// 导出按钮命令
        /// </summary>
        public RelayCommand<Window> ExportCommand
        {
            get
            {
                // This command is also rebuilt on every read; the bound window is passed to
                // ExportClickExecute so it can be closed after the export.
                return new RelayCommand<Window>(ExportClickExecute);
            }
        }
    }
}
