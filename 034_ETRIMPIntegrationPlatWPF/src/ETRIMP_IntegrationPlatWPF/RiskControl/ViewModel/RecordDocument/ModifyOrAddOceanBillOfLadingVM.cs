/*
 * Drives an add-or-edit form for one hytd record on top of RCAddUpdBaseViewModel. Initial reads
 * the column list, then loads the record by KeyValue, creates a new one, or resets the current
 * DataEntity, and keeps the original attachment name. CheckAllValue rebuilds ErrorEntity and adds
 * messages to DataGridOneItemsSource. Submit inserts or updates the row through _bizLogic, handles
 * the attachment in SaveFj, and raises a changed-data event with a copy. The contract combo box
 * selection writes into DataEntity, so DataEntity must exist before the selection changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElraDor.WPFWindow;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Input;
using DradaZo;
using ElraDor.Interactivity;
using System.Windows.Controls;
using ElraDor.Helper;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddOceanBillOfLadingVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// UI类
        /// </summary>
        private Entities.WM.RiskControlEntities.hytd mDataEntity;
        public Entities.WM.RiskControlEntities.hytd DataEntity
        {
            get { return mDataEntity; }
            set
            {
                // Only replacing the whole object raises this notification; edits to DataEntity's
                // own properties do not pass through here.
                mDataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误类
        /// </summary>
        private hytdErrorEntity mErrorEntity;
        public hytdErrorEntity ErrorEntity
        {
            get { return mErrorEntity; }
            set
            {
                mErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 项目合同下拉框数据集
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.xmht> _bottomCollectionWS;
        public ObservableCollection<Entities.WM.RiskControlEntities.xmht> BottomCollectionWS
        {
            get
            {
                return _bottomCollectionWS;
            }
            set
            {
                _bottomCollectionWS = value;
                base.RaisePropertyChanged("BottomCollectionWS");
            }
        }

        //项目合同下拉框选中对象
        private Entities.WM.RiskControlEntities.xmht _bottomCollectionSelectedItemXy_no;
        public Entities.WM.RiskControlEntities.xmht BottomCollectionSelectedItemXy_no
        {
            get
            {
                return _bottomCollectionSelectedItemXy_no;
            }
            set
            {
                // Because the setter writes into DataEntity, DataEntity must be non-null when a
                // selection is assigned. Clearing the selection sets the three contract fields to
                // empty strings, not null.
                _bottomCollectionSelectedItemXy_no = value;
                if (_bottomCollectionSelectedItemXy_no != null)
                {
                    DataEntity.xmht_id = _bottomCollectionSelectedItemXy_no.xmht_id;
                    DataEntity.xmht_no = _bottomCollectionSelectedItemXy_no.xmht_no;
                    DataEntity.xmht_mc = _bottomCollectionSelectedItemXy_no.ht_mc;
                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                    DataEntity.xmht_mc = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemXy_no");
            }
        }

        /// <summary>
        /// 失去焦点命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read returns a new RelayCommand, and every one of them calls lostFoucs.
                return new RelayCommand<ExCommandParameter>(lostFoucs);
            }
        }

        /// <summary>
        /// Set to true at the start of Initial and back to false at its end.
        /// </summary>
        public bool _isInital { get; set; }

        public override void Initial()
        {
            //字段信息
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            //为保存时出验证错误做铺垫的错误对象
            ErrorEntity = new hytdErrorEntity();
            if (KeyValue != null && string.IsNullOrWhiteSpace(KeyValue) == false)
            {
                // Indexing [0] needs at least one row matching KeyValue in the key column.
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.hytd>(TableName, KeyFiled, KeyValue)[0];
            }
            else if (DataEntity == null)
            {
                DataEntity = new Entities.WM.RiskControlEntities.hytd();
            }
            else
            {
                // With no key but an existing DataEntity, the object is kept and handed to
                // ResetDataEntiyValue with continueFields instead of being replaced.
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            // Null becomes "" so SaveFj can compare the loaded attachment name with the edited
            // one.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            // Each listed field gets the same FieldRemak text written into its _filedsInfo entry.
            _filedsInfo["hcgtzsx"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["hytd_id"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["hytd"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["zycbr"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["zcbgsyj"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["xmht_id"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["xmht_no"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["lls"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["djgslx"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["hszzt"]["FieldRemak"] = "此项对应短信数据对象";
            _filedsInfo["wsbggzjk"]["FieldRemak"] = "此项对应短信数据对象";
            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                // Holds the key from before the save, which is blank for a new record, and is
                // passed in the event args.
                string srcKeyValue = KeyValue;
                Entities.WM.RiskControlEntities.hytd preEntity;
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a GUID key, stored both in the entity and in the insert
                    // dictionary.
                    KeyValue = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    // Dictionary.Add throws if dic already holds this column; the catch below
                    // would log it and skip the rest of the save.
                    dic.Add("xmht_id", DataEntity.xmht_id);
                    _bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    dic.Add("xmht_id", DataEntity.xmht_id);
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }
                // The attachment is handled only after the row is written. Any exception is logged
                // and not rethrown, so callers get no failure signal.
                SaveFj();
                // The copy goes into ChangedDatas, so later edits to DataEntity do not change the
                // stored item.
                preEntity = CommonFunctions.GetCopyObject(DataEntity);
                ChangedDatas.Add(preEntity);
                //保存成功了，调用回调函数RaiseChangedDatasChangedEvent
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(preEntity as Entities.ParentClass, srcKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddOceanBillOfLadingVM.Submit");
            }
        }

        private void SaveFj()
        {
            // If an attachment existed and the name is now empty, it is deleted. A new non-empty
            // name that differs from the original is uploaded, for example SrcFjName "" with
            // fj_name "a.png". An unchanged name does nothing.
            if (string.IsNullOrEmpty(SrcFjName) == false && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(DradaZo.FjType.整改通知书附件);
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fj_name) == false)
            {
                if (SrcFjName != DataEntity.fj_name)
                {
                    UploadFj(DradaZo.FjType.整改通知书附件);
                }
            }
        }

        protected override void CheckAllValue()
        {
            // A fresh error object clears the flags left by an earlier check.
            ErrorEntity = new hytdErrorEntity();
            // 必录项，字段格式校验。
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            IList<Entities.WM.RiskControlEntities.hytd> SourceList;
            // 提单号存在性校验
            SourceList = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.hytd>(TableName, "tdh", DataEntity.tdh);
            // Only the first row with this tdh is compared. For a new record KeyValue is blank, so
            // any match is reported as a duplicate.
            if (SourceList.Count > 0)
            {
                if (SourceList[0].hytd_id.Equals(this.KeyValue) == false)
                {
                    DataGridOneItemsSource.Add("整改通知书编号（通知书编号）重复");
                    ErrorEntity.tdh = true;
                }
            }

            // 附件不存在时不做校验
            if (string.IsNullOrEmpty(DataEntity.fj_name) || File.Exists(DataEntity.fj_name) == false)
            {
                return;
            }

            // 附件 文件格式校验
            if (new List<string> { ".jpg", ".jpeg", ".gif", ".json", ".png" }.Contains(Path.GetExtension(DataEntity.fj_name).ToLower()) == false)
            {
                DataGridOneItemsSource.Add("文件不符合图片文件上传规范（.jpg;.jpeg;.gif;.json;.png;.jpg;）");
                ErrorEntity.fj_name = true;
                return;
            }

            // 附件 文件大小校验
            if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
            {
                // The limit is shown in MB using integer division, so a FjMaxSize of 5242880 bytes
                // shows as 5.
                DataGridOneItemsSource.Add("文件大小超过系统设定值" + (GlobalSystemParam.FjMaxSize / 1024 / 1024) + "Mb");
                ErrorEntity.fj_name = true;
            }
        }

        protected override void SetFilePath()
        {
            // The chosen file path becomes fj_name, which CheckAllValue then checks with
            // File.Exists.
            DataEntity.fj_name = FjPath;
        }

        private void lostFoucs(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    var textBox = (TextBox)parameter.Sender;
                    string value;
                    // Formatting is skipped for TextChanged events, so the text is not rewritten
                    // while the user types. textBox.Name must be a key in _filedsInfo.
                    if (parameter.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        value = FormatDecimal(textBox.Text, _filedsInfo[textBox.Name]);
                        // Text is assigned only when formatting changed it, which avoids a
                        // needless update of a value that is already formatted.
                        if (value != textBox.Text)
                        {
                            textBox.Text = value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddOceanBillOfLadingVM.LostFocusCommond");
            }
        }
    }
}
