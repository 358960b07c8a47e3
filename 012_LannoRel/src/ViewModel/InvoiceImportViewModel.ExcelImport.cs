/*
 * Imports invoice rows from .xls workbooks into the vat_invoice store, and exports a blank
 * workbook template, as one part of the InvoiceImportViewModel partial class. FileImportEvent
 * stores the chosen path in the static file field. Excel_Import, or Excel_Import1 for one table
 * size, reads that path through ExcelHelper, turns each row into a VatInvoice with
 * AddToVatInvoiceList, and copies the kept invoices into a table shaped by GetTemplateDataSet. It
 * then merges in rows from InvoiceDataLogic.Get_fp_ds_dm_no, filters them and inserts each one
 * through InvoiceDataLogic. The vatInvoiceList field and the AddToVatInvoiceListCompleted flag are
 * shared by these steps and are reset at the start of every import, so the steps must run in this
 * order. The busy object and LoadingMessage drive the waiting indicator; both import methods set
 * them through the UI Dispatcher and clear them in their finally blocks.
 */
#region Using

using Entities.InvoiceEntities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using SeldaLix;
using WelveLio;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;

using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.Generic;
using Microsoft.Win32;

#endregion

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票录入模块
    /// </summary>
    public partial class InvoiceImportViewModel : ObservableObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public InvoiceImportViewModel()
        {
            // Collects the fp_dm plus fp_no key of every invoice whose insert affected no rows.
            // Nothing in this file clears it, so keys pile up over repeated imports for the life
            // of the view model.
            Temp_failзаature = new List<string>();

            // busy carries the IsBusy flag that Excel_Import, Excel_Import1 and
            // BackgroundWorker_RunWorkerCompleted toggle. Any property change on it asks
            // ViewModelCommandManager to re-query command state, so command availability is
            // re-evaluated whenever the import starts or stops.
            busy = new ObservableObject();
            busy.PropertyChanged += (s, e) =>
            {
                ViewModelCommandManager.InvalidateRequerySuggested();
            };
            // One worker per view model, created here with default settings; FileImportEvent turns
            // on progress and cancellation support and attaches the handlers each time files are
            // picked.
            BackgroundWorker = new BackgroundWorker();
        }

        #region Fields

        bool isFirstLoad = true;

        /// <summary>
        /// Waiting text for the scanning and database phases; AddToVatInvoiceList puts it above its
        /// per-row progress line, and Excel_Import shows it alone before inserting.
        /// </summary>
        const string string_Msg = "ExcelПроисходит сканирование，Подождите секунду！";

        public ObservableObject busy { get; private set; }

        /// <summary>
        /// Set once in the constructor; the private setter keeps callers from swapping in another
        /// worker after FileImportEvent has attached handlers to this one.
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; private set; }

        /// <summary>
        /// Resolves the dispatcher that the Invoke calls in the import methods marshal onto. When a
        /// WPF Application exists it is that application's UI dispatcher; otherwise it is the
        /// dispatcher of whichever thread reads the property, so the calls still have a target.
        /// </summary>
        Dispatcher Dispatcher
        {
            get
            {
                return Application.Current == null
                    ? Dispatcher.CurrentDispatcher
                    : Application.Current.Dispatcher;
            }
        }

        #endregion Fields

        #region Public Members

        static bool CheckData
        {
            get { return true; }
        }

        #endregion Public Members

        #region Private Helpers
        /// <summary>
        /// 导出Excel模版按钮
        /// </summary>
        public void ToExportModuleEvent()
        {
            string sfilename = "";
            // Shows the sheet-selection window with a fixed csfilename and reads back file_save,
            // the template file name chosen there; an empty result ends the method before any save
            // dialog appears.
            ETRIMP_ControlLibrary.WinfrmSaveSheetSelect winfrmSaveSheet = new ETRIMP_ControlLibrary.WinfrmSaveSheetSelect();
            winfrmSaveSheet.csfilename = "ver.1.17.exportInvoice";
            winfrmSaveSheet.ShowDialog();
            sfilename = winfrmSaveSheet.file_save;
            if (string.IsNullOrEmpty(sfilename))
            {
                return;
            }

            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "Excel file (*.xls)|*.xls";
            // The save dialog's filter index comes from the sheet window's selected_index; the
            // dialog itself offers only the .xls filter.
            saveFileDlg.FilterIndex = winfrmSaveSheet.selected_index;
            if ((bool)saveFileDlg.ShowDialog())
            {
                // The chosen path goes into the static file field, the same field Excel_Import and
                // Excel_Import1 read. An export therefore changes the path a later import would
                // read until FileImportEvent sets it again.
                file = saveFileDlg.FileName;
                string sRootpath = AppDomain.CurrentDomain.BaseDirectory;

                // The source template lives in the SAT_templetFiles folder under the application
                // base directory, under the name chosen in the sheet window.
                string srcfilename = sRootpath + @"\SAT_templetFiles\" + sfilename;

                // The overwrite flag is true, so an existing file at the chosen path is replaced
                // without a prompt.
                System.IO.File.Copy(srcfilename, file, true);
                MessageBox.Show(string.Format("Шаблоны файлов xls Успешно экспортированы, местоположение: {0}", file));
            }
        }

        /// <summary>
        /// 导入发票文件按钮
        /// </summary>

        static string file = "";
        /// <summary>
        /// Lets the user pick one or more .xls files, wires the worker handlers and passes every
        /// selected path to InvoiceImport as one newline-joined string. Any exception on this path
        /// is logged, not shown.
        /// </summary>
        public void FileImportEvent()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "Excel 工作簿(*.xls)|*.xls;";
            // With several files selected, file receives only FileName, which is the first
            // selected path, while all paths go into the joined string handed on.
            openFileDlg.Multiselect = true;
            if ((bool)openFileDlg.ShowDialog())
            {
                try
                {
                    BackgroundWorker.WorkerReportsProgress = true;
                    BackgroundWorker.WorkerSupportsCancellation = true;
                    // Each handler is removed before it is added. Removing a handler that was
                    // never added does nothing, so this keeps exactly one subscription however
                    // many times files are picked, and one worker run calls bw_DoWork and the
                    // completion handler once each.
                    BackgroundWorker.DoWork -= new DoWorkEventHandler(bw_DoWork);
                    BackgroundWorker.DoWork += new DoWorkEventHandler(bw_DoWork);
                    BackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                    BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

                    // Both filter-index branches do the same work. Example: picking a.xls and
                    // b.xls gives "a.xls\r\nb.xls\r\n", with a line break after the last path as
                    // well.
                    if (openFileDlg.FilterIndex == 1)
                    {

                        file = openFileDlg.FileName;
                        string fullNames = "";
                        foreach (string s in openFileDlg.FileNames)
                            fullNames += s + "\r\n";
                        InvoiceImport(fullNames);

                    }
                    else
                    {
                        file = openFileDlg.FileName;
                        string fullNames = "";
                        foreach (string s in openFileDlg.FileNames)
                            fullNames += s + "\r\n";
                        InvoiceImport(fullNames);
                    }
                }
                catch (Exception ex)
                {
                    // The view model's ToString is passed to the log as the context of the
                    // failure.
                    CommonFunctions.WriteExceptionLog(ex, this.ToString());
                }
            }
        }
        /// <summary>
        /// Copy of the raw sheet table, stored only after an import reaches its final insert step.
        /// </summary>
        DataTable dt_show_import;
        /// <summary>
        /// Worker entry point: runs Excel_Import on the worker thread. Excel_Import catches its own
        /// exceptions, so only something escaping it reaches this catch. That exception is logged,
        /// and LoadingMessage is set to a fixed notice pointing the user to the error check.
        /// </summary>
        public void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Excel_Import();
            }
            catch (Exception ex)
            {
                LoadingMessage = "See«Проверять错误»";
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, this.ToString());
                return;
            }
        }

        /// <summary>
        /// Raised when the worker finishes. The indicator is cleared only if it is still on,
        /// because Excel_Import's finally block normally switches it off before the worker
        /// completes.
        /// </summary>
        public void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (busy.IsBusy)
            {
                busy.IsBusy = false;
                LoadingMessage = "";
            }
        }

        /// <summary>
        /// Working list shared by the import methods. Each import clears and replaces it,
        /// AddToVatInvoiceList fills it, and the filters narrow it. The insert step then appends
        /// converted rows to it and inserts every entry, after which it is set to null.
        /// </summary>
        List<VatInvoice> vatInvoiceList = new List<VatInvoice>();


        /// <summary>
        /// 查看支持的发票种类按钮
        /// </summary>
        public void ToShowModuleEvent()
        {
            // Opens the supported-invoice-kinds window modally and waits for it to close; nothing
            // is read back from it.
            ETRIMP_ControlLibrary.winShowKindOfInvoice.winSupportInvoiceKind winshow = new ETRIMP_ControlLibrary.winShowKindOfInvoice.winSupportInvoiceKind();
            winshow.ShowDialog();
        }

        /// <summary>
        /// 数据强制上传税控器
        /// </summary>
        public void ForceUploadInvocieEvent()
        {
            // Only an explicit Yes reaches UploadInvoice, which is called with a null argument; No
            // closes the prompt with no further action.
            MessageBoxResult msgResult = MessageBox.Show("надеется продолжить? Эта операция будет загружать скачанные данные на жесткий диск.", "ПОДСКАЗКА", MessageBoxButton.YesNo);
            if (msgResult == MessageBoxResult.Yes)
            {
                UploadInvoice(null);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的特殊字符
        /// </summary>
        static string EscapeSql(string value)
        {
            // Doubles each backslash and then each single quote, so a value can sit inside a
            // quoted literal in the hand-built SQL of Excel_Import1; null becomes an empty string.
            // Example: O'Brien\a becomes O''Brien\\a. Doubling quotes adds no backslashes, so
            // doing the quotes second changes nothing already escaped.
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 发票录入信息表数据
        /// </summary>
        public void Excel_Import()
        {

            // The whole import runs in one try. Any exception not handled further in is logged
            // here. The finally clears the indicator on every exit, including each early return
            // and the hand-off to Excel_Import1.
            try
            {
                if (busy != null)
                {
                    // Dispatcher.Invoke blocks this thread until the UI thread has run the action,
                    // queued at Render priority. The indicator and message are therefore set
                    // before the file is read.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = true;
                        LoadingMessage = "正в этом проблема импорта，Подождите секунду……";

                    }), System.Windows.Threading.DispatcherPriority.Render);
                }


                if (vatInvoiceList != null)
                {
                    // Clearing the old list and then replacing it a few lines down leaves nothing
                    // from an earlier import in the working list.
                    vatInvoiceList.Clear();
                }
                // ExcelHelper receives three candidate sheet names; which of them it reads and how
                // it builds the table is decided inside ExcelHelper.
                List<string> sSheetName = new List<string>();
                sSheetName.Add("发票机读代码衔接表");
                sSheetName.Add("全量版发票机读代码衔接表");
                sSheetName.Add("TSJH");
                ExcelHelper ExcelHelper = new ExcelHelper();
                DataTable table_show_import = ExcelHelper.ExcelImport(file, sSheetName);
                // The flag is reset before AddToVatInvoiceList runs, so a success left over from
                // an earlier import cannot let this one pass the checks below.
                AddToVatInvoiceListCompleted = false;
                vatInvoiceList = new List<VatInvoice>();

                // A table of exactly 33 rows is handed to Excel_Import1, which rereads the same
                // file with ExcelImport1 and adds the op_fpcode check. This method then returns at
                // once, and its own finally clears the indicator again after Excel_Import1's
                // finally has done so.
                if (table_show_import.Rows.Count == 33)
                {
                    Excel_Import1();
                    return;
                }

                // Errors that ExcelHelper gathered while reading stop the import. They are joined
                // one per line, shown, and logged as a single exception.
                List<ExcelImportErrorInfo> exceptionInfos = ExcelHelper.exceptionInfos;

                if (exceptionInfos != null && exceptionInfos.Count > 0)
                {
                    StringBuilder sb_error = new StringBuilder();
                    foreach (ExcelImportErrorInfo import_error in exceptionInfos)
                    {
                        sb_error.AppendLine(import_error.ErrInfo);
                    }
                    MessageBox.Show(sb_error.ToString());
                    CommonFunctions.WriteExceptionLog(new Exception(sb_error.ToString()), this.ToString());
                    return;
                }
                // No rows read means nothing to import; the user gets a message and the same text
                // is logged.
                if (table_show_import == null || table_show_import.Rows.Count == 0)
                {
                    MessageBox.Show("Файл был отсканирован.Не удалось получить данные!");
                    CommonFunctions.WriteExceptionLog(new Exception("Файл был отсканирован.Не удалось получить данные！"), this.ToString());
                    return;
                }
                // Only these three headers are checked up front. AddToVatInvoiceList reads other
                // headers as well, and a missing one of those fails inside its catch instead of
                // here.
                if (table_show_import.Columns.Contains("Идентификационный номер продавца") == false ||
                    table_show_import.Columns.Contains("Налоги уплаченны продавцом") == false ||
                    table_show_import.Columns.Contains("тип") == false)
                {
                    MessageBox.Show("Срочные отсутствующие столбцы, пожалуйста, проверьте策。");
                    return;
                }

                // The template supplies the column layout that the kept invoices are copied into;
                // GetTemplateDataSet returns null when building it fails, which stops the import
                // here.
                DataSet dsTemplateDataSet = GetTemplateDataSet();
                if (dsTemplateDataSet == null || dsTemplateDataSet.Tables == null || dsTemplateDataSet.Tables.Count == 0)
                {
                    MessageBox.Show("Экспорт шаблона данных не удалось!");
                    return;
                }
                // AddToVatInvoiceList sets the flag true only after every row is read. On an
                // exception it nulls vatInvoiceList and leaves the flag false, so the second check
                // turns that failure into a message.
                if (AddToVatInvoiceListCompleted == false)
                {
                    this.AddToVatInvoiceList(table_show_import);
                }
                if (AddToVatInvoiceListCompleted == false)
                {
                    MessageBox.Show("Заполнение экспорта шаблона данных!");
                    return;
                }
                if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                {
                    MessageBox.Show("Файл успешно сканирован, но в файле не было найдено никаких данных!");
                    return;
                }
                // Keeps only invoices whose import_num text is not "0"; the filter after it then
                // applies the code-and-number rule described in its comment.
                vatInvoiceList = this.vatInvoiceList.Where(a => a.import_num != "0").ToList();
                //排除没有发票代码或者没有发票号码的记录
                vatInvoiceList = this.vatInvoiceList.Where(a => string.IsNullOrEmpty(a.fp_dm) == false && string.IsNullOrEmpty(a.fp_no) == false).ToList();
                DataTable undetectability = new DataTable();
                undetectability.Clear();
                // Clone copies the template's columns but none of its rows. The assignment
                // replaces the empty table made just above, so undetectability starts empty with
                // the 25 text columns from GetTemplateDataSet.
                undetectability = dsTemplateDataSet.Tables[0].Clone();
                // Each kept VatInvoice becomes one row of undetectability. The template columns
                // have no DataType, so they default to string, and amounts, dates and fpzt are
                // stored as text here and parsed back further down.
                foreach (VatInvoice fpxx in vatInvoiceList)
                {
                    DataRow emptyRow = undetectability.NewRow();
                    emptyRow["fp_dm"] = fpxx.fp_dm;
                    emptyRow["fp_no"] = fpxx.fp_no;
                    emptyRow["kprq"] = fpxx.kprq;
                    emptyRow["jym"] = fpxx.jym;
                    emptyRow["je"] = fpxx.je;
                    emptyRow["se"] = fpxx.se;
                    emptyRow["fpzt"] = fpxx.fpzt;
                    emptyRow["sbyt_dm"] = fpxx.sbyt_dm;
                    emptyRow["xhfsbh"] = fpxx.xhfsbh;
                    emptyRow["gfsbh"] = fpxx.gfsbh;
                    emptyRow["gmf_zh"] = fpxx.gmf_zh;
                    emptyRow["xsf_zh"] = fpxx.xsf_zh;
                    emptyRow["xhfmc"] = fpxx.xhfmc;
                    emptyRow["gfmc"] = fpxx.gfmc;
                    emptyRow["hjje"] = fpxx.hjje;
                    emptyRow["hjse"] = fpxx.hjse;
                    emptyRow["bz"] = fpxx.bz;
                    emptyRow["readin_da"] = fpxx.readin_da;
                    emptyRow["readin_source"] = fpxx.readin_source;
                    emptyRow["gfswsbh"] = fpxx.gfswsbh;
                    emptyRow["xfswsbh"] = fpxx.xfswsbh;
                    emptyRow["txfs"] = fpxx.txfs;
                    emptyRow["fpcode_ID"] = fpxx.fpcode_ID;
                    emptyRow["sl"] = fpxx.sl;
                    emptyRow["gxcd"] = fpxx.gxcd;
                    undetectability.Rows.Add(emptyRow);
                }

                //导入到数据库中
                if (vatInvoiceList.Count > 0)
                {
                    // Switches the waiting text to string_Msg for the database phase; Invoke again
                    // blocks until the UI thread has applied it.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = true;
                        LoadingMessage = string_Msg;

                    }), System.Windows.Threading.DispatcherPriority.Render);

                    // Only the first invoice's txfs picks the path for the whole file. Either of
                    // the two listed values sends every row through the batching loop; any other
                    // value sends them through the single pass further down.
                    string vStyle = vatInvoiceList[0].txfs;
                    if (vStyle == "数电票发票数据" || vStyle == "SHD_全电发票") //数电 
                    {
                        //用以存放数据的表
                        DataTable dt_dzp_undetectability = undetectability.Clone();

                        // Batches end at index 0, at every multiple of 100 and at the last index.
                        // Trace with 250 rows: i=0 imports a batch of one row, i=100 imports rows
                        // 1 to 100, i=200 imports rows 101 to 200, and i=249 imports rows 201 to
                        // 249 and returns. With a single row, index 0 is also the last index, so
                        // the last-row branch runs and no info.xls prompt appears.
                        for (int i = 0; i < undetectability.Rows.Count; i++)
                        {
                            // ImportRow copies the row and its values into the batch table; the
                            // source row stays in undetectability.
                            dt_dzp_undetectability.ImportRow(undetectability.Rows[i]);
                            //如果是最后一行，则进行导入数据库，不管有没有info文件
                            if (i == undetectability.Rows.Count - 1)
                            {
                                InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                                // Merge appends the query result to this batch. The table has no
                                // primary key, so rows are added, not matched. Columns the batch
                                // lacks are added to its schema, which is the only route by which
                                // a column outside the template, such as op_fpcode_ID read below,
                                // can reach these rows.
                                dt_dzp_undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                                StringBuilder sb_dm_no = new StringBuilder();

                                // Rows from the file and rows from the merged query pass the same
                                // filters. A row is skipped when its readin_source is one of two
                                // excluded labels, or when its fpzt text differs from the single
                                // accepted status string.
                                foreach (DataRow dr in dt_dzp_undetectability.Rows)
                                {
                                    if (dr == null)
                                    {
                                        continue;
                                    }
                                    if (dr["readin_source"].ToString() == "低温计")
                                    {
                                        continue;
                                    }
                                    if (dr["readin_source"].ToString() == "扩展程序抓票")
                                    {
                                        continue;
                                    }
                                    if (dr["fpzt"].ToString() != "正常")
                                    {
                                        continue;
                                    }
                                    // A negative value in any of je, se, hjje or hjse skips the
                                    // row and logs its code, number and four amounts in sb_dm_no;
                                    // that list is shown after the insert pass.
                                    if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                    {
                                        sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",налоги：" + dr["hjse"].ToString() + "\r\n");
                                        continue;
                                    }

                                    VatInvoice InvoiceM = new VatInvoice();

                                    InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                    InvoiceM.fp_no = dr["fp_no"].ToString();
                                    // kprq and the amounts are parsed back from text. A value the
                                    // parsers cannot read throws, the outer catch logs it, and the
                                    // import stops with no result message.
                                    InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                    InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                    InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                    InvoiceM.readin_da = DateTime.Now;
                                    // sl is se divided by je, rounded to two places with halves
                                    // away from zero. Example: se 1.25 and je 10 give 0.125, which
                                    // is stored as 0.13. A je of zero makes the division throw,
                                    // and the outer catch ends the import.
                                    InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                    InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                    //发票校验信息
                                    InvoiceM.jym = dr["jym"].ToString();
                                    // Always 0 on this path, because rows with any other status
                                    // text were skipped above.
                                    InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                    InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                    // Reads op_fpcode_ID, which only the merge can bring in, not
                                    // the fpcode_ID column of the template.
                                    InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                    //发票抬头信息
                                    InvoiceM.gfmc = dr["gfmc"].ToString();
                                    InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                    InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                    InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                    InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                    InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                    ///20250731 取消电子发票账号不支持修改。
                                    InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                    InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                    InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                    InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                    InvoiceM.bz = dr["bz"].ToString();
                                    // The row's own readin_source is replaced by a fixed
                                    // Excel-import label.
                                    InvoiceM.readin_source = "excel导入";
                                    InvoiceM.gxcd = dr["gxcd"].ToString();
                                    InvoiceM.txfs = dr["txfs"].ToString();

                                    vatInvoiceList.Add(InvoiceM);
                                }
                                // Clears the template table only; the batch and undetectability
                                // tables are clones and keep their rows.
                                dsTemplateDataSet.Tables[0].Clear();

                                StringBuilder sb = new StringBuilder();
                                // With nothing to insert, a message appears only if
                                // negative-amount rows were found. Otherwise the code falls
                                // through quietly, stores the raw table and returns.
                                if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                                {
                                    if (sb_dm_no.Length > 0)
                                    {
                                        MessageBox.Show("Invoices attempting to import are already in the system, но некоторые отрицательные цифры в файле не были проверены успешно.：" + sb_dm_no.ToString());
                                        return;
                                    }
                                }
                                else
                                {
                                    int count = 0;
                                    try
                                    {
                                        count = vatInvoiceList.Count;
                                        if (sb.Length > 0)
                                        {
                                            sb.Length = 0;
                                        }
                                        // Every invoice gets its own InsertFpSql statement and
                                        // ExecuteSql call. A result of 0 affected rows is reported
                                        // as a duplicate under fp_dm followed directly by fp_no,
                                        // so code 123 with number 456 shows as 123456; entries are
                                        // appended with no separator between them.
                                        foreach (var item in vatInvoiceList)
                                        {
                                            string sql = new InvoiceDataLogic().InsertFpSql(item);
                                            int j = new InvoiceDataLogic().ExecuteSql(sql);
                                            if (j == 0)
                                            {
                                                string strMessage = item.fp_dm + item.fp_no;
                                                sb.Append(strMessage);
                                                Temp_failзаature.Add(strMessage);
                                            }
                                        }
                                        // The list is dropped once the insert pass ends; the next
                                        // import builds a new one.
                                        vatInvoiceList = null;
                                        if (sb.Length > 0)
                                        {
                                            MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                        }
                                        else
                                        {
                                            MessageBox.Show("Импорт файла excel завершился успешно.");
                                        }
                                        // Negative-amount rows get a second message after the
                                        // success message, so the user can see two dialogs in a
                                        // row.
                                        if (sb_dm_no.Length > 0)
                                        {
                                            MessageBox.Show("Пытаюсь импортировать счета,которые уже внесены в систему, а некоторые отрицательные счета в файле не успешно проверены.：" + sb_dm_no.ToString());
                                        }

                                    }
                                    catch (Exception ex_1)
                                    {
                                        // A failure during inserts is logged and ends the import
                                        // without any result message.
                                        CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                        return;
                                    }
                                }

                                // The raw sheet table is kept in dt_show_import only once the
                                // final batch has been handled.
                                dt_show_import = table_show_import.Copy();
                                return;
                            }
                            else
                            {
                                //每一百行，则进行导入数据库
                                if (i % 100 == 0)
                                {
                                    var msgResult = MessageBoxResult.OK;

                                    //新增文件标志检测
                                    if (!file.ToLower().EndsWith(@"info.xls"))
                                    {
                                        msgResult = MessageBox.Show("Документ Excel не обнаружен на основе файла или названия файла。 info.xls , продолжить импорт?", "ПОДСКАЗКА", MessageBoxButton.OKCancel);
                                    }

                                    if (msgResult == MessageBoxResult.OK)
                                    {
                                        InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                                        // Same merge as in the last-row branch; the query runs
                                        // again for each batch and its rows are appended to that
                                        // batch.
                                        dt_dzp_undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                                        StringBuilder sb_dm_no = new StringBuilder();

                                        foreach (DataRow dr in dt_dzp_undetectability.Rows)
                                        {
                                            if (dr == null)
                                            {
                                                continue;
                                            }
                                            if (dr["readin_source"].ToString() == "低温计")
                                            {
                                                continue;
                                            }
                                            if (dr["readin_source"].ToString() == "扩展程序抓票")
                                            {
                                                continue;
                                            }
                                            if (dr["fpzt"].ToString() != "正常")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                            {
                                                sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",налоги：" + dr["hjse"].ToString() + "\r\n");
                                                continue;
                                            }

                                            VatInvoice InvoiceM = new VatInvoice();

                                            InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                            InvoiceM.fp_no = dr["fp_no"].ToString();
                                            InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                            InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                            InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                            InvoiceM.readin_da = DateTime.Now;
                                            InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                            InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                            //发票校验信息
                                            InvoiceM.jym = dr["jym"].ToString();
                                            InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                            InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                            InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                            //发票抬头信息
                                            InvoiceM.gfmc = dr["gfmc"].ToString();
                                            InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                            InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                            InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                            InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                            InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                            ///20250731 取消电子发票账号不支持修改。
                                            InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                            InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                            InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                            InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                            InvoiceM.bz = dr["bz"].ToString();
                                            InvoiceM.readin_source = "excel导入";
                                            InvoiceM.gxcd = dr["gxcd"].ToString();
                                            InvoiceM.txfs = dr["txfs"].ToString();

                                            vatInvoiceList.Add(InvoiceM);
                                        }
                                        dsTemplateDataSet.Tables[0].Clear();
                                        StringBuilder sb = new StringBuilder();
                                        // In a middle batch, an empty result ends the whole import
                                        // with a message. The last-row branch instead warns only
                                        // when negative-amount rows were found.
                                        if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                                        {

                                            MessageBox.Show("Invoices attempting to import are already in the system, но некоторые отрицательные цифры в файле не были проверены успешно.。");
                                            return;

                                        }
                                        else
                                        {
                                            int count = 0;
                                            try
                                            {
                                                count = vatInvoiceList.Count;
                                                if (sb.Length > 0)
                                                {
                                                    sb.Length = 0;
                                                }
                                                foreach (var item in vatInvoiceList)
                                                {
                                                    string sql = new InvoiceDataLogic().InsertFpSql(item);
                                                    int j = new InvoiceDataLogic().ExecuteSql(sql);
                                                    if (j == 0)
                                                    {
                                                        string strMessage = item.fp_dm + item.fp_no;
                                                        sb.Append(strMessage);
                                                        Temp_failзаature.Add(strMessage);
                                                    }
                                                }
                                                vatInvoiceList = null;
                                                if (sb.Length > 0)
                                                {
                                                    MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                                }
                                                else
                                                {
                                                    MessageBox.Show("Импорт файла excel завершился успешно.");
                                                }
                                                if (sb_dm_no.Length > 0)
                                                {
                                                    MessageBox.Show("Пытаюсь импортировать счета,которые уже внесены в систему, а некоторые отрицательные счета в файле не успешно проверены.：" + sb_dm_no.ToString());
                                                }

                                            }
                                            catch (Exception ex_1)
                                            {
                                                CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                                return;
                                            }
                                        }

                                        // After a middle batch, the raw table is kept, the batch
                                        // table is emptied and a fresh list is started, so the
                                        // next batch begins with only its own rows.
                                        dt_show_import = table_show_import.Copy();
                                        dt_dzp_undetectability.Clear();
                                        vatInvoiceList = new List<VatInvoice>();
                                        continue;
                                    }
                                    else
                                    {
                                        // Cancel at the prompt stops the import. Nothing here
                                        // undoes the batches already inserted.
                                        return;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single pass for every other txfs value: at most one info.xls prompt, one
                        // merge, one filter run and one insert pass over all rows.
                        var msgResult = MessageBoxResult.OK;

                        //新增文件标志检测
                        if (!file.ToLower().EndsWith(@"info.xls"))
                        {
                            msgResult = MessageBox.Show("Not found for file or file name is Excel document info.xls , продолжить импорт?", "ПОДСКАЗКА", MessageBoxButton.OKCancel);
                        }

                        if (msgResult == MessageBoxResult.OK)
                        {
                            InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                            // The merged query rows share undetectability with the file rows and
                            // go through the same filters and conversion below.
                            undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                            StringBuilder sb_dm_no = new StringBuilder();

                            foreach (DataRow dr in undetectability.Rows)
                            {
                                if (dr == null)
                                {
                                    continue;
                                }
                                if (dr["readin_source"].ToString() == "低温计")
                                {
                                    continue;
                                }
                                if (dr["readin_source"].ToString() == "扩展程序抓票")
                                {
                                    continue;
                                }
                                if (dr["fpzt"].ToString() != "正常")
                                {
                                    continue;
                                }
                                // As in the batching loop, any negative amount skips the row and
                                // lists it for the message after the insert.
                                if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                {
                                    sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",Налоги：" + dr["hjse"].ToString() + "\r\n");
                                    continue;
                                }

                                VatInvoice InvoiceM = new VatInvoice();

                                InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                InvoiceM.fp_no = dr["fp_no"].ToString();
                                InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                InvoiceM.readin_da = DateTime.Now;
                                // Same sl rule: se over je, rounded to two places with halves away
                                // from zero.
                                InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                //发票校验信息
                                InvoiceM.jym = dr["jym"].ToString();
                                InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                //发票抬头信息
                                InvoiceM.gfmc = dr["gfmc"].ToString();
                                InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                ///20250731 取消电子发票账号不支持修改。
                                InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                InvoiceM.bz = dr["bz"].ToString();
                                InvoiceM.readin_source = "excel导入";
                                InvoiceM.gxcd = dr["gxcd"].ToString();
                                InvoiceM.txfs = dr["txfs"].ToString();

                                vatInvoiceList.Add(InvoiceM);
                            }
                            dsTemplateDataSet.Tables[0].Clear();

                            StringBuilder sb = new StringBuilder();
                            // Same result handling as the last batch: an empty list warns only
                            // when negative rows were found, and otherwise falls through to store
                            // the raw table.
                            if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                            {
                                if (sb_dm_no.Length > 0)
                                {
                                    MessageBox.Show("Invoices attempting to import are already in the system, but some negative amounts in the file were not validated successfully.：" + sb_dm_no.ToString());
                                    return;
                                }
                            }
                            else
                            {
                                int count = 0;
                                try
                                {
                                    count = vatInvoiceList.Count;
                                    if (sb.Length > 0)
                                    {
                                        sb.Length = 0;
                                    }

                                    // One insert per invoice; a zero result is treated as a
                                    // duplicate and recorded both in the message and in
                                    // Temp_failзаature.
                                    foreach (var item in vatInvoiceList)
                                    {
                                        string sql = new InvoiceDataLogic().InsertFpSql(item);
                                        int j = new InvoiceDataLogic().ExecuteSql(sql);
                                        if (j == 0)
                                        {
                                            string strMessage = item.fp_dm + item.fp_no;
                                            sb.Append(strMessage);
                                            Temp_failзаature.Add(strMessage);
                                        }
                                    }

                                    vatInvoiceList = null;
                                    if (sb.Length > 0)
                                    {
                                        MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                    }
                                    else
                                    {
                                        MessageBox.Show("Импорт файла excel завершился успешно.");
                                    }
                                    if (sb_dm_no.Length > 0)
                                    {
                                        MessageBox.Show("Попытка импортировать квитанции,although in the system, но некоторые отрицательные цифры в файле не были проверены успешно.：" + sb_dm_no.ToString());
                                    }
                                }
                                catch (Exception ex_1)
                                {
                                    CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                    return;
                                }
                            }
                            // The raw table is stored after the insert pass ends, or when there
                            // was nothing to insert and no negative rows.
                            dt_show_import = table_show_import.Copy();
                            return;
                        }
                        else
                        {
                            // Cancel here ends the import before any database call on this path.
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs any exception that inner handlers did not catch; the import stops at that
                // point.
                CommonFunctions.WriteExceptionLog(ex, this.ToString());
            }
            finally
            {
                // The finally runs on every exit, so the indicator and message are switched off
                // however the method ends.
                if (busy != null)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = false;
                        LoadingMessage = "";

                    }), System.Windows.Threading.DispatcherPriority.Render);
                }

            }

        }


        /// <summary>
        /// Same pipeline as Excel_Import, with three differences: it reads with
        /// ExcelHelper.ExcelImport1, it has no 33-row hand-off, and before building each VatInvoice
        /// it looks the invoice up in op_fpcode. Any matching vat_invoice row is then given fpzt=1
        /// and an appended note. The waiting indicator is set and cleared in the same way.
        /// </summary>
        public void Excel_Import1()
        {

            try
            {
                if (busy != null)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = true;
                        LoadingMessage = "读取导入问题中，Please wait...……";

                    }), System.Windows.Threading.DispatcherPriority.Render);
                }


                // As in Excel_Import, the working list is cleared and then replaced, so nothing
                // from an earlier import survives.
                if (vatInvoiceList != null)
                {
                    vatInvoiceList.Clear();
                }
                List<string> sSheetName = new List<string>();
                sSheetName.Add("发票机读代码衔接表");
                sSheetName.Add("全量版发票机读代码衔接表");
                sSheetName.Add("TSJH");
                ExcelHelper ExcelHelper = new ExcelHelper();
                // ExcelImport1 is the reader variant used on this path, with the same three
                // candidate sheet names.
                DataTable table_show_import = ExcelHelper.ExcelImport1(file, sSheetName);
                AddToVatInvoiceListCompleted = false;
                vatInvoiceList = new List<VatInvoice>();

                // Reader errors stop the import exactly as in Excel_Import: they are shown one per
                // line and logged once.
                List<ExcelImportErrorInfo> exceptionInfos = ExcelHelper.exceptionInfos;

                if (exceptionInfos != null && exceptionInfos.Count > 0)
                {
                    StringBuilder sb_error = new StringBuilder();
                    foreach (ExcelImportErrorInfo import_error in exceptionInfos)
                    {
                        sb_error.AppendLine(import_error.ErrInfo);
                    }
                    MessageBox.Show(sb_error.ToString());
                    CommonFunctions.WriteExceptionLog(new Exception(sb_error.ToString()), this.ToString());
                    return;
                }
                if (table_show_import == null || table_show_import.Rows.Count == 0)
                {
                    MessageBox.Show("Файл был отсканирован.Не удалось получить данные！");
                    CommonFunctions.WriteExceptionLog(new Exception("Файл был отсканирован.Не удалось получить данные！"), this.ToString());
                    return;
                }
                // The same three headers are required here; other headers are read later by
                // AddToVatInvoiceList.
                if (table_show_import.Columns.Contains("Идентификационный номер продавца") == false ||
                    table_show_import.Columns.Contains("Налоги уплаченны продавцом") == false ||
                    table_show_import.Columns.Contains("тип") == false)
                {
                    MessageBox.Show("Срочные отсутствующие столбцы, пожалуйста, проверьте策。");
                    return;
                }

                DataSet dsTemplateDataSet = GetTemplateDataSet();
                if (dsTemplateDataSet == null || dsTemplateDataSet.Tables == null || dsTemplateDataSet.Tables.Count == 0)
                {
                    MessageBox.Show("Экспорт шаблона данных не удалось!");
                    return;
                }
                // The flag was reset just above, so AddToVatInvoiceList always runs here, and its
                // result decides whether the import goes on.
                if (AddToVatInvoiceListCompleted == false)
                {
                    this.AddToVatInvoiceList(table_show_import);
                }
                if (AddToVatInvoiceListCompleted == false)
                {
                    MessageBox.Show("Экспорт шаблона данных не удалось!");
                    return;
                }
                if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                {
                    MessageBox.Show("Файл был отсканирован.，Однако в этом файле данных не существует.。");
                    return;
                }
                // Same import_num and code-and-number filters as in Excel_Import.
                vatInvoiceList = this.vatInvoiceList.Where(a => a.import_num != "0").ToList();
                //排除没有发票代码或者没有发票号码的记录
                vatInvoiceList = this.vatInvoiceList.Where(a => string.IsNullOrEmpty(a.fp_dm) == false && string.IsNullOrEmpty(a.fp_no) == false).ToList();
                DataTable undetectability = new DataTable();
                undetectability.Clear();
                // An empty clone of the template with the 25 text columns; the empty table made
                // just above is discarded by this assignment.
                undetectability = dsTemplateDataSet.Tables[0].Clone();
                foreach (VatInvoice fpxx in vatInvoiceList)
                {
                    DataRow emptyRow = undetectability.NewRow();
                    emptyRow["fp_dm"] = fpxx.fp_dm;
                    emptyRow["fp_no"] = fpxx.fp_no;
                    emptyRow["kprq"] = fpxx.kprq;
                    emptyRow["jym"] = fpxx.jym;
                    emptyRow["je"] = fpxx.je;
                    emptyRow["se"] = fpxx.se;
                    emptyRow["fpzt"] = fpxx.fpzt;
                    emptyRow["sbyt_dm"] = fpxx.sbyt_dm;
                    emptyRow["xhfsbh"] = fpxx.xhfsbh;
                    emptyRow["gfsbh"] = fpxx.gfsbh;
                    emptyRow["gmf_zh"] = fpxx.gmf_zh;
                    emptyRow["xsf_zh"] = fpxx.xsf_zh;
                    emptyRow["xhfmc"] = fpxx.xhfmc;
                    emptyRow["gfmc"] = fpxx.gfmc;
                    emptyRow["hjje"] = fpxx.hjje;
                    emptyRow["hjse"] = fpxx.hjse;
                    emptyRow["bz"] = fpxx.bz;
                    emptyRow["readin_da"] = fpxx.readin_da;
                    emptyRow["readin_source"] = fpxx.readin_source;
                    emptyRow["gfswsbh"] = fpxx.gfswsbh;
                    emptyRow["xfswsbh"] = fpxx.xfswsbh;
                    emptyRow["txfs"] = fpxx.txfs;
                    emptyRow["fpcode_ID"] = fpxx.fpcode_ID;
                    emptyRow["sl"] = fpxx.sl;
                    emptyRow["gxcd"] = fpxx.gxcd;
                    undetectability.Rows.Add(emptyRow);
                }

                //导入到数据库中
                if (vatInvoiceList.Count > 0)
                {
                    // Shows the scanning text on the UI thread before the database phase, blocking
                    // until it is applied.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = true;
                        LoadingMessage = "ExcelПроисходит сканирование，Подождите секунду！";

                    }), System.Windows.Threading.DispatcherPriority.Render);

                    // The first invoice's txfs again chooses between the batching loop and the
                    // single pass.
                    string vStyle = vatInvoiceList[0].txfs;
                    if (vStyle == "数电票发票数据" || vStyle == "SHD_全电发票") //数电 
                    {
                        //用以存放数据的表
                        DataTable dt_dzp_undetectability = undetectability.Clone();

                        // Batch boundaries are the same as in Excel_Import: index 0, every
                        // multiple of 100, and the last index, which returns after its batch.
                        for (int i = 0; i < undetectability.Rows.Count; i++)
                        {
                            dt_dzp_undetectability.ImportRow(undetectability.Rows[i]);
                            //如果是最后一行，则进行导入数据库，不管有没有info文件
                            if (i == undetectability.Rows.Count - 1)
                            {
                                InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                                // The merged query rows are appended to the last batch and
                                // filtered with the file rows.
                                dt_dzp_undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                                StringBuilder sb_dm_no = new StringBuilder();

                                foreach (DataRow dr in dt_dzp_undetectability.Rows)
                                {
                                    if (dr == null)
                                    {
                                        continue;
                                    }
                                    if (dr["readin_source"].ToString() == "低温计")
                                    {
                                        continue;
                                    }
                                    if (dr["readin_source"].ToString() == "扩展程序抓票")
                                    {
                                        continue;
                                    }
                                    if (dr["fpzt"].ToString() != "正常")
                                    {
                                        continue;
                                    }
                                    if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                    {
                                        sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",Налоги：" + dr["hjse"].ToString() + "\r\n");
                                        continue;
                                    }
                                    // Looks the invoice up in op_fpcode by fp_dm, fp_no, and the
                                    // first ten characters of the kprq text used as a LIKE prefix.
                                    // kprq text shorter than ten characters makes Substring throw,
                                    // and the outer catch ends the import.
                                    string fp = dr["fp_dm"].ToString();
                                    string kprq = dr["kprq"].ToString().Substring(0, 10);
                                    string sql = "SELECT * from op_fpcode WHERE fp_dm='{0}' and fp_no='{1}' and kprq like '{2}%'";
                                    sql = string.Format(sql, EscapeSql(fp), EscapeSql(dr["fp_no"].ToString()), EscapeSql(kprq));
                                    DataTable false_Table = new InvoiceDataLogic().QueryFp_code_false(sql);
                                    // For each op_fpcode match, the vat_invoice row with this
                                    // invoice's code and number gets fpzt=1 and the match's code
                                    // and number appended to readin_source. The WHERE clause uses
                                    // the current row's values, not the match's, so two matches
                                    // append two notes to the same row.
                                    if (false_Table != null && false_Table.Rows.Count > 0)
                                    {
                                        foreach (DataRow dd in false_Table.Rows)
                                        {
                                            string fp_dm = dd["fp_dm"].ToString();
                                            string fp_no = dd["fp_no"].ToString();
                                            new InvoiceDataLogic().fp_UpdSql("update vat_invoice set readin_source=concat(readin_source,':该发票作废为：" + EscapeSql(fp_dm + fp_no) + "'),fpzt=1 where fp_dm='" + EscapeSql(dr["fp_dm"].ToString()) + "' and fp_no='" + EscapeSql(dr["fp_no"].ToString()) + "'");
                                        }
                                    }
                                    // The invoice is then built and queued for insert whether or
                                    // not any op_fpcode match was found.
                                    VatInvoice InvoiceM = new VatInvoice();

                                    InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                    InvoiceM.fp_no = dr["fp_no"].ToString();
                                    InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                    InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                    InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                    InvoiceM.readin_da = DateTime.Now;
                                    // Same sl rule: se over je, rounded to two places with halves
                                    // away from zero; je of zero throws.
                                    InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                    InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                    //发票校验信息
                                    InvoiceM.jym = dr["jym"].ToString();
                                    InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                    InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                    InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                    //发票抬头信息
                                    InvoiceM.gfmc = dr["gfmc"].ToString();
                                    InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                    InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                    InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                    InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                    InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                    ///20250731 取消电子发票账号不支持修改。
                                    InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                    InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                    InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                    InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                    InvoiceM.bz = dr["bz"].ToString();
                                    InvoiceM.readin_source = "excel导入";
                                    InvoiceM.gxcd = dr["gxcd"].ToString();
                                    InvoiceM.txfs = dr["txfs"].ToString();

                                    vatInvoiceList.Add(InvoiceM);
                                }
                                // Clears only the template table; the batch table keeps its rows
                                // until the insert pass is done.
                                dsTemplateDataSet.Tables[0].Clear();

                                StringBuilder sb = new StringBuilder();
                                if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                                {
                                    if (sb_dm_no.Length > 0)
                                    {
                                        MessageBox.Show("Invoices attempting to import are already in the system, но некоторые отрицательные цифры в файле не были проверены успешно.：" + sb_dm_no.ToString());
                                        return;
                                    }
                                }
                                else
                                {
                                    int count = 0;
                                    try
                                    {
                                        count = vatInvoiceList.Count;
                                        if (sb.Length > 0)
                                        {
                                            sb.Length = 0;
                                        }
                                        // One InsertFpSql and ExecuteSql per invoice; zero
                                        // affected rows lists fp_dm plus fp_no as a duplicate.
                                        foreach (var item in vatInvoiceList)
                                        {
                                            string sql = new InvoiceDataLogic().InsertFpSql(item);
                                            int j = new InvoiceDataLogic().ExecuteSql(sql);
                                            if (j == 0)
                                            {
                                                string strMessage = item.fp_dm + item.fp_no;
                                                sb.Append(strMessage);
                                                Temp_failзаature.Add(strMessage);
                                            }
                                        }
                                        vatInvoiceList = null;
                                        if (sb.Length > 0)
                                        {
                                            MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                        }
                                        else
                                        {
                                            MessageBox.Show("Импорт файла excel завершился успешно.");
                                        }
                                        if (sb_dm_no.Length > 0)
                                        {
                                            MessageBox.Show("Пытаюсь импортировать счета,которые уже внесены в систему, а некоторые отрицательные счета в файле не успешно проверены.：" + sb_dm_no.ToString());
                                        }

                                    }
                                    catch (Exception ex_1)
                                    {
                                        CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                        return;
                                    }
                                }

                                // Keeps the raw table once the final batch is handled, then ends
                                // the import.
                                dt_show_import = table_show_import.Copy();
                                return;
                            }
                            else
                            {
                                //每一百行，则进行导入数据库
                                if (i % 100 == 0)
                                {
                                    // Middle-batch flush with the same per-batch info.xls prompt
                                    // as Excel_Import.
                                    var msgResult = MessageBoxResult.OK;

                                    //新增文件标志检测
                                    if (!file.ToLower().EndsWith(@"info.xls"))
                                    {
                                        msgResult = MessageBox.Show("Документ Excel не обнаружен на основе файла или названия файла。 info.xls , продолжить импорт?", "ПОДСКАЗКА", MessageBoxButton.OKCancel);
                                    }

                                    if (msgResult == MessageBoxResult.OK)
                                    {
                                        InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                                        // Each batch runs the query again and appends its rows
                                        // before filtering.
                                        dt_dzp_undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                                        StringBuilder sb_dm_no = new StringBuilder();

                                        foreach (DataRow dr in dt_dzp_undetectability.Rows)
                                        {
                                            if (dr == null)
                                            {
                                                continue;
                                            }
                                            if (dr["readin_source"].ToString() == "低温计")
                                            {
                                                continue;
                                            }
                                            if (dr["readin_source"].ToString() == "扩展程序抓票")
                                            {
                                                continue;
                                            }
                                            if (dr["fpzt"].ToString() != "正常")
                                            {
                                                continue;
                                            }
                                            if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                            {
                                                sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",Налоги：" + dr["hjse"].ToString() + "\r\n");
                                                continue;
                                            }
                                            // Same op_fpcode lookup and vat_invoice update as the
                                            // last-row branch, run once for every kept row of each
                                            // middle batch.
                                            string fp = dr["fp_dm"].ToString();
                                            string kprq = dr["kprq"].ToString().Substring(0, 10);
                                            string sql = "SELECT * from op_fpcode WHERE fp_dm='{0}' and fp_no='{1}' and kprq like '{2}%'";
                                            sql = string.Format(sql, EscapeSql(fp), EscapeSql(dr["fp_no"].ToString()), EscapeSql(kprq));
                                            DataTable false_Table = new InvoiceDataLogic().QueryFp_code_false(sql);
                                            if (false_Table != null && false_Table.Rows.Count > 0)
                                            {
                                                foreach (DataRow dd in false_Table.Rows)
                                                {
                                                    string fp_dm = dd["fp_dm"].ToString();
                                                    string fp_no = dd["fp_no"].ToString();
                                                    new InvoiceDataLogic().fp_UpdSql("update vat_invoice set readin_source=concat(readin_source,':该发票作废为：" + EscapeSql(fp_dm + fp_no) + "'),fpzt=1 where fp_dm='" + EscapeSql(dr["fp_dm"].ToString()) + "' and fp_no='" + EscapeSql(dr["fp_no"].ToString()) + "'");
                                                }
                                            }
                                            VatInvoice InvoiceM = new VatInvoice();

                                            InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                            InvoiceM.fp_no = dr["fp_no"].ToString();
                                            InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                            InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                            InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                            InvoiceM.readin_da = DateTime.Now;
                                            InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                            InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                            //发票校验信息
                                            InvoiceM.jym = dr["jym"].ToString();
                                            InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                            InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                            InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                            //发票抬头信息
                                            InvoiceM.gfmc = dr["gfmc"].ToString();
                                            InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                            InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                            InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                            InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                            InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                            ///20250731 取消电子发票账号不支持修改。
                                            InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                            InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                            InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                            InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                            InvoiceM.bz = dr["bz"].ToString();
                                            InvoiceM.readin_source = "excel导入";
                                            InvoiceM.gxcd = dr["gxcd"].ToString();
                                            InvoiceM.txfs = dr["txfs"].ToString();

                                            vatInvoiceList.Add(InvoiceM);
                                        }
                                        dsTemplateDataSet.Tables[0].Clear();
                                        StringBuilder sb = new StringBuilder();
                                        if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                                        {

                                            // An empty middle batch ends the whole import with a
                                            // message, as in Excel_Import.
                                            MessageBox.Show("Invoices attempting to import are already in the system, но некоторые отрицательные цифры в файле не были проверены успешно.。");
                                            return;

                                        }
                                        else
                                        {
                                            int count = 0;
                                            try
                                            {
                                                count = vatInvoiceList.Count;
                                                if (sb.Length > 0)
                                                {
                                                    sb.Length = 0;
                                                }
                                                foreach (var item in vatInvoiceList)
                                                {
                                                    string sql = new InvoiceDataLogic().InsertFpSql(item);
                                                    int j = new InvoiceDataLogic().ExecuteSql(sql);
                                                    if (j == 0)
                                                    {
                                                        string strMessage = item.fp_dm + item.fp_no;
                                                        sb.Append(strMessage);
                                                        Temp_failзаature.Add(strMessage);
                                                    }
                                                }
                                                vatInvoiceList = null;
                                                if (sb.Length > 0)
                                                {
                                                    MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                                }
                                                else
                                                {
                                                    MessageBox.Show("Импорт файла excel завершился успешно.");
                                                }
                                                if (sb_dm_no.Length > 0)
                                                {
                                                    MessageBox.Show("Пытаюсь импортировать счета,которые уже внесены в систему, а некоторые отрицательные счета в файле не успешно проверены.：" + sb_dm_no.ToString());
                                                }

                                            }
                                            catch (Exception ex_1)
                                            {
                                                CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                                return;
                                            }
                                        }

                                        // Resets the batch table and starts a fresh list before
                                        // the loop continues with the next row.
                                        dt_show_import = table_show_import.Copy();
                                        dt_dzp_undetectability.Clear();
                                        vatInvoiceList = new List<VatInvoice>();
                                        continue;
                                    }
                                    else
                                    {
                                        // Cancel stops the import; batches inserted earlier are
                                        // not undone here.
                                        return;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single pass for every other txfs value, with at most one info.xls prompt
                        // for the whole file.
                        var msgResult = MessageBoxResult.OK;

                        //新增文件标志检测
                        if (!file.ToLower().EndsWith(@"info.xls"))
                        {
                            msgResult = MessageBox.Show("Документ Excel не обнаружен на основе файла или названия файла。 info.xls , продолжить импорт?", "ПОДСКАЗКА", MessageBoxButton.OKCancel);
                        }

                        if (msgResult == MessageBoxResult.OK)
                        {
                            InvoiceDataLogic invoiceDataLogic = new InvoiceDataLogic();
                            // Query rows are appended to undetectability and go through the same
                            // filters as the file rows.
                            undetectability.Merge(invoiceDataLogic.Get_fp_ds_dm_no());//DataTable中的方法，把query出来的合并进去，作用是排除这些已经读入的发票
                            StringBuilder sb_dm_no = new StringBuilder();

                            foreach (DataRow dr in undetectability.Rows)
                            {
                                if (dr == null)
                                {
                                    continue;
                                }
                                if (dr["readin_source"].ToString() == "低温计")
                                {
                                    continue;
                                }
                                if (dr["readin_source"].ToString() == "扩展程序抓票")
                                {
                                    continue;
                                }
                                if (dr["fpzt"].ToString() != "正常")
                                {
                                    continue;
                                }
                                if (Convert.ToDecimal(dr["je"]) < 0 || Convert.ToDecimal(dr["se"]) < 0 || Convert.ToDecimal(dr["hjje"]) < 0 || Convert.ToDecimal(dr["hjse"]) < 0)
                                {
                                    sb_dm_no.AppendLine("Penising：" + dr["fp_dm"].ToString() + ",Numberphoto：" + dr["fp_no"].ToString() + ",сумма：" + dr["je"].ToString() + ",налог：" + dr["se"].ToString() + ",сумма：" + dr["hjje"].ToString() + ",Налоги：" + dr["hjse"].ToString() + "\r\n");
                                    continue;
                                }
                                // Per-row op_fpcode lookup by code, number and kprq prefix,
                                // followed by the vat_invoice update for each match.
                                string fp = dr["fp_dm"].ToString();
                                string kprq = dr["kprq"].ToString().Substring(0, 10);
                                string sql = "SELECT * from op_fpcode WHERE fp_dm='{0}' and fp_no='{1}' and kprq like '{2}%'";
                                sql = string.Format(sql, EscapeSql(fp), EscapeSql(dr["fp_no"].ToString()), EscapeSql(kprq));
                                DataTable false_Table = new InvoiceDataLogic().QueryFp_code_false(sql);
                                if (false_Table != null && false_Table.Rows.Count > 0)
                                {
                                    foreach (DataRow dd in false_Table.Rows)
                                    {
                                        string fp_dm = dd["fp_dm"].ToString();
                                        string fp_no = dd["fp_no"].ToString();
                                        new InvoiceDataLogic().fp_UpdSql("update vat_invoice set readin_source=concat(readin_source,':该发票作废为：" + EscapeSql(fp_dm + fp_no) + "'),fpzt=1 where fp_dm='" + EscapeSql(dr["fp_dm"].ToString()) + "' and fp_no='" + EscapeSql(dr["fp_no"].ToString()) + "'");
                                    }
                                }
                                VatInvoice InvoiceM = new VatInvoice();

                                InvoiceM.fp_dm = dr["fp_dm"].ToString();
                                InvoiceM.fp_no = dr["fp_no"].ToString();
                                InvoiceM.kprq = DateTime.Parse(dr["kprq"].ToString());
                                InvoiceM.je = CommonFunctions.ToDecimal(dr["je"].ToString());
                                InvoiceM.se = Convert.ToDecimal(dr["se"].ToString());


                                InvoiceM.readin_da = DateTime.Now;
                                // sl is se over je, rounded to two places; a je of zero throws and
                                // ends the import.
                                InvoiceM.sl = (InvoiceM.se / InvoiceM.je);
                                InvoiceM.sl = decimal.Round(InvoiceM.sl, 2, MidpointRounding.AwayFromZero);
                                //发票校验信息
                                InvoiceM.jym = dr["jym"].ToString();
                                InvoiceM.fpzt = dr["fpzt"].ToString() == "正常" ? 0 : 1;
                                InvoiceM.sbyt_dm = dr["sbyt_dm"].ToString();
                                InvoiceM.fpcode_ID = dr["op_fpcode_ID"].ToString();
                                //发票抬头信息
                                InvoiceM.gfmc = dr["gfmc"].ToString();
                                InvoiceM.xhfmc = dr["xhfmc"].ToString();
                                InvoiceM.xhfsbh = dr["xhfsbh"].ToString();
                                InvoiceM.gfsbh = dr["gfsbh"].ToString();
                                InvoiceM.gfswsbh = dr["gfswsbh"].ToString();
                                InvoiceM.xfswsbh = dr["xfswsbh"].ToString();

                                ///20250731 取消电子发票账号不支持修改。
                                InvoiceM.gmf_zh = dr["gmf_zh"].ToString();
                                InvoiceM.xsf_zh = dr["xsf_zh"].ToString();

                                InvoiceM.hjje = decimal.Parse(dr["hjje"].ToString());
                                InvoiceM.hjse = decimal.Parse(dr["hjse"].ToString());
                                InvoiceM.bz = dr["bz"].ToString();
                                InvoiceM.readin_source = "excel导入";
                                InvoiceM.gxcd = dr["gxcd"].ToString();
                                InvoiceM.txfs = dr["txfs"].ToString();

                                vatInvoiceList.Add(InvoiceM);
                            }
                            dsTemplateDataSet.Tables[0].Clear();

                            StringBuilder sb = new StringBuilder();
                            if (vatInvoiceList == null || vatInvoiceList.Count == 0)
                            {

                                if (sb_dm_no.Length > 0)
                                {
                                    MessageBox.Show("Invoices attempting to import are already in the system, но некоторые отрицательные цифры в файле не были проверены успешно.：" + sb_dm_no.ToString());
                                    return;
                                }
                            }
                            else
                            {
                                int count = 0;
                                try
                                {
                                    count = vatInvoiceList.Count;
                                    if (sb.Length > 0)
                                    {
                                        sb.Length = 0;
                                    }

                                    // Inserts run one by one; each zero result is appended to the
                                    // duplicate message and to Temp_failзаature.
                                    foreach (var item in vatInvoiceList)
                                    {
                                        string sql = new InvoiceDataLogic().InsertFpSql(item);
                                        int j = new InvoiceDataLogic().ExecuteSql(sql);

                                        if (j == 0)
                                        {
                                            string strMessage = item.fp_dm + item.fp_no;
                                            sb.Append(strMessage);
                                            Temp_failзаature.Add(strMessage);
                                        }
                                    }
                                    vatInvoiceList = null;
                                    if (sb.Length > 0)
                                    {
                                        MessageBox.Show("Импорт файла excel завершился успешно.，Также есть дубликаты，Дубликаты включают：" + sb.ToString());
                                    }
                                    else
                                    {
                                        MessageBox.Show("Импорт файла excel завершился успешно.");
                                    }
                                    if (sb_dm_no.Length > 0)
                                    {
                                        MessageBox.Show("Попытка импортировать квитанции,although in the system, но некоторые отрицательные цифры в файле не были проверены успешно.：" + sb_dm_no.ToString());
                                    }
                                }
                                catch (Exception ex_1)
                                {
                                    CommonFunctions.WriteExceptionLog(ex_1, this.ToString());
                                    return;
                                }
                            }
                            // Keeps the raw table and ends the import once the insert pass has
                            // finished.
                            dt_show_import = table_show_import.Copy();
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs anything not caught further in; the finally below still switches the
                // indicator off.
                CommonFunctions.WriteExceptionLog(ex, this.ToString());
            }
            finally
            {
                // Switches off the indicator on every exit, through the UI dispatcher.
                if (busy != null)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        busy.IsBusy = false;
                        LoadingMessage = "";

                    }), System.Windows.Threading.DispatcherPriority.Render);
                }

            }

        }
        /// <summary>
        /// 完成
        /// </summary>
        /// <returns></returns>
        DataSet GetTemplateDataSet()
        {
            // Builds a DataSet with one table, named after the second of the import sheet names,
            // holding the 25 columns that the import methods copy VatInvoice fields into. If
            // building it throws, the error is logged and null is returned, which both callers
            // turn into a message.
            DataSet dsTemplateDataSet = new DataSet("dsTemplateDataSet");

            try
            {
                DataTable dt_all = new DataTable();
                dt_all.TableName = "全量版发票机读代码衔接表";
                // No DataType is set on any column, so each defaults to string and stores assigned
                // numbers and dates as text. Clones of this table keep this column order.
                dt_all.Columns.AddRange(new DataColumn[]
                    {
                        new DataColumn(){ ColumnName = "fp_no"},
                        new DataColumn(){ ColumnName = "fp_dm"},
                        new DataColumn(){ ColumnName = "kprq"},
                        new DataColumn(){ ColumnName = "jym"},
                        new DataColumn(){ ColumnName = "je"},
                        new DataColumn(){ ColumnName = "se"},//税额

                        new DataColumn(){ ColumnName = "fpzt"},
                        new DataColumn(){ ColumnName = "sbyt_dm"},
                        new DataColumn(){ ColumnName = "xhfsbh"},
                        new DataColumn(){ ColumnName = "gfsbh"},
                        new DataColumn(){ ColumnName = "gmf_zh"},
                        new DataColumn(){ ColumnName = "xsf_zh"},

                        new DataColumn(){ ColumnName = "xhfmc"},
                        new DataColumn(){ ColumnName = "gfmc"},
                        new DataColumn(){ ColumnName = "hjje"},
                        new DataColumn(){ ColumnName = "hjse"},//合计金额
                        new DataColumn(){ ColumnName = "bz"},
                        new DataColumn(){ ColumnName = "readin_da"},
                        new DataColumn(){ ColumnName = "readin_source"},
                        new DataColumn(){ ColumnName = "gfswsbh"},
                        new DataColumn(){ ColumnName = "xfswsbh"},
                        new DataColumn(){ ColumnName = "txfs"},
                        new DataColumn(){ ColumnName = "fpcode_ID"},
                        new DataColumn(){ ColumnName = "sl"},
                        new DataColumn(){ ColumnName = "gxcd"}
                    });
                // The table is added only once all columns exist, so callers can rely on Tables[0]
                // being this table.
                dsTemplateDataSet.Tables.Add(dt_all);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.ToString());
                return null;
            }

            return dsTemplateDataSet;

        }

        /// <summary>
        /// Turns each sheet row into a VatInvoice appended to vatInvoiceList. It reads the seller
        /// and buyer identification numbers, both bank-account columns and the jym column by header
        /// text; every other VatInvoice field keeps its default. The completion flag is set only
        /// after every row has been read.
        /// </summary>
        public void AddToVatInvoiceList(DataTable dtTmp)
        {
            try
            {
                string msg = "";

                for (int i = 0; i < dtTmp.Rows.Count; i++)
                {
                    // The progress line uses a 1-based position and the total row count, so the
                    // third of 40 rows is shown as 3 of 40, under string_Msg and a line break.
                    msg = string.Format("Сканирование номер{0}квитанциируд,Всего{1}квитанциил", (i + 1).ToString(), dtTmp.Rows.Count.ToString());
                    LoadingMessage = string_Msg + "\r\n" + msg;

                    var rowItem = dtTmp.Rows[i];
                    VatInvoice fpxx = new VatInvoice();

                    //买方、销方纳税人识别号
                    fpxx.xhfsbh = rowItem["Идентификационный номер продавца"].ToString();
                    // Seller and buyer IDs are cut to their first 20 characters; shorter values
                    // are kept as they are.
                    fpxx.xhfsbh = fpxx.xhfsbh.Length > 20 ? fpxx.xhfsbh.Substring(0, 20) : fpxx.xhfsbh;
                    fpxx.gfsbh = rowItem["Плательщик налога на покупку идентификационный номер"].ToString();
                    fpxx.gfsbh = fpxx.gfsbh.Length > 20 ? fpxx.gfsbh.Substring(0, 20) : fpxx.gfsbh;

                    fpxx.gmf_zh = rowItem["Покупку банка и учетных записей"].ToString();
                    // gmf_zh longer than 255 characters is cut to its first 250, so a
                    // 300-character value keeps 250. xsf_zh longer than 255 is cut to exactly 255,
                    // and values of 255 or fewer stay whole in both cases.
                    fpxx.gmf_zh = fpxx.gmf_zh.Length > 255 ? fpxx.gmf_zh.Substring(0, 250) : fpxx.gmf_zh;
                    fpxx.xsf_zh = rowItem["Банк аккаунтов"].ToString();
                    fpxx.xsf_zh = fpxx.xsf_zh.Length > 255 ? fpxx.xsf_zh.Substring(0, 255) : fpxx.xsf_zh;

                    //校验码
                    fpxx.jym = rowItem["Код теста"].ToString();
                    // Appends to the list the caller has just replaced, so rows from an earlier
                    // import are never mixed in.
                    vatInvoiceList.Add(fpxx);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing header, nulls the list, logs the error and shows
                // a message. The flag stays false, so the caller stops with its own message as
                // well.
                vatInvoiceList = null;
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, this.ToString());
                MessageBox.Show(string.Format("Файл обнаружения не удался！"));
                return;

            }
            AddToVatInvoiceListCompleted = true;
        }
        /// <summary>
        /// Set false by the import methods before they call AddToVatInvoiceList, and set true by it
        /// on success; the callers test it both before and after the call.
        /// </summary>
        bool AddToVatInvoiceListCompleted = false;
        #endregion Private Helpers

        #region ViewModel Properties

        string _importMessage;
        /// <summary>
        /// 系统信息（若有）

        /// </summary>
        public string ImportMessage
        {
            get { return _importMessage; }
            set
            {
                _importMessage = value;
                // The property name is passed as a string literal, so renaming the property means
                // updating this string too, or bindings stop receiving change notices.
                RaisePropertyChanged("ImportMessage");
            }
        }

        /// <summary>
        /// 衔接表数据表
        /// </summary>
        DataTable _import_table;
        /// <summary>
        /// Raw table exposed for binding; the setter raises PropertyChanged with the literal name
        /// import_table.
        /// </summary>
        public DataTable import_table
        {
            get
            {
                return _import_table;
            }
            set
            {
                _import_table = value;
                RaisePropertyChanged("import_table");
            }

        }
        /// <summary>
        /// 衔接表数据信息
        /// </summary>
        string _import_message;
        /// <summary>
        /// Text exposed for binding; each assignment raises PropertyChanged with the literal name
        /// import_message, even when the value has not changed.
        /// </summary>
        public string import_message
        {
            get { return _import_message; }
            set
            {
                _import_message = value;
                RaisePropertyChanged("import_message");
            }
        }


        #endregion ViewModel Properties

    }
}
