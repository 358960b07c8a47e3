/*
 * Backs an add/edit form for a jljk_info record. Initial loads the row for KeyValue. For a new
 * entry it copies the continueFields from the previous record, or starts blank, and gives the
 * record a new Guid; EqualsCm is raised meanwhile so loading opens no lookup popup. On edits,
 * LostFocusCommondValue checks a text box and routes its name to TextValueChanged, which fills
 * dependent names or recomputes LevyAmount. Typing a commodity-code prefix filters the global
 * DTCmcodeInfo table into a popup. CheckAllValue collects error messages, and Submit maps
 * properties to table columns and inserts or updates the row.
 */
using ElraDor.Interactivity;
using Entities;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using System.Windows.Controls;
using System.Data;
using System.Reflection;
using TalviFen;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;


namespace DalraRex.ViewModel
{
    /// <summary>
    /// 进境调整VM
    /// </summary>
    public class AddUpdImportAdjustViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Created in the constructor; bizLogic runs every query, insert and update in this class,
        /// while bizXmlLogic is used only to load the field-info dictionary.
        /// </summary>
        private readonly BizLogic bizLogic;
        private readonly BizXMLLogic bizXmlLogic;

        /// <summary>
        /// Column names of TableName, read once in the constructor; Submit sends only entity
        /// properties whose names appear in this list.
        /// </summary>
        List<string> columnNameLineList;                    //存储列名字段
        private DataTable dtCmcode;                          //变更商品编码信息弹出框中展示的数据
        private DataTable mdCmcodeTable;                      //变更商品编码弹出框搜索后，符合搜索条件所存储的表
        private jljk_info _DataEntity;
        private JLJKIsErrorEntity _ErroEntity;



        /// <summary>
        /// 绑定后台数据的Entity
        /// </summary>
        public jljk_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误提示
        /// </summary>
        public JLJKIsErrorEntity ErroEntity
        {
            get { return _ErroEntity; }
            set
            {
                _ErroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// Raised only while IsBottomClickCommandCmcodeValue writes a chosen code, so the
        /// CmcodeText setter neither reopens the popup nor clears the name and unit that are about
        /// to be filled.
        /// </summary>
        public bool _isGetPopValueCmcode = false;     //判断商品编码窗口是否需要接收值
        //是否显示商品编码弹出框
        private bool _IsBottomListOpenCmcode = false;
        /// <summary>
        /// Opened by HwCmcodeTextChangedMethod. It is closed by Return in the cmcode box, by
        /// picking a row, or when the typed code drops below four characters.
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get { return _IsBottomListOpenCmcode; }
            set
            {
                _IsBottomListOpenCmcode = value;
                RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }

        private DataTable _BottomCollectionCmcode;
        /// <summary>
        /// 变更商品编码弹出框中绑定的数据
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            get { return _BottomCollectionCmcode; }
            set
            {
                _BottomCollectionCmcode = value;
                RaisePropertyChanged("BottomCollectionCmcode");
            }
        }


        private DataRowView _BottomCollectionSelectedItemCmcode;
        /// <summary>
        /// 变更商品编码弹出框中选中的值
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _BottomCollectionSelectedItemCmcode; }
            set
            {
                _BottomCollectionSelectedItemCmcode = value;
                RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }


        private string _NewCmValue;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string CmcodeText
        {
            get { return _NewCmValue; }
            set
            {
                _NewCmValue = value;
                // Every write reaches the entity first, so DataEntity must already be set before
                // this property is assigned, which is why Initial assigns it last.
                DataEntity.cmcode = value;
                // The lookup runs only for a user edit: during Initial EqualsCm is true and during
                // a popup pick _isGetPopValueCmcode is true, and in both cases name and unit are
                // kept.
                if (EqualsCm == false && _isGetPopValueCmcode == false)
                {
                    // Four characters is the minimum prefix for a search, e.g. typing 12 closes
                    // the popup while typing 1234 filters the code table.
                    if (value.Length >= 4)
                    {
                        HwCmcodeTextChangedMethod(value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // A hand-typed code drops any previously filled name and unit until
                    // CheckCmcode fills them again.
                    DataEntity.cmname = string.Empty;
                    DataEntity.cmunit = string.Empty;
                }
                RaisePropertyChanged("CmcodeText");
            }
        }


        private ObservableCollection<TradeMode> _BottomCollectionTdcode;
        /// <summary>
        /// 变更成交方式下拉框绑定的数据
        /// </summary>
        public ObservableCollection<TradeMode> BottomCollectionTdcode
        {
            get { return _BottomCollectionTdcode; }
            set
            {
                _BottomCollectionTdcode = value;
                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.BottomCollectionTdcode));
            }
        }


        private TradeMode _BottomCollectionSelectedItemTdcode;
        /// <summary>
        /// 变更成交方式下拉框中绑定的选中的值
        /// </summary>
        public TradeMode BottomCollectionSelectedItemTdcode
        {
            get { return _BottomCollectionSelectedItemTdcode; }
            set
            {
                _BottomCollectionSelectedItemTdcode = value;
                // Keeps tdname in the entity in step with the drop-down; clearing the selection
                // empties the name.
                if (value == null)
                {
                    DataEntity.tdname = string.Empty;
                }
                else
                {
                    DataEntity.tdname = value.tdname;
                }
                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.BottomCollectionSelectedItemTdcode));
            }
        }


        private ObservableCollection<hgcode_info> _BottomCollectionHgDm;
        /// <summary>
        /// 变更海关企业编码下拉框绑定的数据
        /// </summary>
        public ObservableCollection<hgcode_info> BottomCollectionHgDm
        {
            get { return _BottomCollectionHgDm; }
            set
            {
                _BottomCollectionHgDm = value;
                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.BottomCollectionHgDm));
            }
        }


        private hgcode_info _BottomCollectionSelectedItemHgDm;
        /// <summary>
        /// 变更海关企业编码下拉框中绑定的选中的值
        /// </summary>
        public hgcode_info BottomCollectionSelectedItemHgDm
        {
            get { return _BottomCollectionSelectedItemHgDm; }
            set
            {
                _BottomCollectionSelectedItemHgDm = value;
                // Same pattern as the trade-mode selection: hgname follows the selected item and
                // is emptied when the selection is cleared.
                if (value == null)
                {
                    DataEntity.hgname = string.Empty;
                }
                else
                {
                    DataEntity.hgname = value.hgname;
                }
                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.BottomCollectionSelectedItemHgDm));
            }
        }


        private DateTime? _TextLjDate;
        /// <summary>
        /// 入境时间
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _TextLjDate; }
            set
            {
                _TextLjDate = value;

                // A cleared date is stored in the entity as 1900-01-01; Submit writes a DateTime
                // with that value as an empty string.
                if (!value.HasValue)
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.lj_date = (DateTime)value;
                }

                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.TextLjDate));
            }
        }

        private DateTime? _TextSbrq;
        /// <summary>
        /// 申报日期
        /// </summary>
        public DateTime? TextSbrq
        {
            get { return _TextSbrq; }
            set
            {
                _TextSbrq = value;
                if (!value.HasValue)
                {
                    DataEntity.sbrq = new DateTime(1900, 1, 1);
                }
                else
                {
                    // A date in year 1900 or earlier, such as the 1900-01-01 placeholder read back
                    // from the entity, leaves the picker empty while the entity still holds that
                    // date.
                    if (((DateTime)value).Year <= 1900)
                    {
                        _TextSbrq = null;

                    }
                    DataEntity.sbrq = (DateTime)value;
                }

                RaisePropertyChanged(Prop<AddUpdImportAdjustViewModel>.Name(t => t.TextSbrq));
            }
        }

        /// <summary>
        /// Each get returns a new RelayCommand wrapping the private handler; the commands carry no
        /// state of their own.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(LostFocusCommondValue); }
        }
        public ICommand IsBottomClickCommandCmcode
        {
            get { return new RelayCommand<ExCommandParameter>(IsBottomClickCommandCmcodeValue); }
        }


        /// <summary>
        /// 构造
        /// </summary>
        public AddUpdImportAdjustViewModel()
        {
            //构造参数
            bizLogic = new BizLogic();
            bizXmlLogic = new BizXMLLogic();
            TableName = "jljk_info";
            EntityName = "JLJKEntity";
            KeyFiled = "jljk_ID";
            // Fields carried over from the last record when adding a new one; Initial hands this
            // array to ResetDataEntiyValue.
            continueFields = new string[] { "sb_ym", "sb_no", "sbrq", "hgdjc_no", "bgd_no", "lj_date", "dlzm_no", "cmcode", "cmname", "cmunit", "tdcode", "tdname", "hgDm", "xhbm", "hgname", "zcdjc_no" };
            columnNameLineList = bizLogic.GetTableColNames(TableName);
            //构造结束参数
            //初始化查询数据
            _filedsInfo = bizXmlLogic.LoadEntitiesDictionary(EntityName, "cmcode");
            // The two drop-down lists are loaded once per view-model instance, not on every
            // Initial.
            BottomCollectionHgDm = new ObservableCollection<hgcode_info>(bizLogic.QueryData<hgcode_info>("hgcode_info"));
            BottomCollectionTdcode = new ObservableCollection<TradeMode>(bizLogic.QueryData<TradeMode>("TradeMode"));
            //初始化查询数据结束
        }

        /// <summary>
        /// 初始化加载数据
        /// </summary>
        public override void Initial()
        {
            //加载期间不触发商品编码的查询
            EqualsCm = true;
            IsAllEnabled = true;
            // A fresh error entity clears highlight flags left by a previous validation run.
            ErroEntity = new JLJKIsErrorEntity();
            // A non-blank KeyValue means edit mode; the row must exist, since the first result is
            // taken by index.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = bizLogic.QueryEntityByColum<jljk_info>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                //默认展示申报时间
                TextSbrq = DataEntity.sbrq;
            }
            else
            {
                // In add mode an entity kept from an earlier add is reused as is; otherwise the
                // record for LastKeyValue is fetched, and FirstOrDefault leaves DataEntity null if
                // none is found.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = bizLogic.QueryEntityByColum<jljk_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity == null)
                {
                    // With nothing to copy, a blank entity starts at the month that GetMaxSb_ym
                    // returns, with both dates empty.
                    DataEntity = new jljk_info();
                    DataEntity.sb_ym = bizLogic.GetMaxSb_ym();
                    TextLjDate = null;
                    TextSbrq = null;
                }
                else
                {
                    // Otherwise the previous record serves as a template, with continueFields
                    // passed to ResetDataEntiyValue before its dates are shown.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    //默认展示申报时间
                    TextSbrq = DataEntity.sbrq;
                }
                // Every add gets a new Guid key, even when copied from a previous record, and
                // Submit inserts with this key.
                DataEntity.jljk_ID = Guid.NewGuid().ToString();
            }
            // Assigned while EqualsCm is still true so the stored code appears without opening the
            // popup or clearing name and unit; EqualsCm is lowered only afterwards.
            CmcodeText = DataEntity.cmcode;
            EqualsCm = false;
        }

        #region LostFocusCommondValue（文本框变更）命令值
        /// <summary>
        /// 文本框变更
        /// </summary>
        /// <param name="param">The param.</param>
        private void LostFocusCommondValue(ExCommandParameter param)
        {
            try
            {
                // Only text boxes are handled; any other sender passes through with no effect.
                if (param.Sender is TextBox)
                {
                    TextBox txtBox = (TextBox)param.Sender;
                    if (param.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs keyArgs = param.EventArgs as KeyEventArgs;
                        // Return in the cmcode box closes the popup and leaves the typed code as
                        // it is.
                        if (keyArgs.Key == Key.Return && txtBox.Name.Equals("cmcode"))
                        {
                            IsBottomListOpenCmcode = false;
                        }
                    }
                    // sb_no is left-padded with zeros to four characters in the entity, e.g. 7
                    // becomes 0007; longer input is kept unchanged.
                    if (txtBox.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(txtBox.Text))
                    {
                        DataEntity.sb_no = txtBox.Text.PadLeft(4, '0');
                    }
                    // Dependent values are filled only when the base-class check of this field
                    // passes.
                    if (CheckValue(txtBox.Name, txtBox.Text, false, null, false))
                    {
                        TextValueChanged(txtBox.Name, txtBox.Text);
                    }
                    // Formatting is skipped for TextChangedEventArgs; for other events the box
                    // name must be a key of _filedsInfo, otherwise the indexer throws and the
                    // catch below logs it.
                    if (param.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        string newValue = FormatDecimal(txtBox.Text, this._filedsInfo[txtBox.Name]);
                        if (!newValue.Equals(txtBox.Text))
                        {
                            // The text is replaced only when FormatDecimal actually changed it.
                            txtBox.Text = newValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler is logged and swallowed, so the triggering event
                // continues normally.
                CommonFunctions.WriteExceptionLog(ex, "DelegateCommand");
            }
        }
        #endregion

        #region IsBottomClickCommandCmcodeValue（变更商品编码-选择Popup框中的值）命令值
        /// <summary>
        /// 变更商品编码
        /// </summary>
        /// <param name="param">The param.</param>
        private void IsBottomClickCommandCmcodeValue(ExCommandParameter param)
        {
            // With no row selected there is nothing to copy back.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }
            // From the keyboard only Return confirms a row; setting Handled stops the key from
            // going on to other handlers.
            if (param.EventArgs is KeyEventArgs)
            {
                KeyEventArgs keyArgs = param.EventArgs as KeyEventArgs;
                if (keyArgs.Key != Key.Return)
                {
                    return;
                }
                keyArgs.Handled = true;
            }

            // The flag must wrap the CmcodeText assignment so its setter skips the search and the
            // clearing; CheckCmcode then fills name and unit for the chosen code.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            CheckCmcode(true, false);
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }
        #endregion

        //加载数据时商品编码不需要进行查询
        private bool EqualsCm { get; set; }

        #region 自己写的方法

        /// <summary>
        /// 按商品编码和入境日期筛选商品编码信息
        /// </summary>
        private void HwCmcodeTextChangedMethod(string tag)
        {
            string changeToText = tag;
            // The reference date comes from GetDefultLjdate given the entry date and the
            // declaration month; only codes valid on that date are offered.
            DateTime ljdate = CommonFunctions.ToDateTime(bizLogic.GetDefultLjdate(DataEntity.lj_date.ToString("yyyy-MM-dd"), DataEntity.sb_ym));
            // Prefix match: for 1234, a row with code 12345678 and start_date <= ljdate <=
            // end_date is kept, while a code 123 fails the length test first, so Substring never
            // runs past its end.
            EnumerableRowCollection<DataRow> drs = ETRIMP_Common.GlobalSystemParam.DTCmcodeInfo.AsEnumerable().Where(i =>
                i["cmcode"].ToString().Length >= changeToText.Length
                && i["cmcode"].ToString().Substring(0, changeToText.Length).Equals(changeToText)
                && CommonFunctions.ToDateTime(i["start_date"].ToString()) <= ljdate
                && CommonFunctions.ToDateTime(i["end_date"].ToString()) >= ljdate);
            // With no match the popup keeps its current open state and contents.
            if (drs.Any())
            {
                DataTable dta = drs.CopyToDataTable();
                BottomCollectionCmcode = dta;
                IsBottomListOpenCmcode = true;
            }
        }

        /// <summary>
        /// 文本框值变更后带出关联信息
        /// </summary>
        private void TextValueChanged(string name, string text)
        {
            // At most one branch runs per call; field names not listed here cause no change.
            if (name.Equals("hgsz_amt"))
            {
                CalcZcjsAmt();
                return;
            }
            if (name.Equals("cmcode"))
            {
                CheckCmcode(true, false);
                return;
            }
            if (name.Equals("tdcode"))
            {
                CheckTdcode(true, false);
                return;
            }
            if (name.Equals("hgDm"))
            {
                CheckHgDm(true, false);
            }
        }

        /// <summary>
        /// 计算金额合计
        /// </summary>
        private void CalcZcjsAmt()
        {
            // Sum rounded to two decimals, e.g. 100.123 + 20.001 gives 120.12.
            DataEntity.LevyAmount = CommonFunctions.RoundDecimal(DataEntity.RmbAmount + DataEntity.CustomsValueAmount, 2);
        }

        #endregion

        protected override void CheckAllValue()
        {
            // Replacing ErroEntity clears flags from the last run before the checks below set them
            // again.
            ErroEntity = new JLJKIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);
            CheckSbYm();
            // The month is rejected when SelSbInfoCountWSH returns zero for it.
            if (bizLogic.SelSbInfoCountWSH(DataEntity.sb_ym) == 0)
            {
                DataGridOneItemsSource.Add("申报月份无未审核的申报信息");
                ErroEntity.sb_ym = true;
            }
            // A positive count from checkSbInfoCount also rejects the month; the current key field
            // and value are passed along.
            if (bizLogic.checkSbInfoCount(TableName, DataEntity.sb_ym, true, string.Empty, KeyFiled, KeyValue) > 0)
            {
                DataGridOneItemsSource.Add("申报月份要是上个月或者上个申报月的");
                ErroEntity.sb_ym = true;
            }
            CheckHgdjcNo();
            CheckBgdNo();
            // Here the lookups only report errors (addMessage true) and do not overwrite names
            // (fillValue false).
            CheckCmcode(false, true);
            CheckHgDm(false, true);
            CheckTdcode(false, true);
        }

        #region 检查数据有效性

        /// <summary>
        /// 检查申报月份
        /// </summary>
        private void CheckSbYm()
        {
            string sbYm = DataEntity.sb_ym;
            // Values that are not six characters long get no message from this method.
            if (sbYm.Length != 6)
            {
                return;
            }
            DateTime dt;
            // Parsed exactly as yyyyMM, e.g. 202413 fails because month 13 does not exist.
            if (!DateTime.TryParseExact(sbYm, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dt))
            {
                DataGridOneItemsSource.Add("申报月份格式不正确！");
                ErroEntity.sb_ym = true;
                return;
            }
            // Years beyond next year are rejected: if the current year is Y, a month in Y+2 fails
            // while Y+1 passes.
            if (dt.Year > (DateTime.Now.Year + 1))
            {
                DataGridOneItemsSource.Add(string.Format("申报月份不能大于{0}！", DateTime.Now.ToString("yyyy-MM-dd")));
                ErroEntity.sb_ym = true;
            }
            // A year before 2000 gets the same format message as an unparsable value.
            if (dt.Year < 2000)
            {
                DataGridOneItemsSource.Add("申报月份格式不正确！");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 检查进境货物登记单号
        /// </summary>
        private void CheckHgdjcNo()
        {
            string hgdjcNo = DataEntity.hgdjc_no;
            if (string.IsNullOrEmpty(hgdjcNo))
            {
                return;
            }
            // The first character must be one of 3, 1, H, B or F; this goes to the second list and
            // sets no error flag.
            if (!"31HBF".Contains(hgdjcNo.Substring(0, 1)))
            {
                DataGridTwoItemsSource.Add("报关单号前5位必须是31HBF其中的1位！");
            }
            string sbYm = DataEntity.sb_ym;
            if (string.IsNullOrEmpty(hgdjcNo) || string.IsNullOrEmpty(sbYm))
            {
                return;
            }
            // A zero count from jk_hgdjc_no_check for this number and month adds a message and
            // flags hgdjc_no.
            if (bizLogic.jk_hgdjc_no_check(hgdjcNo, sbYm) == 0)
            {
                DataGridOneItemsSource.Add("报关单号重复");
                ErroEntity.hgdjc_no = true;
            }
        }

        /// <summary>
        /// 检查采购批号
        /// </summary>
        private void CheckBgdNo()
        {
            // With CertificateNumber filled, the ChangeOrderNumber checks below are skipped; every
            // message in this method goes to the second list and sets no error flag.
            if (!string.IsNullOrWhiteSpace(DataEntity.CertificateNumber))
            {
                if (!string.IsNullOrWhiteSpace(DataEntity.ChangeOrderNumber))
                {
                    DataGridTwoItemsSource.Add("有代理证明号时不需要填写采购批号！");
                }
                return;
            }
            // The positional checks below rely on ChangeOrderNumber being exactly 21 characters,
            // so they run only after this length test passes.
            if (DataEntity.ChangeOrderNumber.Length != 21)
            {
                DataGridTwoItemsSource.Add("采购批号必须是21位！");
                return;
            }
            string bgdNo = DataEntity.ChangeOrderNumber;
            // Stops at the first non-digit, so this message is added at most once.
            for (int i = 0; i < bgdNo.Length; i++)
            {
                if (!char.IsNumber(bgdNo[i]))
                {
                    DataGridTwoItemsSource.Add("采购批号必须全部是数字！");
                    break;
                }
            }
            // Positions in the messages count from 1: Substring(19, 2) covers characters 20 and
            // 21, and Substring(18, 1) is character 19.
            if (DataEntity.ChangeOrderNumber.Substring(19, 2) == "00")
            {
                DataGridTwoItemsSource.Add("采购批号第20、21位不能为00！");
            }
            if (DataEntity.ChangeOrderNumber.Substring(18, 1) != "0")
            {
                DataGridTwoItemsSource.Add("采购批号第19位必须为0！");
            }
            //检查申报编码和申报月是否超过五个
            if (bizLogic.Check_jljk_bgdno(TableName, DataEntity.ChangeOrderNumber.Substring(9, 9), DataEntity.sb_ym, KeyFiled, KeyValue) > 0)
            {
                // Characters 10 to 18 (Substring(9, 9)) and the month are counted with the current
                // key passed, and a positive count adds this message.
                DataGridTwoItemsSource.Add("申报月份超过4次！");
            }
            // A duplicate check on the full number within the month, passing KeyValue as well.
            if (bizLogic.Check_ljjk_bgdno(DataEntity.ChangeOrderNumber, DataEntity.sb_ym, KeyValue) > 0)
            {
                DataGridTwoItemsSource.Add("采购批号重复");
            }
        }

        /// <summary>
        /// 检查商品编码，并带出商品名称和计量单位
        /// </summary>
        private void CheckCmcode(bool fillValue, bool addMessage)
        {
            DataRow cmRow = null;
            // An exact code match valid on the reference date is required; if several rows match,
            // the first one is used.
            DateTime ljdate = CommonFunctions.ToDateTime(bizLogic.GetDefultLjdate(DataEntity.lj_date.ToString("yyyy-MM-dd"), DataEntity.sb_ym));
            EnumerableRowCollection<DataRow> drs = ETRIMP_Common.GlobalSystemParam.DTCmcodeInfo.AsEnumerable().Where(i =>
                i["cmcode"].Equals(DataEntity.cmcode)
                && CommonFunctions.ToDateTime(i["start_date"].ToString()) <= ljdate
                && CommonFunctions.ToDateTime(i["end_date"].ToString()) >= ljdate);
            if (drs.Any())
            {
                cmRow = drs.First();
            }
            else if (addMessage)
            {
                DataGridOneItemsSource.Add("商品编码不存在！");
                ErroEntity.cmcode = true;
            }

            if (cmRow == null)
            {
                return;
            }
            // Only state "1" counts as enabled; a disabled code is never used to fill name and
            // unit, and is reported only when addMessage is true.
            if (!cmRow["state"].Equals("1"))
            {
                if (addMessage)
                {
                    DataGridOneItemsSource.Add("商品编码为禁用商品编码");
                    ErroEntity.cmcode = true;
                }
                return;
            }
            if (fillValue)
            {
                DataEntity.cmname = cmRow["cmname"].ToString();
                DataEntity.cmunit = cmRow["cmunit"].ToString();
            }
        }

        /// <summary>
        /// 检查成交方式，并带出成交方式名称
        /// </summary>
        private void CheckTdcode(bool fillValue, bool addMessage)
        {
            // Looked up in the database on each call rather than in BottomCollectionTdcode; the
            // first row's tdname is used.
            DataTable tdInfo = bizLogic.SelectFromTableName("TradeMode", "tdcode", DataEntity.tdcode);
            if (tdInfo.Rows.Count != 0)
            {
                if (fillValue)
                {
                    DataEntity.tdname = tdInfo.Rows[0]["tdname"].ToString();
                }
                return;
            }
            if (addMessage)
            {
                DataGridOneItemsSource.Add("成交方式不存在");
                ErroEntity.tdcode = true;
            }
        }

        /// <summary>
        /// 检查海关编码，并带出海关名称
        /// </summary>
        private void CheckHgDm(bool fillValue, bool addMessage)
        {
            // The hgDm column is matched against the entity's CustomsCode, and the first row
            // supplies hgname.
            DataTable mHgInfo = bizLogic.SelectFromTableName("hgcode_info", "hgDm", DataEntity.CustomsCode);
            if (mHgInfo.Rows.Count != 0)
            {
                if (fillValue)
                {
                    DataEntity.hgname = mHgInfo.Rows[0]["hgname"].ToString();
                }
                return;
            }
            if (addMessage)
            {
                DataGridOneItemsSource.Add("海关编码不存在");
                ErroEntity.hgDm = true;
            }
        }

        #endregion

        /// <summary>
        /// 保存数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Builds a column-to-value map by reflection over the entity's public properties.
                Dictionary<string, object> valuePairs = new Dictionary<string, object>();
                PropertyInfo[] properies = DataEntity.GetType().GetProperties();
                for (int i = 0; i < properies.Length; i++)
                {
                    var temproper = properies[i];
                    // Properties without a matching table column are skipped.
                    if (!columnNameLineList.Contains(temproper.Name))
                    {
                        continue;
                    }
                    // A null string is replaced by an empty string in the entity itself, while a
                    // null of any other type is left out of the map.
                    if ((temproper.GetValue(DataEntity, null) == null))
                    {
                        if (!temproper.PropertyType.Equals(typeof(string)))
                        {
                            continue;
                        }
                        temproper.SetValue(DataEntity, string.Empty, null);
                    }
                    // Only fields present in _filedsInfo whose IsSave setting is "true", ignoring
                    // case, are saved.
                    if (!_filedsInfo.ContainsKey(temproper.Name))
                    {
                        continue;
                    }
                    if (!_filedsInfo[temproper.Name]["IsSave"].ToLower().Equals("true"))
                    {
                        continue;
                    }

                    // Nullable dates are saved as yyyy-MM-dd text, or left out when null.
                    if (temproper.PropertyType.Equals(typeof(DateTime?)))
                    {
                        if (temproper.GetValue(DataEntity, null) == null)
                        {
                            continue;
                        }
                        string str1 = ((DateTime)temproper.GetValue(DataEntity, null)).ToString("yyyy-MM-dd");
                        valuePairs.Add(temproper.Name, str1);
                        continue;
                    }
                    // Anything that is not a plain DateTime is passed on as its raw value.
                    if (!temproper.PropertyType.Equals(typeof(DateTime)))
                    {
                        valuePairs.Add(temproper.Name, temproper.GetValue(DataEntity, null));
                        continue;
                    }

                    string str = ((DateTime)temproper.GetValue(DataEntity, null)).ToString("yyyy-MM-dd");
                    // The 1900-01-01 placeholder for an empty date is saved as an empty string.
                    if (str.Equals("1900-01-01"))
                    {
                        str = "";
                    }
                    valuePairs.Add(temproper.Name, str);
                }

                // A blank KeyValue means add mode, which inserts with the Guid from Initial;
                // otherwise the row is updated by its original key.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    valuePairs.Add(KeyFiled, DataEntity.jljk_ID);
                    bizLogic.InsertData(valuePairs, TableName);
                }
                else
                {
                    valuePairs.Add(KeyFiled, KeyValue);
                    bizLogic.UpateData(valuePairs, TableName, KeyFiled);
                }
                // After either path the list view model is refreshed with the saved entity and
                // KeyValue, which is blank for an add.
                PIMVerificationViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DelegateCommand");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                // After logging and showing the message the exception is rethrown, so callers
                // still see the save as failed.
                throw;
            }
        }
    }
}
