/*
 * Backs a WPF form that adds or edits one hkyd record. Initial must run first: it loads the column
 * list and sets DataEntity, either fresh, reset, or loaded by KeyValue. The two selection setters
 * write into DataEntity, so they need it to be non-null. CheckAllValue fills ErrorEntity and
 * DataGridOneItemsSource with validation results. Submit inserts or updates the row through
 * _bizLogic, then syncs the attachment against SrcFjName, which Initial captured. Last, it
 * publishes a copy of the entity through the base class's changed-data event.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;

using System.Windows.Controls;

using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddAirWaybillVM : RCAddUpdBaseViewModel
    {
        #region 变量

        
        /// <summary>
        /// Entity bound to the form; the selection setters and Submit read and write its fields
        /// directly.
        /// </summary>
        hkyd _hkydEntity;

        //注册返回的错误检查实体
        hkydErrorEntity _hkydErrorEntity;

        //航空公司
        private ObservableCollection<xmht> _hkgsCollection;

        //航空公司选择项
        xmht _hkgsSelectedItem;


        //付款方式
        private ObservableCollection<dm_fkfs> _zffsCollection;
        //付款方式选择项
        dm_fkfs _zffsSelectedItem;

        /// <summary>
        /// Set to true when Initial starts and back to false when it ends.
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// 界面绑定实体
        /// </summary>
        public hkyd DataEntity
        {
            get { return _hkydEntity; }
            set
            {
                _hkydEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 注册返回错误类
        /// </summary>
        public hkydErrorEntity ErrorEntity
        {
            get { return _hkydErrorEntity; }
            set { _hkydErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }
        /// <summary>
        /// 航空公司
        /// </summary>
        public ObservableCollection<xmht> BottomCollectionWS
        {
            get { return _hkgsCollection; }
            set
            {
                _hkgsCollection=value;
                base.RaisePropertyChanged("BottomCollectionWS");

            }
        }
        /// <summary>
        /// 航空公司选择项
        /// </summary>
        public xmht BottomCollectionSelectedItemXy_no
        {
            get { return _hkgsSelectedItem; }
            set
            {
                _hkgsSelectedItem = value;
                // A null selection blanks all three contract fields to empty strings, so a cleared
                // combo box leaves no stale xmht_id behind.
                if ((_hkgsSelectedItem != null))
                {
                    DataEntity.xmht_id = _hkgsSelectedItem.xmht_id;
                    DataEntity.xmht_no = _hkgsSelectedItem.xmht_no;
                    DataEntity.xmht_mc = _hkgsSelectedItem.ht_mc;


                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                    DataEntity.xmht_mc = string.Empty;




                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemXy_no");
            }

        }

        /// <summary>
        /// 付款方式
        /// </summary>
        public ObservableCollection<dm_fkfs> ZffsCollection
        {
            get { return _zffsCollection; }
            set
            {
                _zffsCollection = value;
                base.RaisePropertyChanged("ZffsCollection");

            }
        }

        /// <summary>
        /// 付款方式下拉列表选择项
        /// </summary>
        public dm_fkfs ZffsSelectedItem
        {
            get { return _zffsSelectedItem; }

            set
            {
                _zffsSelectedItem = value;

                // Same pattern as the contract selection: the payment code and its name are copied
                // on select and blanked on a null selection.
                if (_zffsSelectedItem != null)
                {
                    DataEntity.fkfs = value.fkfs_dm;
                    DataEntity.fkfs_mc = value.fkfs_mc;
                }
                else
                {
                    DataEntity.fkfs = string.Empty;

                    DataEntity.fkfs_mc = string.Empty;
                }
                RaisePropertyChanged("ZffsSelectedItem");
            }
        }

        #endregion

        #region 命令
        /// <summary>
        /// 控件失去焦点
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of this property builds a new RelayCommand wrapping TextBoxLostFocus.
            get { return new RelayCommand<ExCommandParameter>(TextBoxLostFocus); }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // Submit uses this column list to decide which DataEntity properties go into the save
            // dictionary.
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;

            ErrorEntity = new hkydErrorEntity();

            // A blank or whitespace KeyValue means add mode. An existing DataEntity is reset
            // through continueFields rather than replaced.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new hkyd();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Edit mode takes the first row whose KeyFiled column equals KeyValue.
                DataEntity = _bizLogic.QueryEntityByColum<hkyd>(TableName, KeyFiled, KeyValue)[0];
            }

            // A null attachment name is stored as "" so that SaveFj can call SrcFjName.Equals
            // without a null check.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;

            // Gives FIELD_1 through FIELD_9 the same VALIDATION_TIPS_RESULT_SUFFIX value.
            _filedsInfo["FIELD_1"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_2"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_3"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_4"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_5"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_6"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_7"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_8"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";
            _filedsInfo["FIELD_9"]["VALIDATION_TIPS_RESULT_SUFFIX"] = "是";

            _isInital = false;
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dict = base.GetDataDic(DataEntity, listColNames);
                string srcKeyValue = KeyValue;

                // Insert path: the new key is a GUID in "N" format, 32 hex digits with no hyphens.
                // It is set on both the entity and the dictionary.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dict.Add(KeyFiled, KeyValue);
                    // Dictionary.Add throws if GetDataDic already produced a xmht_id or fkfs key,
                    // so those keys must be absent from its output.
                    dict.Add("xmht_id", DataEntity.xmht_id);
                    dict.Add("fkfs", DataEntity.fkfs);
                    _bizLogic.InsertData(dict, TableName);
                }
                else
                {
                    // The indexer overwrites the key if it exists or adds it if not, unlike the
                    // Add calls that follow.
                    dict[KeyFiled] = KeyValue;
                    dict.Add("xmht_id", DataEntity.xmht_id);
                    dict.Add("fkfs", DataEntity.fkfs);
                    _bizLogic.UpdateData(dict, TableName, KeyFiled);
                }

                #region 附件上传
                // Runs only after the row insert or update returns without throwing.
                SaveFj();
                #endregion

                // The event carries the key as it was before this call: blank for a new record,
                // the existing key for an edit.
                hkyd srcEntity = CommonFunctions.GetCopyObject(DataEntity);
                base.ChangedDatas.Add(srcEntity);
                base.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(srcEntity, srcKeyValue));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a row written before a later failure
                // stays saved.
                CommonFunctions.WriteExceptionLog(ex, "运单保存失败");
            }
        }

        /// <summary>
        /// 附件处理
        /// </summary>
        private void SaveFj()
        {
            //新的没有、旧的有：删除附件
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(FjType.AddAirWaybillFj);
            }
            //新的有且与旧的不同：上传附件
            else if (!string.IsNullOrEmpty(DataEntity.fj_name) && !SrcFjName.Equals(DataEntity.fj_name))
            {
                UploadFj(FjType.AddAirWaybillFj);
            }
        }

        /// <summary>
        /// 数据验证
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears the flags from any earlier check before revalidating.
            ErrorEntity = new hkydErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            //判断提单号重复性
            IList<hkyd> ls_hkydEntity = _bizLogic.QueryEntityByColum<hkyd>(TableName, "tdh", DataEntity.tdh);
            // In edit mode the record's own row is not counted as a duplicate. In add mode
            // KeyValue is blank, so any match on tdh is flagged.
            if (ls_hkydEntity.Count > 0 && !ls_hkydEntity[0].hkyd_id.Equals(KeyValue))
            {
                DataGridOneItemsSource.Add("此提单号已存在！");
                ErrorEntity.tdh = true;
            }

            // The extension and size checks run only when fj_name points at a file that exists;
            // any other path skips them.
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && File.Exists(DataEntity.fj_name))
            {
                string extension = Path.GetExtension(DataEntity.fj_name).ToLower();
                // The extension is lowercased first, so "X.PDF" passes as ".pdf".
                if (".pdf".Equals(extension))
                {
                    //文件过大
                    if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                    {
                        // The limit is shown in megabytes by dividing by 1024 twice. For example,
                        // 10485760 bytes is shown as 10M.
                        DataGridOneItemsSource.Add("文件过大，不能大于" + GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M");
                        ErrorEntity.fj_name = true;
                    }
                }
                else
                {
                    DataGridOneItemsSource.Add("文件应该是.pdf格式或者.xls格式");
                    ErrorEntity.fj_name = true;
                }
            }

        }
        /// <summary>
        /// 保存文件路径
        /// </summary>
        protected override void SetFilePath()
        {
            // FjPath becomes fj_name, which SaveFj later compares with SrcFjName to choose between
            // upload and delete.
            DataEntity.fj_name = FjPath;
        }

        #endregion

        #region 事件

        /// <summary>
        /// 控件失去焦点事件
        /// </summary>
        /// <param name="eventArgs"></param>
        private void TextBoxLostFocus(ExCommandParameter eventArgs)
        {

            try
            {
                TextBox tb = null;
                // Only TextBox senders are handled, and tb.Name must be a key in _filedsInfo.
                if (eventArgs.Sender is TextBox )
                {
                    tb = (TextBox)eventArgs.Sender;
                    // An exact GetType comparison is used, so only TextChangedEventArgs itself
                    // triggers formatting.
                    if (eventArgs.EventArgs.GetType().Equals(typeof(TextChangedEventArgs)))
                    {
                        base.SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                    }
                }

            }
            catch (Exception ex)
            {

                // Formatting errors are logged and swallowed, so the form stays open.
                CommonFunctions.WriteExceptionLog(ex, "数据验证时异常！");
            }
        }



        #endregion
      


    }
}
