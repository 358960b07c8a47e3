/*
 * Holds a set of true/false values, one per named field, and announces each change so that bound
 * views can refresh. Every property follows the same shape: a private bool backing field, a getter
 * that returns it unchanged, and a setter that stores the new value and then passes the property's
 * own name as a string to the inherited RaisePropertyChanged. No property reads or writes another,
 * so the properties share no state and may be set in any order. The empty constructor leaves every
 * field at the bool default of false.
 */
using ElraDor.Helper;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Derives from ObservableObject to get RaisePropertyChanged, which every setter below calls
    /// with a literal name. The class keeps no validation or cross-field rules: any bool is
    /// accepted for any property at any time.
    /// </summary>
    public  class ysxy_fkdErrorEntity : ObservableObject
    {

        /// <summary>
        /// 预审问题反馈单号
        /// </summary>
        private bool _ysxy_fkd_id;

        /// <summary>
        /// Reads false on a new instance, because nothing assigns the backing field until this
        /// setter runs. A binding shows false until then.
        /// </summary>
        public bool ysxy_fkd_id
        {
            get { return _ysxy_fkd_id; }
            // The field is stored before the notification is raised, so a handler that reads
            // ysxy_fkd_id back sees the new value. The setter does not compare old and new values,
            // so assigning true twice raises two notifications, not one.
            set { _ysxy_fkd_id = value; RaisePropertyChanged("ysxy_fkd_id"); }
        }


        /// <summary>
        /// 创建人
        /// </summary>
        private bool _cjr;

        public bool cjr
        {
            get { return _cjr; }
            // The string passed here must match the property name exactly. RaisePropertyChanged
            // receives only this literal, so renaming the property without updating the string
            // leaves listeners waiting on the old name.
            set { _cjr = value; RaisePropertyChanged("cjr"); }
        }


        /// <summary>
        /// 创建日期
        /// </summary>
        private bool _cj_date;

        public bool cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; RaisePropertyChanged("cj_date"); }
        }


        /// <summary>
        /// 批准单号
        /// </summary>
        private bool _pz_no;

        public bool pz_no
        {
            get { return _pz_no; }
            // The notification is raised for pz_no alone. Listeners on any other property of this
            // object are not told of the change.
            set { _pz_no = value; RaisePropertyChanged("pz_no"); }
        }


        /// <summary>
        /// abp预审信息表ID
        /// </summary>
        private bool _ysxy_id;

        public bool ysxy_id
        {
            get { return _ysxy_id; }
            set { _ysxy_id = value; RaisePropertyChanged("ysxy_id"); }
        }


        /// <summary>
        /// 预审协议编号
        /// </summary>
        private bool _xy_no;

        public bool xy_no
        {
            get { return _xy_no; }
            set { _xy_no = value; RaisePropertyChanged("xy_no"); }
        }


        /// <summary>
        /// 预审协议名称
        /// </summary>
        private bool _xy_mc;

        public bool xy_mc
        {
            get { return _xy_mc; }
            set { _xy_mc = value; RaisePropertyChanged("xy_mc"); }
        }


        /// <summary>
        /// 进出标志
        /// </summary>
        private bool _je;

        /// <summary>
        /// As with the other properties, nothing limits or transforms the value. The getter returns
        /// exactly the last bool assigned, or false if none was assigned.
        /// </summary>
        public bool je
        {
            get { return _je; }
            set { _je = value; RaisePropertyChanged("je"); }
        }


        /// <summary>
        /// 合同海关编号
        /// </summary>
        private bool _hdxy_id;

        public bool hdxy_id
        {
            get { return _hdxy_id; }
            set { _hdxy_id = value; RaisePropertyChanged("hdxy_id"); }
        }


        /// <summary>
        /// 出口企业统一社会代码
        /// </summary>
        private bool _nsrdj_no;

        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set { _nsrdj_no = value; RaisePropertyChanged("nsrdj_no"); }
        }


        /// <summary>
        /// 出口企业名称
        /// </summary>
        private bool _hd_mc;

        public bool hd_mc
        {
            get { return _hd_mc; }
            set { _hd_mc = value; RaisePropertyChanged("hd_mc"); }
        }


        /// <summary>
        /// 购销合同标识
        /// </summary>
        private bool _gxht_id;

        public bool gxht_id
        {
            get { return _gxht_id; }
            // gxht_id and gxht_no have separate backing fields. Setting one leaves the other's
            // value and notifications unchanged.
            set { _gxht_id = value; RaisePropertyChanged("gxht_id"); }
        }


        /// <summary>
        /// 购销合同编号
        /// </summary>
        private bool _gxht_no;

        public bool gxht_no
        {
            get { return _gxht_no; }
            set { _gxht_no = value; RaisePropertyChanged("gxht_no"); }
        }


        /// <summary>
        /// 购销合同名称
        /// </summary>
        private bool _ht_mc;

        public bool ht_mc
        {
            get { return _ht_mc; }
            set { _ht_mc = value; RaisePropertyChanged("ht_mc"); }
        }


        /// <summary>
        /// 修订购销合同标识
        /// </summary>
        private bool _xmht_id;

        public bool xmht_id
        {
            get { return _xmht_id; }
            // The xmht_ properties are independent of the gxht_ ones above. Assigning xmht_id does
            // not copy to gxht_id or clear it, and does not raise a notification for it.
            set { _xmht_id = value; RaisePropertyChanged("xmht_id"); }
        }


        /// <summary>
        /// 修订购销合同海关编号
        /// </summary>
        private bool _xmht_no;

        public bool xmht_no
        {
            get { return _xmht_no; }
            set { _xmht_no = value; RaisePropertyChanged("xmht_no"); }
        }


        /// <summary>
        /// 修订购销合同名称
        /// </summary>
        private bool _ht_mc2;

        public bool ht_mc2
        {
            get { return _ht_mc2; }
            set { _ht_mc2 = value; RaisePropertyChanged("ht_mc2"); }
        }


        /// <summary>
        /// 付款方式
        /// </summary>
        private bool _fkfs;

        public bool fkfs
        {
            get { return _fkfs; }
            // fkfs and fkfs_mc are not kept in step. A caller that changes one and wants the other
            // to agree must set both, and each assignment raises its own notification.
            set { _fkfs = value; RaisePropertyChanged("fkfs"); }
        }


        /// <summary>
        /// 付款方式名称
        /// </summary>
        private bool _fkfs_mc;

        public bool fkfs_mc
        {
            get { return _fkfs_mc; }
            set { _fkfs_mc = value; RaisePropertyChanged("fkfs_mc"); }
        }


        /// <summary>
        /// 开户行
        /// </summary>
        private bool _khh;

        public bool khh
        {
            get { return _khh; }
            set { _khh = value; RaisePropertyChanged("khh"); }
        }


        /// <summary>
        /// 账户编号
        /// </summary>
        private bool _acc_no;

        public bool acc_no
        {
            get { return _acc_no; }
            set { _acc_no = value; RaisePropertyChanged("acc_no"); }
        }


        /// <summary>
        /// 预审预计付款日期
        /// </summary>
        private bool _yfk_date;

        public bool yfk_date
        {
            get { return _yfk_date; }
            set { _yfk_date = value; RaisePropertyChanged("yfk_date"); }
        }


        /// <summary>
        /// 备注
        /// </summary>
        private bool _note;

        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }


        /// <summary>
        /// 送审人
        /// </summary>
        private bool _spr;

        public bool spr
        {
            get { return _spr; }
            set { _spr = value; RaisePropertyChanged("spr"); }
        }


        /// <summary>
        /// 送审日期
        /// </summary>
        private bool _sp_date;

        public bool sp_date
        {
            get { return _sp_date; }
            // sp_date, sp_flag and spyj can be set in any order. Each one notifies on its own, so
            // a listener may see a partial combination between two assignments.
            set { _sp_date = value; RaisePropertyChanged("sp_date"); }
        }


        /// <summary>
        /// 送审审批状态
        /// </summary>
        private bool _sp_flag;

        public bool sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; RaisePropertyChanged("sp_flag"); }
        }


        /// <summary>
        /// 送审审批意见
        /// </summary>
        private bool _spyj;

        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; RaisePropertyChanged("spyj"); }
        }


        /// <summary>
        /// 分所送审人
        /// </summary>
        private bool _fs_spr;

        public bool fs_spr
        {
            get { return _fs_spr; }
            // The fs_ properties mirror the sp_ ones by name only. Setting fs_spr has no effect on
            // spr, and neither reads the other.
            set { _fs_spr = value; RaisePropertyChanged("fs_spr"); }
        }


        /// <summary>
        /// 分所送审日期
        /// </summary>
        private bool _fs_sp_date;

        public bool fs_sp_date
        {
            get { return _fs_sp_date; }
            set { _fs_sp_date = value; RaisePropertyChanged("fs_sp_date"); }
        }


        /// <summary>
        /// 分所送审审批状态
        /// </summary>
        private bool _fs_sp_flag;

        public bool fs_sp_flag
        {
            get { return _fs_sp_flag; }
            set { _fs_sp_flag = value; RaisePropertyChanged("fs_sp_flag"); }
        }


        /// <summary>
        /// 分所送审审批意见
        /// </summary>
        private bool _fs_spyj;

        public bool fs_spyj
        {
            get { return _fs_spyj; }
            set { _fs_spyj = value; RaisePropertyChanged("fs_spyj"); }
        }


        /// <summary>
        /// 反馈状态
        /// </summary>
        private bool _flag;

        public bool flag
        {
            get { return _flag; }
            // flag and fk_flag share the same summary text but have distinct backing fields and
            // distinct notification names. Setting flag never raises a notification for fk_flag,
            // and the two can hold different values.
            set { _flag = value; RaisePropertyChanged("flag"); }
        }


        /// <summary>
        /// 核查人员
        /// </summary>
        private bool _op_user;

        public bool op_user
        {
            get { return _op_user; }
            // The setter takes no lock. The notification is raised on whichever thread performs
            // the assignment, so any thread handling must happen in the caller or in the listener.
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }


        /// <summary>
        /// 核查时间
        /// </summary>
        private bool _op_date;

        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }


        /// <summary>
        /// 通知人
        /// </summary>
        private bool _tz_user;

        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }


        /// <summary>
        /// 通知时间
        /// </summary>
        private bool _tz_date;

        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }


        /// <summary>
        /// 预审问题反馈单编号
        /// </summary>
        private bool _ysxy_fkd_no;

        public bool ysxy_fkd_no
        {
            get { return _ysxy_fkd_no; }
            // ysxy_fkd_no is stored apart from ysxy_fkd_id. Both start false and change only
            // through their own setters.
            set { _ysxy_fkd_no = value; RaisePropertyChanged("ysxy_fkd_no"); }
        }


        /// <summary>
        /// 反馈状态
        /// </summary>
        private bool _fk_flag;

        public bool fk_flag
        {
            get { return _fk_flag; }
            set { _fk_flag = value; RaisePropertyChanged("fk_flag"); }
        }


        /// <summary>
        /// 申请人
        /// </summary>
        private bool _sqr;

        public bool sqr
        {
            get { return _sqr; }
            // Like every setter here, this one notifies even when the value is unchanged. A caller
            // can assign the current value on purpose to make bound views read the property again.
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }


        /// <summary>
        /// 申请日期
        /// </summary>
        private bool _sq_date;

        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }


        /// <summary>
        /// The constructor performs no assignments, so no notifications are raised during
        /// construction. An object initializer that sets properties afterwards goes through the
        /// setters, and each of those assignments raises one notification.
        /// </summary>
        public ysxy_fkdErrorEntity()
        {
        }
    }
}
