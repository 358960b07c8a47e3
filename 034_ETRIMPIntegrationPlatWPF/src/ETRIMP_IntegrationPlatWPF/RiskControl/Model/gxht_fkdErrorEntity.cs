/*
 * Holds a flat set of 32 boolean flags, one for each name such as gxht_fkd_id, je or cj_date, and
 * announces every change through its base class so that observers keyed by property name can
 * react. Each public property reads and writes its own private backing field, and those fields are
 * declared together at the end of the class. Each setter then passes its own name as a string to
 * base.RaisePropertyChanged. No flag depends on another, so they can be set in any order, and
 * every flag starts as false until it is assigned.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// The class adds no logic beyond its getter and setter pairs. Change notification comes from
    /// ObservableObject, and the only argument each setter hands to it is the property name.
    /// </summary>
    public class gxht_fkdErrorEntity : ObservableObject
    {
        /// <summary>
        /// Every property follows the same order: the getter returns the backing field as is, and
        /// the setter stores the value before it notifies. A listener that reads the property
        /// during the notification therefore already sees the new value.
        /// </summary>
        public bool gxht_fkd_id
        {
            get
            {
                return this._gxht_fkd_id;
            }
            set
            {
                this._gxht_fkd_id = value;
                // The setter has no equality check. Assigning the same value again, for example
                // true to a flag that is already true, still calls RaisePropertyChanged once for
                // that assignment.
                base.RaisePropertyChanged("gxht_fkd_id");
            }
        }

        /// <summary>
        /// The string passed in each setter must match the property name exactly. If a property is
        /// renamed and its string is not, listeners that match changes by name will not tie the
        /// notification to this property.
        /// </summary>
        public bool gxht_fkd_no
        {
            get
            {
                return this._gxht_fkd_no;
            }
            set
            {
                this._gxht_fkd_no = value;
                base.RaisePropertyChanged("gxht_fkd_no");
            }
        }

        public bool gxht_id
        {
            get
            {
                return this._gxht_id;
            }
            set
            {
                this._gxht_id = value;
                base.RaisePropertyChanged("gxht_id");
            }
        }

        public bool gxht_no
        {
            get
            {
                return this._gxht_no;
            }
            set
            {
                this._gxht_no = value;
                base.RaisePropertyChanged("gxht_no");
            }
        }

        public bool ht_mc
        {
            get
            {
                return this._ht_mc;
            }
            set
            {
                this._ht_mc = value;
                base.RaisePropertyChanged("ht_mc");
            }
        }

        /// <summary>
        /// Setting several flags, for example je and then nsrdj_no, produces two separate
        /// notifications in that order. No batch update raises a single change for a group.
        /// </summary>
        public bool je
        {
            get
            {
                return this._je;
            }
            set
            {
                this._je = value;
                base.RaisePropertyChanged("je");
            }
        }

        public bool nsrdj_no
        {
            get
            {
                return this._nsrdj_no;
            }
            set
            {
                this._nsrdj_no = value;
                base.RaisePropertyChanged("nsrdj_no");
            }
        }

        public bool nsrmc
        {
            get
            {
                return this._nsrmc;
            }
            set
            {
                this._nsrmc = value;
                base.RaisePropertyChanged("nsrmc");
            }
        }

        /// <summary>
        /// Changing fkfs touches only _fkfs. Resetting the whole entity therefore means assigning
        /// false to each of the 32 properties one by one, which gives 32 notifications.
        /// </summary>
        public bool fkfs
        {
            get
            {
                return this._fkfs;
            }
            set
            {
                this._fkfs = value;
                base.RaisePropertyChanged("fkfs");
            }
        }

        public bool fkdx
        {
            get
            {
                return this._fkdx;
            }
            set
            {
                this._fkdx = value;
                base.RaisePropertyChanged("fkdx");
            }
        }

        public bool khh
        {
            get
            {
                return this._khh;
            }
            set
            {
                this._khh = value;
                base.RaisePropertyChanged("khh");
            }
        }

        public bool acc_no
        {
            get
            {
                return this._acc_no;
            }
            set
            {
                this._acc_no = value;
                base.RaisePropertyChanged("acc_no");
            }
        }

        /// <summary>
        /// yfk_date and the other names ending in _date are bool here. They hold only a true or
        /// false flag, not a date value.
        /// </summary>
        public bool yfk_date
        {
            get
            {
                return this._yfk_date;
            }
            set
            {
                this._yfk_date = value;
                base.RaisePropertyChanged("yfk_date");
            }
        }

        public bool sqr
        {
            get
            {
                return this._sqr;
            }
            set
            {
                this._sqr = value;
                base.RaisePropertyChanged("sqr");
            }
        }

        public bool sq_date
        {
            get
            {
                return this._sq_date;
            }
            set
            {
                this._sq_date = value;
                base.RaisePropertyChanged("sq_date");
            }
        }

        public bool spr
        {
            get
            {
                return this._spr;
            }
            set
            {
                this._spr = value;
                base.RaisePropertyChanged("spr");
            }
        }

        public bool sp_date
        {
            get
            {
                return this._sp_date;
            }
            set
            {
                this._sp_date = value;
                base.RaisePropertyChanged("sp_date");
            }
        }

        public bool sp_flag
        {
            get
            {
                return this._sp_flag;
            }
            set
            {
                this._sp_flag = value;
                base.RaisePropertyChanged("sp_flag");
            }
        }

        public bool spyj
        {
            get
            {
                return this._spyj;
            }
            set
            {
                this._spyj = value;
                base.RaisePropertyChanged("spyj");
            }
        }

        /// <summary>
        /// The fs_ properties carry the same four names as spr, sp_date, sp_flag and spyj, with a
        /// prefix. Each has its own backing field and its own notification name, so setting spr to
        /// true leaves fs_spr false and raises nothing for fs_spr.
        /// </summary>
        public bool fs_spr
        {
            get
            {
                return this._fs_spr;
            }
            set
            {
                this._fs_spr = value;
                base.RaisePropertyChanged("fs_spr");
            }
        }

        public bool fs_sp_date
        {
            get
            {
                return this._fs_sp_date;
            }
            set
            {
                this._fs_sp_date = value;
                base.RaisePropertyChanged("fs_sp_date");
            }
        }

        public bool fs_sp_flag
        {
            get
            {
                return this._fs_sp_flag;
            }
            set
            {
                this._fs_sp_flag = value;
                base.RaisePropertyChanged("fs_sp_flag");
            }
        }

        public bool fs_spyj
        {
            get
            {
                return this._fs_spyj;
            }
            set
            {
                this._fs_spyj = value;
                base.RaisePropertyChanged("fs_spyj");
            }
        }

        public bool op_user
        {
            get
            {
                return this._op_user;
            }
            set
            {
                this._op_user = value;
                base.RaisePropertyChanged("op_user");
            }
        }

        public bool op_date
        {
            get
            {
                return this._op_date;
            }
            set
            {
                this._op_date = value;
                base.RaisePropertyChanged("op_date");
            }
        }

        public bool tz_user
        {
            get
            {
                return this._tz_user;
            }
            set
            {
                this._tz_user = value;
                base.RaisePropertyChanged("tz_user");
            }
        }

        public bool tz_date
        {
            get
            {
                return this._tz_date;
            }
            set
            {
                this._tz_date = value;
                base.RaisePropertyChanged("tz_date");
            }
        }

        public bool note
        {
            get
            {
                return this._note;
            }
            set
            {
                this._note = value;
                base.RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// flag and fk_flag are distinct properties passing different strings. A listener watching
        /// "flag" gets no notification when fk_flag changes.
        /// </summary>
        public bool flag
        {
            get
            {
                return this._flag;
            }
            set
            {
                this._flag = value;
                base.RaisePropertyChanged("flag");
            }
        }

        public bool fk_flag
        {
            get
            {
                return this._fk_flag;
            }
            set
            {
                this._fk_flag = value;
                base.RaisePropertyChanged("fk_flag");
            }
        }

        public bool cjr
        {
            get
            {
                return this._cjr;
            }
            set
            {
                this._cjr = value;
                base.RaisePropertyChanged("cjr");
            }
        }

        /// <summary>
        /// cj_date is the last property. Its notification string follows the same exact-match rule
        /// as all the others.
        /// </summary>
        public bool cj_date
        {
            get
            {
                return this._cj_date;
            }
            set
            {
                this._cj_date = value;
                base.RaisePropertyChanged("cj_date");
            }
        }

        /// <summary>
        /// These fields are private and are written only by the matching setters above. A direct
        /// write to one of them inside the class would change the value without any notification.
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

        /// <summary>
        /// The fields pair one to one with the properties above. Each field name is the property
        /// name with a leading underscore, so a new flag needs both a field and a property that
        /// uses it.
        /// </summary>
        private bool _cj_date;
    }
}
