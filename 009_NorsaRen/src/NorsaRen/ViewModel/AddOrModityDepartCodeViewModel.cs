/*
 * Backs a form for adding or editing one department-code record in the dpcode_info table. The
 * constructor fixes the table, entity and key names and loads field information. Initial reads the
 * table's column names and chooses the record to show. CheckAllValue fills the error messages and
 * field flags. Submit writes the record with a newly generated key or by its existing key, then
 * reports the change through ChangedDatas and an event.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using NorsaRen.Model;
using Entities;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ETRIMP_BusinessLogic;

namespace NorsaRen.ViewModel
{
    public class AddOrModityDepartCodeViewModel : AddUpdBaseVM
    {
        protected readonly RiskControlBizLogic _bizLogic;
        protected readonly PlatformProcessing _platformLogic;
        protected List<string> listColNames;
        private dpcode_info _dataEntity;
        private dpcode_infoErrorEntity _errorEntity;

        public AddOrModityDepartCodeViewModel()
        {
            this._bizLogic = new RiskControlBizLogic();
            _platformLogic = new PlatformProcessing();
            TableName = "dpcode_info";
            EntityName = "dpcode_info";
            KeyFiled = "dpcode_ID";
            _filedsInfo = _platformLogic.LoadEntitiesDictionary(EntityName, "TableName", "EntityName");
        }

        #region “窗体”控件要绑定的属性及函数
        /// <summary>
        /// Set true only while Initial loads or resets the entity, and false once it has finished.
        /// </summary>
        public bool _isInital { get; set; }
        public dpcode_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        public NorsaRen.Model.dpcode_infoErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        #endregion
        #region “窗体”控件要绑定的属性及函数

        /// <summary>
        /// 显示记录界面（修改状态或新增状态）
        /// </summary>
        public override void Initial()
        {
            // Submit builds its data dictionary from these column names, so Initial must run
            // before Submit.
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new dpcode_infoErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // With a key, the form edits the first row whose key column matches KeyValue.
                DataEntity = _bizLogic.QueryEntityByColum<dpcode_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                DataEntity = new dpcode_info();
            }
            else
            {
                // With no key and an entity already present, the entity is reused and reset with
                // continueFields instead of being replaced.
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            _isInital = false;
        }
        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                var dataDic = GetDataDic(DataEntity, listColNames);
                // Captured before an insert assigns a key, so the event carries the old empty key
                // for a new record and the real key for an update.
                var primaryKeyValue = KeyValue;

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The "N" format gives 32 hex digits with no hyphens.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dataDic.Add(KeyFiled, KeyValue);
                    _bizLogic.InsertData(dataDic, TableName);
                }
                else
                {
                    // The indexer adds or overwrites the key, so the update always has the key
                    // column to match on.
                    dataDic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dataDic, TableName, KeyFiled);
                }

                var newDataEntity = CommonFunctions.GetCopyObject(DataEntity);
                ChangedDatas.Add(newDataEntity);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(newDataEntity, primaryKeyValue));
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so no failure reaches the caller.
                CommonFunctions.WriteExceptionLog(ex, "提交数据时");
            }
        }
        protected override void CheckAllValue()
        {
            // A fresh error entity clears the flags from any earlier check.
            ErrorEntity = new dpcode_infoErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity);
            #region "科室编码"不能为空
            if (string.IsNullOrEmpty(DataEntity.dpcode))
            {
                dataGridOneItemsSource.Add("科室编码，科室编码不能为空");
                ErrorEntity.dpcode = true;
            }
            #endregion
            #region "科室名称"不能为空
            if (string.IsNullOrEmpty(DataEntity.dpname))
            {
                dataGridOneItemsSource.Add("科室名称，科室名称不能为空");
                ErrorEntity.dpname = true;
            }
            #endregion
            #region "科室编码"为2位，且不能重复
            // Only the length is tested: "A1" passes, while "1" and "123" fail.
            if (!string.IsNullOrEmpty(DataEntity.dpcode) && DataEntity.dpcode.Length != 2)
            {
                dataGridOneItemsSource.Add("科室编码，科室编码必须是2位数字");
                ErrorEntity.dpcode = true;
            }
            // A null code is searched as an empty string. A match whose ID differs from KeyValue
            // counts as a duplicate. When editing its own record the ID matches and the check
            // passes. When adding, KeyValue is empty, so any match is a duplicate.
            var errList = _bizLogic.QueryEntityByColum<dpcode_info>(this.TableName, "dpcode", DataEntity.dpcode ?? string.Empty);
            if (errList != null && errList.Count() > 0 && !errList[0].dpcode_ID.Equals(KeyValue))
            {
                dataGridOneItemsSource.Add("科室编码，科室编码重复");
                ErrorEntity.dpcode = true;
            }
            #endregion
        }
        #endregion
    }
}
