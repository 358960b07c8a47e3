/*
 * Holds one row of the fbht table behind setters that store the value and then call
 * NotifyPropertyChanged with the property's name. fbht_id is the only member here with the
 * Property("Key") attribute. jg_date and kg_date are nullable, so a missing date reads null.
 * have_fj is a plain bool that reads false until set. je holds an amount as a string.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// fbht 表的行
    /// </summary>
    public class fbht : ParentClass
    {
        #region model
        private string _cbdw;
        private string _cbfs;
        private string _fbht_id;
        private string _fbht_no;
        private string _fbxm_no;
        private string _fj_name;
        private string _gclx;
        private string _gq;
        /// <summary>
        /// have_fj and fj_name are independent. Setting one never updates the other, so nothing
        /// here keeps them in step.
        /// </summary>
        private bool _have_fj;
        private string _ht_mc;
        private string _je;
        /// <summary>
        /// Because both dates are nullable, an unset value stays null rather than
        /// DateTime.MinValue. No check here orders kg_date against jg_date.
        /// </summary>
        private DateTime? _jg_date;
        private DateTime? _kg_date;
        private string _note;
        #endregion

        public string cbdw { get { return _cbdw; } set { _cbdw = value; this.NotifyPropertyChanged("cbdw"); } }
        public string cbfs { get { return _cbfs; } set { _cbfs = value; this.NotifyPropertyChanged("cbfs"); } }
        [Property("Key")]
        public string fbht_id { get { return _fbht_id; } set { _fbht_id = value; this.NotifyPropertyChanged("fbht_id"); } }
        public string fbht_no { get { return _fbht_no; } set { _fbht_no = value; this.NotifyPropertyChanged("fbht_no"); } }
        public string fbxm_no { get { return _fbxm_no; } set { _fbxm_no = value; this.NotifyPropertyChanged("fbxm_no"); } }
        public string fj_name { get { return _fj_name; } set { _fj_name = value; this.NotifyPropertyChanged("fj_name"); } }
        public string gclx { get { return _gclx; } set { _gclx = value; this.NotifyPropertyChanged("gclx"); } }
        public string gq { get { return _gq; } set { _gq = value; this.NotifyPropertyChanged("gq"); } }
        public bool have_fj { get { return _have_fj; } set { _have_fj = value; this.NotifyPropertyChanged("have_fj"); } }
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; this.NotifyPropertyChanged("ht_mc"); } }
        /// <summary>
        /// je is a string, so any arithmetic on it requires the caller to parse it first and to
        /// deal with null or malformed text.
        /// </summary>
        public string je { get { return _je; } set { _je = value; this.NotifyPropertyChanged("je"); } }
        public DateTime? jg_date { get { return _jg_date; } set { _jg_date = value; this.NotifyPropertyChanged("jg_date"); } }
        public DateTime? kg_date { get { return _kg_date; } set { _kg_date = value; this.NotifyPropertyChanged("kg_date"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
    }
}
