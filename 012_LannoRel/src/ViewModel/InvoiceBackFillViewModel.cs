/*
 * Back-fills invoice details into the database from result files the user picks: text files with
 * one result per line, or XML files in one of two layouts. Picking files stores their paths. The
 * verify command resets the shared counters and starts a BackgroundWorker whose DoWork calls
 * SetDsFptj, which parses each chosen file into the dtCheck table and a list of check models and
 * runs SQL through InvoiceDataLogic. If some invoices failed, the pass stops with a failure list
 * open, and the continue command reruns the worker with isGoOn false so only the database phase
 * runs on the rows kept from the first pass. The completion handler then shows an error panel or a
 * lower-right message and closes the window with a dialog result.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Xml;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ETRIMP_Common;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票回填
    /// </summary>
    class InvoiceBackFillViewModel : ObservableObject
    {
        /// <summary>
        /// This one instance serves every database call in the class except the per-row GetUpdSql
        /// call, which creates its own new InvoiceDataLogic.
        /// </summary>
        private readonly InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
        /// <summary>
        /// Created once in the constructor. VerifyDirectory, GoOnCommand and CancelCommand all act
        /// on this same worker, and RunWorkerAsync throws while a pass is still running, which is
        /// why VerifyDirectory checks IsBusy first.
        /// </summary>
        private BackgroundWorker backGroundWorker;

        public InvoiceBackFillViewModel()
        {
            // The worker must exist before any command runs, because VerifyDirectory and
            // GoOnCommand call RunWorkerAsync on it without creating it.
            OnBackgroundWorker();
        }
        #region Properties
        private string _browseDataImportPathText;
        public string BrowseDataImportPathText
        {
            get { return _browseDataImportPathText; }
            set
            {
                _browseDataImportPathText = value;
                RaisePropertyChanged("BrowseDataImportPathText");
            }
        }
        /// <summary>
        /// Collects the last error message of a pass and raises no change notification. The
        /// completion handler and IsReadInSuccess copy it into ImportDataErrowString for display.
        /// VerifyDirectory and BrowseDataImportPath reset it to empty.
        /// </summary>
        private string _errowText = "";
        public string ErrowText
        {
            get { return _errowText; }
            set
            {
                _errowText = value;
            }
        }
        private List<GuidanceInvoiceCkbgd> _fpReadInCollection = new List<GuidanceInvoiceCkbgd>();
        public List<GuidanceInvoiceCkbgd> FpReadInCollection
        {
            get { return _fpReadInCollection; }
            set
            {
                _fpReadInCollection = value;
            }
        }
        private ObservableCollection<GuidanceInvoiceCkbgd> _fpRepeatCollection = new ObservableCollection<GuidanceInvoiceCkbgd>();
        public ObservableCollection<GuidanceInvoiceCkbgd> FpRepeatCollection
        {
            get { return _fpRepeatCollection; }
            set
            {
                _fpRepeatCollection = value;
            }
        }

        /// <summary>
        /// Opens the error detail flyout. IsReadInSuccess, the two detail commands and the
        /// completion handler set it.
        /// </summary>
        private bool _isOpenFlyImportDataErrow;
        public bool IsOpenFlyImportDataErrow
        {
            get { return _isOpenFlyImportDataErrow; }
            set
            {
                _isOpenFlyImportDataErrow = value;
                RaisePropertyChanged("IsOpenFlyImportDataErrow");
            }
        }

        private bool _isOpenFlyImportDataResult;
        public bool IsOpenFlyImportDataResult
        {
            get { return _isOpenFlyImportDataResult; }
            set
            {
                _isOpenFlyImportDataResult = value;
                RaisePropertyChanged("IsOpenFlyImportDataResult");
            }
        }

        /// <summary>
        /// Read only by the IsReadInSuccess setter: when false, the success text gets the
        /// skipped-duplicate count appended.
        /// </summary>
        private bool _isConver;
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                _isConver = value;
                RaisePropertyChanged("IsConver");
            }
        }

        private Visibility _errowDetailVisibility = Visibility.Collapsed;
        public Visibility ErrowDetailVisibility
        {
            get { return _errowDetailVisibility; }
            set
            {
                _errowDetailVisibility = value;
                RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        private string _importDataErrowString = "";
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set
            {
                _importDataErrowString = value;
                RaisePropertyChanged("ImportDataErrowString");
            }
        }
        /// <summary>
        /// Holds the raw format string with its placeholders until IsReadInSuccess is set to true,
        /// which formats it with real numbers.
        /// </summary>
        private string _importDataRows = _importDataRowsFormat;
        private const string _importDataRowsFormat = "本次共成功读入{0}条数据{1}！";
        public string ImportDataRows
        {
            get
            {
                return _importDataRows;
            }
            set
            {
                _importDataRows = value;
                RaisePropertyChanged("ImportDataRows");
            }
        }

        /// <summary>
        /// Visible while a worker pass runs. DoWork shows it, and the completion handler hides it,
        /// except while the failure list is open.
        /// </summary>
        private Visibility _borderThicknessVisibility = Visibility.Collapsed;
        public Visibility BorderThicknessVisibility
        {
            get { return _borderThicknessVisibility; }
            set
            {
                _borderThicknessVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }

        private bool _isReadInSuccess;
        public bool IsReadInSuccess
        {
            get { return _isReadInSuccess; }
            set
            {
                _isReadInSuccess = value;
                // Setting this property also drives the result panel. True hides the error detail,
                // closes the error flyout and formats ImportDataRows. False shows the detail with
                // the current _errowText and opens the flyout. VerifyDirectory writes the backing
                // field directly so that its reset fires none of this.
                if (_isReadInSuccess)
                {
                    ErrowDetailVisibility = Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = !_isReadInSuccess;
                    // readInRows and readInTGRows are only ever set to zero in this class, in
                    // VerifyDirectory. So with _isConver false, the text reads
                    // 本次共成功读入0条数据，重复数据跳过0条！
                    ImportDataRows = string.Format(_importDataRowsFormat, readInRows, _isConver ? "" : ("，重复数据跳过" + readInTGRows + "条"));
                }
                else
                {
                    ErrowDetailVisibility = Visibility.Visible;
                    ImportDataErrowString = _errowText;
                    IsOpenFlyImportDataErrow = !_isReadInSuccess;
                }
            }
        }

        #region 需要回填的发票列表

        /// <summary>
        /// Filled on the worker thread with one model per parsed XML file or text line. Only its
        /// entries whose Jg is 开具失败 are copied into the bound InvoiceBackFillCheckModels, and that
        /// copy is made on the dispatcher.
        /// </summary>
        private List<InvoiceBackFillCheckModel> _invoiceBackFillCheckModels = new List<InvoiceBackFillCheckModel>();

        private ObservableCollection<InvoiceBackFillCheckModel> invoiceBackFillCheckModels = new ObservableCollection<InvoiceBackFillCheckModel>();

        public ObservableCollection<InvoiceBackFillCheckModel> InvoiceBackFillCheckModels
        {
            get { return invoiceBackFillCheckModels; }
            set
            {
                invoiceBackFillCheckModels = value;
                RaisePropertyChanged("InvoiceBackFillCheckModels");
            }
        }


        /// <summary>
        /// True while the failure list is open. The completion handler does nothing while it is
        /// true, so the busy border stays up until the user continues or cancels.
        /// </summary>
        private bool _isOpenFlyStatus;
        public bool IsOpenFlyStatus
        {
            get { return _isOpenFlyStatus; }
            set
            {
                _isOpenFlyStatus = value;
                RaisePropertyChanged("IsOpenFlyStatus");
            }
        }
        #endregion

        #endregion

        #region Command
        /// <summary>
        /// Every command built with this predicate is always enabled.
        /// </summary>
        private bool CaneExecuteCommand()
        {
            return true;
        }

        /// <summary>
        /// 发票回填   源文本 取消 
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of a command property builds a new RelayCommand instance.
            get
            {
                return new RelayCommand<Window>((thisWindow) =>
                {
                    // Cancellation sets a flag that the worker checks before each file and before
                    // each database write.
                    if (backGroundWorker!=null)
                    {
                        if (backGroundWorker.IsBusy)
                        {
                            backGroundWorker.CancelAsync();

                        }
                    }
                    if (thisWindow != null)
                    {
                        // Setting DialogResult closes the window. WPF throws
                        // InvalidOperationException if the window was not opened with ShowDialog.
                        thisWindow.DialogResult = false;
                    }
                });
            }

        }

        /// <summary>
        /// 发票回填   源文本 浏览
        /// </summary>
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                return new RelayCommand(BrowseDataImportPath, CaneExecuteCommand);
            }

        }

        /// <summary>
        /// 发票回填   源文本 验证文件有效性
        /// </summary>
        public RelayCommand<Window> VerifyDirectoryCommand
        {

            get
            {
                return new RelayCommand<Window>((_thisWindows) =>
                {
                    // The window is kept so the completion handler can close it with a result once
                    // the background pass ends.
                    thisWindows = _thisWindows;
                    VerifyDirectory();
                });
            }
        }

        /// <summary>
        /// 发票回填   源文本  查看详情
        /// </summary>
        public ICommand DetailMouseClickCommands
        {
            get
            {
                // Reopens the error flyout with whatever content the last pass left in it.
                Action act = () =>
                {
                    IsOpenFlyImportDataErrow = true;
                };
                return new RelayCommand(act, CaneExecuteCommand);
            }

        }

        /// <summary>
        /// 发票回填   源文本  返回详情
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                Action act = () =>
                {
                    IsOpenFlyImportDataErrow = false;
                };
                return new RelayCommand(act, CaneExecuteCommand);
            }

        }

        /// <summary>
        /// 发票回填   源文本  完成
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>((thisWindow) =>
                {
                    if (thisWindow != null)
                    {
                        thisWindow.DialogResult = true;
                    }
                });
            }
        }

        /// <summary>
        /// 发票回填   源文本 继续
        /// </summary>
        public ICommand GoOnCommand
        {
            get
            {
                return new RelayCommand<Window>((thisWindow) =>
                {
                    // isGoOn false makes the next SetDsFptj skip parsing and reuse the dtCheck
                    // rows and numSuccess count left by the first pass. RunWorkerAsync throws if
                    // the worker is still busy.
                    isGoOn = false;
                    IsOpenFlyStatus = false;
                    backGroundWorker.RunWorkerAsync();
                });
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Holds all file names chosen in the dialog. SetDsFptj iterates over this array, while
        /// BrowseDataImportPathText shows only the first name.
        /// </summary>
        private string[] path;

        /// <summary>
        /// Set by VerifyDirectoryCommand and closed with a dialog result by the completion handler.
        /// </summary>
        Window thisWindows;
        private void BrowseDataImportPath()
        {
            ErrowText = "";
            var ofd = new Microsoft.Win32.OpenFileDialog();
            // There are two filter entries, one for .txt and one for .xml. Multiselect lets a
            // single run cover several files.
            ofd.Filter = "TXT 文件(可选择多个文件)|*.txt|XML 文件(可选择多个文件)|*.xml";
            ofd.Multiselect = true;
            // Cleared before the dialog opens. A cancelled dialog therefore leaves path null while
            // the displayed text keeps its previous value.
            path = null;
            bool? dialogResult = ofd.ShowDialog();
            if (dialogResult == true)
            {
                BrowseDataImportPathText = ofd.FileNames[0];
                path=ofd.FileNames;
                ErrowDetailVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 验证导入的文件
        /// </summary>
        private void VerifyDirectory()
        {
            // 判断进程是否繁忙
            if (backGroundWorker!=null)
            {
                if (backGroundWorker.IsBusy)
                {
                    return;
                }
   
            }
            // The check is on the displayed text, which a successful selection sets together with
            // path.
            if (_browseDataImportPathText == null)
            {
                return;
            }
            ErrowDetailVisibility = Visibility.Collapsed;
            // The backing field is written directly so the reset does not fire the IsReadInSuccess
            // side effects.
            _isReadInSuccess = false;
            // 清理数据
            _fpReadInCollection.Clear();
            _fpRepeatCollection.Clear();
            _errowText = "";
            readInRows = readInTGRows = 0;
            // isGoOn true makes SetDsFptj parse the files again. numSuccess is reset here and not
            // in SetDsFptj, which lets a continue pass keep the first pass's count.
            isGoOn = true;
            isNotFile = false;
            numSuccess = 0;
            isFXSucess = false;
            // 读入数据
            backGroundWorker.RunWorkerAsync();
        }
        #endregion


        /// <summary>
        /// False only between GoOnCommand and the pass it starts. SetDsFptj sets it back to true in
        /// its else branch.
        /// </summary>
        bool isGoOn = true;
        /// <summary>
        /// Marks that the current XML file had no RESPONSE_COMMON_FPKJ node and went through the
        /// table-based path. Such a file's dtCheck row is removed and its model is not listed; its
        /// results are applied only through the statements collected in strSql.
        /// </summary>
        bool isFx = true;

        /// <summary>
        /// Holds one row per response-format XML file or non-empty text line, with name, message,
        /// result and the invoice fields. It survives from the first pass into a continue pass and
        /// feeds the invoice updates.
        /// </summary>
        DataTable dtCheck = new DataTable();
        /// <summary>
        /// Accumulates ,'serial' entries for successful rows. The leading comma is removed before
        /// the list goes to GetCkbgdFpBgdInFplsh.
        /// </summary>
        StringBuilder lshBgd = new StringBuilder();


        int num = 0;
        /// <summary>
        /// Counts successful invoices: one per successful text line and one per response-format XML
        /// file with code 0000.
        /// </summary>
        int numSuccess = 0;
        /// <summary>
        /// HtRows is the number of dtCheck rows at update time, and HtSuccessRows is the number of
        /// those marked 开具成功. Their difference is reported as skipped failures.
        /// </summary>
        int HtSuccessRows = 0;
        int HtRows = 0;
        /// <summary>
        /// ckbgdFillInvNo holds the serial, code and number of each successful dtCheck row.
        /// ckbgdFillInvNoList holds entries built from XML remarks that carry a declaration number.
        /// </summary>
        List<ckbgd_fp> ckbgdFillInvNo = new List<ckbgd_fp>();
        List<ckbgd_fp> ckbgdFillInvNoList = new List<ckbgd_fp>();
        /// <summary>
        /// Runs on the worker thread. With isGoOn true it parses each chosen file, runs the
        /// statements built from table-based XML, and may stop with the failure list open.
        /// Otherwise, or on a continue pass, it writes the successful rows through
        /// UpdateDeclarationInvoice and then rebuilds inv_no values in t_ckbgd_info. Errors end up
        /// in ErrowText, which the completion handler reads.
        /// </summary>
        public void SetDsFptj()
        {
            try
            {
                // These are reset on both passes. So by the time a continue pass reaches the
                // t_ckbgd_info step, the XML remark entries from the first pass are gone from
                // ckbgdFillInvNoList.
                num = 0;
                ckbgdFillInvNo.Clear();
                ckbgdFillInvNoList.Clear();
                lshBgd.Clear();
                HtSuccessRows = HtRows = 0;
                if (isGoOn)
                {
                    
                    _invoiceBackFillCheckModels.Clear();
                    IsOpenFlyStatus = false;
                    List<string> strSql = new List<string>();
                    // A fresh table is created only on a parsing pass. A continue pass reuses the
                    // one built here.
                    dtCheck = new System.Data.DataTable();
                    dtCheck.Columns.Add("name", typeof(String));
                    dtCheck.Columns.Add("msg", typeof(String));
                    dtCheck.Columns.Add("jg", typeof(String));
                    dtCheck.Columns.Add("lsh", typeof(String));
                    dtCheck.Columns.Add("fp_dm", typeof(String));
                    dtCheck.Columns.Add("fp_no", typeof(String));
                    dtCheck.Columns.Add("kprq", typeof(String));
                    dtCheck.Columns.Add("fp_mw", typeof(String));
                    dtCheck.Columns.Add("jym", typeof(String));
                    dtCheck.Columns["name"].Caption = "_文件名";
                    dtCheck.Columns["msg"].Caption = "_错误信息";
                    dtCheck.Columns["jg"].Caption = "_开具结果";

                    // Cancellation is tested once per file, so a file already being parsed is
                    // finished first. A return here skips all database writes.
                    for (int i = 0; i < path.Length; i++)
                    {
                        if (backGroundWorker.CancellationPending)
                        {
                            return;
                        }
                        DataRow dr = null;
                        InvoiceBackFillCheckModel invoiceBackFillCheckModel = null;
                        // Reset for each file. Only the table-based XML branch sets it to true.
                        isFx = false;
                        // The test is a substring match on the lower-cased path, so a name such as
                        // a.xml.txt is treated as XML.
                        if (path[i].ToLower().Contains(".xml"))
                        {
                            // The row starts as failed and is overwritten only on a 0000 return
                            // code.
                            dr = dtCheck.NewRow();
                            dtCheck.Rows.Add(dr);
                            dr["name"] = System.IO.Path.GetFileName(path[i]);
                            dr["jg"] = "开具失败";
                            invoiceBackFillCheckModel = new InvoiceBackFillCheckModel();
                            invoiceBackFillCheckModel.FileName =  System.IO.Path.GetFileName(path[i]);
                            invoiceBackFillCheckModel.Jg = "开具失败";


                            XmlDocument doc = new XmlDocument();
                            // A null resolver stops the document from fetching external DTDs or
                            // entities.
                            doc.XmlResolver = null;
                            try
                            {
                                // The text is decoded with Encoding.Default before LoadXml, so an
                                // encoding named in the XML declaration plays no part in decoding.
                                string str = System.IO.File.ReadAllText(path[i], Encoding.Default);
                                doc.LoadXml(str);
                            }
                            catch
                            {
                                // A file that is not well-formed keeps its failed row and its
                                // model, and the loop moves on to the next file.
                                dr["msg"] = "解析失败，xml文件节点错误！";
                                invoiceBackFillCheckModel.Msg = "解析失败，xml文件节点错误！";
                                _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                                continue;
                            }
                            try
                            {
                                // A RESPONSE_COMMON_FPKJ node anywhere in the document selects the
                                // single-response layout. If the node is absent, the file goes to
                                // the table-based layout below.
                                XmlNode xmlnPJ = doc.SelectSingleNode("//RESPONSE_COMMON_FPKJ");
                                if (xmlnPJ != null)
                                {
                                    // The XmlNode indexer returns null for a missing child
                                    // element, so any missing field throws here, and the catch
                                    // below records a parse failure for the file.
                                    string lsh = xmlnPJ["FPQQLSH"].InnerText;
                                    string fpdm = xmlnPJ["FP_DM"].InnerText;
                                    string fphm = xmlnPJ["FP_HM"].InnerText;
                                    string kprq = xmlnPJ["KPRQ"].InnerText;
                                    string mw = xmlnPJ["FP_MW"].InnerText;
                                    string jym = xmlnPJ["JYM"].InnerText;
                                    // A value of eight or more characters is regrouped 4-2-2, so
                                    // yyyyMMdd or yyyyMMddHHmmss becomes yyyy-MM-dd. A shorter
                                    // value, or one already containing a hyphen, only gets the
                                    // date message. Processing continues, and a 0000 code still
                                    // marks the row successful with kprq unchanged.
                                    if (kprq.Length >= 8 && !kprq.Contains("-"))
                                    {
                                        kprq = kprq.Substring(0, 4) + "-" + kprq.Substring(4, 2) + "-" + kprq.Substring(6, 2);
                                    }
                                    else
                                    {
                                        dr["msg"] = "开票日期格式错误";
                                        invoiceBackFillCheckModel.Msg = "开票日期格式错误";
                                    }

                                    string msg = xmlnPJ["RETURNMSG"].InnerText;    // 操作返回信息描述
                                    string errcode = xmlnPJ["RETURNCODE"].InnerText;   // 操作返回代码

                                    // Only the code 0000 counts as success. Any other code puts
                                    // 错误码：code in Jg, so that model is not counted as 开具失败 in the
                                    // failure test later.
                                    if (errcode == "0000")
                                    {
                                        dr["jg"] = "开具成功";
                                        dr["lsh"] = lsh;
                                        dr["fp_dm"] = fpdm;
                                        dr["fp_no"] = fphm;
                                        dr["kprq"] = kprq;
                                        dr["fp_mw"] = mw;
                                        dr["jym"] = jym;

                                        invoiceBackFillCheckModel.Jg = "开具成功";
                                        invoiceBackFillCheckModel.Lsh = lsh;
                                        invoiceBackFillCheckModel.Fp_dm = fpdm;
                                        invoiceBackFillCheckModel.Fp_no = fphm;
                                        invoiceBackFillCheckModel.Kprq = kprq;
                                        invoiceBackFillCheckModel.Fp_mw = mw;
                                        invoiceBackFillCheckModel.Jym = jym;

                                        numSuccess++;
                                    }
                                    else
                                    {
                                        dr["jg"] = "错误码：" + errcode;
                                        dr["msg"] = msg;
                                        invoiceBackFillCheckModel.Jg = "错误码：" + errcode;
                                        invoiceBackFillCheckModel.Msg = msg;
                                    }
                                }
                                else
                                {
                                    // In the table-based layout, remarks on each joined line are
                                    // parsed into update statements in strSql. This file's dtCheck
                                    // row is dropped after the try block.
                                    isFx = true;
                                    DataSet ds = new DataSet();
                                    try
                                    {
                                        ds.ReadXml(new StringReader(path[i]));
                                    }
                                    catch (System.Xml.XmlException)
                                    {
                                        // The file itself is read only here, through SolveXml,
                                        // which escapes stray special characters in element text.
                                        // All the table processing below runs inside this handler.
                                        string aaa = SolveXml(path[i]);

                                        // The repaired text is encoded back with Encoding.Default,
                                        // the same encoding SolveXml used to read it.
                                        byte[] byteArray = System.Text.Encoding.Default.GetBytes(aaa);
                                        using (MemoryStream stream = new MemoryStream(byteArray))
                                        {
                                            ds.ReadXml(stream);
                                        }


                                        DataTable fp = ds.Tables["Fp"];
                                        DataTable sph = ds.Tables["Sph"];

                                        // dtJG starts with Fp's columns and no primary key, so
                                        // several joined rows can share the same Fp values.
                                        DataTable dtJG = fp.Clone();
                                        dtJG.PrimaryKey = null;

                                        // When the DataSet contains an Xh table, the fields Xh
                                        // through Se arrive as separate tables whose rows carry
                                        // Sph_Id. The columns added here receive those values.
                                        if (ds.Tables.Contains("Xh"))
                                        {
                                            DataSet dsFphm = new DataSet();

                                            dtJG.Columns.Add(new DataColumn("Xh"));
                                            dtJG.Columns.Add(new DataColumn("Spmc"));
                                            dtJG.Columns.Add(new DataColumn("Ggxh"));
                                            dtJG.Columns.Add(new DataColumn("Jldw"));
                                            dtJG.Columns.Add(new DataColumn("Spbm"));
                                            dtJG.Columns.Add(new DataColumn("Qyspbm"));
                                            dtJG.Columns.Add(new DataColumn("Syyhzcbz"));
                                            dtJG.Columns.Add(new DataColumn("Lslbz"));
                                            dtJG.Columns.Add(new DataColumn("Yhzcsm"));
                                            dtJG.Columns.Add(new DataColumn("Dj"));
                                            dtJG.Columns.Add(new DataColumn("Sl"));
                                            dtJG.Columns.Add(new DataColumn("Je"));
                                            dtJG.Columns.Add(new DataColumn("Slv"));
                                            dtJG.Columns.Add(new DataColumn("Se"));


                                            dsFphm = ds.Copy();
                                            string strColName = string.Empty;
                                            foreach (DataRow dtRow in fp.Rows)
                                            {
                                                foreach (DataTable dt in dsFphm.Tables)
                                                {
                                                    // The table name is looked up as a substring of this
                                                    // comma-separated list.
                                                    if (",Xh,Spmc,Ggxh,Jldw,Spbm,Qyspbm,Syyhzcbz,Lslbz,Yhzcsm,Dj,Sl,Je,Slv,Se,".Contains(dt.TableName))
                                                    {
                                                        // The Xh table produces the dtJG rows. Each Xh entry
                                                        // whose Sph_Id equals the current Fp_Id becomes one
                                                        // new row, filled with that entry's fields and every
                                                        // Fp column.
                                                        if (dt.TableName == "Xh")
                                                        {
                                                            foreach (DataRow dtRow1 in dt.Rows)
                                                            {
                                                                if (dtRow1["Sph_Id"].ToString() == dtRow["Fp_Id"].ToString())
                                                                {
                                                                    DataRow drNew = dtJG.NewRow();
                                                                    foreach (DataColumn cln in dt.Columns)
                                                                    {
                                                                        if (cln.ColumnName != "Sph_Id")
                                                                        {
                                                                            // The target column is the part of the source column
                                                                            // name before the first underscore, so a column
                                                                            // named Je_Text fills Je. A name without an
                                                                            // underscore makes IndexOf return -1 and Substring
                                                                            // throw, and the file-level catch then handles it.
                                                                            strColName = cln.ColumnName.Substring(0, cln.ColumnName.IndexOf('_'));
                                                                            drNew[strColName] = dtRow1[cln.ColumnName].ToString();
                                                                        }
                                                                    }
                                                                    foreach (DataColumn cln1 in fp.Columns)
                                                                    {
                                                                        drNew[cln1.ColumnName] = dtRow[cln1.ColumnName].ToString();
                                                                    }
                                                                    dtJG.Rows.Add(drNew);
                                                                }
                                                            }
                                                            continue;
                                                        }
                                                        // The other field tables only update dtJG rows that
                                                        // already exist, matching Sph_Id against the row's
                                                        // Fp_Id. The outer loop over Fp rows repeats this
                                                        // for every Fp row.
                                                        foreach (DataRow drJp in dtJG.Rows)
                                                        {
                                                            foreach (DataRow dtRow1 in dt.Rows)
                                                            {
                                                                if (dtRow1["Sph_Id"].ToString() == drJp["Fp_Id"].ToString())
                                                                {
                                                                    foreach (DataColumn cln in dt.Columns)
                                                                    {
                                                                        if (cln.ColumnName != "Sph_Id")
                                                                        {
                                                                            strColName = cln.ColumnName.Substring(0, cln.ColumnName.IndexOf('_'));
                                                                            drJp[strColName] = dtRow1[cln.ColumnName].ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Merging an empty clone adds Sph's columns to dtJG.
                                            // Each Sph row whose Spxx_Id equals an Fp row's Fp_Id
                                            // becomes one joined row. Sph values are copied last,
                                            // so they win where a column name exists in both
                                            // tables.
                                            dtJG.Merge(sph.Clone());
                                            foreach (DataRow dri in fp.Rows)
                                            {
                                                foreach (DataRow dtj in sph.Rows)
                                                {
                                                    if (dtj["Spxx_Id"].ToString() == dri["Fp_Id"].ToString())
                                                    {
                                                        DataRow drJp = dtJG.NewRow();
                                                        foreach (DataColumn clm in fp.Columns)
                                                        {
                                                            drJp[clm.ColumnName] = dri[clm.ColumnName].ToString();
                                                        }
                                                        foreach (DataColumn clm in sph.Columns)
                                                        {
                                                            drJp[clm.ColumnName] = dtj[clm.ColumnName].ToString();
                                                        }
                                                        dtJG.Rows.Add(drJp);
                                                    }
                                                }
                                            }
                                        }



                                        string strBz = string.Empty;
                                        // Only rows whose Fpzl is 普通发票 and that have a code or a
                                        // number are used. The remark in Bz is searched for 报关单号
                                        // first, and for 内销单号 only if that label is absent.
                                        foreach (DataRow drBgd in dtJG.Rows)
                                        {
                                            if (drBgd["Fpzl"].ToString() == "普通发票")
                                            {
                                                if (!string.IsNullOrEmpty(drBgd["Lbdm"].ToString()) || !string.IsNullOrEmpty(drBgd["Fphm"].ToString()))
                                                {
                                                    string bgdStr = string.Empty;   // 报关单号
                                                    string nxStr = string.Empty;    //内销单号
                                                    string khh = string.Empty;
                                                    strBz = drBgd["Bz"].ToString();
                                                    // For example, Bz 报关单号：123456abc becomes 123456abc,
                                                    // bgdStr is 123456, and strBz ends as abc. If text
                                                    // precedes the label, the remaining string starts
                                                    // with that text, getBgdNxStr returns empty, and the
                                                    // row adds no statement.
                                                    if (strBz.Contains("报关单号："))
                                                    {
                                                        strBz = strBz.Replace("报关单号：", "");
                                                        bgdStr = getBgdNxStr(strBz);
                                                        if (bgdStr.Length != 0)
                                                        {
                                                            strBz = strBz.Replace(bgdStr, "");
                                                        }
                                                    }
                                                    else if (drBgd["Bz"].ToString().Contains("内销单号："))
                                                    {

                                                        strBz = strBz.Replace("内销单号：", "");
                                                        nxStr = getBgdNxStr(strBz);
                                                        if (nxStr.Length != 0)
                                                        {
                                                            strBz = strBz.Replace(nxStr, "");
                                                        }
                                                    }
                                                    if (bgdStr.Length != 0 || nxStr.Length != 0)
                                                    {
                                                        // khh is the four characters starting two places
                                                        // after the last '[', so …第[K0012] gives 0012. With
                                                        // fewer than four characters left, Substring throws;
                                                        // the catch below drops this file's row, and
                                                        // statements already added for earlier rows stay in
                                                        // strSql.
                                                        if (strBz.Contains("第["))
                                                        {
                                                            int i1 = strBz.LastIndexOf('[');
                                                            khh = strBz.Substring(i1 + 2, 4);
                                                        }

                                                        // The statement text comes from GetUpdSql, using the
                                                        // row and the parsed numbers. All collected
                                                        // statements run together after the file loop.
                                                        strSql.Add(new InvoiceDataLogic().GetUpdSql(drBgd, bgdStr, nxStr, khh));

                                                        if(!string.IsNullOrEmpty(bgdStr))
                                                        {
                                                            // The key is the declaration number, a '0', then Xh
                                                            // padded to two digits. For example, "123" and Xh
                                                            // "5" give "123005". It is compared against the key
                                                            // built in the final UPDATE.
                                                            ckbgdFillInvNoList.Add(new ckbgd_fp() 
                                                            {
                                                                bgd_no = bgdStr + "0" + drBgd["Xh"].ToString().PadLeft(2, '0'),
                                                                fp_dm = drBgd["Lbdm"].ToString(),
                                                                fp_no = drBgd["Fphm"].ToString()
                                                            }
                                                            );
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The parse failure is logged. A table-based file loses its
                                // dtCheck row, just as it would on success, while a
                                // response-format file keeps its failed row and adds its model.
                                CommonFunctions.WriteExceptionLog(ex, "导入数据.");
                                dr["msg"] = "解析失败，xml文件节点错误！";
                                invoiceBackFillCheckModel.Msg = "解析失败，xml文件节点错误！";
                                if (isFx)
                                {
                                    dtCheck.Rows.Remove(dr);
                                }
                                else
                                {
                                    _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                                }
                                continue;
                            }
                        }
                        else if (path[i].ToLower().Contains(".txt"))
                        {
                            // Each non-empty line becomes its own dtCheck row and model, all named
                            // after the file.
                            System.IO.StreamReader reader = null;
                            try
                            {
                                string str = String.Empty;
                                reader = new StreamReader(path[i], Encoding.Default);
                                while ((str = reader.ReadLine()) != null)
                                {
                                    if (!String.IsNullOrEmpty(str.Trim()))
                                    {
                                        dr = dtCheck.NewRow();
                                        dtCheck.Rows.Add(dr);
                                        invoiceBackFillCheckModel = new InvoiceBackFillCheckModel();
                                        // Full-width commas and colons are normalized first. A
                                        // comma is then inserted before 开具结果: when the label is
                                        // not at the start and not already preceded by a comma, so
                                        // the result starts its own field.
                                        str = str.Replace("，", ",").Replace("：", ":");
                                        int strInt = str.IndexOf("开具结果:");
                                        if (strInt > 0 && str.Substring(strInt - 1, 1) != ",")
                                        {
                                            str = str.Replace("开具结果:", ",开具结果:");
                                        }
                                        string[] strArr = str.Split(',');   // txt分割字符串
                                        string pswd = string.Empty;
                                        string status = string.Empty;    // 开具状态
                                        string message = string.Empty;    // 开具返回信息
                                        string strDm = string.Empty;    // 代码
                                        string strHm = string.Empty;    // 号码
                                        string kprq = string.Empty;    // 开票日期
                                        string slh = string.Empty;      // 请求流水号
                                        // Fields are taken by position: the first is parsed below
                                        // for date and serial, then come status, message, code and
                                        // number. Split returns at least one field, so the default
                                        // case means more than five.
                                        switch (strArr.Length)
                                        {
                                            case 1:
                                                pswd = strArr[0];
                                                break;
                                            case 2:
                                                pswd = strArr[0];
                                                status = strArr[1];
                                                break;
                                            case 3:
                                                pswd = strArr[0];
                                                status = strArr[1];
                                                message = strArr[2];
                                                break;
                                            case 4:
                                                pswd = strArr[0];
                                                status = strArr[1];
                                                message = strArr[2];
                                                strDm = strArr[3];
                                                break;
                                            case 5:
                                                pswd = strArr[0];
                                                status = strArr[1];
                                                message = strArr[2];
                                                strDm = strArr[3];
                                                strHm = strArr[4];
                                                break;
                                            // A line with more than five fields keeps its dtCheck
                                            // row with the message but no file name. continue
                                            // moves to the next line without adding its model.
                                            default:
                                                dr["msg"] = "解析失败，txt文本数据错误！";
                                                invoiceBackFillCheckModel.Msg = "解析失败，txt文本数据错误！";
                                                continue;
                                        }
                                        // The first field is skipped when empty or equal to
                                        // 退出批量开具. Otherwise its characters 1 to 10 become the date
                                        // and the text after its last colon becomes the request
                                        // serial. A field shorter than 11 characters throws, and
                                        // the catch below ends the whole file.
                                        if (pswd != String.Empty && pswd != "退出批量开具")
                                        {
                                            kprq = pswd.Substring(1, 10);
                                            slh = pswd.Substring(pswd.LastIndexOf(":") + 1);
                                        }
                                        dr["name"] = System.IO.Path.GetFileName(path[i]);
                                        invoiceBackFillCheckModel.FileName =  System.IO.Path.GetFileName(path[i]);
                                        if (status != String.Empty)
                                        {
                                            // Any status containing 1 counts as success; 开具结果:1 is
                                            // one such status.
                                            if (status.Contains("1")) // 开具成功
                                            {
                                                dr["jg"] = "开具成功";
                                                invoiceBackFillCheckModel.Jg = "开具成功";
                                                string strDm1 = string.Empty;
                                                string strHm1 = string.Empty;
                                                if (strDm != string.Empty)
                                                {
                                                    strDm1 = strDm;
                                                }
                                                if (strHm != string.Empty)
                                                {
                                                    strHm1 = strHm;
                                                }
                                                dr["lsh"] = slh;
                                                dr["fp_dm"] = strDm1;
                                                dr["fp_no"] = strHm1;
                                                dr["kprq"] = kprq;

                                                invoiceBackFillCheckModel.Lsh = slh;
                                                invoiceBackFillCheckModel.Fp_dm = strDm1;
                                                invoiceBackFillCheckModel.Fp_no = strHm1;
                                                invoiceBackFillCheckModel.Kprq = kprq;
                                                numSuccess++;
                                            }
                                            else if (message != String.Empty)
                                            {
                                                dr["jg"] = "开具失败";
                                                dr["msg"] = message.Substring(message.IndexOf(":") + 1).Replace(@"\n", " ");
                                                invoiceBackFillCheckModel.Jg = "开具失败";
                                                invoiceBackFillCheckModel.Msg = message.Substring(message.IndexOf(":") + 1).Replace(@"\n", " ");
                                            }
                                        }
                                        _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception ends this file. The current line's row and model
                                // get the text parse message, and the model is added. If the
                                // reader fails before any line is read, dr is still null here, and
                                // the resulting exception ends the whole method in the outer
                                // catch.
                                dr["msg"] = "解析失败，txt文本数据错误！";
                                invoiceBackFillCheckModel.Msg = "解析失败，txt文本数据错误！";
                                _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                                continue;
                            }
                            finally
                            {
                                // The reader is closed in finally whether or not the file parsed.
                                if (reader != null)
                                {
                                    reader.Close();
                                    reader = null;
                                }
                            }
                            continue;
                        }
                        else
                        {
                            // A file that is neither .txt nor .xml sets isNotFile. That makes the
                            // completion handler show the wrong-file message unless the failure
                            // list is open.
                            ErrowText = "文件格式错误";
                            isNotFile = true;
                            invoiceBackFillCheckModel = new InvoiceBackFillCheckModel();
                            invoiceBackFillCheckModel.Msg =  "文件格式错误";
                            _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                            continue;
                        }
                        // Reached only by XML files that parsed without an exception.
                        if (isFx)
                        {
                            dtCheck.Rows.Remove(dr);
                        }
                        else
                        {
                            _invoiceBackFillCheckModels.Add(invoiceBackFillCheckModel);
                        }
                    }
                    // When nothing parsed and no statements were built, the run is marked as a
                    // wrong-file failure and ends before any database write.
                    if (numSuccess == 0 && dtCheck.Rows.Count == 0 && strSql.Count == 0)
                    {
                        isNotFile = true;
                        IsReadInSuccess = false;
                        return;
                    }

                    if (backGroundWorker.CancellationPending)
                    {
                        return;
                    }
                    if (strSql.Count > 0)
                    {
                        // The statements from table-based XML run in one call. Its result is kept
                        // in isFXSucess, which the completion handler ORs with the main success
                        // flag.
                        isFXSucess = invoiceDataLogic.UserDefineExecute(strSql);
                        if (!isFXSucess)
                        {
                            ErrowText = "导入失败，请检查后重试！";
                        }
                    }

                    // The failure list opens only when numSuccess differs from the number of files
                    // and at least one model is 开具失败. numSuccess counts text lines, so one text
                    // file with two successful lines and one failed line compares 2 against 1 and
                    // opens the list. The method returns here, and the invoice update waits for
                    // GoOnCommand.
                    if (numSuccess != path.Length && _invoiceBackFillCheckModels.Count(c => c.Jg == "开具失败") > 0)
                    {
                        var msgList = _invoiceBackFillCheckModels.Where(c => c.Jg == "开具失败").ToList();
                        // The bound collection and the flyout flag are replaced on the UI thread
                        // through the dispatcher.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            IsOpenFlyStatus = true;
                            InvoiceBackFillCheckModels = new ObservableCollection<InvoiceBackFillCheckModel>(msgList);
                        }));
                        return;
                    }
                }
                else
                {
                    isGoOn = true;
                }
                // A cancel requested during parsing, or while the failure list was open, stops
                // here before any invoice update.
                if (backGroundWorker.CancellationPending)
                {
                    return;
                }
                // numSuccess is the parse pass's count. On a continue pass it still holds the
                // value from that pass.
                if (numSuccess != 0)
                {
                    List<string> strSqls = new List<string>();
                    HtRows = dtCheck.Rows.Count;
                    foreach (DataRow drdt in dtCheck.Rows)
                    {
                        if (drdt["jg"].ToString() == "开具成功")
                        {
                            // Single quotes are doubled before each serial is wrapped in quotes.
                            // For example, serials A1 and B'2 produce ,'A1','B''2'.
                            lshBgd.Append(string.Format(",'{0}'", drdt["lsh"].ToString().Replace("'", "''")));
                            ckbgdFillInvNo.Add(new ckbgd_fp() 
                            {
                                fplsh = drdt["lsh"].ToString(),
                                fp_dm = drdt["fp_dm"].ToString(),
                                fp_no = drdt["fp_no"].ToString()
                            });
                            HtSuccessRows++;

                            // Each statement from UpdateDeclarationInvoice gets a trailing
                            // semicolon. All of them run in one ExcuteSql call, and a positive
                            // result marks success.
                            strSqls.Add(
                                invoiceDataLogic.UpdateDeclarationInvoice(
                                drdt["lsh"].ToString(),
                                drdt["fp_dm"].ToString(),
                                drdt["fp_no"].ToString(),
                                drdt["kprq"].ToString(),
                                drdt["fp_mw"].ToString(),
                                drdt["jym"].ToString())
                                + ";");
                        }
                    }
                    dtCheck.Dispose();

                    if (strSqls.Count() > 0)
                    {
                        num = invoiceDataLogic.ExcuteSql(strSqls);
                        if (num > 0)
                        {
                            IsReadInSuccess = true;
                        }
                        else
                        {
                            // A result of zero or less sets the message about missing serials in
                            // 导出发票查询表.
                            ErrowText = "“导出发票查询表”中，没有对应的发票流水号！";
                        }
                    }
                    else
                    {
                        ErrowText = "“导出发票查询表”中，没有对应的发票流水号！";
                    }
                }
                else
                {
                    // With no successful invoice, the failure side of IsReadInSuccess runs. The
                    // t_ckbgd_info step below can still run for XML remark entries.
                    IsReadInSuccess = false;
                }


                // Rebuilds t_ckbgd_info.inv_no. Rows found by the successful serials are merged
                // with entries from XML remarks, serial matches take the newly imported code and
                // number, and numbers for the same bgd_no are joined with '/'.
                if (lshBgd.Length > 0 || ckbgdFillInvNoList.Count > 0)
                {
                    List<ckbgd_fp> ckbgdFillBgd = new List<ckbgd_fp>();
                    if (lshBgd.Length > 0)
                    {
                        // Remove(0, 1) drops the leading comma, so the argument reads 'A1','B2'.
                        // It also changes lshBgd itself.
                        ckbgdFillBgd = invoiceDataLogic.GetCkbgdFpBgdInFplsh(lshBgd.Remove(0, 1).ToString()).ToList();
                    }
                    if (ckbgdFillInvNoList.Count > 0)
                    {
                        ckbgdFillInvNoList.ForEach(c =>
                        {
                            ckbgdFillBgd.Add(c);
                        });
                    }
                    // Entries whose fplsh matches a successful row take that row's fp_dm and
                    // fp_no. Entries without a match keep the values they had.
                    ckbgdFillBgd.ForEach(c =>
                    {
                        var bbb = ckbgdFillInvNo.Where(a => a.fplsh == c.fplsh);
                        if (ckbgdFillInvNo.Where(a => a.fplsh == c.fplsh).Any())
                        {
                            c.fp_dm = bbb.First().fp_dm;
                            c.fp_no = bbb.First().fp_no;
                        }
                    });
                    // 去除t_ckbgd_info中重复的bgd_no，并整理fp_no
                    var dataList_RW = from dt1 in ckbgdFillBgd.Distinct().ToList()
                                      group dt1 by dt1.bgd_no into tt
                                      from dt2 in tt.DefaultIfEmpty()
                                      where tt.Count() > 1
                                      select new
                                      {
                                          dt2
                                      };
                    Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();

                    // The first entry for a bgd_no seeds its value with fp_no. A later fp_no not
                    // yet in the '/'-separated list is inserted after the first element that
                    // shares its first four characters, with those four dropped; otherwise it is
                    // appended whole. The result is cut to 30 characters.
                    foreach (var roRe in dataList_RW)
                    {
                        if (dictionary.ContainsKey(roRe.dt2.bgd_no))
                        {
                            string value = dictionary[roRe.dt2.bgd_no];
                            string[] valuelist = value.Split('/');
                            StringBuilder s_fp_no = new StringBuilder();
                            if (!valuelist.Contains(roRe.dt2.fp_no))
                            {
                                bool isCheck = false;
                                int ind = 0;
                                foreach (string str in valuelist)
                                {
                                    if (s_fp_no.Length > 0)
                                    {
                                        s_fp_no.Append("/");
                                    }
                                    s_fp_no.Append(str);
                                    ind++;
                                    // For example, value 12345678 with new number 12349999 gives
                                    // 12345678/9999, while 56781111 gives 12345678/56781111. An
                                    // fp_no shorter than four characters makes Substring throw,
                                    // which ends the method in the outer catch.
                                    if (isCheck == false && str.StartsWith(roRe.dt2.fp_no.Substring(0, 4)))
                                    {
                                        s_fp_no.Append("/" + roRe.dt2.fp_no.Substring(4));
                                        isCheck = true;
                                    }
                                    if (ind == valuelist.Length && !isCheck)
                                    {
                                        s_fp_no.Append("/" + roRe.dt2.fp_no);
                                    }
                                }
                                dictionary[roRe.dt2.bgd_no] = s_fp_no.Length > 30 ? s_fp_no.ToString().Substring(0, 30) : s_fp_no.ToString();
                            }
                        }
                        else
                        {
                            dictionary.Add(roRe.dt2.bgd_no, roRe.dt2.fp_no);
                        }
                    }
                    if (dictionary.Count() > 0)
                    {
                        List<string> a_str = new List<string>();
                        foreach (var kvt in dictionary)
                        {
                            // Quotes in both values are doubled. In the WHERE clause, a
                            // one-character spxh gets a leading 0, and longer values are used as
                            // they are.
                            a_str.Add(string.Format("UPDATE t_ckbgd_info SET inv_no='{0}' WHERE bgd_no||'0'||case when length(spxh)=1 then '0'||spxh else spxh end ='{1}';", kvt.Value.Replace("'", "''"), kvt.Key.Replace("'", "''")));

                        }

                        if (a_str.Count() > 0)
                        {
                            // Its return value is not used. Success reporting depends only on the
                            // earlier writes.
                            invoiceDataLogic.ExcuteSql(a_str);
                        }
                    }
                }
            }
            catch (XmlException)
            {

                // Both catches end the method and leave their message in ErrowText for the
                // completion handler. The general catch writes the exception only to the console.
                ErrowText = "导入的文件格式错误，系统无法解析！";
            }
            catch (Exception eex)
            {
                Console.WriteLine(eex.ToString());
                ErrowText = "导入失败，请检查后重试！";
            }
        }

        /// <summary>
        /// readInRows and readInTGRows feed only the ImportDataRows text.
        /// </summary>
        int readInRows = 0;
        int readInTGRows = 0;
        /// <summary>
        /// isFXSucess holds the result of the table-based XML statements. isNotFile marks a run
        /// with a wrong file type or nothing parsed.
        /// </summary>
        bool isFXSucess=false;
        bool isNotFile = false;

        #region 处理通知

        private void OnBackgroundWorker()
        {
            backGroundWorker = new BackgroundWorker();
            backGroundWorker.WorkerReportsProgress = true;
            // WorkerSupportsCancellation must be true; otherwise CancelAsync throws
            // InvalidOperationException.
            backGroundWorker.WorkerSupportsCancellation = true;
            backGroundWorker.DoWork += new DoWorkEventHandler(bgMeet_DoWork);
            backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgMeet_RunWorkerCompleted);
        }

        private void bgMeet_DoWork(object sender, DoWorkEventArgs e)
        {
            // The busy border is shown through the dispatcher because DoWork runs on a thread-pool
            // thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BorderThicknessVisibility = Visibility.Visible;
            }));
            SetDsFptj();
            if (backGroundWorker.CancellationPending)
            {
                // Setting e.Cancel makes the completion handler see e.Cancelled, so it only hides
                // the border.
                e.Cancel = true;
            }
            backGroundWorker.CancelAsync();
            if (backGroundWorker.CancellationPending)
            {
                backGroundWorker.Dispose();
            }
        }
        private void bgMeet_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                BorderThicknessVisibility = Visibility.Collapsed;
                return;
            }
            // While the failure list is open, nothing is done here, and the border stays visible
            // until GoOnCommand starts the next pass.
            if (!IsOpenFlyStatus)
            {
                BorderThicknessVisibility = Visibility.Collapsed;
                if (isNotFile)
                {
                    ImportDataErrowString = "导入的文件不正确，请选择正确文件！";
                    ErrowDetailVisibility = Visibility.Visible;
                    //发票详情弹窗控制
                    IsOpenFlyImportDataErrow = true;
                    return;
                }

                // Any message left in _errowText takes precedence over success. Setting
                // IsReadInSuccess false also copies that message into ImportDataErrowString and
                // opens the flyout.
                if (_errowText.Length > 0)
                {
                    IsReadInSuccess = false;
                    ImportDataErrowString = _errowText;
                    ErrowDetailVisibility = Visibility.Visible;
                    //发票详情弹窗控制
                    IsOpenFlyImportDataErrow = true;
                    return;
                }

                // Success means either a positive ExcuteSql result from the update phase or a
                // successful run of the table-based XML statements.
                IsReadInSuccess = _isReadInSuccess || isFXSucess;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                    // The lower-right message window's view model is taken from its DataContext. A
                    // failure sets the failure text and closes the dialog with false.
                    var lowerRightMsgs = new WinLowerRightMsg(true);
                    var msgViewModel = (LowerRightMsgViewModel)lowerRightMsgs.DataContext;
                    msgViewModel.Title = "操作完成";
                    msgViewModel.IsEnableClick = false;
                    if (!IsReadInSuccess)
                    {
                        msgViewModel.Text = "发票回填失败!";
                        msgViewModel.ShowState = ShowState.Failure;
                        if (thisWindows!=null)
                        {
                            thisWindows.DialogResult = false;
                        }
                        lowerRightMsgs.Show();
                        return;
                    }

                    msgViewModel.Text = "发票回填成功!";
                    // For example, 5 dtCheck rows with 3 successful ones give
                    // 成功回填3条数据,跳过2条开票失败数据!. When only table-based XML files were imported, both
                    // counts are 0 and the text reads 成功回填0条数据!.
                    int no_Success = HtRows - HtSuccessRows;
                    if (no_Success > 0)
                    {
                        msgViewModel.ExplainText = string.Format("成功回填{0}条数据,跳过{1}条开票失败数据!", HtSuccessRows, no_Success);
                    }
                    else
                    {
                        msgViewModel.ExplainText = string.Format("成功回填{0}条数据!", HtSuccessRows);
                    }
                    if (thisWindows != null)
                    {
                        thisWindows.DialogResult = true;
                    }
                    lowerRightMsgs.Show();
                }));
            }
        }
        #endregion

        /// <summary>
        /// 解析开具结果文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string SolveXml(string filename)
        {
            // Reads the file with Encoding.Default and returns its text with &, <, >, ' and \"
            // inside element text escaped, so DataSet.ReadXml can parse values that contain those
            // characters. The text is cut at each closing-tag marker, and each piece is handled on
            // its own.
            string originStr = string.Empty;
            using (StreamReader sr = new StreamReader(filename, Encoding.Default))
            {
                originStr = sr.ReadToEnd();
            }

            String tmpString = string.Empty;
            // Every </ becomes ☆, and the text is split there. Chunk a+1 then begins with the name
            // of the tag closed at the end of chunk a.
            originStr = originStr.Replace("</", "☆");      //以节点结束符为界拆分
            string[] sArray = originStr.Split(new[] { '☆' });
            for (int a = 0; a < sArray.Length - 1; a++)    //对从XML文件分割得到的节点进行循环处理，得到分节点首部包含'<'，尾部包含'>'的xml子串
            {

                bool splitTrue = false;
                // A chunk lacking any > gets one appended so the tag name can be cut. It is
                // removed again at the end of the step, and that step adds no </.
                if (sArray[a + 1].IndexOf(">") < 0)       //当前处理节点不包含'>'字符，即不是完整xml结构节点
                {
                    sArray[a + 1] = sArray[a + 1] + ">";  //给节点尾部加上'>',成为完整xml结构节点
                    splitTrue = true;                     //获取该段处理为完整xml结构标识
                }
                string strName = sArray[a + 1].Substring(0, sArray[a + 1].IndexOf(">"));  //在当前处理节点中，得到节点名称，

                string strXmlHead = "";     //XML头Head
                string strXmlBody = "";     //XML正文Body
                // Each chunk is split into its opening tag and the text that follows it, using the
                // tag name taken from the next chunk. Only that text is escaped. For example,
                // "<A>x&y" followed by "A>" gives "<A>x&amp;y</".
                if (sArray[a].IndexOf("<" + strName + ">") < 0)            //if：当前节点杂字符虚拟换行起始，无内容节点可提取，直接赋值
                {
                    strXmlHead = sArray[a];
                    strXmlBody = "";
                }
                else
                {
                    strXmlHead = sArray[a].Substring(0, sArray[a].IndexOf("<" + strName + ">") + strName.Length + 2);    //当前节点可切块成为节点Head
                    strXmlBody = sArray[a].Substring(sArray[a].IndexOf("<" + strName + ">") + strName.Length + 2);      //当前节点可切块成为节点Body
                }

                // ReplaceXml also trims, so leading and trailing whitespace in element values is
                // removed.
                strXmlBody = ReplaceXml(strXmlBody);      //调用替换方法替换Body中的XML特殊符

                if (splitTrue)                     //当前节点为完整节点
                {
                    tmpString = tmpString + strXmlHead + strXmlBody;   //Head+Body衔接为完整节点信息
                    sArray[a + 1] = sArray[a + 1].Substring(0, sArray[a + 1].IndexOf(">")); //上面为了后续判断，替换的节点将替换一部分信息，现重新恢复
                }
                else                               //当前节点为不完整节点
                {
                    tmpString = tmpString + strXmlHead + strXmlBody + "</";   //Head+Body，重新给字符串添加标签结束符
                }
            }
            // The last chunk, holding the final closing tag name and anything after it, is
            // appended unchanged.
            tmpString = tmpString + sArray[sArray.Length - 1];
            return tmpString;
        }

        /// <summary>
        /// 修改字符串中的XML特殊符
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns></returns>
        public static string ReplaceXml(string input)
        {


            // Escapes the five XML special characters in a text value. Null gives an empty string.
            if (input == null)
            {
                input = "";
                return input;
            }
            // When an entity appears anywhere in the text, it is unescaped first, so existing
            // entities are not escaped twice.
            if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0 || input.IndexOf("&apos;") >= 0 || input.IndexOf("&quot;") >= 0)     //不能重复替换符换
            {
                // For example, a &amp; b & c becomes a & b & c here, and a &amp; b &amp; c after
                // the second block. &quot; is turned into a backslash followed by a quote, the
                // form the second block escapes.
                input = input.Trim().Replace("&amp;", "&");
                input = input.Trim().Replace("&lt;", "<");
                input = input.Trim().Replace("&gt;", ">");
                input = input.Trim().Replace("&apos;", "'");
                input = input.Trim().Replace("&quot;", "\\\"");
            }
            input = input.Trim().Replace("&", "&amp;");          //先换&,只能先&后<,其他无要求，后替换符避免替换了先替换符的符换内容
            input = input.Trim().Replace("<", "&lt;");           //&lt;代表<
            input = input.Trim().Replace(">", "&gt;");           //&gt;代表>
            input = input.Trim().Replace("'", "&apos;");         //&apos;代表'
            // Only the two-character sequence backslash-quote is replaced, and the backslash is
            // consumed, so a\"b becomes a&quot;b. A bare double quote stays as it is.
            input = input.Trim().Replace("\\\"", "&quot;");            //&quot;代表\"
            return input;
        }

        /// <summary>
        /// 获取报关数/内销单号为begin后的数字字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string getBgdNxStr(string str)
        {
            // Returns the leading run of characters for which char.IsNumber is true, stopping at
            // the first other character. For example, 123456abc gives 123456, and an empty or
            // letter-first string gives empty. IsNumber also accepts non-ASCII digits such as
            // full-width ones.
            string tear = string.Empty;
            foreach (char chr in str)
            {
                if (char.IsNumber(chr))
                {
                    tear = tear + chr;
                }
                else
                {
                    break;
                }
            }
            return tear;
        }
    }
}
