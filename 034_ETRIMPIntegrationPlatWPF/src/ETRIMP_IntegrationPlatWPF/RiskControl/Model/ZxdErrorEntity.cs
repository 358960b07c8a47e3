/*
 * Holds one true/false flag for each field of a zxd record, and follows the same pattern as
 * ckfpErrorEntity: each property's setter stores the value and then raises a change notification
 * named after that property. Several names appear in both classes (note, ggxh, fj_name, op_user,
 * op_date, tz_user, tz_date), but each instance keeps its own backing fields, so setting a flag on
 * one object never changes the other. The constructor clears the flags through ErrorFlags.SetAll
 * before the object is handed out, and nothing else has to be called in any particular order.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class zxdErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void InitializeBaseProperty()
        {
            // Private and reached only from the constructor; after construction, flags change one
            // at a time through the property setters.
            ErrorFlags.SetAll(this, false);
        }

        /// <summary>
        /// In the shown code this field is written only by the zxd_id setter; writing it directly
        /// would skip the change notification that bound views depend on.
        /// </summary>
        private bool _zxd_id;

        /// <summary>
        /// zxd_id
        /// </summary> 
        public bool zxd_id
        {
            get { return this._zxd_id; }
            // The field is assigned first and the event raised second, so a handler reading zxd_id
            // sees the new value. No comparison with the old value is made, so repeating the same
            // value still raises the event.
            set { this._zxd_id = value; RaisePropertyChanged("zxd_id"); }
        }
        private bool _inv_no;

        /// <summary>
        /// inv_no
        /// </summary> 
        public bool inv_no
        {
            get { return this._inv_no; }
            // The name string must stay identical to the property name; if they drift apart,
            // listeners filtering on "inv_no" would miss this change.
            set { this._inv_no = value; RaisePropertyChanged("inv_no"); }
        }
        private bool _ht_no;

        /// <summary>
        /// ht_no
        /// </summary> 
        public bool ht_no
        {
            get { return this._ht_no; }
            set { this._ht_no = value; RaisePropertyChanged("ht_no"); }
        }
        private bool _lj_date;

        /// <summary>
        /// lj_date
        /// </summary> 
        public bool lj_date
        {
            get { return this._lj_date; }
            set { this._lj_date = value; RaisePropertyChanged("lj_date"); }
        }
        private bool _shr;

        /// <summary>
        /// shr
        /// </summary> 
        public bool shr
        {
            get { return this._shr; }
            set { this._shr = value; RaisePropertyChanged("shr"); }
        }
        private bool _btzr;

        /// <summary>
        /// btzr
        /// </summary> 
        public bool btzr
        {
            get { return this._btzr; }
            set { this._btzr = value; RaisePropertyChanged("btzr"); }
        }
        private bool _hygs;

        /// <summary>
        /// hygs
        /// </summary> 
        public bool hygs
        {
            get { return this._hygs; }
            set { this._hygs = value; RaisePropertyChanged("hygs"); }
        }
        private bool _ysfs;

        /// <summary>
        /// ysfs
        /// </summary> 
        public bool ysfs
        {
            get { return this._ysfs; }
            set { this._ysfs = value; RaisePropertyChanged("ysfs"); }
        }
        private bool _ysfsname;

        /// <summary>
        /// ysfsname
        /// </summary> 
        public bool ysfsname
        {
            get { return this._ysfsname; }
            // ysfsname is a separate flag from ysfs above; setting one leaves the other unchanged,
            // so code marking both has to set both.
            set { this._ysfsname = value; RaisePropertyChanged("ysfsname"); }
        }
        private bool _zy_date;

        /// <summary>
        /// zy_date
        /// </summary> 
        public bool zy_date
        {
            get { return this._zy_date; }
            // Although the name mentions a date, only a bool flag is stored here, never the date
            // value itself.
            set { this._zy_date = value; RaisePropertyChanged("zy_date"); }
        }
        private bool _tdh;

        /// <summary>
        /// tdh
        /// </summary> 
        public bool tdh
        {
            get { return this._tdh; }
            set { this._tdh = value; RaisePropertyChanged("tdh"); }
        }
        private bool _zhg;

        /// <summary>
        /// zhg
        /// </summary> 
        public bool zhg
        {
            get { return this._zhg; }
            set { this._zhg = value; RaisePropertyChanged("zhg"); }
        }
        private bool _mdg;

        /// <summary>
        /// mdg
        /// </summary> 
        public bool mdg
        {
            get { return this._mdg; }
            set { this._mdg = value; RaisePropertyChanged("mdg"); }
        }
        private bool _rggk;

        /// <summary>
        /// rggk
        /// </summary> 
        public bool rggk
        {
            get { return this._rggk; }
            set { this._rggk = value; RaisePropertyChanged("rggk"); }
        }
        private bool _hw_mc;

        /// <summary>
        /// hw_mc
        /// </summary> 
        public bool hw_mc
        {
            get { return this._hw_mc; }
            set { this._hw_mc = value; RaisePropertyChanged("hw_mc"); }
        }
        private bool _ggxh;

        /// <summary>
        /// ggxh
        /// </summary> 
        public bool ggxh
        {
            get { return this._ggxh; }
            set { this._ggxh = value; RaisePropertyChanged("ggxh"); }
        }
        private bool _js;

        /// <summary>
        /// js
        /// </summary> 
        public bool js
        {
            get { return this._js; }
            set { this._js = value; RaisePropertyChanged("js"); }
        }
        private bool _dw;

        /// <summary>
        /// dw
        /// </summary> 
        public bool dw
        {
            get { return this._dw; }
            // Every setter in this class takes either bool value without any check, and both true
            // and false are stored and announced.
            set { this._dw = value; RaisePropertyChanged("dw"); }
        }
        private bool _mz;

        /// <summary>
        /// mz
        /// </summary> 
        public bool mz
        {
            get { return this._mz; }
            set { this._mz = value; RaisePropertyChanged("mz"); }
        }
        private bool _jz;

        /// <summary>
        /// jz
        /// </summary> 
        public bool jz
        {
            get { return this._jz; }
            set { this._jz = value; RaisePropertyChanged("jz"); }
        }
        private bool _tj;

        /// <summary>
        /// tj
        /// </summary> 
        public bool tj
        {
            get { return this._tj; }
            set { this._tj = value; RaisePropertyChanged("tj"); }
        }
        private bool _note;

        /// <summary>
        /// note
        /// </summary> 
        public bool note
        {
            get { return this._note; }
            // This note flag belongs to this object alone; setting note on a ckfpErrorEntity has
            // no effect on it.
            set { this._note = value; RaisePropertyChanged("note"); }
        }
        private bool _op_user;

        /// <summary>
        /// op_user
        /// </summary> 
        public bool op_user
        {
            get { return this._op_user; }
            set { this._op_user = value; RaisePropertyChanged("op_user"); }
        }
        private bool _op_date;

        /// <summary>
        /// op_date
        /// </summary> 
        public bool op_date
        {
            get { return this._op_date; }
            set { this._op_date = value; RaisePropertyChanged("op_date"); }
        }
        private bool _tz_user;

        /// <summary>
        /// tz_user
        /// </summary> 
        public bool tz_user
        {
            get { return this._tz_user; }
            set { this._tz_user = value; RaisePropertyChanged("tz_user"); }
        }
        private bool _tz_date;

        /// <summary>
        /// tz_date
        /// </summary> 
        public bool tz_date
        {
            get { return this._tz_date; }
            // The same store-then-notify order as the other setters, so a handler reacting to
            // "tz_date" reads the value that was just assigned.
            set { this._tz_date = value; RaisePropertyChanged("tz_date"); }
        }

        private bool _fj_name;
        /// <summary>
        /// fj_name
        /// </summary> 
        public bool fj_name
        {
            get { return this._fj_name; }
            // fj_name is declared last, but it still takes part in the constructor's clearing,
            // because the whole object is passed to ErrorFlags.SetAll rather than a list of names.
            set { this._fj_name = value; RaisePropertyChanged("fj_name"); }
        }
        public zxdErrorEntity()
        {
            // Because the flags are cleared inside the constructor, no handler can be attached
            // before the reset finishes.
            this.InitializeBaseProperty();
        }

    }
}
