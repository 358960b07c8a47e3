/*
 * View model for a form that adds or edits one cksh_info row, which has a main currency section
 * (bicode, yb_amt, yb_hl, rmb_amt) and a parallel sh_ section. The constructor reads the table's
 * column names, the field metadata and the currency and jhfs lookup tables once. Initial then
 * loads, copies or creates DataEntity; the selected-item and date setters write through
 * DataEntity, so it must be set first. While the user edits, LostFocusCommond formats and checks
 * each control and passes its name to ValueChanged, which fills names and rates and recomputes
 * amounts. CheckAllValue rebuilds ErroEntity and fills the two message grids, and Submit updates
 * or inserts the row depending on KeyValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using Entities;
using TorvoNix;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_Common;
using DetailEntities.SC;
using DradaZo;
using ElraDor.Interactivity;



namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdSCCkshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names of TableName, read once in the constructor. Submit passes them to
        /// GetDataDic, so only entity values that have a matching column go into the written row.
        /// </summary>
        List<string> _fileds;
        /// <summary>
        /// Data-access object used for every query and write here: the lookup tables, the duplicate
        /// and period checks, the rate saves and the final update or insert.
        /// </summary>
        TorvoNix.DataBizLogic _dataBizLogic = null;
        DradaZo.DetailCollectionBizLogic _collectionBizLogic = null;
        /// <summary>
        /// Backing field for the edited row. It is null until Initial assigns it, and the
        /// selected-item and date setters dereference it.
        /// </summary>
        cksh_info _dataEntity;
        WMCkshInfoIsErrorEntity _wMCkshISError;
        /// <summary>
        /// Currency rows read once in the constructor. Both currency combobox lists are built from
        /// them, and SetBicodeRate and SetShBicodeRate search them by bicode for the name and the
        /// fallback rate.
        /// </summary>
        DataTable _bicodeTable;
        /// <summary>
        /// Rows searched by SetJhfsName to turn a typed jhfscode into its name.
        /// </summary>
        DataTable _jhfsTable;
        ObservableCollection<CurrencyType> _bottomCollectionBicode;
        CurrencyType _bottomCollectionSelectedItemBicode;
        ObservableCollection<CurrencyType> _bottomCollectionShBicode;
        CurrencyType _bottomCollectionSelectedItemShBicode;
        ObservableCollection<ExchangeSettlement> _bottomCollectionJhfscode;
        ExchangeSettlement _bottomCollectionSelectedItemJhfscode;
        /// <summary>
        /// Nullable copies of the entity dates for the date pickers. null here stands for an empty
        /// picker, while the entity receives a fixed placeholder date instead.
        /// </summary>
        DateTime? _textJxsDate;
        DateTime? _textShDate;




        /// <summary>
        /// 窗体实体类
        /// </summary>
        public cksh_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_DataEntity);
            }
        }
        /// <summary>
        /// Set to true for the duration of Initial and back to false at its end. If Initial throws,
        /// for example when no row matches KeyValue, it stays true.
        /// </summary>
        public bool _isInital
        {
            get;
            set;
        }
        /// <summary>
        /// When false, Submit stamps sb_flag with C_submitflag before writing. When true, the
        /// entity's existing sb_flag is written unchanged.
        /// </summary>
        public bool isDeclare
        {
            get;
            set;
        }

        public WMCkshInfoIsErrorEntity ErroEntity
        {
            get
            {
                return _wMCkshISError;
            }
            set
            {
                _wMCkshISError = value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_wMCkshISError);
            }
        }
     
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _bottomCollectionBicode; }
            set
            {
                _bottomCollectionBicode = value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_BottomCollectionBicode);
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _bottomCollectionSelectedItemBicode; }
            set
            {
                _bottomCollectionSelectedItemBicode = value;
                // Clearing the selection blanks the currency name and zeroes its rate. Picking a
                // currency changes neither here; SetBicodeRate fills them when the bicode control
                // reports a change through ValueChanged.
                if (_bottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_bicode);
            }
        }
        public ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get { return _bottomCollectionShBicode; }
            set
            {
                _bottomCollectionShBicode = value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_BottomCollectionShBicode);
            }
        }
        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            get { return _bottomCollectionSelectedItemShBicode; }
            set
            {
                _bottomCollectionSelectedItemShBicode = value;
                // Same rule as the main currency, applied to sh_biname and sh_yb_hl.
                if (_bottomCollectionSelectedItemShBicode == null)
                {
                    DataEntity.sh_biname = string.Empty;
                    DataEntity.sh_yb_hl = 0;
                }
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_sh_bicode);
            }
        }

        public ObservableCollection<ExchangeSettlement> BottomCollectionJhfscode
        {
            get { return _bottomCollectionJhfscode; }
            set
            {
                _bottomCollectionJhfscode = value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_BottomCollectionJhfscode);
            }
        }
        public ExchangeSettlement BottomCollectionSelectedItemJhfscode
        {
            get { return _bottomCollectionSelectedItemJhfscode; }
            set
            {
                _bottomCollectionSelectedItemJhfscode = value;
                // Unlike the currency setters, this one writes jhfsname in both cases: the chosen
                // item's name, or empty on null.
                if (_bottomCollectionSelectedItemJhfscode == null)
                    DataEntity.jhfsname = string.Empty;
                else
                    DataEntity.jhfsname = _bottomCollectionSelectedItemJhfscode.jhfsname;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_jhfscode);
            }
        }

        public DateTime? TextJxsDate
        {
            get { return _textJxsDate; }
            set
            {
                _textJxsDate = value;
                // The entity field never receives null. An empty picker is stored as the fixed
                // placeholder date. Because SetBicodeRate keys its rate lookup on jxs_date, an
                // empty picker looks up the rate for the placeholder's period.
                if (!value.HasValue)
                    DataEntity.jxs_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.jxs_date = (DateTime)value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_jxsdate);
            }
        }

        public DateTime? TextShDate
        {
            get { return _textShDate; }
            set
            {
                _textShDate = value;
                // Same rule for sh_date. Every branch of Initial assigns TextShDate, so sh_date
                // always holds a value afterwards. SetShBicodeRate relies on this when it reads
                // sh_date.Value.
                if (!value.HasValue)
                    DataEntity.sh_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.sh_date = (DateTime)value;
                RaisePropertyChanged(WMCkshInfoIsErrorEntity.P_shdate);
            }
        }
        DetailCollectionBizLogic _bizLogic;

        /// <summary>
        /// Reads all lookup data up front, so later lookups search in memory. Only _bicodeTable,
        /// _jhfsTable and the two lists are reused after this.
        /// </summary>
        public AddUpdSCCkshInfoViewModel()
        {
            _dataBizLogic = new TorvoNix.DataBizLogic();
            _collectionBizLogic = new DradaZo.DetailCollectionBizLogic();
            _bizLogic = new DetailCollectionBizLogic();
            TableName = WMCkshInfoIsErrorEntity.C_tableName;
            EntityName = WMCkshInfoIsErrorEntity.C_entityName;
            KeyFiled = WMCkshInfoIsErrorEntity.C_keyFiled;
            // Fields handed to ResetDataEntiyValue in Initial when a new row starts from a
            // previously held or saved record.
            continueFields = new[] {
                WMCkshInfoIsErrorEntity.C_jxsdate,
                WMCkshInfoIsErrorEntity.P_sb_no,
                WMCkshInfoIsErrorEntity.C_invno,
                WMCkshInfoIsErrorEntity.P_bgd_no,
                WMCkshInfoIsErrorEntity.C_bicode,
                WMCkshInfoIsErrorEntity.C_biname,
                WMCkshInfoIsErrorEntity.P_yb_hl,
                WMCkshInfoIsErrorEntity.P_continueField07,
                WMCkshInfoIsErrorEntity.P_continueField08,
                WMCkshInfoIsErrorEntity.C_jhfscode,
                WMCkshInfoIsErrorEntity.C_jhfsname,
                WMCkshInfoIsErrorEntity.P_continueField11,
                WMCkshInfoIsErrorEntity.P_continueField12,
                WMCkshInfoIsErrorEntity.C_shbicode,
                WMCkshInfoIsErrorEntity.P_continueField14,
                WMCkshInfoIsErrorEntity.P_continueField15,
                WMCkshInfoIsErrorEntity.P_continueField16,
                WMCkshInfoIsErrorEntity.P_continueField17,
                WMCkshInfoIsErrorEntity.P_continueField18,
                WMCkshInfoIsErrorEntity.P_continueField19,
                WMCkshInfoIsErrorEntity.P_continueField20
                                            };
            var fileds = _dataBizLogic.GetTableColNames(TableName);
            _fileds = fileds;

            var entitiesBizLogic = new DetailCollectionBizLogic();
            // Field metadata keyed by control name. LostFocusCommond indexes it with each
            // TextBox's Name.
            _filedsInfo = entitiesBizLogic.LoadEntitiesDictionary(EntityName, WMCkshInfoIsErrorEntity.C_entitiesConfig);

            _bicodeTable = (DataTable)_dataBizLogic.SelectFromTableName(WMCkshInfoKeyEntity.V_cksh_bicode, "", "");
            // The rows become CurrencyType items for the combobox, while the raw table is kept for
            // the by-code searches.
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(_dataBizLogic.DataTableToList<CurrencyType>(_bicodeTable));

            // A separate collection holding the same CurrencyType objects, so the sh_ section
            // offers the same currencies as the main one.
            BottomCollectionShBicode = new ObservableCollection<CurrencyType>(BottomCollectionBicode);

            _jhfsTable = (DataTable)_dataBizLogic.SelectFromTableName(WMCkshInfoJhfsKeyEntity.V_cksh_jhfscode, "", "");
            BottomCollectionJhfscode = new ObservableCollection<ExchangeSettlement>(_dataBizLogic.DataTableToList<ExchangeSettlement>(_jhfsTable));
        }

        /// <summary>
        /// Three outcomes: edit an existing row, start a new row from a previous record, or start
        /// an empty row. The last two get a new key, so Submit inserts them.
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            IsAllEnabled = true;
            ErroEntity = new WMCkshInfoIsErrorEntity();

            // Edit mode: KeyValue names an existing row. Indexing with [0] throws if the query
            // returns no rows.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _dataBizLogic.QueryEntityByColum<cksh_info>(TableName, KeyFiled, KeyValue)[0];
                // Going through the date properties keeps the pickers and the entity in step. A
                // null sh_date becomes the placeholder here.
                TextJxsDate = DataEntity.jxs_date;
                TextShDate = DataEntity.sh_date;
            }
            else
            {
                // New mode: reuse the entity already held, or else load the row keyed by
                // LastKeyValue. FirstOrDefault yields null if that row no longer exists.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _dataBizLogic.QueryEntityByColum<cksh_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity != null)
                {
                    // A reused record is reset through continueFields. Its jxs date is cleared and
                    // its sh date is kept for the next entry.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextJxsDate = null;
                    TextShDate = DataEntity.sh_date;
                }
                else
                {
                    DataEntity = new cksh_info();
                    // The period defaults to the current month in C_displayFormat. CheckSbYm later
                    // parses sb_ym with the same format.
                    DataEntity.sb_ym = DateTime.Now.ToString(WMCkshInfoIsErrorEntity.C_displayFormat);
                    TextJxsDate = null;
                    TextShDate = null;
                }
                // Every new-mode path gets a fresh key, so a record copied from LastKeyValue is
                // inserted as a new row and does not overwrite the old one.
                DataEntity.cksh_ID = Guid.NewGuid().ToString(WMCkshInfoIsErrorEntity.C_guidFormat);
            }
            _isInital = false;
        }

        /// <summary>
        /// Checks sb_ym only when it is exactly six characters long; any other length returns
        /// without a message. A parse failure or a year before 2000 adds C_nyyyError. A year more
        /// than one past the current year adds C_submitSbym with today's date. Each case marks
        /// ErroEntity.sb_ym.
        /// </summary>
        void CheckSbYm()
        {
            if (this.DataEntity.sb_ym.Length != 6)
                return;

            DateTime dt;
            if (!DateTime.TryParseExact(this.DataEntity.sb_ym, WMCkshInfoIsErrorEntity.C_displayFormat, null, System.Globalization.DateTimeStyles.None, out dt))
            {
                this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_nyyyError);
                ErroEntity.sb_ym = true;
                return;
            }
            // Neither range check returns early, but no year can fail both.
            if (dt.Year > DateTime.Now.Year + 1)
            {
                this.DataGridOneItemsSource.Add(string.Format(WMCkshInfoIsErrorEntity.C_submitSbym, DateTime.Now.ToString(WMCkshInfoIsErrorEntity.C_dateFormat)));
                ErroEntity.sb_ym = true;
            }
            if (dt.Year < 2000)
            {
                this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_nyyyError);
                ErroEntity.sb_ym = true;
            }
        }
        /// <summary>
        /// fillData copies the looked-up row into the entity, and check validates bgd_no and adds
        /// messages. ValueChanged calls this with (true, false) when bgd_no changes; CheckAllValue
        /// uses (false, true), so validation never overwrites what the user typed.
        /// </summary>
        void LoadShhxData(bool fillData, bool check)
        {
            DataSet ds = null;
            string flag, inv_no, jxsdate, bicode, yb_amt, hl4, rmb_amt;
            DateTime jxsDate;

            if (check)
            {
                // The format rules need at least 21 characters. The character at index 18 must be
                // "A", and the two at indexes 19 and 20 must not equal C_bgdSuffix; for a
                // 21-character number these are the 19th and the last two characters. A shorter
                // number gets only the length error, and this keeps Substring from throwing.
                if (DataEntity.bgd_no.Length < 21)
                {
                    this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_bgdStandardError);
                    ErroEntity.bgd_no = true;
                }
                else
                {
                    if (DataEntity.bgd_no.Substring(19, 2).Equals(WMCkshInfoIsErrorEntity.C_bgdSuffix))
                    {
                        this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_bgdSuffixError);
                        ErroEntity.bgd_no = true;
                    }
                    if (!DataEntity.bgd_no.Substring(18, 1).Equals("A"))
                    {
                        this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_bgdFormatError);
                        ErroEntity.bgd_no = true;
                    }
                }

                // A number already used in the same sb_ym is only a warning in grid two;
                // ErroEntity is not marked.
                if (_dataBizLogic.Chk_bgd_no_rep(TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_collectnumberError);
                }
            }
            // The query runs in both modes. In check-only mode, only the row's flag column is
            // used.
            ds = (DataSet)_dataBizLogic.Sel_ds_shhx_dataSC(DataEntity.bgd_no, DataEntity.sb_ym);

            try
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    flag = row[WMCkshInfoIsErrorEntity.C_shhxFlag].ToString();
                    if (fillData)
                    {
                        inv_no = row[WMCkshInfoIsErrorEntity.C_invno].ToString();
                        jxsdate = row[WMCkshInfoIsErrorEntity.C_shhxJxsdate].ToString();
                        bicode = row[WMCkshInfoIsErrorEntity.C_bicode].ToString();
                        yb_amt = row[WMCkshInfoIsErrorEntity.P_yb_amt].ToString();
                        hl4 = row[WMCkshInfoIsErrorEntity.P_yb_hl].ToString();
                        rmb_amt = row[WMCkshInfoIsErrorEntity.P_rmb_amt].ToString();

                        // An empty invoice number in the row keeps whatever the user already
                        // typed.
                        if (!string.IsNullOrEmpty(inv_no))
                            DataEntity.inv_no = inv_no;

                        jxsDate = ETRIMP_Common.CommonFunctions.ToDateTime(jxsdate);
                        // A date that formats as C_defaultDate counts as absent. The date is set
                        // before bicode because SetBicodeRate keys its rate lookup on jxs_date.
                        if (!jxsDate.ToString(WMCkshInfoIsErrorEntity.C_dateFormat).Equals(WMCkshInfoIsErrorEntity.C_defaultDate))
                            TextJxsDate = jxsDate;
                        else
                            TextJxsDate = null;

                        // SetBicodeRate fills biname from the currency table. Any rate it looks up
                        // is replaced two lines later by the row's own rate, and rmb_amt is taken
                        // from the row rather than recomputed, so CheckRmbAmt may later warn if
                        // they disagree.
                        DataEntity.bicode = bicode;
                        SetBicodeRate();
                        DataEntity.yb_amt = ETRIMP_Common.CommonFunctions.ToDecimal(yb_amt);
                        DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(hl4);
                        DataEntity.rmb_amt = ETRIMP_Common.CommonFunctions.ToDecimal(rmb_amt);
                    }

                    // Traced through all branches, C_notckshshhx is added exactly when the flag
                    // lacks C_shhxMarkB and is_cksh returns false for sb_ym. The qqsq count
                    // matters only when the flag contains C_shhxMarkA; a zero count there adds
                    // C_bgdNotInQqsq as a blocking error.
                    if (check)
                    {
                        if (flag.Contains(WMCkshInfoIsErrorEntity.C_shhxMarkA))
                        {
                            if (_dataBizLogic.Chk_bgd_no_in_qqsq(DataEntity.bgd_no, DataEntity.sb_ym) != 0)
                            {
                                if (!flag.Contains(WMCkshInfoIsErrorEntity.C_shhxMarkB) && !_bizLogic.is_cksh(DataEntity.sb_ym))
                                    this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_notckshshhx);
                            }
                            else
                            {
                                if (!_bizLogic.is_cksh(DataEntity.sb_ym) && !flag.Contains(WMCkshInfoIsErrorEntity.C_shhxMarkB))
                                    this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_notckshshhx);
                                this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_bgdNotInQqsq);
                                ErroEntity.bgd_no = true;
                            }
                        }
                        else if (!flag.Contains(WMCkshInfoIsErrorEntity.C_shhxMarkB) && !_bizLogic.is_cksh(DataEntity.sb_ym))
                        {
                            this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_notckshshhx);
                        }
                    }
                }
                else
                {
                    // No matching row: fill mode clears the imported fields so values from the
                    // previous bgd_no do not linger, and check mode treats the absence as a
                    // blocking error.
                    if (fillData)
                    {
                        DataEntity.inv_no = string.Empty;
                        TextJxsDate = null;
                        DataEntity.bicode = string.Empty;
                        DataEntity.biname = string.Empty;
                        DataEntity.yb_amt = 0;
                        DataEntity.yb_hl = 0;
                        DataEntity.rmb_amt = 0;
                    }
                    if (check)
                    {
                        this.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_notcksh);
                        ErroEntity.bgd_no = true;
                    }
                }
            }
            finally
            {
                // Runs even when a column lookup above throws, for example when the row lacks one
                // of the named columns.
                if (ds != null)
                    ds.Dispose();
            }
        }

        void SetBicodeRate()
        {
            // object.Equals on the cell matches only a cell holding a string equal to bicode,
            // case-sensitive. A code found in no row clears both name and rate below.
            var collection = _bicodeTable.AsEnumerable().Where(t => t[WMCkshInfoIsErrorEntity.C_bicode].Equals(DataEntity.bicode));

            if (collection.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }
            string newBiname = collection.First()[WMCkshInfoIsErrorEntity.C_biname].ToString();
            // A different currency drops the old rate so that a new one is looked up.
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // The rate is looked up only when it is still zero, so a rate that was typed in or
            // loaded for this currency is kept. The lookup key is the jxs_date period plus the
            // currency code. If the rate table has no row, the currency list's default rate is used.
            if (DataEntity.yb_hl == 0)
            {
                var dic = new Dictionary<string, object>();
                // The period key is jxs_date in C_displayFormat, the same format sb_ym uses,
                // paired with the currency code.
                dic.Add(WMCkshInfoIsErrorEntity.C_jxsdate, DataEntity.jxs_date.ToString(WMCkshInfoIsErrorEntity.C_displayFormat));
                dic.Add(WMCkshInfoIsErrorEntity.C_bicode, DataEntity.bicode);
                DataTable dt = _dataBizLogic.SelectFromTableName(WMCkshInfoIsErrorEntity.C_tableBizhongHL, dic);
                if (dt.Rows.Count > 0)
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(dt.Rows[0][WMCkshInfoIsErrorEntity.C_hlYbhl].ToString());
                else
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(collection.First()[WMCkshInfoIsErrorEntity.C_ybhl].ToString());
            }
        }

        /// <summary>
        /// Same steps as SetBicodeRate on the sh_ fields. The period comes from sh_date under the
        /// same C_jxsdate key name, and sh_date.Value needs the value that the TextShDate setter
        /// guarantees.
        /// </summary>
        void SetShBicodeRate()
        {
            var collection = _bicodeTable.AsEnumerable().Where(t => t[WMCkshInfoIsErrorEntity.C_bicode].Equals(DataEntity.sh_bicode));
            if (collection.Count() == 0)
            {
                DataEntity.sh_biname = string.Empty;
                DataEntity.sh_yb_hl = 0;
                return;
            }
            string newShBiname = collection.First()[WMCkshInfoIsErrorEntity.C_biname].ToString();
            if (!newShBiname.Equals(DataEntity.sh_biname))
                DataEntity.sh_yb_hl = 0;
            DataEntity.sh_biname = newShBiname;
            if (DataEntity.sh_yb_hl == 0)
            {
                var dic = new Dictionary<string, object>();
                dic.Add(WMCkshInfoIsErrorEntity.C_jxsdate, DataEntity.sh_date.Value.ToString(WMCkshInfoIsErrorEntity.C_displayFormat));
                dic.Add(WMCkshInfoIsErrorEntity.C_bicode, DataEntity.sh_bicode);
                DataTable dt = _dataBizLogic.SelectFromTableName(WMCkshInfoIsErrorEntity.C_tableBizhongHL, dic);
                if (dt.Rows.Count > 0)
                    DataEntity.sh_yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(dt.Rows[0][WMCkshInfoIsErrorEntity.C_hlYbhl].ToString());
                else
                    DataEntity.sh_yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(collection.First()[WMCkshInfoIsErrorEntity.C_ybhl].ToString());
            }
        }

        /// <summary>
        /// Copies the matching jhfs name; a code found in no row leaves jhfsname empty.
        /// </summary>
        void SetJhfsName()
        {
            var collection = _jhfsTable.AsEnumerable().Where(t => t[WMCkshInfoIsErrorEntity.C_jhfscode].Equals(DataEntity.jhfscode));
            if (collection.Count() != 0)
                DataEntity.jhfsname = collection.First()[WMCkshInfoIsErrorEntity.C_jhfsname].ToString();
            else
                DataEntity.jhfsname = string.Empty;
        }
        /// <summary>
        /// Bounds come from the selected currency item, and a zero bound means no limit on that
        /// side. Example: with bot_hl 600 and top_hl 700, a rate of 650 passes and is saved, while
        /// 720 adds a grid-two warning and returns unsaved. The message always shows both bounds
        /// rounded to five places, even when one of them is zero.
        /// </summary>
        void CheckYbHlRange()
        {
            // With no currency selected, nothing is checked or saved.
            if (BottomCollectionSelectedItemBicode == null)
                return;

            decimal dBottom = BottomCollectionSelectedItemBicode.bot_hl;
            decimal dTop = BottomCollectionSelectedItemBicode.top_hl;
            if (dBottom != 0)
            {
                if (dBottom > DataEntity.yb_hl)
                {
                    this.DataGridTwoItemsSource.Add(string.Concat(WMCkshInfoIsErrorEntity.C_kjhlSection, ETRIMP_Common.CommonFunctions.RoundDecimal(dBottom, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlUnder, ETRIMP_Common.CommonFunctions.RoundDecimal(dTop, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlLast));
                    return;
                }
            }
            if (dTop != 0)
            {
                if (DataEntity.yb_hl > dTop)
                {
                    this.DataGridTwoItemsSource.Add(string.Concat(WMCkshInfoIsErrorEntity.C_kjhlSection, ETRIMP_Common.CommonFunctions.RoundDecimal(dBottom, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlUnder, ETRIMP_Common.CommonFunctions.RoundDecimal(dTop, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlLast));
                    return;
                }
            }
            // Only a rate inside the allowed range reaches this call, so the range checks can save
            // a rate while CheckAllValue is only validating.
            _dataBizLogic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), WMCkshInfoIsErrorEntity.C_bicode);
        }
        /// <summary>
        /// Mirrors CheckYbHlRange for the sh_ rate with the C_shKjhlSection prefix. Its save call
        /// passes the same third argument as the main one.
        /// </summary>
        void CheckShYbHlRange()
        {
            if (BottomCollectionSelectedItemShBicode == null)
                return;

            decimal dBottom = BottomCollectionSelectedItemShBicode.bot_hl;
            decimal dtop = BottomCollectionSelectedItemShBicode.top_hl;
            if (dBottom != 0)
            {
                if (dBottom > DataEntity.sh_yb_hl)
                {
                    this.DataGridTwoItemsSource.Add(string.Concat(WMCkshInfoIsErrorEntity.C_shKjhlSection, ETRIMP_Common.CommonFunctions.RoundDecimal(dBottom, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlUnder, ETRIMP_Common.CommonFunctions.RoundDecimal(dtop, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlLast));
                    return;
                }
            }
            if (dtop != 0)
            {
                if (DataEntity.sh_yb_hl > dtop)
                {
                    this.DataGridTwoItemsSource.Add(string.Concat(WMCkshInfoIsErrorEntity.C_shKjhlSection, ETRIMP_Common.CommonFunctions.RoundDecimal(dBottom, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlUnder, ETRIMP_Common.CommonFunctions.RoundDecimal(dtop, 5).ToString(), WMCkshInfoIsErrorEntity.C_kjhlLast));
                    return;
                }
            }
            _dataBizLogic.Set_bicode_new_hl(DataEntity.sh_bicode, DataEntity.sh_yb_hl.ToString(), WMCkshInfoIsErrorEntity.C_bicode);
        }
        /// <summary>
        /// The rate applies per 100 units of yb_amt. Example: yb_amt 1000 and yb_hl 650.12 give
        /// 1000 × 650.12 / 100 = 6501.2, stored as 6501.20 after rounding to two places.
        /// </summary>
        void CalcRmbAmt()
        {
            DataEntity.rmb_amt = ETRIMP_Common.CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2);
        }
        void CalcShRmbAmt()
        {
            DataEntity.sh_rmb_amt = ETRIMP_Common.CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2);
        }
        /// <summary>
        /// Any code other than P_rmb_amt checks the sh_ pair. The stored amount is compared with
        /// the same formula as CalcRmbAmt, so a typed or imported value that differs by even 0.01
        /// adds a warning, without marking ErroEntity.
        /// </summary>
        void CheckRmbAmt(string code)
        {
            if (code.Equals(WMCkshInfoIsErrorEntity.P_rmb_amt))
            {
                if (DataEntity.rmb_amt != ETRIMP_Common.CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2))
                {
                    this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_sbHLBiCodeAlert);
                }
            }
            else
            {
                if (DataEntity.sh_rmb_amt != ETRIMP_Common.CommonFunctions.RoundDecimal(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2))
                {
                    this.DataGridTwoItemsSource.Add(WMCkshInfoIsErrorEntity.C_shsbHLBiCodeAlert);
                }
            }
        }
        /// <summary>
        /// The control name selects the action, and it runs only after CheckValue accepts the
        /// value. A currency change refreshes name and rate before the amount is recomputed, so the
        /// new rate is used. A bgd_no change fills from the lookup without checks. Names not listed
        /// do nothing.
        /// </summary>
        void ValueChanged(string PropertyName, string Name)
        {
            if (PropertyName.Equals(WMCkshInfoIsErrorEntity.P_yb_hl))
            {
                CalcRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.P_yb_amt))
            {
                CalcRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.C_ShPrice))
            {
                CalcShRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.P_sh_yb_amt))
            {
                CalcShRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.C_jhfscode))
            {
                SetJhfsName();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.C_bicode))
            {
                SetBicodeRate();
                CalcRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.C_shbicode))
            {
                SetShBicodeRate();
                CalcShRmbAmt();
            }
            else if (PropertyName.Equals(WMCkshInfoIsErrorEntity.P_bgd_no))
            {
                LoadShhxData(true, false);
            }
        }

        /// <summary>
        /// A new ErroEntity on each run clears old marks. Messages added to grid one also mark the
        /// matching ErroEntity field; grid-two messages do not.
        /// </summary>
        protected override void CheckAllValue()
        {

            ErroEntity = new WMCkshInfoIsErrorEntity();

            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);
            // A nonzero count from C_nyyy for this sb_ym is a blocking error on the period.
            if (_dataBizLogic.Get_tab_count(WMCkshInfoIsErrorEntity.C_nyyy, string.Format(WMCkshInfoIsErrorEntity.C_navigName, DataEntity.sb_ym)) > 0)
            {
                base.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_ycgc);
                ErroEntity.sb_ym = true;
            }

            // Zero counts as invalid for every amount and rate checked below.
            if (DataEntity.yb_amt <= 0)
            {
                dataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_ybamtError);
                ErroEntity.yb_amt = true;
            }
            if (DataEntity.yb_hl <= 0)
            {
                dataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_ybhlError);
                ErroEntity.yb_hl = true;
            }
            if (DataEntity.sh_yb_hl <= 0)
            {
                base.DataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_shybhlError);
                ErroEntity.sh_yb_hl = true;
            }
            if (DataEntity.rmb_amt <= 0)
            {
                dataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_rmbamtError);
                ErroEntity.rmb_amt = true;
            }
            if (DataEntity.sh_yb_amt <= 0)
            {
                dataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_shybamtError);
                ErroEntity.sh_yb_amt = true;
            }
            if (DataEntity.sh_rmb_amt <= 0)
            {
                dataGridOneItemsSource.Add(WMCkshInfoIsErrorEntity.C_shrmbamtError);
                ErroEntity.sh_rmb_amt = true;
            }

            // The order-sensitive checks run last. LoadShhxData only checks here and copies
            // nothing into the entity.
            CheckSbYm();
            LoadShhxData(false, true);
            CheckShYbHlRange();
            CheckYbHlRange();
            CheckRmbAmt(WMCkshInfoIsErrorEntity.P_rmb_amt);
            CheckRmbAmt(WMCkshInfoIsErrorEntity.P_sh_rmb_amt);
        }
        /// <summary>
        /// Writes the whole entity as one row. Any exception, including one from building the
        /// dictionary, is logged and shown, and the collection is not refreshed.
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic;
                bool isok = false;
                if (!isDeclare)
                {
                    DataEntity.sb_flag = WMCkshInfoIsErrorEntity.C_submitflag;
                }
                // Only entity values that have a column in _fileds go into the row.
                dic = base.GetDataDic(DataEntity, _fileds);
                // In edit mode, the key comes from KeyValue, not from the entity. In new mode,
                // cksh_ID is the key that Initial generated.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    isok = _dataBizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    dic.Add(KeyFiled, DataEntity.cksh_ID);
                    //添加新的
                    isok = _dataBizLogic.InsertData(dic, TableName) > 0 ? true : false;
                }
                // The list refreshes only after a successful write. Failures are logged and shown.
                if (isok)
                {
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, DataConst_DetailCollectingApp.Msg_OperationFaild);
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a new RelayCommand on every get. It handles events from a TextBox or a
        /// DefinedComboBox, told apart by Sender. Exceptions are logged and not rethrown, so a
        /// failing input ends the handler silently.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(e =>
                {
                    try
                    {
                        if (e.Sender is TextBox)
                        {
                            var txtBox = (TextBox)e.Sender;

                            if (e.EventArgs is KeyEventArgs)
                            {
                                var keyArgs = e.EventArgs as KeyEventArgs;
                                // For the three code boxes, key events other than Return are
                                // ignored. Their lookups run on Enter or on non-key events, not on
                                // every keystroke.
                                if (keyArgs.Key != System.Windows.Input.Key.Return &&
                                    (txtBox.Name.Equals(WMCkshInfoIsErrorEntity.C_jhfscode)
                                    || txtBox.Name.Equals(WMCkshInfoIsErrorEntity.C_shbicode)
                                    || txtBox.Name.Equals(WMCkshInfoIsErrorEntity.C_bicode)))
                                {
                                    return;
                                }
                            }

                            // Formatting is skipped for TextChanged. Indexing _filedsInfo throws
                            // KeyNotFoundException for a box name without an entry, which the
                            // catch below logs.
                            if (e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                            {
                                SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);
                            }

                            // Left-pads sb_no with zeros to at least four characters: "7" becomes
                            // "0007", and "12345" stays as it is. CheckValue below still receives
                            // the unpadded box text.
                            if (txtBox.Name.Equals(WMCkshInfoIsErrorEntity.P_sb_no) && !string.IsNullOrWhiteSpace(txtBox.Text))
                            {
                                DataEntity.sb_no = txtBox.Text.PadLeft(4, '0');
                            }

                            if (base.CheckValue(txtBox.Name, txtBox.Text, false, null, false))
                            {
                                ValueChanged(txtBox.Name, txtBox.Text);
                            }
                        }
                        else if (e.Sender is DefinedComboBox)
                        {
                            // ComboBoxes skip the key filter and formatting and go straight to
                            // CheckValue.
                            var comboBoxBox = (DefinedComboBox)e.Sender;

                            if (base.CheckValue(comboBoxBox.Name, comboBoxBox.Text, false, null, false))
                            {
                                ValueChanged(comboBoxBox.Name, comboBoxBox.Text);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, WMCkshInfoIsErrorEntity.C_lostFocusError);
                    }
                }));
            }
        }
    }
}
