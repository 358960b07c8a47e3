/*
 * Drives a WPF screen for adding or editing one row of the hdxy table, with the row's forwarder
 * company chosen from a list of every hdgs row. The constructor sets the table and key names,
 * loads the field dictionary and fills that list. Initial must run before the other members: it
 * loads the table's column names and sets DataEntity, either blank or read by KeyValue.
 * CheckAllValue flags a duplicate xy_no and out-of-order dates in ErrorEntity and
 * DataGridOneItemsSource. Submit then inserts or updates the row and reports a copy through
 * ChangedDatas and the changed-data event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Entities.WM.RiskControlEntities;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using DradaZo;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics
{
    /// <summary>
    /// 代理报关协议新增页
    /// </summary>
    public class ModifyOrAddForwarderAgreementVM : AddUpdBaseVM
    {
        /// <summary>
        /// 业务逻辑
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;

        /// <summary>
        /// 查询出表的所有列名
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 字段描述所在的配置结点（attributesforbiu.xml 中 Column 下的描述名）
        /// </summary>
        private const string ModuleCode = "WM";

        /// <summary>
        /// 货代公司编号的列名前缀：列名为 EntityType + "Id"，即 hdgs_id（SQLite 列名不分大小写）
        /// </summary>
        private string EntityType
        {
            get { return "hdgs_"; }
        }

        /// <summary>
        /// 列表实体名（即表名）
        /// </summary>
        private string GetListEntityNameBase()
        {
            return this.TableName;
        }

        #region 私有成员    
        /// <summary>
        /// 绑定的实体
        /// </summary>
        private hdxy _dataEntity;

        /// <summary>
        /// 错误实体信息
        /// </summary>
        private ETRIMP_IntegrationPlatWPF.RiskControl.Model.hdxyErrorEntity _errorEntity;


        /// <summary>
        /// 绑定的企业实体
        /// </summary>
        private hdgs _HdgsDataEntity;

        /// <summary>
        /// 首次显示的集合
        /// </summary>
        private ObservableCollection<hdgs> _BottomCollectionNsrdj_no;

        /// <summary>
        /// 当前选中的显示数据
        /// </summary>
        private hdgs _BottomCollectionSelectedItemNsrdj_no;

        #endregion

        #region 属性

        /// <summary>
        /// True only while Initial runs; it is cleared at the end of Initial, so an exception
        /// partway through leaves it true.
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 绑定的实体
        /// </summary>
        public hdxy DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 错误实体信息
        /// </summary>
        public ETRIMP_IntegrationPlatWPF.RiskControl.Model.hdxyErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }


        /// <summary>
        /// 首次显示的集合
        /// </summary>
        public ObservableCollection<hdgs> BottomCollectionNsrdj_no
        {
            get { return _BottomCollectionNsrdj_no; }
            set
            {
                _BottomCollectionNsrdj_no = value;
                RaisePropertyChanged("BottomCollectionNsrdj_no");
            }
        }

        /// <summary>
        /// 当前选中的显示数据
        /// </summary>
        public hdgs BottomCollectionSelectedItemNsrdj_no
        {
            get { return this._BottomCollectionSelectedItemNsrdj_no; }
            set
            {
                this._BottomCollectionSelectedItemNsrdj_no = value;
                if (this._BottomCollectionSelectedItemNsrdj_no != null)
                {
                    // Copies the chosen company's id, registration number and name onto the
                    // agreement, so DataEntity must already exist (set by Initial) before any
                    // selection arrives.
                    this.DataEntity.hdgs_id = this._BottomCollectionSelectedItemNsrdj_no.hdgs_id;
                    this.DataEntity.nsrdj_no = this._BottomCollectionSelectedItemNsrdj_no.nsrdj_no;
                    this.DataEntity.hd_mc = this._BottomCollectionSelectedItemNsrdj_no.hd_mc;
                }
                else
                {
                    // Clearing the selection blanks all three copied fields to empty strings
                    // rather than null.
                    this.DataEntity.hdgs_id = string.Empty;
                    this.DataEntity.nsrdj_no = string.Empty;
                    this.DataEntity.hd_mc = string.Empty;
                }
                // Notifies for DataEntity as a whole, so bindings to the entity reread the copied
                // fields.
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 绑定的企业实体
        /// </summary>
        public hdgs HdgsDataEntity
        {
            get { return _HdgsDataEntity; }
            set
            {
                _HdgsDataEntity = value;
                RaisePropertyChanged("HdgsDataEntity");
            }
        }

        private int _tabSelectIndex;
        /// <summary>
        /// 选中的Tab页索引
        /// </summary>
        public int TabSelectIndex
        {
            get { return _tabSelectIndex; }
            set
            {
                _tabSelectIndex = value;
                // The new index goes through ChangeDeclarationCollection before the notification,
                // and the notification is for DataGridOneItemsSource.
                ChangeDeclarationCollection(_tabSelectIndex);
                RaisePropertyChanged("DataGridOneItemsSource");
            }
        }

        /// <summary>
        /// 报关单汇总的统计类型
        /// </summary>
        private string _DeclarationSorting;

        /// <summary>
        /// 报关单汇总的统计类型
        /// </summary>
        public string DeclarationSorting
        {
            get { return _DeclarationSorting; }
            set { _DeclarationSorting = value; }
        }

        private int _PageCurrent;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int PageCurrent
        {
            get { return _PageCurrent; }
            set
            {
                _PageCurrent = value;
                base.RaisePropertyChanged("PageCurrent");
            }
        }

        /// <summary>
        /// 每页大小
        /// </summary>
        private int _PageSize;

        /// <summary>
        /// 每页大小
        /// </summary>
        public int PageSize
        {
            get { return _PageSize; }
            set
            {
                _PageSize = value;
                base.RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 最大页数
        /// </summary>
        private int _Nmax;

        /// <summary>
        /// 最大页数
        /// </summary>
        public int NMax
        {
            get { return _Nmax; }
            set
            {
                _Nmax = value;
                base.RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// 每页大小列表
        /// </summary>
        private IList<int> pageSizeList = new List<int>();

        /// <summary>
        /// 每页大小列表
        /// </summary> 
        public IList<int> PageSizeList
        {
            get
            {
                // The defaults are added on the first read; if the list is later replaced with an
                // empty one, the next read refills it with these five sizes.
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set
            {
                pageSizeList = value;
                base.RaisePropertyChanged("PageSizeList");
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddForwarderAgreementVM()
            : base()
        {
            // Backing fields are set directly, so no change notification fires here; the default
            // size of 200 is one of the PageSizeList entries.
            _PageSize = 200;
            _PageCurrent = 1;
            _bizLogic = new RiskControlBizLogic();
            HdgsDataEntity = new hdgs();
            try
            {
                this.TableName = "hdxy";
                // TableName must be set first because GetListEntityNameBase returns it, which
                // makes EntityName "hdxy".
                this.EntityName = GetListEntityNameBase();
                this.KeyFiled = "hdxy_id";
                _filedsInfo = _bizLogic.LoadEntitiesDictionary(this.EntityName, ModuleCode);
                // Loads every hdgs row for the company picker; if this or the dictionary load
                // throws, the error is logged and the collection stays null.
                this.BottomCollectionNsrdj_no = new ObservableCollection<hdgs>(_bizLogic.QueryData<hdgs>("From hdgs"));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UI");
            }
        }
        #endregion

        /// <summary>
        /// 文本框失去焦点命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get { return new RelayCommand<ExCommandParameter>(sutt => { }); }
        }

        #region 父类的抽象方法实现

        /// <summary>
        /// 初始化页面数据
        /// </summary>
        public override void Initial()
        {
            // listColNames set here limits which entity values GetDataDic puts into the dictionary
            // built in Submit, so Submit depends on Initial having run.
            this.listColNames = _bizLogic.GetTableColNames(this.TableName);
            _isInital = true;
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.hdxyErrorEntity();
            // An empty or blank KeyValue means add. Otherwise the row is read by its key and the
            // first match is taken, so the key must match an existing row.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                //新增加
                if (DataEntity == null)
                {
                    DataEntity = new hdxy();
                }
                else
                {
                    // On a repeat add the existing entity is reused and ResetDataEntiyValue is
                    // given continueFields.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
            }
            else
            {
                //修改
                DataEntity = _bizLogic.QueryEntityByColum<hdxy>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            if (DataEntity != null)//适用于modify
            {
                // Writes the current key, which is empty when adding, into the field dictionary
                // under this table's key column.
                _filedsInfo[this.EntityName][this.KeyFiled] = this.KeyValue;
            }
            else
            {
                _filedsInfo[this.EntityName][this.KeyFiled] = this.KeyValue;
            }
            _isInital = false;
        }
        #endregion

        #region 重写函数

        /// <summary>
        /// 保存数据
        /// 新增和修改都在这里处理
        /// </summary>
        protected override void Submit()
        {
            // Holds KeyValue as it was before saving, so the event reports an empty state for an
            // add even though KeyValue is set afterwards.
            string WindowSate = null;
            hdxy addOrUpdataData = new hdxy();
            try
            {
                Dictionary<string, object> infoDic = GetDataDic(DataEntity, listColNames);
                ////获取之前的状态
                WindowSate = this.KeyValue;
                //新增
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // A new record gets a fresh GUID key before insert; KeyValue takes it once the
                    // insert succeeds, so a later save of the same screen runs as an update.
                    string newKey = Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKey);
                    infoDic.Add(this.KeyFiled, newKey);
                    // With the prefix "hdgs_" this adds the column "hdgs_Id" holding the selected
                    // company's id.
                    infoDic.Add(this.EntityType + "Id", DataEntity.hdgs_id);
                    _bizLogic.InsertData(infoDic, this.TableName);
                    this.KeyValue = newKey;
                }
                else//修改
                {
                    // An update overwrites the key entry by indexer, then updates the row matched
                    // on hdxy_id.
                    infoDic[this.KeyFiled] = this.KeyValue;
                    infoDic.Add(this.EntityType + "Id", DataEntity.hdgs_id);
                    _bizLogic.UpdateData(infoDic, this.TableName, this.KeyFiled);
                }

                // ChangedDatas and the event both get the object returned by GetCopyObject, not
                // DataEntity itself.
                addOrUpdataData = CommonFunctions.GetCopyObject<hdxy>(DataEntity);
                //收集回调用绑定已添加或修改的实体数据
                #region 添加到已经修改的数据记录里
                ChangedDatas.Add(addOrUpdataData);
                #endregion
                RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(addOrUpdataData, WindowSate));
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed. If the insert failed, KeyValue is still
                // empty, so the next save tries an insert again.
                CommonFunctions.WriteExceptionLog(ex, "UI");
            }
        }

        /// <summary>
        /// 检查主键数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears flags left over from the previous check before the base
            // field check fills it.
            ErrorEntity = new ETRIMP_IntegrationPlatWPF.RiskControl.Model.hdxyErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);
            // Looks up existing agreements with the same xy_no to catch duplicates.
            IList<hdxy> tempdata = _bizLogic.QueryEntityByColum<hdxy>("hdxy", "xy_no", DataEntity.xy_no);
            // Only the first match is compared. When editing record K, a match whose id is K is
            // the record itself and passes. When adding, KeyValue is empty, so any match is
            // flagged.
            if (tempdata.Count > 0 && tempdata[0].hdxy_id != this.KeyValue)
            {
                this.DataGridOneItemsSource.Add("xy_no");
                ErrorEntity.xy_no = true;
            }
            datecheck();
        }
        #endregion
        private void datecheck()
        {
            // Each date pair is checked only when both values are present; a missing date skips
            // that comparison.
            if (DataEntity.qd_date != null && DataEntity.st_date != null)
            {
                // A signing date (qd_date) later than the start date flags qd_date and adds the
                // marker "qd_date_jyh".
                if (DataEntity.qd_date > DataEntity.st_date)
                {
                    this.DataGridOneItemsSource.Add("qd_date_jyh");
                    ErrorEntity.qd_date = true;
                }
            }
            // A start date later than the end date flags st_date. Equal dates pass both checks,
            // since only strictly greater values are rejected.
            if (DataEntity.st_date != null && DataEntity.end_date != null)
            {
                if (DataEntity.st_date > DataEntity.end_date)
                {
                    this.DataGridOneItemsSource.Add("st_date_jyh");
                    ErrorEntity.st_date = true;
                }
            }
        }

        /// <summary>
        /// 根据切换的选项卡改变报关单汇总集合的数据
        /// </summary>
        /// <param name="n">0--按协议编号；1--按报关状态</param>
        private void ChangeDeclarationCollection(int n)
        {
            try
            {
                ObservableCollection<hdgs> dc = null;
                // Only index 1 triggers a lookup. For any other index dc stays null and
                // HdgsDataEntity keeps its previous value.
                if (n == 1)
                {
                    // A null hdgs_id is treated as empty, and single quotes are doubled before
                    // going into the query string, so an id a'b becomes 'a''b'.
                    dc = new ObservableCollection<hdgs>(_bizLogic.QueryData<hdgs>("From hdgs where hdgs_id='" + (DataEntity.hdgs_id ?? string.Empty).Replace("'", "''") + "'"));
                }
                if (dc != null)
                {
                    if (dc.Count > 0)
                    {
                        // The first matching company becomes HdgsDataEntity. With no match nothing
                        // changes, and query errors are only logged.
                        this.HdgsDataEntity = dc[0];
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UI");
            }
        }
    }
}
