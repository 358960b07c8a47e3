/*
 * Wraps a GhqyCode for WPF binding and adds four pairs of values, each made of a bool and a text
 * string. Every setter stores the new value and then raises PropertyChanged with the property's
 * name, so bound controls refresh. Change is raised even when the value is unchanged. A new
 * instance starts with no code, all flags false and all texts empty.
 */
using Entities.CodeTable;
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model {
    public class GhqyCodeEntity : ObservableObject {
        #region 企业代码项
        private GhqyCode _GhqyCode;
        public GhqyCode GhqyCode {
            get { return _GhqyCode; }
            set {
                _GhqyCode = value;
                // The string passed must match the property name exactly, or bindings on this
                // property will not update.
                this.RaisePropertyChanged("GhqyCode");
            }
        }
        /// <summary>
        /// Each bool below is paired with a string property whose name ends in Text; the two are
        /// set independently, and nothing here keeps them in step.
        /// </summary>
        private bool _ghnsrdj_no = false;
        public bool ghnsrdj_no {
            get { return _ghnsrdj_no; }
            set {
                _ghnsrdj_no = value;
                this.RaisePropertyChanged("ghnsrdj_no");
            }
        } 
        private string _ghnsrdj_noText;
        public string ghnsrdj_noText {
            get { return _ghnsrdj_noText; }
            set {
                _ghnsrdj_noText = value;
                this.RaisePropertyChanged("ghnsrdj_noText");
            }
        }
        private bool _ghcpname = false;
        public bool ghcpname {
            get { return _ghcpname; }
            set {
                _ghcpname = value;
                this.RaisePropertyChanged("ghcpname");
            }
        } 
        private string _ghcpnameText;
        public string ghcpnameText {
            get { return _ghcpnameText; }
            set {
                _ghcpnameText = value;
                this.RaisePropertyChanged("ghcpnameText");
            }
        }

        private bool _ghqylx = false;
        public bool ghqylx {
            get { return _ghqylx; }
            set {
                _ghqylx = value;
                this.RaisePropertyChanged("ghqylx");
            }
        }
        private string _ghqylxText;
        public string ghqylxText {
            get { return _ghqylxText; }
            set {
                _ghqylxText = value;
                this.RaisePropertyChanged("ghqylxText");
            }
        }

        private bool _islocal = false;
        public bool islocal {
            get { return _islocal; }
            set {
                _islocal = value;
                this.RaisePropertyChanged("islocal");
            }
        }
        private string _islocalText;
        public string islocalText {
            get { return _islocalText; }
            set {
                _islocalText = value;
                this.RaisePropertyChanged("islocalText");
            }
        }
        #endregion

        /// <summary>
        /// The texts start as empty strings, so bound text fields show blank rather than null; the
        /// bools already start false through their field initializers.
        /// </summary>
        public GhqyCodeEntity() {
            _GhqyCode = null;
            _ghnsrdj_noText = "";
            _ghcpnameText = "";
            _ghqylxText = "";
            _islocalText = "";
        }

    }

}
