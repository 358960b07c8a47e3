/*
 * Backs a WPF dialog that writes one new value into one column across a batch of selected detail
 * records. The constructor copies the records and the grid's columns. It drops the first column,
 * any column whose metadata marks it read-only, and any column the table type hides, then picks
 * the business-type code list. Each time the user picks a column (SelectItem) or types a value
 * (ChangeToText), the setter revalidates and writes ErrowText, which enables or disables the OK
 * button. SaveModify reruns the checks, asks for confirmation where needed and pads some codes. It
 * then runs the batch update on a background task through one of three modifying logic classes,
 * chosen by collecting type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using TorvoNix;
using WelsaBexApp.Model;
using WelsaBexApp.ViewModel;

using DetailEntities.WM;
using DetailEntities.SC;
using Entities;

namespace WelsaBex.Collecting
{
    /// <summary>
    /// Shared state: _dealRecords holds the batch. TableType, the runtime class name of the
    /// records, selects which extra checks apply. _propertyInfos holds per-column metadata, used
    /// both to filter the column list and by CheckInputData.
    /// </summary>
    internal class ModifyingViewModel_new : ObservableObject
    {
        /// <summary>
        /// Values assigned to ShowControl; each names the editor the view shows for the selected
        /// column. SaveModify compares against ShowControlBusinessType to decide whether to copy
        /// BusinessType into ChangeToText.
        /// </summary>
        private const string ShowControlText = "DataGird";
        private const string ShowControlDate = "DateGrid";
        private const string ShowControlBusinessType = "BusinessType";
        private const string TemplateTypeWzf = "WZF";
        /// <summary>
        /// Split on ';' before use; lists table types whose WM_SB column becomes editable and gets
        /// two-digit padding when GlobalSystemParam.IsStartDepartNumber is on. The trailing ';'
        /// yields an empty last element, which cannot equal a class name.
        /// </summary>
        private const string StartDepartNumberTables = "WM_BA;WM_HG;WM_SB;WM_CYCK_YF;WM_CYJK_YF;WM_CYXK;";
        private const string ColumnDepartNumber = "WM_SB";
        /// <summary>
        /// Matched by substring against TableType followed by ';' (BusinessTypeTableFormat). For
        /// example, a type named WM_CYCK would not match, because "WM_CYCK;" does not occur in this
        /// string.
        /// </summary>
        private const string BusinessTypeTables = "WM_BA;WM_HG;WM_CYCK_MX;WM_CYJK_MX;WM_CYJK_YF;WM_CYCK_YF;WM_CYXK;WM_SB;";
        private const string BusinessTypeTableFormat = "{0};";
        private const string BusinessTypeSeparator = ",";
        /// <summary>
        /// Keys into each column's entry in _propertyInfos. The ReadOnly value is parsed with
        /// bool.TryParse, so an empty or unparsable value counts as editable.
        /// </summary>
        private const string KeyReadOnly = "ReadOnly";
        private const string KeyVisibility = "Visibility";

        /// <summary>
        /// Record class names compared with TableType to decide which extra checks SaveModify runs
        /// and which columns IsEditableColumn hides.
        /// </summary>
        private const string TableHwcksbInfo = "hwcksb_info";
        private const string TablePurchaseDetail = "PurchaseDetailDeclarationEntity";
        private const string TableDateRange = "DATE_RANGE_ENTITY";
        private const string TableDocument = "DOCUMENT_ENTITY";
        private const string TableRelatedCode = "RELATED_CODE_ENTITY";
        private const string TableConfirmFirst = "CONFIRM_ENTITY_1";
        private const string TableConfirmSecond = "CONFIRM_ENTITY_2";
        private const string TableConfirmThird = "CONFIRM_ENTITY_3";
        private const string TableLongSerialNo = "LONG_SERIAL_NO_ENTITY";
        private const string TableHiddenFirst = "HIDDEN_COLUMN_ENTITY_1";
        private const string TableHiddenSecond = "HIDDEN_COLUMN_ENTITY_2";

        /// <summary>
        /// Property names read from records by reflection and also compared with the selected
        /// column's SortMemberPath.
        /// </summary>
        private const string ColumnStoreCode = "STORE_CODE";
        private const string ColumnStoreName = "STORE_NAME";
        private const string ColumnStartDate = "START_DATE";
        private const string ColumnEndDate = "END_DATE";
        private const string ColumnRelatedCode = "RELATED_CODE";
        private const string ColumnCheckedCode = "CHECKED_CODE";
        private const string ColumnDocumentNo = "ldlp_no";
        private const string ColumnSerialNo = "SERIAL_NO";
        private const string ColumnTwoDigitCode = "TWO_DIGIT_CODE";
        private const string ColumnBusinessType = "BUSINESS_TYPE";
        private const string ColumnDeclareYear = "DECLARE_YEAR";
        private const string ColumnLargeFontFirst = "LARGE_FONT_COLUMN_1";
        private const string ColumnLargeFontSecond = "LARGE_FONT_COLUMN_2";
        private const string ColumnHiddenPurchase = "HIDDEN_PURCHASE_COLUMN";
        private const string ColumnHiddenFirstA = "HIDDEN_COLUMN_1A";
        private const string ColumnHiddenFirstB = "HIDDEN_COLUMN_1B";
        private const string ColumnHiddenDocumentA = "HIDDEN_DOCUMENT_COLUMN_A";
        private const string ColumnHiddenDocumentB = "HIDDEN_DOCUMENT_COLUMN_B";
        private const string ColumnHiddenSecond = "HIDDEN_COLUMN_2";
        private const string ColumnUpperCaseFirst = "UPPER_CASE_COLUMN_1";
        private const string ColumnUpperCaseSecond = "UPPER_CASE_COLUMN_2";
        private const string ColumnUpperCaseThird = "UPPER_CASE_COLUMN_3";
        private const string ColumnUpperCaseFourth = "UPPER_CASE_COLUMN_4";

        /// <summary>
        /// Views queried through DataBizLogic. The two store views back ModifyRecords and
        /// CheckRecords; the three document views back ExistsDocumentNo and CheckGroupRecords.
        /// </summary>
        private const string ViewStore = "V_WM_TYPEALL";
        private const string ViewStoreNew = "V_DTS_WM_TYPEALLDECLARE";
        private const string ViewCollectDocument = "V_COLLECT_DOCUMENT";
        private const string ViewDeclareDocument = "V_DECLARE_DOCUMENT";
        private const string ViewDeclareDocumentHistory = "V_DECLARE_DOCUMENT_HISTORY";

        /// <summary>
        /// DataTable.Select filter templates. Each value is passed through EscapeFilterValue before
        /// formatting so that a quote in the data stays inside the literal. E_03 and E_14 are
        /// searched alongside store code and store name.
        /// </summary>
        private const string FilterStartDate = "START_DATE = '{0}'";
        private const string FilterStoreCode = @"STORE_CODE = '{0}' or E_03='{0}'";
        private const string FilterStoreName = @"STORE_NAME = '{0}' or E_14='{0}'";
        private const string FilterGroup = "RELATED_CODE = '{0}' and ldlp_no = '{1}'";

        /// <summary>
        /// Substrings looked for in a column header. Headers containing either one get the date
        /// editor, and their values are not trimmed before saving.
        /// </summary>
        private const string HeaderDate = "DATE_HEADER";
        private const string HeaderTime = "TIME_HEADER";
        /// <summary>
        /// Serial numbers must be digits only; their length is limited separately to 4 or 8
        /// characters.
        /// </summary>
        private const string SerialNoPattern = @"^\d+$";
        private const string DateFormat = "yyyy/MM/dd";

        /// <summary>
        /// User-facing texts, written to ErrowText or shown in confirmation boxes.
        /// </summary>
        private const string MessageLengthExceeded = "输入值长度超出限制";
        private const string MessageFormatError = "修改后的值格式错误";
        private const string MessagePairEmpty = "两个字段不能同时为空";
        private const string MessageYearInvalid = "年度只能为申报年度或上一年度";
        private const string MessageDocumentNotExists = "单据编号不存在";
        private const string MessageDateRange = "开始日期不能大于结束日期";
        private const string MessageRecordNotExists = "修改后的值不存在对应记录";
        private const string MessageGroupNotExists = "修改后的值与单据不匹配";
        private const string MessageConfirmDate = "该日期不在允许范围内，是否继续修改？";
        private const string MessageConfirmTable = "是否继续修改？";
        private const string MessageModifyFailed = "修改失败";

        /// <summary>
        /// Selects which batch modifying logic the background save uses.
        /// </summary>
        private mEnum.CollectingType _collectType;
        /// <summary>
        /// Created only for TaxableServices; its first table is passed to LsBatchModifying.
        /// </summary>
        private SpecialCodeTable _specialCodeTable;
        /// <summary>
        /// Created on the first save of its collecting type and reused for later saves in the same
        /// dialog, as is _dbtsModifyingLogic.
        /// </summary>
        private LsBatchModifying _taxableServiceModifyingLogic;
        private DBTSBatchModifying _dbtsModifyingLogic;
        /// <summary>
        /// Default update logic. It also supplies CheckInputData, which validates values for every
        /// collecting type.
        /// </summary>
        private BatchModifying _modifyingLogic = new BatchModifying();
        /// <summary>
        /// Columns whose typed value the ChangeToText setter forces to upper case.
        /// </summary>
        private string[] _upperCaseColumns = new string[] { ColumnLargeFontFirst, ColumnLargeFontSecond, ColumnHiddenPurchase, ColumnUpperCaseFirst, ColumnUpperCaseSecond, ColumnBusinessType, ColumnUpperCaseThird, ColumnTwoDigitCode, ColumnUpperCaseFourth };
        /// <summary>
        /// Cache of ViewStore rows for one related code. Its TableName records the code it was
        /// loaded for, so a different value triggers a reload. dtNEW caches ViewStoreNew rows by
        /// the same rule.
        /// </summary>
        private DataTable dt;
        private DataTable dtNEW;
        /// <summary>
        /// Pairs of document number and related code for the selected records, loaded once per
        /// dialog by CheckGroupRecords.
        /// </summary>
        private DataTable _groupTable;
        private string _showControl = ShowControlText;
        private string _complete = "";
        private double _fontSize = 32;
        /// <summary>
        /// True while a background save is running; both another save and Cancel are ignored while
        /// it is set.
        /// </summary>
        private bool _isBusy;
        private readonly DataBizLogic _dataBizLogic = new DataBizLogic();
        private readonly DetailCollectionBizLogic _bizLogic = new DetailCollectionBizLogic();
        /// <summary>
        /// Entity property metadata from DetailCollectionBizLogic. _propertyInfos is derived from
        /// it for the current TableType, keyed by column name and then by keys such as ReadOnly and
        /// Visibility.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _entityProperties = new Dictionary<string, Dictionary<string, object>>();
        private Dictionary<string, Dictionary<string, string>> _propertyInfos = new Dictionary<string, Dictionary<string, string>>();
        private List<DetailEntities.Selected> _dealRecords = new List<DetailEntities.Selected>();
        private ObservableCollection<DataGridColumn> _columns = new ObservableCollection<DataGridColumn>();
        private DataGridColumn _selectItem;
        private string _changeToText = string.Empty;
        private string _errowText;
        private Visibility _progressBarVisibility = Visibility.Hidden;
        private bool _isOpenFlySuccess;
        private string _upNum = "";
        private bool _isBtnOkEnable = true;

        /// <summary>
        /// 业务类型
        /// </summary>
        private string _businessType = "";

        /// <summary>
        /// 业务类型代码集合
        /// </summary>
        private ObservableCollection<BusinessTypeCode> _businessTypeCodes;

        /// <summary>
        /// 业务类型代码集合选中项
        /// </summary>
        private IList<BusinessTypeCode> _businessTypeCodesSelect = new List<BusinessTypeCode>();

        /// <summary>
        /// 业务类型代码集合选中项
        /// </summary>
        private BusinessTypeCode _businessTypeCodesSelected;

        /// <summary>
        /// Template type passed by the caller. "WZF" picks the WZF business-type list and raises
        /// the serial-number limit in the setters to 8.
        /// </summary>
        private string _templateType;

        /// <summary>
        /// 是否申报
        /// </summary>
        private bool _isDeclare;

        /// <summary>
        /// Runtime class name of the first selected record, taken as the type of the whole batch.
        /// </summary>
        private string _tableType;

        public ModifyingViewModel_new()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="datas">所有的记录的集合（选中的</param>
        /// <param name="isDeclare">申报？</param>
        /// <param name="datagindcolumns">gird集合（原始gird集合）</param>
        /// <param name="tableType">模板类型</param>
        /// <param name="collectType">采集的类型</param>
        public ModifyingViewModel_new(IEnumerable<DetailEntities.Selected> datas, bool isDeclare, ObservableCollection<DataGridColumn> datagindcolumns, string tableType, mEnum.CollectingType collectType)
        {
            // With no columns the constructor stops here, before the records are copied, so every
            // list stays empty.
            if (datagindcolumns == null)
            {
                return;
            }
            _collectType = collectType;
            // Adds to _dealRecords through SelectedCollection.
            datas.ToList().ForEach(e => SelectedCollection.Add(e));

            // First() needs at least one record; otherwise it throws.
            TableType = _dealRecords.First().GetType().Name;

            _entityProperties = _bizLogic.GetEntityProperty();
            _propertyInfos = _bizLogic.GetEntityColums(_entityProperties, TableType);

            // For example, three records give "共修改了3条记录".
            UpdNum = string.Format("共修改了{0}条记录", datas.Count());
            // When department numbering is on and this table type is listed, WM_SB is made visible
            // and its ReadOnly flag is set to "". bool.TryParse below reads "" as false, so the
            // column survives the filter.
            if (GlobalSystemParam.IsStartDepartNumber)
            {
                if (StartDepartNumberTables.Split(';').Contains(TableType))
                {
                    var pairValuePairs = _propertyInfos.Where(e => e.Key == ColumnDepartNumber);
                    if (pairValuePairs.Any())
                    {
                        pairValuePairs.First().Value[KeyVisibility] = "Visible";
                        pairValuePairs.First().Value[KeyReadOnly] = "";
                    }
                }
            }

            TemplateType = tableType;
            IsDeclare = isDeclare;

            // Copies the caller's columns into this dialog's own collection, so removals below
            // leave the caller's grid untouched.
            foreach (var column in datagindcolumns.ToList())
            {
                DeclarationsColumns.Add(column);
            }

            // The grid's first column is never offered. At least two columns are needed here,
            // because index 0 is read right after the removal.
            DeclarationsColumns.RemoveAt(0);
            // _selectItem is still null, so the setter only stores the column and skips choosing
            // an editor and validating.
            SelectItem = DeclarationsColumns[0];

            // Walks backwards so that RemoveAt does not shift indices that are still to be
            // visited. Every column's SortMemberPath must have an entry in _propertyInfos, or the
            // lookup throws.
            for (var i = DeclarationsColumns.Count - 1; i >= 0; i--)
            {
                bool isXZ = false;
                // A ReadOnly value that fails to parse leaves isXZ false, so the column is kept
                // unless IsEditableColumn hides it.
                bool.TryParse(_propertyInfos[DeclarationsColumns[i].SortMemberPath][KeyReadOnly].ToString(), out isXZ);

                if (isXZ)
                {
                    DeclarationsColumns.RemoveAt(i);
                }
                else if (!IsEditableColumn(DeclarationsColumns[i].SortMemberPath))
                {
                    DeclarationsColumns.RemoveAt(i);
                }
            }

            // Only the taxable-services save path reads the special code table.
            if (_collectType == mEnum.CollectingType.TaxableServices)
            {
                _specialCodeTable = new SpecialCodeTable();
            }

            // Clears check marks left on the global list before the list for this template is
            // chosen. The loop below then clears the flag on every code in the chosen list.
            GlobalSystemParam.CollectionYwlx.ForEach(e => e.Selected = false);
            if (TemplateType.Equals(TemplateTypeWzf))
            {
                BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(GlobalSystemParam.CollectionYwlxWzf);
            }
            else
            {
                BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(GlobalSystemParam.CollectionYwlx);
            }
            foreach (var businessTypeCode in BusinessTypeCodes)
            {
                businessTypeCode.Selected = false;
            }
        }

        /// <summary>
        /// 校验所选记录
        /// </summary>
        /// <param name="changeValue">修改后的值</param>
        /// <param name="records">选中记录集合</param>
        /// <returns>是否校验通过</returns>
        private bool ModifyRecords(string changeValue, List<DetailEntities.Selected> records)
        {
            // 如果缓存数据表为null或者与修改值不相同，则根据修改值查询表单
            if (dt == null || !dt.TableName.Equals(changeValue))
            {
                // Loads the ViewStore rows whose RELATED_CODE equals the new value and tags the
                // table with that value, so a repeat call with the same value reuses it.
                dt = _dataBizLogic.SelectFromTableName(ViewStore, ColumnRelatedCode, changeValue);
                dt.TableName = changeValue;
            }

            // Same caching rule for ViewStoreNew, which is consulted only as a fallback below.
            if (dtNEW == null || !dtNEW.TableName.Equals(changeValue))
            {
                dtNEW = _dataBizLogic.SelectFromTableName(ViewStoreNew, ColumnRelatedCode, changeValue);
                dtNEW.TableName = changeValue;
            }

            // A record passes if ViewStore has a row with its START_DATE. Otherwise it passes only
            // if ViewStoreNew has a row matching its store code (or E_03), or its store name (or
            // E_14) when the code is blank. The first failing record returns false; an empty list
            // returns true.
            foreach (DetailEntities.Selected record in records)
            {
                string startDate = record.GetType().GetProperty(ColumnStartDate).GetValue(record, null).ToString();
                if (dt.Select(string.Format(FilterStartDate, EscapeFilterValue(startDate))).Length == 0)
                {
                    string code = string.Empty;
                    string name = string.Empty;
                    // Scans every property; a record without STORE_CODE or STORE_NAME keeps an
                    // empty string for that value.
                    foreach (var pro in record.GetType().GetProperties())
                    {
                        if (pro.Name.Equals(ColumnStoreCode))
                            code = pro.GetValue(record, null).ToString();
                        if (pro.Name.Equals(ColumnStoreName))
                            name = pro.GetValue(record, null).ToString();
                    }

                    string filter;
                    // Store code takes priority; the name is used only when the code is null,
                    // empty or whitespace.
                    if (!string.IsNullOrWhiteSpace(code))
                    {
                        filter = string.Format(FilterStoreCode, EscapeFilterValue(code));
                    }
                    else
                    {
                        filter = string.Format(FilterStoreName, EscapeFilterValue(name));
                    }

                    if (dtNEW.Select(filter).Length == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 按单据编号分组校验所选记录
        /// </summary>
        /// <param name="changeValue">修改后的值</param>
        /// <param name="records">选中记录集合</param>
        /// <returns>是否校验通过</returns>
        private bool CheckGroupRecords(string changeValue, List<DetailEntities.Selected> records)
        {
            // Built once from the document numbers of the records passed on the first call and not
            // keyed by changeValue, so later calls with other values reuse it. Every record must
            // be a PurchaseDetailDeclarationEntity, or the cast throws.
            if (_groupTable == null)
            {
                List<string> documentNos = records.GroupBy(e => ((PurchaseDetailDeclarationEntity)e).ldlp_no).Select(g => g.Key.ToString()).ToList();
                // Collected data uses the collect view. Declared data merges the current declare
                // view with its history view into one table.
                if (!IsDeclare)
                {
                    _groupTable = _dataBizLogic.SelectGroupTableByNoList(ViewCollectDocument, documentNos, ColumnDocumentNo, new string[] { ColumnDocumentNo, ColumnRelatedCode });
                }
                else
                {
                    _groupTable = _dataBizLogic.SelectGroupTableByNoList(ViewDeclareDocument, documentNos, ColumnDocumentNo, new string[] { ColumnDocumentNo, ColumnRelatedCode });
                    DataTable historyTable = _dataBizLogic.SelectGroupTableByNoList(ViewDeclareDocumentHistory, documentNos, ColumnDocumentNo, new string[] { ColumnDocumentNo, ColumnRelatedCode });
                    _groupTable.Merge(historyTable);
                }
            }

            // Each record needs a row that pairs the new related code with its own document
            // number. For example, changing to code X for records on documents D1 and D2 needs
            // rows (X, D1) and (X, D2). An empty list returns true.
            foreach (DetailEntities.Selected record in records)
            {
                object documentNo = record.GetType().GetProperty(ColumnDocumentNo).GetValue(record, null);
                if (_groupTable.Select(string.Format(FilterGroup, EscapeFilterValue(changeValue), EscapeFilterValue(documentNo))).Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 单据编号是否存在
        /// </summary>
        private bool ExistsDocumentNo(string documentNo)
        {
            DataTable table;
            // Declared data searches both the history and the current declare views, merged into
            // one table; collected data searches only the collect view.
            if (IsDeclare)
            {
                table = _dataBizLogic.SelectFromTableName(ViewDeclareDocumentHistory, ColumnDocumentNo, documentNo);
                DataTable declareTable = _dataBizLogic.SelectFromTableName(ViewDeclareDocument, ColumnDocumentNo, documentNo);
                table.Merge(declareTable);
            }
            else
            {
                table = _dataBizLogic.SelectFromTableName(ViewCollectDocument, ColumnDocumentNo, documentNo);
            }

            // Any matching row counts as existing.
            if (table.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验所选记录是否存在对应数据
        /// </summary>
        private bool CheckRecords(string changeValue, List<DetailEntities.Selected> records)
        {
            // Shares the dt cache with ModifyRecords, so either method reuses rows the other
            // loaded for the same value.
            if (dt == null || !dt.TableName.Equals(changeValue))
            {
                dt = _dataBizLogic.SelectFromTableName(ViewStore, ColumnRelatedCode, changeValue);
                dt.TableName = changeValue;
            }

            // Unlike ModifyRecords, there is no store fallback: every record's START_DATE must
            // appear among the ViewStore rows for the new value.
            foreach (DetailEntities.Selected record in records)
            {
                object startDate = record.GetType().GetProperty(ColumnStartDate).GetValue(record, null);
                if (dt.Select(string.Format(FilterStartDate, EscapeFilterValue(startDate))).Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted DataTable.Select literal; for
        /// example, a'b becomes a''b. Convert.ToString turns null into an empty string.
        /// </summary>
        private static string EscapeFilterValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        public string TemplateType
        {
            get { return _templateType; }
            set { _templateType = value; }
        }

        /// <summary>
        /// Bound by the view to choose the editor; only the SelectItem setter assigns it.
        /// </summary>
        public string ShowControl
        {
            get { return _showControl; }
            set
            {
                _showControl = value;
                RaisePropertyChanged("ShowControl");
            }
        }

        /// <summary>
        /// Changed only after a successful save of a large-font column, as is FontSize.
        /// </summary>
        public string Complete
        {
            get { return _complete; }
            set
            {
                _complete = value;
                RaisePropertyChanged("Complete");
            }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// 申报
        /// </summary>
        private bool IsDeclare
        {
            get { return _isDeclare; }
            set { _isDeclare = value; }
        }

        private string TableType
        {
            get { return _tableType; }
            set { _tableType = value; }
        }

        /// <summary>
        /// 选中记录集合
        /// </summary>
        public List<DetailEntities.Selected> SelectedCollection
        {
            get { return _dealRecords; }
            set { _dealRecords = value; }
        }

        /// <summary>
        /// Columns the user may pick, already filtered by the constructor.
        /// </summary>
        public ObservableCollection<DataGridColumn> DeclarationsColumns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                RaisePropertyChanged("DeclarationsColumns");
            }
        }

        public DataGridColumn SelectItem
        {
            get { return _selectItem; }
            // On every change after the first assignment, chooses the editor and revalidates the
            // current text against the new column before storing it. value must not be null here.
            set
            {
                if (_selectItem != null)
                {
                    string header = value.Header.ToString();
                    if (header.Contains(HeaderDate) || header.Contains(HeaderTime))
                    {
                        ShowControl = ShowControlDate;
                    }
                    else if (value.SortMemberPath == ColumnBusinessType && BusinessTypeTables.Contains(string.Format(BusinessTypeTableFormat, TableType)))
                    {
                        ShowControl = ShowControlBusinessType;
                    }
                    else
                    {
                        ShowControl = ShowControlText;
                    }

                    if (value.SortMemberPath == ColumnBusinessType)
                    {
                        // Runs the ChangeToText setter while _selectItem is still the old column,
                        // so that setter's message is replaced by the check below.
                        ChangeToText = ChangeToText.ToUpper();
                    }

                    string message = null;
                    // Serial numbers get a local check: blank is accepted; otherwise the value
                    // must be at most 4 characters (8 for WZF templates) and digits only. For
                    // example, "12345" with a non-WZF template gives the length message.
                    if (value.SortMemberPath == ColumnSerialNo)
                    {
                        int maxLength = 4;
                        if (TemplateType.Equals(TemplateTypeWzf))
                        {
                            maxLength = 8;
                        }
                        if (!string.IsNullOrWhiteSpace(ChangeToText))
                        {
                            if (ChangeToText.ToString().Length > maxLength)
                            {
                                message = MessageLengthExceeded;
                            }
                            else if (!Regex.IsMatch(ChangeToText, SerialNoPattern))
                            {
                                message = MessageFormatError;
                            }
                        }
                    }
                    else
                    {
                        // Every other column goes through CheckInputData, which writes any problem
                        // into message.
                        _modifyingLogic.CheckInputData(_propertyInfos, value.SortMemberPath, ChangeToText, ref message, TemplateType);
                    }
                    // A null message clears the error and re-enables OK.
                    ErrowText = message;
                }
                _selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        public string ChangeToText
        {
            get { return _changeToText; }
            // Normalises and validates every typed value; SelectItem must already be set, because
            // its SortMemberPath is read first.
            set
            {
                // BUSINESS_TYPE is also listed in _upperCaseColumns, so both checks upper-case it.
                if (SelectItem.SortMemberPath == ColumnBusinessType)
                {
                    value = value.ToUpper();
                }
                if (_upperCaseColumns.Contains(SelectItem.SortMemberPath))
                {
                    value = value.ToUpper();
                }

                // Same serial rule as in SelectItem. Blank passes; more than 4 characters (8 for
                // WZF) fails, and so does any non-digit, for example "0a1".
                string message = null;
                if (SelectItem.SortMemberPath == ColumnSerialNo)
                {
                    if (!string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        int maxLength = 4;
                        if (TemplateType.Equals(TemplateTypeWzf))
                        {
                            maxLength = 8;
                        }
                        if (value.ToString().Length > maxLength)
                        {
                            message = MessageLengthExceeded;
                        }
                        else if (!Regex.IsMatch(value, SerialNoPattern))
                        {
                            message = MessageFormatError;
                        }
                    }
                }
                else
                {
                    _modifyingLogic.CheckInputData(_propertyInfos, SelectItem.SortMemberPath, value, ref message, TemplateType);
                }
                // The value is stored even when invalid; only ErrowText and the OK button reflect
                // the error.
                ErrowText = message;
                _changeToText = value;
                RaisePropertyChanged("ChangeToText");
            }
        }

        public string ErrowText
        {
            get { return _errowText; }
            // Sole source of the OK button's state: null or empty enables it, and any text
            // disables it.
            set
            {
                _errowText = value;
                if (string.IsNullOrEmpty(_errowText))
                {
                    IsBtnOkEnable = true;
                }
                else
                {
                    IsBtnOkEnable = false;
                }
                RaisePropertyChanged("ErrowText");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            // Visible during a save, Collapsed after success, Hidden after failure.
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public bool IsOpenFlySuccess
        {
            get { return _isOpenFlySuccess; }
            set
            {
                _isOpenFlySuccess = value;
                RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// Set once by the constructor and raises no change notification.
        /// </summary>
        public string UpdNum
        {
            get { return _upNum; }
            set
            {
                _upNum = value;
            }
        }

        public bool IsBtnOkEnable
        {
            get { return _isBtnOkEnable; }
            set
            {
                _isBtnOkEnable = value;
                RaisePropertyChanged("IsBtnOkEnable");
            }
        }

        #region 业务类型相关
        public string BusinessType
        {
            get { return _businessType; }
            // Holds the comma-separated codes built by YwlxCheckedClick. Setting it to blank or
            // whitespace also forgets the chosen items, clears ChangeToText and unticks every
            // entry in BusinessTypeCodes.
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    _businessTypeCodesSelect.Clear();
                    ChangeToText = string.Empty;
                    foreach (var businessTypeCode in BusinessTypeCodes)
                    {
                        businessTypeCode.Selected = false;
                    }
                }
                _businessType = value;
                RaisePropertyChanged("BusinessType");
            }
        }

        /// <summary>
        /// 业务类型列表
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get { return _businessTypeCodes; }
            set
            {
                _businessTypeCodes = value;
                RaisePropertyChanged("BusinessTypeCodes");
            }
        }

        /// <summary>
        /// 业务类型列表选中项
        /// </summary>
        public BusinessTypeCode BusinessTypeCodesSelected
        {
            get { return _businessTypeCodesSelected; }
            set
            {
                _businessTypeCodesSelected = value;
                RaisePropertyChanged("BusinessTypeCodesSelected");
            }
        }

        public ICommand YwlxCheckedClickCommand
        {
            // Returns a new command on each read; it does nothing unless BusinessTypeCodesSelected
            // is set.
            get
            {
                return new RelayCommand(YwlxCheckedClick);
            }
        }

        /// <summary>
        /// The item's Selected flag decides the branch: when ticked, the item's code is appended to
        /// _businessType; when unticked, the code is removed.
        /// </summary>
        private void YwlxCheckedClick()
        {
            if (_businessTypeCodesSelected == null)
            {
                return;
            }

            string code = _businessTypeCodesSelected.ywlxcode;
            string name = _businessTypeCodesSelected.ywlxname;

            if (_businessTypeCodesSelected.Selected)
            {
                // Substring check, so a code already in the string is not appended again.
                if (_businessType.Contains(code))
                {
                    return;
                }
                // Caps the list at three codes. With "A,B" the split gives 2 parts and C is
                // appended, giving "A,B,C". With "A,B,C" it gives 3 parts, so the tick is undone
                // and nothing is added. A single code has no comma, so the check is skipped.
                if (_businessType.IndexOf(',') > 0)
                {
                    string[] codes = _businessType.Split(',');
                    if (codes.Length > 2)
                    {
                        _businessTypeCodesSelected.Selected = false;
                        return;
                    }
                }
                // The first code stands alone; later codes are joined with ",".
                BusinessType = string.IsNullOrEmpty(_businessType) ? code : _businessType + BusinessTypeSeparator + code;
                _businessTypeCodesSelect.Add(_businessTypeCodesSelected);
            }
            else
            {
                //判断是否处于取消勾选状态
                if (_businessType.Contains(code))
                {
                    // Three cases: the code is the only one, the code is followed by a comma, or
                    // the code is last. For example, removing C from "A,B,C" takes the last case,
                    // leaving "A,B,", and the trailing comma is cut below.
                    if (_businessType == code)
                    {
                        // BusinessType's blank branch also clears the chosen items, ChangeToText
                        // and all ticks.
                        _businessType = "";
                        BusinessType = "";
                    }
                    else if (_businessType.Contains(code + BusinessTypeSeparator))
                    {
                        _businessType = _businessType.Replace(code + BusinessTypeSeparator, "");
                        // The getter returns _businessType, which was already updated on the line
                        // above, so this replace works on the updated string.
                        BusinessType = BusinessType.Replace(name + BusinessTypeSeparator, "");
                    }
                    else
                    {
                        _businessType = _businessType.Replace(code, "");
                        BusinessType = BusinessType.Replace(name, "");
                    }

                    // Removes the comma left behind when the last code was deleted.
                    if (_businessType.Length > 0 && _businessType.Substring(_businessType.Length - 1, 1) == BusinessTypeSeparator)
                    {
                        _businessType = _businessType.Remove(_businessType.Length - 1);
                    }
                    if (BusinessType.Length > 0 && BusinessType.Substring(BusinessType.Length - 1, 1) == BusinessTypeSeparator)
                    {
                        BusinessType = BusinessType.Remove(BusinessType.Length - 1);
                    }
                    // The final assignment stores the code string and raises the change
                    // notification.
                    BusinessType = _businessType;
                }
                // Removing an item that is not in the list has no effect.
                _businessTypeCodesSelect.Remove(_businessTypeCodesSelected);
            }
        }
        #endregion

        /// <summary>
        /// 修改业务类型
        /// </summary>
        public RelayCommand<MetroWindow> QrduBtnClick
        {
            get
            {
                // Returns a new command on each read; it runs SaveModify with the dialog window as
                // parameter.
                return new RelayCommand<MetroWindow>(SaveModify);
            }
        }

        public RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                // Setting DialogResult to true closes the modal dialog as accepted.
                return new RelayCommand<MetroWindow>(window => window.DialogResult = true);
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(Cancel);
            }
        }

        /// <summary>
        /// 判断列是否可修改
        /// </summary>
        private bool IsEditableColumn(string sortMemberPath)
        {
            // Hides particular columns for particular table types. Any other table type allows
            // every column that passed the ReadOnly check.
            switch (TableType)
            {
                case TableHiddenFirst:
                    return sortMemberPath != ColumnHiddenFirstA && sortMemberPath != ColumnHiddenFirstB;
                case TableDocument:
                    return sortMemberPath != ColumnHiddenDocumentA && sortMemberPath != ColumnHiddenDocumentB;
                case TablePurchaseDetail:
                    return sortMemberPath != ColumnHiddenPurchase;
                case TableHiddenSecond:
                    return sortMemberPath != ColumnHiddenSecond;
                default:
                    return true;
            }
        }

        /// <summary>
        /// 成对字段及申报年度校验
        /// </summary>
        private bool CheckPairedColumns(out string message)
        {
            message = "";
            // Clearing store name or store code is refused if any selected record also has the
            // other field empty.
            if (_selectItem.SortMemberPath == ColumnStoreName || _selectItem.SortMemberPath == ColumnStoreCode)
            {
                if (ChangeToText == string.Empty)
                {
                    string otherColumn = "";
                    if (_selectItem.SortMemberPath == ColumnStoreName)
                    {
                        otherColumn = ColumnStoreCode;
                    }
                    else
                    {
                        otherColumn = ColumnStoreName;
                    }

                    foreach (DetailEntities.Selected record in _dealRecords)
                    {
                        if (IsBothEmpty(record, otherColumn, ChangeToText))
                        {
                            message = MessagePairEmpty;
                            return false;
                        }
                    }
                }
            }

            // The year comes from the first four characters of sb_ym on the first selected record.
            // If they read Y, only Y or Y-1 is accepted, compared as text. sb_ym must have at
            // least four characters.
            if (TableType == TableHwcksbInfo && _selectItem.SortMemberPath == ColumnDeclareYear)
            {
                hwcksb_info info = (hwcksb_info)SelectedCollection.First();
                int year = CommonFunctions.ToInt(info.sb_ym.Substring(0, 4));
                if (ChangeToText == year.ToString() || ChangeToText == (year - 1).ToString())
                {
                    return true;
                }
                message = MessageYearInvalid;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验开始日期不大于结束日期
        /// </summary>
        private bool CheckDateRange(List<DetailEntities.Selected> records, string sortMemberPath, string value)
        {
            // Editing END_DATE compares against each record's START_DATE, and editing START_DATE
            // compares against END_DATE.
            string columnName = ColumnEndDate;
            string columnValue = string.Empty;
            bool isEndDate = sortMemberPath.Equals(ColumnEndDate);
            string startDate = string.Empty;
            string endDate = string.Empty;
            if (isEndDate)
            {
                columnName = ColumnStartDate;
            }

            // The first record whose start date ends up after its end date fails the whole batch;
            // an empty batch passes.
            foreach (DetailEntities.Selected record in records)
            {
                foreach (PropertyInfo propertyInfo in record.GetType().GetProperties())
                {
                    if (propertyInfo.Name == columnName)
                    {
                        columnValue = propertyInfo.GetValue(record, null).ToString();
                        if (isEndDate)
                        {
                            // The stored start date is reformatted to yyyy/MM/dd, while the new
                            // end date is used exactly as typed.
                            startDate = CommonFunctions.ToDateTime(columnValue).ToString(DateFormat);
                            endDate = value;
                        }
                        else
                        {
                            startDate = CommonFunctions.ToDateTime(value).ToString(DateFormat);
                            endDate = CommonFunctions.ToDateTime(columnValue).ToString(DateFormat);
                        }
                        // A string comparison: yyyy/MM/dd is fixed width, so text order follows
                        // date order when both sides use that format.
                        if (startDate.CompareTo(endDate) > 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 修改值与另一字段是否同时为空
        /// </summary>
        private bool IsBothEmpty(DetailEntities.Selected record, string columnName, string value)
        {
            // A non-empty new value means the pair cannot both be empty. If the record has no
            // property with that name, columnValue stays "" and the result is true.
            string columnValue = "";
            if (value != string.Empty)
            {
                return false;
            }
            foreach (PropertyInfo propertyInfo in record.GetType().GetProperties())
            {
                if (propertyInfo.Name == columnName)
                {
                    columnValue = propertyInfo.GetValue(record, null).ToString();
                }
            }
            return columnValue == string.Empty;
        }

        /// <summary>
        /// 校验并保存修改
        /// </summary>
        private void SaveModify(MetroWindow window)
        {
            // Checks run in a fixed order; the first failure writes ErrowText and returns, leaving
            // the dialog open.
            try
            {
                // In business-type mode the chosen codes become the value, and the assignment
                // reruns the setter's validation.
                if (ShowControl.Equals(ShowControlBusinessType))
                {
                    ChangeToText = BusinessType;
                }
                // A pending error from the setters stops the save before any other check runs.
                if (!string.IsNullOrEmpty(ErrowText))
                {
                    return;
                }

                string header = SelectItem.Header.ToString();
                // Date and time values are kept untrimmed.
                if (!header.Contains(HeaderDate) && !header.Contains(HeaderTime))
                {
                    ChangeToText = ChangeToText.Trim();
                }

                string message;
                if (!CheckPairedColumns(out message))
                {
                    ErrowText = message;
                    return;
                }

                string sortMemberPath = SelectItem.SortMemberPath;
                // For document and purchase-detail tables, a new document number must exist in the
                // document views.
                if ((TableType == TableDocument || TableType == TablePurchaseDetail) && sortMemberPath == ColumnDocumentNo)
                {
                    if (!ExistsDocumentNo(ChangeToText))
                    {
                        ErrowText = MessageDocumentNotExists;
                        return;
                    }
                }

                if (TableType == TableDateRange && (sortMemberPath == ColumnStartDate || sortMemberPath == ColumnEndDate))
                {
                    if (!CheckDateRange(_dealRecords, sortMemberPath, ChangeToText))
                    {
                        ErrowText = MessageDateRange;
                        return;
                    }
                }

                // For these tables, a new related code must match each record's start date in
                // ViewStore, or its store in ViewStoreNew.
                if ((TableType == TableDateRange || TableType == TableHwcksbInfo) && sortMemberPath == ColumnRelatedCode)
                {
                    if (!ModifyRecords(ChangeToText, _dealRecords))
                    {
                        ErrowText = MessageRecordNotExists;
                        return;
                    }
                }

                // On the related-code table, every record's start date must appear in the
                // ViewStore rows for the new checked code.
                if (TableType == TableRelatedCode && sortMemberPath == ColumnCheckedCode)
                {
                    if (!CheckRecords(ChangeToText, SelectedCollection))
                    {
                        ErrowText = MessageRecordNotExists;
                        return;
                    }
                }

                // On purchase details, the new related code must already be paired with each
                // record's document number.
                if (TableType == TablePurchaseDetail && sortMemberPath == ColumnRelatedCode)
                {
                    if (!CheckGroupRecords(ChangeToText, SelectedCollection))
                    {
                        ErrowText = MessageGroupNotExists;
                        return;
                    }
                }

                // Here the limit depends on TableType (8 for LONG_SERIAL_NO_ENTITY, otherwise 4),
                // while the setters base it on the template type.
                if (sortMemberPath == ColumnSerialNo)
                {
                    if (!string.IsNullOrWhiteSpace(ChangeToText))
                    {
                        int maxLength = 4;
                        if (TableType == TableLongSerialNo)
                        {
                            maxLength = 8;
                        }
                        if (ChangeToText.ToString().Length > maxLength)
                        {
                            message = MessageLengthExceeded;
                            ErrowText = message;
                            return;
                        }
                        if (!Regex.IsMatch(ChangeToText, SerialNoPattern))
                        {
                            message = MessageFormatError;
                            ErrowText = message;
                            return;
                        }
                    }
                }
                else
                {
                    // Here CheckInputData's return value decides; in the setters only its message
                    // is used.
                    if (!_modifyingLogic.CheckInputData(_propertyInfos, sortMemberPath, ChangeToText, ref message, TemplateType))
                    {
                        ErrowText = message;
                        return;
                    }

                    // When a new start date fails CheckYBRZXGMNSRRD, the listed tables ask the
                    // user to confirm, and Cancel returns without an error or a save. Other tables
                    // proceed without asking.
                    if (sortMemberPath == ColumnStartDate && !_bizLogic.CheckYBRZXGMNSRRD(CommonFunctions.ToDateTime(ChangeToText)))
                    {
                        if (TableType == TableHwcksbInfo || TableType == TableDateRange)
                        {
                            bool? messageBoxResult = ETRIMP_MessageBoxWPF.Show(window, MessageConfirmDate, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OKCancel);
                            if (!messageBoxResult.Value)
                            {
                                return;
                            }
                        }
                        if (TableType == TableConfirmFirst || TableType == TableConfirmSecond || TableType == TableConfirmThird)
                        {
                            bool? messageBoxResult = ETRIMP_MessageBoxWPF.Show(window, MessageConfirmTable, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OKCancel);
                            if (!messageBoxResult.Value)
                            {
                                return;
                            }
                        }
                    }
                }

                // Prevents a second save while a background update is still running.
                if (_isBusy)
                {
                    return;
                }

                string propertyName = _selectItem.SortMemberPath;
                // Padding applies only to non-empty values: serial "7" becomes "0007", and
                // two-digit code "5" becomes "05". WM_SB gets two digits when department numbering
                // applies. Longer values are unchanged, and each assignment reruns the setter's
                // validation.
                if (!string.IsNullOrEmpty(_changeToText))
                {
                    if (propertyName == ColumnSerialNo)
                    {
                        ChangeToText = _changeToText.PadLeft(4, '0');
                    }
                    if (propertyName == ColumnTwoDigitCode)
                    {
                        ChangeToText = _changeToText.PadLeft(2, '0');
                    }
                    if (GlobalSystemParam.IsStartDepartNumber && StartDepartNumberTables.Split(';').Contains(TableType) && propertyName == ColumnDepartNumber)
                    {
                        ChangeToText = _changeToText.PadLeft(2, '0');
                    }
                }

                // Captured by the task and read by the continuation after the task ends.
                bool isSucceed = false;
                string updateMessage = string.Empty;
                Task task = Task.Factory.StartNew(() =>
                {
                    // Runs on the background thread; _isBusy is set here, once the task has
                    // started.
                    ProgressBarVisibility = Visibility.Visible;
                    _isBusy = true;
                    // Taxable services and DBTS each use their own logic, built once with the
                    // column list of their main view model. Every other type uses BatchModifying
                    // with the detail-collecting view model's columns.
                    if (_collectType == mEnum.CollectingType.TaxableServices)
                    {
                        if (_taxableServiceModifyingLogic == null)
                        {
                            _taxableServiceModifyingLogic = new LsBatchModifying(_specialCodeTable.Get_yslb_mb().Tables[0], TableType, TemplateType, IsDeclare, TaxableServicesViewModel.instance.ColumnsDecalre.ToList());
                        }
                        isSucceed = _taxableServiceModifyingLogic.BatchUpdateData(_dealRecords, propertyName, _changeToText, ref updateMessage);
                    }
                    else if (_collectType == mEnum.CollectingType.DBTS)
                    {
                        if (_dbtsModifyingLogic == null)
                        {
                            _dbtsModifyingLogic = new DBTSBatchModifying(TableType, TemplateType, IsDeclare, DBTSViewModel.instance.ColumnsDecalre.ToList());
                        }
                        isSucceed = _dbtsModifyingLogic.BatchUpdateData(_dealRecords, propertyName, _changeToText, ref updateMessage);
                    }
                    else
                    {
                        isSucceed = _modifyingLogic.ModifyData(_propertyInfos, _dealRecords, propertyName, _changeToText, IsDeclare, DetailCollectingViewModel.instance.ColumnsDecalre.ToList(), ref updateMessage);
                    }
                });
                // Runs after the task ends, whether it succeeded or threw. A thrown exception
                // leaves isSucceed false and is reported as the generic failure unless
                // updateMessage was already set.
                task.ContinueWith(t =>
                {
                    if (isSucceed)
                    {
                        // Success updates go through the dispatcher so that bound properties
                        // change on the UI thread.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ProgressBarVisibility = Visibility.Collapsed;
                            // Large-font columns switch to the smaller font and show the "成功"
                            // text.
                            if (propertyName == ColumnLargeFontSecond || propertyName == ColumnLargeFontFirst)
                            {
                                FontSize = 18;
                                Complete = "成功";
                            }
                            IsOpenFlySuccess = true;
                            _isBusy = false;
                        }), new object[0]);
                        return;
                    }

                    // A failure with no message from the logic gets the generic text; the
                    // ErrowText setter then disables OK.
                    if (string.IsNullOrEmpty(updateMessage))
                    {
                        updateMessage = MessageModifyFailed;
                    }
                    ErrowText = updateMessage;
                    ProgressBarVisibility = Visibility.Hidden;
                    _isBusy = false;
                });
            }
            catch (Exception ex)
            {
                // Catches only exceptions raised before or while starting the task; failures
                // inside the task surface through the continuation.
                CommonFunctions.WriteExceptionLog(ex, "MODIFY_RECORD_SAVE_ERROR");
            }
        }

        private void Cancel(Window window)
        {
            // Ignored while a save runs, so the dialog cannot close mid-update; DialogResult false
            // closes the modal dialog as cancelled.
            if (_isBusy)
            {
                return;
            }
            if (window != null)
            {
                window.DialogResult = false;
            }
        }
    }
}
