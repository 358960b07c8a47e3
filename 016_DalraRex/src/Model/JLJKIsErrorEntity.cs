/*
 * Holds one error flag for each field of the import-adjustment form, each stored in a private
 * field. Every setter stores the value and raises PropertyChanged with the property's name, so
 * bound controls can mark that field. The event is raised even when the value does not change.
 */
using ElraDor.Helper;

namespace DalraRex.Model
{
    /// <summary>
    /// Which fields of an import adjustment (jljk_info) being added or modified are in error (AddUpdImportAdjustViewModel).
    /// </summary>
    public class JLJKIsErrorEntity : ObservableObject
    {
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                // The string passed must match the property name exactly, or bindings on sb_ym
                // will not refresh.
                RaisePropertyChanged("sb_ym");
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

        private bool _cmcode;
        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }

        private bool _tdcode;
        public bool tdcode
        {
            get { return _tdcode; }
            set
            {
                _tdcode = value;
                RaisePropertyChanged("tdcode");
            }
        }

        private bool _hgDm;
        public bool hgDm
        {
            get { return _hgDm; }
            set
            {
                _hgDm = value;
                RaisePropertyChanged("hgDm");
            }
        }
    }
}
