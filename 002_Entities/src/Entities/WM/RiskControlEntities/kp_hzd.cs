using System;
namespace Entities.WM.RiskControlEntities
{
    ///<summary>
    ///kp核对单
    ///</summary> 
    public  class kp_hzd : ParentClass
    {
        private string Kp_hzd_id;
        /// <summary>
        /// The Property("Key") attribute marks kp_hzd_id as this record's key. A null or duplicate
        /// value here is not checked in this class.
        /// </summary>
        [Property("Key")]
        public string kp_hzd_id { get { return Kp_hzd_id; } set { Kp_hzd_id = value; this.NotifyPropertyChanged("kp_hzd_id"); } }
        //原kp单
        private string Kp_hzd_no;
        /// <summary>
        /// The setters never compare the old and new values, so assigning the same value still
        /// raises a change notice.
        /// </summary>
        public string kp_hzd_no { get { return Kp_hzd_no; } set { Kp_hzd_no = value; this.NotifyPropertyChanged("kp_hzd_no"); } }
        private string Kp_tzd_no;
        //调整单
        public string kp_tzd_no { get { return Kp_tzd_no; } set { Kp_tzd_no = value; this.NotifyPropertyChanged("kp_tzd_no"); } }
        //调整单ID
        private string Kp_tzd_id;
        /// <summary>
        /// Changing kp_tzd_id raises "kp_tzd_id" and nothing else. kp_tzd_no is not touched or
        /// re-notified.
        /// </summary>
        public string kp_tzd_id { get { return Kp_tzd_id; } set { Kp_tzd_id = value; this.NotifyPropertyChanged("kp_tzd_id"); } }
        private string Gxht_fkd_id;
        public string gxht_fkd_id { get { return Gxht_fkd_id; } set { Gxht_fkd_id = value; this.NotifyPropertyChanged("gxht_fkd_id"); } }
        private string Hdxy_fkd_id;
        public string hdxy_fkd_id { get { return Hdxy_fkd_id; } set { Hdxy_fkd_id = value; this.NotifyPropertyChanged("hdxy_fkd_id"); } }
        //发票号
        private string Fp_no;
        public string fp_no { get { return Fp_no; } set { Fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        //发票代码
        private string Fp_dm;

        public string fp_dm { get { return Fp_dm; } set { Fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        //开票日期
        private Nullable<System.DateTime> Kp_date;

        /// <summary>
        /// A null here means no invoice date is set. The other Nullable&lt;DateTime&gt; fields in
        /// this class work the same way.
        /// </summary>
        public Nullable<System.DateTime> kp_date { get { return Kp_date; } set { Kp_date = value; this.NotifyPropertyChanged("kp_date"); } }
        //销方税号
        private string Xfswsbh;

        public string xfswsbh { get { return Xfswsbh; } set { Xfswsbh = value; this.NotifyPropertyChanged("xfswsbh"); } }
        //购方税号
        private string Gfswsbh;

        public string gfswsbh { get { return Gfswsbh; } set { Gfswsbh = value; this.NotifyPropertyChanged("gfswsbh"); } }
        //签收人
        private string Qsr;

        public string qsr { get { return Qsr; } set { Qsr = value; this.NotifyPropertyChanged("qsr"); } }
        //签收日期
        private Nullable<System.DateTime> Qs_date;

        public Nullable<System.DateTime> qs_date { get { return Qs_date; } set { Qs_date = value; this.NotifyPropertyChanged("qs_date"); } }
        //确认人
        private string Op_user;

        public string op_user { get { return Op_user; } set { Op_user = value; this.NotifyPropertyChanged("op_user"); } }
        //确认日期
        private Nullable<System.DateTime> Op_date;

        public Nullable<System.DateTime> op_date { get { return Op_date; } set { Op_date = value; this.NotifyPropertyChanged("op_date"); } }
        //调整人
        private string Tz_user;

        public string tz_user { get { return Tz_user; } set { Tz_user = value; this.NotifyPropertyChanged("tz_user"); } }
        //调整日期
        private Nullable<System.DateTime> Tz_date;

        public Nullable<System.DateTime> tz_date { get { return Tz_date; } set { Tz_date = value; this.NotifyPropertyChanged("tz_date"); } }
        //说明
        private string Note;

        public string note { get { return Note; } set { Note = value; this.NotifyPropertyChanged("note"); } }
        //供应商
        private string Nsrmc;

        public string nsrmc { get { return Nsrmc; } set { Nsrmc = value; this.NotifyPropertyChanged("nsrmc"); } }
        //地址
        private string Dz;

        public string dz { get { return Dz; } set { Dz = value; this.NotifyPropertyChanged("dz"); } }
        //开户行
        private string Khh;

        public string khh { get { return Khh; } set { Khh = value; this.NotifyPropertyChanged("khh"); } }
        //购买方
        private string Nsrmc2;

        public string nsrmc2 { get { return Nsrmc2; } set { Nsrmc2 = value; this.NotifyPropertyChanged("nsrmc2"); } }
        //地址
        private string Dz2;

        public string dz2 { get { return Dz2; } set { Dz2 = value; this.NotifyPropertyChanged("dz2"); } }
        //开户行
        private string Khh2;

        public string khh2 { get { return Khh2; } set { Khh2 = value; this.NotifyPropertyChanged("khh2"); } }
        //收款人
        private string Skr;

        public string skr { get { return Skr; } set { Skr = value; this.NotifyPropertyChanged("skr"); } }
        //复核人
        private string Fhr;

        public string fhr { get { return Fhr; } set { Fhr = value; this.NotifyPropertyChanged("fhr"); } }
        //开票人
        private string Kpr;

        public string kpr { get { return Kpr; } set { Kpr = value; this.NotifyPropertyChanged("kpr"); } }
        //作废单据
        private string Zz_dj;

        public string zz_dj { get { return Zz_dj; } set { Zz_dj = value; this.NotifyPropertyChanged("zz_dj"); } }
        //红字单据
        private string Rz_dj;

        /// <summary>
        /// Changing rz_dj raises "rz_dj" and nothing else.
        /// </summary>
        public string rz_dj { get { return Rz_dj; } set { Rz_dj = value; this.NotifyPropertyChanged("rz_dj"); } }
        //冲红开票日期
        private Nullable<System.DateTime> Kphzdrq;

        public Nullable<System.DateTime> kphzdrq { get { return Kphzdrq; } set { Kphzdrq = value; this.NotifyPropertyChanged("kphzdrq"); } }
        //金额
        private decimal Je;
        /// <summary>
        /// The decimal fields start at 0 rather than null, so an unset amount cannot be told apart
        /// from a real zero.
        /// </summary>
        public decimal je { get { return Je; } set { Je = value; this.NotifyPropertyChanged("je"); } }
        //合计税额
        private decimal Se;
        public decimal se { get { return Se; } set { Se = value; this.NotifyPropertyChanged("se"); } }
        //价税合计
        private decimal Jshj;
        /// <summary>
        /// jshj is stored on its own and is never worked out from je and se.
        /// Setting je or se does not update it, and nothing here checks that the three
        /// agree.
        /// </summary>
        public decimal jshj { get { return Jshj; } set { Jshj = value; this.NotifyPropertyChanged("jshj"); } }
        //客户名称
        private string Cmname;

        public string cmname { get { return Cmname; } set { Cmname = value; this.NotifyPropertyChanged("cmname"); } }
        //采购合同号
        private string Gxht_no;

        public string gxht_no { get { return Gxht_no; } set { Gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        /// <summary>
        /// This field is exposed as xmht_no and raises "xmht_no" when changed.
        /// </summary>
        private string Xmht_no;
        //销售合同号
        public string xmht_no { get { return Xmht_no; } set { Xmht_no = value; this.NotifyPropertyChanged("xmht_no"); } }
        //作废与否
        private string Zzfp_state;
        /// <summary>
        /// The void flag is a free string, and this class does not limit which values it may hold.
        /// </summary>
        public string zzfp_state { get { return Zzfp_state; } set { Zzfp_state = value; this.NotifyPropertyChanged("zzfp_state"); } }
        //红字与否
        private string Rz_state;
        /// <summary>
        /// The red-invoice flag is a free string like zzfp_state. Any value set here is stored as
        /// given.
        /// </summary>
        public string rz_state { get { return Rz_state; } set { Rz_state = value; this.NotifyPropertyChanged("rz_state"); } }


    
        #region 调用方使用的列
        private bool _BSelected;
        private string _HZD_NO;
        private string _ID;
        private bool _IsChecked;
        private string _Kptzs_id;
        private string _SID;
        private string _Tzdse;
        private string _WaitKp;
        private string _bank_account;
        private string _buyer_addr_phone;
        private string _buyer_khh_account;
        private string _cust_org_combin_code;
        private string _ghs_yx_id;
        private string _gx_no;
        private string _hzd_no;
        private string _kp_hzd_bh;
        private decimal _kp_je;
        private string _kp_no;
        private string _kphzdghs;
        private string _nsrdj_no;
        private string _org_combin_key;
        private string _sbdh;
        private string _sdhz;
        private string _si_id;
        private string _tzd_no;
        private string _tzmbbh;
        public bool BSelected { get { return _BSelected; } set { _BSelected = value; this.NotifyPropertyChanged("BSelected"); } }
        public string HZD_NO { get { return _HZD_NO; } set { _HZD_NO = value; this.NotifyPropertyChanged("HZD_NO"); } }
        public string ID { get { return _ID; } set { _ID = value; this.NotifyPropertyChanged("ID"); } }
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; this.NotifyPropertyChanged("IsChecked"); } }
        public string Kptzs_id { get { return _Kptzs_id; } set { _Kptzs_id = value; this.NotifyPropertyChanged("Kptzs_id"); } }
        public string SID { get { return _SID; } set { _SID = value; this.NotifyPropertyChanged("SID"); } }
        public string Tzdse { get { return _Tzdse; } set { _Tzdse = value; this.NotifyPropertyChanged("Tzdse"); } }
        public string WaitKp { get { return _WaitKp; } set { _WaitKp = value; this.NotifyPropertyChanged("WaitKp"); } }
        public string bank_account { get { return _bank_account; } set { _bank_account = value; this.NotifyPropertyChanged("bank_account"); } }
        public string buyer_addr_phone { get { return _buyer_addr_phone; } set { _buyer_addr_phone = value; this.NotifyPropertyChanged("buyer_addr_phone"); } }
        public string buyer_khh_account { get { return _buyer_khh_account; } set { _buyer_khh_account = value; this.NotifyPropertyChanged("buyer_khh_account"); } }
        public string cust_org_combin_code { get { return _cust_org_combin_code; } set { _cust_org_combin_code = value; this.NotifyPropertyChanged("cust_org_combin_code"); } }
        public string ghs_yx_id { get { return _ghs_yx_id; } set { _ghs_yx_id = value; this.NotifyPropertyChanged("ghs_yx_id"); } }
        public string gx_no { get { return _gx_no; } set { _gx_no = value; this.NotifyPropertyChanged("gx_no"); } }
        public string hzd_no { get { return _hzd_no; } set { _hzd_no = value; this.NotifyPropertyChanged("hzd_no"); } }
        public string kp_hzd_bh { get { return _kp_hzd_bh; } set { _kp_hzd_bh = value; this.NotifyPropertyChanged("kp_hzd_bh"); } }
        public decimal kp_je { get { return _kp_je; } set { _kp_je = value; this.NotifyPropertyChanged("kp_je"); } }
        public string kp_no { get { return _kp_no; } set { _kp_no = value; this.NotifyPropertyChanged("kp_no"); } }
        public string kphzdghs { get { return _kphzdghs; } set { _kphzdghs = value; this.NotifyPropertyChanged("kphzdghs"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string org_combin_key { get { return _org_combin_key; } set { _org_combin_key = value; this.NotifyPropertyChanged("org_combin_key"); } }
        public string sbdh { get { return _sbdh; } set { _sbdh = value; this.NotifyPropertyChanged("sbdh"); } }
        public string sdhz { get { return _sdhz; } set { _sdhz = value; this.NotifyPropertyChanged("sdhz"); } }
        public string si_id { get { return _si_id; } set { _si_id = value; this.NotifyPropertyChanged("si_id"); } }
        public string tzd_no { get { return _tzd_no; } set { _tzd_no = value; this.NotifyPropertyChanged("tzd_no"); } }
        public string tzmbbh { get { return _tzmbbh; } set { _tzmbbh = value; this.NotifyPropertyChanged("tzmbbh"); } }
        #endregion
    

        // the red-letter write's (012) name of the deductible amount
        private decimal _DKJE_w;
        public decimal DKJE { get { return _DKJE_w; } set { _DKJE_w = value; this.NotifyPropertyChanged("DKJE"); } }
    }
}
