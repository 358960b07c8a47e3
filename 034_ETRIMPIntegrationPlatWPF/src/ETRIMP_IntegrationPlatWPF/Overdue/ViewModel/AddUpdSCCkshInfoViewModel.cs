/*
 * Backs a form that adds or edits one cksh2_info record. The constructor fixes the table and key
 * names, reads the table's column list and field metadata, and loads two dictionary tables that
 * fill the currency and settlement combo lists. Initial must run before any input handling: it
 * loads the record by KeyValue, or builds a new one with a fresh key. After that, each TextBox or
 * DefinedComboBox event reaches OnLostFocus, which validates the field and lets OnFieldChanged
 * refill names, rates and amounts. CheckAllValue collects messages into the two grids, and Submit
 * inserts or updates the row and refreshes OverdueViewModel's list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using Entities.PlatFormEntities.SC;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class AddUpdSCCkshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names of TableName, read once in the constructor; Submit passes them to
        /// GetDataDic to decide which entity values go into the row.
        /// </summary>
        List<String> _columnNames;
        OverDueLogic _overDueLogic = new OverDueLogic();
        /// <summary>
        /// Used here only for the is_cksh month checks in LoadDeclareData.
        /// </summary>
        DetailCollectionBizLogic _detailLogic = new DetailCollectionBizLogic();

        bool _isInitalValue;

        /// <summary>
        /// Set to true at the start of Initial and back to false at its end.
        /// </summary>
        public bool _isInital
        {
            get {
                return _isInitalValue; }
            set
            {
                _isInitalValue = value;
            }
        }

        bool _isDeclare;

        public bool isDeclare
        {
            get {
                return _isDeclare; }
            set
            {
                _isDeclare = value;
            }
        }

        /// <summary>
        /// The record being edited. Several setters below write into it, including the null
        /// branches of the selection setters, so Initial must assign it before any of them run.
        /// </summary>
        cksh2_info _dataEntity;
        /// <summary>
        ///  实体
        /// </summary>
        public cksh2_info DataEntity
        {
            get {
                return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }


        /// <summary>
        /// Replaced by a fresh instance in Initial and in CheckAllValue, so flags from an earlier
        /// check never carry into a new one.
        /// </summary>
        WMCkshInfoIsErrorEntity _erroEntity;
        /// <summary>
        /// 验证实体
        /// </summary>
        public WMCkshInfoIsErrorEntity ErroEntity
        {
            get {
                return _erroEntity; }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 币种表
        /// </summary>
        DataTable _currencyTable;
        /// <summary>
        /// 结汇方式表
        /// </summary>
        DataTable _settlementTable;


        ObservableCollection<CurrencyType> _bottomCollectionBicode;
        /// <summary>
        ///  底部交易币制集合
        /// </summary>
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get {
                return _bottomCollectionBicode; }
            set
            {
                _bottomCollectionBicode = value;
                RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        CurrencyType _selectedBicode;
        /// <summary>
        /// 底部交易币制集合选择的项的值
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get {
                return _selectedBicode; }
            set
            {
                // Clearing the selection zeroes the rate and empties the name. A non-null
                // selection writes nothing back; name and rate come from LoadCurrencyRate when the
                // bicode field changes.
                if (value == null) {
                    DataEntity.yb_hl = 0;


                    DataEntity.biname = "";
                }
                _selectedBicode = value;
                RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        ObservableCollection<CurrencyType> _bottomCollectionShBicode;
        /// <summary>
        /// 底部上海币制集合
        /// </summary>
        public ObservableCollection<CurrencyType> BottomCollectionShBicode {
            get {
                return _bottomCollectionShBicode; }
            set
            {
                _bottomCollectionShBicode = value;
                RaisePropertyChanged("BottomCollectionShBicode");
            }
        }

        CurrencyType _selectedShBicode;
        /// <summary>
        /// 底部上海币制集合选择的项的值
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            get {
                return _selectedShBicode; }
            set
            {
                // Same clearing rule as the trade currency, applied to the Shanghai name and rate.
                if (value == null) {
                    DataEntity.sh_biname = "";

                    DataEntity.sh_yb_hl = 0;
                }
                _selectedShBicode = value;
                RaisePropertyChanged("BottomCollectionSelectedItemShBicode");
            }
        }


        ObservableCollection<ExchangeSettlement> _bottomCollectionJhfscode;
        /// <summary>
        ///  底部 交易方式代码集合
        /// </summary>
        public ObservableCollection<ExchangeSettlement> BottomCollectionJhfscode
        {
            get {
                return _bottomCollectionJhfscode; }
            set
            {
                _bottomCollectionJhfscode = value;
                RaisePropertyChanged("BottomCollectionJhfscode");
            }
        }

        ExchangeSettlement _selectedJhfscode;
        /// <summary>
        /// 底部 交易方式代码集合选择的项的值
        /// </summary>
        public ExchangeSettlement BottomCollectionSelectedItemJhfscode
        {
            get {
                return _selectedJhfscode; }
            set
            {
                _selectedJhfscode = value;
                // Unlike the two currency selectors, this one copies the name from the chosen item
                // and empties it when the selection is cleared.
                if (_selectedJhfscode == null){
                    DataEntity.jhfsname = "";
                } else {

                    DataEntity.jhfsname = value.jhfsname;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemJhfscode");
            }
        }


        DateTime? _jxsDate;

        public DateTime? TextJxsDate
        {
            get {
                return _jxsDate;
            }
            set
            {
                _jxsDate = value;
                // The entity field takes a plain DateTime, so an empty picker is stored as the
                // sentinel date built here. LoadDeclareData maps that same sentinel back to null.
                if (_jxsDate == null) {
                    DataEntity.jxs_date = new DateTime(1900, 1, 1);
                } else {
                    DataEntity.jxs_date = _jxsDate.Value;
                }
                RaisePropertyChanged("TextJxsDate");
            }
        }

        DateTime? _shDate;
        /// <summary>
        /// 上海通关日期
        /// </summary>
        public DateTime? TextShDate
        {
            get {
                return _shDate;
            }
            set
            {
                _shDate = value;
                // Same sentinel rule as TextJxsDate, applied to sh_date.
                if (_shDate == null) {

                    DataEntity.sh_date = new DateTime(1900, 1, 1);
                } else {


                    DataEntity.sh_date = _shDate.Value;
                }
                RaisePropertyChanged("TextShDate");
            }
        }

        /// <summary>
        /// The order matters: TableName and EntityName must be set before the metadata lookups that
        /// read them, further down.
        /// </summary>
        public AddUpdSCCkshInfoViewModel() : base()
        {
            TableName = ("cksh2_info");
            EntityName = ("cksh2_info");
            KeyFiled = ("cksh_ID");
            // Handed to ResetDataEntiyValue when a new record starts from the last saved one in
            // Initial.
            continueFields = new string[] { "mservid",
                                            "creator",
                                            "topflag",
                                            "exgtype",
                                            "agentcode",
                                            "agenttype",
                                            "bicode",
                                            "ydbl",
                                            "yb_hl",
                                            "pycode",
                                            "pm",
                                            "pmno",
                                            "wldwbm",
                                            "wldwmc",
                                            "wldwdz",
                                            "sh_yb_hl",
                                            "jxsname",
                                            "jhfscode",
                                            "total_wt",
                                            "total_qty",
                                            "modifiedon" };
            _columnNames = _overDueLogic.GetTableColNames(TableName);

            DetailCollectionBizLogic ProBll = new DetailCollectionBizLogic();
            // Field metadata, looked up by TextBox Name in OnLostFocus whenever a text change is
            // formatted into the entity.
            _filedsInfo = ProBll.LoadEntitiesDictionary(EntityName, "TableFeildsEnity");

            _currencyTable = _overDueLogic.SelectFromTableName("SELECT * FROM dbo.ditbase WHERE btype = '04'",null);
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(_overDueLogic.DataTableToList<CurrencyType>(_currencyTable));

            // A second collection filled from the same items, so both currency combos list the
            // same options but keep separate selections.
            BottomCollectionShBicode = new ObservableCollection<CurrencyType>(BottomCollectionBicode);

            _settlementTable = _overDueLogic.SelectFromTableName("SELECT * FROM dbo.ditbase WHERE btype = '05'", null);
            BottomCollectionJhfscode = new ObservableCollection<ExchangeSettlement>(_overDueLogic.DataTableToList<ExchangeSettlement>(_settlementTable));
        }

        /// <summary>
        /// Edit mode is chosen by a non-blank KeyValue. Otherwise the form is in add mode, and
        /// Submit makes the same choice later.
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            IsAllEnabled = true;
            ErroEntity = new WMCkshInfoIsErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue)) /*修改时*/
            {
                // Indexing [0] requires the key to match at least one row; an empty result throws
                // here.
                DataEntity = _overDueLogic.QueryEntityByColum<cksh2_info>(TableName, KeyFiled, KeyValue)[0];

                // Routing the stored dates through the Text properties fills the date pickers and
                // writes the same values back to the entity.
                TextJxsDate = DataEntity.jxs_date;
                TextShDate = DataEntity.sh_date;
            }
            else /*增加时*/
            {
                // In add mode a previously saved record, found by LastKeyValue, is used as the
                // template, but only when no entity is already held.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _overDueLogic.QueryEntityByColum<cksh2_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new cksh2_info();
                    // A fresh record starts with sb_ym set to the current year and month as a
                    // six-character yyyyMM string.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    TextJxsDate = null;
                    TextShDate = null;
                }
                else
                {
                    // The trade date is cleared for each new record while the Shanghai date is
                    // carried over from the template.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextJxsDate = null;
                    TextShDate = DataEntity.sh_date;
                }
                // Both add branches get a new 32-hex-digit key, format "N" without hyphens, so a
                // template's key is never reused. Submit inserts with this value.
                DataEntity.cksh_ID = Guid.NewGuid().ToString("N");
            }
            _isInital = false;
        }

        /// <summary>
        /// 申报年月校验
        /// </summary>
        void CheckDeclareMonth()
        {
            // A value that is not exactly six characters returns without any message or flag.
            if (DataEntity.sb_ym.Length != 6) {
                return;
            }
            DateTime month;
            // The null provider means the current culture is used for the parse.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, DateTimeStyles.None, out month)) {
                DataGridOneItemsSource.Add("申报年月格式不正确");
                ErroEntity.sb_ym = true;
                return;
            }
            // Only the year is compared: if the current year is Y, months in Y+1 pass and months
            // in Y+2 or later fail. The message shows today's full date.
            if (month.Year > DateTime.Now.Year + 1) {
                DataGridOneItemsSource.Add(string.Format("申报年月不能大于{0}", DateTime.Now.ToString("yyyy-MM-dd")));
                ErroEntity.sb_ym = true;
            }
            // Years before 2000 get the same message as an unparseable value.
            if (month.Year < 2000) {
                DataGridOneItemsSource.Add("申报年月格式不正确");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 按报关单号取出数据，并校验报关单号
        /// </summary>
        void LoadDeclareData(bool fillValues, bool checkValues)
        {
            if (checkValues) {
                // The position checks below run only when at least 21 characters exist, so
                // Substring cannot go out of range.
                if (DataEntity.bgd_no.Length < 21) {
                    DataGridOneItemsSource.Add("报关单号长度不能小于21位");
                    ErroEntity.bgd_no = true;
                } else {
                    // Index 19–20 (20th and 21st characters) must not be "00", and index 18 (19th
                    // character) must be "0". Both checks can add a message for the same number.
                    if (DataEntity.bgd_no.Substring(19, 2).Equals("00")) {
                        DataGridOneItemsSource.Add("报关单号第20、21位不正确");
                        ErroEntity.bgd_no = true;
                    }
                    if (!DataEntity.bgd_no.Substring(18, 1).Equals("0")) {
                        DataGridOneItemsSource.Add("报关单号第19位不正确");
                        ErroEntity.bgd_no = true;
                    }
                }
                // A duplicate number adds to the second grid only and sets no error flag.
                if (_overDueLogic.Chk_bgd_no_rep(TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0) {
                    DataGridTwoItemsSource.Add("报关单号已存在");
                }
            }

            // Runs in both modes: OnFieldChanged calls (true, false) to fill fields from the
            // lookup, and CheckAllValue calls (false, true) to validate without overwriting the
            // user's values.
            DataSet ds = _overDueLogic.Sel_ds_shhx_dataSC(DataEntity.bgd_no, DataEntity.sb_ym);
            try {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                    DataRow row = ds.Tables[0].Rows[0];
                    string status = row["status"].ToString();
                    if (fillValues) {
                        string invNo = row["inv_no"].ToString();
                        string jxsDate = row["jxs_date"].ToString();
                        string bicode = row["bicode"].ToString();
                        string ybAmt = row["yb_amt"].ToString();
                        string ybHl = row["yb_hl"].ToString();
                        string rmbAmt = row["rmb_amt"].ToString();
                        // An empty invoice number from the lookup leaves the current one in place.
                        if (!string.IsNullOrEmpty(invNo)) {
                            DataEntity.inv_no = invNo;
                        }
                        DateTime date = CommonFunctions.ToDateTime(jxsDate);
                        // A value that converts to the sentinel date leaves the picker empty
                        // instead of showing it.
                        if (date.ToString("yyyy-MM-dd").Equals("1900-01-01")) {
                            TextJxsDate = null;
                        } else {
                            TextJxsDate = date;
                        }
                        // bicode and the trade date must be set before LoadCurrencyRate, which
                        // matches on bicode and builds its rate month from jxs_date. Any rate it
                        // finds is then replaced by the row's own yb_hl two lines down.
                        DataEntity.bicode = bicode;
                        LoadCurrencyRate();
                        DataEntity.yb_amt = CommonFunctions.ToDecimal(ybAmt);
                        DataEntity.yb_hl = CommonFunctions.ToDecimal(ybHl);
                        DataEntity.rmb_amt = CommonFunctions.ToDecimal(rmbAmt);
                    }
                    if (checkValues) {
                        // With "放行" in the status: if the number is absent from the list lookup
                        // (count 0), an error is always added, plus a warning when is_cksh is
                        // false and "结关" is missing. If the number is present, the warning needs
                        // is_cksh true and "结关" missing.
                        if (status.Contains("放行")) {
                            if (_overDueLogic.Chk_bgd_no_in_qqsq(DataEntity.bgd_no, DataEntity.sb_ym) == 0) {
                                if (!_detailLogic.is_cksh(DataEntity.sb_ym) && !status.Contains("结关")) {
                                    DataGridTwoItemsSource.Add("该报关单未结关");
                                }
                                DataGridOneItemsSource.Add("该报关单不在清单申请中");
                                ErroEntity.bgd_no = true;
                            } else if (!status.Contains("结关") && _detailLogic.is_cksh(DataEntity.sb_ym)) {
                                DataGridTwoItemsSource.Add("该报关单未结关");
                            }
                        } else if (!status.Contains("结关") && _detailLogic.is_cksh(DataEntity.sb_ym)) {
                            DataGridTwoItemsSource.Add("该申报年月已出口审核");
                        }
                    }
                } else {
                    // No row found: the fields the lookup would have filled are emptied, so values
                    // from an earlier number do not linger.
                    if (fillValues) {
                        DataEntity.inv_no = "";
                        TextJxsDate = null;
                        DataEntity.bicode = "";
                        DataEntity.biname = "";
                        DataEntity.yb_amt = 0;
                        DataEntity.yb_hl = 0;
                        DataEntity.rmb_amt = 0;
                    }
                    if (checkValues && _detailLogic.is_cksh(DataEntity.sb_ym)) {
                        DataGridTwoItemsSource.Add("该申报年月已出口审核");
                    }
                }
            } finally {
                // The DataSet is disposed whether or not a fill or check above throws.
                if (ds != null) {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// 交易币制名称及汇率
        /// </summary>
        void LoadCurrencyRate()
        {
            // A nonzero rate already on the entity is kept, so changing the currency only
            // refreshes the name. The rate is looked up only when it is zero: first the bicode_hl
            // row for the trade date's yyyyMM month, then the matched row's bot_hl.
            var rows = _currencyTable.AsEnumerable().Where(MatchBicode);
            // rows is a lazy query, so Count and each First below scan the table again.
            if (rows.Count() == 0) {
                DataEntity.biname = "";
                DataEntity.yb_hl = 0;
                return;
            }
            DataEntity.biname = rows.First()["biname"].ToString();
            if (DataEntity.yb_hl != 0) {
                return;
            }
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("ym", DataEntity.jxs_date.ToString("yyyyMM"));
            pars.Add("bicode", DataEntity.bicode);
            DataTable dt = _overDueLogic.SelectFromTableName("SELECT hl FROM dbo.bicode_hl WHERE ym = @ym AND bicode = @bicode", pars);
            if (dt.Rows.Count > 0) {
                DataEntity.yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
            } else {
                DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["bot_hl"].ToString());
            }
        }

        /// <summary>
        /// 上海币制名称及汇率
        /// </summary>
        void LoadShCurrencyRate()
        {
            // Same steps as LoadCurrencyRate for sh_bicode and sh_yb_hl. The rate month still
            // comes from jxs_date, not sh_date.
            var rows = _currencyTable.AsEnumerable().Where(MatchShBicode);
            if (rows.Count() == 0) {
                DataEntity.sh_biname = "";
                DataEntity.sh_yb_hl = 0;
                return;
            }
            DataEntity.sh_biname = rows.First()["biname"].ToString();
            if (DataEntity.sh_yb_hl != 0) {
                return;
            }
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("ym", DataEntity.jxs_date.ToString("yyyyMM"));
            pars.Add("bicode", DataEntity.sh_bicode);
            DataTable dt = _overDueLogic.SelectFromTableName("SELECT hl FROM dbo.bicode_hl WHERE ym = @ym AND bicode = @bicode", pars);
            if (dt.Rows.Count > 0) {
                DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
            } else {
                DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(rows.First()["bot_hl"].ToString());
            }
        }

        /// <summary>
        /// 结汇方式名称
        /// </summary>
        void LoadSettlementName()
        {
            // No matching code leaves the settlement name empty.
            var rows = _settlementTable.AsEnumerable().Where(MatchJhfscode);
            if (rows.Count() != 0) {
                DataEntity.jhfsname = rows.First()["jhfsname"].ToString();
            } else {
                DataEntity.jhfsname = "";
            }
        }

        /// <summary>
        /// 交易币制汇率范围校验
        /// </summary>
        void CheckCurrencyRate()
        {
            var _curItem = BottomCollectionSelectedItemBicode;
            if (_curItem == null) {
                return;
            }
            // A bound of 0 means that side is not checked. For example, with bot_hl 6.5 and top_hl
            // 0, any rate below 6.5 is flagged and there is no upper limit.
            decimal low = _curItem.bot_hl;
            decimal high = _curItem.top_hl;
            // Out of range gives a warning with both bounds rounded to 5 decimals, and the rate is
            // not passed on. An in-range rate is sent to Set_bicode_new_hl for this currency code.
            if ((low != 0 && low > DataEntity.yb_hl) || (high != 0 && DataEntity.yb_hl > high)) {
                DataGridTwoItemsSource.Add(string.Concat("交易币制汇率应在", CommonFunctions.RoundDecimal(low, 5).ToString(), "至", CommonFunctions.RoundDecimal(high, 5).ToString(), "之间"));
                return;
            }
            _overDueLogic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
        }

        /// <summary>
        /// 上海币制汇率范围校验
        /// </summary>
        void CheckShCurrencyRate()
        {
            // Same range rule and hand-off as CheckCurrencyRate, using the Shanghai selection and
            // sh_yb_hl.
            var _curItem = BottomCollectionSelectedItemShBicode;
            if (_curItem == null) {
                return;
            }
            decimal low = _curItem.bot_hl;
            decimal high = _curItem.top_hl;
            if ((low != 0 && low > DataEntity.sh_yb_hl) || (high != 0 && DataEntity.sh_yb_hl > high)) {
                DataGridTwoItemsSource.Add(string.Concat("上海币制汇率应在", CommonFunctions.RoundDecimal(low, 5).ToString(), "至", CommonFunctions.RoundDecimal(high, 5).ToString(), "之间"));
                return;
            }
            _overDueLogic.Set_bicode_new_hl(DataEntity.sh_bicode, DataEntity.sh_yb_hl.ToString(), "bicode");
        }

        void CalcRmbAmount()
        {
            // The rate is applied per 100 units. For example, yb_amt 1000 with yb_hl 712.5 gives
            // 1000 × 712.5 / 100 = 7125.00 after rounding to 2 places.
            DataEntity.rmb_amt = CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100m, 2);
        }

        void CalcShRmbAmount()
        {
            // Same formula as CalcRmbAmount, using the Shanghai amount and rate.
            DataEntity.sh_rmb_amt = CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100m, 2);
        }

        /// <summary>
        /// 审批币制金额与原币金额乘汇率是否一致
        /// </summary>
        void CheckRmbAmount(string fieldName)
        {
            // Any fieldName other than "rmb_amt" checks the Shanghai pair. A mismatch, such as a
            // hand-edited amount, only adds a warning.
            if (fieldName.Equals("rmb_amt")) {
                if (DataEntity.rmb_amt != CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100m, 2)) {
                    DataGridTwoItemsSource.Add("审批币制金额与原币金额乘汇率不一致");
                }
            } else if (DataEntity.sh_rmb_amt != CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100m, 2)) {
                DataGridTwoItemsSource.Add("上海审批币制金额与原币金额乘汇率不一致");
            }
        }

        /// <summary>
        /// Any existing record with the same declaration month gives a warning only. CheckYmPcSh
        /// counts other records that also share the declaration number and turns that into an error.
        /// </summary>
        public void sb_ym_pc_fv()
        {
            // Single quotes are doubled so the value stays inside the SQL literal, and a null
            // month is counted as an empty string.
            if (_overDueLogic.Get_tab_count(TableName, string.Concat("sb_ym='", (DataEntity.sb_ym ?? "").Replace("'", "''"), "'")) > 0) {
                DataGridTwoItemsSource.Add("申报年月已存在");
            }
        }


        /// <summary>
        /// This counts other records with the same declaration month and declaration number, and
        /// blocks the save by adding to the error grid and setting the error flag.
        /// </summary>
        public void CheckYmPcSh()
        {
            // The key condition leaves out the record being edited. In add mode the fresh key from
            // Initial matches no stored row, so every record with the same month and number
            // counts.
            if (_overDueLogic.Get_tab_count(TableName, string.Concat("sb_ym='", (DataEntity.sb_ym ?? "").Replace("'", "''"), "' AND sb_no='", (DataEntity.sb_no ?? "").Replace("'", "''"), "' AND ", KeyFiled, "<>'", (DataEntity.cksh_ID ?? "").Replace("'", "''"), "'")) > 0) {
                DataGridOneItemsSource.Add("申报单号重复");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 字段值改变后的联动计算
        /// </summary>
        void OnFieldChanged(string fieldName, string text)
        {
            // Rate or amount changes recompute the converted amount. A currency change first looks
            // up the name, and the rate if zero, and then recomputes.
            if (fieldName.Equals("yb_hl")) {
                CalcRmbAmount();
            } else if (fieldName.Equals("yb_amt")) {
                CalcRmbAmount();
            } else if (fieldName.Equals("sh_yb_hl")) {
                CalcShRmbAmount();
            } else if (fieldName.Equals("sh_yb_amt")) {
                CalcShRmbAmount();
            } else if (fieldName.Equals("jhfscode")) {
                LoadSettlementName();
            } else if (fieldName.Equals("bicode")) {
                LoadCurrencyRate();
                CalcRmbAmount();
            } else if (fieldName.Equals("sh_bicode")) {
                LoadShCurrencyRate();
                CalcShRmbAmount();
            } else if (fieldName.Equals("bgd_no")) {
                // A new declaration number only fills fields from the lookup; its checks wait for
                // CheckAllValue.
                LoadDeclareData(true, false);
            }
        }

        protected override void CheckAllValue()
        {
            ErroEntity = new WMCkshInfoIsErrorEntity();
            // The base field checks run first, then the rules below, all writing into the fresh
            // error entity.
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            // Each check is independent, so every amount or rate that is zero or negative gets its
            // own message and flag.
            if (DataEntity.yb_amt <= 0) {
                dataGridOneItemsSource.Add("申报合计原币金额必须大于0");
                ErroEntity.yb_amt = true;
            }

            if (DataEntity.yb_hl <= 0) {
                dataGridOneItemsSource.Add("交易汇率必须大于0");
                ErroEntity.yb_hl = true;
            }

            if (DataEntity.sh_yb_hl <= 0) {
                DataGridOneItemsSource.Add("上海汇率必须大于0");
                ErroEntity.sh_yb_hl = true;
            }

            if (DataEntity.rmb_amt <= 0) {
                dataGridOneItemsSource.Add("申报合计审批币制金额必须大于0");
                ErroEntity.rmb_amt = true;
            }

            if (DataEntity.sh_yb_amt <= 0) {
                dataGridOneItemsSource.Add("上海申报合计原币金额必须大于0");
                ErroEntity.sh_yb_amt = true;
            }

            if (DataEntity.sh_rmb_amt <= 0) {
                dataGridOneItemsSource.Add("上海申报合计审批币制金额必须大于0");
                ErroEntity.sh_rmb_amt = true;
            }

            // LoadDeclareData runs with fill off, so validation never overwrites entered values.
            // CheckRmbAmount runs last and compares the stored amounts with a fresh recalculation.
            CheckDeclareMonth();
            sb_ym_pc_fv();
            CheckYmPcSh();
            LoadDeclareData(false, true);
            CheckShCurrencyRate();
            CheckCurrencyRate();
            CheckRmbAmount("rmb_amt");
            CheckRmbAmount("sh_rmb_amt");
        }

        protected override void Submit()
        {

            try {

                // The column-to-value dictionary is limited to the columns read from the table in
                // the constructor.
                Dictionary<string, object> ldicSource = base.GetDataDic(DataEntity, _columnNames);

                bool isSuccess = false;

                if (string.IsNullOrWhiteSpace(KeyValue)) {

                    // An insert is keyed by the key assigned in Initial.
                    ldicSource.Add(KeyFiled, DataEntity.cksh_ID);

                    isSuccess = (_overDueLogic.InsXXData(ldicSource, TableName) > 0);


                } else {

                    // The indexer sets or replaces the key entry, so an update always targets the
                    // row loaded by KeyValue.
                    ldicSource[KeyFiled] = KeyValue;

                    isSuccess = (_overDueLogic.UpdXXData(ldicSource, TableName, KeyFiled) > 0);

                }

                if (isSuccess) {
                    // The list is refreshed only when the database reports that a row was
                    // affected. Exceptions are logged and passed on to the caller.
                    OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
                }
            } catch (Exception ex) {
                // The exception is logged with this class and method name and then rethrown to the
                // caller.
                CommonFunctions.WriteExceptionLog(ex, GetType().Name + ".Submit");
                throw;
            }

        }

        #region   命令事件


        /// <summary>
        /// The expression body builds a new RelayCommand each time the property is read. Every call
        /// reaches OnLostFocus.
        /// </summary>
        public ICommand LostFocusCommond => new RelayCommand<ExCommandParameter>(OnLostFocus);

        #endregion
        /// <summary>
        /// object.Equals on the boxed cell compares by string value, case-sensitively. A DBNull
        /// cell never matches.
        /// </summary>
        bool MatchBicode(DataRow c)
        {
            return c["bicode"].Equals(DataEntity.bicode);
        }
        bool MatchShBicode(DataRow c)
        {
            return c["bicode"].Equals(DataEntity.sh_bicode);
        }
        bool MatchJhfscode(DataRow c)
        {
            return c["jhfscode"].Equals(DataEntity.jhfscode);
        }


        /// <summary>
        /// 失去焦点时判断的方法
        /// </summary>
        void OnLostFocus(ExCommandParameter p)
        {
            try {
                // Senders other than TextBox or DefinedComboBox are ignored.
                if (p.Sender is TextBox) {
                    TextBox _tb = (TextBox)p.Sender;
                    if (p.EventArgs is KeyEventArgs) {
                        KeyEventArgs _key = p.EventArgs as KeyEventArgs;
                        // For the three code fields, key events other than Return stop here, so
                        // their lookups don't run on every keystroke.
                        if (_key.Key != Key.Return) {
                            if (_tb.Name.Equals("jhfscode") || _tb.Name.Equals("sh_bicode") || _tb.Name.Equals("bicode")) {
                                return;
                            }
                        }
                    }
                    // The exact type is compared, so only a TextChangedEventArgs formats the text
                    // into the entity through the field metadata. A name missing from _filedsInfo
                    // throws here and is logged below.
                    if (p.EventArgs.GetType() == typeof(TextChangedEventArgs)) { /*修改值时*/
                        base.SetFormatValue(DataEntity, _tb, _filedsInfo[_tb.Name]);
                    }
                    if (_tb.Name.Equals("b_xzwbwd") && !string.IsNullOrWhiteSpace(_tb.Text)) {
                        // The text is zero-padded on the left to four characters, for example "7"
                        // becomes "0007". Longer text is kept as typed.
                        DataEntity.sb_no = _tb.Text.PadLeft(4, '0');
                    }
                    // Derived fields are updated only when CheckValue accepts the field's current
                    // text.
                    if (CheckValue(_tb.Name, _tb.Text, false, null, false)) {
                        OnFieldChanged(_tb.Name, _tb.Text);
                    }

                } else if (p.Sender is DefinedComboBox) {
                    DefinedComboBox _cb = (DefinedComboBox)p.Sender;
                    if (CheckValue(_cb.Name, _cb.Text, false, null, false)) {
                        OnFieldChanged(_cb.Name, _cb.Text);
                    }
                }

            } catch (Exception err) {
                // Errors are logged under the InputValidation tag and not rethrown, so a failing
                // field handler does not reach the UI event.
                CommonFunctions.WriteExceptionLog(err, GetType().Name + ".InputValidation");
            }
        }


    }
}
