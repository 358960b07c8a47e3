using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalraRex.Model
{
    /// <summary>
    /// What the adjustment screen (AdjustmentViewModel's constructor, `us`) keeps while it is open: the declaration
    /// lines and their copies, the currency codes of the freight, insurance and other charges, the month rates
    /// offered, the record it was opened for and the currency names.
    /// </summary>
    public class AdjustmentState
    {
        public List<sbtrspxxEntity> Listsb { get; set; } = new List<sbtrspxxEntity>();
        public List<sbtrspxxEntity> list_spxx { get; set; } = new List<sbtrspxxEntity>();
        public List<sbtrspxxEntity> list_spxx2 { get; set; } = new List<sbtrspxxEntity>();
        public List<string> currencycode_zf_bz { get; set; } = new List<string>();
        public List<string> currencycode_bf_bz { get; set; } = new List<string>();
        public List<string> currencycode_yb_bz { get; set; } = new List<string>();
        public ObservableCollection<HLModelEntity> ComboBoxCollections_HL { get; set; } = new ObservableCollection<HLModelEntity>();
        public sbyyEntity modelEntity { get; set; }
        /// <summary>Currency codes with their names.</summary>
        public List<HLModelEntity> CurrencyTypes { get; set; } = new List<HLModelEntity>();
    }

    /// <summary>
    /// One declaration line of the adjustment (copied into the state); the code reads none of its members.
    /// </summary>
    [System.Serializable]
    public class sbtrspxxEntity
    {
    }
}
