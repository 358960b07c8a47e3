/*
 * Holds the state of a view model that derives from ObservableObject: query and processing
 * services, a dispatcher and background worker, lists of kjdl_info records and copies of them,
 * lookup tables, commodity code and trade mode collections, and flags for flyouts and checks. It
 * also binds one Windows networking function through P/Invoke.
 */
using ElraDor.Helper;
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using Entities;
using MiroMex;
using System.Collections.ObjectModel;
using TelriRix.Model;
using System.Windows.Controls;
using ElraDor.ResourceDic.Helper;
using System.Data;
using Entities.CustomsDeclaration;
using System.Windows;
using ETRIMP_Common;
using System.ComponentModel;
using System.Windows.Threading;
using Entities.ExchangeRateEntities;
using Entities.MatchingDocuments;
using ElraDor.Model;
namespace TelriRix.ViewModel
{
    /// <summary>
    /// 代理委托申报确认
    /// </summary>
    public partial class ExportAgentProveConfirmVM : ObservableObject
    {
        #region 私有变量
        /// <summary>
        /// Readonly, so it can be assigned only in a constructor or initializer and keeps the same
        /// service instance for the object's lifetime.
        /// </summary>
        private readonly CustomerDeclarationQuery customerDeclarationQuery;
        private readonly ETRIMP_BusinessLogic.PlatformProcessing platformProcessing;
        /// <summary>
        /// Public, so any caller can replace the dispatcher this object holds.
        /// </summary>
        public System.Windows.Threading.Dispatcher newDispatcher;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private IList<Entities.CustomsDeclaration.kjdl_info> customsInfos;
        public IList<Entities.CustomsDeclaration.kjdl_info> _customsDeclarationCopy;
        public int IndexOfCheck;
        private bool _issearch = false;
        public List<string> SqlListSplx;
        public bool IsHaveHlCheck;
        #endregion
        #region 属性
        /// <summary>
        /// Starts at -1, the value WPF selectors use for no selected item.
        /// </summary>
        private int selectedIndex = -1;
        private ElraDor.ResourceDic.Helper.ItemState selectItemState;
        private System.Windows.Visibility proRingVisibility;
        private string showCheckText;
        private bool isFlyExchangeRateOpen;
        /// <summary>
        /// These lookup lists start as null, so any code that reads them must allow for null.
        /// </summary>
        private IList<Entities.ExchangeRateEntities.HlCodeEntity> exchangeRates = null;
        private IList<Entities.CurrencyType> _CurrencyType = null;
        private ObservableCollection<Model.HLModelEntity> _CheckedHLJsonResults;
        private System.Data.DataTable declarationTable;

        /// <summary>
        /// Readonly like the query services: it is set once and never replaced.
        /// </summary>
        private readonly ETRIMP_Common.CommonXmlManager xm;
        private string filterPeriod;
        private string hlCheckErrorText;
        private bool isFlyCommodityCodeOpen;

        private IList<Entities.CommodityCode> cmcodeCollection = null;
        private IList<Entities.MatchingDocuments.AdjustmentCommodityCode> cmdyCollection = null;
        private IList<Entities.CustomsDeclaration.kjdl_info> declarationInfoCacheB;
        private IList<Entities.CustomsDeclaration.kjdl_info> declarationInfoCacheC;

        private IList<Entities.TradeMode> tdcodeCollection = null;

        #region 商品归类
        private ObservableCollection<CustomsDeclarationForCheckCmcode> collectionsKzmCmcode;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> collectionsSubCmcode;
        private ObservableCollection<CustomsDeclarationForCheckCmcode> cmdyCmcodeItems;
        #endregion
        private int cmcodeTabColumnIndex;
        private ObservableCollection<DataCheckTdcodeModel> checkItems;
        #endregion

        #region 引用类型
        private System.Windows.Controls.Image cmcodeTypeImage;

        private Dictionary<string, string> nameLookup;
        private Dictionary<string, string> valueLookup;
        private Dictionary<string, string> _columnswt;

        /// <summary>
        /// With no access modifier it defaults to private, like the other fields in this region.
        /// </summary>
        bool isCheckFinishFlyoutOpen;

        #endregion

        #region 调用非托管 代码方法
        /// <summary>
        /// Declared extern static, so it has no managed body and each call goes directly into the
        /// native wininet function, which reports the machine's connection state.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(int Description, int ReservedValue);
        #endregion
    }
}
