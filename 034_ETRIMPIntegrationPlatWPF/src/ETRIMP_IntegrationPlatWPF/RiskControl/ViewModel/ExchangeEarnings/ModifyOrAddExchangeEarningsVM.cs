/*
 * Backs an add/edit form for one exchange-earnings record (cksh_erp) whose drop-downs for
 * contract, method and currency copy the chosen item's fields straight into DataEntity. Initial
 * loads the record when KeyValue is set, or prepares a new one when it is blank. Submit then
 * inserts under a new GUID key or updates, and announces the saved entity to listeners.
 * CheckAllValue fills the error and warning lists before saving. Picking a tab loads rows tied to
 * the chosen contract id, and text box events recompute the RMB amount from the original amount
 * and rate.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.ExchangeEarnings
{
    /// <summary>
    /// KeyValue, KeyFiled, TableName, _bizLogic, _filedsInfo and the two error lists are not
    /// declared here and are used as inherited from RCAddUpdBaseViewModel.
    /// </summary>
    public class ModifyOrAddExchangeEarningsVM : RCAddUpdBaseViewModel
    {
        #region
        /// <summary>
        /// The record being edited. The selection setters below write into it without a null check,
        /// so it must exist before any drop-down selection is bound.
        /// </summary>
        private cksh_erp dataEntity;
        public cksh_erp DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Per-field error flags. CheckAllValue replaces the instance on every run, so flags from
        /// an earlier check do not carry over.
        /// </summary>
        private cksh_erpErrorEntity errorEntity;
        public cksh_erpErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                this.errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }
        #endregion
        #region
        //绑定合同编号下拉框
        private ObservableCollection<xmht> htBianHaoCollection;
        /// <summary>
        /// Contracts for the contract drop-down. The chosen one supplies ht_id, which filters every
        /// tab query and the remaining-amount check.
        /// </summary>
        public ObservableCollection<xmht> BottomCollectionWS
        {
            get { return htBianHaoCollection; }
            set { htBianHaoCollection = value; RaisePropertyChanged("BottomCollectionWS"); }
        }

        private ObservableCollection<cksh_erp> bottomCollectionJh;
        public ObservableCollection<cksh_erp> BottomCollectionJhfsWS
        {
            get { return bottomCollectionJh; }
            set { bottomCollectionJh = value; RaisePropertyChanged("BottomCollectionJhfsWS"); }
        }

        /// <summary>
        /// Set when tab 1 loads, to the contract whose xmht_id equals DataEntity.ht_id, with its
        /// bi_dm overwritten to USD.
        /// </summary>
        private xmht xmhtDataEntity;
        public xmht xmht_DataEntity
        {
            get { return xmhtDataEntity; }
            set
            {
                xmhtDataEntity = value;
                RaisePropertyChanged("xmht_DataEntity");
            }
        }

        private xmht htSelectedItem;
        public xmht BottomCollectionSelectedItemXmht_no
        {
            get { return htSelectedItem; }
            set
            {
                // Copies the contract's id, number and name into the record, or blanks all three
                // when the selection is cleared, so the record never keeps half of an old
                // contract.
                htSelectedItem = value;
         
                if (htSelectedItem != null)
                    DataEntity.ht_id = htSelectedItem.xmht_id;
                else
                    DataEntity.ht_id = string.Empty;

                if (htSelectedItem != null)
                {
                    DataEntity.ht_num = htSelectedItem.xmht_no;
                }
                else
                {
                    DataEntity.ht_num = string.Empty;
                }

                if (htSelectedItem != null)
                {
                    DataEntity.ht_mc = htSelectedItem.ht_mc;
                }
                else
                {
                    DataEntity.ht_mc = string.Empty;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemXmht_no");
            }
        }

        private cksh_erp jh_TypeSource;

        public cksh_erp BottomCollectionSelectedItemJh_type
        {
            get { return jh_TypeSource; }
            set
            {
                // Same pattern as the contract selection: the method code and its display name are
                // both copied, or both reset to empty.
                jh_TypeSource = value;

                if(jh_TypeSource != null)
                    DataEntity.jh_type = jh_TypeSource.jh_type;
                else
                    DataEntity.jh_type = string.Empty;

                if (jh_TypeSource != null)
                {
                    DataEntity.jhfsname = jh_TypeSource.jhfsname;
                }
                else
                {
                    DataEntity.jhfsname = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemJh_type");
            }
        }
        #endregion
       

        #region
        private bool isInital;
        /// <summary>
        /// Declared with new, so it hides the inherited member of the same name. Initial sets it
        /// true for the duration of the load.
        /// </summary>
        public new bool _isInital
        {
            set { isInital = value; }
            get { return isInital; }
        }
        #endregion
        #region
        private ObservableCollection<ParentClass> yQCollection;
        public ObservableCollection<ParentClass> YqCollection
        {
            get { return yQCollection; }
            set
            {
                yQCollection = value;
                this.RaisePropertyChanged("YqCollection");
            }
        }

        private ObservableCollection<ParentClass> declarationsCollection;
        public ObservableCollection<ParentClass> DeclarationsCollectionBG
        {
            get { return declarationsCollection; }
            set
            {
                declarationsCollection = value;
                this.RaisePropertyChanged("DeclarationsCollectionBG");
            }
        }
        
        
        //默认第一个TAB选中
        private int tabSelectIndex = 0;
        /// <summary>
        /// Setting the index loads that tab's data synchronously before the change is raised. Index
        /// 0 loads nothing, because LoadTabChildData has no case for it.
        /// </summary>
        public int TabSelectIndex
        {
            get
            {
                return tabSelectIndex;
            }
            set
            {
                tabSelectIndex = value;
                LoadTabChildData(tabSelectIndex);
                RaisePropertyChanged("TabSelectIndex");
            }
        }
        private string xmhtNo;
        public string xmht_no
        {
            get
            {
                return xmhtNo;
            }
            set
            {
                xmhtNo = value;
                RaisePropertyChanged("xmht_no");
            }
        }
        #endregion
        private ObservableCollection<CurrencyType> currencyCollection;
        public ObservableCollection<CurrencyType> BottomCollectionBZ
        {
            get { return currencyCollection; }
            set { currencyCollection = value; RaisePropertyChanged("BottomCollectionBZ"); }
        }
        private CurrencyType currencyCollectionSelectedItem;
        public CurrencyType BottomCollectionSelectedItemBZ
        {
            get { return currencyCollectionSelectedItem; }
            set
            {
                // Keeps the record's currency code and name paired with the chosen CurrencyType,
                // and blanks both when nothing is chosen.
                currencyCollectionSelectedItem = value;

                if (currencyCollectionSelectedItem != null)
                    DataEntity.sh_bicode = currencyCollectionSelectedItem.bicode;
                else
                    DataEntity.sh_bicode = string.Empty;

                if (currencyCollectionSelectedItem != null)
                    DataEntity.sh_biname = currencyCollectionSelectedItem.biname;
                else
                    DataEntity.sh_biname = string.Empty;

                this.RaisePropertyChanged("BottomCollectionSelectedItemBZ");
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand that passes the view's event parameter to
            // dealKeyValueChanged.
            get { return new RelayCommand<ExCommandParameter>(dealKeyValueChanged); }
        }


        #region
        /// <summary>
        /// Column names are fetched first because Submit builds its data dictionary from them, so
        /// Initial must run before any submit.
        /// </summary>
        public override void Initial()
        {
            //列名
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new cksh_erpErrorEntity();

            //新增（没有主键）
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // A blank or whitespace KeyValue means add mode. An existing DataEntity is kept
                // and passed to ResetDataEntiyValue with continueFields instead of being replaced.
                if (DataEntity == null)
                {
                    DataEntity = new cksh_erp();
                }
                else
                {
                    //固定在主合同的值
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // New records start in US dollars. Only the two entity fields are set here, not
                // the currency drop-down selection.
                DataEntity.sh_biname = "美元";
                DataEntity.sh_bicode = "USD";
            }
            //修改（有主键）
            else
            {
                // Edit mode takes the first row of the key lookup, so a key matching no row throws
                // at the [0] index.
                DataEntity = _bizLogic.QueryEntityByColum<cksh_erp>(TableName, KeyFiled, KeyValue)[0];
            }

            // The same nine field entries get IsFixedValue set to "1" in both add and edit mode.
            _filedsInfo["xm_no"]["IsFixedValue"] = "1";
            _filedsInfo["shks_date"]["IsFixedValue"] = "1";
            _filedsInfo["sh_bicode"]["IsFixedValue"] = "1";
            _filedsInfo["sh_ex_hl"]["IsFixedValue"] = "1";
            _filedsInfo["shjs_date"]["IsFixedValue"] = "1";
            _filedsInfo["ht_num"]["IsFixedValue"] = "1";
            _filedsInfo["ht_mc"]["IsFixedValue"] = "1";
            _filedsInfo["sh_biname"]["IsFixedValue"] = "1";
            _filedsInfo["sh_yb_hl"]["IsFixedValue"] = "1";

            // Cleared only if everything above succeeded. An exception earlier leaves _isInital
            // true.
            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                // Builds the column/value map from DataEntity using the names read in Initial.
                Dictionary<string, object> data = GetDataDic(DataEntity, listColNames);
                string oldKeyValue = KeyValue;
                //id主键为空则为增加，不为空则是修改
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Insert path. The key is a 32-hex-digit GUID without hyphens, and pid (the
                    // contract id) and bi_dm (the currency code) are added as extra columns.
                    string newKeyValue = Guid.NewGuid().ToString("N");
                    data.Add(KeyFiled, newKeyValue);
                    data.Add("pid", DataEntity.ht_id);
                    data.Add("bi_dm", DataEntity.sh_bicode);
                    _bizLogic.InsertData(data, TableName);
                    // KeyValue changes only after InsertData returns. A failed insert therefore
                    // leaves the form in add mode, and a retry inserts again with a new GUID.
                    KeyValue = newKeyValue;
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                }
                else
                {
                    // Update path. The key is assigned through the indexer, so an existing entry
                    // is overwritten; pid is added, but bi_dm is not.
                    data[KeyFiled] = KeyValue;
                    data.Add("pid", DataEntity.ht_id);
                    _bizLogic.UpdateData(data, TableName, KeyFiled);
                }
                // The queued entity is announced with oldKeyValue, which is blank for an insert
                // and equals the current key for an update, letting listeners tell the two apart.
                cksh_erp entity = CommonFunctions.GetCopyObject<cksh_erp>(DataEntity);
                ChangedDatas.Add(entity);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(entity, oldKeyValue));
            }
            catch (Exception exception)
            {
                // Logged and rethrown, so the caller still sees the failure and nothing is queued.
                CommonFunctions.WriteExceptionLog(exception, "ModifyOrAddExchangeEarningsVM");
                throw;
            }
        }
        
        
        protected override void CheckAllValue()
        {
            ErrorEntity = new cksh_erpErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // A start date later than the end date adds a message and flags shks_date.
            if (DataEntity.shks_date > DataEntity.shjs_date)
            {
                base.DataGridOneItemsSource.Add("收汇开始日期不能大于收汇结束日期");
                ErrorEntity.shks_date = true;
            }

            if (BottomCollectionSelectedItemXmht_no != null)
            {
                // Compares the contract total with this amount plus GetSumShAmt for the contract
                // and key. Example: je 5000, sum 3000, entered 2500 gives 5500 > 5000, so
                // sh_yb_amt is flagged. The check is skipped when no contract is selected.
                if (BottomCollectionSelectedItemXmht_no.je < DataEntity.sh_yb_amt + _bizLogic.GetSumShAmt(DataEntity.ht_id, KeyValue))
                {
                    base.DataGridOneItemsSource.Add("收汇金额超过合同剩余金额");
                    ErrorEntity.sh_yb_amt = true;
                }
            }

            // The rate is per 100 units: 1000 at 650 should give 6500.00. A mismatch goes only to
            // the second grid and sets no error flag.
            if (DataEntity.sh_rmb_amt != Math.Round(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2))
            {
                dataGridTwoItemsSource.Add("人民币金额与原币金额按汇率折算的结果不一致");
            }
        }



        /// <summary>
        ///     根据tab的值加载内容
        /// </summary>
        /// <param name="index"></param>
        private void LoadTabChildData(int index)
        {
            // Queries run on the calling thread, and only the copy into the bound collection and
            // the page count are marshalled to the UI dispatcher.
            try
            {
                int totalPage = 0;
                ObservableCollection<ParentClass> childCollection = new ObservableCollection<ParentClass>();
                switch (index)
                {
                    case 1:
                        // Looks up the header contract by ht_id and forces its currency to USD
                        // before loading the pid-filtered xmht_bgb page.
                        ObservableCollection<xmht> xmhtCollection = new ObservableCollection<xmht>(
                            _bizLogic.QueryData<xmht>("xmht_id = '" + EscapeSqlValue(DataEntity.ht_id) + "'"));
                        if (xmhtCollection != null && xmhtCollection.Count > 0)
                        {
                            xmht_DataEntity = xmhtCollection[0];
                            xmht_DataEntity.bi_dm = "USD";
                        }
                        childCollection = new ObservableCollection<ParentClass>(
                            _bizLogic.QueryAndPagingGroupBy<xmht_bgb>("xmht_bgb", InputCollection(), null, PageSize, PageCurrent, out totalPage, null));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            DataGridQuickUpdate.CopyCollection(DeclarationsCollectionBG, childCollection);
                            //设置总页数
                            NMax = totalPage;
                        }));
                        break;
                    // Sub-contract rows for the same pid go into DeclarationsCollection.
                    case 2:
                        childCollection = new ObservableCollection<ParentClass>(
                            _bizLogic.QueryAndPagingGroupBy<fbht>("fbht", InputCollection(), null, PageSize, PageCurrent, out totalPage, null));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            DataGridQuickUpdate.CopyCollection(DeclarationsCollection, childCollection);
                            //设置总页数
                            NMax = totalPage;
                        }));
                        break;
                    // Extension rows (xmht_yqb) for the same pid go into YqCollection.
                    case 3:
                        childCollection = new ObservableCollection<ParentClass>(
                            _bizLogic.QueryAndPagingGroupBy<xmht_yqb>("xmht_yqb", InputCollection(), null, PageSize, PageCurrent, out totalPage, null));
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            DataGridQuickUpdate.CopyCollection(YqCollection, childCollection);
                            //设置总页数
                            NMax = totalPage;
                        }));
                        break;
                }
            }
            catch (Exception exception)
            {
                // Logged and swallowed, so a failed load leaves the tab's previous rows and page
                // count in place.
                CommonFunctions.WriteExceptionLog(exception, "ModifyOrAddExchangeEarningsVM");
            }
        }
        /// <summary>
        ///     TAB的CHILD数据
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            // Yields pid = '<ht_id>' with quotes doubled. A null ht_id concatenates as empty,
            // giving pid = ''.
            StringBuilder sql = new StringBuilder();
            sql.Append("pid = '" + EscapeSqlValue(DataEntity.ht_id) + "'");
            return sql.ToString();
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote, so ab'c becomes ab''c inside the literal; null passes
            // through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 失去焦点后，值同步
        /// <summary>
        /// 文本框失去焦点后，值同步
        /// </summary>
        private new void dealKeyValueChanged(ExCommandParameter parameter)
        {
            try
            {
                // Senders other than a TextBox are ignored.
                if (parameter.Sender is TextBox)
                {
                    var sender = (TextBox)parameter.Sender;//产生事件的控件对象

                    if (sender != null)
                    {
                        // The control's Name serves as the field key: it picks the amount to
                        // recompute here and the _filedsInfo entry used for formatting.
                        CalculateRmbAmount(sender.Name, sender.Text.Trim());
                    }

                    // Formatting runs only for TextChanged events, while recomputation runs for
                    // every TextBox event routed here.
                    if (parameter.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, sender, _filedsInfo[sender.Name]);
                    }
                }
            }
            catch(Exception exception)
            {
                // Logged and swallowed, so a bad field name or value never escapes the UI event.
                CommonFunctions.WriteExceptionLog(exception, "dealKeyValueChanged");
            }
        }
        #region
        private void CalculateRmbAmount(string strJe, string strJeDX)
        {
            // Recomputes from DataEntity's current values only when both amount and rate are
            // positive, so a zero in either keeps the previous RMB figure. Example: 250.50 at
            // 712.34 gives 178441.17 / 100 = 1784.4117, rounded to 1784.41.
            if (strJe == "sh_yb_amt")
            {
                if (DataEntity.sh_yb_amt > 0)
                {
                    if (DataEntity.sh_yb_hl > 0)
                    {
                        DataEntity.sh_rmb_amt = Math.Round(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2);
                    }
                }
            }

            // A rate edit uses the same formula as an amount edit, so either change brings the RMB
            // amount in line with the check in CheckAllValue.
            if (strJe == "sh_yb_hl")
            {
                if (DataEntity.sh_yb_hl > 0)
                {
                    if (DataEntity.sh_yb_amt > 0)
                    {
                        DataEntity.sh_rmb_amt = Math.Round(DataEntity.sh_yb_amt * DataEntity.sh_yb_hl / 100, 2);
                    }
                }
            }
        }

        #endregion

        #endregion
    }

}
