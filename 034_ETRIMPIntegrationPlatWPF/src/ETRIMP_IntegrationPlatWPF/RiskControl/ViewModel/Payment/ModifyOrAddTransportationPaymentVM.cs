/*
 * View model for the form that creates or edits a single ysxy_fkd payment record and validates it
 * before saving. Initial runs first: a blank KeyValue means a new record with a generated
 * year-month number, and a set KeyValue means the record is loaded for editing. Picking an
 * agreement or payment method in the combo boxes copies that item's fields into DataEntity.
 * CheckAllValue records errors in ErrorEntity and DataGridOneItemsSource. Submit inserts under a
 * new GUID or updates by key, using the column list that Initial loaded, then publishes a copy of
 * the saved entity.
 */
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddTransportationPaymentVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// True only while Initial is running, including while InitialCombox fills the combo
        /// collections.
        /// </summary>
        public bool _isInital { get; set; }
        private ysxy_fkd _DataEntity;
        public ysxy_fkd DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        private ysxy_fkdErrorEntity _ErrorEntity;
        public ysxy_fkdErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set { _ErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        private ObservableCollection<ysxy> _BottomCollectionWS;
        public ObservableCollection<ysxy> BottomCollectionWS
        {
            get { return _BottomCollectionWS; }
            set
            {
                _BottomCollectionWS = value;
                RaisePropertyChanged("BottomCollectionWS");
            }
        }

        /// <summary>
        /// Selected agreement. Setting it copies the agreement's fields into DataEntity, and
        /// setting it to null blanks those fields and zeroes je.
        /// </summary>
        private ysxy _BottomCollectionSelectedItemXy_no;
        public ysxy BottomCollectionSelectedItemXy_no
        {
            get { return _BottomCollectionSelectedItemXy_no; }
            set
            {
                _BottomCollectionSelectedItemXy_no = value;
                if (_BottomCollectionSelectedItemXy_no != null)//选中后才能赋值
                {
                    DataEntity.ysxy_id = _BottomCollectionSelectedItemXy_no.ysxy_id;
                    DataEntity.xy_no = _BottomCollectionSelectedItemXy_no.xy_no;
                    DataEntity.xy_mc = _BottomCollectionSelectedItemXy_no.xy_mc;
                    DataEntity.ht_mc = _BottomCollectionSelectedItemXy_no.ht_mc;
                    DataEntity.khh = _BottomCollectionSelectedItemXy_no.khh;
                    DataEntity.acc_no = _BottomCollectionSelectedItemXy_no.acc_no;
                    DataEntity.gxht_no = _BottomCollectionSelectedItemXy_no.gxht_no;
                    DataEntity.hdxy_id = _BottomCollectionSelectedItemXy_no.hdxy_id;
                    DataEntity.hd_mc = _BottomCollectionSelectedItemXy_no.hd_mc;
                    DataEntity.nsrdj_no = _BottomCollectionSelectedItemXy_no.nsrdj_no;
                    DataEntity.xmht_id = _BottomCollectionSelectedItemXy_no.xmht_id;
                    DataEntity.xmht_no = _BottomCollectionSelectedItemXy_no.xmht_no;
                    DataEntity.ht_mc2 = _BottomCollectionSelectedItemXy_no.xmht_mc;
                    // Only a new record takes the agreement's remaining amount syje as its amount;
                    // an existing record keeps its stored je.
                    if (string.IsNullOrWhiteSpace(KeyValue))
                    {
                        DataEntity.je = _BottomCollectionSelectedItemXy_no.syje;//合同UID带入的是剩余金额
                    }
                    DataEntity.nsrdj_no = _BottomCollectionSelectedItemXy_no.nsrdj_no;
                    DataEntity.gxht_no = _BottomCollectionSelectedItemXy_no.gxht_no;
                    DataEntity.xmht_no = _BottomCollectionSelectedItemXy_no.xmht_no;
                }
                else
                {
                    DataEntity.ysxy_id = string.Empty;
                    DataEntity.xy_no = string.Empty;
                    DataEntity.xy_mc = string.Empty;
                    DataEntity.ht_mc = string.Empty;
                    DataEntity.khh = string.Empty;
                    DataEntity.acc_no = string.Empty;
                    DataEntity.gxht_no = string.Empty;
                    DataEntity.hdxy_id = string.Empty;
                    DataEntity.hd_mc = string.Empty;
                    DataEntity.nsrdj_no = string.Empty;
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                    DataEntity.ht_mc2 = string.Empty;
                    DataEntity.je = 0;
                    DataEntity.nsrdj_no = string.Empty;
                    DataEntity.gxht_no = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemXy_no");
            }
        }

        private ObservableCollection<dm_fkfs> _ZffsCollection;
        public ObservableCollection<dm_fkfs> ZffsCollection
        {
            get { return _ZffsCollection; }
            set
            {
                _ZffsCollection = value;
                RaisePropertyChanged("ZffsCollection");
            }
        }

        private dm_fkfs _ZffsSelectedItem;
        public dm_fkfs ZffsSelectedItem
        {
            get { return _ZffsSelectedItem; }
            set
            {
                _ZffsSelectedItem = value;
                // Copies the payment method code and name into DataEntity, or blanks both when the
                // selection is cleared.
                if (_ZffsSelectedItem != null)//选中后才能赋值
                {
                    DataEntity.fkfs = _ZffsSelectedItem.fkfs_dm;
                    DataEntity.fkfs_mc = _ZffsSelectedItem.fkfs_mc;
                }
                else
                {
                    DataEntity.fkfs = string.Empty;
                    DataEntity.fkfs_mc = string.Empty;
                }
                RaisePropertyChanged("ZffsSelectedItem");
            }
        }

        /// <summary>
        /// Amount the record had when it was loaded for editing. CheckAllValue adds it back to the
        /// remaining amount, and it stays 0 for a new record.
        /// </summary>
        private decimal oldje;
        //重写失去焦点LostFocus命令事件，失去焦点后进行判断
        private static Action<ExCommandParameter> ExcuteMethod;
        /// <summary>
        /// The delegate is cached in a static field, so every instance shares it, while each read
        /// of this property wraps it in a new RelayCommand.
        /// </summary>
        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                if (ExcuteMethod == null)
                {
                    ExcuteMethod = new Action<ExCommandParameter>(LostFocusCommand);
                }
                return new RelayCommand<ExCommandParameter>(ExcuteMethod);
            }
        }
        #region 重写的方法
        /// <summary>
        /// listColNames must be loaded here before Submit, because GetDataDic uses it to build the
        /// saved columns.
        /// </summary>
        public override void Initial()
        {
            //获取当前控件的所有控件名
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ysxy_fkdErrorEntity();
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new ysxy_fkd();
                }
                else
                {
                    // A reused entity is reset by ResetDataEntiyValue with continueFields rather
                    // than replaced, so the fields named there are handled separately from the
                    // rest.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                String years;
                object res;
                String ss;
                DateTime dt = DateTime.Now;      // 获取当前日期andTime    
                int year = dt.Year;
                years = year.ToString();
                // Pads the month to two digits, so March gives "03" and the prefix becomes the
                // year followed by "03".
                String mouth = (dt.Month.ToString().Length < 2) ? dt.Month.ToString().PadLeft(2, '0') : dt.Month.ToString();
                ss = years + mouth;
                //执行sql 返回当月最大编号
                res = _bizLogic.GetSclareData("select max(ysxy_fkd_no) from ysxy_fkd where ysxy_fkd_no like '%" + ss + "%'");
                string kkkk;
                // No record yet for this month gives the first number, prefix + "0001".
                if (res == null || res.ToString().Length <= 0)
                {
                    DataEntity.ysxy_fkd_no = ss + "0001";
                }
                else
                {
                    // The last four characters of the current maximum number, such as "0012", go
                    // to Calculation_sbno, and its result becomes the new four-character suffix. A
                    // result of four characters or fewer passes "0001" to Calculation_sbno
                    // instead.
                    if (res.ToString().Length > 4)
                    {
                        kkkk = res.ToString().Substring(res.ToString().Length - 4, 4).ToString();
                    }
                    else
                    {
                        kkkk = "0001";
                    }
                    kkkk = _bizLogic.Calculation_sbno(kkkk);
                    DataEntity.ysxy_fkd_no = ss + kkkk;
                }
                DataEntity.cj_date = DateTime.Now;
            }
            else
            {
                // Edit mode loads the first row whose key column matches KeyValue.
                DataEntity = _bizLogic.QueryEntityByColum<ysxy_fkd>(TableName, KeyFiled, KeyValue)[0];
                oldje = DataEntity.je;
            }

            InitialCombox();
            _isInital = false;
        }
        //初始化控件下拉项
        public void InitialCombox()
        {
            // The strings passed to QueryData name the source to read: ysxy fills the agreement
            // list and DM_FKFS fills the payment method list.
            string cmprsql;
            cmprsql = "ysxy";
            BottomCollectionWS = new ObservableCollection<ysxy>(_bizLogic.QueryData<ysxy>(cmprsql));
            cmprsql = "DM_FKFS";
            ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>(cmprsql));
        }

        protected override void Submit()
        {
            try
            {
                // Starts from the columns found in listColNames, then adds the agreement and
                // payment fields under the column names used by the table.
                Dictionary<string, object> dit = GetDataDic(DataEntity, listColNames);
                string oldKeyValue = KeyValue;
                dit.Add("ysxy_id", DataEntity.ysxy_id);
                dit.Add("Xgr", DataEntity.xy_mc);
                dit.Add("Xgrid", DataEntity.nsrdj_no);
                dit.Add("Khh", DataEntity.ht_mc);
                dit.Add("gxht_no", DataEntity.gxht_no);
                dit.Add("ht_mc2", DataEntity.ht_mc2);
                dit.Add("Fkfs", DataEntity.fkfs);
                // The expected payment date is saved only when it is not empty.
                if (!string.IsNullOrEmpty(DataEntity.yfk_date))
                {
                    dit.Add("Yfksj", DataEntity.yfk_date);
                }
                dit.Add("Note", DataEntity.note);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a fresh GUID as its key. KeyValue is set after the insert,
                    // so a second Submit on this form updates the same row instead of inserting
                    // again.
                    string newKeyValue = Guid.NewGuid().ToString("D");
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    dit.Add(KeyFiled, newKeyValue);
                    _bizLogic.InsertData(dit, TableName);//录入数据
                    KeyValue = newKeyValue;
                }
                else
                {
                    // Uses the indexer rather than Add, so a key value that GetDataDic already
                    // added is overwritten instead of causing a duplicate-key error.
                    dit[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dit, TableName, KeyFiled);//更新数据库数据
                }
                // A copy is published so that later edits on the form do not change the entity
                // held in ChangedDatas. The event carries the key as it was before saving, which
                // is blank for a new record.
                ysxy_fkd et = ETRIMP_Common.CommonFunctions.GetCopyObject(DataEntity);
                ChangedDatas.Add(et);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(et, oldKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存方法Submit更新或新建数据报错");
            }
        }

        protected override void CheckAllValue()
        {
            IList<ysxy_fkd> qf;
            ErrorEntity = new ysxy_fkdErrorEntity();
            // Runs the shared field checks first, then the two rules of this form below.
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            if (BottomCollectionSelectedItemXy_no != null)
            {
                // When editing, the amount the record already holds counts as available. For
                // example, with syje 500 and oldje 200, any amount up to 700 passes.
                if (DataEntity.je > BottomCollectionSelectedItemXy_no.syje + oldje)//付款金额不能超过合同剩余金额
                {
                    DataGridOneItemsSource.Add("付款金额不能大于合同剩余金额：" + BottomCollectionSelectedItemXy_no.syje);
                    ErrorEntity.je = true;
                }
            }
            // Single quotes are doubled before the voucher number pz_no is used as the lookup
            // value.
            qf = _bizLogic.QueryEntityByColum<ysxy_fkd>(TableName, "pz_no", DataEntity.pz_no.Replace("'", "''"));
            if (qf.Count > 0)
            {
                // A match counts as a duplicate only if it belongs to another record. For a new
                // record KeyValue is blank, so any existing match is an error.
                if (!qf[0].ysxy_fkd_id.Equals(KeyValue))
                {
                    DataGridOneItemsSource.Add("凭证号已存在");
                    ErrorEntity.pz_no = true;
                }
            }
        }
        #endregion
        private static void LostFocusCommand(object parameter)
        {

        }
    }
}
