/*
 * Represents one lsjh_info row with bindable columns: each setter stores its value and then calls
 * NotifyPropertyChanged with the property name. The model region holds only ysxmbh. Dialog columns
 * follow it, then Clone, and then a caller-facing block that includes the key column lsjh_ID.
 * Declaration order has no effect on behaviour, so the key sits after Clone without any
 * consequence.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// lsjh_info 表的行
    /// </summary>
    public class lsjh_info : ParentClass, Selected
    {
        #region model
        private string _ysxmbh;
        #endregion

        /// <summary>
        /// ysxmbh is the only column in the model region.
        /// </summary>
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// kpdate is a nullable DateTime here and stays null until set.
        /// </summary>
        private DateTime? _kpdate;
        private decimal _tsl;
        private decimal _ts_amt;
        private string _note;
        private string _zh_flag;
        private string _by_flag;
        private string _flag;
        private string _tz_flag;
        public DateTime? kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        /// <summary>
        /// tsl and ts_amt are decimals and start at 0 on a new row.
        /// </summary>
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string zh_flag { get { return _zh_flag; } set { _zh_flag = value; this.NotifyPropertyChanged("zh_flag"); } }
        public string by_flag { get { return _by_flag; } set { _by_flag = value; this.NotifyPropertyChanged("by_flag"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string tz_flag { get { return _tz_flag; } set { _tz_flag = value; this.NotifyPropertyChanged("tz_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public lsjh_info Clone()
        {
            // MemberwiseClone makes a new lsjh_info, copying every field including those in
            // ParentClass, without running a constructor. It also copies the columns declared
            // further down, key included, so the copy carries the same lsjh_ID.
            return (lsjh_info)MemberwiseClone();
        }
    
        #region 调用方使用的列
        /// <summary>
        /// These columns are stored and notified exactly like the model ones. Their region name
        /// only groups them apart.
        /// </summary>
        private decimal _amt;
        private string _cmcode;
        private string _cmname;
        private string _fp_dm;
        private string _fp_no;
        private string _fpcode_ID;
        private string _ghfns_no;
        private string _ldlp_no;
        private string _lsjh_ID;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_pc;
        private string _sb_ym;
        /// <summary>
        /// se and sl are decimals in this class.
        /// </summary>
        private decimal _se;
        private decimal _sl;
        private string _zyfp_no;
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string fpcode_ID { get { return _fpcode_ID; } set { _fpcode_ID = value; this.NotifyPropertyChanged("fpcode_ID"); } }
        public string ghfns_no { get { return _ghfns_no; } set { _ghfns_no = value; this.NotifyPropertyChanged("ghfns_no"); } }
        public string ldlp_no { get { return _ldlp_no; } set { _ldlp_no = value; this.NotifyPropertyChanged("ldlp_no"); } }
        /// <summary>
        /// lsjh_ID is the only property tagged Property("Key").
        /// </summary>
        [Property("Key")]
        public string lsjh_ID { get { return _lsjh_ID; } set { _lsjh_ID = value; this.NotifyPropertyChanged("lsjh_ID"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
        #endregion
    
    }
}
