/*
 * Backs a WPF form that adds or edits one ckfp record. The record sits in DataEntity, and two
 * lookup lists, xmht items and currencies, copy their selected item's id and name into it. Initial
 * must run first: it loads the column list that Submit uses and either creates, resets or loads
 * the entity. Submit inserts or updates through _bizLogic and then publishes a copy of the entity.
 * CheckAllValue rebuilds ErrorEntity, and text changes in bound TextBoxes reformat their field
 * values.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddExportInvoiceVM : RCAddUpdBaseViewModel
    {
        private ckfp _DataEntity;

        private ckfpErrorEntity _ErrorEntity;

        private ObservableCollection<xmht> _BottomCollectionWS;
        private xmht _BottomCollectionSelectedItemXy_no;

        private ObservableCollection<CurrencyType> _BottomCollectionBicode;
        private CurrencyType _BottomCollectionSelectedItemBicode;
        /// <summary>
        /// True only while Initial is running and false again once it returns.
        /// </summary>
        public bool _isInital { get; set; }

        public ckfp DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        public ckfpErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        public xmht BottomCollectionSelectedItemXy_no
        {
            get { return _BottomCollectionSelectedItemXy_no; }
            set
            {
                _BottomCollectionSelectedItemXy_no = value;
                // Selecting an item writes its xmht_id and ht_mc into DataEntity, so DataEntity
                // must already be set; clearing the selection sets both fields to empty strings.
                if (value != null)
                {
                    DataEntity.xmht_id = value.xmht_id;
                    DataEntity.ht_mc = value.ht_mc;
                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.ht_mc = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemXy_no");
            }
        }
        public ObservableCollection<xmht> BottomCollectionWS
        {
            get { return _BottomCollectionWS; }
            set
            {
                _BottomCollectionWS = value;
                RaisePropertyChanged("BottomCollectionWS");
            }
        }

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _BottomCollectionSelectedItemBicode; }
            set
            {
                _BottomCollectionSelectedItemBicode = value;
                // Works like the xmht selection: a currency copies bicode and biname into
                // DataEntity, and null empties them.
                if (value != null)
                {
                    DataEntity.bicode = value.bicode;
                    DataEntity.biname = value.biname;
                }
                else
                {
                    DataEntity.bicode = string.Empty;
                    DataEntity.biname = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemBicode");
               
            }
                
        }
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get { return _BottomCollectionBicode; }
            set
            {
                _BottomCollectionBicode = value;
                RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of this property returns a new RelayCommand.
            get { return new RelayCommand<ExCommandParameter>(LostFocusCommandMethod); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // The column names read here decide which entity fields GetDataDic sends to the
            // database in Submit.
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ckfpErrorEntity();

            // An empty or whitespace KeyValue means add mode; an entity that already exists is
            // kept and passed to ResetDataEntiyValue with continueFields instead of being
            // replaced.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new ckfp();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Edit mode uses the first row returned for KeyFiled equal to KeyValue.
                DataEntity = _bizLogic.QueryEntityByColum<ckfp>(TableName, KeyFiled, KeyValue)[0];
            }
            _isInital = false;
        }

        #region 方法

        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Holds the key as it was before this call, since add mode overwrites KeyValue;
                // the event below gets this earlier value.
                string strKeyValue = KeyValue;
                ckfp Copy_Model = null;

                Dictionary<string, object> param = GetDataDic(DataEntity, listColNames);

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a GUID key, which is stored in the entity and added to the
                    // parameters before the insert.
                    KeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    param.Add(KeyFiled, KeyValue);
                    // Both branches pass the selected xmht_id under the extra "tables" entry.
                    param.Add("tables", DataEntity.xmht_id);
                    _bizLogic.InsertData(param, TableName);
                }
                else
                {
                    // The indexer is used here instead of Add, so an entry for KeyFiled that
                    // GetDataDic already made is overwritten rather than duplicated.
                    param[KeyFiled] = KeyValue;
                    param.Add("tables", DataEntity.xmht_id);
                    _bizLogic.UpdateData(param, TableName, KeyFiled);
                }
                // The object from GetCopyObject, not DataEntity itself, is what goes into
                // ChangedDatas and the event.
                Copy_Model = ETRIMP_Common.CommonFunctions.GetCopyObject(DataEntity);
                base.ChangedDatas.Add(Copy_Model);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(Copy_Model, strKeyValue));


            }
            catch (Exception ex)
            {
                // The exception is only logged, so the caller gets no error back from a failed
                // save.
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddExportInvoiceVM类--->Submit方法");
            }

        }

        /// <summary>
        /// 验证所有项
        /// </summary>
        protected override void CheckAllValue()
        {
            //初始化错误类
            ErrorEntity = new ckfpErrorEntity();
            // A fresh ErrorEntity is filled on every check, so errors from an earlier check do not
            // carry over.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity);

        }

        

        /// <summary>
        /// 格式化需要完整输出的值
        /// </summary>
        /// <param name="param"></param>
        private void LostFocusCommandMethod(ExCommandParameter param)
        {
            try
            {
                // Only TextChanged events raised by a TextBox are handled, and all other senders
                // are ignored; the field's format info is looked up in _filedsInfo by the
                // TextBox's Name.
                if (param.Sender is TextBox && param.EventArgs.GetType() == typeof(TextChangedEventArgs))
                {
                    TextBox textBox = (TextBox)param.Sender;
                    //格式化需要的输出值
                    base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddExportInvoiceVM类--->LostFocusCommandMethod方法");
            }
        }
        #endregion
    }
}
