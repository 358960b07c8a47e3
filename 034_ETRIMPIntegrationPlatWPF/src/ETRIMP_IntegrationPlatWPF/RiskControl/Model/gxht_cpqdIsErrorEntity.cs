/*
 * Keeps nineteen independent Boolean flags, one per named field, for a view to bind to. Each flag
 * lives in a private backing field and is exposed through a property whose setter stores the value
 * and then passes the property's own name to RaisePropertyChanged, inherited from
 * ObservableObject. The flags share no state and need no order of assignment. Until a caller sets
 * a flag it reads false, the Boolean default.
 */
using ElraDor.Helper;
using System;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Deriving from ObservableObject supplies RaisePropertyChanged, which every setter below calls
    /// after writing its backing field.
    /// </summary>
    public class gxht_cpqdIsErrorEntity:ObservableObject
    {
        private Boolean _gxht_cpqd_id;

        public Boolean gxht_cpqd_id
        {
            get { return _gxht_cpqd_id; }
            // The setter never compares the new value with the stored one, so RaisePropertyChanged
            // runs on every assignment: setting true when the flag is already true still raises
            // it.
            set { _gxht_cpqd_id = value; RaisePropertyChanged("gxht_cpqd_id"); }
        }

        private Boolean _gxht_id;

        public Boolean gxht_id
        {
            get { return _gxht_id; }
            set { _gxht_id = value; RaisePropertyChanged("gxht_id"); }
        }

        private Boolean _cmcode;

        public Boolean cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; RaisePropertyChanged("cmcode"); }
        }

        private Boolean _cmname;

        public Boolean cmname
        {
            get { return _cmname; }
            set { _cmname = value; RaisePropertyChanged("cmname"); }
        }

        private Boolean _ggxh;

        public Boolean ggxh
        {
            get { return _ggxh; }
            // Each name string is typed by hand to match its property. If a property is renamed
            // and its string is not, the change is announced under the old name.
            set { _ggxh = value; RaisePropertyChanged("ggxh"); }
        }

        private Boolean _unitcode;

        public Boolean unitcode
        {
            get { return _unitcode; }
            set { _unitcode = value; RaisePropertyChanged("unitcode"); }
        }

        private Boolean _qnt;

        public Boolean qnt
        {
            get { return _qnt; }
            set { _qnt = value; RaisePropertyChanged("qnt"); }
        }

        private Boolean _pri;

        public Boolean pri
        {
            get { return _pri; }
            set { _pri = value; RaisePropertyChanged("pri"); }
        }

        private Boolean _je;

        public Boolean je
        {
            get { return _je; }
            set { _je = value; RaisePropertyChanged("je"); }
        }

        private Boolean _op_user;

        public Boolean op_user
        {
            get { return _op_user; }
            // The field is written before RaisePropertyChanged runs, so anything reading op_user
            // when the change is raised already sees the new value.
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }

        private Boolean _op_date;

        public Boolean op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }

        private Boolean _tz_user;

        public Boolean tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }

        private Boolean _tz_date;

        public Boolean tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }

        private Boolean _note;

        public Boolean note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private Boolean _fx_flag;

        public Boolean fx_flag
        {
            get { return _fx_flag; }
            // Like every flag here, fx_flag holds only true or false and has no null state. A
            // caller cannot tell "never set" apart from an explicit false.
            set { _fx_flag = value; RaisePropertyChanged("fx_flag"); }
        }

        private Boolean _gzjb;

        public Boolean gzjb
        {
            get { return _gzjb; }
            set { _gzjb = value; RaisePropertyChanged("gzjb"); }
        }

        private Boolean _st_date;

        public Boolean st_date
        {
            get { return _st_date; }
            set { _st_date = value; RaisePropertyChanged("st_date"); }
        }

        private Boolean _end_date;

        public Boolean end_date
        {
            get { return _end_date; }
            set { _end_date = value; RaisePropertyChanged("end_date"); }
        }

        private Boolean _djyy;

        public Boolean djyy
        {
            get { return _djyy; }
            // djyy follows the same store-then-raise pattern as the other flags and raises under
            // its own name.
            set { _djyy = value; RaisePropertyChanged("djyy"); }
        }
    }
}
