/*
 * Backs an add-or-edit form for one yzsj row. Initial loads the row by KeyValue or prepares a
 * blank or partly reset entity, fills the xmht list and switches off the required rule for several
 * columns. Choosing an xmht copies its id, name and number onto DataEntity. CheckAllValue
 * validates the fields, rejects a tdh already used by another row and checks the attached file.
 * Submit then inserts or updates the row, syncs the attachment against the name captured at load,
 * and hands a copy of the entity to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Controls;
using Entities.WM.RiskControlEntities;
using System.Windows.Input;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using System.Windows.Interop;
using ETRIMP_Common;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddPostReceiptVM : RCAddUpdBaseViewModel
    {
        //是否初始化完毕
        public bool _isInital { get; set; }

        private Entities.WM.RiskControlEntities.yzsj _datayzsj;
        public Entities.WM.RiskControlEntities.yzsj DataEntity
        {
            get { return _datayzsj; }
            set
            {
                _datayzsj = value;
                RaisePropertyChanged("DataEntity");
            }
        }


        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.yzsjErrorEntity _error;
        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.yzsjErrorEntity ErrorEntity
        {
            get { return _error; }
            set
            {

                _error = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private ObservableCollection<xmht> _DataGrid_XmhtCollection;

        public ObservableCollection<xmht> XmhtCollection
        {
            get { return _DataGrid_XmhtCollection; }
            set
            {
                _DataGrid_XmhtCollection = value;
                RaisePropertyChanged("XmhtCollection");
            }
        }

        private xmht _DataGrid_SelectedXmhtItem;

        public xmht XmhtSelectedItem
        {
            get { return _DataGrid_SelectedXmhtItem; }
            set
            {
                _DataGrid_SelectedXmhtItem = value;
                // The setter writes into DataEntity, so DataEntity must already be set, as Initial
                // does, before any selection. Clearing the selection blanks all three linked
                // fields.
                if (value != null)
                {
                    DataEntity.xmht_id = value.xmht_id;
                    DataEntity.ht_mc_wl = value.ht_mc;
                    DataEntity.xmht_no = value.xmht_no;
                    RaisePropertyChanged("XmhtSelectedItem");
                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.ht_mc_wl = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                    RaisePropertyChanged("XmhtSelectedItem");
                }
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of this property builds a new RelayCommand.
            get { return new ElraDor.Helper.RelayCommand<ExCommandParameter>(LostFocusMethod); }
        }


        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.yzsjErrorEntity();
            // Three cases: a key loads the first matching row, and [0] throws if none is found; no
            // key and no entity gives a new one; no key with an existing entity resets it but
            // keeps continueFields.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.yzsj>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                DataEntity = new Entities.WM.RiskControlEntities.yzsj();
            }
            else
            {
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            InitialCombox();
            // Remembers the attachment name as loaded, with null stored as "".
            // UploadFjByCheckValue compares against it to decide whether to delete or upload.
            SrcFjName = DataEntity.fj_name ?? "";
            // These columns are marked not required, so the base field check does not flag them
            // when empty. For a new row the id is assigned later, in Submit.
            _filedsInfo[WM.Entities.yzsj.yzsj_idFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_bgFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_djbFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_jcbFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_idFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_sjrqFiled]["IsRequired"] = ETRIMP_Settings.No;
            _filedsInfo[WM.Entities.yzsj.yzsj_yzdFiled]["IsRequired"] = ETRIMP_Settings.No;
            _isInital = false;
        }

        //下拉列表初始化
        public void InitialCombox()
        {
            // Only these four columns are selected, so the other xmht properties keep their
            // defaults.
            string userstr = "select [Row_ID],[xmht_id],[xmht_no],ht_mc from [dbo].xmht";
            XmhtCollection = new ObservableCollection<xmht>(_bizLogic.QueryData<xmht>(userstr));
        }
        protected override void Submit()
        {
            // Holds the key as it was before saving, empty for a new row. It restores KeyValue on
            // failure and goes into the event args, so listeners can tell an insert from an
            // update.
            string id = KeyValue;
            try
            {
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);
                // xmht_id is added to the column dictionary by hand, which means listColNames is
                // expected not to hold it already; Dictionary.Add throws on a duplicate key and
                // the whole save fails.
                dic.Add("xmht_id", DataEntity.xmht_id);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Format "B" gives the GUID wrapped in braces. The entity, KeyValue and the
                    // column dictionary all get the same value.
                    this.KeyValue = Guid.NewGuid().ToString("B");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    _bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    // The indexer adds the key column or overwrites it, so no duplicate-key error
                    // can occur here.
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                //保存附件
                UploadFjByCheckValue();
                yzsj _tempEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<yzsj>(DataEntity);
                // A copy made by GetCopyObject is what goes into ChangedDatas and the event, not
                // DataEntity itself.
                base.ChangedDatas.Add(_tempEntity);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(_tempEntity, id));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "邮政上交命令提交错误");
                // Puts KeyValue back to its value before saving, then rethrows so the caller still
                // sees the error.
                KeyValue = id;
                throw;
            }
        }

        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears the flags left by the previous check.
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.yzsjErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // Only the first row with the same tdh is compared. For a new row KeyValue is empty,
            // so any match counts as a duplicate.
            var list = _bizLogic.QueryEntityByColum<yzsj>("yzsj", "tdh", DataEntity.tdh);
            if (list.Count > 0 && list[0].yzsj_id != KeyValue)
            {
                base.DataGridOneItemsSource.Add("该条邮政上交清单已存在！");
                ErrorEntity.tdh = true;
            }

            // The type and size checks run only when fj_name is a path that exists on disk.
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && System.IO.File.Exists(DataEntity.fj_name))
            {
                if (System.IO.Path.GetExtension(DataEntity.fj_name).ToLower() != ".pdf")
                {
                    base.DataGridOneItemsSource.Add("请上传PDF格式的文件");
                    ErrorEntity.fj_name = true;
                }
                else if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                {
                    // With FjMaxSize = 10485760 the message reads 文件最大10M.
                    base.DataGridOneItemsSource.Add("文件最大" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M");
                    ErrorEntity.fj_name = true;
                }
            }
        }

        #region 修改控件值改变相应界面操作

        private void ControlValueChanged(string name, string value)
        {
        }
        #endregion

        protected override void SetFilePath()
        {
            // Copies the chosen path into fj_name; UploadFjByCheckValue later compares this value
            // with SrcFjName.
            DataEntity.fj_name = FjPath;
        }

        /// <summary>
        /// 附件上传检查及处理
        /// </summary>
        void UploadFjByCheckValue()
        {
            // Example: SrcFjName "a.pdf" with fj_name now empty deletes the attachment. A
            // non-empty fj_name that differs from SrcFjName uploads it. Equal names do nothing.
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(FjType.ClientApply);
            }
            else if (!string.IsNullOrEmpty(DataEntity.fj_name) && SrcFjName != DataEntity.fj_name)
            {
                //附件修改时，保存附件
                UploadFj(FjType.ClientApply);
            }
        }

        /// <summary>
        ///  文本框内容改变时触发方法
        /// </summary>
        /// <param name="parameter"></param>
        private void LostFocusMethod(ExCommandParameter parameter)
        {
            // Only TextBox senders are handled. The box's Name is used as the field name for the
            // check and as the key into _filedsInfo.
            if (parameter.Sender is System.Windows.Controls.TextBox)
            {
                var txt = (TextBox)parameter.Sender;
                if (CheckValue(txt.Name, txt.Text.Trim(), false))
                {
                    ControlValueChanged(txt.Name, txt.Text.Trim());
                }
                // Formatting runs only for events other than TextChanged, such as lost focus.
                // While the text is changing, only the check runs.
                if (parameter.EventArgs.GetType() != typeof(TextChangedEventArgs))
                {
                    SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
                }
            }
        }

    }
}
