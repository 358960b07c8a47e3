/*
 * Extends Ledger with a DisplayText property that starts as an empty string and calls the
 * inherited NotifyPropertyChanged on every set, even when the new value equals the old one.
 */
using Entities.MatchingDocuments;
using ETRIMP_Common;

namespace ETRIMP_MatchingDocumentsApp.Model
{
    public class LedgerModel : Ledger
    {
        private string _xxjc;
        public string DisplayText
        {
            get
            {
                return _xxjc;
            }
            set
            {
                _xxjc = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

        public LedgerModel()
        {
            _xxjc = string.Empty;
        }
    }
}
