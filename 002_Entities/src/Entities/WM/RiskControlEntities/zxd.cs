/*
 * Holds one row of the zxd table as a bindable object. Each setter stores the value in its backing
 * field and then calls NotifyPropertyChanged with the property's own name, so bound views see
 * every change, including a change to the same value.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// zxd 表的行
    /// </summary>
    public class zxd : ParentClass
    {
        #region model
        private bool _PageState;
        private string _fahuoren;
        private string _fj_name;
        private string _ht_no;
        private string _tdh;
        private string _ysfs;
        private string _ysfsname;
        private string _zxd_id;
        #endregion

        public bool PageState { get { return _PageState; } set { _PageState = value; this.NotifyPropertyChanged("PageState"); } }
        public string fahuoren { get { return _fahuoren; } set { _fahuoren = value; this.NotifyPropertyChanged("fahuoren"); } }
        public string fj_name { get { return _fj_name; } set { _fj_name = value; this.NotifyPropertyChanged("fj_name"); } }
        public string ht_no { get { return _ht_no; } set { _ht_no = value; this.NotifyPropertyChanged("ht_no"); } }
        public string tdh { get { return _tdh; } set { _tdh = value; this.NotifyPropertyChanged("tdh"); } }
        public string ysfs { get { return _ysfs; } set { _ysfs = value; this.NotifyPropertyChanged("ysfs"); } }
        public string ysfsname { get { return _ysfsname; } set { _ysfsname = value; this.NotifyPropertyChanged("ysfsname"); } }
        /// <summary>
        /// The Key property attribute marks zxd_id as the row's identifying column; no other member
        /// of this class carries it.
        /// </summary>
        [Property("Key")]
        public string zxd_id { get { return _zxd_id; } set { _zxd_id = value; this.NotifyPropertyChanged("zxd_id"); } }
    }
}
