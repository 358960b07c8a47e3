/*
 * View model for the window that adds or edits one gxht record and its attachment, and also shows
 * risk-index grids tied to the selected ghs. Initial loads or resets DataEntity and then fills the
 * combo boxes. Each SelectedItem setter copies its key and name fields into DataEntity, so
 * DataEntity must exist before any selection is made. Submit inserts or updates through _bizLogic,
 * then syncs the attachment and raises ChangedDatasChanged. Choosing tab 1 loads the ghs row and
 * starts two background paged queries whose results are written back on the UI dispatcher. Child
 * ModifyOrAddPurchasingProductInfo windows add or edit gxht_cpqd rows that carry this record's
 * key.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ResourceDic.Windows;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using static ETRIMP_Common.CommonEnum;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 修改或新增合同通知书信息
    /// </summary>
    public class ModifyOrAddContractInfoVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// 合同通知书数据
        /// </summary>
        private gxht _dataEntity;
        /// <summary>
        /// 验证实体类
        /// </summary>
        private gxhtIsErrorEntity _errorEntity;
       /// <summary>
        /// 选项卡当前选项
        /// </summary>
        private int _tabSelectIndex;
        /// <summary>
        /// 合资厂商
        /// </summary>
        private ghs _ghs_dataEntity;
        /// <summary>
        /// 风险管理类型集合
        /// </summary>
        private ObservableCollection<ParentClass> _cpxxCollection;
        /// <summary>
        /// 产品类别集合
        /// </summary>
        private ObservableCollection<xmht> _xmhtCollection;
        /// <summary>
        /// 产品名称下拉框选中项
        /// </summary>
        private xmht _xmhtSelectedItem;
        /// <summary>
        /// 合同状态集合
        /// </summary>
        private ObservableCollection<ghs> _ghsCollection;
        /// <summary>
        /// 合同状态下拉框选中项
        /// </summary>
        private ghs _ghsSelectedItem;
        /// <summary>
        /// 申报系统集合
        /// </summary>
        private ObservableCollection<khh> _khhCollection;
        /// <summary>
        /// 申报系统下拉框选中项
        /// </summary>
        private khh _khhSelectedItem;
        /// <summary>
        /// 运输方式集合
        /// </summary>
        private ObservableCollection<MeansOfTransportation> _ysfsCollection;
        /// <summary>
        /// 运输方式下拉框选中项
        /// </summary>
        private MeansOfTransportation _ysfsSelectedItem;
        /// <summary>
        /// 付款方式集合
        /// </summary>
        private ObservableCollection<dm_fkfs> _zffsCollection;
        /// <summary>
        /// 付款方式下拉框选中项
        /// </summary>
        private dm_fkfs _zffsSelectedItem;
        #region 风控指标
        /// <summary>
        /// Backing fields for the two paged grids on tab 1. The current-page and page-size values
        /// go into QueryAndPagingGroupBy, and each Max field receives that call's out count.
        /// </summary>
        private ObservableCollection<ParentClass> _gxhtCollection;
        private int _pageGxhtCurrent;
        private int _pageGxhtSize;
        private int _nGxhtMax;
        private IList<int> _pageSizeGxhtList;
        private int _pageCPxxCurrent;
        private int _pageCPxxSize;
        private int _nCPxxMax;
        private IList<int> _pageSizeCPxxList;
        #endregion
        /// <summary>
        /// 外网访问界面的可见性
        /// </summary>
        private Visibility _wzfVisibility;
        /// <summary>
        /// 初始化标记，用以防止病态绑定
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// 合同通知书数据
        /// </summary>
        public gxht DataEntity
        {
            get { return _dataEntity; }
            set
            {
                // Replacing the entity does not reset the selected items. Later selection setters
                // write into whichever object is current at that moment.
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 验证实体类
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
        /// <summary>
        /// 选项卡索引
        /// </summary>
        public int TabSelectIndex
        {
            get 
            { 
                return _tabSelectIndex; 
            }
            set
            {
                _tabSelectIndex = value;
                // Every assignment reruns the query, including one that repeats the current index,
                // and it runs before the change notification. Only index 1 loads anything.
                QueryRiskIndexData(_tabSelectIndex);
                RaisePropertyChanged("TabSelectIndex");
            }
        }

        /// <summary>
        /// 合资厂商
        /// </summary>
        public ghs ghs_DataEntity
        {
            get { return _ghs_dataEntity; }
            set
            {
                _ghs_dataEntity = value;
                RaisePropertyChanged("ghs_DataEntity");
            }
        }
        /// <summary>
        /// 风险管理类型集合
        /// </summary>
        public ObservableCollection<ParentClass> CpxxCollection
        {
            get { return _cpxxCollection; }
            set
            {
                _cpxxCollection = value;
                RaisePropertyChanged("CpxxCollection");
            }
        }
        /// <summary>
        /// 产品类别集合
        /// </summary>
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
        /// 产品类别下勾选项
        /// </summary>
        public xmht XmhtSelectedItem 
        {
            get { return _xmhtSelectedItem; }
            set
            {
                _xmhtSelectedItem = value;
                // Both xmht_mc and xmht_mc_wl take ht_mc. Clearing the selection writes empty
                // strings rather than null, so Submit stores empty values for these columns.
                if (_xmhtSelectedItem != null)
                {
                    DataEntity.xmht_id = value.xmht_id;
                    DataEntity.xmht_mc = value.ht_mc;
                    DataEntity.xmht_no = value.xmht_no;
                    DataEntity.xmht_mc_wl = value.ht_mc;
                }
                else
                {
                    DataEntity.xmht_id = string.Empty;
                    DataEntity.xmht_mc = string.Empty;
                    DataEntity.xmht_no = string.Empty;
                    DataEntity.xmht_mc_wl = string.Empty;
                }

                RaisePropertyChanged("XmhtSelectedItem");
            }
        }
        /// <summary>
        /// 合同状态集合
        /// </summary>
        public ObservableCollection<ghs> GhsCollection
        {
            get { return _ghsCollection; }
            set
            {
                _ghsCollection = value;
                RaisePropertyChanged("GhsCollection");
            }
        }
        /// <summary>
        /// 合同状态
        /// </summary>
        public ghs GhsSelectedItem
        {
            get { return _ghsSelectedItem; }
            set
            {
                _ghsSelectedItem = value;
                // The ghs shxy_no is stored as nsrdj_no, and nsrmc fills both nsrmc and nsrmc_wl.
                // CheckAllValue later uses nsrmc_wl for its duplicate count.
                if (_ghsSelectedItem != null)
                {
                    DataEntity.ghs_id = value.ghs_id;
                    DataEntity.nsrdj_no = value.shxy_no;
                    DataEntity.nsrmc = value.nsrmc;
                    DataEntity.nsrmc_wl = value.nsrmc;
                }
                else
                {
                    DataEntity.ghs_id = string.Empty;
                    DataEntity.nsrdj_no = string.Empty;
                    DataEntity.nsrmc = string.Empty;
                    DataEntity.nsrmc_wl = string.Empty;
                }

                RaisePropertyChanged("GhsSelectedItem");
            }
        }
        /// <summary>
        /// 申报系统集合
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get { return _khhCollection; }
            set
            {
                _khhCollection = value;
                RaisePropertyChanged("KhhCollection");
            }
        }
        /// <summary>
        /// 申报系统
        /// </summary>
        public khh KhhSelectedItem
        {
            get { return _khhSelectedItem; }
            set
            {
                _khhSelectedItem = value;
                // InitialCombox and OnGhsSelectionChanged set this automatically when the khh
                // query returns exactly one row, which fills acc_no and khh_mc without user input.
                if (_khhSelectedItem != null)
                {
                    DataEntity.acc_no = value.acc_no;
                    DataEntity.khh_mc = value.khh_mc;
                }
                else
                {
                    DataEntity.acc_no = string.Empty;
                    DataEntity.khh_mc = string.Empty;
                }

                RaisePropertyChanged("KhhSelectedItem");
            }
        }
        /// <summary>
        /// 运输方式集合
        /// </summary>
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
        /// 运输方式
        /// </summary>
        public MeansOfTransportation YsfsSelectedItem
        {
            get { return _ysfsSelectedItem; }
            set
            {
                _ysfsSelectedItem = value;
                // The transport code goes to fsfs and its display name to fsfsmc. A null selection
                // blanks both.
                if (_ysfsSelectedItem != null)
                {
                    DataEntity.fsfs = value.ysfscode;
                    DataEntity.fsfsmc = value.ysfsname;
                }
                else
                {
                    DataEntity.fsfs = string.Empty;
                    DataEntity.fsfsmc = string.Empty;
                }

                RaisePropertyChanged("YsfsSelectedItem");
            }
        }
        /// <summary>
        /// 付款方式集合
        /// </summary>
        public ObservableCollection<dm_fkfs> ZffsCollection
        {
            get { return _zffsCollection; }
            set
            {
                _zffsCollection = value;
                RaisePropertyChanged("ZffsCollection");
            }
        }
        /// <summary>
        /// 付款方式
        /// </summary>
        public dm_fkfs ZffsSelectedItem
        {
            get { return _zffsSelectedItem; }
            set
            {
                _zffsSelectedItem = value;
                // The payment code and name are copied so that Submit saves them with the other
                // DataEntity columns.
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


        #region 风控指标

        /// <summary>
        /// 合同关联的风控指标数据集合 
        /// </summary>
        public ObservableCollection<ParentClass> GxhtCollection
        {
            get { return _gxhtCollection; }
            set 
            { 
                _gxhtCollection = value;
                RaisePropertyChanged("CpxxCollection");
            }
        }

        /// <summary>
        /// 合同风控指标的分页条件 当前页
        /// </summary>
        public int PageGxhtCurrent
        {
            get { return _pageGxhtCurrent; }
            set 
            { 
                // Read by LoadGxhtData on a worker thread when it builds the next page query, so
                // it must be set before GxhtPageCurrentChanged fires.
                _pageGxhtCurrent = value;
                RaisePropertyChanged("PageGxhtCurrent");
            }
        }

        /// <summary>
        /// 合同风控指标的分页条件 每页数量
        /// </summary>
        public int PageGxhtSize
        {
            get { return _pageGxhtSize; }
            set 
            { 
                _pageGxhtSize = value;
                RaisePropertyChanged("PageGxhtSize");
            }

        }

        /// <summary>
        /// 合同风控指标的分页条件 总页数
        /// </summary>
        public int NGxhtMax 
        {
            get { return _nGxhtMax; }
            set 
            { 
                _nGxhtMax = value;
                RaisePropertyChanged("NGxhtMax");
            }
            
        }

        /// <summary>
        /// 合同风控指标的分页条件 每页显示的数量列表
        /// </summary>
        public IList<int> PageSizeGxhtList
        {
            get
            {
                // The list is filled with 5, 10, 20, 30 and 50 only on the first read while it is
                // empty. An assigned non-empty list is returned unchanged. Count is read without a
                // null check, so a list instance must be assigned before the first read.
                if (_pageSizeGxhtList.Count == 0)
                {
                    _pageSizeGxhtList.Add(5);
                    _pageSizeGxhtList.Add(10);
                    _pageSizeGxhtList.Add(20);
                    _pageSizeGxhtList.Add(30);
                    _pageSizeGxhtList.Add(50);
                }
                return _pageSizeGxhtList;
            }
            set 
            { 
                _pageSizeGxhtList = value;
                RaisePropertyChanged("PageSizeGxhtList");
            }
        }

        /// <summary>
        /// 产品风控指标的分页条件 当前页
        /// </summary>
        public int PageCpxxCurrent
        {
            get { return _pageCPxxCurrent; }
            set 
            { 
                _pageCPxxCurrent = value;
                RaisePropertyChanged("PageCpxxCurrent");
            }
        }

        /// <summary>
        /// 产品风控指标的分页条件 每页数量
        /// </summary>
        public int PageCpxxSize
        {
            get { return _pageCPxxSize; }
            set 
            { 
                _pageCPxxSize = value;
                RaisePropertyChanged("PageCpxxSize");
            }

        }

        /// <summary>
        /// 产品风控指标的分页条件 总页数
        /// </summary>
        public int NCpxxMax 
        {
            get { return _nCPxxMax; }
            set 
            { 
                _nCPxxMax = value;
                RaisePropertyChanged("NCpxxMax");
            }
            
        }

        /// <summary>
        /// 产品风控指标的分页条件 每页显示的数量列表
        /// </summary>
        public IList<int> PageSizeCpxxList
        {
            get
            {
                // The product grid uses the same fill-on-first-read rule and the same default
                // sizes as PageSizeGxhtList.
                if (_pageSizeCPxxList.Count == 0)
                {
                    _pageSizeCPxxList.Add(5);
                    _pageSizeCPxxList.Add(10);
                    _pageSizeCPxxList.Add(20);
                    _pageSizeCPxxList.Add(30);
                    _pageSizeCPxxList.Add(50);
                }
                return _pageSizeCPxxList;
            }
            set 
            { 
                _pageSizeCPxxList = value;
                RaisePropertyChanged("PageSizeCpxxList");
            }
        }
        #endregion

        /// <summary>
        /// 外网访问界面的可见性
        /// </summary>
        public Visibility WZFVisibility
        {
            get { return _wzfVisibility; }
            set
            {
                _wzfVisibility = value;
                RaisePropertyChanged("WZFVisibility");
            }
        }

        /// <summary>
        /// 控件LostFocus事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each get returns a new RelayCommand. The ExCommandParameter it passes carries both
            // the sender control and the raw event args that OnLostFocus inspects.
            get { return new RelayCommand<ExCommandParameter>(OnLostFocus); }
        }

        /// <summary>
        /// 申报系统下拉框选择事件
        /// </summary>
        public ICommand GhsSelectionChanged
        {
            // Wired to the ghs selector so that the khh list is requeried whenever ghs_id changes.
            get { return new RelayCommand<ExCommandParameter>(OnGhsSelectionChanged); }
        }

        /// <summary>
        /// 合同风控记录当前页改变
        /// </summary>
        public RelayCommand GxhtPageCurrentChanged
        {
            // Both paging commands simply restart the matching background load with the page
            // fields as they stand.
            get { return new RelayCommand(OnGxhtPageCurrentChanged); }
        }

        /// <summary>
        /// 产品风控记录当前页改变
        /// </summary>
        public RelayCommand CpqdPageCurrentChanged
        {
            get { return new RelayCommand(OnCpqdPageCurrentChanged); }
        }

        /// <summary>
        /// 显示外网风险信息
        /// </summary>
        public ICommand HXCommand
        {
            // Opens the risk-info browser. ShowWebRiskInfo takes its owner from the active window.
            get { return new RelayCommand<Window>(ShowWebRiskInfo); }
        }
        /// <summary>
        /// Steps run in a fixed order: base.Initial, then DataEntity is loaded or reset, then the
        /// combo boxes are filled, because InitialCombox reads DataEntity.ghs_id. An empty KeyValue
        /// means add mode. The first call creates a new entity, and later calls (save and continue)
        /// keep the entity but reset the fields in continueFields.
        /// </summary>
        public override void Initial()
        {
            base.Initial();
            _isInital = true;
            ErrorEntity = new gxhtIsErrorEntity();
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                { 
                    DataEntity = new gxht();
                }
                else
                {
                    //保存并继续时，重置数据
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                // Edit mode takes the first row whose KeyFiled equals KeyValue, so the query must
                // return at least one row.
                DataEntity = _bizLogic.QueryEntityByColum<gxht>(TableName, KeyFiled, KeyValue)[0];
                //修改时，不可见
                SaveAndContinueVisibility = Visibility.Collapsed;
            }
            InitialCombox();
            // Keeps the attachment path as loaded, with null stored as "". UploadAttachment
            // compares against it and calls SrcFjName.Equals without a null check.
            SrcFjName = DataEntity.fj_name == null ? "" : DataEntity.fj_name;
            _isInital = false;
            // These five field entries get DefaultValue "Validate" on every Initial call, after
            // _isInital has been cleared.
            _filedsInfo["xmht_no"]["DefaultValue"] = "Validate";
            _filedsInfo["nsrdj_no"]["DefaultValue"] = "Validate";
            _filedsInfo["xmht_id"]["DefaultValue"] = "Validate";
            _filedsInfo["ghs_id"]["DefaultValue"] = "Validate";
            _filedsInfo["fj_name"]["DefaultValue"] = "Validate";
        }

        /// <summary>
        /// Each list is rebuilt as a new ObservableCollection from its own query, which replaces
        /// the bound source and raises change notification.
        /// </summary>
        public void InitialCombox()
        {
            string sql = null;
            //获取产品类别
            sql = SqlHelper.GetProductInfoSql + SqlHelper.WhereTime;
            XmhtCollection = new ObservableCollection<xmht>(_bizLogic.QueryData<xmht>(sql));
            //获取合资厂商
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.HadAccount)
            {
                sql = SqlHelper.GetGhsSql + SqlHelper.JJFwCondition + SqlHelper.WhereGhs;
            }
            else
            {
                sql = SqlHelper.GetGhsSql + SqlHelper.WhereGhs;
            }
            GhsCollection = new ObservableCollection<ghs>(_bizLogic.QueryData<ghs>(sql));

            //获取运输方式
            sql = SqlHelper.GetYsfsSql;
            YsfsCollection = new ObservableCollection<MeansOfTransportation>(_bizLogic.QueryData<MeansOfTransportation>(sql));
            //获取付款方式
            sql = SqlHelper.GetZffsSql;
            ZffsCollection = new ObservableCollection<dm_fkfs>(_bizLogic.QueryData<dm_fkfs>(sql));

            //获取申报系统
            if (string.IsNullOrWhiteSpace(DataEntity.ghs_id))
            {
                return;
            }
            // khh_mc is matched against the ghs_id value. SqlValue doubles quotes, so a'b becomes
            // a''b inside the literal.
            sql = SqlHelper.GetSclareSql + "where khh_mc = '" + SqlValue(DataEntity.ghs_id) + "'";
            KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryData<khh>(sql));
            // A single match is selected automatically. With zero or several matches the selection
            // is left to the user.
            if (KhhCollection != null && KhhCollection.Count == 1)
            {
                KhhSelectedItem = KhhCollection[0];
            }
        }
        /// <summary>
        /// 请求风控指标数据
        /// </summary>
        /// <param name="tabIndex"></param>
        private void QueryRiskIndexData(int tabIndex)
        {
            // Only tab 1 triggers work. The ghs row is found where shxy_no equals
            // DataEntity.ghs_id. When there is no match, ghs_DataEntity keeps its previous value
            // and no grid loads start.
            ObservableCollection<ghs> ghsList = null;
            try
            {
                if (tabIndex == 1)
                {
                    if (string.IsNullOrEmpty(DataEntity.ghs_id))
                    {
                        return;
                    }
                    //加载风控指标数据
                    ghsList = new ObservableCollection<ghs>(_bizLogic.QueryData<ghs>(SqlHelper.GetGhsSql + "Where shxy_no='" + SqlValue(DataEntity.ghs_id) + "'"));
                    if (ghsList != null && ghsList.Count > 0)
                    {
                        ghs_DataEntity = ghsList[0];
                        // Both loads start on pool threads and return at once. Each one then
                        // toggles WaitImg on its own.
                        QueryHistoryCpqdData();
                        QueryHistoryGxhtData();
                    }
                }
            }
            catch (System.Exception runE)
            {
                // Query errors are logged and not rethrown, so the tab stays open and shows
                // whatever data it already had.
                CommonFunctions.WriteExceptionLog(runE, "ModifyOrAddRiskControlDataVM.GetPageInformation");
            }

        }

        protected override void Submit()
        {
            try
            {
                // The dictionary built from listColNames gets three keys added explicitly.
                // Dictionary.Add throws if a key already exists, and the catch only logs it, so
                // nothing is saved in that case.
                Dictionary<string, object> dic = base.GetDataDic(DataEntity, listColNames);
                // The key is captured before the add branch. For a new record the event therefore
                // carries the empty pre-save key, which lets listeners tell an insert from an
                // update.
                string keyValue = KeyValue;
                dic.Add("xmht_id", DataEntity.xmht_id);
                dic.Add("ghs_id", DataEntity.ghs_id);
                dic.Add("khh_mc", DataEntity.khh_mc);
                if (string.IsNullOrWhiteSpace(KeyValue))//添加
                {
                    //添加时生成主键
                    string newKey = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKey);
                    dic.Add(KeyFiled, newKey);
                    dic["lr_time"] = DateTime.Now;
                    dic["lrry_dm"] = "0";
                    dic["lrry_mc"] = "hlwy";
                    _bizLogic.InsertData(dic, TableName);
                    // After the insert KeyValue holds the new key. A second Submit therefore
                    // updates instead of inserting again, and ShowAddView passes this key as the
                    // child's parent id.
                    KeyValue = newKey;
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    _bizLogic.UpdateData(dic, TableName, KeyFiled);
                }

                // The attachment is handled only after a successful database write. An exception
                // in the insert or update skips it.
                UploadAttachment();
                // The saved entity is added to ChangedDatas, and the event tells the owning view
                // which row changed.
                ParentClass changedData = CommonFunctions.GetCopyObject<ParentClass>(DataEntity);
                //添加到历史记录集合
                ChangedDatas.Add(changedData);
                //更新历史记录集合
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(changedData, keyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddContractInfoVM.Submit");
            }
        }
        /// <summary>
        /// Runs the duplicate checks, the base field rules and the attachment rules. Each failure
        /// sets a flag on ErrorEntity or adds a message to DataGridOneItemsSource.
        /// </summary>
        protected override void CheckAllValue()
        {
            List<string> errList = null;
            object errSum = null;
            IList<gxht> gxhtEntityList = null;
            errList = new List<string>();

            if (!string.IsNullOrEmpty(DataEntity.nsrmc_wl))
            {
                // Counts rows with the same nsrmc_wl in the WhereTime range. int.Parse expects a
                // numeric scalar, and any count above 0 marks nsrdj_no as an error.
                errSum = _bizLogic.GetSclareData(SqlHelper.GetGxhtNoErrSql + "where nsrmc_wl='" + SqlValue(DataEntity.nsrmc_wl) + "'" + SqlHelper.WhereTime);
                if (errSum != null && int.Parse(errSum.ToString()) > 0)
                {
                    errList.Add("nsrdj_no");
                }
            }
            // A fresh ErrorEntity clears the flags from earlier checks before BaseAllFiledCheck
            // sets new ones.
            ErrorEntity = new gxhtIsErrorEntity();
            if (errList != null && errList.Count > 0)
            {
                BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true, errList);
            }
            else
            {
                BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true, null);
            }

            // Only the first row with the same gxht_no is compared. In add mode KeyValue is empty,
            // so any existing row with that number triggers the warning. The flag is placed on
            // xmht_no.
            gxhtEntityList = _bizLogic.QueryEntityByColum<gxht>("gxht", "gxht_no", DataEntity.gxht_no);

            if (gxhtEntityList != null && gxhtEntityList.Count > 0 && !gxhtEntityList[0].gxht_id.Equals(KeyValue))
            {
                //存在已保存的合同通知书单号相同的数据，请注意
                DataGridOneItemsSource.Add("存在已保存的合同通知书单号相同的数据，请注意");
                ErrorEntity.xmht_no = true;
            }

            //扩展名验证
            if (string.IsNullOrEmpty(DataEntity.fj_name) || !File.Exists(DataEntity.fj_name))
            {
                return;
            }
            // The extension is lower-cased before comparison, so photo.PNG passes as .png.
            if (!new List<string> { ".jpg", ".png", ".jpeg", ".bmp" }.Contains(Path.GetExtension(DataEntity.fj_name).ToLower()))
            {
                DataGridOneItemsSource.Add("附件类型不正确");
                //存在不正确的文件类型
                ErrorEntity.fj_name = true;
                return;
            }
            if (CommonFunctions.GetFileSize(DataEntity.fj_name) > GlobalSystemParam.FjMaxSize)
            {
                // The limit is shown in megabytes. For example, an FjMaxSize of 5242880 divided by
                // 1024 twice is displayed as 5M.
                DataGridOneItemsSource.Add("附件大小不能超过" + (GlobalSystemParam.FjMaxSize / 1024 / 1024) + "M");
                //存在不正确的文件大小
                ErrorEntity.fj_name = true;
            }
        }
        protected override void SetFilePath()
        {
            // Copies the path chosen through the base file picker into the entity, where
            // CheckAllValue and UploadAttachment read it.
            DataEntity.fj_name = FjPath;
        }
        /// <summary>
        /// 删除附件并上传
        /// </summary>
        private void UploadAttachment()
        {
            //原来有附件，现在附件被清空，删除附件
            if (!string.IsNullOrEmpty(SrcFjName) && string.IsNullOrEmpty(DataEntity.fj_name))
            {
                DeleteFj(DradaZo.FjType.合同通知书);
                return;
            }
            if (string.IsNullOrEmpty(DataEntity.fj_name))
            {
                return;
            }
            //附件未改变
            if (SrcFjName.Equals(DataEntity.fj_name))
            {
                return;
            }
            UploadFj(DradaZo.FjType.合同通知书);
        }
        /// <summary>
        /// 显示新增窗体(第二个窗体)
        /// </summary>
        protected override void ShowAddSubItem(object thisWindow)
        {

            // Called after a successful save. ErrorEntity is reset so that flags from the last
            // check disappear before the prompt appears.
            SetBtnEnable();
            ErrorEntity = new gxhtIsErrorEntity();
            var result = ETRIMP_MessageBoxWPF.Show(null, "保存成功，是否继续新增产品风控指标？"
                , ETRIMP_MessageBoxCaption.确定取消
                , ETRIMP_MessageBoxIcon.Question
                , ETRIMP_MessageBoxButtons.确定);
            //如果成功
            if (result == true)
            {
                // Confirming opens the add-sub-item flow for this record. Otherwise the dialog
                // closes with DialogResult true unless IsContinue is set.
                Add(thisWindow);
                return;
            }
            if (!IsContinue)
            {
                ((Window)thisWindow).DialogResult = true;
            }

        }
        /// <summary>
        /// 显示新增子项(第一个窗体)
        /// </summary>
        protected override bool? ShowAddView(object parentWindow)
        {
            //新增合同风控指标
            bool? b = null;
            // The child window adds a gxht_cpqd row under this record. ParentIDValue is KeyValue,
            // so the record must have been saved first.
            var win = new ModifyOrAddPurchasingProductInfo() { IsAddIcoVisibility = System.Windows.Visibility.Visible };
            var dc = win.DataContext as ModifyOrAddPurchasingProductInfoVM;
            // Subscribing before ShowDialog lets rows saved in the child reach this view's
            // ChangedDatas handling.
            dc.ChangedDatasChanged += new EventHandler<CollectionChangedEventArgs>(OnChangedDatasChanged);
            dc.ParentIDKey = "gxht_id";
            dc.ParentIDValue = base.KeyValue;
            dc.ghs_id = DataEntity.ghs_id;
            // Initial runs only after the parent id and ghs_id are set. ThisWin is assigned after
            // Initial.
            dc.Initial();
            dc.ThisWin = win;
            win.Owner = parentWindow as System.Windows.Window;
            dc.IsSubmitSync = false;
            b = win.ShowDialog();
            return b;
        }

        protected override bool? ShowUpdateView(object parentWindow, bool isView)
        {
            //修改风控指标
            ParentClass modf = null;
            // A checked row in SelectedDC takes priority over the focused SelectItem. The chosen
            // row must be a gxht_cpqd, because its key is read through a cast.
            if (base.SelectedDC.Count > 0)
            {
                modf = base.SelectedDC.First().Value;
            }
            else
            {
                modf = SelectItem;
            }
            bool? b = null;
            var win = new ModifyOrAddPurchasingProductInfo() { IsAddIcoVisibility = System.Windows.Visibility.Collapsed, IsMotifyIcoVisibility = System.Windows.Visibility.Visible };
            win.WinState = WinModificationState.Modify;
            win.Owner = parentWindow as System.Windows.Window;
            var dc = win.DataContext as ModifyOrAddPurchasingProductInfoVM;
            // Table, entity name and key field are set before Initial, so that Initial loads the
            // gxht_cpqd row by gxht_cpqd_id in edit mode.
            dc.TableName = SqlHelper.CpqdTableName;
            dc.EntityName = "gxht_cpqd";
            dc.KeyFiled = "gxht_cpqd_id";
            //修改时，keyValue为主键
            dc.KeyValue = ((gxht_cpqd)modf).gxht_cpqd_id;
            dc.ghs_id = DataEntity.ghs_id;
            dc.Initial();
            // IsView is set after Initial. That same dialog then serves both read-only viewing and
            // editing.
            dc.IsView = isView;
            dc.IsSubmitSync = false;
            dc.ThisWin = win;
            b = win.ShowDialog();
            return b;
        }

        protected override string InputCollection()
        {
            //追加当前合同的查询条件
            string sql = base.InputCollection();
            // Appends a where clause, so the base SQL must not already contain one. With an empty
            // KeyValue the filter becomes gxht_id='' and no rows match.
            sql = sql + " where t.gxht_id='" + SqlValue(KeyValue) + "'" + SqlHelper.WhereRK;
            return sql;

        }
        /// <summary>
        /// 执行查询
        /// </summary>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // The out parameter must be assigned on every path. QueryAndPagingGroupBy then
            // overwrites it with its count.
            displayCount = 0;

            ObservableCollection<ParentClass> gxhtCpqd = new ObservableCollection<ParentClass>();
            // Rows are paged and grouped by Cpqd_CPMC. The empty collection created just before is
            // replaced by this result.
            gxhtCpqd = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gxht_cpqd>(SqlHelper.CpqdTableName, condition, null, pageSize, currentPage, out displayCount, new string[] { SqlHelper.Cpqd_CPMC }));
            return gxhtCpqd;
        }
        /// <summary>
        /// 查询产品风控指标记录
        /// </summary>
        public void QueryHistoryCpqdData()
        {
            // Fire and forget: the method returns before any data arrives, and errors are logged
            // inside LoadCpqdData.
            Task.Factory.StartNew(new Action(LoadCpqdData));
        }

        /// <summary>
        /// 查询合同风控指标记录
        /// </summary>
        public void QueryHistoryGxhtData()
        {
            Task.Factory.StartNew(new Action(LoadGxhtData));
        }
        /// <summary>
        /// 控件LostFocus事件
        /// </summary>
        private void OnLostFocus(ExCommandParameter b)
        {
            // Only TextBox senders are handled, and the field name comes from textBox.Name. That
            // name must also be a key in _filedsInfo for formatting.
            TextBox textBox;
            if (!(b.Sender is TextBox))
            {
                return;
            }
            textBox = b.Sender as TextBox;
            if (b.EventArgs is KeyEventArgs)
            {
                KeyEventArgs e = b.EventArgs as KeyEventArgs;
                // For key events, only the fj_name box waits for Return. Other boxes validate on
                // every key event.
                if (e.Key != Key.Return && textBox.Name.Equals("fj_name"))
                {
                    return;
                }
            }
            // The trimmed text is checked first. TextChanged events stop here, so formatting runs
            // only on lost focus or key events.
            base.CheckValue(textBox.Name, textBox.Text.Trim(), false, null, false);
            if (b.EventArgs.GetType() == typeof(TextChangedEventArgs))
            {
                return;
            }
            base.SetFormatValue(DataEntity, textBox, this._filedsInfo[textBox.Name]);
        }

        /// <summary>
        /// 合资厂商选择后查询申报系统
        /// </summary>
        private void OnGhsSelectionChanged(ExCommandParameter b)
        {
            try
            {
                string sql = null;
                // acc_no and khh_mc are cleared first, so the old khh values do not stay after the
                // ghs changes, even when the new ghs_id is empty.
                DataEntity.acc_no = string.Empty;
                DataEntity.khh_mc = string.Empty;
                if (string.IsNullOrEmpty(DataEntity.ghs_id))
                {
                    return;
                }
                // Uses the same khh query and the same single-match auto-selection as
                // InitialCombox.
                sql = SqlHelper.GetSclareSql + "where khh_mc = '" + SqlValue(DataEntity.ghs_id) + "'";
                KhhCollection = new ObservableCollection<khh>(_bizLogic.QueryData<khh>(sql));
                if (KhhCollection != null && KhhCollection.Count == 1)
                {
                    KhhSelectedItem = KhhCollection[0];
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddRiskControlDataVM.OnGJKHQuery");
            }
        }
        /// <summary>
        /// 合同风控记录当前页改变
        /// </summary>
        private void OnGxhtPageCurrentChanged()
        {
            QueryHistoryGxhtData();
        }
        /// <summary>
        /// 产品风控记录当前页改变
        /// </summary>
        private void OnCpqdPageCurrentChanged()
        {
            QueryHistoryCpqdData();
        }

        /// <summary>
        /// 打开浏览器窗体显示外网风险信息
        /// </summary>
        private void ShowWebRiskInfo(Window window)
        {
            // The browser is shown at once and filled later. Its owner is the active window, or
            // null if no window is active.
            WinWebBrowser browser = new WinWebBrowser();
            browser.Width = 1200d;
            browser.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            browser.Show();
            // The URL lookup runs on a pool thread so that the UI stays responsive. Its results
            // return through the dispatcher.
            Task.Factory.StartNew(new Action(() => LoadWebRiskInfo(browser)));
        }

        /// <summary>
        /// 获取外网风险信息地址并显示
        /// </summary>
        private void LoadWebRiskInfo(WinWebBrowser browser)
        {
            try
            {
                List<ghs> ghsList = new List<ghs>();
                // The key used for lookup is shxy_no, or nsrdj_no when shxy_no is empty. It must
                // match a key in the returned URL dictionary. ghs_DataEntity is loaded only when
                // tab 1 is opened.
                string ghsKey = string.IsNullOrEmpty(ghs_DataEntity.shxy_no) ? ghs_DataEntity.nsrdj_no : ghs_DataEntity.shxy_no;
                ghsList.Add(ghs_DataEntity);
                Dictionary<string, object> result = _bizLogic.QueryWebRiskInfoShowUrl(ghsList, GhsType.Normal);
                // An Error entry shows its text in the lower-right notice, and ShowRiskInfoMsg
                // closes the browser. Both run on the UI thread because the windows belong to it.
                if (result.ContainsKey("Error"))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ShowRiskInfoMsg(browser, result["Error"].ToString())), new object[0]);
                    return;
                }
                // The Data entry is cast to Dictionary<string, string>. A missing key or an empty
                // URL is reported the same way as an error.
                Dictionary<string, string> urls = (Dictionary<string, string>)result["Data"];
                if (!urls.ContainsKey(ghsKey) || string.IsNullOrEmpty(urls[ghsKey]))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => ShowRiskInfoMsg(browser, "未查询到该企业的风险信息")), new object[0]);
                    return;
                }
                // Setting HTMLSource on the UI thread loads the page into the browser that is
                // already shown.
                Application.Current.Dispatcher.Invoke(new Action(() => browser.HTMLSource = urls[ghsKey]), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddContractInfoVM.ShowWebRiskInfo");
            }
        }

        /// <summary>
        /// 右下角提示并关闭浏览器窗体
        /// </summary>
        private void ShowRiskInfoMsg(WinWebBrowser browser, string explainText)
        {
            // This method touches windows, so callers reach it only through Dispatcher.Invoke.
            WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgVm = new LowerRightMsgViewModel();
            msgVm.Text = "风险信息查询";
            msgVm.Title = "提醒";
            msgVm.ExplainText = explainText;
            msgVm.ShowState = ShowState.VS_Show;
            msgVm.IsEnableClick = false;
            msgWin.DataContext = msgVm;
            msgWin.Show();
            browser.Close();
        }

        /// <summary>
        /// 加载产品风控指标记录
        /// </summary>
        private void LoadCpqdData()
        {
            int count = 0;
            ObservableCollection<ParentClass> cpqdList = null;
            try
            {
                // Waiting on the BeginInvoke operation makes sure WaitImg is already true on the
                // UI thread before the query starts. The short sleep follows that step.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true), new object[0]).Wait();
                Thread.Sleep(80);
                count = 0;
                cpqdList = new ObservableCollection<ParentClass>();
                // The guard checks ghs_DataEntity.ghs_id, but the filter uses DataEntity.ghs_id.
                // Rows are paged by PageCpxxSize and PageCpxxCurrent and grouped by cpmc.
                if (ghs_DataEntity != null && !string.IsNullOrEmpty(ghs_DataEntity.ghs_id))
                {
                    cpqdList = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gxht_cpqd>("gxht_cpqd", " where ghs_id='" + SqlValue(DataEntity.ghs_id) + "'", null, PageCpxxSize, PageCpxxCurrent, out count, new string[] { "cpmc" }));
                }
                // When the guard fails, an empty list and a count of 0 are applied. The grid
                // source is updated on the UI thread because it is bound.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataGridQuickUpdate.CopyCollection<ParentClass>(CpxxCollection, cpqdList);
                    NCpxxMax = count;
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddContractInfoVM.QueryHistoryData");
            }
            finally
            {
                // Runs even after an exception so that the wait indicator is always cleared.
                // BeginInvoke does not block the worker thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = false), new object[0]);
            }
        }

        /// <summary>
        /// 加载合同风控指标记录
        /// </summary>
        private void LoadGxhtData()
        {
            int count = 0;
            ObservableCollection<ParentClass> gxhtList = null;
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true), new object[0]).Wait();
                Thread.Sleep(80);
                count = 0;
                gxhtList = new ObservableCollection<ParentClass>();
                if (ghs_DataEntity != null && !string.IsNullOrEmpty(ghs_DataEntity.ghs_id))
                {
                    // Mirrors LoadCpqdData for gxht rows. It uses the Gxht page fields and groups
                    // by gxht_no.
                    gxhtList = new ObservableCollection<ParentClass>(_bizLogic.QueryAndPagingGroupBy<gxht>("gxht", " where ghs_id='" + SqlValue(DataEntity.ghs_id) + "'", null, PageGxhtSize, PageGxhtCurrent, out count, new string[] { "gxht_no" }));
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Results go into the existing GxhtCollection instance. NGxhtMax receives the
                    // out count from the paging query.
                    DataGridQuickUpdate.CopyCollection<ParentClass>(GxhtCollection, gxhtList);
                    NGxhtMax = count;
                }), new object[0]);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ModifyOrAddContractInfoVM.QueryHistoryData");
            }
            finally
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = false), new object[0]);
            }
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal. Null
            // passes through, and concatenating it gives '' in the query text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
