/*
 * Holds one record as a set of flat, settable values on a class derived from ParentClass. Every
 * public property reads a private backing field and has a setter that writes that field and then
 * calls NotifyPropertyChanged with the property's own name as a string literal. No member reads or
 * writes any other member, so properties share no state and can be assigned in any order. Several
 * later properties have names close to earlier ones but keep their own fields and never track each
 * other.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Each setter stores the value and then raises NotifyPropertyChanged with no check for an
    /// unchanged value, so assigning the same value again still notifies listeners. Nothing here
    /// derives one field from another. je, se and jshj are stored exactly as
    /// assigned, and changing qnt, pri or sl leaves them untouched.
    /// </summary>
    public class kp_tzd:ParentClass
    {
#region 属性
        /// <summary>
        /// Backing field of kp_tzd_id, the only property in this class that carries the Property
        /// attribute with the argument "Key". Like every string field here, it is null on a new
        /// instance until something assigns it.
        /// </summary>
        private string _kp_tzd_id;
        /// <summary>
        /// ID
        ///</summary>
        [Property("Key")]
        public string kp_tzd_id
        {
            get
            {
                return _kp_tzd_id;
            }
            // Every setter in the class follows this order: the field is written first and
            // NotifyPropertyChanged is called second. Code that reads kp_tzd_id from inside that
            // call therefore already sees the new value. Swapping the two lines would give such
            // readers the old value.
            set
            {
                _kp_tzd_id=value;
                // The property name is passed as a string literal, and the compiler does not check
                // it against the property. A misspelt literal would notify under a name no
                // property has, while the field itself would still change.
                NotifyPropertyChanged("kp_tzd_id");
            }
        }
		private string _ghs_id;
        /// <summary>
        /// 供货商ID
        ///</summary>
        public string ghs_id
        {
            get
            {
                return _ghs_id;
            }
            set
            {
                // ghs_id is stored with no format, length, trim or null check, so an empty string
                // and null are both kept exactly as given.
                _ghs_id=value;
                NotifyPropertyChanged("ghs_id");
            }
        }
		private string _gxht_id;
        /// <summary>
        /// 销货合同ID
        ///</summary>
        public string gxht_id
        {
            get
            {
                return _gxht_id;
            }
            set
            {
                _gxht_id=value;
                NotifyPropertyChanged("gxht_id");
            }
        }
		private string _gf_mc;
        /// <summary>
        /// 购方单位全称
        ///</summary>
        public string gf_mc
        {
            get
            {
                return _gf_mc;
            }
            set
            {
                _gf_mc=value;
                NotifyPropertyChanged("gf_mc");
            }
        }
		/// <summary>
		/// gf_nsrsbh, nsrdj_no, gfnsrdj_no and isc_taxpayer_number_erp are four distinct fields.
		/// Assigning any one of them leaves the other three as they were, and nothing copies one
		/// into another.
		/// </summary>
		private string _gf_nsrsbh;
        /// <summary>
        /// 购方单位纳税人识别号
        ///</summary>
        public string gf_nsrsbh
        {
            get
            {
                return _gf_nsrsbh;
            }
            set
            {
                _gf_nsrsbh=value;
                NotifyPropertyChanged("gf_nsrsbh");
            }
        }
		private string _scjydz;
        /// <summary>
        /// 生产经营地址
        ///</summary>
        public string scjydz
        {
            get
            {
                return _scjydz;
            }
            set
            {
                _scjydz=value;
                NotifyPropertyChanged("scjydz");
            }
        }
		private string _lxdh;
        /// <summary>
        /// 联系电话
        ///</summary>
        public string lxdh
        {
            get
            {
                return _lxdh;
            }
            set
            {
                _lxdh=value;
                NotifyPropertyChanged("lxdh");
            }
        }
		private string _khh;
        /// <summary>
        /// 开户行
        ///</summary>
        public string khh
        {
            get
            {
                return _khh;
            }
            set
            {
                _khh=value;
                NotifyPropertyChanged("khh");
            }
        }
		private string _acc_no;
        /// <summary>
        /// 账号
        ///</summary>
        public string acc_no
        {
            get
            {
                return _acc_no;
            }
            set
            {
                // acc_no is kept as a string, so the value is stored character for character,
                // including any leading zeros, spaces or separators. No numeric conversion is done
                // here.
                _acc_no=value;
                NotifyPropertyChanged("acc_no");
            }
        }
		private string _cmname;
        /// <summary>
        /// 货物名称
        ///</summary>
        public string cmname
        {
            get
            {
                return _cmname;
            }
            set
            {
                _cmname=value;
                NotifyPropertyChanged("cmname");
            }
        }
		private string _ggxh;
        /// <summary>
        /// 规格型号
        ///</summary>
        public string ggxh
        {
            get
            {
                return _ggxh;
            }
            set
            {
                _ggxh=value;
                NotifyPropertyChanged("ggxh");
            }
        }
		private decimal _qnt;
        /// <summary>
        /// 数量
        ///</summary>
        public decimal qnt
        {
            get
            {
                return _qnt;
            }
            set
            {
                // qnt is a non-nullable decimal, so on a new instance it is 0m until assigned. A
                // stored zero cannot be told apart from a quantity that was never set.
                _qnt=value;
                NotifyPropertyChanged("qnt");
            }
        }
		private string _unit;
        /// <summary>
        /// 单位
        ///</summary>
        public string unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit=value;
                NotifyPropertyChanged("unit");
            }
        }
		/// <summary>
		/// pri is kept independently of je. A caller that changes it must update je,
		/// se and jshj itself if they are to stay consistent.
		/// </summary>
		private decimal _pri;
        /// <summary>
        /// 单价
        ///</summary>
        public decimal pri
        {
            get
            {
                return _pri;
            }
            set
            {
                // No range check is made here, so a negative or zero price is stored and notified
                // like any other value.
                _pri=value;
                NotifyPropertyChanged("pri");
            }
        }
		private decimal _je;
        /// <summary>
        /// 金额
        ///</summary>
        public decimal je
        {
            get
            {
                return _je;
            }
            set
            {
                // je holds only what the caller writes. With qnt 10 and pri 2.5, je becomes 25
                // only if 25 is assigned to it. Otherwise it keeps its old value, which is 0 on a
                // fresh instance.
                _je=value;
                NotifyPropertyChanged("je");
            }
        }
		private decimal _sl;
        /// <summary>
        /// 税率
        ///</summary>
        public decimal sl
        {
            get
            {
                return _sl;
            }
            set
            {
                // sl takes any decimal with no scale or range check, so 0.13 and 13 are both
                // accepted as written. This class gives no way to tell which form a caller meant.
                _sl=value;
                NotifyPropertyChanged("sl");
            }
        }
		/// <summary>
		/// se is never computed from je and sl here. Whatever the caller assigns is
		/// what is kept and notified.
		/// </summary>
		private decimal _se;
        /// <summary>
        /// 税额
        ///</summary>
        public decimal se
        {
            get
            {
                return _se;
            }
            set
            {
                // No arithmetic happens in this setter, so no rounding is applied. A decimal keeps
                // the scale it was given, so assigning 1.30m stores 1.30 rather than 1.3.
                _se=value;
                NotifyPropertyChanged("se");
            }
        }
		/// <summary>
		/// jshj is stored separately from je and se. Nothing here keeps it equal
		/// to their sum.
		/// </summary>
		private decimal _jshj;
        /// <summary>
        /// 价税合计
        ///</summary>
        public decimal jshj
        {
            get
            {
                return _jshj;
            }
            set
            {
                // With je 100 and se 13 assigned, jshj stays at 0 on a fresh instance until 113 is
                // written to it directly.
                _jshj=value;
                NotifyPropertyChanged("jshj");
            }
        }
		private string _fp_zt;
        /// <summary>
        /// 发票状态(0未开具
        ///</summary>
        public string fp_zt
        {
            get
            {
                return _fp_zt;
            }
            set
            {
                // fp_zt is distinct from the fpzt property further down. The two names differ only
                // by an underscore, and setting one notifies only under its own name and leaves
                // the other unchanged.
                _fp_zt=value;
                NotifyPropertyChanged("fp_zt");
            }
        }
		private string _qsr;
        /// <summary>
        /// 签收人
        ///</summary>
        public string qsr
        {
            get
            {
                return _qsr;
            }
            set
            {
                _qsr=value;
                NotifyPropertyChanged("qsr");
            }
        }
		private DateTime? _qs_date;
        /// <summary>
        /// 签收日期
        ///</summary>
        public DateTime? qs_date
        {
            get
            {
                return _qs_date;
            }
            set
            {
                // qs_date is nullable, so it is null on a new instance, and assigning null is
                // accepted and notified. No check ties it to qsr: a date can be set with no
                // signer, and the reverse also works.
                _qs_date=value;
                NotifyPropertyChanged("qs_date");
            }
        }
		/// <summary>
		/// fs_zt, like the other status fields, is a plain string. Any value, including null
		/// or an empty string, is accepted and notified.
		/// </summary>
		private string _fs_zt;
        /// <summary>
        /// 发送状态(0未发送
        ///</summary>
        public string fs_zt
        {
            get
            {
                return _fs_zt;
            }
            set
            {
                _fs_zt=value;
                NotifyPropertyChanged("fs_zt");
            }
        }
		private string _zz_fp;
        /// <summary>
        /// 纸质发票
        ///</summary>
        public string zz_fp
        {
            get
            {
                return _zz_fp;
            }
            set
            {
                _zz_fp=value;
                NotifyPropertyChanged("zz_fp");
            }
        }
		private string _op_user;
        /// <summary>
        /// 操作人
        ///</summary>
        public string op_user
        {
            get
            {
                return _op_user;
            }
            set
            {
                // Nothing here stamps op_user or op_date when other properties change. Each
                // changes only when it is assigned directly.
                _op_user=value;
                NotifyPropertyChanged("op_user");
            }
        }
		private DateTime? _op_date;
        /// <summary>
        /// 操作日期
        ///</summary>
        public DateTime? op_date
        {
            get
            {
                return _op_date;
            }
            set
            {
                _op_date=value;
                NotifyPropertyChanged("op_date");
            }
        }
		private string _tz_user;
        /// <summary>
        /// 填制人
        ///</summary>
        public string tz_user
        {
            get
            {
                return _tz_user;
            }
            set
            {
                _tz_user=value;
                NotifyPropertyChanged("tz_user");
            }
        }
		private DateTime? _tz_date;
        /// <summary>
        /// 填制日期
        ///</summary>
        public DateTime? tz_date
        {
            get
            {
                return _tz_date;
            }
            set
            {
                // tz_date is not compared with op_date, qs_date or any other date, so any order
                // among them is accepted.
                _tz_date=value;
                NotifyPropertyChanged("tz_date");
            }
        }
		private string _note;
        /// <summary>
        /// 备注
        ///</summary>
        public string note
        {
            get
            {
                return _note;
            }
            set
            {
                _note=value;
                NotifyPropertyChanged("note");
            }
        }
		private string _kp_tzd_no;
        /// <summary>
        /// 开票通知单号
        ///</summary>
        public string kp_tzd_no
        {
            get
            {
                return _kp_tzd_no;
            }
            set
            {
                // kp_tzd_no, kp_tzd_code, tzd_no and tzd_id are each separate from the key
                // kp_tzd_id. None of them is filled from the key or from one another.
                _kp_tzd_no=value;
                NotifyPropertyChanged("kp_tzd_no");
            }
        }
		private DateTime? _kptzdrq;
        /// <summary>
        /// 开票通知单日期
        ///</summary>
        public DateTime? kptzdrq
        {
            get
            {
                return _kptzdrq;
            }
            set
            {
                // kptzdrq is nullable like the other dates in this region and stays null until
                // assigned.
                _kptzdrq=value;
                NotifyPropertyChanged("kptzdrq");
            }
        }
		private string _cmcode;
        /// <summary>
        /// 产品编码
        ///</summary>
        public string cmcode
        {
            get
            {
                return _cmcode;
            }
            set
            {
                _cmcode=value;
                NotifyPropertyChanged("cmcode");
            }
        }

        /// <summary>
        /// sb_id is set independently of sbzt. Neither setter touches the
        /// other.
        /// </summary>
        private string _sb_id;
        /// <summary>
        /// 申报ID
        ///</summary>
        public string sb_id
        {
            get
            {
                return _sb_id;
            }
            set
            {
                _sb_id = value;
                NotifyPropertyChanged("sb_id");
            }
        }
		private string _sbzt;
        /// <summary>
        /// 申报状态
        ///</summary>
        public string sbzt
        {
            get
            {
                return _sbzt;
            }
            set
            {
                // sbzt, tszt, fs_zt and fp_zt are independent strings. Setting one status never
                // resets, clears or advances another.
                _sbzt=value;
                NotifyPropertyChanged("sbzt");
            }
        }
		private string _tszt;
        /// <summary>
        /// 推送状态
        ///</summary>
        public string tszt
        {
            get
            {
                return _tszt;
            }
            set
            {
                _tszt=value;
                NotifyPropertyChanged("tszt");
            }
        }
		private DateTime? _yjfs_date;
        /// <summary>
        /// 邮寄发送日期
        ///</summary>
        public DateTime? yjfs_date
        {
            get
            {
                return _yjfs_date;
            }
            set
            {
                _yjfs_date=value;
                NotifyPropertyChanged("yjfs_date");
            }
        }
		/// <summary>
		/// ghs_mc is stored beside ghs_id, and nothing here keeps the two in step.
		/// </summary>
		private string _ghs_mc;
        /// <summary>
        /// 供货商名称
        ///</summary>
        public string ghs_mc
        {
            get
            {
                return _ghs_mc;
            }
            set
            {
                _ghs_mc=value;
                NotifyPropertyChanged("ghs_mc");
            }
        }
		/// <summary>
		/// gxht_no and gxht_id are separate fields. Assigning one does not update the
		/// other.
		/// </summary>
		private string _gxht_no;
        /// <summary>
        /// 销货合同编号
        ///</summary>
        public string gxht_no
        {
            get
            {
                return _gxht_no;
            }
            set
            {
                _gxht_no=value;
                NotifyPropertyChanged("gxht_no");
            }
        }
		private string _xmht_no;
        /// <summary>
        /// 项目合同号
        ///</summary>
        public string xmht_no
        {
            get
            {
                return _xmht_no;
            }
            set
            {
                _xmht_no=value;
                NotifyPropertyChanged("xmht_no");
            }
        }
		private string _kp_state;
        /// <summary>
        /// 开票状态
        ///</summary>
        public string kp_state
        {
            get
            {
                return _kp_state;
            }
            set
            {
                // kp_state, kpzt and kptzd_state have their own fields. An assignment to one
                // leaves the other two as they were.
                _kp_state=value;
                NotifyPropertyChanged("kp_state");
            }
        }
		private DateTime? _hzjz_date;
        /// <summary>
        /// 红字校正日期
        ///</summary>
        public DateTime? hzjz_date
        {
            get
            {
                return _hzjz_date;
            }
            set
            {
                // hzjz_date is nullable and stands alone. The later hzjz_state and hzjz_zt strings
                // are separate fields that this setter does not touch.
                _hzjz_date=value;
                NotifyPropertyChanged("hzjz_date");
            }
        }
		private string _hzyqzt;
        /// <summary>
        /// 红字校正通知状态
        ///</summary>
        public string hzyqzt
        {
            get
            {
                return _hzyqzt;
            }
            set
            {
                _hzyqzt=value;
                NotifyPropertyChanged("hzyqzt");
            }
        }
		/// <summary>
		/// nsrdj_no is stored apart from gf_nsrsbh, and neither is validated or
		/// formatted here.
		/// </summary>
		private string _nsrdj_no;
        /// <summary>
        /// 纳税人登记号
        ///</summary>
        public string nsrdj_no
        {
            get
            {
                return _nsrdj_no;
            }
            set
            {
                _nsrdj_no=value;
                NotifyPropertyChanged("nsrdj_no");
            }
        }
#endregion
    
        #region 调用方使用的列
        /// <summary>
        /// These backing fields serve the one-line properties below. On a new instance the bools
        /// start false and the strings start null.
        /// </summary>
        private bool _BSelected;
        private bool _Checked;
        /// <summary>
        /// _ID and the later _id are two fields behind two properties whose names differ only in
        /// letter case. C# treats ID and id as separate members, so assigning one leaves the other
        /// unchanged, and each notifies with its own casing.
        /// </summary>
        private string _ID;
        private bool _IsChecked;
        private bool _IsSelect;
        private string _Kptzs_id;
        private string _Kptzs_no;
        private string _MailNO;
        private string _Mark_no;
        private string _SID;
        private string _TZDClass;
        private string _UKEY;
        private string _bgd_no;
        private string _corp;
        private string _corp_name;
        private string _dec_type;
        private string _fpzt;
        private string _gfnsrdj_no;
        private string _ghs_yx_id;
        private string _ghsxx;
        private string _htbh;
        private string _hzdcusno;
        private string _hzjz_state;
        private string _hzjz_zt;
        private string _hzzt;
        private string _id;
        private string _isc_taxpayer_number_erp;
        private string _kp_hzd_no;
        private string _kp_no;
        private string _kp_tzd_code;
        private string _kptzd_state;
        private string _kptzlx;
        private string _kpzt;
        private string _mailtype;
        private string _qdf_id;
        private string _si_id;
        private string _status;
        private string _tp_gsmc;
        private string _tzd_id;
        private string _tzd_no;
        private string _tzdzt;
        private string _tzmbbh;
        private string _zt;
        /// <summary>
        /// BSelected, Checked, IsChecked and IsSelect are four independent flags. Setting one to
        /// true does not change the others, so a row can have any mix of them set.
        /// </summary>
        public bool BSelected { get { return _BSelected; } set { _BSelected = value; this.NotifyPropertyChanged("BSelected"); } }
        public bool Checked { get { return _Checked; } set { _Checked = value; this.NotifyPropertyChanged("Checked"); } }
        public string ID { get { return _ID; } set { _ID = value; this.NotifyPropertyChanged("ID"); } }
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; this.NotifyPropertyChanged("IsChecked"); } }
        public bool IsSelect { get { return _IsSelect; } set { _IsSelect = value; this.NotifyPropertyChanged("IsSelect"); } }
        public string Kptzs_id { get { return _Kptzs_id; } set { _Kptzs_id = value; this.NotifyPropertyChanged("Kptzs_id"); } }
        public string Kptzs_no { get { return _Kptzs_no; } set { _Kptzs_no = value; this.NotifyPropertyChanged("Kptzs_no"); } }
        public string MailNO { get { return _MailNO; } set { _MailNO = value; this.NotifyPropertyChanged("MailNO"); } }
        public string Mark_no { get { return _Mark_no; } set { _Mark_no = value; this.NotifyPropertyChanged("Mark_no"); } }
        public string SID { get { return _SID; } set { _SID = value; this.NotifyPropertyChanged("SID"); } }
        public string TZDClass { get { return _TZDClass; } set { _TZDClass = value; this.NotifyPropertyChanged("TZDClass"); } }
        public string UKEY { get { return _UKEY; } set { _UKEY = value; this.NotifyPropertyChanged("UKEY"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string corp { get { return _corp; } set { _corp = value; this.NotifyPropertyChanged("corp"); } }
        public string corp_name { get { return _corp_name; } set { _corp_name = value; this.NotifyPropertyChanged("corp_name"); } }
        public string dec_type { get { return _dec_type; } set { _dec_type = value; this.NotifyPropertyChanged("dec_type"); } }
        public string fpzt { get { return _fpzt; } set { _fpzt = value; this.NotifyPropertyChanged("fpzt"); } }
        public string gfnsrdj_no { get { return _gfnsrdj_no; } set { _gfnsrdj_no = value; this.NotifyPropertyChanged("gfnsrdj_no"); } }
        public string ghs_yx_id { get { return _ghs_yx_id; } set { _ghs_yx_id = value; this.NotifyPropertyChanged("ghs_yx_id"); } }
        public string ghsxx { get { return _ghsxx; } set { _ghsxx = value; this.NotifyPropertyChanged("ghsxx"); } }
        public string htbh { get { return _htbh; } set { _htbh = value; this.NotifyPropertyChanged("htbh"); } }
        public string hzdcusno { get { return _hzdcusno; } set { _hzdcusno = value; this.NotifyPropertyChanged("hzdcusno"); } }
        public string hzjz_state { get { return _hzjz_state; } set { _hzjz_state = value; this.NotifyPropertyChanged("hzjz_state"); } }
        public string hzjz_zt { get { return _hzjz_zt; } set { _hzjz_zt = value; this.NotifyPropertyChanged("hzjz_zt"); } }
        public string hzzt { get { return _hzzt; } set { _hzzt = value; this.NotifyPropertyChanged("hzzt"); } }
        public string id { get { return _id; } set { _id = value; this.NotifyPropertyChanged("id"); } }
        public string isc_taxpayer_number_erp { get { return _isc_taxpayer_number_erp; } set { _isc_taxpayer_number_erp = value; this.NotifyPropertyChanged("isc_taxpayer_number_erp"); } }
        public string kp_hzd_no { get { return _kp_hzd_no; } set { _kp_hzd_no = value; this.NotifyPropertyChanged("kp_hzd_no"); } }
        public string kp_no { get { return _kp_no; } set { _kp_no = value; this.NotifyPropertyChanged("kp_no"); } }
        public string kp_tzd_code { get { return _kp_tzd_code; } set { _kp_tzd_code = value; this.NotifyPropertyChanged("kp_tzd_code"); } }
        public string kptzd_state { get { return _kptzd_state; } set { _kptzd_state = value; this.NotifyPropertyChanged("kptzd_state"); } }
        public string kptzlx { get { return _kptzlx; } set { _kptzlx = value; this.NotifyPropertyChanged("kptzlx"); } }
        public string kpzt { get { return _kpzt; } set { _kpzt = value; this.NotifyPropertyChanged("kpzt"); } }
        public string mailtype { get { return _mailtype; } set { _mailtype = value; this.NotifyPropertyChanged("mailtype"); } }
        public string qdf_id { get { return _qdf_id; } set { _qdf_id = value; this.NotifyPropertyChanged("qdf_id"); } }
        public string si_id { get { return _si_id; } set { _si_id = value; this.NotifyPropertyChanged("si_id"); } }
        public string status { get { return _status; } set { _status = value; this.NotifyPropertyChanged("status"); } }
        public string tp_gsmc { get { return _tp_gsmc; } set { _tp_gsmc = value; this.NotifyPropertyChanged("tp_gsmc"); } }
        public string tzd_id { get { return _tzd_id; } set { _tzd_id = value; this.NotifyPropertyChanged("tzd_id"); } }
        public string tzd_no { get { return _tzd_no; } set { _tzd_no = value; this.NotifyPropertyChanged("tzd_no"); } }
        public string tzdzt { get { return _tzdzt; } set { _tzdzt = value; this.NotifyPropertyChanged("tzdzt"); } }
        public string tzmbbh { get { return _tzmbbh; } set { _tzmbbh = value; this.NotifyPropertyChanged("tzmbbh"); } }
        public string zt { get { return _zt; } set { _zt = value; this.NotifyPropertyChanged("zt"); } }
        #endregion
    
        #region 调用方使用的列
        private string _ghs_dm;
        /// <summary>
        /// ghs_dm sits beside ghs_id, ghs_mc, ghs_yx_id and ghsxx as a separate field. None of them
        /// is derived from or kept in step with the others.
        /// </summary>
        public string ghs_dm { get { return _ghs_dm; } set { _ghs_dm = value; this.NotifyPropertyChanged("ghs_dm"); } }
        #endregion
    

        // the red-letter write's (012) names on a notice: its creation date, declaration number, notice state and process instance
        private DateTime _create_date_w;
        /// <summary>
        /// create_date is a non-nullable DateTime, so before it is assigned it reads
        /// DateTime.MinValue rather than null, unlike the nullable dates above. The notified name
        /// is the property's, not the backing field's _w-suffixed name.
        /// </summary>
        public DateTime create_date { get { return _create_date_w; } set { _create_date_w = value; this.NotifyPropertyChanged("create_date"); } }
        private string _bgdcode_w;
        /// <summary>
        /// bgdcode has its own field and does not mirror bgd_no. Setting either leaves the other
        /// unchanged.
        /// </summary>
        public string bgdcode { get { return _bgdcode_w; } set { _bgdcode_w = value; this.NotifyPropertyChanged("bgdcode"); } }
        private string _Notificationstatus_w;
        /// <summary>
        /// Notificationstatus is another status string, separate from status, zt and the other
        /// status fields.
        /// </summary>
        public string Notificationstatus { get { return _Notificationstatus_w; } set { _Notificationstatus_w = value; this.NotifyPropertyChanged("Notificationstatus"); } }
        private string _Registprocesinst_w;
        /// <summary>
        /// Registprocesinst is stored as given with no check. Like the other members of this last
        /// group, it notifies under the property name rather than the backing field's name.
        /// </summary>
        public string Registprocesinst { get { return _Registprocesinst_w; } set { _Registprocesinst_w = value; this.NotifyPropertyChanged("Registprocesinst"); } }
    }
}
