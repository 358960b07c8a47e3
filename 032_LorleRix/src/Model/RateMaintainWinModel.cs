/*
 * Backs the rate maintenance window with an export-time string and a list of HlCodeEntity rows,
 * both raising change notifications.
 */
using System.Collections.ObjectModel;
using System.Windows.Threading; 
using EvmeBex; 
using Entities;
using ElraDor.Helper;
using Entities.ExchangeRateEntities;

namespace LorleRix.Model {
    public class RateMaintainWinModel : ObservableObject {
        #region Property  
        private string _DateExportTime; 
        /// <summary>
        /// The list starts empty rather than null, so bindings always see a collection.
        /// </summary>
        private ObservableCollection<HlCodeEntity> _HlCodeEntities = new ObservableCollection<HlCodeEntity>(); 
         
        public string DateExportTime {
            get { return _DateExportTime; }
            set {
                _DateExportTime = value;
                RaisePropertyChanged("DateExportTime");
            }
        }

        public  ObservableCollection<HlCodeEntity> HlCodeEntities {
            get { return _HlCodeEntities; }
            // Replacing the whole collection notifies; adding or removing items is reported by the
            // collection itself.
            set {
                _HlCodeEntities = value;
                RaisePropertyChanged("HlCodeEntities");
            }
        }
        #endregion

        #region Constructor
        public RateMaintainWinModel() {
        }
        #endregion

    } 
}
