/*
 * Backs an add/edit form for one ysxy record, stored in table ysxy with key ysxy_id. Initial loads
 * or resets DataEntity and fills the pick lists. Picking a row in a list copies that row's ids and
 * names into DataEntity, and a new hdxy choice reloads the khh list through HdxySelectionChanged.
 * Switching tabs loads one related hdxy, hdgs or gxht record using the ids now held in DataEntity.
 * CheckAllValue flags bad fields, a duplicate xy_no and wrong date order; Submit inserts with a
 * new GUID key or updates by KeyValue, then reports the saved entity through ChangedDatas and the
 * changed-data event.
 */
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.UserControls;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Logistics;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Logistics
{
    /// <summary>
    /// 运输协议维护
    /// </summary>
    public class ModifyOrAddTransportationAgreementVM : AddUpdBaseVM
    {

        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();    // BizLogic层的接口(公共逻辑类)
        /// <summary>
        /// Column names of the ysxy table, filled by Initial and passed to GetDataDic in Submit to
        /// choose which entity values are saved; Submit before Initial would pass null here.
        /// </summary>
        protected List<string> listColNames;

        #region 字段和属性

        /// <summary>
        /// 运输协议实体类
        /// </summary>
        private ysxy _dataEntity;
        /// <summary>
        /// The record being edited; the selection setters below write into it, so it must be set
        /// (Initial does this) before any list selection changes.
        /// </summary>
        public ysxy DataEntity
        {
            get { return _dataEntity; } 
            set
            { 
                this._dataEntity = value; 
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 报关协议信息
        /// </summary>
        private hdxy _hdxyDataEntity = new hdxy();
        /// <summary>
        /// Detail record shown on tab 1, replaced by LoadTabData each time that tab is selected.
        /// </summary>
        public hdxy HdxyDataEntity
        {
            get { return _hdxyDataEntity; }
            set
            {
                this._hdxyDataEntity = value;
                RaisePropertyChanged("HdxyDataEntity");
            }
        }

        /// <summary>
        /// 供应商信息
        /// </summary>
        private hdgs _hdgs_DataEntity = new hdgs();
        /// <summary>
        /// Detail record shown on tab 2, looked up by DataEntity.acc_no when that tab is selected.
        /// </summary>
        public hdgs hdgs_DataEntity
        {
            get { return _hdgs_DataEntity; }
            set
            {
                this._hdgs_DataEntity = value;
                RaisePropertyChanged("hdgs_DataEntity");
            }
        }

        /// <summary>
        /// 供应商对应物流公司信息
        /// </summary>
        private gxht _gxht_DataEntity = new gxht();
        /// <summary>
        /// Detail record shown on tab 3, looked up by DataEntity.gxht_id when that tab is selected.
        /// </summary>
        public Entities.WM.RiskControlEntities.gxht gxht_DataEntity
        {
            get { return _gxht_DataEntity; }
            set
            {
                this._gxht_DataEntity = value;
                RaisePropertyChanged("gxht_DataEntity");
            }
        }

        /// <summary>
        /// Per-field error flags; Initial and CheckAllValue each replace it with a new instance, so
        /// flags from an earlier check do not carry over.
        /// </summary>
        private ysxyErrorEntity _ErrorEntity;
        /// <summary>
        /// 运输协议实体类的错误实体类
        /// </summary>
        public ysxyErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                this._ErrorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        #region 报货协议相关
        /// <summary>
        /// 下方数据表格绑定的集合数据(报关协议)
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.ysxy> _bottomCollection_Hdxy_no = new ObservableCollection<Entities.WM.RiskControlEntities.ysxy>();
        /// <summary>
        /// Rows come from table wl_hdxy but are read into ysxy objects, so only the hdxy columns
        /// that ysxy shares (hd_mc, hdxy_id, hdxy_no) are used by the selection setter.
        /// </summary>
        public ObservableCollection<Entities.WM.RiskControlEntities.ysxy> BottomCollectionHdxy_no
        {
            get { return _bottomCollection_Hdxy_no; }
            set
            {
                _bottomCollection_Hdxy_no = value;
                RaisePropertyChanged("BottomCollectionHdxy_no");
            }
        }
        /// <summary>
        /// 下方数据表格绑定的(报关协议)
        /// </summary>
        private Entities.WM.RiskControlEntities.ysxy _bottomCollectionSelectedItem_Hdxy_no;
        public Entities.WM.RiskControlEntities.ysxy BottomCollectionSelectedItemHdxy_no
        {
            get { return _bottomCollectionSelectedItem_Hdxy_no; }
            set
            {
                // A selected row copies its name, id and number into DataEntity; clearing the
                // selection sets all three to empty strings so no stale link remains.
                _bottomCollectionSelectedItem_Hdxy_no = value;
                if (value != null)
                {
                    DataEntity.hd_mc = value.hd_mc;
                    DataEntity.hdxy_id = value.hdxy_id;
                    DataEntity.hdxy_no = value.hdxy_no;
                }
                else
                {
                    DataEntity.hd_mc = string.Empty;
                    DataEntity.hdxy_no = string.Empty;
                    DataEntity.hdxy_id = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemHdxy_no");
            }
        }

        /// <summary>
        /// 下方数据表格绑定的集合数据(物流公司)
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.gxht> _bottomCollection_Gxht_no = new ObservableCollection<Entities.WM.RiskControlEntities.gxht>();
        public ObservableCollection<Entities.WM.RiskControlEntities.gxht> BottomCollectionGxht_no
        {
            get { return _bottomCollection_Gxht_no; }
            set
            {
                _bottomCollection_Gxht_no = value;
                RaisePropertyChanged("BottomCollectionGxht_no");
            }
        }
        /// <summary>
        /// 下方数据表格绑定的(物流公司)
        /// </summary>
        private Entities.WM.RiskControlEntities.gxht _bottomCollectionSelectedItem_Gxht_no;
        public Entities.WM.RiskControlEntities.gxht BottomCollectionSelectedItemGxht_no
        {
            get { return _bottomCollectionSelectedItem_Gxht_no; }
            set
            {
                // Copies the chosen gxht's id, number and ht_mc into DataEntity, where ht_mc is
                // stored as ht_mc_wl; a null selection empties all three.
                _bottomCollectionSelectedItem_Gxht_no = value;
                if (value != null)
                {
                    DataEntity.gxht_id = value.gxht_id;
                    DataEntity.gxht_no = value.gxht_no;
                    DataEntity.ht_mc_wl = value.ht_mc;
                }
                else
                {
                    DataEntity.gxht_id = string.Empty;
                    DataEntity.gxht_no = string.Empty;
                    DataEntity.ht_mc_wl = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemGxht_no");
            }
        }

        /// <summary>
        /// 下方数据表格绑定的集合数据(供应商)
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.khh> _bottomCollection_Acc_no = new ObservableCollection<Entities.WM.RiskControlEntities.khh>();
        public ObservableCollection<Entities.WM.RiskControlEntities.khh> BottomCollectionAcc_no
        {
            get { return _bottomCollection_Acc_no; }
            set
            {
                _bottomCollection_Acc_no = value;
                RaisePropertyChanged("BottomCollectionAcc_no");
            }
        }
        /// <summary>
        /// 下方数据表格绑定的(供应商)
        /// </summary>
        private Entities.WM.RiskControlEntities.khh _bottomCollectionSelectedItem_Acc_no;
        public Entities.WM.RiskControlEntities.khh BottomCollectionSelectedItemAcc_no
        {
            get { return _bottomCollectionSelectedItem_Acc_no; }
            set
            {
                // Copies khh_mc and acc_no from the chosen row into DataEntity.khh and
                // DataEntity.acc_no, or empties both when the selection is cleared.
                _bottomCollectionSelectedItem_Acc_no = value;
                if (value != null)
                {
                    DataEntity.khh = value.khh_mc;
                    DataEntity.acc_no = value.acc_no;
                }
                else
                {
                    DataEntity.khh = string.Empty;
                    DataEntity.acc_no = string.Empty;
                }
                RaisePropertyChanged("BottomCollectionSelectedItemAcc_no");
            }
        }
        #endregion

        /// <summary>
        /// Tab选中的标签
        /// </summary>
        private int _tabSelectIndex;
        public int TabSelectIndex
        {
            get { return _tabSelectIndex; }
            set
            {
                // The index is stored first because LoadTabData reads it; the load runs before the
                // change is raised, so the bound tab already holds its new record.
                _tabSelectIndex = value;
                LoadTabData(_tabSelectIndex);

                RaisePropertyChanged("TabSelectIndex");
            }
        }

        /// <summary>
        /// 运输方式下拉选项
        /// </summary>
        private ObservableCollection<MeansOfTransportation> _zffsCollection = new ObservableCollection<MeansOfTransportation>();
        public ObservableCollection<MeansOfTransportation> ZffsCollection
        {
            get { return _zffsCollection; }
            set
            {
                _zffsCollection = value;
                RaisePropertyChanged("ZffsCollection");
            }
        }
        /// <summary>
        /// 运输方式下拉选项绑定的
        /// </summary>
        private MeansOfTransportation _zffsSelectedItem;
        public MeansOfTransportation ZffsSelectedItem
        {
            get { return _zffsSelectedItem; }
            set
            {
                // Stores the transport code and name in DataEntity.ysfs and ysfsname; Submit also
                // writes ysfs to the Ysfs column.
                _zffsSelectedItem = value;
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
                RaisePropertyChanged("ZffsSelectedItem");
            }
        }

        /// <summary>
        /// 是否正在初始化界面
        /// </summary>
        public bool _isInital { get; set; }
        #endregion

        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddTransportationAgreementVM()
        {
            try
            {
                // These three settings drive the base class: TableName is used for column lookup
                // and saving, KeyFiled names the primary key column.
                this.TableName = "ysxy";                                            // 数据库中的表名
                this.EntityName = "ysxy";
                this.KeyFiled = "ysxy_id";
                // If loading the field descriptions throws, the error is only logged and
                // _filedsInfo keeps its earlier value, so Initial's indexing into it would then
                // fail.
                _filedsInfo = _bizLogic.LoadEntitiesDictionary(this.EntityName, FieldNameCollectionHelper.ysxyDic);  // 获取出所有字段的字段描述信息
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "运输协议界面初始化失败");
            }
        }

        /// <summary>
        /// 失去焦点后调用方法
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of this property builds a new command object.
                return new RelayCommand<ExCommandParameter>((e) =>
                {
                });
            }
        }

        /// <summary>
        /// 报关协议选择变化后调用方法
        /// </summary>
        public ICommand HdxySelectionChanged
        {
            get
            {
                // A new command object is created on every read of the property.
                return new RelayCommand<ExCommandParameter>((e) =>
                {
                    try
                    {
                        // acc_no is cleared before the lookup, so a supplier chosen under the
                        // earlier hdxy is not kept even if the reload below fails.
                        DataEntity.acc_no = string.Empty;                               //将供应商编码置空
                        if (!string.IsNullOrEmpty(DataEntity.hdxy_id))
                        {
                            // The string returned for this hdxy_id is passed to QueryData as its
                            // query, the same way InitialCombox uses it; when hdxy_id is empty the
                            // khh list is left as it was.
                            string hdxy_no = _bizLogic.GetKhhByHdxy(DataEntity.hdxy_id);    //根据当前报关协议id查出供应商编码
                            BottomCollectionAcc_no = new ObservableCollection<Entities.WM.RiskControlEntities.khh>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.khh>(hdxy_no));
                        }
                    }
                    catch (Exception m)
                    {
                        CommonFunctions.WriteExceptionLog(m, "当前报关协议选择异常");
                    }
                });
            }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initial()
        {
            // Column names are read first because Submit builds its data dictionary from them.
            this.listColNames = _bizLogic.GetTableColNames(this.TableName);           //拿表字段

            // _isInital stays true only while the record and lists are being set up.
            _isInital = true;
            ErrorEntity = new ysxyErrorEntity();

            // An empty KeyValue means a new record. An existing entity is reset except for
            // ysxy_id, so a form used again keeps its key field while other values are cleared.
            if (string.IsNullOrWhiteSpace(this.KeyValue))
            {
                if (DataEntity == null)
                {
                    DataEntity = new Entities.WM.RiskControlEntities.ysxy();
                }
                else
                {
                    string[] continueFields = { "ysxy_id" };
                    this.ResetDataEntiyValue(this.DataEntity, continueFields);
                }
            }
            else
            {
                // Loads the stored row by its key; index 0 assumes the query found a row, and an
                // empty result throws here.
                DataEntity = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.ysxy>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }

            // Must run after DataEntity is set, since it reads DataEntity.hdxy_id to choose how
            // the khh list is filled.
            InitialCombox();

            // Makes these six fields editable in the field description dictionary; they are the
            // values the pick-list setters fill in.
            _filedsInfo["hdxy_no"]["IsReadOnly"] = "False";
            _filedsInfo["acc_no"]["IsReadOnly"] = "False";
            _filedsInfo["ht_mc_wl"]["IsReadOnly"] = "False";
            _filedsInfo["gxht_no"]["IsReadOnly"] = "False";
            _filedsInfo["hd_mc"]["IsReadOnly"] = "False";
            _filedsInfo["khh"]["IsReadOnly"] = "False";

            _isInital = false;
        }

        /// <summary>
        /// 初始化下拉框选项值
        /// </summary>
        public void InitialCombox()
        {
            // Holds the query string returned by GetKhhByHdxy when an hdxy is already linked.
            string Acc = string.Empty;

            // Each list keeps only rows whose IsDelete is '0'; transport modes are sorted by
            // OrderNum from highest to lowest.
            BottomCollectionHdxy_no = new ObservableCollection<Entities.WM.RiskControlEntities.ysxy>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.ysxy>("select * from wl_hdxy a where a.IsDelete = '0' "));
            BottomCollectionGxht_no = new ObservableCollection<Entities.WM.RiskControlEntities.gxht>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.gxht>("select * from wl_gxht a where a.IsDelete = '0' "));
            ZffsCollection = new ObservableCollection<MeansOfTransportation>(_bizLogic.QueryData<MeansOfTransportation>("select * from JK_YSFS a where a.IsDelete = '0' order by OrderNum desc "));

            // With no hdxy linked, every khh row not marked deleted is offered; otherwise the list
            // is narrowed through the hdxy lookup, which HdxySelectionChanged also uses.
            if (string.IsNullOrWhiteSpace(this.DataEntity.hdxy_id))
            {
                BottomCollectionAcc_no = new ObservableCollection<Entities.WM.RiskControlEntities.khh>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.khh>("select * from mai_khh a where a.IsDelete = '0' "));
            }
            else
            {
                Acc = _bizLogic.GetKhhByHdxy(this.DataEntity.hdxy_id);
                BottomCollectionAcc_no = new ObservableCollection<Entities.WM.RiskControlEntities.khh>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.khh>(Acc));
            }
        }
        #endregion

        #region 保存方法
        /// <summary>
        /// 保存方法
        /// </summary>
        protected override void Submit()
        {            
            try
            {
                // hdxy_no is marked editable again before the data dictionary is built.
                this._filedsInfo["hdxy_no"]["IsReadOnly"] = "False";
                Dictionary<string, dynamic> dataDic = base.GetDataDic(DataEntity, listColNames);
                // KeyValue is saved before the insert branch overwrites it, so the event below
                // gets the key as it was before saving: empty for a new record.
                string tempKeyValue = this.KeyValue;
                // Dictionary.Add throws if GetDataDic already produced one of these keys; any
                // exception here is logged and nothing is saved.
                dataDic.Add("Gxhtcode", DataEntity.gxht_id);
                if (string.IsNullOrWhiteSpace(this.KeyValue)) //新增时
                {
                    // A new record gets a GUID key, written both to the entity and to the insert
                    // values. KeyValue then takes that key, so a second Submit updates the same
                    // row instead of inserting again.
                    string newKeyValue = System.Guid.NewGuid().ToString();
                    DataEntity.SetPrimaryKeyValue(newKeyValue);
                    dataDic.Add(this.KeyFiled, newKeyValue);
                    dataDic.Add("Hdxycode", DataEntity.hdxy_id);
                    dataDic.Add("Ysfs", DataEntity.ysfs);
                    _bizLogic.InsertData(dataDic, this.TableName);
                    this.KeyValue = newKeyValue;
                }
                else
                {
                    // The indexer replaces any key value GetDataDic put in, so the update always
                    // targets the row identified by KeyValue.
                    dataDic[this.KeyFiled] = this.KeyValue;
                    dataDic.Add("Hdxycode", DataEntity.hdxy_id);
                    dataDic.Add("Ysfs", DataEntity.ysfs);
                    _bizLogic.UpdateData(dataDic, this.TableName, this.KeyFiled);
                }

                // The object returned by GetCopyObject, not DataEntity itself, is what is added to
                // ChangedDatas and sent with the event.
                ysxy obj = ETRIMP_Common.CommonFunctions.GetCopyObject<ysxy>(DataEntity);
                base.ChangedDatas.Add(obj);

                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(obj, tempKeyValue));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存失败");
            }           
        }
        #endregion

        #region 合法性校验
        /// <summary>
        /// Validation runs in a fixed order: a new ErrorEntity clears old flags, the base field
        /// check runs, then xy_no uniqueness is tested, then dates are compared. Messages are
        /// appended to DataGridOneItemsSource. For uniqueness only the first row with the same
        /// xy_no is checked, and it counts as a clash when its ysxy_id differs from KeyValue. For
        /// example, editing record A whose xy_no matches only row A passes. A new record with an
        /// empty KeyValue fails if any row already uses that number.
        /// </summary>
        protected override void CheckAllValue()
        {
            ErrorEntity = new ysxyErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

            var YsxyEntityContext = _bizLogic.QueryEntityByColum<Entities.WM.RiskControlEntities.ysxy>("ysxy", "xy_no", DataEntity.xy_no);

            if (YsxyEntityContext.Count > 0 && !YsxyEntityContext[0].ysxy_id.Equals(this.KeyValue))
            {
                this.DataGridOneItemsSource.Add("此运输协议编号已经存在，请重新输入!");
                this.ErrorEntity.xy_no = true;
            }

            CheckDateRange();
        }

        /// <summary>
        /// 日期先后校验
        /// </summary>
        private void CheckDateRange()
        {
            // The signing date (qd_date) must not be later than st_date; each comparison is
            // skipped unless both dates are set.
            DateTime? qd_date = this.DataEntity.qd_date;

            DateTime? st_date = this.DataEntity.st_date;

            // Equal dates pass; a signing date one day after the start date adds the message and
            // flags qd_date.
            if (qd_date.HasValue && st_date.HasValue && qd_date.GetValueOrDefault() > st_date.GetValueOrDefault())
            {
                this.DataGridOneItemsSource.Add("签订日期不应大于开始日期！");

                this.ErrorEntity.qd_date = true;
            }

            DateTime? start_date = this.DataEntity.st_date;

            DateTime? end_date = this.DataEntity.end_date;

            // A start date later than the end date flags st_date; a start and end on the same day
            // is accepted.
            if (start_date.HasValue && end_date.HasValue && start_date.GetValueOrDefault() > end_date.GetValueOrDefault())
            {
                this.DataGridOneItemsSource.Add("请选择正确的开始日期并且结束日期不应小于开始日期！");

                this.ErrorEntity.st_date = true;
            }
        }
        #endregion
        /// <summary>
        /// 数据表格自动加载
        /// </summary>
        /// <param name="index"></param>
        private void LoadTabData(int index)
        {
            try
            {
                // Index 1 loads the hdxy record by hdxy_id, 2 the hdgs record by acc_no, and 3 the
                // gxht record by gxht_id. Any other index loads nothing. Each id value goes
                // through EscapeSqlValue before it is placed inside the quoted SQL literal.
                if (index == 1)
                {
                    ObservableCollection<Entities.WM.RiskControlEntities.hdxy> HdxyDataEntityCollection = new ObservableCollection<Entities.WM.RiskControlEntities.hdxy>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.hdxy>("select * from wl_hdxy where hdxy_id='" + EscapeSqlValue(DataEntity.hdxy_id) + "' "));
                    if (HdxyDataEntityCollection != null && HdxyDataEntityCollection.Count > 0)
                    {
                        // The first matching row is shown; with no match a new empty entity is
                        // bound, so the tab shows blanks instead of the previous record.
                        HdxyDataEntity = HdxyDataEntityCollection[0];
                    }
                    else
                    {
                        HdxyDataEntity = new hdxy();
                    }
                }
                else if (index == 2)
                {
                    ObservableCollection<Entities.WM.RiskControlEntities.hdgs> hdgs_DataEntityCollection = new ObservableCollection<Entities.WM.RiskControlEntities.hdgs>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.hdgs>("select * from wl_hdgs where acc_no='" + EscapeSqlValue(DataEntity.acc_no) + "' "));
                    if (hdgs_DataEntityCollection != null && hdgs_DataEntityCollection.Count > 0)
                    {
                        hdgs_DataEntity = hdgs_DataEntityCollection[0];
                    }
                    else
                    {
                        hdgs_DataEntity = new hdgs();
                    }
                }
                else if (index == 3)
                {
                    // A null gxht_id is passed on as null by EscapeSqlValue, and null joins the
                    // query text as an empty string, so the condition compares gxht_id to an empty
                    // value.
                    ObservableCollection<Entities.WM.RiskControlEntities.gxht> gxht_DataEntityCollection = new ObservableCollection<Entities.WM.RiskControlEntities.gxht>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.gxht>("select * from wl_gxht where gxht_id='" + EscapeSqlValue(DataEntity.gxht_id) + "' "));
                    if (gxht_DataEntityCollection != null && gxht_DataEntityCollection.Count > 0)
                    {
                        gxht_DataEntity = gxht_DataEntityCollection[0];
                    }
                    else
                    {
                        gxht_DataEntity = new gxht();
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures while loading a tab are only logged, and the detail property keeps its
                // earlier record.
                CommonFunctions.WriteExceptionLog(ex, "保存失败");
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles every single quote so the value stays inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
