/*
 * A WPF view model for adding or editing one wtdb_info record. The constructor creates the
 * business-logic helpers, reads the table's column names and field metadata, and builds the
 * two-entry lc_type dropdown. Initial either loads the record named by KeyValue or prepares a new
 * one, then hands the shared state to the WZFCheckBizLogic instance. CheckAllValue fills the error
 * grid through that instance, Submit inserts or updates through WZFBizLogic and refreshes the list
 * view model, and LostFocus runs field linkage and formatting while the user edits.
 */
#pragma warning disable 1591

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using DradaZo;
    using Entities;
    using Entities.WM.WZFEntities;
    using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    /// <summary>
    /// 税单表体
    /// </summary>
    public class AddUpdDBTSViewModel : ElraDor.WPFWindow.AddUpdBaseVM
    {

        #region Fileds&Properties
        /// <summary>
        /// Set to true at the start of Initial and back to false at its end, so it is true only
        /// while the entity is being loaded or prepared.
        /// </summary>
        public bool _isInital { get; set; }
        protected readonly IntelligentBussinessInformationCheckScore _bizLogic;
        protected readonly WZFBizLogic dbl;
        protected readonly PlatformProcessing _platformLogic;
        /// <summary>
        /// Holds the entity, error entity and grid sources that Initial passes to SetProperty, so
        /// Initial must run before CheckAllValue or sb_no_fv use it.
        /// </summary>
        WZFCheckBizLogic _addUpdBizLogic;
        /// <summary>
        /// Read once in the constructor; Submit uses it to limit which entity properties go into
        /// the insert or update dictionary.
        /// </summary>
        protected List<string> listColNames;

        public wtdb_info DataEntity
        {
            get
            {
                return m_DataEntity;
            }
            set
            {
                m_DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        private wtdb_info m_DataEntity;

        //错误列表数据
        public WtDbInfoErrorEntity ErrorEntity
        {
            get
            {
                return m_errorEntity;
            }
            set
            {
                m_errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }
        private WtDbInfoErrorEntity m_errorEntity;

        public Visibility AddUdpVisibility
        {
            get
            {
                return m_AddUdpVisibility;
            }
            set
            {
                m_AddUdpVisibility = value;
                RaisePropertyChanged("AddUdpVisibility");
            }
        }
        private Visibility m_AddUdpVisibility;

        public ObservableCollection<ExemptionMode> BottomCollectionLc_type
        {
            get
            {
                return m_BottomCollectionLc_type;
            }
            set
            {
                m_BottomCollectionLc_type = value;
                RaisePropertyChanged("BottomCollectionLc_type");
            }
        }
        private ObservableCollection<ExemptionMode> m_BottomCollectionLc_type;

        public ExemptionMode BottomCollectionSelectedItemLc_type
        {
            get
            {
                return m_BottomCollectionSelectedItemLc_type;
            }
            set
            {
                m_BottomCollectionSelectedItemLc_type = value;
                RaisePropertyChanged("BottomCollectionSelectedItemLc_type");
            }
        }
        private ExemptionMode m_BottomCollectionSelectedItemLc_type;

        #endregion


        #region Construct&Load

        /// <summary>
        /// 构造初始化
        /// </summary>
        public AddUpdDBTSViewModel()
            : base()
        {
            _platformLogic = new PlatformProcessing();
            dbl = new WZFBizLogic();
            _bizLogic = new IntelligentBussinessInformationCheckScore();
            _addUpdBizLogic = new WZFCheckBizLogic();
            this.EntityName = "wtdb_info";
            this.TableName = "wtdb_info";
            this.KeyFiled = "wtdb_ID";
            // This must come after TableName is assigned, because the column lookup uses it.
            this.listColNames = dbl.GetTableColNames(TableName);
            // This needs EntityName, which is set above, to build _filedsInfo.
            this.SetUISpecialProperties();
            this.BottomCollectionLc_type = GetBottomCollectionLc_type();
            // Writing the backing field raises no PropertyChanged, which is enough during
            // construction.
            this.m_AddUdpVisibility = Visibility.Collapsed;
            this.continueFields = new string[] { "sb_no", "lc_type", "d_date", "d_year", "sb_ym" };//新建时不需要重置的字段
        }



        /// <summary>
        /// 设置界面的特殊属性
        /// </summary>
        private void SetUISpecialProperties()
        {
            Dictionary<string, Dictionary<string, object>> dicKeysDatas = new Dictionary<string, Dictionary<string, object>>();
            dicKeysDatas = this._platformLogic.GetEntityProperty("wtdb_info");
            this._filedsInfo = _platformLogic.GetEntityColums(dicKeysDatas, EntityName);
            // The indexers throw KeyNotFoundException if the metadata for wtdb_info has no sb_ym
            // or sh_fjh entry.
            this._filedsInfo["sb_ym"]["FormTypeName"] = "Year-Month";
            this._filedsInfo["sh_fjh"]["FormTypeName"] = "ShFshdDataGridParams";
        }

        /// <summary>
        /// Initial
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new WtDbInfoErrorEntity();
            // A blank key means add mode.
            if (KeyValue == null || string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // If no row matches LastKeyValue, indexing [0] throws.
                    DataEntity = dbl.QueryEntityByColum<wtdb_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new wtdb_info();
                    // A brand-new record defaults to code "1", the first dropdown entry.
                    DataEntity.lc_type = "1";
                }
                else
                {
                    // This reuses the last record and passes continueFields, which the
                    // constructor's comment lists as the fields not reset for a new entry.
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }
                // A new id in "N" format (32 hex digits, no hyphens) is issued on every add.
                // Carried-over data is therefore inserted as a new row and does not overwrite the
                // last one.
                DataEntity.wtdb_ID = Guid.NewGuid().ToString("N");
            }
            else
            {
                // In edit mode a key with no matching row makes [0] throw.
                DataEntity = dbl.QueryEntityByColum<wtdb_info>(TableName, KeyFiled, KeyValue)[0];
                this.sb_no_fv("sb_ym");
            }
            // The helper keeps these references, so later checks write into the same ErrorEntity
            // and grid sources that the view binds to.
            this._addUpdBizLogic.SetProperty(DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, this.KeyFiled, this.KeyValue, this.EntityName, this._filedsInfo);
            _isInital = false;
        }

        /// <summary>
        /// 字段联动处理
        /// </summary>
        /// <param name="name"></param>
        private void sb_no_fv(string name)
        {
            // name is a control or field name. Only sb_no and wt_nsrdj_no trigger any linkage, and
            // every other name does nothing.
            if (name.Equals("sb_no"))
            {
                _addUpdBizLogic.sb_no_fv(8, true, false);
            }
            else if (name.Equals("wt_nsrdj_no"))
            {
                _addUpdBizLogic.wt_nsrdj_no_Default();
            }
        }

        /// <summary>
        /// 类型下拉数据
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<ExemptionMode> GetBottomCollectionLc_type()
        {
            // These codes match the ones Submit turns into lc_type_name.
            ObservableCollection<ExemptionMode> list = new ObservableCollection<ExemptionMode>();
            ExemptionMode first = new ExemptionMode();
            first.code = "1";
            first.name = "Type 1";
            list.Add(first);
            ExemptionMode second = new ExemptionMode();
            second.code = "2";
            second.name = "Type 2";
            list.Add(second);
            return list;
        }

        #endregion


        #region Action

        /// <summary>
        /// 校验
        /// </summary>
        protected override void CheckAllValue()
        {
            // Outside the Formal access rules, the whole table is counted with an empty filter.
            // With 5 rows already present, even editing an existing record adds the message and
            // returns before any other check runs, and ErrorEntity is not rebuilt.
            if (GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.Formal)
            {
                int count = _bizLogic.Sel_TabCount("wtdb_info", "");
                if (count >= 5)
                {
                    dataGridOneItemsSource.Add("The restricted edition allows at most 5 records.");
                    return;
                }
            }
            // A fresh error entity is created and handed to the helper, so only this pass's errors
            // are reported.
            ErrorEntity = new WtDbInfoErrorEntity();
            _addUpdBizLogic.errorEntity = ErrorEntity;
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            if (!string.IsNullOrEmpty(DataEntity.sb_ym))
            {
                _addUpdBizLogic.CheckSbym("sb_ym");
            }
            _addUpdBizLogic.sb_no_fv(8, false, true);
            _addUpdBizLogic.chk_cpcode_nsrsbh("nsrsbh");
            _addUpdBizLogic.CheckUniqueBySqDateForce("nsrsbh");
            _addUpdBizLogic.chk_cpcode_nsrsbh("wt_nsrdj_no");
            _addUpdBizLogic.CheckUniqueBySqDateForce("wt_nsrdj_no");
            _addUpdBizLogic.wtdb_nsrdj_no_sb_fv("wt_nsrdj_no");
            _addUpdBizLogic.CheckUniqueBySqDateForce("check_col_1");
            _addUpdBizLogic.CheckUniqueBySqDateForce("check_col_2");
            _addUpdBizLogic.CheckUniqueBySqDateForce("check_col_3");
            // An audited record adds a message to the grid after all the field checks have run.
            if ("1".Equals(DataEntity.sh_flag))
            {
                DataGridOneItemsSource.Add("The record has been audited.");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // The dictionary maps column names to the entity's values and is limited to
                // listColNames.
                Dictionary<string, object> dicData = GetDataDic(DataEntity, listColNames);
                // ID is removed so it is never written.
                if (dicData.ContainsKey("ID"))
                {
                    dicData.Remove("ID");
                }
                // Add mode inserts with the id generated in Initial, and edit mode updates the row
                // matched by KeyValue.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dicData[KeyFiled] = DataEntity.wtdb_ID;
                    dbl.InsertData(dicData, TableName);
                }
                else
                {
                    dicData[KeyFiled] = KeyValue;
                    dbl.UpdateData(dicData, TableName, KeyFiled);
                }
                // The display name is set only after the save and only for codes "1" and "2". Any
                // other code leaves lc_type_name unchanged.
                if ("1".Equals(DataEntity.lc_type))
                {
                    DataEntity.lc_type_name = "Type 1";
                }
                else if ("2".Equals(DataEntity.lc_type))
                {
                    DataEntity.lc_type_name = "Type 2";
                }
                // The static list instance must exist. It receives the saved entity and KeyValue,
                // which is blank when the record is new.
                DBTSViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "AddUpdDBTSViewModel Submit");
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "保存失败！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.系统提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                // After logging and warning the user, the exception is rethrown so the caller
                // still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Lost Focus
        /// </summary>
        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                // Each read creates a new RelayCommand around LostFocus.
                return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(LostFocus);
            }
        }

        /// <summary>
        /// 更改事件
        /// </summary>
        /// <param name="parameter"></param>
        private void LostFocus(ElraDor.Interactivity.ExCommandParameter parameter)
        {
            try
            {
                // For a text box, linkage runs by control name, and formatting follows only for
                // TextChanged events. A name missing from _filedsInfo throws there and is caught
                // below.
                if (parameter.Sender is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox tb = (System.Windows.Controls.TextBox)parameter.Sender;
                    this.sb_no_fv(tb.Name);

                    if (parameter.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                    }
                }
                // Date pickers get linkage by name only, with no formatting step.
                if (parameter.Sender is System.Windows.Controls.DatePicker)
                {
                    this.sb_no_fv(((System.Windows.Controls.DatePicker)parameter.Sender).Name);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a failed linkage or format step does not
                // interrupt editing.
                CommonFunctions.WriteExceptionLog(e, "AddUpdDBTSViewModel LostFocus");
            }
        }

        #endregion

    }
}
#pragma warning restore 1591
