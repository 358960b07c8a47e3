/*
 * A WPF view model for adding or editing one zhd record, which the validation messages call a
 * packing list, along with its attachment path. Initial must run first: it loads the record by
 * KeyValue, creates a new one, or resets the current one, then fills the three dropdown lists.
 * Because DataEntity is already set when the lists fill, the selection setters can write codes
 * into it. CheckAllValue flags field errors, a duplicate zdh and a bad attachment in ErrorEntity.
 * Submit inserts or updates the row through _bizLogic, syncs the attachment, and raises a
 * changed-data event.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using E = ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RecordDocument
{
    /// <summary>
    /// 装箱单修改或添加VM
    /// </summary>
    public class ModifyOrAddPackingListVM : RCAddUpdBaseViewModel
    {
        //zhd实体
        public bool _isInital { get; set; }
        /// <summary>
        /// Stays null until Initial assigns it, and the three selection setters below dereference
        /// it.
        /// </summary>
        private Entities.WM.RiskControlEntities.zhd zhdEntity;
        public Entities.WM.RiskControlEntities.zhd DataEntity
        {
            get { return zhdEntity; }
            set
            {
                zhdEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        //错误实体
        private E.zhdErrorEntity zhdErrorEntity;
        public E.zhdErrorEntity ErrorEntity
        {
            get { return zhdErrorEntity; }
            set
            {
                zhdErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private ObservableCollection<Entities.WM.RiskControlEntities.xmht> xmhtCollection;
        /// <summary>
        /// 项目号下拉列表
        /// </summary>
        public ObservableCollection<Entities.WM.RiskControlEntities.xmht> XmhtCollection
        {
            get { return xmhtCollection; }
            set
            {
                xmhtCollection = value;
                RaisePropertyChanged("XmhtCollection");
            }
        }

        private Entities.WM.RiskControlEntities.xmht xmhtSelectedItem;
        public Entities.WM.RiskControlEntities.xmht XmhtSelectedItem
        {
            get { return xmhtSelectedItem; }
            set
            {
                // Choosing a project copies its id, name and number into the record; clearing the
                // choice sets all three to empty strings, not null.
                if (value != null)
                {
                    DataEntity.xmht_id = value.xmht_id;
                    DataEntity.ht_mc_wl = value.ht_mc;
                    DataEntity.xmht_no = value.xmht_no;
                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.ht_mc_wl = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                }
                xmhtSelectedItem = value;
                RaisePropertyChanged("XmhtSelectedItem");
            }
        }

        private ObservableCollection<Entities.MeansOfTransportation> ysfsCollection;
        /// <summary>
        /// 运输方式下拉列表
        /// </summary>
        public ObservableCollection<Entities.MeansOfTransportation> YsfsCollection
        {
            get { return ysfsCollection; }
            set
            {
                ysfsCollection = value;
                RaisePropertyChanged("YsfsCollection");
            }
        }
        private Entities.MeansOfTransportation ysfsSelectedItem;
        public Entities.MeansOfTransportation YsfsSelectedItem
        {
            get { return ysfsSelectedItem; }
            set
            {
                // The code stored on the record is ysfscode; ysfsname is kept alongside it.
                if (value != null)
                {
                    DataEntity.ysfs = value.ysfscode;
                    DataEntity.ysfsname = value.ysfsname;
                }
                else
                {
                    DataEntity.ysfs = string.Empty;
                    DataEntity.ysfsname = string.Empty;
                }
                ysfsSelectedItem = value;
                RaisePropertyChanged("YsfsSelectedItem");
            }
        }

        private ObservableCollection<Entities.Countries> dygCollection;
        /// <summary>
        /// 对应国家下拉列表
        /// </summary>
        public ObservableCollection<Entities.Countries> DygCollection
        {
            get { return dygCollection; }
            set
            {
                dygCollection = value;
                RaisePropertyChanged("DygCollection");
            }
        }

        private Entities.Countries dygSelectedItem;
        /// <summary>
        /// 对应国家下拉列表选中项
        /// </summary>
        public Entities.Countries DygSelectedItem
        {
            get { return dygSelectedItem; }
            set
            {
                // Only the gbcode of the chosen country is stored in dyg; null selection writes an
                // empty string.
                dygSelectedItem = value;
                if (dygSelectedItem != null)
                    DataEntity.dyg = dygSelectedItem.gbcode;
                else
                    DataEntity.dyg = string.Empty;
                RaisePropertyChanged("DygSelectedItem");
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand that forwards the event parameter to
            // TxtLostFocus.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(TxtLostFocus)); }
        }

        /// <summary>
        /// Column names are fetched first because Submit later builds its save dictionary from
        /// listColNames; _isInital is set true at the start and false at the end.
        /// </summary>
        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.zhdErrorEntity();
            // Three cases: a non-blank KeyValue loads the first row whose key column matches it;
            // otherwise a null DataEntity gets a new record; otherwise the existing record is
            // passed to ResetDataEntiyValue with continueFields.
            if (string.IsNullOrWhiteSpace(KeyValue) == false)
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.zhd>(TableName, KeyFiled, KeyValue)[0];
            else if (DataEntity == null)
                DataEntity = new Entities.WM.RiskControlEntities.zhd();
            else
                ResetDataEntiyValue(DataEntity, continueFields);
            // Holds the attachment path as loaded, with null turned into "", so CheckAndSetFjValue
            // can tell later whether it changed.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            InitialCombox();
            // These fields are marked as allowed to be empty in the field-info table used by the
            // checks.
            _filedsInfo["xmht_id"]["iscanempty"] = "1";
            _filedsInfo["ysfs"]["iscanempty"] = "1";
            _filedsInfo["dyg"]["iscanempty"] = "1";
            _filedsInfo["fj_name"]["iscanempty"] = "1";
            _filedsInfo["fj_name"]["iscanempty"] = "1";
            _filedsInfo["fj_name"]["iscanempty"] = "1";
            _isInital = false;
        }

        public void InitialCombox()
        {
            string whereSql = string.Empty;
            // Project contracts are listed only where ht_zt is zero or more.
            whereSql = "ht_zt>=0 ";
            XmhtCollection = new ObservableCollection<Entities.WM.RiskControlEntities.xmht>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.xmht>(whereSql));

            whereSql = "yssbz<>2";
            YsfsCollection = new ObservableCollection<Entities.MeansOfTransportation>(_bizLogic.QueryData<Entities.MeansOfTransportation>(whereSql));

            // The clause also sorts the countries by dyghz.
            whereSql = "dyg ='CN' order by dyghz";
            DygCollection = new ObservableCollection<Entities.Countries>(_bizLogic.QueryData<Entities.Countries>(whereSql));
        }

        protected override void Submit()
        {
            // statusMsg captures KeyValue before an insert changes it, so the event carries an
            // empty value for a new record and the old key for an update.
            string statusMsg = null;
            Entities.WM.RiskControlEntities.zhd copyEntity = null;
            try
            {
                var saveDataDic = GetDataDic(DataEntity, listColNames);
                statusMsg = KeyValue;
                saveDataDic.Add("xmht_id", DataEntity.xmht_id);
                saveDataDic.Add("ysfs", DataEntity.ysfs);
                // For a new record a GUID becomes the key, the row is inserted, and KeyValue takes
                // the GUID, so a second Submit updates that row instead of inserting again.
                if (string.IsNullOrWhiteSpace(KeyValue))//新增
                {
                    string newKey = System.Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKey);
                    saveDataDic.Add(KeyFiled, newKey);
                    _bizLogic.InsertData(saveDataDic, TableName);
                    KeyValue = newKey;
                }
                else
                {
                    saveDataDic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(saveDataDic, TableName, KeyFiled);
                }
                // Runs after the row is saved, so the attachment is handled only once the insert
                // or update has succeeded.
                CheckAndSetFjValue();

                // The object added to ChangedDatas and sent with the event is the one returned by
                // GetCopyObject, not DataEntity itself.
                copyEntity = CommonFunctions.GetCopyObject<Entities.WM.RiskControlEntities.zhd>(DataEntity);
                ChangedDatas.Add(copyEntity);
                RaiseChangedDatasChangedEvent(new ElraDor.WPFWindow.CollectionChangedEventArgs(copyEntity, statusMsg));
            }
            catch (Exception ex)
            {
                // A failure is only logged; no changed-data event is raised in that case.
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddPackingListVM.Submit");
            }
        }

        //判断提交的装箱单及附件的条件
        protected override void CheckAllValue()
        {
            // A new ErrorEntity on each check keeps flags from an earlier run from carrying over.
            ErrorEntity = new E.zhdErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            var dtls = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.zhd>("zhd", "zdh", DataEntity.zdh);
            if (dtls.Count > 0)
            {
                // A match passes only when its id equals KeyValue, the record being edited. For a
                // new record KeyValue is empty, so any existing row with the same zdh is reported
                // as a duplicate.
                if (dtls[0].zhd_id.Equals(KeyValue) == false)
                {
                    DataGridOneItemsSource.Add("装箱单号已存在！");
                    ErrorEntity.zdh = true;
                }
            }
            // The attachment is checked only when a path is set and the file exists; a path to a
            // missing file adds no message here.
            if (string.IsNullOrEmpty(DataEntity.fj_name) == false && System.IO.File.Exists(DataEntity.fj_name))
            {
                // Only .txt files are accepted, compared without case, so a.TXT also passes.
                if (".txt".Equals(System.IO.Path.GetExtension(DataEntity.fj_name).ToLower()))
                {
                    if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
                    {
                        // The limit is shown in megabytes: for example, a FjMaxSize of 10485760
                        // divided by 1024 twice reads "10M".
                        DataGridOneItemsSource.Add(string.Concat("附件大小不能超过", GlobalSystemParam.FjMaxSize / 1024 / 1024, "M！"));
                        ErrorEntity.fj_name = true;
                    }
                }
                else
                {
                    DataGridOneItemsSource.Add("附件格式不正确！");
                    ErrorEntity.fj_name = true;
                }
            }
        }

        private void SetValueByKey(string key, string value)
        {
        }

        protected override void SetFilePath()
        {
            // Copies the chosen file path into the record; CheckAllValue and CheckAndSetFjValue
            // later read it from fj_name.
            DataEntity.fj_name = FjPath;
        }

        private void CheckAndSetFjValue()
        {
            // Four cases. An attachment that existed but is now cleared is deleted. No attachment
            // means nothing to do. A path equal to the loaded one is left as is. Any other new
            // path is uploaded: for example, SrcFjName "" with fj_name set to a file leads to
            // UploadFj.
            if (string.IsNullOrEmpty(SrcFjName) == false && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(FjType.Unkown);
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fj_name))
                return;
            if (SrcFjName.Equals(DataEntity.fj_name))
                return;
            UploadFj(FjType.Unkown);
        }

        private void TxtLostFocus(ExCommandParameter param)
        {
            // Events from controls other than TextBox are ignored.
            if (!(param.Sender is TextBox))
                return;
            System.Windows.Controls.TextBox txt = param.Sender as TextBox;
            // The TextBox name is used as the field key, both here and for the _filedsInfo lookup
            // below, so each bound TextBox must be named after its field.
            if (this.CheckValue(txt.Name, txt.Text.Trim(), false))
            {
                //DataGridOneItemsSource.Clear(); 不能执行这句会把提交保存的信息全部清掉！
                SetValueByKey(txt.Name, txt.Text.Trim());
            }
            // Formatting is applied only when the event is a TextChanged event, not on other
            // events routed through this command.
            if (param.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
            {
                SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
            }
        }
    }
}
