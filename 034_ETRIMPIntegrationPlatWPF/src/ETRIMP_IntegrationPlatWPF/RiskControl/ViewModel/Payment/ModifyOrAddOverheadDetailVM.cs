/*
 * Adds or edits a single row of table zzf_fymx that belongs to a parent zzf record. The
 * constructor fixes the table, entity and key names and loads the field info. Initial either
 * prepares a blank or reused entity seeded from the parent, or loads the existing row by its guid.
 * Submit inserts the row under a new guid or updates it, then adds a copy to ChangedDatas and
 * raises an event carrying the previous key. Text box events recompute je and se and reformat the
 * edited field.
 */
using ElraDor.Helper;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using DradaZo;
using ETRIMP_Common;
using ElraDor.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddOverheadDetailVM : AddUpdBaseVM
    {
        protected readonly RiskControlBizLogic _bizLogic = new DradaZo.RiskControlBizLogic();

        protected List<string> listColNames;

        private zzf_fymx _dataEntity;
        private zzf _parentEntity;
        private zzf_fymxIsErrorEntity _errorEntity;
        /// <summary>
        /// Set to true only while Initial runs; if Initial throws partway, it stays true.
        /// </summary>
        private bool _isInitalFlag;
        public bool _isInital
        {
            get { return _isInitalFlag; }
            set { _isInitalFlag = value; }
        }
        #region 持久化属性

        public zzf_fymx DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }
        public zzf ParentEntity
        {
            get { return _parentEntity; }
            set { _parentEntity = value; }
        }

        public zzf_fymxIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }
        #endregion

        #region 构造方法


        public ModifyOrAddOverheadDetailVM()
            : base()
        {
            TableName = "zzf_fymx";
            EntityName = "zzf_fymx";
            KeyFiled = "guid";
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "zzf_fymx");
        }


        #endregion

        #region 方法
        public override void Initial()
        {
            // Submit builds its data dictionary from these column names, so Initial must run
            // before Submit.
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new zzf_fymxIsErrorEntity();

            // An empty KeyValue means add mode; otherwise the row is edited.
            if ((string.IsNullOrWhiteSpace(KeyValue) == true))
            {
                if ((DataEntity == null))
                {
                    DataEntity = new Entities.WM.RiskControlEntities.zzf_fymx();
                }
                else
                {
                    // After an earlier save, the existing entity is kept and passed with
                    // continueFields to ResetDataEntiyValue instead of being replaced.
                    ResetDataEntiyValue(DataEntity, this.continueFields);
                }
                // ParentEntity must be set before Initial in add mode, or these reads throw.
                DataEntity.zyfp_no = ParentEntity.zyfp_no;
                DataEntity.sl = ParentEntity.sl;
            }
            else
            {
                // Takes the first match, so a KeyValue with no matching row throws here.
                DataEntity = _bizLogic.QueryEntityByColum<zzf_fymx>(TableName, KeyFiled, KeyValue)[0];
                SaveAndContinueVisibility = Visibility.Collapsed;
            }

            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                #region 存储数据

                Dictionary<string, object> Data = base.GetDataDic(DataEntity, this.listColNames);
                // Captured before the insert sets a key, so listeners get an empty old key for a
                // new row and the existing key for an update.
                string oldKeyValue = KeyValue;

                if ((string.IsNullOrWhiteSpace(KeyValue) == true))
                {
                    string newKeyValue = Guid.NewGuid().ToString();
                    // The new guid goes into both the entity and the dictionary, so the stored row
                    // and the copy sent to listeners share one key.
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    Data[this.KeyFiled] = newKeyValue;
                    _bizLogic.InsertData(Data, TableName);
                    // Once set, any later Submit on this view model takes the update path instead
                    // of inserting again.
                    KeyValue = newKeyValue;
                }
                else
                {
                    Data[this.KeyFiled] = this.KeyValue;
                    _bizLogic.UpdateData(Data, this.TableName, KeyFiled);
                }

                zzf_fymx copyEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<zzf_fymx>(DataEntity);

                base.ChangedDatas.Add(copyEntity);

                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyEntity, oldKeyValue));

                #endregion
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "zzf_fymx,Submit");
                // Rethrown after logging so the caller still sees that the save failed.
                throw;
            }

        }

        protected override void CheckAllValue()
        {
            // A new error entity is created, so flags from an earlier check are not carried over.
            ErrorEntity = new zzf_fymxIsErrorEntity();

            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
        }

        private void CalculateByField(string fieldName)
        {
            if (fieldName.Equals("txbpri") || fieldName.Equals("txbqnt"))
            {
                // Example: qnt 2.5 and pri 49.38 give je 123.45.
                DataEntity.je = ETRIMP_Common.CommonFunctions.RoundDecimal((DataEntity.qnt * DataEntity.pri), 2);
            }
            if (fieldName.Equals("txbje") || fieldName.Equals("txbsl") || fieldName.Equals("txbpri") || fieldName.Equals("txbqnt"))
            {
                // Tax comes from the rounded amount, not from qnt*pri directly. Editing txbpri or
                // txbqnt updates je first and then se. Example: je 123.45 at sl 13 gives
                // 16.0485, stored as 16.05.
                DataEntity.se = ETRIMP_Common.CommonFunctions.RoundDecimal((DataEntity.je * DataEntity.sl / 100m), 2);
            }
        }


        #endregion

        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(p =>
                {
                    try
                    {
                        if ((p.Sender is System.Windows.Controls.ComboBox))
                        {
                            System.Windows.Controls.ComboBox cmbo = (System.Windows.Controls.ComboBox)p.Sender;
                        }
                        else if ((p.Sender is System.Windows.Controls.TextBox))
                        {
                            System.Windows.Controls.TextBox txb = (System.Windows.Controls.TextBox)p.Sender;

                            // Dispatch uses the control's Name, so text boxes must be named
                            // txbpri, txbqnt, txbje or txbsl to trigger recalculation.
                            CalculateByField(txb.Name);

                            // Reformatting happens only for TextChanged events; other events only
                            // recalculate. A Name missing from _filedsInfo throws here and is
                            // logged below.
                            if ((p.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs)))
                            {
                                SetFormatValue(DataEntity, txb, _filedsInfo[txb.Name]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and swallowed, so a bad edit does not escape the UI
                        // event handler.
                        CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddOverheadDetailVM,LostFocusCommond");
                    }
                });
            }
        }
    }
}
