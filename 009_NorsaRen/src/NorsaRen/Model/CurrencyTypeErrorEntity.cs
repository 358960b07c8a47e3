/*
 * Seven bindable boolean properties, bicode_ID through flag. Each setter stores the value in its
 * own backing field and then raises a property-changed notification through the base class, which
 * is how a bound control learns the new value.
 */
namespace NorsaRen.Model {
    using System.Runtime.CompilerServices;
    
    
    public class CurrencyTypeErrorEntity : ElraDor.Helper.ObservableObject {

        private bool _bicode_ID;

        private bool _bicode;

        private bool _biname;

        private bool _bot_hl;

        private bool _top_hl;

        private bool _new_hl;

        private bool _flag;

        public bool bicode_ID {
            get {
                return this._bicode_ID;
            }
            // There is no equality check, so assigning the same value still raises a notification
            // and listeners run again.
            set {
                this._bicode_ID = value;
                // This string must match the property name exactly; if the property is renamed and
                // the string is not, bindings to it stop refreshing.
                this.RaisePropertyChanged("bicode_ID");
            }
        }

        public bool bicode {
            get {
                return this._bicode;
            }
            set {
                this._bicode = value;
                this.RaisePropertyChanged("bicode");
            }
        }

        public bool biname {
            get {
                return this._biname;
            }
            set {
                this._biname = value;
                this.RaisePropertyChanged("biname");
            }
        }

        public bool bot_hl {
            get {
                return this._bot_hl;
            }
            set {
                this._bot_hl = value;
                this.RaisePropertyChanged("bot_hl");
            }
        }

        public bool top_hl {
            get {
                return this._top_hl;
            }
            set {
                this._top_hl = value;
                this.RaisePropertyChanged("top_hl");
            }
        }

        public bool new_hl {
            get {
                return this._new_hl;
            }
            set {
                this._new_hl = value;
                this.RaisePropertyChanged("new_hl");
            }
        }

        /// <summary>
        /// flag follows the same pattern, and nothing in this class ties its value to the other six
        /// properties.
        /// </summary>
        public bool flag {
            get {
                return this._flag;
            }
            set {
                this._flag = value;
                this.RaisePropertyChanged("flag");
            }
        }
    }
}
