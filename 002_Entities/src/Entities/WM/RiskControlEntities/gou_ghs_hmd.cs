/*
 * Holds one gou_ghs_hmd row as a single notifying sGUID string, with a shallow Clone for editing a
 * copy.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// gou_ghs_hmd 表的行
    /// </summary>
    public class gou_ghs_hmd : ParentClass
    {
        #region model
        private string _sGUID;
        #endregion

        public string sGUID { get { return _sGUID; } set { _sGUID = value; this.NotifyPropertyChanged("sGUID"); } }
    

        /// <summary>
        /// 复制当前行（浅拷贝），供编辑窗口在副本上修改
        /// </summary>
        public gou_ghs_hmd Clone()
        {
            // The copy is made without running any setter, so creating it raises no change
            // notification.
            return (gou_ghs_hmd)MemberwiseClone();
        }
    }
}
