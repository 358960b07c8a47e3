using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names and the hidden-string lookup.
    /// </summary>
    public partial class AdjustmentViewModel
    {
        private readonly BizLogic iaPbUrpdHH = new BizLogic();

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string TtxEkKYZlIktaCWiG6s(int id)
        {
            return string.Empty;
        }
        private Dictionary<string, ParentClass> rAebHOpaH4 = new Dictionary<string, ParentClass>();
        private readonly BizLogic Ys5bspuVa3 = new BizLogic();
        private IList<Entities.ExchangeRateEntities.HlCodeEntity> BZxbMKG6Sv;
        private IList<CurrencyType> vK0blTAI8O;
        private string wIqbr5imXQ;
        private System.Data.DataTable femb3FWP1j;
        private List<string> CJcb4y0pJ2 = new List<string>();
        private List<string> CxDb8caMOC = new List<string>();
        private List<string> AqRbFe8yyw = new List<string>();
            /// <summary>The business objects the adjustment pieces call under these names.</summary>
        private readonly BizLogic myBiz = new BizLogic();
        private readonly BizLogic IAPBizLogic = new BizLogic();

        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsCmdy_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsSub_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsKzm_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
        private ObservableCollection<ParentClass> _dataCollection = new ObservableCollection<ParentClass>();
        private bool _waitImg, _adjustIsEnable = true;
        private Visibility _progressBarVisibility = Visibility.Collapsed, _progressBarVisibility2 = Visibility.Collapsed;

        /// <summary>Commodity / sub / extension codes found missing, handed to the code check (CmdyCodeCheckViewModel).</summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode
        {
            get { return _collectionsCmdy_Cmcode; }
            set { _collectionsCmdy_Cmcode = value; RaisePropertyChanged("CollectionsCmdy_Cmcode"); }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode
        {
            get { return _collectionsSub_Cmcode; }
            set { _collectionsSub_Cmcode = value; RaisePropertyChanged("CollectionsSub_Cmcode"); }
        }
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode
        {
            get { return _collectionsKzm_Cmcode; }
            set { _collectionsKzm_Cmcode = value; RaisePropertyChanged("CollectionsKzm_Cmcode"); }
        }

        /// <summary>The month rates offered for the declarations' currencies.</summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get { return _comboBoxCollections_HL; }
            set { _comboBoxCollections_HL = value; RaisePropertyChanged("ComboBoxCollections_HL"); }
        }

        /// <summary>The adjustment rows shown (verification declaration feedback rows).</summary>
        public ObservableCollection<ParentClass> DataCollection
        {
            get { return _dataCollection; }
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        public bool AdjustIsEnable
        {
            get { return _adjustIsEnable; }
            set { _adjustIsEnable = value; RaisePropertyChanged("AdjustIsEnable"); }
        }
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        public Visibility ProgressBarVisibility2
        {
            get { return _progressBarVisibility2; }
            set { _progressBarVisibility2 = value; RaisePropertyChanged("ProgressBarVisibility2"); }
        }

        /// <summary>Export and import declaration lines of the month, and the commodity codes they are checked against.</summary>
        public IList<CkbgdAndJkbgdEntity> Collections_CkbgdAndJkbgd = new List<CkbgdAndJkbgdEntity>();
        private IList<CkbgdAndJkbgdEntity> CkbgdParameter = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> CkbgdList = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> JkbgdList = new List<CkbgdAndJkbgdEntity>();
        private List<CkbgdAndJkbgdEntity> ckbgdAndJkbgdList = new List<CkbgdAndJkbgdEntity>();
        private IList<CommodityCode> CommodityCodeList = new List<CommodityCode>();
        private List<CommodityCode> fieldCalculationList = new List<CommodityCode>();
    }
}
