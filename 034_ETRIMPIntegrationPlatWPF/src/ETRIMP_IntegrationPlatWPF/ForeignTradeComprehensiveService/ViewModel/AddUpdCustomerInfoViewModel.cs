/*
 * Drives an add/edit form for one khxx_info record and its three related records (zfrdxx_info,
 * scdb_info, wtdb_info). Initial either prepares a fresh entity when KeyValue is empty or loads
 * the stored row and its related rows. It also records the original nsrdj_no, areacode and ywlx.
 * CheckAllValue validates on the UI dispatcher and, for ywlx "进口", runs the online lookups
 * (QueryOnlineInfo, falling back to QueryRdxxInfo), then derives bljd in UpdateBljdState. The
 * lookups set the _has* flags, which Submit later reads when it writes the main row and replaces
 * the related rows, so the expected order is Initial, CheckAllValue, then Submit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities;
using ETRIMP_Common;
using ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.Model;
using DradaZo;
using ElraDor.Interactivity;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.WPFWindow;
using Entities.WM.WZFEntities;
using ElraDor.Helper;


namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 外贸综合服务企业录入业务视图模型
    /// </summary>
    public class AddUpdCustomerInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Set to true at the start of Initial and back to false at its end, so it is true only
        /// while entities are being loaded.
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// Supplies the field-info dictionaries (LoadEntitiesDictionary), the row count for the
        /// role check and the duplicate-check DataSet.
        /// </summary>
        protected readonly IntelligentBussinessInformationCheckScore _bizLogic = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// Reads column lists and rows, and runs the inserts, updates and deletes for the main
        /// table and the three related tables.
        /// </summary>
        protected readonly RiskControlBizLogic _riskbizLogic = new RiskControlBizLogic();

        /// <summary>
        /// Runs the online lookups and, on the edit path of Submit, the nsrdj_no update and the
        /// batched delete of related rows.
        /// </summary>
        protected readonly WZFBizLogic _wzfBizLogic = new WZFBizLogic();

        /// <summary>
        /// Column names of TableName, read in the constructor; GetDataDic receives it so only these
        /// columns go into the insert or update dictionary.
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 企业信息数据实体
        /// </summary>
        private khxx_info _dataEntity;
        /// <summary>
        /// 企业信息数据实体
        /// </summary>
        public khxx_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                // Initial replaces the whole instance when an existing record is loaded; the
                // notification lets the bound form pick up the new object.
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 关联的详细信息
        /// </summary>
        private zfrdxx_info _zfrdxx_infoEntity;
        /// <summary>
        /// 企业信息数据实体
        /// </summary>
        public zfrdxx_info Zfrdxx_infoEntity
        {
            get { return _zfrdxx_infoEntity; }
            set
            {
                // Filled from the first stored row in Initial, or created and filled by
                // QueryRdxxInfo or QueryOnlineInfo; null for a new record until a lookup sets it,
                // and Submit skips it while null.
                _zfrdxx_infoEntity = value;
                RaisePropertyChanged("Zfrdxx_infoEntity");
            }
        }

        /// <summary>
        /// 关联的详细信息
        /// </summary>
        private scdb_info _scdb_infoEntity;
        /// <summary>
        /// 企业信息数据实体
        /// </summary>
        public scdb_info Scdb_infoEntity
        {
            get { return _scdb_infoEntity; }
            set
            {
                // Stored row or the instance taken from the QueryScWtdbInfo result; written by
                // Submit when non-null (insert) or when _hasScdbInfo is set (edit).
                _scdb_infoEntity = value;
                RaisePropertyChanged("Scdb_infoEntity");
            }
        }

        /// <summary>
        /// 关联的详细信息
        /// </summary>
        private wtdb_info _wtdb_infoEntity;
        /// <summary>
        /// 企业信息数据实体
        /// </summary>
        public wtdb_info Wtdb_infoEntity
        {
            get { return _wtdb_infoEntity; }
            set
            {
                // Stored row or the instance taken from the QueryWzfWtdbInfo result; written by
                // Submit when non-null (insert) or when _hasWtdbInfo is set (edit).
                _wtdb_infoEntity = value;
                RaisePropertyChanged("Wtdb_infoEntity");
            }
        }

        /// <summary>
        /// 验证错误的实体
        /// </summary>
        private khxxInfoErrorEntity _errorEntity;
        /// <summary>
        /// 验证错误的实体
        /// </summary>
        public khxxInfoErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                // Initial and every CheckAllValue assign a new instance, so flags raised by an
                // earlier check never carry over; this class raises only the nsrdj_no and emailAdd
                // flags itself.
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 是否显示添加编辑页面控件
        /// </summary>
        private Visibility _addUdpVisibility = Visibility.Collapsed;
        /// <summary>
        /// 是否显示添加编辑页面控件
        /// </summary>
        public Visibility AddUdpVisibility
        {
            // Starts as Collapsed.
            get { return _addUdpVisibility; }
            set { _addUdpVisibility = value; RaisePropertyChanged("AddUdpVisibility"); }
        }

        /// <summary>
        /// 顶部基础信息高高度
        /// </summary>
        private int _baseInfoHeaderHeight = 35;
        /// <summary>
        /// 顶部基础信息高高度
        /// </summary>
        public int BaseInfoHeaderHeight
        {
            // Starts at 35.
            get { return _baseInfoHeaderHeight; }
            set { _baseInfoHeaderHeight = value; RaisePropertyChanged("BaseInfoHeaderHeight"); }
        }

        /// <summary>
        /// 是否显示办理进度
        /// </summary>
        private Visibility _bljdVisibility;
        /// <summary>
        /// 是否显示办理进度
        /// </summary>
        public Visibility BljdVisibility
        {
            // Left at the enum default, which is Visibility.Visible.
            get { return _bljdVisibility; }
            set { _bljdVisibility = value; RaisePropertyChanged("BljdVisibility"); }
        }

        /// <summary>
        /// 是否正在保存
        /// </summary>
        public bool IsInsert = false;

        /// <summary>
        /// 地区代码字典
        /// </summary>
        private List<ColumnTemp> _areaCodeDic;
        /// <summary>
        /// 地区代码字典
        /// </summary>
        public List<ColumnTemp> AreaCodeDic
        {
            get
            {
                // Built lazily on first read from GlobalSystemParam.AreaCodeDictionary, key into
                // ColumnT and value into ColumnDate; later changes to that dictionary are not seen
                // until the setter replaces the list.
                if (_areaCodeDic == null)
                {
                    _areaCodeDic = new List<ColumnTemp>();
                    foreach (KeyValuePair<string, string> p in GlobalSystemParam.AreaCodeDictionary)
                    {
                        _areaCodeDic.Add(new ColumnTemp() { ColumnT = p.Key, ColumnDate = p.Value });
                    }
                }
                return _areaCodeDic;
            }
            set
            {
                _areaCodeDic = value;
                RaisePropertyChanged("AreaCodeDic");
            }
        }

        /// <summary>
        /// 已选中的地区代码
        /// </summary>
        private ColumnTemp _selectAreaCode;
        /// <summary>
        /// 已选中的地区代码
        /// </summary>
        public ColumnTemp SelectAreaCode
        {
            get { return _selectAreaCode; }
            set
            {
                _selectAreaCode = value;
                RaisePropertyChanged("_selectAreaCode");
            }
        }


        /// <summary>
        /// 业务类型字典
        /// </summary>
        private List<ColumnTemp> _ywlxDic;
        /// <summary>
        /// 业务类型字典
        /// </summary>
        public List<ColumnTemp> YwlxDic
        {
            get
            {
                // Two fixed entries whose key and value are the same text, matching the ywlx
                // values that CheckAllValue branches on and the "进口" default that Initial sets for
                // a first new record.
                if (_ywlxDic == null)
                {
                    _ywlxDic = new List<ColumnTemp>();
                    _ywlxDic.Add(new ColumnTemp() { ColumnT = "进口", ColumnDate = "进口" });
                    _ywlxDic.Add(new ColumnTemp() { ColumnT = "出口", ColumnDate = "出口" });
                }
                return _ywlxDic;
            }
            set
            {
                _ywlxDic = value;
                RaisePropertyChanged("YwlxDic");
            }
        }

        /// <summary>
        /// 已选中的业务类型
        /// </summary>
        private ColumnTemp _selectYwlx;
        /// <summary>
        /// 已选中的业务类型
        /// </summary>
        public ColumnTemp SelectYwlx
        {
            get { return _selectYwlx; }
            set
            {
                _selectYwlx = value;
                RaisePropertyChanged("_selectYwlx");
            }
        }

        /// <summary>
        /// 进入编辑时的地区代码
        /// </summary>
        private string _originalAreaCode = string.Empty;

        /// <summary>
        /// 进入编辑时的业务类型
        /// </summary>
        private string _originalYwlx = string.Empty;
        /// <summary>
        /// Column names of zfrdxx_info, used with GetDataDic when Submit inserts that table's row.
        /// </summary>
        protected List<string> listRdxxColNames;
        /// <summary>
        /// Column names of scdb_info, used with GetDataDic when Submit inserts that table's row.
        /// </summary>
        protected List<string> listScwtColNames;
        /// <summary>
        /// Column names of wtdb_info, used with GetDataDic when Submit inserts that table's row.
        /// </summary>
        protected List<string> listZfwtColNames;
        private bool _waitImg = false;
        /// <summary>
        /// Switched on and off through the UI dispatcher by ShowWaitImg and the two hide methods
        /// while CheckAllValue runs.
        /// </summary>
        public bool WaitImg { get => this._waitImg; set{ this._waitImg = value; base.RaisePropertyChanged("WaitImg"); } }

        /// <summary>
        /// 进入编辑时的纳税人识别号
        /// </summary>
        private string _originalNsrdjNo = string.Empty;
        /// <summary>
        /// Emptied at the start of every Initial.
        /// </summary>
        private List<string> _changedFieldList = new List<string>();
        /// <summary>
        /// Set to true by QueryRdxxInfo or by the scdb branch of QueryOnlineInfo when online data
        /// was found; only QueryRdxxInfo's catch sets it back to false. Initial does not reset it.
        /// </summary>
        private bool _hasZfrdxxInfo;
        /// <summary>
        /// Set to true when QueryScWtdbInfo returns the nsrdj_no; Submit's edit path reinserts the
        /// scdb_info row only while it is true.
        /// </summary>
        private bool _hasScdbInfo;
        /// <summary>
        /// Set to true when QueryWzfWtdbInfo returns the nsrdj_no; Submit's edit path reinserts the
        /// wtdb_info row only while it is true.
        /// </summary>
        private bool _hasWtdbInfo;

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand that wraps LostFocus.
            get { return new RelayCommand<ExCommandParameter>(LostFocus); }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public AddUpdCustomerInfoViewModel()
        {
            try
            {
                TableName = "WM_khxx_info";
                // The four entity names that Initial passes to LoadEntitiesDictionary, so
                // _filedsInfo covers fields of all four tables at once.
                EntityName = "khxx_info,scdb_info,wtdb_info,zfrdxx_info";
                KeyFiled = "khxx_ID";

                //法人表
                listColNames = _riskbizLogic.GetTableColNames(TableName);
                //法人详细信息表
                listRdxxColNames = _riskbizLogic.GetTableColNames("zfrdxx_info");
                //出口表
                listScwtColNames = _riskbizLogic.GetTableColNames("scdb_info");
                //进口表
                listZfwtColNames = _riskbizLogic.GetTableColNames("wtdb_info");

                // Passed to ResetDataEntiyValue when Initial reuses the existing entity for
                // another new record.
                continueFields = new string[] { "ywlx", "areacode" };
            }

            catch (System.Exception ex)
            {
                // A failure is only logged, so the instance still exists with whichever column
                // lists were read before the exception, possibly null.
                CommonFunctions.WriteExceptionLog(ex, "初始化外贸综合服务企业录入业务视图模型");
            }
        }

        /// <summary>
        /// 初始化业务
        /// </summary>
        public override void Initial()
        {
            IList<zfrdxx_info> listZfrdxx = null;
            IList<scdb_info> listSc = null;
            IList<wtdb_info> listWt = null;

            // Every call resets per-record state first; this matters because the same instance
            // serves successive add and edit sessions.
            _changedFieldList.Clear();
            _isInital = true;
            ErrorEntity = new khxxInfoErrorEntity();
            // Loads field info for all names in EntityName; Submit later overwrites _filedsInfo
            // with a single table's dictionary, and this call restores the combined one.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "WM");

            // An empty KeyValue means add mode, and anything else means edit mode.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null)
                {
                    // On the first add the entity starts with ywlx "进口" and bljdStates "添加".
                    DataEntity = new khxx_info();
                    DataEntity.ywlx = "进口";
                    DataEntity.bljdStates = "添加";
                }
                else
                {
                    // On a later add the existing entity is reset through continueFields and the
                    // related entities are dropped, so nothing from the previous record reaches
                    // Submit.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    Zfrdxx_infoEntity = null;
                    Scdb_infoEntity = null;
                    Wtdb_infoEntity = null;
                }

                // Each add gets a new key in "N" format, 32 hex digits without hyphens; Submit
                // inserts it as the khxx_ID value.
                DataEntity.khxx_ID = Guid.NewGuid().ToString("N");
            }
            else
            {
                // Takes the first row of the key query; with no matching row the indexer throws,
                // and Initial has no catch.
                DataEntity = _riskbizLogic.QueryEntityByColum<khxx_info>(TableName, KeyFiled, KeyValue)[0];

                // Maps stored bljd to the displayed bljdStates: empty or "未办理" becomes "添加", "进口"
                // becomes "办理中", "出口" becomes "部分完成", and "已办结" stays "已办结"; any other value
                // leaves bljdStates as loaded.
                if (string.IsNullOrEmpty(DataEntity.bljd) || DataEntity.bljd == "未办理")
                {
                    DataEntity.bljdStates = "添加";
                }
                else if (DataEntity.bljd == "进口")
                {
                    DataEntity.bljdStates = "办理中";
                }
                else if (DataEntity.bljd == "出口")
                {
                    DataEntity.bljdStates = "部分完成";
                }
                else if (DataEntity.bljd == "已办结")
                {
                    DataEntity.bljdStates = "已办结";
                }

                // These originals are compared in CheckAllValue to decide whether to query online,
                // and in Submit to decide whether to rewrite related rows.
                _originalNsrdjNo = DataEntity.nsrdj_no;
                _originalAreaCode = DataEntity.areacode;
                _originalYwlx = DataEntity.ywlx;

                // Only the first returned row of each related table is kept.
                listZfrdxx = _riskbizLogic.QueryData<zfrdxx_info>("khxx_ID='" + KeyValue + "'");
                if (listZfrdxx != null && listZfrdxx.Count > 0)
                {
                    Zfrdxx_infoEntity = listZfrdxx[0];
                }

                //出口数据
                listSc = _riskbizLogic.QueryData<scdb_info>("khxx_id='" + KeyValue + "'");
                if(listSc!= null && listSc.Count>0)
                {
                    Scdb_infoEntity = listSc[0];
                }

                //进口数据
                listWt = _riskbizLogic.QueryData<wtdb_info>("khxx_id='" + KeyValue + "'");
                if (listWt != null && listWt.Count > 0)
                {
                    Wtdb_infoEntity = listWt[0];
                }
            }

            _isInital = false;
        }


        /// <summary>
        /// 检查全部录入的值 并在需要时实时查询互联网平台的备案信息
        /// </summary>
        protected override void CheckAllValue()
        {
            // Queues ShowWaitImg on the UI dispatcher and waits for it, then pauses 80 ms before
            // the checks start.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaitImg), new object[0]).Wait();
            System.Threading.Thread.Sleep(80);
            // Written inside the dispatcher delegate and read after Invoke returns, which is how
            // the check result crosses back from the UI thread.
            int errorCount = 0;
            try
            {
                // All validation that touches the bound entity and the message list runs inside
                // this synchronous UI-thread call.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // For roles other than SuperRoleNumber, a count of 5 or more from Sel_TabCount
                    // on WM_khxx_info adds a message and skips the remaining checks in this
                    // delegate.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.SuperRoleNumber)
                    {
                        int count = _bizLogic.Sel_TabCount("WM_khxx_info", "");
                        if (count >= 5)
                        {
                            dataGridOneItemsSource.Add("该信息已在全市企业信息诚信管理库中存在，不需重复录入！");
                            return;
                        }
                    }

                    ErrorEntity = new khxxInfoErrorEntity();
                    // The base field check fills ErrorEntity and the message list before the
                    // checks specific to this form run.
                    BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

                    string sql = "";
                    // For a new record any row with the same trimmed nsrdj_no counts as a
                    // duplicate; when editing, the record's own khxx_ID is excluded. Single quotes
                    // are doubled, so "AB'1 " is matched as 'AB''1'.
                    if (string.IsNullOrWhiteSpace(KeyValue))
                    {
                        sql = "select * from WM_khxx_info where nsrdj_no='" + (DataEntity.nsrdj_no ?? string.Empty).Trim().Replace("'", "''") + "'";
                    }
                    else
                    {
                        sql = "select * from WM_khxx_info where nsrdj_no='" + (DataEntity.nsrdj_no ?? string.Empty).Trim().Replace("'", "''") + "' and khxx_ID<>'" + DataEntity.khxx_ID + "'";
                    }

                    // The duplicate query runs only when nsrdj_no is not null; an empty string
                    // still runs it.
                    if (DataEntity.nsrdj_no != null)
                    {
                        DataSet dsss = (DataSet)_bizLogic.Get_ControlTable_ds(sql);
                        if (dsss != null && dsss.Tables[0] != null && dsss.Tables[0].Rows.Count > 0)
                        {
                            // A duplicate adds a message and flags nsrdj_no, and that message then
                            // counts toward errorCount.
                            DataGridOneItemsSource.Add("该记录已在全市企业信息诚信管理库中存在！修改保存将覆盖之前信息！");
                            ErrorEntity.nsrdj_no = true;
                        }
                    }

                    // Email format is checked only when an address was entered.
                    if (!string.IsNullOrEmpty(DataEntity.emailAdd))
                    {
                        if (!ETRIMP_Common.CommonFunctions.IsEmail(DataEntity.emailAdd))
                        {
                            dataGridOneItemsSource.Add("电子邮件格式不正确！");
                            ErrorEntity.emailAdd = true;
                        }
                    }

                    // The error count is the number of messages in the list, whichever check added
                    // them.
                    errorCount = dataGridOneItemsSource.Count;
                }));

                if (errorCount == 0)
                {
                    // For "进口" the online lookup runs only for a new record, or when nsrdj_no,
                    // areacode or ywlx differs from what Initial loaded. For example, editing only
                    // the phone number skips it, while changing areacode triggers it.
                    if ("进口".Equals(DataEntity.ywlx))
                    {
                        string nsrdjNo = DataEntity.nsrdj_no;
                        if (string.IsNullOrWhiteSpace(KeyValue)
                            || _originalNsrdjNo != DataEntity.nsrdj_no
                            || _originalAreaCode != DataEntity.areacode
                            || _originalYwlx != DataEntity.ywlx)
                        {
                            //需要实时辅助到互联网上采退税平台
                            QueryOnlineInfo(nsrdjNo);
                            // Runs after the lookup so that the flags it set decide bljd.
                            UpdateBljdState();
                        }
                    }
                    else if ("出口".Equals(DataEntity.ywlx))
                    {
                        // For "出口" no lookup is made: all three flags become "Y" and bljd becomes
                        // "已办结", while bljdStates is left as it was.
                        DataEntity.tmsba_flag = "Y";
                        DataEntity.wtdb_flag = "Y";
                        DataEntity.zfdb_flag = "Y";
                        DataEntity.bljd = "已办结";
                    }
                }

                // Hidden on the UI thread on success; the catch uses HideWaitImgOnError instead so
                // the indicator is cleared either way.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(HideWaitImg));
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "检查全部录入的值时或修改以前数据发生异常");
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(HideWaitImgOnError));
            }
        }

        /// <summary>
        /// 保存企业信息及关联的业务数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // IsInsert blocks a second Submit while one is running; it is cleared after
                // success and in the catch.
                if (IsInsert)
                {
                    return;
                }
                IsInsert = true;

                // The main-table values, limited to listColNames, are shared by both the insert
                // and the update paths.
                Dictionary<string, object> dataDic = GetDataDic(DataEntity, listColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    object khxxId = DataEntity.khxx_ID;
                    dataDic.Add(KeyFiled, khxxId);

                    // nsrdj_no is joined with GlobalSystemParam.NsrdjNo and passed through
                    // SetCryptHttpStr, and the result is stored in crypt_str on insert only.
                    string cryptStr = DataEntity.nsrdj_no + ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                    cryptStr = new InterfaceClassLibrary().SetCryptHttpStr(cryptStr);
                    dataDic.Add("crypt_str", cryptStr);
                    // The main row is inserted before any related row, and every related row
                    // carries the same khxxId.
                    _riskbizLogic.InsertData(dataDic, TableName);

                    if (Zfrdxx_infoEntity != null)
                    {
                        // Any old rows for this key are deleted first, so only one row per key
                        // remains. _filedsInfo is then switched to this table's dictionary before
                        // GetDataDic runs and stays switched until the next Initial.
                        _riskbizLogic.ExecuteSql("delete from zfrdxx_info where khxx_ID='" + khxxId + "'");
                        _filedsInfo = _bizLogic.LoadEntitiesDictionary("zfrdxx_info", "WM");
                        dataDic = GetDataDic(Zfrdxx_infoEntity, listRdxxColNames);
                        // Related keys are new Guid objects, unlike the main key, which was stored
                        // as an "N"-format string.
                        dataDic.Add("zfrdxx_ID", Guid.NewGuid());
                        dataDic.Add("khxx_ID", khxxId);
                        _riskbizLogic.InsertData(dataDic, "zfrdxx_info");
                    }

                    //出口数据
                    if (Scdb_infoEntity != null)
                    {
                        _riskbizLogic.ExecuteSql("delete from scdb_info where khxx_ID='" + khxxId + "'");
                        _filedsInfo = _bizLogic.LoadEntitiesDictionary("scdb_info", "WM");
                        dataDic = GetDataDic(Scdb_infoEntity, listScwtColNames);
                        dataDic.Add("scdb_ID", Guid.NewGuid());
                        dataDic.Add("khxx_ID", khxxId);
                        _riskbizLogic.InsertData(dataDic, "scdb_info");
                    }

                    //进口数据
                    if (Wtdb_infoEntity != null)
                    {
                        _riskbizLogic.ExecuteSql("delete from wtdb_info where khxx_ID='" + khxxId + "'");
                        _filedsInfo = _bizLogic.LoadEntitiesDictionary("wtdb_info", "WM");
                        dataDic = GetDataDic(Wtdb_infoEntity, listZfwtColNames);
                        dataDic.Add("wtdb_ID", Guid.NewGuid());
                        dataDic.Add("khxx_ID", khxxId);
                        _riskbizLogic.InsertData(dataDic, "wtdb_info");
                    }
                }
                else
                {
                    // The indexer sets the key whether or not GetDataDic already included it,
                    // whereas Add would throw on a duplicate key.
                    dataDic[KeyFiled] = KeyValue;
                    // The timestamp is stored as a string in "yyyy-MM-dd HH:mm:ss" form and is set
                    // only on update.
                    dataDic.Add("update_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    _riskbizLogic.UpdateData(dataDic, TableName, KeyFiled);

                    if (_originalNsrdjNo != DataEntity.nsrdj_no)
                    {
                        // A changed nsrdj_no is also written through a separate direct update on
                        // _wzfBizLogic, with quotes doubled.
                        _wzfBizLogic.ExecuteSql("update WM_khxx_info set nsrdj_no='" + (DataEntity.nsrdj_no ?? string.Empty).Replace("'", "''") + "' where khxx_ID='" + DataEntity.khxx_ID + "'");
                    }

                    // A change of nsrdj_no or areacode deletes all three related rows in one batch
                    // and reinserts only those whose _has* flag is true; a change of ywlx alone
                    // leaves them untouched.
                    if (_originalNsrdjNo != DataEntity.nsrdj_no || _originalAreaCode != DataEntity.areacode)
                    {
                        List<string> sqlList = new List<string>();
                        sqlList.Add("delete from zfrdxx_info where khxx_ID='" + DataEntity.khxx_ID + "'");
                        sqlList.Add("delete from scdb_info where khxx_ID='" + DataEntity.khxx_ID + "'");
                        sqlList.Add("delete from wtdb_info where khxx_ID='" + DataEntity.khxx_ID + "'");
                        _wzfBizLogic.UserDefineExecute(sqlList);

                        // The flag comes from the last lookup, so an entity loaded in Initial but
                        // not found online again is deleted and not reinserted.
                        if (_hasZfrdxxInfo)
                        {
                            _filedsInfo = _bizLogic.LoadEntitiesDictionary("zfrdxx_info", "WM");
                            dataDic = GetDataDic(Zfrdxx_infoEntity, listRdxxColNames);
                            dataDic.Add("zfrdxx_ID", Guid.NewGuid());
                            dataDic.Add("khxx_ID", DataEntity.khxx_ID);
                            _riskbizLogic.InsertData(dataDic, "zfrdxx_info");
                        }

                        if (_hasScdbInfo)
                        {
                            _filedsInfo = _bizLogic.LoadEntitiesDictionary("scdb_info", "WM");
                            dataDic = GetDataDic(Scdb_infoEntity, listScwtColNames);
                            dataDic.Add("scdb_ID", Guid.NewGuid());
                            dataDic.Add("khxx_ID", DataEntity.khxx_ID);
                            _riskbizLogic.InsertData(dataDic, "scdb_info");
                        }

                        if (_hasWtdbInfo)
                        {
                            _filedsInfo = _bizLogic.LoadEntitiesDictionary("wtdb_info", "WM");
                            dataDic = GetDataDic(Wtdb_infoEntity, listZfwtColNames);
                            dataDic.Add("wtdb_ID", Guid.NewGuid());
                            dataDic.Add("khxx_ID", DataEntity.khxx_ID);
                            _riskbizLogic.InsertData(dataDic, "wtdb_info");
                        }
                    }
                }

                // Pushes the saved entity to the list view model through its static instance;
                // KeyValue is empty for a new record.
                CustomerInfoViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                IsInsert = false;
            }
            catch (System.Exception ex)
            {
                IsInsert = false;
                // Any failure during the save is logged after IsInsert is cleared, so the user can
                // submit again.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "保存外贸综合服务企业信息");
            }
        }

        private void ShowWaitImg()
        {
            WaitImg = true;
        }

        private void HideWaitImg()
        {
            WaitImg = false;
        }

        private void HideWaitImgOnError()
        {
            WaitImg = false;
        }


        /// <summary>
        /// 从智慧外贸服务平台查询企业认定信息
        /// </summary>
        /// <param name="nsrdjNo">纳税人识别号</param>
        private void QueryRdxxInfo(string nsrdjNo)
        {
            JArray jResult = null;
            Dictionary<string, string> list = null;
            try
            {
                // Looks up by the entity's areacode and the given nsrdj_no; a "-11" key in the
                // result means nothing usable came back, and tmsba_flag becomes "N".
                Dictionary<string, object> desc = _wzfBizLogic.QueryYcRdxxInfo(DataEntity.areacode, nsrdjNo);

                if (!desc.ContainsKey("-11"))
                {
                    // The flags are set before parsing; if any later step throws, the catch sets
                    // them back to false and "N".
                    _hasZfrdxxInfo = true;
                    DataEntity.tmsba_flag = "Y";

                    // "data" is parsed as a JSON array and only its first element is used, read as
                    // a flat string dictionary.
                    jResult = (JArray)JsonConvert.DeserializeObject(desc["data"].ToString());
                    // Every key below except JYLXCODE is required; a missing key throws
                    // KeyNotFoundException, which the catch treats as a failed lookup.
                    list = JsonConvert.DeserializeObject<Dictionary<string, string>>(jResult[0].ToString());

                    if (Zfrdxx_infoEntity == null)
                    {
                        Zfrdxx_infoEntity = new zfrdxx_info();
                    }

                    // ToUpper throws on a null value, which also ends in the catch.
                    Zfrdxx_infoEntity.code = list["CODE"].ToUpper();
                    Zfrdxx_infoEntity.nsrdj_no = list["NSRDJ_NO"].ToUpper();

                    //社会统一信用代码
                    Zfrdxx_infoEntity.shxy_no = list["CORP_CREDIT_CODE"].ToUpper();

                    //企业类型
                    Zfrdxx_infoEntity.qylx = list["QYLJ"];

                    // Convert.ToDateTime returns DateTime.MinValue for a null string and throws on
                    // text it cannot parse with the current culture.
                    Zfrdxx_infoEntity.sq_date = Convert.ToDateTime(list["SQ_DATE"]);
                    Zfrdxx_infoEntity.nsrlb = list["NSRLB"];

                    //信用等级
                    Zfrdxx_infoEntity.nsxydj = list["XYJB"];

                    Zfrdxx_infoEntity.name = list["NAME"];
                    Zfrdxx_infoEntity.eg_name = list["EG_NAME"];
                    Zfrdxx_infoEntity.tel = list["TEL"];

                    //传真号码（FAX）
                    Zfrdxx_infoEntity.fax = list["FAX"];

                    //邮政编码（POSTCODE）
                    Zfrdxx_infoEntity.postcode = list["POSTCODE"];

                    //电子邮件（EMAIL）
                    Zfrdxx_infoEntity.email = list["EMAIL"];

                    //法定地址
                    Zfrdxx_infoEntity.address = list["ADDRESS"];

                    //生产经营场所地址
                    Zfrdxx_infoEntity.jy_address = list["ADDRESS"];

                    Zfrdxx_infoEntity.zclxcode = list["ZCLXCODE"];
                    Zfrdxx_infoEntity.hycode = list["HYCODE"];
                    Zfrdxx_infoEntity.badj_no = list["BADJ_NO"];

                    //营业范围大类
                    Zfrdxx_infoEntity.ysfw = list["JYXMDLID"];

                    //营业范围小类
                    Zfrdxx_infoEntity.ysfwcode = list["JYXMXLID"];

                    Zfrdxx_infoEntity.gsdjz_no = list["GSDJZ_NO"];
                    Zfrdxx_infoEntity.gsdjz_fzrq = Convert.ToDateTime(list["GSDJZ_FZRQ"]);
                    // Convert.ToDecimal returns 0 for a null string and throws on non-numeric
                    // text.
                    Zfrdxx_infoEntity.gsdjz_yxq = Convert.ToDecimal(list["YXQ"]);
                    Zfrdxx_infoEntity.zczj = list["ZCZJ"];

                    //法定代表人姓名
                    Zfrdxx_infoEntity.qyfr = list["CORPNAME"];

                    //法定代表人身份证件号码
                    Zfrdxx_infoEntity.qyfr_no = list["CORPGDDM"];

                    Zfrdxx_infoEntity.qyfr_tel = list["QYFR_TEL"];

                    //银行名称（BANKNAME）
                    Zfrdxx_infoEntity.bkname = list["BANKNAME"];

                    //银行账号（ACCOUNT）
                    Zfrdxx_infoEntity.acc_no = list["ACCOUNT"];

                    Zfrdxx_infoEntity.bsy = list["BSY"];
                    Zfrdxx_infoEntity.bsy_no = list["BSY_NO"];
                    Zfrdxx_infoEntity.bsy_tel = list["BSY_TEL"];


                    Zfrdxx_infoEntity.bsy2 = list["BSY2"];
                    Zfrdxx_infoEntity.bsy2_no = list["BSY2_NO"];
                    Zfrdxx_infoEntity.bsy2_tel = list["BSY2_TEL"];

                    //业务负责人（YWFZR）
                    Zfrdxx_infoEntity.yhzc = list["YWFZR"];

                    Zfrdxx_infoEntity.zgwgj = list["GJDSDW"];

                    Zfrdxx_infoEntity.fszl = list["CORPSZCITY"];

                    Zfrdxx_infoEntity.js_mode = list["JS_MODE"];

                    Zfrdxx_infoEntity.zzsbfs = list["ZZSBFS"];

                    Zfrdxx_infoEntity.sjdwsb = list["SJDWSB"];

                    Zfrdxx_infoEntity.fbhs = list["FBHS"];

                    Zfrdxx_infoEntity.fbhscode = list["FBHSCODE"];

                    Zfrdxx_infoEntity.ysfs = list["YSFS"];

                    Zfrdxx_infoEntity.yfsjfw = list["YFSJFW"];

                    Zfrdxx_infoEntity.swcode = list["SWCODE"];

                    //操作种类
                    Zfrdxx_infoEntity.jylxcode = list.ContainsKey("JYLXCODE") ? list["JYLXCODE"] : string.Empty;

                    //申报标识
                    Zfrdxx_infoEntity.sb_flag = "D";

                    Zfrdxx_infoEntity.sh_flag = "D";
                }
                else
                {
                    DataEntity.tmsba_flag = "N";
                }
            }
            catch (System.Exception ex)
            {
                _hasZfrdxxInfo = false;
                DataEntity.tmsba_flag = "N";
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发送信息到智慧外贸服务平台");
            }
        }

        /// <summary>
        /// 实时查询互联网上采退税平台的备案信息
        /// </summary>
        /// <param name="nsrdjNo">纳税人识别号</param>
        /// <returns></returns>
        private bool QueryOnlineInfo(string nsrdjNo)
        {
            bool b1 = false;
            try
            {
                // The first lookup uses GlobalSystemParam.Cpcode; its "data" entry is cast to a
                // dictionary of wtdb_info, and the record counts as found only when nsrdjNo is a
                // key.
                Dictionary<string, object> desc = _wzfBizLogic.QueryWzfWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, nsrdjNo);

                Dictionary<string, Entities.WM.WZFEntities.wtdb_info> dic = null;
                Dictionary<string, Entities.WM.WZFEntities.scdb_info> dicSc = null;

                if (desc.ContainsKey("-11"))
                {
                    b1 = false;
                }
                else
                {
                    //进口企业判断
                    dic = (Dictionary<string, Entities.WM.WZFEntities.wtdb_info>)desc["data"];
                    if (dic.ContainsKey(nsrdjNo))
                    {
                        // A wtdb hit sets all three flags to "Y", so UpdateBljdState yields bljd
                        // "已办结".
                        _hasWtdbInfo = true;
                        DataEntity.zfdb_flag = "Y";
                        DataEntity.wtdb_flag = "Y";
                        DataEntity.tmsba_flag = "Y";

                        if (Wtdb_infoEntity == null)
                        {
                            Wtdb_infoEntity = new wtdb_info();
                        }
                        // The bound entity becomes the instance taken from the result dictionary.
                        Wtdb_infoEntity = dic[nsrdjNo];
                    }
                    else
                    {
                        // On a wtdb miss, zfdb_flag becomes "N" and the scdb lookup runs next.
                        DataEntity.zfdb_flag = "N";
                        desc.Clear();

                        //出口企业判断
                        desc = _wzfBizLogic.QueryScWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, nsrdjNo);
                        if (desc.ContainsKey("-11"))
                        {
                            b1 = false;
                        }
                        else
                        {
                            dicSc = (Dictionary<string, Entities.WM.WZFEntities.scdb_info>)desc["data"];
                            if (dicSc.ContainsKey(nsrdjNo))
                            {
                                // A scdb hit sets tmsba_flag and wtdb_flag to "Y" while zfdb_flag
                                // stays "N", so UpdateBljdState yields bljd "出口" and bljdStates
                                // "部分完成".
                                _hasScdbInfo = true;
                                _hasZfrdxxInfo = true;
                                DataEntity.tmsba_flag = "Y";
                                DataEntity.wtdb_flag = "Y";

                                if (Scdb_infoEntity == null)
                                {
                                    Scdb_infoEntity = new Entities.WM.WZFEntities.scdb_info();
                                }
                                Scdb_infoEntity = dicSc[nsrdjNo];

                                if (Zfrdxx_infoEntity == null)
                                {
                                    Zfrdxx_infoEntity = new Entities.WM.WZFEntities.zfrdxx_info();
                                }

                                // Only code, name, nsrdj_no and shxy_no of the zfrdxx_info entity
                                // are copied from the scdb record; other fields keep their earlier
                                // values.
                                Zfrdxx_infoEntity.code = Scdb_infoEntity.cpcode;
                                Zfrdxx_infoEntity.name = Scdb_infoEntity.name;
                                Zfrdxx_infoEntity.nsrdj_no = Scdb_infoEntity.nsrdj_no;
                                Zfrdxx_infoEntity.shxy_no = Scdb_infoEntity.shxy_no;
                            }
                            else
                            {
                                DataEntity.wtdb_flag = "N";
                                // After both misses, QueryRdxxInfo runs only for areacodes in
                                // OnlineAreaCodeList and sets tmsba_flag itself; any other area
                                // gets "N".
                                if (ETRIMP_Common.GlobalSystemParam.OnlineAreaCodeList.Contains(DataEntity.areacode))
                                {
                                    QueryRdxxInfo(nsrdjNo);
                                }
                                else
                                {
                                    DataEntity.tmsba_flag = "N";
                                }
                            }
                        }
                    }
                }
            }

            catch (System.Exception ex)
            {
                // Flags set before an exception keep their values, and UpdateBljdState still runs
                // on them.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "实时发送信息到互联网采退税平台");
                b1 = false;
            }
            return b1;
        }

        /// <summary>
        /// 根据各平台的备案标识更新办理进度
        /// </summary>
        private void UpdateBljdState()
        {
            // All three flags "Y" give bljd and bljdStates "已办结".
            if (DataEntity.zfdb_flag == "Y" && DataEntity.wtdb_flag == "Y" && DataEntity.tmsba_flag == "Y")
            {
                DataEntity.bljd = "已办结";
                DataEntity.bljdStates = "已办结";
                return;
            }

            // zfdb_flag not "Y" with the other two "Y" gives bljd "出口" and bljdStates "部分完成".
            if (DataEntity.zfdb_flag != "Y" && DataEntity.wtdb_flag == "Y" && DataEntity.tmsba_flag == "Y")
            {
                DataEntity.bljd = "出口";
                DataEntity.bljdStates = "部分完成";
                return;
            }

            // Any other mix, such as only tmsba_flag "Y" from QueryRdxxInfo, resets bljd to "未办理"
            // and bljdStates to "添加"; a bljd of "进口" is kept with bljdStates unchanged.
            if (DataEntity.bljd != "进口")
            {
                DataEntity.bljd = "未办理";
                DataEntity.bljdStates = "添加";
            }
        }

        /// <summary>
        /// 文本框失去焦点时格式化录入的值
        /// </summary>
        private void LostFocus(ExCommandParameter param)
        {
            try
            {
                // Only TextBox senders are handled.
                if (param.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)param.Sender;
                    // TextChanged events are ignored, so formatting happens only on the other
                    // events routed here.
                    if (param.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        // The TextBox Name must be a key in _filedsInfo; an unknown name throws
                        // KeyNotFoundException, which is only logged. After a Submit, _filedsInfo
                        // holds just the last related table's fields until Initial reloads it.
                        SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "文本框失去焦点时格式化数据");
            }
        }
    }
}
