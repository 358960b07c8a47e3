using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Entities.SC.PIMVerificationEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class AdjustTwoViewModel
    {
        private readonly BizLogic _bizLogic = new BizLogic();
            private ObservableCollection<AdjustEntity> _dataCollection = new ObservableCollection<AdjustEntity>();
        private ObservableCollection<TryCalculateEntity> _tryCalcEntity = new ObservableCollection<TryCalculateEntity>();
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
        private string _sb_ymText = string.Empty;

        /// <summary>The declaration rows of the trial adjustment (bound to its grid).</summary>
        public ObservableCollection<AdjustEntity> DataCollection
        {
            get { return _dataCollection; }
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

        /// <summary>The trial calculation's rows.</summary>
        public ObservableCollection<TryCalculateEntity> TryCalcEntity
        {
            get { return _tryCalcEntity; }
            set { _tryCalcEntity = value; RaisePropertyChanged("TryCalcEntity"); }
        }

        /// <summary>The month rates offered for the declarations' currencies.</summary>
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get { return _comboBoxCollections_HL; }
            set { _comboBoxCollections_HL = value; RaisePropertyChanged("ComboBoxCollections_HL"); }
        }

        /// <summary>The declaration month worked on.</summary>
        public string Sb_ymText
        {
            get { return _sb_ymText; }
            set { _sb_ymText = value; RaisePropertyChanged("Sb_ymText"); }
        }

        /// <summary>The declarations chosen (quoted, comma separated) and their numbers by direction, handed to the code check.</summary>
        public string bgdStr = string.Empty;
        public List<string> ImportBgd_noList = new List<string>();
        public List<string> ExportBgd_noList = new List<string>();

        /// <summary>Missing commodity / sub / extension codes and the commodity codes of the period, handed to the code check.</summary>
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsCmdy_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsSub_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        public ObservableCollection<CustomsDeclarationForCheckCmcode> CollectionsKzm_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        public IList<CommodityCode> collections_Cmcode = new List<CommodityCode>();

        /// <summary>The month's exchange rates (data_HL_code) the amounts are converted with.</summary>
        private ObservableCollection<HlCodeEntity> HlJkbgd = new ObservableCollection<HlCodeEntity>();

        /// <summary>The adjustment rows the collecting step hands over (AdjustCollectBgdDataViemModel.WindowHandlers/.CommodityCodeCheck).</summary>
        public ObservableCollection<AdjustEntity> DataCollectionOne = new ObservableCollection<AdjustEntity>();

        /// <summary>The declaration dates of the collected rows (the rates are taken from the earliest month).</summary>
        public List<System.DateTime> DateTime = new List<System.DateTime>();

        /// <summary>Whether the commodity code check is to run before saving.</summary>
        public bool ckeck;

        /// <summary>The save may run (set by the confirm, cleared when the save starts).</summary>
        private bool TJEnter;

        /// <summary>Missing sub codes (the Sub group of the code check).</summary>
        private ObservableCollection<CustomsDeclarationForCheckCmcode> NKTnooOc0A { get { return CollectionsSub_Cmcode; } }

        private bool waitImg;
        /// <summary>The wait image shows while the rows load or save.</summary>
        public bool WaitImg
        {
            get { return waitImg; }
            set { waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>Cancel command's handler, made once.</summary>
        private Action<System.Windows.Window> cancelWindowAction;

        private void aqbnWiviMO() { WaitImg = true; }
        private void ShowWaitImg() { WaitImg = true; }

        /// <summary>Loads the statistics of the handed rows (on a worker: the loading reports through the dispatcher).</summary>
        public void LoadData()
        {
            new System.Threading.Thread(DataLoad) { IsBackground = true }.Start();
        }

        /// <summary>The same load, under the name AdjustCollectBgdDataViemModel.CommodityCodeCheck calls.</summary>
        public void SelectData()
        {
            LoadData();
        }

        /// <summary>Confirm: the save may run; it runs on a worker (it reports through the dispatcher).</summary>
        private void BUen83jcKd(System.Windows.Window window)
        {
            TJEnter = true;
            new System.Threading.Thread(() => InsertAllData(window)) { IsBackground = true }.Start();
        }

        /// <summary>Cancel: the window closes.</summary>
        private void CancelWindow(System.Windows.Window window)
        {
            if (window != null) window.Close();
        }

        /// <summary>Hand-over of the saved declarations to the platform service. No service client is part of this
        /// program: the hand-over is written to the log.</summary>
        private void HandOverToPlatform(ObservableCollection<CkbgdAndJkbgdEntity> rows)
        {
            ETRIMP_Common.CommonFunctions.WriteLog("AdjustTwo upload: " + (rows == null ? 0 : rows.Count) + " declaration lines");
        }
    }
}
