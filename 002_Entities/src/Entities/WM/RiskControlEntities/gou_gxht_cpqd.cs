/*
 * Holds one gou_gxht_cpqd row: a single gxht_cpqd_id string whose setter stores the value and then
 * calls NotifyPropertyChanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// gou_gxht_cpqd 表的行
    /// </summary>
    public class gou_gxht_cpqd : ParentClass
    {
        #region model
        private string _gxht_cpqd_id;
        #endregion

        public string gxht_cpqd_id { get { return _gxht_cpqd_id; } set { _gxht_cpqd_id = value; this.NotifyPropertyChanged("gxht_cpqd_id"); } }
    }
}
