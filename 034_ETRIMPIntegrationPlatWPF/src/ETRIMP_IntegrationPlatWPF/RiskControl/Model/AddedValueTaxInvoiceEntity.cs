/*
 * Holds a set of boolean flags for one invoice row, each exposed as a property that stores the
 * value in its own private field and then calls RaisePropertyChanged, inherited from
 * ObservableObject, with the property's name as a string literal. The larger first group of flags
 * follows invoice columns. The last four, FpdmError, FphmError, spsl and spbm, are documented as
 * marking whether the invoice code, invoice number, quantity or commodity code is wrong. No
 * property reads or changes another, so they can be set in any order.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 增值税发票实体
    /// </summary>
    public class AddedValueTaxInvoiceEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Backing fields for the column flags; each is read and written only by its own property
        /// and keeps the default false until that property's setter runs.
        /// </summary>
        private bool _uuid;
        private bool _xh;
        private bool _opUser;
        private bool _opDate;
        private bool _tzUser;
        private bool _tzDate;
        private bool _bgdNo;
        private bool _je;
        private bool _pri;
        private bool _amt;
        private bool _gxhtNo;
        private bool _sl;
        private bool _se;
        private bool _jghj;
        private bool _note;
        private bool _fpDm;
        private bool _fpNo;
        private bool _kprq;
        private bool _kpTzdId;
        private bool _ggxh;
        private bool _cmname;
        private bool _cmcode;
        private bool _unit;
        private bool _tsl;
        private bool _tse;
        private bool _wkQnt;
        private bool _zdkkamt;

        /// <summary>
        /// 获取或设置UUID标识。
        /// </summary>
        public bool uuid
        {
            get
            {
                return _uuid;
            }
            set
            {
                // The field is assigned before the notification so that any handler reading uuid
                // while being notified already sees the new value.
                _uuid = value;
                // The setter has no equality check, so assigning the value it already holds still
                // calls RaisePropertyChanged every time.
                RaisePropertyChanged("uuid");
            }
        }

        public bool xh
        {
            get
            {
                return _xh;
            }
            set
            {
                _xh = value;
                // The string "xh" is not tied to the property name by the compiler, so renaming
                // the property without editing the literal would notify under the old name.
                RaisePropertyChanged("xh");
            }
        }

        /// <summary>
        /// 获取或设置操作员ID。
        /// </summary>
        public bool op_user
        {
            get
            {
                return _opUser;
            }
            set
            {
                _opUser = value;
                // The name passed is the property name op_user, not the field name _opUser, and
                // the same holds for every property in this class.
                RaisePropertyChanged("op_user");
            }
        }

        /// <summary>
        /// 获取或设置操作时间。
        /// </summary>
        public bool op_date
        {
            get
            {
                return _opDate;
            }
            set
            {
                // op_date stores a bool, the same type as every other property in this class.
                _opDate = value;
                RaisePropertyChanged("op_date");
            }
        }

        public bool tz_user
        {
            get
            {
                return _tzUser;
            }
            set
            {
                _tzUser = value;
                RaisePropertyChanged("tz_user");
            }
        }

        public bool tz_date
        {
            get
            {
                return _tzDate;
            }
            set
            {
                _tzDate = value;
                RaisePropertyChanged("tz_date");
            }
        }

        /// <summary>
        /// bgd_no is independent like every flag here: setting it neither changes nor notifies any
        /// other property.
        /// </summary>
        public bool bgd_no
        {
            get
            {
                return _bgdNo;
            }
            set
            {
                _bgdNo = value;
                RaisePropertyChanged("bgd_no");
            }
        }    
        
        public bool je
        {
            get
            {
                return _je;
            }
            set
            {
                _je = value;
                RaisePropertyChanged("je");
            }
        }

        public bool pri
        {
            get
            {
                return _pri;
            }
            set
            {
                _pri = value;
                RaisePropertyChanged("pri");
            }
        }

        public bool amt
        {
            get
            {
                return _amt;
            }
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
            }
        }        

        /// <summary>
        /// The same property name gxht_no, with the same bool type and store-then-notify pattern,
        /// also appears on Kp_TzdErrorEntity.
        /// </summary>
        public bool gxht_no
        {
            get
            {
                return _gxhtNo;
            }
            set
            {
                _gxhtNo = value;
                RaisePropertyChanged("gxht_no");
            }
        }

        public bool sl
        {
            get
            {
                return _sl;
            }
            set
            {
                _sl = value;
                RaisePropertyChanged("sl");
            }
        }

        public bool se
        {
            get
            {
                return _se;
            }
            set
            {
                _se = value;
                RaisePropertyChanged("se");
            }
        }

        public bool jghj
        {
            get
            {
                return _jghj;
            }
            set
            {
                _jghj = value;
                RaisePropertyChanged("jghj");
            }
        }

        /// <summary>
        /// 获取或设置备注。
        /// </summary>
        public bool note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// 获取或设置发票代码。
        /// </summary>
        public bool fp_dm
        {
            get
            {
                return _fpDm;
            }
            set
            {
                // fp_dm is paired by its comment with FpdmError further down, but neither setter
                // updates the other, so each has to be set on its own.
                _fpDm = value;
                RaisePropertyChanged("fp_dm");
            }
        }

        /// <summary>
        /// 获取或设置发票号码。
        /// </summary>
        public bool fp_no
        {
            get
            {
                return _fpNo;
            }
            set
            {
                // Likewise fp_no and FphmError are set separately; nothing here derives one from
                // the other.
                _fpNo = value;
                RaisePropertyChanged("fp_no");
            }
        }

        /// <summary>
        /// 获取或设置开票日期。
        /// </summary>
        public bool kprq
        {
            get
            {
                return _kprq;
            }
            set
            {
                _kprq = value;
                RaisePropertyChanged("kprq");
            }
        }

        public bool kp_tzd_id
        {
            get
            {
                return _kpTzdId;
            }
            set
            {
                _kpTzdId = value;
                RaisePropertyChanged("kp_tzd_id");
            }
        }

        public bool ggxh
        {
            get
            {
                return _ggxh;
            }
            set
            {
                _ggxh = value;
                RaisePropertyChanged("ggxh");
            }
        }

        public bool cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }

        public bool cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// 获取或设置计量单位。
        /// </summary>
        public bool unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
                RaisePropertyChanged("unit");
            }
        }

        public bool tsl
        {
            get
            {
                return _tsl;
            }
            set
            {
                _tsl = value;
                // tsl and tse have their own fields apart from sl and se, so setting one of these
                // leaves its counterpart as it was.
                RaisePropertyChanged("tsl");
            }
        }

        public bool tse
        {
            get
            {
                return _tse;
            }
            set
            {
                _tse = value;
                RaisePropertyChanged("tse");
            }
        }

        public bool wk_qnt
        {
            get
            {
                return _wkQnt;
            }
            set
            {
                _wkQnt = value;
                RaisePropertyChanged("wk_qnt");
            }
        }

        public bool zdkkamt
        {
            get
            {
                return _zdkkamt;
            }
            set
            {
                _zdkkamt = value;
                RaisePropertyChanged("zdkkamt");
            }
        }

        /// <summary>
        /// The four error flags declare their backing fields beside their properties instead of in
        /// the block at the top, but store and notify the same way.
        /// </summary>
        private bool _FpdmError;
        /// <summary>
        /// 发票代码是否有误
        /// </summary>
        public bool FpdmError
        {
            get
            {
                return _FpdmError;
            }
            set
            {
                _FpdmError = value;
                RaisePropertyChanged("FpdmError");
            }
        }

        private bool _FphmError;
        /// <summary>
        /// 发票号码是否有误
        /// </summary>
        public bool FphmError
        {
            get
            {
                return _FphmError;
            }
            set
            {
                _FphmError = value;
                RaisePropertyChanged("FphmError");
            }
        }

        /// <summary>
        /// spsl and spbm are documented as the quantity and commodity-code error flags even though
        /// their names lack the Error suffix used by FpdmError and FphmError.
        /// </summary>
        private bool _spsl;
        /// <summary>
        /// 数量是否有误
        /// </summary>
        public bool spsl
        {
            get
            {
                return _spsl;
            }
            set
            {
                _spsl = value;
                RaisePropertyChanged("spsl");
            }
        }

        private bool _spbm;
        /// <summary>
        /// 商品编码是否有误
        /// </summary>
        public bool spbm
        {
            get
            {
                return _spbm;
            }
            set
            {
                _spbm = value;
                RaisePropertyChanged("spbm");
            }
        }

        /// <summary>
        /// The constructor assigns nothing, so every flag starts false and no change notification
        /// is raised until a setter is first called.
        /// </summary>
        public AddedValueTaxInvoiceEntity()
        {
        }
    }
}
