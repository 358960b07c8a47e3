/*
 * Holds one row linking an export declaration to an invoice, as change-notifying properties whose
 * setters store the value and then notify with the property's own name. The key is the int id,
 * tagged Property("Key"); yb_amt is the only decimal, and every other column, including ckbgd_ID,
 * is a string.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 出口报关单与发票关联
    /// </summary>
    public class ckbgd_fp : ParentClass
    {
        #region model
        /// <summary>
        /// bgd_no and ckbgd_ID are both kept on the row; the class does not check them against each
        /// other.
        /// </summary>
        private string _bgd_no;
        private string _cdcode;
        private string _cdname;
        private string _ckbgd_ID;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        /// <summary>
        /// flag is a plain string; no allowed values are defined here.
        /// </summary>
        private string _flag;
        private string _fp_dm;
        private string _fp_no;
        private string _fplsh;
        private string _ggxh;
        /// <summary>
        /// id is an int, so a new row has key 0 until one is assigned, and two unassigned rows
        /// therefore share the same key value.
        /// </summary>
        private int _id;
        private string _khname;
        private string _lslbz;
        private string _nx_no;
        private string _qyspbm;
        private string _spbm;
        private string _spxh;
        private string _syyhzcbz;
        /// <summary>
        /// yb_amt defaults to 0 and cannot hold null; if loaded through EntityConvert.ToEntity, a
        /// DBNull cell leaves it at 0, and a double or string cell is converted by
        /// Convert.ChangeType, where text such as "abc" throws FormatException.
        /// </summary>
        private decimal _yb_amt;
        private string _yb_bz;
        #endregion

        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; this.NotifyPropertyChanged("bgd_no"); } }
        public string cdcode { get { return _cdcode; } set { _cdcode = value; this.NotifyPropertyChanged("cdcode"); } }
        public string cdname { get { return _cdname; } set { _cdname = value; this.NotifyPropertyChanged("cdname"); } }
        public string ckbgd_ID { get { return _ckbgd_ID; } set { _ckbgd_ID = value; this.NotifyPropertyChanged("ckbgd_ID"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        public string fp_dm { get { return _fp_dm; } set { _fp_dm = value; this.NotifyPropertyChanged("fp_dm"); } }
        public string fp_no { get { return _fp_no; } set { _fp_no = value; this.NotifyPropertyChanged("fp_no"); } }
        public string fplsh { get { return _fplsh; } set { _fplsh = value; this.NotifyPropertyChanged("fplsh"); } }
        public string ggxh { get { return _ggxh; } set { _ggxh = value; this.NotifyPropertyChanged("ggxh"); } }
        /// <summary>
        /// This class does not implement Selected, unlike ckbgd_fpzz, even though it carries a
        /// tagged key.
        /// </summary>
        [Property("Key")]
        public int id { get { return _id; } set { _id = value; this.NotifyPropertyChanged("id"); } }
        public string khname { get { return _khname; } set { _khname = value; this.NotifyPropertyChanged("khname"); } }
        public string lslbz { get { return _lslbz; } set { _lslbz = value; this.NotifyPropertyChanged("lslbz"); } }
        public string nx_no { get { return _nx_no; } set { _nx_no = value; this.NotifyPropertyChanged("nx_no"); } }
        public string qyspbm { get { return _qyspbm; } set { _qyspbm = value; this.NotifyPropertyChanged("qyspbm"); } }
        public string spbm { get { return _spbm; } set { _spbm = value; this.NotifyPropertyChanged("spbm"); } }
        public string spxh { get { return _spxh; } set { _spxh = value; this.NotifyPropertyChanged("spxh"); } }
        public string syyhzcbz { get { return _syyhzcbz; } set { _syyhzcbz = value; this.NotifyPropertyChanged("syyhzcbz"); } }
        public decimal yb_amt { get { return _yb_amt; } set { _yb_amt = value; this.NotifyPropertyChanged("yb_amt"); } }
        public string yb_bz { get { return _yb_bz; } set { _yb_bz = value; this.NotifyPropertyChanged("yb_bz"); } }
    }
}
