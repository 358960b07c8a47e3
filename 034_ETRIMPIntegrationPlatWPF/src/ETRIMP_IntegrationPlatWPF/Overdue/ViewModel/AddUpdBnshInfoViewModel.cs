/*
 * Backs a WPF add/edit form for one bnsh2_info record. The constructor loads the currency and
 * reason-code lookup tables, and Initial prepares the entity for editing or for a new entry. As
 * the user leaves a text box or combo box, OnLostFocus normalises the value and sends it through
 * OnFieldChanged, which fills dependent fields from the lookups or recalculates amounts.
 * CheckAllValue runs the full validation, writing messages to two grids and flags to ErroEntity.
 * Submit then inserts or updates the row and refreshes the Overdue list.
 */
using ETRIMP_BusinessLogic;
using Entities;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Entities.PlatFormEntities.WM;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Combobox;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class AddUpdBnshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Passed to CheckWmShFlag during CheckAllValue to choose how that check runs.
        /// </summary>
        public bool IsDBTS;

        /// <summary>
        /// Column names of bnsh2_info, read once in the constructor; Submit uses them to choose
        /// which entity values go into the insert or update dictionary.
        /// </summary>
        List<string> keys;
        OverDueLogic logic = new OverDueLogic();
        DetailCollectionBizLogic dcbl = new DetailCollectionBizLogic();
        private bnsh2_info dataEntity;

        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        public bnsh2_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        private WMBnshInfoIsErrorEntity errorEntity;

        public WMBnshInfoIsErrorEntity ErroEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; this.RaisePropertyChanged("ErroEntity"); }
        }

        private DataTable dt;
        private DataTable dt1;

        /// <summary>
        /// Lookup list for the original-currency combo box, built from the ds_bnsh_hl rows held in
        /// dt.
        /// </summary>
        private ObservableCollection<CurrencyType> bottomCollectionBicode;

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return bottomCollectionBicode; }
            set
            {
                bottomCollectionBicode = value;
                this.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        private CurrencyType bottomCollectionSelectedItemBicode;

        /// <summary>
        /// Clearing the currency also zeroes the rate, so LoadBicodeRate will look up a fresh rate
        /// for the next currency.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return bottomCollectionSelectedItemBicode; }
            set
            {
                bottomCollectionSelectedItemBicode = value;

                if (bottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        private ObservableCollection<CurrencyType> bottomCollectionShBicode;

        public ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get { return bottomCollectionShBicode; }
            set
            {
                bottomCollectionShBicode = value;
                this.RaisePropertyChanged("BottomCollectionShBicode");
            }
        }

        private CurrencyType bottomCollectionSelectedItemShBicode;

        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            get { return bottomCollectionSelectedItemShBicode; }
            set
            {
                bottomCollectionSelectedItemShBicode = value;

                if (bottomCollectionSelectedItemShBicode == null)
                {
                    DataEntity.sh_biname = string.Empty;
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemShBicode");
            }
        }

        private ObservableCollection<CantExchangeCode> bottomCollectionBnshcode;

        public ObservableCollection<CantExchangeCode> BottomCollectionBnshcode
        {
            get { return bottomCollectionBnshcode; }
            set
            {
                bottomCollectionBnshcode = value;
                this.RaisePropertyChanged("BottomCollectionBnshcode");
            }
        }

        private CantExchangeCode bottomCollectionSelectedItemBnshcode;

        /// <summary>
        /// Picking a reason code copies its code onto the entity and fills bnsh_yy and zm_type from
        /// dt1; clearing the choice empties only zm_type.
        /// </summary>
        public CantExchangeCode BottomCollectionSelectedItemBnshcode
        {
            get { return bottomCollectionSelectedItemBnshcode; }
            set
            {
                bottomCollectionSelectedItemBnshcode = value;

                if (bottomCollectionSelectedItemBnshcode == null)
                {
                    DataEntity.zm_type = string.Empty;
                }
                else
                {
                    DataEntity.bnsh_yycd = bottomCollectionSelectedItemBnshcode.bnshcode;
                    LoadBnshYycd();
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemBnshcode");
            }
        }

        /// <summary>
        /// Separate instance used by CheckBgdNo for the is_cksh check.
        /// </summary>
        DetailCollectionBizLogic checkLogic = new DetailCollectionBizLogic();

        private DateTime? textHtshDate;

        public DateTime? TextHtshDate
        {
            get { return textHtshDate; }
            // A date in 1900 or earlier blanks the displayed box, but the entity still receives
            // that date. An empty box stores 1900-01-01 on the entity.
            set
            {
                textHtshDate = value;

                if (value.HasValue)
                {
                    if (value.Value.Year <= 1900)
                    {
                        textHtshDate = null;
                    }

                    DataEntity.htsh_date = value.Value;
                }
                else
                {
                    DataEntity.htsh_date = new DateTime(1900, 1, 1);
                }

                this.RaisePropertyChanged("TextHtshDate");
            }
        }

        private DateTime? textJxsDate;

        public DateTime? TextJxsDate
        {
            get { return textJxsDate; }
            // An empty box stores 1900-01-01 on the entity. LoadBicodeRate formats this date as
            // yyyyMM, so with no date it queries month 190001.
            set
            {
                textJxsDate = value;

                if (!value.HasValue)
                {
                    DataEntity.jxs_date = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.jxs_date = value.Value;
                }

                this.RaisePropertyChanged("TextJxsDate");
            }
        }

        /// <summary>
        /// Loads both lookup tables and the table metadata once. dt and dt1 are kept for the later
        /// lookups by code, keys is used by Submit, and _filedsInfo is read by OnLostFocus.
        /// </summary>
        public AddUpdBnshInfoViewModel()
        {
            dt = logic.SelectFromTableName("select * from ds_bnsh_hl", null);

            BottomCollectionBicode =
                new ObservableCollection<CurrencyType>(logic.DataTableToList<CurrencyType>(dt));

            // A separate collection with the same items, so the two currency combo boxes can hold
            // different selections.
            BottomCollectionShBicode =
                new ObservableCollection<CurrencyType>(BottomCollectionBicode);

            TableName = "bnsh2_info";
            EntityName = "ETRIMP_IntegrationPlatformEntities.WM.bnsh2_info";
            KeyFiled = "bnsh_ID";

            keys = logic.GetTableColNames(TableName);

            dt1 = logic.SelectFromTableName("select * from ds_bnsh_yycd", null);

            BottomCollectionBnshcode =new ObservableCollection<CantExchangeCode>(logic.DataTableToList<CantExchangeCode>(dt1));

            var dcbl = new DetailCollectionBizLogic();
             _filedsInfo = dcbl.LoadEntitiesDictionary(this.EntityName, "bnsh2_info_key");

            // Field names handed to ResetDataEntiyValue when Initial prepares the next entry from
            // the previous one.
            this.continueFields = new[] {
                "sb_ym", "sb_pc", "sb_no", "inv_no", "bgd_no",
                "bicode", "biname", "yb_amt", "sh_bicode", "sh_biname",
                "yb_m_dj", "bnsh_yycd", "bnsh_yy", "zm_type", "bnsh_des",
                "cntno"
            };
        }

        /// <summary>
        /// Takes one of three paths. With KeyValue set, the stored record is loaded for editing and
        /// keeps its ID. Otherwise the previous entity, or the one loaded by LastKeyValue, is
        /// reused through ResetDataEntiyValue. With neither, a blank entity is created for the
        /// current year-month. Both add paths end with a new GUID key.
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            IsAllEnabled = true;
            ErroEntity = new WMBnshInfoIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Takes the first row returned for the key, then pushes its dates through the date
                // setters so the boxes show them.
                DataEntity = logic.QueryEntityByColum<bnsh2_info>(TableName, KeyFiled, KeyValue)[0];

                TextJxsDate = DataEntity.jxs_date;
                TextHtshDate = DataEntity.htsh_date;
                _isInital = false;

                return;
            }

            if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                DataEntity = logic.QueryEntityByColum<bnsh2_info>(TableName, KeyFiled, LastKeyValue)[0];
            }

            if (DataEntity != null)
            {
                ResetDataEntiyValue(DataEntity, continueFields);
                TextJxsDate = null;
                // The contract date carries over to the next entry, but the other date box is
                // cleared.
                TextHtshDate = DataEntity.htsh_date;
            }
            else
            {
                DataEntity = new bnsh2_info();
                DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                TextJxsDate = null;
                TextHtshDate = null;
            }

            DataEntity.bnsh_ID = Guid.NewGuid().ToString();
            _isInital = false;

        }

        /// <summary>
        /// 申报日期检验
        /// </summary>
        private void CheckSbDateFormat()
        {
            if (DataEntity.sb_ym.Length != 6) return;

            DateTime sbDate;

            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out sbDate))
            {
                this.DataGridOneItemsSource.Add("*申报日期格式不正确,必须为yyyy-MM-dd");
                ErroEntity.sb_ym = true;
                return;
            }

            // Only the year is compared, so any month of next year passes, but a year two past the
            // current one is flagged.
            if (sbDate.Year > DateTime.Now.Year + 1)
            {
                this.DataGridOneItemsSource.Add(string.Format("*申报日期不能大于当前日期一年({0})", DateTime.Now.ToString("yyyy")));
                ErroEntity.sb_ym = true;
            }

            if (sbDate.Year < 2000)
            {
                this.DataGridOneItemsSource.Add("*申报日期格式不正确,必须为yyyy-MM-dd");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside the quoted literals of the filter
        /// strings built below. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 年月对比年月-单表头额度占用--对比
        /// </summary>
        public void sb_ym_pc_fv()
        {
            if (logic.Get_tab_count(TableName, "sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "'") > 0)
            {
                DataGridTwoItemsSource.Add("*企业年月批次存在申报的报关单,参数错误!");
            }
        }


        /// <summary>
        /// 年月批次重复检查
        /// </summary>
        public void CheckYmPcSh()
        {
            if (logic.Get_tab_count(TableName, "sb_ym='" + SqlText(DataEntity.sb_ym) + "' and sb_pc='" + SqlText(DataEntity.sb_pc) + "'") > 0)
            {
                this.DataGridOneItemsSource.Add("*该年月批次已存在记录");
                this.ErroEntity.sb_ym = true;
                this.ErroEntity.sb_pc = true;
            }
        }

        /// <summary>
        /// 根据币种取币种名称和原币汇率
        /// </summary>
        private void LoadBicodeRate()
        {
            var rows = dt.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.bicode));

            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            string newBiname = rows.First()["biname"].ToString();
            // A rate left from a different currency is dropped first.
            if (!string.IsNullOrEmpty(DataEntity.biname) && DataEntity.biname != newBiname)
            {
                DataEntity.yb_hl = 0;
            }
            DataEntity.biname = newBiname;

            // A rate that is already nonzero is kept, so a rate typed by hand is not overwritten
            // when the same currency is re-entered. The currency selection setter resets yb_hl to 0
            // when it is cleared.
            if (DataEntity.yb_hl != 0) return;

            var dic = new Dictionary<string, object>();
            dic.Add("sb_ym", DataEntity.jxs_date.ToString("yyyyMM"));
            dic.Add("bicode", DataEntity.bicode);

            var dttt = logic.SelectFromTableName("ds_yb_hl", dic);

            if (dttt.Rows.Count > 0)
            {
                DataEntity.yb_hl = CommonFunctions.ToDecimal(dttt.Rows[0]["yb_hl"].ToString());
                return;
            }

            DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["hl"].ToString());
        }

        /// <summary>
        /// Fills the settlement currency name from dt. An unknown code leaves an empty name.
        /// </summary>
        private void LoadShBiname()
        {
            var rows = dt.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.sh_bicode));

            if (rows.Count() != 0)
            {
                DataEntity.sh_biname = rows.First()["biname"].ToString();
                return;
            }

            DataEntity.sh_biname = string.Empty;
        }

        /// <summary>
        /// Copies yycd and z_type from the first ds_bnsh_yycd row whose bnshcode matches. With no
        /// match, both fields are emptied.
        /// </summary>
        private void LoadBnshYycd()
        {
            var rows = dt1.AsEnumerable().Where(row => row["bnshcode"].Equals(DataEntity.bnsh_yycd));

            if (rows.Count() != 0)
            {
                DataEntity.bnsh_yy = rows.First()["yycd"].ToString();
                DataEntity.zm_type = rows.First()["z_type"].ToString();

                return;
            }

            DataEntity.bnsh_yy = string.Empty;
            DataEntity.zm_type = string.Empty;
        }

        /// <summary>
        /// 合理性检验
        /// </summary>
        private void CheckYbHlRange()
        {
            if (this.BottomCollectionSelectedItemBicode == null) return;

            decimal wsh_jsh_less = BottomCollectionSelectedItemBicode.bot_hl;
            decimal wsh_jsh_high = BottomCollectionSelectedItemBicode.top_hl;

            if ((wsh_jsh_less != 0 && wsh_jsh_less > DataEntity.yb_hl)
                || (wsh_jsh_high != 0 && DataEntity.yb_hl > wsh_jsh_high))
            {
                this.DataGridTwoItemsSource.Add("*原币汇率应在" +
                            CommonFunctions.RoundDecimal(wsh_jsh_less, 5) + "~" +
                            CommonFunctions.RoundDecimal(wsh_jsh_high, 5) + "之间");
                return;
            }

            logic.Set_bicode_new_hl(DataEntity.bicode,
                DataEntity.yb_hl.ToString(),
                "bicode");
        }

        /// <summary>
        /// 计算人民币金额
        /// </summary>
        private void CalcRmbAmt()
        {

            DataEntity.rmb_amt = CommonFunctions.RoundDecimal((DataEntity.yb_amt*DataEntity.yb_hl)/100, 2);

        }

        /// <summary>
        /// Recomputes the amount as CalcRmbAmt does and reports a stored rmb_amt that differs, for
        /// example after manual entry. It acts only when called with "rmb_amt".
        /// </summary>
        private void CheckRmbAmt(string name)
        {
            if (!name.Equals("rmb_amt")) return;

            if (DataEntity.rmb_amt
                != CommonFunctions.RoundDecimal((DataEntity.yb_amt*DataEntity.yb_hl)/100, 2))
            {
                this.DataGridTwoItemsSource.Add("*备案本支票或保函金额与计算机的币种第一臂的支票或保函金额不同");
            }
        }

        /// <summary>
        /// 特定与文本集合发生变化检验
        /// </summary>
        /// <param name="name"></param>
        /// <param name="text"></param>
        private void OnFieldChanged(string name, string text)
        {
            if (name.Equals("yb_amt") || name.Equals("yb_hl"))
            {
                CalcRmbAmt();
                return;
            }

            if (name.Equals("bnsh_yycd"))
            {
                LoadBnshYycd();
                return;
            }

            if (name.Equals("bicode"))
            {
                LoadBicodeRate();

                CalcRmbAmt();

                return;
            }

            if (name.Equals("sh_bicode"))
            {
                LoadShBiname();
                return;
            }

            if (name.Equals("bgd_no"))
            {
                CheckBgdNo(true, false);
                return;
            }

            if (name.Equals("ysh_yb_amt") || name.Equals("wsh_yb_amt"))
            {
                CalcWshBl(name);
            }
        }

        /// <summary>
        /// Starts from a fresh ErroEntity so flags from an earlier run do not linger. In this
        /// class, messages added to the first grid are paired with an error flag, while second-grid
        /// messages carry no flag.
        /// </summary>
        protected override void CheckAllValue()
        {
            ErroEntity = new WMBnshInfoIsErrorEntity();

            BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            dcbl.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity, IsDBTS);

            if (DataEntity.yb_amt <= 0)
            {
                dataGridOneItemsSource.Add("中报:原币金额必须大于0");
                this.ErroEntity.yb_amt = true;
            }

            if (DataEntity.yb_hl <= 0)
            {
                dataGridOneItemsSource.Add("*原币汇率不能为空");
                this.ErroEntity.yb_hl = true;
            }

            if (DataEntity.rmb_amt <= 0)
            {
                dataGridOneItemsSource.Add("中报:美元币金额*原币汇率等于人民币金额,人民币金额必须大于0");
                this.ErroEntity.rmb_amt = true;
            }

            if (DataEntity.wsh_yb_amt == 0)
            {
                dataGridOneItemsSource.Add("*未收汇原币金额不能为0");
                this.ErroEntity.wsh_yb_amt = true;
            }

            if (DataEntity.wsh_bl == 0)
            {
                dataGridOneItemsSource.Add("*未收汇比例不能为0");
                this.ErroEntity.wsh_bl = true;
            }

            CheckSbDateFormat();

            sb_ym_pc_fv();

            CheckYmPcSh();

            CheckBgdNo(false, true);

            this.CheckYbHlRange();

            CheckRmbAmt("rmb_amt");

            // Called with "wsh_bl", so the ratio is only compared here and never overwritten
            // during validation.
            CalcWshBl("wsh_bl");
        }



        /// <summary>
        /// 报关单号校验
        /// </summary>
        private void CheckBgdNo(bool fillInvNo, bool checkFormat)
        {
            if (checkFormat)
            {
                if (DataEntity.bgd_no.Length < 21)
                {
                    this.DataGridOneItemsSource.Add("*报关单号位数不足21位");
                    ErroEntity.bgd_no = true;
                }
                else
                {
                    if (DataEntity.bgd_no.Substring(19, 2).Equals("99"))
                    {
                        this.DataGridOneItemsSource.Add("*报关单号格式不正确");
                        ErroEntity.bgd_no = true;
                    }

                    if (!DataEntity.bgd_no.Substring(18, 1).Equals("0"))
                    {
                        this.DataGridOneItemsSource.Add("*报关单号第19位必须为0");
                        ErroEntity.bgd_no = true;
                    }
                }

                if (logic.Chk_bgd_no_rep(TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    this.DataGridTwoItemsSource.Add("*报关单号已存在");
                }
            }

            using (DataSet dtBnsh = logic.Sel_ds_shhx_data_bgd(DataEntity.bgd_no, isDeclare))
            {
                if (dtBnsh != null && dtBnsh.Tables.Count > 0 && dtBnsh.Tables[0].Rows.Count > 0)
                {
                    string invNo = dtBnsh.Tables[0].Rows[0]["inv_no"].ToString();

                    // A blank inv_no from the lookup leaves the current invoice number in place.
                    if (fillInvNo && !string.IsNullOrWhiteSpace(invNo))
                    {
                        DataEntity.inv_no = invNo;
                    }
                }
                else if (fillInvNo)
                {
                    DataEntity.inv_no = string.Empty;
                }

                if (checkFormat && checkLogic.is_cksh(DataEntity.sb_ym))
                {
                    this.DataGridTwoItemsSource.Add("*报关单校验业相不通过");
                }
            }
        }

        /// <summary>
        /// 计算或检查未收汇比例
        /// </summary>
        private void CalcWshBl(string name)
        {
            decimal total = DataEntity.ysh_yb_amt + DataEntity.wsh_yb_amt;
            decimal wshBl = total == 0
                ? 0
                : CommonFunctions.RoundDecimal(DataEntity.wsh_yb_amt / total * 100, 5);

            // With "wsh_bl" the value is only compared with the stored ratio. Any other name
            // stores the computed ratio.
            if (name.Equals("wsh_bl"))
            {
                if (DataEntity.wsh_bl != wshBl)
                {
                    this.DataGridTwoItemsSource.Add("*未收汇比例与计算值不一致");
                }

                return;
            }

            DataEntity.wsh_bl = wshBl;
        }

        /// <summary>
        /// Each read returns a new RelayCommand that wraps OnLostFocus.
        /// </summary>
        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(OnLostFocus);
            }
        }

        /// <summary>
        /// Handles text boxes and DefinedComboBox controls, and uses the control's Name as the
        /// field name. Any exception, including a name missing from _filedsInfo, is logged and not
        /// passed on.
        /// </summary>
        private void OnLostFocus(ExCommandParameter e)
        {
            try
            {
                if (e.Sender is TextBox)
                {
                    var tb = (TextBox)e.Sender;

                    if (e.EventArgs is KeyEventArgs)
                    {
                        var args = e.EventArgs as KeyEventArgs;

                        // For the three code boxes, a key press other than Enter stops here, so
                        // their lookups run on Enter or on other events but not on every
                        // keystroke.
                        if (args.Key != Key.Return)
                        {
                            if (tb.Name.Equals("bnsh_yycd") || tb.Name.Equals("sh_bicode") || tb.Name.Equals("bicode"))
                                return;
                        }
                    }

                    if (e.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                    }

                    if (tb.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(tb.Text))
                    {
                        // Pads the number on the left to four characters, for example "7" becomes
                        // "0007".
                        DataEntity.sb_no = tb.Text.PadLeft(4, '0');
                    }

                    // The batch may contain only 0–9 and A–Z. Any other character, including a
                    // lowercase letter, clears it. A single letter gets "0" appended ("A" becomes
                    // "A0"), and a single digit is left-padded ("5" becomes "05"). A digit
                    // followed by a letter, such as "1A", is then cleared.
                    if (tb.Name.Equals("sb_pc") && !string.IsNullOrWhiteSpace(tb.Text))
                    {
                        string data = tb.Text;

                        for (int i = 0; i < data.Length; i++)
                        {
                            char ch = data[i];

                            if ((ch >= '0' && ch <= '9') || (ch >= 'A' && ch <= 'Z')) continue;

                            DataEntity.sb_pc = string.Empty;
                            return;
                        }

                        if (tb.Text.Length == 1 && !char.IsNumber(tb.Text[0]))
                        {
                            DataEntity.sb_pc = tb.Text + "0";
                        }
                        else
                        {
                            while (DataEntity.sb_pc.Length < 2)
                            {
                                DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                            }
                        }

                        if (tb.Text.Length == 2 && char.IsNumber(tb.Text[0]) && !char.IsNumber(tb.Text[1]))
                        {
                            DataEntity.sb_pc = string.Empty;
                        }
                    }

                    // Dependent updates run only when the field passes CheckValue.
                    if (CheckValue(tb.Name, tb.Text, false, null, false))
                    {
                        OnFieldChanged(tb.Name, tb.Text);
                    }

                    return;
                }

                if (!(e.Sender is DefinedComboBox)) return;

                var cmb = (DefinedComboBox)e.Sender;

                if (CheckValue(cmb.Name, cmb.Text, false, null, false))
                {
                    OnFieldChanged(cmb.Name, cmb.Text);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "LostFocusCommond 处理失败");
            }
        }


        /// <summary>
        /// A blank KeyValue means a new row, keyed by the GUID made in Initial. Otherwise the row
        /// named by KeyValue is updated. The Overdue list is refreshed only when a row was
        /// affected. Errors are logged and rethrown to the caller.
        /// </summary>
        protected override void Submit()
        {

            try
            {
                bool istrue;

                Dictionary<string, object> dic = GetDataDic(DataEntity, keys);

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic.Add(KeyFiled, DataEntity.bnsh_ID);
                    istrue = logic.InsXXData(dic, TableName) > 0;
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    istrue = logic.UpdXXData(dic, TableName, KeyFiled) > 0;
                }

                if (istrue)
                {
                    OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存银行实际情况WB_SJQK失败");
                throw;
            }
        }
    }
}
