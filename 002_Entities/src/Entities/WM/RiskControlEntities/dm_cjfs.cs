/*
 * Holds one row of the trade-method code table as a code and name pair. Each setter calls
 * NotifyPropertyChanged after storing the value, and the code property is tagged as the key.
 */
namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 数据代码-成交方式表dm_cjfs实体类
    /// </summary>
    public class dm_cjfs : ParentClass
    {
        #region 私有属性
        private string _cjfs_dm;
        private string _cjfs_mc;
        #endregion

        #region 公共属性
        /// <summary>
        /// 主键，成交方式代码
        /// </summary>
        [Property("Key")]
        public string cjfs_dm
        {
            get { return _cjfs_dm; }
            // The string passed must match the property name exactly, or listeners see the change
            // under a different name.
            set { _cjfs_dm = value; NotifyPropertyChanged("cjfs_dm"); }
        }

        /// <summary>
        /// 成交方式名称
        /// </summary>
        public string cjfs_mc
        {
            get { return _cjfs_mc; }
            set { _cjfs_mc = value; NotifyPropertyChanged("cjfs_mc"); }
        }
        #endregion
    }
}
