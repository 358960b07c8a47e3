/*
 * Holds one true-or-false value per contract field name, plus one byte array, in a class whose
 * setters announce every change through the inherited RaisePropertyChanged. Every member pairs a
 * private backing field with a public property. The getter returns the field, and the setter
 * writes the field and then raises a notification carrying the property's own name as a string
 * literal. No member reads or changes another, so the values carry no cross-field rules and can be
 * set in any order. A new instance starts with every flag false and fj null.
 */
using ElraDor.Helper;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Inherits RaisePropertyChanged from ObservableObject in ElraDor.Helper and declares no
    /// constructor, so new xmhtIsErrorEntity() leaves every field at its C# default: false for each
    /// bool and null for fj.
    /// </summary>
    public class xmhtIsErrorEntity : ObservableObject
    {
        /// <summary>
        /// Backing field for xmht_id; assigning _xmht_id directly, rather than through the
        /// property, changes the value without raising any notification.
        /// </summary>
        private bool _xmht_id;
        public bool xmht_id
        {
            get
            {
                // Returns the field as it is; like every getter in this class it has no side
                // effects and raises nothing, so reading a property any number of times is
                // harmless.
                return _xmht_id;
            }
            set
            {
                // The field is written before RaisePropertyChanged runs, so a handler that reads
                // xmht_id during the notification already sees the new value; swapping the two
                // lines would hand it the old one.
                _xmht_id = value;
                // There is no comparison with the old value, so assigning false to a property that
                // is already false still raises a notification, as every setter in this class
                // does.
                RaisePropertyChanged("xmht_id");
            }
        }
        private bool _xmht_no;
        /// <summary>
        /// 项目合同编号
        /// </summary>
        public bool xmht_no
        {
            get
            {
                return _xmht_no;
            }
            set
            {
                _xmht_no = value;
                // The name passed is a hand-typed literal rather than nameof, so renaming the
                // property means editing this string as well, or notifications go out under the
                // old name.
                RaisePropertyChanged("xmht_no");
            }
        }
        private bool _ht_mc;
        /// <summary>
        /// 合同名称
        /// </summary>
        public bool ht_mc
        {
            get
            {
                return _ht_mc;
            }
            set
            {
                _ht_mc = value;
                RaisePropertyChanged("ht_mc");
            }
        }
        private bool _yz;
        /// <summary>
        /// 项目金额(万元)
        /// </summary>
        public bool yz
        {
            get
            {
                return _yz;
            }
            set
            {
                // Stores whatever bool is given; nothing here validates it, converts it or derives
                // it from other members, and the same holds for je and ck_amt below.
                _yz = value;
                RaisePropertyChanged("yz");
            }
        }
        private bool _je;
        /// <summary>
        /// 合同金额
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
                RaisePropertyChanged("je");
            }
        }
        private bool _ck_amt;
        /// <summary>
        /// 出口金额
        /// </summary>
        public bool ck_amt
        {
            get
            {
                return _ck_amt;
            }
            set
            {
                _ck_amt = value;
                RaisePropertyChanged("ck_amt");
            }
        }
        private bool _bi_dm;
        /// <summary>
        /// 	币种代码
        /// </summary>
        public bool bi_dm
        {
            get
            {
                return _bi_dm;
            }
            set
            {
                _bi_dm = value;
                RaisePropertyChanged("bi_dm");
            }
        }
        private bool _gbcode;
        /// <summary>
        /// 国别代码
        /// </summary>
        public bool gbcode
        {
            get
            {
                return _gbcode;
            }
            set
            {
                _gbcode = value;
                RaisePropertyChanged("gbcode");
            }
        }
        private bool _gbname;
        /// <summary>
        /// 国别(中文)
        /// </summary>
        public bool gbname
        {
            get
            {
                return _gbname;
            }
            set
            {
                _gbname = value;
                RaisePropertyChanged("gbname");
            }
        }
        private bool _kg_date;
        /// <summary>
        /// 开工日期
        /// </summary>
        public bool kg_date
        {
            get
            {
                return _kg_date;
            }
            set
            {
                // kg_date, gq and jg_date are separate flags: setting one neither sets nor clears
                // the others, and no member keeps them consistent with each other.
                _kg_date = value;
                RaisePropertyChanged("kg_date");
            }
        }
        private bool _gq;
        /// <summary>
        /// 工期
        /// </summary>
        public bool gq
        {
            get
            {
                return _gq;
            }
            set
            {
                _gq = value;
                RaisePropertyChanged("gq");
            }
        }
        private bool _jg_date;
        /// <summary>
        /// 竣工日期
        /// </summary>
        public bool jg_date
        {
            get
            {
                return _jg_date;
            }
            set
            {
                _jg_date = value;
                RaisePropertyChanged("jg_date");
            }
        }
        private bool _gcgm;
        /// <summary>
        /// 工程规模
        /// </summary>
        public bool gcgm
        {
            get
            {
                return _gcgm;
            }
            set
            {
                _gcgm = value;
                RaisePropertyChanged("gcgm");
            }
        }
        private bool _hwzz;
        /// <summary>
        /// 货物种类
        /// </summary>
        public bool hwzz
        {
            get
            {
                return _hwzz;
            }
            set
            {
                _hwzz = value;
                RaisePropertyChanged("hwzz");
            }
        }
        private bool _cjfs;
        /// <summary>
        /// 成交方式
        /// </summary>
        public bool cjfs
        {
            get
            {
                return _cjfs;
            }
            set
            {
                _cjfs = value;
                RaisePropertyChanged("cjfs");
            }
        }
        private bool _cjfsmc;
        /// <summary>
        /// 成交方式描述
        /// </summary>
        public bool cjfsmc
        {
            get
            {
                return _cjfsmc;
            }
            set
            {
                // cjfs and cjfsmc are independent too, so changing cjfs leaves cjfsmc as it was; a
                // caller that wants both changed sets both, and each raises its own notification.
                _cjfsmc = value;
                RaisePropertyChanged("cjfsmc");
            }
        }
        private bool _jb_date;
        /// <summary>
        /// 决标日期
        /// </summary>
        public bool jb_date
        {
            get
            {
                return _jb_date;
            }
            set
            {
                _jb_date = value;
                RaisePropertyChanged("jb_date");
            }
        }
        private bool _jbr;
        /// <summary>
        /// 决标人
        /// </summary>
        public bool jbr
        {
            get
            {
                return _jbr;
            }
            set
            {
                _jbr = value;
                RaisePropertyChanged("jbr");
            }
        }
        private bool _fkfs;
        /// <summary>
        /// 付款方式
        /// </summary>
        public bool fkfs
        {
            get
            {
                return _fkfs;
            }
            set
            {
                _fkfs = value;
                RaisePropertyChanged("fkfs");
            }
        }
        private bool _bzq;
        /// <summary>
        /// 保证期
        /// </summary>
        public bool bzq
        {
            get
            {
                return _bzq;
            }
            set
            {
                _bzq = value;
                RaisePropertyChanged("bzq");
            }
        }
        private bool _qdr;
        /// <summary>
        /// 签订人
        /// </summary>
        public bool qdr
        {
            get
            {
                return _qdr;
            }
            set
            {
                _qdr = value;
                RaisePropertyChanged("qdr");
            }
        }
        private bool _qd_date;
        /// <summary>
        /// 签订日期
        /// </summary>
        public bool qd_date
        {
            get
            {
                return _qd_date;
            }
            set
            {
                _qd_date = value;
                RaisePropertyChanged("qd_date");
            }
        }
        /// <summary>
        /// Backing field for the only non-bool member; it holds a reference to an array and stays
        /// null until fj is assigned.
        /// </summary>
        private byte[] _fj;
        /// <summary>
        /// 附件
        /// </summary>
        public byte[] fj
        {
            get
            {
                // Returns the stored reference itself, so a caller that changes elements of the
                // returned array changes what this object holds, and no notification is raised for
                // that.
                return _fj;
            }
            set
            {
                // Only assigning a reference raises a notification: null is accepted and stored
                // like any array, and assigning the same array again still raises.
                _fj = value;
                RaisePropertyChanged("fj");
            }
        }
        private bool _fj_name;
        /// <summary>
        /// 文件名称
        /// </summary>
        public bool fj_name
        {
            get
            {
                return _fj_name;
            }
            set
            {
                // fj_name is a bool kept apart from fj; assigning a new array to fj leaves fj_name
                // untouched, and the reverse holds as well.
                _fj_name = value;
                RaisePropertyChanged("fj_name");
            }
        }
        private bool _sqr;
        /// <summary>
        /// 申请人
        /// </summary>
        public bool sqr
        {
            get
            {
                return _sqr;
            }
            set
            {
                _sqr = value;
                RaisePropertyChanged("sqr");
            }
        }
        private bool _sq_date;
        /// <summary>
        /// 申请日期
        /// </summary>
        public bool sq_date
        {
            get
            {
                return _sq_date;
            }
            set
            {
                _sq_date = value;
                RaisePropertyChanged("sq_date");
            }
        }
        private bool _cjr;
        /// <summary>
        /// 创建人
        /// </summary>
        public bool cjr
        {
            get
            {
                return _cjr;
            }
            set
            {
                _cjr = value;
                RaisePropertyChanged("cjr");
            }
        }
        private bool _cj_date;
        /// <summary>
        /// 创建日期
        /// </summary>
        public bool cj_date
        {
            get
            {
                return _cj_date;
            }
            set
            {
                _cj_date = value;
                RaisePropertyChanged("cj_date");
            }
        }
        private bool _spr;
        /// <summary>
        /// 审核人
        /// </summary>
        public bool spr
        {
            get
            {
                return _spr;
            }
            set
            {
                _spr = value;
                RaisePropertyChanged("spr");
            }
        }
        private bool _sp_date;
        /// <summary>
        /// 审核日期
        /// </summary>
        public bool sp_date
        {
            get
            {
                return _sp_date;
            }
            set
            {
                _sp_date = value;
                RaisePropertyChanged("sp_date");
            }
        }
        private bool _sp_flag;
        /// <summary>
        /// 审批状态
        /// </summary>
        public bool sp_flag
        {
            get
            {
                return _sp_flag;
            }
            set
            {
                // sp_flag and bg_sp_flag are independent flags; setting one never touches the
                // other or bg_flag.
                _sp_flag = value;
                RaisePropertyChanged("sp_flag");
            }
        }
        private bool _spyj;
        /// <summary>
        /// 审批意见
        /// </summary>
        public bool spyj
        {
            get
            {
                return _spyj;
            }
            set
            {
                _spyj = value;
                RaisePropertyChanged("spyj");
            }
        }
        private bool _op_user;
        /// <summary>
        /// 操作人
        /// </summary>
        public bool op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                _op_user = value;
                RaisePropertyChanged("op_user");
            }
        }
        private bool _op_date;
        /// <summary>
        /// 操作时间
        /// </summary>
        public bool op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                // op_date changes only when it is assigned, not when any other member changes, the
                // same as tz_date and every other flag here.
                _op_date = value;
                RaisePropertyChanged("op_date");
            }
        }
        private bool _tz_user;
        /// <summary>
        /// 调整人
        /// </summary>
        public bool tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user = value;
                RaisePropertyChanged("tz_user");
            }
        }
        private bool _tz_date;
        /// <summary>
        /// 调整时间
        /// </summary>
        public bool tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                _tz_date = value;
                RaisePropertyChanged("tz_date");
            }
        }
        private bool _note;
        /// <summary>
        /// 备注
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
        private bool _flag;
        /// <summary>
        /// 数据有效性标志
        /// </summary>
        public bool flag
        {
            get
            {
                return _flag;
            }
            set
            {
                // No member of this class reads flag, so its value changes only when a caller
                // assigns it.
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }
        private bool _gclx;
        /// <summary>
        /// 工程类型
        /// </summary>
        public bool gclx
        {
            get
            {
                return _gclx;
            }
            set
            {
                _gclx = value;
                RaisePropertyChanged("gclx");
            }
        }
        private bool _bg_flag;
        /// <summary>
        /// 变更标志
        /// </summary>
        public bool bg_flag
        {
            get
            {
                return _bg_flag;
            }
            set
            {
                _bg_flag = value;
                RaisePropertyChanged("bg_flag");
            }
        }
        private bool _bg_sp_flag;
        /// <summary>
        /// 变更审批状态
        /// </summary>
        public bool bg_sp_flag
        {
            get
            {
                return _bg_sp_flag;
            }
            set
            {
                _bg_sp_flag = value;
                RaisePropertyChanged("bg_sp_flag");
            }
        }
        private bool _ht_type;
        /// <summary>
        /// 合同签订方式
        /// </summary>
        public bool ht_type
        {
            get
            {
                return _ht_type;
            }
            set
            {
                _ht_type = value;
                RaisePropertyChanged("ht_type");
            }
        }
        private bool _ht_yq;
        /// <summary>
        /// 是否有赎货要求
        /// </summary>
        public bool ht_yq
        {
            get
            {
                return _ht_yq;
            }
            set
            {
                // Last instance of the pattern; a new member needs a backing field, a getter
                // returning it, and a setter that stores first and then raises with a literal
                // matching the new property's name.
                _ht_yq = value;
                RaisePropertyChanged("ht_yq");
            }
        }
    }
}
