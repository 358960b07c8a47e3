/*
 * Holds one row linking an export declaration to an invoice, and declares Selected, the
 * checkable-row contract. All columns are strings except amt, which is decimal, and the extra
 * dycs, which is int, and every setter stores the value and then notifies with the property's own
 * name. No property carries Property("Key"), unlike ckbgd_fp and the WM rows.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 出口报关单与发票关联（折扣）
    /// </summary>
    public class ckbgd_fpzz : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// The upper-case names CGBH through SYSSQID are kept as they are; EntityConvert.ToEntity
        /// matches names case-sensitively, so column names must match this casing exactly.
        /// </summary>
        private string _CGBH;
        private string _FJH;
        private string _FPHM;
        private string _KCHBH;
        private string _KCYWCPCODE;
        private string _SQID;
        private string _SYSSQID;
        private string _address;
        /// <summary>
        /// amt is decimal and defaults to 0, while cj_qnt, fd_qnt and pri are strings, so using
        /// them in arithmetic needs parsing, and an empty string will not parse.
        /// </summary>
        private decimal _amt;
        private string _bgd_no;
        /// <summary>
        /// cj_qnt/cj_unit and fd_qnt/fd_unit are parallel pairs; each field is independent, so a
        /// unit can be set without its quantity.
        /// </summary>
        private string _cj_qnt;
        private string _cj_type;
        private string _cj_unit;
        private string _ck_no;
        private string _ckbgd_ID;
        private string _cmname;
        private string _description;
        private string _fd_qnt;
        private string _fd_unit;
        /// <summary>
        /// fp_no and fpzz_dm sit beside FPHM; the class keeps all three without relating them.
        /// </summary>
        private string _fp_no;
        private string _fpzz_dm;
        private string _ht_no;
        private string _jnhydname;
        private string _khname;
        /// <summary>
        /// kprq is a string here, whereas BatchDocumentsInvoice keeps kpdate as DateTime?; a date
        /// cell loaded through EntityConvert.ToEntity becomes text in the current culture's format,
        /// so the same day can read differently on two machines.
        /// </summary>
        private string _kprq;
        private string _mdd;
        private string _mw;
        private string _nx_no;
        private string _pri;
        private string _traf_name;
        private string _trin_type;
        private string _xyz_no;
        /// <summary>
        /// yb_bz is a string, as in ckbgd_fp; nothing checks it against amt.
        /// </summary>
        private string _yb_bz;
        private string _ycd;
        #endregion

        public string CGBH { get { return _CGBH; } set { _CGBH = value; this.NotifyPropertyChanged("CGBH"); } }
        public string FJH { get { return _FJH; } set { _FJH = value; this.NotifyPropertyChanged("FJH"); } }
        public string FPHM { get { return _FPHM; } set { _FPHM = value; this.NotifyPropertyChanged("FPHM"); } }
        public string KCHBH { get { return _KCHBH; } set { _KCHBH = value; this.NotifyPropertyChanged("KCHBH"); } }
        public string KCYWCPCODE { get { return _KCYWCPCODE; } set { _KCYWCPCODE = value; this.NotifyPropertyChanged("KCYWCPCODE"); } }
        public string SQID { get { return _SQID; } set { _SQID = value; this.NotifyPropertyChanged("SQID"); } }
        public string SYSSQID { get { return _SYSSQID; } set { _SYSSQID = value; this.NotifyPropertyChanged("SYSSQID"); } }
        public string address { get { return _address; } set { _address = value; this.NotifyPropertyChanged("address"); } }
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cj_qnt { get { return _cj_qnt; } set { _cj_qnt = value; this.NotifyPropertyChanged("cj_qnt"); } }
        public string cj_type { get { return _cj_type; } set { _cj_type = value; this.NotifyPropertyChanged("cj_type"); } }
        public string cj_unit { get { return _cj_unit; } set { _cj_unit = value; this.NotifyPropertyChanged("cj_unit"); } }
        public string ck_no { get { return _ck_no; } set { _ck_no = value; this.NotifyPropertyChanged("ck_no"); } }
        public string ckbgd_ID { get { return _ckbgd_ID; } set { _ckbgd_ID = value; this.NotifyPropertyChanged("ckbgd_ID"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string description { get { return _description; } set { _description = value; this.NotifyPropertyChanged("description"); } }
        public string fd_qnt { get { return _fd_qnt; } set { _fd_qnt = value; this.NotifyPropertyChanged("fd_qnt"); } }
        public string fd_unit { get { return _fd_unit; } set { _fd_unit = value; this.NotifyPropertyChanged("fd_unit"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string fpzz_dm { get { return _fpzz_dm; } set { _fpzz_dm = value; this.NotifyPropertyChanged("fpzz_dm"); } }
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string jnhydname { get { return _jnhydname; } set { _jnhydname = value; this.NotifyPropertyChanged("jnhydname"); } }
        public string khname { get { return _khname; } set { _khname = value; this.NotifyPropertyChanged("khname"); } }
        public string kprq { get { return _kprq; } set { _kprq = value; this.NotifyPropertyChanged("kprq"); } }
        public string mdd { get { return _mdd; } set { _mdd = value; this.NotifyPropertyChanged("mdd"); } }
        public string mw { get { return _mw; } set { _mw = value; this.NotifyPropertyChanged("mw"); } }
        public string nx_no { get { return _nx_no; } set { _nx_no = value; this.NotifyPropertyChanged("nx_no"); } }
        public string pri { get { return _pri; } set { _pri = value; this.NotifyPropertyChanged("pri"); } }
        public string traf_name { get { return _traf_name; } set { _traf_name = value; this.NotifyPropertyChanged("traf_name"); } }
        public string trin_type { get { return _trin_type; } set { _trin_type = value; this.NotifyPropertyChanged("trin_type"); } }
        public string xyz_no { get { return _xyz_no; } set { _xyz_no = value; this.NotifyPropertyChanged("xyz_no"); } }
        public string yb_bz { get { return _yb_bz; } set { _yb_bz = value; this.NotifyPropertyChanged("yb_bz"); } }
        public string ycd { get { return _ycd; } set { _ycd = value; this.NotifyPropertyChanged("ycd"); } }
    
        #region 调用方使用的列
        /// <summary>
        /// dycs is an int kept outside the model region, in a region for caller-used columns; it
        /// defaults to 0, and if filled by EntityConvert.ToEntity, a text cell "3" converts to 3
        /// while an empty string throws FormatException.
        /// </summary>
        private int _dycs;
        public int dycs { get { return _dycs; } set { _dycs = value; this.NotifyPropertyChanged("dycs"); } }
        #endregion
    }
}
