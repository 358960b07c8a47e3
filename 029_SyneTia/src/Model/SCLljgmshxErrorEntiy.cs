/*
 * Keeps a set of boolean flags, one per record field named in the summaries (declaration month,
 * form number, taxpayer number, quantities, statuses and so on), each behind a property that
 * stores the value and then calls the inherited RaisePropertyChanged with that property's name.
 * The constructor presets the flags by writing the backing fields directly: twenty-seven start
 * true, while dzsbh, AddTime and UpdateTime are set false and bsy keeps its false initializer.
 * After construction callers change individual flags through the properties, so every later
 * assignment is followed by a change notification.
 */
using ElraDor.Helper;

namespace SyneTia.Model
{
    /// <summary>
    /// Inherits ObservableObject from ElraDor.Helper, which is where RaisePropertyChanged comes
    /// from, since this class declares no such method itself.
    /// </summary>
    public class SCLljgmshxErrorEntiy : ObservableObject
    {

        /// <summary>
        /// Every flag below follows the same shape: a private bool backing field that is the only
        /// storage, and a public property wrapping it.
        /// </summary>
        private bool _ss_ym;
        /// <summary>
        ///  申报年月
        /// </summary>
        public bool ss_ym
        {
            // The getter only returns the field, so reading a flag has no side effect and raises
            // no notification.
            get { return _ss_ym; }
            // The setter stores the value unconditionally and then notifies, so assigning the
            // value a flag already holds still raises a notification; for example, setting ss_ym
            // to true on a fresh instance, where it is already true, stores true and notifies
            // once.
            set
            {
                _ss_ym = value;
                // The property name is passed as a string literal, so renaming the property means
                // editing this string too, or the notification will carry a name no property has.
                RaisePropertyChanged("ss_ym");
            }
        }
        private bool _sb_no;
        /// <summary>
        /// 申报单编号
        /// </summary>
        public bool sb_no
        {
            // Same pattern as ss_ym: the store happens first and the notification second, so a
            // listener reacting to the notification reads the new value.
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
        }
        private bool _no;
        /// <summary>
        /// 序号
        /// </summary>
        public bool no
        {
            get { return _no; }
            set
            {
                _no = value;
                RaisePropertyChanged("no");
            }
        }
        private bool _item_no;
        /// <summary>
        /// 第几项验证标准
        /// </summary>
        public bool item_no
        {
            get { return _item_no; }
            set
            {
                _item_no = value;
                RaisePropertyChanged("item_no");
            }
        }
        private bool _nsrdj_no;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public bool nsrdj_no
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
                RaisePropertyChanged("nsrdj_no");
            }
        }
        private bool _scdw;
        /// <summary>
        /// 生产单位
        /// </summary>
        public bool scdw
        {
            get { return _scdw; }
            set
            {
                _scdw = value;
                RaisePropertyChanged("scdw");
            }
        }
        private bool _jgqymc;
        /// <summary>
        /// 加工区域名称
        /// </summary>
        public bool jgqymc
        {
            get { return _jgqymc; }
            set
            {
                _jgqymc = value;
                RaisePropertyChanged("jgqymc");
            }
        }
        private bool _lljg_no;

        /// <summary>
        /// 流转加工区域编号
        /// </summary>
        public bool lljg_no
        {
            get { return _lljg_no; }
            set
            {
                _lljg_no = value;
                RaisePropertyChanged("lljg_no");
            }
        }
        /// <summary>
        /// Starts true after construction, like every flag from ss_ym through sb_rsv.
        /// </summary>
        private bool _lljgmszmbh;
        /// <summary>
        /// 流转加工区域生产厂PRM认证标准编号
        /// </summary>
        public bool lljgmszmbh
        {
            get { return _lljgmszmbh; }
            set
            {
                _lljgmszmbh = value;
                RaisePropertyChanged("lljgmszmbh");
            }
        }
        private bool _hgdjc_no;

        /// <summary>
        /// 核销单编号
        /// </summary>
        public bool hgdjc_no
        {
            get { return _hgdjc_no; }
            set
            {
                _hgdjc_no = value;
                RaisePropertyChanged("hgdjc_no");
            }
        }
        private bool _jgffph;

        /// <summary>
        /// 物料加工废品核验单号
        /// </summary>
        public bool jgffph
        {
            get { return _jgffph; }
            set
            {
                _jgffph = value;
                RaisePropertyChanged("jgffph");
            }
        }
        private bool _jldw;

        /// <summary>
        /// 计量单位
        /// </summary>
        public bool jldw
        {
            get { return _jldw; }
            set
            {
                _jldw = value;
                RaisePropertyChanged("jldw");
            }
        }
        private bool _jldwykjzmmc;

        /// <summary>
        /// 下一监管模式证明文件
        /// </summary>
        public bool jldwykjzmmc
        {
            get { return _jldwykjzmmc; }
            set
            {
                _jldwykjzmmc = value;
                RaisePropertyChanged("jldwykjzmmc");
            }
        }
        private bool _sl;

        /// <summary>
        ///数量
        /// </summary>
        public bool sl
        {
            get { return _sl; }
            set
            {
                _sl = value;
                RaisePropertyChanged("sl");
            }
        }
        private bool _jgfje;

        /// <summary>
        /// 加工费金额
        /// </summary>
        public bool jgfje
        {
            get { return _jgfje; }
            set
            {
                _jgfje = value;
                RaisePropertyChanged("jgfje");
            }
        }
        /// <summary>
        /// Starts true after construction; the constructor, not an initializer, sets that value.
        /// </summary>
        private bool _inv_no;     

        /// <summary>
        /// 存货编码
        /// </summary>
        public bool inv_no
        {
            get { return _inv_no; }
            set
            {
                _inv_no = value;
                RaisePropertyChanged("inv_no");
            }
        }
        private bool _bgd_no;

        /// <summary>
        /// 报关单号
        /// </summary>
        public bool bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }
        private bool _cmcode;

        /// <summary>
        /// 成品商品编码
        /// </summary>
        public bool cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }
        private bool _cmname;

        /// <summary>
        /// 成品名称
        /// </summary>
        public bool cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                RaisePropertyChanged("cmname");
            }
        }
        private bool _cmunit;

        /// <summary>
        /// 成品计量单位
        /// </summary>
        public bool cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
                RaisePropertyChanged("cmunit");
            }
        }
        private bool _qnt;

        /// <summary>
        /// 成品申报数量
        /// </summary>
        public bool qnt
        {
            get { return _qnt; }
            set
            {
                _qnt = value;
                RaisePropertyChanged("qnt");
            }
        }
        private bool _note;

        /// <summary>
        /// 合规证明备注
        /// </summary>
        public bool note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged("note");
            }
        }
        private bool _ycj_no;


        /// <summary>
        /// 一次件序号
        /// </summary>
        public bool ycj_no
        {
            get { return _ycj_no; }
            set
            {
                _ycj_no = value;
                RaisePropertyChanged("ycj_no");
            }
        }
        /// <summary>
        /// Starts true after construction; the property itself can hold only true or false.
        /// </summary>
        private bool _sb_flag;

        /// <summary>
        /// 申报单生成标志
        /// 0：未生成申报单
        /// 1：申报单已生成
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }
        private bool _sh_flag;
        /// <summary>
        /// 数据校验标志
        /// 0：未审核（默认）
        /// 1：数据校验通过
        /// </summary>
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }
        /// <summary>
        /// Starts true after construction; like the others it is a plain bool, so it holds one of
        /// two values.
        /// </summary>
        private bool _flag;

        /// <summary>
        /// 数据申报状态
        /// 0-保存未申报（默认） 
        /// 1-申报中 
        /// 2-申报完成 
        /// 3-申报失败
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }
        private bool _sb_rsv;

        /// <summary>
        /// 保留 
        /// 例如 00：申报成功；96数据库错误； 97：加工企业编码已存在； 98：数据重复; 99: 其它错误。
        /// </summary>
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set
            {
                _sb_rsv = value;
                RaisePropertyChanged("sb_rsv");
            }
        }
        /// <summary>
        /// Unlike the flags declared above it, the constructor sets this one false, so on a fresh
        /// instance dzsbh is the only flag named in the summaries that is not true.
        /// </summary>
        private bool _dzsbh;

        /// <summary>
        /// 海关回执内部编号
        /// </summary>
        public bool dzsbh
        {
            get { return _dzsbh; }
            set
            {
                _dzsbh = value;
                RaisePropertyChanged("dzsbh");
            }
        }

        /// <summary>
        /// The false initializer runs before the constructor body, which then assigns false again,
        /// so AddTime starts false either way.
        /// </summary>
        private bool _AddTime = false;     
        public bool AddTime
        {
            get { return _AddTime; }
            set
            {
                _AddTime = value;
                RaisePropertyChanged("AddTime");
            }
        }

        /// <summary>
        /// The constructor never assigns this field, so its initializer alone gives a new instance
        /// a false bsy; changing the initializer is the only way to change its starting value.
        /// </summary>
        private bool _bsy = false;      
        public bool bsy
        {
            get { return _bsy; }
            set
            {
                _bsy = value;
                RaisePropertyChanged("bsy");
            }
        }

        /// <summary>
        /// Starts false both from its initializer and from the constructor's own assignment.
        /// </summary>
        private bool _UpdateTime = false;
        public bool UpdateTime 
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                RaisePropertyChanged("UpdateTime");
            }
        }

        /// <summary>
        /// Sets the starting state of the flags in one place; writing backing fields instead of
        /// properties means no RaisePropertyChanged calls happen while the object is being built.
        /// </summary>
        public SCLljgmshxErrorEntiy()
        {
            // From _ss_ym through _sb_rsv, twenty-seven flags are set true, replacing the bool
            // default of false; dropping any of these assignments would leave that flag false on a
            // new instance.
            this._ss_ym = true;
            this._sb_no = true;
            this._no = true;
            this._item_no = true;
            this._nsrdj_no = true;
            this._scdw = true;
            this._jgqymc = true;
            this._lljg_no = true;
            this._lljgmszmbh = true;
            this._hgdjc_no = true;
            this._jgffph = true;
            this._jldw = true;
            this._jldwykjzmmc = true;
            this._sl = true;
            this._jgfje = true;
            this._inv_no = true;
            this._bgd_no = true;
            this._cmcode = true;
            this._cmname = true;
            this._cmunit = true;
            this._qnt = true;
            this._note = true;
            this._ycj_no = true;
            this._sb_flag = true;
            this._sh_flag = true;
            this._flag = true;
            this._sb_rsv = true;
            // These three assignments repeat the false value the fields already hold from the bool
            // default or their initializers, so removing them keeps the starting state, while
            // switching any of them to true changes it.
            this._dzsbh = false;
            this._AddTime = false;
            this._UpdateTime = false;

        }

    }
}
