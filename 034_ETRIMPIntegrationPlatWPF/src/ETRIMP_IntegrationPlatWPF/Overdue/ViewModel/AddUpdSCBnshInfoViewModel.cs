/*
 * Drives the WPF form for adding or editing one deposit record (a bnsh2_info entity) and saving it
 * to the table named in the constructor. The constructor loads column names, the field dictionary
 * and the currency and exception-type lookup tables that fill the combo boxes. Initial then
 * decides between add mode (blank KeyValue, new GUID key) and edit mode (row loaded by KeyValue).
 * Each text box or combo box sends its events through LostFocusCommond to OnLostFocus, which
 * validates the field and calls OnFieldChanged to recompute dependent values. Before saving,
 * CheckAllValue fills DataGridOneItemsSource with errors (and sets ErroEntity flags) and
 * DataGridTwoItemsSource with messages that carry no flag. Submit then inserts or updates.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using Entities;
using Entities.PlatFormEntities.SC;
using System.Collections.ObjectModel;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel 
{
    /// <summary>
    /// 编辑商检保证金信息主键viewmodel
    /// </summary>
    public class AddUpdSCBnshInfoViewModel : AddUpdBaseVM
    {
        #region 成员变量

        //表的列名
        private List<string> CodeColName;
        /// <summary>
        /// Shared by every lookup, count and save in this view model; the same instance serves the
        /// constructor, the checks and Submit.
        /// </summary>
        OverDueLogic _logic = new OverDueLogic();
        /// <summary>
        /// Not used by any method shown here.
        /// </summary>
        DetailCollectionBizLogic detailCollectionBizLogic = new DetailCollectionBizLogic();
        //审核状态查询
        DetailCollectionBizLogic checkStatusLogic = new DetailCollectionBizLogic();
        //获取币制数据
        DataTable BiDt = null;
        //获取例外类型
        DataTable lExTypedt = null;

        #endregion

        #region

        /// <summary>
        /// 商检保证金实体
        /// </summary>
        private bnsh2_info _dataEntity;
        /// <summary>
        /// 是否首次加载
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        ///是否允许申报 
        /// </summary>
        public bool isDeclare { get; set; }

        /// <summary>
        /// The record bound to the form; most setters and Load/Calc helpers write straight into it,
        /// so it must be set (by Initial) before any bound control fires.
        /// </summary>
        public bnsh2_info DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        //验证错误信息实体
        private SCBnshInfoIsErrorEntity _erroEntity;

        public SCBnshInfoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                _erroEntity = value;
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        //二级表币制数据――供币制用
        private System.Collections.ObjectModel.ObservableCollection<CurrencyType> _btCurrencyTypeList;
        /// <summary>
        /// 币制下拉数据源
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _btCurrencyTypeList; }
            // The property-changed name comes from the string resource table, not a literal, so it
            // has to match the binding path exactly.
            set { _btCurrencyTypeList = value; this.RaisePropertyChanged(GetText(40732)); }
        }
        //保存币制数据实体――供币制使用
        private CurrencyType _currencyType;
        /// <summary>
        /// Bound selection for the record currency; clearing it wipes the currency name and the
        /// rate but leaves bicode as it was.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            set
            {
                _currencyType = value;
                if (_currencyType == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                this.RaisePropertyChanged(GetText(74472));
            }
            get
            {
                return _currencyType;
            }
        }

        //二级表币制数据――供手册折美元
        private System.Collections.ObjectModel.ObservableCollection<CurrencyType> _btShCurrencyTypeList;
        /// <summary>
        /// 币制下拉数据源――供手册折美元
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get { return _btShCurrencyTypeList; }
            set { _btShCurrencyTypeList = value; this.RaisePropertyChanged("BottomCollectionShBicode"); }
        }
        //保存币制数据实体――供手册折美元使用
        private CurrencyType _shcurrencyType;
        /// <summary>
        /// Bound selection for the second currency list; clearing it empties sh_biname only.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            set
            {
                _shcurrencyType = value;
                if (_shcurrencyType == null)
                {
                    DataEntity.sh_biname = string.Empty;
                }
                this.RaisePropertyChanged(GetText(74596));
            }
            get
            {
                return _shcurrencyType;
            }
        }

        //二级表例外类型数据
        private System.Collections.ObjectModel.ObservableCollection<CantExchangeCode> _btCantExchangeCodeList;
        /// <summary>
        /// 例外类型下拉数据源
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CantExchangeCode> BottomCollectionBnshcode
        {
            get { return _btCantExchangeCodeList; }
            set { _btCantExchangeCodeList = value; this.RaisePropertyChanged("BottomCollectionBnshcode"); }
        }
        //保存例外类型数据实体
        private CantExchangeCode _cantExchangeCode;
        /// <summary>
        /// Choosing an exception type copies its code into bnsh_yycd and then looks up the matching
        /// reason text; the code must be written first because LoadBnshReason filters lookup rows
        /// by bnsh_yycd.
        /// </summary>
        public CantExchangeCode BottomCollectionSelectedItemBnshcode
        {
            set
            {
                _cantExchangeCode = value;
                if (_cantExchangeCode != null)
                {
                    DataEntity.bnsh_yycd = _cantExchangeCode.bnshcode;
                    LoadBnshReason();
                }
                else
                {
                    // Clearing the selection empties the reason and zm_type but leaves bnsh_yycd
                    // holding the last code.
                    DataEntity.bnsh_yy = string.Empty;
                    DataEntity.zm_type = string.Empty;
                }
                this.RaisePropertyChanged(GetText(118420));
            }
            get
            {
                return _cantExchangeCode;
            }
        }

        /// <summary>
        /// Display value kept apart from the entity so the date picker can show empty while the
        /// entity holds a placeholder date.
        /// </summary>
        private DateTime? _textHtshDate;
        /// <summary>
        /// 海关提示出单日期
        /// </summary>
        public DateTime? TextHtshDate
        {
            get { return _textHtshDate; }
            set
            {
                _textHtshDate = value;
                if (value != null)
                {
                    // A date in 1900 or earlier is shown as empty, yet the entity below still
                    // receives the date as given.
                    if (value.Value.Year <= 1900)
                    {
                        _textHtshDate = null;
                    }
                    DataEntity.htsh_date = new DateTime?(value.Value);
                }
                else
                {
                    // A null date is stored as 1 Jan 1900, the same placeholder that Initial and
                    // LoadBgdData treat as no date.
                    DataEntity.htsh_date = new DateTime?(new DateTime(1900, 1, 1));
                }

                this.RaisePropertyChanged("TextHtshDate");
            }
        }

        /// <summary>
        /// Display copy of jxs_date; a null here is stored on the entity as 1 Jan 1900, so a later
        /// rate lookup in LoadBiInfo would query month 190001.
        /// </summary>
        private DateTime? _textJxsDate;
        //到期日期
        public DateTime? TextJxsDate
        {
            get
            { return _textJxsDate; }
            set
            {
                _textJxsDate = value;
                if (value == null)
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
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdSCBnshInfoViewModel()
        {
            // TableName, EntityName and KeyFiled are used by later lookups and by Submit; they
            // must be set before CodeColName and the field dictionary are loaded below.
            this.TableName = GetText(8970);
            this.EntityName = GetText(110076);
            this.KeyFiled = GetText(118524);

            //加载关联字段
            this.continueFields = new string[] 
            {
                GetText(37458), GetText(55542), GetText(26218), "bicode", "biname",
                GetText(41876), GetText(56530), GetText(19830), GetText(56022), GetText(41898),
                GetText(41916), GetText(56044), GetText(36802)
            };

            // Column list later passed to GetDataDic in Submit, so only these columns are built
            // into the insert or update data.
            CodeColName = _logic.GetTableColNames(this.TableName);

            #region 构造查看数据实体

            DetailCollectionBizLogic dictionaryLogic = new DetailCollectionBizLogic();
            // Field metadata keyed by control name; OnLostFocus indexes it with the sender box
            // name when formatting text.
            _filedsInfo = dictionaryLogic.LoadEntitiesDictionary(this.EntityName, "SC_BNSH_INFO");

            #endregion

            #region 加载数据字典

            //获取币制数据
            BiDt = _logic.SelectFromTableName("EBP_COD_BICODE", null);

            //二级表币制数据绑定
            BottomCollectionBicode = new System.Collections.ObjectModel.ObservableCollection<CurrencyType>(_logic.DataTableToList<CurrencyType>(BiDt));
            //二级表折美元币制数据绑定
            BottomCollectionShBicode = new System.Collections.ObjectModel.ObservableCollection<CurrencyType>(this.BottomCollectionBicode);

            // Kept for LoadBnshReason, which reads the reason columns from the row whose bnshcode
            // matches the record.
            lExTypedt = _logic.SelectFromTableName("EBP_COD_BNSHCODE", null);

            //二级表例外类型数据绑定
            BottomCollectionBnshcode = new System.Collections.ObjectModel.ObservableCollection<CantExchangeCode>(_logic.DataTableToList<CantExchangeCode>(lExTypedt));

            #endregion
        }

        #endregion

        #region 方法

        /// <summary>
        /// Sets up DataEntity for a form session: add mode when KeyValue is blank, edit mode
        /// otherwise. _isInital is true only while this runs.
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            this.IsAllEnabled = true;
            // A fresh error entity clears every red mark left by a previous session.
            this.ErroEntity = new SCBnshInfoIsErrorEntity();

            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // In add mode with no current entity but a remembered LastKeyValue, the previously
                // saved record is loaded as a template; the first matching row is taken.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _logic.QueryEntityByColum<bnsh2_info>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    //若是添加默认设置为当前时间
                    DataEntity = new bnsh2_info();
                    // A new record defaults its declaration month to the current year and month,
                    // e.g. March 2024 becomes "202403".
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    TextJxsDate = null;
                    TextHtshDate = null;
                }
                else
                {
                    // A copied template is reset through the continueFields list; the due date is
                    // then cleared and the customs date carried over.
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                    TextJxsDate = null;
                    TextHtshDate = DataEntity.htsh_date;
                }
                // Each add gets a new GUID key, also when a template was copied, so Submit never
                // inserts the template's key again.
                DataEntity.bnsh_ID = Guid.NewGuid().ToString(GetText(19012));
            }
            else
            {
                // Edit mode loads the row whose key column equals KeyValue and copies its dates
                // into the display properties.
                DataEntity = _logic.QueryEntityByColum<bnsh2_info>(this.TableName, this.KeyFiled, KeyValue)[0];
                TextJxsDate = DataEntity.jxs_date;
                TextHtshDate = DataEntity.htsh_date;
            }

            this._isInital = false;
        }

        /// <summary>
        /// 验证申报年月
        /// </summary>
        private void CheckSbYmDate()
        {
            DateTime datetime;
            if (DataEntity.sb_ym.Length != 6)
            {
                return;
            }
            // The text must parse as yyyyMM, e.g. "202413" fails because there is no month 13.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out datetime))
            {
                base.DataGridOneItemsSource.Add(GetText(75020));
                this.ErroEntity.sb_ym = true;
                return;
            }
            // The year may be at most one past the current one; with a current year of 2024,
            // "202601" is rejected while "202512" passes.
            if (datetime.Year > DateTime.Now.Year + 1)
            {
                base.DataGridOneItemsSource.Add(string.Format(GetText(74976), DateTime.Now.ToString("yyyy")));
                this.ErroEntity.sb_ym = true;
            }
            // Years before 2000 are also rejected, using the same message as an unparsable value.
            if (datetime.Year < 2000)
            {
                base.DataGridOneItemsSource.Add(GetText(75020));
                this.ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 根据币制代码取币制名称，兑换率为0时按年月取兑换率
        /// </summary>
        private void LoadBiInfo()
        {
            EnumerableRowCollection<DataRow> datas = BiDt.AsEnumerable().Where(IsBicodeRow);
            if (datas.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }
            string newBiname = datas.First()["biname"].ToString();
            // A rate left from a different currency is dropped. A rate already on the entity for
            // the same currency is kept; a lookup happens only when the rate is 0.
            if (!string.IsNullOrEmpty(DataEntity.biname) && DataEntity.biname != newBiname)
            {
                DataEntity.yb_hl = 0;
            }
            DataEntity.biname = newBiname;
            if (DataEntity.yb_hl != 0)
            {
                return;
            }
            Dictionary<string, object> datasource = new Dictionary<string, object>();
            // The lookup key is the due date's month, e.g. a jxs_date of 15 Jun 2023 queries
            // "202306" for the current bicode.
            datasource.Add(GetText(16866), DataEntity.jxs_date.ToString("yyyyMM"));
            datasource.Add("bicode", DataEntity.bicode);
            DataTable rateDt = this._logic.SelectFromTableName(GetText(75416), datasource);
            if (rateDt.Rows.Count > 0)
            {
                DataEntity.yb_hl = CommonFunctions.ToDecimal(rateDt.Rows[0][GetText(75446)].ToString());
            }
            else
            {
                // When no rate exists for that month, the fallback value comes from the currency's
                // own row in BiDt.
                DataEntity.yb_hl = CommonFunctions.ToDecimal(datas.First()[GetText(75454)].ToString());
            }
        }

        /// <summary>
        /// 根据手册币制代码取币制名称
        /// </summary>
        private void LoadShBiname()
        {
            EnumerableRowCollection<DataRow> datas = BiDt.AsEnumerable().Where(IsShBicodeRow);
            if (datas.Count() != 0)
            {
                DataEntity.sh_biname = datas.First()["biname"].ToString();
            }
            else
            {
                DataEntity.sh_biname = string.Empty;
            }
        }

        /// <summary>
        /// 去查询例外类型对应的原因数据
        /// </summary>
        private void LoadBnshReason()
        {
            EnumerableRowCollection<DataRow> sbdatas = lExTypedt.AsEnumerable().Where(IsBnshcodeRow);
            if (sbdatas.Count() != 0)
            {
                DataEntity.bnsh_yy = sbdatas.First()[GetText(85366)].ToString();
                DataEntity.zm_type = sbdatas.First()[GetText(85386)].ToString();
            }
            else
            {
                DataEntity.bnsh_yy = string.Empty;
            }
        }

        /// <summary>
        /// 校验兑换率是否在币制的兑换率范围内
        /// </summary>
        private void CheckYbHlRange()
        {
            decimal yblv = 0;
            decimal shblv = 0;
            // With no currency selected the range check is skipped and the code and rate are
            // handed to Set_bicode_new_hl instead.
            if (BottomCollectionSelectedItemBicode == null)
            {
                this._logic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
                return;
            }
            yblv = BottomCollectionSelectedItemBicode.bot_hl;
            shblv = BottomCollectionSelectedItemBicode.top_hl;
            // Example: bot_hl 600 and top_hl 700 with yb_hl 720 gives a message showing both
            // bounds rounded to 5 places; yb_hl 650 passes.
            if ((yblv != 0 && yblv > DataEntity.yb_hl) || (shblv != 0 && DataEntity.yb_hl > shblv))
            {
                System.Collections.ObjectModel.ObservableCollection<string> dataGridTwoItemsSource = base.DataGridTwoItemsSource;
                string[] obb = new string[5];
                obb[0] = GetText(75470);
                obb[1] = CommonFunctions.RoundDecimal(yblv, 5).ToString();
                obb[2] = GetText(62144);
                obb[3] = CommonFunctions.RoundDecimal(shblv, 5).ToString();
                obb[4] = GetText(75492);
                dataGridTwoItemsSource.Add(string.Concat(obb));
            }
        }

        /// <summary>
        /// 外币金额折合人民币
        /// </summary>
        private void CalcRmbAmt()
        {
            // The rate is per 100 units: yb_amt 1000 at yb_hl 650 gives 1000 × 650 / 100 =
            // 6500.00, rounded to 2 places.
            DataEntity.rmb_amt = CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2);
        }

        /// <summary>
        /// 校验人民币金额
        /// </summary>
        /// <param name="str"></param>
        private void CheckRmbAmt(string str)
        {
            if (str.Equals(GetText(19244)))
            {
                if (DataEntity.rmb_amt != CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2))
                {
                    base.DataGridTwoItemsSource.Add(GetText(75522));
                }
            }
        }

        /// <summary>
        /// 按报关单号取报关单数据并校验
        /// </summary>
        /// <param name="fillData">是否回填数据</param>
        /// <param name="checkData">是否校验</param>
        private void LoadBgdData(bool fillData, bool checkData)
        {
            DataSet ds = null;
            if (checkData)
            {
                // The number must have at least 21 characters, because the checks below read the
                // characters at positions 18, 19 and 20.
                if (DataEntity.bgd_no.Length < 21)
                {
                    this.DataGridOneItemsSource.Add(GetText(75044));
                    this.ErroEntity.bgd_no = true;
                }
                else
                {
                    if (DataEntity.bgd_no.Substring(19, 2).Equals(GetText(75078)))
                    {
                        this.DataGridOneItemsSource.Add(GetText(75086));
                        this.ErroEntity.bgd_no = true;
                    }
                    if (!DataEntity.bgd_no.Substring(18, 1).Equals(GetText(2580)))
                    {
                        this.DataGridOneItemsSource.Add(GetText(75122));
                        this.ErroEntity.bgd_no = true;
                    }
                }
                // A positive count from Chk_bgd_no_rep adds a message to the second list but does
                // not flag the field.
                if (this._logic.Chk_bgd_no_rep(this.TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    base.DataGridTwoItemsSource.Add(GetText(75156));
                }
            }

            // The finally block disposes the DataSet on every exit, including the early returns
            // inside.
            try
            {
                ds = this._logic.Sel_ds_shhx_dataSC(DataEntity.bgd_no, DataEntity.sb_ym);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    // Status is read before the fill branch because the checks that follow need it
                    // even when fillData is false.
                    string status = dr[GetText(75204)].ToString();
                    if (fillData)
                    {
                        string invNo = dr[GetText(55542)].ToString();
                        string jxsTime = dr[GetText(55558)].ToString();
                        string bicode = dr["bicode"].ToString();
                        string ybAmt = dr[GetText(19814)].ToString();
                        string ybHl = dr[GetText(19800)].ToString();
                        string rmbAmt = dr[GetText(19244)].ToString();

                        if (!string.IsNullOrEmpty(invNo))
                        {
                            DataEntity.inv_no = invNo;
                        }
                        DateTime JxsTime = CommonFunctions.ToDateTime(jxsTime);
                        // A year of 1900 is the placeholder for no date, so the due date is shown
                        // as empty.
                        if (JxsTime.ToString("yyyy").Equals("1900"))
                        {
                            TextJxsDate = null;
                        }
                        else
                        {
                            TextJxsDate = JxsTime;
                        }
                        DataEntity.bicode = bicode;
                        // Must run after bicode and the due date are set, since it matches by
                        // bicode and picks the rate by the due month; the rate it finds is then
                        // replaced by the declaration's own rate on the next lines.
                        LoadBiInfo();
                        DataEntity.yb_amt = CommonFunctions.ToDecimal(ybAmt);
                        DataEntity.yb_hl = CommonFunctions.ToDecimal(ybHl);
                        DataEntity.rmb_amt = CommonFunctions.ToDecimal(rmbAmt);
                    }
                    if (!checkData)
                    {
                        return;
                    }
                    // A status containing the GetText(44636) text that is not found by
                    // Chk_bgd_no_in_qqsq is an error; an extra message is added first when is_cksh
                    // is false for the month and the status lacks the GetText(50504) text.
                    if (status.Contains(GetText(44636)) && this._logic.Chk_bgd_no_in_qqsq(DataEntity.bgd_no, DataEntity.sb_ym) == 0)
                    {
                        if (!checkStatusLogic.is_cksh(DataEntity.sb_ym) && !status.Contains(GetText(50504)))
                        {
                            base.DataGridTwoItemsSource.Add(GetText(88592));
                        }
                        base.DataGridOneItemsSource.Add(GetText(75298));
                        this.ErroEntity.bgd_no = true;
                        return;
                    }
                    if (!status.Contains(GetText(50504)) && checkStatusLogic.is_cksh(DataEntity.sb_ym))
                    {
                        base.DataGridTwoItemsSource.Add(GetText(118576));
                    }
                }
                else
                {
                    // No declaration row found: filling empties the related fields so values from
                    // a previous number don't stay on the form.
                    if (fillData)
                    {
                        DataEntity.inv_no = string.Empty;
                        TextJxsDate = null;
                        DataEntity.bicode = string.Empty;
                        LoadBiInfo();
                        DataEntity.yb_amt = 0;
                        DataEntity.yb_hl = 0;
                        DataEntity.rmb_amt = 0;
                    }
                    if (checkData && checkStatusLogic.is_cksh(DataEntity.sb_ym))
                    {
                        base.DataGridTwoItemsSource.Add(GetText(118576));
                    }
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// 计算未收汇比例，审核状态时只校验
        /// </summary>
        /// <param name="CheckStatus"></param>
        private void CalcWshBl(string CheckStatus)
        {
            // Example: ysh_yb_amt 300 and wsh_yb_amt 100 give 100 / 400 × 100 = 25.00000; a total
            // of 0 gives 0 rather than dividing by zero.
            decimal total = DataEntity.ysh_yb_amt + DataEntity.wsh_yb_amt;
            decimal wshBl = total == 0 ? 0 : CommonFunctions.RoundDecimal(DataEntity.wsh_yb_amt / total * 100, 5);
            // With the GetText(42380) key (CheckAllValue) the stored ratio is only compared and a
            // mismatch reported; with any other key it is overwritten.
            if (!CheckStatus.Equals(GetText(42380)))
            {
                DataEntity.wsh_bl = wshBl;
            }
            else if (DataEntity.wsh_bl != wshBl)
            {
                base.DataGridTwoItemsSource.Add(GetText(118644));
            }
        }

        /// <summary>
        /// 校验申报年月数据是否已存在
        /// </summary>
        public void sb_ym_pc_fv()
        {
            // The month goes into a SQL condition text, so its quotes are doubled by EscapeSql; a
            // match only adds a message to the second list.
            if (_logic.Get_tab_count(this.TableName, string.Concat(GetText(73752), EscapeSql(DataEntity.sb_ym), GetText(75638))) > 0)
            {
                base.DataGridTwoItemsSource.Add(GetText(75678));
            }
        }

        /// <summary>
        /// 校验申报年月数据是否已存在并标记错误
        /// </summary>
        public void CheckYmPcSh()
        {
            // Runs the same count as sb_ym_pc_fv but reports an error and flags sb_ym;
            // CheckAllValue calls both, so one match yields an entry in each list.
            if (_logic.Get_tab_count(this.TableName, string.Concat(GetText(73752), EscapeSql(DataEntity.sb_ym), GetText(75638))) > 0)
            {
                base.DataGridOneItemsSource.Add(GetText(75726));
                this.ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 字段值变化后的处理
        /// </summary>
        private void OnFieldChanged(string str, string value)
        {
            if (str.Equals(GetText(19800)))
            {
                CalcRmbAmt();
            }
            else if (str.Equals(GetText(19814)))
            {
                CalcRmbAmt();
            }
            else if (str.Equals(GetText(56022)))
            {
                LoadBnshReason();
            }
            else if (str.Equals("bicode"))
            {
                LoadBiInfo();
                CalcRmbAmt();
            }
            else if (str.Equals(GetText(41876)))
            {
                LoadShBiname();
            }
            else if (str.Equals(GetText(26218)))
            {
                // Changing the declaration number fills the form from that declaration without
                // running its checks.
                LoadBgdData(true, false);
            }
            else if (str.Equals(GetText(42356)))
            {
                CalcWshBl(str);
            }
            else if (str.Equals(GetText(42332)))
            {
                CalcWshBl(str);
            }
        }

        /// <summary>
        /// 检查所有字段是否符合
        /// </summary>
        protected override void CheckAllValue()
        {
            this.ErroEntity = new SCBnshInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            // Flags sb_ym when the condition built from GetText(118718) and the month counts any
            // rows in the GetText(11484) table.
            if (_logic.Get_tab_count(GetText(11484), string.Format(GetText(118718), EscapeSql(DataEntity.sb_ym))) > 0)
            {
                base.DataGridOneItemsSource.Add(GetText(118776));
                this.ErroEntity.sb_ym = true;
            }

            CheckSbYmDate();

            LoadBgdData(false, true);

            // Amount, rate and RMB amount must be greater than zero; the outstanding amount and
            // ratio are only rejected when exactly 0.
            if (DataEntity.yb_amt <= 0)
            {
                dataGridOneItemsSource.Add(GetText(75770));
                this.ErroEntity.yb_amt = true;
            }
            if (DataEntity.yb_hl <= 0)
            {
                dataGridOneItemsSource.Add(GetText(75796));
                this.ErroEntity.yb_hl = true;
            }
            if (DataEntity.rmb_amt <= 0)
            {
                dataGridOneItemsSource.Add(GetText(75848));
                this.ErroEntity.rmb_amt = true;
            }
            if (DataEntity.wsh_yb_amt == 0)
            {
                dataGridOneItemsSource.Add(GetText(118798));
                this.ErroEntity.wsh_yb_amt = true;
            }
            if (DataEntity.wsh_bl == 0)
            {
                dataGridOneItemsSource.Add(GetText(118822));
                this.ErroEntity.wsh_bl = true;
            }

            this.sb_ym_pc_fv();
            this.CheckYmPcSh();
            CheckYbHlRange();
            CheckRmbAmt(GetText(19244));
            // Passing the GetText(42380) key puts CalcWshBl in compare mode, so the entered ratio
            // is checked but not changed.
            CalcWshBl(GetText(42380));
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override void Submit()
        {
            bool result = false;
            try
            {
                Dictionary<string, object> datasource = base.GetDataDic(DataEntity, CodeColName);

                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    datasource.Add(this.KeyFiled, DataEntity.bnsh_ID);
                    result = this._logic.InsXXData(datasource, this.TableName) > 0;
                }
                else
                {
                    // Indexer assignment rather than Add, so the key column is set whether or not
                    // GetDataDic already put it in the dictionary.
                    datasource[this.KeyFiled] = this.KeyValue;
                    result = this._logic.UpdXXData(datasource, this.TableName, this.KeyFiled) > 0;
                }
                if (result)
                {
                    OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, this.KeyValue);
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "编辑保证金信息子类");
                throw;
            }
        }

        #endregion

        #region class 内部方法

        #region 切换catalog引起的相应值变化

        /// <summary>
        /// A new RelayCommand is created on each read; every bound control routes its events to
        /// OnLostFocus through it.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(OnLostFocus); }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// Turns a numeric id into its text from StringResources.HiddenStrings; the field names,
        /// table names and messages above all come through here.
        /// </summary>
        private static string GetText(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// Doubles each single quote before the value is placed in a SQL condition, e.g. O'B
        /// becomes O''B; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Row filters for the lookup tables; each compares a cell with the current entity value
        /// using Equals, so the match is exact.
        /// </summary>
        private bool IsBicodeRow(DataRow f)
        {
            return f["bicode"].Equals(DataEntity.bicode);
        }

        private bool IsShBicodeRow(DataRow f)
        {
            return f["bicode"].Equals(DataEntity.sh_bicode);
        }

        private bool IsBnshcodeRow(DataRow f)
        {
            return f["bnshcode"].Equals(DataEntity.bnsh_yycd);
        }

        /// <summary>
        /// Handles one control event. For text boxes it formats the value, pads sb_no, validates
        /// the field and triggers its recalculation; for combo boxes it only validates and
        /// recalculates. Exceptions are logged and not thrown on.
        /// </summary>
        private void OnLostFocus(ExCommandParameter values)
        {
            try
            {
                if (values.Sender is TextBox)
                {
                    TextBox senderBox = (TextBox)values.Sender;
                    if (values.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs args = (values.EventArgs as KeyEventArgs);
                        // On a key event other than Enter, the three lookup-code boxes return at
                        // once, so their lookups run on Enter or on non-key events only.
                        if (args.Key != Key.Enter)
                        {
                            if (senderBox.Name.Equals(GetText(56022)) || senderBox.Name.Equals(GetText(41876)) || senderBox.Name.Equals("bicode"))
                            {
                                return;
                            }
                        }
                    }
                    if (values.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        // Only a text-changed event writes the formatted text into DataEntity,
                        // using the field info stored under the box name.
                        base.SetFormatValue(DataEntity, senderBox, this._filedsInfo[senderBox.Name]);
                    }
                    if (senderBox.Name.Equals(GetText(37458)) && !string.IsNullOrWhiteSpace(senderBox.Text))
                    {
                        // A declaration number typed short is left-padded with zeros to four
                        // characters, e.g. "7" becomes "0007"; longer text is not cut.
                        DataEntity.sb_no = senderBox.Text.PadLeft(4, '0');
                    }
                    // OnFieldChanged runs only when CheckValue accepts the text, so an invalid
                    // entry never triggers the dependent lookups.
                    if (this.CheckValue(senderBox.Name, senderBox.Text, false, null, false))
                    {
                        this.OnFieldChanged(senderBox.Name, senderBox.Text);
                    }
                }
                else if (values.Sender is DefinedComboBox)
                {
                    DefinedComboBox comboBox = (DefinedComboBox)values.Sender;
                    // Combo boxes skip formatting and padding; their text is validated and then
                    // handed to OnFieldChanged under the control's name.
                    if (this.CheckValue(comboBox.Name, comboBox.Text, false, null, false))
                    {
                        this.OnFieldChanged(comboBox.Name, comboBox.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                //代表传到全局异常处理中
                CommonFunctions.WriteExceptionLog(ex, "切换控件值引起事件异常");
            }
        }

        #endregion

        #endregion
    }
}
