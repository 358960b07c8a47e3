/*
 * Holds one ysxy_fkd record as twenty-two private fields, each wrapped by a one-line property that
 * stores the value and then calls NotifyPropertyChanged with the property name as a string
 * literal. The class adds no logic of its own, so every rule about content, format or consistency
 * between fields belongs to callers.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// ysxy_fkd 表的行
    /// </summary>
    public class ysxy_fkd : ParentClass
    {
        #region model
        /// <summary>
        /// Fields and properties are listed in alphabetical order by name, not grouped by meaning,
        /// so related values such as xy_mc and xy_no are not declared together.
        /// </summary>
        private string _acc_no;
        private DateTime? _cj_date;
        private string _fkfs;
        private string _fkfs_mc;
        private string _gxht_no;
        private string _hd_mc;
        private string _hdxy_id;
        private string _ht_mc;
        private string _ht_mc2;
        private decimal _je;
        private string _khh;
        private string _note;
        private string _nsrdj_no;
        private string _pz_no;
        private string _xmht_id;
        private string _xmht_no;
        private string _xy_mc;
        private string _xy_no;
        private string _yfk_date;
        private string _ysxy_fkd_id;
        private string _ysxy_fkd_no;
        private string _ysxy_id;
        #endregion

        public string acc_no { get { return _acc_no; } set { _acc_no = value; this.NotifyPropertyChanged("acc_no"); } }
        /// <summary>
        /// cj_date is a nullable DateTime while yfk_date is a plain string, so only cj_date can
        /// hold "no date" as null; yfk_date keeps whatever text is assigned.
        /// </summary>
        public DateTime? cj_date { get { return _cj_date; } set { _cj_date = value; this.NotifyPropertyChanged("cj_date"); } }
        /// <summary>
        /// fkfs and fkfs_mc are set separately, and nothing keeps fkfs_mc in step when fkfs
        /// changes.
        /// </summary>
        public string fkfs { get { return _fkfs; } set { _fkfs = value; this.NotifyPropertyChanged("fkfs"); } }
        public string fkfs_mc { get { return _fkfs_mc; } set { _fkfs_mc = value; this.NotifyPropertyChanged("fkfs_mc"); } }
        public string gxht_no { get { return _gxht_no; } set { _gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        public string hd_mc { get { return _hd_mc; } set { _hd_mc = value; this.NotifyPropertyChanged("hd_mc"); } }
        public string hdxy_id { get { return _hdxy_id; } set { _hdxy_id = value; this.NotifyPropertyChanged("hdxy_id"); } }
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; this.NotifyPropertyChanged("ht_mc"); } }
        public string ht_mc2 { get { return _ht_mc2; } set { _ht_mc2 = value; this.NotifyPropertyChanged("ht_mc2"); } }
        /// <summary>
        /// je is a non-nullable decimal, so an unset amount reads as 0 and cannot be told apart
        /// from a real zero.
        /// </summary>
        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public string khh { get { return _khh; } set { _khh = value; this.NotifyPropertyChanged("khh"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string pz_no { get { return _pz_no; } set { _pz_no = value; this.NotifyPropertyChanged("pz_no"); } }
        public string xmht_id { get { return _xmht_id; } set { _xmht_id = value; this.NotifyPropertyChanged("xmht_id"); } }
        public string xmht_no { get { return _xmht_no; } set { _xmht_no = value; this.NotifyPropertyChanged("xmht_no"); } }
        public string xy_mc { get { return _xy_mc; } set { _xy_mc = value; this.NotifyPropertyChanged("xy_mc"); } }
        public string xy_no { get { return _xy_no; } set { _xy_no = value; this.NotifyPropertyChanged("xy_no"); } }
        public string yfk_date { get { return _yfk_date; } set { _yfk_date = value; this.NotifyPropertyChanged("yfk_date"); } }
        /// <summary>
        /// Only ysxy_fkd_id carries [Property("Key")]; ysxy_fkd_no and ysxy_id are ordinary
        /// properties with no such marking.
        /// </summary>
        [Property("Key")]
        public string ysxy_fkd_id { get { return _ysxy_fkd_id; } set { _ysxy_fkd_id = value; this.NotifyPropertyChanged("ysxy_fkd_id"); } }
        public string ysxy_fkd_no { get { return _ysxy_fkd_no; } set { _ysxy_fkd_no = value; this.NotifyPropertyChanged("ysxy_fkd_no"); } }
        public string ysxy_id { get { return _ysxy_id; } set { _ysxy_id = value; this.NotifyPropertyChanged("ysxy_id"); } }
    }
}
