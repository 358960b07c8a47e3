/*
 * Holds a fixed set of bool flags, one per named field of a record, each exposed as a property
 * whose setter stores the value and then calls the inherited RaisePropertyChanged with that
 * property's name. There is no logic beyond this: no validation, no derived values and no link
 * between flags, so any mix of true and false is allowed. Every flag starts false because no
 * member is initialised and no constructor sets anything. The same store-then-notify shape repeats
 * for every member, so a change to that pattern has to be made in each property.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Derives from ObservableObject to reach RaisePropertyChanged; with no constructor declared,
    /// the compiler-supplied parameterless one leaves all seventeen flags at false.
    /// </summary>
    public class WMHdqkInfoIsErrorEntity:ObservableObject
    {
        /// <summary>
        /// 进货数量
        /// </summary>
        private bool _sb_ym;
        public bool sb_ym {
            get { return _sb_ym; }
            // The setter does not compare against the current value, so assigning false to a flag
            // that is already false still raises a notification.
            set
            {
                // The field is written before the notification so a handler that reads the
                // property back sees the new value; swapping these two lines would hand it the old
                // one.
                _sb_ym = value;
                // The name is a plain string literal the compiler does not check, so renaming the
                // property without editing this text leaves notifications carrying the old name.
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
        /// 供货方名称
        /// </summary>
        private bool _gf_name;
        
        /// <summary>
        /// Its backing field sits apart after a blank line but is still private and used only by
        /// this property.
        /// </summary>
        public bool gf_name {
            get { return _gf_name; }
            set
            {
                _gf_name = value;
                RaisePropertyChanged("gf_name");
            }
        }

        /// <summary>
        ///供货方地址 
        /// </summary>
        private bool _gf_dz;
        public bool gf_dz {
            get { return _gf_dz; }
            set
            {
                _gf_dz = value;
                RaisePropertyChanged("gf_dz");
            }
        }

        /// <summary>
        /// 来往电视同时
        /// </summary>
        private bool _gf_rdsj;
        public bool gf_rdsj {
            get { return _gf_rdsj; }
            set
            {
                _gf_rdsj = value;
                RaisePropertyChanged("gf_rdsj");
            }
        }

        /// <summary>
        /// 检验证号
        /// </summary>
        private bool _hwsx;
        public bool hwsx {
            get { return _hwsx; }
            set
            {
                _hwsx = value;
                RaisePropertyChanged("hwsx");
            }
            }

        /// <summary>
        /// 零售价
        /// </summary>
        private bool _ldlp_no_kz;
        /// <summary>
        /// The _kz suffix on this and the next two flags changes nothing in how they are stored or
        /// raised.
        /// </summary>
        public bool ldlp_no_kz {
            get { return _ldlp_no_kz; }
            set
            {
                _ldlp_no_kz = value;
                RaisePropertyChanged("ldlp_no_kz");
            }
           }

        /// <summary>
        /// 商城编码
        /// </summary>
        private bool _cmcode_kz;
        public bool cmcode_kz {
            get { return _cmcode_kz; }
            set
            {
                _cmcode_kz = value;
                RaisePropertyChanged("cmcode_kz");
            }
            }

        /// <summary>
        /// 商品名称
        /// </summary>
        private bool _cmname_kz;
        public bool cmname_kz {
            get { return _cmname_kz; }
            set
            {
                _cmname_kz = value;
                RaisePropertyChanged("cmname_kz");
            }
           }

        /// <summary>
        /// 经营方内码
        /// </summary>
        private bool _mdd;
        public bool mdd {
            get { return _mdd; }
            set
            {
                _mdd = value;
                RaisePropertyChanged("mdd");
            }
           }


        /// <summary>
        /// 进货金额
        /// </summary>
        private bool _ts_amt;
        public bool ts_amt {
            get { return _ts_amt; }
            set
            {
                _ts_amt = value;
                RaisePropertyChanged("ts_amt");
            }
           }

        /// <summary>
        /// 累计验收金额
        /// </summary>
        private bool _ts_amt_lj;
        /// <summary>
        /// Kept separate from ts_amt, so setting either flag never changes the other.
        /// </summary>
        public bool ts_amt_lj {
            get { return _ts_amt_lj; }
            set
            {
                _ts_amt_lj = value;
                RaisePropertyChanged("ts_amt_lj");
            }
           }

        /// <summary>
        /// 收为预定数量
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
        /// 收重预定数量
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
        /// 仓位预定数量
        /// </summary>
        private bool _flag;
        /// <summary>
        /// To add a flag, copy this block with its own backing field and a string literal equal to
        /// the new property name.
        /// </summary>
        public bool flag {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
            }

    
    }
}
