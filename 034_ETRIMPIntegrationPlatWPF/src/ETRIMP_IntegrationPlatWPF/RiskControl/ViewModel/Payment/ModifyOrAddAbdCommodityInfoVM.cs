/*
 * A view model for adding or editing one product line of a gw_gxht_fkd_cpqd record, keyed by
 * gxht_cph. Initial loads the column list and field metadata, then either creates, resets or
 * queries DataEntity, and fills the product picklist from gxht_cpqd rows that match gxht_id.
 * Picking a product copies its name, spec, price and unit into DataEntity. When a text box loses
 * focus, its value is validated, the amount is recalculated from qnt and pri, and the value is
 * formatted. Submit inserts or updates the row and raises the changed-data event with a copy of
 * the entity.
 */
using ElraDor.WPFWindow;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Controls;
using Entities.SC.RiskControlEnttities;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddAbdCommodityInfoVM : AddUpdBaseVM
    {
        #region 成员

        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();
        protected List<string> listColNames;

        /// <summary>
        /// True only while Initial runs, from the first statement until the picklist is loaded.
        /// </summary>
        public bool _isInital { get; set; }

        #endregion

        #region 实体

        private gw_gxht_fkd_cpqd _dataEntity;
        public gw_gxht_fkd_cpqd DataEntity
        {
            get { return _dataEntity; }

            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.gw_gxht_fkd_cpqdIsErrorEntity _errorEntity;
        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.gw_gxht_fkd_cpqdIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }

            set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }
        /// <summary>
        /// Must be set before Initial runs; if it is blank, the product picklist is not loaded.
        /// </summary>
        public string gxht_id = "";

        private ObservableCollection<gxht_cpqd> _gxht_cpqdCollection;
        public ObservableCollection<gxht_cpqd> Gxht_cpqdCollection
        {
            get { return _gxht_cpqdCollection; }

            set { _gxht_cpqdCollection = value; RaisePropertyChanged("Gxht_cpqdCollection"); }
        }

        private gxht_cpqd _gxht_cpqdSelectedItem;
        public gxht_cpqd Gxht_cpqdSelectedItem
        {
            get
            {
                return _gxht_cpqdSelectedItem;
            }

            // DataEntity must already exist. Choosing null clears the four copied fields, and the
            // price becomes 0.
            set
            {
                _gxht_cpqdSelectedItem = value;
                if (value != null)
                {
                    DataEntity.cmname = value.cmname;
                    DataEntity.ggxh = value.ggxh;
                    DataEntity.pri = value.pri;                        
                    DataEntity.unitcode = value.unitcode;                       
                }
                else
                {
                    DataEntity.cmname = string.Empty;
                    DataEntity.ggxh = string.Empty;
                    DataEntity.pri = 0;
                    DataEntity.unitcode = string.Empty;
                }
                RaisePropertyChanged("Gxht_cpqdSelectedItem");
            }
        }
        #endregion

        #region 构造函数

        public ModifyOrAddAbdCommodityInfoVM()
            : base()
        {
            TableName = "gw_gxht_fkd_cpqd";
            EntityName = "CPQDMODEL";
            KeyFiled = "gxht_cph";

            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "CPQDField");

        }

        #endregion

        #region 基础方法

        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(ContractNo_LostFocus); }
        }

        public override void Initial()
        {
            _isInital = true;

            ErrorEntity = new Model.gw_gxht_fkd_cpqdIsErrorEntity();

            listColNames = _bizLogic.GetTableColNames(TableName);

            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "CPQDField");

            // A blank key means add mode. An existing entity is reset except for continueFields,
            // so those values carry over to the next new line.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new gw_gxht_fkd_cpqd();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Edit mode takes the first matching row, so the query must return at least one
                // row for KeyValue.
                DataEntity = _bizLogic.QueryEntityByColum<gw_gxht_fkd_cpqd>(TableName, KeyFiled, KeyValue)[0];
            }
            InitialCombox();
            _isInital = false;
        }

        public void InitialCombox()
        {
            string sql = null;


            // Returns early and leaves any previous Gxht_cpqdCollection in place.
            if (string.IsNullOrWhiteSpace(gxht_id))
            {
                return;
            }

            // Single quotes are doubled so that an id such as a'b becomes 'a''b' inside the SQL
            // literal.
            sql = "SELECT * FROM gxht_cpqd WHERE gxht_id = '" + gxht_id.Replace("'", "''") + "'";

            Gxht_cpqdCollection = new ObservableCollection<gxht_cpqd>(
                _bizLogic.QueryData<gxht_cpqd>(sql));
        }


        protected override void Submit()
        {
            try
            {                
                Dictionary<string, object> dictionValue = GetDataDic(DataEntity, listColNames);

                string oldKeyValue = KeyValue;
                gw_gxht_fkd_cpqd tempentity= null;
                // Add path: a new GUID key is written both to the entity and to the insert
                // dictionary, along with the parent link. KeyValue is then set, so a second Submit
                // on this view model updates the row instead of inserting it again.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    string newKeyValue = Guid.NewGuid().ToString();

                    DataEntity.SetPrimaryKeyValue(newKeyValue);

                    dictionValue.Add(KeyFiled, newKeyValue);
                    //新添加前加入附项目
                    dictionValue.Add(ParentIDKey, ParentIDValue);

                    _bizLogic.InsertData(dictionValue, TableName);
                    KeyValue = newKeyValue;
                }
                else
                {
                    // Update path: the key column is forced to KeyValue before UpdateData matches
                    // on KeyFiled.
                    dictionValue[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dictionValue, TableName, KeyFiled);
                }

                // A copy is queued and sent, so listeners don't hold the live DataEntity that the
                // form keeps editing.
                tempentity = CommonFunctions.GetCopyObject<gw_gxht_fkd_cpqd>(DataEntity);

                ChangedDatas.Add(tempentity);

                // oldKeyValue is the key before this submit, which is blank for a newly inserted
                // row.
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(tempentity, oldKeyValue));
                
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the caller gets no failure signal.
                CommonFunctions.WriteExceptionLog(e, "ModifyOrAddVehicleApplyInfoVM_Submit");
            }

        }


        protected override void CheckAllValue()
        {
            // A fresh error entity clears the flags from any earlier check before every field is
            // revalidated.
            ErrorEntity = new Model.gw_gxht_fkd_cpqdIsErrorEntity();

            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

        }

        #endregion

        #region Combox相关

        #endregion

        #region TextBox相关
        private void SetTotal(string fieldName, string fieldValue)
        {
            // Only a change to qnt or pri recalculates je. For example, qnt 3 and pri 0.125 give
            // 0.375, which rounds away from zero to 0.38.
            if (fieldName.Equals("qnt") ||
              fieldName.Equals("pri"))
            {
                DataEntity.je = Math.Round(Convert.ToDecimal(DataEntity.qnt * DataEntity.pri), 2, MidpointRounding.AwayFromZero);
            }
        }

        private void ContractNo_LostFocus(ExCommandParameter exCommandParameter)
        {
            TextBox txtBox;

            if (!(exCommandParameter.Sender is TextBox))
            {
                return;
            }
            txtBox = (TextBox)exCommandParameter.Sender;

            // The text box Name is used as the field name, so it must match a column and a key in
            // _filedsInfo. The total is updated only when validation passes.
            if (CheckValue(txtBox.Name, txtBox.Text.Trim(), false, null, false))
            {
                SetTotal(txtBox.Name, txtBox.Text.Trim());
            }

            // Formatting is skipped for TextChanged events, so the text is not reformatted while
            // the user is still typing.
            if (exCommandParameter.EventArgs.GetType() != typeof(TextChangedEventArgs))
            {
                SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);
            }
        }


        #endregion
    }
}
