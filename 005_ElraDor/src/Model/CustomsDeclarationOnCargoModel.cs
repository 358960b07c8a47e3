/*
 * Holds one pre-entry customs declaration record as a flat set of string properties. Each property
 * keeps its value in a private field and calls the inherited RaisePropertyChanged with its own
 * name whenever it is set. No property validates, parses or derives another, so amounts, rates,
 * quantities and codes stay as text exactly as assigned, and totals are never recomputed from
 * their parts. The empty constructor leaves every field null, so callers fill the record one
 * property at a time, and each assignment sends its own notification in the order the assignments
 * are made.
 */
namespace ElraDor.Model
{
    /// <summary>
    /// 预录入订单
    /// </summary>
    public class CustomsDeclarationOnCargoModel: Helper.ObservableObject
    {
        /// <summary>
        /// 统一编码
        /// </summary>
        public string Tybm
        {
            get { return _Tybm; }
            // The field is written before RaisePropertyChanged is called, so any code reacting to
            // the notification already reads the new value through the getter; swapping the two
            // statements would expose the old value. The setter does not compare against the
            // current value, so assigning the same string again still raises a notification.
            set { _Tybm = value; RaisePropertyChanged("Tybm"); }
        }
        /// <summary>
        /// Starts as null because the constructor assigns nothing; a getter read before any set
        /// returns null, not an empty string.
        /// </summary>
        private string _Tybm;

        /// <summary>
        /// 主键
        /// </summary>
        public string Bgdh
        {
            get { return _Bgdh; }
            // Although documented as the key, the setter does not enforce uniqueness, non-null or
            // non-empty values; any string, including null, is stored and announced.
            set { _Bgdh = value; RaisePropertyChanged("Bgdh"); }
        }
        private string _Bgdh;


        /// <summary>
        /// 出口口岸
        /// </summary>
        public string Ckka
        {
            get { return _Ckka; }
            // The name passed to RaisePropertyChanged is a string literal, not derived from the
            // property, so renaming the property without also editing the literal leaves the
            // notification carrying the old name.
            set { _Ckka = value; RaisePropertyChanged("Ckka"); }
        }
        private string _Ckka;

        /// <summary>
        /// 合同号
        /// </summary>
        public string Hth
        {
            get { return _Hth; }
            set { _Hth = value; RaisePropertyChanged("Hth"); }
        }
        private string _Hth;

        /// <summary>
        /// 运单号
        /// </summary>
        public string Ydh
        {
            get { return _Ydh; }
            set { _Ydh = value; RaisePropertyChanged("Ydh"); }
        }
        private string _Ydh;

        /// <summary>
        /// 出口日期
        /// </summary>
        public string Ckrq
        {
            get { return _Ckrq; }
            // The date is kept as free text with no parsing or format check, so "2-1" and "abc"
            // are stored just as readily as a full date string.
            set { _Ckrq = value; RaisePropertyChanged("Ckrq"); }
        }
        private string _Ckrq;

        /// <summary>
        /// 结汇方式
        /// </summary>
        public string Jhfs
        {
            get { return _Jhfs; }
            set { _Jhfs = value; RaisePropertyChanged("Jhfs"); }
        }
        private string _Jhfs;

        /// <summary>
        /// 征免性质
        /// </summary>
        public string Zmxz
        {
            get { return _Zmxz; }
            set { _Zmxz = value; RaisePropertyChanged("Zmxz"); }
        }
        private string _Zmxz;

        /// <summary>
        /// 目的地
        /// </summary>
        public string Mdd
        {
            get { return _Mdd; }
            set { _Mdd = value; RaisePropertyChanged("Mdd"); }
        }
        private string _Mdd;

        /// <summary>
        /// 单价
        /// </summary>
        public string Dj
        {
            get { return _Dj; }
            // Stored as text, so a value such as "12.50" is neither parsed nor rounded; a caller
            // doing arithmetic must convert it and handle null, empty or non-numeric input itself.
            set { _Dj = value; RaisePropertyChanged("Dj"); }
        }
        private string _Dj;

        /// <summary>
        /// 商品名称
        /// </summary>
        public string Spmc
        {
            get { return _Spmc; }
            set { _Spmc = value; RaisePropertyChanged("Spmc"); }
        }
        private string _Spmc;

        /// <summary>
        /// 法定第一单位
        /// </summary>
        public string Fddw
        {
            get { return _Fddw; }
            set { _Fddw = value; RaisePropertyChanged("Fddw"); }
        }
        private string _Fddw;

        /// <summary>
        /// 法定第二单位
        /// </summary>
        public string Dedy
        {
            get { return _Dedy; }
            // Same pattern as every other property here: plain assignment, then a notification
            // named after the property.
            set { _Dedy = value; RaisePropertyChanged("Dedy"); }
        }
        private string _Dedy;

        /// <summary>
        /// 成交单位
        /// </summary>
        public string Cjdw
        {
            get { return _Cjdw; }
            set { _Cjdw = value; RaisePropertyChanged("Cjdw"); }
        }
        private string _Cjdw;

        /// <summary>
        /// 成交方式
        /// </summary>
        public string Cjfs
        {
            get { return _Cjfs; }
            set { _Cjfs = value; RaisePropertyChanged("Cjfs"); }
        }
        private string _Cjfs;

        /// <summary>
        /// 项号
        /// </summary>
        public string Xh
        {
            get { return _Xh; }
            // Kept as a string, so "01" and "1" remain distinct values and no numeric ordering is
            // implied.
            set { _Xh = value; RaisePropertyChanged("Xh"); }
        }
        private string _Xh;

        /// <summary>
        /// 口岸代码
        /// </summary>
        public string Kadm
        {
            get { return _Kadm; }
            set { _Kadm = value; RaisePropertyChanged("Kadm"); }
        }
        private string _Kadm;

        /// <summary>
        /// 海关单据简称
        /// </summary>
        public string Hgdjc
        {
            get { return _Hgdjc; }
            set { _Hgdjc = value; RaisePropertyChanged("Hgdjc"); }
        }
        private string _Hgdjc;

        /// <summary>
        /// 核销单号
        /// </summary>
        public string Hxdh
        {
            get { return _Hxdh; }
            set { _Hxdh = value; RaisePropertyChanged("Hxdh"); }
        }
        private string _Hxdh;

        /// <summary>
        /// 境内货源地
        /// </summary>
        public string Jnhyd
        {
            get { return _Jnhyd; }
            set { _Jnhyd = value; RaisePropertyChanged("Jnhyd"); }
        }
        private string _Jnhyd;

        /// <summary>
        /// 许可证号
        /// </summary>
        public string Xkzh
        {
            get { return _Xkzh; }
            set { _Xkzh = value; RaisePropertyChanged("Xkzh"); }
        }
        private string _Xkzh;

        /// <summary>
        /// 运抵国
        /// </summary>
        public string Ydg
        {
            get { return _Ydg; }
            set { _Ydg = value; RaisePropertyChanged("Ydg"); }
        }
        private string _Ydg;

        /// <summary>
        /// 征免方式
        /// </summary>
        public string Zmfs
        {
            get { return _Zmfs; }
            set { _Zmfs = value; RaisePropertyChanged("Zmfs"); }
        }
        private string _Zmfs;

        /// <summary>
        /// 商品代码
        /// </summary>
        public string Spdm
        {
            get { return _Spdm; }
            set { _Spdm = value; RaisePropertyChanged("Spdm"); }
        }
        private string _Spdm;

        /// <summary>
        /// 修正商品代码
        /// </summary>
        public string Xzspdm
        {
            get { return _Xzspdm; }
            // Stored separately from Spdm; setting one never changes the other, so both must be
            // assigned explicitly if they are meant to agree.
            set { _Xzspdm = value; RaisePropertyChanged("Xzspdm"); }
        }
        private string _Xzspdm;

        /// <summary>
        /// 修正商品名称
        /// </summary>
        public string Xzspmc
        {
            get { return _Xzspmc; }
            // Likewise independent of Spmc; no copying or fallback between the two names happens
            // in this class.
            set { _Xzspmc = value; RaisePropertyChanged("Xzspmc"); }
        }
        private string _Xzspmc;

        /// <summary>
        /// 法定第一数量
        /// </summary>
        public string Fddwsl
        {
            get { return _Fddwsl; }
            // Quantities, like all numbers in this model, are strings; nothing ties this value to
            // Fddw or checks that it is positive.
            set { _Fddwsl = value; RaisePropertyChanged("Fddwsl"); }
        }
        private string _Fddwsl;

        /// <summary>
        /// 法定第二数量
        /// </summary>
        public string Dedwsl
        {
            get { return _Dedwsl; }
            set { _Dedwsl = value; RaisePropertyChanged("Dedwsl"); }
        }
        private string _Dedwsl;

        /// <summary>
        /// 成交数量
        /// </summary>
        public string Cjsl
        {
            get { return _Cjsl; }
            // Cjsl and Dj are not multiplied anywhere in this class; any total built from them
            // must be computed and assigned by the caller.
            set { _Cjsl = value; RaisePropertyChanged("Cjsl"); }
        }
        private string _Cjsl;

        /// <summary>
        /// 成交币制
        /// </summary>
        public string Cjbz
        {
            get { return _Cjbz; }
            set { _Cjbz = value; RaisePropertyChanged("Cjbz"); }
        }
        private string _Cjbz;

        /// <summary>
        /// 原币汇率
        /// </summary>
        public string Ybhl
        {
            get { return _Ybhl; }
            // Rates are held as text exactly as assigned; a value like "6.5" is not converted, so
            // precision is whatever the string carries.
            set { _Ybhl = value; RaisePropertyChanged("Ybhl"); }
        }
        private string _Ybhl;

        /// <summary>
        /// 美元金额
        /// </summary>
        public string Usd_amt
        {
            get { return _Usd_amt; }
            // Not derived from Dj, Cjsl or the rate fields: assigning those leaves this value
            // unchanged, and assigning this value raises only its own notification.
            set { _Usd_amt = value; RaisePropertyChanged("Usd_amt"); }
        }
        private string _Usd_amt;


        /// <summary>
        /// 美元汇率
        /// </summary>
        public string Usd_hl
        {
            get { return _Usd_hl; }
            set { _Usd_hl = value; RaisePropertyChanged("Usd_hl"); }
        }
        private string _Usd_hl;

        /// <summary>
        /// 运费币制
        /// </summary>
        public string Yf_bz
        {
            get { return _Yf_bz; }
            // The currency for the freight amount is stored on its own; nothing checks that Yf_bz,
            // Bf_bz and Zf_bz hold known codes.
            set { _Yf_bz = value; RaisePropertyChanged("Yf_bz"); }
        }
        private string _Yf_bz;

        /// <summary>
        /// 运费
        /// </summary>
        public string Yf
        {
            get { return _Yf; }
            set { _Yf = value; RaisePropertyChanged("Yf"); }
        }
        private string _Yf;

        /// <summary>
        /// Follows the same store-then-notify pattern as the documented properties, with no default
        /// or validation.
        /// </summary>
        public string Yf_qnt
        {
            get { return _Yf_qnt; }
            set { _Yf_qnt = value; RaisePropertyChanged("Yf_qnt"); }
        }
        private string _Yf_qnt;

        /// <summary>
        /// 保费汇率
        /// </summary>
        public string Bf_hl
        {
            get { return _Bf_hl; }
            set { _Bf_hl = value; RaisePropertyChanged("Bf_hl"); }
        }
        private string _Bf_hl;

        /// <summary>
        /// 保费类型
        /// </summary>
        public string Bf_type
        {
            get { return _Bf_type; }
            // Stored as a plain string; no set of allowed values is checked, so any text is
            // accepted.
            set { _Bf_type = value; RaisePropertyChanged("Bf_type"); }
        }
        private string _Bf_type;

        /// <summary>
        /// 杂费汇率
        /// </summary>
        public string Zf_hl
        {
            get { return _Zf_hl; }
            set { _Zf_hl = value; RaisePropertyChanged("Zf_hl"); }
        }
        private string _Zf_hl;

        /// <summary>
        /// 杂费类型
        /// </summary>
        public string Zf_type
        {
            get { return _Zf_type; }
            set { _Zf_type = value; RaisePropertyChanged("Zf_type"); }
        }
        private string _Zf_type;

        /// <summary>
        /// 进口到货地点
        /// </summary>
        public string Tdname
        {
            get { return _Tdname; }
            set { _Tdname = value; RaisePropertyChanged("Tdname"); }
        }
        private string _Tdname;

        /// <summary>
        /// 国内目的地名称
        /// </summary>
        public string Dbfname
        {
            get { return _Dbfname; }
            set { _Dbfname = value; RaisePropertyChanged("Dbfname"); }
        }
        private string _Dbfname;

        /// <summary>
        /// 运输方式名称
        /// </summary>
        public string Traf_name
        {
            get { return _Traf_name; }
            set { _Traf_name = value; RaisePropertyChanged("Traf_name"); }
        }
        private string _Traf_name;

        /// <summary>
        /// 运保杂合计
        /// </summary>
        public string Yb_amt
        {
            get { return _Yb_amt; }
            // Not recalculated when Yf, Bf or Zf change, so after editing any of those the caller
            // must assign this value again to keep it consistent; for example, setting Yf from
            // "100" to "120" leaves Yb_amt at its earlier value.
            set { _Yb_amt = value; RaisePropertyChanged("Yb_amt"); }
        }
        private string _Yb_amt;

        /// <summary>
        /// 运费汇率
        /// </summary>
        public string Yf_hl
        {
            get { return _Yf_hl; }
            set { _Yf_hl = value; RaisePropertyChanged("Yf_hl"); }
        }
        private string _Yf_hl;

        /// <summary>
        /// 运费类型
        /// </summary>
        public string Yf_type
        {
            get { return _Yf_type; }
            // The type is text alone; nothing here reads it to decide how Yf is interpreted.
            set { _Yf_type = value; RaisePropertyChanged("Yf_type"); }
        }
        private string _Yf_type;

        /// <summary>
        /// 保费币制
        /// </summary>
        public string Bf_bz
        {
            get { return _Bf_bz; }
            set { _Bf_bz = value; RaisePropertyChanged("Bf_bz"); }
        }
        private string _Bf_bz;

        /// <summary>
        /// 保费
        /// </summary>
        public string Bf
        {
            get { return _Bf; }
            set { _Bf = value; RaisePropertyChanged("Bf"); }
        }
        private string _Bf;

        /// <summary>
        /// 杂费币制
        /// </summary>
        public string Zf_bz
        {
            get { return _Zf_bz; }
            set { _Zf_bz = value; RaisePropertyChanged("Zf_bz"); }
        }
        private string _Zf_bz;

        /// <summary>
        /// 杂费
        /// </summary>
        public string Zf
        {
            get { return _Zf; }
            // Stored as assigned, including null; null leaves the field null rather than turning
            // it into an empty string.
            set { _Zf = value; RaisePropertyChanged("Zf"); }
        }
        private string _Zf;

        /// <summary>
        /// Stored independently of Tdname; setting one does not fill or clear the other.
        /// </summary>
        public string Tdcode
        {
            get { return _Tdcode; }
            set { _Tdcode = value; RaisePropertyChanged("Tdcode"); }
        }
        private string _Tdcode;

        /// <summary>
        /// 国内目的地代码
        /// </summary>
        public string Dbfcode
        {
            get { return _Dbfcode; }
            // Paired with Dbfname only by meaning; the class keeps the code and the name as two
            // unrelated strings.
            set { _Dbfcode = value; RaisePropertyChanged("Dbfcode"); }
        }
        private string _Dbfcode;

        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return _Note; }
            // Free text with no length limit enforced here.
            set { _Note = value; RaisePropertyChanged("Note"); }
        }
        private string _Note;

        /// <summary>
        /// Accepts any string; no allowed values are checked, and no property in this class reads
        /// it.
        /// </summary>
        public string Flag
        {
            get { return _Flag; }
            set { _Flag = value; RaisePropertyChanged("Flag"); }
        }
        private string _Flag;

        /// <summary>
        /// Assigns nothing, so every property starts null and no notification is raised until a
        /// setter runs.
        /// </summary>
        public CustomsDeclarationOnCargoModel()
        {

        }
    }
}
