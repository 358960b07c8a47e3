/*
 * Holds a set of independent bool flags keyed by field name and announces changes to them, so a
 * view bound to an instance can react as a check sets individual flags. The class inherits
 * ElraDor.Helper.ObservableObject. Nearly every property follows one pattern: a private backing
 * field that starts at false, a getter that returns it, and a setter that stores the value and
 * then calls RaisePropertyChanged with the property's own name. The flags share no state and need
 * no call order, so callers set whichever flags apply and listeners receive each change as it is
 * raised.
 */
using ElraDor;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// Excel导出数据检查异常模型类
    /// </summary>
    public class SCExportIsErrorEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 行
        /// </summary>
        private bool _hwcksb_ID = false;
        /// <summary>
        /// Unlike every other property here, hwcksb_ID raises no change notification, so anything
        /// that relies on PropertyChanged does not learn when its value is set.
        /// </summary>
        public bool hwcksb_ID
        {
            get { return _hwcksb_ID; }
            // The setter only writes the backing field: hwcksb_ID = true changes what the getter
            // returns but sends nothing to listeners.
            set { _hwcksb_ID = value; }
        }
        /// <summary>
        /// 商报月
        /// </summary>
        private bool _sb_ym = false;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                // The field is written before RaisePropertyChanged so a handler that reads sb_ym
                // back during the notification already sees the new value; swapping the two lines
                // would give listeners the old one.
                _sb_ym = value;
                // The literal "sb_ym" must match the property name exactly, because listeners that
                // match on the name ignore a notification carrying any other string, for example
                // after renaming only the property.
                this.RaisePropertyChanged("sb_ym");
            }
        }

        /// <summary>
        /// 商报单号
        /// </summary>
        private bool _sb_no = false;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                // No equality check comes before the notification, so assigning false when _sb_no
                // is already false still raises "sb_no"; each repeated reset notifies again.
                this.RaisePropertyChanged("sb_no");
            }
        }

        /// <summary>
        /// 发运单日期
        /// </summary>
        private bool _jxs_date = false;
        public bool jxs_date
        {
            get { return _jxs_date; }
            set
            {
                _jxs_date = value;
                // Starting from a new instance, jxs_date = true sets _jxs_date from false to true
                // and then raises "jxs_date"; later reads return true until something assigns
                // false.
                this.RaisePropertyChanged("jxs_date");
            }
        }

        /// <summary>
        /// 申请年
        /// </summary>
        private bool _ss_year = false;
        /// <summary>
        /// Setting ss_year touches only _ss_year and its own notification, never a neighbouring
        /// date or year flag.
        /// </summary>
        public bool ss_year
        {
            get { return _ss_year; }
            set
            {
                _ss_year = value;
                this.RaisePropertyChanged("ss_year");
            }
        }

        /// <summary>
        /// 领件日期
        /// </summary>
        private bool _lj_date = false;
        public bool lj_date
        {
            get { return _lj_date; }
            set
            {
                _lj_date = value;
                this.RaisePropertyChanged("lj_date");
            }
        }

        /// <summary>
        /// 合格单号
        /// </summary>
        private bool _hgdjc_no = false;
        public bool hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                // The string passed here has to stay in step with both the property name and any
                // binding path that refers to hgdjc_no.
                this.RaisePropertyChanged("hgdjc_no");
            }
        }

        /// <summary>
        /// 报关单号（检查新增的逗号）
        /// </summary>
        private bool _bgd_no = false;
        public bool bgd_no
        {
            get { return _bgd_no; }
            set
            {
                // Whatever rule decides this flag lives outside the class; the setter accepts any
                // bool and does no validation of its own.
                _bgd_no = value;
                this.RaisePropertyChanged("bgd_no");
            }
        }

        /// <summary>
        /// 海关单号
        /// </summary>
        private bool _hxd_no = false;
        /// <summary>
        /// hxd_no and bgd_no are stored separately, so marking one leaves the other at whatever
        /// value it already had.
        /// </summary>
        public bool hxd_no
        {
            get { return _hxd_no; }
            set
            {
                _hxd_no = value;
                this.RaisePropertyChanged("hxd_no");
            }
        }

        /// <summary>
        /// 到账号码
        /// </summary>
        private bool _dlzm_no = false;
        public bool dlzm_no
        {
            get { return _dlzm_no; }
            set
            {
                _dlzm_no = value;
                this.RaisePropertyChanged("dlzm_no");
            }
        }

        /// <summary>
        /// 到账标记
        /// </summary>
        private bool _dzbq_flag = false;
        /// <summary>
        /// Despite its _flag suffix, dzbq_flag works exactly like the other members: a plain stored
        /// bool with a notification and no link to flag or to the other *_flag properties.
        /// </summary>
        public bool dzbq_flag
        {
            get { return _dzbq_flag; }
            set
            {
                _dzbq_flag = value;
                this.RaisePropertyChanged("dzbq_flag");
            }
        }

        /// <summary>
        /// 货物名称
        /// </summary>
        private bool _cmcode = false;
        /// <summary>
        /// cmcode puts its braces on the same line but behaves the same as the multi-line
        /// properties; the layout carries no meaning.
        /// </summary>
        public bool cmcode {
            get { return _cmcode; }
            set {
                _cmcode = value;
                this.RaisePropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// 品名
        /// </summary>
        private bool _cmname = false;
        public bool cmname {
            get { return _cmname; }
            set {
                _cmname = value;
                this.RaisePropertyChanged("cmname");
            }
        }

        /// <summary>
        /// 货物名称（英文）
        /// </summary>
        private bool _hgcmname = false;
        public bool hgcmname
        {
            get { return _hgcmname; }
            set
            {
                _hgcmname = value;
                this.RaisePropertyChanged("hgcmname");
            }
        }

        /// <summary>
        /// 商报品名编码
        /// </summary>
        private bool _sbcmcode = false;
        /// <summary>
        /// sbcmcode and cmcode are distinct members with distinct notification names, so a binding
        /// to one is not refreshed when the other changes.
        /// </summary>
        public bool sbcmcode
        {
            get { return _sbcmcode; }
            set
            {
                _sbcmcode = value;
                this.RaisePropertyChanged("sbcmcode");
            }
        }

        /// <summary>
        /// 商报品名
        /// </summary>
        private bool _sbcmname = false;
        public bool sbcmname
        {
            get { return _sbcmname; }
            set
            {
                _sbcmname = value;
                this.RaisePropertyChanged("sbcmname");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private bool _cmunit = false;
        public bool cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
                this.RaisePropertyChanged("cmunit");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private bool _qnt = false;
        /// <summary>
        /// qnt holds only true or false and no number; the quantity value itself is not kept in
        /// this class.
        /// </summary>
        public bool qnt
        {
            get { return _qnt; }
            set
            {
                _qnt = value;
                this.RaisePropertyChanged("qnt");
            }
        }

        /// <summary>
        /// biOrg
        /// </summary>
        private bool _bicode_ID = false;
        /// <summary>
        /// bicode_ID raises a notification on every set, unlike hwcksb_ID, even though both names
        /// end in _ID, so code that handles the two alike cannot expect the same notification
        /// behaviour.
        /// </summary>
        public bool bicode_ID
        {
            get { return _bicode_ID; }
            set
            {
                _bicode_ID = value;
                this.RaisePropertyChanged("bicode_ID");
            }
        }

        /// <summary>
        /// 企业编号
        /// </summary>
        private bool _bicode = false;
        public bool bicode {
            get { return _bicode; }
            set {
                _bicode = value;
                this.RaisePropertyChanged("bicode");
            }
        }

        /// <summary>
        /// 企业名称
        /// </summary>
        private bool _biname = false;
        public bool biname {
            get { return _biname; }
            set {
                _biname = value;
                this.RaisePropertyChanged("biname");
            }
        }

        /// <summary>
        /// 应收币总价
        /// </summary>
        private bool _yb_amt = false;
        /// <summary>
        /// The amount flags yb_amt, rmb_amt, usd_amt and ts_amt are not cross-checked here; setting
        /// one neither sets nor clears the others.
        /// </summary>
        public bool yb_amt {
            get { return _yb_amt; }
            set {
                _yb_amt = value;
                this.RaisePropertyChanged("yb_amt");
            }
        }

        /// <summary>
        /// 应收币币制
        /// </summary>
        private bool _yb_hl = false;
        public bool yb_hl {
            get { return _yb_hl; }
            set {
                _yb_hl = value;
                this.RaisePropertyChanged("yb_hl");
            }
        }

        /// <summary>
        /// 应收人民币总价
        /// </summary>
        private bool _rmb_amt = false;
        /// <summary>
        /// Assigning rmb_amt raises exactly one notification, "rmb_amt", and no notification for
        /// any related currency flag.
        /// </summary>
        public bool rmb_amt {
            get { return _rmb_amt; }
            set {
                _rmb_amt = value;
                this.RaisePropertyChanged("rmb_amt");
            }
        }

        /// <summary>
        /// 应收美元币制
        /// </summary>
        private bool _usd_hl = false;
        public bool usd_hl {
            get { return _usd_hl; }
            set {
                _usd_hl = value;
                this.RaisePropertyChanged("usd_hl");
            }
        }

        /// <summary>
        /// 应收美元总价
        /// </summary>
        private bool _usd_amt = false;
        public bool usd_amt {
            get { return _usd_amt; }
            set {
                _usd_amt = value;
                this.RaisePropertyChanged("usd_amt");
            }
        }

        /// <summary>
        /// 增扣数量
        /// </summary>
        private bool _zssl = false;
        public bool zssl {
            get { return _zssl; }
            set {
                _zssl = value;
                this.RaisePropertyChanged("zssl");
            }
        }

        /// <summary>
        /// 调整数量
        /// </summary>
        private bool _tsl = false;
        public bool tsl {
            get { return _tsl; }
            set {
                _tsl = value;
                this.RaisePropertyChanged("tsl");
            }
        }

        /// <summary>
        /// 增扣调整说明
        /// </summary>
        private bool _ztsce = false;
        public bool ztsce {
            get { return _ztsce; }
            set {
                _ztsce = value;
                this.RaisePropertyChanged("ztsce");
            }
        }

        /// <summary>
        /// 调整总价
        /// </summary>
        private bool _ts_amt = false;
        public bool ts_amt {
            get { return _ts_amt; }
            set {
                _ts_amt = value;
                this.RaisePropertyChanged("ts_amt");
            }
        }

        /// <summary>
        /// 发票号
        /// </summary>
        private bool _inv_no = false;
        public bool inv_no {
            get { return _inv_no; }
            set {
                _inv_no = value;
                this.RaisePropertyChanged("inv_no");
            }
        }

        /// <summary>
        /// 赠样商品编码
        /// </summary>
        private bool _zysp_no = false;
        public bool zysp_no
        {
            get { return _zysp_no; }
            set
            {
                _zysp_no = value;
                this.RaisePropertyChanged("zysp_no");
            }
        }

        /// <summary>
        /// 业务类型编码
        /// </summary>
        private bool _ywlxcode = false;
        public bool ywlxcode {
            get { return _ywlxcode; }
            set {
                _ywlxcode = value;
                this.RaisePropertyChanged("ywlxcode");
            }
        }

        /// <summary>
        /// 交易类型
        /// </summary>
        private bool _ywlx = false;
        /// <summary>
        /// ywlxcode and ywlx are separate flags; marking one leaves the other at its current value.
        /// </summary>
        public bool ywlx {
            get { return _ywlx; }
            set {
                _ywlx = value;
                this.RaisePropertyChanged("ywlx");
            }
        }

        /// <summary>
        /// 申报系统单证标记
        /// </summary>
        private bool _xxbq_flag = false;
        public bool xxbq_flag
        {
            get { return _xxbq_flag; }
            set
            {
                _xxbq_flag = value;
                this.RaisePropertyChanged("xxbq_flag");
            }
        }

        /// <summary>
        /// 对账申请年月
        /// </summary>
        private bool _dzsq_ym = false;
        /// <summary>
        /// A new instance has dzsq_ym false because of the explicit initialiser, which matches the
        /// default for bool, so an object that is created and never touched reports every flag
        /// false.
        /// </summary>
        public bool dzsq_ym
        {
            get { return _dzsq_ym; }
            set
            {
                _dzsq_ym = value;
                this.RaisePropertyChanged("dzsq_ym");
            }
        }

        /// <summary>
        /// 对账申请单号
        /// </summary>
        private bool _dzsq_no = false;
        public bool dzsq_no
        {
            get { return _dzsq_no; }
            set
            {
                _dzsq_no = value;
                this.RaisePropertyChanged("dzsq_no");
            }
        }

        /// <summary>
        /// 申请单对账提交标记
        /// </summary>
        private bool _dzsq_flag = false;
        public bool dzsq_flag
        {
            get { return _dzsq_flag; }
            set
            {
                _dzsq_flag = value;
                this.RaisePropertyChanged("dzsq_flag");
            }
        }

        /// <summary>
        /// 明锻台失月
        /// </summary>
        private bool _mdts_ym = false;
        public bool mdts_ym
        {
            get { return _mdts_ym; }
            set
            {
                _mdts_ym = value;
                this.RaisePropertyChanged("mdts_ym");
            }
        }

        /// <summary>
        /// 说帮提交标记
        /// </summary>
        private bool _sb_flag = false;
        /// <summary>
        /// sb_flag shares a prefix with sb_ym and sb_no but is stored on its own; no property here
        /// combines the sb_ entries.
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag;  }
            set
            {
                _sb_flag = value;
                this.RaisePropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// 审核提交标记
        /// </summary>
        private bool _sh_flag=false;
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
        /// 备注
        /// </summary>
        private bool _note = false;
        /// <summary>
        /// note stores only true or false and no text.
        /// </summary>
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                this.RaisePropertyChanged("note");
            }
        }

        /// <summary>
        /// 回退单号
        /// </summary>
        private bool _ht_no = false;
        public bool ht_no
        {
            get { return _ht_no;  }
            set
            {
                _ht_no = value;
                this.RaisePropertyChanged("ht_no");
            }
        }

        /// <summary>
        /// 申报单项目编号
        /// </summary>
        private bool _item_no = false;
        public bool item_no
        {
            get { return _item_no;  }
            set
            {
                _item_no = value;
                this.RaisePropertyChanged("item_no");
            }
        }

        /// <summary>
        /// 质核提交标记
        /// </summary>
        private bool _zh_flag = false;
        public bool zh_flag
        {
            get { return _zh_flag; }
            set
            {
                _zh_flag = value;
                this.RaisePropertyChanged("zh_flag");
            }
        }

        /// <summary>
        /// 报验提交标记
        /// </summary>
        private bool _by_flag = false;
        public bool by_flag
        {
            get { return _by_flag;  }
            set
            {
                _by_flag = value;
                this.RaisePropertyChanged("by_flag");
            }
        }

        /// <summary>
        /// 质核财务审核标记
        /// </summary>
        private bool _zhsh_flag = false;
        /// <summary>
        /// The setter does nothing beyond the one notification: changing zhsh_flag does not clear
        /// zh_flag or any other flag.
        /// </summary>
        public bool zhsh_flag
        {
            get { return _zhsh_flag;  }
            set
            {
                _zhsh_flag = value;
                this.RaisePropertyChanged("zhsh_flag");
            }
        }

        /// <summary>
        /// 备用员，财务退货时存储备用员名称
        /// </summary>
        private bool _bsy = false;
        public bool bsy
        {
            get { return _bsy;  }
            set
            {
                _bsy = value;
                this.RaisePropertyChanged("bsy");
            }
        }

        /// <summary>
        /// AddTime has no summary and, despite its name, stores a bool rather than a time; like the
        /// others it starts false and raises a notification under the name "AddTime".
        /// </summary>
        private bool _AddTime = false;
        public bool AddTime
        {
            get { return _AddTime;  }
            set
            {
                _AddTime = value;
                this.RaisePropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// 通用检查是否正确（商检）
        /// </summary>
        private bool _flag = false;
        /// <summary>
        /// flag is an ordinary stored value and is not computed from the other properties; setting
        /// every other flag to true leaves it false until it is assigned directly.
        /// </summary>
        public bool flag
        {
            get { return _flag;  }
            set
            {
                _flag = value;
                this.RaisePropertyChanged("flag");
            }
        }

        /// <summary>
        /// 报关审核标记
        /// </summary>
        private bool _bb_flag = false;
        public bool bb_flag
        {
            get { return _bb_flag;  }
            set
            {
                _bb_flag = value;
                this.RaisePropertyChanged("bb_flag");
            }
        }

        /// <summary>
        /// 申请时间 (the SC export dialog's date checks mark it)
        /// </summary>
        private bool _qyg_sj = false;
        /// <summary>
        /// qyg_sj shows the pattern a new member should copy: a field initialised to false, a
        /// getter, and a setter that writes the field and then raises the property's exact name.
        /// </summary>
        public bool qyg_sj
        {
            get { return _qyg_sj; }
            set
            {
                _qyg_sj = value;
                this.RaisePropertyChanged("qyg_sj");
            }
        }
    }
}
