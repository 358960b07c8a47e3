/*
 * Holds one integer, tzdhxp_sjxh, which starts at zero and reports every assignment through the
 * inherited NotifyPropertyChanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// kp_tzd_ckqd 表的行
    /// </summary>
    public class kp_tzd_ckqd : ParentClass
    {
        #region model
        private int _tzdhxp_sjxh;
        #endregion

        public int tzdhxp_sjxh { get { return _tzdhxp_sjxh; } set { _tzdhxp_sjxh = value; this.NotifyPropertyChanged("tzdhxp_sjxh"); } }
    }
}
