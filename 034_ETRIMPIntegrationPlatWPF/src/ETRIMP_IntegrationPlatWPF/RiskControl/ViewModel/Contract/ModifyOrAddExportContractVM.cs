/*
 * Backs the form for adding or editing a contract registration record (xmht), and records
 * field-level change history when the contract is being changed. Initial loads the lookup lists,
 * then either prepares a new or reset entity or loads the existing row by KeyValue. In change mode
 * it also loads a second copy of the row as a baseline and starts a background query of earlier
 * change records. The selection properties copy codes and names from the chosen lookup item into
 * DataEntity, so DataEntity must exist before the view assigns them. Submit inserts or updates the
 * row, writes change records in change mode, handles the attachment and raises a changed-data
 * event with a copy of the entity.
 */
#define TRACE
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 修改或添加出境/转口合同备案登记单ViewModel
    /// </summary>
    public class ModifyOrAddExportContractVM : RCAddUpdBaseViewModel
    {

        #region 私有变量

        /// <summary>
        /// A separately queried instance of the same row, loaded only in change mode.
        /// InsertChangeRecords compares DataEntity against it field by field. Because it is its own
        /// query result, edits bound to DataEntity do not reach it.
        /// </summary>
        private xmht dataEntity_Copy;
#pragma warning disable 414, 649

        private xmht dataEntity;
        private xmhtIsErrorEntity errorEntity;
        private bool isCanEdit = false;
        private ObservableCollection<Countries> gbCollection = null;
        private Countries gbSelectedItem = null;
        private ObservableCollection<ghs> wsCollection = null;
        private ghs wsCollectionSelectedItem = null;
        private ObservableCollection<dm_cjfs> cjfsCollection = null;
        private dm_cjfs cjfsSelectedItem = null;
        /// <summary>
        /// Change-mode flag. Initial and Submit read the field directly, so it must be set before
        /// Initial runs to affect loading.
        /// </summary>
        private bool isContractBG = false;
#pragma warning restore 414, 649

        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 获取或设置登记单类的实体
        /// </summary>
        public xmht DataEntity
        {
            get { return dataEntity; }
            set { dataEntity = value; RaisePropertyChanged("DataEntity"); }

        }

        /// <summary>
        /// 获取或设置实体类中的验证信息
        /// </summary>
        public xmhtIsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        /// <summary>
        /// 各控件是否可编辑
        /// </summary>
        public bool IsCanEdit
        {
            get { return isCanEdit; }
            set { isCanEdit = value; RaisePropertyChanged("IsCanEdit"); }
        }

        /// <summary>
        /// 境外，国家集合
        /// </summary>
        public ObservableCollection<Countries> GbCollection
        {
            get { return gbCollection; }
            set { gbCollection = value; RaisePropertyChanged("GbCollection"); }
        }

        /// <summary>
        /// 境外，国家选中项
        /// </summary>
        public Countries GbSelectedItem
        {
            get { return gbSelectedItem; }
            set
            {
                gbSelectedItem = value;
                // Writes the selected country's code and name into DataEntity. Clearing the
                // selection blanks both.
                if (gbSelectedItem != null)
                {
                    DataEntity.gbcode = value.gbcode;
                    DataEntity.gbname = value.name;
                }
                else
                {
                    DataEntity.gbcode = string.Empty;
                    DataEntity.gbname = string.Empty;
                }

                RaisePropertyChanged("GbSelectedItem");
            }
        }

        /// <summary>
        /// 境外，世界区域集合
        /// </summary>
        public ObservableCollection<ghs> WsCollection
        {
            get { return wsCollection; }
            set { wsCollection = value; RaisePropertyChanged("WsCollection"); }
        }

        /// <summary>
        /// 境外，世界区域选中项
        /// </summary>
        public ghs WsCollectionSelectedItem
        {
            get { return wsCollectionSelectedItem; }
            set
            {
                wsCollectionSelectedItem = value;
                // A null selection leaves yz, gbcode and gbname as they were, unlike
                // GbSelectedItem, which blanks its fields.
                if (value != null)
                {
                    DataEntity.yz = value.nsrmc;
                    DataEntity.gbcode = value.gb;

                    // The region item carries only a country code, so the name is looked up in the
                    // global country list. For example, gb "X" with no match keeps gbcode "X" but
                    // sets gbname to empty.
                    IEnumerable<Countries> countrys = GlobalSystemParam.GbCodeList
                        .Where(b => b.gbcode.Equals(value.gb));
                    if (countrys.Count() > 0)
                    {
                        DataEntity.gbname = countrys.First().name;
                    }
                    else
                    {
                        DataEntity.gbname = string.Empty;
                    }
                }
                RaisePropertyChanged("WsCollectionSelectedItem");

            }
        }

        /// <summary>
        /// 支付方式 - 交易方式
        /// </summary>
        public ObservableCollection<dm_cjfs> CjfsCollection
        {
            get { return cjfsCollection; }
            set { cjfsCollection = value; RaisePropertyChanged("CjfsCollection"); }
        }

        /// <summary>
        /// 支付方式 - 交易方式 选中项
        /// </summary>
        public dm_cjfs CjfsSelectedItem
        {
            get { return cjfsSelectedItem; }
            set
            {
                cjfsSelectedItem = value;
                // The property getter returns the field just assigned, so this tests the new
                // value. Null blanks both the trade-method code and its name.
                if (CjfsSelectedItem != null)
                {
                    DataEntity.cjfs = value.cjfs_dm;
                    DataEntity.cjfsmc = value.cjfs_mc;
                }
                else
                {
                    DataEntity.cjfs = string.Empty;
                    DataEntity.cjfsmc = string.Empty;
                }
                RaisePropertyChanged("CjfsSelectedItem");
            }
        }

        /// <summary>
        /// 是否合同变更
        /// </summary>
        public bool IsContractBG
        {
            get { return isContractBG; }
            set { isContractBG = value; RaisePropertyChanged("IsContractBG"); }
        }

        #endregion

        #region 命令

        #region TextBox失去焦点命令
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand wrapping LostFocus is created on every read of this property.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }

        private void LostFocus(ExCommandParameter parm)
        {
            // Only TextBox senders are handled; any other sender returns immediately.
            TextBox textbox = parm.Sender as TextBox;
            if (textbox == null)
                return;
            KeyEventArgs args = parm.EventArgs as KeyEventArgs;
            // On key events, the box whose name matches resource 50896 is processed only when
            // Return is pressed. Other boxes go on to validation for any key event.
            if (args != null && args.Key != Key.Return && textbox.Name.Equals(GetText(50896)))
                return;
            // The trimmed text is validated, and AfterCheckValue runs only when the check passes.
            if (CheckValue(textbox.Name, textbox.Text.Trim(), false, null, false))
            {
                AfterCheckValue(textbox.Name, textbox.Text.Trim());
            }
            // Formatting runs for every event type except TextChangedEventArgs, so typing alone
            // does not trigger it. The field metadata is looked up in _filedsInfo by the TextBox
            // name.
            if (parm.EventArgs.GetType() != typeof(TextChangedEventArgs))
                SetFormatValue(DataEntity, textbox, _filedsInfo[textbox.Name]);
        }
        #endregion

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // Column names are cached here because Submit builds its insert or update dictionary
            // from them.
            listColNames = _bizLogic.GetTableColNames(TableName);
            // _isInital is true while the entity and lists are loading and is set back to false at
            // the end of this method.
            _isInital = true;
            ErrorEntity = new xmhtIsErrorEntity();
            InitialCombox();

            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // For a new record, the first call creates an empty entity. A later call resets
                // the existing entity through ResetDataEntiyValue, passing gbcode and gbname as
                // the fields to carry over.
                if (DataEntity == null)
                {
                    DataEntity = new xmht();
                }
                else
                {
                    string[] continueFields = new[] { "gbcode", "gbname" };
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // For an existing record, the first row whose KeyFiled column matches KeyValue is
                // loaded.
                DataEntity = _bizLogic.QueryEntityByColum<xmht>(TableName, KeyFiled, KeyValue)[0];
                // In change mode, fields are locked, a second copy is loaded as the comparison
                // baseline, and the change history is fetched in the background.
                if (isContractBG)
                {
                    IsCanEdit = false;
                    dataEntity_Copy = _bizLogic.QueryEntityByColum<xmht>(TableName, KeyFiled, KeyValue)[0];
                    QueryData();
                }
            }
            // SrcFjName keeps the attachment path as loaded, with null turned into "".
            // HandleAttachment compares it with the edited path.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            // Overrides the Chinese caption stored for wbmc_mc in the field metadata.
            _filedsInfo["wbmc_mc"]["chinese"] = "境外机构名称";

            GbCollection = new ObservableCollection<Countries>(GlobalSystemParam.GbCodeList);
            _isInital = false;
        }

        /// <summary>
        /// 初始化下拉列表框中的数据
        /// </summary>
        public void InitialCombox()
        {
            string entityName = "";
            // The region list comes from dm_ws for the CN declaration system and from zj_ghs
            // otherwise. Both are read as ghs items.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.CN)
                entityName = "dm_ws";
            else
                entityName = "zj_ghs";

            WsCollection = new ObservableCollection<ghs>(_bizLogic.QueryData<ghs>(entityName));
            // The same variable is reused to name the trade-method source, which is resource
            // 50410.
            entityName = GetText(50410);
            CjfsCollection = new ObservableCollection<dm_cjfs>(_bizLogic.QueryData<dm_cjfs>(entityName));
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                // KeyValue is captured before the insert overwrites it, so the raised event
                // carries the key as it was at the start. For a new record that key is empty.
                string keyValue = KeyValue;
                //如果是新建
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new GUID, formatted per resource 19012, becomes the key. Timestamps and
                    // default status columns are then filled. Add throws if the dictionary already
                    // holds that key, while indexer assignments overwrite existing entries.
                    string newKey = Guid.NewGuid().ToString(GetText(19012));
                    dic.Add(KeyFiled, newKey);
                    dic[GetText(43108)] = DateTime.Now;
                    dic.Add(GetText(50468), GetText(5310));
                    dic[GetText(19626)] = GetText(19012);
                    dic[GetText(50486)] = GetText(50504);
                    dic[GetText(50146)] = DateTime.Now;
                    dic[GetText(50164)] = DateTime.Now;
                    _bizLogic.InsertData(dic, TableName);
                    // Storing the new key here makes a later Submit on this view model take the
                    // update path.
                    KeyValue = newKey;
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                    // Change records are written only after the update call returns, using the
                    // baseline loaded in Initial.
                    if (isContractBG)
                    {
                        InsertChangeRecords();
                    }
                }
                // Attachment handling runs after the row is saved, for both new and existing
                // records.
                HandleAttachment();

                // A copy of the entity, not DataEntity itself, is added to ChangedDatas and raised
                // with the key captured at the start. Any exception above is logged, and this
                // notification is skipped.
                ParentClass oldDeclaration = CommonFunctions.GetCopyObject<ParentClass>(DataEntity);
                ChangedDatas.Add(oldDeclaration);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(oldDeclaration, keyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存修改|新建登记单出错");
            }
        }

        /// <summary>
        /// 检查所有必输项的值
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears flags left by earlier checks before the base check marks
            // field failures.
            ErrorEntity = new xmhtIsErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            // xmht_no must not belong to another row. Editing row A with number N finds row A
            // itself and passes. A new record, whose KeyValue is empty, fails on any match.
            IList<xmht> listData = _bizLogic.QueryEntityByColum<xmht>("xmht", "xmht_no", DataEntity.xmht_no);
            if (listData.Count > 0 && listData[0].xmht_id.Equals(KeyValue) == false)
            {
                DataGridOneItemsSource.Add("申报编号重复，请修改");
                ErrorEntity.xmht_no = true;
            }
            // Attachment checks run only when fj_name is non-empty and names a file that exists
            // locally.
            if (string.IsNullOrEmpty(DataEntity.fj_name))
                return;
            if (!File.Exists(DataEntity.fj_name))
                return;

            string extension = Path.GetExtension(DataEntity.fj_name).ToLower();
            // The lower-cased extension must equal resource 4282.
            if (!GetText(4282).Equals(extension))
            {
                DataGridOneItemsSource.Add("附件格式不正确.doc|.docx|.txt");
                ErrorEntity.fj_name = true;
                return;
            }

            // GetFileSize is compared directly with FjMaxSize. The message divides the limit twice
            // by 1024 with integer division, so 5242880 shows as 5M.
            if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
            {
                DataGridOneItemsSource.Add(@"您上传的附件过大，允许上传的最大文件为" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M");
                ErrorEntity.fj_name = true;
            }
        }

        /// <summary>
        /// 变更合同时，为每个发生变化的字段插入一条变更记录
        /// </summary>
        private void InsertChangeRecords()
        {
            // Each record is keyed by its own GUID. Every one of the ten compared fields that
            // differs adds one entry, and all entries go to the table named by resource 42216 in
            // one InsertData call, even when none changed.
            Dictionary<string, Dictionary<string, object>> changeRecords = new Dictionary<string, Dictionary<string, object>>();

            if (!DataEntity.yz.Equals(dataEntity_Copy.yz))
                AddChangeRecord(changeRecords, GetText(50670), dataEntity_Copy.yz, DataEntity.yz);
            // Only the code is compared, so a country change is recorded once, through gbcode.
            if (!DataEntity.gbcode.Equals(dataEntity_Copy.gbcode))
                AddChangeRecord(changeRecords, GetText(50716), dataEntity_Copy.gbcode, DataEntity.gbcode);
            if (!DataEntity.hwzz.Equals(dataEntity_Copy.hwzz))
                AddChangeRecord(changeRecords, GetText(50726), dataEntity_Copy.hwzz, DataEntity.hwzz);
            if (!DataEntity.je.Equals(dataEntity_Copy.je))
                AddChangeRecord(changeRecords, GetText(50740), dataEntity_Copy.je, DataEntity.je);
            if (!DataEntity.ck_amt.Equals(dataEntity_Copy.ck_amt))
                AddChangeRecord(changeRecords, GetText(50754), dataEntity_Copy.ck_amt, DataEntity.ck_amt);
            if (!DataEntity.cjfs.Equals(dataEntity_Copy.cjfs))
                AddChangeRecord(changeRecords, GetText(50770), dataEntity_Copy.cjfs, DataEntity.cjfs);
            if (!DataEntity.qd_date.Equals(dataEntity_Copy.qd_date))
                AddChangeRecord(changeRecords, GetText(50784), dataEntity_Copy.qd_date, DataEntity.qd_date);
            if (!DataEntity.jbr.Equals(dataEntity_Copy.jbr))
                AddChangeRecord(changeRecords, GetText(50798), dataEntity_Copy.jbr, DataEntity.jbr);
            if (!DataEntity.jb_date.Equals(dataEntity_Copy.jb_date))
                AddChangeRecord(changeRecords, GetText(50810), dataEntity_Copy.jb_date, DataEntity.jb_date);
            // The new attachment value is recorded as the bare file name, while the old value is
            // recorded as stored.
            if (!DataEntity.fj_name.Equals(dataEntity_Copy.fj_name))
            {
                string fileName = Path.GetFileName(DataEntity.fj_name);
                AddChangeRecord(changeRecords, GetText(50824), dataEntity_Copy.fj_name, fileName == null ? DataEntity.fj_name : fileName);
            }

            _bizLogic.InsertData(changeRecords, GetText(42216));
        }

        /// <summary>
        /// 添加一条字段变更记录
        /// </summary>
        /// <param name="changeRecords">变更记录集合</param>
        /// <param name="fieldCaption">变更字段说明</param>
        /// <param name="oldValue">变更前的值</param>
        /// <param name="newValue">变更后的值</param>
        private void AddChangeRecord(Dictionary<string, Dictionary<string, object>> changeRecords, string fieldCaption, object oldValue, object newValue)
        {
            // Each record gets its own GUID, is linked to the contract through xmht_id, and is
            // stamped twice with the current time plus the same default status columns Submit uses
            // for new contracts.
            string recordId = Guid.NewGuid().ToString(GetText(19012));
            Dictionary<string, object> record = new Dictionary<string, object>();
            record.Add(GetText(50610), recordId);
            record.Add(GetText(50098), DataEntity.xmht_id);
            record.Add(GetText(43108), DateTime.Now);
            record.Add(GetText(19626), GetText(19012));
            record.Add(GetText(50486), GetText(50504));
            record.Add(GetText(50624), DateTime.Now);
            // The description joins resource 50656, the contract number and the field caption.
            record.Add(GetText(50642), GetText(50656) + DataEntity.xmht_no + fieldCaption);
            record.Add(GetText(50684), oldValue);
            record.Add(GetText(50700), newValue);
            changeRecords.Add(recordId, record);
        }

        /// <summary>
        /// 点击“查询”查询数据
        /// </summary>
        public void QueryData()
        {
            // ExecuteQuery runs as a task on a background thread, and every UI change it makes is
            // marshalled back through the dispatcher.
            Action action = ExecuteQuery;
            Task.Factory.StartNew(action);
        }

        /// <summary>
        /// 后台查询变更记录并刷新界面
        /// </summary>
        private void ExecuteQuery()
        {
            try
            {
                // The wait indicator is set on the UI thread and awaited before the query, then
                // the thread pauses 80 ms before querying.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; }), new object[0]).Wait();
                Thread.Sleep(80);
                int displayCount = 0;
                ObservableCollection<ParentClass> datas = new ObservableCollection<ParentClass>();
                datas = QueryExecuteData(InputCollection(), PageSize, PageCurrent, out displayCount);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Rows are copied into the bound collection on the UI thread, together with
                    // the total count used for paging.
                    DataGridQuickUpdate.CopyCollection<ParentClass>(DeclarationsCollection, datas);
                    NMax = displayCount;
                }), new object[0]);
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new object[0]);
            }
            catch (Exception ex)
            {
                // On failure the indicator is still cleared, and then the error is logged.
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }), new object[0]);
                CommonFunctions.WriteExceptionLog(ex, GetText(40374));
            }
        }

        /// <summary>
        /// 查询数据集合
        /// </summary>
        /// <param name="condition"></param>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage,out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> Datas = new ObservableCollection<ParentClass>();

            // Pages through the change table (resource 42216) with the given condition, grouped by
            // the column named by resource 50834. displayCount receives the count reported by the
            // query.
            Datas = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<xmht_bgb>(GetText(42216), condition, null, pageSize, currentPage, out displayCount, new string[] { GetText(50834) }));

            return Datas;
        }

        /// <summary>
        /// 组合查询条件
        /// </summary>
        /// <returns></returns>
        protected override string InputCollection()
        {
            StringBuilder strB = new StringBuilder();
            strB.Append(GetText(40398));
            // Restricts rows to the current contract by placing KeyValue between two resource
            // fragments.
            strB.Append(GetText(50862) + KeyValue + GetText(18356));

            return strB.ToString();
        }

        /// <summary>
        /// 设置附件路径
        /// </summary>
        protected override void SetFilePath()
        {
            // The chosen path goes into fj_name, which CheckAllValue validates and
            // HandleAttachment compares with SrcFjName.
            DataEntity.fj_name = FjPath;
        }

        #region 私有

        /// <summary>
        /// 处理附件的上传或删除
        /// </summary>
        private void HandleAttachment()
        {
            // Nothing to do when neither the loaded nor the current entity has an attachment.
            if (string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                return;
            }
            //如果新增附件或者修改附件
            if ((!string.IsNullOrEmpty(DataEntity.fj_name) && string.IsNullOrEmpty(SrcFjName)) || !SrcFjName.Equals(DataEntity.fj_name))
            {
                if (!string.IsNullOrEmpty(DataEntity.fj_name))
                    UploadFj(FjType.出境_合同附件);
            }
            //如果删除附件
            if (string.IsNullOrEmpty(DataEntity.fj_name) && !string.IsNullOrEmpty(SrcFjName))
            {
                DeleteFj(FjType.出境_合同附件);
            }
        }

        #endregion

        #region private methods

        private void AfterCheckValue(string name, string value)
        {
        }

        private static string GetText(int id)
        {
            // Resolves numeric ids through StringResources.HiddenStrings. The table names, column
            // names, formats and messages used throughout the class come from here.
            return StringResources.HiddenStrings.Get(id);
        }

        #endregion
    }
}
