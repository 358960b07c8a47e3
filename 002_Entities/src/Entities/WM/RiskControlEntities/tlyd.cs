using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 物流运单实体
    /// </summary>
    public class tlyd : ParentClass
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        [Property("Key")]
        public string tlyd_id { get { return _tlyd_id; } set { _tlyd_id = value; NotifyPropertyChanged("tlyd_id"); } }
        /// <summary>
        /// Every setter stores the value and then always raises a notice, even when the new value
        /// equals the old one. Bulk loading therefore fires one notice per assigned property.
        /// </summary>
        private string _tlyd_id = null;
        /// <summary>
        /// 客户号同仓库客户ID对应
        /// </summary>
        public string ckht_id { get { return _ckht_id; } set { _ckht_id = value; NotifyPropertyChanged("ckht_id"); } }
        private string _ckht_id = null;
        /// <summary>
        /// 铁道号
        /// </summary>
        public string tdh { get { return _tdh; } set { _tdh = value; NotifyPropertyChanged("tdh"); } }
        private string _tdh = null;
        /// <summary>
        /// 货物名称刊登名称
        /// </summary>
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; NotifyPropertyChanged("ht_mc"); } }
        private string _ht_mc = null;
        /// <summary>
        /// 网点货物名称
        /// </summary>
        public string ht_mc_wl { get { return _ht_mc_wl; } set { _ht_mc_wl = value; NotifyPropertyChanged("ht_mc_wl"); } }
        private string _ht_mc_wl = null;
        /// <summary>
        /// 托运人
        /// </summary>
        public string tyr { get { return _tyr; } set { _tyr = value; NotifyPropertyChanged("tyr"); } }
        private string _tyr = null;
        /// <summary>
        /// 发货地址
        /// </summary>
        public string tyrdz { get { return _tyrdz; } set { _tyrdz = value; NotifyPropertyChanged("tyrdz"); } }
        private string _tyrdz = null;
        /// <summary>
        /// 收货人
        /// </summary>
        public string shr { get { return _shr; } set { _shr = value; NotifyPropertyChanged("shr"); } }
        private string _shr = null;
        /// <summary>
        /// 收货地址
        /// </summary>
        public string shdz { get { return _shdz; } set { _shdz = value; NotifyPropertyChanged("shdz"); } }
        private string _shdz = null;
        /// <summary>
        /// 收费点
        /// </summary>
        public string sfd { get { return _sfd; } set { _sfd = value; NotifyPropertyChanged("sfd"); } }
        private string _sfd = null;
        /// <summary>
        /// 目的地
        /// </summary>
        public string mdd { get { return _mdd; } set { _mdd = value; NotifyPropertyChanged("mdd"); } }
        private string _mdd = null;
        /// <summary>
        /// 化危品种类
        /// </summary>
        public string hw_mc { get { return _hw_mc; } set { _hw_mc = value; NotifyPropertyChanged("hw_mc"); } }
        private string _hw_mc = null;
        /// <summary>
        /// 重量
        /// </summary>
        public decimal qnt { get { return _qnt; } set { _qnt = value; NotifyPropertyChanged("qnt"); } }
        /// <summary>
        /// qnt starts at 0, so a record that was never filled in cannot be told apart from a
        /// zero weight by this value alone.
        /// </summary>
        private decimal _qnt = 0;
        /// <summary>
        /// 运送限制根据危品种类
        /// </summary>
        public string hw_bz { get { return _hw_bz; } set { _hw_bz = value; NotifyPropertyChanged("hw_bz"); } }
        private string _hw_bz = null;
        /// <summary>
        /// 危品历史百分比
        /// </summary>
        public decimal hw_amt { get { return _hw_amt; } set { _hw_amt = value; NotifyPropertyChanged("hw_amt"); } }
        /// <summary>
        /// hw_amt and jfzl also start at 0. No range is enforced here, so negative or
        /// oversized decimals are stored as given.
        /// </summary>
        private decimal _hw_amt = 0;
        /// <summary>
        /// 禁发周类
        /// </summary>
        public decimal jfzl { get { return _jfzl; } set { _jfzl = value; NotifyPropertyChanged("jfzl"); } }
        private decimal _jfzl = 0;
        /// <summary>
        /// 托运人备注
        /// </summary>
        public string tyr_note { get { return _tyr_note; } set { _tyr_note = value; NotifyPropertyChanged("tyr_note"); } }
        private string _tyr_note = null;
        /// <summary>
        /// 出运日
        /// </summary>
        public string cyr { get { return _cyr; } set { _cyr = value; NotifyPropertyChanged("cyr"); } }
        /// <summary>
        /// cyr is stored as free text rather than a DateTime, so no date parsing or
        /// validation happens on assignment.
        /// </summary>
        private string _cyr = null;
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime? jf_date { get { return _jf_date; } set { _jf_date = value; NotifyPropertyChanged("jf_date"); } }
        /// <summary>
        /// The handling dates are nullable. Null means the step has no recorded date, and no
        /// ordering between jf_date, jb_date, op_date and tz_date is checked here.
        /// </summary>
        private DateTime? _jf_date = null;
        /// <summary>
        /// 放行附件
        /// </summary>
        public string fj_name { get { return _fj_name; } set { _fj_name = value; NotifyPropertyChanged("fj_name"); } }
        private string _fj_name = null;
        public bool have_fj { get { return _have_fj; } set { _have_fj = value; NotifyPropertyChanged("have_fj"); } }
        /// <summary>
        /// have_fj is set on its own and is not derived from fj_name. This class never keeps the
        /// two in step, so whoever assigns fj_name also decides have_fj.
        /// </summary>
        private bool _have_fj = false;
        /// <summary>
        /// 放行备注
        /// </summary>
        public string note { get { return _note; } set { _note = value; NotifyPropertyChanged("note"); } }
        private string _note = null;
        /// <summary>
        /// 禁发人
        /// </summary>
        public string jbr { get { return _jbr; } set { _jbr = value; NotifyPropertyChanged("jbr"); } }
        private string _jbr = null;
        /// <summary>
        /// 禁发日期
        /// </summary>
        public DateTime? jb_date { get { return _jb_date; } set { _jb_date = value; NotifyPropertyChanged("jb_date"); } }
        private DateTime? _jb_date = null;
        /// <summary>
        /// 运力台账
        /// </summary>
        public string op_user { get { return _op_user; } set { _op_user = value; NotifyPropertyChanged("op_user"); } }
        private string _op_user = null;
        /// <summary>
        /// 运力日期
        /// </summary>
        public DateTime? op_date { get { return _op_date; } set { _op_date = value; NotifyPropertyChanged("op_date"); } }
        private DateTime? _op_date = null;
        /// <summary>
        /// 铁总台账
        /// </summary>
        public string tz_user { get { return _tz_user; } set { _tz_user = value; NotifyPropertyChanged("tz_user"); } }
        private string _tz_user = null;
        /// <summary>
        /// 铁总日期
        /// </summary>
        public DateTime? tz_date { get { return _tz_date; } set { _tz_date = value; NotifyPropertyChanged("tz_date"); } }
        private DateTime? _tz_date = null;
        /// <summary>
        /// 新目合同ID回
        /// </summary>
        public string xmht_id { get { return _xmht_id; } set { _xmht_id = value; NotifyPropertyChanged("xmht_id"); } }
        /// <summary>
        /// This field has no initializer and gets the default null, the same as the string fields
        /// that set null explicitly.
        /// </summary>
        private string _xmht_id;
        /// <summary>
        /// 目新合同号
        /// </summary>
        public string xmht_no { get { return _xmht_no; } set { _xmht_no = value; NotifyPropertyChanged("xmht_no"); } }
        /// <summary>
        /// xmht_no notifies under "xmht_no". It is held separately from
        /// xmht_id, and nothing here checks that the two refer to the same contract.
        /// </summary>
        private string _xmht_no;
    
        #region 调用方使用的列
        private bool _PageState;
        private string _title_num;
        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string title_num { get { return _title_num; } set { _title_num = value; this.NotifyPropertyChanged("title_num"); } }
        #endregion
    }
}
