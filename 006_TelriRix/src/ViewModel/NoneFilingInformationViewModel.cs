/*
 * Runs a WPF dialog that files the customs declarations the user ticked into the
 * A_BGD_HG_FORM_IN_OUT_WUXX table under a declaration year-month and batch number. ZhuanWuxxBAInfo
 * must be called first to fill the selected list. OkExecute checks the two inputs against field
 * rules loaded from an XML settings file and collects keys that are already stored through
 * ProcessInit. It then counts matching rows in the basic table to choose between an error message,
 * a warning, or an import. ShowWarning sets the IsFinished and IsExistDuplicate flags, which
 * QrExecute reads on confirm to decide whether to close, update a flag and import, or show the key
 * warning again. The import itself runs on a background task in QrImport, which calls InsertWuxx
 * and reports back through a lower-right message window on the UI dispatcher.
 */
#region 命名空间

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml;

using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities.CustomsDeclaration;
#endregion

namespace TelriRix.ViewModel
{
    /// <summary>
    /// SbYm:申报年月
    /// 页面数据ViewModel
    /// </summary>
    public class NoneFilingInformationViewModel : ObservableObject
    {
        #region private properties
        /// <summary>
        /// Holds the "N declarations ticked" text that ZhuanWuxxBAInfo builds.
        /// </summary>
        private string _NumDoubtfulPoint;
        private Visibility _ProgressBarVisibility;
        private string _sb_ym;
        private string _sb_pc;
        /// <summary>
        /// Holds the validation or error message shown to the user, not a collection; an empty
        /// string means no message.
        /// </summary>
        private string _DataGridOneItemsSource;
        private bool _IsOpenFlyFail;
        private Visibility _BgdDuplicateVisibility;
        private string _WarningText;
        /// <summary>
        /// Has no initializer in the constructor, so it starts at the enum default, Visible, until
        /// ShowWarning sets it.
        /// </summary>
        private Visibility _QrCancelVisibility;

        /// <summary>
        /// Set only by ShowWarning; when true, QrExecute closes the dialog with a false result
        /// instead of importing.
        /// </summary>
        private bool IsFinished;
        /// <summary>
        /// True only after warning 3 (duplicate batch); QrExecute then shows the key warning again
        /// if there are keys, before it will import.
        /// </summary>
        private bool IsExistDuplicate;
        /// <summary>
        /// Composite keys (bgd_no plus spxh padded to three digits) that already exist in the
        /// target table, filled by ProcessInit; InsertWuxx skips these and ShowWarning(1) lists
        /// them.
        /// </summary>
        private List<string> Bgdbhs;
        /// <summary>
        /// Filled by ZhuanWuxxBAInfo; the position of each entry sets the XH value written by
        /// InsertWuxx.
        /// </summary>
        private List<CustomsDeclarationForExport> selectedCustomsDeclarations;
        private System.Collections.ObjectModel.ObservableCollection<CustomsDeclarationForWuxx>
            _selectedCustomsDeclarationsCollection;

        #endregion
        #region public properities
        /// <summary>
        /// The setter raises no PropertyChanged, so bindings do not see a replacement of the whole
        /// collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CustomsDeclarationForWuxx>
            SelectedCustomsDeclarationsCollection
        {
            get { return _selectedCustomsDeclarationsCollection; }
            set { _selectedCustomsDeclarationsCollection = value; }
        }
        public string NumDoubtfulPoint
        {
            get { return _NumDoubtfulPoint; }
            set
            {
                _NumDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        public string SbYm
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                this.RaisePropertyChanged("SbYm");
            }
        }
        public string SbPc
        {
            get { return _sb_pc; }
            set
            {
                _sb_pc = value;
                this.RaisePropertyChanged("SbPc");
            }
        }
        public string DataGridOneItemsSource
        {
            get { return _DataGridOneItemsSource; }
            set
            {
                _DataGridOneItemsSource = value;
                this.RaisePropertyChanged("DataGridOneItemsSource");
            }
        }
        public bool IsOpenFlyFail
        {
            get { return _IsOpenFlyFail; }
            set
            {
                _IsOpenFlyFail = value;
                this.RaisePropertyChanged("IsOpenFlyFail");
            }
        }
        public Visibility BgdDuplicateVisibility
        {
            get { return _BgdDuplicateVisibility; }
            set
            {
                _BgdDuplicateVisibility = value;
                this.RaisePropertyChanged("BgdDuplicateVisibility");
            }
        }
        public string WarningText
        {
            get { return _WarningText; }
            set 
            { 
                _WarningText = value;
                this.RaisePropertyChanged("WarningText");
            }
        }

        public Visibility QrCancelVisibility
        {
            get { return _QrCancelVisibility; }
            set
            {
                _QrCancelVisibility = value;
                this.RaisePropertyChanged("QrCancelVisibility");
            }
        }
        #endregion
        #region ctor
        /// <summary>
        /// Sets the starting messages to empty strings and hides the progress bar and the duplicate
        /// panel.
        /// </summary>
        public NoneFilingInformationViewModel()
        {
            NumDoubtfulPoint = "";
            ProgressBarVisibility = Visibility.Collapsed;
            WarningText = "";
            BgdDuplicateVisibility = Visibility.Collapsed;
            Bgdbhs = new List<string>();
            selectedCustomsDeclarations = new List<CustomsDeclarationForExport>();
            DataGridOneItemsSource = "";
        }
        #endregion
        #region command
        /// <summary>
        /// Each get builds a new RelayCommand; the command parameter is expected to be the dialog
        /// window itself.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand<Window>(OkExecute);
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelExecute);
            }
        }
        public ICommand QrCommand
        {
            get
            {
                return new RelayCommand<Window>(QrExecute);
            }
        }
        public RelayCommand<Window> QrCancelCommand
        {
            get
            {
                return new RelayCommand<Window>(QrCancelExecute);
            }
        }
        /// <summary>
        /// 批次号失去焦点
        /// </summary>
        public ICommand SbpcLostFocus
        {
            get
            {
                // Left-pads the batch number to two digits through the SbPc setter, so the UI
                // shows it: "5" becomes "05", "123" stays as it is, and an empty value is left
                // alone.
                return new RelayCommand(() =>
                {
                    if (!string.IsNullOrEmpty(_sb_pc))
                    {
                        SbPc = _sb_pc.PadLeft(2, '0');
                    }
                });
            }
        }
        #endregion
        #region 转换报关单数据
        /// <summary>
        /// 保存勾选的报关单数据
        /// </summary>
        /// <param name="selectedDC"></param>
        public void ZhuanWuxxBAInfo(Dictionary<string, CustomsDeclarationForExport> selectedDC)
        {
            // Only the dictionary values are kept; they are added to anything already in the list,
            // in the order the dictionary enumerates them.
            NumDoubtfulPoint = "共勾选报关单"+selectedDC.Count+"条";
            foreach (var item in selectedDC)//转换为报关单list数据
            {  
                selectedCustomsDeclarations.Add(item.Value);
            }
        }
        #endregion
        #region 导入报关清单到临时库
        /// <summary>
        /// 导入报关清单到临时库，已存在的报关单跳过
        /// </summary>
        public int InsertWuxx()
        {
            // Builds one INSERT statement per selected declaration whose key is not in Bgdbhs and
            // runs them all through DataOperate.ExcuteSql; its return value is reported as the
            // inserted count.
            List<String> sqlExcutes = new List<string>();
            for (int i = 0; i < selectedCustomsDeclarations.Count; i++)
            {
                // The key joins bgd_no with spxh padded to three digits, for example "123" and "7"
                // give "123007"; keys already in the table are skipped.
                if (Bgdbhs.Where(b => b == selectedCustomsDeclarations[i].bgd_no + selectedCustomsDeclarations[i].spxh.PadLeft(3, '0')).Count() > 0)
                {
                    continue;
                }
                StringBuilder sbinsertOrder = new StringBuilder();
                sbinsertOrder.AppendLine(@"INSERT INTO A_BGD_HG_FORM_IN_OUT_WUXX");
                sbinsertOrder.AppendLine(@"(");
                sbinsertOrder.AppendLine(@"ID,");
                sbinsertOrder.AppendLine(@"SB_YM,");
                sbinsertOrder.AppendLine(@"SB_PC,");
                sbinsertOrder.AppendLine(@"XH,");
                sbinsertOrder.AppendLine(@"BG_NO,");
                sbinsertOrder.AppendLine(@"NOTE,");
                sbinsertOrder.AppendLine(@"LJ_DATE");
                sbinsertOrder.AppendLine(@") VALUES (");
                // Each row gets a new GUID in "D" format (hyphenated) as its ID.
                sbinsertOrder.AppendLine("'" + Guid.NewGuid().ToString("D") + "',");
                // User-entered text has its single quotes doubled by EscapeSql before it is
                // spliced into the SQL literal.
                sbinsertOrder.AppendLine("'" + EscapeSql(SbYm) + "',");
                sbinsertOrder.AppendLine("'" + EscapeSql(SbPc) + "',");
                // XH comes from the list position, not from a count of inserted rows, so i = 11
                // gives "0012", and skipped declarations leave gaps in the numbering.
                sbinsertOrder.AppendLine("'" + (i + 1).ToString().PadLeft(4, '0') + "',");
                sbinsertOrder.AppendLine("'" + EscapeSql(selectedCustomsDeclarations[i].bgd_no + selectedCustomsDeclarations[i].spxh.PadLeft(3, '0')) + "',");
                // A declaration with xxjc equal to "1" gets a fixed note; all others get an empty
                // note.
                if ("1".Equals(selectedCustomsDeclarations[i].xxjc))
                {
                    sbinsertOrder.AppendLine("'套材清单已加载，无需修改',");
                }
                else
                {
                    sbinsertOrder.AppendLine("'',");
                }
                // The date is written as yyyy-MM-dd text and converted by the Oracle TO_DATE
                // function with the matching mask.
                sbinsertOrder.AppendLine("TO_DATE('" + selectedCustomsDeclarations[i].lj_date.ToString("yyyy-MM-dd") + "','YYYY-MM-DD')");
                sbinsertOrder.AppendLine(@")");
                sqlExcutes.Add(sbinsertOrder.ToString());
            }

            return new DataOperate().ExcuteSql(sqlExcutes);
        }
        #endregion
        
        #region 获取实体类属性信息
        /// <summary>
        /// 获取实体类属性信息
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetEntityProperty(string dir)
        {
            // Maps file name, then Oracle field name, then that field's attributes, read from
            // Setting\EntitiesInfo.xml under dir; dir must end with a path separator because it is
            // joined by plain concatenation.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> Filelist = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            string xmlfiledir = dir + @"Setting\EntitiesInfo.xml";
            XmlDocument xdoc = new XmlDocument();
            XmlReaderSettings xsettings = new XmlReaderSettings();
            // Comments in the XML are skipped so that they do not appear as child nodes in the
            // loops below.
            xsettings.IgnoreComments = true;
            XmlReader xr;

            try
            {
                xr = XmlReader.Create(xmlfiledir, xsettings);
                xdoc.Load(xr);
            }
            catch
            {
                // A missing or unparsable file returns null rather than throwing, so callers must
                // handle null.
                return null;
            }
            try
            {
                // Picks the child of the root whose element name matches the current declaration
                // version type; if there is no such child, xe is null and the loop throws, which
                // is wrapped below.
                XmlElement xe = xdoc.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];
                foreach (XmlElement x1 in xe.ChildNodes)
                {
                    string filename = string.Empty;
                    // The file key is the "name" attribute; if it is absent, the key stays an
                    // empty string.
                    foreach (XmlAttribute a1 in x1.Attributes)
                    {
                        if ("name".Equals(a1.Name))
                        {
                            filename = a1.Value;
                        }
                    }
                    Dictionary<string, Dictionary<string, string>> propertylist = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement x2 in x1)
                    {
                        Dictionary<string, string> xepropertylist = new Dictionary<string, string>();
                        foreach (XmlAttribute a2 in x2.Attributes)
                        {
                            // Every attribute of a field element becomes an entry, so the inner
                            // dictionary is keyed by attribute name.
                            xepropertylist.Add(a2.Name, a2.Value);
                        }
                        if (x2.SelectSingleNode("StrLength") != null)
                        {
                            // A StrLength child element is added as an extra entry; a StrLength
                            // attribute on the same element would make this Add throw on the
                            // duplicate key.
                            xepropertylist.Add("StrLength", x2.SelectSingleNode("StrLength").InnerText);
                        }

                        // Fields are keyed by their oracleFieldName attribute; a field without it
                        // throws KeyNotFoundException, and a repeated name throws
                        // ArgumentException.
                        propertylist.Add(xepropertylist["oracleFieldName"], xepropertylist);
                    }
                    Filelist.Add(filename, propertylist);
                }
                return Filelist;
            }
            catch (Exception e)
            {
                // Any parse failure is rethrown with the full original text as the message and the
                // original exception as the inner exception.
                throw new Exception(e.ToString(), e);
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Returns true only when both the year-month and the batch number pass
        /// BatchModifying.CheckInputData; on failure it writes the first failing field's message to
        /// DataGridOneItemsSource.
        /// </summary>
        private bool CheckRequiredInfo(string newSbymStr, string newSbpcStr)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> m_tempDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            // If the settings file cannot be read, this returns null and the indexer below throws
            // NullReferenceException, which OkExecute's catch logs.
            m_tempDictionary = GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory);
            Dictionary<string, Dictionary<string, string>> m_FieldsDictionary = m_tempDictionary["BasicInfoSheet"];//获取基本信息表的必要字段
            string t_promptMessage = string.Empty;
            // The year-month is checked first; if it fails, the method returns at once, so only
            // one message is ever shown.
            if (!(new BatchModifying().CheckInputData(m_FieldsDictionary, "sb_ym", newSbymStr, out t_promptMessage, "")))//验证申报年月格式是否合法
            {
                DataGridOneItemsSource = "申报年月:" + t_promptMessage;
                return false;
            }
            else
            {
                DataGridOneItemsSource = "";
            }
            if (!(new BatchModifying().CheckInputData(m_FieldsDictionary, "sb_pc", newSbpcStr, out t_promptMessage, "")))//验证批次号格式是否合法
            {
                DataGridOneItemsSource = "批次号:" + t_promptMessage;
                return false;
            }

            DataGridOneItemsSource = "";
            return true;
        }
        /// <summary>
        /// 打开进度条
        /// </summary>
        public void QrImport(Window thisWindow)
        {
            // Starts the import on a background task and returns at once; the result reaches the
            // caller only through the window's DialogResult, set on the UI thread.
            int procNo = 0;
            var t = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    try
                    {
                    ProgressBarVisibility = Visibility.Visible;
                    procNo = InsertWuxx();
                    ProgressBarVisibility = Visibility.Hidden;
                    // Creating the message window and setting DialogResult must run on the UI
                    // thread, so they go through Dispatcher.Invoke.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ElraDor.WPFWindow.WinLowerRightMsg t_msg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                        ElraDor.ViewModel.LowerRightMsgViewModel vm = t_msg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel;
                        vm.Text = "导入完成";
                        vm.Title = "成功";
                        vm.ExplainText = "成功插入" + procNo + "条数据";
                        vm.IsEnableClick = false;
                        t_msg.Show();
                        // Setting DialogResult to true closes the dialog as successful once the
                        // import has finished.
                        thisWindow.DialogResult = true;
                    }));
                    }
                    catch (Exception ex)
                    {
                        // On failure, hides the progress bar, logs under "XYQL", shows the
                        // exception message, and closes the dialog with a false result.
                        ProgressBarVisibility = Visibility.Hidden;
                        CommonFunctions.WriteExceptionLog(ex, "XYQL");
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ElraDor.WPFWindow.WinLowerRightMsg t_msg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                            ElraDor.ViewModel.LowerRightMsgViewModel vm = t_msg.DataContext as ElraDor.ViewModel.LowerRightMsgViewModel;
                            vm.Text = "导入失败";
                            vm.Title = "失败";
                            vm.ExplainText = ex.Message;
                            vm.IsEnableClick = false;
                            t_msg.Show();
                            thisWindow.DialogResult = false;
                        }));
                    }
                });
        }
        /// <summary>
        /// Configures the warning panel: 1 lists the existing keys, 2 reports that no declaration
        /// data was uploaded, and 3 reports a duplicate batch; any other number changes nothing.
        /// </summary>
        public void ShowWarning(int warningNo)
        {
            switch (warningNo)
            {
                case 1:
                    WarningText = "发现以下疑点：";
                    for (int i = 0; i < Bgdbhs.Count; i++)
                    {
                        // Every key is followed by a comma, so two keys "A" and "B" give the
                        // warning text ending in "A,B,".
                        WarningText = WarningText + Bgdbhs[i] + @",";
                    }
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    IsFinished = false;//存在疑点，未完成检查和存储
                    // With both flags false, the next confirm goes straight to UpdWuxxShFlag and
                    // the import.
                    IsExistDuplicate = false;
                    QrCancelVisibility = Visibility.Visible;
                    break;
                case 2:
                    WarningText = "未上传申报数据";
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    // IsFinished true makes the next confirm close the dialog without importing,
                    // and the cancel-confirm button is hidden.
                    IsFinished = true;
                    IsExistDuplicate = false;
                    QrCancelVisibility = Visibility.Collapsed;
                    break;
                case 3:
                    WarningText = "批次号输入重复。";
                    IsOpenFlyFail = true;
                    BgdDuplicateVisibility = Visibility.Visible;
                    IsFinished = false;
                    // IsExistDuplicate true makes the next confirm first show the key warning when
                    // there are keys.
                    IsExistDuplicate = true;
                    QrCancelVisibility = Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// 查询符合条件的申报数据条数
        /// </summary>
        /// <returns>符合条件的数据条数</returns>
        public int checkSbInfoCount(string tabName, string sb_ym, bool isSH, string sb_pc = "")
        {
            // Counts A_BGD_HG_FORM_IMP_BASIC rows for a year-month: isSH true matches DEL_FLAG 0
            // or 1, false matches every other value; a batch filter is added only when sb_pc is
            // not empty.
            StringBuilder sb = new StringBuilder();

            sb.Append(@"SELECT
                                COUNT(1) AS ""count""
                            FROM A_BGD_HG_FORM_IMP_BASIC WHERE SB_YM = '{0}'");
            if (isSH)
	        {
                sb.Append(" AND DEL_FLAG IN (0,1)");
	        }
            else
            {
                sb.Append(" AND DEL_FLAG NOT IN (0,1)");
            }
            // The {0} placeholder is filled before the batch clause is appended, so braces in the
            // batch text never reach string.Format.
            string sql = string.Format(sb.ToString(), EscapeSql(sb_ym));
            if (!string.IsNullOrEmpty(sb_pc))
            {
                sql = sql + " AND SB_PC IN ('" + EscapeSql(sb_pc) + "')";
            }
            return new EvmeBex.DataOperate().GetDataAmount(tabName, sql);
        }
        /// <summary>
        /// 更改归档标志
        /// </summary>
        public void UpdWuxxShFlag(Window thisWindow)
        {
            // Updates the flag for the current year-month and batch synchronously before the
            // import starts; if this throws, QrImport does not run and QrExecute's catch logs the
            // error.
            new MiroMex.CustomerDeclarationQuery().UpdSbFlag_WuXXInfo(SbYm, SbPc);
            QrImport(thisWindow);
        }
        /// <summary>
        /// SQL字符串中的单引号转义
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so "a'b" becomes "a''b"; null is returned as null, which
            // concatenation renders as an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
        #region executable methods
        /// <summary>
        /// 查询勾选报关单中已存在的报关单号
        /// </summary>
        private bool ProcessInit()
        {
            // Sends the composite keys of all selected declarations to GetWuxxBgdList and adds
            // each returned BG_NO to Bgdbhs; returns true when Bgdbhs is not empty afterwards.
            bool result = false;
            StringBuilder t_sql = new StringBuilder();
            foreach (CustomsDeclarationForExport item in selectedCustomsDeclarations)
            {
                // Builds a quoted, comma-separated list such as 'A','B', for the query.
                t_sql.Append("'" + EscapeSql(item.bgd_no + item.spxh.PadLeft(3, '0')) + "',");
            }
            // Drops the trailing comma; with no selected declarations the builder is empty, and
            // Remove throws ArgumentOutOfRangeException, which OkExecute's catch logs.
            t_sql.Remove(t_sql.Length - 1, 1);
            DataSet ds = new CustomerDeclarationQuery().GetWuxxBgdList(t_sql.ToString());
            if (ds != null)
            {
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Bgdbhs.Add(row["BG_NO"].ToString());
                    }
                }
            }
            if (Bgdbhs.Count > 0)
            {
                result = true;
            }
            return result;
        }

        #endregion
        #region private methods
        /// <summary>
        /// Order of checks: input rules, then the stored-key lookup, then a live batch (DEL_FLAG 0
        /// or 1), then a batch with any other flag, then existing keys, and only then the import;
        /// any exception is logged and the dialog stays open.
        /// </summary>
        private void OkExecute(Window e)
        {
            try
            {
                if (CheckRequiredInfo(SbYm, SbPc))
                {
                    ProcessInit();
                    // A batch already present with DEL_FLAG 0 or 1 is a hard stop, with no confirm
                    // path.
                    if (checkSbInfoCount("BasicInfoSheet", SbYm, true, SbPc) > 0)
                    {
                        DataGridOneItemsSource = "该申报年月批次数据已存在";
                    }
                    else if (checkSbInfoCount("BasicInfoSheet", SbYm, false, SbPc) > 0)
                    {
                        // A batch present only with other DEL_FLAG values gives warning 3, which
                        // the user may confirm.
                        ShowWarning(3);
                    }
                    else if (Bgdbhs.Count > 0)
                    {
                        // Only some ticked declarations already exist, so the user is warned
                        // before they are skipped during the import.
                        ShowWarning(1);
                    }
                    else
                    {
                        // No conflicts were found, so the import starts directly.
                        QrImport(e);
                    }
                }
                else
                {
                    return;
                }
            }

            catch (Exception e1)
            {
                CommonFunctions.WriteExceptionLog(e1, "XYQL");
            }
        }
        /// <summary>
        /// Closes the dialog with a false result; the parameter is expected to be a Window.
        /// </summary>
        private static void CancelExecute(object e)
        {
            if (e != null)
            {
                (e as Window).DialogResult = false;
            }
        }


        /// <summary>
        /// Acts on the flags left by ShowWarning; before any warning both flags are false, so a
        /// confirm imports directly.
        /// </summary>
        private void QrExecute(Window e)
        {
            try
            {
                // Reached after warning 2: the dialog closes without importing.
                if (IsFinished)
                {
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                }
                else if (IsExistDuplicate == false)
                {
                    // Reached after warning 1: updates the flag, then imports while skipping the
                    // listed keys.
                    UpdWuxxShFlag(e);
                }
                else if (Bgdbhs.Count > 0)
                // 如果疑点数超过0则重新显示疑点
                {
                    // After warning 3, this shows the key list with IsExistDuplicate reset to
                    // false, so the next confirm takes the import branch.
                    ShowWarning(1);
                }
                else
                {
                    // Warning 3 with no existing keys: imports directly.
                    UpdWuxxShFlag(e);
                }
            }

            catch (Exception e1)
            {
                CommonFunctions.WriteExceptionLog(e1, "XYQL");
            }
        }
        /// <summary>
        /// Behaves like CancelExecute and closes the dialog from the warning panel with a false
        /// result.
        /// </summary>
        private static void QrCancelExecute(object e)
        {
            if (e != null)
            {
                (e as Window).DialogResult = false;
            }
        }
        #endregion
    }
}
