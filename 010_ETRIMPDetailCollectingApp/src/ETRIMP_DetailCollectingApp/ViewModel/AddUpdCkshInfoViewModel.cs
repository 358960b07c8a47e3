/*
 * Drives an add-or-edit form for one cksh_info row stored in table wm_ck_ybjob_Cksh_Ky. The
 * constructor loads the currency and settlement-method lookup tables once. Initial then loads,
 * copies or creates DataEntity. LostFocus handles text box and combo box events: it normalizes
 * input, validates the field and calls FieldValueChanged, which fills in names, exchange rates and
 * RMB amounts. CheckAllValue fills two message lists: entries in DataGridOneItemsSource also set a
 * flag on ErroEntity, and entries in DataGridTwoItemsSource do not. Submit then updates or inserts
 * the row and refreshes the list view model picked by IsDBTS.
 */
using ElraDor.Interactivity;
using DradaZo;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    using global::TorvoNix;
    using global::ElraDor.ResourceDic.Combobox;
    using global::ElraDor.WPFWindow;
    using global::ETRIMP_Common;
    using global::DetailEntities;
    using global::DetailEntities.WM;
    using global::ElraDor.Helper;
    using global::ETRIMP_DetailCollectingApp.Model;
    using global::System;
    using global::System.Linq;
    using Entities;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Data;
    using global::System.Windows.Controls;
    using global::System.Windows.Input;

    public partial class AddUpdCkshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Selects the alternate mode. Customs-number checks use Sel_ds_shhx_data_bgdDbts, Submit
        /// forces flag to "0" when isDeclare is false, and the refresh goes to DBTSViewModel
        /// instead of DetailCollectingViewModel; set it before any checks or saves run.
        /// </summary>
        public bool IsDBTS = false;

        #region 变量
        /// <summary>
        /// Performs every table read and write in this class: lookups, duplicate checks, rate
        /// storage, insert and update.
        /// </summary>
        DataBizLogic dbLogic = new DataBizLogic();
        /// <summary>
        /// Used only for the CheckWmShFlag call in CheckAllValue.
        /// </summary>
        private DetailCollectionBizLogic logic = new DetailCollectionBizLogic();
        private cksh_info _DataEntity;      // 出口退税申请

        private WMCkshInfoIsErrorEntity _erroEntity;            //错误信息实体类
        /// <summary>
        /// Column names of TableName, read once in the constructor and passed to GetDataDic when
        /// Submit builds the save dictionary.
        /// </summary>
        List<string> archivesNames;
        /// <summary>
        /// The sys_bicode rows, read once in the constructor. They back both currency lists and the
        /// name and rate lookups in BicodeChanged and ShBicodeChanged.
        /// </summary>
        private DataTable dtbiz;
        /// <summary>
        /// The sys_jhfs rows, read once in the constructor. They back the settlement list and
        /// JhfscodeChanged.
        /// </summary>
        private DataTable dtjhfs;
        private bool _isInited = false;
        #endregion

        /// <summary>
        /// 是否正在执行初始化
        /// </summary>
        public bool _isInital
        {
            // True only while Initial is running; Initial sets it at the start and clears it at
            // the end.
            get { return _isInited; }
            set { _isInited = value; }
        }

        /// <summary>
        /// 判断是否来自报关单
        /// </summary>
        public bool isDeclare { get; set; }

        #region 属性
        /// <summary>
        /// 出口退税申请
        /// </summary>
        public cksh_info DataEntity
        {
            get { return _DataEntity; }
            // The selected-item and date setters below write into this entity, so it must be
            // assigned before the bound controls push values into them.
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        //错误信息控制类
        public WMCkshInfoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {
                return _BottomCollectionBicode;
            }
            set
            {
                _BottomCollectionBicode = value;
                RaisePropertyChanged(nameof(BottomCollectionBicode));
            }
        }
        private ObservableCollection<CurrencyType> _BottomCollectionBicode;

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get
            {
                return _BottomCollectionSelectedItemBicode;
            }
            set
            {
                _BottomCollectionSelectedItemBicode = value;

                // Clearing the selection empties biname and zeroes yb_hl. Picking a currency here
                // does not fill them; BicodeChanged does that when the bicode text box is
                // confirmed.
                if (_BottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = "";
                    DataEntity.yb_hl = 0;
                }
                RaisePropertyChanged(nameof(BottomCollectionSelectedItemBicode));
            }
        }
        private CurrencyType _BottomCollectionSelectedItemBicode;

        public ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get
            {
                return _BottomCollectionShBicode;
            }
            set
            {
                _BottomCollectionShBicode = value;
                RaisePropertyChanged(nameof(BottomCollectionShBicode));
            }
        }
        private ObservableCollection<CurrencyType> _BottomCollectionShBicode;

        public CurrencyType BottomCollectionSelectedItemShBicode
        {
             get
            {
                return _BottomCollectionSelectedItemShBicode;
            }
            set
            {
                _BottomCollectionSelectedItemShBicode = value;
                // Same rule as the export currency: clearing the selection empties sh_biname and
                // sh_yb_hl, and ShBicodeChanged fills them from the sh_bicode text box.
                if (_BottomCollectionSelectedItemShBicode == null)
                {
                    DataEntity.sh_biname = "";
                    DataEntity.sh_yb_hl = 0;
                }
                RaisePropertyChanged(nameof(BottomCollectionSelectedItemShBicode));
            }
        }
        private CurrencyType _BottomCollectionSelectedItemShBicode;

        public ObservableCollection<ExchangeSettlement> BottomCollectionJhfscode
        {
            get
            {
                return _BottomCollectionJhfscode;
            }
            set
            {
                _BottomCollectionJhfscode = value;
                RaisePropertyChanged(nameof(BottomCollectionJhfscode));
            }
        }
        private ObservableCollection<ExchangeSettlement> _BottomCollectionJhfscode;

        public ExchangeSettlement BottomCollectionSelectedItemJhfscode
        {
            get
            {
                return _BottomCollectionSelectedItemJhfscode;
            }
            set
            {
                _BottomCollectionSelectedItemJhfscode = value;

                // Unlike the currency setters, this one copies the name straight from a non-null
                // selection.
                if (_BottomCollectionSelectedItemJhfscode != null)
                    DataEntity.jhfsname = _BottomCollectionSelectedItemJhfscode.jhfsname;
                else
                    DataEntity.jhfsname = "";
                RaisePropertyChanged(nameof(BottomCollectionSelectedItemJhfscode));
            }
        }
        private ExchangeSettlement _BottomCollectionSelectedItemJhfscode;

        public System.DateTime? TextJxsDate
        {
            get
            {
                return _TextJxsDate;
            }
            set
            {
                _TextJxsDate = value;
                // The entity never receives null for jxs_date: a cleared date is stored as
                // 1900-01-01. BicodeChanged would then look up rates for year-month "190001".
                if (value == null)
                    DataEntity.jxs_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.jxs_date = (DateTime)value;
                RaisePropertyChanged(nameof(TextJxsDate));
            }
        }
        private System.DateTime? _TextJxsDate;
      

        public System.DateTime? TextShDate
        {
            get
            {
                return _TextShDate;
            }
            set
            {
                _TextShDate = value;
                // A cleared sh_date is stored as 1900-01-01, so ShBicodeChanged's sh_date.Value
                // read finds a value once this setter has run.
                if (value == null)
                    DataEntity.sh_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.sh_date = (DateTime)value;
                RaisePropertyChanged(nameof(TextShDate));
            }
        }
        private System.DateTime? _TextShDate;

        DetailCollectionBizLogic logicDt = new DetailCollectionBizLogic();

        public ICommand LostFocusCommond
        {
            // A new RelayCommand is built on each read. The view binds it to focus, key and text
            // events, and every event lands in LostFocus.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdCkshInfoViewModel()
            : base()
        {
            TableName = "wm_ck_ybjob_Cksh_Ky";
            EntityName = "cksh_info";
            KeyFiled = "cksh_ID";
            // Fields passed to ResetDataEntiyValue when a new record starts from the previous one.
            // cksh_ID is listed here, but Initial overwrites it with a new Guid right after.
            continueFields = new string[] { "jxs_date", "sb_pc", "sb_no", "inv_no", "bgd_no", "bicode", "biname", "yb_amt", "yb_hl", "rmb_amt", "jhfscode", "jhfsname", "sh_date", "sb_ym", "sh_bicode", "sh_biname", "sh_yb_amt", "sh_yb_hl", "sh_rmb_amt", "sb_flag", "flag", "cksh_ID" };
            archivesNames = dbLogic.GetTableColNames(TableName);

            DetailCollectionBizLogic entityLogic = new DetailCollectionBizLogic();
            // Field metadata keyed by field name. LostFocus indexes it by TextBox.Name on text
            // changes, so each such box must be named after an entry; otherwise the lookup throws
            // and LostFocus only logs it.
            _filedsInfo = entityLogic.LoadEntitiesDictionary(EntityName, "cksh_info");

            dtbiz = dbLogic.SelectFromTableName("sys_bicode", "", "");
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(dbLogic.DataTableToList<CurrencyType>(dtbiz));
            // A second collection over the same CurrencyType items, so the two combo boxes can be
            // bound and bound-to separately.
            BottomCollectionShBicode = new ObservableCollection<CurrencyType>(BottomCollectionBicode);

            dtjhfs = dbLogic.SelectFromTableName("sys_jhfs", "", "");
            BottomCollectionJhfscode = new ObservableCollection<ExchangeSettlement>(dbLogic.DataTableToList<ExchangeSettlement>(dtjhfs));
        }

        /// <summary>
        /// 初始化编辑实体
        /// </summary>
        public override void Initial()
        {
            // Chooses one of three paths. With KeyValue it edits that row. Without it, it reuses
            // the current DataEntity, or else the row under LastKeyValue, as a template, or it
            // starts empty. Every non-edit path gets a fresh cksh_ID.
            _isInital = true;
            IsAllEnabled = true;
            ErroEntity = new WMCkshInfoIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Indexing [0] throws when no row matches KeyValue. The date properties are
                // assigned afterwards because their setters write into the newly loaded entity.
                DataEntity = dbLogic.QueryEntityByColum<cksh_info>(TableName, KeyFiled, KeyValue)[0];
                TextJxsDate = DataEntity.jxs_date;
                TextShDate = DataEntity.sh_date;
            }
            else
            {
                // An entity kept from a previous entry takes priority, so the stored LastKeyValue
                // row is read only when none is held.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dbLogic.QueryEntityByColum<cksh_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity == null)
                {
                    DataEntity = new cksh_info();
                    // Seeds the declaration year-month as a six-digit yyyyMM string, the form that
                    // ShbcSbsj later checks.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    TextJxsDate = null;
                    TextShDate = null;
                }
                else
                {
                    // A continued entry keeps the fields processed by ResetDataEntiyValue. The
                    // export date is blanked (stored as 1900-01-01) and sh_date is carried over.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextJxsDate = null;
                    TextShDate = DataEntity.sh_date;
                }

                // Submit inserts under this id, so every non-edit record gets a unique key even
                // when copied from a template.
                DataEntity.cksh_ID = Guid.NewGuid().ToString();
            }

            _isInital = false;
        }

        /// <summary>
        /// 获取申报年月
        /// </summary>
        private void ShbcSbsj()
        {
            // Only six-character values are checked here; a null sb_ym would throw. Only the year
            // is compared, so next year passes and the year after fails. Years below 2000, such as
            // "199912", are rejected, and unparsable values such as "202413" (month 13) give the
            // format error.
            if (DataEntity.sb_ym.Length == 6)
            {
                DateTime result;
                if (DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out result))
                {
                    if (result.Year > DateTime.Now.Year + 1)
                    {
                        base.DataGridOneItemsSource.Add(string.Format("申报年月不能大于当前年月：{0}\r\n", DateTime.Now.ToString("yyyy-MM")));
                        ErroEntity.sb_ym = true;
                    }

                    if (result.Year < 2000)
                    {
                        base.DataGridOneItemsSource.Add("申报年月格式不正确，正确格式为年年年年月月!\r\n");
                        ErroEntity.sb_ym = true;
                    }
                }
                else
                {
                    base.DataGridOneItemsSource.Add("申报年月格式不正确，正确格式为年年年年月月!\r\n");
                    ErroEntity.sb_ym = true;
                }
            }
        }


        //报关单号验证
        private void DepartmentVerifyWords(bool fillInvNo, bool isCheckAll)
        {
            // Runs in two modes. FieldValueChanged calls it with (true, false) to refill inv_no
            // from the customs lookup. CheckAllValue calls it with (false, true) to validate the
            // number without touching inv_no.
            if (isCheckAll)
            {
                // Numbers shorter than 21 characters fail. Otherwise characters 20 and 21 (index
                // 19) must not be "BG", and character 19 (index 18) must be "0". A null bgd_no
                // would throw here.
                if (DataEntity.bgd_no.Length < 21)
                {
                    base.DataGridOneItemsSource.Add("报关单号长度不能小于21位!");
                    ErroEntity.bgd_no = true;
                }
                else
                {
                    if (DataEntity.bgd_no.Substring(19, 2).Equals("BG"))
                    {
                        base.DataGridOneItemsSource.Add("报关单号格式不正确!");
                        ErroEntity.bgd_no = true;
                    }
                    if (!DataEntity.bgd_no.Substring(18, 1).Equals("0"))
                    {
                        base.DataGridOneItemsSource.Add("报关单号校验位不正确!");
                        ErroEntity.bgd_no = true;
                    }
                }

                // Another row with the same bgd_no in the same sb_ym is only a warning; no error
                // flag is set.
                if (dbLogic.Chk_bgd_no_rep(TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    base.DataGridTwoItemsSource.Add("报关点编码已经存在,不能插入");
                }
            }

            // The standard lookup runs in both modes. The DBTS lookup runs only in check mode, so
            // in DBTS mode inv_no is never filled automatically.
            if (IsDBTS == false)
            {
                using (DataSet ds = dbLogic.Sel_ds_shhx_data_bgd(DataEntity.bgd_no, isDeclare))
                {
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first returned row is used. A blank inv_no in it leaves the
                        // entity's current value alone.
                        string invNo = ds.Tables[0].Rows[0]["inv_no"].ToString();
                        if (fillInvNo && !string.IsNullOrWhiteSpace(invNo))
                        {
                            DataEntity.inv_no = invNo;
                        }
                        // A match whose year-month has not passed is_cksh gives a warning only.
                        if (isCheckAll && !logicDt.is_cksh(DataEntity.sb_ym))
                        {
                            base.DataGridTwoItemsSource.Add("此申报年月尚未审核");
                        }
                    }
                    else
                    {
                        // With no match, fill mode clears inv_no so a stale invoice number does
                        // not stay on a changed customs number.
                        if (fillInvNo)
                        {
                            DataEntity.inv_no = string.Empty;
                        }
                        if (isCheckAll)
                        {
                            base.DataGridOneItemsSource.Add("报关单中没有此报关单号");
                            ErroEntity.bgd_no = true;
                        }
                    }
                }
            }
            else if (isCheckAll)
            {
                using (DataSet dt = dbLogic.Sel_ds_shhx_data_bgdDbts(DataEntity.bgd_no, isDeclare))
                {
                    if (dt == null || dt.Tables.Count == 0 || dt.Tables[0].Rows.Count == 0)
                    {
                        base.DataGridOneItemsSource.Add("没有此报关点编码");
                        ErroEntity.bgd_no = true;
                    }
                }
            }
        }

        //根据币制代码带出币制名称和汇率
        private void BicodeChanged()
        {
            // Exact object equality against the cached sys_bicode rows; an unknown code blanks the
            // name and rate.
            var rows = dtbiz.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.bicode));
            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            string newBiname = rows.First()["biname"].ToString();
            // A different currency drops the old rate so that a new one is looked up.
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // The rate is fetched only when it is zero, so a rate the user typed for the same
            // currency survives. The rate comes from sys_bicode_hl for jxs_date's year-month and
            // falls back to the currency's bot_hl.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("jxs_date", DataEntity.jxs_date.ToString("yyyyMM"));
                dic.Add("bicode", DataEntity.bicode);
                DataTable dt = dbLogic.SelectFromTableName("sys_bicode_hl", dic);
                if (dt.Rows.Count > 0)
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
                else
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["bot_hl"].ToString());
            }
        }

        //根据申报币制代码带出币制名称和汇率
        private void ShBicodeChanged()
        {
            // Same rule as BicodeChanged, applied to the declared-currency fields.
            var rows = dtbiz.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.sh_bicode));
            if (rows.Count() == 0)
            {
                DataEntity.sh_biname = string.Empty;
                DataEntity.sh_yb_hl = 0;
                return;
            }

            string newShBiname = rows.First()["biname"].ToString();
            if (!newShBiname.Equals(DataEntity.sh_biname))
                DataEntity.sh_yb_hl = 0;
            DataEntity.sh_biname = newShBiname;
            // This follows the same rule as the export currency. The rate is keyed by the
            // year-month of sh_date.
            if (DataEntity.sh_yb_hl == 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("jxs_date", DataEntity.sh_date.Value.ToString("yyyyMM"));
                dic.Add("bicode", DataEntity.sh_bicode);
                DataTable dt = dbLogic.SelectFromTableName("sys_bicode_hl", dic);
                if (dt.Rows.Count > 0)
                    DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
                else
                    DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(rows.First()["bot_hl"].ToString());
            }
        }

        //根据结汇方式代码带出名称
        private void JhfscodeChanged()
        {
            // Looks up the settlement name for the typed code; an unknown code gives an empty
            // name.
            var rows = dtjhfs.AsEnumerable().Where(row => row["jhfscode"].Equals(DataEntity.jhfscode));
            if (rows.Count() != 0)
                DataEntity.jhfsname = rows.First()["jhfsname"].ToString();
            else
                DataEntity.jhfsname = string.Empty;
        }

        //检查外币汇率是否在范围内
        private void CkBillHlRelation()
        {
            // Only runs with a currency selected in the combo box. The range comes from that
            // selected item, not from the typed bicode. A bound of zero means no limit on that
            // side.
            if (BottomCollectionSelectedItemBicode == null)
                return;

            decimal bottom = BottomCollectionSelectedItemBicode.bot_hl;
            decimal top = BottomCollectionSelectedItemBicode.top_hl;
            // Example: bot_hl 600 and top_hl 700. A rate of 650 passes and is written back through
            // Set_bicode_new_hl; a rate of 710 only adds a warning. The write happens during
            // CheckAllValue, even if other checks fail.
            if ((bottom != 0 && bottom > DataEntity.yb_hl) || (top != 0 && DataEntity.yb_hl > top))
            {
                base.DataGridTwoItemsSource.Add("出口币制汇率超出范围，应在 " + CommonFunctions.RoundDecimal(bottom, 5).ToString() +
                    " 至 " + CommonFunctions.RoundDecimal(top, 5).ToString() + " 之间！\r\n");
            }
            else
            {
                dbLogic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
            }
        }

        //检查申报币制汇率是否在范围内
        private void ShBillHlRelation()
        {
            // Same range rule and write-back as CkBillHlRelation, using the declared currency
            // selection and sh_yb_hl.
            if (BottomCollectionSelectedItemShBicode == null)
                return;

            decimal bottom = BottomCollectionSelectedItemShBicode.bot_hl;
            decimal top = BottomCollectionSelectedItemShBicode.top_hl;
            if ((bottom != 0 && bottom > DataEntity.sh_yb_hl) || (top != 0 && DataEntity.sh_yb_hl > top))
            {
                base.DataGridTwoItemsSource.Add("申报币制汇率超出范围，应在 " + CommonFunctions.RoundDecimal(bottom, 5).ToString() +
                    " 至 " + CommonFunctions.RoundDecimal(top, 5).ToString() + " 之间！\r\n");
            }
            else
            {
                dbLogic.Set_bicode_new_hl(DataEntity.sh_bicode, DataEntity.sh_yb_hl.ToString(), "bicode");
            }
        }


        private void RmbCkBillCal()
        {
            // Rates are per 100 units. For example, 1,000 × 650.123 / 100 = 6,501.23, rounded to 2
            // places.
            DataEntity.rmb_amt = CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2);
        }

        private void RmbShBillCal()
        {
            // Same per-100 formula for the declared amounts, rounded to 2 places.
            DataEntity.sh_rmb_amt = CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2);
        }

        //检查人民币金额与外币金额*汇率是否一致
        private void CheckRmbAmt(string fieldName)
        {
            // Any name other than "rmb_amt" checks the declared pair. The formula matches
            // RmbCkBillCal, so a computed amount never warns; a hand-edited amount such as
            // 6,501.20 instead of 6,501.23 does.
            if (fieldName.Equals("rmb_amt"))
            {
                if (DataEntity.rmb_amt != CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2))
                    base.DataGridTwoItemsSource.Add("人民币金额与外币金额*汇率/100不一致！\r\n");
            }
            else
            {
                if (DataEntity.sh_rmb_amt != CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2))
                    base.DataGridTwoItemsSource.Add("申报人民币金额与申报外币金额*汇率/100不一致！\r\n");
            }
        }

        //字段值变化后的联动处理
        private void FieldValueChanged(string fieldName, string value)
        {
            // Dispatches on the field name. When a currency changes, its rate is looked up first
            // and the RMB amount is recomputed after, so the amount uses the new rate. Unlisted
            // fields do nothing.
            if (fieldName.Equals("yb_amt") || fieldName.Equals("yb_hl"))
            {
                RmbCkBillCal();
            }
            else if (fieldName.Equals("sh_yb_amt") || fieldName.Equals("sh_yb_hl"))
            {
                RmbShBillCal();
            }
            else if (fieldName.Equals("jhfscode"))
            {
                JhfscodeChanged();
            }
            else if (fieldName.Equals("bicode"))
            {
                BicodeChanged();
                RmbCkBillCal();
            }
            else if (fieldName.Equals("sh_bicode"))
            {
                ShBicodeChanged();
                RmbShBillCal();
            }
            else if (fieldName.Equals("bgd_no"))
            {
                // Fill mode only: refreshes inv_no from the customs lookup without adding
                // messages.
                DepartmentVerifyWords(true, false);
            }
        }

        /// <summary>
        /// 检查所有字段的值
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new flag object clears the flags from the previous run before any check sets them
            // again.
            ErroEntity = new WMCkshInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            logic.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity,IsDBTS);

            // Zero is rejected as well as negative values, so an unfilled amount or rate always
            // gives an error.
            if (DataEntity.yb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("出口外币金额必须大于0!");
                ErroEntity.yb_amt = true;
            }
            if (DataEntity.yb_hl <= 0)
            {
                base.DataGridOneItemsSource.Add("出口币制汇率必须大于0!");
                ErroEntity.yb_hl = true;
            }
            if (DataEntity.sh_yb_hl <= 0)
            {
                base.DataGridOneItemsSource.Add("申报币制汇率必须大于0!");
                ErroEntity.sh_yb_hl = true;
            }
            if (DataEntity.rmb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("人民币金额必须大于0!");
                ErroEntity.rmb_amt = true;
            }
            if (DataEntity.sh_yb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("申报外币金额必须大于0!");
                ErroEntity.sh_yb_amt = true;
            }
            if (DataEntity.sh_rmb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("申报人民币金额必须大于0!");
                ErroEntity.sh_rmb_amt = true;
            }

            ShbcSbsj(); //0000-00
            DepartmentVerifyWords(false, true);//报关单号判断
            ShBillHlRelation();//检查申报币制汇率是否在范围内
            CkBillHlRelation();//检查外币汇率是否在范围内
            CheckRmbAmt("rmb_amt");
            CheckRmbAmt("sh_rmb_amt");
        }


        /// <summary>
        /// 新增明细
        /// </summary>
        protected override void Submit()
        {
            try
            {
                bool isSuccess = false;
                // Records not coming from a customs declaration are saved with sb_flag "0", and in
                // DBTS mode also with flag "0".
                if (isDeclare == false)
                {
                    DataEntity.sb_flag = "0";
                    if (IsDBTS)
                        DataEntity.flag = "0";
                }

                Dictionary<string, object> dic = base.GetDataDic(DataEntity, archivesNames);

                // Edit mode puts KeyValue under the key and updates. Otherwise it inserts under
                // the id created in Initial, and any positive row count counts as success.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    isSuccess = dbLogic.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    dic.Add(KeyFiled, DataEntity.cksh_ID);
                    var result = dbLogic.InsertData(dic, TableName);
                    if (result > 0)
                    {
                        isSuccess = true;
                    }
                }

                // A false update or a zero-row insert leaves the list unchanged and shows no
                // message.
                if (isSuccess)
                {
                    if (IsDBTS)
                    {
                        // The list is refreshed only after a successful save. Exceptions are
                        // logged and shown.
                        DBTSViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                    }
                    else
                    {
                        DetailCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised by the refresh, is logged and shown to the
                // user rather than thrown.
                CommonFunctions.WriteExceptionLog(ex, "保存：cksh_info");
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 清除错误
        /// </summary>
        /// <param name="e"></param>
        private void LostFocus(ExCommandParameter e)
        {
            // One handler serves focus, key and text events from text boxes and DefinedComboBox
            // controls. Other senders are ignored.
            try
            {
                if (e.Sender is TextBox)
                {
                    TextBox Tb = (TextBox)e.Sender;

                    if (e.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyArgs = e.EventArgs as KeyEventArgs;
                        // In the three code boxes, keys other than Return stop here, so their
                        // lookups run only on Enter or on a non-key event.
                        if (keyArgs.Key != Key.Return)
                        {
                            if (Tb.Name.Equals("jhfscode") || Tb.Name.Equals("sh_bicode") || Tb.Name.Equals("bicode"))
                                return;
                        }
                    }

                    // Only text-change events copy the formatted text into the entity, via the
                    // field metadata for that box.
                    if (e.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, Tb, _filedsInfo[Tb.Name]);
                    }

                    if (Tb.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(Tb.Text))
                    {
                        //申报序号补足4位
                        DataEntity.sb_no = Tb.Text.PadLeft(4, '0');
                    }
                    else if (Tb.Name.Equals("sb_pc") && !string.IsNullOrWhiteSpace(Tb.Text))
                    {
                        //申报批次只能包含数字和大写字母
                        string text = Tb.Text;
                        // Any character outside 0-9 and A-Z clears sb_pc and returns, which also
                        // skips validation and the linked updates.
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                            {
                                DataEntity.sb_pc = string.Empty;
                                return;
                            }
                        }

                        // A single letter gets a trailing zero ("A" becomes "A0"). Otherwise sb_pc
                        // is left-padded to 2 characters ("5" becomes "05"). Padding reads
                        // DataEntity.sb_pc, not the box text.
                        if (Tb.Text.Length == 1 && !Char.IsNumber(Tb.Text[0]))
                        {
                            DataEntity.sb_pc = Tb.Text + "0";
                        }
                        else
                        {
                            while (DataEntity.sb_pc.Length < 2)
                                DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                        }

                        // A digit followed by a letter, such as "5A", is cleared; "A5" and "55"
                        // are kept.
                        if (Tb.Text.Length == 2 && Char.IsNumber(Tb.Text[0]) && !Char.IsNumber(Tb.Text[1]))
                        {
                            DataEntity.sb_pc = string.Empty;
                        }
                    }

                    // A value that fails the single-field check stops here, so no names, rates or
                    // amounts are derived from it.
                    if (CheckValue(Tb.Name, (string)Tb.Text, false, null, false) == false)
                        return;
                    FieldValueChanged(Tb.Name, Tb.Text);
                }
                else if (e.Sender is DefinedComboBox)
                {
                    var comboxBox = (DefinedComboBox)e.Sender;
                    // Combo boxes skip formatting and batch normalization but follow the same
                    // validate-then-update order.
                    if (CheckValue(comboxBox.Name, (string)comboxBox.Text, false, null, false) == false)
                        return;
                    FieldValueChanged(comboxBox.Name, comboxBox.Text);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here; the user sees no message.
                CommonFunctions.WriteExceptionLog(ex, "表头类扩展出错");
            }
        }
    }
}
