using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// syyk_sb 表的行
    /// </summary>
    public class syyk_sb : ParentClass, Selected
    {
        #region model
        private string _ysxmbh;
        #endregion

        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public syyk_sb Clone()
        {
            return (syyk_sb)MemberwiseClone();
        }
    
        #region 调用方使用的列
        private string _bicode;
        private string _biname;
        private string _gbcode;
        private string _ht_no;
        private string _name;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private DateTime? _sk_date;
        private string _syyksb_ID;
        private decimal _usd_hl;
        private decimal _yb_hl;
        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public string gbcode { get { return _gbcode; } set { _gbcode = value; this.NotifyPropertyChanged("gbcode"); } }
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string name { get { return _name; } set { _name = value; this.NotifyPropertyChanged("name"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public DateTime? sk_date { get { return _sk_date; } set { _sk_date = value; this.NotifyPropertyChanged("sk_date"); } }
        public string syyksb_ID { get { return _syyksb_ID; } set { _syyksb_ID = value; this.NotifyPropertyChanged("syyksb_ID"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        #endregion
    
    }
}
