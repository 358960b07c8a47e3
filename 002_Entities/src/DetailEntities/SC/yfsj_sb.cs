/*
 * Represents one row of yfsj_sb plus an extra set of fields the entry dialog edits, and can hand
 * out a copy of itself. Each private field backs a public property whose setter stores the value
 * and then calls the inherited NotifyPropertyChanged with the property's name. No property reads
 * or changes another, so assignment order does not matter. Clone makes a shallow member-by-member
 * copy, so changes made to the copy leave the original row untouched.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// yfsj_sb 表的行
    /// </summary>
    public class yfsj_sb : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// Fields start at language defaults: strings and _lj_date are null, and every decimal is
        /// 0.
        /// </summary>
        private string _bicode;
        private string _biname;
        private string _cmcode;
        private string _cmname;
        private string _gbcode;
        /// <summary>
        /// _lj_date is nullable, so a missing date is null rather than DateTime.MinValue. This
        /// differs from the decimal rate fields below, which read 0 when unset.
        /// </summary>
        private DateTime? _lj_date;
        private string _name;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_ym;
        private string _sk_bicode;
        private string _sk_biname;
        /// <summary>
        /// The four rate fields are non-nullable decimals, so a row can never carry "no rate". An
        /// unset rate reads 0, and any code that divides by one of them meets that 0 on an unset
        /// row.
        /// </summary>
        private decimal _sk_usd_hl;
        private decimal _sk_yb_hl;
        private decimal _usd_hl;
        private decimal _yb_hl;
        private string _yfsjsb_ID;
        private string _ysxmbh;
        private string _ywlx;
        private string _ywlxcode;
        #endregion

        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string gbcode { get { return _gbcode; } set { _gbcode = value; this.NotifyPropertyChanged("gbcode"); } }
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; this.NotifyPropertyChanged("lj_date"); } }
        public string name { get { return _name; } set { _name = value; this.NotifyPropertyChanged("name"); } }
        public string sb_flag { get { return _sb_flag; } set { _sb_flag = value; this.NotifyPropertyChanged("sb_flag"); } }
        public string sb_no { get { return _sb_no; } set { _sb_no = value; this.NotifyPropertyChanged("sb_no"); } }
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string sk_bicode { get { return _sk_bicode; } set { _sk_bicode = value; this.NotifyPropertyChanged("sk_bicode"); } }
        public string sk_biname { get { return _sk_biname; } set { _sk_biname = value; this.NotifyPropertyChanged("sk_biname"); } }
        public decimal sk_usd_hl { get { return _sk_usd_hl; } set { _sk_usd_hl = value; this.NotifyPropertyChanged("sk_usd_hl"); } }
        public decimal sk_yb_hl { get { return _sk_yb_hl; } set { _sk_yb_hl = value; this.NotifyPropertyChanged("sk_yb_hl"); } }
        public decimal usd_hl { get { return _usd_hl; } set { _usd_hl = value; this.NotifyPropertyChanged("usd_hl"); } }
        public decimal yb_hl { get { return _yb_hl; } set { _yb_hl = value; this.NotifyPropertyChanged("yb_hl"); } }
        /// <summary>
        /// yfsjsb_ID is the only property here carrying the Property attribute with "Key". The
        /// class never assigns it itself.
        /// </summary>
        [Property("Key")]
        public string yfsjsb_ID { get { return _yfsjsb_ID; } set { _yfsjsb_ID = value; this.NotifyPropertyChanged("yfsjsb_ID"); } }
        public string ysxmbh { get { return _ysxmbh; } set { _ysxmbh = value; this.NotifyPropertyChanged("ysxmbh"); } }
        public string ywlx { get { return _ywlx; } set { _ywlx = value; this.NotifyPropertyChanged("ywlx"); } }
        /// <summary>
        /// ywlx and ywlxcode are separate strings. Setting one never updates the other, so keeping
        /// them consistent is up to the code that assigns them.
        /// </summary>
        public string ywlxcode { get { return _ywlxcode; } set { _ywlxcode = value; this.NotifyPropertyChanged("ywlxcode"); } }

        #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// These dialog fields mix string and decimal types the same way as above: the decimal ones
        /// default to 0 and the string ones to null.
        /// </summary>
        private string _ss_year;
        private string _ht_no;
        private string _no;
        private string _jwdw_name;
        /// <summary>
        /// rmb_total, usd_total and the amount fields are stored independently, and no property
        /// computes one from another. A caller that changes yb_amt must itself update rmb_amt or
        /// usd_amt if those are expected to agree.
        /// </summary>
        private decimal _rmb_total;
        private decimal _usd_total;
        private decimal _sk_yb_amt;
        private decimal _sk_rmb_amt;
        private decimal _sk_usd_amt;
        private string _skpz_num;
        private decimal _yb_amt;
        private decimal _rmb_amt;
        private decimal _usd_amt;
        private decimal _js_amt;
        private decimal _zssl;
        private decimal _tsl;
        private decimal _ztsce;
        private decimal _ts_amt;
        private string _note;
        private string _mdts_ym;
        private string _zh_flag;
        private string _by_flag;
        private string _sh_flag;
        public string ss_year { get { return _ss_year; } set { _ss_year = value; this.NotifyPropertyChanged("ss_year"); } }
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string no { get { return _no; } set { _no = value; this.NotifyPropertyChanged("no"); } }
        public string jwdw_name { get { return _jwdw_name; } set { _jwdw_name = value; this.NotifyPropertyChanged("jwdw_name"); } }
        public decimal rmb_total { get { return _rmb_total; } set { _rmb_total = value; this.NotifyPropertyChanged("rmb_total"); } }
        public decimal usd_total { get { return _usd_total; } set { _usd_total = value; this.NotifyPropertyChanged("usd_total"); } }
        public decimal sk_yb_amt { get { return _sk_yb_amt; } set { _sk_yb_amt = value; this.NotifyPropertyChanged("sk_yb_amt"); } }
        public decimal sk_rmb_amt { get { return _sk_rmb_amt; } set { _sk_rmb_amt = value; this.NotifyPropertyChanged("sk_rmb_amt"); } }
        public decimal sk_usd_amt { get { return _sk_usd_amt; } set { _sk_usd_amt = value; this.NotifyPropertyChanged("sk_usd_amt"); } }
        public string skpz_num { get { return _skpz_num; } set { _skpz_num = value; this.NotifyPropertyChanged("skpz_num"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public decimal rmb_amt { get { return _rmb_amt; } set { _rmb_amt = value; this.NotifyPropertyChanged("rmb_amt"); } }
        public decimal usd_amt { get { return _usd_amt; } set { _usd_amt = value; this.NotifyPropertyChanged("usd_amt"); } }
        public decimal js_amt { get { return _js_amt; } set { _js_amt = value; this.NotifyPropertyChanged("js_amt"); } }
        /// <summary>
        /// zssl, tsl, ztsce and ts_amt are plain decimals with no range check, so a negative or
        /// very large value is kept as given.
        /// </summary>
        public decimal zssl { get { return _zssl; } set { _zssl = value; this.NotifyPropertyChanged("zssl"); } }
        public decimal tsl { get { return _tsl; } set { _tsl = value; this.NotifyPropertyChanged("tsl"); } }
        public decimal ztsce { get { return _ztsce; } set { _ztsce = value; this.NotifyPropertyChanged("ztsce"); } }
        public decimal ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string mdts_ym { get { return _mdts_ym; } set { _mdts_ym = value; this.NotifyPropertyChanged("mdts_ym"); } }
        /// <summary>
        /// The three flag properties take any string, null included; the class attaches no meaning
        /// to their values.
        /// </summary>
        public string zh_flag { get { return _zh_flag; } set { _zh_flag = value; this.NotifyPropertyChanged("zh_flag"); } }
        public string by_flag { get { return _by_flag; } set { _by_flag = value; this.NotifyPropertyChanged("by_flag"); } }
        public string sh_flag { get { return _sh_flag; } set { _sh_flag = value; this.NotifyPropertyChanged("sh_flag"); } }
        #endregion

    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public yfsj_sb Clone()
        {
            // MemberwiseClone copies every instance field, including any declared in ParentClass,
            // without running setters, so no change notice is sent while the copy is made. All
            // fields declared here are strings, decimals or a nullable DateTime, so the copy and
            // the original share no object that either could change. A field inherited from
            // ParentClass that holds a reference would be shared by both. The cast always
            // succeeds, because MemberwiseClone returns an object of the same runtime type.
            return (yfsj_sb)MemberwiseClone();
        }
    
    }
}
