/*
 * Builds the view model for a dialog that lists duplicate-serial errors. The errors are split into
 * eight categories, and one category is shown at a time in a data grid whose columns are built at
 * run time. The constructor queues a background task that hands LoadShowData to the UI dispatcher.
 * LoadShowData reads the error list of the active check view model, fills one private list per
 * category, shows a tab for each non-empty category and picks the first non-empty one as the
 * default view. Export runs on a worker thread. It resolves a dated folder, turns the non-empty
 * lists into DataTables and writes them through ExcelHelper. It then reports the result in a popup
 * on the UI thread and closes the dialog unless the user cancelled.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// The eight category lists, the export folder and the two export flags are shared between the
    /// UI thread and the export task, which reads them while running.
    /// </summary>
    public class WinZeroTaxRateErrorInfoViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 窗口数据集合
        /// </summary>
        private ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.SerialNumberToRepeatEntity> showInfoCollections;
        /// <summary>
        /// datagrid列集合
        /// </summary>
        private ObservableCollection<DataGridColumn> _gridColumnsCollection;
        /// <summary>
        /// 动态表格列集合对象
        /// </summary>
        private List<DataGridColumnInfoProperty> _declarationColumns;

        /// <summary>
        /// 国际运输错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> internationalTransportCollection;
        /// <summary>
        /// 航空运输错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> airTransportCollection;
        /// <summary>
        /// 国际客运错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> personTransportCollection;
        /// <summary>
        /// 铁路货运错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> trainTransportCollection;
        /// <summary>
        /// 航天运输错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> spaceTransportCollection;
        /// <summary>
        /// 航天收款错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> spacePaymentCollection;
        /// <summary>
        /// 零税率明细错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> zeroTaxPriceCollection;
        /// <summary>
        /// 零税率收款错误集合
        /// </summary>
        private List<SerialNumberToRepeatEntity> zeroTaxPriceReceiptCollection;

        /// <summary>
        /// 国际运输是否显示
        /// </summary>
        private Visibility gjysVisibility;
        /// <summary>
        /// 航空运输是否显示
        /// </summary>
        private Visibility hkysVisibility;
        /// <summary>
        /// 进度条是否显示
        /// </summary>
        private Visibility progressBarVisibility;
        /// <summary>
        /// 国际客运是否显示
        /// </summary>
        private Visibility kyqdVisibility;
        /// <summary>
        /// 铁路货运是否显示
        /// </summary>
        private Visibility tlhyVisibility;
        /// <summary>
        /// 航天运输是否显示
        /// </summary>
        private Visibility htysVisibility;
        /// <summary>
        /// 航天收款是否显示
        /// </summary>
        private Visibility htskVisibility;
        /// <summary>
        /// 零税率明细是否显示
        /// </summary>
        private Visibility yfsjVisibility;
        /// <summary>
        /// 零税率收款是否显示
        /// </summary>
        private Visibility syykVisibility;
        /// <summary>
        /// 是否正在导出
        /// </summary>
        private bool isCircultExport = false;
        /// <summary>
        /// 最终导出Excel的文件目录
        /// </summary>
        private string exportPath;
        /// <summary>
        /// 是否取消导出
        /// </summary>
        private bool isCancelExport = false;
        /// <summary>
        /// Excel 处理对象
        /// </summary>
        private ExcelHelper excelHelper;

        #region 对象属性
        /// <summary>
        /// 重复数据结果集合
        /// </summary>
        public ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.SerialNumberToRepeatEntity> ShowInfoCollections
        {
            // Never modified in place: every category switch assigns a fresh ObservableCollection
            // copied from a private list, so the setter's change notification is what makes the
            // grid reload.
            get { return showInfoCollections; }
            set
            {
                showInfoCollections = value;
                base.RaisePropertyChanged("ShowInfoCollections");
            }
        }
        /// <summary>
        /// 动态表格列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            // Created once in the constructor and only edited in place by AddDynamicColumns; the
            // setter raises no notification, so replacing the instance would not reach an existing
            // binding.
            get { return _gridColumnsCollection; }
            set { _gridColumnsCollection = value; }
        }
        /// <summary>
        /// 动态表格列集合对象
        /// </summary>
        public List<DataGridColumnInfoProperty> DeclarationColumns
        {
            // Staging list of column descriptions; GetTableColumns clears and refills it and
            // AddDynamicColumns turns each entry into a real grid column.
            get { return _declarationColumns; }
            set { _declarationColumns = value; }
        }
        /// <summary>
        /// 国际运输是否显示
        /// </summary>
        public Visibility GjysVisibility
        {
            // All eight category visibility properties start Collapsed in the constructor;
            // LoadShowData sets each one to Visible only when its category list has at least one
            // row.
            get { return gjysVisibility; }
            set
            {
                gjysVisibility = value;
                this.RaisePropertyChanged("GjysVisibility");
            }
        }
        /// <summary>
        /// 航空运输是否显示
        /// </summary>
        public Visibility HkysVisibility
        {
            get { return hkysVisibility; }
            set
            {
                hkysVisibility = value;
                this.RaisePropertyChanged("HkysVisibility");
            }
        }
        /// <summary>
        /// 国际客运是否显示
        /// </summary>
        public Visibility KyqdVisibility
        {
            get { return kyqdVisibility; }
            set
            {
                kyqdVisibility = value;
                this.RaisePropertyChanged("KyqdVisibility");
            }
        }
        /// <summary>
        /// 铁路货运是否显示
        /// </summary>
        public Visibility TlhyVisibility
        {
            get { return tlhyVisibility; }
            set
            {
                tlhyVisibility = value;
                this.RaisePropertyChanged("TlhyVisibility");
            }
        }
        /// <summary>
        /// 航天运输是否显示
        /// </summary>
        public Visibility HtysVisibility
        {
            get { return htysVisibility; }
            set
            {
                htysVisibility = value;
                this.RaisePropertyChanged("HtysVisibility");
            }
        }
        /// <summary>
        /// 航天收款是否显示
        /// </summary>
        public Visibility HtskVisibility
        {
            get { return htskVisibility; }
            set
            {
                htskVisibility = value;
                this.RaisePropertyChanged("HtskVisibility");
            }
        }
        /// <summary>
        /// 零税率明细是否显示
        /// </summary>
        public Visibility YfsjVisibility
        {
            get { return yfsjVisibility; }
            set
            {
                yfsjVisibility = value;
                this.RaisePropertyChanged("YfsjVisibility");
            }
        }
        /// <summary>
        /// 零税率收款是否显示
        /// </summary>
        public Visibility SyykVisibility
        {
            get { return syykVisibility; }
            set
            {
                syykVisibility = value;
                this.RaisePropertyChanged("SyykVisibility");
            }
        }
        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            // Made visible by DataExportDatas before the export task starts, and collapsed again
            // by ExportDataWork once DataExport returns, whether it succeeded or not.
            get { return this.progressBarVisibility; }
            set { this.progressBarVisibility = value; this.RaisePropertyChanged("ProgressBarVisibility"); }
        }
        /// <summary>
        /// Excel 处理对象
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created lazily with whatever exportPath holds at first access; later changes to
                // exportPath do not reach an existing helper. In the export flow GetDataExportPath
                // sets exportPath before DataExport first touches this property.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(exportPath);
                }
                return excelHelper;
            }
            set { excelHelper = value; }
        }
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public WinZeroTaxRateErrorInfoViewModel()
        {
            // The grid collections are created before the load task is queued, because
            // LoadShowData calls GetTableColumns, which writes into both of them.
            this._gridColumnsCollection = new ObservableCollection<DataGridColumn>();
            this._declarationColumns = new List<DataGridColumnInfoProperty>();
            this.gjysVisibility = System.Windows.Visibility.Collapsed;
            this.hkysVisibility = System.Windows.Visibility.Collapsed;
            this.kyqdVisibility = System.Windows.Visibility.Collapsed;
            this.tlhyVisibility = System.Windows.Visibility.Collapsed;
            this.htysVisibility = System.Windows.Visibility.Collapsed;
            this.htskVisibility = System.Windows.Visibility.Collapsed;
            this.yfsjVisibility = System.Windows.Visibility.Collapsed;
            this.syykVisibility = System.Windows.Visibility.Collapsed;
            this.progressBarVisibility = System.Windows.Visibility.Collapsed;
            // Starts empty so the export flow can tell from GetDataExportPath whether a folder has
            // been resolved.
            this.exportPath = string.Empty;
            // The load runs on a thread-pool task that marshals back to the dispatcher, so the
            // constructor returns before the category lists are filled; commands that read those
            // lists depend on that load having finished.
            Action cancelWorkAction;
            cancelWorkAction = new Action(SelectShowData);
            System.Threading.Tasks.Task.Factory.StartNew(cancelWorkAction);
        }

        /// <summary>
        /// 检查选中框事件
        /// </summary>
        public RelayCommand<System.Windows.Controls.RadioButton> CheckTableCommand
        {
            get
            {
                // A new command wrapper is built on every read of the property; each one just
                // forwards to CheckTablebData.
                return new RelayCommand<System.Windows.Controls.RadioButton>(CheckTablebData);
            }
        }
        /// <summary>
        /// 取消窗口事件
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(CancelWindow);
            }
        }
        /// <summary>
        /// 导出数据事件
        /// </summary>
        public RelayCommand<System.Windows.Window> DataExportCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(DataExportDatas);
            }
        }
        /// <summary>
        /// 选择展示数据
        /// </summary>
        /// <param name="radioButton">选中的数据类型按钮</param>
        private void CheckTablebData(RadioButton radioButton)
        {
            // The radio button's Tag carries the category key, which has to match one of the
            // literal case strings below exactly for the data to switch.
            string viewType = radioButton.Tag.ToString();
            //表格类型
            this.GetTableColumns(viewType);
            if (viewType == null)
            {
                return;
            }
            //匹配数据
            switch (viewType)
            {
                case "国际运输":
                    // Copies the category list into a new observable collection, so the grid never
                    // holds the private list itself.
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.internationalTransportCollection);
                    break;
                case "航空运输":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.airTransportCollection);
                    break;
                case "国际客运":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.personTransportCollection);
                    break;
                case "铁路货运":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.trainTransportCollection);
                    break;
                case "航天运输":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.spaceTransportCollection);
                    break;
                case "航天收款":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.spacePaymentCollection);
                    break;
                case "零税率明细":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.zeroTaxPriceCollection);
                    break;
                case "零税率收款":
                    this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.zeroTaxPriceReceiptCollection);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取表格列数据
        /// </summary>
        /// <param name="viewType">表类型</param>
        private void GetTableColumns(string viewType)
        {
            try
            {
                // Cleared first so repeated category switches do not pile up columns from earlier
                // selections.
                this.DeclarationColumns.Clear();
                // Star widths are relative shares of the grid width. With three columns at 0.2,
                // 0.2 and 0.6 the split is 20%/20%/60%. With two columns at 0.2 and 0.6 it is
                // 0.2/0.8 = 25% and 0.6/0.8 = 75%.
                this.DeclarationColumns.Add(new DataGridColumnInfoProperty
                {
                    ThisBinding = "SerialNumber",
                    ThisHeader = "序号",
                    ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star),
                });
                // Five keys get the extra PackingTime column; "航空运输", "国际客运", "铁路货运" and any
                // unknown key fall to default and show only the serial number and repeat-text
                // columns. DeclarationErrorTable uses the same split for export.
                switch (viewType)
                {
                    case "国际运输":
                        this.DeclarationColumns.Add(new DataGridColumnInfoProperty
                        {
                            ThisBinding = "PackingTime",
                            ThisHeader = "新一二维打包时间",
                            ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star),
                        });
                        break;
                    case "航天收款":
                    case "零税率收款":
                    case "航天运输":
                    case "零税率明细":
                        this.DeclarationColumns.Add(new DataGridColumnInfoProperty
                        {
                            ThisBinding = "PackingTime",
                            ThisHeader = "新一二维打包时间",
                            ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star),
                        });
                        break;
                    default:
                        break;
                }
                this.DeclarationColumns.Add(new DataGridColumnInfoProperty
                {
                    ThisBinding = "SerialNumberText",
                    ThisHeader = "重复信息",
                    ThisWidth = new DataGridLength(0.6, DataGridLengthUnitType.Star),
                });
                // Pushes the staged descriptions into the bound column collection; if any step
                // throws, the exception is logged and the grid keeps whatever columns it had.
                this.AddDynamicColumns();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取表格列数据");
            }
        }
        /// <summary>
        /// 动态添加列的方法
        /// </summary>
        private void AddDynamicColumns()
        {
            // Removes from the last index down to zero, one RemoveAt at a time; each removal
            // raises its own collection-change notification on the bound column collection.
            if (GridColumnsCollection.Count != 0)
            {
                int a = GridColumnsCollection.Count - 1;
                while (a >= 0)
                {
                    GridColumnsCollection.RemoveAt(a);
                    a--;
                }
            }
            foreach (var column in this.DeclarationColumns)
            {
                // Each description's ThisBinding becomes a Binding path on the row item, so it
                // must name a property of SerialNumberToRepeatEntity; every generated column is
                // read-only.
                DataGridColumn createdColumn = this.CreateDataGridColumn(column.ThisHeader, new Binding(column.ThisBinding), true, column.ThisWidth);
                GridColumnsCollection.Add(createdColumn);
            }
        }
        /// <summary>
        /// 创建DatatGridColumn
        /// </summary>
        /// <param name="binding">DatGird 列标题</param>
        /// <param name="col">绑定数据</param>
        /// <param name="isAddData">是否只读数据</param>
        /// <param name="dataGridLength">列宽度</param>
        /// <returns>创建的的表格列对象</returns>
        private DataGridColumn CreateDataGridColumn(object binding, Binding col, bool isAddData, DataGridLength dataGridLength)
        {
            // The cell text is forced to opaque black through a brush built from a hex colour
            // string.
            SolidColorBrush black = new SolidColorBrush((Color)(ColorConverter.ConvertFromString("#FF000000")));
            // The cell template is one TextBlock whose Text binds to the given path and whose
            // ToolTip binds to the TextBlock's own Text, so a cell cut off by the column width can
            // still be read in full on hover.
            DataTemplate dataTemplate = new DataTemplate();
            //创建绑定元素factory
            FrameworkElementFactory tbTemplateElement = new FrameworkElementFactory(typeof(TextBlock), "errorMessage");
            //要显示的文本
            tbTemplateElement.SetBinding(TextBlock.TextProperty, col);
            //创建TextBlock鼠标提示信息，鼠标移动到数据上面显示具体信息
            tbTemplateElement.SetBinding(TextBlock.ToolTipProperty, new Binding("Text") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            //设置字体颜色
            tbTemplateElement.SetValue(TextBlock.ForegroundProperty, black);
            //将FrameworkElementFactory对象添加到模板里
            dataTemplate.VisualTree = tbTemplateElement;
            // Seal locks the template against further edits before it is handed to the column;
            // LoadContent then builds its visual tree once, and that result is discarded.
            dataTemplate.Seal();
            dataTemplate.LoadContent();
            //将设置好的模板赋给CellTemplate
            var dgTemplateColumn = new DataGridTemplateColumn()
            {
                Header = binding, //表头显示行数据
                CellTemplate = dataTemplate,
                IsReadOnly = isAddData,//是否只读（除了数据忽略其他的行数据）
            };
            //单元格宽度
            dgTemplateColumn.Width = dataGridLength;

            // Returned as the DataGridColumn base type so AddDynamicColumns can add it to the
            // column collection directly.
            return dgTemplateColumn;
        }
        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="window">触发窗口</param>
        private void CancelWindow(Window window)
        {
            // Sets the cancel flag, which DataExport checks after building its DataSet and
            // ExportDataWork checks before closing the window; nothing in this class resets it, so
            // it stays set for the life of this view model.
            this.isCancelExport = true;
            if (window != null)
            {
                // Setting DialogResult closes the dialog and returns false to whoever opened it.
                window.DialogResult = false;
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="window">触发窗口</param>
        private void DataExportDatas(Window window)
        {
            try
            {
                // Blocks a second export while one is running; the flag is cleared again in
                // ExportDataWork or in the catch below.
                if (this.isCircultExport)
                {
                    return;
                }
                // Resolves the dated export folder and stores it in exportPath; an empty or null
                // result stops the export before the busy flag or the progress bar are touched.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                // The flag and the progress bar are set on the UI thread before the task starts,
                // so a quick second click is already rejected.
                this.isCircultExport = true;
                this.ProgressBarVisibility = System.Windows.Visibility.Visible;

                Action action = () =>
                {
                    this.ExportDataWork(window);
                };
                // The task is not awaited; the catch here only covers the code above, not
                // exceptions thrown inside ExportDataWork.
                Task task = System.Threading.Tasks.Task.Factory.StartNew(action);
            }
            catch (System.Exception)
            {
                this.isCircultExport = false;
            }
        }
        /// <summary>
        /// 执行数据导出并提示结果
        /// </summary>
        /// <param name="window">触发窗口</param>
        private void ExportDataWork(Window window)
        {
            // Passing the field as the out argument overwrites exportPath with whatever DataExport
            // returns: the written file's path, the text "false" after a cancel, or a message from
            // GlobalSystemParam after an exception.
            bool flag = this.DataExport(out this.exportPath);
            // Both flags are reset before the result is reported, so the user can start another
            // export as soon as the popup appears.
            this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
            this.isCircultExport = false;
            // A null out value ends the work without any popup and without closing the window.
            if (this.exportPath == null)
            {
                return;
            }
            Action action = () =>
            {
                // The popup is built inside the dispatcher action because WPF windows must be
                // created and shown on the UI thread.
                ElraDor.WPFWindow.WinLowerRightMsg waiting = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                var dataContext = (waiting.DataContext as LowerRightMsgViewModel);
                dataContext.Title = "提示";
                if (flag)
                {
                    dataContext.Text = "数据已导出";
                }
                else
                {
                    // flag is false both after a cancel and after an exception in DataExport, so
                    // both cases show this text with the error state and clicking disabled.
                    dataContext.Text = "数据导出已取消";
                    dataContext.ShowState = ShowState.Error;
                    dataContext.IsEnableClick = false;
                }
                // The explain line shows the out value, which is the file path on success and a
                // status text otherwise.
                dataContext.ExplainText = this.exportPath;
                // The explain command reads exportPath when it is clicked, so it opens whatever
                // path the field holds at that moment.
                dataContext.ExplainCommand = new RelayCommand(() => { this.ExcelHelper.OpenExcelFiles(this.exportPath); });
                waiting.Show();
                // If the user already cancelled, CancelWindow has closed the dialog; otherwise the
                // dialog is closed here after the popup has been shown.
                if (!this.isCancelExport)
                {
                    window.DialogResult = false;
                }
            };
            // Invoke blocks the export thread until the UI action has finished.
            System.Windows.Threading.Dispatcher dispa = Application.Current.Dispatcher;
            dispa.Invoke(action);
        }
        /// <summary>
        /// 获取指定的数据导出路径
        /// </summary>
        /// <returns>成功返回导出路径，失败返回空</returns>
        public string GetDataExportPath()
        {
            // defaultPath ends up holding the backslash plus today's folder name; defaultFinalPath
            // holds the full folder to use.
            string defaultPath = string.Empty, defaultFinalPath = string.Empty;
            try
            {
                // The base folder comes from the shared XML settings; with none configured the
                // method returns an empty string and nothing is created.
                string exportPath = new ETRIMP_Common.CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(exportPath))
                {
                    return "";
                }
                // The folder name is today's date in the local year-month-day format with Chinese
                // unit characters, so each day's exports go into their own subfolder.
                defaultPath = string.Concat("\\", DateTime.Now.ToString("yyyy年MM月dd日"));
                // If the configured path already ends in today's folder it is used as it is, with
                // no check that the folder exists.
                if (exportPath.EndsWith(defaultPath))
                {
                    this.exportPath = exportPath;
                    return exportPath;
                }
                // Avoids a doubled separator: a base path "X\" becomes "X\" + folder name, and a
                // base path "X" becomes "X" + "\" + folder name, so both give the same folder.
                if (exportPath.EndsWith("\\"))
                {
                    defaultFinalPath = string.Concat(exportPath, DateTime.Now.ToString("yyyy年MM月dd日"));
                }
                else
                {
                    defaultFinalPath = string.Concat(exportPath, defaultPath);
                }
                // The folder is created only when it is missing, so repeated exports on the same
                // day reuse it.
                if (!Directory.Exists(defaultFinalPath))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(defaultFinalPath);
                    directoryInfo.Create();
                }
                this.exportPath = defaultFinalPath;
                return defaultFinalPath;
            }
            catch (Exception err)
            {
                // Returns null on any failure; DataExportDatas treats null and empty alike through
                // IsNullOrEmpty and stops.
                Console.WriteLine(err);
                return null;
            }
        }

        /// <summary>
        /// 数据导出到Excel
        /// </summary>
        /// <param name="exportPath">导出文件路径</param>
        /// <returns>true导出成功，false 导出失败</returns>
        public bool DataExport(out string exportPath)
        {
            // Kept outside the try so the finally block can dispose the DataSet on every path.
            DataSet dsToExcel = null;
            try
            {
                // The DataSet is built on the export thread from the category lists that
                // LoadShowData filled.
                dsToExcel = ErrorDataTestDataTableFormat();
                // Cancel is checked only once, after the DataSet is built and before anything is
                // written, so a cancel that arrives during the write does not stop it.
                if (isCancelExport)
                {
                    exportPath = "false";
                    return false;
                }
                // DataOutput's return value is passed on as the out path, and it is what the popup
                // shows and later opens.
                exportPath = this.ExcelHelper.DataOutput(dsToExcel, "数据导出", true);
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出Excel发票信息_PDF");
                // Out-of-memory is detected by looking for the type name in the exception message,
                // and it gets its own message text in place of the general error text.
                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    exportPath = GlobalSystemParam.ErrTipsText;
                }
                return false;
            }
            finally
            {
                // Disposes the DataSet whether the write succeeded, was cancelled or threw.
                if (dsToExcel != null)
                {
                    dsToExcel.Dispose();
                }
            }
        }
        /// <summary>
        /// 数据集合转DataSet
        /// </summary>
        /// <returns>转换成DataSet的数据源</returns>
        private DataSet ErrorDataTestDataTableFormat()
        {
            try
            {
                //建立新的DataSet
                DataSet reportDataSet = new DataSet();
                // Tables are added only for the export-enterprise system type; for any other type
                // an empty DataSet is returned.
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.出口企业申报系统)
                {
                    // Only non-empty categories become tables, in a fixed order: 国际运输, 航空运输, 国际客运,
                    // 铁路货运, 航天运输, 航天收款, 零税率明细, 零税率收款.
                    if (this.internationalTransportCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.internationalTransportCollection, this.DeclarationErrorTable("国际运输")));
                    }
                    if (this.airTransportCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.airTransportCollection, this.DeclarationErrorTable(ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.航空运输.ToString())));
                    }
                    if (this.personTransportCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.personTransportCollection, this.DeclarationErrorTable("国际客运")));
                    }
                    if (this.trainTransportCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.trainTransportCollection, this.DeclarationErrorTable("铁路货运")));
                    }
                    if (this.spaceTransportCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.spaceTransportCollection, this.DeclarationErrorTable("航天运输")));
                    }
                    if (this.spacePaymentCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.spacePaymentCollection, this.DeclarationErrorTable("航天收款")));
                    }
                    if (this.zeroTaxPriceCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.zeroTaxPriceCollection, this.DeclarationErrorTable("零税率明细")));
                    }
                    if (this.zeroTaxPriceReceiptCollection.Count > 0)
                    {
                        reportDataSet.Tables.Add(this.ToDesignateTable(this.zeroTaxPriceReceiptCollection, this.DeclarationErrorTable("零税率收款")));
                    }
                }
                return reportDataSet;
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "报表导出Excel");
                // On an exception the failure is logged and null is returned to DataExport.
                return null;
            }
        }
        /// <summary>
        /// 创建列名表头数据
        /// </summary>
        /// <param name="tableName">导出表名</param>
        /// <returns>数据表头</returns>
        private DataTable DeclarationErrorTable(string tableName)
        {
            try
            {
                // Column names must equal entity property names, because ToDesignateTable copies
                // only properties whose names are found among these columns; the Caption holds the
                // display header.
                DataTable data = new DataTable();
                data.Columns.Add(new DataColumn { ColumnName = "SerialNumber", Caption = "序号" });
                // The same key split as GetTableColumns, so the exported columns match the columns
                // shown in the grid for each category.
                switch (tableName)
                {
                    case "国际运输":
                        data.Columns.Add(new DataColumn { ColumnName = "PackingTime", Caption = "新一二维打包时间" });
                        break;
                    case "航天收款":
                    case "零税率收款":
                    case "航天运输":
                    case "零税率明细":
                        data.Columns.Add(new DataColumn { ColumnName = "PackingTime", Caption = "新一二维打包时间" });
                        break;
                    default:
                        break;
                }
                data.Columns.Add(new DataColumn { ColumnName = "SerialNumberText", Caption = "重复信息" });
                return data;
            }
            catch (Exception)
            {
                // Any failure yields null in place of a table.
                return null;
            }
        }
        /// <summary>
        /// 实体类转换DataTable
        /// </summary>
        /// <typeparam name="T">实体类</typeparam>
        /// <param name="list">数据对象</param>
        /// <param name="designateTable">Excel名</param>
        /// <returns>指定的DataTabler</returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list returns the table unchanged: no rows, and a TableName that was never
            // set.
            if (list.Count > 0)
            {

                string tableName = string.Empty;
                // Properties are read from the runtime type of the first element and applied to
                // every row, so all items are expected to share that type.
                System.Reflection.PropertyInfo[] propertys = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow dataRow = designateTable.NewRow();
                    foreach (System.Reflection.PropertyInfo pi in propertys)
                    {
                        // tableName is updated while scanning the properties of each row, so after
                        // the loop it holds the value from the last row that had an InfoTableName.
                        if (pi.Name == "InfoTableName")
                        {
                            tableName = pi.GetValue(list[i], null).ToString();
                        }
                        // A row whose table name equals the enum name 出口不能收汇 is exported under the
                        // name "零税率明细".
                        if (tableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.出口不能收汇.ToString())
                        {
                            tableName = "零税率明细";
                        }
                        // Properties without a matching column are skipped, which is how the
                        // layout from DeclarationErrorTable decides which fields appear.
                        if (designateTable.Columns.Contains(pi.Name))
                        {
                            // DateTime values are written as year-month-day text, so the time of
                            // day is dropped from the sheet.
                            if (pi.PropertyType.Name == typeof(DateTime).Name)
                            {
                                DateTime time = Convert.ToDateTime(pi.GetValue(list[i], null));
                                dataRow[pi.Name] = time.ToString("yyyy年MM月dd日");
                            }
                            else
                            {
                                object obj = pi.GetValue(list[i], null);
                                dataRow[pi.Name] = obj;
                            }
                        }
                    }
                    designateTable.Rows.Add(dataRow);
                }
                // The table, and so the sheet, is named from the rows' InfoTableName and not from
                // the key passed to DeclarationErrorTable.
                designateTable.TableName = tableName;
            }
            return designateTable;
        }

        /// <summary>
        /// 选择展示数据
        /// </summary>
        private void SelectShowData()
        {
            // Runs on the thread-pool task started by the constructor and hands the actual load to
            // the UI thread, because it sets bound properties and builds grid columns.
            Action cancelWorkAction = new Action(this.LoadShowData);

            System.Windows.Threading.Dispatcher dispa = Application.Current.Dispatcher;
            dispa.Invoke(cancelWorkAction);
        }
        /// <summary>
        /// 按数据类型拆分错误数据并选择默认展示数据
        /// </summary>
        private void LoadShowData()
        {
            List<SerialNumberToRepeatEntity> infoCollections = null;
            // The error rows come from a static instance of the check view model that matches the
            // active declaration system type.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.出口企业申报系统)
            {
                infoCollections = CheckData.ProduceAutotrophyViewModel.instance.infoCollections;
            }
            else
            {
                infoCollections = CheckData.ForeignTradeAutotrophyViewModel.instance.infoCollections;
            }
            // For any type other than the export-enterprise system, the method returns before the
            // category lists are assigned, so they stay null and every tab stays collapsed.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType != ETRIMP_Common.CommonEnum.DeclareSystemType.出口企业申报系统)
            {
                return;
            }

            //国际运输
            this.internationalTransportCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.国际运输).ToList();
            // The tab is shown only when its category has rows.
            this.GjysVisibility = this.internationalTransportCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // The first non-empty category in this fixed order becomes the default view. For
            // example, with no 国际运输 rows and three 航空运输 rows, the grid opens on 航空运输 with two
            // columns.
            if (this.ShowInfoCollections == null && this.internationalTransportCollection.Count > 0)
            {
                this.GetTableColumns("国际运输");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.internationalTransportCollection);
            }

            //航空运输
            this.airTransportCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.航空运输).ToList();
            // Once ShowInfoCollections has been set by an earlier category, this block and all
            // later ones skip their default-view step.
            this.HkysVisibility = this.airTransportCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.airTransportCollection.Count > 0)
            {
                this.GetTableColumns("航空运输");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.airTransportCollection);
            }

            //国际客运
            this.personTransportCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.国际客运).ToList();
            // Same pattern: filter by InfoTableName, set tab visibility, take the default view
            // only if none has been chosen yet.
            this.KyqdVisibility = this.personTransportCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.personTransportCollection.Count > 0)
            {
                this.GetTableColumns("国际客运");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.personTransportCollection);
            }

            //铁路货运
            this.trainTransportCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.铁路货运).ToList();
            // Same pattern for the 铁路货运 category, which shows two grid columns when it is the
            // default view.
            this.TlhyVisibility = this.trainTransportCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.trainTransportCollection.Count > 0)
            {
                this.GetTableColumns("铁路货运");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.trainTransportCollection);
            }

            //航天运输
            this.spaceTransportCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.航天运输).ToList();
            // Same pattern for the 航天运输 category, which shows three grid columns when it is the
            // default view.
            this.HtysVisibility = this.spaceTransportCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.spaceTransportCollection.Count > 0)
            {
                this.GetTableColumns("航天运输");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.spaceTransportCollection);
            }

            //航天收款
            this.spacePaymentCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.航天收款).ToList();
            // Same pattern for the 航天收款 category.
            this.HtskVisibility = this.spacePaymentCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.spacePaymentCollection.Count > 0)
            {
                this.GetTableColumns("航天收款");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.spacePaymentCollection);
            }

            //零税率明细
            this.zeroTaxPriceCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.零税率明细).ToList();
            // Only rows whose InfoTableName is 零税率明细 are taken here.
            this.YfsjVisibility = this.zeroTaxPriceCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.zeroTaxPriceCollection.Count > 0)
            {
                this.GetTableColumns("零税率明细");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.zeroTaxPriceCollection);
            }

            //零税率收款
            this.zeroTaxPriceReceiptCollection = infoCollections.Where(b => b.InfoTableName == ETRIMP_IntegrationPlatWPF.Model.InfoTableNames.零税率收款).ToList();
            // If every category is empty, ShowInfoCollections stays null and no grid columns are
            // ever built.
            this.SyykVisibility = this.zeroTaxPriceReceiptCollection.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (this.ShowInfoCollections == null && this.zeroTaxPriceReceiptCollection.Count > 0)
            {
                this.GetTableColumns("零税率收款");
                this.ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(this.zeroTaxPriceReceiptCollection);
            }
        }
    }
}
