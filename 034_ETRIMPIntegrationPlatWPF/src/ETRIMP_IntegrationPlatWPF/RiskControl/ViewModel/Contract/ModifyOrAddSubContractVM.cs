/*
 * Adds or edits one subcontract record that belongs to a parent project contract. Initial loads or
 * resets the entity and the parent contract, and for a contract change it loads a second copy of
 * the record as the baseline. CheckAllValue fills DataGridOneItemsSource with messages and sets
 * flags on ErrorEntity. Submit inserts or updates the row, writes change-log rows when
 * isContractBG is set, and uploads or deletes the attachment. It then passes a copy of the entity
 * to the outer window through ChangedDatas. The date checks and the log rows read projectContract,
 * which only Initial sets, so Initial must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 分包合同新增/修改
    /// </summary>
    public class ModifyOrAddSubContractVM : RCAddUpdBaseViewModel
    {
        #region Property

        private fbht dataEntity;
        /// <summary>
        /// 数据实体
        /// </summary>
        public fbht DataEntity
        {
            get { return dataEntity; }
            set { dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// Each true flag marks a field that failed the last check; CheckAllValue replaces the
        /// whole entity so flags from an earlier run are cleared.
        /// </summary>
        private fbhtIsErrorEntity errorEntity;
        /// <summary>
        /// 错误信息实体
        /// </summary>
        public fbhtIsErrorEntity ErrorEntity
        {
            get { return this.errorEntity; }
            set { this.errorEntity = value; this.RaisePropertyChanged("ErrorEntity"); }
        }

        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 主表（项目合同）
        /// </summary>
        private xmht projectContract = null;

        /// <summary>
        /// 变更前的原始分包合同
        /// </summary>
        private fbht originalEntity = null;

        /// <summary>
        /// 是否为合同变更
        /// </summary>
        public bool isContractBG = false;

        /// <summary>
        /// In this class only Initial writes this, setting it to false when a contract change is
        /// loaded.
        /// </summary>
        private bool isCanEdit;
        /// <summary>
        /// 是否可以修改
        /// </summary>
        public bool IsCanEdit
        {
            get { return isCanEdit; }
            set { isCanEdit = value; RaisePropertyChanged("IsCanEdit"); }
        }
        #endregion

        #region BaseImpl

        /// <summary>
        /// 四个Command之一，数据初始化
        /// </summary>
        public override void Initial()
        {
            // Submit passes these column names to GetDataDic to build the row that is written.
            listColNames = _bizLogic.GetTableColNames(this.TableName);
            _isInital = true;
            ErrorEntity = new fbhtIsErrorEntity();
            //新增
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new fbht();
                }
                else
                {
                    // An entity kept from an earlier add is reset with continueFields instead of
                    // being replaced by a new one.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                //立即加载数据
                DataEntity = _bizLogic.QueryEntityByColum<fbht>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                //如果是变更，保留原始数据
                if (isContractBG)
                {
                    IsCanEdit = false;
                    // A second query returns a separate object, so later edits to DataEntity do
                    // not reach this baseline; WriteChangeLog compares the two.
                    originalEntity = _bizLogic.QueryEntityByColum<fbht>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                }
            }
            //初始化主表
            projectContract = _bizLogic.QueryEntityByColum<xmht>("VIEW_REGISTEREDXMXX_HTGL", ParentIDKey, ParentIDValue)[0];
            // A null name becomes an empty string, so SaveAttachment can call SrcFjName.Equals
            // without a null check.
            this.SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            _isInital = false;
        }

        /// <summary>
        /// 四个Command之一，数据提交
        /// </summary>
        protected override void Submit()
        {
            // Any exception from the insert, update, log, attachment or copy steps is logged and
            // swallowed. Steps that already ran are not undone, and the outer window is not
            // notified.
            try
            {
                //获取数据字典
                Dictionary<string, object> dataDic = base.GetDataDic(DataEntity, listColNames);
                // Captured before an insert changes KeyValue, so the event gets the key as it was
                // before this submit, which is empty for a new record.
                string oldKeyValue = this.KeyValue;
                //新增
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // The key is stored on the entity before the insert, so the copy sent to the
                    // outer window carries the new id; KeyValue takes it once the insert succeeds.
                    string newKeyValue = Guid.NewGuid().ToString("N");
                    //更新主键值
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    dataDic.Add(this.KeyFiled, newKeyValue);
                    //添加父键
                    dataDic.Add(ParentIDKey, ParentIDValue);
                    //填报时间
                    dataDic["TBSJ"] = DateTime.Now;
                    // The parent key and TBSJ are written only on insert, so an update leaves them
                    // unchanged.
                    _bizLogic.InsertData(dataDic, this.TableName);
                    // KeyValue is set only after InsertData returns. A failed insert leaves the
                    // form in add mode, and the next submit inserts again with a fresh GUID.
                    this.KeyValue = newKeyValue;
                    //如果是变更
                    if (isContractBG)
                    {
                        WriteAddLog();
                    }
                }
                //更新
                else
                {
                    // The key column is forced to the current KeyValue, and UpdateData uses
                    // KeyFiled to select the row.
                    dataDic[this.KeyFiled] = this.KeyValue;
                    _bizLogic.UpdateData(dataDic, this.TableName, this.KeyFiled);
                    //如果是变更
                    if (isContractBG)
                    {
                        // Only reachable when isContractBG is set and a KeyValue existed at load,
                        // which is the case in which Initial filled originalEntity.
                        WriteChangeLog();
                    }
                }
                //附件
                SaveAttachment();
                //拷贝对象，用以通知外层窗口
                fbht changDataEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<fbht>(DataEntity);
                // A copy is sent, so edits made later on the form do not change the item already
                // handed to the outer window.
                this.ChangedDatas.Add(changDataEntity);
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(changDataEntity, oldKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Modify OR AddSubContract");
            }
        }

        /// <summary>
        /// 四个Command之一，检查各控件数值
        /// </summary>
        protected override void CheckAllValue()
        {
            //初始化
            ErrorEntity = new fbhtIsErrorEntity();
            // The checks below add to the same message list and the same ErrorEntity that the base
            // field check uses.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            //编码
            IList<fbht> list = _bizLogic.QueryEntityByColum<fbht>(EvmeBex.EntityName.VIEW_REGISTEREDTENDER_HTGL, FUNDS_PAY_COLFiledKey.fbht_id,
                DataEntity.fbht_no);
            if (list.Count > 0)
            {
                // Only the first match is inspected. When editing, a match on the record's own id
                // is allowed. For a new record KeyValue is empty, so any match is reported as a
                // duplicate.
                if (!list[0].fbht_id.Equals(this.KeyValue))
                {
                    DataGridOneItemsSource.Add(ETRIMP_Common.GlobalConstParam.XXZX_BAZC_ERROR_MSG_60);
                    ErrorEntity.fbht_no = true;
                }
            }
            //日期相关检查
            CheckStartDate();
            // Both date checks always run, so each date can add its own message.
            CheckEndDate();
            //扫描件
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && File.Exists(DataEntity.fj_name))
            {
                string ext = Path.GetExtension(DataEntity.fj_name);
                ext = ext.ToLower();
                // The extension is lowercased first, so ".PDF" also passes. The return means a
                // non-PDF file never reaches the size check.
                if (!".pdf".Equals(ext))
                {
                    DataGridOneItemsSource.Add(GlobalConstParam.XXZX_WXGL_ERROR_MSG_30);
                    ErrorEntity.fj_name = true;
                    return;
                }
                if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                {
                    // The limit is shown in megabytes: a FjMaxSize of 10485760 is displayed as 10.
                    DataGridOneItemsSource.Add(ETRIMP_Common.GlobalConstParam.XXZX_QSJD_ERROR_MSG_50 + GlobalSystemParam.FjMaxSize / 1024 / 1024 + ETRIMP_Common.GlobalConstParam.XXZX_GRHT_ERROR_MSG_28);
                    ErrorEntity.fj_name = true;
                }
            }
        }

        /// <summary>
        /// 开工日期须在主合同期限内
        /// </summary>
        private void CheckStartDate()
        {
            // The bounds are inclusive. If the parent runs from the 1st to the 30th, a start on
            // the 1st or the 30th passes and a start on the 31st fails.
            if (DataEntity.kg_date < projectContract.kg_date || DataEntity.kg_date > projectContract.jg_date)
            {
                DataGridOneItemsSource.Add(ETRIMP_Common.GlobalConstParam.XXZX_QSJD_ERROR_MSG_56);
                ErrorEntity.kg_date = true;
            }
        }

        /// <summary>
        /// 结束日期须在主合同期限内，且不早于开工日期
        /// </summary>
        private void CheckEndDate()
        {
            if (DataEntity.jg_date < projectContract.kg_date || DataEntity.jg_date > projectContract.jg_date)
            {
                DataGridOneItemsSource.Add(ETRIMP_Common.GlobalConstParam.XXZX_QSJD_ERROR_MSG_56);
                ErrorEntity.jg_date = true;
                // Returning here keeps an end date that is out of range from also getting the
                // inverted-dates message.
                return;
            }
            // A start on the 10th with an end on the 5th is rejected; equal dates pass.
            if (DataEntity.jg_date < DataEntity.kg_date)
            {
                DataGridOneItemsSource.Add("开工/合同结束日期倒挂，请修正！");
                ErrorEntity.jg_date = true;
            }
        }

        #endregion

        /// <summary>
        /// 根据开工、结束日期计算工期
        /// </summary>
        private void UpdateDuration(string name, string value)
        {
            // If kg_date is still empty, Convert.ToDateTime returns DateTime.MinValue and the
            // count runs from that date. The value argument is not used.
            if (name.Equals("jg_date") || (name.Equals("kg_date") && DataEntity.jg_date != null))
            {
                // The duration counts both ends: a start of the 1st and an end of the 10th gives
                // 10 days. It is recalculated when the end date changes, or when the start date
                // changes after an end date is set.
                DataEntity.gq = ((Convert.ToDateTime(DataEntity.jg_date) - Convert.ToDateTime(DataEntity.kg_date)).Days + 1).ToString();
            }
        }

        /// <summary>
        /// 变更时新增合同的日志
        /// </summary>
        private void WriteAddLog()
        {
            // One entry per log row, keyed by the row id, passed to InsertData in a single call.
            Dictionary<string, Dictionary<string, object>> dicLog = new Dictionary<string, Dictionary<string, object>>();  //日志字典
            // The old value is an empty string because the subcontract did not exist before; the
            // new value is the subproject number.
            AddLogRow(dicLog, "项目合同" + projectContract.xmht_no + "新增分包合同", "", "分包项目编号：" + DataEntity.fbxm_no);
            _bizLogic.InsertData(dicLog, "T_RM_LOG_MUTILDRAFT");
        }

        /// <summary>
        /// 变更时逐项记录修改内容
        /// </summary>
        private void WriteChangeLog()
        {
            // Each field that differs from the baseline adds one row. If nothing changed,
            // InsertData receives an empty dictionary.
            Dictionary<string, Dictionary<string, object>> dicLog = new Dictionary<string, Dictionary<string, object>>();  //日志字典
            string prefix = "分包合同" + DataEntity.fbht_no;
            // string.Equals is static, so a null on either side compares without throwing.
            if (!string.Equals(DataEntity.ht_mc, originalEntity.ht_mc))
            {
                AddLogRow(dicLog, prefix + "合同名称变更", originalEntity.ht_mc, DataEntity.ht_mc);
            }
            if (!string.Equals(DataEntity.gclx, originalEntity.gclx))
            {
                AddLogRow(dicLog, prefix + "工程类型变更", originalEntity.gclx, DataEntity.gclx);
            }
            if (!string.Equals(DataEntity.cbfs, originalEntity.cbfs))
            {
                AddLogRow(dicLog, prefix + "承包方式变更", originalEntity.cbfs, DataEntity.cbfs);
            }
            if (!string.Equals(DataEntity.cbdw, originalEntity.cbdw))
            {
                AddLogRow(dicLog, prefix + "承包单位变更", originalEntity.cbdw, DataEntity.cbdw);
            }
            // The amount and the two dates are not strings, so they are compared with their own
            // Equals.
            if (!DataEntity.je.Equals(originalEntity.je))
            {
                AddLogRow(dicLog, prefix + "金额变更", originalEntity.je, DataEntity.je);
            }
            if (!DataEntity.kg_date.Equals(originalEntity.kg_date))
            {
                AddLogRow(dicLog, prefix + "开工日期变更", originalEntity.kg_date, DataEntity.kg_date);
            }
            if (!DataEntity.jg_date.Equals(originalEntity.jg_date))
            {
                AddLogRow(dicLog, prefix + "结束日期变更", originalEntity.jg_date, DataEntity.jg_date);
            }
            if (!string.Equals(DataEntity.gq, originalEntity.gq))
            {
                AddLogRow(dicLog, prefix + "工期变更", originalEntity.gq, DataEntity.gq);
            }
            if (!string.Equals(DataEntity.note, originalEntity.note))
            {
                AddLogRow(dicLog, prefix + "备注变更", originalEntity.note, DataEntity.note);
            }
            if (!string.Equals(DataEntity.fj_name, originalEntity.fj_name))
            {
                AddLogRow(dicLog, prefix + "附件变更", originalEntity.fj_name, DataEntity.fj_name);
            }
            _bizLogic.InsertData(dicLog, "T_RM_LOG_MUTILDRAFT");
        }

        /// <summary>
        /// 添加一条日志记录
        /// </summary>
        private void AddLogRow(Dictionary<string, Dictionary<string, object>> dicLog, string description, object oldValue, object newValue)
        {
            // A new GUID serves as both the row's BIZLOGEN_GLOBALID and its dictionary key, so
            // rows added in one call cannot collide.
            string logId = Guid.NewGuid().ToString("N");
            Dictionary<string, object> dataDicLog = new Dictionary<string, object>();
            dataDicLog.Add("BIZLOGEN_GLOBALID", logId); //业务关联ID
            dataDicLog.Add("XMHT_ID", projectContract.xmht_id);
            // TBSJ and BACKUP_TIME each read DateTime.Now separately, so the two values can differ
            // slightly.
            dataDicLog.Add("TBSJ", DateTime.Now);
            dataDicLog.Add("SFSC", "N");
            dataDicLog.Add("YWLX", "分包合同");
            dataDicLog.Add("BACKUP_TIME", DateTime.Now);
            dataDicLog.Add("PROCCESS", description); //阶段含义
            dataDicLog.Add("OLD_VALUE", oldValue);
            dataDicLog.Add("NEW_VALUE", newValue);
            dicLog.Add(logId, dataDicLog);
        }

        /// <summary>
        /// 设置文件路径
        /// </summary>
        protected override void SetFilePath()
        {
            // After this runs, fj_name holds a local path, which CheckAllValue validates and
            // SaveAttachment compares with SrcFjName.
            DataEntity.fj_name = this.FjPath;
        }

        /// <summary>
        /// 附件上传或删除
        /// </summary>
        private void SaveAttachment()
        {
            // If a name was loaded and fj_name is now empty, the file is deleted. If the name is
            // new or different, it is uploaded. If the name is unchanged, or both are empty,
            // nothing happens.
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(FjType.Contract);
                return;
            }
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && !SrcFjName.Equals(DataEntity.fj_name))
            {
                UploadFj(FjType.Contract);
            }
        }

        /// <summary>
        /// For a text box, a value that passes CheckValue updates the duration, and formatting is
        /// applied only for text-changed events. A date picker is only validated and used to update
        /// the duration.
        /// </summary>
        private void TextChanged(ExCommandParameter p)
        {
            TextBox text = p.Sender as TextBox;
            if (text != null)
            {
                if (CheckValue(text.Name, text.Text.Trim(), false, null, false))
                {
                    UpdateDuration(text.Name, text.Text.Trim());
                }
                // The comparison is on the exact type, so event args derived from
                // TextChangedEventArgs do not trigger formatting.
                if (p.EventArgs.GetType() == typeof(TextChangedEventArgs))
                {
                    // The indexer looks up the control name in _filedsInfo, so a text box whose
                    // name is missing there throws KeyNotFoundException.
                    SetFormatValue(DataEntity, text, _filedsInfo[text.Name]);
                }
            }
            else
            {
                DatePicker datePicker = p.Sender as DatePicker;
                if (datePicker != null)
                {
                    if (CheckValue(datePicker.Name, datePicker.Text.Trim(), false, null, false))
                    {
                        UpdateDuration(datePicker.Name, datePicker.Text.Trim());
                    }
                }
            }
        }

        public ICommand LostFocusCommand
        {
            // Each read of the property creates a new RelayCommand bound to TextChanged.
            get { return new RelayCommand<ExCommandParameter>(TextChanged); }
        }
    }
}
