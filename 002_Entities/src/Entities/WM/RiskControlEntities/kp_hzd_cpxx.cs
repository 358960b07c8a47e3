/*
 * Holds two string identifiers for a kp_hzd_cpxx row and reports each assignment through the
 * inherited NotifyPropertyChanged, using the property's own name.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// kp_hzd_cpxx 表的行
    /// </summary>
    public class kp_hzd_cpxx : ParentClass
    {
        #region model
        private string _hzd_id;
        private string _kp_hzd_id;
        #endregion

        public string hzd_id { get { return _hzd_id; } set { _hzd_id = value; this.NotifyPropertyChanged("hzd_id"); } }
        public string kp_hzd_id { get { return _kp_hzd_id; } set { _kp_hzd_id = value; this.NotifyPropertyChanged("kp_hzd_id"); } }
    }
}
