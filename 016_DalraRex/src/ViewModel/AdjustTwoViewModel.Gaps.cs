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
        private readonly BizLogic txVn5w2N9v = new BizLogic();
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
        private IList<CommodityCode> collections_Cmcode = new List<CommodityCode>();

        /// <summary>The month's exchange rates (data_HL_code) the amounts are converted with.</summary>
        private ObservableCollection<HlCodeEntity> HlJkbgd = new ObservableCollection<HlCodeEntity>();
    }
}
