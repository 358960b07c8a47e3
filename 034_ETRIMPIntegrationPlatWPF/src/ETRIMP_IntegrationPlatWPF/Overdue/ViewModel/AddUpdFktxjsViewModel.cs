/*
 * Backs an add/edit form for one fktxjs_info record. The constructor fixes the table, key column
 * and carried-over fields, then caches the table's column names. Initial must run first: it either
 * loads the record named by KeyValue or builds a new one with a fresh GUID key. CheckAllValue
 * rebuilds the error flags and adds the report-month rules to the base field checks. Submit then
 * inserts or updates through OverDueLogic and refreshes the list in OverdueViewModel.
 */
using System;
using System.Collections.Generic;
using ElraDor.Helper;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using ElraDor.Interactivity;
using System.Globalization;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class AddUpdFktxjsViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Column names read once in the constructor; Submit uses them to build the row dictionary.
        /// </summary>
        private List<string> tableColumns;
        /// <summary>
        /// True only while Initial is filling DataEntity.
        /// </summary>
        public bool _isInital { get; set; }
        private readonly OverDueLogic logic = new OverDueLogic();

        FxtxjsErrorEntity errorEntity;
        public FxtxjsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        fktxjs_info dataEntity;   
        public fktxjs_info DataEntity
        {
            get { return dataEntity; }
            set { dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        public AddUpdFktxjsViewModel()
        {
            TableName = "fktxjs_info";
            EntityName = "fktxjs_info";
            KeyFiled = "fktxjs_ID";
            // Fields handed to ResetDataEntiyValue when a new record starts from the last saved
            // one.
            continueFields = new string[]
            {
                "fktxjs_ID","fktxjs_name","fktxjs_idcard","fktxjs_sex","fktxjs_birthday","fktxjs_nation","fktxjs_wfbm",
            };
            tableColumns = logic.GetTableColNames(TableName);
            _filedsInfo = new DetailCollectionBizLogic().LoadEntitiesDictionary(EntityName, "fktxjs_info");
        }

        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new FxtxjsErrorEntity();
            // An empty KeyValue means a new record.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // Reloads the previous record by LastKeyValue and takes the first row returned.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = logic.QueryEntityByColum<fktxjs_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new fktxjs_info();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // The new key is set here; Submit's insert branch reads it back.
                DataEntity.fktxjs_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Edit mode keeps the first row matching KeyValue.
                DataEntity = logic.QueryEntityByColum<fktxjs_info>(TableName, KeyFiled, KeyValue)[0];
            }

            _isInital = false;
        }
        protected override void CheckAllValue()
        {      
            // A fresh error object per check, so flags from an earlier pass don't remain.
            ErrorEntity = new FxtxjsErrorEntity();  

            base.BaseAllFiledCheck(DataEntity, true, errorEntity);  
            CheckReportMonth();
        }

        /// <summary>
        /// Checks sb_ym as "yyyy-MM" (e.g. "2024-05") with a year from 2000 to next year, then
        /// checks it is not used by another record. Each failure adds a message and sets
        /// ErrorEntity.sb_ym.
        /// </summary>
        private void CheckReportMonth()
        {
            // Any value whose length is not seven returns at once, with no message and no flag.
            if (DataEntity.sb_ym.Length != 7)
            {
                return;
            }
            DateTime dateValue;
            if (DateTime.TryParseExact(DataEntity.sb_ym, "yyyy-MM", null, DateTimeStyles.None, out dateValue))
            {
                if (dateValue.Year > DateTime.Now.Year + 1)
                {
                    DataGridOneItemsSource.Add("  *上报月份大于当前时间1年,请重新录入");
                    ErrorEntity.sb_ym = true;
                }
                if (dateValue.Year < 2000)
                {
                    DataGridOneItemsSource.Add("  *上报月份不符合规定!");
                    ErrorEntity.sb_ym = true;
                }
            }
            else
            {
                DataGridOneItemsSource.Add("  *上报月份不符合规定!");
                ErrorEntity.sb_ym = true;
            }

            // The database count runs only when the format and year checks passed.
            if (ErrorEntity.sb_ym)
            {
                return;
            }
            // Counts other rows with the same month, leaving out this record's own ID so an edit
            // doesn't match itself; single quotes are doubled inside the literals.
            if (logic.Get_tab_count(TableName, "sb_ym='" + DataEntity.sb_ym.Replace("'", "''") + "' and fktxjs_ID<>'" + (DataEntity.fktxjs_ID ?? string.Empty).Replace("'", "''") + "'") > 0)
            {
                DataGridOneItemsSource.Add("  *该上报月份已存在,请重新录入");
                ErrorEntity.sb_ym = true;
            }
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, tableColumns);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // On insert the key comes from the GUID set in Initial.
                    dic.Add(KeyFiled, DataEntity.fktxjs_ID);
                    logic.InsXXData(dic, TableName);
                }
                else
                {
                    // On update the key is forced to KeyValue, replacing whatever the entity
                    // dictionary held.
                    dic[KeyFiled] = KeyValue;
                    logic.UpdXXData(dic, TableName, KeyFiled);
                }
                // Runs only if the save did not throw. Exceptions are logged and passed on, so the
                // caller sees the failure.
                OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {             
                CommonFunctions.WriteExceptionLog(ex, "非税投诉举报Submit错误");
                throw;
            }
        }
        /// <summary>
        /// Static, so one delegate is shared by all instances; each get wraps it in a new
        /// RelayCommand.
        /// </summary>
        static Action<ElraDor.Interactivity.ExCommandParameter> lostFocusAction;       
        public ICommand LostFocusCommond
        {
            get
            {
                if (lostFocusAction == null)
                {
                    lostFocusAction = new Action<ElraDor.Interactivity.ExCommandParameter>(b =>
                    {
                    });
                }
                return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(lostFocusAction);
            }
        }
    }
}
