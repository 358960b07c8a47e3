/*
 * A view model for a dialog that adds or edits one ghs_hmd row, the supplier blacklist record. The
 * constructor fixes the table, entity and key names and loads the field dictionary. Initial must
 * run before Submit, because it reads the table's column names and either prepares a new entity or
 * loads the one named by KeyValue. CheckAllValue runs the base field checks and then rejects an
 * nsrdj_no already used by another row. Submit inserts or updates through RiskControlBizLogic and
 * then reports a copy of the saved entity through ChangedDatas and the changed event.
 */
using DradaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_Common;
using System.Windows.Controls;
using Entities;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ElraDor.WPFWindow;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 供应商黑名单
    /// </summary>
    public class ModifyOrAddSupplierBlacklistVM : AddUpdBaseVM
    {
        /// <summary>
        /// Created in the constructor and used for field metadata, column lookups, queries and
        /// writes.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;

        /// <summary>
        /// Filled by Initial and read by Submit to build the column dictionary, so Submit depends
        /// on Initial having run.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 是否页面初始化
        /// </summary>
        public bool _isInital { get; set; }

        #region 属性绑定
        private Entities.WM.RiskControlEntities.ghs_hmd _DataEntity;
                
        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>
        public Entities.ParentClass EntityModel => DataEntity;
        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        /// <summary>
        /// 单条数据
        /// </summary>
        public Entities.WM.RiskControlEntities.ghs_hmd DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                // Raised on every assignment so that bindings follow when Initial replaces the
                // whole entity.
                this.RaisePropertyChanged("DataEntity");
            }
        }

        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.ghs_hmdErrorEntity _ErrorEntity;

        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.ghs_hmdErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }
        #endregion        

        public ModifyOrAddSupplierBlacklistVM()
        {
            _bizLogic = new RiskControlBizLogic();
            InitialCommond();
            // EntityName is set before the dictionary load below, because it is that dictionary's
            // key.
            TableName = "ghs_hmd";
            EntityName = "黑名单企业";
            KeyFiled = "ghs_id";
            //初始化自定义人报表数据
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "SBMP_CustomSuppHmd");
        }

        /// <summary>
        /// The page's commands are AddUpdBaseVM's command properties and LostFocusCommond, each built
        /// when first read, so there is nothing to set up here.
        /// </summary>
        private void InitialCommond()
        {
        }

        public override void Initial()
        {
            //获取要修改的表列名
            listColNames = _bizLogic.GetTableColNames(TableName);
            // Stays true only while Initial runs, and is reset at its end.
            _isInital = true;

            // A fresh error entity clears the flags from any earlier check.
            ErrorEntity = new ghs_hmdErrorEntity();

            // Passed unchanged to ResetDataEntiyValue as its list of fields to keep.
            string[] continueFields = new string[] { "" };

            // An empty KeyValue means the dialog is adding a record.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new Entities.WM.RiskControlEntities.ghs_hmd();
                }
                else
                {
                    // Reuses the existing instance instead of replacing it.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // New records start with sq_date set to the current time.
                DataEntity.sq_date = DateTime.Now;
            }
            else
            {
                // Editing loads the rows where KeyFiled equals KeyValue and takes the first one.
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.ghs_hmd>(TableName, KeyFiled, KeyValue)[0];

            }

            #region 字段权限控制
            // Overrides the label for nsrdj_no with the same text that CheckAllValue reports for a
            // duplicate.
            _filedsInfo[EntityName]["nsrdj_no"] = "供应商工商注册号";
            #endregion

            _isInital = false;
        }

        protected override void Submit()
        {
            // Kept so the catch can restore KeyValue if the write fails after a GUID was assigned,
            // and a retry then inserts again rather than updating.
            string key = KeyValue; //记录改动数据的关键字
            try
            {

                //建立字典
                Dictionary<string, object> p = GetDataDic(DataEntity, listColNames);

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The new GUID is set on the entity and in the dictionary, so both carry the
                    // same key.
                    KeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    p.Add(KeyFiled, KeyValue);

                    _bizLogic.InsertData(p, TableName);     //插入数据
                }
                else
                {
                    // The indexer adds or overwrites the key entry.
                    p[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(p, TableName, KeyFiled);//更新数据
                }

                //修改数据记录
                var changeM = CommonFunctions.GetCopyObject(DataEntity);
                // The event carries the key from before the submit, which is empty for an add.
                ChangedDatas.Add(changeM);

                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(changeM, key));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OnSubmit");
                KeyValue = key;
                // The exception is logged and then rethrown to the caller.
                throw;
               
            }
        }
        
        protected override void CheckAllValue()
        {
            ErrorEntity = new ghs_hmdErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity);
            // Without an nsrdj_no there is nothing to check for duplicates.
            if (DataEntity == null || string.IsNullOrEmpty(DataEntity.nsrdj_no))
            {
                return;
            }
            // Counts the other rows that share this nsrdj_no and excludes the row's own ghs_id, so
            // an edit does not match itself.
            object num = _bizLogic.GetSclareData("SELECT Count(1) FROM ghs_hmd WHERE nsrdj_no='" + EscapeSql(DataEntity.nsrdj_no) + "' AND ghs_id != '" + EscapeSql(DataEntity.ghs_id) + "'");
            // Any count above zero flags the field and adds its label to DataGridOneItemsSource.
            if (num != null && Convert.ToInt32(num.ToString()) > 0)
            {
                DataGridOneItemsSource.Add("供应商工商注册号");
                ErrorEntity.nsrdj_no = true;
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes, so A'B becomes A''B, and null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 下拉框丢失焦点事件，输入值不在可选范围内时清空
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command is built on each read of the property.
                return new RelayCommand<ExCommandParameter>((item) =>
                {
                    try
                    {
                        if (item.Sender is ComboBox)
                        {
                            var cmb = (ComboBox)item.Sender;
                            // Text typed into the box that is not one of its items clears both
                            // nsrxydj and the box, and any exception is only logged.
                            if (cmb.SelectedIndex < 0 && !cmb.Items.Contains(cmb.Text))
                            {
                                DataEntity.nsrxydj = "";
                                cmb.Text = "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "LostFocusCommond");
                    }
                });
            }
        }
    }
}
