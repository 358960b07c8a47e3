/*
 * Runs an add-or-edit dialog for one forwarder company row in table hdgs and its bank accounts,
 * khh rows kept in hdgs_khh. Initial loads the record by KeyValue or starts a blank one.
 * CheckAllValue validates the credit code, required fields and bank rows. Submit then updates or
 * inserts the record and rewrites every bank row through raw SQL. KeyValue chooses edit or add
 * throughout, so it must be set before Initial or LoadForwarderInfo run. After a save, the entity
 * goes into ChangedDatas and a change event that carries the previous key.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Windows;

using ETRIMP_Common;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using DradaZo;
using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 货代公司增加或者修改的ViewModel
    /// </summary>
    public class ModifyOrAddForwarderCompanyVM : AddUpdBaseVM
    {
        #region 成员变量
        #region 注入对象
        /// <summary>
        /// Created in the constructor; every query and write in this view model goes through it.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;//RiskControl逻辑处理
        #endregion
        
        /// <summary>
        /// Column names of hdgs, filled by Initial; Submit uses them to pick which entity
        /// properties go into the insert or update dictionary, so Initial must run before Submit.
        /// </summary>
        protected List<string> listColNames;
        #endregion
        #region 属性变量
        /// <summary>
        /// True only while Initial is assigning DataEntity.
        /// </summary>
        public bool _isInital{get;set;}//是否正在初始化
        /// <summary>
        /// 绑定实体
        /// </summary>
        private hdgs _DataEntity;
        /// <summary>The record the dialog enters, as the customer page's add dialogs read it back</summary>
        public Entities.ParentClass EntityModel => DataEntity;
        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        /// <summary>
        /// Assigning a whole new record raises the change notice, so bound controls refresh when
        /// Initial or LoadForwarderInfo swaps the entity.
        /// </summary>
        public hdgs DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Per-field error flags; CheckAllValue replaces the instance on each run, so flags from an
        /// earlier check never linger.
        /// </summary>
        private hdgsErrorEntity _ErrorEntity;
        public hdgsErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// QueryBankInfo replaces this collection instead of filling it, so the setter's notice is
        /// what rebinds the grid.
        /// </summary>
        private ObservableCollection<khh> _khhCollection;
        /// <summary>
        /// 客户银行信息集合
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get { return _khhCollection; }
            set
            {
                _khhCollection = value;
                base.RaisePropertyChanged("KhhCollection");
            }
        } 
        #endregion

        #region 构造函数
        public ModifyOrAddForwarderCompanyVM()
        {
            _bizLogic = new RiskControlBizLogic();
            KhhCollection = new ObservableCollection<khh>();

            this.TableName = "hdgs";            
            this.EntityName = "hdgs";
            // Field metadata for the hdgs entity comes from the ClientDeclareEntities dictionary;
            // TableName and EntityName are both hdgs.
            this._filedsInfo = this._bizLogic.LoadEntitiesDictionary(this.EntityName, "ClientDeclareEntities");            

            // hdgs_id is the key column that both the edit lookup and the update statement match
            // on.
            this.KeyFiled = "hdgs_id";

        }
        #endregion

        #region 公用函数

        /// <summary>
        /// 新增客户银行信息
        /// </summary>
        public ICommand AddBankInfoCommand
        {
            get
            {
                // Each read of the property builds a new command object.
                return new RelayCommand(this.AddBankInfo);
            }
        }

        /// <summary>
        /// 删除一个银行信息
        /// </summary>
        public ICommand DeleteBankInfoCommand
        {
            get
            {
                // The grid passes the clicked khh row as the command parameter.
                return new RelayCommand<khh>(this.DeleteBankInfo);
            }
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);

            _isInital = true;

            ErrorEntity = new hdgsErrorEntity();

            // A non-empty key means edit: the first row matching hdgs_id is taken.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity =
                    _bizLogic.QueryEntityByColum<hdgs>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                // No key and no preset entity means a fresh blank record for an add.
                DataEntity = new hdgs();
            }
            else
            {
                // 绑定实体信息
                this.ResetDataEntiyValue(DataEntity, continueFields);
            }

            _isInital = false;
        }

        /// <summary>
        /// 提交函数
        /// </summary>
        protected override void Submit()
        {
            // Kept so a failed add can restore the empty key, and so the change event reports the
            // key as it was before this save.
            string oldKeyValue = this.KeyValue;
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);

                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // 修改
                    dic[this.KeyFiled] = this.KeyValue;

                    _bizLogic.UpdateData(dic, TableName, this.KeyFiled);

                    List<string> userDefineExecute = new List<string>();
                    // Bank rows are replaced wholesale: delete all of this company's rows, then
                    // re-insert the current list; doubling single quotes keeps the key inside the
                    // SQL literal.
                    userDefineExecute.Add("delete from hdgs_khh where hdgs_id = '"
                        + this.KeyValue.Replace("'", "''")
                        + "'");

                    KhhCollection.ToList().ForEach(b =>
                    {
                        // Rows with an empty bank name are skipped, so they disappear from the
                        // database on save.
                        if (string.IsNullOrEmpty(b.khh_mc))
                            return;

                        // uuid is set to the company key, linking the bank row to this hdgs
                        // record.
                        b.uuid = this.KeyValue;

                        userDefineExecute.Add(_bizLogic.GetKhhInsertSql(b));
                    });

                    _bizLogic.UserDefineExecute(userDefineExecute);
                }
                else
                {
                    // 新增
                    this.KeyValue = Guid.NewGuid().ToString();

                    DataEntity.SetPrimaryKeyValue(this.KeyValue);

                    dic.Add(this.KeyFiled, this.KeyValue);
                    // createTime and isavilidate = "0" are set only on insert; an edit keeps the
                    // stored values.
                    dic["createTime"] = DateTime.Now;
                    dic["isavilidate"] = "0";

                    _bizLogic.InsertData(dic, TableName);

                    List<string> userDefineExecute = new List<string>();

                    KhhCollection.ToList().ForEach(b =>
                    {
                        if (string.IsNullOrEmpty(b.khh_mc))
                            return;

                        b.uuid = this.KeyValue;

                        userDefineExecute.Add(_bizLogic.GetKhhInsertSql(b));
                    });

                    _bizLogic.UserDefineExecute(userDefineExecute);
                }

                // Emptied after a successful save.
                KhhCollection.Clear();

                var o = ETRIMP_Common.CommonFunctions.GetCopyObject<hdgs>(DataEntity);
                ChangedDatas.Add(o);

                // oldKeyValue is empty for an add, which lets listeners tell a new row from an
                // edited one.
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(o, oldKeyValue));

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "货代公司添加或修改提交");
                // Restoring the key stops a retried add from taking the edit path against an id
                // that was never inserted; the exception is rethrown to the caller.
                this.KeyValue = oldKeyValue;
                throw;
            }
        }

        /// <summary>
        /// 检查全部的值
        /// </summary>
        protected override void CheckAllValue()
        {
            ErrorEntity = new hdgsErrorEntity();

            // A credit code found in the blacklist table hdgs_hmd flags nsrdj_no.
            if (!string.IsNullOrEmpty(DataEntity.nsrdj_no))
            {
                string sql = "select nsrdj_no from hdgs_hmd where nsrdj_no = '"
                    + DataEntity.nsrdj_no.Replace("'", "''")
                    + "'";

                var isExist = _bizLogic.QueryData<hdgs_hmd>(sql).Count > 0;

                if (isExist)
                {
                    dataGridOneItemsSource.Add("校验值：信用代码在黑名单中");
                    ErrorEntity.nsrdj_no = true;
                }
            }

            // Uniqueness lookup, run even when the credit code is empty.
            var entity = _bizLogic.QueryEntityByColum<hdgs>("hdgs", "nsrdj_no", DataEntity.nsrdj_no);

            if (entity.Count > 0)
            {
                // When editing, the match may be this same record, so it counts as a duplicate
                // only if its id differs; when adding, KeyValue is empty, so any match is a
                // duplicate.
                if (!entity[0].hdgs_id.Equals(this.KeyValue))
                {
                    // 必须为唯一
                    DataGridOneItemsSource.Add("校验值：信用代码已存在");
                    ErrorEntity.nsrdj_no = true;
                }
            }

            // Base checks of every field on the entity, writing into ErrorEntity.
            this.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

            if (KhhCollection.Count == 0)
            {
                dataGridOneItemsSource.Add("校验值：银行信息不能为空");
                ErrorEntity.khh = true;
                // With no bank rows the row check below is skipped.
                return;
            }

            foreach (khh b in KhhCollection)
            {
                if (string.IsNullOrEmpty(b.acc_no) || string.IsNullOrEmpty(b.khh_mc))
                {
                    dataGridOneItemsSource.Add("校验值：银行信息填写不完整");
                    ErrorEntity.khh = true;
                    // Stops at the first incomplete row, so only one message is added however many
                    // rows lack data.
                    break;
                }
            }
        }

        /// <summary>修改: the forwarder record of the page's row (NewItem, by its key) and its bank accounts</summary>
        public void LoadForwarderInfo()
        {
            // The entity is replaced only when a row is found; the bank list is refreshed either
            // way.
            IList<hdgs> rows = _bizLogic.QueryEntityByColum<hdgs>(TableName, KeyFiled, KeyValue);
            if (rows.Count > 0)
            {
                DataEntity = rows[0];
            }
            QueryBankInfo();
        }

        /// <summary>
        /// 查询绑定银行信息
        /// </summary>
        public void QueryBankInfo()
        {
            // Bank rows whose hdgs_id equals KeyValue; an empty key gives whatever the query
            // returns for it.
            var bankList = _bizLogic.QueryEntityByColum<khh>("hdgs_khh", "hdgs_id", KeyValue);
            KhhCollection = new ObservableCollection<khh>(bankList);
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 新增银行信息
        /// </summary>
        private void AddBankInfo()
        {
            try
            {
                // Adds a blank row for the user to fill in the grid; nothing is written until
                // Submit.
                khh kb = new khh();
                KhhCollection.Add(kb);
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "删除客户实体");
            }
        }

        /// <summary>
        /// 删除银行信息
        /// </summary>
        /// <param name="b"></param>
        private void DeleteBankInfo(khh b)
        {
            try
            {
                // Only removes the row from the collection; the database changes on the next
                // Submit, which rewrites all bank rows.
                KhhCollection.Remove(b);
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "删除客户实体");
            }
        }
        #endregion
        
    }
}
