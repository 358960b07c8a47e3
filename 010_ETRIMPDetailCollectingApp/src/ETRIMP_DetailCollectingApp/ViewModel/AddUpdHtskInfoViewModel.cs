/*
 * Adds or edits one htsk_info record through a WPF form. The constructor reads the table's column
 * names, its field metadata, the currency table and the registration-country view, and fills the
 * two combo lists from them. Initial then loads the record named by KeyValue, or builds a new one,
 * either from the last saved record or blank. LostFocusMethod runs on text-box and combo events:
 * it formats and checks the value, and UnionFiled then recomputes the fields that depend on it.
 * CheckAllValue re-runs every check before saving. Submit updates or inserts the row and refreshes
 * TaxableServicesViewModel.instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using DetailEntities;
using DetailEntities.SC;
using Entities;
using EvmeBex;
using TorvoNix;
using ElraDor.WPFWindow;
using System.Collections.ObjectModel;
using ElraDor.ResourceDic.Combobox;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdHtskInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Read once in the constructor; Submit passes it to GetDataDic so that only real table
        /// columns go into the insert or update dictionary.
        /// </summary>
        private List<string> DataTableColNames;
        private DataBizLogic dal = new DataBizLogic();
        private DetailCollectionBizLogic detailBll = new DetailCollectionBizLogic();
        private htsk_info _dataEntity;
        /// <summary>
        /// Replaced with a new instance in Initial and in CheckAllValue, so errors from an earlier
        /// pass do not carry over.
        /// </summary>
        private ETRIMP_DetailCollectingApp.Model.SChtsk_infoIsErrorEntity _erroEntity;

        /// <summary>
        /// Rows of the Currency_code table: the source of the currency combo, of the biname and
        /// fallback hl lookups in yf_Ybhl, and of the bicode check in CheckAllValue.
        /// </summary>
        private DataTable BI_code;
        /// <summary>
        /// Rows of vw_ncc_countries_of_registration, searched by their "gb" column in yf_Gbname and
        /// checked against gbcode in CheckAllValue.
        /// </summary>
        private DataTable SB_code;

        private ObservableCollection<CurrencyType> _bottomCollectionBicode;
        private CurrencyType _bottomCollectionSelectedItemBicode;
        private ObservableCollection<Countries> _bottomCollectionGbcode;
        private Countries _bottomCollectionSelectedItemGbcode;

        private DetailCollectionBizLogic _meBiz = new DetailCollectionBizLogic();

        // Currency code that the current yb_hl belongs to.
        private string _ybhlBicode;

        /// <summary>
        /// Set to true at the start of Initial and back to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// When false, Submit stamps sb_flag with "2" before saving.
        /// </summary>
        public bool isDeclare { get; set; }

        /// <summary>
        /// Gets or sets Data entity.
        /// </summary>
        public htsk_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                base.RaisePropertyChanged("DataEntity");
            }
        }

        public ETRIMP_DetailCollectingApp.Model.SChtsk_infoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                _erroEntity = value;
                base.RaisePropertyChanged("ErroEntity");
            }
        }

        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _bottomCollectionBicode; }
            set
            {
                _bottomCollectionBicode = value;
                base.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _bottomCollectionSelectedItemBicode; }
            set
            {
                _bottomCollectionSelectedItemBicode = value;

                // Clearing the currency selection empties biname and zeroes yb_hl. A non-null
                // selection changes nothing on DataEntity here, so DataEntity must already exist
                // whenever this setter runs.
                if (_bottomCollectionSelectedItemBicode == null)
                {
                    DataEntity.biname = string.Empty;
                    DataEntity.yb_hl = 0;
                }
                base.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }


        public ObservableCollection<Countries> BottomCollectionGbcode
        {
            get { return _bottomCollectionGbcode; }
            set
            {
                _bottomCollectionGbcode = value;
                base.RaisePropertyChanged("BottomCollectionGbcode");
            }
        }

        public Countries BottomCollectionSelectedItemGbcode
        {
            get { return _bottomCollectionSelectedItemGbcode; }
            set
            {
                _bottomCollectionSelectedItemGbcode = value;

                // Picking a country copies its gbcode and looks up the matching name. Clearing the
                // selection empties only name and leaves gbcode as it was.
                if (_bottomCollectionSelectedItemGbcode != null)
                {
                    DataEntity.gbcode = _bottomCollectionSelectedItemGbcode.gbcode;
                    yf_Gbname();
                }
                else
                {
                    DataEntity.name = string.Empty;
                }

                base.RaisePropertyChanged("BottomCollectionSelectedItemGbcode");
            }
        }

        /// <summary>
        /// Matches rows with object.Equals, so the "gb" cell and gbcode must be the same type to
        /// match. A null gbcode or a code with no row gives an empty name. With several matches,
        /// the first row wins.
        /// </summary>
        private void yf_Gbname()
        {
            var rows = SB_code.AsEnumerable().Where(row => row["gb"].Equals(DataEntity.gbcode));
            if (rows.Count() != 0)
            {
                DataEntity.name = rows.First()["name"].ToString();
            }
            else
            {
                DataEntity.name = string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddUpdHtskInfoViewModel" /> class.
        /// </summary>
        public AddUpdHtskInfoViewModel()
        {
            TableName = "htsk_info";
            EntityName = "htsk_info";
            // This key column is used for the lookups in Initial, as the WHERE key in an update,
            // and as the added column in an insert.
            KeyFiled = "htsk_ID";

            DataTableColNames = dal.GetTableColNames(this.TableName);
            var bll = new DetailCollectionBizLogic();
            _filedsInfo = bll.LoadEntitiesDictionary(this.EntityName, "htsk_info");
            // Both tables are loaded here, before any combo selection can fire, because yf_Gbname
            // and yf_Ybhl read them without a null check.
            BI_code = (DataTable)dal.SelectFromTableName(@"Currency_code", "", "");
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(dal.DataTableToList<CurrencyType>(BI_code));
            SB_code = (DataTable)dal.SelectFromTableName(@"vw_ncc_countries_of_registration", "", "");
            BottomCollectionGbcode = new ObservableCollection<Countries>(dal.DataTableToList<Countries>(SB_code));

            // Passed to ResetDataEntiyValue when a new record is started from the last saved one.
            base.continueFields = new string[]{
                "sk_date" ,
                "sb_no" ,
                "sb_ym" ,
                "htsk_no" ,
                "gbcode" ,
                "cy" ,
                "biname" ,
                "bicode" ,
                "yb_amt" ,
                "usd_hl" ,
                "rmbamt" ,
                "hl_rmbamt" ,
                "gb" ,
                "name" ,
                "yb_bal_amt"
                };
        }

        /// <summary>
        /// Initials this instance.
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.SChtsk_infoIsErrorEntity();

            // A KeyValue means editing an existing row: it is loaded by key and keeps its own
            // htsk_ID.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = dal.QueryEntityByColum<htsk_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                // For a new record with no entity yet, the last saved record (LastKeyValue) is
                // used as a template. If that row no longer exists, FirstOrDefault gives null and
                // a blank entity is built below.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dal.QueryEntityByColum<htsk_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }

                if (DataEntity == null)
                {
                    DataEntity = new htsk_info();
                    // sb_ym is the current year and month as six digits, and the USD rate is
                    // fetched for that month.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                    DataEntity.usd_hl = detailBll.GetUsdhl(DataEntity.sb_ym);
                }
                else
                {
                    base.ResetDataEntiyValue(DataEntity, continueFields);
                }

                // Both the template path and the blank path get a new 32-hex-digit key. Without
                // this, an insert from a template would reuse the old record's key.
                DataEntity.htsk_ID = Guid.NewGuid().ToString("N");
            }

            // Remembers which currency the loaded yb_hl belongs to, so yf_Ybhl does not overwrite
            // that rate while the currency stays the same.
            _ybhlBicode = DataEntity.bicode;
            _isInital = false;
        }

        public ICommand LostFocusCommond
        {
            // A new RelayCommand is created on every read of this property.
            get { return new RelayCommand<ExCommandParameter>(e => LostFocusMethod(e)); }
        }

        private void LostFocusMethod(ExCommandParameter paras)
        {
            try
            {
                if (paras.Sender is TextBox)
                {
                    var box = (TextBox)paras.Sender;
                    // For the bicode and gb boxes, a key event goes on only for Enter, so their
                    // lookups do not run on every keystroke. Events that are not key events, such
                    // as lost focus, always go on.
                    if (paras.EventArgs is KeyEventArgs)
                    {
                        var args = paras.EventArgs as KeyEventArgs;
                        if (args.Key != Key.Return && (box.Name.Equals("bicode") || box.Name.Equals("gb")))
                        {
                            return;
                        }
                    }
                    // The exact type must match. A box name that has no entry in _filedsInfo
                    // throws here, and the catch below logs it.
                    if (paras.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, box, _filedsInfo[box.Name]);
                    }
                    if (box.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(box.Text))
                    {
                        // A value shorter than four characters is left-padded, so "7" becomes
                        // "0007". Longer values are kept as they are.
                        DataEntity.sb_no = box.Text.PadLeft(4, '0');
                    }
                    // Dependent fields are recomputed only after the single-field check passes.
                    if (CheckValue(box.Name, box.Text, false, null, false))
                    {
                        UnionFiled(box.Name, box.Text);
                    }
                }
                else if (paras.Sender is DefinedComboBox)
                {
                    var box = (DefinedComboBox)paras.Sender;
                    if (CheckValue(box.Name, box.Text, false, null, false))
                    {
                        UnionFiled(box.Name, box.Text);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "失去焦点或回车事件");
            }
        }

        /// <summary>
        /// Dispatches on the control name. Names that are not listed, including every combo name
        /// not among the cases, trigger nothing.
        /// </summary>
        private void UnionFiled(string filedName, string filed)
        {
            switch (filedName)
            {
                case "sk_date":
                    detailBll.CheckShSbYm(TableName, DataEntity, DataGridTwoItemsSource, ErroEntity, true, false);
                    break;
                case "htsk_no":
                    detailBll.CheckAndUnionHtskHtno("htsk_no", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
                    detailBll.UnionSyyk_sb_lj_amt_fv(TableName, DataEntity);
                    break;
                case "bicode":
                    // Fills biname and the exchange rates from the typed currency code.
                    yf_Ybhl();
                    break;
                case "yb_hl":
                    detailBll.UnionYbamt(TableName, DataEntity);
                    break;
                case "yb_amt":
                    detailBll.UnionYbamt(TableName, DataEntity);
                    detailBll.CheckAndUnionYbhl(TableName, BI_code, "ye_hl", DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "yb_rmbamt":
                    detailBll.CheckAndUnionHtysRmbamt(TableName, "yb_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "usd_hl":
                    detailBll.UnionYfsjsbUsdhl(DataEntity);
                    break;
                case "hl":
                    detailBll.CheckAndUnionHtysRmbamt(TableName, "hl", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "rmbamt":
                    detailBll.CheckAndUnionHtysRmbamt(TableName, "rmbamt", KeyFiled, KeyValue, DataEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "hl_rmbamt":
                    detailBll.CheckAndUnionHtskHtno("hl_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
                    break;
                case "gb":
                    // The country name is refreshed first, so the check that follows sees the
                    // current name.
                    yf_Gbname();
                    detailBll.CheckAndUnionHtskHtno("gb", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, ErroEntity, DataGridTwoItemsSource, true, false);
                    break;
            }
        }

        private void yf_Ybhl()
        {
            // A code with no row in the currency table clears biname and yb_hl and stops there.
            var rows = BI_code.AsEnumerable().Where(row => row["bicode"].Equals(DataEntity.bicode));
            if (rows.Count() == 0)
            {
                DataEntity.biname = string.Empty;
                DataEntity.yb_hl = 0;
                return;
            }

            DataEntity.biname = rows.First()["biname"].ToString();
            // A non-zero yb_hl for the same currency is treated as already entered or already
            // fetched and is kept, so retyping the same currency does not overwrite a rate the
            // user changed by hand.
            if (DataEntity.yb_hl != 0 && string.Equals(DataEntity.bicode, _ybhlBicode))
            {
                return;
            }
            _ybhlBicode = DataEntity.bicode;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The bank-rate lookup is filtered by the sk_date month and the currency. A missing
            // sk_date gives an empty month filter.
            dic.Add("sk_date", DataEntity.sk_date.HasValue ? DataEntity.sk_date.Value.ToString("yyyyMM") : "");
            dic.Add("bicode", DataEntity.bicode);
            DataTable dt = dal.SelectFromTableName("ExchIntBankMaintainI_SC", dic);
            if (dt.Rows.Count > 0)
            {
                DataEntity.yb_hl = CommonFunctions.ToDecimal(dt.Rows[0]["usd_hl"].ToString());
            }
            else
            {
                // When the bank-rate table has no row, the hl column of the Currency_code row is
                // used instead.
                DataEntity.yb_hl = CommonFunctions.ToDecimal(rows.First()["hl"].ToString());
            }

            // An existing USD rate is kept. Only a zero rate is fetched for sb_ym.
            if (DataEntity.usd_hl != 0)
            {
                return;
            }
            DataEntity.usd_hl = detailBll.GetUsdhl(DataEntity.sb_ym);
        }

        /// <summary>
        /// Checks all value.
        /// </summary>
        protected override void CheckAllValue()
        {
            // Runs every field check plus the cross-field checks. Several of them are the same
            // helpers UnionFiled calls, here with their last two flags reversed.
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.SChtsk_infoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, true, null);
            detailBll.CheckSbym("sk_date", DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, (object)ErroEntity, _filedsInfo);
            detailBll.CheckScShFlag(DataEntity, DataGridOneItemsSource, ErroEntity);
            detailBll.Checkfqls_sb_ym_fv("sk_date", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            detailBll.Checklsjh_sb_ym_fv(DataGridTwoItemsSource);
            detailBll.Checkfqtms_sb_ym_fv("sk_date", DataEntity.sb_ym, DataGridOneItemsSource, ErroEntity);
            detailBll.CheckSsYear(DataEntity, DataGridOneItemsSource, ErroEntity);
            // These checks fill ErroEntity and read DataGridOneItemsSource and
            // DataGridTwoItemsSource.
            detailBll.CheckAndUnionHtskHtno("htsk_no", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, (object)ErroEntity, DataGridTwoItemsSource, true, false);
            detailBll.CheckCode(BI_code, "bicode", "Code", DataEntity.bicode, "bicode", DataGridOneItemsSource, ErroEntity);
            detailBll.CheckAndUnionYbhl(TableName, BI_code, "ye_hl", DataEntity, DataGridTwoItemsSource, false, true);
            detailBll.CheckAndUnionHtysRmbamt(TableName, "yb_rmbamt", KeyFiled, KeyValue, _dataEntity, base.DataGridTwoItemsSource, false, true);
            detailBll.CheckAndUnionHtysRmbamt(TableName, "hl", KeyFiled, KeyValue, _dataEntity, DataGridTwoItemsSource, false, true);
            detailBll.CheckAndUnionHtysRmbamt(TableName, "rmbamt", KeyFiled, KeyValue, _dataEntity, DataGridTwoItemsSource, false, true);
            detailBll.CheckAndUnionHtskHtno("hl_rmbamt", KeyFiled, KeyValue, DataEntity, DataGridOneItemsSource, (object)ErroEntity, DataGridTwoItemsSource, false, true);
            detailBll.CheckCode(SB_code, "gb", "gbcode", DataEntity.gbcode, "gb", DataGridOneItemsSource, ErroEntity);
        }

        /// <summary>
        /// Submits this instance.
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic;
                bool isok = false;
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "2";
                }
                // Any value in DataEntity that has no matching entry in DataTableColNames is left
                // out of the dictionary.
                dic = base.GetDataDic(DataEntity, DataTableColNames);
                isok = false;
                // When editing, the key is forced into the dictionary and the row is updated.
                // Otherwise the htsk_ID set in Initial is added and the row is inserted; the
                // insert counts as successful only when it affects more than zero rows.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    isok = dal.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    dic.Add(KeyFiled, DataEntity.htsk_ID);
                    isok = dal.InsertData(dic, TableName) > 0;
                }

                if (isok)
                {
                    // The list view is refreshed only after a successful save, and it receives
                    // KeyValue, which is empty for an insert.
                    TaxableServicesViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown with the exception message; they are not rethrown,
                // so the caller does not see the failure.
                CommonFunctions.WriteExceptionLog(ex, "提交数据");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
    }
}
