/*
 * Backs the add and edit dialog for a wtdb_info record. The constructor fixes the table, key
 * column and field settings; Initial then loads or builds the record and hands it, with
 * ErrorEntity and the base class's grid sources, to checkLogic; CheckAllValue runs the full
 * checks; Submit writes the row and reports the result back. Initial must run before the checks or
 * Submit, because it sets the checkLogic state and, for a new record, the key Submit inserts with.
 * Single-field checks also run when bound controls fire LostFocusCommond.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ElraDor.WPFWindow;
using Entities;
using DradaZo;
using ETRIMP_Common;
using System.Windows.Controls;
using Entities.WM.WZFEntities;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.Model;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public class AddUpdDBTSViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// In this class it only supplies the per-day record count that CheckAllValue limits.
        /// </summary>
        protected readonly IntelligentBussinessInformationCheckScore _bizLogic = new IntelligentBussinessInformationCheckScore();

        protected readonly  WZFBizLogic dbl = new WZFBizLogic();

        /// <summary>
        /// Its checks work on the state handed over by SetProperty in Initial, so they need Initial
        /// to have run first.
        /// </summary>
        private WZFCheckBizLogic checkLogic = new WZFCheckBizLogic();

        /// <summary>
        /// Read once in the constructor; Submit uses it to pick which DataEntity values go into the
        /// row dictionary.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// True only while Initial is running.
        /// </summary>
        public bool _isInital { get; set; }

        private wtdb_info dataEntity;
        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>
        public Entities.ParentClass EntityModel => DataEntity;
        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        public wtdb_info DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private WtDbInfoErrorEntity errorEntity;
        public WtDbInfoErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }


        private Visibility addUdpVisibility = Visibility.Collapsed;
        public Visibility AddUdpVisibility
        {
            get { return addUdpVisibility; }
            set { addUdpVisibility = value; RaisePropertyChanged("AddUdpVisibility"); }
        }

        protected readonly PlatformProcessing _platformLogic = new PlatformProcessing();

        /// <summary>
        /// 绑定下拉列表数据源 根据注册类型
        /// </summary>
        private ObservableCollection<ExemptionMode> bottomCollectionLcType;

        public ObservableCollection<ExemptionMode> BottomCollectionLc_type
        {
            get { return bottomCollectionLcType; }
            set { bottomCollectionLcType = value; RaisePropertyChanged("BottomCollectionLc_type"); }
        }

        private ExemptionMode bottomCollectionSelectedItemLcType;

        public ExemptionMode BottomCollectionSelectedItemLc_type
        {
            get
            {
                return bottomCollectionSelectedItemLcType;
            }

            set
            {
                bottomCollectionSelectedItemLcType = value;

                RaisePropertyChanged("BottomCollectionSelectedItemLc_type");
            }
        }

        public AddUpdDBTSViewModel()
        {
            // TableName and EntityName must be set before the two calls below, which read them.
            TableName = "wtdb_info";
            EntityName = "wtdb_info";
            KeyFiled = "wtdb_ID";

            listColNames = dbl.GetTableColNames(TableName);
            GetPropertDescription();

            // When a new record starts from the last saved one, these fields go to
            // ResetDataEntiyValue in Initial.
            continueFields = new string[] { "sb_sj", "lc_type_name", "lc_type", "sh_flag", "sb_fv" };

            BottomCollectionLc_type = Initialization();
        }




        private void GetPropertDescription()
        {
            #region 获取属性标题和是否允许插入
            Dictionary<string, Dictionary<string, object>> attrsInfo = new Dictionary<string, Dictionary<string, object>>();

            // The titles and null rules come from the error entity's attributes and are then
            // matched to the columns named under EntityName.
            attrsInfo = _platformLogic.GetEntityProperty("WtDbInfoErrorEntity");

            _filedsInfo = _platformLogic.GetEntityColums(attrsInfo, EntityName);
            #endregion

            #region 将标题和是否允许插入拷贝出来绑定到界面上

            // These flags override what the entity attributes say: wtdb_nsrdj_no may be empty and
            // sb_fv is required (where the settings name them: this product's wtdb_info has neither field).
            if (_filedsInfo.ContainsKey("wtdb_nsrdj_no"))
                _filedsInfo["wtdb_nsrdj_no"]["AllowNull"] = "True";
            if (_filedsInfo.ContainsKey("sb_fv"))
                _filedsInfo["sb_fv"]["AllowNull"] = "False";
            #endregion
        }

        public override void Initial()
        {
            _isInital = true;
            // A fresh error entity each time, so errors from an earlier open are not shown again.
            ErrorEntity = new WtDbInfoErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Indexing [0] throws if no row has this key.
                DataEntity = dbl.QueryEntityByColum<wtdb_info>(TableName, KeyFiled, KeyValue)[0];
                // CheckInput only acts on "sb_sj" and "sb_fv_rmb", so this call runs no check.
                CheckInput("sb_ym");
            }
            else
            {
                // Only when no record is held yet does a new entry start from the last saved
                // record.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dbl.QueryEntityByColum<wtdb_info>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    DataEntity = new wtdb_info();
                    // "B" is the first dropdown item, so a blank record opens with it selected.
                    DataEntity.lc_type = "B";
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }

                // Both new-record paths get a new key, so a record started from the last saved one
                // never carries that row's key; Submit inserts with this value.
                DataEntity.wtdb_ID = Guid.NewGuid().ToString("D");
            }

            // dataEntity is the field behind DataEntity, so the checks work on the same object the
            // view binds.
            checkLogic.SetProperty(dataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            _isInital = false;
        }


        /// <summary>
        /// 按字段检查输入
        /// </summary>
        /// <param name="fieldName"></param>
        void CheckInput(string fieldName)
        {
            // Only these two field names trigger a check; any other name does nothing.
            if (fieldName.Equals("sb_sj"))
            {
                checkLogic.sb_no_fv(8, true, false);
            }
            else if (fieldName.Equals("sb_fv_rmb"))
            {
                checkLogic.wt_nsrdj_no_Default();
            }
        }

        /// <summary>
        /// 检查所有控件赋值情况
        /// </summary>
        protected override void CheckAllValue()//检查控件赋值
        {
            // The limit applies only when the access rules type is not the default; with a count
            // of 5 or more, input_buyer_no is flagged and the method returns before any other
            // check, leaving the previous ErrorEntity in place.
            if (GlobalSystemParam.CurrentAccessRulesType != default(CommonEnum.XTAccessRulesNumber))
            {
                //当日同一个人连续填写不能超过5张
                int sbcount = _bizLogic.Sel_TabCount("wtdb_info", "");
                if (sbcount >= 5)
                {
                    dataGridOneItemsSource.Add("input_buyer_no");
                    return;
                }
            }

            ErrorEntity = new WtDbInfoErrorEntity();
            // The new error entity is also given to checkLogic, so its checks write into the
            // object the view binds.
            checkLogic.errorEntity = ErrorEntity;

            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // The month check runs only when sb_ym has a value.
            if (!string.IsNullOrEmpty(DataEntity.sb_ym))
            {
                checkLogic.CheckSbym("sb_ym");
            }

            checkLogic.sb_no_fv(8, false, true);

            checkLogic.chk_cpcode_nsrsbh("nsr_dj_no");
            checkLogic.CheckUniqueBySqDateForce("nsr_dj_no");

            checkLogic.chk_cpcode_nsrsbh("sb_fv_rmb");
            checkLogic.CheckUniqueBySqDateForce("sb_fv_rmb");
            checkLogic.wtdb_nsrdj_no_sb_fv("sb_fv_rmb");

            checkLogic.CheckUniqueBySqDateForce("input_date");
            checkLogic.CheckUniqueBySqDateForce("sb_lx");
            checkLogic.CheckUniqueBySqDateForce("sb_sqd_no");

            // A sh_flag of "2" always flags sbr_no, whatever the other checks found.
            if (string.Equals("2", DataEntity.sh_flag))
            {
                DataGridOneItemsSource.Add("sbr_no");
            }
        }

        protected override void Submit()
        {
            try
            {
                var dataDic = GetDataDic(DataEntity, listColNames);
                string BuyerNo = KeyValue;
                // This key is dropped so that it is never written to the table.
                if (dataDic.ContainsKey("wtdb_nsrdj_no_s"))
                {
                    dataDic.Remove("wtdb_nsrdj_no_s");
                }

                //新增
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new row uses the key generated in Initial; an edit keeps the key it was
                    // opened with.
                    dataDic[KeyFiled] = DataEntity.wtdb_ID;
                    dbl.InsertData(dataDic, TableName);
                }
                //修改
                else
                {
                    dataDic[KeyFiled] = KeyValue;
                    dbl.UpdateData(dataDic, TableName, KeyFiled);
                }

                // The display name is set on DataEntity after the write, matching the dropdown
                // labels; codes other than "A" and "B" leave it unchanged.
                if ("B".Equals(DataEntity.lc_type))
                {
                    DataEntity.lc_type_name = "一般纳税人";
                }
                else if ("A".Equals(DataEntity.lc_type))
                {
                    DataEntity.lc_type_name = "小规模人";
                }

                // The object from GetCopyObject is what ChangedDatas and the event carry; BuyerNo
                // is the key the dialog opened with, empty for a new record.
                ParentClass ModifyEn = CommonFunctions.GetCopyObject<ParentClass>(DataEntity);
                ChangedDatas.Add(ModifyEn);

                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(ModifyEn, BuyerNo));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "委托单申请单提交时异常");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败！", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                // After logging and the warning box, the exception is rethrown, so the caller also
                // sees the failure.
                throw;
            }


        }




        #region 绑定注册类型下拉开关开始

        /// <summary>
        /// The codes match the lc_type values Submit turns into names, and "B" matches the default
        /// set in Initial.
        /// </summary>
        private ObservableCollection<ExemptionMode> Initialization()
        {
            ObservableCollection<ExemptionMode> array = new ObservableCollection<ExemptionMode>();

            //code (编码) , name 备注
            array.Add(new ExemptionMode() { code = "B", name = "一般纳税人" });
            array.Add(new ExemptionMode() { code = "A", name = "小规模人" });

            return array;
        }

        public ICommand LostFocusCommond
        {
            get
            {
                // Each read builds a new RelayCommand around LostFocus.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }

        void LostFocus(ExCommandParameter p)
        {
            try
            {
                if (p.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)p.Sender;
                    // The control's Name is used as the field name, so controls must be named
                    // after their columns.
                    CheckInput(textBox.Name);

                    // Only text-changed events reformat the value; _filedsInfo[textBox.Name]
                    // throws for a name missing from the settings, and the catch below logs it.
                    if (p.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }
                }

                if (p.Sender is System.Windows.Controls.DatePicker)
                {
                    CheckInput((p.Sender as System.Windows.Controls.DatePicker).Name);
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a failing check does not break the
                // control's event handling.
                CommonFunctions.WriteExceptionLog(ex, "检查文本框内容时异常");
            }
        }

        #endregion
    }
}
