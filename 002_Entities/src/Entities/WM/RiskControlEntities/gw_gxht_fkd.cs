/*
 * Holds one gw_gxht_fkd row as sixteen fields: thirteen strings, a nullable cj_date, a bool
 * have_fj and two decimals, ht_je and je. Every property follows one pattern: store the field,
 * then call NotifyPropertyChanged with the property's name. None of them validates or derives
 * anything, so the row is only as consistent as whoever fills it. No property here is tagged with
 * the Property("Key") attribute.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// gw_gxht_fkd 表的行
    /// </summary>
    public class gw_gxht_fkd : ParentClass
    {
        #region model
        private string _acc_no;
        private DateTime? _cj_date;
        private string _fj_name;
        private string _fkfs;
        /// <summary>
        /// fkfs and fkfs_mc are stored separately, so changing fkfs leaves fkfs_mc as it was.
        /// </summary>
        private string _fkfs_mc;
        private string _gxht_fkd_id;
        private string _gxht_fkd_no;
        private string _gxht_id;
        private string _gxht_no;
        /// <summary>
        /// have_fj and fj_name are set independently. Assigning a name does not set have_fj to
        /// true, and clearing the name does not reset the flag.
        /// </summary>
        private bool _have_fj;
        private decimal _ht_je;
        private string _ht_mc;
        /// <summary>
        /// je and ht_je are separate decimals with no rule between them. A new row holds 0 in both,
        /// and setting je to 500 leaves ht_je unchanged.
        /// </summary>
        private decimal _je;
        private string _khh;
        private string _nsrdj_no;
        private string _nsrmc;
        #endregion

        public string acc_no { get { return _acc_no; } set { _acc_no = value; this.NotifyPropertyChanged("acc_no"); } }
        public DateTime? cj_date { get { return _cj_date; } set { _cj_date = value; this.NotifyPropertyChanged("cj_date"); } }
        public string fj_name { get { return _fj_name; } set { _fj_name = value; this.NotifyPropertyChanged("fj_name"); } }
        public string fkfs { get { return _fkfs; } set { _fkfs = value; this.NotifyPropertyChanged("fkfs"); } }
        public string fkfs_mc { get { return _fkfs_mc; } set { _fkfs_mc = value; this.NotifyPropertyChanged("fkfs_mc"); } }
        public string gxht_fkd_id { get { return _gxht_fkd_id; } set { _gxht_fkd_id = value; this.NotifyPropertyChanged("gxht_fkd_id"); } }
        public string gxht_fkd_no { get { return _gxht_fkd_no; } set { _gxht_fkd_no = value; this.NotifyPropertyChanged("gxht_fkd_no"); } }
        public string gxht_id { get { return _gxht_id; } set { _gxht_id = value; this.NotifyPropertyChanged("gxht_id"); } }
        public string gxht_no { get { return _gxht_no; } set { _gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        public bool have_fj { get { return _have_fj; } set { _have_fj = value; this.NotifyPropertyChanged("have_fj"); } }
        public decimal ht_je { get { return _ht_je; } set { _ht_je = value; this.NotifyPropertyChanged("ht_je"); } }
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; this.NotifyPropertyChanged("ht_mc"); } }
        public decimal je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public string khh { get { return _khh; } set { _khh = value; this.NotifyPropertyChanged("khh"); } }
        public string nsrdj_no { get { return _nsrdj_no; } set { _nsrdj_no = value; this.NotifyPropertyChanged("nsrdj_no"); } }
        public string nsrmc { get { return _nsrmc; } set { _nsrmc = value; this.NotifyPropertyChanged("nsrmc"); } }
    }
}
