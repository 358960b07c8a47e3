/*
 * Backs an add/edit form for one cksh2_info record: it loads an existing row or prepares a new
 * one, keeps derived fields in step as the user leaves each input, checks the whole entity before
 * saving, and then inserts or updates the row. The constructor loads the column names, the field
 * metadata and the currency and settlement lookup tables once. Initial sets DataEntity, which
 * every setter and helper below reads or writes, so it has to be set before bindings or lost-focus
 * events touch it. LostFocus sends each edited field through CheckValue to OnFieldChanged, which
 * fills in names, rates and RMB amounts. CheckAllValue rebuilds ErroEntity and adds messages to
 * the two base grids, and Submit writes the row and refreshes OverdueViewModel's list when the
 * write succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using Entities.PlatFormEntities;
using Entities.PlatFormEntities.WM;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using ETRIMP_BusinessLogic;


namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public partial class AddUpdCkshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Passed unchanged to CheckWmShFlag during CheckAllValue; nothing else in this class reads
        /// it.
        /// </summary>
        public bool IsDBTS = false;
        /// <summary>
        /// Column names of the target table, read once in the constructor; Submit uses them to pick
        /// which entity values go into the insert or update dictionary.
        /// </summary>
        List<string> tableColNames;
        private OverDueLogic overDueLogic_admin;
        private DetailCollectionBizLogic detailSubmitBiz;

        /// <summary>
        /// Every setter and lookup helper below dereferences this, so clearing a selected item or a
        /// date while it is null would throw.
        /// </summary>
        private cksh2_info _dataEntity;

        /// <summary>
        /// True only while Initial runs, so it marks values being set by code rather than by the
        /// user.
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// Forwarded to Sel_ds_shhx_data_bgd when CheckBgdNo looks up the document number.
        /// </summary>
        public bool isDeclare { get; set; }

        public cksh2_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private WMCkshInfoIsErrorEntity _erroEntity;

        public WMCkshInfoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        private DataTable _tableBottomCollectionBicode;
        private DataTable _tableBottomCollectionJhfscode;
        private ObservableCollection<CurrencyType> _bottomCollectionBicode;
        private CurrencyType _bottomCollectionSelectedItemBiced;
        private ObservableCollection<CurrencyType> _bottomCollectionShBicode;
        private CurrencyType _bottomCollectionSelectedItemShBicode;
        private ObservableCollection<ExchangeSettlement> _bottomCollectionJhfscode;
        private ExchangeSettlement _bottomCollectionSelectedItemJhfscode;
        private DateTime? _textJxsDate;
        private DateTime? _textShDate;

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _bottomCollectionBicode; }
            set
            {
                _bottomCollectionBicode = value;
                RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _bottomCollectionSelectedItemBiced; }
            set
            {
                // Only a null selection touches the entity here: it blanks the currency name and
                // zeroes the rate. A non-null selection leaves biname and yb_hl to LoadBicodeInfo,
                // which runs when the bicode field loses focus.
                _bottomCollectionSelectedItemBiced = value;

                if (_bottomCollectionSelectedItemBiced == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        public ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get { return _bottomCollectionShBicode; }
            set
            {
                _bottomCollectionShBicode = value;
                RaisePropertyChanged("BottomCollectionShBicode");
            }
        }

        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            get { return _bottomCollectionSelectedItemShBicode; }
            set
            {
                // Works like BottomCollectionSelectedItemBicode, but for the sh_ currency fields.
                _bottomCollectionSelectedItemShBicode = value;
                if (_bottomCollectionSelectedItemShBicode == null)
                {
                    DataEntity.sh_biname = string.Empty;
                    DataEntity.sh_yb_hl = 0;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemShBicode");
            }
        }

        public ObservableCollection<ExchangeSettlement> BottomCollectionJhfscode
        {
            get { return _bottomCollectionJhfscode; }
            set
            {
                _bottomCollectionJhfscode = value;
                RaisePropertyChanged("BottomCollectionJhfscode");
            }
        }

        public ExchangeSettlement BottomCollectionSelectedItemJhfscode
        {
            get { return _bottomCollectionSelectedItemJhfscode; }
            set
            {
                _bottomCollectionSelectedItemJhfscode = value;

                // The name comes straight from the selected item, which is unlike the bicode
                // selectors, where the name is looked up from the table.
                if (_bottomCollectionSelectedItemJhfscode != null)
                    DataEntity.jhfsname = _bottomCollectionSelectedItemJhfscode.jhfsname;
                else
                    DataEntity.jhfsname = string.Empty;
                RaisePropertyChanged("BottomCollectionSelectedItemJhfscode");
            }
        }

        public DateTime? TextJxsDate
        {
            get { return _textJxsDate; }
            set
            {
                // A cleared picker stores 1900-01-01 in the entity rather than leaving the
                // previous date behind, so the entity always holds a DateTime.
                _textJxsDate = value;
                if (!value.HasValue)
                    DataEntity.jxs_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.jxs_date = value.Value;
                RaisePropertyChanged("TextJxsDate");
            }
        }

        public DateTime? TextShDate
        {
            get { return _textShDate; }
            set
            {
                // Same rule as TextJxsDate: a null value stores the 1900-01-01 placeholder in
                // sh_date.
                _textShDate = value;
                if (!value.HasValue)
                    DataEntity.sh_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.sh_date = value.Value;
                RaisePropertyChanged("TextShDate");
            }
        }

        /// <summary>
        /// A second DetailCollectionBizLogic instance, separate from detailSubmitBiz: CheckBgdNo
        /// calls is_cksh on this one, while CheckAllValue calls CheckWmShFlag on the other.
        /// </summary>
        private DetailCollectionBizLogic _detailSubmitBiz;
        public AddUpdCkshInfoViewModel()
        {
            this.overDueLogic_admin = new OverDueLogic();
            this.detailSubmitBiz = new DetailCollectionBizLogic();
            this._detailSubmitBiz = new DetailCollectionBizLogic();
            InitializeBaseVM(this);

            TableName = "cksh2_info";
            EntityName = "cksh2_info";
            KeyFiled = "cksh_ID";

            // Field names handed to ResetDataEntiyValue when a new record is started from the
            // previously saved one (see Initial).
            this.continueFields = new string[] { "contractno", "fkr", "fkrq", "ckysd_no", "rmb_amt",
                "bicode", "biname", "yb_amt", "jkfsbm", "jkfsmc", "jhfscode", "jhfsname", "jyjgfsmc",
                "mym", "sh_bicode", "ckbgddm", "sh_yb_amt", "ckkqbm", "ckkqmc", "hwzt", "lxdh", "ax"
            };
            // Must run after TableName is set, because it reads the column list for that table.
            this.tableColNames = overDueLogic_admin.GetTableColNames(this.TableName);

            DetailCollectionBizLogic detailCollectionBiz = new DetailCollectionBizLogic();
            // Per-field metadata keyed by control name; LostFocus indexes it with the TextBox
            // name, so each formatted TextBox needs an entry here.
            _filedsInfo = detailCollectionBiz.LoadEntitiesDictionary(this.EntityName, "cksh2_info");

            #region 业务数据来源
            // The raw DataTable is kept as well as the list built from it, because LoadBicodeInfo
            // and LoadShBicodeInfo read its biname and bot_hl columns directly.
            _tableBottomCollectionBicode = overDueLogic_admin.SelectFromTableName("ds_biname", null);
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(overDueLogic_admin.DataTableToList<CurrencyType>(_tableBottomCollectionBicode));
            // A separate collection over the same CurrencyType items, so the inspection currency
            // selector has its own list instance and selection.
            this.BottomCollectionShBicode = new ObservableCollection<CurrencyType>(this.BottomCollectionBicode);
            _tableBottomCollectionJhfscode = overDueLogic_admin.SelectFromTableName("ds_jhfs", null);
            this.BottomCollectionJhfscode = new ObservableCollection<ExchangeSettlement>(this.overDueLogic_admin.DataTableToList<ExchangeSettlement>(this._tableBottomCollectionJhfscode));
            #endregion
        }

        public override void Initial()
        {
            // Flag raised for the duration of loading and lowered at the end.
            _isInital = true;
            base.IsAllEnabled = true;
            ErroEntity = new WMCkshInfoIsErrorEntity();
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // Edit mode takes the first row matching the key, so KeyValue has to match an
                // existing row or the [0] index throws. The two date properties are set after
                // DataEntity because their setters write back into it.
                DataEntity = overDueLogic_admin.QueryEntityByColum<cksh2_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                this.TextJxsDate = DataEntity.jxs_date;
                this.TextShDate = DataEntity.sh_date;
            }
            else
            {
                // Add mode with no entity in memory: if a previous key is known, that record is
                // reloaded so its values can seed the new one.
                if (DataEntity == null && LastKeyValue != null && !string.IsNullOrEmpty(LastKeyValue.ToString()))
                {
                    DataEntity = overDueLogic_admin.QueryEntityByColum<cksh2_info>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }

                // Nothing to copy from: a blank entity whose declaration year-month defaults to
                // the current month, for example 202405, with both dates cleared to the 1900-01-01
                // placeholder.
                if (DataEntity == null)
                {
                    DataEntity = new cksh2_info();
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    TextJxsDate = null;
                    TextShDate = null;
                }
                else
                {
                    // The carried-over entity is reset according to continueFields. The jxs date
                    // is then cleared while sh_date is kept from the previous record.
                    ResetDataEntiyValue(DataEntity, this.continueFields);
                    TextJxsDate = null;
                    this.TextShDate = DataEntity.sh_date;
                }
                // A new GUID is the primary key in both add branches; Submit adds it to the insert
                // dictionary.
                DataEntity.cksh_ID = Guid.NewGuid().ToString();
            }

            this._isInital = false;
        }

        private void CheckSbYm()
        {
            DateTime date;
            // Only six-character values are checked; any other length returns without a message or
            // flag.
            if (DataEntity.sb_ym.Length != 6)
                return;

            // "202413" is six characters but fails to parse because 13 is not a month, so it is
            // flagged here and the year checks are skipped.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out date))
            {
                base.DataGridOneItemsSource.Add("申报年月不是日期格式yyyyMM");
                ErroEntity.sb_ym = true;
                return;
            }

            // Only the year is compared. In 2024 any 2026 value is flagged, while 2025 passes.
            if (date.Year > DateTime.Now.Year + 1)
            {
                base.DataGridOneItemsSource.Add(string.Format("申报年份为{0}，申报年份超", DateTime.Now.ToString("yyyyMM")));
                ErroEntity.sb_ym = true;
            }

            // Parses but is before 2000, for example "199912"; it gets the same format message and
            // flag.
            if (date.Year < 2000)
            {
                base.DataGridOneItemsSource.Add("申报年月不是日期格式yyyyMM");
                ErroEntity.sb_ym = true;
            }
        }

        public void sb_ym_pc_fv()
        {
            // Counts rows with the same year-month and batch. Nulls count as empty strings and
            // single quotes are doubled inside the literal. A hit only adds a message to the
            // second grid and sets no error flag.
            if (overDueLogic_admin.Get_tab_count(this.TableName, "sb_ym='" + (DataEntity.sb_ym ?? "").Replace("'", "''") + "' and sb_pc='"
                + (DataEntity.sb_pc ?? "").Replace("'", "''") + "'") > 0)
                base.DataGridTwoItemsSource.Add("[同一报关单的申报年月、批次、商品货币、原币汇率]在[内部单证标识]中已经存在！");
        }

        public void CheckYmPcSh()
        {
            // Runs the same count condition as sb_ym_pc_fv, but a hit goes to the first grid and
            // flags both sb_ym and sb_pc.
            if (overDueLogic_admin.Get_tab_count(this.TableName, "sb_ym='" + (DataEntity.sb_ym ?? "").Replace("'", "''") + "' and sb_pc='"
                + (DataEntity.sb_pc ?? "").Replace("'", "''") + "'") > 0)
            {
                base.DataGridOneItemsSource.Add("同一报关单的申报年月、批次、商品货币、原币汇率]在其他临报地单【商检】中已存在！");
                ErroEntity.sb_ym = true;
                ErroEntity.sb_pc = true;
            }
        }

        /// <summary>
        /// setInvNo copies the invoice number found for the document; checkBgdNo runs the format
        /// and duplicate checks. CheckAllValue passes (false, true) and the rmb_amt lost-focus path
        /// passes (true, false).
        /// </summary>
        private void CheckBgdNo(bool setInvNo, bool checkBgdNo)
        {
            if (checkBgdNo)
            {
                // Under 21 characters, only the length message is given and the character checks
                // are skipped.
                if (DataEntity.bgd_no.Length < 21)
                {
                    DataGridOneItemsSource.Add("报关单号长度不足21位！");
                    ErroEntity.bgd_no = true;
                }
                else
                {
                    // On a 21-character number, index 18 must be "H" and indices 19–20 must not be
                    // "38"; both failures can be reported together.
                    if (DataEntity.bgd_no.Substring(19, 2) == "38")
                    {
                        DataGridOneItemsSource.Add("报关单号为预归类暂存单号！");
                        ErroEntity.bgd_no = true;
                    }

                    if (DataEntity.bgd_no.Substring(18, 1) != "H")
                    {
                        DataGridOneItemsSource.Add("报关单号18位不等于H");
                        ErroEntity.bgd_no = true;
                    }
                }

                // Runs whatever the length check said. A match adds a message to the second grid
                // without setting an error flag.
                if (overDueLogic_admin.Chk_bgd_no_rep(this.TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    DataGridTwoItemsSource.Add("该暂存单的报关单号在CKSH2_INFO表中已存在！");
                }
            }

            // The lookup runs on both paths. When checkBgdNo is false, only the invoice copy below
            // has any effect.
            using (DataSet ds = overDueLogic_admin.Sel_ds_shhx_data_bgd(DataEntity.bgd_no, isDeclare))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    string invNo = ds.Tables[0].Rows[0]["ckysd_no"].ToString();
                    // An empty invoice number in the found row leaves inv_no unchanged. When no
                    // row is found at all, inv_no is cleared.
                    if (setInvNo && !string.IsNullOrWhiteSpace(invNo))
                        DataEntity.inv_no = invNo;
                }
                else if (setInvNo)
                {
                    DataEntity.inv_no = string.Empty;
                }

                if (checkBgdNo && _detailSubmitBiz.is_cksh(DataEntity.sb_ym))
                    DataGridTwoItemsSource.Add("报关单已经核销，临报单金额不能小于该单位核销后剩余的金额");
            }
        }

        private void LoadBicodeInfo()
        {
            // Finds the lookup rows whose bicode equals the entity's. The match uses object
            // Equals, so a DBNull cell never matches.
            EnumerableRowCollection<DataRow> list = _tableBottomCollectionBicode.AsEnumerable().Where(IsBicodeRow);
            if (list.Count() != 0)
            {
                string newBiname = list.First()["biname"].ToString();
                // A rate left from a different currency is dropped first.
                if (!string.IsNullOrEmpty(DataEntity.biname) && DataEntity.biname != newBiname)
                    DataEntity.yb_hl = 0;
                DataEntity.biname = newBiname;
                if (DataEntity.yb_hl != 0)
                    return;

                //检查合同原币汇率上限
                Dictionary<string, object> variables = new Dictionary<string, object>();
                // The lookup key named contractno carries the jxs date as yyyyMM. A placeholder
                // date of 1900-01-01 becomes "190001".
                variables.Add("contractno", DataEntity.jxs_date.ToString("yyyyMM"));
                variables.Add("bicode", DataEntity.bicode);

                DataTable getTable = overDueLogic_admin.SelectFromTableName("v_ht_yb_hl", variables);
                // The first row's yb_hl is preferred; when the view returns no rows, the currency
                // row's bot_hl is used instead.
                if (getTable.Rows.Count > 0)
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(getTable.Rows[0]["yb_hl"].ToString());
                else
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(list.First()["bot_hl"].ToString());
            }
            else
            {
                // An unknown code blanks the name and zeroes the rate, which later makes
                // CheckAllValue flag yb_hl.
                DataEntity.biname = "";
                DataEntity.yb_hl = 0;
            }
        }

        private void LoadShBicodeInfo()
        {
            EnumerableRowCollection<DataRow> list = _tableBottomCollectionBicode.AsEnumerable().Where(IsShBicodeRow);

            if (list.Count() == 0)
            {
                DataEntity.sh_biname = "";
                DataEntity.sh_yb_hl = 0;
                return;
            }

            // Unlike LoadBicodeInfo, the name is replaced without first zeroing the rate, so any
            // nonzero sh_yb_hl is kept across a change of code.
            DataEntity.sh_biname = list.First()["biname"].ToString();
            if (DataEntity.sh_yb_hl != 0)
                return;

            //检查合同原币汇率上限
            Dictionary<string, object> variables = new Dictionary<string, object>();
            // Same date-based key as LoadBicodeInfo, paired with the inspection currency code.
            variables.Add("contractno", DataEntity.jxs_date.ToString("yyyyMM"));
            variables.Add("bicode", DataEntity.sh_bicode);

            DataTable getTable = overDueLogic_admin.SelectFromTableName("v_ht_yb_hl", variables);
            if (getTable.Rows.Count > 0)
                DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(getTable.Rows[0]["yb_hl"].ToString());
            else
                DataEntity.sh_yb_hl = CommonFunctions.ToDecimal(list.First()["bot_hl"].ToString());
        }

        private void LoadJhfsname()
        {
            // Fills jhfsname from the cached settlement table; an unmatched code blanks it.
            EnumerableRowCollection<DataRow> countTable = _tableBottomCollectionJhfscode.AsEnumerable().Where(IsJhfscodeRow);
            if (countTable.Count() != 0)
            {
                DataEntity.jhfsname = countTable.First()["jhfsname"].ToString();
            }
            else
            {
                DataEntity.jhfsname = string.Empty;
            }
        }

        private void CheckYbHlRange()
        {
            // The bounds come from the bound selection, not from the cached table, so with nothing
            // selected the range check is skipped.
            if (BottomCollectionSelectedItemBicode == null)
                return;

            decimal hlValue = BottomCollectionSelectedItemBicode.bot_hl;
            decimal topHlValue = BottomCollectionSelectedItemBicode.top_hl;

            // A zero bound means "no bound on that side". With bot 600, top 700: yb_hl 650 passes,
            // 720 and 590 both add the message, and with bot 0 only the upper limit applies.
            if ((hlValue != 0 && hlValue > DataEntity.yb_hl) || (topHlValue != 0 && DataEntity.yb_hl > topHlValue))
            {
                DataGridTwoItemsSource.Add("原币折美币汇率显示为" + CommonFunctions.RoundDecimal(hlValue, 5).ToString() + "--->"
                    + CommonFunctions.RoundDecimal(topHlValue, 5).ToString() + "！");
            }
            else
            {
                // An in-range rate is written back through Set_bicode_new_hl for this currency
                // code. An out-of-range rate is only reported.
                overDueLogic_admin.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
            }
        }

        private void CheckShYbHlRange()
        {
            if (BottomCollectionSelectedItemShBicode == null)
                return;

            decimal hlValue = BottomCollectionSelectedItemShBicode.bot_hl;
            decimal topHlValue = BottomCollectionSelectedItemShBicode.top_hl;

            // Same bounds rule as CheckYbHlRange, applied to sh_yb_hl with the inspection
            // currency's selected item.
            if ((hlValue != 0 && hlValue > DataEntity.sh_yb_hl) || (topHlValue != 0 && DataEntity.sh_yb_hl > topHlValue))
            {
                DataGridTwoItemsSource.Add("商检原币折美币汇率显示为" + CommonFunctions.RoundDecimal(hlValue, 5).ToString() + "--->"
                    + CommonFunctions.RoundDecimal(topHlValue, 5).ToString() + "！");
            }
            else
            {
                overDueLogic_admin.Set_bicode_new_hl(DataEntity.sh_bicode, DataEntity.sh_yb_hl.ToString(), "bicode");
            }
        }

        private void CalcRmbAmt()
        {
            // The rate is applied per 100 units: yb_amt 1000 at yb_hl 650.5 gives 1000 × 650.5 /
            // 100 = 6505.00, rounded to 2 places.
            this.DataEntity.rmb_amt = ((this.DataEntity.yb_amt * this.DataEntity.yb_hl) / 100).RoundDecimal(2);
        }

        private void CalcShRmbAmt()
        {
            // Same formula for the inspection amounts: sh_yb_amt 200 at sh_yb_hl 712.34 gives
            // 1424.68.
            this.DataEntity.sh_rmb_amt = ((this.DataEntity.sh_yb_amt * this.DataEntity.sh_yb_hl) / 100).RoundDecimal(2);
        }

        private void CheckRmbAmt(string b)
        {
            // "bgd_no" selects the main pair; any other value checks the sh_ pair. The stored RMB
            // amount is recomputed with the calculation formula and compared exactly, so a
            // hand-edited rmb_amt that differs by 0.01 is reported.
            if (b == "bgd_no")
            {
                if (DataEntity.rmb_amt != ((DataEntity.yb_amt * DataEntity.yb_hl) / 100).RoundDecimal(2))
                    DataGridTwoItemsSource.Add("报关单号：合同金额不能为0");
            }
            else
            {
                if (DataEntity.sh_rmb_amt != ((DataEntity.sh_yb_amt * DataEntity.sh_yb_hl) / 100).RoundDecimal(2))
                    DataGridTwoItemsSource.Add("商检：合同金额不能为0");
            }
        }

        private void OnFieldChanged(string b, string c)
        {
            // Amount and rate edits only recompute RMB. Code edits first reload the name and rate
            // and then recompute, so the new rate is used.
            switch (b)
            {
                case "yb_amt":
                    this.CalcRmbAmt();
                    break;
                case "yb_hl":
                    this.CalcRmbAmt();
                    break;
                case "sh_yb_amt":
                    this.CalcShRmbAmt();
                    break;
                case "sh_yb_hl":
                    this.CalcShRmbAmt();
                    break;
                case "jhfscode":
                    LoadJhfsname();
                    break;
                case "bicode":
                    LoadBicodeInfo();
                    this.CalcRmbAmt();
                    break;
                case "sh_bicode":
                    LoadShBicodeInfo();
                    this.CalcShRmbAmt();
                    break;
                case "rmb_amt":
                    // Leaving the RMB field only refreshes inv_no from the document lookup; the
                    // document-number checks are skipped.
                    CheckBgdNo(true, false);
                    break;
            }
        }

        protected override void CheckAllValue()
        {
            // A new error entity clears every flag from the previous run, and the checks below set
            // flags again on this instance.
            ErroEntity = new WMCkshInfoIsErrorEntity();

            // Generic field checks and the shared inspection-flag checks run before the amount
            // checks, so their messages come first in the grid.
            base.BaseAllFiledCheck(this.DataEntity, true, ErroEntity, false);
            detailSubmitBiz.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity, IsDBTS);

            // Each amount and rate must be strictly positive; zero and negative values get the
            // same message and flag.
            if (this.DataEntity.yb_amt <= 0) { base.DataGridOneItemsSource.Add("临报金额不能为0"); ErroEntity.yb_amt = true; }
            if (this.DataEntity.yb_hl <= 0) { base.DataGridOneItemsSource.Add("原币汇率不能为0"); ErroEntity.yb_hl = true; }
            if (this.DataEntity.sh_yb_hl <= 0) { base.DataGridOneItemsSource.Add("商检原币汇率不能为0"); ErroEntity.sh_yb_hl = true; }
            if (this.DataEntity.rmb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("【原币金额×原币兑人民币汇率】得出的【人民币金额】为0！");
                ErroEntity.rmb_amt = true;
            }
            if (this.DataEntity.sh_yb_amt <= 0) { base.DataGridOneItemsSource.Add("商检临报金额不能为0"); ErroEntity.sh_yb_amt = true; }
            if (this.DataEntity.sh_rmb_amt <= 0)
            {
                base.DataGridOneItemsSource.Add("【商检原币金额×商检原币兑人民币汇率】得出的【商检人民币金额】为0！");
                ErroEntity.sh_rmb_amt = true;
            }

            // The record-level checks run last, on the amounts as they stand; nothing here
            // recomputes rmb_amt or sh_rmb_amt.
            CheckSbYm();
            sb_ym_pc_fv();
            CheckYmPcSh();
            CheckBgdNo(false, true);
            CheckShYbHlRange();
            CheckYbHlRange();
            CheckRmbAmt("bgd_no");
            CheckRmbAmt("sh_bgd_no");
        }

        protected override void Submit()
        {
            try
            {
                bool flag = false;
                // Only entity values whose names are in tableColNames are written.
                Dictionary<string, object> DBHelper = base.GetDataDic(this.DataEntity, this.tableColNames);
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // Insert mode: the GUID generated in Initial becomes the key.
                    DBHelper.Add(this.KeyFiled, this.DataEntity.cksh_ID);
                    flag = this.overDueLogic_admin.InsXXData(DBHelper, this.TableName) > 0;
                }
                else
                {
                    // Update mode overwrites whatever key value the entity holds with the key the
                    // form was opened with.
                    DBHelper[this.KeyFiled] = this.KeyValue;
                    flag = this.overDueLogic_admin.UpdXXData(DBHelper, this.TableName, this.KeyFiled) > 0;
                }
                // The list is refreshed only when at least one row was affected. Exceptions are
                // logged and rethrown, so a failed save leaves the form open.
                if (flag)
                {
                    OverdueViewModel.instance.RefreshCollectionWuxx(this.DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            { ex.WriteExceptionLog("AddUpdCkshInfoViewModel AddNewCkshInfo"); throw; }
        }

        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                // A new command object is built each time the property is read.
                return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(new System.Action<ElraDor.Interactivity.ExCommandParameter>(this.LostFocus));
            }
        }

        private bool IsBicodeRow(DataRow j)
        {
            return j["bicode"].Equals(DataEntity.bicode);
        }

        private bool IsShBicodeRow(DataRow j)
        {
            return j["bicode"].Equals(DataEntity.sh_bicode);
        }

        private bool IsJhfscodeRow(DataRow j)
        {
            return j["jhfscode"].Equals(DataEntity.jhfscode);
        }

        private void LostFocus(ElraDor.Interactivity.ExCommandParameter ex_e)
        {
            try
            {
                if (ex_e.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)ex_e.Sender;
                    if (ex_e.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyEventArgs = ex_e.EventArgs as KeyEventArgs;
                        // On those three code fields, keys other than Return end the handler here,
                        // so lookups run only on Return or when the field loses focus without a
                        // key event.
                        if (keyEventArgs.Key != Key.Return)
                        {
                            if (textBox.Name == "jhfscode" || textBox.Name == "sh_bicode" || textBox.Name == "bicode")
                                return;
                        }
                    }

                    // Text-changed events skip SetFormatValue; other events, such as key presses
                    // and focus loss, format the value into the entity first.
                    if (ex_e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }

                    if (textBox.Name == "fkrq" && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        // The fkrq text is left-padded with zeros into sb_no: "7" becomes "0007",
                        // and four or more characters are left as they are.
                        DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                    }
                    else if (textBox.Name == "fkr" && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        string str = textBox.Text;
                        // Any character outside 0–9 and A–Z clears sb_pc and returns, which skips
                        // CheckValue and OnFieldChanged for this edit.
                        for (int index = 0; index < str.Length; index++)
                        {
                            char ch = str[index];
                            bool isDigit = ch >= '0' && ch <= '9';
                            bool isUpper = ch >= 'A' && ch <= 'Z';
                            if (!isDigit && !isUpper)
                            {
                                DataEntity.sb_pc = string.Empty;
                                return;
                            }
                        }

                        // A single letter such as "A" gives sb_pc "AH".
                        if (textBox.Text.Length == 1 && !char.IsNumber(textBox.Text[0]))
                        {
                            DataEntity.sb_pc = textBox.Text + "H";
                        }
                        else if (textBox.Text.Length != 0)
                        {
                            // Otherwise the existing sb_pc is left-padded with H up to two
                            // characters: "5" becomes "H5", and an empty value becomes "HH".
                            while (DataEntity.sb_pc.Length < 2)
                            {
                                DataEntity.sb_pc = "H" + DataEntity.sb_pc;
                            }
                        }

                        // A digit followed by a letter, for example "3B", clears sb_pc after the
                        // padding above.
                        if (textBox.Text.Length == 2 && char.IsNumber(textBox.Text[0]) && !char.IsNumber(textBox.Text[1]))
                        {
                            DataEntity.sb_pc = string.Empty;
                        }
                    }

                    // Derived fields are updated only when CheckValue accepts the text.
                    if (base.CheckValue(textBox.Name, textBox.Text, false, null, false))
                        OnFieldChanged(textBox.Name, textBox.Text);
                }
                else if (ex_e.Sender is DefinedComboBox)
                {
                    DefinedComboBox definedComboBox = (DefinedComboBox)ex_e.Sender;
                    if (base.CheckValue(definedComboBox.Name, definedComboBox.Text, false, null, false))
                        OnFieldChanged(definedComboBox.Name, definedComboBox.Text);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed lost-focus step leaves the form
                // open with whatever the entity already holds.
                ex.WriteExceptionLog("AddUpdCkshInfoViewModel LostFocus");
            }
        }
    }
}
