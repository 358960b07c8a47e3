/*
 * Backs the add-or-update form for one hdqk_info record. The constructor sets the table, entity
 * and key names and loads the column list and field metadata. Initial either loads the record
 * being edited or prepares a new one, which may start from a previous record. CheckAllValue fills
 * the error lists and the ErrorEntity flags. Submit inserts or updates the row and refreshes
 * DetailCollectingViewModel.instance, while LostFocusCommond formats and checks single fields as
 * the user types or leaves a box.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using ElraDor.WPFWindow;
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;
using EvmeBex;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Windows.Input;
using System.Windows.Controls;
using DetailEntities;
using DetailEntities.WM;
using System.Globalization;
using DradaZo;
using ElraDor.Interactivity;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdDocumentConfirmationViewModel : AddUpdBaseVM
    {
        #region Fields

        /// <summary>
        /// Used for the column list, the queries and the insert and update calls; _bizdetail only
        /// supplies the field metadata.
        /// </summary>
        DataBizLogic _biz = new DataBizLogic();
        DetailCollectionBizLogic _bizdetail = new DetailCollectionBizLogic();
        /// <summary>
        /// Column names read from the table in the constructor; Submit passes them to GetDataDic to
        /// build the saved dictionary.
        /// </summary>
        List<string> _fileds;


        private bool _isDeclare;
        private hdqk_info _dataEntity;
        private WMHdqkInfoIsErrorEntity _errorEntity;

        /// <summary>
        /// Three status options exposed through BottomCollectionHwsx; no shown code picks a
        /// default, so BottomCollectionSelectedItemHwsx starts null.
        /// </summary>
        private List<StringValue> _BottomCollection = new List<StringValue>()
        {
            new StringValue{ Value = "待审核"},
            new StringValue{ Value = "已审核"},
            new StringValue{ Value = "未通过"}
        };

        /// <summary>
        /// When false, Submit stamps sb_flag with "HW_RKDJ" before saving; when true, sb_flag is
        /// saved as it stands.
        /// </summary>
        public bool isDeclare
        {
            get
            {
                return _isDeclare;
            }
            set
            {
                _isDeclare = value;
            }
        }
        /// <summary>
        /// Raises change notification so bound controls refresh when the whole entity is replaced.
        /// </summary>
        public hdqk_info DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// CheckAllValue assigns a fresh instance on each run, so flags from an earlier run do not
        /// carry over.
        /// </summary>
        public WMHdqkInfoIsErrorEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public List<StringValue> BottomCollectionHwsx
        {
            get { return _BottomCollection; }
            set
            {
                _BottomCollection = value;
                RaisePropertyChanged("BottomCollectionHwsx");
           
            }
        }

        private StringValue _SelectBottomCollection;

        public StringValue BottomCollectionSelectedItemHwsx
        {
            get { return _SelectBottomCollection; }
            set {
                _SelectBottomCollection = value;
                RaisePropertyChanged("BottomCollectionSelectedItemHwsx");
            }
        }


        #endregion

        public AddUpdDocumentConfirmationViewModel()
            : base()
        {
            TableName = "hdqk_info";
            EntityName = "hdqk_info";
            KeyFiled = "hdqk_ID";
            // Fields handed to ResetDataEntiyValue when Initial starts a new record from a
            // previous one.
            continueFields = new string[] { "sb_no", "sb_seqno", "charge_mode", "qypm", "clearance_mode","trans_mode", "trs_way", "source", "fqpm", "sb_pc","sb_flag", "sb_remark" };

            IsAllEnabled = true;
            ErrorEntity = new WMHdqkInfoIsErrorEntity();
            // TableName must already be set, since both lookups use it.
            _fileds = _biz.GetTableColNames(TableName);

            // Keyed by control name; LostFocusCommond looks up the sender's Name here.
            _filedsInfo = _bizdetail.LoadEntitiesDictionary(EntityName, TableName);
        }

        public override void Initial()
        {
            // Edit mode takes the first row returned for KeyValue and returns early, so its ID and
            // dates are kept.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _biz.QueryEntityByColum<hdqk_info>(TableName, KeyFiled, KeyValue)[0];
                return;
            }

            // New record: with no entity yet, the record named by LastKeyValue is used as a
            // starting point.
            if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
            {
                // A LastKeyValue that matches no row gives a new record.
                DataEntity = _biz.QueryEntityByColum<hdqk_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
            }

            if (DataEntity == null)
            {
                DataEntity = new hdqk_info();
                // Six-digit year and month, the form CheckDeclareMonth parses.
                DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
            }
            else
            {
                ResetDataEntiyValue(DataEntity, continueFields);
            }

            // Blank and copied records both get a fresh ID and today's dates; the round trip
            // through a date string sets the time to midnight.
            DataEntity.hdqk_ID = Guid.NewGuid().ToString();
            DataEntity.fhdate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
            DataEntity.hddate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic;
                //保存前分别打上子界面的标识
                if (!isDeclare)
                    DataEntity.sb_flag = "HW_RKDJ";

                // Built before the key is set, so the key written below wins over any value in the
                // dictionary.
                dic = GetDataDic(DataEntity, _fileds);

                bool ret = false;
                // An empty KeyValue means insert; key and both dates are written into the
                // dictionary explicitly.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = DataEntity.hdqk_ID;
                    dic["fhdate"] = DataEntity.fhdate;
                    dic["hddate"] = DataEntity.hddate;
                    ret = _biz.InsertData(dic, TableName) > 0;
                }
                else
                {
                    // Updates match on KeyValue rather than on DataEntity.hdqk_ID.
                    dic[KeyFiled] = KeyValue;
                    ret = _biz.UpdateData(dic, TableName, KeyFiled);
                }

                if (ret)
                {
                    // Runs only after a successful save and passes KeyValue, which is empty for a
                    // new record.
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown to the user, not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }


        protected override void CheckAllValue()
        {
            // Both lists are cleared first so messages from earlier runs do not pile up.
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            ErrorEntity = new WMHdqkInfoIsErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
            // Zero and negative amounts are both flagged.
            if (DataEntity.ts_amt <= 0)
            {
                DataGridOneItemsSource.Add("申报金额不能为零");
                ErrorEntity.ts_amt = true;
            }
            CheckDeclareMonth();
        }

        private void OnValueChecked(string fieldName, string fieldValue)
        {

        }


        /// <summary>
        /// Checks sb_ym: a value that is not six characters is skipped without a message; one that
        /// does not parse as yyyyMM is flagged. A year after next year is flagged, so in year Y a
        /// value in Y+1 passes and one in Y+2 fails. A year before 2000 is also flagged.
        /// </summary>
        private void CheckDeclareMonth()
        {
            DateTime t;
            if (DataEntity.sb_ym.Length != 6)
            {
                return;
            }
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, DateTimeStyles.None, out t))
            {
                DataGridOneItemsSource.Add("申报年月格式错误");
                ErrorEntity.sb_ym = true;
                return;
            }
            if (t.Year > DateTime.Now.Year + 1)
            {
                DataGridOneItemsSource.Add(string.Format("申报年月不能大于{0}年", DateTime.Now.ToString("yyyy年")));
                ErrorEntity.sb_ym = true;
            }
            if (t.Year < 2000)
            {
                DataGridOneItemsSource.Add("申报年月格式错误");
                ErrorEntity.sb_ym = true;
            }
        }

        #region Event

        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new command; only TextBox senders are
                // handled, and each box's Name must match a field key.
                return new RelayCommand<ExCommandParameter>((param) =>
                {
                    try
                    {
                        if (param.Sender is TextBox)
                        {
                            var sender = (TextBox)param.Sender;
                            // Formatting runs only for TextChanged events, while padding and
                            // checking run for any event.
                            if (param.EventArgs.GetType() == typeof(TextChangedEventArgs))
                            {
                                SetFormatValue(DataEntity, sender, _filedsInfo[((FrameworkElement)sender).Name]);
                            }
                            if (((FrameworkElement)sender).Name.Equals("sb_no"))
                            {
                                if (!string.IsNullOrWhiteSpace(sender.Text))
                                {
                                    // Left-pads with zeros to four characters, so "7" becomes
                                    // "0007"; longer text is kept as is.
                                    DataEntity.sb_no = sender.Text.PadLeft(4, '0');
                                }
                            }
                            else if (((FrameworkElement)sender).Name.Equals("sb_pc"))
                            {
                                if (!string.IsNullOrWhiteSpace(sender.Text))
                                {
                                    // Same padding to two characters, so "3" becomes "03".
                                    DataEntity.sb_pc = sender.Text.PadLeft(2, '0');
                                }
                            }
                            // Validates the single field named by the control.
                            if (CheckValue(((FrameworkElement)sender).Name, sender.Text, false, null, false))
                            {
                                OnValueChecked(((FrameworkElement)sender).Name, sender.Text);
                            }
                        }
                    
                    }
                    catch (Exception ex)
                    {
                        // Errors here are only logged, with no message box, unlike Submit.
                        CommonFunctions.WriteExceptionLog(ex, "");
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// Wraps a string so list items can bind to Value.
        /// </summary>
        public class StringValue
        {
            string _Value;
            public string Value
            {
                get { return _Value; }
                set { _Value = value; }
            }

        }
    }
}
