/*
 * Holds three boolean flags for one row, and every setter stores its value and then raises a
 * change notice, through NotifyPropertyChanged, under the property's own name.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Kp_TzdErrorEntity 表的行
    /// </summary>
    public class Kp_TzdErrorEntity : ParentClass
    {
        #region model
        private bool _gxht_no;
        private bool _kp_tzd_no;
        private bool _kptzdrq;
        #endregion

        /// <summary>
        /// Setters never compare the old and new values, so assigning the same flag still raises a
        /// notice; a flag that was never set reads false.
        /// </summary>
        public bool gxht_no { get { return _gxht_no; } set { _gxht_no = value; this.NotifyPropertyChanged("gxht_no"); } }
        public bool kp_tzd_no { get { return _kp_tzd_no; } set { _kp_tzd_no = value; this.NotifyPropertyChanged("kp_tzd_no"); } }
        public bool kptzdrq { get { return _kptzdrq; } set { _kptzdrq = value; this.NotifyPropertyChanged("kptzdrq"); } }
    }
}
