/*
 * Holds one row of tszl_sb as a plain object: each private field backs one public property, and
 * every setter stores the new value and then calls the inherited NotifyPropertyChanged with that
 * property's own name. The class has no logic of its own and no state shared between properties.
 * Properties can therefore be set in any order, and none depends on another. Identity rests on
 * tszlsb_ID, the only property tagged with the Property attribute given "Key".
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tszl_sb 表的行
    /// </summary>
    public class tszl_sb : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// Backing fields start at language defaults. Every string field is null and _ss_ytse_lj is
        /// 0 until a setter or object initializer assigns them, so readers must allow for null text
        /// in any column.
        /// </summary>
        private string _bslj_num;
        private string _bslj_rec;
        private string _bsy;
        /// <summary>
        /// _ck_usd_amt, like _jk_usd_amt and _ss_ytse, is held as text rather than a number. The
        /// class does no parsing or range check, so any string, null included, is kept exactly as
        /// given, and converting it is up to whoever reads it.
        /// </summary>
        private string _ck_usd_amt;
        private string _ckbgd_num;
        private string _dlck_num;
        private string _dljk_num;
        private string _dqck_num;
        private string _dqck_rec;
        private string _flag;
        private string _gjys_num;
        private string _gjys_rec;
        private string _hxd_num;
        private string _inv_num;
        private string _jk_usd_amt;
        private string _jkbgd_num;
        private string _ljjk_num;
        private string _ljjk_rec;
        private string _msyc_num;
        private string _msyc_rec;
        private string _note;
        private string _qqck_num;
        private string _qqck_rec;
        private string _qtpz_num;
        private string _sb_ym;
        private string _scdj_num;
        private string _scdj_rec;
        private string _schx_num;
        private string _schx_rec;
        private string _ss_ytse;
        /// <summary>
        /// _ss_ytse_lj is the one decimal field here. Being a value type it can never be null, so
        /// an unset row reads 0 and cannot be told apart from a stored 0.
        /// </summary>
        private decimal _ss_ytse_lj;
        private string _syyk_num;
        private string _syyk_rec;
        private string _tshz_num;
        private string _tszlsb_ID;
        private string _yfsj_num;
        private string _yfsj_rec;
        private string _yfsjdj_num;
        private string _yfsjfp_num;
        private string _yfsjht_num;
        private string _yfsjpz_num;
        private string _yqzm_num;
        #endregion

        /// <summary>
        /// Every setter follows the same two steps: assign, then notify with a hand-written name
        /// string. The setter never compares old and new values, so setting bslj_num to the value
        /// it already holds still sends a notice. The string has to be changed together with the
        /// property if it is renamed, since nothing ties the two together at compile time.
        /// </summary>
        public string bslj_num { get { return _bslj_num; } set { _bslj_num = value; this.NotifyPropertyChanged("bslj_num"); } }
        public string bslj_rec { get { return _bslj_rec; } set { _bslj_rec = value; this.NotifyPropertyChanged("bslj_rec"); } }
        public string bsy { get { return _bsy; } set { _bsy = value; this.NotifyPropertyChanged("bsy"); } }
        public string ck_usd_amt { get { return _ck_usd_amt; } set { _ck_usd_amt = value; this.NotifyPropertyChanged("ck_usd_amt"); } }
        public string ckbgd_num { get { return _ckbgd_num; } set { _ckbgd_num = value; this.NotifyPropertyChanged("ckbgd_num"); } }
        public string dlck_num { get { return _dlck_num; } set { _dlck_num = value; this.NotifyPropertyChanged("dlck_num"); } }
        public string dljk_num { get { return _dljk_num; } set { _dljk_num = value; this.NotifyPropertyChanged("dljk_num"); } }
        public string dqck_num { get { return _dqck_num; } set { _dqck_num = value; this.NotifyPropertyChanged("dqck_num"); } }
        public string dqck_rec { get { return _dqck_rec; } set { _dqck_rec = value; this.NotifyPropertyChanged("dqck_rec"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string gjys_num { get { return _gjys_num; } set { _gjys_num = value; this.NotifyPropertyChanged("gjys_num"); } }
        public string gjys_rec { get { return _gjys_rec; } set { _gjys_rec = value; this.NotifyPropertyChanged("gjys_rec"); } }
        public string hxd_num { get { return _hxd_num; } set { _hxd_num = value; this.NotifyPropertyChanged("hxd_num"); } }
        public string inv_num { get { return _inv_num; } set { _inv_num = value; this.NotifyPropertyChanged("inv_num"); } }
        public string jk_usd_amt { get { return _jk_usd_amt; } set { _jk_usd_amt = value; this.NotifyPropertyChanged("jk_usd_amt"); } }
        public string jkbgd_num { get { return _jkbgd_num; } set { _jkbgd_num = value; this.NotifyPropertyChanged("jkbgd_num"); } }
        public string ljjk_num { get { return _ljjk_num; } set { _ljjk_num = value; this.NotifyPropertyChanged("ljjk_num"); } }
        public string ljjk_rec { get { return _ljjk_rec; } set { _ljjk_rec = value; this.NotifyPropertyChanged("ljjk_rec"); } }
        public string msyc_num { get { return _msyc_num; } set { _msyc_num = value; this.NotifyPropertyChanged("msyc_num"); } }
        public string msyc_rec { get { return _msyc_rec; } set { _msyc_rec = value; this.NotifyPropertyChanged("msyc_rec"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string qqck_num { get { return _qqck_num; } set { _qqck_num = value; this.NotifyPropertyChanged("qqck_num"); } }
        public string qqck_rec { get { return _qqck_rec; } set { _qqck_rec = value; this.NotifyPropertyChanged("qqck_rec"); } }
        public string qtpz_num { get { return _qtpz_num; } set { _qtpz_num = value; this.NotifyPropertyChanged("qtpz_num"); } }
        /// <summary>
        /// sb_ym is plain text with no format check; any string is stored as given.
        /// </summary>
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string scdj_num { get { return _scdj_num; } set { _scdj_num = value; this.NotifyPropertyChanged("scdj_num"); } }
        public string scdj_rec { get { return _scdj_rec; } set { _scdj_rec = value; this.NotifyPropertyChanged("scdj_rec"); } }
        public string schx_num { get { return _schx_num; } set { _schx_num = value; this.NotifyPropertyChanged("schx_num"); } }
        public string schx_rec { get { return _schx_rec; } set { _schx_rec = value; this.NotifyPropertyChanged("schx_rec"); } }
        public string ss_ytse { get { return _ss_ytse; } set { _ss_ytse = value; this.NotifyPropertyChanged("ss_ytse"); } }
        /// <summary>
        /// ss_ytse_lj sends its notice even when the new value equals the old. For example,
        /// assigning 0 to an unset row still calls NotifyPropertyChanged once.
        /// </summary>
        public decimal ss_ytse_lj { get { return _ss_ytse_lj; } set { _ss_ytse_lj = value; this.NotifyPropertyChanged("ss_ytse_lj"); } }
        public string syyk_num { get { return _syyk_num; } set { _syyk_num = value; this.NotifyPropertyChanged("syyk_num"); } }
        public string syyk_rec { get { return _syyk_rec; } set { _syyk_rec = value; this.NotifyPropertyChanged("syyk_rec"); } }
        public string tshz_num { get { return _tshz_num; } set { _tshz_num = value; this.NotifyPropertyChanged("tshz_num"); } }
        /// <summary>
        /// The Property attribute with "Key" sits only on tszlsb_ID, so among all the columns this
        /// is the one so marked. Nothing in the class fills it, and it stays null until a caller
        /// sets it.
        /// </summary>
        [Property("Key")]
        public string tszlsb_ID { get { return _tszlsb_ID; } set { _tszlsb_ID = value; this.NotifyPropertyChanged("tszlsb_ID"); } }
        public string yfsj_num { get { return _yfsj_num; } set { _yfsj_num = value; this.NotifyPropertyChanged("yfsj_num"); } }
        public string yfsj_rec { get { return _yfsj_rec; } set { _yfsj_rec = value; this.NotifyPropertyChanged("yfsj_rec"); } }
        public string yfsjdj_num { get { return _yfsjdj_num; } set { _yfsjdj_num = value; this.NotifyPropertyChanged("yfsjdj_num"); } }
        public string yfsjfp_num { get { return _yfsjfp_num; } set { _yfsjfp_num = value; this.NotifyPropertyChanged("yfsjfp_num"); } }
        public string yfsjht_num { get { return _yfsjht_num; } set { _yfsjht_num = value; this.NotifyPropertyChanged("yfsjht_num"); } }
        public string yfsjpz_num { get { return _yfsjpz_num; } set { _yfsjpz_num = value; this.NotifyPropertyChanged("yfsjpz_num"); } }
        /// <summary>
        /// yqzm_num closes the list. A new column needs both a backing field in the model region
        /// and a property here whose name string matches the property name.
        /// </summary>
        public string yqzm_num { get { return _yqzm_num; } set { _yqzm_num = value; this.NotifyPropertyChanged("yqzm_num"); } }
    
    }
}
