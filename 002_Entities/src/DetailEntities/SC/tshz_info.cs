using System;
using Entities;

namespace DetailEntities.SC
{
    /// <summary>
    /// tshz_info 表的行
    /// </summary>
    public class tshz_info : ParentClass, Selected
    {
        #region model
        private string _sb_ym;
        #endregion

        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
    
    }
}
