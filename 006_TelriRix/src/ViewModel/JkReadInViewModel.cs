/*
 * Imports customs-declaration header rows from an Excel workbook the user picks. OpenFileCommand
 * sets FilePath, and DataImportCommand starts a BackgroundWorker. Its DoWork loads the column
 * mapping, reads the workbook and hands the first table to OrganiseData. OrganiseData checks
 * columns and cells, then calls SaveInsertData to confirm that each booking number and warehouse
 * code pair already exists in pub_customsdeclare_head. Only when every check passes does DoWork
 * build a delete and insert pair per row and pass them in one list to UserDefineExecute. Errors
 * from every stage collect in the shared _ErorMsg builder, which
 * backgroundWorker_RunWorkerCompleted reads to show either the error text or a row count.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using DataAccess_CustomsDeclaration;
using ElraDor.Helper;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using WelveLio;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关申报主界面VM类JkReadInViewModel
    /// </summary>
    public class JkReadInViewModel : ObservableObject
    {
        #region 变量...
        /// <summary>
        /// 蒙版窗口显示
        /// </summary>
        private Visibility _IsCoverVisible = Visibility.Hidden;

        /// <summary>
        /// 数据提示信息窗口显示
        /// </summary>
        private Visibility _MessageShowVis = Visibility.Collapsed;

        /// <summary>
        /// 查看检验错误
        /// </summary>
        private string _ErrowText;

        /// <summary>
        /// 文件路径
        /// </summary>
        private string _FilePath;

        /// <summary>
        /// 进度条显示
        /// </summary>
        private Visibility _ProgressBarVisibility = Visibility.Collapsed;

        /// <summary>
        /// 查看错误数据按钮显示
        /// </summary>
        private Visibility _LbViewVisibility;

        /// <summary>
        /// 导入错误信息显示
        /// </summary>
        private Visibility _ImportErrowVisibility = Visibility.Collapsed;

        /// <summary>
        /// 导入结果窗口
        /// </summary>
        private bool _FlyImportResultIsOpen = false;

        /// <summary>
        /// 导入结果窗口
        /// </summary>
        private bool _FlyImportErrowIsOpen = false;

        /// <summary>
        /// 数据导入
        /// </summary>
        private bool _IsConver = false;

        /// <summary>
        /// 数据导入提示信息
        /// </summary>
        private string _ImportDataRowsMsg;

        /// <summary>
        /// 数据导入提示信息
        /// </summary>
        private StringBuilder _ErorMsg;

        /// <summary>
        /// Excel中列名和字段的集合
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _ExcelColumnToFiled;

        /// <summary>
        /// 已存在数据行数
        /// </summary>
        private int _ExistCount = 0;

        /// <summary>
        /// 文件总行数
        /// </summary>
        private int _RowsCount = 0;

        /// <summary>
        /// 线程
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// 结束线程
        /// </summary>
        public bool DoWorkStop = false;

        /// <summary>
        /// 提示
        /// </summary>
        private string _RemindMsg;

        /// <summary>
        /// 报关申报查询
        /// </summary>
        private CustomerDeclarationQuery _customerDeclarationQuery;

        /// <summary>
        /// 选择新数据行
        /// </summary>
        private string _chooseNewData;
        #endregion

        #region 属性...
        /// <summary>
        /// 蒙版窗口显示
        /// </summary>
        public Visibility IsCoverVisible
        {
            get
            {
                return _IsCoverVisible;
            }

            set
            {
                _IsCoverVisible = value;
                // Every setter in this class stores the value and raises the change notification
                // even when the value is unchanged, so bound views refresh on each assignment.
                RaisePropertyChanged(() => IsCoverVisible);
            }
        }

        /// <summary>
        /// 数据提示信息窗口显示
        /// </summary>
        public Visibility MessageShowVis
        {
            get { return _MessageShowVis; }
            set { _MessageShowVis = value; RaisePropertyChanged(() => MessageShowVis); }
        }

        /// <summary>
        /// 查看检验错误
        /// </summary>
        public string ErrowText
        {
            get { return _ErrowText; }
            set { _ErrowText = value; RaisePropertyChanged(() => ErrowText); }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }

            set
            {
                _FilePath = value;
                // FilePath is read by backgroundWorker_DoWork on the worker thread and checked by
                // DataImportCommand, where an empty or blank value stops the import before the
                // worker starts.
                RaisePropertyChanged(() => FilePath);
            }
        }

        /// <summary>
        /// 进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged(() => ProgressBarVisibility);
            }
        }

        /// <summary>
        /// 查看错误数据按钮显示
        /// </summary>
        public Visibility LbViewVisibility
        {
            get
            {
                return _LbViewVisibility;
            }

            set
            {
                _LbViewVisibility = value;
                // The field has no initializer, so this starts as Visibility.Visible, the enum's
                // default value.
                RaisePropertyChanged(() => LbViewVisibility);
            }
        }

        /// <summary>
        /// 导入错误信息显示
        /// </summary>
        public Visibility ImportErrowVisibility
        {
            get { return _ImportErrowVisibility; }
            set { _ImportErrowVisibility = value; RaisePropertyChanged(() => ImportErrowVisibility); }
        }

        /// <summary>
        /// 导入结果窗口
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get { return _FlyImportResultIsOpen; }
            set { _FlyImportResultIsOpen = value; RaisePropertyChanged(() => FlyImportResultIsOpen); }
        }

        /// <summary>
        /// 导入结果窗口
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get { return _FlyImportErrowIsOpen; }
            set { _FlyImportErrowIsOpen = value; RaisePropertyChanged(() => FlyImportErrowIsOpen); }
        }

        /// <summary>
        /// 数据导入
        /// </summary>
        public bool IsConver
        {
            get { return _IsConver; }
            set { _IsConver = value; RaisePropertyChanged(() => IsConver); }
        }

        /// <summary>
        /// 数据导入提示信息
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return _ImportDataRowsMsg; }
            set { _ImportDataRowsMsg = value; RaisePropertyChanged(() => ImportDataRowsMsg); }
        }

        /// <summary>
        /// 提示
        /// </summary>
        public string RemindMsg
        {
            get { return _RemindMsg; }
            set { _RemindMsg = value; RaisePropertyChanged(() => RemindMsg); }
        }
        #endregion

        /// <summary>
        /// Repeats the field initial values and creates the error builder that every import run
        /// reuses and clears. _chooseNewData is the key under which OrganiseData stores each row's
        /// generated GUID.
        /// </summary>
        public JkReadInViewModel()
        {
            _IsCoverVisible = Visibility.Hidden;
            _MessageShowVis = Visibility.Collapsed;
            _ErorMsg = new StringBuilder();
            _ProgressBarVisibility = Visibility.Collapsed;
            _ImportErrowVisibility = Visibility.Collapsed;
            _chooseNewData = "";
            _customerDeclarationQuery = new CustomerDeclarationQuery();
            _RemindMsg = "订仓号、仓库代码不存在，请创建新订仓号或选择仓库代码及订仓号。";
        }

        /// <summary>
        /// 开始读取并上传数据
        /// </summary>
        private void BeginReadAndUpData()
        {
            // The worker is created and its handlers attached only on the first import. Later
            // imports reuse it, so the handlers are never subscribed twice and each run raises
            // DoWork and RunWorkerCompleted once.
            if (_backgroundWorker == null)
            {
                _backgroundWorker = new BackgroundWorker();
                _backgroundWorker.WorkerReportsProgress = true;
                _backgroundWorker.WorkerSupportsCancellation = true;
                _backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            }
            // Earlier results are cleared before starting, because DoWork only appends to _ErorMsg
            // and the completion handler treats any text in it as failure.
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;
            _ErorMsg.Clear();
            // RunWorkerAsync throws if the worker is still busy, so DataImportCommand returns
            // early in that case before calling here.
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 导入数据执行完成事件
        /// </summary>
        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWorkStop is set by CancelCommand. The run's results are not shown, and the flag is
            // cleared so the next import reports normally.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            ProgressBarVisibility = Visibility.Hidden;
            // Any text collected by DoWork, OrganiseData or SaveInsertData means the import
            // failed. That text is shown and no row count is reported.
            if (_ErorMsg.Length > 0)
            {
                ErrowText = _ErorMsg.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            if (_ExistCount > 0)
            {
                // With 10 rows of which 3 are counted in _ExistCount, this reads 新增 7 行，更新 3 行.
                // With _ExistCount at zero, all 10 are reported as imported.
                ImportDataRowsMsg = string.Format("新增 {0} 行，更新 {1} 行", _RowsCount - _ExistCount, _ExistCount);
            }
            else
            {
                ImportDataRowsMsg = string.Format("成功导入数据 {0} 行", _RowsCount);
            }
            FlyImportResultIsOpen = true;
        }

        /// <summary>
        /// 数据导入方法（模板导入或订单导入直接入库）
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DataSet ds;
            try
            {
                // The column mapping is loaded afresh on each run before the workbook is read. An
                // exception from either step is recorded by its message only and ends the run
                // before any database work.
                LoadEntitiesDictionary();
                ExcelHelper excelHelper = new ExcelHelper(FilePath);
                ds = excelHelper.ExcelImport("");
            }
            catch (Exception err)
            {
                _ErorMsg.Append(err.Message);
                return;
            }
            //开始保存数据
            try
            {
                Dictionary<string, Dictionary<string, string>> existData = new Dictionary<string, Dictionary<string, string>>();
                // OrganiseData fills existData with one dictionary per row, keyed by a new GUID.
                // It returns false when validation or the existence check wrote errors, and in
                // that case nothing is written.
                if (OrganiseData(ds.Tables[0], existData))
                {
                    _ExistCount = 0;
                    // _RowsCount becomes the number of rows to write, which the completion message
                    // reports.
                    _RowsCount = existData.Count;
                    List<string> insertSql = new List<string>();
                    foreach (Dictionary<string, string> item in existData.Values)
                    {
                        // Two statements are built per row, keyed by order number, booking number
                        // and warehouse code: the head already stored under them is deleted, then the
                        // row is inserted. Single quotes are doubled so a value containing ' stays
                        // inside its SQL literal; the insert takes the values as parameters.
                        insertSql.Add(string.Format("DELETE FROM pub_customsdeclare_head WHERE 订单编号='{0}' AND 订仓号='{1}' AND 仓库代码='{2}'", item["订单编号"].Replace("'", "''"), item["订仓号"].Replace("'", "''"), item["仓库代码"].Replace("'", "''")));
                        insertSql.Add(EvmeBex.DataOperationFunctions.WithValues("INSERT INTO pub_customsdeclare_head (订单编号, 订仓号, 仓库代码) VALUES (?, ?, ?)", item["订单编号"], item["订仓号"], item["仓库代码"]));
                    }
                    // Cancellation is checked once, after all statements are built and before any
                    // are executed. A cancel after this point does not stop UserDefineExecute.
                    if (!_backgroundWorker.CancellationPending)
                    {
                        // A false result only adds a message pointing to the log. An exception
                        // falls to the catch below, which logs the details and keeps only a short
                        // message for the user.
                        bool result = new CustomsDeclarationDataAccess().UserDefineExecute(insertSql);
                        if (!result)
                        {
                            _ErorMsg.Append(string.Format("创建新订仓号和仓库代码时异常,异常内容请查询日志文件！"));
                        }
                    }
                }
            }
            catch (Exception err)
            {
                _ErorMsg.Append(string.Format("数据保存时异常"));
                CommonFunctions.WriteExceptionLog(err, "数据保存时出错 | ");
            }
        }

        /// <summary>
        /// 整理要入库的数据
        /// </summary>
        /// <param name="dataTable">excel数据</param>
        /// <param name="existData">已经存在的数据</param>
        /// <returns>操作失败返回假</returns>
        private bool OrganiseData(DataTable dataTable, Dictionary<string, Dictionary<string, string>> existData)
        {
            // Works in three stages: the key columns are checked and renamed, every cell is
            // validated into per-row dictionaries, and SaveInsertData checks the database. Each
            // stage ends the method with false when _ErorMsg holds text after it.
            BatchModifying batchModifying = new BatchModifying();
            string errorMsg = null;
            // Values in the columns listed here are trimmed and upper-cased, so " ab12 " is stored
            // as "AB12".
            string[] colHasSign = new string[] { "订单编号" };//带'+'号的列名
            CommonFunctions.RemoveEmpty(dataTable);//移除空行
            // Empty rows are removed before this count, so a sheet holding only a header or only
            // blank rows fails with 没有要导入的数据.
            if (dataTable.Rows.Count == 0)
            {
                _ErorMsg.AppendLine("没有要导入的数据");
                return false;
            }
            //查看是否全部是合法列名
            foreach (var colValue in _ExcelColumnToFiled.Values)
            {
                // Only mapping entries whose 字段类型 is order number, booking number or warehouse
                // code must be present. Each missing one is listed by its 列名 under a single
                // heading line. Each present one is renamed to its 字段类型, so later code and the SQL
                // in DoWork can read row values by those names.
                if (colValue["字段类型"].Equals("订单编号") || (colValue["字段类型"].Equals("订仓号")) || colValue["字段类型"].Equals("仓库代码"))
                {
                    if (!dataTable.Columns.Contains(colValue["列名"]))//easyui列名
                    {
                        if (_ErorMsg.Length == 0)
                        {
                            _ErorMsg.AppendLine("要导入的数据缺少必填列：");
                        }
                        _ErorMsg.AppendLine(colValue["列名"]);//导入的列名
                    }
                    else if (dataTable.Columns.Contains(colValue["列名"]))//导入的列名
                    {
                        dataTable.Columns[colValue["列名"]].ColumnName = colValue["字段类型"];//取easyui列名
                    }
                }
            }
            if (_ErorMsg.Length > 0)
            {
                return false;
            }
            //开始检验数据是否合法
            int rowIndex = 2;
            // Error messages number the first data row as 2 and count upward. Because empty rows
            // were removed earlier, the numbers count only the rows that remain.
            foreach (DataRow row in dataTable.Rows)
            {
                Dictionary<string, string> rowValues = new Dictionary<string, string>();
                foreach (DataColumn col in dataTable.Columns)
                {
                    // Only columns whose current name is a key of the mapping are checked and
                    // copied. Other columns in the sheet are ignored.
                    if (_ExcelColumnToFiled.ContainsKey(col.ColumnName))
                    {
                        string mustInput = _ExcelColumnToFiled[col.ColumnName]["是否必填"];
                        // A column whose 是否必填 text contains 否 skips CheckInputData. For the
                        // others, a failed check records the message CheckInputData returned,
                        // prefixed by the row number and the column's 列名.
                        if (!mustInput.Contains("否") && !batchModifying.CheckInputData(_ExcelColumnToFiled, col.ColumnName, row[col.ColumnName].ToString(), out errorMsg, true, ""))//检验数据
                        {
                            _ErorMsg.AppendLine(string.Format("{0} 行[ {1} ]列：{2}", rowIndex, _ExcelColumnToFiled[col.ColumnName]["列名"], errorMsg));
                        }
                        else if (string.IsNullOrWhiteSpace(row[col.ColumnName].ToString()))
                        {
                            // A blank value that reaches this branch is reported and left out of
                            // rowValues.
                            _ErorMsg.AppendLine(string.Format("{0} 行[ {1} ]列必填", rowIndex, _ExcelColumnToFiled[col.ColumnName]["列名"]));
                        }
                        else if (colHasSign.Contains(col.ColumnName))
                        {
                            rowValues.Add(col.ColumnName, row[col.ColumnName].ToString().Trim().ToUpper());//添加订单编号，防止协同办公系统传输大小写在临时表匹配时缺少数据
                        }
                        else
                        {
                            rowValues.Add(col.ColumnName, row[col.ColumnName].ToString().Trim());
                        }
                    }
                }
                // Each row gets a fresh GUID, stored in the row and used as its key in existData.
                // Two identical Excel rows therefore still give two entries, and Add never meets a
                // duplicate key.
                rowValues.Add(_chooseNewData, Guid.NewGuid().ToString("D"));
                existData.Add(rowValues[_chooseNewData].ToString(), rowValues);
                rowIndex++;
            }

            // Rows are added even when they produced errors, so the whole sheet is scanned and all
            // cell errors are reported together before returning false.
            if (_ErorMsg.Length > 0)
            {
                return false;
            }
            // Receives the same builder, so database-check messages are shown in the same error
            // text as the cell errors.
            return SaveInsertData(_ErorMsg, existData);
        }

        /// <summary>
        /// 查找表、订仓号和仓库代码是否存在,存储用户选择导入信息
        /// </summary>
        /// <param name="err">异常信息</param>
        /// <param name="existData">存在的数据</param>
        /// <returns></returns>
        private bool SaveInsertData(StringBuilder err, Dictionary<string, Dictionary<string, string>> existData)
        {
            try
            {
                // Numbering restarts at 2, matching the cell-error messages, and counts entries in
                // the order existData yields them.
                int rowIndex = 2;
                // Booking numbers are collected once each; rows with A, A and B give A and B. A
                // single QueryWhereIn call then fetches the stored heads for them.
                List<string> dingDanNo = existData.Values.GroupBy(e => e["订仓号"]).Select(e => e.Key).ToList();
                DataTable existTable = new CustomsDeclarationDataAccess().QueryWhereIn("pub_customsdeclare_head", "订仓号", dingDanNo);
                foreach (var newData in existData.Values)
                {
                    // Warehouse codes are left-padded to two characters, for example "5" becomes
                    // "05" while "123" is unchanged. The padded value is written back into the
                    // row, so the later DELETE and INSERT statements use it as well.
                    newData["仓库代码"] = newData["仓库代码"].PadLeft(2, '0');
                    // The pair is matched among the fetched rows with DataTable.Select, with
                    // quotes doubled so a value containing ' stays inside the filter literal. A
                    // row passes only when some stored head has both the same booking number and
                    // the padded warehouse code.
                    if (existTable.Select(string.Format("订仓号='{0}' and 仓库代码='{1}'", newData["订仓号"].Replace("'", "''"), newData["仓库代码"].Replace("'", "''"))).Length == 0)
                    {
                        err.AppendLine(string.Format("第{0}行订仓号和仓库代码不存在", rowIndex)); //存储第几行类型出错信息
                    }
                    rowIndex++;
                }
                // Every row is checked before returning, so all missing pairs are listed, and true
                // is returned only when no message was added.
                if (err.Length > 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception err2)
            {
                // A query failure is logged with its details and shown to the user as a short
                // message. Returning false keeps DoWork from building or running any statements.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(err2, "查询订仓号和仓库代码是否存在出错 | ");
                err.AppendLine(string.Format("查询订仓号和仓库代码是否存在出错"));
                return false;
            }
        }

        /// <summary>
        /// 加载数据字段
        /// </summary>
        private void LoadEntitiesDictionary()
        {
            ETRIMP_BusinessLogic.BatchModifying batchModifying = new ETRIMP_BusinessLogic.BatchModifying();
            // The result replaces _ExcelColumnToFiled. OrganiseData uses it both as a lookup by
            // column name and for each entry's 列名, 字段类型 and 是否必填 values.
            _ExcelColumnToFiled = batchModifying.LoadEntitiesDictionary("导入报关申报单", "列名");
        }

        /// <summary>
        /// 选择要打开的数据导入文件（唯一的）
        /// </summary>
        private void LoadOpenFileDialog()
        {
            ErrowText = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Excel Files (*.xls,*.xlsx)|*.xls;*.xlsx|All files (*.*)|*.*";
            openFileDialog.Multiselect = false;
            // FilePath is cleared before the dialog opens. Closing the dialog without choosing a
            // file leaves it empty, which shows the prompt below and keeps DataImportCommand from
            // starting.
            FilePath = "";
            Nullable<bool> result = openFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only true means a file was chosen.
            if (result.HasValue && (bool)result)
            {
                FilePath = openFileDialog.FileName;
                return;
            }
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                ErrowText = "请选择要导入文件！";
                ImportErrowVisibility = Visibility.Visible;
            }
        }

        #region 命令
        /// <summary>
        /// 选择导入文件命令
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                // Each read of this property builds a new command instance around the same action.
                return new RelayCommand(() =>
                {
                    LoadOpenFileDialog();
                });
            }
        }

        /// <summary>
        /// 导入数据命令
        /// </summary>
        public RelayCommand DataImportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A click while an import is running is ignored, as is a click before a file
                    // is chosen.
                    if (_backgroundWorker != null && _backgroundWorker.IsBusy)
                    {
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(FilePath))
                    {
                        return;
                    }
                    LbViewVisibility = Visibility.Hidden;
                    // The progress bar is shown before the worker starts, and the completion
                    // handler hides it again after a normal run.
                    ProgressBarVisibility = Visibility.Visible;
                    BeginReadAndUpData();//导入数据
                });
            }
        }

        /// <summary>
        /// 人工校验的错误显示命令
        /// </summary>
        public RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Opens the flyout that shows the validation errors in detail.
                    FlyImportErrowIsOpen = true;//查看详细错误
                });
            }
        }

        /// <summary>
        /// 详细错误窗体关闭命令
        /// </summary>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    FlyImportErrowIsOpen = false;
                });
            }
        }

        /// <summary>
        /// 选择新数据窗口返回命令
        /// </summary>
        public ICommand ResultCommandClose
        {
            // Sets DialogResult to true on the window passed as the command parameter; a null
            // parameter does nothing.
            get { return new RelayCommand<Window>((t) => { if (t != null) { t.DialogResult = true; } }); }
        }

        /// <summary>
        ///  选择新数据窗口关闭命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((t) =>
                {
                    // A running import is marked with DoWorkStop and cancelled, so the completion
                    // handler discards its results. DoWork checks for cancellation only once,
                    // before executing the statements.
                    if (_backgroundWorker != null && _backgroundWorker.IsBusy)
                    {
                        DoWorkStop = true;
                        _backgroundWorker.CancelAsync();
                    }
                    if (t != null)//如果提示导入方式选择窗体打开并且正在主显示,则随窗口关闭而关闭
                    {
                        // Setting DialogResult on a window opened with ShowDialog closes it and
                        // returns false to that caller.
                        t.DialogResult = false;
                        return;
                    }
                });
            }
        }
        #endregion

    }
}
