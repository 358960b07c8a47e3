/*
 * Keeps a yes/no state for each field named in its summaries, using the same pattern as the other
 * entity: a private bool starting false, exposed by a property whose setter stores the value and
 * then raises RaisePropertyChanged, from ObservableObject, with the property's name. Several names
 * repeat those of SCJyhxInfoErrorEntity, yet the two classes share only the ObservableObject base,
 * so a variable of one type cannot hold the other. The class never reads or combines its own
 * flags. The constructor passes the instance to FieldExistsCheck once the initializers have set
 * every flag to false.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// 质押检验
    /// </summary>
    public class ZyjyInfoErrorEntity : ObservableObject
    {
        /// <summary>
        /// 商检码
        /// </summary>
        private bool _ss_ym = false;

        public bool ss_ym
        {
            get { return _ss_ym; }
            set { _ss_ym = value; RaisePropertyChanged("ss_ym"); }
        }


        /// <summary>
        /// 随附单证编号
        /// </summary>
        private bool _sb_no = false;

        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }



        /// <summary>
        /// 合同编号
        /// </summary>
        private bool _no = false;

        /// <summary>
        /// The property is named just no, and its notification string is "no"; only the summary
        /// tells which field it goes with.
        /// </summary>
        public bool no
        {
            get { return _no; }
            set { _no = value; RaisePropertyChanged("no"); }
        }


        /// <summary>
        /// 收货人代码
        /// </summary>
        private bool _sc_nsr_no = false;

        /// <summary>
        /// sc_nsr_no and sc_cpname are set independently; marking the code does not mark the name.
        /// </summary>
        public bool sc_nsr_no
        {
            get { return _sc_nsr_no; }
            set { _sc_nsr_no = value; RaisePropertyChanged("sc_nsr_no"); }
        }


        /// <summary>
        /// 收货人名称
        /// </summary>
        private bool _sc_cpname = false;

        public bool sc_cpname
        {
            get { return _sc_cpname; }
            set { _sc_cpname = value; RaisePropertyChanged("sc_cpname"); }
        }

        /// <summary>
        /// 项目编号
        /// </summary>
        private bool _item_no = false;

        public bool item_no
        {
            get { return _item_no; }
            set { _item_no = value; RaisePropertyChanged("item_no"); }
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
        /// 单价
        /// </summary>
        private bool _pri = false;

        /// <summary>
        /// pri and amt are not linked: setting pri does not recompute or flag amt, and no setter
        /// here touches a second flag.
        /// </summary>
        public bool pri
        {
            get { return _pri; }
            set { _pri = value; RaisePropertyChanged("pri"); }
        }

        /// <summary>
        /// 金额
        /// </summary>
        private bool _amt = false;

        public bool amt
        {
            get { return _amt; }
            set { _amt = value; RaisePropertyChanged("amt"); }
        }


        /// <summary>
        /// 商检申报成品数
        /// </summary>
        private bool _jh_qnt = false;

        /// <summary>
        /// jh_qnt and kj_qnt are separate flags beside qnt; each raises only its own name.
        /// </summary>
        public bool jh_qnt
        {
            get { return _jh_qnt; }
            set { _jh_qnt = value; RaisePropertyChanged("jh_qnt"); }
        }

        /// <summary>
        /// 报检成品数
        /// </summary>
        private bool _kj_qnt = false;

        public bool kj_qnt
        {
            get { return _kj_qnt; }
            set { _kj_qnt = value; RaisePropertyChanged("kj_qnt"); }
        }


        /// <summary>
        /// 申报标识
        /// </summary>
        private bool _sb_swname = false;

        /// <summary>
        /// The summary and the name differ here; the notification uses sb_swname, the property
        /// name, as every setter does.
        /// </summary>
        public bool sb_swname
        {
            get { return _sb_swname; }
            set { _sb_swname = value; RaisePropertyChanged("sb_swname"); }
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
        /// 预约单号
        /// </summary>
        private bool _ycj_no = false;

        /// <summary>
        /// A bool like the rest, so only whether ycj_no is set to true or false is kept, not any
        /// number.
        /// </summary>
        public bool ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; RaisePropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// 商检申报标识
        /// </summary>
        private bool _sb_flag = false;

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
        /// 商检卡号
        /// </summary>
        private bool _sb_rsv = false;

        /// <summary>
        /// sb_rsv follows the same rule: writing the field before the notification means a handler
        /// reading the property sees the new value.
        /// </summary>
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; RaisePropertyChanged("sb_rsv"); }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        private bool _bsy = false;

        /// <summary>
        /// bsy holds true or false only; no date or period is stored.
        /// </summary>
        public bool bsy
        {
            get { return _bsy; }
            set { _bsy = value; RaisePropertyChanged("bsy"); }
        }

        /// <summary>
        /// Because this is the only constructor, each new instance passes through FieldExistsCheck
        /// with all flags still false.
        /// </summary>
        public ZyjyInfoErrorEntity()
        {
            // Any subclass's constructor body runs after this call, so the call sees only state
            // set up by this class.
            this.FieldExistsCheck(this);
        }
    }
}
