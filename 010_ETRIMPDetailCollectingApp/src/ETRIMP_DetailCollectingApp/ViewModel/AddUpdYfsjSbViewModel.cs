/*
 * Adds or edits one row of the SC_YFSJ_SB table through a WPF form. The constructor reads the
 * column names, field metadata and three lookup tables once, and turns the lookups into combobox
 * sources. Initial then builds DataEntity in one of three ways: a fresh record, a copy of the
 * record at LastKeyValue, or the row at KeyValue. While the user edits, the focus commands pass
 * each field's name to TagForTextChange, which recalculates dependent fields and runs checks that
 * add entries to DataGridOneItemsSource, DataGridTwoItemsSource and ErroEntity. CheckAllValue runs
 * the full set of checks, and Submit inserts or updates the row and then refreshes
 * TaxableServicesViewModel's list.
 */
using Entities;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.WPFWindow;
using DetailEntities.SC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdYfsjSbViewModel : AddUpdBaseVM
    {
        #region Property
        /// <summary>
        /// Filled once in the constructor from TableName. Submit passes it to GetDataDic, which
        /// picks the entity values that go into the insert or update dictionary.
        /// </summary>
        private List<string> tableColNames;//表的字段名
        /// <summary>
        /// 用于数据库访问
        /// </summary>
        private DataBizLogic dataBizLogic = new DataBizLogic();
        /// <summary>
        /// Comes from GlobalSystemParam rather than from a query here. It is the source for the
        /// cmcode popup filter and for every CheckAndUnionCmcode call.
        /// </summary>
        private DataTable dtCmcodeInfo;
        private yfsj_sb _sCYFSJ_SB;
        private SCyfsj_sbIsErroEntity _sCYFSJ_SBIsErroEntity;
        private DataTable dtBiInfo;
        private DataTable dtGbnameInfo;
        private DataTable dtYwlxcode;
        /// <summary>
        /// Set by ref inside CheckAndUnionCmcode and kept between calls. CheckAllValue reads it
        /// later in CheckScdjsbZssl and CheckScdjsbTsl, so its cmcode check must run before those
        /// two.
        /// </summary>
        private DataRow dutyRate;
        private DetailCollectionBizLogic filterBizLogic = new DetailCollectionBizLogic();
        private DetailCollectionBizLogic detailCollectionBizLogic = new DetailCollectionBizLogic();

        /// <summary>
        /// True only while Initial runs. It stops the CmcodeText setter from starting a search or
        /// clearing cmname when the loaded value is pushed into the text box.
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// When false, Submit forces sb_flag to "0" before saving. When true, sb_flag is saved as
        /// it stands.
        /// </summary>
        public bool isDeclare { get; set; }

        /// <summary>
        /// 保存的文档对象
        /// </summary>
        public yfsj_sb DataEntity
        {
            get { return _sCYFSJ_SB; }
            set
            {
                // Replaces the whole entity, and the notification makes bound controls re-read
                // every field.
                _sCYFSJ_SB = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 文档错误对象
        /// </summary>
        public SCyfsj_sbIsErroEntity ErroEntity
        {
            get { return _sCYFSJ_SBIsErroEntity; }
            set
            {
                _sCYFSJ_SBIsErroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }
        #endregion
        #region GBCODE
        private ObservableCollection<Countries> _bottomCollectionGbcode;
        private Countries _bottomCollectionSelectedItemGbcode;
        /// <summary>
        /// 数据显示在Cb中
        /// </summary>
        public ObservableCollection<Countries> BottomCollectionGbcode
        {
            get { return _bottomCollectionGbcode; }
            set
            {
                _bottomCollectionGbcode = value;
                this.RaisePropertyChanged("BottomCollectionGbcode");
            }
        }

        /// <summary>
        /// 当前选中的实体对象
        /// </summary>
        public Countries BottomCollectionSelectedItemGbcode
        {
            get { return _bottomCollectionSelectedItemGbcode; }
            set
            {
                _bottomCollectionSelectedItemGbcode = value;
                // Selecting a country copies its gbcode and then fills name from dtGbnameInfo.
                // Clearing the selection empties name but leaves DataEntity.gbcode unchanged.
                if (_bottomCollectionSelectedItemGbcode != null)
                {
                    DataEntity.gbcode = _bottomCollectionSelectedItemGbcode.gbcode;
                    InitGbname();
                }
                else
                {
                    DataEntity.name = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemGbcode");
            }
        }
        /// <summary>
        /// Finds the rows of dtGbnameInfo whose gbcode cell equals DataEntity.gbcode, using object
        /// Equals, so a DBNull cell never matches. With no match, name becomes empty. With several
        /// matches, the first row's name is used.
        /// </summary>
        private void InitGbname()
        {
            var dr = dtGbnameInfo.AsEnumerable().Where(p => p["gbcode"].Equals(DataEntity.gbcode));
            if (dr.Count() == 0)
            {
                DataEntity.name = string.Empty;
                return;
            }
            DataEntity.name = dr.First()["name"].ToString();
        }
        #endregion
        #region BICODE
        private ObservableCollection<CurrencyType> _bottomCollectionBicode;
        private CurrencyType _bottomCollectionSelectedItemBicode;
        private ObservableCollection<CurrencyType> _bottomCollectionSk_bicode;
        private CurrencyType _bottomCollectionSelectedItemSk_bicode;

        /// <summary>
        /// 数据显示在Cb中
        /// </summary>
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _bottomCollectionBicode; }
            set
            {
                _bottomCollectionBicode = value;
                this.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        /// <summary>
        /// 当前选中的实体对象
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _bottomCollectionSelectedItemBicode; }
            set
            {
                _bottomCollectionSelectedItemBicode = value;
                // Only a cleared selection acts here: biname is emptied and yb_hl is set to 0. A
                // real choice writes nothing until the "bicode" field loses focus and
                // RefreshBicode runs through TagForTextChange.
                if (_bottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        /// <summary>
        /// 数据显示在Cb中
        /// </summary>
        public ObservableCollection<CurrencyType> BottomCollectionSk_bicode
        {
            get { return _bottomCollectionSk_bicode; }
            set
            {
                _bottomCollectionSk_bicode = value;
                this.RaisePropertyChanged("BottomCollectionSk_bicode");
            }
        }

        /// <summary>
        /// 当前选中的实体对象
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemSk_bicode
        {
            get { return _bottomCollectionSelectedItemSk_bicode; }
            set
            {
                _bottomCollectionSelectedItemSk_bicode = value;
                // A cleared tax currency empties sk_bicode and zeroes sk_yb_hl, and leaves
                // sk_biname alone. A non-null choice is handled later, when the "sk_bicode" field
                // goes through RefreshSkBicode.
                if (_bottomCollectionSelectedItemSk_bicode == null)
                {
                    DataEntity.sk_bicode = string.Empty;
                    DataEntity.sk_yb_hl = 0;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemSk_bicode");
            }
        }
        #endregion
        #region cmcode
        /// <summary>
        /// BottomComboBoxIsOpen sets this to true for the moment it writes the picked code. That
        /// way the CmcodeText setter neither searches again nor clears cmname.
        /// </summary>
        public bool _isGetPopValueCmcode;
        private bool _isBottomListOpenCmcode;
        /// <summary>
        /// The DataTable returned by FilterCmcodeInfo. It is replaced on each search and read by
        /// the popup list.
        /// </summary>
        private DataTable _bottomCollectionCmcode;
        private DataRowView _bottomCollectionSelectedItemCmcode;

        public bool IsBottomListOpenCmcode
        {
            get { return _isBottomListOpenCmcode; }
            set
            {
                _isBottomListOpenCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }
        public DataTable BottomCollectionCmcode
        {
            get { return _bottomCollectionCmcode; }
            set
            {
                _bottomCollectionCmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }
        /// <summary>
        /// 当前选中的实体对象
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _bottomCollectionSelectedItemCmcode; }
            set
            {
                _bottomCollectionSelectedItemCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }

        string _cmcodeText;
        public string CmcodeText
        {
            get
            {
                return _cmcodeText;
            }
            set
            {
                //给文本赋值
                _cmcodeText = value;
                // Every assignment writes the text into DataEntity.cmcode, including the ones made
                // during Initial and by a popup pick.
                DataEntity.cmcode = value;
                // Only typed edits get here, because both flags are false for them. During Initial
                // the flag is set, so a null cmcode on a new entity never reaches value.Length.
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // For example, "8471" (four characters) filters dtCmcodeInfo and opens the
                    // list, while "847" only closes it.
                    if (value.Length >= 4)//当输入长度大于等于4个时，开始模糊查询
                    {
                        SetTopValueForClass("cmcode", value);
                    }
                    if (value.Length < 4)//如果长度小于4个，关闭下拉列表
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // cmname is emptied on every typed change, whether or not the list opened.
                    DataEntity.cmname = string.Empty;
                }
                RaisePropertyChanged("CmcodeText");
            }
        }
        #endregion

        #region ywlxcode
        private ObservableCollection<BusinessTypeCode> _bottomCollectionYwlxcode;
        private BusinessTypeCode _bottomCollectionSelectedItemYwlxcode;

        /// <summary>
        /// 数据显示在Cb中
        /// </summary>
        public ObservableCollection<BusinessTypeCode> BottomCollectionYwlxcode
        {
            get { return _bottomCollectionYwlxcode; }
            set
            {
                _bottomCollectionYwlxcode = value;
                this.RaisePropertyChanged("BottomCollectionYwlxcode");
            }
        }

        /// <summary>
        /// 当前选中的实体对象
        /// </summary>
        public BusinessTypeCode BottomCollectionSelectedItemYwlxcode
        {
            get { return _bottomCollectionSelectedItemYwlxcode; }
            set
            {
                _bottomCollectionSelectedItemYwlxcode = value;
                // Follows the same pattern as gbcode: a selection copies ywlxcode and looks up
                // ywlx, and clearing the selection empties ywlx only.
                if (_bottomCollectionSelectedItemYwlxcode != null)
                {
                    DataEntity.ywlxcode = _bottomCollectionSelectedItemYwlxcode.ywlxcode;
                    InitYwlx();
                }
                else
                {
                    DataEntity.ywlx = string.Empty;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemYwlxcode");
            }
        }

        /// <summary>
        /// 根据业务类型代码加载业务类型名称
        /// </summary>
        void InitYwlx()
        {
            // Matches rows of dtYwlxcode on the ywlxcode column and takes the first match's ywlx.
            // With no match, ywlx is set to empty.
            var dr = dtYwlxcode.AsEnumerable().Where(p => p["ywlxcode"].Equals(DataEntity.ywlxcode));
            if (dr.Count() == 0)
            {
                DataEntity.ywlx = string.Empty;
                return;
            }
            DataEntity.ywlx = dr.First()["ywlx"].ToString();
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdYfsjSbViewModel()
        {
            // TableName and EntityName are the same string. KeyFiled is the key column used by the
            // entity queries, the checks and Submit.
            TableName = "SC_YFSJ_SB";//设置表名
            EntityName = "SC_YFSJ_SB";
            KeyFiled = "yfsjsb_ID";
            tableColNames = dataBizLogic.GetTableColNames(TableName);
            DetailCollectionBizLogic queryBiz = new DetailCollectionBizLogic();
            // A dictionary keyed by field name. LostFocusCommondExecute looks it up with each
            // TextBox name to format values, and CheckSbym also receives it.
            this._filedsInfo = queryBiz.LoadEntitiesDictionary(EntityName, "sjkjc");
            dtBiInfo = dataBizLogic.SelectFromTableName("DTBiInfo", "", "");/*-----------------------------币种信息表-------------------------------*/
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(dataBizLogic.DataTableToList<CurrencyType>(dtBiInfo));//绑定下拉列表数据源
            // A separate ObservableCollection that holds the same CurrencyType objects, so the two
            // currency comboboxes can be filled and changed independently.
            BottomCollectionSk_bicode = new ObservableCollection<CurrencyType>(BottomCollectionBicode);//绑定到税款币种的的list
            dtCmcodeInfo = GlobalSystemParam.DTCmcodeInfo;
            dtGbnameInfo = dataBizLogic.SelectFromTableName("DTGbnameInfo", "", "");/*国别代码信息*/
            BottomCollectionGbcode = new ObservableCollection<Countries>(dataBizLogic.DataTableToList<Countries>(dtGbnameInfo));//绑定下拉列表数据源
            dtYwlxcode = dataBizLogic.SelectFromTableName("DTywlxcode_bi", "", "");/*-----------------------------业务类型代码表-------------------------------*/
            BottomCollectionYwlxcode = new ObservableCollection<BusinessTypeCode>(dataBizLogic.DataTableToList<BusinessTypeCode>(dtYwlxcode));//绑定下拉列表数据源
            // Amount fields such as ybamt, rmbamt, usdamt and sk_ybamt are not listed here, and
            // neither is cmcode. A record continued from the last one therefore keeps the header,
            // currency and rate values but not these.
            continueFields = new string[] { "sb_ym", "sb_no", "lj_date", "ht_no", "sjly", "bz", "imno", "biname", "bicode", "yb_hl", "sk_bicode", "sk_biname", "sk_yb_hl", "sk_usd_hl", "usd_hl", "gbcode", "name", "ywlxcode", "remark" };
        }

        #region Command
        /// <summary>
        /// Commcode的下拉框控件
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            // A new RelayCommand is built on each get. All state lives in the view model, so it
            // does not matter which instance the view holds.
            get { return new RelayCommand<ExCommandParameter>(BottomComboBoxIsOpen); }
        }

        /// <summary>
        /// Textbox的lostfocus事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(LostFocusCommondExecute);
            }
        }
        /// <summary>
        /// Textbox的gotfocus事件
        /// </summary>
        public ICommand GotFocusCommand
        {
            get { return new RelayCommand<ExCommandParameter>(GotFocusCommandExecute); }
        }
        #endregion

        #region Init

        /// <summary>
        /// 加载对应的实体
        /// </summary>
        public override void Initial()
        {
            // Must be set before anything else, because the CmcodeText assignment at the end of
            // this method relies on it to skip the search branch.
            _isInital = true;//禁 止 调 用 属 性 ！ ！ ！
            // A fresh error object means error flags from a previously shown record do not carry
            // over.
            ErroEntity = new SCyfsj_sbIsErroEntity();//错误对象初始化
            //加载数据
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // This is a new record that continues from the last one saved. Its continued
                // fields are kept and the rest are reset. A key that matches no row gives a new
                // record.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // The query runs only when no entity is held yet. If the view model already
                    // has one from an earlier Initial, that entity is reset and reused instead of
                    // being reloaded.
                    DataEntity = dataBizLogic.QueryEntityByColum<yfsj_sb>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new yfsj_sb();
                    // A new record starts with the current month in six-digit yyyyMM form, and its
                    // USD rate is looked up for that month.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    DataEntity.usd_hl = detailCollectionBizLogic.GetUsdhl(DataEntity.sb_ym);
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Both the fresh path and the continued path get a new 32-hex-digit ID (format "N"
                // has no hyphens). A continued record is therefore inserted as a new row instead
                // of overwriting the one it copied.
                DataEntity.yfsjsb_ID = Guid.NewGuid().ToString("N");
            }
            else
            {
                // Editing expects KeyValue to match a row. With no match, indexing [0] throws.
                DataEntity = dataBizLogic.QueryEntityByColum<yfsj_sb>(TableName, KeyFiled, KeyValue)[0];
            }
            // Because _isInital is still true, this only sets the text box and DataEntity.cmcode.
            CmcodeText = DataEntity.cmcode;
            _isInital = false;
        }
        #endregion
        #region SelectionChanged
        /// <summary>
        /// 字段值改变后的联动与核查
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="text"></param>
        private void TagForTextChange(string fieldName, string text)
        {
            // Dispatches on the field name. Names not listed here, such as sb_no or bz, trigger
            // nothing. Calls from here pass true, false where CheckAllValue passes false, true to
            // the same checks.
            if (fieldName.Equals("sb_ym"))
            {
                detailCollectionBizLogic.CheckShSbYm(TableName, DataEntity, DataGridTwoItemsSource, ErroEntity, true, false);
            }
            else if (fieldName.Equals("cmcode"))
            {
                detailCollectionBizLogic.CheckAndUnionCmcode(dtCmcodeInfo, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref dutyRate);
            }
            else if (fieldName.Equals("ht_no"))
            {
                detailCollectionBizLogic.CheckUnionHtNo(TableName, "ht_no", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("imno"))
            {
                detailCollectionBizLogic.CheckUnionHtNo(TableName, "imno", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("gbcode"))
            {
                // The name is refreshed before the check, so the check runs on the current gbcode
                // and name.
                InitGbname();
                detailCollectionBizLogic.CheckUnionHtNo(TableName, "gbcode", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("ywlxcode"))
            {
                InitYwlx();
            }
            else if (fieldName.Equals("sk_bicode"))
            {
                // RefreshSkBicode runs first, so UnionSkBicode sees the updated sk_biname and
                // sk_yb_hl.
                RefreshSkBicode();
                detailCollectionBizLogic.UnionSkBicode(dtBiInfo, DataEntity);
            }
            else if (fieldName.Equals("sk_ybamt"))
            {
                detailCollectionBizLogic.UnionSkybamt(TableName, DataEntity);
            }
            else if (fieldName.Equals("sk_yb_hl"))
            {
                detailCollectionBizLogic.CheckAndUnionSkYbHl(dtBiInfo, "checked_no", DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("sk_usdamt"))
            {
                detailCollectionBizLogic.CheckUsdamt(TableName, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("sk_usd_hl"))
            {
                detailCollectionBizLogic.UnionSkusdhl(DataEntity);
            }
            else if (fieldName.Equals("bicode"))
            {
                RefreshBicode();
            }
            else if (fieldName.Equals("ybamt"))
            {
                detailCollectionBizLogic.UnionYbamt(TableName, DataEntity);
            }
            else if (fieldName.Equals("yb_hl"))
            {
                detailCollectionBizLogic.CheckAndUnionYbhl(TableName, dtBiInfo, "hl_date", DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("rmbamt"))
            {
                // rmbamt and usdamt use the CheckUsdamt overload that takes the field name, while
                // sk_usdamt uses the one without it.
                detailCollectionBizLogic.CheckUsdamt(TableName, fieldName, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("usd_hl"))
            {
                detailCollectionBizLogic.UnionYfsjsbUsdhl(DataEntity);
            }
            else if (fieldName.Equals("usdamt"))
            {
                detailCollectionBizLogic.CheckUsdamt(TableName, fieldName, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (fieldName.Equals("zfjk_rate"))
            {
                detailCollectionBizLogic.UnionYfsjZfjkamt(DataEntity);
            }
            else if (fieldName.Equals("jsamt"))
            {
                detailCollectionBizLogic.UnionGjyssbJsamt(DataEntity);
            }
            else if (fieldName.Equals("sl"))
            {
                // sl and tax_ratio share UnionYfsjSl, which is told which of the two changed.
                detailCollectionBizLogic.UnionYfsjSl(fieldName, DataEntity);
            }
            else if (fieldName.Equals("tax_ratio"))
            {
                detailCollectionBizLogic.UnionYfsjSl(fieldName, DataEntity);
            }
        }

        /// <summary>
        /// 对应的键值锁规定的选中回调函数
        /// </summary>
        /// <param name="cmbName"></param>
        /// <param name="selectedValue"></param>
        private void SetTopValueForClass(string cmbName, string selectedValue)
        {
            // When lj_date has a value it is formatted as yyyy-MM-dd, otherwise it is an empty
            // string. It is passed with sb_ym and the typed text to narrow dtCmcodeInfo.
            string ljDate = DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString("yyyy-MM-dd") : string.Empty;
            string sbym = DataEntity.sb_ym;
            DataTable dt = filterBizLogic.FilterCmcodeInfo(dtCmcodeInfo, ljDate, sbym, selectedValue);
            // Only "cmcode" has a list. For any other name the filtered table is built and then
            // dropped.
            if (cmbName.Equals("cmcode"))
            {
                BottomCollectionCmcode = dt;//设置下拉列表里的数据来源
                IsBottomListOpenCmcode = true;//每次请求完后打开下拉列表
            }
        }
        #endregion
        #region 检查与核查
        /// <summary>
        /// 打开的时候初始化检查
        /// </summary>
        protected override void CheckAllValue()
        {
            // The full check starts from an empty error object, so only errors found in this pass
            // remain.
            ErroEntity = new SCyfsj_sbIsErroEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);
            //核查申报年月
            detailCollectionBizLogic.CheckSbym("sb_ym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);
            DateTime? ljDate = DataEntity.lj_date;
            // Adds the label to the second list only when lj_date is set and CheckYBRZXGMNSRRD
            // returns false for it. With no lj_date nothing is added.
            if (ljDate.HasValue && !detailCollectionBizLogic.CheckYBRZXGMNSRRD(DataEntity.lj_date.Value))
            {
                DataGridTwoItemsSource.Add("申报人民币金额");
            }
            //核查申报审核标志
            detailCollectionBizLogic.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);
            detailCollectionBizLogic.CheckShSbYm(TableName, DataEntity, DataGridTwoItemsSource, ErroEntity, false, true);
            detailCollectionBizLogic.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            detailCollectionBizLogic.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);
            detailCollectionBizLogic.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            //核查归属年份
            detailCollectionBizLogic.CheckSsYear(DataEntity, DataGridOneItemsSource, ErroEntity);
            //核查CMCODE
            detailCollectionBizLogic.CheckAndUnionCmcode(dtCmcodeInfo, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, false, true, ref dutyRate);
            //核查HTNO
            detailCollectionBizLogic.CheckHtNo(TableName, KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity);
            detailCollectionBizLogic.CheckUnionHtNo(TableName, "ht_no", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckUnionHtNo(TableName, "imno", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, false, true);
            //核查国别代码
            detailCollectionBizLogic.CheckGbcode(DataEntity.gbcode, DataGridTwoItemsSource);
            detailCollectionBizLogic.CheckUnionHtNo(TableName, "gbcode", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, false, true);
            //核查TOTAL
            detailCollectionBizLogic.CheckTotal(TableName, "total", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity);
            detailCollectionBizLogic.CheckTotal(TableName, "fob_ratio", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity);
            // CheckCode takes a lookup table, its code column, a label key, the value and the
            // field name. It is called four times in this method: for sk_bicode, bicode, gbcode
            // and ywlxcode.
            detailCollectionBizLogic.CheckCode(dtBiInfo, "bicode", "skbimc", DataEntity.sk_bicode, "sk_bicode", DataGridOneItemsSource, ErroEntity);
            detailCollectionBizLogic.CheckAndUnionSkYbHl(dtBiInfo, "checked_no", DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckAndUnionYbhl(TableName, dtBiInfo, "hl_date", DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckCode(dtBiInfo, "bicode", "bimc", DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);
            //核查税款人民币金额
            detailCollectionBizLogic.CheckSkrmbamt(TableName, "sk_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckSkrmbamt(TableName, "sk_usdamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckUsdamt(TableName, "usdamt", DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBizLogic.CheckAndUnionyYfsjSbRmbAmt(TableName, "rmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity, false, true);
            detailCollectionBizLogic.CheckAndUnionyYfsjSbRmbAmt(TableName, "usdamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity, false, true);
            //检查初始汇率
            detailCollectionBizLogic.CheckScdjsbZssl(dutyRate, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity);
            detailCollectionBizLogic.CheckScdjsbTsl(dutyRate, DataEntity, DataGridTwoItemsSource);
            //核查国别代码
            detailCollectionBizLogic.CheckCode(dtGbnameInfo, "gbcode", "gbmc", DataEntity.gbcode, "gbcode", DataGridOneItemsSource, ErroEntity);
            //核查业务类型代码
            detailCollectionBizLogic.CheckCode(dtYwlxcode, "ywlxcode", "ywlxmc", DataEntity.ywlxcode, "ywlxcode", DataGridOneItemsSource, ErroEntity);
        }

        /// <summary>
        /// 币种改变时加载币种名称与汇率
        /// </summary>
        void RefreshBicode()
        {
            // Switching to a currency with a different biname zeroes yb_hl, so the old currency's
            // rate is not kept. For example, changing from one code to another fetches a new rate,
            // while confirming the same code again keeps the rate already there.
            var dr = dtBiInfo.AsEnumerable().Where(p => p["bicode"].Equals(DataEntity.bicode));
            if (dr.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }
            string newBiname = dr.First()["biname"].ToString();
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // A rate entered or loaded for this currency is kept. Only a zero rate is looked up. The
            // lookup tries the month of lj_date first, and with no date it uses the key "000000".
            // If no row comes back, it falls back to the currency's default bi_hl.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // A set lj_date becomes its six-digit yyyyMM key. A missing date uses "000000".
                dic.Add("sb_ym", !DataEntity.lj_date.HasValue ? "000000" : DataEntity.lj_date.Value.ToString("yyyyMM"));
                dic.Add("bicode", DataEntity.bicode);
                DataTable dt = dataBizLogic.SelectFromTableName("DTCmcodeSbym", dic);
                if (dt.Rows.Count > 0)
                {
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
                }
                else
                {
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(dr.First()["bi_hl"].ToString());
                }
            }
            // usd_hl is filled from the sb_ym month only while it is zero, so a nonzero USD rate
            // already on the entity is kept.
            if (DataEntity.usd_hl == 0)
            {
                DataEntity.usd_hl = detailCollectionBizLogic.GetUsdhl(DataEntity.sb_ym);
            }
        }

        /// <summary>
        /// 税款币种改变时加载税款币种名称与汇率
        /// </summary>
        void RefreshSkBicode()
        {
            // Mirrors RefreshBicode for the tax currency: no match clears sk_biname and sk_yb_hl,
            // and a changed name zeroes sk_yb_hl so it is fetched again.
            var dr = dtBiInfo.AsEnumerable().Where(p => p["bicode"].Equals(DataEntity.sk_bicode));
            if (dr.Count() == 0)
            {
                DataEntity.sk_biname = string.Empty;
                DataEntity.sk_yb_hl = 0;
                return;
            }
            string newSkBiname = dr.First()["biname"].ToString();
            if (!newSkBiname.Equals(DataEntity.sk_biname))
                DataEntity.sk_yb_hl = 0;
            DataEntity.sk_biname = newSkBiname;
            // A tax rate entered for this currency wins. The lookup runs only when the rate is zero.
            if (DataEntity.sk_yb_hl == 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("sb_ym", !DataEntity.lj_date.HasValue ? "000000" : DataEntity.lj_date.Value.ToString("yyyyMM"));
                dic.Add("bicode", DataEntity.sk_bicode);
                DataTable dt = dataBizLogic.SelectFromTableName("DTCmcodeSbym", dic);
                if (dt.Rows.Count > 0)
                {
                    DataEntity.sk_yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["hl"].ToString());
                }
                else
                {
                    DataEntity.sk_yb_hl = CommonFunctions.ToDecimal(dr.First()["bi_hl"].ToString());
                }
            }
            // The tax USD rate is likewise filled from sb_ym only when it is zero.
            if (DataEntity.sk_usd_hl == 0)
            {
                DataEntity.sk_usd_hl = detailCollectionBizLogic.GetUsdhl(DataEntity.sb_ym);
            }
        }
        #endregion

        #region Implement Command
        /// <summary>
        /// cmcode下列框点击后执行的方法
        /// </summary>
        /// <param name="parameter"></param>
        void BottomComboBoxIsOpen(ExCommandParameter parameter)
        {
            // Without a highlighted row there is nothing to take. A mouse event passes straight
            // through, while a key event counts only for Return, which is marked handled so the
            // control does not process it too.
            if (BottomCollectionSelectedItemCmcode == null) return;
            if (parameter.EventArgs is KeyEventArgs)//主要用回车选择商品编码
            {
                KeyEventArgs arg = parameter.EventArgs as KeyEventArgs;
                if (arg.Key != Key.Return) return;
                arg.Handled = true;
            }
            // The flag goes up before CmcodeText is written, which stops the setter from searching
            // again and clearing cmname. It is lowered at the end.
            this._isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            // The check runs here because losing focus on cmcode while the list is open returns
            // early and does not check.
            detailCollectionBizLogic.CheckAndUnionCmcode(dtCmcodeInfo, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref dutyRate);
            IsBottomListOpenCmcode = false;
            this._isGetPopValueCmcode = false;
        }
        /// <summary>
        /// 失去焦点时校验并联动字段
        /// </summary>
        /// <param name="parameter"></param>
        void LostFocusCommondExecute(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    TextBox cmb = (TextBox)parameter.Sender;
                    if (parameter.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs arg = parameter.EventArgs as KeyEventArgs;
                        // For a key event, the five code fields go on only when Return is pressed,
                        // so typing in them does not validate on each key. Key events from other
                        // fields always go on.
                        if (arg.Key != Key.Return && new string[] { "bicode", "cmcode", "sk_bicode", "gbcode", "ywlxcode" }.Contains(cmb.Name))
                        {
                            return;
                        }
                    }
                    else if (cmb.Name.Equals("cmcode") && IsBottomListOpenCmcode)
                    {
                        return;
                    }
                    // The exact type is compared, so only TextChangedEventArgs forces formatting.
                    // A TextBox name missing from _filedsInfo throws on the indexer and ends in
                    // the catch below.
                    if (parameter.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, cmb, _filedsInfo[cmb.Name]);//强制格式化字段
                    }
                    if (cmb.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(cmb.Text))
                    {
                        // For example, "7" becomes "0007", while a value of four or more
                        // characters stays as it is.
                        DataEntity.sb_no = cmb.Text.PadLeft(4, '0');
                    }
                    // Dependent fields are recomputed only when CheckValue accepts the text.
                    if (CheckValue(cmb.Name, cmb.Text, false, null, false))
                    {
                        TagForTextChange(cmb.Name, cmb.Text);
                    }
                    // Any TextBox event that gets this far closes the cmcode list.
                    IsBottomListOpenCmcode = false;
                }
                else if (parameter.Sender is DefinedComboBox)
                {
                    // Comboboxes skip formatting. They go straight to the check and, if it passes,
                    // to the dependent updates.
                    var cb = (DefinedComboBox)parameter.Sender;
                    if (CheckValue(cb.Name, cb.Text, false, null, false))
                    {
                        TagForTextChange(cb.Name, cb.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "QuickResultWindowViewModel.LostFocusCommondExecute");
            }
        }
        /// <summary>
        /// 获得焦点
        /// </summary>
        /// <param name="parameter"></param>
        void GotFocusCommandExecute(ExCommandParameter parameter)
        {
            TextBox cmb = null;
            try
            {
                // Only TextBoxes are handled. Any other sender returns at once.
                if (!(parameter.Sender is TextBox)) return;
                cmb = (TextBox)parameter.Sender;
                // On entering js_amt, the payment amount is recomputed first, so the field shows a
                // value based on the current rate.
                if (cmb.Name.Equals("js_amt"))
                {
                    detailCollectionBizLogic.UnionYfsjZfjkamt(DataEntity);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "QuickResultWindowViewModel.LostFocusCommondExecute");
            }
        }
        #endregion

        #region submit
        /// <summary>
        /// 数据提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic;
                bool result = false;
                // isDeclare decides whether the sb_flag held on the entity is kept or replaced by
                // "0".
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "0";
                }
                dic = GetDataDic(DataEntity, tableColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // For a new record the key comes from the yfsjsb_ID generated in Initial, and
                    // a row count above zero counts as success.
                    dic.Add(KeyFiled, DataEntity.yfsjsb_ID);
                    result = dataBizLogic.InsertData(dic, TableName) > 0;
                }
                else
                {
                    // For an edit the key entry is overwritten with KeyValue, so the WHERE column
                    // keeps the original key.
                    dic[KeyFiled] = KeyValue;
                    result = dataBizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                // A failed write returns without refreshing the list and without any message.
                if (!result)
                {
                    return;
                }
                // KeyValue is passed as is, so it is empty after an insert and holds the key after
                // an update.
                TaxableServicesViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                // The exception is logged, and a message box shows the 保存失败 prefix followed by the
                // exception message.
                CommonFunctions.WriteExceptionLog(ex, "ContractViewModel.Submit");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
        #endregion
    }
}
