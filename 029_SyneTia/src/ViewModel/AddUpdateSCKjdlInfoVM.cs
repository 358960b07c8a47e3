/*
 * Runs the add/edit dialog for one kjdl_info record: it loads or creates the record, checks fields
 * as the user leaves each text box, checks the whole record before saving, and then inserts or
 * updates the table row. The constructor must run first, because it loads the column names, the
 * field-info dictionary and the currency and trade-mode lists that the other methods read. Initial
 * then picks the record and hands it, the error grids and ErrorEntity to the check logic. The
 * per-field handler, CheckAllValue and the check logic's rule methods all rely on that hand-off.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Entities;
using ElraDor.Helper;
using System.Windows.Controls;
using System.Data;
using CertificationEntities.SC;
using ETRIMP_Common;

namespace SyneTia.ViewModel
{
    public class AddUpdateSCKjdlInfoVM:AddUpdBaseVM
    {
        #region Properites
        //美元币制代码
        private const string UsdBicode = "502";

        /// <summary>
        /// Loaded once in the constructor, and Submit passes it to GetDataDic to build the row
        /// dictionary, so the saved row holds only columns that exist in the table.
        /// </summary>
        private List<string> _colNames;

        /// <summary>
        /// Handles the lookups, the entity loads and the insert and update calls.
        /// </summary>
        private SyneTiaBizLogic.CertificationCollectingQuery _lvBiz;

        /// <summary>
        /// Its rule methods read and flag the state given to it by SetProperty in Initial, so it
        /// must not be called before Initial has run.
        /// </summary>
        private SyneTiaBizLogic.CheckBizLogic _checkLogic;

        /// <summary>
        /// Used only in the constructor to build _filedsInfo.
        /// </summary>
        private SyneTiaBizLogic.CertificationCollectingBizLogic _bizLogic;

        /// <summary>
        /// Filled from bi_currency in the constructor, and also the fallback source for the USD
        /// rate when the rate table has no row.
        /// </summary>
        private ObservableCollection<CurrencyType> _dataSourceBicode;
        public ObservableCollection<CurrencyType> DataSourceBicode
        {
            get { return _dataSourceBicode; }
            set
            {
                _dataSourceBicode = value;
                 RaisePropertyChanged("DataSourceBicode");
            }
        }

       private CurrencyType _bottomCollectionSelectedItemBicode;

       /// <summary>
       /// Copies biname into DataEntity, so DataEntity must be non-null before a currency is
       /// selected. The USD rate is filled only while it is still 0, so a rate that is already set
       /// is kept. The rate table is tried first, using the first row's "hl" for DataEntity.ss_ym
       /// and UsdBicode; if that finds nothing, the new_hl of the first matching entry in
       /// DataSourceBicode is used; if neither has it, the rate stays 0.
       /// </summary>
       public CurrencyType BottomCollectionSelectedItemBicode
       {
           get { return _bottomCollectionSelectedItemBicode; }
           set
           {
               _bottomCollectionSelectedItemBicode = value;
               if (_bottomCollectionSelectedItemBicode != null)
               {
                   DataEntity.biname = _bottomCollectionSelectedItemBicode.biname;
                   //获取汇率
                   if (DataEntity.UsdExchangeRate == 0)
                   {
                       // ss_ym is the six-digit yyyyMM month that Initial gives to new records.
                       var ht = _lvBiz.GetHlBySbymAndBicode(DataEntity.ss_ym, UsdBicode);
                       if (ht.Rows.Count > 0)
                       {
                           DataEntity.UsdExchangeRate = CommonFunctions.ToDecimal(ht.Rows[0]["hl"].ToString());
                       }
                       else
                       {

                           var lstByName =
                               DataSourceBicode.Where(
                                   c => c.bicode.Equals(UsdBicode)).ToList();
                           if (lstByName.Count > 0)
                           {
                               DataEntity.UsdExchangeRate = lstByName[0].new_hl;
                           }
                       }
                   }
               }
               else
               {
                   // Clearing the selection blanks only biname; UsdExchangeRate keeps its value.
                   DataEntity.biname = string.Empty;
               }
               base.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
           }
       }


        private ObservableCollection<TradeMode> _dataSourceTdcode;
        public ObservableCollection<TradeMode> DataSourceTdcode
        {
            get { return _dataSourceTdcode; }
            set
            {
                _dataSourceTdcode = value;
                 RaisePropertyChanged("DataSourceTdcode");
            }
        }

        private TradeMode _bottomCollectionSelectedItemTdcode;
        /// <summary>
        /// Same pattern as the currency selection: the chosen trade mode's tdname is copied into
        /// DataEntity, and a null selection blanks it.
        /// </summary>
        public TradeMode BottomCollectionSelectedItemTdcode
        {
            get { return _bottomCollectionSelectedItemTdcode; }
            set
            {
                _bottomCollectionSelectedItemTdcode = value;
                if (_bottomCollectionSelectedItemTdcode != null)
                {
                    DataEntity.tdname = _bottomCollectionSelectedItemTdcode.tdname;
                }
                else
                {
                    DataEntity.tdname = string.Empty;
                }
                base.RaisePropertyChanged("BottomCollectionSelectedItemTdcode");
            }
        }

        /// <summary>
        /// Set to true for the length of Initial and set back to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        /// <summary>
        /// The record being edited; the selection setters and the date setter write straight into
        /// it.
        /// </summary>
        private kjdl_info _dataEntity; 
        public kjdl_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                base.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Replaced by a new instance in both Initial and CheckAllValue, so error flags from an
        /// earlier check never carry over.
        /// </summary>
        private Model.SCKhdlInfoErrorEntiy _errorEntity;
        public Model.SCKhdlInfoErrorEntiy ErrorEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value;
            base.RaisePropertyChanged("ErrorEntity");
            }
        }

      private DateTime? _ljDate;
        /// <summary>
        /// DataEntity.lj_date is never left empty: clearing the picker stores a fixed year-1900
        /// value in the entity. A year of 1900 or earlier makes this property read back null.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _ljDate; }
            set
            {
                _ljDate = value;
                if (value.HasValue)
                {
                    //年份小于等于1900不能提交
                    if (value.Value.Year <= 1900)
                    {
                        _ljDate = null;
                    }
                  DataEntity.lj_date = value.Value;
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                base.RaisePropertyChanged("TextLjDate");
            }
        }
        
        #endregion
        #region Constructor

        /// <summary>
        /// TableName, EntityName and KeyFiled must be set before GetTableColNames and
        /// LoadEntitiesDictionary, which take them as arguments.
        /// </summary>
        public AddUpdateSCKjdlInfoVM()
        {
            this._lvBiz = new SyneTiaBizLogic.CertificationCollectingQuery();
            this._checkLogic = new SyneTiaBizLogic.CheckBizLogic();
            _bizLogic = new SyneTiaBizLogic.CertificationCollectingBizLogic();
            InitialDefaultValue();//必须在成员已经初始完毕才调用
            this.TableName = "kjdl_info";
            this.EntityName = "SC_KJDL_INFO";//实体类名
            this.KeyFiled = "kjdl_ID";
            // Passed to ResetDataEntiyValue when the next record is entered by continuing from the
            // previous one.
            this.continueFields = new[] { "rec_ID", "tssb_bgd_no", 
                "dz_sb_item_no", "kjdl_pre_wt_cpcode" , "wt_cpcode" , 
                "dz_bh", "cmdy_cmname", "cmdy_cmcode", 
                "cjzj", "bg_qnt", "bg_jq", "biname",
                "usd_hl", "usd_hl_rmb_amt", "tdname",
                "rmb_amt", "ss_ym", "sb_ss_port","lj_date"
            };
            this._colNames = this._lvBiz.GetTableColNames(this.TableName);
            // Keyed by field name; the lost-focus handler looks it up by TextBox.Name, so a box
            // without an entry throws there, and that exception is logged.
            this._filedsInfo = _bizLogic.LoadEntitiesDictionary(this.EntityName, this.KeyFiled);
            DataSourceBicode = new ObservableCollection<CurrencyType>(this._lvBiz.QueryData<CurrencyType>("bi_currency"));
            DataSourceTdcode = new ObservableCollection<TradeMode>(this._lvBiz.QueryData<TradeMode>("bi_trademode"));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Three cases. A non-blank KeyValue loads that row for editing. Otherwise a null
        /// DataEntity with a LastKeyValue loads the previous row and continues from it. If there is
        /// neither, a new record is created.
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            this.ErrorEntity = new Model.SCKhdlInfoErrorEntiy();
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {//修改
                // Indexing [0] throws if no row matches KeyValue.
                DataEntity = _lvBiz.QueryEntityByColum<kjdl_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];//实体
                this.TextLjDate = DataEntity.lj_date;
            }
            else
            {
                // If this instance has already been initialised, DataEntity is not null here, so
                // the current record goes down the continue branch.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {//取上一条记录
                    DataEntity = _lvBiz.QueryEntityByColum<kjdl_info>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {//新增
                    DataEntity = new kjdl_info();
                    this.TextLjDate = null;
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {//继续录入
                    // The loaded record is reset through ResetDataEntiyValue, with continueFields,
                    // before it is reused.
                    this.ResetDataEntiyValue(DataEntity, this.continueFields);
                    this.TextLjDate = DataEntity.lj_date;
                }
                // Every new or continued record gets a fresh 32-character hex RecordId; an edited
                // record keeps its own.
                DataEntity.RecordId = Guid.NewGuid().ToString("N");
            }
            (this._checkLogic as ETRIMP_BusinessLogic.AddUpdBaseBizLogic).SetProperty(this._dataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, ErrorEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, this._filedsInfo);
            // The check logic now holds this entity, both grids, ErrorEntity and the key settings,
            // which the later checks depend on.
            this._isInital = false;
        }

        //自定义检查
        private void selfDefineCheck(string textName, string textValue)
        {
            // Extra rules run only after base.CheckValue has passed. usd_hl and usd_hl_rmb_amt
            // both trigger the same amount check, and names not listed get no extra check.
            if (string.Equals(textName, "CiqNo"))
                this._checkLogic.UnionSbNo();
            else if (string.Equals(textName, "dz_bh"))
                this._checkLogic.dz_bh_fv("dz_bh", true, false);
            else if (string.Equals(textName, "dz_sb_item_no"))
                this._checkLogic.dz_sb_item_no_fv("dz_sb_item_no", true, false);
            else if (string.Equals(textName, "kjdl_pre_wt_cpcode"))
                this._checkLogic.kjdl_pre_wt_cpcode();
            else if (string.Equals(textName, "tssb_bgd_no"))
                this._checkLogic.tssb_bgd_no_fv(false, true);
            else if (string.Equals(textName, "cmdy_cmcode"))
                this._checkLogic.cmdy_cmcode_fv("cmdy_cmcode", true, false);
            else if (string.Equals(textName, "usd_hl"))
                this._checkLogic.usd_hl_rmb_amt();
            else if (string.Equals(textName, "usd_hl_rmb_amt"))
                this._checkLogic.usd_hl_rmb_amt();
        }

        protected override void CheckAllValue()
        {
            // The new ErrorEntity is also handed to the check logic so its rules flag this
            // instance; if CheckSh fails, no other check runs.
            this.ErrorEntity = new Model.SCKhdlInfoErrorEntiy();
            (this._checkLogic as ETRIMP_BusinessLogic.AddUpdBaseBizLogic).errorEntity = this.ErrorEntity;
            if (!this._checkLogic.CheckSh())
                return;
            base.BaseAllFiledCheck(DataEntity, true, this.ErrorEntity, true, null);

            // A quantity of exactly 0 is rejected; other values pass this check.
            if (DataEntity.bg_qnt == 0)//数量
            {
                base.DataGridOneItemsSource.Add("数量在企业录入界面录入为空，清录入");
                ErrorEntity.bg_qnt = true;
            }
            // An empty code passes; otherwise only 10 or 18 characters are accepted, so a
            // 12-character code gets a message and a flag.
            if (!string.IsNullOrEmpty(DataEntity.wt_cpcode)
                && DataEntity.wt_cpcode.Length != 18
                && DataEntity.wt_cpcode.Length != 10)
            {
                base.DataGridOneItemsSource.Add("委托备案号/社会信用码/事业单位法人代码格式不正确");
                ErrorEntity.wt_cpcode = true;
            }
            if (DataEntity.cjzj < 0)
            {
                base.DataGridOneItemsSource.Add("集装箱数（计量单位）在企业录入界面录入为空，清录入");
                ErrorEntity.cjzj = true;
            }
            this._checkLogic.CheckSbym("ss_ym");
            this._checkLogic.CheckNo();
            this._checkLogic.dz_bh_fv("dz_bh", false, true);
            this._checkLogic.dz_sameno_fv();
            this._checkLogic.CheckUniqueByNo("kjdl_pre_wt_cpcode", false);
            this._checkLogic.CheckUniqueByNo("wt_cpcode", false);
            this._checkLogic.CheckUniqueByNo("cmdy_cmname", false);
            this._checkLogic.dlck_lj_date_fv("lj_date");
            this._checkLogic.tssb_bgd_no_fv(false, true);
            this._checkLogic.cmdy_cmcode_fv("cmdy_cmcode", false, true);
            this._checkLogic.kjdlzm_hxddzbq_flag_fv();
            this._checkLogic.dz_sb_item_no_fv("dz_sb_item_no", false, true);
            this._checkLogic.CheckUniqueByNo("rec_ID", true);//序号不能重复
            this._checkLogic.rmb_amt_value_fv("rmb_amt");
            // qycode_save runs only when none of the checks above added a message to the first
            // grid.
            if (base.DataGridOneItemsSource.Count == 0)
                this._checkLogic.qycode_save();
        }
        #endregion
        #region Binding
        /// <summary>
        /// Each read builds a new command bound to the handler below.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(RelayCommand_LostFocusCommond);
            }
        }
        private void RelayCommand_LostFocusCommond(ExCommandParameter obj)
        {
            try
            {
                if (obj.Sender is TextBox)
                {
                    TextBox txtBox = (TextBox)obj.Sender;
                    // A non-blank CiqNo is padded on the left with zeros to four characters, so
                    // "7" becomes "0007"; longer values stay unchanged.
                    if (txtBox.Name == "CiqNo" && !string.IsNullOrWhiteSpace(txtBox.Text))
                    {
                        DataEntity.DeclarationNo = txtBox.Text.PadLeft(4, '0');
                    }
                    if (base.CheckValue(txtBox.Name, txtBox.Text, false, null, false))
                    {
                        this.selfDefineCheck(txtBox.Name, txtBox.Text);
                    }
                    // Formatting is skipped for TextChanged events, so the box is not rewritten on
                    // every keystroke.
                    if (obj.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        this.SetFormatValue(DataEntity, txtBox, this._filedsInfo[txtBox.Name]);
                    }
                }

            }
            catch (Exception ex)
            {

               // Any error in the handler, such as a missing _filedsInfo key, is only logged, so
               // focus changes never fail.
               CommonFunctions.WriteExceptionLog( ex, GetType().Name + ".RelayCommand_LostFocusCommond");
            }

        }
        #endregion

        #region 提交
        /// <summary>
        /// A new record takes its key from GetPrimaryKeyValue; an edit writes KeyValue over the key
        /// entry and updates by KeyFiled. The saved flag marks whether the database write has
        /// finished.
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                var dic = GetDataDic(DataEntity, _colNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {//新增
                    dic.Add(KeyFiled, DataEntity.GetPrimaryKeyValue());
                    _lvBiz.InsertData(dic, TableName);
                }
                else
                {
                    //修改
                    dic[KeyFiled] = KeyValue;
                    _lvBiz.UpdateData(dic, TableName, this.KeyFiled);
                }
                saved = true;
                // The list is refreshed only after the write succeeds; a failed write is logged
                // and passed on to the caller, and the list stays as it was.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity,this.KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog( ex, this.GetType().Name + ".Submit");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        /// <summary>默认值: a new dialog starts with no record and no previous record to continue from</summary>
        private void InitialDefaultValue()
        {
            // Set through the properties so that change notification is raised, which is why this
            // must run after the fields are created.
            DataEntity = null;
            LastKeyValue = null;
        }
           #endregion
    }

   
}
