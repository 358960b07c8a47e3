/*
 * Backs an add-or-edit dialog for one bnsh_erp record and several tabs of related contract data.
 * The constructor loads field metadata and the contract, business-type and currency lists. Initial
 * then loads the record for KeyValue, or resets one for new entry. The combo setters copy the
 * chosen item's fields into DataEntity, and CheckAllValue flags required fields and amount limits.
 * Submit inserts under a new GUID or updates, using listColNames, which only Initial assigns.
 * Setting TabSelectIndex pages tab data into the bound collections on the UI thread, and
 * LostFocusAction recalculates wsh_bl from the two amounts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_BusinessLogic;
using Entities.WM.RiskControlEntities;
using System.Text;
using ETRIMP_Common;
using System.Linq;
using Entities;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows.Controls;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.ExchangeEarnings
{
    /// <summary>
    /// 外汇收入申报录入功能界面[全部]双击弹出编辑界面对应的ViewModel类
    /// </summary>
    public class ModifyOrAddCantExchangeEarningsVM : AddUpdBaseVM
    {

        /// <summary>
        /// DAL
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();
        /// <summary>
        /// 主列集合
        /// </summary>
        protected List<string> listColNames;
        /// <summary>
        /// Set true at the start of Initial and false at its end; within this class it is only
        /// assigned, never read. If loading the record throws, it stays true.
        /// </summary>
        public bool _isInital { get; set; }

        #region 属性  外汇收入申报录入
        /// <summary>
        /// 外汇收入申报录入功能界面[全部]的主表数据源
        /// </summary>
        private Entities.WM.RiskControlEntities.bnsh_erp _DataEntity = new Entities.WM.RiskControlEntities.bnsh_erp();
        /// <summary>
        /// 外汇收入申报录入功能界面[全部]的主表数据源
        /// </summary>
        public Entities.WM.RiskControlEntities.bnsh_erp DataEntity
        {
            get { return _DataEntity; }
            // Replacing the instance does not re-run the combo setters, so the selected items are
            // not re-derived from the new entity.
            set { _DataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// 录入时必填验证用到
        /// </summary>
        private Model.bnsh_erpErrorEntity _ErrorEntity;
        /// <summary>
        /// 录入时必填验证用到
        /// </summary>
        public Model.bnsh_erpErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set { _ErrorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        #endregion

        #region 属性  下拉列表
        /// <summary>
        /// Filled once in the constructor from xmht rows with ERP_PAR_State=0. Only xmht_id,
        /// xmht_no and ht_mc are selected, so those are the fields each item carries from the
        /// query.
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.xmht> _bottomCollectionWS;
        public ObservableCollection<Entities.WM.RiskControlEntities.xmht> BottomCollectionWS
        {
            get { return _bottomCollectionWS; }
            set { _bottomCollectionWS = value; RaisePropertyChanged("BottomCollectionWS"); }
        }


        /// <summary>
        /// Built from bnsh_erp rows left-joined to code rows whose bnshtype matches the
        /// business-type filter. Where no code row matches, bnshcode and bnshname come back null.
        /// </summary>
        private ObservableCollection<Model.BnshCodeEntity> _bottomCollectionshCodeWS;
        public ObservableCollection<Model.BnshCodeEntity> BottomCollectionshCodeWS
        {
            get { return _bottomCollectionshCodeWS; }
            set { _bottomCollectionshCodeWS = value; RaisePropertyChanged("BottomCollectionshCodeWS"); }
        }

        /// <summary>
        /// Assigned only by Load_tables for tab 1, from the full xmht row whose xmht_id equals
        /// DataEntity.ht_id.
        /// </summary>
        private Entities.WM.RiskControlEntities.xmht _xmht_DataEntity;
        public Entities.WM.RiskControlEntities.xmht xmht_DataEntity
        {
            get { return _xmht_DataEntity; }
            set { _xmht_DataEntity = value; RaisePropertyChanged("xmht_DataEntity"); }
        }

        private Entities.WM.RiskControlEntities.xmht _BottomCollectionSelectedItemXmht_no;
        /// <summary>
        /// 选中的下拉字段
        /// </summary>
        public Entities.WM.RiskControlEntities.xmht BottomCollectionSelectedItemXmht_no
        {
            get { return _BottomCollectionSelectedItemXmht_no; }
            set
            {
                // The field is stored first, so the getter already returns the new item while
                // DataEntity is being updated.
                _BottomCollectionSelectedItemXmht_no = value;
                if (_BottomCollectionSelectedItemXmht_no != null)
                {
                    DataEntity.ht_id = _BottomCollectionSelectedItemXmht_no.xmht_id;
                    DataEntity.ht_mc = _BottomCollectionSelectedItemXmht_no.ht_mc;
                    DataEntity.ht_num = _BottomCollectionSelectedItemXmht_no.xmht_no;
                }
                else
                {
                    // A cleared selection writes empty strings rather than leaving the previous
                    // contract's id, name and number on the entity.
                    DataEntity.ht_id = string.Empty;
                    DataEntity.ht_mc = string.Empty;
                    DataEntity.ht_num = string.Empty;
                }
                // Only this property is announced; no DataEntity notification is raised here,
                // unlike the business-type and currency setters.
                RaisePropertyChanged("BottomCollectionSelectedItemXmht_no");

            }
        }
        private Model.BnshCodeEntity _BottomCollectionSelectedItemBnsh_yycd;
        /// <summary>
        /// 选中的业务类型
        /// </summary>
        public Model.BnshCodeEntity BottomCollectionSelectedItemBnsh_yycd
        {
            get { return _BottomCollectionSelectedItemBnsh_yycd; }
            set
            {
                // The field is set outside the try, so the selection is kept even when copying
                // into DataEntity throws. The exception is logged, and the notification below
                // still fires.
                _BottomCollectionSelectedItemBnsh_yycd = value;
                try
                {

                    if (_BottomCollectionSelectedItemBnsh_yycd != null)
                    {
                        // Maps bnshcode to bnsh_yycd, bnshname to bnsh_yy and zmcl to zm_type.
                        // Submit later writes bnsh_yy and zm_type into the save dictionary
                        // explicitly.
                        DataEntity.bnsh_yycd = _BottomCollectionSelectedItemBnsh_yycd.bnshcode;
                        DataEntity.bnsh_yy = _BottomCollectionSelectedItemBnsh_yycd.bnshname;
                        DataEntity.zm_type = _BottomCollectionSelectedItemBnsh_yycd.zmcl;
                    }
                    else
                    {
                        DataEntity.bnsh_yycd = string.Empty;
                        DataEntity.bnsh_yy = string.Empty;
                        DataEntity.zm_type = string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "绑定 bnsh_erp 实体对象属性时发生错误");
                }
                // Raises DataEntity rather than this property's own name, so bindings on the
                // entity's fields refresh after a business-type choice.
                RaisePropertyChanged("DataEntity");

            }
        }


        #endregion

        #region 属性--申报记录Tab Linq用属性

        /// <summary>
        /// 申报信息
        /// </summary>
        private ObservableCollection<Entities.ParentClass> _YqCollection = new ObservableCollection<Entities.ParentClass>();
        /// <summary>
        /// 申报信息
        /// </summary>
        public ObservableCollection<Entities.ParentClass> YqCollection
        {
            // Filled by Load_tables when tab 3 is selected.
            get { return _YqCollection; }
            set { _YqCollection = value; RaisePropertyChanged("YqCollection"); }
        }

        /// <summary>
        /// 申报信息
        /// </summary>
        private ObservableCollection<Entities.ParentClass> _DeclarationsCollection = new ObservableCollection<Entities.ParentClass>();
        /// <summary>
        /// 申报信息
        /// </summary>
        public ObservableCollection<Entities.ParentClass> DeclarationsCollection
        {
            // Filled by Load_tables when tab 2 is selected.
            get { return _DeclarationsCollection; }
            set { _DeclarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }

        /// <summary>
        /// 点击保函Tab 下申报记录将会显示的数据
        /// </summary>
        private ObservableCollection<Entities.ParentClass> _DeclarationsCollectionBG = new ObservableCollection<Entities.ParentClass>();
        /// <summary>
        /// 点击保函Tab 下申报记录将会显示的数据
        /// </summary>
        public ObservableCollection<Entities.ParentClass> DeclarationsCollectionBG
        {
            // Filled by Load_tables when tab 1 is selected. Load_tables updates the existing
            // instance through DataGridQuickUpdate.CopyCollection instead of assigning this
            // property.
            get { return _DeclarationsCollectionBG; }
            set { _DeclarationsCollectionBG = value; RaisePropertyChanged("DeclarationsCollectionBG"); }
        }
        #endregion

        #region 选项卡 属性
        /// <summary>
        /// 选项卡的索引值
        /// </summary>
        private int _TabSelectIndex;
        /// <summary>
        /// 选项卡的索引值
        /// </summary>
        public int TabSelectIndex
        {
            get { return _TabSelectIndex; }
            set
            {
                // Every assignment, including re-selecting the same tab, runs a synchronous query
                // before the change is announced. Indexes other than 1, 2 and 3 load nothing.
                _TabSelectIndex = value;
                Load_tables(_TabSelectIndex);
                RaisePropertyChanged("TabSelectIndex");
            }
        }
        #endregion

        #region ----属性--序时簿排序条件

        /// <summary>
        /// 用户提交哪个合同的时候 那个合同下的进行展示数据
        /// </summary>
        private string _xmht_no = string.Empty;
        /// <summary>
        /// 用户提交哪个合同的时候 那个合同下的进行展示数据
        /// </summary>
        public string xmht_no
        {
            get { return _xmht_no; }
            set { _xmht_no = value; RaisePropertyChanged("xmht_no"); }
        }

        private string _bnshcode = string.Empty;
        public string bnshcode
        {
            get { return _bnshcode; }
            set { _bnshcode = value; RaisePropertyChanged("bnshcode"); }
        }
        #endregion

        #region 属性 -币种ComboBox Bind 属性

        private ObservableCollection<Entities.CurrencyType> _bottomCollectionBZ;
        /// <summary>
        /// 币种
        /// </summary>
        public ObservableCollection<Entities.CurrencyType> BottomCollectionBZ
        {
            get { return _bottomCollectionBZ; }
            set
            {
                _bottomCollectionBZ = value;
                RaisePropertyChanged("BottomCollectionBZ");
            }
        }

        private Entities.CurrencyType _BottomCollectionSelectedItemBZ;
        /// <summary>
        /// 绑定币种类型
        /// </summary>
        public Entities.CurrencyType BottomCollectionSelectedItemBZ
        {
            get { return _BottomCollectionSelectedItemBZ; }
            set
            {
                _BottomCollectionSelectedItemBZ = value;
                // Copies bicode and biname into sh_bicode and sh_biname. Null clears both to empty
                // strings. Initial sets these fields directly, so this property is not set by
                // Initial.
                if (_BottomCollectionSelectedItemBZ != null)
                {
                    DataEntity.sh_bicode = _BottomCollectionSelectedItemBZ.bicode;
                    DataEntity.sh_biname = _BottomCollectionSelectedItemBZ.biname;
                }
                else
                {
                    DataEntity.sh_bicode = string.Empty;
                    DataEntity.sh_biname = string.Empty;
                }
                // Raises DataEntity so currency fields bound through the entity refresh.
                RaisePropertyChanged("DataEntity");
            }
        }
        #endregion

        #region 序时簿分页属性
        /// <summary>
        /// 当前页
        /// </summary>
        private int _PageCurrent = 1;
        /// <summary>
        /// 当前页
        /// </summary>
        public int PageCurrent
        {
            // Starts at 1 and is passed to the paging query in Load_tables. Changing it, or
            // PageSize, does not reload by itself; a reload happens on the next TabSelectIndex
            // assignment.
            get { return _PageCurrent; }
            set { _PageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }

        /// <summary>
        /// 页大小
        /// </summary>
        private int _PageSize = 200;
        /// <summary>
        /// 页大小
        /// </summary>
        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; RaisePropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        private int _NMax;
        /// <summary>
        /// 总页数
        /// </summary>
        public int NMax
        {
            // Receives the total out-value returned by QueryAndPagingGroupBy for whichever tab was
            // loaded last.
            get { return _NMax; }
            set { _NMax = value; RaisePropertyChanged("NMax"); }
        }



        /// <summary>
        /// 每页记录数下拉列表
        /// </summary>
        private IList<int> _PageSizeList = new List<int>();
        /// <summary>
        /// 每页记录数下拉列表
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily on the first read while empty, giving 50, 100, 200, 300 and 500;
                // the default PageSize of 200 is one of these.
                if (_PageSizeList.Count == 0)
                {
                    _PageSizeList.Add(50);
                    _PageSizeList.Add(100);
                    _PageSizeList.Add(200);
                    _PageSizeList.Add(300);
                    _PageSizeList.Add(500);
                }
                return _PageSizeList;
            }
            set { _PageSizeList = value; RaisePropertyChanged("PageSizeList"); }
        }


        /// <summary>
        /// 申报排序
        /// </summary>
        private string _DeclarationSorting;
        /// <summary>
        /// 申报排序
        /// </summary>
        public string DeclarationSorting
        {
            get { return _DeclarationSorting; }
            // Raises no change notification, so bindings do not see assignments made in code.
            set { _DeclarationSorting = value; }
        }
        #endregion


            
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddCantExchangeEarningsVM()
        {
            try
            {
                // Table, entity and key names are set first because the metadata load below and
                // later Initial and Submit calls read them.
                TableName = "bnsh_erp";
                EntityName = "bnsh_erp";
                KeyFiled = "sb_id";
                // _filedsInfo maps field names to format metadata; LostFocusAction looks it up by
                // ht_wbkw_bl and by the sending TextBox's name.
                _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "bnsh_erp");
                //加载合同下拉列表
                BottomCollectionWS = new ObservableCollection<Entities.WM.RiskControlEntities.xmht>(_bizLogic.QueryData<xmht>("SELECT [xmht_id],[xmht_no],[ht_mc] from [xmht] WHERE ERP_PAR_State=0"));
                //业务类型和种类
                BottomCollectionshCodeWS = new ObservableCollection<Model.BnshCodeEntity>(_bizLogic.QueryData<Model.BnshCodeEntity>("SELECT bnsh_erp.bnsh_yycd,bnsh_erp.bnsh_yy,bnsh_erp.zm_type,code.bnshname,code.bnshcode FROM bnsh_erp LEFT JOIN(SELECT code.[bnshname],[bnshcode] FROM code WHERE [bnshtype]='业务类型') code ON code.bnshcode = bnsh_erp.bnsh_yycd WHERE ERP_PAR_State = 0"));

                //加载BZ
                this.BottomCollectionBZ = new ObservableCollection<Entities.CurrencyType>(GlobalSystemParam.BiCodeList);
            }
            catch (Exception ex)
            {
                // All three lists load inside one try, so a failure in an early query leaves the
                // later collections null. The constructor logs the error and does not throw.
                CommonFunctions.WriteExceptionLog(ex, "加载下拉列表数据时发生错误");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 失去焦点时计算收汇比例
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is created each time the getter runs.
                return new RelayCommand<ExCommandParameter>(this.LostFocusAction);
            }
        }

        #endregion

        #region 重新Initial方法
        /// <summary>
        /// 初始化列名及数据
        /// </summary>
        public override void Initial()
        {
            // Column names are read here so that Submit's GetDataDic call can build the save
            // dictionary from them.
            listColNames = _bizLogic.GetTableColNames(this.TableName);

            //初始添加记录状态  
            _isInital = true;
            // A fresh error entity clears flags left from an earlier validation when the dialog is
            // reused.
            ErrorEntity = new Model.bnsh_erpErrorEntity();

            #region 列名及数据
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                // Takes the first row matching KeyFiled=KeyValue. If no row matches, indexing [0]
                // throws, and Initial has no catch.
                DataEntity = _bizLogic.QueryEntityByColum<bnsh_erp>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            //节点需要添加一条数据的记录
            else
            {
                if (DataEntity != null)
                {
                    // For a new entry the existing instance is reused and reset through
                    // ResetDataEntiyValue with continueFields, so bindings keep the same object.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                else
                {
                    DataEntity = new Entities.WM.RiskControlEntities.bnsh_erp();
                }
                // New records default to currency name USD and code 001, written straight to the
                // entity rather than through BottomCollectionSelectedItemBZ.
                DataEntity.sh_biname = "USD";
                DataEntity.sh_bicode = "001";
            }
            _isInital = false;
            #endregion

        }
        #endregion

        #region 保存并关闭 不关闭和保存新增 运作方式项目 登记方法

        /// <summary>
        /// 保存事件实现
        /// </summary>
        protected override void Submit()
        {
            try
            {

                // The dictionary is built from DataEntity using the column list loaded in Initial.
                Dictionary<string, object> dic = GetDataDic(DataEntity, listColNames);
                // Captured before a new key is generated, so the event below receives an empty key
                // for an insert and the existing key for an update. Listeners can tell the two
                // apart this way.
                string isNewRowKeyValue = this.KeyValue;
                bnsh_erp baseinfoEntityForMethod;
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // The same GUID goes into KeyValue, the entity and the dictionary so all three
                    // agree. A second Submit on the same dialog then takes the update branch.
                    this.KeyValue = Guid.NewGuid().ToString();
                    this.DataEntity.SetPrimaryKeyValue(this.KeyValue);
                    dic[this.KeyFiled] = this.KeyValue;
                    // These keys are set from the entity's current values so the insert carries
                    // the contract, currency, business-type name and zm_type regardless of what
                    // GetDataDic produced.
                    dic["ht_id"] = DataEntity.ht_id;
                    dic["sh_bicode"] = DataEntity.sh_bicode;
                    dic["bnsh_yy"] = DataEntity.bnsh_yy;
                    dic["zm_type"] = DataEntity.zm_type;

                    _bizLogic.InsertData(dic, this.TableName);
                    baseinfoEntityForMethod = ETRIMP_Common.CommonFunctions.GetCopyObject(DataEntity);
                }
                else
                {
                    // For an update only the key, ht_id, bnsh_yy and zm_type are rewritten; the
                    // row is matched on KeyFiled.
                    dic[this.KeyFiled] = this.KeyValue;
                    dic["ht_id"] = DataEntity.ht_id;
                    dic["bnsh_yy"] = DataEntity.bnsh_yy;
                    dic["zm_type"] = DataEntity.zm_type;

                    _bizLogic.UpdateData(dic, this.TableName, this.KeyFiled);
                    baseinfoEntityForMethod = ETRIMP_Common.CommonFunctions.GetCopyObject(DataEntity);
                }
                // The object from GetCopyObject, not DataEntity itself, is added to ChangedDatas
                // and sent with the event. This only happens when the insert or update did not
                // throw.
                base.ChangedDatas.Add(baseinfoEntityForMethod);
                this.RaiseChangedDatasChangedEvent(new CollectionChangedEventArgs(baseinfoEntityForMethod, isNewRowKeyValue));
            }
            catch (Exception ex) { CommonFunctions.WriteExceptionLog(ex, "绑定 bnsh_erp 实体对象属性时发生错误"); }
        }
        #endregion 保存并关闭 不关闭和保存新增 运作方式项目 登记方法
        #region 完善检验方法
        /// <summary>
        /// 进行检查操作
        /// </summary>
        protected override void CheckAllValue()
        {
            #region 预载载入加载必填项

            // A new error entity per check means each run starts with no flags set.
            ErrorEntity = new Model.bnsh_erpErrorEntity();
            //这个是选项卡1  必填项  和边界自己填写
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            #endregion

            #region 合同金额校验

            // Skipped when no contract is selected. Example: je 1000 with ysh_yb_amt 600 and
            // wsh_yb_amt 500 gives 1100 > 1000, so both amount fields are flagged. A sum equal to
            // je passes.
            if (BottomCollectionSelectedItemXmht_no != null)
            {
                if (BottomCollectionSelectedItemXmht_no.je < (DataEntity.ysh_yb_amt + DataEntity.wsh_yb_amt))
                {
                    // Adds "bnshcode" to DataGridOneItemsSource alongside the two error flags.
                    this.DataGridOneItemsSource.Add("bnshcode");
                    ErrorEntity.ysh_yb_amt = true;
                    ErrorEntity.wsh_yb_amt = true;
                }
            }

            #endregion

        }



        #endregion
        #region 序时簿 调用方法 分页排序查询将其结果放到序时簿节点中

        /// <summary>
        /// 根据选项卡索引刷新数据
        /// </summary>
        /// <param name="v"></param>
        private void Load_tables(int v)
        {
            // Any query or dispatch failure is logged, and the bound collections keep their
            // previous contents.
            try
            {
                ObservableCollection<Entities.ParentClass> list = new ObservableCollection<Entities.ParentClass>();
                // Starts at 0 and is overwritten by the paging query's out parameter before NMax
                // is set.
                int total = 0;
                if (v == 1)
                {
                    //合同记录
                    ObservableCollection<Entities.WM.RiskControlEntities.xmht> ListNodeWork = new ObservableCollection<Entities.WM.RiskControlEntities.xmht>(_bizLogic.QueryData<Entities.WM.RiskControlEntities.xmht>("SELECT TOP 1 * FROM xmht where xmht_id = '" + EscapeSqlValue(this.DataEntity.ht_id) + "';"));
                    // When no contract row is found, xmht_DataEntity keeps whatever it held
                    // before.
                    if (ListNodeWork.Count > 0)
                    {
                        xmht_DataEntity = ListNodeWork[0];
                        // bi_dm is overwritten with 001 on the loaded contract regardless of its
                        // stored value.
                        xmht_DataEntity.bi_dm = "001";
                    }
                    //保函记录
                    list = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.xmht_bgb>
                        ("SELECT * FROM xmht_bgb", InputCollection(), null, PageSize, PageCurrent, out total, null));
                    // Invoke runs the update synchronously on the UI thread, so the bound
                    // collection is changed there and this method waits until it is done.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection(DeclarationsCollectionBG, list);
                        NMax = total;
                    }), new object[0]);
                }
                else if (v == 2)
                {
                    //加载申报记录   
                    list = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.fbht>
                        ("SELECT * FROM fbht", InputCollection(), null, PageSize, PageCurrent, out total, null));
                    // Same flow as tab 1 for fbht rows, without the single-contract lookup.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection(DeclarationsCollection, list);
                        NMax = total;
                    }), new object[0]);
                }
                else if (v == 3)
                {
                    //应收汇
                    list = new ObservableCollection<Entities.ParentClass>(_bizLogic.QueryAndPagingGroupBy<Entities.WM.RiskControlEntities.xmht_yqb>
                     ("SELECT * FROM xmht_yqb", InputCollection(), null, PageSize, PageCurrent, out total, null));
                    // Same flow for xmht_yqb rows, filling YqCollection.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataGridQuickUpdate.CopyCollection(YqCollection, list);
                        NMax = total;
                    }), new object[0]);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "绑定 bnsh_erp 实体对象属性时发生错误");
            }

        }



        /// <summary>
        /// 查询条件
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            StringBuilder strWhere = new StringBuilder();

            // Returns two spaces followed by the escaped ht_id. Example: ht_id a'b gives "  a''b".
            // A null ht_id gives just the two spaces, because concatenating null adds nothing.
            strWhere.Append("  "+ EscapeSqlValue(DataEntity.ht_id)+"");
            return strWhere.ToString();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion


        #region 命令方法

        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="param"></param>
        private void LostFocusAction(ExCommandParameter param)
        {
            try
            {
                // Non-TextBox senders are ignored entirely.
                if (param.Sender is TextBox)
                {
                    TextBox sender = (TextBox)param.Sender;
                    string oldValue = string.Empty;
                    // The ratio is recalculated only when the sender is the wsh_bl or wsh_yb_amt
                    // box.
                    if (sender.Name.Equals("wsh_bl") || sender.Name.Equals("wsh_yb_amt"))
                    {
                        // When wsh_yb_amt is zero or negative, wsh_bl is left unchanged.
                        if (DataEntity.wsh_yb_amt > 0)
                        {
                            // wsh_bl is the unreceived share as a percentage, rounded to 5
                            // decimals. Example: wsh 300 and ysh 700 give 30000 / 1000 = 30.
                            DataEntity.wsh_bl = Math.Round((DataEntity.wsh_yb_amt * 100) / (DataEntity.wsh_yb_amt + DataEntity.ysh_yb_amt), 5);
                            // The value is reformatted with the ht_wbkw_bl metadata. If the text
                            // differs from the raw value, it is parsed back so the stored ratio
                            // matches the configured precision.
                            oldValue = base.FormatDecimal(DataEntity.wsh_bl.ToString(), _filedsInfo["ht_wbkw_bl"]);
                            if (!oldValue.Equals(DataEntity.wsh_bl.ToString()))
                            {
                                DataEntity.wsh_bl = CommonFunctions.ToDecimal(oldValue);
                            }
                        }
                    }
                    // Execution continues past this line only for TextChangedEventArgs; for any
                    // other event args the method stops here, after the ratio step.
                    if (param.EventArgs.GetType() != typeof(TextChangedEventArgs))
                        return;
                    // Looks up metadata by the TextBox's name. A name missing from _filedsInfo
                    // throws, and the exception is logged below.
                    SetFormatValue(DataEntity, sender, _filedsInfo[sender.Name]);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the binding that raised the command is
                // not interrupted.
                CommonFunctions.WriteExceptionLog(ex, "命令操作发生错误");
            }
        }

        #endregion

    }
}
