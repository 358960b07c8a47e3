/*
 * Backs a WPF dialog that adds or edits a domestic sale contract record in gou_gxht, together with
 * its product list rows in gou_gxht_cpqd. Initial loads or creates DataEntity, fills the combo-box
 * sources with InitialCombox, and records the original attachment path. Each combo selection
 * setter copies the chosen item's fields straight into DataEntity, so the entity always reflects
 * the visible picks. On save the base class calls CheckAllValue and then Submit, which inserts or
 * updates the row, then uploads or deletes the attachment through ProcessFile. Product rows are
 * edited in child ModifyOrAddProductInfo dialogs keyed to this contract's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    public partial class ModifyOrAddDomesticSaleContractVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// Set to true at the start of Initial and back to false once DataEntity, the combo sources
        /// and SrcFjName are in place.
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// The contract row being edited; the selection setters below write into it, so it must be
        /// non-null before any of them runs.
        /// </summary>
        private gou_gxht _dataEntity;

        public gou_gxht DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        private gxhtIsErrorEntity _errorEntity;
        /// <summary>
        /// 存储界面所有控件是否验证通过
        /// </summary>
        public gxhtIsErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        private int _tabSelectIndex;
        public int TabSelectIndex
        {
            get { return _tabSelectIndex; }
            set
            {
                _tabSelectIndex = value;
                // Product data is loaded before the change notification is raised;
                // QueryProductInfo does nothing unless the new index is 1.
                QueryProductInfo(_tabSelectIndex);
                RaisePropertyChanged("TabSelectIndex");
            }

        }

        /// <summary>
        /// Supplier row reloaded by QueryProductInfo for the product tab, separate from the
        /// supplier pick held in DataEntity.
        /// </summary>
        private gou_ghs _ghsDataEntity;

        public gou_ghs ghs_DataEntity
        {
            get { return _ghsDataEntity; }
            set
            {
                _ghsDataEntity = value;
                RaisePropertyChanged("ghs_DataEntity");
            }
        }

        /// <summary>
        /// Rows of ghs_cpxx for the current supplier, refreshed page by page on the UI thread by
        /// QueryProductInfo.
        /// </summary>
        private ObservableCollection<ParentClass> _cpxxCollection;

        public ObservableCollection<ParentClass> CpxxCollection
        {
            get { return _cpxxCollection; }
            set
            {
                _cpxxCollection = value;
                RaisePropertyChanged("CpxxCollection");
            }
        }

        private ObservableCollection<gxht> _gxhtCollection;

        public ObservableCollection<gxht> GxhtCollection
        {
            get { return _gxhtCollection; }
            set
            {
                _gxhtCollection = value;
                RaisePropertyChanged("GxhtCollection");
            }
        }

        private gxht _gxhtSelectedItem;

        public gxht GxhtSelectedItem
        {
            get { return _gxhtSelectedItem; }
            set
            {
                // A null selection clears the copied fields to empty strings rather than null, so
                // later IsNullOrEmpty checks treat both the same.
                if (value != null)
                {
                    DataEntity.gxht_id = value.gxht_id;
                    DataEntity.nsrmc = value.nsrmc;
                    DataEntity.gxht_no = value.gxht_no;
                    DataEntity.xmht_mc_wl = value.nsrmc;
                }
                else
                {
                    DataEntity.gxht_id = string.Empty;
                    DataEntity.nsrmc = string.Empty;
                    DataEntity.gxht_no = string.Empty;
                    DataEntity.xmht_mc_wl = string.Empty;
                }

                _gxhtSelectedItem = value;
                RaisePropertyChanged("GxhtSelectedItem");
            }
        }

        private ObservableCollection<gou_ghs> _ghsCollection;

        public ObservableCollection<gou_ghs> GhsCollection
        {
            get { return _ghsCollection; }
            set
            {
                _ghsCollection = value;
                RaisePropertyChanged("GhsCollection");
            }
        }

        private gou_ghs _ghsSelectedItem;

        public gou_ghs GhsSelectedItem
        {
            get { return _ghsSelectedItem; }
            set
            {
                if (value != null)
                {
                    DataEntity.ghs_id = value.ghs_id;
                    DataEntity.nsrdj_no = value.nsrdj_no;
                    // nsrmc is also written by GxhtSelectedItem, so whichever of the two
                    // selections is set last decides its value.
                    DataEntity.nsrmc = value.nsrmc;
                    DataEntity.nsrmc_wl = value.nsrmc_wl;
                }
                else
                {
                    DataEntity.ghs_id = string.Empty;
                    DataEntity.nsrdj_no = string.Empty;
                    DataEntity.nsrmc = string.Empty;
                    DataEntity.nsrmc_wl = string.Empty;
                }

                _ghsSelectedItem = value;
                RaisePropertyChanged("GhsSelectedItem");
            }
        }

        private ObservableCollection<khh> _khhCollection;

        public ObservableCollection<khh> KhhCollection
        {
            get { return _khhCollection; }
            set
            {
                _khhCollection = value;
                RaisePropertyChanged("KhhCollection");
            }
        }

        private khh _khhSelectedItem;

        public khh KhhSelectedItem
        {
            get { return _khhSelectedItem; }
            set
            {
                if (value != null)
                {
                    // Only the account number and bank name are copied; GhsSelectionChangedAction
                    // clears the same two fields when the supplier changes.
                    DataEntity.acc_no = value.acc_no;
                    DataEntity.khh_mc = value.khh_mc;
                }
                else
                {
                    DataEntity.acc_no = string.Empty;
                    DataEntity.khh_mc = string.Empty;
                }

                _khhSelectedItem = value;
                RaisePropertyChanged("KhhSelectedItem");
            }
        }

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

        private MeansOfTransportation _ysfsSelectedItem;

        public MeansOfTransportation YsfsSelectedItem
        {
            get { return _ysfsSelectedItem; }
            set
            {
                if (value != null)
                {
                    // The transport code is stored in fsfs and its display name in fsfsmc.
                    DataEntity.fsfs = value.ysfscode;
                    DataEntity.fsfsmc = value.ysfsname;
                }
                else
                {
                    DataEntity.fsfs = string.Empty;
                    DataEntity.fsfsmc = string.Empty;
                }

                _ysfsSelectedItem = value;
                RaisePropertyChanged("YsfsSelectedItem");
            }
        }

        private ObservableCollection<dm_fkfs> _zffsCollection;

        public ObservableCollection<dm_fkfs> ZffsCollection
        {
            get { return _zffsCollection; }
            set
            {
                _zffsCollection = value;
                RaisePropertyChanged("ZffsCollection");
            }
        }

        private dm_fkfs _zffsSelectedItem;

        public dm_fkfs ZffsSelectedItem
        {
            get { return _zffsSelectedItem; }
            set
            {
                if (value != null)
                {
                    // The payment code is stored in fkfs and its display name in fkfs_mc.
                    DataEntity.fkfs = value.fkfs_dm;
                    DataEntity.fkfs_mc = value.fkfs_mc;
                }
                else
                {
                    DataEntity.fkfs = string.Empty;
                    DataEntity.fkfs_mc = string.Empty;
                }

                _zffsSelectedItem = value;
                RaisePropertyChanged("ZffsSelectedItem");
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new RelayCommand around the same handler.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(TextBoxLostFocusCommandAction)); }
        }

        public ICommand GhsSelectionChanged
        {
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(GhsSelectionChangedAction)); }
        }

        public override void Initial()
        {
            base.Initial();
            _isInital = true;
            ErrorEntity = new gxhtIsErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // An existing key means edit mode: the record is loaded by key, and the first row
                // is taken, so the query must return at least one row. Save-and-continue is hidden
                // because it only applies to adding.
                DataEntity = _bizLogic.QueryEntityByColum<gou_gxht>(TableName, KeyFiled, KeyValue)[0];
                SaveAndContinueVisibility = System.Windows.Visibility.Collapsed;
            }
            else if (DataEntity != null)
            {
                // DataEntity still holds the previously saved record when the dialog continues
                // after a save; only the fields outside continueFields are reset.
                ResetDataEntiyValue(DataEntity, continueFields);
            }
            else
            {
                DataEntity = new gou_gxht();
            }

            InitialCombox();

            // Snapshot of the attachment path as loaded; ProcessFile compares against it to decide
            // between upload, delete or nothing. Null becomes "" so the later Equals call has a
            // non-null receiver.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            _isInital = false;

            // Fields are locked after loading: the contract number and the dr, no, SourceType and
            // zdh fields cannot be changed through the form.
            _filedsInfo["gxht_no"]["CanModify"] = "false";  //合同编号不能修改
            _filedsInfo["dr"]["CanModify"] = "false";
            _filedsInfo["no"]["CanModify"] = "false";
            _filedsInfo["SourceType"]["CanModify"] = "false";
            _filedsInfo["zdh"]["CanModify"] = "false";
        }


        public void InitialCombox()
        {
            // Only contracts with zt '1' and sybz '0' are offered in the contract list.
            string sql = "select gxht_id,nsrmc,gxht_no,xmht_mc_wl from gou_gxht where zt='1' and sybz='0'";
            GxhtCollection = new ObservableCollection<gxht>(_bizLogic.QueryData<gxht>(sql));

            // The YcSum declare system reads suppliers without the nsrmc_wl column; every other
            // type includes it.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.YcSum)
            {
                sql = "select ghs_id,nsrmc,nsrdj_no from gou_ghs";
            }
            else
            {
                sql = "select ghs_id,nsrdj_no,nsrmc,nsrmc_wl from gou_ghs";
            }
            GhsCollection = new ObservableCollection<gou_ghs>(_bizLogic.QueryData<gou_ghs>(sql));

            sql = "select ysfscode,ysfsname from dm_ysfs";
            YsfsCollection = new ObservableCollection<MeansOfTransportation>(_bizLogic.QueryData<MeansOfTransportation>(sql));

            sql = "select fkfs_dm,fkfs_mc from dm_fkfs";
            ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>(sql));

            // Bank accounts depend on the supplier, so they are loaded only when a supplier is
            // already set; otherwise KhhCollection keeps its previous value, which is null on a
            // first load.
            if (!string.IsNullOrWhiteSpace(DataEntity.ghs_id))
            {
                sql = string.Concat("select ghs_id,nsrmc,khh,acc_no from khh where ghs_id = '", EscapeSql(DataEntity.ghs_id), "'");
                KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryData<khh>(sql));
            }
        }

        private void QueryProductInfo(int tabIndex)
        {
            try
            {
                int displayCount = 0;
                ObservableCollection<ParentClass> collectionTemp = new ObservableCollection<ParentClass>();
                // Product info belongs to the second tab (index 1) and needs a supplier; any other
                // tab or an empty ghs_id returns without touching CpxxCollection.
                if (tabIndex != 1 || string.IsNullOrEmpty(DataEntity.ghs_id))
                {
                    return;
                }

                ObservableCollection<gou_ghs> ghsCollection = new ObservableCollection<gou_ghs>(_bizLogic.QueryData<gou_ghs>(string.Concat("select ghs_id,nsrdj_no,nsrmc,nsrmc_wl from gou_ghs where ghs_id = '", EscapeSql(DataEntity.ghs_id), "'")));
                if (ghsCollection == null || ghsCollection.Count <= 0)
                {
                    return;
                }

                ghs_DataEntity = ghsCollection[0];
                // Reads one page of ghs_cpxx for the supplier using the view model's PageSize and
                // PageCurrent; displayCount receives the total count for the pager.
                collectionTemp = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<ghs_cpxx>("ghs_cpxx", string.Concat("ghs_id = '", EscapeSql(DataEntity.ghs_id), "'"), null, PageSize, PageCurrent, out displayCount, null));

                Action action = () =>
                {
                    ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(CpxxCollection, collectionTemp);
                    NMax = displayCount;
                };
                // Copying into the bound collection and setting NMax is marshalled to the UI
                // thread, since bound collections must be changed on the dispatcher thread.
                Application.Current.Dispatcher.Invoke(action, new object[0]);
            }
            catch (Exception ex)
            {
                // Any failure in the lookups is logged and the product grid is left as it was.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "加载自动带出调价订阅出现异常");
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays within the quoted SQL literal, e.g.
            // O'Brien becomes O''Brien. Null stays null, and string.Concat then inserts nothing,
            // giving an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        #region.................Submit.............

        protected override void Submit()
        {
            try
            {
                // listColNames must not already contain acc_no, xmht_id or ghs_id, because
                // Dictionary.Add throws on a duplicate key and the catch below would log the error
                // instead of saving.
                Dictionary<string, Object> dic = base.GetDataDic(DataEntity, listColNames);
                // The key as it was before saving; it is empty for a new record and is passed in
                // the change event so listeners can tell an add from an edit.
                string srcKeyValue = KeyValue;
                dic.Add("acc_no", DataEntity.acc_no);
                dic.Add("xmht_id", DataEntity.xmht_id);
                dic.Add("ghs_id", DataEntity.ghs_id);

                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // A new record gets a 32-digit hex GUID with no hyphens, written both to the
                    // entity and to the insert dictionary, along with the current date as djrq and
                    // initial sybz and zt flags.
                    KeyValue = Guid.NewGuid().ToString("N");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    dic.Add(KeyFiled, KeyValue);
                    dic["djrq"] = DateTime.Now;
                    dic["sybz"] = "N";
                    dic["zt"] = "0";

                    _bizLogic.InsertData(dic, TableName);
                }
                else
                {
                    // Updates overwrite the key entry so the update uses the existing key as its
                    // match column.
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }

                // The attachment is handled only after the row is written, so a failed insert or
                // update skips the upload or delete.
                ProcessFile();

                // A copy is published instead of DataEntity itself, so later edits in this dialog
                // do not change the object listeners received.
                ParentClass pClass = ETRIMP_Common.CommonFunctions.GetCopyObject((ParentClass)DataEntity);
                base.ChangedDatas.Add(pClass);
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(pClass, srcKeyValue));
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "保存国内销售合同出现异常");
            }
        }
        #endregion
        #region.................CheckAllValue.............

        protected override void CheckAllValue()
        {
            // A fresh error entity clears flags left from a previous check before the base field
            // validation fills it.
            ErrorEntity = new gxhtIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            //验证合同号是否已经存在
            IList<gou_gxht> gxhtCollection = _bizLogic.QueryEntityByColum<gou_gxht>("ghs_gxht_info", "gxht_no", DataEntity.gxht_no);
            // Only the first row with the same contract number is compared; it counts as a
            // duplicate unless its id is the one being edited, so saving an unchanged number in
            // edit mode passes.
            if (gxhtCollection.Count > 0 && !gxhtCollection[0].gxht_id.Equals(KeyValue))
            {
                DataGridOneItemsSource.Add("該合同號已經存在,請重新輸入!");

                ErrorEntity.gxht_no = true;
            }

            // No attachment, or a path that no longer exists on disk, skips the format and size
            // checks.
            if (string.IsNullOrEmpty(DataEntity.fj_name) || !System.IO.File.Exists(DataEntity.fj_name))
            {
                return;
            }

            // The extension is lower-cased first, so report.PDF passes the same as report.pdf.
            if (!".pdf".Equals(System.IO.Path.GetExtension(DataEntity.fj_name).ToLower()))
            {
                DataGridOneItemsSource.Add("銷售合同附件格式不正確,請修改為PDF格式!");

                ErrorEntity.fj_name = true;
                return;
            }

            if (ETRIMP_Common.CommonFunctions.GetFileSize(DataEntity.fj_name) > ETRIMP_Common.GlobalSystemParam.FjMaxSize)
            {
                // The limit is shown in megabytes by dividing twice by 1024, e.g. a limit of
                // 10485760 bytes is shown as 10M.
                DataGridOneItemsSource.Add("加載附件大小超過定義的上限,單個附件最大允許為:" + ETRIMP_Common.GlobalSystemParam.FjMaxSize / 1024 / 1024 + "M!");

                ErrorEntity.fj_name = true;
            }
        }
        #endregion
        private void FieldValueChanged(string filedName, string newVal)
        {
           
        }

        #region.................SetFilePath.............

        protected override void SetFilePath()
        {
            // Copies the path chosen through the base file picker into the entity; it is uploaded
            // only at save time by ProcessFile.
            DataEntity.fj_name = FjPath;
        }

        #endregion
        #region.................FileOption.............

        private void ProcessFile()
        {
            // An attachment that existed at load but has been cleared is deleted, and nothing is
            // uploaded.
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name)) //需要删除该文件
            {
                DeleteFj(DradaZo.FjType.GxhtFj);
                return;
            }

            if (string.IsNullOrEmpty(DataEntity.fj_name)) return;
            // An unchanged path means the stored file is already current, so no upload is made.
            if (SrcFjName.Equals(DataEntity.fj_name)) return;

            UploadFj(DradaZo.FjType.GxhtFj);
        }
        #endregion
        #region.................ShowAddView.............

        protected override void ShowAddSubItem(object thisWindow)
        {
            // Runs after the contract is saved; the user is asked whether to enter product rows
            // for it.
            SetBtnEnable();
            ErrorEntity = new gxhtIsErrorEntity();

            bool? bShowAgain = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "要填写产品信息吗?", ETRIMP_MessageBoxCaption.信息提示, ETRIMP_MessageBoxIcon.提问图标, ETRIMP_MessageBoxButtons.Yes_No);
            if (bShowAgain == true)
            {
                // Yes opens product entry for this contract; No closes the dialog with a true
                // result unless save-and-continue is active, in which case the dialog stays open.
                Add(thisWindow);
            }
            else if (!IsContinue)
            {
                ((Window)thisWindow).DialogResult = true;
            }
        }

        protected override bool? ShowAddView(object parentWindow)
        {
            bool? dialogResult = null;
            ModifyOrAddProductInfo win = new ModifyOrAddProductInfo();
            win.IsAddIcoVisibility = Visibility.Visible;
            ModifyOrAddProductInfoVM modifyOrAddPickListInfo = (ModifyOrAddProductInfoVM)win.DataContext;
            // Subscribing before the dialog opens lets rows saved in the child dialog reach this
            // view model's change handler.
            modifyOrAddPickListInfo.ChangedDatasChanged += OnChangedDatasChanged;

            // The child view model is configured for gou_gxht_cpqd rows whose gxht_id equals this
            // contract's key; these values are set before its Initial is called.
            modifyOrAddPickListInfo.CmnameColumnName = "cpmc_en";
            modifyOrAddPickListInfo.TableName = "gou_gxht_cpqd";
            modifyOrAddPickListInfo.EntityName = "gou_gxht_cpqd";
            modifyOrAddPickListInfo.KeyFiled = "gxht_cpqd_id";
            modifyOrAddPickListInfo.ParentIDKey = "gxht_id";
            modifyOrAddPickListInfo.ParentIDValue = KeyValue;
            modifyOrAddPickListInfo.ghs_id = DataEntity.ghs_id;
            modifyOrAddPickListInfo.Initial();

            modifyOrAddPickListInfo.ThisWin = win;
            win.Owner = parentWindow as Window;
            // ShowDialog blocks until the product window closes and returns its dialog result.
            dialogResult = win.ShowDialog();

            return dialogResult;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView = false)
        {
            ParentClass eClass = null;
            // The first entry of the multi-selection takes priority; the single SelectItem is used
            // only when nothing is multi-selected.
            if (SelectedDC.Count > 0)
            {
                eClass = SelectedDC.First().Value;
            }
            else
            {
                eClass = SelectItem;
            }

            bool? dialogResult = null;
            ModifyOrAddProductInfo win = new ModifyOrAddProductInfo();
            win.IsAddIcoVisibility = Visibility.Collapsed;
            win.IsMotifyIcoVisibility = Visibility.Visible;
            win.WinState = ElraDor.ResourceDic.Windows.WinModificationState.New;
            win.Owner = parentWindow as Window;

            ModifyOrAddProductInfoVM modifyOrAddProductInfo = (ModifyOrAddProductInfoVM)win.DataContext;
            modifyOrAddProductInfo.CmnameColumnName = "cpmc_en";
            modifyOrAddProductInfo.TableName = "gou_gxht_cpqd";
            modifyOrAddProductInfo.EntityName = "gou_gxht_cpqd";
            modifyOrAddProductInfo.KeyFiled = "gxht_cpqd_id";
            // The selected row must be a gou_gxht_cpqd; any other type makes the cast yield null
            // and reading its id throws.
            modifyOrAddProductInfo.KeyValue = (eClass as Entities.WM.RiskControlEntities.gou_gxht_cpqd).gxht_cpqd_id;
            modifyOrAddProductInfo.ghs_id = DataEntity.ghs_id;
            modifyOrAddProductInfo.Initial();
            // IsView is applied after Initial, so it takes effect only for later use by the
            // window, not during initialisation.
            modifyOrAddProductInfo.IsView = isView;

            modifyOrAddProductInfo.ThisWin = win;
            dialogResult = win.ShowDialog();

            return dialogResult;
        }

        #endregion

        protected override string InputCollection()
        {
            string sql = base.InputCollection();
            // Restricts the product grid to this contract's rows; for a record not yet saved,
            // KeyValue is empty and the filter matches gxht_id ''.
            sql = string.Concat(sql, " and gxht_id= '", EscapeSql(KeyValue), "'");

            return sql;
        }

        #region.................QueryExecuteData.............

        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> collectionTemp = new ObservableCollection<ParentClass>();
            // Pages gou_gxht_cpqd with the condition built by InputCollection; displayCount
            // receives the total used by the pager.
            collectionTemp = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gou_gxht_cpqd>("gou_gxht_cpqd", condition, null, pageSize, currentPage, out displayCount, null));
            return collectionTemp;
        }
        #endregion

        #region................Events..............

        private void TextBoxLostFocusCommandAction(ExCommandParameter param)
        {
            // Only text boxes are handled; events from any other control are ignored.
            if (!(param.Sender is TextBox))
            {
                return;
            }

            TextBox txtBox = (TextBox)param.Sender;
            if (param.EventArgs is KeyEventArgs)
            {
                KeyEventArgs keyArgs = param.EventArgs as KeyEventArgs;
                // For key events on the nsrdj_no box only Enter continues to validation; key
                // events on every other box always continue.
                if (keyArgs.Key != Key.Return && txtBox.Name.Equals("nsrdj_no"))
                {
                    return;
                }
            }

            // The trimmed text is validated against the field named like the text box.
            if (CheckValue(txtBox.Name, txtBox.Text.Trim(), false, null, false))
            {
                FieldValueChanged(txtBox.Name, txtBox.Text.Trim());
            }

            // Formatting is skipped for text-changed events so the text is not rewritten while the
            // user is typing; the box name must exist as a key in _filedsInfo.
            if (param.EventArgs.GetType() != typeof(TextChangedEventArgs))
            {
                SetFormatValue(DataEntity, txtBox, _filedsInfo[txtBox.Name]);
            }
        }

        private void GhsSelectionChangedAction(ExCommandParameter param)
        {
            try
            {
                // The bank account fields are cleared first because they belong to the previous
                // supplier.
                DataEntity.acc_no = string.Empty;
                DataEntity.khh_mc = string.Empty;
                if (!string.IsNullOrEmpty(DataEntity.ghs_id))
                {
                    // Bank accounts are reloaded for the new supplier; with no supplier chosen,
                    // KhhCollection keeps its earlier list.
                    string sql = string.Concat("select ghs_id,nsrmc,khh,acc_no from khh where ghs_id = '", EscapeSql(DataEntity.ghs_id), "'");
                    KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryData<khh>(sql));
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup is logged, and the bank fields stay cleared.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "查询开户行信息出现异常");
            }
        }

        #endregion

    }
}
