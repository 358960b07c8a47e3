/*
 * Holds fifteen independent boolean flags for binding to a view. Each property wraps a private
 * field, and each setter stores the value, then calls RaisePropertyChanged, inherited from
 * ObservableObject, with its own property name as a string. No flag reads or changes another, so
 * callers set and read each one separately.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    public class SCthly_infoIsErroEntity : ObservableObject
    {
        /// <summary>
        /// Every backing field starts false, and the empty constructor leaves it that way, so a new
        /// instance reports false for all fifteen properties.
        /// </summary>
        private bool _sb_ym;
        private bool _yf;
        private bool _sb_no;
        private bool _yslb;
        private bool _yslb_name;
        private bool _hphz_amt;
        private bool _qttl_amt;
        private bool _sjgt_amt;
        private bool _ykc_amt;
        private bool _qsh_amt;
        private bool _note;
        private bool _sb_flag;
        private bool _sh_flag;
        private bool _bsy;
        private bool _flag;

        public bool sb_ym
        {
            get { return _sb_ym; }
            // The notification is raised even when the new value equals the old one, since the
            // setter makes no comparison. The string literal must match the property name exactly;
            // if the property is renamed but this literal is not, bound views keep listening for a
            // name that is never raised. The same pattern repeats in every setter below.
            set { _sb_ym = value; RaisePropertyChanged("sb_ym"); }
        }

        public bool yf
        {
            get { return _yf; }
            set { _yf = value; RaisePropertyChanged("yf"); }
        }

        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }

        public bool yslb
        {
            get { return _yslb; }
            set { _yslb = value; RaisePropertyChanged("yslb"); }
        }

        public bool yslb_name
        {
            get { return _yslb_name; }
            set { _yslb_name = value; RaisePropertyChanged("yslb_name"); }
        }

        public bool hphz_amt
        {
            get { return _hphz_amt; }
            set { _hphz_amt = value; RaisePropertyChanged("hphz_amt"); }
        }

        public bool qttl_amt
        {
            get { return _qttl_amt; }
            set { _qttl_amt = value; RaisePropertyChanged("qttl_amt"); }
        }

        public bool sjgt_amt
        {
            get { return _sjgt_amt; }
            set { _sjgt_amt = value; RaisePropertyChanged("sjgt_amt"); }
        }

        public bool ykc_amt
        {
            get { return _ykc_amt; }
            set { _ykc_amt = value; RaisePropertyChanged("ykc_amt"); }
        }

        public bool qsh_amt
        {
            get { return _qsh_amt; }
            set { _qsh_amt = value; RaisePropertyChanged("qsh_amt"); }
        }

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }

        public bool sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; RaisePropertyChanged("sh_flag"); }
        }

        public bool bsy
        {
            get { return _bsy; }
            set { _bsy = value; RaisePropertyChanged("bsy"); }
        }

        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }

        /// <summary>
        /// Sets nothing, so flags are filled in afterwards through the setters, and each of those
        /// assignments notifies.
        /// </summary>
        public SCthly_infoIsErroEntity()
        {
        }
    }
}
