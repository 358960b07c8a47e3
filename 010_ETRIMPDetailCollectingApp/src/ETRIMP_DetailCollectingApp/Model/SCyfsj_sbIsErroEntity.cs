/*
 * Holds one error flag per yfsj_sb field, so a form can mark each input on its own. Every flag
 * starts false and changes only when a caller sets it. Each setter stores the value and then
 * raises PropertyChanged with its own property name, so a bound view restyles just that field.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Error marks of the taxable-services yfsj_sb dialog (AddUpdYfsjSbViewModel): one bool per
    /// yfsj_sb field, set by name by the DetailCollectionBizLogic checks, as SCthly_infoIsErroEntity.
    /// Written from the entity's fields: the first commit lacks this class.
    /// </summary>
    public class SCyfsj_sbIsErroEntity : ObservableObject
    {
        /// <summary>
        /// Every pair below follows one pattern: a private backing bool and a public property. The
        /// setter raises the notification on every assignment, even when the new value equals the
        /// old one, so setting a flag to false again still refreshes its bindings.
        /// </summary>
        private bool _bicode;
        public bool bicode { get { return _bicode; } set { _bicode = value; RaisePropertyChanged("bicode"); } }
        private bool _biname;
        public bool biname { get { return _biname; } set { _biname = value; RaisePropertyChanged("biname"); } }
        private bool _cmcode;
        public bool cmcode { get { return _cmcode; } set { _cmcode = value; RaisePropertyChanged("cmcode"); } }
        private bool _cmname;
        public bool cmname { get { return _cmname; } set { _cmname = value; RaisePropertyChanged("cmname"); } }
        private bool _gbcode;
        public bool gbcode { get { return _gbcode; } set { _gbcode = value; RaisePropertyChanged("gbcode"); } }
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly. A
        /// property renamed without its string would leave the binding showing a stale mark.
        /// </summary>
        private bool _lj_date;
        public bool lj_date { get { return _lj_date; } set { _lj_date = value; RaisePropertyChanged("lj_date"); } }
        private bool _name;
        public bool name { get { return _name; } set { _name = value; RaisePropertyChanged("name"); } }
        private bool _sb_flag;
        public bool sb_flag { get { return _sb_flag; } set { _sb_flag = value; RaisePropertyChanged("sb_flag"); } }
        private bool _sb_no;
        public bool sb_no { get { return _sb_no; } set { _sb_no = value; RaisePropertyChanged("sb_no"); } }
        private bool _sb_ym;
        public bool sb_ym { get { return _sb_ym; } set { _sb_ym = value; RaisePropertyChanged("sb_ym"); } }
        private bool _sk_bicode;
        public bool sk_bicode { get { return _sk_bicode; } set { _sk_bicode = value; RaisePropertyChanged("sk_bicode"); } }
        private bool _sk_biname;
        public bool sk_biname { get { return _sk_biname; } set { _sk_biname = value; RaisePropertyChanged("sk_biname"); } }
        /// <summary>
        /// sk_usd_hl and sk_yb_hl follow the same pattern as usd_hl and yb_hl but are separate
        /// flags, so marking one never marks the other.
        /// </summary>
        private bool _sk_usd_hl;
        public bool sk_usd_hl { get { return _sk_usd_hl; } set { _sk_usd_hl = value; RaisePropertyChanged("sk_usd_hl"); } }
        private bool _sk_yb_hl;
        public bool sk_yb_hl { get { return _sk_yb_hl; } set { _sk_yb_hl = value; RaisePropertyChanged("sk_yb_hl"); } }
        private bool _usd_hl;
        public bool usd_hl { get { return _usd_hl; } set { _usd_hl = value; RaisePropertyChanged("usd_hl"); } }
        private bool _yb_hl;
        public bool yb_hl { get { return _yb_hl; } set { _yb_hl = value; RaisePropertyChanged("yb_hl"); } }
        private bool _yfsjsb_ID;
        public bool yfsjsb_ID { get { return _yfsjsb_ID; } set { _yfsjsb_ID = value; RaisePropertyChanged("yfsjsb_ID"); } }
        private bool _ysxmbh;
        public bool ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; RaisePropertyChanged("ysxmbh"); } }
        /// <summary>
        /// ywlx and ywlxcode are separate flags as well, so a caller that checks both fields must
        /// set each flag itself.
        /// </summary>
        private bool _ywlx;
        public bool ywlx { get { return _ywlx; } set { _ywlx = value; RaisePropertyChanged("ywlx"); } }
        private bool _ywlxcode;
        public bool ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; RaisePropertyChanged("ywlxcode"); } }
    }
}
