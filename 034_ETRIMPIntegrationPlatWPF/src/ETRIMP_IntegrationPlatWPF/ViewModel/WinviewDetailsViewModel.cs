/*
 * Drives a details window that shows and exports four lists of SerialNumberToRepeatEntity records,
 * which outside code fills along with ballSource and IsCkCountZero. SetVisibility picks the
 * visible tabs and the starting tab text from the declaration system type and ballSource.
 * CheckTableCommand hands a radio button's Tag to GetTableHeader, which rebuilds
 * DeclarationColumns, regenerates the grid columns and copies the matching list into
 * ShowInfoCollections. DataExportCommand resolves a dated folder and runs BackShowGoodsModel on a
 * background task. That task turns each chosen list into a DataTable, writes them through
 * ExcelHelper and posts a result message on the UI dispatcher.
 */
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using WelveLio;
    using ETRIMP_IntegrationPlatWPF.Model;
    using DradaZo;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// 监控中心详细页面的ViewModel
    /// </summary>
    public class WinviewDetailsViewModel : ObservableObject
    {
        /// <summary>
        /// 详情显示表格展示内容的绑定对象
        /// </summary>
        private ObservableCollection<SerialNumberToRepeatEntity> showInfoCollections;
        /// <summary>
        /// 表格列绑定的集合
        /// </summary>
        private ObservableCollection<DataGridColumn> gridColumnsCollection;
        /// <summary>
        /// 申报表列对应实体的表头对象
        /// </summary>
        private List<DataGridColumnInfoProperty> declarationColumns;
        /// <summary>
        /// 智能申报明细项
        /// </summary>
        public List<SerialNumberToRepeatEntity> _ckmxCollections;
        /// <summary>
        /// 国际运输明细项
        /// </summary>
        public List<SerialNumberToRepeatEntity> _gjysCollections;
        /// <summary>
        /// 货款运输明细项
        /// </summary>
        public List<SerialNumberToRepeatEntity> _hkysCollections;
        /// <summary>
        /// 零税申报明细项
        /// </summary>
        public List<SerialNumberToRepeatEntity> _lsckmxCollections;

        /// <summary>
        /// 国际运输
        /// </summary>
        private Visibility gjysvisible;
        /// <summary>
        /// The text passed to RaisePropertyChanged matches the property name exactly, including its
        /// lowercase first letter, so bindings to gjysVisibility refresh; renaming the property
        /// means changing this string too.
        /// </summary>
        public Visibility gjysVisibility
        {
            get { return gjysvisible; }
            set
            {
                gjysvisible = value;
                base.RaisePropertyChanged("gjysVisibility");
            }
        }
        /// <summary>
        /// 出口明细
        /// </summary>
        private Visibility ckmxvisible;
        /// <summary>
        /// Set by SetVisibility; visible only for the single "申报表" tab case, collapsed in the
        /// zero-tax case.
        /// </summary>
        public Visibility CkmxVisibility
        {
            get { return ckmxvisible; }
            set
            {
                ckmxvisible = value;
                base.RaisePropertyChanged("CkmxVisibility");
            }
        }
        /// <summary>
        /// 货款运输
        /// </summary>
        private Visibility hkysVisible;
        /// <summary>
        /// Like gjysVisibility, the notification string keeps the lowercase spelling of the
        /// property name and must follow any rename.
        /// </summary>
        public Visibility hkysVisibility
        {
            get
            {
                return hkysVisible;
            }
            set
            {
                hkysVisible = value;
                base.RaisePropertyChanged("hkysVisibility");
            }
        }
        /// <summary>
        /// 零税出口
        /// </summary>
        private Visibility lsckmxvisible;
        /// <summary>
        /// Shown together with the payment and international transport tabs only when ballSource is
        /// 零税申报 in quarterly mode.
        /// </summary>
        public Visibility LsckVisibility
        {
            get { return lsckmxvisible; }
            set
            {
                lsckmxvisible = value;
                base.RaisePropertyChanged("LsckVisibility");
            }
        }
        /// <summary>
        /// 进度条显示与否
        /// </summary>
        private Visibility progressBarVisibility;
        /// <summary>
        /// Switched on by DataExportCommand before the background export starts and back off in
        /// BackShowGoodsModel once DataExport returns, whether it succeeded or not.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                progressBarVisibility = value;
                base.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// A single instance shared by every WinviewDetailsViewModel, created when the class is
        /// first initialized.
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore checkScore = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// 导出进行中的标识
        /// </summary>
        private bool firstDataExport = false;
        /// <summary>
        /// 导出的路径
        /// </summary>
        private string dataExportPath;
        /// <summary>
        /// 是否跳过导出
        /// </summary>
        private bool cancelExport;

        /// <summary>
        /// Excel帮助类
        /// </summary>
        private ExcelHelper excelHelper;
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Built lazily on first read with whatever dataExportPath holds at that moment.
                // DataExportCommand calls GetDataExportPath before the export task reads this
                // property, so a first export hands the dated folder to the new helper. Because a
                // string reference is passed, later reassignment of dataExportPath does not reach
                // a helper that already exists; assign through the setter to replace it.
                if (excelHelper == null)
                {
                    excelHelper = new ExcelHelper(dataExportPath);
                }
                return excelHelper;
            }
            set
            {
                excelHelper = value;
            }
        }
        /// <summary>
        /// 点击的项
        /// </summary>
        public InfoBallSource ballSource;
        /// <summary>
        /// 点击项显示的状态
        /// </summary>
        private string commandCheck;
        public string CommandCheck
        {
            get { return commandCheck; }
            set
            {
                // Holds the tab text of the currently selected detail, one of the four strings
                // that GetTableHeader and SetItemInfoHeader switch on.
                commandCheck = value;
                base.RaisePropertyChanged("CommandCheck");
            }
        }
        /// <summary>
        /// 出口明细集合维护时，是否放置了零条记录作为全量零记录统计
        /// </summary>
        public bool IsCkCountZero;

        /// <summary>
        /// 进出口明细
        /// </summary>
        public ObservableCollection<SerialNumberToRepeatEntity> ShowInfoCollections
        {
            get { return showInfoCollections; }
            set
            {
                // The whole collection is replaced on every tab switch, and raising the change
                // makes the grid rebind to the new rows.
                showInfoCollections = value;
                base.RaisePropertyChanged("ShowInfoCollections");
            }
        }
        /// <summary>
        /// 表格列
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get { return gridColumnsCollection; }
            set
            {
                // The constructor's instance is edited in place by SetGridColumnBinding, so views
                // see changes through collection notifications; assigning a new collection here
                // raises no property change.
                gridColumnsCollection = value;
            }
        }

        /// <summary>
        /// 申报表各列内容对应实体的表头
        /// </summary>
        public List<DataGridColumnInfoProperty> DeclarationColumns
        {
            get { return declarationColumns; }
            set
            {
                // Used as a scratch list that SetItemInfoHeader clears and refills on each tab
                // switch; a null value here would make that Clear throw, and the exception would
                // only be logged.
                declarationColumns = value;
            }
        }

        #region 申报表Excel导出

        /// <summary>
        /// 根据点击的状态控制显示隐藏
        /// </summary>
        public void SetVisibility()
        {
            // Outside quarterly declaration only the single "申报表" tab is shown, whatever
            // ballSource holds.
            if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.QuarterDeclare)
            {
                CkmxVisibility = Visibility.Visible;
                hkysVisibility = Visibility.Collapsed;
                gjysVisibility = Visibility.Collapsed;
                LsckVisibility = Visibility.Collapsed;
                CommandCheck = "申报表";
            }
            else if (ballSource == InfoBallSource.智能申报)
            {
                // Intelligent declaration in quarterly mode shows the same single tab as the
                // non-quarterly case.
                CkmxVisibility = Visibility.Visible;
                hkysVisibility = Visibility.Collapsed;
                gjysVisibility = Visibility.Collapsed;
                LsckVisibility = Visibility.Collapsed;
                CommandCheck = "申报表";
            }
            else if (ballSource == InfoBallSource.零税申报)
            {
                // Zero-tax declaration shows all three transport and zero-tax tabs, even ones
                // whose lists are empty.
                CkmxVisibility = Visibility.Collapsed;
                hkysVisibility = Visibility.Visible;
                gjysVisibility = Visibility.Visible;
                LsckVisibility = Visibility.Visible;
                // The starting tab is the first non-empty list in the order international,
                // payment, zero-tax; for example, with an empty _gjysCollections and three payment
                // rows it becomes "货款运输明细项". When all three are empty CommandCheck keeps its
                // previous value, which is "申报表" from the constructor unless changed since. Any
                // other ballSource in quarterly mode leaves every tab and CommandCheck unchanged.
                if (_gjysCollections.Count > 0)
                {
                    CommandCheck = "国际运输明细项";
                }
                else if (_hkysCollections.Count > 0)
                {
                    CommandCheck = "货款运输明细项";
                }
                else if (_lsckmxCollections.Count > 0)
                {
                    CommandCheck = "零税出口明细项";
                }
            }
        }

        /// <summary>
        /// 更改显示的内容
        /// </summary>
        public void GetTableHeader(string item)
        {
            // Columns are rebuilt before rows are swapped. An unrecognized tag leaves the grid
            // with no columns while ShowInfoCollections keeps its old rows.
            SetItemInfoHeader(item);
            switch (item)
            {
                case "申报表":
                    // The ObservableCollection constructor copies the list's items, so later edits
                    // to _ckmxCollections only show after another call here.
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(_ckmxCollections);
                    break;
                case "货款运输明细项":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(_hkysCollections);
                    break;
                case "国际运输明细项":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(_gjysCollections);
                    break;
                case "零税出口明细项":
                    ShowInfoCollections = new ObservableCollection<SerialNumberToRepeatEntity>(_lsckmxCollections);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 绑定具体项的表头
        /// </summary>
        /// <param name="b"></param>
        private void SetItemInfoHeader(string b)
        {
            try
            {
                // Clearing first means each call starts from an empty header list, so switching
                // tabs never stacks columns from two layouts.
                DeclarationColumns.Clear();
                switch (b)
                {
                    case "申报表":
                        // With IsCkCountZero a fourth RepeatIndex column is added and the star
                        // widths become 0.1, 0.4, 0.2 and 0.3; without it they are 0.2, 0.6 and
                        // 0.2. Star widths share the grid width in proportion, so both layouts
                        // fill the grid completely.
                        if (IsCkCountZero)
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "Year", ThisHeader = "年度", ThisWidth = new DataGridLength(0.1, DataGridLengthUnitType.Star) });
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "CustomsCode", ThisHeader = "项目", ThisWidth = new DataGridLength(0.4, DataGridLengthUnitType.Star) });
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "SerialNumber", ThisHeader = "编码", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "RepeatIndex", ThisHeader = "重复序号", ThisWidth = new DataGridLength(0.3, DataGridLengthUnitType.Star) });
                        }
                        else
                        {
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "Year", ThisHeader = "年度", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "CustomsCode", ThisHeader = "项目", ThisWidth = new DataGridLength(0.6, DataGridLengthUnitType.Star) });
                            DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "SerialNumber", ThisHeader = "编码", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        }
                        break;
                    // The remaining tabs all use three columns with the same bindings and widths;
                    // only the header text for CustomsCode and SerialNumber differs between them.
                    case "货款运输明细项":
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "Year", ThisHeader = "年度", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "CustomsCode", ThisHeader = "核注清单(金二)号码", ThisWidth = new DataGridLength(0.6, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "SerialNumber", ThisHeader = "序列号", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        break;
                    case "国际运输明细项":
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "Year", ThisHeader = "年度", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "CustomsCode", ThisHeader = "项目", ThisWidth = new DataGridLength(0.6, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "SerialNumber", ThisHeader = "序列号", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        break;
                    case "零税出口明细项":
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "Year", ThisHeader = "年度", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "CustomsCode", ThisHeader = "核注清单(金二)号码", ThisWidth = new DataGridLength(0.6, DataGridLengthUnitType.Star) });
                        DeclarationColumns.Add(new DataGridColumnInfoProperty() { ThisBinding = "SerialNumber", ThisHeader = "序列号", ThisWidth = new DataGridLength(0.2, DataGridLengthUnitType.Star) });
                        break;
                }

                // Run inside the try so a failure while building the grid columns is logged like a
                // header failure.
                SetGridColumnBinding();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the grid may be left with part of the
                // new columns.
                CommonFunctions.WriteExceptionLog(ex, "申报表-SetyItemInfoHeader");
            }
        }

        /// <summary>
        /// 绑定列的名称
        /// </summary>
        private void SetGridColumnBinding()
        {
            // Removing from the last index down keeps the remaining indexes valid while the
            // collection shrinks.
            for (int i = GridColumnsCollection.Count - 1; i >= 0; i--)
            {
                GridColumnsCollection.RemoveAt(i);
            }
            foreach (var item in DeclarationColumns)
            {
                // Each column is read-only text bound by path to the property named in
                // ThisBinding, so "SerialNumber" shows the SerialNumber value of each row.
                DataGridTextColumn column = new DataGridTextColumn();
                column.Header = item.ThisHeader;
                column.Binding = new Binding(item.ThisBinding);
                column.IsReadOnly = true;
                column.Width = item.ThisWidth;
                DataGridColumn column1 = column;
                // Only columns whose header contains "Quarter" or "季度" get the yyyy-MM-dd format
                // on their clipboard binding, which changes how copied cells are written.
                if (column1.Header.ToString().Contains("Quarter") || column1.Header.ToString().Contains("季度"))
                {
                    column1.ClipboardContentBinding.StringFormat = "yyyy-MM-dd";
                }
                GridColumnsCollection.Add(column1);
            }
        }

        /// <summary>
        /// 导出后在右下角提示导出结果
        /// </summary>
        /// <param name="b"></param>
        private void BackShowGoodsModel(Window b)
        {
            // Runs on the export task. The out argument overwrites dataExportPath with the file
            // path returned by ExcelHelper, or with an error text on failure, so the message below
            // shows that value.
            bool flag = this.DataExport(out dataExportPath);
            // The progress bar is hidden and the guard flag cleared on every outcome, so another
            // export can start afterwards.
            ProgressBarVisibility = Visibility.Collapsed;
            this.firstDataExport = false;
            // When DataExport leaves a null path, no message appears and the window stays open.
            if (dataExportPath != null)
            {
                // The message window is created inside an action run through the application
                // dispatcher, because WPF windows must be created on the UI thread; Invoke blocks
                // this task until the action finishes.
                Action ThisAction = new Action(delegate
                {
                    WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel lowerRightMsgViewModel = winLowerRightMsg.DataContext as LowerRightMsgViewModel;
                    lowerRightMsgViewModel.Title = "导出申报表";
                    if (flag)
                    {
                        lowerRightMsgViewModel.Text = "导出成功";
                    }
                    else
                    {
                        // On failure the message is marked with the failed state and its click is
                        // disabled.
                        lowerRightMsgViewModel.Text = "导出失败";
                        lowerRightMsgViewModel.ShowState = ShowState.导出失败;
                        lowerRightMsgViewModel.IsEnableClick = false;
                    }
                    lowerRightMsgViewModel.ExplainText = dataExportPath;
                    // The command reads the dataExportPath field when clicked, not when created,
                    // so a later export changes which file it opens.
                    lowerRightMsgViewModel.ExplainCommand = new RelayCommand(() =>
                    {
                        ExcelHelper.OpenExcelFiles(dataExportPath);
                    });
                    winLowerRightMsg.Show();
                    // Unless cancelExport is set, the details window is closed by giving it a
                    // false dialog result after the message is shown.
                    if (cancelExport == false)
                    {
                        b.DialogResult = false;
                    }
                });
                Application.Current.Dispatcher.Invoke(ThisAction, new object[0]);
            }
        }

        #region 获取文件名

        /// <summary>
        /// 获取导出的路径，按日期建立文件夹
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                // Starts from the export folder configured through CommonXmlManager.
                string path = (string)(new CommonXmlManager()).GetExportPath();
                string dbbPath, fileName;
                DirectoryInfo dir;
                // An empty setting returns an empty string, which makes DataExportCommand do
                // nothing.
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }
                // A configured folder X becomes X plus a backslash and today's yyyy-MM-dd text; a
                // folder already ending in a backslash gets only the date appended, and one
                // already ending in today's folder name is used as is without an existence check.
                fileName = @"\" + DateTime.Now.ToString("yyyy-MM-dd");
                if (path.EndsWith(fileName))
                {
                    dataExportPath = path;
                    return path;
                }
                else if (path.EndsWith(@"\"))
                {
                    dbbPath = path + DateTime.Now.ToString("yyyy-MM-dd");
                }
                else
                {
                    dbbPath = path + fileName;
                }

                // The dated folder is created when missing; DirectoryInfo.Create also creates any
                // missing parent folders.
                if (!Directory.Exists(dbbPath))
                {
                    dir = new DirectoryInfo(dbbPath);
                    dir.Create();
                }
                // Stored in the field so an ExcelHelper created afterwards receives this folder.
                dataExportPath = dbbPath;
                return dbbPath;
            }
            catch (Exception ex)
            {
                // On any exception the method returns null, which string.IsNullOrEmpty treats like
                // empty, so no export starts.
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <returns></returns>
        public bool DataExport(out string exportPath)
        {
            try
            {
                // SetTableToDataSet returns null when building the tables throws.
                DataSet ds = SetTableToDataSet();
                try
                {
                    // When cancelExport is set nothing is written and an empty path is returned;
                    // the finally block still disposes the DataSet.
                    if (cancelExport)
                    {
                        exportPath = "";
                        return false;
                    }
                    if (IsCkCountZero == false)
                    {
                        // The string returned by DataOutput becomes exportPath, which
                        // BackShowGoodsModel then shows and opens.
                        exportPath = ExcelHelper.DataOutput(ds, "申报表", true);
                    }
                    else
                    {
                        exportPath = ExcelHelper.DataOutput(ds, "申报表", true);
                    }
                }
                finally
                {
                    // Disposal runs on the early return and when DataOutput throws, as well as
                    // after a normal write.
                    if (ds != null)
                    {
                        ds.Dispose();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "申报表-DataExport");
                // After logging, an exception whose message contains "您尝试打开的文件" maps to
                // ExportOutOfMemoryTest and every other one to ErrTipsText. On failure exportPath
                // therefore holds message text rather than a file path.
                if (ex.Message.Contains("您尝试打开的文件"))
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
        private DataSet SetTableToDataSet()
        {
            try
            {
                DataSet dataSet = new DataSet();

                // The branches mirror SetVisibility. Outside quarterly mode the "申报表" table is
                // always added, even for an empty list, and ToDesignateTable then leaves its
                // TableName unset.
                if (GlobalSystemParam.CurrentSBVersionType != CommonEnum.DeclareSystemType.QuarterDeclare)
                {
                    dataSet.Tables.Add(ToDesignateTable(_ckmxCollections, GetTableHearDescription("申报表"), "申报表"));
                }
                else if (ballSource == InfoBallSource.智能申报)
                {
                    // In quarterly mode only non-empty lists get a table, so a zero-tax case with
                    // all three lists empty yields a DataSet with no tables.
                    if (_ckmxCollections.Count > 0)
                    {
                        dataSet.Tables.Add(ToDesignateTable(_ckmxCollections, GetTableHearDescription("申报表"), "申报表"));
                    }
                }
                else if (ballSource == InfoBallSource.零税申报)
                {
                    // Tables are added in the order payment, international, zero-tax, which
                    // differs from the tab order that SetVisibility checks.
                    if (_hkysCollections.Count > 0)
                    {
                        dataSet.Tables.Add(ToDesignateTable(_hkysCollections, GetTableHearDescription("货款运输明细项"), "货款运输明细项"));
                    }
                    if (_gjysCollections.Count > 0)
                    {
                        dataSet.Tables.Add(ToDesignateTable(_gjysCollections, GetTableHearDescription("国际运输明细项"), "国际运输明细项"));
                    }
                    if (_lsckmxCollections.Count > 0)
                    {
                        dataSet.Tables.Add(ToDesignateTable(_lsckmxCollections, GetTableHearDescription("零税出口明细项"), "零税出口明细项"));
                    }
                }

                return dataSet;
            }
            catch (Exception ex)
            {
                // Any exception while building the tables makes the method return null instead of
                // a DataSet.
                return null;
            }
        }
        /// <summary>
        /// 设置各明细项的表头
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private DataTable GetTableHearDescription(string item)
        {
            try
            {
                // A new table is built per call. Column names must equal
                // SerialNumberToRepeatEntity property names, because ToDesignateTable fills only
                // same-named columns, while Caption holds the header text.
                DataTable dataTable = new DataTable();
                switch (item)
                {
                    case "申报表":
                        // This follows the same IsCkCountZero rule as SetItemInfoHeader, so the
                        // exported columns match the grid; keep the two in step when changing
                        // either.
                        if (IsCkCountZero)
                        {
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "Year", Caption = "年度" });
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "CustomsCode", Caption = "项目" });
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "SerialNumber", Caption = "编码" });
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "RepeatIndex", Caption = "重复序号" });
                        }
                        else
                        {
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "Year", Caption = "年度" });
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "CustomsCode", Caption = "项目" });
                            dataTable.Columns.Add(new DataColumn() { ColumnName = "SerialNumber", Caption = "编码" });
                        }
                        break;
                    case "货款运输明细项":
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "Year", Caption = "年度" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "CustomsCode", Caption = "核注清单(金二)号码" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "SerialNumber", Caption = "序列号" });
                        break;
                    case "国际运输明细项":
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "Year", Caption = "年度" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "CustomsCode", Caption = "项目" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "SerialNumber", Caption = "序列号" });
                        break;
                    case "零税出口明细项":
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "Year", Caption = "年度" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "CustomsCode", Caption = "核注清单(金二)号码" });
                        dataTable.Columns.Add(new DataColumn() { ColumnName = "SerialNumber", Caption = "序列号" });
                        break;
                }

                // An unrecognized item returns a table with no columns, and any rows later added
                // to it carry no values.
                return dataTable;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 设置具体项目
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">导出的具体项目</param>
        /// <param name="designateTable">表结构</param>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable, string tabName)
        {
            // An empty list returns the given table unchanged, with no rows and no TableName set.
            if (list.Count > 0)
            {
                // The property list comes from the first element's runtime type and is reused for
                // every row.
                PropertyInfo[] propertyInfos = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow row = designateTable.NewRow();
                    foreach (PropertyInfo info in propertyInfos)
                    {
                        // Only properties with a same-named column are copied; for example, a
                        // property named RepeatIndex is skipped when the table has just the three
                        // Year, CustomsCode and SerialNumber columns.
                        if (designateTable.Columns.Contains(info.Name))
                        {
                            // The test is on the exact type name, so only plain DateTime
                            // properties are written as yyyy-MM-dd text; a nullable DateTime
                            // reports the name "Nullable`1" and takes the other branch.
                            if (info.PropertyType.Name == "DateTime")
                            {
                                DateTime dtd = Convert.ToDateTime(info.GetValue(list[i], null));
                                row[info.Name] = dtd.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                object obj = info.GetValue(list[i], null);
                                // Every other matched value is stored as returned by GetValue.
                                row[info.Name] = obj;
                            }
                        }
                    }
                    designateTable.Rows.Add(row);
                }
                // The table name is set only after rows exist, and that name is what identifies
                // each table inside the DataSet.
                designateTable.TableName = tabName;
            }
            return designateTable;
        }

        #endregion

        /// <summary>
        /// 切换详情显示的
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand
        {
            get
            {
                // A new command is created on every read. The radio button's Tag must carry one of
                // the four tab texts that GetTableHeader switches on.
                return new RelayCommand<RadioButton>((b) =>
                {
                    GetTableHeader(b.Tag.ToString());
                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // A null window is ignored. Setting DialogResult closes the window, and the
                // exception WPF throws when the window was not opened as a dialog is logged
                // instead.
                return new RelayCommand<Window>((b) =>
                {
                    try
                    {
                        if (b != null)
                        {
                            b.DialogResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "详细页面的ViewModel-Canle");
                    }
                });
            }
        }
        /// <summary>
        /// 导出申报表
        /// </summary>
        public RelayCommand<Window> DataExportCommand
        {
            get
            {
                return new RelayCommand<Window>((b) =>
                {
                    try
                    {
                        // While an export is running, further clicks are ignored.
                        if (firstDataExport == false)
                        {
                            // Nothing happens when no export folder is configured or the folder
                            // lookup fails.
                            if (string.IsNullOrEmpty(GetDataExportPath()) == false)
                            {
                                // The flag is set before the task starts and is cleared only by
                                // BackShowGoodsModel or by the catch below.
                                firstDataExport = true;
                                ProgressBarVisibility = Visibility.Visible;
                                // The export runs on a thread-pool task so the window stays
                                // responsive; only the result message goes back to the UI thread.
                                Task.Factory.StartNew(new Action(delegate
                                {
                                    BackShowGoodsModel(b);
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while starting the export clears the flag so the button works
                        // again.
                        firstDataExport = false;
                    }
                });
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// WinviewDetailsViewModel默认构造函数
        /// </summary>
        public WinviewDetailsViewModel()
        {
            // Every list, including the column list, starts empty so that SetVisibility,
            // GetTableHeader and the export see a count of zero rather than null, and all tabs and
            // the progress bar start collapsed.
            ckmxvisible = Visibility.Collapsed;
            gridColumnsCollection = new ObservableCollection<DataGridColumn>();
            // Stays empty until GetDataExportPath stores the dated folder.
            this.dataExportPath = string.Empty;
            _hkysCollections = new List<SerialNumberToRepeatEntity>();
            _lsckmxCollections = new List<SerialNumberToRepeatEntity>();
            // Set through the field, so this starting tab text raises no property change.
            this.commandCheck = "申报表";
            _gjysCollections = new List<SerialNumberToRepeatEntity>();
            lsckmxvisible = Visibility.Collapsed;
            declarationColumns = new List<DataGridColumnInfoProperty>();
            _ckmxCollections = new List<SerialNumberToRepeatEntity>();
            hkysVisible = Visibility.Collapsed;
            progressBarVisibility = Visibility.Collapsed;
            gjysvisible = Visibility.Collapsed;
        }

        #endregion
    }
}
