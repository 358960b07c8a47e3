/*
 * Holds one htys_info row for binding, with Clone for editing on a copy. Its columns come in
 * parallel sets: bicode, biname, usd_hl and yb_hl alongside sk_bicode, sk_biname, sk_usd_hl and
 * sk_yb_hl. Each is stored on its own, with no code tying one set to the other. Every setter
 * stores its value and then calls NotifyPropertyChanged with the property's name, and htys_ID is
 * the Property("Key") column.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// htys_info 表的行
    /// </summary>
    public class htys_info : ParentClass, Selected
    {
        #region model
        private string _bicode;
        private string _biname;
        private string _cmcode;
        private string _cmname;
        private string _gbcode;
        private string _htys_ID;
        /// <summary>
        /// lj_date is nullable and reads null until it is set.
        /// </summary>
        private DateTime? _lj_date;
        private string _name;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        /// <summary>
        /// The sk_ fields are separate storage: changing bicode or yb_hl leaves sk_bicode and
        /// sk_yb_hl as they were.
        /// </summary>
        private string _sk_bicode;
        private string _sk_biname;
        private decimal _sk_usd_hl;
        private decimal _sk_yb_hl;
        private decimal _usd_hl;
        private decimal _yb_hl;
        private string _ysxmbh;
        #endregion

        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string gbcode { get { return _gbcode; } set { _gbcode = value; this.NotifyPropertyChanged("gbcode"); } }
        /// <summary>
        /// This is the only Property("Key") tag in the class.
        /// </summary>
        [Property("Key")]
        public string htys_ID { get { return _htys_ID; } set { _htys_ID = value; this.NotifyPropertyChanged("htys_ID"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string name { get { return _name; } set { _name = value; this.NotifyPropertyChanged("name"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sk_bicode { get { return _sk_bicode; } set { _sk_bicode = value; this.NotifyPropertyChanged("sk_bicode"); } }
        public string sk_biname { get { return _sk_biname; } set { _sk_biname = value; this.NotifyPropertyChanged("sk_biname"); } }
        /// <summary>
        /// The four rate properties all default to 0, so a row that was never filled reads a zero
        /// rate rather than a missing one.
        /// </summary>
        public decimal sk_usd_hl { get { return _sk_usd_hl; } set { _sk_usd_hl = value; this.NotifyPropertyChanged("sk_usd_hl"); } }
        public decimal sk_yb_hl { get { return _sk_yb_hl; } set { _sk_yb_hl = value; this.NotifyPropertyChanged("sk_yb_hl"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public htys_info Clone()
        {
            // The shallow copy duplicates every field. Since none of them holds a mutable object,
            // later sets on the copy do not reach the original.
            return (htys_info)MemberwiseClone();
        }
    
    }
}
