/*
 * Adds or edits one shipping-list record (zxd) and saves it with its optional PDF attachment.
 * Initial loads the record by KeyValue, or creates or keeps an entity, then fills the contract and
 * transport-mode lists and marks seven fields with "NotNullAle" in _filedsInfo. Selecting a
 * contract or transport mode writes its codes straight into DataEntity. CheckAllValue rebuilds
 * ErrorEntity and adds messages for base-field, duplicate-contract and attachment problems. Submit
 * updates or inserts the row, syncs the attachment against the name captured at load, and reports
 * the saved entity through ChangedDatas and the change event.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Entities;
using Entities.WM;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    /// <summary>
    /// 装船清单新增或修改ViewModel
    /// </summary>
    public class ModifyOrAddShippingListVM : RCAddUpdBaseViewModel
    {
        private zxd _dataEntity;
        /// <summary>
        /// ViewModel的主体实体
        /// </summary>
        public Entities.WM.RiskControlEntities.zxd DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// ViewModel的错误实体
        /// </summary>
        private zxdErrorEntity _errorEntity;
        public zxdErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        /// <summary>
        /// 运输合同编号集合
        /// </summary>
        private ObservableCollection<xmht> _xmhtCollection;
        public ObservableCollection<xmht> XmhtCollection
        {
            get { return _xmhtCollection; }
            set
            {
                _xmhtCollection = value;
                RaisePropertyChanged("XmhtCollection");
            }
        }
        /// <summary>
        /// 运输合同编号选中项实体
        /// </summary>
        private xmht _xmhtSelectedItem;
        public xmht XmhtSelectedItem
        {
            get { return _xmhtSelectedItem; }
            set
            {
                _xmhtSelectedItem = value;
                if (_xmhtSelectedItem != null)
                {
                    // The setter dereferences DataEntity, so a selection can only change after
                    // Initial has assigned it; clearing the selection stores an empty ht_no.
                    DataEntity.ht_no = value.xmht_no;
                }
                else { DataEntity.ht_no = string.Empty; }
                RaisePropertyChanged("XmhtSelectedItem");
            }
        }

        /// <summary>
        /// 运输方式集合
        /// </summary>
        private ObservableCollection<MeansOfTransportation> _ysfsCollection;
        public ObservableCollection<MeansOfTransportation> YsfsCollection
        {
            get { return _ysfsCollection; }
            set
            {
                _ysfsCollection = value;
                RaisePropertyChanged("YsfsCollection");
            }
        }
        /// <summary>
        /// 运输方式选中项实体
        /// </summary>
        private MeansOfTransportation _ysfsSelectedItem;
        public MeansOfTransportation YsfsSelectedItem
        {
            get { return _ysfsSelectedItem; }
            set
            {
                _ysfsSelectedItem = value;
                if (_ysfsSelectedItem != null)
                {
                    // Code and display name are stored together; a null selection empties both.
                    DataEntity.ysfs = value.ysfscode;
                    DataEntity.ysfsname = value.ysfsname;
                }
                else
                {
                    DataEntity.ysfs = string.Empty;
                    DataEntity.ysfsname = string.Empty;
                }
                RaisePropertyChanged("YsfsSelectedItem");
            }
        }

        /// <summary>
        /// 判断UI数据是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }


        //获取控件LostFocus事件命令
        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand that routes the event to
            // SetLostFocus.
            get { return new RelayCommand<ExCommandParameter>(SetLostFocus); }
        }

        /// <summary>
        /// 初始化（在构造函数里执行的方法）
        /// </summary>
        public override void Initial()
        {
            // Loaded first because Submit uses listColNames to decide which entity properties go
            // into the saved column dictionary.
            listColNames = _bizLogic.GetTableColNames(this.TableName);
            _isInital = true;
            ErrorEntity = new zxdErrorEntity();
            //取得查看日志实体
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // Takes the first matching row; if no row has this key, indexing [0] throws.
                DataEntity = _bizLogic.QueryEntityByColum<zxd>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            else if (null == DataEntity)
            {
                DataEntity = new zxd();
            }
            else
            {
                //获取实体转换后的字典
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            // The attachment name at load time; UploadOrDelFile compares against it to decide
            // whether to upload or delete. A null name becomes "" so an unset attachment compares
            // equal to an empty one.
            SrcFjName = DataEntity.fj_name ?? "";
            InitialCombox();

            _filedsInfo["le_I_zbjcl"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["ldec_zbjcl"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["yccssj"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["dp_hc_sj"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["yc_jz_sj"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["jz_ccsj"]["NotNullAle"] = "NotNullAle";
            _filedsInfo["ldd_yjcssj"]["NotNullAle"] = "NotNullAle";
            _isInital = false;

        }
        public void InitialCombox()
        {
            string tableName;
            // The contract list comes from table xmdhtxx and the transport modes from zq_ysfs.
            tableName = "xmdhtxx";
            XmhtCollection = new ObservableCollection<xmht>(_bizLogic.QueryData<xmht>(tableName));
            tableName = "zq_ysfs";
            YsfsCollection = new ObservableCollection<MeansOfTransportation>(_bizLogic.QueryData<MeansOfTransportation>(tableName));

        }

        /// <summary>
        /// 提交检查通过调用
        /// </summary>
        protected override void Submit()
        {
            try
            {
                //ChangedDatas里加入当前提交的数据信息

                Dictionary<string, object> keyValues = GetDataDic(DataEntity, listColNames);
                // Captured before the insert branch overwrites KeyValue, so the change event gets
                // the original key, which is empty for a new record.
                string changeKey = KeyValue;
                // Dictionary.Add throws if GetDataDic already produced this key; the exception
                // would land in the catch below.
                keyValues.Add("cmwl_code_kh", DataEntity.ysfs);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The indexer overwrites any key value taken from the entity, so the update
                    // targets the row being edited.
                    keyValues[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(keyValues, TableName, KeyFiled);
                }
                else
                {
                    // A fresh GUID becomes the primary key on both the entity and the inserted
                    // row. Storing it in KeyValue makes a later Submit update this row rather than
                    // insert a second one.
                    string newKey = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKey);
                    keyValues.Add(KeyFiled, newKey);
                    _bizLogic.InsertData(keyValues, TableName);
                    KeyValue = newKey;
                }
                // Runs only after the row has been saved, so a failed save never uploads or
                // deletes a file.
                UploadOrDelFile();
                zxd _backModel = CommonFunctions.GetCopyObject(DataEntity);
                ChangedDatas.Add(_backModel);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(_backModel, changeKey));
            }
            catch (System.Exception ex)
            {
                // Failures are logged and shown, not rethrown. If the insert succeeded but the
                // attachment step failed, KeyValue already holds the new key.
                CommonFunctions.WriteExceptionLog(ex, "修改或者新增装护合同！");
                ETRIMP_MessageBoxWPF.ShowException(ex, "保存失败！");

            }
        }

        /// <summary>
        /// 最终对原始数据赋值
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new error entity per check clears flags left by the previous run.
            ErrorEntity = new zxdErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity);

            // Looks up existing rows whose ht_no column equals the selected contract number.
            // A match counts as a duplicate only when its zxd_id differs from KeyValue, so an
            // edited record does not collide with itself, while on add KeyValue is empty and any
            // match is rejected.
            var datas = _bizLogic.QueryEntityByColum<zxd>(this.TableName, "ht_no", DataEntity.ht_no);
            if (datas.Count > 0 && !datas[0].zxd_id.Equals(KeyValue))
            {
                DataGridOneItemsSource.Add("运输合同的装护申请已经录入");
                ErrorEntity.ht_no = true;
            }

            // The attachment is checked only when a name is set and the file exists on disk; a
            // path to a missing file adds no error here.
            if (!string.IsNullOrEmpty(DataEntity.fj_name))
            {
                if (File.Exists(DataEntity.fj_name))
                {
                    var extension = Path.GetExtension(DataEntity.fj_name);
                    // The extension is lower-cased, so ".PDF" passes; any other extension is
                    // rejected.
                    if (extension.ToLower().Equals(".pdf"))
                    {
                        if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                        {
                            // The message shows the limit in megabytes: a limit of 10485760 bytes
                            // gives 10.
                            DataGridOneItemsSource.Add("附件大小(" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M)超过系统允许上传大小");
                            ErrorEntity.fj_name = true;
                        }
                    }
                    else
                    {
                        DataGridOneItemsSource.Add("附件格式不正确");
                        ErrorEntity.fj_name = true;
                    }
                }
            }

            return;

        }
        /// <summary>
        /// 设置附件路径
        /// </summary>
        protected override void SetFilePath()
        {
            // Copies the chosen path into the entity; UploadOrDelFile later sees it as a change
            // from SrcFjName.
            DataEntity.fj_name = FjPath;
        }

        /// <summary>
        /// 上传附件
        /// </summary>
        private void UploadOrDelFile()
        {
            // If the name is unchanged, nothing happens. If it was cleared and had a value at
            // load, the stored file is deleted. If it is a new non-empty name, the file is
            // uploaded.
            if (SrcFjName != DataEntity.fj_name)
            {
                if (string.IsNullOrEmpty(DataEntity.fj_name))
                {
                    if (!string.IsNullOrEmpty(SrcFjName))
                        DeleteFj(FjType.StatementDraft);
                }
                else
                {
                    UploadFj(FjType.StatementDraft);
                }
            }
        }

        private void SetLostFocus(ExCommandParameter e)
        {
            string fieldName;

            // Only TextBox senders are handled, and the control's Name is used as the field name,
            // so it must match a key in _filedsInfo.
            TextBox txt = e.Sender as TextBox;

            if (null == txt)
                return;
            fieldName = txt.Name;
            // Validation runs on the trimmed text.
            string validateValue = txt.Text.Trim();


            bool result = CheckValue(fieldName, validateValue);
            if (result)
                OnFieldValueChecked(fieldName, validateValue);
            // Formatting is applied only for TextChanged events; a LostFocus event only validates.
            if (e.EventArgs.GetType() == typeof(TextChangedEventArgs))
                SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
        }


        /// <summary>
        /// Called after a value passes CheckValue; the body is empty, so a passed check has no
        /// further effect here.
        /// </summary>
        private void OnFieldValueChecked(string fieldName, string value)
        {

        }
    }
}
