/*
 * Two bindable booleans, dpcode and dpname, each kept in a backing field. Every assignment raises
 * a property-changed notification named after the property, even when the value is unchanged.
 */
namespace NorsaRen.Model {
    using System.Runtime.CompilerServices;
    
    
    public class dpcode_infoErrorEntity : ElraDor.Helper.ObservableObject {

        private bool _dpcode;

        private bool _dpname;

        public bool dpcode {
            get {
                return this._dpcode;
            }
            set {
                this._dpcode = value;
                this.RaisePropertyChanged("dpcode");
            }
        }

        public bool dpname {
            get {
                return this._dpname;
            }
            set {
                this._dpname = value;
                this.RaisePropertyChanged("dpname");
            }
        }
    }
}
