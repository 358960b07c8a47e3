/*
 * Backs a WPF add/edit form for one bnsh_info record. The constructor loads the currency and
 * cant_exchange_code tables once, and the selection setters and lookup helpers fill dependent
 * fields on DataEntity from them. LostFocus receives text-box and combo-box events, checks the
 * field, and passes it to ChangeFieldValue, which recomputes linked values. Initial must run
 * before the form is bound, because the date and selection setters write into DataEntity.
 * CheckAllValue then validates the record, and Submit inserts or updates the row keyed by bnsh_ID.
 * Errors go to DataGridOneItemsSource and set a flag on ErroEntity; notices go to
 * DataGridTwoItemsSource without a flag.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DetailEntities;
using DetailEntities.SC;
using Entities;
using System.Collections.ObjectModel;
using EvmeBex;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdSCBnshInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names read from the table configuration in the constructor; Submit uses them to
        /// choose which DataEntity values go into the insert or update dictionary.
        /// </summary>
        private List<string> ColNames;
        private DataBizLogic m_BizLogic = new DataBizLogic();
        DetailCollectionBizLogic m_DetailBizLogic = new DetailCollectionBizLogic();
        /// <summary>
        /// 报关申报信息实体对象
        /// </summary>
        private bnsh_info m_DataEntity;

        /// <summary>
        /// 报关申报信息错误实体对象
        /// </summary>
        private SCBnshInfoIsErrorEntity m_ErroEntity;

        /// <summary>
        /// Kept for the life of the view model so that SetBilvValue and SetShBiname can look up
        /// biname, top_hl and other columns without querying again; BnshcodeDataTable serves
        /// SetBnshYyAndZmType the same way.
        /// </summary>
        private DataTable BicomeDataTable;
        private DataTable BnshcodeDataTable;

        #region 绑定的字段集合
        /// <summary>
        /// 报关币种集合
        /// </summary>
        private ObservableCollection<CurrencyType> m_BottomCollectionBicode;
        private CurrencyType m_BottomCollectionSelectedItemBicode;
        /// <summary>
        /// Both setters raise change notification. Initial and CheckAllValue replace these objects
        /// rather than mutating them, so the bindings pick up the new instance.
        /// </summary>
        public bnsh_info DataEntity { get { return m_DataEntity; } set { m_DataEntity = value; this.RaisePropertyChanged("DataEntity"); } }
        public SCBnshInfoIsErrorEntity ErroEntity { get { return m_ErroEntity; } set { m_ErroEntity = value; this.RaisePropertyChanged("ErroEntity"); } }

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {
                return m_BottomCollectionBicode;
            }

            set
            {
                m_BottomCollectionBicode = value;
                this.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        private bool m_isInital = false;
        private bool m_isDeclare = false;

        /// <summary>
        /// True only while Initial runs, from its first line to its last.
        /// </summary>
        public bool _isInital
        {
            get { return m_isInital; }
            set { m_isInital = value; }
        }
        /// <summary>
        /// When false, Submit marks the record with a fixed sb_flag value before saving.
        /// </summary>
        public bool isDeclare
        {
            get { return m_isDeclare; }
            set { m_isDeclare = value; }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get
            {
                return m_BottomCollectionSelectedItemBicode;
            }

            set
            {
                //记录选中的币种代码
                m_BottomCollectionSelectedItemBicode = value;
                // Only a cleared selection touches DataEntity, emptying biname and zeroing yb_hl;
                // a non-null selection does not set bicode here, which is done through the bicode
                // field and SetBilvValue. DataEntity must already exist when this runs.
                if (m_BottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        /// <summary>
        /// 成交币种集合
        /// </summary>
        private ObservableCollection<CurrencyType> m_BottomCollectionShBicode;
        private CurrencyType m_BottomCollectionSelectedItemShBicode;

        public ObservableCollection<CurrencyType> BottomCollectionShBicode
        {
            get
            {
                return m_BottomCollectionShBicode;
            }

            set
            {
                m_BottomCollectionShBicode = value;
                this.RaisePropertyChanged("BottomCollectionShBicode");
            }
        }

        public CurrencyType BottomCollectionSelectedItemShBicode
        {
            get
            {
                return m_BottomCollectionSelectedItemShBicode;
            }

            set
            {
                //记录选中的币种代码
                m_BottomCollectionSelectedItemShBicode = value;
                // As with the other currency list, only clearing the selection changes DataEntity.
                if (m_BottomCollectionSelectedItemShBicode == null)
                {
                    DataEntity.sh_biname = string.Empty;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemShBicode");
            }
        }

        private ObservableCollection<CantExchangeCode> m_BottomCollectionBnshcode;
        private CantExchangeCode m_BottomCollectionSelectedItemBnshcode;
        private DetailCollectionBizLogic m_DetailCollectionBizLogic = new DetailCollectionBizLogic();

        public ObservableCollection<CantExchangeCode> BottomCollectionBnshcode
        {
            get
            {
                return m_BottomCollectionBnshcode;
            }

            set
            {
                m_BottomCollectionBnshcode = value;
                this.RaisePropertyChanged("BottomCollectionBnshcode");
            }
        }

        public CantExchangeCode BottomCollectionSelectedItemBnshcode
        {
            get
            {
                return m_BottomCollectionSelectedItemBnshcode;
            }

            set
            {
                m_BottomCollectionSelectedItemBnshcode = value;
                // Picking a code copies bnshcode into bnsh_yycd and then looks up bnsh_yy and
                // zm_type from BnshcodeDataTable. Clearing the selection empties both but leaves
                // bnsh_yycd as it was.
                if (m_BottomCollectionSelectedItemBnshcode != null)
                {
                    DataEntity.bnsh_yycd = m_BottomCollectionSelectedItemBnshcode.bnshcode;
                    SetBnshYyAndZmType();
                }
                else
                {
                    DataEntity.bnsh_yy = string.Empty;
                    DataEntity.zm_type = string.Empty;
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemBnshcode");
            }
        }

        private DateTime? m_TextHtshDate;
        /// <summary>
        /// 海关时间
        /// </summary>
        public DateTime? TextHtshDate
        {
            get
            {
                return m_TextHtshDate;
            }

            set
            {
                m_TextHtshDate = value;
                // 1 Jan 1900 stands for an empty date in DataEntity. A null from the view is
                // stored as that date. A stored date in 1900 or earlier is still written back but
                // shows as empty: setting 1900-01-01 leaves m_TextHtshDate null and htsh_date
                // 1900-01-01.
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        m_TextHtshDate = null;
                    }

                    DataEntity.htsh_date = value;
                }
                else
                {
                    DataEntity.htsh_date = new DateTime(1900, 1, 1);
                }
                this.RaisePropertyChanged("TextHtshDate");
            }
        }

        private DateTime? m_TextJxsDate;

        /// <summary>
        /// 结汇时间
        /// </summary>
        public DateTime? TextJxsDate
        {
            get
            {
                return m_TextJxsDate;
            }

            set
            {
                m_TextJxsDate = value;
                // Same convention as TextHtshDate: null is stored as 1 Jan 1900. Any non-null
                // value, including an early year, is shown and stored unchanged.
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
        /// The lists and tables are loaded once here and reused for every record edited through
        /// this instance. _filedsInfo is keyed by field name and is indexed by control name in
        /// LostFocus, so a text box raising TextChanged needs a matching entry.
        /// </summary>
        public AddUpdSCBnshInfoViewModel()
        {
            this.TableName = "bnsh_info";
            this.EntityName = "bnsh_info";
            this.KeyFiled = "bnsh_ID";
            // Field names passed with a reused record to ResetDataEntiyValue in Initial.
            continueFields = new string[] { "sb_no", "inv_no", "bgd_no", "bicode", "biname", "sh_bicode", "sh_biname", "htsh_date", "bnsh_yycd", "bnsh_yy", "zm_type", "bnsh_yybl", "sb_ym" };
            ColNames = m_BizLogic.GetTableColNames(this.TableName);//xml配置的所有字段名称

            DetailCollectionBizLogic detailBizLogic = new DetailCollectionBizLogic();
            _filedsInfo = detailBizLogic.LoadEntitiesDictionary(this.EntityName, TableName);

            BicomeDataTable = (DataTable)this.m_BizLogic.SelectFromTableName("currency_type", "", "");
            this.BottomCollectionBicode = new ObservableCollection<CurrencyType>(m_BizLogic.DataTableToList<CurrencyType>(BicomeDataTable));
            // A second collection over the same CurrencyType items, so the two combo boxes keep
            // separate views and selections.
            this.BottomCollectionShBicode = new ObservableCollection<CurrencyType>(this.BottomCollectionBicode);
            BnshcodeDataTable = (DataTable)this.m_BizLogic.SelectFromTableName("cant_exchange_code", "", "");
            this.BottomCollectionBnshcode = new ObservableCollection<CantExchangeCode>(m_BizLogic.DataTableToList<CantExchangeCode>(BnshcodeDataTable));
        }
        #endregion

        #region 公开方法
        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand around LostFocus.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }

        #endregion

        #region 初始化
        /// <summary>
        /// The flag is set first and cleared last, so other code can tell bindings fired during
        /// loading from user edits. ErroEntity is replaced so flags from an earlier record do not
        /// carry over.
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            IsAllEnabled = true;
            ErroEntity = new SCBnshInfoIsErrorEntity();

            // An empty KeyValue means a new record. If no entity is held yet but LastKeyValue
            // names an earlier record, that row is loaded as a starting point.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Only the first row is used; an empty result falls through to a new object.
                    DataEntity = m_BizLogic.QueryEntityByColum<bnsh_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity == null)
                {
                    // A fresh record starts with sb_ym set to the current month, e.g. "202405" for
                    // May 2024. Both dates go through their setters so DataEntity gets the
                    // 1900-01-01 empty value.
                    DataEntity = new bnsh_info();
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    TextJxsDate = null;
                    TextHtshDate = null;
                }
                else
                {
                    // A reused record is passed to ResetDataEntiyValue with continueFields. It
                    // keeps its htsh_date but starts with an empty jxs_date.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextJxsDate = null;
                    TextHtshDate = DataEntity.htsh_date;
                }
                // Both new-record branches get a new GUID in "D" format; Submit uses it as the key
                // on insert, which is how a reused record ends up saved as a separate row.
                DataEntity.bnsh_ID = Guid.NewGuid().ToString("D");
            }
            else
            {
                // In edit mode the query must return at least one row, since [0] throws on an
                // empty list and the exception is not caught here. DataEntity is set before the
                // two date setters, which write into it.
                DataEntity = m_BizLogic.QueryEntityByColum<bnsh_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                TextJxsDate = DataEntity.jxs_date;
                TextHtshDate = DataEntity.htsh_date;
            }
            _isInital = false;
        }
        #endregion

        #region 验证

        private void CheckSbrqControl()
        {

            // Only six-character values are checked here; other lengths add no message in this
            // method. The year must lie between 2000 and next year inclusive, and text that does
            // not parse as yyyyMM also gives an error.
            if (DataEntity.sb_ym.Length == 6)
            {
                DateTime dt;

                if (DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dt))
                {
                    if (dt.Year > DateTime.Now.Year + 1)
                    {
                        DataGridOneItemsSource.Add(string.Format("申报日期不合法,请以yyyyMM形式填写,且针对已申请单报表必须选择从{0}月开始！", DateTime.Now.ToString("yyyyMM")));
                        ErroEntity.sb_ym = true;
                    }
                    else if (dt.Year < 2000)
                    {
                        DataGridOneItemsSource.Add("申报日期不合法， 年份不得小于2000！");
                        ErroEntity.sb_ym = true;
                    }
                }
                else
                {
                    DataGridOneItemsSource.Add("申报日期不合法， 年份不得小于2000！");
                    ErroEntity.sb_ym = true;
                }

            }
        }
        #region 功能函数
        /// <summary>
        /// 根据币种代码设置币种名称和汇率
        /// </summary>
        private void SetBilvValue()
        {
            // The row match uses object Equals, so the bicode column value must compare equal to
            // DataEntity.bicode as stored.
            var result = from row in this.BicomeDataTable.AsEnumerable()
                         where row["bicode"].Equals(DataEntity.bicode)
                         select row;

            if (result.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            string newBiname = result.First()["biname"].ToString();
            // A change of biname means the currency changed, so yb_hl is zeroed, which forces the
            // rate lookup below. Reselecting the same currency keeps the current rate.
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // A rate is looked up only when none is set yet, so a rate the user entered is kept
            // until the currency changes. The rate for the settlement month comes first; if there
            // is none, the currency's top_hl is used.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> pars = new Dictionary<string, object>();
                // jxs_date is formatted as yyyyMM; an empty date (1900-01-01) queries month
                // "190001". Only the first matching rate row is used.
                pars.Add("jsrq", DataEntity.jxs_date.ToString("yyyyMM"));
                pars.Add("bicode", DataEntity.bicode);
                DataTable rateTable = m_BizLogic.SelectFromTableName("bilv_jsrq", pars);
                if (rateTable.Rows.Count > 0)
                {
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(rateTable.Rows[0]["hl"].ToString());
                }
                else
                {
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(result.First()["top_hl"].ToString());
                }
            }
        }

        /// <summary>
        /// 根据成交币种代码设置成交币种名称
        /// </summary>
        private void SetShBiname()
        {
            var result = from row in this.BicomeDataTable.AsEnumerable()
                         where row["bicode"].Equals(DataEntity.sh_bicode)
                         select row;

            if (result.Count() != 0)
            {
                DataEntity.sh_biname = result.First()["biname"].ToString();
            }
            else
            {
                DataEntity.sh_biname = string.Empty;
            }
        }

        /// <summary>
        /// 根据业态代码设置业态名称和证明类型
        /// </summary>
        private void SetBnshYyAndZmType()
        {
            // When no row matches, bnsh_yy is cleared but zm_type keeps its earlier value.
            var result = from row in this.BnshcodeDataTable.AsEnumerable()
                         where row["bnshcode"].Equals(DataEntity.bnsh_yycd)
                         select row;

            if (result.Count() != 0)
            {
                DataEntity.bnsh_yy = result.First()["bnshname"].ToString();
                DataEntity.zm_type = result.First()["zmtype"].ToString();
            }
            else
            {
                DataEntity.bnsh_yy = string.Empty;
            }
        }

        /// <summary>
        /// 根据汇率计算申报人民币金额
        /// </summary>
        private void FormatBilv()
        {
            // Rounded to two places. For example, yb_amt 1000 and yb_hl 650 give 1000 × 650 / 100
            // = 6500.00.
            DataEntity.rmb_amt = CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2);
        }

        /// <summary>
        /// 验证汇率是否在币种的汇率范围内
        /// </summary>
        private void CheckYbHl()
        {
            // With no currency selected, the code and rate are handed to Set_bicode_new_hl and the
            // range check is skipped.
            if (BottomCollectionSelectedItemBicode == null)
            {
                m_BizLogic.Set_bicode_new_hl(DataEntity.bicode, DataEntity.yb_hl.ToString(), "bicode");
                return;
            }

            decimal botHl = BottomCollectionSelectedItemBicode.bot_hl;
            decimal topHl = BottomCollectionSelectedItemBicode.top_hl;
            // A bound of 0 means no limit on that side. With bot_hl 600, top_hl 700 and yb_hl 720,
            // the upper test fails and a notice is added. With top_hl 0, any rate of 600 or more
            // passes.
            if ((botHl != 0 && botHl > DataEntity.yb_hl) || (topHl != 0 && DataEntity.yb_hl > topHl))
            {
                DataGridTwoItemsSource.Add("报关币种人民币折算率应在" + CommonFunctions.RoundDecimal(botHl, 5).ToString() + "与" + CommonFunctions.RoundDecimal(topHl, 5).ToString() + "之间！");
            }
        }

        /// <summary>
        /// 验证申报人民币金额
        /// </summary>
        private void CheckRmbAmt(string name)
        {
            if (name.Equals("rmb_amt"))
            {
                // Uses the same formula and rounding as FormatBilv, so a value computed there
                // always passes; only a hand-edited rmb_amt can differ.
                if (DataEntity.rmb_amt != CommonFunctions.RoundDecimal(DataEntity.yb_amt * DataEntity.yb_hl / 100, 2))
                {
                    DataGridTwoItemsSource.Add("申报人民币(折人民币)金额=报关币种*人民币汇率");
                }
            }
        }

        /// <summary>
        /// 检查报关单号，并按收汇数据填写报关单
        /// </summary>
        private void CheckBgdNo(bool isFill, bool isCheck)
        {
            // isFill copies receipt data into the entity and isCheck adds errors and notices.
            // ChangeFieldValue calls this method with fill only and CheckAllValue with check only.
            // Values shorter than 21 characters are rejected before Substring is used, which keeps
            // the index 18 to 20 reads in range.
            if (isCheck)
            {
                //检查报关单号长度
                if (DataEntity.bgd_no.Length < 21)
                {
                    DataGridOneItemsSource.Add("报关单号为19位（索引号20位）！");
                    ErroEntity.bgd_no = true;
                }
                else
                {
                    // Two characters from index 19 must not be "00", and the character at index 18
                    // must be '-'. A value can fail both tests and add two messages.
                    if (DataEntity.bgd_no.Substring(19, 2).Equals("00"))
                    {
                        DataGridOneItemsSource.Add("报关单号第19位必须是业态编号！");
                        ErroEntity.bgd_no = true;
                    }

                    if (!DataEntity.bgd_no.Substring(18, 1).Equals("-"))
                    {
                        DataGridOneItemsSource.Add("报关日期月份与报关单号中的日期日期必须相符！");
                        ErroEntity.bgd_no = true;
                    }
                }

                //检查是否重复
                if (m_BizLogic.Chk_bgd_no_rep(this.TableName, DataEntity.bgd_no, DataEntity.sb_ym) > 0)
                {
                    DataGridTwoItemsSource.Add("该报关单号相同境内成交币种、成交金额、申报编号、境内成交日期已经存在，请检查后再做判断！");
                }
            }

            // Only the first row of the first table is read. hx_status is kept as text and tested
            // with Contains, so a status such as "12" matches both the "1" and "2" tests below.
            using (DataSet ds = m_BizLogic.Sel_ds_shhx_dataSC(DataEntity.bgd_no, DataEntity.sb_ym))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    string state = dr["hx_status"].ToString();

                    if (isFill)
                    {
                        string invNo = dr["inv_no"].ToString();
                        string jxsDate = dr["jxs_date"].ToString();
                        string bicode = dr["bicode"].ToString();
                        string ybAmt = dr["yb_amt"].ToString();
                        string ybHl = dr["yb_hl"].ToString();
                        string rmbAmt = dr["rmb_amt"].ToString();

                        if (!string.IsNullOrEmpty(invNo))
                        {
                            DataEntity.inv_no = invNo;
                        }

                        // jxs_date is set through TextJxsDate before bicode and SetBilvValue. That
                        // way a rate lookup made there uses the new month; a 190001 month shows as
                        // empty.
                        DateTime date = CommonFunctions.ToDateTime(jxsDate);
                        if (date.ToString("yyyyMM").Equals("190001"))
                        {
                            TextJxsDate = null;
                        }
                        else
                        {
                            TextJxsDate = date;
                        }

                        DataEntity.bicode = bicode;
                        SetBilvValue();
                        DataEntity.yb_amt = CommonFunctions.ToDecimal(ybAmt);
                        // These writes come after SetBilvValue, so the row's yb_hl replaces any
                        // rate the lookup found; SetBilvValue is still needed for biname.
                        DataEntity.yb_hl = CommonFunctions.ToDecimal(ybHl);
                        DataEntity.rmb_amt = CommonFunctions.ToDecimal(rmbAmt);
                    }

                    if (isCheck)
                    {
                        // Status "1" with no Chk_bgd_no_in_qqsq match is a blocking error, plus a
                        // notice when is_cksh is false and the status lacks "2". Otherwise, a
                        // status without "2" while is_cksh is false gives only the notice.
                        if (state.Contains("1") && m_BizLogic.Chk_bgd_no_in_qqsq(DataEntity.bgd_no, DataEntity.sb_ym) == 0)
                        {
                            if (!m_DetailCollectionBizLogic.is_cksh(DataEntity.sb_ym) && !state.Contains("2"))
                            {
                                DataGridTwoItemsSource.Add("该报关单记录已经进入出口审核阶段，不能再修改！请等待发送结果! ");
                            }
                            DataGridOneItemsSource.Add("该报关单已经进入出口审核阶段，不能再修改！请等待发送结果! ");
                            ErroEntity.bgd_no = true;
                        }
                        else if (!state.Contains("2") && !m_DetailCollectionBizLogic.is_cksh(DataEntity.sb_ym))
                        {
                            DataGridTwoItemsSource.Add("该报关单记录已经进入出口审核阶段，不能再修改！请等待发送结果! ");
                        }
                    }
                }
                else
                {
                    // With no receipt row, filling clears the copied fields. SetBilvValue then
                    // finds no currency for the empty code and clears biname and yb_hl.
                    if (isFill)
                    {
                        DataEntity.inv_no = string.Empty;
                        TextJxsDate = null;
                        DataEntity.bicode = string.Empty;
                        SetBilvValue();
                        DataEntity.yb_amt = 0;
                        DataEntity.yb_hl = 0;
                        DataEntity.rmb_amt = 0;
                    }

                    if (isCheck)
                    {
                        DataGridOneItemsSource.Add("未查询到该报关单的收汇数据！");
                        ErroEntity.bgd_no = true;
                    }
                }
            }
        }

        /// <summary>
        /// 计算或验证境内成交比例
        /// </summary>
        private void SetWshBl(string name)
        {
            // For example, ysh 300 and wsh 100 give 100 / 400 × 100 = 25.00000. A total of zero
            // gives 0 instead of dividing.
            decimal total = DataEntity.ysh_yb_amt + DataEntity.wsh_yb_amt;
            decimal wshBl = total == 0 ? 0 : CommonFunctions.RoundDecimal(DataEntity.wsh_yb_amt / total * 100, 5);

            // Called with "wsh_bl" it only compares and adds a notice; any other name stores the
            // computed value.
            if (name.Equals("wsh_bl"))
            {
                if (DataEntity.wsh_bl != wshBl)
                {
                    DataGridTwoItemsSource.Add("境内成交比例=境内成交金额/(原币金额+境内成交金额)*100");
                }
            }
            else
            {
                DataEntity.wsh_bl = wshBl;
            }
        }

        /// <summary>
        /// 字段值改变后联动其它字段
        /// </summary>
        private void ChangeFieldValue(string name, string value)
        {
            // Each branch recomputes the fields that depend on the edited one. A bicode change
            // first refreshes biname and possibly yb_hl, then recomputes rmb_amt from that rate.
            // Names not listed here cause no linked change.
            if (name.Equals("yb_hl") || name.Equals("yb_amt"))
            {
                FormatBilv();
            }
            else if (name.Equals("bnsh_yycd"))
            {
                SetBnshYyAndZmType();
            }
            else if (name.Equals("bicode"))
            {
                SetBilvValue();
                FormatBilv();
            }
            else if (name.Equals("sh_bicode"))
            {
                SetShBiname();
            }
            else if (name.Equals("bgd_no"))
            {
                CheckBgdNo(true, false);
            }
            else if (name.Equals("ysh_yb_amt") || name.Equals("wsh_yb_amt"))
            {
                SetWshBl(name);
            }
        }

        private void LostFocus(ExCommandParameter param)
        {
            try
            {
                if (param.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)param.Sender;
                    // For the three code boxes, key events other than Return stop here, so lookups
                    // run on Enter or on non-key events such as losing focus.
                    if (param.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyArgs = param.EventArgs as KeyEventArgs;
                        if (keyArgs.Key != Key.Return
                            && (textBox.Name.Equals("bnsh_yycd") || textBox.Name.Equals("sh_bicode") || textBox.Name.Equals("bicode")))
                        {
                            return;
                        }
                    }

                    // Only TextChanged events copy the box text into DataEntity through
                    // SetFormatValue, using the field info keyed by the box name.
                    if (param.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }

                    // Non-blank sb_no is left-padded with zeros to at least four characters: "7"
                    // becomes "0007", while "12345" stays as it is.
                    if (textBox.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                    }

                    // Linked values are recomputed only when CheckValue accepts the field. Any
                    // exception in this handler is logged under a fixed code and not rethrown.
                    if (CheckValue(textBox.Name, textBox.Text, false, null, false))
                    {
                        ChangeFieldValue(textBox.Name, textBox.Text);
                    }
                }
                else if (param.Sender is DefinedComboBox)
                {
                    DefinedComboBox comboBox = (DefinedComboBox)param.Sender;
                    if (CheckValue(comboBox.Name, comboBox.Text, false, null, false))
                    {
                        ChangeFieldValue(comboBox.Name, comboBox.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SCBSE0008");
            }
        }
        #endregion

        protected override void CheckAllValue()
        {
            // A fresh ErroEntity clears flags from the last run before the base field checks fill
            // it again.
            ErroEntity = new SCBnshInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            // Single quotes in sb_ym are doubled because the value is placed inside a quoted
            // filter string. Any declare_info row for the month blocks entry.
            string sbYm = DataEntity.sb_ym == null ? null : DataEntity.sb_ym.Replace("'", "''");
            if (m_BizLogic.Get_tab_count("declare_info", string.Format("sb_ym='{0}'", sbYm)) > 0)
            {
                DataGridOneItemsSource.Add("该申报年月已经申报，不能再录入！");
                ErroEntity.sb_ym = true;
            }

            CheckSbrqControl();
            // Check-only mode, so validation never overwrites the user's values with receipt data.
            CheckBgdNo(false, true);

            //检查报关金额
            if (DataEntity.yb_amt <= 0)
            {
                dataGridOneItemsSource.Add("报关金额在0元以上");
                ErroEntity.yb_amt = true;
            }

            //检查报关币种人民币折算率
            if (DataEntity.yb_hl <= 0)
            {
                dataGridOneItemsSource.Add("报关币种人民币折算率在0,1.1之间！");
                ErroEntity.yb_hl = true;
            }

            //检查申报人民币
            if (DataEntity.rmb_amt <= 0)
            {
                dataGridOneItemsSource.Add("申报人民币在0元以上");
                ErroEntity.rmb_amt = true;
            }

            //检查境内成交金额
            if (DataEntity.wsh_yb_amt == 0)
            {
                dataGridOneItemsSource.Add("境内成交金额在0元以上");
                ErroEntity.wsh_yb_amt = true;
            }

            // Only exactly zero is flagged here; whether wsh_bl matches the amounts is checked by
            // SetWshBl below.
            if (DataEntity.wsh_bl == 0)
            {
                dataGridOneItemsSource.Add("境内成交币种人民币折算率在0与1.1之间");
                ErroEntity.wsh_bl = true;//境内成交币种人民币折算率
            }

            // The range, rmb_amt and wsh_bl consistency checks run last and add only notices, with
            // no error flags.
            CheckYbHl();
            CheckRmbAmt("rmb_amt");
            SetWshBl("wsh_bl");
        }

        #endregion

        #region 保存或更新数据
        /// <summary>
        /// 保存或更新数据
        /// </summary>
        protected override void Submit()
        {
            Dictionary<string, object> everyFiledValue;
            bool backResult;

            try
            {
                // The flag is set before GetDataDic so it is included in the saved values, when
                // sb_flag is among ColNames.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "编辑修改";
                }
                everyFiledValue = base.GetDataDic(DataEntity, ColNames);

                // A non-empty KeyValue means edit mode, so the key is forced to KeyValue and the
                // row is updated. Otherwise the bnsh_ID from Initial is added as the key and
                // inserted. An insert counts as saved only when the returned count is above zero.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    ////如果是编辑修改的情况
                    everyFiledValue[KeyFiled] = KeyValue;
                    backResult = m_BizLogic.UpdateData(everyFiledValue, this.TableName, KeyFiled);
                }
                else
                {
                    everyFiledValue.Add(KeyFiled, DataEntity.bnsh_ID);
                    backResult = (m_BizLogic.InsertData(everyFiledValue, this.TableName) > 0);
                }


                // The list is refreshed only after a successful save. Exceptions are logged and
                // shown to the user.
                if (backResult)
                {
                    ////刷新数据
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "收汇数据");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }


        }
        #endregion
    }
}
