/*
 * Backs a dialog that lists check-error rows of ColumnTemp in a DataGrid whose columns are built
 * in code, and exports those rows to an Excel file. Building the columns also builds a matching
 * DataTable schema in resultDataTable, so the export carries the same fields and captions as the
 * grid. ExportCommand resolves a dated export folder, marks an export as running and hands off to
 * a background task. That task copies DataCollection into the schema by reflection, writes it
 * through ExcelHelper, and then, on the UI dispatcher, shows a lower-right notice and closes the
 * dialog. isEnterExportData is shared by both commands, so neither export nor cancel acts while an
 * export is in progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using System.Collections.ObjectModel;
using Entities;
using WelveLio;
using System.Threading.Tasks;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class WinBusinessTypeCheckErrorInfoViewModel : ObservableObject
    {
        #region 字段

        /// <summary>
        /// 数据实体
        /// </summary>
        private ObservableCollection<ColumnTemp> _DataCollection;

        /// <summary>
        /// DataGrid的Columns列
        /// </summary>
        private ObservableCollection<DataGridColumn> _GridColumnsCollection;
               
        /// <summary>
        /// 导出Excel格式的辅助类
        /// </summary>
        private ExcelHelper _ExcelHelper;

        /// <summary>
        /// 进度条,用于导出Excel的显示
        /// </summary>
        private Visibility _ProgressBarVisibility;


        /// <summary>
        /// 导出的路径
        /// </summary>
        private string exportPath;


        /// <summary>
        /// 是否已经进入了导出数据的执行流程中
        /// </summary>
        private bool isEnterExportData;

        /// <summary>
        /// 是否  办结失败   的超级限制数据
        /// </summary>

        private bool isTheBanJieShiBaiData;

        /// <summary>
        /// Empty schema whose column names match ColumnTemp property names and whose captions match
        /// the grid headers; it is rebuilt whenever the columns are set and is filled in place by
        /// ToDesignateTable at export time.
        /// </summary>
        private DataTable resultDataTable;
        #endregion 字段

        #region 属性
        /// <summary>
        /// 数据实体
        /// </summary>
        public ObservableCollection<ColumnTemp> DataCollection
        {
            get { return _DataCollection; }
            set
            {
                _DataCollection = value;
                // Replacing the whole collection notifies the view; adding or removing items is
                // reported by the ObservableCollection itself.
                RaisePropertyChanged("DataCollection");
            }
        }

        /// <summary>
        /// DataGrid的Columns列
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get { return _GridColumnsCollection; }
            // Raises no change notification; the shown code only edits this collection in place,
            // which is reported through the collection's own events.
            set { _GridColumnsCollection = value; }
        }

        /// <summary>
        /// 导出Excel格式的辅助类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created lazily with the value of exportPath at first access; later reads return
                // that same instance, so a path assigned after the first creation does not reach
                // it through this getter.
                if (_ExcelHelper == null)
                {
                    _ExcelHelper = new ExcelHelper(exportPath);
                }
                return _ExcelHelper;
            }
            set { _ExcelHelper = value; }
        }


        /// <summary>
        /// 进度条,用于导出Excel的显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            // Shown when the background export task is started and collapsed once DataExport has
            // returned.
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        #endregion 属性

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public WinBusinessTypeCheckErrorInfoViewModel()
        {
            // The default layout is applied at once, so the grid columns and the export schema
            // exist before any rows are loaded; progress starts hidden and the path empty until
            // GetDataExportPath fills it.
            _DataCollection = new ObservableCollection<ColumnTemp>();
            _GridColumnsCollection = new ObservableCollection<DataGridColumn>();
            _ProgressBarVisibility = Visibility.Collapsed;
            exportPath = string.Empty;
            SetDataGridColumns();
        }
        #endregion 构造方法

        #region 设置 DataGrid
        /// <summary>
        /// 设置DataGrid的列
        /// </summary>
        public void SetDataGridColumnsZDY_CkmxCompareJhmx()
        {
            // Removes from the last index down so each RemoveAt leaves the remaining indexes
            // unchanged; the same collection instance stays bound to the grid.
            for (int i = GridColumnsCollection.Count - 1; i >= 0; i--)
            {
                GridColumnsCollection.RemoveAt(i);
            }

            // Fixed four-column layout, independent of the declare-system and export types; each
            // column is read-only and bound by name to a ColumnTemp property.
            DataGridTextColumn CARDNOColumn = new DataGridTextColumn();
            CARDNOColumn.Header = "报关单编号";
            CARDNOColumn.Binding = new Binding("CARDNO");
            #region 命名规范
            CARDNOColumn.IsReadOnly = true;
            #endregion
            GridColumnsCollection.Add(CARDNOColumn);

            DataGridTextColumn GOODSNOColumn = new DataGridTextColumn();
            GOODSNOColumn.Header = "商品货号";
            GOODSNOColumn.Binding = new Binding("GOODSNO");
            #region 命名规范
            GOODSNOColumn.IsReadOnly = true;
            #endregion
            GridColumnsCollection.Add(GOODSNOColumn);

            DataGridTextColumn CESSPRICEColumn = new DataGridTextColumn();
            CESSPRICEColumn.Header = "税额";
            CESSPRICEColumn.Binding = new Binding("CESSPRICE");
            #region 命名规范
            CESSPRICEColumn.IsReadOnly = true;
            #endregion
            GridColumnsCollection.Add(CESSPRICEColumn);

            DataGridTextColumn DECLAREColumn = new DataGridTextColumn();
            DECLAREColumn.Header = "报关价格";
            // Captioned as declared price but bound to CHECKPRICE; the export schema uses the same
            // column name, so the two must change together.
            DECLAREColumn.Binding = new Binding("CHECKPRICE");
            DECLAREColumn.IsReadOnly = true;
            GridColumnsCollection.Add(DECLAREColumn);

            // Replaces the export schema so it follows this layout, with 税额 rather than the
            // default layout's caption for CESSPRICE.
            resultDataTable = GetDataCollectionToExportExcel();
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 根据申报系统类型及企业出口类型设置DataGrid的列
        /// </summary>
        private void SetDataGridColumns()
        {
            // Cleared from the end in the same way as the alternate layout.
            for (int i = GridColumnsCollection.Count - 1; i >= 0; i--)
            {
                GridColumnsCollection.RemoveAt(i);
            }
            // The declaration number column is always first and the price column always last; only
            // the middle columns depend on the global settings.
            DataGridTextColumn CARDNOColumn = new DataGridTextColumn();
            CARDNOColumn.Header = "报关单编号";
            CARDNOColumn.Binding = new Binding("CARDNO");
            #region 命名规范
            CARDNOColumn.IsReadOnly = true;
            #endregion
            GridColumnsCollection.Add(CARDNOColumn);

            // The checks run in order, so the declare-system type wins: under zhgcydzyz both
            // GOODSNO and CESSPRICE are shown, under gryk only CESSPRICE, otherwise both with
            // other headers. GetDataCollectionSpecialLimitToExportExcel repeats these branches and
            // must be kept in step.
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.zhgcydzyz)
            {
                DataGridTextColumn GOODSNOColumn = new DataGridTextColumn();
                GOODSNOColumn.Header = "备案商品序号";
                GOODSNOColumn.Binding = new Binding("GOODSNO");
                GOODSNOColumn.IsReadOnly = true;
                GridColumnsCollection.Add(GOODSNOColumn);

                DataGridTextColumn CESSPRICEColumn = new DataGridTextColumn();
                CESSPRICEColumn.Header = "完税价格";
                CESSPRICEColumn.Binding = new Binding("CESSPRICE");
                CESSPRICEColumn.IsReadOnly = true;
                GridColumnsCollection.Add(CESSPRICEColumn);
            }
            else if (GlobalSystemParam.TheEnterpriseExportType == ETRIMP_Common.CommonEnum.EnterpriseExportType.gryk)
            {
                // In this branch GOODSNO has no column, so it is also absent from the export
                // schema and left out of exported rows.
                DataGridTextColumn CESSPRICEColumn = new DataGridTextColumn();
                CESSPRICEColumn.Header = "完税价格";
                CESSPRICEColumn.Binding = new Binding("CESSPRICE");
                CESSPRICEColumn.IsReadOnly = true;
                GridColumnsCollection.Add(CESSPRICEColumn);
            }
            else
            {
                DataGridTextColumn GOODSNOColumn = new DataGridTextColumn();
                GOODSNOColumn.Header = "序号";
                GOODSNOColumn.Binding = new Binding("GOODSNO");
                GOODSNOColumn.IsReadOnly = true;
                GridColumnsCollection.Add(GOODSNOColumn);

                DataGridTextColumn CESSPRICEColumn = new DataGridTextColumn();
                CESSPRICEColumn.Header = "商品货号";
                CESSPRICEColumn.Binding = new Binding("CESSPRICE");
                CESSPRICEColumn.IsReadOnly = true;
                GridColumnsCollection.Add(CESSPRICEColumn);
            }

            DataGridTextColumn DECLAREColumn = new DataGridTextColumn();
            DECLAREColumn.Header = "报关价格";
            DECLAREColumn.Binding = new Binding("CHECKPRICE");
            DECLAREColumn.IsReadOnly = true;
            GridColumnsCollection.Add(DECLAREColumn);

            // Built after the columns so the export schema follows the same branch as the grid.
            resultDataTable = GetDataCollectionSpecialLimitToExportExcel();
        }


        /// <summary>
        /// 根据申报系统类型及企业出口类型获取导出Excel所需的表结构
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataCollectionSpecialLimitToExportExcel()
        {
            try
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn() { ColumnName = "CARDNO", Caption = "报关单编号" });
                // Same branch order and captions as SetDataGridColumns. Example: with gryk under
                // another declare system the table has CARDNO, CESSPRICE and CHECKPRICE only.
                if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.zhgcydzyz)
                {
                    dataTable.Columns.Add(new DataColumn() { ColumnName = "GOODSNO", Caption = "备案商品序号" });
                    dataTable.Columns.Add(new DataColumn() { ColumnName = "CESSPRICE", Caption = "完税价格" });
                }
                else if (GlobalSystemParam.TheEnterpriseExportType == ETRIMP_Common.CommonEnum.EnterpriseExportType.gryk)
                {
                    dataTable.Columns.Add(new DataColumn() { ColumnName = "CESSPRICE", Caption = "完税价格" });
                }
                else
                {
                    dataTable.Columns.Add(new DataColumn() { ColumnName = "GOODSNO", Caption = "序号" });
                    dataTable.Columns.Add(new DataColumn() { ColumnName = "CESSPRICE", Caption = "商品货号" });
                }
                dataTable.Columns.Add(new DataColumn() { ColumnName = "CHECKPRICE", Caption = "报关价格" });
                return dataTable;
            }
            catch (Exception)
            {

                // A null schema makes ToDataSet fail later and return null.
                return null;
            }
        }

        /// <summary>
        /// 获取导出Excel所需的数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataCollectionToExportExcel()
        {
            try
            {
                DataTable dataTable = new DataTable();
                // Fixed schema matching SetDataGridColumnsZDY_CkmxCompareJhmx, column for column.
                dataTable.Columns.Add(new DataColumn() { ColumnName = "CARDNO", Caption = "报关单编号" });
                dataTable.Columns.Add(new DataColumn() { ColumnName = "GOODSNO", Caption = "商品货号" });
                dataTable.Columns.Add(new DataColumn() { ColumnName = "CESSPRICE", Caption = "税额" });
                dataTable.Columns.Add(new DataColumn() { ColumnName = "CHECKPRICE", Caption = "报关价格" });
                return dataTable;
            }
            catch (Exception)
            {

                return null;
            }
        }
        #endregion

        #region 导出Excel

        /// <summary>
        /// 导出Excel，并在右下角提示导出结果
        /// </summary>
        /// <param name="windDev"></param>
        private void ExportDataToExcel(Window windDev)
        {
            // Runs on the background task. The exportPath field is passed as the out argument, so
            // it still holds the dated folder while ExcelHelper is first read inside DataExport,
            // and afterwards holds the written file's path or an error text.
            bool flag = DataExport(out exportPath);
            // Progress is hidden and the busy flag cleared before any notice, whatever the
            // outcome.
            ProgressBarVisibility = Visibility.Collapsed;
            isEnterExportData = false;
            // Only a null path ends here with no notice; DataExport writes error text for its own
            // failures, so those still reach the message.
            if (exportPath == null)
            {
                return;
            }

            // The notice window and DialogResult must be touched on the UI thread, so this work is
            // sent through the dispatcher.
            Action action = new Action(() =>
            {
                WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                LowerRightMsgViewModel winLowerRightMsgVM = winLowerRightMsg.DataContext as LowerRightMsgViewModel;
                winLowerRightMsgVM.Title = "导出提示";
                if (flag)
                {
                    winLowerRightMsgVM.Text = "保存路径";
                }
                else
                {
                    winLowerRightMsgVM.Text = "导出失败";
                    winLowerRightMsgVM.ShowState = ShowState.Error;
                    winLowerRightMsgVM.IsEnableClick = false;
                }
                // On success this is the written file's path and clicking opens it; on failure it
                // is the error text and clicking is disabled.
                winLowerRightMsgVM.ExplainText = this.exportPath;
                winLowerRightMsgVM.ExplainCommand = new RelayCommand(() => ExcelHelper.OpenExcelFiles(this.exportPath));
                winLowerRightMsg.Show();
                // When isTheBanJieShiBaiData is set the dialog stays open after the notice;
                // otherwise DialogResult true closes it.
                if (!isTheBanJieShiBaiData)
                {
                    windDev.DialogResult = true;
                }
            });
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="exportPath"></param>
        /// <returns></returns>
        public bool DataExport(out string exportPath)
        {
            try
            {
                using (DataSet dataSet = ToDataSet())
                {
                    // When isTheBanJieShiBaiData is set the export is refused with a message in
                    // place of a path and false is returned; the DataSet is still disposed by the
                    // using block.
                    if (isTheBanJieShiBaiData)
                    {
                        exportPath = "当前数据不支持导出";
                        return false;
                    }
                    // DataOutput receives the set and the name ResultList, which ToDesignateTable
                    // also assigns to the table; its result is cast to string and becomes the path
                    // shown to the user.
                    exportPath = (string)ExcelHelper.DataOutput(dataSet, "ResultList", true);
                }

                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "");
                // This text means the process has run out of space for the operation; that case
                // shows GlobalSystemParam.ExportOutOfMemoryTest, any other failure ErrTipsText,
                // and either becomes the notice's explanation.
                if (ex.Message.Contains("在进程上下文中没有足够的空间可用于执行请求的操作"))
                {
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    exportPath = GlobalSystemParam.ErrTipsText;
                }
                return false;
            }
        }

        /// <summary>
        /// 将DataGrid的数据转化为DataSet
        /// </summary>
        /// <returns></returns>
        private DataSet ToDataSet()
        {
            try
            {
                // The filled resultDataTable itself is added, not a copy; any exception yields
                // null instead of propagating.
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(ToDesignateTable(DataCollection, resultDataTable));
                return dataSet;
            }
            catch (Exception)
            {

                return null;
            }
        }


        /// <summary>
        /// 导出数据时转换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list leaves the table as given, with no rows and without the ResultList
            // name.
            if (list.Count > 0)
            {
                // Properties are read from the first item's runtime type and used for every item,
                // so all items are expected to share that type; properties with no column of the
                // same name are skipped.
                PropertyInfo[] sourcePropertyInfo = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow dataRow = designateTable.NewRow();
                    foreach (PropertyInfo item in sourcePropertyInfo)
                    {
                        if (designateTable.Columns.Contains(item.Name))
                        {
                            // Dates are written as yyyy-MM-dd text; Convert.ToDateTime turns a
                            // null value into DateTime.MinValue, which gives 0001-01-01.
                            if (item.PropertyType.Name == "DateTime")
                            {
                                DateTime dateTime = Convert.ToDateTime(item.GetValue(list[i], null));
                                dataRow[item.Name] = dateTime.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                var sourceValue = item.GetValue(list[i], null);
                                dataRow[item.Name] = sourceValue;
                            }


                        }
                    }
                    // Rows are appended to the passed table, so the caller's table grows with each
                    // call.
                    designateTable.Rows.Add(dataRow);
                }

                designateTable.TableName = "ResultList";
            }
            return designateTable;
        }

        /// <summary>
        /// 获取导出路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                // Reads the configured base folder; an empty setting returns an empty string,
                // which makes ExportCommand stop before any export starts.
                CommonXmlManager commonXmlManager = new CommonXmlManager();
                string exportPath = commonXmlManager.GetExportPath();
                if (string.IsNullOrEmpty(exportPath))
                {
                    return "";
                }

                // Example: C:\Out becomes C:\Out\ plus today's date as yyyy-MM-dd, and C:\Out\
                // gets the date appended with no extra backslash. A path already ending in today's
                // folder is used as is, without checking that it exists.
                string dateFolder = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                if (exportPath.EndsWith(dateFolder))
                {
                    this.exportPath = exportPath;
                    return exportPath;
                }

                string exportPathTime;
                if (exportPath.EndsWith("\\"))
                {
                    exportPathTime = exportPath + DateTime.Now.ToString("yyyy-MM-dd");
                }
                else
                {
                    exportPathTime = exportPath + dateFolder;
                }
                // The dated folder is created when missing; the result is stored in exportPath,
                // which the lazily created ExcelHelper reads, as well as returned.
                if (!Directory.Exists(exportPathTime))
                {
                    DirectoryInfo exportDirectoryInfo = new DirectoryInfo(exportPathTime);
                    exportDirectoryInfo.Create();
                }
                this.exportPath = exportPathTime;
                return exportPathTime;
            }
            catch (Exception ex)
            {
                // Any failure returns null, which ExportCommand treats like an empty path.
                Console.WriteLine(ex);
                return null;
            }
        }
        #endregion 导出Excel

        #region ICommand 成员
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // A new command object is made on each read. While an export runs the request is
                // ignored; otherwise DialogResult true closes the dialog, which needs the window
                // to have been opened with ShowDialog.
                return new RelayCommand<Window>((win) =>
                {
                    if (isEnterExportData)
                    {
                        return;
                    }
                    else
                    {
                        if (win != null)
                        {
                            win.DialogResult = true;
                        }
                    }
                }
            );
            }
        }

        public RelayCommand<Window> ExportCommand
        {
            get
            {
                return new RelayCommand<Window>((win) =>
                {
                    try
                    {
                        if (isEnterExportData)
                        {
                            return;
                        }
                        else
                        {
                            // The path is resolved on the UI thread first; an empty or null result
                            // stops here with no message.
                            if (string.IsNullOrEmpty(GetDataExportPath()))
                            {
                                return;
                            }
                            // The flag is set before the task starts so a second click during the
                            // export returns at once; ExportDataToExcel clears it after DataExport
                            // returns.
                            isEnterExportData = true;
                            ProgressBarVisibility = Visibility.Visible;
                            // The export runs on a thread-pool task; exceptions thrown inside it
                            // are not seen by this try block.
                            Task.Factory.StartNew(() => ExportDataToExcel(win));
                        }
                    }
                    catch (Exception)
                    {

                        // Only failures before the task starts reach here; clearing the flag lets
                        // the export be tried again.
                        isEnterExportData = false;
                    }
                });
            }
        }
        #endregion 成员
    }
}
