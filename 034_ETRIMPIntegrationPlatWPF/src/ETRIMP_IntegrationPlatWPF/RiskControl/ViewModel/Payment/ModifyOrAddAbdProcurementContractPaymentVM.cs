/*
 * Edit form logic for a payment record tied to a procurement contract, plus its list of commodity
 * detail rows. Initial prepares either a new record with a generated FKD number or an existing
 * record loaded by key, and fills the contract combo. Choosing a contract copies that contract's
 * fields into DataEntity. CheckAllValue checks the record and its attachment, and Submit then
 * inserts or updates it, syncs the attachment and raises the changed-data event. Detail rows are
 * opened in ModifyOrAddAbdCommodityInfo windows and listed through the InputCollection and
 * QueryExecuteData overrides, filtered by this record's key.
 */
using ElraDor.WPFWindow;
using ETRIMP_Common;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Security;
using Entities;
using System.Windows;
using Entities.SC.RiskControlEnttities;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;
using WelveLio;
using System.IO;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    public class ModifyOrAddAbdProcurementContractPaymentVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// Set to true at the start of Initial and back to false at its end, so it is true only
        /// while the form is being prepared.
        /// </summary>
        public bool _isInital { get; set; }

        private gw_gxht_fkd mDataEntity;
        public gw_gxht_fkd DataEntity
        {
            get { return mDataEntity; }
            set { mDataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        private gw_gxht_fkdIsErrorEntity mErrorEntity;
        public gw_gxht_fkdIsErrorEntity ErrorEntity
        {
            get { return mErrorEntity; }
            set { mErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        private ObservableCollection<Entities.WM.RiskControlEntities.gxht> _GxhtCollection;

        public ObservableCollection<Entities.WM.RiskControlEntities.gxht> GxhtCollection
        {
            get { return _GxhtCollection; }
            set { _GxhtCollection = value; RaisePropertyChanged("GxhtCollection"); }
        }

        private Entities.WM.RiskControlEntities.gxht _GxhtSelectedItem;

        public Entities.WM.RiskControlEntities.gxht GxhtSelectedItem
        {
            get { return _GxhtSelectedItem; }
            set
            {
                // Fields are copied or cleared only when the selection actually changes, but the
                // property change is raised either way.
                if (_GxhtSelectedItem != value)
                {
                    _GxhtSelectedItem = value;
                    if (_GxhtSelectedItem != null)
                    {
                        // Names differ between the two entities: khh comes from khh_mc and ht_je
                        // from hw_amt.
                        DataEntity.gxht_id = _GxhtSelectedItem.gxht_id;
                        DataEntity.gxht_no = _GxhtSelectedItem.gxht_no;
                        DataEntity.nsrdj_no = _GxhtSelectedItem.nsrdj_no;
                        DataEntity.ht_mc = _GxhtSelectedItem.ht_mc;
                        DataEntity.nsrmc = _GxhtSelectedItem.nsrmc;
                        DataEntity.khh = _GxhtSelectedItem.khh_mc;
                        DataEntity.acc_no = _GxhtSelectedItem.acc_no;
                        DataEntity.fkfs = _GxhtSelectedItem.fkfs;
                        DataEntity.ht_je = _GxhtSelectedItem.hw_amt;
                        DataEntity.fkfs_mc = _GxhtSelectedItem.fkfs_mc;
                        QueryData();
                    }
                    else
                    {
                        // Clearing the selection blanks every copied field and resets the contract
                        // amount to 0, so nothing from the previous contract is left behind.
                        DataEntity.gxht_id = string.Empty;
                        DataEntity.gxht_no = string.Empty;
                        DataEntity.nsrdj_no = string.Empty;
                        DataEntity.ht_mc = string.Empty;
                        DataEntity.nsrmc = string.Empty;
                        DataEntity.khh = string.Empty;
                        DataEntity.acc_no = string.Empty;
                        DataEntity.fkfs = string.Empty;
                        DataEntity.ht_je = 0;
                        DataEntity.fkfs_mc = string.Empty;
                    }
                }
                RaisePropertyChanged("GxhtSelectedItem");
            }
        }

        public override void Initial()
        {
            listColNames = _bizLogic.GetTableColNames(TableName);
            _isInital = true;
            ErrorEntity = new gw_gxht_fkdIsErrorEntity();
            if (DeclarationsCollection != null)
            {
                DeclarationsCollection.Clear();
            }
            // If a contract was selected before, this runs the setter's clearing branch on the
            // current DataEntity.
            GxhtSelectedItem = null;

            // An empty KeyValue means a new record; otherwise the record with that key is edited.
            if (string.IsNullOrWhiteSpace(this.KeyValue))// 新增
            {
                if (DataEntity != null)
                {
                    // On a repeat add the existing entity is reused, and only the fields in
                    // continueFields are reset.
                    ResetDataEntiyValue(DataEntity, continueFields); //清空继续添加的字段信息
                }
                else
                {
                    DataEntity = new gw_gxht_fkd();
                }

                var year = DateTime.Now.Year;
                var month = DateTime.Now.Month;
                // The month is padded to two digits, so month 3 gives "03" and month 11 stays
                // "11", and it is appended to the four-digit year.
                var Year_Month = year + (month < 10 ? month.ToString().PadLeft(2, '0') : month.ToString());
                var clause = "select * from RiskControlEnttities.gw_sclare where gw_yf='" + Year_Month + "'";
                var dr = _bizLogic.GetSclareData(clause);
                if (dr == null)
                {
                    DataEntity.gxht_fkd_no = "FKD" + Year_Month + "0001";
                }
                else
                {
                    // Only the last four characters of the stored value are used. A value of four
                    // characters or fewer becomes "0000". The result of Calculation_sbno is
                    // appended to "FKD" plus the year and month.
                    var sbno = dr.ToString().Length > 4
                        ? dr.ToString().Substring(dr.ToString().Length - 4, 4)
                        : "0000";
                    DataEntity.gxht_fkd_no = "FKD" + Year_Month + _bizLogic.Calculation_sbno(sbno);
                }
                DataEntity.cj_date = DateTime.Now;
            }
            else
            {
                DataEntity =
                  _bizLogic.QueryEntityByColum<gw_gxht_fkd>(TableName, KeyFiled, KeyValue)[
                      0];
                // "Save and continue" is hidden when editing an existing record.
                this.SaveAndContinueVisibility = Visibility.Collapsed;
            }
            InitialCombox();
            // The original attachment name is saved so UploadOrDeleteFj can later tell whether it
            // was removed, replaced or left as it was.
            SrcFjName = DataEntity.fj_name != null ? DataEntity.fj_name : "";
            // The contract number and account fields are marked "Hide" in the shared field info.
            _filedsInfo["gxht_no"]["filedType"] = "Hide";
            _filedsInfo["acc_no"]["filedType"] = "Hide";
            _isInital = false;
        }

        public void InitialCombox()
        {
            var clause = "gxht";
            // The combo source is reloaded on every Initial, using the "gxht" query clause.
            GxhtCollection = new ObservableCollection<Entities.WM.RiskControlEntities.gxht>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.gxht>(clause));
        }

        protected override void Submit()
        {
            try
            {
                // The dictionary is built from the table's column names, and the contract-derived
                // values are then added explicitly.
                var dataDic = GetDataDic(DataEntity, listColNames);
                // Holds the key from before the save, so for a new record the event below receives
                // an empty sender name.
                var sendername = KeyValue;
                dataDic.Add("gxht_id", DataEntity.gxht_id);
                dataDic.Add("ht_mc", DataEntity.ht_mc);
                dataDic.Add("nsrdj_no", DataEntity.nsrdj_no);
                dataDic.Add("fkfs", DataEntity.fkfs);
                if (string.IsNullOrWhiteSpace(KeyValue))//新增
                {
                    // New records get a 32-character hex GUID (format "N"), which is set on both
                    // the entity and the insert dictionary.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dataDic.Add(KeyFiled, KeyValue);
                    _bizLogic.InsertData(dataDic, TableName);
                }
                else
                {
                    dataDic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dataDic, TableName, KeyFiled);
                }

                // The attachment is handled only after the database write has gone through.
                UploadOrDeleteFj();
                var copyObj =
                    ETRIMP_Common.CommonFunctions.GetCopyObject<gw_gxht_fkd>(DataEntity);
                ChangedDatas.Add(copyObj);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyObj, sendername));
            }
            catch (Exception e)
            {
                // Errors are logged and shown to the user; the changed-data event is not raised
                // when the save fails.
                CommonFunctions.WriteExceptionLog(e, "检查汇总结果添加异常");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + e.Message, ETRIMP_MessageBoxCaption.Caption, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
            }
        }

        protected override void CheckAllValue()
        {
            ErrorEntity = new gw_gxht_fkdIsErrorEntity();
            // Resets the error flags and then runs the base field checks before the extra rules
            // below.
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            if (DeclarationsCollection != null && DeclarationsCollection.Count > 0)
            {
                // The je values of the detail rows must add up to exactly the header je. For
                // example, rows of 100 and 50 pass with a header of 150 but add a message with
                // 140.
                decimal totalJe = new decimal(0);
                DeclarationsCollection.ToList()
                    .ForEach(x => totalJe += (x as gw_gxht_fkd_cpqd).je);
                if (totalJe != DataEntity.je)
                {
                    dataGridTwoItemsSource.Add("付款金额必须小于等于合同金额！");
                }
            }

            // With no attachment there is nothing more to check.
            if (string.IsNullOrEmpty(DataEntity.fj_name))
            {
                return;
            }
            // The attachment is checked only when the path exists as a local file.
            if (File.Exists(DataEntity.fj_name))
            {
                // The extension test ignores case, and only .rar passes; any other extension adds
                // the format error.
                if (".rar".Equals(Path.GetExtension(DataEntity.fj_name).ToLower()))
                {
                    if (CommonFunctions.GetFileSize(DataEntity.fj_name) >
                        GlobalSystemParam.FjMaxSize)
                    {
                        // The limit is shown in MB by dividing FjMaxSize by 1024 twice.
                        DataGridOneItemsSource.Add("您选择的附件大小已超过" +
                                                   GlobalSystemParam.FjMaxSize / 1024 / 1024 +
                                                   "MB，不允许上传，请重新选择文件！");
                        ErrorEntity.fj_name = true;
                    }
                }
                else
                {
                    DataGridOneItemsSource.Add("您选择的附件格式不对，不允许上传，请重新选择文件！");
                    ErrorEntity.fj_name = true;
                }
            }
        }

        protected override void SetFilePath()
        {
            // Copies the chosen file path into the entity so that validation and upload use it.
            DataEntity.fj_name = FjPath;
        }

        private void UploadOrDeleteFj()
        {
            // There are three outcomes: an attachment that was removed is deleted, an empty
            // attachment does nothing, and a changed name is uploaded. An unchanged name is left
            // alone.
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(FjType.GxhtFd);
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fj_name))
            {
                return;
            }
            if (!SrcFjName.Equals(DataEntity.fj_name))
            {
                UploadFj(FjType.GxhtFd);
            }
        }

        protected override void ShowAddSubItem(object thisWindow)
        {
            // Buttons and error flags are reset before the user is asked whether to add another
            // commodity row.
            SetBtnEnable();
            ErrorEntity = new gw_gxht_fkdIsErrorEntity();
            bool? b = ETRIMP_MessageBoxWPF.Show(null, "是否继续添加商品明细？",
                ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);

            // Answering Yes opens another add window at once.
            if (b.GetValueOrDefault() && b.HasValue)
            {
                Add(thisWindow);
                return;
            }
            // Otherwise the dialog closes with a true result unless "continue" mode is active.
            if (!IsContinue)
            {
                ((Window)thisWindow).DialogResult = true;
            }
        }

        protected override bool? ShowAddView(object parentWindow)
        {
            bool? b = default(bool?);
            ModifyOrAddAbdCommodityInfo frmAdd = new ModifyOrAddAbdCommodityInfo();
            frmAdd.IsAddIcoVisibility = Visibility.Visible;
            ModifyOrAddAbdCommodityInfoVM vm = (ModifyOrAddAbdCommodityInfoVM)frmAdd.DataContext;
            // Subscribing here passes rows saved in the child window back through this view
            // model's changed-data handler.
            vm.ChangedDatasChanged += this.OnChangedDatasChanged;
            vm.TableName = "gw_gxht_fkd_cpqd";

            vm.EntityName = "gw_gxht_fkd_cpqd";
            vm.KeyFiled = "gxht_fkd_cpqd_id";
            vm.ParentIDKey = "gxht_fkd_id";

            // The child row is linked to this payment through gxht_fkd_id, set to the current
            // KeyValue, and to the selected contract through gxht_id. These are set before
            // vm.Initial.
            vm.ParentIDValue = KeyValue;
            vm.gxht_id = DataEntity.gxht_id;
            vm.Initial();
            vm.ThisWin = frmAdd;
            frmAdd.Owner = parentWindow as Window;
            b = frmAdd.ShowDialog();
            return b;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView = false)
        {
            // The first entry of SelectedDC wins over SelectItem when a multi-selection exists.
            ParentClass dc = null;
            if (this.SelectedDC.Count > 0)
            {
                dc = SelectedDC.First().Value;
            }
            else
            {
                dc = this.SelectItem;
            }

            bool? b = default(bool?);
            ModifyOrAddAbdCommodityInfo updView = new ModifyOrAddAbdCommodityInfo();
            updView.IsAddIcoVisibility = Visibility.Collapsed;
            updView.IsMotifyIcoVisibility = Visibility.Visible;
            updView.WinState = WinModificationState.Modification;
            updView.Owner = parentWindow as Window;
            ModifyOrAddAbdCommodityInfoVM vm = (ModifyOrAddAbdCommodityInfoVM)updView.DataContext;
            vm.TableName = "gw_gxht_fkd_cpqd";
            vm.EntityName = "gw_gxht_fkd_cpqd";
            vm.KeyFiled = "gxht_fkd_cpqd_id";
            // The chosen item must be a gw_gxht_fkd_cpqd row, and its key opens it for editing.
            vm.KeyValue = ((gw_gxht_fkd_cpqd)dc).gxht_fkd_cpqd_id;
            vm.gxht_id = this.DataEntity.gxht_id;
            vm.Initial();
            // IsView is set after Initial, so the view-only state applies to the form once it is
            // loaded.
            vm.IsView = isView;
            vm.ThisWin = updView;
            b = updView.ShowDialog();
            return b;
        }


        protected override string InputCollection()
        {
            var condition = base.InputCollection();
            // Adds a filter to the base condition for rows of this payment. Single quotes are
            // doubled, so key a'b becomes 'a''b', and a null key matches ''.
            condition += "gxht_fkd_id='" + (this.KeyValue ?? string.Empty).Replace("'", "''") + "'";
            return condition;
        }

        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize,
            int currentPage, out int displayCount)
        {
            // displayCount is filled by the paged query, which returns the requested page of
            // detail rows.
            displayCount = 0;
            ObservableCollection<ParentClass> result = new ObservableCollection<ParentClass>();

            result =
                new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gw_gxht_fkd_cpqd>("gw_gxht_fkd_cpqd",
                    condition, null, pageSize, currentPage, out displayCount, null));
            return result;
        }
    }
}
