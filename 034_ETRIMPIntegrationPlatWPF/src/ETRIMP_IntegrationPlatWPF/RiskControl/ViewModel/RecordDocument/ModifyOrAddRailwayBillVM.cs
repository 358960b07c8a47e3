/*
 * Backs a form for adding or editing one railway bill record: it loads or creates the tlyd entity,
 * validates it, writes it to the table and keeps its single attachment in step. Initial must run
 * first; it fills DataEntity, the column list, the contract list and SrcFjName, which the
 * selection setter, Submit and SaveFj all rely on. Picking a contract copies its id, name and
 * number into DataEntity. Submit inserts under a fresh GUID when KeyValue is blank and updates
 * otherwise. It then syncs the attachment and publishes a copy of the saved entity to listeners.
 */
using System;
using System.Collections.Generic;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using DradaZo;
using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ElraDor.Interactivity;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    public class ModifyOrAddRailwayBillVM : RCAddUpdBaseViewModel
    {
        private tlyd _DataEntity;
        private tlydErrorEntity _ErrorEntity;
        
        private ObservableCollection<xmht> _XmhtCollection;
        private xmht _XmhtSelectedItem;

        public bool _isInital { get; set; }

        public tlyd DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        public tlydErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set { _ErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        public ObservableCollection<xmht> XmhtCollection
        {
            get { return _XmhtCollection; }
            set { _XmhtCollection = value; this.RaisePropertyChanged("XmhtCollection"); }
        }


        /// <summary>
        /// Setting this writes straight into DataEntity, so DataEntity must already exist; clearing
        /// the selection blanks the three contract fields instead of leaving the previous
        /// contract's values.
        /// </summary>
        public xmht XmhtSelectedItem
        {
            get { return _XmhtSelectedItem; }
            set
            {
                _XmhtSelectedItem = value;
                if (_XmhtSelectedItem == null)
                {
                    this.DataEntity.xmht_id = string.Empty;
                    this.DataEntity.ht_mc_wl = string.Empty;
                    this.DataEntity.xmht_no = string.Empty;
                }
                else
                {
                    this.DataEntity.xmht_id = _XmhtSelectedItem.xmht_id;
                    this.DataEntity.ht_mc_wl = _XmhtSelectedItem.ht_mc;
                    this.DataEntity.xmht_no = _XmhtSelectedItem.xmht_no;
                }

                this.RaisePropertyChanged("XmhtSelectedItem");
            }
        }

        public System.Windows.Input.ICommand LostFocusCommond
        {
            get
            {
                // Each read builds a new command; the same handler serves both lost-focus and
                // text-changed bindings, told apart inside by the event args type.
                return new ElraDor.Helper.RelayCommand<ExCommandParameter>(p => TextBoxLostFocusEvent(p));
            }
        }

        /// <summary>
        /// _isInital is true only for the duration of this method, marking the loading phase.
        /// </summary>
        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new tlydErrorEntity();
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new tlyd();
                }
                else
                {
                    // With no key and an existing entity, the form is reused for another new
                    // record, and the base reset presumably clears fields outside continueFields.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Only the first row for the key is used; no match would throw here.
                DataEntity = _bizLogic.QueryEntityByColum<tlyd>(TableName, KeyFiled, KeyValue)[0];
            }
            InitialCombox();
            // The attachment name as loaded is remembered so SaveFj can later tell deletion,
            // replacement or no change; null becomes "" so the comparison there cannot fail on
            // null.
            SrcFjName = (string)(DataEntity.fj_name == null ? "" : DataEntity.fj_name);

            _filedsInfo["tlyd_id"]["Visibility"] = "Collapsed";
            _filedsInfo["bz"]["Visibility"] = "Collapsed";
            _filedsInfo["ld_bom_id"]["Visibility"] = "Collapsed";
            _filedsInfo["yslx1_id"]["Visibility"] = "Collapsed";
            _filedsInfo["per_id"]["Visibility"] = "Collapsed";
            _filedsInfo["xmht_id"]["Visibility"] = "Collapsed";
            _filedsInfo["tdh"]["Visibility"] = "Collapsed";
            _isInital = false;
        }

        public void InitialCombox()
        {
            // Both contract tables are aliased to the same four column names so the union maps
            // onto one xmht type.
            string sbTableSql = @"select xmht10_id xmht_id,e919,e903,e910 from ht010
                                    union select xmht16_id xmht_id,e182 as e919,e159 as e903,e160 as e910 from ht016";
            this.XmhtCollection = new ObservableCollection<xmht>(_bizLogic.QueryData<xmht>(sbTableSql));
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dataDic = GetDataDic(DataEntity, listColNames);
                // Captured before an insert assigns a key, so listeners receive an empty old key
                // for a new record and the existing key for an update.
                string srcKeyValue = KeyValue;
                // The row's xmht_id column is filled with the selected contract's xmht_id,
                // which links the bill to its contract. The primary key itself is added separately
                // under KeyFiled.
                dataDic["xmht_id"] = DataEntity.xmht_id;
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    string newKeyValue = Guid.NewGuid().ToString();
                    dataDic.Add(KeyFiled, newKeyValue);
                    _bizLogic.InsertData(dataDic, TableName);
                    KeyValue = newKeyValue;
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                }
                else
                {
                    dataDic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dataDic, TableName, KeyFiled);
                }
                // The attachment is handled only after the row write succeeds; a failure in either
                // lands in the same catch.
                SaveFj();
                // Clone Instance
                tlyd copyEntity = CommonFunctions.GetCopyObject<tlyd>(DataEntity);
                ChangedDatas.Add(copyEntity);

                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyEntity, srcKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存时发生错误！");
                ETRIMP_MessageBoxWPF.Show(null, "保存时发生错误！", ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        protected override void CheckAllValue()
        {
            ErrorEntity = new tlydErrorEntity();

            /****数据库约束规则检查*****/
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // Only the first row with the same bill number is compared; for a new record KeyValue
            // is blank, so any match counts as a duplicate.
            IList<tlyd> existList = _bizLogic.QueryEntityByColum<tlyd>(TableName, "tdh", DataEntity.tdh);
            // 检查提单号是否与其他记录重复
            if (existList.Count > 0 && !existList[0].tlyd_id.Equals(KeyValue))
            {
                this.DataGridOneItemsSource.Add("提单号与系统中已有的记录重复！");
                ErrorEntity.tdh = true;
            }

            /*检查附件格式和大小是否合法*/
            if (!string.IsNullOrEmpty(DataEntity.fj_name) && System.IO.File.Exists(DataEntity.fj_name))
            {
                if (!".pdf".Equals(System.IO.Path.GetExtension(DataEntity.fj_name).ToLower()))
                {
                    this.DataGridOneItemsSource.Add("附件文件只允许PDF格式，请重新选择！");
                    ErrorEntity.fj_name = true;
                    // A non-PDF stops here, so the size check is skipped for it.
                    return;
                }
                if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                {
                    // FjMaxSize is in bytes and shown in megabytes, e.g. 10485760 / 1024 / 1024 =
                    // 10.
                    this.DataGridOneItemsSource.Add($"附件不能超过{GlobalSystemParam.FjMaxSize / 1024 / 1024}M，请重新选择！");
                    ErrorEntity.fj_name = true;
                }
            }
        }

        void KeyUpEvent(string name, string value)
        {
            
        }

        protected override void SetFilePath()
        {
            // Called with the path picked for upload, so fj_name holds a local path until saved,
            // which is what CheckAllValue and SaveFj test.
            DataEntity.fj_name = FjPath;
        }

        private void SaveFj()
        {
            //原有附件且当前附件为空表示删除了附件
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(DradaZo.FjType.相关票据);
            }
            //当前附件不为空且与原有附件不同表示新增或更换了附件
            else if (!string.IsNullOrEmpty(DataEntity.fj_name) && !SrcFjName.Equals(DataEntity.fj_name))
            {
                UploadFj(DradaZo.FjType.相关票据);
            }
        }

        private void TextBoxLostFocusEvent(ExCommandParameter p)
        {
            if (!(p.Sender is System.Windows.Controls.TextBox))
                return;
            System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)p.Sender;
            if (base.CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false))
            {
                KeyUpEvent(textBox.Name, textBox.Text.Trim());
            }
            // Formatting into DataEntity happens only on text-changed events, not on plain loss of
            // focus.
            if (p.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
            {
                base.SetFormatValue(this.DataEntity, textBox, this._filedsInfo[textBox.Name]);
            }
        }
    }
}
