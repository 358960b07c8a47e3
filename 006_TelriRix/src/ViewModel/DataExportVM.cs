/*
 * Exports a chosen set of customs declaration records to a spreadsheet, or to an XML file in the
 * IsYBG mode, from a WPF dialog that also lets the user pick which columns to keep. Callers load
 * the records, a template DataTable and the mode flags through one of the entry methods. The
 * export command then resolves a dated output folder, runs DataExport on a worker task and shows
 * the resulting path or message. GetEntityName and GetSource read the same mode flags to pick the
 * saved column settings and the list of exportable columns, and ReadExportColumn merges the two
 * into EPCollectionNew. SaveExportColumn writes the user's ticks back to ExportEntities.xml, and
 * SelectedDc mirrors the ticked columns through the checkbox and select-all handlers.
 */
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
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using System.Security;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using MiroMex;
using TelriRix.Model;
using WelveLio;
using Entities;
using Entities.CustomsDeclaration;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 功能说明：报关单查询表格导出VM
    /// </summary>
    public class DataExportVM : ObservableObject
    {
        #region 变量

        #region 字典实体
        //字典实体
        private Dictionary<string, Dictionary<string, string>> _entityXml;

        /// <summary>
        /// Handed unchanged to ExcelHelper.DataOutput by both spreadsheet paths of DataExport; this
        /// class only passes it through.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityXml
        {
            get { return _entityXml; }
            set { _entityXml = value; }
        }

        //字段名称
        private List<string> _notMustFields;

        /// <summary>
        /// Passed to ExcelHelper.DataOutput on every spreadsheet export;
        /// ExportBrokerCertificationDataExport fills it with four names, and the other entry
        /// methods leave whatever value it already holds.
        /// </summary>
        public List<string> NotMustFields
        {
            get { return _notMustFields; }
            set { _notMustFields = value; }
        }
        #endregion

        #region 报关单查询导出字段集合

        //报关单查询导出字段集合
        private ObservableCollection<CustomsDeclarationForExport> _selectedCustomsDeclarationsCollection;

        /// <summary>
        /// Records for the outgoing-declaration modes; DataExport may replace this collection with
        /// a freshly queried set, and GetSource reads the property names of its first item.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> SelectedCustomsDeclarationsCollection
        {
            get { return _selectedCustomsDeclarationsCollection; }
            set { _selectedCustomsDeclarationsCollection = value; }
        }

        //报关单查询导出字段集合
        private ObservableCollection<CustomsDeclarationForImport> _selectedImportDeclarationsCollection;

        /// <summary>
        /// Import records, used by DataExport and GetSource only when both ExportCollection and
        /// SelectedCustomsDeclarationsCollection are null.
        /// </summary>
        public ObservableCollection<CustomsDeclarationForImport> SelectedImportDeclarationsCollection
        {
            get { return _selectedImportDeclarationsCollection; }
            set { _selectedImportDeclarationsCollection = value; }
        }

        #endregion

        #region 导出报关单集合
        //导出报关单集合
        private IList<INotifyPropertyChanged> _exportCollection;
        /// <summary>
        /// When non-null this takes precedence over both declaration collections in DataExport,
        /// GetEntityName and GetSource, which then use the proatfin column configuration.
        /// </summary>
        public IList<INotifyPropertyChanged> ExportCollection
        {
            get { return this._exportCollection; }
            set { _exportCollection = value; }
        }
        #endregion
        #region 查询条件
        //查询条件
        public string strWhere;

        //查询模式
        public Inquire CargoOrProduct;

        #endregion

        #region 临时表

        /// <summary>
        /// Template table handed to ToDesignateTable; in the ExportCollection branch of DataExport
        /// its column list, not the produced table's, decides which unticked columns are removed.
        /// </summary>
        private DataTable _tempTable;
        public DataTable TempTable
        {
            get { return this._tempTable; }
            set { _tempTable = value; }
        }
        #endregion

        #region 完整字段导出
        //完整字段导出
        private bool _isAllFileds = true;

        /// <summary>
        /// Defaults to true; in DataExport it triggers the requery for Product mode and export type
        /// 2, in GetEntityName it selects the monitoring configuration, and in GetSource it selects
        /// the data column set.
        /// </summary>
        public bool IsAllFileds
        {
            get { return _isAllFileds; }
            set
            {
                _isAllFileds = value;
                this.RaisePropertyChanged("IsAllFileds");

            }
        }
        #endregion

        #region Excel助手
        //导出文件路径
        private string dataExportPath = string.Empty;

        //Excel助手
        private ExcelHelper _excelHelper;

        /// <summary>
        /// Created lazily with the value dataExportPath holds at first read, which is after
        /// GetDataExportPath has run on the export path; the same instance is reused afterwards.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                    _excelHelper = new ExcelHelper(dataExportPath);
                return _excelHelper;
            }
            set { _excelHelper = value; }
        }
        #endregion

        #region 存疑点数量
        //存疑点数量
        private string _numDoubtfulPoint = string.Empty;

        /// <summary>
        /// Each entry method sets this to the count message, e.g. three records format the number 3
        /// into GlobalSystemParam.Actualnumberofexport.
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return _numDoubtfulPoint; }
            set
            {
                _numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }
        #endregion

        #region 抽屉 菜单是否打开
        //抽屉 菜单是否打开
        private bool _flyPanelIsOpen;

        /// <summary>
        /// Opened by the export continuation for every mode except overdue, which shows a toast
        /// instead.
        /// </summary>
        public bool FlyPanelIsOpen
        {
            get { return _flyPanelIsOpen; }
            set
            {
                _flyPanelIsOpen = value;
                this.RaisePropertyChanged("FlyPanelIsOpen");
            }
        }
        #endregion

        #region 出口状态
        //出口状态
        private bool _isExport = false;

        /// <summary>
        /// Set to true before the export starts for non-IsYBG, non-IsJKBGD modes when
        /// ExportCollection is null, and cleared again in the continuation when IsJKBGD is false.
        /// </summary>
        public bool IsExport
        {
            get { return _isExport; }
            set
            {
                _isExport = value;
                this.RaisePropertyChanged("IsExport");
            }
        }
        #endregion

        #region 导出路径
        //导出路径
        private string _exportDriectoryText = "";
        /// <summary>
        /// Receives dataExportPath after the export, which by then holds whatever DataExport
        /// returned: a file path or an error message.
        /// </summary>
        public string ExportDriectoryText
        {
            get { return _exportDriectoryText; }
            set
            {
                _exportDriectoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }
        #endregion

        #region 导出是否成功图片

        //导出是否成功图片
        private Visibility _resultPic;

        /// <summary>
        /// Collapsed in the catch block of DataExport to hide the success picture.
        /// </summary>
        public Visibility ResultPic
        {
            get { return _resultPic; }
            set
            {
                _resultPic = value;
                this.RaisePropertyChanged("ResultPic");
            }
        }
        #endregion

        #region 导出状态

        /// <summary>
        /// The literal failure text set in the catch of DataExport is compared with this value in
        /// DataExportBackMethod, so the two strings must stay identical.
        /// </summary>
        private string _ExportStatus = GlobalSystemParam.Look;

        public string ExportStatus
        {
            get { return _ExportStatus; }
            set
            {
                _ExportStatus = value;
                this.RaisePropertyChanged("ExportStatus");
            }
        }
        #endregion

        #region 是否显示是申报单业务单标识

        /// <summary>
        /// WPF_DataExport collapses this marker; every other entry method makes it visible.
        /// </summary>
        private Visibility _IsCheckedExportTypeShow;

        public Visibility IsCheckedExportTypeShow
        {
            get { return _IsCheckedExportTypeShow; }
            set
            {
                _IsCheckedExportTypeShow = value;
                this.RaisePropertyChanged("IsCheckedExportTypeShow");
            }
        }

        #endregion

        #region 是否是进口报关单
        //是否是进口报关单
        private bool _isJKBGD = false;

        /// <summary>
        /// True for JKBgdExport, OverdueExport and ExportBrokerCertificationDataExport; while true,
        /// DataExportBackMethod leaves IsExport untouched.
        /// </summary>
        public bool IsJKBGD
        {
            get { return _isJKBGD; }
            set { _isJKBGD = value; }
        }
        #endregion

        #region Overdue
        //Overdue
        private bool _isOverdue = false;

        /// <summary>
        /// Set only by OverdueExport; it switches DataExport to export type 3, GetEntityName to the
        /// overdue configuration, GetSource to add s_date, and the completion step to the toast
        /// window.
        /// </summary>
        public bool IsOverdue
        {
            get { return _isOverdue; }
            set { _isOverdue = value; }
        }
        #endregion

        #region 导出按钮是否可用
        //导出按钮是否可用
        private bool _isEnableClick = true;

        /// <summary>
        /// Set to false by the catch in DataExport when an export fails.
        /// </summary>
        public bool IsEnableClick
        {
            get { return _isEnableClick; }
            set
            {
                _isEnableClick = value;
                this.RaisePropertyChanged("IsEnableClick");
            }
        }
        #endregion

        #region 是象保单号
        private bool _isYBG = false;
        /// <summary>
        /// When true, DataExport writes XML through YbgExportXml instead of a spreadsheet, and the
        /// Cargo requery sorts by BGD_NO instead of certificate_no.
        /// </summary>
        public bool IsYBG
        {
            get { return _isYBG; }
            set { _isYBG = value; }
        }
        #endregion


        #region 导出列设置抽屉 菜单是否打开
        //导出列设置抽屉 菜单是否打开
        private bool _flyPanelExportColumnIsOpen;

        /// <summary>
        /// Opened by ExportColumnDeployCommand after ReadExportColumn has rebuilt the list, and
        /// closed by the cancel and OK commands.
        /// </summary>
        public bool FlyPanelExportColumnIsOpen
        {
            get { return _flyPanelExportColumnIsOpen; }
            set
            {
                _flyPanelExportColumnIsOpen = value;
                this.RaisePropertyChanged("FlyPanelExportColumnIsOpen");
            }
        }
        #endregion

        #region 导出列设置字段集合 新

        private ObservableCollection<ExportColumnEntity> _eMCollectionNew = new ObservableCollection<ExportColumnEntity>();

        /// <summary>
        /// Rebuilt from scratch by ReadExportColumn; the Selected flags of its items decide which
        /// columns DataExport removes and what SaveExportColumn writes.
        /// </summary>
        public ObservableCollection<ExportColumnEntity> EPCollectionNew
        {
            get { return _eMCollectionNew; }
            set
            {
                _eMCollectionNew = value;
                this.RaisePropertyChanged("EPCollectionNew");
            }
        }

        #endregion

        #region 被选择的导出字段集合

        //被选择的导出字段集合
        private Dictionary<string, ExportColumnEntity> _selectedDc= new Dictionary<string, ExportColumnEntity>();

        /// <summary>
        /// Mirror of the ticked columns: the checkbox and select-all handlers key it by ColumnKey,
        /// while SelectedCustomsCollection keys it by GetPrimaryKeyValue.
        /// </summary>
        public Dictionary<string, ExportColumnEntity> SelectedDc
        {
            get { return _selectedDc; }
            set
            {
                _selectedDc = value;
            }
        }
        #endregion

        #region 全选

        private bool _isAllSelected;

        /// <summary>
        /// Bound to the select-all checkbox; IsAllSelectMethod recomputes it from the items, and
        /// CheckAllMethod reads it to tick or untick every item.
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }

        #endregion

        #region 字段列设置是否可见

        private Visibility _fieldSettingsVisibility;

        /// <summary>
        /// YbgDataExport collapses it to hide the column-settings button; nothing in this class
        /// makes it visible again.
        /// </summary>
        public Visibility FieldSettingsVisibility
        {
            get { return _fieldSettingsVisibility; }
            set
            {
                _fieldSettingsVisibility = value;
                this.RaisePropertyChanged("FieldSettingsVisibility");
            }
        }

        #endregion

        #region 导出字段设置

        Dictionary<string, Dictionary<string, string>> _entityAttribute;

        /// <summary>
        /// Saved settings for the current entity, keyed by column key; ReadExportColumn reads each
        /// entry's issame value as the saved tick.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _entityAttribute; }
            set { _entityAttribute = value; }
        }

        #endregion

        #region 显示所有的实体
        Dictionary<string, string> _declarationColumns = new Dictionary<string, string>();

        public Dictionary<string, string> DeclarationColumns
        {
            get { return _declarationColumns; }
            set { _declarationColumns = value; }
        }

        #endregion

        #region gridDataExport
        /// <summary>
        /// Column list for the settings grid; index 0 holds the checkbox column built by
        /// SetGridColumn.
        /// </summary>
        public  ObservableCollection<DataGridColumn> _gridColumn = new ObservableCollection<DataGridColumn>();
        /// <summary>
        /// 显示表格列
        /// </summary>
        public  ObservableCollection<DataGridColumn> GridColumn
        {
            get
            {
                return _gridColumn;
            }
            set { _gridColumn = value; this.RaisePropertyChanged("GridColumn"); }
        }
        #endregion

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataExportVM()
        {
            // SetGridColumn must run first, because InitializeGridColumns removes every column
            // after index 0 and then appends the two text columns.
            SetGridColumn();
            InitializeGridColumns();
        }


        #endregion

        #region 导出
        /// <summary>
        /// 导出数据为Excel 01
        /// </summary>
        /// <param name="selectForExports">导出的报关单</param>
        /// <param name="tempTable">导出模板表</param>
        public void WPF_DataExport(ObservableCollection<CustomsDeclarationForExport> selectForExports, DataTable tempTable)
        {
            // Outgoing-declaration mode: IsJKBGD and IsYBG are cleared, so the export command sets
            // IsExport before exporting and clears it afterwards.
            this.SelectedCustomsDeclarationsCollection = selectForExports;
            IsCheckedExportTypeShow = Visibility.Collapsed;
            this.IsJKBGD = false;
            this.IsYBG = false;
            this.TempTable = tempTable;
            this.NumDoubtfulPoint = string.Format(GlobalSystemParam.Actualnumberofexport, selectForExports.Count);
        }
        /// <summary>
        /// 进口报关单zc 03
        /// </summary>
        /// <param name="selectForExports">导出的报关单</param>
        /// <param name="tempTable">导出模板表</param>
        public void JKBgdExport(ObservableCollection<CustomsDeclarationForImport> selectForExports, DataTable tempTable)
        {
            // Import mode: DataExport reaches the import branch only if ExportCollection and
            // SelectedCustomsDeclarationsCollection are still null on this instance.
            this.SelectedImportDeclarationsCollection = selectForExports;
            IsCheckedExportTypeShow = Visibility.Visible;
            this.IsJKBGD = true;
            this.IsYBG = false;
            this.TempTable = tempTable;
            this.NumDoubtfulPoint = string.Format(GlobalSystemParam.Actualnumberofexport, selectForExports.Count);
        }
        /// <summary>
        /// 过期未结案 02
        /// </summary>
        /// <param name="selectForExports">导出的报关单</param>
        /// <param name="tempTable">导出模板表</param>
        public void OverdueExport(ObservableCollection<CustomsDeclarationForExport> selectForExports, DataTable tempTable)
        {
            // Overdue mode also sets IsJKBGD, so IsExport is not toggled, and IsOverdue routes the
            // completion step to the toast window.
            this.SelectedCustomsDeclarationsCollection = selectForExports;
            IsCheckedExportTypeShow = Visibility.Visible;
            this.IsJKBGD = true;
            this.IsYBG = false;
            this.TempTable = tempTable;
            this.NumDoubtfulPoint = string.Format(GlobalSystemParam.Actualnumberofexport, selectForExports.Count);
            this.IsOverdue = true;
        }
        /// <summary>
        /// IsYBG mode: DataExport later returns the XML path from YbgExportXml, and the
        /// column-settings button is hidden because that path ignores the column ticks.
        /// </summary>
        public void YbgDataExport(ObservableCollection<CustomsDeclarationForExport> selectForExports, DataTable tempTable)
        {
            this.SelectedCustomsDeclarationsCollection = selectForExports;
            IsCheckedExportTypeShow = Visibility.Visible;
            this.IsJKBGD = false;
            this.IsYBG = true;
            //隐藏配置字段列按钮
            this.FieldSettingsVisibility = System.Windows.Visibility.Collapsed;
            this.TempTable = tempTable;
            this.NumDoubtfulPoint = string.Format(GlobalSystemParam.Actualnumberofexport, selectForExports.Count);
        }
        /// <summary>
        /// 导出报关经纪委托查询
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        public void ExportBrokerCertificationDataExport(List<INotifyPropertyChanged> selectForExports, DataTable tempTable)
        {
            // Assigning a non-null list makes ExportCollection win every later branch, so this
            // mode exports with type 4 and the proatfin configuration.
            this.ExportCollection = selectForExports;
            IsCheckedExportTypeShow = Visibility.Visible;
            // Written to the backing field directly; these names reach ExcelHelper.DataOutput as
            // NotMustFields.
            this._notMustFields = new List<string>() { "BGD_NO", "申报日期", "海关审结日期", "提货单号" };
            this.IsJKBGD = true;
            this.IsYBG = false;
            this.TempTable = tempTable;
            this.NumDoubtfulPoint = string.Format(GlobalSystemParam.Actualnumberofexport, selectForExports.Count);
        }
        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <returns>导出字符串（用于记录日志）</returns>
        public string DataExport()
        {
            // Receives the row count from GetBgdDataOnCondition; DataExport does not read it
            // afterwards.
            int count;
            try
            {
                var bll = new CustomerDeclarationQuery();
                DataTable exportTable;
                //当导出选择的报关单
                if (ExportCollection != null)
                {
                    // Export type 4 is used for the broker list; the other branches use 2, 1, 3 or
                    // 0.
                    exportTable = bll.ToDesignateTable(ExportCollection, this.TempTable, 4);
                    // DataExport runs on a worker task, and ReadExportColumn rebuilds a collection
                    // bound to the UI, so the work is marshalled with Invoke, which blocks until
                    // the column removal is done and before DataOutput runs.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //去除未勾选的导出列
                        this.ReadExportColumn();
                        // ReadExportColumn reloads the ticks from the saved settings, so only
                        // settings confirmed with OK affect the export, not unsaved ticks left in
                        // the drawer.
                        if (this.EPCollectionNew != null && this.EPCollectionNew.Count > 0)
                        {
                            foreach (var column in this.EPCollectionNew)
                            {
                                // Membership is checked against the template table's columns, not
                                // against exportTable's.
                                if (!column.Selected && this.TempTable.Columns.Contains(column.ColumnKey))
                                    exportTable.Columns.Remove(column.ColumnKey);
                            }
                        }
                    }));
                    // The result string goes back through RunDataExport into dataExportPath, where
                    // the completion step shows it and opens it.
                    return ExcelHelper.DataOutput(exportTable, dataExportPath, true, this.EntityXml, this.NotMustFields, new List<string>() { "BGD_NO" }, null);
                }//当导出已查询出来的报关单
                else if (SelectedCustomsDeclarationsCollection != null)
                {
                    // Full-field Product mode requeries every selected declaration so the export
                    // gets the complete rows rather than the rows already shown.
                    if (IsAllFileds && CargoOrProduct == Inquire.Product)
                    {
                        var strUbnos = SelectedCustomsDeclarationsCollection.Select(u => u.bgd_no);
                        // Builds a quoted, parenthesised list; numbers A1 and O'B give
                        // ('A1','O''B') once the trailing comma is removed.
                        var strUbnoBuilder = new StringBuilder("(");
                        foreach (var strUbno in strUbnos)
                        {
                            strUbnoBuilder.AppendFormat("'{0}',", EscapeSqlValue(strUbno));
                        }
                        strUbnoBuilder.Remove(strUbnoBuilder.Length - 1, 1);
                        strUbnoBuilder.Append(")");
                        // With strWhere x=1 the condition becomes (x=1) and ('A1','O''B'); an
                        // empty strWhere leaves just the list.
                        var condition = string.IsNullOrEmpty(strWhere) ? strUbnoBuilder.ToString() : string.Format("({0}) and {1}", strWhere, strUbnoBuilder);
                        var customsDeclarations = new ObservableCollection<CustomsDeclarationForExport>(bll.GetBgdDataOnCondition(condition, null, 0, 0, out count, new[] { "BGD_NO" }, "certificate_no"));
                        foreach (var customsDeclaration in customsDeclarations)
                        {
                            // Dates before 1900, such as DateTime.MinValue from an empty column,
                            // are treated as missing and set to DateTime.MinValue.
                            if (customsDeclaration.sb_date.Year < 1900)
                            {
                                customsDeclaration.sb_date = DateTime.MinValue;
                            }
                        }
                        // The requeried rows replace the selection, so the ToDesignateTable call
                        // below sees them.
                        this.SelectedCustomsDeclarationsCollection = customsDeclarations;
                    }

                    // Cargo mode without all fields requeries by distinct numbers; GroupBy
                    // collapses three rows A1, A1, B2 into the list ('A1','B2').
                    if (CargoOrProduct == Inquire.Cargo && !IsAllFileds)
                    {
                        var strBGDNOs = SelectedCustomsDeclarationsCollection.GroupBy(o => o.bgd_no).Select(o => o.Key);
                        var strBGNDNOBuilder = new StringBuilder("(");
                        foreach (var bgd_no in strBGDNOs)
                        {
                            strBGNDNOBuilder.AppendFormat("'{0}',", EscapeSqlValue(bgd_no));
                        }
                        strBGNDNOBuilder.Remove(strBGNDNOBuilder.Length - 1, 1);
                        strBGNDNOBuilder.Append(")");
                        var condition = string.IsNullOrEmpty(strWhere) ? strBGNDNOBuilder.ToString() : string.Format("({0}) and {1}", strWhere, strBGNDNOBuilder);
                        // The final sort argument switches from certificate_no to BGD_NO in IsYBG
                        // mode.
                        var customsDeclarations = new ObservableCollection<CustomsDeclarationForExport>(bll.GetBgdDataOnCondition(condition, "BGD_NO", 0, 0, out count, new[] { "BGD_NO" }, IsYBG ? "BGD_NO" : "certificate_no"));
                        foreach (var customsDeclaration in customsDeclarations)
                        {
                            // Same normalisation as the Product requery: a date before 1900 is set
                            // to DateTime.MinValue.
                            if (customsDeclaration.sb_date.Year < 1900)
                            {
                                customsDeclaration.sb_date = DateTime.MinValue;
                            }
                        }
                        this.SelectedCustomsDeclarationsCollection = customsDeclarations;
                    }

                    // Export type: 2 for all fields, 1 otherwise, and 3 for overdue regardless of
                    // IsAllFileds, e.g. IsOverdue with IsAllFileds false gives 3.
                    int methodExportType;
                    if (IsAllFileds)
                    {
                        methodExportType = 2;
                    }
                    else
                    {
                        methodExportType = 1;
                    }
                    if (IsOverdue)
                    {
                        methodExportType = 3;
                    }
                    exportTable = bll.ToDesignateTable(SelectedCustomsDeclarationsCollection.ToList(), TempTable, methodExportType);
                }//进口报关单
                else
                {
                    // Import branch: numbers are joined without parentheses and empty ones
                    // skipped, so A1, an empty value and B'2 give 'A1','B''2' after TrimEnd drops
                    // the trailing comma.
                    var declarationNoStr = "";
                    foreach (var customsDeclaration in SelectedImportDeclarationsCollection)
                    {
                        if (string.IsNullOrEmpty(customsDeclaration.bgd_no))
                        {
                            continue;
                        }
                        declarationNoStr += string.Format("'{0}',", EscapeSqlValue(customsDeclaration.bgd_no));
                    }
                    var customersDeclarations = bll.GetImportBgdDataByBgdnoListPrint(declarationNoStr.TrimEnd(','));
                    exportTable = bll.ToDesignateTable(customersDeclarations, TempTable, 0);
                }

                // The XML path returns before the column filtering below, so unticked columns are
                // still written; YbgExportXml skips only ID and Selected.
                if (IsYBG)
                    return YbgExportXml(exportTable);
                // Same filtering as the broker branch, but tested against exportTable's own
                // columns.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    //去除未勾选的导出列
                    this.ReadExportColumn();
                    if (this.EPCollectionNew != null && this.EPCollectionNew.Count > 0)
                    {
                        foreach (var column in this.EPCollectionNew)
                        {
                            if (!column.Selected && exportTable.Columns.Contains(column.ColumnKey))
                                exportTable.Columns.Remove(column.ColumnKey);
                        }
                    }
                }));
                // Unlike the broker branch, this passes the text DataExport as the second argument
                // and certificate_no as the key-column list.
                return ExcelHelper.DataOutput(exportTable, "DataExport", true, this.EntityXml, this.NotMustFields, new List<string>() { "certificate_no" }, null);
            }
            catch (Exception e)
            {
                // On failure the UI flags change and the returned message also becomes
                // dataExportPath through RunDataExport, so the completion step shows the message
                // where a path would appear.
                ResultPic = Visibility.Collapsed;
                IsEnableClick = false;
                ExportStatus = "导出失败！";
                CommonFunctions.WriteExceptionLog(e, "DataExport");
                // A message that mentions System.OutOfMemoryException gets the dedicated
                // out-of-memory text; every other failure returns the generic error text.
                if (e.Message.Contains("System.OutOfMemoryException"))
                {
                    return GlobalSystemParam.ExportOutOfMemoryTest;
                }
                return GlobalSystemParam.ErrTipsText;
            }
        }

        /// <summary>
        /// 转义SQL条件中的单引号
        /// </summary>
        /// <param name="value">条件值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value can sit inside a quoted SQL literal: O'B becomes
            // O''B; a null value stays null, which AppendFormat writes as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取出口保存路径
        /// </summary>
        public string GetDataExportPath()
        {
            // Returns the configured export folder with a subfolder for today's date in yyyyMMdd
            // form and creates that subfolder; an empty configuration returns an empty string, and
            // any exception returns null, both of which make the export command stop.
            try
            {
                var customerXmlManager = new CommonXmlManager();
                string stringPath = customerXmlManager.GetExportPath();
                if (string.IsNullOrEmpty(stringPath))
                    return "";

                // The date suffix carries its own leading backslash, so D:\Out becomes D:\Out\
                // followed by the date.
                string datePath = "\\" + DateTime.Now.ToString("yyyyMMdd");
                // A configured path that already ends in today's folder is used as is, without the
                // existence check.
                if (stringPath.EndsWith(datePath))
                {
                    this.dataExportPath = stringPath;
                    return stringPath;
                }
                string basePath = stringPath + datePath;
                // A configured path ending in a backslash gets the date appended directly, so
                // D:\Out\ does not become D:\Out\\ plus the date.
                if (stringPath.EndsWith("\\"))
                    basePath = stringPath + DateTime.Now.ToString("yyyyMMdd");
                if (!Directory.Exists(basePath))
                {
                    DirectoryInfo di = new DirectoryInfo(basePath);
                    di.Create();
                }
                this.dataExportPath = basePath;
                return basePath;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// 执行导出并记录导出结果
        /// </summary>
        private void RunDataExport()
        {
            // The return value of DataExport, whether a file path or an error message, overwrites
            // dataExportPath, which the completion step and the open-folder command then use.
            this.dataExportPath = DataExport();
        }

        /// <summary>
        /// Writes the export table as XML with one CustomsDeclaration node per BGD_NO and one Item
        /// per row, saves it in the export folder, and returns its path, or an empty string when
        /// there are no rows or on failure.
        /// </summary>
        public string YbgExportXml(DataTable dt)
        {
            try
            {
                // The grouping is by BGD_NO, and each group writes only its own rows. With 3 rows
                // across 2 declaration numbers, that gives 2 CustomsDeclaration nodes holding
                // their own Item nodes.
                var rows = from DataRow row in dt.AsEnumerable()
                           group row by row["BGD_NO"].ToString()
                               into g
                               select g;
                // An empty table skips file creation and falls through to return an empty string.
                if (rows.Any())
                {
                    var document = new XmlDocument();

                    // The declaration is appended first and the root only after the loop, which
                    // gives the document its declaration-then-root order.
                    document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
                    var root = document.CreateElement("DataList");
                    foreach (var dataRow in rows)
                    {
                        var customsDeclarationNode = document.CreateElement("CustomsDeclaration");
                        root.AppendChild(customsDeclarationNode);
                        foreach (DataRow detailRow in dataRow)
                        {
                            var itemNode = document.CreateElement("Item");
                            // Each column name becomes an element name, so a name that is not a
                            // valid XML name throws in CreateElement; the catch logs it and the
                            // method returns an empty string.
                            foreach (DataColumn dc in detailRow.Table.Columns)
                            {
                                if (dc.ColumnName.Equals("ID") || dc.ColumnName.Equals("Selected"))
                                    continue;
                                var childNode = document.CreateElement(dc.ColumnName);
                                // Setting InnerText escapes special characters, so a value such
                                // as "A&B" is stored as "A&amp;B" in the file.
                                childNode.InnerText = detailRow[dc].ToString();
                                itemNode.AppendChild(childNode);
                            }
                            customsDeclarationNode.AppendChild(itemNode);
                        }
                    }
                    document.AppendChild(root);

                    // The file name carries the minute-precision timestamp, so two exports within
                    // the same minute produce the same name, and Save overwrites the earlier file.
                    string xmlFile = Path.Combine(this.dataExportPath, GlobalSystemParam.ImportXml + DateTime.Now.AddSeconds(0).ToString("yyyyMMddHHmm") + "ywgys.xml");
                    document.Save(xmlFile);
                    // The saved file is passed to CommonFunctions.EncodeSbFile with the xml type
                    // before its path is returned.
                    CommonFunctions.EncodeSbFile(xmlFile, "", CommonEnum.SbType.xml);
                    return xmlFile;
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "YbgExportXml");
            }
            return "";
            
        }

        #endregion

        #region 设置表格列
        /// <summary>
        /// 设置表格勾选列
        /// </summary>
        private void SetGridColumn()
        {
            // Builds the checkbox column from a XAML string and parses it with XamlReader; the
            // default presentation namespace in the markup is needed for the element names to
            // resolve.
            StringBuilder stylebuilder = new StringBuilder();
            //建立勾选列
            stylebuilder.Append("<DataGridTemplateColumn ");
            stylebuilder.Append(@"xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            stylebuilder.Append(@" xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' Width='40'>");
            stylebuilder.Append("<DataGridTemplateColumn.CellTemplate>");
            stylebuilder.Append("<DataTemplate>");
            stylebuilder.Append("<CheckBox HorizontalAlignment='Center' VerticalAlignment='Center' ");
            // NotifyOnSourceUpdated=True raises the SourceUpdated event that
            // DataGridDeclaration_SourceUpdated handles to keep SelectedDc in step with each
            // click.
            stylebuilder.Append("IsChecked='{Binding Path=Selected, Mode=TwoWay, UpdateSourceTrigger=PropertyChanged, NotifyOnSourceUpdated=True}'/>");
            stylebuilder.Append("</DataTemplate>");
            stylebuilder.Append("</DataGridTemplateColumn.CellTemplate>");
            stylebuilder.Append("</DataGridTemplateColumn>");
            // The cast holds because the root element of the markup is a DataGridTemplateColumn.
            var checkColumn = (DataGridTemplateColumn)XamlReader.Parse(stylebuilder.ToString());
            GridColumn.Add(checkColumn);
        }

        /// <summary>
        /// 设置表格文本列
        /// </summary>
        private void InitializeGridColumns()
        {
            // Removes columns from the end down to index 1 and keeps index 0; with three columns
            // it removes index 2, then index 1.
            int index = GridColumn.Count - 1;
            while (index > 0)
            {
                GridColumn.RemoveAt(index);
                index--;
            }

            // Read-only number column bound to the no path, fixed at 80 units wide.
            var txtColumn = new DataGridTextColumn();
            txtColumn.Header = "序号";
            txtColumn.Binding = new Binding("no");
            txtColumn.Width = new DataGridLength(80);
            txtColumn.IsReadOnly = true;
            GridColumn.Add(txtColumn);

            // The name column takes the remaining width through a star length of 1.
            txtColumn = new DataGridTextColumn();
            txtColumn.Header = "字段名称";
            txtColumn.Binding = new Binding("ColumnName");
            txtColumn.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
            txtColumn.IsReadOnly = true;
            GridColumn.Add(txtColumn);
        }
        #endregion

        #region 导出列设置
        /// <summary>
        /// 保存导出列设置
        /// </summary>
        public void SaveExportColumn()
        {
            // Rewrites the current entity's node in ExportEntities.xml under the application base
            // directory, with one child per column carrying the ColumnKey and issame attributes.
            XmlElement inRootElement=null;
            XmlReader reader = null;
            try
            {
                var bll = new BatchModifying();
                // CreateXmlfile is called before the file is read below.
                bll.CreateXmlfile();
                string entityName = GetEntityName();
                string fileName = AppDomain.CurrentDomain.BaseDirectory + "ExportEntities.xml";
                XmlDocument rootDocument = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                // Comments in the file are ignored while loading, so the saved file no longer
                // contains them.
                reader = XmlReader.Create(fileName, settings);
                rootDocument.Load(reader);
                XmlElement rootElement = rootDocument.DocumentElement;

                // GetEntityName picks which entity node is replaced, so each export mode keeps its
                // own saved ticks.
                XmlNode rootnode = rootElement.SelectSingleNode(entityName);
                if (rootnode != null)
                {
                    // Only a node that has child elements is removed before the new one is
                    // appended.
                    if (rootnode.ChildNodes.Count > 0)
                        rootElement.RemoveChild(rootnode);
                }
                XmlElement entityElement = rootDocument.CreateElement(entityName);

                foreach (var ep in EPCollectionNew)
                {
                    // ColumnKey doubles as the element name, so it must be a valid XML name;
                    // otherwise the catch logs the error and nothing is saved.
                    inRootElement = rootDocument.CreateElement(ep.ColumnKey);
                    inRootElement.SetAttribute("ColumnKey", ep.ColumnKey.ToString());
                    // Selected is written as true or false in lower case; ReadExportColumn reads
                    // it back with bool.Parse, which ignores case.
                    inRootElement.SetAttribute("issame", ep.Selected.ToString().ToLower());
                    entityElement.AppendChild(inRootElement);
                }
                rootElement.AppendChild(entityElement);
                // The reader is closed before Save so the file is no longer held open when it is
                // rewritten; the finally block covers the case where an exception hits before this
                // point.
                reader.Close();

                rootDocument.Save(fileName);
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "SaveExportColumn");
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
        /// <summary>
        /// 根据选择的关区时间模式或者监控模式来判断需要读取哪部分字段
        /// </summary>
        /// <returns>实体名称</returns>
        public string GetEntityName()
        {
            // Order matters: ExportCollection gives proatfin; otherwise no outgoing selection
            // gives ExportCustomsBroker; otherwise not all fields gives ExportBgd; otherwise the
            // monitoring configuration, or the overdue one when IsOverdue is set.
            string entityName = "";
            if (ExportCollection != null)
                entityName = "proatfin";
            else if (this.SelectedCustomsDeclarationsCollection == null)
                entityName = "ExportCustomsBroker";
            else if (!IsAllFileds)
                entityName = "ExportBgd";
            else
            {
                entityName = GlobalSystemParam.ConfigForMonitoring;
                if (IsOverdue)
                {
                    entityName = GlobalSystemParam.ConfigOverdueMonitoring;
                }
            }
            return entityName;
        }


        /// <summary>
        /// 读取导出字段设置，并且同步到前端
        /// </summary>
        public void ReadExportColumn()
        {
            // Merges the exportable columns from GetSource with the saved ticks: a column missing
            // from the settings starts ticked, and a saved issame of false leaves it unticked.
            // Example: source a, b, c with b saved as false gives a ticked 1, b unticked 2, c
            // ticked 3; saved keys absent from the source are ignored.
            try
            {
                Dictionary<string, string> allSource = GetSource();
                string entityName = GetEntityName();

                var bllExport = new BatchModifying();
                this.EntityAttribute = bllExport.LoadExportEntitiesDictionary(entityName, "ColumnExportConfig");

                //清空EPCollectionNew集合
                EPCollectionNew.Clear();
                int i = 1;
                if (this.EntityAttribute == null || this.EntityAttribute.Count < 1)
                {
                    foreach (var source in allSource)
                    {
                        EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = source.Key, ColumnName = source.Value, ColumnNumber = (i++).ToString(), Selected = true });
                    }
                }
                else
                {
                    foreach (var source in allSource)
                    {
                        if (!EntityAttribute.Keys.Contains(source.Key))
                        {
                            EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = source.Key, ColumnName = source.Value, ColumnNumber = (i++).ToString(), Selected = true });
                            continue;
                        }

                        if (!bool.Parse(EntityAttribute[source.Key]["issame"].ToString()))
                        {
                            EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = source.Key, ColumnName = source.Value, ColumnNumber = (i++).ToString(), Selected = false });
                            continue;
                        }

                        EPCollectionNew.Add(new ExportColumnEntity() { ColumnKey = source.Key, ColumnName = source.Value, ColumnNumber = (i++).ToString(), Selected = true });
                    }
                }

                // Afterwards SelectedDc and IsAllSelected are brought in line with the rebuilt
                // list.
                SelectedCustomsCollection();
                IsAllSelectMethod();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ReadExportColumn");
            }
        }
        /// <summary>
        /// 获取所有源
        /// </summary>
        /// <returns>所有源</returns>
        private Dictionary<string, string> GetSource()
        {
            // Builds the map of exportable columns from column key to label, using the same
            // precedence as GetEntityName; Dictionary.Add throws on a duplicate key, which
            // ReadExportColumn catches.
            var allSource = new Dictionary<string, string>();
            if (ExportCollection != null)
            {
                // Broker mode keeps only proatfin entries whose ExportAgentEntry is Y.
                var agentProgram = new BatchModifying().LoadEntitiesDictionary("proatfin", "ColumnExportConfig");
                var canExportFileds = from txtColumn in agentProgram.Values
                                      where txtColumn.ContainsKey("ExportAgentEntry") && txtColumn["ExportAgentEntry"].Equals("Y")
                                      select txtColumn;
                foreach (var colum in canExportFileds)
                {
                    allSource.Add(colum["ColumnKey"], colum["ColumnExportConfig"]);
                }
            }
            else if (SelectedCustomsDeclarationsCollection != null)
            {
                if (IsAllFileds)
                {
                    // Full-field mode keeps the data columns that match a property name on the
                    // first record's type; an empty selection makes the index throw, which
                    // ReadExportColumn catches and logs.
                    var dataBgdColumns = new BatchModifying().LoadDataBgdColumns();
                    var columnNames =
                        SelectedCustomsDeclarationsCollection[0].GetType().GetProperties().Select(
                            o => o.Name).ToList();


                    // Overdue mode adds s_date with its label when the data column set lacks it.
                    if (IsOverdue && !dataBgdColumns.Keys.Contains("s_date"))
                    {
                        var temp = new Dictionary<string, string>();
                        temp.Add("ColumnExportConfig", "过期案件标识");
                        dataBgdColumns.Add("s_date", temp);
                    }
                    //屏蔽掉这些字段
                    if (dataBgdColumns.ContainsKey("certificate_no"))
                    {
                        dataBgdColumns.Remove("certificate_no");
                    }
                    // Keys are added in the order of the loaded data column set, and ColumnNumber
                    // follows that order.
                    foreach (var key in dataBgdColumns.Keys)
                    {
                        if (columnNames.Contains(key))
                        {
                            allSource.Add(key, dataBgdColumns[key]["ColumnExportConfig"]);
                        }
                    }
                }
                else
                {
                    // Non-full-field mode keeps ExportBgd entries whose ExportAgentEntry is Y.
                    var bgdColumns = new BatchModifying().LoadEntitiesDictionary("ExportBgd", "ColumnExportConfig");
                    if (bgdColumns != null)
                    {
                        var ExportBGDFileds =
                            from txtColumn in bgdColumns.Values
                            where txtColumn.ContainsKey("ExportAgentEntry") && txtColumn["ExportAgentEntry"].Equals("Y")
                            select txtColumn;

                        foreach (var bgdColumn in ExportBGDFileds)
                        {
                            // This is a substring search in the literal, so BillNo and AgencyEntry
                            // are dropped, and so is any key that forms part of that text, such as
                            // Bill.
                            if (!"BillNo,AgencyEntry".Contains(bgdColumn["ColumnKey"].ToString()))
                            {
                                // IdentifyInvoice is offered only when
                                // GlobalSystemParam.IsSynchronizeExportInvoiceDate is true; all
                                // other keys pass this test.
                                if (GlobalSystemParam.IsSynchronizeExportInvoiceDate || !(bgdColumn["ColumnKey"].ToString()=="IdentifyInvoice"))
                                {
                                    allSource.Add(bgdColumn["ColumnKey"], bgdColumn["ColumnExportConfig"]);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Import mode keeps ExportCustomsBroker entries whose label appears in the import
                // header; the 申报日期 label is stored under the key BGD_NO, and an entry keyed 提货单号
                // is dropped.
                var headName = new CustomerDeclarationQuery().CreateJkbgdHeader();
                var attributes = new BatchModifying().LoadEntitiesDictionary("ExportCustomsBroker", "ColumnExportConfig");
                foreach (var attribute in attributes)
                {
                    if (headName.Contains(attribute.Value["ColumnExportConfig"]))
                    {
                        if (attribute.Value["ColumnExportConfig"] == "申报日期")
                        {
                            allSource.Add("BGD_NO", attribute.Value["ColumnExportConfig"]);
                        }
                        else if (attribute.Key != "提货单号")
                        {
                            allSource.Add(attribute.Key, attribute.Value["ColumnExportConfig"]);
                        }
                    }
                }
            }
            return allSource;
        }
        /// <summary>
        /// 全选
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            // Ticks or unticks every column, and when ticking also fills SelectedDc with each item
            // by ColumnKey; a duplicate key throws in Add and is logged.
            try
            {
                SelectedDc.Clear();//必须清空先，否则ReadExportColumn，重复排除列后在导出报关单可能会出错
                if (bl)
                {
                    foreach (var item in EPCollectionNew)
                    {
                        this.SelectedDc.Add(item.ColumnKey, item);   
                    }
                }
                // Iterates over a snapshot list while setting Selected on each item.
                EPCollectionNew.ToList().ForEach(o => o.Selected = bl);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "IfAllSelectMethod");
            }
        }

        /// <summary>
        /// 全选方法
        /// </summary>
        private void IsAllSelectMethod()
        {
            //存在未选择项 全选为false
            if (EPCollectionNew.Count(o => o.Selected == false) > 0)
            {
                // A single unticked column clears select-all.
                IsAllSelected = false;
                return;
            }

            //全是选择为true
            if (EPCollectionNew.Count > 0)
            {
                // Select-all is set only when every column is ticked; an empty list leaves
                // IsAllSelected as it was.
                IsAllSelected = true;
            }
        }

        /// <summary>
        /// 报关单转换集合
        /// </summary>
        public void SelectedCustomsCollection()
        {
            // Brings SelectedDc in line with EPCollectionNew: ticked items are added or replaced
            // under their primary key value, and unticked ones are removed; any exception is
            // swallowed.
            try
            {
                if (EPCollectionNew.Count > 0)
                {
                    foreach (var exCEntity in EPCollectionNew)
                    {
                        string primaryKey = exCEntity.GetPrimaryKeyValue();
                        if (!exCEntity.Selected)
                        {
                            if (this.SelectedDc.Keys.Contains(primaryKey))
                                this.SelectedDc.Remove(primaryKey);
                        }
                        else
                        {
                            if (this.SelectedDc.Keys.Contains(primaryKey))
                                this.SelectedDc[primaryKey] = exCEntity;
                            else
                            {
                                this.SelectedDc.Add(primaryKey, exCEntity);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        #region 命令

        #region 返回
        /// <summary>
        /// 返回
        /// </summary>
        public ICommand QrduBtnClick
        {
            // A new RelayCommand is built on every read of this property.
            get { return new RelayCommand<Window>(DataExportBackMethod); }
        }
        #region 返回关闭
        /// <summary>
        /// 执行导出并在完成后提示
        /// </summary>
        /// <param name="obj">返回对象</param>
        private void DataExportBackMethod(Window obj)
        {
            try
            {
                // An empty or null folder, caused by no configured path or a failure, ends the
                // command without exporting.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }

                // IsExport is set before the export only for the declaration modes; IsYBG clears
                // it, and the IsJKBGD modes leave it unchanged.
                if (ExportCollection == null)
                {
                    if (IsYBG)
                        this.IsExport = false;
                    else if (!IsJKBGD)
                        this.IsExport = true;
                }

                // The continuation runs once RunDataExport finishes; DataExport catches its own
                // errors, so the continuation is reached after failures too, and ExportStatus
                // tells them apart.
                Task.Factory.StartNew(() => { RunDataExport(); }).ContinueWith((t) =>
                {
                    // Overdue mode shows a lower-right message window on the UI thread and closes
                    // the dialog instead of opening the drawer.
                    if (this.IsOverdue)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var mm = new WinLowerRightMsg(true);
                            var dataContext = mm.DataContext as LowerRightMsgViewModel;
                            // The title is set to the success text in both cases; a failure is
                            // signalled through Text, a disabled click and the Declaration show
                            // state.
                            dataContext.Title = GlobalSystemParam.STR_ExportSucceed;
                            if ("导出失败！".Equals(this.ExportStatus))
                            {
                                dataContext.Text = "导出失败！";
                                dataContext.IsEnableClick = false;
                                dataContext.ShowState = ShowState.Declaration;
                            }
                            else
                            {
                                dataContext.Text = GlobalSystemParam.Look;
                            }
                            // ExplainText shows dataExportPath, which holds the file path or the
                            // error message returned by DataExport.
                            dataContext.ExplainText = this.dataExportPath;
                            dataContext.ExplainCommand = new RelayCommand(() =>
                            {
                                //打开文件夹
                                this.ExcelHelper.OpenExcelFiles(this.dataExportPath);
                            });
                            mm.Show();
                            obj.DialogResult = false;
                        }));
                        return;
                    }
                    // Other modes show the result in the drawer and clear IsExport when IsJKBGD is
                    // false.
                    this.ExportDriectoryText = this.dataExportPath;
                    if (!this.IsJKBGD)
                        this.IsExport = false;
                    this.FlyPanelIsOpen = true;
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 打开目录
        /// <summary>
        /// 打开目录
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get { return new RelayCommand<Window>(ExportDriectoryOpenMethod); }
        }
        /// <summary>
        /// 打开目录
        /// </summary>
        /// <param name="obj">关闭对象</param>
        private void ExportDriectoryOpenMethod(Window obj)
        {
            // Opens whatever dataExportPath holds, then closes the dialog when a window was
            // passed.
            this.ExcelHelper.OpenExcelFiles(this.dataExportPath);
            if (obj != null)
            {
                obj.DialogResult = false;
            }
        }
        #endregion

        #endregion

        #region 完成
        /// <summary>
        /// 保存导出报关单
        /// </summary>
        public ICommand FinishedCommand
        {
            get { return new RelayCommand<Window>(FinishedMethod); }
        }

        /// <summary>
        /// Setting DialogResult to false closes a window shown as a dialog; the cast requires the
        /// parameter to be a Window.
        /// </summary>
        private static void FinishedMethod(object obj)
        {
            if (obj != null)
            {
                ((Window)obj).DialogResult = false;
            }

        }

        #endregion

        #region 取消
        /// <summary>
        /// 取消导出报关单
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(CancelMethod); }
        }

        /// <summary>
        /// Same behaviour as FinishedMethod: a null parameter does nothing, and a window is closed
        /// with DialogResult false.
        /// </summary>
        private static void CancelMethod(object obj)
        {
            if (obj != null)
            {
                ((Window)obj).DialogResult = false;
            }

        }

        #endregion

        #region 导出列设置

        #region 打开设置列
        /// <summary>
        /// 导出列设置
        /// </summary>
        public ICommand ExportColumnDeployCommand
        {
            get { return new RelayCommand<Window>(OpenExportColumnDeployCommandMethod); }
        }
        /// <summary>
        /// 导出列设置方法
        /// </summary>
        /// <param name="obj"></param>
        private void OpenExportColumnDeployCommandMethod(Window obj)
        {
            // The list is reloaded from the saved settings before the drawer opens, so ticks left
            // by a cancelled edit are discarded.
            this.ReadExportColumn();
            FlyPanelExportColumnIsOpen = true;
        }
        #endregion

        #region 关闭导出列设置抽屉
        /// <summary>
        /// 关闭导出列设置抽屉
        /// </summary>
        public ICommand DeployCancelCommand
        {
            get { return new RelayCommand<Window>(CancelDeploymentMethod); }
        }
        /// <summary>
        /// 关闭导出列设置方法
        /// </summary>
        /// <param name="obj"></param>
        private void CancelDeploymentMethod(Window obj)
        {
            // Closing without OK keeps the ticks in memory but does not save them; the next
            // ReadExportColumn, on opening the drawer or exporting, restores the saved ones.
            FlyPanelExportColumnIsOpen = false;
        }
        #endregion

        #endregion

        #region 导出列设置确定按钮
        /// <summary>
        /// 导出列设置确定按钮
        /// </summary>
        public ICommand DeployBtnOkCommand
        {
            get { return new RelayCommand<Window>(DeployBtnOkCommandMethod); }
        }
        /// <summary>
        /// 导出列设置确定按钮方法
        /// </summary>
        /// <param name="obj"></param>
        private void DeployBtnOkCommandMethod(Window obj)
        {
            // Saving is refused when the list has items but none is ticked; an empty list passes
            // the check and is saved empty.
            if (EPCollectionNew != null && EPCollectionNew.Count() > 0 && EPCollectionNew.Count(o => o.Selected) < 1)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalSystemParam.ExportColumnSelectionTipContent, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // SelectedDc is updated first, then the ticks are written to the file, then the drawer
            // closes.
            SelectedCustomsCollection();
            SaveExportColumn();
            FlyPanelExportColumnIsOpen = false;
        }
        #endregion

        #region 导出列设置选择和取消选择全部
        /// <summary>
        /// 导出列设置选择和取消选择全部
        /// </summary>
        public RelayCommand CheckAll
        {
            get { return new RelayCommand(CheckAllMethod); }
        }
        /// <summary>
        /// 选择和取消选择全部方法
        /// </summary>
        private void CheckAllMethod()
        {
            // The select-all work runs on a worker task, using the IsAllSelected value the
            // checkbox binding has already written.
            Task.Factory.StartNew(() =>
             {
                 IfAllSelectMethod(IsAllSelected);
             });

        }
        #endregion

        #region 导出列设置复选框选择事件
        /// <summary>
        /// 导出字段IsChecked选择事件
        /// </summary>
        public RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                // Handles SourceUpdated from the grid: for a checkbox, the column is added to or
                // removed from SelectedDc by ColumnKey, duplicates being skipped; for any other
                // source only the select-all state is recomputed.
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>((e) =>
                {
                    var arg = e.EventArgs as DataTransferEventArgs;
                    if (arg.OriginalSource.GetType() == typeof(CheckBox))
                    {
                        var model = (arg.OriginalSource as CheckBox).DataContext as ExportColumnEntity;
                        if (model.Selected)
                        {
                            if (!SelectedDc.ContainsKey(model.ColumnKey))
                            {
                                SelectedDc.Add(model.ColumnKey, model);
                            }
                        }
                        else if (SelectedDc.ContainsKey(model.ColumnKey))
                        {
                            SelectedDc.Remove(model.ColumnKey);
                        }
                    }
                    this.IsAllSelectMethod();
                });
            }
        }
        #endregion
        #endregion
    }
}
