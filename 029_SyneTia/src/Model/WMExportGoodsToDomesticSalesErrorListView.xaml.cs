/*
 * Holds a flat set of named true/false values behind public properties, one per field the
 * summaries describe, for binding to a view. Each value lives in a private backing field. Every
 * setter writes that field and then calls the inherited RaisePropertyChanged with the property's
 * own name as a string literal, which is how listeners learn of a change. No property reads or
 * writes another, so they can be set in any order and share no state. All values are bool except
 * kpdate, which is a nullable bool.
 */
namespace SyneTia.Model
{
    /// <summary>
    /// 数据模型类，作为定义的数据传递变量
    /// </summary>
    public class WMExportGoodsToDomesticSalesErrorEntity : ElraDor.Helper.ObservableObject
    {

        /// <summary>
        /// Backing fields are private and reached only through their properties, so every change
        /// made from outside passes through a notifying setter. A plain bool starts as false until
        /// something assigns it.
        /// </summary>
        private bool _ss_ym;
        /// <summary>
        /// 数据年月
        /// </summary>
        public bool ss_ym
        {
            get { return _ss_ym; }
            // The field is stored before the notification is raised. A handler that reads ss_ym
            // while handling the event therefore sees the new value; raising first would hand it
            // the stale one.
            set { _ss_ym = value; RaisePropertyChanged("ss_ym"); }
        }

        private bool _sb_no;
        /// <summary>
        /// 申报单编号
        /// </summary>
        public bool sb_no
        {
            get { return _sb_no; }
            // No setter compares the new value with the old one before notifying. Assigning false
            // to sb_no while it is already false still raises a change for "sb_no".
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }

        private bool _no;
        /// <summary>
        /// 销售合同编号
        /// </summary>
        public bool no
        {
            get { return _no; }
            // The string passed to RaisePropertyChanged is the only link between this setter and
            // listeners for "no". If the property is renamed without changing the literal,
            // listeners bound to the new name stop hearing about changes.
            set { _no = value; RaisePropertyChanged("no"); }
        }

        private bool _item_no;
        /// <summary>
        /// 销售合同项号
        /// </summary>
        public bool item_no
        {
            get { return _item_no; }
            set { _item_no = value; RaisePropertyChanged("item_no"); }
        }

        private bool _dpcode_ID;
        /// <summary>
        /// 入库单位海关编码
        /// </summary>
        public bool dpcode_ID
        {
            get { return _dpcode_ID; }
            set { _dpcode_ID = value; RaisePropertyChanged("dpcode_ID"); }
        }

        private bool _dpcode;
        /// <summary>
        /// 入库单位检验检疫编码
        /// </summary>
        public bool dpcode
        {
            get { return _dpcode; }
            set { _dpcode = value; RaisePropertyChanged("dpcode"); }
        }

        private bool _dpname;
        /// <summary>
        /// 入库单位名称
        /// </summary>
        public bool dpname
        {
            get { return _dpname; }
            set { _dpname = value; RaisePropertyChanged("dpname"); }
        }

        private bool _fpcode_ID;
        /// <summary>
        /// 购货单位海关编码
        /// </summary>
        public bool fpcode_ID
        {
            get { return _fpcode_ID; }
            set { _fpcode_ID = value; RaisePropertyChanged("fpcode_ID"); }
        }

        private bool _fp_no;
        /// <summary>
        /// 发票号
        /// </summary>
        public bool fp_no
        {
            get { return _fp_no; }
            set { _fp_no = value; RaisePropertyChanged("fp_no"); }
        }

        private bool _fp_dm;
        /// <summary>
        /// 发票代码
        /// </summary>
        public bool fp_dm
        {
            get { return _fp_dm; }
            set { _fp_dm = value; RaisePropertyChanged("fp_dm"); }
        }

        private bool _zyfp_no;
        /// <summary>
        /// 增值税发票号
        /// </summary>
        public bool zyfp_no
        {
            get { return _zyfp_no; }
            set { _zyfp_no = value; RaisePropertyChanged("zyfp_no"); }
        }

        private bool _ghfprq;
        /// <summary>
        /// 发票日期
        /// </summary>
        public bool ghfprq
        {
            get { return _ghfprq; }
            set { _ghfprq = value; RaisePropertyChanged("ghfprq"); }
        }

        private bool _cmcode;
        /// <summary>
        /// 成品备案序号
        /// </summary>
        public bool cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; RaisePropertyChanged("cmcode"); }
        }

        private bool _cmname;
        /// <summary>
        /// 成品名称
        /// </summary>
        public bool cmname
        {
            get { return _cmname; }
            set { _cmname = value; RaisePropertyChanged("cmname"); }
        }

        private bool _cmunit;
        /// <summary>
        /// 成品单位
        /// </summary>
        public bool cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; RaisePropertyChanged("cmunit"); }
        }

        private bool _pri;
        /// <summary>
        /// 单价
        /// </summary>
        public bool pri
        {
            get { return _pri; }
            // Like every field here except kpdate, this is a bool, so a binding can only show or
            // set true or false, whatever amount the summary text describes.
            set { _pri = value; RaisePropertyChanged("pri"); }
        }

        private bool _sl_1;
        /// <summary>
        /// 投产总量
        /// </summary>
        public bool sl_1
        {
            get { return _sl_1; }
            set { _sl_1 = value; RaisePropertyChanged("sl_1"); }
        }

        private bool _amt;
        /// <summary>
        /// 成品总价
        /// </summary>
        public bool amt
        {
            get { return _amt; }
            set { _amt = value; RaisePropertyChanged("amt"); }
        }

        private bool _sl;
        /// <summary>
        /// 销售数量
        /// </summary>
        public bool sl
        {
            get { return _sl; }
            // This setter only stores and notifies. Nothing here derives one value from another,
            // so sl, zssl and je are each set on their own and are never kept consistent with each
            // other.
            set { _sl = value; RaisePropertyChanged("sl"); }
        }

        private bool _je;
        /// <summary>
        /// 折算总额
        /// </summary>
        public bool je
        {
            get { return _je; }
            set { _je = value; RaisePropertyChanged("je"); }
        }

        private bool _zssl;
        /// <summary>
        /// 折算数量
        /// </summary>
        public bool zssl
        {
            get { return _zssl; }
            set { _zssl = value; RaisePropertyChanged("zssl"); }
        }

        private bool _se_1;
        /// <summary>
        /// 费用
        /// </summary>
        public bool se_1
        {
            get { return _se_1; }
            set { _se_1 = value; RaisePropertyChanged("se_1"); }
        }

        private bool _reason;
        /// <summary>
        /// 差异
        /// </summary>
        public bool reason
        {
            get { return _reason; }
            set { _reason = value; RaisePropertyChanged("reason"); }
        }

        private bool _xhzyfp_no;
        /// <summary>
        /// 核对增值税发票号
        /// </summary>
        public bool xhzyfp_no
        {
            get { return _xhzyfp_no; }
            set { _xhzyfp_no = value; RaisePropertyChanged("xhzyfp_no"); }
        }

        /// <summary>
        /// The only nullable field. It has three states, null, true and false, and starts as null
        /// rather than false. Code that reads kpdate must handle null; for example,
        /// GetValueOrDefault() turns null into false.
        /// </summary>
        private bool? _kpdate;
        /// <summary>
        /// 增值税开票日期
        /// </summary>
        public bool? kpdate
        {
            get { return _kpdate; }
            // Assigning null is accepted and raises the notification just like true or false, so a
            // listener can be told that the value was cleared.
            set { _kpdate = value; RaisePropertyChanged("kpdate"); }
        }

        private bool _fp_flag;
        /// <summary>
        /// 发票版本号
        /// </summary>
        public bool fp_flag
        {
            get { return _fp_flag; }
            set { _fp_flag = value; RaisePropertyChanged("fp_flag"); }
        }

        private bool _qnt;
        /// <summary>
        /// 产成品总量
        /// </summary>
        public bool qnt
        {
            get { return _qnt; }
            set { _qnt = value; RaisePropertyChanged("qnt"); }
        }

        private bool _se;
        /// <summary>
        /// 成品超耗金额
        /// </summary>
        public bool se
        {
            get { return _se; }
            set { _se = value; RaisePropertyChanged("se"); }
        }

        private bool _note;
        /// <summary>
        /// 备注 
        /// </summary>
        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        private bool _ycj_no;
        /// <summary>
        /// 预约申报单号
        /// </summary>
        public bool ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; RaisePropertyChanged("ycj_no"); }
        }

        private bool _sb_flag;
        /// <summary>
        /// 申报单版本号
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }

        private bool _sh_flag;
        /// <summary>
        /// 上报人员
        /// </summary>
        public bool sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; RaisePropertyChanged("sh_flag"); }
        }

        private bool _flag;
        /// <summary>
        /// 数据状态标识
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            // Changing flag does not reset or touch any other property. Any state marking that
            // callers rely on has to be done by whoever sets these values.
            set { _flag = value; RaisePropertyChanged("flag"); }
        }

        private bool _sb_rsv;
        /// <summary>
        /// 申报人员代码
        /// </summary>
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; RaisePropertyChanged("sb_rsv"); }
        }

        private bool _dzsbh;
        /// <summary>
        /// 地县申报号
        /// </summary>
        public bool dzsbh
        {
            get { return _dzsbh; }
            set { _dzsbh = value; RaisePropertyChanged("dzsbh"); }
        }

        private bool _bsy;
        /// <summary>
        /// 被授予用户代码
        /// </summary>
        public bool bsy
        {
            get { return _bsy; }
            set { _bsy = value; RaisePropertyChanged("bsy"); }
        }

        private bool _AddTime;
        /// <summary>
        /// Unlike the properties above, AddTime has no summary, but it follows the same pattern: a
        /// bool that notifies under the name "AddTime".
        /// </summary>
        public bool AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; RaisePropertyChanged("AddTime"); }
        }

        private bool _UpdateTime;
        /// <summary>
        /// UpdateTime is independent of AddTime. Setting one never changes the other, and both
        /// notify separately under their own literal names.
        /// </summary>
        public bool UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; RaisePropertyChanged("UpdateTime"); }
        }
    }
}
