/*
 * Holds twenty... no, fifteen boolean flags, each exposed through a property whose setter stores
 * the value and then passes that property's own name to the base class's RaisePropertyChanged. The
 * constructor sets nothing, so every flag starts false. Nothing in the class reads, combines or
 * checks the flags against each other. Callers set and read them one at a time, and each write
 * produces exactly one notification for that property.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.Model
{
    /// <summary>
    /// 委托担保信息返回值错误实体
    /// </summary>
    public class WtDbInfoErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing field for sq_date. Like every field in this class, the shown code writes it only
        /// through its property, so each change is followed by a notification.
        /// </summary>
        private bool _sq_date;

        /// <summary>
        /// 申请日期
        /// </summary>
        public bool sq_date
        {
            get { return _sq_date; }
            // There is no equality check, so assigning the value the flag already holds still
            // raises the notification.
            set
            {
                // The field is stored before the notification so that anything reacting to it
                // reads the new value through the getter.
                _sq_date = value;
                // The string literal must match the property name exactly. If the property is
                // renamed without changing this literal, the notification will carry a name that
                // no longer matches.
                this.RaisePropertyChanged("sq_date");
            }
        }

        private bool _sb_ym;

        /// <summary>
        /// 申报年月
        /// </summary>
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                this.RaisePropertyChanged("sb_ym");
            }
        }

        private bool _sb_no;

        /// <summary>
        /// 申报编号
        /// </summary>
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                this.RaisePropertyChanged("sb_no");
            }
        }


        private bool _wt_nsrdj_no;

        /// <summary>
        /// 纳税人代码
        /// </summary>
        public bool wt_nsrdj_no
        {
            get { return _wt_nsrdj_no; }
            set
            {
                _wt_nsrdj_no = value;
                this.RaisePropertyChanged("wt_nsrdj_no");
            }
        }

        /// <summary>
        /// This flag is independent of wt_nsrdj_no even though both carry the same summary. Each
        /// has its own field and notification name, so setting one never changes the other.
        /// </summary>
        private bool _wt_cpcode;

        /// <summary>
        /// 纳税人代码
        /// </summary>
        public bool wt_cpcode
        {
            get { return _wt_cpcode; }
            set
            {
                _wt_cpcode = value;
                this.RaisePropertyChanged("wt_cpcode");
            }
        }

        private bool _wt_cpname;

        /// <summary>
        /// 纳税人名称
        /// </summary>
        public bool wt_cpname
        {
            get { return _wt_cpname; }
            set
            {
                _wt_cpname = value;
                this.RaisePropertyChanged("wt_cpname");
            }
        }

        private bool _wm_dlckxy_no;

        /// <summary>
        /// 委托人代理出口证明号
        /// </summary>
        public bool wm_dlckxy_no
        {
            get { return _wm_dlckxy_no; }
            set
            {
                _wm_dlckxy_no = value;
                this.RaisePropertyChanged("wm_dlckxy_no");
            }
        }

        private bool _dbtsxy_no;

        /// <summary>
        /// 担保特殊协议号
        /// </summary>
        public bool dbtsxy_no
        {
            get { return _dbtsxy_no; }
            set
            {
                _dbtsxy_no = value;
                this.RaisePropertyChanged("dbtsxy_no");
            }
        }

        private bool _dbtsbb_date;

        /// <summary>
        /// 担保特殊备案日期
        /// </summary>
        public bool dbtsbb_date
        {
            get { return _dbtsbb_date; }
            set
            {
                _dbtsbb_date = value;
                this.RaisePropertyChanged("dbtsbb_date");
            }
        }

        private bool _bkname;

        /// <summary>
        /// 银行名称
        /// </summary>
        public bool bkname
        {
            get { return _bkname; }
            set
            {
                _bkname = value;
                this.RaisePropertyChanged("bkname");
            }
        }

        /// <summary>
        /// khxxInfoErrorEntity also has an acc_no property, but the two classes share no state.
        /// Each instance keeps its own flag.
        /// </summary>
        private bool _acc_no;

        /// <summary>
        /// 银行账户
        /// </summary>
        public bool acc_no
        {
            get { return _acc_no; }
            set
            {
                _acc_no = value;
                this.RaisePropertyChanged("acc_no");
            }
        }

        private bool _lc_type;

        /// <summary>
        /// 担保类型
        /// </summary>
        public bool lc_type
        {
            get { return _lc_type; }
            set
            {
                _lc_type = value;
                this.RaisePropertyChanged("lc_type");
            }
        }

        private bool _sb_flag;

        /// <summary>
        /// 申报标志
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }

        private bool _sh_flag;

        /// <summary>
        /// 审核标志
        /// </summary>
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                this.RaisePropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// flag is a plain boolean like the rest. Nothing here ties it to sb_flag or sh_flag, so
        /// each is set on its own.
        /// </summary>
        private bool _flag;

        /// <summary>
        /// 审核通过标志
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                this.RaisePropertyChanged("flag");
            }
        }

        /// <summary>
        /// Leaves every flag at false without raising any notification. A property's first
        /// notification therefore comes from its first assignment.
        /// </summary>
        public WtDbInfoErrorEntity()
        {
        }
    }
}
