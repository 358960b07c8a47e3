/*
 * Declares the private and public state of one part of a partial WPF view model that derives from
 * ObservableObject, and no logic of its own. All collections, caches and helper objects start
 * empty or unset when the instance is built, and every other part of the class shares these
 * fields. The UI-facing flags start with the progress panels hidden, searching allowed and editing
 * off. A native WinINet import, static and holding no state, is also declared here.
 */
using ElraDor.Helper;
using TalviFen;
using DalraRex.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using System.Windows;
using DataAccess_CustomsDeclaration;
using Entities;
using ETRIMP_Common;
using Entities.MatchingDocuments;
using ExchangeRateEntities;
using Entities.CustomsDeclaration;
using System.Runtime.InteropServices;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 调整核注清单表体数据
    /// </summary>
    public partial class AdjustCollectBgdDataViemModel : ObservableObject
    {
        #region ---私有成员---

        //核注清单表体成交总额修改记录
        private List<string> _DecAmtEdit = new List<string>();

        //核注清单单位不为770或3201 单耗调整记录
        private List<string> _DecUnitPriceEdit = new List<string>();

        /// <summary>
        /// Created once per view model and never replaced, since the field is readonly.
        /// </summary>
        private readonly BizLogic _bizLogic = new BizLogic();

        //汇总后的调整的最终数据集
        private ObservableCollection<AdjustEntity> _adjustFinalCollection = new ObservableCollection<AdjustEntity>();

        /// <summary>
        /// Built with no comparer, so string keys match ordinally and case-sensitively, and calling
        /// Add with a key already present throws.
        /// </summary>
        private Dictionary<string, AdjustEntity> _adjustDic = new Dictionary<string, AdjustEntity>();

        /// <summary>
        /// Dispatcher.CurrentDispatcher is read when the field initializes, so it holds the
        /// dispatcher of the thread that constructs the view model. If that thread is not the UI
        /// thread, WPF creates a new dispatcher for it.
        /// </summary>
        public System.Windows.Threading.Dispatcher newDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        //核注清单表体数据
        public ObservableCollection<CkbgdAndJkbgdEntity> CkbgdAndJkbgdCollection =
            new ObservableCollection<CkbgdAndJkbgdEntity>();

        /// <summary>
        /// This field and the next two have the same element type but are separate instances, so
        /// filling one leaves the others empty.
        /// </summary>
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _customsDeclarationForImportCheckCollection =
           new ObservableCollection<CustomsDeclarationForCheckCmcode>();


        /// <summary>
        /// Starts empty, like the collection above.
        /// </summary>
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _customsDeclarationForImportSingleCollection =
        new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        /// <summary>
        /// Starts empty, like the collection above.
        /// </summary>
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _customsDeclarationForImportCheckDecimalCollection =
        new ObservableCollection<CustomsDeclarationForCheckCmcode>();

        /// <summary>
        /// 核注清单表体数据备份        
        /// </summary>
        private IList<CkbgdAndJkbgdEntity> _ckbgdftpBakCollection = new List<CkbgdAndJkbgdEntity>();

        /// <summary>
        /// 料件归并数据字典（Key：商品编码，Value：商品名称）
        /// </summary>        
        private IList<CommodityCode> _commoditycode = new List<CommodityCode>();

        /// <summary>
        /// 核注清单料号调整数据
        /// </summary>
        private IList<AdjustmentCommodityCode> _adjustmentLists = new List<AdjustmentCommodityCode>();

        /// <summary>
        /// 核注清单料号 原数据
        /// </summary>
        private IList<CkbgdAndJkbgdEntity> _compareDataHighList = new List<CkbgdAndJkbgdEntity>();

        /// <summary>
        /// 核注清单料号 调整后数据
        /// </summary>
        private IList<CkbgdAndJkbgdEntity> _compareAfterDataHighList = new List<CkbgdAndJkbgdEntity>();

        //参数值，阈值 t
        public Dictionary<string, decimal> HlDic;

        /// <summary>
        /// Readonly, so the same data-access instance serves the whole lifetime of the view model.
        /// </summary>
        private readonly CustomsDeclarationDataAccess _customsDeclarationDataAccess = new CustomsDeclarationDataAccess();

        /// <summary>
        /// Readonly, so one XML manager instance is reused for the lifetime of the view model.
        /// </summary>
        private readonly CommonXmlManager _xmlManager = new CommonXmlManager();

        /// <summary>
        /// 加工进口数据缓存
        /// </summary>
        private List<string> _importAfterMergeGoodsCache;

        /// <summary>
        /// 加工出口数据缓存
        /// </summary>
        private List<string> _exportAfterMergeGoodsCache;

        /// <summary>
        /// 汇率代码数据
        /// </summary>
        private IList<HlCodeEntity> _hlCodeList;

        /// <summary>
        /// 币制数据
        /// </summary>
        private IList<CurrencyType> _currencyTypes;

        /// <summary>
        /// 经营单位数据
        /// </summary>
        private System.Data.DataTable _jyNameDataTable = new System.Data.DataTable();

        /// <summary>
        /// 调整报关单起始位置
        /// </summary>
        public int AdjustFromIndex = 0;

        /// <summary>
        /// 是否因为大量循环退出
        /// </summary>
        private bool _isCircle = false;

        /// <summary>
        /// 是否允许修改
        /// </summary>
        private bool _isEdit = false;

        /// <summary>
        /// 报关单号集合（出口）
        /// </summary>
        private IList<CustomsDeclarationForExport> _customsDeclarationForExports;


        /// <summary>
        /// 报关单号集合（进口）
        /// </summary>
        private IList<CustomsDeclarationForImport> _customsDeclarationForImports;

        /// <summary>
        /// 加载的备案号
        /// </summary>
        private string _recordNumberImport = string.Empty;


        /// <summary>
        /// Starts empty; entries are added only after construction.
        /// </summary>
        private ObservableCollection<HLModelEntity> hlCollection = new ObservableCollection<HLModelEntity>();//汇率系统币值

        /// <summary>
        /// Starts as an empty string rather than null, so text can be appended to it without a null
        /// check.
        /// </summary>
        private string _messageLog = string.Empty;

        //进度条执行方法逻辑
        private Visibility _progressVisibility = Visibility.Collapsed;
        /// <summary>
        /// Collapsed by default, so this progress element stays hidden until something sets it to
        /// Visible.
        /// </summary>
        private Visibility _cancleProgressVisibility = Visibility.Collapsed;
        /// <summary>
        /// Collapsed by default, so this progress element stays hidden until something sets it to
        /// Visible.
        /// </summary>
        private Visibility _reloadProgressVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts true, so searching is allowed when the view model is created.
        /// </summary>
        private bool _canSearch = true;
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _isAddExe = false;

        /// <summary>
        /// Public and not initialized, so it holds the bool default of false.
        /// </summary>
        public bool ckeck;

        //日志内容
        private StringBuilder _logBuilder = new StringBuilder();

        //日期集合
        private List<DateTime> _dateList = new List<DateTime>();

        #endregion ---私有成员---

        /// <summary>
        /// Imports WinINet's InternetGetConnectedState through P/Invoke, so its return value comes
        /// from the operating system. It reports whether the machine currently has an internet
        /// connection.
        /// </summary>
        [DllImport("winInet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(int description, int reservedValue);
    }
}
