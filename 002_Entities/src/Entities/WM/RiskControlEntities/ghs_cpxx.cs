/*
 * Holds one ghs_cpxx row as twelve fields: ten strings and two nullable dates. Each field is
 * exposed through a property whose setter stores the value and then calls NotifyPropertyChanged
 * from ParentClass with the property's own name. No setter validates or compares values, so every
 * assignment raises the call, even when the value is unchanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// ghs_cpxx 表的行
    /// </summary>
    public class ghs_cpxx : ParentClass
    {
        #region model
        private string _cgname;
        private string _cmcode;
        private string _cmname;
        private string _djyy;
        /// <summary>
        /// end_date and st_date are nullable, so null stands for no date, and nothing checks that
        /// end_date falls on or after st_date.
        /// </summary>
        private DateTime? _end_date;
        private string _fx_flag;
        private string _ggxh;
        private string _ghs_cpxx_id;
        private string _gzjb;
        private string _hsbm;
        private string _spmc;
        private DateTime? _st_date;
        #endregion

        /// <summary>
        /// The string passed to NotifyPropertyChanged must match the property name exactly. If a
        /// property is renamed but the string is not, it keeps notifying under the old name.
        /// </summary>
        public string cgname { get { return _cgname; } set { _cgname = value; this.NotifyPropertyChanged("cgname"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string djyy { get { return _djyy; } set { _djyy = value; this.NotifyPropertyChanged("djyy"); } }
        public DateTime? end_date { get { return _end_date; } set { _end_date = value; this.NotifyPropertyChanged("end_date"); } }
        public string fx_flag { get { return _fx_flag; } set { _fx_flag = value; this.NotifyPropertyChanged("fx_flag"); } }
        public string ggxh { get { return _ggxh; } set { _ggxh = value; this.NotifyPropertyChanged("ggxh"); } }
        /// <summary>
        /// ghs_cpxx_id is the only property in this class tagged with the Property("Key")
        /// attribute.
        /// </summary>
        [Property("Key")]
        public string ghs_cpxx_id { get { return _ghs_cpxx_id; } set { _ghs_cpxx_id = value; this.NotifyPropertyChanged("ghs_cpxx_id"); } }
        public string gzjb { get { return _gzjb; } set { _gzjb = value; this.NotifyPropertyChanged("gzjb"); } }
        public string hsbm { get { return _hsbm; } set { _hsbm = value; this.NotifyPropertyChanged("hsbm"); } }
        public string spmc { get { return _spmc; } set { _spmc = value; this.NotifyPropertyChanged("spmc"); } }
        public DateTime? st_date { get { return _st_date; } set { _st_date = value; this.NotifyPropertyChanged("st_date"); } }
    }
}
