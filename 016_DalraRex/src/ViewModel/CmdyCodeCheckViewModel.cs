/*
 * Holds what a commodity code and exchange rate check binds to, as properties that each raise a
 * change notification when a whole value is assigned. The collections start empty, the flyout flag
 * starts false and AdjustPage starts at 0, and callers fill them before the check is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using Entities;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// The commodity code and exchange rate check WPF_CmdyCodeCheck hosts. The adjustment screens
    /// (AdjustmentViewModel.SelectionAndPopups, AdjustTwoViewModel.InsertAll) hand it the declaration rows, the codes found
    /// missing from the commodity, sub and extension tables, the month rates, the declaration
    /// numbers, months and the page that opened it (1 trial adjustment, 2 adjustment).
    /// </summary>
    public class CmdyCodeCheckViewModel : ObservableObject
    {
        /// <summary>
        /// Every backing collection starts empty rather than null, so bindings and callers can
        /// enumerate them before anything is assigned.
        /// </summary>
        private ObservableCollection<AdjustEntity> _dataCollection = new ObservableCollection<AdjustEntity>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsCmdy_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsSub_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        private ObservableCollection<CustomsDeclarationForCheckCmcode> _collectionsKzm_Cmcode = new ObservableCollection<CustomsDeclarationForCheckCmcode>();
        /// <summary>
        /// Unlike the others this is a plain list, so items added to it in place raise no
        /// notification; only assigning a new list through Collections_Cmcode updates bindings.
        /// </summary>
        private IList<CommodityCode> _collections_Cmcode = new List<CommodityCode>();
        private ObservableCollection<HLModelEntity> _comboBoxCollections_HL = new ObservableCollection<HLModelEntity>();
        private bool _isOpenHlCkeckFlyout;
        /// <summary>
        /// Stays 0 until a caller assigns it, a value that names neither the trial adjustment page
        /// nor the adjustment page.
        /// </summary>
        private int _adjustPage;

        public ObservableCollection<AdjustEntity> DataCollection
        {
            get { return _dataCollection; }
            // Assigning a new collection raises the notification; items added or removed later are
            // reported by the ObservableCollection itself through its own collection change event.
            set { _dataCollection = value; RaisePropertyChanged("DataCollection"); }
        }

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

        public IList<CommodityCode> Collections_Cmcode
        {
            get { return _collections_Cmcode; }
            set { _collections_Cmcode = value; RaisePropertyChanged("Collections_Cmcode"); }
        }

        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL
        {
            get { return _comboBoxCollections_HL; }
            set { _comboBoxCollections_HL = value; RaisePropertyChanged("ComboBoxCollections_HL"); }
        }

        /// <summary>
        /// Opens the exchange rate check flyout.
        /// </summary>
        public bool IsOpenHlCkeckFlyout
        {
            get { return _isOpenHlCkeckFlyout; }
            set { _isOpenHlCkeckFlyout = value; RaisePropertyChanged("IsOpenHlCkeckFlyout"); }
        }

        /// <summary>
        /// The adjustment page that opened the check: 1 trial adjustment (AdjustTwoViewModel), 2 adjustment (AdjustmentViewModel).
        /// </summary>
        public int AdjustPage
        {
            get { return _adjustPage; }
            set { _adjustPage = value; RaisePropertyChanged("AdjustPage"); }
        }

        /// <summary>
        /// These auto-properties raise no change notification, so a binding to them sees only the
        /// value present when it first reads them.
        /// </summary>
        public List<string> ImportBgd_noList { get; set; } = new List<string>();

        public List<string> ExportBgd_noList { get; set; } = new List<string>();

        public List<DateTime> DateTime { get; set; } = new List<DateTime>();

        /// <summary>
        /// Has no initializer, so it is null until a caller sets it.
        /// </summary>
        public string bgdStr { get; set; }
    }
}
