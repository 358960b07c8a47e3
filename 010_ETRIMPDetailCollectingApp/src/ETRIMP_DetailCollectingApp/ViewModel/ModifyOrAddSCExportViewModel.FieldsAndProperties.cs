/*
 * Holds the bound state for a form that edits or adds one export record, held in _dataEntity as an
 * hwcksb_info. Most setters write their value straight into that record, so the record has to
 * exist before the view pushes any value. The two company-code properties share a pattern. Four or
 * more typed characters call QueryBottomCollection to fill a suggestion table, and shorter input
 * closes the list. Typing also blanks the matching name fields, except while a saved record is
 * being loaded (_isInital) or when the value came from a popup. The constructor builds the logic
 * objects and calls Initialization(this), then loads the field dictionary, the currency list and
 * the business type codes.
 */
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Data;
using ElraDor.Helper;
using Entities;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.Model;
using DetailEntities.SC;
using ElraDor.Interactivity;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ModifyOrAddSCExportViewModel : AddUpdBaseVM
    {
        #region 全局变量

        /// <summary>
        /// 主表编号
        /// </summary>
        private string sccode;

        /// <summary>
        /// 数据业务逻辑
        /// </summary>
        private readonly TorvoNix.DataBizLogic BusinessLogic;

        /// <summary>
        /// 明细采集业务逻辑
        /// </summary>
        private DradaZo.DetailCollectionBizLogic displayData;


        /// <summary>
        /// Filled in the constructor with a fixed list of 24 detail field names.
        /// </summary>
        private List<string> continueFields;
        /// <summary>
        /// 变量(是否为暂缓)
        /// </summary>
        private bool isZhanHuanBtnEnable;

        /// <summary>
        /// 是否从弹窗返回值.(企业代码)
        /// </summary>
        public bool _isGetPopValueCmcode = false;

        /// <summary>
        /// 是否从弹窗返回值.(申报企业代码)
        /// </summary>
        public bool _isGetPopValueSbCmcode = false;

        /// <summary>
        /// 清单年.
        /// </summary>
        public static string sbjzMonth;

        /// <summary>
        /// 清单月.
        /// </summary>
        public static string sbjzDay;

        /// <summary>
        /// Created empty in the constructor.
        /// </summary>
        private ObservableCollection<string> _cmcodeHints;

        private ObservableCollection<string> _sbCmcodeHints;

        private DataRow _selectedDataRow;

        #endregion

        #region 公有属性

        /// <summary>
        /// 商品服务信息实体类
        /// </summary>
        private hwcksb_info _dataEntity;

        /// <summary>
        /// 免表企业信息出口是否填写正确
        /// </summary>
        private SCExportIsErrorEntity _ErroEntity;

        /// <summary>
        /// 变量(是否是断点追加)
        /// </summary>
        private bool isInital;

        /// <summary>
        /// 变量(是否是申报)
        /// </summary>
        private bool _isDeclare;

        /// <summary>
        /// When true, the company-code setters skip suggestions and name clearing, and the
        /// BusinessType setter rebuilds its check marks from the stored ywlx_type.
        /// </summary>
        public bool _isInital
        {
            get { return this.isInital; }
            set { this.isInital = value; }
        }

        public bool isDeclare
        {
            get { return this._isDeclare; }
            set { this._isDeclare = value; }
        }

        /// <summary>
        /// Target of the write-through setters below. They dereference _dataEntity directly, so it
        /// must be assigned before any of them runs, or they throw NullReferenceException.
        /// </summary>
        public hwcksb_info DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged(nameof(DataEntity)); }
        }

        public SCExportIsErrorEntity ErroEntity
        {
            get { return this._ErroEntity; }
            set { _ErroEntity = value; RaisePropertyChanged(nameof(ErroEntity)); }
        }

        #region 企业代码属性
        /// <summary>
        /// 底部推荐列表是否展示
        /// </summary>
        private bool _isBottomListOpenCmcode = false;
        /// <summary>
        /// Closed by CmcodeText when fewer than four characters are typed, and by
        /// IsBottomClickCommandSbCmcode.
        /// </summary>
        public bool IsBottomListOpenCmcode
        {
            get
            {
                return _isBottomListOpenCmcode;
            }
            set
            {
                _isBottomListOpenCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenCmcode");
            }
        }
        /// <summary>
        /// Starts as an empty DataTable from the constructor, so a binding never sees null before
        /// the first query.
        /// </summary>
        private DataTable _BottomCollectionCmcode;

        /// <summary>
        /// 底部推荐列表中的集合
        /// </summary>
        public DataTable BottomCollectionCmcode
        {
            get
            {
                return _BottomCollectionCmcode;
            }
            set
            {
                _BottomCollectionCmcode = value;
                this.RaisePropertyChanged("BottomCollectionCmcode");
            }
        }

        private DataRowView _BottomCollectionSelectedItemCmcode;
        /// <summary>
        /// 选中的底部列表集合
        /// </summary>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get
            {
                return _BottomCollectionSelectedItemCmcode;
            }
            set
            {
                _BottomCollectionSelectedItemCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemCmcode");
            }
        }

        /// <summary>
        /// 企业代码
        /// </summary>
        private string _CmcodeText;
        /// <summary>
        /// Writes to cmcode on every set, even while loading or after a popup pick. Only the
        /// suggestion lookup and the name/address clearing are guarded.
        /// </summary>
        public string CmcodeText
        {
            get { return _CmcodeText; }
            set
            {
                _CmcodeText = value;
                this._dataEntity.cmcode = value;
                // Both flags must be false for the typing behaviour to run. During load or a popup
                // return, the company name and address that came with the code are kept.
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // Expects a non-null value, since Length is read directly. For example, "123"
                    // closes the list, while "1234" queries suggestions for that prefix.
                    if (value.Length < 4)
                    {
                        this.IsBottomListOpenCmcode = false;
                    }
                    else
                    {
                        QueryBottomCollection(nameof(this.CmcodeText), value);
                    }
                    // Any typed change blanks the name and address, so they cannot stay paired
                    // with a code they no longer match.
                    this._dataEntity.cmname = string.Empty;
                    this._dataEntity.cmaddress = string.Empty;
                }
                this.RaisePropertyChanged("CmcodeText");
            }
        }

        #endregion

        #region 申报企业代码属性


        /// <summary>
        /// 底部推荐列表是否展示
        /// </summary>
        private bool _isBottomListOpenSbCmcode = false;
        /// <summary>
        /// Closed by SbCmcodeText when fewer than four characters are typed, and by
        /// IsBottomClickCommandCmcode.
        /// </summary>
        public bool IsBottomListOpenSbCmcode
        {
            get
            {
                return _isBottomListOpenSbCmcode;
            }
            set
            {
                _isBottomListOpenSbCmcode = value;
                this.RaisePropertyChanged("IsBottomListOpenSbCmcode");
            }
        }
        /// <summary>
        /// Starts as an empty DataTable from the constructor.
        /// </summary>
        private DataTable _BottomCollectionSbCmcode;

        /// <summary>
        /// 底部推荐列表中的集合
        /// </summary>
        public DataTable BottomCollectionSbCmcode
        {
            get
            {
                return _BottomCollectionSbCmcode;
            }
            set
            {
                _BottomCollectionSbCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSbCmcode");
            }
        }

        private DataRowView _BottomCollectionSelectedItemSbCmcode;
        /// <summary>
        /// 选中的底部列表集合
        /// </summary>
        public DataRowView BottomCollectionSelectedItemSbCmcode
        {
            get
            {
                return _BottomCollectionSelectedItemSbCmcode;
            }
            set
            {
                _BottomCollectionSelectedItemSbCmcode = value;
                this.RaisePropertyChanged("BottomCollectionSelectedItemSbCmcode");
            }
        }
        #endregion

        #region 计划进出境日期属性


        /// <summary>
        /// 计划进出境日期
        /// </summary>
        DateTime? _JxsDate;
        /// <summary>
        /// Null is stored in the record as 1900-01-01. Any year up to 1900 shows as empty in the
        /// property.
        /// </summary>
        public DateTime? JxsDate
        {
            get
            {
                return _JxsDate;
            }
            set
            {
                _JxsDate = value;
                if (value.HasValue)
                {
                    // Only the displayed value is cleared here; the record still receives the date
                    // that was passed in. For example, 1900-01-01 gives a null JxsDate and
                    // jxs_date = 1900-01-01. A date in 1899 is kept in jxs_date as given.
                    if (value.Value.Year <= 1900)
                    {
                        _JxsDate = null;
                    }
                    _dataEntity.jxs_date = value.Value;
                }
                else
                {
                    // Storing 1900-01-01 for null means that reading the record back through this
                    // setter yields null again, because of the year check above.
                    _dataEntity.jxs_date = new DateTime(1900, 1, 1);
                }

                RaisePropertyChanged("JxsDate");
            }
        }
        /// <summary>
        /// 联检日期
        /// </summary>
        DateTime? _LjDate;
        /// <summary>
        /// Same null-to-1900-01-01 mapping as JxsDate but without the year check, so a 1900-01-01
        /// value set here is shown as a real date.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return this._LjDate; }
            set
            {
                this._LjDate = value;
                if (value.HasValue)
                {
                    _dataEntity.lj_date = value.Value;
                }
                else
                {
                    _dataEntity.lj_date = new DateTime(1900, 1, 1);
                }

                RaisePropertyChanged("TextLjDate");
            }
        }
        #endregion

        #region 申报企业代码属性
        /// <summary>
        /// 申报企业代码
        /// </summary>
        private string _SbCmcodeText;
        /// <summary>
        /// Mirrors CmcodeText for the declaring company. It writes sbqy_code on every set and, when
        /// not loading and not from a popup, clears only sbqy_name.
        /// </summary>
        public string SbCmcodeText
        {
            get { return _SbCmcodeText; }
            set
            {
                _SbCmcodeText = value;
                this._dataEntity.sbqy_code = value;
                // _isGetPopValueSbCmcode is separate from the company-code flag, so a popup pick
                // on one field does not suppress typing behaviour on the other.
                if (!_isInital && !_isGetPopValueSbCmcode)
                {
                    if (value.Length < 4)
                    {
                        this.IsBottomListOpenSbCmcode = false;
                    }
                    else
                    {
                        QueryBottomCollection(nameof(this.SbCmcodeText), value);
                    }
                    this._dataEntity.sbqy_name = string.Empty;
                }
                this.RaisePropertyChanged("SbCmcodeText");
            }
        }

        #endregion

        #region 币制属性

        /// <summary>
        /// 币制下拉框集合
        /// </summary>
        ObservableCollection<CurrencyType> _BottomCollectionBicode;
        public ObservableCollection<CurrencyType> BottomCollectionBicode
        {
            get
            {

                return _BottomCollectionBicode;
            }
            set
            {
                _BottomCollectionBicode = value;
                this.RaisePropertyChanged("BottomCollectionBicode");
            }
        }

        /// <summary>
        /// 币制下拉框所选择项
        /// </summary>
        CurrencyType _BottomCollectionSelectedItemBicode;
        /// <summary>
        /// Only a null selection touches the record here. It resets bicode to empty and total_value
        /// to 0, so an amount never stays without a currency. A non-null selection is not written
        /// to bicode by this setter.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get
            {
                return _BottomCollectionSelectedItemBicode;
            }
            set
            {
                _BottomCollectionSelectedItemBicode = value;
                if (this._BottomCollectionSelectedItemBicode == null)
                {
                    this._dataEntity.bicode = string.Empty;
                    _dataEntity.total_value = 0;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }
        #endregion

        #region 业务类别下拉框

        /// <summary>
        /// 业务类别
        /// </summary>
        private string _BusinessType;
        /// <summary>
        /// Works in three cases. An empty value clears every selection. A value set while loading
        /// restores check marks from the record. Any other value is stored without touching the
        /// checks.
        /// </summary>
        public string BusinessType
        {
            get { return _BusinessType; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Also unchecks every code in BusinessTypeCodes, so the list matches the
                    // now-empty selection.
                    selectedBusinessTypes.Clear();
                    this._dataEntity.ywlx_name = string.Empty;
                    foreach (BusinessTypeCode item in BusinessTypeCodes)
                    {
                        item.IsCheck = false;
                    }
                }
                else if (_isInital)
                {
                    // Reads ywlx_type before the assignment further down overwrites it, so this
                    // step sees the value already in the record. "A,B" checks the codes whose
                    // value is A or B. Four or more comma-separated parts restore nothing.
                    string[] busineName = this._dataEntity.ywlx_type.Split(',');
                    if (busineName.Length <= 3)
                    {
                        foreach (string name in busineName)
                        {
                            IEnumerable<BusinessTypeCode> codes = BusinessTypeCodes.Where(p => p.BusinessTypeCodeValue == name);
                            // Only the first code with a matching value is added and checked.
                            // Names with no match are skipped silently.
                            if (codes.Count() > 0)
                            {
                                selectedBusinessTypes.Add(codes.First());
                                codes.First().IsCheck = true;
                            }
                        }
                    }
                }

                // Keeps the record and the backing field equal in all three cases, including null
                // or empty.
                this._dataEntity.ywlx_type = value;
                _BusinessType = value;
                this.RaisePropertyChanged("BusinessType");
            }
        }

        /// <summary>
        /// 业务类别集合
        /// </summary>
        ObservableCollection<BusinessTypeCode> _BusinessTypeCodes;
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get
            {
                return this._BusinessTypeCodes;
            }
            set
            {
                _BusinessTypeCodes = value;
                this.RaisePropertyChanged("BusinessTypeCodes");
            }
        }
        /// <summary>
        /// Created empty in the constructor. It is filled only by the loading branch of
        /// BusinessType and emptied by its empty-value branch.
        /// </summary>
        IList<BusinessTypeCode> selectedBusinessTypes;

        /// <summary>
        /// 业务类别选中项
        /// </summary>
        BusinessTypeCode _BusinessTypeCodesSelected;
        public BusinessTypeCode BusinessTypeCodesSelected
        {
            get { return this._BusinessTypeCodesSelected; }
            set
            {

                this._BusinessTypeCodesSelected = value;
                this.RaisePropertyChanged("BusinessTypeCodesSelected");
            }
        }


        #endregion

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public ModifyOrAddSCExportViewModel()
        {
            // Every collection and logic object is created before Initialization(this) runs, so
            // none of them is null at that point.
            sccode = string.Empty;
            BusinessLogic = new TorvoNix.DataBizLogic();
            displayData = new DradaZo.DetailCollectionBizLogic();
            _cmcodeHints = new ObservableCollection<string>();
            _sbCmcodeHints = new ObservableCollection<string>();
            _BottomCollectionCmcode = new DataTable();
            _BottomCollectionSbCmcode = new DataTable();
            _BottomCollectionBicode = new ObservableCollection<CurrencyType>();
            _BusinessType = "";
            selectedBusinessTypes = new List<BusinessTypeCode>();

            Initialization(this);

            // Uses a fresh DetailCollectionBizLogic rather than displayData to load the
            // "SCHGsbnew.json" entry under "script".
            _filedsInfo = new DradaZo.DetailCollectionBizLogic().LoadEntitiesDictionary("script", "SCHGsbnew.json");


            continueFields = new List<string> { "xsdw", "yssdw", "cydw", "zydw", "djdw", "spdj", "countryc", "dcountry", "salamount",
                                                "saltotlamount", "salxh", "modle_spec", "single_weight", "yclq", "jymodelp" ,
                                                "ckpzhm","f02","f03","f04","f05","f06","f13","zhishu1","zhishu2"};


            // Replaces the empty collection created above through the property setter, so the
            // change notification reaches any existing binding.
            BottomCollectionBicode = new ObservableCollection<CurrencyType>(BusinessLogic.QueryData<CurrencyType>("GetCurrencyType"));

            // Wraps GlobalSystemParam.CollectionYwlx in a new ObservableCollection through the
            // property setter. The BusinessType setter later sets IsCheck on these items.
            this.BusinessTypeCodes = new System.Collections.ObjectModel.ObservableCollection<Entities.BusinessTypeCode>(ETRIMP_Common.GlobalSystemParam.CollectionYwlx);
        }

        #region 失去焦点命令
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                });
            }
        }
        #endregion

        #region 企业代码命令

        /// <summary>
        /// 企业代码下拉数据
        /// </summary>
        public ICommand IsBottomClickCommandCmcode
        {
            get
            {
                // Picking in the company-code list closes the declaring-company list, so the two
                // suggestion lists are not open together. A new command is built on every get.
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    this.IsBottomListOpenSbCmcode = false;
                });
            }
        }

        #endregion

        #region 申报企业代码命令

        /// <summary>
        /// 申报企业代码下拉数据
        /// </summary>
        public ICommand IsBottomClickCommandSbCmcode
        {
            get
            {
                // Mirror of the command above: acting on the declaring-company list closes the
                // company-code list.
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    this.IsBottomListOpenCmcode = false;
                });
            }
        }

        #endregion
    }
}
