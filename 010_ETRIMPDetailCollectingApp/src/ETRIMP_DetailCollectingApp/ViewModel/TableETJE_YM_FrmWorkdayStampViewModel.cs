/*
 * Runs an export dialog that writes detail rows to a spreadsheet file and lets the user choose
 * which columns go out. The constructor picks one of three row sources: the rows the user ticked,
 * the saved filter conditions, or a declaration month range. SubmitCommand checks that choice,
 * prepares a dated output folder and starts ExportToFilePath on a background task. ProcInUIThread
 * queries the chosen rows, drops unticked columns and hands the table to ExcelHelper.DataOutput.
 * GetEPCollection builds the column list EPCollectionNew from entity metadata and a saved XML
 * configuration, checkbox events keep deploy_Collection and IsAllSelected in step, and
 * ExportColumbDeploy writes the choices back to that XML file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TorvoNix;
using WelveLio;
using DetailEntities;
using Entities;
using System.Collections;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using DradaZo;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    internal partial class TableETJE_YM_FrmWorkdayStampViewModel : ObservableObject
    {
        #region private 方体（导出）
        /// <summary>
        /// One instance supplies entity metadata to GetEPCollection and creates the column
        /// configuration file for ExportColumbDeploy.
        /// </summary>
        private DetailCollectionBizLogic vBizLogic = new DetailCollectionBizLogic();
        /// <summary>
        /// Holds the dated output folder as a string. GetResultFilePath sets it, _ExcelHelper reads
        /// it when first built, and ShowExportResult shows and opens it.
        /// </summary>
        private object _ExportFilePath = string.Empty;

        /// <summary>
        /// In by-check mode, ProcInUIThread exports exactly these rows.
        /// </summary>
        public IEnumerable<Selected> SelectedCollection { get; set; }//人工选中的导出行

        public DataTable DetailData { get; set; }

        /// <summary>
        /// Filter conditions from the main grid. A non-empty list makes the constructor choose
        /// FlagExportByYm mode, and GetCollectionByFilter passes the list to InputCollection.
        /// </summary>
        private List<ColumnTemp> _FiltCollection;

        /// <summary>
        /// Kept as object; the _ExcelHelper property creates it on first use and casts it back.
        /// </summary>
        private object _excelHelper;

        /// <summary>
        /// This and the next three fields are stored by the constructor and passed unchanged to
        /// ExcelHelper.DataOutput.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _dicExportColumn;
        private List<string> _exportTypeKeys;
        private List<string> _exportTypeKeysShow;
        private Dictionary<string, string> _tempColumn;

        /// <summary>
        /// Only CancelCommand sets this. ProcInUIThread reads it after the query, before the file
        /// is written, and ShowExportResult reads it to decide whether to close the dialog.
        /// </summary>
        private bool flag_exportAbort;

        /// <summary>
        /// Holds the query string returned by the matching view model's InputCollection; it is cast
        /// back to string for QueryExecute.
        /// </summary>
        public object QueryCondition = "";
        public int TotalCount;

        /// <summary>
        /// Visible only when the constructor receives showExportFrm true.
        /// </summary>
        private Visibility _VisibilityCheckYM;
        public Visibility VisibilityCheckYM
        {
            get { return _VisibilityCheckYM; }
            set { _VisibilityCheckYM = value; RaisePropertyChanged("VisibilityCheckYM"); }
        }

        /// <summary>
        /// Row-count message. The constructor fills it with the selected-row count, and
        /// ProcInUIThread replaces it with the row count of the final table.
        /// </summary>
        private object _NumDoubtfulPoint = "";
        public string NumDoubtfulPoint
        {
            get { return (string)_NumDoubtfulPoint; }
            set { _NumDoubtfulPoint = value; RaisePropertyChanged("NumDoubtfulPoint"); }
        }

        private bool _FlyPanelIsOpen;
        public bool FlyPanelIsOpen
        {
            get { return _FlyPanelIsOpen; }
            set { _FlyPanelIsOpen = value; RaisePropertyChanged("FlyPanelIsOpen"); }
        }

        private object _ExportDriectoryText = "";
        public string ExportDriectoryText
        {
            get { return (string)_ExportDriectoryText; }
            set { _ExportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); }
        }
        private Visibility _ResultPic;
        public Visibility ResultPic
        {
            get { return _ResultPic; }
            set { _ResultPic = value; RaisePropertyChanged("ResultPic"); }
        }
        private object _ExportStatus = GlobalResource.ExportBegin;
        public string ExportStatus
        {
            get { return (string)_ExportStatus; }

            set
            {
                _ExportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }
        private bool _FlagExportFilter = false;
        public bool FlagExportFilter
        {
            get { return _FlagExportFilter; }

            // Choosing month-range mode shows the month inputs and clears any earlier reminder;
            // assigning false only stores the value.
            set
            {
                if (value == true)
                {
                    Sb_ym_visibility = Visibility.Visible;
                    RemindMsg = "";
                }
                _FlagExportFilter = value;
                RaisePropertyChanged("FlagExportFilter");
            }
        }
        private bool _FlagExportByYm = false;
        public bool FlagExportByYm
        {
            get { return _FlagExportByYm; }
            // Choosing filter mode hides the month inputs and shows the no-data reminder when
            // there are no filter conditions; false only stores.
            set
            {
                if (value == true)
                {
                    Sb_ym_visibility = Visibility.Collapsed;

                    if (_FiltCollection == null || _FiltCollection.Count == 0)
                    {
                        RemindMsg = GlobalResource.NoDataTips;
                    }
                }
                _FlagExportByYm = value;
                RaisePropertyChanged("FlagExportFilter");
            }
        }
        private bool _FlagExportByCheck = true;
        public bool FlagExportByCheck
        {
            get { return _FlagExportByCheck; }
            // Choosing by-check mode hides the month inputs and shows the no-data reminder when no
            // rows are ticked; false only stores.
            set
            {
                if (value == true)
                {
                    Sb_ym_visibility = Visibility.Collapsed;

                    if (SelectedCollection == null || SelectedCollection.Count() == 0)
                    {//没有选中行
                        RemindMsg = GlobalResource.NoDataTips;
                    }
                }

                _FlagExportByCheck = value;
                RaisePropertyChanged("FlagExportFilter");
            }
        }

        /// <summary>
        /// Starts collapsed and is shown only while month-range mode is active.
        /// </summary>
        private object _Sb_ym_visibility = Visibility.Collapsed;
        public Visibility Sb_ym_visibility
        {
            get { return (Visibility)_Sb_ym_visibility; }
            set
            {
                _Sb_ym_visibility = value;
                RaisePropertyChanged("Sb_ym_visibility");
            }
        }

        /// <summary>
        /// Begin of the month range, 4 or 6 characters, checked by CheckCancerDate; the constructor
        /// sets it and Sb_ym_end to the same value in month-range mode.
        /// </summary>
        private object _Sb_ym_begin;
        public string Sb_ym_begin
        {
            get { return (string)_Sb_ym_begin; }
            set
            {
                _Sb_ym_begin = value;
                RaisePropertyChanged("Sb_ym_begin");
            }
        }

        private object _Sb_ym_end;
        public string Sb_ym_end
        {
            get { return (string)_Sb_ym_end; }
            set
            {
                _Sb_ym_end = value;
                RaisePropertyChanged("Sb_ym_end");
            }
        }

        /// <summary>
        /// Set by the constructor from the declare system type, together with SbymMsg.
        /// </summary>
        private object _SbymOrSbPc;
        public string SbymOrSbPc
        {
            get { return (string)_SbymOrSbPc; }
            set
            {
                _SbymOrSbPc = value;
                RaisePropertyChanged("SbymOrSbPc");
            }
        }

        private object _SbymMsg = "";
        public string SbymMsg
        {
            get { return (string)_SbymMsg; }
            set
            {
                _SbymMsg = value;
                RaisePropertyChanged("SbymMsg");
            }
        }
        private object _RemindMsg = "";
        public string RemindMsg
        {
            get { return (string)_RemindMsg; }
            set
            {
                _RemindMsg = value;
                RaisePropertyChanged("RemindMsg");
            }
        }

        private bool _Flag_ShowExportFrm;

        public bool Flag_ShowExportFrm
        {
            get { return _Flag_ShowExportFrm; }
            set { _Flag_ShowExportFrm = value; RaisePropertyChanged("Flag_ShowExportFrm"); }
        }

        public string TableName { get; set; }

        public string EntityName { get; set; }

        private bool _FlyPanelExportColumnIsOpen =false;

        public bool FlyPanelExportColumnIsOpen
        {
            get { return _FlyPanelExportColumnIsOpen; }
            set { _FlyPanelExportColumnIsOpen = value; RaisePropertyChanged("FlyPanelExportColumnIsOpen"); }
        }

        private ObservableCollection<ExportColumnEntity> _EPCollectionNew = new ObservableCollection<ExportColumnEntity>();

        public ObservableCollection<ExportColumnEntity> EPCollectionNew
        {
            get { return _EPCollectionNew; }
            set { _EPCollectionNew = value; RaisePropertyChanged("EPCollectionNew"); }
        }
        /// <summary>
        /// Maps column key to entity for every currently ticked column. ChangeExportType rebuilds
        /// it, checkbox events adjust it one entry at a time, and RefreshDeployCollection resyncs
        /// it.
        /// </summary>
        private Dictionary<string, ExportColumnEntity> _deploy_Collection = new Dictionary<string, ExportColumnEntity>();

        public Dictionary<string, ExportColumnEntity> deploy_Collection
        {
            get { return _deploy_Collection; }
            set { _deploy_Collection = value; }
        }
        /// <summary>
        /// Recomputed by CheckAllOrNot; CheckAll passes its value to ChangeExportType.
        /// </summary>
        private bool _IsAllSelected = false;

        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set { _IsAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// 数据库字段列
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _dic_Entity_Column;
        /// <summary>
        /// 数据库字段列
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Dic_Entity_Column
        {
            get { return _dic_Entity_Column; }
            set { _dic_Entity_Column = value; }
        }

        /// <summary>
        /// 模板字段列
        /// </summary>
        private Dictionary<string, string> _dic_temp_column = new Dictionary<string, string>();
        /// <summary>
        /// 模板字段列
        /// </summary>
        public Dictionary<string, string> Dic_Temp_Column
        {
            get { return _dic_temp_column; }
            set { _dic_temp_column = value; }
        }

        /// <summary>
        /// 导出实体字段列
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _dic_entity_Property = new Dictionary<string, Dictionary<string, object>>();

        public Dictionary<string, Dictionary<string, object>> Dic_entity_Property
        {
            get { return _dic_entity_Property; }
            set { _dic_entity_Property = value; }
        }


        #endregion
        #region 导出页面/对象初始化

        /// <summary>
        /// Stores the inputs, then picks the default export mode: selected rows win, then filter
        /// conditions, and otherwise a month range that starts and ends at begin. Mode flags are
        /// written to their backing fields, so the setters' visibility and reminder side effects do
        /// not run here. The column list is loaded last.
        /// </summary>
        public TableETJE_YM_FrmWorkdayStampViewModel(string tableName, DataTable detailData, IEnumerable<Selected> coll, bool isShowSb
            , string begin, Dictionary<string, Dictionary<string, string>> dic_entity_column,
            List<string> entityList, List<string> exportTypeKeys, Dictionary<string, string> temp_column,
            List<ColumnTemp> coll_tmp, bool showExportFrm, string entityName = "ExportDetailDeclarationEntity")
           
        {
            TableName = tableName;
            SelectedCollection = coll;
            DetailData = detailData;
            _dicExportColumn = dic_entity_column;

            // With department numbering on and this table named in the ini setting,
            // collectionUnitNo is added to the shown keys and removed from entityList. Both lists
            // are the caller's and are changed in place.
            if (GlobalSystemParam.IsStartDepartNumber)
            {
                string str = GlobalIni.dictJUal["IsSetCollectionUnitNoSCTJ_TableNames"];
                // Matches whole names after splitting on commas: with the setting "A,B", tableName
                // "B" matches but "AB" does not.
                if (str.Split(',').Contains(tableName))
                {
                    exportTypeKeys.Add("collectionUnitNo");
                    if (entityList.Contains("collectionUnitNo"))
                    {
                        entityList.Remove("collectionUnitNo");
                    }
                }
            }

            _exportTypeKeys = entityList;
            _exportTypeKeysShow = exportTypeKeys;
            _tempColumn = temp_column;
            _FiltCollection = coll_tmp;
            EntityName = entityName;
            if (showExportFrm == true)
            {
                _VisibilityCheckYM = Visibility.Visible;
            }
            else
            {
                _VisibilityCheckYM = Visibility.Collapsed;
            }

            // _FlagExportByCheck starts true, so the other two branches leave it true as well.
            // ProcInUIThread tests the month-range and filter flags first, so those take
            // precedence there.
            if (coll != null && coll.Count() > 0)
            {
                Sb_ym_visibility = Visibility.Collapsed;
                NumDoubtfulPoint = string.Concat(GlobalResource.NumDoubtfulPoint, coll.Count(), GlobalResource.TempNumDoubtfulPoint);
                _FlagExportByCheck = true;
                
            }
            else if (coll_tmp.Count > 0)
            {
                Sb_ym_visibility = Visibility.Collapsed;
                _FlagExportByYm = true;
            }
            else
            {
                Sb_ym_visibility = Visibility.Visible;
                Sb_ym_begin = begin;
                Sb_ym_end = begin;
                _FlagExportFilter = true;
            }

            // Only WM gets the WM texts; every other version type gets the SC texts.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WM)
            {
                SbymMsg = GlobalResource.WMSBYM;
                SbymOrSbPc = GlobalResource.WMYMY;
            }
            else
            {
                SbymMsg = GlobalResource.SCSBYM;
                SbymOrSbPc = GlobalResource.SCPD;
            }

            // Fills EPCollectionNew before the dialog is used, so both the column panel and
            // ProcInUIThread see the saved column choices.
            GetEPCollection(EntityName);
        }

        /// <summary>
        /// 打开输出目录
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                // A new command is built on each get. The helper it uses is created with the
                // current _ExportFilePath if it does not exist yet.
                return new RelayCommand(() =>
                {

                    _ExcelHelper.OpenExcelFiles(ExportDriectoryText);
                }
                );
            }
        }


        public ICommand SubmitCommand
        {
            get
            {
                return new RelayCommand<Window>(userWindow =>
                {
                    string remindMsg;
                    try
                    {
                        // Re-entry guard: once the flag is set further down, later clicks return
                        // at once.
                        if (Flag_ShowExportFrm == true)
                        {
                            return;
                        }

                        // Resolving and creating the output folder comes first, which also sets
                        // _ExportFilePath before the export reads it. An empty result (no
                        // configured path) or null (an error) stops quietly.
                        if (string.IsNullOrEmpty(GetResultFilePath()))
                        {
                            return;
                        }

                        remindMsg = "";
                        // Only month-range mode checks the months; the error text goes to
                        // RemindMsg for display.
                        if (this.FlagExportFilter == true && CheckCancerDate(ref remindMsg) == false)
                        {
                            RemindMsg = remindMsg;
                            return;
                        }

                        if (this.FlagExportByCheck == true && (SelectedCollection == null || SelectedCollection.Count() == 0))
                        {//按选择导出未选择
                            return;
                        }
                        if (this.FlagExportByYm == true && _FiltCollection.Count == 0)
                        {//按筛选导出未设置筛选条件
                            return;
                        }
                        if (this.FlagExportFilter == true)
                        {
                            // Cleared because the month-range row count is unknown until
                            // ProcInUIThread runs the query and writes it.
                            NumDoubtfulPoint = "";
                        }

                        Flag_ShowExportFrm = true;

                        // The export runs on a thread-pool task, so the handler returns
                        // immediately.
                        Task.Factory.StartNew(delegate()
                        {
                            //导出
                            ExportToFilePath(userWindow);
                        });


                    }
                    catch (Exception e)
                    {
                        // Any exception is only written to the console. This includes a
                        // FormatException from non-digit month text in CheckCancerDate.
                        Console.WriteLine(e);
                    }
                }
                );
            }
        }

     


        /// <summary>
        /// Built once, with the _ExportFilePath current at first access, and kept afterwards;
        /// assigning replaces it.
        /// </summary>
        public ExcelHelper _ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper((string)_ExportFilePath);
                }

                return (ExcelHelper)_excelHelper;
            }
            set { _excelHelper = value; }
        }

        /// <summary>
        /// Returns the configured export path with a daily folder appended, creating the folder
        /// when absent. With folder name N and today's yyyyMMdd stamp S, "X\N" becomes "X\NS", "X\"
        /// becomes "X\NS", and "X\NS" is used as is. Returns "" when no path is configured and null
        /// on any exception.
        /// </summary>
        public string GetResultFilePath()//导出文件路径
        {
            try
            {
                string filepath = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(filepath))
                {
                    return "";
                }

                string folderName = GlobalResource.DetailDeclareName + DateTime.Now.ToString("yyyyMMdd");
                if (filepath.EndsWith(folderName))
                {
                    _ExportFilePath = filepath;
                    return filepath;
                }

                string tmpfilepath;
                if (filepath.EndsWith(GlobalResource.DetailDeclareName))
                {
                    tmpfilepath = filepath + DateTime.Now.ToString("yyyyMMdd");
                }
                else
                {
                    // Plain concatenation adds no separator, so the configured path must end in
                    // one for the folder to land inside it.
                    tmpfilepath = filepath + folderName;
                }

                if (!Directory.Exists(tmpfilepath))
                {
                    DirectoryInfo dir = new DirectoryInfo(tmpfilepath);
                    dir.Create();
                }

                _ExportFilePath = tmpfilepath;
                return tmpfilepath;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// 检查申报月份
        /// </summary>
        public bool CheckCancerDate(ref string errMsg)
        {
            // Begin is checked before end, so only the first error found is reported.
            if (string.IsNullOrWhiteSpace(Sb_ym_begin) || (Sb_ym_begin.Length != 4 && Sb_ym_begin.Length != 6))
            {
                errMsg = GlobalResource.SbymBeginErr;
                return false;
            }

            if (string.IsNullOrWhiteSpace(Sb_ym_end) || (Sb_ym_end.Length != 4 && Sb_ym_end.Length != 6))
            {
                errMsg = GlobalResource.SbymEndErr;
                return false;
            }

            if (Sb_ym_begin.Length == 6)
            {
                int beginMonth = Convert.ToInt32(Sb_ym_begin.Substring(4, 2));
                if (beginMonth < 1 || beginMonth > 12)
                {
                    errMsg = GlobalResource.SbymBeginMonthErr;
                    return false;
                }
            }

            if (Sb_ym_end.Length == 6)
            {
                int endMonth = Convert.ToInt32(Sb_ym_end.Substring(4, 2));
                if (endMonth < 1 || endMonth > 12)
                {
                    errMsg = GlobalResource.SbymEndMonthErr;
                    return false;
                }
            }

            // Padding turns a 4-character value into month 00, which sorts before every month with
            // the same prefix.
            if (Convert.ToInt32(Sb_ym_begin.PadRight(6, '0')) > Convert.ToInt32(Sb_ym_end.PadRight(6, '0')))
            {
                errMsg = GlobalResource.SbymRangeErr;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the export table and writes it. Returns false with a message on abort or
        /// exception, otherwise true with DataOutput's message. The queries run on the calling
        /// thread; only the count update is marshalled to the UI thread.
        /// </summary>
        public bool ProcInUIThread(out string Err_Msg)
        {
            try
            {
                DataTable dataSource = new DataTable();
                // The flags are tested in order: month range, then filter, then selected rows.
                // FlagExportFilter pairs with GetCollectionByYm, and FlagExportByYm pairs with
                // GetCollectionByFilter.
                if (_FlagExportFilter)
                {
                    dataSource = new DataBizLogic().ToDesignateTable<Selected>(GetCollectionByYm(), DetailData);
                }
                else if (_FlagExportByYm)
                {
                    dataSource = new DataBizLogic().ToDesignateTable<Selected>(GetCollectionByFilter(), DetailData);
                }
                else
                {
                    dataSource = new DataBizLogic().ToDesignateTable<Selected>(SelectedCollection.ToList(), DetailData);
                }

                // Invoke blocks until the UI thread has shown the row count.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    NumDoubtfulPoint = string.Concat(GlobalResource.NumDoubtfulPoint, dataSource.Rows.Count, GlobalResource.TempNumDoubtfulPoint);

                }), new object[0]);

                // The abort flag is checked once, here: after the query and before the spreadsheet
                // is written.
                if (flag_exportAbort == true)
                {
                    Err_Msg =GlobalResource.UsercancelStr;
                    return false;
                }
                // Unticked columns are removed by ColumnKey. A key missing from the table makes
                // Columns.Remove throw ArgumentException, which the catch below reports as a
                // failure.
                if (EPCollectionNew != null && EPCollectionNew.Count > 0)
                {
                    foreach (var EP in EPCollectionNew)
                    {
                        if (EP.Selected == false)
                        {
                            dataSource.Columns.Remove(EP.ColumnKey);
                        }
                    }
                }

                // Returns true whatever text DataOutput gives back; callers read Err_Msg for the
                // outcome.
                Err_Msg = _ExcelHelper.DataOutput(dataSource, TableName, true, _dicExportColumn, _exportTypeKeys, _exportTypeKeysShow, _tempColumn);

                return true;
            }
            catch (Exception er)
            {
                ResultPic = Visibility.Collapsed;
                ExportStatus = GlobalResource.ExportFailurePic;
                CommonFunctions.WriteExceptionLog(er,"TableET_YM_FrmWorkdayStampViewModel-ProcInUIThread");

                // Out-of-memory is recognised by a substring of the message and gets its own text;
                // every other error gets the generic text. The exception has already been logged
                // above.
                if (er.Message.Contains(GlobalResource.OutOfMemoryExceptionErr))
                {
                    Err_Msg = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    Err_Msg = GlobalSystemParam.ErrTipsText;
                }

                return false;
            }
        }

        /// <summary>
        /// 按申报月份查询数据
        /// </summary>
        public IList<Selected> GetCollectionByYm()
        {
            int count = 0;
            IList<Selected> list = new ObservableCollection<Selected>();
            if (TableName == DetailCollectingViewModel.instance.TableName)
            {
                // InputCollection receives the begin and end months and no filter list.
                QueryCondition = DetailCollectingViewModel.instance.InputCollection(Sb_ym_begin, Sb_ym_end, null);
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    list = DetailCollectingViewModel.instance.QueryExecute_SC((string)QueryCondition, 0, 0, out count);
                }
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WM)
                {
                    list = DetailCollectingViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
                }
            }
            else if (TableName == TaxableServicesViewModel.instance.TableName)
            {
                QueryCondition = TaxableServicesViewModel.instance.InputCollection(Sb_ym_begin, Sb_ym_end, null);
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    list = TaxableServicesViewModel.instance.QueryExecute_SC((string)QueryCondition, 0, 0, out count);
                }
                else
                {
                    list = TaxableServicesViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
                }
            }
            else if (TableName == DBTSViewModel.instance.TableName)
            {
                QueryCondition = DBTSViewModel.instance.InputCollection(Sb_ym_begin, Sb_ym_end, null);
                list = DBTSViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
            }
            return list;
        }

        /// <summary>
        /// 按筛选条件查询数据
        /// </summary>
        public IList<Selected> GetCollectionByFilter()
        {
            int count = 0;
            IList<Selected> list = new ObservableCollection<Selected>();
            if (TableName == DetailCollectingViewModel.instance.TableName)
            {
                QueryCondition = DetailCollectingViewModel.instance.InputCollection(null, null, _FiltCollection);
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    list = DetailCollectingViewModel.instance.QueryExecute_SC((string)QueryCondition, 0, 0, out count);
                }
                else if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WM)
                {
                    list = DetailCollectingViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
                }
            }
            else if (TableName == TaxableServicesViewModel.instance.TableName)
            {
                QueryCondition = TaxableServicesViewModel.instance.InputCollection(null, null, _FiltCollection);
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.SC)
                {
                    list = TaxableServicesViewModel.instance.QueryExecute_SC((string)QueryCondition, 0, 0, out count);
                }
                else
                {
                    list = TaxableServicesViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
                }
            }
            else if (TableName == DBTSViewModel.instance.TableName)
            {
                QueryCondition = DBTSViewModel.instance.InputCollection(null, null, _FiltCollection);
                list = DBTSViewModel.instance.QueryExecute_WM((string)QueryCondition, 0, 0, out count);
            }
            return list;
        }

        /// <summary>
        /// 显示导出结果提示
        /// </summary>
        private void ShowExportResult(Window userWindow, bool flag)
        {
            WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = msgWindow.DataContext as LowerRightMsgViewModel;
            msgViewModel.Title = GlobalResource.ExportResultTitle;
            if (flag)
            {
                msgViewModel.Text = GlobalResource.ExportBegin;
            }
            else
            {
                msgViewModel.Text = GlobalResource.ExportFailurePic;
                msgViewModel.ShowState = ShowState.Error;
                msgViewModel.IsEnableClick = false;
            }
            msgViewModel.ExplainText = (string)_ExportFilePath;
            msgViewModel.ExplainCommand = new RelayCommand(() => { _ExcelHelper.OpenExcelFiles((string)_ExportFilePath); });
            msgWindow.Show();

            if (flag_exportAbort)
            {
                return;
            }
            userWindow.DialogResult = false;
        }
        #endregion

        #region 动态生成字段列


        /// <summary>
        /// Rebuilds the column list from metadata and the saved configuration each time before
        /// opening the panel, so ticks that were never saved are dropped.
        /// </summary>
        public ICommand ExportColumnDeployCommand
        {
            get
            {
                return new RelayCommand<Window>(userWindow => 
                {
                    //生成表字段
                    GetEPCollection(EntityName);

                    FlyPanelExportColumnIsOpen = true;
                }
                );
            }
        }

        public ICommand DeployCancelCommand
        {
            get
            {
                return new RelayCommand<Window>(userWindow =>
                {
                    // Closing the panel does not revert anything; the ticks stay in
                    // EPCollectionNew and deploy_Collection.
                    FlyPanelExportColumnIsOpen = false;
                }
            );
            }
        }

        /// <summary>
        /// 点击全选
        /// </summary>
        public RelayCommand CheckAll
        {
            // Runs ChangeExportType on a thread-pool task with the current IsAllSelected value.
            get { return new RelayCommand(() => { Task.Factory.StartNew(() => { ChangeExportType(IsAllSelected); }); }); }
        }

        /// <summary>
        /// True refills deploy_Collection with every column and ticks them all; false empties it
        /// and unticks them all. A duplicate ColumnKey makes Add throw, which is caught and logged,
        /// and the Selected loop then never runs.
        /// </summary>
        public void ChangeExportType(bool exportType)
        {
            try
            {
                deploy_Collection.Clear();

                if (exportType)
                {
                    foreach (ExportColumnEntity EP in EPCollectionNew)
                    {
                        deploy_Collection.Add(EP.ColumnKey, EP);
                    }
                }

                EPCollectionNew.ToList().ForEach(EP => EP.Selected = exportType);
            }
            catch(Exception er)
            {
                CommonFunctions.WriteExceptionLog(er,"406-520");
            }
        }
        public RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // Runs when a binding in the column grid pushes a value. Only checkbox sources
                // change deploy_Collection, and IsAllSelected is recomputed for any source.
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>((e) =>
                {
                    DataTransferEventArgs args = e.EventArgs as DataTransferEventArgs;
                    ExportColumnEntity entity;
                    if (args.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
                    {
                        entity = ((System.Windows.Controls.CheckBox)args.OriginalSource).DataContext as ExportColumnEntity;
                        if (entity.Selected == true)
                        {
                            // The ContainsKey guards keep Add from throwing on a key already
                            // present and keep Remove from acting on a missing one.
                            if (!deploy_Collection.ContainsKey(entity.ColumnKey))
                            {
                                deploy_Collection.Add(entity.ColumnKey, entity);
                            }
                        }
                        else
                        {
                            if (deploy_Collection.ContainsKey(entity.ColumnKey))
                            {
                                deploy_Collection.Remove(entity.ColumnKey);
                            }
                        }
                    }

                    CheckAllOrNot();
                });
            }
        }

        /// <summary>
        /// 判断主列表是否显示全选
        /// </summary>
        private void CheckAllOrNot()
        {
            if (EPCollectionNew.Count(e => e.Selected == false) == 0 && EPCollectionNew.Count > 0)
            {
                IsAllSelected = true;
                return;
            }
            if (EPCollectionNew.Count(e => e.Selected == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 同步已选字段
        /// </summary>
        public void RefreshDeployCollection()
        {
            try
            {
                if (EPCollectionNew.Count > 0)
                {
                    foreach (ExportColumnEntity ec in EPCollectionNew)
                    {
                        string key = (string)ec.GetPrimaryKeyValue();
                        bool exists = deploy_Collection.Keys.Contains(key);
                        if (exists)
                        {
                            if (ec.Selected == true)
                            {
                                deploy_Collection[key] = ec;
                            }
                            else
                            {
                                deploy_Collection.Remove(key);
                            }
                        }
                        else if (ec.Selected == true)
                        {
                            deploy_Collection.Add(key, ec);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 生成导出字段列
        /// </summary>
        public void GetEPCollection(string sColumnname = "ExportDetailDeclarationEntity")
        {
            try
            {
                Dictionary<string, Dictionary<string, object>> tmp1 = new Dictionary<string, Dictionary<string, object>>();

                Dic_entity_Property = vBizLogic.GetExportEntityProperty();

                tmp1 = vBizLogic.GetEntityProperty();

                EPCollectionNew.Clear();

                // The substitution changes only the name used for lookup; EntityName, under which
                // ExportColumbDeploy saves, keeps its value.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WM && "SbdxxEntity".Equals(sColumnname))
                {
                    sColumnname = "Sbdxx_PdEntity";
                }
                Dic_Entity_Column = vBizLogic.GetEntityColums(Dic_entity_Property, sColumnname);


                int i = 1;
                // With no saved configuration, every flagged column is listed and ticked.
                if (Dic_Entity_Column == null || Dic_Entity_Column.Count < 1)
                {
                    Dic_Entity_Column = vBizLogic.GetEntityColums(tmp1, sColumnname);

                    foreach (var d in Dic_Entity_Column.Keys)
                    {
                        if (Dic_Entity_Column[d]["IsPrimaryKey"].ToString().Equals("1"))
                        {
                            EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = d, ColumnName = Dic_Entity_Column[d]["ColumnName"].ToString(), no = (i++).ToString(), Selected = true });
                        }
                    }
                }
                else
                {
                    // With a saved configuration, the full metadata is still iterated, so columns
                    // added since the save appear ticked. For columns already in the
                    // configuration, the tick follows Display. bool.Parse accepts only true or
                    // false, ignoring case.
                    var dic_0 = vBizLogic.GetEntityColums(tmp1, sColumnname);
                    foreach (string key in dic_0.Keys)
                    {
                        if (!dic_0[key]["IsPrimaryKey"].ToString().Equals("1"))
                        {
                            continue;
                        }

                        //不在配置中即选中
                        if (!Dic_Entity_Column.Keys.Contains(key))
                        {
                            EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = key, ColumnName = dic_0[key]["ColumnName"].ToString(), no = (i++).ToString(), Selected = true });
                            continue;
                        }

                        if (bool.Parse(Dic_Entity_Column[key]["Display"].ToString()))
                        {
                            EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = key, ColumnName = dic_0[key]["ColumnName"].ToString(), no = (i++).ToString(), Selected = true });
                            continue;
                        }

                        EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = key, ColumnName = dic_0[key]["ColumnName"].ToString(), no = (i++).ToString(), Selected = false });
                    }
                }
                // Brings deploy_Collection and IsAllSelected in line with the rebuilt list.
                RefreshDeployCollection();
                CheckAllOrNot();
            }
            catch(Exception er)
            {
                CommonFunctions.WriteExceptionLog(er,"666-668");
            }
        }

        public ICommand DeployBtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>(userWindow => 
                {
                    // Refuses to save with zero ticked columns and shows a warning; an empty
                    // column list passes this check.
                    if (EPCollectionNew != null && EPCollectionNew.Count() > 0 && EPCollectionNew.Count(e => e.Selected == true) < 1)
                    {
                        ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, GlobalResource.forceMsg, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }

                    //配置字段
                    RefreshDeployCollection();
                    ExportColumbDeploy();

                    FlyPanelExportColumnIsOpen = false;
                }
                );
            }
        }

        /// <summary>
        /// 保存导出字段配置
        /// </summary>
        public void ExportColumbDeploy()
        {
            XmlReader reader = null;
            try
            {
                try
                {
                    // A missing file is first created by CreateXmlfile, so the read below has
                    // something to load.
                    if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + GlobalResource.ExportColumnConfigFile))
                    {
                        vBizLogic.CreateXmlfile();
                    }

                    string exofiguexeFilePath = AppDomain.CurrentDomain.BaseDirectory + GlobalResource.ExportColumnConfigFile;

                    XmlDocument document = new XmlDocument();

                    XmlReaderSettings XmlReaderSetting = new XmlReaderSettings();
                    XmlReaderSetting.IgnoreComments = true;
                    reader = XmlReader.Create(exofiguexeFilePath, XmlReaderSetting);

                    document.Load(reader);

                    // A missing version element gives null, so SelectSingleNode throws. The error
                    // is caught and logged, and the file stays unchanged.
                    XmlElement element = document.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];

                    XmlNode node = element.SelectSingleNode(EntityName);
                    // The old node is removed only when it has children; an existing empty node
                    // stays next to the newly appended one.
                    if (node != null && node.ChildNodes.Count > 0)
                    {
                        element.RemoveChild(node);
                    }

                    XmlElement exportElement = document.CreateElement(EntityName);

                    foreach (var entity in EPCollectionNew)
                    {
                        // ColumnKey becomes the element name, so it must be a valid XML name or
                        // CreateElement throws.
                        XmlElement EexportElement = document.CreateElement(entity.ColumnKey);
                        EexportElement.SetAttribute("ColumnKey", entity.ColumnKey);
                        EexportElement.SetAttribute("Display", entity.Selected.ToString().ToLower());

                        exportElement.AppendChild(EexportElement);
                    }

                    element.AppendChild(exportElement);
                    // The reader is closed before Save because it still holds the same file open;
                    // the finally block's second Close does no harm.
                    reader.Close();
                    document.Save(exofiguexeFilePath);

                }
                catch (Exception er)
                {
                    CommonFunctions.WriteExceptionLog(er,"ConfigFileDeploy");
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }


        public ICommand FinishedCommand
        {
            get
            {
                // Closes the dialog without setting the abort flag.
                return new RelayCommand<Window>((e) => { if (e != null) { e.DialogResult = false; } });
            }
        }


        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {
                    // The flag is set before the dialog closes, so a running ProcInUIThread and
                    // ShowExportResult can see the cancel.
                    flag_exportAbort = true;

                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                });
            }
        }
        #endregion
    }
}
