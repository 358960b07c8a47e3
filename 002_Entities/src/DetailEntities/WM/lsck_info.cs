/*
 * Represents one lsck_info row as an object that reports each change through NotifyPropertyChanged
 * with the property's name. The model region holds the code and name columns. A larger block for
 * the add/modify dialog holds amounts in both usd and rmb forms, a rate, a total, and several flag
 * strings, all stored independently, so no amount is derived from another inside this class. Clone
 * hands an editing window a separate copy of the row.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// lsck_info 表的行
    /// </summary>
    public class lsck_info : ParentClass, Selected
    {
        #region model
        private string _cmcode;
        private string _cmname;
        private string _gbcode;
        private string _gbname;
        private string _lsck_ID;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        /// <summary>
        /// ysxmbh is a plain string column, also present on lsjh_info.
        /// </summary>
        private string _ysxmbh;
        private string _ywlx;
        private string _ywlxcode;
        #endregion

        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string gbcode { get { return _gbcode; } set { _gbcode = value; this.NotifyPropertyChanged("gbcode"); } }
        public string gbname { get { return _gbname; } set { _gbname = value; this.NotifyPropertyChanged("gbname"); } }
        /// <summary>
        /// lsck_ID is the only property here tagged Property("Key").
        /// </summary>
        [Property("Key")]
        public string lsck_ID { get { return _lsck_ID; } set { _lsck_ID = value; this.NotifyPropertyChanged("lsck_ID"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        private string _ldlp_no;
        private string _ht_no;
        private string _jwdw_name;
        /// <summary>
        /// The usd_total/rmb_total and usd_amt/rmb_amt pairs are separate decimals. Changing one
        /// never recalculates its partner, so callers must keep them consistent.
        /// </summary>
        private decimal _usd_total;
        private decimal _rmb_total;
        private string _skpz_num;
        private decimal _rmb_amt;
        private decimal _usd_amt;
        private decimal _ckjh_amt;
        /// <summary>
        /// tsl and ts_amt are decimals in this class, so they start at 0 and need no parsing.
        /// </summary>
        private decimal _tsl;
        private decimal _ts_amt;
        private string _note;
        /// <summary>
        /// The flag fields zh_flag, by_flag, sb_rsv, flag and tz_flag are free strings. This class
        /// places no limit on their values.
        /// </summary>
        private string _zh_flag;
        private string _by_flag;
        private string _sb_rsv;
        private string _flag;
        private string _tz_flag;
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string jwdw_name { get { return _jwdw_name; } set { _jwdw_name = value; this.NotifyPropertyChanged("jwdw_name"); } }
        public decimal usd_total { get { return _usd_total; } set { _usd_total = value; this.NotifyPropertyChanged("usd_total"); } }
        public decimal rmb_total { get { return _rmb_total; } set { _rmb_total = value; this.NotifyPropertyChanged("rmb_total"); } }
        public string skpz_num { get { return _skpz_num; } set { _skpz_num = value; this.NotifyPropertyChanged("skpz_num"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal ckjh_amt { get { return _ckjh_amt; } set { _ckjh_amt = value; this.NotifyPropertyChanged("ckjh_amt"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string zh_flag { get { return _zh_flag; } set { _zh_flag = value; this.NotifyPropertyChanged("zh_flag"); } }
        public string by_flag { get { return _by_flag; } set { _by_flag = value; this.NotifyPropertyChanged("by_flag"); } }
        public string sb_rsv { get { return _sb_rsv; } set { _sb_rsv = value; this.NotifyPropertyChanged("sb_rsv"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string tz_flag { get { return _tz_flag; } set { _tz_flag = value; this.NotifyPropertyChanged("tz_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public lsck_info Clone()
        {
            // MemberwiseClone copies every field, including ParentClass's, into a new lsck_info
            // without a constructor call. Because the fields declared here are strings and
            // decimals, later edits to the copy leave the original row untouched.
            return (lsck_info)MemberwiseClone();
        }
    
    }
}
