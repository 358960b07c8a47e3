/*
 * Tracks a yes/no state for each field named in the summaries: every flag is a private bool that
 * starts false, exposed by a public property whose setter stores the value and then calls
 * RaisePropertyChanged, inherited from ObservableObject, with the property's own name. The class
 * never reads, combines or resets its flags, so callers decide when each one changes. Construction
 * ends by handing the instance to FieldExistsCheck after every initializer has set the flags to
 * false. Setters do not compare old and new values, so assigning the same value again still raises
 * a notification.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// Every member follows one shape, a bool backing field plus a property with no validation, so
    /// adding a flag means copying that pair along with its name string.
    /// </summary>
    public class SCJyhxInfoErrorEntity : ObservableObject
    {
        /// <summary>
        /// 商检码
        /// </summary>
        private bool _ss_ym = false;

        public bool ss_ym
        {
            get { return _ss_ym; }
            // The string passed must equal the property name exactly; if the property is renamed
            // and the literal is not, the notification carries a name that matches no property.
            set { _ss_ym = value;RaisePropertyChanged("ss_ym"); }
        }


        /// <summary>
        /// 随附单证编号
        /// </summary>
        private bool _sb_no = false;

        public bool sb_no
        {
            get { return _sb_no; }
            // The field is written before the notification, so anything that reacts to it and
            // reads sb_no gets the new value rather than the old one.
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }



        /// <summary>
        /// 发票编号
        /// </summary>
        private bool _inv_no = false;

        /// <summary>
        /// Code inside the class that assigns _inv_no directly would change the value without any
        /// notification; only this property raises one.
        /// </summary>
        public bool inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; RaisePropertyChanged("inv_no"); }
        }


        /// <summary>
        /// 合同编号
        /// </summary>
        private bool _ht_no = false;

        public bool ht_no
        {
            get { return _ht_no; }
            set { _ht_no = value; RaisePropertyChanged("ht_no"); }
        }


        /// <summary>
        ///报关单编号
        /// </summary>
        private bool _bgd_no = false;

        /// <summary>
        /// Although the summary names a document number, only true or false is stored here, never
        /// the number itself.
        /// </summary>
        public bool bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; RaisePropertyChanged("bgd_no"); }
        }

        /// <summary>
        /// 申报日期
        /// </summary>
        private bool _lj_date = false;

        public bool lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; RaisePropertyChanged("lj_date"); }
        }

        /// <summary>
        /// 代理报检委托编号
        /// </summary>
        private bool _dlzm_no = false;

        public bool dlzm_no
        {
            get { return _dlzm_no; }
            set { _dlzm_no = value; RaisePropertyChanged("dlzm_no"); }
        }

        /// <summary>
        /// 海贸协定编号
        /// </summary>
        private bool _hxd_no = false;

        public bool hxd_no
        {
            get { return _hxd_no; }
            set { _hxd_no = value; RaisePropertyChanged("hxd_no"); }
        }

        /// <summary>
        /// 成品HS编码
        /// </summary>
        private bool _cmcode = false;

        public bool cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; RaisePropertyChanged("cmcode"); }
        }

        /// <summary>
        /// 成品名称
        /// </summary>
        private bool _cmname = false;

        public bool cmname
        {
            get { return _cmname; }
            set { _cmname = value; RaisePropertyChanged("cmname"); }
        }

        /// <summary>
        /// 成品计量单位
        /// </summary>
        private bool _cmunit = false;

        public bool cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; RaisePropertyChanged("cmunit"); }
        }

        /// <summary>
        /// 特殊业务标识
        /// </summary>
        private bool _ph = false;

        /// <summary>
        /// Setting ph leaves every other flag untouched; no setter in the class changes a second
        /// flag.
        /// </summary>
        public bool ph
        {
            get { return _ph; }
            set { _ph = value; RaisePropertyChanged("ph"); }
        }

        /// <summary>
        /// 成品数量
        /// </summary>
        private bool _qnt = false;

        public bool qnt
        {
            get { return _qnt; }
            set { _qnt = value; RaisePropertyChanged("qnt"); }
        }

        /// <summary>
        /// ms_usd_amt and ms_rmb_amt have no summary but follow the same pattern, and setting one
        /// does not update the other.
        /// </summary>
        private bool _ms_usd_amt = false;

        public bool ms_usd_amt
        {
            get { return _ms_usd_amt; }
            set { _ms_usd_amt = value; RaisePropertyChanged("ms_usd_amt"); }
        }

        private bool _ms_rmb_amt = false;

        public bool ms_rmb_amt
        {
            get { return _ms_rmb_amt; }
            set { _ms_rmb_amt = value; RaisePropertyChanged("ms_rmb_amt"); }
        }

        /// <summary>
        /// 装柜重量证上的重量
        /// </summary>
        private bool _zmzm_no = false;

        /// <summary>
        /// zmzm_no, ymzm_no and wttyzm_no are three independent flags; setting one to true says
        /// nothing about the other two.
        /// </summary>
        public bool zmzm_no
        {
            get { return _zmzm_no; }
            set { _zmzm_no = value; RaisePropertyChanged("zmzm_no"); }
        }


        /// <summary>
        /// 预录单重量证上的重量
        /// </summary>
        private bool _ymzm_no = false;

        public bool ymzm_no
        {
            get { return _ymzm_no; }
            set { _ymzm_no = value; RaisePropertyChanged("ymzm_no"); }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        private bool _ywlx = false;

        public bool ywlx
        {
            get { return _ywlx; }
            set { _ywlx = value; RaisePropertyChanged("ywlx"); }
        }

        /// <summary>
        /// 托运单重量证上的重量
        /// </summary>
        private bool _wttyzm_no = false;

        public bool wttyzm_no
        {
            get { return _wttyzm_no; }
            set { _wttyzm_no = value; RaisePropertyChanged("wttyzm_no"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private bool _note = false;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }


        /// <summary>
        /// 商检申报标识
        /// </summary>
        private bool _sb_flag = false;

        /// <summary>
        /// sb_flag, sh_flag and flag are separate bools, and a notification for one carries only
        /// that one's name.
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }


        /// <summary>
        /// 审核标识
        /// </summary>
        private bool _sh_flag = false;

        public bool sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; RaisePropertyChanged("sh_flag"); }
        }

        /// <summary>
        /// 商检单标识
        /// </summary>
        private bool _flag = false;

        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }



        /// <summary>
        /// This parameterless constructor is the only one, so every instance reaches
        /// FieldExistsCheck once, with all flags false.
        /// </summary>
        public SCJyhxInfoErrorEntity()
        {
            // The instance is both receiver and argument here; a subclass's constructor body would
            // run only after this call returns.
            this.FieldExistsCheck(this);
        }

    }
}
