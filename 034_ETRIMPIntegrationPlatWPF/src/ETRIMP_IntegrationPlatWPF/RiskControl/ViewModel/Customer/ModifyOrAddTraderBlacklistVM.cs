/*
 * Drives an add-or-edit dialog for one row of the GHS_HMD table, held as a ghs_hmd in DataEntity.
 * Initial loads the row named by KeyValue, or prepares a new one, before the form binds.
 * CheckAllValue fills ErrorEntity and rejects a duplicate nsrdj_no and ghs_id pair, and Submit
 * inserts or updates through RiskControlBizLogic, then raises the changed record. KeyValue decides
 * add versus edit throughout, so it stays empty until an insert succeeds.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

using System.Runtime.CompilerServices;
using ElraDor.WPFControl;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public class ModifyOrAddTraderBlacklistVM : AddUpdBaseVM
    {
       
        protected readonly RiskControlBizLogic _bizLogic;
        protected List<string> listColNames;// 表格的表头显示名称
        
        public bool _isInital { get; set; }
        private ghs_hmd _DataEntity;
        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>
        public Entities.ParentClass EntityModel => DataEntity;
        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        public ghs_hmd DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; this.RaisePropertyChanged("DataEntity"); }
        }

        private ghs_hmdErrorEntity _ErrorEntity;
        public ghs_hmdErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set { _ErrorEntity = value; this.RaisePropertyChanged("ErrorEntity"); }
        }

        #region 构造方法
        public ModifyOrAddTraderBlacklistVM()
        {
            #region 初始化页面按钮VM
            _bizLogic = new RiskControlBizLogic();
            #endregion

 
            // Table, entity name and key column are fixed here, and _filedsInfo is loaded now
            // because Initial writes into it.
            TableName = "GHS_HMD";
            EntityName = TableName;
            KeyFiled = "id";
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, TableName);
        }

        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ghs_hmdErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // The first row matching id = KeyValue is edited; an empty query result throws at
                // the index.
                DataEntity = _bizLogic.QueryEntityByColum<ghs_hmd>(TableName,KeyFiled,KeyValue)[0];
            }
            else
            {
                if (DataEntity == null)
                {
                    DataEntity = new ghs_hmd();
                }
                else
                {
                    // A reused entity on add is reset apart from continueFields, and every add
                    // gets sq_date stamped with the current time.
                    ResetDataEntiyValue(DataEntity,continueFields);
                }
                DataEntity.sq_date = DateTime.Now;
            }
            _filedsInfo["nsrdj_no"]["multiLanguageStr"] = "废止日期";
            _isInital = false;
        }
        #endregion

        protected override void Submit()
        {
            string tempId = KeyValue;
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                ghs_hmd result;
                //如果是添加操作，则需要验证主键是否为null并生成主键 
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Format "N" gives 32 hex digits with no hyphens; the key goes into both the
                    // entity and the column dictionary used for the insert.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    _bizLogic.InsertData(dic, TableName);

                }
                else
                {
                    //为对应的参数重新赋值 
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                result = CommonFunctions.GetCopyObject(DataEntity);
                this.ChangedDatas.Add(result);
                // tempId is the key before this submit, empty for an add, so listeners receive the
                // record together with its former key.
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(result, tempId));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "提交添加或更新时出错");
                // Restoring the old key after a failed insert keeps the next Submit on the add
                // path instead of updating a row that was never written.
                KeyValue = tempId;
                throw;
            }
        }
        protected override void CheckAllValue()
        {
            object count = null;
            ErrorEntity = new ghs_hmdErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity);
            if (DataEntity == null) return;
            // The duplicate check runs only once an nsrdj_no has been entered.
            if (string.IsNullOrEmpty(DataEntity.nsrdj_no)) return;
            // Single quotes are doubled so the values sit inside SQL string literals, e.g. O'Neil
            // becomes O''Neil; a null ghs_id concatenates as empty, so the filter compares ghs_id
            // with ''.
            string nsrdjNo = DataEntity.nsrdj_no.Replace("'", "''");
            string ghsId = DataEntity.ghs_id == null ? null : DataEntity.ghs_id.Replace("'", "''");
            // On edit the record's own id is excluded, so saving an unchanged record does not
            // count itself.
            string selfFilter = string.IsNullOrWhiteSpace(KeyValue) ? "" : " and " + KeyFiled + " <> '" + KeyValue.Replace("'", "''") + "'";
            string sql = "select count(nsrdj_no) from ghs_hmd where rowstate = '0' and nsrdj_no ='" + nsrdjNo + "' and ghs_id ='" + ghsId + "'" + selfFilter;
            count = _bizLogic.GetSclareData(sql);
            // Any other row with rowstate '0' and the same pair adds a message to
            // DataGridOneItemsSource and flags nsrdj_no.
            if (count != null && Convert.ToInt32(count.ToString()) > 0)
            {
                this.DataGridOneItemsSource.Add("企业信息已经存在！");
                ErrorEntity.nsrdj_no = true;
            }
        }

       /// <summary>
        /// 失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond { get { return new RelayCommand<ExCommandParameter>(LostFocus); } }

        private void LostFocus(ExCommandParameter p)
        {
            try
            {
                if ((p.Sender) is System.Windows.Controls.ComboBox)
                {
                    ComboBox ccc = (ComboBox)(p.Sender);
                    // Contains is a substring test on the label string, so empty text always
                    // passes; any other unmatched text clears both the bound nsrxydj value and the
                    // box.
                    if (_filedsInfo["nsrxydj"]["multiLanguageStr"].Contains(ccc.Text.ToString()))
                    {
                        return;
                    }
                    DataEntity.nsrxydj = "";
                    ccc.Text = "";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged here and not rethrown, so a failed check never escapes the
                // focus event.
                CommonFunctions.WriteExceptionLog(ex, "下拉框的选择的时候出错！");
            }
        }
    }
}
