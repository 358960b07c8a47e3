/*
 * Represents one dbts_info row as a bindable object: each setter stores its value and then calls
 * NotifyPropertyChanged with the property's name. Several columns here are strings even where a
 * sibling column is numeric. amt, qnt and usd_amt are decimal, while se, sl, ts_amt, tsl and
 * kpdate are string, so any arithmetic on the string ones needs explicit parsing by the caller.
 * Clone supplies an independent copy for editing, and two extra columns, djh and yewubh, follow
 * it.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// dbts_info 表的行
    /// </summary>
    public class dbts_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// DCBTS_UID is an ordinary string column. The key attribute is on dbts_ID, not on this
        /// field.
        /// </summary>
        private string _DCBTS_UID;
        private decimal _amt;
        private string _bgd_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _dbts_ID;
        private string _hwlx;
        private string _hwlxcode;
        private string _kpdate;
        private DateTime? _lj_date;
        private string _note;
        private decimal _qnt;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        private string _sbcmcode;
        private string _sbcmname;
        private string _se;
        private string _sl;
        private string _ts_amt;
        private string _tsl;
        /// <summary>
        /// usd_amt, amt and qnt are decimals and start at 0, so an unset value cannot be told from
        /// a real zero.
        /// </summary>
        private decimal _usd_amt;
        private string _wt_nsrdj_no;
        private string _ywlx;
        private string _ywlxcode;
        private string _zyfp_no;
        #endregion

        public string DCBTS_UID { get { return _DCBTS_UID; } set { _DCBTS_UID = value; this.NotifyPropertyChanged("DCBTS_UID"); } }
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        /// <summary>
        /// dbts_ID is the only property here tagged Property("Key").
        /// </summary>
        [Property("Key")]
        public string dbts_ID { get { return _dbts_ID; } set { _dbts_ID = value; this.NotifyPropertyChanged("dbts_ID"); } }
        public string hwlx { get { return _hwlx; } set { _hwlx = value; this.NotifyPropertyChanged("hwlx"); } }
        public string hwlxcode { get { return _hwlxcode; } set { _hwlxcode = value; this.NotifyPropertyChanged("hwlxcode"); } }
        /// <summary>
        /// kpdate is held as a string in this class, not as a date, so no date validation happens
        /// on assignment.
        /// </summary>
        public string kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        /// <summary>
        /// lj_date is nullable, so a row with no date keeps null.
        /// </summary>
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sbcmcode { get { return _sbcmcode; } set { _sbcmcode = value; this.NotifyPropertyChanged("sbcmcode"); } }
        public string sbcmname { get { return _sbcmname; } set { _sbcmname = value; this.NotifyPropertyChanged("sbcmname"); } }
        public string se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public string sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        /// <summary>
        /// ts_amt and tsl are strings here. Code that totals them must convert each value and
        /// handle empty or non-numeric text itself.
        /// </summary>
        public string ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public string wt_nsrdj_no { get { return _wt_nsrdj_no; } set { _wt_nsrdj_no = value; this.NotifyPropertyChanged("wt_nsrdj_no"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public dbts_info Clone()
        {
            // MemberwiseClone creates a new dbts_info without a constructor call and copies every
            // field, including ParentClass's. The fields declared here are all strings, decimals
            // or a nullable DateTime, so editing the copy never alters the original.
            return (dbts_info)MemberwiseClone();
        }
    
        private string _djh;
        public string djh
        {
            get { return _djh; }
            // Calling NotifyPropertyChanged without this. reaches the same ParentClass method the
            // other setters use. The name string must still match the property name.
            set { _djh = value; NotifyPropertyChanged("djh"); }
        }
        private string _yewubh;
        public string yewubh
        {
            get { return _yewubh; }
            // yewubh follows the same pattern and is not linked to any other column.
            set { _yewubh = value; NotifyPropertyChanged("yewubh"); }
        }
    }
}
