/*
 * Holds one error flag for each field of the verification-application form. Each setter stores its
 * value and raises PropertyChanged with the property's own name on every assignment, so bound
 * controls update.
 */
using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    /// Which fields of a verification application (jlsb_info) being added or modified are in error (AddUpdJLSBViewModel).
    /// </summary>
    public class JLSBIsErrorEntity : ObservableObject
    {
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }

        private bool _year;
        public bool year
        {
            get { return _year; }
            set
            {
                _year = value;
                RaisePropertyChanged("year");
            }
        }

        private bool _hgdjc_no;
        public bool hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                RaisePropertyChanged("hgdjc_no");
            }
        }

        private bool _sjfpl;
        public bool sjfpl
        {
            get { return _sjfpl; }
            set
            {
                // Keep this string identical to the property name when renaming, or the binding
                // stops refreshing.
                _sjfpl = value;
                RaisePropertyChanged("sjfpl");
            }
        }
    }
}
