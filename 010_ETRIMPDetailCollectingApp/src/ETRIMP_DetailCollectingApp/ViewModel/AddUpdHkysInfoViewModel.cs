/*
 * Backs the add/edit form for a hkys_info record. The constructor loads the table's column names,
 * the per-field format dictionary and three lookup tables that feed the currency, qszdlb and
 * gjyslb dropdowns. Initial then either loads the record for KeyValue or prepares a new one with a
 * fresh key. LostFocus sends each edited TextBox or DefinedComboBox through formatting, CheckValue
 * and InUpdaChangeFeildCode, which re-derives the currency name, exchange rate and amount totals.
 * CheckAllValue rebuilds ErroEntity from scratch with the full set of field checks, and Submit
 * inserts or updates depending on whether KeyValue is empty.
 */
using ElraDor.Interactivity;
using DradaZo;
#pragma warning disable 1591

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using TorvoNix;
    using ETRIMP_DetailCollectingApp.Model;
    using Entities;
    using DetailEntities.SC;
    using DetailEntities;
    using ElraDor.WPFWindow;
    using ElraDor.ResourceDic.Combobox;

    /// <summary>
    /// 海口市运输发票VM
    /// </summary>
    public class AddUpdHkysInfoViewModel : AddUpdBaseVM
    {
        //保存时使用的表字段名
        private List<string> saveName;
        /// <summary>
        /// Shared data access object that supplies column names, lookup tables, entity queries and
        /// the insert and update calls used by Submit.
        /// </summary>
        private DataBizLogic blc = new DataBizLogic();
        //用于检查时使用的DetailCollectionBizLogic对象
        DetailCollectionBizLogic checkDetailLogic = new DetailCollectionBizLogic();
        /// <summary>
        /// The record bound to the form. Initial replaces it, and the handlers below dereference it
        /// without a null check, so Initial has to run before any edit or submit.
        /// </summary>
        private hkys_info dataEntity;
        /// <summary>
        /// Per-field error flags. CheckAllValue swaps in a new instance, so flags from an earlier
        /// check do not carry over.
        /// </summary>
        private SChkys_infoIsErrorEntity erroEntity;
        private SpecialCodeTable specialCodeTable = new SpecialCodeTable();
        /// <summary>
        /// Currency rows from V_Currency. They serve as the dropdown source and also as the lookup
        /// for bicode, biname and the fallback rate basemid in txtRenter_LostFocus and CheckCode.
        /// </summary>
        private DataTable bicodeDt;
        /// <summary>
        /// The qszdlb and gjyslb tables are kept after the dropdowns are built so that CheckCode
        /// can validate typed values against the same rows.
        /// </summary>
        private DataTable qszdlbDt;
        private DataTable gjyslbDt;
        private ObservableCollection<CurrencyType> bottomCollectionBicode = new ObservableCollection<CurrencyType>();
        private CurrencyType bottomCollectionSelectedItemBicode;
        private ObservableCollection<ExemptionMode> bottomCollectionQszdlb;
        private ExemptionMode bottomCollectionSelectedItemQszdlb;
        private ObservableCollection<ExemptionMode> bottomCollectionGjyslb;
        private ExemptionMode bottomCollectionSelectedItemGjyslb;
        /// <summary>
        /// Set to true for the duration of Initial and back to false at its end.
        /// </summary>
        private bool isInital;
        private bool declare;

        #region 属性
        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital
        {
            get { return isInital; }
            set { isInital = value; }
        }

        /// <summary>
        /// 是否为申报状态
        /// </summary>
        public bool isDeclare
        {
            get { return declare; }
            set { declare = value; }
        }

        public hkys_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        public SChkys_infoIsErrorEntity ErroEntity
        {
            get { return erroEntity; }
            set
            {
                erroEntity = value;
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return bottomCollectionBicode; }
            set
            {
                bottomCollectionBicode = value;
                base.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return bottomCollectionSelectedItemBicode; }
            set
            {
                bottomCollectionSelectedItemBicode = value;
                //未选择币别时清空名称和汇率
                if (bottomCollectionSelectedItemBicode == null)
                {
                    // Clearing the currency selection also blanks the derived name and exchange
                    // rate. This throws NullReferenceException if DataEntity has not been created
                    // yet.
                    this.DataEntity.biname = string.Empty;
                    this.DataEntity.yb_hl = 0;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        public ObservableCollection<ExemptionMode> BottomCollectionQszdlb
        {
            get { return bottomCollectionQszdlb; }
            set
            {
                bottomCollectionQszdlb = value;
                base.RaisePropertyChanged("BottomCollectionQszdlb");
            }
        }

        public ExemptionMode BottomCollectionSelectedItemQszdlb
        {
            get { return bottomCollectionSelectedItemQszdlb; }
            set
            {
                bottomCollectionSelectedItemQszdlb = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemQszdlb");
            }
        }

        public ObservableCollection<ExemptionMode> BottomCollectionGjyslb
        {
            get { return bottomCollectionGjyslb; }
            set
            {
                bottomCollectionGjyslb = value;
                base.RaisePropertyChanged("BottomCollectionGjyslb");
            }
        }

        public ExemptionMode BottomCollectionSelectedItemGjyslb
        {
            get { return bottomCollectionSelectedItemGjyslb; }
            set
            {
                bottomCollectionSelectedItemGjyslb = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemGjyslb");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化
        /// </summary>
        public AddUpdHkysInfoViewModel()
            : base()
        {
			// Table name, entity type name and key column are set first because the loaders below
			// read TableName and EntityName.
			this.TableName = "hkys_info";
			this.EntityName = "DetailEntities.SC.hkys_info";
			this.KeyFiled = "hkys_ID";

            // Column list that is passed to GetDataDic in Submit to select which entity values are
            // written.
            saveName = blc.GetTableColNames(this.TableName);
            DetailCollectionBizLogic entityLogic = new DetailCollectionBizLogic();
            // Field metadata keyed by field name. The checks and SetFormatValue read its
            // "FormatValue" entry, so indexing a field name that is missing here throws
            // KeyNotFoundException.
            this._filedsInfo = entityLogic.LoadEntitiesDictionary(this.EntityName, "FormatValue");//表字段格式

            //设置底部下拉列表中的数据
            this.bicodeDt = blc.SelectFromTableName("V_Currency", "", "");
            // bicodeDt is kept alongside the typed list because the rate lookup and CheckCode work
            // on the DataTable rows, not on the CurrencyType items.
            this.BottomCollectionBicode=new ObservableCollection<CurrencyType>(blc.DataTableToList<CurrencyType>(this.bicodeDt));

            //获取免税类征类代码的数据表
            //免税类征类代码 Code:qszdlb 
            this.qszdlbDt = specialCodeTable.Get_qszdlb_mb().Tables[0];
            this.BottomCollectionQszdlb = new ObservableCollection<ExemptionMode>(blc.DataTableToList<ExemptionMode>(this.qszdlbDt));

            //获取所有国际运输类别

            //国际运输类别Code:gjyslb
            this.gjyslbDt = specialCodeTable.Get_gjyslb_mb().Tables[0];
            this.BottomCollectionGjyslb = new ObservableCollection<ExemptionMode>(blc.DataTableToList<ExemptionMode>(this.gjyslbDt));

            // sb_ym and sb_no are the fields passed to ResetDataEntiyValue when a new record is
            // seeded from the previous one in Initial.
            this.continueFields = new string[] { "sb_ym", "sb_no" };
        }
        #endregion

        #region 页面初始化
        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            ErroEntity = new SChkys_infoIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // Edit mode takes the record with [0], so a KeyValue that matches no row throws
                // instead of leaving DataEntity null.
                this.DataEntity = blc.QueryEntityByColum<hkys_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            else
            {
                //如果当前没有数据，就根据上一次的主键查询
                if (this.DataEntity == null && !string.IsNullOrEmpty(this.LastKeyValue))
                {
                    // In add mode with no entity yet, the last saved record is reused as a
                    // template. FirstOrDefault leaves DataEntity null if that record no longer
                    // exists.
                    this.DataEntity = blc.QueryEntityByColum<hkys_info>(this.TableName, this.KeyFiled, this.LastKeyValue).FirstOrDefault();
                }

                // However the entity is obtained in add mode, it then gets a new hyphenated Guid
                // as hkys_ID. A seeded record is therefore inserted as a new row rather than
                // overwriting the one it came from.
                if (this.DataEntity == null)
                {
                    this.DataEntity = new hkys_info();
                    // A blank record starts with the current month as six digits, year then month,
                    // which is the same yyyyMM shape used for the rate lookup.
                    this.DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    // A seeded record has ResetDataEntiyValue applied with continueFields (sb_ym,
                    // sb_no) before the new key is assigned.
                    this.ResetDataEntiyValue(this.DataEntity, this.continueFields);//首先重置当前的保留字段
                }

                //每次都新生成一个Guid
                this.DataEntity.hkys_ID = System.Guid.NewGuid().ToString("D");//表主键
            }

            this._isInital = false;
        }
        #endregion


        /// <summary>
        /// 根据币别获取名称和汇率
        /// </summary>
        private void txtRenter_LostFocus()
        {
            // Rows are matched by bicode through IsSameBicode. A null or unknown code gives no
            // rows, so the name and rate are cleared.
            EnumerableRowCollection<DataRow> currencyRows = this.bicodeDt.AsEnumerable().Where(this.IsSameBicode);
            if (currencyRows.Count() == 0)
            {
                this.DataEntity.biname = string.Empty;
                this.DataEntity.yb_hl = 0;
                return;
            }

            string newBiname = currencyRows.First()["biname"].ToString();
            // A different currency name invalidates the current rate, so the rate is zeroed to
            // force a fresh lookup. The same name keeps the rate.
            if (!newBiname.Equals(this.DataEntity.biname))
                this.DataEntity.yb_hl = 0;
            this.DataEntity.biname = newBiname;

            //汇率已有值时不再获取
            if (this.DataEntity.yb_hl != 0)
            {
                // A non-zero rate is left as is. For example, changing cj_date while the currency
                // stays the same and the rate is already 6.5 returns here without fetching a new
                // rate.
                return;
            }

            Dictionary<string, object> whereFields = new Dictionary<string, object>();
            // The rate table is keyed by month. cj_date is formatted as yyyyMM, or passed as an
            // empty string when no date is set.
            whereFields.Add("sb_ym", !this.DataEntity.cj_date.HasValue ? string.Empty : this.DataEntity.cj_date.Value.ToString("yyyyMM"));
            whereFields.Add("bicode", this.DataEntity.bicode);

            //根据时间获取汇率
            //如果所查询的表中没有该项目，就取币别中的汇率
            DataTable dt = blc.SelectFromTableName("excurrrate", whereFields);
            if (dt.Rows.Count > 0)
            {
                // A matching monthly row wins and its bmid_fin becomes the rate. Otherwise the
                // base rate basemid from the currency row is used.
                this.DataEntity.yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["bmid_fin"].ToString());
            }
            else
            {
                this.DataEntity.yb_hl = CommonFunctions.ToDecimal(currencyRows.First()["basemid"].ToString());
            }
        }

        /// <summary>
        /// 判断币别行是否为当前的币别
        /// </summary>
        private bool IsSameBicode(DataRow row)
        {
            // The comparison is object.Equals, so the cell and bicode must share both type and
            // value. A DBNull cell never matches.
            return row["bicode"].Equals(this.DataEntity.bicode);
        }

        #region 检查所有数据是否通过
        /// <summary>
        /// 检查所有数据是否通过
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity drops the flags from the previous run before the checks below
            // set them again.
            this.ErroEntity = new SChkys_infoIsErrorEntity();

            //检查一下所有的字段
            base.BaseAllFiledCheck(this.DataEntity, true, this.ErroEntity, true, null);

            #region 每个字段检查

            // The sb_ym-related checks run first. Each is given grid item sources, and all but
            // Checklsjh_sb_ym_fv also receive the same ErroEntity instance.
            this.checkDetailLogic.CheckSbym("sb_ym", this.DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErroEntity, this._filedsInfo);
            this.checkDetailLogic.CheckScShFlag(this.DataEntity, this.DataGridOneItemsSource, this.ErroEntity);
            this.checkDetailLogic.Checkfqls_sb_ym_fv("sb_ym", this.DataEntity.sb_ym, this.DataGridOneItemsSource, this.ErroEntity);
            this.checkDetailLogic.Checklsjh_sb_ym_fv(this.DataGridTwoItemsSource);
            this.checkDetailLogic.Checkfqtms_sb_ym_fv("sb_ym", this.DataEntity.sb_ym, this.DataGridOneItemsSource, this.ErroEntity);

            // Seven fields go through CheckAndUnionHkysQszdbh with the flag pair false, true.
            // InUpdaChangeFeildCode calls it for cj_date with true, false instead. Every call
            // indexes _filedsInfo by field name, so all seven names must be present there.
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("qszdlb",
                this._filedsInfo["qszdlb"]["FormatValue"],
                this.DataEntity,
                this.KeyFiled,
                this.KeyValue,
                this.DataGridOneItemsSource,
                this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("gjyslb",
                this._filedsInfo["gjyslb"]["FormatValue"],
                this.DataEntity,
                this.KeyFiled,
                this.KeyValue,
                this.DataGridOneItemsSource,
                this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("cj_date",
                this._filedsInfo["cj_date"]["FormatValue"],
                this.DataEntity,
                this.KeyFiled,
                this.KeyValue,
                this.DataGridOneItemsSource,
                this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("jzfjdkzh", 
                this._filedsInfo["jzfjdkzh"]["FormatValue"], 
                this.DataEntity,
                this.KeyFiled, 
                this.KeyValue,
                this.DataGridOneItemsSource,
                this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("kyys_bz",
              this._filedsInfo["kyys_bz"]["FormatValue"],
              this.DataEntity,
              this.KeyFiled,
              this.KeyValue,
              this.DataGridOneItemsSource,
              this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("yb_hl",
               this._filedsInfo["yb_hl"]["FormatValue"],
               this.DataEntity,
               this.KeyFiled,
               this.KeyValue,
               this.DataGridOneItemsSource,
               this.ErroEntity, false, true);
            this.checkDetailLogic.CheckAndUnionHkysQszdbh("bicode",
                this._filedsInfo["bicode"]["FormatValue"],
                this.DataEntity,
                this.KeyFiled,
                this.KeyValue,
                this.DataGridOneItemsSource,
                this.ErroEntity, false, true);

            // CheckCode validates a typed code against the same DataTable that filled its
            // dropdown. The column names passed differ per table: bicode/name for currency,
            // Name/transport for gjyslb and Name/qszdlbmc for qszdlb.
            this.checkDetailLogic.CheckCode(bicodeDt, "bicode", "name", this.DataEntity.bicode, "bicode",
                this.DataGridOneItemsSource,
                this.ErroEntity);
            this.checkDetailLogic.CheckCode(gjyslbDt, "Name", "transport",this.DataEntity.gjyslb, "gjyslb",
               this.DataGridOneItemsSource,
               this.ErroEntity);
            this.checkDetailLogic.CheckCode(qszdlbDt, "Name", "qszdlbmc", this.DataEntity.qszdlb, "qszdlb",
               this.DataGridOneItemsSource,
               this.ErroEntity);
            // This check runs last and receives the second grid but no ErroEntity.
            this.checkDetailLogic.ChecktlkyRmbamt(this.TableName, this.KeyFiled, this.KeyValue, this.DataEntity, this.DataGridTwoItemsSource);

            #endregion
        }
        #endregion

        /// <summary>
        /// 更新一个字段后的操作
        /// </summary>
        /// <param name="changefielCode">需要检查的字段</param>
        /// <param name="fatherFileds">字段的新值</param>
        private void InUpdaChangeFeildCode(string changefielCode, string fatherFileds)
        { 
            //日期改变以后需要重新检查，并重新获取汇率
            if (changefielCode.Equals("cj_date"))
            {
                // A new cj_date is checked with the flags true, false, and then the rate is
                // re-derived. The rate only changes if it was zero or the currency name changed,
                // because txtRenter_LostFocus keeps a non-zero rate.
                this.checkDetailLogic.CheckAndUnionHkysQszdbh(changefielCode, 
                    this._filedsInfo[changefielCode]["FormatValue"],
                    this.DataEntity,
                    this.KeyFiled,
                    this.KeyValue,
                    this.DataGridOneItemsSource,
                    this.ErroEntity, true, false);
                this.txtRenter_LostFocus();
            }
            //检查bicode是不是改变了，改变了汇率需要重新获取
            if (changefielCode.Equals("bicode"))
            {
                // A changed currency code re-derives biname, and also the rate when the name
                // changes.
                this.txtRenter_LostFocus();
            }
            //金额相关字段改变以后，重新合计金额
            if (changefielCode.Equals("ybamt"))
            {
                // ybamt and rmbamt both trigger the same UnionYbamt recalculation on the entity.
                this.checkDetailLogic.UnionYbamt(this.TableName, this.DataEntity);
            }
            if (changefielCode.Equals("rmbamt"))
            {
                this.checkDetailLogic.UnionYbamt(this.TableName, this.DataEntity);
            }
        }

        #region 提交保存
        /// <summary>
        /// 提交保存
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, Object> whereFields = null;

                if (!isDeclare)
                {
                    // Outside declare mode the record is always saved with sb_flag "0". In declare
                    // mode whatever sb_flag the entity already holds is kept.
                    this.DataEntity.sb_flag = "0";
                }

                // Only the columns listed in saveName are collected from the entity.
                whereFields = this.GetDataDic(this.DataEntity, this.saveName);

                bool value = false;
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    whereFields.Add(this.KeyFiled, this.DataEntity.hkys_ID);
                    // Insert mode sets the key column from the Guid assigned in Initial. Success
                    // means more than zero rows were affected.
                    value = blc.InsertData(whereFields, this.TableName) > 0;
                }
                else
                {
                    // Update mode overwrites the key entry with KeyValue, so the row is identified
                    // by the value the form was opened with.
                    whereFields[this.KeyFiled] = this.KeyValue;
                    value = blc.UpdateData(whereFields, this.TableName, this.KeyFiled);
                }

                if (value)
                {
                    // The shared list is refreshed only when the insert affected rows or the
                    // update returned true. Exceptions are logged and shown to the user.
                    TaxableServicesViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "添加修改时Submit方法");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
        #endregion

        #region LostFocusCommond  数据改变时的操作

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand, and every one of them forwards to LostFocus.
            get { return new RelayCommand<ExCommandParameter>(this.LostFocus); }
        }

        /// <summary>
        /// 数据改变时的操作
        /// </summary>
        /// <param name="param">改变数据的参数</param>
        private void LostFocus(ExCommandParameter param)
        {
            try
            {
                if (param.Sender is TextBox) ////如果数据改变者是TextBox
                {
                    TextBox txt = param.Sender as TextBox;

                    //下拉选择的字段只有按回车键时才进行处理
                    if (param.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        System.Windows.Input.KeyEventArgs keyArgs = param.EventArgs as System.Windows.Input.KeyEventArgs;
                        // For the three dropdown-backed fields, any key other than Enter ends
                        // here, so typing a code triggers no lookup until Enter is pressed. Other
                        // fields carry on for any key.
                        if (keyArgs.Key != Key.Return
                            && (txt.Name.Equals("bicode") || txt.Name.Equals("qszdlb") || txt.Name.Equals("gjyslb")))
                        {
                            return;
                        }
                    }

                    // This is an exact type check. Only a plain TextChangedEventArgs writes the
                    // formatted value into the entity using the field's metadata; KeyEventArgs and
                    // other arguments skip formatting.
                    if (param.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        this.SetFormatValue(this.DataEntity, txt, this._filedsInfo[txt.Name]);
                    }

                    //申报序号自动填充为4位，不足补0
                    if (txt.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(txt.Text))
                    {
                        // For example "7" becomes "0007", while text that is already four or more
                        // characters long is kept as typed.
                        this.DataEntity.sb_no = txt.Text.PadLeft(4, '0');
                    }

                    // Follow-up recalculation runs only when CheckValue accepts the new text.
                    if (this.CheckValue(txt.Name, txt.Text, false, null, false))
                    {
                        this.InUpdaChangeFeildCode(txt.Name, txt.Text);
                    }
                }
                else if (param.Sender is DefinedComboBox)
                {
                    DefinedComboBox combotxt = param.Sender as DefinedComboBox;
                    // Combo boxes skip formatting and key filtering and go straight to validation
                    // and the follow-up actions.
                    if (this.CheckValue(combotxt.Name, combotxt.Text, false, null, false))
                    {
                        this.InUpdaChangeFeildCode(combotxt.Name, combotxt.Text);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors here are only logged and not shown to the user, unlike in Submit.
                CommonFunctions.WriteExceptionLog(e, "数据改变时的操作");
            }
        }
        #endregion    
    }
}
#pragma warning restore 1591
