/*
 * Keeps one true-or-false flag for each of 36 fields of a record, and shows each flag as a
 * property that a screen can bind to. Each setter stores the value in its backing field and then
 * raises a change notification through the ObservableObject base, using the property's own name.
 * The constructor passes the new instance to ErrorFlags.SetAll with false, and setters called
 * later change single flags, each with its own notification. Nothing in the class decides when a
 * flag should be true, so callers set the flags from outside in any order.
 */
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Every setter calls RaisePropertyChanged from the ObservableObject base, so that base class
    /// carries all the notification behaviour. This class only stores values and passes on the
    /// names.
    /// </summary>
    public class gw_gxht_fkdIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Sets every field flag to false: no field is marked wrong.
        /// </summary>
        private static void RestModelPropertyToFalse(object entity)
        {
            // The entity is passed only as object, so at compile time the helper gets no knowledge
            // of this class's properties.
            ErrorFlags.SetAll(entity, false);
        }

        /// <summary>
        /// There is one backing field for each property below, named as the property with a leading
        /// underscore. Under C# rules each starts false before the constructor body runs.
        /// </summary>
        private bool _gxht_fkd_id;
        private bool _gxht_fkd_no;
        private bool _gxht_id;
        private bool _gxht_no;
        private bool _ht_mc;
        private bool _je;
        private bool _nsrdj_no;
        private bool _nsrmc;
        private bool _fkfs;
        private bool _fkdx;
        private bool _khh;
        private bool _acc_no;
        private bool _yfk_date;
        private bool _sqr;
        private bool _sq_date;
        private bool _spr;
        private bool _sp_date;
        private bool _sp_flag;
        private bool _spyj;
        private bool _fs_spr;
        private bool _fs_sp_date;
        private bool _fs_sp_flag;
        private bool _fs_spyj;
        private bool _op_user;
        private bool _op_date;
        private bool _tz_user;
        private bool _tz_date;
        private bool _note;
        private bool _flag;
        private bool _fk_flag;
        private bool _cjr;
        private bool _cj_date;
        private bool _fp_dd_no;
        private bool _pz_no;
        private bool _fj_name;
        private bool _have_fj;


        /// <summary>
        /// Every property in this class has the same form: the getter returns the backing field,
        /// and the setter writes the field and then notifies under a fixed name string.
        /// </summary>
        public bool gxht_fkd_id
        {
            get
            {
                return _gxht_fkd_id;
            }
            set
            {
                // The field is written before the notification is raised, so code that reacts to
                // the notification reads the new value. In the opposite order it would read the
                // old one.
                _gxht_fkd_id = value;
                // No equality check comes before this call, so setting the same value again still
                // raises a notification. The string must match the property name exactly, because
                // it is the only link between the notification and the property.
                base.RaisePropertyChanged("gxht_fkd_id");
            }
        }
        public bool gxht_fkd_no
        {
            get
            {
                return _gxht_fkd_no;
            }
            set
            {
                _gxht_fkd_no = value;
                base.RaisePropertyChanged("gxht_fkd_no");
            }
        }
        public bool gxht_id
        {
            get
            {
                return _gxht_id;
            }
            set
            {
                _gxht_id = value;
                base.RaisePropertyChanged("gxht_id");
            }
        }
        public bool gxht_no
        {
            get
            {
                return _gxht_no;
            }
            set
            {
                _gxht_no = value;
                base.RaisePropertyChanged("gxht_no");
            }
        }
        public bool ht_mc
        {
            get
            {
                return _ht_mc;
            }
            set
            {
                _ht_mc = value;
                base.RaisePropertyChanged("ht_mc");
            }
        }
        /// <summary>
        /// Like every flag here, je has its own backing field, so setting it changes no other flag.
        /// </summary>
        public bool je
        {
            get
            {
                return _je;
            }
            set
            {
                _je = value;
                base.RaisePropertyChanged("je");
            }
        }
        public bool nsrdj_no
        {
            get
            {
                return _nsrdj_no;
            }
            set
            {
                _nsrdj_no = value;
                base.RaisePropertyChanged("nsrdj_no");
            }
        }
        public bool nsrmc
        {
            get
            {
                return _nsrmc;
            }
            set
            {
                _nsrmc = value;
                base.RaisePropertyChanged("nsrmc");
            }
        }
        public bool fkfs
        {
            get
            {
                return _fkfs;
            }
            set
            {
                _fkfs = value;
                base.RaisePropertyChanged("fkfs");
            }
        }
        public bool fkdx
        {
            get
            {
                return _fkdx;
            }
            set
            {
                _fkdx = value;
                base.RaisePropertyChanged("fkdx");
            }
        }
        public bool khh
        {
            get
            {
                return _khh;
            }
            set
            {
                _khh = value;
                base.RaisePropertyChanged("khh");
            }
        }
        /// <summary>
        /// The getter has no side effects, so reading acc_no any number of times raises no
        /// notification.
        /// </summary>
        public bool acc_no
        {
            get
            {
                return _acc_no;
            }
            set
            {
                _acc_no = value;
                base.RaisePropertyChanged("acc_no");
            }
        }
        public bool yfk_date
        {
            get
            {
                return _yfk_date;
            }
            set
            {
                _yfk_date = value;
                base.RaisePropertyChanged("yfk_date");
            }
        }
        public bool sqr
        {
            get
            {
                return _sqr;
            }
            set
            {
                _sqr = value;
                base.RaisePropertyChanged("sqr");
            }
        }
        public bool sq_date
        {
            get
            {
                return _sq_date;
            }
            set
            {
                _sq_date = value;
                base.RaisePropertyChanged("sq_date");
            }
        }
        public bool spr
        {
            get
            {
                return _spr;
            }
            set
            {
                _spr = value;
                base.RaisePropertyChanged("spr");
            }
        }
        public bool sp_date
        {
            get
            {
                return _sp_date;
            }
            set
            {
                _sp_date = value;
                base.RaisePropertyChanged("sp_date");
            }
        }
        /// <summary>
        /// The setter of sp_flag accepts true and false alike without checks, so any rule for when
        /// it may be set must be kept by the caller.
        /// </summary>
        public bool sp_flag
        {
            get
            {
                return _sp_flag;
            }
            set
            {
                _sp_flag = value;
                base.RaisePropertyChanged("sp_flag");
            }
        }
        public bool spyj
        {
            get
            {
                return _spyj;
            }
            set
            {
                _spyj = value;
                base.RaisePropertyChanged("spyj");
            }
        }
        /// <summary>
        /// The four fs_ flags match spr, sp_date, sp_flag and spyj name for name, but they use
        /// separate backing fields and notification names. Setting one group leaves the other
        /// unchanged.
        /// </summary>
        public bool fs_spr
        {
            get
            {
                return _fs_spr;
            }
            set
            {
                _fs_spr = value;
                base.RaisePropertyChanged("fs_spr");
            }
        }
        public bool fs_sp_date
        {
            get
            {
                return _fs_sp_date;
            }
            set
            {
                _fs_sp_date = value;
                base.RaisePropertyChanged("fs_sp_date");
            }
        }
        public bool fs_sp_flag
        {
            get
            {
                return _fs_sp_flag;
            }
            set
            {
                _fs_sp_flag = value;
                base.RaisePropertyChanged("fs_sp_flag");
            }
        }
        public bool fs_spyj
        {
            get
            {
                return _fs_spyj;
            }
            set
            {
                _fs_spyj = value;
                base.RaisePropertyChanged("fs_spyj");
            }
        }
        public bool op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user = value;
                base.RaisePropertyChanged("op_user");
            }
        }
        public bool op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date = value;
                base.RaisePropertyChanged("op_date");
            }
        }
        public bool tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user = value;
                base.RaisePropertyChanged("tz_user");
            }
        }
        public bool tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                _tz_date = value;
                base.RaisePropertyChanged("tz_date");
            }
        }
        public bool note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                base.RaisePropertyChanged("note");
            }
        }
        /// <summary>
        /// flag and fk_flag are independent, each with its own field and name string, so an update
        /// to one never notifies for the other.
        /// </summary>
        public bool flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
                base.RaisePropertyChanged("flag");
            }
        }
        public bool fk_flag
        {
            get
            {
                return _fk_flag;
            }
            set
            {
                _fk_flag = value;
                base.RaisePropertyChanged("fk_flag");
            }
        }
        public bool cjr
        {
            get
            {
                return _cjr;
            }
            set
            {
                _cjr = value;
                base.RaisePropertyChanged("cjr");
            }
        }
        public bool cj_date
        {
            get
            {
                return _cj_date;
            }
            set
            {
                _cj_date = value;
                base.RaisePropertyChanged("cj_date");
            }
        }
        public bool fp_dd_no
        {
            get
            {
                return _fp_dd_no;
            }
            set
            {
                _fp_dd_no = value;
                base.RaisePropertyChanged("fp_dd_no");
            }
        }
        public bool pz_no
        {
            get
            {
                return _pz_no;
            }
            set
            {
                _pz_no = value;
                base.RaisePropertyChanged("pz_no");
            }
        }
        public bool fj_name
        {
            get
            {
                return _fj_name;
            }
            set
            {
                _fj_name = value;
                base.RaisePropertyChanged("fj_name");
            }
        }
        /// <summary>
        /// have_fj is the last of the 36 flags. A new flag needs its own backing field and a
        /// property in this same form, with a name string that matches exactly.
        /// </summary>
        public bool have_fj
        {
            get
            {
                return _have_fj;
            }
            set
            {
                _have_fj = value;
                base.RaisePropertyChanged("have_fj");
            }
        }

        /// <summary>
        /// The constructor takes no arguments, so any caller can create an instance and then set
        /// individual flags.
        /// </summary>
        public gw_gxht_fkdIsErrorEntity()
        {
            // The backing fields are already false here under C# rules. The helper is also called
            // with false, so a new instance starts with no flag set unless SetAll does more than
            // its argument suggests.
            RestModelPropertyToFalse(this);
        }
    }
}
