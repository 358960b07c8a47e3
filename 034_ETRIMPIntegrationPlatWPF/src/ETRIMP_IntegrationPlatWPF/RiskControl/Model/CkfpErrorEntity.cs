/*
 * Holds one true/false flag for each field of a ckfp record, each exposed as a property whose
 * setter stores the value and then raises a change notification carrying that property's name.
 * Listeners attached through ObservableObject see each flag change as it happens. The constructor
 * calls InitializeBaseProperty, which passes the whole object to ErrorFlags.SetAll with false, so
 * a new instance starts with its flags cleared before any caller sets one. State lives only in the
 * private backing fields.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    public class ckfpErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private void InitializeBaseProperty()
        {
            // Called only from the constructor and private, so code outside the class can change
            // flags only one at a time through the public setters.
            ErrorFlags.SetAll(this, false);
        }

        /// <summary>
        /// In the shown code only the ckfp_id setter writes this field; assigning it directly would
        /// change the flag without raising any change notification.
        /// </summary>
        private bool _ckfp_id;

        /// <summary>
        /// ckfp_id
        /// </summary> 
        public bool ckfp_id
        {
            get { return this._ckfp_id; }
            // The value is stored before the notification is raised, so a handler that reads
            // ckfp_id back already sees the new value. There is no equality check, so setting the
            // same value again still notifies.
            set { this._ckfp_id = value; RaisePropertyChanged("ckfp_id"); }
        }
        private bool _fp_no;

        /// <summary>
        /// fp_no
        /// </summary> 
        public bool fp_no
        {
            get { return this._fp_no; }
            // The literal passed to RaisePropertyChanged must match the property name exactly;
            // renaming the property without renaming this string would report the change under a
            // name no binding uses.
            set { this._fp_no = value; RaisePropertyChanged("fp_no"); }
        }
        private bool _xmht_no;

        /// <summary>
        /// xmht_no
        /// </summary> 
        public bool xmht_no
        {
            get { return this._xmht_no; }
            set { this._xmht_no = value; RaisePropertyChanged("xmht_no"); }
        }
        private bool _fj_name;

        /// <summary>
        /// fj_name
        /// </summary> 
        public bool fj_name
        {
            get { return this._fj_name; }
            set { this._fj_name = value; RaisePropertyChanged("fj_name"); }
        }
        private bool _kp_date;

        /// <summary>
        /// kp_date
        /// </summary> 
        public bool kp_date
        {
            get { return this._kp_date; }
            // Although the name mentions a date, this property holds only a bool flag, never the
            // date itself.
            set { this._kp_date = value; RaisePropertyChanged("kp_date"); }
        }
        private bool _gf_nsrsbh;

        /// <summary>
        /// gf_nsrsbh
        /// </summary> 
        public bool gf_nsrsbh
        {
            get { return this._gf_nsrsbh; }
            set { this._gf_nsrsbh = value; RaisePropertyChanged("gf_nsrsbh"); }
        }
        private bool _hwmc;

        /// <summary>
        /// hwmc
        /// </summary> 
        public bool hwmc
        {
            get { return this._hwmc; }
            set { this._hwmc = value; RaisePropertyChanged("hwmc"); }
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
        private bool _unitcode;

        /// <summary>
        /// unitcode
        /// </summary> 
        public bool unitcode
        {
            get { return this._unitcode; }
            set { this._unitcode = value; RaisePropertyChanged("unitcode"); }
        }
        private bool _qnt;

        /// <summary>
        /// qnt
        /// </summary> 
        public bool qnt
        {
            get { return this._qnt; }
            set { this._qnt = value; RaisePropertyChanged("qnt"); }
        }
        private bool _pri;

        /// <summary>
        /// pri
        /// </summary> 
        public bool pri
        {
            get { return this._pri; }
            set { this._pri = value; RaisePropertyChanged("pri"); }
        }
        private bool _bicode;

        /// <summary>
        /// bicode
        /// </summary> 
        public bool bicode
        {
            get { return this._bicode; }
            set { this._bicode = value; RaisePropertyChanged("bicode"); }
        }
        private bool _amt;

        /// <summary>
        /// amt
        /// </summary> 
        public bool amt
        {
            get { return this._amt; }
            // Like every setter in this class, this one accepts either bool value without any
            // check; true and false are both stored and both announced.
            set { this._amt = value; RaisePropertyChanged("amt"); }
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
            set { this._tz_date = value; RaisePropertyChanged("tz_date"); }
        }
        private bool _note;

        /// <summary>
        /// note
        /// </summary> 
        public bool note
        {
            get { return this._note; }
            set { this._note = value; RaisePropertyChanged("note"); }
        }
        private bool _xmht_id;

        /// <summary>
        /// xmht_id
        /// </summary> 
        public bool xmht_id
        {
            get { return this._xmht_id; }
            set { this._xmht_id = value; RaisePropertyChanged("xmht_id"); }
        }
        private bool _xf_mc;

        /// <summary>
        /// xf_mc
        /// </summary> 
        public bool xf_mc
        {
            get { return this._xf_mc; }
            set { this._xf_mc = value; RaisePropertyChanged("xf_mc"); }
        }

        private bool _gf_mc;
        /// <summary>
        /// gf_mc
        /// </summary> 
        public bool gf_mc
        {
            get { return this._gf_mc; }
            set { this._gf_mc = value; RaisePropertyChanged("gf_mc"); }
        }

        public ckfpErrorEntity()
        {
            // The clearing runs inside the constructor, so no caller can attach a handler to this
            // instance before the flags are reset.
            this.InitializeBaseProperty();
        }

    }
}
