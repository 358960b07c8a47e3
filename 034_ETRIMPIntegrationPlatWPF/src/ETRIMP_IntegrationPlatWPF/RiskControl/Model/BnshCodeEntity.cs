/*
 * Holds three string values as a bindable model. Each setter stores its value and then raises a
 * change notification with the property's name, so WPF bindings refresh on every assignment, even
 * when the value is unchanged.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class BnshCodeEntity : ElraDor.Helper.ObservableObject
    {
        private string _bnshcode;
        private string _bnshname;
        private string _zmcl;
        public string bnshcode
        {
            get
            {
                return this._bnshcode;
            }
            set
            {
                this._bnshcode = value;
                // The name passed must match the property's name exactly, or bound views will not
                // update.
                this.RaisePropertyChanged("bnshcode");
            }
        }
        public string bnshname
        {
            get
            {
                return this._bnshname;
            }
            set
            {
                this._bnshname = value;
                this.RaisePropertyChanged("bnshname");
            }
        }
        public string zmcl
        {
            get
            {
                return this._zmcl;
            }
            set
            {
                this._zmcl = value;
                this.RaisePropertyChanged("zmcl");
            }
        }
    }
}
