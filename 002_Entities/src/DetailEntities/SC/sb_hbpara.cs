/*
 * Holds one sb_hbpara row with a single property, kzlx, which raises the inherited change
 * notification on every set.
 */
using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// sb_hbpara 表的行
    /// </summary>
    public class sb_hbpara : ParentClass, Selected
    {
        #region model
        private string _kzlx;
        #endregion

        public string kzlx { get { return _kzlx; } set { _kzlx = value; this.NotifyPropertyChanged("kzlx"); } }
    
    }
}
