/*
 * Holds twenty-eight bool flags, one per named field of a record, each a property whose setter
 * stores the value and then passes the property's name to the inherited RaisePropertyChanged.
 * Nothing validates, combines or derives the flags, so any mix of true and false is allowed, and
 * all start false. Eight names (sb_ym, sb_pc, sb_no, ghfns_no, ts_amt, sb_flag, sh_flag, flag)
 * also appear on WMHdqkInfoIsErrorEntity, but the two classes share no base beyond
 * ObservableObject, so each set is declared, stored and raised on its own. The explicit
 * constructor adds no setup.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Derives from ObservableObject to reach RaisePropertyChanged; the class does not derive from
    /// WMHdqkInfoIsErrorEntity, so same-named flags here are separate members.
    /// </summary>
    public  class WmLsjhInfoIsErrorEntiy:ObservableObject
    {
        /// <summary>
        /// 自然进货商品ID
        /// </summary>
        private bool _ldlp_no;
        public bool ldlp_no
        {
            // Each getter returns the backing field directly with no side effects, so reading a
            // flag never raises a notification.
            get { return _ldlp_no; }
            set
            {
                // Storing before notifying lets a handler that reads the property back see the
                // value just assigned.
                _ldlp_no = value;
                // The literal must match the property name exactly, because the compiler does not
                // tie the text to the property.
                RaisePropertyChanged("ldlp_no");
            }
        }

        /// <summary>
        /// 收货数量
        /// </summary>
        private bool _sb_ym;
        public bool sb_ym {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
            }

        /// <summary>
        /// 实收基本商品数
        /// </summary>
        private bool _sb_pc;
        public bool sb_pc {
            get { return _sb_pc; }
            set
            {
                _sb_pc = value;
                RaisePropertyChanged("sb_pc");
            }
            }

        /// <summary>
        /// 实收数量
        /// </summary>
        private bool _sb_no;
        public bool sb_no {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
            }
        /// <summary>
        /// 发票商品ID
        /// </summary>
        private bool _fpcode_ID;
        /// <summary>
        /// The literal keeps the upper-case ID, so it must match this mixed-case spelling character
        /// for character.
        /// </summary>
        public bool fpcode_ID {
            get { return _fpcode_ID; }
            set
            {
                _fpcode_ID = value;
                RaisePropertyChanged("fpcode_ID");
            }
             }

        /// <summary>
        /// 发票数量
        /// </summary>
        private bool _fp_no;
        public bool fp_no {
            get { return _fp_no; }
            set
            {
                _fp_no = value;
                RaisePropertyChanged("fp_no");
            }
           }

        /// <summary>
        /// 单位名称
        /// </summary>
        private bool _fp_dm;
        public bool fp_dm {
            get { return _fp_dm; }
            set
            {
                _fp_dm = value;
                RaisePropertyChanged("fp_dm");
            }
           }

        /// <summary>
        /// 质押发票数量
        /// </summary>
        private bool _zyfp_no;
        public bool zyfp_no {
            get { return _zyfp_no; }
            set
            {
                _zyfp_no = value;
                RaisePropertyChanged("zyfp_no");
            }
            }

        /// <summary>
        /// 生成日期
        /// </summary>
        private bool _kpdate;
        /// <summary>
        /// Although its summary names a date, the property and its backing field are bool, so only
        /// true or false is stored.
        /// </summary>
        public bool kpdate {
            get { return _kpdate; }
            set
            {
                _kpdate = value;
                RaisePropertyChanged("kpdate");
            }
          }
   
        /// <summary>
        /// 商城编码
        /// </summary>
        private bool _cmcode;
        public bool cmcode {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
            }

        /// <summary>
        /// 供货企业内码
        /// </summary>
        private bool _ghfns_no;
        public bool ghfns_no {
            get { return _ghfns_no; }
            set
            {
                _ghfns_no = value;
                RaisePropertyChanged("ghfns_no");
            }
            }

        /// <summary>
        /// 商城名称
        /// </summary>
        private bool _cmname;
        public bool cmname {
            get { return _cmname; }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
            }

        /// <summary>
        /// 金额
        /// </summary>
        private bool _amt;
        /// <summary>
        /// Assigning this flag has no effect on ts_amt or on any quantity flag; each property
        /// touches only its own field.
        /// </summary>
        public bool amt {
            get { return _amt; }
            set
            {
                _amt = value;
                RaisePropertyChanged("amt");
            }
            }

        /// <summary>
        ///是剩余商品数量
        /// </summary>
        private bool _sl;
        public bool sl {
            get { return _sl; }
            set
            {
                _sl = value;
                RaisePropertyChanged("sl");
            }
            }


        /// <summary>
        /// 是收为数量
        /// </summary>
        private bool _se;
        public bool se {
            get { return _se; }
            set
            {
                _se = value;
                RaisePropertyChanged("se");
            }
            }
        /// <summary>
        /// 退数量
        /// </summary>
        private bool _tsl;
        public bool tsl {
            get { return _tsl; }
            set
            {
                _tsl = value;
                RaisePropertyChanged("tsl");
            }
            }

        /// <summary>
        /// 退金额
        /// </summary>
        private bool _ts_amt;
        /// <summary>
        /// Separate from the ts_amt property on WMHdqkInfoIsErrorEntity; setting one object's flag
        /// leaves the other class's instances unchanged.
        /// </summary>
        public bool ts_amt {
            get { return _ts_amt; }
            set
            {
                _ts_amt = value;
                RaisePropertyChanged("ts_amt");
            }
            }


        /// <summary>
        /// 备注
        /// </summary>
        private bool _note;
        public bool note {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
           }

        /// <summary>
        /// 灾害地区预定数量
        /// </summary>
        private bool _zh_flag;
        public bool zh_flag {
            get { return _zh_flag; }
            set
            {
                _zh_flag = value;
                RaisePropertyChanged("zh_flag");
            }
            }

        /// <summary>
        /// 补药预定数量
        /// </summary>
        private bool _by_flag;
        public bool by_flag {
            get { return _by_flag; }
            set
            {
                _by_flag = value;
                RaisePropertyChanged("by_flag");
            }
            }

        /// <summary>
        /// 仓位预定数量
        /// </summary>
        private bool _flag;
        /// <summary>
        /// This flag sits between by_flag and sb_rsv, yet no property reads or writes another, so
        /// declaration order carries no meaning.
        /// </summary>
        public bool flag {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
          }

        /// <summary>
        /// 收为预定数量
        /// </summary>
        private bool _sb_rsv;
        public bool sb_rsv {
            get { return _sb_rsv; }
            set
            {
                _sb_rsv = value;
                RaisePropertyChanged("sb_rsv");
            }
           }

        /// <summary>
        /// 收为仓位预定数量
        /// </summary>
        private bool _sb_flag;
        public bool sb_flag {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
             }

        /// <summary>
        /// 退为预定数量
        /// </summary>
        private bool _tz_flag;
        public bool tz_flag {
            get { return _tz_flag; }
            set
            {
                _tz_flag = value;
                RaisePropertyChanged("tz_flag");
            }
             }

        /// <summary>
        ///收重预定数量
        /// </summary>
        private bool _sh_flag;
        public bool sh_flag {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
             }

        /// <summary>
        /// 收货批次
        /// </summary>
        private bool _sh_time;
        /// <summary>
        /// Like kpdate, this property and the AddTime property below store only a bool despite
        /// their time-related summaries.
        /// </summary>
        public bool sh_time {
            get { return _sh_time; }
            set
            {
                _sh_time = value;
                RaisePropertyChanged("sh_time");
            }
         }

        /// <summary>
        /// 批次
        /// </summary>
        private bool _bsy;
        /// <summary>
        /// Same store-then-notify pattern; a new flag is added by copying a block like this with
        /// its own field and matching literal.
        /// </summary>
        public bool bsy {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
            }

        /// <summary>
        /// 批次时间
        /// </summary>
        private bool _AddTime;
        public bool AddTime {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                RaisePropertyChanged("AddTime");
            }
           }
        /// <summary>
        /// The body is empty, so after construction every one of the twenty-eight flags holds the
        /// bool default of false.
        /// </summary>
        public WmLsjhInfoIsErrorEntiy()
        {
          
        }

    }
}
