/*
 * Drives an add/edit form for a single dbts_info record. The constructor wires up the
 * business-logic helpers and the fixed goods-type choices. Initial() loads the record named by
 * KeyValue, or builds a new one, seeded from the record named by LastKeyValue when there is one,
 * and hands the shared state to the check logic. After that, control lost-focus events and the
 * business-type checkboxes edit DataEntity and re-run the field checks. On submit, the base class
 * calls CheckAllValue and Submit, and Submit inserts or updates the row and then refreshes the
 * list view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using ETRIMP_BusinessLogic;
using Entities;
using DetailEntities.WM;
using ElraDor.Interactivity;
using DradaZo;
using TalviFen;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdateDBTSViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Joins the multi-selected business-type codes and names into one comma-separated string;
        /// the parsing code splits on the same ',' character.
        /// </summary>
        const string Separator = ",";
        /// <summary>
        /// The constants below are passed as-is as format strings, field and control names, table
        /// and entity names, dictionary keys and log messages to the base class and the
        /// business-logic helpers.
        /// </summary>
        const string LjDateFormat = "LjDateFormat";
        const string SbYmFormat = "SbYmFormat";
        const string IdFormat = "IdFormat";
        const string SbYmField = "SbYmField";
        const string SbNoField = "SbNoField";
        const string SbPcField = "SbPcField";
        const string AmtField = "AmtField";
        const string CmcodeField = "CmcodeField";
        const string SbCmcodeField = "SbCmcodeField";
        const string TsAmtField = "TsAmtField";
        const string SeAmtField = "SeAmtField";
        const string UnionCmcodeField = "UnionCmcodeField";
        const string BgdNoField = "BgdNoField";
        const string LjDateField = "LjDateField";
        const string ContinueField4 = "ContinueField4";
        const string ContinueField9 = "ContinueField9";
        const string ContinueField10 = "ContinueField10";
        const string ContinueField11 = "ContinueField11";
        const string ContinueField12 = "ContinueField12";
        const string ContinueField13 = "ContinueField13";
        const string DeclareTableName = "DeclareTableName";
        const string InputTableName = "InputTableName";
        const string FallbackTableName = "FallbackTableName";
        const string DbtsEntityName = "DbtsEntityName";
        const string DbtsKeyField = "DbtsKeyField";
        const string EntityDictionaryKey = "EntityDictionaryKey";
        const string GoodsTypeCode1 = "GoodsTypeCode1";
        const string GoodsTypeName1 = "GoodsTypeName1";
        const string GoodsTypeCode2 = "GoodsTypeCode2";
        const string GoodsTypeName2 = "GoodsTypeName2";
        const string NewSbFlag = "NewSbFlag";
        const string SubmitErrorMessage = "SubmitErrorMessage";
        const string LostFocusErrorMessage = "LostFocusErrorMessage";

        #region 属性变量

        /// <summary>
        /// Set to true only while Initial() runs, so that the BusinessType setter re-ticks the
        /// stored codes instead of just recording a new value.
        /// </summary>
        bool isInitalValue;

        public bool _isInital
        {
            get { return isInitalValue; }
            set { isInitalValue = value; }
        }

        /// <summary>
        /// When true, Initial uses DeclareTableName; when false, it uses InputTableName, and Submit
        /// also stamps NewSbFlag on the record.
        /// </summary>
        bool isDeclareValue;
        /// <summary>
        /// 判断是更新还是新增
        /// </summary>
        public bool isDeclare
        {
            get { return isDeclareValue; }
            set { isDeclareValue = value; }
        }

        /// <summary>
        /// Column names are read once in the constructor for DeclareTableName, and Submit uses them
        /// to build the row dictionary whatever TableName is at that time.
        /// </summary>
        List<string> tableColumns;
        DataBizLogic dataBiz;
        CheckBizLogic cb_fv;
        DetailCollectionBizLogic detailCollectionBiz;

        dbts_info dataEntity;
        /// <summary>
        /// 实体数据
        /// </summary>
        public dbts_info DataEntity
        {
            get
            {
                return dataEntity;
            }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        WMDBTSIsErrorEntity errorEntity;
        public WMDBTSIsErrorEntity ErrorEntity
        {
            get
            {
                return errorEntity;
            }
            set
            {
                errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        ObservableCollection<CommodityCode> dataSourceCmcode;
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get { return dataSourceCmcode; }
            set
            {
                dataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }

        /// <summary>
        /// Picking an item writes its code into DataEntity.cmcode and re-runs the same commodity
        /// check as RefreshField(CmcodeField). A null selection leaves cmcode unchanged.
        /// </summary>
        CommodityCode selectedItemItemCmcode;
        public CommodityCode SelectedItemItemCmcode
        {
            get { return selectedItemItemCmcode; }
            set
            {
                selectedItemItemCmcode = value;

                if (selectedItemItemCmcode != null)
                {
                    DataEntity.cmcode = selectedItemItemCmcode.cmcode;
                    // The reference date comes from GetDefultLjdate, which gets lj_date formatted
                    // with LjDateFormat, or an empty string when there is no lj_date, together
                    // with sb_ym.
                    DateTime ljDate = CommonFunctions.ToDateTime(cb_fv.GetDefultLjdate(DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString(LjDateFormat) : string.Empty, DataEntity.sb_ym));
                    CommodityCode item = null;
                    cb_fv.CheckUnionCmcodeForDBTS(ljDate, DataEntity.cmcode, CmcodeField, true, false, ref item);
                }
                this.RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }

        /// <summary>
        /// A non-null pick copies both code and name. A null pick clears only sbcmname, so the old
        /// sbcmcode stays.
        /// </summary>
        CommodityCode bottomCollectionSelectedItemSbcmcode;
        public CommodityCode BottomCollectionSelectedItemSbcmcode
        {
            get { return bottomCollectionSelectedItemSbcmcode; }
            set
            {
                bottomCollectionSelectedItemSbcmcode = value;
                if (bottomCollectionSelectedItemSbcmcode != null)
                {
                    DataEntity.sbcmcode = bottomCollectionSelectedItemSbcmcode.cmcode;
                    DataEntity.sbcmname = bottomCollectionSelectedItemSbcmcode.cmname;
                }
                else
                {
                    DataEntity.sbcmname = string.Empty;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemSbcmcode");
            }
        }

        ObservableCollection<CommodityCode> dataSourceSbCmcode;
        public ObservableCollection<CommodityCode> DataSourceSbCmcode
        {
            get { return dataSourceSbCmcode; }
            set
            {
                dataSourceSbCmcode = value;
                this.RaisePropertyChanged("DataSourceSbCmcode");
            }
        }

        /// <summary>
        /// Holds the comma-separated business-type codes, at most three, and the setter mirrors
        /// them into DataEntity.ywlxcode. OnYwlxCheckedClick edits this field directly and then
        /// assigns it back through the setter.
        /// </summary>
        string businessType;

        /// <summary>
        /// 业务类型接收
        /// </summary>
        public string BusinessType
        {
            get { return businessType; }
            set
            {
                #region 业务类型
                // Blank input clears both the names string and every checkbox flag, which keeps
                // the two in step when the last code is removed.
                if (string.IsNullOrWhiteSpace(value))
                {
                    DataEntity.ywlx = string.Empty;
                    //如果是空白的，则取消所有选中
                    foreach (BusinessTypeCode bt in BusinessTypeCodes)
                    {
                        bt.Selected = false;
                    }
                }
                else if (_isInital)
                {
                    // During Initial the codes are read from DataEntity.ywlxcode before the line
                    // below overwrites it; this is safe because Initial passes in that same value.
                    // Stored strings with more than three codes tick nothing.
                    string[] arry = DataEntity.ywlxcode.Split(',');
                    if (arry.Length <= 3)
                    {
                        foreach (string code in arry)
                        {
                            // Codes are matched exactly, and when a code has no matching option it
                            // is skipped.
                            IEnumerable<BusinessTypeCode> matches = BusinessTypeCodes.Where(c => c.ywlxcode.Equals(code));
                            if (matches.Count() > 0)
                            {
                                matches.First().Selected = true;
                            }
                        }
                    }
                }
                #endregion

                DataEntity.ywlxcode = value;
                businessType = value;
                this.RaisePropertyChanged("BusinessType");
            }
        }

        ObservableCollection<BusinessTypeCode> businessTypeCodes;
        /// <summary>
        /// 业务类型下拉选项集合
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get { return businessTypeCodes; }
            set
            {
                businessTypeCodes = value;
                this.RaisePropertyChanged("BusinessTypeCodes");
            }
        }

        BusinessTypeCode businessTypeCodesSelected;
        /// <summary>
        /// 选择业务类型变化
        /// </summary>
        public BusinessTypeCode BusinessTypeCodesSelected
        {
            get
            {
                return businessTypeCodesSelected;
            }
            set
            {
                businessTypeCodesSelected = value;
                this.RaisePropertyChanged("BusinessTypeCodesSelected");
            }
        }

        ObservableCollection<BusinessTypeCode> bottomCollectionHwlxcode;
        /// <summary>
        /// 货物类型下拉选项集合
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BottomCollectionHwlxcode
        {
            get { return bottomCollectionHwlxcode; }
            set
            {
                bottomCollectionHwlxcode = value;
                this.RaisePropertyChanged("BottomCollectionHwlxcode");
            }
        }

        /// <summary>
        /// Stores the chosen goods type's display name, not its code, in DataEntity.hwlx; null
        /// clears it.
        /// </summary>
        BusinessTypeCode bottomCollectionSelectedItemHwlxcode;

        /// <summary>
        /// 货物类型选择的变化
        /// </summary>
        public BusinessTypeCode BottomCollectionSelectedItemHwlxcode
        {
            get { return bottomCollectionSelectedItemHwlxcode; }
            set
            {
                bottomCollectionSelectedItemHwlxcode = value;

                if (bottomCollectionSelectedItemHwlxcode != null)
                {
                    DataEntity.hwlx = bottomCollectionSelectedItemHwlxcode.ywlxname;
                }
                else
                {
                    DataEntity.hwlx = string.Empty;
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemHwlxcode");
            }
        }

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public AddUpdateDBTSViewModel()
        {
            dataBiz = new DataBizLogic();
            businessType = "";
            bottomCollectionHwlxcode = new ObservableCollection<BusinessTypeCode>();
            cb_fv = new CheckBizLogic();
            detailCollectionBiz = new DetailCollectionBizLogic();
            // Base settings are applied first, and then the table, entity and key names and the
            // continue-field list are set for the base class to use.
            InitBaseSettings(this);

            TableName = DeclareTableName;
            EntityName = DbtsEntityName;
            KeyFiled = DbtsKeyField;
            // These field names are passed to ResetDataEntiyValue when a new record is seeded from
            // the previous one.
            continueFields = new string[]
            {
                SbYmField,
                SbNoField,
                SbPcField,
                ContinueField4,
                BgdNoField,
                LjDateField,
                CmcodeField,
                SbCmcodeField,
                ContinueField9,
                ContinueField10,
                ContinueField11,
                ContinueField12,
                ContinueField13
            };
            tableColumns = dataBiz.GetTableColNames(TableName);

            DetailCollectionBizLogic detailBiz = new DetailCollectionBizLogic();
            // Maps control names to field metadata; OnLostFocus looks up each TextBox by its Name
            // in this map.
            _filedsInfo = detailBiz.LoadEntitiesDictionary(EntityName, EntityDictionaryKey);

            // The goods-type list always holds exactly these two fixed entries, each built from a
            // code and name constant pair.
            BusinessTypeCode firstGoodsType = new BusinessTypeCode();
            firstGoodsType.ywlxcode = GoodsTypeCode1;
            firstGoodsType.ywlxname = GoodsTypeName1;
            BottomCollectionHwlxcode.Add(firstGoodsType);

            BusinessTypeCode secondGoodsType = new BusinessTypeCode();
            secondGoodsType.ywlxcode = GoodsTypeCode2;
            secondGoodsType.ywlxname = GoodsTypeName2;
            BottomCollectionHwlxcode.Add(secondGoodsType);

            // The checkbox options are built from the global business-type list, whose Selected
            // flags Initial clears.
            BusinessTypeCodes = new ObservableCollection<BusinessTypeCode>(GlobalSystemParam.CollectionYwlxWzf);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            // Stays true until the end of this method so that the BusinessType assignment below
            // re-ticks the checkboxes from the loaded codes.
            _isInital = true;
            ErrorEntity = new WMDBTSIsErrorEntity();
            // Clears the flags left from the last time the form was opened, before the stored
            // codes are ticked again.
            GlobalSystemParam.CollectionYwlxWzf.ForEach(c => c.Selected = false);

            if (isDeclare)
            {
                TableName = DeclareTableName;
            }
            else
            {
                TableName = InputTableName;
            }

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode looks up the key in the chosen table first. If nothing is found,
                // TableName is left pointing at FallbackTableName, so Submit later updates that
                // table. When both lookups are empty, DataEntity keeps whatever it held before.
                IList<dbts_info> list = dataBiz.QueryEntityByColum<dbts_info>(TableName, KeyFiled, KeyValue);
                if (list.Count == 0)
                {
                    TableName = FallbackTableName;
                    list = dataBiz.QueryEntityByColum<dbts_info>(TableName, KeyFiled, KeyValue);
                }
                if (list.Count > 0)
                {
                    DataEntity = list[0];
                }
                RefreshField(SbYmField);
            }
            else
            {
                // Add mode with no current entity tries to use the last saved record as a
                // template, looking in the current table and then in the fallback table.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    IList<dbts_info> lastList = dataBiz.QueryEntityByColum<dbts_info>(TableName, KeyFiled, LastKeyValue);
                    if (lastList.Count > 0)
                    {
                        DataEntity = dataBiz.QueryEntityByColum<dbts_info>(TableName, KeyFiled, LastKeyValue)[0];
                    }
                    else
                    {
                        lastList = dataBiz.QueryEntityByColum<dbts_info>(FallbackTableName, KeyFiled, LastKeyValue);
                        if (lastList.Count > 0)
                        {
                            DataEntity = lastList[0];
                        }
                    }
                }

                // With no template, a blank record starts at the current month formatted with
                // SbYmFormat; a template is reset through continueFields.
                if (DataEntity == null)
                {
                    //定义空实体，用于给表单赋值
                    DataEntity = new dbts_info();
                    DataEntity.sb_ym = DateTime.Now.ToString(SbYmFormat);
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every add-mode record gets a fresh GUID key, even when it was seeded from an
                // earlier record, so Submit inserts a new row rather than overwriting the
                // template.
                DataEntity.dbts_ID = Guid.NewGuid().ToString(IdFormat);
                RefreshField(SbYmField);
            }

            // Assigning through the setter, with _isInital still true, re-ticks the checkboxes;
            // null codes become an empty string, which clears every checkbox.
            BusinessType = DataEntity.ywlxcode == null ? string.Empty : DataEntity.ywlxcode;
            ((AddUpdBaseBizLogic)cb_fv).SetProperty(DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            _isInital = false;
        }

        /// <summary>
        /// 检查所有值，用于提交数据时检查所有值是否符合规范
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new error entity is created for each submit check, so errors from earlier checks
            // do not carry over.
            ErrorEntity = new WMDBTSIsErrorEntity();
            ((AddUpdBaseBizLogic)cb_fv).errorEntity = ErrorEntity;
            //判断是新增还是修改重复性
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            cb_fv.CheckSbym(SbYmField);
            cb_fv.CheckWmShFlagDBTS();
            cb_fv.bgd_no_fv(BgdNoField);
            cb_fv.sb_pc_fv();
            cb_fv.sb_no_fv(8, false, true);
            cb_fv.dbts_lj_date_fv(LjDateField);
            // The reference date is worked out once here and shared by the commodity and quantity
            // checks below.
            DateTime ljDate = CommonFunctions.ToDateTime(cb_fv.GetDefultLjdate(DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString(LjDateFormat) : string.Empty, DataEntity.sb_ym));
            CommodityCode cmcodeItem = null;
            // cmcodeItem is filled through ref by these checks and then read by CheckYwlx, so
            // CheckYwlx has to run after them.
            cb_fv.CheckUnionCmcodeForDBTS(ljDate, DataEntity.cmcode, CmcodeField, false, true, ref cmcodeItem);
            cb_fv.CheckUnionCmcodeForDBTS(ljDate, DataEntity.cmcode, UnionCmcodeField, false, true, ref cmcodeItem);
            cb_fv.dbts_sl_fv(ljDate, false, true);
            cb_fv.dbts_tsl_fv();
            cb_fv.dbts_se_ts_amt_ck();
            cb_fv.CheckYwlx(cmcodeItem);
            cb_fv.ywlxcode_hzcz_fv();
            cb_fv.dbts_qyg_ywlxcode();
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                //新增或修改该实体类
                if (!isDeclare)
                {
                    // Records saved outside the declare table get NewSbFlag before the dictionary
                    // is built, so the flag is included in the write.
                    this.DataEntity.sb_flag = NewSbFlag;
                }
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, tableColumns);
                // With a KeyValue the row is updated under the original key. Otherwise the GUID
                // assigned in Initial becomes the key of the new row.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    dataBiz.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    dic.Add(KeyFiled, DataEntity.dbts_ID);
                    dataBiz.InsertData(dic, TableName);
                }
                // The list is refreshed only after a successful write. A failure is logged and
                // shown to the user.
                DBTSViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, SubmitErrorMessage);
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Bound to control lost-focus events; the parameter carries the sending control and the
        /// event args.
        /// </summary>
        public ICommand LostFocusCommond => new RelayCommand<ExCommandParameter>(OnLostFocus);

        void OnLostFocus(ExCommandParameter e)
        {
            try
            {
                if (e.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)e.Sender;

                    // Formatting is skipped for TextChanged events, so the value is reformatted
                    // only on focus-style events. The metadata lookup by textBox.Name throws if
                    // the name is missing, and the catch below logs that.
                    if (e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }

                    // The batch-number field gets its check before the general CheckValue call.
                    if (textBox.Name.Equals(SbPcField))
                    {
                        cb_fv.sb_pc_fv();
                    }

                    // A failed check stops here, so dependent fields are refreshed only from valid
                    // input.
                    if (!CheckValue(textBox.Name, textBox.Text, false, null, false))
                        return;

                    RefreshField(textBox.Name);
                }
                else if (e.Sender is DefinedComboBox)
                {
                    DefinedComboBox comboBox = (DefinedComboBox)e.Sender;

                    if (!CheckValue(comboBox.Name, comboBox.Text, false, null, false))
                        return;

                    RefreshField(comboBox.Name);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, LostFocusErrorMessage);
            }
        }

        /// <summary>
        /// Runs the dependent work for the field that changed: it refreshes lists, re-runs checks
        /// or fills defaults. Unknown names do nothing.
        /// </summary>
        void RefreshField(string itemName)
        {
            switch (itemName)
            {
                case SbYmField:
                    DateTime sbDate;
                    // If sb_ym does not parse with SbYmFormat, today's date is used instead, so
                    // the lists below are always filtered.
                    if (!DateTime.TryParseExact(DataEntity.sb_ym, SbYmFormat, null, DateTimeStyles.None, out sbDate))
                    {
                        sbDate = DateTime.Now.Date;
                    }
                    // Keeps only commodity codes whose validity range includes that date at both
                    // ends. For example, an item valid for the first half of a year is kept for a
                    // March date and dropped for an August one.
                    DataSourceCmcode = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(ee => ee.st_date <= sbDate && ee.end_date >= sbDate));
                    // The secondary commodity list starts with the same filtered items.
                    DataSourceSbCmcode = new ObservableCollection<CommodityCode>(DataSourceCmcode);
                    break;
                case SbNoField:
                    // Unlike the submit check, this call passes the flags true, false.
                    cb_fv.sb_no_fv(8, true, false);
                    break;
                case SbPcField:
                    cb_fv.sb_pc_fv();
                    break;
                case AmtField:
                    cb_fv.amt_ts_amt_se(AmtField);
                    break;
                case CmcodeField:
                    DateTime ljDate = CommonFunctions.ToDateTime(cb_fv.GetDefultLjdate(DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString(LjDateFormat) : string.Empty, DataEntity.sb_ym));
                    CommodityCode item = null;
                    cb_fv.CheckUnionCmcodeForDBTS(ljDate, DataEntity.cmcode, CmcodeField, true, false, ref item);
                    break;
                case SbCmcodeField:
                    // An empty secondary code defaults to the main commodity code and name.
                    if (string.IsNullOrEmpty(DataEntity.sbcmcode))
                    {
                        DataEntity.sbcmcode = DataEntity.cmcode;
                        DataEntity.sbcmname = DataEntity.cmname;
                    }
                    break;
                // The three amount fields share one helper, which is told which field changed.
                case TsAmtField:
                    cb_fv.amt_ts_amt_se(TsAmtField);
                    break;
                case SeAmtField:
                    cb_fv.amt_ts_amt_se(SeAmtField);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Bound to the checkbox click; at that point BusinessTypeCodesSelected.Selected already
        /// holds the new checked state.
        /// </summary>
        public ICommand YwlxCheckedClickCommand => new RelayCommand(OnYwlxCheckedClick);

        void OnYwlxCheckedClick()
        {
            if (BusinessTypeCodesSelected == null)
                return;

            string code = BusinessTypeCodesSelected.ywlxcode;
            string name = BusinessTypeCodesSelected.ywlxname;

            if (BusinessTypeCodesSelected.Selected)
            {
                // A code already in the string is not added again. The check is a substring test
                // on the joined string.
                if (businessType.Contains(code))
                    return;

                // A comma means there are at least two codes. For example, "A,B,C" splits into
                // three parts, so a fourth tick is undone and rejected, which caps the list at
                // three.
                if (businessType.IndexOf(',') > 0)
                {
                    string[] arry = businessType.Split(',');

                    if (arry.Length > 2)
                    {
                        BusinessTypeCodesSelected.Selected = false;
                        return;
                    }
                }

                // The code goes through the setter so that ywlxcode is updated too; the display
                // names are appended in parallel in the same order.
                this.BusinessType = string.IsNullOrWhiteSpace(businessType) ? code : businessType + Separator + code;
                DataEntity.ywlx = string.IsNullOrWhiteSpace(DataEntity.ywlx) ? name : DataEntity.ywlx + Separator + name;
            }
            else
            {
                if (!businessType.Contains(code))
                    return;

                // Removal covers three cases: the only entry, an entry followed by a comma, or the
                // last entry. For example, unticking B in "A,B" leaves "A,", and the trailing
                // comma is trimmed below to give "A".
                if (businessType.Equals(code))
                {
                    businessType = "";
                    DataEntity.ywlx = "";
                }
                else if (businessType.Contains(code + Separator))
                {
                    businessType = businessType.Replace(code + Separator, "");
                    DataEntity.ywlx = DataEntity.ywlx.Replace(name + Separator, "");
                }
                else
                {
                    businessType = businessType.Replace(code, "");
                    DataEntity.ywlx = DataEntity.ywlx.Replace(name, "");
                }

                if (businessType.Length > 0 && businessType.Substring(businessType.Length - 1, 1).Equals(Separator))
                {
                    businessType = businessType.Remove(businessType.Length - 1);
                }

                if (DataEntity.ywlx.Length > 0 && DataEntity.ywlx.Substring(DataEntity.ywlx.Length - 1, 1).Equals(Separator))
                {
                    DataEntity.ywlx = DataEntity.ywlx.Remove(DataEntity.ywlx.Length - 1);
                }

                // Writing back through the setter syncs ywlxcode, and an empty result also clears
                // every checkbox.
                this.BusinessType = businessType;
            }
        }
    }
}
