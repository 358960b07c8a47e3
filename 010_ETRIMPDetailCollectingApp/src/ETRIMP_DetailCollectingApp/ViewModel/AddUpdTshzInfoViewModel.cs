/*
 * A WPF view model for adding or editing one tshz_info record. The constructor fixes the table,
 * entity type, key column and the fields kept between entries, then loads the table's column names
 * and a per-field info dictionary. Initial picks the record to show: the row for KeyValue, else
 * the row for LastKeyValue passed through ResetDataEntiyValue with continueFields, else a new
 * entity. CheckAllValue rebuilds the error entity and runs the base check over every field. Text
 * box events reach DoLostFocus through LostFocusCommond, which formats the value on text changes
 * and then checks it.
 */
using DetailEntities.SC;
using TorvoNix;
using ETRIMP_Common;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdTshzInfoViewModel : AddUpdBaseVM
    {
        #region 属性字段

        /// <summary>
        /// Filled once in the constructor from GetSBcmcodeFlag.
        /// </summary>
        bool _isSBCM;
        TorvoNix.DataBizLogic _dataBizLogic = new DataBizLogic();
        System.Collections.Generic.List<string> _colNames;
        DradaZo.DetailCollectionBizLogic _dcBiz = new DetailCollectionBizLogic();
        ETRIMP_DetailCollectingApp.Model.WMCmdyInfoIsErrorEntity _errorEntity;
        DetailEntities.SC.tshz_info _dataEntity;
        public DetailEntities.SC.tshz_info DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        public ETRIMP_DetailCollectingApp.Model.WMCmdyInfoIsErrorEntity ErroEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value; RaisePropertyChanged("ErroEntity"); }
        }

        bool _isInitalValue;
        /// <summary>
        /// True only while Initial is loading DataEntity.
        /// </summary>
        public bool _isInital
        {
            get
            {
                return _isInitalValue;
            }

            set
            {
                _isInitalValue = value;
            }
        }

        DradaZo.DetailCollectionBizLogic _dcBiz1 = new DetailCollectionBizLogic();
        bool _isDeclare;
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

        #endregion

        #region 构造
        public AddUpdTshzInfoViewModel()
        {
            TableName = "tshz_info";
            EntityName = "ETRIMP_DetailCollectingApp.Model.WMCmdyInfoIsErrorEntity";
            KeyFiled = new DetailEntities.SC.tshz_info().GetPrimaryKeyName();
            // Field names passed to ResetDataEntiyValue when the previous record is used as the
            // base for a new one.
            continueFields = new string[] { "sb_ym", "sb_ymmc", "dj_bh", "sbmc_mc", "sb_mc", "zzc_mc", "mcs_mc", "lostfouces1", "ccbh" };
            IsAllEnabled = true;
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.WMCmdyInfoIsErrorEntity();
            _isSBCM = _dataBizLogic.GetSBcmcodeFlag();
            _colNames = _dataBizLogic.GetTableColNames(TableName);
            DetailCollectionBizLogic dcBiz = new DetailCollectionBizLogic();
            _filedsInfo = dcBiz.LoadEntitiesDictionary(EntityName, TableName);
        }
        #endregion

        #region 初始化
        public override void Initial()
        {
            _isInital = true;
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Indexing with [0] needs at least one matching row; an empty result throws here,
                // unlike the FirstOrDefault used for LastKeyValue below.
                DataEntity = _dataBizLogic.QueryEntityByColum<tshz_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                // Only tried when no entity is loaded yet, so an existing DataEntity is reused as
                // is.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _dataBizLogic.QueryEntityByColum<tshz_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new DetailEntities.SC.tshz_info();
                    // The "yyyy-MM" format gives a four-digit year, a dash and a two-digit month.
                    DataEntity.sb_ym = DateTime.Now.ToString("yyyy-MM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            _isInital = false;
        }
        #endregion

        #region 保存添加记录

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {


        }

        #endregion

        #region 点击保存前检查数据--生成实体--验证数据

        /// <summary>
        /// 数据验证
        /// </summary>
        protected override void CheckAllValue()
        {
            // Both grids are emptied so entries from an earlier check do not remain beside the new
            // results.
            base.DataGridOneItemsSource.Clear();
            this.DataGridTwoItemsSource.Clear();
            // A fresh error entity is built on every check and raised through ErroEntity, so the
            // view binds to the new instance.
            ErroEntity = new ETRIMP_DetailCollectingApp.Model.WMCmdyInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity);

        }

        #endregion

        #region 失去焦点

        /// <summary>
        /// Called last by the ExCommandParameter overload, only after CheckValue accepts the text;
        /// its body is empty, so handling ends here.
        /// </summary>
        private void DoLostFocus(string tbname, string txtValue)
        {

        }
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new RelayCommand bound to the
                // ExCommandParameter overload.
                return new RelayCommand<ExCommandParameter>(DoLostFocus);
            }
        }

        private void DoLostFocus(ExCommandParameter parameter)
        {
            try
            {
                // Events from any sender other than a TextBox are ignored.
                if (parameter.Sender is TextBox)
                {

                    System.Windows.Controls.TextBox s = (System.Windows.Controls.TextBox)parameter.Sender;
                    System.Windows.Input.KeyEventArgs keyArgs = parameter.EventArgs as System.Windows.Input.KeyEventArgs;

                    //lostfouces1用于作为文字更改时不触发，该方法在winform自动触发，
                    if ((keyArgs == null || keyArgs.Key != Key.Return) && s.Name.Equals("lostfouces1"))
                    {
                        return;
                    }
                    // The type must match exactly, so only TextChanged events reformat the value;
                    // key events skip straight to CheckValue.
                    if (parameter.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        //根据EntityName和TableName返回该表的字段的信息。                               
                        SetFormatValue(DataEntity, s, _filedsInfo[s.Name.ToString()]);
                    }
                    // A rejected value stops here and the string overload is not called.
                    if (!CheckValue(s.Name, s.Text))
                    {
                        return;
                    }
                    DoLostFocus(s.Name.ToString(), s.Text);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a text box name missing from _filedsInfo, is logged and
                // swallowed so the event does not crash the view.
                CommonFunctions.WriteExceptionLog(ex, "SC_tshz_infoAddUpdViewModel别");
            }
        }

        #endregion

    }
}
