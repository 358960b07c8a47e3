/*
 * A view model for adding or editing one purchasing product row (gxht_cpqd) that belongs to a
 * parent record. Initial loads field metadata and column names, then picks the entity to edit and
 * fills the commodity list. Submit inserts or updates the row, adds the result of GetCopyObject to
 * ChangedDatas and raises the change event with the pre-submit key. CheckAllValue runs validation
 * and the risk lookup and shows a busy flag meanwhile; CheckRiskInfo writes the risk fields from a
 * lookup by commodity code. The lost-focus command validates each edited text box and recalculates
 * the amount.
 */
using System;
using System.Collections.Generic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    public class ModifyOrAddPurchasingProductInfoVM : RCAddUpdBaseViewModel
    {
        public string ghs_id;
        /// <summary>
        /// Set to true at the start of Initial and back to false after the commodity list is
        /// filled.
        /// </summary>
        public bool _isInital { get; set; }
        private gxht_cpqd _DataEntity;

        public gxht_cpqd DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private ObservableCollection<CommodityCode> _CommodityCollection;
        private CommodityCode _CommoditySelectedItem;

        private string _CmnameColumnName;

        public string CmnameColumnName
        {
            get { return _CmnameColumnName; }
            set { _CmnameColumnName = value;
            RaisePropertyChanged("CmnameColumnName");
            }
        }

        public ObservableCollection<CommodityCode> CommodityCollection
        {
            get { return _CommodityCollection; }
            set
            {
                _CommodityCollection = value;
                RaisePropertyChanged("CommodityCollection");
            }
        }
        public CommodityCode CommoditySelectedItem
        {
            get { return _CommoditySelectedItem; }
            set
            {
                _CommoditySelectedItem = value;
                // Selecting a commodity copies its cmname into DataEntity, and a null selection
                // clears cmname to empty, so DataEntity must already exist when this setter runs.
                DataEntity.cmname = value == null ? string.Empty : value.cmname;
                RaisePropertyChanged("CommoditySelectedItem");
            }
        }

        gxht_cpqdIsErrorEntity _ErrorEntity;
        public gxht_cpqdIsErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private bool _WaitImg1;
        public bool WaitImg1
        {
            get { return _WaitImg1; }
            set { _WaitImg1 = value; 
            RaisePropertyChanged("WaitImg1"); }
        }

        private Visibility _WZFVisibility;

        public Visibility WZFVisibility
        {
            get { return _WZFVisibility; }
            set { _WZFVisibility = value;
            RaisePropertyChanged("WZFVisibility");
            }
        }
        public override void Initial()
        {
            // This field dictionary is looked up by text box name in LostFocusCommond when
            // formatting values.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "1014");
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new gxht_cpqdIsErrorEntity();
            // A key loads the stored row, no entity creates a blank one, and an existing entity
            // without a key is passed to the base reset together with continueFields.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Only the first match is used, and an empty result makes the index throw.
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.gxht_cpqd>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                DataEntity = new gxht_cpqd();
            }
            else
            {
                base.ResetDataEntiyValue(DataEntity, continueFields);
            }
            InitialCombox();
            _isInital = false;

        }

        public void InitialCombox()
        {
            // Rebuilt from the global commodity code list on each call.
            CommodityCollection = new ObservableCollection<CommodityCode>(ETRIMP_Common.GlobalSystemParam.CmCodeList);
        }
        protected override void Submit()       
        {
            string OldKeyValue = null;
            ParentClass CopyObject = default(ParentClass);
            try
            {
                Dictionary<string, object> Param = GetDataDic(DataEntity,listColNames);
                // Captured before a new key is assigned, so the change event carries an empty key
                // for an insert and the real key for an update.
                OldKeyValue = KeyValue;
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The "N" format gives 32 hex digits with no hyphens.
                    string NewKeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(NewKeyValue);
                    Param.Add(KeyFiled, NewKeyValue);
                    Param.Add(ParentIDKey, ParentIDValue);
                    _bizLogic.InsertData(Param, TableName);
                    // Storing the new key makes the next Submit on this instance an update.
                    KeyValue = NewKeyValue;
                }
                else
                {
                    Param[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(Param, TableName, KeyFiled);
                }
                CopyObject = ETRIMP_Common.CommonFunctions.GetCopyObject<ParentClass>(DataEntity);
                this.ChangedDatas.Add(CopyObject);
  
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(CopyObject, OldKeyValue));
            }
            catch (Exception ex)
            {
                // Failures are only logged, so if the insert or update throws, nothing is added to
                // ChangedDatas and no event is raised.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "子项预警数据提交出错");
            }
        }
        protected override void CheckAllValue()
        {
            // Waits until the busy flag is set on the dispatcher, then pauses 80 ms before
            // validating.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg1 = true; })).Wait();
            Thread.Sleep(80);
            try
            {
                // Queued without waiting, so CheckRiskInfo below may run before the error entity
                // is rebuilt.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ErrorEntity = new gxht_cpqdIsErrorEntity();
                    base.BaseAllFiledCheck(DataEntity, true, ErrorEntity);
                }));

                // A risk hit appends the warning marker to dataGridTwoItemsSource.
                if (CheckRiskInfo())
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { dataGridTwoItemsSource.Add("RISK_WARNING_MESSAGE"); }));
                }
                // The busy flag is cleared on both the success and the exception path.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg1 = false; }));
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "浠454");


                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg1 = false; }));
            }
        }

        private bool CheckRiskInfo()
        {
            // With no commodity code, the risk fields are reset to the "N" state.
            if (string.IsNullOrEmpty(DataEntity.cmcode))
            {
                DataEntity.fx_flag = "N";
                DataEntity.gzjb = "";
                DataEntity.djyy = "";
                DataEntity.st_date = null;
                DataEntity.end_date = null;
                return false;
            }
            List<string> cmcodes = new List<string>();
            cmcodes.Add(DataEntity.cmcode);
            List<RiskInfo> riskInfos = _bizLogic.GetRiskInfo(false, cmcodes);
            // No result or more than one result returns false and leaves the current risk fields
            // unchanged.
            if (riskInfos == null || riskInfos.Count != 1)
            {
                return false;
            }
            // A record without the risk flag resets the fields as in the empty-code case.
            if (!"RISK_FLAG".Equals(riskInfos[0].isFxFlag))
            {
                DataEntity.fx_flag = "N";
                DataEntity.gzjb = "";
                DataEntity.djyy = "";
                DataEntity.st_date = null;
                DataEntity.end_date = null;
                return false;
            }
            DataEntity.fx_flag = "RISK_FLAG_MARK";
            DataEntity.gzjb = riskInfos[0].gzjb;
            DataEntity.djyy = riskInfos[0].djyy;
            // ParseExact throws if a date does not match the format, and CheckAllValue's catch
            // handles that exception.
            DataEntity.st_date = DateTime.ParseExact(riskInfos[0].stDate, "DATE_FORMAT", System.Globalization.CultureInfo.CurrentCulture);
            DataEntity.end_date = DateTime.ParseExact(riskInfos[0].endDate, "DATE_FORMAT", System.Globalization.CultureInfo.CurrentCulture);
            return true;
        }

        private void ComputeNumber(string field)
        {
            if (field == "pri" || field == "qnt")
            {
                // The amount is quantity times price, rounded to 2 places with midpoints away from
                // zero, e.g. qnt 1 and pri 2.125 give je 2.13.
                DataEntity.je = Math.Round(DataEntity.qnt*DataEntity.pri,2, MidpointRounding.AwayFromZero);
            }
        }
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command instance is built each time the property is read.
                return new RelayCommand<ExCommandParameter>(p =>
                {
                    if (!(p.Sender is TextBox))
                    {
                        return;
                    }
                    TextBox FeildTextBox = (TextBox)p.Sender;
                    if (p.EventArgs is KeyEventArgs)
                    {
                        var args = p.EventArgs as KeyEventArgs;
                        // Key events on KEY_INPUT_FIELD go on only for Return, while key events on
                        // any other box go on for every key.
                        if (args.Key != Key.Return && FeildTextBox.Name.Equals("KEY_INPUT_FIELD"))
                        {
                            return;
                        }
                    }
                    // The amount is recalculated only when CheckValue accepts the trimmed text.
                    if (this.CheckValue(FeildTextBox.Name, FeildTextBox.Text.Trim()))
                    {
                        ComputeNumber(FeildTextBox.Name);
                    }
                    // The exact type is compared, so only TextChangedEventArgs triggers
                    // reformatting, using the field info for the box's name.
                    if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, FeildTextBox, _filedsInfo[FeildTextBox.Name]);
                    }
                });
            }
        }
    }
}
