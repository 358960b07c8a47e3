/*
 * Holds one true/false value per named field, plus one byte array, as a bindable model. Each
 * property setter stores the value and then calls RaisePropertyChanged from the ObservableObject
 * base class with that property's name. No state is shared between properties, and no property
 * depends on another. Any number of properties can be set, in any order.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Every setter raises its notification without first comparing the new value to the old one.
    /// Assigning the same value again still produces a notification.
    /// </summary>
    public class gxhtIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Each backing field starts at the bool default, false, until its setter runs. Only _fj
        /// differs in type.
        /// </summary>
        private bool _gxht_id;
        private bool _xmht_id;
        private bool _gxht_no;
        private bool _ht_mc;
        private bool _nsrdj_no;
        private bool _nsrmc;
        private bool _nsrmc_wl;
        private bool _xmht_no;
        private bool _xmht_mc;
        private bool _fsfs;
        private bool _mdd;
        private bool _hw_amt;
        private bool _yfk;
        private bool _fkfs;
        private bool _fkfs_mc;
        private bool _qdr;
        private bool _qd_date;
        private bool _sqr;
        private bool _sq_date;
        private bool _cjr;
        private bool _cj_date;
        private bool _spr;
        private bool _sp_date;
        private bool _spyj;
        private bool _sp_flag;
        private bool _op_user;
        private bool _op_date;
        private bool _tz_user;
        private bool _tz_date;
        private bool _note;
        private bool _flag;
        private bool _ghs_id;
        /// <summary>
        /// This is the only member that is not a bool. As a reference type, it starts as null.
        /// </summary>
        private byte[] _fj;
        private bool _fj_name;
        private bool _acc_no;
        private bool _khh_mc;

        /// <summary>
        /// Each bool property follows the same pattern: store, then notify under a name written as
        /// a string literal. If a property is renamed, its literal must be changed to match.
        /// Otherwise the notification goes out under the old name, and anything listening for the
        /// new name is not told.
        /// </summary>
        public bool gxht_id { get { return _gxht_id; } set { _gxht_id = value; RaisePropertyChanged("gxht_id"); } }
        public bool xmht_id { get { return _xmht_id; } set { _xmht_id = value; RaisePropertyChanged("xmht_id"); } }
        public bool gxht_no { get { return _gxht_no; } set { _gxht_no = value; RaisePropertyChanged("gxht_no"); } }
        public bool ht_mc { get { return _ht_mc; } set { _ht_mc = value; RaisePropertyChanged("ht_mc"); } }
        public bool nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); } }
        public bool nsrmc { get { return _nsrmc; } set { _nsrmc = value; RaisePropertyChanged("nsrmc"); } }
        public bool nsrmc_wl { get { return _nsrmc_wl; } set { _nsrmc_wl = value; RaisePropertyChanged("nsrmc_wl"); } }
        public bool xmht_no { get { return _xmht_no; } set { _xmht_no = value; RaisePropertyChanged("xmht_no"); } }
        public bool xmht_mc { get { return _xmht_mc; } set { _xmht_mc = value; RaisePropertyChanged("xmht_mc"); } }
        public bool fsfs { get { return _fsfs; } set { _fsfs = value; RaisePropertyChanged("fsfs"); } }
        public bool mdd { get { return _mdd; } set { _mdd = value; RaisePropertyChanged("mdd"); } }
        public bool hw_amt { get { return _hw_amt; } set { _hw_amt = value; RaisePropertyChanged("hw_amt"); } }
        public bool yfk { get { return _yfk; } set { _yfk = value; RaisePropertyChanged("yfk"); } }
        public bool fkfs { get { return _fkfs; } set { _fkfs = value; RaisePropertyChanged("fkfs"); } }
        public bool fkfs_mc { get { return _fkfs_mc; } set { _fkfs_mc = value; RaisePropertyChanged("fkfs_mc"); } }
        public bool qdr { get { return _qdr; } set { _qdr = value; RaisePropertyChanged("qdr"); } }
        public bool qd_date { get { return _qd_date; } set { _qd_date = value; RaisePropertyChanged("qd_date"); } }
        public bool sqr { get { return _sqr; } set { _sqr = value; RaisePropertyChanged("sqr"); } }
        public bool sq_date { get { return _sq_date; } set { _sq_date = value; RaisePropertyChanged("sq_date"); } }
        public bool cjr { get { return _cjr; } set { _cjr = value; RaisePropertyChanged("cjr"); } }
        public bool cj_date { get { return _cj_date; } set { _cj_date = value; RaisePropertyChanged("cj_date"); } }
        public bool spr { get { return _spr; } set { _spr = value; RaisePropertyChanged("spr"); } }
        public bool sp_date { get { return _sp_date; } set { _sp_date = value; RaisePropertyChanged("sp_date"); } }
        public bool spyj { get { return _spyj; } set { _spyj = value; RaisePropertyChanged("spyj"); } }
        public bool sp_flag { get { return _sp_flag; } set { _sp_flag = value; RaisePropertyChanged("sp_flag"); } }
        public bool op_user { get { return _op_user; } set { _op_user = value; RaisePropertyChanged("op_user"); } }
        public bool op_date { get { return _op_date; } set { _op_date = value; RaisePropertyChanged("op_date"); } }
        public bool tz_user { get { return _tz_user; } set { _tz_user = value; RaisePropertyChanged("tz_user"); } }
        public bool tz_date { get { return _tz_date; } set { _tz_date = value; RaisePropertyChanged("tz_date"); } }
        public bool note { get { return _note; } set { _note = value; RaisePropertyChanged("note"); } }
        public bool flag { get { return _flag; } set { _flag = value; RaisePropertyChanged("flag"); } }
        public bool ghs_id { get { return _ghs_id; } set { _ghs_id = value; RaisePropertyChanged("ghs_id"); } }
        /// <summary>
        /// The setter keeps the array reference it is given and notifies under nameof(fj), which
        /// follows a rename automatically. Changing bytes inside the stored array does not go
        /// through this setter, so it raises no notification. Only assigning an array, even the
        /// same one, does.
        /// </summary>
        public byte[] fj { get { return _fj; } set { _fj = value; RaisePropertyChanged(nameof(fj)); } }
        public bool fj_name { get { return _fj_name; } set { _fj_name = value; RaisePropertyChanged("fj_name"); } }
        public bool acc_no { get { return _acc_no; } set { _acc_no = value; RaisePropertyChanged("acc_no"); } }
        public bool khh_mc { get { return _khh_mc; } set { _khh_mc = value; RaisePropertyChanged("khh_mc"); } }
        /// <summary>
        /// The constructor sets nothing, so a new instance has every bool at false and fj at null.
        /// No notification fires until a setter is called.
        /// </summary>
        public gxhtIsErrorEntity()
        {
        }
    }
}
