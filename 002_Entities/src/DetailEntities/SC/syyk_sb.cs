/*
 * Holds one syyk_sb row for the add/modify dialog and its callers. Each property stores into a
 * private field and then raises the inherited NotifyPropertyChanged with its own name, and Clone
 * returns a shallow copy for editing. The key, syyksb_ID, is declared in the last region after
 * Clone; region and declaration order do not change how the class behaves. No setter touches
 * another property, so yb_amt, rmb_amt, usd_amt and the lj_ amounts each hold only what was last
 * assigned.
 */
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

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        private string _ss_year;
        private string _skpz_no;
        /// <summary>
        /// Amounts are decimals that start at 0, so an untouched new row shows 0 for every amount
        /// rather than an empty value.
        /// </summary>
        private decimal _yb_amt;
        private decimal _rmb_amt;
        private decimal _usd_amt;
        private string _sk_bank;
        private string _fkdw_name;
        private string _fkdw_bank;
        private decimal _lj_usd_amt;
        private decimal _lj_rmb_amt;
        /// <summary>
        /// sh_flag is a free string; nothing here limits the values it may hold.
        /// </summary>
        private string _sh_flag;
        private string _note;
        public string ss_year { get { return _ss_year; } set { _ss_year = value; this.NotifyPropertyChanged("ss_year"); } }
        public string skpz_no { get { return _skpz_no; } set { _skpz_no = value; this.NotifyPropertyChanged("skpz_no"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public string sk_bank { get { return _sk_bank; } set { _sk_bank = value; this.NotifyPropertyChanged("sk_bank"); } }
        public string fkdw_name { get { return _fkdw_name; } set { _fkdw_name = value; this.NotifyPropertyChanged("fkdw_name"); } }
        public string fkdw_bank { get { return _fkdw_bank; } set { _fkdw_bank = value; this.NotifyPropertyChanged("fkdw_bank"); } }
        public decimal lj_usd_amt { get { return _lj_usd_amt; } set { _lj_usd_amt = value; this.NotifyPropertyChanged("lj_usd_amt"); } }
        public decimal lj_rmb_amt { get { return _lj_rmb_amt; } set { _lj_rmb_amt = value; this.NotifyPropertyChanged("lj_rmb_amt"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public syyk_sb Clone()
        {
            // The copy keeps the same syyksb_ID, since fields are copied as they stand. The fields
            // declared here are strings, decimals or DateTime?, so changing the copy's properties
            // leaves the original untouched, and no notification fires during the copy itself.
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
        /// <summary>
        /// _sk_date is nullable, so an unset date stays null instead of DateTime.MinValue.
        /// </summary>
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
        /// <summary>
        /// syyksb_ID is the only property marked Property("Key").
        /// </summary>
        [Property("Key")]
        public string syyksb_ID { get { return _syyksb_ID; } set { _syyksb_ID = value; this.NotifyPropertyChanged("syyksb_ID"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        #endregion
    
    }
}
