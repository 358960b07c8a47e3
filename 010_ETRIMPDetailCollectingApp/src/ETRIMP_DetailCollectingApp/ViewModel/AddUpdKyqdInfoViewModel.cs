/*
 * Backs a WPF window that adds or edits one kyqd_info record. The constructor loads the currency
 * rows and the exemption-category rows into bound collections. Initial then fills DataEntity in
 * one of three ways: from the row matching KeyValue, from the row matching LastKeyValue with
 * continueFields reset, or as a fresh record. Submit inserts or updates the record. View events
 * reach ExcuteMethod through LostFocusCommond; it formats the value, runs the base check and then
 * CheckData, where a currency code change fills name and rates through LoadCurrencyRate.
 * DataEntity must be set before the currency selection changes or any check runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;
using DetailEntities;
using TorvoNix;
using Entities;
using System.Data;
using DetailEntities.SC;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 境外收入信息添加和修改VM
    /// </summary>
    public partial class AddUpdKyqdInfoViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {
        #region Field
        /// <summary>
        /// Column names of TableName, read once in the constructor; Submit passes them to
        /// GetDataDic to build the row that is saved.
        /// </summary>
        private List<string> colNames;
        private DataBizLogic dataBizLogic;
        private DetailCollectionBizLogic dctionBizLogic;
        private kyqd_info dataEntity;
        private SCkyqd_infoIsErrorEntity kyqdIsErroEntity;
        private SpecialCodeTable tableCode;
        /// <summary>
        /// The currency rows stay a DataTable because LoadCurrencyRate filters them by bicode and
        /// the check methods receive the table itself.
        /// </summary>
        private DataTable dtBiCode;
        private DataTable dtqshjlb;
        private ObservableCollection<CurrencyType> bottomCollectionBicode;
        private CurrencyType bottomCollectionSelectedItemBicode;
        private ObservableCollection<ExemptionMode> bottomCollectionQshjlb;
        private ExemptionMode bottomCollectionSelectedItemQshjlb;
        private DetailCollectionBizLogic _SPDetailBiz;
        /// <summary>
        /// True only while Initial is loading the record; it is set back to false at the end of
        /// Initial.
        /// </summary>
        public bool _isInital { get; set; }  //是否是第一次加载初始化数据
        /// <summary>
        /// When false, Submit stamps sb_flag with "ADD" before saving; when true, the entity's
        /// existing sb_flag is saved unchanged.
        /// </summary>
        public bool isDeclare { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// 实体类数据
        /// </summary>
        public kyqd_info DataEntity
        {
            get { return dataEntity; }
            // Replacing the whole record raises the notification, so bindings to its fields read
            // the new object; Initial relies on this each time it assigns a record.
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误信息实体类
        /// </summary>
        public SCkyqd_infoIsErrorEntity ErroEntity
        {
            get { return kyqdIsErroEntity; }
            set
            {
                kyqdIsErroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 币种的筛选控件数据
        /// </summary>
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return bottomCollectionBicode; }
            set
            {
                bottomCollectionBicode = value;
                RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        /// <summary>
        /// 币制的选中项
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return bottomCollectionSelectedItemBicode; }
            set
            {
                bottomCollectionSelectedItemBicode = value;
                // Clearing the currency selection blanks the currency name and zeroes the
                // original-currency rate; this dereferences DataEntity, so it must not be null
                // here.
                if (value == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }
        /// <summary>
        /// 免税类别 筛选控件
        /// </summary>
        public ObservableCollection<ExemptionMode> BottomCollectionQshjlb
        {
            get { return bottomCollectionQshjlb; }
            set
            {
                bottomCollectionQshjlb = value;
                RaisePropertyChanged("BottomCollectionQshjlb");
            }
        }

        /// <summary>
        /// 免税类别选中项
        /// </summary>
        public ExemptionMode BottomCollectionSelectedItemQshjlb
        {
            get { return bottomCollectionSelectedItemQshjlb; }
            set
            {
                bottomCollectionSelectedItemQshjlb = value;
                RaisePropertyChanged("BottomCollectionSelectedItemQshjlb");
            }
        }

        #endregion

        #region[Constructor pattern Intial]
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdKyqdInfoViewModel()
        {
            dataBizLogic = new DataBizLogic();           //数据库访问对象 
            dctionBizLogic = new DetailCollectionBizLogic();                 //初始化数据处理相关类        
            tableCode = new SpecialCodeTable();
            _SPDetailBiz = new DetailCollectionBizLogic();
            LoadSpecialTable();                      //加载具有特殊表规则的下拉框
            // TableName, EntityName and KeyFiled are assigned before colNames and _filedsInfo are
            // read, because both lookups take these values.
            this.TableName = "";
            this.EntityName = "";
            this.KeyFiled = "";
            colNames = dataBizLogic.GetTableColNames(this.TableName);     //得到数据表的列集合
            DetailCollectionBizLogic fieldBizLogic = new DetailCollectionBizLogic();
            _filedsInfo = fieldBizLogic.LoadEntitiesDictionary(this.EntityName, "");   //加载字段属性
            dtBiCode = dataBizLogic.SelectFromTableName(CommonStrings.SYS_CURRENCYTYPE, "", "");            //加载币种信息
            // DataTableToList maps each currency row to a CurrencyType item for the filter
            // control.
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(dataBizLogic.DataTableToList<CurrencyType>(dtBiCode));
            dtqshjlb = tableCode.Get_kyqshjlb_mb().Tables[0];   //加载免税类别数据
            BottomCollectionQshjlb = new ObservableCollection<ExemptionMode>(dataBizLogic.DataTableToList<ExemptionMode>(dtqshjlb));  //获取免税类别信息
            // Handed to ResetDataEntiyValue in Initial when a new record is started from the last
            // saved one.
            continueFields = new string[] { "", "sb_no", "", "bicode", "" };
        }
        #endregion

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErroEntity = new SCkyqd_infoIsErrorEntity();
            // An empty or whitespace KeyValue means a new record; otherwise the record with that
            // key is edited.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Copying a new record from the last saved one; a LastKeyValue that matches
                    // no row gives a new record.
                    DataEntity = dataBizLogic.QueryEntityByColum<kyqd_info>(this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
                }
                // Reached with no record when there was no LastKeyValue or it matched nothing, so
                // a blank record is built.
                if (DataEntity == null)   //没有信息
                {
                    DataEntity = new kyqd_info();
                    // The reporting month defaults to the current month, formatted as a four-digit
                    // year, a dash and a two-digit month.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyy-MM");
                    this.DataEntity.usd_hl = dctionBizLogic.GetUsdhl(this.DataEntity.sb_ym);   //加载境外收入信息的USD汇率       
                }
                else
                {
                    // A record copied from the last one keeps its values apart from what
                    // ResetDataEntiyValue does with continueFields.
                    ResetDataEntiyValue(DataEntity, continueFields);  //重置数据        
                }
                // Both fresh and copied records get a new GUID, so a copy never reuses the source
                // row's key; Submit saves this ID as the key on insert.
                DataEntity.kyqd_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Editing takes the first row that matches the key; an empty result throws here.
                DataEntity = dataBizLogic.QueryEntityByColum<kyqd_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            _isInital = false;
        }

        /// <summary>
        /// 根据币制加载币制名称和汇率
        /// </summary>
        private void LoadCurrencyRate()
        {
            // The query is deferred and filters currency rows whose bicode equals
            // DataEntity.bicode; it is evaluated again by Count and by each First.
            var query = dtBiCode.AsEnumerable().Where(ReturnFalse);
            // An unknown code clears the name and rate and returns early, so the USD rate is not
            // filled in this case.
            if (query.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }
            string newBiname = query.First()[""].ToString();
            // If the matched currency name differs from the stored one, the currency has changed,
            // so the old rate is zeroed to force the lookup below.
            if (!newBiname.Equals(DataEntity.biname))
            {
                DataEntity.yb_hl = 0;
            }
            DataEntity.biname = newBiname;
            // A rate that is already non-zero is kept while the currency stays the same, so a rate
            // typed in or loaded from a saved record is not overwritten here; only zero triggers a lookup.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> dicWhere = new Dictionary<string, object>();
                // The rate lookup is keyed by the year-month of cj_date, or by an empty value when
                // cj_date has no value.
                dicWhere.Add("", DataEntity.cj_date.HasValue ? DataEntity.cj_date.Value.ToString("yyyy-MM") : "");
                dicWhere.Add("bicode", DataEntity.bicode);
                DataTable dtRate = dataBizLogic.SelectFromTableName("", dicWhere);
                if (dtRate.Rows.Count > 0)
                {
                    // Only the first matching rate row is used.
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(dtRate.Rows[0][""].ToString());
                }
                else
                {
                    // Without a dated rate, the rate is taken from the matched currency row
                    // itself.
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(query.First()[""].ToString());
                }
            }
            // The USD rate is filled for the reporting month only when it is still zero, so a rate
            // that is already set is kept.
            if (DataEntity.usd_hl == 0)
            {
                DataEntity.usd_hl = dctionBizLogic.GetUsdhl(DataEntity.sb_ym);
            }
        }
        /// <summary>
        /// 检查信息
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new error entity on every run, so flags from an earlier check do not remain.
            ErroEntity = new SCkyqd_infoIsErrorEntity();
            // The base field check runs first; the business checks below then run in this fixed
            // order on every call, against DataEntity and the two grid sources.
            BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);
            dctionBizLogic.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);
            dctionBizLogic.CheckSbym("", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);// 检查申报年月
            dctionBizLogic.Checkfqls_sb_ym_fv("", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);//境外收入申报语名分类
            dctionBizLogic.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);//境外收入申报年月跟下面境外收入明细的申报年月是否一致
            dctionBizLogic.Checkfqtms_sb_ym_fv("", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            dctionBizLogic.CheckCode(dtBiCode, "bicode", CommonStrings.SYS_CURRENCYTYPE, DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);
            dctionBizLogic.ChecktlkyRmbamt(this.TableName, this.KeyFiled, this.KeyValue, DataEntity, DataGridTwoItemsSource);
            dctionBizLogic.CheckAndSetUsdHl(dtBiCode, DataEntity, DataGridTwoItemsSource, false, true);
            dctionBizLogic.CheckKyqdUsdamt(this.TableName, this.KeyFiled, this.KeyValue, DataEntity, dataGridTwoItemsSource);
        }

        /// <summary>
        /// 校验页面数据
        /// </summary>
        /// <param name="argsKey">控件名</param>
        /// <param name="colData">控件数据</param>
        private void CheckData(string argsKey, string colData)
        {
            // A currency code change only refreshes name and rates; each branch returns, so a key
            // is handled by one branch.
            if (argsKey.Equals("bicode"))
            {
                LoadCurrencyRate();
                return;
            }
            if (argsKey.Equals(""))
            {
                dctionBizLogic.UnionKyqdybamt(this.TableName, "", this.KeyFiled, this.KeyValue, DataEntity);
                return;
            }
            if (argsKey.Equals(""))
            {
                dctionBizLogic.UnionKyqdybamt(this.TableName, "", this.KeyFiled, this.KeyValue, DataEntity);
                dctionBizLogic.CheckAndSetHl(dtBiCode, "", _filedsInfo[""][""], DataEntity.bicode, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }
            if (argsKey.Equals(""))
            {
                dctionBizLogic.UnionKyqdybamt(this.TableName, "", this.KeyFiled, this.KeyValue, DataEntity);
                return;
            }
            if (argsKey.Equals("biname"))
            {
                // Same check as in CheckAllValue, but with the two flags passed the other way
                // round.
                dctionBizLogic.CheckAndSetUsdHl(dtBiCode, DataEntity, DataGridTwoItemsSource, true, false);//检查币制和美元汇率
                if (DataEntity.bicode.Equals(""))
                {
                    dctionBizLogic.UnionKyqdybamt(this.TableName, "", this.KeyFiled, this.KeyValue, DataEntity);
                }
            }
        }

        /// <summary>
        /// 保存入税语明细信息
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dictionary = null;
                bool result = false;
                // isDeclare decides whether the flag is overwritten before saving.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "ADD";
                }
                dictionary = GetDataDic(DataEntity, colNames);
                if (string.IsNullOrWhiteSpace(this.KeyValue))  //新增
                {
                    // Dictionary.Add throws if the key column is already present; the edit branch
                    // uses the indexer, which adds the key or replaces its value.
                    dictionary.Add(this.KeyFiled, DataEntity.kyqd_ID);
                    // An insert counts as a success when at least one row is reported as affected.
                    result = dataBizLogic.InsertData(dictionary, this.TableName) > 0;
                }
                else
                {//编辑
                    dictionary[this.KeyFiled] = this.KeyValue;
                    result = dataBizLogic.UpdateData(dictionary, this.TableName, this.KeyFiled);
                }
                if (result)
                {
                    // After a successful save, the parent list gets the entity and KeyValue, which
                    // is empty for a new record.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
            }
            catch (Exception esc)
            {
                // Exceptions are logged and shown, and the list is not refreshed.
                CommonFunctions.WriteExceptionLog(esc, "入境明细数据保存错误");
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("入境明细数据保存错误：" + esc.Message);
            }
        }
        /// <summary>
        /// 控件失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property creates a new RelayCommand that routes to
                // ExcuteMethod.
                return new RelayCommand<ExCommandParameter>(ExcuteMethod);
            }
        }
        /// <summary>
        /// 币制数据的过滤条件
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool ReturnFalse(DataRow args)
        {
            // Despite the name, this returns true for the currency row whose bicode equals the
            // entity's bicode, and LoadCurrencyRate filters on it.
            return args["bicode"].Equals(this.DataEntity.bicode);
        }
        #region[Method - Execute]
        /// <summary>
        /// 过滤方法
        /// </summary>
        /// <param name="args"></param>
        private void ExcuteMethod(ExCommandParameter args)
        {
            try
            {
                if (args.Sender is TextBox)   //文本框控件
                {
                    TextBox txttemp = args.Sender as TextBox;
                    if (args.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        System.Windows.Input.KeyEventArgs a1 = args.EventArgs as System.Windows.Input.KeyEventArgs;
                        // Key events other than Return stop here for the bicode and iKeyCode
                        // boxes, so those fields are checked only on Return or on non-key events.
                        if (a1.Key != Key.Return)
                        {
                            if (txttemp.Name.Equals("bicode"))
                            {
                                return;
                            }
                            if (txttemp.Name.Equals("iKeyCode"))
                            {
                                return;
                            }
                        }
                    }
                    // An exact type comparison, so only TextChangedEventArgs itself triggers
                    // formatting, not a derived type.
                    if (args.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        // Indexing _filedsInfo by the box name throws when the name has no field
                        // entry; the catch below logs it.
                        SetFormatValue(DataEntity, txttemp, _filedsInfo[txttemp.Name]);
                    }
                    if (txttemp.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(txttemp.Text))
                    {
                        // The report number is left-padded with zeros to four characters, e.g. "7"
                        // becomes "0007"; text of four or more characters stays the same.
                        DataEntity.sb_no = txttemp.Text.PadLeft(4, '0');
                    }
                    // CheckData runs only when the base CheckValue accepts the field's text.
                    if (this.CheckValue(txttemp.Name, txttemp.Text, false, null, false))
                    {
                        CheckData(txttemp.Name, txttemp.Text);
                    }
                }
                else if (args.Sender is ElraDor.ResourceDic.Combobox.DefinedComboBox)
                {
                    // Combo boxes follow the same gate without formatting or padding.
                    ElraDor.ResourceDic.Combobox.DefinedComboBox combobox = args.Sender as ElraDor.ResourceDic.Combobox.DefinedComboBox;
                    if (CheckValue(combobox.Name, combobox.Text, false, null, false))
                    {
                        CheckData(combobox.Name, combobox.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; unlike Submit, no message is shown to the user.
                CommonFunctions.WriteExceptionLog(ex, "过滤方法Exec错误");
            }
        }
        #endregion
    }
}
