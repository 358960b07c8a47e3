/*
 * Holds a set of independent true/false flags, one per named field, for binding to a WPF view.
 * Each public property wraps a private bool backing field. Its setter stores the new value and
 * then calls RaisePropertyChanged, inherited from ObservableObject, with the property's own name,
 * so bound controls refresh. No property reads or changes another, so flags can be set in any
 * order. Every flag starts as false, the default for an unassigned bool field, until something
 * sets it.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Instances are mutable reference objects, so a flag set through one reference is seen,
    /// together with its notification, by every binding that holds the same object.
    /// </summary>
    public class zhdErrorEntity : ObservableObject
    {
        /// <summary>
        /// 置换单
        /// </summary>
        private bool _zhd_id;

        /// <summary>
        /// The getter only returns the backing field, with nothing computed or cached, so the value
        /// read is exactly the last one assigned, or false if none was.
        /// </summary>
        public bool zhd_id
        {
            get { return _zhd_id; }
            set
            {
                // The field is written before the notification is raised, so any handler that
                // reads zhd_id back during the notification sees the new value rather than the old
                // one.
                _zhd_id = value;
                // There is no comparison with the old value, so assigning true to a flag that is
                // already true still raises a notification, and a loop that sets flags triggers
                // one notification per assignment. Using nameof keeps the notified name equal to
                // the property name if the property is renamed.
                RaisePropertyChanged(nameof(zhd_id));
            }
        }
        /// <summary>
        /// 采购合同
        /// </summary>
        private bool _ckht_id;

        /// <summary>
        /// ckht_id and ckht_no carry the same summary text but are separate flags with separate
        /// notifications, so setting one leaves the other unchanged.
        /// </summary>
        public bool ckht_id
        {
            get { return _ckht_id; }
            set { _ckht_id = value; RaisePropertyChanged(nameof(ckht_id)); }
        }
        /// <summary>
        /// 置换单号
        /// </summary>
        private bool _zdh;

        public bool zdh
        {
            get { return _zdh; }
            set { _zdh = value; RaisePropertyChanged(nameof(zdh)); }
        }
        /// <summary>
        /// 查验货物
        /// </summary>
        private bool _ht_mc;

        public bool ht_mc
        {
            get { return _ht_mc; }
            set { _ht_mc = value; RaisePropertyChanged(nameof(ht_mc)); }
        }

        /// <summary>
        /// 完结状态
        /// </summary>
        private bool _zx_flag;

        /// <summary>
        /// Like every flag here, zx_flag accepts any bool with no validation and no side effect
        /// beyond the single change notification for its own name.
        /// </summary>
        public bool zx_flag
        {
            get { return _zx_flag; }
            set { _zx_flag = value; RaisePropertyChanged(nameof(zx_flag)); }
        }
        /// <summary>
        /// 申请单位
        /// </summary>
        private bool _nsrmc;

        public bool nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; RaisePropertyChanged(nameof(nsrmc)); }
        }
        /// <summary>
        /// 要素申报
        /// </summary>
        private bool _ysfs;

        public bool ysfs
        {
            get { return _ysfs; }
            set { _ysfs = value; RaisePropertyChanged(nameof(ysfs)); }
        }
        /// <summary>
        /// 要素申报名称
        /// </summary>
        private bool _ysfsname;

        public bool ysfsname
        {
            get { return _ysfsname; }
            set { _ysfsname = value; RaisePropertyChanged(nameof(ysfsname)); }
        }
        /// <summary>
        /// 置换日期
        /// </summary>
        private bool _td_date;

        /// <summary>
        /// A view bound to td_date is refreshed only through this setter. Writing _td_date directly
        /// from inside the class would change the value without notifying bindings.
        /// </summary>
        public bool td_date
        {
            get { return _td_date; }
            set { _td_date = value; RaisePropertyChanged(nameof(td_date)); }
        }
        /// <summary>
        /// 前报关
        /// </summary>
        private bool _rq;

        public bool rq
        {
            get { return _rq; }
            set { _rq = value; RaisePropertyChanged(nameof(rq)); }
        }
        /// <summary>
        /// 芳资类别
        /// </summary>
        private bool _dyg;

        public bool dyg
        {
            get { return _dyg; }
            set { _dyg = value; RaisePropertyChanged(nameof(dyg)); }
        }
        /// <summary>
        /// 检疫要求
        /// </summary>
        private bool _zhg;

        public bool zhg
        {
            get { return _zhg; }
            set { _zhg = value; RaisePropertyChanged(nameof(zhg)); }
        }
        /// <summary>
        /// 转出部门
        /// </summary>
        private bool _mdd;

        public bool mdd
        {
            get { return _mdd; }
            set { _mdd = value; RaisePropertyChanged(nameof(mdd)); }
        }
        /// <summary>
        /// 采购合同
        /// </summary>
        private bool _ckht_no;

        public bool ckht_no
        {
            get { return _ckht_no; }
            set { _ckht_no = value; RaisePropertyChanged(nameof(ckht_no)); }
        }
        /// <summary>
        /// 存货对应
        /// </summary>
        private bool _cmhc;

        public bool cmhc
        {
            get { return _cmhc; }
            set { _cmhc = value; RaisePropertyChanged(nameof(cmhc)); }
        }
        /// <summary>
        /// 总值对应
        /// </summary>
        private bool _zwdd;

        public bool zwdd
        {
            get { return _zwdd; }
            set { _zwdd = value; RaisePropertyChanged(nameof(zwdd)); }
        }
        /// <summary>
        /// 减免备案编号
        /// </summary>
        private bool _jbr;

        public bool jbr
        {
            get { return _jbr; }
            set { _jbr = value; RaisePropertyChanged(nameof(jbr)); }
        }
        /// <summary>
        /// 减免备案日期
        /// </summary>
        private bool _jb_date;

        public bool jb_date
        {
            get { return _jb_date; }
            set { _jb_date = value; RaisePropertyChanged(nameof(jb_date)); }
        }
        /// <summary>
        /// 减免备案部门
        /// </summary>
        private bool _fj_name;

        public bool fj_name
        {
            get { return _fj_name; }
            set { _fj_name = value; RaisePropertyChanged(nameof(fj_name)); }
        }
        /// <summary>
        /// 操作用户
        /// </summary>
        private bool _op_user;

        /// <summary>
        /// op_user and op_date are independent. Updating one raises a notification for that name
        /// only, so a view showing both must bind to each separately.
        /// </summary>
        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; RaisePropertyChanged(nameof(op_user)); }
        }
        /// <summary>
        /// 操作日期
        /// </summary>
        private bool _op_date;

        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged(nameof(op_date)); }
        }

        /// <summary>
        /// 审核用户
        /// </summary>
        private bool _tz_user;

        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged(nameof(tz_user)); }
        }
        /// <summary>
        /// 操审核日期
        /// </summary>
        private bool _tz_date;

        /// <summary>
        /// tz_date's setter notifies under the name "tz_date", which must match the binding path in
        /// a view for the change to be picked up.
        /// </summary>
        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged(nameof(tz_date)); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private bool _note;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged(nameof(note)); }
        }

        /// <summary>
        /// 海外客户
        /// </summary>
        private bool _hw_mc;

        public bool hw_mc
        {
            get { return _hw_mc; }
            set { _hw_mc = value; RaisePropertyChanged(nameof(hw_mc)); }
        }
        /// <summary>
        /// 规格型号
        /// </summary>
        private bool _ggxh;

        public bool ggxh
        {
            get { return _ggxh; }
            set { _ggxh = value; RaisePropertyChanged(nameof(ggxh)); }
        }
        /// <summary>
        /// 单价
        /// </summary>
        private bool _qnt;

        /// <summary>
        /// The backing field _qnt is private, so outside code can change this flag only through the
        /// property, and that path always raises the notification.
        /// </summary>
        public bool qnt
        {
            get { return _qnt; }
            set { _qnt = value; RaisePropertyChanged(nameof(qnt)); }
        }
        /// <summary>
        /// 原产地
        /// </summary>
        private bool _jz;

        public bool jz
        {
            get { return _jz; }
            set { _jz = value; RaisePropertyChanged(nameof(jz)); }
        }

        /// <summary>
        /// 目的国
        /// </summary>
        private bool _mz;

        public bool mz
        {
            get { return _mz; }
            set { _mz = value; RaisePropertyChanged(nameof(mz)); }
        }
        /// <summary>
        /// 口岸名称
        /// </summary>
        private bool _kh_mc;

        public bool kh_mc
        {
            get { return _kh_mc; }
            set { _kh_mc = value; RaisePropertyChanged(nameof(kh_mc)); }
        }
        /// <summary>
        /// 销毁退运ID
        /// </summary>
        private bool _xmht_id;

        public bool xmht_id
        {
            get { return _xmht_id; }
            set { _xmht_id = value; RaisePropertyChanged(nameof(xmht_id)); }
        }
        /// <summary>
        /// 销毁退运NO
        /// </summary>
        private bool _xmht_no;

        public bool xmht_no
        {
            get { return _xmht_no; }
            set { _xmht_no = value; RaisePropertyChanged(nameof(xmht_no)); }
        }
        /// <summary>
        /// 置换单号
        /// </summary>
        private bool _fp_no;

        /// <summary>
        /// fp_no is a distinct flag from zdh even though both summaries read the same. Each has its
        /// own field and raises change notification only under its own name.
        /// </summary>
        public bool fp_no
        {
            get { return _fp_no; }
            set { _fp_no = value; RaisePropertyChanged(nameof(fp_no)); }
        }
    }
}
