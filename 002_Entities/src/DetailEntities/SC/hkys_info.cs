/*
 * Holds one hkys_info row for binding: each setter stores the value and then calls
 * NotifyPropertyChanged with the property's name. Clone gives a shallow copy that an edit dialog
 * can change without touching the shown row's fields. hkys_ID is the column tagged
 * Property("Key").
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// hkys_info 表的行
    /// </summary>
    public class hkys_info : ParentClass, Selected
    {
        #region model
        private string _bicode;
        private string _biname;
        /// <summary>
        /// cj_date is nullable and reads null until set, while yb_hl, the one decimal, reads 0.
        /// </summary>
        private DateTime? _cj_date;
        private string _gjyslb;
        private string _hkys_ID;
        private string _qszdlb;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private decimal _yb_hl;
        private string _ysxmbh;
        #endregion

        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public DateTime? cj_date { get { return _cj_date; } set { _cj_date = value; this.NotifyPropertyChanged("cj_date"); } }
        public string gjyslb { get { return _gjyslb; } set { _gjyslb = value; this.NotifyPropertyChanged("gjyslb"); } }
        /// <summary>
        /// The tag marks hkys_ID; sb_no and sb_ym below are ordinary columns.
        /// </summary>
        [Property("Key")]
        public string hkys_ID { get { return _hkys_ID; } set { _hkys_ID = value; this.NotifyPropertyChanged("hkys_ID"); } }
        public string qszdlb { get { return _qszdlb; } set { _qszdlb = value; this.NotifyPropertyChanged("qszdlb"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public hkys_info Clone()
        {
            // Every field is a string, decimal or DateTime?, so the shallow copy shares no object
            // whose contents a setter on the copy could change in the original.
            return (hkys_info)MemberwiseClone();
        }
    
    }
}
