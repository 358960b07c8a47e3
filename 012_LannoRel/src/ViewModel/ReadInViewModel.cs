/*
 * Runs an invoice import dialog. The user picks a file, and VerifyImportDataPath stages it under
 * the application base directory, either by extracting an archive or by copying the file. A
 * BackgroundWorker then runs fp_read_cl, which parses the XML into a DataSet, checks its header
 * against the stored control values, and sets aside invoices already in the system. It then builds
 * VatInvoice objects and writes them through InvoiceDataLogic. When the worker completes, the
 * shared _errowText decides, through IsReadInSuccess, whether the result flyout or the error
 * flyout opens, and a task deletes the staged copy. The staging fields _fileName, _file and
 * _exportPath, and the counters zgSl and zgSe, are shared by these steps and reset at the start of
 * each import.
 */
using ElraDor.Helper;
using ElraDor.WPFWindow;
using SeldaLix;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace LannoRel.ViewModel
{
    public class ReadInViewModel : ObservableObject
    {
        #region Field
        /// <summary>
        /// 发票系统数据逻辑
        /// </summary>
        private readonly InvoiceDataLogic _systemDataLogic;
        /// <summary>
        /// Created once in the constructor and reused for every import. Its IsBusy flag is what
        /// blocks a second import and decides whether cancel sends a request.
        /// </summary>
        private BackgroundWorker _backworker;
        private string _browseDataImportPathText;
        /// <summary>
        /// Empty means success. Any non-empty text set during staging or in fp_read_cl makes the
        /// completion handler open the error flyout with this text.
        /// </summary>
        private string _errowText;
        /// <summary>
        /// 正常导入发票
        /// </summary>
        private List<VatInvoice> _fpReadInCollection;
        /// <summary>
        /// 重复的发票
        /// </summary>
        private ObservableCollection<VatInvoice> _fpRepeatCollection;
        private bool _isOpenFlyImportDataErrow;
        private bool _isOpenFlyImportDataResult;
        /// <summary>
        /// Chooses how invoices already in the system are handled. False counts them in zgSe and
        /// leaves them out; true turns them into update statements through Create_fp_UpdSql.
        /// </summary>
        private bool _isConver;
        /// <summary>
        /// Rows written by the last import: first set from the update SQL for existing invoices,
        /// then increased by the insert SQL. It is shown in the result message and stored in the
        /// import record.
        /// </summary>
        private int zgSl;
        /// <summary>
        /// Number of rows left out as already stored while IsConver is false. It is added to zgSl
        /// for the import record.
        /// </summary>
        private int zgSe;
        private bool _isReadInSuccess;
        private Visibility _errowDetailVisibility;
        private string _importDataErrowString;
        private string _importDataRows;
        private Visibility _borderThicknessVisibility;
        /// <summary>
        /// Path of the XML that fp_read_cl opens. It is always the staged copy or the extracted
        /// file under the base directory, not the user's chosen path.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Name returned by the archive extraction, or empty when the chosen file was not an
        /// archive. DeleteImportTempFile uses it to find the extracted file.
        /// </summary>
        private string _file;
        /// <summary>
        /// Folder the archive is extracted into, set to the application base directory.
        /// </summary>
        private string _exportPath;
        #endregion
        /// <summary>
        /// 浏览要导入的数据的路径
        /// </summary>
        public string BrowseDataImportPathText
        {
            get { return _browseDataImportPathText; }
            set
            {
                _browseDataImportPathText = value; RaisePropertyChanged("BrowseDataImportPathText");
            }
        }
        /// <summary>
        /// 显示到用户界面的错误提示
        /// </summary>
        public string ErrowText
        {
            get { return _errowText; }
            // This setter raises no change notification, so the text reaches the view only through
            // ImportDataErrowString when IsReadInSuccess is set to false.
            set { _errowText = value; }
        }
        /// <summary>
        /// 导入的正常发票
        /// </summary>
        public List<VatInvoice> FpReadInCollection
        {
            get { return _fpReadInCollection; }
            set { _fpReadInCollection = value; }
        }
        /// <summary>
        /// the hub's VAT invoice list the read-in goes into
        /// </summary>
        public VatInvoiceViewModel VatInvoiceViewModels { get; set; }
        /// <summary>
        /// 系统中已存在的发票
        /// </summary>
        public ObservableCollection<VatInvoice> FpRepeatCollection
        {
            get { return _fpRepeatCollection; }
            set { _fpRepeatCollection = value; }
        }
        public bool IsOpenFlyImportDataErrow
        {
            get { return _isOpenFlyImportDataErrow; }
            set
            {
                _isOpenFlyImportDataErrow = value; RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }
        public bool IsOpenFlyImportDataResult
        {
            get { return _isOpenFlyImportDataResult; }
            set
            {
                _isOpenFlyImportDataResult = value;
                RaisePropertyChanged("IsOpenFlyImportDataResult");
            }
        }
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                _isConver = value; RaisePropertyChanged("IsConver");
            }
        }
        /// <summary>
        /// Setting this drives both flyouts. True hides the error details, closes the error flyout,
        /// builds the row count message and opens the result flyout. False closes the result flyout
        /// and opens the error flyout with the current _errowText.
        /// </summary>
        public bool IsReadInSuccess
        {
            get { return _isReadInSuccess; }
            set
            {
                _isReadInSuccess = value;
                if (_isReadInSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = !_isReadInSuccess;
                    // The template gets zgSl and, only when IsConver is false, a suffix built
                    // around zgSe. For example, zgSl 8 and zgSe 2 with IsConver false fill in 8
                    // and a suffix holding 2; with IsConver true the suffix is empty.
                    ImportDataRows = string.Format(Properties.Resources.NotifaRowsNumber, zgSl, !IsConver ? Properties.Resources.GreenTaxRate + zgSe + Properties.Resources.GreenTaxRateEnd : "");
                    IsOpenFlyImportDataResult = _isReadInSuccess;
                }
                else
                {
                    IsOpenFlyImportDataResult = _isReadInSuccess;
                    ErrowDetailVisibility = Visibility.Visible;
                    // Copies the raw error text into the bound property, because ErrowText itself
                    // sends no notification.
                    ImportDataErrowString = _errowText;
                    IsOpenFlyImportDataErrow = !_isReadInSuccess;
                }
            }
        }
        public Visibility ErrowDetailVisibility
        {
            get { return _errowDetailVisibility; }
            set
            {
                _errowDetailVisibility = value; RaisePropertyChanged("ErrowDetailVisibility");
            }
        }
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set
            {
                _importDataErrowString = value; RaisePropertyChanged("ImportDataErrowString");
            }
        }
        public string ImportDataRows
        {
            get { return _importDataRows; }
            set
            {
                _importDataRows = value; RaisePropertyChanged("ImportDataRows");
            }
        }
        public Visibility BorderThicknessVisibility
        {
            get { return _borderThicknessVisibility; }
            set
            {
                _borderThicknessVisibility = value; RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        /// <summary>
        /// Every command built with this is always enabled; the busy and empty-path checks happen
        /// inside VerifyImportDataPath instead.
        /// </summary>
        private bool CanExecute()
        {
            return true;
        }

        #region Command

        /// <summary>
        /// Each getter returns a new command object on every read. The commands hold no state of
        /// their own, so this only costs an allocation per read.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(BtnCancelMethod); }
        }
        public ICommand BrowseDataImportPathCommand
        {
            get { return new RelayCommand(BrowseImportDataPath, CanExecute); }
        }
        public ICommand VerifyDirectoryCommand
        {
            get { return new RelayCommand(VerifyImportDataPath, CanExecute); }
        }
        public ICommand DetailMouseClickCommands
        {
            get { return new RelayCommand(DetailMouseLeftButtonDown, CanExecute); }
        }
        public ICommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(BackDetailsMouseLeftButtonDown, CanExecute); }
        }
        public ICommand BtnOkCommand
        {
            // Closes the dialog with a positive result when the view passes its window; a null
            // parameter does nothing.
            get { return new RelayCommand<Window>(b => { if (b != null) { b.DialogResult = true; } }); }
        }
        #endregion
        /// <summary>
        /// Starts with empty collections and text and with the detail panels collapsed. The row
        /// message holds the raw template until an import fills it in, and the single worker is
        /// wired here.
        /// </summary>
        public ReadInViewModel()
        {
            _systemDataLogic = new InvoiceDataLogic();
            _errowText = "";
            _fpReadInCollection = new List<VatInvoice>();
            _fpRepeatCollection = new ObservableCollection<VatInvoice>();
            _errowDetailVisibility = Visibility.Collapsed;
            _importDataErrowString = string.Empty;
            _importDataRows = Properties.Resources.NotifaRowsNumber;
            _borderThicknessVisibility = Visibility.Collapsed;
            _fileName = string.Empty;
            _file = "";
            _exportPath = "";
            ResetbackGroundWorker();
        }
        /// <summary>
        /// 浏览上传文件
        /// </summary>
        private void BrowseImportDataPath()
        {
            // Clears any earlier error and the chosen path before the dialog opens. If the dialog
            // is cancelled, no path is left and VerifyImportDataPath then does nothing.
            ErrowText = "";
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = Properties.Resources.XmlOpenFileFilter;
            openDlg.Multiselect = false;
            this.BrowseDataImportPathText = "";
            bool? result = openDlg.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true counts as a picked
            // file.
            if (result == true)
            {
                this.BrowseDataImportPathText = openDlg.FileName;
                ErrowDetailVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 校验上传文件并开始导入
        /// </summary>
        private void VerifyImportDataPath()
        {
            // Ignores the request while an import is still running, because the shared fields
            // reset below are also used by the worker.
            if (_backworker != null && _backworker.IsBusy == true)
            {
                return;
            }
            if (string.IsNullOrEmpty(_browseDataImportPathText))
            {
                return;
            }
            ErrowDetailVisibility = Visibility.Collapsed;
            // Writes the backing field rather than the property, so the flyouts are not touched
            // until the worker finishes.
            _isReadInSuccess = false;
            _fpReadInCollection.Clear();
            _fpRepeatCollection.Clear();
            _file = "";
            _exportPath = "";
            _fileName = _browseDataImportPathText;
            ErrowText = "";
            // Both counters start at zero for every import, since the result message and the
            // import record are built from them.
            zgSl = zgSe = 0;
            try
            {
                // The extension is the text from the last separator onward, in lower case. A path
                // with no separator makes LastIndexOf return -1, Substring throws, and the outer
                // catch reports the general import error.
                if (_browseDataImportPathText.Substring(_browseDataImportPathText.LastIndexOf(Properties.Resources.ExtensionSeparator, StringComparison.Ordinal)).ToLower() == Properties.Resources.RaiUncompressed)
                {
                    string appdomainbase = AppDomain.CurrentDomain.BaseDirectory;
                    _exportPath = appdomainbase;
                    try
                    {
                        // Only the first name returned by the extraction is used. A failed
                        // extraction sets the invoice error text and returns, so the worker is
                        // never started.
                        _file = ETRIMP_Common.FolderZip.unZipFile(_fileName, _exportPath, false)[0];
                    }
                    catch (Exception)
                    {
                        ErrowText = Properties.Resources.InvoiceErrow;
                        return;
                    }
                    // The path to read is built from the extraction folder, the export-file
                    // resource text and the returned name. DeleteImportTempFile builds the same
                    // path to remove the file.
                    _fileName = _exportPath + Properties.Resources.RaiExportFile + _file;
                }
                else
                {
                    // Any other file is copied to the base directory, overwriting an earlier copy.
                    // Its name there is the part of its path from the last occurrence of the
                    // export-file resource text; if that text is absent, Substring throws into the
                    // catch below.
                    _fileName = AppDomain.CurrentDomain.BaseDirectory + _browseDataImportPathText.Substring(_browseDataImportPathText.LastIndexOf(Properties.Resources.RaiExportFile, StringComparison.Ordinal));
                    File.Copy(_browseDataImportPathText, _fileName, true);
                }
                // The worker starts only after staging has succeeded. From here, the outcome
                // reaches the view through RunWorkerCompletedSomeThing.
                _backworker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                ErrowText = Properties.Resources.ImportDataMessage;
                // Staging failures are shown at once: setting IsReadInSuccess to false opens the
                // error flyout with the general import message.
                IsReadInSuccess = false;
            }
        }

        /// <summary>
        /// Called only from the constructor, so one worker with these two handlers serves every
        /// import.
        /// </summary>
        private void ResetbackGroundWorker()
        {
            _backworker = new BackgroundWorker();
            _backworker.WorkerReportsProgress = true;
            _backworker.WorkerSupportsCancellation = true;
            _backworker.DoWork += TaskDoSomethingThree;
            _backworker.RunWorkerCompleted += RunWorkerCompletedSomeThing;
        }

        private void TaskDoSomethingThree(object sender, DoWorkEventArgs e)
        {
            // DoWork runs off the UI thread, so the busy indicator is switched on through the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() => BorderThicknessVisibility = Visibility.Visible));
            // All parsing and database work runs here synchronously. It reports failures by
            // setting ErrowText rather than by throwing out of the worker.
            fp_read_cl();
            _backworker.CancelAsync();
            if (_backworker.CancellationPending)
            {
                _backworker.Dispose();
            }
        }
        /// <summary>
        /// 发票导入完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunWorkerCompletedSomeThing(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised on the UI thread that started the worker, so bound properties can be set
            // directly here.
            BorderThicknessVisibility = Visibility.Collapsed;
            // Any error text left by staging or by fp_read_cl selects the failure view. Empty text
            // selects the result view with the counts.
            if (_errowText.Length > 0)
            {
                IsReadInSuccess = false;
            }
            else
            {
                IsReadInSuccess = true;
            }
            // The staged copy is removed on a separate task, so file deletion does not hold up the
            // UI.
            System.Threading.Tasks.Task.Factory.StartNew(DeleteImportTempFile);
        }
        /// <summary>
        /// 删除导入时生成的临时文件
        /// </summary>
        private void DeleteImportTempFile()
        {
            // The branch is chosen again from the user's chosen path, so it matches the staging
            // branch taken in VerifyImportDataPath.
            string extension = _browseDataImportPathText.Substring(_browseDataImportPathText.LastIndexOf(Properties.Resources.ExtensionSeparator, StringComparison.Ordinal)).ToLower();
            if (extension == Properties.Resources.RaiUncompressed)
            {
                // An empty _file means the extraction returned no name, so there is nothing to
                // delete.
                if (_file.Trim() != "")
                {
                    File.Delete(_exportPath + Properties.Resources.RaiExportFile + _file);
                }
            }
            else if (extension == Properties.Resources.XmlUncompressed)
            {
                // The copied XML is deleted only when the chosen extension equals the uncompressed
                // XML resource value.
                File.Delete(_fileName);
            }
        }
        /// <summary>
        /// 取消导入发票
        /// </summary>
        private void BtnCancelMethod(Window window)
        {
            // Sends a cancel request only to a busy worker. A null window skips only the closing
            // step.
            if (_backworker != null && _backworker.IsBusy == true)
            {
                _backworker.CancelAsync();
            }
            if (window != null)
            {
                window.DialogResult = false;
            }
        }
        private void DetailMouseLeftButtonDown()
        {
            // Opens the error detail flyout when the view reports a click.
            IsOpenFlyImportDataErrow = true;
        }
        private void BackDetailsMouseLeftButtonDown()
        {
            // Closes the error detail flyout again.
            IsOpenFlyImportDataErrow = false;
        }

        private static void ReadXmlSafe(DataSet dataSet, Stream stream)
        {
            // DTD processing is prohibited and no resolver is set, so no external entities are
            // loaded. Character checking is off, so invalid characters in content do not stop the
            // read.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, CheckCharacters = false };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                dataSet.ReadXml(reader);
            }
        }

        /// <summary>
        /// 发票读入和匹配操作的具体执行方法
        /// </summary>
        public void fp_read_cl()
        {
            // zgsl and fpCount each count marker columns in the header table, one count per file
            // layout. The layout is chosen from them further down.
            int zgsl = 0;
            int fpCount = 0;
            string tableName = string.Empty;
            string updColumn = string.Empty;
            try
            {
                DataSet fpDataSet = new DataSet();
                try
                {
                    // FileMode.Open throws if the staged file is missing, and the outer catch then
                    // reports the general import message.
                    using (FileStream fp = new FileStream(_fileName, FileMode.Open))
                    {
                        ReadXmlSafe(fpDataSet, fp);
                    }
                }
                catch (XmlException)
                {
                    // When the raw file is not well-formed XML, the text returned by SolveXml is
                    // read instead from a UTF-8 stream. An XmlException there reaches the outer
                    // catch and sets the XML format error.
                    string strFile = ETRIMP_Common.CommonFunctions.SolveXml(_fileName);
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(strFile);
                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        ReadXmlSafe(fpDataSet, stream);
                    }
                }
                // The name indexer returns null when the header table is absent, and reading
                // Columns then throws into the general catch.
                foreach (DataColumn column in fpDataSet.Tables[Properties.Resources.CqaTg].Columns)
                {
                    // Six column names feed fpCount and four feed zgsl, with one name counting
                    // toward both. A table holding all six of the first names gives fpCount 6; one
                    // holding the other four gives zgsl 4.
                    if (column.ColumnName == Properties.Resources.Cqactax)
                    {
                        fpCount = fpCount + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.Cqain)
                    {
                        fpCount = fpCount + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.Cqak)
                    {
                        fpCount = fpCount + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.XfswsbhNameSpace)
                    {
                        fpCount = fpCount + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.GfmcNameSpace)
                    {
                        fpCount = fpCount + 1;
                        zgsl = zgsl + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.XfdzdhNameSpace)
                    {
                        fpCount = fpCount + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.Cqaq)
                    {
                        zgsl = zgsl + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.XfyhzhNameSpace)
                    {
                        zgsl = zgsl + 1;
                    }
                    else if (column.ColumnName == Properties.Resources.Cqas)
                    {
                        zgsl = zgsl + 1;
                    }
                }

                // The file is rejected only when neither count is complete. For example, fpCount 6
                // with zgsl 1 passes, as does zgsl 4 with fpCount 3, while fpCount 5 with zgsl 3
                // sets the empty-file error.
                if (zgsl != 4 && fpCount != 6)
                {
                    ErrowText = Properties.Resources.EmptyDrrow;
                    return;
                }

                string sysfpdm = string.Empty;
                string sysfphm = string.Empty;
                // Reads the stored control values. If there is no table or no row, both stay
                // empty, which changes how the checks below behave.
                using (DataSet dsSys = _systemDataLogic.QuertSysinfo(Properties.Resources.SelectControl, ""))
                {
                    if (dsSys != null && dsSys.Tables.Count > 0)
                    {
                        if (dsSys.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row of the first table is used.
                            sysfpdm = dsSys.Tables[0].Rows[0][Properties.Resources.Column1].ToString();
                            sysfphm = dsSys.Tables[0].Rows[0][Properties.Resources.Column2].ToString();
                        }
                    }
                }
                // fpCount 6 is tested first, so a header that completes both counts is treated as
                // the six-column layout.
                if (fpCount == 6)
                {
                    // The first header row must hold a value in the key column, and an empty value
                    // sets the empty-XML error. A header table with no rows makes Rows[0] throw
                    // into the general catch.
                    if (fpDataSet.Tables[Properties.Resources.CqaTg].Rows[0][Properties.Resources.Cqak] == null || fpDataSet.Tables[Properties.Resources.CqaTg].Rows[0][Properties.Resources.Cqak].ToString() == "")
                    {
                        ErrowText = Properties.Resources.EmptyXml;
                        return;
                    }
                    // The key counts as inconsistent only when it differs from the first stored
                    // value and also from a non-empty second stored value. When the second stored
                    // value is empty, this check always passes.
                    if (fpDataSet.Tables[Properties.Resources.CqaTg].Rows[0][Properties.Resources.Cqak].ToString() != sysfpdm && !string.IsNullOrEmpty(sysfphm) && fpDataSet.Tables[Properties.Resources.CqaTg].Rows[0][Properties.Resources.Cqak].ToString() != sysfphm)
                    {
                        ErrowText = Properties.Resources.TheUploadBasicInformationIsInconsistentWithTheBasicInformationOfTheCurrentInvoice;
                        return;
                    }
                    // The detail rows for this layout live in a second table, which must exist.
                    tableName = Properties.Resources.Cqac;
                    if (!(fpDataSet.Tables.Contains(tableName)))
                    {
                        ErrowText = Properties.Resources.ErrowXml;
                        return;
                    }
                }
                else if (zgsl == 4)
                {
                    // The other layout keeps its rows in a different table, which is filtered
                    // below.
                    tableName = Properties.Resources.Cqan;
                    if (!(fpDataSet.Tables.Contains(tableName)))
                    {
                        ErrowText = Properties.Resources.ErrowXml;
                        return;
                    }
                    // The filter expression joins two resource texts around the first stored
                    // control value. Only the matching rows are kept, and having none sets the
                    // no-match error.
                    DataRow[] drArrPlates = fpDataSet.Tables[tableName].Select(String.Concat(Properties.Resources.Cqaa, sysfpdm, Properties.Resources.SystemPassword));
                    if (drArrPlates.Count() == 0)
                    {
                        ErrowText = Properties.Resources.PlatesNoMatch;
                        return;
                    }
                    // The matching rows replace the table's content, so later steps see only them.
                    DataTable vatpTbale = drArrPlates.CopyToDataTable();
                    fpDataSet.Tables[tableName].Clear();
                    fpDataSet.Tables[tableName].Merge(vatpTbale);
                }
                if (tableName == "")
                {
                    ErrowText = Properties.Resources.TheInvoiceDetailsMissing;
                    return;
                }
                // Get_fp_ds_dm_no returns the code and number pairs already stored. Each pair is
                // compared with the file's rows on both columns.
                using (DataSet dsspbm = _systemDataLogic.Get_fp_ds_dm_no())
                {
                    if (dsspbm != null && dsspbm.Tables.Count != 0 && dsspbm.Tables[0].Rows.Count > 0)
                    {
                        // Filled with each stored pair that also appears in the file, so one
                        // stored pair matching one file row adds one entry.
                        FpRepeatCollection.Clear();
                        foreach (DataRow dr in dsspbm.Tables[0].Rows)
                        {
                            if (fpDataSet.Tables[tableName].AsEnumerable()
                                .Where(fpTable => fpTable.Field<string>(Properties.Resources.Cqam) == dr[Properties.Resources.SjlyflgNameSpace].ToString())
                                .Where(fpTable => fpTable.Field<string>(Properties.Resources.Cqat) == dr[Properties.Resources.SsdsfshNameSpace].ToString()).Count() > 0)
                            {
                                FpRepeatCollection.Add(new VatInvoice { fp_dm = dr[Properties.Resources.SjlyflgNameSpace].ToString(), fp_no = dr[Properties.Resources.SsdsfshNameSpace].ToString() });
                            }
                        }
                        if (FpRepeatCollection.Count > 0)
                        {
                            // Clone copies only the schema, so drBakCopy starts empty and receives
                            // only the rows that have no stored match.
                            DataSet drBakCopy = fpDataSet.Clone();
                            string sqlcmd = string.Empty;
                            foreach (DataRow dr in fpDataSet.Tables[tableName].Rows)
                            {
                                // The date column is the last of three candidate names found in
                                // the table; if none is present, updColumn stays empty.
                                if (fpDataSet.Tables[tableName].Columns.Contains(Properties.Resources.Cqah))
                                {
                                    updColumn = Properties.Resources.Cqah;
                                }
                                if (fpDataSet.Tables[tableName].Columns.Contains(Properties.Resources.Cqai))
                                {
                                    updColumn = Properties.Resources.Cqai;
                                }
                                if (fpDataSet.Tables[tableName].Columns.Contains(Properties.Resources.Cqaj))
                                {
                                    updColumn = Properties.Resources.Cqaj;
                                }
                                // A file row that matches a stored pair is either counted as left
                                // out or, when IsConver is true, turned into update SQL. A row
                                // with no match is copied into the new table with its key, party,
                                // date and amount columns.
                                if (dsspbm.Tables[0].AsEnumerable()
                                    .Where(fpTable => fpTable.Field<string>(Properties.Resources.SjlyflgNameSpace) == dr[Properties.Resources.Cqam].ToString())
                                    .Where(fpTable => fpTable.Field<string>(Properties.Resources.SsdsfshNameSpace) == dr[Properties.Resources.Cqat].ToString()).Count() != 0)
                                {
                                    if (IsConver == false)
                                    {
                                        zgSe++;
                                    }
                                    else
                                    {
                                        sqlcmd = sqlcmd + _systemDataLogic.Create_fp_UpdSql(dr, updColumn);
                                    }
                                }
                                else
                                {
                                    DataRow newRow = drBakCopy.Tables[tableName].NewRow();
                                    newRow[Properties.Resources.Cqam] = dr[Properties.Resources.Cqam];
                                    newRow[Properties.Resources.Cqat] = dr[Properties.Resources.Cqat];
                                    newRow[Properties.Resources.Cqao] = dr[Properties.Resources.Cqao];
                                    newRow[Properties.Resources.Cqar] = dr[Properties.Resources.Cqar];
                                    newRow[updColumn] = dr[updColumn];
                                    newRow[Properties.Resources.Cqav] = dr[Properties.Resources.Cqav];
                                    newRow[Properties.Resources.Cqaw] = dr[Properties.Resources.Cqaw];
                                    drBakCopy.Tables[tableName].Rows.Add(newRow);
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(sqlcmd))
                            {
                                // The return value of ExecuteSql becomes the starting zgSl, and
                                // the insert count is added to it later.
                                zgSl = _systemDataLogic.ExecuteSql(sqlcmd);
                            }
                            // From here the file data holds only rows with no stored match, so the
                            // inserts below cover only those.
                            fpDataSet = drBakCopy.Copy();
                        }
                    }
                }
                // Builds one VatInvoice per remaining row. The invoices gathered here are what the
                // insert and the follow-up updates work on.
                for (int i = 0; i < fpDataSet.Tables[tableName].Rows.Count; i++)
                {
                    // Uses the same last-present rule as updColumn but defaults to the first name,
                    // which the Contains check next guards.
                    string kprqColumn = Properties.Resources.Cqah;
                    if (fpDataSet.Tables[tableName].Columns.Contains(Properties.Resources.Cqai))
                    {
                        kprqColumn = Properties.Resources.Cqai;
                    }
                    if (fpDataSet.Tables[tableName].Columns.Contains(Properties.Resources.Cqaj))
                    {
                        kprqColumn = Properties.Resources.Cqaj;
                    }
                    string kprq = string.Empty;
                    if (fpDataSet.Tables[tableName].Columns.Contains(kprqColumn) && fpDataSet.Tables[tableName].Rows[i][kprqColumn].ToString().Trim().Length > 0)
                    {
                        try
                        {
                            // The date text has its separators removed and is split into
                            // characters 0 to 3, 4 to 5 and 6 to 7 for the format template. Text
                            // that is too short throws, the error is swallowed, and kprq stays
                            // empty.
                            string kprqstr = fpDataSet.Tables[tableName].Rows[i][kprqColumn].ToString().Replace(Properties.Resources.Separator, "");
                            kprq = string.Format(Properties.Resources.IntoDataFormat, kprqstr.Substring(0, 4), kprqstr.Substring(4, 2), kprqstr.Substring(6, 2));
                        }
                        catch (Exception)
                        {
                        }
                    }

                    #region 读入发票数据到内存
                    // Each invoice gets a new GUID as its id and today's date as its read-in date.
                    // sl is tax divided by amount times 100, rounded to a whole number away from
                    // zero, or 0 when the amount is 0: tax 13 on 100 gives 13, and tax 6.5 on 100
                    // gives 7. An empty kprq makes DateTime.Parse throw into the general catch
                    // before any insert.
                    FpReadInCollection.Add(new VatInvoice
                    {
                        fpcode_ID = Guid.NewGuid().ToString(),
                        fp_dm = fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqam].ToString().Trim(),
                        fp_no = fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqat].ToString().Trim(),
                        gfswsbh = fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqao].ToString().Trim(),
                        xfswsbh = fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqar].ToString().Trim(),
                        kprq = DateTime.Parse(kprq),
                        je = ETRIMP_Common.CommonFunctions.ToDecimal(fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqav].ToString()),
                        se = ETRIMP_Common.CommonFunctions.ToDecimal(fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqaw].ToString()),
                        readin_da = DateTime.Now.Date,
                        sl = ETRIMP_Common.CommonFunctions.ToDecimal(fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqav].ToString()) == 0m ? 0m : Math.Round(ETRIMP_Common.CommonFunctions.ToDecimal(fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqaw].ToString()) / ETRIMP_Common.CommonFunctions.ToDecimal(fpDataSet.Tables[tableName].Rows[i][Properties.Resources.Cqav].ToString()) * 100, 0, MidpointRounding.AwayFromZero),
                    });
                    #endregion
                }
                #region 数据库保存发票
                // All insert statements are joined into one batch and run with a single ExecuteSql
                // call, whose result is added to zgSl.
                StringBuilder sqlbsaveinvoice = new StringBuilder();
                if (FpReadInCollection.Count > 0)
                {
                    List<string> lnQuaryTb = new List<string>();
                    foreach (VatInvoice vatInvoice in FpReadInCollection)
                    {
                        sqlbsaveinvoice.Append(_systemDataLogic.InsertFpSql(vatInvoice));
                        // Each code and number is stored joined together, which is the key that
                        // the follow-up queries match on.
                        lnQuaryTb.Add(vatInvoice.fp_dm + vatInvoice.fp_no);
                    }
                    zgSl += _systemDataLogic.ExecuteSql(sqlbsaveinvoice.ToString());

                    try
                    {
                        if (lnQuaryTb.Count > 0)
                        {
                            List<string> itemcodelist = new List<string>();
                            StringBuilder sbfpdmno = new StringBuilder();
                            foreach (string fpdmnio in lnQuaryTb)
                            {
                                // Each key is wrapped in single quotes, with inner quotes doubled,
                                // and followed by a comma: keys A1 and B2 build 'A1','B2',.
                                sbfpdmno.Append(string.Format("'{0}',", fpdmnio.Replace("'", "''")));
                            }
                            if (sbfpdmno.Length > 0)
                            {
                                // Remove drops the trailing comma from the builder itself, so this
                                // call and the next both receive the same comma-free list.
                                DataTable fpTable = _systemDataLogic.GetTableDataOfTsjh(sbfpdmno.Remove(sbfpdmno.Length - 1, 1).ToString());
                                DataTable fpItemTable = _systemDataLogic.GetTableDataOfFpcode(sbfpdmno.ToString());
                                if (fpTable != null && fpTable.Rows.Count > 0)
                                {
                                    var rowtsjh = fpTable.AsEnumerable();
                                    var colfpItemTable = fpItemTable.AsEnumerable();
                                    // Joins the two results on trimmed id and keeps each id whose
                                    // value in the first table is at least the amount in the
                                    // second. Every distinct id kept gets its IsRead flag set in a
                                    // single UPDATE.
                                    var zyitemS = (from tsjh in rowtsjh
                                                   join fpcode in colfpItemTable on tsjh.Field<string>(Properties.Resources.IdNameSpace).Trim() equals fpcode.Field<string>(Properties.Resources.IdNameSpace).Trim()
                                                   where Convert.ToDecimal(tsjh.Field<object>(Properties.Resources.Cqap).ToString()) >= fpcode.Field<decimal>(Properties.Resources.Cqav)
                                                   select new { zyfp_no = tsjh.Field<string>(Properties.Resources.IdNameSpace).Trim() }).Distinct().ToList();
                                    StringBuilder sbzyitem = new StringBuilder();
                                    if (zyitemS != null)
                                    {
                                        foreach (var p in zyitemS)
                                        {
                                            sbzyitem.Append(string.Format("'{0}',", p.zyfp_no.ToString().Replace("'", "''")));
                                        }
                                        if (sbzyitem.Length > 0)
                                        {
                                            itemcodelist.Add(string.Concat("UPDATE VAT_FP_TEMP SET IsRead='1' WHERE FP_DM||FP_NO IN (", sbzyitem.Remove(sbzyitem.Length - 1, 1).ToString(), ");"));
                                        }
                                    }
                                }
                                // GetAmtOfLsData supplies a format template into which the key
                                // list is placed. Each returned row produces an update that writes
                                // its value into BZ1 for its id.
                                DataTable dtitemcode = _systemDataLogic.SelectFpcodeData(string.Format(_systemDataLogic.GetAmtOfLsData(), sbfpdmno.ToString()));
                                if (dtitemcode != null && dtitemcode.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dtitemcode.Rows)
                                    {
                                        itemcodelist.Add(string.Concat("UPDATE VAT_FP_TEMP SET BZ1='", Convert.ToDecimal(dr[Properties.Resources.Cqap].ToString()), "' WHERE ID='", dr[Properties.Resources.IdNameSpace].ToString().Replace("'", "''"), Properties.Resources.SystemPassword));
                                    }
                                }
                            }
                            // All collected updates are sent in one UpdateFpcodeData call, and
                            // only when at least one exists.
                            if (itemcodelist.Count > 0)
                            {
                                _systemDataLogic.UpdateFpcodeData(itemcodelist);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A failure in this follow-up step leaves ErrowText empty, so the import
                        // still reports success after the inserts. Only a prompt is shown, through
                        // the dispatcher because this runs on the worker thread.
                        Application.Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.Show((MetroWindow)null, Properties.Resources.UploadInvoiceDisplayFailed, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK)));
                    }
                }
                #endregion
                #region 保存发票读入记录
                // An import record is saved even when no invoice was new. Its Number is the
                // written count plus the left-out count, so zgSl 8 and zgSe 2 store 10.
                t_fpcz_record fprecord = new t_fpcz_record();
                fprecord.fp_type = 0;
                fprecord.SourceFlag = 0;
                fprecord.Flag = 2;
                fprecord.Number = zgSl + zgSe;
                _systemDataLogic.InsertfpczRecordSql(fprecord);
                #endregion
            }
            catch (XmlException)
            {
                // XML errors from the fallback read end up here with the format error. Every other
                // failure, database ones included, sets the general import message.
                ErrowText = Properties.Resources.ErrowXmlFormat;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                ErrowText = Properties.Resources.ImportDataMessage;
            }
        }
    }
}
