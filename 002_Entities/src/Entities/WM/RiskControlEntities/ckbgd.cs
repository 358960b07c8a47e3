/*
 * Holds one row of the ckbgd table, mixing string, decimal, int and DateTime columns behind
 * setters that notify on change. Each setter writes its private field and then calls
 * NotifyPropertyChanged from ParentClass with the property's exact name, even when the new value
 * equals the old one. The value-type columns can never hold null. A row that was never filled
 * reads 0 for the decimals and seqno and DateTime.MinValue for the three dates, so those defaults
 * cannot be told apart from real data. Several columns differ only in letter case, and they are
 * separate members with separate storage.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// ckbgd 表的行
    /// </summary>
    public class ckbgd : ParentClass
    {
        #region model
        /// <summary>
        /// BGD_NO and bgd_no, further down, are distinct fields because C# names are
        /// case-sensitive. Writing one leaves the other unchanged, and each notifies under its own
        /// spelling. The same holds for NET_WT and net_wt.
        /// </summary>
        private string _BGD_NO;
        private string _CIQ_NAME;
        private string _DECL_PORT;
        /// <summary>
        /// Weights such as GROSS_WT, NET_WT and total_wt are strings, while SPAREQTY, WKPSL,
        /// i_e_qnt, tsl and zsl are decimals. Arithmetic that mixes the two needs the strings
        /// parsed first.
        /// </summary>
        private string _GROSS_WT;
        private string _GYS;
        private string _HS_NAME;
        private string _HS_NO;
        private string _Merge_Flag;
        private string _NET_WT;
        private string _PK_G_QTY;
        /// <summary>
        /// An unset decimal reads 0m, so a zero SPAREQTY may be a real zero or a column that was
        /// never loaded. The type leaves no way to tell them apart.
        /// </summary>
        private decimal _SPAREQTY;
        private decimal _WKPSL;
        private string _XHFMC;
        private string _XHFSBH;
        private string _YWLX;
        private string _YWXH;
        private string _bgd_no;
        private string _bgd_num;
        private string _bgdcode;
        private string _bgdh;
        private string _bgdno;
        /// <summary>
        /// ckrq, kptzdrq and lj_date are plain DateTime, not nullable. An unloaded value is
        /// DateTime.MinValue, so code that checks for a missing date must compare against that
        /// value, because it can never be null.
        /// </summary>
        private DateTime _ckrq;
        private string _clbgdh;
        private string _cm;
        private string _cmcode;
        private string _currency_price_confirm;
        private string _exinp_code;
        /// <summary>
        /// Unlike the decimal quantity columns, expendable_qty and PK_G_QTY are strings. Callers
        /// parsing them must handle null, empty or non-numeric text.
        /// </summary>
        private string _expendable_qty;
        private string _factor;
        private string _fdestination_code;
        private string _fnet_value_cn;
        private string _fptdcmc;
        private string _hzdcusno;
        private decimal _i_e_qnt;
        private DateTime _kptzdrq;
        private string _kptzdzt;
        private DateTime _lj_date;
        private string _mailno;
        private string _net_wt;
        private string _packages;
        private string _packages_type;
        /// <summary>
        /// seqno is the only int column. It reads 0 until set, and 0 is also a storable value, so
        /// the default carries no "unset" marker.
        /// </summary>
        private int _seqno;
        private string _spbm;
        private string _spmc;
        private string _total_wt;
        private decimal _tsl;
        private string _tz_cmcode;
        private string _xh;
        private string _xhsp_code;
        private string _xhsp_name;
        private string _xydef1;
        private decimal _zsl;
        #endregion

        /// <summary>
        /// No setter checks for equality. Assigning the same value twice raises two notices, and a
        /// bound view re-reads twice.
        /// </summary>
        public string BGD_NO { get { return _BGD_NO; } set { _BGD_NO = value; this.NotifyPropertyChanged("BGD_NO"); } }
        public string CIQ_NAME { get { return _CIQ_NAME; } set { _CIQ_NAME = value; this.NotifyPropertyChanged("CIQ_NAME"); } }
        public string DECL_PORT { get { return _DECL_PORT; } set { _DECL_PORT = value; this.NotifyPropertyChanged("DECL_PORT"); } }
        public string GROSS_WT { get { return _GROSS_WT; } set { _GROSS_WT = value; this.NotifyPropertyChanged("GROSS_WT"); } }
        public string GYS { get { return _GYS; } set { _GYS = value; this.NotifyPropertyChanged("GYS"); } }
        public string HS_NAME { get { return _HS_NAME; } set { _HS_NAME = value; this.NotifyPropertyChanged("HS_NAME"); } }
        public string HS_NO { get { return _HS_NO; } set { _HS_NO = value; this.NotifyPropertyChanged("HS_NO"); } }
        public string Merge_Flag { get { return _Merge_Flag; } set { _Merge_Flag = value; this.NotifyPropertyChanged("Merge_Flag"); } }
        public string NET_WT { get { return _NET_WT; } set { _NET_WT = value; this.NotifyPropertyChanged("NET_WT"); } }
        public string PK_G_QTY { get { return _PK_G_QTY; } set { _PK_G_QTY = value; this.NotifyPropertyChanged("PK_G_QTY"); } }
        public decimal SPAREQTY { get { return _SPAREQTY; } set { _SPAREQTY = value; this.NotifyPropertyChanged("SPAREQTY"); } }
        public decimal WKPSL { get { return _WKPSL; } set { _WKPSL = value; this.NotifyPropertyChanged("WKPSL"); } }
        public string XHFMC { get { return _XHFMC; } set { _XHFMC = value; this.NotifyPropertyChanged("XHFMC"); } }
        public string XHFSBH { get { return _XHFSBH; } set { _XHFSBH = value; this.NotifyPropertyChanged("XHFSBH"); } }
        public string YWLX { get { return _YWLX; } set { _YWLX = value; this.NotifyPropertyChanged("YWLX"); } }
        public string YWXH { get { return _YWXH; } set { _YWXH = value; this.NotifyPropertyChanged("YWXH"); } }
        /// <summary>
        /// bgd_no, bgdno, bgdh and BGD_NO are independent properties. Nothing copies one into
        /// another, so code must read the one its source actually filled.
        /// </summary>
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string bgd_num { get { return _bgd_num; } set { _bgd_num = value; this.NotifyPropertyChanged("bgd_num"); } }
        public string bgdcode { get { return _bgdcode; } set { _bgdcode = value; this.NotifyPropertyChanged("bgdcode"); } }
        public string bgdh { get { return _bgdh; } set { _bgdh = value; this.NotifyPropertyChanged("bgdh"); } }
        public string bgdno { get { return _bgdno; } set { _bgdno = value; this.NotifyPropertyChanged("bgdno"); } }
        /// <summary>
        /// Any DateTime is accepted here, default(DateTime) included, and it is notified like any
        /// other value. No range check rejects a date.
        /// </summary>
        public DateTime ckrq { get { return _ckrq; } set { _ckrq = value; this.NotifyPropertyChanged("ckrq"); } }
        public string clbgdh { get { return _clbgdh; } set { _clbgdh = value; this.NotifyPropertyChanged("clbgdh"); } }
        public string cm { get { return _cm; } set { _cm = value; this.NotifyPropertyChanged("cm"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string currency_price_confirm { get { return _currency_price_confirm; } set { _currency_price_confirm = value; this.NotifyPropertyChanged("currency_price_confirm"); } }
        public string exinp_code { get { return _exinp_code; } set { _exinp_code = value; this.NotifyPropertyChanged("exinp_code"); } }
        public string expendable_qty { get { return _expendable_qty; } set { _expendable_qty = value; this.NotifyPropertyChanged("expendable_qty"); } }
        public string factor { get { return _factor; } set { _factor = value; this.NotifyPropertyChanged("factor"); } }
        public string fdestination_code { get { return _fdestination_code; } set { _fdestination_code = value; this.NotifyPropertyChanged("fdestination_code"); } }
        public string fnet_value_cn { get { return _fnet_value_cn; } set { _fnet_value_cn = value; this.NotifyPropertyChanged("fnet_value_cn"); } }
        public string fptdcmc { get { return _fptdcmc; } set { _fptdcmc = value; this.NotifyPropertyChanged("fptdcmc"); } }
        public string hzdcusno { get { return _hzdcusno; } set { _hzdcusno = value; this.NotifyPropertyChanged("hzdcusno"); } }
        public decimal i_e_qnt { get { return _i_e_qnt; } set { _i_e_qnt = value; this.NotifyPropertyChanged("i_e_qnt"); } }
        public DateTime kptzdrq { get { return _kptzdrq; } set { _kptzdrq = value; this.NotifyPropertyChanged("kptzdrq"); } }
        public string kptzdzt { get { return _kptzdzt; } set { _kptzdzt = value; this.NotifyPropertyChanged("kptzdzt"); } }
        public DateTime lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string mailno { get { return _mailno; } set { _mailno = value; this.NotifyPropertyChanged("mailno"); } }
        /// <summary>
        /// net_wt notifies as "net_wt" and NET_WT as "NET_WT". A listener that compares property
        /// names without regard to case cannot tell which of the two changed.
        /// </summary>
        public string net_wt { get { return _net_wt; } set { _net_wt = value; this.NotifyPropertyChanged("net_wt"); } }
        public string packages { get { return _packages; } set { _packages = value; this.NotifyPropertyChanged("packages"); } }
        public string packages_type { get { return _packages_type; } set { _packages_type = value; this.NotifyPropertyChanged("packages_type"); } }
        public int seqno { get { return _seqno; } set { _seqno = value; this.NotifyPropertyChanged("seqno"); } }
        public string spbm { get { return _spbm; } set { _spbm = value; this.NotifyPropertyChanged("spbm"); } }
        public string spmc { get { return _spmc; } set { _spmc = value; this.NotifyPropertyChanged("spmc"); } }
        public string total_wt { get { return _total_wt; } set { _total_wt = value; this.NotifyPropertyChanged("total_wt"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        /// <summary>
        /// tz_cmcode and cmcode are separate columns, and setting one does not touch the other.
        /// </summary>
        public string tz_cmcode { get { return _tz_cmcode; } set { _tz_cmcode = value; this.NotifyPropertyChanged("tz_cmcode"); } }
        public string xh { get { return _xh; } set { _xh = value; this.NotifyPropertyChanged("xh"); } }
        public string xhsp_code { get { return _xhsp_code; } set { _xhsp_code = value; this.NotifyPropertyChanged("xhsp_code"); } }
        public string xhsp_name { get { return _xhsp_name; } set { _xhsp_name = value; this.NotifyPropertyChanged("xhsp_name"); } }
        public string xydef1 { get { return _xydef1; } set { _xydef1 = value; this.NotifyPropertyChanged("xydef1"); } }
        /// <summary>
        /// zsl, like the other decimals here, uses decimal, so base-ten amounts such as 0.1 are
        /// stored exactly. 0m is both the default and a valid amount.
        /// </summary>
        public decimal zsl { get { return _zsl; } set { _zsl = value; this.NotifyPropertyChanged("zsl"); } }
    }
}
