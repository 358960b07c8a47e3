/*
 * Row type with one string, wzbm_no, which stays null until set; each set also calls
 * NotifyPropertyChanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// rkd_bgd 表的行
    /// </summary>
    public class rkd_bgd : ParentClass
    {
        #region model
        private string _wzbm_no;
        #endregion

        public string wzbm_no { get { return _wzbm_no; } set { _wzbm_no = value; this.NotifyPropertyChanged("wzbm_no"); } }
    }
}
