/*
 * Holds one row of the ckfp table as four string properties. Each setter stores its value and then
 * calls NotifyPropertyChanged with the property's own name. No member carries the key attribute,
 * and nothing validates or converts.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// ckfp 表的行
    /// </summary>
    public class ckfp : ParentClass
    {
        #region model
        private string _bicode;
        private string _biname;
        private string _ht_mc;
        private string _xmht_id;
        #endregion

        public string bicode { get { return _bicode; } set { _bicode = value; this.NotifyPropertyChanged("bicode"); } }
        public string biname { get { return _biname; } set { _biname = value; this.NotifyPropertyChanged("biname"); } }
        public string ht_mc { get { return _ht_mc; } set { _ht_mc = value; this.NotifyPropertyChanged("ht_mc"); } }
        public string xmht_id { get { return _xmht_id; } set { _xmht_id = value; this.NotifyPropertyChanged("xmht_id"); } }
    }
}
