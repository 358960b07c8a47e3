/*
 * Edits or creates one gou_ghs record, together with its list of khh account rows, and lists and
 * opens the gou_ghs_cpxx records that belong to it. A blank KeyValue means a new record, and a set
 * KeyValue means an edit. Initial loads or resets DataEntity according to KeyValue. CheckAllValue
 * then runs JobDone on the UI dispatcher, which puts messages in dataGridOneItemsSource and sets
 * flags on ErrorEntity, and afterwards asks for risk info to fill the risk fields. Submit writes
 * the record, rewrites its khh rows and YX data in one batch, and reports a copy through
 * ChangedDatas. After an add, KeyValue holds the new key, which later links the khh rows and the
 * child records.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer;
using CylaVio;
using Entities;
using Entities.WM.RiskControlEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// Dialog view model built on the add/update base. Its child-record list, paging and dialogs
    /// are overridden here for gou_ghs_cpxx rows.
    /// </summary>
    public class ModifyOrAddTraderVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// The record the dialog edits. Initial and LoadTraderInfo replace it, and Submit reads
        /// from it.
        /// </summary>
        private gou_ghs _dataEntity = null;
        /// <summary>
        /// Per-field error flags. Initial, JobDone and ShowAddSubItem replace it with a fresh
        /// instance, so flags from an earlier check do not carry over.
        /// </summary>
        private ghsIsErrorEntity _errorEntity = null;
        /// <summary>
        /// The account rows; a khh row is tied to its record through uuid == KeyValue.
        /// </summary>
        private ObservableCollection<khh> khhCollection;//客户户口CollectionView
        private bool _waitImg1 = false;
        /// <summary>
        /// Is true only while Initial runs, and is reset at its end.
        /// </summary>
        private bool _isInitalFlag = false;
        public bool _isInital
        {
            get { return _isInitalFlag; }
            set { _isInitalFlag = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            //基类初始化方法
            base.Initial();
            // Stays set until the field settings below have been applied.
            _isInital = true;
            ErrorEntity = new ghsIsErrorEntity();

            if (string.IsNullOrWhiteSpace(this.KeyValue))//新建的情况
            {
                // On the first open a new entity is created. On a later reopen the existing entity
                // is reset through continueFields and the account list is emptied, so the form
                // starts clear.
                if (DataEntity == null)
                {
                    DataEntity = new gou_ghs();
                }
                else
                {
                    ResetDataEntiyValue(this.DataEntity, continueFields);//初始化时重置返回值
                    if (KhhCollection != null)
                        KhhCollection.Clear();
                }
            }
            else //修改的情况;根据传过来对主键名和值去查询对应的记录;
            {
                // Takes the first row that matches KeyFiled = KeyValue; save-and-continue is then
                // hidden because it only applies to adding.
                DataEntity = _bizLogic.QueryEntityByColum<gou_ghs>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                SaveAndContinueVisibility = Visibility.Collapsed;
            }

            // In both the add and edit paths, ghsjbxx_ghsqc is made read-only and disabled in the
            // field settings.
            _filedsInfo["ghsjbxx_ghsqc"]["IsReadOnly"] = "true";
            _filedsInfo["ghsjbxx_ghsqc"]["IsEnabled"] = "false";
            _isInital = false;
        }


        #region "Public Properties"
        public gou_ghs DataEntity { get { return _dataEntity; } set { _dataEntity = value; RaisePropertyChanged("DataEntity"); } }
        public ghsIsErrorEntity ErrorEntity { get { return _errorEntity; } set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); } }
        public ObservableCollection<khh> KhhCollection { get { return khhCollection; } set { khhCollection = value; base.RaisePropertyChanged("KhhCollection"); } }
        #region "Boolean"
        /// <summary>
        /// Bound to the wait indicator: JobStart sets it, and SecondBkJobFinfished or ErrorJobDone
        /// clears it.
        /// </summary>
        public bool WaitImg1 { get { return _waitImg1; } set { _waitImg1 = value; RaisePropertyChanged("WaitImg1"); } }

        /// <summary>
        /// 失去焦点命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read of the property returns a new command wrapping the handler.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(LostFocusCommondHandler)); }
        }

        public ICommand AddBankInfoCommand
        {
            get { return new RelayCommand(new Action(AddBankInfoCommandHandler)); }
        }

        public ICommand DeleteBankInfoCommand
        {
            get { return new RelayCommand<khh>(new Action<khh>(DeleteBankInfoCommandHandler)); }
        }

        /// <summary>
        /// 失去焦点事件处理方法
        /// </summary>
        /// <param name="parameter"></param>
        private void LostFocusCommondHandler(ExCommandParameter parameter)
        {
            try
            {
                // Only combo boxes are handled; a blur on any other control does nothing.
                if (parameter.Sender is ComboBox)
                {
                    ComboBox CBox = (ComboBox)parameter.Sender;

                    // Text that is part of the literal "（空）", which includes empty text, clears
                    // both the combo box and nsrxydj; any other value is kept.
                    if ("（空）".Contains(CBox.Text))
                    {
                        DataEntity.nsrxydj = "";
                        CBox.Text = "";
                    }
                }
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "ModifyOrAddCompanyInfoVM.LostFocusCommondHandler");
            }
        }


        /// <summary>
        /// AddBankInfoCommand
        /// </summary>
        private void AddBankInfoCommandHandler()
        {
            try
            {
                khh KHHModel = new khh();
                // A new row starts with empty fields, so it fails the JobDone check until both
                // acc_no and khh_mc are filled in.
                KhhCollection.Add(KHHModel);
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "深受RiskMonitoringVM.AddBankInfoCommandHandler");
            }
        }


        /// <summary>
        /// DeleteBankInfoCommand
        /// </summary>
        private void DeleteBankInfoCommandHandler(khh row)
        {
            try
            {
                // Removes only the row the command passes in; a row not in the list is left as it
                // is.
                KhhCollection.Remove(row);
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "深受RiskMonitoringVM.AddBankInfoCommandHandler");
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// 显示等待图标
        /// </summary>
        private void JobStart()
        {
            // Runs on the dispatcher at the start of CheckAllValue.
            WaitImg1 = true;
        }

        //子线程回调
        private void JobDone()
        {
            // Must run on the UI thread (CheckAllValue invokes it) because it changes bound
            // collections and properties.
            string gxhtCondition = string.Empty, ghsCondition = string.Empty;
            IList<gou_ghs> ghscountsx;
            // A fresh error entity clears the flags from the previous run before any checks are
            // made.
            ErrorEntity = new ghsIsErrorEntity();

            if (!string.IsNullOrEmpty(DataEntity.nsrdj_no))//企业纳税人编码
            {
                // A non-empty nsrdj_no that already appears in gxht is reported and flagged.
                gxhtCondition = " and nsrdj_no='" + EscapeSqlValue(DataEntity.nsrdj_no) + "'";
                if (_bizLogic.QueryData<gxht>(gxhtCondition).Count > 0)
                {
                    dataGridOneItemsSource.Add("请求编号已存在，请重新输入！");
                    ErrorEntity.nsrdj_no = true;
                }
            }

            // Any gou_ghs row with the same nsrdj_no counts as a duplicate unless its ghs_id
            // equals KeyValue. For example, when editing record A with its own number, the match
            // is A itself and nothing is reported; when adding, KeyValue is blank, so any match is
            // reported. Only the first match is compared.
            ghsCondition = " and nsrdj_no='" + EscapeSqlValue(DataEntity.nsrdj_no) + "'";
            ghscountsx = _bizLogic.QueryData<gou_ghs>(ghsCondition);
            if (ghscountsx.Count > 0 && !ghscountsx[0].ghs_id.Equals(KeyValue))
            {
                dataGridOneItemsSource.Add("企业纳税人编码存在重复！");
                ErrorEntity.nsrdj_no = true;
            }

            //error检查
            BaseAllFiledCheck(DataEntity, true, ErrorEntity);

            // An empty list is an error. Otherwise the first row missing acc_no or khh_mc adds one
            // message and stops, so five bad rows give one message.
            if (KhhCollection.Count != 0)
            {
                foreach (var linkedKHH in KhhCollection)
                {
                    if (string.IsNullOrEmpty(linkedKHH.acc_no) || string.IsNullOrEmpty(linkedKHH.khh_mc))
                    {
                        dataGridOneItemsSource.Add("客户户口的账号和名称不能为空！");
                        ErrorEntity.khh = true;
                        break;
                    }
                }
            }
            else
            {
                dataGridOneItemsSource.Add("请至少输入一个客户转账客户户口！");
                ErrorEntity.khh = true;
            }

            // The email is checked only if one was entered.
            if (!string.IsNullOrEmpty(DataEntity.yjdz))//邮箱地址
            {
                if (!CommonFunctions.IsEmail(DataEntity.yjdz))
                {
                    dataGridOneItemsSource.Add("输入的邮箱地址格式有误！");
                    ErrorEntity.yjdz = true;
                }
            }
        }

        /// <summary>
        /// Doubles each single quote before the value goes inside quotes, so O'Neil becomes
        /// O''Neil. A null input returns null, and concatenating null gives an empty string, so the
        /// condition becomes nsrdj_no=''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 主线程的更新第二个页面真实名单的datagrid
        /// </summary>
        private void AddItemsForDataGridTwoItemsSource()
        {
            dataGridTwoItemsSource.Add("子线程回调后的操作");

        }
        //后台查询完成
        private void SecondBkJobFinfished()
        {
            WaitImg1 = false;
        }

        private void ErrorJobDone()
        {
            WaitImg1 = false;
        }

        /// <summary>
        /// 查询风险信息
        /// </summary>
        private bool QueryRiskInfo()
        {
            // Returns true only when exactly one result comes back and its isFxFlag is "1", and
            // then copies gzjb, djyy and both dates into DataEntity.
            List<string> taxNoList;
            List<RiskInfo> riskInfos;
            // With no tax number, a null result or a count other than one, DataEntity is left
            // untouched.
            if (string.IsNullOrEmpty(DataEntity.nsrdj_no))
                return false;

            taxNoList = new List<string>();
            taxNoList.Add(DataEntity.nsrdj_no);
            riskInfos = _bizLogic.GetRiskInfo(true, taxNoList);
            if (riskInfos == null)
                return false;
            if (riskInfos.Count != 1)
                return false;

            if ("1".Equals(riskInfos[0].isFxFlag))
            {
                DataEntity.sffxqy = "Y";
                DataEntity.gzjb = riskInfos[0].gzjb;
                DataEntity.djyy = riskInfos[0].djyy;
                // The dates must be in yyyy-MM-dd form. If they are not, ParseExact throws, and
                // CheckAllValue's catch logs the error and clears the wait flag.
                DataEntity.st_date = DateTime.ParseExact(riskInfos[0].stDate, "yyyy-MM-dd", CultureInfo.CurrentCulture);
                DataEntity.end_date = DateTime.ParseExact(riskInfos[0].endDate, "yyyy-MM-dd", CultureInfo.CurrentCulture);
                return true;
            }

            // A single result whose flag is not "1" clears the risk fields and sets sffxqy to "N".
            DataEntity.sffxqy = "N";
            DataEntity.gzjb = "";
            DataEntity.djyy = "";
            DataEntity.st_date = null;
            DataEntity.end_date = null;
            return false;
        }

        protected override void CheckAllValue()
        {
            // Wait blocks until JobStart has run on the dispatcher, so the wait flag is set before
            // the checks start; the call then pauses 80 ms.
            Application.Current.Dispatcher.BeginInvoke(new Action(JobStart), new object[0]).Wait();
            Thread.Sleep(80);
            try
            {
                // Invoke is synchronous, so validation finishes before the risk query runs.
                Application.Current.Dispatcher.Invoke(new Action(JobDone), new object[0]);

                if (QueryRiskInfo())
                {
                    //更新第二个页面真实名单的datagrid
                    Application.Current.Dispatcher.BeginInvoke(new Action(AddItemsForDataGridTwoItemsSource), new object[0]);
                }

                // Clears the wait flag when the run completes; the catch below clears it too if
                // any step throws.
                Application.Current.Dispatcher.Invoke(new Action(SecondBkJobFinfished), new object[0]);
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "ModifyOrAddTraderVM.CheckAllValue");
                Application.Current.Dispatcher.Invoke(new Action(ErrorJobDone), new object[0]);
            }
        }

        #region 子/父菜单的enable控制
        protected override void ShowAddSubItem(object thisWindow)
        {
            // Asks whether to add a sub-item right away. "Yes" goes to Add on the same window.
            // "No" closes the dialog with a true result, unless IsContinue keeps it open.
            SetBtnEnable();
            ErrorEntity = new ghsIsErrorEntity();
            var b = ETRIMP_MessageBoxWPF.Show(null, "是否添加次干线信息？", ETRIMP_MessageBoxCaption.Query, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.YesNo);
            if (b == true)
            {
                Add(thisWindow);
                return;
            }
            if (!IsContinue)
            {
                (thisWindow as Window).DialogResult = true;
            }
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// 显示添加界面
        /// </summary>
        protected override bool? ShowAddView(object parentWindow)
        {
            bool? result = null;
            // Opens the child dialog for a new gou_ghs_cpxx row whose ghs_id is this record's key.
            // The handler receives the child's saved rows through OnChangedDatasChanged.
            ModifyOrAddCmInfo Addwin = new ModifyOrAddCmInfo();
            Addwin.IsAddIcoVisibility = Visibility.Visible;
            ModifyOrAddCmInfoVM vm = (Addwin.DataContext) as ModifyOrAddCmInfoVM;
            vm.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
            vm.TableName = "gou_ghs_cpxx";
            vm.EntityName = "gou_ghs_cpxx";
            vm.KeyFiled = "ghs_cpxx_id";
            vm.ParentIDKey = "ghs_id";
            vm.ParentIDValue = this.KeyValue;
            // Table, key and parent settings are all assigned before Initial is called.
            vm.Initial();
            vm.ThisWin = Addwin;
            Addwin.Owner = parentWindow as Window;
            result = Addwin.ShowDialog();
            return result;
        }

        /// <summary>
        /// 显示修改界面
        /// </summary>
        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            ParentClass SelectedRow = null;
            // A row from SelectedDC takes priority over SelectItem; either one must be a
            // gou_ghs_cpxx because of the cast below.
            if (SelectedDC.Count > 0)
                SelectedRow = SelectedDC.First().Value;
            else
                SelectedRow = this.SelectItem;
            bool? result = null;
            ModifyOrAddCmInfo win = new ModifyOrAddCmInfo();
            win.IsAddIcoVisibility = Visibility.Collapsed;
            win.IsMotifyIcoVisibility = Visibility.Visible;
            win.WinState = ElraDor.ResourceDic.Windows.WinModificationState.修改;
            win.Owner = parentWindow as Window;
            ModifyOrAddCmInfoVM vm = win.DataContext as ModifyOrAddCmInfoVM;
            vm.TableName = "gou_ghs_cpxx";
            vm.EntityName = "gou_ghs_cpxx";
            vm.KeyFiled = "ghs_cpxx_id";
            vm.KeyValue = ((gou_ghs_cpxx)SelectedRow).ghs_cpxx_id;
            vm.Initial();
            // View-only mode is set after Initial, just before the dialog opens.
            vm.IsView = isView;
            vm.ThisWin = win;
            result = win.ShowDialog();
            return result;
        }

        protected override string InputCollection()
        {
            string condition = base.InputCollection();
            // Narrows the base condition to child rows of this record.
            condition = condition + "and ghs_id='" + KeyValue + "'";
            return condition;
        }

        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> dataSource = new ObservableCollection<ParentClass>();
            // Returns one page of gou_ghs_cpxx rows grouped by ghs_id; displayCount comes from the
            // paging query.
            dataSource = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gou_ghs_cpxx>("gou_ghs_cpxx", condition, null, pageSize, currentPage, out displayCount, "ghs_id"));
            return dataSource;
        }
        #endregion

        protected override void Submit()
        {
            try
            {
                // These four risk fields are marked read-only before saving, on both the add and
                // update paths.
                _filedsInfo["gzjb"]["IsReadOnly"] = "true";
                _filedsInfo["djyy"]["IsReadOnly"] = "true";
                _filedsInfo["st_date"]["IsReadOnly"] = "true";
                _filedsInfo["end_date"]["IsReadOnly"] = "true";

                Dictionary<string, object> dicValue = GetDataDic(this.DataEntity, listColNames);
                bool isSucceed = false;
                // The key is saved before the add path overwrites KeyValue, so the event below
                // gets the pre-save value, which is empty for a new record.
                string oldKeyValue = KeyValue;

                #region 更新
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dicValue[KeyFiled] = KeyValue;
                    isSucceed = _bizLogic.UpdateData(dicValue, TableName, KeyFiled);

                    //保存客户户口信息
                    List<string> listSql = new List<string>();
                    // All existing khh rows of the record are deleted and then re-inserted from
                    // the list. Rows with an empty khh_mc are left out, and each saved row has its
                    // uuid set to KeyValue. This batch runs even if UpdateData returned false.
                    listSql.Add("delete from khh where uuid='" + KeyValue + "'");
                    KhhCollection.ToList().ForEach(khhs =>
                    {
                        if (!string.IsNullOrEmpty(khhs.khh_mc))
                        {
                            khhs.uuid = KeyValue;
                            listSql.Add(_bizLogic.GetKhhInsertSql(khhs));
                        }
                    });
                    if (isSucceed)
                    {
                        // The YX statement is added only after a successful update: an update if
                        // YX data already exists for the key, otherwise an insert.
                        if (_bizLogic.GetIsHaveYXInfo(KeyValue))
                        {
                            listSql.Add(_bizLogic.GetYXUpdateSql(dicValue, KeyFiled));
                        }
                        else
                        {
                            listSql.Add(_bizLogic.GetYXInsertSql(dicValue, KeyFiled));
                        }
                    }
                    _bizLogic.UserDefineExecute(listSql);
                }
                #endregion

                #region 新增
                else              //新增的情况
                {
                    // The new key is a GUID with 32 hex digits and no hyphens. It is set on the
                    // entity, the value dictionary and KeyValue, so the khh rows and child records
                    // link to it.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    // Add throws if the dictionary already holds KeyFiled; the catch below then
                    // logs the error and nothing is saved.
                    dicValue.Add(KeyFiled, KeyValue);
                    dicValue.Add("chrx_id", "0");
                    dicValue["cjsj"] = DateTime.Now;
                    dicValue["sfyx"] = "1";

                    // The insert counts as successful only when more than zero rows are affected.
                    isSucceed = _bizLogic.InsertData(dicValue, this.TableName) > 0;

                    //保存客户户口信息
                    List<string> listSql = new List<string>();
                    KhhCollection.ToList().ForEach(khhs =>
                    {
                        if (!string.IsNullOrEmpty(khhs.khh_mc))
                        {
                            khhs.uuid = KeyValue;
                            listSql.Add(_bizLogic.GetKhhInsertSql(khhs));
                        }
                    });
                    if (isSucceed)
                    {
                        // A YX insert is added only after a successful insert; the khh inserts run
                        // either way.
                        listSql.Add(_bizLogic.GetYXInsertSql(dicValue, KeyFiled));
                    }
                    _bizLogic.UserDefineExecute(listSql);
                }
                #endregion

                // A copy of the entity, rather than DataEntity itself, goes into ChangedDatas and
                // the event.
                gou_ghs copyDataEntiry = CommonFunctions.GetCopyObject<gou_ghs>(this.DataEntity);
                base.ChangedDatas.Add(copyDataEntiry);
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(copyDataEntiry, oldKeyValue));
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "ModifyOrAddTraderVM.Submit");
            }
        }


        /// <summary>修改: the record the dialog edits, handed back to the customer page when it closes</summary>
        public Entities.ParentClass fs => DataEntity;

        /// <summary>修改: the trade-company record of the page's row (NewItem, by its key) and its bank accounts</summary>
        public void LoadTraderInfo()
        {
            IList<gou_ghs> rows = _bizLogic.QueryEntityByColum<gou_ghs>(TableName, KeyFiled, KeyValue);
            // When no row matches, the current DataEntity is kept, but the accounts are still
            // reloaded for KeyValue.
            if (rows.Count > 0)
            {
                DataEntity = rows[0];
            }
            QueryBankInfo();
        }

        public void QueryBankInfo()
        {
            // Replaces the whole list with the khh rows whose uuid equals KeyValue, the same link
            // Submit writes; this raises the KhhCollection change.
            KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryEntityByColum<khh>("khh", "uuid", this.KeyValue));
        }
    }
}
