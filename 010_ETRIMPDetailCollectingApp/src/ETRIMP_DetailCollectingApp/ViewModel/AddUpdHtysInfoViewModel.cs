/*
 * Backs an add/edit form for one htys_info record, keeping the bound entity, lookup lists and
 * error flags in step as the user edits. The constructor loads column metadata plus the currency
 * and country lookup tables. Initial then loads, carries over or creates DataEntity. Edits flow
 * from LostFocusCommondMethod through CheckValue into AutoFillValue, which dispatches by field
 * name to business-logic helpers or to the local rate and country fillers. CheckAllValue runs the
 * full validation into ErroEntity and the two message lists, and Submit writes the record as an
 * update or insert depending on KeyValue. The _isInital and _isGetPopValueCmcode flags stop the
 * commodity-code setter from reopening its popup while values are set by code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using DetailEntities;
using DetailEntities.SC;
using Entities;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using ElraDor.Interactivity;
using DradaZo;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 功　　能： 从价完税价格证明ViewModel
    /// </summary>
    public class AddUpdHtysInfoViewModel : AddUpdBaseVM
    {
        #region 字段区域
        /// <summary>
        /// Column names of htys_info, read once in the constructor; Submit passes them to
        /// GetDataDic to limit which entity values go into the write dictionary.
        /// </summary>
        private List<string> _tableColNames;
        private DataBizLogic _dataBizLogic;
        private DetailCollectionBizLogic _detailBizLogic;
        /// <summary>
        /// A second helper instance, used only by ShowCmcodeList for FilterCmcodeInfo.
        /// </summary>
        private DetailCollectionBizLogic _filterBizLogic;

        //从价完税价格证明实体
        private htys_info _dataEntity;
        /// <summary>
        /// Replaced with a fresh instance by Initial and by CheckAllValue, then handed to the check
        /// helpers, which mark fields on it.
        /// </summary>
        private SChtys_infoIsErrorEntity _erroEntity;
        /// <summary>
        /// Filled by reference in CheckAndUnionCmcode and read afterwards by CheckScdjsbZssl and
        /// CheckScdjsbTsl, so the commodity check must run before those two.
        /// </summary>
        private DataRow _cmcodeRow;
        //商品编码数据集
        private DataTable _cmcodeTable;
        /// <summary>
        /// Loaded once from CurrencyInfo; it feeds both currency lists and the name and rate
        /// lookups in FillBicodeRate and FillSkBicodeRate, matched on its "bicode" column.
        /// </summary>
        private DataTable _currencyTable;
        private DataTable _countryTable;
        //保费币制 
        private System.Collections.ObjectModel.ObservableCollection<CurrencyType> _bottomCollectionBicode;
        private CurrencyType _selectedBicode;
        //税款币制
        private System.Collections.ObjectModel.ObservableCollection<CurrencyType> _bottomCollectionSkBicode;
        private CurrencyType _selectedSkBicode;
        //当前汇率所对应的保费币制、税款币制
        private string _ratedBicode;
        private string _ratedSkBicode;
        /// <summary>
        /// 判断是不是从弹出框取值
        /// </summary>
        public bool _isGetPopValueCmcode;
        //是否正在初始化
        public bool _isInital
        {
            // True only while Initial runs, so that assigning CmcodeText there neither opens the
            // commodity popup nor clears cmname.
            get;
            set;
        }

        /// <summary>
        /// 判断是保存申报，还是保存
        /// </summary>
        public bool isDeclare
        {
            // When false, Submit stamps sb_flag with "print" before writing; when true, sb_flag is
            // written as it stands.
            get;
            set;
        }
        #endregion

        #region 属性区域
        /// <summary>
        /// 实体值
        /// </summary>
        public htys_info DataEntity
        {
            get { return _dataEntity; }
            // The selection setters and CmcodeText dereference DataEntity, so it must be non-null
            // before they are set; Initial guarantees that.
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        /// <summary>
        /// 出错实体
        /// </summary>
        public SChtys_infoIsErrorEntity ErroEntity
        {
            get
            {
                return _erroEntity;
            }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 保费币制
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {
                return _bottomCollectionBicode;
            }
            set
            {
                _bottomCollectionBicode = value;
                RaisePropertyChanged(Enm_Htys_info.htys_info_bicode.ToString());
            }
        }
        /// <summary>
        /// 保费币制选中
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _selectedBicode; }
            set
            {
                // A null selection clears the premium currency name and rate. A non-null one
                // writes nothing here; name and rate are filled by FillBicodeRate when
                // AutoFillValue receives "bicode".
                _selectedBicode = value;
                if (_selectedBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                // Raised under "DataEntity" so bindings on the entity's fields pick up the cleared
                // values.
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 税款币制
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CurrencyType> BottomCollectionSk_bicode
        {
            get
            {
                return _bottomCollectionSkBicode;
            }
            set
            {
                _bottomCollectionSkBicode = value;
                RaisePropertyChanged(Enm_Htys_info.htys_info_sk_bicode.ToString());
            }
        }
        /// <summary>
        /// 税款币制选中
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemSk_bicode
        {
            get
            {
                return _selectedSkBicode;
            }
            set
            {
                // Unlike the premium side, a null selection here clears the tax currency code
                // itself (not its name) together with its rate.
                _selectedSkBicode = value;
                if (_selectedSkBicode == null)
                {
                    DataEntity.sk_bicode = string.Empty;
                    DataEntity.sk_yb_hl = 0;
                }
                RaisePropertyChanged("DataEntity");
            }
        }

        private bool _isBottomListOpenCmcode;
        /// <summary>
        /// 商品编码弹出框是否打开
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get { return _isBottomListOpenCmcode; }
            set { _isBottomListOpenCmcode = value; RaisePropertyChanged("IsBottomListOpenCmcode"); }
        }

        private DataTable _bottomCollectionCmcode;
        /// <summary>
        /// 底部商品datagrid数据
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            // Filtered commodity rows shown in the popup grid; replaced on each ShowCmcodeList
            // call.
            get { return _bottomCollectionCmcode; }
            set { _bottomCollectionCmcode = value; RaisePropertyChanged("BottomCollectionCmcode"); }
        }

        /// <summary>
        /// 底部选中商品实体
        /// </summary>
        private DataRowView _selectedCmcode;
        /// <summary>
        /// 底部选中商品实体
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _selectedCmcode; }
            set { _selectedCmcode = value;RaisePropertyChanged("BottomCollectionSelectedItemCmcode"); }
        }

        private string _cmcodeText;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string CmcodeText
        {
            get
            {
              return _cmcodeText;
            }
            set
            {
                // Writes both the backing field and DataEntity.cmcode, keeping the text box and
                // entity code identical.
                _cmcodeText = value;
                DataEntity.cmcode = value;

                // Popup handling applies only to user typing: it is skipped during Initial and
                // while BottomClickCmcode applies a picked code.
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // Four or more characters open a filtered list, e.g. "8471" filters and opens
                    // the popup, while "847" closes it.
                    if (value.Length >= 4)
                    {
                        ShowCmcodeList("cmcode", value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // Any typed change drops cmname, so the name belonging to the previous code
                    // does not stay on screen.
                    DataEntity.cmname = string.Empty;
                }
                RaisePropertyChanged(Enm_Htys_info.htys_info_cmcode.ToString());
            }
        }
        /// <summary>
        /// 商品弹出框点击事件
        /// </summary>
        public System.Windows.Input.ICommand IsBottomClickCommandCmcode
        {
            // A new RelayCommand is built on every read of the property.
            get { return new RelayCommand<ExCommandParameter>(BottomClickCmcode);}
        }

        //买货物国别（地区）
        public System.Collections.ObjectModel.ObservableCollection<Entities.Countries> BottomCollectionGbcode
        {
            get
            {
                return _bottomCollectionGbcode;
            }
            set
            {
                _bottomCollectionGbcode = value;
                RaisePropertyChanged(Enm_Htys_info.htys_info_gbcode.ToString());
            }
        }
        public Entities.Countries BottomCollectionSelectedItemGbcode
        {
            get { return _selectedGbcode; }
            set
            {
                // A non-null country writes its gbcode and looks up the name; clearing the
                // selection empties the name but leaves gbcode as it was.
                _selectedGbcode = value;
                if (_selectedGbcode != null)
                {
                    DataEntity.gbcode = _selectedGbcode.gbcode;
                    FillCountryName();
                }
                else
                {
                    DataEntity.name = string.Empty;
                }
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 根据国别代码填充国别名称
        /// </summary>
        private void FillCountryName()
        {
            // Compares each row's boxed "gbcode" value with the entity's code; the first match
            // supplies the name from its "font" column, and no match (including a null entity
            // code) yields an empty name.
            EnumerableRowCollection<DataRow> rows = _countryTable.AsEnumerable().Where(e => e["gbcode"].Equals(DataEntity.gbcode));

            if (rows.Count() != 0)
            {
                DataEntity.name = rows.First()["font"].ToString();
            }
            else
            {
                DataEntity.name = string.Empty;
            }
        }

        #region 底层表数据
        private System.Collections.ObjectModel.ObservableCollection<Entities.Countries> _bottomCollectionGbcode;
        private Entities.Countries _selectedGbcode;
        #endregion

        #endregion


        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdHtysInfoViewModel()
        {
            _dataBizLogic = new DataBizLogic();
            _detailBizLogic = new DetailCollectionBizLogic();
            _filterBizLogic = new DetailCollectionBizLogic();

            // TableName, EntityName and KeyFiled drive the base-class helpers, Initial's lookups
            // and Submit's write.
            TableName = "htys_info";
            EntityName = "ETRIMP_DetailCollection.DetailEntities.SC.htys_info";
            KeyFiled = "htys_ID";
            _tableColNames = _dataBizLogic.GetTableColNames(TableName);
            // Field metadata keyed by field name; LostFocusCommondMethod looks it up by text box
            // name for formatting, and CheckSkrmbamt-style helpers receive it via CheckSbym.
            _filedsInfo = new DetailCollectionBizLogic().LoadEntitiesDictionary(EntityName, "htys_info");

            _currencyTable = (DataTable)_dataBizLogic.SelectFromTableName("CurrencyInfo", "", "");
            // Both currency lists come from the same table rows; the tax list is a separate
            // collection holding the same item references, so the two combo boxes can keep
            // different selections.
            BottomCollectionBicode = new System.Collections.ObjectModel.ObservableCollection<CurrencyType>(_dataBizLogic.DataTableToList<CurrencyType>(_currencyTable));
            BottomCollectionSk_bicode = new System.Collections.ObjectModel.ObservableCollection<CurrencyType>(BottomCollectionBicode);

            // Uses the shared global commodity table directly rather than loading its own copy.
            _cmcodeTable = (DataTable)GlobalSystemParam.DTCmcodeInfo;
            _countryTable = (DataTable)_dataBizLogic.SelectFromTableName("CountryInfo", "", "");
            BottomCollectionGbcode = new System.Collections.ObjectModel.ObservableCollection<Entities.Countries>(_dataBizLogic.DataTableToList<Entities.Countries>(_countryTable));

            // Field names handed to ResetDataEntiyValue when Initial reuses the last saved record
            // as the starting point for a new one.
            continueFields=new string[]{
                                "sb_ym",
                                "sbr_code",
                                "recpt_crty_source",
                                "decl_way_source",
                                "zjgz_source",
                                "note",
                                "ladingbill",
                                "shlx",
                                "gdgds_mfcys_i",
                                "yjfs",
                                "hg_dagbdw",
                                "ysdw_code",
                                "wzcs_flags",
                                "cmcode",
                                "htys_ID",
                                "trns_fee",
                                "distance",
                                "font",
                                "name"
                            };
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            // Set first so the CmcodeText assignment below runs without popup or cmname side
            // effects.
            _isInital = true;
            ErroEntity = new SChtys_infoIsErrorEntity();

            // Edit mode: a non-empty key loads that record, and indexing with [0] means a key with
            // no matching row throws.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _dataBizLogic.QueryEntityByColum<htys_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                // New-record mode with no entity yet: the record keyed by LastKeyValue is fetched
                // as a template, or null if it no longer exists.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _dataBizLogic.QueryEntityByColum<htys_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity != null)
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                else
                {
                    // With no template, a fresh entity gets the current month in "yyyy-MM" form,
                    // its USD rate for that month, and the same value as the tax USD rate.
                    DataEntity = new htys_info();
                    DataEntity.sb_ym = System.DateTime.Now.ToString("yyyy-MM");
                    DataEntity.usd_hl = _detailBizLogic.GetUsdhl(DataEntity.sb_ym);
                    DataEntity.sk_usd_hl = DataEntity.usd_hl;
                }
                // Every new record, templated or fresh, gets a new GUID, so a carried-over record
                // is not written back under its old id; Submit's insert uses this value.
                DataEntity.htys_ID = Guid.NewGuid().ToString();
            }
            CmcodeText = DataEntity.cmcode;
            // Records which currencies the loaded rates belong to, so a first FillBicodeRate call
            // with an unchanged code keeps the loaded yb_hl instead of clearing it.
            _ratedBicode = DataEntity.bicode;
            _ratedSkBicode = DataEntity.sk_bicode;
            _isInital = false;
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity so flags from an earlier run do not survive this one.
            ErroEntity = new SChtys_infoIsErrorEntity();
            // Generic per-field checks run before the specific business checks below.
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);

            //验证申报年月
            _detailBizLogic.CheckSbym("sb_ym", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, _filedsInfo);

            // The date check runs only when lj_date has a value; a failed check adds a fixed entry
            // to the second message list.
            if (DataEntity.lj_date.HasValue && !_detailBizLogic.CheckYBRZXGMNSRRD(DataEntity.lj_date.Value))
            {
                base.DataGridTwoItemsSource.Add("eDDsG5gu");
            }

            _detailBizLogic.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);

            //审核
            _detailBizLogic.CheckShSbYm(TableName, _dataEntity, DataGridTwoItemsSource, ErroEntity, false, true);

            _detailBizLogic.Checkfqls_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            _detailBizLogic.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);
            _detailBizLogic.Checkfqtms_sb_ym_fv("sb_ym", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);

            _detailBizLogic.CheckSsYear(_dataEntity, DataGridOneItemsSource, ErroEntity);

            _detailBizLogic.CheckHtNo(TableName, KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity);

            //验证商品编码
            _detailBizLogic.CheckAndUnionCmcode(_cmcodeTable, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, false, true, ref _cmcodeRow);

            //验证币制
            _detailBizLogic.CheckCode(_currencyTable, "bicode", "bicname", DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);
            // The tax currency is validated against the same currency table and code column as the
            // premium currency.
            _detailBizLogic.CheckCode(_currencyTable, "bicode", "bicname", DataEntity.sk_bicode, "sk_bicode", DataGridOneItemsSource, ErroEntity);
            _detailBizLogic.CheckAndUnionYbhl(TableName, _currencyTable, "bicode", DataEntity, DataGridTwoItemsSource, false, true);

            // The same helper runs twice, once for the "total_wf" column and once for "total".
            _detailBizLogic.CheckSkrmbamt(TableName, "total_wf", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, false, true);
            _detailBizLogic.CheckSkrmbamt(TableName, "total", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, false, true);

            _detailBizLogic.CheckUsdamt(TableName, "sk_usdamt", DataEntity, DataGridTwoItemsSource, false, true);
            // The same helper runs for "usdamt" and "sk_usdamt", mirroring the premium and tax
            // sides.
            _detailBizLogic.CheckAndUnionyYfsjSbRmbAmt(TableName, "usdamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity, false, true);
            _detailBizLogic.CheckAndUnionyYfsjSbRmbAmt(TableName, "sk_usdamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity, false, true);

            // Both calls depend on _cmcodeRow from the commodity check above.
            _detailBizLogic.CheckScdjsbZssl(_cmcodeRow, DataEntity, DataGridTwoItemsSource, DataGridOneItemsSource, ErroEntity);
            _detailBizLogic.CheckScdjsbTsl(_cmcodeRow, DataEntity, DataGridTwoItemsSource);

            //验证国别
            _detailBizLogic.CheckCode(_countryTable, "gbcode", "gbcname", DataEntity.gbcode, "gbcode", DataGridOneItemsSource, ErroEntity);
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override void Submit()
        {

            Dictionary<string, object> dataDic;
            bool isSuccess;
            try
            {
                // A plain save stamps "print"; a save-and-declare keeps whatever sb_flag holds.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "print";
                }

                // Builds column-to-value pairs from the entity, restricted to the table's columns.
                dataDic = GetDataDic(DataEntity, _tableColNames);
                isSuccess = false;

                //update方式
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Update path: the indexer sets the key from KeyValue whether or not
                    // GetDataDic already included it.
                    dataDic[KeyFiled] = KeyValue;

                    isSuccess = _dataBizLogic.UpdateData(dataDic, TableName, KeyFiled);
                }
                //insert方式
                else
                {
                    // Insert path: the key is the GUID assigned in Initial.
                    dataDic.Add(KeyFiled, DataEntity.htys_ID);

                    // InsertData returns a count; any positive count is treated as success.
                    isSuccess = _dataBizLogic.InsertData(dataDic, TableName) > 0;
                }

                if (isSuccess)
                {
                    // The list view is refreshed only after a successful write; failures are
                    // logged and shown below and the list is left as it was.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (System.Exception exception)
            {
                // The failure is logged and shown with the exception message, and is not rethrown.
                CommonFunctions.WriteExceptionLog(exception, "从价完税价格证明列表修改出错出错");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + exception.Message);
            }

        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 判断当改变有些值的时候需要自动填充值
        /// </summary>
        /// <param name="e">属性名</param>
        /// <param name="o">属性值</param>
        private void AutoFillValue(string e, string o)
        {
            //如果申报年月改变
            if (e.Equals("sb_ym"))
            {
                // Each branch ends with return, so one field name triggers one handler chain; the
                // sb_ym check passes the flag pair true,false, the reverse of the pair
                // CheckAllValue uses.
                _detailBizLogic.CheckShSbYm(TableName, _dataEntity, DataGridTwoItemsSource, ErroEntity, true, false);
                return;
            }

            //商品编码改变
            if (e.Equals("cmcode"))
            {
                // A committed commodity code re-runs the commodity check, refreshing _cmcodeRow by
                // reference.
                _detailBizLogic.CheckAndUnionCmcode(_cmcodeTable, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref _cmcodeRow);
                return;
            }

            if (e.Equals("zjgz_source"))
            {
                // zjgz_source, note and gbcode all go to CheckUnionHtNo, each with its own column
                // name.
                _detailBizLogic.CheckUnionHtNo(TableName, "zjgz_source", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("note"))
            {
                _detailBizLogic.CheckUnionHtNo(TableName, "note", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            //买方国别改变
            if (e.Equals("gbcode"))
            {
                // The country name is refilled from _countryTable before the helper runs.
                FillCountryName();
                _detailBizLogic.CheckUnionHtNo(TableName, "gbcode", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            //税款币制改变
            if (e.Equals("sk_bicode"))
            {
                // The tax currency's name and rate are filled locally before UnionSkBicode runs on
                // the entity.
                FillSkBicodeRate();
                _detailBizLogic.UnionSkBicode(_currencyTable, DataEntity);
                return;
            }

            if (e.Equals("sk_ybamt"))
            {
                _detailBizLogic.UnionSkybamt(TableName, _dataEntity);
                return;
            }

            if (e.Equals("ysdw_code"))
            {
                // A change to ysdw_code re-runs the tax-rate check on the "sk_bicode" column.
                _detailBizLogic.CheckAndUnionSkYbHl(_currencyTable, "sk_bicode", DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("total"))
            {
                // "total" uses the overload without a column name, whereas usdamt and sk_usdamt
                // below pass their own field name.
                _detailBizLogic.CheckUsdamt(TableName, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("wzcs_flags"))
            {
                _detailBizLogic.UnionSkusdhl(DataEntity);
                return;
            }

            //保费币制改变
            if (e.Equals("bicode"))
            {
                // A premium currency change only refills name and rates; no helper runs
                // afterwards.
                FillBicodeRate();
                return;
            }

            if (e.Equals("ybamt"))
            {
                _detailBizLogic.UnionYbamt(TableName, DataEntity);
                return;
            }

            if (e.Equals("gdgds_mfcys_i"))
            {
                _detailBizLogic.CheckAndUnionYbhl(TableName, _currencyTable, "bicode", DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("usdamt"))
            {
                _detailBizLogic.CheckUsdamt(TableName, e, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("usd_hl"))
            {
                _detailBizLogic.UnionYfsjsbUsdhl(DataEntity);
                return;
            }

            if (e.Equals("sk_usdamt"))
            {
                _detailBizLogic.CheckUsdamt(TableName, e, DataEntity, DataGridTwoItemsSource, true, false);
                return;
            }

            if (e.Equals("zfjkamt"))
            {
                _detailBizLogic.UnionYfsjZfjkamt(DataEntity);
                return;
            }

            if (e.Equals("jsamt"))
            {
                _detailBizLogic.UnionGjyssbJsamt(DataEntity);
                return;
            }

            if (e.Equals("sl"))
            {
                // sl and yfsj_sl share one helper, which receives the field name to tell them
                // apart.
                _detailBizLogic.UnionYfsjSl(e, DataEntity);
                return;
            }

            if (e.Equals("yfsj_sl"))
            {
                _detailBizLogic.UnionYfsjSl(e, DataEntity);
            }
        }

        /// <summary>
        /// 根据保费币制填充币制名称和汇率
        /// </summary>
        private void FillBicodeRate()
        {
            // Example: a record loaded with bicode "X" and yb_hl 7.1 has _ratedBicode "X".
            // Changing to "Y" finds the row, clears yb_hl to 0, sets _ratedBicode to "Y", then
            // fetches a fresh rate. Returning to "X" with yb_hl still 7.1 keeps it.
            EnumerableRowCollection<DataRow> rows = _currencyTable.AsEnumerable().Where(r => r["bicode"].Equals(DataEntity.bicode));

            // An unknown code clears name and rate and returns before the rate and USD steps.
            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            DataEntity.biname = rows.First()["bicname"].ToString();

            // A different currency than the one the current rate belongs to clears that rate.
            if (DataEntity.bicode != _ratedBicode)
            {
                DataEntity.yb_hl = 0;
                _ratedBicode = DataEntity.bicode;
            }

            // A zero rate covers both a just-changed code and a matching code that never had a
            // rate.
            if (DataEntity.yb_hl == 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The rate month comes from lj_date in "yyyy-MM" form; without lj_date an empty
                // month is sent.
                param.Add("sb_ym", DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString("yyyy-MM") : string.Empty);
                param.Add("bicode", DataEntity.bicode);
                DataTable rateTable = _dataBizLogic.SelectFromTableName("CurrencyRateInfo", param);

                if (rateTable.Rows.Count > 0)
                {
                    // The first matching row's "hl" wins; when the month has no rate, the "bihl"
                    // column of the CurrencyInfo row is the fallback.
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(rateTable.Rows[0]["hl"].ToString());
                }
                else
                {
                    DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["bihl"].ToString());
                }
            }

            // The USD rate is filled from sb_ym only when it is still zero, independent of which
            // currency was chosen.
            if (DataEntity.usd_hl == 0)
            {
                DataEntity.usd_hl = _detailBizLogic.GetUsdhl(DataEntity.sb_ym);
            }
        }

        /// <summary>
        /// 根据税款币制填充币制名称和汇率
        /// </summary>
        private void FillSkBicodeRate()
        {
            // Same procedure as FillBicodeRate, on the tax fields and _ratedSkBicode, with the
            // fallback USD rate written to sk_usd_hl.
            EnumerableRowCollection<DataRow> rows = _currencyTable.AsEnumerable().Where(r => r["bicode"].Equals(DataEntity.sk_bicode));

            if (rows.Count() == 0)
            {
                DataEntity.sk_biname = string.Empty;
                DataEntity.sk_yb_hl = 0;
                return;
            }

            DataEntity.sk_biname = rows.First()["bicname"].ToString();

            // A different tax currency than the one the current rate belongs to clears that rate.
            if (DataEntity.sk_bicode != _ratedSkBicode)
            {
                DataEntity.sk_yb_hl = 0;
                _ratedSkBicode = DataEntity.sk_bicode;
            }

            if (DataEntity.sk_yb_hl == 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("sb_ym", DataEntity.lj_date.HasValue ? DataEntity.lj_date.Value.ToString("yyyy-MM") : string.Empty);
                param.Add("bicode", DataEntity.sk_bicode);
                DataTable rateTable = _dataBizLogic.SelectFromTableName("CurrencyRateInfo", param);

                if (rateTable.Rows.Count > 0)
                {
                    DataEntity.sk_yb_hl = CommonFunctions.ToDecimal(rateTable.Rows[0]["hl"].ToString());
                }
                else
                {
                    DataEntity.sk_yb_hl = CommonFunctions.ToDecimal(rows.First()["bihl"].ToString());
                }
            }

            if (DataEntity.sk_usd_hl == 0)
            {
                DataEntity.sk_usd_hl = _detailBizLogic.GetUsdhl(DataEntity.sb_ym);
            }
        }

        /// <summary>
        /// 判断是不是弹出商品
        /// </summary>
        /// <param name="e">属性名</param>
        /// <param name="o">属性值</param>
        private void ShowCmcodeList(string e, string o)
        {
            // aq is lj_date as "yyyyMM" (no dash) or empty, and ar is sb_ym as stored; both go
            // with the typed text o to FilterCmcodeInfo.
            string aq;
            string ar;

            if (DataEntity.lj_date.HasValue)
            {
                aq = DataEntity.lj_date.Value.ToString("yyyyMM");
            }
            else
            {
                aq = string.Empty;
            }
            ar = DataEntity.sb_ym;

            DataTable dDataTable = (DataTable)_filterBizLogic.FilterCmcodeInfo(_cmcodeTable, aq, ar, o);

            // Only "cmcode" publishes the result and opens the popup; any other e computes the
            // filter and discards it.
            if (e.Equals("cmcode"))
            {
                BottomCollectionCmcode = dDataTable;
                IsBottomListOpenCmcode = true;
            }
        }
        #endregion

        #region 商品点击
        /// <summary>
        /// 商品弹出框点击
        /// </summary>
        /// <param name="e"></param>
        private void BottomClickCmcode(ExCommandParameter e)
        {
            System.Windows.Input.KeyEventArgs o;
            // With no row selected, neither a click nor a key press does anything.
            if (BottomCollectionSelectedItemCmcode == null)
            {
                return;
            }

            // Key events pick only on Return and mark it handled; non-keyboard event args pass
            // straight through.
            if (e.EventArgs is System.Windows.Input.KeyEventArgs)
            {
                o = e.EventArgs as System.Windows.Input.KeyEventArgs;
                if (o.Key != System.Windows.Input.Key.Return)
                {
                    return;
                }
                o.Handled = true;
            }

            // The flag is held around the CmcodeText assignment so the setter neither reopens the
            // popup nor clears cmname, then the commodity check runs before the popup closes and
            // the flag is cleared.
            _isGetPopValueCmcode = true;
            CmcodeText = BottomCollectionSelectedItemCmcode["cmcode"].ToString();
            _detailBizLogic.CheckAndUnionCmcode(_cmcodeTable, DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErroEntity, true, false, ref _cmcodeRow);
            IsBottomListOpenCmcode = false;
            _isGetPopValueCmcode = false;
        }
        #endregion


        /// <summary>
        /// LostFocus 事件
        /// </summary>
        public System.Windows.Input.ICommand LostFocusCommond
        {
            // A new RelayCommand is built on every read of the property.
            get { return new RelayCommand<ExCommandParameter>(LostFocusCommondMethod); }
        }

        private void LostFocusCommondMethod(ExCommandParameter e)
        {
            System.Windows.Controls.TextBox o;
            try
            {
                if (e.Sender is System.Windows.Controls.TextBox)
                {
                    o = e.Sender as System.Windows.Controls.TextBox;
                    if (e.EventArgs is System.Windows.Input.KeyEventArgs)
                    {
                        System.Windows.Input.KeyEventArgs keyArgs = e.EventArgs as System.Windows.Input.KeyEventArgs;
                        // On the cmcode box, only Return proceeds; other boxes proceed on any key.
                        if (keyArgs.Key != System.Windows.Input.Key.Return && o.Name.Equals("cmcode"))
                        {
                            return;
                        }
                    }
                    else if (o.Name.Equals("cmcode") && IsBottomListOpenCmcode)
                    {
                        return;
                    }

                    //值的格式化
                    if (e.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, o, _filedsInfo[o.Name]);
                    }

                    // A non-blank zjgz value is left-padded with zeros to four characters into
                    // sb_no, e.g. "7" becomes "0007" while "12345" stays as is.
                    if (o.Name.Equals("zjgz") && !string.IsNullOrWhiteSpace(o.Text))
                    {
                        DataEntity.sb_no = o.Text.PadLeft(4, '0');
                    }

                    // AutoFillValue runs only when CheckValue passes, and the popup is closed
                    // afterwards either way.
                    if (CheckValue(o.Name, o.Text, false, null, false))
                    {
                        AutoFillValue(o.Name, o.Text);
                    }
                    IsBottomListOpenCmcode = false;

                    return;
                }
                // Combo boxes follow the same check-then-fill path by control name, without
                // touching the popup.
                if (e.Sender is ElraDor.ResourceDic.Combobox.DefinedComboBox)
                {
                    ElraDor.ResourceDic.Combobox.DefinedComboBox oho;
                    oho = e.Sender as ElraDor.ResourceDic.Combobox.DefinedComboBox;
                    if (this.CheckValue(oho.Name, oho.Text, false, null, false))
                    {
                        AutoFillValue(oho.Name, oho.Text);
                    }
                    return;
                }
            }
            catch (System.Exception exception)
            {
                // Errors here are only logged, with no message shown to the user.
                CommonFunctions.WriteExceptionLog(exception, "LostFocusCommond方法出错");
            }
        }

    }
}
