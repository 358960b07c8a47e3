using System;
namespace Entities.RiskControlEntities
{
    ///<summary>
    ///kp核对单
    ///</summary> 
    public  class RiskControlRecord11 : ParentClass
    {
        /// <summary>
        /// Every setter in this class raises NotifyPropertyChanged with the lower-case storage
        /// name, not the public property name. This one raises "kp_hzd_id" when RecordId changes.
        /// Listeners keyed on that name must be updated together with any rename.
        /// </summary>
        private string Kp_hzd_id;
        /// <summary>
        /// The Property("Key") attribute marks RecordId as this record's key. A null or duplicate
        /// value here is not checked in this class.
        /// </summary>
        [Property("Key")]
        public string RecordId { get { return Kp_hzd_id; } set { Kp_hzd_id = value; this.NotifyPropertyChanged("kp_hzd_id"); } }
        //原kp单
        private string Kp_hzd_no;
        /// <summary>
        /// The setters never compare the old and new values, so assigning the same value still
        /// raises a change notice.
        /// </summary>
        public string RecordNumber { get { return Kp_hzd_no; } set { Kp_hzd_no = value; this.NotifyPropertyChanged("kp_hzd_no"); } }
        private string Kp_tzd_no;
        //调整单
        public string NoticeNumber { get { return Kp_tzd_no; } set { Kp_tzd_no = value; this.NotifyPropertyChanged("kp_tzd_no"); } }
        //调整单ID
        private string Kp_tzd_id;
        /// <summary>
        /// Changing NoticeId raises "kp_tzd_id" and nothing else. NoticeNumber is not touched or
        /// re-notified.
        /// </summary>
        public string NoticeId { get { return Kp_tzd_id; } set { Kp_tzd_id = value; this.NotifyPropertyChanged("kp_tzd_id"); } }
        private string Gxht_fkd_id;
        public string ContractFeedbackId { get { return Gxht_fkd_id; } set { Gxht_fkd_id = value; this.NotifyPropertyChanged("gxht_fkd_id"); } }
        private string Hdxy_fkd_id;
        public string AgreementFeedbackId { get { return Hdxy_fkd_id; } set { Hdxy_fkd_id = value; this.NotifyPropertyChanged("hdxy_fkd_id"); } }
        //发票号
        private string Fp_no;
        public string InvoiceNumber { get { return Fp_no; } set { Fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        //发票代码
        private string Fp_dm;

        public string InvoiceCode { get { return Fp_dm; } set { Fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        //开票日期
        private Nullable<System.DateTime> Kp_date;

        /// <summary>
        /// A null here means no invoice date is set. The other Nullable&lt;DateTime&gt; fields in
        /// this class work the same way.
        /// </summary>
        public Nullable<System.DateTime> kp_date { get { return Kp_date; } set { Kp_date = value; this.NotifyPropertyChanged("kp_date"); } }
        //销方税号
        private string Xfswsbh;

        public string SellerTaxNumber { get { return Xfswsbh; } set { Xfswsbh = value; this.NotifyPropertyChanged("xfswsbh"); } }
        //购方税号
        private string Gfswsbh;

        public string BuyerTaxNumber { get { return Gfswsbh; } set { Gfswsbh = value; this.NotifyPropertyChanged("gfswsbh"); } }
        //签收人
        private string Qsr;

        public string Signer { get { return Qsr; } set { Qsr = value; this.NotifyPropertyChanged("qsr"); } }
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

        public string TaxpayerName { get { return Nsrmc; } set { Nsrmc = value; this.NotifyPropertyChanged("nsrmc"); } }
        //地址
        private string Dz;

        public string Address { get { return Dz; } set { Dz = value; this.NotifyPropertyChanged("dz"); } }
        //开户行
        private string Khh;

        public string BankName { get { return Khh; } set { Khh = value; this.NotifyPropertyChanged("khh"); } }
        //购买方
        private string Nsrmc2;

        public string SecondaryTaxpayerName { get { return Nsrmc2; } set { Nsrmc2 = value; this.NotifyPropertyChanged("nsrmc2"); } }
        //地址
        private string Dz2;

        public string SecondaryAddress { get { return Dz2; } set { Dz2 = value; this.NotifyPropertyChanged("dz2"); } }
        //开户行
        private string Khh2;

        public string SecondaryBankName { get { return Khh2; } set { Khh2 = value; this.NotifyPropertyChanged("khh2"); } }
        //收款人
        private string Skr;

        public string Payee { get { return Skr; } set { Skr = value; this.NotifyPropertyChanged("skr"); } }
        //复核人
        private string Fhr;

        public string Reviewer { get { return Fhr; } set { Fhr = value; this.NotifyPropertyChanged("fhr"); } }
        //开票人
        private string Kpr;

        public string Issuer { get { return Kpr; } set { Kpr = value; this.NotifyPropertyChanged("kpr"); } }
        //作废单据
        private string Zz_dj;

        /// <summary>
        /// Changing ItemPrice raises "zz_dj". Code watching for "ItemPrice" will not see the
        /// change.
        /// </summary>
        public string ItemPrice { get { return Zz_dj; } set { Zz_dj = value; this.NotifyPropertyChanged("zz_dj"); } }
        //红字单据
        private string Rz_dj;

        /// <summary>
        /// Changing ReferencePrice raises "rz_dj" and nothing else.
        /// </summary>
        public string ReferencePrice { get { return Rz_dj; } set { Rz_dj = value; this.NotifyPropertyChanged("rz_dj"); } }
        //冲红开票日期
        private Nullable<System.DateTime> Kphzdrq;

        public Nullable<System.DateTime> RedInvoiceDate { get { return Kphzdrq; } set { Kphzdrq = value; this.NotifyPropertyChanged("kphzdrq"); } }
        //金额
        private decimal Je;
        /// <summary>
        /// The decimal fields start at 0 rather than null, so an unset amount cannot be told apart
        /// from a real zero.
        /// </summary>
        public decimal Amount { get { return Je; } set { Je = value; this.NotifyPropertyChanged("je"); } }
        //合计税额
        private decimal Se;
        public decimal TaxAmount { get { return Se; } set { Se = value; this.NotifyPropertyChanged("se"); } }
        //价税合计
        private decimal Jshj;
        /// <summary>
        /// TotalAmount is stored on its own and is never worked out from Amount and TaxAmount.
        /// Setting Amount or TaxAmount does not update it, and nothing here checks that the three
        /// agree.
        /// </summary>
        public decimal TotalAmount { get { return Jshj; } set { Jshj = value; this.NotifyPropertyChanged("jshj"); } }
        //客户名称
        private string Cmname;

        public string cmname { get { return Cmname; } set { Cmname = value; this.NotifyPropertyChanged("cmname"); } }
        //采购合同号
        private string Gxht_no;

        public string ContractNumber { get { return Gxht_no; } set { Gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        /// <summary>
        /// This field is exposed as ProjectContractNumber and raises "xmht_no" when changed.
        /// </summary>
        private string Xmht_no;
        //销售合同号
        public string ProjectContractNumber { get { return Xmht_no; } set { Xmht_no = value; this.NotifyPropertyChanged("xmht_no"); } }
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


    }
}
