/*
 * Backs the dialog that adds or edits one logistics company blacklist row in table hdgs_hmd. The
 * constructor fixes the table, entity and key names and loads the field metadata. Initial then
 * builds a new record or loads the existing one by KeyValue. CheckAllValue runs the base field
 * checks plus a duplicate count query. Submit inserts under a new GUID key or updates by KeyValue,
 * then stores a copy in ChangedDatas and raises the changed event. Initial must run before Submit,
 * because it fills listColNames and DataEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 物流企业黑名单添加/更新VM类
    /// </summary>
    public class ModifyOrAddForwarderCompanyBlacklistVM : AddUpdBaseVM
    {

        /// <summary>
        /// Created once in the constructor and used for every metadata, query and write call below.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = null;
        /// <summary>
        /// Filled in Initial from the table's columns and passed to GetDataDic in Submit, so it is
        /// null until Initial has run.
        /// </summary>
        protected List<string> listColNames = null;

        private hdgs_hmd _DataEntity;


        private hdgs_hmdErrorEntity _ErrorEntity;

        /// <summary>
        /// Set true at the start of Initial and false at its end; it stays true if Initial throws
        /// partway.
        /// </summary>
        private bool _isInitalValue;
        public bool _isInital
        {
            get { return _isInitalValue; }
            set { _isInitalValue = value; }
        }

        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>

        public Entities.ParentClass EntityModel => DataEntity;
        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;


        public hdgs_hmd DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        public hdgs_hmdErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set { _ErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        /// <summary>
        /// 初始化物流企业黑名单添加/修改类
        /// </summary>
        public ModifyOrAddForwarderCompanyBlacklistVM()
        {
            // KeyFiled names the primary key column that Submit and CheckAllValue use.
            this.TableName = "hdgs_hmd";
            this.EntityName = "ForwarderCompanyBlacklistEntity";
            this.KeyFiled = "hmd_id";
            _bizLogic = new RiskControlBizLogic();

            //加载需要展示的属性字段
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "Customer");
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            //异常实体内的属性绑定
            ErrorEntity = new hdgs_hmdErrorEntity();

            listColNames = _bizLogic.GetTableColNames(TableName);

            _isInital = true;

            // An empty or blank KeyValue marks a new record; otherwise the row is loaded by key.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                //如果是新增记录默认日期赋当前日期
                if (DataEntity == null)
                {
                    DataEntity = new hdgs_hmd();
                }
                else
                {
                    //判断属性字段是否有默认值有则填充
                    base.ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Applied whether the entity is newly created or reset.
                DataEntity.sq_date = System.DateTime.Now;
            }
            else
            {
                // If the query returns no rows, indexing [0] throws.
                DataEntity = _bizLogic.QueryEntityByColum<hdgs_hmd>(TableName, KeyFiled, KeyValue)[0];
            }

            // Written after the entity is prepared, overriding the loaded metadata entry for
            // nsrdj_no.
            _filedsInfo["nsrdj_no"]["default_value"] = "统一社会信用";

            _isInital = false;
        }


        /// <summary>
        /// 数据更新，数据处理主体在此实现
        /// </summary>
        protected override void Submit()
        {
            // Kept so the catch block can restore it; the changed event also carries this value,
            // which is empty on the insert path.
            string originKeyValue = KeyValue;
            try
            {

                var dataDic = base.GetDataDic(DataEntity, listColNames);
                hdgs_hmd originEntity = null;

                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Sets the key column in the dictionary so UpdateData can locate the row.
                    dataDic[KeyFiled] = KeyValue;

                    //更新数据
                    _bizLogic.UpdateData(dataDic, TableName, KeyFiled);
                }
                else
                {
                    string guidStr = Guid.NewGuid().ToString();
                    // KeyValue keeps the new GUID after a successful insert, so a second Submit on
                    // the same VM updates that row.
                    KeyValue = guidStr;
                    DataEntity.SetPrimaryKeyValue(KeyValue);

                    dataDic.Add(KeyFiled, KeyValue);

                    //插入数据
                    _bizLogic.InsertData(dataDic, TableName);
                }

                originEntity = ETRIMP_Common.CommonFunctions.GetCopyObject(DataEntity);
                base.ChangedDatas.Add(originEntity);

                ///发送已更新数据事件
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(originEntity, originKeyValue));

            }
            catch (Exception ex)
            {
                // Failures are logged, the key is restored and the exception is passed to the caller.
                CommonFunctions.WriteExceptionLog(ex, "添加物流企业黑名单——CS");
                // Clears the GUID that a failed insert assigned, so a retry inserts again instead
                // of updating.
                KeyValue = originKeyValue;
                throw;
            }
        }

        /// <summary>
        /// 检测字段是否可以存
        /// </summary>
        protected override void CheckAllValue()
        {
            object validate = null;
            // A new instance drops the flags from any earlier check.
            ErrorEntity = new hdgs_hmdErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity);

            // The duplicate query only runs when there is an entity with a tax number.
            if (DataEntity == null || string.IsNullOrEmpty(DataEntity.nsrdj_no)) return;

            // Counts rows matching either value, with single quotes doubled; when editing key K it
            // appends " and hmd_id<>'K'" so the row being edited is not counted.
            validate = _bizLogic.GetSclareData("select count(1) from hdgs_hmd where (nsrdj_no='" + DataEntity.nsrdj_no.Replace("'", "''") + "' or dzph='" + (DataEntity.hdxy_id ?? string.Empty).Replace("'", "''") + "')" + (string.IsNullOrWhiteSpace(KeyValue) ? string.Empty : " and " + KeyFiled + "<>'" + KeyValue.Replace("'", "''") + "'"));
            if (validate != null && Convert.ToInt32(validate.ToString()) > 0)
            {
                // Reports the duplicate in the grid list and flags the nsrdj_no field.
                DataGridOneItemsSource.Add("企业税号或农场入境备案号重复");
                ErrorEntity.nsrdj_no = true;

            }

        }
    }
}
