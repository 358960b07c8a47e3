/*
 * Backs a form for adding or editing one enterprise record of type ghs, stored in WM_GHS, or a
 * natural-person record when IsZR is set. The constructor builds the business-logic helpers and
 * loads WM_GHS column names and field settings. It also starts a 200 ms dispatcher timer, and for
 * Dispatcher users it reveals the WZF section and loads column names for three related tables.
 * Initial then either restores carried-over fields into a blank entity or loads the record named
 * by ID. When the parent view model is in WZF mode, it also fills the business-type name, keeps
 * the bank fields and loads the newest row of each related table. The properties raise change
 * notifications for binding, and the two code lists are built on first read.
 */
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Entities;
using ElraDor;
using System.Windows.Threading;
using System.Windows;
using Entities.WM.RiskControlEntities;
using Entities.WM.WZFEntities;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCAddCompanyViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Each helper is created once in the constructor and reused by Initial and the command
        /// handlers for every query.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;
        protected readonly IntelligentBussinessInformationCheckScore _bizCheckScoreLogic;
        protected readonly WZFBizLogic _wzfBizLogic;

        private bool _isQuerying;
        private bool _isHxRunning;
        private bool _isTimerRunning;

        /// <summary>
        /// 是否自然人
        /// </summary>
        public bool IsZR;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public RCAddCompanyViewModel()
        {
            // Set through the property so the binding sees an empty search box rather than null.
            SearchText = "";
            _lhh = string.Empty;
            _yhzh = string.Empty;
            this.DataEntity = new ghs();
            // Set on the field directly, so no change notification is raised; the binding reads
            // the collapsed value when it first attaches.
            _addUdpVisibility = System.Windows.Visibility.Collapsed;//增加银行信息按钮  暂时隐藏
            _bizLogic = new RiskControlBizLogic();
            _wzfBizLogic = new WZFBizLogic();
            _bizCheckScoreLogic = new IntelligentBussinessInformationCheckScore();
            WZFVisibility = Visibility.Collapsed;
            _khh = string.Empty;
            KhhCollection = new ObservableCollection<khh>();
            _baseInfoHeaderHeight = 35;//头部信息栏的高度

            this.Title = "新增企业";
            this.TableName = "WM_GHS";
            this.FieldsInfoPath = "RiskControl/TempFieldInfoConfig/GeneralInformationOfEnterprisesFields.xml";
            // TableName must be assigned before this call and the next, since both read it; the
            // column names are fetched once per view model.
            listColNames = _bizLogic.GetTableColNames(this.TableName);
            // Loads the field settings for WM_GHS from the XML file named by FieldsInfoPath.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(this.FieldsInfoPath, "WM_GHS");

            #region 后台任务
            // The interval is 0 days, 0 h, 0 min, 0 s and 200 ms. A DispatcherTimer raises Tick on
            // the UI dispatcher, so Timer_Tick can set bound properties without marshalling.
            this._timer = new DispatcherTimer();
            this._timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            this._timer.Tick += this.Timer_Tick;
            this._timer.Start();
            #endregion

            //判断权限
            if (GlobalSystemParam.UserRight == CommonEnum.UserRights.Dispatcher)
            {
                WZFVisibility = System.Windows.Visibility.Visible;
                // IsZR and KHH are the fields kept across a continue-entry cycle; Initial passes
                // this array to LoadContinueFields when adding.
                this.continueFields = new string[2] { "IsZR", "KHH" };
                // These three column lists are filled only for Dispatcher users; for every other
                // role they stay null.
                listRdxxColNames = _bizLogic.GetTableColNames("WM_ZFRDXX_INFO");
                listScwtColNames = _bizLogic.GetTableColNames("WM_SCDB_INFO");
                listZfwtColNames = _bizLogic.GetTableColNames("WM_WTDB_INFO");
            }
            else
            {
                WZFVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 查询  信保接口
        /// </summary>
        public ICommand SearchingCommand => new RelayCommand<Window>(this.Search);

        /// <summary>
        /// 回显 失败只能 删除重录
        /// </summary>
        public ICommand HXCommand => new RelayCommand<Window>(this.HuiXian);

        /// <summary>
        /// 增加银行信息
        /// </summary>
        public ICommand AddBankInfoCommand => new RelayCommand(this.AddBankInfo);

        /// <summary>
        /// 删除银行信息
        /// </summary>
        public ICommand DeleteBankInfoCommand => new RelayCommand<khh>(this.DeleteBankInfo);

        #endregion

        #region 方法

        /// <summary>
        /// 重载 初始化
        /// </summary>
        public override void Initial()
        {
            IList<zfrdxx_info> rdxxList;
            IList<scdb_info> scdbList;
            IList<wtdb_info> wtdbList;

            // Title is set after the base call, so for a natural person the title below takes the
            // place of the default one.
            base.Initial();
            if (IsZR)
            {
                this.Title = "新增自然人";
            }
            // A fresh error entity on every Initial call drops any validation state left from an
            // earlier run.
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.ghsIsErrorEntity();

            // 判断是否修改
            if (string.IsNullOrEmpty(ID))
            {
                if (this.DataEntity != null)
                {
                    // DataEntity starts as the new ghs made in the constructor, so only the
                    // continue fields are copied into it.
                    this.LoadContinueFields(this.DataEntity, this.continueFields);
                }
                return;
            }

            // The record for ID must exist, because taking the first element needs at least one
            // row.
            var queryData = _bizLogic.QueryEntityByColum<ghs>(TableName, IDName, ID);
            DataEntity = queryData[0];
            // Edit mode hides the continue option, since continuing applies only to entering new
            // records.
            this.ContinueVisibility = Visibility.Collapsed;
            SetEditMode(true);

            // Everything below runs only while the parent risk-control view model's isWZF flag is
            // set.
            if (!RiskControlViewModel.Instence.isWZF)
            {
                return;
            }

            // Null, empty or "0" maps to 其他, and 001, 002 and 003 map to their names, so "002"
            // gives 退汇业务. Any other code leaves YWLXMC unchanged.
            if (string.IsNullOrEmpty(DataEntity.YWLX) || DataEntity.YWLX == "0")
            {
                DataEntity.YWLXMC = "其他";
            }
            else if (DataEntity.YWLX == "001")
            {
                DataEntity.YWLXMC = "结售汇业务";
            }
            else if (DataEntity.YWLX == "002")
            {
                DataEntity.YWLXMC = "退汇业务";
            }
            else if (DataEntity.YWLX == "003")
            {
                DataEntity.YWLXMC = "跨境双向业务";
            }

            // Keeps the loaded bank number, account and bank name in their fields, separate from
            // later edits to DataEntity.
            _lhh = DataEntity.LHH;
            _yhzh = DataEntity.YHZH;
            _khh = DataEntity.KHH;

            // Each single quote is doubled so the ID fits inside the SQL string literal, for
            // example a'b becomes a''b.
            var headId = ID.Replace("'", "''");
            // Sorting by CREATE_TIME descending makes index 0 the newest row. If the result is
            // null or empty, Zfrdxx_infoEntity keeps its previous value.
            rdxxList = _bizLogic.QueryData<zfrdxx_info>(string.Format("SELECT * FROM WM_ZFRDXX_INFO WHERE HEAD_ID = '{0}' ORDER BY {1}", headId, "CREATE_TIME DESC"));
            if (rdxxList != null && rdxxList.Count > 0)
            {
                Zfrdxx_infoEntity = rdxxList[0];
            }

            // Same pattern as above: the newest WM_SCDB_INFO row for this head ID, or no change
            // when none exist.
            scdbList = _bizLogic.QueryData<scdb_info>(string.Format("SELECT * FROM WM_SCDB_INFO WHERE HEAD_ID = '{0}' ORDER BY {1}", headId, "CREATE_TIME DESC"));
            if (scdbList != null && scdbList.Count > 0)
            {
                Scdb_infoEntity = scdbList[0];
            }

            // Same pattern again for WM_WTDB_INFO, filling Wtdb_infoEntity with the newest row.
            wtdbList = _bizLogic.QueryData<wtdb_info>(string.Format("SELECT * FROM WM_WTDB_INFO WHERE HEAD_ID = '{0}' ORDER BY {1}", headId, "CREATE_TIME DESC"));
            if (wtdbList != null && wtdbList.Count > 0)
            {
                Wtdb_infoEntity = wtdbList[0];
            }
        }
        #endregion

        #region 属性

        private bool _isSearching;
        /// <summary>
        /// 正在查询
        /// </summary>
        public bool IsSearching
        {
            get => this._isSearching;
            set
            {
                this._isSearching = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // or bound controls won't refresh; every property below follows this.
                this.RaisePropertyChanged("IsSearching");
            }
        }

        private bool _isComplete;
        /// <summary>
        /// 查询完成
        /// </summary>
        public bool IsComplete
        {
            get => this._isComplete;
            set
            {
                this._isComplete = value;
                this.RaisePropertyChanged("IsComplete");
            }
        }

        private string _searchText;
        /// <summary>
        /// 查询输入框
        /// </summary>
        public string SearchText
        {
            get => this._searchText;
            set
            {
                this._searchText = value;
                this.RaisePropertyChanged("SearchText");
            }
        }

        private ghs _dataEntity;
        /// <summary>
        /// 表头，表体的数据
        /// </summary>
        public ghs DataEntity
        {
            get => this._dataEntity;
            set
            {
                this._dataEntity = value;
                // Replacing DataEntity notifies bindings of the whole object; changes to its own
                // members raise nothing from this setter.
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Filled once in the constructor with the WM_GHS column names.
        /// </summary>
        protected List<string> listColNames;

        private string _errorMsg;
        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorMsg
        {
            get => this._errorMsg;
            set
            {
                this._errorMsg = value;
                this.RaisePropertyChanged("ErrorMsg");
            }
        }

        private ObservableCollection<khh> _khhCollection;
        /// <summary>
        /// 开户行信息
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get => _khhCollection;
            set
            {
                _khhCollection = value;
                this.RaisePropertyChanged("KhhCollection");
            }
        }

        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.ghsIsErrorEntity _errorEntity;
        /// <summary>
        /// 校验是否通过
        /// </summary>
        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.ghsIsErrorEntity ErrorEntity
        {
            get => this._errorEntity;
            set
            {
                this._errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// Created and started in the constructor, with Timer_Tick attached to its Tick event.
        /// </summary>
        private DispatcherTimer _timer;

        private double _jindu;
        /// <summary>
        /// 进度
        /// </summary>
        public double Jindu
        {
            get => this._jindu;
            set
            {
                this._jindu = value;
                this.RaisePropertyChanged("Jindu");
            }
        }

        private System.Windows.Visibility _wzfVisibility;
        /// <summary>
        /// WZF 显示状态
        /// </summary>
        public System.Windows.Visibility WZFVisibility
        {
            get => this._wzfVisibility;
            set
            {
                this._wzfVisibility = value;
                this.RaisePropertyChanged("WZFVisibility");
            }
        }

        private bool _waitImg;

        public bool WaitImg
        {
            get => _waitImg;
            set
            {
                _waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        private int _baseInfoHeaderHeight;
        /// <summary>
        /// 头部信息栏的高度
        /// </summary>
        public int BaseInfoHeaderHeight
        {
            get => _baseInfoHeaderHeight;
            set
            {
                _baseInfoHeaderHeight = value;
                RaisePropertyChanged("BaseInfoHeaderHeight");
            }
        }

        private System.Windows.Visibility _addUdpVisibility;
        /// <summary>
        /// 增加银行信息按钮 
        /// </summary>
        public System.Windows.Visibility AddUdpVisibility
        {
            get => _addUdpVisibility;
            set
            {
                _addUdpVisibility = value;
                this.RaisePropertyChanged("AddUdpVisibility");
            }
        }

        private List<ColumnTemp> _areaCodeDic;
        /// <summary>
        /// Arear Code（全球或国内）
        /// </summary>
        public List<ColumnTemp> AreaCodeDic
        {
            get
            {
                // Built lazily on the first read from GlobalSystemParam.AreaCodeDictionary: each
                // key becomes ColumnT and each value becomes ColumnDate. Later changes to the
                // global dictionary don't show up once the list exists.
                if (_areaCodeDic == null)
                {
                    _areaCodeDic = new List<ColumnTemp>();
                    foreach (var item in GlobalSystemParam.AreaCodeDictionary)
                    {
                        _areaCodeDic.Add(new ColumnTemp
                        {
                            ColumnT = item.Key,
                            ColumnDate = item.Value
                        });
                    }
                }
                // The getter raises no notification; only the setter does.
                return _areaCodeDic;
            }
            set
            {
                // Setting null makes the next read rebuild the list from the global dictionary.
                _areaCodeDic = value;
                this.RaisePropertyChanged("AreaCodeDic");
            }
        }

        private ColumnTemp _selectAreaCode;
        /// <summary>
        /// 选择的地区码
        /// </summary>
        public ColumnTemp SelectAreaCode
        {
            get => this._selectAreaCode;
            set
            {
                this._selectAreaCode = value;
                this.RaisePropertyChanged("SelectAreaCode");
            }
        }

        private List<ColumnTemp> _ywlxDic;
        /// <summary>
        /// 业务类型
        /// </summary>
        public List<ColumnTemp> YwlxDic
        {
            get
            {
                // Lazily holds three fixed codes, 001, 002 and 003. There is no entry for "0" or
                // empty, which Initial shows as 其他 instead.
                if (_ywlxDic == null)
                {
                    _ywlxDic = new List<ColumnTemp>();
                    _ywlxDic.Add(new ColumnTemp { ColumnT = "001", ColumnDate = "结售汇" });
                    _ywlxDic.Add(new ColumnTemp { ColumnT = "002", ColumnDate = "退汇" });
                    _ywlxDic.Add(new ColumnTemp { ColumnT = "003", ColumnDate = "跨境双向" });
                }
                return _ywlxDic;
            }
            set
            {
                _ywlxDic = value;
                // As with AreaCodeDic, assigning null makes the next read rebuild the three
                // default entries.
                this.RaisePropertyChanged("YwlxDic");
            }
        }

        private ColumnTemp _selectYwlx;
        /// <summary>
        /// 选择的业务类型
        /// </summary>
        public ColumnTemp SelectYwlx
        {
            get => this._selectYwlx;
            set
            {
                this._selectYwlx = value;
                this.RaisePropertyChanged("SelectYwlx");
            }
        }

        private zfrdxx_info _zfrdxxInfoEntity;
        /// <summary>
        /// 制证认定信息
        /// </summary>
        public zfrdxx_info Zfrdxx_infoEntity
        {
            get => this._zfrdxxInfoEntity;
            set
            {
                this._zfrdxxInfoEntity = value;
                // Set by Initial to the newest WM_ZFRDXX_INFO row for the record; it stays null in
                // add mode or when no row exists.
                this.RaisePropertyChanged("Zfrdxx_infoEntity");
            }
        }

        private scdb_info _scdbInfoEntity;
        /// <summary>
        /// 商务客户收汇单位信息
        /// </summary>
        public scdb_info Scdb_infoEntity
        {
            get => this._scdbInfoEntity;
            set
            {
                this._scdbInfoEntity = value;
                this.RaisePropertyChanged("Scdb_infoEntity");
            }
        }

        private wtdb_info _wtdbInfoEntity;
        /// <summary>
        /// 外贸企业委托授权信息
        /// </summary>
        public wtdb_info Wtdb_infoEntity
        {
            get => this._wtdbInfoEntity;
            set
            {
                this._wtdbInfoEntity = value;
                this.RaisePropertyChanged("Wtdb_infoEntity");
            }
        }

        /// <summary>
        /// 制证认定信息的表名
        /// </summary>
        protected List<string> listRdxxColNames;
        /// <summary>
        // 商务客户收汇单位信息 的表名
        /// </summary>
        protected List<string> listScwtColNames;
        /// <summary>
        // 外贸企业 委托授权信息 的表名
        /// </summary>
        protected List<string> listZfwtColNames;

        /// <summary>
        /// 联行号
        /// </summary>
        private string _lhh;
        /// <summary>
        /// 银行账户
        /// </summary>
        private string _yhzh;
        /// <summary>
        /// 开户行
        /// </summary>
        private string _khh;

        #endregion
    }
}
