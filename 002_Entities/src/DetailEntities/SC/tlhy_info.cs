/*
 * Holds one tlhy_info row. Each property setter stores its value and then raises the inherited
 * NotifyPropertyChanged under its own name, and Clone makes a shallow copy for an edit dialog. The
 * amount fields are decimals, the key tlhy_ID is a string marked Property("Key"), and no property
 * is derived from another.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tlhy_info 表的行
    /// </summary>
    public class tlhy_info : ParentClass, Selected
    {
        #region model
        private string _ysxmbh;
        #endregion

        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// Each amount starts at 0 on a new row, and setting one never alters the others.
        /// </summary>
        private decimal _hphz_amt;
        private decimal _qttl_amt;
        private decimal _sjgt_amt;
        private decimal _ykc_amt;
        private decimal _qsh_amt;
        private string _note;
        private string _sh_flag;
        public decimal hphz_amt { get { return _hphz_amt; } set { _hphz_amt = value; this.NotifyPropertyChanged("hphz_amt"); } }
        public decimal qttl_amt { get { return _qttl_amt; } set { _qttl_amt = value; this.NotifyPropertyChanged("qttl_amt"); } }
        public decimal sjgt_amt { get { return _sjgt_amt; } set { _sjgt_amt = value; this.NotifyPropertyChanged("sjgt_amt"); } }
        public decimal ykc_amt { get { return _ykc_amt; } set { _ykc_amt = value; this.NotifyPropertyChanged("ykc_amt"); } }
        public decimal qsh_amt { get { return _qsh_amt; } set { _qsh_amt = value; this.NotifyPropertyChanged("qsh_amt"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public tlhy_info Clone()
        {
            // MemberwiseClone duplicates every field as it stands, including tlhy_ID, without
            // calling the setters. The copy therefore raises no notification until one of its
            // properties is assigned.
            return (tlhy_info)MemberwiseClone();
        }
    
        #region 调用方使用的列
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private string _tlhy_ID;
        private string _yf;
        /// <summary>
        /// yslb and yslb_name are stored separately. Setting yslb does not fill yslb_name, so a
        /// caller that changes one must set the other itself.
        /// </summary>
        private string _yslb;
        private string _yslb_name;
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        [Property("Key")]
        public string tlhy_ID { get { return _tlhy_ID; } set { _tlhy_ID = value; this.NotifyPropertyChanged("tlhy_ID"); } }
        public string yf { get { return _yf; } set { _yf = value; this.NotifyPropertyChanged("yf"); } }
        public string yslb { get { return _yslb; } set { _yslb = value; this.NotifyPropertyChanged("yslb"); } }
        public string yslb_name { get { return _yslb_name; } set { _yslb_name = value; this.NotifyPropertyChanged("yslb_name"); } }
        #endregion
    
    }
}
