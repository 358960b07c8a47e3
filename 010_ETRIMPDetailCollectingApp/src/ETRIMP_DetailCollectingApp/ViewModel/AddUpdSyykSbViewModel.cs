/*
 * Edits one row of the Z_YSYK_SB table, held as a syyk_sb entity. The constructor loads the
 * table's column names, its field metadata and the currency and country lookup tables. Initial
 * then fills DataEntity in one of three ways: it loads the row named by KeyValue, copies the row
 * named by LastKeyValue, or builds a new entity. LostFocusCommond passes text box and combo box
 * events through CheckValue into OnLostFocus, which fills in derived values and runs checks for
 * each field. CheckAllValue repeats the checks into a fresh ErroEntity, and Submit either updates
 * or inserts the row and then refreshes TaxableServicesViewModel's collection.
 */
using System.Data;
using System.Linq;
using System;
using System.Collections.Generic;
using ElraDor;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ElraDor.ResourceDic.Combobox;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using Entities;
using DetailEntities;
using syyk_sb = DetailEntities.SC.syyk_sb;
using DradaZo;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdSyykSbViewModel : AddUpdBaseVM
    {
        #region "公用"
        /// <summary>
        /// True only while Initial is loading DataEntity and false again when it returns.
        /// </summary>
        public bool _isInital { get; set; }
        DataBizLogic dataContext = null;
        /// <summary>
        /// Supplies the check and calculation routines used by OnLostFocus, CheckAllValue and
        /// LoadCurrencyRate.
        /// </summary>
        DetailCollectionBizLogic detailCollectionBiz = null;
        /// <summary>
        /// Column names of TableName, read in the constructor. Submit passes them to GetDataDic to
        /// build the column-to-value dictionary it saves.
        /// </summary>
        List<string> tableFieldnames;

        private syyk_sb _DataEntity;
        /// <summary>
        /// When false, Submit writes sb_flag as "0" before saving.
        /// </summary>
        public bool isDeclare { get; set; }
        /// <summary>
        /// Initial replaces the whole entity. The selected-item setters and the lookup methods
        /// write into it, so they need Initial to have run first.
        /// </summary>
        public syyk_sb DataEntity
        {
            get
            {
                return _DataEntity;
            }
            set
            {
                _DataEntity = value;
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("DataEntity");
            }
        }

        private SCsyyk_sbIsErrorEntity _ErroEntity;
        /// <summary>
        /// Initial and CheckAllValue each create a new instance, so error flags from an earlier
        /// pass are not carried over.
        /// </summary>
        public SCsyyk_sbIsErrorEntity ErroEntity
        {
            get
            {
                return _ErroEntity;
            }
            set
            {
                _ErroEntity = value;
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("ErroEntity");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<Countries> _BottomCollectionGbcode;
        public System.Collections.ObjectModel.ObservableCollection<Countries> BottomCollectionGbcode
        {
            get { return _BottomCollectionGbcode; }

            set
            {
                _BottomCollectionGbcode = value;
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("BottomCollectionGbcode");
            }
        }
        /// <summary>
        /// The raw BIZ_COUNTRIES rows. LoadCountryName searches them by gbcode, and CheckCode
        /// checks against them.
        /// </summary>
        DataTable dt_Gbcode;
        private Countries _BottomCollectionSelectedItemGbcode;
        public Countries BottomCollectionSelectedItemGbcode
        {
            get { return _BottomCollectionSelectedItemGbcode; }

            set
            {
                // A null selection clears name but leaves gbcode unchanged. A non-null selection
                // copies its gbcode and then looks up the matching name.
                _BottomCollectionSelectedItemGbcode = value;
                if (_BottomCollectionSelectedItemGbcode == null)
                {
                    DataEntity.name = string.Empty;
                }
                else
                {
                    DataEntity.gbcode = _BottomCollectionSelectedItemGbcode.gbcode;
                    LoadCountryName();
                }
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("BottomCollectionSelectedItemGbcode");
            }
        }

        /// <summary>
        /// 按国别代码取国别名称
        /// </summary>
        private void LoadCountryName()
        {
            // The row's gbcode cell is compared to DataEntity.gbcode with object Equals, so only
            // an exact value of the same type matches.
            var rows = from a in dt_Gbcode.AsEnumerable()
                       where a["gbcode"].Equals(DataEntity.gbcode)
                       select a;
            // The first matching row supplies name. If gbcode has no row, or gbcode is null, name
            // becomes an empty string.
            DataEntity.name = rows.Count() != 0 ? rows.First()["name"].ToString() : string.Empty;
        }

        private System.Collections.ObjectModel.ObservableCollection<CurrencyType> _BottomCollectionBicode;
        public System.Collections.ObjectModel.ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _BottomCollectionBicode; }

            set
            {
                _BottomCollectionBicode = value;
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("BottomCollectionBicode");
            }
        }
        /// <summary>
        /// The raw Z_CURRENCY_TYPE rows. LoadCurrencyRate reads biname and default_hl from them,
        /// and the currency checks use them too.
        /// </summary>
        DataTable dt_Bicode;
        private CurrencyType _BottomCollectionSelectedItemBicode;
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _BottomCollectionSelectedItemBicode; }

            set
            {
                // Only a null selection changes DataEntity: it clears biname and sets yb_hl to 0.
                // A non-null selection does not copy bicode; that happens through the bicode text
                // box and LoadCurrencyRate.
                _BottomCollectionSelectedItemBicode = value;
                if (_BottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                // 通知某个属性的值发生了变化
                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        public AddUpdSyykSbViewModel()
        {
            dataContext = new DataBizLogic();
            detailCollectionBiz = new DetailCollectionBizLogic();

            // TableName and EntityName must be set before the calls below, because those calls
            // read them.
            TableName = "Z_YSYK_SB";
            EntityName = "ETRIMP_DetailCollectingApp.Model.sc.Z_YSYK_SB";
            KeyFiled = "syyksb_ID";

            //当前表字段名
            tableFieldnames = dataContext.GetTableColNames(this.TableName);

            DetailCollectionBizLogic entitiesBiz = new DetailCollectionBizLogic();
            // _filedsInfo is keyed by field name. LostFocusCommond looks it up by the text box's
            // Name when formatting a value.
            _filedsInfo = entitiesBiz.LoadEntitiesDictionary(EntityName, TableName);

            dt_Bicode = (DataTable)dataContext.SelectFromTableName("Z_CURRENCY_TYPE", "", "");
            BottomCollectionBicode = new System.Collections.ObjectModel.ObservableCollection<CurrencyType>(dataContext.DataTableToList<CurrencyType>(dt_Bicode));

            dt_Gbcode = (DataTable)dataContext.SelectFromTableName("BIZ_COUNTRIES", "", "");
            BottomCollectionGbcode = new System.Collections.ObjectModel.ObservableCollection<Countries>(dataContext.DataTableToList<Countries>(dt_Gbcode));

            // Field names passed with a copied entity to ResetDataEntiyValue when Initial starts
            // from the previously saved row.
            continueFields = new string[] { "sb_ym", "total", "sc_flag", "ht_no", "fqls_sb_ym", "fqtms_sb_ym", "biname", "bicode", "yb_hl", "usd_hl"
              , "fqtms_sb_ym_fv", "htyssdsrmbamt", "gbcode", "name", "band" };
        }

        public override void Initial()
        {
            _isInital = true;
            ErroEntity = new SCsyyk_sbIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit path: takes the first row matching KeyValue with [0], so an empty result
                // throws. The loaded syyksb_ID is kept.
                DataEntity = dataContext.QueryEntityByColum<syyk_sb>(this.TableName, this.KeyFiled, KeyValue)[0];
            }
            else
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Copy path: runs only when no entity is loaded yet. FirstOrDefault leaves
                    // DataEntity null if the previous row is gone, and then a new entity is built
                    // below.
                    DataEntity = dataContext.QueryEntityByColum<syyk_sb>(this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity == null)
                {
                    DataEntity = new syyk_sb();
                    // The new entity's sb_ym is today's date as a "yyyy-MM-dd" string, and the USD
                    // rate is looked up for that date.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyy-MM-dd");
                    DataEntity.usd_hl = detailCollectionBiz.GetUsdhl(DataEntity.sb_ym);//默认加载美金汇率
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    // Reruns the ht_no handling for the carried-over contract number, so the
                    // contract check, the country name and the accumulated amount match the copied
                    // data.
                    OnLostFocus("ht_no", DataEntity.ht_no);
                }
                // Both new-row paths get a fresh key. A copied entity would otherwise keep the
                // previous row's key, and Submit inserts using DataEntity.syyksb_ID.
                DataEntity.syyksb_ID = Guid.NewGuid().ToString();
            }

            _isInital = false;
        }

        /// <summary>
        /// 按币种带出币种名称、原币汇率和美金汇率
        /// </summary>
        private void LoadCurrencyRate()
        {
            // Returns early with biname cleared and yb_hl 0 when bicode has no row. In that case
            // usd_hl is not touched.
            var rows = from a in dt_Bicode.AsEnumerable()
                       where a["bicode"].Equals(DataEntity.bicode)
                       select a;
            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            string newBiname = rows.First()["biname"].ToString();
            // A changed currency name resets yb_hl. For example, yb_hl 6.5 with the currency
            // switched gives 0, so the block below fetches the rate for the new currency.
            if (!newBiname.Equals(DataEntity.biname))
                DataEntity.yb_hl = 0;
            DataEntity.biname = newBiname;
            // A non-zero yb_hl counts as entered by the user and is kept while the currency stays
            // the same. A missing rate is stored as zero, so it is filled in again. The rate on the
            // receipt date (sk_date) wins; when sk_date is empty the lookup date is "", and the
            // currency's default_hl is the fallback.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> conditions = new Dictionary<string, object>();
                conditions.Add("sb_ym", !DataEntity.sk_date.HasValue ? "" : DataEntity.sk_date.Value.ToString("yyyy-MM-dd"));
                conditions.Add("bicode", DataEntity.bicode);
                // Reads Z_CURRENCY_RATE filtered by the date and bicode conditions above, and
                // takes hl from the first row returned.
                DataTable rateTable = dataContext.SelectFromTableName("Z_CURRENCY_RATE", conditions);
                if (rateTable.Rows.Count > 0)
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(rateTable.Rows[0]["hl"].ToString());
                else
                    DataEntity.yb_hl = ETRIMP_Common.CommonFunctions.ToDecimal(rows.First()["default_hl"].ToString());
            }
            // usd_hl is filled only when it is zero. It is looked up by sb_ym, not by sk_date.
            if (DataEntity.usd_hl == 0)
            {
                DataEntity.usd_hl = detailCollectionBiz.GetUsdhl(DataEntity.sb_ym);
            }
        }

        /// <summary>  
        /// 数据全量检核
        /// </summary>  
        protected override void CheckAllValue()
        {
            ErroEntity = new SCsyyk_sbIsErrorEntity();
            // Runs the base check over every field first, then the specific checks below. They
            // report into ErroEntity and the two grid sources.
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true);
            //检核属地与申报月
            detailCollectionBiz.CheckSbym("sb_ym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);
            //检核已代扣代缴税
            detailCollectionBiz.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);
            //检核分期累计缴纳税-本年
            detailCollectionBiz.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            // Receives only the second grid source and no entity.
            detailCollectionBiz.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);
            //检核分期累计免缴税-本月
            detailCollectionBiz.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            //检核申报月
            detailCollectionBiz.CheckSsYear(DataEntity, DataGridOneItemsSource, ErroEntity);
            //检核合同累计已缴纳税额
            detailCollectionBiz.CheckAndUnionSyyksbhtno("ht_no", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
            //检核支付币种
            detailCollectionBiz.CheckCode(dt_Bicode, "bicode", "Z_CURRENCY_TYPE", DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);
            // The last two arguments of the check calls below are false, true here, while
            // OnLostFocus passes true, false to the same calls.
            detailCollectionBiz.CheckAndUnionYbhl(TableName, dt_Bicode, "yb_hl_fv", DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBiz.CheckAndUnionHtysRmbamt(TableName, "htysrmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBiz.CheckAndUnionHtysRmbamt(TableName, "htms_ys_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBiz.CheckAndUnionSyyksbhtno("htyssdsrmbamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, false, true);
            detailCollectionBiz.CheckCode(dt_Gbcode, "gbcode", "BIZ_COUNTRIES", DataEntity.gbcode, "gbcode", DataGridOneItemsSource, ErroEntity);
        }
        /// <summary>
        /// 失去焦点
        /// </summary>
        private void OnLostFocus(string obj, string code)
        {
            //检核申报月
            if (obj.Equals("sb_ym"))
                detailCollectionBiz.CheckShSbYm(TableName, DataEntity, DataGridTwoItemsSource, ErroEntity, true, false);

            // obj is the field name. The sb_ym and ht_no tests are separate ifs, and the tests
            // after them form one else-if chain, so at most one of those later branches runs.
            if (obj.Equals("ht_no"))
            {
                detailCollectionBiz.CheckAndUnionSyyksbhtno("ht_no", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
                _isInital = true;
                _isInital = false;
                // The country name is reloaded from whatever gbcode is present after the contract
                // call above.
                LoadCountryName();
                detailCollectionBiz.UnionSyyk_sb_lj_amt_fv(TableName, DataEntity);
            }

            if (obj.Equals("bicode"))
            {
                LoadCurrencyRate();
            }
            else if (obj.Equals("yb_amt"))
            {
                detailCollectionBiz.UnionYbamt(TableName, DataEntity);
            }
            else if (obj.Equals("yb_hl"))
            {
                detailCollectionBiz.UnionYbamt(TableName, DataEntity);
                // Amounts are recalculated from the new rate before the rate itself is checked.
                detailCollectionBiz.CheckAndUnionYbhl(TableName, dt_Bicode, "yb_hl_fv", DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (obj.Equals("htysrmbamt"))
            {
                detailCollectionBiz.CheckAndUnionHtysRmbamt(TableName, "htysrmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (obj.Equals("usd_hl"))
            {
                detailCollectionBiz.UnionYfsjsbUsdhl(DataEntity);
            }
            else if (obj.Equals("htms_ys_rmbamt"))
            {
                detailCollectionBiz.CheckAndUnionHtysRmbamt(TableName, "htms_ys_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
            }
            else if (obj.Equals("htyssdsrmbamt"))
            {
                //检核享受减免金额与减免比例
                detailCollectionBiz.CheckAndUnionSyyksbhtno("htyssdsrmbamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
            }
            else if (obj.Equals("gbcode"))
            {
                // The name is looked up before the check, so the check sees the name that matches
                // the current gbcode.
                LoadCountryName();
                detailCollectionBiz.CheckAndUnionSyyksbhtno("gbcode", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
            }
        }

        /// <summary>
        /// Errors are logged and shown in a message box as "保存失败：" followed by the exception
        /// message. They are not rethrown, so callers cannot tell a failed save apart from a
        /// successful one.
        /// </summary>
        protected override void Submit()
        {
            try
            {
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "0";
                }

                Dictionary<string, object> dic = base.GetDataDic(DataEntity, tableFieldnames);
                bool hasInser = false;
                // A non-empty KeyValue means edit mode. The dictionary's key entry is overwritten
                // with KeyValue, and the row is updated by that column.
                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    dic[this.KeyFiled] = this.KeyValue;
                    hasInser = dataContext.UpdateData(dic, this.TableName, this.KeyFiled);
                }
                else
                {
                    // Insert mode adds the key with Add, which throws if GetDataDic already put
                    // the key column in the dictionary.
                    dic.Add(this.KeyFiled, DataEntity.syyksb_ID);
                    hasInser = dataContext.InsertData(dic, this.TableName) > 0;
                }

                if (hasInser)
                {
                    // Runs only when the update reported success or the insert affected at least
                    // one row. For an insert, KeyValue is passed as it stands, empty or
                    // whitespace.
                    TaxableServicesViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            {
                ex.WriteExceptionLog("AddUpdSyykSbViewModel.Submit");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand. Senders other than a TextBox or a
        /// DefinedComboBox are ignored.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(
                        p =>
                        {
                            try
                            {
                                if (p.Sender is TextBox)
                                {
                                    TextBox textBox = (TextBox)p.Sender;
                                    if (p.EventArgs is KeyEventArgs)
                                    {
                                        // On the bicode box only the Return key goes on to
                                        // checking, so other key presses there do nothing. For the
                                        // other text boxes any key event continues.
                                        if ((p.EventArgs as KeyEventArgs).Key != Key.Return && textBox.Name.Equals("bicode"))
                                            return;
                                    }

                                    // The exact type is compared, so only TextChanged events
                                    // reformat the entity value from the box's text.
                                    if (p.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                                    {
                                        SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                                    }

                                    if (textBox.Name.Equals("total") && !string.IsNullOrWhiteSpace(textBox.Text))
                                    {
                                        // sb_no is total padded on the left with zeros to four
                                        // characters: "7" becomes "0007". PadLeft never truncates,
                                        // so "12345" stays "12345".
                                        DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                                    }

                                    // OnLostFocus runs only when CheckValue accepts the field's
                                    // current text.
                                    if (CheckValue(textBox.Name, textBox.Text))
                                        OnLostFocus(textBox.Name, textBox.Text);
                                }
                                else if (p.Sender is DefinedComboBox)
                                {
                                    DefinedComboBox comboBox = (DefinedComboBox)p.Sender;
                                    if (CheckValue(comboBox.Name, comboBox.Text))
                                        OnLostFocus(comboBox.Name, comboBox.Text);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions are only logged, so the user sees nothing when a
                                // field event fails.
                                ex.WriteExceptionLog("AddUpdSyykSbViewModel.LostFocusCommond");
                            }
                        });
            }
        }
        #endregion
    }
}
