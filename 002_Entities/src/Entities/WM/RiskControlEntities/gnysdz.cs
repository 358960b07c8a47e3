/*
 * Holds one gnysdz row: a bool PageState plus seven strings. Each property stores its value first
 * and then passes its own name to NotifyPropertyChanged, so a listener reading the property during
 * that call already sees the new value.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// gnysdz 表的行
    /// </summary>
    public class gnysdz : ParentClass
    {
        #region model
        /// <summary>
        /// PageState starts as false and, unlike the string fields, can never be null. It raises
        /// notifications the same way as the data fields.
        /// </summary>
        private bool _PageState;
        private string _fj_name;
        private string _gnysdz_id;
        private string _ht_mc;
        private string _syddh;
        private string _tdh;
        private string _xmht_id;
        private string _xmht_no;
        #endregion

        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string fj_name { get { return _fj_name; } set { _fj_name = value; this.NotifyPropertyChanged("fj_name"); } }
        [Property("Key")]
        public string gnysdz_id { get { return _gnysdz_id; } set { _gnysdz_id = value; this.NotifyPropertyChanged("gnysdz_id"); } }
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; this.NotifyPropertyChanged("ht_mc"); } }
        public string syddh { get { return _syddh; } set { _syddh = value; this.NotifyPropertyChanged("syddh"); } }
        public string tdh { get { return _tdh; } set { _tdh = value; this.NotifyPropertyChanged("tdh"); } }
        public string xmht_id { get { return _xmht_id; } set { _xmht_id = value; this.NotifyPropertyChanged("xmht_id"); } }
        public string xmht_no { get { return _xmht_no; } set { _xmht_no = value; this.NotifyPropertyChanged("xmht_no"); } }
    }
}
