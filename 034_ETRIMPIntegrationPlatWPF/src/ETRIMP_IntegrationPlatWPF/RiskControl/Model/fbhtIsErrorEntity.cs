/*
 * Holds twenty-seven independent boolean flags in a change-notifying model that derives from
 * ObservableObject. Each public property reads or writes one private backing field, and each
 * setter then calls the inherited RaisePropertyChanged with a name returned by PropertyName, which
 * fetches it from HiddenStrings by an integer id. No property reads another and no flag depends on
 * another. Nothing in the class fixes an order of calls, so any mix of flags can be set in any
 * order.
 */
using StringResources;
using ElraDor.Helper;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// A newly constructed instance has every flag false, because C# initialises bool fields to
    /// false, so callers only need to set the flags that should read true.
    /// </summary>
    public class fbhtIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// One backing field per public property below. Inside the class each field is written only
        /// by its matching setter, which keeps a change notification paired with every write made
        /// through the public API.
        /// </summary>
        private bool _fbhtId;
        private bool _xmhtId;
        private bool _fbhtNo;
        private bool _htMc;
        private bool _fbxmMc;
        private bool _fbxmNo;
        private bool _cbdw;
        private bool _je;
        private bool _kgDate;
        private bool _gq;
        private bool _jgDate;
        private bool _cbfs;
        private bool _cjr;
        private bool _cjDate;
        private bool _spr;
        private bool _spDate;
        private bool _spFlag;
        private bool _spyj;
        private bool _opUser;
        private bool _opDate;
        private bool _tzUser;
        private bool _tzDate;
        private bool _note;
        private bool _flag;
        private bool _gclx;
        private bool _fjName;
        private bool _bgFlag;

        /// <summary>
        /// Looks up a notification name in HiddenStrings by integer id and casts the result to
        /// string. The explicit cast throws InvalidCastException if the stored object is not a
        /// string, while a null result passes through as null and becomes the name handed to
        /// RaisePropertyChanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string PropertyName(int id)
        {
            return (string)HiddenStrings.Get(id);
        }

        /// <summary>
        /// The setter assigns first and notifies second, so a listener reacting to the notification
        /// already reads the new value through the getter. The notification is sent even when the
        /// written value equals the old one, since nothing compares them.
        /// </summary>
        public bool fbht_id
        {
            // Every accessor in this class carries MethodImplOptions.NoInlining, so the JIT emits
            // a real call for each get and set rather than folding the field access into the
            // caller.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fbhtId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fbhtId = value;
                // The name sent with each notification comes from the id, not from nameof, so
                // renaming fbht_id or any other property leaves its id untouched. The id must
                // still resolve to whatever name listeners compare against, or they will not see
                // the change for that property.
                RaisePropertyChanged(PropertyName(178442));
            }
        }

        public bool xmht_id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _xmhtId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _xmhtId = value;
                RaisePropertyChanged(PropertyName(50098));
            }
        }

        public bool fbht_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fbhtNo;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fbhtNo = value;
                RaisePropertyChanged(PropertyName(178460));
            }
        }

        public bool ht_mc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _htMc;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _htMc = value;
                RaisePropertyChanged(PropertyName(64802));
            }
        }

        public bool fbxm_mc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fbxmMc;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fbxmMc = value;
                RaisePropertyChanged(PropertyName(178478));
            }
        }

        public bool fbxm_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fbxmNo;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fbxmNo = value;
                RaisePropertyChanged(PropertyName(178496));
            }
        }

        /// <summary>
        /// Each id in this class is passed by exactly one setter. Reusing an existing id for a new
        /// property would make two different properties announce the same name, and listeners could
        /// not tell them apart.
        /// </summary>
        public bool cbdw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cbdw;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cbdw = value;
                RaisePropertyChanged(PropertyName(178514));
            }
        }

        public bool je
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _je;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _je = value;
                RaisePropertyChanged(PropertyName(36816));
            }
        }

        public bool kg_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _kgDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _kgDate = value;
                RaisePropertyChanged(PropertyName(50146));
            }
        }

        public bool gq
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _gq;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gq = value;
                RaisePropertyChanged(PropertyName(83134));
            }
        }

        public bool jg_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _jgDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _jgDate = value;
                RaisePropertyChanged(PropertyName(50164));
            }
        }

        public bool cbfs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cbfs;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cbfs = value;
                RaisePropertyChanged(PropertyName(178526));
            }
        }

        /// <summary>
        /// Writing cjr touches only _cjr and sends only its own id's name. Neighbouring properties
        /// such as cj_date keep their values and send nothing.
        /// </summary>
        public bool cjr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cjr;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cjr = value;
                RaisePropertyChanged(PropertyName(55918));
            }
        }

        public bool cj_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _cjDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _cjDate = value;
                RaisePropertyChanged(PropertyName(43108));
            }
        }

        public bool spr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _spr;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spr = value;
                RaisePropertyChanged(PropertyName(55928));
            }
        }

        public bool sp_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _spDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spDate = value;
                RaisePropertyChanged(PropertyName(55938));
            }
        }

        /// <summary>
        /// sp_flag, flag and bg_flag are three separate bools with their own fields and ids, so
        /// setting one never changes or announces the others.
        /// </summary>
        public bool sp_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _spFlag;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spFlag = value;
                RaisePropertyChanged(PropertyName(50486));
            }
        }

        public bool spyj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _spyj;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spyj = value;
                RaisePropertyChanged(PropertyName(55956));
            }
        }

        public bool op_user
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _opUser;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _opUser = value;
                RaisePropertyChanged(PropertyName(55784));
            }
        }

        public bool op_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _opDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _opDate = value;
                RaisePropertyChanged(PropertyName(55802));
            }
        }

        public bool tz_user
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _tzUser;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _tzUser = value;
                RaisePropertyChanged(PropertyName(55820));
            }
        }

        public bool tz_date
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _tzDate;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _tzDate = value;
                RaisePropertyChanged(PropertyName(55838));
            }
        }

        public bool note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _note;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _note = value;
                RaisePropertyChanged(PropertyName(31610));
            }
        }

        /// <summary>
        /// Like every other property here, flag accepts both true and false without any check, and
        /// clearing it sends the same notification as setting it.
        /// </summary>
        public bool flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _flag;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _flag = value;
                RaisePropertyChanged(PropertyName(19626));
            }
        }

        public bool gclx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _gclx;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gclx = value;
                RaisePropertyChanged(PropertyName(83194));
            }
        }

        public bool fj_name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _fjName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _fjName = value;
                RaisePropertyChanged(PropertyName(85838));
            }
        }

        /// <summary>
        /// For example, setting bg_flag to true stores true in _bgFlag, calls PropertyName(178386),
        /// which returns HiddenStrings.Get(178386) cast to string, and passes that string to
        /// RaisePropertyChanged. Reading bg_flag afterwards returns true until a later write.
        /// </summary>
        public bool bg_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _bgFlag;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _bgFlag = value;
                RaisePropertyChanged(PropertyName(178386));
            }
        }
    }
}
