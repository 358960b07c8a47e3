/*
 * Holds the state of a WPF view model: helper objects for business logic, XML and
 * customs-declaration data access, collections and columns bound to the view, lookup dictionaries,
 * visibility flags and search text. It also declares a native Windows check for internet
 * connectivity.
 */
using ExchangeRateEntities;
using MahApps.Metro.Controls;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using WelveLio;
using TalviFen;
using DalraRex.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Entities;
using ETRIMP_Common;
using DataAccess_CustomsDeclaration;
using Entities.YCSBEntities;
using Entities.CustomsDeclaration;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整核注清单
    /// </summary>
    public partial class AdjustmentViewModel : ObservableObject
    {

        /// <summary>
        /// Public and static, so a single reference is shared by every user of the type; it starts
        /// null and nothing here assigns it.
        /// </summary>
        public static AdjustmentViewModel instance = null;
        /// <summary>
        /// Each view model creates its own logic helper; readonly only stops the field being
        /// reassigned after construction, not the helper's own state from changing.
        /// </summary>
        private readonly BizLogic _bizLogic = new BizLogic();
        private readonly BizXMLLogic _bizXMLLogic = new BizXMLLogic();
        private Dictionary<string, ParentClass> _manageTypesDictionary;  //管理类别
        private ObservableCollection<DataGridColumn> _dataGridColumnDatas; //表格标题
        private ObservableCollection<ParentClass> _parentClassDatas;    //父表格数据源
        private ObservableCollection<ParentClass> _entryTabulationData;
        private bool _isPanduan;//是否计算了优化损耗
        private bool _isYH = false;
        private Visibility _btnLaodingVs;
        private Visibility _wdjcXlVs;
        private string _gmlinfqRebate; //可以优化的币制
        /// <summary>
        /// These lists, like every other reference field here without an initializer, start null,
        /// so code that reads them must assign or check them first.
        /// </summary>
        private List<string> _gmfIdlist;
        private List<string> _jkfIdlist;
        private List<string> _satersIdlist;
        private bool _isNotBzFind;
        /// <summary>
        /// Public mutable dictionary of decimal values keyed by string; it starts null rather than
        /// empty.
        /// </summary>
        public Dictionary<string, decimal> HlDic;
        public bool BtnCome = false;
        public List<string> bgd_noNotList;
        private Visibility _btnLaodingVsCanEdit;
        private Visibility _showIsenableVs;
        private Visibility _showNotIsenableVs;
        private Visibility _radMarkVs;
        private string _searchNo;
        /// <summary>
        /// Public Dispatcher reference; in WPF, changes to bound collections and controls must run
        /// on the thread that owns them.
        /// </summary>
        public Dispatcher newDispatcher;
        #region==绑定属性
        private ObservableCollection<HLModelEntity> _ieList;
        private ObservableCollection<TryCalculateEntity> _queryfor;
        /// <summary>
        /// Unlike its neighbours this collection is a public field, not a private backing field, so
        /// replacing it cannot raise a property-change notification.
        /// </summary>
        public ObservableCollection<CkbgdAndJkbgdEntity> CkbgdAndJkbgdCollection;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _GmbWarninInformationCollection; //商品编码风险申报
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _jkbgdErrorDescriptionCollection; //商品编码风险申报
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _ckbgdErrorDescriptionCollection; //商品编码风险申报
        private IList<CkbgdAndJkbgdEntity> jkbHasSave;
        private IList<CommodityCode> _xgCmcodeInfoList;
        private IList<AdjustmentCommodityCode> _xgCmcodeInfo;
        private IList<CkbgdAndJkbgdEntity> _updataList;
        private IList<CkbgdAndJkbgdEntity> _allList;
        private Dictionary<string, string> _comidySaveDic;
        private Dictionary<string, Dictionary<string, object>> _allSparesDic;
        private Dictionary<string, Dictionary<string, string>> _allGNameDic;
        /// <summary>
        /// 注册基础数据库
        /// </summary>
        readonly CustomsDeclarationDataAccess da_cs = new CustomsDeclarationDataAccess();
        /// <summary>
        /// Created once per instance and never reassigned, like the data-access object above it.
        /// </summary>
        private readonly CommonXmlManager ComMgr = new CommonXmlManager();
        private List<string> _changeBuma;
        private List<string> _changeUnit;
        private IList<CustomsDeclarationForExport> _cieList;
        private IList<CustomsDeclarationForImport> _imporList;
        private string apbh;
        private IList<HlCodeEntity> _huilv;//汇率集合
        private IList<CurrencyType> _currencyTypes;//币种集合
        /// <summary>
        /// Starts null, so a table must be built and given columns before any rows are added.
        /// </summary>
        private DataTable hlDataTable;//往基础数据库写入的数据集合

        #endregion


        /// <summary>
        /// Platform invoke into the Windows Internet API for the machine's connection state; being
        /// private, only this class can call it.
        /// </summary>
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(int i, int j);
    }
}
