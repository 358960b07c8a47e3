/*
 * Backs a form that adds or edits one ghs record. Initial prepares DataEntity: a new, reset or
 * stored ghs depending on whether KeyValue is empty. CheckAllValue runs the base field checks, a
 * lookup on nsrdj_no and an email check on yjdz. Submit writes the row and queues at most one
 * extra YX statement, then hands the entity to the shared InvoiceNotificationGhsViewModel
 * instance. Only Initial fills listColNames, so Initial must run before Submit.
 */
using System;
using System.Collections.Generic;
using SeldaLix;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using LannoRel.Model;
using ETRIMP_Common;
using Entities;

namespace LannoRel.ViewModel
{
    public class ModifyOrAddSupplierViewModel : AddUpdBaseVM
    {
        protected readonly InvoiceBizLogic _bizLogic;

        protected readonly InvoiceDataLogic _dataLogic;

        /// <summary>
        /// Columns of TableName, read by Initial; Submit uses them to pick which entity values go
        /// into the row dictionary.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// True only while Initial is assigning values, then reset to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        ghs _dataEntity;
        ///<summary>
        /// 对象赋值
        ///</summary>
        public ghs DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        ghsIsErrorEntity _errorEntity;
        //错误验证实体
        public ghsIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public ModifyOrAddSupplierViewModel()
        {
            // TableName, EntityName and KeyFiled are set before LoadEntitiesDictionary, which
            // receives EntityName.
            _bizLogic = new InvoiceBizLogic();
            _dataLogic = new InvoiceDataLogic();

            TableName = "ghs";
            EntityName = "ghsInfoEntity";
            KeyFiled = "ghs_id";

            //加载DataEntity可选项字段
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(this.EntityName, "platform");
        }

        ///<summary>
        /// 初始化数据
        ///</summary>
        public override void Initial()
        {
            listColNames = _dataLogic.GetTableColNames(this.TableName);
            _isInital = true;
            ErrorEntity = new ghsIsErrorEntity();
            // Empty or whitespace KeyValue means insert mode. Otherwise the first row whose ghs_id
            // equals KeyValue is loaded, and indexing [0] throws if none matches.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                //插入
                if (DataEntity == null)
                {
                    DataEntity = new ghs();
                }
                else
                {
                    // An existing DataEntity is kept and passed to ResetDataEntiyValue with
                    // continueFields instead of being replaced.
                    this.ResetDataEntiyValue(DataEntity, this.continueFields);
                }
            }
            else
            {
                //修改-IsModify
                DataEntity = _dataLogic.QueryEntityByColum<ghs>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            _isInital = false;
        }

        ///<summary>
        /// 查询并保存数据
        ///</summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);

                bool flag = false;
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // 插入
                    DataEntity.ghs_id = Guid.NewGuid().ToString();
                    // The new id is written to both the entity and the dictionary, so the later
                    // RefreshCollection sees it.
                    dic.Add(this.KeyFiled, DataEntity.ghs_id);
                    // Insert counts as success when more than zero rows are affected. Only then is
                    // the YX insert queued, though UserDefineExecute runs even with an empty list.
                    flag = _dataLogic.InsertData(dic, this.TableName) > 0;
                    List<string> sqls = new List<string>();
                    if (flag)
                    {
                        sqls.Add(_dataLogic.GetYXInsertSql(dic, this.KeyFiled));
                    }
                    _dataLogic.UserDefineExecute(sqls);
                }
                else
                {
                    // Forces the key column to KeyValue, overwriting whatever GetDataDic produced.
                    dic[this.KeyFiled] = this.KeyValue;
                    flag = _dataLogic.UpdateData(dic, this.TableName, this.KeyFiled);
                    List<string> sqls = new List<string>();
                    if (flag)
                    {
                        // A successful update either updates or inserts YX data, depending on
                        // whether it already exists for this key.
                        if (_dataLogic.GetIsHaveYXInfo(this.KeyValue))
                        {
                            sqls.Add(_dataLogic.GetYXUpdateSql(dic, this.KeyFiled));
                        }
                        else
                        {
                            sqls.Add(_dataLogic.GetYXInsertSql(dic, this.KeyFiled));
                        }
                    }
                    _dataLogic.UserDefineExecute(sqls);
                }

                // Also runs when flag is false; in insert mode KeyValue is still empty here.
                InvoiceNotificationGhsViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {   //写错误日志
                // Any exception from building, writing or refreshing is logged and shown with its
                // message, not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddSupplierViewModel-submit");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        ///<summary>
        /// 验证信息是否有错误
        ///</summary>
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears flags left from an earlier check.
            ErrorEntity = new ghsIsErrorEntity();
            base.BaseAllFiledCheck(this.DataEntity, true, ErrorEntity);

            // A null nsrdj_no is looked up as an empty string.
            string nsrdjNo = this.DataEntity.nsrdj_no ?? string.Empty;
            IList<ghs> ghss = _dataLogic.QueryEntityByColum<ghs>("ghs", "nsrdj_no", nsrdjNo);
            if (ghss.Count > 0)
            {
                // Only the first match is compared. If it is the record being edited (ghs_id
                // equals KeyValue), no error is raised; in insert mode any match is flagged.
                if (!ghss[0].ghs_id.Equals(this.KeyValue))
                {
                    dataGridOneItemsSource.Add("邮寄地址重复");
                    ErrorEntity.nsrdj_no = true;
                }
            }
            // An empty yjdz skips the email check. The return ends the method, so checks added
            // below it would be skipped too.
            if (string.IsNullOrEmpty(this.DataEntity.yjdz))
            {
                return;
            }
            if (!CommonFunctions.IsEmail(this.DataEntity.yjdz))
            {
                dataGridOneItemsSource.Add("请输入正确的邮箱地址");
                this.ErrorEntity.yjdz = true;
            }
        }
    }
}
