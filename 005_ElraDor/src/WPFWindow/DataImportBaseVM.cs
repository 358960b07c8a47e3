/*
 * Runs a file-import dialog: OpenFileCommand puts a chosen path in FilePath, and DataImportCommand
 * starts a BackgroundWorker whose work comes from a derived class overriding bgMeet_DoWork, which
 * is empty here. That work can call ReadFile and add messages to _tempErroText and counts to
 * _skipCount and _dataCount. bgMeet_RunWorkerCompleted reads this shared state afterwards. If
 * there are errors, it shows them in the flyout. If not, it shows a summary popup and closes
 * ThisWindow. CancelCommand sets DoWorkStop so the completion handler skips that step.
 */
using System;
using System.Windows;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.ViewModel;
using WelveLio;
using ETRIMP_BusinessLogic;
using Microsoft.Win32;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// Each bindable property raises its change notification by a literal name, so renaming a
    /// property means updating that string as well.
    /// </summary>
    public class DataImportBaseVM : ObservableObject
    {
        #region 属性
        /// <summary>
        /// This must be set before an import succeeds, because the completion handler sets its
        /// DialogResult on that path.
        /// </summary>
        public System.Windows.Window ThisWindow{get;set;}
        /// <summary>
        /// 导入表名称
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 实体类名称
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// 实体属性
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute { get; set; }

        /// <summary>
        /// 错误提示
        /// </summary>
        private String _errowText;
        public String ErrowText
        {
            get { return _errowText; }
            set
            {
                _errowText = value;
                base.RaisePropertyChanged("ErrowText");
            }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        private String _filePath;
        public String FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                base.RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// 错误结果显示区域
        /// </summary>
        private Visibility _importErrowVisibility;
        public Visibility ImportErrowVisibility
        {
            get { return _importErrowVisibility; }
            set
            {
                _importErrowVisibility = value;
                base.RaisePropertyChanged("ImportErrowVisibility");
            }
        }

        /// <summary>
        /// 飞出窗口错误说明
        /// </summary>
        private bool _flyImportErrowIsOpen;
        public bool FlyImportErrowIsOpen
        {
            get { return _flyImportErrowIsOpen; }
            set
            {
                _flyImportErrowIsOpen = value;
                base.RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }

        /// <summary>
        /// 进度条显示
        /// </summary>
        private Visibility _progressBarVisibility;

        /// <summary>
        /// 进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                base.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 转换按钮显示
        /// </summary>
        private bool _isConver;
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                _isConver = value;
                base.RaisePropertyChanged("IsConver");
            }
        }
        #endregion
        #region 可以为空字段
        /// <summary>
        /// This array starts empty rather than null, so a loop over it sees no fields; the other
        /// arrays in these regions stay null until a derived class assigns them.
        /// </summary>
        protected string[] ListCanEmptyFileds = new string[0];
        protected string[] NumerAndLetterFields;
        protected string[] _toUperFields;
        #endregion
        #region 属性
        private string _resultText;
        /// <summary>
        /// The completion handler reads these counts to build the result text. importData does not
        /// reset them, so the derived work must set them on each run.
        /// </summary>
        protected int _skipCount = 0, _dataCount = 0;
        protected string _keyFiled;
        protected string[] _onlyFileds;
        protected string _autoSetValueFiled;
        protected string[] _numerAndLetterFields;
        #endregion
        #region 文件路径

        /// <summary>
        /// 打开文件(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand OpenFileCommand
        {
            get
            {
                // A new command object is built on every read of the property, so the view gets a
                // fresh instance each time it binds.
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    ErrowText = string.Empty;
                    OpenFileDialog fileDialog = new OpenFileDialog();
                    fileDialog.Filter = "";
                    fileDialog.Multiselect = false;
                    // Clearing the path before the dialog opens means a cancelled dialog leaves
                    // FilePath empty, and DataImportCommand treats that as nothing to import.
                    this.FilePath = String.Empty;

                    // ShowDialog returns a nullable bool; only an explicit true counts as a chosen
                    // file, while false and null both take the else branch.
                    Nullable<bool> result = fileDialog.ShowDialog();
                    if (result == true)
                    {
                        this.FilePath = fileDialog.FileName;                        
                        return;
                    } else
                    {
                        if(!string.IsNullOrWhiteSpace(this.FilePath))
                        {
                            this.ErrowText = "";
                            this.ImportErrowVisibility = System.Windows.Visibility.Visible;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 读取Excel
        /// </summary>
        protected DataSet ReadFile()
        {
            ExcelHelper excelHelper = new ExcelHelper(this.FilePath);
            DataSet Dataexcel = null;
            try
            {
                // Any exception from the import is appended to the shared error buffer and null is
                // returned, so callers must check for null. The message reaches the user when the
                // completion handler finds the buffer non-empty.
                Dataexcel = excelHelper.ExcelImport("");
            }
            catch (Exception ex)
            {
                _tempErroText.Append(ex.Message);
                return null;
            }
            return Dataexcel;
        }
        #endregion
        #region 导入数据
        /// <summary>
        /// 错误信息
        /// </summary>
        protected System.Text.StringBuilder _tempErroText = new System.Text.StringBuilder();

        /// <summary>
        /// 后台线程
        /// </summary>
        protected BackgroundWorker backGroundWorker;

        /// <summary>
        /// 批量修改
        /// </summary>
        protected ETRIMP_BusinessLogic.BatchModifying batch = new ETRIMP_BusinessLogic.BatchModifying();

        /// <summary>
        /// 导入数据(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand DataImportCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    //检查线程是否闲置
                    if (backGroundWorker == null || backGroundWorker.IsBusy != true)
                    {
                        if (!string.IsNullOrWhiteSpace(FilePath))
                        {
                            ProgressBarVisibility = System.Windows.Visibility.Visible;
                            importData();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// CancelCommand sets this flag, and the completion handler resets it, so only the run that
        /// was cancelled skips result handling.
        /// </summary>
        public bool DoWorkStop = false;
        /// <summary>
        /// 执行工作
        /// </summary>
        protected virtual void bgMeet_DoWork(object sender, DoWorkEventArgs e) { }

        /// <summary>
        /// 执行完成后返回
        /// </summary>
        protected void bgMeet_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a cancel the completion event still fires. Returning early here skips the
            // popup and the DialogResult assignment for a window that CancelCommand already
            // closed.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }

            //关闭进度条
            ProgressBarVisibility = System.Windows.Visibility.Hidden;

            //判断是否有错误信息,有则提示，无，则显示导入结果
            if (_tempErroText.Length > 0)
            {
                ErrowText = _tempErroText.ToString();
                ImportErrowVisibility = System.Windows.Visibility.Visible;
                FlyImportErrowIsOpen = true;
            }
            else
            {
                // Example: with _dataCount 10 and _skipCount 3, the text is "7, 3"; with nothing
                // skipped it is just "10".
                if(_skipCount>0)
                {
                    _resultText = string.Format("{0}, {1}", _dataCount - _skipCount, _skipCount);
                }
                else
                {
                    _resultText = String.Format("{0}", _dataCount);
                }

                //工作完成，提示成功
                ElraDor.WPFWindow.WinLowerRightMsg win =new ElraDor.WPFWindow.WinLowerRightMsg(true);
                // The cast assumes the popup's DataContext is a LowerRightMsgViewModel and throws
                // if it is not.
                LowerRightMsgViewModel msgModel = (LowerRightMsgViewModel)win.DataContext;
                msgModel.Title = "";
                msgModel.Text = "";
                msgModel.ExplainText = _resultText;
                msgModel.IsEnableClick = false;
                win.Show();

                // Setting DialogResult closes the dialog. This happens only when there are no
                // errors, so the error path leaves the window open with the flyout showing.
                ThisWindow.DialogResult = true;
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 详细(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand DetailMouseClickCommands
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // This reopens the error flyout that the completion handler opened after a
                    // failed run.
                    FlyImportErrowIsOpen = true;
                });
            }
        }

        /// <summary>
        /// 详细(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand BackDetailsMouseClickCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    FlyImportErrowIsOpen = false;
                });
            }
        }

        /// <summary>
        /// 确认(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand<System.Windows.Window> ResultCommandClose
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>((d) =>
                {
                    // The window is passed as the command parameter; a null parameter makes the
                    // command do nothing.
                    if (d != null)
                    {
                        //设置窗体关闭时结果为 true
                        d.DialogResult = true;
                    }
                });
            }
        }

        /// <summary>
        /// 取消(命令)
        /// </summary>
        public ElraDor.Helper.RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>((d) =>
                {
                    if (backGroundWorker != null)
                    {
                        //线程已经创建
                        if (backGroundWorker.IsBusy == true)
                        {
                            // CancelAsync only requests cancellation, so the derived DoWork has to
                            // check CancellationPending for the run to end early.
                            backGroundWorker.CancelAsync();
                            DoWorkStop = true;
                        }
                    }

                    // The dialog closes at once with a false result, even if the worker has not
                    // finished yet.
                    if (d != null)
                    {
                        //设置窗体关闭时结果为 false
                        d.DialogResult = false;
                    }
                });
            }
        }
        #endregion
        #region 处理步骤
        /// <summary>
        /// 导入数据
        /// </summary>
        private void importData()
        {
            // Handlers are attached only when the worker is first created, so repeated imports do
            // not subscribe DoWork and RunWorkerCompleted more than once.
            if (backGroundWorker == null)
            {
                backGroundWorker = new BackgroundWorker();
                backGroundWorker.WorkerReportsProgress = true;
                backGroundWorker.WorkerSupportsCancellation = true;
                backGroundWorker.DoWork += bgMeet_DoWork;
                backGroundWorker.RunWorkerCompleted += bgMeet_RunWorkerCompleted;
            }

            // Clearing the buffer before starting keeps errors from an earlier run from making
            // this run look failed, and hiding the error area removes the previous result from
            // view.
            _tempErroText.Clear();
            this.ErrowText = string.Empty;
            ImportErrowVisibility = System.Windows.Visibility.Collapsed;
            backGroundWorker.RunWorkerAsync();
        }
        #endregion
    }
}
