using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using DetailEntities.WM;
using Entities;
using ElraDor.WPFWindow;
using EvmeBex;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
        #region Private properties
        private DetailCollectionBizLogic _detailCollectionBiz = new DetailCollectionBizLogic();
        private Boolean _isTslEnabled;
        private string _queryText = string.Empty;
        private DataRow _selectedBusinessTypeCode;
        private string _businessTypeText;
        public string tzcmcode = string.Empty;
        private List<string> _missingColumns;
        private DataTable _dtCmcode;
        private DataTable _dtCmdy;
        private DataTable _dtSlInfo;
        private DataBizLogic _db = new DataBizLogic();
        private PurchaseDetailDeclarationEntity _dataEntity;
        private DetailCollectionBizLogic _getPopValueBiz = new DetailCollectionBizLogic();
        private string _businessType = "";
        private ObservableCollection<BusinessTypeCode> _businessTypes;
        private BusinessTypeCode _businessTypeSelected;
        private bool _dpcodeIsEnabled;
        private ObservableCollection<dpcode_info> _dpcodeTypes;
        private dpcode_info _dpcodeTypeSelected;
        public bool _isGetPopValueCmcode;
        private bool _isBottomListOpenCmcode;
        private DataTable _bottomCollectionCmcode = new DataTable();
        private DataRowView _bottomCollectionSelectedItemCmcode;
        private string _cmcodeText;
        private WMImportIsErrorEntity _erroEntity;
        private DateTime? _kpdate;
        #endregion
        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is tsl enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is tsl enabled; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsTslEnabled { get => _isTslEnabled; set { _isTslEnabled = value; RaisePropertyChanged(nameof(IsTslEnabled)); } }
        
        public bool _isInital { get; set; }
        public bool isDeclare { get; set; }
        
        /// <summary>
        /// Gets or sets the cmcode types.
        /// </summary>
        /// <value>
        /// The cmcode types.
        /// </value>
        public DataTable DtCmcode
        {
            get 
            {
                // The code list is queried once, on first read, then cached; assigning through the
                // setter replaces the cache without a query or change notice.
                if (_dtCmcode == null)
                {
                    _dtCmcode = (DataTable)this.Execute("CommonQueryActivity",
                              new string[] { "isSys", "isSysParam", "brepcode" },
                              new object[] { false, false, string.Empty });
                }
                return _dtCmcode; 
            }
            set { _dtCmcode = value; }
        }
        /// <summary>
        /// Gets or sets the cmdy types.
        /// </summary>
        /// <value>
        /// The cmdy types.
        /// </value>
        public DataTable DtCmdy
        {
            get { return _dtCmdy; }
            set { _dtCmdy = value; }
        }

        /// <summary>
        /// Gets or sets the dt sl information.
        /// </summary>
        /// <value>
        /// The dt sl information.
        /// </value>
        public DataTable DtSlInfo
        {
            get
            {
                // Fetched once on first read and reused after that.
                if (_dtSlInfo == null)
                {
                    _dtSlInfo = (DataTable)_db.Execute("GetColumnWidthActivity", "cbase_info", "Sl");
                }
                return _dtSlInfo;
            }
            set { _dtSlInfo = value; }
        }

        /// <summary>
        /// Gets or sets the data entity.
        /// </summary>
        /// <value>
        /// The data entity.
        /// </value>
        public PurchaseDetailDeclarationEntity DataEntity 
        {   get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged(nameof(DataEntity)); }
        }

        /// <summary>
        /// Gets or sets the business type.
        /// </summary>
        /// <value>
        /// The business type.
        /// </value>
        public string BusinessType            //以TypeCode显示
        {
            get { return _businessType; }
            // DataEntity and BusinessTypeCodes must already be set before this setter runs, or it
            // throws.
            set
            {
                // A non-empty value clears the stored list and unticks every business type, so the
                // ticks never disagree with a newly typed code.
                if (StringExtension.IsNotEmptyAndNotNull(value))
                {
                    DataEntity.jyjgtype = string.Empty;
                    foreach (BusinessTypeCode t in BusinessTypeCodes)
                    {
                        SelectBusinessTypeItem(t, false);
                    }
                }
                else if (_isInital)
                {
                    // Split reads the previously stored list before line 161 overwrites it, so
                    // this must stay ahead of that assignment.
                    string[] temp = DataEntity.jyjgtype.Split(','); //加载选中的业务类型
                    // Stored selections are re-ticked only when there are at most three; a longer
                    // list is skipped and nothing is ticked.
                    if (temp.Length <= 3)
                    {
                        foreach (var item in temp)
                        {
                            var businessTypeCodes = from businessTypeCode in BusinessTypeCodes
                                                    where businessTypeCode.TypeCode == item
                                                    select businessTypeCode;

                            // Codes in the stored list that match no known type are ignored.
                            if (businessTypeCodes.Count() > 0)
                            {
                                SelectBusinessTypeItem(businessTypeCodes.First(), true);
                            }
                        }
                    }
                }

                // Both branches end by writing the incoming value, so during initialization the
                // stored list is replaced with the empty value once the ticks are set.
                DataEntity.jyjgtype = value;
                _businessType = value;

                RaisePropertyChanged(nameof(BusinessType));
            }
        }

        /// <summary>
        /// Gets or sets the type of the business type codes.
        /// </summary>
        /// <value>
        /// The type of the business type codes.
        /// </value>
        public ObservableCollection<BusinessTypeCode> BusinessTypeCodes
        {
            get { return _businessTypes; }
            set { _businessTypes = value; RaisePropertyChanged(nameof(BusinessTypeCodes)); }
        }
        /// <summary>
        /// Gets or sets the type of the business type codes selected.
        /// </summary>
        /// <value>
        /// The type of the business type codes selected.
        /// </value>
        public BusinessTypeCode BusinessTypeCodesSelected { get => _businessTypeSelected; set { _businessTypeSelected = value; RaisePropertyChanged(nameof(BusinessTypeCodesSelected)); } }


        /// <summary>
        /// Gets or sets the dpcode is enabled.
        /// </summary>
        /// <value>
        /// The dpcode is enabled.
        /// </value>
        public bool DpcodeIsEnabled
        {
            get { return _dpcodeIsEnabled; }
            set { _dpcodeIsEnabled = value; RaisePropertyChanged(nameof(DpcodeIsEnabled)); }
        }

        /// <summary>
        /// Gets or sets the type of the dpcode types.
        /// </summary>
        /// <value>
        /// The type of the dpcode types.
        /// </value>
        public ObservableCollection<dpcode_info> DpcodeTypeCodes
        {
            get { return _dpcodeTypes; }
            set { _dpcodeTypes = value; RaisePropertyChanged(nameof(DpcodeTypeCodes)); }
        }
        /// <summary>
        /// Gets or sets the type of the dpcode types selected.
        /// </summary>
        /// <value>
        /// The type of the dpcode types selected.
        /// </value>
        public dpcode_info DpcodeTypeCodesSelected
        {
            get { return _dpcodeTypeSelected; }
            set
            {
                _dpcodeTypeSelected = value;
                // Clearing the department selection stores an empty code rather than leaving the
                // previous one on the record.
                if (value == null) DataEntity.dpcode = string.Empty;
                else DataEntity.dpcode = DpcodeTypeCodesSelected.st_code;
                RaisePropertyChanged(nameof(DpcodeTypeCodesSelected));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is bottom list open cmcode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is bottom list open cmcode]; otherwise, <c>false</c>.
        /// </value>
        public bool IsBottomListOpenCmcode
        {
            get { return _isBottomListOpenCmcode; }
            set { _isBottomListOpenCmcode = value; RaisePropertyChanged(nameof(IsBottomListOpenCmcode)); }
        }

        /// <summary>
        /// Gets or sets the bottom collection cmcode.
        /// </summary>
        /// <value>
        /// The bottom collection cmcode.
        /// </value>
        public DataTable BottomCollectionCmcode
        {
            get { return _bottomCollectionCmcode; }
            set { _bottomCollectionCmcode = value; RaisePropertyChanged(nameof(BottomCollectionCmcode)); }
        }

        /// <summary>
        /// Gets or sets the bottom collection selected item cmcode.
        /// </summary>
        /// <value>
        /// The bottom collection selected item cmcode.
        /// </value>
        public DataRowView BottomCollectionSelectedItemCmcode
        {
            get { return _bottomCollectionSelectedItemCmcode; }
            set { _bottomCollectionSelectedItemCmcode = value; RaisePropertyChanged(nameof(BottomCollectionSelectedItemCmcode)); }
        }

        /// <summary>
        /// Gets or sets the cmcode text.
        /// </summary>
        /// <value>
        /// The cmcode text.
        /// </value>
        public string CmcodeText
        {
            get { return _cmcodeText; }
            set
            {
                _cmcodeText = value;
                // The entity follows every keystroke, not only the moment a match is chosen.
                DataEntity.cmcode = value;
                // Any edit drops the earlier row selection, so an old match is never reused for
                // new text.
                _selectedBusinessTypeCode = null;
                // The lookup and the clearing of name and spec are skipped while loading an
                // existing record, and while a value picked from the popup list is being written
                // back.
                if (!_isInital && !_isGetPopValueCmcode)
                {
                    // The goods code lookup starts only once the text reaches 4 by LengthHZ;
                    // anything shorter closes the dropdown instead of querying.
                    if (value.LengthHZ() >= 4)
                    {
                        GetPopValueCmcode(value);
                    }
                    else
                    {
                        IsBottomListOpenCmcode = false;
                    }
                    // A changed code makes the previous goods name and spec stale, so they are
                    // blanked until a new match is picked.
                    DataEntity.pzname = string.Empty;
                    DataEntity.pzspec = string.Empty;
                }
                RaisePropertyChanged(nameof(CmcodeText));
            }
        }
        /// <summary>
        /// Gets or sets the erro entity.
        /// </summary>
        /// <value>
        /// The erro entity.
        /// </value>
        public WMImportIsErrorEntity ErroEntity
        {
            get
            {
                return _erroEntity;
            }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged(nameof(ErroEntity));
            }
        }
        /// <summary>
        /// Gets or sets the kp date.
        /// </summary>
        /// <value>
        /// The kp date.
        /// </value>
        public DateTime? TextKpDate
        {
            get { return _kpdate; }
            set
            {
                _kpdate = value;
                if (!value.HasValue)
                {
                    // A cleared date is stored as 1900-01-01, so the entity never holds a null
                    // invoice date.
                    DataEntity.kpdate = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.kpdate = value.Value;
                }
                this.RaisePropertyChanged("TextKpDate"); }
        }
        #endregion

        public AddUpdPurchaseDetailViewModel()
        {
            // Names the format key this screen's base class works with.
            this.format = "format_14_WM";
            // The entity must exist before any property setter runs, since most of them write
            // straight into it.
            LoadDataEntity();
            // These entity fields are the ones that carry over into the next entry when lines are
            // added one after another; the rest start blank.
            this.continueFields = new string[] {
            "bsc",
            "cmcode",
            "pzname",
            "pzspec",
            "unit",
            "gjzmdh",
            "yssl",
            "pz",
            "jbj",
            "ljbj",
            "sl",
            "se"
        };
        }
    }
}
