/*
 * View model for a form that adds or edits one nsb_info record. Initial loads or prepares
 * DataEntity and clears ErrorEntity, CheckAllValue re-runs the base field checks into a fresh
 * ErrorEntity, and Submit hands the record on through ChangedDatas and a change event. Text box
 * edits are written back into DataEntity through LostFocusCommond.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddSCTaxTableVM : RCAddUpdBaseViewModel
    {
        private nsb_info _dataEntity;
        private ckfpErrorEntity _errorEntity;
        private ObservableCollection<xmht> _bottomCollectionWS;
        private ObservableCollection<CurrencyType> _bottomCollectionBicode;
        /// <summary>
        /// Set to true only while Initial is running, so other code can tell loading from user
        /// edits.
        /// </summary>
        private bool _isInitializing;
        public bool _isInital
        {
            get
            {
                return this._isInitializing;
            }
            set
            {
                this._isInitializing = value;
            }
        }
        public nsb_info DataEntity
        {
            get
            {
                return this._dataEntity;
            }
            set
            {
                this._dataEntity = value;
                base.RaisePropertyChanged("DataEntity");
            }
        }
        public ckfpErrorEntity ErrorEntity
        {
            get
            {
                return this._errorEntity;
            }
            set
            {
                this._errorEntity = value;
                base.RaisePropertyChanged("ErrorEntity");
            }
        }
        public ObservableCollection<xmht> BottomCollectionWS
        {
            get
            {
                return this._bottomCollectionWS;
            }
            set
            {
                this._bottomCollectionWS = value;
                base.RaisePropertyChanged("BottomCollectionWS");
            }
        }
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {
                return this._bottomCollectionBicode;
            }
            set
            {
                this._bottomCollectionBicode = value;
                base.RaisePropertyChanged("BottomCollectionBicode");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Initial()
        {
            // Column names are read first, before any entity is loaded or reset.
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ckfpErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // A non-blank KeyValue means edit mode: the first row whose KeyFiled column equals
                // KeyValue becomes DataEntity.
                DataEntity = _bizLogic.QueryEntityByColum<nsb_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                DataEntity = new nsb_info();
            }
            else
            {
                // Add mode with an entity already present, for example after an earlier submit:
                // the same object is kept and reset according to continueFields.
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            _isInital = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Submit()
        {
            try
            {
                // KeyValue goes out with the event as the operate status, so it is blank for an
                // add and holds the key for an edit.
                string currentOperateStatus = KeyValue;
                // ChangedDatas and the event receive the object returned by GetCopyObject, not
                // DataEntity itself.
                nsb_info dataEntity = CommonFunctions.GetCopyObject<nsb_info>(DataEntity);
                ChangedDatas.Add(dataEntity);
                CollectionChangedEventArgs collectArgs = new CollectionChangedEventArgs(dataEntity, currentOperateStatus);
                RaiseChangedDatasChangedEvent(collectArgs);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so no event is raised for that submit.
                CommonFunctions.WriteExceptionLog(ex, "提交数据出错!");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CheckAllValue()
        {
            // A new ErrorEntity on each check drops errors from the previous run before the base
            // check fills it again.
            ErrorEntity = new ckfpErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
        }
        public ICommand LostFocusCommond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new command object is built on every read of this property.
                return new RelayCommand<ElraDor.Interactivity.ExCommandParameter>((ElraDor.Interactivity.ExCommandParameter b) => 
                {
                    try
                    {
                        TextBox textBox;
                        // Only text-changed events from a TextBox are handled, so the value is
                        // formatted into DataEntity on each keystroke.
                        if (b.Sender is TextBox && (b.EventArgs.GetType() == typeof(TextChangedEventArgs)))
                        {
                            textBox = (TextBox)b.Sender;
                            // The TextBox Name must be a key in _filedsInfo. A missing key throws,
                            // and the catch below logs it.
                            base.SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "程序初始化出错！");
                    }
                });
            }
        }
    }
}
