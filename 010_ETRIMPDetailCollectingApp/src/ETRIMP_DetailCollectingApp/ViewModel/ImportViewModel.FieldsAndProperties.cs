/*
 * Holds the state of the import view model: helper objects, lookup dictionaries keyed by code,
 * import tables, code caches, and bindable properties for the WPF view. Most bindable setters
 * store the value and call RaisePropertyChanged with the property's name, but a few setters store
 * the value only. Both constructors run the same setup in the same order. They create the helpers
 * and empty collections, register validation, set the waiting message in Domestic mode, build the
 * entity XML map, hide the progress bar, load the code caches and read the option flag. The bool
 * constructor also stores the DBTS flag before the entity XML map is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using Entities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.Model;
using TorvoNix;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        /// <summary>
        /// Public field, false by default; only the bool constructor changes it, and it does so
        /// before InitializeEntityXml and the cache load run, so both calls see the caller's value.
        /// </summary>
        public bool IsDBTS = false;

        #region 私有变量
        /// <summary>
        /// Created anew in each constructor; not replaced anywhere in this part of the class.
        /// </summary>
        private CommonXmlManager xmlskin;

        /// <summary>
        /// 批量编辑
        /// </summary>
        private ETRIMP_BusinessLogic.BatchModifying _batchModifying;

        /// <summary>
        /// 清空消息
        /// </summary>
        private string _clearMessage;

        /// <summary>
        /// 绑定数据的key集合
        /// </summary>
        private List<string> _bindKeys;

        /// <summary>
        /// 保存文本框名称，用于判空处理
        /// </summary>
        private string[] _textBoxNames;

        /// <summary>
        /// 是否申报审核
        /// </summary>
        private bool _isDeclare;

        /// <summary>
        /// 记录区分单位编码
        /// </summary>
        private Dictionary<string, DataRow> _unitCodeRows;

        /// <summary>
        /// 绑定数据的国内分支机构编码的dicGnfzjgbm
        /// </summary>
        private Dictionary<string, DataRow> _dicGnfzjgbm;

        /// <summary>
        /// 绑定数据的Tab_site
        /// </summary>
        private Dictionary<string, DataRow> _siteRows;

        /// <summary>
        /// 导入整个文件数据表
        /// </summary>
        private Dictionary<string, DataTable> _importTables;

        /// <summary>
        /// 导入整个文件数据表
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _importData;

        /// <summary>
        /// 记录表名和EntityType对应关系的字典
        /// </summary>
        private Dictionary<string, string> _tableEntityTypes;

        /// <summary>
        /// Public field with no change notification, so views bound to it are not told when it
        /// changes.
        /// </summary>
        public string _selectedTableName;

        /// <summary>
        /// Declares two public counters in one statement; _skipCount starts at 0 explicitly and
        /// _dataCount gets the default 0 of a field.
        /// </summary>
        public int _skipCount = 0,_dataCount;

        /// <summary>
        /// 导入空间权属区域编码表错误消息StringBuilder
        /// </summary>
        private StringBuilder _spaceErrorMessages;

        /// <summary>
        /// 批量审核时检验数据时记录的错误信息
        /// </summary>
        private string _batchCheckErrors;

        /// <summary>
        /// 存放导入数据Xml的结构图
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _entityXml;

        /// <summary>
        /// No constructor assigns this map, so it stays null until something sets it through
        /// EntityAttribute.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;

        /// <summary>
        /// Readonly and created in both constructors, so the instance is fixed for the life of the
        /// view model.
        /// </summary>
        private readonly DataBizLogic _dataBizLogic;

        private readonly DetailCollectionBizLogic _detailCollectionBizLogic;

        /// <summary>
        /// Stored as object, so users of AsEntity must cast it to the concrete entity type.
        /// </summary>
        private object _asEntity;

        /// <summary>
        /// Not created by either constructor; it is null until something assigns it.
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Public flag, false by default; nothing in this part of the class sets or reads it.
        /// </summary>
        public bool DoWorkStop;
        #endregion
        #region 复合属性
        /// <summary>
        /// 消息
        /// </summary>

        public string ClearMesage
        {
            get { return _clearMessage; }
            set
            {
                _clearMessage = value;
                // The string must match the property name, spelling included, because WPF bindings
                // look properties up by name; renaming the property without renaming this string
                // would stop the view from updating.
                RaisePropertyChanged("ClearMesage");
            }
        }

        /// <summary>
        /// 存放导入数据Xml的结构图
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            // The getter returns the same dictionary instance that the constructor created, so
            // callers that change it change the view model's own map.
            get { return _entityXml; }
            set
            {
                // This setter only replaces the field and raises no change notification, so bound
                // views do not refresh when a new map is assigned.
                _entityXml = value;
            }
        }

        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _entityAttribute; }
            set
            {
                _entityAttribute = value;
            }
        }

        public object AsEntity
        {
            get { return _asEntity; }
            set
            {
                _asEntity = value;
            }
        }

        #region 进度条
        /// <summary>
        /// Holds the default Visible (0) until the constructor sets Hidden through the property.
        /// </summary>
        private Visibility _progressBarVisibility;
        /// <summary>
        /// 进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// 激活状态
        /// </summary>
        private Visibility _lbViewVisibility;

        /// <summary>
        /// 激活状态
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return _lbViewVisibility; }
            set
            {
                _lbViewVisibility = value;
                RaisePropertyChanged("LbViewVisibility");
            }
        }

        #endregion

        /// <summary>
        /// 是否申报审核
        /// </summary>
        public bool IsDeclare
        {
            get { return _isDeclare; }
            // No change notification is raised here, unlike most other properties in this class.
            set { _isDeclare = value; }
        }

        /// <summary>
        /// 选中的对象名字
        /// </summary>
        private string _selectedEntityName;

        /// <summary>
        /// 选中的对象名字
        /// </summary>
        public string SelectedEntityName
        {
            get { return _selectedEntityName; }
            set
            {
                _selectedEntityName = value;
                RaisePropertyChanged("SelectedEntityName");
            }
        }

        /// <summary>
        /// 界面上所使用的内容
        /// </summary>
        private Dictionary<string, string> _dicFormSource;

        /// <summary>
        /// 界面上所使用的内容
        /// </summary>
        public Dictionary<string, string> DicFormSource
        {
            get { return _dicFormSource; }
            set
            {
                _dicFormSource = value;
                RaisePropertyChanged("DicFormSource");
            }
        }

        /// <summary>
        /// 错误显示
        /// </summary>
        private string _errowText;

        /// <summary>
        /// 错误显示
        /// </summary>
        public string ErrowText
        {
            get { return _errowText; }
            set
            {
                _errowText = value;
                RaisePropertyChanged("ErrowText");
            }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        private string _filePath;

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// 导入错误按钮可见性
        /// </summary>
        private Visibility _importErrowVisibility;

        /// <summary>
        /// 导入错误按钮可见性
        /// </summary>
        public Visibility ImportErrowVisibility
        {
            get { return _importErrowVisibility; }
            set
            {
                _importErrowVisibility = value;
                RaisePropertyChanged("ImportErrowVisibility");
            }
        }


        /// <summary>
        /// 导入结果按钮可见性
        /// </summary>
        private bool _flyImportResultIsOpen;

        /// <summary>
        /// 导入结果按钮可见性
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get { return _flyImportResultIsOpen; }
            set
            {
                _flyImportResultIsOpen = value;
                RaisePropertyChanged("FlyImportResultIsOpen");
            }
        }

        /// <summary>
        /// Backing field for FlyImportErrowIsOpen; it starts false, so that panel starts closed.
        /// </summary>
        private bool _flyImportErrowIsOpen;

        /// <summary>
        /// 导入结果按钮可见性
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get { return _flyImportErrowIsOpen; }
            set
            {
                _flyImportErrowIsOpen = value;
                RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }

        /// <summary>
        /// 导入选项开关
        /// </summary>
        private bool _isDataImportDelete;

        /// <summary>
        /// 导入选项开关
        /// </summary>
        public bool IsDataImportDelete
        {
            get { return _isDataImportDelete; }
            set
            {
                _isDataImportDelete = value;
                RaisePropertyChanged("IsDataImportDelete");
            }
        }

        /// <summary>
        /// 导入结果展示
        /// </summary>
        private string _importDataRowsMsg;

        /// <summary>
        /// 导入结果展示
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return _importDataRowsMsg; }
            set
            {
                _importDataRowsMsg = value;
                RaisePropertyChanged("ImportDataRowsMsg");
            }
        }

        /// <summary>
        /// 导入行数
        /// </summary>
        public int _importRowCount;

        /// <summary>
        /// Backing field for Collections_Cmcode; its setter raises no change notification.
        /// </summary>
        private DataTable _collectionsCmcode;

        /// <summary>
        /// 计量单位缓存
        /// </summary>
        public DataTable Collections_Cmcode
        {
            get { return _collectionsCmcode; }
            set
            {
                _collectionsCmcode = value;
            }
        }

        /// <summary>
        /// Backing field for Collections_Cmdy; its setter raises no change notification.
        /// </summary>
        private DataTable _collectionsCmdy;

        /// <summary>
        /// 常用代码缓存
        /// </summary>
        public DataTable Collections_Cmdy
        {
            get { return _collectionsCmdy; }
            set
            {
                _collectionsCmdy = value;
            }
        }

        /// <summary>
        /// 黑名单缓存
        /// </summary>
        private DataTable _collectionsHmd;

        /// <summary>
        /// 检索代码表字典集合缓存
        /// </summary>
        private Dictionary<string, DataTable> _collectionsCmdythd;

        /// <summary>
        /// Backing field for Collections_Ywlx; its setter raises no change notification.
        /// </summary>
        private List<BusinessTypeCode> _collectionsYwlx;

        /// <summary>
        /// 业务类型缓存
        /// </summary>
        public List<BusinessTypeCode> Collections_Ywlx
        {
            get { return _collectionsYwlx; }
            set
            {
                _collectionsYwlx = value;
            }
        }


        /// <summary>
        /// 选中文件是否报错
        /// </summary>
        private bool _selectedFileError;

        /// <summary>
        /// Set once at the end of each constructor from ReadOptionFlag, so it keeps the value read
        /// when the view model was built.
        /// </summary>
        private bool _optionValue;

        /// <summary>
        /// 错误消息
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// 创建DBTS窗口
        /// </summary>
        private ImportDBTSViewModel _importDbtsViewModel;

        /// <summary>
        /// 选中的对象是否报错
        /// </summary>
        private bool _isErrorSelectedEntityName;

        /// <summary>
        /// 选中的对象是否报错
        /// </summary>
        public bool IsErrorSelectedEntityName
        {
            get { return _isErrorSelectedEntityName; }
            set
            {
                _isErrorSelectedEntityName = value;
                RaisePropertyChanged("IsErrorSelectedEntityName");
            }
        }

        /// <summary>
        /// 文件路径是否报错
        /// </summary>
        private bool _isErrorFilePath;

        /// <summary>
        /// 文件路径是否报错
        /// </summary>
        public bool IsErrorFilePath
        {
            get { return _isErrorFilePath; }
            set
            {
                _isErrorFilePath = value;
                RaisePropertyChanged("IsErrorFilePath");
            }
        }

        /// <summary>
        /// 税款所属品目代码缓存
        /// </summary>
        private List<dpcode_info> _collectionsDpcode;

        /// <summary>
        /// 税款所属品目代码缓存
        /// </summary>
        public List<dpcode_info> Collections_Dpcode
        {
            get { return _collectionsDpcode; }
            set
            {
                _collectionsDpcode = value;
            }
        }

        /// <summary>
        /// Not assigned by either constructor, so it is null until assigned.
        /// </summary>
        private DataTable _cacheTable;

        /// <summary>
        /// Starts as an empty list in both constructors, so code that adds to it needs no null
        /// check.
        /// </summary>
        private List<string> _nameList;

        #endregion

        #region 构造函数

        /// <summary>
        /// Public flag, false by default; neither constructor changes it.
        /// </summary>
        public bool isSbcmcode = false;
        /// <summary>
        /// Parameterless constructor; IsDBTS keeps its default false here.
        /// </summary>
        public ImportViewModel()
        {
            xmlskin = new CommonXmlManager();

            _batchModifying = new ETRIMP_BusinessLogic.BatchModifying();

            _clearMessage = string.Empty;

            #region 验证

            // Nine entries; each name except the last appears twice in a row, so code that walks
            // the array by index relies on this exact order and length.
            _textBoxNames = new string[] { "cbxFileType", "cbxFileType", "过滤器", "过滤器", "cbbFilterOperator", "cbbFilterOperator", "FilterValue", "FilterValue", "txtFilePath" };

            #endregion

            _spaceErrorMessages = new StringBuilder();

            _entityXml = new Dictionary<string, Dictionary<string, object>>();

            _dataBizLogic = new DataBizLogic();

            _detailCollectionBizLogic = new DetailCollectionBizLogic();

            // Set through the field, not the property, so no change notification is raised while
            // the object is being built.
            _importErrowVisibility = System.Windows.Visibility.Collapsed;

            _collectionsCmdythd = new Dictionary<string, DataTable>();

            _errorMessage = string.Empty;

            _nameList = new List<string>();

            // Registered after the fields above are set, so the validation setup sees the view
            // model's helpers and collections already in place.
            RegisterValidation(this);

            // Only in Domestic mode is the waiting message shown; in other modes ClearMesage stays
            // the empty string set above.
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.Domestic)
            {
                ClearMesage = "等待导入信息";
            }

            // Must come after _entityXml is created above, so the map exists before it is built.
            InitializeEntityXml();

            // Set through the property, so a change notification is raised even during
            // construction.
            ProgressBarVisibility = Visibility.Hidden;

            // Loads the code caches after the entity XML map is built and the progress bar is
            // hidden.
            LoadLocalDataDictionary();

            // A new OptionXmlCommon is created for this read alone and then dropped.
            _optionValue = ReadOptionFlag(new OptionXmlCommon());
        }

        #region 初始化地保实体构造函数
        /// <summary>
        /// Repeats the parameterless constructor step for step and also stores isDbts; any change
        /// to the setup sequence has to be made in both constructors to keep them alike.
        /// </summary>
        public ImportViewModel(bool isDbts)
        {
            xmlskin = new CommonXmlManager();

            _batchModifying = new ETRIMP_BusinessLogic.BatchModifying();

            _clearMessage = string.Empty;

            #region 验证

            _textBoxNames = new string[] { "cbxFileType", "cbxFileType", "过滤器", "过滤器", "cbbFilterOperator", "cbbFilterOperator", "FilterValue", "FilterValue", "txtFilePath" };

            #endregion

            _spaceErrorMessages = new StringBuilder();

            _entityXml = new Dictionary<string, Dictionary<string, object>>();

            _dataBizLogic = new DataBizLogic();

            _detailCollectionBizLogic = new DetailCollectionBizLogic();

            _importErrowVisibility = System.Windows.Visibility.Collapsed;

            _collectionsCmdythd = new Dictionary<string, DataTable>();

            _errorMessage = string.Empty;

            _nameList = new List<string>();

            RegisterValidation(this);

            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.Domestic)
            {
                ClearMesage = "等待导入信息";
            }

            // Stored before InitializeEntityXml and LoadLocalDataDictionary, so both calls see the
            // flag passed in.
            IsDBTS = isDbts;

            InitializeEntityXml();

            ProgressBarVisibility = Visibility.Hidden;

            LoadLocalDataDictionary();

            _optionValue = ReadOptionFlag(new OptionXmlCommon());
        }
        #endregion

        #endregion

        #region 方法
        /// <summary>
        /// 加载本地化代码数据缓存
        /// </summary>
        private void LoadLocalDataDictionary()
        {
            // Wraps LoadCodeCaches in an Action delegate and hands it to InvokeAction together
            // with the owner returned by GetActionOwner, so LoadCodeCaches runs through
            // InvokeAction rather than being called directly.
            InvokeAction(GetActionOwner(), new Action(LoadCodeCaches));
        }
        #endregion

    }

}
