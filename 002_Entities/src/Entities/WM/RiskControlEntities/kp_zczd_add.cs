/*
 * Same shape as kp_zczd: one int, zczd_sjxh, stored and then announced by name through
 * NotifyPropertyChanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// kp_zczd_add 表的行
    /// </summary>
    public class kp_zczd_add : ParentClass
    {
        #region model
        private int _zczd_sjxh;
        #endregion

        public int zczd_sjxh { get { return _zczd_sjxh; } set { _zczd_sjxh = value; this.NotifyPropertyChanged("zczd_sjxh"); } }
    }
}
