/*
 * A WPF view model adds or edits one zzf record and lists its zzf_fymx detail rows. Initial loads
 * the record by KeyValue, or creates or resets a blank one. Submit inserts the record under a new
 * GUID key or updates it, adds a GetCopyObject result to ChangedDatas and raises the changed-data
 * event. Validation runs the base field checks and then date-format checks. Detail rows are paged
 * through a query condition that InputCollection extends, and they open in a
 * ModifyOrAddOverheadDetail dialog. Text boxes losing focus recompute se from amt and sl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ElraDor.WPFWindow;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Windows;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.Helper;
using System.Windows.Input;
using ETRIMP_Common;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddOverheadVM : RCAddUpdBaseViewModel
    {
        #region 属性



        private zzf _dataEntity;
        /// <summary>
        /// Initial sets this to true at its start and back to false at its end, so it is true only
        /// while the entity is being loaded.
        /// </summary>
        public bool _isInital { get; set; }

        public zzf DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged(() => DataEntity);
            }
        }
        /// <summary>
        /// Per-field error flags; Initial, CheckAllValue and ShowAddSubItem each replace it with a
        /// new instance so flags from an earlier pass are dropped.
        /// </summary>
        private RiskControl.Model.zzfIsErrorEntity _errorEntity;
        public RiskControl.Model.zzfIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value; RaisePropertyChanged(() => ErrorEntity); }
        }


        /// <summary>
        /// Each read builds a new RelayCommand bound to lostFocus.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(lostFocus); }
        }

        #endregion

        #region 方法
        public override void Initial()
        {
            base.Initial();
            _isInital = true;
            ErrorEntity = new RiskControl.Model.zzfIsErrorEntity();

            // A blank KeyValue means add mode: the first call creates an empty zzf, and later
            // calls keep the existing entity and reset it through ResetDataEntiyValue with
            // continueFields.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new zzf();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Edit mode takes element 0 of the rows where KeyFiled equals KeyValue, so at
                // least one row must match, and it hides the save-and-continue button.
                DataEntity = _bizLogic.QueryEntityByColum<zzf>(TableName, KeyFiled, KeyValue)[0];
                SaveAndContinueVisibility = Visibility.Collapsed;
            }
            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dicUpdate = GetDataDic(DataEntity, listColNames);

                // The key is captured before an insert sets KeyValue, so for a new record the
                // event gets the blank pre-submit key.
                var keyValue = KeyValue;
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a GUID key on the entity and in the column dictionary
                    // before insert, and KeyValue is set once the insert succeeds, so a later
                    // Submit on this instance updates instead of inserting again.
                    var newKeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    dicUpdate[KeyFiled] = newKeyValue;
                    _bizLogic.InsertData(dicUpdate, TableName);
                    KeyValue = newKeyValue;
                }
                else
                {
                    dicUpdate[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dicUpdate, TableName, KeyFiled);
                   
                }
                
                var beSubmited = CommonFunctions.GetCopyObject<zzf>(DataEntity);
                base.ChangedDatas.Add(beSubmited);
                
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(beSubmited, keyValue));
            }
            catch (Exception ex)
            {

                // Exceptions are logged and not rethrown; if the insert throws, KeyValue stays
                // blank and no event is raised.
                CommonFunctions.WriteExceptionLog(ex, Resource.ResourceLisTypeInfo.Instance.UploadFailure);

            }
        }

        protected override void CheckAllValue()
        {
            
                ErrorEntity = new RiskControl.Model.zzfIsErrorEntity();
                BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

                #region 自定义验证


                // Custom date checks run after the base checks and add to the same ErrorEntity and
                // message list.
                ComCheck();

                #endregion
        }

        private void ComCheck()
        {
            DateTime time;
            // "yyyy-M-d" allows one- or two-digit months and days; a null provider means the
            // current culture; an empty value passes, while a value with a time part fails.
            if (!string.IsNullOrEmpty(DataEntity.qsym) && !DateTime.TryParseExact(DataEntity.qsym, "yyyy-M-d", null, System.Globalization.DateTimeStyles.None, out time))
            {
                ErrorEntity.qsym = true;
                DataGridOneItemsSource.Add(Resource.ResourceLisTypeInfo.Instance.BeginTime);
            }
            if (!string.IsNullOrEmpty(DataEntity.jzym) && !DateTime.TryParseExact(DataEntity.jzym, "yyyy-M-d", null, System.Globalization.DateTimeStyles.None, out time))
            {
                ErrorEntity.jzym = true;
                DataGridOneItemsSource.Add(Resource.ResourceLisTypeInfo.Instance.OutTime);
            }
        }
        /// <summary>
        /// se is amt times sl divided by 100, rounded to 2 places: amt 333.33 with sl 13 gives
        /// 43.3329, stored as 43.33. Text boxes with other names change nothing.
        /// </summary>
        private void ChangeTotalValue(string colName)
        {
            if (colName.Equals(zzf.FieldName_Sl) || colName.Equals(zzf.FieldName_Amt))
            {

                DataEntity.se = CommonFunctions.RoundDecimal((DataEntity.amt * DataEntity.sl) / 100, 2);
            }
        }

        /// <summary>
        /// With Yes the view model adds another record. With No or Cancel the window closes with
        /// DialogResult true, unless IsContinue is set.
        /// </summary>
        protected override void ShowAddSubItem(object thisWindow)
        {
            SetBtnEnable();
            ErrorEntity = new RiskControl.Model.zzfIsErrorEntity();

            bool? showDialog = ETRIMP_MessageBoxWPF.Show(null, Resource.ResourceLisTypeInfo.Instance.AddNullTextError, ETRIMP_MessageBoxCaption.Tip_Information, ETRIMP_MessageBoxIcon.Help, ETRIMP_MessageBoxButtons.YesNoCancel);
            if (showDialog == true)
            {
                Add(thisWindow);
            }
            else

                if (!IsContinue)
                {
                    ((Window)thisWindow).DialogResult = true;
                }

        }

        /// <summary>
        /// The parent key and the zyfp_no value are set before vm.Initial so the detail view model
        /// has them while loading, and this view model subscribes to its saved-data event.
        /// </summary>
        protected override bool? ShowAddView(object parentWindow)
        {

            bool? result = false;


            View.Payment.ModifyOrAddOverheadDetail win = new View.Payment.ModifyOrAddOverheadDetail();
            win.IsAddIcoVisibility = Visibility.Visible;
            var vm = (ModifyOrAddOverheadDetailVM)win.DataContext;
            vm.ChangedDatasChanged += OnChangedDatasChanged;
            vm.ParentIDKey = zyfp.FieldName_sfgydw_dm;
            vm.ParentIDValue = DataEntity.zyfp_no;
            vm.ParentEntity = this.DataEntity;

            vm.Initial();
            vm.ThisWin = win;
            win.Owner = parentWindow as Window;
            result = win.ShowDialog();
            return result;
        }
        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass item = null;
            // The first entry of SelectedDC wins; SelectItem is used only when nothing is in
            // SelectedDC. The item is cast to zzf_fymx below.
            if (SelectedDC.Count > 0) item = SelectedDC.First().Value;
            else item = SelectItem;

            bool? result = false;


            View.Payment.ModifyOrAddOverheadDetail win = new View.Payment.ModifyOrAddOverheadDetail();
            win.IsAddIcoVisibility = Visibility.Collapsed;
            win.IsMotifyIcoVisibility = Visibility.Visible;
            var vm = (ModifyOrAddOverheadDetailVM)win.DataContext;

            win.WinState = WinModificationState.Modify;
            win.Owner = parentWindow as Window;
            // KeyValue must be set before Initial so the detail loads in edit mode; IsView is set
            // only after Initial.
            vm.KeyValue = ((zzf_fymx)item).zzf_fymx_id;

            vm.Initial();
            vm.IsView = isView;
            vm.ThisWin = win;
            result = win.ShowDialog();
            return result;
        }
        protected override string InputCollection()
        {
            string s = base.InputCollection();
            // Restricts the detail query to this record's zyfp_no, with zyfp_zt fixed at 100.
            s = s + "&needid=" + DataEntity.zyfp_no + "&zyfp_zt=100";
            return s;
        }

        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> ObC = new ObservableCollection<ParentClass>();

           
            // Replaces the empty collection built above with one page of zzf_fymx rows;
            // displayCount is set by the paging call.
            ObC = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<zzf_fymx>(zzf_fymx.TableName, condition, null, pageSize, currentPage, out displayCount, null));
            return ObC;



        }
        #endregion
        private void lostFocus(ExCommandParameter obj)
        {

            try
            {
                // The ComboBox branch only casts the sender and takes no further action.
                if (obj.Sender is System.Windows.Controls.ComboBox)
                {
                    var cmb = (System.Windows.Controls.ComboBox)obj.Sender;


                }
                if (obj.Sender is System.Windows.Controls.TextBox)
                {
                    var txt = (System.Windows.Controls.TextBox)obj.Sender;

                    // The text box's Name is compared with the sl and amt field-name constants to
                    // decide whether to recompute.
                    ChangeTotalValue(txt.Name);

                }

            }
            catch (Exception ex)
            {

                // A failed recalculation is logged rather than thrown back into the focus event.
                CommonFunctions.WriteExceptionLog(ex, Resource.ResourceLisTypeInfo.Instance.CalException);
            }

        }
        

       
    }
}
