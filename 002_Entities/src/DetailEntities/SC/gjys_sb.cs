/*
 * Holds one gjys_sb row as a bindable object, with a Clone for editing on a copy. ysxmbh is
 * declared first, and the caller columns, including the Property("Key")-tagged gjyssb_ID, follow
 * Clone. They are still fields of the same object, so MemberwiseClone copies them too.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// gjys_sb 表的行
    /// </summary>
    public class gjys_sb : ParentClass, Selected
    {
        #region model
        private string _ysxmbh;
        #endregion

        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public gjys_sb Clone()
        {
            // MemberwiseClone copies every field of the object, including those declared further
            // down. All of them are strings, decimals or DateTime?, so setting a property on the
            // copy leaves the original row's fields as they were.
            return (gjys_sb)MemberwiseClone();
        }
    
        #region 调用方使用的列
        private string _bicode;
        private string _biname;
        private string _cmcode;
        private string _cmname;
        private string _gjyssb_ID;
        /// <summary>
        /// lj_date is nullable, so an unset date reads null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? _lj_date;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private decimal _usd_hl;
        private decimal _yb_hl;
        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        /// <summary>
        /// gjyssb_ID carries the class's only Property("Key") tag.
        /// </summary>
        [Property("Key")]
        public string gjyssb_ID { get { return _gjyssb_ID; } set { _gjyssb_ID = value; this.NotifyPropertyChanged("gjyssb_ID"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        #endregion
    
    }
}
